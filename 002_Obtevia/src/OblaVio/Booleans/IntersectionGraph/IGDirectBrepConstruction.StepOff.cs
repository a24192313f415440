using System;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;

namespace OblaVio.Booleans.IntersectionGraph
{
    public static partial class IGDirectBrepConstruction
    {
        /// <summary>
        /// An edgeuse seen from the vertex where the loop walk stands: the current edgeuse arrives at
        /// the vertex, a candidate leaves it. All directions it gives point away from the vertex, so
        /// the current edgeuse and the candidates can be compared by their angle about the surface
        /// normal.
        /// </summary>
        private partial struct EdgeuseHelper3d
        {
            /// <param name="normal">Unit first partial (u) of the surface at the vertex.</param>
            /// <param name="binormal">Unit second partial (v) of the surface at the vertex.</param>
            /// <param name="pseudoLoop">The pseudo-loop that maps edgeuses to their edges and uv curves.</param>
            /// <param name="edgeuse">The edgeuse.</param>
            /// <param name="isArriving">True for the current edgeuse, which ends at the vertex;
            /// false for a candidate, which starts there.</param>
            /// <param name="tol3d">Distance tolerance, turned into the edge's parameter tolerance.</param>
            public EdgeuseHelper3d(
                IwVector3d normal, IwVector3d binormal,
                ProtoLoop pseudoLoop, IwEdgeuse edgeuse, bool isArriving, double tol3d)
            {
                Edgeuse = edgeuse;
                pseudoLoop.UseToEdge.TryGetValue(edgeuse, out Edge);
                // A same-oriented edgeuse runs with its edge's parameter, so it leaves its start and
                // arrives at its end: away from the vertex is the increasing parameter for a leaving
                // one and the decreasing parameter for an arriving one.
                bool same = edgeuse.Orientation == IwOrientationType.SameOrientation;
                Sense = same != isArriving;
                ParamTolerance = 0.0;
                SingularDirection = null;
                if (Edge is not null && Edge.Curve is not null)
                {
                    double vertexParam = Sense ? Edge.Interval.Min : Edge.Interval.Max;
                    ParamTolerance = Edge.Curve.CalculateParamTolerance(vertexParam, tol3d);
                }
                else if (pseudoLoop.UseToUVCurve.TryGetValue(edgeuse, out var uvCurve))
                {
                    // An edgeuse without an edge bridges a surface singularity: it has no 3-d
                    // extent, so its direction is the one of its uv curve, laid on the surface
                    // through the two unit partials.
                    // The uv curve runs with the edge (both uses of an edge share it), so away
                    // from the vertex is forward along it exactly when it is along the edge.
                    var uvInterval = uvCurve.NaturalInterval;
                    double uvParam = Sense ? uvInterval.Min : uvInterval.Max;
                    uvCurve.Evaluate1st(uvParam, true, out IwVector3d _, out IwVector3d uvTangent);
                    var direction = uvTangent.x * normal + uvTangent.y * binormal;
                    if (!Sense)
                        direction = -direction;
                    if (direction.Length() > 1E-12)
                        direction = (1.0 / direction.Length()) * direction;
                    SingularDirection = direction;
                }
            }

            /// <summary>
            /// Steps <paramref name="nbParamTolerances"/> parameter tolerances away from the vertex
            /// along the edge and gives the edge's tangent there, pointing away from the vertex.
            /// </summary>
            /// <param name="vertexParam">The edge parameter at the vertex from an earlier call, or
            /// null on the first call.</param>
            /// <returns>The edge parameter at the vertex (to pass to the next call; null for an
            /// edgeuse without an edge) and the tangent.</returns>
            public (double? VertexParam, IwVector3d Tangent) EvaluateStepOff(
                double? vertexParam, IwVector3d normal, IwVector3d binormal, int nbParamTolerances)
            {
                if (Edge is null || Edge.Curve is null)
                {
                    var direction = SingularDirection ?? normal.CrossProduct(binormal).CrossProduct(normal);
                    return (null, direction);
                }

                var interval = Edge.Interval;
                double atVertex = vertexParam ?? (Sense ? interval.Min : interval.Max);
                double step = nbParamTolerances * ParamTolerance;
                double param = interval.ClampValue(Sense ? atVertex + step : atVertex - step);
                Edge.Curve.Evaluate1st(param, true, out IwVector3d _, out IwVector3d tangent);
                // A vanishing derivative (a degenerate parameterization) is replaced by the chord
                // from the vertex.
                if (tangent.Length() < 1E-12)
                    tangent = Edge.Curve.EvaluatePoint(param) - Edge.Curve.EvaluatePoint(atVertex);
                else if (!Sense)
                    tangent = -tangent;
                if (tangent.Length() > 1E-12)
                    tangent = (1.0 / tangent.Length()) * tangent;
                return (atVertex, tangent);
            }
        }
    }
}
