using System;
using Obtevia.Utils;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Construction
{
    public partial class IwSurfaceDropCurve
    {
        /// <summary>
        /// The trace point at the UV point: the surface point and derivatives, and, at the dropped
        /// curve's parameter (m_dCurveParameter), the curve's derivative carried onto the surface:
        /// its UV image (the UV vector whose surface derivatives come nearest to it) and the 3D
        /// tangent Su du + Sv dv, both with respect to the curve parameter. Returns 0.
        /// </summary>
        public override int ComputePointValues(IwVector2d crUV, IwTracePnt rCurrPnt, IwTracePnt pPrevPnt, double? pdStepSize)
        {
            Span<IwVector3d> aBuffer = stackalloc IwVector3d[9];
            var ders = new Span2d<IwVector3d>(aBuffer, 3, 3);
            m_cpSurface.Evaluate(crUV, 2, 2, true, true, true, ders);
            for (int a = 0; a < 3; a++)
            {
                for (int b = 0; b < 3; b++)
                {
                    rCurrPnt.m_vSurfacePV[a, b] = a + b <= 2 ? ders[a, b] : IwVector3d.Zero;
                }
            }
            Span<IwVector3d> aCurve = stackalloc IwVector3d[3];
            m_crCurveToDrop.Evaluate(rCurrPnt.m_dCurveParameter, 2, aCurve);
            IwVector2d vUVTangent = default;
            IwSurface.iwsurf_DropVector(ders[1, 0], ders[0, 1], aCurve[1], ref vUVTangent);
            rCurrPnt.m_vUVCurvePV[0] = crUV;
            rCurrPnt.m_vUVCurvePV[1] = vUVTangent;
            rCurrPnt.m_v3DCurvePV[0] = ders[0, 0];
            rCurrPnt.m_v3DCurvePV[1] = ders[1, 0] * vUVTangent.x + ders[0, 1] * vUVTangent.y;
            rCurrPnt.m_v3DCurvePV[2] = aCurve[2];
            rCurrPnt.m_dDeviation = Math.Max(rCurrPnt.m_dDeviation, ders[0, 0].DistanceBetween(aCurve[0]));
            if (vUVTangent.Length() <= 0.0)
            {
                rCurrPnt.m_ePointType = IwTracePointType.IW_TP_SINGULARITY;
            }
            return 0;
        }

        /// <summary>
        /// Whether the surface point at the UV point (inside the domain) is the curve point's
        /// foot: the offset to the curve point leaves the surface normal by no more than the
        /// tolerance (a curve off the surface drops normally). The distance is the deviation.
        /// </summary>
        private static void my_test_point(IwSurface pSurface, IwExtent2d sDomain, IwVector2d vUV, IwVector3d vCurvePoint, double dTolerance,
            out bool rbOk, out double rdDeviation)
        {
            pSurface.EvaluateNormal(vUV, true, true, out IwVector3d vSurfacePoint, out IwVector3d vNormal);
            IwVector3d vOffset = vCurvePoint - vSurfacePoint;
            rdDeviation = vOffset.Length();
            rbOk = sDomain.ContainsPoint2d(in vUV, 1.0e-10 * (1.0 + sDomain.DiagonalVector.Length())) && (vOffset - vOffset.Dot(vNormal) * vNormal).Length() <= dTolerance;
        }
    }
}
