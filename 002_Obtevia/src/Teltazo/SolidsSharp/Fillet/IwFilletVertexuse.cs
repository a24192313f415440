/*
 * Extends a vertex use with fillet data: a 2D point and an intersection record, which the property
 * setter can replace as a whole. The constructor presets the record's curve parameter slots, and
 * SetProperty attaches the vertex use to an edge use.
 */
using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Fillet
{
    public class IwFilletVertexuse : IwVertexuse
    {
        IwVector2d m_pointInUV;
        IwTsectPnt m_intersectionPoint = new IwTsectPnt();

        public IwFilletVertexuse()
        {
            for (int ii = 0; ii < 2; ++ii)
            {
                for (int jj = 0; jj < 2; ++jj)
                {
                    // Each of the four slots in the 2-by-2 array gets its own vector, so no slot
                    // is null until the record is replaced.
                    m_intersectionPoint.m_vUVCurvePV[ii, jj] = new IwVector2d(-1.7976931348623158e+307, -1.7976931348623158e+307);
                }
            }
        }
        public IwTsectPnt IntersectionPoint
        {
            set { m_intersectionPoint = value; }
            get { return m_intersectionPoint; }
        }

        public IwVector2d PointInUV
        {
            set { m_pointInUV = value; }
            get { return m_pointInUV; }
        }

        public void SetProperty(IwEdgeuse pEU)
        {
            // The type tag and the owner reference are set together, so both name the same edge
            // use.
            m_tVertexuseType = Core.IwTopologyType.IwEdgeuse;
            m_pSorLUorEU = pEU;
        }
    }
}
