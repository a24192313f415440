using System.Collections.Generic;

namespace OblaVio.Tessellation
{
    /// <summary>
    /// Tells which edges of tessellated meshes are actual (visible) edges and sets the normals
    /// of their vertices accordingly.
    /// </summary>
    public interface IActualEdgeClassification
    {
        bool Predict(List<(TriangleMeshOutput, int)> meshOutput);
    }
}
