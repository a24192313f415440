/*
 * Abstract base for fillet solvers. It keeps the two rail edgeuses with their offset surfaces and
 * orientations, the tolerances, and the list of fillet geometries that is its result. Subclasses
 * supply the equation system through GetJacobianSize, LoadJacobian, LoadInitialValues and
 * SetupOffsetValues. The shared methods here fill interval, periodicity and guess lists, hand them
 * with an equation object to IwLocalSolveNd, and copy the solution back into an IwTsectPnt.
 * TestRollOver classifies each rail against its original face and passes each geometry to
 * ProcessRollOver, which splits rails or geometries where a rail runs over an edge.
 * SetSurfacesToZeroOffset and ReloadSurfaceOffsets work as a pair: the second restores the offsets
 * the first saved.
 */
using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Surface;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Performance;
using Obtevia;
using OblaVio.SurfaceAnalysis;
using Teltazo.SolidsSharp.Brep;

namespace Teltazo.SolidsSharp.Fillet
    {
    public abstract partial class IwFilletSolver
        {
        /// <summary>
        /// Owning executive, set through SetFilletExecutive. FilletExecutive,
        /// SelfIntersectionHandler, SetExtensionFlags and both rollover routines read through it
        /// without a null check, so it must be set before any of them runs.
        /// </summary>
        public IwFilletExecutive m_pExecutive;
        public double m_dApproximationTol;                                         // Approx tol of surface blends
        /// <summary>
        /// Angle tolerance handed to the surface/surface intersection that builds support edges in
        /// my_compute_support_edge.
        /// </summary>
        public double m_dAngleTolerance;
        /// <summary>
        /// Tangency tolerance in radians, taken as given by the constructor and only exposed
        /// through TangencyTolerance.
        /// </summary>
        public double m_dTangencyTolRadians;
        public double m_dEdgeBlendFactor;                                          // used to shorted default prolongation with this value: 1 no change, 0 identical to topological edge
        public double m_dSurfaceExtensionFactor;                                   // Surface to powerfaces stretch factor
        /// <summary>
        /// Fixed at 1.0e-11 by the constructor and never changed in this class; read through
        /// ConversionTol.
        /// </summary>
        public double m_dConversionTol;

        /// <summary>
        /// Read only through ReverseTrimFlag; SetReverseTrim is its only setter here and the
        /// constructor starts it at false.
        /// </summary>
        public bool m_bReverseTrim;
        /// <summary>
        /// Both extension flags are written only by SetExtensionFlags. Each is false when the
        /// corner at that end of the rail is a blending or a degenerate corner.
        /// </summary>
        public bool m_bExtendBefore;
        public bool m_bExtendAfter;

        /// <summary>
        /// Surface generator. The constructor starts it at null, and only SetFilletSurfaceGenerator
        /// assigns it.
        /// </summary>
        public IwFilletSurfaceGenerator    m_pFSG = null;
        /// <summary>
        /// Solver status. It starts at Unprocessed and is changed only through SetStatus.
        /// </summary>
        public IwFilStatus                 m_eStatus;

        /// <summary>
        /// The four two-slot arrays are indexed by rail index 0 or 1, and slot i of each one
        /// describes the same rail. An index outside 0..1 throws from the array access.
        /// </summary>
        public IwEdgeuse[]                 m_pEdgeuses        = new IwEdgeuse[2];
        /// <summary>
        /// Offset surfaces per rail. ProcessRollOver may replace an entry with a new offset over a
        /// power face; SetOffsetsData puts the snapshot back.
        /// </summary>
        public IwOffsetSurface[]           m_pSurfaces        = new IwOffsetSurface[2];
        public double[]                    m_dOrientations    = new double[2];
        /// <summary>
        /// Filled by SetSurfacesToZeroOffset and read back by ReloadSurfaceOffsets. A slot whose
        /// surface was null keeps its earlier value.
        /// </summary>
        public double[]                    m_dSavedOffsets    = new double[2];

        // RESULT
        public List<IwFilletGeom>          m_vFilletGeoms = new List<IwFilletGeom>();

        //MEMBERS NEEDED TO SOLVE REDUCE RADIUS RETREATS BEFORE FILLET
        public List<double>                m_vG1Knots = new List<double>();


        // Constructor
        public IwFilletSolver   (double                    d3DApproximationTol,
                                 double                    dAngleTolerance,
                                 double                    dTangencyTolerance)
            {
            // Only the tolerances and defaults are set here. The edgeuses, orientations and
            // executive stay unset until a subclass or caller fills them in.
            m_dApproximationTol         = d3DApproximationTol;
            m_dAngleTolerance           = dAngleTolerance;
            m_dTangencyTolRadians       = dTangencyTolerance;
            // Default stretch factor. SetupOffsetExtension scales the UV domain diagonal by this
            // value, so 0.5 grows each side of a domain by half its width.
            m_dSurfaceExtensionFactor   = 0.5;
            m_dConversionTol            = 1.0e-11;
            m_bReverseTrim              = false;
            m_pFSG                      = null;
            m_dEdgeBlendFactor          = 1.0;
            m_eStatus                   = IwFilStatus.Unprocessed;

            // The array initializer already leaves both entries null, so this loop only restates
            // that starting state.
            for (int i = 0; i < 2; ++i)
                m_pSurfaces[i] = null;

            // Seeds the result with one default geometry. That way FirstFilletGeom, LastFilletGeom
            // and SplitAndTrimFilletSurface with index 0 have an element to read straight after
            // construction.
            IwFilletGeom pNewFilletGeom = new IwFilletGeom(this, IwFilletGeomType.IW_FG_DEFAULT);
            m_vFilletGeoms.Add(pNewFilletGeom);
            }


        // property to allow individual implementations to use analytic surfaces when available
        public virtual bool CanMakeAnalyticFlag => false;


        // A virtual method that assigns a name to the current IwFilletSolver
        public abstract void GetName(string pcMyName);


        /// <summary>
        /// Subclass solver kind.
        /// </summary>
        public abstract IwFilletSolverType SolverType { get; }
        /// <summary>
        /// Number of solver variables for this solver. The shared solve routines here use it only
        /// as the starting capacity of their pooled interval lists.
        /// </summary>
        public abstract int GetJacobianSize();


        //  This is a virtual method which loads the provided Jacobian
        //  and iterates it through all fillet edge constraints.
        //  At the end, we have a completely constrained system of equations
        //  where the number of equations is equal to the number of variables.
        //
        public abstract void LoadJacobian
                                  (ref int                  rlNumEquations,
                                   ref int                  rlNumParameters,
                                   int                      lRailIndex,               // Which rail of the filletsolver am I
                                   IwSurface                rpSurface1,               
                                   ref int                  rlSurf1Offset,
                                   IwSurface                rpSurface2,
                                   ref int                  rlSurf2Offset,
                                   List<double>             crX,
                                   List<double>             rF,
                                   RefMatrix                pOptJacobian,
                                   out bool                 rbFoundAnswer);


        //
        // To be implemented in each solver class.  This method assigns the
        //  parameters required to solve a fillet surface, such as:
        //        Set the domain boundaries of the U and V values in "rIntervals".
        //        Set the flags "rPeriodicities" for each of the U and V values.
        //        Append the initial guesses to "rGuessT".
        //  rlSurface2Index returns the position of the second surface's
        //  parameters in the variable list.
        public abstract void LoadInitialValues
                                   (int                   rlNumVariables,
                                    int                   lRailIndex,
                                    IwSurface             crSurface1,
                                    int                   lSurface1Index,
                                    ref IwSurface         pSurface2,
                                    ref int               rlSurface2Index,
                                    IList<IwExtent1d>     rIntervals,
                                    List<bool>            rPeriodicities,
                                    List<double>          rGuessT);


        //  This function is used by the TSectPnt to obtain the offset
        //  value calculated in the LoadJacobian function.
        public abstract void SetupOffsetValues
                                   (IwTsectPnt  rTsectPnt,
                                    out double pOffsetDist);


        //  This function provides a way for respective fillet solvers to
        //  set their own orientation values for the surfaces.
        //
        public void ComputeUVVectors            (IwTsectPnt                rTsectPnt)
            {
            // For each of the two surfaces, passes the [1,0] and [0,1] entries of its PV array and
            // the 3D curve tangent m_v3DCurvePV[1] to iwsurf_DropVector. The result is written
            // into that surface's UV-curve slot [i,1], so both UV tangents follow the same 3D
            // direction.
            for (int i = 0; i <= 1; ++i)
                IwSurface.iwsurf_DropVector (rTsectPnt.m_vSurfacePV[i][1, 0],
                                             rTsectPnt.m_vSurfacePV[i][0, 1],
                                             rTsectPnt.m_v3DCurvePV[1],
                                            ref rTsectPnt.m_vUVCurvePV[i, 1]);
            }


        //  This function finds the rail which is on a particular face
        public int FindIndexOfRailOnFace        (IwFace                    pOrigFace)
            {
            // Sentinel returned when neither rail's face is pOrigFace; callers have to test for
            // it, because it is not a valid rail index.
            int lReturnIndex = 99999999;
            // Both rails are checked without an early exit, so if both lie on pOrigFace the later
            // match, rail 1, is returned.
            for (int lRailIndex = 0; lRailIndex < 2; ++lRailIndex)
                {
                IwEdgeuse pEdgeuse = GetEdgeuse (lRailIndex);
                if (pEdgeuse == null)
                    IwAssert.Message ("Possible Problem");
                if (pOrigFace == pEdgeuse.Loopuse.Faceuse.Face)
                    lReturnIndex = lRailIndex;
                }
            return lReturnIndex;
            }


        /// <summary>
        /// Decides which rail (0 or 1) a side edgeuse belongs to. The answer starts at 0 and is
        /// changed to 1 only when the checks below show the side edgeuse is not on rail 0's side.
        /// </summary>
        public int FindIndexOfRailXSideEdgeuse      (IwEdgeuse  pSideEU)
            {
            int lIndexOfCWRail = 0;
            IwEdgeuse pEdgeInfFace = GetEdgeuse (0);

            // On a closed side edge both rails meet the same edge, so comparing faces cannot tell
            // them apart; vertex and neighbour-edgeuse links are compared instead.
            if (pSideEU.Edge.IsClosed())
                {
                // The shared edge is closed. Important to check which rail's cw edge or ccw edges they are
                // such that the face of the cw rail edge is the same as pSideFace.

                IwVertex pVertEI = pEdgeInfFace.Vertexuse.Vertex;
                // If the side edgeuse starts at rail 0's vertex, rail 1 is picked only when it is
                // rail 0's CW neighbour. Otherwise rail 1 is picked when it is the mate of rail
                // 0's CCW neighbour.
                if (pSideEU.Vertexuse.Vertex == pVertEI)
                    {
                    if (pEdgeInfFace.CWEdgeuse == pSideEU)
                        lIndexOfCWRail = 1;
                    }
                else
                    {
                    IwEdgeuse pMateseu = pEdgeInfFace.CCWEdgeuse.Mate;
                    if (pMateseu == pSideEU)
                        lIndexOfCWRail = 1;
                    }
                }
            else
                {
                // At this point, make sure that pSEU and pEU are not from the same COFace
                if (GetEdgeuse (0).Face != pSideEU.Face)
                    lIndexOfCWRail = 1;
                }
            return lIndexOfCWRail;
            }  // FindIndexOfRailXSideEdgeuse


        public IwFilletExecutive    FilletExecutive
            {
            get
                {
                return m_pExecutive;
                }
            }


        public void GetAdjacentFillet               (int                        lRailIndex,
                                                     int                        lWhichEnd,
                                                     IwFilletSolver             rpAdjacentFillet,
                                                     int                        rAdjacentRailIndex,
                                                     int                        rAdjacentRailEnd)
            {
            }


        /// <summary>
        /// Direct array access. The index must be 0 or 1, and the entry can still be null if the
        /// subclass never filled it.
        /// </summary>
        public IwEdgeuse   GetEdgeuse               (int                        lIndex)
            {
            return m_pEdgeuses[lIndex];
            }


        /// <summary>
        /// Index 0 gives the start vertex of rail 0's edge. Any other index gives the vertex
        /// GetOtherVertex returns for that start. A missing edgeuse or edge gives null.
        /// </summary>
        public IwVertex   GetVertex               (int                   lIndex)
            {
            IwEdgeuse pEdgeInfFace = GetEdgeuse (0);
            if (pEdgeInfFace == null) { return null; }
            
            IwEdge pEdge = pEdgeInfFace.Edge;
            if (pEdge == null)
                {
                IwAssert.Message ("Possible Problem");
                return null;
                }

            IwVertex    pStartVert  = pEdge.StartVertex;
            if (lIndex == 0)
                return pStartVert;
            else
                return pEdge.GetOtherVertex (pStartVert);
            }


        public IwFilletSurfaceGenerator FilletSurfaceGenerator
            {
            get
                {
                return m_pFSG;
                }
            }


        /// <summary>
        /// Returns the offset surface for the rail. ProcessRollOver can swap this object for a
        /// tangent rollover, so callers should not hold it across that call.
        /// </summary>
        public IwOffsetSurface GetSurface             (int                        lRailIndex)
            {
            return m_pSurfaces[lRailIndex];
            }

        public double ApproximationTol
            {
            get
                {
                return m_dApproximationTol;
                }
            }

        public double AngleTolerance
            {
            get
                {
                return m_dAngleTolerance;
                }
            }

        public double ConversionTol
            {
            get
                {
                return m_dConversionTol;
                }
            }

        public double TangencyTolerance
            {
            get
                {
                return m_dTangencyTolRadians;
                }
            }

        public IwFilletGeom FirstFilletGeom
            {
            get
                {
                return m_vFilletGeoms[0];
                }
            }

        /// <summary>
        /// Last entry of the result list. Geometries appended by TopologySplit or SplitFilletGeom
        /// show up here.
        /// </summary>
        public IwFilletGeom LastFilletGeom
            {
            get
                {
                return m_vFilletGeoms[m_vFilletGeoms.Count - 1];
                }
            }

        /// <summary>
        /// Replaces the caller's list contents with the current geometries. The list elements are
        /// the same objects the solver holds, so changes through them reach the solver.
        /// </summary>
        public void GetFilletGeoms              (List<IwFilletGeom>        rFilletGeoms)
            {
            rFilletGeoms.Clear();
            rFilletGeoms.AddRange (m_vFilletGeoms);
            }


        public bool ReverseTrimFlag
            {
            get
                {
                return m_bReverseTrim;
                }
            }


        /// <summary>
        /// Reads the handler from the executive, which must already be set.
        /// </summary>
        public IwSelfIntersectionHandler SelfIntersectionHandler
            {
            get
                {
                return m_pExecutive.m_pSelfIntersectionHandler;
                }
            }


        /// <summary>
        /// Snapshot of the per-rail orientation and offset-surface object. ProcessRollOver takes
        /// one at the start of each interval step, compares its surfaces with m_pSurfaces to detect
        /// a swapped surface, and gives it back through SetOffsetsData.
        /// </summary>
        public virtual void     GetOffsetsData                  (IwFilletSolverOffsetsData rOffsetsData)
            {
            for (int i = 0; i < 2; ++i)
                {
                rOffsetsData.m_dOrientations[i] = m_dOrientations[i];
                rOffsetsData.m_pSurfaces[i]     = m_pSurfaces[i];
                }
            }


        public double GetOrientation              (int                        lRailIndex)
            {
            return m_dOrientations[lRailIndex];
            }

        /// <summary>
        /// Default answer for subclasses whose offset radii may vary; override to return false.
        /// </summary>
        public virtual  bool    OffsetRadiiCanChange()
            {
            return true;
            }


        public virtual void     PointOnPlaneSolve   (IwVector3d                 crPlaneOrig,
                                                     IwVector3d                 crPlaneNormal,
                                                     IwExtent2d                 crUVDomain1,
                                                     IwExtent2d                 crUVDomain2,
                                                     IwVector2d                 rUV1,
                                                     IwVector2d                 rUV2,
                                                     out bool                   rbFoundSolution,
                                                     IwTsectPnt                 rTsectPnt)
            {
            // The Jacobian size only sets the pooled list's starting capacity. The four UV
            // intervals added below are the base variables.
            int lJacobianSize = GetJacobianSize();

            CollectionPool<IwExtent1d, List<IwExtent1d>>.Checkout eic = ObjectPool.CheckoutList<IwExtent1d>(lJacobianSize, out List<IwExtent1d> starting_intervals);
            using (eic)
                {
                // Variable order is u1, v1, u2, v2. It matches the guess order below and the
                // starting indices lSurface1Index = 0 and lSurface2Index = 2.
                starting_intervals.Add (new IwExtent1d (crUVDomain1.Min.x, crUVDomain1.Max.x));
                starting_intervals.Add (new IwExtent1d (crUVDomain1.Min.y, crUVDomain1.Max.y));
                starting_intervals.Add (new IwExtent1d (crUVDomain2.Min.x, crUVDomain2.Max.x));
                starting_intervals.Add (new IwExtent1d (crUVDomain2.Min.y, crUVDomain2.Max.y));


                //  initialize the periodicities to be in sync with the intervals
                CollectionPool<bool, List<bool>>.Checkout bc = ObjectPool.CheckoutList<bool>(16, out List<bool> starting_bool);
                using (bc)
                    {
                    // One periodicity flag per interval, all non-periodic, kept in step with the
                    // four intervals so LoadInitialValues can append matching entries.
                    starting_bool.Add (false);
                    starting_bool.Add (false);
                    starting_bool.Add (false);
                    starting_bool.Add (false);  // be in sync w/the other uv intervals


                    CollectionPool<double, List<double>>.Checkout dic = ObjectPool.CheckoutList<double>(16, out List<double> guess_values);
                    using (dic) {
                        guess_values.Add (rUV1.x);
                        guess_values.Add (rUV1.y);
                        guess_values.Add (rUV2.x);
                        guess_values.Add (rUV2.y);

                        IwSurface t1 = m_pSurfaces[0];
                        IwSurface t2 = m_pSurfaces[1];
                        int lNumVariables  = 4;
                        int lSurface1Index = 0;
                        int lSurface2Index = 2;
                        // Always uses rail index 0 here. The subclass may append its own
                        // intervals, flags and guesses and may move lSurface2Index, which is why
                        // the index is passed by ref and used afterwards.
                        LoadInitialValues (lNumVariables, 0, t1, lSurface1Index, ref t2, ref lSurface2Index, starting_intervals, starting_bool, guess_values);

                        CollectionPool<double, List<double>>.Checkout fc = ObjectPool.CheckoutList<double>(16, out List<double> results);
                        using (fc) {
                            // The plane is written as n·x + dOff = 0, with dOff = -origin·normal.
                            // For normal (0,0,1) and origin (0,0,5), dOff is -5, which puts the
                            // plane at z = 5.
                            double dOff = -crPlaneOrig.Dot (crPlaneNormal);
                            IwFilletSphereSolveENFO pFun = new IwFilletSphereSolveENFO (crPlaneNormal, dOff, this);
                            IwLocalSolveNd pSolver = new IwLocalSolveNd (pFun, starting_intervals, starting_bool);
                            // The accuracy target is far below what doubles can reach, so in
                            // practice the run ends on the convergence tolerance
                            // m_dApproximationTol or on the 30-iteration limit. The boundary
                            // handler allows 8 boundary hits.
                            pSolver.SetDesiredAccuracy (1e-20);
                            pSolver.SetBoundaryHandler (IwBoundaryHandlerType.TotalBoundaryHits, 8);
                            pSolver.SetMaximumItterations (30);
                            pSolver.SolveIt (guess_values, m_dApproximationTol, out rbFoundSolution, results);
                            // On failure, the same guesses are solved again after
                            // SetPlaneAdjusts(true) on the equation object; rbFoundSolution
                            // reports the second attempt.
                            if (!rbFoundSolution)
                                {
                                pFun.SetPlaneAdjusts (true);
                                pSolver.SolveIt (guess_values, m_dApproximationTol, out rbFoundSolution, results);
                                }
                            if (rbFoundSolution)
                                {
                                // The UVs are read from the positions recorded above, so a
                                // subclass that moved lSurface2Index is still honoured.
                                rTsectPnt.m_vUVCurvePV[0, 0].x = results[lSurface1Index];
                                rTsectPnt.m_vUVCurvePV[0, 0].y = results[lSurface1Index + 1];

                                rTsectPnt.m_vUVCurvePV[1, 0].x = results[lSurface2Index];
                                rTsectPnt.m_vUVCurvePV[1, 0].y = results[lSurface2Index + 1];

                                // Values past the four base UVs are the subclass's own variables
                                // and are copied in order into the user doubles. With six results,
                                // user doubles 0 and 1 receive results[4] and results[5].
                                for (int i = 4; i < results.Count; i++)
                                    rTsectPnt.m_adUserDoubles[i - 4] = results[i];
                                }
                            }
                        }
                    }
                }
            }


        public void ProcessFullRollOver         (IwFilletGeom         pFilletGeom,
                                                 int                  lRollOverRailIndex)
            {
            // The kidney is "full" when rail 0's edgeuse is not a convex radial sector. In that
            // case the new vertices are solved directly on the fillet surface and no support edges
            // are built.
            bool    flagFullKidney = !GetEdgeuse (0).IsConvexRadialSector (10, false);

            //  When one rim of an open edge is rolling over to the other rim,
            //  the fillet rail is split at every edge of the loop it crosses
            //  and a cliff rollover side geometry is built for each piece.

            IwFilletBrep            pPsBrep = FilletExecutive.PseudoBrep;

            // The whole geometry is marked as a cliff rollover before its rail is split.
            pFilletGeom.FilletGeomType = IwFilletGeomType.IW_FG_CLIFF_ROLLOVER;

            IwSurface               pFilletSurface = pFilletGeom.FilletSurface;
            IwAssert.NotNull (pFilletSurface);

            IwFilletEdge            pRail1 = pFilletGeom.GetRail (lRollOverRailIndex);
            IwCurve                 pCrv1 = pRail1.Curve;
            IwAssert.NotNull (pCrv1);

            IwFace                  pFace1 = pRail1.OriginalFace;
            IwAssert.NotNull (pFace1);

            IwFaceuse               pFaceUse1 = pFace1.UpwardFaceuse;

            // Only the first loopuse of the original face is walked, so the rail is matched
            // against that loop's edges alone.
            List<IwLoopuse> pLUList = new List<IwLoopuse> (10);
            pFaceUse1.GetLoopuses (pLUList);
            IwLoopuse pLoop1 = pLUList[0];

            List<IwEdgeuse> pEUList = new List<IwEdgeuse>();
            pLoop1.GetEdgeuses (pEUList);


            //  Find out the edge of the whole face1 loop
            //  closest to the point of consideration.

            IwVector3d  pPnt = ((IwFilletVertex)pRail1.Vertex).Point;
            IwVector3d  oppositeTanVec = new IwVector3d();
            // Stack buffer for a point and its first derivative, reused by each Evaluate call in
            // this method.
            Span<IwVector3d> pvTmp = stackalloc IwVector3d[2];

            // Running minimum distance, started very large so the first edge with a solution
            // replaces it.
            double  dPosInf = 1.7976931348623158E+307;
            int     lMax = pEUList.Count;
            IwEdgeuse   pClosestEdgeUse = null;

            for (int i = 0; i < lMax; i++)
                {
                IwEdgeuse pEU = pEUList[i];
                IwEdge    pE = pEU.Edge;

                // A manifold tangent edge on the loop is reported as an unhandled case and fails
                // the assertion.
                if (my_test_manifold_tangent_edge (pE, out bool _, 1.0e-5))
                    {
                    IwAssert.Warning ("Unimplemneted Tangent Rollover Case");
                    IwAssert.Fails();
                    }

                IwCurve pSidecrv = pE.Curve;
                IwExtent1d pSideInterval = pE.Interval;

                CollectionPool<IwSolution, List<IwSolution>>.Checkout sc = ObjectPool.CheckoutList<IwSolution>(16, out List<IwSolution> sol);
                using (sc) {
                    // Finds the point on each loop edge nearest the rail vertex. The edge with the
                    // smallest solution value wins, and its tangent at that point is kept for the
                    // direction test below.
                    pSidecrv.GlobalPointSolve (pSideInterval, IwSolverOperationType.Minimize, pPnt, 1.0e-5, null, null, IwSolutionRequestedType.Single, sol);

                    if (sol.Count > 0)
                        {
                        double  dDist = sol[0].m_vStart.m_dSolutionValue;

                        if (dDist < dPosInf)
                            {
                            dPosInf = dDist;
                            pClosestEdgeUse = pEU;
                            pSidecrv.Evaluate (sol[0].m_vStart[0], 1, true, pvTmp);
                            oppositeTanVec = pvTmp[1];
                            }
                        }
                    }
                }

            IwExtent1d ext = pRail1.Interval;

            // Evaluates the rail tangent at the start of its interval to compare it with the
            // closest edge's tangent.
            pCrv1.Evaluate (ext.Min, 1, true, pvTmp);

            // A positive dot product maps to 0, otherwise to 1. If that differs from the edgeuse
            // orientation cast to int, the mate is used, so the walk around the loop runs in step
            // with the rail direction.
            if ((pvTmp[1].Dot (oppositeTanVec) > 0.0 ? 0 : 1) != (int)(pClosestEdgeUse.Orientation))
                {
                pClosestEdgeUse = pClosestEdgeUse.Mate;
                IwAssert.NotNull (pClosestEdgeUse);
                }
            //  Done finding the pertinent stop edge



            // Create new fillet vertices that will eventually be transferred into
            // respective fillet geoms as the rail ends.
            pRail1.SetFilletEdgeType (IwFilletEdgeType.IW_FE_CLIFF_RAIL);

            // New crossing vertices, one per split, kept in walk order for the second pass below.
            List<IwFilletVertex> pNewVtxMate = new List<IwFilletVertex>(lMax);

            //  Start the looping solution here.
            IwEdgeuse  pSideEdgeuse = pClosestEdgeUse;   // Closest Side Edge

            // Runs lMax+1 times, walking CCW from the closest edgeuse. The first lMax passes each
            // split the rail once. The last pass, back at the starting edge, builds side geometry
            // only for the final rail piece. With a four-edge loop that gives 4 splits and 5 side
            // geometries.
            for (int ii = 0; ii <= lMax; ii++)
                {
                IwEdgeuse pNextEU = pSideEdgeuse.CCWEdgeuse;
                IwEdge    pSideEdge = pSideEdgeuse.Edge;
                IwEdgeuse pSideEU = pSideEdgeuse.Radial;
                IwFace    pSideFace = pSideEU.Face;
                IwAssert.NotNull (pSideFace);

                // The CCW neighbour's vertex is the loop corner where the next side edge begins;
                // it is used as the far end of the support edge.
                IwVertex pCCVtx = pNextEU.Vertexuse.Vertex;

                IwFilletEdge pNewRail = null;

                if (ii != lMax)
                    {
                    // The rail is cut at a new vertex that has no point yet. The point is computed
                    // in the second pass, once every split exists.
                    my_split_rail (pFilletGeom, pRail1, out IwFilletVertex pNewVtx, out pNewRail);

                    pNewVtx.TypeOfVertex = IwFilletVertexType.IW_FV_CLIFF_RAIL_X_EDGE;
                    // The new vertex is classified on the CW edgeuse of the radial side edgeuse,
                    // which ties it to the loop edge being crossed.
                    pNewVtx.SetPointClass (IwPointClassType.Edgeuse, pSideEU.CWEdgeuse);
                    pNewVtxMate.Add (pNewVtx);

                    // Split-off pieces are filed under the rail they came from, so the geometry
                    // can find them later.
                    if (lRollOverRailIndex == 0)
                        pFilletGeom.m_vOtherRails1.Add (pNewRail);
                    else
                        pFilletGeom.m_vOtherRails2.Add (pNewRail);

                    pNewRail.SetFilletEdgeType (IwFilletEdgeType.IW_FE_CLIFF_RAIL);

                    // In the non-full-kidney case a support edge joins the loop corner to the new
                    // rail vertex. Its ON_EXTEND_EDGE type is what the second pass looks for.
                    if (!flagFullKidney)
                        {
                        //  Create the support edge from the loop vertex to the new rail vertex
                        IwFilletVertex pCornerVtx = new IwFilletVertex (pPsBrep, null);
                        pCornerVtx.Point = pCCVtx.Point;
                        pCornerVtx.StatusOfVertex = IwFilStatus.Processed;

                        IwFilletEdge.MakeFilletEdge (pPsBrep, pCornerVtx, pNewVtx, out IwFilletEdge pSuppEdge, null);
                        pSuppEdge.SetFilletEdgeType (IwFilletEdgeType.IW_FE_ON_EXTEND_EDGE);
                        }
                    }

                IwFilletGeom pSideGeom = null;
                pRail1.SetFilletEdgeType (IwFilletEdgeType.IW_FE_CLIFF_RAIL);

                // The kidney radius is the absolute offset of surface 0, whichever rail is rolling
                // over.
                double dKidneyRadius = Math.Abs (GetSurface (0).OffsetDistance);
                // Builds the cliff side geometry for the current rail piece against this side edge
                // and face.
                CreateCliffRollOverSideFG (pRail1, pSideEdge, pSideFace, flagFullKidney, dKidneyRadius, pSideGeom);

                // For the next iteration
                if (pNewRail != null)
                    pRail1 = pNewRail;

                pSideEdgeuse = pNextEU;
                }


            // Second pass: each crossing vertex is now solved. Full kidneys intersect the rail
            // with the fillet surface; the other case builds the support-edge curve.
            for (int ii = 0; ii < lMax; ii++)
                {
                IwFilletVertex pNewVtx = pNewVtxMate[ii];

                if (flagFullKidney)
                    {
                    pNewVtx.CalcCliffRailIntEdge (pFilletSurface, m_dApproximationTol);
                    }
                else
                    {
                    List<IwEdge> pVtxEdges = new List<IwEdge>();
                    pNewVtx.GetEdges (pVtxEdges);
                    // A crossing vertex is expected to have exactly three edges: the two rail
                    // pieces and the support edge made in the first pass.
                    IwAssert.IsTrue (pVtxEdges.Count == 3);

                    IwFilletEdge pSuppEdge = null;
                    for (int k = 0; k < 3; k++)
                        {
                        IwFilletEdge pEdge = (IwFilletEdge)pVtxEdges[k];
                        if (pEdge.FilletEdgeType == IwFilletEdgeType.IW_FE_ON_EXTEND_EDGE)
                            {
                            pSuppEdge = pEdge;
                            break;
                            }
                        }
                    IwAssert.NotNull (pSuppEdge);

                    my_compute_support_edge (pSuppEdge, pFilletSurface, m_dApproximationTol, m_dAngleTolerance);
                    }
                }  // for all of the new vertices

            // Trims the cliff rails once every crossing vertex has its final point.
            pFilletGeom.TrimCliffRails();
            }


        public void ProcessRollOver             (IwFilletGeom               pFilletGeom,
                                                 List<IwFilletCorner>       rAdjustedCorners)
            {
            // Termination condition.
            if (pFilletGeom.FilletGeomType == IwFilletGeomType.IW_FG_BLENDS)
                return;

            IwCurveClass[]  rpCCs = new IwCurveClass[2];
            IwFilletEdge[] rRails = new IwFilletEdge[2];
            int[] rlNIntervals = new int[2];

            // Collects each rail's curve class, which TestRollOver has already set, and counts its
            // classified intervals.
            for (int i = 0; i < 2; i++)
                {
                rRails[i] = pFilletGeom.GetRail (i);
                rpCCs[i] = rRails[i].CurveClass;
                IwAssert.NotNull (rpCCs[i]);

                rlNIntervals[i] = rpCCs[i].Intervals.Count;
                }

            // Both rails are a single interval. Only a rail whose midpoint class is the enum
            // default counts as good; if both qualify, rail 1 wins, and if neither does, nothing
            // is done.
            if (rlNIntervals[0] == 1 && rlNIntervals[1] == 1)
                {
                // this condition typically arises when the vertex area is really small, esp when extensions are zero.
                IwCurveInterval pCCI0 = rpCCs[0].Intervals[0];
                IwCurveInterval pCCI1 = rpCCs[1].Intervals[0];

                int nGoodCC = 999999; // the index of the good CC
                if (pCCI0.MidPointClass.PointClass == default(IwPointClassType)) nGoodCC = 0;
                if (pCCI1.MidPointClass.PointClass == default(IwPointClassType)) nGoodCC = 1;
                if (nGoodCC == 999999)
                    return;

                IwFilletVertex pVtx0 = (IwFilletVertex)rRails[0].Vertex;
                IwFilletCorner pFC0 = pVtx0.FilletCorner;
                IwAssert.NotNull (pFC0);
                IwFilletCornerType eCornerType = pFC0.CornerType;

                // A full rollover is done only at N×1 closed or 1×1 corners. Other corner types
                // leave the geometry unchanged.
                if (eCornerType == IwFilletCornerType.IW_FCR_N_x_1_CLOSED ||
                    eCornerType == IwFilletCornerType.IW_FCR_1_x_1)
                    {
                    ProcessFullRollOver (pFilletGeom, nGoodCC);
                    }
                return;
                }


            // The convexity of rail 0's sector is worked out once and passed to each side-edge
            // search.
            bool bConvexSector = GetEdgeuse (0).IsConvexRadialSector (10, false);

            IwSurface   pFS = pFilletGeom.FilletSurface;
            IwAssert.NotNull (pFS);


            #region ARE POWERFACES ANALYTIC
            // Decides whether the fillet surface can be rebuilt as analytic. In pure-analytic mode
            // the surface type decides; otherwise a B-spline is checked for being a surface of
            // revolution within 1.0.
            bool bPowerFaceSurfAnalytic;
            if (FilletExecutive.UsePureAnalytics)
                bPowerFaceSurfAnalytic = (pFS is IwAnalyticSurface);
            else
                bPowerFaceSurfAnalytic = SurfaceIdentification.IsNurbSurfaceSurfOfRevolution (pFS as IwBSplineSurface, out IwSurface _, 1.0);
            #endregion


            // Copies of each rail's 3D curve, its UV trim curve and the fillet surface, taken
            // before any splitting. The side-edge search and the tangent lookup at rebuild time
            // work on these originals, because the live rails get cut and trimmed as the loop
            // runs.
            IwCurve[] saved_curves1 = new IwCurve[2];
            IwCurve[] saved_curves2 = new IwCurve[2];

            for (int i = 0; i < 2; i++)
                {
                rRails[i].Curve.Copy (out saved_curves1[i]);
                IwCurve pCrv = rRails[i].PrimaryEdgeuse.UVTrimCurvePointer;
                IwAssert.NotNull (pCrv);
                pCrv.Copy (out saved_curves2[i]);
                }

            IwSurface pSavedSurface = null;
            pFS.Copy (out pSavedSurface);

            bool flipvtx1 = false;
            bool flipvtx2 = false;
            bool bFilletSurfaceCreated = false;

            // Current interval index on each rail's curve class; both start at 0.
            int[] rlCurveIndices = new int[2];

            IwEdgeuse pInterestEdgeuse = null;
            IwVertex pOtherVertex = null;

            // Pseudo support edges waiting for a rebuilt fillet surface before their curves can be
            // computed.
            List<IwFilletEdge> fillet_geom_supports = new List<IwFilletEdge>();
            IwFilletGeom pFilGeom = pFilletGeom;

            // Steps through the interval boundaries of both rails together. The indices move
            // forward either inside my_find_rollover_side_edge, which takes them by ref, or in the
            // interval-end comparison further down.
            while (rlCurveIndices[0] < rlNIntervals[0] && rlCurveIndices[1] < rlNIntervals[1])
                {
                bool bFirstIteration = (rlCurveIndices[0] == 0 && rlCurveIndices[1] == 0);
                // Last iteration means both rails are on their final interval. The side-edge
                // search can set it as well when one rail runs out.
                bool bLastIteration = (rlCurveIndices[0] == rlNIntervals[0] - 1 && rlCurveIndices[1] == rlNIntervals[1] - 1);


                // Offsets taken before this step, so a tangent rollover can be detected (the
                // surface object differs) and undone after the rebuild.
                IwFilletSolverOffsetsData rOffsetsData = new IwFilletSolverOffsetsData();
                GetOffsetsData (rOffsetsData);

                IwFilletGeomType eGeomType = IwFilletGeomType.IW_FG_DEFAULT;

                IwFace[] rpPowerFaces = new IwFace[2];
                IwEdge[] EdgesOfInterest = new IwEdge[2];
                bool[] bTangentRollOver = new bool[2];
                bool[] bCliffRollover = new bool[2];

                for (int ri = 0; ri < 2; ri++)
                    {
                    IwEdge pRailEdge = EdgesOfInterest[ri];

                    rpPowerFaces[ri] = null;
                    EdgesOfInterest[ri] = null;

                    // A single-interval rail has nothing to cross, so its edge of interest and
                    // power face stay null.
                    if (rlNIntervals[ri] == 1)
                        continue;

                    my_find_rollover_side_edge (rpCCs[ri], ref rlCurveIndices[ri], rRails[ri],
                                                saved_curves1[ri], saved_curves2[ri], pSavedSurface,
                                                bConvexSector, out EdgesOfInterest[ri],
                                                out bTangentRollOver[ri], out bCliffRollover[ri], out bool bFlipOffset,
                                                ref pInterestEdgeuse, ref pOtherVertex);

                    // No side edge was found. If this rail is on its last interval, the step may
                    // count as the last one, depending on whether the other rail is also on its
                    // last interval.
                    if (EdgesOfInterest[ri] == null)
                        {
                        //  Check if the last interval has been reached
                        if (rlCurveIndices[ri] == rlNIntervals[ri] - 1)
                            {
                            EdgesOfInterest[ri] = pRailEdge;
                            bLastIteration = (rlCurveIndices[1 - ri] == rlNIntervals[1 - ri] - 1);
                            }
                        }
                    else if (rpCCs[ri].Intervals[rlCurveIndices[ri]].MidPointClass.PointClass == default(IwPointClassType))
                        {
                        //  Find out the power face of the fillet surface
                        IwFace pRailFace = rRails[ri].OriginalFace;
                        IwAssert.NotNull (pRailFace);

                        List<IwFace> pFaces = new List<IwFace>();
                        EdgesOfInterest[ri].GetFaces (pFaces);

                        // The power face is the first face of the crossed edge that is not the
                        // rail's own original face.
                        for (int lfi = 0; lfi < pFaces.Count; lfi++)
                            {
                            if (pFaces[lfi] != pRailFace)
                                {
                                rpPowerFaces[ri] = pFaces[lfi];
                                break;
                                }
                            }

                        IwAssert.NotNull (rpPowerFaces[ri]);
                        IwSurface pPwrSurf = rpPowerFaces[ri].Surface;

                        // Setup the Geom Type
                        if (!bTangentRollOver[ri] || bCliffRollover[ri])
                            {
                            eGeomType = IwFilletGeomType.IW_FG_CLIFF_ROLLOVER;
                            }
                        else
                            {
                            eGeomType = IwFilletGeomType.IW_FG_TANGENT_ROLLOVER;

                            double dCurrOffset = m_pSurfaces[ri].OffsetDistance;
                            // When the search asks for a flip, the offset sign and the rail
                            // orientation are negated together so they stay consistent.
                            if (bFlipOffset)
                                {
                                dCurrOffset *= -1.0;
                                m_dOrientations[ri] *= -1.0;
                                }

                            m_pSurfaces[ri] = new IwOffsetSurface (dCurrOffset, pPwrSurf);
                            m_pSurfaces[ri].SetAllowExtension (true);
                            }
                        pFilGeom.FilletGeomType = eGeomType;
                        }
                    }


                // Find the parameter at which the next intervals start
                double dIntervalMax1 = rpCCs[0].Intervals[rlCurveIndices[0]].Interval.Max;
                double dIntervalMax2 = rpCCs[1].Intervals[rlCurveIndices[1]].Interval.Max;
                double dSameTol = 0.001;
                double lVertexParam = 0.0;

                if (pInterestEdgeuse == null)
                    {
                    // Ends that agree within 0.001 move both rails. For example, 0.400 and 0.4005
                    // move both at 0.400, while 0.400 and 0.600 move only rail 0, with the vertex
                    // parameter set to 0.400.
                    if (Math.Abs (dIntervalMax1 - dIntervalMax2) < dSameTol)
                        {
                        lVertexParam = dIntervalMax1;
                        rlCurveIndices[0]++;
                        rlCurveIndices[1]++;
                        }
                    else if (dIntervalMax1 < dIntervalMax2)
                        {
                        lVertexParam = dIntervalMax1;
                        rlCurveIndices[0]++;
                        }
                    else
                        {
                        lVertexParam = dIntervalMax2;
                        rlCurveIndices[1]++;
                        }
                    }

                // With no edges of interest a middle step is skipped. On the last step, if no
                // geometry was built at all, the case is treated as degenerate and the method
                // returns.
                if (EdgesOfInterest[0] == null && EdgesOfInterest[1] == null)
                    {
                    if (!bLastIteration)
                        { continue; }

                    if (!bFilletSurfaceCreated)
                        {
                        // degenerate case
                        return;
                        }
                    }

                bFilletSurfaceCreated = true;


                IwFilletGeom pNewFilGeom = null;
                IwFilletEdge pLeftEdge = null;
                IwFilletEdge pRightEdge = null;

                IwFilletVertex[] pNewVtx = new IwFilletVertex[2];

                if (bLastIteration == false)
                    {
                    // Cliff crossings, or default crossings with no tangent rollover on either
                    // rail, split just the affected rails. Other cases split the whole geometry.
                    if (eGeomType == IwFilletGeomType.IW_FG_CLIFF_ROLLOVER ||
                        (eGeomType == IwFilletGeomType.IW_FG_DEFAULT && !bTangentRollOver[0] && !bTangentRollOver[1]))
                        {
                        // Rollovers for Cliff rails
                        if (EdgesOfInterest[0] != null)
                            {
                            my_split_rail (pFilGeom, rRails[0], out pNewVtx[0], out pLeftEdge);
                            pFilGeom.m_vOtherRails1.Add (pLeftEdge);
                            }

                        if (EdgesOfInterest[1] != null)
                            {
                            my_split_rail (pFilGeom, rRails[1], out pNewVtx[1], out pRightEdge);
                            pFilGeom.m_vOtherRails2.Add (pRightEdge);
                            }
                        }
                    else
                        {
                        // The new geometry from TopologySplit is added to the result, and the far
                        // ends of the current rails become the mated pair of boundary vertices.
                        pFilGeom.TopologySplit (IwFilletGeomType.IW_FG_DEFAULT, out pNewFilGeom);

                        this.m_vFilletGeoms.Add (pNewFilGeom);

                        for (int i = 0; i < 2; i++)
                            {
                            IwVertex pVtx = rRails[i].Vertex;
                            pNewVtx[i] = (IwFilletVertex)(rRails[i].GetOtherVertex (pVtx));
                            }
                        pNewVtx[0].SetMate (0, pNewVtx[1]);
                        pNewVtx[1].SetMate (0, pNewVtx[0]);
                        }


                    for (int i = 0; i < 2; i++)
                        {
                        // A rail whose offset surface was replaced in this step now belongs to the
                        // power face, so later classification uses that face.
                        if (m_pSurfaces[i] != rOffsetsData.m_pSurfaces[i])
                            rRails[i].SetOriginalFace (rpPowerFaces[i]);


                        if (EdgesOfInterest[i] != null)
                            {
                            // For tangent crossings, or when the search returned no crossing
                            // edgeuse, the vertex sits where the rail meets the edge, and its
                            // opposite partner is typed as a mate.
                            if (bTangentRollOver[i] || pInterestEdgeuse == null)
                                {
                                IwAssert.NotNull (pNewVtx[i]);
                                pNewVtx[i].TypeOfVertex = IwFilletVertexType.IW_FV_RAIL_X_EDGEUSE;

                                if (pNewVtx[1 - i] != null)
                                    pNewVtx[1 - i].TypeOfVertex = IwFilletVertexType.IW_FV_MATE;


                                IwVector3d? pGuessPoint = null;

                                // With no crossing edgeuse, the starting guess is the point on the
                                // saved original rail curve at the shared interval-end parameter.
                                if (pInterestEdgeuse == null)
                                    {
                                    saved_curves1[i].EvaluatePoint (lVertexParam, out IwVector3d vPoint);
                                    pGuessPoint = vPoint;
                                    }

                                // Set the rail x edge data members
                                pNewVtx[i].SetPointClass (IwPointClassType.Edge, EdgesOfInterest[i]);

                                my_calc_rail_x_edge (pNewVtx[i], pFilGeom, i, rRails[i], EdgesOfInterest[i], pGuessPoint);
                                }
                            else
                                {
                                // Set the rail x edge data members
                                pNewVtx[i].TypeOfVertex = IwFilletVertexType.IW_FV_CLIFF_RAIL_X_EDGE;
                                pNewVtx[i].SetPointClass (IwPointClassType.Edgeuse, pInterestEdgeuse);
                                }
                            }
                        }
                    }
                else
                    {
                    // Set the original faces in this case too
                    for (int i = 0; i < 2; i++)
                        {
                        if (m_pSurfaces[i] != rOffsetsData.m_pSurfaces[i])
                            rRails[i].SetOriginalFace (rpPowerFaces[i]);
                        }
                    }


                // Recalculate the vertices that were replaced in the previous iteration
                if (bFirstIteration == false)
                    {
                    for (int i = 0; i < 2; i++)
                        {
                        if (i == 0 && !flipvtx1)
                            continue;
                        if (i == 1 && !flipvtx2)
                            continue;

                        IwFilletVertex fvtx1 = (IwFilletVertex)rRails[i].Vertex;
                        if (fvtx1.TypeOfVertex == IwFilletVertexType.IW_FV_RAIL_X_EDGEUSE)
                            {
                            IwEdge pSEdge = (IwEdge)(fvtx1.PointClassObject);
                            IwAssert.NotNull (pSEdge);

                            IwVector3d vE11 = fvtx1.Point;
                            if (my_test_manifold_tangent_edge (pSEdge, out bool _, 1.0e-5))
                                my_calc_rail_x_edge (fvtx1, pFilGeom, i, rRails[i], pSEdge, vE11);
                            }
                        }
                    }


                // A cliff rollover is built for the first rail that has an edge of interest only;
                // the break skips the other rail.
                if (eGeomType == IwFilletGeomType.IW_FG_CLIFF_ROLLOVER)
                    {
                    // We need to create a new vertex/edge structure for one rail, while the
                    // topology in concern here gets trimmed back to this new vertex.
                    for (int i = 0; i < 2; i++)
                        {
                        if (EdgesOfInterest[i] != null)
                            {
                            // When a crossing edgeuse exists and the rail is not itself a cliff, a
                            // pseudo support edge runs from a vertex at pOtherVertex's point to
                            // the new rail vertex. Its curve is computed after the surface
                            // rebuild.
                            if (pInterestEdgeuse != null && !bCliffRollover[i])
                                {
                                IwFilletBrep pPsBrep = FilletExecutive.PseudoBrep;
                                IwFilletVertex pV99 = new IwFilletVertex (pPsBrep, null);

                                pV99.Point = pOtherVertex.Point;
                                pV99.TypeOfVertex = IwFilletVertexType.IW_FV_ON_VERTEX;
                                pV99.StatusOfVertex = IwFilStatus.Processed;

                                // Make fake support edge
                                IwFilletEdge pPseudoEdge = null;
                                IwFilletEdge.MakeFilletEdge (pPsBrep, pV99, pNewVtx[i], out pPseudoEdge, null);
                                pPseudoEdge.SetFilletEdgeType (IwFilletEdgeType.IW_FE_ON_EXTEND_EDGE);

                                fillet_geom_supports.Add (pPseudoEdge);
                                }

                            IwFilletGeom pF00 = null;
                            rRails[i].SetFilletEdgeType (IwFilletEdgeType.IW_FE_CLIFF_RAIL);

                            // The radius comes from the offset snapshot, so a surface swapped
                            // earlier in this step does not change it.
                            double dTr = Math.Abs (rOffsetsData.m_pSurfaces[i].OffsetDistance);

                            CreateCliffRollOverSideFG (rRails[i], EdgesOfInterest[i], rpPowerFaces[i], bCliffRollover[i], dTr, pF00);
                            break;
                            }
                        }
                    }

                else if (bFirstIteration || bLastIteration)
                    {
                    for (int i = 0; i < 2; ++i)
                        {
                        IwFilletEdge pRail = pFilGeom.GetRail (i);
                        IwFilletVertex pVtx = (IwFilletVertex)pRail.Vertex;
                        if (bLastIteration) 
                            pVtx = (IwFilletVertex)pRail.GetOtherVertex (pVtx);

                        if (pVtx.TypeOfVertex == IwFilletVertexType.IW_FV_RAIL_X_EDGEUSE)
                            {
                            IwFilletCorner pCorner = pVtx.FilletCorner;
                            if (pCorner != null)
                                {
                                ArrayListUtils.AddUnique (rAdjustedCorners, pCorner);
                                if (eGeomType != IwFilletGeomType.IW_FG_TANGENT_ROLLOVER)
                                    break;

                                // The vertex and its mate are reset to unprocessed, and the mate
                                // is reclassified on the opposite rail's power face before
                                // CalcRailIntEdgeuse runs again.
                                pVtx.StatusOfVertex = IwFilStatus.Unprocessed;

                                IwFilletVertex pMate = pVtx.GetMate (0);
                                if (pMate != null)
                                    {
                                    pMate.StatusOfVertex = IwFilStatus.Unprocessed;
                                    if (i == 0)
                                        pMate.SetPointClass (IwPointClassType.Face, rpPowerFaces[1]);
                                    else
                                        pMate.SetPointClass (IwPointClassType.Face, rpPowerFaces[0]);
                                    }

                                pVtx.CalcRailIntEdgeuse (pFilGeom);

                                if (pVtx.StatusOfVertex == IwFilStatus.SolverNotConverge)
                                    IwAssert.Fails();       // "Curves Can't Converge"
                                break;
                                }
                            }
                        }
                    }

                // The fillet surface is rebuilt on the last step or after any tangent rollover.
                // The old surface is cleared first.
                if (bLastIteration || bTangentRollOver[0] || bTangentRollOver[1])
                    {
                    pFilGeom.FilletSurface = null;

                    IwVector3d pdisv = pFilGeom.GetRail (0).Vertex.Point;

                    CollectionPool<IwSolution, List<IwSolution>>.Checkout sc = ObjectPool.CheckoutList<IwSolution>(4, out List<IwSolution> s);
                    using (sc) {
                        // Solves for the parameter on the saved rail 0 curve nearest to rail 0's
                        // start vertex. The tangent there (eval[1]) is the direction given to
                        // ReCalcFilletGeom.
                        saved_curves1[0].GlobalPointSolve (saved_curves1[0].NaturalInterval, IwSolverOperationType.Minimize, pdisv, 1e-5, null, null, IwSolutionRequestedType.Single, s);
                        if (s.Count < 1)
                            IwAssert.Fails();       // IwCurve::GlobalSolve unable to find pt

                        IwVector3d[] eval = new IwVector3d[2];
                        saved_curves1[0].Evaluate (s[0].m_vStart[0], 1, true, eval);

                        pFilGeom.ReCalcFilletGeom (bPowerFaceSurfAnalytic, eval[1], null);

                        // Pending support edges are computed now that the new surface exists, and
                        // the list is cleared so no edge is done twice.
                        foreach (var supp in fillet_geom_supports)
                            {
                            my_compute_support_edge (supp, pFilGeom.FilletSurface, this.m_dApproximationTol, this.m_dAngleTolerance);
                            }
                        fillet_geom_supports.Clear();

                        pFilGeom.TrimRailCurves();

                        // After a tangent rollover the snapshot offsets are restored, so the next
                        // step starts from the original rail surfaces.
                        if (eGeomType == IwFilletGeomType.IW_FG_TANGENT_ROLLOVER)
                            {
                            SetOffsetsData (rOffsetsData);
                            }
                        }
                    }


                // Break the Termination Condition
                if (bLastIteration == true)
                    break;

                flipvtx1 = false;
                flipvtx2 = false;

                // Sets up the next step. After a TopologySplit both rails continue on the new
                // geometry; otherwise each rail that was split continues on its split-off piece.
                // Either way the vertex re-solve flags are set for the rails that moved.
                if (pNewFilGeom != null)
                    {
                    pFilGeom = pNewFilGeom;
                    rRails[0] = pNewFilGeom.GetRail (0);
                    rRails[1] = pNewFilGeom.GetRail (1);

                    flipvtx1 = true;
                    flipvtx2 = true;
                    }
                else
                    {
                    if (pLeftEdge != null)
                        {
                        rRails[0] = pLeftEdge;
                        flipvtx1 = true;
                        }

                    if (pRightEdge != null)
                        {
                        rRails[1] = pRightEdge;
                        flipvtx2 = true;
                        }
                    }
                }
            }


        public void RailEdgeuseIntersect (
                    int                lRailIndex,
                    IwEdgeuse          pEdgeuse,
                    double             dGuessEdgeParameter,
                    out bool           rbFoundIntersection,
                    IwTsectPnt         rTsectPnt,
                    out double         rdEdgeuseParameter)
            {
            rbFoundIntersection   = false;
            rdEdgeuseParameter    = 0.0;

            // Both offset surfaces must exist before any solve runs.
            if (m_pSurfaces[0] == null || m_pSurfaces[1] == null)
                IwAssert.Fails();

            IwEdge          pEdge = pEdgeuse.Edge;
            // The edgeuse's UV trim curve is created and stored on the edgeuse when missing, so
            // later calls for the same edgeuse reuse it.
            IwCurve         crUVCrv = pEdgeuse.UVTrimCurve;     // Keep between function calls

            if (crUVCrv == null)
                {
                pEdgeuse.CreateUVTrimCurve (out double current_tolerance, out crUVCrv);
                pEdgeuse.SetUVTrimCurve (crUVCrv, current_tolerance);
                }

            // The x and y of the UV curve point are the starting u,v on the rail's surface.
            crUVCrv.EvaluatePoint (dGuessEdgeParameter, out IwVector3d edguse_pt);
            IwVector2d edguse_uv = new IwVector2d (edguse_pt.x, edguse_pt.y);


            CollectionPool<IwExtent1d, List<IwExtent1d>>.Checkout ieic = ObjectPool.CheckoutList<IwExtent1d>(GetJacobianSize() + 1, out List<IwExtent1d> non_periodic_intervals);
            using (ieic) {
                // Variable order is edge parameter, then u and v of the rail's base surface
                // domain, which is widened by SetupOffsetExtension so the solver can step slightly
                // past the face.
                non_periodic_intervals.Add (crUVCrv.NaturalInterval);

                IwSurface pBaseSurface = GetSurface (lRailIndex).BaseSurface;
                IwExtent2d domain = pBaseSurface.NaturalUVDomain;
                SetupOffsetExtension (pBaseSurface, ref domain, SurfaceExtensionFactor);
                non_periodic_intervals.Add (new IwExtent1d (domain.Min.x, domain.Max.x));
                non_periodic_intervals.Add (new IwExtent1d (domain.Min.y, domain.Max.y));


                CollectionPool<bool, List<bool>>.Checkout bc = ObjectPool.CheckoutList<bool>(16, out List<bool> non_periodic_bool);
                using (bc) {
                    non_periodic_bool.Add (false);
                    non_periodic_bool.Add (false);
                    non_periodic_bool.Add (false);


                    CollectionPool<double, List<double>>.Checkout dic = ObjectPool.CheckoutList<double>(16, out List<double> results);
                    using (dic) {
                        // Here "results" holds the starting guess and "guess_values" receives the
                        // solution, the opposite of what the names suggest.
                        results.Add (dGuessEdgeParameter);
                        results.Add (edguse_uv.x);
                        results.Add (edguse_uv.y);

                        IwSurface pSurf = GetSurface (lRailIndex);
                        IwSurface pSurface2 = null;
                        int lNumVariables  = 3;
                        // The rail surface's UV starts at index 1. lSurface2Index starts at 0 and
                        // is expected to be set by LoadInitialValues to the slot of the opposite
                        // surface's UV.
                        int lSurface1Index = 1;
                        int lSurface2Index = 0;
                        LoadInitialValues (lNumVariables, lRailIndex, pSurf, lSurface1Index, ref pSurface2, ref lSurface2Index, non_periodic_intervals, non_periodic_bool, results);

                        CollectionPool<double, List<double>>.Checkout fc = ObjectPool.CheckoutList<double>(16, out List<double> guess_values);
                        using (fc) {
                            IwRailUVCurveIntersectENFO infun = new IwRailUVCurveIntersectENFO (crUVCrv, crUVCrv.NaturalInterval, pSurf, lRailIndex, this);

                            IwLocalSolveNd pSolver = new IwLocalSolveNd (infun, non_periodic_intervals, non_periodic_bool);

                            pSolver.SetDesiredAccuracy (1.0e-20);
                            pSolver.SetBoundaryHandler (IwBoundaryHandlerType.TotalBoundaryHits, 8);
                            pSolver.SetMaximumItterations (30);

                            // The tolerance is the approximation tolerance plus the edge's own
                            // tolerance, so a looser edge accepts a looser intersection.
                            pSolver.SolveIt (results, m_dApproximationTol + pEdge.Tolerance, out bool bFound, guess_values);

                            if (bFound)
                                {
                                rbFoundIntersection = true;
                                // Solution layout: [0] is the edgeuse parameter, and the UVs are
                                // read from the recorded indices into the rail slot and the
                                // opposite slot of the tsect point.
                                rdEdgeuseParameter = guess_values[0];
                                rTsectPnt.m_vUVCurvePV[lRailIndex, 0].x = guess_values[lSurface1Index];
                                rTsectPnt.m_vUVCurvePV[lRailIndex, 0].y = guess_values[lSurface1Index + 1];

                                rTsectPnt.m_vUVCurvePV[1 - lRailIndex, 0].x = guess_values[lSurface2Index];
                                rTsectPnt.m_vUVCurvePV[1 - lRailIndex, 0].y = guess_values[lSurface2Index + 1];

                                rTsectPnt.m_dCurveParameter = rdEdgeuseParameter;

                                int lRollIndex = 0;
                                // Anything after the opposite surface's UV goes into user doubles,
                                // in order. With lSurface2Index = 3 and seven values, indices 5
                                // and 6 become user doubles 0 and 1. More than IW_MAX_USER_DOUBLES
                                // fails the assertion.
                                for (int i = lSurface2Index + 2; i < guess_values.Count; i++)
                                    {
                                    if (lRollIndex == IwTsectPnt.IW_MAX_USER_DOUBLES)
                                        IwAssert.Fails();

                                    rTsectPnt.m_adUserDoubles[lRollIndex++] = guess_values[i];
                                    }
                                }
                            }
                        }
                    }
                }
            } // RailEdgeuseIntersect


        public void RailRailIntersect
                                   (IwVector2d     crUVGuess,
                                    int            lRailIndex,
                                    IwFilletSolver pOtherFillet,
                                    int            lOtherRailIndex,
                                    out bool       rbFoundIntersection,
                                    IwTsectPnt     rTsectPnt,
                                    IwTsectPnt     rOtherTsectPnt)
            {
            rbFoundIntersection = false;

            if (m_pSurfaces[0] == null || m_pSurfaces[1] == null)
                IwAssert.Fails();

            if (pOtherFillet.m_pSurfaces[0] == null || pOtherFillet.m_pSurfaces[1] == null)
                IwAssert.Fails();

            int jacobianSizeMe = GetJacobianSize();
            int jacobianSizeOthr = pOtherFillet.GetJacobianSize();

            // Starting capacity is the sum of both Jacobian sizes minus 2, since the shared rail
            // UV pair is counted once.
            CollectionPool<IwExtent1d, List<IwExtent1d>>.Checkout ieic = ObjectPool.CheckoutList<IwExtent1d>(jacobianSizeMe + jacobianSizeOthr - 2, out List<IwExtent1d> non_periodic_intervals);
            using (ieic) {

                // The first two variables are the u,v on this solver's rail surface, over its
                // widened domain; both solvers share that point.
                IwSurface pBaseSurfaceMe = GetSurface (lRailIndex).BaseSurface;
                IwExtent2d pDomainMe = pBaseSurfaceMe.NaturalUVDomain;
                SetupOffsetExtension (pBaseSurfaceMe, ref pDomainMe, SurfaceExtensionFactor);
                non_periodic_intervals.Add (new IwExtent1d (pDomainMe.Min.x, pDomainMe.Max.x));
                non_periodic_intervals.Add (new IwExtent1d (pDomainMe.Min.y, pDomainMe.Max.y));


                CollectionPool<bool, List<bool>>.Checkout bc = ObjectPool.CheckoutList<bool>(16, out List<bool> non_periodic_bool);
                using (bc) {
                    non_periodic_bool.Add (false);
                    non_periodic_bool.Add (false);

                    CollectionPool<double, List<double>>.Checkout dic = ObjectPool.CheckoutList<double>(16, out List<double> results);
                    using (dic) {
                        results.Add (crUVGuess.x);
                        results.Add (crUVGuess.y);

                        IwSurface pSurface = GetSurface (lRailIndex);
                        IwSurface pSurface2Me = null;
                        int lNumVariables = 2;
                        int lSurface1Index = 0;
                        int lSurface2IndexMe = 0;
                        // Both LoadInitialValues calls append to the same lists: this solver's
                        // extra variables first, then the other solver's. Each call reports the
                        // slot of its own opposite-surface UV.
                        LoadInitialValues (lNumVariables, lRailIndex, pSurface, lSurface1Index, ref pSurface2Me, ref lSurface2IndexMe, non_periodic_intervals, non_periodic_bool, results);


                        pSurface = pOtherFillet.GetSurface (lOtherRailIndex);
                        IwSurface pSurface2Othr = null;
                        int lSurface2IndexOthr = 0;
                        pOtherFillet.LoadInitialValues (lNumVariables, lOtherRailIndex, pSurface, lSurface1Index, ref pSurface2Othr, ref lSurface2IndexOthr, non_periodic_intervals, non_periodic_bool, results);


                        CollectionPool<double, List<double>>.Checkout fc = ObjectPool.CheckoutList<double>(16, out List<double> guess_values);
                        using (fc) {
                            IwRailRailIntersectENFO pFun = new IwRailRailIntersectENFO (lRailIndex, this, lOtherRailIndex, pOtherFillet);

                            IwLocalSolveNd pSolver = new IwLocalSolveNd (pFun, non_periodic_intervals, non_periodic_bool);

                            pSolver.SetDesiredAccuracy (1.0e-20);
                            pSolver.SetBoundaryHandler (IwBoundaryHandlerType.TotalBoundaryHits, 8);
                            pSolver.SetMaximumItterations (30);

                            // The tolerance is the sum of the two solvers' approximation
                            // tolerances.
                            pSolver.SolveIt (results, m_dApproximationTol + pOtherFillet.m_dApproximationTol, out bool bFound, guess_values);

                            if (bFound)
                                {
                                rbFoundIntersection = true;
                                // Both tsect points get the same shared rail UV from slots 0 and
                                // 1, each written into its own rail's index.
                                rTsectPnt.m_vUVCurvePV[lRailIndex, 0].x = guess_values[lSurface1Index];
                                rTsectPnt.m_vUVCurvePV[lRailIndex, 0].y = guess_values[lSurface1Index + 1];

                                rTsectPnt.m_vUVCurvePV[1 - lRailIndex, 0].x = guess_values[lSurface2IndexMe];
                                rTsectPnt.m_vUVCurvePV[1 - lRailIndex, 0].y = guess_values[lSurface2IndexMe + 1];

                                int lRollIndex = 0;
                                // This solver's user doubles are the values between its
                                // opposite-surface UV and the start of the other solver's block.
                                for (int i = lSurface2IndexMe + 2; i < lSurface2IndexOthr; i++)
                                    {
                                    if (lRollIndex == IwTsectPnt.IW_MAX_USER_DOUBLES)
                                        IwAssert.Fails();

                                    rTsectPnt.m_adUserDoubles[lRollIndex++] = guess_values[i];
                                    }


                                rOtherTsectPnt.m_vUVCurvePV[lOtherRailIndex, 0].x = guess_values[lSurface1Index];
                                rOtherTsectPnt.m_vUVCurvePV[lOtherRailIndex, 0].y = guess_values[lSurface1Index + 1];

                                rOtherTsectPnt.m_vUVCurvePV[1 - lOtherRailIndex, 0].x = guess_values[lSurface2IndexOthr];
                                rOtherTsectPnt.m_vUVCurvePV[1 - lOtherRailIndex, 0].y = guess_values[lSurface2IndexOthr + 1];

                                lRollIndex = 0;
                                // The other solver's user doubles run from after its
                                // opposite-surface UV to the end of the solution.
                                for (int i = lSurface2IndexOthr + 2; i < guess_values.Count; i++)
                                    {
                                    if (lRollIndex == IwTsectPnt.IW_MAX_USER_DOUBLES)
                                        IwAssert.Fails();

                                    rOtherTsectPnt.m_adUserDoubles[lRollIndex++] = guess_values[i];
                                    }
                                }
                            }
                        }
                    }
                }
            } // RailRailIntersect


        //  Restores the surface offsets saved by SetSurfacesToZeroOffset.
        public virtual void ReloadSurfaceOffsets()
            {
            // Null surfaces are skipped. Calling this without a previous SetSurfacesToZeroOffset
            // writes whatever values the save array holds.
            m_pSurfaces[0]?.SetOffsetDistance (m_dSavedOffsets[0]);
            m_pSurfaces[1]?.SetOffsetDistance (m_dSavedOffsets[1]);
            }

        public void SetStatus                   (IwFilStatus               eStatus)
            {
            m_eStatus = eStatus;
            }


        public virtual void SetOffsetsData      (IwFilletSolverOffsetsData  rOffsetsData)
            {
            for (int i = 0; i < 2; ++i)
                {
                m_dOrientations[i] = rOffsetsData.m_dOrientations[i];

                IwOffsetSurface pOffsetSurface = rOffsetsData.m_pSurfaces[i];
                // Plain reference assignment per rail; the comparison only avoids reassigning the
                // same object.
                if (m_pSurfaces[i] != pOffsetSurface)
                    m_pSurfaces[i] = pOffsetSurface;
                }
            }

        public void SetFilletSurfaceGenerator   (IwFilletSurfaceGenerator  pFSG)
            {
            m_pFSG = pFSG;
            }


        //  This is a function which sets the extension flags to
        //  true if the vertices are not located at a blending or
        //  degenerate corner.
        public virtual void SetExtensionFlags()
            {
            // Uses the vertexuse vertices of both rail edgeuses to find the corners at the two
            // ends of the fillet.
            IwEdgeuse pEu0 = this.GetEdgeuse(0);
            IwEdgeuse pEu1 = this.GetEdgeuse(1);

            IwVertex    pVtx = pEu0.Vertexuse.Vertex;
            IwVertex    pVtx1 = pEu1.Vertexuse.Vertex;

            // When rail 0's edgeuse runs against its edge, the two vertices are swapped, so
            // "before" and "after" follow the edge direction.
            if (pEu0.Orientation == IwOrientationType.OppositeOrientation)
                {
                IwVertex    pEmp = pVtx;
                pVtx = pVtx1;
                pVtx1 = pEmp;
                }

            IwFilletExecutive pFilet = FilletExecutive;
            IwFilletCorner pFilCorner = pFilet.GetFilletCornerOfVertex (pVtx);
            IwFilletCorner pFilCorner1 = pFilet.GetFilletCornerOfVertex (pVtx1);

            // Extension is allowed at an end only if its corner is neither blending nor
            // degenerate. Both corners are dereferenced, so each vertex must have a fillet corner.
            m_bExtendBefore = (!pFilCorner.IsBlendingCorner() && !pFilCorner.IsDegenerateCorner());
            m_bExtendAfter = (!pFilCorner1.IsBlendingCorner() && !pFilCorner1.IsDegenerateCorner());
            }
        public virtual void SetFilletExecutive  (IwFilletExecutive          pFilExecutive)
            {
            m_pExecutive = pFilExecutive;
            }

        public void SetReverseTrim(bool bReverseTrim)
            {
            m_bReverseTrim = bReverseTrim;
            }

        public void SetSurfaceExtensionFactor(double dExtension)
            {
            m_dSurfaceExtensionFactor = dExtension;
            }

        public double SurfaceExtensionFactor
            {
            get
                {
                return m_dSurfaceExtensionFactor;
                }
            }

        // Virtual method allows individual fillet solvers to specify
        //  if the surface offsets for the solver object can change.
        public virtual bool SurfaceOffsetsCanChange()
            {
            return true;
            }


        public static void    SetupOffsetExtension  (IwSurface      pSurf, 
                                                     ref IwExtent2d rDomain, 
                                                     double         dSurfaceExtensionFactor)
            {
            // The margin is the domain diagonal times the factor. A periodic direction gets no
            // margin, because it already wraps.
            IwVector2d diag = dSurfaceExtensionFactor * rDomain.DiagonalVector;

            if (pSurf.IsPeriodic (rDomain, IwSrfParamType.UDirection))
                diag.x = 0;

            if (pSurf.IsPeriodic (rDomain, IwSrfParamType.VDirection))
                diag.y = 0;


            // At a singular minimum corner only the singular direction is pushed out. Otherwise
            // both directions widen by the margin.
            if (pSurf.IsSingularity (rDomain.Min, 1.0e-5, out IwSrfParamType singularity))
                {
                if (singularity == IwSrfParamType.UDirection)
                    {
                    IwVector2d pt = rDomain.Min;
                    pt.x -= diag.x;
                    rDomain = rDomain.GetWithAddedPoint (pt);
                    }
                else
                    {
                    IwVector2d pt = rDomain.Min;
                    pt.y -= diag.y;
                    rDomain = rDomain.GetWithAddedPoint (pt);
                    }
                }
            else
                {
                // Example: domain [0,1]×[0,2] with factor 0.5 has margin (0.5,1). With no
                // periodicity or singularity the domain grows to [-0.5,1.5]×[-1,3].
                IwVector2d pt = rDomain.Min - diag;
                rDomain = rDomain.GetWithAddedPoint (pt);
                }


            // The same rule is applied at the maximum corner, pushing outward.
            if (pSurf.IsSingularity (rDomain.Max, 1.0e-5, out singularity))
                {
                if (singularity == IwSrfParamType.UDirection)
                    {
                    IwVector2d pt = rDomain.Max;
                    pt.x += diag.x;
                    rDomain = rDomain.GetWithAddedPoint (pt);
                    }
                else
                    {
                    IwVector2d pt = rDomain.Max;
                    pt.y += diag.y;
                    rDomain = rDomain.GetWithAddedPoint (pt);
                    }
                }
            else
                {
                IwVector2d pt = rDomain.Max + diag;
                rDomain = rDomain.GetWithAddedPoint (pt);
                }
            }


        public virtual void SplitAndTrimFilletSurface
                                   (int                        lFilletGeomIndex,
                                    IwBoundaryTrimmingType     eTrimType)
        {
            // Each rail gets a fresh curve class built from its 3D curve and the UV trim curve of
            // its primary edgeuse's mate, classified on its original face.
            IwFilletGeom pFilletGeom = m_vFilletGeoms[lFilletGeomIndex];
            IwCurveClass pC1 = null, pC2 = null;
            for (int i = 0; i < 2; i++)
            {
                IwFilletEdge pRail = pFilletGeom.GetRail(i);
                IwCurve pCrv = pRail.Curve;
                IwFilletEdgeuse pFaceCrv = (IwFilletEdgeuse)(((IwFilletEdgeuse)pRail.PrimaryEdgeuse).Mate);
                IwCurveClass pClass = new IwCurveClass(pCrv, pCrv.NaturalInterval, pFaceCrv.UVTrimCurve, ApproximationTol);
                pRail.SetCurveClass(pClass);
                IwFace pFace = pRail.OriginalFace;
                pFace.CurveOnClassify(true, pClass, true, null);
                if (i == 0) pC1 = pClass;
                else pC2 = pClass;
            }
            int CIndex1 = 0, CIndex2 = 0;
            bool bFound1 = false, bFound2 = false;
            // Each rail starts at its first interval whose midpoint lies on a face or an edge.
            my_find_next_good_interval(pC1, CIndex1, out bFound1, out CIndex1);
            my_find_next_good_interval(pC2, CIndex2, out bFound2, out CIndex2);
            List<int> pInt1List = new List<int>();
            List<int> pInt2List = new List<int>();
            // Walks both rails' good intervals like a sorted merge. Overlapping pairs (touching
            // counts, as the tolerance is 0) are recorded unless either rail piece is shorter than
            // the approximation tolerance.
            while (bFound1 && bFound2)
            {
                IwCurveInterval pInt1 = pC1.Intervals[CIndex1];
                IwCurveInterval pInt2 = pC2.Intervals[CIndex2];
                IwExtent1d ivl1 = new IwExtent1d(), ivl2 = new IwExtent1d();
                if (!pInt1.Interval.AreDisjoint(pInt2.Interval, 0.0))
                {
                    // These trimmed intervals only feed the length check. The final intervals are
                    // worked out again in the second pass.
                    if (eTrimType == IwBoundaryTrimmingType.IW_BT_MINIMAL)
                    {
                        IwExtent1d? pIntr = pInt1.Interval.Intersect(pInt2.Interval);
                        if (!pIntr.HasValue)
                            return;
                        ivl1 = ivl2 = pIntr.Value;
                    }
                    else if (eTrimType == IwBoundaryTrimmingType.IW_BT_MAXIMAL)
                    {
                        ivl1 = ivl2 = (pInt1.Interval.Union(pInt2.Interval));
                    }
                    else
                    {
                        ivl1 = pInt1.Interval;
                        ivl2 = pInt2.Interval;
                    }

                    // Skip intervals whose rail pieces are shorter than the tolerance
                    IwCurve pCrv1 = pC1.Curve;
                    IwCurve pCrv2 = pC2.Curve;
                    double dTol = ApproximationTol;
                    bool bSkipThisInterval = false;
                    if (pCrv1.ApproximateLength(ivl1, 5 ) < dTol)
                        bSkipThisInterval = true;
                    if (pCrv2.ApproximateLength(ivl2, 5 ) < dTol)
                        bSkipThisInterval = true;

                    if (!bSkipThisInterval)
                    {
                        pInt1List.Add(CIndex1);
                        pInt2List.Add(CIndex2);
                    }
                }

                // The rail whose interval ends first moves on; both move when the ends agree
                // within 1e-20. Example: rail 1 [0,0.5],[0.6,1] against rail 2 [0,1] pairs [0,0.5]
                // with [0,1], then [0.6,1] with [0,1], then stops.
                bFound1 = bFound2 = false;
                if (pInt1.Interval.Max < pInt2.Interval.Max + 1e-20)
                {
                    ++CIndex1;
                    bFound2 = true;
                    my_find_next_good_interval(pC1, CIndex1, out bFound1, out CIndex1);
                }
                if (pInt2.Interval.Max < pInt1.Interval.Max + 1e-20)
                {
                    bFound1 = true;
                    ++CIndex2;
                    my_find_next_good_interval(pC2, CIndex2, out bFound2, out CIndex2);
                }
            }

            // Now we are ready to split the fillet surface using the extensions
            List<IwExtent1d> ivlist1 = new List<IwExtent1d>(), ivlist2 = new List<IwExtent1d>();
            // Start and end trim types begin as requested and can be lowered to MINIMAL below.
            // Once lowered, they stay lowered for later pairs and for SplitFilletGeom.
            IwBoundaryTrimmingType eStartTrimType = eTrimType;
            IwBoundaryTrimmingType eEndTrimType = eTrimType;

            bool trimmed_flag = false;
            for (int i = 0; i < pInt1List.Count; i++)
            {
                IwCurveInterval pInt1 = pC1.Intervals[pInt1List[i]];
                IwCurveInterval pInt2 = pC2.Intervals[pInt2List[i]];

                if (!pInt1.Interval.AreDisjoint(pInt2.Interval, 1e-10))
                {
                    trimmed_flag = true;
                    IwExtent1d ivl1, ivl2;
                    // BACK_NATURAL takes the whole curve-class intervals and uses only the first
                    // pair.
                    if (eTrimType == IwBoundaryTrimmingType.IW_BT_BACK_NATURAL)
                    {
                        // This is only good for the first one for now.
                        if (i > 0)
                            break;
                        ivl1 = pC1.Interval;
                        ivl2 = pC2.Interval;
                    }
                    else
                    {
                        ivl1 = pInt1.Interval;
                        ivl2 = pInt2.Interval;
                    }

                    if (eTrimType != IwBoundaryTrimmingType.IW_BT_MINIMAL)
                    {
                        bool start_tanness_match = false;
                        // A start keeps its non-minimal trim only if both rails start on edges
                        // that are not manifold tangent (tolerance 0.01). Any other start class
                        // forces MINIMAL.
                        if (pInt1.StartPointClass.PointClass == IwPointClassType.Edge &&
                            pInt2.StartPointClass.PointClass == IwPointClassType.Edge)
                        {
                            IwEdge pTangentEdge1 = (IwEdge)pInt1.StartPointClass.ObjectUsed,
                                pTangentEdge2 = (IwEdge)pInt2.StartPointClass.ObjectUsed;

                            bool isOppositeOrientation;
                            double tanEdgeAngleTolerance = 0.01;
                            if (my_test_manifold_tangent_edge (pTangentEdge1, out isOppositeOrientation, tanEdgeAngleTolerance) == false
                                && my_test_manifold_tangent_edge (pTangentEdge2, out isOppositeOrientation, tanEdgeAngleTolerance) == false)
                                start_tanness_match = true;
                        }
                        if (start_tanness_match == false)
                            eStartTrimType = IwBoundaryTrimmingType.IW_BT_MINIMAL;

                        bool end_tanness_match = false;
                        if (pInt1.EndPointClass.PointClass == IwPointClassType.Edge && pInt2.EndPointClass.PointClass == IwPointClassType.Edge)
                        {
                            IwEdge pTangentEdge1 = (IwEdge)pInt1.EndPointClass.ObjectUsed,
                                pTangentEdge2 = (IwEdge)pInt2.EndPointClass.ObjectUsed;

                            bool isOppositeOrientation;
                            // The end check follows the same rule with the tighter tolerance
                            // 0.0001.
                            double tanEdgeAngleTolerance = 0.0001;
                            if (my_test_manifold_tangent_edge (pTangentEdge1, out isOppositeOrientation, tanEdgeAngleTolerance) == false
                                && my_test_manifold_tangent_edge (pTangentEdge2, out isOppositeOrientation, tanEdgeAngleTolerance) == false)
                                end_tanness_match = true;
                        }
                        if (end_tanness_match == false)
                            eEndTrimType = IwBoundaryTrimmingType.IW_BT_MINIMAL;
                    }


                    // MINIMAL starts both rails at the later of the two starts, and MAXIMAL at the
                    // earlier. Starts 0.2 and 0.3 give 0.3 and 0.2 respectively.
                    if (eStartTrimType == IwBoundaryTrimmingType.IW_BT_MINIMAL)
                    {
                        double dMin = Math.Max (pInt1.Interval.Min, pInt2.Interval.Min);
                        ivl1 = new IwExtent1d (dMin, ivl1.Max);
                        ivl2 = new IwExtent1d (dMin, ivl2.Max);
                    }
                    else if (eStartTrimType == IwBoundaryTrimmingType.IW_BT_MAXIMAL)
                    {
                        double dMin = Math.Min (pInt1.Interval.Min, pInt2.Interval.Min);
                        ivl1 = new IwExtent1d (dMin, ivl1.Max);
                        ivl2 = new IwExtent1d (dMin, ivl2.Max);
                    }

                    // MINIMAL ends both rails at the earlier of the two ends, and MAXIMAL at the
                    // later.
                    if (eEndTrimType == IwBoundaryTrimmingType.IW_BT_MINIMAL)
                    {
                        double dMax = Math.Min (pInt1.Interval.Max, pInt2.Interval.Max);
                        ivl1 = new IwExtent1d (ivl1.Min, dMax);
                        ivl2 = new IwExtent1d (ivl2.Min, dMax);
                    }
                    else if (eEndTrimType == IwBoundaryTrimmingType.IW_BT_MAXIMAL)
                    {
                        double dMax = Math.Max (pInt1.Interval.Max, pInt2.Interval.Max);
                        ivl1 = new IwExtent1d (ivl1.Min, dMax);
                        ivl2 = new IwExtent1d (ivl2.Min, dMax);
                    }

                    ivlist1.Add (ivl1);
                    ivlist2.Add (ivl2);
                }
            }

            // With no overlapping pair, the fillet surface is unlinked and dropped, leaving the
            // geometry without a surface.
            if (trimmed_flag == false)
            {
                pFilletGeom.FilletSurface.Unlink();
                pFilletGeom.FilletSurface = null;
                return;
            }

            SplitFilletGeom (lFilletGeomIndex, eStartTrimType, eEndTrimType, ivlist1, ivlist2, pC1, pC2);
        }


         public void SplitFilletGeom             (
                    int                     lFilletGeomIndex,
                    IwBoundaryTrimmingType  eStartTrimType,
                    IwBoundaryTrimmingType  eEndTrimType,
                    List<IwExtent1d>        crIvls1,
                    List<IwExtent1d>        crIvls2,
                    IwCurveClass            crCC1,
                    IwCurveClass            crCC2)
            {
            // One interval per rail per piece, so the two lists must be the same length.
            IwAssert.IsTrue (crIvls1.Count == crIvls2.Count);
            IwFilletGeom pFilletGeom = m_vFilletGeoms[lFilletGeomIndex];
            List<IwFilletGeom> vSplitFilletGeoms = new List<IwFilletGeom>();
            // For n pieces, n-1 copies of the geometry are appended to the result and the original
            // takes the last piece. Three intervals add two geometries.
            for (int gIndex = 0; gIndex < crIvls1.Count; gIndex++)
                {
                IwFilletGeom pNewFilletGeom;
                if (gIndex < crIvls1.Count - 1)
                    {
                    pNewFilletGeom = new IwFilletGeom(pFilletGeom);
                    m_vFilletGeoms.Add (pNewFilletGeom);
                    }
                else
                    pNewFilletGeom = pFilletGeom;
                vSplitFilletGeoms.Add (pNewFilletGeom);
                }
            for (int gIndex = 0; gIndex < crIvls1.Count; gIndex++)
                {
                IwFilletGeom pNewFilletGeom = vSplitFilletGeoms[gIndex];
                IwPointClass pPC1 = default, pPC2 = default, pPC3 = default, pPC4 = default;
                IwExtent1d ivl1 = crIvls1[gIndex];
                IwExtent1d ivl2 = crIvls2[gIndex];
                IwFilletVertex pVertex1 = pNewFilletGeom.GetRailVertex(0, 0);
                IwFilletVertex pVertex2 = pNewFilletGeom.GetRailVertex(0, 1);
                IwFilletVertex pVertex3 = pNewFilletGeom.GetRailVertex(1, 0);
                IwFilletVertex pVertex4 = pNewFilletGeom.GetRailVertex(1, 1);

                // Pieces after the first reset the vertices at GetRailVertex(0,0) and (0,1).
                // Pieces before the last reset (1,0) and (1,1). Reset vertices are marked to be
                // solved again.
                if (gIndex > 0)
                    {
                    pVertex1.StatusOfVertex = IwFilStatus.Unprocessed;
                    pVertex2.StatusOfVertex = IwFilStatus.Unprocessed;
                    }
                if (gIndex < crIvls1.Count - 1)
                    {
                    pVertex3.StatusOfVertex = IwFilStatus.Unprocessed;
                    pVertex4.StatusOfVertex = IwFilStatus.Unprocessed;
                    }
                // Point classes at each piece end are looked up with zero tolerance and used to
                // place the four rail end points.
                crCC1.FindPointClass(ivl1.Min, 0.0, ref pPC1);
                crCC1.FindPointClass(ivl1.Max, 0.0, ref pPC2);
                crCC2.FindPointClass(ivl2.Min, 0.0, ref pPC3);
                crCC2.FindPointClass(ivl2.Max, 0.0, ref pPC4);

                pNewFilletGeom.SetUpRailPoint (0, 0, ivl1.Min, pPC1);
                pNewFilletGeom.SetUpRailPoint (0, 1, ivl1.Max, pPC2);
                pNewFilletGeom.SetUpRailPoint (1, 0, ivl2.Min, pPC3);
                pNewFilletGeom.SetUpRailPoint (1, 1, ivl2.Max, pPC4);

                // End curves use the start trim type at end 0 and the end trim type at end 1.
                pNewFilletGeom.CreateEndCurve (0, eStartTrimType);
                pNewFilletGeom.CreateEndCurve (1, eEndTrimType);

                my_trim_rail (pNewFilletGeom.GetRail(0), ivl1);
                my_trim_rail (pNewFilletGeom.GetRail(1), ivl2);

                // The surface's u range is cut to the union of both rail intervals, only at ends
                // trimmed MINIMAL or MAXIMAL; v is left as it is. Rail intervals [0.2,0.8] and
                // [0.3,0.9] give u in [0.2,0.9].
                IwExtent1d constituted_interval = ivl1.Union(ivl2);

                IwSurface pSurf = pNewFilletGeom.FilletSurface;
                if (pSurf != null)
                    {
                    IwExtent2d domain = pSurf.NaturalUVDomain;
                    IwVector2d umin = domain.Min;
                    IwVector2d umax = domain.Max;
                    if (eStartTrimType == IwBoundaryTrimmingType.IW_BT_MINIMAL ||
                        eStartTrimType == IwBoundaryTrimmingType.IW_BT_MAXIMAL)
                        umin.x = constituted_interval.Min;
                    if (eEndTrimType == IwBoundaryTrimmingType.IW_BT_MINIMAL ||
                        eEndTrimType == IwBoundaryTrimmingType.IW_BT_MAXIMAL)
                        umax.x = constituted_interval.Max;
                    domain = new IwExtent2d(umin, umax);
                    pSurf.TrimWithDomain(domain);
                    }
                }
            }

        public virtual void SetSurfacesToZeroOffset()
            {
            // Save the current value of the surfaces
            // and zero out the offsets.
            if (m_pSurfaces[0] != null)
            {
            // Stores the current offset before zeroing it, so ReloadSurfaceOffsets can put it
            // back. A null surface leaves its saved slot unchanged.
            m_dSavedOffsets[0] = m_pSurfaces[0].OffsetDistance;
            m_pSurfaces[0].SetOffsetDistance(0);
            }
            if (m_pSurfaces[1] != null)
            {
            m_dSavedOffsets[1] = m_pSurfaces[1].OffsetDistance;
            m_pSurfaces[1].SetOffsetDistance(0);
            }
            }

        public void TestRollOver(List<IwFilletCorner> rAdjustedCorners)
            {
            // Works on a copy, because ProcessRollOver appends geometries to m_vFilletGeoms;
            // geometries added during this call are not visited.
            List<IwFilletGeom> geoms = new List<IwFilletGeom>();
            geoms.AddRange (m_vFilletGeoms);

            for (int gIndex = 0; gIndex < geoms.Count; gIndex ++)
            {
            IwFilletGeom pGeom = geoms[gIndex];

            for (int railIndex = 0; railIndex < 2; railIndex++ )
                {
                IwFilletEdge pRail = pGeom.GetRail(railIndex);
                IwCurve pCrv1 = pRail.Curve;
                IwExtent1d iv1 = pCrv1.NaturalInterval;
                // Each rail is classified against its original face with tangency ignored. The
                // curve class is stored on the rail, where ProcessRollOver reads it.
                IwCurve pCrv2 = pRail.PrimaryEdgeuse.Mate.UVTrimCurvePointer;
                IwCurveClass pClass = new IwCurveClass (pCrv1, iv1, pCrv2, ApproximationTol);
                pClass.SetIgnoreTangency (true);
                pRail.SetCurveClass(pClass);
                IwFace pF = pRail.OriginalFace;
                pF.CurveOnClassify (true, pClass, false, null);

                int noInterval = pClass.Intervals.Count;
                // Short intervals, with a chord of at most 10 times the approximation tolerance
                // (0.01 for a tolerance of 0.001), are squeezed out at either end of the rail. A
                // short interior interval only produces a warning.
                if (noInterval > 1)
                {
                    // Look at the Rail for intervals of 10 * dApproximationTol and squeeze them out.
                    for (int ivlIndex = noInterval - 1; ivlIndex >= 0; ivlIndex --)
                    {
                        // Grab the intervals in the reverse order.
                        IwExtent1d ivl = pClass.Intervals[ivlIndex].Interval;
                        IwVector3d p1 = new IwVector3d(), p2 = new IwVector3d();
                        pCrv1.EvaluatePoint (ivl.Min, out p1);
                        pCrv1.EvaluatePoint (ivl.Max, out p2);
                        double length = p1.DistanceBetween(p2);
                        if (!(length > 10 * m_dApproximationTol))
                        {
                            if (ivlIndex == 0)
                                pClass.SqueezeInterval (0, IwIntervalPosition.Start, true);
                            else if (ivlIndex == noInterval - 1)
                                pClass.SqueezeInterval (ivlIndex, IwIntervalPosition.End, true);
                            else
                                IwAssert.Warning ("Rail curve classification problem found");
                        }
                    }
                }
                }

            // Rollover runs once per geometry, after both its rails are classified.
            ProcessRollOver (pGeom, rAdjustedCorners);
            }
            }


        //  This method trims the rail curves of every fillet geometry.
        public void TrimRails()
            {
            // Trims the rails of every geometry, including any appended by splitting.
            for (int i = 0; i < m_vFilletGeoms.Count; i++)
                {
                m_vFilletGeoms[i].TrimRailCurves();
                }
            }




        //  This is a routine which computes the rail x edge vertex when a rollover is encountered
        //  
        //  pFV:       The fillet vertex to compute
        //  pRail:     The rail the vertex belongs to
        //  pSideEdge: The Edge of the underlying topology object which the rail crosses
        //  pGuess3DPnt:  if available, a 3D point used to find the starting parameter on the side edge
        public static void my_calc_rail_x_edge (
                    IwFilletVertex     pFV,
                    IwFilletGeom       pFG,
                    int                lRailIndex,
                    IwFilletEdge       pRail,
                    IwEdge             pSideEdge,
                    IwVector3d?        pGuess3DPnt)
            {

            // Finds the side edge's edgeuse that lies on the face whose surface is the rail's base
            // surface, compared by reference. The assertion fails if there is none.
            IwFilletSolver pFS = pFG.FilletSolver;
            IwSurface pBaseSurface = pFS.GetSurface (lRailIndex).BaseSurface;
            IwEdgeuse pInitEdgeuse = null;

            List<IwEdgeuse> sidee = new List<IwEdgeuse>();
            pSideEdge.GetEdgeuses (sidee);


            for (int i = 0; i < sidee.Count; i++)
                {
                if (sidee[i].Face.Surface == pBaseSurface)
                    {
                    pInitEdgeuse = sidee[i];
                    break;
                    }
                }
            IwAssert.NotNull (pInitEdgeuse);

            IwExtent1d  sv = pSideEdge.Interval;
            bool flagT_computed = false;
            double T_Guess_Val = 0.0;


            // With a 3D guess, the edge parameter nearest to it is used for one attempt only.
            if (pGuess3DPnt.HasValue)
                {
                IwCurve pEdgeCurve = pSideEdge.Curve;
                CollectionPool<IwSolution, List<IwSolution>>.Checkout sc = ObjectPool.CheckoutList<IwSolution>(10, out List<IwSolution> s);
                using (sc) {
                    pEdgeCurve.GlobalPointSolve (sv, IwSolverOperationType.Minimize, pGuess3DPnt.Value,
                                         1e-5, null, null, IwSolutionRequestedType.Single, s);
                    if (s.Count < 1)
                        IwAssert.Fails();   //"IwCurve::GlobalSolve unable to find pt"

                    flagT_computed = true;
                    T_Guess_Val = s[0].m_vStart[0];
                    }
                }

            // The rail-end tsect point is passed in and updated in place by RailEdgeuseIntersect,
            // so its UVs hold the solution afterwards.
            IwTsectPnt pPreTsectPnt = pFV.GetVUAtRailEnd (pFG, null).IntersectionPoint;
            bool ok = false;

            //  We are not guaranteed to get the solution on the first try
            //  Therefore, we must loop around for few more times for
            //  any possible chances of getting the solution.
            for (int tslt = 1; tslt <= 9; tslt++)
                {
                // Without a guess, each attempt starts from sv.Evaluate(0.1*tslt), trying 0.1 to
                // 0.9 across the edge interval until one converges.
                if (!flagT_computed)
                    T_Guess_Val = sv.Evaluate (0.1 * tslt);

                pFS.RailEdgeuseIntersect (lRailIndex, pInitEdgeuse, T_Guess_Val, out ok, pPreTsectPnt, out double dmT);

                if (flagT_computed || ok)
                    break;
                }
            if (!ok)
                IwAssert.Fails();   //"Cannot compute plug height along kidney"

            IwFace    pOrigFace = pRail.OriginalFace;
            IwAssert.NotNull (pOrigFace);

            // The vertex point is evaluated on the rail's original face surface at the solved UV,
            // and the vertex is marked processed.
            IwVector2d vOrigUV = pPreTsectPnt.m_vUVCurvePV[lRailIndex, 0];
            pOrigFace.Surface.EvaluatePoint (vOrigUV, out IwVector3d vertex_on_side_edge);

            pFV.SetOriginalUV (vOrigUV);
            pFV.Point = vertex_on_side_edge;
            pFV.StatusOfVertex = IwFilStatus.Processed;

            // Also, find the mate of our vertex and set its uv values
            IwFilletVertex pPMate = pFV.GetMate (0);
            // The mate receives the opposite rail's solved UV and point, and its own rail-end
            // tsect point gets the same UV, so the pair agree.
            if (pPMate != null)
                {
                IwFace pOSF = pFG.GetRail (1 - lRailIndex).OriginalFace;
                IwAssert.NotNull (pOSF);
                IwVector2d pVecV = pPreTsectPnt.m_vUVCurvePV[1 - lRailIndex, 0];
                pOSF.Surface.EvaluatePoint (pVecV, out IwVector3d vecT1);

                pPMate.SetOriginalUV (pVecV);
                pPMate.Point = vecT1;
                pPMate.StatusOfVertex = IwFilStatus.Processed;

                pPMate.GetVUAtRailEnd (pFG, null).IntersectionPoint.m_vUVCurvePV[1 - lRailIndex, 0] = pVecV;
                }
            } // my_calc_rail_x_edge


        // Routine to split a rail into two parts based on a fillet Vertex existing
        // somewhere on the rail...

        public static void my_split_rail (
                    IwFilletGeom          pFG,
                    IwFilletEdge          pRailToSplit,
                    out IwFilletVertex    rpNewVert,
                    out IwFilletEdge      rpNewRail)
            {
            // Splits the rail from V1 to V2 at a new vertex. The old rail then ends at the new
            // vertex, and a new rail runs from the new vertex to V2.
            IwFilletBrep pPsBrep = pFG.FilletSolver.FilletExecutive.PseudoBrep;

            //  We can split the rail in two pieces by adding a vertex at the point of
            //  intersection.


            // Handle the split of the rail
            IwFilletVertex pV1 = (IwFilletVertex)pRailToSplit.Vertex;
            IwFilletVertex pV2 = (IwFilletVertex)pRailToSplit.GetOtherVertex (pV1);
            IwEdgeuse pEU = pRailToSplit.PrimaryEdgeuse;
            IwVertexuse pVU = pEU.Vertexuse;

            // Picks the edgeuse whose vertexuse sits at V2. On a closed rail both ends are the
            // same vertex, so the edgeuse with opposite orientation is used.
            if (pVU.Vertex != pV2)
                {
                pEU = (IwEdgeuse)pEU.Mate;
                pVU = pEU.Vertexuse;
                }
            if (pV1 == pV2 && pEU.Orientation != IwOrientationType.OppositeOrientation)
                {
                pEU = (IwEdgeuse)pEU.Mate;
                pVU = pEU.Vertexuse;
                }
            // The cached UV curve is read, then cleared, since the rail's end is about to move.
            _ = pEU.UVTrimCurvePointer;
            ((IwFilletEdgeuse)pEU).CurveUV = null;

            // Moving the vertexuse from V2 to the new vertex makes the existing rail end at the
            // new vertex.
            pV2.VertexuseList.Remove (pVU);

            rpNewVert = new IwFilletVertex (pPsBrep, null);

            rpNewVert.VertexuseList.PostInsert (pVU);

            IwFilletEdge.MakeFilletEdge (pPsBrep, rpNewVert, pV2, out rpNewRail, null);

            // The new piece copies the rail type, original face and tolerance. Its primary edgeuse
            // at V2 is pointed back at this geometry.
            rpNewRail.SetFilletEdgeType (IwFilletEdgeType.IW_FE_RAIL);
            rpNewRail.SetOriginalFace (pRailToSplit.OriginalFace);

            IwFilletEdgeuse pFEU = (IwFilletEdgeuse)rpNewRail.PrimaryEdgeuse;
            if (pFEU.Vertexuse.Vertex != pV2)
                pFEU = (IwFilletEdgeuse)pFEU.Mate;

            //  Reset FilletGeom ptrs since this call does not come from PseudoBrep creation
            pFEU.FilletGeom  = pFG;


            // Both pieces keep the full curve until later trimming. The new vertex has no point
            // yet, so callers must compute it.
            IwCurve pCurve1 = pRailToSplit.Curve;
            IwCurve pCurve4 = null;
            pCurve1.Copy (out pCurve4);

            rpNewRail.Curve = pCurve4;
            pCurve4.OwningEdge = rpNewRail;
            rpNewRail.Tolerance = pRailToSplit.Tolerance;
            }


        //  Function to test if the convexity is convex on the side edge...
        private static bool my_test_side_edge_convexity
                    (IwEdge    pSideEdge,
                     bool      bIsTangentialSideEdge)
            {
            // Decides from the first edgeuse in the list. An edgeuse on the infinite-region side
            // is swapped for its mate. The result is true if that sector is convex and false
            // otherwise, and an edge with no edgeuses gives false.
            List<IwEdgeuse> pSideEUList = new List<IwEdgeuse>();
            pSideEdge.GetEdgeuses (pSideEUList);

            foreach (IwEdgeuse pEU in pSideEUList)
                {
                IwEdgeuse pTempEU = pEU;

                if (pTempEU.Shell.Region ==  pTempEU.Shell.Brep.InfiniteRegion)
                    {
                    pTempEU = pTempEU.Mate;
                    }

                bool flagTest = false;
                if (bIsTangentialSideEdge)
                    flagTest = true;

                if (!pTempEU.IsConvexRadialSector (10, flagTest))
                    break;

                return true;
                }

            return false;
            }


        //  Function to compute the effort radius with the paramters passed..
        public static void my_compute_fillet_Radius
                (IwFilletSolver  pFS,
                 IwBSplineCurve  pUVCrv1,
                 IwBSplineCurve  pUVCrv2,
                 double          dT,
                 Span<IwVector3d>sPV,
                 out double      pdRadius)
            {
            // Both UV domains come from the rails' base surfaces and bound the plane solve.
            IwExtent2d  pUVD1 = pFS.GetSurface(0).BaseSurface.NaturalUVDomain;
            IwExtent2d  pUVD2 = pFS.GetSurface(1).BaseSurface.NaturalUVDomain;
            
            IwVector3d pPnt;

            // Both UV curves are evaluated at the same parameter dT, and their x and y are the
            // starting UVs.
            pUVCrv1.EvaluatePoint (dT, out pPnt);
            IwVector2d pUV1 = new IwVector2d(pPnt.x, pPnt.y);

            pUVCrv2.EvaluatePoint (dT, out pPnt);
            IwVector2d pUV2 = new IwVector2d(pPnt.x, pPnt.y);

            IwTsectPnt tsectPnt = new IwTsectPnt();
            // sPV[0] is the plane origin and sPV[1] the plane normal. The solved tsect point is
            // then turned into a radius by the subclass's SetupOffsetValues.
            pFS.PointOnPlaneSolve (sPV[0], sPV[1], pUVD1, pUVD2, pUV1, pUV2, out bool aa, tsectPnt);
            if (!aa)
                IwAssert.Fails();   //"Cannot compute fillet geom for assigning curve class data"

            pFS.SetupOffsetValues (tsectPnt, out pdRadius);
            }


        // Routine to compute the support edge of a 
        // on side edge of a fillet surface using the suggesting
        // fillet geometry...

        public static void my_compute_support_edge (
                    IwFilletEdge pSupportEdge, 
                    IwSurface pFillet, 
                    double dApproximationTol,
                    double dAngleTolerance)
            {
            // The support edge's start vertex must already be processed, since its point seeds the
            // intersection.
            IwFilletVertex pVert1 = (IwFilletVertex)pSupportEdge.Vertex;
            if (!pVert1.IsProcessed())
                IwAssert.Fails();       // "Vertex not processed yet"

            IwVector3d pPnt = pVert1.Point;

            // The two edgeuses of the support edge belong to the two geometries whose fillet
            // surfaces are intersected.
            IwFilletEdgeuse pOtherEdge = (IwFilletEdgeuse)pSupportEdge.PrimaryEdgeuse;
            IwFilletEdgeuse pFirstIntCrv = (IwFilletEdgeuse)pOtherEdge.Mate;

            IwFilletGeom pGeom1 = pOtherEdge.FilletGeom;
            IwAssert.NotNull (pGeom1);

            IwFilletGeom pGeom2 = pFirstIntCrv.FilletGeom;
            IwAssert.NotNull (pGeom2);

            IwSurface pPowerSurface1 = pGeom1.FilletSurface;
            IwAssert.NotNull (pPowerSurface1);

            IwSurface pPowerSurface2 = pGeom2.FilletSurface;
            IwAssert.NotNull (pPowerSurface2);

            IwCurve pIntCrv1 = null, pIntCrv2 = null, pIntCrv3 = null;

            try
                {
                // Only the first intersection curve is used; the other two are unlinked. Any
                // exception marks the edge with a surface-intersection-failure status before the
                // assertion fails.
                IwFilletEdge.my_srf_srf_intersection (pVert1, null, null, pPowerSurface1, pPowerSurface2, dApproximationTol, dAngleTolerance, out pIntCrv1, out pIntCrv2, out pIntCrv3, false);

                if (pIntCrv1 == null)
                    IwAssert.Fails();   //"Cannot compute tangency side edge"
                }
            catch
                {
                pSupportEdge.SetStatus (IwFilStatus.SurfaceIntersectionFailure);
                IwAssert.Fails();
                }

            pIntCrv2.Unlink();
            pIntCrv3.Unlink();

            // trim the intersection curve back to the fillet surface and copy it onto the pSupportEdge
            IwExtent1d trimmed_interval = pIntCrv1.NaturalInterval;

            CollectionPool<IwSolution, List<IwSolution>>.Checkout vsc = ObjectPool.CheckoutList<IwSolution>(10, out List<IwSolution> vecSols);
            using (vsc) {
                // Intersects the curve with pFillet. The first hit sets the far vertex's point and
                // marks it processed.
                pFillet.GlobalCurveIntersect (pFillet.NaturalUVDomain, pIntCrv1, trimmed_interval, dApproximationTol, vecSols, false);

                if (vecSols.Count < 1)
                    IwAssert.Fails();   //"iwsrf_GlobalIntersect couldn't locate intersection"

                // Now I can find the trim value using the trimmed output and then trim
                double dT = vecSols[0].m_vStart[0];

                pIntCrv1.EvaluatePoint (dT, out IwVector3d trim_point);

                IwFilletVertex pOtherVertex = (IwFilletVertex)pSupportEdge.GetOtherVertex (pVert1);
                pOtherVertex.Point = trim_point;
                pOtherVertex.StatusOfVertex = IwFilStatus.Processed;

                double dT2Cand1 = 0.0, dT2Cand2 = 0.0;
                // Both end points are dropped onto the curve to get their parameters; the second
                // drop runs only if the first succeeded.
                pIntCrv1.DropPoint (trimmed_interval, pPnt, null, dApproximationTol, null, out bool ok, out dT2Cand1, out double dDist);
                if (ok)
                    pIntCrv1.DropPoint (trimmed_interval, trim_point, null, dApproximationTol, null, out ok, out dT2Cand2, out dDist);

                if (!ok)
                    IwAssert.Fails();

                // If the start vertex projects to a higher parameter than the far end, the trimmed
                // curve is reversed so it runs from the start vertex to the trim point.
                bool bReverse = false;
                if (dT2Cand1 > dT2Cand2)
                    bReverse = true;

                // Trim the artificial parameterized curve
                trimmed_interval = new IwExtent1d (dT2Cand1, dT2Cand2, true);
                pIntCrv1.Trim (ref trimmed_interval);

                if (bReverse)
                    pIntCrv1.ReverseParameterization (trimmed_interval, ref trimmed_interval);

                if (pIntCrv1 != null)
                    {
                    pSupportEdge.Curve = pIntCrv1;
                    pIntCrv1.OwningEdge = pSupportEdge;
                    }
                }
            }


        // This function is responsible for finding the parameter values of the "sprung" solution of the 
        // 5 surface intersection problem.
        public static void my_find_fillet_tsect_pnt
                (IwFilletSolver     pFilSolver,
                 IwSurface          cpSurf1,
                 IwSurface          cpSurf2,
                 IwVector3d         rPntToDrop,
                 IwVector3d         rTraceDir,
                 IwTsectPnt         rNewTsectPnt)
            {
            // Drops the point onto each surface over its natural domain and takes the first
            // solution as the starting UV for that surface.
            double dApproximationTol = pFilSolver.ApproximationTol;
            IwExtent2d pDomain1 = cpSurf1.NaturalUVDomain;
            IwExtent2d pDomain2 = cpSurf2.NaturalUVDomain;

            CollectionPool<IwSolution, List<IwSolution>>.Checkout vsc = ObjectPool.CheckoutList<IwSolution>(8, out List<IwSolution> vecSols);
            using (vsc) {
                cpSurf1.GlobalPointSolve (pDomain1, IwSolverOperationType.Minimize, rPntToDrop, dApproximationTol,
                                          null, IwSolutionRequestedType.All, vecSols);
                if (vecSols.Count < 1)
                    IwAssert.Fails();

                IwVector2d pPnt1 = new IwVector2d (vecSols[0].m_vStart[0], vecSols[0].m_vStart[1]);

                cpSurf2.GlobalPointSolve (pDomain2, IwSolverOperationType.Minimize, rPntToDrop, dApproximationTol,
                                          null, IwSolutionRequestedType.All, vecSols);
                if (vecSols.Count < 1)
                    IwAssert.Fails();

                IwVector2d pPnt2 = new IwVector2d (vecSols[0].m_vStart[0], vecSols[0].m_vStart[1]);

                // Solves on the plane through the point, normal to the trace direction, then
                // stores the trace direction as the 3D tangent of the tsect point.
                pFilSolver.PointOnPlaneSolve (rPntToDrop, rTraceDir, pDomain1, pDomain2, pPnt1, pPnt2, out bool dummyBOOL, rNewTsectPnt);
                if (dummyBOOL == false)
                    IwAssert.Fails();

                rNewTsectPnt.m_v3DCurvePV[1] = rTraceDir;
                }
            }

        private static bool my_test_analytic_surface
                    (IwSurface       pSurface)
        {
            // Analytic types pass directly. A B-spline passes if it is recognised as a plane
            // (tolerance 1e-6) or a cone (tolerance 1.0); anything else fails.
            if (pSurface is IwAnalyticSurface)
                return true;

            var bsplineSurface = pSurface as IwBSplineSurface;

            if (bsplineSurface == null)
                return false;
            if (SurfaceIdentification.IsNurbSurfacePlane (bsplineSurface, out IwSurface _, 1e-6))
                return true;
            if (SurfaceIdentification.IsNurbSurfaceCone (bsplineSurface, out IwSurface _, 1.0))
                return true;
            return false;
        }

        public static void my_trim_rail (
                    IwFilletEdge pRail,
                    IwExtent1d crTrimInterval)
        {
        // Trims the 3D rail curve and the UV trim curves of both edgeuses to one interval, which
        // assumes they share a parameterisation.
        IwFilletEdgeuse e = (IwFilletEdgeuse)pRail.PrimaryEdgeuse;
        IwFilletEdgeuse m = (IwFilletEdgeuse)e.Mate;
        IwBSplineCurve c = (IwBSplineCurve)pRail.Curve;
        IwAssert.NotNull (c);
        IwCurve cu = e.UVTrimCurve;
        IwAssert.NotNull (cu);
        IwCurve mu = m.UVTrimCurve;
        IwAssert.NotNull (mu);
        IwExtent1d ivl;
        // ivl is passed by ref in turn, so each trim starts from the interval the previous one
        // left.
        ivl = crTrimInterval;
        c.Trim (ref ivl);
        cu.Trim (ref ivl);
        mu.Trim (ref ivl);
        }


        //  Function to test if the tangent edge is manifold tangent..
        public static bool my_test_manifold_tangent_edge
                    (IwEdge     pE,
                     out bool   rbOppositeNormals,
                     double     dTolerance)
            {
            rbOppositeNormals = false;

            // A non-manifold edge is never reported as tangent.
            if (!pE.IsManifold())
                return false;


            IwEdgeuse p1_1 = pE.PrimaryEdgeuse;

            IwExtent1d pIvl = pE.Interval;
            // One sample, about a third of the way along the edge interval, stands for the whole
            // edge.
            double pT = pIvl.Evaluate (0.34);

            IwVector3d pN11 = new IwVector3d();
            IwVector3d pO11 = new IwVector3d();
            IwVector3d pCor11 = new IwVector3d();

            IwVector3d pN21 = new IwVector3d();
            IwVector3d pO21 = new IwVector3d();
            IwVector3d pCor21 = new IwVector3d();

            // Binormal data is taken on the primary edgeuse and on the mate of its radial. pCor is
            // negated for faceuses with opposite orientation, so both refer to their faces'
            // outward sides.
            p1_1.EvaluateBinormal (pT, false, out pN11, out pO11, out _, out pCor11);
            if (p1_1.Faceuse.Orientation == IwOrientationType.OppositeOrientation)
                pCor11 = -pCor11;

            IwEdgeuse p2_1 = ((IwEdgeuse)((IwEdgeuse)p1_1).Radial).Mate;
            p2_1.EvaluateBinormal (pT, false, out pN21, out pO21, out _, out pCor21);
            if (p2_1.Faceuse.Orientation == IwOrientationType.OppositeOrientation)
                pCor21 = -pCor21;

            // The edge counts as tangent only when |pO21·pCor11| is within dTolerance.
            if (Math.Abs (pO21.Dot (pCor11)) > dTolerance)
                return false;

            rbOppositeNormals = false;

            // The normals count as opposite when the two corrected vectors point away from each
            // other (negative dot product).
            if (pCor11.Dot (pCor21) < 0)
                rbOppositeNormals = true;

            return true;
            }

        //  Function to find the next good interval on the curve class given...
        public static void my_find_next_good_interval
                    (IwCurveClass    pCC,
                     int             lStartSearch,
                     out bool        rbFound,
                     out int         rlFoundIndex)
            {
            // Returns the first interval at or after lStartSearch whose midpoint lies on a face or
            // an edge. If none is found, rbFound is false and the index is 0.
            rbFound = false;
            rlFoundIndex = 0;

            for (int lCount = lStartSearch; lCount < pCC.Intervals.Count; ++lCount)
                {
                IwCurveInterval pInt = (IwCurveInterval)pCC.Intervals[lCount];

                if (pInt.MidPointClass.PointClass == IwPointClassType.Face ||
                    pInt.MidPointClass.PointClass == IwPointClassType.Edge)
                    {
                    rbFound = true;
                    rlFoundIndex = lCount;
                    break;
                    }
                }
            }

        }
    }
