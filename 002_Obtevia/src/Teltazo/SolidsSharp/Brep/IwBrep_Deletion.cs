/*
 * Deletes topology from the boundary representation: edges, wire edges, faces, vertices, compound
 * edges and faces. It also fills planar holes and regroups faceuses into connected sets. Each
 * deletion first unlinks the uses (edgeuses, vertexuses, loopuses, faceuses) from their owners'
 * intrusive lists and only then disposes them. A vertex is disposed only once no uses remain on
 * it. The "IfTopological" methods first check geometry (coincident surfaces across an edge,
 * collinear edges at a vertex) and then call the lower-level deletes DeleteEdge,
 * DeleteTopologicalVertex and DeleteVertex. Several of these edits run inside EditScoper blocks on
 * the brep and on the entity being changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Performance;
using Teltazo.SolidsSharp.Surface;
using OblaVio.BrepAnalysis;

namespace Teltazo.SolidsSharp.Brep
{
	public partial class IwBrep : IwAObject
	{
		/// <summary>
		/// Removes an edge only when the shape stays the same without it. A wire edge always goes;
		/// an edge with faces goes when its faces lie on one surface, or on two surfaces with the
		/// same geometry within tolerance. When a list is given, it receives the edge's end
		/// vertices.
		/// </summary>
		public void DeleteEdgeIfTopological(IwEdge pEdge, bool deleteSeamEdges, out bool rbIsDeleted, List<IwVertex>? rDeletedEdgeVertices = null)
		{
			// Both outputs are reset first, so every early return reports "not deleted" with an
			// empty vertex list.
			rbIsDeleted = false;
			rDeletedEdgeVertices?.Clear();

			if (pEdge.IsWire())
			{
				if (rDeletedEdgeVertices is not null)
				{
					// The marker removes duplicates: for a closed edge the start and end are the
					// same vertex, so the second TryMark fails and the vertex is added once.
					using var vertexMarker = IwTopology.GetMarker();

					var startVtx = pEdge.Vertex;
					var endVtx = pEdge.GetOtherVertex(startVtx);
					if (vertexMarker.TryMark(startVtx))
					{
						rDeletedEdgeVertices.Add(startVtx);
					}

					if (vertexMarker.TryMark(endVtx))
					{
						rDeletedEdgeVertices.Add(endVtx);
					}
				}

				this.DeleteEdge(pEdge, false);
				rbIsDeleted = true;
				return;
			}

			// Non-manifold edges are left in place.
			if (!pEdge.IsManifold())
			{
				return;
			}

			var faces = new List<IwFace>();

			pEdge.GetFaces(faces);

			// The seam test uses the first face's surface; the second face's surface is tested
			// further down, once the two surfaces are known to differ.
			if (!deleteSeamEdges && pEdge.IsSeam(faces[0].Surface, true))
			{
				return;
			}

			// With one face, or two faces on the same surface object, the geometric checks are
			// skipped and the edge is deleted directly.
			if (faces.Count == 2)
			{
				var surface1 = faces[0].Surface;
				var surface2 = faces[1].Surface;

				if (surface1 != surface2)
				{
					double maxDeviation;
					// The two face tolerances are summed, and cut tenfold for a plane: tolerances
					// of 0.001 and 0.001 give 0.002, or 0.0002 when the first surface is an
					// IwPlane.
					double tolerance = faces[0].Tolerance + faces[1].Tolerance;

					if (surface1 is IwPlane)
					{
						tolerance /= 10.0;
					}

					// maxDeviation, measured here, is used later to widen face tolerances.
					if (!surface1.SameGeometryWith(surface2, tolerance, out maxDeviation, out _))
					{
						return;
					}

					if (!deleteSeamEdges && pEdge.IsSeam(surface2, true))
					{
						return;
					}

					var eu1 = pEdge.GetEdgeuseOfFace(faces[0]);
					var eu2 = pEdge.GetEdgeuseOfFace(faces[1]);

					// Both edgeuse binormals are taken at the edge's mid-parameter; Evaluate(0.5)
					// maps the fraction into the edge interval.
					double eValue = pEdge.Interval.Evaluate(0.5);

					eu1.EvaluateBinormal(eValue, false, out _, out var bn1);
					eu2.EvaluateBinormal(eValue, false, out _, out var bn2);
					bn1.AngleBetweenInRadians(in bn2, out var angle);
					// The constant is a little under pi radians, so only binormals that point
					// almost exactly opposite let the deletion go on.
					if (angle < 3.106686068549907)
					{
						//Models with very high accuracy cylinders: Disable any fixes.
						return;
					}

					// The two surfaces' coincidence domains must be united first; if that fails,
					// nothing has been changed yet.
					if (!surface1.UnionCoincidenceDomains(surface2))
					{
						return;
					}

					// For both surfaces, every face on the surface gets the surface's natural UV
					// domain. Its tolerance is raised to maxDeviation when smaller: a deviation of
					// 0.002 lifts a face tolerance of 0.001 to 0.002, and 0.005 stays.
					for (int si = 0; si < 2; si++)
					{
						var pSf = faces[si].Surface;

						foreach (var fu in EnumerateFacesOfSurface(pSf))
						{
							var face = fu;
							face.UVDomain = pSf.NaturalUVDomain;

							if (maxDeviation > face.Tolerance)
							{
								face.Tolerance = maxDeviation;
							}
						}

						// A compound face that owns the surface gets the same domain and tolerance
						// update as its member faces.
						var pCFace = pSf.OwningFace as IwCFace;
						if (pCFace is not null)
						{
							pCFace.UVDomain = pSf.NaturalUVDomain;

							if (maxDeviation > pCFace.Tolerance)
							{
								pCFace.Tolerance = maxDeviation;
							}
						}
					}
				}
			}

			// The end vertices are gathered before DeleteEdge, while pEdge can still be read.
			if (rDeletedEdgeVertices is not null)
			{
				using var vertexMarker = IwTopology.GetMarker();

				var startVtx = pEdge.Vertex;
				var endVtx = pEdge.GetOtherVertex(startVtx);
				if (vertexMarker.TryMark(startVtx))
				{
					rDeletedEdgeVertices.Add(startVtx);
				}

				if (vertexMarker.TryMark(endVtx))
				{
					rDeletedEdgeVertices.Add(endVtx);
				}
			}

			// This uses the faces collected before deletion, since DeleteEdge changes the topology
			// they were read from.
			for (int i = 0; i < faces.Count; i++)
			{
				faces[i].RemoveParameterSpaceCurves();
			}

			this.DeleteEdge(pEdge, false);
			rbIsDeleted = true;
		}

		/// <summary>
		/// Unlinks both edgeuses of a wire edge and their two vertexuses, and disposes them and the
		/// edge. Each end vertex is then removed from the brep if it has no uses left. The mate
		/// edgeuse supplies the end vertexuse.
		/// </summary>
		public void DeleteWireEdgeSimple(IwEdge pWireEdgeToDelete)
		{
			IwEdgeuse pForwardEdgeuse = pWireEdgeToDelete.PrimaryEdgeuse;
			IwEdgeuse pMateEdgeuse = pForwardEdgeuse.Mate;
			pWireEdgeToDelete.EdgeuseList.Remove(pForwardEdgeuse);
			pWireEdgeToDelete.EdgeuseList.Remove(pMateEdgeuse);
			IwVertexuse pStartVertexuse = pForwardEdgeuse.Vertexuse;
			IwAssert.NotNull(pStartVertexuse);
			IwVertex pStartVertex = pStartVertexuse.Vertex;
			IwAssert.NotNull(pStartVertex);
			// Each vertexuse is taken out of its vertex's list before it is disposed, so the
			// vertex never lists a disposed use.
			pStartVertex.VertexuseList.Remove(pStartVertexuse);
			IwVertexuse pEndVertexuse = pMateEdgeuse.Vertexuse;
			IwAssert.NotNull(pEndVertexuse);
			IwVertex pEndVertex = pEndVertexuse.Vertex;
			IwAssert.NotNull(pEndVertex);
			pEndVertex.VertexuseList.Remove(pEndVertexuse);
			pStartVertexuse.Dispose();
			pEndVertexuse.Dispose();
			pForwardEdgeuse.Dispose();
			pMateEdgeuse.Dispose();
			RemoveFromEdgeListHead(pWireEdgeToDelete);
			pWireEdgeToDelete.Dispose();
			// Empty vertices are pruned only after the edge is gone. For a closed wire (start
			// equals end), the inequality check stops a second removal.
			List<IwVertexuse> vertexUses = new List<IwVertexuse>();
			pStartVertex.GetVertexuses(vertexUses);
			if (vertexUses.Count == 0)
			{
				RemoveFromVertexListHead(pStartVertex);
				pStartVertex.Dispose();
			}
			if (pStartVertex != pEndVertex)
			{
				pEndVertex.GetVertexuses(vertexUses);
				if (vertexUses.Count == 0)
				{
					RemoveFromVertexListHead(pEndVertex);
					pEndVertex.Dispose();
				}
			}
		}

		/// <summary>
		/// Deletes the faces one at a time, in enumeration order, with the same nesting flag. Each
		/// call sees the topology the previous deletion left.
		/// </summary>
		public void DeleteFacesAdvanced(IEnumerable<IwFace> faces, bool skipShellNesting)
		{
			foreach (var face in faces)
			{
				DeleteFaceAdvanced(face, skipShellNesting);
			}
		}

		/// <summary>
		/// Removes a face, its two faceuses, its loops and this face's uses of every boundary edge.
		/// When bSkipShellNesting is false, it also merges the shells on the two sides and splits
		/// off any parts that are no longer connected.
		/// </summary>
		public void DeleteFaceAdvanced(IwFace pFaceToDelete, bool bSkipShellNesting)
		{
			// Editing must be enabled; otherwise this is an assertion failure.
			if (!EditingEnabled)
			{
				IwAssert.Fails();
			}

			// The brep scoper skips its post-edit step; the face scoper does not.
			// Using-declarations are disposed in reverse order, so the face scoper finishes first.
			using var pbrepEditScoper = new IwAObject.EditScoper(this, skipPostEdit: true);
			using var pfaceEditScoper = new IwAObject.EditScoper(pFaceToDelete, skipPostEdit: false);

			// The face's vertices are captured before the topology is taken apart; the
			// shell-splitting step below starts its traversals from them.
			List<IwVertex> lFaceVertices = new List<IwVertex>(256);
			pFaceToDelete.GetVertices(lFaceVertices);
			IwFace? pOwner = pFaceToDelete.Surface.OwningFace;
			// A face whose surface belongs to a different owner is taken out of that owner, which
			// must be an IwCFace; any other owner type fails an assertion.
			if (pOwner != null && pOwner != pFaceToDelete)
			{
				IwCFace? pCFace = pOwner as IwCFace;
				if (pCFace != null)
				{
					pCFace.RemoveFace(pFaceToDelete);
				}
				else
				{
					IwAssert.Fails();
				}
			}
			IwFaceuse pUpwardFaceuse = pFaceToDelete.UpwardFaceuse;
			IwAssert.NotNull(pUpwardFaceuse);
			IwFaceuse pDownwardFaceuse = pUpwardFaceuse.OtherFaceuse;
			IwShell pUpwardShell = pUpwardFaceuse.Shell;
			IwAssert.NotNull(pUpwardShell);
			IwShell pDownwardShell = pDownwardFaceuse.Shell;
			IwRegion pUpwardRegion = pUpwardShell.Region;
			IwRegion pDownwardRegion = pDownwardShell.Region;
			// If the face separates two shells, they are merged into one. The swap keeps the shell
			// in the infinite or void region as the survivor, and RemoveShell moves the other
			// shell into it.
			if (bSkipShellNesting == false && pUpwardShell != pDownwardShell)
			{
				IwRegion pTempRegion = pDownwardShell.Region;
				if (pTempRegion == InfiniteRegion || pTempRegion.IsVoidRegion)
				{
					pUpwardShell = pDownwardFaceuse.Shell;
					IwAssert.NotNull(pUpwardShell);
					pDownwardShell = pUpwardFaceuse.Shell;
					IwAssert.NotNull(pDownwardShell);
				}
				IwTopologyTraverser pTraverser = new IwTopologyTraverser();
				pTraverser.RemoveShell(pDownwardShell, pUpwardShell);
				pUpwardRegion = pUpwardShell.Region;
				pDownwardRegion = pDownwardShell.Region;
				// The two shells must lie in different regions here; equal regions fail an
				// assertion.
				if (pUpwardRegion == pDownwardRegion)
				{
					IwAssert.Fails();
				}
				pDownwardRegion.ShellList.Remove(pDownwardShell);
				pDownwardShell.Dispose();
				pDownwardShell = null;
				// The removed shell's region is emptied into the surviving region and disposed. If
				// it was the infinite region, the surviving region takes its place and is flagged
				// void.
				if (pDownwardRegion != pUpwardRegion)
				{
					List<IwShell> lDownwardShells = pDownwardRegion.GetShells();
					for (int i = 0; i < lDownwardShells.Count; i++)
					{
						IwShell pDownwardSubShell = lDownwardShells[i];
						pDownwardRegion.ShellList.Remove(pDownwardSubShell);
						pUpwardRegion.ShellList.PostInsert(pDownwardSubShell);
					}
					if (pDownwardRegion == InfiniteRegion)
					{
						m_pInfiniteRegion = pUpwardRegion;
						m_pInfiniteRegion.IsVoidRegion = true;
					}
					RegionList.Remove(pDownwardRegion);
					pDownwardRegion.Dispose();
				}
			}
			// These lists are reused for every loop; each Get call refills them.
			List<IwLoopuse> faceLoopUses = new List<IwLoopuse>(16);
			List<IwEdgeuse> loopEdgeUses = new List<IwEdgeuse>(128);
			List<IwEdgeuse> edgeUses = new List<IwEdgeuse>(16);
			List<IwVertexuse> vertexUses = new List<IwVertexuse>(16);
			pUpwardFaceuse.GetLoopuses(faceLoopUses);
			IwEdgeuse? pBreakEdgeuse = null;
			for (int lui = 0; lui < faceLoopUses.Count; lui++)
			{
				IwLoopuse pForwardLoopuse = faceLoopUses[lui];
				IwLoopuse pMateLoopuse = pForwardLoopuse.OtherLoopuse;
				IwLoop pLoop = pForwardLoopuse.Loop;
				// A vertex loop holds a single vertex. vertexUses is read before the two loop
				// vertexuses are removed; a count of 2 means the vertex would be left with no
				// uses.
				if (pForwardLoopuse.IsVertexLoopuse())
				{
					IwVertexuse pForwardVertexuse = (IwVertexuse)pForwardLoopuse.m_pEUorVU!;
					IwAssert.NotNull(pForwardVertexuse);
					IwVertex pVertex = pForwardVertexuse.Vertex;
					IwAssert.NotNull(pVertex);
					IwVertexuse pMateVertexuse = (IwVertexuse)pMateLoopuse.m_pEUorVU!;
					IwAssert.NotNull(pMateVertexuse);
					pVertex.GetVertexuses(vertexUses);
					pVertex.VertexuseList.Remove(pMateVertexuse);
					pVertex.VertexuseList.Remove(pForwardVertexuse);
					pMateVertexuse.Dispose();
					// In that case the forward vertexuse is reinserted and made the sole use of a
					// new vertex shell in the upward shell's region, so the vertex survives as an
					// isolated point.
					if (vertexUses.Count == 2)
					{
						var shell = new IwShell();
						IwAssert.NotNull(shell);
						pUpwardShell.Region.ShellList.PostInsert(shell);
						pVertex.VertexuseList.PreInsert(pForwardVertexuse);
						shell.Vertexuse = pForwardVertexuse;
						pForwardVertexuse.m_tVertexuseType = IwTopologyType.IwShell;
						pForwardVertexuse.m_pSorLUorEU = shell;
					}
					else
					{
						pForwardVertexuse.Dispose();
					}
				}
				else
				{
					pForwardLoopuse.GetEdgeuses(loopEdgeUses);
					for (int lei = 0; lei < loopEdgeUses.Count; lei++)
					{
						IwEdgeuse pForwardEdgeuse = loopEdgeUses[lei];
						IwEdgeuse pMateEdgeuse = pForwardEdgeuse.Mate;
						IwAssert.NotNull(pMateEdgeuse);
						// Both uses in each pair must belong to this face; a mismatch fails an
						// assertion.
						if (pMateEdgeuse.Face != pForwardEdgeuse.Face)
						{
							IwAssert.Fails();
						}
						IwEdge pEdge = pForwardEdgeuse.Edge;
						IwAssert.NotNull(pEdge);
						// A lamina edge keeps both uses, but they are retargeted to the upward
						// shell as shell edgeuses with no loop neighbours, and their UV trim
						// curves are cleared. The last such edgeuse becomes pBreakEdgeuse, which
						// later seeds the shell.
						if (pEdge.IsLamina())
						{
							pBreakEdgeuse = pForwardEdgeuse;
							pForwardEdgeuse.m_tEdgeuseType = IwTopologyType.IwShell;
							pForwardEdgeuse.m_pSorLU = pUpwardShell;
							pForwardEdgeuse.m_pCCW = pForwardEdgeuse.m_pCW = null;

							pMateEdgeuse.m_tEdgeuseType = IwTopologyType.IwShell;
							pMateEdgeuse.m_pSorLU = pUpwardShell;
							pMateEdgeuse.m_pCCW = pMateEdgeuse.m_pCW = null;

							pForwardEdgeuse.SetUVTrimCurve(null, 0.0);
							pMateEdgeuse.SetUVTrimCurve(null, 0.0);
						}
						else
						{
							// An edge shared with other faces loses only this face's pair of
							// edgeuses and their vertexuses; the edge and its other uses stay.
							pEdge.EdgeuseList.Remove(pForwardEdgeuse);
							pEdge.EdgeuseList.Remove(pMateEdgeuse);
							IwVertexuse pStartVertexuse = pForwardEdgeuse.Vertexuse;
							IwAssert.NotNull(pStartVertexuse);
							IwVertex pStartVertex = pStartVertexuse.Vertex;
							IwAssert.NotNull(pStartVertex);
							pStartVertex.VertexuseList.Remove(pStartVertexuse);
							IwVertexuse pEndVertexuse = pMateEdgeuse.Vertexuse;
							IwAssert.NotNull(pEndVertexuse);
							IwVertex pEndVertex = pEndVertexuse.Vertex;
							IwAssert.NotNull(pEndVertex);
							pEndVertex.VertexuseList.Remove(pEndVertexuse);
							pForwardEdgeuse.Dispose();
							pMateEdgeuse.Dispose();
							pStartVertexuse.Dispose();
							pEndVertexuse.Dispose();
						}
					}
				}
				// The loop and the loopuses on both faceuses are released after all their edge and
				// vertex uses have been handled.
				pLoop.Dispose();
				pForwardLoopuse.Faceuse.LoopuseList.Remove(pForwardLoopuse);
				pMateLoopuse.Faceuse.LoopuseList.Remove(pMateLoopuse);
				pForwardLoopuse.Dispose();
				pMateLoopuse.Dispose();
			}
			pUpwardFaceuse.Dispose();
			pDownwardFaceuse.Dispose();
			RemoveFromFaceListHead(pFaceToDelete);
			pFaceToDelete.Dispose();
			// Shell nesting is repaired by checking which of the face's former vertices can still
			// be reached through the upward shell.
			if (!bSkipShellNesting)
			{
				// The count starts at the number of face vertices and loses one for each vertex
				// that the traversal from the first vertex marks, or that is a shell vertex. For
				// example, 4 vertices all reached give 0, and the split step is skipped.
				int nUniqueVertexCount = lFaceVertices.Count;
				IwTopologyTraverser pTraverser = new IwTopologyTraverser();
				if (pBreakEdgeuse != null)
				{
					// An upward shell left with no members gets the break edgeuse as its entry, so
					// ShellTraversal has a starting point.
					if (pUpwardShell.ListCount == 0)
					{
						IwAssert.IsTrue(pBreakEdgeuse != null);
						pUpwardShell.Edgeuse = pBreakEdgeuse;
					}
					// NewMark resets the marks, so IsMarked reflects only the traversal that
					// follows.
					IwTopology.NewMark();
					pTraverser.ShellTraversal(lFaceVertices[0], pUpwardShell, null, null);
					foreach (IwVertex vert in lFaceVertices)
					{
						if (vert.IsMarked() || vert.IsShellVertex())
						{
							nUniqueVertexCount--;
						}
					}
				}
				if (nUniqueVertexCount > 0 && pUpwardShell != null)
				{
					IwShell? pNewShell = null;
					IwTopology.NewMark();
					int cnt = lFaceVertices.Count;
					// Each pass nulls out the vertices already reached. It then traverses from
					// every remaining vertex; each traversal that finds faceuses or edgeuses gets
					// a new shell in the same region. The loop stops when no vertices remain, the
					// upward shell is empty, or a pass finds nothing.
					while (cnt > 0 && pUpwardShell.ListCount > 0)
					{
						for (int i = 0; i < lFaceVertices.Count; i++)
						{
							IwVertex vert = lFaceVertices[i];
							if (vert != null)
							{
								if (vert.IsMarked() || vert.IsShellVertex())
								{
									lFaceVertices[i] = null!;
									cnt--;
								}
							}
						}
						if (nUniqueVertexCount == 0)
						{
							break;
						}
						bool bFound = false;
						for (int i = 0; i < lFaceVertices.Count; i++)
						{
							IwVertex vert = lFaceVertices[i];
							if (vert != null)
							{
								var thisEdges = new List<IwFaceuse>();
								var otherEdges = new List<IwEdgeuse>();
								pTraverser.ShellTraversal(vert, pUpwardShell, otherEdges, thisEdges);
								if (otherEdges.Count != 0 || thisEdges.Count != 0)
								{
									bFound = true;
									pNewShell = new IwShell();
									pUpwardShell.Region.ShellList.PostInsert(pNewShell);
									// The new shell's entry is an edgeuse when only edges were
									// found, a shell vertexuse when nothing was found and
									// loopEdgeUses is empty, and a faceuse type when faces were
									// found.
									if (thisEdges.Count == 0 && otherEdges.Count > 0)
									{
										if (otherEdges.Count == 0)
										{
											IwAssert.Fails();
										}
										IwEdgeuse newPtr = otherEdges[0];
										pNewShell.Edgeuse = newPtr;
									}
									else if (thisEdges.Count == 0 && loopEdgeUses.Count == 0)
									{
										IwVertexuse newPtr = vert.PrimaryVertexuse;
										pNewShell.Vertexuse = newPtr;
										newPtr.m_tVertexuseType = IwTopologyType.IwShell;
										newPtr.m_pSorLUorEU = pNewShell;
									}
									else if (thisEdges.Count > 0)
									{
										pNewShell.m_tShellType = IwTopologyType.IwFaceuse;
									}
									// Only shell edgeuses are reparented; faceuses are moved out
									// of the upward shell one by one.
									for (int ei = 0; ei < otherEdges.Count; ei++)
									{
										IwEdgeuse eu = otherEdges[ei];
										if (eu.IsShellEdgeuse())
										{
											eu.m_pSorLU = pNewShell;
										}
									}
									for (int fui = 0; fui < thisEdges.Count; fui++)
									{
										IwFaceuse fu = thisEdges[fui];
										pUpwardShell.Remove(fu);
										pNewShell.PostInsert(fu);
									}
								}
							}
						}
						if (!bFound)
						{
							break;
						}
					}
					// Only the shell created last is folded back into pUpwardShell and disposed;
					// shells created earlier stay as separate shells in the region.
					if (pNewShell != null)
					{
						IwRegion pUpwardShellsRegion = pUpwardShell.Region;
						pNewShell.TransferChildrenTo(pUpwardShell, null);
						pUpwardShellsRegion.ShellList.Remove(pNewShell);
						pNewShell.Dispose();
					}
				}
				// An upward shell left empty is removed from its region and disposed.
				if (pUpwardShell != null && pUpwardShell.IsEmpty)
				{
					pUpwardShell.Region.ShellList.Remove(pUpwardShell);
					pUpwardShell.Dispose();
					pUpwardShell = null;
				}
			}
		}

		/// <summary>
		/// Deletes a face with shell nesting repair turned on.
		/// </summary>
		public void DeleteFace(IwFace pFaceToDelete)
		{
			bool bSkipShellNesting = false;
			this.DeleteFaceAdvanced(pFaceToDelete, bSkipShellNesting);
		}

		/// <summary>
		/// Removes a loop vertexuse together with its partner of the same loop, found next in the
		/// vertex's use list or else just before it; if neither matches, an assertion fails. Other
		/// vertexuses, and the vertex itself, are left untouched.
		/// </summary>
		public static void my_clean_loop_vertexuses(IwVertexuse pVertexuse)
		{
			if (pVertexuse.IsLoopVertexuse())
			{
				IwVertexuse nextVu = pVertexuse.NextListNode;
				IwAssert.NotNull(nextVu);
				IwVertexuse matingVU = null!;
				if (nextVu.IsLoopVertexuse() && nextVu.Loopuse.Loop == pVertexuse.Loopuse.Loop)
				{
					matingVU = nextVu;
				}
				else
				{
					IwVertexuse prevVU = pVertexuse.PreviousListNode;
					IwAssert.NotNull(prevVU);
					if (prevVU.IsLoopVertexuse() && prevVU.Loopuse.Loop == pVertexuse.Loopuse.Loop)
					{
						matingVU = prevVU;
					}
					else
					{
						IwAssert.Fails();
					}
				}
				IwVertex vtx = pVertexuse.Vertex;
				vtx.VertexuseList.Remove(pVertexuse);
				vtx.VertexuseList.Remove(matingVU);
				pVertexuse.Dispose();
				matingVU.Dispose();
			}
		}

		public void DeleteCEdge(IwCEdge pCEdgeToDelete)
		{
			using (IwAObject.EditScoper alphaScoper = new IwAObject.EditScoper(this, false))
			{
				// The C-edge must not be the owner of its curve before it is removed and disposed.
				IwAssert.IsTrue(pCEdgeToDelete.Curve.OwningEdge != pCEdgeToDelete);
				RemoveFromCEdgeListHead(pCEdgeToDelete);
				pCEdgeToDelete.Dispose();
			}
		}

		public void DeleteCFace(IwCFace pCFaceToDelete)
		{
			using (IwAObject.EditScoper alphaScoper = new IwAObject.EditScoper(this, false))
			{
				// The C-face must not be the owner of its surface before it is removed and
				// disposed.
				IwAssert.IsTrue(pCFaceToDelete.Surface.OwningFace != pCFaceToDelete);
				RemoveFromCFaceListHead(pCFaceToDelete);
				pCFaceToDelete.Dispose();
			}
		}

		/// <summary>
		/// Merges pEdgeToDelete into the other edge at a two-edge vertex and removes the vertex. It
		/// returns false if an argument is null, the vertex does not have exactly two edges,
		/// pEdgeToDelete does not touch the vertex, or the geometry merge fails.
		/// </summary>
		public bool DeleteTopologicalVertex(IwVertex pVertexToDelete, IwEdge pEdgeToDelete, bool mergeOnlySameCurveTypes = false)
		{
			using var editScoper = new IwAObject.EditScoper(this, false);
			if (pVertexToDelete == null || pEdgeToDelete == null)
			{
				return false;
			}
			var edgeList = new List<IwEdgeuse>();
			if (pVertexToDelete.EdgesCount() != 2)
			{
				return false;
			}
			if (pVertexToDelete.EnumerateVertexuses().All(vu => vu.Edgeuse?.Edge != pEdgeToDelete))
			{
				return false;
			}
			// With exactly two edges at the vertex, the first use whose edge is not pEdgeToDelete
			// gives the surviving edge.
			IwEdge basedOnEdge = pVertexToDelete.EnumerateVertexuses().First(vu => vu.Edgeuse.Edge != pEdgeToDelete).Edgeuse.Edge;
			if (!EdgeGeometryMerge.MergeGeometryOfEdges(pVertexToDelete, pEdgeToDelete, basedOnEdge, mergeOnlySameCurveTypes))
			{
				return false;
			}
			// The surviving edge's UV trim curves are cleared before the topology change, because
			// its geometry has just been merged.
			foreach (IwEdgeuse item in basedOnEdge.EnumerateEdgeuses())
			{
				if (item.UVTrimCurvePointer != null)
				{
					item.SetUVTrimCurvePointer(null);
				}
			}
			pEdgeToDelete.MergeNotification(basedOnEdge);
			IwVertex otherVertex = pEdgeToDelete.GetOtherVertex(pVertexToDelete);
			// pEdgeToDelete is squeezed onto its far vertex, which removes pVertexToDelete along
			// with it.
			SqueezeEdge(pEdgeToDelete, otherVertex);
			// Every edgeuse of the surviving edge that still lacks a trim curve gets a new one
			// built from the merged geometry.
			using (IwAObject.EditScoper editScoper2 = new IwAObject.EditScoper(basedOnEdge, false))
			{
				foreach (IwEdgeuse item2 in basedOnEdge.EnumerateEdgeuses())
				{
					if (item2.UVTrimCurve == null)
					{
						item2.CreateUVTrimCurve(out var rPar, out var rCurve);
						item2.SetUVTrimCurve(rCurve, rPar);
					}
				}
				return true;
			}
		}

		/// <summary>
		/// Deletes a vertex that has no edges, with or without a vertex shell, or the single vertex
		/// of a vertex loop. A vertex that still has edges fails an assertion; an already disposed
		/// vertex is ignored.
		/// </summary>
		public void DeleteVertex(IwVertex pVertexToDelete, bool noRegionShellNesting = false)
		{
			if (!EditingEnabled)
			{
				IwAssert.Fails();
			}
			using (new IwAObject.EditScoper(this, false))
			{
				if (pVertexToDelete.IsDisposed)
				{
					return;
				}
				if (pVertexToDelete.EnumerateEdges().Any())
				{
					IwAssert.Message("Possible Problem");
					IwAssert.Fails();
				}
				// A shell vertex has one use. If that use is the entry of a vertex shell, the
				// shell is removed from its region and disposed with its entry cleared first.
				if (pVertexToDelete.IsShellVertex())
				{
					IwVertexuse pVertexuse = pVertexToDelete.VertexuseList.ListHead;
					IwShell pShell = (IwShell)pVertexuse.m_pSorLUorEU;
					if (pShell.IsVertexShell() && pShell.Vertexuse == pVertexuse)
					{
						pShell.Region.ShellList.Remove(pShell);
						pShell.Vertexuse = null;
						pShell.Dispose();
					}
					RemoveFromVertexListHead(pVertexToDelete);
					pVertexToDelete.VertexuseList.Remove(pVertexuse);
					pVertexToDelete.Dispose();
					pVertexuse.Dispose();
				}
				else
				{
					// Otherwise the vertex must have exactly two uses: the forward and mate uses
					// of a vertex loop on the two faceuses of one face.
					if (pVertexToDelete.VertexuseList.Count != 2)
					{
						IwAssert.Fails();
					}
					IwVertexuse pForwardVertexUse = pVertexToDelete.VertexuseList.ListHead;
					IwLoopuse pForwardLoopUse = pForwardVertexUse?.m_pSorLUorEU as IwLoopuse;
					IwVertexuse pMateVertexUse = pVertexToDelete.VertexuseList.ListTail;
					IwLoopuse pMateLoopUse = pMateVertexUse?.m_pSorLUorEU as IwLoopuse;
					IwFace? pFace = pForwardLoopUse?.Faceuse?.Face;
					// The face scoper accepts a null face, which happens when the forward use has
					// no loopuse.
					using (new IwAObject.EditScoper(pFace, false))
					{
						if (pForwardLoopUse?.Faceuse is not null) pForwardLoopUse.Faceuse.LoopuseList.Remove(pForwardLoopUse);
						if (pMateLoopUse?.Faceuse is not null) pMateLoopUse.Faceuse.LoopuseList.Remove(pMateLoopUse);
						IwLoop? pLoop = pForwardLoopUse?.Loop;
						pForwardLoopUse?.Dispose();
						pMateLoopUse?.Dispose();
						RemoveFromVertexListHead(pVertexToDelete);

						// The two vertexuses are unlinked through the intrusive-list helper before
						// the vertex and the uses are disposed.
						if (pForwardVertexUse is not null) IntrusiveListExtensions.Remove<IwVertexuse, IwVertex>(pForwardVertexUse);
						if (pMateVertexUse is not null) IntrusiveListExtensions.Remove<IwVertexuse, IwVertex>(pMateVertexUse);

						pVertexToDelete.Dispose();
						if (pForwardVertexUse is not null) pForwardVertexUse.Dispose();
						if (pMateVertexUse is not null) pMateVertexUse.Dispose();
					}
				}
			}
		}

		/// <summary>
		/// Deletes an isolated vertex, or merges the two edges at a vertex. Straight edges merge
		/// only when their directions through the vertex (one edge's curve reversed when the vertex
		/// starts or ends both) differ by at most one degree (0.01745 radians); curved edges
		/// merge only when the vertex is topological.
		/// </summary>
		public void DeleteVertexIfTopological(IwVertex pVertex, out bool rbVertexIsDeleted)
		{
			rbVertexIsDeleted = false;
			var edges = new List<IwEdge>(2);
			pVertex.GetEdges(edges);
			// A vertex with neither 0 nor 2 edges is never deleted here.
			if (edges.Count == 0)
			{
				//this vertex is without any edges: delete it
				this.DeleteVertex(pVertex, false);
				rbVertexIsDeleted = true;
				return;
			}
			else if (edges.Count == 2)
			{
				var edge1 = edges[0];
				var edge2 = edges[1];

				var curve1 = edge1.Curve;
				var curve2 = edge2.Curve;

				// The line test uses one thousandth of each edge's tolerance: an edge tolerance of
				// 0.001 gives 0.000001.
				if (curve1.IsApproxLine(5, edge1.Tolerance / 1000.0, out var _, out var vDir1) &&
					curve2.IsApproxLine(5, edge2.Tolerance / 1000.0, out var _, out var vDir2))
				{
					// The direction is flipped when the vertex has the same role on both edges. If
					// both edges start at the vertex with directions (1,0,0) and (-1,0,0), the
					// flip compares (1,0,0) with (1,0,0), giving 0 radians, and the merge goes
					// ahead.
					vDir1.AngleBetweenInRadians((edge1.StartVertex == pVertex) == (edge2.StartVertex == pVertex) ? -vDir2 : vDir2, out var angleRad);
					if (Math.Abs(angleRad) > 0.017453292519943295)
					{
						//edges have different curve directions: do not delete this vertex
						return;
					}
				}
				else if (!pVertex.IsTopologicalVertex())
				{
					//non-linear edges with non topologic vertex: Do not delete it.
					return;
				}

				// Four uses at a vertex with two distinct manifold edges means each of the two
				// faces contributes one pair of uses. A pole of a face's surface stays (as in
				// RemoveTopologicalEdgesAndVertices): no one UV curve runs through it.
				if (pVertex.VertexuseList.Count == 4 && edge1.IsManifold() && edge2.IsManifold() && edge1 != edge2 && !pVertex.IsSingularVertex())
				{
					// The edge lengths are approximated over each edge's own interval; on a tie
					// edge1 is chosen.
					var len1 = edge1.Curve.ApproximateLength(edge1.Interval, 5);
					var len2 = edge2.Curve.ApproximateLength(edge2.Interval, 5);
					var basedOnEdge = edge1;

					//the shorter edge original defines the edge geometry
					if (len2 < len1)
					{
						basedOnEdge = edge2;
					}

					// The shorter edge is passed as pEdgeToDelete, so it is squeezed away and the
					// other edge survives with the merged geometry.
					rbVertexIsDeleted = DeleteTopologicalVertex(pVertex, basedOnEdge, false);
				}
			}
		}

		/// <summary>
		/// Each group of connected lamina and wire edges becomes a planar face in the infinite
		/// region. Faces are sewn once at the end if any were created and bSewResult is set.
		/// </summary>
		public void FillPlanarHoles(bool bSewResult)
		{
			bool createdAnyFaces = false;
			List<IwEdge> pEdges = new List<IwEdge>(256);
			List<IwEdge> pEdgesForCorner = new List<IwEdge>(32);
			List<IwEdge> pWorkingData = new List<IwEdge>(32);
			List<IwVertex> cornerVertices = new List<IwVertex>(8);
			List<IwEdge> pAllSmallEdges = new List<IwEdge>(32);
			foreach (var currEdge in m_pEdgeListHead)
			{
				if (currEdge.IsLamina() || currEdge.IsWire())
				{
					// pAllSmallEdges records every grouped edge, so each edge joins exactly one
					// group, whichever member is found first.
					if (!pAllSmallEdges.Contains(currEdge))
					{
						pEdges.Clear();
						pEdges.Add(currEdge);
						pEdgesForCorner.Clear();
						pEdgesForCorner.Add(currEdge);
						pAllSmallEdges.Add(currEdge);
						while (pEdges.Count > 0)
						{
							IwEdge theEdge = pEdges[pEdges.Count - 1];
							// pEdges works as a stack: the last edge is popped and its neighbours
							// through both vertices are pushed, which gives a depth-first flood
							// fill.
							Core.ArrayListUtils.RemoveLast(pEdges);
							theEdge.GetVertices(cornerVertices);
							for (int i = 0; i < cornerVertices.Count; i++)
							{
								cornerVertices[i].GetEdges(pWorkingData);
								for (int j = 0; j < pWorkingData.Count; j++)
								{
									IwEdge edge = pWorkingData[j];
									if (edge.IsLamina() || edge.IsWire())
									{
										if (!pAllSmallEdges.Contains(edge))
										{
											pAllSmallEdges.Add(edge);
											pEdges.Add(edge);
											pEdgesForCorner.Add(edge);
										}
									}
								}
							}
						}
						if (pEdgesForCorner.Count > 0)
						{
							List<IwCurve> curves = new List<IwCurve>();
							bool badEdgeFound = false;
							IwFace? theOnlyFace = null;
							for (int i = 0; i < pEdgesForCorner.Count; i++)
							{
								IwEdge edge = pEdgesForCorner[i];
								// A group is skipped when a lamina edge leads back to the first
								// planar face already met. For example, three lamina edges of one
								// planar face are skipped, while lamina edges of three different
								// planar faces are filled.
								if (edge.IsLamina())
								{
									IwFace edgeFace = edge.PrimaryEdgeuse.Face;
									if (edgeFace.Surface is IwPlane)
									{
										if (theOnlyFace == null)
										{
											theOnlyFace = edgeFace;
										}
										else if (theOnlyFace == edgeFace)
										{
											badEdgeFound = true;
											break;
										}
									}
								}
								// Each edge gives a trimmed 3D curve; the whole group of curves
								// forms the boundary passed to the planar face builder.
								IwCurve? crv = edge.CreateTrimmedCurve();
								IwAssert.NotNull(crv!);
								curves.Add(crv!);
							}
							if (!badEdgeFound)
							{
								CreatePlanarFaceWith3DCurves(InfiniteRegion, curves, Tolerance, out var _, false,
									true);
								createdAnyFaces = true;
							}
						}
					}
				}
			}
			if (createdAnyFaces && bSewResult)
			{
				SewFaces(Tolerance, out _, out _, out _, out _);
			}
		}

		/// <summary>
		/// Splits the faceuses into connected sets by traversal. Both faceuses of every face are
		/// collected, and the first unassigned one starts each traversal until all are assigned.
		/// </summary>
		public void ReSortShells()
		{
			List<IwFace> faces = GetFaces();
			List<IwFaceuse> faceuses = new List<IwFaceuse>();
			HashSet<IwFaceuse> assignedFaceuses = new HashSet<IwFaceuse>();
			List<List<IwFaceuse>> newShellVector = new List<List<IwFaceuse>>();
			bool success = true;

			foreach (var f in faces)
			{
				faceuses.Add(f.UpwardFaceuse);
				faceuses.Add(f.UpwardFaceuse.OtherFaceuse);
			}

			IwTopologyTraverser pTraverser = new IwTopologyTraverser();

			while (assignedFaceuses.Count < faceuses.Count)
			{
				IwFaceuse? pStartFaceuse = null;
				foreach (var f in faceuses)
				{
					if (!assignedFaceuses.Contains(f))
					{
						pStartFaceuse = f;
						break;
					}
				}
				if (pStartFaceuse == null)
				{
					break;
				}
				_ = pStartFaceuse.Shell;
				var lNewShell = new List<IwFaceuse>();
				// A failed traversal only clears success; its faceuses are still recorded as
				// assigned.
				pTraverser.FaceuseTraversal(pStartFaceuse, out bool rbSuccess, lNewShell);
				if (!rbSuccess)
				{
					success = false;
				}
				foreach (var f in lNewShell)
				{
					assignedFaceuses.Add(f);
				}

				newShellVector.Add(lNewShell);
			}
			List<IwRegion> lRegions = GetRegions();
			List<IwShell> lShells = GetShells();

			// One connected set together with one shell and one region is the expected layout, and
			// the method returns here.
			if (newShellVector.Count <= 2)
			{
				if (newShellVector.Count == 1 && lShells.Count == 1 && lRegions.Count == 1)
				{
					//this is the expected, "good" result case
					return;
				}
			}
		}
	}
 }
