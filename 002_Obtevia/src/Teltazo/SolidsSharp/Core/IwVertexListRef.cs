using Teltazo.SolidsSharp.Brep;

namespace Teltazo.SolidsSharp.Core
{
    /// <summary>
    /// A link of the per-node vertexuse lists of a trimmed surface cache: the vertexuse, its
    /// point and tolerance in the surface's parameter space, and the index of the next link (-1
    /// ends the list).
    /// </summary>
    public struct IwVertexListRef
    {
        public IwVertexuse m_pVU;
        public IwVector2d m_vUVPoint;
        public IwVector2d m_vUVTol;
        public int m_lNext;
    }
}
