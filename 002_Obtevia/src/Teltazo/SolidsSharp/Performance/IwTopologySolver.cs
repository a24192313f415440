/*
 * Runs distance, intersection and related solves between points, curves, surfaces and the
 * vertices, edges and faces of breps and shapes, using spatial trees. Each static entry point
 * clears the caller's list and builds one IwTopologySolver that appends into it. It then calls
 * SolveTrees once per pair of trees, with a local solver matched to the two object kinds.
 * LocalSolve passes each box-compatible object pair of the current branches to that local solver.
 * All passes share the solver and its result list, so each one adds to what earlier passes found.
 * An optional edge map limits which topology is solved, and LowestDimension requests are collapsed
 * to one solution.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia.Utils;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using Solvers = OblaVio.Solvers;

namespace Teltazo.SolidsSharp.Performance {

/// A topology solver.
///
/// Solves distances between many different topology types.
/// Performs the specified test on all the objects in the input trees, using the appropriate local solver for each branch combination,
/// and building a result. For example, to solve the minimum distance from a brep to a curve, first start with a point at the
/// location of interest, then call solveTrees( curve, face_tree ) and ( curve, edge_tree ) and ( curve, vertex_tree ), which will then
/// solve all the objects in the particular trees. You could also solve a minimum distance between a face and edge.
///
/// Note that many objects can be solved at one time.
public class IwTopologySolver : IwGlobalSolver<IwAObject> {

    #region Fields
    // only used in LocalSolve.
    private IwTopoLocalSolver m_pLocalSolver;
    // if set, map of things to solve (unless NULL) at the top, but not the recursing into solutions below.
    private Dictionary<IwAObject, IwAObject> m_pTopologyToSolve;
    #endregion

    /// <summary>
    /// Stores the solve settings and derives two flags from the operation. m_eOperationCategory
    /// decides how GetBestAnswerSoFar turns the best squared value into a limit.
    /// m_bProjectedOperation sends face solvers down the silhouette path. The first assertion
    /// limits the accepted operations.
    /// </summary>
    public IwTopologySolver(
        IwSolverOperationType eSolverOperation,
        IwSolutionRequestedType eSolutionRequested,
        double d3dTolerance,
        double dBestAnswerSoFarSq, // set to 0.0 to get the first answer
        IwVector3d[] cpOptVectors,
        List<IwSolution> rSolutions) {
        // ASSERTS
        IwAssert.IsTrue(eSolverOperation == IwSolverOperationType.Intersect ||
            eSolverOperation == IwSolverOperationType.Minimize ||
            eSolverOperation == IwSolverOperationType.Maximize ||
            eSolverOperation == IwSolverOperationType.RayFire ||
            eSolverOperation == IwSolverOperationType.Normalize ||
            eSolverOperation == IwSolverOperationType.AtGivenDistance ||
            eSolverOperation == IwSolverOperationType.FindSomething ||
            eSolverOperation == IwSolverOperationType.SignedDirectedMinimize ||
            eSolverOperation == IwSolverOperationType.SignedDirectedMinimize3D ||
            eSolverOperation == IwSolverOperationType.DirectedMinimize ||
            eSolverOperation == IwSolverOperationType.DirectedMaximize ||
            eSolverOperation == IwSolverOperationType.ProjectedMinimize ||
            eSolverOperation == IwSolverOperationType.ProjectedMaximize ||
            eSolverOperation == IwSolverOperationType.AngleMinimize ||
            eSolverOperation == IwSolverOperationType.SignedAngleMinimize);
        m_eSolverOperation = eSolverOperation;
        m_eSolutionRequested = eSolutionRequested;
        m_d3dTolerance = d3dTolerance;
        m_dBestAnswerSoFarSq = dBestAnswerSoFarSq;
        // Only the list reference is stored, so solutions added during the passes land directly in
        // the caller's list.
        m_pSolutions = rSolutions;
        // Directed, projected, ray and angle operations need direction vectors, so cpOptVectors
        // must not be null for them; other operations may pass null.
        if (eSolverOperation == IwSolverOperationType.SignedDirectedMinimize ||
            eSolverOperation == IwSolverOperationType.SignedDirectedMinimize3D ||
            eSolverOperation == IwSolverOperationType.DirectedMinimize ||
            eSolverOperation == IwSolverOperationType.RayFire ||
            eSolverOperation == IwSolverOperationType.DirectedMaximize ||
            eSolverOperation == IwSolverOperationType.ProjectedMinimize ||
            eSolverOperation == IwSolverOperationType.ProjectedMaximize ||
            eSolverOperation == IwSolverOperationType.AngleMinimize ||
            eSolverOperation == IwSolverOperationType.SignedAngleMinimize) {
            IwAssert.IsTrue(cpOptVectors != null);
        }
        m_cpOptVectors = cpOptVectors;
        m_pTopologyToSolve = null;
        // For example, ProjectedMaximize becomes projected and maximize. SignedDirectedMinimize3D
        // is signed but not projected, so face solvers use surface solves. Intersect, Normalize
        // and the rest fall to Other and clear the projected flag.
        switch (m_eSolverOperation) {
            case IwSolverOperationType.ProjectedMinimize:
            case IwSolverOperationType.DirectedMinimize:
                m_bProjectedOperation = true;
                m_eOperationCategory = IwOperationCategory.OperationMinimize;
                break;
            case IwSolverOperationType.Minimize:
            case IwSolverOperationType.RayFire:
            case IwSolverOperationType.AngleMinimize:
                m_eOperationCategory = IwOperationCategory.OperationMinimize;
                break;
            case IwSolverOperationType.ProjectedMaximize:
            case IwSolverOperationType.DirectedMaximize:
                m_bProjectedOperation = true;
                m_eOperationCategory = IwOperationCategory.OperationMaximize;
                break;
            case IwSolverOperationType.Maximize:
                m_eOperationCategory = IwOperationCategory.OperationMaximize;
                break;
            case IwSolverOperationType.SignedDirectedMinimize:
                m_bProjectedOperation = true;
                m_eOperationCategory = IwOperationCategory.OperationSigned;
                break;
            case IwSolverOperationType.SignedAngleMinimize:
                m_bProjectedOperation = true;
                m_eOperationCategory = IwOperationCategory.OperationSigned;
                break;
            case IwSolverOperationType.SignedDirectedMinimize3D:
                m_eOperationCategory = IwOperationCategory.OperationSigned;
                break;
            default:
                m_eOperationCategory = IwOperationCategory.OperationOther;
                m_bProjectedOperation = false;
                break;
        }
    }

    /// Local solver for the two branches.
    /// This routine is called to compute the result of a particular combination of objects in the trees.
    /// Can return more than one solution.
    public override void LocalSolve(IwTreeNode<IwAObject>[] apBranch, out bool rbNeedsMoreSubdivision) {
        // Cleared first, so it stays false unless a branch below still has children.
        rbNeedsMoreSubdivision = false;

        // solve each object of the first collection with each of the second.
        IwTreeNode<IwAObject> collection1 = apBranch[0];
        IwTreeNode<IwAObject> collection2 = apBranch[1];

        // Every object in the first node is paired with every object in the second. Pairs whose
        // boxes cannot hold an answer are skipped before the local solver runs.
        foreach (IwBoxedNode<IwAObject> pair1 in collection1.EnumerateObjectsInNode()) {
            // An object whose box cannot hold an answer against the whole second node skips the
            // inner loop entirely.
            if (MayContainAnswer(pair1.m_sBBox, collection2.m_sBBox)) {
                foreach (IwBoxedNode<IwAObject> pair2 in collection2.EnumerateObjectsInNode()) {
                    if (MayContainAnswer(pair1.m_sBBox, pair2.m_sBBox)) {
                        // m_pLocalSolver is the solver installed by the latest SolveTrees call.
                        m_pLocalSolver.SolveIt(pair1.m_pObject, pair2.m_pObject);
                    }
                }
            }
        }

        if (apBranch[0].m_pChild1 != null || apBranch[1].m_pChild1 != null) {
            rbNeedsMoreSubdivision = true; // go all the way down the trees before doing local solves (for each min/max point)
        }
    }

    /// Minimize the distance squared between crPoint and the faces of cpBrep recording solutions in rSolutions.
    /// Faces are solved first, then vertices and edges.
    public static void BrepPointSolveFacesFirst(IwBrep cpBrep, IwVector3d crPoint, IwSolverOperationType eSolverOperation, IwSolutionRequestedType eSolutionRequested,
        double d3dTolerance, double dBestAnswerSoFarSq, IwVector3d[] cpOptVectors, List<IwSolution> rSolutions) {
        // Operations outside this list fail the assertion.
        if (eSolverOperation != IwSolverOperationType.Minimize && eSolverOperation != IwSolverOperationType.Maximize && eSolverOperation != IwSolverOperationType.RayFire &&
            eSolverOperation != IwSolverOperationType.ProjectedMinimize && eSolverOperation != IwSolverOperationType.ProjectedMaximize &&
            eSolverOperation != IwSolverOperationType.SignedDirectedMinimize && eSolverOperation != IwSolverOperationType.SignedDirectedMinimize3D &&
            eSolverOperation != IwSolverOperationType.DirectedMinimize && eSolverOperation != IwSolverOperationType.DirectedMaximize &&
            eSolverOperation != IwSolverOperationType.Intersect && eSolverOperation != IwSolverOperationType.Normalize) {
            IwAssert.Fails();
        }
        IwAssert.NotNull(cpBrep);
        // The caller's list is emptied up front; everything in it afterwards comes from the passes
        // below.
        rSolutions.Clear();

        IwTopologySolver pTS = new IwTopologySolver(eSolverOperation, eSolutionRequested, d3dTolerance, dBestAnswerSoFarSq, cpOptVectors, rSolutions);

        // The brep cache supplies the face, edge and vertex trees for the passes.
        IwBrepCache pBrepCache = cpBrep.GetCache(true);
        IwAssert.NotNull(pBrepCache);

        // This tree holds only the query point, so it is the first tree of every pass.
        IwTree<IwAObject> pPointTree = new IwTree<IwAObject>(crPoint, 0.0, null);
        IwTree<IwAObject> pFaceTree = pBrepCache.FaceTree;

        // The face pass runs before the vertex and edge passes; that order is the only difference
        // from BrepPointSolve apart from the editing check.
        IwTLSPointFace pLocalSolver = new IwTLSPointFace(pTS, false, false);
        pLocalSolver.SetPoint(crPoint);
        pTS.SolveTrees(pPointTree, pFaceTree, pLocalSolver);

        // The vertex and edge passes run for every operation except Normalize, whatever the face
        // pass found.
        if (eSolverOperation != IwSolverOperationType.Normalize) {
            // use vertices and edges if first solve fails.
            IwTree<IwAObject> pVertexTree = pBrepCache.VertexTree;
            IwTLSPointVertex pLSolverTP_V = new IwTLSPointVertex(pTS, false);
            pLSolverTP_V.SetPoint(crPoint);
            pTS.SolveTrees(pPointTree, pVertexTree, pLSolverTP_V);

            IwTree<IwAObject> pEdgeTree = pBrepCache.EdgeTree;
            IwTLSPointEdge pLSolverLP_V = new IwTLSPointEdge(pTS, false);
            pLSolverLP_V.SetPoint(crPoint);
            pTS.SolveTrees(pPointTree, pEdgeTree, pLSolverLP_V);
        }

        // Collapse the list so that only minimal solutions are returned
        if (rSolutions.Count > 0 && eSolutionRequested == IwSolutionRequestedType.LowestDimension) {
            // The scan keeps the first solution with the fewest variables. For example, counts [3,
            // 1, 2] keep index 1; a count of 0 stops the scan at once. Ties keep the earlier entry
            // because the test is strict.
            int minVariables = 99999999;
            int nThVariable = 99999999;
            for (int ii = 0; ii < rSolutions.Count; ii++) {
                IwSolution pSolution = rSolutions[ii];
                if (pSolution.m_lNumVariables < minVariables) {
                    minVariables = pSolution.m_lNumVariables;
                    nThVariable = ii;
                    if (minVariables == 0) {
                        break;
                    }
                }
            }
            // Only that one solution is left in the caller's list.
            IwSolution pMinimalSolution = rSolutions[nThVariable];
            rSolutions.Clear();
            rSolutions.Add(pMinimalSolution);
        }
    }

    /// Minimize the distance squared between crPoint and the entities of cpBrep recording solutions in rSolutions.
    public static void BrepPointSolve(IwBrep cpBrep, IwVector3d crPoint, IwSolverOperationType eSolverOperation, IwSolutionRequestedType eSolutionRequested,
        double d3dTolerance, double dBestAnswerSoFarSq, IwVector3d[] cpOptVectors, List<IwSolution> rSolutions) {
        // Same checks as the faces-first variant, plus a failing assertion for a brep still open
        // for editing.
        if (eSolverOperation != IwSolverOperationType.Minimize && eSolverOperation != IwSolverOperationType.Maximize && eSolverOperation != IwSolverOperationType.RayFire &&
            eSolverOperation != IwSolverOperationType.ProjectedMinimize && eSolverOperation != IwSolverOperationType.ProjectedMaximize &&
            eSolverOperation != IwSolverOperationType.SignedDirectedMinimize && eSolverOperation != IwSolverOperationType.SignedDirectedMinimize3D &&
            eSolverOperation != IwSolverOperationType.DirectedMinimize && eSolverOperation != IwSolverOperationType.DirectedMaximize &&
            eSolverOperation != IwSolverOperationType.Intersect && eSolverOperation != IwSolverOperationType.Normalize) {
            IwAssert.Fails();
        }
        IwAssert.NotNull(cpBrep);
        if (cpBrep.EditingEnabled) {
            IwAssert.Fails();
        }
        rSolutions.Clear();

        IwTopologySolver pTS = new IwTopologySolver(eSolverOperation, eSolutionRequested, d3dTolerance, dBestAnswerSoFarSq, cpOptVectors, rSolutions);

        IwBrepCache pBrepCache = cpBrep.GetCache(true);
        IwAssert.NotNull(pBrepCache);

        IwTree<IwAObject> pPointTree = new IwTree<IwAObject>(crPoint, 0.0, null);

        // Vertices and edges are solved before faces here; Normalize skips them and solves faces
        // only.
        if (eSolverOperation != IwSolverOperationType.Normalize) {
            // use vertices and edges if first solve fails.
            IwTree<IwAObject> pVertexTree = pBrepCache.VertexTree;
            IwTLSPointVertex pLSolverTP_V = new IwTLSPointVertex(pTS, false);
            pLSolverTP_V.SetPoint(crPoint);
            pTS.SolveTrees(pPointTree, pVertexTree, pLSolverTP_V);

            IwTree<IwAObject> pEdgeTree = pBrepCache.EdgeTree;
            IwTLSPointEdge pLSolverLP_V = new IwTLSPointEdge(pTS, false);
            pLSolverLP_V.SetPoint(crPoint);
            pTS.SolveTrees(pPointTree, pEdgeTree, pLSolverLP_V);
        }

        IwTree<IwAObject> pFaceTree = pBrepCache.FaceTree;

        IwTLSPointFace pLocalSolver = new IwTLSPointFace(pTS, false, false);
        pLocalSolver.SetPoint(crPoint);
        pTS.SolveTrees(pPointTree, pFaceTree, pLocalSolver);

        // Collapse the list so that only minimal solutions are returned
        if (rSolutions.Count > 0 && eSolutionRequested == IwSolutionRequestedType.LowestDimension) {
            int minVariables = 99999999;
            int nThVariable = 99999999;
            for (int ii = 0; ii < rSolutions.Count; ii++) {
                IwSolution pSolution = rSolutions[ii];
                if (pSolution.m_lNumVariables < minVariables) {
                    minVariables = pSolution.m_lNumVariables;
                    nThVariable = ii;
                    if (minVariables == 0) {
                        break;
                    }
                }
            }
            IwSolution pMinimalSolution = rSolutions[nThVariable];
            rSolutions.Clear();
            rSolutions.Add(pMinimalSolution);
        }
    }

    /// Minimize the distance squared between crCurve and the entities of cpBrep between the impliciy defined domain crInterval, storing
    /// results in rSolutions.
    ///
    /// Find results of type eSolutionRequested that lie within d3dTolerance. If dBestAnswerSoFarSq is 0.0 solve for the
    /// first solution and set it to the minimum distance squared or overlap parameter. If dBestAnswerSoFarSq != 0.0 then we are solving for
    /// all solutions less than or equal to that value.
    public static void BrepCurveSolve(IwBrep cpBrep, IwCurve crCurve, IwExtent1d crInterval, IwSolverOperationType eSolverOperation, IwSolutionRequestedType eSolutionRequested,
        double d3dTolerance, double dBestAnswerSoFarSq, IwVector3d[] cpOptVectors, List<IwSolution> rSolutions) {
        if (eSolverOperation != IwSolverOperationType.Minimize && eSolverOperation != IwSolverOperationType.Maximize &&
            eSolverOperation != IwSolverOperationType.ProjectedMinimize && eSolverOperation != IwSolverOperationType.ProjectedMaximize &&
            eSolverOperation != IwSolverOperationType.SignedDirectedMinimize && eSolverOperation != IwSolverOperationType.SignedDirectedMinimize3D &&
            eSolverOperation != IwSolverOperationType.DirectedMinimize && eSolverOperation != IwSolverOperationType.DirectedMaximize &&
            eSolverOperation != IwSolverOperationType.Intersect && eSolverOperation != IwSolverOperationType.IntersectWireframe &&
            eSolverOperation != IwSolverOperationType.Normalize) {
            IwAssert.Fails();
        }

        // IntersectWireframe runs as Intersect, but only the vertex and edge passes run; the face
        // pass is skipped.
        bool bIntersectTopologyOnly = false;
        if (eSolverOperation == IwSolverOperationType.IntersectWireframe) {
            bIntersectTopologyOnly = true;
            eSolverOperation = IwSolverOperationType.Intersect;
        }
        rSolutions.Clear();

        if (cpBrep.EditingEnabled) {
            IwAssert.Fails();
        }

        IwTopologySolver pTS = new IwTopologySolver(eSolverOperation, eSolutionRequested, d3dTolerance, dBestAnswerSoFarSq, cpOptVectors, rSolutions);
        IwBrepCache pBrepCache = cpBrep.GetCache(true);
        IwAssert.NotNull(pBrepCache);

        // Build bounding box for curve, then solve tree
        IwExtent3d? crCurveBBox = crCurve.CalculateBoundingBox(crInterval);
        if (!crCurveBBox.HasValue) {
            return;
        }
        IwExtent3d crCurveBBoxValue = crCurveBBox.Value;
        // A tree holding just the curve, boxed over the interval, serves as the first tree of
        // every pass.
        IwTree<IwAObject> pCurveTree = new IwTree<IwAObject>(crCurveBBoxValue);
        pCurveTree.AddToSpatialTree(crCurveBBoxValue, crCurve);

        if (eSolverOperation != IwSolverOperationType.Normalize) {
            // use vertices and edges if first solve fails.
            IwTree<IwAObject> pVertexTree = pBrepCache.VertexTree;
            IwTLSCurveVertex pLSolverCV_V = new IwTLSCurveVertex(pTS, false);
            // SetCurve loads the curve and interval into the inherited fields that the curve
            // solvers read.
            pLSolverCV_V.SetCurve(crCurve, crInterval);
            pTS.SolveTrees(pCurveTree, pVertexTree, pLSolverCV_V);

            IwTree<IwAObject> pEdgeTree = pBrepCache.EdgeTree;
            IwTLSCurveEdge pLSolverCV_E = new IwTLSCurveEdge(pTS, false);
            pLSolverCV_E.SetCurve(crCurve, crInterval);
            pTS.SolveTrees(pCurveTree, pEdgeTree, pLSolverCV_E);
        }

        if (!bIntersectTopologyOnly) {
            // Solve for curve on face next
            IwTree<IwAObject> pFaceTree = pBrepCache.FaceTree;
            IwTLSCurveFace pLocalSolver = new IwTLSCurveFace(pTS, false);
            pLocalSolver.SetCurve(crCurve, crInterval);
            // The curve–face pass fills solutions with three variables: the curve parameter, then
            // u and v.
            pTS.SolveTrees(pCurveTree, pFaceTree, pLocalSolver);
            // SignedDirectedMinimize3D also solves the curve's start point against the faces, then
            // rewrites those point–face results as curve–face results.
            if (eSolverOperation == IwSolverOperationType.SignedDirectedMinimize3D) {
                for (int s = 0; s < 1; s++) {
                    double dAtable;
                    if (s == 0) {
                        dAtable = crInterval.Min;
                    }
                    else {
                        dAtable = crInterval.Max;
                    }
                    IwVector3d vPoint = new IwVector3d();
                    crCurve.EvaluatePoint(dAtable, out vPoint);
                    IwTree<IwAObject> pPointTree = new IwTree<IwAObject>(vPoint, 0.0, null);
                    IwTLSPointFace pLocalSolverPF = new IwTLSPointFace(pTS, false);
                    pLocalSolverPF.SetPoint(vPoint);
                    pTS.SolveTrees(pPointTree, pFaceTree, pLocalSolverPF);
                    for (int ii = 0; ii < rSolutions.Count; ii++) {
                        IwSolution pSolution = rSolutions[ii];
                        // A point–face solution has one object and two variables. For example,
                        // objects [face] and start [0.2, 0.7] at dAtable 0.0 become [curve, face]
                        // and [0.0, 0.2, 0.7].
                        if (pSolution.m_lNumObjects == 1 && pSolution.m_lNumVariables == 2) {
                            pSolution.m_lNumObjects = 2;
                            pSolution.m_apObjects[1] = pSolution.m_apObjects[0];
                            pSolution.m_apObjects[0] = crCurve;
                            pSolution.m_vStart[2] = pSolution.m_vStart[1];
                            pSolution.m_vStart[1] = pSolution.m_vStart[0];
                            pSolution.m_vStart[0] = dAtable;
                            pSolution.m_lNumVariables = 3;
                        }
                    }
                }
            }
        }
    }

    /// Minimize the distance squared between face and the trimmed surface surface, storing in solutions.
    ///
    /// Find results of type solutionRequested that lie within tolerance3d. If bestAnswerSoFarSq is 0.0 solve for the first
    /// solution and set it to the minimum distance squared. If bestAnswerSoFarSq != 0.0 then we are solving for all solutions less than or equal to
    /// that value.
    public static void FaceSurfaceSolve(IwFace face, bool processBoundary, IwSurface surface, IwExtent2d surfaceUVDomain, IwSolverOperationType solverOperation,
        IwSolutionRequestedType solutionRequested, double tolerance3d, double bestAnswerSoFarSq, IwVector3d[] optVectors, List<IwSolution> solutions) {
        // Operations outside this list fail the assertion and return without clearing solutions.
        if (solverOperation != IwSolverOperationType.Minimize && solverOperation != IwSolverOperationType.Maximize &&
            solverOperation != IwSolverOperationType.ProjectedMinimize && solverOperation != IwSolverOperationType.ProjectedMaximize &&
            solverOperation != IwSolverOperationType.SignedDirectedMinimize && solverOperation != IwSolverOperationType.DirectedMinimize &&
            solverOperation != IwSolverOperationType.DirectedMaximize && solverOperation != IwSolverOperationType.Intersect &&
            solverOperation != IwSolverOperationType.IntersectWireframe && solverOperation != IwSolverOperationType.Normalize) {
            IwAssert.Fails();
            return;
        }
        // IntersectWireframe runs as Intersect against vertices and edges only.
        bool bIntersectTopologyOnly = false;
        // IntersectWireframe runs as Intersect against the face's vertices and edges only.
        if (solverOperation == IwSolverOperationType.IntersectWireframe) {
            bIntersectTopologyOnly = true;
            solverOperation = IwSolverOperationType.Intersect;
        }
        // The face's trim cache is held for every pass, built with the caller's processBoundary
        // choice.
        using (new IwFace.FaceTrimCacheScoper(face, processBoundary)) {
            // Solutions are cleared before the boxes are computed, so a missing box below returns
            // an empty list.
            solutions.Clear();
            IwTopologySolver pTS = new IwTopologySolver(solverOperation, solutionRequested, tolerance3d, bestAnswerSoFarSq, optVectors, solutions);

            // add both of these objects to two search trees to solve.
            // add the faces spatial bbox to the tree and its parent brep too
            IwExtent3d? faceBBoxOptional = face.CalculateBoundingBox(true);
            if (!faceBBoxOptional.HasValue) {
                return;
            }
            IwTree<IwAObject> faceTree = new IwTree<IwAObject>(faceBBoxOptional.Value);
            // faceBBoxTree is the same tree as faceTree, so the face added below is what the face
            // pass searches.
            IwTree<IwAObject> faceBBoxTree = faceTree;
            IwExtent3d? surfaceBBox = surface.CalculateBoundingBox(surfaceUVDomain);
            if (!surfaceBBox.HasValue) {
                return;
            }
            IwExtent3d surfaceBBoxValue = surfaceBBox.Value;
            faceBBoxTree.AddToSpatialTree(faceBBoxOptional.Value, face);
            IwTree<IwAObject> surfaceTree = new IwTree<IwAObject>(surfaceBBoxValue);
            surfaceTree.AddToSpatialTree(surfaceBBoxValue, surface);

            if (solverOperation != IwSolverOperationType.Normalize) {
                // use vertices and edges if first solve fails.
                IwBrepCache brepCache = new IwBrepCache(face.Brep);
                brepCache.BuildBrepTrees(face.ToEnumerable(), face.EnumerateEdges(), face.EnumerateVertices());
                IwTree<IwAObject> vertexTree = brepCache.VertexTree;
                // Surface solvers come from the Solvers namespace and take the surface and UV
                // domain through SetSurface.
                Solvers.TLSVertexSurface localSolverVS_V = new Solvers.TLSVertexSurface(pTS);
                localSolverVS_V.SetSurface(surface, surfaceUVDomain);
                pTS.SolveTrees(vertexTree, surfaceTree, localSolverVS_V);

                IwTree<IwAObject> edgeTree = brepCache.EdgeTree;
                Solvers.TLSEdgeSurface localSolverES2_E = new Solvers.TLSEdgeSurface(pTS);
                localSolverES2_E.SetSurface(surface, surfaceUVDomain);
                pTS.SolveTrees(edgeTree, surfaceTree, localSolverES2_E);
            }

            Solvers.TLSFaceSurface pLocalSolver = new Solvers.TLSFaceSurface(pTS);
            pLocalSolver.SetSurface(surface, surfaceUVDomain);
            // The face–surface solver is always built but runs only when not in wireframe mode.
            if (!bIntersectTopologyOnly) {
                pTS.SolveTrees(faceTree, surfaceTree, pLocalSolver);
            }
        }
    }

    /// Minimize the distance squared between brep and the trimmed surface surface, storing in solutions.
    ///
    /// Find results of type solutionRequested that lie within tolerance3d. If bestAnswerSoFarSq is 0.0 solve for the first
    /// solution and set it to the minimum distance squared. If bestAnswerSoFarSq != 0.0 then we are solving for all solutions less than or equal to
    /// that value.
    public static void BrepSurfaceSolve(IwBrep brep, IwSurface surface, IwExtent2d surfaceUVDomain, IwSolverOperationType solverOperation, IwSolutionRequestedType solutionRequested,
        double tolerance3d, double bestAnswerSoFarSq, IwVector3d[] optVectors, List<IwSolution> solutions) {
        if (solverOperation != IwSolverOperationType.Minimize && solverOperation != IwSolverOperationType.Maximize &&
            solverOperation != IwSolverOperationType.ProjectedMinimize && solverOperation != IwSolverOperationType.ProjectedMaximize &&
            solverOperation != IwSolverOperationType.SignedDirectedMinimize && solverOperation != IwSolverOperationType.DirectedMinimize &&
            solverOperation != IwSolverOperationType.DirectedMaximize && solverOperation != IwSolverOperationType.Intersect &&
            solverOperation != IwSolverOperationType.IntersectWireframe && solverOperation != IwSolverOperationType.Normalize) {
            IwAssert.Fails();
            return;
        }
        // IntersectWireframe runs as Intersect against vertices and edges only.
        bool bIntersectTopologyOnly = false;
        if (solverOperation == IwSolverOperationType.IntersectWireframe) {
            bIntersectTopologyOnly = true;
            solverOperation = IwSolverOperationType.Intersect;
        }
        solutions.Clear();

        // A brep open for editing fails the assertion, and the method returns with solutions
        // already cleared.
        if (brep.EditingEnabled) {
            IwAssert.Fails();
            return;
        }

        IwTopologySolver pTS = new IwTopologySolver(solverOperation, solutionRequested, tolerance3d, bestAnswerSoFarSq, optVectors, solutions);
        // Unlike FaceSurfaceSolve, all vertices, edges and faces come from the brep's own cached
        // trees.
        IwBrepCache brepCache = brep.GetCache(true);
        IwAssert.NotNull(brepCache);

        // add the surface spatial bbox to a search tree to solve

        IwExtent3d? surfaceBBox = surface.CalculateBoundingBox(surfaceUVDomain);
        if (!surfaceBBox.HasValue) {
            return;
        }
        IwExtent3d surfaceBBoxValue = surfaceBBox.Value;

        // A single-object tree holding the surface, boxed over surfaceUVDomain, is the second tree
        // of every pass.
        IwTree<IwAObject> surfaceTree = new IwTree<IwAObject>(surfaceBBoxValue);
        surfaceTree.AddToSpatialTree(surfaceBBoxValue, surface);

        if (solverOperation != IwSolverOperationType.Normalize) {
            // use vertices and edges if first solve fails.
            IwTree<IwAObject> vertexTree = brepCache.VertexTree;
            Solvers.TLSVertexSurface localSolverVS_V = new Solvers.TLSVertexSurface(pTS);
            localSolverVS_V.SetSurface(surface, surfaceUVDomain);
            pTS.SolveTrees(vertexTree, surfaceTree, localSolverVS_V);

            IwTree<IwAObject> edgeTree = brepCache.EdgeTree;
            Solvers.TLSEdgeSurface localSolverES2_E = new Solvers.TLSEdgeSurface(pTS);
            localSolverES2_E.SetSurface(surface, surfaceUVDomain);
            pTS.SolveTrees(edgeTree, surfaceTree, localSolverES2_E);
        }

        IwTree<IwAObject> faceTree = brepCache.FaceTree;
        Solvers.TLSFaceSurface pLocalSolver = new Solvers.TLSFaceSurface(pTS);
        pLocalSolver.SetSurface(surface, surfaceUVDomain);
        // Wireframe intersection stops after the vertex and edge passes.
        if (!bIntersectTopologyOnly) {
            pTS.SolveTrees(faceTree, surfaceTree, pLocalSolver);
        }
    }



    /// Minimize the distance squared between cpBrep1 and cpBrep2, storing in rSolutions.
    ///
    /// Find results of type eSolutionRequested that lie within d3dTolerance. If dBestAnswerSoFarSq is 0.0 solve for the first
    /// solution and set it to the minimum distance squared. If dBestAnswerSoFarSq != 0.0 then we are solving for all solutions less than or equal to
    /// that value.
    public static void BrepBrepSolve(IwBrep cpBrep1, IwBrep cpBrep2, IwSolverOperationType eSolverOperation, IwSolutionRequestedType eSolutionRequested,
        double d3dTolerance, double dBestAnswerSoFarSq, IwVector3d[] cpOptVectors, List<IwSolution> rSolutions) {
        if (eSolverOperation != IwSolverOperationType.Minimize && eSolverOperation != IwSolverOperationType.Maximize &&
            eSolverOperation != IwSolverOperationType.ProjectedMinimize && eSolverOperation != IwSolverOperationType.ProjectedMaximize &&
            eSolverOperation != IwSolverOperationType.SignedDirectedMinimize3D && eSolverOperation != IwSolverOperationType.SignedDirectedMinimize &&
            eSolverOperation != IwSolverOperationType.DirectedMinimize && eSolverOperation != IwSolverOperationType.DirectedMaximize &&
            eSolverOperation != IwSolverOperationType.Intersect && eSolverOperation != IwSolverOperationType.Normalize) {
            IwAssert.Fails();
        }
        rSolutions.Clear();

        // Each brep still open for editing fails its own assertion.
        if (cpBrep1.EditingEnabled) {
            IwAssert.Fails();
        }
        if (cpBrep2.EditingEnabled) {
            IwAssert.Fails();
        }

        IwTopologySolver pTS = new IwTopologySolver(eSolverOperation, eSolutionRequested, d3dTolerance, dBestAnswerSoFarSq, cpOptVectors, rSolutions);
        // Both caches supply their vertex, edge and face trees; SolveTwoTrees pairs them up.
        IwBrepCache pBrepCache1 = cpBrep1.GetCache(true);
        IwAssert.NotNull(pBrepCache1);
        IwBrepCache pBrepCache2 = cpBrep2.GetCache(true);
        IwAssert.NotNull(pBrepCache2);

        IwTree<IwAObject> pVertTree1 = pBrepCache1.VertexTree;
        IwTree<IwAObject> pEdgeTree1 = pBrepCache1.EdgeTree;
        IwTree<IwAObject> pFaceTree1 = pBrepCache1.FaceTree;
        IwTree<IwAObject> pVertTree2 = pBrepCache2.VertexTree;
        IwTree<IwAObject> pEdgeTree2 = pBrepCache2.EdgeTree;
        IwTree<IwAObject> pFaceTree2 = pBrepCache2.FaceTree;

        SolveTwoTrees(pTS, eSolverOperation, pVertTree1, pEdgeTree1, pFaceTree1, pVertTree2, pEdgeTree2, pFaceTree2);
    }

    /// Solves every topology combination (vertex, edge, face) of the first set of trees against the second set.
    /// For Normalize only faces are solved against faces.
    public static void SolveTwoTrees(IwTopologySolver rTS, IwSolverOperationType eSolverOperation,
        IwTree<IwAObject> pVertTree1, IwTree<IwAObject> pEdgeTree1, IwTree<IwAObject> pFaceTree1,
        IwTree<IwAObject> pVertTree2, IwTree<IwAObject> pEdgeTree2, IwTree<IwAObject> pFaceTree2) {
        // Every kind of the first set meets every kind of the second: eight pairs when not
        // Normalize, plus faces with faces. A local solver takes the lower-dimension kind first,
        // so swapOrder true marks a pair where the higher kind comes from the first set.
        if (eSolverOperation != IwSolverOperationType.Normalize) {
            IwTLSVertexVertex pLSolverVV = new IwTLSVertexVertex(rTS, false);
            // These calls resolve to the private instance SolveTwoTrees, which solves each object
            // of the first tree on its own.
            rTS.SolveTwoTrees(pVertTree1, pVertTree2, pLSolverVV);

            IwTLSVertexEdge pLSolverVE = new IwTLSVertexEdge(rTS, false);
            rTS.SolveTwoTrees(pVertTree1, pEdgeTree2, pLSolverVE);

            IwTLSVertexEdge pLSolverEV = new IwTLSVertexEdge(rTS, true);
            rTS.SolveTwoTrees(pEdgeTree1, pVertTree2, pLSolverEV);

            IwTLSEdgeEdge pLSolverEE = new IwTLSEdgeEdge(rTS, false);
            rTS.SolveTwoTrees(pEdgeTree1, pEdgeTree2, pLSolverEE);

            IwTLSVertexFace pLSolverVF = new IwTLSVertexFace(rTS, false);
            rTS.SolveTwoTrees(pVertTree1, pFaceTree2, pLSolverVF);

            IwTLSVertexFace pLSolverFV = new IwTLSVertexFace(rTS, true);
            rTS.SolveTwoTrees(pFaceTree1, pVertTree2, pLSolverFV);

            IwTLSEdgeFace pLSolverEF = new IwTLSEdgeFace(rTS, false);
            rTS.SolveTwoTrees(pEdgeTree1, pFaceTree2, pLSolverEF);

            IwTLSEdgeFace pLSolverFE = new IwTLSEdgeFace(rTS, true);
            rTS.SolveTwoTrees(pFaceTree1, pEdgeTree2, pLSolverFE);
        }

        // Face against face runs for every operation, including Normalize.
        IwTLSFaceFace pLSolverFF = new IwTLSFaceFace(rTS, false);
        rTS.SolveTwoTrees(pFaceTree1, pFaceTree2, pLSolverFF);
    }

    /// Returns the 3D point of the lIndex-th object of crSolution, evaluated at its solution parameters.
    public static IwVector3d GetPointFromSolution(IwSolution crSolution, int lIndex) {
        // lParamIndex counts the solution parameters used by earlier objects: one per curve or
        // edge, two per face, none for a vertex. For example, objects [edge, face] with lIndex 1
        // give lParamIndex 1, so the face's uv is m_vStart[1] and m_vStart[2].
        int lParamIndex = 0;
        for (int ii = 0; ii <= lIndex; ii++) {
            IwAObject pObject = (IwAObject)crSolution.m_apObjects[ii];
            if (ii != lIndex) {
                // skip the parameters of the preceding objects
                if (pObject is IwCurve) {
                    lParamIndex++;
                }
                if (pObject is IwEdge) {
                    lParamIndex++;
                }
                if (pObject is IwFace) {
                    lParamIndex += 2;
                }
            }
            else {
                // A vertex needs no parameters; its stored point is returned.
                IwVertex pVertex = pObject as IwVertex;
                if (pVertex != null) {
                    return pVertex.Point;
                }
                IwEdge pEdge = pObject as IwEdge;
                if (pEdge != null) {
                    IwVector3d vEdgePoint;
                    // An edge is evaluated on its underlying curve at its one parameter.
                    pEdge.Curve.EvaluatePoint(crSolution.m_vStart[lParamIndex], out vEdgePoint);
                    return vEdgePoint;
                }
                IwCurve pCurve = pObject as IwCurve;
                if (pCurve != null) {
                    IwVector3d vCurvePoint;
                    pCurve.EvaluatePoint(crSolution.m_vStart[lParamIndex], out vCurvePoint);
                    return vCurvePoint;
                }
                IwFace pFace = pObject as IwFace;
                if (pFace != null) {
                    IwSurface pSurface = pFace.Surface;
                    // A face is evaluated on its underlying surface at the two consecutive
                    // parameters.
                    IwVector2d vUV = new IwVector2d(crSolution.m_vStart[lParamIndex], crSolution.m_vStart[lParamIndex + 1]);
                    IwVector3d vFacePoint;
                    pSurface.EvaluatePoint(vUV, out vFacePoint);
                    return vFacePoint;
                }
            }
        }
        // Reached only when the object at lIndex is none of the four handled kinds; the assertion
        // message is raised and the origin returned.
        IwAssert.Message("Possible Problem");
        return new IwVector3d(0.0, 0.0, 0.0);
    }

    /// Minimize the distance squared between crPoint and the entities of cpShape recording solutions in rSolutions.
    /// Only the edges of cpShape restrict the topology to solve.
    public static void ShapePointSolve(IwShape cpShape, IwVector3d crPoint, IwSolverOperationType eSolverOperation, IwSolutionRequestedType eSolutionRequested,
        double d3dTolerance, double dBestAnswerSoFarSq, IwVector3d[] cpOptVectors, List<IwSolution> rSolutions) {
        if (eSolverOperation != IwSolverOperationType.Minimize && eSolverOperation != IwSolverOperationType.Maximize && eSolverOperation != IwSolverOperationType.RayFire &&
            eSolverOperation != IwSolverOperationType.ProjectedMinimize && eSolverOperation != IwSolverOperationType.ProjectedMaximize &&
            eSolverOperation != IwSolverOperationType.SignedDirectedMinimize3D && eSolverOperation != IwSolverOperationType.SignedDirectedMinimize &&
            eSolverOperation != IwSolverOperationType.DirectedMinimize && eSolverOperation != IwSolverOperationType.DirectedMaximize &&
            eSolverOperation != IwSolverOperationType.Intersect && eSolverOperation != IwSolverOperationType.Normalize) {
            IwAssert.Fails();
        }
        // Every shape edge becomes both key and value. ToDictionary throws if the enumeration
        // yields the same edge twice.
        Dictionary<IwAObject, IwAObject> sEdgeMap = cpShape.EnumerateEdges().ToDictionary(edge => (IwAObject)edge, edge => (IwAObject)edge);
        rSolutions.Clear();

        IwTopologySolver pTS = new IwTopologySolver(eSolverOperation, eSolutionRequested, d3dTolerance, dBestAnswerSoFarSq, cpOptVectors, rSolutions);
        // The map is installed before any pass, so local solvers that call SolveForThisTopology
        // skip edges outside it.
        pTS.SetTopologyToSolveMap(sEdgeMap);

        IwTree<IwAObject> pPointTree = new IwTree<IwAObject>(crPoint, 0.0, null);

        if (eSolverOperation != IwSolverOperationType.Normalize) {
            // Each tree the shape lacks is skipped rather than solved.
            IwTree<IwAObject> pVertexTree = cpShape.VertexTree;
            if (pVertexTree != null) {
                IwTLSPointVertex pLSolverTP_V = new IwTLSPointVertex(pTS, false);
                pLSolverTP_V.SetPoint(crPoint);
                pTS.SolveTrees(pPointTree, pVertexTree, pLSolverTP_V);
            }

            IwTree<IwAObject> pEdgeTree = cpShape.EdgeTree;
            if (pEdgeTree != null) {
                IwTLSPointEdge pLSolverLP_V = new IwTLSPointEdge(pTS, false);
                pLSolverLP_V.SetPoint(crPoint);
                pTS.SolveTrees(pPointTree, pEdgeTree, pLSolverLP_V);
            }
        }

        IwTree<IwAObject> pFaceTree = cpShape.FaceTree;
        if (pFaceTree != null) {
            IwTLSPointFace pLocalSolver = new IwTLSPointFace(pTS, false);
            pLocalSolver.SetPoint(crPoint);
            pTS.SolveTrees(pPointTree, pFaceTree, pLocalSolver);
        }
        // The restriction is removed once all passes are done.
        pTS.m_pTopologyToSolve = null;

        // Collapse the list so that only minimal solutions are returned
        if (rSolutions.Count > 0 && eSolutionRequested == IwSolutionRequestedType.LowestDimension) {
            int minVariables = 99999999;
            int nThVariable = 99999999;
            for (int ii = 0; ii < rSolutions.Count; ii++) {
                IwSolution pSolution = rSolutions[ii];
                if (pSolution.m_lNumVariables < minVariables) {
                    minVariables = pSolution.m_lNumVariables;
                    nThVariable = ii;
                    if (minVariables == 0) {
                        break;
                    }
                }
            }
            IwSolution pMinimalSolution = rSolutions[nThVariable];
            rSolutions.Clear();
            rSolutions.Add(pMinimalSolution);
        }
    }

    /// Minimize the distance squared between crPoint and the faces of cpShape recording solutions in rSolutions.
    public static void ShapePointSolveFacesOnly(IwShape cpShape, IwVector3d crPoint, IwSolverOperationType eSolverOperation, IwSolutionRequestedType eSolutionRequested,
        double d3dTolerance, double dBestAnswerSoFarSq, IwVector3d[] cpOptVectors, List<IwSolution> rSolutions) {
        // Cleared before validation, so every early return leaves the list empty.
        rSolutions.Clear();
        if (eSolverOperation != IwSolverOperationType.Minimize && eSolverOperation != IwSolverOperationType.Maximize && eSolverOperation != IwSolverOperationType.RayFire &&
            eSolverOperation != IwSolverOperationType.ProjectedMinimize && eSolverOperation != IwSolverOperationType.ProjectedMaximize &&
            eSolverOperation != IwSolverOperationType.SignedDirectedMinimize3D && eSolverOperation != IwSolverOperationType.SignedDirectedMinimize &&
            eSolverOperation != IwSolverOperationType.DirectedMinimize && eSolverOperation != IwSolverOperationType.DirectedMaximize &&
            eSolverOperation != IwSolverOperationType.Intersect && eSolverOperation != IwSolverOperationType.Normalize) {
            IwAssert.Fails();
            return;
        }
        List<IwEdge> aEdges = new List<IwEdge>();
        cpShape.GetEdges(aEdges);
        // A shape without edges fails the assertion and returns; only faces are solved otherwise.
        if (!cpShape.EnumerateEdges().Any()) {
            IwAssert.Fails();
            return;
        }
        Dictionary<IwAObject, IwAObject> sEdgeMap = cpShape.EnumerateEdges().ToDictionary(edge => (IwAObject)edge, edge => (IwAObject)edge);

        IwTopologySolver pTS = new IwTopologySolver(eSolverOperation, eSolutionRequested, d3dTolerance, dBestAnswerSoFarSq, cpOptVectors, rSolutions);
        // The edge map is installed before the face pass; the solver and its map are local, so the
        // reset below affects nothing outside.
        pTS.SetTopologyToSolveMap(sEdgeMap);

        IwTree<IwAObject> pPointTree = new IwTree<IwAObject>(crPoint, 0.0, null);
        IwTree<IwAObject> pFaceTree = cpShape.FaceTree;
        IwTLSPointFace pLocalSolver = new IwTLSPointFace(pTS, false);
        pLocalSolver.SetPoint(crPoint);
        pTS.SolveTrees(pPointTree, pFaceTree, pLocalSolver);
        pTS.m_pTopologyToSolve = null;

        // Collapse the list so that only minimal solutions are returned
        if (rSolutions.Count > 0 && eSolutionRequested == IwSolutionRequestedType.LowestDimension) {
            int minVariables = 99999999;
            int nThVariable = 99999999;
            for (int ii = 0; ii < rSolutions.Count; ii++) {
                IwSolution pSolution = rSolutions[ii];
                if (pSolution.m_lNumVariables < minVariables) {
                    minVariables = pSolution.m_lNumVariables;
                    nThVariable = ii;
                    if (minVariables == 0) {
                        break;
                    }
                }
            }
            IwSolution pMinimalSolution = rSolutions[nThVariable];
            rSolutions.Clear();
            rSolutions.Add(pMinimalSolution);
        }
    }

    /// Minimize the distance squared between crCurve and the entities of cpShape within crInterval, storing results in rSolutions.
    public static void ShapeCurveSolve(IwShape cpShape, IwCurve crCurve, IwExtent1d crInterval, IwSolverOperationType eSolverOperation, IwSolutionRequestedType eSolutionRequested,
        double d3dTolerance, double dBestAnswerSoFarSq, IwVector3d[] cpOptVectors, List<IwSolution> rSolutions) {
        if (eSolverOperation != IwSolverOperationType.Minimize && eSolverOperation != IwSolverOperationType.Maximize &&
            eSolverOperation != IwSolverOperationType.ProjectedMinimize && eSolverOperation != IwSolverOperationType.ProjectedMaximize &&
            eSolverOperation != IwSolverOperationType.SignedDirectedMinimize && eSolverOperation != IwSolverOperationType.SignedDirectedMinimize3D &&
            eSolverOperation != IwSolverOperationType.DirectedMinimize && eSolverOperation != IwSolverOperationType.DirectedMaximize &&
            eSolverOperation != IwSolverOperationType.Intersect && eSolverOperation != IwSolverOperationType.Normalize) {
            IwAssert.Fails();
        }
        rSolutions.Clear();

        // Mirrors BrepCurveSolve with the shape's own trees and no wireframe mode.
        IwTopologySolver pTS = new IwTopologySolver(eSolverOperation, eSolutionRequested, d3dTolerance, dBestAnswerSoFarSq, cpOptVectors, rSolutions);

        // Build bounding box for curve, then solve tree
        IwExtent3d? crCurveBBox = crCurve.CalculateBoundingBox(crInterval);
        if (!crCurveBBox.HasValue) {
            return;
        }
        IwExtent3d crCurveBBoxValue = crCurveBBox.Value;
        IwTree<IwAObject> pCurveTree = new IwTree<IwAObject>(crCurveBBoxValue);
        pCurveTree.AddToSpatialTree(crCurveBBoxValue, crCurve);

        if (eSolverOperation != IwSolverOperationType.Normalize) {
            // The shape's trees are passed to SolveTrees as they are, without the null checks of
            // ShapePointSolve.
            IwTree<IwAObject> pVertexTree = cpShape.VertexTree;
            IwTLSCurveVertex pLSolverCV_V = new IwTLSCurveVertex(pTS, false);
            pLSolverCV_V.SetCurve(crCurve, crInterval);
            pTS.SolveTrees(pCurveTree, pVertexTree, pLSolverCV_V);

            IwTree<IwAObject> pEdgeTree = cpShape.EdgeTree;
            IwTLSCurveEdge pLSolverCV_E = new IwTLSCurveEdge(pTS, false);
            pLSolverCV_E.SetCurve(crCurve, crInterval);
            pTS.SolveTrees(pCurveTree, pEdgeTree, pLSolverCV_E);
        }

        IwTree<IwAObject> pFaceTree = cpShape.FaceTree;
        IwTLSCurveFace pLocalSolver = new IwTLSCurveFace(pTS, false);
        pLocalSolver.SetCurve(crCurve, crInterval);
        pTS.SolveTrees(pCurveTree, pFaceTree, pLocalSolver);
        // As in BrepCurveSolve, point–face results at the curve's start become curve–face results
        // with the curve parameter in slot 0.
        if (eSolverOperation == IwSolverOperationType.SignedDirectedMinimize3D) {
            for (int s = 0; s < 1; s++) {
                double dAtable;
                if (s == 0) {
                    dAtable = crInterval.Min;
                }
                else {
                    dAtable = crInterval.Max;
                }
                IwVector3d vPoint = new IwVector3d();
                crCurve.EvaluatePoint(dAtable, out vPoint);
                IwTree<IwAObject> pPointTree = new IwTree<IwAObject>(vPoint, 0.0, null);
                IwTLSPointFace pLocalSolverPF = new IwTLSPointFace(pTS, false);
                pLocalSolverPF.SetPoint(vPoint);
                pTS.SolveTrees(pPointTree, pFaceTree, pLocalSolverPF);
                for (int ii = 0; ii < rSolutions.Count; ii++) {
                    IwSolution pSolution = rSolutions[ii];
                    if (pSolution.m_lNumObjects == 1 && pSolution.m_lNumVariables == 2) {
                        pSolution.m_lNumObjects = 2;
                        pSolution.m_apObjects[1] = pSolution.m_apObjects[0];
                        pSolution.m_apObjects[0] = crCurve;
                        pSolution.m_vStart[2] = pSolution.m_vStart[1];
                        pSolution.m_vStart[1] = pSolution.m_vStart[0];
                        pSolution.m_vStart[0] = dAtable;
                        pSolution.m_lNumVariables = 3;
                        // The rewritten solution is stored back into its slot of the list.
                        rSolutions[ii] = pSolution;
                    }
                }
            }
        }
    }

    /// Minimize the distance squared between cpShape1 and cpShape2, storing in rSolutions.
    public static void ShapeShapeSolve(IwShape cpShape1, IwShape cpShape2, IwSolverOperationType eSolverOperation, IwSolutionRequestedType eSolutionRequested,
        double d3dTolerance, double dBestAnswerSoFarSq, IwVector3d[] cpOptVectors, List<IwSolution> rSolutions) {
        if (eSolverOperation != IwSolverOperationType.Minimize && eSolverOperation != IwSolverOperationType.Maximize &&
            eSolverOperation != IwSolverOperationType.ProjectedMinimize && eSolverOperation != IwSolverOperationType.ProjectedMaximize &&
            eSolverOperation != IwSolverOperationType.SignedDirectedMinimize && eSolverOperation != IwSolverOperationType.SignedDirectedMinimize3D &&
            eSolverOperation != IwSolverOperationType.DirectedMinimize && eSolverOperation != IwSolverOperationType.DirectedMaximize &&
            eSolverOperation != IwSolverOperationType.Intersect && eSolverOperation != IwSolverOperationType.Normalize) {
            IwAssert.Fails();
        }
        rSolutions.Clear();

        // Shapes are paired kind by kind through the same SolveTwoTrees used for breps.
        IwTopologySolver pTS = new IwTopologySolver(eSolverOperation, eSolutionRequested, d3dTolerance, dBestAnswerSoFarSq, cpOptVectors, rSolutions);

        IwTree<IwAObject> pVertTree1 = cpShape1.VertexTree;
        IwTree<IwAObject> pEdgeTree1 = cpShape1.EdgeTree;
        IwTree<IwAObject> pFaceTree1 = cpShape1.FaceTree;
        IwTree<IwAObject> pVertTree2 = cpShape2.VertexTree;
        IwTree<IwAObject> pEdgeTree2 = cpShape2.EdgeTree;
        IwTree<IwAObject> pFaceTree2 = cpShape2.FaceTree;

        SolveTwoTrees(pTS, eSolverOperation, pVertTree1, pEdgeTree1, pFaceTree1, pVertTree2, pEdgeTree2, pFaceTree2);
    }

    /// Set the id_topology_map, which restricts the topology to be solved.
    public void SetTopologyToSolveMap(Dictionary<IwAObject, IwAObject> sMap) {
        // Passing null removes the restriction, so SolveForThisTopology accepts everything.
        this.m_pTopologyToSolve = sMap;
    }

    /// Solves branches of start_tree on targe tree.  Sublcasses can override to make deciisons about which branches to follow.
    /// start_tree and target_tree should be different since solution object queues are setup in target tree and then start tree entries
    /// are solved against them.
    internal void SolveTrees(IwTree<IwAObject> rTree1, IwTree<IwAObject> rTree2, IwTopoLocalSolver rLocalSolve) {
        // The local solver installed here is the one LocalSolve calls for every object pair of
        // this run.
        m_pLocalSolver = rLocalSolve;
        m_lNumVariables = 0;
        m_apTrees[0] = rTree1;
        m_apTrees[1] = rTree2;
        m_lNumTrees = 2;

        // A maximize run with the sentinel as best answer is reset to 0.0. GetBestAnswerSoFar then
        // returns the sentinel as its limit rather than the sentinel's square root.
        if (m_dBestAnswerSoFarSq == 1.7976931348623158e+307 && m_eOperationCategory == IwOperationCategory.OperationMaximize) {
            m_dBestAnswerSoFarSq = 0.0;
        }

        // The two top nodes form the starting branch pair handed to SolveBranch.
        IwTreeNode<IwAObject>[] apBranch = new IwTreeNode<IwAObject>[2];
        for (int ii = 0; ii < m_lNumTrees; ii++) {
            apBranch[ii] = m_apTrees[ii].TopNode;
        }
        SolveBranch(apBranch);
    }

    /// <summary>
    /// Solves each object of rTree1 separately against all of rTree2. Each run uses a fresh
    /// one-object tree boxed like the original entry.
    /// </summary>
    private void SolveTwoTrees(IwTree<IwAObject> rTree1, IwTree<IwAObject> rTree2, IwTopoLocalSolver rLocalSolve) {
        this.m_pLocalSolver = rLocalSolve;
        this.m_lNumVariables = 0;
        this.m_apTrees[1] = rTree2;
        this.m_lNumTrees = 2;

        // iterate on the vertices of tree1
        foreach (IwBoxedNode<IwAObject> pair in rTree1.EnumerateBoxedObjects().ToList()) {
            // create singular trees for searching
            IwTree<IwAObject> singleVertexTree1 = new IwTree<IwAObject>(pair.m_sBBox);
            singleVertexTree1.AddToSpatialTree(pair.m_sBBox, pair.m_pObject);
            this.m_apTrees[0] = singleVertexTree1;
            // solve these singular trees against the other reference trees
            SolveTrees(singleVertexTree1, rTree2, rLocalSolve);
        }
    }

    /// Returns the best answer (square of distance) found so far.  Only applies for minimize operations.
    ///
    /// Gloal solvers can reject sub branches that aren't closer than this.  Local soolvers could return solutions that
    /// were already an equivalent solution.
    public void GetBestAnswerSoFar(double rdBestAnwser, out double rpdBestAnswer) {
        // The returned limit is a distance, not a square. Minimize gives the root of the best
        // squared value unless that value is at the sentinel; maximize gives it only when above
        // 0.0. Signed keeps the sign, e.g. -9.0 gives -3.0, and every other category returns the
        // sentinel.
        rpdBestAnswer = 1.7976931348623158e+307; // for intersect, this should be some huge number
        if (m_dBestAnswerSoFarSq < 1.7976931348623158e+307 && m_eOperationCategory == IwOperationCategory.OperationMinimize) {
            rdBestAnwser = IwMath.Sqrt(m_dBestAnswerSoFarSq);
            rpdBestAnswer = rdBestAnwser;
        }
        if (m_dBestAnswerSoFarSq > 0.0 && m_eOperationCategory == IwOperationCategory.OperationMaximize) {
            rdBestAnwser = IwMath.Sqrt(m_dBestAnswerSoFarSq);
            rpdBestAnswer = rdBestAnwser;
        }
        if (m_eOperationCategory == IwOperationCategory.OperationSigned) {
            double dBestAnswerSoFarSq = IwMath.Sqrt(Math.Abs(m_dBestAnswerSoFarSq));
            if (m_dBestAnswerSoFarSq < 0.0) {
                dBestAnswerSoFarSq = -dBestAnswerSoFarSq;
            }
            rdBestAnwser = dBestAnswerSoFarSq;
            rpdBestAnswer = rdBestAnwser;
        }
    }

    /// <summary>
    /// Returns true when no map is set, or when the topology is one of its keys.
    /// </summary>
    public bool SolveForThisTopology(IwTopology pTopology) {
        if (m_pTopologyToSolve == null) {
            return true;
        }
        if (m_pTopologyToSolve.ContainsKey(pTopology)) {
            return true;
        }
        return false;
    }

    /// This optional function provides the global solver a chance to reject a pair of candidates, since local solvers
    /// can not always do this, or it would be too expensive.
    public override bool AreReadyForLocalSolve(IwTreeNode<IwAObject>[] apBranch) {
        // No pair is rejected here; all pruning happens through MayContainAnswer in LocalSolve.
        return true;
    }

    /// <summary>
    /// Fills rTrim3DCurves and rTrimUVCurves with the face's silhouette curves along
    /// cpOptVectors[0], trimmed to the face. Results are cached on the surface so that later calls
    /// with the same settings read them back.
    /// </summary>
    public static void my_get_face_silhouettes(IwFace pFace, IwVector3d[] cpOptVectors, double d3DTolerance, List<IwCurve> rTrim3DCurves, List<IwCurve> rTrimUVCurves) {

        IwSurface pSurface = pFace.Surface;
        IwSurfaceCacheRef pSurfaceCache = pSurface.GetCache(true);
        IwAssert.NotNull(pSurfaceCache);
        bool bIsAtInfinity = false;
        // Silhouettes are segmented ten times looser than the solve tolerance; for example, 0.001
        // becomes 0.01, and the cache lookup uses that same value.
        double d3DSegmentationTolerance = d3DTolerance * 10;
        double dAngularTolerance = 0.3490658503988659; // 20 degrees

        // The cache key combines the silhouette type, both tolerances and the first direction; a
        // hit fills the output lists directly.
        if (!pSurfaceCache.HasCachedCurves(IwAltSrfCacheType.SilhouetteCache, d3DSegmentationTolerance,
                dAngularTolerance, cpOptVectors[0], bIsAtInfinity, null, null, null, rTrim3DCurves, rTrimUVCurves)) {
            List<IwCurve> aSilCurves = new List<IwCurve>(32);
            List<IwCurve> aParamCurves = new List<IwCurve>(32);
            // On a miss, silhouettes are computed on a B-spline copy of the surface over the
            // face's UV domain, then trimmed by the face into the output lists.
            IwBSplineSurface pBSS = new IwBSplineSurface(pSurface.GetSplineRepresentation());
            IwExtent2d cSurfaceUVDomain = pFace.UVDomain;
            pBSS.CreateSilhouetteCurves(cSurfaceUVDomain, cpOptVectors[0], false, d3DSegmentationTolerance,
                dAngularTolerance, aSilCurves, aParamCurves);

            pFace.CreateCurvesByTrimming(d3DSegmentationTolerance, aSilCurves, aParamCurves, rTrim3DCurves, rTrimUVCurves, false);
            // The trimmed curves are stored under the same key, and the lookup is repeated; a
            // second miss fails the assertion.
            pSurfaceCache.AddCurvesToCache(IwAltSrfCacheType.SilhouetteCache, d3DSegmentationTolerance,
                dAngularTolerance, cpOptVectors[0], bIsAtInfinity, null, null, null, rTrim3DCurves, rTrimUVCurves);
            if (!pSurfaceCache.HasCachedCurves(IwAltSrfCacheType.SilhouetteCache, d3DSegmentationTolerance,
                    dAngularTolerance, cpOptVectors[0], bIsAtInfinity, null, null, null, rTrim3DCurves, rTrimUVCurves)) {
                IwAssert.Fails();
            }
        }
    }
}

}
