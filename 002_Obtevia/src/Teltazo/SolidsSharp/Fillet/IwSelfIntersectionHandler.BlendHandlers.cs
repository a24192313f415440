using System;
using System.Collections.Generic;

namespace Teltazo.SolidsSharp.Fillet
{
    using IwBSplineCurve = Curve.IwBSplineCurve;
    using IwCurve = Curve.IwCurve;
    using IwBSplineSurface = Surface.IwBSplineSurface;
    using IwSrfParamType = Surface.IwSrfParamType;
    using IwVector3d = Core.IwVector3d;
    using IwExtent1d = Core.IwExtent1d;
    using IwFilletGeomType = Core.IwFilletGeomType;
    using IwBSplineCurveForm = Core.IwBSplineCurveForm;
    using IwKnotType = Core.IwKnotType;
    using IwRuledSurfaceCreator = Construction.IwRuledSurfaceCreator;

    public partial class IwMakeCurveBlendSIH
    {
        /// <summary>
        /// Smooths the joints of a centre curve that came out in pieces where the fillet crosses
        /// itself: at each joint both pieces are stepped back by the step-back factor times the
        /// fillet radius and the gap is bridged by a cubic leaving and meeting them tangentially
        /// (in 3D and in both UV spaces alike); the bridges are inserted between the pieces.
        /// </summary>
        public override void SmoothOutIntersection(IwFilletGeom pFilletGeom, List<IwBSplineCurve> r3DCurves,
            List<IwBSplineCurve> rUVCurves1, List<IwBSplineCurve> rUVCurves2)
        {
            double dStepBack = m_dStepBackDistFactor * Math.Abs(pFilletGeom.FilletSolver!.GetSurface(0).OffsetDistance);
            for (int i = r3DCurves.Count - 2; i >= 0; i--)
            {
                IwBSplineCurve pBefore = r3DCurves[i];
                IwBSplineCurve pAfter = r3DCurves[i + 1];
                double dBefore = StepBackParameter(pBefore, dStepBack, true);
                double dAfter = StepBackParameter(pAfter, dStepBack, false);
                r3DCurves.Insert(i + 1, Bridge(pBefore, dBefore, pAfter, dAfter, 3));
                if (rUVCurves1 != null && rUVCurves1.Count > i + 1)
                {
                    rUVCurves1.Insert(i + 1, Bridge(rUVCurves1[i], dBefore, rUVCurves1[i + 1], dAfter, 2));
                }
                if (rUVCurves2 != null && rUVCurves2.Count > i + 1)
                {
                    rUVCurves2.Insert(i + 1, Bridge(rUVCurves2[i], dBefore, rUVCurves2[i + 1], dAfter, 2));
                }
            }
        }

        /// <summary>
        /// The parameter the given distance back from the curve's end (or forward from its
        /// start), by the end speed, kept inside the curve.
        /// </summary>
        private static double StepBackParameter(IwBSplineCurve pCurve, double dDistance, bool bFromEnd)
        {
            IwExtent1d vInterval = pCurve.NaturalInterval;
            Span<IwVector3d> aDerivs = stackalloc IwVector3d[2];
            pCurve.Evaluate(bFromEnd ? vInterval.Max : vInterval.Min, 1, true, aDerivs);
            double dSpeed = aDerivs[1].Length();
            double dStep = dSpeed > 0.0 ? Math.Min(dDistance / dSpeed, 0.5 * vInterval.Length) : 0.0;
            return bFromEnd ? vInterval.Max - dStep : vInterval.Min + dStep;
        }

        /// <summary>
        /// The cubic from the first curve at t0 to the second at t1, tangent to both (Hermite,
        /// tangents a third of the chord long), then both curves trimmed to the bridge.
        /// </summary>
        private static IwBSplineCurve Bridge(IwBSplineCurve pFirst, double t0, IwBSplineCurve pSecond, double t1, byte lDimension)
        {
            Span<IwVector3d> a0 = stackalloc IwVector3d[2];
            Span<IwVector3d> a1 = stackalloc IwVector3d[2];
            pFirst.Evaluate(t0, 1, true, a0);
            pSecond.Evaluate(t1, 1, true, a1);
            double dChord = a0[0].DistanceBetween(a1[0]);
            IwVector3d d0 = a0[1].IsZeroVector() ? a1[0] - a0[0] : a0[1].Unit() * dChord;
            IwVector3d d1 = a1[1].IsZeroVector() ? a1[0] - a0[0] : a1[1].Unit() * dChord;
            var controlPoints = new List<IwVector3d> { a0[0], a0[0] + d0 * (1.0 / 3.0), a1[0] - d1 * (1.0 / 3.0), a1[0] };
            IwBSplineCurve.CreateCanonical(lDimension, 3, controlPoints, IwBSplineCurveForm.Unspecified, new List<int> { 4, 4 },
                new List<double> { 0.0, Math.Max(dChord, 1.0e-12) }, IwKnotType.UnspecifiedKnots, null, null, out IwBSplineCurve pBridge);
            IwExtent1d vFirst = new IwExtent1d(pFirst.NaturalInterval.Min, t0);
            pFirst.Trim(ref vFirst);
            IwExtent1d vSecond = new IwExtent1d(t1, pSecond.NaturalInterval.Max);
            pSecond.Trim(ref vSecond);
            return pBridge;
        }
    }

    public partial class IwMakeSurfaceBlendSIH
    {
        /// <summary>
        /// Where a self-intersecting fillet is cut back, the new fillet piece gets the new
        /// surface, its centre curve and rails (with their UV curves on the rails' faces), and
        /// the blend geom becomes a blend patch (IW_FG_BLENDS) ruled between the original
        /// fillet's end boundary and the new piece's start boundary, stepped back from them by
        /// the step-back factor (a fraction of each surface's u span).
        /// </summary>
        public override void CreateBlends(IwFilletGeom pOrigFilletGeom, IwFilletGeom pBlendFilletGeom, IwFilletGeom pNewFilletGeom,
            IwBSplineSurface pNewFilletSurface, IwCurve pCenterLine, IwCurve pRailCurve1, IwCurve pRailCurve2, IwCurve pUVCurve1,
            IwCurve pUVCurve2)
        {
            pNewFilletGeom.FilletSurface = pNewFilletSurface;
            pNewFilletGeom.SetCenterLineCurve(pCenterLine);
            IwCurve[] aRails = { pRailCurve1, pRailCurve2 };
            IwCurve[] aUVs = { pUVCurve1, pUVCurve2 };
            for (int i = 0; i < 2; i++)
            {
                IwFilletEdge? pRail = pNewFilletGeom.GetRail(i);
                if (pRail == null || aRails[i] == null)
                {
                    continue;
                }
                pRail.Curve = aRails[i];
                aRails[i].OwningEdge = pRail;
                pRail.Interval = aRails[i].NaturalInterval;
                if (aUVs[i] != null && pRail.PrimaryEdgeuse?.Mate is IwFilletEdgeuse pMate)
                {
                    pMate.CurveUV = aUVs[i];
                }
            }

            var pOrigSurface = pOrigFilletGeom.FilletSurface as IwBSplineSurface;
            if (pOrigSurface == null)
            {
                return;
            }
            var vOrig = pOrigSurface.NaturalUVDomain;
            var vNew = pNewFilletSurface.NaturalUVDomain;
            double uOrig = vOrig.Max.x - m_dStepBackDistFactor * (vOrig.Max.x - vOrig.Min.x);
            double uNew = vNew.Min.x + m_dStepBackDistFactor * (vNew.Max.x - vNew.Min.x);
            pOrigSurface.CreateIsoParametricCurve(IwSrfParamType.UDirection, uOrig, 1.0e-10, out IwCurve pFrom);
            pNewFilletSurface.CreateIsoParametricCurve(IwSrfParamType.UDirection, uNew, 1.0e-10, out IwCurve pTo);
            pBlendFilletGeom.FilletSurface = IwRuledSurfaceCreator.CreateRuledSurface(pFrom, pTo, IwSrfParamType.UDirection, 1.0e-10);
            pBlendFilletGeom.FilletGeomType = IwFilletGeomType.IW_FG_BLENDS;
        }
    }
}
