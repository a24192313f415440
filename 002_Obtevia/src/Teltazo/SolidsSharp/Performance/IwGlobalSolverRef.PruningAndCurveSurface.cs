using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Performance
{
	public partial class IwGlobalSolverRef
	{
		/// <summary>
		/// Single-tree pruning: the node's box must be able to hold an answer about the solver
		/// point (within tolerance for intersections, nearer than the best answer so far for
		/// minimizations, ...).
		/// </summary>
		public virtual bool BranchMayContainAnswers(int node)
		{
			IwExtent3d box = m_apTrees[0].GetNodeBBox(node);
			return IwSolverPruning.MayContainAnswer(m_eSolverOperation, box, m_vSolverPoint, m_d3dTolerance,
				m_dBestAnswerSoFarSq, m_dAtDistance, m_cpOptVectors);
		}

		/// <summary>
		/// Multi-tree pruning: every pair of the branch's node boxes must be able to hold an
		/// answer of the operation.
		/// </summary>
		public virtual bool BranchMayContainAnswers(int tree0Node, int tree1Node, int tree2Node)
		{
			if (m_lNumTrees < 2)
				return BranchMayContainAnswers(tree0Node);
			IwExtent3d box0 = m_apTrees[0].GetNodeBBox(tree0Node);
			IwExtent3d box1 = m_apTrees[1].GetNodeBBox(tree1Node);
			if (!IwSolverPruning.MayContainAnswer(m_eSolverOperation, box0, box1, m_d3dTolerance,
				m_dBestAnswerSoFarSq, m_dAtDistance, m_cpOptVectors))
				return false;
			if (m_lNumTrees > 2 && m_apTrees[2] != null)
			{
				IwExtent3d box2 = m_apTrees[2].GetNodeBBox(tree2Node);
				if (!IwSolverPruning.MayContainAnswer(m_eSolverOperation, box0, box2, m_d3dTolerance,
						m_dBestAnswerSoFarSq, m_dAtDistance, m_cpOptVectors) ||
					!IwSolverPruning.MayContainAnswer(m_eSolverOperation, box1, box2, m_d3dTolerance,
						m_dBestAnswerSoFarSq, m_dAtDistance, m_cpOptVectors))
					return false;
			}
			return true;
		}

		/// <summary>
		/// Chooses which of the first two trees to split (Subdivide splits tree 0 or tree 1): a
		/// leaf can't be split, otherwise the node with the larger box. rbReverse asks to visit
		/// the second child first when it is the more promising one.
		/// </summary>
		internal virtual void FindBestSubdivisionNode(int tree0Node, int tree1Node, int tree2Node, out int rlBestSubdivisionTree, out bool rbReverse)
		{
			bool leaf0 = m_apTrees[0].GetChild1OfNode(tree0Node) == -1;
			bool leaf1 = m_lNumTrees < 2 || m_apTrees[1].GetChild1OfNode(tree1Node) == -1;
			if (leaf0)
				rlBestSubdivisionTree = 1;
			else if (leaf1)
				rlBestSubdivisionTree = 0;
			else
			{
				double size0 = m_apTrees[0].GetNodeBBox(tree0Node).DiagonalVector.LengthSquared();
				double size1 = m_apTrees[1].GetNodeBBox(tree1Node).DiagonalVector.LengthSquared();
				rlBestSubdivisionTree = size0 >= size1 ? 0 : 1;
			}

			int splitNode = rlBestSubdivisionTree == 0 ? tree0Node : tree1Node;
			int otherNode = rlBestSubdivisionTree == 0 ? tree1Node : tree0Node;
			IwTreeRef<int> splitTree = m_apTrees[rlBestSubdivisionTree];
			IwTreeRef<int> otherTree = m_apTrees[1 - rlBestSubdivisionTree];
			rbReverse = false;
			if (otherTree != null && splitTree.GetChild1OfNode(splitNode) != -1)
			{
				rbReverse = IwSolverPruning.SecondChildFirst(m_eSolverOperation,
					splitTree.GetChild1BBox(splitNode), splitTree.GetChild2BBox(splitNode), otherTree.GetNodeBBox(otherNode));
			}
		}

		/// <summary>
		/// Single tree: the child nearer the solver point is searched first (the farther one for
		/// maximizations).
		/// </summary>
		internal virtual void FindBestSubdivisionNode(int node, out bool rbReverse)
		{
			IwTreeRef<int> tree = m_apTrees[0];
			IwExtent3d pointBox = new IwExtent3d(m_vSolverPoint, m_vSolverPoint);
			rbReverse = IwSolverPruning.SecondChildFirst(m_eSolverOperation, tree.GetChild1BBox(node), tree.GetChild2BBox(node), pointBox);
		}

		/// <summary>
		/// The patch of a surface tree node for a local solve, as IwSSGlobalSolverRef.LocalSolve
		/// prepares it: false when the node has no patch, is pruned by the trim cache or lies
		/// outside the limit; else its UV domain clipped to the limit, and the continuities of its
		/// sides, Discontinuous where the limit cuts the node (a real end of the solve).
		/// </summary>
		internal static bool my_surface_node(IwTreeRef<int> tree, int node, IwExtent2d limit, out IwTreeNodeRef<int> nodeRef,
			out IwSurfaceCacheRef cache, out IwPatchRef patch, out IwExtent2d domain, out IwContinuityPair uConts, out IwContinuityPair vConts)
		{
			nodeRef = tree.GetTreeNode(node);
			cache = nodeRef.m_pTree.OwningTree as IwSurfaceCacheRef;
			patch = null;
			domain = default;
			uConts = new IwContinuityPair();
			vConts = new IwContinuityPair();
			if (cache == null || !nodeRef.HasPatchRef() || !IsNodeValid(nodeRef))
				return false;
			patch = cache.GetNodePatch(node);
			domain = patch.GetUVDomain(node, cache);
			if (domain.AreDisjoint(limit, 1e-10))
				return false;
			uConts[0] = patch.m_eUCurveConts0;
			uConts[1] = patch.m_eUCurveConts1;
			vConts[0] = patch.m_eVCurveConts0;
			vConts[1] = patch.m_eVCurveConts1;
			if (limit.Min.x >= domain.Min.x)
				uConts[0] = IwContinuityType.Discontinuous;
			if (limit.Max.x <= domain.Max.x)
				uConts[1] = IwContinuityType.Discontinuous;
			if (limit.Min.y >= domain.Min.y)
				vConts[0] = IwContinuityType.Discontinuous;
			if (limit.Max.y <= domain.Max.y)
				vConts[1] = IwContinuityType.Discontinuous;
			if (!domain.IsContainedBy(limit, 1e-10))
			{
				IwExtent2d? clipped = domain.Intersect(limit);
				if (!clipped.HasValue)
					return false;
				domain = clipped.Value;
				if (IwMath.AreSame(domain.Max.x, domain.Min.x) || IwMath.AreSame(domain.Max.y, domain.Min.y))
					return false;
			}
			return true;
		}

		/// <summary>A UV answer on a trimmed face's cache counts only inside the trim.</summary>
		internal static bool my_is_inside_trim(IwTreeNodeRef<int> nodeRef, double u, double v)
		{
			return nodeRef.m_pTree.OwningTree is not IwTrimSrfCacheRef || IwSurface.IsPointValidBySurfaceCacheRef(nodeRef, new IwVector2d(u, v));
		}

		/// <summary>
		/// The curve-surface answers of a curve span and a surface patch (t in slot 0, the
		/// surface's u, v in slots 1 and 2, value = distance), inside the trim, added in the order
		/// of the key; with bDistinctPoints an answer whose curve point lies within the tolerance
		/// of one already found is the same answer met from a neighbouring node.
		/// </summary>
		internal void my_curve_surface_local_solve(int curveNode, int surfaceNode, IwExtent1d curveLimit, IwExtent2d surfaceLimit,
			IwSortKeyType eSortKey, bool bDistinctPoints)
		{
			IwExtent1d? clipped = IwCurveSolverUtils.NodeInterval(m_apTrees[0], curveNode, curveLimit);
			if (!clipped.HasValue)
				return;
			if (!my_surface_node(m_apTrees[1], surfaceNode, surfaceLimit, out IwTreeNodeRef<int> nodeRef, out IwSurfaceCacheRef cache,
				out IwPatchRef patch, out IwExtent2d domain, out IwContinuityPair uConts, out IwContinuityPair vConts))
				return;
			IwCurve curve = IwCurveSolverUtils.Cache(m_apTrees[0]).GetCurve();
			IwContinuityPair curveConts = IwCurveSolverUtils.SpanContinuities(m_apTrees[0], curveNode, clipped.Value);
			var found = new List<IwSolution>(4);
			if (m_eSolverOperation == IwSolverOperationType.Intersect)
			{
				// A span lying on the surface meets it all along: one range, not scattered points.
				IwSolution range = default;
				cache.Surface.SimpleCoincidenceChecker(domain, curve, clipped.Value, m_d3dTolerance, out bool bOnSurface, ref range);
				if (bOnSurface)
				{
					range.m_lNumVariables = 3;
					range.m_lNumObjects = 2;
					range.m_apObjects[0] = curve;
					range.m_apObjects[1] = cache.Surface;
					AddSortedSolution(range, eSortKey);
					return;
				}
				my_curve_surface_intersections(cache.Surface, domain, curve, clipped.Value, found);
			}
			else
				IwSurface.SurfaceCurveLocalSolveRef(nodeRef, patch, domain, uConts, vConts, null, curve, clipped.Value, curveConts,
					m_d3dTolerance, m_cpOptVectors, m_eSolverOperation, false, cache.ProcessBoundaryLimitsFlag, m_dBestAnswerSoFarSq, found);
			foreach (IwSolution s in found)
			{
				if (!my_is_inside_trim(nodeRef, s.m_vStart[1], s.m_vStart[2]))
					continue;
				IwSolution solution = s;
				solution.m_eSolutionType = IwSolutionType.SingleValue;
				solution.m_lNumVariables = 3;
				solution.m_lNumObjects = 2;
				solution.m_apObjects[0] = curve;
				solution.m_apObjects[1] = cache.Surface;
				if (bDistinctPoints && my_has_curve_point(curve, solution.m_vStart[0]))
					continue;
				AddSortedSolution(solution, eSortKey);
			}
		}

		/// <summary>
		/// The intersection points of a curve span and a surface patch: IwSurface.LocalCurveIntersect
		/// from the patch's centre and points towards its corners, each against the span's middle
		/// and ends; distinct points within the tolerance (t, u, v; value = distance).
		/// </summary>
		private void my_curve_surface_intersections(IwSurface surface, IwExtent2d domain, IwCurve curve, IwExtent1d interval,
			List<IwSolution> found)
		{
			var uvGuesses = new List<IwVector2d> { domain.Mid };
			foreach (IwVector2d corner in domain.EnumerateCorners())
				uvGuesses.Add(domain.Mid * 0.2 + corner * 0.8);
			foreach (IwVector2d uvGuess in uvGuesses)
			{
				foreach (double tGuess in new[] { interval.Mid, interval.Evaluate(0.1), interval.Evaluate(0.9) })
				{
					IwVector2d uv = uvGuess;
					surface.LocalCurveIntersect(domain, curve, interval, m_d3dTolerance, uvGuess, tGuess, out bool bFound, ref uv,
						out double t, out double dDeviation);
					if (!bFound)
						continue;
					curve.EvaluatePoint(t, out IwVector3d p);
					if (found.Exists(f => curve.EvaluatePoint(f.m_vStart[0]).DistanceBetween(p) <= m_d3dTolerance))
						continue;
					IwSolution solution = default;
					solution.m_vStart[0] = t;
					solution.m_vStart[1] = uv.x;
					solution.m_vStart[2] = uv.y;
					solution.m_vStart.m_dSolutionValue = dDeviation;
					found.Add(solution);
				}
			}
		}

		private bool my_has_curve_point(IwCurve curve, double t)
		{
			curve.EvaluatePoint(t, out IwVector3d p);
			foreach (IwSolution other in m_pSolutions)
			{
				if (other.m_eSolutionType != IwSolutionType.SingleValue)
					continue;
				curve.EvaluatePoint(other.m_vStart[0], out IwVector3d q);
				if (p.DistanceBetween(q) <= m_d3dTolerance)
					return true;
			}
			return false;
		}
	}
}
