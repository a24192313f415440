using System;
using System.Linq;
using Teltazo.SolidsSharp.Brep;

namespace OblaVio.BrepValidation
{
    /// <summary>
    /// Properties of brep objects that validators pick objects by.
    /// </summary>
    internal static class BrepObject
    {
        [Flags]
        internal enum BrepObjectFlags
        {
            None = 0,
            /// <summary>
            /// A vertex that bounds no edge of positive length: it stands alone, or only ends
            /// edges collapsed to a point, as at a pole or an apex.
            /// </summary>
            Degenerate = 1
        }

        /// <summary>
        /// True when the vertex has every property in flags.
        /// </summary>
        internal static bool CheckAllFlags(this IwVertex vertex, BrepObjectFlags flags)
        {
            if (flags.HasFlag(BrepObjectFlags.Degenerate) && !IsDegenerate(vertex))
                return false;
            return true;
        }

        private static bool IsDegenerate(IwVertex vertex)
        {
            return vertex.EnumerateEdges().All(edge =>
                edge.Curve == null || edge.Curve.ApproximateLength(edge.Interval, 8) <= vertex.Tolerance);
        }
    }
}
