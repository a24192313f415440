/*
 * Searches one or more trees of nodes by branch and bound and collects the answers in a
 * caller-supplied list. SolveIt stores the operation, tolerance and best answer so far, works out
 * the operation category and projected flag, then recurses through SolveBranch starting from each
 * tree's top node. SolveBranch prunes a branch, solves it locally once it is fine enough, or
 * splits one tree's node and recurses into both halves; these virtual steps can be replaced in
 * deriving classes. AddSortedSolution filters a new answer against the running best, inserts it by
 * a sort key, merges overlapping entries and trims the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Performance
{
	public partial class IwGlobalSolver<TYPE> where TYPE : class
	{
		public IwSolverOperationType m_eSolverOperation;
		public IwOperationCategory m_eOperationCategory = IwOperationCategory.OperationOther;        // : Maps into KT_SOLUTION::m_eOperationCategory
		public IwSolutionRequestedType m_eSolutionRequested = IwSolutionRequestedType.All;   // : Maps into KT_SOLUTION::m_eSolutionRequested
		/// <summary>
		/// Sizes m_apTrees when an instance is built, so changing it later does not resize arrays
		/// that already exist.
		/// </summary>
		public static int IW_GS_MAX_TREES = 3;
		public IwTree<TYPE>[] m_apTrees = new IwTree<TYPE>[IW_GS_MAX_TREES];
		/// <summary>
		/// Static in a generic class, so each closed TYPE has its own counters, shared by all of
		/// its instances and incremented by every solve and every visited node.
		/// </summary>
		public static SolverStatistics m_stat = new SolverStatistics();
		/// <summary>
		/// Set to true only by the directed, projected and signed projected cases in SolveIt and
		/// cleared by its default case; the remaining cases leave whatever value it already had.
		/// </summary>
		public bool m_bProjectedOperation = false;
		/// <summary>
		/// Number of leading entries of m_apTrees in use; every branch array built by SolveIt and
		/// SolveBranch has this length.
		/// </summary>
		public int m_lNumTrees;
		public int m_lNumVariables;
		public double m_d3dTolerance;
		/// <summary>
		/// Squared best value for minimize and maximize operations; for signed operations it holds
		/// value times its absolute value, so the sign is kept.
		/// </summary>
		public double m_dBestAnswerSoFarSq;
		public double m_dAtDistance = 0.0;
		public double m_dAtDistanceSq = 0.0;
		public IwVector3d[] m_cpOptVectors;
		/// <summary>
		/// The caller's list, filled in place, so answers are visible to the caller without
		/// copying.
		/// </summary>
		public List<IwSolution> m_pSolutions;


		/// <summary>
		/// Leaves m_lNumTrees at 0 and no trees set, so SetNumTrees, m_apTrees and the other
		/// setters must be filled in before SolveIt.
		/// </summary>
		public IwGlobalSolver()
		{
		}

		public IwGlobalSolver(IwTree<TYPE> pTree1, IwTree<TYPE> pTree2, int lNumVariables)
		{
			m_apTrees[0] = (pTree1);
			m_apTrees[1] = (pTree2);
			m_lNumTrees = 2;
			m_lNumVariables = lNumVariables;
		}

		public IwGlobalSolver(IwTree<TYPE> pTree, int lNumVariables)
		{
			// : set member variables.
			// implicit assumption: there's 1 tree to solve.
			m_lNumVariables = lNumVariables;
			m_lNumTrees = 1;
			m_apTrees[0] = pTree;
		}

		// : This routine solves it for all results.
		// ******************************************************************
		// Pass back all the results that are within the improvement threshold
		// and are "better" than the previous answer.
		public void SolveIt(IwSolverOperationType eSolverOperation, IwSolutionRequestedType eSolutionRequested, double d3dTolerance, double dBestAnswerSoFarSq, IwVector3d[] cpOptVectors, List<IwSolution> rSolutions)
		{
			m_stat.m_slNumGlobalSolves++;
			m_eSolverOperation = eSolverOperation;

			//Determine all category related settings:
			switch (eSolverOperation)
			{
				case IwSolverOperationType.DirectedMinimize:
				case IwSolverOperationType.ProjectedMinimize:
					this.m_bProjectedOperation = true;
					this.m_eOperationCategory = IwOperationCategory.OperationMinimize;
					break;
				case IwSolverOperationType.Minimize:
				case IwSolverOperationType.RayFire:
				case IwSolverOperationType.AngleMinimize:
					this.m_eOperationCategory = IwOperationCategory.OperationMinimize;
					break;
				case IwSolverOperationType.DirectedMaximize:
				case IwSolverOperationType.ProjectedMaximize:
					this.m_bProjectedOperation = true;
					this.m_eOperationCategory = IwOperationCategory.OperationMaximize;
					break;
				case IwSolverOperationType.Maximize:
					this.m_eOperationCategory = IwOperationCategory.OperationMaximize;
					break;
				case IwSolverOperationType.SignedDirectedMinimize:
				case IwSolverOperationType.SignedAngleMinimize:
				case IwSolverOperationType.SignedPivotMinimize:
					this.m_bProjectedOperation = true;
					this.m_eOperationCategory = IwOperationCategory.OperationSigned;
					break;
				case IwSolverOperationType.SignedDirectedMinimize3D:
					this.m_eOperationCategory = IwOperationCategory.OperationSigned;
					break;
				default:
					this.m_eOperationCategory = IwOperationCategory.OperationOther;
					this.m_bProjectedOperation = false;
					break;
			}

			m_eSolutionRequested = eSolutionRequested;
			m_dBestAnswerSoFarSq = dBestAnswerSoFarSq;
			m_cpOptVectors = cpOptVectors;
			// When the incoming best equals this exact sentinel and the operation is a plain,
			// directed or projected maximize, the best restarts at 0, so the first positive value
			// found counts as an improvement.
			if (m_dBestAnswerSoFarSq == 1.7976931348623158e+307)
			{
				if (eSolverOperation == IwSolverOperationType.Maximize
					|| eSolverOperation == IwSolverOperationType.DirectedMaximize
					|| eSolverOperation == IwSolverOperationType.ProjectedMaximize)
				{
					m_dBestAnswerSoFarSq = 0.0;
				}
			}
			m_d3dTolerance = d3dTolerance;
			m_pSolutions = rSolutions;
			// One node per tree forms a branch; solving starts from all the top nodes together.
			IwTreeNode<TYPE>[] apBranch = new IwTreeNode<TYPE>[m_lNumTrees];
			for (int i = 0; i < m_lNumTrees; i++)
			{
				apBranch[i] = m_apTrees[i].TopNode;
			}
			SolveBranch(apBranch);
		}

		public void SetAtDistance(double dAtDistance)
		{
			m_dAtDistance = dAtDistance;
			m_dAtDistanceSq = (dAtDistance * dAtDistance);
		}

		public void SetSolutions(List<IwSolution> pSolutions)
		{
			// : For param, assign to member variable.
			m_pSolutions = pSolutions;
		}
		public void AddSortedSolution(IwSolution crSolution, IwSortKeyType eSortKey)
		{
			// signed solutions:
			if (m_eOperationCategory == IwOperationCategory.OperationSigned)
			{
				double dSquaredAnswer = crSolution.m_vStart.m_dSolutionValue;
				// Keeps the sign while squaring: a value of -2 gives -4 and 3 gives 9, so it can
				// be compared directly with the signed m_dBestAnswerSoFarSq.
				dSquaredAnswer = Math.Abs(dSquaredAnswer) * dSquaredAnswer;
				if (dSquaredAnswer < m_dBestAnswerSoFarSq)
				{
					// found a better solution, go ahead with this solution.
					m_dBestAnswerSoFarSq = dSquaredAnswer;
				}
				else
				{
					double dSign = 1.0;
					if (m_dBestAnswerSoFarSq < 0.0)
					{
						dSign = -1.0;
					}
					// Turns the stored best back into a signed distance. With best -4 and
					// tolerance 0.01 the limit is -2 + 0.01 = -1.99, so a value of -1.5 is dropped
					// while -1.995 is kept.
					if (dSign * IwMath.Sqrt(Math.Abs(m_dBestAnswerSoFarSq)) + m_d3dTolerance < crSolution.m_vStart.m_dSolutionValue)
					{
						//this solution doesn't improve the previous solution
						return;
					}
				}
			}

			// for Minimize compare squared distances, for Maximize compare just distances
			if (m_eSolverOperation == IwSolverOperationType.Minimize
				|| m_eSolverOperation == IwSolverOperationType.DirectedMinimize
				|| m_eSolverOperation == IwSolverOperationType.ProjectedMinimize
				|| m_eSolverOperation == IwSolverOperationType.RayFire)
			{
				// An answer that is not an improvement is still kept if it is within tolerance of
				// the best. With best 4 (distance 2) and tolerance 0.1, a value of 2.05 is kept
				// and 2.2 is dropped. AngleMinimize is not in this list, so it skips this check.
				double dSquaredAnswer = crSolution.m_vStart.m_dSolutionValue * crSolution.m_vStart.m_dSolutionValue;
				if (dSquaredAnswer < m_dBestAnswerSoFarSq)
				{
					m_dBestAnswerSoFarSq = dSquaredAnswer;
				}
				else if (IwMath.Sqrt(m_dBestAnswerSoFarSq) + m_d3dTolerance < crSolution.m_vStart.m_dSolutionValue)
				{
					return;
				}
			}
			if (m_eSolverOperation == IwSolverOperationType.Maximize
				|| m_eSolverOperation == IwSolverOperationType.DirectedMaximize
				|| m_eSolverOperation == IwSolverOperationType.ProjectedMaximize)
			{
				double dSquaredAnswer = crSolution.m_vStart.m_dSolutionValue * crSolution.m_vStart.m_dSolutionValue;
				if (dSquaredAnswer > m_dBestAnswerSoFarSq)
				{
					m_dBestAnswerSoFarSq = dSquaredAnswer;

				}
				else if (IwMath.Sqrt(m_dBestAnswerSoFarSq) - m_d3dTolerance > crSolution.m_vStart.m_dSolutionValue)
				{

					return;
				}
			}

			// Make a sorted list of answers based on the passed in sort key
			int lInsertlocation = 0;
			bool bFound = false;
			// Defaults to appending. The loop stops at the first existing entry the new answer
			// should precede, or returns early on a duplicate, so nothing is inserted twice.
			lInsertlocation = m_pSolutions.Count;
			for (int i = 0; i < m_pSolutions.Count; i++)
			{
				IwSolution rSolution = m_pSolutions[i];
				//	Checking to see if any of the current solutions is identitical to the new solution about to be added
				if (IdenticalSolutions(crSolution, rSolution)) { return; }// not adding a solution
				switch (eSortKey)
				{
					case IwSortKeyType.BySolutionValue:
						if (m_eSolverOperation == IwSolverOperationType.Maximize
							|| m_eSolverOperation == IwSolverOperationType.DirectedMaximize
							|| m_eSolverOperation == IwSolverOperationType.ProjectedMaximize)
						{
							if (rSolution.m_vStart.m_dSolutionValue < crSolution.m_vStart.m_dSolutionValue) // bigger value comes first
							{
								lInsertlocation = i;
								bFound = true;
							}
						}
						else
						{
							if (rSolution.m_vStart.m_dSolutionValue > crSolution.m_vStart.m_dSolutionValue) // smaller value comes first
							{
								lInsertlocation = i;
								bFound = true;
							}
						}
						break;

					case IwSortKeyType.ByFirstTwoParameters:
						// Precedes an entry only when both of its first two parameters are
						// smaller; if only one is smaller, it moves on to the later entries.
						if (rSolution.m_vStart[0] > crSolution.m_vStart[0] && rSolution.m_vStart[1] > crSolution.m_vStart[1])
						{
							lInsertlocation = i;
							bFound = true;
						}
						break;

					case IwSortKeyType.ByFirstParameter:
						if (rSolution.m_vStart[0] > crSolution.m_vStart[0])
						{
							lInsertlocation = i;
							bFound = true;
						}
						// Relative threshold on the first parameter. When the two are this close
						// and the existing entry is a range, the new answer goes before the range.
						double dDiffThreshold = (1.0 + rSolution.m_vStart[0]) * 1.0e-10;

						if (Math.Abs(rSolution.m_vStart[0] - crSolution.m_vStart[0]) < dDiffThreshold)
						{
							if (rSolution.m_eSolutionType == IwSolutionType.RangeOfValues)
							{
								lInsertlocation = i;
								bFound = true;
							}
						}
						break;

					case IwSortKeyType.ByValueWithParameter:
						// Orders by value as long as the values differ; equal values fall through
						// and are ordered by their parameters.
						if (IwMath.IsZero(rSolution.m_vStart.m_dSolutionValue - crSolution.m_vStart.m_dSolutionValue) == false)
						{
							if (m_eSolverOperation == IwSolverOperationType.Maximize
								|| m_eSolverOperation == IwSolverOperationType.DirectedMaximize
								|| m_eSolverOperation == IwSolverOperationType.ProjectedMaximize)
							{
								if (rSolution.m_vStart.m_dSolutionValue < crSolution.m_vStart.m_dSolutionValue) // bigger value comes first
								{
									lInsertlocation = i;
									bFound = true;
								}
							}
							else
							{
								if (rSolution.m_vStart.m_dSolutionValue > crSolution.m_vStart.m_dSolutionValue) // smaller value comes first
								{
									lInsertlocation = i;
									bFound = true;
								}
							}
							break;
						}
						goto case IwSortKeyType.ByAllParameters;

					case IwSortKeyType.ByAllParameters:
						bool bAssigned = false;
						// Compares parameters in order, with a relative tolerance of 1e-5.
						// Example: existing (1.0000001, 3), new (1.0, 5). At j = 0 the existing
						// entry is larger, so bFound is set; the gap is within tolerance, so j + 1
						// decides: 3 < 5 clears bFound. Nearly equal leading parameters are
						// therefore settled by the next one.
						for (int j = 0; j < rSolution.m_lNumVariables; j++)
						{
							if (bAssigned == false) // insert at this point only once
							{
								if (rSolution.m_vStart[j] > crSolution.m_vStart[j])
								{
									bAssigned = true;
									lInsertlocation = i;
									bFound = true;
								}
								else if (rSolution.m_vStart[j] < crSolution.m_vStart[j])
								{
									bAssigned = true;
									bFound = false;
								}
							}

							// Once parameter j clearly differs, the result of the first strict
							// comparison stands.
							double dDiffThresholdJ = (1.0 + rSolution.m_vStart[j]) * 1.0e-05;
							if (Math.Abs(rSolution.m_vStart[j] - crSolution.m_vStart[j]) > dDiffThresholdJ)
							{
								break;
							}
							else
							{
								if (j + 1 < rSolution.m_lNumVariables)
								{
									double dDiffThreshold1 = (1.0 + rSolution.m_vStart[j + 1]) * 1.0e-05;
									if (Math.Abs(rSolution.m_vStart[j + 1] - crSolution.m_vStart[j + 1]) > dDiffThreshold1)
									{
										if (rSolution.m_vStart[j + 1] > crSolution.m_vStart[j + 1])
										{
											lInsertlocation = i;
											bFound = true;
											break;
										}
										else
										{
											bFound = false;
											break;
										}
									}
								}
							}
						}
						break;

					default:
						IwAssert.Fails();
						break;
				}
				if (bFound)
				{
					break;
				}
			}
			if (bFound)
			{
				// Insert solution unconditionally
				m_pSolutions.Insert(lInsertlocation, crSolution);
			}
			else
			{
				// Insert at end of array.
				m_pSolutions.Add(crSolution);
			}

			// Simplify the list to a more compact form if possible.
			bool bTooClose = false;
			// Each merge removes one entry, so the loop ends. No merging is tried once the list
			// holds 100 or more entries.
			while (bTooClose == false && m_pSolutions.Count < 100)
			{
				bTooClose = true;
				for (int i = 0; i < m_pSolutions.Count - 1; i++)
				{
					IwSolution pSol1 = m_pSolutions[i];
					// Any pair is tried, not only neighbours; a merged entry takes slot i, and the
					// scan restarts from the beginning because the merged entry may now overlap
					// others.
					for (int j = i + 1; j < m_pSolutions.Count; j++)
					{
						IwSolution pSol2 = m_pSolutions[j];
						IwSolution simple_sol = new IwSolution();
						if (my_combine_min_max(m_eSolverOperation, pSol1, pSol2, ref simple_sol))
						{
							// in-place simpler solution
							m_pSolutions[i] = simple_sol;
							// and delete the old sol
							m_pSolutions.RemoveAt(j);
							// and start over again, because other entries can also be simplified
							bTooClose = false;
							break;
						}
					}
					// Restart for loop
					if (bTooClose == false) { break; }
				}
			}

			// If only the best solution is requested remove all
			// the other sub optimal solution from the list
			if (m_eSolutionRequested == IwSolutionRequestedType.Single)
			{
				// The list is sorted best-first by this point, so cutting it to size 1 keeps the
				// preferred answer.
				ArrayListUtils.SetSize(m_pSolutions, 1);
			}

			// Truncate for speed
			if (m_eSolverOperation == IwSolverOperationType.Minimize
				|| m_eSolverOperation == IwSolverOperationType.Maximize
				|| m_eSolverOperation == IwSolverOperationType.RayFire
				|| m_eSolverOperation == IwSolverOperationType.SignedDirectedMinimize3D
				|| m_eSolverOperation == IwSolverOperationType.DirectedMinimize
				|| m_eSolverOperation == IwSolverOperationType.DirectedMaximize
				|| m_eSolverOperation == IwSolverOperationType.ProjectedMinimize
				|| m_eSolverOperation == IwSolverOperationType.ProjectedMaximize
				|| m_eSolverOperation == IwSolverOperationType.SignedDirectedMinimize
				|| m_eSolverOperation == IwSolverOperationType.SignedPivotMinimize)
			{
				// Drops entries from the end until the last one lies within tolerance of the
				// first. With values 2.0, 2.05, 2.5 and tolerance 0.1, only 2.5 is removed. The
				// list is never empty here, because the new answer was added or merged into it.
				IwSolution lowest = m_pSolutions[0];
				IwSolution higher = m_pSolutions[m_pSolutions.Count - 1];
				while (m_pSolutions.Count > 1
					   && Math.Abs(lowest.m_vStart.m_dSolutionValue - higher.m_vStart.m_dSolutionValue) > m_d3dTolerance) // answer has been trashed
				{
					ArrayListUtils.SetSize(m_pSolutions, m_pSolutions.Count - 1);
					higher = m_pSolutions[m_pSolutions.Count - 1];
				}
			}

		}


		// State Variable Accessors:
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


		public virtual void SolveBranch(IwTreeNode<TYPE>[] apBranch)
		{
			m_stat.m_slNumNodesVisited++;
			// BranchMayContainAnswers prunes the branch before any counting of local solves or
			// subdivision takes place.
			if (BranchMayContainAnswers(apBranch) == false)
			{
				return; // VERY early return
			}

			if (AreReadyForLocalSolve(apBranch))
			{
				m_stat.m_slNumLocalSolves++;
				// If the local solve still asks for more subdivision, control falls through and
				// splits the same branch.
				LocalSolve(apBranch, out bool bNeedsMoreSubdivision);	// bNeedsMoreSubdivision can also be changed by this method's implementation in the deriving class.
				// Add solutions and check if this is enough.
				if (bNeedsMoreSubdivision == false)
				{
					// A consistent solution was found.
					return;
				}
			}

			// Create the 2 new branches:
			IwTreeNode<TYPE>[] apChildBranch1 = new IwTreeNode<TYPE>[m_lNumTrees];
			IwTreeNode<TYPE>[] apChildBranch2 = new IwTreeNode<TYPE>[m_lNumTrees];

			// Only one tree's node is split; the other entries are shared by both children.
			Subdivide(apBranch, ref apChildBranch1, ref apChildBranch2);

			// The first child is searched first, so a better best answer found there can prune the
			// second.
			SolveBranch(apChildBranch1);
			SolveBranch(apChildBranch2);
		}

		public virtual bool AreReadyForLocalSolve(IwTreeNode<TYPE>[] apBranch)
		{
			// Ready when every node is a leaf or is a Bezier surface node whose child is not a
			// Bezier surface, which stops subdivision at the lowest Bezier-surface level.
			for (int i = 0; i < m_lNumTrees; i++)
			{
				if (apBranch[i].m_pChild1 != null)
				{
					if (apBranch[i].m_eAuxDataType != IwAuxDataType.BezierSurface || apBranch[i].m_pChild1.m_eAuxDataType == IwAuxDataType.BezierSurface)
					{
						return false;
					}
				}
			}
			return true;
		}


		public virtual void Subdivide(IwTreeNode<TYPE>[] apOriginal, ref IwTreeNode<TYPE>[] apChildBranch1, ref IwTreeNode<TYPE>[] apChildBranch2)
		{
			// FindBestSubdivisionNode picks which tree index to split and whether its two children
			// should be swapped.
			FindBestSubdivisionNode(apOriginal, out int lChildToSubdivide, out bool bChildBranch1HasLowerPresentValueRange);
			for (int i = 0; i < m_lNumTrees; i++)
			{
				apChildBranch1[i] = apOriginal[i];
				apChildBranch2[i] = apOriginal[i];
			}
			apChildBranch1[lChildToSubdivide] = apOriginal[lChildToSubdivide].m_pChild1;
			apChildBranch2[lChildToSubdivide] = apOriginal[lChildToSubdivide].m_pChild2;
			// When the flag is set, branch 1 gets m_pChild2 and branch 2 gets m_pChild1, which
			// changes the order SolveBranch visits them in.
			if (bChildBranch1HasLowerPresentValueRange)
			{
				IwTreeNode<TYPE> pTemp = apChildBranch1[lChildToSubdivide];
				apChildBranch1[lChildToSubdivide] = apChildBranch2[lChildToSubdivide];
				apChildBranch2[lChildToSubdivide] = pTemp;
			}
		}

		public virtual void LocalSolve(IwTreeNode<TYPE>[] apBranch, out bool rbNeedsMoreSubdivision)
		{
			// Default local solve: records one NodesOnly answer with node indices 0 up to
			// m_lNumTrees - 1 and reports the branch as finished.
			IwSolution lSolution = new IwSolution();
			lSolution.m_eSolutionType = IwSolutionType.NodesOnly;
			for (int i = 0; i < m_lNumTrees; i++)
			{
				lSolution.m_apNodes[i] = i;
			}
			m_pSolutions.Add(lSolution);
			rbNeedsMoreSubdivision = false; // just indicate that we're done.
		}

		/// <summary>
		/// Two answers match when they have the same object count and objects, values within 1e-5
		/// absolute, the same variable count and type, and every start parameter within 1e-10 times
		/// (1 + |parameter|); for ranges the end parameters must match too.
		/// </summary>
		public virtual bool IdenticalSolutions(IwSolution crSolution, IwSolution crOtherSolution)
		{
			if (crSolution.m_lNumObjects != crOtherSolution.m_lNumObjects) { return false; }
			for (int i = 0; i < crSolution.m_lNumObjects; i++)
			{
				if (crSolution.m_apObjects[i] != crOtherSolution.m_apObjects[i]) { return false; }
			}
			if (Math.Abs(crSolution.m_vStart.m_dSolutionValue - crOtherSolution.m_vStart.m_dSolutionValue) > 1e-5) { return false; }
			if (crSolution.m_lNumVariables != crOtherSolution.m_lNumVariables) { return false; }
			if (crSolution.m_eSolutionType != crOtherSolution.m_eSolutionType) { return false; }
			for (int i = 0; i < crSolution.m_lNumVariables; i++)
			{
				double dDiffThreshold = Math.Abs(1.0 + Math.Abs(crSolution.m_vStart[i])) * 1.0e-10;
				if (Math.Abs(crSolution.m_vStart[i] - crOtherSolution.m_vStart[i]) > dDiffThreshold) { return false; }
				if (crSolution.m_eSolutionType == IwSolutionType.RangeOfValues
					&& Math.Abs(crSolution.m_vEnd[i] - crOtherSolution.m_vEnd[i]) > dDiffThreshold) { return false; }
			}
			return true;
		}


		/// <summary>
		/// Widens one end of a range, parameter by parameter, so that it reaches the single answer,
		/// taking account of whether each parameter increases or decreases along the range. lClass
		/// 1 moves the end; any other value moves the start.
		/// </summary>
		private static void my_merge_single_into_range(IwSolution crSingle, IwSolution rRange, long lClass)
		{
			for (int i = 0; i < rRange.m_lNumVariables; i++)
			{
				if (lClass == 1)
				{ // meaning: solution is above range basically
					if (rRange.m_vStart[i] < rRange.m_vEnd[i])
					{
						// Increasing range: start 2, end 5, single 6 gives end 6. Decreasing
						// range: start 5, end 2, single 1 gives end 1. A single already inside
						// leaves it unchanged.
						if (crSingle.m_vStart[i] > rRange.m_vEnd[i])
						{
							rRange.m_vEnd[i] = crSingle.m_vStart[i];
						}
					}
					else
					{
						if (crSingle.m_vStart[i] < rRange.m_vEnd[i])
						{
							rRange.m_vEnd[i] = crSingle.m_vStart[i];
						}
					}
				}
				else
				{
					if (rRange.m_vStart[i] < rRange.m_vEnd[i])
					{
						if (crSingle.m_vStart[i] < rRange.m_vStart[i])
						{
							rRange.m_vStart[i] = crSingle.m_vStart[i];
						}
					}
					else
					{
						if (crSingle.m_vStart[i] > rRange.m_vStart[i])
						{
							rRange.m_vStart[i] = crSingle.m_vStart[i];
						}
					}
				}
			}
		}

		/// <summary>
		/// Merges two answers into one when ClassifySolutionEnd puts them close enough, and returns
		/// whether it did. Two single values are never merged; a single and a range merge when the
		/// class is within ±1.
		/// </summary>
		private static bool my_combine_min_max(IwSolverOperationType eSolverOperation, IwSolution crMin, IwSolution crMax, ref IwSolution rCombinedResult)
		{
			if (crMin.m_eSolutionType == IwSolutionType.RangeOfValues)
			{
				if (crMax.m_eSolutionType == IwSolutionType.SingleValue)
				{
					int cl1 = crMin.ClassifySolutionEnd(crMax, true);
					if (Math.Abs(cl1) <= 1)
					{
						rCombinedResult.CopyDataFrom(crMin);
						if (cl1 != 0)
						{
							my_merge_single_into_range(crMax, rCombinedResult, cl1);
						}
						return true;
					}
				}
				else
				{
					// (range), (range):
					int cl1 = crMin.ClassifySolutionEnd(crMax, true);		// compare start of this obj vs other obj (class1 is the result.)
					int cl2 = crMin.ClassifySolutionEnd(crMax, false);	// compare end of this vs start of other (class2 is the result.)
					// Class results beyond ±1 in the outward direction mean the ranges are too far
					// apart to merge.
					if (cl1 > 1)
					{
						return false;
					}
					if (cl2 < -1)
					{
						return false;
					}

					if (cl1 == 0 && cl2 == 0)
					{
						rCombinedResult.CopyDataFrom(crMin);
						return true;
					}

					if (eSolverOperation == IwSolverOperationType.Minimize)
					{
						if (cl2 > 1)
						{
							// check if the range may be wider to include many solutions
							// then the move testing is not that local but distributed over many
							// others and should not be stopped
							// this effect must be limited by a very conservative criterion:
							double start1 = crMin.m_vStart.m_dSolutionValue;
							double end1 = crMin.m_vEnd.m_dSolutionValue;

							// Conservative limit for Minimize when the second range extends past
							// the first: with start1 = 5 and end1 = 0.01, 5 > 1 blocks the merge,
							// because the values change too much along the range.
							if (start1 > 1e-10 && start1 > end1 * 100.0)
							{
								return false;
							}
							double start2 = crMax.m_vStart.m_dSolutionValue;
							double end2 = crMax.m_vEnd.m_dSolutionValue;
							if (end2 > 1e-10 && end2 > start2 * 100.0)
							{
								return false;
							}
						}
					}
					// The merged range keeps the first range's data; its start or end is taken
					// from the second range only where the classification shows the second reaches
					// further.
					rCombinedResult = crMin;
					if (cl1 < -1)
					{
						rCombinedResult.m_vStart = crMax.m_vStart;
					}
					if (cl2 > 1)
					{
						rCombinedResult.m_vEnd = crMax.m_vEnd;
					}
					return true;
				}
			}
			else
			{
				if (crMax.m_eSolutionType == IwSolutionType.RangeOfValues)
				{ // (min single), (max range) case
					// Same as the range-and-single case above with the roles swapped: the range is
					// copied and widened toward the single answer.
					int cl1 = crMax.ClassifySolutionEnd(crMin, true);
					if (Math.Abs(cl1) <= 1)
					{
						rCombinedResult.CopyDataFrom(crMax);

						if (cl1 != 0)
						{
							my_merge_single_into_range(crMin, rCombinedResult, cl1);
						}
						return true;
					}
				}
			}
			return false;
		}
	};
}
