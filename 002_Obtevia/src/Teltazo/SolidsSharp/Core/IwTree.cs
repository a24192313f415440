/*
 * Implements a binary spatial tree that stores arbitrary objects with their 3D boxes, each object
 * sitting in the deepest node whose box fully contains it. Insertion goes through
 * AddToSpatialTree: it first rebuilds the whole tree around a larger top box when the new box lies
 * outside the top node, then descends with FindNode, stores the entry, and asks ShouldSplitNode
 * whether the receiving node should be split. Queries walk the nodes with an explicit stack, skip
 * any node whose box is disjoint from the query, and check objects held in interior nodes as well
 * as in leaves. StartTraversalNode can narrow where overlap searches begin, and it is reset
 * whenever the top node is replaced.
 */
using OblaVio.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Teltazo.SolidsSharp.Core
{
    /// <summary>
    /// Node of IwTree: a box, links to its parent and to two children, and a lazily created list of
    /// the boxed objects placed directly in this node.
    /// </summary>
    public class IwTreeNode<TYPE>
    {
        public IwTreeNode()
        {
        }

        public IwTree<TYPE>? m_pTree;
        public IwTreeNode<TYPE>? m_pParent;
        /// <summary>
        /// The tree walks push and read m_pChild2 whenever m_pChild1 is set, so the two children
        /// are expected to be assigned together.
        /// </summary>
        public IwTreeNode<TYPE>? m_pChild1;
        public IwTreeNode<TYPE>? m_pChild2;
        public IwExtent3d m_sBBox;

        public IwAuxDataType m_eAuxDataType = IwAuxDataType.None;

        // Object list
        private List<IwBoxedNode<TYPE>>? _objectsInNode;
        public IwNodeGeometryType m_eGeometryType = IwNodeGeometryType.Mixed;

        /// <summary>
        /// Reports 0 both when the list has never been created and when ClearList has dropped it,
        /// so callers need not check for null.
        /// </summary>
        public int NumberOfObjectsInNode
            => _objectsInNode?.Count ?? 0;

        /// <summary>
        /// The list is created on first use; a null item is rejected with NullReferenceException
        /// before anything is stored.
        /// </summary>
        public void AddObjectListItem(IwBoxedNode<TYPE> obj)
        {
            if (obj == null)
            {
                throw new NullReferenceException();
            }

            if (_objectsInNode == null)
            {
                _objectsInNode = new List<IwBoxedNode<TYPE>>();
            }

            _objectsInNode.Add(obj);
        }

        /// <summary>
        /// This removes every entry whose object equals pObject, including duplicates. It compares
        /// with the default equality comparer, so a stored null object is handled.
        /// </summary>
        public void Remove(TYPE pObject) => _objectsInNode?.RemoveAll(boxedNode => EqualityComparer<TYPE>.Default.Equals(boxedNode.m_pObject, pObject));

        /// <summary>
        /// Drops the list itself rather than emptying it, so the node holds no list until the next
        /// AddObjectListItem.
        /// </summary>
        public void ClearList()
        {
            _objectsInNode = null;
        }

        /// <summary>
        /// Returns the struct Enumerable, so foreach binds to its struct enumerator directly
        /// instead of going through the interface.
        /// </summary>
        public Enumerable EnumerateObjectsInNode() => new Enumerable(this);

        /// <summary>
        /// Walks the node's list backwards, from the last item to the first: with three items
        /// MoveNext yields indices 2, 1, 0 and then returns false.
        /// </summary>
        public struct Enumerator : IEnumerator<IwBoxedNode<TYPE>>
        {
            private IwTreeNode<TYPE>? _node;
            private int _currentIdx;

            public Enumerator(IwTreeNode<TYPE>? node)
            {
                _node = node;
                _currentIdx = -1;
            }

            /// <summary>
            /// Meaningful only after MoveNext has returned true; when there is no node it yields
            /// null.
            /// </summary>
            public IwBoxedNode<TYPE> Current => _node?._objectsInNode?[_currentIdx];

            object System.Collections.IEnumerator.Current => _node?._objectsInNode?[_currentIdx];

            public void Dispose()
            {
            }

            public bool MoveNext()
            {
                // A missing node, a missing list or an empty list ends the walk at once.
                if (_node == null
                    || _node._objectsInNode == null
                    || _node._objectsInNode.Count == 0)
                {
                    return false;
                }
                else if (_currentIdx < 0)
                {
                    // The first call starts at the last index of the list.
                    _currentIdx = _node._objectsInNode.Count - 1;
                    return true;
                }
                else if (_currentIdx == 0)
                {
                    // Index 0 has already been handed out, so the walk is over.
                    return false;
                }
                else
                {
                    --_currentIdx;
                    return true;
                }
            }

            /// <summary>
            /// Returns to the before-first state, so the next MoveNext starts again at the last
            /// item.
            /// </summary>
            public void Reset()
            {
                _currentIdx = -1;
            }
        }

        public struct Enumerable : IEnumerable<IwBoxedNode<TYPE>>
        {
            private IwTreeNode<TYPE>? _node;

            public Enumerable(IwTreeNode<TYPE>? node)
            {
                _node = node;
            }

            public Enumerator GetEnumerator() => new Enumerator(_node);

            IEnumerator<IwBoxedNode<TYPE>> IEnumerable<IwBoxedNode<TYPE>>.GetEnumerator() => new Enumerator(_node);

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => new Enumerator(_node);
        }
    }

    /// <summary>
    /// This class is mostly a wrapper for a tree of IwTreeNode objects, providing structure for the tree, and methods
    /// to retrieve nodes and the objects contained in the nodes.
    /// </summary>
    public partial class IwTree<TYPE>
    {
        /// <summary>
        /// A node is considered for splitting once it holds at least this many objects.
        /// </summary>
        public int MaxElementsPerNode { get; set; } = 10;
        /// <summary>
        /// Limits how many times longer the top node's diagonal may be than that of a node that is
        /// still allowed to split; see ShouldSplitNode.
        /// </summary>
        public double MinSizeRatio { get; set; } = 100;
        public IwTreeNode<TYPE>? TopNode { get; private set; }
        public double NodeReduction { get; set; } = 0.4545;

        private IwTreeNode<TYPE>? startTraversalNode;

        /// <summary>
        /// StartTraversalNode: A start traversal node is the root node to check during find and link walk algorithms. If no start traversal node
        /// is provided (ie null) the top node will be used as the start node.
        /// </summary>
        public IwTreeNode<TYPE>? StartTraversalNode
        {
            get => startTraversalNode ?? TopNode;
            set => startTraversalNode = value;
        }

        public IwTree()
        {
        }

        /// <param name="crPoint">Point to add to the tree.</param>
        /// <param name="dPointSize">Size of the box built around the point.</param>
        /// <param name="pObj">Object associated with the point. Can be any type, including null.</param>
        public IwTree(IwVector3d crPoint, double dPointSize, TYPE pObj = default)
        {
            // Builds the top node around crPoint with an extent of size dPointSize, then stores
            // pObj under that same box.
            IwTreeNode<TYPE> pNode = new IwTreeNode<TYPE>()
            {
                m_eAuxDataType = IwAuxDataType.None,
                m_pTree = this,
                m_pChild1 = null,
                m_pChild2 = null,
                m_pParent = null,
                m_sBBox = new IwExtent3d(in crPoint, dPointSize)
            };

            TopNode = pNode;

            this.AddToSpatialTree(in pNode.m_sBBox, pObj);
        }

        /// <param name="crSpatialBox">Root node for the tree.</param>
        public IwTree(IwExtent3d crSpatialBox)
        {
            // Creates an empty tree whose top node is the given box, so objects inside that box
            // can be added without any rebuild.
            IwTreeNode<TYPE> pNode = new IwTreeNode<TYPE>();
            this.TopNode = pNode;
            pNode.m_eAuxDataType = IwAuxDataType.ObjectList;
            pNode.m_pTree = this;
            pNode.m_sBBox = crSpatialBox;
            this.TopNode = pNode;
        }

        /// <summary>
        /// Loop through all nodes in the tree, including contained subtrees, starting at the top node.
        /// </summary>
        /// <param name="rNodes"></param>
        public void GetAllTreeNodes(List<IwTreeNode<TYPE>> rNodes)
        {
            // The caller's list is cleared first, so afterwards it holds only this tree's nodes.
            rNodes.Clear();
            if (TopNode == null)
            {
                return;
            }
            // Depth-first walk with an explicit stack: each node is listed before its children,
            // and because child2 is pushed last, its subtree is visited before child1's.
            using var stack = new QStack<IwTreeNode<TYPE>>(32);
            stack.Push(TopNode);

            while (stack.TryPop(out var node))
            {
                rNodes.Add(node);

                if (node.m_pChild1 != null)
                {
                    stack.Push(node.m_pChild1);
                    stack.Push(node.m_pChild2);
                }
            }
        }

        /// <summary>
        /// Returns a new list filled in the same order as the overload above.
        /// </summary>
        public List<IwTreeNode<TYPE>> GetAllTreeNodes()
        {
            var result = new List<IwTreeNode<TYPE>>();
            GetAllTreeNodes(result);
            return result;
        }

        /// <summary>
        /// Lazy form of the same depth-first walk, yielding each node before its children are
        /// pushed.
        /// </summary>
        public IEnumerable<IwTreeNode<TYPE>> EnumerateNodes()
        {
            if (TopNode == null)
                yield break;

            using var stack = new QStack<IwTreeNode<TYPE>>(32);
            stack.Push(TopNode);

            while (stack.TryPop(out var node))
            {
                yield return node;

                if (node.m_pChild1 != null)
                {
                    stack.Push(node.m_pChild1);
                    stack.Push(node.m_pChild2);
                }
            }
        }

        /// <summary>
        /// Yields every stored object, including those in interior nodes, with each node's objects
        /// in reverse order of addition.
        /// </summary>
        public IEnumerable<TYPE> EnumerateObjects()
        {
            foreach (var node in EnumerateNodes())
            {
                foreach (var boxedNode in node.EnumerateObjectsInNode())
                {
                    yield return boxedNode.m_pObject;
                }
            }
        }

        /// <summary>
        /// Same walk, but it yields the boxed entries so callers also get each stored box.
        /// </summary>
        public IEnumerable<IwBoxedNode<TYPE>> EnumerateBoxedObjects()
        {
            foreach (var node in EnumerateNodes())
            {
                foreach (var boxedNode in node.EnumerateObjectsInNode())
                {
                    yield return boxedNode;
                }
            }
        }

        /// <summary>
        /// If startSearchNode is both provided and contains crBox, nodes outside it will be ignored. 
        /// </summary>
        /// <param name="crBox"></param>
        /// <param name="startSearchNode">  A node in the tree that must contain crBox, or will be ignored.
        ///                                 There need be no relation between this node and the result.</param>
        /// <returns>The smallest node of the tree containing crBox.</returns>
        public IwTreeNode<TYPE>? FindNode(in IwExtent3d crBox, IwTreeNode<TYPE>? startSearchNode = null)
        {
            var searchNode = TopNode;
            if (startSearchNode != null && crBox.IsContainedBy(in startSearchNode.m_sBBox))
            {
                searchNode = startSearchNode;
            }

            // Descends while a child fully contains crBox, trying m_pChild1 first; when neither
            // child contains it, the current node is the result, which is how boxes that straddle
            // two children end up stored in interior nodes.
            while (searchNode.m_pChild1 != null)
            {
                if (crBox.IsContainedBy(in searchNode.m_pChild1.m_sBBox))
                {
                    searchNode = searchNode.m_pChild1;
                }
                else if (crBox.IsContainedBy(in searchNode.m_pChild2!.m_sBBox))
                {
                    searchNode = searchNode.m_pChild2;
                }
                else
                {
                    break;
                }
            }

            return searchNode;
        }

        /// <summary>
        /// Rebuilds the tree inline when crObjectExtent lies outside the top node: all stored
        /// entries are collected, a new top node is sized around their union plus the new extent,
        /// and the entries are re-added through this same overload before the new object is placed.
        /// </summary>
        public void AddToSpatialTree(IwExtent3d crObjectExtent, TYPE pObject, IwNodeGeometryType geomType)
        {
            var pNode = TopNode;
            if (pNode == null || !crObjectExtent.IsContainedBy(in pNode.m_sBBox))
            {
                // Entries are copied into these lists before TopNode is replaced, because
                // EnumerateBoxedObjects reads through TopNode.
                List<TYPE> rObjects = new List<TYPE>();
                List<IwExtent3d> rBoxes = new List<IwExtent3d>();
                var extentBuilder = new IwExtent3dBuilder(in crObjectExtent);
                foreach (var boxedNode in this.EnumerateBoxedObjects())
                {
                    rObjects.Add(boxedNode.m_pObject);
                    rBoxes.Add(boxedNode.m_sBBox);
                    extentBuilder.AddExtent(in boxedNode.m_sBBox);
                }

                // The builder was seeded with crObjectExtent, so it always holds at least one box
                // when Value is read.
                var bbox = extentBuilder.ToExtent(0.0).Value;

                IwVector3d dimensions = bbox.DiagonalVector;
                // The margin is 1e-20 times the diagonal's MaxDimension, e.g. 1e-19 for a
                // MaxDimension of 10, and it is added after the GetRelativeExpanded(0.5) widening.
                double tolerance = 1e-20 * dimensions.MaxDimension;
                bbox = bbox.GetRelativeExpanded(0.5);
                bbox = bbox.GetAbsoluteExpanded(tolerance);

                var topOfTreeNode = new IwTreeNode<TYPE>();
                TopNode = topOfTreeNode;
                startTraversalNode = null;
                topOfTreeNode.m_eAuxDataType = IwAuxDataType.ObjectList;
                topOfTreeNode.m_sBBox = bbox;

                // Each re-added box lies within the union that the new top node was sized from.
                for (var i = 0; i < rObjects.Count; ++i)
                {
                    this.AddToSpatialTree(rBoxes[i], rObjects[i], geomType);
                }
            }

            // Stores the object in the deepest node whose box holds it, even when that node is not
            // a leaf.
            var node = this.FindNode(in crObjectExtent, null);
            var objListItem = new IwBoxedNode<TYPE>();
            objListItem.m_sBBox = crObjectExtent;
            objListItem.m_pObject = pObject;
            node.AddObjectListItem(objListItem);

            if (this.ShouldSplitNode(node))
            {
                this.SplitNode(node);
            }
        }

        /// <summary>
        /// Moves an object: every entry equal to pObject is removed from all nodes, then a single
        /// entry is added with the new extent.
        /// </summary>
        public void UpdateObject(TYPE pObject, IwExtent3d crNewExtent)
        {
            this.RemoveFromSpatialTree(pObject);
            this.AddToSpatialTree(in crNewExtent, pObject);
        }

        private void RemoveFromSpatialTree(TYPE pObject)
        {
            // Cannot use EnumerateNodes() because we might modify the list while iterating (we use the proper parts of an IEnumerable, not its full spec)
            foreach (var node in GetAllTreeNodes())
            {
                node.Remove(pObject);
            }
        }

        /// <summary>
        /// Main insertion path: grow the tree if needed, store the object in the deepest containing
        /// node, then split that node if it qualifies.
        /// </summary>
        public void AddToSpatialTree(in IwExtent3d crObjectExtent, TYPE pObject)
        {
            IwTreeNode<TYPE>? pNode = TopNode;
            if (pNode == null || !crObjectExtent.IsContainedBy(in pNode.m_sBBox))
            {
                // GrowTopNodeBBox replaces the whole tree, so the FindNode below works on the
                // rebuilt structure.
                GrowTopNodeBBox(in crObjectExtent);
            }

            // Add the element to the Tree
            var node = this.FindNode(in crObjectExtent, null);
            var objListItem = new IwBoxedNode<TYPE>();
            objListItem.m_sBBox = crObjectExtent;
            objListItem.m_pObject = pObject;
            node.AddObjectListItem(objListItem);

            // Only the node that just received the object is checked for a split.
            if (this.ShouldSplitNode(node))
            {
                this.SplitNode(node);
            }
        }

        /// <summary>
        /// Sizes a new top node from the union of the incoming box and every stored box, widens it,
        /// and then rebuilds the tree inside it.
        /// </summary>
        private void GrowTopNodeBBox(in IwExtent3d crBBoxToInclude)
        {
            var extentBuilder = new IwExtent3dBuilder(in crBBoxToInclude);

            foreach (var boxedNode in EnumerateBoxedObjects())
            {
                extentBuilder.AddExtent(in boxedNode.m_sBBox);
            }

            var newTopNodeBBox = extentBuilder.ToExtent(0.0).Value;

            IwVector3d dimensions = newTopNodeBBox.DiagonalVector;
            // Same widening as the inline rebuild: GetRelativeExpanded(0.5), then an absolute
            // margin of 1e-20 times the diagonal's MaxDimension.
            double tolerance = 1e-20 * dimensions.MaxDimension;
            newTopNodeBBox = newTopNodeBBox.GetRelativeExpanded(0.5);
            newTopNodeBBox = newTopNodeBBox.GetAbsoluteExpanded(tolerance);

            // Rebuild the tree with the new size.
            RebuildTree(newTopNodeBBox);
        }

        private void RebuildTree(IwExtent3d topNodeBBox)
        {
            // ToList takes every entry before TopNode is swapped; a lazy enumeration would instead
            // read from the new, empty top node and lose the objects.
            var boxedNodes = EnumerateBoxedObjects().ToList();
            // The old start node belongs to the discarded tree, so it is cleared and
            // StartTraversalNode falls back to the new top node.
            startTraversalNode = null;

            var topOfTreeNode = new IwTreeNode<TYPE>();
            TopNode = topOfTreeNode;
            topOfTreeNode.m_eAuxDataType = IwAuxDataType.ObjectList;
            topOfTreeNode.m_sBBox = topNodeBBox;

            // Each entry goes back through the normal insertion path, so nodes are split again as
            // they fill.
            foreach (var boxedNode in boxedNodes)
            {
                AddToSpatialTree(boxedNode.m_sBBox, boxedNode.m_pObject);
            }
        }

        /// <summary>
        /// A node is split only if it is still a leaf, holds at least MaxElementsPerNode objects,
        /// and its diagonal is not too small next to the top node's. Example with MinSizeRatio 100
        /// and a top diagonal of 1000: a node with diagonal 5 is not split (1000 &gt; 500), while
        /// one with diagonal 20 is (1000 &gt; 2000 is false).
        /// </summary>
        private bool ShouldSplitNode(IwTreeNode<TYPE> pNode)
        {
            var numberOfObjects = pNode.NumberOfObjectsInNode;
            bool shouldSplitNode = true;

            if (pNode.m_pChild1 != null || numberOfObjects < this.MaxElementsPerNode)
            {
                shouldSplitNode = false;
            }
            else
            {
                var bbox = this.TopNode!.m_sBBox;
                double topDistance = bbox.Max.DistanceBetween(bbox.Min);
                var extent = pNode.m_sBBox;
                double bottomDistance = extent.Max.DistanceBetween(extent.Min);
                if (topDistance > (bottomDistance * this.MinSizeRatio))
                {
                    shouldSplitNode = false;
                }
                else
                {
                    shouldSplitNode = true;
                }
            }

            return shouldSplitNode;
        }

        /// <summary>
        /// Clears the list, then fills it with the objects whose own boxes are not disjoint from
        /// crBBox.
        /// </summary>
        public void GetObjectsInBox(IwExtent3d crBBox, List<TYPE> objectsInBox)
        {
            objectsInBox.Clear();

            foreach (var boxedNode in EnumerateOverlappingBoxedNodes(crBBox))
            {
                objectsInBox.Add(boxedNode.m_pObject);
            }
        }

        public IEnumerable<TYPE> EnumerateObjectsInBox(IwExtent3d crBBox)
            => EnumerateOverlappingBoxedNodes(crBBox).Select(boxedNode => boxedNode.m_pObject);

        public void GetObjectListInBox(IwExtent3d crBBox, List<IwBoxedNode<TYPE>> objectsInBox)
        {
            objectsInBox.Clear();

            foreach (var boxedNode in EnumerateOverlappingBoxedNodes(crBBox))
            {
                objectsInBox.Add(boxedNode);
            }
        }

        /// <summary>
        /// Starts from StartTraversalNode, so a start node set by the caller limits the search to
        /// that node and its descendants.
        /// </summary>
        public IEnumerable<IwBoxedNode<TYPE>> EnumerateOverlappingBoxedNodes(IwExtent3d crBBox)
        {
            if (StartTraversalNode == null)
            {
                yield break;
            }

            using QStack<IwTreeNode<TYPE>> stack = new QStack<IwTreeNode<TYPE>>(8);
            stack.Push(StartTraversalNode);

            while (stack.Count > 0)
            {
                var node = stack.Pop();

                // A node whose box is disjoint from the query contributes nothing, and its
                // children are never pushed.
                if (!node.m_sBBox.AreDisjoint(in crBBox))
                {
                    foreach (var boxedNode in node.EnumerateObjectsInNode())
                    {
                        // Entries in an overlapping node are still tested one by one, because the
                        // node's box overlapping the query says nothing about each object's own
                        // box.
                        if (boxedNode.m_sBBox.AreDisjoint(in crBBox))
                        {
                            continue;
                        }
                        yield return boxedNode;
                    }

                    if (node.m_pChild1 != null)
                    {
                        stack.Push(node.m_pChild1);
                        stack.Push(node.m_pChild2);
                    }
                }
            }
        }

        /// <summary>
        /// Follows m_pChild1 down from the top; together with GetNextLeafNode, this visits the
        /// leaves from the child1 side toward the child2 side.
        /// </summary>
        public IwTreeNode<TYPE>? GetFirstLeafNode()
        {
            if (this.TopNode == null)
            {
                return null;
            }

            IwTreeNode<TYPE> currentNode = this.TopNode;
            while (currentNode.m_pChild1 != null)
            {
                currentNode = currentNode.m_pChild1;
            }

            return currentNode;
        }

        /// <summary>
        /// Returns null for a null input, and also when given the top node, since that node has no
        /// parent.
        /// </summary>
        public IwTreeNode<TYPE>? GetNextLeafNode(IwTreeNode<TYPE>? pCurrentLeafNode)
        {
            if (pCurrentLeafNode == null)
            {
                return null;
            }

            IwTreeNode<TYPE>? pNextNode = null;

            IwTreeNode<TYPE>? pNode = pCurrentLeafNode;

            // now we have to walk up the tree until
            // we get a node where we've branched down
            // the first limb of the tree rather than
            // the second
            while (pNode.m_pParent != null)
            {
                var pLastNode = pNode.m_pParent;

                if (pLastNode.m_pChild1 == pNode)
                {
                    pNode = pLastNode.m_pChild2;
                    break;
                }
                else
                {
                    // Coming up from child2 means this parent's subtree is finished, so the walk
                    // keeps climbing.
                    pNode = pLastNode;
                }
            }

            // if it goes all the way up the tree to the
            // top node and doesn't find a possibility
            // then we've hit the last node!
            if (pNode.m_pParent == null)
            {
                return null;
            }

            // otherwise, we've got a possibility,
            // now walk down the tree until we
            // get to a leaf node
            pNextNode = pNode;
            while (pNextNode.m_pChild1 != null)
            {
                pNextNode = pNextNode.m_pChild1;
            }

            return pNextNode;
        }

        /// <summary>
        /// Draws only leaf boxes, calling Gfx.ChangeCurrentColor before each one; boxes of interior
        /// nodes are not drawn.
        /// </summary>
        public void Draw()
        {
            for (var node = this.GetFirstLeafNode(); node != null; node = this.GetNextLeafNode(node))
            {
                Gfx.ChangeCurrentColor();
                node.m_sBBox.Draw(IwExtent3d.DrawOptions.eLines);
            }
        }
    }
}
