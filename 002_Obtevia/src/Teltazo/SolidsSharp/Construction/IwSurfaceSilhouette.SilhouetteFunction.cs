using System;
using Obtevia.Utils;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Construction
{
    public partial class IwSurfaceSilhouette
    {
        /// <summary>Sine of the largest angle between the view and the tangent plane on the curve.</summary>
        private const double SilhouetteSineTolerance = 1.0e-6;

        /// <summary>
        /// The silhouette function at the UV point and its UV gradient, from the surface
        /// derivatives up to second order: f = (Su x Sv)·V for a parallel view V, f = (Su x Sv)·(S - E)
        /// seen from the eye E (the terms (Su x Sv)·Su and ·Sv vanish in the gradient); and the
        /// scale |Su x Sv| |V or S - E| that makes f a sine.
        /// </summary>
        private void SilhouetteFunction(IwVector2d vUV, Span<IwVector3d> aDerivs, out double rdF, out IwVector2d rvGradient, out double rdScale)
        {
            aDerivs.Clear();
            var ders = new Span2d<IwVector3d>(aDerivs, 3, 3);
            m_cpSurface.Evaluate(vUV, 2, 2, true, true, true, ders);
            IwVector3d su = ders[1, 0], sv = ders[0, 1];
            IwVector3d n = su.CrossProduct(sv);
            IwVector3d d = m_bPerspective ? ders[0, 0] - m_vEye : m_vEye;
            IwVector3d nu = ders[2, 0].CrossProduct(sv) + su.CrossProduct(ders[1, 1]);
            IwVector3d nv = ders[1, 1].CrossProduct(sv) + su.CrossProduct(ders[0, 2]);
            rdF = n.Dot(d);
            rvGradient = new IwVector2d(nu.Dot(d), nv.Dot(d));
            rdScale = n.Length() * d.Length();
        }

        /// <summary>
        /// Whether the view direction lies in the tangent plane at the UV point (the sine of their
        /// angle within a millionth), after moving the point onto the curve along the gradient of
        /// the silhouette function when bRefinePoint.
        /// </summary>
        public override bool DoesPointLieOnCurve(IwVector2d rUV, bool bRefinePoint)
        {
            Span<IwVector3d> aDerivs = stackalloc IwVector3d[9];
            IwVector2d vUV = rUV;
            if (bRefinePoint)
            {
                for (int i = 0; i < 20; i++)
                {
                    SilhouetteFunction(vUV, aDerivs, out double dF, out IwVector2d vGradient, out _);
                    double dGradient2 = vGradient.x * vGradient.x + vGradient.y * vGradient.y;
                    if (!(dGradient2 > 0.0))
                    {
                        break;
                    }
                    IwVector2d vStep = vGradient * (-dF / dGradient2);
                    vUV = m_vUVDomain.ClampPoint2d(vUV + vStep);
                    if (vStep.Length() < 1.0e-14 * (1.0 + vUV.Length()))
                    {
                        break;
                    }
                }
            }
            SilhouetteFunction(vUV, aDerivs, out double dValue, out _, out double dScale);
            return dScale > 0.0 ? Math.Abs(dValue) <= SilhouetteSineTolerance * dScale : Math.Abs(dValue) <= SilhouetteSineTolerance;
        }

        /// <summary>
        /// The silhouette point near the guess: Newton on f = 0 together with staying on the line
        /// through the guess across the current UV tangent, within the domain. Found when it
        /// converges onto the curve.
        /// </summary>
        public override void LocalPointSolve(IwTracePnt crCurrPnt, IwVector2d crGuessUV, IwTracePnt crNextPnt, out bool rbFoundAnswer, ref IwVector2d rUVFound)
        {
            rbFoundAnswer = false;
            Span<IwVector3d> aDerivs = stackalloc IwVector3d[9];
            IwVector2d vTangent = crCurrPnt.m_vUVCurvePV[1];
            bool bConstrained = vTangent.Length() > 0.0;
            IwVector2d vUV = crGuessUV;
            for (int i = 0; i < 30; i++)
            {
                SilhouetteFunction(vUV, aDerivs, out double dF, out IwVector2d vGradient, out double dScale);
                double dConstraint = bConstrained ? (vUV - crGuessUV).Dot(vTangent) : 0.0;
                IwVector2d vStep;
                if (bConstrained)
                {
                    // Rows: gradient of f, and the tangent (the constraint's gradient).
                    double a = vGradient.x, b = vGradient.y, c = vTangent.x, d = vTangent.y;
                    double det = a * d - b * c;
                    if (Math.Abs(det) < 1.0e-300)
                    {
                        return;
                    }
                    vStep = new IwVector2d((-dF * d + dConstraint * b) / det, (dF * c - dConstraint * a) / det);
                }
                else
                {
                    double dGradient2 = vGradient.x * vGradient.x + vGradient.y * vGradient.y;
                    if (!(dGradient2 > 0.0))
                    {
                        return;
                    }
                    vStep = vGradient * (-dF / dGradient2);
                }
                vUV = m_vUVDomain.ClampPoint2d(vUV + vStep);
                bool bSmall = vStep.Length() < 1.0e-13 * (1.0 + vUV.Length());
                if (bSmall || (dScale > 0.0 && Math.Abs(dF) <= 1.0e-3 * SilhouetteSineTolerance * dScale))
                {
                    break;
                }
            }
            if (DoesPointLieOnCurve(vUV, false))
            {
                rbFoundAnswer = true;
                rUVFound = vUV;
            }
        }

        /// <summary>
        /// The trace point at the UV point: the surface point and derivatives, the unit UV tangent
        /// across the gradient of the silhouette function (following the previous point, or the
        /// trace direction), and the 3D tangent Su du + Sv dv. A vanishing gradient is a
        /// singularity of the silhouette. Returns 0 on success.
        /// </summary>
        public override int ComputePointValues(IwVector2d crUV, IwTracePnt rCurrPnt, IwTracePnt pPrevPnt, double? pdStepSize)
        {
            Span<IwVector3d> aDerivs = stackalloc IwVector3d[9];
            SilhouetteFunction(crUV, aDerivs, out _, out IwVector2d vGradient, out _);
            var ders = new Span2d<IwVector3d>(aDerivs, 3, 3);
            for (int a = 0; a < 3; a++)
            {
                for (int b = 0; b < 3; b++)
                {
                    rCurrPnt.m_vSurfacePV[a, b] = a + b <= 2 ? ders[a, b] : IwVector3d.Zero;
                }
            }
            rCurrPnt.m_vUVCurvePV[0] = crUV;
            rCurrPnt.m_v3DCurvePV[0] = ders[0, 0];
            double dGradient = vGradient.Length();
            if (!(dGradient > 0.0))
            {
                rCurrPnt.m_ePointType = IwTracePointType.IW_TP_SINGULARITY;
                rCurrPnt.m_vUVCurvePV[1] = IwVector2d.Zero;
                rCurrPnt.m_v3DCurvePV[1] = IwVector3d.Zero;
                return 0;
            }
            IwVector2d vTangent = new IwVector2d(-vGradient.y / dGradient, vGradient.x / dGradient);
            if (pPrevPnt != null)
            {
                if (vTangent.Dot(pPrevPnt.m_vUVCurvePV[1]) < 0.0)
                {
                    vTangent = -vTangent;
                }
            }
            else if (m_dCurveTraceDirection < 0.0)
            {
                vTangent = -vTangent;
            }
            rCurrPnt.m_vUVCurvePV[1] = vTangent;
            rCurrPnt.m_v3DCurvePV[1] = ders[1, 0] * vTangent.x + ders[0, 1] * vTangent.y;
            rCurrPnt.m_v3DCurvePV[2] = ders[2, 0] * (vTangent.x * vTangent.x) + ders[1, 1] * (2.0 * vTangent.x * vTangent.y)
                + ders[0, 2] * (vTangent.y * vTangent.y);
            return 0;
        }
    }
}
