/*
 * Builds a level-of-detail tree over a model's parts by repeated coarsening. Leaf nodes come from
 * the full model's geometry reference table. Each pass doubles the target accuracy: ReduceAccuracy
 * wraps every node that is too fine in a coarser parent, and MergeSmallNodes groups nodes under a
 * merged mesh while their total complexity stays within a limit, splitting larger groups by bitree
 * partitioning. SelfOrChild removes single-child wrappers that add little. Passes repeat until one
 * node remains, and that node is the root.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Threading.Tasks;
using Obtevia.MeshModel;
using Obtevia.Utils;
using Obtevia.SystemNumericsExtensions;

namespace Obtevia;

public static class AllAccuraciesLodTreeBuilder
{
    public static async Task<LodNode> BuildLodCompressedTreeRoot(Model model, IEnumerable<QGuid> partIds,
        ScopeFilter scopeFilter)
    {
        var root = await LodTreeBuilder.GetFullModelGeometryReferenceTableNodes(model, partIds, scopeFilter);
        await TaskYielder.Yield(false);

        return await BuildLodCompressedTree(root.ToList());
    }

    /// <summary>
    /// Leaves a node alone when its accuracy is already coarser than half the target. Otherwise it
    /// puts a parent above the node whose mesh is halved until its Scale passes half the target. If
    /// the mesh becomes null, the parent has no mesh, takes the target accuracy and has zero
    /// complexity.
    /// </summary>
    private static async Task<LodNode> ReduceAccuracy(LodNode node, float maxReducedAccuracy)
    {
        if (await node.MeshData.GetAccuracy() > 0.5f * maxReducedAccuracy)
        {
            return node;
        }

        var mesh = await node.MeshData.GetMesh();
        while (mesh != null && mesh.Scale <= 0.5f * maxReducedAccuracy)
        {
            mesh = MaterialMesh.HalveAccuracy(mesh);
        }

        if (mesh == null)
        {
            return LodNode.Create(null, maxReducedAccuracy, new List<LodNode> { node }, 0);
        }
        else
        {
            return LodNode.Create(mesh, mesh.Scale, new List<LodNode> { node }, mesh.Complexity);
        }
    }

    /// <summary>
    /// For a node with exactly one child, keeps the child instead of the wrapper when the wrapper
    /// has no mesh or saves too little. With self complexity 1000, a child of 1700 is kept because
    /// 1700 ≤ 1750, and a child of 2000 is not.
    /// </summary>
    private static async Task<LodNode> SelfOrChild(LodNode self, float accuracyOfCombiner)
    {
        if (self.ChildCount != 1)
        {
            return self;
        }

        var child = self.Children[0];

        if (await self.MeshData.GetMesh() == null)
        {
            return child;
        }
        else
        {
            var complexitySelf = await self.MeshData.GetComplexity();
            var complexityChild = await child.MeshData.GetComplexity();
            if (complexityChild <= 1.75 * complexitySelf ||
                complexityChild < 256) //don't keep children with low complexity
            {
                return child;
            }
            else
            {
                return self;
            }
        }
    }

    /// <summary>
    /// Appends results to merged and returns (new nodes, their complexity). Nodes passed through
    /// unchanged count as zero, so ReduceAndMerge can report them as reused.
    /// </summary>
    private static async Task<(int, int)> MergeSmallNodes(List<LodNode> nodes, int maxComplexity,
        List<LodNode> merged, float curAccuracy)
    {
        if (nodes.Count == 0)
            return (0, 0);
        if (nodes.Count == 1)
        {
            merged.Add(await SelfOrChild(nodes[0], curAccuracy));
            return (0, 0);
        }

        // The group fits within the limit, so one parent with a mesh merged from its children
        // covers all of it. Each child is first simplified by SelfOrChild.
        if (await nodes.ComplexityCount() <= maxComplexity)
        {
            var mesh = await LodNode.SetupMeshFromChildren(maxComplexity, nodes, true)();
            var self = new List<LodNode>(nodes.Count);
            foreach (var n in nodes)
                self.Add(await SelfOrChild(n, curAccuracy));
            if (mesh == null)
            {
                QLog.LogInformation()?.Message("Creating LodNode with null mesh.");
                merged.Add(LodNode.Create(null, curAccuracy, self, 0));
                return (1, 0);
            }
            else
            {
                merged.Add(LodNode.Create(mesh, mesh.Scale, self, mesh.Complexity));
                return (1, mesh.Complexity);
            }
        }
        else
        {
            // Too complex for one parent, so each part of the partition is merged on its own.
            // Every part adds its nodes to the same merged list.
            var partition = nodes.BitreePartitioning();
            var newNodes = 0;
            var newComplexity = 0;
            foreach (var singlePartition in partition)
            {
                var (newNodesSingle, newComplexitySingle) = await MergeSmallNodes(singlePartition, maxComplexity,
                    merged, curAccuracy);
                newNodes += newNodesSingle;
                newComplexity += newComplexitySingle;
            }

            return (newNodes, newComplexity);
        }
    }

    /// <summary>
    /// Runs one coarsening pass: every node is reduced to the given accuracy, and then the whole
    /// list is merged under the complexity limit.
    /// </summary>
    private static async Task<List<LodNode>> ReduceAndMerge(List<LodNode> nodes, float maxReducedAccuracy,
        int maxComplexity)
    {
        var reducedNodes = new List<LodNode>(nodes.Count);
        foreach (var child in nodes)
        {
            var reduced = await ReduceAccuracy(child, maxReducedAccuracy);
            reducedNodes.Add(reduced);
        }

        var mergedNodes = new List<LodNode>();
        var stats = await MergeSmallNodes(reducedNodes, maxComplexity, mergedNodes, maxReducedAccuracy);
        QLog.LogInformation()?.Message(
            $"Accuracy: {maxReducedAccuracy}, New nodes: {stats.Item1}, New complexity: {stats.Item2}, " +
            $"Reused nodes: {mergedNodes.Count - stats.Item1}, Reused complexity: {await mergedNodes.ComplexityCount() - stats.Item2}");
        return mergedNodes;
    }

    /// <summary>
    /// On empty input the first pass yields no nodes, so the root has a null mesh and no children.
    /// </summary>
    private static async Task<LodNode> BuildLodCompressedTree(List<LodNode> nodes)
    {
        QLog.LogInformation()?.Message(
            $"Started processing {nodes.Count} nodes with complexity {await nodes.ComplexityCount()}");

        // Starting accuracy and complexity limit for every pass. Accuracy then goes 0.00025,
        // 0.0005, 0.001, … until one node is left.
        var curAccuracy = 0.00025f;
        var curNodes = await ReduceAndMerge(nodes, curAccuracy, 131070);

        if (curNodes.Count == 0)
        {
            QLog.LogInformation()?.Message("Creating LodNode root with null mesh.");
            return LodNode.Create(null, curAccuracy, nodes, 0);
        }

        while (curNodes.Count > 1)
        {
            curAccuracy *= 2;
            var nextNodes = await ReduceAndMerge(curNodes, curAccuracy, 131070);
            // A pass that yields nothing ends the build with a mesh-less root over the nodes of
            // the previous pass.
            if (nextNodes.Count == 0)
            {
                QLog.LogInformation()?.Message("Creating LodNode root with null mesh.");
                return LodNode.Create(null, curAccuracy, curNodes, 0);
            }
            else
            {
                curNodes = nextNodes;
            }
        }

        return curNodes[0];
    }
}
