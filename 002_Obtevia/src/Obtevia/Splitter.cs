// *****************************************************************************
// The code is written using rules from the following paper:
//
//   Wald, I. (2018). Some notes on constructing and optimizing BVHs.
//
// The BVH is simple not as optimized as SBVH for example. But as it is
// used for LOD culling, I am not sure it's worth it. The cost function has
// been extended to work with other cost functions based on geometry size.
// *****************************************************************************

using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using Obtevia.SystemNumericsExtensions;

namespace Obtevia
{
    /// <summary>
    /// Builds a binary bounding volume hierarchy over indexed items by top-down splits, processed
    /// breadth-first through a queue. Each split orders items along one axis and picks the cut
    /// point with the lowest cost under the chosen Algorithm.
    /// </summary>
    public static class Splitter
    {
        /// <summary>
        /// Cost models used by costFunction; with eSAH the two sides' costs are summed, while the
        /// others keep the larger side, favouring balanced halves.
        /// </summary>
        public enum Algorithm : byte
        {
            eSAH,
            eNUM,
            eVOL,
            eSUR
        }

        /// <summary>
        /// Returns an empty list when the inputs differ in length or hold fewer than two items, and
        /// {0, 1} for exactly two. Otherwise the result uses the pair encoding that InflateTree
        /// reads: negative entries refer to inner nodes, non-negative ones to item indices.
        /// </summary>
        public static List<Int32> BuildBVH(Algorithm algo, Boolean branchLarge, List<Int32> trianglesPerNode, List<Vector3Bounds> boxPerNode)
        {
            int cnt = trianglesPerNode.Count;
            if (cnt != boxPerNode.Count || cnt <= 1)
            {
                return new List<Int32>();
            }
            if (cnt == 2)
            {
                return new List<Int32> { 0, 1 };
            }

            var tree = new List<Int32>(2 * cnt);
            var queue = new Queue<QueueItem>(2 * cnt);
            // The root is inner node 0; its slots hold Int32.MinValue until its split is written.
            int newIDParent = tree.Count / 2;
            tree.Add(Int32.MinValue);
            tree.Add(Int32.MinValue);
            queue.Enqueue(new QueueItem(newIDParent, Enumerable.Range(0, cnt).ToList()));
            while (queue.Count > 0)
            {
                var item = queue.Dequeue();
                // split may reorder item.SplitIndices in place, and the reordered lists become the
                // child subsets.
                var splitted = split(algo, branchLarge, item.SplitIndices, trianglesPerNode, boxPerNode);
                if (splitted.Count != 2)
                    throw new Exception("Should be splitting in two..");

                int addChild = 0;
                foreach (var subSet in splitted)
                {
                    int subSetCount = subSet.Count;
                    // This means the splitter messed up
                    if (subSetCount == 0)
                        throw new Exception("Infinite loop!!");

                    // leaf node
                    if (subSetCount == 1)
                    {
                        // A side with one item is stored directly as its leaf index.
                        tree[2 * item.ParentID + addChild] = subSet[0];
                    }
                    else
                    {
                        // A new inner node takes the next free pair, stored negated in the parent
                        // slot; ids start at 1, so -0 never has to denote a child.
                        newIDParent = tree.Count / 2;
                        tree[2 * item.ParentID + addChild] = -newIDParent;
                        // Two items need no further split and are written at once; larger sets get
                        // placeholder slots and are queued.
                        if (subSetCount == 2)
                        {
                            tree.Add(subSet[0]);
                            tree.Add(subSet[1]);
                        }
                        else
                        {
                            tree.Add(Int32.MinValue);
                            tree.Add(Int32.MinValue);
                            queue.Enqueue(new QueueItem(newIDParent, subSet));
                        }
                    }
                    addChild++;
                }
            }

            return tree;
        }

        /// <summary>
        /// A pending split: the inner node whose slots must be filled and the item indices beneath
        /// it.
        /// </summary>
        private class QueueItem
        {
            public Int32 ParentID;
            public List<Int32> SplitIndices;

            public QueueItem(Int32 parentIDIn, List<Int32> splitIndicesIn)
            {
                ParentID = parentIDIn;
                SplitIndices = splitIndicesIn;
            }
        }

        /// <summary>
        /// Chooses the axis with the widest spread of box centres, not of the boxes themselves;
        /// ties prefer X, then Y.
        /// </summary>
        private static Char largestAxis(List<int> subset, List<Vector3Bounds> boxes)
        {
            Vector3Double minV = Vector3Extensions.MaxVector3Double;
            Vector3Double maxV = Vector3Extensions.MinVector3Double;
            foreach (var i in subset)
            {
                Vector3Double mid = boxes[i].Mid;
                minV = new Vector3Double(Math.Min(minV.X, mid.X), Math.Min(minV.Y, mid.Y), Math.Min(minV.Z, mid.Z));
                maxV = new Vector3Double(Math.Max(maxV.X, mid.X), Math.Max(maxV.Y, mid.Y), Math.Max(maxV.Z, mid.Z));
            }

            Vector3Double size = maxV - minV;
            if (size.X >= Math.Max(size.Y, size.Z))
                return 'X';
            if (size.Y >= size.Z)
                return 'Y';
            return 'Z';
        }

        /// <summary>
        /// An item projected onto the split axis, carrying its standalone cost for tie-breaking.
        /// </summary>
        private struct Primitive
        {
            public readonly Int32 Index;
            public readonly Double Position;
            public readonly float Cost;

            public Primitive(int indexIn, double positionIn, float costIn)
            {
                Index = indexIn;
                Position = positionIn;
                Cost = costIn;
            }

            /// <summary>
            /// Orders by position, then by cost, so items with equal centres sort cheaper first.
            /// </summary>
            public int CompareTo(Primitive other)
            {
                int c = Position.CompareTo(other.Position);
                if (c != 0)
                    return c;
                return Cost.CompareTo(other.Cost);
            }
        }

        /// <summary>
        /// Cost of a group of numTriangles items enclosed by box; any unlisted value falls through
        /// to the SAH product.
        /// </summary>
        private static float costFunction(Algorithm algo, int numTriangles, in Vector3Bounds box)
        {
            switch (algo)
            {
                case Algorithm.eVOL:
                    return box.Volumef;
                case Algorithm.eNUM:
                    return numTriangles;
                case Algorithm.eSUR:
                    return box.HalfAreaf;
                default:
                case Algorithm.eSAH:
                    return numTriangles * box.HalfAreaf;
            }
        }

        /// <summary>
        /// Combines the left and right costs of one candidate cut into the value that is minimized.
        /// </summary>
        private static float costFunctionSetDivision(Algorithm algo, float left, float right)
        {
            switch (algo)
            {
                case Algorithm.eSAH:
                    return left + right;
                case Algorithm.eNUM:
                case Algorithm.eVOL:
                case Algorithm.eSUR:
                    return Math.Max(left, right);
                default:
                    return left + right;
            }
        }

        /// <summary>
        /// Splits subset into two non-empty parts, reordering subset in place along the way.
        /// </summary>
        private static List<List<Int32>> split(Algorithm algo, Boolean branchLarge, List<Int32> subset, List<Int32> trianglesPerNode, List<Vector3Bounds> boxPerNode)
        {
            int subsetCount = subset.Count;
            if (subsetCount <= 1)
                throw new Exception("Split shouldn't have been called...");
            if (subsetCount == 2)
            {
                return new List<List<Int32>> { new List<Int32> { subset[0] }, new List<Int32> { subset[1] } };
            }

            char axis;
            List<Int32> largeElements = null;
            // Without branchLarge, only the centre-spread axis is chosen and every item takes part
            // in the cost search.
            if (!branchLarge)
                axis = largestAxis(subset, boxPerNode);
            else
            {
                largeElements = new List<Int32>();
                // With branchLarge the axis comes from the union box, and items whose edge along
                // it exceeds max(0.8 × the longest union side, 1.6 × the average edge) are pulled
                // out. Example: a union 100 long on X with an average edge of 10 gives a cutoff of
                // max(80, 16) = 80.
                Vector3Bounds largestDimensionBox = Vector3Bounds.Union(subset.Select(i => boxPerNode[i]));
                var size = largestDimensionBox.Sizef;
                axis = size.X >= Math.Max(size.Y, size.Z)
                           ? 'X'
                           : size.Y >= size.Z
                               ? 'Y'
                               : 'Z';
                double averageEdgeSize;
                switch (axis)
                {
                    case 'Y':
                        averageEdgeSize = subset.Select(i => boxPerNode[i].MaxY - boxPerNode[i].MinY).Average();
                        break;
                    case 'X':
                        averageEdgeSize = subset.Select(i => boxPerNode[i].MaxX - boxPerNode[i].MinX).Average();
                        break;
                    default:
                        averageEdgeSize = subset.Select(i => boxPerNode[i].MaxZ - boxPerNode[i].MinZ).Average();
                        break;
                }

                const double roughRatio = 0.8;
                var maxAllowedEdge = roughRatio * Math.Max(size.X, Math.Max(size.Y, size.Z));
                var tolerance = 2 * roughRatio * averageEdgeSize;
                var cutoffEdge = Math.Max(maxAllowedEdge, tolerance);

                // Walks backwards so that RemoveAt leaves the indices still to visit unchanged.
                for (var ii = subset.Count - 1; ii >= 0; ii--)
                {
                    int i = subset[ii];

                    double edge;
                    switch (axis)
                    {
                        case 'Y':
                            edge = boxPerNode[i].MaxY - boxPerNode[i].MinY;
                            break;
                        case 'X':
                            edge = boxPerNode[i].MaxX - boxPerNode[i].MinX;
                            break;
                        default:
                            edge = boxPerNode[i].MaxZ - boxPerNode[i].MinZ;
                            break;
                    }

                    if (edge > cutoffEdge)
                    {
                        largeElements.Add(i);
                        subset.RemoveAt(ii);
                    }
                }
            }

            if (largeElements != null)
            {
                // When both groups are non-empty they are returned as the split directly, large
                // items first, with no cost search.
                if (subset.Count != 0 && largeElements.Count != 0)
                    return new List<List<Int32>> { largeElements, subset };
                // If every item was large they are split by cost like a normal set; if none were,
                // subset is unchanged.
                if (subset.Count == 0)
                    subset = largeElements;
            }

            var primitivesInOrder = new List<Primitive>(subsetCount);
            foreach (var index in subset)
            {
                var box = boxPerNode[index];
                Vector3Double mid = box.Mid;
                double position;
                switch (axis)
                {
                    case 'Y':
                        position = mid.Y;
                        break;
                    case 'X':
                        position = mid.X;
                        break;
                    default:
                        position = mid.Z;
                        break;
                }
                primitivesInOrder.Add(new Primitive(index, position, costFunction(algo, trianglesPerNode[index], box)));
            }

            // After sorting by centre position, each cut point i separates the first i items from
            // the rest.
            primitivesInOrder.Sort((l, r) => l.CompareTo(r));
            for (int i = 0; i < subsetCount; ++i)
            {
                subset[i] = primitivesInOrder[i].Index;
            }

            // costs[i] holds the cost of cutting after item i; this first pass stores the prefix
            // (left side) cost.
            var costs = new List<float>(subsetCount - 1);
            // Starts as an inverted box so the unions below accumulate from the first item.
            Vector3Bounds box1 = new Vector3Bounds(Vector3Extensions.MaxVector3Double, Vector3Extensions.MinVector3Double);
            int numTris = 0;
            for (int i = 0; i < (subsetCount - 1); ++i)
            {
                var tris = subset[i];
                // Negative counts add nothing to the running total.
                numTris += Math.Max(0, trianglesPerNode[tris]);
                box1 = Vector3Bounds.Union(box1, boxPerNode[tris]);
                costs.Add(costFunction(algo, numTris, box1));
            }

            Vector3Bounds box2 = new Vector3Bounds(Vector3Extensions.MaxVector3, Vector3Extensions.MinVector3);
            numTris = 0;
            // The initial best is the last cut point, between the final two items.
            int axisIndex = subsetCount - 1;
            for (int i = subsetCount - 1; i > 0; --i)
            {
                var tris = subset[i];
                numTris += Math.Max(0, trianglesPerNode[tris]);
                box2 = Vector3Bounds.Union(box2, boxPerNode[tris]);
                // The backward pass folds in the suffix cost and tracks the lowest; strict
                // less-than keeps the later cut on ties. Example with eNUM and counts 10, 10, 30:
                // left costs 10 and 20, right costs 40 and 30, maxima 40 and 30, so the cut falls
                // before the third item.
                costs[i - 1] = costFunctionSetDivision(algo, costs[i - 1], costFunction(algo, numTris, box2));
                if (costs[i - 1] < costs[axisIndex - 1])
                    axisIndex = i;
            }

            // The cut point lies in 1..subsetCount-1, so both halves are non-empty.
            return new List<List<Int32>> { subset.Take(axisIndex).ToList(), subset.Skip(axisIndex).ToList() };
        }
    }
}
