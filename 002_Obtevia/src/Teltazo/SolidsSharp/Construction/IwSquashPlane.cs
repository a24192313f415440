/*
 * Plain record of a squash plane: an axis placement plus an offset, a radius and an integer type
 * code, set by the constructor into public fields that callers can still overwrite.
 */
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Construction
{
    public class IwSquashPlane
    {
        public IwAxis2Placement m_vSquashPlane;
        public double m_dOffset;
        public double m_dRadius;
        public int m_lSquashType;

        public IwSquashPlane(IwAxis2Placement crSquashPlane, double dOffset, double dRadius, int lSquashType)
        {
            m_vSquashPlane = crSquashPlane;
            m_dOffset = dOffset;
            m_dRadius = dRadius;
            m_lSquashType = lSquashType;
        }

    }
}
