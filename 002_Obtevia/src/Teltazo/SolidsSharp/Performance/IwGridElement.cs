/*
 * Stores one untyped element with a bounding sphere, box, integer mark and node index; Init, which
 * the constructor calls, resets the mark, sphere and index but leaves the box and element
 * untouched.
 */
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Performance
{
    public class IwGridElement
    {
        public int m_lMark;
        public IwVector3d m_sSphereCenter;
        public double m_dSphereRadius;
        public IwExtent3d m_sBBox;
        public object m_pElement;
        public int m_nodeIndex;
        public IwGridElement() { Init(); }
        public void Init()
        {
            // Starts at -1, which lies below any zero-based index.
            m_nodeIndex = -1;
            m_lMark = 0;
            m_sSphereCenter = new IwVector3d(0.0, 0.0, 0.0);
            m_dSphereRadius = 0.0;
        }
        public object GetElement()
        {
            return m_pElement;
        }
    }
}
