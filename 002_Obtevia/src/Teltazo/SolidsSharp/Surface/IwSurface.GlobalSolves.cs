using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Performance;
using Obtevia;
using OblaVio.CurveAnalysis;
using System;
using System.Collections.Generic;

namespace Teltazo.SolidsSharp.Surface
{
    public abstract partial class IwSurface : IwAObject
    {
        //! Allow subclasses to get to the relinker protected class
        public Relinker UnlinkTemporarily()
        {
            // The relinker is created while the surface is still linked, so it captures the
            // current owner before Unlink detaches it.
            Relinker pRelinker = new Relinker(this, SurfaceOwner);
            Unlink();
            return pRelinker;
        }

        //! This curve MUST lie completely on the surface. If it does partially then answers may be wrong.
        //! justDetectCoincidence tells us to return whether we fit with a range of values - just a Boolean type solution.
        public void GlobalCurveIntersect(IwExtent2d crUVDomain, IwCurve crCurve, IwExtent1d crInterval, double dDistanceTolerance, List<IwSolution> rSolutions, bool justDetectCoincidence = false)
        {
            rSolutions.Clear();
            // Straight curves go to the line solver instead, using the two vectors the curve fills
            // at parameter 0.
            if (CurveAnalysis.IsLine(crCurve))
            {
                Span<IwVector3d> points = stackalloc IwVector3d[2];
                crCurve.Evaluate(0, 1, points);
                GlobalLineIntersect(crUVDomain, points[0], points[1], crInterval, false, dDistanceTolerance, rSolutions);
                return;
            }
            GlobalCurveIntersectGeneral(crUVDomain, crCurve, crInterval, dDistanceTolerance, rSolutions, justDetectCoincidence);
        }

        /// <summary>
        /// The curve-surface intersection through the coincidence check and the global solver on
        /// the curve and surface caches, for any curve (lines included; GlobalCurveIntersect sends
        /// lines to GlobalLineIntersect, whose generic form comes back here).
        /// </summary>
        protected void GlobalCurveIntersectGeneral(IwExtent2d crUVDomain, IwCurve crCurve, IwExtent1d crInterval, double dDistanceTolerance,
            List<IwSolution> rSolutions, bool justDetectCoincidence)
        {
            rSolutions.Clear();
            IwSolution intersectSolution = new IwSolution();
            bool pbUVRestricted = false;
            //! Try for a trivial solution. This will be in the form of a range of values. The simplest of these entails finding the
            //! start and end of the curve being inside the UV domain.
            SimpleCoincidenceChecker(crUVDomain, crCurve, crInterval, dDistanceTolerance, out pbUVRestricted, ref intersectSolution);

            // The trivial check showed the curve lies within the UV domain. Its coincidence range
            // is built directly from the trimmed UV curves, with no global solve.
            if (pbUVRestricted == true)
            {
                //! We keep it simple here - just used for definitely fully embedded curves
                if (justDetectCoincidence == true)
                {
                    IwSolution pSolution = new IwSolution();
                    pSolution.m_eSolutionType = IwSolutionType.RangeOfValues;

                    rSolutions.Add(pSolution);

                    return;
                }

                List<IwCurve> apStartCurves = new List<IwCurve>();
                DropAndTrimCurve(crUVDomain, crCurve, crInterval, dDistanceTolerance, out double dMinD1, out double dMinD2, apStartCurves, false, false);

                // A single composite UV curve may run along a seam. Its copy on the other side of
                // the seam is added so that both UV images are reported.
                if (apStartCurves.Count == 1 && apStartCurves[0] is IwUVCompositeCurve)
                {
                    (apStartCurves[0] as IwUVCompositeCurve).GetBothSidesIfSeam(apStartCurves);
                }

                IwSolution pSolution1 = new IwSolution();

                for (int i = 0; i < apStartCurves.Count; i++)
                {
                    IwCurve pCurveChild = apStartCurves[i];
                    IwExtent1d oInt = pCurveChild.NaturalInterval;
                    // Each range holds three variables: the curve parameter, then the u and v of
                    // the UV curve at that point.
                    pSolution1.m_lNumVariables = 3;
                    pSolution1.m_eSolutionType = IwSolutionType.RangeOfValues;

                    IwVector3d point = new IwVector3d();

                    pCurveChild.EvaluatePoint(oInt.Min, out point);
                    pSolution1.m_vStart.m_dSolutionValue = dMinD1;
                    pSolution1.m_vStart[0] = oInt.Min;
                    pSolution1.m_vStart[1] = point.x;
                    pSolution1.m_vStart[2] = point.y;

                    pCurveChild.EvaluatePoint(oInt.Max, out point);
                    pSolution1.m_vEnd.m_dSolutionValue = dMinD1;
                    pSolution1.m_vEnd[0] = oInt.Max;
                    pSolution1.m_vEnd[1] = point.x;
                    pSolution1.m_vEnd[2] = point.y;



                    rSolutions.Add(pSolution1);
                }

                return;
            }
            IwSurfaceCacheRef pIntersCurveCacheRef = GetCache(true);
            IwAssert.NotNull(pIntersCurveCacheRef);
            IwCurveCacheRef pCurveCacheRef = crCurve.GetCache(true);
            IwAssert.NotNull(pCurveCacheRef);
            IwTreeRef<int> pTreeCurve = pCurveCacheRef.Tree;
            IwAssert.NotNull(pTreeCurve);
            IwTreeRef<int> pTreeSurface = pIntersCurveCacheRef.Tree;
            IwAssert.NotNull(pTreeSurface);

            // pbUVRestricted is always false when this line is reached.
            IwCSIGlobalSolverRef pCsiGlobalSolverRef = new IwCSIGlobalSolverRef(pTreeCurve, pTreeSurface, pbUVRestricted, crInterval, crUVDomain);
            // The very large value acts as no distance cut-off for the intersection solve.
            pCsiGlobalSolverRef.SolveIt(IwSolverOperationType.Intersect, IwSolutionRequestedType.All, dDistanceTolerance, 1.7976931348623158e+307, null, rSolutions);

            //! Merge neighbouring solutions that belong to the same stretch of curve lying on the surface.
            IwVector2d domDiagVec = crUVDomain.DiagonalVector;
            // Merge pass over the solver output. i1 is the last kept entry and i the candidate.
            // Entries merged into i1 are dropped, and the others are packed down to i1 + 1, so the
            // list is compacted in place.
            int i1 = 0;
            for (int i = 1; i < rSolutions.Count; i++)
            {
                bool bCurveHit = false;
                bool bStartClamped = false;
                IwSolution pSolution1 = rSolutions[i1];
                IwSolutionEnd pEndHold = pSolution1.m_vStart;
                if (pSolution1.m_eSolutionType == IwSolutionType.RangeOfValues)
                {
                    pEndHold = pSolution1.m_vEnd;
                }
                //! Find the next corresponding start...this is a case where we are following the same seam through to the end.
                int lReplacement = i;
                double uvTolerance = 1.0E-10;
                double dScale = 1.0;
                // Curve-parameter match window, scaled by the candidate's start parameter. For
                // example, a start of 3.0 gives 1e-10 * (1 + 3.0) = 4e-10.
                double dTestDis = uvTolerance * (dScale + Math.Abs(rSolutions[i].m_vStart[0]));
                // Look ahead among later starts at the same curve parameter as the held end. The
                // nearest one in UV (by L1 distance) is chosen. The search stops at the first
                // start that does not match, so it assumes matching starts come next to each other
                // in the list.
                for (int j = i + 1; j < rSolutions.Count; j++)
                {
                    double dDenominator = pEndHold[0];
                    if (Math.Abs(dDenominator - rSolutions[j].m_vStart[0]) < dTestDis)
                    {
                        double dOldD = Math.Abs(rSolutions[lReplacement].m_vStart[1] - pEndHold[1]) + Math.Abs(rSolutions[lReplacement].m_vStart[2] - pEndHold[2]);
                        double dNewD = Math.Abs(rSolutions[j].m_vStart[1] - pEndHold[1]) + Math.Abs(rSolutions[j].m_vStart[2] - pEndHold[2]);
                        if (dNewD < dOldD)
                        {
                            lReplacement = j;
                        }
                    }
                    else
                    {
                        break;
                    }
                }

                // Bring the chosen start into slot i so that the merge test below compares against
                // it.
                if (lReplacement != i)
                {
                    IwSolution pSolutUtil = rSolutions[lReplacement];
                    rSolutions[lReplacement] = rSolutions[i];
                    rSolutions[i] = pSolutUtil;
                }

                IwSolutionEnd pStartHold = rSolutions[i].m_vStart;
                IwVector2d dVDiff = new IwVector2d(Math.Abs(pStartHold[1] - pEndHold[1]), Math.Abs(pStartHold[2] - pEndHold[2]));
                double dUDiff = Math.Abs(pStartHold[0] - pEndHold[0]);
                // Skip the merge when, at the same curve parameter, the UV gap equals the full
                // domain span in u or in v. That is a jump across a seam or periodic edge, not a
                // real stretch of contact.
                if ((Math.Abs(dVDiff.x - domDiagVec.x) >= 1.0E-5 || dUDiff >= 1.0E-5) && (Math.Abs(dVDiff.y - domDiagVec.y) >= 1.0E-5 || dUDiff >= 1.0E-5))
                {
                    // Only try to bridge when the held end does not lie more than 1e-5 beyond the
                    // next start along the curve.
                    if (!(pEndHold[0] > pStartHold[0] + 1.0E-5))
                    {
                        //There might not really be a range, but that should be ok.
                        if (pEndHold[0] > pStartHold[0])
                        {
                            bStartClamped = true;
                        }
                        //Sample the curve between the two solutions to see whether it stays on the surface.
                        IwExtent1d Interval = new IwExtent1d(pEndHold[0], pStartHold[0], true);
                        IwVector2d UVHoldPoint = new IwVector2d(pEndHold[1], pEndHold[2]);

                        IwVector3d testPoint = new IwVector3d();
                        // Two off-centre sample fractions are used so that a curve touching the
                        // surface only at the middle of the gap is less likely to pass. Both
                        // samples must hit the surface before the two solutions are joined.
                        double dCurveU = Interval.Evaluate(0.45678);
                        crCurve.EvaluatePoint(dCurveU, out testPoint);
                        using var c = ObjectPool.CheckoutList<IwSolution>(4, out var pSolutions, null);
                        // GlobalPointSolve clears pSolutions before filling it, so each count
                        // reflects only its own sample.
                        GlobalPointSolve(crUVDomain, IwSolverOperationType.Intersect, testPoint, dDistanceTolerance, null, IwSolutionRequestedType.All, pSolutions);
                        if (pSolutions.Count >= 1)
                        {
                            dCurveU = Interval.Evaluate(0.65432);
                            crCurve.EvaluatePoint(dCurveU, out testPoint);
                            GlobalPointSolve(crUVDomain, IwSolverOperationType.Intersect, testPoint, dDistanceTolerance, null, IwSolutionRequestedType.All, pSolutions);
                            if (pSolutions.Count >= 1)
                            {
                                //We are probably dealing with a degenerate curve, which, although leading to collapse, actually has the right shape.
                                bCurveHit = true;
                            }
                        }
                    }
                }

                // On a hit, i1 absorbs solution i and stays where it is. Otherwise solution i is
                // kept as the next packed entry.
                if (bCurveHit == true)
                {
                    IwSolution pSolution2 = rSolutions[i1];
                    IwSolution pSolution3 = rSolutions[i];
                    pSolution2.m_eSolutionType = IwSolutionType.RangeOfValues;
                    // When the absorbed entry is itself a range, its end becomes the merged end.
                    // This happens only if the held end was not found to lie ahead of the next
                    // start.
                    if (pSolution3.m_eSolutionType == IwSolutionType.RangeOfValues)
                    {
                        if (bStartClamped == false)
                        {
                            pSolution2.m_vEnd = pSolution3.m_vEnd;
                            if (pSolution2.m_vStart[0] > pSolution2.m_vEnd[0]) //We have fallen back from a deeper penetration, so just abandon it.
                            {
                                IwAssert.Fails();
                            }
                        }
                    }
                    else
                    {
                        // Two single values at the same curve parameter merge into one single
                        // value, not a zero-length range.
                        if (Math.Abs(pSolution2.m_vStart[0] - pSolution3.m_vStart[0]) < 1.0E-10)
                        {
                            pSolution2.m_eSolutionType = IwSolutionType.SingleValue;
                        }
                        else
                        {
                            // Two points become a range. Its ends are swapped if needed so that
                            // the start parameter is at most the end parameter.
                            pSolution2.m_vEnd = pSolution3.m_vStart;
                            if (pSolution2.m_vStart[0] > pSolution2.m_vEnd[0])
                            {
                                IwSolutionEnd pHoldEnd = pSolution2.m_vEnd;
                                pSolution2.m_vEnd = pSolution2.m_vStart;
                                pSolution2.m_vStart = pHoldEnd;
                            }
                        }
                    }
                    rSolutions[i1] = pSolution2;
                }
                else
                {
                    ++i1;
                    IwSolution pSolutUtil = rSolutions[i];
                    rSolutions[i1] = pSolutUtil;
                }
            }

            // Cut the list to the entries packed so far. On an empty list this is skipped, because
            // i1 + 1 would be 1.
            if (rSolutions.Count > 0) ArrayListUtils.SetSize(rSolutions, i1 + 1);

            //! after finding all the intersection points between a surface and the curve, we want do some evalutions to make sure if the 
            //! solution should be a range type or a single value type
            for (int i = 0; i < rSolutions.Count; i++)
            {
                IwSolution pSolution = rSolutions[i];
                if (pSolution.m_eSolutionType == IwSolutionType.RangeOfValues)
                {
                    //! if the range of value is too large, we need to grind the range of value to catch the small coincidence part
                    if (pSolution.m_vEnd[0] - pSolution.m_vStart[0] > 0.02 * crInterval.Length)
                    {
                        pbUVRestricted = true;
                    }
                    //! try to collapse a range value to a single value 
                    if (pSolution.m_vEnd[0] - pSolution.m_vStart[0] < 1.0E-5)
                    {
                        IwVector3d pStart = new IwVector3d();
                        IwVector3d pEnd = new IwVector3d();

                        crCurve.EvaluatePoint(pSolution.m_vStart[0], out pStart);
                        crCurve.EvaluatePoint(pSolution.m_vEnd[0], out pEnd);

                        if (pStart.DistanceBetween(pEnd) < 0.01 * dDistanceTolerance)
                        {
                            pSolution.m_eSolutionType = IwSolutionType.SingleValue;
                            // The end with the smaller solution value is kept as the start. The
                            // unused end is zeroed.
                            if (pSolution.m_vStart.m_dSolutionValue < pSolution.m_vEnd.m_dSolutionValue)
                            {
                                for (int j = 0; j < 3; ++j)
                                {
                                    pSolution.m_vEnd[j] = 0.0;
                                }
                                pSolution.m_vEnd.m_dSolutionValue = 0.0;
                            }
                            else
                            {
                                for (int j = 0; j < 3; ++j)
                                {
                                    pSolution.m_vStart[j] = pSolution.m_vEnd[j];
                                    pSolution.m_vEnd[j] = 0.0;
                                }
                                pSolution.m_vStart.m_dSolutionValue = pSolution.m_vEnd.m_dSolutionValue;
                                pSolution.m_vEnd.m_dSolutionValue = 0.0;
                            }
                            crInterval.SnapToEnd(pSolution.m_vStart[0], 1.0E-10);
                        }
                        // IwSolution is written back into the list after being changed.
                        rSolutions[i] = pSolution;
                    }
                }
            }

            // Refinement pass. Point solutions are filtered, and the ranges are rebuilt from
            // curves trimmed to the UV domain. The rebuilt set replaces the list only if the trim
            // reaches the surface within tolerance and gives at least one curve.
            if (pbUVRestricted == true)
            {
                using var c = ObjectPool.CheckoutList<IwSolution>(4, out var apNewSolutions, null);
                //! check the perpendicularity
                Span<IwVector3d> avDerivs = stackalloc IwVector3d[4];

                foreach (IwSolution pSolution in rSolutions)
                {
                    // Ranges are not carried over here. They are rebuilt from the trimmed curves
                    // below.
                    if (pSolution.m_eSolutionType != IwSolutionType.RangeOfValues)
                    {
                        crCurve.Evaluate(pSolution.m_vStart[0], 1, true, avDerivs);
                        EvaluateNormal(new IwVector2d(pSolution.m_vStart[1], pSolution.m_vStart[2]), true, true, out IwVector3d avNorm);

                        //Remove solutions where the curve runs perpendicular to the surface normal.
                        if (!avDerivs[1].IsPerpendicularTo(avNorm, 2.0))
                        {
                            apNewSolutions.Add(pSolution);
                        }
                    }
                }
                //! Go for a last checks to find partial type intersections...This is more for fully embedded curves, rather than severe partial embedding.
                List<IwCurve> apEndCurves = new List<IwCurve>(2);
                DropAndTrimCurve(crUVDomain, crCurve, crInterval, dDistanceTolerance, out double dMinD1, out double dMinD2, apEndCurves, false, false);

                if (apEndCurves.Count == 1 && apEndCurves[0] is IwUVCompositeCurve)
                {
                    (apEndCurves[0] as IwUVCompositeCurve).GetBothSidesIfSeam(apEndCurves);
                }

                // dMinD1 is the reported closest distance from the trim. If it exceeds the
                // tolerance, the curve does not lie on the surface, and the solver results are
                // kept unchanged.
                if (dMinD1 <= dDistanceTolerance)
                {
                    for (int i = 0; i < apEndCurves.Count; i++)
                    {
                        IwCurve pCurveChild = apEndCurves[i];
                        IwExtent1d oInt = pCurveChild.NaturalInterval;
                        IwSolution pSolution1 = new IwSolution();
                        pSolution1.m_lNumVariables = 3;
                        pSolution1.m_eSolutionType = IwSolutionType.RangeOfValues;

                        IwVector3d point = new IwVector3d();

                        pCurveChild.EvaluatePoint(oInt.Min, out point);
                        pSolution1.m_vStart.m_dSolutionValue = dMinD1;
                        pSolution1.m_vStart[0] = oInt.Min;
                        pSolution1.m_vStart[1] = point.x;
                        pSolution1.m_vStart[2] = point.y;

                        pCurveChild.EvaluatePoint(oInt.Max, out point);
                        pSolution1.m_vEnd.m_dSolutionValue = dMinD1;
                        pSolution1.m_vEnd[0] = oInt.Max;
                        pSolution1.m_vEnd[1] = point.x;
                        pSolution1.m_vEnd[2] = point.y;

                        apNewSolutions.Add(pSolution1);
                    }

                    if (apEndCurves.Count > 0)
                    {
                        rSolutions.Clear();
                        rSolutions.AddRange(apNewSolutions);
                    }
                }
            }
        }

        //! A global way to find solutions between a surface and a curve (curves with D1+ continuity are ok)
        public void GlobalCurveSolve(IwExtent2d crUVDomain, IwCurve crCurve, IwExtent1d crInterval, IwSolverOperationType eSolverOperation, double dDistanceTolerance, double? cpdOptTargetDistance, IwVector3d[] cpOptVectors, IwSolutionRequestedType eSolutionRequested, List<IwSolution> rSolutions)
        {

            // Only these four operations are accepted. Intersection goes through
            // GlobalCurveIntersect instead.
            IwAssert.IsTrue(eSolverOperation == IwSolverOperationType.Minimize ||
                eSolverOperation == IwSolverOperationType.Maximize ||
                eSolverOperation == IwSolverOperationType.SignedDirectedMinimize3D ||
                eSolverOperation == IwSolverOperationType.Normalize);

            //Clear out the return list
            rSolutions.Clear();

            IwSurfaceCacheRef pCacheRef = GetCache(true);
            IwAssert.NotNull(pCacheRef);
            IwCurveCacheRef pCurveCacheRef = crCurve.GetCache(true);
            IwAssert.NotNull(pCurveCacheRef);
            IwTreeRef<int> pCurveTree = pCurveCacheRef.Tree;
            IwAssert.NotNull(pCurveTree);
            IwTreeRef<int> pSurfaceTree = pCacheRef.Tree;
            IwAssert.NotNull(pSurfaceTree);

            IwCSGlobalSolverRef pGlobalSolverRef = new IwCSGlobalSolverRef(pCurveTree, pSurfaceTree, crInterval, crUVDomain);

            // Without a target distance, no candidate pairs are ruled out by distance.
            double dDistanceToleranceSquared = 1.7976931348623158e+307;

            if (eSolverOperation == IwSolverOperationType.AtGivenDistance)
            {
                IwAssert.IsTrue(cpdOptTargetDistance.HasValue);
                pGlobalSolverRef.SetAtDistance(cpdOptTargetDistance.Value);
            }

            // For minimisation, a target distance limits the search to pairs closer than that
            // distance. The solver compares squared distances, so the target is squared: a target
            // of 0.5 becomes 0.25.
            if (eSolverOperation == IwSolverOperationType.Minimize)
            {
                if (cpdOptTargetDistance.HasValue)
                {
                    dDistanceToleranceSquared = cpdOptTargetDistance.Value * cpdOptTargetDistance.Value;
                }
            }

            if (eSolverOperation == IwSolverOperationType.Maximize)
            {
                // For maximisation, 0 is the default cut-off. A target distance replaces it.
                dDistanceToleranceSquared = 0; //Only do stuff that is separated...
                if (cpdOptTargetDistance.HasValue) //Max to try and remove as irrelevant...this will generally not help with perf, the objective function has to be evaluated.
                {
                    dDistanceToleranceSquared = cpdOptTargetDistance.Value * cpdOptTargetDistance.Value;
                }
            }

            if (eSolverOperation == IwSolverOperationType.SignedDirectedMinimize3D)
            {
                if (cpdOptTargetDistance.HasValue)
                {
                    // Squared from the absolute value, so a negative target still gives a positive
                    // cut-off.
                    dDistanceToleranceSquared = Math.Abs(cpdOptTargetDistance.Value) * Math.Abs(cpdOptTargetDistance.Value);
                }
            }

            pGlobalSolverRef.SolveIt(eSolverOperation,
               eSolutionRequested,
               dDistanceTolerance,
               dDistanceToleranceSquared,
               cpOptVectors,
               rSolutions);
        }

        //! Do a point solve with whatever Surface type is appropriate...
        //! A global way to find point solutions between a surface and an external point. Usually we are looking for a point that is off the surface
        //! but it is possible to identify a set of points that are also on the surface using Intersecting.
        public void GlobalPointSolve(IwExtent2d uvDomain, IwSolverOperationType eSolverOperation, IwVector3d testPoint, double tol, double? optTargetDistance, IwSolutionRequestedType eSolutionRequested, List<IwSolution> solutions)
        {
            IwAssert.IsTrue(eSolverOperation == IwSolverOperationType.Minimize || 
                eSolverOperation == IwSolverOperationType.Maximize || 
                eSolverOperation == IwSolverOperationType.Normalize || IwSolverOperationType.Intersect == eSolverOperation);

            solutions.Clear();

            // Subclasses can answer in closed form. Their answer is used only if AreAppropriate
            // accepts it. Otherwise the list is cleared and the generic tree solver runs.
            if (GlobalPointSolveImpl(uvDomain, eSolverOperation, testPoint, tol, optTargetDistance, eSolutionRequested, solutions))
            {
                if (AreAppropriate(solutions)) { return; };
                solutions.Clear();
            }

            //Singleton, only use these type
            if (sGS_GlobalPointSolveRef == null) { sGS_GlobalPointSolveRef = new IwSPGlobalSolverRef(new IwVector3d(0, 0, 0), null, new IwExtent2d()); }
            IwSurfaceCacheRef pCacheRef = GetCache(true);
            IwAssert.NotNull(pCacheRef);

            IwSPGlobalSolverRef pGlobalSolverRef = sGS_GlobalPointSolveRef;
            pGlobalSolverRef.Init(testPoint, null, uvDomain);

            // The solver writes straight into the caller's list. This lets the corner check below
            // fill it and return early.
            pGlobalSolverRef.m_pSolutions = solutions;
            // Corner solving always asks for all solutions. The requested type is applied only in
            // the full SolveIt below.
            pGlobalSolverRef.m_eSolutionRequested = IwSolutionRequestedType.All;

            if (eSolverOperation == IwSolverOperationType.Intersect || eSolverOperation == IwSolverOperationType.Minimize)
            {
                //In case of target minimize find the solutions from the corners of the uvDomain first.
                //This is to avoid the unstable solutions from points along the uvDomain boundary curve
                //or surface(supersurface).
                pCacheRef.SolveCorners(pGlobalSolverRef, uvDomain, eSolverOperation, testPoint, tol);
                // If a corner of the UV domain already gives an answer for intersection or
                // minimisation, the tree search is skipped.
                if (solutions.Count > 0)
                {
                    return;
                }
            }
            // The tree is set only after the corner check, because the early return does not need
            // it.
            pGlobalSolverRef.m_apTrees[0] = pCacheRef.Tree;

            double dDistanceTolSquared = 1.7976931348623158e+307;

            if (eSolverOperation == IwSolverOperationType.AtGivenDistance)
            {
                IwAssert.NotNull(optTargetDistance);
                pGlobalSolverRef.SetAtDistance(optTargetDistance.Value);
            }

            if (eSolverOperation == IwSolverOperationType.Minimize)
            {
                if (optTargetDistance.HasValue)
                {
                    dDistanceTolSquared = optTargetDistance.Value * optTargetDistance.Value;
                }
            }

            if (eSolverOperation == IwSolverOperationType.Maximize)
            {
                dDistanceTolSquared = 0; //Only do stuff that is separated...
                if (optTargetDistance.HasValue) //Max to try and remove as irrelevant...this will generally not help with perf, the objective function has to be evaluated.
                {
                    dDistanceTolSquared = optTargetDistance.Value * optTargetDistance.Value;
                }
            }

            pGlobalSolverRef.SolveIt(eSolverOperation, eSolutionRequested, tol, dDistanceTolSquared, null, solutions);
        }

        /// <summary>
        /// The base surface has no closed-form point solve, so the generic solver always runs.
        /// </summary>
        protected virtual bool GlobalPointSolveImpl(IwExtent2d uvDomain, IwSolverOperationType eSolverOperation, IwVector3d testPoint, double distTol, double? optTargetDistance, IwSolutionRequestedType eSolutionRequested, List<IwSolution> solutions)
        {
            return false;
        }

        //! Do a point solve with whatever Surface type is appropriate...using STEP specific code...
        public virtual void GlobalPointSolveSTEP(IwExtent2d crSTEPUVDomain, IwSolverOperationType eSolverOperation, IwVector3d crTestPoint, double dDistanceTolerance, double? cpdOptTargetDistance, IwSolutionRequestedType eSolutionRequested, List<IwSolution> rSolutions)
        {
            GlobalPointSolve(crSTEPUVDomain, eSolverOperation, crTestPoint, dDistanceTolerance, cpdOptTargetDistance, eSolutionRequested, rSolutions);
        }

        public virtual void GlobalSurfaceIntersect(IwExtent2d crUVDomain, IwSurface crOtherSurface, IwExtent2d crOtherUVDomain, Span<bool> bUseSurfaceEdges, double? pdOpt3DApproximationTol, double? pdOptAngleTolRadians,
            List<IwCurve>? pOpt3DCurves, List<IwCurve>? pOptSurface1UVCurves = null, List<IwCurve>? pOptSurface2UVCurves = null, List<IwTsectCurveType>? curveTypes = null, List<double>? deviations = null)
        {
            IwAdvSurfaceIntersection intersection = new IwAdvSurfaceIntersection(this, crUVDomain, crOtherSurface, crOtherUVDomain);
            // bUseSurfaceEdges must hold at least two entries: one for this surface, then one for
            // the other surface.
            intersection.SetUseSurfaceEdges(bUseSurfaceEdges[0], bUseSurfaceEdges[1]);
            intersection.DoIntersection(pdOpt3DApproximationTol, pdOptAngleTolRadians, pOpt3DCurves, pOptSurface1UVCurves, pOptSurface2UVCurves, curveTypes, deviations);
        }

        public virtual unsafe void GlobalSurfaceSelfIntersect(IwExtent2d crUVDomain, double? pdOpt3DApproximationTol, double? pdOptAngleTolRadians, List<IwCurve>? pOpt3DCurves,
            List<IwCurve>? pOptSurface1UVCurves, List<IwCurve>? pOptSurface2UVCurves, List<IwTsectCurveType>? pOptCurveTypes, List<double>? pOptDeviations)
        {
            // Surface edges are turned off for both sides when a surface is intersected with
            // itself.
            byte* bUseSurfaceEdges = stackalloc byte[2];
            bUseSurfaceEdges[0] = 0;
            bUseSurfaceEdges[1] = 0;
            Span<bool> _bUseSurfaceEdges = new Span<bool>(bUseSurfaceEdges, 2);

            // The same UV domain is passed for both sides, so the whole patch is tested against
            // itself.
            GlobalSurfaceIntersect(crUVDomain, this, crUVDomain, _bUseSurfaceEdges, pdOpt3DApproximationTol, pdOptAngleTolRadians, pOpt3DCurves, pOptSurface1UVCurves, pOptSurface2UVCurves, pOptCurveTypes, pOptDeviations);
        }

        //! Do a point solve with whatever Surface types are appropriate...that is, you supply two different surface types.
        public virtual void GlobalSurfaceSolve(IwExtent2d crUVDomain, IwSurface crOtherSurface, IwExtent2d crOtherUVDomain, IwSolverOperationType eSolverOperation, double dDistanceTolerance,
                                                double? cpdOptTargetDistance, IwVector3d[] cpOptVectors, IwSolutionRequestedType eSolutionRequested, List<IwSolution> rSolutions)
        {
            // Intersection is accepted only when nodes are requested.
            IwAssert.IsTrue(eSolverOperation == IwSolverOperationType.Minimize ||
                eSolverOperation == IwSolverOperationType.Maximize ||
                eSolverOperation == IwSolverOperationType.Normalize ||
                eSolverOperation == IwSolverOperationType.SignedDirectedMinimize3D ||
                (IwSolverOperationType.Intersect == eSolverOperation && eSolutionRequested == IwSolutionRequestedType.Nodes)); //It doesn't make sense to ask for an edge tolerance to be respected with this function.

            //Clear out the return list
            rSolutions.Clear();

            //Get surface cachrefs and create and initialize a IwSSGlobalSolver object.
            IwSurfaceCacheRef pCacheRef1 = GetCache(true);
            IwAssert.NotNull(pCacheRef1);
            IwSurfaceCacheRef pCacheRef2 = crOtherSurface.GetCache(true);
            IwAssert.NotNull(pCacheRef2);
            IwTreeRef<int> pTreeRef1 = pCacheRef1.Tree;
            IwAssert.NotNull(pTreeRef1);
            IwTreeRef<int> pTreeRef2 = pCacheRef2.Tree;
            IwAssert.NotNull(pTreeRef2);

            IwSSGlobalSolverRef pGlobalSolverRef = new IwSSGlobalSolverRef(pTreeRef1, pTreeRef2, crUVDomain, crOtherUVDomain);

            // Without a target distance, no surface pairs are ruled out by distance.
            double dDistanceToleranceSquared = 1.7976931348623158e+307;

            if (eSolverOperation == IwSolverOperationType.AtGivenDistance)
            {
                IwAssert.NotNull(cpdOptTargetDistance);
                pGlobalSolverRef.SetAtDistance(cpdOptTargetDistance.Value);
            }

            if (eSolverOperation == IwSolverOperationType.Minimize)
            {
                if (cpdOptTargetDistance.HasValue)
                {
                    dDistanceToleranceSquared = cpdOptTargetDistance.Value * cpdOptTargetDistance.Value;
                }
            }

            if (eSolverOperation == IwSolverOperationType.Maximize)
            {
                dDistanceToleranceSquared = 0; //Only do stuff that is separated...
                if (cpdOptTargetDistance.HasValue) //Max to try and remove as irrelevant...this will generally not help with perf, the objective function has to be evaluated.
                {
                    dDistanceToleranceSquared = cpdOptTargetDistance.Value * cpdOptTargetDistance.Value;
                }
            }

            if (eSolverOperation == IwSolverOperationType.SignedDirectedMinimize3D)
            {
                if (cpdOptTargetDistance.HasValue)
                {
                    // A target is turned into a squared-distance cut-off for the solver. Here one
                    // factor is signed, so a negative target gives a negative cut-off.
                    dDistanceToleranceSquared = cpdOptTargetDistance.Value * Math.Abs(cpdOptTargetDistance.Value);
                }
            }

            pGlobalSolverRef.SolveIt(eSolverOperation,
                eSolutionRequested,
                dDistanceTolerance,
                dDistanceToleranceSquared,
                cpOptVectors,
                rSolutions);

            return;
        }
    }
}
