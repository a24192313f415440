/*
 * Finds solutions (extremes, intersections, ray hits) between geometric objects held in spatial
 * trees, such as a point against a poly brep's vertices, edges and faces, or two breps against
 * each other. The static entry points build one IwPolySolver, wrap the query point in a zero-size
 * tree, and run one SolveTrees pass per object kind, each with its own local solver. SolveTrees
 * recurses through pairs of tree nodes with SolveBranch, LocalSolve and Subdivide, handing each
 * overlapping object pair to m_pLocalSolver. Results come back through AddSortedSolution, which
 * prunes against m_dBestAnswerSoFarSq, drops duplicates and keeps the caller's list sorted.
 * Because one solver serves every pass, the best answer found in an earlier pass is still in force
 * for later ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Polygon
{
	public partial class IwPolySolver
	{
		/// <summary>
		/// Local solver for the current pass; SolveTrees or SolveTwoTrees must set it before the
		/// descent, because LocalSolve calls SolveIt on it for every candidate pair.
		/// </summary>
		public IwPolyLocalSolver m_pLocalSolver;

		/// <summary>
		/// Chooses which pruning rule, sort direction and tail trimming AddSortedSolution applies.
		/// </summary>
		public IwSolverOperationType m_eSolverOperation;

		/// <summary>
		/// Set by the constructor from the operation: minimize, maximize, signed, or other for
		/// everything else, such as Intersect.
		/// </summary>
		public IwOperationCategory m_eOperationCategory;

		/// <summary>
		/// True for directed, projected, signed directed and signed angle operations; the
		/// constructor warns when one of these gets no option vectors.
		/// </summary>
		public bool m_bProjectedOperation;

		/// <summary>
		/// When Single, AddSortedSolution cuts the list back to one entry after every insert.
		/// </summary>
		public IwSolutionRequestedType m_eSolutionRequested;

		/// <summary>
		/// Number of branch slots Subdivide copies; SolveTrees sets it to 2, while branch arrays
		/// are allocated with 5 slots.
		/// </summary>
		public int m_lNumTrees;

		public int m_lNumVariables;

		/// <summary>
		/// Slack used when rejecting candidates against the best answer and when trimming the
		/// solution list's tail.
		/// </summary>
		public double m_d3dTolerance;

		/// <summary>
		/// Squared best value so far, and for signed operations |v|*v, so the sign survives (v = -2
		/// gives -4). 1.7976931348623158E+307 stands for no answer yet, as GetBestAnswerSoFar and
		/// SolveTrees test.
		/// </summary>
		public double m_dBestAnswerSoFarSq;

		public double m_dAtDistance;

		public double m_dAtDistanceSq;

		/// <summary>
		/// Option vectors from the caller, stored as given and possibly null.
		/// </summary>
		public IwVector3d[] m_cpOptVectors;

		/// <summary>
		/// Trees of the current pass; slot 0 holds the first tree, which SolveTwoTrees replaces
		/// with a one-object tree.
		/// </summary>
		public IwTree<IwAObject>[] m_apTrees = new IwTree<IwAObject>[2];

		/// <summary>
		/// The caller's list itself, not a copy: AddSortedSolution inserts into it directly, so
		/// results appear there as the search runs.
		/// </summary>
		public List<IwSolution> m_pSolutions;

		/// <summary>
		/// Asserts on operations outside the accepted set, stores the arguments, then derives the
		/// category and projected flag. For example, ProjectedMaximize gives OperationMaximize with
		/// the projected flag set, SignedDirectedMinimize3D gives OperationSigned without it, and
		/// Intersect or RayFire fall to OperationOther.
		/// </summary>
		public IwPolySolver(IwSolverOperationType eSolverOperation, IwSolutionRequestedType eSolutionRequested, double d3dTolerance, double dBestAnswerSoFarSq, IwVector3d[] cpOptVectors, List<IwSolution> rSolutions)
		{
			switch (eSolverOperation)
			{
			case IwSolverOperationType.Intersect:
			case IwSolverOperationType.Minimize:
			case IwSolverOperationType.Maximize:
			case IwSolverOperationType.AtGivenDistance:
			case IwSolverOperationType.SignedDirectedMinimize:
			case IwSolverOperationType.SignedDirectedMinimize3D:
			case IwSolverOperationType.DirectedMinimize:
			case IwSolverOperationType.DirectedMaximize:
			case IwSolverOperationType.ProjectedMinimize:
			case IwSolverOperationType.ProjectedMaximize:
			case IwSolverOperationType.AngleMinimize:
			case IwSolverOperationType.SignedAngleMinimize:
			case IwSolverOperationType.RayFire:
				break;
			default:
				IwAssert.IsTrue(false);
				break;
			}
			m_eSolverOperation = eSolverOperation;
			m_eSolutionRequested = eSolutionRequested;
			m_d3dTolerance = d3dTolerance;
			m_dBestAnswerSoFarSq = dBestAnswerSoFarSq;
			m_pSolutions = rSolutions;
			m_cpOptVectors = cpOptVectors;
			m_bProjectedOperation = false;
			m_eOperationCategory = IwOperationCategory.OperationOther;
			m_bProjectedOperation = false;
			if (cpOptVectors != null)
			{
				m_cpOptVectors = cpOptVectors;
			}
			switch (m_eSolverOperation)
			{
			case IwSolverOperationType.Minimize:
			case IwSolverOperationType.AngleMinimize:
				m_eOperationCategory = IwOperationCategory.OperationMinimize;
				break;
			case IwSolverOperationType.DirectedMinimize:
			case IwSolverOperationType.ProjectedMinimize:
				m_bProjectedOperation = true;
				m_eOperationCategory = IwOperationCategory.OperationMinimize;
				break;
			case IwSolverOperationType.Maximize:
				m_eOperationCategory = IwOperationCategory.OperationMaximize;
				break;
			case IwSolverOperationType.DirectedMaximize:
			case IwSolverOperationType.ProjectedMaximize:
				m_bProjectedOperation = true;
				m_eOperationCategory = IwOperationCategory.OperationMaximize;
				break;
			case IwSolverOperationType.SignedDirectedMinimize:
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
			if (m_bProjectedOperation && m_cpOptVectors == null)
			{
				IwAssert.Message("Possible Problem");
			}
		}

		/// <summary>
		/// Works in three stages: reject the candidate if it is clearly worse than the best so far,
		/// walk the list to find its sorted slot (or quit on a duplicate), then trim the list. Ties
		/// under every sort key go after existing equal entries, because insertion happens only
		/// before a strictly later element.
		/// </summary>
		public void AddSortedSolution(IwSolution crSolution, IwSortKeyType eSortKey)
		{
			if (m_eOperationCategory == IwOperationCategory.OperationSigned)
			{
				// Signed case: best 4 (v = 2), tolerance 0.01 and a new v = 2.5 give 6.25, which
				// is not smaller; 2 + 0.01 < 2.5, so the candidate is dropped. A new v = -1 gives
				// -1 and becomes the best.
				double dSignedSq = crSolution.m_vStart.m_dSolutionValue;
				dSignedSq = Math.Abs(dSignedSq) * dSignedSq;
				if (dSignedSq < m_dBestAnswerSoFarSq)
				{
					m_dBestAnswerSoFarSq = dSignedSq;
				}
				else
				{
					double dSign = 1.0;
					if (m_dBestAnswerSoFarSq < 0.0)
					{
						dSign = -1.0;
					}
					if (IwMath.Sqrt(Math.Abs(m_dBestAnswerSoFarSq)) * dSign + m_d3dTolerance < crSolution.m_vStart.m_dSolutionValue)
					{
						return;
					}
				}
			}
			if (m_eSolverOperation == IwSolverOperationType.Minimize || m_eSolverOperation == IwSolverOperationType.DirectedMinimize || m_eSolverOperation == IwSolverOperationType.ProjectedMinimize || m_eSolverOperation == IwSolverOperationType.RayFire)
			{
				// Minimize case: with best 4 (distance 2) and tolerance 0.001, v = 2.0005 squares
				// to about 4.002, is not a new best, and 2.001 < 2.0005 fails, so it is kept as a
				// near tie. v = 3 is rejected.
				double dMinSq = crSolution.m_vStart.m_dSolutionValue * crSolution.m_vStart.m_dSolutionValue;
				if (dMinSq < m_dBestAnswerSoFarSq)
				{
					m_dBestAnswerSoFarSq = dMinSq;
				}
				else if (IwMath.Sqrt(m_dBestAnswerSoFarSq) + m_d3dTolerance < crSolution.m_vStart.m_dSolutionValue)
				{
					return;
				}
			}
			if (m_eSolverOperation == IwSolverOperationType.Maximize || m_eSolverOperation == IwSolverOperationType.DirectedMaximize || m_eSolverOperation == IwSolverOperationType.ProjectedMaximize)
			{
				// Mirror of the minimize test. A value more than the tolerance below the largest
				// found so far is dropped.
				double dMaxSq = crSolution.m_vStart.m_dSolutionValue * crSolution.m_vStart.m_dSolutionValue;
				if (dMaxSq > m_dBestAnswerSoFarSq)
				{
					m_dBestAnswerSoFarSq = dMaxSq;
				}
				else if (IwMath.Sqrt(m_dBestAnswerSoFarSq) - m_d3dTolerance > crSolution.m_vStart.m_dSolutionValue)
				{
					return;
				}
			}
			bool bInsert = false;
			// Defaults to appending; the scan moves this to the first existing entry that should
			// come after the candidate.
			int lInsertIndex = m_pSolutions.Count;
			for (int i = 0; i < m_pSolutions.Count; i++)
			{
				IwSolution existing = m_pSolutions[i];
				// A duplicate, as judged by IdenticalSolutions, leaves the list untouched and ends
				// the call.
				if (IdenticalSolutions(crSolution, existing))
				{
					return;
				}
				switch (eSortKey)
				{
				// Ascending by value for minimize-style operations and descending for the three
				// maximize operations.
				case IwSortKeyType.BySolutionValue:
					if (m_eSolverOperation == IwSolverOperationType.Maximize || m_eSolverOperation == IwSolverOperationType.DirectedMaximize || m_eSolverOperation == IwSolverOperationType.ProjectedMaximize)
					{
						if (existing.m_vStart.m_dSolutionValue < crSolution.m_vStart.m_dSolutionValue)
						{
							lInsertIndex = i;
							bInsert = true;
						}
					}
					else if (existing.m_vStart.m_dSolutionValue > crSolution.m_vStart.m_dSolutionValue)
					{
						lInsertIndex = i;
						bInsert = true;
					}
					break;
				case IwSortKeyType.ByFirstTwoParameters:
					// Inserts only before an entry greater in both of the first two parameters; if
					// only one is greater, the scan goes on.
					if (existing.m_vStart[0] > crSolution.m_vStart[0] && existing.m_vStart[1] > crSolution.m_vStart[1])
					{
						lInsertIndex = i;
						bInsert = true;
					}
					break;
				case IwSortKeyType.ByFirstParameter:
				{
					if (existing.m_vStart[0] > crSolution.m_vStart[0])
					{
						lInsertIndex = i;
						bInsert = true;
					}
					// Relative tolerance: for a first parameter of 3 it is 4e-10. An existing
					// range of values starting at the same parameter within it is placed after the
					// candidate.
					double dParamTol = (1.0 + existing.m_vStart[0]) * 1E-10;
					if (Math.Abs(existing.m_vStart[0] - crSolution.m_vStart[0]) < dParamTol && existing.m_eSolutionType == IwSolutionType.RangeOfValues)
					{
						lInsertIndex = i;
						bInsert = true;
					}
					break;
				}
				case IwSortKeyType.ByValueWithParameter:
					// Values equal under IwMath.IsZero are ordered by their parameters instead,
					// through the ByAllParameters case.
					if (IwMath.IsZero(existing.m_vStart.m_dSolutionValue - crSolution.m_vStart.m_dSolutionValue))
					{
						goto case IwSortKeyType.ByAllParameters;
					}
					if (m_eSolverOperation == IwSolverOperationType.Maximize || m_eSolverOperation == IwSolverOperationType.DirectedMaximize || m_eSolverOperation == IwSolverOperationType.ProjectedMaximize)
					{
						if (existing.m_vStart.m_dSolutionValue < crSolution.m_vStart.m_dSolutionValue)
						{
							lInsertIndex = i;
							bInsert = true;
						}
					}
					else if (existing.m_vStart.m_dSolutionValue > crSolution.m_vStart.m_dSolutionValue)
					{
						lInsertIndex = i;
						bInsert = true;
					}
					break;
				case IwSortKeyType.ByAllParameters:
				{
					bool bDecided = false;
					// Mostly lexicographic, with a tolerance of 1e-5 * (1 + p). An exact
					// difference at j gives a first decision, but if parameter j is within
					// tolerance and parameter j+1 differs beyond it, j+1 decides instead. Example:
					// existing (1.0, 5) against new (1.000001, 2): j = 0 first says append, the
					// difference 1e-6 is within 2e-5, then 5 > 2 decides, and the new solution is
					// inserted before.
					for (int j = 0; j < existing.m_lNumVariables; j++)
					{
						if (!bDecided)
						{
							if (existing.m_vStart[j] > crSolution.m_vStart[j])
							{
								bDecided = true;
								lInsertIndex = i;
								bInsert = true;
							}
							else if (existing.m_vStart[j] < crSolution.m_vStart[j])
							{
								bDecided = true;
								bInsert = false;
							}
						}
						double dTol = (1.0 + existing.m_vStart[j]) * 1E-05;
						if (Math.Abs(existing.m_vStart[j] - crSolution.m_vStart[j]) > dTol)
						{
							// Parameter j differs clearly, so the decision taken at or before j
							// stands.
							break;
						}
						if (j + 1 < existing.m_lNumVariables)
						{
							double dNextTol = (1.0 + existing.m_vStart[j + 1]) * 1E-05;
							if (Math.Abs(existing.m_vStart[j + 1] - crSolution.m_vStart[j + 1]) > dNextTol)
							{
								if (existing.m_vStart[j + 1] > crSolution.m_vStart[j + 1])
								{
									lInsertIndex = i;
									bInsert = true;
									break;
								}
								bInsert = false;
								break;
							}
						}
					}
					break;
				}
				default:
					IwAssert.Fails();
					break;
				}
				// Stop at the first entry the candidate must precede, so it lands in the earliest
				// correct slot.
				if (bInsert)
				{
					break;
				}
			}
			if (bInsert)
			{
				m_pSolutions.Insert(lInsertIndex, crSolution);
			}
			else
			{
				m_pSolutions.Add(crSolution);
			}
			if (m_eSolutionRequested == IwSolutionRequestedType.Single)
			{
				// Keeps only the head of the list, which under the sort keys holds the best value.
				ArrayListUtils.SetSize(m_pSolutions, 1);
			}
			// For extremal operations, entries whose value is more than the tolerance away from
			// the head are popped from the tail. Example: values 1.0, 1.0005, 1.2 with tolerance
			// 0.001 keep the first two.
			if (m_eSolverOperation == IwSolverOperationType.Minimize || m_eSolverOperation == IwSolverOperationType.Maximize || m_eSolverOperation == IwSolverOperationType.RayFire || m_eSolverOperation == IwSolverOperationType.SignedDirectedMinimize3D || m_eSolverOperation == IwSolverOperationType.DirectedMinimize || m_eSolverOperation == IwSolverOperationType.DirectedMaximize || m_eSolverOperation == IwSolverOperationType.ProjectedMinimize || m_eSolverOperation == IwSolverOperationType.ProjectedMaximize || m_eSolverOperation == IwSolverOperationType.SignedDirectedMinimize || m_eSolverOperation == IwSolverOperationType.SignedPivotMinimize)
			{
				IwSolution firstSolution = m_pSolutions[0];
				if (m_pSolutions.Count > 0)
				{
					for (IwSolution lastSolution = m_pSolutions[m_pSolutions.Count - 1]; m_pSolutions.Count > 1 && Math.Abs(firstSolution.m_vStart.m_dSolutionValue - lastSolution.m_vStart.m_dSolutionValue) > m_d3dTolerance; lastSolution = m_pSolutions[m_pSolutions.Count - 1])
					{
						ArrayListUtils.SetSize(m_pSolutions, m_pSolutions.Count - 1);
					}
				}
			}
		}

		/// <summary>
		/// Compares objects first, then value, variable count, solution type and parameters; any
		/// mismatch returns false. Virtual, so a subclass can give its own notion of equality.
		/// </summary>
		public virtual bool IdenticalSolutions(IwSolution crSolution, IwSolution crOtherSolution)
		{
			if (crSolution.m_lNumObjects != crOtherSolution.m_lNumObjects)
			{
				return false;
			}
			for (int i = 0; i < crSolution.m_lNumObjects; i++)
			{
				IwAObject pObject = (IwAObject)crSolution.m_apObjects[i];
				IwAObject pOtherObject = (IwAObject)crOtherSolution.m_apObjects[i];
				// The same object reference in a slot is a match; two edges also match when the
				// second is one of the first edge's radials, so a hit reported on either radial
				// edge counts once.
				if (pObject == pOtherObject)
				{
					continue;
				}
				if (pObject is IwPolyEdge pEdge && pOtherObject is IwPolyEdge pOtherEdge)
				{
					List<IwPolyEdge> radials = new List<IwPolyEdge>();
					pEdge.GetAllRadials(radials);
					bool bFound = false;
					for (int j = 0; j < radials.Count; j++)
					{
						if (radials[j] == pOtherEdge)
						{
							bFound = true;
							break;
						}
					}
					if (!bFound)
					{
						return false;
					}
				}
				else
				{
					// Differing objects of any other kind mean different solutions.
					return false;
				}
			}
			// Values must agree within an absolute 1e-5.
			if (Math.Abs(crSolution.m_vStart.m_dSolutionValue - crOtherSolution.m_vStart.m_dSolutionValue) > 1E-05)
			{
				return false;
			}
			if (crSolution.m_lNumVariables != crOtherSolution.m_lNumVariables)
			{
				return false;
			}
			if (crSolution.m_eSolutionType != crOtherSolution.m_eSolutionType)
			{
				return false;
			}
			for (int l = 0; l < crSolution.m_lNumVariables; l++)
			{
				// Relative tolerance per parameter, for example 1.1e-9 at a parameter of 10. Range
				// solutions must also agree at their end parameters.
				double dTol = Math.Abs(1.0 + Math.Abs(crSolution.m_vStart[l])) * 1E-10;
				if (Math.Abs(crSolution.m_vStart[l] - crOtherSolution.m_vStart[l]) > dTol)
				{
					return false;
				}
				if (crSolution.m_eSolutionType == IwSolutionType.RangeOfValues && Math.Abs(crSolution.m_vEnd[l] - crOtherSolution.m_vEnd[l]) > dTol)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Pairs every object stored at node1 with every object at node2 whose boxes pass
		/// MayContainAnswer, and passes each pair to m_pLocalSolver. An object is first checked
		/// against node2's whole box, which skips the inner loop for objects that cannot match
		/// anything there.
		/// </summary>
		public virtual void LocalSolve(IwTreeNode<IwAObject>[] apBranch, out bool rbNeedsMoreSubdivision)
		{
			rbNeedsMoreSubdivision = false;
			IwTreeNode<IwAObject> node1 = apBranch[0];
			IwTreeNode<IwAObject> node2 = apBranch[1];
			foreach (IwBoxedNode<IwAObject> boxed1 in node1.EnumerateObjectsInNode())
			{
				if (!MayContainAnswer(boxed1.m_sBBox, node2.m_sBBox))
				{
					continue;
				}
				foreach (IwBoxedNode<IwAObject> boxed2 in node2.EnumerateObjectsInNode())
				{
					if (MayContainAnswer(boxed1.m_sBBox, boxed2.m_sBBox))
					{
						m_pLocalSolver.SolveIt(boxed1.m_pObject, boxed2.m_pObject);
					}
				}
			}
			// If either node still has children, SolveBranch must subdivide and continue; leaves
			// pairs end the recursion.
			if (node1.m_pChild1 != null || node2.m_pChild1 != null)
			{
				rbNeedsMoreSubdivision = true;
			}
		}

		/// <summary>
		/// Same as PolyBrepPointSolve but reads the trees from a ready cache and accepts only
		/// Minimize, RayFire and ProjectedMinimize. Vertices, then edges, then faces are searched
		/// by one solver, so each later pass rejects candidates against the best answer from the
		/// earlier ones.
		/// </summary>
		public static void CachePointSolve(IwBrepCache pBC, IwVector3d crPoint, IwSolverOperationType eSolverOperation, IwSolutionRequestedType eSolutionRequested, double d3dTolerance, double dBestAnswerSoFarSq, IwVector3d[] cpOptVectors, bool useVertices, bool useEdges, bool useFaces, List<IwSolution> rSolutions)
		{
			switch (eSolverOperation)
			{
			case IwSolverOperationType.Minimize:
			case IwSolverOperationType.RayFire:
			case IwSolverOperationType.ProjectedMinimize:
				break;
			default:
				IwAssert.Fails();
				break;
			}
			IwAssert.NotNull(pBC);
			// The caller's list is emptied first; it then fills as the solver's shared output.
			rSolutions.Clear();
			IwPolySolver rPS = new IwPolySolver(eSolverOperation, eSolutionRequested, d3dTolerance, dBestAnswerSoFarSq, cpOptVectors, rSolutions);
			// Zero-size tree around the query point, serving as the first tree of every pass.
			IwTree<IwAObject> pointTree = new IwTree<IwAObject>(crPoint, 0.0);
			if (eSolverOperation != IwSolverOperationType.Normalize)
			{
				if (useVertices)
				{
					IwTree<IwAObject> vertexTree = pBC.VertexTree;
					IwPLSPointVertex vertexSolver = new IwPLSPointVertex(rPS, bReverseOrderSolve: false);
					vertexSolver.SetPoint(crPoint);
					rPS.SolveTrees(pointTree, vertexTree, vertexSolver);
				}
				if (useEdges)
				{
					IwTree<IwAObject> edgeTree = pBC.EdgeTree;
					IwPLSPointEdge edgeSolver = new IwPLSPointEdge(rPS, bReverseOrderSolve: false);
					edgeSolver.SetPoint(crPoint);
					rPS.SolveTrees(pointTree, edgeTree, edgeSolver);
				}
			}
			if (useFaces)
			{
				IwTree<IwAObject> faceTree = pBC.FaceTree;
				IwPLSPointFace faceSolver = new IwPLSPointFace(rPS, bReverseOrderSolve: false);
				faceSolver.SetPoint(crPoint);
				rPS.SolveTrees(pointTree, faceTree, faceSolver);
			}
		}

		/// <summary>
		/// Convenience form that searches vertices, edges and faces.
		/// </summary>
		public static void PolyBrepPointSolve(IwPolyBrep cpPolyBrep, IwVector3d crPoint, IwSolverOperationType eSolverOperation, IwSolutionRequestedType eSolutionRequested, double d3dTolerance, double dBestAnswerSoFarSq, IwVector3d[] cpOptVectors, List<IwSolution> rSolutions)
		{
			PolyBrepPointSolve(cpPolyBrep, crPoint, eSolverOperation, eSolutionRequested, d3dTolerance, dBestAnswerSoFarSq, cpOptVectors, useVertices: true, useEdges: true, useFaces: true, rSolutions);
		}

        public static void PolyBrepPointSolve(IwPolyBrep cpPolyBrep, IwVector3d crPoint, IwSolverOperationType eSolverOperation, IwSolutionRequestedType eSolutionRequested, double d3dTolerance, double dBestAnswerSoFarSq, IwVector3d[] cpOptVectors, bool useVertices, bool useEdges, bool useFaces, List<IwSolution> rSolutions)
        {
            // A NaN coordinate asserts and returns before the list is cleared, so the caller's
            // list keeps its old contents.
            if (double.IsNaN(crPoint.x) || double.IsNaN(crPoint.y) || double.IsNaN(crPoint.z))
            {
                IwAssert.Fails();
                return;
            }
            switch (eSolverOperation)
            {
                case IwSolverOperationType.Minimize:
                case IwSolverOperationType.Maximize:
                case IwSolverOperationType.ProjectedMinimize:
                case IwSolverOperationType.ProjectedMaximize:
                case IwSolverOperationType.SignedDirectedMinimize:
                case IwSolverOperationType.SignedDirectedMinimize3D:
                case IwSolverOperationType.DirectedMinimize:
                case IwSolverOperationType.DirectedMaximize:
                case IwSolverOperationType.RayFire:
                case IwSolverOperationType.Normalize:
                    break;

                default:
                    IwAssert.Fails();
                    break;
            }
            IwAssert.NotNull(cpPolyBrep);
            rSolutions.Clear();
            IwPolySolver rPS = new IwPolySolver(eSolverOperation, eSolutionRequested, d3dTolerance, dBestAnswerSoFarSq, cpOptVectors, rSolutions);
            // Builds the brep's cache if needed; the vertex, edge and face trees come from it.
            IwBrepCache cache = cpPolyBrep.GetCache(createIfNotExist: true);
            IwAssert.NotNull(cache);
            IwTree<IwAObject> rTree = new IwTree<IwAObject>(crPoint, 0.0);

            // Normalize searches faces only; every other operation also runs the vertex and edge
            // passes first.
            if (eSolverOperation != IwSolverOperationType.Normalize)
            {
                if (useVertices)
                {
                    IwTree<IwAObject> vertexTree = cache.VertexTree;
                    IwPLSPointVertex pLocalSolver = new IwPLSPointVertex(rPS, bReverseOrderSolve: false);
                    pLocalSolver.SetPoint(crPoint);
                    rPS.SolveTrees(rTree, vertexTree, pLocalSolver);
                }
                if (useEdges)
                {
                    IwTree<IwAObject> edgeTree = cache.EdgeTree;
                    IwPLSPointEdge pLocalSolver2 = new IwPLSPointEdge(rPS, bReverseOrderSolve: false);
                    pLocalSolver2.SetPoint(crPoint);
                    rPS.SolveTrees(rTree, edgeTree, pLocalSolver2);
                }
            }
            if (useFaces)
            {
                IwTree<IwAObject> faceTree = cache.FaceTree;
                IwPLSPointFace pLocalSolver3 = new IwPLSPointFace(rPS, bReverseOrderSolve: false);
                pLocalSolver3.SetPoint(crPoint);
                rPS.SolveTrees(rTree, faceTree, pLocalSolver3);
            }
        }

        /// <summary>
        /// Like PolyBrepPointSolve, but searches the caller's trees; a null tree skips that object
        /// kind.
        /// </summary>
        public static void PointSolveWithTrees(IwPolyBrep cpPolyBrep, IwVector3d crPoint, IwSolverOperationType eSolverOperation, IwSolutionRequestedType eSolutionRequested, double d3dTolerance, double dBestAnswerSoFarSq, IwVector3d[] cpOptVectors, IwTree<IwAObject> pVertTree, IwTree<IwAObject> pEdgeTree, IwTree<IwAObject> pFaceTree, List<IwSolution> rSolutions)
        {
            if (double.IsNaN(crPoint.x) || double.IsNaN(crPoint.y) || double.IsNaN(crPoint.z))
            {
                IwAssert.Fails();
                return;
            }
            switch (eSolverOperation)
            {
                case IwSolverOperationType.Minimize:
                case IwSolverOperationType.Maximize:
                case IwSolverOperationType.ProjectedMinimize:
                case IwSolverOperationType.ProjectedMaximize:
                case IwSolverOperationType.SignedDirectedMinimize:
                case IwSolverOperationType.SignedDirectedMinimize3D:
                case IwSolverOperationType.DirectedMinimize:
                case IwSolverOperationType.DirectedMaximize:
                case IwSolverOperationType.RayFire:
                    break;

                default:
                    IwAssert.Fails();
                    break;
            }
            IwAssert.NotNull(cpPolyBrep);
            rSolutions.Clear();
            IwPolySolver rPS = new IwPolySolver(eSolverOperation, eSolutionRequested, d3dTolerance, dBestAnswerSoFarSq, cpOptVectors, rSolutions);
            IwBrepCache cache = cpPolyBrep.GetCache(createIfNotExist: true);
            IwAssert.NotNull(cache);
            IwTree<IwAObject> rTree = new IwTree<IwAObject>(crPoint, 0.0);

            if (eSolverOperation != IwSolverOperationType.Normalize)
            {
                if (pVertTree != null)
                {
                    IwPLSPointVertex pLocalSolver = new IwPLSPointVertex(rPS, bReverseOrderSolve: false);
                    pLocalSolver.SetPoint(crPoint);
                    rPS.SolveTrees(rTree, pVertTree, pLocalSolver);
                }
                if (pEdgeTree != null)
                {
                    IwPLSPointEdge pLocalSolver2 = new IwPLSPointEdge(rPS, bReverseOrderSolve: false);
                    pLocalSolver2.SetPoint(crPoint);
                    rPS.SolveTrees(rTree, pEdgeTree, pLocalSolver2);
                }
            }
            if (pFaceTree != null)
            {
                IwPLSPointFace pLocalSolver3 = new IwPLSPointFace(rPS, bReverseOrderSolve: false);
                pLocalSolver3.SetPoint(crPoint);
                rPS.SolveTrees(rTree, pFaceTree, pLocalSolver3);
            }
        }

		/// <summary>
		/// Runs eight passes over the tree pairs of two breps, all into the shared rPS:
		/// vertex-vertex, vertex-edge, edge-edge, vertex-face and edge-face, with the mixed pairs
		/// run in both tree orders. The swapped pass uses the same solver type built with
		/// bReverseOrderSolve true. Normalize returns with no work.
		/// </summary>
		public static void my_solve_two_trees(IwPolySolver rPS, IwSolverOperationType eSolverOperation, IwTree<IwAObject> pVertTree1, IwTree<IwAObject> pEdgeTree1, IwTree<IwAObject> pFaceTree1, IwTree<IwAObject> pVertTree2, IwTree<IwAObject> pEdgeTree2, IwTree<IwAObject> pFaceTree2)
		{
			if (eSolverOperation == IwSolverOperationType.Normalize)
			{
				return;
			}
			IwPLSVertexVertex rLocalSolve = new IwPLSVertexVertex(rPS, bReverseOrderSolve: false);
			rPS.SolveTwoTrees(pVertTree1, pVertTree2, rLocalSolve);
			IwPLSVertexEdge rLocalSolve2 = new IwPLSVertexEdge(rPS, bReverseOrderSolve: false);
			rPS.SolveTwoTrees(pVertTree1, pEdgeTree2, rLocalSolve2);
			IwPLSVertexEdge rLocalSolve3 = new IwPLSVertexEdge(rPS, bReverseOrderSolve: true);
			rPS.SolveTwoTrees(pEdgeTree1, pVertTree2, rLocalSolve3);
			IwPLSEdgeEdge rLocalSolve4 = new IwPLSEdgeEdge(rPS, bReverseOrderSolve: false);
			rPS.SolveTwoTrees(pEdgeTree1, pEdgeTree2, rLocalSolve4);
			IwPLSVertexFace rLocalSolve5 = new IwPLSVertexFace(rPS, bReverseOrderSolve: false);
			rPS.SolveTwoTrees(pVertTree1, pFaceTree2, rLocalSolve5);
			IwPLSVertexFace rLocalSolve6 = new IwPLSVertexFace(rPS, bReverseOrderSolve: true);
			rPS.SolveTwoTrees(pFaceTree1, pVertTree2, rLocalSolve6);
			IwPLSEdgeFace rLocalSolve7 = new IwPLSEdgeFace(rPS, bReverseOrderSolve: false);
			rPS.SolveTwoTrees(pEdgeTree1, pFaceTree2, rLocalSolve7);
			IwPLSEdgeFace rLocalSolve8 = new IwPLSEdgeFace(rPS, bReverseOrderSolve: true);
			rPS.SolveTwoTrees(pFaceTree1, pEdgeTree2, rLocalSolve8);
		}

		/// <summary>
		/// Clears the list, builds both breps' caches if needed, and hands their six trees to
		/// my_solve_two_trees under one solver.
		/// </summary>
		public static void PolyBrepPolyBrepSolve(IwPolyBrep cpPolyBrep1, IwPolyBrep cpPolyBrep2, IwSolverOperationType eSolverOperation, IwSolutionRequestedType eSolutionRequested, double d3dTolerance, double dBestAnswerSoFarSq, IwVector3d[] cpOptVectors, List<IwSolution> rSolutions)
		{
			switch (eSolverOperation)
			{
			case IwSolverOperationType.Minimize:
			case IwSolverOperationType.Maximize:
			case IwSolverOperationType.ProjectedMinimize:
			case IwSolverOperationType.ProjectedMaximize:
			case IwSolverOperationType.SignedDirectedMinimize:
			case IwSolverOperationType.SignedDirectedMinimize3D:
			case IwSolverOperationType.DirectedMinimize:
			case IwSolverOperationType.DirectedMaximize:
				break;
			default:
				IwAssert.Fails();
				break;
			}
			rSolutions.Clear();
			IwPolySolver rPS = new IwPolySolver(eSolverOperation, eSolutionRequested, d3dTolerance, dBestAnswerSoFarSq, cpOptVectors, rSolutions);
			IwBrepCache cache = cpPolyBrep1.GetCache(createIfNotExist: true);
			IwAssert.NotNull(cache);
			IwBrepCache cache2 = cpPolyBrep2.GetCache(createIfNotExist: true);
			IwAssert.NotNull(cache2);
			IwTree<IwAObject> vertexTree = cache.VertexTree;
			IwTree<IwAObject> edgeTree = cache.EdgeTree;
			IwTree<IwAObject> faceTree = cache.FaceTree;
			IwTree<IwAObject> vertexTree2 = cache2.VertexTree;
			IwTree<IwAObject> edgeTree2 = cache2.EdgeTree;
			IwTree<IwAObject> faceTree2 = cache2.FaceTree;
			my_solve_two_trees(rPS, eSolverOperation, vertexTree, edgeTree, faceTree, vertexTree2, edgeTree2, faceTree2);
		}

		/// <summary>
		/// Recursive descent: a branch holds one node per tree. Pairs rejected by
		/// BranchMayContainAnswers are dropped; otherwise objects at these nodes are solved and, if
		/// children remain, both child branches are searched. The first child runs first, so any
		/// best answer it finds is already set when the second runs.
		/// </summary>
		public void SolveBranch(IwTreeNode<IwAObject>[] apBranch)
		{
			if (BranchMayContainAnswers(apBranch))
			{
				LocalSolve(apBranch, out var rbNeedsMoreSubdivision);
				if (rbNeedsMoreSubdivision)
				{
					// Five slots, of which only the first m_lNumTrees are filled.
					IwTreeNode<IwAObject>[] childBranch1 = new IwTreeNode<IwAObject>[5];
					IwTreeNode<IwAObject>[] childBranch2 = new IwTreeNode<IwAObject>[5];
					Subdivide(apBranch, childBranch1, childBranch2);
					SolveBranch(childBranch1);
					SolveBranch(childBranch2);
				}
			}
		}

		/// <summary>
		/// Copies the branch into both outputs and replaces the node at the chosen index with its
		/// first and second child. The node must have children; LocalSolve reports that at least
		/// one node in the branch does.
		/// </summary>
		public void Subdivide(IwTreeNode<IwAObject>[] apOriginal, IwTreeNode<IwAObject>[] apChildBranch1, IwTreeNode<IwAObject>[] apChildBranch2)
		{
			FindBestSubdivisionNode(apOriginal, out var rlSubdivisionIndex, out var rbSwapChildren);
			for (int i = 0; i < m_lNumTrees; i++)
			{
				apChildBranch1[i] = apOriginal[i];
				apChildBranch2[i] = apOriginal[i];
			}
			apChildBranch1[rlSubdivisionIndex] = apOriginal[rlSubdivisionIndex].m_pChild1;
			apChildBranch2[rlSubdivisionIndex] = apOriginal[rlSubdivisionIndex].m_pChild2;
			// Swapping changes which child SolveBranch visits first.
			if (rbSwapChildren)
			{
				IwTreeNode<IwAObject> temp = apChildBranch1[rlSubdivisionIndex];
				apChildBranch1[rlSubdivisionIndex] = apChildBranch2[rlSubdivisionIndex];
				apChildBranch2[rlSubdivisionIndex] = temp;
			}
		}

		/// <summary>
		/// Sets the shared pass state and starts the recursion from both top nodes. Results go to
		/// m_pSolutions through the local solver.
		/// </summary>
		public void SolveTrees(IwTree<IwAObject> rTree1, IwTree<IwAObject> rTree2, IwPolyLocalSolver rLocalSolve)
		{
			m_pLocalSolver = rLocalSolve;
			m_lNumVariables = 0;
			m_apTrees[0] = rTree1;
			m_apTrees[1] = rTree2;
			m_lNumTrees = 2;
			// A maximize search still at the no-answer value starts from 0. Otherwise a first
			// value such as 3 (9 squared) is not above 1.79e307, and 3 falls below its square root
			// minus the tolerance, so AddSortedSolution would reject it.
			if (m_dBestAnswerSoFarSq == 1.7976931348623158E+307 && m_eOperationCategory == IwOperationCategory.OperationMaximize)
			{
				m_dBestAnswerSoFarSq = 0.0;
			}
			IwTreeNode<IwAObject>[] branch = new IwTreeNode<IwAObject>[5];
			for (int i = 0; i < m_lNumTrees; i++)
			{
				branch[i] = m_apTrees[i].TopNode;
			}
			SolveBranch(branch);
		}

		public void SolveTwoTrees(IwTree<IwAObject> rTree1, IwTree<IwAObject> rTree2, IwPolyLocalSolver rLocalSolve)
		{
			m_pLocalSolver = rLocalSolve;
			m_lNumVariables = 0;
			m_apTrees[1] = rTree2;
			m_lNumTrees = 2;
			// Each object of rTree1 gets its own one-object tree, so rTree1 is never subdivided;
			// only rTree2 is searched for each object. ToList takes a snapshot before the solving
			// starts.
			foreach (IwBoxedNode<IwAObject> boxedNode in rTree1.EnumerateBoxedObjects().ToList())
			{
				IwTree<IwAObject> singleTree = new IwTree<IwAObject>(boxedNode.m_sBBox);
				singleTree.AddToSpatialTree(in boxedNode.m_sBBox, boxedNode.m_pObject);
				m_apTrees[0] = singleTree;
				SolveTrees(singleTree, rTree2, rLocalSolve);
			}
		}

		/// <summary>
		/// Both outputs get the same value: the square root of the best squared answer, for example
		/// 6.25 gives 2.5. This applies only to minimize-category operations that have found an
		/// answer; every other case returns the no-answer value 1.7976931348623158E+307.
		/// </summary>
		public void GetBestAnswerSoFar(out double rdBestAnwser, out double rpdBestAnswer)
		{
			rdBestAnwser = 1.7976931348623158E+307;
			rpdBestAnswer = 1.7976931348623158E+307;
			if (m_eOperationCategory == IwOperationCategory.OperationMinimize)
			{
				rdBestAnwser = 1.7976931348623158E+307;
				if (m_dBestAnswerSoFarSq < 1.7976931348623158E+307)
				{
					rdBestAnwser = IwMath.Sqrt(m_dBestAnswerSoFarSq);
				}
				rpdBestAnswer = rdBestAnwser;
			}
		}
	}
}
