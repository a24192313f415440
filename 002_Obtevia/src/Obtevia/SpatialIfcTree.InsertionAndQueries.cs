using Teltazo.SolidsSharp.Core;
using OblaVio.BrepVariants;
using OblaVio.PointHits;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Obtevia
{
    /// <summary>
    /// Insertion and removal of the R-tree: an element goes down into the child whose box grows
    /// least, overfull nodes are split by SplitNode and the split travels up to the root; a
    /// removal drops underfull nodes and inserts their elements again.
    /// </summary>
    public partial class SpatialIfcTree
    {
        public void Insert(in SpatialTreeElement element)
        {
            // After a failed update the data is reset; the tree then starts again from an empty
            // leaf root.
            if (!_data.ContainsKey(_rootId))
            {
                var root = new SpatialIfcTreeLeafNode { NodeId = _rootId };
                _data.Add(_rootId, root);
            }

            int? splitOff = InsertInto(_rootId, in element);
            if (splitOff is int newSibling)
            {
                // The root was split: a new root holds the old root and its new sibling.
                var oldRoot = _data[_rootId];
                var newRoot = new SpatialIfcTreeInternalNode { NodeId = ++_lastNodeId };
                newRoot.Children.Add(_rootId);
                newRoot.Children.Add(newSibling);
                newRoot.SetExtent(oldRoot.Extents.Union(_data[newSibling].Extents));
                _data.Add(newRoot.NodeId, newRoot);
                _rootId = newRoot.NodeId;
            }
        }

        /// <summary>
        /// Inserts below the given node and returns the id of the node split off from it, if it
        /// overflowed.
        /// </summary>
        private int? InsertInto(int nodeId, in SpatialTreeElement element)
        {
            var node = _data[nodeId];
            bool wasEmpty = node.GetNodeSize() == 0;

            switch (node)
            {
                case SpatialIfcTreeLeafNode leafNode:
                    node.SetExtent(wasEmpty ? element.Extent : node.Extents.Union(element.Extent));
                    leafNode.Elements.Add(element);
                    return leafNode.Elements.Count > _maxNodeSize ? SplitNode(leafNode) : null;

                case SpatialIfcTreeInternalNode internalNode:
                    if (wasEmpty)
                    {
                        // All children were dropped by a removal: start a fresh leaf below.
                        var leaf = new SpatialIfcTreeLeafNode { NodeId = ++_lastNodeId };
                        leaf.SetExtent(element.Extent);
                        _data.Add(leaf.NodeId, leaf);
                        internalNode.Children.Add(leaf.NodeId);
                    }

                    node.SetExtent(wasEmpty ? element.Extent : node.Extents.Union(element.Extent));
                    int child = ChooseChild(internalNode, element.Extent);
                    int? childSplit = InsertInto(child, in element);
                    if (childSplit is int newChild)
                    {
                        internalNode.Children.Add(newChild);
                        if (internalNode.Children.Count > _maxNodeSize)
                        {
                            return SplitNode(internalNode);
                        }
                    }
                    return null;

                default:
                    return null;
            }
        }

        /// <summary>
        /// The child whose box grows least in volume when the extent is added; ties (also flat
        /// boxes without volume) are decided by the growth of the edge sum, then by the smaller box.
        /// </summary>
        private int ChooseChild(SpatialIfcTreeInternalNode node, in IwExtent3d extent)
        {
            int best = node.Children[0];
            double bestVolumeGrowth = double.MaxValue;
            double bestMarginGrowth = double.MaxValue;
            double bestVolume = double.MaxValue;

            foreach (var childId in node.Children)
            {
                var childExtents = _data[childId].Extents;
                var union = childExtents.Union(extent);
                double volume = childExtents.Volume();
                double volumeGrowth = union.Volume() - volume;
                double marginGrowth = Margin(union) - Margin(childExtents);

                bool better = volumeGrowth < bestVolumeGrowth - Epsilon
                    || (volumeGrowth <= bestVolumeGrowth + Epsilon
                        && (marginGrowth < bestMarginGrowth - Epsilon
                            || (marginGrowth <= bestMarginGrowth + Epsilon && volume < bestVolume)));
                if (better)
                {
                    best = childId;
                    bestVolumeGrowth = volumeGrowth;
                    bestMarginGrowth = marginGrowth;
                    bestVolume = volume;
                }
            }
            return best;
        }

        private static double Margin(in IwExtent3d ext)
        {
            return (ext.Max.x - ext.Min.x) + (ext.Max.y - ext.Min.y) + (ext.Max.z - ext.Min.z);
        }

        /// <summary>
        /// Removes the element (matched by guid, searched only where its extent lies) below the
        /// given node. Children left with fewer than the minimum entries are dropped and their
        /// elements are added to reinsert (created on first use).
        /// </summary>
        private void DeleteNode(int nodeId, in SpatialTreeElement element, ref List<SpatialTreeElement> reinsert, out bool found)
        {
            found = false;
            if (!_data.TryGetValue(nodeId, out var node) || node.GetNodeSize() == 0)
            {
                return;
            }
            if (!element.Extent.IsContainedBy(node.Extents, Epsilon))
            {
                return;
            }

            switch (node)
            {
                case SpatialIfcTreeLeafNode leafNode:
                    {
                        var guid = element.Guid;
                        int index = leafNode.Elements.FindIndex(e => e.Guid == guid);
                        if (index < 0)
                        {
                            return;
                        }
                        leafNode.Elements.RemoveAt(index);
                        found = true;
                        RecomputeExtent(leafNode);
                        return;
                    }
                case SpatialIfcTreeInternalNode internalNode:
                    {
                        foreach (var childId in internalNode.Children.ToList())
                        {
                            DeleteNode(childId, in element, ref reinsert, out found);
                            if (!found)
                            {
                                continue;
                            }

                            if (_data[childId].GetNodeSize() < _minNodeSize)
                            {
                                internalNode.Children.Remove(childId);
                                reinsert ??= new List<SpatialTreeElement>();
                                CollectAndDrop(childId, reinsert);
                            }
                            RecomputeExtent(internalNode);
                            return;
                        }
                        return;
                    }
                default:
                    return;
            }
        }

        /// <summary>
        /// Moves every element below the node into the list and removes the node and its
        /// descendants from the tree data.
        /// </summary>
        private void CollectAndDrop(int nodeId, List<SpatialTreeElement> elements)
        {
            var node = _data[nodeId];
            _data.Remove(nodeId);
            switch (node)
            {
                case SpatialIfcTreeLeafNode leafNode:
                    elements.AddRange(leafNode.Elements);
                    break;
                case SpatialIfcTreeInternalNode internalNode:
                    foreach (var childId in internalNode.Children)
                    {
                        CollectAndDrop(childId, elements);
                    }
                    break;
            }
        }

        private void RecomputeExtent(SpatialIfcTreeNode node)
        {
            IwExtent3d? extent = null;
            switch (node)
            {
                case SpatialIfcTreeLeafNode leafNode:
                    foreach (var e in leafNode.Elements)
                    {
                        extent = extent.HasValue ? extent.Value.Union(e.Extent) : e.Extent;
                    }
                    break;
                case SpatialIfcTreeInternalNode internalNode:
                    foreach (var childId in internalNode.Children)
                    {
                        var childExtents = _data[childId].Extents;
                        extent = extent.HasValue ? extent.Value.Union(childExtents) : childExtents;
                    }
                    break;
            }
            if (extent.HasValue)
            {
                node.SetExtent(extent.Value);
            }
        }

        /// <summary>
        /// All objects in scope whose vertical range contains the elevation, within tol.
        /// </summary>
        public List<QGuid> QueryAllObjectsAtElevation(double elevationZ, ScopeFilter scopeFilter, double tol = 1e-10)
        {
            var result = new List<QGuid>();
            if (_data.ContainsKey(_rootId))
            {
                QueryElevation(_rootId, elevationZ, scopeFilter, tol, result);
            }
            return result;
        }

        private void QueryElevation(int nodeId, double z, ScopeFilter scopeFilter, double tol, List<QGuid> result)
        {
            switch (_data[nodeId])
            {
                case SpatialIfcTreeLeafNode leafNode:
                    foreach (var el in leafNode.Elements)
                    {
                        if (el.Extent.Min.z - tol <= z && z <= el.Extent.Max.z + tol && GuidIsInScope(el.Guid, scopeFilter))
                        {
                            result.Add(el.Guid);
                        }
                    }
                    break;
                case SpatialIfcTreeInternalNode internalNode:
                    foreach (var childId in internalNode.Children)
                    {
                        var ext = _data[childId].Extents;
                        if (ext.Min.z - tol <= z && z <= ext.Max.z + tol)
                        {
                            QueryElevation(childId, z, scopeFilter, tol, result);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// The brep instance paths of a product the ray may hit: every leaf below its geometry
        /// whose product is in scope.
        /// </summary>
        private static async Task<List<GeometryTable.InstancePath>> queryCandidates(GeometryTable geomTable, QGuid product, ScopeFilter scopeFilter)
        {
            var paths = await geomTable.CollectInstancePaths(product);
            if (!scopeFilter.HasScope())
            {
                return paths;
            }
            return paths.Where(p => scopeFilter.IsInScope(p.ProductGuid)).ToList();
        }

        /// <summary>
        /// The ray parameter range inside the world box of a placed brep, or null when the ray
        /// misses the box or the brep is empty.
        /// </summary>
        private static IwExtent1d? RayIntervalOfBrep(LabeledBrep labeledBrep, Ray ray)
        {
            if (labeledBrep.IsEmpty())
            {
                return null;
            }
            var localBox = labeledBrep.Brep.CalculateBoundingBox();
            if (localBox == null)
            {
                return null;
            }

            var builder = new IwExtent3dBuilder();
            foreach (var corner in localBox.Value.GetCorners())
            {
                builder.AddPoint(labeledBrep.Transformation.TransformPoint(corner));
            }
            var worldBox = builder.ToExtent();
            if (worldBox == null)
            {
                return null;
            }
            return worldBox.Value.IntersectRay(ray.Start, ray.Dir);
        }

        /// <summary>
        /// The first hit of the ray on a placed brep, with the hit point in world coordinates; the
        /// ray is moved into the brep's frame for the test.
        /// </summary>
        private static GeometryTableQuery.HitWithPath? RayHitOnBrep(LabeledBrep labeledBrep, GeometryTable.InstancePath path, Ray ray)
        {
            if (labeledBrep.IsEmpty())
            {
                return null;
            }
            var localRay = ray.Transform(labeledBrep.Transformation.Invert());
            var pointHit = labeledBrep.Brep.IsHitByRay(localRay.Start, localRay.Dir, Epsilon);
            if (pointHit == null)
            {
                return null;
            }
            return GeometryTableQuery.HitWithPath.FromPointHit(path, pointHit.Value);
        }

        public readonly partial struct Ray
        {
            /// <summary>
            /// The parameter range of the ray (from its start on) inside the box; false when the
            /// ray misses it.
            /// </summary>
            public bool Intersect(in IwExtent3d box, out IwExtent1d? intersection)
            {
                intersection = box.IntersectRay(Start, Dir);
                return intersection.HasValue;
            }
        }
    }
}
