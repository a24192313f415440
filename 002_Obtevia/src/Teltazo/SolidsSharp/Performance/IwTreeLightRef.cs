using Teltazo.SolidsSharp.Core;
using System.Collections.Generic;

namespace Teltazo.SolidsSharp.Performance
{

    /// <summary>
    /// This class is like a class IwTreeNodeRef.
    /// 
    /// Please consider IwTreeNode node as being
    /// a subset of knowledge (information) in the space
    /// (i.e. a geometric box, an edge, a triangle, a face, ...).
    /// 
    /// Suppose each node of the BVH contains all the info of
    /// its parent (for example each node contains an Analytic Surface),
    /// this aggregate of info would be too much redundant.
    /// 
    /// You can imagine a Boundary Volume Hierarchy using much less memory,
    /// sharing some 'fat' data to represent the piece of space managed by the node
    /// </summary>
    public struct IwTreeLightNodeRef<TYPE>
    {
        /// <summary>
        /// Parent and child fields are indices into the owning tree's node list, with -1 meaning
        /// none.
        /// </summary>
        public int m_lParent;
        public int m_lChild1;
        public int m_lChild2;
        public TYPE m_pData;                                // --> Sub Portion of space reference (Vertex, Edge, Face, ...))

        /// <summary>
        /// Init a node
        /// </summary>
        public void Init()
        {
            // Resets only the links; m_pData keeps whatever it held.
            m_lParent = -1;
            m_lChild1 = -1;
            m_lChild2 = -1;
        }

        /// <summary>
        /// Links start at -1, so a new node is a leaf with no parent until the tree links it.
        /// </summary>
        public IwTreeLightNodeRef(IwTreeLightRef<TYPE> pTree, TYPE nodeData)
        {
            m_lParent = -1;
            m_lChild1 = -1;
            m_lChild2 = -1;
            m_pData = nodeData;
        }

        public override string ToString()
        {
            string myClassName = GetType().ToString();

            return string.Format("{0} - Parent={1}, Child1={2}, Child2={3}, AuxDataType={4}",
                myClassName, m_lParent, m_lChild1, m_lChild2, m_pData);
        }
    }

    /// <summary>
    /// Class defining methods for using the tree object: 
    /// </summary>
    public class IwTreeLightRef<TYPE>
    {
        /// <summary>
        /// Nodes are structs stored by value. Any change must read the node, edit the copy and
        /// write it back, as the setters do.
        /// </summary>
        public List<IwTreeLightNodeRef<TYPE>> m_pNodes;                    //  list containing the tree nodes
        /// <summary>
        /// -1 marks an empty tree. The parameterless constructor leaves it so, and GetLeafNodes
        /// then returns nothing.
        /// </summary>
        protected int m_pTopNode = -1;

        public int TopNode
        {
            get => m_pTopNode;
            set => m_pTopNode = value;
        }

        /// <summary>
        /// Returns the constructed instance of IwTreeLightRef
        /// with default parameters.
        /// </summary>
        /// <returns>The constructed instance of IwTreeLightRef</returns>
        public IwTreeLightRef()
        {
            m_pNodes = new List<IwTreeLightNodeRef<TYPE>>();
        }

        /// <summary>
        /// Returns all the nodes of the current tree
        /// </summary>
        /// <returns></returns>
        public List<IwTreeLightNodeRef<TYPE>> GetNodeArray()
        {
            return m_pNodes;
        }

        /// <summary>
        /// GetnodeData: Low level method, do not use it
        /// </summary>
        /// <param name="lNodeIndex">a node index: please access with m_pNodes[index]</param>
        /// <returns>returns the sub-portion of space the current node represents</returns>
        public TYPE GetNodeData(int lNodeIndex) { return m_pNodes[lNodeIndex].m_pData; }

        /// <summary>
        /// <para>Returns the constructed instance of IwTreeLightRef 
        /// with specific parameters.</para>
        /// <para>IwTreeLightRef is like a simplified version of IwTreeRef,
        /// which was bringing too much redundant data.</para>
        /// <param name="crSpatialBox">A IwExtent3d object, the spatial box that defines the tree.</param>
        /// </summary>
        /// <returns>The constructed instance of IwTreeLitRef</returns>
        public IwTreeLightRef(IwExtent3d crSpatialBox)
        {
            IwTreeLightNodeRef<TYPE> node;
            node = new IwTreeLightNodeRef<TYPE>();
            node.Init();

            // The root is always the first node in the list.
            m_pTopNode = 0;

            // create the node list and add the top node to the list
            m_pNodes = new List<IwTreeLightNodeRef<TYPE>>();
            m_pNodes.Add(node);
        }

        /// <summary>
        /// Set Top Node: Low level method
        /// </summary>
        /// <param name="pTop">
        /// <para>a node reference to be set as the m_pTopNode of the tree</para>
        /// <para>Do note, the top node represents the root of a tree.</para>
        /// <para>Do note, this method is very low level, in most of your code,
        /// you will not have to use it</para>
        /// <para>Do note, this method is internally used in different
        /// places of SolidsSharp Toolkit.</para>
        /// </param>
        /// <returns></returns>
        public void SetTopNode(int pTop)
        {
            m_pTopNode = pTop;
        }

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
            // The list indexer returns a copy of the struct, so the edited node must be stored
            // back or the change is lost.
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
        public IwTreeLightNodeRef<TYPE> GetTreeNode(int lNodeIndex)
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
            // Always AuxData, whatever the node index.
            return IwAuxDataType.AuxData;
        }

        /// <summary>
        /// Returns all the nodes that are leaf nodes
        /// </summary>
        /// <param name="leafNodes">Resulting list of node leaf indices</param>
        public void GetLeafNodes(List<int> leafNodes)
        {
            var nodesToVisit = new List<int>();

            // Cleared before the empty-tree check, so an empty tree yields an empty list.
            leafNodes.Clear();

            if (m_pTopNode == -1)
                return;


            nodesToVisit.Add(m_pTopNode);

            // Depth-first with an explicit stack. Child2 is pushed last and popped first, so
            // leaves come out child2 side first.
            while (nodesToVisit.Count > 0)
            {
                var current = nodesToVisit[^1];
                nodesToVisit.RemoveLast();

                var child1 = GetChild1OfNode(current);
                var child2 = GetChild2OfNode(current);

                // A node counts as a leaf only when both children are -1. A node with one child is
                // treated as inner.
                if (child1 == -1 && child2 == -1)
                    leafNodes.Add(current);
                else
                {
                    if (child1 != -1)
                        nodesToVisit.Add(child1);
                    if (child2 != -1)
                        nodesToVisit.Add(child2);
                }
            }
        }
    }

}
