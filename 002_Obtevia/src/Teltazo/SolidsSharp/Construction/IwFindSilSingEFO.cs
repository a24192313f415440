/*
 * Captures the inputs of an evaluation function object over a surface: a UV start and end point, a
 * zero-Gauss flag, a perspective flag and an eye vector. The constructor stores all of them in
 * private fields.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Performance;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Construction
{
    public partial class IwFindSilSingEFO : IwEvalFunctionObject
    {
        private IwSurface m_crSurface;
        private IwVector2d m_crUVStart;
        private IwVector2d m_crUVEnd;
        private bool m_bZeroGauss;
        private bool m_bPerspective;
        private IwVector3d m_crEye;

        public IwFindSilSingEFO(IwSurface crSurface,
            IwVector2d crUVStart, IwVector2d crUVEnd, bool bZeroGauss, bool bPerspective, IwVector3d crEye)
        {
            m_crSurface = crSurface;
            m_crUVStart = crUVStart;
            m_crUVEnd = crUVEnd;
            m_bZeroGauss = bZeroGauss;
            m_bPerspective = bPerspective;
            m_crEye = crEye;

        }
    }
}
