/*
 * Builds a single LOD root over a model's geometry reference nodes by repeatedly reducing the node
 * list until one node remains. Each Reduce pass either merges a set that fits one merge, or splits
 * it spatially with octree partitioning and recurses per octant. When node sizes jump sharply, the
 * small outliers are reduced on their own first, so they group with each other rather than with
 * large parts. The resulting root is then wrapped in coarser nodes until its complexity drops to
 * RootMergeComplexity or stops shrinking.
 */
using Obtevia.SystemNumericsExtensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Obtevia
{
    public static class DefaultLodTreeBuilder
    {
        /// <summary>
        /// Weight unit for ChildSum: up to this many nodes of types other than plain LodNode fit
        /// one merge, each counting 1/512.
        /// </summary>
        public const Int32   MergeAtChildCount                  = 512;
        /// <summary>
        /// Up to this many plain LodNode children fit one merge; Merge also collapses geometry
        /// reference nodes once at least this many are present.
        /// </summary>
        public const Int32   MergeAtPureLodNodeChildCount       = 16;

        private const Int32  RootMergeComplexity                = 1024;
        private const Int32  MinMergedComplexity                = 256;
        /// <summary>
        /// Upper clamp of the vertex budget in Merge, and the budget given to a collapsed group of
        /// geometry reference nodes.
        /// </summary>
        private const Int32  MaxMergedComplexity                = 131070;

        public static async Task<LodNode> BuildLodCompressedTreeRoot(Model model, IEnumerable<QGuid> partIds, ScopeFilter scopeFilter)
        {
            var nodes = await LodTreeBuilder.GetModelGeometryReferenceTableNodes(model, partIds, scopeFilter);
            if (!nodes.Any())
                return null;

            // Diagonal length of the overall bounds, used below to cap which nodes may count as
            // small outliers.
            var modelSize = nodes.Bounds().Size.Length();

            while (nodes.Count > 1)
            {
                bool reduced = false;
                if (ChildSum(nodes) > 1)
                {
                    // Sorted by bounding-box diagonal, smallest first. Example: with 100 nodes
                    // whose 10 smallest average a diagonal of 0.5, max is 5, so a largest diagonal
                    // of 50 triggers the outlier pass.
                    var orderedNodes = nodes.OrderBy(n => n.MeshData.Bounds.Size.Length()).ToArray();
                    // Take the 10 % smallest geometries
                    var smallest = orderedNodes.Take(Math.Max(1, orderedNodes.Length / 10)).ToArray();
                    var averageSmallestSize = smallest.Select(n => n.MeshData.Bounds.Size.Length()).Sum() / smallest.Length;
                    var largestSize = orderedNodes.Last().MeshData.Bounds.Size.Length();
                    var max = averageSmallestSize * 10;
                    // If there is a jump in geometry sizes that is large enough, merge the very small outliers together in a separate Reduce call
                    if (max < largestSize)
                    {
                        var smallestNodes = new List<LodNode>();
                        int idx = 0;
                        for (; idx < orderedNodes.Length; idx++)
                        {
                            var node = orderedNodes[idx];
                            var size = node.MeshData.Bounds.Size.Length();
                            if (max < size) // Stop when we find a geometry a lot bigger then the others
                                break;
                            if (size > modelSize / 4) // stop at 1/4 model size, to avoid silly things like a bounding box becoming smaller then doors/windows
                                break;
                            smallestNodes.Add(node);
                        }

                        var smallestReduced = await Reduce(smallestNodes);
                        // The outlier result is only kept if the group shrank; the untouched
                        // larger nodes are the sorted tail after the collected prefix.
                        if (smallestReduced.Count < smallestNodes.Count)
                        {
                            reduced = true;
                            // else We failed to reduce, fall back to the standard reduce
                            nodes = orderedNodes.Skip(smallestNodes.Count).Concat(smallestReduced).ToList();
                        }
                    }
                }
                if (!reduced)
                    nodes = await Reduce(nodes);
            }
            LodNode rootNode = nodes.FirstOrDefault();
            int numVertex = await rootNode.MeshData.GetComplexity();

            // The LOD structures are not remerged as nodes moves scopes
            // So it risk ending to have a lot of work to do to assemble small node.
            while (numVertex > RootMergeComplexity)
            {
                // Each wrap allows a sixteenth of the current complexity, e.g. 40000 vertices
                // gives a budget of 2500.
                int maxVertexPerMergedNode = numVertex / MergeAtPureLodNodeChildCount;
                var newRootNode = LodNode.Create(maxVertexPerMergedNode, new[] { rootNode }, true);
                // A mesh that halving cannot bring down (it vanishes at once) ends the loop.
                if (newRootNode == null || await newRootNode.MeshData.GetComplexity() >= numVertex)
                    break;
                rootNode = newRootNode;
                numVertex = await rootNode.MeshData.GetComplexity();
            }

            return rootNode;
        }

        private static double ChildSum(IList<LodNode> nodes)
        {
            // A total of at most 1 means the list fits one merge: 16 plain LodNodes, 512 other
            // nodes, or a mix such as 8 plain plus 256 others.
            return nodes.Sum(n => n.GetType() == typeof(LodNode) ? 1.0 / MergeAtPureLodNodeChildCount : (double)1 / MergeAtChildCount);
        }

        private static async Task<LodNode> Merge(IList<LodNode> nodes)
        {
            var geometryNodes = nodes.Where(n => n.GetType() == typeof(ModelGeometryReferenceLodNode)).ToArray();
            if (geometryNodes.Length >= MergeAtPureLodNodeChildCount)
            {
                // Collapses the geometry reference nodes into one child first and keeps the other
                // nodes beside it.
                nodes = nodes.Where(n => n.GetType() != typeof(ModelGeometryReferenceLodNode)).Concat(new[] { LodNode.Create(MaxMergedComplexity, geometryNodes, true) }).ToArray();
            }

            if (nodes.Count() == 1)
                return nodes[0];

            // Budget is half the combined complexity, clamped to 256..131070; e.g. a total of 1000
            // gives 500, while 300 gives 150, which is raised to 256.
            int maxVertexPerMergedNode = (await nodes.ComplexityCount()) / 2;
            if (maxVertexPerMergedNode < MinMergedComplexity)
                maxVertexPerMergedNode = MinMergedComplexity;
            if(maxVertexPerMergedNode > MaxMergedComplexity)
                maxVertexPerMergedNode = MaxMergedComplexity;
            return LodNode.Create(maxVertexPerMergedNode, nodes, true);
        }

        private static async Task<IList<LodNode>> Reduce(IList<LodNode> nodes)
        {
            if (nodes.Count == 1)
                return nodes;

            if (ChildSum(nodes) <= 1)
                return new List<LodNode> { await Merge(nodes) };

            var partition = LodTreeBuilderUtils.OctreePartitioning(nodes);
            // When every node lands in one octant, spatial splitting cannot separate them, so they
            // are merged whatever their weight sum.
            if (partition.Count == 1)
                return new List<LodNode> { await Merge(nodes) };

            var result = new List<LodNode>();
            foreach (var group in partition)
            {
                // Each octant is reduced on its own and the results are concatenated, so the
                // returned list may still hold several nodes for the outer loop.
                result.AddRange(await Reduce(group));
            }
            return result;
        }

    }
}
