using System;
using System.Collections.Generic;
using Obtevia;
using Obtevia.Utils;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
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
        /// The spans and start points of the drop: the curve's knots inside the interval, with
        /// its ends, are the step spans (m_pCurveKnotVector) and the ends of the traces
        /// (m_pCurveBreaks). Each span is traced from its first point that drops onto the surface
        /// within the tolerance inside the UV domain: its start, or, when the span begins off the
        /// surface or outside the domain, the point where it first comes onto it (16 samples,
        /// then bisection).
        /// </summary>
        public override void FindBoundaryStartPoints(List<IwCurve> r3DCurves, List<IwCurve> rSurfaceUVCurves, List<double> rDeviations)
        {
            var knots = new List<double>();
            m_crCurveToDrop.GetKnots(knots, null);
            my_add_break(m_pCurveKnotVector, m_vInterval.Min);
            my_add_break(m_pCurveKnotVector, m_vInterval.Max);
            foreach (double knot in knots)
                if (knot > m_vInterval.Min && knot < m_vInterval.Max)
                    my_add_break(m_pCurveKnotVector, knot);
            m_pCurveBreaks.AddRange(m_pCurveKnotVector);
            const int samples = 16;
            for (int i = 0; i + 1 < m_pCurveBreaks.Count; i++)
            {
                double t0 = m_pCurveBreaks[i], dStep = (m_pCurveBreaks[i + 1] - t0) / samples;
                for (int k = 0; k <= samples; k++)
                {
                    double t = t0 + k * dStep;
                    if (!my_drop_point(t, out IwVector2d vUV))
                        continue;
                    double dOff = t - dStep;
                    for (int j = 0; k > 0 && j < 50; j++)
                    {
                        double dMid = 0.5 * (dOff + t);
                        if (my_drop_point(dMid, out IwVector2d vMidUV))
                            (t, vUV) = (dMid, vMidUV);
                        else
                            dOff = dMid;
                    }
                    var pStart = new IwTracePnt { m_ePointType = IwTracePointType.IW_TP_NORMAL, m_dCurveParameter = t };
                    ComputePointValues(vUV, pStart, null, null);
                    AddStartPoint(pStart);
                    break;
                }
            }
        }

        /// <summary>Whether the curve point at t drops onto the surface within the tolerance
        /// inside the UV domain, and where.</summary>
        private bool my_drop_point(double t, out IwVector2d rUV)
        {
            m_crCurveToDrop.EvaluatePoint(t, out IwVector3d vPoint);
            using var checkout = ObjectPool.CheckoutList(4, out List<IwSolution> solutions);
            m_cpSurface.GlobalPointSolve(m_vUVDomain, IwSolverOperationType.Minimize, vPoint, m_d3DApproximationTol, null, IwSolutionRequestedType.Single, solutions);
            rUV = solutions.Count > 0 ? new IwVector2d(solutions[0].m_vStart[0], solutions[0].m_vStart[1]) : default;
            return solutions.Count > 0 && solutions[0].m_vStart.m_dSolutionValue <= m_d3DApproximationTol;
        }

        /// <summary>
        /// Whether the surface point at the UV point (inside the domain) lies within the
        /// tolerance of the curve point; the distance is the deviation.
        /// </summary>
        private static void my_test_point(IwSurface pSurface, IwExtent2d sDomain, IwVector2d vUV, IwVector3d vCurvePoint, double dTolerance,
            out bool rbOk, out double rdDeviation)
        {
            rdDeviation = pSurface.EvaluatePoint(vUV).DistanceBetween(vCurvePoint);
            rbOk = sDomain.ContainsPoint2d(in vUV, 1.0e-10 * (1.0 + sDomain.DiagonalVector.Length())) && rdDeviation <= dTolerance;
        }
    }
}
