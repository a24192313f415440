using Obtevia.SystemNumericsExtensions;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System;

namespace Obtevia
{
    public static class RuntimeLodTreeBuilder
    {
        public static async Task<(LodNode rootNode, HashSet<LodNode> leafs)> BuildLodTreeRoot(Model model, IEnumerable<QGuid> partIds, int numLevels, ScopeFilter scopeFilter)
        {
            var nodes = await LodTreeBuilder.GetModelGeometryReferenceTableNodes(model, partIds, scopeFilter);
            await TaskYielder.Yield(false);
            var root = await BuildImplementationX(MaxVertexPerMergedNode, nodes, numLevels);
            return (root, nodes.ToHashSet());
        }

        private const int MaxVertexPerMergedNode = 131070;
        public static async Task<(LodNode rootNode, HashSet<LodNode> leafs)> BuildLodTreeRoot(IEnumerable<LodNode> leafs, int numLevels)
        {
            var root = await BuildImplementationX(MaxVertexPerMergedNode, leafs.ToList(), numLevels);
            return (root, leafs.ToHashSet());
        }

        /// <summary>
        /// Builds a BVH over the leaves by vertex count and turns it into LodNodes limited to
        /// maxVertexPerMergedNode each.
        /// </summary>
        private static async Task<LodNode> BuildImplementationX(Int32 maxVertexPerMergedNode, IList<LodNode> nodes, Int32 numLevels)
        {
            if (nodes.Count == 1)
                return nodes[0];

            var numVertex = new List<Int32>(nodes.Count);
            var nodesBounds = new List<Vector3Bounds>(nodes.Count);
            Int32 totalNumVertex = 0;

            foreach (var node in nodes)
            {
                int vc = await node.MeshData.GetComplexity();
                numVertex.Add(vc);
                nodesBounds.Add(node.MeshData.Bounds);
                totalNumVertex += vc;
            }

            // Everything fits in one merged node, so no tree is needed.
            if (totalNumVertex <= maxVertexPerMergedNode)
                return LodNode.Create(maxVertexPerMergedNode, nodes, false);

            //eNUM: Use number of triangles as split criteria
            //eVOL: Use the bounding box volume as a split criteria
            //eSUR: Use Surface area as a criteria, it is the same as volume, buy the shell of the bb
            //eSAH: Use a Surface Area Heuristic (SAH) criteria.
            const Splitter.Algorithm modelingType = Splitter.Algorithm.eSAH;
            //If a node is too large compared to the others, do not split it ever.
            //This way we can avoid extremely large nodes to get in the way...
            const Boolean branchLargeNodesTogether = false;
            List<Int32> tree = Splitter.BuildBVH(modelingType, branchLargeNodesTogether, numVertex, nodesBounds);
            // One cumulative count slot per tree slot, filled by BuildVertexCount.
            var cumulTriangleCount = Enumerable.Repeat(0, tree.Count).ToList();
            Int32 tricount = InflateTree.BuildVertexCount(0, cumulTriangleCount, tree, numVertex);
            // The tree must cover every leaf exactly once, so its totals have to match the direct
            // sum.
            if (totalNumVertex != tricount)
                throw new System.Exception("Vertex count differs!");
            return await InflateTree.BuildNode(0, maxVertexPerMergedNode, cumulTriangleCount, tree, nodes, numLevels);
        }
    }
}
