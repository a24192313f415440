using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Core;
using Obtevia;
using Obtevia.CDT;

namespace OblaVio.Tessellation
{
    public partial class Triangulation2d
    {
        /// <summary>
        /// Triangulates the trimmed face in its parameter space: the boundary is the face's loops,
        /// each edgeuse sampled at its start vertex and at the edge's split parameters (normalized
        /// edge parameters in (0,1), shared with the neighbouring face so the meshes meet), and the
        /// interior holds the grid's points and lines. v is scaled by the grid's cell aspect ratio
        /// while triangulating so the triangles follow square cells. Boundary triangle sides are
        /// visible, except those on seams when showSeamEdges is false. False when the face has no
        /// closed boundary or no triangle results.
        /// </summary>
        internal bool GenerateFaceUVTriangles(IwFace face, ISurfaceTessellationGrid grid,
            Dictionary<IwEdge, List<double>> edgeToSplits, bool showSeamEdges)
        {
            Clear();
            _face = face;

            using var vertexGrid = grid.GetGrid<Vertex2d>(out double gridXtoYRatio);
            double vScale = gridXtoYRatio > 0.0 && double.IsFinite(gridXtoYRatio) ? gridXtoYRatio : 1.0;

            _verticesWorkspaceCheckout?.Dispose();
            _verticesWorkspaceCheckout = ObjectPool.CheckoutStructBuffer<Vertex2dData>(
                EstimateWorkspaceCapacity(face, edgeToSplits, vertexGrid), out _verticesWorkspace);
            _verticesWorkspace.BulkFree();

            var loops = CollectBoundaryLoops(face, edgeToSplits, showSeamEdges, vScale);
            var boundaryEdges = new List<(Vertex2d a, Vertex2d b, bool isBoundary)>();
            var boundaryVertices = new List<(IwVector2d point, Vertex2d data)>();
            foreach (var loop in loops)
            {
                for (int i = 0; i < loop.Count; i++)
                {
                    var vertex = NewVertex(loop[i].point, loop[i].point3d);
                    boundaryVertices.Add((loop[i].point, vertex));
                }
                int first = boundaryVertices.Count - loop.Count;
                for (int i = 0; i < loop.Count; i++)
                    boundaryEdges.Add((boundaryVertices[first + i].data, boundaryVertices[first + (i + 1) % loop.Count].data, loop[i].visible));
            }
            if (boundaryEdges.Count < 3)
                return false;

            // The triangulation keeps the side left of each boundary edge: the loops must run
            // counterclockwise around the face (a positive shoelace sum here).
            if (CalculateUVPolygonSignedArea(boundaryEdges) < 0.0)
            {
                for (int i = 0; i < boundaryEdges.Count; i++)
                    boundaryEdges[i] = (boundaryEdges[i].b, boundaryEdges[i].a, boundaryEdges[i].isBoundary);
            }

            vertexGrid?.CreateVertices(point => NewVertex(point, null));
            using (var cdt = new ConstrainedDelaunayTriangulation<Vertex2d, bool>(point => NewVertex(point, null), true, KeepEdgePoint))
            {
                cdt.InsertVertices(boundaryVertices, boundaryEdges.Select(edge => (edge.a, edge.b, edge.isBoundary)), vertexGrid);
                foreach (var triangle in cdt.GetInnerDataTriangles())
                {
                    AddTriangle(triangle.A, triangle.B, triangle.C,
                        triangle.Ab.Edge == true, triangle.Bc.Edge == true, triangle.Ca.Edge == true);
                }
            }

            // Back to the surface's own parameters.
            Scale(new IwVector2d(1.0, 1.0 / vScale));
            return _faces.Count > 0;
        }

        /// <summary>
        /// Hands the triangles to the output as one mesh: three corners a triangle, 3D points
        /// (the edge points on the boundary, surface points inside), unit normals and parameter
        /// points, all indexed alike, and per corner whether the side leaving it is visible. The
        /// triangles turn counterclockwise about the face's outward normal. False when there are
        /// no triangles.
        /// </summary>
        public bool OutputPolygons(IwPolygonOutputCallback output)
        {
            if (_face == null || _faces.Count == 0)
                return false;

            var surface = _face.Surface;
            bool outward = _face.SurfaceNormalIsOutward();
            var indexOf = new Dictionary<Vertex2d, int>();
            var points = new List<IwVector3d>();
            var normals = new List<IwVector3d>();
            var uvPoints = new List<IwVector3d>();
            var counts = new List<int>(_faces.Count);
            var indices = new List<int>(3 * _faces.Count);
            var visibility = new List<bool>(3 * _faces.Count);
            // Vertices where the surface has no normal (poles, apexes) take their triangles'.
            var missingNormals = new List<int>();

            Span<(Vertex2d vertex, bool isVisible)> corners = stackalloc (Vertex2d, bool)[3];
            foreach (var triangle in _faces)
            {
                triangle.GetVerticesVisibility(corners, !outward);
                counts.Add(3);
                foreach (var (vertex, isVisible) in corners)
                {
                    if (!indexOf.TryGetValue(vertex, out int index))
                    {
                        var data = _verticesWorkspace[vertex.Index];
                        index = points.Count;
                        indexOf.Add(vertex, index);
                        points.Add(data.Point3d ?? surface.EvaluatePoint(data.Point));
                        uvPoints.Add(new IwVector3d(data.Point.x, data.Point.y, 0.0));
                        surface.EvaluateNormal(data.Point, true, true, out IwVector3d normal);
                        double length = normal.Length();
                        if (!double.IsFinite(length) || length < 0.5)
                        {
                            missingNormals.Add(index);
                            normal = IwVector3d.Zero;
                        }
                        normals.Add(outward ? normal : -normal);
                    }
                    indices.Add(index);
                    visibility.Add(isVisible);
                }
            }

            if (missingNormals.Count > 0)
            {
                var sums = missingNormals.ToDictionary(index => index, _ => IwVector3d.Zero);
                for (int t = 0; t < indices.Count; t += 3)
                {
                    var triangleNormal = (points[indices[t + 1]] - points[indices[t]]).CrossProduct(points[indices[t + 2]] - points[indices[t]]);
                    for (int corner = 0; corner < 3; corner++)
                    {
                        if (sums.TryGetValue(indices[t + corner], out var sum))
                            sums[indices[t + corner]] = sum + triangleNormal;
                    }
                }
                foreach (var (index, sum) in sums)
                    normals[index] = sum.Length() > 0.0 ? sum.Normalize() : sum;
            }

            output.OutputMesh(counts, indices, indices, indices, points, normals, uvPoints, _face, visibility);
            return true;
        }

        /// <summary>
        /// The face's loops in parameter space (v scaled), each a closed list of points with their
        /// 3D point and whether the side from the point to the next is visible. An edgeuse gives
        /// its start vertex and the edge's splits in its own direction; points that fall together
        /// are merged, and loops that shrink below three points (a pole) are left out.
        /// </summary>
        private static List<List<(IwVector2d point, IwVector3d point3d, bool visible)>> CollectBoundaryLoops(IwFace face,
            Dictionary<IwEdge, List<double>> edgeToSplits, bool showSeamEdges, double vScale)
        {
            var loops = new List<List<(IwVector2d point, IwVector3d point3d, bool visible)>>();
            var min = new IwVector2d(double.MaxValue, double.MaxValue);
            var max = new IwVector2d(double.MinValue, double.MinValue);
            foreach (var loopuse in face.EnumerateUpwardLoopuses())
            {
                var loop = new List<(IwVector2d point, IwVector3d point3d, bool visible)>();
                foreach (var edgeuse in loopuse.EnumerateEdgeuses())
                {
                    var edge = edgeuse.Edge;
                    bool visible = showSeamEdges || !IsSeamEdgeuse(edgeuse);
                    bool sameOrientation = edgeuse.Orientation != IwOrientationType.OppositeOrientation;
                    edgeToSplits.TryGetValue(edge, out var splits);
                    int count = splits?.Count ?? 0;
                    for (int i = -1; i < count; i++)
                    {
                        double edgeParameter;
                        IwVector3d point3d;
                        if (i < 0)
                        {
                            edgeParameter = sameOrientation ? 0.0 : 1.0;
                            point3d = (sameOrientation ? edge.StartVertex : edge.EndVertex).Point;
                        }
                        else
                        {
                            edgeParameter = splits![sameOrientation ? i : count - 1 - i];
                            // On the edge's own interval, as the splits and the edgeuse's UV
                            // point (IwEdge.EvaluatePoint follows the primary edgeuse instead).
                            point3d = edge.Curve.EvaluatePoint(edge.Interval.Evaluate(edgeParameter));
                        }
                        double edgeuseParameter = sameOrientation ? edgeParameter : 1.0 - edgeParameter;
                        edgeuse.NormalizedEvaluate(edgeuseParameter, true, out IwVector3d uv);
                        var point = new IwVector2d(uv.x, uv.y * vScale);
                        min = new IwVector2d(Math.Min(min.x, point.x), Math.Min(min.y, point.y));
                        max = new IwVector2d(Math.Max(max.x, point.x), Math.Max(max.y, point.y));
                        loop.Add((point, point3d, visible));
                    }
                }
                loops.Add(loop);
            }

            double mergeDistance = 1e-9 * (max - min).Length();
            foreach (var loop in loops)
            {
                for (int i = loop.Count - 1; i >= 0 && loop.Count > 1; i--)
                {
                    var next = loop[(i + 1) % loop.Count];
                    if ((next.point - loop[i].point).Length() <= mergeDistance)
                        loop.RemoveAt(i);
                }
            }
            loops.RemoveAll(loop => loop.Count < 3);
            return loops;
        }

        private Vertex2d NewVertex(IwVector2d point, IwVector3d? point3d)
        {
            return new Vertex2d(_verticesWorkspace.Allocate(new Vertex2dData(point, point3d)));
        }

        /// <summary>
        /// A point that falls on one already in the triangulation (a boundary point on a grid
        /// point) is replaced by it: the edge's 3D point is kept on the surviving vertex.
        /// </summary>
        private void KeepEdgePoint(Vertex2d existing, Vertex2d added)
        {
            var addedPoint3d = _verticesWorkspace[added.Index].Point3d;
            ref var existingData = ref _verticesWorkspace[existing.Index];
            if (!existingData.Point3d.HasValue)
                existingData.Point3d = addedPoint3d;
        }
    }
}
