using System.Collections.Generic;

namespace OblaVio {
/// <summary>
/// A triangle of a FastTriMesh: three vertex indices of the mesh and the index of the user part it
/// comes from.
/// </summary>
public readonly struct FastTriangle {
    public readonly int[] Vertices;
    public readonly int UserIndex;

    public FastTriangle(int v1, int v2, int v3, int userIndex) {
        Vertices = new[] { v1, v2, v3 };
        UserIndex = userIndex;
    }

    /// <summary>
    /// The three edges as vertex index pairs, in the triangle's winding order.
    /// </summary>
    public IEnumerable<(int, int)> EnumerateEdges() {
        for (var i = 0; i < 3; i++) {
            yield return (Vertices[i], Vertices[(i + 1) % 3]);
        }
    }
}
}
