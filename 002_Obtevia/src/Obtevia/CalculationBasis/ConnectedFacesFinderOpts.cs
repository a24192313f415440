/*
 * Bundles immutable options: a same-type flag, two optional ObjectId filters and an optional
 * asynchronous product filter keyed by QGuid.
 */
using Obtevia.MicroIfc;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Obtevia.CalculationBasis
{
    public readonly struct ConnectedFacesFinderOpts
    {
        public delegate bool IsIgnoredClass(ObjectId objId);
        /// <summary>
        /// Unlike the class filters, this yields a task that must be awaited for its verdict.
        /// </summary>
        public delegate Task<bool> IsIgnoredProduct(QGuid product);

        public readonly bool SameType;
        public readonly IsIgnoredClass ConnectionFilter;
        public readonly IsIgnoredClass BoundingFilter;
        public readonly IsIgnoredProduct ProductFilter;

        /// <summary>
        /// Omitted filters stay null, as do those of a default instance, so check before invoking.
        /// </summary>
        public ConnectedFacesFinderOpts(bool sameType, IsIgnoredClass? connectionFilter = null, IsIgnoredClass? boudingFilter = null, IsIgnoredProduct? productFilter = null)
        {
            this.SameType = sameType;
            this.ConnectionFilter = connectionFilter;
            this.BoundingFilter = boudingFilter;
            this.ProductFilter = productFilter;
        }
    }
}
