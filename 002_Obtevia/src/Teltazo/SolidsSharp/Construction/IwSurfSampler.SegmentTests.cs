using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Construction
{
    public abstract partial class IwSurfSampler
    {
        /// <summary>
        /// Compares the cubic Hermite curve through two samples along the segment direction
        /// (their points and derivatives in that direction, derivatives taken with respect to the
        /// segment's UV parameter) with the surface at the test fractions of the segment: the
        /// largest distance, and the largest angle (degrees) between the Hermite derivative and
        /// the surface's derivative in that direction. False for a segment of no parameter length.
        /// </summary>
        protected static bool MeasureHermiteSegment(IwSrfParamType eIsolineType, in IwSurfacePointData sP1, in IwSurfacePointData sP2,
            IwSurface pSurface, List<double> aTestParams, out double rdMaxDistance, out double rdMaxAngleDeg)
        {
            rdMaxDistance = 0.0;
            rdMaxAngleDeg = 0.0;
            IwVector2d vDelta = sP2.m_vUV - sP1.m_vUV;
            double dSpan = eIsolineType == IwSrfParamType.UDirection ? vDelta.x : vDelta.y;
            if (Math.Abs(dSpan) <= 0.0)
            {
                return false;
            }
            IwVector3d vD1 = sP1.GetVectorInDirection(eIsolineType);
            IwVector3d vD2 = sP2.GetVectorInDirection(eIsolineType);
            Span<IwVector3d> aBuffer = stackalloc IwVector3d[4];
            foreach (double s in aTestParams)
            {
                double s2 = s * s, s3 = s2 * s;
                IwVector3d vHermite = sP1.m_vP * (2.0 * s3 - 3.0 * s2 + 1.0) + vD1 * ((s3 - 2.0 * s2 + s) * dSpan)
                    + sP2.m_vP * (-2.0 * s3 + 3.0 * s2) + vD2 * ((s3 - s2) * dSpan);
                IwVector3d vHermiteDerivative = (sP1.m_vP - sP2.m_vP) * ((6.0 * s2 - 6.0 * s) / dSpan) + vD1 * (3.0 * s2 - 4.0 * s + 1.0)
                    + vD2 * (3.0 * s2 - 2.0 * s);
                IwVector2d vUV = new IwVector2d(sP1.m_vUV.x + s * vDelta.x, sP1.m_vUV.y + s * vDelta.y);
                aBuffer.Clear();
                var aDerivs = new Obtevia.Utils.Span2d<IwVector3d>(aBuffer, 2, 2);
                pSurface.Evaluate(vUV, 1, 1, true, true, false, aDerivs);
                rdMaxDistance = Math.Max(rdMaxDistance, vHermite.DistanceBetween(aDerivs[0, 0]));
                IwVector3d vSurfaceDerivative = eIsolineType == IwSrfParamType.UDirection ? aDerivs[1, 0] : aDerivs[0, 1];
                if (!vSurfaceDerivative.IsZeroVector() && !vHermiteDerivative.IsZeroVector())
                {
                    rdMaxAngleDeg = Math.Max(rdMaxAngleDeg, vSurfaceDerivative.AngleBetweenInDegrees(vHermiteDerivative));
                }
            }
            return true;
        }
    }

    public partial class IwDefSurfSampler
    {
        /// <summary>
        /// The segment passes when the cubic Hermite curve through its two samples stays within
        /// the sampler's tolerance of the surface at the test fractions (a segment of no
        /// parameter length passes, as it cannot be split).
        /// </summary>
        public override void TestSegment(IwSrfParamType eIsolineType, ref IwSurfacePointData sP1, ref IwSurfacePointData sP2,
            IwSurfaceSampleGrid sSampleGrid, int iP1UIndex, int iP1VIndex, List<double> aTestParams, out bool bPassSegment)
        {
            if (!MeasureHermiteSegment(eIsolineType, sP1, sP2, m_rOrigSurface, aTestParams, out double dDistance, out _))
            {
                bPassSegment = true;
                return;
            }
            bPassSegment = dDistance <= m_d3DTolerance;
        }
    }

    public partial class IwBorderAlignSurfSampler
    {
        /// <summary>
        /// Samples the guide surface (the Hermite net through the curve grid) at the normalized UV;
        /// on a border with an offset curve the point is moved onto that curve, in the plane
        /// normal to the border curve there (AlignOffsetToCurve), keeping the guide surface's
        /// derivatives.
        /// </summary>
        public override void EvaluateSample(IwVector2d sNormUV, out IwSurfacePointData sPointData, IwSurfaceSampleGrid sGrid,
            int iUIndex, int iVIndex)
        {
            IwSurface pGuide = GuideSurface;
            IwExtent2d sDomain = pGuide.NaturalUVDomain;
            IwVector2d vUV = sDomain.Evaluate(sNormUV.x, sNormUV.y);
            Span<IwVector3d> aBuffer = stackalloc IwVector3d[4];
            var aDerivs = new Obtevia.Utils.Span2d<IwVector3d>(aBuffer, 2, 2);
            pGuide.Evaluate(vUV, 1, 1, true, true, false, aDerivs);
            sPointData = new IwSurfacePointData
            {
                m_vUV = vUV,
                m_vP = aDerivs[0, 0],
                m_vDU = aDerivs[1, 0],
                m_vDV = aDerivs[0, 1],
                m_vDUV = aDerivs[1, 1],
                m_twistComputed = true,
            };
            const double dBorder = 1.0e-12;
            IwVector3d vPoint = sPointData.m_vP;
            if (sNormUV.x <= dBorder && m_rMinUCurveOffset != null)
            {
                AlignOffsetToCurve(m_sCurvesVDirection[0], m_rMinUCurveOffset, sNormUV.y, ref vPoint);
            }
            else if (sNormUV.x >= 1.0 - dBorder && m_rMaxUCurveOffset != null)
            {
                AlignOffsetToCurve(m_sCurvesVDirection[m_sCurvesVDirection.Count - 1], m_rMaxUCurveOffset, sNormUV.y, ref vPoint);
            }
            else if (sNormUV.y <= dBorder && m_rMinVCurveOffset != null)
            {
                AlignOffsetToCurve(m_sCurvesUDirection[0], m_rMinVCurveOffset, sNormUV.x, ref vPoint);
            }
            else if (sNormUV.y >= 1.0 - dBorder && m_rMaxVCurveOffset != null)
            {
                AlignOffsetToCurve(m_sCurvesUDirection[m_sCurvesUDirection.Count - 1], m_rMaxVCurveOffset, sNormUV.x, ref vPoint);
            }
            sPointData.m_vP = vPoint;
        }

        /// <summary>
        /// The segment passes when the cubic Hermite curve through its two samples stays within a
        /// hundred-thousandth of the curve net's size of the guide surface and its direction within
        /// the boundary angle tolerance of the surface's at the test fractions.
        /// </summary>
        public override void TestSegment(IwSrfParamType eIsolineType, ref IwSurfacePointData sP1, ref IwSurfacePointData sP2,
            IwSurfaceSampleGrid sSampleGrid, int iP1UIndex, int iP1VIndex, List<double> aTestParams, out bool bPassSegment)
        {
            if (!MeasureHermiteSegment(eIsolineType, sP1, sP2, GuideSurface, aTestParams, out double dDistance, out double dAngleDeg))
            {
                bPassSegment = true;
                return;
            }
            ApproxUVSize(out IwVector2d vSize);
            double dTol = 1.0e-5 * Math.Max(vSize.x, vSize.y);
            bPassSegment = dDistance <= dTol && (m_dBoundaryAngleToleranceDeg <= 0.0 || dAngleDeg <= m_dBoundaryAngleToleranceDeg);
        }
    }
}
