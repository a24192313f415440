using Teltazo.SolidsSharp.Core;
using System.Collections.Generic;

namespace Teltazo.SolidsSharp.Performance
{

    /// <summary>
    /// This class is like a class IwTreeRef,
    /// 
    /// Please consider IwTreeNode node as being
    /// a subset of knowledge (information) in the space
    /// (i.e. a geometric box, an edge, a triangle, a face, ...).
    /// 
    /// Like IwTreeLightNodeRef is, this class is capable of
    /// storing fat data that explains what a given node represents.
    /// </summary>
    public struct IwTreeNodeRef<TYPE>
    {
        /// <summary>
        /// Nodes are stored by value in m_pNodes, so edits follow the read, change and write-back
        /// pattern.
        /// </summary>
        public IwTreeRef<TYPE> m_pTree;                     // --> The type of tree the given node belongs to.
        public int m_lParent;                               // --> parent node
        public int m_lChild1;                               // --> sibling 1
        public int m_lChild2;                               // --> sibling 2
        public IwExtent3d m_sBBox;                          // --> The three dimensional bounding box for the piece of space the given node represents
        public IwVector3d m_sSphereCenter;                  // --> The center of the bounding sphere for the piece of space the given node represents
        /// <summary>
        /// Zero means not yet computed; GetSphereBound fills it in on demand.
        /// </summary>
        public double m_dSphereRadius;                      // --> The bounding sphere for the piece of space the given node represents
        public IwAuxDataType m_eAuxDataType;                // --> The information type the node is representing.
        public IwNodeGeometryType m_eGeometryType;          // --> Is it a leaf node, if it is then what type of parts of the geometry are in it.
        public TYPE m_pData;                                // --> Sub Portion of space reference (Vertex, Edge, Face, ...))

        /// <summary>
        /// Init a node
        /// </summary>
        public void Init()
        {
            m_lParent = -1;
            m_lChild1 = -1;
            m_lChild2 = -1;
            m_sBBox = new IwExtent3d();
            m_eAuxDataType = IwAuxDataType.None;
            m_eGeometryType = IwNodeGeometryType.Unknown;
        }

        public IwTreeNodeRef(IwTreeRef<TYPE> pTree, TYPE nodeData)
        {
            m_lParent = -1;
            m_lChild1 = -1;
            m_lChild2 = -1;
            m_sBBox = new IwExtent3d();
            m_eAuxDataType = IwAuxDataType.None;
            m_eGeometryType = IwNodeGeometryType.Unknown;
            m_pTree = pTree;
            m_pData = nodeData;

            // A zero radius here makes the first GetSphereBound call compute the sphere.
            m_sSphereCenter = new IwVector3d(0, 0, 0);
            m_dSphereRadius = 0;
        }

        public override string ToString()
        {
            string myClassName = GetType().ToString();

            return string.Format("{0} - Parent={1}, Child1={2}, Child2={3}, AuxDataType={4}",
                myClassName, m_lParent, m_lChild1, m_lChild2, m_eAuxDataType);
        }

        /// <summary>
        /// True for the two surface kinds and for AuxData; every other kind gives false.
        /// </summary>
        public bool HasPatchRef()
        {
            if ((m_eAuxDataType == IwAuxDataType.BezierSurface) ||
                (m_eAuxDataType == IwAuxDataType.AnalyticSurface) ||
                (m_eAuxDataType == IwAuxDataType.AuxData))
                return true;

            return false;
        }
    }

    /// <summary>
    /// Class defining methods for using the Bounding volume hierarchy object: 
    /// </summary>
    public partial class IwTreeRef<TYPE>
    {
        public List<IwTreeNodeRef<TYPE>> m_pNodes;                    //  list containing the tree nodes

        private int m_lMaxElementsPerNode = 10;
        private double m_dMinSizeRatio = 100;
        private double m_dNodeReduction = 0.4545;
        protected int m_pTopNode = -1;
        /// <summary>
        /// -1 means unset, in which case StartTraversalNode reports the top node.
        /// </summary>
        private int startTraversalNode = -1;
        private object m_pOwningTree;            // --> Coming from IwTree, it is the tree.
        public int TopNode
        {
            get => m_pTopNode;
            set => m_pTopNode = value;
        }

        /// <summary>
        /// MaxElementsPerNode: Low level method, do not use it
        /// </summary>
        /// <param name="value"> Value to define the maximum elements per node</param>
        /// <returns></returns>
        public int MaxElementsPerNode
        {
            set => m_lMaxElementsPerNode = value;
        }

        /// <summary>
        /// MinSizeRatio: Low level method, do not use it
        /// </summary>
        /// <param name="value">value to define the minimum size ratio</param>
        /// <returns></returns>
        public double MinSizeRatio
        {
            set => m_dMinSizeRatio = value;
        }

        /// <summary>
        /// NodeReduction: Low level method, do not use it
        /// </summary>
        /// <param name="value">value to define the node reduction</param>
        /// <returns></returns>
        public double NodeReduction
        {
            set => m_dNodeReduction = value;
        }

        /// <summary>
        /// StartTraversalNode: Low level method, do not use it
        /// </summary>
        /// <param name="value">value to define the node where to start traversl</param>
        /// <returns></returns>
        public int StartTraversalNode
        {
            get
            {
                // Falls back to the top node, so traversal begins at the root unless a start was
                // set.
                if (startTraversalNode != -1)
                    return startTraversalNode;
                return m_pTopNode;
            }
            set => startTraversalNode = value;
        }

        /// <summary>
        /// Returns an empty tree owned by the given object.
        /// </summary>
        /// <param name="pOwner">The owning tree.</param>
        public IwTreeRef(object pOwner)
        {
            // This constructor creates no nodes and leaves the top node at -1, so leaf queries
            // return nothing until nodes are added.
            m_pOwningTree = pOwner;
            m_pNodes = new List<IwTreeNodeRef<TYPE>>();
        }

        /// <summary>
        /// GetData: Low level method, do not use it
        /// </summary>
        /// <param name="lNodeIndex">a node index: please access with m_pNodes[index]</param>
        /// <returns>returns the sub-portion of space the current node represents</returns>
        public TYPE GetNodeData(int lNodeIndex) { return m_pNodes[lNodeIndex].m_pData; }

        /// <summary>
        /// SetNodeBBox: Low level method, do not use it
        /// </summary>
        /// <param name="lNodeIndex">a node index: please access with m_pNodes[index]</param>
        /// <param name="sBBox">bounding box to associate with the tree node referenced with lNodeIndex</param>
        /// <returns>void</returns>
        public void SetNodeBBox(int lNodeIndex, IwExtent3d sBBox)
        {
            var t = m_pNodes[lNodeIndex];
            t.m_sBBox = sBBox;
            t.m_dSphereRadius = 0;
            m_pNodes[lNodeIndex] = t;
        }

        /// <summary>
        /// <para>Returns the constructed instance of IwTreeRef 
        /// with specific parameters.</para>
        /// <param name="crSpatialBox">A IwExtent3d object, the spatial box that defines the tree.</param>
        /// </summary>
        /// <returns>The constructed instance of IwTreeLitRef</returns>
        public IwTreeRef(IwExtent3d crSpatialBox)
        {
            IwTreeNodeRef<TYPE> node;
            node = new IwTreeNodeRef<TYPE>();
            node.Init();
            // The root is created as an object-list node covering the whole spatial box, at index
            // 0.
            node.m_eAuxDataType = IwAuxDataType.ObjectList;
            node.m_pTree = this;
            node.m_sBBox = crSpatialBox;

            m_pTopNode = 0;

            // create the node list and add the top node to the list
            m_pNodes = new List<IwTreeNodeRef<TYPE>>();
            m_pNodes.Add(node);
        }

        /// <summary>
        /// Get the owning tree
        /// </summary>
        /// <returns>An object, which is the owning tree.</returns>
        public object OwningTree { get { return m_pOwningTree; } }


        /// <summary>
        /// Returns Left hand node coming from a specific node
        /// </summary>
        /// <param name="lNode">The instance of a given node</param>
        /// <returns>The Left hand node index from a given node</returns>
        public int GetChild1OfNode(int lNode)
        {
            return m_pNodes[lNode].m_lChild1;
        }

        /// <summary>
        /// Sets the Left hand node of a specific given node index
        /// </summary>
        /// <param name="lNode">The instance of a paren node</param>
        /// <param name="lChild1">The instance of a Left hand node</param>
        /// <returns></returns>
        public void SetChild1OfNode(int lNode, int lChild1)
        {
            var node = m_pNodes[lNode];
            node.m_lChild1 = lChild1;
            m_pNodes[lNode] = node;
        }

        /// <summary>
        /// Returns Right hand node coming from a specific node
        /// </summary>
        /// <param name="lNode">The instance of a given node</param>
        /// <returns>The Right hand node from a given node</returns>
        public int GetChild2OfNode(int lNode)
        {
            return m_pNodes[lNode].m_lChild2;
        }

        /// <summary>
        /// Sets the Right hand node of a specific given node, with a given index
        /// </summary>
        /// <param name="lNode">The instance of a paren node</param>
        /// <param name="lChild2">The instance of a Right hand node</param>
        /// <returns></returns>
        public void SetChild2OfNode(int lNode, int lChild2)
        {
            var node = m_pNodes[lNode];
            node.m_lChild2 = lChild2;
            m_pNodes[lNode] = node;
        }

        /// <summary>
        /// Set the parent node of a given node
        /// </summary>
        /// <param name="lNode">The instance of a given node</param>
        /// <param name="lParent">The instance of a paren node</param>
        /// <returns></returns>
        public void SetParentOfNode(int lNode, int lParent)
        {
            var node = m_pNodes[lNode];
            node.m_lParent = lParent;
            m_pNodes[lNode] = node;
        }

        /// <summary>
        /// Returns the Parent node of a given node
        /// </summary>
        /// <param name="lNode">The instance of a given node</param>
        /// <returns>A paren node from a given node</returns>
        public int GetParentOfNode(int lNode)
        {
            return m_pNodes[lNode].m_lParent;
        }

        /// <summary>
        /// Provides the instance of a given node from
        /// a given index.
        /// </summary>
        /// <param name="lNodeIndex">Index of the node</param>
        /// <returns>Provides the instance of a given node from
        /// a given index.</returns>
        public IwTreeNodeRef<TYPE> GetTreeNode(int lNodeIndex)
        {
            return m_pNodes[lNodeIndex];
        }

        /// <summary>
        /// Provides the type of information a given node is holding
        /// </summary>
        /// <param name="node">The instance of a node</param>
        /// <returns>The Type of information it holds</returns>
        public IwAuxDataType GetNodeAuxDataType(int node)
        {
            return m_pNodes[node].m_eAuxDataType;
        }

        /// <summary>
        /// Sets the Type of information a given node is holding
        /// </summary>
        /// <param name="node">The instance of a node</param>
        /// <returns></returns>
        public void SetNodeAuxDataType(int node, IwAuxDataType auxDataType)
        {
            var n = m_pNodes[node];
            n.m_eAuxDataType = auxDataType;
            m_pNodes[node] = n;
        }

        // return the bounding boxes of the child nodes
        /// <summary>
        /// Returns the three dimensional extents (box) of a given Node's child 1
        /// </summary>
        /// <param name="node">The instance of a node</param>
        /// <returns>The three dimensional extents (box) of a given Node's child 1</returns>
        public IwExtent3d GetChild1BBox(int node)
        {
            // The node must have a child1. An index of -1 would throw in the list lookup.
            var cNode = m_pNodes[node].m_lChild1;
            return m_pNodes[cNode].m_sBBox;
        }

        /// <summary>
        /// Returns the three dimensional extents (box) of a given Node's child 2
        /// </summary>
        /// <param name="node">The instance of a node</param>
        /// <returns>The three dimensional extents (box) of a given Node's child 2</returns>
        public IwExtent3d GetChild2BBox(int node)
        {
            var cNode = m_pNodes[node].m_lChild2;
            return m_pNodes[cNode].m_sBBox;
        }

        /// <summary>
        /// Returns the three dimensional extents (box) of a given Node
        /// </summary>
        /// <param name="lNode">The instance of a node</param>
        /// <returns>The three dimensional extents (box) of a given Node</returns>
        public IwExtent3d GetNodeBBox(int lNode)
        {
            return m_pNodes[lNode].m_sBBox;
        }

        public void GetSphereBound(int node, out double sphereRadius, out IwVector3d sphereCenter)
        {
            // Zero is the not-computed sign. A box whose sphere radius really is 0 is recomputed
            // on every call.
            if (m_pNodes[node].m_dSphereRadius == 0)
            {
                // The computed sphere is written back into the stored node so later calls reuse
                // it.
                m_pNodes[node].m_sBBox.ComputeSphereBound(out var center, out var radius);
                var n = m_pNodes[node];
                n.m_dSphereRadius = radius;
                n.m_sSphereCenter = center;
                m_pNodes[node] = n;
                sphereRadius = radius;
                sphereCenter = center;
                return;
            }
            else
            {
                sphereRadius = m_pNodes[node].m_dSphereRadius;
                sphereCenter = m_pNodes[node].m_sSphereCenter;
            }
        }

        public bool NodesIntersect(int node1, IwTreeRef<int> tree2, int node2, double dTolerance)
        {
            // True when the two boxes overlap within dTolerance, including boxes that only come
            // within that distance.
            return !m_pNodes[node1].m_sBBox.AreDisjoint(tree2.m_pNodes[node2].m_sBBox, dTolerance);
        }

        /// <summary>
        /// Default tolerance: Low Level Method Do not use
        /// </summary>
        /// <param name="cr3DBox"></param>
        /// <returns></returns>
        public bool IntersectsBox(IwExtent3d cr3DBox)
        {
            var topNode = m_pTopNode;

            // Only the root box is tested, so a true result means the box touches the tree's
            // overall extent, not any particular leaf.
            if (m_pNodes[topNode].m_sBBox.AreDisjoint(cr3DBox, 1e-10))
                return false;

            return true;
        }

        /// <summary>
        /// Default tolerance: Low Level Method Do not use
        /// </summary>
        /// <param name="crBox"></param>
        /// <returns></returns>
        public int FindNode(IwExtent3d crBox)
        {
            var lNode = m_pTopNode;

            // Descends while the box fits wholly inside one child. It returns the leaf reached, or
            // -1 when the box straddles both children of an inner node.
            while (true)
            {
                // A missing child1 is taken as a leaf, so inner nodes are expected to have both
                // children.
                if (m_pNodes[lNode].m_lChild1 == -1)
                    return lNode;

                var lChild1 = m_pNodes[lNode].m_lChild1;
                var lChild2 = m_pNodes[lNode].m_lChild2;

                if (crBox.IsContainedBy(m_pNodes[lChild1].m_sBBox, 1e-10))
                    lNode = lChild1;
                else if (crBox.IsContainedBy(m_pNodes[lChild2].m_sBBox, 1e-10))
                    lNode = lChild2;
                else
                    break;
            }

            return -1;
        }

        /// <summary>
        /// The entry point for iterating through the leaf nodes of a tree.
        /// </summary>
        /// <param name="leafNodes"></param>
        /// <returns>Returns a list of tree indices for each node.</returns>
        public void GetLeafNodes(List<int> leafNodes)
        {
            leafNodes.Clear();

            for (int leafIndex = GetFirstLeafNode();
                 leafIndex != -1;
                 leafIndex = GetNextLeafNode(leafIndex))
                leafNodes.Add(leafIndex);
        }

        /// <summary>
        /// Returns the first leaf node
        /// </summary>
        /// <returns>Returns the index of the first leaf node in tree</returns>
        public int GetFirstLeafNode()
        {
            // The first leaf is found by following child1 from the root down to the leftmost leaf.
            var leafNode = -1;

            if (TopNode == -1)
                return -1;

            leafNode = TopNode;

            while (GetChild1OfNode(leafNode) != -1)
                leafNode = GetChild1OfNode(leafNode);

            return leafNode;
        }

        /// <summary>
        /// Returns the next leaf node
        /// </summary>
        /// <param name="pCurrentLeafNode">index to the current leaf node</param>
        /// <returns>Returns the index of the next leaf node in tree</returns>
        public int GetNextLeafNode(int pCurrentLeafNode)
        {
            int nextParent;
            var leafNode = -1;
            var parent = -1;

            if (pCurrentLeafNode == -1)
                return -1;

            var index = pCurrentLeafNode;
            // Climbs until the step comes up from a child1. It then switches to that parent's
            // child2, the next subtree to the right.
            for (;
                 GetParentOfNode(index) != -1;
                 index = nextParent)
            {
                nextParent = GetParentOfNode(index);

                if (GetChild1OfNode(nextParent) == index)
                {
                    index = GetChild2OfNode(nextParent);
                    break;
                }
            }

            // Reaching the root means every step came from child2, so the current leaf was the
            // last one. With root 0 and children 1 and 2, leaf 1 leads to 2, and leaf 2 leads to
            // -1.
            if (GetParentOfNode(index) == -1)
                return -1;

            parent = index;
            leafNode = parent;

            // The next leaf is the leftmost leaf of that right sibling subtree.
            while (GetChild1OfNode(leafNode) != -1)
                leafNode = GetChild1OfNode(leafNode);

            return leafNode;
        }

        /// <summary>
        /// Draws the associated debug trees GFX object, real time
        /// </summary>
        public void Draw()
        {
            var leafNode = GetFirstLeafNode();
            while (leafNode != -1)
            {
                // The colour changes per leaf so adjacent leaves can be told apart.
                Gfx.ChangeCurrentColor();

                // to add box to extent
                var extent = m_pNodes[leafNode].m_sBBox;

                // Draws a box between parameters 0.1 and 0.9 of the leaf's extent on each axis.
                // Leaves that share faces then show a gap instead of overlapping lines.
                var v1 = extent.Evaluate(0.1, 0.1, 0.1);
                var v2 = extent.Evaluate(0.9, 0.9, 0.9);

                var box = new IwExtent3d(v1, v2);
                box.Draw(IwExtent3d.DrawOptions.eLines);

                leafNode = GetNextLeafNode(leafNode);
            }
        }
    }
}
