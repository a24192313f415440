/*
 * Pairs an identifier with a 3D extent as an immutable value for spatial tree entries.
 */
using Teltazo.SolidsSharp.Core;

namespace Obtevia
{
    public struct SpatialTreeElement
    {
        public SpatialTreeElement(QGuid guid, IwExtent3d extent)
        {
            Guid = guid;
            Extent = extent;
        }
        public readonly QGuid Guid;
        public readonly IwExtent3d Extent;
    }
}
