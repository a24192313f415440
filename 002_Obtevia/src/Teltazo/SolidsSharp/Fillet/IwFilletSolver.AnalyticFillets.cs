using System;
using System.Collections.Generic;
using Obtevia;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Construction;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Fillet
{
    /// <summary>
    /// Analytic fillets (a constant-radius circular fillet between two planes is a cylinder,
    /// between a plane and a coaxial cylinder or cone a torus; a linear one between a plane and a
    /// coaxial cylinder or cone a cone) and the cliff rollover pieces.
    /// </summary>
    public abstract partial class IwFilletSolver
    {
        /// <summary>
        /// The exact cylinder of a constant-radius circular fillet between two non-parallel
        /// planes, over the span of the given points (the rail vertices' intersection points,
        /// with their UV on both planes), widened at the ends the solver extends. u runs along
        /// the axis, v over the arc from rail 0 to rail 1 (degrees). Error when the case does
        /// not apply (other surfaces, radii or cross section, too few points).
        /// </summary>
        public IwStatus CalcCylinderFilletGeom(List<IwTsectPnt> crPoints, IwFilletGeom pFilletGeom)
        {
            if (!IsCircularConstantRadius(out double r)
                || m_pSurfaces[0].BaseSurface is not IwPlane || m_pSurfaces[1].BaseSurface is not IwPlane
                || !TryGetCentres(crPoints, out List<IwVector3d> centres, out IwFilletSide side0, out IwFilletSide side1))
            {
                return IwStatus.Error;
            }
            IwVector3d n0 = side0.m_vOffsetDir;
            IwVector3d n1 = side1.m_vOffsetDir;
            IwVector3d vAxis = n0.CrossProduct(n1);
            if (vAxis.Length() < Math.Sin(IwMath.DegreesToRadians(1.0)))
            {
                return IwStatus.Error;
            }
            vAxis = vAxis.Unit();
            // The axis passes through the first centre (both offset planes hold it).
            IwVector3d vAxisPoint = centres[0];
            AxisSpan(centres, vAxisPoint, vAxis, r, out double tStart, out double tEnd);

            IwVector3d vX = -n0;
            IwVector3d vY = vAxis.CrossProduct(vX);
            double dAngle = IwMath.RadiansToDegrees(vX.AngleBetweenInRadians(-n1));
            IwVector3d vOrigin = vAxisPoint + vAxis * tStart;
            IwSurface pCylinder = OrientedAnalytic(insideOut => new IwCylinder(vOrigin, vX, vY, r, 0.0, dAngle, tEnd - tStart, true, insideOut));
            IwCurve pCentre = IwCurve.CreateLineSegment(3, true, vOrigin, vAxisPoint + vAxis * tEnd);
            TakeAnalyticFillet(pFilletGeom, pCylinder, pCentre, vOrigin - n0 * r);
            return IwStatus.Success;
        }

        /// <summary>
        /// The exact fillet between a plane and a cylinder or cone whose axis is normal to the
        /// plane: with a circular cross section the torus around the axis (major radius the
        /// centres' distance from the axis, minor the fillet radius), with a linear one the cone
        /// between the two circular rails. u runs around the axis over the span of the given
        /// points, v across the fillet from rail 0 to rail 1 (degrees for the torus). Error when
        /// the case does not apply.
        /// </summary>
        public IwStatus CalcTorusOrConeFilletGeom(List<IwTsectPnt> crPoints, IwFilletGeom pFilletGeom)
        {
            int lPlane = m_pSurfaces[0].BaseSurface is IwPlane ? 0 : m_pSurfaces[1].BaseSurface is IwPlane ? 1 : -1;
            if (lPlane < 0 || m_pSurfaces[1 - lPlane].BaseSurface is not IwCone pCone
                || !TryGetCentres(crPoints, out List<IwVector3d> centres, out IwFilletSide side0, out IwFilletSide side1))
            {
                return IwStatus.Error;
            }
            IwFilletSide planeSide = lPlane == 0 ? side0 : side1;
            IwAxis2Placement position = pCone.Position;
            IwVector3d vAxis = position.ZAxis;
            if (!vAxis.IsParallelTo(planeSide.m_vOffsetDir, 1.0e-4))
            {
                return IwStatus.Error;
            }
            // The centres lie in the offset plane; the torus is centred where it meets the axis.
            IwVector3d vAxisOrigin = position.Origin + vAxis * (centres[0] - position.Origin).Dot(vAxis);
            IwVector3d vRadial0 = centres[0] - vAxisOrigin;
            double dMajor = vRadial0.Length();
            if (dMajor < 1.0e-10)
            {
                return IwStatus.Error;
            }
            IwVector3d vX = vRadial0 * (1.0 / dMajor);
            IwVector3d vY = vAxis.CrossProduct(vX);
            double uMin = 0.0;
            double uMax = 0.0;
            foreach (IwVector3d c in centres)
            {
                IwVector3d d = c - vAxisOrigin;
                double u = IwMath.RadiansToDegrees(Math.Atan2(d.Dot(vY), d.Dot(vX)));
                uMin = Math.Min(uMin, u);
                uMax = Math.Max(uMax, u);
            }
            if (uMax - uMin < 1.0e-6)
            {
                return IwStatus.Error;
            }
            // Contact directions from the ball's centre in the (radial, axis) plane at angle 0.
            double PhiOf(IwVector3d n) => IwMath.RadiansToDegrees(Math.Atan2((-n).Dot(vAxis), (-n).Dot(vX)));
            double phi0 = PhiOf(side0.m_vOffsetDir);
            double phi1 = PhiOf(side1.m_vOffsetDir);
            if (phi1 < phi0)
            {
                phi1 += 360.0;
            }
            if (phi1 - phi0 > 180.0)
            {
                phi0 += 360.0;
                (phi0, phi1) = (phi1, phi0);
            }

            IwSurface pSurface;
            double r = Math.Abs(side0.m_vCentre.DistanceBetween(side0.m_vContact));
            if (IsCircularConstantRadius(out double dRadius))
            {
                r = dRadius;
                var domain = new IwPeriodicUVDomain(new IwPeriodicExtent1d(uMin, uMax, 360.0), new IwPeriodicExtent1d(phi0, phi1, 360.0));
                pSurface = OrientedAnalytic(insideOut => new IwTorus(vAxisOrigin, vX, vY, domain, dMajor, r, false, insideOut));
            }
            else if (m_pFSG is IwLinearCrossSectionFSG)
            {
                // The rails are circles around the axis through the two contact points.
                IwVector3d p0 = side0.m_vContact - vAxisOrigin;
                IwVector3d p1 = side1.m_vContact - vAxisOrigin;
                double h0 = p0.Dot(vAxis);
                double h1 = p1.Dot(vAxis);
                double r0 = (p0 - vAxis * h0).Length();
                double r1 = (p1 - vAxis * h1).Length();
                if (Math.Abs(h1 - h0) < 1.0e-10)
                {
                    return IwStatus.Error;
                }
                bool bSwap = h1 < h0;
                double hBottom = Math.Min(h0, h1);
                IwVector3d vConeOrigin = vAxisOrigin + vAxis * hBottom;
                pSurface = OrientedAnalytic(insideOut => new IwCone(vConeOrigin, vX, vY, bSwap ? r1 : r0, bSwap ? r0 : r1,
                    uMin, uMax, Math.Abs(h1 - h0), false, insideOut));
            }
            else
            {
                return IwStatus.Error;
            }
            double dCentreRadius = dMajor;
            var pCircle = new IwCircle(vAxisOrigin, vX, vY, uMin, uMax, dCentreRadius);
            TakeAnalyticFillet(pFilletGeom, pSurface, pCircle, side0.m_vContact);
            return IwStatus.Success;
        }

        /// <summary>
        /// Whether the solver makes circular constant-radius fillets with one radius (r).
        /// </summary>
        private bool IsCircularConstantRadius(out double r)
        {
            r = 0.0;
            if (this is not IwConstantRadiusFS pConstant || m_pFSG is not IwCircularCrossSectionFSG)
            {
                return false;
            }
            r = Math.Abs(pConstant.GetFilletRadius(0));
            return Math.Abs(r - Math.Abs(pConstant.GetFilletRadius(1))) <= m_dApproximationTol && r > 0.0;
        }

        /// <summary>
        /// The ball centres of the given points (from their UV on the rail surfaces), and both
        /// sides at the first point; false with fewer than two usable points.
        /// </summary>
        private bool TryGetCentres(List<IwTsectPnt> crPoints, out List<IwVector3d> rCentres, out IwFilletSide rSide0,
            out IwFilletSide rSide1)
        {
            rCentres = new List<IwVector3d>();
            rSide0 = default;
            rSide1 = default;
            bool bFirst = true;
            foreach (IwTsectPnt pnt in crPoints)
            {
                IwVector2d uv0 = pnt.m_vUVCurvePV[0, 0];
                IwVector2d uv1 = pnt.m_vUVCurvePV[1, 0];
                if (uv0.x < -1.0e300 || uv0.y < -1.0e300 || uv1.x < -1.0e300 || uv1.y < -1.0e300)
                {
                    continue;
                }
                SetupOffsetValues(pnt, out _);
                IwFilletSide s0 = EvaluateFilletSide(0, uv0);
                IwFilletSide s1 = EvaluateFilletSide(1, uv1);
                if (bFirst)
                {
                    rSide0 = s0;
                    rSide1 = s1;
                    bFirst = false;
                }
                rCentres.Add((s0.m_vCentre + s1.m_vCentre) * 0.5);
            }
            return rCentres.Count >= 2;
        }

        /// <summary>
        /// The span of the centres along the axis (parameters from the axis point), widened at
        /// the solver's extended ends (before: the end the filleted edge starts at) by the
        /// extension factor of the span plus two radii.
        /// </summary>
        private void AxisSpan(List<IwVector3d> centres, IwVector3d crAxisPoint, IwVector3d crAxis, double r,
            out double rtStart, out double rtEnd)
        {
            double tMin = double.MaxValue;
            double tMax = double.MinValue;
            foreach (IwVector3d c in centres)
            {
                double t = (c - crAxisPoint).Dot(crAxis);
                tMin = Math.Min(tMin, t);
                tMax = Math.Max(tMax, t);
            }
            double dExtension = m_dSurfaceExtensionFactor * (tMax - tMin) + 2.0 * r;
            IwVector3d? vMarch = GetMarchDirection();
            bool bAlong = !vMarch.HasValue || vMarch.Value.Dot(crAxis) >= 0.0;
            bool bExtendLow = bAlong ? m_bExtendBefore : m_bExtendAfter;
            bool bExtendHigh = bAlong ? m_bExtendAfter : m_bExtendBefore;
            rtStart = bExtendLow ? tMin - dExtension : tMin;
            rtEnd = bExtendHigh ? tMax + dExtension : tMax;
        }

        /// <summary>
        /// An analytic surface whose reported normal agrees with Su x Sv (the orientation the
        /// generated fillets have): built once, and again inside out when it does not.
        /// </summary>
        private static IwSurface OrientedAnalytic(Func<bool, IwSurface> create)
        {
            IwSurface pSurface = create(false);
            IwVector2d uv = pSurface.NaturalUVDomain.Evaluate(0.5, 0.5);
            Span<IwVector3d> aBuffer = stackalloc IwVector3d[4];
            var aDerivs = new Obtevia.Utils.Span2d<IwVector3d>(aBuffer, 2, 2);
            pSurface.Evaluate(uv, 1, 1, true, true, true, aDerivs);
            pSurface.EvaluateNormal(uv, true, true, out _, out IwVector3d vNormal);
            if (vNormal.Dot(aDerivs[1, 0].CrossProduct(aDerivs[0, 1])) < 0.0)
            {
                pSurface = create(true);
            }
            return pSurface;
        }

        /// <summary>
        /// Makes the analytic surface the geom's fillet with the centre curve and rails from its
        /// v-boundaries (rail 0 the one through the given rail-0 point).
        /// </summary>
        private void TakeAnalyticFillet(IwFilletGeom pFilletGeom, IwSurface pSurface, IwCurve pCentre, IwVector3d crRail0Point)
        {
            pFilletGeom.FilletSurface?.Unlink();
            pFilletGeom.FilletSurface = pSurface;
            pFilletGeom.SetCenterLineCurve(pCentre);
            IwSurface[] aBases = { m_pSurfaces[0].BaseSurface, m_pSurfaces[1].BaseSurface };
            AssignRailsFromFilletSurface(pFilletGeom, pSurface, crRail0Point, crRail0Point, aBases, null);
            pFilletGeom.SetStatus(IwFilStatus.Processed);
        }

        /// <summary>
        /// From the interval at rlCurveIndex on, the first interval of the rail's classification
        /// that ends on the face boundary: the edge it leaves the face across (at a vertex, the
        /// vertex's edge of the face nearest the saved rail just past the end, with that
        /// edgeuse and the vertex returned). A manifold tangent edge is a tangent rollover (the
        /// rail goes on to the next face; bFlipOffset when the faces' normals oppose), any other
        /// edge a cliff, a full cliff rollover where the filleted edge is not a convex sector.
        /// rlCurveIndex is left at that interval; no edge when the rail stays on the face.
        /// </summary>
        public void my_find_rollover_side_edge(IwCurveClass pCurveClass, ref int rlCurveIndex, IwFilletEdge pRail,
            IwCurve pSavedRail, IwCurve pSavedRailUV, IwSurface pSavedSurface, bool bConvexSector,
            out IwEdge rpEdgeOfInterest, out bool rbTangentRollOver, out bool rbCliffRollover, out bool rbFlipOffset,
            ref IwEdgeuse rpInterestEdgeuse, ref IwVertex rpOtherVertex)
        {
            rpEdgeOfInterest = null;
            rbTangentRollOver = false;
            rbCliffRollover = false;
            rbFlipOffset = false;
            var intervals = pCurveClass.Intervals;
            IwFace pFace = pRail.OriginalFace;
            for (int k = rlCurveIndex; k < intervals.Count - 1; k++)
            {
                IwPointClass endClass = intervals[k].EndPointClass;
                if (endClass.PointClass == IwPointClassType.Edge && endClass.ObjectUsed is IwEdge pEdge)
                {
                    rpEdgeOfInterest = pEdge;
                }
                else if (endClass.PointClass == IwPointClassType.Vertex && endClass.ObjectUsed is IwVertex pVertex && pFace != null)
                {
                    // Just past the vertex the saved rail shows which of the face's edges there it
                    // leaves across.
                    IwExtent1d vNext = intervals[k + 1].Interval;
                    pSavedRail.EvaluatePoint(vNext.Evaluate(0.1), out IwVector3d vPast);
                    var edges = new List<IwEdge>();
                    pVertex.GetEdges(edges);
                    double dBest = double.MaxValue;
                    foreach (IwEdge pCandidate in edges)
                    {
                        var uses = new List<IwEdgeuse>();
                        pCandidate.GetEdgeuses(uses);
                        IwEdgeuse pOnFace = uses.Find(u => u.Face == pFace);
                        if (pOnFace == null)
                        {
                            continue;
                        }
                        using (ObjectPool.CheckoutList<IwSolution>(2, out List<IwSolution> solutions))
                        {
                            pCandidate.Curve.GlobalPointSolve(pCandidate.Interval, IwSolverOperationType.Minimize, vPast, m_dApproximationTol,
                                null, null, IwSolutionRequestedType.Single, solutions);
                            if (solutions.Count > 0 && solutions[0].m_vStart.m_dSolutionValue < dBest)
                            {
                                dBest = solutions[0].m_vStart.m_dSolutionValue;
                                rpEdgeOfInterest = pCandidate;
                                rpInterestEdgeuse = pOnFace;
                            }
                        }
                    }
                    rpOtherVertex = pVertex;
                }
                if (rpEdgeOfInterest != null)
                {
                    rlCurveIndex = k;
                    break;
                }
            }
            if (rpEdgeOfInterest == null)
            {
                return;
            }
            rbTangentRollOver = my_test_manifold_tangent_edge(rpEdgeOfInterest, out rbFlipOffset, m_dTangencyTolRadians);
            rbCliffRollover = !rbTangentRollOver && !bConvexSector;
        }

        /// <summary>
        /// The side patch of a cliff rollover: where the rail piece runs over the side edge, a
        /// patch closes the fillet against the side face, the surface ruled between the rail
        /// piece and the side edge's part beside it (moved into the side face by the kidney
        /// radius for a full kidney, where the ball rolls over the cliff). The patch is a new
        /// geom of the solver (IW_FG_CLIFF_SIDE_PATCH) whose rail 0 is the rail piece's curve on
        /// the rail's face and rail 1 the other boundary on the side face.
        /// </summary>
        public void CreateCliffRollOverSideFG(IwFilletEdge pRail, IwEdge pSideEdge, IwFace pSideFace, bool bFullKidney,
            double dKidneyRadius, IwFilletGeom pSideGeom)
        {
            IwCurve pRailCurve = pRail.Curve;
            IwAssert.NotNull(pRailCurve);
            IwExtent1d vRailInterval = pRail.Interval;
            const int lSamples = 16;
            var railPoints = new List<IwVector3d>(lSamples + 1);
            var sidePoints = new List<IwVector3d>(lSamples + 1);
            IwEdgeuse pSideUse = null;
            var uses = new List<IwEdgeuse>();
            pSideEdge.GetEdgeuses(uses);
            pSideUse = uses.Find(u => u.Face == pSideFace) ?? uses[0];
            for (int k = 0; k <= lSamples; k++)
            {
                pRailCurve.EvaluatePoint(vRailInterval.Evaluate((double)k / lSamples), out IwVector3d vRail);
                using (ObjectPool.CheckoutList<IwSolution>(2, out List<IwSolution> solutions))
                {
                    pSideEdge.Curve.GlobalPointSolve(pSideEdge.Interval, IwSolverOperationType.Minimize, vRail, m_dApproximationTol,
                        null, null, IwSolutionRequestedType.Single, solutions);
                    if (solutions.Count == 0)
                    {
                        IwAssert.Throw(IwThrowExceptions.ComputationError);
                    }
                    double t = solutions[0].m_vStart[0];
                    IwVector3d vSide;
                    if (bFullKidney)
                    {
                        pSideUse.EvaluateBinormal(t, false, out vSide, out IwVector3d vBinormal);
                        vSide = vSide + vBinormal * dKidneyRadius;
                    }
                    else
                    {
                        pSideEdge.Curve.EvaluatePoint(t, out vSide);
                    }
                    railPoints.Add(vRail);
                    sidePoints.Add(vSide);
                }
            }
            IwBSplineCurve.InterpolatePoints(railPoints, null, 3, null, null, false, IwCurveParameterizationType.ChordLength, out IwBSplineCurve pBoundary0);
            IwBSplineCurve.InterpolatePoints(sidePoints, null, 3, null, null, false, IwCurveParameterizationType.ChordLength, out IwBSplineCurve pBoundary1);
            if (pBoundary0 == null || pBoundary1 == null)
            {
                IwAssert.Throw(IwThrowExceptions.ComputationError);
            }
            IwSurface pPatch = IwRuledSurfaceCreator.CreateRuledSurface(pBoundary0, pBoundary1, IwSrfParamType.VDirection, 1.0e-10);
            IwAssert.NotNull(pPatch);

            pSideGeom = new IwFilletGeom(this, IwFilletGeomType.IW_FG_CLIFF_SIDE_PATCH);
            m_vFilletGeoms.Add(pSideGeom);
            IwFilletBrep pPseudoBrep = m_pExecutive.PseudoBrep;
            for (int i = 0; i < 2; i++)
            {
                pSideGeom.MakeRailEdge(pPseudoBrep, i, out IwFilletEdge pPatchRail);
                pPatchRail.SetOriginalFace(i == 0 ? pRail.OriginalFace : pSideFace);
            }
            pSideGeom.FilletSurface = pPatch;
            IwSurface[] aBases = { pRail.OriginalFace.Surface, pSideFace.Surface };
            pBoundary0.EvaluatePoint(pBoundary0.NaturalInterval.Min, out IwVector3d vPatchStart);
            pBoundary0.EvaluatePoint(pBoundary0.NaturalInterval.Max, out IwVector3d vPatchEnd);
            AssignRailsFromFilletSurface(pSideGeom, pPatch, vPatchStart, vPatchEnd, aBases, null);
            for (int i = 0; i < 2; i++)
            {
                IwFilletEdge pPatchRail = pSideGeom.GetRail(i);
                IwVertex pStart = pPatchRail.Vertex;
                pPatchRail.Curve.EvaluatePoint(pPatchRail.Interval.Min, out IwVector3d vStart);
                pPatchRail.Curve.EvaluatePoint(pPatchRail.Interval.Max, out IwVector3d vEnd);
                ((IwFilletVertex)pStart).Point = vStart;
                ((IwFilletVertex)pStart).StatusOfVertex = IwFilStatus.Processed;
                var pEnd = (IwFilletVertex)pPatchRail.GetOtherVertex(pStart);
                pEnd.Point = vEnd;
                pEnd.StatusOfVertex = IwFilStatus.Processed;
            }
            pSideGeom.SetStatus(IwFilStatus.Processed);
        }
    }
}
