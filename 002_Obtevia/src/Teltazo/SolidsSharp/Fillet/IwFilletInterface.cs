/*
 * Edits the fillet sets a dialog builds and turns them into fillets on a brep. RemoveEdge,
 * IsEdgeUsed and AddEdgeUniqueNew keep edge targets in a list of CFilletSet, each stored as an
 * index into the brep's edge list. RoundBrepEdges maps each active set's cross section and shape
 * type to a surface generator and a solver, loads them into one IwFilletExecutive and runs it.
 * PostProcess drives retries: it fillets copies of the brep, pulls problem sets out of the error
 * info, re-indexes their edges through tag attributes, fillets them as tangent edge loops, and as
 * a last resort reruns everything with merging on.
 */
using System;
using System.Collections.Generic;
using System.Collections.Generic;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Fillet;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Construction;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Performance;
using Obtevia;

namespace Teltazo.SolidsSharp.Fillet
{
    public partial class IwFilletInterface
    {
        /// <summary>
        /// Removes the target for edge lEdgeIndex from every set that holds it. The inner loop
        /// breaks, so only the first matching edge target in each set is removed, and each set that
        /// loses a target gets m_bModified set. Targets of other object types with the same ID are
        /// kept, and the value 99999999 makes the call do nothing.
        /// </summary>
        public static void RemoveEdge(int lEdgeIndex, List<CFilletSet> rFilletSet, ref int riSelectedFilletSet)
        {
            if (lEdgeIndex == 99999999)
                return;

            if (riSelectedFilletSet >= 0 && riSelectedFilletSet < rFilletSet.Count)
            {
                _ = rFilletSet[riSelectedFilletSet];
            }

            // find which fillet has this edge and remove it
            for (var iSet = 0; iSet < rFilletSet.Count; iSet++)
            {
                var fillet_set = rFilletSet[iSet];
                for (var iTarget = 0; iTarget < fillet_set.m_vTargets.Count; iTarget++)
                {
                    var fillet_target = fillet_set.m_vTargets[iTarget];
                    if (fillet_target.m_lObjectType == FilletObjectType.Edge
                        && fillet_target.m_lEdgeID == lEdgeIndex)
                    {
                        fillet_set.m_vTargets.RemoveAt(iTarget);
                        fillet_set.m_bModified = true;
                        break;
                    }
                }
            }

        }

        /// <summary>
        /// Returns true as soon as any target in any set has this edge ID, whatever its object
        /// type; an empty list or empty sets give false.
        /// </summary>
        public static bool IsEdgeUsed(int lEdgeIndex, List<CFilletSet> rFilletSet)
        {
            var bFound = false;
            // try to find which fillet has this edge
            foreach (var fillet_set in rFilletSet)
            {
                foreach (var fillet_target in fillet_set.m_vTargets)
                {
                    if (fillet_target.m_lEdgeID == lEdgeIndex)
                    {
                        return true;
                    }
                }

            }

            return bFound;
        }

        /* <summary>
         * 
         * For fillet dialog to set filletset targets - edit/pick button
         * 
         * </summary>*/
        public static IwStatus AddEdgeUniqueNew(IwBrep pBrep, int lEdgeIndex, int lSelectedEdgeIndex,
            IwOrientationType edgeOrientationInString, List<CFilletSet> rFilletSet, ref int riSelectedFilletSet,
            double dStartLawMap, double dEndLawMap, IwVector3d rEdgePoint
        )
        {
            // Strips this edge from every set first, so that while each set holds an edge at most
            // once, the edge ends up only in the selected set. With 99999999 nothing is removed or
            // added, yet Success is still returned.
            if (lEdgeIndex != 99999999)
            {
                RemoveEdge(lEdgeIndex, rFilletSet, ref riSelectedFilletSet);
            }

            // riSelectedFilletSet must be a valid index into rFilletSet; an out-of-range value
            // makes the List indexer throw.
            var pFilletSet = rFilletSet[riSelectedFilletSet];

            // process edge
            var pTarget = new CFilletTarget();
            pTarget.m_lObjectType = FilletObjectType.Edge;
            pTarget.m_lEdgeID = lEdgeIndex;
            pTarget.m_lEdgeSelected = lSelectedEdgeIndex;
            pTarget.m_eEdgeOrientationInString = edgeOrientationInString;
            pTarget.m_lVertexID = 0;
            pTarget.m_vSelectionPoint = rEdgePoint;
            // These law values become the input interval of the variable-radius law curve that
            // RoundBrepEdges builds for this target.
            pTarget.m_dStartLaw = dStartLawMap;
            pTarget.m_dEndLaw = dEndLawMap;

            if (lEdgeIndex != 99999999)
            {
                pFilletSet.m_vTargets.Add(pTarget);
            }

            return IwStatus.Success;
        }


        #region Methods from iw_fillet.cpp

        // similar to IwMainSolidsPanel::GetBrepFaceFromPoint.
        public static IwStatus GetBrepFaceFromPoint(
            IwBrep pBrep,
            IwVector3d crPntOnFace,
            out IwFace rpFace
        )
        {
            // rpFace stays null unless a face is found, so callers must check the returned status
            // before using it.
            rpFace = null;

            // The solution list is valid only inside this using block, so the face is taken out of
            // it before the method returns.
            using (var bags = ObjectPool.CheckoutList<IwSolution>(5, out var aSolutionList))
            {
                // Find all solutions within a length of 100 times the tolerance between
                // our point, and the rest of the given trimming surfaces/curves.
                IwTopologySolver.BrepPointSolve(
                    pBrep,
                    crPntOnFace,
                    IwSolverOperationType.Minimize,
                    IwSolutionRequestedType.All,
                    (pBrep.Tolerance * 100),
                    100000000.0,
                    null,
                    aSolutionList
                    );

                // Solutions are scanned in the order the solver returns them, and the first whose
                // leading object is an IwFace wins. For example, with a brep tolerance of 0.001
                // only faces within 0.1 of the point can be found.
                for (var iSol = 0; iSol < aSolutionList.Count; iSol++)
                {
                    var pSol = aSolutionList[iSol];
                    var pOpSol = (IwAObject)pSol.m_apObjects[0];

                    if (pOpSol is IwFace)
                    {
                        rpFace = pOpSol as IwFace;
                        return IwStatus.Success;
                    }
                }

                return IwStatus.Error;
            }
        }

        /// <summary>
        /// Projects crPntOnEdge onto the curve of edge rlEdgeIndex within the edge's interval,
        /// using ten times the edge tolerance. The curve parameter comes back in dParam and the
        /// edge interval in dInterval. A negative index returns Error with dParam 0 and the
        /// interval [0, 1]. Success is returned only when DropPoint sets its err output.
        /// </summary>
        public static IwStatus GetBrepEdgeParameter(
            IwBrep pBrep,
            IwVector3d crPntOnEdge,
            int rlEdgeIndex,
            out double dParam,
            out IwExtent1d dInterval
        )
        {
            dParam = 0.0;
            dInterval = new IwExtent1d(0.0, 1.0);

            if (rlEdgeIndex < 0)
                return IwStatus.Error;

            // The index goes straight into the brep's edge list, so it must also be below the edge
            // count.
            var edges = pBrep.GetEdges();
            var pEdge = edges[rlEdgeIndex];
            var pCurve = pEdge.Curve;

            dInterval = pEdge.Interval;

            pCurve.DropPoint(dInterval, crPntOnEdge, null, pEdge.Tolerance * 10, null, out var err,
                out dParam, out var dPntDist);

            if (err)
            {
                return IwStatus.Success;
            }

            return IwStatus.Error;

        }

        /// <summary>
        /// Collects the edges that pass IsG2ContinuityEdge with tolerance 1 and plane argument 3.
        /// It then redraws the scene with the brep in black and those edges in red on top.
        /// </summary>
        private static void CheckG2EdgeInBrep(IwBrep pBrep)
        {
            var dPlanarTolerance = 1;
            var iPlane = 3;

            var edges = new List<IwEdge>();
            pBrep.GetEdges(edges);

            var aG2EdgeList = new List<IwEdge>();

            for (int i = edges.Count, iEdge = 0; iEdge < i; iEdge++)
            {
                var pEdge = edges[iEdge];
                if (pEdge.IsG2ContinuityEdge(dPlanarTolerance, iPlane))
                {
                    aG2EdgeList.Add(pEdge);
                }
            }

            // now draw g2 edgse
            Gfx.Erase();
            Gfx.Black();
            pBrep.Draw();
            Gfx.Red();
            for (var i = 0; i < aG2EdgeList.Count; i++)
            {
                aG2EdgeList[i].Draw();
            }

            Gfx.Show();
        }

        /* <summary>
         * called from IwFillet.Execute() for each filletset
         * </summary>*/
        public static IwStatus RoundBrepEdges(IwBrep pBrep, bool bDoGlobalMerge, bool bDoPartialMerge,
            List<CFilletSet> rFilletSet, int lStartFilletSet, int lNumFilletSet,
            int iAccuracy, bool bBevelCorners, bool bWriteDebug, IwFilletErrorInfo pOptFilletErrorInfo
        )
        {
            // An empty set list returns Success without touching the brep. Otherwise the range
            // from lStartFilletSet to lStartFilletSet + lNumFilletSet is used, and any index at or
            // past the list's count is skipped further down.
            if (rFilletSet.Count == 0)
            {
                return IwStatus.Success;
            }

            // The working tolerance is the brep tolerance divided by 10 when merging globally and
            // by 2 otherwise; a brep tolerance of 0.01 gives 0.001 or 0.005.
            double dTol = pBrep.Tolerance;
            if (bDoGlobalMerge)
            {
                dTol = dTol / 10.0;
            }
            else
            {
                dTol = dTol / 2.0;
            }

            // iAccuracy picks an intersection angle and a minimum blend angle. Any value other
            // than 1 to 4 keeps the defaults of 30 and 2 degrees; 1 gives 20 and 1.5, 2 gives 40
            // and 4, 3 gives 10 and 1, and 4 gives 50 and 6.
            double dMinIntersectTol = Math.PI / 6.0;  // 0.5235987755982988 
            double dMinBlendAngle = Math.PI / 180.0 * 2.0; // 0.03490658503988659
            if (iAccuracy == 1)
            {
                dMinIntersectTol = Math.PI / 180.0 * 20.0;  // 0.3490658503988659
                dMinBlendAngle = Math.PI / 180.0 * 1.5; // 0.02617993877991494
            }

            if (iAccuracy == 2)
            {
                dMinIntersectTol = Math.PI / 180.0 * 40.0;  // 0.6981317007977318
                dMinBlendAngle = Math.PI / 180.0 * 4.0; // 0.06981317007977318
            }

            if (iAccuracy == 3)
            {
                dMinIntersectTol = Math.PI / 180.0 * 10.0;  // 0.17453292519943295
                dMinBlendAngle = Math.PI / 180.0 * 1.0; // 0.017453292519943295
            }

            if (iAccuracy == 4)
            {
                dMinIntersectTol = Math.PI / 180.0 * 50.0;  // 0.8726646259971648
                dMinBlendAngle = Math.PI / 180.0 * 6.0; // 0.10471975511965977
            }

            // UV trim curves are built on the brep before any edge is handed to an executive.
            IwTrimmingTools.CreateUVTrimCurves(pBrep);

            pBrep.GetFaces();

            List<IwLawCurve> aLawCurveList = new List<IwLawCurve>();

            // for each fillet set
            for (int iSet = lStartFilletSet; iSet < (lStartFilletSet + lNumFilletSet); iSet++)
            {
                // Each pass of this loop builds its own self-intersection handler and executive,
                // with global and piecewise merging set from the flags.
                int iResolutionForMaximalFilletIntersection = 1;
                IwMakeSurfaceBlendSIH fillet_sih =
                    new IwMakeSurfaceBlendSIH(iResolutionForMaximalFilletIntersection);

                IwFilletExecutive pFilletExec = new IwFilletExecutive(pBrep, false, false);

                pFilletExec.SetSelfIntersectionHandler(fillet_sih);
                pFilletExec.SetDoGlobalMerge(bDoGlobalMerge);

                pFilletExec.SetDoPiecewiseMerge(bDoPartialMerge);

                // Target edge IDs are indices into this list.
                var aEdgeList = pBrep.GetEdges();

                // Set Modify Flags
                IwTopology.NewMark();  // to mark all new objects

                // generator_list
                List<IwFilletSurfaceGenerator> aFilletGeneratorList = new List<IwFilletSurfaceGenerator>();

                // The inner loop bumps iSet once per index it visits, so every set in the range
                // loads into this one executive and the outer loop runs a single pass. Example:
                // start 0 and count 3 give i = 0, 1, 2; iSet ends at 3, the outer increment makes
                // it 4, and the loop exits.
                for (int i = iSet; i < (lStartFilletSet + lNumFilletSet); i++)
                {
                    iSet++;
                    // Indices past the end of rFilletSet are skipped, so a count taken before the
                    // list shrank still works.
                    if (i >= rFilletSet.Count)
                        continue;
                    var pFilletOperation = rFilletSet[i];

                    if (pFilletOperation.m_bActive == true)
                    {
                        for (int iTarget = 0; iTarget < pFilletOperation.m_vTargets.Count; iTarget++)
                        {
                            var pFilletTarget = pFilletOperation.m_vTargets[iTarget];

                            // A NONE target aborts the whole call with Error before any filleting
                            // runs, even if solvers were already loaded for earlier targets.
                            if (pFilletTarget.m_lObjectType == FilletObjectType.NONE)
                            {
                                IwAssert.Fails();
                                return IwStatus.Error;
                            }
                            // m_lEdgeID indexes the edge list directly. A null entry is skipped,
                            // but the index itself must be in range.
                            var pBrepEdge = aEdgeList[pFilletTarget.m_lEdgeID];

                            if (pBrepEdge == null)
                                continue;

                            // Edges for which GetFilletEdgeuse finds no edge use at the minimum
                            // blend angle are skipped without error.
                            var pFilletEdgeuse = IwFilletExecutive.GetFilletEdgeuse(pBrepEdge, dMinBlendAngle);
                            if (pFilletEdgeuse == null)
                                continue;

                            // ApproxArc uses the same circular generator as Circular but with the
                            // approximate G1 flag on; both get a tolerance of 100 times dTol.
                            var do_approx_g1 =
                                pFilletOperation.m_lCrossSectionType == FilletCrossSectionType.ApproxArc;

                            var cross_section_gen_ptr = default(IwFilletSurfaceGenerator);

                            // The cross-section type picks the generator. Chamfer gives a linear
                            // one, and G1, G2 and G3 continuity give a blend-curve generator of
                            // order 1, 2 or 3, scaled by m_dBlendScale. Any other type asserts and
                            // leaves the generator null, and that null is still listed and later
                            // assigned to the solver.
                            if (pFilletOperation.m_lCrossSectionType ==
                                FilletCrossSectionType.Circular ||
                                pFilletOperation.m_lCrossSectionType == FilletCrossSectionType.ApproxArc)
                            {
                                cross_section_gen_ptr =
                                    new IwCircularCrossSectionFSG(do_approx_g1, dTol * 100.0, false, false);
                            }
                            else if (pFilletOperation.m_lCrossSectionType ==
                                     FilletCrossSectionType.Chamfer)
                            {
                                cross_section_gen_ptr = new IwLinearCrossSectionFSG();
                            }
                            else if (pFilletOperation.m_lCrossSectionType ==
                                     FilletCrossSectionType.G1Continuity)
                            {
                                cross_section_gen_ptr =
                                    new IwBlendCurveCrossSectionFSG(pFilletOperation.m_dBlendScale, 1);
                            }
                            else if (pFilletOperation.m_lCrossSectionType ==
                                     FilletCrossSectionType.G2Continuity)
                            {
                                cross_section_gen_ptr =
                                    new IwBlendCurveCrossSectionFSG(pFilletOperation.m_dBlendScale, 2);
                            }
                            else if (pFilletOperation.m_lCrossSectionType ==
                                     FilletCrossSectionType.G3Continuity)
                            {
                                cross_section_gen_ptr =
                                    new IwBlendCurveCrossSectionFSG(pFilletOperation.m_dBlendScale, 3);
                            }
                            else
                            {
                                IwAssert.Fails();
                            }

                            aFilletGeneratorList.Add(cross_section_gen_ptr);

                            if (pFilletOperation.m_vRadii.Count == 0)
                            {
                                IwAssert.Fails();
                            }

                            IwFilletSolver pFilletSolver = null;
                            // Constant radius and constant distance solvers use only the first
                            // entry of m_vRadii as their value.
                            if (pFilletOperation.m_lSolverType == FilletShapeType.ConstantRadius)
                            {
                                double value = pFilletOperation.m_vRadii[0];
                                pFilletSolver = new IwConstantRadiusFS(dTol, dMinIntersectTol, dMinBlendAngle, value,
                                    pFilletEdgeuse, null);
                            }
                            else if (pFilletOperation.m_lSolverType == FilletShapeType.ConstantDistance)
                            {
                                double value = pFilletOperation.m_vRadii[0];
                                pFilletSolver = new IwConstantDistanceFS(dTol, dMinIntersectTol, dMinBlendAngle, value,
                                    pFilletEdgeuse);
                            }
                            else if (pFilletOperation.m_lSolverType == FilletShapeType.VariableRadius)
                            {
                                // For a variable radius, the pick point is dropped onto the edge's
                                // curve to find which side of it is longer. That result becomes
                                // the invert flag passed to the solver.
                                var pBrepEdge1 = pFilletEdgeuse.Edge;
                                var pCurve = pBrepEdge1.Curve;
                                var dInterv = pBrepEdge1.Interval;

                                pCurve.DropPoint(dInterv, pFilletTarget.m_vSelectionPoint, null, pBrepEdge1.Tolerance * 10, null, out var err,
                                    out var dParam, out var dPntDist);

                                var direct_curve = false;

                                if (err)
                                {
                                    // The edge interval is split at the dropped parameter.
                                    // Example: with the interval [0, 10] and dParam 7 the parts
                                    // are [0, 7] and [7, 10], and direct_curve becomes true only
                                    // when the first part measures longer.
                                    IwExtent1d dnew_interv1 = new IwExtent1d(dInterv.Min, dParam);
                                    IwExtent1d dnew_interv2 = new IwExtent1d(dParam, dInterv.Max);


                                    var ap_len = pCurve.ApproximateLength(dnew_interv1, 10);
                                    var bp_len = pCurve.ApproximateLength(dnew_interv2, 10);

                                    // the portion on which side the selection lies matters,
                                    // so pick the longer one.
                                    if (ap_len > bp_len)
                                        direct_curve = true;
                                }

                                // A single parameter/radius pair is widened to a constant law over
                                // [0, 1]: parameters [0.3] with radii [5] become [0, 1] and [5,
                                // 5]. The set itself is changed, so later runs see two entries.
                                if (pFilletOperation.m_vParameters.Count == 1)
                                {
                                    pFilletOperation.m_vParameters[0] = 0.0f;
                                    pFilletOperation.m_vParameters.Add(1.0f);
                                    pFilletOperation.m_vRadii.Add(pFilletOperation.m_vRadii[0]);
                                }

                                /* <summary>
                                 * Create a law curve based on type of blending.
                                 * If the curve is only partially selected, we use the start and end
                                 * law values.
                                 * </summary>*/
                                IwLawCurve pLawCurve = null;
                                var bError = false;

                                // The law runs over the start and end law values that
                                // AddEdgeUniqueNew stored on the target.
                                var law_input_interval = new IwExtent1d(pFilletTarget.m_dStartLaw, pFilletTarget.m_dEndLaw);

                                // Exactly two parameters with linear blending give a straight law
                                // from the first radius to the second. For example, radii 2 and 6
                                // rise linearly from 2 to 6 across the law interval.
                                if ((pFilletOperation.m_vParameters.Count == 2) &&
                                    ((pFilletOperation.m_lLawBlendingType == FilletLawBlending.LinearBlendRadii)))
                                {
                                    var dStart = pFilletOperation.m_vRadii[0];
                                    var dEnd = pFilletOperation.m_vRadii[1];
                                    pLawCurve = new IwLinearLawCurve(dStart, dEnd, law_input_interval);
                                }
                                else
                                {
                                    // For closed, force the use of Cubic blending
                                    if ((pFilletOperation.m_lLawBlendingType == FilletLawBlending.LinearBlendRadii) && pBrepEdge1.IsClosed())
                                    {
                                        // The switch to cubic is written back into the set, so it
                                        // holds for every later use of this set.
                                        pFilletOperation.m_lLawBlendingType = FilletLawBlending.CubicBlendRadii;
                                    }

                                    // All other cases get a B-spline law through every
                                    // parameter/radius pair, with the blending type passed as an
                                    // int. The constructor reports failure through
                                    // bCreateCurveError.
                                    pLawCurve = new IwBSplineLawCurve(
                                        pFilletOperation.m_vParameters,
                                        pFilletOperation.m_vRadii,
                                        (int)pFilletOperation.m_lLawBlendingType, 
                                        law_input_interval, 
                                        out var bCreateCurveError
                                    );
                                    if (bCreateCurveError)
                                        bError = true;
                                }
                                if (pLawCurve == null)
                                    bError = true;
                                // A target whose law curve fails is skipped with a message, and
                                // the remaining targets still load.
                                if (bError)
                                {
                                    IwAssert.Message("Fillet Error: Unable to Create Law Curve - Check for Duplicates");
                                    continue;
                                }

                                aLawCurveList.Add(pLawCurve);

                                bool invert_in_IwFilletEngine = direct_curve;
                                // The variable-radius solver gets 1.0 as its value, because the
                                // radii come from the law curve.
                                pFilletSolver = new IwVariableRadiusFS(dTol, dMinIntersectTol, dMinBlendAngle, 1.0,
                                    pFilletEdgeuse, pLawCurve, invert_in_IwFilletEngine
                                );
                            }

                            // Assign the generator.
                            if (pFilletSolver != null)
                            {
                                // Only targets that got a solver are loaded. The generator is
                                // attached to the solver before the solver goes into the
                                // executive.
                                pFilletSolver.SetFilletSurfaceGenerator(cross_section_gen_ptr);
                                pFilletExec.LoadFilletSolver(pFilletSolver);
                            }
                        }
                    }
                }

                // Errors go to pOptFilletErrorInfo when given, else to a local info object. The
                // method returns Error when filleting fails.
                var pFilletErrorInfo = pOptFilletErrorInfo ?? new IwFilletErrorInfo();
                // Corners are built first, as bevels when bBevelCorners is set, and only then does
                // filleting run.
                pFilletExec.CreateFilletCorners(bBevelCorners, pFilletErrorInfo);

                if (pFilletExec.DoFilleting(pFilletErrorInfo) != IwStatus.Success)
                    return IwStatus.Error;
            }

            // Success is reached only when the pass filleted without error.
            return IwStatus.Success;
        }
       
        /// <summary>
        /// Extract the problem info out of the errorinfo structure.
        /// Must be followed by a update_problem_set after one cleanup_filletsets execution
        /// </summary>
        static bool my_extract_problem_filletset(IwBrep pBrep, List<CFilletSet> rFilletSet, IwFilletErrorInfo rFilletError,
            List<CFilletSet> rProblemSets)
        {
	        // Turns the problem vertices and problem edges in rFilletError into fillet sets for a
	        // separate tangent-loop pass. Each set found is added to rProblemSets, and the method
	        // returns true when at least one was found. Vertex and edge numbers are indices into
	        // pBrep's lists, and numbers at or past a list's size are skipped.
	        var bFound = false;

            // 4 degrees
            var dMinBlendAngle = Math.PI / 180.0 * 4.0; // 0.06981317007977318

            // This list is shared by both passes, so an edge reached through a vertex is not
            // handled again as a problem edge. FindAndExtractLoopEdges also receives it.
            var aProcessedEdges = new List<IwEdge>(); 
            
	        // One list is reused, first for each vertex's edges and then for all the brep's edges.
	        var pEdge2 = new List<IwEdge>();

	        // first collect problem edges from vertices
	        var pVertices = pBrep.GetVertices();

	        for (var i = 0; i < rFilletError.m_vProblemVertices.Count; i++)
	        {
		        var lVertex = rFilletError.m_vProblemVertices[i];
		        if (lVertex >= pVertices.Count)
			        continue;

		        pVertices[lVertex].GetEdges(pEdge2); // we need tangent edges as well
		        for (var iEdge = 0; iEdge < pEdge2.Count; iEdge++)
		        {
			        var pBrepEdge = pEdge2[iEdge];
			        if (aProcessedEdges.Contains(pBrepEdge))
				        continue;
			        // A fixed 4-degree minimum blend angle is used here, not the angle chosen by
			        // the accuracy setting.
			        var pFilletEdgeuse = IwFilletExecutive.GetFilletEdgeuse(pBrepEdge, dMinBlendAngle);
			        if (pFilletEdgeuse == null)
				        continue;

                    var pRetFilletSet = default(CFilletSet); 
                    // since multiple call, protection for edges already expired in the set
                    CFilletSet.FindAndExtractLoopEdges(pBrep, pBrepEdge, rFilletSet, aProcessedEdges, out pRetFilletSet);

                    // Only a non-null set returned by FindAndExtractLoopEdges is recorded.
                    if (pRetFilletSet != null)
			        {
				        bFound = true;
				        rProblemSets.Add(pRetFilletSet);
			        }
		        }
	        }

	        // Problem edges are indices into the full brep edge list, so the reused list is filled
	        // with all edges first.
	        pBrep.GetEdges(pEdge2); // we need tangent edges as well
	        for (var i = 0; i < rFilletError.m_vProblemEdges.Count; i++)
	        {
		        var lEdge = rFilletError.m_vProblemEdges[i];
		        if (lEdge >= pEdge2.Count)
			        continue;

		        var pBrepEdge = pEdge2[lEdge];
		        if (aProcessedEdges.Contains(pBrepEdge))
			        continue;
		        var pFilletEdgeuse = IwFilletExecutive.GetFilletEdgeuse(pBrepEdge, dMinBlendAngle);
		        if (pFilletEdgeuse == null)
			        continue;

		        var pRetFilletSet = default(CFilletSet); 
		        CFilletSet.FindAndExtractLoopEdges(pBrep, pBrepEdge, rFilletSet, aProcessedEdges, out pRetFilletSet);
		        if (pRetFilletSet != null)
		        {
			        bFound = true;
			        rProblemSets.Add(pRetFilletSet);
		        }
	        }

	        return bFound;

        }
        
        // Update the edgeid into the original fillettargets again.
        static IwStatus my_update_problem_set(IwBrep pTargetBrep, CFilletSet pFilletSet)
        {
	        // After filleting, the edge indices in pFilletSet refer to the older brep, so each
	        // target is re-indexed. The first edge that GetEdgeUsers reports for the target's tag
	        // attribute is looked up in pTargetBrep's edge list, and the tag is then cleared.
	        var apBrepEdge = pTargetBrep.GetEdges();

	        // The loop walks backward so that RemoveAt does not shift targets that are still to be
	        // visited.
	        for (var iTarget = pFilletSet.m_vTargets.Count; iTarget > 0; iTarget--)
	        {
		        var pFilletTarget = pFilletSet.m_vTargets[iTarget - 1];

                var pAttrib = pFilletTarget.GetTagAttribute();
                var aBrepEdgeList = pAttrib.GetEdgeUsers();

                // When no edge of a live owner brep carries the tag, the target is dropped.
                if (aBrepEdgeList.Count == 0)
                {
                    pFilletSet.m_vTargets.RemoveAt(iTarget-1);
                    continue;
                }

                var pBrepEdge = aBrepEdgeList[0];
                pFilletTarget.m_lEdgeID = apBrepEdge.IndexOf(pBrepEdge);
                // An edge not found in pTargetBrep asserts and returns Error. Targets already
                // visited stay re-indexed and untagged.
                if (pFilletTarget.m_lEdgeID < 0)
		        {
                    IwAssert.Fails();
                    return IwStatus.Error;
                }

		        // remove marker
		        pFilletTarget.SetTagAttribute(null);
            }

	        return IwStatus.Success;
        }

        /// <summary>
        /// Drops targets of active sets whose edge index is at or past pBrep's edge count, or whose
        /// edge gets no edge use from my_get_fillet_edgeuse2. Each list is walked backward so
        /// removals do not shift unvisited entries. A NONE target asserts but is still checked like
        /// the rest, and inactive sets are left alone.
        /// </summary>
        static void my_cleanup_filletsets(IwBrep pBrep, List<CFilletSet> rFilletSet)
        {
	        var aTargetBrepEdgeList = pBrep.GetEdges();

	        for (var iSet = 0; iSet < rFilletSet.Count; iSet++)
	        {
		        var pFilletSet = rFilletSet[iSet];

		        if (pFilletSet.m_bActive != true)
			        continue;

		        for (var iTarget = pFilletSet.m_vTargets.Count; iTarget > 0; iTarget--)
		        {
			        var pFilletTarget = pFilletSet.m_vTargets[iTarget - 1];
			        if (pFilletTarget.m_lObjectType == FilletObjectType.NONE)
			        {
				        IwAssert.Fails();
			        }
			        var bMalformed = false;
			        if (pFilletTarget.m_lEdgeID >= aTargetBrepEdgeList.Count)
				        bMalformed = true;
			        else
			        {
				        var pBrepEdge = aTargetBrepEdgeList[pFilletTarget.m_lEdgeID];
				        var pFilletEdgeuse = my_get_fillet_edgeuse2(pBrepEdge);
				        if (pFilletEdgeuse == null)
					        bMalformed = true;
			        }

			        if (bMalformed)
				        pFilletSet.m_vTargets.RemoveAt(iTarget - 1);
		        }
	        }
        }

        /// <summary>
        /// Fillets rFilletSet onto copies of rpBrep in up to three stages. First it retries a
        /// no-merge run on fresh copies of a backup, extracting problem sets after each failure at
        /// or before the CheckSelection stage. Each extracted set is then re-indexed on the result
        /// and filleted as a tangent edge loop, and a set that fails is rolled back. If an error
        /// remains, or a manifold solid input stops being one, a final run from rpBrep with global
        /// and piecewise merging decides the status.
        /// </summary>
        static IwStatus PostProcess(IwBrep rpBrep, List<CFilletSet> rFilletSet, int iAccuracy, bool bBevelCorners, bool bWriteDebug, IwFilletErrorInfo pOptFilletErrorInfo )
        {

	        // Cleanup runs before the backup copy, so targets with bad edge indices are dropped
	        // before any run.
	        my_cleanup_filletsets(rpBrep, rFilletSet);

	        var bError = false;
            var bInputSolid = rpBrep.IsManifoldSolid();
	        var lStartSet   = 0;
	        // lNumSet is fixed here; RoundBrepEdges skips indices past the list's end if sets are
	        // taken out later.
	        var lNumSet     = rFilletSet.Count;

	        var pLocalErrorInfo = pOptFilletErrorInfo ?? new IwFilletErrorInfo();
	        var pTargetBrep = default(IwBrep);

	        // Every attempt starts from a copy of this backup, so a failed attempt leaves no
	        // partial fillets behind.
	        var pBackupBrep = new IwBrep(rpBrep);

	        var aProblemFilletSet = new List<CFilletSet>();
	        var iAttempt = 0;
            do
	        {
	            iAttempt++;
	            pTargetBrep = new IwBrep(pBackupBrep);
	            // Each try runs the fillet on the fresh copy of the backup with the sets that are
	            // left after problem sets were extracted.
	            if (RoundBrepEdges(
		                pTargetBrep, 
		                false, 
		                false, 
		                rFilletSet, 
		                lStartSet, 
		                lNumSet, 
		                iAccuracy, 
		                bBevelCorners, 
		                bWriteDebug, 
		                pLocalErrorInfo) == IwStatus.Success)
	            {
	                break;
	            }

	            // Debug output is requested only on the first attempt.
	            bWriteDebug = false;

		        // A failure past the CheckSelection stage ends the retries with an error. An
		        // earlier failure tries to extract problem sets, and continue jumps to the loop
		        // test, which is still true, so another attempt runs. When nothing can be
		        // extracted, the loop stops with an error.
		        if (pLocalErrorInfo.m_eStage > IwFilletStageType.CheckSelection)
			        bError = true;
		        else if (my_extract_problem_filletset(pBackupBrep, rFilletSet, pLocalErrorInfo, aProblemFilletSet))
		        {
					// there was an error, callee extracted a filletset
		            continue;
		        }
		        else
			        bError = true;
	        } while (!bError);


	        // Problem sets are processed only when the retry loop ended in success.
	        if (!bError && aProblemFilletSet.Count > 0)
	        {
		        var lNumOK = 0;
		        for (var i = 0; i < aProblemFilletSet.Count; i++)
		        {
		            var pFilletSet = aProblemFilletSet[i];
		            // A set that cannot be re-indexed is skipped and does not count toward lNumOK.
		            if (my_update_problem_set(pTargetBrep, pFilletSet) != IwStatus.Success)
			            continue;

                    // A copy of the current result is taken before each loop filleting, so a
                    // failure restores it while successes build on each other.
                    pBackupBrep = new IwBrep(pTargetBrep);
		            if (MultiTangentEdgesFilleting(
				                pTargetBrep, 
				                pFilletSet, 
				                iAccuracy, 
				                bWriteDebug,
				                pOptFilletErrorInfo) != IwStatus.Success)
			            pTargetBrep = pBackupBrep;
		            else
			            lNumOK++;
                }

                // The error is set only when no problem set filleted; some sets may fail and the
                // stage still succeeds.
                if (lNumOK == 0)
			        bError = true;
	        }

	        // A manifold solid input must stay a manifold solid, or the staged result gives way to
	        // the final run.
	        if (bInputSolid && pTargetBrep.IsManifoldSolid() != true)
		        bError = true;

	        // As last option : try to fillet at once
	        if (bError)
	        {
		        bError = false;
		        bWriteDebug = false;
                // The final run drops all staged results and fillets every set at once from the
                // original brep, with both merges on.
                pTargetBrep = new IwBrep(rpBrep); // start again with original input brep
                lStartSet = 0;

		        if (RoundBrepEdges(
				        pTargetBrep,
				        true,
				        true,
				        rFilletSet,
				        lStartSet,
				        lNumSet,
				        iAccuracy,
				        bBevelCorners,
				        bWriteDebug,
				        pLocalErrorInfo) != IwStatus.Success)
			        bError = true;

		        if (bInputSolid && pTargetBrep.IsManifoldSolid() != true)
			        bError = true;

		        if (bError)
		        {
			        // The caller's error info object, when given, is the one filled above.
			        if (pOptFilletErrorInfo!=null)
				        pOptFilletErrorInfo = pLocalErrorInfo;
			        return IwStatus.Error;
		        }
	        }

	        if (pOptFilletErrorInfo != null)
		        pOptFilletErrorInfo = pLocalErrorInfo;
	        return IwStatus.Success;
        }


        /// <summary>
        /// Fillets the edges of one set as a single loop through EdgeLoopFilleting, using the set's
        /// first radius, its blend scale and the brep tolerance. An inactive set asserts and
        /// returns Success without change. A variable-radius set also returns Success with nothing
        /// done.
        /// </summary>
        static IwStatus MultiTangentEdgesFilleting(IwBrep pBrep,  CFilletSet pTangentFilletSet, int iAccuracy, bool bWriteDebug, IwFilletErrorInfo pOptFilletErrorInfo )
        {
            double dTol = pBrep.Tolerance;

            IwFilletExecutive pFilletExec = new IwFilletExecutive(pBrep, false, false);

            if (pTangentFilletSet.m_bActive != true)
            {
                    IwAssert.Fails();
                    return IwStatus.Success;
            }
            FilletCrossSectionType cross_section_type = pTangentFilletSet.m_lCrossSectionType;

            double dValue = pTangentFilletSet.m_vRadii[0];
            double dBlendScale = pTangentFilletSet.m_dBlendScale;

            var aEdgeList = pBrep.GetEdges();

            // Create a loop of edges.
            var aEdgeSelectionList = new List<IwEdge>();
            // Each target's edge ID must index pBrep's current edge list, which is why PostProcess
            // re-indexes sets before calling here.
            for (var iTarget = 0; iTarget < pTangentFilletSet.m_vTargets.Count; iTarget++)
            {
                var lIndex = pTangentFilletSet.m_vTargets[iTarget].m_lEdgeID;
                var pEdge = aEdgeList[lIndex] ;
                aEdgeSelectionList.Add(pEdge);
            }
            switch (pTangentFilletSet.m_lSolverType)
            {
                case FilletShapeType.ConstantRadius:
                case FilletShapeType.ConstantDistance:
                    // The solver and cross-section types are passed as their integer values, with
                    // blend boundary trimming.
                    if (pFilletExec.EdgeLoopFilleting(aEdgeSelectionList, dValue, (int)pTangentFilletSet.m_lSolverType,
                        IwBoundaryTrimmingType.IW_BT_BLEND, (int)cross_section_type, dTol,
                        dBlendScale) != IwStatus.Success)
                        return IwStatus.Error;
                    break;
                case FilletShapeType.VariableRadius:
                    break;
                default:
                    IwAssert.Fails();
                    break;
            }

            return IwStatus.Success;
        }

        #endregion


        #region miscellaneous 

        /// <summary>
        /// Builds a full 0-to-360 circle of the given radius centred at pnt. The circle lies in the
        /// plane of the x and y axes that MakeUnitOrthoVectors derives from normal.
        /// </summary>
        public static IwCircle MakeCircleFromData(IwVector3d pnt, IwVector3d normal, double radius)
        {
            var x_axis = default(IwVector3d);
            var y_axis = default(IwVector3d);
            var z_axis = default(IwVector3d);

            normal.MakeUnitOrthoVectors(null, out z_axis, out x_axis, out y_axis);

            var axis = default(IwAxis2Placement);
            axis.SetCanonical(pnt, x_axis, y_axis);

            IwCircle pCirc = new IwCircle(pnt, x_axis, y_axis, 0.0, 360.0, radius);
            return pCirc;
        }

        #endregion
    }
}
