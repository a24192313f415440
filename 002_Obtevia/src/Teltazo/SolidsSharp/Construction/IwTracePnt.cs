/*
 * Record for one traced point, kept as a list node: curve parameter, 3D and UV curve values,
 * surface values, deviation, point type and free user fields.
 */
using Teltazo.SolidsSharp.Construction;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Construction
{
    public class IwTracePnt : IwTListNode
    {
        public double m_dCurveParameter;

        public IwVector3d[] m_v3DCurvePV = new IwVector3d[3];

        public IwVector2d[] m_vUVCurvePV = new IwVector2d[3];

        public IwVector3d[,] m_vSurfacePV = new IwVector3d[3, 3];

        public double m_dDeviation;

        public IwTracePointType m_ePointType;

        public int m_lUserLong;

        public double m_dUserDouble1;

        public double m_dUserDouble2;
    }
}
