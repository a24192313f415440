/*
 * Runs local numeric solves on a parametric surface: it splits a uv curve where it crosses a
 * plane, lifts straight iso-parametric uv segments to 3D iso curves, clips break lists to an
 * interval, and finds curve–surface intersections, point projections and extrema, and
 * surface–surface intersections on a plane. Each solver packs its unknowns into pooled lists of
 * ranges, periodic flags and a start vector, then runs an IwLocalSolveNd. It re-evaluates the
 * returned parameters in 3D and accepts them only against a distance tolerance. Pooled lists are
 * held by using declarations, so they are released when each method ends.
 */
using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Performance;
using Obtevia;

namespace Teltazo.SolidsSharp.Surface
{
    public abstract partial class IwSurface : IwAObject
    {
        /// <summary>
        /// used in FindPointsEqualDistanceFromTwoPoints
        /// </summary>  
        public static void my_intersect_and_split(IwCurve crUVCurve, IwExtent1d crInterval,
            IwVector3d crPlanePnt, IwVector3d crPlaneVec,
            List<double> rSplitParameters)
        {
            // The plane is written as n·x + d = 0, so d = -n·p; for n=(0,0,1) and p=(0,0,2), d=-2
            // describes the plane z=2.
            var d = -crPlaneVec.Dot(in crPlanePnt);

            // Receives the plane crossings over crInterval; the first start entry of each solution
            // is taken as the curve parameter.
            using var _ = ObjectPool.CheckoutList<IwSolution>(4, out var vPointVectorSoln);

            crUVCurve.GlobalPropertyAnalysis(crInterval,
                 IwCurvePropertyType.PlaneIntersection, d, crPlaneVec,
                 1.0e-5, vPointVectorSoln);

            for (int i = 0; i < vPointVectorSoln.Count; i++)
            {
                var soln = vPointVectorSoln[i];
                var dParam = soln.m_vStart[0];
                // index defaults to the end, so a parameter greater than every stored one is
                // appended.
                int j, index = rSplitParameters.Count;
                var insert = true;
                // Keeps rSplitParameters ascending with no two values within 1e-5, provided it was
                // sorted on entry. Example: [0.2, 0.5] with 0.35 stops at j=1 and gives [0.2,
                // 0.35, 0.5]; 0.500004 matches 0.5 and is skipped.
                for (j = 0; j < rSplitParameters.Count; j++)
                {
                    if (Math.Abs(dParam - rSplitParameters[j]) < 1.0e-5)
                    {
                        insert = false;
                        break;
                    }

                    if (dParam < rSplitParameters[j])
                    {
                        index = j;
                        break;
                    }
                }

                if (insert) rSplitParameters.Insert(index, dParam);
            }
        }

        // for use in CreateIsoParametricCurve
        private bool my_extract_iso_curve(IwSurface crSurface,
            IwExtent2d crUVDomain,
            IwCurve crUVCurveToLift,
            IwExtent1d crInterval,
            double d3DApproximationTolerance,
            double rdMaxDistToSurf,
            out IwCurve? rp3dCurve)
        {
            rp3dCurve = null;
            rdMaxDistToSurf = 0;
            // Only straight uv segments pass: degree at most 1, an analytic curve must be an
            // IwLine, and a B-spline may have at most two control points.
            if (crUVCurveToLift.Degree > 1) return false;
            if (crUVCurveToLift is IwAnalyticCurve)
            {
                if (crUVCurveToLift as IwLine == null) return false;
            }
            else
            {
                if (crUVCurveToLift as IwBSplineCurve != null)
                {
                    if ((crUVCurveToLift as IwBSplineCurve)!.NumberControlPoints > 2)
                        return false;
                }
            }

            // s and e are domain-clamped copies used to build the trim interval; ps is clamped
            // below only in the coordinate that stays fixed.
            crUVCurveToLift.GetEnds(out var ps, out var pe);
            var s = new IwVector2d(ps.x, ps.y);
            var e = new IwVector2d(pe.x, pe.y);
            s = crUVDomain.ClampPoint2d(in s);
            e = crUVDomain.ClampPoint2d(in e);

            IwCurve rUIsoParamCurve = null;
            var bFlipped = false;
            var rVIvl = new IwExtent1d();

            // the curve is an iso parametric curve in the v direction, so extract a u-parameter curve on the surface
            if (Math.Abs(ps.x - pe.x) < 1.0e-10 * (1.0 + crUVDomain.DiagonalVector.x) &&
                Math.Abs(ps.y - pe.y) > 1.0e-10 * (1.0 + crUVDomain.DiagonalVector.y))
            {
                if (ps.x < crUVDomain.Min.x)
                    ps.x = crUVDomain.Min.x;
                else if (ps.x > crUVDomain.Max.x) ps.x = crUVDomain.Max.x;

                // A segment that runs toward decreasing v marks the lifted curve for reversal
                // after trimming.
                if (ps.y > pe.y)
                    bFlipped = true;

                rVIvl = new IwExtent1d(s.y, e.y, true);
                // The extraction domain keeps the full u range but is narrowed in v to the
                // segment's span.
                var temp2d = crUVDomain.Min;
                var temp2d2 = crUVDomain.Max;
                temp2d.y = rVIvl.Min;
                temp2d2.y = rVIvl.Max;
                var rModUVDomain = new IwExtent2d(in temp2d, in temp2d2);

                crSurface.CreateIsoParametricCurve(IwSrfParamType.UDirection,
                    ps.x, d3DApproximationTolerance / 3,
                    out rUIsoParamCurve, rModUVDomain);
                if (rUIsoParamCurve == null)
                    return false;

                // A degenerate iso curve is returned directly, without the knot checks, trimming
                // and reparameterization below.
                if (rUIsoParamCurve.IsDegenerate())
                {
                    rp3dCurve = rUIsoParamCurve;
                    rdMaxDistToSurf = 0;
                    return true;
                }
            }
            // the curve is an iso parametric curve in the u-direction, so extract a v-parameter curve on the surface
            else if (Math.Abs(ps.y - pe.y) < 1.0e-10 * (1.0 + crUVDomain.DiagonalVector.y) &&
                     Math.Abs(ps.x - pe.x) > 1.0e-10 * (1.0 + crUVDomain.DiagonalVector.x))
            {
                if (ps.y < crUVDomain.Min.y)
                    ps.y = crUVDomain.Min.y;
                else if (ps.y > crUVDomain.Max.y) ps.y = crUVDomain.Max.y;

                if (ps.x > pe.x)
                    bFlipped = true;

                rVIvl = new IwExtent1d(s.x, e.x, true);
                var temp2d = crUVDomain.Min;
                var temp2d2 = crUVDomain.Max;
                temp2d.x = rVIvl.Min;
                temp2d2.x = rVIvl.Max;
                var rModUVDomain = new IwExtent2d(temp2d, temp2d2);

                crSurface.CreateIsoParametricCurve(IwSrfParamType.VDirection,
                    ps.y, d3DApproximationTolerance / 3,
                    out rUIsoParamCurve, rModUVDomain);
                if (rUIsoParamCurve == null)
                    return false;

                if (rUIsoParamCurve.IsDegenerate())
                {
                    rp3dCurve = rUIsoParamCurve;
                    rdMaxDistToSurf = 0;
                    return true;
                }
            }
            else
            {
                // Diagonal segments, and segments whose ends coincide in both coordinates, are
                // rejected.
                return false;
            }

            var v1D = new List<double>(256);
            var v2L = new List<int>(256);
            // Fills the knot values and their multiplicities.
            rUIsoParamCurve.GetKnots(v1D, v2L);
            var lDegree = rUIsoParamCurve.Degree;

            // Rejects a curve whose end knot multiplicity exceeds degree + 1; for a cubic, a start
            // multiplicity of 5 is more than 4 and returns false.
            if (v2L[0] > lDegree + 1) return false;

            if (v2L[v2L.Count - 1] > lDegree + 1)
                return false;

            // Trims to the segment span, reverses it when the uv segment ran backwards, and then
            // maps the parameters onto crInterval, so the 3D curve shares the uv curve's parameter
            // range.
            rUIsoParamCurve.Trim(ref rVIvl);
            if (bFlipped)
            {
                rUIsoParamCurve.ReverseParameterization(rUIsoParamCurve.NaturalInterval, ref rVIvl);
            }

            rUIsoParamCurve.EditParameterization(crInterval);

            rp3dCurve = rUIsoParamCurve;
            rdMaxDistToSurf = 0;
            return true;
        }

        // for use in CreateIsoParametricCurve
        private void my_set_up_breaks(List<double> rBreaks, IwExtent1d rIvl)
        {
            // Drops leading breaks outside rIvl (tolerance 1e-10); if none remain, the list is
            // seeded with rIvl.Min. rBreaks must be non-empty on entry, because rBreaks[0] is read
            // first.
            while (!rIvl.ContainsValue(rBreaks[0], 1.0e-10))
            {
                rBreaks.RemoveAt(0);
                if (rBreaks.Count == 0)
                {
                    rBreaks.Add(rIvl.Min);
                    break;
                }
            }

            // Prepends Min unless the first break already lies within 1e-5 of it. Example with
            // [-1, 0.3, 0.7, 2] and [0,1]: -1 is dropped, then 0 is inserted, giving [0, 0.3, 0.7,
            // 2].
            if (Math.Abs(rBreaks[0] - rIvl.Min) > 1.0e-5)
                rBreaks.Insert(0, rIvl.Min);


            // Trailing breaks outside the interval are dropped, but at least one is kept.
            // Continuing the example, 2 is removed and 1 is appended below, giving [0, 0.3, 0.7,
            // 1].
            while (!rIvl.ContainsValue(rBreaks[rBreaks.Count - 1], 1.0e-10))
            {
                ArrayListUtils.RemoveLast(rBreaks);
                if (rBreaks.Count == 1) break;
            }

            if (Math.Abs(rBreaks[rBreaks.Count - 1] - rIvl.Max) > 1.0e-5)
                rBreaks.Add(rIvl.Max);
        }

        /// <summary>
        /// just calls the full featured version
        /// </summary>
        public void LiftCurve(IwCurve crUVCurveToLift,
            double d3DApproximationTolerance,
            out double rdMaxDistToSurf, out IwCurve? rp3dCurve)

        {
            // Lifts over the surface's whole natural uv domain and the curve's own natural
            // interval, passing true for the last flag.
            LiftCurve(NaturalUVDomain, crUVCurveToLift,
                crUVCurveToLift.NaturalInterval,
                d3DApproximationTolerance,
                out rdMaxDistToSurf, out rp3dCurve, true);
        }

        /// <summary>
        /// Solves for the unknowns (t, u, v) from the given guesses within crInterval and
        /// crUVDomain, with no periodic wrapping. An intersection is reported only if the final 3D
        /// gap is under dDistanceTolerance; otherwise rUVFound is left unchanged.
        /// </summary>
        public virtual void LocalCurveIntersect(IwExtent2d crUVDomain,
            IwCurve crCurve, IwExtent1d crInterval,
            double dDistanceTolerance,
            IwVector2d crUVGuess, double dTGuess,
            out bool rbFoundIntersection, ref IwVector2d rUVFound,
            out double rdTFound, out double rdDeviation)
        {
            rbFoundIntersection = false;
            rdTFound = 0;
            rdDeviation = 0;

            // aDeltas receives the solved (t, u, v) vector in the same order as aRanges and
            // aInitVector.
            using var _0 = ObjectPool.CheckoutList<double>(3, out var aDeltas);

            using var _1 = ObjectPool.CheckoutList<IwExtent1d>(3, out var aRanges);
            aRanges.Add(crInterval);
            aRanges.Add(new IwExtent1d(crUVDomain.Min.x, crUVDomain.Max.x, false));
            aRanges.Add(new IwExtent1d(crUVDomain.Min.y, crUVDomain.Max.y, false));

            using var _2 = ObjectPool.CheckoutList<bool>(3, out var aPeriodic);
            aPeriodic.Add(false);
            aPeriodic.Add(false);
            aPeriodic.Add(false);

            using var _3 = ObjectPool.CheckoutList<double>(3, out var aInitVector);
            aInitVector.Add(dTGuess);
            aInitVector.Add(crUVGuess.x);
            aInitVector.Add(crUVGuess.y);

            bool bOk;
            var fCSIntersect = new IwCSIntersectENFO(crCurve, this, 1.0e-20);
            var pItt = new IwLocalSolveNd(fCSIntersect, aRanges, aPeriodic);
            pItt.SetDesiredAccuracy(1.0e-15);
            pItt.SetStepCuttingEnabled(true);
            // The solver is configured with step cutting, a limit of 6 total boundary hits and at
            // most 40 iterations; its termination length is four times the distance tolerance.
            pItt.SetBoundaryHandler(IwBoundaryHandlerType.TotalBoundaryHits, 6);
            pItt.SetMaximumItterations(40);
            pItt.SolveIt(aInitVector, dDistanceTolerance * 4, out bOk, aDeltas);
            // If the solve fails, the guesses are kept, so the distance checks below still judge
            // the starting point.
            var t = dTGuess;
            var ss = crUVGuess;
            if (bOk)
            {
                t = aDeltas[0];
                ss = new IwVector2d(aDeltas[1], aDeltas[2]);
            }

            var rCurveNTangentN = new IwVector3d[2];
            // Derivative order 1 fills index 0 with the curve point and index 1 with its tangent.
            crCurve.Evaluate(t, 1, true, rCurveNTangentN);
            var vBary = new IwVector3d();
            EvaluatePoint(ss, out vBary);
            var dDist = rCurveNTangentN[0].DistanceBetween(in vBary);
            var vN = new IwVector3d();
            EvaluateNormal(in ss, true, true, out vN);

            // The zero-distance threshold scales with the point's magnitude: a point with largest
            // coordinate 100 gives about 1.01e-8.
            var dPerpTol = 1 + vBary.MaxDimension;
            // A remaining gap where the surface normal is perpendicular to the curve tangent
            // (angle tolerance 5) means the curve runs nearly tangent to the surface there. A
            // distance minimization is then tried, and its result replaces the current one only if
            // it is closer.
            if (dDist > dPerpTol * 1.0e-10 && vN.IsPerpendicularTo(rCurveNTangentN[1], 5.0))
            {
                IwSolution soln = default;
                LocalCurveSolve(crUVDomain, crCurve, crInterval,
                    IwSolverOperationType.Minimize, dDistanceTolerance,
                    null, null,
                    ss, t, out var bWelcome, ref soln);
                if (bWelcome && soln.m_vStart.m_dSolutionValue < dDist)
                {
                    dDist = soln.m_vStart.m_dSolutionValue;
                    t = soln.m_vStart[0];
                    ss.x = soln.m_vStart[1];
                    ss.y = soln.m_vStart[2];
                }
            }


            // Success depends only on the final measured distance, whichever path produced it.
            if (dDist < dDistanceTolerance)
            {
                rbFoundIntersection = true;
                rUVFound = ss;
                rdTFound = t;
                rdDeviation = dDist;
            }
        }

        /// <summary>
        /// UVGuess is the initial guess; cpdOptTargetDistance will be used for distance-to-plane computation in an optimize ENFO. crUVDomain and the PeriodicUVDomain are
        /// both queried because some surfaces (i.e. an analytic cone or plane) have a finite U-V domain that doesn't wrap but the have a period that made it easier to handle.
        /// </summary>
        public virtual void LocalPointSolve(IwExtent2d crUVDomain,
            IwSolverOperationType eSolverOperation,
            IwVector3d crTestPoint, IwVector2d crUVGuess, out bool rbFoundAnswer,
            ref IwSolution rSolution)
        {
            // Forwards to the full overload with no target distance or direction, so
            // DirectedAtGivenDistance cannot be used through this overload.
            LocalPointSolve(crUVDomain, eSolverOperation, crTestPoint, crUVGuess, null, null, out rbFoundAnswer, ref rSolution);
        }
        public virtual void LocalPointSolve(IwExtent2d crUVDomain,
            IwSolverOperationType eSolverOperation,
            IwVector3d crTestPoint, IwVector2d crUVGuess,
            double? cpdOptTargetDistance, IwVector3d? cpOptVector, out bool rbFoundAnswer,
            ref IwSolution rSolution)
        {
            IwAssert.IsTrue(eSolverOperation == IwSolverOperationType.Minimize ||
                            eSolverOperation == IwSolverOperationType.Maximize ||
                            eSolverOperation == IwSolverOperationType.Normalize ||
                            eSolverOperation == IwSolverOperationType.None ||
                            eSolverOperation == IwSolverOperationType.DirectedAtGivenDistance);
            // The normal-projection evaluator is created once and reused; Init below resets it for
            // each call.
            sEvalFun_LocalPointSolve ??= new IwFindPSNormalENFO();

            using var _ = ObjectPool.CheckoutList<double>(2, out var aDeltas);

            // None mode skips the solver and repeatedly projects onto the tangent plane, clamping
            // each step to crUVDomain.
            if (eSolverOperation == IwSolverOperationType.None)
            {
                rbFoundAnswer = false;
                var vUVLoc = crUVGuess;
                var vP0 = new IwVector3d();
                var lOutOfBoundsCount = 0;
                EvaluatePoint(vUVLoc, out vP0);
                // Convergence threshold 1e-10 scaled by 1 plus the largest coordinate, squared so
                // it can be compared with squared distances.
                var dErrorMag =1e-10 * (1.0 + vP0.MaxDimension);
                var dErrorMagSquared = dErrorMag * dErrorMag;

                if (crTestPoint.DistanceBetweenSquared(in vP0) < dErrorMagSquared)
                {
                    rbFoundAnswer = true;
                }
                else
                {
                    var vNewUV = new IwVector2d();
                    int i;
                    for (i = 0; i < 100; i++)
                    {
                        DropPointToTangentPlane(vUVLoc, true, true, crTestPoint,
                            out vNewUV);
                        // Out-of-domain steps are counted in total, not consecutively; the fourth
                        // one ends the loop. Earlier ones are clamped back into the domain and
                        // iteration continues.
                        if (!crUVDomain.ContainsPoint2d(in vNewUV, 1.0e-10))
                        {
                            lOutOfBoundsCount++;
                            if (lOutOfBoundsCount == 4)
                                break;
                        }

                        vUVLoc = crUVDomain.ClampPoint2d(in vNewUV);
                        var vNewP = new IwVector3d();
                        EvaluatePoint(vUVLoc, out vNewP);
                        // Convergence means successive surface points moved less than the
                        // threshold. Raising i to 98 lets exactly one more iteration run before
                        // the loop ends.
                        if (vNewP.DistanceBetweenSquared(in vP0) < dErrorMagSquared)
                        {
                            if (i < 98) i = 98; //it is going to terminate with no change
                            rbFoundAnswer = true;
                        }

                        vP0 = vNewP;
                    }

                    // Without convergence rSolution is left untouched.
                    if (!rbFoundAnswer)
                        return;
                }

                rSolution.m_eSolutionType = IwSolutionType.SingleValue;
                rSolution.m_vStart.m_dSolutionValue = vP0.DistanceBetween(in crTestPoint);
                rSolution.m_vStart[0] = vUVLoc.x;
                rSolution.m_vStart[1] = vUVLoc.y;
                return;
            }

            using var _2 = ObjectPool.CheckoutList<IwExtent1d>(2, out var aRanges);
            using var _3 = ObjectPool.CheckoutList<bool>(2, out var aPeriodic);
            using var _4 = ObjectPool.CheckoutList<double>(2, out var aInitVector);
            rbFoundAnswer = false;
            aRanges.Add(new IwExtent1d(crUVDomain.Min.x, crUVDomain.Max.x, false));
            aRanges.Add(new IwExtent1d(crUVDomain.Min.y, crUVDomain.Max.y, false));

            // Ranges come from crUVDomain but wrapping comes from PeriodicUVDomain, as the summary
            // above explains.
            aPeriodic.Add(PeriodicUVDomain.IsPeriodicU);
            aPeriodic.Add(PeriodicUVDomain.IsPeriodicV);

            aInitVector.Add(crUVGuess.x);
            aInitVector.Add(crUVGuess.y);

            IwEvalNFunctionsObject? pEval = null;
            // The directed mode requires both optional inputs; the asserts check this before
            // .Value is read.
            if (eSolverOperation == IwSolverOperationType.DirectedAtGivenDistance)
            {
                IwAssert.IsTrue(cpdOptTargetDistance.HasValue);
                IwAssert.IsTrue(cpOptVector.HasValue);
                pEval = new IwFindPSDirectedDistanceENFO();
                (pEval as IwFindPSDirectedDistanceENFO)!.Init(crTestPoint, crUVGuess, this, 1.0e-20, cpdOptTargetDistance.Value,
                    cpOptVector.Value);
            }
            else
            {
                pEval = sEvalFun_LocalPointSolve;
                (pEval as IwFindPSNormalENFO)!.Init(crTestPoint, this, 1.0e-20, eSolverOperation);
            }
            var pItt = new IwLocalSolveNd(pEval, aRanges, aPeriodic);
            pItt.SetBoundaryHandler(IwBoundaryHandlerType.TotalBoundaryHits, 3);
            var dTerminationLen = 1.0e-10;
            pItt.SolveIt(aInitVector, dTerminationLen, out var solved, aDeltas);

            // A failed solve still counts as found when it stopped out of bounds, except in
            // Normalize mode; any other failure reports no answer.
            rbFoundAnswer = true;
            if (!solved &&
                (pItt.m_eTerminationReason != IwTerminationReasonType.OutOfBounds ||
                 eSolverOperation == IwSolverOperationType.Normalize))
            {
                rbFoundAnswer = false;
                return;
            }

            rSolution.m_eSolutionType = IwSolutionType.SingleValue;
            var vTemp = new IwVector3d();
            // The distance is recomputed from the surface point at the returned uv rather than
            // taken from the solver.
            var vTemp2d = new IwVector2d(aDeltas[0], aDeltas[1]);
            EvaluatePoint(vTemp2d, out vTemp);

            rSolution.m_vStart.m_dSolutionValue = vTemp.DistanceBetween(in crTestPoint);
            rSolution.m_vStart[0] = aDeltas[0];
            rSolution.m_vStart[1] = aDeltas[1];
        }

        public void LocalPlaneSurfaceIntersect(IwExtent2d crUVDomain,
            IwSurface crOtherSurface, IwExtent2d crOtherUVDomain,
            double dDistanceTolerance,
            IwVector2d crUVGuess, IwVector2d crOtherUVGuess,
            IwVector3d crPlaneOrigin, IwVector3d crPlaneNormal,
            out bool rbFoundAnswer, ref IwSolution rSolution)
        {
            rbFoundAnswer = false;
            using var _ = ObjectPool.CheckoutList<double>(4, out var aDeltas);
            var bOk = false;
            // bIfFlipped is reset to false before it is passed to the evaluator.
            bool bIfFlipped = true;


            using var _2 = ObjectPool.CheckoutList<IwExtent1d>(4, out var aRanges);

            aRanges.Add(new IwExtent1d(crUVDomain.Min.x, crUVDomain.Max.x, false));
            aRanges.Add(new IwExtent1d(crUVDomain.Min.y, crUVDomain.Max.y, false));

            aRanges.Add(new IwExtent1d(crOtherUVDomain.Min.x, crOtherUVDomain.Max.x, false));
            aRanges.Add(new IwExtent1d(crOtherUVDomain.Min.y, crOtherUVDomain.Max.y, false));

            using var _3 = ObjectPool.CheckoutList<bool>(4, out var aPeriodic);
            aPeriodic.Add(false);
            aPeriodic.Add(false);
            aPeriodic.Add(false);
            aPeriodic.Add(false);

            using var _4 = ObjectPool.CheckoutList<double>(4, out var aInitVector);
            aInitVector.Add(crUVGuess.x);
            aInitVector.Add(crUVGuess.y);
            aInitVector.Add(crOtherUVGuess.x);
            aInitVector.Add(crOtherUVGuess.y);

            bIfFlipped = false;

            var temp3d = crPlaneNormal;
            temp3d.Unitize();

            // The evaluator gets (tolerance/100)²: a tolerance of 1e-3 gives 1e-5, passed as
            // 1e-10.
            var dONormTol = dDistanceTolerance / 100;
            var fSSPIntersect = new IwSSPIntersectENFO(this,
                crOtherSurface, bIfFlipped, crPlaneOrigin, temp3d,
                dONormTol * dONormTol);
            // Four unknowns: u, v on this surface followed by u, v on crOtherSurface, bounded by
            // their domains without wrapping. At most 20 iterations and 3 boundary hits are
            // allowed.
            var pItt = new IwLocalSolveNd(fSSPIntersect, aRanges, aPeriodic);
            pItt.SetDesiredAccuracy(1.0e-20);
            pItt.SetBoundaryHandler(IwBoundaryHandlerType.TotalBoundaryHits, 3);
            pItt.SetMaximumItterations(20);
            pItt.SolveIt(aInitVector, dDistanceTolerance * 4, out bOk, aDeltas);

            if (bOk)
            {
                //but it might not be within the distance tolerance
                var vLoc1 = new IwVector3d();
                var vLoc2 = new IwVector3d();
                var defPnt = new IwVector2d(aDeltas[0], aDeltas[1]);
                EvaluatePoint(defPnt, out vLoc1);
                var defPnt2 = new IwVector2d(aDeltas[2], aDeltas[3]);
                crOtherSurface.EvaluatePoint(defPnt2, out vLoc2);
                var dLen = vLoc1.DistanceBetween(in vLoc2);

                // A converged solve is accepted only when the two surface points are within
                // dDistanceTolerance; m_lNumVariables records that all four parameters are filled.
                if (dLen < dDistanceTolerance)
                {
                    //but it might not be within the surface bounds
                    rbFoundAnswer = true;
                    rSolution.m_lNumVariables = 4;
                    rSolution.m_eSolutionType = IwSolutionType.SingleValue;
                    rSolution.m_vStart.m_dSolutionValue = dLen;
                    rSolution.m_vStart[0] = aDeltas[0];
                    rSolution.m_vStart[1] = aDeltas[1];
                    rSolution.m_vStart[2] = aDeltas[2];
                    rSolution.m_vStart[3] = aDeltas[3];
                }
            }
        }
    }
}
