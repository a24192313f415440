/*
 * Adds a tangent direction type and start and end tangent vectors to a curve on a surface. It
 * stores the vectors as given.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Construction
{
    public partial class IwTangentField : IwCrvOnSurf
    {
        private IwTangentDirType m_tangentFieldType;
        private IwVector3d m_vStartTangent;
        private IwVector3d m_vEndTangent;
        /// <summary>
        /// Passes 0 as the base constructor's fourth argument; cpUVDomain may be null.
        /// </summary>
        public IwTangentField(IwCurve crUVCurve, IwSurface crSurface, IwTangentDirType tangentFieldType, IwVector3d vStartTangent, IwVector3d vEndTangent, IwExtent2d? cpUVDomain)
            : base(crUVCurve, crSurface, cpUVDomain, 0)
        {
            m_tangentFieldType = tangentFieldType;
            m_vStartTangent = vStartTangent;
            m_vEndTangent = vEndTangent;
        }
    }
}
