using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;

namespace OblaVio.Tessellation
{
    public partial class ActualEdgeSimpleClassification
    {
        /// <summary>
        /// Smooths the corner normals: in each round every corner takes the normalized sum of the
        /// normals, from the previous round, of all corners at the same merged vertex that lie
        /// within the threshold of its own. Unlike the cluster smoothing each corner gets its own
        /// average, which costs a pass over every pair of corners at a vertex.
        /// </summary>
        private void ExpensiveAdjacencySmoothing(List<(TriangleMeshOutput, int)> meshOutput, in FastTriMesh fastTriMesh,
            in Dictionary<FastTriMesh.PointMapKey, int> meshOutputToTriMeshVertexMap, int smoothingLoops, double scalarThreshold)
        {
            List<(int, int)>[] triMeshVertexToMeshOutputMap =
                CreateTriMeshVertexToPolyMeshMap(in meshOutput, in fastTriMesh, in meshOutputToTriMeshVertexMap);
            List<IwVector3d>[] smoothed = CreateNormals(in meshOutput);

            for (int loop = 0; loop < smoothingLoops; ++loop)
            {
                foreach (List<(int, int)> corners in triMeshVertexToMeshOutputMap)
                {
                    foreach (var (meshIndex, cornerIndex) in corners)
                    {
                        var own = meshOutput[meshIndex].Item1.Normals[cornerIndex];
                        var sum = IwVector3d.Zero;
                        foreach (var (otherMeshIndex, otherCornerIndex) in corners)
                        {
                            var other = meshOutput[otherMeshIndex].Item1.Normals[otherCornerIndex];
                            if (own.Dot(other) >= scalarThreshold)
                                sum = sum + other;
                        }
                        smoothed[meshIndex][cornerIndex] = sum.IsZeroVector() ? own : sum.Normalize();
                    }
                }

                for (int meshIndex = 0; meshIndex < meshOutput.Count; ++meshIndex)
                {
                    var normals = meshOutput[meshIndex].Item1.Normals;
                    for (int i = 0; i < normals.Count; ++i)
                        normals[i] = smoothed[meshIndex][i];
                }
            }
        }
    }
}
