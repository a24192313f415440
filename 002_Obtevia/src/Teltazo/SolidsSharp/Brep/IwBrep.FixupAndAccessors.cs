using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Performance;
using Teltazo.SolidsSharp.Surface;
using Obtevia;
using Obtevia.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Teltazo.SolidsSharp.Brep {
    //************************************************************************
    //** Class IwBrep
    //************************************************************************
    /// <summary>
    /// Contains the boundary representation of the 'Solid' type.
    /// </summary>
    public partial class IwBrep : IwAObject {
        /// <summary>
        /// When the user attempts to modify a topological object who's shell/regions is unknown,
        /// in certain circumstances we are able to forcefully identify the shell and region ourselves. 
        /// This shouldn't happen, and indicates a bug that resulted in 
        /// a brep that did not have properly specified shells and regions
        /// </summary>
        public void DoShellAndRegionFixup() {
            IwTopologyTraverser tt = new IwTopologyTraverser();
            List<IwShell> shells = InfiniteRegion.GetShells();
            List<IwFaceuse> connectedFaceuses = new List<IwFaceuse>();
            foreach (var shell in shells) {
                var fu = shell.GetFirstFaceuse();
                if (fu != null) {
                    // Every faceuse reachable from a shell's first faceuse is moved into that
                    // shell, so connected faces end up sharing one shell.
                    tt.FaceuseTraversal(fu, out _, connectedFaceuses);
                    foreach (var f in connectedFaceuses) {
                        if (f.Shell != shell) {
                            f.Shell.Remove(f);
                            shell.PostInsert(f);
                        }
                    }
                }
            }

            List<IwRegion> regions = GetRegions();
            foreach (var region in regions) {
                // Only the infinite region is marked as the void region, and every other region is
                // reset, so an earlier wrong flag does not survive.
                region.IsVoidRegion = region == this.InfiniteRegion;
                foreach (var shell in region.EnumerateShells()) {
                    var fu = shell.GetFirstFaceuse();
                    if (fu != null) {
                        // The traversal starts from the far side of the shell's first face. If
                        // that reaches faces of this same shell, the connected set is split off
                        // into a new shell in a new region.
                        tt.FaceuseTraversal(fu.OtherFaceuse, out bool traversed, connectedFaceuses);
                        if (traversed && connectedFaceuses[0].Shell == shell) {
                            IwShell newShell = new IwShell();
                            // The new shell takes its type from the shell it is split from.
                            newShell.SetShellType(shell.m_tShellType);
                            IwRegion newReg = new IwRegion();
                            this.RegionList.PostInsert(newReg);
                            newReg.ShellList.PostInsert(newShell);
                            foreach (var f in connectedFaceuses) {
                                f.Shell.Remove(f);
                                newShell.PostInsert(f);
                            }
                        }
                    }
                }
            }

            // Shells left without faceuses are disposed, except vertex and wire shells, which
            // legitimately have none.
            foreach (var region in regions) {
                foreach (var shell in region.GetShells()) {
                    if (shell.GetFirstFaceuse() == null && !shell.IsVertexShell() && !shell.IsWireShell()) {
                        region.ShellList.Remove(shell);
                        shell.Dispose();
                    }
                }
            }

            // This runs after the shell cleanup, so regions emptied by that step are removed as
            // well.
            foreach (var region in regions) {
                if (region.ShellsCount() == 0) {
                    this.RegionList.Remove(region);
                    region.Dispose();
                }
            }

            //a shell sharing a face with another shell of the same region moves that other shell into a region of its own
            Dictionary<IwShell, List<IwShell>> sharedShells = new Dictionary<IwShell, List<IwShell>>();
            // The shells are snapshotted with ToList because the loop moves shells into new
            // regions while it walks them.
            foreach (var shell in EnumerateRegions().SelectMany(r => r.EnumerateShells()).ToList()) {
                foreach (var fu in shell.EnumerateFaceuses()) {
                    var otherShell = fu.OtherFaceuse.Shell;
                    if (otherShell != shell) {
                        if (!sharedShells.ContainsKey(shell)) {
                            List<IwShell> l = new List<IwShell>();
                            sharedShells.Add(shell, l);
                        }
                        // The other shell of a shared face must not stay in the same region, so it
                        // is moved into a fresh region.
                        if (shell.Region == otherShell.Region) {
                            otherShell.Region.ShellList.Remove(otherShell);
                            var reg = new IwRegion();
                            reg.ShellList.PostInsert(otherShell);
                            RegionList.PostInsert(reg);
                        }
                        sharedShells[shell].AddUnique(fu.OtherFaceuse.Shell);
                    }
                }
            }

            // With a single region there is nothing to choose between, so the infinite-region
            // search is skipped.
            regions = GetRegions();
            if (regions.Count == 1)
                return;

            FindAndSetInfiniteRegion(null);
        }

        /// <summary> Occasionally models will have edges whose underlying curve is reversed, this method will attempt to detect this case and repair the model.
        /// This does not fix all inverted edges
        ///  </summary>
        /// <param name="rbFixedEdges">Set to true when at least one edge curve was reversed.
        /// </param>
        public void FixBadEdgeOrientations(out bool rbFixedEdges) {
            rbFixedEdges = false;
            // Without a bounding box there is no length to scale the threshold by, so no edge is
            // checked and rbFixedEdges stays false.
            var smallBoundingBox = CalculateBoundingBox(true);
            if (smallBoundingBox == null)
                return;

            IwExtent3d bb = smallBoundingBox.Value;
            double brepLength = bb.DiagonalVector.Length();
            List<IwEdgeuse> edgeuses = new List<IwEdgeuse>();
            foreach (var edge in m_pEdgeListHead) {
                var startVert = edge.StartVertex;
                var endVert = edge.GetOtherVertex(startVert);
                // Closed edges are skipped because their start and end vertices coincide, so a
                // swapped curve direction cannot be detected from the vertex positions.
                if (startVert != endVert) {
                    edge.Curve.EvaluatePoint(edge.Interval.Min, out IwVector3d p0);
                    edge.Curve.EvaluatePoint(edge.Interval.Max, out IwVector3d p1);

                    var startToStart = p0.DistanceBetween(startVert.Point);
                    var startToEnd = p0.DistanceBetween(endVert.Point);
                    var endToStart = p1.DistanceBetween(startVert.Point);
                    var endToEnd = p1.DistanceBetween(endVert.Point);
                    // Treat the edge as reversed only when both curve ends sit within a thousandth
                    // of the body's bounding-box diagonal of the opposite vertices, and the start
                    // point is farther from the start vertex than from the end vertex. For
                    // example, a 10 unit diagonal gives a 0.01 threshold.
                    if (startToEnd < brepLength / 1000.0 && endToStart < brepLength / 1000.0 && startToStart > startToEnd) {
                        rbFixedEdges = true;

                        //invert both the curve and interval.
                        //StartVertex describes where the curve starts..
                        var iv = edge.Interval;
                        // The curve and its interval are reversed together, so the interval's Min
                        // and Max map to the opposite ends and the curve then starts at
                        // StartVertex.
                        edge.Curve.ReverseParameterization(iv, ref iv);

                        //
                        //When topological curves are inverted, each usage of that edge 
                        //within the brep must be made to use an inverted parameter space curve on any 
                        //faces that it appears (2d trim curves). Clearing the trim curves has the effect that
                        //they must be computed again from the topological 3d curve.
                        edge.GetEdgeuses(edgeuses);
                        // Every edgeuse of the reversed edge has to drop its trim curve, because
                        // the old 2D curve follows the previous parameter direction.
                        for (int i = 0; i < edgeuses.Count; ++i) {
                            var usage = edgeuses[i];
                            if (usage.UVTrimCurvePointer != null) {
                                //clear out the UV trim curve and allow it to be  
                                //generated from the new topological curve for this usage.
                                usage.SetUVTrimCurve(null, 0);
                            }
                        }
                    }
                }
            }
        }

        /// <summary> Use the result of orientating the first loop to figure out whether new loops are actually holes </summary>
        /// <param name="pFace"></param>
        /// <param name="fixedSomething"></param>
        public void FixLoops(IwFace pFace, out bool fixedSomething) {
            fixedSomething = false;
            List<IwLoop> loops = new List<IwLoop>();
            pFace.GetLoops(loops);
            // A single loop must be the outer loop. It is flipped when its orientation is the same
            // as or unknown relative to the face.
            if (loops.Count == 1) {
                if (!loops[0].IsOuterLoop()) {
                    pFace.ComputeLoopOrientation(loops[0], out IwOrientationType orientation, out _);
                    if (orientation == IwOrientationType.SameOrientation || orientation == IwOrientationType.UnknownOrientation) {
                        loops[ 0 ].FlipLoopOrientation();
                    }
                }
                return;
            }

            //more robust way for finding out the valid outer loop
            List<IwLoop> validLoops = new List<IwLoop>();
            List<IwLoop> invalidLoops = new List<IwLoop>();
            foreach (IwLoop loop in loops) {
                pFace.ComputeLoopOrientation(loop, out IwOrientationType orientation, out _);
                // Unknown and opposite orientations both count as holes here.
                if (orientation == IwOrientationType.SameOrientation)
                    validLoops.Add(loop);
                else
                    invalidLoops.Add(loop);
            }

            // The face is changed only when exactly one loop has the same orientation as the face
            // and it is not already first. That loop is moved to the front and the rest are marked
            // as holes.
            if (validLoops.Count == 1 && loops[0] != validLoops[0]) {
                pFace.RemoveLoop(validLoops[0]);
                pFace.InsertLoop(validLoops[0], true);
                validLoops[0].SetLoopOrientation(IwOrientationType.SameOrientation);
                foreach (IwLoop invalidLoop in invalidLoops) {
                    invalidLoop.SetLoopOrientation(IwOrientationType.OppositeOrientation);
                }
                fixedSomething = true;
            }
        }

        /// <summary>
        /// When faces are added to a a topological brep, they inherit faceuses that indicate
        /// their region location relative to the face's geometry. However, when creating faces, its easy to accidentally give the topological
        /// face incorrect underlying geometry.  This function handles the case where the face surface is closed
        /// and flips the face when its orientation is found to be wrong.
        /// </summary>
        public IwStatus FixBadFaceOrientations(IwFace pFace, IwSurface pTmpSurface = null) {
            using var solutionsCheckout = ObjectPool.CheckoutList<IwSolution>(4, out var solutions);
            double tol = pFace.Tolerance;
            var surface = pFace.Surface;
            bool needFlip = false;
            bool checkOnU = true;
            IwExtent2d uvDomain = surface.NaturalUVDomain;
            if (surface.IsClosed(uvDomain, IwSrfParamType.VDirection, tol)) {
                if (surface.IsClosed(uvDomain, IwSrfParamType.UDirection, tol)) {
                    //if the face is closed EXCEPT for its singularities, (e.g the sphere has 2 singularities only
                    //on its exterior boundaries), then the testing done here will be wrong - since the test
                    //is not topological in nature. This function assumes a closed shell also means a closed surface
                    if (pFace.UpwardFaceuse.LoopuseList.Count > 1) {
                        return IwStatus.Success;
                    }

                    pFace.ComputeLoopOrientation(pFace.UpwardFaceuse.OuterLoop, out IwOrientationType orientation, out _);
                    // On a surface closed in both directions, an unknown orientation is accepted
                    // as it is rather than flipped.
                    if (orientation == IwOrientationType.SameOrientation || orientation == IwOrientationType.UnknownOrientation) {
                        return IwStatus.Success;
                    }

                    needFlip = true;
                } else {
                    // A surface closed only in V is tested across V instead of U.
                    checkOnU = false;
                }
            }

            if (!needFlip) {
                IwLoop outerLoop = pFace.UpwardFaceuse.OuterLoop;
                if (pTmpSurface == null) {
                    // A copy of the surface is used for the point solve and the classification
                    // when the caller did not pass one.
                    surface.Copy(out pTmpSurface);
                }

                foreach (IwEdge edge in outerLoop.EnumerateEdges()) {
                    IwCurve edgeCurve = edge.Curve;
                    double edgeParam = edge.Interval.Evaluate(0.4895);

                    edgeCurve.Evaluate1st(edgeParam, true, out IwVector3d edgePt, out IwVector3d edgeTan);
                    // The search tolerance is ten times the face tolerance, so edge points
                    // slightly off the surface still find a parameter.
                    pTmpSurface.GlobalPointSolve(uvDomain, IwSolverOperationType.Minimize, edgePt, tol * 10,
                        default, IwSolutionRequestedType.Single, solutions);
                    // No solution for this edge means it cannot be tested, so the next edge is
                    // tried.
                    if (solutions.Count == 0) {
                        //unexpected error, some setup is wrong, go on with the next edge
                        IwAssert.Message("Possible Problem");
                        continue;
                    }

                    var solution = solutions[ 0 ];
                    var initialUV = new IwVector2d(solution.m_vStart[ 0 ], solution.m_vStart[ 1 ]);
                    surface.Evaluate1stDerivatives(initialUV, true, true, out IwVector3d _, out IwVector3d uVector, out IwVector3d vVector);
                    double dotU = Math.Abs(edgeTan.Dot(uVector));
                    double dotV = Math.Abs(edgeTan.Dot(vVector));
                    // Only an edge whose tangent runs mainly along the checked direction is used.
                    // The others are skipped.
                    if ((dotU > dotV) != checkOnU) {
                        //tangent does not run along the checked direction, skip edge
                        continue;
                    }

                    bool checkIL = false;
                    IwSrfParamType otherParam;
                    IwVector2d testUV;
                    double testU;
                    if (checkOnU) {
                        otherParam = IwSrfParamType.UDirection;
                        // The test point lies on the domain's minimum boundary. The iso curve
                        // through it crosses the face in the other parameter direction.
                        testUV = new IwVector2d(initialUV.x, uvDomain.Min.y);
                        testU = initialUV.x;
                    } else {
                        otherParam = IwSrfParamType.VDirection;
                        testUV = new IwVector2d(uvDomain.Min.x, initialUV.y);
                        testU = initialUV.y;
                    }

                    //check whether the test point lies on a singularity of the surface
                    if (surface.IsSingularity(testUV, tol, out var _)) {
                        checkIL = true;
                    }
                    using var isoCrvCheckout = surface.PooledCreateIsoParametricCurve(otherParam, testU, tol, out IwCurve testCurve);
                    var curveClass = new IwCurveClass(testCurve, testCurve.NaturalInterval, null, tol);
                    pFace.CurveOnClassify(false, curveClass, true, pTmpSurface);

                    //we only care about the first and last intervals, the idea here is
                    //that the tangent vector cares about the side of the gap that its
                    //pointing towards
                    IwCurveInterval iv = curveClass.Intervals[ 0 ];
                    // A valid check means the first interval changes between inside and outside
                    // from its start point to its midpoint.
                    bool validCheck = iv.StartPointClass.PointClass == IwCurveInterval.EndClassificationEnum.Inlciudes && iv.MidPointClass.PointClass == IwCurveInterval.EndClassificationEnum.Excludes || iv.StartPointClass.PointClass == IwCurveInterval.EndClassificationEnum.Excludes && iv.MidPointClass.PointClass == IwCurveInterval.EndClassificationEnum.Inlciudes;

                    if (validCheck) {
                        //on a singularity with more than one interval the last interval must agree as well
                        if (!checkIL || curveClass.Intervals.Count <= 1) {
                            needFlip = true;
                            break;
                        }

                        var ivE = curveClass.Intervals[ curveClass.Intervals.Count - 1 ];
                        validCheck = ivE.EndPointClass.PointClass == IwCurveInterval.EndClassificationEnum.Inlciudes && ivE.MidPointClass.PointClass == IwCurveInterval.EndClassificationEnum.Excludes || ivE.EndPointClass.PointClass == IwCurveInterval.EndClassificationEnum.Excludes && ivE.MidPointClass.PointClass == IwCurveInterval.EndClassificationEnum.Inlciudes;
                        if (validCheck) {
                            needFlip = true;
                            break;
                        }
                    }

                    //only the first edge running along the checked direction is tested
                    break;
                }
            }
            if (needFlip) {
                pFace.FlipFaceOrientation();
                // After the flip the parameter space curves no longer match, so they are removed
                // and the UV domain is recomputed from the trim curves.
                pFace.RemoveParameterSpaceCurves();
                pFace.CalculateUVDomainFromTrimCurves(out var uv);
                pFace.UVDomain = uv;
            }
            return IwStatus.Success;
        }

        /// <summary>
        /// Subdivides every face of this body at its positional (C0) discontinuities.
        /// </summary>
        public void FixAllFaceDiscontinuties() {
            // The subdivided faces are gathered into a list that this method does not read
            // afterwards.
            List<IwFace> faces = new List<IwFace>();
            List<IwFace> subdivFaces = new List<IwFace>();
            GetFaces(faces);
            for (int i = 0; i < faces.Count; i++) {
                SubdivideFaceAtDiscontinuities(faces[i], subdivFaces, IwContinuityType.MathContinuity0);
            }
        }

        public void FixNonManifoldEdges() {
            List<IwFace> faces = new List<IwFace>(64);
            List<IwFace> nonManifoldFaces = new List<IwFace>(64);
            List<IwEdge> edges = new List<IwEdge>(256);
            GetEdges(edges);
            for (int e = 0; e < edges.Count; ++e) {
                IwEdge edge = edges[e];
                // Manifold, lamina and wire edges are kept. Only the faces around any other kind
                // of edge are gathered, each once.
                if (!(edge.IsManifold() || edge.IsLamina() || edge.IsWire())) {
                    edge.GetFaces(faces);
                    for (int f = 0; f < faces.Count; ++f) {
                        nonManifoldFaces.AddUnique(faces[f]);
                    }
                }
            }
            // The affected faces are copied into a temporary body with the same tolerance, deleted
            // from this body, and copied back, so they are rebuilt here.
            var newTempBrep = new IwBrep();
            newTempBrep.SetTolerance(Tolerance);
            CopyFaces(nonManifoldFaces, newTempBrep);
            // Editing is enabled before the faces are deleted from this body.
            this.EditingEnabled = true;
            DeleteFacesAndSurroundingWireEdgesVertices(nonManifoldFaces, false, true);
            newTempBrep.GetFaces(faces);
            newTempBrep.CopyFaces(faces, this);
        }


        public void GetDeformPoints(List<IwVector3d> rDeformPoints) {
            // All vertex points
            rDeformPoints.Clear();
            // Vertex points come first, then curve control points, then surface control points.
            rDeformPoints.AddRange(m_pVertexListHead.Select(v => v.Point));

            // Get All Connect Curve Deform Points
            var curves = new List<IwCurve>(256);
            var surfs = new List<IwSurface>(256);
            GetCurves(curves);
            for (int i = 0; i < curves.Count; ++i) {
                // Curves other than B-splines are converted to their spline form, as surfaces are below.
                var curve = curves[i] as IwBSplineCurve ?? curves[i].GetNURBS(false);
                IwAssert.NotNull(curve);
                for (int j = 0; j < curve.NumberControlPoints; ++j) {
                    IwVector3d c = default;
                    double w;
                    // Rational entities are read in Euclidean form and the others as non-rational,
                    // so the points match each entity's own form.
                    var type = IwControlPointFormType.EuclidianRational;
                    if (!curve.IsRational)
                        type = IwControlPointFormType.NonRational;
                    curve.GetControlPoint(type, j, ref c, out w);
                    rDeformPoints.Add(c);
                }
            }

            // Get All Connect Surface Deform Points
            GetSurfaces(surfs);
            for (int i = 0; i < surfs.Count; ++i) {
                // Surfaces are converted to their spline representation to reach control points.
                var surf = surfs[i].GetSplineRepresentation();
                IwAssert.NotNull(surf);
                for (int j = 0; j < surf.GetNumberControlPoints(IwSrfParamType.UDirection); ++j) {
                    for (int k = 0; k < surf.GetNumberControlPoints(IwSrfParamType.VDirection); ++k) {
                        IwVector3d p = default;
                        double w;
                        var type = IwControlPointFormType.EuclidianRational;
                        if (!surf.IsRational())
                            type = IwControlPointFormType.NonRational;
                        surf.GetControlPoint(type, j, k, out p, out w);
                        rDeformPoints.Add(p);
                    }
                }
            }
        }


        //************************************************************************
        //** Public Instance Methods
        //************************************************************************



        /// <summary>
        /// Total tolerance for all objects in this body.
        /// </summary>
        public double Tolerance {
            get {
                return m_dTol;
            }
        }

        /// <summary>
        /// Gets a list of all the shell edges of this body.
        /// </summary>
        /// <returns>A list of edges.</returns>
        public List<IwEdge> GetEdges() {
            return EnumerateEdges().ToList();
        }

        /// <summary>
        /// Gets a list of all the shell edges of this body.
        /// </summary>
        /// <param name="rEdges">A reference to a list of edges.</param>
        public void GetEdges(List<IwEdge> rEdges) {
            m_pEdgeListHead.GetListObjects(rEdges);
        }

        /// <summary>
        /// Gets all IwEdges of this body.
        /// </summary>
        /// <returns>An enumerable of the edges.</returns>
        public IntrusiveListEnumerable<IwEdge, IwBrep> EnumerateEdges() {
            return m_pEdgeListHead.CreateEnumerable();
        }

        /// <summary>
        /// Loops are returned in the order their loopuses are enumerated across shells and faces.
        /// </summary>
        public IEnumerable<IwLoop> EnumerateLoops() {
            HashSet<IwLoop> uniqueLoops = new HashSet<IwLoop>();
            foreach (IwLoopuse loopuse in EnumerateLoopuses()) {
                // Several loopuses can refer to one loop, so each loop is returned only once.
                if (uniqueLoops.Add(loopuse.Loop))
                    yield return loopuse.Loop;
            }
        }

        /// <summary>
        /// Gets the number of edges in this body.
        /// </summary>
        /// <returns>Number of edges.</returns>
        public int EdgesCount() {
            return m_pEdgeListHead.Count;
        }

        /// <summary>
        /// Gets the number of compound edges in this body.
        /// </summary>
        /// <returns>The number of compound edges.</returns>
        public int CEdgesCount() {
            return m_pCEdgeListHead.Count;
        }

        /// <summary>
        /// Gets all edges associated with the geometric curve of that can be found in the brep.
        /// </summary>
        /// <param name="curve">The curve to get associated edges for.</param>
        /// <returns>An enumerable of edges that have curve as their underlying geometry</returns>
        public static IEnumerable<IwEdge> EnumerateEdgesOfCurve(IwCurve curve) {
            // A curve not owned by a compound edge yields just its owning edge. Otherwise all
            // edges of the compound edge are returned.
            if (!(curve.OwningEdge is IwCEdge compEdge))
                return curve.OwningEdge.ToEnumerable();

            return compEdge.EnumerateEdges();
        }

        /// <summary>
        /// Gets all faces associated with the geometric surface of that can be found in the brep.
        /// </summary>
        /// <param name="surface">The surface to get associated faces for.</param>
        /// <returns>An enumerable of faces that have surface as their underlying geometry</returns>
        public static IEnumerable<IwFace> EnumerateFacesOfSurface(IwSurface surface) {
            // A surface not owned by a compound face yields just its owning face. Otherwise all
            // faces of the compound face are returned.
            if (!(surface.OwningFace is IwCFace compFace))
                return surface.OwningFace.ToEnumerable();
            return compFace.EnumerateFaces();
        }

        /// <summary>
        /// Gets a list of all the shell faces of this body.
        /// </summary>
        /// <param name="rFaces">A list of faces.</param>
        public void GetFaces(List<IwFace> rFaces) {
            m_pFaceListHead.GetListObjects(rFaces);
        }

        /// <summary>
        /// Gets a list of all the shell faces of this body.
        /// </summary>
        /// <returns>A list of faces.</returns>
        public List<IwFace> GetFaces() {
            return EnumerateFaces().ToList();
        }

        /// <summary>
        /// Gets all IwFaces of this body.
        /// </summary>
        /// <returns>An enumerable of the faces.</returns>
        public IntrusiveListEnumerable<IwFace, IwBrep> EnumerateFaces() {
            return m_pFaceListHead.CreateEnumerable();
        }

        /// <summary>
        /// Gets the number of faces in this body.
        /// </summary>
        /// <returns></returns>
        public int FacesCount() {
            return m_pFaceListHead.Count;
        }

        /// <summary>
        /// Gets a list of all compound edges of this body.
        /// </summary>
        /// <param name="rCEdges">A list of all compound edges of this body.</param>
        public void GetCEdges(List<IwCEdge> rCEdges) {
            m_pCEdgeListHead.GetListObjects(rCEdges);
        }

        /// <summary>
        /// Gets a list of all compound face entities of this body.
        /// </summary>
        /// <param name="rCFaces">A list of all compound faces of this body.</param>
        public void GetCFaces(List<IwCFace> rCFaces) {
            m_pCFaceListHead.GetListObjects(rCFaces);
        }

        /// <summary>
        /// Gets all IwCFaces of this body.
        /// </summary>
        /// <returns>An enumerable of the compound faces.</returns>
        public IntrusiveListEnumerable<IwCFace, IwBrep> EnumerateCFaces() {
            return m_pCFaceListHead.CreateEnumerable();
        }

        /// <summary>
        /// Gets a list of all compound edges of this body.
        /// </summary>
        /// <returns>A list of all compound edges of this body.</returns>
        public List<IwCEdge> GetCEdges() {
            return m_pCEdgeListHead.GetListObjects();
        }

        /// <summary>
        /// Gets all IwCEdges of this body.
        /// </summary>
        /// <returns>An enumerable of the compound edges.</returns>
        public IntrusiveListEnumerable<IwCEdge, IwBrep> EnumerateCEdges() {
            return m_pCEdgeListHead.CreateEnumerable();
        }

        /// <summary>
        /// Gets a list of all compound face entities of this body.
        /// </summary>
        /// <returns>A list of all compound faces of this body.</returns>
        public List<IwCFace> GetCFaces() {
            return m_pCFaceListHead.GetListObjects();
        }

        /// <summary>
        /// Gets a list of all curves of this body.
        /// Curves of edges are only included when the edge owns the curve;
        /// the curves of compound edges are included as well.
        /// </summary>
        /// <param name="rCurves">A list of all curves in this body.</param>
        public void GetCurves(List<IwCurve> rCurves) {
            rCurves.Clear();
            // Capacity is raised to the edge count plus the compound edge count, an upper bound on
            // the number of curves added.
            int capacity = m_pEdgeListHead.Count + m_pCEdgeListHead.Count;
            if (rCurves.Capacity < capacity)
                rCurves.Capacity = capacity;

            // A curve is listed only by the edge that owns it, so a curve shared by several edges
            // appears once.
            m_pEdgeListHead.ForEach(e => { if (e.Curve.OwningEdge == e) rCurves.Add(e.Curve); });
            m_pCEdgeListHead.ForEach(ce => { rCurves.Add(ce.Curve); });
        }

        /// <summary>
        /// Gets all curves of this body.
        /// Curves of edges are only included when the edge owns the curve;
        /// the curves of compound edges are included as well.
        /// </summary>
        /// <returns>An enumerable of all curves in this body.</returns>
        public IEnumerable<IwCurve> EnumerateCurves() {
            return EnumerateEdges().Where(e => e.Curve.OwningEdge == e).Select(e => e.Curve)
             .Concat(EnumerateCEdges().Select(ce => ce.Curve));
        }

        /// <summary>
        /// Gets all laminar edges of this body.
        /// </summary>
        /// <param name="rLaminaEdges">A list of laminar edges.</param>
        public void GetLaminaEdges(List<IwEdge> rLaminaEdges) {
            // The list is cleared first, then only lamina edges are added.
            rLaminaEdges.Clear();
            m_pEdgeListHead.ForEach(e => { if (e.IsLamina()) rLaminaEdges.Add(e); });
        }

        /// <summary>
        /// Gets an enumerable of all laminar edges of this body.
        /// </summary>
        /// <returns>An enumerable of laminar edges.</returns>
        public IEnumerable<IwEdge> EnumerateLaminaEdges() {
            return m_pEdgeListHead.Where(e => e.IsLamina());
        }

        /// <summary>
        /// Gets a list of all regions of this body.
        /// </summary>
        /// <returns>A list of regions.</returns>
        public List<IwRegion> GetRegions() {
            return RegionList.GetListObjects();
        }

        /// <summary>
        /// Gets a list of all regions of this body.
        /// </summary>
        /// <param name="rRegions">A reference to a list of regions.</param>
        public void GetRegions(List<IwRegion> rRegions) {
            RegionList.GetListObjects(rRegions);
        }

        /// <summary>
        /// Gets all IwRegions of this body.
        /// </summary>
        /// <returns>An enumerable of the regions.</returns>
        public IntrusiveListEnumerable<IwRegion, IwBrep> EnumerateRegions() {
            return RegionList.CreateEnumerable();
        }

        /// <summary>
        /// Gets the number of regions in this body.
        /// </summary>
        /// <returns>the number of regions in this body.</returns>
        public int RegionsCount() {
            return RegionList.Count;
        }

        /// <summary>
        /// Gets a list of all shells in this body.
        /// </summary>
        /// <returns>A list of all shells in this body.</returns>
        public List<IwShell> GetShells() {
            return EnumerateShells().ToList();
        }

        /// <summary>
        /// Gets an enumerable of all shells in this body.
        /// </summary>
        /// <returns>An enumerable of all shells in this body</returns>
        public IEnumerable<IwShell> EnumerateShells() {
            foreach (IwRegion region in this.EnumerateRegions()) {
                foreach (IwShell shell in region.EnumerateShells()) {
                    yield return shell;
                }
            }
        }

        /// <summary>
        /// Gets the number of shells in all of this body's regions.
        /// </summary>
        /// <returns>The number of shells in all of this body's regions.</returns>
        public int ShellsCount() {
            // This counts the shells of every region, including the infinite region.
            return EnumerateRegions().Select(r => r.ShellsCount()).Sum();
        }

        /// <summary>
        /// Enumerates all faceuses in this brep.
        /// </summary>
        /// <returns>An enumerable of all faceuses in this brep.</returns>
        public IEnumerable<IwFaceuse> EnumerateFaceuses() {
            foreach (IwShell shell in EnumerateShells()) {
                foreach (IwFaceuse faceuse in shell.EnumerateFaceuses()) {
                    yield return faceuse;
                }
            }
        }

        /// <summary>
        /// Enumerates all loopuses in this brep.
        /// </summary>
        /// <returns>An enumerable of all  loopuses in this brep.</returns>
        public IEnumerable<IwLoopuse> EnumerateLoopuses() {
            foreach (IwFaceuse faceuse in EnumerateFaceuses()) {
                foreach (IwLoopuse loopuse in faceuse.EnumerateLoopuses()) {
                    yield return loopuse;
                }
            }
        }

        /// <summary>
        /// Enumerates all edgeuses in this brep.
        /// </summary>
        /// <returns>An enumerable of all edgeuses in this brep.</returns>
        public IEnumerable<IwEdgeuse> EnumerateEdgeuses() {
            foreach (IwLoopuse loopuse in EnumerateLoopuses()) {
                foreach (IwEdgeuse edgeuse in loopuse.EnumerateEdgeuses()) {
                    yield return edgeuse;
                }
            }
        }

        /// <summary>
        /// Gets a list of all shell vertices in this body.
        /// </summary>
        /// <param name="rShellVertices">A reference to a list of shell vertices.</param>
        public void GetShellVertices(List<IwVertex> rShellVertices) {
            rShellVertices.Clear();
            // Only vertices that report being shell vertices are added. The list is cleared first.
            rShellVertices.AddRange(EnumerateVertices().Where(v => v.IsShellVertex()));
        }

        /// <summary>
        /// Gets a list of all surfaces in this body. Surfaces of faces are only
        /// included when the face owns the surface; the surfaces of compound faces are included as well.
        /// </summary>
        /// <param name="rSurfaces">The List to which our resulting surface list
        /// will be added.</param>
        public void GetSurfaces(List<IwSurface> rSurfaces) {
            rSurfaces.Clear();
            int capacity = m_pFaceListHead.Count + m_pCFaceListHead.Count;
            if (rSurfaces.Capacity < capacity)
                rSurfaces.Capacity = capacity;

            // A surface is listed only by the face that owns it, so shared surfaces appear once.
            m_pFaceListHead.ForEach(f => { if (f.Surface.OwningFace == f) rSurfaces.Add(f.Surface); });
            m_pCFaceListHead.ForEach(cf => { rSurfaces.Add(cf.Surface); });
        }

        /// <summary>
        /// Gets an enumerable of all surfaces in this body. Surfaces of faces are only
        /// included when the face owns the surface; the surfaces of compound faces are included as well.
        /// </summary>
        /// <returns>An enumerable of all surfaces in this body.</returns>
        public IEnumerable<IwSurface> EnumerateSurfaces() {
            return EnumerateFaces()
                .Where(f => f.Surface.OwningFace == f)
             .Select(f => f.Surface)
             .Concat(EnumerateCFaces()
                .Select(cf => cf.Surface));
        }

        /// <summary>
        /// Gets a list of all vertices in this body.
        /// </summary>
        /// <returns>A list of vertices in this body.</returns>
        public List<IwVertex> GetVertices() {
            return EnumerateVertices().ToList();
        }

        /// <summary>
        /// Gets a list of all vertices in this body.
        /// </summary>
        /// <param name="rVertices">A reference to a list of vertices to store</param>
        public void GetVertices(List<IwVertex> rVertices) {
            m_pVertexListHead.GetListObjects(rVertices);
        }

        /// <summary>
        /// Gets all IwVertices of this body.
        /// </summary>
        /// <returns>An enumerable of the vertices.</returns>
        public IntrusiveListEnumerable<IwVertex, IwBrep> EnumerateVertices() {
            return m_pVertexListHead.CreateEnumerable();
        }

        public int VerticesCount() {
            return m_pVertexListHead.Count;
        }

        /// <summary>
        /// Gets a list of all of this body's wire edges.
        /// </summary>
        /// <param name="rWireEdges">A list of wire edges.</param>
        public void GetWireEdges(List<IwEdge> rWireEdges) {
            // The list is cleared first, then only wire edges are added.
            rWireEdges.Clear();
            rWireEdges.AddRange(m_pEdgeListHead.Where(e => e.IsWire()));
        }
    }; // IwBrep class

} //end of Teltazo.SolidsSharp.Brep namespace
