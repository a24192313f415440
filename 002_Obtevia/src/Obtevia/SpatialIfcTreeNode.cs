/*
 * Defines the nodes of a spatial tree whose node size is the number of elements in a leaf or the
 * number of children in an internal node. Internal nodes refer to their children by int values,
 * not object references. Each node keeps a stored extent that is set through SetExtent.
 */
using Teltazo.SolidsSharp.Core;
using System.Collections.Generic;

namespace Obtevia
{
    public abstract class SpatialIfcTreeNode
    {
        public abstract int GetNodeSize();
        private IwExtent3d _extents;

        public int NodeId { get; set; }

        /// <summary>
        /// The box around everything below this node, as last set through SetExtent.
        /// </summary>
        public IwExtent3d Extents => _extents;

        public void SetExtent(in IwExtent3d extent)
        {
            _extents = extent;
        }
    }
    public class SpatialIfcTreeLeafNode : SpatialIfcTreeNode
    {
        public override int GetNodeSize()
        {
            return Elements.Count;
        }
        public List<SpatialTreeElement> Elements { get; set; } = new List<SpatialTreeElement>();

    }
    public class SpatialIfcTreeInternalNode : SpatialIfcTreeNode
    {
        public override int GetNodeSize()
        {
            return Children.Count;
        }

        /// <summary>
        /// Child nodes are held as int values, so callers must resolve them to nodes themselves.
        /// </summary>
        public List<int> Children { get; set; } = new List<int>();
    }




}
