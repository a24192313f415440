using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Core;

namespace Obtevia.Procedures
{
    public sealed partial class StripToCoreHelper
    {
        /// <summary>
        /// How far a connection structure lies from the given positions: the smallest distance
        /// between any of its positions and any of the given ones (infinite when either set is
        /// empty).
        /// </summary>
        private static double GetDistanceBetweenConnectionStructureAndPositions(ProductConnectionStructure connectionStructure, IEnumerable<IwVector3d> positions)
        {
            var others = positions as IList<IwVector3d> ?? positions.ToList();
            double best = double.MaxValue;
            foreach (var own in connectionStructure.Positions)
            {
                foreach (var other in others)
                {
                    double distance = own.DistanceBetween(other);
                    if (distance < best)
                        best = distance;
                }
            }
            return best;
        }
    }
}
