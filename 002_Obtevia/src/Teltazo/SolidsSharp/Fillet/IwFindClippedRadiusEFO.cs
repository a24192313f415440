/*
 * Supplies a function of radius for a one-variable root solve. For a trial radius, it offsets both
 * surfaces of an IwConstantDistanceFS by that radius times their orientation signs, then
 * intersects an iso curve of one offset surface with the other. It returns how far the matching
 * base-surface points are from the target distance. The last intersection parameter and
 * other-surface UV are kept between calls as the next starting guesses. The derivative comes from
 * a forward difference.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Performance;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Fillet
{
    public class IwFindClippedRadiusEFO : IwEvalFunctionObject
    {
        private IwOffsetSurface m_pSurface;

        private IwOffsetSurface m_pOtherSurface;

        private IwSrfParamType m_eSurfParam;

        private double m_dOrientation;

        private double m_dOtherOrientation;

        private IwExtent2d m_OtherDomain;

        private double m_dIsoParam;

        private double m_dGuessT;

        private double m_dApproximationTol;

        public IwVector2d m_rUV;

        public IwVector2d m_rOtherUV;

        public double m_dTargetDistance;

        /// <summary>
        /// pFS must be an IwConstantDistanceFS, or the cast throws InvalidCastException. lSurfIndex
        /// selects the surface that carries the iso curve and 1 - lSurfIndex selects the other, so
        /// sUVDomains and sUV need entries at 0 and 1.
        /// </summary>
        public IwFindClippedRadiusEFO(IwFilletSolver pFS, int lSurfIndex, IwExtent2d[] sUVDomains, IwSrfParamType eSurfParam, double dIsoParam, IwVector2d[] sUV)
        {
            m_eSurfParam = eSurfParam;
            m_dIsoParam = dIsoParam;
            m_rUV = sUV[lSurfIndex];
            m_rOtherUV = sUV[1 - lSurfIndex];
            IwConstantDistanceFS iwConstantDistanceFS = (IwConstantDistanceFS)pFS;
            m_pSurface = iwConstantDistanceFS.GetSurface(lSurfIndex);
            m_pOtherSurface = iwConstantDistanceFS.GetSurface(1 - lSurfIndex);
            m_dOrientation = iwConstantDistanceFS.GetOrientation(lSurfIndex);
            m_dOtherOrientation = iwConstantDistanceFS.GetOrientation(1 - lSurfIndex);
            m_OtherDomain = sUVDomains[1 - lSurfIndex];
            m_dTargetDistance = iwConstantDistanceFS.Distance;
            m_dApproximationTol = iwConstantDistanceFS.ApproximationTol;
            // The first intersection guess along the iso curve starts from the free parameter of
            // this surface's UV, the one not held fixed.
            m_dGuessT = (eSurfParam == IwSrfParamType.UDirection) ? sUV[lSurfIndex].y : sUV[lSurfIndex].x;
        }

        /// <summary>
        /// On return, both offset surfaces are left at dRadius + 1e-5 times their orientations, not
        /// at dRadius. m_rUV and m_rOtherUV hold the points found for dRadius itself.
        /// </summary>
        public override IwStatus Evaluate(double dRadius, out double rdFOfT, out double rdFPrimeOfT, out bool rbFoundAnswer)
        {
            rbFoundAnswer = false;
            m_pSurface.SetOffsetDistance(dRadius * m_dOrientation);
            m_pOtherSurface.SetOffsetDistance(dRadius * m_dOtherOrientation);
            IwSurface baseSurface = m_pSurface.BaseSurface;
            IwSurface baseSurface2 = m_pOtherSurface.BaseSurface;
            IwIsoCurve pCurve = new IwIsoCurve(m_pSurface, m_eSurfParam, m_dIsoParam, true);
            IwVector2d pvOtherUV = default(IwVector2d);
            m_pOtherSurface.LocalCurveIntersect(m_OtherDomain, pCurve, pCurve.NaturalInterval, m_dApproximationTol, m_rOtherUV, m_dGuessT, out var pbSolutionFound, ref pvOtherUV, out var rdAProp, out var rdBProp);
            if (!pbSolutionFound)
            {
                IwAssert.Fails();
            }
            m_rOtherUV = pvOtherUV;
            m_dGuessT = rdAProp;
            // The iso parameter fixes u for UDirection and v otherwise, and the intersection
            // parameter fills the other coordinate.
            if (m_eSurfParam == IwSrfParamType.UDirection)
            {
                m_rUV.x = m_dIsoParam;
                m_rUV.y = m_dGuessT;
            }
            else
            {
                m_rUV.x = m_dGuessT;
                m_rUV.y = m_dIsoParam;
            }
            // The distance is measured between base-surface points at the UVs found on the offset
            // surfaces.
            baseSurface.EvaluatePoint(m_rUV, out var rvPoint);
            baseSurface2.EvaluatePoint(m_rOtherUV, out var rvPoint2);
            double num = rvPoint.DistanceBetween(rvPoint2);
            rdFOfT = num - m_dTargetDistance;
            if (System.Math.Abs(rdFOfT) < 1E-10)
            {
                rbFoundAnswer = true;
            }
            // This is a forward difference with a step of 1e-5: if f is 0.2 at dRadius and 0.20002
            // after the step, rdFPrimeOfT is 2. The stepped intersection starts from the updated
            // guesses but does not store its own result.
            double num2 = 1E-05;
            dRadius += num2;
            m_pSurface.SetOffsetDistance(dRadius * m_dOrientation);
            m_pOtherSurface.SetOffsetDistance(dRadius * m_dOtherOrientation);
            m_pOtherSurface.LocalCurveIntersect(m_OtherDomain, pCurve, pCurve.NaturalInterval, m_dApproximationTol, m_rOtherUV, m_dGuessT, out pbSolutionFound, ref pvOtherUV, out rdAProp, out rdBProp);
            if (!pbSolutionFound)
            {
                IwAssert.Fails();
            }
            IwVector2d rvUV = default(IwVector2d);
            if (m_eSurfParam == IwSrfParamType.UDirection)
            {
                rvUV.x = m_dIsoParam;
                rvUV.y = rdAProp;
            }
            else
            {
                rvUV.x = rdAProp;
                rvUV.y = m_dIsoParam;
            }
            baseSurface.EvaluatePoint(rvUV, out rvPoint);
            baseSurface2.EvaluatePoint(pvOtherUV, out rvPoint2);
            double num3 = rvPoint.DistanceBetween(rvPoint2);
            rdFPrimeOfT = (num3 - m_dTargetDistance - rdFOfT) / num2;
            return IwStatus.Success;
        }
    }
}
