using System;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using System.Collections.Generic;

namespace Teltazo.SolidsSharp.Performance
{

	public struct IwGSBranch<TYPE,TYPE2> where TYPE : class, IDisposable where TYPE2 : class, IDisposable
	{
		
		private IwTreeNode<TYPE> m_pTreeNode1;
		private IwTreeNode<TYPE2> m_pTreeNode2;
		
		public IwGSBranch(IwTreeNode<TYPE> pTreeNode1, IwTreeNode<TYPE2> pTreeNode2)
		{
			m_pTreeNode1 = pTreeNode1;
			m_pTreeNode2 = pTreeNode2;
		}
		public IwTreeNode<TYPE> GetTreeNode1()
		{
			return m_pTreeNode1;
		}

		public IwTreeNode<TYPE2> GetTreeNode2()
		{
			return m_pTreeNode2;
		}

		public void SetTreeNode1(IwTreeNode<TYPE> pTreeNode1)
		{
			m_pTreeNode1 = pTreeNode1;
		}

		public void SetTreeNode2(IwTreeNode<TYPE2> pTreeNode2)
		{
			m_pTreeNode2 = pTreeNode2;
		}
	}

	public partial class IwGlobalSolverRef
	{
		
		public static readonly int IW_GS_MAX_TREES = 3;

		
		public static SolverStatistics m_stat = new SolverStatistics();

		
		public IwSolverOperationType m_eSolverOperation;

		
		public bool m_bProjectedOperation;

		
		public IwOperationCategory m_eOperationCategory = IwOperationCategory.OperationOther;

		
		public IwSolutionRequestedType m_eSolutionRequested = IwSolutionRequestedType.All;

		
		public int m_lNumTrees;

		
		public int m_lNumVariables;

		
		public double m_d3dTolerance;

		
		public IwVector3d m_vSolverPoint;

		
		public double m_dBestAnswerSoFarSq;

		
		public double m_dAtDistance;

		
		public double m_dAtDistanceSq;

		
		public IwVector3d[] m_cpOptVectors;

		
		public IwTreeRef<int>[] m_apTrees = new IwTreeRef<int>[IW_GS_MAX_TREES];

		
		public List<IwSolution> m_pSolutions;

		
		public IwGlobalSolverRef()
		{
		}

		
		public IwGlobalSolverRef(IwTreeRef<int> pTree1, IwTreeRef<int> pTree2, int lNumVariables)
		{
			m_apTrees[0] = pTree1;
			m_apTrees[1] = pTree2;
			m_lNumTrees = 2;
			m_lNumVariables = lNumVariables;
		}

		
		public IwGlobalSolverRef(IwVector3d rSolverPoint, IwTreeRef<int> pTree, int lNumVariables)
		{
			m_vSolverPoint = rSolverPoint;
			m_lNumVariables = lNumVariables;
			m_lNumTrees = 1;
			m_apTrees[0] = pTree;
		}

		public IwGlobalSolverRef(IwTreeRef<int> pTree, int lNumVariables)
		{
			m_lNumVariables = lNumVariables;
			m_lNumTrees = 1;
			m_apTrees[0] = pTree;
		}

		
		public void SolveIt(IwSolverOperationType eSolverOperation, IwSolutionRequestedType eSolutionRequested, double d3dTolerance, double dBestAnswerSoFarSq, IwVector3d[] cpOptVectors, List<IwSolution> rSolutions)
		{
			rSolutions.Clear();
			m_stat.m_slNumGlobalSolves++;

			// ok, dispatch to the right solve method
			m_eSolverOperation = eSolverOperation;
			switch (m_eSolverOperation)
			{
				case IwSolverOperationType.DirectedMinimize:
				case IwSolverOperationType.ProjectedMinimize:
					m_bProjectedOperation = true;
					m_eOperationCategory = IwOperationCategory.OperationMinimize;
					break;
				case IwSolverOperationType.RayFire:
				case IwSolverOperationType.AngleMinimize:
				case IwSolverOperationType.Minimize:
					m_eOperationCategory = IwOperationCategory.OperationMinimize;
					break;
				case IwSolverOperationType.DirectedMaximize:
				case IwSolverOperationType.ProjectedMaximize:
					m_bProjectedOperation = true;
					m_eOperationCategory = IwOperationCategory.OperationMaximize;
					break;
				case IwSolverOperationType.Maximize:
					m_eOperationCategory = IwOperationCategory.OperationMaximize;
					break;
				case IwSolverOperationType.SignedDirectedMinimize:
				case IwSolverOperationType.SignedAngleMinimize:
				case IwSolverOperationType.SignedPivotMinimize:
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

			m_eSolutionRequested = eSolutionRequested;
			m_dBestAnswerSoFarSq = dBestAnswerSoFarSq;
			m_cpOptVectors = cpOptVectors; // hey, you passed me an array of vectors; I'm not going to count them
			// A caller passing this sentinel as "no best yet" would make every maximize candidate
			// fail the greater-than test, so the start is reset to zero for Maximize,
			// DirectedMaximize and ProjectedMaximize.
			if ((m_dBestAnswerSoFarSq == 1.7976931348623158e+307) && 
				((eSolverOperation == IwSolverOperationType.Maximize) || (eSolverOperation == IwSolverOperationType.DirectedMaximize) ||
				(eSolverOperation == IwSolverOperationType.ProjectedMaximize)))
			{
				m_dBestAnswerSoFarSq = 0;
			}
			m_d3dTolerance = d3dTolerance;
			m_pSolutions = rSolutions;

			AddEndsAsInitial();

			if (m_lNumTrees == 1)
			{
				SolveTree(m_apTrees[0].TopNode);
			}
			else if (m_lNumTrees == 2)
			{
				int node0 = m_apTrees[0].TopNode;
				int node1 = m_apTrees[1].TopNode;
				SolveBranch(node0, node1);
			}
			else
			{
				IwInt3d parent;
				parent = new IwInt3d();
				for (int t = 0; t < m_lNumTrees; t++)
				{
					parent[t] = m_apTrees[t].TopNode;
				}
				SolveBranch(parent);
			}
		}

		protected virtual void AddEndsAsInitial()
		{
		}

		
		public void SetAtDistance(double dAtDistance)
		{
			m_dAtDistance = dAtDistance;
			m_dAtDistanceSq = dAtDistance * dAtDistance;
		}

		
		public void SetSolutions(List<IwSolution> pSolutions)
		{
			m_pSolutions = pSolutions;
		}

		/// <summary>
		/// Tries to union two solutions into one; returns false when they must stay separate.
		/// ClassifySolutionEnd results within -1..1 are treated as lying inside the range, beyond
		/// that as outside on the lower or upper side.
		/// </summary>
		private bool my_combine_min_max(IwSolverOperationType eSolverOperation, IwSolution crMin, IwSolution crMax, ref IwSolution rCombinedResult)
			{
				// take as input two solutions and return the combined solution if possible 
				// see if min and max solutions can be unioned to yield a single solution
				// first see if both are range type solutions AND the single value type solution (if any) lies totally within these two
				
				
				if (crMin.m_eSolutionType == IwSolutionType.RangeOfValues)
				{
					if (crMax.m_eSolutionType == IwSolutionType.SingleValue)
					{
						if (Math.Abs(crMin.ClassifySolutionEnd(crMax)) <= 1)
						{ 
							// the minimum range covers totally this maximum
							rCombinedResult.CopyDataFrom(crMin);
							return true;
						}
					}
					else
					{
						int iMinStart = crMin.ClassifySolutionEnd(crMax);
						int iMinEnd = crMin.ClassifySolutionEnd(crMax, false);
						// The ranges do not touch, so both solutions are kept.
						if (iMinStart > 1 || iMinEnd < -1)
						{
							return false;
						}
						else
						{
							if (iMinStart == 0 && iMinEnd == 0)
							{
								// if these ranges are identical, just copy one and return
								rCombinedResult.CopyDataFrom(crMin);
								return true;
							}
							else
							{
								// For Minimize, a range is not extended when the value stored at
								// its start exceeds 100 times its end value (above 1e-10), for
								// either solution, so one very wide range does not absorb the
								// other.
								if ((eSolverOperation == IwSolverOperationType.Minimize) &&
									(iMinEnd > 1))
								{ 
									// the minimum range covers totally this maximum
									// if it covers with respect to a scale eps, the take the new point
									// however, do not allow for spectacularly much larger ranges
									
									double d3dTolerance = crMin.m_vStart.m_dSolutionValue;
									double dRange = crMin.m_vEnd.m_dSolutionValue;
									if ((d3dTolerance > 1e-10) && 
										(d3dTolerance > (100.0 * dRange)))
									{ // just to get rid of the case that the width is spectacularly larger
										// that the tolerance we asked 
										return false;
									}

									d3dTolerance = crMax.m_vStart.m_dSolutionValue;
									dRange = crMax.m_vEnd.m_dSolutionValue;
									if ((dRange > 1e-10) && 
										(dRange > (100.0 * d3dTolerance)))
									{ // just to get rid of the case that the width is spectacularly larger
										// that the tolerance we asked 
										return false;
									}
								}

								// Start with the min range and widen each end that the other range
								// reaches beyond.
								rCombinedResult = crMin;
								if (iMinStart < -1)
								{
									rCombinedResult.m_vStart = crMax.m_vStart;
								}
								if (iMinEnd > 1)
								{
									rCombinedResult.m_vEnd = crMax.m_vEnd;
								}
								return true;
							}
						}
					}
				}
				// A single value or range lying inside a max range is absorbed by it.
				if (crMax.m_eSolutionType == IwSolutionType.RangeOfValues &&
					(Math.Abs(crMax.ClassifySolutionEnd(crMin)) <= 1))
				{
					// if you get here consider removing crMin
					rCombinedResult.CopyDataFrom(crMax);
					return true;
				}
				return false;
			}
		

		
		public void AddSortedSolution(IwSolution crSolution, IwSortKeyType eSortKey)
		{
			if (m_eOperationCategory == IwOperationCategory.OperationSigned)
			{
				double dSquaredDist = crSolution.m_vStart.m_dSolutionValue;
				// Multiplying by the absolute value keeps the sign, so a value of -3 gives -9 and
				// a value of 3 gives 9; negative (inside) answers therefore always beat positive
				// ones in the comparison below.
				dSquaredDist = (Math.Abs(dSquaredDist) * dSquaredDist);
				if (dSquaredDist < m_dBestAnswerSoFarSq)
				{
					// update the best answer so far
					m_dBestAnswerSoFarSq = dSquaredDist;
				}
				else
				{
					double dSign = 1.0f;
					if (m_dBestAnswerSoFarSq < 0)
					{
						dSign = -1.0;
					}
					// The sign is restored after the square root, so a best of -9 becomes -3; with
					// tolerance 0.1 a candidate of -2.8 is dropped and -2.95 is kept.
					if (((IwMath.Sqrt(Math.Abs(m_dBestAnswerSoFarSq)) * dSign) + m_d3dTolerance) < crSolution.m_vStart.m_dSolutionValue)
					{
						// we have a more recent solution that is much closer than this solution; don't add it!
						return;
					}
				}
			}
			
			// Minimize-type operations keep the squared best; a candidate further than best plus
			// tolerance is rejected before it is ever inserted, e.g. best 2, tolerance 0.1,
			// candidate 2.2 is dropped.
			if (m_eSolverOperation == IwSolverOperationType.Minimize ||
				m_eSolverOperation == IwSolverOperationType.DirectedMinimize ||
				m_eSolverOperation == IwSolverOperationType.ProjectedMinimize ||
				m_eSolverOperation == IwSolverOperationType.RayFire)
			{
				double dSquaredDist = crSolution.m_vStart.m_dSolutionValue * crSolution.m_vStart.m_dSolutionValue;
				if (dSquaredDist < m_dBestAnswerSoFarSq)
				{
					// update the so far solution
					m_dBestAnswerSoFarSq = dSquaredDist;
				}
				else if ((IwMath.Sqrt(m_dBestAnswerSoFarSq) + m_d3dTolerance) < crSolution.m_vStart.m_dSolutionValue)
				{
					// we have a more recent solution that is much closer than this solution; don't add it!
					return;
				}
			}
			// Mirror of the minimize test: a candidate smaller than the best minus tolerance is
			// rejected, e.g. best 5, tolerance 0.1, candidate 4.8 is dropped.
			if (m_eSolverOperation == IwSolverOperationType.Maximize ||
				m_eSolverOperation == IwSolverOperationType.DirectedMaximize ||
				m_eSolverOperation == IwSolverOperationType.ProjectedMaximize)
			{
				double dSquaredDist = crSolution.m_vStart.m_dSolutionValue * crSolution.m_vStart.m_dSolutionValue;
				if (dSquaredDist > m_dBestAnswerSoFarSq)
				{
					// update the so far solution
					m_dBestAnswerSoFarSq = dSquaredDist;
				}
				else if (IwMath.Sqrt(m_dBestAnswerSoFarSq) - m_d3dTolerance > crSolution.m_vStart.m_dSolutionValue)
				{
					// we have a more recent solution that is much closer than this solution; don't add it!
					return;
				}
			}

			// initialize for no new range
			bool bInsert = false;

			// sort the solution into the list of solutions
			int iInsertHere = m_pSolutions.Count; int lMax = m_pSolutions.Count;
			// The list is kept ordered by the sort key, so the scan stops at the first entry that
			// should follow the new one; an exact duplicate found before that point cancels the
			// insert.
			for (int i = 0; i < lMax; i++)
			{
				// get the i-th solution for comparison
				IwSolution rIdx = m_pSolutions[i];

				// Discover identicalness
				if (IdenticalSolutions(crSolution, rIdx))
				{ // duplicated solutions
					return; // don't insert
				}

				// find where it should be inserted
				switch (eSortKey)
				{
					case IwSortKeyType.BySolutionValue:
						if ((m_eSolverOperation == IwSolverOperationType.Maximize) ||
							(m_eSolverOperation == IwSolverOperationType.DirectedMaximize) ||
							(m_eSolverOperation == IwSolverOperationType.ProjectedMaximize))
						{
							if (rIdx.m_vStart.m_dSolutionValue < crSolution.m_vStart.m_dSolutionValue)
							{ // find where it should be inserted
								iInsertHere = i;
								bInsert = true;
							}
						}
						else if (rIdx.m_vStart.m_dSolutionValue > crSolution.m_vStart.m_dSolutionValue)
						{ // find where it should be inserted
							iInsertHere = i;
							bInsert = true;
						}
						break;

					case IwSortKeyType.ByFirstTwoParameters:
						// find where it should be inserted
						if ((rIdx.m_vStart[0] > crSolution.m_vStart[0]) &&
							(rIdx.m_vStart[1] > crSolution.m_vStart[1]))
						{
							iInsertHere = i;
							bInsert = true;
						}
						break;
					case IwSortKeyType.ByFirstParameter:
						// find where it should be inserted
						if (rIdx.m_vStart[0] > crSolution.m_vStart[0])
						{
							iInsertHere = i;
							bInsert = true;
						}
						// Parameters within a relative 1e-10 of a range entry's start are placed
						// before that range, so the range and the new value end up next to each
						// other for the merge pass below.
						double d3dTolerance = (1.0 + rIdx.m_vStart[0]) * 1e-10;
						if ((Math.Abs(rIdx.m_vStart[0] - crSolution.m_vStart[0]) < d3dTolerance) &&
							(rIdx.m_eSolutionType == IwSolutionType.RangeOfValues))
						{
							iInsertHere = i;
							bInsert = true;
						}
						break;
					case IwSortKeyType.ByValueWithParameter:
						// Equal values fall back to a lexicographic order on all parameters so
						// that ties still have a stable position.
						if (IwMath.IsZero(rIdx.m_vStart.m_dSolutionValue - crSolution.m_vStart.m_dSolutionValue))
						{
							goto case IwSortKeyType.ByAllParameters;
						}
						else if ((m_eSolverOperation == IwSolverOperationType.Maximize) ||
							(m_eSolverOperation == IwSolverOperationType.DirectedMaximize) ||
							(m_eSolverOperation == IwSolverOperationType.ProjectedMaximize))
						{
							if (rIdx.m_vStart.m_dSolutionValue < crSolution.m_vStart.m_dSolutionValue)
							{ // find where it should be inserted
								iInsertHere = i;
								bInsert = true;
							}
						}
						else if (rIdx.m_vStart.m_dSolutionValue > crSolution.m_vStart.m_dSolutionValue)
						{ // find where it should be inserted
							iInsertHere = i;
							bInsert = true;
						}
						break;
					case IwSortKeyType.ByAllParameters:
						bool bDecided = false;
						for (int j = 0; j < rIdx.m_lNumVariables; j++)
						{
							if (!bDecided)
							{
								if (rIdx.m_vStart[j] > crSolution.m_vStart[j])
								{
									bDecided = true;
									iInsertHere = i;
									bInsert = true;
								}
								else if (rIdx.m_vStart[j] < crSolution.m_vStart[j])
								{
									bDecided = true;
									bInsert = false;
								}
							}
							// Once a parameter differs by more than a relative 1e-5 the comparison
							// is settled and later parameters are ignored; a near-equal parameter
							// lets the next one decide.
							double d2dTolerance = (1.0 + rIdx.m_vStart[j]) * 1e-5;
							if (Math.Abs(rIdx.m_vStart[j] - crSolution.m_vStart[j]) > d2dTolerance)
							{
								break;
							}
							if ((j + 1) < rIdx.m_lNumVariables)
							{
								double dNextTolerance = (1.0 + rIdx.m_vStart[j + 1]) * 1e-5;
								if (Math.Abs(rIdx.m_vStart[j + 1] - crSolution.m_vStart[j + 1]) > dNextTolerance)
								{
									if (rIdx.m_vStart[j + 1] > crSolution.m_vStart[j + 1])
									{
										iInsertHere = i;
										bInsert = true;
									}
									else
									{
										bInsert = false;
									}
									break;
								}
							}
						}
						break;
					default:
						{
							IwAssert.Fails();
						}
						break;
				}
				if (bInsert)
				{
					break;
				}
			}
			if (bInsert)
			{
				m_pSolutions.Insert(iInsertHere, crSolution);
			}
			else
			{
				m_pSolutions.Add(crSolution);
			}

			bool bMoreToCombine = false;

			// The merge pass restarts from the front after every merge because the removal shifts
			// indices; it stops when a full pass merges nothing, or once the list reaches 100
			// entries, which skips merging altogether.
			while ((bMoreToCombine == false) && m_pSolutions.Count < 100)
			{
				bMoreToCombine = true;

				// next, try to combine solutions that are next to each other 
				// Here we need to make sure any one of the solutions are not signed
				int iStop = m_pSolutions.Count;
				for (int i = 0; i < iStop - 1; i++)
				{
					IwSolution rIdx = m_pSolutions[i];
					for (int j = i + 1; j < iStop; j++)
					{
						IwSolution rComp = m_pSolutions[j];
						IwSolution rCombined;
						rCombined = new IwSolution();
						// The earlier, better-sorted entry is kept as the slot for the combined
						// result and the later one is removed, so list order is preserved.
						if (my_combine_min_max(m_eSolverOperation, rIdx, rComp, ref rCombined))
						{
							//  reset the largest index 
							m_pSolutions[i] = rCombined;
							// and remove the other one that has now been combined into the larger one
							m_pSolutions.RemoveAt(j);
							// the next solution adjacency was just changed, so this loop is not done
							bMoreToCombine = false;
							break;
						}
					}
					if (bMoreToCombine == false)
					{
						break;
					}
				}
			}

			if (m_eSolutionRequested == IwSolutionRequestedType.Single)
			{
				// Requesting one solution truncates to the first entry, which is the best under
				// the sort order.
				ArrayListUtils.SetSize(m_pSolutions, 1);
			}

			// clean up by removing unnecessary solutions
			if (m_eSolverOperation == IwSolverOperationType.Minimize ||
				m_eSolverOperation == IwSolverOperationType.Maximize ||
				m_eSolverOperation == IwSolverOperationType.RayFire ||
				m_eSolverOperation == IwSolverOperationType.SignedDirectedMinimize3D ||
				m_eSolverOperation == IwSolverOperationType.DirectedMinimize ||
				m_eSolverOperation == IwSolverOperationType.DirectedMaximize ||
				m_eSolverOperation == IwSolverOperationType.ProjectedMinimize ||
				m_eSolverOperation == IwSolverOperationType.ProjectedMaximize ||
				m_eSolverOperation == IwSolverOperationType.SignedDirectedMinimize ||
				m_eSolverOperation == IwSolverOperationType.SignedPivotMinimize)
			{
				// The list is not empty here because the candidate was just added or merged in.
				// Trailing entries more than tolerance away from the first are dropped, e.g.
				// values 1.0, 1.05, 1.5 with tolerance 0.1 leave 1.0 and 1.05.
				IwSolution rBestSoFar = m_pSolutions[0];
				IwSolution rLastSof = m_pSolutions[m_pSolutions.Count - 1];
				while (m_pSolutions.Count > 1 && Math.Abs(rBestSoFar.m_vStart.m_dSolutionValue - rLastSof.m_vStart.m_dSolutionValue) > m_d3dTolerance)
				{
					// here we assume that we have only one solution in this case
					ArrayListUtils.SetSize(m_pSolutions, m_pSolutions.Count - 1);
					rLastSof = m_pSolutions[m_pSolutions.Count - 1];
				}
			}
		}
		
		public void SetSolverOperation(IwSolverOperationType eSolverOp)
		{
			m_eSolverOperation = eSolverOp;
		}

		public void SetSolutionRequested(IwSolutionRequestedType eSolReq)
		{
			m_eSolutionRequested = eSolReq;
		}

		public void Set3DTolerance(double d3DTolerance)
		{
			m_d3dTolerance = d3DTolerance;
		}

		public void SetBestAnswerSoFarSq(double dBestAnswerSoFarSq)
		{
			m_dBestAnswerSoFarSq = dBestAnswerSoFarSq;
		}

		public void SetNumTrees(int lNumTrees)
		{
			m_lNumTrees = lNumTrees;
		}

		public void SetNumVariables(int lNumVariables)
		{
			m_lNumVariables = lNumVariables;
		}

		public void SetOperationCategory(IwOperationCategory eOperationCategory)
		{
			m_eOperationCategory = eOperationCategory;
		}

		/// <summary>
		/// Recursive descent over one tree: prune, local-solve leaves, otherwise split and visit
		/// both children in the order chosen by Subdivide.
		/// </summary>
		public virtual void SolveTree(int iNode)
		{
			m_stat.m_slNumNodesVisited++;
			if (!BranchMayContainAnswers(iNode))
			{
				return;
			}

			int iChild1;
			int iChild2;
			if (AreReadyForLocalSolve(iNode))
			{
				m_stat.m_slNumLocalSolves++;
				LocalSolveTree(iNode, out bool bStillNeedsMoreSubdivision);
				if (!bStillNeedsMoreSubdivision)
				{
					return;
				}
			}
			Subdivide(iNode, out iChild1, out iChild2);
			SolveTree(iChild1);
			SolveTree(iChild2);
		}

		public virtual void SolveBranch(IwInt3d apBranch)
		{
			m_stat.m_slNumNodesVisited++;
			if (!BranchMayContainAnswers(apBranch.m_i0, apBranch.m_i1, apBranch.m_i2))
			{
				return;
			}

			IwInt3d pChild1 = new IwInt3d();
			IwInt3d pChild2 = new IwInt3d();
			if (AreReadyForLocalSolve(apBranch.m_i0, apBranch.m_i1, apBranch.m_i2))
			{
				m_stat.m_slNumLocalSolves++;
				LocalSolve(apBranch.m_i0, apBranch.m_i1, apBranch.m_i2, out bool bStillNeedsMoreSubdivison);
				if (!bStillNeedsMoreSubdivison)
				{
					return;
				}
			}
			Subdivide(apBranch, ref pChild1, ref pChild2);
			SolveBranch(pChild1);
			SolveBranch(pChild2);
		}

		/// <summary>
		/// Iterative form of the two-tree search, using an explicit stack so deep trees cannot
		/// exhaust the call stack. Child 1 is pushed last so it is popped first, matching the
		/// recursive visit order.
		/// </summary>
		public virtual void SolveBranch(int node0, int node1) 
		{
			using (var stack = new OblaVio.Utils.QStack<(int, int)>(64))
			{
			stack.Push((node0, node1));

			while (stack.Count > 0)
			{
				var (pBase, pOther) = stack.Pop();
				
				if (BranchMayContainAnswers(pBase, pOther, 0))
				{
					if (AreReadyForLocalSolve(pBase, pOther, 0))
					{
						LocalSolve(pBase, pOther, 0, out bool bStillNeedsMoreSubdivision);
						if (!bStillNeedsMoreSubdivision)
							continue; // No need to subdivide further
					}
					Subdivide(pBase, pOther, out int c1Tree0, out int c1Tree1, out int c2Tree0, out int c2Tree1);
					stack.Push((c2Tree0, c2Tree1));
					stack.Push((c1Tree0, c1Tree1));
				}
			}
			}
		}

		/// <summary>
		/// A branch is ready only when every active tree's node is a leaf, meaning its first child
		/// is -1.
		/// </summary>
		public virtual bool AreReadyForLocalSolve(int tree0Node, int tree1Node, int tree2Node)
		{
			for (int iTree = 0; iTree < m_lNumTrees; iTree++)
			{
				int iNode = 0;
				if (iTree == 0)
				{
					iNode = tree0Node;
				}
				else
				{
					if (iTree == 1)
					{
						iNode = tree1Node;
					}
					else
					{
						if (iTree == 2)
						{
							iNode = tree2Node;
						}
					}
				}
				
				if (m_apTrees[iTree].GetChild1OfNode(iNode) != -1)
				{
					return false;
				}
			}
			return true;
		}

		public virtual bool AreReadyForLocalSolve(int apBranch)
		{
			if (m_apTrees[0].GetChild1OfNode(apBranch) != -1)
			{
				return false;
			}
			return true;
		}

		public virtual void Subdivide(IwInt3d apOriginal, ref IwInt3d apChildBranch1, ref IwInt3d apChildBranch2)
		{
			// Only one tree is split per step; the other indices are copied unchanged, and reverse
			// swaps which child is visited first.
			FindBestSubdivisionNode(apOriginal.m_i0, apOriginal.m_i1, apOriginal.m_i2, out int tree, out bool reverse);

			// default: no subdivision
			apChildBranch1 = apOriginal;
			apChildBranch2 = apOriginal;

			// subdivide only in selected tree
			if (tree == 0)
			{
				apChildBranch1.m_i0 = m_apTrees[0].GetChild1OfNode(apOriginal.m_i0);
				apChildBranch2.m_i0 = m_apTrees[0].GetChild2OfNode(apOriginal.m_i0);
			}
			else
			{
				apChildBranch1.m_i1 = m_apTrees[1].GetChild1OfNode(apOriginal.m_i1);
				apChildBranch2.m_i1 = m_apTrees[1].GetChild2OfNode(apOriginal.m_i1);
			}

			if (reverse)
			{
				int lTemp = apChildBranch1[tree];
				apChildBranch1[tree] = apChildBranch2[tree];
				apChildBranch2[tree] = lTemp;
			}
		}

		public virtual void Subdivide(int parentTree0, int parentTree1, out int child1Tree0, out int child1Tree1, out int child2Tree0, out int child2Tree1)
		{
			FindBestSubdivisionNode(parentTree0, parentTree1, 0, out int tree, out bool reverse);

			// default: no subdivision
			child1Tree0 = child2Tree0 = parentTree0;
			child1Tree1 = child2Tree1 = parentTree1;

			// subdivide only in selected tree
			if (tree == 0)
			{
				child1Tree0 = m_apTrees[0].GetChild1OfNode(parentTree0);
				child2Tree0 = m_apTrees[0].GetChild2OfNode(parentTree0);
			}
			else
			{
				child1Tree1 = m_apTrees[1].GetChild1OfNode(parentTree1);
				child2Tree1 = m_apTrees[1].GetChild2OfNode(parentTree1);
			}

			if (reverse)
			{
				int lTemp = child1Tree0;
				int lTemp2 = child1Tree1;
				child1Tree0 = child2Tree0;
				child1Tree1 = child2Tree1;
				child2Tree0 = lTemp;
				child2Tree1 = lTemp2;
			}
		}

		public virtual void Subdivide(int apOriginal, out int apChildBranch1, out int apChildBranch2)
		{
			FindBestSubdivisionNode(apOriginal, out bool bReverse);

			if (bReverse == false)
			{ // Here we make sure that if we have a choice, we subdivide the second node first
				// this is critical for a node parent tree because second child is larger, and we'll find it eariler
				apChildBranch1 = m_apTrees[0].GetChild1OfNode(apOriginal);
				apChildBranch2 = m_apTrees[0].GetChild2OfNode(apOriginal);
			}
			else
			{
				apChildBranch2 = m_apTrees[0].GetChild1OfNode(apOriginal);
				apChildBranch1 = m_apTrees[0].GetChild2OfNode(apOriginal);
			}
		}

		/// <summary>
		/// Default local solve records just the node combination and ends the descent; derived
		/// solvers replace this with a real numeric solve.
		/// </summary>
		public virtual void LocalSolve(int tree0Node, int tree1Node, int tree2Node, out bool rbNeedsMoreSubdivision)
		{
			IwSolution rSolution;
			rSolution = new IwSolution();
			rSolution.m_eSolutionType = IwSolutionType.NodesOnly;
			rSolution.m_apNodes[0] = tree0Node;
			rSolution.m_apNodes[1] = tree1Node;
			rSolution.m_apNodes[2] = tree2Node;
			m_pSolutions.Add(rSolution);
			rbNeedsMoreSubdivision = false;
		}

		public virtual void LocalSolveTree(int apBranch, out bool rbNeedsMoreSubdivision)
		{
			IwSolution rSolution;
			rSolution = new IwSolution();
			rSolution.m_eSolutionType = IwSolutionType.NodesOnly;
			rSolution.m_apNodes[0] = apBranch;
			m_pSolutions.Add(rSolution);
			rbNeedsMoreSubdivision = false;
		}

		/// <summary>
		/// Two solutions are duplicates when objects, type and variable count match, values agree
		/// within 1e-5 and every parameter agrees within a relative 1e-10; range solutions must
		/// also match at their end.
		/// </summary>
		public virtual bool IdenticalSolutions(IwSolution crSolution, IwSolution crOtherSolution)
		{

			// verify the number of objects
			if (crSolution.m_lNumObjects != crOtherSolution.m_lNumObjects)
			{ 
				return false;
			}
			// next compare each object
			for (int i = 0; i < crSolution.m_lNumObjects; i++)
			{
				if (crSolution.m_apObjects[i] != crOtherSolution.m_apObjects[i])
				{
					return false;
				}
			}

			// verify the value
			if (Math.Abs(crSolution.m_vStart.m_dSolutionValue -
						 crOtherSolution.m_vStart.m_dSolutionValue) > 1e-5)
			{
				return false;
			}

			// verify the number of variables
			if (crSolution.m_lNumVariables != crOtherSolution.m_lNumVariables)
			{
				return false;
			}

			// verify the solution type
			if (crSolution.m_eSolutionType != crOtherSolution.m_eSolutionType)
			{
				return false;
			}

			// last verify the values in the variables
			for (int i = 0; i < crSolution.m_lNumVariables; i++)
			{
				double d3DTolerance = Math.Abs(1.0 + Math.Abs(crSolution.m_vStart[i])) * 1e-10;
				if (Math.Abs(crSolution.m_vStart[i] - crOtherSolution.m_vStart[i]) > d3DTolerance)
					return false;

				if ((crSolution.m_eSolutionType == IwSolutionType.RangeOfValues) &&
					Math.Abs(crSolution.m_vEnd[i] - crOtherSolution.m_vEnd[i]) > d3DTolerance)
					return false;
			}
			return true;
		}
		
		/// <summary>
		/// Nodes are treated as valid unless the owning trim cache is fully calculated and the
		/// patch of a non-leaf node is classified Outside.
		/// </summary>
		internal static bool IsNodeValid(IwTreeNodeRef<int> surfaceNode)
		{
			IwTrimSrfCacheRef srf = surfaceNode.m_pTree.OwningTree as IwTrimSrfCacheRef;
			if (srf == null || !srf.FullyCalculated)
				return true;

			if (surfaceNode.HasPatchRef() && surfaceNode.m_lChild1 != -1)
			{
				int lPatch = surfaceNode.m_pData;
				if (srf.GetAuxNodeClass(lPatch) == IwNodeClassType.Outside)
				{
					return false;
				}
			}
			return true;
		}
	}
}
