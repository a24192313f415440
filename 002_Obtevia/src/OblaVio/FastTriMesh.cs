/*
 * Builds an indexed triangle mesh, merging points that compare equal as dictionary keys, then
 * precomputes neighbourhood and normal tables. AddPoint returns the index of an equal point
 * already stored instead of adding a copy, and AddTriangle stores three point indices plus a
 * caller tag. Finish must run after all additions. It fills the vertex, edge and neighbour maps,
 * then the normal arrays that the adjacency and normal queries read. CreateFromTriangleMeshOutput
 * drives this whole sequence for a list of tessellation outputs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Core;
using OblaVio.Tessellation;

namespace OblaVio {
public partial class FastTriMesh {
    
    /// <summary>
    /// Names a point by its mesh's list position and its index in that mesh's Points, which keeps
    /// equal indices from different meshes apart.
    /// </summary>
    public struct PointMapKey : IEquatable<PointMapKey> {
        public int MeshIndex;
        public int PointIndex;

        public PointMapKey(int meshIndex, int pointIndex) {
            MeshIndex = meshIndex;
            PointIndex = pointIndex;
        }

        public bool Equals(PointMapKey other) {
            return MeshIndex == other.MeshIndex && PointIndex == other.PointIndex;
        }

        public override int GetHashCode() {
            return HashCode.Combine(MeshIndex, PointIndex);
        }

        public override string ToString() {
            return $"({MeshIndex}, {PointIndex})";
        }
    }

    private readonly float _linearTolerance;
    List<IwVector3d> _points = new List<IwVector3d>();
    List<FastTriangle> _triangles = new List<FastTriangle>();

    private Dictionary<IwVector3d, int> _pointTree;

    /// <summary>
    /// This stays null until Finish runs, so any query that reads it throws before then.
    /// </summary>
    private List<int>[] _vertexToTriangleMap;
    private List<int>[] _vertexToAdjacentVertexMap;
    /// <summary>
    /// Keyed by OrderEdge, so both directions of an edge share one entry.
    /// </summary>
    private Dictionary<(int v1, int v2), List<int>> _edgeToTriangleMap;

    private struct Normal {
        public IwVector3d WeightNormal;
        public IwVector3d UnitNormal;
    }

    private Normal[] _triangleNormalMap;
    private Normal[] _vertexNormalMap;

    private struct SpatialTreeNode {
        public readonly int VertexIndex;

        public SpatialTreeNode(int vertexIndex) {
            VertexIndex = vertexIndex;
        }
    }


    public FastTriMesh(float linearTolerance) {
        _linearTolerance = linearTolerance;
        _pointTree = new Dictionary<IwVector3d, int>();
    }

    /// <summary>
    /// Three points per triangle is the worst case, with no points shared. List throws for a
    /// capacity below its current count, so call this before adding anything.
    /// </summary>
    public void Reserve(int triangleCount) {
        _points.Capacity = 3 * triangleCount;
        _triangles.Capacity = triangleCount;
    }

    // takes a list of TriangleMeshOutput objects with an int tuple, which is the color component index in PartOriginals
    // and makes a FastTriMesh from it
    // it also is passed an out Dictionary<PointMapKey, int> that is filled with the mapping from the
    // original point indices in the TriangleMeshOutput to the new point indices in the FastTriMesh

    public static FastTriMesh CreateFromTriangleMeshOutput(List<(TriangleMeshOutput meshOutput, int componentIndex)> meshOutput, out Dictionary<PointMapKey, int> meshOutputToTriMeshVertexMap) {
        // AllocateArray reuses one buffer across meshes. It reallocates only when the buffer is
        // too small and otherwise clears it.
        BitArray checkedPointsBuf = null;

        BitArray AllocateArray(int size) {
            if (checkedPointsBuf == null || checkedPointsBuf.Count < size) {
                checkedPointsBuf = new BitArray(size);
            }
            else {
                checkedPointsBuf.SetAll(false);
            }

            return checkedPointsBuf;
        }

        var triMesh = new FastTriMesh(linearTolerance: 1e-5f);
        meshOutputToTriMeshVertexMap = new Dictionary<PointMapKey, int>();

        for (var i = 0; i < meshOutput.Count; i++) {
            var mesh = meshOutput[i].meshOutput;
            var partOriginalIndex = meshOutput[i].componentIndex;
            // Marks the indices already added for this mesh, so a point shared by several
            // triangles is added and mapped only once.
            var checkedPoints = AllocateArray(mesh.Points.Count);
            // we only add points that are used by the triangles, the rest is ignored

            for( var j = 0; j < mesh.VertexIndices.Count; j++) {
                var p = mesh.VertexIndices[j];
                if (checkedPoints[p]) {
                    continue;
                }
                checkedPoints[p] = true;
                var v = mesh.Points[p];
                // The index may come from an earlier mesh, which merges equal points across
                // meshes.
                var c = triMesh.AddPoint(v);
                // The key uses i, the list position, not componentIndex.
                meshOutputToTriMeshVertexMap[new PointMapKey(i, p)] = c;
            }
            
            // add triangles
            for (var j = 0; j < mesh.VertexIndices.Count; j += 3) {
                var v1 = mesh.VertexIndices[j + 0];
                var v2 = mesh.VertexIndices[j + 1];
                var v3 = mesh.VertexIndices[j + 2];

                var c1 = meshOutputToTriMeshVertexMap[new PointMapKey(i, v1)];
                var c2 = meshOutputToTriMeshVertexMap[new PointMapKey(i, v2)];
                var c3 = meshOutputToTriMeshVertexMap[new PointMapKey(i, v3)];
                
                triMesh.AddTriangle(c1, c2, c3, userIndex: partOriginalIndex);
            }
        }

        triMesh.Finish();

        return triMesh;
    }

    /// <summary>
    /// Indices are dense and in first-seen order: adding A, B, A returns 0, 1, 0.
    /// </summary>
    public int AddPoint(IwVector3d point) {
        if (_pointTree.TryGetValue(point, out var _point)) {
            return _point;
        }

        var index = _points.Count;
        _points.Add(point);
        _pointTree.Add(point, index);
        return index;
    }
    
    public int AddTriangle(int v1, int v2, int v3, int userIndex) {
        var index = _triangles.Count;
        var tri = new FastTriangle(v1, v2, v3, userIndex);
        _triangles.Add(tri);
        return index;
    }

    /// <summary>
    /// Anything added after this call is absent from the maps until Finish runs again and rebuilds
    /// them.
    /// </summary>
    public void Finish() {
        BuildAdjacencyMaps();
        BuildNormalMap();
    }
    
    public List<IwVector3d> Vertices => _points;
    public List<FastTriangle> Triangles => _triangles;
    
    public int GetVertexValence(int v) {
        return _vertexToTriangleMap[v].Count;
    }
    public List<int> GetAdjacentTriangles(int v) {
        return _vertexToTriangleMap[v];
    }
    public List<int> GetAdjacentVertices(int v) {
        return _vertexToAdjacentVertexMap[v];
    }
    
    /// <summary>
    /// (5, 2) and (2, 5) both give (2, 5), so the edge is found whichever way a triangle winds it.
    /// </summary>
    public static (int v1, int v2) OrderEdge(int v1, int v2) {
        return (Math.Min(v1, v2), Math.Max(v1, v2));
    }

    /// <summary>
    /// Returns null for an edge no triangle uses, and otherwise the map's own list. A boundary edge
    /// lists one triangle, and an edge shared by two faces lists two.
    /// </summary>
    public List<int> GetEdgeAdjacentTriangles(int v1, int v2) {
        var key = OrderEdge(v1, v2);
        return _edgeToTriangleMap.TryGetValue(key, out var _key) ? _key : null;
    }

    public IwVector3d GetTriangleNormal(int i, bool bNormalize) {
        if (bNormalize) {
            return _triangleNormalMap[i].UnitNormal;
        } else {
            return _triangleNormalMap[i].WeightNormal;
        }
    }
    
    /// <summary>
    /// False gives UnitNormal and true gives WeightNormal, the reverse of GetTriangleNormal's flag.
    /// </summary>
    public IwVector3d GetVertexNormal(int i, bool bWeighted) {
        if(!bWeighted) {
            return _vertexNormalMap[i].UnitNormal;
        } else {
            return _vertexNormalMap[i].WeightNormal;
        }
    }

    /// <summary>
    /// Divides the distance d that SegmentPointDistance reports for the corner opposite the longest
    /// side by that side's length. edgeIndex only changes tie-breaking, where a later branch wins.
    /// </summary>
    public double ComputeEdgeAspectRatio(int triangleIndex, int edgeIndex) {
        var t = _triangles[triangleIndex];
        var p0 = _points[t.Vertices[edgeIndex]];
        var p1 = _points[t.Vertices[(edgeIndex + 1) % 3]];
        var p2 = _points[t.Vertices[(edgeIndex + 2) % 3]];
        
        var len1 = p0.DistanceBetween(p1);
        var len2 = p1.DistanceBetween(p2);
        var len3 = p2.DistanceBetween(p0);

        var maxAspectRatio = 0.0;
        // With lengths 4, 5, 3 this test fails and len2 > len3 holds, giving d / 5. If all three
        // points coincide, the else branch divides by zero and gives a non-finite result.
        if (len1 > len2 && len1 > len3) {
            IwGeometryUtilities.SegmentPointDistance(p0,p1,p2, out var d, out var t0);
            maxAspectRatio = d / len1;
        }
        else if ( len2 > len3) {
            IwGeometryUtilities.SegmentPointDistance(p1,p2,p0, out var d, out var t0);
            maxAspectRatio = d / len2;
        }
        else {
            IwGeometryUtilities.SegmentPointDistance(p2,p0,p1, out var d, out var t0);
            maxAspectRatio = d / len3;
        }

        return maxAspectRatio;
    }

    /// <summary>
    /// Triangles store the ComputeTriangleNormal result with bWeightByArea false, plus its unitized
    /// form. Vertices get two separate ComputeVertexNormal calls: true for WeightNormal and false
    /// for UnitNormal.
    /// </summary>
    private void BuildNormalMap() {
        _triangleNormalMap = new Normal[_triangles.Count];
        for (var i = 0; i < _triangles.Count; ++i) {
            var normal = ComputeTriangleNormal(i, bWeightByArea: false);

            _triangleNormalMap[i].WeightNormal = normal;
            normal.Unitize();
            _triangleNormalMap[i].UnitNormal = normal;
        }

        _vertexNormalMap = new Normal[_points.Count];
        for (var vi = 0; vi < _points.Count; ++vi) {
            var normal = ComputeVertexNormal(vi, bWeightByArea: true);
            _vertexNormalMap[vi].WeightNormal = normal;

            normal = ComputeVertexNormal(vi, bWeightByArea: false);
            _vertexNormalMap[vi].UnitNormal = normal;
        }
    }

    /// <summary>
    /// The vertex-to-triangle map is built first because the neighbour pass reads it through
    /// GetAdjacentTriangles.
    /// </summary>
    private void BuildAdjacencyMaps() {
        _vertexToTriangleMap = new List<int>[_points.Count];
        for (var i = 0; i < _points.Count; ++i) {
            _vertexToTriangleMap[i] = new List<int>();
        }
        for (var i = 0; i < _triangles.Count; ++i) {
            var t = _triangles[i];
            _vertexToTriangleMap[t.Vertices[0]].Add(i);
            _vertexToTriangleMap[t.Vertices[1]].Add(i);
            _vertexToTriangleMap[t.Vertices[2]].Add(i);
        }
        
        _edgeToTriangleMap = new Dictionary<(int v1, int v2), List<int>>();
        // A triangle with a repeated vertex, such as (3, 3, 7), is listed twice under (3, 7) and
        // once under (3, 3).
        for (var i = 0; i < _triangles.Count; ++i) {
            var t = _triangles[i];
            for (var j = 0; j < 3; j++) {
                var v1 = t.Vertices[j];
                var v2 = t.Vertices[(j + 1) % 3];
                var key = OrderEdge(v1, v2);
                if (!_edgeToTriangleMap.ContainsKey(key)) {
                    _edgeToTriangleMap[key] = new List<int>();
                }
                _edgeToTriangleMap[key].Add(i);
            }
        }
        _vertexToAdjacentVertexMap = new List<int>[_points.Count];
        for (var i = 0; i < _points.Count; ++i) {
            _vertexToAdjacentVertexMap[i] = new List<int>();
        }
        // The set is reused for every vertex, and ToList copies it before the next Clear.
        // Neighbour order is unspecified, and a vertex in no triangle gets an empty list.
        var adjacentVertices = new HashSet<int>();
        for(var i = 0; i < _points.Count; ++i) {
            adjacentVertices.Clear();
            foreach(var f in GetAdjacentTriangles(i).Select(index=>Triangles[index])) {
                adjacentVertices.Add(f.Vertices[0]);
                adjacentVertices.Add(f.Vertices[1]);
                adjacentVertices.Add(f.Vertices[2]);
            }
            // remove the vertex i from the set
            adjacentVertices.Remove(i);
            _vertexToAdjacentVertexMap[i] = adjacentVertices.ToList();
        }
    }
}
}
