using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Polygon;
using Obtevia;
using OblaVio.MathUtilities;
using OblaVio.SurfaceExtensions;
using Face = Teltazo.SolidsSharp.Brep.IwFace;

namespace OblaVio.LocalOperations
{
    public static partial class FaceOffset
    {
        /// <summary>
        /// Offsets the given faces of a poly brep by the distance along their outward normals,
        /// keeping the topology: every face keeps its plane (moved by the distance for the offset
        /// faces) and each vertex of an offset face moves to the point that lies on the planes of
        /// all its faces (in the least-squares sense, moving as little as possible where the
        /// planes leave it free). Works on a copy. The result is marked incorrect when a face
        /// would turn over or a vertex can't be placed on its planes.
        /// </summary>
        public static IwPolyBrep OffsetFacesPreserveTopology(this IwPolyBrep polyBrep, IList<int> faceIndices, double dist, out bool isBrepCorrect)
        {
            isBrepCorrect = true;
            var copy = new IwPolyBrep(polyBrep, true);
            if (DoubleCompare.Zero(dist, polyBrep.Tolerance))
                return copy;

            var faces = copy.GetPolyFaces();
            var offsetFaces = new HashSet<IwPolyFace>(faceIndices.Select(i => faces[i]));
            double tol = polyBrep.Tolerance;

            // Planes n.x = d of all faces before the vertices move; the offset faces move along n.
            var planes = new Dictionary<IwPolyFace, (IwVector3d Normal, double Offset)>();
            foreach (var face in faces)
            {
                var normal = face.GetNormal(true);
                if (normal.Length() < 1e-14)
                    continue;
                normal.Unitize();
                var point = face.EnumerateVertices().First().Point;
                double d = normal.Dot(point);
                if (offsetFaces.Contains(face))
                    d += dist;
                planes[face] = (normal, d);
            }

            var vertices = new HashSet<IwPolyVertex>(offsetFaces.SelectMany(f => f.EnumerateVertices()));
            var newPoints = new Dictionary<IwPolyVertex, IwVector3d>();
            foreach (var vertex in vertices)
            {
                var vertexPlanes = new List<(IwVector3d Normal, double Offset)>();
                foreach (var face in vertex.EnumeratePolyFaces())
                {
                    if (!planes.TryGetValue(face, out var plane))
                        continue;
                    // Coplanar neighbours give the same constraint once.
                    if (vertexPlanes.Any(p => p.Normal.CrossProduct(plane.Normal).Length() < 1e-9 && Math.Abs(p.Offset - plane.Offset * p.Normal.Dot(plane.Normal)) <= tol))
                        continue;
                    vertexPlanes.Add(plane);
                }
                var moved = SolveNearestOnPlanes(vertex.Point, vertexPlanes);
                foreach (var (normal, offset) in vertexPlanes)
                {
                    if (Math.Abs(normal.Dot(moved) - offset) > 10.0 * tol)
                        isBrepCorrect = false;
                }
                newPoints[vertex] = moved;
            }

            var oldNormals = faces.Where(f => planes.ContainsKey(f)).ToDictionary(f => f, f => planes[f].Normal);
            foreach (var (vertex, point) in newPoints)
                vertex.Point = point;
            foreach (var (face, oldNormal) in oldNormals)
            {
                var normal = face.GetNormal(true);
                if (normal.Dot(oldNormal) <= 0.0)
                    isBrepCorrect = false;
            }
            return copy;
        }

        /// <summary>
        /// The point nearest to the start that lies on all the planes (least squares when they
        /// disagree): the start plus the minimal-norm correction solving the planes' equations.
        /// </summary>
        private static IwVector3d SolveNearestOnPlanes(IwVector3d start, List<(IwVector3d Normal, double Offset)> planes)
        {
            if (planes.Count == 0)
                return start;
            // Normal equations of the residuals r_i = n_i.(start + x) - d_i, with a tiny damping
            // that picks the smallest x where the planes leave directions free.
            var a = new double[3, 3];
            var b = new double[3];
            foreach (var (n, d) in planes)
            {
                double r = d - n.Dot(start);
                double[] v = { n.x, n.y, n.z };
                for (int i = 0; i < 3; i++)
                {
                    b[i] += v[i] * r;
                    for (int j = 0; j < 3; j++)
                        a[i, j] += v[i] * v[j];
                }
            }
            for (int i = 0; i < 3; i++)
                a[i, i] += 1e-12;
            var x = Solve3(a, b);
            return start + new IwVector3d(x[0], x[1], x[2]);
        }

        // Gaussian elimination with partial pivoting of a symmetric positive system.
        private static double[] Solve3(double[,] a, double[] b)
        {
            var m = (double[,])a.Clone();
            var r = (double[])b.Clone();
            for (int col = 0; col < 3; col++)
            {
                int pivot = col;
                for (int row = col + 1; row < 3; row++)
                    if (Math.Abs(m[row, col]) > Math.Abs(m[pivot, col]))
                        pivot = row;
                if (pivot != col)
                {
                    for (int k = 0; k < 3; k++)
                        (m[col, k], m[pivot, k]) = (m[pivot, k], m[col, k]);
                    (r[col], r[pivot]) = (r[pivot], r[col]);
                }
                for (int row = col + 1; row < 3; row++)
                {
                    double f = m[row, col] / m[col, col];
                    for (int k = col; k < 3; k++)
                        m[row, k] -= f * m[col, k];
                    r[row] -= f * r[col];
                }
            }
            var x = new double[3];
            for (int row = 2; row >= 0; row--)
            {
                double sum = r[row];
                for (int k = row + 1; k < 3; k++)
                    sum -= m[row, k] * x[k];
                x[row] = sum / m[row, row];
            }
            return x;
        }

        /// <summary>
        /// Gives the new curve of an edge the direction of the edge's present curve (reversing its
        /// parameterization when it runs the other way), so that the edge's uses keep their
        /// orientation when the curve is replaced.
        /// </summary>
        private static void RestoreParameterization(IwCurve curve, IwEdge edge)
        {
            if (curve is null || edge.Curve is null)
                return;
            edge.Curve.Evaluate1st(edge.Interval.Evaluate(0.5), true, out IwVector3d oldPoint, out IwVector3d oldTangent);
            curve.DropPoint(oldPoint, IwMath.DoubleMax, out bool found, out double param, out _);
            if (!found)
                param = curve.NaturalInterval.Evaluate(0.5);
            curve.Evaluate1st(param, true, out IwVector3d _, out IwVector3d newTangent);
            if (newTangent.Dot(oldTangent) < 0.0)
                curve.ReverseParameterization();
        }

        private partial class PreserveTopologyPatch
        {
            /// <summary>
            /// Moves every vertex of the offset faces that has no new point yet to where the new
            /// curves of its edges meet, the meeting point nearest to the vertex; with only one
            /// new curve, to the curve point nearest to the vertex.
            /// </summary>
            public void UpdateVertices()
            {
                using var solutionsCheckout = ObjectPool.CheckoutList<IwSolution>(4, out var solutions);
                foreach (var vertex in _changeVertices.ToList())
                {
                    if (_vertexDiff.ContainsKey(vertex))
                        continue;
                    var curves = vertex.EnumerateEdges()
                        .Where(e => _edgeDiff.TryGetValue(e, out var c) && c != null)
                        .Select(e => _edgeDiff[e])
                        .ToList();
                    if (curves.Count == 0)
                        continue;

                    IwVector3d? best = null;
                    double bestDistance = double.MaxValue;
                    for (int i = 0; i < curves.Count; i++)
                    {
                        for (int j = i + 1; j < curves.Count; j++)
                        {
                            solutions.Clear();
                            curves[i].GlobalCurveIntersect(curves[i].NaturalInterval, curves[j], curves[j].NaturalInterval, vertex.Tolerance, solutions);
                            if (solutions.Count == 0)
                                continue;
                            var point = FindClosestPoint(vertex.Point, curves[i], solutions.Select(s => s.m_vStart[0]));
                            double distance = point.DistanceBetween(vertex.Point);
                            if (distance < bestDistance)
                            {
                                bestDistance = distance;
                                best = point;
                            }
                        }
                    }
                    if (!best.HasValue)
                    {
                        curves[0].DropPoint(vertex.Point, IwMath.DoubleMax, out bool found, out double param, out _);
                        if (!found)
                            continue;
                        best = curves[0].EvaluatePoint(param);
                    }
                    _vertexDiff[vertex] = best.Value;
                    _changeVertices.Remove(vertex);
                }
            }

            /// <summary>
            /// The candidate curve of the target edge passing nearest to the vertex's new point.
            /// </summary>
            private IwCurve FindClosestCurveByPoint(IwEdge helperEdge, IwEdge targetEdge, IwVertex vertex)
            {
                var point = _vertexDiff[vertex];
                IwCurve best = null;
                double bestDistance = double.MaxValue;
                foreach (var candidate in _possibleCurves[targetEdge])
                {
                    candidate.DropPoint(point, IwMath.DoubleMax, out bool found, out _, out double distance);
                    if (found && distance < bestDistance)
                    {
                        bestDistance = distance;
                        best = candidate;
                    }
                }
                if (best is null)
                    throw new InvalidOperationException($"edge: {targetEdge} has no candidate curve near the vertex of edge: {helperEdge}");
                return best;
            }

            /// <summary>
            /// Of the curve points at the parameters, the one nearest to the point.
            /// </summary>
            private static IwVector3d FindClosestPoint(IwVector3d point, IwCurve curve, IEnumerable<double> parameters)
            {
                IwVector3d best = point;
                double bestDistance = double.MaxValue;
                foreach (var param in parameters)
                {
                    var candidate = curve.EvaluatePoint(param);
                    double distance = candidate.DistanceBetween(point);
                    if (distance < bestDistance)
                    {
                        bestDistance = distance;
                        best = candidate;
                    }
                }
                return best;
            }
        }

        private partial class OffsetPartBuilder
        {
            // The side ExtendCurve last grew the interval on, which GetPointExtension reads.
            private bool _extendedAtStart;

            /// <summary>
            /// The extension reaches where the line from the point along the direction meets the
            /// moved face: the face's offset over the direction's share of its normal there.
            /// </summary>
            public PointExtension? GetExtensionAlongDir(IwVector3d point, IwVector3d direction, Face adjustedFace)
            {
                double along = adjustedFace.FaceNormalUsingAttributes(point)?.Dot(direction) ?? 0.0;
                if (Math.Abs(along) < 1e-10)
                    return null;
                return new PointExtension(point + _facesOffsetsStorage.GetOffset(adjustedFace) / along * direction, direction);
            }

            /// <summary>
            /// Grows the interval on the vertex side (the start when <paramref name="atStart"/>)
            /// by the parameter length covering the offset distance; past the curve's own interval
            /// the curve is replaced by its unbounded copy, and where even that ends the interval
            /// stops at its end.
            /// </summary>
            private void ExtendCurve(bool atStart, ref IwExtent1d curveInterval, ref IwCurve edgeCurve, double offset)
            {
                _extendedAtStart = atStart;
                double end = atStart ? curveInterval.Min : curveInterval.Max;
                edgeCurve.Evaluate1st(end, true, out IwVector3d endPoint, out IwVector3d tangent);
                double speed = tangent.Length();
                double step = Math.Abs(offset) / (speed > 1e-14 ? speed : 1.0);
                double newEnd = atStart ? end - step : end + step;
                if (!edgeCurve.NaturalInterval.ContainsValue(newEnd, 1e-12))
                {
                    var unbound = edgeCurve.UnboundCopy();
                    if (unbound != null)
                    {
                        // The copy has its own parameters: carry the interval and the target point over.
                        var target = endPoint + (atStart ? -step : step) * tangent;
                        unbound.DropPoint(edgeCurve.EvaluatePoint(atStart ? curveInterval.Max : curveInterval.Min), IwMath.DoubleMax, out _, out double kept, out _);
                        unbound.DropPoint(target, IwMath.DoubleMax, out _, out newEnd, out _);
                        curveInterval = new IwExtent1d(kept, kept);
                        edgeCurve = unbound;
                    }
                    var natural = edgeCurve.NaturalInterval;
                    newEnd = Math.Min(Math.Max(newEnd, natural.Min), natural.Max);
                }
                curveInterval = atStart
                    ? new IwExtent1d(newEnd, curveInterval.Max)
                    : new IwExtent1d(curveInterval.Min, newEnd);
            }

            /// <summary>
            /// The extension at the grown end of the interval: its point and the curve direction
            /// there, pointing out of the interval. foundCurve tells whether the grown end lies
            /// on the curve; the extension is null when the curve has no direction there.
            /// </summary>
            private PointExtension? GetPointExtension(IwExtent1d curveInterval, IwCurve edgeCurve, out bool foundCurve)
            {
                double end = _extendedAtStart ? curveInterval.Min : curveInterval.Max;
                foundCurve = edgeCurve.NaturalInterval.ContainsValue(end, 1e-10);
                if (!foundCurve)
                    return null;
                edgeCurve.Evaluate1st(end, true, out IwVector3d point, out IwVector3d tangent);
                if (tangent.Length() < 1e-14)
                    return null;
                if (_extendedAtStart)
                    tangent = -tangent;
                tangent.Unitize();
                return new PointExtension(point, tangent);
            }
        }
    }
}
