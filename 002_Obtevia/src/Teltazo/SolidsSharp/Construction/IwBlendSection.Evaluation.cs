using System;
using System.Collections.Generic;
using Obtevia.Utils;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Construction
{
    /// <summary>
    /// Evaluation of a blend section at a normalized parameter t in [0, 1] (the section's curve
    /// interval mapped onto it, reversed for an opposite section; derivatives are with respect
    /// to t), its cross-boundary data (the direction leaving the section's surface across the
    /// section, perpendicular to the section in the surface's tangent plane, or along the normal
    /// for a normal section) and the constraints the blend's interpolation takes from it.
    /// </summary>
    public partial class IwBlendSection
    {
        /// <summary>
        /// The section's point at t and its first lNumberDerivatives derivatives along the
        /// section (rDerivatives[k] is the (k+1)-th); with pOptCrossDerivatives the cross-
        /// boundary first and second derivatives of the surface there (see CrossDerivatives).
        /// A section given only by a UV curve is lifted onto its surface once.
        /// </summary>
        public void Evaluate(double dNormalizedParameter, int lNumberDerivatives, out IwVector3d rPoint, List<IwVector3d> rDerivatives,
            List<IwVector3d>? pOptCrossDerivatives)
        {
            IwBSplineCurve pCurve = Curve3DOrLifted();
            double dSign = m_eOrientation == IwOrientationType.OppositeOrientation ? -1.0 : 1.0;
            double t = dSign < 0.0 ? 1.0 - dNormalizedParameter : dNormalizedParameter;
            IwExtent1d vInterval = pCurve.NaturalInterval;
            Span<IwVector3d> aDerivs = stackalloc IwVector3d[lNumberDerivatives + 1];
            pCurve.Evaluate(vInterval.Evaluate(t), lNumberDerivatives, true, aDerivs);
            rPoint = aDerivs[0];
            if (rDerivatives != null)
            {
                rDerivatives.Clear();
                double dScale = 1.0;
                for (int k = 1; k <= lNumberDerivatives; k++)
                {
                    dScale *= dSign * vInterval.Length;
                    rDerivatives.Add(aDerivs[k] * dScale);
                }
            }
            if (pOptCrossDerivatives != null)
            {
                CrossDerivatives(dNormalizedParameter, pOptCrossDerivatives);
            }
        }

        /// <summary>
        /// The UV curve's point at t (u, v, 0) and its first derivatives with respect to t.
        /// </summary>
        public void EvaluateUV(double dNormalizedParameter, int lNumberDerivatives, out IwVector3d rUVPoint, List<IwVector3d> rDerivatives)
        {
            double dSign = m_eOrientation == IwOrientationType.OppositeOrientation ? -1.0 : 1.0;
            double t = dSign < 0.0 ? 1.0 - dNormalizedParameter : dNormalizedParameter;
            IwExtent1d vInterval = m_pUVCurve.NaturalInterval;
            Span<IwVector3d> aDerivs = stackalloc IwVector3d[lNumberDerivatives + 1];
            m_pUVCurve.Evaluate(vInterval.Evaluate(t), lNumberDerivatives, true, aDerivs);
            rUVPoint = aDerivs[0];
            rDerivatives.Clear();
            double dScale = 1.0;
            for (int k = 1; k <= lNumberDerivatives; k++)
            {
                dScale *= dSign * vInterval.Length;
                rDerivatives.Add(aDerivs[k] * dScale);
            }
        }

        /// <summary>
        /// The 3D curve of the section, lifted from the UV curve on the surface the first time it
        /// is needed when the section has none.
        /// </summary>
        private IwBSplineCurve Curve3DOrLifted()
        {
            if (m_p3DCurve == null && m_pUVCurve != null && m_pSurface != null)
            {
                m_pSurface.LiftCurve(m_pSurface.NaturalUVDomain, m_pUVCurve, m_pUVCurve.NaturalInterval, 1.0e-7, out _,
                    out IwCurve pLifted, false);
                m_p3DCurve = pLifted as IwBSplineCurve ?? pLifted?.GetNURBS(false);
            }
            IwAssert.NotNull(m_p3DCurve);
            return m_p3DCurve;
        }

        /// <summary>
        /// The section's UV on its surface at t: from the UV curve, or by dropping the point.
        /// </summary>
        private IwVector2d SurfaceUV(double dNormalizedParameter, in IwVector3d crPoint)
        {
            if (m_pUVCurve != null)
            {
                EvaluateUV(dNormalizedParameter, 0, out IwVector3d vUV, new List<IwVector3d>());
                return new IwVector2d(vUV.x, vUV.y);
            }
            return m_pSurface.DropPoint(crPoint) ?? m_pSurface.NaturalUVDomain.Mid;
        }

        /// <summary>
        /// The surface's cross-boundary derivatives at t: [0] the unit direction across the
        /// section in the surface's tangent plane (normal x section tangent, flipped with the
        /// flip flag; the surface normal for a normal section) scaled by the tangent scale and
        /// the section's speed, [1] the surface's second derivative along that direction. Empty
        /// without a surface.
        /// </summary>
        public void CrossDerivatives(double dNormalizedParameter, List<IwVector3d> rCrossDerivatives)
        {
            rCrossDerivatives.Clear();
            if (m_pSurface == null)
            {
                return;
            }
            var along = new List<IwVector3d>(1);
            Evaluate(dNormalizedParameter, 1, out IwVector3d vPoint, along, null);
            IwVector2d uv = SurfaceUV(dNormalizedParameter, vPoint);
            Span<IwVector3d> aBuffer = stackalloc IwVector3d[9];
            var aDerivs = new Span2d<IwVector3d>(aBuffer, 3, 3);
            m_pSurface.Evaluate(uv, 2, 2, true, true, true, aDerivs);
            IwVector3d su = aDerivs[1, 0];
            IwVector3d sv = aDerivs[0, 1];
            IwVector3d vNormal = su.CrossProduct(sv);
            if (vNormal.IsZeroVector())
            {
                return;
            }
            vNormal = vNormal.Unit();
            double dSpeed = along[0].Length();
            IwVector3d vDirection = m_bSurfaceIsNormalSection ? vNormal : vNormal.CrossProduct(along[0]);
            if (vDirection.IsZeroVector())
            {
                return;
            }
            vDirection = vDirection.Unit();
            if (m_bFlipSurfaceTangentDirection)
            {
                vDirection = -vDirection;
            }
            double dLength = m_dTangentScale * (dSpeed > 0.0 ? dSpeed : 1.0);
            rCrossDerivatives.Add(vDirection * dLength);
            // The UV direction of the cross tangent gives the surface's curvature along it.
            IwVector2d w = default;
            IwSurface.iwsurf_DropVector(su, sv, vDirection * dLength, ref w);
            rCrossDerivatives.Add(aDerivs[2, 0] * (w.x * w.x) + aDerivs[1, 1] * (2.0 * w.x * w.y) + aDerivs[0, 2] * (w.y * w.y));
        }

        /// <summary>
        /// Expresses the vectors in the section's local frame at t: tangent T (unit along the
        /// section), N (the surface normal, or the curve's turning direction without a surface,
        /// made perpendicular to T) and B = T x N; each result holds the (T, N, B) components.
        /// </summary>
        public void ComputeLocalFrameVectors(double dNormalizedParameter, int lNumDerivs, List<IwVector3d> crVectors,
            List<IwVector3d> rInFrame)
        {
            LocalFrame(dNormalizedParameter, out IwVector3d vT, out IwVector3d vN, out IwVector3d vB);
            for (int i = 0; i < lNumDerivs && i < crVectors.Count; i++)
            {
                IwVector3d v = crVectors[i];
                rInFrame[i] = new IwVector3d(v.Dot(vT), v.Dot(vN), v.Dot(vB));
            }
        }

        private void LocalFrame(double dNormalizedParameter, out IwVector3d rT, out IwVector3d rN, out IwVector3d rB)
        {
            var along = new List<IwVector3d>(2);
            Evaluate(dNormalizedParameter, 2, out IwVector3d vPoint, along, null);
            rT = along[0].IsZeroVector() ? IwVector3d.UnitX : along[0].Unit();
            IwVector3d vN = IwVector3d.Zero;
            if (m_pSurface != null)
            {
                m_pSurface.EvaluateNormal(SurfaceUV(dNormalizedParameter, vPoint), true, true, out vN);
            }
            if (vN.IsZeroVector() || vN.IsParallelTo(rT))
            {
                vN = along[1];
            }
            vN = vN - rT * vN.Dot(rT);
            if (vN.IsZeroVector())
            {
                rT.MakeUnitOrthoVectors(null, out _, out vN, out _);
                vN = vN - rT * vN.Dot(rT);
            }
            rN = vN.Unit();
            rB = rT.CrossProduct(rN);
        }

        /// <summary>
        /// Appends the section's constraints on a cross curve of the blend at position dPos along
        /// the section: its point, its cross tangent and, for G2/G3 sections, its higher cross
        /// derivatives (second, then third). The tangent comes from the stored start and end cross
        /// derivatives (blended in the local frame) when bUseCrossCurveDerivs and they are set,
        /// else from the surface (zero-free: the chord to the other section without one). With
        /// another section the tangent is turned towards it, or away from it for the end section
        /// of the cross curve (bIsEndOfCrossCurve).
        /// </summary>
        public void ComputeCrossConstraints(double dPos, bool bUseCrossCurveDerivs, List<IwVector3d> rPoints, List<IwVector3d> rTangents,
            List<IwVector3d> rDerivatives, IwBlendSection? pOptOtherSection, bool bIsEndOfCrossCurve)
        {
            Evaluate(dPos, 0, out IwVector3d vPoint, null, null);
            rPoints.Add(vPoint);

            var cross = new List<IwVector3d>();
            int lNumFrame = Math.Min(m_vStartCrossDerivsInFrame.Count, m_vEndCrossDerivsInFrame.Count);
            if (bUseCrossCurveDerivs && lNumFrame > 0)
            {
                LocalFrame(dPos, out IwVector3d vT, out IwVector3d vN, out IwVector3d vB);
                for (int i = 0; i < lNumFrame; i++)
                {
                    IwVector3d f = m_vStartCrossDerivsInFrame[i] * (1.0 - dPos) + m_vEndCrossDerivsInFrame[i] * dPos;
                    cross.Add(vT * f.x + vN * f.y + vB * f.z);
                }
            }
            else
            {
                CrossDerivatives(dPos, cross);
            }

            IwVector3d vTowards = IwVector3d.Zero;
            if (pOptOtherSection != null)
            {
                pOptOtherSection.Evaluate(dPos, 0, out IwVector3d vOther, null, null);
                vTowards = bIsEndOfCrossCurve ? vPoint - vOther : vOther - vPoint;
            }
            if (cross.Count == 0)
            {
                cross.Add(vTowards.IsZeroVector() ? IwVector3d.UnitZ : vTowards);
            }
            double dSign = !vTowards.IsZeroVector() && cross[0].Dot(vTowards) < 0.0 ? -1.0 : 1.0;
            rTangents.Add(cross[0] * dSign);

            int lHigher = m_eCrossBoundaryType == IwCrossBoundaryType.GeometricContinuity2 ? 1
                : m_eCrossBoundaryType == IwCrossBoundaryType.GeometricContinuity3 ? 2 : 0;
            for (int k = 1; k <= lHigher; k++)
            {
                // Odd derivatives turn with the tangent, even ones do not.
                IwVector3d d = k < cross.Count ? cross[k] : IwVector3d.Zero;
                rDerivatives.Add(k % 2 == 0 ? d * dSign : d);
            }
        }

        /// <summary>
        /// Makes the blending surface tangent to the section's surface along the section's
        /// boundary (the iso line at the minimum or maximum of eSurfParam): the control points
        /// next to the boundary are moved into the section surface's tangent plane at the
        /// boundary control points' feet. Nothing for a position-only section or one without a
        /// surface.
        /// </summary>
        public void ForceTangency(IwBSplineSurface pBlendingSurface, IwSrfParamType eSurfParam, bool bAtMinimum)
        {
            if (m_pSurface == null || m_eCrossBoundaryType == IwCrossBoundaryType.GeometricContinuity0 || pBlendingSurface == null)
            {
                return;
            }
            IwNurbsSurface pNurb = pBlendingSurface.NurbPointer;
            int nU = pNurb.NumUCtrlPts;
            int nV = pNurb.NumVCtrlPts;
            bool bAlongU = eSurfParam == IwSrfParamType.UDirection;
            int lCount = bAlongU ? nV : nU;
            int lRows = bAlongU ? nU : nV;
            if (lRows < 2)
            {
                return;
            }
            int lBoundary = bAtMinimum ? 0 : lRows - 1;
            int lNext = bAtMinimum ? 1 : lRows - 2;
            for (int j = 0; j < lCount; j++)
            {
                IwVector3d p0 = bAlongU ? pNurb.m_controlPoints[lBoundary, j] : pNurb.m_controlPoints[j, lBoundary];
                IwVector3d p1 = bAlongU ? pNurb.m_controlPoints[lNext, j] : pNurb.m_controlPoints[j, lNext];
                IwVector2d? uv = m_pSurface.DropPoint(p0);
                if (!uv.HasValue)
                {
                    continue;
                }
                m_pSurface.EvaluateNormal(uv.Value, true, true, out IwVector3d vNormal);
                if (vNormal.IsZeroVector())
                {
                    continue;
                }
                vNormal = vNormal.Unit();
                IwVector3d p1New = p1 - vNormal * (p1 - p0).Dot(vNormal);
                if (bAlongU)
                {
                    pNurb.m_controlPoints[lNext, j] = p1New;
                }
                else
                {
                    pNurb.m_controlPoints[j, lNext] = p1New;
                }
            }
        }
    }
}
