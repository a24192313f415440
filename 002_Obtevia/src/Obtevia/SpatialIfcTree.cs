/*
 * Maintains a bounding-box tree over product extents, with node ids mapped to leaf or internal
 * nodes in one dictionary and id 0 as the initial root. Create and CreateFromModel fill it by
 * computing each product's extents and inserting it. Update deletes the stored entries of removed
 * or changed geometry and reinserts added or changed products, and falls back to a full rebuild on
 * any exception. QueryObjects descends only into children whose boxes are not disjoint from a
 * query box. SplitNode divides a node by trying six sort orders and cutting where the two halves
 * overlap least, and CastRay walks the tree best-first through a priority queue keyed by entry
 * distance along the ray, so brep hits come out nearest first.
 */
using Teltazo.SolidsSharp.Core;
using Obtevia;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.DeclarationTable;
using static Obtevia.MicroIfc.RelationTable;
using OblaVio;
using OblaVio.BrepVariants;
using OblaVio.Transformations;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;

namespace Obtevia
{
    public partial class SpatialIfcTree : DerivedDataSegment
    {
        /// <summary>
        /// Together with _minNodeSize this fixes the cuts SplitNode tries: after index 24 through
        /// 39, so the left half gets between 25 and 40 entries.
        /// </summary>
        const int _maxNodeSize = 64;

        // Experimental value from another implementation
        const int _minNodeSize = 25;

        /// <summary>
        /// Id of the current root; Delete moves it to the only child while the root is an internal
        /// node with one child, so it does not stay 0.
        /// </summary>
        int _rootId = 0;
        /// <summary>
        /// Last id handed out; SplitNode pre-increments it for each new node, so new ids start at 1
        /// and are not reused.
        /// </summary>
        int _lastNodeId = 0;
        /// <summary>
        /// All nodes by id; internal nodes refer to their children by id, so every child lookup
        /// goes through this dictionary.
        /// </summary>
        Dictionary<int, SpatialIfcTreeNode> _data = new Dictionary<int, SpatialIfcTreeNode>();

        /// <summary>
        /// Starts as a single empty leaf under id 0, which inserts grow from.
        /// </summary>
        public SpatialIfcTree()
        {
            _data.Add(
                _rootId,
                new SpatialIfcTreeLeafNode());
        }

        /// <summary>
        /// Loads geometry, declarations and relations from the model and builds the tree from them.
        /// </summary>
        public static async Task<SpatialIfcTree> Create(Model model, bool highEffort = false)
        {
            var g = await model.GetGeometry();
            var d = await model.GetDeclarationTable();
            var r = await model.GetRelationTable();

            return await CreateFromModel(g, d, r);
        }

        public static async Task<SpatialIfcTree> CreateFromModel(GeometryTable geometry, DeclarationTableState declarations, RelationTableState relations)
        {
            SpatialIfcTree tree = new SpatialIfcTree();
            // Every IfcProduct is a candidate; products without extents are dropped later in Add.
            var entities = declarations.GetAllEntitiesOfType(IfcObjectDefinitionEnum.IfcProduct, new ScopeFilter());
            await tree.Add(entities, geometry, relations);

            return tree;
        }

        /// <summary>
        /// Only geometry matters: true when any product's geometry was added, changed or removed,
        /// or when geometry metadata changed.
        /// </summary>
        public static bool NeedsUpdate(in BidirectionalModification bidirectionalModification)
        {
            return bidirectionalModification.Forward.GeometryTableModifications.GeometryModifications.AddedOrChanged.Any()
                || bidirectionalModification.Forward.GeometryTableModifications.GeometryModifications.RemovedOrChanged.Any()
                || bidirectionalModification.Forward.GeometryMetaDataModifications.Any;
        }

        public async override Task Update(Model model, BidirectionalModification bidirectionalModification)
        {
            if (!NeedsUpdate(in bidirectionalModification))
            {
                return; // nothing to do
            }

            // Geometry and relations are loaded before the try, so the fallback rebuild in the
            // catch reuses them.
            var geometry = await model.GetGeometry();
            var r = await model.GetRelationTable();
            List<QGuid> toAdd;

            try
            {
                toAdd = bidirectionalModification.Forward.GeometryTableModifications.GeometryModifications.AddedOrChanged.ToList();
                var toRemove = bidirectionalModification.Forward.GeometryTableModifications.GeometryModifications.RemovedOrChanged.ToHashSet();
                // Changed geometry appears in both the removed and the added lists, so it is
                // deleted and then inserted again. Entries are deleted under the extents they were
                // stored with: the new geometry has none for a removed product and other ones for
                // a moved product.
                var stored = _data.Values.OfType<SpatialIfcTreeLeafNode>().SelectMany(n => n.Elements).Where(e => toRemove.Contains(e.Guid)).ToList();
                // The matching leaf entries are collected into a list first because Delete
                // restructures _data, and enumerating a Dictionary while it changes throws.
                foreach (var element in stored)
                {
                    this.Delete(in element);
                }
                // Reinserts with extents computed from the new geometry; products that now have no
                // extents stay out of the tree.
                await Add(toAdd, geometry, r);
            }
            catch (Exception)
            {
                // Reset the data and rebuild it, something went wrong with the delta updates
                _rootId = 0;
                // Node ids restart as in a fresh tree; the old dictionary is dropped as a whole
                // rather than repaired.
                _lastNodeId = 0;
                _data = new Dictionary<int, SpatialIfcTreeNode>();
                _data.Add(_rootId, new SpatialIfcTreeLeafNode());
                // The rebuild needs all products, not just the changed ones, so the declaration
                // table is loaded only here.
                var d = await model.GetDeclarationTable();
                await Add(d.GetAllEntitiesOfType(IfcObjectDefinitionEnum.IfcProduct, new ScopeFilter()), geometry, r);
            }
        }

        /// <summary>
        /// Removes one element, located by DeleteNode starting from the root, and returns whether
        /// it was found.
        /// </summary>
        public bool Delete(in SpatialTreeElement element)
        {
            List<SpatialTreeElement> elementsToReInsert = null;
            // DeleteNode may fill elementsToReInsert with elements that must go back in through
            // Insert; it stays null when there are none.
            DeleteNode(_rootId, in element, ref elementsToReInsert, out var wasFound);

            if (elementsToReInsert != null)
            {
                foreach (var e in elementsToReInsert)
                {
                    Insert(in e);
                }
            }

            // Reinsertion above runs even when the element was not found; only the root collapse
            // below is skipped.
            if (!wasFound)
            {
                return false;
            }

            // If root has one child, make that child the root
            while (_data[_rootId] is SpatialIfcTreeInternalNode ierootnode && ierootnode.Children.Count == 1)
            {
                // The old root node is dropped and its only child takes over, repeated until the
                // root is a leaf or has two or more children, so no chain of single-child levels
                // stays on top.
                _data.Remove(_rootId);
                _rootId = ierootnode.Children[0];
            }
            return true;
        }

        /// <summary>
        /// Returns the guids of stored elements whose extents are not disjoint from the query box
        /// within tol and that pass the scope filter; a guid appears once per leaf entry holding
        /// it.
        /// </summary>
        public List<QGuid> QueryObjects(in IwExtent3d extents, ScopeFilter scopeFilter, double tol = 1e-10)
        {
            List<QGuid> resultData = new List<QGuid>();
            QueryData(extents, _rootId, resultData, scopeFilter, tol);
            return resultData;
        }

        /// <summary>
        /// Computes each product's extents one after another and inserts it; products with no
        /// extents are skipped, so queries and rays never find them.
        /// </summary>
        private async Task Add(IEnumerable<QGuid> guids, GeometryTable geometry, RelationTableState relations)
        {
            foreach (var g in guids)
            {
                var extents = await CalculationBasis.CalculationUtilities.GetExtents(g, true, geometry, relations, new ScopeFilter());
                if (extents == null)
                    continue;

                SpatialTreeElement element = new SpatialTreeElement(g, extents.Value);
                Insert(in element);
            }
        }

        /// <summary>
        /// Recursive descent that appends matches to resultData: leaves test each element's scope
        /// and own box, internal nodes recurse only into children whose box meets the query.
        /// </summary>
        private void QueryData(IwExtent3d extents, int nodeId, List<QGuid> resultData, ScopeFilter scopeFilter, double tol = 1e-10)
        {
            switch (_data[nodeId])
            {
                case SpatialIfcTreeLeafNode leafNode:
                    foreach (var el in leafNode.Elements.Where(el => GuidIsInScope(el.Guid, scopeFilter) && !el.Extent.AreDisjoint(extents, tol)))
                    {
                        resultData.Add(el.Guid);
                    }
                    break;
                case SpatialIfcTreeInternalNode internalNode:
                    // A child is visited only when its stored box meets the query box, so each
                    // child's box has to enclose every entry below it or queries miss those
                    // entries.
                    foreach (var childId in internalNode.Children.Where(childId => !_data[childId].Extents.AreDisjoint(extents, tol)))
                    {
                        QueryData(extents, childId, resultData, scopeFilter, tol);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Yields the guid of every element in every leaf node held in _data, in dictionary order
        /// rather than tree order.
        /// </summary>
        private IEnumerable<QGuid> EnumerateGuids()
        {
            foreach (var node in _data.Values.Select(n => n as SpatialIfcTreeLeafNode))
            {
                if (node == null)
                    continue;
                foreach (var el in node.Elements)
                {
                    yield return el.Guid;
                }
            }
        }

        private bool GuidIsInScope(QGuid guid, ScopeFilter scopeFilter)
        {
            // Without a scope every guid counts as in scope.
            return scopeFilter.HasScope() ? scopeFilter.IsInScope(guid) : true;
        }

        /// <summary>
        /// Six sort keys, the lower and upper bound on each axis. eFirst and eLast alias the first
        /// and last keys, so SplitNode's loop from eFirst to eLast visits all six.
        /// </summary>
        enum ESortOrder
        {
            eFirst = 0,
            eLeftBorderX = 0,
            eRightBorderX,
            eLeftBorderY,
            eRightBorderY,
            eLeftBorderZ,
            eRightBorderZ,

            eLast = 5
        }

        static class ExtentsComparer
        {
            /// <summary>
            /// Returns a CompareTo result (negative, zero or positive) on the coordinate chosen by
            /// sortOrder, not a boolean; any value outside 0 to 5 throws.
            /// </summary>
            public static int Less(IwExtent3d lhs, IwExtent3d rhs, ESortOrder sortOrder)
            {
                switch (sortOrder)
                {
                    // eFirst has the same value as eLeftBorderX, so this case sorts by the lower x
                    // bound.
                    case ESortOrder.eFirst:
                        return lhs.Min.x.CompareTo(rhs.Min.x);
                    case ESortOrder.eRightBorderX:
                        return lhs.Max.x.CompareTo(rhs.Max.x);
                    case ESortOrder.eLeftBorderY:
                        return lhs.Min.y.CompareTo(rhs.Min.y);
                    case ESortOrder.eRightBorderY:
                        return lhs.Max.y.CompareTo(rhs.Max.y);
                    case ESortOrder.eLeftBorderZ:
                        return lhs.Min.z.CompareTo(rhs.Min.z);
                    case ESortOrder.eRightBorderZ:
                        return lhs.Max.z.CompareTo(rhs.Max.z);
                    default:
                        throw new InvalidOperationException("Cannot compare two objects when building SpatialIfcTree");
                }
            }
        }
        /// <summary>
        /// Base for the comparers SplitNode sorts with; it keeps the tree so comparers of node ids
        /// can look up node extents.
        /// </summary>
        private abstract class NodeComparer<T> : IComparer<T>
        {
            readonly protected ESortOrder _sortOrder;
            readonly protected SpatialIfcTree _tree;

            public NodeComparer(ESortOrder sortOrder, SpatialIfcTree tree)
            {
                _sortOrder = sortOrder;
                _tree = tree;
            }

            public abstract int Compare(T x, T y);
        }

        /// <summary>
        /// Orders leaf elements by their own extents on the selected key.
        /// </summary>
        private class ElementComparer : NodeComparer<SpatialTreeElement>
        {
            public ElementComparer(ESortOrder sortOrder, SpatialIfcTree tree) : base(sortOrder, tree)
            {
            }

            public override int Compare(SpatialTreeElement lhs, SpatialTreeElement rhs)
            {
                return ExtentsComparer.Less(lhs.Extent, rhs.Extent, _sortOrder);
            }
        }

        /// <summary>
        /// Orders child ids by the extents stored for them in _data, so each child must already be
        /// in the dictionary.
        /// </summary>
        private class InternalNodeComparer : NodeComparer<int>
        {
            public InternalNodeComparer(ESortOrder sortOrder, SpatialIfcTree tree) : base(sortOrder, tree)
            {
            }

            public override int Compare(int lhs, int rhs)
            {
                return ExtentsComparer.Less(_tree._data[lhs].Extents, _tree._data[rhs].Extents, _sortOrder);
            }
        }

        private ElementComparer getLeafNodeComparer(ESortOrder order)
        {
            return new ElementComparer(order, this);
        }

        private InternalNodeComparer getInternalNodeComparer(ESortOrder order)
        {
            return new InternalNodeComparer(order, this);
        }

        /// <summary>
        /// Splits a node in place and returns the id of the new node holding the upper part. For
        /// each sort order the entries are sorted and prefix and suffix unions give both halves'
        /// boxes at each cut. The order with the smallest summed margin over all candidate cuts
        /// wins; within it the cut with least overlap volume, then least total volume, is used. The
        /// node keeps the left half and box. The new node is only added to _data; attaching it to a
        /// parent is left to the caller.
        /// </summary>
        private int? SplitNode(SpatialIfcTreeNode treeNode)
        {
            // Sum of the box's three edge lengths, a margin measure; a 1 by 2 by 3 box gives 6.
            double getExtSize(IwExtent3d ext)
            {
                return (ext.Max.x - ext.Min.x) +
                    (ext.Max.y - ext.Min.y) +
                    (ext.Max.z - ext.Min.z);
            }

            // Best cut index per sort order, indexed by the order's value; six zero-initialized
            // slots for orders 0 to 5.
            Span<int> bestSplitPosition = stackalloc int[(int)ESortOrder.eLast + 1];

            // Because we will only know the sort order in the last
            // iteration, we cannot optimize earlier by returning
            // early.
            ESortOrder bestSortOrder = ESortOrder.eFirst;
            // Score of the best order so far; lower is better.
            double bestScore = double.MaxValue;
            IwExtent3d? bestLeftBboxExt = null;
            IwExtent3d? bestRightBboxExt = null;
            // Copies of the node's entries in the best order's sorting, kept because later orders
            // resort the same list in place.
            List<SpatialTreeElement> bestNewElements = null;
            List<int> bestNewChildren = null;

            // Each pass resorts the node's own entry list in place by the next key.
            for (ESortOrder sortOrder = ESortOrder.eFirst; sortOrder <= ESortOrder.eLast; sortOrder++)
            {
                // sort and compute the extents
                sortAndComputeExtents(sortOrder, out var nodeExtents, treeNode);

                // create bounding boxes from both directions
                IwExtent3d[] leftBBoxes = new IwExtent3d[nodeExtents.Length];
                // leftBBoxes[i] covers entries 0 to i and rightBBoxes[i] covers entries i to the
                // end, so a cut after i has boxes leftBBoxes[i] and rightBBoxes[i + 1].
                IwExtent3d[] rightBBoxes = new IwExtent3d[nodeExtents.Length];

                // Both running unions start from an edge entry; an empty node has none, so this
                // indexing throws.
                leftBBoxes[0] = nodeExtents[0];
                rightBBoxes[nodeExtents.Length - 1] = nodeExtents[nodeExtents.Length - 1];

                for (int i = 1; i < nodeExtents.Length; i++)
                {
                    leftBBoxes[i] = leftBBoxes[i - 1].Union(in nodeExtents[i]);
                }
                for (int i = nodeExtents.Length - 2; i >= 0; i--)
                {
                    rightBBoxes[i] = rightBBoxes[i + 1].Union(in nodeExtents[i]);
                }

                // Reset per order, so each order finds its own best cut.
                double best_distNorm = double.MaxValue;
                double best_volNorm = double.MaxValue;
                double score = 0d;

                // With _minNodeSize 25 and _maxNodeSize 64, i runs from 24 to 39. For 65 entries
                // the right half then holds 40 down to 25. The node needs at least 41 entries for
                // rightBBoxes[i + 1] to exist.
                for (int i = _minNodeSize - 1; i + _minNodeSize <= _maxNodeSize; i++)
                {
                    // The order's score sums the margins of both halves over every candidate cut,
                    // not just the best one.
                    score += getExtSize(leftBBoxes[i]) + getExtSize(rightBBoxes[i + 1]);
                    // Overlap is the intersection volume of the two halves' boxes, 0 when they are
                    // disjoint.
                    double distOverlap = computeDistanceOverlap(in leftBBoxes[i], in rightBBoxes[i + 1]);
                    double volOverlap = leftBBoxes[i].Volume() + rightBBoxes[i + 1].Volume();
                    // Less overlap wins; on overlap equal within Epsilon, less total volume wins.
                    // Two cuts with overlap 0 and total volumes 10 and 8 pick the one with 8.
                    if (distOverlap < best_distNorm || (OblaVio.MathUtilities.DoubleCompare.Equal(distOverlap, best_distNorm, Epsilon) && volOverlap < best_volNorm))
                    {
                        best_distNorm = distOverlap;
                        best_volNorm = volOverlap;
                        bestSplitPosition[(int)sortOrder] = i;
                    }
                }

                // Only a strictly smaller score replaces the best, so on a tie the earlier sort
                // order is kept.
                if (score < bestScore)
                {
                    bestScore = score;
                    bestSortOrder = sortOrder;
                    // Boxes of the two halves at this order's best cut.
                    bestLeftBboxExt = leftBBoxes[bestSplitPosition[(int)sortOrder]];
                    bestRightBboxExt = rightBBoxes[bestSplitPosition[(int)sortOrder] + 1];

                    // Snapshot of the entries in this order, taken before the next pass resorts
                    // them.
                    switch (treeNode)
                    {
                        case SpatialIfcTreeLeafNode leafNode:
                            bestNewElements = leafNode.Elements.ToList();
                            break;
                        case SpatialIfcTreeInternalNode internalNode:
                            bestNewChildren = new List<int>(internalNode.Children);
                            break;
                        default:
                            break;
                    }
                }
            }

            // Restore the order of the best split, unless it was the last sort applied

            if (bestSortOrder != ESortOrder.eRightBorderZ)
            {
                // After the loop the entries are still sorted by the upper z bound; unless that
                // order won, the saved list in the winning order replaces them so midX indexes the
                // right entries.
                switch (treeNode)
                {
                    case SpatialIfcTreeLeafNode leafNode:
                        leafNode.Elements = bestNewElements;
                        break;
                    case SpatialIfcTreeInternalNode internalNode:
                        internalNode.Children = bestNewChildren;
                        break;
                    default:
                        break;
                }
            }

            // Both boxes are set once any order scored below double.MaxValue; otherwise no split
            // is made and null is returned.
            Debug.Assert(bestLeftBboxExt != null && bestRightBboxExt != null);

            if(bestLeftBboxExt == null || bestRightBboxExt == null)
            {
                return null;
            }

            // compute the split position
            int midX = bestSplitPosition[(int)bestSortOrder];

            // it is necessary to split the leaf node in this split
            // function also because we have to compute the extents
            // of both halves here

            // 1) get extents for the given halves and set left extent
            // to the given node (!!causes big issues otherwise!!)

            treeNode.SetExtent(bestLeftBboxExt.Value);

            // 2) split the internal data on the given split point
            SpatialIfcTreeNode newTreeNode = null;

            switch (treeNode)
            {
                case SpatialIfcTreeLeafNode leafNode:
                    // Entries after midX move to the new leaf and are removed here; 65 entries
                    // with midX 30 leave 31 here and move 34.
                    newTreeNode = new SpatialIfcTreeLeafNode();
                    ((SpatialIfcTreeLeafNode)newTreeNode).Elements
                        .AddRange(leafNode.Elements.GetRange(midX + 1, leafNode.Elements.Count - midX - 1));
                    leafNode.Elements.RemoveRange(midX + 1, leafNode.Elements.Count - midX - 1);
                    break;
                case SpatialIfcTreeInternalNode internalNode:
                    newTreeNode = new SpatialIfcTreeInternalNode();
		    ((SpatialIfcTreeInternalNode)newTreeNode).Children
			    .AddRange(internalNode.Children.GetRange(midX + 1, internalNode.Children.Count - midX - 1));
                    // Same cut for child ids: those after midX move to the new internal node.
                    internalNode.Children.RemoveRange(midX + 1, internalNode.Children.Count - midX - 1);
                    break;
                default:
                    break;
            }

            // 3) set second extent
            newTreeNode.NodeId = ++_lastNodeId;
            // The new node's box is the suffix union at the cut, matching the entries it now
            // holds.
            newTreeNode.SetExtent(bestRightBboxExt.Value);

            // 4) insert the new node into our tree
            _data.Add(newTreeNode.NodeId, newTreeNode);

            return newTreeNode.NodeId;
        }

        /// <summary>
        /// Sorts the node's entries or child ids in place by sortOrder and returns their extents in
        /// that order; the array length comes from GetNodeSize, which must match the entry count.
        /// </summary>
        private void sortAndComputeExtents(ESortOrder sortOrder, out IwExtent3d[] nodeExtents, SpatialIfcTreeNode treeNode)
        {
            nodeExtents = new IwExtent3d[treeNode.GetNodeSize()];
            switch (treeNode)
            {
                case SpatialIfcTreeLeafNode leafNode:
                    _ = leafNode.Elements;
                    leafNode.Elements.Sort(getLeafNodeComparer(sortOrder));
                    for (int i = 0; i < nodeExtents.Length; i++)
                    {
                        nodeExtents[i] = leafNode.Elements[i].Extent;
                    }
                    break;
                case SpatialIfcTreeInternalNode internalNode:
                    var children = internalNode.Children;
                    // children is the node's own list, so sorting it reorders the node's children.
                    children.Sort(getInternalNodeComparer(sortOrder));
                    for (int i = 0; i < nodeExtents.Length; i++)
                    {
                        nodeExtents[i] = _data[children[i]].Extents;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Tolerance for the equal-overlap tie in SplitNode and for the scale test in
        /// Ray.Transform.
        /// </summary>
        private const double Epsilon = 1e-10;

        /// <summary>
        /// Returns the volume of the two boxes' intersection, or 0 when Intersect gives none. For
        /// the cubes from 0 to 2 and from 1 to 3 on each axis, the intersection is the unit cube
        /// from 1 to 2, giving 1.
        /// </summary>
        internal static double computeDistanceOverlap(in IwExtent3d ext1, in IwExtent3d ext2)
        {
            double overlap = 0d;
            IwExtent3d? __overlap = ext1.Intersect(ext2);
            // If true, then the two extents are overlapping, so return the volume of the overlap
            if (__overlap is IwExtent3d val)
            {
                overlap = val.Volume();

                return overlap;
            }
            return 0d;
        }

        /// <summary>
        /// Final CastRay result: a brep hit with its exact distance from the ray start, which also
        /// serves as its queue priority. Equality and hash use the hit's instance path.
        /// </summary>
        public readonly struct BrepHit : IRayHit
        {
            public readonly GeometryTableQuery.HitWithPath Hit;
            public readonly double DistanceFromRayStart;
            public readonly double MinDistanceToNext;

            public BrepHit(GeometryTableQuery.HitWithPath hit, double distanceFromRayCenter, double minDistanceToNext = -1)
            {
                Hit = hit;
                DistanceFromRayStart = distanceFromRayCenter;
                MinDistanceToNext = minDistanceToNext;
            }

            public override int GetHashCode()
            {
                return Hit.Path.GetHashCode();
            }

            bool IEquatable<IRayHit>.Equals(IRayHit? other)
            {
                if (other is BrepHit bh)
                {
                    return bh.Hit.Path.Equals(Hit.Path);
                }

                return false;
            }

            public double MinDistanceFromRayStart() => DistanceFromRayStart;
        }

        public readonly partial struct Ray
        {
            public readonly IwVector3d Start;
            /// <summary>
            /// Must be normalized, as computations assume direction vector is a unit vector
            /// </summary>
            public readonly IwVector3d Dir;

            /// <summary>
            /// Rejects a direction that is not unit length with ArgumentException, so every Ray has
            /// a unit Dir and distances along it equal parameters.
            /// </summary>
            public Ray(IwVector3d start, IwVector3d dir)
            {
                Start = start;
                if (!dir.IsUnitizedVector())
                {
                    throw new System.ArgumentException();
                }

                Dir = dir;
            }

            /// <summary>
            /// Returns the ray in transformed coordinates. Only when the scale differs from 1 by
            /// more than Epsilon is the direction unitized, since the constructor rejects any other
            /// length.
            /// </summary>
            public Ray Transform(TransformSRT transform)
            {
                var start = transform.TransformPoint(Start);
                var dir = transform.TransformVector(Dir);
                if (!OblaVio.MathUtilities.DoubleCompare.Equal(transform.Scale, 1.0, Epsilon))
                {
                    dir.Unitize();
                }
                return new Ray(start, dir);
            }
        }

        /// <summary>
        /// Queue entry for one brep whose bounding box the ray crosses over Extent; its priority is
        /// the entry distance, and equality and hash use the brep.
        /// </summary>
        readonly struct BrepBbHit : IRayHit
        {
            public readonly IwExtent1d Extent;
            public readonly LabeledBrep Brep;
            public readonly GeometryTable.InstancePath Path;

            public BrepBbHit(IwExtent1d extent, LabeledBrep brep, GeometryTable.InstancePath path)
            {
                Extent = extent;
                Brep = brep;
                Path = path;
            }

            bool IEquatable<IRayHit>.Equals(IRayHit? other)
            {
                if (other is BrepBbHit bh)
                {
                    return bh.Brep.Equals(Brep);
                }

                return false;
            }

            public override int GetHashCode()
            {
                return Brep.GetHashCode();
            }

            public double MinDistanceFromRayStart() => Extent.Min;
        }

        /// <summary>
        /// Queue entry for a product whose stored extent the ray crosses; dequeuing it expands the
        /// product into its breps.
        /// </summary>
        readonly struct ProductBbHit : IRayHit
        {
            public readonly IwExtent1d Extent;
            public readonly QGuid Guid;
            public ProductBbHit(IwExtent1d extent, QGuid guid)
            {
                Extent = extent;
                Guid = guid;
            }

            bool IEquatable<IRayHit>.Equals(IRayHit? other)
            {
                return other is ProductBbHit bh ? bh.Guid == Guid : false;
            }

            public override int GetHashCode()
            {
                return Guid.GetHashCode();
            }

            public double MinDistanceFromRayStart() => Extent.Min;
        }

        /// <summary>
        /// Queue entry for a tree node with the ray's interval inside its box; entries are equal
        /// when they share a node id, which is also the hash.
        /// </summary>
        readonly struct NodeHit : IRayHit
        {
            public readonly IwExtent1d RayIntersection;
            public readonly int TreeId;

            public NodeHit(IwExtent1d intersect, int treeId)
            {
                RayIntersection = intersect;
                TreeId = treeId;
            }

            bool IEquatable<IRayHit>.Equals(IRayHit? other)
            {
                return other is NodeHit nh ? nh.TreeId == TreeId : false;
            }

            public override int GetHashCode()
            {
                return TreeId;
            }

            public double MinDistanceFromRayStart() => RayIntersection.Min;
        }

        static readonly Color[] _colors = [Color.Blue, Color.Green, Color.Red, Color.Orange, Color.Yellow];

        /// <summary>
        /// Common type for everything in CastRay's queue; MinDistanceFromRayStart is the priority,
        /// a lower bound along the ray for anything found under the entry.
        /// </summary>
        interface IRayHit : IEquatable<IRayHit>
        {
            double MinDistanceFromRayStart();
            int GetHashCode();
        }

        /// <summary>
        /// Queues rh with its own lower distance as priority; PriorityQueue dequeues the smallest
        /// priority first.
        /// </summary>
        private static void Enqueue(PriorityQueue<IRayHit, double> q, IRayHit rh)
        {
            q.Enqueue(rh, rh.MinDistanceFromRayStart());
        }

        /// <summary>
        /// Best-first ray cast that yields in-scope brep hits nearest first within filterInterval.
        /// Node, product and brep boxes share one queue keyed by where the ray enters them, and a
        /// brep hit is yielded only when it reaches the front, after every closer box was expanded.
        /// The enumeration is lazy, so a consumer that stops after the first hit skips the rest of
        /// the traversal.
        /// </summary>
        public async IAsyncEnumerable<BrepHit> CastRay(Ray ray, GeometryTable geomTable, ScopeFilter scopeFilter, IwExtent1d? filterInterval = null)
        {
            // A (distance preserving) priority queue that allows us to visit elements in ray order
            var queue = new PriorityQueue<IRayHit, double>();
            // From here on, we decided to return either:
            // - A candidate element from our tree which was stored as an extent (brepBox), or
            // - A brep node that was hit for certain (has type brep)
            // This way, we first check whether we can skip something in our tree. If we cannot skip this element,
            // we try to recursively break it down further. If we reach the lowest level, we try to intersect
            // the objects brep, which eventually returns in brep intersections or no hits.

            // Add the unbounded ray
            var unbounded_ray = new NodeHit(new IwExtent1d(double.MinValue, double.MaxValue), _rootId);

            // Any given interval is clipped to [0, 1e20]; [-5, 50] becomes [0, 50].
            if (filterInterval.HasValue)
            {
                filterInterval = filterInterval.Value.Intersect(new IwExtent1d(0d, 1e20));
            }
            else
            {
                filterInterval = new IwExtent1d(0d, 1e20);
            }
            // The root entry has priority double.MinValue, so it is dequeued first and its own box
            // is never tested against the ray.
            Enqueue(queue, unbounded_ray);

            // As long as we go through the priority queue in order, we can return brep hits directly
            // by taking the first one. First we add bounding box hits until we know that a brep hitted
            // is actually closer than any bounding box that has not been visited

            while (queue.Count > 0)
            {
                // Entries come out in order of lower distance; equal priorities come out in no
                // defined order.
                var nodeRayHit = queue.Dequeue();
                // Everything afterwards has a greater lower parameter, so once a hit starts
                // beyond the given interval nothing else matters anymore.
                if (nodeRayHit.MinDistanceFromRayStart() > filterInterval.Value.Max)
                {
                    // The queue is ordered by lower distance, so every remaining entry starts past
                    // filterInterval.Max.
                    break;
                }

                switch (nodeRayHit)
                {
                    case BrepBbHit brepBbHit:
                        {
                            // We got to a hit on the bounding box. Convert to ray to get the
                            // geometry hit. We assume that this function only returns hits
                            // inside the trimmed surface.
                            var hit = RayHitOnBrep(brepBbHit.Brep, brepBbHit.Path, ray);
                            // A null result means the ray misses the brep itself even though it
                            // crossed its box.
                            if (hit is GeometryTableQuery.HitWithPath brepHit)
                            {
                                // Measured from the ray start to the hit point, so it is never
                                // negative.
                                var distance = ray.Start.DistanceBetween(brepHit.HitPoint);
                                // Only hits strictly within the interval are queued, keyed by
                                // their exact distance.
                                if (filterInterval.Value.ContainsValueNotOnBoundary(distance))
                                {
                                    // The hit re-enters the queue keyed by its exact distance,
                                    // which is not below its box's entry, so it waits until every
                                    // closer box has been expanded.
                                    Enqueue(queue, new BrepHit(brepHit, distance));
                                }
                            }
                            break;
                        }
                    case ProductBbHit productHit:
                        // queryCandidates supplies the product's instance paths; each gives one
                        // brep whose box is tested against the ray.
                        foreach (var path in await queryCandidates(geomTable, productHit.Guid, scopeFilter))
                        {
                            // Breps are loaded only for products whose box the ray crossed.
                            var labeledBrep = await path.GetBrep();
                            var bbox = RayIntervalOfBrep(labeledBrep, ray);

                            // With filterInterval [5, 100]: boxes [2, 8] and [2, 3] take the first
                            // branch with priority 2; boxes [10, 200] and [2, 200] pass the
                            // overlap test; box [150, 200] is dropped.
                            if (bbox is IwExtent1d { Min: var l, Max: var r } ext)
                            {
                                // BBox hit which lies behind the start of the ray
                                if (l < 0)
                                {
                                    continue;
                                }
                                var minL = filterInterval.Value.Min;
                                var maxR = filterInterval.Value.Max;
                                // Artificially constrain element to another one to avoid moving other elements behind this one.
                                // Then, we need to lie about the first argument, since otherwise the limited hit check would not
                                // detect the hit ...
                                if (l < minL && r < maxR)
                                {
                                    // Queued with priority l though l is below the interval; a
                                    // brep hit outside the interval is still dropped when this
                                    // entry is processed.
                                    queue.Enqueue(new BrepBbHit(ext, labeledBrep, path), l);
                                    continue;
                                }
                                // Overlap test: the box interval ends after minL and starts before
                                // maxR.
                                if (minL.CompareTo(r) < 0 && maxR.CompareTo(l) > 0)
                                {
                                    queue.Enqueue(new BrepBbHit(ext, labeledBrep, path), l);
                                }
                            }
                        }
                        break;
                    case NodeHit nodeHit:
                        {
                            // Now handle the case where we hit a node in the tree
                            var node = _data[nodeHit.TreeId];

                            switch (node)
                            {
                                case SpatialIfcTreeInternalNode { Children: var children }:
                                    // Children the ray misses are never queued, which prunes their
                                    // whole subtree.
                                    foreach (var childId in children)
                                    {
                                        // If the child is a node, add its bounding box to the queue and
                                        // create a new ray intersection (to later re-test if this is still
                                        // in the node)
                                        var childBbox = _data[childId].Extents;
                                        if (ray.Intersect(childBbox, out var childIntersection))
                                        {
                                            // The priority is the ray's entry distance into the
                                            // child's box.
                                            Enqueue(queue, new NodeHit(childIntersection.Value, childId));
                                        }
                                    }
                                    break;
                                case SpatialIfcTreeLeafNode { Elements: var elements }:
                                    // Out-of-scope products are dropped here, before any of their
                                    // breps are loaded.
                                    foreach (var element in elements.Where(e => GuidIsInScope(e.Guid, scopeFilter)))
                                    {
                                        // Products whose extent is hit are broken down into their breps later on
                                        if (ray.Intersect(element.Extent, out var elementIntersection))
                                        {
                                            Enqueue(queue, new ProductBbHit(elementIntersection.Value, element.Guid));
                                        }
                                    }
                                    break;
                            }
                            break;
                        }
                    // Every entry still queued has priority at least this distance, so no closer
                    // brep hit can appear later.
                    case BrepHit brepHit:
                        // No bounding box left in the queue is closer, so this hit comes next
                        yield return brepHit;
                        break;
                }
            }
        }
    }
}
