using System;
using System.Collections.Generic;

namespace Teltazo.SolidsSharp.Fillet
{
    using IwVector2d = Core.IwVector2d;
    using IwVector3d = Core.IwVector3d;
    using IwSurface = Surface.IwSurface;
    using IwCurve = Curve.IwCurve;
    using IwCircle = Curve.IwCircle;
    using IwBSplineCurve = Curve.IwBSplineCurve;
    using IwBSplineCurveForm = Core.IwBSplineCurveForm;
    using IwKnotType = Core.IwKnotType;
    using IwAssert = Core.IwAssert;
    using IwThrowExceptions = Core.IwThrowExceptions;

    public partial class IwCircularCrossSectionFSG
    {
        /// <summary>
        /// The circular arc from sP1 to sP2 about sCenter (radius the distance of sP1), the short
        /// way round; the complement takes the long way, the mirror turns about the centre
        /// reflected through the chord's middle (the arc bulging to the other side).
        /// </summary>
        public override void CreateCrossSection(IwSurface pSurf1, IwSurface pSurf2, IwVector2d? pUV1, IwVector2d? pUV2,
            IwVector3d sCenter, IwVector3d sP1, IwVector3d sP2, double dApproximationTol, out IwCurve rpCrossSectionCurve)
        {
            IwVector3d vCenter = sCenter;
            if (m_bMirror)
            {
                vCenter = (sP1 + sP2) - sCenter;
            }
            IwVector3d vX = sP1 - vCenter;
            double dRadius = vX.Length();
            IwVector3d vTo2 = sP2 - vCenter;
            IwVector3d vZ = vX.CrossProduct(vTo2);
            if (dRadius < dApproximationTol || vZ.Length() < 1.0e-14 * dRadius * dRadius)
            {
                rpCrossSectionCurve = IwCurve.CreateLineSegment(3, false, sP1, sP2);
                return;
            }
            vX = vX * (1.0 / dRadius);
            vZ = vZ.Unit();
            IwVector3d vY = vZ.CrossProduct(vX);
            double dAngle = Core.IwMath.RadiansToDegrees(Math.Atan2(vTo2.Dot(vY), vTo2.Dot(vX)));
            if (m_bComplement)
            {
                // The long way: turn the other way round, through 360 less the short angle.
                vY = -vY;
                dAngle = 360.0 - dAngle;
            }
            rpCrossSectionCurve = new IwCircle(vCenter, vX, vY, 0.0, dAngle, dRadius);
        }
    }

    public partial class IwBlendCurveCrossSectionFSG
    {
        /// <summary>
        /// A cubic from sP1 to sP2 that leaves and meets the two surfaces tangentially (Hermite
        /// form): continuity 1 (compromise) takes the chord laid into each tangent plane with
        /// half the blend scale times the chord as length, 2 (perpendicular) the directions of a
        /// circular section about sCenter (perpendicular to the radius in the section's plane),
        /// 3 (Hermite cubic) the laid-in chord at the full blend scale. The surface normals come
        /// from the UV points (or the closest points when none are given).
        /// </summary>
        public override void CreateCrossSection(IwSurface pSurf1, IwSurface pSurf2, IwVector2d? pUV1, IwVector2d? pUV2,
            IwVector3d sCenter, IwVector3d sP1, IwVector3d sP2, double dApproximationTol, out IwCurve rpCrossSectionCurve)
        {
            IwVector3d vChord = sP2 - sP1;
            double dChord = vChord.Length();
            if (dChord < dApproximationTol)
            {
                rpCrossSectionCurve = IwCurve.CreateLineSegment(3, false, sP1, sP2);
                return;
            }
            IwVector3d t1;
            IwVector3d t2;
            double dLength = m_dBlendScale * dChord * (m_lContinuity == 1 ? 0.5 : 1.0);
            if (m_lContinuity == 2)
            {
                IwVector3d vNormal = (sP1 - sCenter).CrossProduct(sP2 - sCenter);
                t1 = vNormal.CrossProduct(sP1 - sCenter);
                t2 = vNormal.CrossProduct(sP2 - sCenter);
                if (t1.Dot(vChord) < 0.0)
                {
                    t1 = -t1;
                }
                if (t2.Dot(vChord) < 0.0)
                {
                    t2 = -t2;
                }
            }
            else
            {
                t1 = LaidIntoTangentPlane(pSurf1, pUV1, sP1, vChord, dApproximationTol);
                t2 = LaidIntoTangentPlane(pSurf2, pUV2, sP2, vChord, dApproximationTol);
            }
            t1 = t1.IsZeroVector() ? vChord * (1.0 / dChord) : t1.Unit();
            t2 = t2.IsZeroVector() ? vChord * (1.0 / dChord) : t2.Unit();
            var controlPoints = new List<IwVector3d>
            {
                sP1, sP1 + t1 * (dLength / 3.0), sP2 - t2 * (dLength / 3.0), sP2,
            };
            IwBSplineCurve.CreateCanonical(3, 3, controlPoints, IwBSplineCurveForm.Unspecified, new List<int> { 4, 4 },
                new List<double> { 0.0, 1.0 }, IwKnotType.UnspecifiedKnots, null, null, out IwBSplineCurve pCubic);
            rpCrossSectionCurve = pCubic;
        }

        /// <summary>
        /// The direction laid into the surface's tangent plane at the point (the component
        /// normal to the surface removed).
        /// </summary>
        private static IwVector3d LaidIntoTangentPlane(IwSurface pSurface, IwVector2d? pUV, IwVector3d crPoint, IwVector3d crDirection,
            double dTol)
        {
            if (pSurface == null)
            {
                return crDirection;
            }
            IwVector2d uv = pUV ?? IwFilletVertex.my_closest_uv(pSurface, crPoint, dTol);
            pSurface.EvaluateNormal(uv, true, true, out _, out IwVector3d vNormal);
            return vNormal.IsZeroVector() ? crDirection : crDirection - vNormal * (crDirection.Dot(vNormal) / vNormal.LengthSquared());
        }
    }
}
