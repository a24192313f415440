using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Performance;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.BrepOperations
{
	/// <summary>
	/// Provides tools for combining breps.
	/// </summary>

	public class IwMerge : IDisposable
	{
		#region External methods

		public bool FindCoincidentNoEdgeFace(IwFace pFace,
			List<IwFace> pCandidateFaces, 
			out IwFace pCoincidentFace)
		{

			pCoincidentFace = null;
			List<IwEdge> vEdges = new List<IwEdge>();
			IwSurface pSurface = pFace.Surface;
			// Only spheres and tori are matched. Other surface types return false before any
			// candidate is scanned.
			if (!(pSurface is IwSphere) && !(pSurface is IwTorus))
				return false;
			foreach (var pTestFace in pCandidateFaces)
			{
				IwSurface pTestSurface = pTestFace.Surface;
				// A candidate has to be the same concrete surface type, so a sphere is never
				// paired with a torus.
				if (pTestSurface.GetType() != pSurface.GetType())
					continue;
				double dTol = pFace.Tolerance;
				double dOtherTol = pTestFace.Tolerance;
				IwAnalyticSurface pAnalSurface = pSurface as IwAnalyticSurface;
				IwAnalyticSurface pOtherAnalSurface = pTestSurface as IwAnalyticSurface;
				IwAxis2Placement vFaceSurfacePos = pAnalSurface.Position;
				IwAxis2Placement vOtherFaceSurfacePos = pOtherAnalSurface.Position;
				// The squared distance between the origins is compared against a sum of tolerances
				// that is not squared. With tolerances 0.01 and 0.01, the origins pass when they
				// are up to about 0.141 apart, because 0.141² ≈ 0.02.
				if (vFaceSurfacePos.Origin.DistanceBetweenSquared(vOtherFaceSurfacePos.Origin) >
					(dTol + dOtherTol))
					continue;
				// The edge list is reused across candidates, and GetEdges is expected to refill it
				// for each candidate face.
				pTestFace.GetEdges(vEdges);
				// Only candidates that also have no edges can match, since a closed face is
				// compared only with another closed face.
				if (vEdges.Count != 0)
					continue;
				if (pSurface is IwSphere)
				{
					IwSphere pSphere1 = pSurface as IwSphere;
					IwSphere pSphere2 = pTestFace.Surface as IwSphere;
					if (Math.Abs(pSphere1.Radius - pSphere2.Radius) <= (dTol + dOtherTol))
					{
						pCoincidentFace = pTestFace;
						return true;
					}
				}
				if (pSurface is IwTorus)
				{
					IwTorus pTorus1 = pSurface as IwTorus;
					IwTorus pTorus2 = pTestFace.Surface as IwTorus;
					if (Math.Abs(pTorus1.MajorRadius - pTorus2.MajorRadius) > (dTol + dOtherTol))
						continue;
					if (Math.Abs(pTorus1.MinorRadius- pTorus2.MinorRadius) > (dTol + dOtherTol))
						continue;
					// The torus axes must be parallel or antiparallel to within 1E-10, so flipped
					// axes still match. The two radii alone do not fix where the torus lies.
					if (! IwMath.AreSame(Math.Abs(vFaceSurfacePos.ZAxis.Dot(vOtherFaceSurfacePos.ZAxis)), 1.0, 1E-10))
						continue;
					pCoincidentFace = pTestFace;
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// This method fills rBrepFaces and rOtherFaces with parallel face pairs to relate.
		/// rbModifiedTopology is set when the surface merge changes the edge count of either brep,
		/// and callers then restart their intersection pass.
		/// </summary>
		public void FixFoundFaceCoincidence(IwFace pBrepFace,
			IwFace pOtherFace,
			List<IwFace> rBrepFaces,
			List<IwFace> rOtherFaces,
			out bool rbModifiedTopology)
		{
			rbModifiedTopology = false;
			rBrepFaces.Clear();
			rOtherFaces.Clear();
			List<IwEdge> vBrepEdges = new List<IwEdge>();
			List<IwEdge> vOtherEdges = new List<IwEdge>();
			pBrepFace.GetEdges(vBrepEdges);
			pOtherFace.GetEdges(vOtherEdges);
			bool bDoMerge = false;
			// If the faces have different edge counts they always go to the surface merge.
			if (vBrepEdges.Count == vOtherEdges.Count)
			{
				for (int ie = 0; ie < vBrepEdges.Count; ie++)
				{
					// Every edge of this face must already be related to the other side, and the
					// related edge must belong to the other face. If so, the two faces already
					// match and are returned unchanged.
					if (m_vTI.GetOther(vBrepEdges[ie]) == null)
					{ bDoMerge = true; break; }
					if (m_vTI.GetBrep(vOtherEdges[ie]) == null)
					{ bDoMerge = true; break; }
					IwEdge pCorrespondingEdge = m_vTI.GetOther(vBrepEdges[ie]) as IwEdge;
					if (! vOtherEdges.Contains(pCorrespondingEdge))
					{ bDoMerge = true; break; }
				}
				if (! bDoMerge)
				{
					rBrepFaces.Add(pBrepFace);
					rOtherFaces.Add(pOtherFace);
					return;
				}
			}
			List<IwEdge> vBrepEdges1Copy = new List<IwEdge>();
			List<IwEdge> vOtherEdges1Copy = new List<IwEdge>();
			IwBrep pBrep = pBrepFace.Brep;
			// Edge counts are taken before and after the merge. A change in either count is how
			// new or removed topology is detected.
			pBrep.GetEdges( vBrepEdges1Copy);
			IwBrep pOtherBrep = pOtherFace.Brep;
			pOtherBrep.GetEdges(vOtherEdges1Copy );
			m_vTI.MergeCoincidentSurfaces(pBrepFace.Surface, pOtherFace.Surface, rBrepFaces, rOtherFaces);
			List<IwEdge> vBrepEdges2Copy = new List<IwEdge>();
			List<IwEdge> vOtherEdges2Copy = new List<IwEdge>();
			pBrep.GetEdges(vBrepEdges2Copy );
			pOtherBrep.GetEdges(vOtherEdges2Copy );
			if (vBrepEdges2Copy.Count != vBrepEdges1Copy.Count)
				rbModifiedTopology = true;
			if (vOtherEdges2Copy.Count != vOtherEdges1Copy.Count)
				rbModifiedTopology = true;
		}

		/// <summary>
		/// Disposes of any objects that were allocated by the Create function.
		/// </summary>

		public virtual void Dispose()
		{
			// Dispose can be called more than once. After the first call it does nothing.
			if (!IsDisposed)
			{
				if (m_vTI != null)
				{
					m_vTI.Dispose();
					m_vTI = null;
				}
				m_vVertices.Clear();
				m_vOtherVertices.Clear();
				m_vEdges.Clear();
				m_vOtherEdges.Clear();
				m_vExtractedBrepFaces.Clear();
				m_vExtractedOtherFaces.Clear();
				IsDisposed = true;
			}
		}

		/// <summary>
		/// Reports whether <cref>Dispose</cref> has been called on this object.
		/// </summary>
		/// <returns>Returns <code>true</code> if <cref>Dispose</cref> has been called,
		/// <code>false</code> otherwise.</returns>

		public bool IsDisposed { get; private set; }
		/// <summary>
		/// This method removes edges and vertices that are only topological, meaning they lie
		/// inside a smooth continuation, after a boolean. When bCheckAllEdges is false, only edges
		/// that are related to the other brep are tested.
		/// </summary>
		public void BooleanPostProcess(bool bCheckAllEdges)
		{
			List<IwEdge> vEdges = new List<IwEdge>(256);
			List<IwVertex> vDegree2Vertices = new List<IwVertex>(16);
			List<IwVertex> vDeletedVerts = new List<IwVertex>(32);
			m_vTI.m_brep.GetEdges(vEdges);
			for (int ie = 0; ie < vEdges.Count; ie++)
			{
				IwEdge pEdge = vEdges[ie];
				IwEdge pOtherEdge = m_vTI.GetOther(pEdge) as IwEdge;
				if (bCheckAllEdges || pOtherEdge != null)
				{
					bool bDeleteEdge;
					// Vertices freed by deleting an edge are collected so they can be checked
					// again below.
					m_vTI.m_brep.DeleteEdgeIfTopological(pEdge, false, out bDeleteEdge, vDeletedVerts);
					if (bDeleteEdge)
						vDegree2Vertices.AddRange(vDeletedVerts);
				}
			}
			// Seams are split before vertices are cleaned up. The vertex pass then sees the final
			// edge layout.
			m_vTI.m_brep.SplitAtSeams(false, null, false, false, null);
			List<IwVertex> vCommonVerts = new List<IwVertex>(64);
			List<IwVertex> vOtherCommonVerts = new List<IwVertex>(64);
			m_vTI.GetCommonVertices(vCommonVerts, vOtherCommonVerts);
			// The candidate vertices are the common vertices, the degree-2 vertices left by
			// deleted edges, and the vertices the intersector created. AddUnique stops a vertex
			// from being tested twice.
			for (int ic = 0; ic < vDegree2Vertices.Count; ic++)
				ArrayListUtils.AddUnique(vCommonVerts, vDegree2Vertices[ic]);
			for (int inv = 0; inv < m_vTI.m_newVertices.Count; inv++)
				ArrayListUtils.AddUnique(vCommonVerts, m_vTI.m_newVertices[inv]);
			for (int ic = 0; ic < vCommonVerts.Count; ic++)
			{
				IwVertex pCommonVert = vCommonVerts[ic];
				bool bDeleted;
				m_vTI.m_brep.DeleteVertexIfTopological(pCommonVert, out bDeleted);
			}
		}
		/// <summary>
		/// This method evaluates postfix trees. A non-negative entry pushes rBreps[entry] and moves
		/// it out of the list. Entries -1 to -4 pop two breps and push the result of union,
		/// intersection, difference or merge.
		/// </summary>
		public static void BooleanTrees(List<IwBrep> rBreps, List<int> rPostFixTrees)
		{
			List<IwBrep> vWorkingBreps = new List<IwBrep>();
			for (int it = 0; it < rPostFixTrees.Count; it++)
			{
				int iTree = rPostFixTrees[it];
				if (iTree >= 0)
				{
					IwBrep pNewBrep = rBreps[iTree];
					// The slot is nulled so the consumed operand is not appended again at the end.
					rBreps[iTree] = null;
					vWorkingBreps.Add(pNewBrep);
				}
				else
				{
					// A binary operator needs two operands on the stack.
					if (vWorkingBreps.Count < 2)
						IwAssert.Fails();
					// The last brep pushed is the operand and the one below it is the base. This
					// order matters for difference.
					IwBrep pOperandBrep = vWorkingBreps[vWorkingBreps.Count - 1];
					ArrayListUtils.RemoveLast(vWorkingBreps);
					IwBrep pBaseBrep = vWorkingBreps[vWorkingBreps.Count - 1];
					ArrayListUtils.RemoveLast(vWorkingBreps);
					// The looser of the two tolerances is used so that neither operand is
					// over-constrained.
					double dBaseTol = Math.Max(pBaseBrep.Tolerance, pOperandBrep.Tolerance);
					double dAngleTol = IwMath.DegreesToRadians(20);
					IwBrep pNewBrep = null;
					bool bAbort = false;
					using (IwMerge pMerge = new IwMerge(pBaseBrep, pOperandBrep, dBaseTol, dAngleTol))
					{
						if (iTree == -1)
							try { pMerge.ManifoldBoolean(IwBooleanOperationType.Union, out pNewBrep); }
							catch { bAbort = true; }
						else if (iTree == -2)
							try { pMerge.ManifoldBoolean(IwBooleanOperationType.Intersection, out pNewBrep); }
							catch { bAbort = true; }
						else if (iTree == -3)
							try { pMerge.ManifoldBoolean(IwBooleanOperationType.Difference, out pNewBrep); }
							catch { bAbort = true; }
						else if (iTree == -4)
							try { pMerge.ManifoldBoolean(IwBooleanOperationType.Merge, out pNewBrep); }
							catch { bAbort = true; }
						else
							IwAssert.Fails();
					}
					// A null result is pushed when the boolean threw. The loop then stops, and
					// later tree entries are left unevaluated.
					vWorkingBreps.Add(pNewBrep);
					if (bAbort)
						break;
				}
			}
			// Any brep not used by a tree is passed through to the output.
			for (int i = 0; i < rBreps.Count; i++)
			{
				if (rBreps[i] != null)
					vWorkingBreps.Add(rBreps[i]);
			}

			rBreps.Clear();
			rBreps.AddRange(vWorkingBreps);
		}
		/// <summary>
		/// This method splits a brep with several non-void regions into one brep per region.
		/// </summary>
		public static void BreakVolumes(IwBrep pBrep, List<IwBrep> rBreps)
		{
			List<IwRegion> vRegions = new List<IwRegion>(64);
			pBrep.GetRegions(vRegions);
			// Two regions or fewer are taken to be one solid and its outside, so the brep is
			// returned unchanged.
			if ( vRegions.Count <= 2)
			{
				rBreps.Add(pBrep);
				return;
			}
			int nGoodRegions = 0; 
			for (int ireg = 0; ireg < vRegions.Count; ireg++)
			{
				IwRegion pReg = vRegions[ireg];

				if (! pReg.IsVoidRegion)
				{
					nGoodRegions++;
				}
			}
			// If only one region is solid, the brep is not split. Extra void regions do not cause
			// a split.
			if (nGoodRegions <= 1)
			{
				rBreps.Add(pBrep);
				return;
			}

			List<IwFace> vAllFaces = new List<IwFace>(256);
			for (int ireg = 0; ireg < vRegions.Count; ireg++)
			{
				IwRegion pReg = vRegions[ireg];

				if (! pReg.IsVoidRegion)
				{
					// GetFaces is expected to refill vAllFaces for each region.
					pReg.GetFaces(vAllFaces);
					IwBrep pNewBrep = new IwBrep();
					pNewBrep.SetTolerance(pBrep.Tolerance, false);
					pBrep.CopyFaces(vAllFaces, pNewBrep, null);
					// Each copied brep needs its own infinite region before it can be used as a
					// standalone solid.
					pNewBrep.FindAndSetInfiniteRegion(null);
					rBreps.Add(pNewBrep);
				}
			}
		}
		/// <summary>
		/// This method cuts stocks with cutters. It can produce stock minus cutters, cutter minus
		/// stocks, and the stock-cutter intersections, each selected by a flag. The cutter list is
		/// replaced with its volume decomposition.
		/// </summary>
		public static void BrepCutter(bool bStockOutside, bool bStockInside, bool bCutterOutside, List<IwBrep> sBaseBreps,
			List<IwBrep> sCutterBreps, List<IwBrep> rResultsStockOutside, List<IwBrep> rResultsStockInside,
			List<IwBrep> rResultsCutterOutside)
		{
			rResultsStockOutside.Clear();
			rResultsStockInside.Clear();
			rResultsCutterOutside.Clear();
			List<IwFace> vAllFaces = new List<IwFace>(256);
			// With no stock, or no output requested, the cutters are moved unchanged into the
			// cutter-outside result.
			if ( sBaseBreps.Count == 0 || (!bStockOutside && !bCutterOutside  && !bStockInside))
			{
				rResultsCutterOutside.AddRange(sCutterBreps);
				sCutterBreps.Clear();
				return;
			}

			double dAngleTol = IwMath.DegreesToRadians(20.0);

			if (bStockOutside)
			{
				for (int ib = 0; ib < sBaseBreps.Count; ib++)
				{
					IwBrep pBrep = sBaseBreps[ib];
					IwExtent3d? aBox = pBrep.CalculateBoundingBox();
					if (aBox == null)
						continue;
					IwExtent3d vExtent = aBox.Value;
					IwBrep pWorkBrep = pBrep;
					// The stock is copied only when a later pass still needs the original.
					// Otherwise it is consumed in place.
					if (bCutterOutside | bStockInside)
						pWorkBrep = new IwBrep(pBrep);
					for ( int it = 0; it < sCutterBreps.Count; it++)
					{
						IwBrep pCutterBrep = sCutterBreps[it];
						double dWorkTol = Math.Max(pCutterBrep.Tolerance, pBrep.Tolerance);
						IwExtent3d? bBox = pCutterBrep.CalculateBoundingBox();
						if (bBox == null)
							continue;
						IwExtent3d vCutterExtent = bBox.Value;
						// A cutter whose bounding box does not touch the stock cannot change it.
						if ( vExtent.AreDisjoint(vCutterExtent, 1E-10))
							continue;
						// The cutter is copied because the boolean takes the operand over.
						IwBrep pCutterOperand = new IwBrep(pCutterBrep);
						IwBrep pNewBreps;
						using ( IwMerge pMerge = new IwMerge(pWorkBrep, pCutterOperand, dWorkTol, dAngleTol))
						{
							pMerge.ManifoldBoolean(IwBooleanOperationType.Difference, out pNewBreps);
						}
						pNewBreps.GetFaces(vAllFaces);
						// A difference with no faces means the stock was consumed completely, so
						// no later cutter needs to be applied.
						if (vAllFaces.Count > 0)
						{
							pWorkBrep = pNewBreps;
						}
						else
						{
							pWorkBrep = null;
							break;
						}
					}
					if (pWorkBrep != null)
					{
						BreakVolumes(pWorkBrep, rResultsStockOutside);
					}
				}
				// If only the stock-outside result was requested, the cutter decomposition is
				// skipped.
				if (!bCutterOutside && ! bStockInside)
					return;
			}
			List<IwBrep> vDecomposedCutterBreps = new List<IwBrep>();
			// Overlapping cutters are broken into disjoint pieces first. Otherwise their overlaps
			// would be counted twice in the later passes.
			VolumeDecompose(sCutterBreps, vDecomposedCutterBreps);
			sCutterBreps.Clear();
			sCutterBreps.AddRange(vDecomposedCutterBreps);
			if (bCutterOutside)
			{
				vDecomposedCutterBreps.Clear();
				for (int ib = 0; ib < sCutterBreps.Count; ib++)
				{
					IwBrep pBrep = sCutterBreps[ib];
					IwExtent3d? aBox = pBrep.CalculateBoundingBox();
					if (aBox == null)
						continue;
					IwExtent3d vExtent = aBox.Value;
					// Each cutter piece is copied, so sCutterBreps is kept intact for the
					// stock-inside pass.
					IwBrep pWorkBrep = new IwBrep(pBrep);
					for (int it = 0; it < sBaseBreps.Count; it++)
					{
						IwBrep pStockBrep = sBaseBreps[it];
						IwExtent3d? bBox = pStockBrep.CalculateBoundingBox();
						if (bBox == null)
							continue;
						IwExtent3d vStockExtent = bBox.Value;
						double dWorkTol = Math.Max(pBrep.Tolerance, pStockBrep.Tolerance);
						if (vStockExtent.AreDisjoint(vExtent, 1E-10))
							continue;
						IwBrep pStockOperand = new IwBrep(pStockBrep);
						IwBrep pNewBreps;
						using (IwMerge pMerge = new IwMerge(pWorkBrep, pStockOperand, dWorkTol, dAngleTol))
						{
							pMerge.ManifoldBoolean(IwBooleanOperationType.Difference, out pNewBreps);
						}
						pNewBreps.GetFaces(vAllFaces);
						if (vAllFaces.Count > 0)
						{
							pWorkBrep = pNewBreps;
						}
						else
						{
							pWorkBrep = null;
							break;
						}
					}
					if (pWorkBrep != null)
					{
						BreakVolumes(pWorkBrep, rResultsCutterOutside);
					}
				}
			}
			if (!bStockInside)
				return;
			for (int ic = 0; ic < sCutterBreps.Count; ic++)
			{
				IwBrep pCutter = sCutterBreps[ic];
				IwExtent3d? aBox = pCutter.CalculateBoundingBox();
				if (aBox == null)
					continue;
				IwExtent3d vCutterExtent = aBox.Value;
				for (int is_ = 0; is_ < sBaseBreps.Count; is_++)
				{
					IwBrep pStockBrep = sBaseBreps[is_];
					IwExtent3d? bBox = pStockBrep.CalculateBoundingBox();
					if (bBox == null)
						continue;
					IwExtent3d vStockExtent = bBox.Value;
					double dWorkTol = Math.Max(pCutter.Tolerance, pStockBrep.Tolerance);
					if (vStockExtent.AreDisjoint(vCutterExtent, 1E-10))
						continue;
					IwBrep pStockOperand = new IwBrep(pStockBrep);
					IwBrep pCutterOperand = new IwBrep(pCutter);
					IwBrep pNewBreps;
					using (IwMerge pMerge = new IwMerge(pStockOperand, pCutterOperand, dWorkTol, dAngleTol))
					{
						pMerge.ManifoldBoolean(IwBooleanOperationType.Intersection, out pNewBreps);
					}
					pNewBreps.GetFaces(vAllFaces);
					// An empty intersection skips this stock brep, and the search goes on with the
					// rest of the stock breps for this cutter.
					if (vAllFaces.Count <= 0)
						continue;
					BreakVolumes(pNewBreps, rResultsStockInside);
				}
			}
		}
		/// <summary>
		/// This method subtracts every cutter from every working stock in turn. Pieces stay in the
		/// working set for the next cutter, and disjoint stocks are carried forward unchanged.
		/// </summary>
		public static void BrepSlicer(List<IwBrep> sBaseBreps, List<IwBrep> sCutterBreps, List<IwBrep> rResults)
		{
			rResults.Clear();
			// With no stock, the cutters are passed through as the result.
			if (sBaseBreps.Count == 0 )
			{
				rResults.AddRange(sCutterBreps);
				sCutterBreps.Clear();
				return;
			}

			List<IwBrep> vWorkingBreps = new List<IwBrep>();
			vWorkingBreps.AddRange(sBaseBreps);
			List<IwBrep> vCurrentBreps = new List<IwBrep>();
			List<IwFace> vAllFaces = new List<IwFace>();
			double dAngleTol = IwMath.DegreesToRadians(20.0);

			foreach(var pBrep in sCutterBreps)
			{
				foreach (var pRegion in pBrep.GetRegions())
				{
					// Every cutter region is marked void before any cut is made.
					pRegion.IsVoidRegion = true;
				}
			}
			for (int ib = 0; ib < sCutterBreps.Count; ib++)
			{
				vCurrentBreps.Clear();
				IwBrep pCutter = sCutterBreps[ib];
				IwExtent3d? aBox = pCutter.CalculateBoundingBox();
				if (aBox == null)
					continue;
				IwExtent3d vCutterExtent = aBox.Value;
				for (int is_ = 0; is_ < vWorkingBreps.Count; is_++)
				{
					IwBrep pStockBrep = vWorkingBreps[is_];
					IwExtent3d? bBox = pStockBrep.CalculateBoundingBox();
					if (bBox == null)
						continue;
					IwExtent3d vStockExtent = bBox.Value;
					double dWorkTol = Math.Max(pCutter.Tolerance, pStockBrep.Tolerance);
					// A disjoint stock is moved forward unchanged.
					if (vStockExtent.AreDisjoint(vCutterExtent, 1E-10))
					{
						vCurrentBreps.Add(pStockBrep);
						vWorkingBreps[is_] = null;
						continue;
					}

					IwBrep pCutterOperand = new IwBrep(pCutter);
					IwBrep pNewBreps;
					using (IwMerge pMerge = new IwMerge(pStockBrep, pCutterOperand, dWorkTol, dAngleTol))
					{
						pMerge.ManifoldBoolean(IwBooleanOperationType.Difference, out pNewBreps);
					}
					pNewBreps.GetFaces(vAllFaces);
					// Stocks that the cutter consumes completely are dropped.
					if (vAllFaces.Count > 0)
					{
						vCurrentBreps.Add(pNewBreps);
					}
				}
				vWorkingBreps.Clear();
				vWorkingBreps.AddRange(vCurrentBreps);
				vCurrentBreps.Clear();
			}
			rResults.AddRange(vWorkingBreps);
		}

		/// <summary>
		/// Returns the operand keep flag.
		/// </summary>

		public bool GetKeepOperand()
		{
			return m_bKeepOperand;
		}

		/// <summary>
		/// The topology intersector used by this merge.
		/// </summary>

		public IwTopologyIntersector TopologyIntersector
		{
			get { return m_vTI; }
		}

		/// <summary>
		/// Reports whether the intersection loop was found to be closed during the last boolean.
		/// </summary>

		public bool IsIntersectionLoopClosed()
		{
			return m_bIntersectionLoopClosed;
		}

		/// <summary>
		/// Provides a method to selectively merge faces based on the face being
		/// in a given faceuse shell's region and the operation type. The faceuses should
		/// be an other downward/upward pair.
		/// </summary>
		/// <remarks>
		/// Merges a pair of faceuses of an edge into the current brep.
		/// 
		/// If the faceuse that is the same as the faceuse to merge already exist within
		/// the merge region, this function will just copy over the face notification.
		/// 
		/// If both faceuses have conjugate faces, the function will:
		/// 1) merge the vertex loops on the faceuse which has the face to merge.
		/// 2) create a ring list of edges for the faceuse that does not have a conjugate face.
		/// 3) create a face from the faceuse's surface, uv domain, ring list of edges, and
		///   a list of vertices to merge face geometry (not a face).
		/// 4) copy over the notifications from the face to merge.
		///
		/// </remarks>

		public void MakeFaceuse(IwFaceuse pFaceuseToMakeInBrep, IwRegion pOptRegion)
		{
			IwFace pExistingFace = m_vTI.GetBrep(pFaceuseToMakeInBrep.Face) as IwFace;
			IwFaceuse pOtherFaceuse = pFaceuseToMakeInBrep.OtherFaceuse;
			// If the other side of this faceuse lies in the other brep's infinite region while
			// this faceuse does not, the faceuse on the outside is used instead.
			if (pOtherFaceuse.Shell.Region == m_vTI.m_otherBrep.InfiniteRegion &&
				pFaceuseToMakeInBrep.Shell.Region != m_vTI.m_otherBrep.InfiniteRegion)
				pFaceuseToMakeInBrep = pOtherFaceuse;
			// A face that already has a counterpart only receives the notification, so a face is
			// never rebuilt twice.
			if (pExistingFace != null)
			{
				pFaceuseToMakeInBrep.Face.CopyNotification(pExistingFace);
				return;
			}

			List<IwEdgeuse> vEdgeUsesToMerge = new List<IwEdgeuse>();
			List<IwVertex> vVertsToMerge = new List<IwVertex>();
			List<IwLoopuse> vLoopUses = new List<IwLoopuse>();
			List<IwVertexuse> vVertUses = new List<IwVertexuse>();
			List<IwEdgeuse> vEdgeUses = new List<IwEdgeuse>();
			List<int> vNumberOfEdges = new List<int>();
			List<IwVector3d> vCheckPoints = new List<IwVector3d>();
			List<IwVertex> vToolVertices = new List<IwVertex>();

			// Find the region

			IwRegion pRegion = pOptRegion;

			// The first way to find the region is from an edge already joined into the brep. The
			// radial sector around that edge gives the enclosing region.
			if (pRegion == null)
			{
				pFaceuseToMakeInBrep.GetEdgeuses(vEdgeUses);

				for (int ie = 0; ie < vEdgeUses.Count; ie++)
				{
					IwEdgeuse pEdgeuse = vEdgeUses[ie];
					IwEdge pEdge = pEdgeuse.Edge;
					IwEdge pJoinedEdge = m_vTI.GetBrep(pEdge) as IwEdge;
					if (pJoinedEdge == null)
						continue;

					// The edge uses have been merged, or no merge was done.
					// Just copy the region where the faceuse is located

					if (pJoinedEdge.FindRadialSector(
						pEdgeuse,
						null,
						IwOrientationType.SameOrientation,
						out IwEdgeuse pSectorEdgeuse,
						out IwFaceuse _,
						(p1, p2) => m_vTI.SurfacesHaveBeenFoundToBeCoincident(p1, p2)) == 0)
					{
						if (pSectorEdgeuse == null)
							IwAssert.Fails();

						pRegion = pSectorEdgeuse.Shell.Region;
						break;
					}
				}
			}

			// The second way applies when all edges are already merged and share one brep face.
			// The faces are then related directly and no new face is made.
			if (pRegion == null)
			{
				pFaceuseToMakeInBrep.GetEdgeuses(vEdgeUses);

				if (vEdgeUses.Count > 0)
				{
					IwEdgeuse pEdgeuse = vEdgeUses[0];
					IwEdge pEdge = pEdgeuse.Edge;
					if (m_vTI.GetBrep(pEdge) is IwEdge pEdgeToTest)
					{
						List<IwFace> vCommonFaces = new List<IwFace>();
						pEdgeToTest.GetFaces(vCommonFaces);

						HashSet<IwFace> vCommonFacesInCurrentBrep = vCommonFaces.ToHashSet();
						// Face sets are intersected edge by edge. Any unmerged edge clears the
						// set, and the method falls through to point classification.
						vEdgeUses.RemoveAt(0);
						foreach (var v1 in vEdgeUses)
						{
							var v2 = m_vTI.GetBrep(v1.Edge) as IwEdge;
							if (v2 == null)
							{
								vCommonFacesInCurrentBrep.Clear();
								break;
							}

							v2.GetFaces(vCommonFaces);
							vCommonFacesInCurrentBrep.IntersectWith(vCommonFaces);
						}

						if (vCommonFacesInCurrentBrep.Count > 0)
						{
							IwFace pCommonFace = null;
							foreach (var v in vCommonFacesInCurrentBrep)
							{
								pCommonFace = v;
								break;
							}

							m_vTI.Relate(pCommonFace, pFaceuseToMakeInBrep.Face);

							// Done
							return;
						}
					}
				}

				// A face with no edges is classified by its vertices that are not yet merged.
				// Otherwise one point on each edge that is not yet merged is used.
				if (vEdgeUses.Count == 0)
				{
					pFaceuseToMakeInBrep.Face.GetVertices(vToolVertices);
					if (vToolVertices.Count == 0)
						IwAssert.Fails();

					foreach (var pVertex in vToolVertices)
					{
						IwVertex pVertexOnOtherSide = m_vTI.GetBrep(pVertex) as IwVertex;
						if (pVertexOnOtherSide != null)
							continue;
						vCheckPoints.Add(pVertex.Point);
					}
				}
				else
					for (int ie = 0; ie < vEdgeUses.Count; ie++)
					{
						IwEdge pEdge = vEdgeUses[ie].Edge;
						IwEdge pEdge1 = m_vTI.GetBrep(pEdge) as IwEdge;
						if (pEdge1 != null)
							continue;
						// The parameter 0.456789 is a point inside the interval, away from the
						// ends. It keeps the test point off the vertices.
						pEdge.Curve.EvaluatePoint(pEdge.Interval.Evaluate(0.456789), out IwVector3d vToolCheckPoint);
						vCheckPoints.Add(vToolCheckPoint);
					}

				foreach (IwVector3d vCheckPoint in vCheckPoints)
				{
					IwPointClass vPointClass = new IwPointClass();
					bool bToolSave = m_vTI.m_brep.EditingEnabled;
					// Editing is turned off while the point is classified, and the finally block
					// restores the previous state.
					m_vTI.m_brep.EditingEnabled = false;
					try
					{
						m_vTI.m_brep.Point3DClassify(vCheckPoint, 0.0, false, ref vPointClass);
					}
					finally
					{
						m_vTI.m_brep.EditingEnabled = bToolSave;
					}

					// Only a point that lands inside a region decides it. Points on faces, edges
					// or vertices are skipped.
					if (vPointClass.PointClass != IwPointClassType.Region)
						continue;

					pRegion = vPointClass.ObjectUsed as IwRegion;
					break;
				}
			}

			// If no region is found, the face is not made.
			if (pRegion == null)
				return;

			// find the loop use(s) and the edgeuses that are in the loops

			pFaceuseToMakeInBrep.GetLoopuses(vLoopUses);

			for (int il = 0; il < vLoopUses.Count; il++)
			{
				IwLoopuse pLoopuse = vLoopUses[il];
				pLoopuse.GetEdgeuses(vEdgeUses);

				// Vertex loops have no edges, so they add no entry to the edge-count list. Their
				// vertex is passed on its own.
				if (! pLoopuse.IsVertexLoopuse())
				{
					vNumberOfEdges.Add(vEdgeUses.Count);
				}

				// first find and merge any vertices

				pLoopuse.GetVertexuses(vVertUses);

				for (int iv = 0; iv < vVertUses.Count; iv++)
				{
					IwVertex pVertexToMerge = vVertUses[iv].Vertex;
					MergeVertex(pVertexToMerge, pRegion, out IwVertex pMergedVert);

					if (iv == 0 && pLoopuse.IsVertexLoopuse())
						vVertsToMerge.Add(pMergedVert);
				}

				// now find and merge any edges

				for (int ie = 0; ie < vEdgeUses.Count; ie++)
				{
					IwEdgeuse pEdgeUse = vEdgeUses[ie];
					IwEdge pEdgeToMerge = pEdgeUse.Edge;

					MergeEdge(pEdgeUse, pRegion, out IwEdge pMergedEdge);

					// Now figure out the orientation of the edgeuses

					IwVertex pVertex = pEdgeUse.Vertexuse.Vertex;
					IwVertex pOtherVertex = pEdgeToMerge.GetOtherVertex(pVertex);
					IwEdgeuse pPrimaryEdgeuse = pMergedEdge.PrimaryEdgeuse;
					IwVertex pMergePrimaryVertex = pPrimaryEdgeuse.Vertexuse.Vertex;
					IwVertex pMergePrimaryOtherVertex = pMergedEdge.GetOtherVertex(pMergePrimaryVertex);
					IwOrientationType eLocalOrientation = IwOrientationType.UnknownOrientation;

					// A closed edge has the same vertex at both ends, so the vertices cannot give
					// its direction. The tangents at its start are compared instead.
					if (pVertex == pOtherVertex)
					{
						// the edge is closed, and we can use the
						// normal direction from the first point to determine the orientation

						IwVector3d vPoint = new IwVector3d();
						IwVector3d vStartDir = new IwVector3d();
						IwVector3d vNegEndDir = new IwVector3d();
						IwVector3d vMergeStartDir = new IwVector3d();
						pEdgeUse.NormalizedEvaluate(0.0, false, ref vPoint, ref vStartDir);
						pEdgeUse.NormalizedEvaluate(1.0, false, ref vPoint, ref vNegEndDir);
						vNegEndDir = -vNegEndDir;
						pPrimaryEdgeuse.NormalizedEvaluate(0.0, false, ref vPoint, ref vMergeStartDir);
						vStartDir.Unitize();
						vNegEndDir.Unitize();
						vMergeStartDir.Unitize();
						if (vStartDir.Dot(vMergeStartDir) > vNegEndDir.Dot(vMergeStartDir))
							eLocalOrientation = pPrimaryEdgeuse.Orientation;
						else
							eLocalOrientation = IwMath.ReverseOrientation(pPrimaryEdgeuse.Orientation);

					}
					else // edge is not closed so just use the vertices to test
					{
						IwVertex pMergeVertex = m_vTI.GetBrep(pVertex) as IwVertex;

						IwAssert.NotNull(pMergeVertex);
						if (pMergePrimaryVertex == pMergeVertex)
							eLocalOrientation = pPrimaryEdgeuse.Orientation;
						else if (pMergePrimaryOtherVertex == pMergeVertex)
							eLocalOrientation = IwMath.ReverseOrientation(pPrimaryEdgeuse.Orientation);
						else
							IwAssert.Fails();
					}

					// The search is first limited to the target region. If that fails, it is
					// repeated with no region restriction.
					if (pMergedEdge.FindRadialSector(pEdgeUse, pRegion, eLocalOrientation, 
						out IwEdgeuse pSectorEdgeuse, out _,
						(s1, s2) => m_vTI.SurfacesHaveBeenFoundToBeCoincident(s1, s2)) != 0)
					{
						pMergedEdge.FindRadialSector(pEdgeUse, null, eLocalOrientation,
							out pSectorEdgeuse, out _,
							(s1, s2) => m_vTI.SurfacesHaveBeenFoundToBeCoincident(s1, s2));
					}

					if (pSectorEdgeuse == null)
						IwAssert.Fails();

					vEdgeUsesToMerge.Add(pSectorEdgeuse);
				} // end of edgeuse loop
			} // end of loopuse loop

			// Now we actually make the face. We need a surface, uvdomain,
			// list of number of edgeuses, list of edgeuses, list of vertices,
			// and orientation.

			IwFace pFaceToMake = pFaceuseToMakeInBrep.Face;
			IwSurface pFaceSurface = pFaceToMake.Surface;
			
			// Now need to copy the surface if it does not already exist

			IwSurface pNewSurf = (IwSurface)m_vTI.GetBrep(pFaceSurface);
			// When composites are off, each face gets its own surface copy, even when a copy
			// already exists.
			if (pNewSurf == null || m_vTI.m_brep.MakeComposites == false)
			{
				pFaceSurface.Copy(out pNewSurf);
				IwAssert.NotNull((IwSurface)pNewSurf);
				m_vTI.Relate(pNewSurf, pFaceSurface);
			}

			// Now make the face

			IwFace pNewFace = null;
			IwRegion pOldInfiniteRegion2 = null;
			// The infinite region is unset for the time MakeFace runs, while an outside faceuse is
			// built into the infinite region. It is set back both on failure and after success.
			if (pRegion == m_vTI.m_brep.InfiniteRegion && 
				pFaceuseToMakeInBrep.Shell.Region == m_vTI.m_otherBrep.InfiniteRegion &&
				pFaceuseToMakeInBrep.OtherFaceuse.Shell.Region != m_vTI.m_otherBrep.InfiniteRegion)
			{
				pOldInfiniteRegion2 = m_vTI.m_brep.InfiniteRegion;
				m_vTI.m_brep.SetInfiniteRegion(null);
			}

			try
			{
				m_vTI.m_brep.MakeFace(pRegion,
				   vNumberOfEdges,
				   vEdgeUsesToMerge,
				   vVertsToMerge,
				   pNewSurf,
				   pFaceToMake.UVDomain,
				   pFaceuseToMakeInBrep.Orientation,
				   out _, out _, out pNewFace, false, null);
			}
			catch
			{
				if (pOldInfiniteRegion2 != null)
				{
					m_vTI.m_brep.SetInfiniteRegion(pOldInfiniteRegion2);
				}
				IwAssert.Fails();
			}

			m_vTI.Relate(pNewFace, pFaceToMake);

			// Restore topology if it was changed

			if (pOldInfiniteRegion2 != null)
			{
				m_vTI.m_brep.SetInfiniteRegion(pOldInfiniteRegion2);
			}
			pFaceToMake.CopyNotification(pNewFace);
		}
		/// <summary>
		/// This method runs the same pipeline with the manifold checks off and with lamina edges
		/// intersected. The manifold flag is restored even if the boolean throws.
		/// </summary>
		public void NonManifoldBoolean(IwBooleanOperationType eOperation, out IwBrep rpResult)
		{
			bool bOldManifold = m_bManifoldBoolean;
			m_bManifoldBoolean = false;
			try
			{
				m_vTI.m_lIntersectLaminaEdges = 1;
				ManifoldBoolean(eOperation, out rpResult);
			}
			finally
			{
				m_bManifoldBoolean = bOldManifold;
			}
		}
		/// <summary>
		/// This method performs a merge with no manifold checks and no region post-processing. Both
		/// flags are restored afterwards.
		/// </summary>
		public void StitchBoolean(out IwBrep rpResult)
		{
			bool bOldManifold = m_bManifoldBoolean;
			bool bOldDoRegionPostProcessing = m_bDoRegionPostProcessing;
			m_bManifoldBoolean = false;
			m_bDoRegionPostProcessing = false;
			try
			{
				ManifoldBoolean(IwBooleanOperationType.Merge, out rpResult);
			}
			finally
			{
				m_bManifoldBoolean = bOldManifold;
				m_bDoRegionPostProcessing = bOldDoRegionPostProcessing;
			}
		}
		/// <summary>
		/// This is the core boolean. It intersects the two breps and sorts faces into keep and
		/// delete lists by operation and region voidness. It then rebuilds the kept faces of the
		/// other brep into this brep, deletes the rest, and fixes the regions. The result is the
		/// modified host brep.
		/// </summary>
		public void ManifoldBoolean(IwBooleanOperationType eOperation, out IwBrep rpResult)
		{
			rpResult = null;
			// Editing flags are saved here and restored in the finally block, whatever the
			// outcome.
			bool bBrepEditingToolSave = m_vTI.m_brep.EditingEnabled;
			bool bOtherBrepEditingToolSave = m_vTI.m_otherBrep.EditingEnabled;

			m_vTI.m_brep.EditingEnabled = true;
			m_vTI.m_otherBrep.EditingEnabled = true;

			List<IwFace> vBrepFacesToMake = new List<IwFace>();
			List<IwFace> vOtherFacesInBrepToMake = new List<IwFace>();
			List<IwFace> vOtherFacesToMake = new List<IwFace>();
			List<IwFace> vBrepFacesInOtherToMake = new List<IwFace>();
			List<IwFace> vTraversedFaces = new List<IwFace>();
			List<IwEdge> vOtherEdges = new List<IwEdge>();
			List<IwEdgeuse> vEdgeUses = new List<IwEdgeuse>();
			List<IwFace> vMakeFaces1 = new List<IwFace>();
			List<IwFace> vMakeFaces2 = new List<IwFace>();
			List<IwVertex> vVertsNeedingSpecialChecks = new List<IwVertex>();
			List<IwEdge> vEdgesNeedingSpecialChecks = new List<IwEdge>();

			try
			{
				m_vTI.m_brep.MakeComposites = true;
				m_vTI.m_otherBrep.MakeComposites = true;
				m_vTI.IntersectInsertRelate();

				bool bBrepsSufficientlyIntersected = false;
				int nBrepFixRetries = 0;

				// The outer loop restarts when a coincident-face fix changed the topology. It is
				// capped at 10 tries and then goes on with whatever it has.
				while (bBrepsSufficientlyIntersected == false)
				{
					nBrepFixRetries++;
					if (nBrepFixRetries > 10)
						break;
					bBrepsSufficientlyIntersected = true;

					// since we are retrying, we must clear off the old relationships

					for (int ic = 0; ic < vBrepFacesToMake.Count; ic++)
					{
						IwFace pFace = vBrepFacesToMake[ic];
						IwFace pOtherFace = m_vTI.GetOther(pFace) as IwFace;
						if (pOtherFace != null)
							m_vTI.RemoveRelationship(pFace, pOtherFace);
					}
					for (int ioc = 0; ioc < vOtherFacesToMake.Count; ioc++)
					{
						IwFace pOtherFace = vOtherFacesToMake[ioc];
						IwFace pFace = m_vTI.GetOther(pOtherFace) as IwFace;
						if (pFace != null)
							m_vTI.RemoveRelationship(pOtherFace, pFace);
					}
					vBrepFacesToMake.Clear();
					vOtherFacesInBrepToMake.Clear();
					vOtherFacesToMake.Clear();
					vBrepFacesInOtherToMake.Clear();
					vTraversedFaces.Clear();

					bool bSectorsFound = false;
					int nSectorRetries = 0;

					// in case we needed to retry and the sectoring is wrong
					while (bSectorsFound == false)
					{
						nSectorRetries++;
						if (nSectorRetries > 10)
							break;
						bSectorsFound = true;

						// A new mark generation makes all earlier marks stale, so IsMarked only
						// reflects this pass.
						IwTopology.NewMark();

						m_vTI.GetCommonEdges(m_vEdges, m_vOtherEdges);

						for (int iEdge = 0; iEdge < m_vEdges.Count; iEdge++)
						{
							IwEdge pEdge = m_vEdges[iEdge];
							IwEdge pOtherEdge = m_vOtherEdges[iEdge];
							pEdge.Mark();
							pOtherEdge.Mark();
						}

						m_vTI.GetCommonVertices(m_vVertices, m_vOtherVertices);

						for (int ivert = 0; ivert < m_vVertices.Count; ivert++)
						{
							IwVertex pVertex = m_vVertices[ivert];
							IwVertex pOtherVertex = m_vOtherVertices[ivert];
							pVertex.Mark();
							pOtherVertex.Mark();

							// If a vertex intersection is in the middle of a shell,
							// and the vertex's intersection is not with a lamina edge,
							// then we have a problem....

							pVertex.GetEdges(vEdgesNeedingSpecialChecks);
							int nOpenEdges = 0;
							bool bLaminaFound = false;
							for (int is_ = 0; is_ < vEdgesNeedingSpecialChecks.Count; is_++)
							{
								IwEdge pEdge = vEdgesNeedingSpecialChecks[is_];
								if (pEdge.IsLamina())
									bLaminaFound = true;
								if (m_vTI.GetOther(pEdge) != null)
									nOpenEdges++;
								if (pEdge.IsClosed())
									nOpenEdges++;
							}
							// If exactly one incident edge is common or closed, the intersection
							// curve ends in the middle of a shell. Such a vertex is reintersected,
							// or kept for gap fixing.
							if (nOpenEdges == 1 && !bLaminaFound)
							{
								bool bReIntersectionDone = false;
								m_vTI.m_bTopologyDeleted = false;
								if (bLaminaFound == false && m_bManifoldBoolean)
								{
									m_vTI.CloseIntersectionLoop(pVertex, out bReIntersectionDone);
									if (!bReIntersectionDone)
										m_vTI.ReIntersectAtVertex(pVertex, pOtherVertex, out bReIntersectionDone);
								}
								// A topology change makes the common lists stale, so the sector
								// search starts again.
								if (bReIntersectionDone || m_vTI.m_bTopologyDeleted)
								{
									bSectorsFound = false;
									break;
								}
								vVertsNeedingSpecialChecks.Add(pVertex);
							}
						} // end of finding vertices

						// Gaps are only fixed when at least two dangling vertices exist to join.
						if (bSectorsFound && vVertsNeedingSpecialChecks.Count > 1 && m_bManifoldBoolean)
						{
							m_vTI.FixGaps(vVertsNeedingSpecialChecks, out bool bCheckAgainForCommons);
							if (bCheckAgainForCommons)
							{
								// Check the topology again to see
								// if anything changed
								bSectorsFound = false;
								vVertsNeedingSpecialChecks.Clear();
							}
						}
					}
					// The loop counts as closed unless some common vertex still has exactly one
					// common or closed edge.
					m_bIntersectionLoopClosed = true;
					m_vTI.GetCommonVertices(m_vVertices, m_vOtherVertices);
					for (int iv = 0; iv < m_vVertices.Count; iv++)
					{
						IwVertex pVertex = m_vVertices[iv];
						IwVertex pOtherVertex = m_vOtherVertices[iv];
						pVertex.GetEdges(vEdgesNeedingSpecialChecks);
						int nOpenEdges = 0;
						for (int ie = 0; ie < vEdgesNeedingSpecialChecks.Count; ie++)
						{
							IwEdge pEdge = vEdgesNeedingSpecialChecks[ie];
							if (m_vTI.GetOther(pEdge) != null)
								nOpenEdges++;
							if (pEdge.IsClosed())
								nOpenEdges++;
						}

						if (nOpenEdges == 1)
						{
							m_bIntersectionLoopClosed = false;
							break;
						}
					}
					// For imprinting without keeping the operand, the method returns right after
					// intersection and no faces are sorted. Clearing m_otherBrep also skips the
					// other brep's editing restore.
					if (m_bImprinting && m_bKeepOperand == false)
					{
						// This is the imprinting case
						m_vTI.m_otherBrep = null; // So now we own this operand brep
						rpResult = m_vTI.m_brep; // and the brep is here too
						return;
					}


					if (eOperation == IwBooleanOperationType.PartialMerge)
					{
						// this is the partial merge mode.
						// We need to mark all the surfaces on the other brep that 
						// are not to be in the mix with the other brep....

						m_vTI.m_otherBrep.GetFaces(vBrepFacesInOtherToMake);
						for (int i = 0; i < vBrepFacesInOtherToMake.Count; i++)
						{
							IwFace pOtherFace = vBrepFacesInOtherToMake[i];
							IwSurface pOtherSurface = pOtherFace.Surface;

							// the subset is specified on the other surface. In this
							// case we need to temporarily mark that surface so it is not
							// checked during get common edges operation

							if (m_vTI.m_pSubset != null)
							{
								if (!m_vTI.m_pSubset.ContainsKey(pOtherSurface))
									pOtherFace.Mark();
							}
						}
						vBrepFacesInOtherToMake.Clear();
					}

					m_vTI.GetCommonEdges(m_vEdges, m_vOtherEdges);
					m_vTI.GetCommonVertices(m_vVertices, m_vOtherVertices);

					for (int ie = 0; ie < m_vEdges.Count; ie++)
					{
						IwEdge pEdge = m_vEdges[ie];
						IwEdge pOtherEdge = m_vOtherEdges[ie];
						pEdge.GetEdgeuses(vEdgeUses);
						// We are checking on each side of the edgeuse,
						// so start from the same sector and then jump over to the
						// other side
						for (int iedgeuse = 0; iedgeuse < vEdgeUses.Count; iedgeuse++)
						{
							IwEdgeuse pEdgeuse = vEdgeUses[iedgeuse];
							// Edgeuses come in mate pairs. The second increment steps over the
							// mate, so each side is visited once.
							iedgeuse++;
							if (pEdgeuse.IsShellEdgeuse())
								continue;
							IwFace pFace = pEdgeuse.Face;
							if (pFace.IsMarked())
								continue;

							// A zero result means a sector was found. It gives either a coincident
							// faceuse or a bounding edgeuse.
							if (pOtherEdge.FindRadialSector(pEdgeuse, null,
								IwOrientationType.SameOrientation, out
								IwEdgeuse pOtherEdgeuse, out
								IwFaceuse pOtherFaceuse,
								(s1, s2) => m_vTI.SurfacesHaveBeenFoundToBeCoincident(s1, s2)) == 0)
							{
								if (pOtherFaceuse != null)
								{
									// This is the easy case that the faceuses are coincident

									IwShell pOtherShell1 = pOtherFaceuse.Shell;
									IwRegion pOtherRegion1 = pOtherFaceuse.OtherFaceuse.Shell.Region;
									IwRegion pRegionToMake1 = pOtherShell1.Region;
									IwShell pOtherShell2 = pEdgeuse.Shell;
									IwRegion pOtherRegion2 = pEdgeuse.Mate.Shell.Region;
									IwRegion pRegionToMake2 = pOtherShell2.Region;

									bool bNoSenseOut = false;
									bool bSensedOut = false;

									// If a region is the same on both sides,
									// then the faces are coincident and can be
									// made without trading relationships.

									if (pRegionToMake2 == pOtherRegion2 ||
										pRegionToMake1 == pOtherRegion1)
									{
										bNoSenseOut = true;
									}
									if (pRegionToMake2.IsVoidRegion == pRegionToMake1.IsVoidRegion)
									{
										if (pOtherRegion1.IsVoidRegion != pOtherRegion2.IsVoidRegion)
										{
											bNoSenseOut = true;
										}
										else
											bSensedOut = true;
									}

									IwFace pFace1 = pEdgeuse.Face;
									IwFace pFace2 = pOtherFaceuse.Face;
									if (!pFace2.IsMarked())
									{
										FixFoundFaceCoincidence(pFace1, pFace2,
											vMakeFaces1, vMakeFaces2, out bool bChangedTopo);
										// This case handles deltas and fins, where it takes 2
										// outer face intersections to merge the 3 surfaces
										if (bChangedTopo)
										{
											// After a topology change, all sorted lists are
											// cleared by restarting the outer loop.
											bBrepsSufficientlyIntersected = false;
											break;
										}

										for (int ift = 0; ift < vMakeFaces1.Count; ift++)
										{
											pFace1 = vMakeFaces1[ift];
											pFace2 = vMakeFaces2[ift];
											if (pFace1.IsMarked())
												continue;
											if (pFace2.IsMarked())
												continue;

											m_vTI.Relate(pFace1, pFace2);

											// Mark the faces as being related
											pFace1.Mark();
											pFace2.Mark();

											switch (eOperation)
											{
												case IwBooleanOperationType.Union:
													if (bSensedOut || bNoSenseOut)
													{
														vBrepFacesToMake.Add(pFace1);
														vOtherFacesInBrepToMake.Add(pFace2);
													}
													else
													{
														vOtherFacesToMake.Add(pFace1);
														vBrepFacesInOtherToMake.Add(pFace2);
													}
													break;
												case IwBooleanOperationType.Intersection:
													if (bSensedOut || bNoSenseOut)
													{
														vBrepFacesToMake.Add(pFace1);
														vOtherFacesInBrepToMake.Add(pFace2);
													}
													else
													{
														vOtherFacesToMake.Add(pFace1);
														vBrepFacesInOtherToMake.Add(pFace2);
													}
													break;
												case IwBooleanOperationType.Difference:
													if (bSensedOut && !bNoSenseOut)
													{
														vOtherFacesToMake.Add(pFace1);
														vBrepFacesInOtherToMake.Add(pFace2);
													}
													else
													{
														vBrepFacesToMake.Add(pFace1);
														vOtherFacesInBrepToMake.Add(pFace2);
													}
													break;
												case IwBooleanOperationType.Merge:
												case IwBooleanOperationType.PartialMerge:
													vBrepFacesToMake.Add(pFace1);
													vOtherFacesInBrepToMake.Add(pFace2);
													break;
												default:
													break;
											}
										} // end of make faces from edges loop
									}
								}

								else if (pOtherEdgeuse != null)
								{
									// this is the shared edge case, so trace the wire
									// and selectively mark the faces based on the operation


									IwTopologyTraverser vTopologyTraverser = new IwTopologyTraverser();
									// Every face reachable without crossing a common edge shares
									// one fate, so the whole group is sorted at once.
									vTopologyTraverser.CollectFaces(pFace, vTraversedFaces);

									IwRegion pRegionToKeep = pOtherEdgeuse.Shell.Region;

									// When a callback is set, it does the face selection and the
									// built-in rules are skipped.
									if (m_pMergeCallBack != null)
									{
										bool bInsideOtherBody = m_pMergeCallBack.IsInOtherVoidRegion(pEdgeuse, pOtherEdgeuse);
										m_pMergeCallBack.BrepSelectFaces(eOperation, m_vTI.m_brep, bInsideOtherBody, 
											vBrepFacesToMake, vOtherFacesToMake, vTraversedFaces);
									}
									else
									{

										switch (eOperation)
										{
											case IwBooleanOperationType.Union:
												if (pRegionToKeep.IsVoidRegion)
												{
													vBrepFacesToMake.AddRange(vTraversedFaces);
												}
												else
												{
													vOtherFacesToMake.AddRange(vTraversedFaces);
												}
												break;
											case IwBooleanOperationType.Intersection:
												if (pRegionToKeep.IsVoidRegion)
												{
													vOtherFacesToMake.AddRange(vTraversedFaces);
												}
												else
												{
													vBrepFacesToMake.AddRange(vTraversedFaces);
												}
												break;
											case IwBooleanOperationType.Difference:
												if (pRegionToKeep.IsVoidRegion)
												{
													vBrepFacesToMake.AddRange(vTraversedFaces);
												}
												else
												{
													vOtherFacesToMake.AddRange(vTraversedFaces);
												}
												break;
											case IwBooleanOperationType.Merge:
											case IwBooleanOperationType.PartialMerge:
												vBrepFacesToMake.AddRange(vTraversedFaces);
												break;
											default:
												break;
										}
									}
								}
								else
									IwAssert.Fails();
							}
						} // end of find common edges

						// Leaving the edge loop early is needed so the outer retry takes effect.
						if (!bBrepsSufficientlyIntersected) // must have been a failure to continue
							break;

						// Check the edgeuses of the other edge as well

						pOtherEdge.GetEdgeuses(vEdgeUses);

						for (int iedgeuse = 0; iedgeuse < vEdgeUses.Count; iedgeuse++)
						{
							IwEdgeuse pEdgeuse = vEdgeUses[iedgeuse];
							iedgeuse++;
							if (pEdgeuse.IsShellEdgeuse())
								continue;

							IwFace pFace = pEdgeuse.Face;
							if (pFace.IsMarked())
								continue;

							if (pEdge.FindRadialSector(pEdgeuse, null,
								IwOrientationType.SameOrientation, out
								IwEdgeuse pOtherEdgeuse, out
								IwFaceuse pOtherFaceuse,
								(s1, s2) => m_vTI.SurfacesHaveBeenFoundToBeCoincident(s1, s2)) == 0)
							{
								if (pOtherFaceuse != null)
								{
									// This is the easy case that the faceuses are coincident

									IwShell pOtherShell1 = pOtherFaceuse.Shell;
									IwRegion pOtherRegion1 = pOtherFaceuse.OtherFaceuse.Shell.Region;
									IwRegion pRegionToMake1 = pOtherShell1.Region;
									IwShell pOtherShell2 = pEdgeuse.Shell;
									IwRegion pOtherRegion2 = pEdgeuse.Mate.Shell.Region;
									IwRegion pRegionToMake2 = pOtherShell2.Region;

									bool bNoSenseOut = false;
									bool bSensedOut = false;

									// If a region is the same on both sides,
									// then the faces are coincident and can be
									// made without trading relationships.

									if (pRegionToMake1 == pOtherRegion1 ||
										pRegionToMake2 == pOtherRegion2)
									{
										bNoSenseOut = true;
									}
									if (pRegionToMake2.IsVoidRegion == pRegionToMake1.IsVoidRegion)
									{
										if (pOtherRegion1.IsVoidRegion != pOtherRegion2.IsVoidRegion)
										{
											bNoSenseOut = true;
										}
										else
											bSensedOut = true;
									}

									IwFace pFace1 = pOtherFaceuse.Face;
									IwFace pFace2 = pEdgeuse.Face;
									if (!pFace1.IsMarked())
									{
										FixFoundFaceCoincidence(pFace1, pFace2,
											vMakeFaces1, vMakeFaces2, out bool bChangedTopo);
										// This case handles deltas and fins, where it takes 2
										// outer face intersections to merge the 3 surfaces
										if (bChangedTopo)
										{
											bBrepsSufficientlyIntersected = false;
											break;
										}

										for (int ift = 0; ift < vMakeFaces1.Count; ift++)
										{
											pFace1 = vMakeFaces1[ift];
											pFace2 = vMakeFaces2[ift];
											if (pFace1.IsMarked())
												continue;
											if (pFace2.IsMarked())
												continue;

											m_vTI.Relate(pFace1, pFace2);

											// Mark the faces as being related
											pFace1.Mark();
											pFace2.Mark();

											switch (eOperation)
											{
												case IwBooleanOperationType.Union:
												case IwBooleanOperationType.Intersection:
													if (bSensedOut || bNoSenseOut)
													{
														vBrepFacesToMake.Add(pFace1);
														vOtherFacesInBrepToMake.Add(pFace2);
													}
													else
													{
														vOtherFacesToMake.Add(pFace1);
														vBrepFacesInOtherToMake.Add(pFace2);
													}
													break;
												case IwBooleanOperationType.Difference:
													if (bSensedOut && !bNoSenseOut)
													{
														vOtherFacesToMake.Add(pFace1);
														vBrepFacesInOtherToMake.Add(pFace2);
													}
													else
													{
														vBrepFacesToMake.Add(pFace1);
														vOtherFacesInBrepToMake.Add(pFace2);
													}
													break;
												case IwBooleanOperationType.Merge:
												case IwBooleanOperationType.PartialMerge:
													vBrepFacesToMake.Add(pFace1);
													vOtherFacesInBrepToMake.Add(pFace2);
													break;
												default:
													break;
											}
										} // end of make faces from edges loop
									}
								}

								else if (pOtherEdgeuse != null)
								{
									// this is the shared edge case, so trace the wire
									// and selectively mark the faces based on the operation


									IwTopologyTraverser vTopologyTraverser = new IwTopologyTraverser();
									vTopologyTraverser.CollectFaces(pFace, vTraversedFaces);

									IwRegion pRegionToKeep = pOtherEdgeuse.Shell.Region;

									if (m_pMergeCallBack != null)
									{
										bool bInsideOtherBody = m_pMergeCallBack.IsInOtherVoidRegion(pEdgeuse, pOtherEdgeuse);
										m_pMergeCallBack.OtherSelectFaces(eOperation, m_vTI.m_otherBrep, bInsideOtherBody, 
											vOtherFacesInBrepToMake, vBrepFacesInOtherToMake, vTraversedFaces);
									}
									else
									{
										switch (eOperation)
										{
											case IwBooleanOperationType.Union:
												if (pRegionToKeep.IsVoidRegion)
												{
													vOtherFacesInBrepToMake.AddRange(vTraversedFaces);
												}
												else
												{
													vBrepFacesInOtherToMake.AddRange(vTraversedFaces);
												}
												break;
											case IwBooleanOperationType.Intersection:
											case IwBooleanOperationType.Difference:
												if (pRegionToKeep.IsVoidRegion)
												{
													vBrepFacesInOtherToMake.AddRange(vTraversedFaces);
												}
												else
												{
													vOtherFacesInBrepToMake.AddRange(vTraversedFaces);
												}
												break;

											case IwBooleanOperationType.Merge:
											case IwBooleanOperationType.PartialMerge:
												vOtherFacesInBrepToMake.AddRange(vTraversedFaces);
												break;
											default:
												break;
										}
									}
								}
								else
									IwAssert.Fails();
							}
						} // end of find other's common edges

						if (!bBrepsSufficientlyIntersected) // must have been a failure to continue
							break;
					} // end of find common faces
				} // end of intersection retries

				// Handle two breps wires -or- other brep wires.
				// A wire is considered another brep wire here, if there is no common edge

				List<IwFace> vFacesTraversedInBrep = new List<IwFace>();
				List<IwFace> vFacesTraversedInOtherBrep = new List<IwFace>();
				m_vTI.m_brep.GetFaces(vFacesTraversedInBrep);

				for (int iface = 0; iface < vFacesTraversedInBrep.Count; iface++)
				{
					IwFace pFace = vFacesTraversedInBrep[iface];
					if (pFace.IsMarked())
						continue;

					// The face hasn't been marked, so it is not in the merge zone

					// Least work for the partial merge case is to just
					// include these faces in the merge.....

					if (eOperation == IwBooleanOperationType.PartialMerge ||
						eOperation == IwBooleanOperationType.Merge)
					{
						vBrepFacesToMake.Add(pFace);
						continue;
					}

					IwTopologyTraverser vTopologyTraverser = new IwTopologyTraverser();

					vTopologyTraverser.CollectFaces(pFace, vTraversedFaces);
					IwVector3d vTestPoint = new IwVector3d();
					pFace.GetEdges(vOtherEdges);

					if (vOtherEdges.Count == 0)
					{
						// Face with no edges. See if this is a sphere, torus, etc.
						// that is coincident with another sphere, torus, etc.
						// Search the other brep to see if there is one.

						List<IwFace> vOtherFaces = new List<IwFace>();
						m_vTI.m_otherBrep.GetFaces(vOtherFaces);
						// for each face in the other
						if (FindCoincidentNoEdgeFace(pFace, vOtherFaces, out IwFace pOtherFace))
						{
							pFace.Mark();
							pOtherFace.Mark();
							m_vTI.Relate(pFace, pOtherFace);
							IwFaceuse pFaceuse1 = pFace.UpwardFaceuse;
							IwFaceuse pOtherFaceuse1 = pOtherFace.UpwardFaceuse;
							IwShell pOtherShell1 = pFaceuse1.Shell;
							IwRegion pOtherRegion1 = pFaceuse1.OtherFaceuse.Shell.Region;
							IwRegion pRegionToMake1 = pOtherShell1.Region;
							IwShell pOtherShell2 = pOtherFaceuse1.Shell;
							IwRegion pOtherRegion2 = pOtherFaceuse1.OtherFaceuse.Shell.Region;
							IwRegion pRegionToMake2 = pOtherShell2.Region;

							bool bNoSenseOut = false;
							bool bSensedOut = false;

							// If a region is the same on both sides,
							// then the faces are coincident and can be
							// made without trading relationships.

							if (pRegionToMake1 == pOtherRegion1 ||
								pRegionToMake2 == pOtherRegion2)
							{
								bNoSenseOut = true;
							}
							if (pRegionToMake2.IsVoidRegion == pRegionToMake1.IsVoidRegion)
							{
								if (pOtherRegion1.IsVoidRegion != pOtherRegion2.IsVoidRegion)
								{
									bNoSenseOut = true;
								}
								else
									bSensedOut = true;
							}
							switch (eOperation)
							{
								case IwBooleanOperationType.Union:
								case IwBooleanOperationType.Intersection:
									if (bSensedOut || bNoSenseOut)
									{
										vBrepFacesToMake.Add(pFace);
										vOtherFacesInBrepToMake.Add(pOtherFace);
									}
									else
									{
										vOtherFacesToMake.Add(pFace);
										vBrepFacesInOtherToMake.Add(pOtherFace);
									}
									break;
								case IwBooleanOperationType.Difference:
									if (bSensedOut && !bNoSenseOut)
									{
										vOtherFacesToMake.Add(pFace);
										vBrepFacesInOtherToMake.Add(pOtherFace);
									}
									else
									{
										vBrepFacesToMake.Add(pFace);
										vOtherFacesInBrepToMake.Add(pOtherFace);
									}
									break;
								case IwBooleanOperationType.Merge:
								case IwBooleanOperationType.PartialMerge:
									vBrepFacesToMake.Add(pFace);
									vOtherFacesInBrepToMake.Add(pOtherFace);
									break;
								default:
									break;
							}
							continue;
						}

						List<IwVertex> vVertices = new List<IwVertex>();
						// face with no edges must be some degenerate geometry, probably a spot
						pFace.GetVertices(vVertices);
						if (vVertices.Count == 0)
							IwAssert.Fails();
						vTestPoint = (vVertices[0]).Point;
					}
					else
					{
						IwEdge pTestEdge = vOtherEdges[0];
						// The parameter 0.45678 gives a point inside the edge, away from its
						// vertices.
						pTestEdge.Curve.EvaluatePoint(pTestEdge.Interval.Evaluate(0.45678), out vTestPoint);
					}
					IwPointClass vPointClass = new IwPointClass();
					m_vTI.m_otherBrep.EditingEnabled = false;
					try
					{
						m_vTI.m_otherBrep.Point3DClassify(vTestPoint, 1E-10, false, ref vPointClass);
					}
					finally
					{
						m_vTI.m_otherBrep.EditingEnabled = true;
					}
					// The test point has to fall inside a region. A point on the boundary fails
					// the assertion.
					if (vPointClass.PointClass != IwPointClassType.Region)
						IwAssert.Fails();

					IwRegion pRegion = vPointClass.ObjectUsed as IwRegion;

					switch (eOperation)
					{
						case IwBooleanOperationType.Union:
						case IwBooleanOperationType.Difference:
							// Union and difference keep this brep's faces that lie outside the
							// other solid. Intersection keeps the faces inside it.
							if (pRegion == null || pRegion.IsVoidRegion)
							{
								vBrepFacesToMake.AddRange(vTraversedFaces);
							}
							else
							{
								vOtherFacesToMake.AddRange(vTraversedFaces);
							}
							break;
						case IwBooleanOperationType.Intersection:
							if (pRegion == null || pRegion.IsVoidRegion)
							{
								vOtherFacesToMake.AddRange(vTraversedFaces);
							}
							else
							{
								vBrepFacesToMake.AddRange(vTraversedFaces);
							}
							break;
						case IwBooleanOperationType.Merge:
						case IwBooleanOperationType.PartialMerge:
							vBrepFacesToMake.AddRange(vTraversedFaces);
							break;
						default:
							break;
					}
				}

				m_vTI.m_otherBrep.GetFaces(vFacesTraversedInBrep);
				for (int iface = 0; iface < vFacesTraversedInBrep.Count; iface++)
				{
					IwFace pFace = vFacesTraversedInBrep[iface];
					if (pFace.IsMarked())
						continue;

					IwVector3d vTestPoint = new IwVector3d();
					pFace.GetEdges(vOtherEdges);
					List<IwVector3d> vTestPoints = new List<IwVector3d>();

					if (vOtherEdges.Count == 0)
					{
						List<IwVertex> vVertices = new List<IwVertex>();
						pFace.GetVertices(vVertices);
						if (vVertices.Count == 0)
							IwAssert.Fails();
						foreach (IwVertex pVertex in vVertices)
						{
							vTestPoints.Add(pVertex.Point);
						}
					}
					else
					{
						for (int i = 0; i < vOtherEdges.Count; i++)
						{
							IwEdge pTestEdge = vOtherEdges[i];
							pTestEdge.Curve.EvaluatePoint(pTestEdge.Interval.Evaluate(0.456789), out vTestPoint);
							vTestPoints.Add(vTestPoint);
						}
					}
					IwRegion pRegion = null;
					// Points on the other brep's face are tried until one classifies into a
					// region. A point that throws is skipped.
					foreach (IwVector3d vTestPoint1 in vTestPoints)
					{
						IwPointClass vPointClass = new IwPointClass();
						m_vTI.m_brep.EditingEnabled = false;
						try
						{
							m_vTI.m_brep.Point3DClassify(vTestPoint1, 1E-10, false, ref vPointClass);
						}
						catch
						{
							continue;
						}
						finally
						{
							m_vTI.m_brep.EditingEnabled = true;
						}
						if (vPointClass.PointClass != IwPointClassType.Region)
							IwAssert.Fails();
						pRegion = vPointClass.ObjectUsed as IwRegion;
						if (pRegion != null)
							break;
					}

					if (pRegion != null)
					{
						vFacesTraversedInOtherBrep.Add(pFace);
						IwTopologyTraverser vTopologyTraverser = new IwTopologyTraverser();

						vTopologyTraverser.CollectFaces(pFace, vTraversedFaces);

						switch (eOperation)
						{
							case IwBooleanOperationType.Union:
								if (pRegion.IsVoidRegion)
								{
									vOtherFacesInBrepToMake.AddRange(vTraversedFaces);
								}
								else
								{
									vBrepFacesInOtherToMake.AddRange(vTraversedFaces);
								}
								break;
							case IwBooleanOperationType.Intersection:
							case IwBooleanOperationType.Difference:
								if (pRegion.IsVoidRegion)
								{
									vBrepFacesInOtherToMake.AddRange(vTraversedFaces);
								}
								else
								{
									vOtherFacesInBrepToMake.AddRange(vTraversedFaces);
								}
								break;
							case IwBooleanOperationType.Merge:
							case IwBooleanOperationType.PartialMerge:
								vOtherFacesInBrepToMake.AddRange(vTraversedFaces);
								break;
							default:
								break;
						}
					}
				}

				// Wires are processed for every operation except partial merge, and never in
				// cookie-cutter mode.
				if (!m_bCookieCutter && eOperation != IwBooleanOperationType.PartialMerge)
				{
					ProcessWires(eOperation);
				}

				// Faces are rebuilt unless imprinting or cookie-cutter is set. In cookie-cutter
				// mode, faces are rebuilt only when a callback is set.
				if ((!m_bImprinting && !m_bCookieCutter) || (m_bCookieCutter && m_pMergeCallBack != null))
				{
					for (int im = 0; im < vOtherFacesInBrepToMake.Count; im++)
					{
						IwFace pFace = vOtherFacesInBrepToMake[im];
						pFace.GetFaceuses(out IwFaceuse pBrepFaceuse, out IwFaceuse pOtherFaceuse);
						IwRegion eKeepingShellRegion = pOtherFaceuse.Shell.Region;
						if (m_pMergeCallBack == null)
						{
							// With no callback, the faceuse facing solid material in the other
							// brep is used. Void or infinite sides are swapped to the other end.
							if (eKeepingShellRegion == m_vTI.m_otherBrep.InfiniteRegion || eKeepingShellRegion.IsVoidRegion)
							{
								IwFaceuse pSwapFaceUse = pOtherFaceuse;
								pOtherFaceuse = pBrepFaceuse;
								pBrepFaceuse = pSwapFaceUse;
							}
						}

						switch (eOperation)
						{
							case IwBooleanOperationType.Union:
							case IwBooleanOperationType.Intersection:
							case IwBooleanOperationType.Merge:
							case IwBooleanOperationType.PartialMerge:
							case IwBooleanOperationType.InverseDifference:
								MakeFaceuse(pBrepFaceuse, null);
								break;
							// For difference, the other brep's faces are inserted reversed, as
							// cavity walls.
							case IwBooleanOperationType.Difference:
								MakeFaceuse(pOtherFaceuse, null);
								break;
							default:
								break;
						}
					}
				}

				// First delete the brep faces

				m_vTI.DeleteFaces(vOtherFacesToMake, true);

				// Fix up the void flags of the regions of the faces that were made

				for (int i = 0; i < vFacesTraversedInOtherBrep.Count; i++)
				{
					IwFace pOtherFace = vFacesTraversedInOtherBrep[i];
					IwFace pFace = m_vTI.GetBrep(pOtherFace) as IwFace;

					// There are some zero area faces that can be orphans

					if (pFace != null)
					{
						pOtherFace.GetFaceuses(out IwFaceuse pOtherDownFaceuse, out IwFaceuse pToBeDeletedfaceuse);
						pFace.GetFaceuses(out IwFaceuse pDownFaceuse, out IwFaceuse pUpFaceuse);
						// A rebuilt face takes the void flags of its source regions. Difference
						// inverts them, because the tool's solid side becomes empty.
						if (eOperation != IwBooleanOperationType.Difference)
						{
							pDownFaceuse.Shell.Region.IsVoidRegion = pOtherDownFaceuse.Shell.Region.IsVoidRegion;
							pUpFaceuse.Shell.Region.IsVoidRegion = pToBeDeletedfaceuse.Shell.Region.IsVoidRegion;
						}
						else
						{
							pDownFaceuse.Shell.Region.IsVoidRegion = !pOtherDownFaceuse.Shell.Region.IsVoidRegion;
							pUpFaceuse.Shell.Region.IsVoidRegion = !pToBeDeletedfaceuse.Shell.Region.IsVoidRegion;
						}

					}
				}

				// Since brep modifications might
				// have left a lot of single face regions that might need to be shells.
				// Just fix them up all at once with these calls

				if (m_bDoRegionPostProcessing)
				{
					// With more than two regions, or when the boolean is not manifold, shells and
					// regions are rebuilt. Two regions only need the infinite region to be found
					// again.
					if (m_vTI.m_brep.GetRegions().Count > 2 || !m_bManifoldBoolean)
					{
						m_vTI.m_brep.DoShellAndRegionFixup();
						m_vTI.m_brep.FindAndSetInfiniteRegion(null);
						m_vTI.m_brep.PropigateIsVoidRegionFlags();
					}
					else
					{
						m_vTI.m_brep.FindAndSetInfiniteRegion(null);
					}
				}

				// Do the coincident edge/coincident vertex clean up
				// Note: This edge must only be called for intersect,
				// union, or difference operations.

				if (eOperation == IwBooleanOperationType.Union ||
					eOperation == IwBooleanOperationType.Intersection ||
					eOperation == IwBooleanOperationType.Difference)
				{
					if (m_bBooleanPostProcess)
					{
						BooleanPostProcess(false);
					}
				}
				rpResult = m_vTI.m_brep;
			}
			finally
			{
				m_vTI.m_brep.EditingEnabled = bBrepEditingToolSave;
				if (m_vTI.m_otherBrep != null)
				{
					m_vTI.m_otherBrep.EditingEnabled = bOtherBrepEditingToolSave;
				}
			}
		}
		/// <summary>
		/// This method merges an edgeuse and its associated edge into pRegion.
		/// </summary>
		/// <param name="pEdgeuseInOther">The edgeuse in the other brep.</param>
		/// <param name="pRegionInBrep">The region in the current brep.</param>
		/// <param name="rpEdgeInBrep">The merged edge.</param>
		/// <remarks>
		/// Merges an edge from another brep into a region in the current brep.
		///
		/// If the edge already exists, this function simply returns the edge in the merged
		/// brep.  Otherwise, it create a new edge using the ID map to find
		/// the vertices and correctly orient the edge geometry.  
		/// 
		/// Note that this function assumes that the vertices are already a 
		/// merged version, and the data is correct.
		/// </remarks>

		public void MergeEdge(IwEdgeuse pEdgeuseInOther, IwRegion pRegionInBrep, out IwEdge rpEdgeInBrep)
		{
			IwEdge pEdgeInOther = pEdgeuseInOther.Edge;

			// first look at the created objects. This has the highest preference
			IwEdge pEdgeInBrep = m_vTI.GetBrep(pEdgeInOther) as IwEdge;

			// If the object doesn't exist in the Brep object list, copy it

			if (pEdgeInBrep == null)
			{
				IwCurve pCurveInOther = pEdgeInOther.Curve;
				IwAObject pExistingCurve = m_vTI.GetBrep(pCurveInOther);
				IwCurve pCurveInBrep = pExistingCurve as IwCurve;

				// If the object doesn't exist in the Brep object list, copy it

				if (pCurveInBrep == null || m_vTI.m_brep.MakeComposites == false)
				{
					pCurveInOther.Copy(out pCurveInBrep);
					if (pExistingCurve == null)
						m_vTI.Relate(pCurveInBrep, pCurveInOther);
				}

				// Get the vertices, if they already exist in the brep use them,
				// Otherwise merge them.

				IwVertex pVertexInOther = pEdgeuseInOther.Vertexuse.Vertex;
				IwVertex pOtherVertexInOther = pEdgeInOther.GetOtherVertex(pVertexInOther);

				// Opposite edgeuses have their ends swapped. The new edge is made with same
				// orientation, so its geometry runs along the edgeuse.
				if (pEdgeuseInOther.Orientation == IwOrientationType.OppositeOrientation)
				{
					IwVertex pSwapVert = pOtherVertexInOther;
					pOtherVertexInOther = pVertexInOther;
					pVertexInOther = pSwapVert;
				}

				IwVertex pVertexInBrep = m_vTI.GetBrep(pVertexInOther) as IwVertex;
				if (pVertexInBrep == null)
				{
					MergeVertex(pVertexInOther, pRegionInBrep, out pVertexInBrep);
				}

				IwAssert.NotNull(pVertexInBrep);
				IwVertex pOtherVertexInBrep = m_vTI.GetBrep(pOtherVertexInOther) as IwVertex;

				if (pOtherVertexInBrep == null)
				{
					MergeVertex(pOtherVertexInOther, pRegionInBrep, out pOtherVertexInBrep);
				}
				IwAssert.NotNull(pOtherVertexInBrep);

				// The vertices now exist in the brep, so create the edge

				m_vTI.m_brep.MakeWireEdge(pRegionInBrep, pVertexInBrep,
					 pOtherVertexInBrep, pCurveInBrep, pEdgeInOther.Interval,
					IwOrientationType.SameOrientation, out pEdgeInBrep);
				m_vTI.Relate(pEdgeInBrep, pEdgeInOther);
			}

			// The larger of the two tolerances is kept, so a merged edge is never tighter than its
			// source.
			if (pEdgeInOther.Tolerance > pEdgeInBrep.Tolerance)
			{
				pEdgeInBrep.Tolerance = pEdgeInOther.Tolerance;
			}
			pEdgeInOther.CopyNotification(pEdgeInBrep);

			rpEdgeInBrep = pEdgeInBrep;   // Return the merged edge
		}
		/// <summary>
		/// This method merges a vertex into a shell in a brep.
		/// </summary>
		/// <remarks>
		/// Merges a vertex from another brep into a shell in the current brep. 
		///
		/// If the vertex already exists, this function simply returns the vertex in the merged
		/// brep.  Otherwise, it create a new vertex.
		/// </remarks>

		public void MergeVertex(IwVertex pVertexInOther, IwRegion pRegionInBrep, out IwVertex rpVertexInBrep)
		{
			IwVertex pVertexInBrep = m_vTI.GetBrep(pVertexInOther) as IwVertex;
			if (pVertexInBrep == null)
			{
				m_vTI.m_brep.MakeShellVertex(pRegionInBrep, pVertexInOther.Point, out _, out pVertexInBrep);
				m_vTI.Relate(pVertexInBrep, pVertexInOther);
			}

			if (pVertexInOther.Tolerance > pVertexInBrep.Tolerance)
			{
				pVertexInBrep.Tolerance = pVertexInOther.Tolerance;
			}
			pVertexInOther.CopyNotification(pVertexInBrep);

			rpVertexInBrep = pVertexInBrep;
		}
		/// <summary>
		/// This method deletes or merges wire edges and loose shell vertices, using their position
		/// relative to the other brep.
		/// </summary>
		public void ProcessWires(IwBooleanOperationType eOperation)
		{

			List<IwEdge> vEdges = new List<IwEdge>(64);
			List<IwEdge> vWireEdges = new List<IwEdge>(64);

			bool bDone = false;
			// Each deletion invalidates the edge list, so the scan starts again until a full pass
			// deletes nothing.
			while (!bDone)
			{
				bDone = true;
				m_vTI.m_brep.GetEdges(vEdges);

				for (int ie = 0; ie < vEdges.Count; ie++)
				{
					IwEdge pEdge = vEdges[ie];
					if (pEdge.IsMarked())
						continue;
					if (! pEdge.IsWire())
						continue;
					// The wire is classified at the middle of its parameter interval.
					pEdge.Curve.EvaluatePoint(pEdge.Interval.Evaluate(0.5), out IwVector3d vWirePoint);
					IwPointClass vPointClass = new IwPointClass();
					m_vTI.m_otherBrep.EditingEnabled = false;
					try
					{
						m_vTI.m_otherBrep.Point3DClassify(vWirePoint, 1E-10, true, ref vPointClass);
					}
					finally
					{
						m_vTI.m_otherBrep.EditingEnabled = true;
					}
					if (vPointClass.PointClass != IwPointClassType.Region)
					{
						IwAssert.Message("Possible Problem");
						continue;
					}
					IwRegion pRegionOtherBrepFoundIn = (IwRegion)vPointClass.ObjectUsed;
					IwTopologyTraverser.CollectWireEdges(pEdge, vWireEdges);

					// This brep's wires inside the other solid are dropped for union and
					// difference. For intersection, the wires outside it are dropped.
					if (((eOperation == IwBooleanOperationType.Union || eOperation == IwBooleanOperationType.Difference) && (!pRegionOtherBrepFoundIn.IsVoidRegion))
						|| (eOperation == IwBooleanOperationType.Intersection && pRegionOtherBrepFoundIn.IsVoidRegion))
					{
						// delete the wire edges
						for (int i = 0; i < vWireEdges.Count; i++)
						{
							bDone = false;
							IwEdge pWireEdge = vWireEdges[i];
							IwVertex pVertex1 = pWireEdge.Vertex;
							IwVertex pVertex2 = pWireEdge.GetOtherVertex(pVertex1);
							m_vTI.m_brep.DeleteEdge(pWireEdge, false);
							if (pVertex1.IsShellVertex())
							{
								// Shell vertices are only deleted when they have no counterpart.
								// Shared vertices stay for the other side.
								if (m_vTI.GetOther(pVertex1) == null)
								{
									m_vTI.m_brep.DeleteVertex(pVertex1, false);
								}
							}
							if (pVertex1 != pVertex2 && pVertex2.IsShellVertex())
							{
								if (m_vTI.GetOther(pVertex2) == null)
								{
									m_vTI.m_brep.DeleteVertex(pVertex2, false);
								}
							}
						}
					}

					if (!bDone)
						break;
				}
			}

			// Now find wires in other that need merging into this brep
			m_vTI.m_otherBrep.GetEdges(vEdges);

			for (int ie = 0; ie < vEdges.Count; ie++)
			{
				IwEdge pEdge = vEdges[ie];
				if (pEdge.IsMarked() )
					continue;
				if ( ! pEdge.IsWire())
					continue;

				pEdge.Curve.EvaluatePoint(pEdge.Interval.Evaluate(0.5), out IwVector3d vWirePoint);
				IwPointClass vPointClass = new IwPointClass();
				m_vTI.m_brep.EditingEnabled = false;
				try
				{
					m_vTI.m_brep.Point3DClassify(vWirePoint, 1E-10, true, ref vPointClass);
				}
				finally
				{
					m_vTI.m_brep.EditingEnabled = true;
				}

				if (vPointClass.PointClass != IwPointClassType.Region)
				{
					IwAssert.Message("Possible Problem");
					continue;
				}
				IwRegion pRegion = (IwRegion)vPointClass.ObjectUsed;
				IwTopologyTraverser.CollectWireEdges(pEdge, vWireEdges);

				// The rule for the other brep's wires mirrors the rule for this brep's faces.
				// Union keeps them outside, intersection and difference keep them inside, and
				// merge keeps all of them.
				bool bMergeWires = false;

				switch (eOperation)
				{
					case IwBooleanOperationType.Union:
						if (pRegion.IsVoidRegion)
							bMergeWires = true;
						break;
					case IwBooleanOperationType.Intersection:
					case IwBooleanOperationType.Difference:
						if (!pRegion.IsVoidRegion)
							bMergeWires = true;
						break;
					case IwBooleanOperationType.Merge:
					case IwBooleanOperationType.PartialMerge:
						bMergeWires = true;
						break;
				}

				if (bMergeWires)
				{
					for (int i = 0; i < vWireEdges.Count; i++)
					{
						IwEdge pWireEdge = vWireEdges[i];
						MergeEdge(pWireEdge.PrimaryEdgeuse, pRegion, out _);
					}
				}
			}

			// OK. The preceding operation clears up the wires, but may leave some
			// lonely vertices behind. Get rid of them....

			List<IwVertex> vAllVertices = new List<IwVertex>(64);
			m_vTI.m_brep.GetVertices(vAllVertices);

			for (int iv = 0; iv < vAllVertices.Count; iv++)
			{
				IwVertex pVertex = vAllVertices[iv];
				if (pVertex.IsMarked())
					continue;

				// Shell vertices are vertices associated with wire edges

				if (pVertex.IsShellVertex())
				{
					IwPointClass vPointClass = new IwPointClass();
					m_vTI.m_otherBrep.EditingEnabled = false;
					try
					{
						m_vTI.m_otherBrep.Point3DClassify(pVertex.Point, 1E-10, false, ref vPointClass);
					}
					finally
					{
						m_vTI.m_otherBrep.EditingEnabled = true;
					}
					if (vPointClass.PointClass != IwPointClassType.Region)
						IwAssert.Fails();
					IwRegion pRegion = (IwRegion)vPointClass.ObjectUsed;
					if (((eOperation == IwBooleanOperationType.Union || eOperation == IwBooleanOperationType.Difference) && (!pRegion.IsVoidRegion))
						|| (eOperation == IwBooleanOperationType.Intersection && pRegion.IsVoidRegion))
					{
						m_vTI.m_brep.DeleteVertex(pVertex, false);
					}
				}
			}

			m_vTI.m_otherBrep.GetVertices(vAllVertices);

			for (int iv = 0; iv < vAllVertices.Count; iv++)
			{
				IwVertex pVertex = vAllVertices[iv];
				if (pVertex.IsMarked())
					continue;

				// Shell vertices are vertices associated with wire edges

				if (pVertex.IsShellVertex())
				{
					IwPointClass vPointClass = new IwPointClass();
					m_vTI.m_brep.EditingEnabled = false;
					try
					{
						m_vTI.m_brep.Point3DClassify(pVertex.Point, 1E-10, false, ref vPointClass);
					}
					finally
					{
						m_vTI.m_brep.EditingEnabled = true;
					}
					if (vPointClass.PointClass != IwPointClassType.Region)
						IwAssert.Fails();

					IwRegion pRegion = (IwRegion)vPointClass.ObjectUsed;
					bool bShouldMerge = false;
					switch (eOperation)
					{
						case IwBooleanOperationType.Union:
							if (pRegion.IsVoidRegion)
								bShouldMerge = true;
							break;
						case IwBooleanOperationType.Intersection:
						case IwBooleanOperationType.Difference:
							if (!pRegion.IsVoidRegion)
								bShouldMerge = true;
							break;
						case IwBooleanOperationType.Merge:
						case IwBooleanOperationType.PartialMerge:
							bShouldMerge = true;
							break;
						default:
							break;
					}	
					if (bShouldMerge)
					{
						MergeVertex(pVertex, pRegion, out _);
					}
				}
			}
		}
		/// <summary>
		/// This method merges the other brep one surface at a time as a partial merge. With
		/// bCreateNewBrepsForFaces, each surface is built into a new brep and then merged back into
		/// the host.
		/// </summary>
		public void PiecewiseMerge(IwRelation<IwSurface,IwSurface>  pSurfacePairsToSkipSSI, bool bUseExistingTopology,
			bool bCreateNewBrepsForFaces, out IwBrep rpResult)
		{
			List<IwSurface> vOtherSurfaces = new List<IwSurface>();
			m_vTI.m_otherBrep.GetSurfaces(vOtherSurfaces);
			List<IwAObject> vAObjects = new List<IwAObject>();

			List<IwSurface> vUserOfBSurface = new List<IwSurface>();
			List<IwSurface> vUserOfOSurface = new List<IwSurface>();
			List<IwSurface> vWorkingSurfaces = new List<IwSurface>();
			List<IwCurve> vBSurfBoundaryCurves = new List<IwCurve>();
			List<IwCurve> vOSurfBoundaryCurves = new List<IwCurve>();
			List<IwCurve> vSSICurves = new List<IwCurve>();
			List<IwTsectCurveType> vTypes = new List<IwTsectCurveType>();
			List<double> vSSITols = new List<double>();

			IwBrep pBrepCopy = m_vTI.m_brep;
			IwBrep pOtherBrepCopy = m_vTI.m_otherBrep;

			// The relation maps are cleared between passes, because each pass relates a different
			// pair of breps.
			m_vTI.m_pBToO.Clear();
			m_vTI.m_pOToB.Clear();

			if (pSurfacePairsToSkipSSI != null)
			{
				// Add attributes to other surfaces to help us sort out the uses of each other surface if
				// they are connected to a
				// surface where SSI is not needed

				// (first) connected to other (second)

				for (int i = 0; i < vOtherSurfaces.Count; i++)
				{
					IwSurface pOtherSurface = vOtherSurfaces[i];
					IwMergeAttribute pMergeAttribute = new IwMergeAttribute
						(pOtherSurface, SurfaceMapId);
					pOtherSurface.AddAttribute(pMergeAttribute);
					pSurfacePairsToSkipSSI.GetSeconds(pOtherSurface, vWorkingSurfaces);
					for (int is_ = 0; is_ < vWorkingSurfaces.Count; is_++)
					{
						IwSurface pSubSurface = vWorkingSurfaces[is_];
						pMergeAttribute = IwTaggedAttribute.FindFirstAttribute<IwMergeAttribute>
							(pSubSurface, SurfaceMapId);
						if (pMergeAttribute == null)
						{
							pMergeAttribute = new IwMergeAttribute(pSubSurface, SurfaceMapId);
							pSubSurface.AddAttribute(pMergeAttribute);
						}
					}
				}
			}

			// Process one operand surface at a time....
			for (int i = 0; i < vOtherSurfaces.Count; i++)
			{
				// get the subset and set it
				IwSurface pSurface = vOtherSurfaces[i];
				vAObjects.Clear();
				vAObjects.Add(pSurface);
				// The subset restricts intersection to one surface of the other brep per pass.
				m_vTI.SetSubset(vAObjects);

				// Set up the new brep and try an intersection, this time disabling attribute checking

				IwBrep pNewBrep;
				if (bCreateNewBrepsForFaces)
				{

					// Set up an empty our operand
					IwBrep pNewOtherOperand = new IwBrep();
					pNewOtherOperand.SetTolerance(pBrepCopy.Tolerance, false);
					pNewOtherOperand.EditingEnabled = true;
					pNewOtherOperand.MakeComposites = true;

					m_vTI.m_otherBrep = pOtherBrepCopy;
					m_vTI.m_brep = pNewOtherOperand; // this is the result brep
				}

				m_vTI.m_bIntersectWireEdges = false;
				m_vTI.m_lIntersectLaminaEdges = 0;
				ManifoldBoolean(IwBooleanOperationType.PartialMerge, out pNewBrep);

				// Do a manifold boolean, and at the end of it merge the wires in....

				if (i == vOtherSurfaces.Count - 1)
				{
					ProcessWires(IwBooleanOperationType.Merge);
				}
				m_vTI.m_pBToO.Clear();
				m_vTI.m_pOToB.Clear();

				if (bCreateNewBrepsForFaces)
				{
					// Register relationships on pSurface against all subsets

					// (first) connected to other (second)

					// What this code does is to look at the SSI's with other surfaces
					// which we want to save from processing further
					// and it duplicates those SSIs for this surface.

					if (pSurfacePairsToSkipSSI != null)
					{
						vUserOfBSurface = IwTaggedAttribute.FindFirstAttribute<IwMergeAttribute>(
							pSurface, SurfaceMapId).GetSurfaceUsers();
						pSurfacePairsToSkipSSI.GetSeconds(pSurface, vWorkingSurfaces);
						for (int ib = 0; ib < vUserOfBSurface.Count; ib++)
						{
							IwSurface pBSubSurface = vUserOfBSurface[ib];
							for (int im = 0; im < vWorkingSurfaces.Count; im++)
							{
								IwMergeAttribute pMergeAttribute = IwTaggedAttribute.FindFirstAttribute<IwMergeAttribute>(
									vWorkingSurfaces[im], SurfaceMapId);
								// Copy the relationship intersection curves to the new surface

								if (null != pMergeAttribute)
								{
									vUserOfOSurface = pMergeAttribute.GetSurfaceUsers();
									for (int io = 0; io < vUserOfOSurface.Count; io++)
									{
										IwSurface pOSubSurface = vUserOfOSurface[io];
										m_vTI.RegisterExistingSSI(pOSubSurface, pBSubSurface,
											false, vBSurfBoundaryCurves,
											vOSurfBoundaryCurves, vSSICurves, 
											vTypes, vSSITols, false);
									}
								}
							}
						}
					}

					// The new brep becomes the operand and the original host becomes the target
					// again.
					m_vTI.m_otherBrep = m_vTI.m_brep;
					m_vTI.m_brep = pBrepCopy;
					// Set up all the subsets back to where they were...

					vAObjects.Clear();
					m_vTI.SetSubset(vAObjects);

					// Do not include wire edges
					m_vTI.m_bIntersectWireEdges = false;

					// We know everything is pretty small, so don't check for lamina edges of zero length
					m_vTI.m_lIntersectLaminaEdges = 3;

					// This change to the manifold flag stays in effect for the rest of this
					// IwMerge's life.
					m_bManifoldBoolean = false; // This is less restrictive

					using (IwAObject.EditScoper vEditScoper = new IwAObject.EditScoper((IwAObject)pBrepCopy, false))
					{
						ManifoldBoolean(IwBooleanOperationType.Merge, out pNewBrep);
						m_vTI.m_pBToO.Clear();
						m_vTI.m_pOToB.Clear();

						// Clear off the copies (if there were any)....

						if (pSurfacePairsToSkipSSI != null)
						{
							m_vTI.ClearExistingSSI();
						}
					}

				}
			}

			rpResult = m_vTI.m_brep;
		}
		/// <summary>
		/// This method splits overlapping volumes into disjoint pieces. Each new volume splits
		/// every current piece into the part outside it and the part overlapping it, and the
		/// remainder of the volume is then added.
		/// </summary>
		public static void VolumeDecompose(List<IwBrep> rOrigVolumes, List<IwBrep> rResults)
		{
			List<IwBrep> vWorkingBreps = new List<IwBrep>(16);

			List<IwBrep> vCurrentBreps = new List<IwBrep>(16);
			// The first volume seeds the set, so the input list must not be empty.
			vCurrentBreps.Add(rOrigVolumes[0]);
			rOrigVolumes[0] = null;
			List<IwFace> vAllFaces = new List<IwFace>(256);
			double dAngleTol = IwMath.DegreesToRadians(20.0);

			for (int ib = 1; ib < rOrigVolumes.Count; ib++)
			{
				IwBrep pOrigVolume = rOrigVolumes[ib];
				IwExtent3d? aBox = pOrigVolume.CalculateBoundingBox(false);
				if (aBox == null)
					continue;
				IwExtent3d vExtent = aBox.Value;
				for (int iw = 0; iw < vCurrentBreps.Count; iw++)
				{
					IwBrep pWorkingVolume = vCurrentBreps[iw];
					IwExtent3d? bBox = pWorkingVolume.CalculateBoundingBox(false);
					if (bBox == null)
						continue;
					IwExtent3d vWorkingVolExtent = bBox.Value;
					double dWorkTol = Math.Max(pOrigVolume.Tolerance, pWorkingVolume.Tolerance);
					// A disjoint piece is carried forward unchanged.
					if (vWorkingVolExtent.AreDisjoint(vExtent, 1E-10))
					{
						vWorkingBreps.Add(pWorkingVolume);
						vCurrentBreps[iw] = null;
						continue;
					}

					IwBrep pNewBrep1;
					IwBrep pOrigVol1 = new IwBrep(pOrigVolume);
					// Both operands are copied, so the working piece and the original survive for
					// the intersection that follows.
					using (IwMerge pMerge = new IwMerge(new IwBrep(pWorkingVolume), pOrigVol1, dWorkTol, dAngleTol))
					{
						pMerge.ManifoldBoolean(IwBooleanOperationType.Difference, out pNewBrep1);
					}
					pNewBrep1.GetFaces(vAllFaces);
					if (vAllFaces.Count > 0)
					{
						vWorkingBreps.Add(pNewBrep1);
					}
					IwBrep pOrigVol2 = new IwBrep(pOrigVolume);
					IwBrep pNewBrep2;
					using (IwMerge pMerge = new IwMerge(new IwBrep(pWorkingVolume), pOrigVol2, dWorkTol, dAngleTol))
					{
						pMerge.ManifoldBoolean(IwBooleanOperationType.Intersection, out pNewBrep2);
					}
					pNewBrep2.GetFaces(vAllFaces);
					if (vAllFaces.Count > 0)
					{
						vWorkingBreps.Add(pNewBrep2);
						if (iw < vCurrentBreps.Count)
						{
							IwBrep pLocalOperand = new IwBrep(pWorkingVolume);
							IwBrep pNewPreOrigVolume;
							using (IwMerge pMerge = new IwMerge(pOrigVolume, pLocalOperand, dWorkTol, dAngleTol))
							{
								pMerge.ManifoldBoolean(IwBooleanOperationType.Difference, out pNewPreOrigVolume);
							}
							pOrigVolume.GetFaces(vAllFaces);
							if (vAllFaces.Count == 0)
							{
								pOrigVolume = null;
								vWorkingBreps.AddRange(vCurrentBreps.GetRange(iw + 1, vCurrentBreps.Count - iw - 1));
								break;
							}
						}
					}
				}
				// Whatever remains of the volume is added as a new piece.
				if (pOrigVolume != null)
				{
					rOrigVolumes[ib] = null;
					vWorkingBreps.Add(pOrigVolume);
				}

				vCurrentBreps.Clear();
				vCurrentBreps.AddRange(vWorkingBreps);
				vWorkingBreps.Clear();
			}
			rResults.AddRange(vCurrentBreps);
		}
		/// <summary>
		/// Specifies whether the user wants a boolean post process to occur after faces
		/// from the other brep have been merged into this brep.
		/// Turned off for imprinting.
		/// </summary>
		/// <param name="bBooleanPostProcess"> set to true to enable boolean post process</param>

		public void SetBooleanPostProcess(bool bBooleanPostProcess)
		{
			m_bBooleanPostProcess = bBooleanPostProcess;
		}

		/// <summary>
		/// Specifies the merge callback to be used for selection of faces for recreation into this brep.
		/// </summary>
		/// <param name="pMergeCallBack">the callback object to use during merges.</param>

		public void SetMergeCallBack(IwMergeCallBack pMergeCallBack)
		{
			m_pMergeCallBack = pMergeCallBack;
		}

		/// <summary>
		/// This sets a callback to allow skipping of surface pairs from being
		/// tested for intersections.
		/// </summary>
		/// <param name="filter">the callback used to decide whether to test the pair of surfaces or not.</param>

		public void SetSurfaceIntersectionFilter(Func <IwSurface, IwSurface, bool > filter)
		{
			m_vTI.SetSurfaceIntersectionFilter(filter);
		}

		public void SetSurfaceIntersectionOverride(ISurfacesIntersectionOverride intersector)
		{
			m_vTI.SetSurfaceIntersectionOverride(intersector);
		}

		/// <summary>
		/// Determines whether the new merge mode should be used which is like the 
		/// merge mode, but does not have the fins to prevent whistling.
		/// </summary>
		/// <param name="bCookieCutter">bool</param>

		public void SetCookieCutter(bool bCookieCutter)
		{
			m_bCookieCutter = bCookieCutter;
		}

		/// <summary>
		/// Determines whether the operand is imprinted onto the brep.
		/// Imprinting turns off the boolean post process.
		/// </summary>
		/// <param name="bImprinting">bool</param>

		public void SetImprinting(bool bImprinting)
		{
			m_bImprinting = bImprinting;
			if (bImprinting)
			{
				// enforce that there should not be a call to boolean post process

				SetBooleanPostProcess(false);
			}
		}

		/// <summary>
		/// Sets the value to the operand keep flag for the next boolean. This flag will propagate
		/// to subsequent boolean operations.
		/// 
		/// This flag allows the boolean to not destroy the tool in an imprinting operation, or
		/// a boolean operation. After a boolean, the client should delete the tool, if this flag
		/// is set to true.
		/// 
		/// The client is never responsible to delete the brep object.
		/// </summary>
		/// <param name="bKeepOperand">value of keep flag</param>

		public void SetKeepOperand(bool bKeepOperand)
		{
			m_bKeepOperand = bKeepOperand;
		}

		/// <summary>
		/// This flag enables imprinting when the faces are tangent
		/// </summary>
		/// <param name="bIgnoreSurfaceTangency">bool</param>

		public void SetIgnoreSurafceTangency(bool bIgnoreSurfaceTangency)
		{
			m_vTI.m_bIgnoreSurfaceTangency = bIgnoreSurfaceTangency;
		}

		#endregion

		#region Attributes

		/// <summary>
		/// This is the tag under which merge attributes are stored on surfaces.
		/// </summary>
		public static readonly string SurfaceMapId = "SurfaceMapId";

		#endregion

		IwMergeCallBack m_pMergeCallBack;
		bool m_bCookieCutter;
		bool m_bImprinting;
		IwTopologyIntersector m_vTI;
		public int m_lTagID;
		bool m_bKeepOperand;
		bool m_bBooleanPostProcess = true;
		bool m_bManifoldBoolean = true;
		bool m_bIntersectionLoopClosed = true;
		bool m_bDoRegionPostProcessing = true;

		List<IwVertex> m_vVertices = new List<IwVertex>();
		List<IwVertex> m_vOtherVertices  = new List<IwVertex>();
		List<IwEdge> m_vEdges = new List<IwEdge>();
		List<IwEdge> m_vOtherEdges = new List<IwEdge>();
		public List<IwBrep> m_vExtractedBrepFaces = new List<IwBrep>();
		public List<IwBrep> m_vExtractedOtherFaces = new List<IwBrep>();

		protected IwMerge()
		{
			// The default constructor makes an intersector with no breps, a 1e-20 tolerance and a
			// 30° angle tolerance.
			m_vTI = new IwTopologyIntersector(null, null, 1e-20, IwMath.DegreesToRadians(30));
		}

		/// <summary>
		/// Instantiates a new operand merge class
		/// </summary>
		/// <param name="pBrep">This brep is the host, and gets modified.</param>
		/// <param name="pOtherBrep">pOtherBrep is the tool. By default, it is destroyed at the end unless
		/// SetKeepOperand is called.
		/// Note that tool brep's that are imprinted on the host are not the responsibility of the client to delete.
		/// The client is never responsible to delete the pBrep object.
		/// In this case, all uses of pOtherBrep will be shifted into pBrep and the pOtherBrep brep object will
		/// be nulled.
		/// </param>
		/// <param name="d3DApproximationTol">d3DApproximationTol
		/// Sets the appropriate tolerances that will
		/// be used during intersection and merging. The 3d tolerance should be a tight
		/// tolerance like 1E-3 inches.
		/// </param>
		/// <param name="dAngleTolRadians">The angle tolerance to be used in radians. The angle tolerance
		/// is used to detect the angle of the two sides of a wire. It can also be ignored with
		/// it was 0.0.
		/// </param>

		public IwMerge(IwBrep pBrep, IwBrep pOtherBrep, double d3DApproximationTol,
			double dAngleTolRadians)
		{
			m_vTI = new IwTopologyIntersector(pBrep, pOtherBrep, d3DApproximationTol, dAngleTolRadians);
		}
	}
}
