/*
 * Compares two poly vertices by their points only. Equal references match at once, and a single
 * null is reported and fails. Otherwise the points must lie within the linear tolerance, with the
 * distance reported on failure.
 */
using Teltazo.SolidsSharp.Polygon;
using OblaVio.MathUtilities;

namespace OblaVio.BrepCompare
{
    public partial class PolyBrepCompare
    {
        /// <summary>
        /// Two poly vertices are equal when their points coincide within the linear tolerance.
        /// </summary>
        private bool CompareVertices(IwPolyVertex vertex, IwPolyVertex otherVertex)
        {
            if (ReferenceEquals(vertex, otherVertex))
                return true;
            if (vertex is null || otherVertex is null)
            {
                Reporter?.Report("IwPolyVertex: Null reference");
                return false;
            }
            // Position is the only vertex data that takes part in the comparison.
            if (!VectorCompare.Equal(vertex.Point, otherVertex.Point, Tolerance.Linear))
            {
                Reporter?.Report($"IwPolyVertex: Point actual={vertex.Point}, expected={otherVertex.Point}, " +
                    $"tolerance={Tolerance.Linear}, difference={vertex.Point.DistanceBetween(otherVertex.Point)}");
                return false;
            }
            return true;
        }
    }
}
