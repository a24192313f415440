using Obtevia.SystemNumericsExtensions;

namespace Obtevia.MeshModel;

public partial class MaterialMeshValue
{
    // The ray test of one indexed triangle: its positions are looked up in the shared position
    // array and the hit is kept when it is nearer than currentBest. The stored normals are not
    // needed, as the hit's normal is the triangle's own.

    private Vector3Ray.TriangleHit CloserTriangleHit(in Vector3Ray ray, int i1, int i2, int i3, TriangleNormals normals,
        Vector3Ray.TriangleHit currentBest, double clipDistance, bool includeBackFaces, Material material)
    {
        return ray.CloserTriangleHit(_positions.ToVector3Double(i1), _positions.ToVector3Double(i2), _positions.ToVector3Double(i3),
            currentBest, clipDistance, includeBackFaces, material);
    }

    private Vector3Ray.TriangleHit CloserTriangleHit(in Vector3Ray ray, ushort i1, ushort i2, ushort i3, TriangleNormals normals,
        Vector3Ray.TriangleHit currentBest, double clipDistance, bool includeBackFaces, Material material)
        => CloserTriangleHit(ray, (int)i1, (int)i2, (int)i3, normals, currentBest, clipDistance, includeBackFaces, material);

    private Vector3Ray.TriangleHit CloserTriangleHit(in Vector3Ray ray, byte i1, byte i2, byte i3, TriangleNormals normals,
        Vector3Ray.TriangleHit currentBest, double clipDistance, bool includeBackFaces, Material material)
        => CloserTriangleHit(ray, (int)i1, (int)i2, (int)i3, normals, currentBest, clipDistance, includeBackFaces, material);
}
