using System.Collections.Generic;
using Obtevia.Utils.LongArithmetic;

namespace Obtevia.CDT;

public partial class ConstrainedDelaunayTriangulation<V, E>
{
    /// <summary>
    /// The inserted vertex nearest to the given normalized position and its squared distance
    /// (exact, since normalized coordinates stay below 2^30). A position already taken by a
    /// vertex is found without a search; with no vertices the result is a null vertex at
    /// long.MaxValue.
    /// </summary>
    private (VertexRef vertex, long squareDist) GetClosestVertex(in IntVector2d normalizedPoint)
    {
        if (_uniqueVertices.TryGetValue(normalizedPoint, out var exact))
            return (exact, 0);

        var best = new VertexRef(-1);
        var bestDistance = long.MaxValue;
        foreach (var vertex in _vertices)
        {
            var distance = (_verticesWorkspace[vertex.Index].PrecisePosition - normalizedPoint).LengthSquared();
            if (distance < bestDistance)
            {
                bestDistance = distance;
                best = vertex;
            }
        }
        return (best, bestDistance);
    }
}
