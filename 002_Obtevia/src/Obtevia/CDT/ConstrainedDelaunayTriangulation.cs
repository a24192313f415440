/*
 * Builds a triangulation of 2D points with forced edges, stored as half-edges, triangles and
 * vertices in pooled struct buffers that are addressed by integer handles. InsertVertices first
 * encloses the input in a large super triangle and maps each point to a 30-bit integer grid, so
 * orientation tests on mesh vertices are exact integer arithmetic. Each point is inserted by
 * walking to its triangle, splitting that triangle or edge, and flipping edges around it. Forced
 * edges are then pushed through the mesh by cutting out the crossed triangles and retriangulating
 * both sides. GetInnerDataTriangles floods from Boundary edges to collect the enclosed triangles,
 * and all handles and buffers are valid only between InsertVertices and Dispose or Reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Core;
using Obtevia.Utils.LongArithmetic;
using OblaVio.MathUtilities;
using Obtevia.Utils;

namespace Obtevia.CDT {


public partial class ConstrainedDelaunayTriangulation<V, E> : IDisposable where E : struct, IEquatable<E> {
    
    /// <summary>
    /// Handles of the vertices currently in the mesh, with the super-triangle vertices first;
    /// InsertVertex seeds its point search from the last entry.
    /// </summary>
    private List<VertexRef> _vertices;
    /// <summary>
    /// Each pool checkout is kept so Dispose can return its collection; all checkouts are null
    /// until InsertVertices runs.
    /// </summary>
    private CollectionPool<VertexRef, List<VertexRef>>.Checkout? _verticesCheckout;

    private List<TriangleRef> _triangles;
    private CollectionPool<TriangleRef, List<TriangleRef>>.Checkout? _trianglesCheckout;
    
    /// <summary>
    /// Boundary half-edges recorded by FixEdge. They seed the inner flood fill, which treats the
    /// face to the left of each edge as inside.
    /// </summary>
    private List<EdgeRef> _boundaryEdges;
    private CollectionPool<EdgeRef, List<EdgeRef>>.Checkout? _boundaryEdgesCheckout;
    
    /// <summary>
    /// The struct buffers hold the mesh records; every Ref struct is an index into one of them, so
    /// records are reached by ref and changed in place.
    /// </summary>
    private StructBuffer<EdgeData> _edgesWorkspace;
    private StructBufferPool<EdgeData>.Checkout? _edgesWorkspaceCheckout;
    
    private StructBuffer<TriangleData> _trianglesWorkspace;
    private StructBufferPool<TriangleData>.Checkout? _trianglesWorkspaceCheckout;
    
    private StructBuffer<VertexData> _verticesWorkspace;
    private StructBufferPool<VertexData>.Checkout? _verticesWorkspaceCheckout;
    
    /// <summary>
    /// Produces the V payload for vertices created where a forced edge meets a Boundary edge; by
    /// default it returns default(V).
    /// </summary>
    private Func<IwVector2d, V> _dataCreator;
    /// <summary>
    /// Called when a new point rounds to the same grid position as an existing vertex.
    /// </summary>
    private CollisionRegistrationDelegate _onCollisionFound;
    /// <summary>
    /// Scale from the super-triangle extent to grid units, set in AddSuperTriangle.
    /// GetNormalizedPoint reads .Value, which throws InvalidOperationException if this is still
    /// null.
    /// </summary>
    private double? _normalizationCoefficient;

    /// <summary>
    /// Maps each integer grid position to its vertex, so points that round to the same position are
    /// merged in InsertVertex.
    /// </summary>
    private Dictionary<IntVector2d, VertexRef> _uniqueVertices;
    private CollectionPool<KeyValuePair<IntVector2d, VertexRef>, Dictionary<IntVector2d, VertexRef>>.Checkout? _uniqueVerticesCheckout;

    /// <summary>
    /// Holds the extent of the input first, then the extent of the super triangle, whose Min
    /// becomes the grid origin.
    /// </summary>
    private IwExtent2d _bbox;
    
    /// <summary>
    /// When false, a forced edge that crosses a Boundary edge is snapped to an endpoint of that
    /// edge instead of creating a new vertex.
    /// </summary>
    private bool _doInsertIntersections;

    /// <summary>
    /// Receives the data of the vertex that is kept and the data of the point that was merged into
    /// it.
    /// </summary>
    public delegate void CollisionRegistrationDelegate(V existingData, V newData);

    /// <summary>
    /// Side of a point relative to a directed line. Triangles are stored counter-clockwise, so
    /// interior points are Left of each of their edges.
    /// </summary>
    private enum LineLocation {
        Right = 0,
        Left = 1,
        OnLine = 2,
    }

    private enum TriangleLocation {
        Outside = 0,
        Inside = 1,
        OnBoundary = 2,
    }

    /// <summary>
    /// Exact side test for coordinates in [0, 2^30). Differences fit in 31 bits, each product stays
    /// below 2^60 and their difference below 2^61, so the long cross product cannot overflow. The
    /// sign is the negation of lineDx*dy - lineDy*dx, so a positive value means Right. Example:
    /// line (0,0)-&gt;(10,0) and point (5,3) give cross = 5*0 - 3*10 = -30, which is Left.
    /// </summary>
    private static LineLocation LocatePointLine30bits(in IntVector2d lineStart, in IntVector2d lineEnd, in IntVector2d point) {
        long dx = point.X - lineStart.X;
        long dy = point.Y - lineStart.Y;
        long lineDx = lineEnd.X - lineStart.X;
        long lineDy = lineEnd.Y - lineStart.Y;
        long cross = dx * lineDy - dy * lineDx;
        if (cross == 0)
            return LineLocation.OnLine;
        return cross >= 0 ? LineLocation.Right : LineLocation.Left;
    }

    private static LineLocation LocatePointLine((IntVector2d start, IntVector2d end) line, IntVector2d point) {
        long radix = 1048576;
        (long high, long low) Decompose(long number) {
            long high = number / radix;
            long low = number - radix * high;
            return (high, low);
        }

        long dx = point.X - line.start.X;
        long dy = point.Y - line.start.Y;
        long lineDx = line.end.X - line.start.X;
        long lineDy = line.end.Y - line.start.Y;
        var (dxHigh, dxLow) = Decompose(dx);
        var (dyHigh, dyLow) = Decompose(dy);
        var (lineDxHigh, lineDxLow) = Decompose(lineDx);
        var (lineDyHigh, lineDyLow) = Decompose(lineDy);
        long cross = dxHigh * lineDyHigh - lineDxHigh * dyHigh;
        if (Math.Abs(cross) >= 4 * radix + 2)
            return cross >= 0 ? LineLocation.Right : LineLocation.Left;
        cross = cross * radix + dxHigh * lineDyLow + dxLow * lineDyHigh - lineDxHigh * dyLow - lineDxLow * dyHigh;
        if (Math.Abs(cross) >= 2 * radix)
            return cross >= 0 ? LineLocation.Right : LineLocation.Left;
        cross = cross * radix + dxLow * lineDyLow - dyLow * lineDxLow;
        if (cross == 0)
            return LineLocation.OnLine;
        return cross >= 0 ? LineLocation.Right : LineLocation.Left;
    }

    /// <summary>
    /// Orientation tests on mesh vertices use the integer grid positions, never the double
    /// coordinates.
    /// </summary>
    private LineLocation LocatePointLine(VertexRef lineStart, VertexRef lineEnd, VertexRef point) {
        return LocatePointLine30bits(in _verticesWorkspace[lineStart.Index].PrecisePosition, in _verticesWorkspace[lineEnd.Index].PrecisePosition, in _verticesWorkspace[point.Index].PrecisePosition);
    }

    /// <summary>
    /// Tests the point against the three edges in GetEdges order. The first edge with the point on
    /// its Right returns Outside together with that edge. Otherwise the last edge whose line
    /// contains the point gives OnBoundary, and if there is no such edge the result is Inside with
    /// EdgeRef.Null. A point at a corner lies on two lines, so the later of those two edges is
    /// reported.
    /// </summary>
    private (TriangleLocation location, EdgeRef edge) LocatePointTriangle(VertexRef point, TriangleRef triangle) {
        Span<EdgeRef> edges = stackalloc EdgeRef[3];
        var onLineEdge = EdgeRef.Null;
        _trianglesWorkspace[triangle.Index].GetEdges(edges);
        foreach (var edge in edges) {
            var location = LocatePointLine(_edgesWorkspace[edge.Index].Start, _edgesWorkspace[edge.Index].End, point);
            if (location == LineLocation.Right)
                return (TriangleLocation.Outside, edge);
            if (location == LineLocation.OnLine)
                onLineEdge = edge;
        }

        return (onLineEdge.IsNull ? TriangleLocation.Inside : TriangleLocation.OnBoundary, onLineEdge);
    }

    private static bool IsInCircle(IwVector2d point, (IwVector2d first, IwVector2d second, IwVector2d third) circle) {
        var a = circle.first - point;
        var b = circle.second - point;
        var c = circle.third - point;
        return a.LengthSquared() * b.Cross(c) - b.LengthSquared() * a.Cross(c) + c.LengthSquared() * a.Cross(b) > 0;
    }

    /// <summary>
    /// Exact circle test of point against the circle through a, b and c, using grid positions.
    /// </summary>
    private bool IsInCircle(VertexRef point, VertexRef a, VertexRef b, VertexRef c) {
        return IntVector2d.IsInCircle(in _verticesWorkspace[point.Index].PrecisePosition, in _verticesWorkspace[a.Index].PrecisePosition, in _verticesWorkspace[b.Index].PrecisePosition, in _verticesWorkspace[c.Index].PrecisePosition);
    }

    /// <summary>
    /// Finds where the segment start-&gt;destination leaves the fan of triangles around start. For
    /// each outgoing edge start-&gt;A, X is the third vertex of its face (the start of Previous),
    /// and A must be strictly Right of the segment. If X lies on the segment, X is returned through
    /// vertexOnLine with a null edge. If X is Left, the segment crosses A-&gt;X, which is the
    /// edge's Next, and that edge is returned.
    /// </summary>
    private EdgeRef IntersectedEdge(VertexRef start, VertexRef destination, out VertexRef vertexOnLine) {
        using var _1 = ObjectPool.CheckoutList<EdgeRef>(16, out var edges);
        _verticesWorkspace[start.Index].GetStartingEdgesCcw(edges);
        foreach (var edgeRef in edges) {
            var previousLocation = LocatePointLine(start, destination, _edgesWorkspace[_edgesWorkspace[edgeRef.Index].Previous.Index].Start);
            if (LocatePointLine(start, destination, _edgesWorkspace[edgeRef.Index].End) != LineLocation.Right)
                continue;
            if (previousLocation == LineLocation.OnLine) {
                vertexOnLine = _edgesWorkspace[_edgesWorkspace[edgeRef.Index].Previous.Index].Start;
                return EdgeRef.Null;
            }
            if (previousLocation == LineLocation.Left) {
                vertexOnLine = VertexRef.Null;
                return _edgesWorkspace[edgeRef.Index].Next;
            }
        }

        throw new Exception("Could not find vertex triangle intersected by edge. Note: can be caused by duplicated points.");
    }

    /// <summary>
    /// Maps a double point to grid units measured from the super-triangle extent; Convert.ToInt64
    /// rounds to the nearest integer, with ties going to even. Example: with a larger extent side
    /// of 200, the scale is 5,000,000, so a point 100 right of and 50 above Min becomes
    /// (500,000,000, 250,000,000). A result outside [0, 2^30) throws OverflowException.
    /// </summary>
    private IntVector2d GetNormalizedPoint(in IwVector2d floatPoint) {
        var scaled = _normalizationCoefficient.Value * (floatPoint - _bbox.Min);
        var x = Convert.ToInt64(scaled.x);
        var y = Convert.ToInt64(scaled.y);
        if (0 > x || x >= 1L << 30 || 0 > y || y >= 1L << 30)
            throw new OverflowException("Point coordinate is out of range.");
        return new IntVector2d(x, y);
    }

    /// <summary>
    /// Allocates a triangle record and lists it; the caller must still set the Face of its edges
    /// and link their loop.
    /// </summary>
    private TriangleRef CreateTriangle(EdgeRef edgeOfFace) {
        var triangle = new TriangleRef(_trianglesWorkspace.Allocate(new TriangleData(this, edgeOfFace)));
        _triangles.Add(triangle);
        return triangle;
    }

    /// <summary>
    /// Only stores settings; no buffers exist until InsertVertices checks them out.
    /// </summary>
    public ConstrainedDelaunayTriangulation(Func<IwVector2d, V> dataCreator = null, bool doInsertIntersections = true, CollisionRegistrationDelegate onCollisionFound = null!) {
        _vertices = null!;
        _triangles = null!;
        _boundaryEdges = null!;
        _dataCreator = dataCreator ?? ((point) => default!);
        _onCollisionFound = onCollisionFound!;
        _uniqueVertices = null!;
        _doInsertIntersections = doInsertIntersections;
    }

    /// <summary>
    /// Returns the pooled storage and drops every reference to it, so the object holds no mesh
    /// until InsertVertices is called again.
    /// </summary>
    public void Reset() {
        Dispose();
        
        _vertices = null!;
        _triangles = null!;
        _boundaryEdges = null!;
        _uniqueVertices = null!;
        
        _edgesWorkspace = null;
        _verticesWorkspace = null;
        _trianglesWorkspace = null;
    }
    
    /// <summary>
    /// Builds the whole mesh in one call. Grid vertices and grid edges go in first, with the edges
    /// fixed as Constrained and no data. Then the listed points go in, followed by constrainedEdges
    /// fixed as Boundary with their E data. Edge endpoints are looked up by V, so V values must be
    /// distinct within each group, because Dictionary.Add throws on a repeat, and every endpoint
    /// must name an inserted vertex or a KeyNotFoundException follows.
    /// </summary>
    public void InsertVertices(IEnumerable<(IwVector2d point, V data)> vertices, IEnumerable<(V startVertex, V endVertex, E data)>? constrainedEdges = null, Grid<V>? grid = null) {
        var verticesList = vertices.ToList();
        // At least one point or a grid is required.
        if (verticesList.Count < 1 && grid == null)
            throw new ArgumentException("Invalid number of vertices");
        
        // Capacities scale from N = 3 super vertices + points + grid vertices: 8N edges, 3N
        // triangles and 2N vertices. For 100 points and no grid, N = 103, giving 824 edges, 309
        // triangles and 206 vertices.
        var maxExpectedNumberOfPoints = 3 + verticesList.Count + (grid?.NumberOfVertices ?? 0);
        _edgesWorkspaceCheckout = ObjectPool.CheckoutStructBuffer<EdgeData>(8 * maxExpectedNumberOfPoints, out _edgesWorkspace);
        _trianglesWorkspaceCheckout = ObjectPool.CheckoutStructBuffer<TriangleData>(3 * maxExpectedNumberOfPoints, out _trianglesWorkspace);
        _verticesWorkspaceCheckout = ObjectPool.CheckoutStructBuffer<VertexData>(2 * maxExpectedNumberOfPoints, out _verticesWorkspace);
        
        _verticesCheckout = ObjectPool.CheckoutList<VertexRef>(maxExpectedNumberOfPoints * 2, out _vertices);
        _trianglesCheckout = ObjectPool.CheckoutList<TriangleRef>(maxExpectedNumberOfPoints * 3, out _triangles);
        _boundaryEdgesCheckout = ObjectPool.CheckoutList<EdgeRef>(maxExpectedNumberOfPoints * 2, out _boundaryEdges);
        
        _uniqueVerticesCheckout = ObjectPool.CheckoutDictionary<IntVector2d, VertexRef>(2 * maxExpectedNumberOfPoints, out _uniqueVertices);
        
        // The bounding box must include the grid before AddSuperTriangle sizes the super triangle
        // and sets the scale that GetNormalizedPoint needs below.
        if (_vertices.Count == 0) {
            _bbox = new IwExtent2d(verticesList.Select(v => v.point));
            if (grid != null)
                _bbox = _bbox.Union(grid.GetExtents());
            AddSuperTriangle();
        } else throw new NotImplementedException("What if new vertices are outside super triangle?");

        // Resolves V values to vertices so edges given as V pairs can be found; it is cleared
        // between the grid group and the point group.
        var dict = new Dictionary<V, VertexRef>();
        
        if (grid != null) {
            // The grid is given GetNormalizedPoint so it can produce grid positions itself, and it
            // returns its edges as V pairs.
            var gridData = grid.GetVertices(out var edgeStartRemember, p => GetNormalizedPoint(p));
            foreach (var (point, normP, data) in gridData) {
                // InsertVertex can return an existing vertex when two points share a grid
                // position, so two V keys can map to one vertex; an edge between them is then
                // skipped by InsertEdgeRecursive.
                dict.Add(data, InsertVertex(point, normP, data));
            }

            foreach (var (startPoint, endPoint) in edgeStartRemember) {
                InsertEdgeRecursive(dict[startPoint], dict[endPoint], EdgeFixType.Constrained, null, 0);
            }
        }
        dict.Clear();
        
        foreach (var (point, data) in verticesList) {
            dict.Add(data, InsertVertex(point, GetNormalizedPoint(point), data));
        }

        foreach (var (startVertex, endVertex, data) in constrainedEdges ?? Enumerable.Empty<(V, V , E)>()) {
            InsertEdgeRecursive(dict[startVertex], dict[endVertex], EdgeFixType.Boundary, data, 0);
        }
    }
    
    /// <summary>
    /// Flood fill over triangles that starts at the face to the left of each Boundary edge. Each
    /// step crosses into the mate of a non-Boundary Next or Previous edge; the entry edge is never
    /// crossed back, and Boundary edges stop the spread. Null mates on the super-triangle rim are
    /// queued and then skipped. Incrementing _visitingRound makes all older TryMark stamps stale,
    /// so no reset pass is needed.
    /// </summary>
    private void GetInnerTriangles(List<TriangleRef> innerTriangles) {
        innerTriangles.Clear();
        _visitingRound++;
        var boundaryEdgesQueue = new Queue<EdgeRef>(_boundaryEdges);
        while (boundaryEdgesQueue.TryDequeue(out var edgeRef)) {
            if (edgeRef.IsNull)
                continue;
            var edge = _edgesWorkspace[edgeRef.Index];
            if (_trianglesWorkspace[edge.Face.Index].TryMark(_visitingRound)) {
                innerTriangles.Add(edge.Face);
                ref var nextEdge = ref _edgesWorkspace[edge.Next.Index];
                if (!nextEdge.IsBoundary)
                    boundaryEdgesQueue.Enqueue(nextEdge.Mate);
                ref var previousEdge = ref _edgesWorkspace[edge.Previous.Index];
                if (!previousEdge.IsBoundary)
                    boundaryEdgesQueue.Enqueue(previousEdge.Mate);
            }
        }
    }

    /// <summary>
    /// If the fill reached a triangle with a super-triangle corner, every triangle reachable from a
    /// super vertex without crossing a Boundary half-edge is subtracted. The results are copied
    /// because innerTriangles returns to the pool when this method ends, and the same pooled list
    /// is reused to hold the outer set.
    /// </summary>
    private ICollection<TriangleRef> GetInnerTrianglesStrict() {
        using var _1 = ObjectPool.CheckoutList<TriangleRef>(_triangles.Count, out var innerTriangles);
        GetInnerTriangles(innerTriangles);
        if (!IsRemovalOfOuterTrianglesNeeded(innerTriangles))
            return innerTriangles.ToList();
        
        var res = new HashSet<TriangleRef>(innerTriangles);
        GetOuterTriangles(innerTriangles);
        foreach (var triangle in innerTriangles)
            res.Remove(triangle);
        return res;
    }
    
   
    /// <summary>
    /// Checks the start of all three edges, which covers all three corners of each triangle.
    /// </summary>
    private bool IsRemovalOfOuterTrianglesNeeded(List<TriangleRef> innerTriangles) {
        Span<EdgeRef> edges = stackalloc EdgeRef[3];
        foreach (var triangleRef in innerTriangles) {
            _trianglesWorkspace[triangleRef.Index].GetEdges(edges);
            foreach (var outerEdge in edges) {
                if (_verticesWorkspace[_edgesWorkspace[outerEdge.Index].Start.Index].IsSuperTriangle)
                    return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Works like GetInnerTriangles but is seeded at the first super vertex in _vertices. It starts
    /// from that vertex's edge and from the edge's mate when they are not Boundary, and crosses an
    /// edge only when both halves are non-Boundary. Every triangle reached is added to the given
    /// list, which is cleared first.
    /// </summary>
    private void GetOuterTriangles(List<TriangleRef> triangles) {
        triangles.Clear();
        var superVertex = _vertices.First(vertex => _verticesWorkspace[vertex.Index].IsSuperTriangle);
        // A super vertex with a null Edge yields no outer triangles.
        if (_verticesWorkspace[superVertex.Index].Edge.IsNull)
            return;
        _visitingRound++;
        var boundaryEdgesQueue = new Queue<EdgeRef>();
        var edgeRef = _verticesWorkspace[superVertex.Index].Edge;
        var edge = _edgesWorkspace[edgeRef.Index];
        if (!edge.IsBoundary)
            boundaryEdgesQueue.Enqueue(edgeRef);
        if (!edge.Mate.IsNull && !_edgesWorkspace[edge.Mate.Index].IsBoundary)
            boundaryEdgesQueue.Enqueue(edge.Mate);
        Span<EdgeRef> neighborsEdges = stackalloc EdgeRef[2];
        while (boundaryEdgesQueue.Any()) {
            edgeRef = boundaryEdgesQueue.Dequeue();
            edge = _edgesWorkspace[edgeRef.Index];
            if (_trianglesWorkspace[edge.Face.Index].TryMark(_visitingRound)) {
                neighborsEdges[0] = edge.Next;
                neighborsEdges[1] = edge.Previous;

                foreach (var neighborEdge in neighborsEdges) {
                    if (_edgesWorkspace[neighborEdge.Index].IsBoundary)
                        continue;
                    var mate = _edgesWorkspace[neighborEdge.Index].Mate;
                    if (mate.IsNull || _edgesWorkspace[mate.Index].IsBoundary)
                        continue;
                    boundaryEdgesQueue.Enqueue(mate);
                }
                    
                triangles.Add(edge.Face);
            }
        }
    }
    
    /// <summary>
    /// Removes chosen vertices that sit in the middle of a straight run of Boundary edges. A vertex
    /// qualifies only if exactly two neighbours are joined to it by a Boundary half-edge in either
    /// direction and it is collinear with those two neighbours. Its whole fan is then cut out, the
    /// polygon around it is retriangulated, and the two Boundary segments become one Boundary edge.
    /// </summary>
    private void RemoveBadVerticesFromBoundary(Func<V, bool> isBadVertex) {
        var vertices = new HashSet<VertexRef>();
        foreach (var boundaryEdge in _boundaryEdges) {
            // Each candidate is the start of some Boundary half-edge; the HashSet drops repeats.
            var boundaryVertex = _edgesWorkspace[boundaryEdge.Index].Start;
            if (isBadVertex(_verticesWorkspace[boundaryVertex.Index].Data))
                vertices.Add(boundaryVertex);
        }
        
        using var _1 = ObjectPool.CheckoutList<EdgeRef>(16, out var edges);
        using var _2 = ObjectPool.CheckoutList<TriangleRef>(16, out var trianglesToRemove);
        foreach (var badVertex in vertices) {
            var startEdges = (starts: new List<EdgeRef>(), ends: new List<EdgeRef>());
            var boundaryCount = 0;
            _verticesWorkspace[badVertex.Index].GetStartingEdgesCcw(edges);
            // For each neighbour, startEdge leaves the vertex and endEdge returns to it. An
            // incoming Boundary half-edge goes into starts and an outgoing one into ends, and the
            // neighbour counts once however many of its halves are Boundary.
            foreach (var edge in edges) {
                ref var startEdge = ref _edgesWorkspace[edge.Index];
                ref var endEdge = ref _edgesWorkspace[startEdge.Mate.Index];
                if (startEdge.IsBoundary || endEdge.IsBoundary) {
                    boundaryCount++;
                    if (startEdge.IsBoundary) {
                        startEdges.ends.Add(edge);
                    }

                    if (endEdge.IsBoundary) {
                        startEdges.starts.Add(startEdge.Mate);
                    }
                }
            }

            if (boundaryCount != 2)
                continue;
            // start is the incoming Boundary edge A->B and end is the outgoing edge B->C, where B
            // is the bad vertex; B is removed only when it lies exactly on line A->C.
            var (startBoundary, endBoundary) = GetBoundaryEdges(ref startEdges);
            ref var start = ref _edgesWorkspace[startBoundary.Index];
            ref var end = ref _edgesWorkspace[endBoundary.Index];
            if (LocatePointLine(start.Start, end.End, badVertex) != LineLocation.OnLine)
                continue;
                
            // Both segments leave _boundaryEdges here; the merged edge A->C is added back by
            // FixEdge below.
            foreach (var edgeRef in startEdges.starts.Concat(startEdges.ends))
                _boundaryEdges.Remove(edgeRef);
                
            using var _3 = ObjectPool.CheckoutList<VertexRef>(16, out var leftVertices);
            // Walks the neighbours of B on the left of A->C, starting from the Next of A->B and
            // stepping Mate then Next until it reaches B->C. Each neighbour must be strictly Left,
            // or the removal throws.
            var next = start.Next;
            while (!next.Equals(endBoundary)) {
                var edge = _edgesWorkspace[next.Index];
                if (LocatePointLine(start.Start, end.End, edge.End) != LineLocation.Left)
                    throw new Exception("Can't remove bad vertex");
                leftVertices.Add(edge.End);
                next = _edgesWorkspace[edge.Mate.Index].Next;
            }
                
            using var _4 = ObjectPool.CheckoutList<VertexRef>(16, out var rightVertices);
            // The right side is walked the other way round B, starting in the face to the right of
            // A->B and stepping Previous then Mate. Each neighbour must be strictly Right.
            next = _edgesWorkspace[_edgesWorkspace[start.Mate.Index].Previous.Index].Mate;
            while (!next.Equals(endBoundary)) {
                var edge = _edgesWorkspace[next.Index];
                if (LocatePointLine(start.Start, end.End, edge.End) != LineLocation.Right)
                    throw new Exception("Can't remove bad vertex");
                rightVertices.Add(edge.End);
                next = _edgesWorkspace[edge.Previous.Index].Mate;
            }
            
            // Every triangle around B is removed. The surrounding polygon needs two fewer
            // triangles than the fan had: for example, a fan of 6 triangles leaves a hexagon that
            // needs 4. allowFaceRemove lets the spare records drop out of _triangles.
            trianglesToRemove.Clear();
            foreach (var edgeRef in edges)
                trianglesToRemove.Add(_edgesWorkspace[edgeRef.Index].Face);
            RetriangulateArea(trianglesToRemove, leftVertices, rightVertices, start.Start, end.End, true);
            // The merged edge keeps E data only when both segments carry equal non-null data;
            // otherwise its data is null.
            var edgeData = start.Data != null && end.Data != null && start.Data.Value.Equals(end.Data.Value) ? start.Data : default;
            FixEdge(_verticesWorkspace[start.Start.Index].GetSharedEdge(end.End), EdgeFixType.Boundary, edgeData);
            _vertices.Remove(badVertex);
        }
    }
    
    /// <summary>
    /// Pairs an incoming Boundary edge X-&gt;B with an outgoing edge B-&gt;Y, rejecting a pair
    /// where Y equals X. It throws if no pair is found.
    /// </summary>
    private (EdgeRef start, EdgeRef end) GetBoundaryEdges(ref (List<EdgeRef> starts, List<EdgeRef> ends) edges) {
        foreach (var start in edges.starts) {
            foreach (var end in edges.ends) {
                var edgeStart = _edgesWorkspace[start.Index];
                var edgeEnd = _edgesWorkspace[end.Index];
                if (!edgeStart.End.Equals(edgeEnd.Start))
                    continue;
                if (edgeStart.Start.Equals(edgeEnd.End))
                    continue;
                return (start, end);
            }
        }
        throw new Exception("Can't remove bad vertex");
    }

    /// <summary>
    /// Optionally simplifies the boundary first, then returns the inner triangles. The triangle set
    /// is computed now, but Select builds each DataTriangle lazily and reads the workspaces during
    /// enumeration, so the result must be enumerated before Dispose or Reset. For a face whose Edge
    /// is A-&gt;B, with Next B-&gt;C and Previous C-&gt;A, the vertices come out as C, A, B, and
    /// edge i joins vertex i to vertex i+1, carrying that half-edge's Boundary flag and data.
    /// </summary>
    public IEnumerable<DataTriangle<V, E>> GetInnerDataTriangles(Func<V, bool> isBadVertex = null) {
        if (isBadVertex != null)
            RemoveBadVerticesFromBoundary(isBadVertex);
        return GetInnerTrianglesStrict().Select(face => {
            ref var edge = ref _edgesWorkspace[_trianglesWorkspace[face.Index].Edge.Index];
            ref var ne = ref _edgesWorkspace[edge.Next.Index];
            ref var pe = ref _edgesWorkspace[edge.Previous.Index];
            return new DataTriangle<V, E>(
                _verticesWorkspace[pe.Start.Index].Data,
                _verticesWorkspace[edge.Start.Index].Data,
                _verticesWorkspace[ne.Start.Index].Data,
                (pe.IsBoundary, pe.Data),
                (edge.IsBoundary, edge.Data),
                (ne.IsBoundary, ne.Data)
            );
        });
    }
    
    /// <summary>
    /// Marks only this half-edge, not its mate, and stores the data on it. Each call with Boundary
    /// also appends the half-edge to _boundaryEdges.
    /// </summary>
    private void FixEdge(EdgeRef edge, EdgeFixType type, E? edgeData) {
        if (edge.IsNull)
            throw new ArgumentNullException("Fixed edge must be not null");
        
        if (type == EdgeFixType.Boundary)
            _boundaryEdges.Add(edge);
        
        ref var edgeRef = ref _edgesWorkspace[edge.Index];
        edgeRef.Fix(type);
        edgeRef.Data = edgeData;
    }

    /// <summary>
    /// Replaces a cavity of triangles whose border runs start, the leftVertices chain, end, and the
    /// rightVertices chain, and draws start-end as an edge between the two halves. Perimeter
    /// half-edges and Boundary edges inside the cavity are kept and reused, and triangle records
    /// are recycled from trianglesToRemove. Leftover records throw unless allowFaceRemove is set,
    /// in which case they are removed from _triangles.
    /// </summary>
    private void RetriangulateArea(
        List<TriangleRef> trianglesToRemove,
        List<VertexRef> leftVertices,
        List<VertexRef> rightVertices,
        VertexRef start,
        VertexRef end,
        bool allowFaceRemove = false) {
        
        using var _1 = ObjectPool.CheckoutDictionary<(VertexRef, VertexRef), EdgeRef>(64, out var unmatedEdges);
        using var _2 = ObjectPool.CheckoutDictionary<(VertexRef, VertexRef), EdgeRef>(64, out var edgesToReuse);

        Span<EdgeRef> _edges = stackalloc EdgeRef[3];
        // Collects the mate of every cavity half-edge, keyed by the mate's own (start, end).
        foreach (var triangle in trianglesToRemove) {
            _trianglesWorkspace[triangle.Index].GetEdges(_edges);
            foreach (var edge in _edges) {
                var mate = _edgesWorkspace[edge.Index].Mate;
                ref var mateEdge = ref _edgesWorkspace[mate.Index];
                unmatedEdges.Add((mateEdge.Start, mateEdge.End), mate);
            }
        }
        
        // Removing the key of each cavity half-edge cancels the mates that lie inside the cavity,
        // since both halves of an interior edge belong to cavity triangles; only the outside
        // halves of the perimeter remain. Boundary half-edges inside the cavity, and their mates,
        // are saved under both directions for reuse.
        foreach (var triangle in trianglesToRemove) {
            _trianglesWorkspace[triangle.Index].GetEdges(_edges);
            foreach (var edge in _edges) {
                ref var edgeData = ref _edgesWorkspace[edge.Index];
                unmatedEdges.Remove((edgeData.Start, edgeData.End));
                if (edgeData.IsBoundary) {
                    edgesToReuse.TryAdd((edgeData.Start, edgeData.End), edge);
                    edgesToReuse.TryAdd((edgeData.End, edgeData.Start), edgeData.Mate);
                }
            }
        }
        
        // For each outside perimeter half-edge, its inner mate is offered for reuse under the
        // reversed key, so the rebuilt triangles keep the existing perimeter edges and their mate
        // links. unmatedEdges is then emptied so it can pair the new diagonals.
        foreach (var unmatedEdge in unmatedEdges.Values) {
            ref var edgeData = ref _edgesWorkspace[unmatedEdge.Index];
            edgesToReuse.TryAdd((edgeData.End, edgeData.Start), edgeData.Mate);
        }
        unmatedEdges.Clear();
        
        // The right vertices were gathered from start toward end. Reversed, they run from end
        // toward start, which matches the second call, whose base end->start has them on its left.
        // The two calls create the start-end diagonal in opposite directions, and GetOrCreateEdge
        // mates the two halves.
        rightVertices.Reverse();
        DoRetriangulation(new ReadonlyListSpan<VertexRef>(leftVertices), start, end, trianglesToRemove, edgesToReuse, unmatedEdges);
        DoRetriangulation(new ReadonlyListSpan<VertexRef>(rightVertices), end, start, trianglesToRemove, edgesToReuse, unmatedEdges);

        // A half-edge still waiting for a mate, or an unused triangle record, means the new
        // triangles do not match the cavity.
        if (unmatedEdges.Any() || !allowFaceRemove && trianglesToRemove.Any())
            throw new Exception("Unused entities remain");
        foreach (var triangleRef in trianglesToRemove)
            _triangles.Remove(triangleRef);
    }
    
    /// <summary>
    /// Forces the segment start-&gt;end into the mesh and fixes it with edgeType and edgeData. An
    /// existing edge is only fixed. If the segment passes exactly through a vertex, the part up to
    /// that vertex is fixed and the rest is handled recursively. Otherwise the walk crosses
    /// triangles and collects the vertices on each side until it reaches end or a vertex on the
    /// segment, then that cavity is retriangulated and the rest is recursed. Crossing a Boundary
    /// half-edge splits the segment at an intersection vertex. A depth over 100 throws.
    /// </summary>
    private void InsertEdgeRecursive(VertexRef start, VertexRef end, EdgeFixType edgeType, E? edgeData, int recursionDepth) {
        if (recursionDepth > 100)
            throw new Exception("InsertEdgeRecursive too deep on stack");
        if (start.Equals(end))
            return;

        // Only the start->end half-edge is fixed; its mate keeps its own type.
        var existingEdge = _verticesWorkspace[start.Index].GetSharedEdge(end);
        if (!existingEdge.IsNull) {
            FixEdge(existingEdge, edgeType, edgeData);
            return;
        }
        
        var intersectedEdge = IntersectedEdge(start, end, out var vertexOnLine);
        if (intersectedEdge.IsNull) {
            //vertices are intersected by vertex
            existingEdge = _verticesWorkspace[start.Index].GetSharedEdge(vertexOnLine);
            FixEdge(existingEdge, edgeType, edgeData);
            InsertEdgeRecursive(vertexOnLine, end, edgeType, edgeData, recursionDepth + 1);
            return;
        }
        
        // The crossed edge runs from E, Right of the segment, to X, Left of it, as returned by
        // IntersectedEdge; these two vertices seed the right and left chains.
        ref var edge = ref _edgesWorkspace[intersectedEdge.Index];
        using var _1 = ObjectPool.CheckoutList<TriangleRef>(16, out var trianglesToRemove);
        trianglesToRemove.Add(edge.Face);
        using var _2 = ObjectPool.CheckoutList<VertexRef>(16, out var leftVertices);
        leftVertices.Add(edge.End);
        using var _3 = ObjectPool.CheckoutList<VertexRef>(16, out var rightVertices);
        rightVertices.Add(edge.Start);
        var currentEdge = intersectedEdge;
        VertexRef currentVertex;

        while (true) {
            ref var edgeData2 = ref _edgesWorkspace[currentEdge.Index];
            ref var mateEdge2 = ref _edgesWorkspace[edgeData2.Mate.Index];
            // Only Boundary-typed halves stop the walk; edges fixed as Constrained are crossed and
            // removed like free edges.
            if (edgeData2.IsBoundary || mateEdge2.IsBoundary) {
                // If we're intersecting a fixed edge, we need to split the desired edge into segments that will separated by the fixed edge
                var intersection = InsertIntersection(currentEdge, start, end);
                InsertEdgeRecursive(start, intersection, edgeType, edgeData, recursionDepth + 1);
                InsertEdgeRecursive(intersection, end, edgeType, edgeData, recursionDepth + 1);
                return;
            }
            
            // The mate triangle X->E->V has third vertex V, the start of mate.Previous. If V is
            // Left, the segment next crosses E->V (mate.Next); if V is Right, it crosses V->X
            // (mate.Previous); if V is on the segment, the walk stops at V.
            trianglesToRemove.Add(mateEdge2.Face);
            currentVertex = _edgesWorkspace[mateEdge2.Previous.Index].Start;

            if (currentVertex.Equals(end)) //we hit the end of the edge so we're ready to retriangulate
                break;

            var lineLocation = LocatePointLine(start, end, currentVertex);
            if (lineLocation == LineLocation.Left) {
                currentEdge = mateEdge2.Next;
                leftVertices.Add(currentVertex);
            } else if (lineLocation == LineLocation.Right) {
                currentEdge = mateEdge2.Previous;
                rightVertices.Add(currentVertex);
            } else {
                break;
            }
        }

        // When the walk stopped early at a vertex on the segment, currentVertex is that vertex,
        // and only start->currentVertex is built here.
        RetriangulateArea(trianglesToRemove, leftVertices, rightVertices, start, currentVertex);
        var currentOrNextEdge = _verticesWorkspace[start.Index].GetSharedEdge(currentVertex);
        FixEdge(currentOrNextEdge, edgeType, edgeData);
        if (currentVertex.Equals(end)) //we're done here
            return;
        InsertEdgeRecursive(currentVertex, end, edgeType, edgeData, recursionDepth + 1);
    }

    /* is vertex inside or on the boundary of triangle created by edge and it's mate
     */
    private bool CanBeSafelyInsertedOnEdgeOrMate(VertexRef vertex, EdgeRef edge) {
        return CanBeSafelyInsertedOnEdge(vertex, edge) || CanBeSafelyInsertedOnEdge(vertex, _edgesWorkspace[edge.Index].Mate);
    }

    private bool CanBeSafelyInsertedOnEdge(VertexRef vertex, EdgeRef edge) {
        var (location, finalEdge) = LocatePointTriangle(vertex, _edgesWorkspace[edge.Index].Face);
        return location switch {
            TriangleLocation.Inside => true,
            TriangleLocation.Outside => false,
            TriangleLocation.OnBoundary => finalEdge.Equals(edge),
            _ => throw new Exception("Some new location type?")
        };
    }
    
    /// <summary>
    /// Computes where segment start-&gt;end meets the edge, using double coordinates, and returns a
    /// vertex at that spot. With t = Cross(p13, p2 - p1) / Cross(p21, p13), clamped to [0, 1], the
    /// point is p2 + t*p21. Example: start (0,0), end (2,2) and edge (0,2)-&gt;(2,0) give p13 =
    /// (2,2), p21 = (2,-2), denominator 8 and numerator 4, so t = 0.5 and the point is (1,1).
    /// </summary>
    private VertexRef InsertIntersection(EdgeRef edgeRef, VertexRef start, VertexRef end) { 
        ref var edge = ref _edgesWorkspace[edgeRef.Index];
        var p1 = _verticesWorkspace[start.Index].Point;
        var p3 = _verticesWorkspace[end.Index].Point;
        var p2 = _verticesWorkspace[edge.Start.Index].Point;
        var p4 = _verticesWorkspace[edge.End.Index].Point;
        var p13 = p3 - p1;
        var p21 = p4 - p2;
        var differentalTerminant = p21.Cross(p13);
        // If the lines are near parallel (denominator within 1e-8 of zero) or intersection
        // insertion is off, the edge endpoint closer to start is returned instead of a new vertex.
        if (DoubleCompare.Zero(differentalTerminant, 1e-8) || !_doInsertIntersections) {
            var startVertexTempDist = p1.DistanceBetweenSquared(p4);
            var endVertexTempDist = p1.DistanceBetweenSquared(p2);
            if (endVertexTempDist < startVertexTempDist)
                return edge.Start;
            return edge.End;
        }
        var t = QMath.Clamp(p13.Cross(p2 - p1) / differentalTerminant, 0, 1);
        var pointInt = p2 + p21 * t;
        var preciseIntPoint = GetNormalizedPoint(pointInt);
        // The vertex record is allocated before the checks below; it joins _vertices only if they
        // pass.
        var vertexInt = new VertexRef(_verticesWorkspace.Allocate(
            new VertexData(pointInt,
                _dataCreator(pointInt),
                preciseIntPoint,
                this
            )
        ));
        
        // If the rounded position already holds a vertex, or it lies outside both triangles beside
        // the edge, the edge endpoint nearer to the computed point is returned instead.
        if (GetClosestVertex(preciseIntPoint).squareDist == 0 || !CanBeSafelyInsertedOnEdgeOrMate(vertexInt, edgeRef)) {
            var startVertexTempDist = p2.DistanceBetweenSquared(pointInt);
            var endVertexTempDist = p4.DistanceBetweenSquared(pointInt);
            if (startVertexTempDist < endVertexTempDist)
                return edge.Start;
            return edge.End;
        }
        // Splitting the edge copies its fixed type and data onto both new halves, so the crossed
        // Boundary edge stays Boundary on both sides of the new vertex.
        _vertices.Add(vertexInt);
        InsertPointOnEdge(vertexInt, edgeRef);
        DoFlips(vertexInt);
        return vertexInt;
    }

    /// <summary>
    /// Encloses the input in an equilateral triangle centred on the input box, with circumradius
    /// 1.5 times the box diagonal and corners at 0, 120 and 240 degrees, so its edge loop runs
    /// counter-clockwise. _bbox is then replaced by a box from the lowest-left corner to (mid.x +
    /// size, mid.y + height), which holds all three corners. Example: a diagonal of 10 gives size
    /// 15 and a box of 22.5 by about 25.98.
    /// </summary>
    private void AddSuperTriangle() {
        var triangleHeightNormalized = Math.Sqrt(3) / 2;
        var firstVector = new IwVector2d(1, 0);
        var secondVector = new IwVector2d(-0.5, triangleHeightNormalized);
        var thirdVector = new IwVector2d(-0.5, -triangleHeightNormalized);
        var size = _bbox.DiagonalVector.Length() * 1.5;
        var mid = _bbox.Mid;
        var point1 = mid + firstVector * size;
        var point2 = mid + secondVector * size;
        var point3 = mid + thirdVector * size;
        var point4 = mid + new IwVector2d(-0.5, -triangleHeightNormalized) * size;
        var point5 = mid + new IwVector2d(1, triangleHeightNormalized) * size;
        _bbox = new IwExtent2d(point4, point5, false);
        // The larger side of the box maps to 1e9 grid units, below the 2^30 = 1,073,741,824 limit
        // of GetNormalizedPoint. In the example above, the scale is about 38.5 million units per
        // unit length.
        _normalizationCoefficient = 1_000_000_000 / Math.Max(_bbox.DiagonalVector.x, _bbox.DiagonalVector.y);

        var vertex1 = new VertexRef(_verticesWorkspace.Allocate(new VertexData(point1, default, GetNormalizedPoint(point1), this, true)));
        var vertex2 = new VertexRef(_verticesWorkspace.Allocate(new VertexData(point2, default, GetNormalizedPoint(point2), this, true)));
        var vertex3 = new VertexRef(_verticesWorkspace.Allocate(new VertexData(point3, default, GetNormalizedPoint(point3), this, true)));

        _vertices.Add(vertex1);
        _vertices.Add(vertex2);
        _vertices.Add(vertex3);
        
        // The triangle starts with a null edge and is linked once its three edges exist; the outer
        // edges keep null mates, which mark the rim of the mesh.
        var newTriangle = CreateTriangle(EdgeRef.Null);

        var edge1 = new EdgeRef(_edgesWorkspace.Allocate(new EdgeData(newTriangle, vertex1, this)));
        var edge2 = new EdgeRef(_edgesWorkspace.Allocate(new EdgeData(newTriangle, vertex2, this)));
        var edge3 = new EdgeRef(_edgesWorkspace.Allocate(new EdgeData(newTriangle, vertex3, this)));

        LoopEdges(edge1, edge2, edge3);
        _trianglesWorkspace[newTriangle.Index].Edge = edge1;
        _verticesWorkspace[vertex1.Index].Edge = edge1;
        _verticesWorkspace[vertex2.Index].Edge = edge2;
        _verticesWorkspace[vertex3.Index].Edge = edge3;
    }

    /// <summary>
    /// Decides whether edge B-&gt;D, lying opposite vertex in its triangle and shared with the
    /// triangle that holds C, should flip to vertex-C. When no super vertex is involved, it flips
    /// if vertex is inside the circle through B, C and D and the quad is convex, meaning B is Right
    /// of vertex-&gt;C and D is Left of it. When super-triangle vertices take part, no circle test
    /// is made; the result compares the sides of two vertices relative to a line through two
    /// others, and some mixed cases return false.
    /// </summary>
    private bool IsFlipNeeded(VertexRef vertex, EdgeRef edgeRef) {
        ref var edge = ref _edgesWorkspace[edgeRef.Index];
        var edgeB = edge.Start;
        var edgeC = _edgesWorkspace[_edgesWorkspace[edge.Mate.Index].Previous.Index].Start;
        var edgeD = edge.End;
        // super triangle check
        if (_verticesWorkspace[vertex.Index].IsSuperTriangle) {
            if (_verticesWorkspace[edgeB.Index].IsSuperTriangle)
                return LocatePointLine(edgeC, edgeD, edgeB) == LocatePointLine(edgeC, edgeD, vertex);
            return _verticesWorkspace[edgeD.Index].IsSuperTriangle && LocatePointLine(edgeB, edgeC, edgeD) == LocatePointLine(edgeB, edgeC, vertex);
        } else {
            if (_verticesWorkspace[edgeC.Index].IsSuperTriangle) {
                if (_verticesWorkspace[edgeB.Index].IsSuperTriangle)
                    return LocatePointLine(vertex, edgeD, edgeB) == LocatePointLine(vertex, edgeD, edgeC);
                return _verticesWorkspace[edgeD.Index].IsSuperTriangle && LocatePointLine(edgeB, vertex, edgeD) == LocatePointLine(edgeB, vertex, edgeC);
            } else {
                if (_verticesWorkspace[edgeB.Index].IsSuperTriangle)
                    return LocatePointLine(edgeC, edgeD, edgeB) == LocatePointLine(edgeC, edgeD, vertex);
                if (_verticesWorkspace[edgeD.Index].IsSuperTriangle)
                    return LocatePointLine(edgeB, edgeC, edgeD) == LocatePointLine(edgeB, edgeC, vertex);
            }
        }
        return IsInCircle(vertex, edgeB, edgeC, edgeD) && LocatePointLine(vertex, edgeC, edgeB) == LineLocation.Right && LocatePointLine(vertex, edgeC, edgeD) == LineLocation.Left;
    }

    /// <summary>
    /// Links three half-edges into one face cycle a-&gt;b-&gt;c-&gt;a; Face and Start are left to
    /// the caller.
    /// </summary>
    private void LoopEdges(EdgeRef a, EdgeRef b, EdgeRef c) {
        ref var edgeA = ref _edgesWorkspace[a.Index];
        ref var edgeB = ref _edgesWorkspace[b.Index];
        ref var edgeC = ref _edgesWorkspace[c.Index];
        edgeA.Next = b;
        edgeA.Previous = c;
        edgeB.Next = c;
        edgeB.Previous = a;
        edgeC.Next = a;
        edgeC.Previous = b;
    }
    
    private void MateEdges(EdgeRef a, EdgeRef b) {
        _edgesWorkspace[a.Index].Mate = b;
        _edgesWorkspace[b.Index].Mate = a;
    }
    
    /// <summary>
    /// Splits a triangle X0, X1, X2 (edges[0] = X0-&gt;X1, edges[1] = X1-&gt;X2, edges[2] =
    /// X2-&gt;X0) into three around P. The old record keeps X0-&gt;X1 and becomes P, X0, X1, while
    /// new triangles take X1-&gt;X2 and X2-&gt;X0. Spoke pairs P-X0, P-X1 and P-X2 are allocated
    /// and mated, and P's Edge becomes P-&gt;X0.
    /// </summary>
    private void InsertPointIntoTriangle(VertexRef newVertex, TriangleRef triangle) {
        Span<EdgeRef> edges = stackalloc EdgeRef[3];
        _trianglesWorkspace[triangle.Index].GetEdges(edges);
        
        //modifying old triangle
        _trianglesWorkspace[triangle.Index].Edge = edges[0];

        var newTriangle1 = CreateTriangle(edges[1]);
        _edgesWorkspace[edges[1].Index].Face = newTriangle1;
        var newTriangle2 = CreateTriangle(edges[2]);
        _edgesWorkspace[edges[2].Index].Face = newTriangle2;

        //mate old edge to new
        var edge1 = new EdgeRef(_edgesWorkspace.Allocate(new EdgeData(triangle, newVertex, this)));
        var edge2 = new EdgeRef(_edgesWorkspace.Allocate(new EdgeData(newTriangle2, _edgesWorkspace[edges[0].Index].Start, this)));
        MateEdges(edge1, edge2);

        //mate middle edge
        var edge3 = new EdgeRef(_edgesWorkspace.Allocate(new EdgeData(newTriangle1, newVertex, this)));
        var edge4 = new EdgeRef(_edgesWorkspace.Allocate(new EdgeData(triangle, _edgesWorkspace[edges[1].Index].Start, this)));
        MateEdges(edge3, edge4);

        //mate old edge to new
        var edge5 = new EdgeRef(_edgesWorkspace.Allocate(new EdgeData(newTriangle2, newVertex, this)));
        var edge6 = new EdgeRef(_edgesWorkspace.Allocate(new EdgeData(newTriangle1, _edgesWorkspace[edges[2].Index].Start, this)));
        MateEdges(edge5, edge6);

        LoopEdges(edge1, edges[0], edge4);
        LoopEdges(edge3, edges[1], edge6);
        LoopEdges(edge5, edges[2], edge2);

        _verticesWorkspace[newVertex.Index].Edge = edge1;
    }
    
    /// <summary>
    /// Splits edge S-&gt;T at P, where Q is the third vertex of its face and R the third vertex of
    /// its mate's face, into four triangles. The old faces become P,Q,S and P,R,T, and new ones
    /// P,S,R and P,T,Q are created. The original half-edges are kept and shortened, with edgeRef
    /// becoming S-&gt;P and its mate T-&gt;P, and six new half-edges are added. The new halves
    /// P-&gt;T and P-&gt;S take the fixed type and data of the original halves.
    /// </summary>
    private void InsertPointOnEdge(VertexRef newVertex, EdgeRef edgeRef) {
        // Six half-edges are allocated below, while the ref locals edge and mateEdge are still
        // read at the end; the buffer is asked for that many allocations first.
        _edgesWorkspace.EnsureGrowthFreeAllocations(6);
        
        ref var edge = ref _edgesWorkspace[edgeRef.Index];
        
        var mate = edge.Mate;
        ref var mateEdge = ref _edgesWorkspace[mate.Index];
        
        var previous = edge.Previous;
        var mateNext = mateEdge.Next;
        
        var matePrevious = mateEdge.Previous;
        var next = edge.Next;
        
        var face = edge.Face;
        
        //modifying old triangles
        _trianglesWorkspace[face.Index].Edge = previous;
        var newTriangle1 = CreateTriangle(mateNext);
        _edgesWorkspace[mateNext.Index].Face = newTriangle1;

        var mateFace = mateEdge.Face;
        _trianglesWorkspace[mateFace.Index].Edge = matePrevious;
        var newTriangle2 = CreateTriangle(next);
        _edgesWorkspace[next.Index].Face = newTriangle2;

        //mate old edge to new
        var edge1 = new EdgeRef(_edgesWorkspace.Allocate(new EdgeData(face, newVertex, this)));
        var edge2 = new EdgeRef(_edgesWorkspace.Allocate(new EdgeData(newTriangle2, _edgesWorkspace[previous.Index].Start, this)));
        MateEdges(edge1, edge2);

        //mate middle edge
        var edge3 = new EdgeRef(_edgesWorkspace.Allocate(new EdgeData(newTriangle1, newVertex, this)));
        var edge4 = edgeRef; //edge
        MateEdges(edge3, edge4);

        //mate old edge to new
        var edge5 = new EdgeRef(_edgesWorkspace.Allocate(new EdgeData(mateFace, newVertex, this)));
        var edge6 = new EdgeRef(_edgesWorkspace.Allocate(new EdgeData(newTriangle1, _edgesWorkspace[matePrevious.Index].Start, this)));
        MateEdges(edge5, edge6);

        //mate old edge to new
        var edge7 = new EdgeRef(_edgesWorkspace.Allocate(new EdgeData(newTriangle2, newVertex, this)));
        var edge8 = mate;
        MateEdges(edge7, edge8);

        LoopEdges(edge1, previous, edge4);
        LoopEdges(edge3, mateNext, edge6);
        LoopEdges(edge5, matePrevious, edge8);
        LoopEdges(edge7, next, edge2);
        
        if (edge.EdgeType != EdgeFixType.NotFixed)
            FixEdge(edge7, edge.EdgeType, edge.Data);
        if (mateEdge.EdgeType != EdgeFixType.NotFixed)
            FixEdge(edge3, mateEdge.EdgeType, mateEdge.Data);

        _verticesWorkspace[newVertex.Index].Edge = edge1;
    }
    
    /**
     *         C               C
     *        / \             / \
     *       /   \           /   \
     *      /     \         /     \
     *     /       \       / 1    \
     *    A   Mate  B   ==> A-------B
     *     \       /       \    2  /
     *      \     /         \     /
     *       \   /           \   /
     *        \ /             \ /
     *         D               D
     */
    
    private void FlipEdge(EdgeRef triangleEdgeRef, out EdgeRef toCheck1, out EdgeRef toCheck2) {
        ref var triangleEdge = ref _edgesWorkspace[triangleEdgeRef.Index];
        
        var leftTriangleRef = triangleEdge.Face;
        var mateEdgeRef = triangleEdge.Mate;
        ref var mateEdge = ref _edgesWorkspace[mateEdgeRef.Index];
        var rightTriangleRef = mateEdge.Face;
        
        var topLeftVertexRef = _edgesWorkspace[triangleEdge.Previous.Index].Start;
        var bottomLeftVertexRef = triangleEdge.Start;
        var topRightVertexRef = _edgesWorkspace[mateEdge.Previous.Index].Start;
        var bottomRightVertexRef = mateEdge.Start;
        var leftEdgeRef = triangleEdge.Previous;
        var bottomEdgeRef = mateEdge.Next;
        var rightEdgeRef = triangleEdge.Next;
        var topEdgeRef = mateEdge.Previous;

        _edgesWorkspace[leftEdgeRef.Index].Face = rightTriangleRef;
        _edgesWorkspace[topEdgeRef.Index].Face = leftTriangleRef;

        //flip triangles edges
        triangleEdge.Start = topLeftVertexRef;
        mateEdge.Start = topRightVertexRef;
        
        LoopEdges(rightEdgeRef, triangleEdgeRef, topEdgeRef);
        LoopEdges(bottomEdgeRef, mateEdgeRef, leftEdgeRef);

        _trianglesWorkspace[leftTriangleRef.Index].Edge = triangleEdgeRef;
        _trianglesWorkspace[rightTriangleRef.Index].Edge = mateEdgeRef;
        
        //handle vertex edge
        _verticesWorkspace[bottomRightVertexRef.Index].Edge = rightEdgeRef;
        _verticesWorkspace[bottomLeftVertexRef.Index].Edge = bottomEdgeRef;

        toCheck1 = bottomEdgeRef;
        toCheck2 = topEdgeRef;
    }
    
    /// <summary>
    /// Flips edges around a new vertex. Each edge opposite center in its fan is tested, and a flip
    /// pushes the two edges that are now opposite center; the list works as a stack. Rim edges with
    /// no mate, and edges with either half fixed as Constrained or Boundary, are never flipped.
    /// </summary>
    private void DoFlips(VertexRef center) {
        using var _1 = ObjectPool.CheckoutList<EdgeRef>(16, out var edges);
        _verticesWorkspace[center.Index].GetStartingEdgesCcw(edges);
        // GetStartingEdgesCcw yields center->A edges, and the Next of each is the edge A->B
        // opposite center.
        for (int i = 0; i < edges.Count; i++)
            edges[i] = _edgesWorkspace[edges[i].Index].Next;
        while (edges.Count > 0) {
            var edgeRef = edges[^1];
            ref var edge = ref _edgesWorkspace[edgeRef.Index];
            edges.RemoveAt(edges.Count - 1);
            if (edge.Mate.IsNull || edge.EdgeType != EdgeFixType.NotFixed ||
                _edgesWorkspace[edge.Mate.Index].EdgeType != EdgeFixType.NotFixed || !IsFlipNeeded(center, edgeRef))
                continue;
            FlipEdge(edgeRef, out var toCheck1, out var toCheck2);
            edges.Add(toCheck1);
            edges.Add(toCheck2);
        }
    }
    
    /// <summary>
    /// Inserts a point unless another vertex already has the same grid position. In that case the
    /// collision callback receives the existing and new data, the new data is not stored, and the
    /// existing vertex is returned. Otherwise the point splits an edge or a triangle, and flips
    /// follow.
    /// </summary>
    private VertexRef InsertVertex(IwVector2d point, IntVector2d normalizedPoint, V data) {
        if (_uniqueVertices.TryGetValue(normalizedPoint, out var foundVertex)) {
            _onCollisionFound?.Invoke(_verticesWorkspace[foundVertex.Index].Data, data);
            return foundVertex;
        }
        
        var vertex = new VertexRef(_verticesWorkspace.Allocate(new VertexData(point, data, normalizedPoint, this)));
        _uniqueVertices.Add(normalizedPoint, vertex);

        // best edge and edge we should fix by creating new edges
        var (bestEdge, onEdge) = FindInsertionPlace(vertex, _vertices[^1]);

        _vertices.Add(vertex);
        
        if (onEdge)
            InsertPointOnEdge(vertex, bestEdge);
        else
            InsertPointIntoTriangle(vertex, _edgesWorkspace[bestEdge.Index].Face);
        DoFlips(vertex);
        return vertex;
    }
    
    /// <summary>
    /// Walks from the seed vertex's triangle toward the point, moving across the first edge that
    /// has the point strictly on its Right and a neighbour not yet visited this round. The walk
    /// ends when no such edge exists, and LocatePointTriangle then decides; a point still outside
    /// throws. Inside returns the triangle's Edge with onEdge false, so the caller uses that edge's
    /// Face; on a boundary it returns the edge the point lies on.
    /// </summary>
    private (EdgeRef bestEdge, bool onEdge) FindInsertionPlace(VertexRef vertexOnInsert, VertexRef seedVertex) {
        Span<EdgeRef> edges = stackalloc EdgeRef[3];
        TriangleRef foundTriangle = _edgesWorkspace[_verticesWorkspace[seedVertex.Index].Edge.Index].Face;
        _visitingRound++;
            
        var found = false;
        while (!found) {
            found = true;
            _trianglesWorkspace[foundTriangle.Index].GetEdges(edges);
            foreach (var edgeRef in edges) {
                ref var edge = ref _edgesWorkspace[edgeRef.Index];
                var lineLocation = LocatePointLine(edge.Start, edge.End, vertexOnInsert);
                if (edge.Mate.IsNull)
                    continue;
                var newTriangleRef = _edgesWorkspace[edge.Mate.Index].Face;
                if (lineLocation != LineLocation.Right || newTriangleRef.IsNull ||
                    !_trianglesWorkspace[newTriangleRef.Index].TryMark(_visitingRound))
                    continue;
                found = false;
                foundTriangle = newTriangleRef;
                break;
            }
        }

        var (location, bestEdge) = LocatePointTriangle(vertexOnInsert, foundTriangle);
        if (location == TriangleLocation.Outside)
            throw new Exception("No triangle was found at position");
        return location == TriangleLocation.Inside
            ? (_trianglesWorkspace[foundTriangle.Index].Edge, false)
            : (bestEdge, true);
    }

    private void CheckDegenerateTriangles() {
        foreach (var triangle in _triangles) {
            if (_trianglesWorkspace[triangle.Index].EnumerateEdges().Any(edge => LocatePointLine(_edgesWorkspace[edge.Index].Start, _edgesWorkspace[edge.Index].End, _edgesWorkspace[_edgesWorkspace[edge.Index].Previous.Index].Start) == LineLocation.Right)) {
                Gfx.Erase();
                Gfx.Black();
                Draw(DrawOptions.AllTriangles);
                Gfx.Green();
                _trianglesWorkspace[triangle.Index].Draw();
                Gfx.Show();
            }
            
            if (_trianglesWorkspace[triangle.Index].EnumerateEdges().All(edge => LocatePointLine(_edgesWorkspace[edge.Index].Start, _edgesWorkspace[edge.Index].End, _edgesWorkspace[_edgesWorkspace[edge.Index].Previous.Index].Start) == LineLocation.OnLine)) {
                Gfx.Erase();
                Gfx.Black();
                Draw(DrawOptions.AllTriangles);
                Gfx.Green();
                _trianglesWorkspace[triangle.Index].Draw();
                Gfx.Show();
            }
        }
    }

    /// <summary>
    /// Draws through Gfx for inspection. WithoutSuper skips triangles with any super-triangle
    /// corner, Inner uses the inner flood fill without removing outer triangles, and any other
    /// option draws nothing.
    /// </summary>
    public void Draw(DrawOptions options = DrawOptions.WithoutSuper) {
        IEnumerable<TriangleRef> triangles = null;
        if (options == DrawOptions.AllTriangles)
            triangles = _triangles;
        else if(options == DrawOptions.WithoutSuper)
            triangles = _triangles.Where(triangle => 
                !_trianglesWorkspace[triangle.Index].EnumerateEdges().Any(edge => _verticesWorkspace[_edgesWorkspace[edge.Index].Start.Index].IsSuperTriangle)
            );
        else if (options == DrawOptions.Inner) {
            var inner = new List<TriangleRef>();
            GetInnerTriangles(inner);
            triangles = inner;
        } else 
            triangles = Enumerable.Empty<TriangleRef>();
        foreach (var triangle in triangles) {
            _trianglesWorkspace[triangle.Index].Draw();
        }
    }
    
    /// <summary>
    /// Returns every pooled buffer and collection and clears each checkout field, so a second call
    /// does nothing; the data fields still point at the returned storage until Reset clears them.
    /// </summary>
    public void Dispose() {
        _edgesWorkspaceCheckout?.Dispose();
        _edgesWorkspaceCheckout = null;
        _trianglesWorkspaceCheckout?.Dispose();
        _trianglesWorkspaceCheckout = null;
        _verticesWorkspaceCheckout?.Dispose();
        _verticesWorkspaceCheckout = null;
        _verticesCheckout?.Dispose();
        _verticesCheckout = null;
        _trianglesCheckout?.Dispose();
        _trianglesCheckout = null;
        _boundaryEdgesCheckout?.Dispose();
        _boundaryEdgesCheckout = null;
        _uniqueVerticesCheckout?.Dispose();
        _uniqueVerticesCheckout = null;
    }

    /// <summary>
    /// Shared counter for TryMark. Each traversal increments it, and a triangle is visited at most
    /// once per value. Triangles start with LastVisited -1 and the counter starts at 1, so a new
    /// triangle is unmarked in any round.
    /// </summary>
    private int _visitingRound = 1;
    /// <summary>
    /// Handle to a TriangleData slot in _trianglesWorkspace; a negative index means null.
    /// </summary>
    private readonly struct TriangleRef : IEquatable<TriangleRef> {
        public readonly int Index;

        public TriangleRef(int index) {
            Index = index;
        }

        public bool IsNull => Index < 0;
        
        public static TriangleRef Null => new(-1);

        #region Equality

        public bool Equals(TriangleRef other) {
            return Index == other.Index;
        }

        #endregion

    }

    /// <summary>
    /// A triangle stores one of its half-edges; the other two come from that edge's Previous and
    /// Next.
    /// </summary>
    private struct TriangleData {
        private readonly ConstrainedDelaunayTriangulation<V, E> _cdt;
        public EdgeRef Edge;
        public int LastVisited;

        public TriangleData(ConstrainedDelaunayTriangulation<V, E> cdt, EdgeRef edge) {
            _cdt = cdt;
            Edge = edge;
            LastVisited = -1;
        }

        /// <summary>
        /// Writes the three edges as Previous, Edge, Next; the span needs at least three slots.
        /// </summary>
        public void GetEdges(Span<EdgeRef> edges) {
            ref var edgeData = ref _cdt._edgesWorkspace[Edge.Index];
            edges[0] = edgeData.Previous;
            edges[1] = Edge;
            edges[2] = edgeData.Next;
        }

        /// <summary>
        /// Marks the triangle for this round and reports whether it was still unmarked.
        /// </summary>
        public bool TryMark(int visitingRound) {
            if (LastVisited >= visitingRound)
                return false;
            LastVisited = visitingRound;
            return true;
        }

        public IEnumerable<EdgeRef> EnumerateEdges() {
            var edgeData = _cdt._edgesWorkspace[Edge.Index];
            yield return edgeData.Previous;
            yield return Edge;
            yield return edgeData.Next;
        }

        /// <summary>
        /// Draws the triangle shrunk to 98% toward its centroid, so the shared edges of neighbours
        /// stay apart.
        /// </summary>
        public void Draw() {
            ConstrainedDelaunayTriangulation<V, E> cdt = _cdt;
            var pointArray = EnumerateEdges().Select(edge => cdt._verticesWorkspace[cdt._edgesWorkspace[edge.Index].Start.Index].Point).ToArray();
            var center = (pointArray[0] + pointArray[1] + pointArray[2]) / 3;
            var p = pointArray.Select(point => center + 0.98 * (point - center)).ToArray();
            Gfx.DrawLine(p[0], p[1]);
            Gfx.DrawLine(p[1], p[2]);
            Gfx.DrawLine(p[2], p[0]);
        }
    }

    /// <summary>
    /// Handle to an EdgeData slot in _edgesWorkspace; a negative index means null.
    /// </summary>
    private readonly struct EdgeRef : IEquatable<EdgeRef> {
        public readonly int Index;

        public EdgeRef(int index) {
            Index = index;
        }

        public bool IsNull => Index < 0;

        public static EdgeRef Null => new(-1);
        #region Equality

        public bool Equals(EdgeRef other) {
            return Index == other.Index;
        }

        #endregion

    }

    /// <summary>
    /// Half-edge record holding Start, the face on its left, Next and Previous within that face,
    /// and Mate in the neighbouring face. End is read from the Start of Next, so it is valid only
    /// after the face loop is linked. The fixed type belongs to this half only.
    /// </summary>
    private struct EdgeData {
        public VertexRef Start { get; set; }
        public TriangleRef Face { get; set; }
        public E? Data;
        
        private EdgeFixType _edgeType;
        private readonly ConstrainedDelaunayTriangulation<V, E> _cdt;

        public EdgeRef Next;
        public EdgeRef Previous;
        public EdgeRef Mate;

        public VertexRef End => _cdt._edgesWorkspace[Next.Index].Start;
        public EdgeFixType EdgeType => _edgeType;
        public bool IsBoundary => _edgeType == EdgeFixType.Boundary;
        public EdgeData(TriangleRef face, VertexRef start, ConstrainedDelaunayTriangulation<V, E> cdt) {
            _cdt = cdt;
            Face = face;
            Start = start;
            Data = default;
            _edgeType = EdgeFixType.NotFixed;
            Previous = EdgeRef.Null;
            Next = EdgeRef.Null;
            Mate = EdgeRef.Null;
        }

        public void Fix(EdgeFixType type) {
            _edgeType = type;
        }

        /// <summary>
        /// Draws the half-edge pulled toward its face centre, with its start marked red and its end
        /// blue.
        /// </summary>
        public void Draw() {
            ConstrainedDelaunayTriangulation<V, E> cdt = _cdt;
            var points = cdt._trianglesWorkspace[Face.Index].EnumerateEdges().Select(edge => cdt._verticesWorkspace[cdt._edgesWorkspace[edge.Index].Start.Index].Point)
                .ToArray();
            var center = (points[0] + points[1] + points[2]) / 3;
            var p1 = _cdt._verticesWorkspace[Start.Index].Point;
            var p2 = _cdt._verticesWorkspace[End.Index].Point;
            var pointToDraw1 = 0.5 * (0.5 * (p1 + p2) + center);
            var startP = pointToDraw1 + 0.95 * (p1 - pointToDraw1);
            var endP = pointToDraw1 + 0.95 * (p2 - pointToDraw1);
            Gfx.Gray();
            Gfx.DrawLine(startP, endP);
            Gfx.Red();
            startP.Draw();
            Gfx.Blue();
            endP.Draw();
        }
    }

    /// <summary>
    /// Vertex handle. It overrides GetHashCode because it is used in a HashSet and in dictionary
    /// keys.
    /// </summary>
    private readonly struct VertexRef : IEquatable<VertexRef> {
        public readonly int Index;

        public VertexRef(int index) {
            Index = index;
        }

        public bool IsNull => Index < 0;

        public static VertexRef Null => new(-1);
        #region Equality

        public bool Equals(VertexRef other) {
            return Index == other.Index;
        }

        public override int GetHashCode() {
            return Index.GetHashCode();
        }

        #endregion

    }

    /// <summary>
    /// Vertex record. Point keeps the double coordinates used for intersections and drawing,
    /// PrecisePosition keeps the grid position used by the exact tests, and Edge holds one outgoing
    /// half-edge.
    /// </summary>
    private struct VertexData {
        private readonly ConstrainedDelaunayTriangulation<V, E> _cdt;
        
        public readonly V Data;
        public readonly IwVector2d Point;
        public readonly IntVector2d PrecisePosition;
        public readonly bool IsSuperTriangle;

        /// <summary>
        /// Stays null until the vertex is linked into a face.
        /// </summary>
        public EdgeRef Edge;
        
        public VertexData(IwVector2d point, V data, IntVector2d precisePosition, ConstrainedDelaunayTriangulation<V, E> cdt, bool isSuperTriangle = false) {
            Point = point;
            Data = data;
            IsSuperTriangle = isSuperTriangle;
            PrecisePosition = precisePosition;
            _cdt = cdt;
            Edge = EdgeRef.Null;
        }

        /// <summary>
        /// Lists all outgoing half-edges by rotating from Edge; the list is cleared first.
        /// </summary>
        public void GetStartingEdgesCcw(List<EdgeRef> edges) {
            edges.Clear();
            using var enumerator = new EdgesCcwEnumerator(Edge, _cdt._edgesWorkspace);
            while (enumerator.MoveNext())
                edges.Add(enumerator.Current);
        }

        public IEnumerable<EdgeRef> EnumerateEdgesCcw() {
            var res = new List<EdgeRef>();
            GetStartingEdgesCcw(res);
            return res;
        }

        /// <summary>
        /// Finds the outgoing half-edge that ends at other, or returns EdgeRef.Null if the two
        /// vertices are not joined.
        /// </summary>
        public EdgeRef GetSharedEdge(VertexRef other) {
            var edges = _cdt._edgesWorkspace;
            using var ccw = new EdgesCcwEnumerator(Edge, edges);
            while (ccw.MoveNext()) {
                var current = ccw.Current;
                if (edges[current.Index].End.Equals(other))
                    return current;
            }
            
            return EdgeRef.Null;
        }

        /// <summary>
        /// Rotates around a vertex: from outgoing edge V-&gt;A it steps to the Mate A-&gt;V and
        /// then to that face's Next, which starts at V again. It stops on returning to the start
        /// edge. Every edge visited needs a mate, and the first MoveNext yields the start edge
        /// itself.
        /// </summary>
        private struct EdgesCcwEnumerator : System.Collections.Generic.IEnumerator<EdgeRef> {
            private readonly StructBuffer<EdgeData> _edges;
            private EdgeRef _startEdge;
            private EdgeRef _current;
            
            public EdgesCcwEnumerator(EdgeRef start, StructBuffer<EdgeData> edges) {
                _startEdge = start;
                _current = EdgeRef.Null;
                _edges = edges;
            }

            public EdgeRef Current => _current;
            object System.Collections.IEnumerator.Current => _current;

            public void Dispose() {
                
            }

            #region MoveNext

            public bool MoveNext() {
                if (_current.IsNull) {
                    _current = _startEdge;
                    return true;
                }

                var currentMate = _edges[_current.Index].Mate;
                var nextEdge = _edges[currentMate.Index].Next;
                if (nextEdge.Equals(_startEdge))
                    return false;

                _current = nextEdge;
                return true;
            }

            #endregion

            public void Reset() {
                _current = EdgeRef.Null;
            }
        }
    }

    /// <summary>
    /// Window over a List without copying; indexes are relative to the start of the window.
    /// </summary>
    private readonly ref struct ReadonlyListSpan<T> {
        private readonly List<T> _data;
        private readonly int _start;
        private readonly int _length;

        private ReadonlyListSpan(List<T> data, int start, int length) {
            _data = data;
            _start = start;
            _length = length;
        }

        public ReadonlyListSpan(List<T> data) {
            _data = data;
            _start = 0;
            _length = data.Count;
        }

        public ReadonlyListSpan<T> Slice(int start, int length) {
            return new ReadonlyListSpan<T>(_data, _start + start, length);
        }

        public ReadonlyListSpan<T> Slice(int start) {
            return new ReadonlyListSpan<T>(_data, _start + start, _length - start);
        }

        public bool IsEmpty => _length == 0;
        public int Length => _length;

        public T this[int index] => _data[_start + index];
    }
    
    /// <summary>
    /// Picks the chain vertex that forms the next triangle with base start-&gt;end. Starting from
    /// the first vertex, a later vertex replaces the pick when it is not strictly Left of line
    /// best-&gt;end, or when it lies inside the circle through start, end and best while best is
    /// Left of start-&gt;current. The returned index splits the chain.
    /// </summary>
    private VertexRef NavigateToBestVertexFromBorders(ReadonlyListSpan<VertexRef> vertices, VertexRef start, VertexRef end, out int index) {
        var bestVertex = vertices[0];
        var bestIndex = 0;
        for (int i = 1; i < vertices.Length; i++) {
            var current = vertices[i];
            var loc = LocatePointLine(bestVertex, end, current);
            if (loc != LineLocation.Left || (IsInCircle(current, start, end, bestVertex) && LocatePointLine(start, current, bestVertex) == LineLocation.Left)) {
                bestVertex = current;
                bestIndex = i;
            }
        }

        index = bestIndex;
        return bestVertex;
    }

    /// <summary>
    /// Builds triangles for a chain of vertices lying left of base start-&gt;end. The picked vertex
    /// splits the chain, each part is solved recursively against the sides start-&gt;best and
    /// best-&gt;end, and then triangle start, end, best is made. Each of its corners gets one of
    /// its edges as its outgoing Edge, since their earlier outgoing edges may have been discarded.
    /// An empty chain adds no triangle.
    /// </summary>
    private void DoRetriangulation(ReadonlyListSpan<VertexRef> vertices, VertexRef start, VertexRef end, List<TriangleRef> trianglesToRemove, Dictionary<(VertexRef, VertexRef), EdgeRef> edgesToReuse, Dictionary<(VertexRef, VertexRef), EdgeRef> unmatedEdges) {
        if (vertices.IsEmpty)
            return;

        var bestVertex = NavigateToBestVertexFromBorders(vertices, start, end, out var index);
        
        DoRetriangulation(vertices.Slice(0, index), start, bestVertex, trianglesToRemove, edgesToReuse, unmatedEdges);
        DoRetriangulation(vertices.Slice(index + 1), bestVertex, end, trianglesToRemove, edgesToReuse, unmatedEdges);

        // Triangle records are taken from the end of the list, so the caller's list shrinks to the
        // records left unused.
        var face = trianglesToRemove[^1];
        trianglesToRemove.RemoveAt(trianglesToRemove.Count - 1);
        GetOrCreateEdge(face, start, end, edgesToReuse, unmatedEdges, out var firstEdge);
        GetOrCreateEdge(face, end, bestVertex, edgesToReuse, unmatedEdges, out var secondEdge);
        GetOrCreateEdge(face, bestVertex, start, edgesToReuse, unmatedEdges, out var thirdEdge);
        _trianglesWorkspace[face.Index].Edge = firstEdge;
        LoopEdges(firstEdge, secondEdge, thirdEdge);
        _verticesWorkspace[_edgesWorkspace[firstEdge.Index].Start.Index].Edge = firstEdge;
        _verticesWorkspace[_edgesWorkspace[secondEdge.Index].Start.Index].Edge = secondEdge;
        _verticesWorkspace[_edgesWorkspace[thirdEdge.Index].Start.Index].Edge = thirdEdge;
    }

    /// <summary>
    /// Returns the half-edge start-&gt;end for face. A saved perimeter or Boundary half-edge is
    /// taken and consumed. Otherwise a new half-edge is allocated and mated with a waiting
    /// end-&gt;start half-edge, or left waiting in unmatedEdges for the triangle on the other side.
    /// </summary>
    private void GetOrCreateEdge(TriangleRef face, VertexRef start, VertexRef end, Dictionary<(VertexRef, VertexRef), EdgeRef> edgesToReuse, Dictionary<(VertexRef, VertexRef), EdgeRef> unmatedEdges, out EdgeRef edge) {
        if (edgesToReuse.TryGetValue((start, end), out var toReuse)) { // we can use the edge from the hole
            edge = toReuse;
            _edgesWorkspace[toReuse.Index].Face = face;
            edgesToReuse.Remove((start, end));
            return;
        }

        // we need new edge
        var newEdge = new EdgeRef(_edgesWorkspace.Allocate(new EdgeData(face, start, this)));
        if (unmatedEdges.TryGetValue((end, start), out var enclosingEdge)) {
            // we have enclosing edge
            MateEdges(newEdge, enclosingEdge);
            unmatedEdges.Remove((end, start));
        }
        else {
            // handling also unmated edge
            unmatedEdges.Add((start, end), newEdge);
        }
        
        edge = newEdge;
    }
}
}
