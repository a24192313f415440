using System;
using System.Linq;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;

namespace OblaVio.Booleans.IntersectionGraph
{
    internal partial class IGWireBodyMerge
    {
        /// <summary>
        /// How far along each curve, in parameter, the two curves stay within the tolerance of
        /// each other around their crossing: the tolerance over the sine of the crossing angle,
        /// as a length turned into parameter by each curve's speed. Nearly parallel curves are
        /// capped at a thousand times the tolerance.
        /// </summary>
        static ExpansionDetail CalculateIntersectionLengths(IwCurve curve, double param, IwCurve otherCurve, double otherParam, double tolerance)
        {
            var detail = CalculateConnectionLength(curve, param, otherCurve, otherParam, tolerance);
            var sine = Math.Max(Math.Sin(detail.IntersectionAngleDegrees * Math.PI / 180.0), 1e-3);
            detail.FExpansion = detail.FParamTolerance / sine;
            detail.GExpansion = detail.GParamTolerance / sine;
            return detail;
        }

        partial class VertexDecision
        {
            /// <summary>
            /// The point of an existing vertex of one of the places' edges (for a c-edge, of its
            /// member edges, the c-edge itself being in no loop) that lies inside its place; null
            /// when there is none. An edge without uses has no vertices (its EndVertex would
            /// throw) and is passed over.
            /// </summary>
            IwVector3d? TryGetSnapPointFromExistingVertices()
            {
                foreach (var place in _places)
                {
                    var owningEdge = place.Curve.OwningEdge;
                    if (owningEdge == null)
                        continue;
                    foreach (var edge in (owningEdge is IwCEdge cedge ? cedge.EnumerateEdges() : new[] { owningEdge }).Where(e => e.PrimaryEdgeuse != null))
                    foreach (var (vertex, param) in new[] { (edge.StartVertex, edge.Interval.Min), (edge.EndVertex, edge.Interval.Max) })
                    {
                        if (vertex == null)
                            continue;
                        var paramTol = place.Curve.CalculateParamTolerance(param, edge.Tolerance);
                        if (place.Interval.ContainsValue(param, paramTol))
                            return vertex.Point;
                    }
                }
                return null;
            }

            /// <summary>
            /// The centroid of the places' midpoints; null without places.
            /// </summary>
            IwVector3d? GetSnapPointFromMidPoints()
            {
                if (_places.Count == 0)
                    return null;
                var sum = IwVector3d.Zero;
                foreach (var place in _places)
                    sum = sum + place.MidPoint;
                return sum / _places.Count;
            }
        }
    }
}
