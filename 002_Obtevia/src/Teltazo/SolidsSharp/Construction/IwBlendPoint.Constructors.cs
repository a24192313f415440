using System;
using System.Collections.Generic;
using Obtevia.Utils;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Construction
{
    public partial class IwBlendPoint
    {
        /// <summary>
        /// A blend point on a surface: the surface point at the UV, and the surface's directional
        /// derivatives along the UV gradient (the direction across the section, in parameter
        /// space) up to the continuity (first to third), the k-th scaled by the tangent scale to
        /// the k-th power. The angles turn the tangent as the other constructor's do; the plane
        /// normal is the surface normal there.
        /// </summary>
        public IwBlendPoint(IwSurface pSurface, IwVector2d crUV, IwVector2d crGradient, int lContinuity, double dTangentScale,
            double dAngleFromPlane = 0, double dAngleInPlane = 0)
        {
            m_lContinuity = lContinuity;
            m_dBlendWeight = 1.0;
            m_dAngleFromPlaneDeg = dAngleFromPlane;
            m_dAngleInPlaneDeg = dAngleInPlane;
            int lOrder = Math.Max(1, Math.Min(3, lContinuity));
            Span<IwVector3d> aBuffer = stackalloc IwVector3d[16];
            var aDerivs = new Span2d<IwVector3d>(aBuffer, 4, 4);
            pSurface.Evaluate(crUV, lOrder, lOrder, true, true, true, aDerivs);
            m_vPoint = aDerivs[0, 0];
            IwVector3d vNormal = aDerivs[1, 0].CrossProduct(aDerivs[0, 1]);
            m_vPlaneNormal = vNormal.IsZeroVector() ? IwVector3d.Zero : vNormal.Unit();
            double gu = crGradient.x;
            double gv = crGradient.y;
            double dScale = 1.0;
            for (int k = 1; k <= lOrder && k <= lContinuity; k++)
            {
                // The k-th derivative along (gu, gv): the binomial sum of the mixed partials.
                IwVector3d d = IwVector3d.Zero;
                double dBinomial = 1.0;
                for (int i = 0; i <= k; i++)
                {
                    d = d + aDerivs[k - i, i] * (dBinomial * Math.Pow(gu, k - i) * Math.Pow(gv, i));
                    dBinomial = dBinomial * (k - i) / (i + 1);
                }
                dScale *= dTangentScale;
                m_vDerivs.Add(d * dScale);
            }
        }
    }
}
