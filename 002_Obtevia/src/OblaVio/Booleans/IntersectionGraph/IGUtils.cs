using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using OblaVio.BrepVariants;
using OblaVio.CurveAnalysis;
using OblaVio.MathUtilities;
using OblaVio.SurfaceAnalysis;
using System.Linq;
using System.Collections.Generic;

namespace OblaVio.Booleans.IntersectionGraph {
    public static class IGUtils {
        public static bool IsSeam(this IwCurve curve, IwSurface surface, int nbSamples) {
            var domain = surface.NaturalUVDomain;
            // nbSamples must be at least 2, or the step divides by zero; with 5 samples the step
            // is 0.2, giving parameters 0.1, 0.3, 0.5, 0.7, 0.9, which keeps away from the curve
            // ends.
            double step = 0.8 / (nbSamples - 1); // Sample parameter steps in bound 0.1->0.9

            // A curve counts as a seam only if every sample lands on the same closed boundary of
            // the natural domain, either its minimum or its maximum in that direction.
            bool IsSeam(IwSrfParamType surfParamType) {
                if (!surface.IsClosed(domain, surfParamType)) return false;
                int dimIndex = surfParamType == IwSrfParamType.UDirection ? 0 : 1;
                for (int i = 0; i < nbSamples; i++) {
                    double param = 0.1 + step * i;
                    var p = curve.EvaluatePoint(curve.NaturalInterval.Evaluate(param));
                    // A sample that cannot be projected onto the surface rules out the seam for
                    // this direction.
                    if (!surface.DropPoint(p, out IwVector2d param2d)) return false;

                    if (!DoubleCompare.Equal(param2d[dimIndex], domain.Min[dimIndex]))
                        if (!DoubleCompare.Equal(param2d[dimIndex], domain.Max[dimIndex])) return false;
                }

                return true;
            }

            // The U direction is tested first; V is only tried when U does not give a seam.
            return IsSeam(IwSrfParamType.UDirection) || IsSeam(IwSrfParamType.VDirection);
        }

        /// <summary>
        /// Try join two curves into one.
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="otherCurve"></param>
        /// <param name="topologicalVertex"></param>
        /// <param name="tol"></param>
        public static IwCurve TryUnionCurves(IwCurve curve, IwCurve otherCurve, IwVertex topologicalVertex, double tol) {
            // Line
            if (curve is IwLine line) {
                IwLine otherLine;
                // Other curve already a line
                if (otherCurve is IwLine line2) {
                    otherLine = line2;
                } else {
                    if (!otherCurve.IsLine()) return null;
                    // The other curve is rebuilt as a straight segment from its end points, so
                    // that the line join applies to it.
                    otherLine = IwLine.CreateLineSegment(otherCurve.Dimension, true, otherCurve.StartPoint, otherCurve.EndPoint) as IwLine;
                    if (otherLine is null) return null;
                }
                return line.JoinWith(line.NaturalInterval, otherLine, otherLine.NaturalInterval, tol);
            }

            // Only the other curve is a line
            if (otherCurve is IwLine otherCurveLine) {
                if (!curve.IsLine()) return null;
                IwLine curveLine = IwLine.CreateLineSegment(curve.Dimension, true, curve.StartPoint, curve.EndPoint) as IwLine;
                if (curveLine is null) return null;
                return otherCurveLine.JoinWith(otherCurveLine.NaturalInterval, curveLine, curveLine.NaturalInterval, tol);
            }

            // Ellipse

            // Use any singularity, turning point or large valency vertex as the right start point instead
            // of the one derived from common points (usually that leads to nicer and more uniformly distributed
            // sampling points)
            var otherVertices = topologicalVertex.EnumerateEdges()
                .SelectMany(e => e.EnumerateVertices().Where(v => v != topologicalVertex)).ToHashSet();
            // The preferred start point is a singular vertex, then a vertex with more than two
            // uses, then any neighbour; with no neighbour at all the ellipse join is not
            // attempted.
            var rightVertex = otherVertices.FirstOrDefault(v => IGVertexAttribute.Get(v).IsSingular())
                    ?? otherVertices.FirstOrDefault(v => v.VertexuseList.Count > 2)
                    ?? otherVertices.FirstOrDefault();
            if (rightVertex is null) return null;

            // Only two ellipses are joined; any other pair of curve types returns null.
            if (curve is IwEllipse ellipse1 && otherCurve is IwEllipse ellipse2)
                return ellipse1.JoinWith(ellipse1.NaturalInterval, ellipse2, ellipse2.NaturalInterval, rightVertex.Point, topologicalVertex.Tolerance);

            // A null return means the curves could not be joined, and callers must handle it.
            return null;
        }

        public static (IwVector3d p, IwVector3d d1) Evaluate1st(this IwEdge edge, double normalizedParam) {
            edge.Curve.Evaluate1st(edge.Interval.Evaluate(normalizedParam), true, out var p, out var d1);
            // Use point from vertex to ensure closedness
            if (DoubleCompare.Equal(normalizedParam, 0, 1e-10)) p = edge.StartVertex.Point;
            if (DoubleCompare.Equal(normalizedParam, 1, 1e-10)) p = edge.EndVertex.Point;
            return (p, d1);
        }

        public static bool HasSingularVertex(this IwEdge edge) {
            foreach (var v in edge.EnumerateVertices()) {
                if (IGVertexAttribute.Get(v).IsSingular()) return true;
            }
            return false;
        }

        public static bool HasVertexOnSeam(this IwEdge edge, IwSurface surface) {
            if (edge.IsSeamFor(surface)) return true;
            var v1 = edge.StartVertex;
            var v2 = edge.EndVertex;
            if (v1.IsSeamVertexOfSurface(surface)) return true;
            // A closed edge has the same start and end vertex, so it is checked only once.
            if (!ReferenceEquals(v1, v2) && v2.IsSeamVertexOfSurface(surface)) return true;
            return false;
        }

        /// <summary>
        /// A seam vertex is a vertex that directly belongs to a seam edge or is at least geometrically on the seam.
        /// </summary>
        /// <param name="vertex"></param>
        /// <param name="surface"></param>
        /// <param name="checkGeometrically">Also check geometrically if the vertex is on the seam</param>
        public static bool IsSeamVertexOfSurface(this IwVertex vertex, IwSurface surface, bool checkGeometrically = true) {
            // Does vertex directly belong to a seam edge?
            foreach (var vertexUse in vertex.EnumerateVertexuses()) {
                var edge = vertexUse.Edgeuse?.Edge;
                if (edge is not null && edge.IsSeamFor(surface)) return true;
            }

            // Passing false limits the test to topology and skips the projection onto the surface.
            if (!checkGeometrically) return false;

            var domain = surface.NaturalUVDomain;

            bool IsOnSeam(IwSrfParamType surfParamType) {
                if (!surface.IsClosed(domain, surfParamType)) return false;
                int dimIndex = surfParamType == IwSrfParamType.UDirection ? 0 : 1;

                // A vertex that cannot be projected within its own tolerance is not treated as on
                // the seam.
                if (surface.DropPoint(vertex.Point, vertex.Tolerance) is not { } uv) return false;
                if (!DoubleCompare.Equal(uv[dimIndex], domain.Min[dimIndex]))
                    if (!DoubleCompare.Equal(uv[dimIndex], domain.Max[dimIndex])) return false;

                return true;
            }

            return IsOnSeam(IwSrfParamType.UDirection) || IsOnSeam(IwSrfParamType.VDirection);
        }

        public static bool IsSeamFor(this IwEdge edge, IwSurface surface) {
            return IGEdgeAttribute.Get(edge).IsSeamFor(surface);
        }

        /// <summary>
        /// Check if an edge is completely on a surface's geometry
        /// </summary>
        /// <param name="edge"></param>
        /// <param name="surface"></param>
        public static bool IsOnSurface(this IwEdge edge, IwSurface surface) {
            return IGEdgeAttribute.Get(edge).IsOnSurface(surface);
        }

        public static IEnumerable<IwSurface> Surfaces(this IwEdge edge) {
            return IGEdgeAttribute.Get(edge).EnumerateSurfaces();
        }

        public static HashSet<Edge> OriginalEdges(this IwEdge edge) {
            return IGEdgeAttribute.Get(edge).OriginalEdges();
        }

        public static IwVertex GetVertex(this IwEdge edge, IwOrientationType direction) {
            // Any value other than the opposite orientation selects the start vertex.
            return direction == IwOrientationType.OppositeOrientation ? edge.EndVertex : edge.StartVertex;
        }

        /// <summary>
        /// Remove the leaf edges along with all rim vertices of the frame (including the edges too short for a face).
        /// A leaf edge has at least one leaf vertex (valency judged in this function) as its end point.
        /// A leaf vertex is a dangling vertex.
        /// Rim vertices are the nodes in the intersection graph that have a valency smaller than 3.
        /// </summary>
        /// <param name="frame"></param>
        public static List<IwEdge> RemoveLeafEdges(this IwBrep frame) {
            var res = new List<IwEdge>();
            // Also consider now understood as "dangling" vertices
            var vertexToCheck = new Queue<IwVertex>(frame.EnumerateVertices().Where(v => v.VertexuseList.Count < 2));
            while (vertexToCheck.Count > 0) {
                var vertex = vertexToCheck.Dequeue();
                // A vertex stripped of all uses by an earlier deletion is only disposed of here.
                if (vertex.VertexuseList.Count == 0) {
                    vertex.Dispose();
                    continue; // Already deleted
                }
                // A vertex with no edges is removed directly, because there is no edge to follow
                // from it.
                if (vertex.IsShellVertex()) {
                    frame.DeleteVertex(vertex);
                    continue;
                }

                // Keep singularity vertices (dummy to ensure genus remains constant)
                if (IGVertexAttribute.Get(vertex).IsSingular(vertex)) continue;

                // For closed edges, we can directly continue, because we do not check them anyway
                if (vertex.EnumerateEdges().Any(e => e.IsClosed())) continue;

                // The vertex has a single use at this point, so its first edge is the only
                // dangling edge.
                var edge = vertex.EnumerateEdges().First();
                var otherVertex = edge.GetOtherVertex(vertex);
                // The other vertex is read before deletion, because the edge no longer links the
                // two once it is removed.
                frame.DeleteWireEdgeSimple(edge); // Also removes vertex

                res.Add(edge);

                // A self-loop would queue the vertex it just removed, so that case is excluded.
                if (!ReferenceEquals(otherVertex, vertex) && otherVertex.VertexuseList.Count < 2) vertexToCheck.Enqueue(otherVertex);
            }

            return res;
        }

        /// <summary>
        /// Enumerate the original (u,v) curves of the edge for the given surface (only possible if the edge is original and only for not singular co-edges)
        /// </summary>
        /// <param name="edge"></param>
        /// <param name="surface"></param>
        /// <returns>Empty if this is not an original edge or the co-edge on the given surface is singular, (u, v) curves of the original edge otherwise</returns>
        public static IEnumerable<IwCurve> EnumerateOriginalUVTrimCurves(this IwEdge edge, IwSurface surface) {
            // Without an owning face there are no co-edges to match, so the sequence is empty.
            if (surface.OwningFace is null) yield break;
            foreach (var e in OriginalEdges(edge)) {
                if (e.GetFirst() is not IwEdge origEdge) continue;
                
                // An original edge is used only if its interval, closedness and end points all
                // match this edge, so its trim curves stay valid for it.
                if (MathUtilities.ExtentCompare.Equal(origEdge.Interval, edge.Interval) && origEdge.IsClosed() == edge.IsClosed() &&
                    VectorCompare.Equal(edge.StartVertex.Point, origEdge.StartVertex.Point, edge.Tolerance) &&
                    VectorCompare.Equal(edge.EndVertex.Point, origEdge.EndVertex.Point, edge.Tolerance)) {
                    foreach (var edgeUse in origEdge.EnumerateEdgeuses()) {
                        // Singular co-edges do not have a trim curve
                        if (edgeUse.Face == surface.OwningFace && edgeUse.UVTrimCurvePointer != null) yield return edgeUse.UVTrimCurvePointer;
                    }
                }
            }
        }
    }
}
