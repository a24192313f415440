/*
 * Finds silhouette solutions on surface boundary curves for its tracer base. In a parallel view
 * the eye is kept as a unit direction. In a perspective view the eye is kept as a point, and each
 * boundary curve is analysed with the matching silhouette property.
 */
using System.Collections.Generic;

using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Construction
{
    public partial class IwSurfaceSilhouette : IwSurfaceTracer
    {
        private bool m_bPerspective;
        private IwVector3d m_vEye;

        public IwSurfaceSilhouette(IwSurface cpSurface, IwExtent2d crUVDomain, bool bPerspective, IwVector3d crEye) : base(cpSurface, crUVDomain)
        {
            m_bPerspective = bPerspective;
            m_vEye = crEye;
            // Parallel mode treats the eye as a view direction, so it is unitized; perspective
            // mode keeps the position as given.
            if (!bPerspective)
            {
                IwAssert.IsTrue(m_vEye.LengthSquared() > 1e-20); // set eye point before calling this
                m_vEye.Unitize();
            }
        }

        public override void FindSolutionsOnBoundaryCurve(IwCurve crBoundaryCurve, IwExtent1d crInterval, int lSide, IwSrfParamType eSurfParam, List<IwSolution> rSolutions)
        {
            IwCurvePropertyType eAnalysisType = IwCurvePropertyType.SilhouetteVector;

            // Perspective needs the eye position rather than a direction, so the point-based
            // property is chosen.
            if (m_bPerspective)
            {
                eAnalysisType = IwCurvePropertyType.SilhouettePoint;
            }

            crBoundaryCurve.GlobalPropertyAnalysis(crInterval, eAnalysisType, 0.0, m_vEye, m_d3DApproximationTol, rSolutions);
        }

    }
}
