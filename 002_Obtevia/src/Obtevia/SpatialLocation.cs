using System;
using System.Collections.Generic;

namespace Obtevia
{
    /// <summary>
    /// Hierarchical structure of an IfcLocation
    /// </summary>
    public struct SpatialLocation
    {
        public QGuid Guid;
        public string Name;
        public Model Model;
        /// <summary>
        /// Each child is itself a SpatialLocation, so locations form a tree.
        /// </summary>
        public List<SpatialLocation> Children;
        public double SectionHeight;
    }
}
