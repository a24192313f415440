/*
 * Drops a 3D curve, over a parameter interval, onto a surface by tracing the foot of each curve
 * point along the surface normal, and returns matching 3D curves, UV curves and deviations.
 * DoTrace gathers the curve's knots as step limits, and its interval ends and non-G1 knots as
 * breaks; FindSolutionsOnBoundaryCurve adds breaks where the curve crosses the domain boundary.
 * my_make_start_points solves a start point at each break but the last, and TraceCurve2 traces
 * each one forward to the next break, with ComputeStepSize, ComputeNextPoint and
 * ComputeSpanDeviation setting steps and checking points, and LocalPointSolve finding the feet.
 * The knot and break lists are pooled and exist only during DoTrace, while the working interval
 * and working UV domain change per piece.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using Obtevia;
using System;
using System.Collections.Generic;

namespace Teltazo.SolidsSharp.Construction {
    public partial class IwSurfaceDropCurve : IwSurfaceTracer
    {
        /// <summary>
        /// Stores the curve and its interval. The knot and break lists stay null until DoTrace
        /// checks them out, so the methods that read them work only during a DoTrace call.
        /// </summary>
        public IwSurfaceDropCurve(IwSurface cpSurface, IwExtent2d crUVDomain, IwCurve crCurveToDrop, IwExtent1d crInterval)
          : base(cpSurface, crUVDomain)
        {
            m_crCurveToDrop = crCurveToDrop;
            m_vInterval = crInterval;

            m_dMaxDistanceToSurface = 0.0;

            m_pCurveKnotVector = null;
            m_pCurveBreaks = null;

            m_bCurveIsOnSurface = false;
        }

        // The surface point at the UV point lies within the 3D tolerance of the curve over the
        // interval. The nearest curve point comes from a global drop, so there is nothing left
        // to refine.
        public override bool DoesPointLieOnCurve(IwVector2d rUV, bool bRefinePoint)
        {
            m_crCurveToDrop.DropPoint(m_vInterval, m_cpSurface.EvaluatePoint(rUV), null, m_d3DApproximationTol, null, out bool bFound, out _, out _);
            return bFound;
        }

        // Where the curve meets the boundary curve: the boundary parameter in slot 0, the curve's
        // in slot 1. The curve parameters become breaks, so each traced piece lies on one side
        // of the domain boundary.
        public override void FindSolutionsOnBoundaryCurve(IwCurve crBoundaryCurve, IwExtent1d crInterval, int lSide, IwSrfParamType eSurfParam,
          List<IwSolution> crSolutions)
        {
            // Cleared first so the list holds only this boundary's intersections, which the
            // intersect call fills and the caller then sees.
            crSolutions.Clear();
            crBoundaryCurve.GlobalCurveIntersect(crInterval, m_crCurveToDrop, m_vInterval, m_d3DApproximationTol, crSolutions);
            foreach (IwSolution sSolution in crSolutions)
            {
                // A point intersection adds one break, and a RangeOfValues overlap adds both its
                // ends, so the overlapping stretch becomes its own piece. my_add_break drops any
                // value within its tolerance of an existing break.
                my_add_break(m_pCurveBreaks, sSolution.m_vStart[1]);
                if (sSolution.m_eSolutionType == IwSolutionType.RangeOfValues)
                    my_add_break(m_pCurveBreaks, sSolution.m_vEnd[1]);
            }
        }

        // The start points of the pieces: at each break but the last, the curve point's foot on
        // the surface, solved from the UV points the boundary search queued for it or else from
        // those the surface's point solve gives, with the point values at the break's curve
        // parameter. At a singular point (a sphere's pole) the free parameter and the UV tangent
        // are those ten tolerances further along the curve. A point whose UV tangent leaves the
        // domain across a direction that is not closed starts no piece (traces run forward only).
        private void my_make_start_points()
        {
            // The boundary search has queued points here. They are read out as UV candidates, and
            // the list is emptied so that only the points made below remain.
            List<IwTracePnt> boundaryPnts = new List<IwTracePnt>(8);
            m_vStartPoints.GetAllNodes(boundaryPnts);
            m_vStartPoints.Init();
            // LocalPointSolve confines its solve to the working domain, so that domain is widened
            // to the whole domain before any start point is solved.
            m_vWorkingUVDomain = m_vUVDomain;
            bool bClosedU = m_cpSurface.IsClosed(m_vUVDomain, IwSrfParamType.UDirection);
            bool bClosedV = m_cpSurface.IsClosed(m_vUVDomain, IwSrfParamType.VDirection);
            List<IwVector2d> uvs = new List<IwVector2d>(4);
            List<IwSolution> solutions = new List<IwSolution>(4);
            Span<IwVector3d> aDerivs = stackalloc IwVector3d[2];
            // The last break ends a piece and starts none: with breaks [0, 0.4, 1], start points
            // come only from 0 and 0.4.
            for (int i = 0; i + 1 < m_pCurveBreaks.Count; i++)
            {
                double dBreak = m_pCurveBreaks[i];
                IwVector3d vPoint = m_crCurveToDrop.EvaluatePoint(dBreak);
                uvs.Clear();
                foreach (IwTracePnt pnt in boundaryPnts)
                {
                    // A queued boundary point serves as a guess only if its surface point lies
                    // within the tolerance of this break's curve point.
                    if (m_cpSurface.EvaluatePoint(pnt.m_vUVCurvePV[0]).DistanceBetween(vPoint) <= m_d3DApproximationTol)
                        uvs.Add(pnt.m_vUVCurvePV[0]);
                }
                if (uvs.Count == 0)
                {
                    // With no matching boundary point, each closest surface point becomes a guess,
                    // clamped into the domain, so a curve point with several closest points can
                    // yield several start points.
                    m_cpSurface.GlobalPointSolve(m_vUVDomain, IwSolverOperationType.Minimize, vPoint, m_d3DApproximationTol, null, IwSolutionRequestedType.All, solutions);
                    foreach (IwSolution sSolution in solutions)
                        uvs.Add(m_vUVDomain.ClampPoint2d(new IwVector2d(sSolution.m_vStart[0], sSolution.m_vStart[1])));
                }
                foreach (IwVector2d vGuess in uvs)
                {
                    IwTracePnt pStart = new IwTracePnt();
                    pStart.m_ePointType = IwTracePointType.IW_TP_NORMAL;
                    pStart.m_dCurveParameter = dBreak;
                    IwVector2d vUV = default;
                    // pStart is both the current and the next point, so the solve targets the foot
                    // of the curve point at dBreak.
                    LocalPointSolve(pStart, vGuess, pStart, out bool bOk, ref vUV);
                    if (!bOk)
                        continue;
                    if (m_cpSurface.IsSingularity(vUV, m_d3DApproximationTol, out IwSrfParamType eFree))
                    {
                        IwTracePnt pNear = new IwTracePnt();
                        m_crCurveToDrop.Evaluate(dBreak, 1, aDerivs);
                        // The offset covers about ten tolerances of arc length, capped at half the
                        // span to the next break. For example, tol 0.001 and curve speed 2 give
                        // 0.005; if the next break is 0.004 away, the offset becomes 0.002.
                        pNear.m_dCurveParameter = dBreak + Math.Min(10.0 * m_d3DApproximationTol / aDerivs[1].Length(), 0.5 * (m_pCurveBreaks[i + 1] - dBreak));
                        IwVector3d vNear = m_crCurveToDrop.EvaluatePoint(pNear.m_dCurveParameter);
                        m_cpSurface.GlobalPointSolve(m_vUVDomain, IwSolverOperationType.Minimize, vNear, m_d3DApproximationTol, null, IwSolutionRequestedType.All, solutions);
                        if (solutions.Count == 0)
                            continue;
                        IwSolution sNear = solutions[0];
                        // The first closest point from the global solve is refined to the normal
                        // foot of the nearby curve point.
                        m_cpSurface.LocalPointSolve(m_vUVDomain, IwSolverOperationType.Normalize, vNear, new IwVector2d(sNear.m_vStart[0], sNear.m_vStart[1]), out _, ref sNear);
                        ComputePointValues(new IwVector2d(sNear.m_vStart[0], sNear.m_vStart[1]), pNear, null, null);
                        // Only the free parameter is copied from the nearby point, and the other
                        // parameter keeps the solved pole value. Both tangents are then
                        // overwritten with the nearby point's.
                        int k = eFree == IwSrfParamType.UDirection ? 0 : 1;
                        vUV[k] = sNear.m_vStart[k];
                        ComputePointValues(vUV, pStart, null, null);
                        pStart.m_vUVCurvePV[1] = pNear.m_vUVCurvePV[1];
                        pStart.m_v3DCurvePV[1] = pNear.m_v3DCurvePV[1];
                    }
                    else
                        ComputePointValues(vUV, pStart, null, null);
                    // The probe steps 1e-5 along the UV tangent. From u = 1.0 on a domain ending
                    // at 1.0 with tangent (1, 0), it reaches 1.00001, which is outside, so an open
                    // U direction drops the point.
                    IwVector2d vProbe = vUV + 1E-05 * pStart.m_vUVCurvePV[1];
                    if ((!bClosedU && (vProbe.x < m_vUVDomain.Min.x || vProbe.x > m_vUVDomain.Max.x)) ||
                      (!bClosedV && (vProbe.y < m_vUVDomain.Min.y || vProbe.y > m_vUVDomain.Max.y)))
                        continue;
                    AddStartPoint(pStart);
                }
            }
        }

        // A curve running along a domain boundary is traced from its breaks like any other; the
        // boundary curve itself, parameterized by the surface, would add a second UV curve
        // without the dropped curve's parameters.
        public override void TestIsoCurve(IwSrfParamType eSurfParam, double dParam, out bool rbBoundaryIsSolution)
        {
            rbBoundaryIsSolution = false;
        }

        public void SetCurveIsOnSurface(bool bBool)
        {
            m_bCurveIsOnSurface = bBool;
        }

        public override int DoTrace(double pdOpt3DApproximationTol, double pdOptAngleTolRadians,
          List<IwCurve> p3DCurves, List<IwCurve> pSurfaceUVCurves, List<double> pDeviations)
        {
            // The tolerances are kept in fields for the step, point and span checks made while
            // tracing.
            m_d3DApproximationTol = pdOpt3DApproximationTol;

            m_dAngleTolRadians = pdOptAngleTolRadians;

            using IDisposable checkout = ObjectPool.CheckoutList<IwCurve>(32, out var output);
            using IDisposable checkout2 = ObjectPool.CheckoutList<IwCurve>(32, out var output2);
            using IDisposable checkout3 = ObjectPool.CheckoutList(32, out List<double> output3);
            using IDisposable checkout4 = ObjectPool.CheckoutList(64, out m_pCurveKnotVector);
            using IDisposable checkout5 = ObjectPool.CheckoutList(64, out m_pCurveBreaks);
            // Steps stop at the curve's knots; pieces end at the interval's ends, at knots where
            // the curve is not tangent continuous and (added by FindSolutionsOnBoundaryCurve)
            // where it crosses the domain boundary.
            using IDisposable checkout6 = ObjectPool.CheckoutList(64, out List<double> knots);
            // All knots plus the interval ends go into the knot vector. my_add_break keeps it
            // sorted and free of near-duplicates, and ComputeStepSize binary-searches it for the
            // span that holds a parameter.
            m_crCurveToDrop.GetKnots(knots);
            knots.Add(m_vInterval.Min);
            knots.Add(m_vInterval.Max);
            my_add_break(m_pCurveBreaks, m_vInterval.Min);
            my_add_break(m_pCurveBreaks, m_vInterval.Max);
            foreach (double dKnot in knots)
            {
                if (dKnot < m_vInterval.Min || dKnot > m_vInterval.Max)
                    continue;
                my_add_break(m_pCurveKnotVector, dKnot);
                m_crCurveToDrop.ContinuityAtParameter(dKnot, out IwContinuityType eContinuity);
                // Continuity below G1 marks a corner in the curve, so that knot also becomes a
                // break.
                if (eContinuity < IwContinuityType.GeometricContinuity1)
                    my_add_break(m_pCurveBreaks, dKnot);
            }
            // Start points are made after the boundary search, from the points it queued and from
            // the breaks as they stand by then.
            FindBoundaryStartPoints(output, output2, output3);
            my_make_start_points();
            List<IwTracePnt> cr = new List<IwTracePnt>(32);
            m_vStartPoints.GetAllNodes(cr);
            for (int i = 0; i < cr.Count; i++)
            {
                IwTracePnt cpTracePnt = cr[i];
                IwAssert.NotNull(cpTracePnt);
                // Every trace runs forward along the curve from its break.
                m_dCurveTraceDirection = 1.0;
                TraceCurve2(cpTracePnt, output, output2, output3);
            }

            // FindInteriorCurves adds nothing here, so the output is just the pieces traced from
            // the start points.
            FindInteriorCurves(output, output2, output3);
            if (p3DCurves != null)
                p3DCurves.AddRange(output);
            if (pSurfaceUVCurves != null)
                pSurfaceUVCurves.AddRange(output2);
            if (pDeviations != null)
                pDeviations.AddRange(output3);
            // The lists go back to the pool when the using declarations end, so the fields are
            // cleared rather than left referring to them.
            m_pCurveKnotVector = null;
            m_pCurveBreaks = null;
            return 0;
        }

        public override void FindInteriorCurves(List<IwCurve> r3DCurves, List<IwCurve> rSurfaceUVCurves, List<double> rDeviations)
        {
        }

        public override void LocalPointSolve(IwTracePnt crCurrPnt, IwVector2d crGuessUV, IwTracePnt rNextPnt, out bool rbFoundAnswer, ref IwVector2d rUVFound)
        {
            rbFoundAnswer = false;

            IwSolution rSolution = default;
            // Only rNextPnt's curve parameter chooses the target point; crCurrPnt is not read.
            m_crCurveToDrop.EvaluatePoint(rNextPnt.m_dCurveParameter, out IwVector3d curvePoint);
            m_cpSurface.LocalPointSolve(m_vWorkingUVDomain, IwSolverOperationType.Normalize, curvePoint, crGuessUV, out var solutionFound, ref rSolution);

            if (!solutionFound)
            {
                using IDisposable checkout = ObjectPool.CheckoutList(4, out List<IwSolution> output);
                // If the normal solve from the guess fails, closest points are searched with a
                // tight 1e-10 tolerance, and the one nearest the guess in |du| + |dv| is kept. For
                // guess (0.5, 0.5), the point (0.6, 0.5) with sum 0.1 beats (0.2, 0.9) with sum
                // 0.7.
                m_cpSurface.GlobalPointSolve(m_vWorkingUVDomain, IwSolverOperationType.Minimize, curvePoint, 1E-10, null, IwSolutionRequestedType.All, output);
                double num = 0.0;
                for (int i = 0; i < output.Count; i++)
                {
                    IwSolution iwSolution = output[i];
                    double num2 = Math.Abs(iwSolution.m_vStart[0] - crGuessUV.x) + Math.Abs(iwSolution.m_vStart[1] - crGuessUV.y);
                    if (i == 0)
                    {
                        num = num2;
                        rSolution = iwSolution;
                    }
                    else if (num2 < num)
                    {
                        num = num2;
                        rSolution = iwSolution;
                    }
                }
            }

            IwVector2d vector = new IwVector2d(rSolution.m_vStart[0], rSolution.m_vStart[1]);
            IwVector2d vector2 = vector - crGuessUV;
            // The UV is stored on the next point even if a gate below rejects it.
            rNextPnt.m_vUVCurvePV[0] = vector;
            // On a closed direction, a jump of more than a quarter of the domain is taken as
            // landing across the seam. With U in [0, 6.28] the limit is 1.57, so guess u = 0.1 and
            // found u = 6.2 fail.
            if (Math.Abs(vector2.x) > (m_vWorkingUVDomain.Max.x - m_vWorkingUVDomain.Min.x) / 4.0 &&
              m_cpSurface.IsClosed(m_vWorkingUVDomain, IwSrfParamType.UDirection))
            {
                rbFoundAnswer = false;
                return;
            }

            if (Math.Abs(vector2.y) > (m_vWorkingUVDomain.Max.y - m_vWorkingUVDomain.Min.y) / 4.0 &&
              m_cpSurface.IsClosed(m_vWorkingUVDomain, IwSrfParamType.VDirection))
            {
                rbFoundAnswer = false;
                return;
            }

            // The final gate: the solved UV must be the dropped curve point's foot, its offset
            // from the surface leaving the normal by no more than the approximation tolerance.
            // The distance is stored as the point's deviation.
            my_test_point(m_cpSurface, m_vWorkingUVDomain, vector, curvePoint, m_d3DApproximationTol, out var flag, out rNextPnt.m_dDeviation);
            if (!flag)
            {
                rbFoundAnswer = false;
                return;
            }

            rbFoundAnswer = true;
            rUVFound = vector;
        }

        private void my_add_break(List<double> rBreaks, double dNewBreak)
        {
            // The duplicate tolerance grows with magnitude: 1e-8 near 0, and 1.01e-6 at 100.
            double num = 1E-08 * (1.0 + Math.Abs(dNewBreak));
            int index = rBreaks.Count;
            // The list is kept ascending. The scan stops at the first larger break after testing
            // it for nearness, so both neighbours of the insertion point are tested. Adding 0.5 to
            // [0, 1] stops at 1 and inserts at index 1; adding 1 + 1e-9 returns at 1 and leaves
            // the list unchanged.
            for (int i = 0; i < rBreaks.Count; i++)
            {
                if (Math.Abs(dNewBreak - rBreaks[i]) < num)
                    return;

                if (dNewBreak < rBreaks[i])
                {
                    index = i;
                    break;
                }
            }

            // If no larger break exists, index stays at Count and the value is appended.
            rBreaks.Insert(index, dNewBreak);
        }

        public override void ComputeStepSize(IwTracePnt crCurrPnt, double dOldStepSize, out double rdNewStepSize)
        {
            double dCurveParameter = crCurrPnt.m_dCurveParameter;
            // Within 1e-5 of the piece's end, a zero step is returned.
            if (Math.Abs(dCurveParameter - m_vWorkingInterval.Max) < 1E-05)
            {
                rdNewStepSize = 0.0;
                return;
            }

            int num = 0;
            int num2 = m_pCurveKnotVector.Count - 1;
            // The binary search narrows to the adjacent knot pair around t. With knots [0, 1, 2,
            // 3] and t = 1.5, it ends at num = 1, num2 = 2.
            while (num2 > num + 1)
            {
                int num3 = (num + num2) / 2;
                if (dCurveParameter >= m_pCurveKnotVector[num3])
                    num = num3;
                else
                    num2 = num3;
            }

            double num4 = m_pCurveKnotVector[num];
            double num5 = m_pCurveKnotVector[num2];
            // The span end is capped at the piece's end, so no step passes it.
            if (num5 > m_vWorkingInterval.Max)
                num5 = m_vWorkingInterval.Max;
            // When t sits within 1e-5 of the span end, the step spans the following knot interval,
            // or is zero past the last knot.
            if (Math.Abs(num5 - dCurveParameter) < 1E-05)
            {
                if (num2 < m_pCurveKnotVector.Count - 1)
                    rdNewStepSize = m_pCurveKnotVector[num2 + 1] - num5;
                else
                    rdNewStepSize = 0.0;
                return;
            }

            if (Math.Abs(num4 - dCurveParameter) < 1E-05)
                rdNewStepSize = num5 - num4;
            // The previous step is kept unless it would overrun the span end, in which case it is
            // cut to land on it. With t = 0.7 and span end 1, an old step of 0.5 becomes 0.3 and
            // an old step of 0.2 stays 0.2. A step at or below 1e-10 becomes the whole rest of the
            // span.
            if (dCurveParameter + dOldStepSize > num5)
                rdNewStepSize = num5 - dCurveParameter;
            else if (dOldStepSize > 1E-10)
                rdNewStepSize = dOldStepSize;
            else
                rdNewStepSize = num5 - dCurveParameter;
        }

        public void TraceCurve2(IwTracePnt rStartPoint, List<IwCurve> r3DCurves, List<IwCurve> rSurfaceUVCurves, List<double> rDeviations)
        {
            // The start point heads m_vCurvePoints, which is what ComputeNextPoint compares with
            // FirstNodeInList.
            m_vCurvePoints.Append(rStartPoint);
            IwTracePnt iwTracePnt = rStartPoint;
            for (int i = 0; i < m_pCurveBreaks.Count; i++)
            {
                double dCurveParameter = iwTracePnt.m_dCurveParameter;
                double num = m_pCurveBreaks[i];
                // Breaks at or within 1e-10 of the start are skipped. The first later break ends
                // the piece and the loop exits after it, so each start point yields at most one
                // piece.
                if (num < dCurveParameter + 1E-10)
                    continue;

                double dCurveParameter2 = num;
                // The working domain is the region of G1 continuity the surface reports around the
                // start UV and its tangent, cut down to the full domain. If the two don't overlap,
                // nothing is traced.
                m_vWorkingUVDomain = m_cpSurface.GetDomainWithContinuity(IwContinuityType.GeometricContinuity1, iwTracePnt.m_vUVCurvePV[0], iwTracePnt.m_vUVCurvePV[1]);
                IwExtent2d? iwExtent2d = m_vUVDomain.Intersect(in m_vWorkingUVDomain);
                if (!iwExtent2d.HasValue)
                    break;

                m_vWorkingUVDomain = iwExtent2d.Value;
                m_vWorkingInterval = new IwExtent1d(dCurveParameter, dCurveParameter2);
                // Output is flushed only when TraceCurve returns 0.
                if (TraceCurve(rStartPoint, r3DCurves) == 0)
                    FlushCurve(r3DCurves, rSurfaceUVCurves, rDeviations);
                break;
            }
        }

        public override void ComputeSpanDeviation(IwTracePnt crCurrPnt, IwTracePnt crNextPnt, double dStepSize, out double rdDeviationFound, out bool rbSatisfiesTolerances)
        {
            rdDeviationFound = 0.0;
            rbSatisfiesTolerances = false;
            // The UV tangents are derivatives with respect to the curve parameter, so scaling them
            // by the step fits them to the Hermite curve's 0 to 1 parameter.
            IwHermiteCurve iwHermiteCurve = new IwHermiteCurve(crCurrPnt.m_vUVCurvePV[0], crCurrPnt.m_vUVCurvePV[1] * dStepSize, crNextPnt.m_vUVCurvePV[0], crNextPnt.m_vUVCurvePV[1] * dStepSize);
            int num = 5;
            double num2 = 0.0;
            IwSolution rSolution = default;
            // Squared distances are compared with the squared tolerance, which avoids a square
            // root per sample.
            double num3 = m_d3DApproximationTol * m_d3DApproximationTol;
            for (int i = 0; i < num; i++)
            {
                // Five samples at 1/6 through 5/6 leave out the ends, which are already solved.
                double dT = ((double)i + 1.0) / ((double)num + 1.0);
                iwHermiteCurve.EvaluatePoint(dT, out IwVector3d rPoint);
                IwVector2d iwVector2d = new IwVector2d(rPoint.x, rPoint.y);
                iwVector2d = m_vUVDomain.ClampPoint2d(iwVector2d);
                IwVector2d rUVFound = default;
                IwTracePnt iwTracePnt = new IwTracePnt();
                iwTracePnt.m_dCurveParameter = crCurrPnt.m_dCurveParameter + dT * dStepSize;
                // Each sample's true foot is solved at the matching curve parameter, starting from
                // the Hermite point; a failed solve rejects the span.
                LocalPointSolve(crCurrPnt, iwVector2d, iwTracePnt, out var rbFoundAnswer, ref rUVFound);
                if (!rbFoundAnswer)
                {
                    rbSatisfiesTolerances = false;
                    return;
                }

                m_cpSurface.EvaluatePoint(rUVFound, out IwVector3d surfacePoint);
                IwVector3d crCurvePoint = new IwVector3d(rUVFound.x, rUVFound.y, 0.0);
                // The foot's UV, embedded with z = 0, is projected back onto the Hermite curve
                // starting from dT. If that fails, the clamped sample at dT is used instead.
                iwHermiteCurve.LocalPointSolve(iwHermiteCurve.NaturalInterval, IwSolverOperationType.Minimize, crCurvePoint, null, null, null, dT, out rbFoundAnswer, ref rSolution);
                if (rbFoundAnswer)
                {
                    iwHermiteCurve.EvaluatePoint(rSolution.m_vStart[0], out rPoint);
                    iwVector2d.x = rPoint.x;
                    iwVector2d.y = rPoint.y;
                }

                // The deviation is the 3D distance between the surface at that Hermite point and
                // the true foot. The largest is kept, and any above tolerance fails the span at
                // once.
                m_cpSurface.EvaluatePoint(iwVector2d, out rPoint);
                IwVector3d iwVector3d2 = surfacePoint;
                double num4 = iwVector3d2.DistanceBetweenSquared(in surfacePoint);
                num4 = Math.Max(num4, rPoint.DistanceBetweenSquared(in surfacePoint));
                if (num4 <= num2)
                    continue;

                num2 = num4;
                if (num2 > num3)
                {
                    rbSatisfiesTolerances = false;
                    return;
                }
            }

            rdDeviationFound = IwMath.Sqrt(num2);
            rbSatisfiesTolerances = true;
        }

        public override int ComputeNextPoint(IwTracePnt rTracePnt, double dStepSize, IwTracePnt rNextPnt, out bool rbFoundGoodPoint, out double rdDeviationFound, out double rdAngleFoundRad, out bool rbClipped, out bool rbBoundaryHit)
        {
            rdDeviationFound = 0.0;
            rdAngleFoundRad = 0.0;
            // A singular point reached mid-trace ends the piece as a boundary hit. Only the first
            // point in the list may be singular and still be stepped from.
            if (rTracePnt.m_ePointType == IwTracePointType.IW_TP_SINGULARITY && m_vCurvePoints.FirstNodeInList != rTracePnt)
            {
                rbClipped = true;
                rbBoundaryHit = true;
                rbFoundGoodPoint = false;
                return 0;
            }

            rbClipped = false;
            rbBoundaryHit = false;
            bool flag = false;
            // A step landing within 1e-10 × (1 + interval length) of the piece's end finishes the
            // piece and skips UV clipping.
            double num = 1E-10 * (1.0 + m_vInterval.Length);
            if (Math.Abs(rTracePnt.m_dCurveParameter + dStepSize - m_vWorkingInterval.Max) < num)
            {
                flag = true;
                rbClipped = true;
            }

            rNextPnt.m_ePointType = IwTracePointType.IW_TP_NORMAL;
            double num2 = dStepSize;
            if (!flag)
            {
                // Otherwise the step is cut where the line along the UV tangent leaves the domain.
                dStepSize = m_vUVDomain.ClipLine2d(rTracePnt.m_vUVCurvePV[0], rTracePnt.m_vUVCurvePV[1], dStepSize);
                double num3 = 1E-10 * (1.0 + m_vUVDomain.DiagonalVector.Length());
                if (dStepSize < num2 && m_vUVDomain.IsPoint2dOnBoundary(in rTracePnt.m_vUVCurvePV[0], num3))
                {
                    IwVector2d iwVector2d = rTracePnt.m_vUVCurvePV[1];
                    // When a point on the boundary is clipped and its tangent lies within a factor
                    // of 100 of one axis, the smaller component is zeroed so the step slides along
                    // the boundary; tangent (0.001, 1) loses its x. The step is then clipped again
                    // from its full length, and this changes the current point's stored tangent.
                    if (Math.Abs(iwVector2d.x) * 100.0 < Math.Abs(iwVector2d.y))
                    {
                        rTracePnt.m_vUVCurvePV[1].x = 0.0;
                        dStepSize = m_vUVDomain.ClipLine2d(rTracePnt.m_vUVCurvePV[0], rTracePnt.m_vUVCurvePV[1], num2);
                    }
                    else if (Math.Abs(iwVector2d.y) * 100.0 < Math.Abs(iwVector2d.x))
                    {
                        rTracePnt.m_vUVCurvePV[1].y = 0.0;
                        dStepSize = m_vUVDomain.ClipLine2d(rTracePnt.m_vUVCurvePV[0], rTracePnt.m_vUVCurvePV[1], num2);
                    }
                }

                rbClipped = false;
                rbBoundaryHit = false;
                // If there is no room to move inside the domain, it counts as a boundary hit.
                if (IwMath.IsZero(dStepSize))
                {
                    rbFoundGoodPoint = false;
                    rbBoundaryHit = true;
                    return 0;
                }

                // A material cut from a point inside the domain marks the step as ending at the
                // boundary. From a point already on the boundary, the full step is restored.
                if (dStepSize < num2 - 1E-10 * num2)
                {
                    if (!m_vUVDomain.IsPoint2dOnBoundary(in rTracePnt.m_vUVCurvePV[0], 1E-10))
                    {
                        rbClipped = true;
                    }
                    else
                    {
                        dStepSize = num2;
                    }
                }
            }

            IwVector2d iwVector2d2 = rTracePnt.m_vUVCurvePV[0] + dStepSize * rTracePnt.m_vUVCurvePV[1];
            iwVector2d2 = m_vUVDomain.ClampPoint2d(in iwVector2d2);
            bool rbFoundAnswer = false;
            IwVector2d rUVFound = default;
            // The curve parameter advances by the clipped step only if the cut took off more than
            // a sixth. A step of 0.5 clipped to 0.3 advances 0.3 (0.5 > 0.36), but one clipped to
            // 0.45 still advances 0.5.
            if (num2 > dStepSize * 1.2)
            {
                num2 = dStepSize;
            }

            rNextPnt.m_dCurveParameter = rTracePnt.m_dCurveParameter + num2;
            LocalPointSolve(rTracePnt, iwVector2d2, rNextPnt, out rbFoundAnswer, ref rUVFound);
            if (!rbFoundAnswer)
            {
                rbFoundGoodPoint = false;
                return 0;
            }

            _ = rUVFound.DistanceBetween(iwVector2d2);
            // rTracePnt is passed as the previous point when the next point's values are computed.
            ComputePointValues(rUVFound, rNextPnt, rTracePnt, null);
            IwVector2d iwVector2d3 = rNextPnt.m_vUVCurvePV[0] - rTracePnt.m_vUVCurvePV[0];
            double num4 = iwVector2d3.Length();
            iwVector2d3 = rTracePnt.m_vUVCurvePV[0] - rUVFound;
            double num5 = iwVector2d3.Length();
            // A next point that has not moved in UV means the trace stalled, and this is reported
            // as a boundary hit.
            if (num4 < 1E-10 || num5 < 1E-10)
            {
                rbFoundGoodPoint = false;
                rbBoundaryHit = true;
                return 0;
            }

            rTracePnt.m_v3DCurvePV[1].AngleBetweenInRadians(in rNextPnt.m_v3DCurvePV[1], out rdAngleFoundRad);
            // A turn in the 3D tangent beyond the angle tolerance rejects the point, unless the
            // step is already 1e-8 or smaller.
            if (rdAngleFoundRad > m_dAngleTolRadians && dStepSize > 1E-08)
            {
                rbFoundGoodPoint = false;
                return 0;
            }

            // A zero UV tangent gives no direction for the line test that follows.
            if (rTracePnt.m_vUVCurvePV[1].LengthSquared() < 1E-20)
            {
                rbFoundGoodPoint = false;
                return 0;
            }

            // A negative parameter on the current tangent line means the next point lies behind
            // the current one, and traces only run forward.
            IwGeometryUtilities.LineClosestPoint(rTracePnt.m_vUVCurvePV[0], rTracePnt.m_vUVCurvePV[1], rNextPnt.m_vUVCurvePV[0], out var rdLineParam);
            if (rdLineParam < 0.0)
            {
                rbFoundGoodPoint = false;
                return 0;
            }

            // From here, the span check alone decides whether the point is good.
            ComputeSpanDeviation(rTracePnt, rNextPnt, num2, out rdDeviationFound, out rbFoundGoodPoint);
            if (rNextPnt.m_ePointType == IwTracePointType.IW_TP_SINGULARITY)
            {
                // Arriving at a singular point clips the step so the piece ends there, which
                // matches the check at the top.
                rbClipped = true;
            }
            return 0;
        }

        public override void TestPoint(IwTracePnt rNextTSP, out bool rbDone)
        {
            rbDone = false;
        }

        public override bool IsPointOnCurve(IwVector3d crPointToTest, List<IwCurve> cr3DCurves)
        {
            return false;
        }

        private IwCurve m_crCurveToDrop;
        private IwExtent1d m_vInterval;
        /// <summary>
        /// The parameter range of the piece being traced, set per piece by TraceCurve2;
        /// ComputeStepSize and ComputeNextPoint stop at its end.
        /// </summary>
        private IwExtent1d m_vWorkingInterval;
        /// <summary>
        /// The UV domain LocalPointSolve works in: the whole domain while start points are made,
        /// and the G1 region around each piece while it is traced.
        /// </summary>
        private IwExtent2d m_vWorkingUVDomain;
        private double m_dMaxDistanceToSurface;
        private bool m_bCurveIsOnSurface;
        /// <summary>
        /// The sorted knots inside the interval, used as step limits.
        /// </summary>
        private List<double> m_pCurveKnotVector;
        /// <summary>
        /// The sorted parameters at which pieces start and end.
        /// </summary>
        private List<double> m_pCurveBreaks;
    }
}
