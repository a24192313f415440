namespace Teltazo.SolidsSharp.Core
{
    /// <summary>
    /// Node splitting of the spatial tree.
    /// </summary>
    public partial class IwTree<TYPE>
    {
        /// <summary>
        /// Fills the list (cleared first) with the objects of type T whose boxes overlap the box.
        /// </summary>
        public void EnumerateObjectsInBox<T>(IwExtent3d crBBox, System.Collections.Generic.List<T> objectsInBox) where T : TYPE
        {
            objectsInBox.Clear();
            foreach (var boxedNode in EnumerateOverlappingBoxedNodes(crBBox))
                if (boxedNode.m_pObject is T found)
                    objectsInBox.Add(found);
        }

        /// <summary>
        /// Splits a leaf in two along the longest side of its box: each child keeps
        /// 1 - NodeReduction of that side from its own end (so with 0.4545 the children overlap
        /// by a tenth of it around the middle, letting boxes near the middle go down). The node's
        /// objects whose boxes fit a child move to it (the first child is tried first); the rest
        /// stay. A child that then holds too many objects is split in turn.
        /// </summary>
        public void SplitNode(IwTreeNode<TYPE> pNode)
        {
            if (pNode == null || pNode.m_pChild1 != null)
                return;
            IwExtent3d box = pNode.m_sBBox;
            IwVector3d size = box.DiagonalVector;
            int axis = size.x >= size.y ? (size.x >= size.z ? 0 : 2) : (size.y >= size.z ? 1 : 2);
            double length = axis == 0 ? size.x : axis == 1 ? size.y : size.z;
            if (!(length > 0.0))
                return;
            double keep = (1.0 - NodeReduction) * length;
            IwVector3d min = box.Min, max = box.Max;
            IwVector3d max1 = max, min2 = min;
            switch (axis)
            {
                case 0:
                    max1.x = min.x + keep;
                    min2.x = max.x - keep;
                    break;
                case 1:
                    max1.y = min.y + keep;
                    min2.y = max.y - keep;
                    break;
                default:
                    max1.z = min.z + keep;
                    min2.z = max.z - keep;
                    break;
            }

            var child1 = new IwTreeNode<TYPE>
            {
                m_pTree = this,
                m_pParent = pNode,
                m_sBBox = new IwExtent3d(min, max1),
                m_eAuxDataType = IwAuxDataType.ObjectList,
                m_eGeometryType = pNode.m_eGeometryType,
            };
            var child2 = new IwTreeNode<TYPE>
            {
                m_pTree = this,
                m_pParent = pNode,
                m_sBBox = new IwExtent3d(min2, max),
                m_eAuxDataType = IwAuxDataType.ObjectList,
                m_eGeometryType = pNode.m_eGeometryType,
            };
            pNode.m_pChild1 = child1;
            pNode.m_pChild2 = child2;

            var kept = new System.Collections.Generic.List<IwBoxedNode<TYPE>>();
            foreach (var boxedNode in pNode.EnumerateObjectsInNode())
            {
                if (boxedNode.m_sBBox.IsContainedBy(in child1.m_sBBox))
                    child1.AddObjectListItem(boxedNode);
                else if (boxedNode.m_sBBox.IsContainedBy(in child2.m_sBBox))
                    child2.AddObjectListItem(boxedNode);
                else
                    kept.Add(boxedNode);
            }
            pNode.ClearList();
            // The node's list is walked backwards, so the kept objects go back in their order.
            for (int i = kept.Count - 1; i >= 0; i--)
                pNode.AddObjectListItem(kept[i]);

            if (ShouldSplitNode(child1))
                SplitNode(child1);
            if (ShouldSplitNode(child2))
                SplitNode(child2);
        }
    }
}
