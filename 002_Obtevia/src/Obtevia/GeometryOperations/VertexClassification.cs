/*
 * Immutable record of a vertex, the co-edges before and after it, and its convexity and
 * approximate hull results.
 */
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;

namespace Obtevia.GeometryOperations
{
    public struct VertexClassification
    {
        public readonly Vertex Vertex;
        public readonly CoEdge PrevCoEdge;
        public readonly CoEdge NextCoEdge;
        public readonly EConvexity ConvexityResult;
        public readonly EVertexApproxHull HullResult;

        /// <summary>
        /// Stores the values as given, without checks.
        /// </summary>
        public VertexClassification(Vertex vertex, CoEdge prevCoEdge, CoEdge nextCoEdge, EConvexity convexityResult,
            EVertexApproxHull hullResult)
        {
            Vertex = vertex;
            PrevCoEdge = prevCoEdge;
            NextCoEdge = nextCoEdge;
            ConvexityResult = convexityResult;
            HullResult = hullResult;
        }
    }
}
