using Obtevia.SystemNumericsExtensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obtevia
{
    public static class LodTreeBuilderUtils
    {
        /// <summary>
        /// Breaks up the collection of nodes into up to eight group based on their center position compared to the
        /// center position of the complete collection. Groups that are empty are filtered out.
        /// </summary>
        public static List<List<LodNode>> OctreePartitioning(IEnumerable<LodNode> nodes)
        {
            Vector3Bounds nodeBounds = nodes.Bounds();
            Vector3Double midBox = nodeBounds.Mid;

            // The index sets bit 0 for X, bit 1 for Y and bit 2 for Z when the centre is at or
            // above the overall midpoint; XOR of disjoint bits acts as OR.
            List<LodNode>[] groups = new List<LodNode>[8];
            foreach (var lodNode in nodes)
            {
                Vector3Bounds box = lodNode.MeshData.Bounds;
                Vector3Double mid = box.Mid;
                Int32 index = (mid.X < midBox.X ? 0 : 1) ^ (mid.Y < midBox.Y ? 0 : 2) ^ (mid.Z < midBox.Z ? 0 : 4);
                if (groups[index] == null)
                    groups[index] = new List<LodNode> { lodNode };
                else
                    groups[index].Add(lodNode);
            }

            return groups.Where(group => group != null).ToList();
        }
    }
}
