/*
 * Turns the flat, pair-encoded binary tree from Splitter.BuildBVH into LodNode hierarchies. Node k
 * owns tree[2k] and tree[2k+1]; a non-negative entry is a leaf index, and a negative entry -k
 * refers to inner node k, with node 0 as root. BuildVertexCount must run first to fill per-child
 * triangle totals, which BuildNode then reads to decide where to flatten subtrees.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System;

namespace Obtevia
{
    public static class InflateTree
    {
        /// <summary>
        /// Post-order pass that stores each child's subtree total in that child's slot and returns
        /// the node's sum; result needs tree.Count slots. Example: tree {-1, 2, 0, 1}, counts {5,
        /// 7, 3}: node 1 stores 5 and 7 and returns 12, then the root stores 12 and 3 and returns
        /// 15.
        /// </summary>
        public static Int32 BuildVertexCount(Int32 treeID, List<Int32> result, List<Int32> tree, List<Int32> trianglesPerNode)
        {
            Int32 child1 = tree[2 * treeID];
            Int32 child2 = tree[2 * treeID + 1];
            Int32 triCount1 = 0;
            Int32 triCount2 = 0;
            if (child1 < 0)
            {
                triCount1 = BuildVertexCount(-child1, result, tree, trianglesPerNode);
            }
            else {
                triCount1 = trianglesPerNode[child1];
            }
            if (child2 < 0)
            {
                triCount2 = BuildVertexCount(-child2, result, tree, trianglesPerNode);
            }
            else {
                triCount2 = trianglesPerNode[child2];
            }
            result[2 * treeID] = triCount1;
            result[2 * treeID + 1] = triCount2;
            return triCount1 + triCount2;
        }

        private static void searchBranch(int treeID, int leeway, List<Int32> result, List<Int32> tree)
        {
            if (leeway < 0)
                throw new Exception("leeway >= 0 expected");
            Int32 child1 = tree[2 * treeID];
            Int32 child2 = tree[2 * treeID + 1];
            // At leeway zero an inner reference is added as its negative entry, leaving its
            // subtree for the caller to handle.
            if (child1 >= 0 || leeway == 0)
            {
                result.Add(child1);
            }
            else {
                searchBranch(-child1, leeway - 1, result, tree);
            }

            if (child2 >= 0 || leeway == 0)
            {
                result.Add(child2);
            }
            else {
                searchBranch(-child2, leeway - 1, result, tree);
            }
        }

        public static async Task<LodNode> BuildNode(int treeID, int maxTriangles, List<int> cumulTriangleCount, List<int> tree, IList<LodNode> nodes, int numLevels)
        {
            var children = new List<LodNode>();
            // The whole subtree fits the budget, so an unlimited leeway collects every leaf
            // beneath it as a direct child.
            if (cumulTriangleCount[2 * treeID] + cumulTriangleCount[2 * treeID + 1] <= maxTriangles)
            {
                var tmpChild = new List<Int32>();
                searchBranch(treeID, Int32.MaxValue, tmpChild, tree);
                foreach (var child in tmpChild)
                {
                    children.Add(nodes[child]);
                }
            }
            else
            {
                var tmpChild = new List<Int32>(1 << numLevels);
                // Otherwise collects the frontier numLevels below this node, at most 2^numLevels
                // entries; a numLevels below 1 makes searchBranch throw. Negative entries become
                // nested nodes built the same way.
                searchBranch(treeID, numLevels - 1, tmpChild, tree);
                foreach (var child in tmpChild)
                {
                    if (child >= 0)
                        children.Add(nodes[child]);
                    else
                        children.Add(await BuildNode(-child, maxTriangles, cumulTriangleCount, tree, nodes, numLevels));
                }
            }

            if (children.Count <= 1)
                throw new Exception("Expected at least two nodes...");

            return LodNode.Create(maxTriangles, children, false);
        }
    }
}
