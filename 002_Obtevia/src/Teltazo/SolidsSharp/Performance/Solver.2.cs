using Teltazo.SolidsSharp.Core;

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
	}
}
