/*
 * Finds where the topology of a primary brep and an other brep coincide and records that as a
 * pairing of vertices, edges and faces, inserting new topology where curves and surfaces cross.
 * IntersectInsertRelate drives the work: shell vertices are point-solved against the opposite
 * brep, lamina and wire edges are curve-solved, and face pairs with overlapping boxes get
 * surface/surface curves that are cached in m_newIntersectionTable and then merged by IIRSurfs.
 * Each curve to be merged is classified against both breps as two IwCurveClass objects;
 * MergeCurveClasses aligns them, adjusts their point classes through FixupClassifications and
 * merges them, then relates the matching vertices and edges. Relate and RemoveRelationship keep
 * the two maps m_pBToO and m_pOToB in step, and m_pSubset, when set, limits which objects may take
 * part. Dispose releases the cached intersection results and drops the maps.
 */
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Performance;
using Teltazo.SolidsSharp.Surface;
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Teltazo.SolidsSharp.BrepOperations
{
	public partial class IwTopologyIntersector : IDisposable
	{
		public bool m_bSkipSSI;

		/// <summary>
		/// Chooses which lamina edges IntersectInsertRelate curve-solves: 1 means edges of both
		/// breps, 2 only primary brep edges, 3 only other brep edges; any other value, including
		/// the default 0, solves no lamina edges.
		/// </summary>
		public int m_lIntersectLaminaEdges;

		public bool m_bSkipManifoldEdges = true;

		public bool m_bIntersectTangentEdges = true;

		/// <summary>
		/// When true, wire edges of both breps are curve-solved against the opposite brep in
		/// IntersectInsertRelate, whatever m_lIntersectLaminaEdges says.
		/// </summary>
		public bool m_bIntersectWireEdges = true;

		public bool m_bIntersectShellVertices = true;

		/// <summary>
		/// Set to true whenever a merge reports deleted topology; the methods here only ever set
		/// it, never clear it.
		/// </summary>
		public bool m_bTopologyDeleted;

		/// <summary>
		/// When true, every curve classification built in MergeCurveOnSurfaces and
		/// MergeFilletEdgeOnSurfaces has SetIgnoreTangency(true) applied before it is merged.
		/// </summary>
		public bool m_bIgnoreTangency;

		/// <summary>
		/// When true, IIRSurfs drops a freshly computed face pair whose near-tangent curve lies
		/// along an edge of both faces, as traced in that method.
		/// </summary>
		public bool m_bIgnoreSurfaceTangency;

		/// <summary>
		/// The primary brep; every pair in the maps has its first member from this brep and its
		/// second from m_otherBrep.
		/// </summary>
		public IwBrep m_brep;

		public IwBrep m_otherBrep;

		/// <summary>
		/// Forward map from primary brep topology to its partner in the other brep. It always
		/// mirrors m_pOToB, because Relate adds to both and RemoveRelationship removes from both.
		/// </summary>
		public Dictionary<IwAObject, IwAObject> m_pBToO;

		/// <summary>
		/// Collects vertices that MergeClassifications reports as new during MergeCurveClasses; it
		/// keeps growing across calls and is never cleared here.
		/// </summary>
		public List<IwVertex> m_newVertices;

		/// <summary>
		/// Backward map from other brep topology to its partner in the primary brep.
		/// </summary>
		public Dictionary<IwAObject, IwAObject> m_pOToB;

		public bool m_bSwappedOrder;

		/// <summary>
		/// Approximation tolerance used for surface/surface intersection, for coincidence tests,
		/// for growing boxes and as the lower bound of merge tolerances.
		/// </summary>
		public double m_d3DApproximationTolerance;

		public double m_dAngleToleranceRad;

		/// <summary>
		/// Cache of surface/surface results keyed by the ordered pair (primary surface, other
		/// surface); Tuple compares its items with their own equality. It stays null until
		/// something is registered, and every reader treats null as an empty cache.
		/// </summary>
		public Dictionary<Tuple<IwSurface, IwSurface>, IwIntersectionResults> m_newIntersectionTable;

		/// <summary>
		/// Optional restriction on which objects take part: each key maps to itself and only
		/// presence is tested. While null nothing is filtered.
		/// </summary>
		public Dictionary<object, object> m_pSubset;

		/// <summary>
		/// Optional predicate checked in both face-pair passes of IntersectInsertRelate; a pair for
		/// which it returns false is neither intersected nor merged there.
		/// </summary>
		private Func<IwSurface, IwSurface, bool> m_surfaceIntersectionFilter = null;

		/// <summary>
		/// Optional intersector tried before GlobalSurfaceIntersect; when its DoIntersection
		/// returns true its 3D curves are used and both UV curve lists are padded with nulls.
		/// </summary>
		private ISurfacesIntersectionOverride m_surfaceIntersectionOverride = null;

		/// <summary>
		/// Leaves the breps null and both tolerances at zero, so SetPrimaryBrep, SetOtherBrep and
		/// Set3DApproximationTolerance have to be called before the intersecting methods are used.
		/// </summary>
		public IwTopologyIntersector()
		{
			m_pBToO = new Dictionary<IwAObject, IwAObject>();
			m_pOToB = new Dictionary<IwAObject, IwAObject>();
			m_newVertices = new List<IwVertex>();
		}

		/// <summary>
		/// Stores both breps and both tolerances and starts with empty maps; the intersection cache
		/// and subset stay null until used.
		/// </summary>
		public IwTopologyIntersector(IwBrep pBrep, IwBrep pOther, double d3DApproximationTolerance, double dAngleToleranceRadians)
		{
			m_brep = pBrep;
			m_otherBrep = pOther;
			m_d3DApproximationTolerance = d3DApproximationTolerance;
			m_dAngleToleranceRad = dAngleToleranceRadians;
			m_pBToO = new Dictionary<IwAObject, IwAObject>();
			m_pOToB = new Dictionary<IwAObject, IwAObject>();

			m_newVertices = new List<IwVertex>();
		}

		public bool IsDisposed
		{
			get;
			private set;
		}

		/// <summary>
		/// Runs its body only once, guarded by IsDisposed. It disposes every cached intersection
		/// result and drops the maps and subset but does not touch either brep; afterwards GetOther
		/// and GetBrep return null for any input.
		/// </summary>
		public virtual void Dispose()
		{
			if (!IsDisposed)
			{
				if (m_newIntersectionTable != null)
				{
					foreach (var kvp in m_newIntersectionTable)
					{
						kvp.Value.Dispose();
					}
					m_newIntersectionTable.Clear();
					m_newIntersectionTable = null;
				}

				if (m_pBToO != null)
				{
					m_pBToO.Clear();
					m_pBToO = null;
				}

				if (m_pOToB != null)
				{
					m_pOToB.Clear();
					m_pOToB = null;
				}

				if (m_pSubset != null)
				{
					m_pSubset.Clear();
					m_pSubset = null;
				}

				IsDisposed = true;
			}
		}

		/// <summary>
		/// Called by MergeCurveClasses just before a vertex pair is related. If either vertex is
		/// already paired with a different partner, that stale partner is combined with the new one
		/// inside its own brep, and the removed vertex, its survivor and any edge deleted by the
		/// merge are reported through the three lists.
		/// </summary>
		public void CheckForSqueezeVertices(IwVertex pBrepVertex, IwVertex pOtherVertex, List<IwVertex> rDeletedV, List<IwVertex> rSurvivingV, List<IwEdge> rDeletedE)
		{
			// Both stale partners are looked up before any tolerance or topology changes.
			IwVertex iwVertex = (IwVertex)GetOther(pBrepVertex);
			IwVertex iwVertex2 = (IwVertex)GetBrep(pOtherVertex);

			// Tolerances are equalized only when they differ by more than 1%: a primary tolerance
			// of 0.01 against an other tolerance of 0.0102 gives 0.0102 > 0.0101, so the primary
			// vertex takes 0.0102.
			if (pOtherVertex.Tolerance > pBrepVertex.Tolerance + 0.01 * pBrepVertex.Tolerance)
			{
				pBrepVertex.Tolerance = pOtherVertex.Tolerance;
			}

			if (pBrepVertex.Tolerance > pOtherVertex.Tolerance + 0.01 * pOtherVertex.Tolerance)
			{
				pOtherVertex.Tolerance = pBrepVertex.Tolerance;
			}

			// The primary vertex already points at another vertex of the other brep; that old
			// pairing is removed and the old partner is combined with pOtherVertex inside the
			// other brep.
			if (iwVertex != null && iwVertex != pOtherVertex)
			{
				RemoveRelationship(pBrepVertex, iwVertex);

				IwVector3d point = iwVertex.Point;
				IwVector3d point2 = pOtherVertex.Point;
				double num = point.DistanceBetween(point2);
				_ = iwVertex.Tolerance;
				_ = pOtherVertex.Tolerance;

				m_otherBrep.CombineCoincidentVertices(pOtherVertex, iwVertex, out IwEdge rEdgeDeleted);
				
				if (rEdgeDeleted != null)
				{
					rDeletedE.Add(rEdgeDeleted);
					// The deleted edge may have no primary partner, in which case GetBrep returns
					// null and RemoveRelationship ignores the call.
					IwEdge pOther = (IwEdge)GetBrep(rEdgeDeleted);
					RemoveRelationship(pOther, rEdgeDeleted);
				}

				// The two lists stay index-aligned: position i in rSurvivingV holds the vertex
				// that replaced the one at position i in rDeletedV.
				rSurvivingV.Add(pOtherVertex);
				rDeletedV.Add(iwVertex);
			}

			// Mirror case: pOtherVertex is already paired with a different primary vertex, which
			// is combined with pBrepVertex inside the primary brep.
			if (iwVertex2 != null && iwVertex2 != pBrepVertex)
			{
				RemoveRelationship(iwVertex2, pOtherVertex);
				IwVector3d point2 = iwVertex2.Point;
				IwVector3d point = pBrepVertex.Point;
				double num = point2.DistanceBetween(point);
				_ = iwVertex2.Tolerance;
				_ = pBrepVertex.Tolerance;

				m_brep.CombineCoincidentVertices(pBrepVertex, iwVertex2, out IwEdge rEdgeDeleted);

				if (rEdgeDeleted != null)
				{
					rDeletedE.Add(rEdgeDeleted);
					IwEdge pOther = (IwEdge)GetOther(rEdgeDeleted);
					RemoveRelationship(rEdgeDeleted, pOther);
				}

				rSurvivingV.Add(pBrepVertex);
				rDeletedV.Add(iwVertex2);
			}
		}

		/// <summary>
		/// Fills the output lists from the cache for the ordered pair (primary, other); all outputs
		/// are cleared first, so a miss leaves them empty with both flags false. A hit sets
		/// rbHaveExistingSSI even when no curves are stored, which lets IIRSurfs skip a pair
		/// already known to have no intersection.
		/// </summary>
		public void CheckIfHaveExistingSSI(IwSurface pBrepSurface, IwSurface pOtherSurface, out bool rbHaveExistingSSI, out bool rbAreCoincident, List<IwCurve> r3DCurves, List<IwCurve> rUVCurves1, List<IwCurve> rUVCurves2, List<IwTsectCurveType> rCurveTypes, List<double> rDeviations)
		{
			rbAreCoincident = false;
			r3DCurves.Clear();
			rUVCurves1.Clear();
			rUVCurves2.Clear();
			rCurveTypes.Clear();
			rDeviations.Clear();
			rbHaveExistingSSI = false;
			Tuple<IwSurface, IwSurface> key = new Tuple<IwSurface, IwSurface>(pBrepSurface, pOtherSurface);

			// Only the order (pBrepSurface, pOtherSurface) is looked up here, unlike
			// SurfacesHaveBeenFoundToBeCoincident, which tries both orders.
			if (m_newIntersectionTable != null && m_newIntersectionTable.ContainsKey(key))
			{
				rbHaveExistingSSI = true;
				IwIntersectionResults iwIntersectionResults = m_newIntersectionTable[key];

				if (iwIntersectionResults.m_p3DCurves != null)
				{
					// The five stored lists are parallel; the loop below indexes the UV lists by
					// the 3D list count, so they have to be at least that long.
					r3DCurves.AddRange(iwIntersectionResults.m_p3DCurves);
					rUVCurves1.AddRange(iwIntersectionResults.m_pUVCurves1);
					rUVCurves2.AddRange(iwIntersectionResults.m_pUVCurves2);
					rCurveTypes.AddRange(iwIntersectionResults.m_pCurveTypes);
					rDeviations.AddRange(iwIntersectionResults.m_pDeviations);

					for (int i = 0; i < r3DCurves.Count; i++)
					{
						IwCurve iwCurve = r3DCurves[i];

						if (iwCurve != null)
						{
							// Every non-null curve is replaced by a copy, so later trimming and
							// merging by the caller do not change the cached result.
							iwCurve.Copy(out IwCurve rTarget);
							r3DCurves[i] = rTarget;
						}

						iwCurve = rUVCurves1[i];

						if (iwCurve != null)
						{
							iwCurve.Copy(out IwCurve rTarget);
							rUVCurves1[i] = rTarget;
						}

						iwCurve = rUVCurves2[i];

						if (iwCurve != null)
						{
							iwCurve.Copy(out IwCurve rTarget);
							rUVCurves2[i] = rTarget;
						}
					}
				}
				else if (iwIntersectionResults.m_bAreCoincident)
				{
					rbAreCoincident = true;
				}
			}
		}

		/// <summary>
		/// Looks up both key orders, so it answers whichever brep the surfaces come from; it is
		/// used as the coincidence test during radial searches in MergeCoincidentSurfaces.
		/// </summary>
		public bool SurfacesHaveBeenFoundToBeCoincident(IwSurface surface1, IwSurface surface2)
		{
			if (m_newIntersectionTable == null)
			{
				return false;
			}

			if (m_newIntersectionTable.TryGetValue(new Tuple<IwSurface, IwSurface>(surface1, surface2), out IwIntersectionResults results))
			{
				return results.m_bAreCoincident;
			}

			return m_newIntersectionTable.TryGetValue(new Tuple<IwSurface, IwSurface>(surface2, surface1), out results) && results.m_bAreCoincident;
		}

		/// <summary>
		/// Disposes every cached result and sets the cache to null, so later lookups miss and
		/// IIRSurfs intersects again.
		/// </summary>
		public void ClearExistingSSI()
		{
			if (m_newIntersectionTable != null)
			{
				foreach (var kvp in m_newIntersectionTable)
				{
					kvp.Value.Dispose();
				}
			}
			m_newIntersectionTable = null;
		}

		/// <summary>
		/// For a related primary vertex, looks for an unrelated edge at it whose far vertex is
		/// related too, and tries to pair or insert that edge in the other brep. If the primary
		/// side makes nothing, the same search runs from the partner vertex's unrelated edges
		/// against the primary brep. rbMadeNewTopology reports whether a relation or an edge was
		/// added.
		/// </summary>
		public void CloseIntersectionLoop(IwVertex pBrepVertex, out bool rbMadeNewTopology)
		{
			IwAssert.NotNull(pBrepVertex);
			IwVertex iwVertex = (IwVertex)GetOther(pBrepVertex);
			IwAssert.NotNull(iwVertex);
			rbMadeNewTopology = false;
			List<IwEdge> list = new List<IwEdge>(32);
			List<IwEdge> list2 = new List<IwEdge>(32);
			List<IwEdge> list3 = new List<IwEdge>(32);

			using (ObjectPool.CheckoutList(4, out List<IwSolution> pSolutionArray))
			{
				List<IwEdge> list4 = new List<IwEdge>();
				pBrepVertex.GetEdges(list4);

				for (int i = 0; i < list4.Count; i++)
				{
					IwEdge iwEdge = list4[i];

					// Only edges with no partner yet can close a gap in the pairing.
					if (GetOther(iwEdge) == null)
					{
						IwVertex iwVertex2 = iwEdge.GetOtherVertex(pBrepVertex);
						IwVertex iwVertex3 = (IwVertex)GetOther(iwVertex2);

						// The first test excludes an edge that starts and ends at the same vertex;
						// the far vertex must already have a partner.
						if (iwVertex2 != pBrepVertex && iwVertex3 != null)
						{
							iwVertex.GetCommonEdges(iwVertex3, list);

							// When exactly one other edge joins the two partner vertices, it is
							// accepted as the match if the primary edge's midpoint drops onto it.
							if (list.Count == 1)
							{
								iwEdge.PrimaryEdgeuse.NormalizedEvaluate(0.5, false, out IwVector3d rPoint);

								IwVector3d point = pBrepVertex.Point;
								IwVector3d point2 = iwVertex.Point;
								double dTolerance = point.DistanceBetween(point2);
								point2 = iwVertex2.Point;
								point = iwVertex3.Point;
								double num = point2.DistanceBetween(point);
								// The drop tolerance is twice the larger endpoint gap: gaps of
								// 0.002 and 0.005 give 0.005, so the midpoint must lie within 0.01
								// of the candidate edge.
								double dTolerance2 = Math.Max(dTolerance, num);
								IwEdge iwEdge2 = list[0];
								iwEdge2.Curve.DropPoint(iwEdge2.Interval, rPoint, null, dTolerance2 * 2.0, null, out bool bResult, out double _, out double _);

								if (bResult)
								{
									Relate(iwEdge, iwEdge2);
									rbMadeNewTopology = true;
									// One new relation is enough; the method returns at once
									// without trying the reverse search.
									return;
								}
							}

							// Editing is switched off only for the duration of the solve and
							// restored in the finally block, even if the solver throws.
							bool editingEnabled = m_otherBrep.EditingEnabled;
							m_otherBrep.EditingEnabled = false;
							
							try
							{
								IwTopologySolver.BrepCurveSolve(m_otherBrep, iwEdge.Curve, iwEdge.Interval, IwSolverOperationType.Intersect, IwSolutionRequestedType.All, iwEdge.Tolerance, 1.7976931348623158e+307, null, pSolutionArray);
							}
							finally
							{

								m_otherBrep.EditingEnabled = editingEnabled;
							}

							bool flag = false;

							for (int j = 0; j < pSolutionArray.Count; j++)
							{
								if (pSolutionArray[j].m_eSolutionType == IwSolutionType.RangeOfValues)
								{
									flag = true;
								}
							}

							// Only a RangeOfValues solution, meaning the edge curve runs along the
							// other brep, leads to inserting the edge; isolated point hits do not.
							if (flag)
							{
								m_otherBrep.GetEdges(list2);
								IIREdgeBrep(iwEdge, m_otherBrep, false, true);
								m_otherBrep.GetEdges(list3);

								// The edge count is compared before and after IIREdgeBrep; an
								// unchanged count means nothing was inserted. Either way the
								// search stops after the first edge that produced a range
								// solution.
								if (list3.Count == list2.Count)
								{
									break;
								}

								rbMadeNewTopology = true;
								break;
							}
						}
					}
				}

				// Reverse search: unrelated edges at the other vertex whose far vertex has a
				// primary partner are solved against the primary brep, with the swapped merge
				// order.
				if (!rbMadeNewTopology)
				{
					List<IwEdge> list5 = new List<IwEdge>();
					iwVertex.GetEdges(list5);

					for (int k = 0; k < list5.Count; k++)
					{
						IwEdge iwEdge3 = list5[k];

						if (GetBrep(iwEdge3) == null)
						{
							IwVertex iwVertex4 = iwEdge3.GetOtherVertex(iwVertex);

							if (iwVertex != iwVertex4 && GetBrep(iwVertex4) != null)
							{
								bool editingEnabled = m_brep.EditingEnabled;
								m_brep.EditingEnabled = false;

								try
								{
									IwTopologySolver.BrepCurveSolve(m_brep, iwEdge3.Curve, iwEdge3.Interval, IwSolverOperationType.Intersect, IwSolutionRequestedType.All, iwEdge3.Tolerance, 1.7976931348623158e+307, null, pSolutionArray);
								}
								finally
								{
									m_brep.EditingEnabled = editingEnabled;
								}

								bool flag = false;

								for (int l = 0; l < pSolutionArray.Count; l++)
								{
									if (pSolutionArray[l].m_eSolutionType == IwSolutionType.RangeOfValues)
									{
										flag = true;
									}
								}

								if (flag)
								{
									m_brep.GetEdges(list2);
									IIREdgeBrep(iwEdge3, m_brep, true, true);
									m_brep.GetEdges(list3);

									// Here new topology is reported only when the primary brep has
									// more edges than before the insertion.
									if (list3.Count <= list2.Count)
									{
										break;
									}

									rbMadeNewTopology = true;
									break;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Deletes each face, drops its pairing, then deletes the edges and vertices it leaves
		/// dangling. An empty list returns at once. When keepShellAndRegionUpToData is false,
		/// DoShellAndRegionFixup runs once per affected brep after all faces are gone.
		/// </summary>
		public void DeleteFaces(List<IwFace> crFaces, bool keepShellAndRegionUpToData = false)
		{
			if (crFaces.Count == 0)
			{
				return;
			}

			List<IwVertex> list = new List<IwVertex>();
			List<IwVertex> list2 = new List<IwVertex>();
			List<IwEdge> list3 = new List<IwEdge>();
			List<IwEdge> list4 = new List<IwEdge>();
			HashSet<IwBrep> hashSet = new HashSet<IwBrep>();

			for (int i = 0; i < crFaces.Count; i++)
			{
				IwFace iwFace = crFaces[i];
				list.Clear();
				list3.Clear();

				// The face's edges and vertices are collected before the face is deleted, because
				// afterwards they can no longer be reached through it.
				iwFace.GetEdges(list4);

				for (int i2 = 0; i2 < list4.Count; i2++)
				{
					ArrayListUtils.AddUnique(list3, list4[i2]);
				}

				iwFace.GetVertices(list2);

				for (int j = 0; j < list2.Count; j++)
				{
					ArrayListUtils.AddUnique(list, list2[j]);
				}

				IwFace iwFace2 = (IwFace)GetOther(iwFace);

				if (iwFace2 != null)
				{
					RemoveRelationship(iwFace, iwFace2);
				}

				// The set records each affected brep only once, however many of its faces are
				// deleted.
				hashSet.Add(iwFace.Brep);
				iwFace.Brep.DeleteFaceAdvanced(iwFace, !keepShellAndRegionUpToData);

				for (int k = 0; k < list3.Count; k++)
				{
					IwEdge iwEdge = list3[k];

					// Only edges that became wire are removed; an edge still used by another face
					// stays, together with its pairing.
					if (iwEdge.IsWire())
					{
						if (GetOther(iwEdge) != null)
						{
							IwEdge pOther = (IwEdge)GetOther(iwEdge);
							RemoveRelationship(iwEdge, pOther);
						}

						iwEdge.Brep.DeleteEdge(iwEdge, false);
					}
				}

				for (int l = 0; l < list.Count; l++)
				{
					IwVertex iwVertex = list[l];

					// Likewise only vertices left as shell vertices are deleted, and their pairing
					// is removed first so the maps never hold deleted topology.
					if (iwVertex.IsShellVertex())
					{
						if (GetOther(iwVertex) != null)
						{
							IwVertex pOther2 = (IwVertex)GetOther(iwVertex);
							RemoveRelationship(iwVertex, pOther2);
						}

						iwVertex.Brep.DeleteVertex(iwVertex, false);
					}
				}
			}

			if (!keepShellAndRegionUpToData)
			{
				foreach (IwBrep item in hashSet)
				{
					item.DoShellAndRegionFixup();
				}
			}
		}

		/// <summary>
		/// Closes small gaps between single vertices by combining close pairs in both breps at
		/// once. Two vertices count as close when their distance is below ten times the sum of
		/// their tolerances, unless a shared edge longer than that threshold joins them.
		/// </summary>
		public void FixGaps(List<IwVertex> crSingleVertices, out bool rbModifiedTopology)
		{
			rbModifiedTopology = false;
			List<IwEdge> list = new List<IwEdge>();
			List<IwEdge> list2 = new List<IwEdge>();

			for (int i = 0; i < crSingleVertices.Count; i++)
			{
				IwVertex iwVertex = crSingleVertices[i];

				for (int j = i + 1; j < crSingleVertices.Count; j++)
				{
					IwVertex iwVertex2 = crSingleVertices[j];
					// Example: tolerances of 0.001 and 0.002 give a threshold of 0.03.
					double num = 10.0 * (iwVertex.Tolerance + iwVertex2.Tolerance);
					IwVector3d point = iwVertex.Point;
					IwVector3d point2 = iwVertex2.Point;

					if (point.DistanceBetween(point2) < num)
					{
						iwVertex.GetEdges(list);
						iwVertex2.GetEdges(list2);
						bool flag = false;

						for (int k = 0; k < list.Count; k++)
						{
							IwEdge iwEdge = list[k];

							// A shared edge longer than the threshold, measured with ten sample
							// points, is real geometry, so that pair is left alone.
							if (list2.Contains(iwEdge) && iwEdge.Curve.ApproximateLength(iwEdge.Interval, 10) > num)
							{
								flag = true;
							}
						}

						if (!flag)
						{
							// Both vertices need partners, since the matching vertices in the
							// other brep are combined as well.
							IwVertex iwVertex3 = (IwVertex)GetOther(iwVertex);
							IwAssert.NotNull(iwVertex3);

							IwVertex iwVertex4 = (IwVertex)GetOther(iwVertex2);
							IwAssert.NotNull(iwVertex4);

							// The earlier vertex in the list is passed second in both merges, and
							// its pairing is the one removed, in line with that argument order.
							m_brep.CombineCoincidentVertices(iwVertex2, iwVertex, out IwEdge rEdgeDeleted);
							m_otherBrep.CombineCoincidentVertices(iwVertex4, iwVertex3, out IwEdge rEdgeDeleted2);
							RemoveRelationship(iwVertex, iwVertex3);

							if (rEdgeDeleted != null && rEdgeDeleted2 != null)
							{
								RemoveRelationship(rEdgeDeleted, rEdgeDeleted2);
							}

							rbModifiedTopology = true;
							// The break only leaves the inner loop; later vertices in the list are
							// still checked against their successors.
							break;
						}
					}
				}
			}

			if (!rbModifiedTopology)
			{
				List<IwFace> list3 = new List<IwFace>();
				List<IwFace> list4 = new List<IwFace>();
				List<IwFace> list5 = new List<IwFace>();
				List<IwFace> list6 = new List<IwFace>();
				List<IwFace> list7 = new List<IwFace>();
				List<IwFace> list8 = new List<IwFace>();

				for (int l = 0; l < crSingleVertices.Count; l++)
				{
					IwVertex iwVertex5 = crSingleVertices[l];
					IwVertex iwVertex6 = (IwVertex)GetOther(iwVertex5);

					if (iwVertex6 != null)
					{
						iwVertex5.GetFaces(list3);
						iwVertex6.GetFaces(list4);

						for (int m = l + 1; m < crSingleVertices.Count; m++)
						{
							IwVertex iwVertex7 = crSingleVertices[m];
							iwVertex7.GetFaces(list5);
							IwVertex iwVertex8 = (IwVertex)GetOther(iwVertex7);

							if (iwVertex8 != null)
							{
								iwVertex7.GetFaces(list5);
								iwVertex8.GetFaces(list6);
								ArrayListUtils.FindCommonElements(list3, list5, list7);
								ArrayListUtils.FindCommonElements(list4, list6, list8);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// The main pass. First shell vertices are related, then lamina and wire edges, then
		/// overlapping face pairs are intersected and merged. The work is limited to the overlap of
		/// the two brep boxes, each grown by its tolerance. Disjoint boxes, or an empty brep (no
		/// trees in its cache), return at once with nothing related.
		/// </summary>
		public void IntersectInsertRelate()
		{
			// Both caches are requested with true, and their boxes are then grown by each brep's
			// own tolerance before they are intersected.
			IwBrepCache cache = m_brep.GetCache(true);
			IwAssert.NotNull(cache);
			cache.GetBBox(out IwExtent3d bbox);
			bbox = bbox.GetAbsoluteExpanded(m_brep.Tolerance);

			IwBrepCache cache2 = m_otherBrep.GetCache(true);
			IwAssert.NotNull(cache2);
			cache2.GetBBox(out IwExtent3d bbox2);
			bbox2 = bbox2.GetAbsoluteExpanded(m_otherBrep.Tolerance);
			
			IwExtent3d? iwExtent3d = bbox.Intersect(bbox2);

			// A null overlap means the grown boxes are disjoint; a missing vertex tree means the
			// brep is empty.
			if (iwExtent3d == null || cache.VertexTree == null || cache2.VertexTree == null)
			{
				return;
			}

			// The working box is the overlap grown by the approximation tolerance; every tree
			// query below uses it.
			IwExtent3d iwExtent3d2 = iwExtent3d.Value.GetAbsoluteExpanded(m_d3DApproximationTolerance);
			bool editingEnabled = m_brep.EditingEnabled;
			bool editingEnabled2 = m_otherBrep.EditingEnabled;
			// Editing is enabled on both breps for the whole pass and restored to the saved values
			// in the finally block.
			m_brep.EditingEnabled = true;
			m_otherBrep.EditingEnabled = true;
			
			try
			{
				m_brep.MakeComposites = true;
				m_otherBrep.MakeComposites = true;

				List<IwBoxedNode<IwAObject>> list = new List<IwBoxedNode<IwAObject>>(128);
				List<IwBoxedNode<IwAObject>> list2 = new List<IwBoxedNode<IwAObject>>(128);
				List<IwEdge> list3 = new List<IwEdge>(256);

				// Primary shell vertices are point-solved against the other brep with the primary
				// vertex first in Relate.
				cache.VertexTree.GetObjectListInBox(iwExtent3d2, list);

				for (int i = 0; i < list.Count; i++)
				{
					IwVertex iwVertex = (IwVertex)list[i].m_pObject;

					if (iwVertex.IsShellVertex())
					{
						IIRVertexBrep(iwVertex, m_otherBrep, bSwapOrder: false);
					}
				}

				// Other shell vertices are solved against the primary brep with bSwapOrder, so
				// Relate still receives the primary object first; only this side is tested against
				// the subset before the call.
				cache2.VertexTree.GetObjectListInBox(iwExtent3d2, list2);

				for (int j = 0; j < list2.Count; j++)
				{
					IwVertex iwVertex2 = (IwVertex)list2[j].m_pObject;

					if (iwVertex2.IsShellVertex() && (m_pSubset == null || m_pSubset.ContainsKey(iwVertex2)))
					{
						IIRVertexBrep(iwVertex2, m_brep, bSwapOrder: true);
					}
				}

				// While this list is registered, curves deleted by edge insertions are collected
				// in it, and CheckDeletedCurve lets the loop skip edges whose curve has gone.
				List<IwCurve> list4 = new List<IwCurve>(64);
				m_brep.SetDeletedCurvesArray(list4);

				cache.EdgeTree.GetObjectListInBox(iwExtent3d2, list);
				list3.Clear();

				// The edges are copied out of the node list first, because that list is reused by
				// the following tree queries.
				for (int k = 0; k < list.Count; k++)
				{
					IwEdge item = (IwEdge)list[k].m_pObject;
					list3.Add(item);
				}

				for (int l = 0; l < list3.Count; l++)
				{
					IwEdge iwEdge = list3[l];

					if (m_brep.CheckDeletedCurve(iwEdge.Curve))
					{
						continue;
					}

					// Primary lamina edges are solved in modes 1 and 2, wire edges whenever
					// m_bIntersectWireEdges is set.
					if ((iwEdge.IsLamina() && (m_lIntersectLaminaEdges == 1 || m_lIntersectLaminaEdges == 2)) || (iwEdge.IsWire() && m_bIntersectWireEdges))
					{
						IIREdgeBrep(iwEdge, m_otherBrep, false, true);
					}
				}

				m_brep.SetDeletedCurvesArray(null);
				list4.Clear();
				m_otherBrep.SetDeletedCurvesArray(list4);
				// The other brep's cache is fetched again after the primary edge pass has edited
				// that brep.
				cache2 = m_otherBrep.GetCache(true);
				IwAssert.NotNull(cache2);
				cache2.EdgeTree.GetObjectListInBox(iwExtent3d2, list2);
				list3.Clear();

				for (int m = 0; m < list2.Count; m++)
				{
					IwEdge item2 = (IwEdge)list2[m].m_pObject;
					list3.Add(item2);
				}

				for (int n = 0; n < list3.Count; n++)
				{
					IwEdge iwEdge2 = list3[n];

					// Other-brep edges outside a set subset are skipped as well as those with
					// deleted curves.
					if (m_otherBrep.CheckDeletedCurve(iwEdge2.Curve) || ((m_pSubset != null) && (!m_pSubset.ContainsKey(iwEdge2))))
					{
						continue;
					}

					// Other lamina edges are solved in modes 1 and 3, and bSwapOrder keeps the
					// primary classification first in the merge.
					if ((iwEdge2.IsLamina() && (m_lIntersectLaminaEdges == 1 || m_lIntersectLaminaEdges == 3)) || (iwEdge2.IsWire() && m_bIntersectWireEdges))
					{
						IIREdgeBrep(iwEdge2, m_brep, true, true);
					}
				}

				m_otherBrep.SetDeletedCurvesArray(null);
				cache = m_brep.GetCache(true);
				IwAssert.NotNull(cache);
				cache2 = m_otherBrep.GetCache(true);
				IwAssert.NotNull(cache2);
				List<IwFace> list5 = new List<IwFace>();
				List<IwFace> list6 = new List<IwFace>();
				List<IwExtent3d> list7 = new List<IwExtent3d>();
				HiPerfTimer hiPerfTimer = new HiPerfTimer();
				hiPerfTimer.Start();

				cache.FaceTree.GetObjectListInBox(iwExtent3d2, list);
				List<IwFace> list8 = new List<IwFace>(128);
				List<IwFace> list9 = new List<IwFace>(128);
				List<IwExtent3d> list10 = new List<IwExtent3d>();
				List<IwExtent3d> list11 = new List<IwExtent3d>();

				for (int num = 0; num < list.Count; num++)
				{
					IwFace item3 = (IwFace)list[num].m_pObject;
					list8.Add(item3);
					// Each primary face box is grown by ten times the primary tolerance, e.g. by
					// 0.01 for a tolerance of 0.001, before it queries the other face tree.
					IwExtent3d item4 = list[num].m_sBBox.GetAbsoluteExpanded(m_brep.Tolerance * 10.0);
					list10.Add(item4);
				}

				for (int num2 = 0; num2 < list8.Count; num2++)
				{
					IwFace iwFace = list8[num2];
					// The other brep's cache is fetched for every primary face.
					IwBrepCache cache4 = m_otherBrep.GetCache(true);
					IwAssert.NotNull(cache4);
					cache4.FaceTree.GetObjectListInBox(list10[num2], list2);
					list9.Clear();
					list11.Clear();
					for (int num3 = 0; num3 < list2.Count; num3++)
					{
						list9.Add((IwFace)list2[num3].m_pObject);
						IwExtent3d item5 = list2[num3].m_sBBox.GetAbsoluteExpanded(m_otherBrep.Tolerance * 10.0);
						list11.Add(item5);
					}

					for (int num4 = 0; num4 < list9.Count; num4++)
					{
						IwFace iwFace2 = list9[num4];
						
						if ((m_pSubset != null) && (!m_pSubset.ContainsKey(iwFace2)))
						{
							continue;
						}

						// The candidate pair keeps the overlap of the two grown face boxes, and
						// IIRSurfs later uses it to discard curves that lie elsewhere.
						iwExtent3d = list10[num2];
						IwExtent3d? iwExtent3d3 = iwExtent3d.Value.Intersect(list11[num4]);

						if (iwExtent3d3 != null)
						{
							IwExtent3d value = iwExtent3d3.Value;
							list5.Add(iwFace);
							list6.Add(iwFace2);
							list7.Add(value);
						}
					}
				}

				// The first pass fills the intersection cache for every candidate pair not in it yet.
				// IIRSurfs then reads those results through CheckIfHaveExistingSSI instead of
				// intersecting again.
				Span<bool> solverFlags = stackalloc bool[] { true, true };
				int num5 = list5.Count;
				for (int num7 = 0; num7 < num5; num7++)
				{
					IwFace fRef = list5[num7];
					IwFace oFaceRef = list6[num7];
					IwSurface surface = fRef.Surface;
					IwSurface surface2 = oFaceRef.Surface;

					if (m_surfaceIntersectionFilter != null && !m_surfaceIntersectionFilter(surface, surface2))
					{
						continue;
					}

					// A pair that already has an entry (registered beforehand, as PiecewiseMerge does
					// for neighbours meeting along a smooth seam) keeps it, as in IIRSurfs.
					if (m_newIntersectionTable != null && m_newIntersectionTable.ContainsKey(new Tuple<IwSurface, IwSurface>(surface, surface2)))
					{
						continue;
					}

					double num8 = Math.Max(fRef.Tolerance + oFaceRef.Tolerance, m_d3DApproximationTolerance);
					
					// Surfaces that are the same geometry within the approximation tolerance are
					// cached as coincident with no curves and are not intersected.
					if (surface.SameGeometryWith(surface2, m_d3DApproximationTolerance, out var dMaxDev, out var _))
					{
						RegisterExistingSSI(surface, surface2, bAreCoincident: true, null, null, null, null, null, bSureNoSSI: false);
						continue;
					}

					List<IwCurve> list12 = new List<IwCurve>();
					List<IwCurve> list13 = new List<IwCurve>();
					List<IwCurve> list14 = new List<IwCurve>();
					List<double> list15 = new List<double>();
					List<IwTsectCurveType> list16 = new List<IwTsectCurveType>();
					
					try
					{
						// The override gives no UV curves, so both UV lists get a null for each 3D
						// curve to keep the five lists parallel.
						if (m_surfaceIntersectionOverride != null && m_surfaceIntersectionOverride.DoIntersection(surface, surface2, m_d3DApproximationTolerance, m_dAngleToleranceRad, list12, list16, list15))
						{
							for (int num9 = 0; num9 < list12.Count; num9++)
							{
								list13.Add(null);
								list14.Add(null);
							}
						}
						else
						{
							surface.GlobalSurfaceIntersect(fRef.UVDomain, surface2, oFaceRef.UVDomain, solverFlags, m_d3DApproximationTolerance, m_dAngleToleranceRad, list12, list13, list14, list16, list15);
						}
					}
					catch
					{
					}

					if (list12.Count > 0)
					{
						RegisterExistingSSI(surface, surface2, bAreCoincident: false, list12, list13, list14, list16, list15, bSureNoSSI: false);
					}
					else
					{
						// A pair with no curves is still cached, with null lists, so IIRSurfs
						// finds an entry and does not intersect it again.
						RegisterExistingSSI(surface, surface2, bAreCoincident: false, null, null, null, null, null, bSureNoSSI: false);
						list12.Clear();
						list13.Clear();
						list14.Clear();
						list15.Clear();
						list16.Clear();
					}
				}

				List<IwCurveClass> list17 = new List<IwCurveClass>();
				List<IwCurveClass> list18 = new List<IwCurveClass>();
				int num10 = list5.Count;

				if (num10 > 0)
				{
					int connectingBridgePopulation = 0;
					int num11 = num10;
					List<IwCurveClass> traverseDataList = new List<IwCurveClass>();
					List<IwCurveClass> list22 = new List<IwCurveClass>();
					
					// Second pass: every candidate pair that passes the filter is merged by
					// IIRSurfs, with its overlap box.
					for (int num12 = connectingBridgePopulation; num12 < num11; num12++)
					{
						IwSurface surface3 = list5[num12].Surface;
						IwSurface surface4 = list6[num12].Surface;
						
						if (m_surfaceIntersectionFilter != null && !m_surfaceIntersectionFilter(surface3, surface4))
						{
							continue;
						}

						IIRSurfs(list5[num12], list6[num12], list7[num12]);

						if (traverseDataList.Count > 0)
						{
							lock (list17)
							{
								list17.AddRange(traverseDataList);
								list18.AddRange(list22);
							}
						}
					}
				}
			}
			finally
			{
				m_brep.EditingEnabled = editingEnabled;
				m_otherBrep.EditingEnabled = editingEnabled2;
			}
		}

		/// <summary>
		/// Intersects one primary face with one other face and merges each resulting curve into
		/// both breps. Results come from the cache when present, otherwise from a coincidence test,
		/// the optional override or GlobalSurfaceIntersect. Coincident surfaces are merged edge by
		/// edge first; then non-coincident curves and after them coincident curves are merged
		/// through MergeCurveOnSurfaces.
		/// </summary>
		public void IIRSurfs(IwFace pThisFace, IwFace pOtherFace, IwExtent3d? cpIntersectionBBox)
		{
			IwSurface surface = pThisFace.Surface;
			IwSurface surface2 = pOtherFace.Surface;

			// When a subset is set, only faces of the other brep whose surface is in it are
			// processed.
			if (m_pSubset != null && !m_pSubset.ContainsKey(surface2))
			{
				return;
			}

			List<IwCurve> list = new List<IwCurve>(64);
			List<IwCurve> list2 = new List<IwCurve>(64);
			List<IwCurve> list3 = new List<IwCurve>(64);
			List<double> list4 = new List<double>(64);
			List<IwTsectCurveType> list5 = new List<IwTsectCurveType>(64);
			Span<bool> solverFlags = stackalloc bool[] { true, true };

			// The box tolerance is the sum of the face tolerances, but never less than the
			// approximation tolerance: 0.001 + 0.002 = 0.003 against 0.01 gives 0.01.
			double num = pThisFace.Tolerance + pOtherFace.Tolerance;
			num = Math.Max(num, m_d3DApproximationTolerance);
			IwExtent3d iwExtent3d;

			// Without a given box, the overlap of the two face boxes is used, only the primary one
			// grown by the tolerance; a missing or disjoint box ends the call with nothing merged.
			if (!cpIntersectionBBox.HasValue)
			{
				IwExtent3d? iwExtent3d2 = pThisFace.CalculateBoundingBox(true, false, true);
				IwExtent3d? iwExtent3d3 = pOtherFace.CalculateBoundingBox(true, false, true);

				if (!iwExtent3d2.HasValue || !iwExtent3d3.HasValue)
				{
					return;
				}

				IwExtent3d? iwExtent3d4 = iwExtent3d2.Value.GetAbsoluteExpanded(num).Intersect(iwExtent3d3.Value);

				if (iwExtent3d4 == null)
				{
					return;
				}

				iwExtent3d = iwExtent3d4.Value;
			}
			else
			{
				iwExtent3d = cpIntersectionBBox.Value;
			}

			CheckIfHaveExistingSSI(surface, surface2, out var bHaveExistingSSI, out var bAreCoincident, list, list2, list3, list5, list4);

			if (!bHaveExistingSSI)
			{
				// Without a cached result, coincidence is tested directly; coincident surfaces are
				// not intersected, and the curve lists stay empty.
				bAreCoincident = surface.SameGeometryWith(surface2, m_d3DApproximationTolerance, out var dMaxDev, out var _);

				if (!bAreCoincident)
				{
					try
					{
						if (m_surfaceIntersectionOverride != null && m_surfaceIntersectionOverride.DoIntersection(surface, surface2, m_d3DApproximationTolerance, m_dAngleToleranceRad, list, list5, list4))
						{
							for (int i = 0; i < list.Count; i++)
							{
								list2.Add(null);
								list3.Add(null);
							}
						}
						else
						{
							surface.GlobalSurfaceIntersect(pThisFace.UVDomain, surface2, pOtherFace.UVDomain, solverFlags, m_d3DApproximationTolerance, m_dAngleToleranceRad, list, list2, list3, list5, list4);
						}
					}
					catch
					{
						// The failure is reported and processing continues with any curves
						// collected before it.
						IwAssert.Message("Surface/Surface Intersection Error - Proceeding\n");
					}

					// Each near-tangent curve is classified against both faces with ten times the
					// approximation tolerance. If its first interval's midpoint lies on an edge of
					// both faces, the call returns without merging anything; if either face gives
					// another class, the loop stops and merging goes on. The curve is cast to
					// IwBSplineCurve, so near-tangent results are expected to be B-splines here.
					if (m_bIgnoreSurfaceTangency)
					{
						for (int j = 0; j < list5.Count; j++)
						{
							if (list5[j] != IwTsectCurveType.NearTangent)
							{
								continue;
							}

							IwBSplineCurve iwBSplineCurve = (IwBSplineCurve)list[j];
							IwExtent1d iwExtent1d = iwBSplineCurve.NaturalInterval;
							IwExtent3d? iwExtent3d2 = iwBSplineCurve.CalculateBoundingBox(false);

							if (!iwExtent3d2.HasValue)
							{
								continue;
							}

							IwExtent3d value = iwExtent3d2.Value;
							IwCurveClass rCurveClass = new IwCurveClass(iwBSplineCurve, iwExtent1d, value, list2[j], 10.0 * m_d3DApproximationTolerance);
							
							pThisFace.CurveOnClassify(true, rCurveClass, true, null);
							
							if (rCurveClass.Intervals[0].MidPointClass.PointClass != IwPointClassType.Edge)
							{
								break;
							}

							IwCurveClass rCurveClass2 = new IwCurveClass(iwBSplineCurve, iwExtent1d, value, list3[j], 10.0 * m_d3DApproximationTolerance);
							
							pOtherFace.CurveOnClassify(true, rCurveClass2, true, null);
							
							if (rCurveClass2.Intervals[0].MidPointClass.PointClass != IwPointClassType.Edge)
							{
								break;
							}
							
							return;
						}
					}
				}
			}

			int num2 = 0;
			
			for (int k = 0; k < list.Count; k++)
			{
				if (list5[k] == IwTsectCurveType.Coincident)
				{
					num2++;
				}
			}
			
			// Coincident surfaces, or more than one coincident curve, lead to an edge-by-edge
			// merge of the two faces before any curve is merged.
			if (bAreCoincident || num2 > 1)
			{
				List<IwFace> rFaces = new List<IwFace>(64);
				List<IwFace> rOFaces = new List<IwFace>(64);
				MergeCoincidentSurfaces(surface, surface2, rFaces, rOFaces);
			}

			// Pass 0 merges every non-coincident curve and pass 1 every coincident one, so
			// coincident curves go in after the crossing curves.
			for (int l = 0; l < 2; l++)
			{
				for (int m = 0; m < list.Count; m++)
				{
					if (list5[m] == IwTsectCurveType.Coincident && l == 0)
					{
						continue;
					}
					
					if (list5[m] != IwTsectCurveType.Coincident && l == 1)
					{
						continue;
					}

					IwCurve iwCurve = list[m];
					IwExtent3d? iwExtent3d2 = iwCurve.CalculateBoundingBox(false);

					if (iwExtent3d2 == null)
					{
						continue;
					}

					// Curves whose box, grown by the approximation tolerance, misses the
					// intersection box by more than 1E-10 are skipped.
					IwExtent3d iwExtent3d3 = iwExtent3d2.Value.GetAbsoluteExpanded(m_d3DApproximationTolerance);

					if (iwExtent3d3.AreDisjoint(iwExtent3d, 1E-10))
					{
						continue;
					}

					// Short curves with at most 8 knots are filtered; dMaxDev2 holds the length,
					// approximated from 5 samples. Below 100 times the tolerance a curve is
					// skipped when nearly zero long, shorter than the tolerance, or when its
					// deviation exceeds 1% of its length. With a tolerance of 0.001 and a length
					// of 0.05, deviation 0.0006 gives 0.012 and is skipped; 0.0002 gives 0.004 and
					// is kept.
					if (iwCurve.NumberNaturalKnots <= 8)
					{
						double dMaxDev2 = iwCurve.ApproximateLength(iwCurve.NaturalInterval, 5);

						if (dMaxDev2 < 100.0 * m_d3DApproximationTolerance)
						{
							double num3 = list4[m];

							if (dMaxDev2 < 1E-10
								|| num3 / dMaxDev2 > 0.01
								|| dMaxDev2 < m_d3DApproximationTolerance)
							{
								continue;
							}
						}
					}

					// Merging uses the approximation tolerance rather than the face-based
					// tolerance computed above.
					MergeCurveOnSurfaces(surface, surface2, m_d3DApproximationTolerance, list[m], iwExtent3d3, list2[m], list3[m], null, null, out var rbDeletedTopology);

					if (rbDeletedTopology)
					{
						m_bTopologyDeleted = true;
					}
				}
			}
		}

		/// <summary>
		/// Point-solves pVertex against pBrep, turns the first solution into a point class and
		/// relates pVertex with the object that class ends on. No solution means no relation. With
		/// a subset set, the vertex itself must be in it and so must the surface of the face it
		/// hits, the curve of the edge it hits, or any other object hit.
		/// </summary>
		public void IIRVertexBrep(IwVertex pVertex, IwBrep pBrep, bool bSwapOrder)
		{
			using (ObjectPool.CheckoutList(64, out List<IwSolution> pSolutionArray))
			{
				// A distance radius of zero with the vertex tolerance as solve tolerance looks
				// only for topology within that tolerance of the point.
				double dDistanceRadius = 0.0;
				bool editingEnabled = pBrep.EditingEnabled;
				pBrep.EditingEnabled = false;

				try
				{
					IwTopologySolver.BrepPointSolve(pBrep, pVertex.Point, IwSolverOperationType.Intersect, IwSolutionRequestedType.All, pVertex.Tolerance, dDistanceRadius, null, pSolutionArray);
				}
				finally
				{
					pBrep.EditingEnabled = editingEnabled;
				}

				if (pSolutionArray.Count == 0)
				{
					return;
				}

				IwSolution iwSolution = pSolutionArray[0];
				IwPointClass iwPointClass = default(IwPointClass);
				iwPointClass.LoadFromIntersection(iwSolution.m_apObjects[0], iwSolution.m_vStart, 0);

				if (m_pSubset != null)
				{
					if (m_pSubset.ContainsKey(pVertex))
					{
						IwFace iwFace = iwSolution.m_apObjects[0] as IwFace;

						if (iwFace != null)
						{
							if (!m_pSubset.ContainsKey(iwFace.Surface))
							{
								return;
							}
						}
						else
						{
							IwEdge iwEdge = iwSolution.m_apObjects[0] as IwEdge;

							if (iwEdge != null)
							{
								if (!m_pSubset.ContainsKey(iwEdge.Curve))
								{
									return;
								}
							}
							else if (!m_pSubset.ContainsKey(iwSolution.m_apObjects[0]))
							{
								return;
							}
						}
					}
					else
					{
						return;
					}
				}

				// Merge works from the vertex position and tolerance; afterwards ObjectUsed is the
				// topology that is related to pVertex.
				iwPointClass.Merge(pVertex.Point, pVertex.Tolerance, null, null);

				// bSwapOrder is set when pVertex comes from the other brep, so Relate still gets
				// the primary object first.
				if (!bSwapOrder)
				{
					Relate(pVertex, (IwTopology)iwPointClass.ObjectUsed);
				}
				else
				{
					Relate((IwTopology)iwPointClass.ObjectUsed, pVertex);
				}
			}
		}

		/// <summary>
		/// Classifies a curve class as lying along pEdge: one interval from vertex to vertex with
		/// the edge in the middle, all deviations zero. The vertices are swapped when the edge's
		/// primary edgeuse runs opposite to the edge. When the edge's interval is not contained in
		/// the class interval, each end of the curve lying farther than vertex tolerance plus class
		/// tolerance from its vertex is reclassified as a point on the edge at the dropped
		/// parameter.
		/// </summary>
		public static void my_set_edge_class(IwCurveClass rCurveClass, IwEdge pEdge)
		{
			rCurveClass.OriginatingSurface = null;
			IwVertex iwVertex = pEdge.Vertex;
			IwVertex iwVertex2 = pEdge.GetOtherVertex(iwVertex);

			if (pEdge.PrimaryEdgeuse.Orientation == IwOrientationType.OppositeOrientation)
			{
				IwVertex iwVertex3 = iwVertex;
				iwVertex = iwVertex2;
				iwVertex2 = iwVertex3;
			}

			IwCurveInterval iwCurveInterval = rCurveClass.Intervals[0];
			iwCurveInterval.StartPointClass.ObjectUsed = iwVertex;
			iwCurveInterval.StartPointClass.PointClass = IwPointClassType.Vertex;
			iwCurveInterval.StartPointClass.Deviation = 0.0;
			iwCurveInterval.MidPointClass.ObjectUsed = pEdge;
			iwCurveInterval.MidPointClass.PointClass = IwPointClassType.Edge;
			iwCurveInterval.MidPointClass.Deviation = 0.0;
			iwCurveInterval.EndPointClass.ObjectUsed = iwVertex2;
			iwCurveInterval.EndPointClass.PointClass = IwPointClassType.Vertex;
			iwCurveInterval.EndPointClass.Deviation = 0.0;
			IwCurve curve = rCurveClass.Curve;
			// Both ends are evaluated before the containment test, although they are only needed
			// when that test fails.
			curve.EvaluatePoint(rCurveClass.Interval.Min, out IwVector3d rPoint);
			IwCurve curve2 = rCurveClass.Curve;
			curve2.EvaluatePoint(rCurveClass.Interval.Max, out IwVector3d rPoint2);

			if (pEdge.Interval.IsContainedBy(rCurveClass.Interval, 1E-10))
			{
				return;
			}

			double dTolerance = iwVertex.Tolerance + rCurveClass.Tolerance;
			IwCurve curve3 = pEdge.Curve;
			IwVector3d point = iwVertex.Point;

			// Example: a vertex tolerance of 0.001 and a class tolerance of 0.002 allow a start
			// point up to 0.003 away before it is moved onto the edge.
			if (rPoint.DistanceBetween(point) > dTolerance)
			{
				curve3.DropPoint(pEdge.Interval, rPoint, null, dTolerance, null, out var bResult, out var rdCrvParam, out var dDeviation);
				iwCurveInterval.StartPointClass.ObjectUsed = pEdge;
				iwCurveInterval.StartPointClass.PointClass = IwPointClassType.Edge;
				iwCurveInterval.StartPointClass.Deviation = dDeviation;
				iwCurveInterval.StartPointClass.CrvParameter = rdCrvParam;
			}

			double dTolerance2 = iwVertex2.Tolerance + rCurveClass.Tolerance;
			point = iwVertex2.Point;

			if (rPoint2.DistanceBetween(point) > dTolerance2)
			{
				curve3.DropPoint(pEdge.Interval, rPoint2, null, dTolerance2, null, out var bResult2, out var rdCrvParam2, out var dDeviation2);
				iwCurveInterval.EndPointClass.ObjectUsed = pEdge;
				iwCurveInterval.EndPointClass.PointClass = IwPointClassType.Edge;
				iwCurveInterval.EndPointClass.Deviation = dDeviation2;
				iwCurveInterval.EndPointClass.CrvParameter = rdCrvParam2;
			}
		}

		/// <summary>
		/// Builds two classifications of the edge curve: one of the edge itself and one from a
		/// curve solve against pBrep with the hits inserted. They are then merged. bSwapOrder puts
		/// the pBrep classification first, which keeps primary brep data first when the edge
		/// belongs to the other brep.
		/// </summary>
		public void IIREdgeBrep(IwEdge pEdge, IwBrep pBrep, bool bSwapOrder, bool bForceFaceIntersections)
		{
			IwCurveClass rCurveClass = new IwCurveClass(pEdge.Curve, pEdge.Interval, (IwCurve)null, pEdge.Tolerance);
			my_set_edge_class(rCurveClass, pEdge);
			IwSolverOperationType solverOperationType = IwSolverOperationType.Intersect;
			
			// A non-wire edge is solved with IntersectWireframe unless bForceFaceIntersections
			// restores the full Intersect.
			if (!pEdge.IsWire())
			{
				solverOperationType = IwSolverOperationType.IntersectWireframe;
			}

			if (bForceFaceIntersections)
			{
				solverOperationType = IwSolverOperationType.Intersect;
			}

			using (ObjectPool.CheckoutList(16, out List<IwSolution> pSolutionArray))
			{
				bool editingEnabled = pBrep.EditingEnabled;
				pBrep.EditingEnabled = false;

				try
				{
					IwTopologySolver.BrepCurveSolve(pBrep, pEdge.Curve, pEdge.Interval, solverOperationType, IwSolutionRequestedType.All, pEdge.Tolerance, 1.7976931348623158e+307, null, pSolutionArray);
				}
				finally
				{
					pBrep.EditingEnabled = editingEnabled;
				}

				IwCurveClass rCurveClass2 = new IwCurveClass(pEdge.Curve, pEdge.Interval, (IwCurve)null, pEdge.Tolerance);
				rCurveClass2.InsertTopologyIntersections(pSolutionArray);

				if (!bSwapOrder)
				{
					MergeCurveClasses(rCurveClass, rCurveClass2, bMergeSingularities: true, out var rbDeletedTopology);

					if (rbDeletedTopology)
					{
						m_bTopologyDeleted = true;
					}
				}
				else
				{
					MergeCurveClasses(rCurveClass2, rCurveClass, bMergeSingularities: true, out var rbDeletedTopology);

					if (rbDeletedTopology)
					{
						m_bTopologyDeleted = true;
					}
				}
			}
		}

		/// <summary>
		/// Records a primary/other pair in both maps and returns 0, or refuses with 1. A refusal
		/// happens when either side already has a different partner, or, for edges, when the
		/// endpoints do not match. A pair already related to each other returns 0 with no change.
		/// The two checks before Add guarantee that neither key is present, so the Add calls cannot
		/// throw on a duplicate key.
		/// </summary>
		public int Relate(IwAObject pBrepTopo, IwAObject pOtherTopo)
		{
			IwAObject other = GetOther(pBrepTopo);

			if (other != null && other != pOtherTopo)
			{
				return 1;
			}

			IwAObject brep2 = GetBrep(pOtherTopo);

			if (brep2 != null && brep2 != pBrepTopo)
			{
				return 1;
			}

			if (pBrepTopo == brep2 && pOtherTopo == other)
			{
				return 0;
			}

			// Related vertices share the larger of their tolerances; pOtherTopo must then be a
			// vertex as well, or the cast throws.
			if (pBrepTopo is IwVertex iwVertex)
			{
				IwVertex iwVertex2 = (IwVertex)pOtherTopo;
				IwAssert.NotNull(iwVertex2);

				if (iwVertex.Tolerance < iwVertex2.Tolerance)
				{
					iwVertex.Tolerance = iwVertex2.Tolerance;
				}

				if (iwVertex2.Tolerance < iwVertex.Tolerance)
				{
					iwVertex2.Tolerance = iwVertex.Tolerance;
				}
			}

			if (pBrepTopo is IwEdge iwEdge)
			{
				IwEdge iwEdge2 = (IwEdge)pOtherTopo;
				IwAssert.NotNull(iwEdge2);
				IwVertex vertex = iwEdge.Vertex;

				IwVector3d[] array = new IwVector3d[2]
				{
					vertex.Point,
					iwEdge.GetOtherVertex(vertex).Point
				};

				IwVertex vertex2 = iwEdge2.Vertex;

				IwVector3d[] array2 = new IwVector3d[2]
				{
					vertex2.Point,
					iwEdge2.GetOtherVertex(vertex2).Point
				};

				// Each side's allowance is the larger of its first vertex tolerance and its edge
				// tolerance, and their sum is the match distance: 0.001 and 0.002 give 0.003.
				double num = Math.Max(vertex.Tolerance, iwEdge.Tolerance);
				double num2 = Math.Max(vertex2.Tolerance, iwEdge2.Tolerance);
				double num3 = num + num2;

				// Every endpoint of each edge must lie within that distance of one endpoint of the
				// other edge, otherwise the edges are refused.
				for (int i = 0; i < 2; i++)
				{
					if (array[i].DistanceBetween(array2[0]) > num3 && array[i].DistanceBetween(array2[1]) > num3)
					{
						return 1;
					}
				}

				for (int j = 0; j < 2; j++)
				{
					if (array2[j].DistanceBetween(array[0]) > num3 && array2[j].DistanceBetween(array[1]) > num3)
					{
						return 1;
					}
				}

				// Accepted edges share the larger of their tolerances, in the same way as
				// vertices.
				if (iwEdge.Tolerance < iwEdge2.Tolerance)
				{
					iwEdge.Tolerance = iwEdge2.Tolerance;
				}

				if (iwEdge2.Tolerance < iwEdge.Tolerance)
				{
					iwEdge2.Tolerance = iwEdge.Tolerance;
				}
			}

			m_pBToO.Add(pBrepTopo, pOtherTopo);
			m_pOToB.Add(pOtherTopo, pBrepTopo);
			return 0;
		}

		/// <summary>
		/// Walks every primary edge and returns the related ones with their partners in two
		/// index-aligned lists; both lists are cleared first.
		/// </summary>
		public void GetCommonEdges(List<IwEdge> rEdges, List<IwEdge> rOtherEdges)
		{
			rEdges.Clear();
			rOtherEdges.Clear();
			List<IwEdge> list = new List<IwEdge>(128);
			m_brep.GetEdges(list);

			for (int i = 0; i < list.Count; i++)
			{
				IwEdge iwEdge = list[i];
				IwEdge iwEdge2 = (IwEdge)GetOther(iwEdge);

				if (iwEdge2 != null)
				{
					rEdges.Add(iwEdge);
					rOtherEdges.Add(iwEdge2);
				}
			}
		}

		/// <summary>
		/// Same as GetCommonEdges, but for vertices.
		/// </summary>
		public void GetCommonVertices(List<IwVertex> rVertices, List<IwVertex> rOtherVertices)
		{
			rVertices.Clear();
			rOtherVertices.Clear();
			List<IwVertex> list = new List<IwVertex>(64);
			m_brep.GetVertices(list);

			for (int i = 0; i < list.Count; i++)
			{
				IwVertex iwVertex = list[i];
				IwVertex iwVertex2 = (IwVertex)GetOther(iwVertex);

				if (iwVertex2 != null)
				{
					rVertices.Add(iwVertex);
					rOtherVertices.Add(iwVertex2);
				}
			}
		}

		/// <summary>
		/// Brings the boundary and middle classes of two index-aligned classifications into
		/// agreement. An end-point change can squeeze intervals, so the scan restarts from the
		/// first interval after every change and ends only when a full pass changes no end point.
		/// Intervals with an Unknown middle on either side are skipped. Both classes are checked by
		/// my_validate_internal at the end.
		/// </summary>
		public void FixupClassifications(IwCurveClass rCurveClassBrep, IwCurveClass rCurveClassOther)
		{
			// The two classes must have the same number of intervals; the loop indexes them in
			// parallel.
			if (rCurveClassBrep.Intervals.Count != rCurveClassOther.Intervals.Count)
			{
				IwAssert.Fails();
			}

			bool flag = false;

			while (!flag)
			{
				flag = true;

				for (int i = 0; i < rCurveClassBrep.Intervals.Count; i++)
				{
					IwCurveInterval iwCurveInterval = rCurveClassBrep.Intervals[i];
					IwCurveInterval iwCurveInterval2 = rCurveClassOther.Intervals[i];

					if (iwCurveInterval.MidPointClass.PointClass != IwPointClassType.Unknown && iwCurveInterval2.MidPointClass.PointClass != IwPointClassType.Unknown)
					{
						// Both end points are evaluated on the primary curve and used for both
						// classes.
						rCurveClassBrep.Curve.EvaluatePoint(iwCurveInterval.Interval.Min, out IwVector3d rPoint);
						rCurveClassBrep.Curve.EvaluatePoint(iwCurveInterval.Interval.Max, out IwVector3d rPoint2);
						// Point index i is the start of interval i and index i + 1 its end.
						FixEndPointClass(i, rCurveClassBrep, rCurveClassOther, rPoint, out var rbModified);

						if (rbModified)
						{
							flag = false;
							break;
						}

						FixEndPointClass(i + 1, rCurveClassBrep, rCurveClassOther, rPoint2, out rbModified);

						if (rbModified)
						{
							flag = false;
							break;
						}

						FixMidPointClass(ref iwCurveInterval.MidPointClass, ref iwCurveInterval2.MidPointClass);
					}
				}
			}

			my_validate_internal(rCurveClassBrep);
			my_validate_internal(rCurveClassOther);
		}

		/// <summary>
		/// For every interval whose middle lies on an edge, makes sure that a vertex bounding the
		/// interval belongs to that edge, either by choosing another edge at the vertex or by
		/// moving the end to the nearer vertex of the edge.
		/// </summary>
		public void my_validate_internal(IwCurveClass rCurveClass)
		{
			for (int i = 0; i < rCurveClass.Intervals.Count; i++)
			{
				IwCurveInterval iwCurveInterval = rCurveClass.Intervals[i];

				// If we have a mid-point that has been classified ON an edge object
				if (iwCurveInterval.MidPointClass.PointClass == IwPointClassType.Edge)
				{
					// If we have a start-point that has been classified ON a vertex object
					if (iwCurveInterval.StartPointClass.PointClass == IwPointClassType.Vertex)
					{
						// Find the edge that the mid point was classified ON
						IwEdge iwEdge = (IwEdge)iwCurveInterval.MidPointClass.ObjectUsed;
						// Find the vertex that the start-point was classified ON
						IwVertex iwVertex = (IwVertex)iwCurveInterval.StartPointClass.ObjectUsed;
						// Find the vertices that make up the mid-point edge
						IwVertex vertex = iwEdge.Vertex;
						IwVertex otherVertex = iwEdge.GetOtherVertex(vertex);

						// If the start vertex in the classification is NOT equal to either of the vertices of the intersected edge
						if (iwVertex != vertex && iwVertex != otherVertex)
						{
							// Assume the midpoint HAS NOT been classified successfully
							bool flag = false;
							// Create a list to hold all of the edges that use the start vertex
							List<IwEdge> list = new List<IwEdge>();

							// Get the edges that use the start vertex
							iwVertex.GetEdges(list);

							// Loop through the edges that use the start vertex
							for (int j = 0; j < list.Count; j++)
							{
								// Get the jth edge that uses the start vertex
								IwEdge iwEdge2 = list[j];
								// Evaluate the parameter that is halfway along the curve interval
								double dt = iwCurveInterval.Interval.Evaluate(0.5);
								// Create an empty point for returning the position of the parameter
								IwVector3d rPoint = default(IwVector3d);
								// Evaluate the curve at the midpoint
								rCurveClass.Curve.EvaluatePoint(dt, out rPoint);
								// Drop the middle of the current interval onto the edge 3D curve
								iwEdge2.Curve.DropPoint(iwEdge2.Interval, rPoint, null, iwEdge2.Tolerance + rCurveClass.Tolerance, null, out var bResult, out var _, out var _);

								// If the middle of our interval lies on the edge we've found
								if (bResult)
								{
									// Save the edge that we mapped, onto the interval to repair the problem
									iwCurveInterval.MidPointClass.ObjectUsed = iwEdge2;
									// Flag the fact that we have found a good replacement
									flag = true;
									break;
								}
							}

							// If we havent found a good replacement for the mid-point
							if (!flag)
							{
								// Output a warning about the potential topological inconsistencies and what we are going to try to do in an attempt to correct it.
								IwAssert.Warning("Topological Inconsistance in Classification- Attempting Fix");
								// Calculate the distance from the start vertex
								// to the first vertex of the edge that the midpoint was classified on
								var point = iwVertex.Point;
								var point2 = vertex.Point;
								double num = point.DistanceBetween(point2);
								// Calculate the distance from the start vertex
								// to the other vertex of the edge that the midpoint was classified on
								point = iwVertex.Point;
								var point3 = otherVertex.Point;

								// If the start vertex is closer to the first vertex of the edge
								// than to its other vertex
								if (num < point.DistanceBetween(point3))
								{
									// Use the first vertex of the edge as the start-point object
									iwCurveInterval.StartPointClass.ObjectUsed = vertex;
								}
								else
								{
									// Use the other vertex of the edge as the start-point object
									iwCurveInterval.StartPointClass.ObjectUsed = otherVertex;
								}
							}
						}
					}

					// If we have an end-point that has been classified ON a vertex object
					if (iwCurveInterval.EndPointClass.PointClass == IwPointClassType.Vertex)
					{
						// Find the edge that the mid point was classified ON
						IwEdge pMidPointClass = (IwEdge)iwCurveInterval.MidPointClass.ObjectUsed;
						// Find the vertex that the end-point was classified ON
						IwVertex iwVertex2 = (IwVertex)iwCurveInterval.EndPointClass.ObjectUsed;
						// Find the vertices that make up the mid-point edge
						IwVertex vertex2 = pMidPointClass.Vertex;
						IwVertex otherVertex2 = pMidPointClass.GetOtherVertex(vertex2);
						
						// If the end-vertex in the classification is NOT equal to either of the vertices of the intersected edge
						if (iwVertex2 != vertex2 && iwVertex2 != otherVertex2)
						{
							// Assume the midpoint HAS NOT been classified successfully
							bool flag2 = false;
							// Create a list to hold all of the edges that use the end vertex
							List<IwEdge> list2 = new List<IwEdge>();
							// Get the edges that use the end vertex
							iwVertex2.GetEdges(list2);

							// Loop through the edges that use the end vertex
							for (int k = 0; k < list2.Count; k++)
							{
								// Get the kth edge that uses the end vertex
								IwEdge iwEdge3 = list2[k];
								// Evaluate the parameter that is halfway along the curve interval
								double dt2 = iwCurveInterval.Interval.Evaluate(0.5);
								// Create an empty point for returning the position of the parameter
								IwVector3d rPoint2 = default(IwVector3d);
								// Evaluate the curve at the midpoint
								rCurveClass.Curve.EvaluatePoint(dt2, out rPoint2);
								// Drop the middle of the current interval onto the edge 3D curve
								iwEdge3.Curve.DropPoint(iwEdge3.Interval, rPoint2, null, iwEdge3.Tolerance + rCurveClass.Tolerance, null, out var bResult2, out var _, out var _);

								// If the middle of our interval lies on the edge we've found
								if (bResult2)
								{
									// Save the edge that we mapped, onto the interval to repair the problem
									iwCurveInterval.MidPointClass.ObjectUsed = iwEdge3;
									// Flag the fact that we have found a good replacement
									flag2 = true;
									break;
								}
							}

							// If we havent found a good replacement for the mid-point
							if (!flag2)
							{
								// Output a warning about the potential topological inconsistencies and what we are going to try to do in an attempt to correct it.
								IwAssert.Warning("Topological Inconsistency in Classification- Attempting Fix");
								// Calculate the distance from the end vertex
								// to the first vertex of the edge that the midpoint was classified on
								var point4 = iwVertex2.Point;
								var point5 = vertex2.Point;
								double num2 = point4.DistanceBetween(point5);
								// Calculate the distance from the end vertex
								// to the other vertex of the edge that the midpoint was classified on
								point4 = iwVertex2.Point;
								var point6 = otherVertex2.Point;

								// If the end vertex is closer to the first vertex of the edge
								// than to its other vertex
								if (num2 < point4.DistanceBetween(point6))
								{
									// Use the first vertex of the edge as the end-point object
									iwCurveInterval.EndPointClass.ObjectUsed = vertex2;
								}
								else
								{
									// Use the other vertex of the edge as the end-point object
									iwCurveInterval.EndPointClass.ObjectUsed = otherVertex2;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Clears the middle classes of an interval, setting both to Unknown, when their edges
		/// disagree with the pairing, so FixupClassifications skips that interval on later passes.
		/// Disagreement means a related primary edge whose partner is not the other edge, or an
		/// unrelated primary middle (any class) facing a related other edge. An unrelated primary
		/// edge leaves both untouched.
		/// </summary>
		public void FixMidPointClass(ref IwPointClass rPCBrep, ref IwPointClass rPCOther)
		{
			if (rPCBrep.PointClass == IwPointClassType.Unknown || rPCOther.PointClass == IwPointClassType.Unknown)
			{
				return;
			}

			if (rPCBrep.PointClass == IwPointClassType.Edge)
			{
				IwEdge iwEdge = (IwEdge)rPCBrep.ObjectUsed;
				IwAssert.NotNull(iwEdge);
				IwEdge iwEdge2 = (IwEdge)GetOther(iwEdge);

				if (iwEdge2 != null && rPCOther.PointClass == IwPointClassType.Edge)
				{
					if ((IwEdge)rPCOther.ObjectUsed != iwEdge2)
					{
						rPCBrep.PointClass = IwPointClassType.Unknown;
						rPCOther.PointClass = IwPointClassType.Unknown;
					}
				}
				else if (iwEdge2 != null)
				{
					rPCBrep.PointClass = IwPointClassType.Unknown;
					rPCOther.PointClass = IwPointClassType.Unknown;
				}
			}
			else if (rPCOther.PointClass == IwPointClassType.Edge)
			{
				IwEdge iwEdge3 = (IwEdge)rPCOther.ObjectUsed;
				IwAssert.NotNull(iwEdge3);

				if ((IwEdge)GetBrep(iwEdge3) != null)
				{
					rPCBrep.PointClass = IwPointClassType.Unknown;
					rPCOther.PointClass = IwPointClassType.Unknown;
				}
			}
		}

		/// <summary>
		/// If the point class at the index lies on an edge, snaps it to the nearer vertex of that
		/// edge when it is within 50 times (vertex tolerance + class tolerance). Tolerances of
		/// 0.001 each give 0.1. A tie goes to the second vertex. pointClass is a copy, so the
		/// change is written back through UpdatePointClass.
		/// </summary>
		public static void my_move_edge_point_class_to_near_vertex(int lPointClassIndex, IwCurveClass rCurveClass, IwVector3d crPoint, out bool rbSuccess)
		{
			rbSuccess = false;
			IwPointClass pointClass = rCurveClass.PointClassIndex(lPointClassIndex, out var _);

			if (pointClass.PointClass != IwPointClassType.Edge)
			{
				return;
			}

			_ = pointClass.CrvParameter;
			_ = ((IwEdge)pointClass.ObjectUsed).Interval;
			IwVertex vertex = ((IwEdge)pointClass.ObjectUsed).Vertex;
			IwVertex otherVertex = ((IwEdge)pointClass.ObjectUsed).GetOtherVertex(vertex);
			IwVector3d point = vertex.Point;
			double num = point.DistanceBetween(crPoint);
			point = otherVertex.Point;
			double num2 = point.DistanceBetween(crPoint);
			double num3 = vertex.Tolerance + rCurveClass.Tolerance;
			double num4 = otherVertex.Tolerance + rCurveClass.Tolerance;

			if (num < num2 && num < num3 * 50.0)
			{
				rbSuccess = true;
				pointClass.PointClass = IwPointClassType.Vertex;
				pointClass.ObjectUsed = vertex;
				pointClass.Deviation = num;
				rCurveClass.UpdatePointClass(lPointClassIndex, pointClass);
			}
			else if (num2 <= num && num2 < num4 * 50.0)
			{
				rbSuccess = true;
				pointClass.PointClass = IwPointClassType.Vertex;
				pointClass.ObjectUsed = otherVertex;
				pointClass.Deviation = num2;
				rCurveClass.UpdatePointClass(lPointClassIndex, pointClass);
			}
		}

		/// <summary>
		/// Examines the boundary point at the index in both classes; index 0 is the first start and
		/// Intervals.Count the last end. Pairs of vertices are only checked. Otherwise, when an
		/// edge point touches related topology, the point is snapped to a nearby vertex on any side
		/// whose neighbouring intervals do not lie on edges; failing that, an interior point is
		/// removed by squeezing the much shorter neighbouring interval in both classes.
		/// </summary>
		public void FixEndPointClass(int lPointClassIndex, IwCurveClass rCurveClassBrep, IwCurveClass rCurveClassOther, IwVector3d crPoint, out bool rbModified)
		{
			rbModified = false;
			IwPointClass pointClass = rCurveClassBrep.PointClassIndex(lPointClassIndex, out var _);
			IwPointClass iwPointClass = rCurveClassOther.PointClassIndex(lPointClassIndex, out var _);
			bool flag = false;

			// Two vertex classes are left unchanged: a conflicting partner ends the call and a
			// conflicting reverse partner only logs a message.
			if (pointClass.PointClass == IwPointClassType.Vertex)
			{
				IwVertex iwVertex = (IwVertex)pointClass.ObjectUsed;
				IwAssert.NotNull(iwVertex);
				IwVertex iwVertex2 = (IwVertex)GetOther(iwVertex);

				if (iwPointClass.PointClass == IwPointClassType.Vertex)
				{
					IwVertex iwVertex3 = (IwVertex)iwPointClass.ObjectUsed;
					IwAssert.NotNull(iwVertex3);
					IwVertex iwVertex4 = (IwVertex)GetBrep(iwVertex3);

					if (iwVertex2 != null && iwVertex3 != iwVertex2)
					{
						return;
					}

					if (iwVertex4 != null && iwVertex4 != iwVertex)
					{
						IwAssert.Message("possible inconsistency in curve classification");
					}
				}
			}
			else if (iwPointClass.PointClass == IwPointClassType.Vertex)
			{
				IwVertex iwVertex5 = (IwVertex)iwPointClass.ObjectUsed;
				IwAssert.NotNull(iwVertex5);
				_ = (IwVertex)GetBrep(iwVertex5);
			}
			else
			{
				// An unrelated primary edge ends the call; a related one, or a related edge on the
				// other side, marks the point for change.
				if (pointClass.PointClass == IwPointClassType.Edge)
				{
					IwEdge iwEdge = (IwEdge)pointClass.ObjectUsed;
					IwAssert.NotNull(iwEdge);
					IwEdge iwEdge2 = (IwEdge)GetOther(iwEdge);

					if (iwEdge2 != null && iwPointClass.PointClass == IwPointClassType.Edge)
					{
						flag = true;
					}
					else if (iwEdge2 != null)
					{
						flag = true;
					}

					if (!flag)
					{
						return;
					}
				}

				if (iwPointClass.PointClass == IwPointClassType.Edge)
				{
					IwEdge iwEdge3 = (IwEdge)iwPointClass.ObjectUsed;
					IwAssert.NotNull(iwEdge3);

					if ((IwEdge)GetBrep(iwEdge3) != null)
					{
						flag = true;
					}

					if (!flag)
					{
						return;
					}
				}
			}

			if (flag)
			{
				bool flag2 = true;
				bool flag3 = true;

				// A side may only snap when no interval next to the point, before or after, has
				// its middle on an edge in that class.
				if (lPointClassIndex > 0)
				{
					IwCurveInterval iwCurveInterval = rCurveClassBrep.Intervals[lPointClassIndex - 1];
					IwCurveInterval iwCurveInterval2 = rCurveClassOther.Intervals[lPointClassIndex - 1];

					if (iwCurveInterval.MidPointClass.PointClass == IwPointClassType.Edge)
					{
						flag2 = false;
					}

					if (iwCurveInterval2.MidPointClass.PointClass == IwPointClassType.Edge)
					{
						flag3 = false;
					}
				}

				if (lPointClassIndex < rCurveClassBrep.Intervals.Count)
				{
					IwCurveInterval iwCurveInterval3 = rCurveClassBrep.Intervals[lPointClassIndex];
					IwCurveInterval iwCurveInterval4 = rCurveClassOther.Intervals[lPointClassIndex];

					if (iwCurveInterval3.MidPointClass.PointClass == IwPointClassType.Edge)
					{
						flag2 = false;
					}

					if (iwCurveInterval4.MidPointClass.PointClass == IwPointClassType.Edge)
					{
						flag3 = false;
					}
				}

				bool flag4 = false;
				bool flag5 = false;

				if (flag2 && pointClass.PointClass == IwPointClassType.Edge)
				{
					my_move_edge_point_class_to_near_vertex(lPointClassIndex, rCurveClassBrep, crPoint, out flag4);
				}

				if (flag3 && iwPointClass.PointClass == IwPointClassType.Edge)
				{
					my_move_edge_point_class_to_near_vertex(lPointClassIndex, rCurveClassOther, crPoint, out flag5);
				}

				// A successful snap on either side ends the call; rbModified stays false in that
				// case.
				if (flag4 || flag5)
				{
					return;
				}

				if (lPointClassIndex > 0 && lPointClassIndex < rCurveClassBrep.Intervals.Count)
				{
					IwCurveInterval iwCurveInterval5 = rCurveClassBrep.Intervals[lPointClassIndex];
					IwCurveInterval iwCurveInterval6 = rCurveClassBrep.Intervals[lPointClassIndex - 1];

					// The neighbour more than ten times shorter is squeezed in both classes,
					// keeping them aligned: lengths of 0.5 before and 0.03 after give 0.03 < 0.05,
					// so the following interval is squeezed at its start.
					if (iwCurveInterval5.Interval.Length < iwCurveInterval6.Interval.Length / 10.0)
					{
						rCurveClassBrep.SqueezeInterval(lPointClassIndex, IwIntervalPosition.Start, true);
						rCurveClassOther.SqueezeInterval(lPointClassIndex, IwIntervalPosition.Start, true);
						rbModified = true;
					}
					else if (iwCurveInterval5.Interval.Length / 10.0 > iwCurveInterval6.Interval.Length)
					{
						rCurveClassBrep.SqueezeInterval(lPointClassIndex - 1, IwIntervalPosition.End, true);
						rCurveClassOther.SqueezeInterval(lPointClassIndex - 1, IwIntervalPosition.End, true);
						rbModified = true;
					}
				}
			}
		}

		/// <summary>
		/// Returns the partner of a primary object, or null when it has none or after Dispose.
		/// </summary>
		public IwAObject GetOther(IwAObject pBrepEntity)
		{
			if (m_pBToO != null && m_pBToO.ContainsKey(pBrepEntity))
			{
				return m_pBToO[pBrepEntity];
			}

			return null;
		}

		/// <summary>
		/// Returns the primary partner of an other-brep object, or null when it has none or after
		/// Dispose.
		/// </summary>
		public IwAObject GetBrep(IwAObject pOtherEntity)
		{
			if (m_pOToB != null && m_pOToB.ContainsKey(pOtherEntity))
			{
				return m_pOToB[pOtherEntity];
			}

			return null;
		}

		/// <summary>
		/// Aligns and merges two classifications of one curve, the primary brep's first, and then
		/// relates the vertices and edges that both classes end up on. A single-interval class that
		/// only touches a much longer edge is not merged at all. rbDeletedTopology reports whether
		/// any edge or vertex was deleted along the way.
		/// </summary>
		public void MergeCurveClasses(IwCurveClass crvClass1, IwCurveClass crvClass2, bool bMergeSingularities, out bool rbDeletedTopology)
		{
			rbDeletedTopology = false;
			
			// These two calls run before FixupClassifications, which requires both classes to have
			// the same number of intervals.
			crvClass1.Homogenize(crvClass2);
			crvClass1.CleanupAndValidate(crvClass2);
			FixupClassifications(crvClass1, crvClass2);

			if (crvClass1.Intervals.Count == 1)
			{
				IwCurveInterval iwCurveInterval = crvClass1.Intervals[0];
				IwCurveInterval iwCurveInterval2 = crvClass2.Intervals[0];
				IwPointClass midPointClass = iwCurveInterval.MidPointClass;
				IwPointClass midPointClass2 = iwCurveInterval2.MidPointClass;

				// Guard for a single interval lying on an edge with at least one end not at a
				// vertex, while the other class is not vertex to vertex: if the curve piece is
				// shorter than a twentieth of that edge, or of the other class's middle edge,
				// nothing is merged. An edge 2.0 long against a piece 0.08 long gives 0.08 < 0.1
				// and returns.
				if (midPointClass.PointClass == IwPointClassType.Edge && (iwCurveInterval.StartPointClass.PointClass == IwPointClassType.Edge || iwCurveInterval.EndPointClass.PointClass == IwPointClassType.Edge) && (iwCurveInterval2.StartPointClass.PointClass != IwPointClassType.Vertex || iwCurveInterval2.EndPointClass.PointClass != IwPointClassType.Vertex))
				{
					double dMaxDev = crvClass1.Curve.ApproximateLength(iwCurveInterval.Interval, 5);
					IwEdge iwEdge = (IwEdge)midPointClass.ObjectUsed;
					double num = iwEdge.Curve.ApproximateLength(iwEdge.Interval, 5);

					if (dMaxDev < num / 20.0)
					{
						return;
					}

					if (midPointClass2.PointClass == IwPointClassType.Edge)
					{
						IwEdge iwEdge2 = (IwEdge)midPointClass2.ObjectUsed;
						double num2 = iwEdge2.Curve.ApproximateLength(iwEdge2.Interval, 5);

						if (dMaxDev < num2 / 20.0)
						{
							return;
						}
					}
				}
			}

			// The same guard with the roles of the two classes swapped.
			if (crvClass2.Intervals.Count == 1)
			{
				IwCurveInterval iwCurveInterval3 = crvClass1.Intervals[0];
				IwCurveInterval iwCurveInterval4 = crvClass2.Intervals[0];
				IwPointClass midPointClass3 = iwCurveInterval3.MidPointClass;
				IwPointClass midPointClass4 = iwCurveInterval4.MidPointClass;

				if (midPointClass4.PointClass == IwPointClassType.Edge && (iwCurveInterval4.StartPointClass.PointClass == IwPointClassType.Edge || iwCurveInterval4.EndPointClass.PointClass == IwPointClassType.Edge) && (iwCurveInterval3.StartPointClass.PointClass != IwPointClassType.Vertex || iwCurveInterval3.EndPointClass.PointClass != IwPointClassType.Vertex))
				{
					double dMaxDev2 = crvClass2.Curve.ApproximateLength(iwCurveInterval4.Interval, 5);
					IwEdge iwEdge3 = (IwEdge)midPointClass4.ObjectUsed;
					double num3 = iwEdge3.Curve.ApproximateLength(iwEdge3.Interval, 5);

					if (dMaxDev2 < num3 / 20.0)
					{
						return;
					}

					if (midPointClass3.PointClass == IwPointClassType.Edge)
					{
						IwEdge iwEdge4 = (IwEdge)midPointClass3.ObjectUsed;
						double num4 = iwEdge4.Curve.ApproximateLength(iwEdge4.Interval, 5);

						if (dMaxDev2 < num4 / 20.0)
						{
							return;
						}
					}
				}
			}

			List<IwEdge> rBrepsEdgesDeleted = new List<IwEdge>();
			List<IwEdge> rOthrEdgesDeleted = new List<IwEdge>();
			List<IwVertex> rBrepsVerticesDeleted = new List<IwVertex>();
			List<IwVertex> rOthrVerticesDeleted = new List<IwVertex>();
			List<IwEdge> rDeletedSqueezeEdges = new List<IwEdge>();
			List<IwFace> list = new List<IwFace>();
			List<IwVertex> list2 = new List<IwVertex>();
			crvClass1.MergeClassifications(crvClass2, bMergeSingularities, null, null, rBrepsEdgesDeleted, rOthrEdgesDeleted, list2, null);
			// New vertices reported by the merge are kept for the caller in m_newVertices.
			m_newVertices.AddRange(list2);

			// Edges deleted on either side lose their pairing; an index past the primary list
			// continues into the other list.
			for (int i = 0; i < rBrepsEdgesDeleted.Count + rOthrEdgesDeleted.Count; i++)
			{
				IwEdge iwEdge5 = null;
				IwEdge iwEdge6 = null;

				if (i < rBrepsEdgesDeleted.Count)
				{
					iwEdge5 = rBrepsEdgesDeleted[i];
					iwEdge6 = (IwEdge)GetOther(iwEdge5);
				}
				else
				{
					iwEdge6 = rOthrEdgesDeleted[i - rBrepsEdgesDeleted.Count];
					iwEdge5 = (IwEdge)GetBrep(iwEdge6);
				}

				if (iwEdge5 != null && iwEdge6 != null)
				{
					RemoveRelationship(iwEdge5, iwEdge6);
				}
			}

			// Tracks whether the previous interval's end vertices were related, since that end is
			// the same point as this interval's start.
			bool flag = false;

			for (int j = 0; j < crvClass1.Intervals.Count; j++)
			{
				IwCurveInterval iwCurveInterval5 = crvClass1.Intervals[j];
				IwCurveInterval iwCurveInterval6 = crvClass2.Intervals[j];

				if (iwCurveInterval5.StartPointClass.PointClass == IwPointClassType.Vertex && iwCurveInterval6.StartPointClass.PointClass == IwPointClassType.Vertex && !flag)
				{
					IwVertex iwVertex = (IwVertex)iwCurveInterval5.StartPointClass.ObjectUsed;
					IwVertex iwVertex2 = (IwVertex)iwCurveInterval6.StartPointClass.ObjectUsed;
					// CheckForSqueezeVertices stores each removed vertex in rBrepsVerticesDeleted
					// and its survivor at the same index in rOthrVerticesDeleted, so this lookup
					// swaps a removed vertex for its survivor before relating.
					int num5 = rBrepsVerticesDeleted.IndexOf(iwVertex);

					if (num5 >= 0)
					{
						iwVertex = rOthrVerticesDeleted[num5];
						iwCurveInterval5.StartPointClass.ObjectUsed = iwVertex;
					}

					num5 = rBrepsVerticesDeleted.IndexOf(iwVertex2);

					if (num5 >= 0)
					{
						iwVertex2 = rOthrVerticesDeleted[num5];
						iwCurveInterval6.StartPointClass.ObjectUsed = iwVertex2;
					}

					if (m_brep != null && m_otherBrep != null)
					{
						CheckForSqueezeVertices(iwVertex, iwVertex2, rBrepsVerticesDeleted, rOthrVerticesDeleted, rDeletedSqueezeEdges);
					}

					if (rDeletedSqueezeEdges.Count != 0)
					{
						rbDeletedTopology = true;
					}

					Relate(iwVertex, iwVertex2);
				}

				if (iwCurveInterval5.MidPointClass.PointClass == IwPointClassType.Edge && iwCurveInterval6.MidPointClass.PointClass == IwPointClassType.Edge)
				{
					IwEdge iwEdge7 = (IwEdge)iwCurveInterval5.MidPointClass.ObjectUsed;
					IwEdge iwEdge8 = (IwEdge)iwCurveInterval6.MidPointClass.ObjectUsed;

					// Edges are related only when neither was deleted by a squeeze; a refusal is
					// handled below when exactly one side already has a partner.
					if (!rDeletedSqueezeEdges.Contains(iwEdge7) && !rDeletedSqueezeEdges.Contains(iwEdge8) && Relate(iwEdge7, iwEdge8) != 0)
					{
						// The other edge already has a primary partner but this primary edge has
						// none. A manifold edge whose two faces share one surface is an inner
						// seam, so it can be deleted: first this edge, else the edge already
						// paired with the other edge, which is then replaced by this one. Anything
						// else asserts.
						if (GetBrep(iwEdge8) != null && GetOther(iwEdge7) == null)
						{
							IwBrep brep = iwEdge7.Brep;
							bool flag2 = false;

							if (iwEdge7.IsManifold())
							{
								iwEdge7.GetFaces(list);

								if (list.Count > 1 && list[0].Surface == list[1].Surface)
								{
									flag2 = true;
									rDeletedSqueezeEdges.Add(iwEdge7);
									brep.DeleteEdge(iwEdge7, false);
									rbDeletedTopology = true;
								}
							}

							if (!flag2)
							{
								IwEdge iwEdge9 = (IwEdge)GetBrep(iwEdge8);

								if (iwEdge9 != null && iwEdge9.IsManifold())
								{
									iwEdge9.GetFaces(list);

									if (list.Count > 1 && list[0].Surface == list[1].Surface)
									{
										flag2 = true;
										RemoveRelationship(iwEdge9, iwEdge8);
										rDeletedSqueezeEdges.Add(iwEdge9);
										brep.DeleteEdge(iwEdge9, false);
										rbDeletedTopology = true;
										Relate(iwEdge7, iwEdge8);
									}
								}
							}

							if (!flag2)
							{
								IwAssert.Fails();
							}
						}
						else if (GetBrep(iwEdge8) == null && GetOther(iwEdge7) != null)
						{
							IwBrep brep2 = iwEdge8.Brep;
							bool flag2 = false;

							if (iwEdge8.IsManifold())
							{
								iwEdge8.GetFaces(list);

								if (list.Count > 1 && list[0].Surface == list[1].Surface)
								{
									flag2 = true;
									rDeletedSqueezeEdges.Add(iwEdge8);
									brep2.DeleteEdge(iwEdge8, false);
									rbDeletedTopology = true;
								}
							}

							if (!flag2)
							{
								IwEdge iwEdge10 = (IwEdge)GetOther(iwEdge7);

								if (iwEdge10 != null && iwEdge10.IsManifold())
								{
									iwEdge10.GetFaces(list);

									if (list.Count > 1 && list[0].Surface == list[1].Surface)
									{
										flag2 = true;
										RemoveRelationship(iwEdge7, iwEdge10);
										rDeletedSqueezeEdges.Add(iwEdge10);
										brep2.DeleteEdge(iwEdge10, false);
										rbDeletedTopology = true;
										Relate(iwEdge7, iwEdge8);
									}
								}
							}

							if (!flag2)
							{
								IwAssert.Fails();
							}
						}
					}
				}

				if (iwCurveInterval5.EndPointClass.PointClass == IwPointClassType.Vertex && iwCurveInterval6.EndPointClass.PointClass == IwPointClassType.Vertex)
				{
					IwVertex iwVertex3 = (IwVertex)iwCurveInterval5.EndPointClass.ObjectUsed;
					IwVertex iwVertex4 = (IwVertex)iwCurveInterval6.EndPointClass.ObjectUsed;
					int num6 = rBrepsVerticesDeleted.IndexOf(iwVertex3);

					if (num6 >= 0)
					{
						iwVertex3 = rOthrVerticesDeleted[num6];
						iwCurveInterval5.EndPointClass.ObjectUsed = iwVertex3;
					}

					num6 = rBrepsVerticesDeleted.IndexOf(iwVertex4);

					if (num6 >= 0)
					{
						iwVertex4 = rOthrVerticesDeleted[num6];
						iwCurveInterval6.EndPointClass.ObjectUsed = iwVertex4;
					}

					if (m_brep != null && m_otherBrep != null)
					{
						CheckForSqueezeVertices(iwVertex3, iwVertex4, rBrepsVerticesDeleted, rOthrVerticesDeleted, rDeletedSqueezeEdges);
					}

					// Any squeezed edge or deleted vertex marks topology as deleted.
					if (rDeletedSqueezeEdges.Count != 0 || rBrepsVerticesDeleted.Count != 0)
					{
						rbDeletedTopology = true;
					}

					Relate(iwVertex3, iwVertex4);
					flag = true;
				}
				else
				{
					flag = false;
				}
			}
		}

		/// <summary>
		/// Merges the edges of two coincident surfaces into each other's faces, then reports face
		/// pairs whose edges are all paired. In each of at most 100 rounds, the first unrelated
		/// primary edge inside the overlap box is merged onto both surfaces. A round that changes
		/// topology starts again; only a round with no change goes on to the other face's edges.
		/// Planes are merged directly; other surfaces first drop the edge curve onto the opposite
		/// surface.
		/// </summary>
		public void MergeCoincidentSurfaces(IwSurface pBSurface, IwSurface pOSurface, List<IwFace> rFaces, List<IwFace> rOFaces)
		{
			rFaces.Clear();
			rOFaces.Clear();
			List<IwEdge> list = new List<IwEdge>();
			List<IwEdge> list2 = new List<IwEdge>();
			List<IwEdgeuse> list3 = new List<IwEdgeuse>();
			List<IwLoopuse> list4 = new List<IwLoopuse>();
			bool flag = false;

			if (pBSurface is IwPlane && pOSurface is IwPlane)
			{
				flag = true;
			}

			IwFace owningFace = pBSurface.OwningFace;
			IwFace owningFace2 = pOSurface.OwningFace;
			IwExtent3d? iwExtent3d = owningFace.CalculateBoundingBox(true, true, true);
			IwExtent3d? iwExtent3d2 = owningFace2.CalculateBoundingBox(true, true, true);

			if (!iwExtent3d.HasValue || !iwExtent3d2.HasValue)
			{
				return;
			}

			// Only the primary box is grown by the approximation tolerance before the overlap is
			// taken; a missing or empty overlap ends the call with nothing merged.
			IwExtent3d iwExtent3d3 = iwExtent3d.Value.GetAbsoluteExpanded(m_d3DApproximationTolerance);
			IwExtent3d? iwExtent3d4 = iwExtent3d3.Intersect(iwExtent3d2.Value);

			if (!iwExtent3d4.HasValue)
			{
				return;
			}

			IwExtent3d value = iwExtent3d4.Value;
			bool flag2 = true;
			int num = 0;

			while (flag2 && num < 100)
			{
				flag2 = false;
				num++;
				// Owning faces are fetched again each round because merging can replace them.
				owningFace = pBSurface.OwningFace;
				owningFace2 = pOSurface.OwningFace;
				owningFace.GetEdges(list);

				for (int i = 0; i < list.Count; i++)
				{
					IwEdge iwEdge = list[i];

					if (GetOther(iwEdge) != null)
					{
						continue;
					}

					IwExtent3d? iwExtent3d5 = iwEdge.CalculateBoundingBox(false, true);

					if (iwExtent3d5 == null)
					{
						continue;
					}

					iwExtent3d3 = iwExtent3d5.Value;

					if (iwExtent3d3.AreDisjoint(value, 1E-10))
					{
						continue;
					}

					double num2 = iwEdge.Tolerance;
					num2 = Math.Max(num2, m_d3DApproximationTolerance);
					IwExtent1d interval = iwEdge.Interval;
					// The merge works on a copy of the edge curve trimmed to the edge interval, so
					// the edge's own curve is not trimmed.
					iwEdge.Curve.Copy(out var rTarget);
					IwAssert.NotNull(rTarget);
					rTarget.Trim(ref interval);
					IwCurve iwCurve = rTarget;

					if (flag)
					{
						int count = list.Count;
						iwExtent3d5 = rTarget.CalculateBoundingBox(false);

						if (!iwExtent3d5.HasValue)
						{
							continue;
						}

						MergeCurveOnSurfaces(owningFace.Surface, owningFace2.Surface, num2, rTarget, iwExtent3d5.Value, null, null, iwEdge, null, out flag2);

						if (flag2)
						{
							owningFace = pBSurface.OwningFace;
						}
						else if (owningFace != null)
						{
							owningFace.GetEdges(list);

							if (list.Count != count)
							{
								flag2 = true;
							}
						}
					}
					else
					{
						List<IwCurve> list5 = new List<IwCurve>(2);
						double dMaxError;
						double dMaxInterErr;

						try
						{
							// The drop uses a quarter of the edge tolerance, and results with a
							// maximum error above ten times the edge tolerance are discarded.
							pOSurface.DropAndTrimCurve(owningFace2.UVDomain, iwCurve, rTarget.NaturalInterval, num2 / 4.0, out dMaxError, out dMaxInterErr, list5);
						}
						catch
						{
							continue;
						}

						if (list5.Count == 0 || dMaxError > num2 * 10.0)
						{
							continue;
						}

						// A single composite UV result can be split into both of its sides when it
						// runs along a seam, so each side is merged separately.
						if (list5.Count == 1 && list5[0] is IwUVCompositeCurve iwUVCompositeCurve)
						{
							iwUVCompositeCurve.GetBothSidesIfSeam(list5);
						}

						// The merge tolerance is raised to the drop error, but never goes below
						// the approximation tolerance.
						num2 = Math.Max(m_d3DApproximationTolerance, dMaxError);

						foreach (IwCurve item in list5)
						{
							// The natural interval of each UV piece is used as the parameter range
							// on the 3D edge curve.
							IwExtent1d naturalInterval = item.NaturalInterval;
							iwEdge.Curve.Copy(out var rTarget2);
							IwAssert.NotNull(rTarget2);
							rTarget2.Trim(ref naturalInterval);
							int count2 = list.Count;
							IwExtent3d? iwExtent3d6 = rTarget2.CalculateBoundingBox(false);

							if (iwExtent3d6.HasValue)
							{
								MergeCurveOnSurfaces(owningFace.Surface, owningFace2.Surface, num2, rTarget2, iwExtent3d6.Value, null, item, iwEdge, null, out flag2);

								// A deletion or a change in the face's edge count ends this round;
								// the outer loop then starts a new one.
								if (flag2)
								{
									owningFace = pBSurface.OwningFace;
								}
								else if (owningFace != null)
								{
									owningFace.GetEdges(list);

									if (list.Count != count2)
									{
										flag2 = true;
									}
								}

								if (flag2)
								{
									break;
								}
							}
						}
					}

					if (flag2)
					{
						break;
					}
				}

				if (flag2)
				{
					continue;
				}

				// Reached only after a round in which no primary edge changed anything; now the
				// other face's unrelated edges are merged with the roles reversed.
				owningFace = pBSurface.OwningFace;
				owningFace2 = pOSurface.OwningFace;
				owningFace2.GetEdges(list2);

				for (int j = 0; j < list2.Count; j++)
				{
					IwEdge iwEdge2 = list2[j];

					if (GetBrep(iwEdge2) != null)
					{
						continue;
					}

					IwExtent3d? iwExtent3d7 = iwEdge2.CalculateBoundingBox(false, true);

					if (iwExtent3d7 == null)
					{
						continue;
					}

					iwExtent3d3 = iwExtent3d7.Value;

					if (iwExtent3d3.AreDisjoint(value, 1E-10))
					{
						continue;
					}

					iwEdge2.Curve.Copy(out var rTarget3);
					IwAssert.NotNull(rTarget3);
					double num3 = iwEdge2.Tolerance;
					num3 = Math.Max(num3, m_d3DApproximationTolerance);
					IwExtent1d interval2 = iwEdge2.Interval;
					rTarget3.Trim(ref interval2);

					if (flag)
					{
						int count3 = list2.Count;
						IwExtent3d? iwExtent3d9 = rTarget3.CalculateBoundingBox(false);

						if (!iwExtent3d9.HasValue)
						{
							continue;
						}

						MergeCurveOnSurfaces(owningFace.Surface, owningFace2.Surface, num3, rTarget3, iwExtent3d9.Value, null, null, null, iwEdge2, out flag2);
						owningFace2.GetEdges(list2);

						if (list2.Count != count3)
						{
							flag2 = true;
						}
					}
					else
					{
						List<IwCurve> list6 = new List<IwCurve>(2);
						double dMaxError2;
						double dMaxInterErr2;

						try
						{
							// Here the full edge tolerance is used for the drop, and the result is
							// tested against its interior error.
							pBSurface.DropAndTrimCurve(owningFace.UVDomain, rTarget3, rTarget3.NaturalInterval, num3, out dMaxError2, out dMaxInterErr2, list6);
						}
						catch
						{
							continue;
						}

						if (list6.Count == 0 || dMaxInterErr2 > num3 * 10.0)
						{
							continue;
						}

						if (list6.Count == 1 && list6[0] is IwUVCompositeCurve)
						{
							((IwUVCompositeCurve)list6[0]).GetBothSidesIfSeam(list6);
						}

						num3 = Math.Max(m_d3DApproximationTolerance, dMaxError2);

						for (int k = 0; k < list6.Count; k++)
						{
							IwCurve iwCurve2 = list6[k];
							IwExtent1d naturalInterval2 = iwCurve2.NaturalInterval;
							iwEdge2.Curve.Copy(out var rTarget4);
							IwAssert.NotNull(rTarget4);
							rTarget4.Trim(ref naturalInterval2);
							int count4 = list2.Count;
							IwExtent3d? iwExtent3d8 = rTarget4.CalculateBoundingBox(false);

							if (!iwExtent3d8.HasValue)
							{
								continue;
							}

							MergeCurveOnSurfaces(owningFace.Surface, owningFace2.Surface, num3, rTarget4, iwExtent3d8.Value, iwCurve2, null, null, iwEdge2, out flag2);
							owningFace2.GetEdges(list2);

							if (list2.Count != count4)
							{
								flag2 = true;
							}

							if (flag2)
							{
								break;
							}
						}
					}

					if (flag2)
					{
						break;
					}
				}
			}

			// Loops that are only a vertex are skipped. In every other loop only the first related
			// edgeuse is examined: the other face radially next to its partner edge, found with
			// the coincidence cache, is kept with this face only when both faces have the same
			// number of edges and every edge here is paired with one of that face's edges.
			owningFace = pBSurface.OwningFace;
			owningFace2 = pOSurface.OwningFace;
			owningFace.GetUpwardLoopuses(list4);

			for (int l = 0; l < list4.Count; l++)
			{
				IwLoopuse iwLoopuse = list4[l];

				if (iwLoopuse.IsVertexLoopuse())
				{
					continue;
				}

				iwLoopuse.GetEdgeuses(list3);

				for (int m = 0; m < list3.Count; m++)
				{
					IwEdgeuse iwEdgeuse = list3[m];
					IwEdge edge = iwEdgeuse.Edge;
					IwEdge iwEdge3 = (IwEdge)GetOther(edge);

					if (iwEdge3 == null)
					{
						continue;
					}

					IwEdgeuse rRadialEdgeuse;
					IwFaceuse rRadialFaceuse;

					try
					{
						// The lambda lets the radial search recognise surfaces already found to be
						// coincident, in either order.
						iwEdge3.FindRadialSector(iwEdgeuse, null, IwOrientationType.SameOrientation, out rRadialEdgeuse, out rRadialFaceuse, (IwSurface s1, IwSurface s2) => SurfacesHaveBeenFoundToBeCoincident(s1, s2));
					}
					catch
					{
						continue;
					}

					if (rRadialFaceuse == null)
					{
						break;
					}

					IwFace rSearchFace = rRadialFaceuse.Face;
					IwAssert.NotNull(rSearchFace);
					IwFace face = iwEdgeuse.Face;
					IwAssert.NotNull(face);
					rSearchFace.GetEdges(list2);
					face.GetEdges(list);

					if (list2.Count != list.Count)
					{
						break;
					}

					bool flag3 = true;

					for (int n = 0; n < list.Count; n++)
					{
						IwEdge other = (IwEdge)GetOther(list[n]);

						if (other == null)
						{
							flag3 = false;
							break;
						}

						if (!list2.Contains(other))
						{
							flag3 = false;
							break;
						}
					}

					if (!flag3)
					{
						break;
					}

					ArrayListUtils.AddUnique(rFaces, face);
					ArrayListUtils.AddUnique(rOFaces, rSearchFace);
					break;
				}
			}
		}

		/// <summary>
		/// Removes a short stub at either end of the second class when the first class starts or
		/// ends at a vertex that lies within both vertex tolerances of the stub's vertex. A stub is
		/// an interval shorter than a tenth of the first class's matching interval that runs
		/// between an edge point and a vertex. The stub is squeezed and its vertex class moves onto
		/// the neighbouring interval, e.g. a stub of 0.05 against a first interval of 1.0.
		/// </summary>
		protected static void FixupEdgeClassification(IwCurveClass rCrvClass1, IwCurveClass rCrvClass2)
		{
			if (rCrvClass2.Intervals.Count > rCrvClass1.Intervals.Count)
			{
				IwCurveInterval iwCurveInterval = rCrvClass1.Intervals[0];
				IwCurveInterval iwCurveInterval2 = rCrvClass2.Intervals[0];

				if (iwCurveInterval2.Interval.Length < iwCurveInterval.Interval.Length / 10.0 && iwCurveInterval2.StartPointClass.PointClass == IwPointClassType.Edge && iwCurveInterval2.EndPointClass.PointClass == IwPointClassType.Vertex && iwCurveInterval.StartPointClass.PointClass == IwPointClassType.Vertex)
				{
					IwVertex iwVertex = iwCurveInterval.StartPointClass.ObjectUsed as IwVertex;
					IwVertex iwVertex2 = iwCurveInterval2.EndPointClass.ObjectUsed as IwVertex;
					IwVector3d point = iwVertex.Point;
					IwVector3d point2 = iwVertex2.Point;
					double num = point.DistanceBetween(point2);

					if (num < iwVertex.Tolerance && num < iwVertex2.Tolerance)
					{
						IwPointClass endPointClass = iwCurveInterval2.EndPointClass;
						rCrvClass2.SqueezeInterval(0, IwIntervalPosition.Start, false);
						rCrvClass2.Intervals[0].StartPointClass = endPointClass;
					}
				}
			}

			// The counts are compared again because squeezing the start stub may have made them
			// equal.
			if (rCrvClass2.Intervals.Count <= rCrvClass1.Intervals.Count)
			{
				return;
			}

			IwCurveInterval iwCurveInterval3 = rCrvClass1.Intervals[rCrvClass1.Intervals.Count - 1];
			IwCurveInterval iwCurveInterval4 = rCrvClass2.Intervals[rCrvClass2.Intervals.Count - 1];

			if (iwCurveInterval4.Interval.Length < iwCurveInterval3.Interval.Length / 10.0 && iwCurveInterval4.StartPointClass.PointClass == IwPointClassType.Vertex && iwCurveInterval4.EndPointClass.PointClass == IwPointClassType.Edge && iwCurveInterval3.EndPointClass.PointClass == IwPointClassType.Vertex)
			{
				IwVertex iwVertex3 = iwCurveInterval3.EndPointClass.ObjectUsed as IwVertex;
				IwVertex iwVertex4 = iwCurveInterval4.StartPointClass.ObjectUsed as IwVertex;
				IwVector3d point3 = iwVertex3.Point;
				IwVector3d point4 = iwVertex4.Point;
				double num2 = point3.DistanceBetween(point4);

				if (num2 < iwVertex3.Tolerance && num2 < iwVertex4.Tolerance)
				{
					IwPointClass startPointClass = iwCurveInterval4.StartPointClass;
					rCrvClass2.SqueezeInterval(rCrvClass2.Intervals.Count - 1, IwIntervalPosition.End, false);
					rCrvClass2.Intervals[rCrvClass2.Intervals.Count - 1].EndPointClass = startPointClass;
				}
			}
		}

		/// <summary>
		/// Merges one curve into both breps. A degenerate curve relates the vertices its start
		/// point classifies to on both faces. Otherwise the curve is classified on each side, by
		/// CurveOnClassify or by my_set_edge_class when an edge is given, and the two classes are
		/// merged. An orphaned part found by TestForPartialCoincidentEdges is merged first, after
		/// which both classes are built again.
		/// </summary>
		public void MergeCurveOnSurfaces(IwSurface pSurface, IwSurface pOtherSurface, double dCurveTolerance, IwCurve p3DCurve, IwExtent3d bboxOf3DCurve, IwCurve pUVCurve1, IwCurve pUVCurve2, IwEdge pBrepEdge, IwEdge pOtherEdge, out bool rbDeletedTopology)
		{
			rbDeletedTopology = false;
			IwFace pBrepFace = null;

			if (pSurface != null)
			{
				pBrepFace = pSurface.OwningFace;
				IwAssert.NotNull(pBrepFace);
			}

			IwFace pOtherFace = null;

			if (pOtherSurface != null)
			{
				pOtherFace = pOtherSurface.OwningFace;
				IwAssert.NotNull(pOtherFace);
			}

			// A degenerate curve needs both surfaces, and it only leads to a relation when neither
			// face classifies its start point as Unknown.
			if (p3DCurve.IsDegenerate(dCurveTolerance))
			{
				if (pSurface == null || pOtherSurface == null)
				{
					IwAssert.Fails();
				}

				IwVector3d rPoint = default(IwVector3d);
				IwExtent1d naturalInterval = p3DCurve.NaturalInterval;
				p3DCurve.EvaluatePoint(naturalInterval.Min, out rPoint);
				IwPointClass rPointClass = default(IwPointClass);
				IwPointClass rPointClass2 = default(IwPointClass);
				pBrepFace.Point3DClassify(rPoint, dCurveTolerance, true, ref rPointClass);
				pOtherFace.Point3DClassify(rPoint, dCurveTolerance, true, ref rPointClass2);
				
				if (rPointClass.PointClass != IwPointClassType.Unknown && rPointClass2.PointClass != IwPointClassType.Unknown)
				{
					rPointClass.Merge(rPoint, dCurveTolerance, null, null);
					rPointClass2.Merge(rPoint, dCurveTolerance, null, null);
					IwVertex iwVertex = (IwVertex)rPointClass.ObjectUsed;
					IwVertex pOther = (IwVertex)rPointClass2.ObjectUsed;
					Relate(iwVertex, pOther);
				}
				return;
			}

			IwCurveClass iwCurveClass = new IwCurveClass(p3DCurve, p3DCurve.NaturalInterval, bboxOf3DCurve, pUVCurve1, dCurveTolerance);

			if (m_bIgnoreTangency)
			{
				iwCurveClass.SetIgnoreTangency(true);
			}

			if (pBrepEdge != null)
			{
				my_set_edge_class(iwCurveClass, pBrepEdge);
			}
			else
			{
				pBrepFace.CurveOnClassify(true, iwCurveClass);
			}

			IwCurveClass iwCurveClass2 = new IwCurveClass(p3DCurve, p3DCurve.NaturalInterval, bboxOf3DCurve, pUVCurve2, dCurveTolerance);

			if (m_bIgnoreTangency)
			{
				iwCurveClass2.SetIgnoreTangency(true);
			}

			if (pOtherEdge != null)
			{
				my_set_edge_class(iwCurveClass2, pOtherEdge);
			}
			else
			{
				pOtherFace.CurveOnClassify(true, iwCurveClass2);
			}

			// A negative correct distance is treated as an assertion failure.
			iwCurveClass.TestForPartialCoincidentEdges(iwCurveClass2, out var dMinCorrectDistance, out var rpOrphanedBit);

			if (dMinCorrectDistance < 0.0)
			{
				IwAssert.Fails();
			}

			// After the orphaned part is merged, the topology has changed, so both classifications
			// of the full curve are built again before the main merge.
			if (rpOrphanedBit != null && pSurface != null && pOtherSurface != null)
			{
				IwExtent3d? iwExtent3d = rpOrphanedBit.CalculateBoundingBox(false);

				if (!iwExtent3d.HasValue)
				{
					return;
				}

				IwExtent3d value = iwExtent3d.Value;
				IwCurveClass iwCurveClass3 = new IwCurveClass(rpOrphanedBit, rpOrphanedBit.NaturalInterval, value, null, dMinCorrectDistance);
				pBrepFace.CurveOnClassify(true, iwCurveClass3);
				IwCurveClass iwCurveClass4 = new IwCurveClass(rpOrphanedBit, rpOrphanedBit.NaturalInterval, value, null, dMinCorrectDistance);
				pOtherFace.CurveOnClassify(true, iwCurveClass4);
				MergeCurveClasses(iwCurveClass3, iwCurveClass4, bMergeSingularities: false, out bool rbDeletedOrphanTopology);
				IwCurveClass iwCurveClass5 = new IwCurveClass(p3DCurve, p3DCurve.NaturalInterval, bboxOf3DCurve, pUVCurve1, dCurveTolerance);

				if (pBrepEdge != null)
				{
					my_set_edge_class(iwCurveClass5, pBrepEdge);
				}
				else
				{
					pBrepFace.CurveOnClassify(true, iwCurveClass5);
				}

				IwCurveClass iwCurveClass6 = new IwCurveClass(p3DCurve, p3DCurve.NaturalInterval, bboxOf3DCurve, pUVCurve2, dCurveTolerance);

				if (pOtherEdge != null)
				{
					my_set_edge_class(iwCurveClass6, pOtherEdge);
				}
				else
				{
					pOtherFace.CurveOnClassify(true, iwCurveClass6);
				}

				MergeCurveClasses(iwCurveClass5, iwCurveClass6, bMergeSingularities: false, out rbDeletedTopology);
				// Deletions from the orphan merge are added to those of the main merge.
				rbDeletedTopology |= rbDeletedOrphanTopology;
			}
			else
			{
				// An edge-derived class is compared against the other class so short stubs at its
				// ends can be removed before the merge.
				if (pBrepEdge != null)
				{
					FixupEdgeClassification(iwCurveClass, iwCurveClass2);
				}

				if (pOtherEdge != null)
				{
					FixupEdgeClassification(iwCurveClass2, iwCurveClass);
				}

				MergeCurveClasses(iwCurveClass, iwCurveClass2, bMergeSingularities: false, out rbDeletedTopology);
			}
		}

		/// <summary>
		/// Merges a fillet side curve on pSurface with an edge of the other brep. The fillet class
		/// is cut at the face's vertices and must stay a single interval, which is asserted, before
		/// it is classified against the face. It is merged first, with a class set from the other
		/// edge second.
		/// </summary>
		public void MergeFilletEdgeOnSurfaces(IwSurface pSurface, double dCurveTolerance, IwCurve p3DCurve, IwCurve pUVCurve, IwEdge pEdgeOnOtherBrep, out bool rbDeletedTopology)
		{
			rbDeletedTopology = false;
			IwFace iwFace = null;

			if (pSurface != null)
			{
				iwFace = pSurface.OwningFace;
				IwAssert.NotNull(iwFace);
			}

			IwFilletSideEdgeCurveClass iwFilletSideEdgeCurveClass = new IwFilletSideEdgeCurveClass(p3DCurve, p3DCurve.NaturalInterval, pUVCurve, dCurveTolerance);

			if (m_bIgnoreTangency)
			{
				iwFilletSideEdgeCurveClass.SetIgnoreTangency(true);
			}

			List<IwVertex> list = new List<IwVertex>(30);
			iwFace.GetVertices(list);
			iwFilletSideEdgeCurveClass.IntersectVertices(list, pSurface, false, null);
			IwAssert.IsTrue(iwFilletSideEdgeCurveClass.Intervals.Count == 1);
			iwFilletSideEdgeCurveClass.ClassifyFaceInterval(0, true, iwFace, null);
			IwCurveClass iwCurveClass = new IwCurveClass(p3DCurve, p3DCurve.NaturalInterval, (IwCurve)null, dCurveTolerance);

			if (m_bIgnoreTangency)
			{
				iwCurveClass.SetIgnoreTangency(true);
			}

			my_set_edge_class(iwCurveClass, pEdgeOnOtherBrep);
			MergeCurveClasses(iwFilletSideEdgeCurveClass, iwCurveClass, bMergeSingularities: false, out rbDeletedTopology);
		}

		/// <summary>
		/// Removes pBrepEntity's forward entry and pOtherEntity's backward entry, whatever they
		/// point to, so callers pass a pair that is related to each other to keep both maps in
		/// step. A null argument makes the call do nothing.
		/// </summary>
		public void RemoveRelationship(IwTopology pBrepEntity, IwTopology pOtherEntity)
		{
			if (pBrepEntity != null && pOtherEntity != null)
			{
				m_pBToO.Remove(pBrepEntity);
				m_pOToB.Remove(pOtherEntity);
			}
		}

		/// <summary>
		/// Intersects every face around pBrepVertex with every face around pOtherVertex and reports
		/// new topology when the number of related edges or vertices has changed. IIRSurfs still
		/// reuses any cached result for a face pair.
		/// </summary>
		public void ReIntersectAtVertex(IwVertex pBrepVertex, IwVertex pOtherVertex, out bool rbMadeNewTopology)
		{
			IwAssert.NotNull(pBrepVertex);
			IwAssert.NotNull(pOtherVertex);
			rbMadeNewTopology = false;
			List<IwFace> list = new List<IwFace>();
			List<IwFace> list2 = new List<IwFace>();
			pBrepVertex.GetFaces(list);
			pOtherVertex.GetFaces(list2);
			List<IwEdge> list3 = new List<IwEdge>();
			List<IwEdge> list4 = new List<IwEdge>();
			List<IwVertex> list5 = new List<IwVertex>();
			List<IwVertex> list6 = new List<IwVertex>();
			GetCommonEdges(list3, list4);
			GetCommonVertices(list5, list6);
			int count = list3.Count;
			int count2 = list5.Count;

			for (int i = 0; i < list.Count; i++)
			{
				for (int j = 0; j < list2.Count; j++)
				{
					IIRSurfs(list[i], list2[j], null);
				}
			}

			GetCommonEdges(list3, list4);
			GetCommonVertices(list5, list6);

			if (count != list3.Count || count2 != list5.Count)
			{
				rbMadeNewTopology = true;
			}
		}

		/// <summary>
		/// Replaces any earlier subset. An empty list leaves m_pSubset null, which removes all
		/// filtering; a repeated object makes Dictionary.Add throw ArgumentException.
		/// </summary>
		public void SetSubset(List<IwAObject> crSubsetGeometry)
		{
			if (m_pSubset != null)
			{
				m_pSubset = null;
			}

			for (int i = 0; i < crSubsetGeometry.Count; i++)
			{
				IwAObject iwAObject = crSubsetGeometry[i];

				if (m_pSubset == null)
				{
					m_pSubset = new Dictionary<object, object>();
				}

				m_pSubset.Add(iwAObject, iwAObject);
			}
		}

		public void SetPrimaryBrep(IwBrep pBrep)
		{
			m_brep = pBrep;
		}

		public IwBrep GetPrimaryBrep()
		{
			return m_brep;
		}

		public void SetOtherBrep(IwBrep pOther)
		{
			m_otherBrep = pOther;
		}

		public IwBrep GetOtherBrep()
		{
			return m_otherBrep;
		}

		/// <summary>
		/// Only later calls see the new value; cached intersection results computed with the old
		/// tolerance stay in the cache.
		/// </summary>
		public void Set3DApproximationTolerance(double dNewTol)
		{
			m_d3DApproximationTolerance = dNewTol;
		}

		/// <summary>
		/// Consulted only in the two face-pair passes of IntersectInsertRelate; direct calls to
		/// IIRSurfs do not check it.
		/// </summary>
		public void SetSurfaceIntersectionFilter(Func<IwSurface, IwSurface, bool> filter)
		{
			m_surfaceIntersectionFilter = filter;
		}

		/// <summary>
		/// Consulted by IntersectInsertRelate and IIRSurfs before GlobalSurfaceIntersect; a false
		/// return from it falls back to that method.
		/// </summary>
		public void SetSurfaceIntersectionOverride(ISurfacesIntersectionOverride intersector)
		{
			m_surfaceIntersectionOverride = intersector;
		}
	}
}
