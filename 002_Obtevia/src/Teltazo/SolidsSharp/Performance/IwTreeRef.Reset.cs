namespace Teltazo.SolidsSharp.Performance
{
    public partial class IwTreeRef<TYPE>
    {
        /// <summary>
        /// Empties the tree before it is refilled: no nodes, no top node, no start node.
        /// </summary>
        public void ResetTree()
        {
            m_pNodes.Clear();
            m_pTopNode = -1;
            startTraversalNode = -1;
        }
    }
}
