/*
 * Finds extreme or intersecting point pairs between two surfaces, each held in a node tree, as
 * four unknowns: a (u,v) on the first surface and a (u,v) on the second. The overrides prune node
 * pairs whose patches fail validation and seed the sorted solution list with corner-vertex pairs
 * and edge-to-edge answers. For each pair of leaf nodes, the search clips both patches to the
 * caller's UV domains, solves each patch boundary against the other patch, and then runs an
 * interior surface-surface solve. Every candidate goes through
 * AddSortedSolutionWithSurfaceCacheCheck, which reads the inherited solution list, operation type
 * and tolerance. That method rejects answers the current best already beats, duplicates, and
 * points that fall outside trimmed faces.
 */
using System;
using System.Linq;
using OblaVio.MathUtilities;
using Obtevia;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Performance
{
    public partial class IwSSGlobalSolverRef : IwGlobalSolverRef
    {
        /// <summary>
        /// UV window on the first surface. Patches outside it are skipped, and patches that cross
        /// it are clipped to it in LocalSolve.
        /// </summary>
        private IwExtent2d m_crUVDomain;
        /// <summary>
        /// UV window on the second surface, used the same way for tree 1.
        /// </summary>
        private IwExtent2d m_crUVDomain2;
        /// <summary>
        /// The base is told there are four variables: u and v on each surface, in that order. Every
        /// solution built below fills slots 0 to 3 to match.
        /// </summary>
        public IwSSGlobalSolverRef(
            IwTreeRef<int> pSurfaceTree,
            IwTreeRef<int> pSurfaceTree2,
            IwExtent2d crUVDomain1,
            IwExtent2d crUVDomain2
        ) : base(pSurfaceTree, pSurfaceTree2, lNumVariables: 4)
        {
            m_crUVDomain = crUVDomain1;
            m_crUVDomain2 = crUVDomain2;
        }
        /// <summary>
        /// Prunes a node pair when both nodes carry patches and either patch fails IsNodeValid.
        /// Otherwise it leaves the decision to the base test, so nodes without patches are never
        /// rejected here.
        /// </summary>
        public override bool BranchMayContainAnswers(
            int tree0Node,
            int tree1Node,
            int tree2Node
        )
        {
            IwTreeNodeRef<int> tree0NodeRef = m_apTrees[0].GetTreeNode(tree0Node);
            IwTreeNodeRef<int> tree1NodeRef = m_apTrees[1].GetTreeNode(tree1Node);
            // The validity check applies only when both nodes have patches, so inner nodes still
            // pass through to the base test.
            if (tree0NodeRef.HasPatchRef() && tree1NodeRef.HasPatchRef())
                if (
                    !IsNodeValid(tree0NodeRef) || !IsNodeValid(tree1NodeRef)
                )
                    return false;
            return base.BranchMayContainAnswers(
                tree0Node, tree1Node, tree2Node
                );
        }
        /// <summary>
        /// Seeds the solution list before subdivision. Every vertex of surface 0 is paired with
        /// every vertex of surface 1, so 3 and 4 vertices give 12 seeds. It then adds one solve per
        /// pair of trim-face edges.
        /// </summary>
        protected override void AddEndsAsInitial()
        {
            // Seeding is done only for the minimizing, maximizing, directed, projected, signed and
            // pivot operations listed. Any other operation gets no seeds.
            if (
                m_eSolverOperation != IwSolverOperationType.Minimize
                && m_eSolverOperation != IwSolverOperationType.Maximize
                && m_eSolverOperation != IwSolverOperationType.SignedDirectedMinimize3D
                && m_eSolverOperation != IwSolverOperationType.DirectedMinimize
                && m_eSolverOperation != IwSolverOperationType.DirectedMaximize
                && m_eSolverOperation != IwSolverOperationType.ProjectedMinimize
                && m_eSolverOperation != IwSolverOperationType.ProjectedMaximize
                && m_eSolverOperation != IwSolverOperationType.SignedDirectedMinimize
                && m_eSolverOperation != IwSolverOperationType.SignedPivotMinimize
            )
                return;
            // Both trees must be owned by surface caches. Otherwise nothing is seeded.
            if (m_apTrees[0].OwningTree is IwSurfaceCacheRef surfaceCacheRef0)
                if (m_apTrees[1].OwningTree is IwSurfaceCacheRef surfaceCacheRef1)
                {
                    // If either cache has no vertex list, the method returns, which skips the edge
                    // seeding below as well.
                    if (surfaceCacheRef0.m_sVertexLists is null || surfaceCacheRef1.m_sVertexLists is null)
                        return;

                    IwSolution solution;
                    var vertexList0 = surfaceCacheRef0.m_sVertexLists;
                    var vertexList1 = surfaceCacheRef1.m_sVertexLists;
                    // Each seed stores the two vertex UVs as its start point, and its value is the
                    // 3D distance between the evaluated points.
                    foreach (var vertex0 in vertexList0)
                        foreach (var vertex1 in vertexList1)
                        {
                            solution = new IwSolution();
                            solution.m_vStart[0] = vertex0.m_vUVPoint.x;
                            solution.m_vStart[1] = vertex0.m_vUVPoint.y;
                            solution.m_vStart[2] = vertex1.m_vUVPoint.x;
                            solution.m_vStart[3] = vertex1.m_vUVPoint.y;
                            IwVector3d p1 = surfaceCacheRef0.Surface.EvaluatePoint(vertex0.m_vUVPoint);
                            IwVector3d p2 = surfaceCacheRef1.Surface.EvaluatePoint(vertex1.m_vUVPoint);
                            solution.m_vStart.m_dSolutionValue = p1.DistanceBetween(p2);
                            solution.m_eSolutionType = IwSolutionType.SingleValue;
                            solution.m_lNumVariables = 4;
                            AddSortedSolution(solution, IwSortKeyType.BySolutionValue);
                        }

                    // The edge pass uses pooled lists that are returned when each using block
                    // ends. An early return still disposes them.
                    using (ObjectPool.CheckoutList<IwSolution>(1, out var solutions))
                    {
                        using (ObjectPool.CheckoutList<IwEdge>(4, out var edges0))
                        {
                            if (surfaceCacheRef0 is IwTrimSrfCacheRef trimSrfCacheRef0)
                            {
                                trimSrfCacheRef0.Face.GetEdges(edges0);
                            }

                            using (ObjectPool.CheckoutList<IwEdge>(4, out var edges1))
                            {
                                if (surfaceCacheRef1 is IwTrimSrfCacheRef trimSrfCacheRef1)
                                {
                                    trimSrfCacheRef1.Face.GetEdges(edges1);
                                }
                                // Edges are read only from trimmed-surface caches. A plain surface
                                // cache leaves its list empty, and the method returns before any
                                // edge pairs are tried.
                                if (edges0.Count == 0 || edges1.Count == 0)
                                    return;

                                foreach (var eb0 in edges0)
                                    foreach (var eb1 in edges1)
                                    {
                                        // Asks for a single curve-curve answer per edge pair, with
                                        // the same operation and tolerance, written into the
                                        // shared solutions list.
                                        eb0.Curve.GlobalCurveSolve(
                                            eb0.Interval, eb1.Curve, eb1.Interval, m_eSolverOperation,
                                            m_d3dTolerance, null,
                                            null, IwSolutionRequestedType.Single, solutions
                                        );
                                        // The list is not cleared between edge pairs, so the first
                                        // entry is read whether or not this pair added one.
                                        if (solutions.Count == 0)
                                            continue;
                                        // The curve answer holds the two curve parameters in slots
                                        // 0 and 1.
                                        var solt = solutions[0];
                                        IwVector3d pnt0 = eb0.Curve.EvaluatePoint(solt.m_vStart[0]);
                                        // Projects the edge point onto the surface to get its UV.
                                        // If either projection fails, this edge pair adds no seed.
                                        var id = surfaceCacheRef0.Surface.DropPoint(pnt0, m_d3dTolerance);
                                        if (!id.HasValue)
                                            continue;
                                        IwVector3d pnt1 = eb1.Curve.EvaluatePoint(solt.m_vStart[1]);
                                        var pid = surfaceCacheRef1.Surface.DropPoint(pnt1, m_d3dTolerance);
                                        if (!pid.HasValue)
                                            continue;
                                        // Overwrites the two curve parameters with the two surface
                                        // UVs, giving the same four-variable layout as the vertex
                                        // seeds.
                                        solt.m_vStart[0] = id.Value[0];
                                        solt.m_vStart[1] = id.Value[1];
                                        solt.m_vStart[2] = pid.Value[0];
                                        solt.m_vStart[3] = pid.Value[1];
                                        solt.m_vStart.m_dSolutionValue = pnt0.DistanceBetween(pnt1);
                                        solt.m_eSolutionType = IwSolutionType.SingleValue;
                                        solt.m_lNumVariables = 4;
                                        AddSortedSolution(solt, IwSortKeyType.BySolutionValue);
                                    }
                            }
                        }
                    }
                }
        }
        /// <summary>
        /// Runs the local work for one pair of tree nodes. Both patches are clipped to the UV
        /// windows, boundary-curve solves go from each patch against the other, and an interior
        /// surface-surface solve follows. Candidates are offered best value first.
        /// </summary>
        public override void LocalSolve(
            int tree0Node,
            int tree1Node,
            int tree2Node,
            out bool rbNeedsMoreSubdivision
        )
        {
            // Cleared first so every early return below reports no further subdivision.
            rbNeedsMoreSubdivision = false;
            IwTreeNodeRef<int> tree0NodeRef = m_apTrees[0].GetTreeNode(tree0Node);
            // The direct cast assumes both trees are owned by surface caches and throws if they
            // are not.
            IwSurfaceCacheRef surfaceCache0 = (IwSurfaceCacheRef)tree0NodeRef.m_pTree.OwningTree;
            IwTreeNodeRef<int> tree1NodeRef = m_apTrees[1].GetTreeNode(tree1Node);
            IwSurfaceCacheRef surfaceCache1 = (IwSurfaceCacheRef)tree1NodeRef.m_pTree.OwningTree;
            // Node pairs where either node lacks a patch, or either patch is invalid, produce
            // nothing.
            if (!tree0NodeRef.HasPatchRef() || !tree1NodeRef.HasPatchRef())
                return;
            if (!IsNodeValid(tree0NodeRef))
                return;
            if (!IsNodeValid(tree1NodeRef))
                return;
            // surface0 and surface1 are the untrimmed original surfaces, used for final distance
            // values. crv0 and crv1 are the patch surfaces used by the interior solve.
            IwSurface surface0 = IwSurface.my_get_original_surface_ref(tree0NodeRef);
            IwPatchRef patchRef0 = surfaceCache0.GetNodePatch(tree0Node);
            IwSurface crv0 = patchRef0.GetSurface(surfaceCache0);
            IwExtent2d crvIntv0 = patchRef0.GetUVDomain(tree0Node, surfaceCache0);
            IwSurface surface1 = IwSurface.my_get_original_surface_ref(tree1NodeRef);
            IwPatchRef patchRef1 = surfaceCache1.GetNodePatch(tree1Node);
            IwSurface crv1 = patchRef1.GetSurface(surfaceCache1);
            IwExtent2d crvIntv1 = patchRef1.GetUVDomain(tree1Node, surfaceCache1);
            // Patches lying entirely outside their UV window, with a tolerance of 1e-10, are
            // skipped.
            if (crvIntv0.AreDisjoint(m_crUVDomain, 1e-10))
                return;
            if (crvIntv1.AreDisjoint(m_crUVDomain2, 1e-10))
                return;
            // ucurvepairs0 and ucurvepairs1 hold patch 0's continuity at both ends of its U and V
            // curves. The vcurvepairs hold the same for patch 1. They choose which boundary curves
            // GetPatchBoundary returns and which sides the solves treat as edges.
            IwContinuityPair ucurvepairs0 = new IwContinuityPair();
            IwContinuityPair ucurvepairs1 = new IwContinuityPair();
            ucurvepairs0[0] = patchRef0.m_eUCurveConts0;
            ucurvepairs0[1] = patchRef0.m_eUCurveConts1;
            ucurvepairs1[0] = patchRef0.m_eVCurveConts0;
            ucurvepairs1[1] = patchRef0.m_eVCurveConts1;
            IwContinuityPair vcurvepairs0 = new IwContinuityPair();
            IwContinuityPair vcurvepairs1 = new IwContinuityPair();
            vcurvepairs0[0] = patchRef1.m_eUCurveConts0;
            vcurvepairs0[1] = patchRef1.m_eUCurveConts1;
            vcurvepairs1[0] = patchRef1.m_eVCurveConts0;
            vcurvepairs1[1] = patchRef1.m_eVCurveConts1;
            // A side of the patch that reaches or passes the window's edge is marked
            // discontinuous, so the clipped edge counts as a real boundary. For patch [0,1]x[0,1]
            // and window [0.5,2]x[0,2], both low sides are marked and both high sides keep the
            // patch values.
            if (m_crUVDomain.Min.x >= crvIntv0.Min.x)
                ucurvepairs0[0] = IwContinuityType.Discontinuous;
            if (m_crUVDomain.Max.x <= crvIntv0.Max.x)
                ucurvepairs0[1] = IwContinuityType.Discontinuous;
            if (m_crUVDomain.Min.y >= crvIntv0.Min.y)
                ucurvepairs1[0] = IwContinuityType.Discontinuous;
            if (m_crUVDomain.Max.y <= crvIntv0.Max.y)
                ucurvepairs1[1] = IwContinuityType.Discontinuous;
            // A patch that is not inside the window is cut down to the overlap. In the example
            // above it becomes [0.5,1]x[0,1]. An empty or zero-width overlap in u or v ends the
            // method.
            if (!crvIntv0.IsContainedBy(m_crUVDomain, 1e-10))
            {
                IwExtent2d? intv = crvIntv0.Intersect(m_crUVDomain);
                if (!intv.HasValue)
                    return;
                crvIntv0 = intv.Value;
                // A degenerate strip has no interior for the solvers to work on, so it is dropped.
                if (IwMath.AreSame(crvIntv0.Max.x, crvIntv0.Min.x))
                    return;
                if (IwMath.AreSame(crvIntv0.Max.y, crvIntv0.Min.y))
                    return;
            }
            if (m_crUVDomain2.Min.x >= crvIntv1.Min.x)
                vcurvepairs0[0] = IwContinuityType.Discontinuous;
            if (m_crUVDomain2.Max.x <= crvIntv1.Max.x)
                vcurvepairs0[1] = IwContinuityType.Discontinuous;
            if (m_crUVDomain2.Min.y >= crvIntv1.Min.y)
                vcurvepairs1[0] = IwContinuityType.Discontinuous;
            if (m_crUVDomain2.Max.y <= crvIntv1.Max.y)
                vcurvepairs1[1] = IwContinuityType.Discontinuous;
            if (!crvIntv1.IsContainedBy(m_crUVDomain2, 1e-10))
            {
                IwExtent2d? intv = crvIntv1.Intersect(m_crUVDomain2);
                if (!intv.HasValue)
                    return;
                crvIntv1 = intv.Value;
                if (IwMath.AreSame(crvIntv1.Max.x, crvIntv1.Min.x))
                    return;
                if (IwMath.AreSame(crvIntv1.Max.y, crvIntv1.Min.y))
                    return;
            }
            // For Minimize or None, a quick intersection attempt is made on the original surfaces
            // when the boxes touch, followed by a distance cull.
            if (m_eSolverOperation == IwSolverOperationType.Minimize || m_eSolverOperation == IwSolverOperationType.None)
            {
                IwPseudoBox pseudoBox = (surfaceCache0 as IwSurfaceCacheRef).GetNodePseudoBox(tree0Node);
                IwPseudoBox pseudoBox1 = pseudoBox.GetAbsoluteExpanded(m_d3dTolerance);
                IwPseudoBox pseudoBox2 = (surfaceCache1 as IwSurfaceCacheRef).GetNodePseudoBox(tree1Node);
                // The first box is grown by the 3D tolerance, so boxes that nearly touch still get
                // the intersection attempt.
                if (!pseudoBox1.AreDisjoint(pseudoBox2))
                {
                    IwVector2d param0 = crvIntv0.Mid;
                    IwVector2d param1 = crvIntv1.Mid;
                    bool localSolve;
                    IwSolution solution = new IwSolution();

                    IwSurface os0 = IwSurface.my_get_original_surface_ref(tree0NodeRef);
                    IwSurface os1 = IwSurface.my_get_original_surface_ref(tree1NodeRef);

                    // Starts from the two patch midpoints but searches the full natural UV domains
                    // of the original surfaces. A converged answer is tagged with both node
                    // indices.
                    os0.LocalSurfaceIntersect(
                        os0.NaturalUVDomain, os1, os1.NaturalUVDomain,
                        m_d3dTolerance, param0, param1, null, null, true, out localSolve,
                        ref solution
                    );
                    if (localSolve)
                    {
                        solution.m_apNodes[0] = tree0Node;
                        solution.m_apNodes[1] = tree1Node;
                        AddSortedSolutionWithSurfaceCacheCheck(solution, IwSortKeyType.ByValueWithParameter, tree0NodeRef, tree1NodeRef);
                    }
                }
                // Runs only when the squared best answer is below this very large bound.
                if (m_dBestAnswerSoFarSq < 1.7976931348623156E+306)
                {
                    pseudoBox = (surfaceCache0 as IwSurfaceCacheRef).GetNodePseudoBox(tree0Node);
                    // Each box grows by half of (best distance plus tolerance), so their combined
                    // growth is the full amount. With a squared best of 4 and a tolerance of 0.01,
                    // each box grows by 1.005. If the grown boxes are still apart, the node pair
                    // is skipped.
                    IwPseudoBox pseudoBox0 = pseudoBox.GetAbsoluteExpanded((IwMath.Sqrt(m_dBestAnswerSoFarSq) + m_d3dTolerance) / 2.0);
                    pseudoBox = (surfaceCache1 as IwSurfaceCacheRef).GetNodePseudoBox(tree1Node);
                    IwPseudoBox pseudoBox3 = pseudoBox.GetAbsoluteExpanded((IwMath.Sqrt(m_dBestAnswerSoFarSq) + m_d3dTolerance) / 2.0);
                    if (pseudoBox0.AreDisjoint(pseudoBox3))
                        return;
                }
            }
            // The boundary-limit flag is read from surface 0's cache and passed to both boundary
            // passes.
            bool bChange = surfaceCache0.ProcessBoundaryLimitsFlag;
            using (ObjectPool.CheckoutList<IwCurve>(4, out var objs))
            {
                using (ObjectPool.CheckoutList<IwContinuityPair>(4, out var conts))
                {
                    using (ObjectPool.CheckoutList<IwExtent1d>(4, out var limits))
                    {
                        using (ObjectPool.CheckoutList<IwSolution>(4, out var solutions))
                        {
                            // GetPatchBoundary fills three parallel lists: the boundary curves,
                            // their continuity, and their parameter limits. They are indexed
                            // together below.
                            surfaceCache0.GetPatchBoundary(tree0Node, ucurvepairs0, ucurvepairs1, objs, conts, limits);
                            for (int i = 0; i < objs.Count; i++)
                            {
                                var curve = objs[i];
                                var cont = conts[i];
                                var limit = limits[i];
                                using (ObjectPool.CheckoutList<IwSolution>(4, out var onSolns))
                                {
                                    // Solves each patch 0 boundary curve against patch 1 within
                                    // its clipped domain. Each answer starts with the curve
                                    // parameter, followed by patch 1's UV.
                                    IwSurface.SurfaceCurveLocalSolveRef(
                                        tree1NodeRef, patchRef1, crvIntv1, vcurvepairs0, vcurvepairs1, null,
                                        curve, limit, cont, m_d3dTolerance, m_cpOptVectors,
                                        m_eSolverOperation, false, bChange, m_dBestAnswerSoFarSq, onSolns
                                    );
                                    if (onSolns.Count == 0)
                                        continue;
                                    for (int k = 0; k < onSolns.Count; k++)
                                    {
                                        var solt = onSolns[k];
                                        // Records the source curve so the pass below can evaluate
                                        // the answer's point on it.
                                        solt.m_apObjects[0] = curve;
                                        onSolns[k] = solt;
                                        // my_contains drops answers repeated across boundary
                                        // curves, because List.Contains cannot compare IwSolution.
                                        if (!my_contains(solutions, solt))
                                            solutions.Add(solt);
                                    }
                                }
                            }

                            // Sorts by ascending value. The comparer never returns 0, so ties keep
                            // no stable order.
                            solutions.Sort((s1, s2) =>
                            {
                                return (s1.m_vStart.m_dSolutionValue >= s2.m_vStart.m_dSolutionValue) ? 1 : -1;
                            });

                            for (int j = 0; j < solutions.Count; j++)
                            {
                                var solt = solutions[j];
                                // Slot 0 still holds the curve parameter here. It is read before
                                // the slot shifts below overwrite it.
                                var pt = (solt.m_apObjects[0] as IwCurve).EvaluatePoint(solt.m_vStart[0]);
                                // Finds the point's UV on patch 0's boundary. Answers whose point
                                // cannot be placed there are skipped.
                                if (surfaceCache0.SolvePointOnPatchBoundary(tree0Node, pt, m_eSolverOperation, ucurvepairs0, ucurvepairs1, out var uv, out double dval))
                                {
                                    // Shifts [t, u1, v1] right so patch 0's UV can fill slots 0
                                    // and 1. The copies go from the highest slot down so no value
                                    // is lost.
                                    solt.m_vStart[3] = solt.m_vStart[2];
                                    solt.m_vStart[2] = solt.m_vStart[1];
                                    solt.m_vStart[1] = uv[1];
                                    solt.m_vStart[0] = uv[0];

                                    // The value is recomputed as the 3D distance between the two
                                    // original-surface points at the new UVs.
                                    solt.m_vStart.m_dSolutionValue = surface0.EvaluatePoint(new IwVector2d(solt.m_vStart[0], solt.m_vStart[1])).DistanceBetween(
                                        surface1.EvaluatePoint(new IwVector2d(solt.m_vStart[2], solt.m_vStart[3]))
                                    );
                                    solt.m_lNumVariables = 4;
                                    // Stops at the first candidate that is either accepted or
                                    // beaten by the current best. Since the list is sorted, later
                                    // candidates are no better. Duplicates and trimmed-away points
                                    // return false, so the loop moves on.
                                    if (
                                        AddSortedSolutionWithSurfaceCacheCheck(
                                            solt, IwSortKeyType.ByValueWithParameter, tree0NodeRef, tree1NodeRef
                                    ))
                                        break;
                                }
                            }
                            // The pooled lists are reused for the mirror pass, so they are emptied
                            // first.
                            objs.Clear();
                                conts.Clear();
                                limits.Clear();
                                solutions.Clear();
                                // Mirror pass: patch 1's boundary curves are solved against patch
                                // 0. Answers start as [t, u0, v0].
                                surfaceCache1.GetPatchBoundary(tree1Node, vcurvepairs0, vcurvepairs1, objs, conts, limits);
                                for (int i1 = 0; i1 < objs.Count; i1++)
                                {
                                    var curve = objs[i1];
                                    var cont = conts[i1];
                                    var limit = limits[i1];
                                    using (ObjectPool.CheckoutList<IwSolution>(4, out var onSolns))
                                    {
                                        IwSurface.SurfaceCurveLocalSolveRef(
                                        tree0NodeRef, patchRef0, crvIntv0, ucurvepairs0, ucurvepairs1, null,
                                        curve, limit, cont, m_d3dTolerance, m_cpOptVectors,
                                        m_eSolverOperation, false, bChange, m_dBestAnswerSoFarSq, onSolns
                                    );
                                        if (onSolns.Count == 0)
                                            continue;
                                        for (int k = 0; k < onSolns.Count; k++)
                                        {
                                            var solt = onSolns[k];
                                            solt.m_apObjects[0] = curve;
                                            onSolns[k] = solt;
                                            if (!my_contains(solutions, solt))
                                                solutions.Add(solt);
                                        }
                                    }
                                }

                                solutions.Sort((s1, s2) =>
                                {
                                    return (s1.m_vStart.m_dSolutionValue >= s2.m_vStart.m_dSolutionValue) ? 1 : -1;
                                });


                                for (int j1 = 0; j1 < solutions.Count; j1++)
                                {
                                    var solt = solutions[j1];
                                    var pt = (solt.m_apObjects[0] as IwCurve).EvaluatePoint(solt.m_vStart[0]);
                                    if (surfaceCache1.SolvePointOnPatchBoundary(tree1Node, pt, m_eSolverOperation, vcurvepairs0, vcurvepairs1, out var uv, out double dval))
                                    {
                                        // Shifts left, reading t from slot 0 first, so patch 0's
                                        // UV lands in slots 0 and 1 and patch 1's boundary UV
                                        // fills slots 2 and 3.
                                        solt.m_vStart[0] = solt.m_vStart[1];
                                        solt.m_vStart[1] = solt.m_vStart[2];
                                        solt.m_vStart[2] = uv[0];
                                        solt.m_vStart[3] = uv[1];
                                        solt.m_vStart.m_dSolutionValue = surface0.EvaluatePoint(new IwVector2d(solt.m_vStart[0], solt.m_vStart[1])).DistanceBetween(
                                            surface1.EvaluatePoint(new IwVector2d(solt.m_vStart[2], solt.m_vStart[3]))
                                        );
                                        solt.m_lNumVariables = 4;
                                        // Same stopping rule as the first boundary pass.
                                        if (
                                            AddSortedSolutionWithSurfaceCacheCheck(
                                                solt, IwSortKeyType.ByValueWithParameter, tree0NodeRef, tree1NodeRef
                                            )
                                        )
                                            break;
                                    }
                                }

                            // For SignedDirectedMinimize3D, the interior solve is skipped when the
                            // tolerance-grown boxes are disjoint along the first optimization
                            // vector.
                            if (m_eSolverOperation == IwSolverOperationType.SignedDirectedMinimize3D)
                            {
                                IwPseudoBox pseudoBox = (surfaceCache0 as IwSurfaceCacheRef).GetNodePseudoBox(tree0Node);
                                IwPseudoBox pseudoBox0 = pseudoBox.GetAbsoluteExpanded(m_d3dTolerance);
                                pseudoBox = (surfaceCache1 as IwSurfaceCacheRef).GetNodePseudoBox(tree1Node);
                                if (pseudoBox0.AreDisjoint(pseudoBox, m_cpOptVectors[0]))
                                    return;
                            }
                            // The interior solve works on the patch surfaces within the clipped
                            // domains, starting from their midpoints.
                            IwVector2d param0 = crvIntv0.Mid;
                            IwVector2d param1 = crvIntv1.Mid;
                            bool localSolve = false;
                            IwSolution solution = new IwSolution();
                            // Passing null for the tolerance makes LocalSurfaceSolve run without
                            // one.
                            crv0.LocalSurfaceSolve(
                                crvIntv0, crv1, crvIntv1, m_eSolverOperation,
                                null /* no tolerance */, m_cpOptVectors, param0, param1, out localSolve,
                                ref solution
                            );
                            // Converged answers are checked again with
                            // PassSurfaceSurfaceConvergenceTest, except for
                            // SignedDirectedMinimize3D, and rejected if the test fails.
                            if (localSolve && m_eSolverOperation != IwSolverOperationType.SignedDirectedMinimize3D)
                            {
                                var uv0 = new IwVector2d(solution.m_vStart[0], solution.m_vStart[1]);
                                var uv1 = new IwVector2d(solution.m_vStart[2], solution.m_vStart[3]);
                                if (!PassSurfaceSurfaceConvergenceTest(crv0, uv0, crv1, uv1))
                                {
                                    localSolve = false;
                                }
                            }
                            if (!localSolve)
                                return;
                            solution.m_lNumVariables = 4;
                            solution.m_apNodes[0] = tree0Node;
                            solution.m_apNodes[1] = tree1Node;
                            // Minimize and Maximize are keyed by value with parameter. All other
                            // operations are keyed by the first two parameters.
                            if (
                                m_eSolverOperation == IwSolverOperationType.Minimize
                                ||
                                m_eSolverOperation == IwSolverOperationType.Maximize
                            )
                                AddSortedSolutionWithSurfaceCacheCheck(solution, IwSortKeyType.ByValueWithParameter, tree0NodeRef, tree1NodeRef);
                            else
                                AddSortedSolutionWithSurfaceCacheCheck(solution, IwSortKeyType.ByFirstTwoParameters, tree0NodeRef, tree1NodeRef);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Whether the list holds a solution equal to this one (type, objects and variables);
        /// IwSolution's inline arrays have no built-in Equals, so List.Contains throws on it.
        /// </summary>
        private static bool my_contains(System.Collections.Generic.List<IwSolution> solutions, IwSolution solution) =>
            solutions.Exists(s => s.m_eSolutionType == solution.m_eSolutionType && s.m_lNumVariables == solution.m_lNumVariables &&
                s.m_apObjects[0] == solution.m_apObjects[0] && s.m_apObjects[1] == solution.m_apObjects[1] &&
                Enumerable.Range(0, solution.m_lNumVariables).All(i => s.m_vStart[i] == solution.m_vStart[i] && s.m_vEnd[i] == solution.m_vEnd[i]));

        /// <summary>
        /// Offers a candidate to the sorted list and returns true when it was added or when the
        /// current best beats it. It returns false for a duplicate or for a point outside a trimmed
        /// face. The boundary loops rely on this to decide when to stop.
        /// </summary>
        private bool AddSortedSolutionWithSurfaceCacheCheck(
            IwSolution solution,
            IwSortKeyType keyType,
            IwTreeNodeRef<int> surfaceNode1,
            IwTreeNodeRef<int> surfaceNode2
        )
        {
            // The first stored entry is taken as the current best.
            var firstSoln = m_pSolutions.FirstOrDefault();
            if (m_pSolutions.Count() > 0)
            {
                // The candidate is refused without being stored if the best is strictly lower, or
                // strictly higher for Maximize. For Minimize with a best of 2.0, a candidate of
                // 3.0 returns true here.
                if ((m_eSolverOperation != IwSolverOperationType.Maximize &&
                    (firstSoln.m_vStart.m_dSolutionValue).Less(solution.m_vStart.m_dSolutionValue)) ||
                    (m_eSolverOperation == IwSolverOperationType.Maximize &&
                    (firstSoln.m_vStart.m_dSolutionValue).Greater(solution.m_vStart.m_dSolutionValue)))
                    return true;
            }
            // Trim checks apply only to sides owned by trimmed-surface caches. An untrimmed side
            // counts as valid.
            IwTrimSrfCacheRef surfTree1 = surfaceNode1.m_pTree.OwningTree as IwTrimSrfCacheRef;
            IwTrimSrfCacheRef surfTree2 = surfaceNode2.m_pTree.OwningTree as IwTrimSrfCacheRef;
            // With no trimmed side, the candidate is added without the duplicate check.
            if (surfTree1 == null && surfTree2 == null)
            {
                AddSortedSolution(solution, keyType);
                return true;
            }
            // A duplicate of a stored answer returns false, so the caller's loop tries the next
            // candidate.
            if (my_contains(m_pSolutions, solution))
                return false;
            bool surf1AnsValid = true;
            if (surfTree1 != null)
            {
                // The node's data field is used as its index into the trimmed cache.
                int index = surfaceNode1.m_pData;
                IwNodeClassType ickind = surfTree1.GetAuxNodeClass(index);
                IwVector2d param = new IwVector2d(solution.m_vStart[0], solution.m_vStart[1]);
                // An Inside node accepts a point within its patch domain, with a tolerance of
                // 1e-10. A point outside that domain is checked against the cache instead.
                if (ickind == IwNodeClassType.Inside)
                {
                    IwExtent2d iruv = surfTree1.GetNodePatch(index).GetUVDomain(index, surfTree1);
                    if (!iruv.ContainsPoint2d(param, 1e-10))
                    {
                        // An answer can leave its node's patch, so the point is tested against the
                        // whole trimmed surface.
                        surf1AnsValid = IwSurface.IsPointValidBySurfaceCacheRef(surfaceNode1, param);

                    }
                }
                else if (ickind == IwNodeClassType.OnBoundary)
                {
                    surf1AnsValid = IwSurface.IsPointValidBySurfaceCacheRef(surfaceNode1, param);
                }
                else
                {
                    // Nodes classed as neither Inside nor OnBoundary reject the point.
                    surf1AnsValid = false;
                }
            }
            bool surf2AnsValid = true;
            // The second surface is checked only when the first passed, using UV slots 2 and 3.
            if (surf1AnsValid && surfTree2 != null)
            {
                int index = surfaceNode2.m_pData;
                IwNodeClassType ickind = surfTree2.GetAuxNodeClass(index);
                IwVector2d param = new IwVector2d(solution.m_vStart[2], solution.m_vStart[3]);
                if (ickind == IwNodeClassType.Inside)
                {
                    if (!(surfTree2.GetNodePatch(index).GetUVDomain(index, surfTree2)).ContainsPoint2d(param, 1e-10))
                    {
                        surf2AnsValid = IwSurface.IsPointValidBySurfaceCacheRef(surfaceNode2, param);

                    }
                }
                else if (ickind == IwNodeClassType.OnBoundary)
                {
                    surf2AnsValid = IwSurface.IsPointValidBySurfaceCacheRef(surfaceNode2, param);
                }
                else
                {
                    surf2AnsValid = false;
                }
            }
            // The candidate is stored only when both sides accept it, and the return value reports
            // the same result.
            if (surf1AnsValid && surf2AnsValid)
            {
                AddSortedSolution(solution, keyType);
            }
            return surf1AnsValid && surf2AnsValid;
        }
    }
}
