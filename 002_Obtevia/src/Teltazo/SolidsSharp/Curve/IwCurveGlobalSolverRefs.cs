/*
 * Four global solvers that search the span trees of IwCurveCacheRef: point to curve, curve to
 * curve, projected curve intersection, and a curve property. Each is one thread-static instance
 * set up by its static Init, which fills the trees, their count, the number of variables and the
 * parameter limits. Every solver overrides BranchMayContainAnswers to prune nodes by their clipped
 * intervals and boxes, picks the child or tree to subdivide next, and runs local solves on a
 * node's clipped interval whose results go through AddSortedSolution. IwCurveSolverUtils clips
 * node intervals to the limits and finds the continuity at span ends.
 */
using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Performance;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Curve
{
    /// <summary>
    /// Shared pieces of the global solvers that walk curve cache trees (IwCurveCacheRef): the span
    /// interval of a node, box distances and the choice of the tree to subdivide.
    /// </summary>
    internal static class IwCurveSolverUtils
    {
        /// <summary>
        /// The tree's owner downcast to the curve cache; every caller here reads intervals, spans
        /// or the curve from it.
        /// </summary>
        internal static IwCurveCacheRef Cache(IwTreeRef<int> tree) => tree.OwningTree as IwCurveCacheRef;

        /// <summary>The node's parameter interval clipped to the limit; null when they are apart.</summary>
        internal static IwExtent1d? NodeInterval(IwTreeRef<int> tree, int node, in IwExtent1d limit)
        {
            IwExtent1d ivl = Cache(tree).GetNodeIvl(node);
            // Intersects the node interval with the limit. A gap up to 1e-12*(1+|hi|) still counts
            // as touching, and Math.Min then makes a zero-length interval at hi. Example: node
            // [1,2] against limit [2.0000000000001,3] gives [2,2].
            double lo = Math.Max(ivl.Min, limit.Min), hi = Math.Min(ivl.Max, limit.Max);
            if (lo > hi + 1e-12 * (1.0 + Math.Abs(hi)))
                return null;
            return new IwExtent1d(Math.Min(lo, hi), hi);
        }

        /// <summary>
        /// Squared distance from the point to the farthest corner, taking the farther face on each
        /// axis. Example: box x range [0,1] and point x = 3 add 9.
        /// </summary>
        internal static double MaxDistanceSquared(in IwExtent3d box, in IwVector3d point)
        {
            double sum = 0.0;
            for (int i = 0; i < 3; i++)
            {
                double d = Math.Max(Math.Abs(point[i] - box.Min[i]), Math.Abs(point[i] - box.Max[i]));
                sum += d * d;
            }
            return sum;
        }

        /// <summary>
        /// The continuities at the ends of a span, clipped to the limit: an end cut by the limit
        /// is a real end of the solve.
        /// </summary>
        internal static IwContinuityPair SpanContinuities(IwTreeRef<int> tree, int node, in IwExtent1d clipped)
        {
            var pair = new IwContinuityPair();
            IwCurveCacheRef cache = Cache(tree);
            // Only a leaf with an index below the span count is a real span with stored end
            // continuities; interior nodes count as Discontinuous at both ends.
            if (tree.GetChild1OfNode(node) == -1 && node < cache.GetSpanCount())
            {
                IwSpanRef span = cache.GetSpanRef(node);
                pair[0] = span.m_aeConts0;
                pair[1] = span.m_aeConts1;
            }
            else
            {
                pair[0] = IwContinuityType.Discontinuous;
                pair[1] = IwContinuityType.Discontinuous;
            }
            IwExtent1d ivl = cache.GetNodeIvl(node);
            // An end cut off by the limit becomes Discontinuous, so the local solves treat it as
            // an end point to test.
            if (clipped.Min > ivl.Min)
                pair[0] = IwContinuityType.Discontinuous;
            if (clipped.Max < ivl.Max)
                pair[1] = IwContinuityType.Discontinuous;
            return pair;
        }

        /// <summary>
        /// Subdivides the tree (of the first two) whose node has the bigger box, among those
        /// that are not leaves.
        /// </summary>
        internal static void BestNode(IwTreeRef<int>[] trees, int node0, int node1, out int tree, out bool reverse)
        {
            // reverse is always false here. A leaf in tree 0 sends the subdivision to tree 1, even
            // when node1 is a leaf as well.
            reverse = false;
            bool leaf0 = trees[0].GetChild1OfNode(node0) == -1;
            bool leaf1 = trees[1].GetChild1OfNode(node1) == -1;
            if (leaf0)
            {
                tree = 1;
                return;
            }
            if (leaf1)
            {
                tree = 0;
                return;
            }
            // Box sizes are compared by squared diagonal; a tie goes to tree 0.
            double size0 = trees[0].GetNodeBBox(node0).DiagonalVector.LengthSquared();
            double size1 = trees[1].GetNodeBBox(node1).DiagonalVector.LengthSquared();
            tree = size0 >= size1 ? 0 : 1;
        }
    }

    /// <summary>
    /// Global solver between a point and a curve (one curve cache tree, one variable): prunes
    /// spans by their boxes and solves the remaining spans locally. Shared instance: Init, then
    /// SolveIt.
    /// </summary>
    public class IwCPGlobalSolverRef : IwGlobalSolverRef
    {
        /// <summary>
        /// One instance per thread: Init and the solve that follows must run on the same thread,
        /// and each Init overwrites the state of the previous solve.
        /// </summary>
        [ThreadStatic]
        private static IwCPGlobalSolverRef s_instance;

        /// <summary>
        /// Parameter limit of the solve; nodes outside it are pruned and local solves are clipped
        /// to it.
        /// </summary>
        private IwExtent1d m_crInterval;

        public static IwCPGlobalSolverRef Instance => s_instance ??= new IwCPGlobalSolverRef();

        private IwCPGlobalSolverRef()
        {
        }

        /// <summary>Sets the point, the curve tree and the parameter limits of the next solve.</summary>
        public static void Init(IwVector3d point, IwTreeRef<int> curveTree, IwExtent1d interval)
        {
            IwCPGlobalSolverRef s = Instance;
            // The tolerance and operation are not set here; AtDistance is reset to 0 and the
            // projected flag to false.
            s.m_vSolverPoint = point;
            s.m_apTrees[0] = curveTree;
            s.m_apTrees[1] = null;
            s.m_apTrees[2] = null;
            s.m_lNumTrees = 1;
            s.m_lNumVariables = 1;
            s.m_crInterval = interval;
            s.m_bProjectedOperation = false;
            s.m_dAtDistance = 0.0;
            s.m_dAtDistanceSq = 0.0;
        }

        public override bool BranchMayContainAnswers(int node)
        {
            IwTreeRef<int> tree = m_apTrees[0];
            if (IwCurveSolverUtils.NodeInterval(tree, node, m_crInterval) == null)
                return false;
            IwExtent3d box = tree.GetNodeBBox(node);
            double tol = m_d3dTolerance;
            switch (m_eSolverOperation)
            {
                // An intersection needs the box within the tolerance of the point.
                case IwSolverOperationType.Intersect:
                    return box.MinimumDistanceSquared(m_vSolverPoint) <= tol * tol;
                case IwSolverOperationType.Minimize:
                case IwSolverOperationType.FindSomething:
                {
                    double min = Math.Sqrt(box.MinimumDistanceSquared(m_vSolverPoint));
                    // Until a first answer exists the best value is still near the double maximum
                    // and every box is kept. After that a box stays only if it may come within the
                    // tolerance of the best distance. Example: best squared 4 and tolerance 0.1
                    // keep a box 2.05 away and prune one 2.2 away.
                    return m_dBestAnswerSoFarSq >= 1.7976931348623158e+307 || min <= Math.Sqrt(Math.Abs(m_dBestAnswerSoFarSq)) + tol;
                }
                case IwSolverOperationType.Maximize:
                {
                    double max = Math.Sqrt(IwCurveSolverUtils.MaxDistanceSquared(box, m_vSolverPoint));
                    // For a maximum, the box's farthest corner plus the tolerance must still reach
                    // the best distance found so far.
                    return max + tol >= Math.Sqrt(Math.Abs(m_dBestAnswerSoFarSq));
                }
                case IwSolverOperationType.AtGivenDistance:
                {
                    double min = Math.Sqrt(box.MinimumDistanceSquared(m_vSolverPoint));
                    double max = Math.Sqrt(IwCurveSolverUtils.MaxDistanceSquared(box, m_vSolverPoint));
                    // The given distance must lie between the box's nearest and farthest distance,
                    // widened by the tolerance.
                    return m_dAtDistance >= min - tol && m_dAtDistance <= max + tol;
                }
                default:
                    return true;
            }
        }

        internal override void FindBestSubdivisionNode(int node, out bool rbReverse)
        {
            // The child whose box is nearer the point is searched first.
            IwTreeRef<int> tree = m_apTrees[0];
            int c1 = tree.GetChild1OfNode(node), c2 = tree.GetChild2OfNode(node);
            double d1 = tree.GetNodeBBox(c1).MinimumDistanceSquared(m_vSolverPoint);
            double d2 = tree.GetNodeBBox(c2).MinimumDistanceSquared(m_vSolverPoint);
            // Ties keep rbReverse false. For Maximize the child whose box is farther from the
            // point comes first.
            rbReverse = m_eSolverOperation == IwSolverOperationType.Maximize ? d1 < d2 : d2 < d1;
        }

        public override void LocalSolveTree(int node, out bool rbNeedsMoreSubdivision)
        {
            rbNeedsMoreSubdivision = false;
            IwTreeRef<int> tree = m_apTrees[0];
            IwExtent1d? clipped = IwCurveSolverUtils.NodeInterval(tree, node, m_crInterval);
            if (!clipped.HasValue)
                return;
            IwExtent1d ivl = clipped.Value;
            IwCurve curve = IwCurveSolverUtils.Cache(tree).GetCurve();
            // FindSomething is solved locally as Intersect, so any hit within the tolerance
            // counts.
            IwSolverOperationType op = m_eSolverOperation == IwSolverOperationType.FindSomething
                ? IwSolverOperationType.Intersect : m_eSolverOperation;
            IwContinuityPair conts = IwCurveSolverUtils.SpanContinuities(tree, node, ivl);

            var candidates = new List<IwSolution>(3);
            IwSolution solution = default;
            // Only an intersection accepts by the tolerance; the extremal solves converge on their own
            // (a caller's 'any distance' tolerance, DoubleMax, would stop them at the guess).
            double localTol = op == IwSolverOperationType.Intersect ? Math.Max(m_d3dTolerance, 1e-12) : Math.Max(Math.Min(m_d3dTolerance, 1e-6), 1e-12);
            // Three starting guesses at 50%, 10% and 90% of the clipped interval; every guess that
            // converges adds its solution.
            foreach (double guess in new[] { ivl.Evaluate(0.5), ivl.Evaluate(0.1), ivl.Evaluate(0.9) })
            {
                curve.LocalPointSolve(ivl, op, m_vSolverPoint, localTol, m_dAtDistance, m_cpOptVectors,
                    guess, out bool found, ref solution);
                if (found)
                    candidates.Add(solution);
            }

            // The span's ends are answers of minimizations and maximizations where the curve
            // has a corner or its limit ends.
            if (op != IwSolverOperationType.AtGivenDistance && op != IwSolverOperationType.Normalize)
            {
                for (int e = 0; e < 2; e++)
                {
                    // Ends joined to their neighbour with more than C0 continuity are skipped;
                    // corners, curve ends and ends cut by the limit are tested.
                    if (conts[e] > IwContinuityType.MathContinuity0)
                        continue;
                    double t = e == 0 ? ivl.Min : ivl.Max;
                    curve.EvaluatePoint(t, out IwVector3d p);
                    double distance = p.DistanceBetween(m_vSolverPoint);
                    // For intersections an end point counts only if it lies within the tolerance
                    // of the point.
                    if (op == IwSolverOperationType.Intersect && distance > m_d3dTolerance)
                        continue;
                    IwSolution end = default;
                    end.m_eSolutionType = IwSolutionType.SingleValue;
                    end.m_lNumVariables = 1;
                    end.m_lNumObjects = 1;
                    end.m_apObjects[0] = curve;
                    end.m_vStart[0] = t;
                    // The solution value of an end point is its distance to the point, matching
                    // the sort key used below.
                    end.m_vStart.m_dSolutionValue = distance;
                    candidates.Add(end);
                }
            }

            foreach (IwSolution candidate in candidates)
                AddSortedSolution(candidate, IwSortKeyType.BySolutionValue);
        }
    }

    /// <summary>
    /// Global solver between two curves (two curve cache trees, two variables): prunes span pairs
    /// by their boxes and solves the remaining pairs locally. Shared instance: Init, then SolveIt.
    /// </summary>
    public class IwCCGlobalSolverRef : IwGlobalSolverRef
    {
        [ThreadStatic]
        private static IwCCGlobalSolverRef s_instance;

        /// <summary>
        /// Parameter limits of the first and second curve.
        /// </summary>
        protected IwExtent1d m_crInterval;
        protected IwExtent1d m_crOtherInterval;

        public static IwCCGlobalSolverRef Instance => s_instance ??= new IwCCGlobalSolverRef();

        /// <summary>
        /// Protected so that IwCCIGlobalSolverRef can derive from it and reuse my_init.
        /// </summary>
        protected IwCCGlobalSolverRef()
        {
        }

        /// <summary>Sets the two curve trees and their parameter limits for the next solve.</summary>
        public static void Init(IwTreeRef<int> tree, IwTreeRef<int> otherTree, IwExtent1d interval, IwExtent1d otherInterval)
        {
            Instance.my_init(tree, otherTree, interval, otherInterval);
        }

        protected void my_init(IwTreeRef<int> tree, IwTreeRef<int> otherTree, IwExtent1d interval, IwExtent1d otherInterval)
        {
            m_apTrees[0] = tree;
            m_apTrees[1] = otherTree;
            m_apTrees[2] = null;
            m_lNumTrees = 2;
            m_lNumVariables = 2;
            m_crInterval = interval;
            m_crOtherInterval = otherInterval;
            m_bProjectedOperation = false;
            m_dAtDistance = 0.0;
            m_dAtDistanceSq = 0.0;
        }

        public override bool BranchMayContainAnswers(int tree0Node, int tree1Node, int tree2Node)
        {
            // A pair is pruned as soon as either node lies outside its own limit.
            if (IwCurveSolverUtils.NodeInterval(m_apTrees[0], tree0Node, m_crInterval) == null ||
                IwCurveSolverUtils.NodeInterval(m_apTrees[1], tree1Node, m_crOtherInterval) == null)
                return false;
            IwExtent3d box0 = m_apTrees[0].GetNodeBBox(tree0Node);
            IwExtent3d box1 = m_apTrees[1].GetNodeBBox(tree1Node);
            double tol = m_d3dTolerance;
            switch (m_eSolverOperation)
            {
                case IwSolverOperationType.Intersect:
                    // For an intersection the two boxes must come within the tolerance of each
                    // other.
                    return !box0.AreDisjoint(box1, tol);
                case IwSolverOperationType.Minimize:
                {
                    double min = box0.MinimumDistance(box1);
                    // As in the point solver: every pair is kept until a first answer exists, then
                    // only pairs that may come within the tolerance of it.
                    return m_dBestAnswerSoFarSq >= 1.7976931348623158e+307 || min <= Math.Sqrt(Math.Abs(m_dBestAnswerSoFarSq)) + tol;
                }
                case IwSolverOperationType.Maximize:
                    return box0.MaximumDistance(box1) + tol >= Math.Sqrt(Math.Abs(m_dBestAnswerSoFarSq));
                case IwSolverOperationType.AtGivenDistance:
                case IwSolverOperationType.FilletSolve:
                    // FilletSolve is pruned like AtGivenDistance: the given distance must lie
                    // between the boxes' nearest and farthest distance, give or take the
                    // tolerance.
                    return m_dAtDistance >= box0.MinimumDistance(box1) - tol && m_dAtDistance <= box0.MaximumDistance(box1) + tol;
                default:
                    return true;
            }
        }

        internal override void FindBestSubdivisionNode(int tree0Node, int tree1Node, int tree2Node, out int rlBestSubdivisionTree, out bool rbReverse)
        {
            IwCurveSolverUtils.BestNode(m_apTrees, tree0Node, tree1Node, out rlBestSubdivisionTree, out rbReverse);
        }

        public override void LocalSolve(int tree0Node, int tree1Node, int tree2Node, out bool rbNeedsMoreSubdivision)
        {
            rbNeedsMoreSubdivision = false;
            IwExtent1d? c0 = IwCurveSolverUtils.NodeInterval(m_apTrees[0], tree0Node, m_crInterval);
            IwExtent1d? c1 = IwCurveSolverUtils.NodeInterval(m_apTrees[1], tree1Node, m_crOtherInterval);
            // A pair with either node outside its limit gives no answers and asks for no more
            // subdivision.
            if (!c0.HasValue || !c1.HasValue)
                return;
            IwCurve curve0 = IwCurveSolverUtils.Cache(m_apTrees[0]).GetCurve();
            IwCurve curve1 = IwCurveSolverUtils.Cache(m_apTrees[1]).GetCurve();
            IwContinuityPair conts0 = IwCurveSolverUtils.SpanContinuities(m_apTrees[0], tree0Node, c0.Value);
            IwContinuityPair conts1 = IwCurveSolverUtils.SpanContinuities(m_apTrees[1], tree1Node, c1.Value);
            var found = new List<IwSolution>(6);
            // my_solve_pair is virtual so the projected intersection solver can replace the pair
            // solve while reusing this clipping.
            my_solve_pair(curve0, c0.Value, conts0, curve1, c1.Value, conts1, found);
            foreach (IwSolution s in found)
                AddSortedSolution(s, IwSortKeyType.BySolutionValue);
        }

        /// <summary>
        /// The answers for one pair of spans: extrema of the distance (ends included where the
        /// spans end), kept within the tolerance for intersections; points at the given distance
        /// for AtGivenDistance and FilletSolve.
        /// </summary>
        protected virtual void my_solve_pair(IwCurve curve0, IwExtent1d ivl0, IwContinuityPair conts0,
            IwCurve curve1, IwExtent1d ivl1, IwContinuityPair conts1, List<IwSolution> found)
        {
            IwSolverOperationType op = m_eSolverOperation;
            // For a given distance, up to five points of the first span (at 0, 1/4, 1/2, 3/4 and
            // 1) are tried in turn; the first that the second curve can reach at that distance
            // gives the only answer of the pair.
            if (op == IwSolverOperationType.AtGivenDistance || op == IwSolverOperationType.FilletSolve)
            {
                // Points of the first span, each dropped at the given distance onto the second.
                IwSolution sol = default;
                for (int i = 0; i <= 4; i++)
                {
                    double s = ivl0.Evaluate(i / 4.0);
                    curve0.EvaluatePoint(s, out IwVector3d p);
                    curve1.LocalPointSolve(ivl1, IwSolverOperationType.AtGivenDistance, p, m_d3dTolerance, m_dAtDistance, null,
                        ivl1.Evaluate(0.5), out bool ok, ref sol);
                    if (!ok)
                        continue;
                    IwSolution pair = sol;
                    pair.m_lNumVariables = 2;
                    pair.m_lNumObjects = 2;
                    pair.m_apObjects[0] = curve0;
                    pair.m_apObjects[1] = curve1;
                    // Index 1 takes the second curve's parameter, read from sol before index 0 is
                    // replaced with the first curve's parameter s.
                    pair.m_vStart[1] = sol.m_vStart[0];
                    pair.m_vStart[0] = s;
                    found.Add(pair);
                    return;
                }
                return;
            }

            // Every operation except Maximize is solved as a minimization; intersections then keep
            // only results within the tolerance.
            IwSolverOperationType extremum = op == IwSolverOperationType.Maximize ? IwSolverOperationType.Maximize : IwSolverOperationType.Minimize;
            var local = new List<IwSolution>(5);
            IwSurface.my_cc_local_solve(curve0, ivl0, conts0, curve1, ivl1, conts1, extremum, m_d3dTolerance, local);
            foreach (IwSolution s in local)
            {
                if (op == IwSolverOperationType.Intersect && s.m_vStart.m_dSolutionValue > m_d3dTolerance)
                    continue;
                IwSolution pair = s;
                pair.m_eSolutionType = IwSolutionType.SingleValue;
                pair.m_lNumVariables = 2;
                pair.m_lNumObjects = 2;
                pair.m_apObjects[0] = curve0;
                pair.m_apObjects[1] = curve1;
                found.Add(pair);
            }
        }
    }

    /// <summary>
    /// Global solver for the intersections of two curves projected along a direction
    /// (ProjectedIntersect, cpOptVectors[0]): span pairs whose boxes overlap in the projection
    /// are solved by Newton iteration on the projected difference. Shared instance: Init, then
    /// SolveIt.
    /// </summary>
    public class IwCCIGlobalSolverRef : IwCCGlobalSolverRef
    {
        /// <summary>
        /// A separate thread-static instance from the base solver's own.
        /// </summary>
        [ThreadStatic]
        private static IwCCIGlobalSolverRef s_instance;

        private bool m_bFindCoincidence;

        /// <summary>
        /// new hides the base Instance, so IwCCIGlobalSolverRef.Instance and IwCCIGlobalSolverRef's
        /// Instance are different objects with their own state.
        /// </summary>
        public static new IwCCIGlobalSolverRef Instance => s_instance ??= new IwCCIGlobalSolverRef();

        private IwCCIGlobalSolverRef()
        {
        }

        /// <summary>
        /// Sets the two curve trees and their parameter limits for the next solve;
        /// bFindCoincidence also reports overlaps of the projections as ranges.
        /// </summary>
        public static void Init(IwTreeRef<int> tree, IwTreeRef<int> otherTree, IwExtent1d interval, IwExtent1d otherInterval, bool bFindCoincidence)
        {
            IwCCIGlobalSolverRef s = Instance;
            s.my_init(tree, otherTree, interval, otherInterval);
            s.m_bFindCoincidence = bFindCoincidence;
        }

        private IwVector3d my_direction()
        {
            // The first optional vector is the projection direction, UnitZ when none is given.
            IwVector3d d = m_cpOptVectors != null && m_cpOptVectors.Length > 0 ? m_cpOptVectors[0] : IwVector3d.UnitZ;
            d.Unitize();
            return d;
        }

        public override bool BranchMayContainAnswers(int tree0Node, int tree1Node, int tree2Node)
        {
            if (IwCurveSolverUtils.NodeInterval(m_apTrees[0], tree0Node, m_crInterval) == null ||
                IwCurveSolverUtils.NodeInterval(m_apTrees[1], tree1Node, m_crOtherInterval) == null)
                return false;
            // The boxes overlap in the projection when their projections on the two directions
            // across the projection direction overlap.
            IwVector3d dir = my_direction();
            // a and b are the two unit directions orthogonal to the projection direction, used
            // below as the axes of the projected plane.
            dir.MakeUnitOrthoVectors(null, out _, out IwVector3d a, out IwVector3d b);
            IwExtent3d box0 = m_apTrees[0].GetNodeBBox(tree0Node);
            IwExtent3d box1 = m_apTrees[1].GetNodeBBox(tree1Node);
            // Boxes are pruned when their ranges on either cross axis are apart by more than the
            // tolerance. Example: ranges [0,1] and [1.5,2] with tolerance 0.1 prune the pair.
            foreach (IwVector3d axis in new[] { a, b })
            {
                my_project(box0, axis, out double min0, out double max0);
                my_project(box1, axis, out double min1, out double max1);
                if (min0 > max1 + m_d3dTolerance || min1 > max0 + m_d3dTolerance)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// The range of the eight box corners dotted with the axis is the box's extent along that
        /// axis.
        /// </summary>
        private static void my_project(in IwExtent3d box, in IwVector3d axis, out double min, out double max)
        {
            min = double.MaxValue;
            max = double.MinValue;
            foreach (IwVector3d corner in box.GetCorners())
            {
                double v = corner.Dot(axis);
                min = Math.Min(min, v);
                max = Math.Max(max, v);
            }
        }

        protected override void my_solve_pair(IwCurve curve0, IwExtent1d ivl0, IwContinuityPair conts0,
            IwCurve curve1, IwExtent1d ivl1, IwContinuityPair conts1, List<IwSolution> found)
        {
            IwVector3d dir = my_direction();
            dir.MakeUnitOrthoVectors(null, out _, out IwVector3d ax, out IwVector3d ay);
            Span<IwVector3d> d0 = stackalloc IwVector3d[2];
            Span<IwVector3d> d1 = stackalloc IwVector3d[2];
            // Newton iteration on F(s,t) = ((C0(s)-C1(t))·ax, (C0(s)-C1(t))·ay), starting at the
            // midpoints of both spans and running for up to 50 steps.
            double s = ivl0.Evaluate(0.5), t = ivl1.Evaluate(0.5);
            bool converged = false;
            for (int iter = 0; iter < 50; iter++)
            {
                // d0[0] and d1[0] receive the points, d0[1] and d1[1] the first derivatives.
                curve0.Evaluate(s, 1, true, d0);
                curve1.Evaluate(t, 1, true, d1);
                IwVector3d r = d0[0] - d1[0];
                double fx = r.Dot(ax), fy = r.Dot(ay);
                // Converged when the projected gap is at most 1e-12 relative to the size of the
                // first point.
                if (Math.Sqrt(fx * fx + fy * fy) <= 1e-12 * (1.0 + d0[0].MaxDimension))
                {
                    converged = true;
                    break;
                }
                // J = [d0'.ax, -d1'.ax; d0'.ay, -d1'.ay]
                double j11 = d0[1].Dot(ax), j12 = -d1[1].Dot(ax), j21 = d0[1].Dot(ay), j22 = -d1[1].Dot(ay);
                double det = j11 * j22 - j12 * j21;
                // A near-singular Jacobian, as for curves parallel in the projection, ends the
                // iteration without an answer.
                if (Math.Abs(det) < 1e-300)
                    break;
                // Cramer's rule for J·(ds,dt) = -F, using the inverse of a 2×2 matrix:
                // (1/det)·[j22, -j12; -j21, j11].
                double ds = -(j22 * fx - j12 * fy) / det;
                double dt = -(-j21 * fx + j11 * fy) / det;
                // Both steps are clamped to their span intervals, so the iteration never leaves
                // the pair of spans.
                double sn = ivl0.ClampValue(s + ds), tn = ivl1.ClampValue(t + dt);
                // When the step stalls (it is tiny or blocked by the clamp), the point is accepted
                // only if its projected gap is within the tolerance.
                if (Math.Abs(sn - s) < 1e-14 * (1.0 + Math.Abs(s)) && Math.Abs(tn - t) < 1e-14 * (1.0 + Math.Abs(t)))
                {
                    s = sn;
                    t = tn;
                    curve0.Evaluate(s, 1, true, d0);
                    curve1.Evaluate(t, 1, true, d1);
                    IwVector3d rr = d0[0] - d1[0];
                    converged = Math.Sqrt(rr.Dot(ax) * rr.Dot(ax) + rr.Dot(ay) * rr.Dot(ay)) <= m_d3dTolerance;
                    break;
                }
                s = sn;
                t = tn;
            }
            // At most one intersection is found per span pair, and none when the iteration does
            // not converge.
            if (!converged)
                return;
            curve0.EvaluatePoint(s, out IwVector3d p);
            curve1.EvaluatePoint(t, out IwVector3d q);
            IwSolution sol = default;
            sol.m_eSolutionType = IwSolutionType.SingleValue;
            sol.m_lNumVariables = 2;
            sol.m_lNumObjects = 2;
            sol.m_apObjects[0] = curve0;
            sol.m_apObjects[1] = curve1;
            sol.m_vStart[0] = s;
            sol.m_vStart[1] = t;
            // The value is the separation along the projection direction.
            sol.m_vStart.m_dSolutionValue = Math.Abs((p - q).Dot(dir));
            found.Add(sol);
        }
    }

    /// <summary>
    /// Global solver for a property of one curve (IwCurvePropertyType with a value and vectors):
    /// the remaining spans are solved with LocalPropertyAnalysis. Shared instance: Init, then
    /// SolveIt.
    /// </summary>
    public class IwCurvePropertyGSRef : IwGlobalSolverRef
    {
        [ThreadStatic]
        private static IwCurvePropertyGSRef s_instance;

        private IwExtent1d m_crInterval;
        private IwCurvePropertyType m_eProperty;
        private double m_dPropertyValue;

        public static IwCurvePropertyGSRef Instance => s_instance ??= new IwCurvePropertyGSRef();

        private IwCurvePropertyGSRef()
        {
        }

        /// <summary>Sets the curve tree, limits, property, value and vectors of the next solve.</summary>
        public static void Init(IwTreeRef<int> curveTree, IwExtent1d interval, IwCurvePropertyType property, double propertyValue, IwVector3d[] vectors)
        {
            IwCurvePropertyGSRef s = Instance;
            s.m_apTrees[0] = curveTree;
            s.m_apTrees[1] = null;
            s.m_apTrees[2] = null;
            s.m_lNumTrees = 1;
            s.m_lNumVariables = 1;
            s.m_crInterval = interval;
            s.m_eProperty = property;
            s.m_dPropertyValue = propertyValue;
            // The vectors become the optional vectors passed to every local property analysis.
            s.m_cpOptVectors = vectors;
        }

        public override bool BranchMayContainAnswers(int node)
        {
            // No box test: every node whose interval meets the limit is searched.
            return IwCurveSolverUtils.NodeInterval(m_apTrees[0], node, m_crInterval) != null;
        }

        internal override void FindBestSubdivisionNode(int node, out bool rbReverse)
        {
            // Children are always searched in their natural order.
            rbReverse = false;
        }

        public override void LocalSolveTree(int node, out bool rbNeedsMoreSubdivision)
        {
            rbNeedsMoreSubdivision = false;
            IwExtent1d? clipped = IwCurveSolverUtils.NodeInterval(m_apTrees[0], node, m_crInterval);
            if (!clipped.HasValue)
                return;
            IwCurve curve = IwCurveSolverUtils.Cache(m_apTrees[0]).GetCurve();
            IwSolution solution = default;
            // Three guesses at 50%, 15% and 85% of the clipped interval; each success is added
            // with one variable.
            foreach (double guess in new[] { clipped.Value.Evaluate(0.5), clipped.Value.Evaluate(0.15), clipped.Value.Evaluate(0.85) })
            {
                curve.LocalPropertyAnalysis(clipped.Value, m_eProperty, guess, m_dPropertyValue, m_cpOptVectors, out bool found, ref solution);
                if (!found)
                    continue;
                solution.m_lNumVariables = 1;
                AddSortedSolution(solution, IwSortKeyType.BySolutionValue);
            }
        }
    }
}
