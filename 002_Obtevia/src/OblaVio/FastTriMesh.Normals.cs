using Teltazo.SolidsSharp.Core;

namespace OblaVio {
public partial class FastTriMesh {
    /// <summary>
    /// Normal of a triangle from its winding: the cross product of two of its edges, whose length
    /// is twice the triangle's area. Weighted by area, the vector is halved so that its length is
    /// the area itself.
    /// </summary>
    private IwVector3d ComputeTriangleNormal(int triangleIndex, bool bWeightByArea) {
        var t = _triangles[triangleIndex];
        var p0 = _points[t.Vertices[0]];
        var p1 = _points[t.Vertices[1]];
        var p2 = _points[t.Vertices[2]];
        var normal = (p1 - p0).CrossProduct(p2 - p0);
        return bWeightByArea ? 0.5 * normal : normal;
    }

    /// <summary>
    /// Unit normal of a vertex: the sum of the normals of the triangles around it, either their
    /// area-weighted normals or their unit normals. Needs the triangle normals to be built.
    /// </summary>
    private IwVector3d ComputeVertexNormal(int vertexIndex, bool bWeightByArea) {
        var normal = IwVector3d.Zero;
        foreach (var triangleIndex in _vertexToTriangleMap[vertexIndex]) {
            normal = normal + (bWeightByArea
                ? _triangleNormalMap[triangleIndex].WeightNormal
                : _triangleNormalMap[triangleIndex].UnitNormal);
        }
        normal.Unitize();
        return normal;
    }
}
}
