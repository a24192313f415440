using System;
using System.Collections.Generic;
using Obtevia;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;

namespace Teltazo.SolidsSharp.Brep
{
    public partial class IwFace
    {
        /// <summary>
        /// The boundary of one loop (pOptLoop) or of all loops of the upward faceuse as curves
        /// running along the loops: the UV trim curves with bCreateParameterSpaceCurves, else the
        /// 3D edge curves, each trimmed to its edge interval and reversed for an opposite edgeuse.
        /// With bMakeExtraParameterCurvesForSingularities UV gaps between consecutive curves (at
        /// poles, where an edge collapses) are bridged by straight UV segments. rLoops gets the
        /// number of curves of each loop; the map gives each edgeuse's curve. With
        /// optCurveCheckouts the copies come from the curve pool and their checkouts are handed
        /// back there.
        /// </summary>
        public void CreateLoopOrientedTrimBoundary(IwLoop pOptLoop, bool bCreateParameterSpaceCurves,
            bool bMakeExtraParameterCurvesForSingularities, List<int> rLoops, List<IwCurve> rTrimBoundary,
            out Dictionary<IwEdgeuse, IwCurve> edgeuseToCurveMap, List<ManagedObjectPool.Checkout> optCurveCheckouts)
        {
            edgeuseToCurveMap = new Dictionary<IwEdgeuse, IwCurve>();
            rLoops.Clear();
            rTrimBoundary.Clear();
            bool bTrimsCreated = false;
            foreach (var pLoopuse in EnumerateUpwardLoopuses())
            {
                if (pOptLoop != null && pLoopuse.Loop != pOptLoop)
                    continue;
                if (pLoopuse.IsVertexLoopuse())
                    continue;
                int lCount = 0;
                IwVector2d? vPreviousEnd = null;
                IwVector2d? vLoopStart = null;
                foreach (var pEdgeuse in pLoopuse.EnumerateEdgeuses())
                {
                    var pEdge = pEdgeuse.Edge;
                    if (pEdge == null)
                        continue;
                    IwCurve pSource;
                    if (bCreateParameterSpaceCurves)
                    {
                        if (pEdgeuse.UVTrimCurve == null && !bTrimsCreated)
                        {
                            CreateTrimCurves(false, null, null, out _, out _, out _, out _, out _, out _);
                            bTrimsCreated = true;
                        }
                        pSource = pEdgeuse.UVTrimCurve;
                    }
                    else
                        pSource = pEdge.Curve;
                    if (pSource == null)
                        continue;
                    IwCurve pCopy;
                    if (optCurveCheckouts != null)
                        optCurveCheckouts.Add(pSource.PooledMakeTrimmedCopy(pEdge.Interval, out pCopy));
                    else
                        pCopy = pSource.MakeTrimmedCopy(pEdge.Interval);
                    if (pEdgeuse.Orientation == IwOrientationType.OppositeOrientation)
                        pCopy.ReverseParameterization();
                    if (bCreateParameterSpaceCurves && bMakeExtraParameterCurvesForSingularities)
                    {
                        IwExtent1d sCopyInterval = pCopy.NaturalInterval;
                        pCopy.EvaluatePoint(sCopyInterval.Min, out IwVector2d vStart);
                        if (vPreviousEnd.HasValue && my_add_uv_bridge(vPreviousEnd.Value, vStart, rTrimBoundary))
                            lCount++;
                        pCopy.EvaluatePoint(sCopyInterval.Max, out IwVector2d vEnd);
                        vPreviousEnd = vEnd;
                        vLoopStart ??= vStart;
                    }
                    rTrimBoundary.Add(pCopy);
                    edgeuseToCurveMap[pEdgeuse] = pCopy;
                    lCount++;
                }
                if (vPreviousEnd.HasValue && vLoopStart.HasValue && my_add_uv_bridge(vPreviousEnd.Value, vLoopStart.Value, rTrimBoundary))
                    lCount++;
                if (lCount > 0)
                    rLoops.Add(lCount);
            }
        }

        /// <summary>A straight UV segment from a to b when they are apart (beyond rounding).</summary>
        private bool my_add_uv_bridge(IwVector2d a, IwVector2d b, List<IwCurve> rCurves)
        {
            double dScale = 1e-9 * (1.0 + UVDomain.DiagonalVector.Length());
            if (a.DistanceBetween(b) <= dScale)
                return false;
            rCurves.Add(IwCurve.CreateLineSegment(2, true, new IwVector3d(a.x, a.y, 0.0), new IwVector3d(b.x, b.y, 0.0)));
            return true;
        }

        /// <summary>
        /// Whether a curve lying on the face, passing the boundary point where the sector is
        /// taken, runs into the face there: the sector is the angle inside the face between the
        /// boundary leaving the point backward along pEdgeuse1 (side "before", dParam1) and
        /// forward along pEdgeuse2 (side "after", dParam2) - one edgeuse twice for a point inside
        /// an edge. Directions are compared in the tangent plane around the faceuse normal;
        /// directions within the tolerances of a side flag a possible problem. The vertex callers
        /// pass the edgeuse starting at the point first and the one ending there second, so at a
        /// corner whose sides are not tangent such a curve is classified again with the two
        /// swapped (bSidesSwapped). A curve along a side there, or along one edgeuse passed
        /// twice, is inside when it bends off the side into the face. At a singular point (bLoop)
        /// the sides are degenerate and the decision falls to classifying a point a little along
        /// the curve from crActualUV.
        /// </summary>
        private void SectorClassifyCurveOn(IwEdgeuse pEdgeuse1, double dParam1, double dIgnoreTol1, IwOrientationType eSide1,
            IwEdgeuse pEdgeuse2, double dParam2, double dIgnoreTol2, IwOrientationType eSide2,
            IwCurve crCurve, IwExtent1d crCurveInterval, IwOrientationType eCurveOrientation, double d3DTolerance,
            bool bLoop, IwVector2d crActualUV, out bool rbIsInside, out bool rbPossibleProblem, bool bSidesSwapped = false)
        {
            rbIsInside = false;
            rbPossibleProblem = false;
            pEdgeuse1.EvaluateBinormal(dParam1, false, out IwVector3d vPoint, out _, out IwVector3d vTangent1,
                out IwVector3d vNormal, out _);
            pEdgeuse2.EvaluateBinormal(dParam2, false, out _, out _, out IwVector3d vTangent2, out _, out _);
            // The sides leave the point: backward along the first use, forward along the second.
            IwVector3d vSide1 = eSide1 == IwOrientationType.OppositeOrientation ? vTangent1 : -vTangent1;
            IwVector3d vSide2 = eSide2 == IwOrientationType.SameOrientation ? -vTangent2 : vTangent2;

            // The curve leaves the point from its nearer interval end, along its orientation.
            crCurve.EvaluatePoint(crCurveInterval.Min, out IwVector3d vCurveStart);
            crCurve.EvaluatePoint(crCurveInterval.Max, out IwVector3d vCurveEnd);
            bool bAtStart = vCurveStart.DistanceBetween(vPoint) <= vCurveEnd.DistanceBetween(vPoint);
            Span<IwVector3d> aDerivs = stackalloc IwVector3d[2];
            crCurve.Evaluate(bAtStart ? crCurveInterval.Min : crCurveInterval.Max, 1, aDerivs);
            IwVector3d vCurve = eCurveOrientation == IwOrientationType.OppositeOrientation ? -aDerivs[1] : aDerivs[1];

            IwVector3d w1 = vSide1 - vNormal * vSide1.Dot(vNormal);
            IwVector3d w2 = vSide2 - vNormal * vSide2.Dot(vNormal);
            IwVector3d wc = vCurve - vNormal * vCurve.Dot(vNormal);
            bool bDegenerate = bLoop || w1.LengthSquared() < 1e-24 || w2.LengthSquared() < 1e-24 || wc.LengthSquared() < 1e-24;
            if (bDegenerate)
            {
                rbPossibleProblem = true;
                rbIsInside = my_curve_steps_into_face(crCurve, crCurveInterval, bAtStart, eCurveOrientation, d3DTolerance, crActualUV);
                return;
            }
            // Angles counterclockwise about the normal, from the forward side: the face lies
            // between it and the backward side.
            w2.Unitize();
            IwVector3d vPerp = vNormal.CrossProduct(w2);
            double my_angle(IwVector3d v)
            {
                double a = Math.Atan2(v.Dot(vPerp), v.Dot(w2));
                return a < 0.0 ? a + 2.0 * Math.PI : a;
            }
            double dSideAngle = my_angle(w1);
            if (dSideAngle < SectorAngleToleranceOnFace)
                dSideAngle = 2.0 * Math.PI;
            double dCurveAngle = my_angle(wc);
            double dLength = Math.Max(wc.Length(), 1e-300);
            double dTol1 = Math.Max(SectorAngleToleranceOnFace, dIgnoreTol1 / Math.Max(dLength, d3DTolerance * 100.0));
            double dTol2 = Math.Max(SectorAngleToleranceOnFace, dIgnoreTol2 / Math.Max(dLength, d3DTolerance * 100.0));
            if (dCurveAngle < dTol2 || dCurveAngle > 2.0 * Math.PI - dTol2 || Math.Abs(dCurveAngle - dSideAngle) < dTol1)
            {
                rbPossibleProblem = true;
                if (pEdgeuse1 != pEdgeuse2 && !bSidesSwapped)
                {
                    if (dSideAngle < 2.0 * Math.PI - SectorAngleToleranceOnFace)
                        SectorClassifyCurveOn(pEdgeuse2, dParam2, dIgnoreTol2, eSide1, pEdgeuse1, dParam1, dIgnoreTol1, eSide2, crCurve,
                            crCurveInterval, eCurveOrientation, d3DTolerance, bLoop, crActualUV, out rbIsInside, out _, true);
                    return;
                }
                IwVector3d vBend = my_curvature_vector(crCurve, bAtStart ? crCurveInterval.Min : crCurveInterval.Max);
                rbIsInside = Math.Abs(dCurveAngle - dSideAngle) < dTol1
                    ? my_bends_toward(my_curvature_vector(pEdgeuse1.Edge.Curve, dParam1), vBend, vNormal.CrossProduct(w1))
                    : my_bends_toward(vBend, my_curvature_vector(pEdgeuse2.Edge.Curve, dParam2), vPerp);
                return;
            }
            rbIsInside = dCurveAngle < dSideAngle;
        }

        /// <summary>The curvature vector of the curve at the parameter.</summary>
        private static IwVector3d my_curvature_vector(IwCurve crCurve, double dParam)
        {
            Span<IwVector3d> aDerivs = stackalloc IwVector3d[3];
            crCurve.Evaluate(dParam, 2, aDerivs);
            double dSpeedSq = Math.Max(aDerivs[1].LengthSquared(), 1e-300);
            return (aDerivs[2] - aDerivs[1] * (aDerivs[2].Dot(aDerivs[1]) / dSpeedSq)) * (1.0 / dSpeedSq);
        }

        /// <summary>Whether curvature vector a bends further along vDirection than b, beyond rounding.</summary>
        private static bool my_bends_toward(IwVector3d a, IwVector3d b, IwVector3d vDirection)
        {
            return (a - b).Dot(vDirection) > 1e-9 * (a.Length() + b.Length()) * vDirection.Length();
        }

        /// <summary>Angles below this (radians) count as along a boundary side.</summary>
        private const double SectorAngleToleranceOnFace = 1e-6;

        /// <summary>
        /// Whether the curve, a little (ten tolerances) along from its end at the boundary point,
        /// lies inside the face.
        /// </summary>
        private bool my_curve_steps_into_face(IwCurve crCurve, IwExtent1d crInterval, bool bFromStart,
            IwOrientationType eOrientation, double d3DTolerance, IwVector2d crNearUV)
        {
            double dLength = Math.Max(crCurve.ApproximateLength(crInterval, 10), 1e-300);
            double dShift = Math.Min(0.5, 10.0 * Math.Max(d3DTolerance, Tolerance) / dLength) * crInterval.Length;
            bool bForward = (eOrientation != IwOrientationType.OppositeOrientation) == bFromStart;
            double dTest = bFromStart ? crInterval.Min + (bForward ? dShift : -dShift) : crInterval.Max + (bForward ? dShift : -dShift);
            dTest = Math.Min(crInterval.Max, Math.Max(crInterval.Min, dTest));
            crCurve.EvaluatePoint(dTest, out IwVector3d vTest);
            if (!Surface.DropPoint(vTest, out IwVector2d vUV))
                vUV = crNearUV;
            IwPointClass sClass = default;
            PointClassify(vUV, false, true, ref sClass);
            return sClass.PointClass == IwPointClassType.Face;
        }

        /// <summary>
        /// Draws the face as the display parameters ask: nothing, its surface's hatch lines, its
        /// parameter space curves, its upward edgeuses, or (for every other display type) its
        /// edges.
        /// </summary>
        public void Draw(DisplayParameters displayParameters)
        {
            switch (displayParameters.m_curveDisplay)
            {
                case CurveDisplayType.None:
                    return;
                case CurveDisplayType.SurfaceCrossHatch:
                case CurveDisplayType.SurfaceDistanceHatch:
                    DrawXHatch(displayParameters);
                    return;
                case CurveDisplayType.ParameterSpaceCurves:
                    DrawUVCurves();
                    return;
                case CurveDisplayType.EdgeUseDisplay:
                    foreach (var pLoopuse in EnumerateUpwardLoopuses())
                        pLoopuse.Draw();
                    return;
                default:
                    foreach (var pEdge in EnumerateEdges())
                        pEdge.Draw();
                    return;
            }
        }
    }
}
