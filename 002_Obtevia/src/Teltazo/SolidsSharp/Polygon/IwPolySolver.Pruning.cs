using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Performance;

namespace Teltazo.SolidsSharp.Polygon
{
	public partial class IwPolySolver
	{
		/// <summary>
		/// Two object boxes may hold an answer of the operation unless their distances rule it
		/// out against the best answer so far.
		/// </summary>
		public virtual bool MayContainAnswer(IwExtent3d crBox1, IwExtent3d crBox2)
		{
			return IwSolverPruning.MayContainAnswer(m_eSolverOperation, crBox1, crBox2, m_d3dTolerance,
				m_dBestAnswerSoFarSq, m_dAtDistance, m_cpOptVectors);
		}

		public virtual bool BranchMayContainAnswers(IwTreeNode<IwAObject>[] apBranch)
		{
			for (int i = 0; i < m_lNumTrees; i++)
			{
				for (int j = i + 1; j < m_lNumTrees; j++)
				{
					if (!MayContainAnswer(apBranch[i].m_sBBox, apBranch[j].m_sBBox))
						return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Splits the node with children and the largest box; rbSwapChildren asks to visit its
		/// second child first when that one is the more promising against the other node.
		/// </summary>
		public virtual void FindBestSubdivisionNode(IwTreeNode<IwAObject>[] apBranch, out int rlSubdivisionIndex, out bool rbSwapChildren)
		{
			rlSubdivisionIndex = 0;
			double dLargest = -1.0;
			for (int i = 0; i < m_lNumTrees; i++)
			{
				if (apBranch[i].m_pChild1 == null)
					continue;
				double dSize = apBranch[i].m_sBBox.DiagonalVector.LengthSquared();
				if (dSize > dLargest)
				{
					dLargest = dSize;
					rlSubdivisionIndex = i;
				}
			}
			rbSwapChildren = false;
			IwTreeNode<IwAObject> node = apBranch[rlSubdivisionIndex];
			if (m_lNumTrees > 1 && node.m_pChild1 != null && node.m_pChild2 != null)
			{
				IwExtent3d other = apBranch[rlSubdivisionIndex == 0 ? 1 : 0].m_sBBox;
				rbSwapChildren = IwSolverPruning.SecondChildFirst(m_eSolverOperation, node.m_pChild1.m_sBBox, node.m_pChild2.m_sBBox, other);
			}
		}
	}
}
