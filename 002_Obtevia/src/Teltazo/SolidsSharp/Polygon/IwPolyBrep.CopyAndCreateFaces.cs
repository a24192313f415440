/*
 * Builds, copies and restructures polygonal boundary-representation topology. A brep holds
 * regions, which hold shells, which hold faces, which hold loops of edges; edges start at vertices
 * and are paired through m_pNextRadialE and m_pLastRadialE. CopyFacesFrom mirrors all or some of
 * another brep in two passes: it first creates the copies and records source-to-copy maps, then
 * rewires the radial links through those maps. The face builders open a loop with StartEdgeLoop,
 * add edges one by one and close it with FinishEdgeLoop. The wire-edge methods link edges in
 * radial pairs inside an EditScoper, and the strip builders create faces between two vertex rows
 * and then sew them with SewWithTopologyOnly.
 */
using Teltazo.SolidsSharp.Core;
using Obtevia;
using OblaVio.MathUtilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Teltazo.SolidsSharp.Polygon
{
	public partial class IwPolyBrep : IwAObject
	{
		/// <summary>
		/// Copies crPolyBrepToCopy into this brep. With a null optFacesToCopy every region, shell
		/// and face is copied; otherwise only the listed faces are copied, along with the shells
		/// and regions that contain them. optBackPointers maps each new object to its source and
		/// optForwardPointers maps each source to its copy.
		/// </summary>
		public void CopyFacesFrom(IwPolyBrep crPolyBrepToCopy, IEnumerable<IwPolyFace> optFacesToCopy, bool copyAttributes = true, Dictionary<IwObject, IwObject> optBackPointers = null, Dictionary<IwObject, IwObject> optForwardPointers = null)
		{
			// Collects every source edge visited during the copy pass, so that the radial pass at
			// the end can reach each one after all copies exist.
			using (var _ = ObjectPool.CheckoutList(256, out List<IwPolyEdge> cRemainingE))
			{
				// Serves as a set of the selected faces, with each key equal to its value; a face
				// listed twice in optFacesToCopy makes Dictionary.Add throw.
				using (ObjectPool.CheckoutDictionary(256, out Dictionary<IwPolyFace, IwPolyFace> aFacesSelected))
				{
					using (ObjectPool.CheckoutDictionary(256, out Dictionary<IwPolyRegion, IwPolyRegion> aRegionsTouched))
					{
						using (ObjectPool.CheckoutDictionary(256, out Dictionary<IwPolyShell, IwPolyShell> aShellsTouched))
						{
							if (optFacesToCopy != null)
							{
								foreach (var face in optFacesToCopy)
								{
									aFacesSelected.Add(face, face);
								}

								// Records each shell holding a selected face once, together with
								// that shell's region; the copy loops below use these to skip
								// untouched shells and regions. A face with no shell asserts and
								// is skipped.
								foreach (var polyFace in optFacesToCopy)
								{
									var shell = polyFace.PolyShell;
									if (shell == null)
									{
										IwAssert.Fails();
										continue;
									}

									if (polyFace == null || aShellsTouched.ContainsKey(shell))
										continue;

									aShellsTouched.Add(shell, shell);
									var polyRegion = shell.PolyRegion;
									if (!aRegionsTouched.ContainsKey(polyRegion))
									{
										aRegionsTouched.Add(polyRegion, polyRegion);
									}
								}
							}

							// Both maps are emptied first, so afterwards they hold only entries
							// from this copy.
							optBackPointers?.Clear();
							optForwardPointers?.Clear();
							using (ObjectPool.CheckoutDictionary(256, out Dictionary<IwPolyEdge, IwPolyEdge> aEdgeCorrespondenceList))
							{
								using (ObjectPool.CheckoutDictionary(256, out Dictionary<IwPolyVertex, IwPolyVertex> aVertexCorrespondenceList))
								{
									if (copyAttributes)
									{
										// Brep-level attributes are passed across before any child
										// object is created.
										crPolyBrepToCopy.CopyNotification(this);
									}

									// These lists are reused as output buffers for GetPolyShells,
									// GetPolyLoops and GetPolyEdges on every pass of the loops
									// below.
									var aTFaces = new List<IwPolyLoop>(256);
									var aTEdgeLoop = new List<IwPolyEdge>(256);
									var aShells = new List<IwPolyShell>(32);
									foreach (var polyRegion2 in crPolyBrepToCopy.GetPolyRegions())
									{
										// When a selection is given, regions with no selected face
										// get no copy; when there is no selection, every region is
										// copied.
										if (optFacesToCopy != null && !aRegionsTouched.ContainsKey(polyRegion2))
											continue;

										var polyRegionTo = new IwPolyRegion(this);
										if (optBackPointers != null)
										{
											optBackPointers[polyRegionTo] = polyRegion2;
										}

										if (optForwardPointers != null)
										{
											optForwardPointers[polyRegion2] = polyRegionTo;
										}

										if (copyAttributes)
										{
											polyRegion2.CopyNotification(polyRegionTo);
										}

										polyRegion2.GetPolyShells(aShells);
										for (var i = 0; i < aShells.Count; i++)
										{
											var pPS = aShells[i];
											if (optFacesToCopy != null && !aShellsTouched.ContainsKey(pPS))
												continue;

											var polyShellTo = new IwPolyShell(polyRegionTo);
											if (optBackPointers != null)
											{
												optBackPointers[polyShellTo] = pPS;
											}

											if (optForwardPointers != null)
											{
												optForwardPointers[pPS] = polyShellTo;
											}

											if (copyAttributes)
											{
												pPS.CopyNotification(polyShellTo);
											}

											// With a selection, the whole selected set is scanned
											// once per copied shell to find the faces that belong
											// to it. Without a selection, all of the shell's faces
											// are taken.
											var faceListToCopyFromShell = new List<IwPolyFace>();
											if (optFacesToCopy != null)
											{
												foreach (var pair in aFacesSelected)
												{
													if (pair.Key.PolyShell == pPS)
													{
														faceListToCopyFromShell.Add(pair.Key);
													}
												}
											}
											else
											{
												pPS.GetPolyFaces(faceListToCopyFromShell);
											}

											foreach (var polyFace2 in faceListToCopyFromShell)
											{
												// The new face keeps the source tolerance and is
												// attached to the copied shell.
												var polyFaceTo = new IwPolyFace(polyFace2.Tolerance, null, null, polyShellTo);
												if (optBackPointers != null)
												{
													optBackPointers[polyFaceTo] = polyFace2;
												}

												if (optForwardPointers != null)
												{
													optForwardPointers[polyFace2] = polyFaceTo;
												}

												if (copyAttributes)
												{
													polyFace2.CopyNotification(polyFaceTo);
												}

												// The cached normal and bounding-sphere values are
												// copied field by field; GetNormal is not called
												// here.
												polyFaceTo.m_vNormal = polyFace2.m_vNormal;
												polyFaceTo.m_vSphereCenter = polyFace2.m_vSphereCenter;
												polyFaceTo.m_dSphereRadius = polyFace2.m_dSphereRadius;
												
												polyFace2.GetPolyLoops(aTFaces);
												foreach (var polyLoop in aTFaces)
												{
													var polyLoopTo = new IwPolyLoop(polyFaceTo);
													
													if (optBackPointers != null)
													{
														optBackPointers[polyLoopTo] = polyLoop;
													}

													if (optForwardPointers != null)
													{
														optForwardPointers[polyLoop] = polyLoopTo;
													}

													if (copyAttributes)
													{
														polyLoop.CopyNotification(polyLoopTo);
													}

													// Orientation and closed state are set on the new
													// loop before any of its edges are copied into it.
													polyLoopTo.m_eOrientation = polyLoop.m_eOrientation;
													polyLoopTo.m_bClosed = polyLoop.m_bClosed;
													polyLoop.GetPolyEdges(aTEdgeLoop);
													foreach (var polyEdgeFrom in aTEdgeLoop)
													{
														// Every source edge is queued, including an edge
														// that is reached again through another loop.
														cRemainingE.Add(polyEdgeFrom);
														var polyEdgeTo2 = CopyEdgeFrom(polyEdgeFrom, polyLoopTo,
															copyAttributes, aEdgeCorrespondenceList, optBackPointers,
															optForwardPointers);
														// Only the first copy of a source edge is recorded,
														// which also keeps Add from throwing on a repeat.
														// This guarantees that every edge in cRemainingE has
														// an entry for the indexer used in the radial pass.
														if (!aEdgeCorrespondenceList.ContainsKey(polyEdgeFrom))
														{
															aEdgeCorrespondenceList.Add(polyEdgeFrom, polyEdgeTo2);
														}

														// The start vertex is copied through
														// aVertexCorrespondenceList. The new edge is
														// attached to that vertex only if it has no start
														// vertex yet.
														var startFrom = polyEdgeFrom.StartVertex;
														var polyVertexTo = CopyVertexFrom(startFrom, copyAttributes,
															aVertexCorrespondenceList, optBackPointers,
															optForwardPointers);
														if (polyEdgeTo2.StartVertex == null)
														{
															polyVertexTo.AddPolyEdge(polyEdgeTo2);
														}
													}
												}
											}
										}
									}

									// Radial links can only be translated now, because an edge's
									// radial mate may belong to a face that was copied later in
									// the loops above.
									foreach (var polyEdgeFrom2 in cRemainingE)
									{
										var polyEdgeTo3 = aEdgeCorrespondenceList[polyEdgeFrom2];
										// When the source edge's mate was not copied, for example
										// because it lies on an unselected neighbour face, the
										// copy becomes its own mate in both directions, leaving a
										// free boundary edge.
										if (optFacesToCopy != null &&
											(polyEdgeFrom2.m_pNextRadialE == null ||
											 !aEdgeCorrespondenceList.ContainsKey(polyEdgeFrom2.m_pNextRadialE)))
										{
											polyEdgeTo3.m_pNextRadialE = polyEdgeTo3;
											polyEdgeTo3.m_pLastRadialE = polyEdgeTo3;
										}
										else
										{
											// In all other cases each direction is translated on
											// its own, and a direction without a mapped mate falls
											// back to the edge itself.
											if (polyEdgeFrom2.m_pNextRadialE != null &&
												aEdgeCorrespondenceList.ContainsKey(polyEdgeFrom2.m_pNextRadialE))
											{
												polyEdgeTo3.m_pNextRadialE =
													aEdgeCorrespondenceList[polyEdgeFrom2.m_pNextRadialE];
											}
											else
											{
												polyEdgeTo3.m_pNextRadialE = polyEdgeTo3;
											}

											if (polyEdgeFrom2.m_pLastRadialE != null &&
												aEdgeCorrespondenceList.ContainsKey(polyEdgeFrom2.m_pLastRadialE))
											{
												polyEdgeTo3.m_pLastRadialE =
													aEdgeCorrespondenceList[polyEdgeFrom2.m_pLastRadialE];
											}
											else
											{
												polyEdgeTo3.m_pLastRadialE = polyEdgeTo3;
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds the shells so that each connected group of faces gets its own shell. All
		/// existing shells and every region except the first are disposed, and the new shells are
		/// placed in the first region.
		/// </summary>
		public void CreateShellsFromConnectedFaceGroups()
		{
			var faceList = GetPolyFaces();
			var num = faceList.Count;
			// A brep with no faces is left unchanged.
			if (num == 0)
			{
				return;
			}
			foreach (var polyFace in faceList)
			{
				// Each face's List is cleared, and each shell's FaceList is reset, so every face
				// is free to be inserted into a new shell by PostInsert.
				polyFace.List = null;
			}
			foreach (var polyShell in GetPolyShells())
			{
				polyShell.PolyRegion.ShellList.Remove(polyShell);
				polyShell.FaceList.ResetList();
				polyShell.Dispose();
			}
			var polyRegions = GetPolyRegions();
			// The first region is kept to receive all the new shells; every other region is
			// removed from RegionList and disposed.
			var polyRegion = polyRegions[0];
			foreach (var index in polyRegions.Skip(1))
			{
				RegionList.Remove(index);
				index.Dispose();
			}
			// Marks faces that already belong to a group, so each face starts at most one new
			// shell.
			var hashSet = new HashSet<IwPolyFace>();
			foreach (var polyFace in faceList)
			{
				if (hashSet.Contains(polyFace))
				{
					continue;
				}
				var list2 = new List<IwPolyFace>
				{
					polyFace
				};
				// The group is grown from the seed face, with the total face count passed as both
				// count arguments; the seed itself is added after the expansion.
				var list3 = RingExpandFaceGroup(this, list2, num, num, true);
				list3.Add(polyFace);
				var polyShell = new IwPolyShell(polyRegion);
				foreach (var polyFace2 in list3)
				{
					hashSet.Add(polyFace2);
					polyShell.FaceList.PostInsert(polyFace2);
				}
			}
		}

		/// <summary>
		/// Builds a new solid by extruding the polygon crPoints along crSweepVector. A single
		/// region and shell hold the base face, which LinearSweepFace then sweeps.
		/// </summary>
		public static void CreateLinearSweeptSolid(double dTolerance, IList<IwVector3d> crPoints,
			IwVector3d crSweepVector, out IwPolyBrep rpNewBrep)
		{
			var aFaceList = new List<IwPolyFace>();
			// A copy is made so that any reversal below does not change the caller's list.
			var points = new List<IwVector3d>(crPoints);
			var polyBrep = new IwPolyBrep(dTolerance);
			var polyShell = new IwPolyShell(new IwPolyRegion(polyBrep));
			IwPolyFace pNewPolyFace = null;

				// The polygon's signed area is measured relative to the sweep vector. An area
				// above 1e-10 reverses the point order, an area between -1e-10 and 1e-10 asserts
				// but continues, and a negative area keeps the order.
				IwGeometryUtilities.PolygonArea(crPoints, crSweepVector, out var pcArea);
				if (pcArea > 1e-10)
				{
					points.Reverse();
				}
				else if (pcArea > -1e-10)
				{
					IwAssert.Fails();
				}

				polyBrep.CreatePoly(polyShell, points, null, out pNewPolyFace);
				polyBrep.LinearSweepFace(pNewPolyFace, crSweepVector, true, aFaceList);
				rpNewBrep = polyBrep;
		}

		/// <summary>
		/// Builds one closed loop from rPnts read as (start, end) pairs, one edge per pair, in a
		/// new face on pShell. rPnts needs an even count; an odd count sends rPnts[i + 1] out of
		/// range on the last pair.
		/// </summary>
		public void CreateEdgeLoopFromEdgePairPoints(IwPolyShell pShell, List<IwVector3d> rPnts)
		{
			var tolerance = Tolerance;
			var edge = new IwPolyEdge(tolerance);
			edge.Initialize();
			var polyFace = new IwPolyFace(tolerance, this, null, pShell);
			polyFace.StartEdgeLoop(out var rpLoop);
			var zero = default(IwVector3d);
			IwPolyVertex pLRadialVtx = null;
			IwPolyVertex pPrevVtx = null;
			IwPolyVertex pvStart = null;
			// Holds the vertex at rPnts[0], which the last pair uses as its end vertex to close
			// the loop.
			var nextVtx = new IwPolyVertex(rPnts[0], tolerance);
			for (var i = 0; i < rPnts.Count; i += 2)
			{
				// Each pair starts at the previous pair's end vertex, so each pair's start point
				// is expected to meet the previous end. With six points the edges run v0 to v1, v1
				// to v3, and v3 back to the vertex at rPnts[0].
				if (i == 0)
					pPrevVtx = null;
				else
					pPrevVtx = pvStart;

				if (i == rPnts.Count - 2)
					pvStart = nextVtx;
				else
					pvStart = new IwPolyVertex(rPnts[i + 1], tolerance);

				// The same zero vector is passed by ref to every AddEdge and then to
				// FinishEdgeLoop. Each AddEdge call's pLRadialVtx output is fed into the next
				// call.
				rpLoop.AddEdge(tolerance, rPnts[i], rPnts[i + 1], pPrevVtx, pvStart, this, out _, ref zero,
					pLRadialVtx, out pLRadialVtx);
			}

			rpLoop.FinishEdgeLoop(this, zero);
		}

		/// <summary>
		/// Builds one closed loop in a new face, with one edge per point; the last edge wraps back
		/// to the first point. With four points the edges are 0-1, 1-2, 2-3 and 3-0. No vertices
		/// are supplied, so AddEdge receives null for both ends.
		/// </summary>
		public void CreateEdgeLoopFromPoints(IwPolyShell pShell, List<IwVector3d> rPnts)
		{
			var tolerance = Tolerance;
			var edge = new IwPolyEdge(tolerance);
			edge.Initialize();
			var polyFace = new IwPolyFace(tolerance, this, null, pShell);
			polyFace.StartEdgeLoop(out var rpLoop);
			var zero = default(IwVector3d);
			IwPolyVertex pLRadialVtx = null;
			for (var i = 0; i < rPnts.Count; i++)
			{
				var num = i + 1;
				if (i == rPnts.Count - 1)
				{
					num = 0;
				}
				rpLoop.AddEdge(tolerance, rPnts[i], rPnts[num], null, null, this,
					out _, ref zero, pLRadialVtx, out pLRadialVtx);
			}
			rpLoop.FinishEdgeLoop(this, zero);
		}
		
		/// <summary>
		/// Builds a face with a single closed outer loop from rPnts. The index (i + 1) % count
		/// wraps the last edge back to point 0. rpPolyFace is set to null on entry, so a new face
		/// is always built, attached to the shell's region, given its normal through GetNormal, and
		/// returned.
		/// </summary>
		public void CreatePoly(IwPolyShell pShell, List<IwVector3d> rPnts, List<IwPolyVertex> optAlreadyCreatedVertices, out IwPolyFace rpPolyFace)
		{
			rpPolyFace = null;
			var tolerance = Tolerance;
			var polyFace = rpPolyFace ?? new IwPolyFace(tolerance, this, pShell?.PolyRegion, pShell);
			polyFace.StartEdgeLoop(out var rpLoop);
			var count = rPnts.Count;
			var zero = default(IwVector3d);
			IwPolyVertex pLRadialVtx = null;
			for (var i = 0; i < count; i++)
			{
				var num2 = (i + 1) % count;
				IwPolyVertex polyVertex = null;
				IwPolyVertex polyVertex2 = null;
				// optAlreadyCreatedVertices is indexed in parallel with rPnts and must hold at
				// least count entries.
				if (optAlreadyCreatedVertices != null)
				{
					polyVertex = optAlreadyCreatedVertices[i];
					polyVertex2 = optAlreadyCreatedVertices[num2];
				}

				rpLoop.AddEdge(tolerance, rPnts[i], rPnts[num2], polyVertex, polyVertex2, this,
					out var _, ref zero, pLRadialVtx, out pLRadialVtx);
			}

			rpLoop.FinishEdgeLoop(this, zero);
			if (rpPolyFace == null)
			{
				polyFace.GetNormal(false, false, out _);
				rpPolyFace = polyFace;
			}
		}
		
		/// <summary>
		/// Builds a face whose outer loop runs through existing vertices of this brep, computes its
		/// normal and returns it. A null or empty sequence throws before any face is created.
		/// </summary>
		public IwPolyFace CreatePolyface(IwPolyShell shell, IEnumerable<IwPolyVertex> verticesOfOuterLoop)
		{
			if (verticesOfOuterLoop == null || !verticesOfOuterLoop.Any())
				throw new ArgumentException("List of existing vertices must be provided to create polyface.");
			var polyFace = new IwPolyFace(Tolerance, this, shell?.PolyRegion, shell);
			AddLoopToFace(polyFace, verticesOfOuterLoop);
			polyFace.GetNormal(false, false, out _);
			return polyFace;
		}
		
		/// <summary>
		/// Adds one closed loop to the face, with one edge for each consecutive vertex pair yielded
		/// by Misc.EnumeratePairsCycle. Equal neighbours add no edge. A vertex from another brep
		/// throws after the loop has already been started.
		/// </summary>
		private void AddLoopToFace(IwPolyFace face, IEnumerable<IwPolyVertex> verticesOfLoop)
		{
			face.StartEdgeLoop(out var loop);
			foreach (var (item, item2) in Misc.EnumeratePairsCycle(verticesOfLoop))
			{
				if (item == item2)
					continue;
				if (item.PolyBrep != this)
					throw new ArgumentException("Vertices of the face must belong to the target polybrep.");
				loop.AddEdge(item, Tolerance);
			}
			loop.FinishEdgeLoop();
		}

		/// <summary>
		/// Adds another closed loop to an existing face. The points wrap with (i + 1) % count and
		/// the optional vertex list is indexed the same way as in CreatePoly.
		/// </summary>
		public void CreatePolyInnerLoop(List<IwVector3d> rPnts, List<IwPolyVertex> optAlreadyCreatedVertices, IwPolyFace rpPolyFace)
		{
			var tolerance = Tolerance;
			var polyFace = rpPolyFace;
			polyFace.StartEdgeLoop(out var rpLoop);
			var count = rPnts.Count;
			var zero = default(IwVector3d);
			IwPolyVertex pLRadialVtx = null;
			for (var i = 0; i < count; i++)
			{
				var num2 = (i + 1) % count;
				IwPolyVertex polyVertex = null;
				IwPolyVertex polyVertex2 = null;
				if (optAlreadyCreatedVertices != null)
				{
					polyVertex = optAlreadyCreatedVertices[i];
					polyVertex2 = optAlreadyCreatedVertices[num2];
				}

				rpLoop.AddEdge(tolerance, rPnts[i], rPnts[num2], polyVertex, polyVertex2, this,
					out var _, ref zero, pLRadialVtx, out pLRadialVtx);
			}

			rpLoop.FinishEdgeLoop(this, zero);
			if (rpPolyFace == null)
			{
				polyFace.GetNormal(false, false, out _);
				rpPolyFace = polyFace;
			}
		}
		
		/// <summary>
		/// Checks the inputs, adds the inner loop through existing vertices, and then recomputes
		/// the face normal because the face now has a new loop.
		/// </summary>
		public void CreatePolyfaceInnerLoop(IwPolyFace face, IEnumerable<IwPolyVertex> verticesOfInnerLoop)
		{
			if (verticesOfInnerLoop == null || !verticesOfInnerLoop.Any())
				throw new ArgumentException("List of existing vertices must be provided to create polyface.");
			if (face == null)
				throw new ArgumentNullException("Inner loop must be added to existing face.");
			AddLoopToFace(face, verticesOfInnerLoop);
			face.GetNormal(false, false, out _);
		}

		/// <summary>
		/// Creates a new edge starting at endVertex and links it with wireEdge as mutual radial
		/// mates. Any previous radial links of wireEdge are replaced. The new edge is added to the
		/// wire-edge list and receives wireEdge's attributes.
		/// </summary>
		public void CreateWireEdgeOnWireEdgeHalf(IwPolyEdge wireEdge, IwPolyVertex endVertex, out IwPolyEdge newWireEdge)
		{
			using (new EditScoper(this, false))
			{
				var startVertex = wireEdge.StartVertex;
				var polyVertex = endVertex;
				var polyEdge = new IwPolyEdge(Tolerance);
				polyVertex.AddPolyEdge(polyEdge);
				polyEdge.m_pLastRadialE = wireEdge;
				polyEdge.m_pNextRadialE = wireEdge;
				wireEdge.m_pLastRadialE = polyEdge;
				wireEdge.m_pNextRadialE = polyEdge;
				WireEdgesListHead.PostInsert(polyEdge);
				newWireEdge = polyEdge;
				wireEdge.CopyNotification(newWireEdge);
			}
		}

		/// <summary>
		/// Creates a wire edge starting at the lamina edge's end vertex and links the two as mutual
		/// radial mates, replacing the lamina edge's previous links. The new edge joins the
		/// wire-edge list and receives the lamina edge's attributes.
		/// </summary>
		public void CreateWireEdgeOnLamina(IwPolyEdge laminaEdge, out IwPolyEdge wireEdge)
		{
			using (new EditScoper(this, false))
			{
				var startVertex = laminaEdge.StartVertex;
				var endVertex = laminaEdge.EndVertex;
				var polyEdge = new IwPolyEdge(Tolerance);
				endVertex.AddPolyEdge(polyEdge);
				polyEdge.m_pLastRadialE = laminaEdge;
				polyEdge.m_pNextRadialE = laminaEdge;
				laminaEdge.m_pLastRadialE = polyEdge;
				laminaEdge.m_pNextRadialE = polyEdge;
				WireEdgesListHead.PostInsert(polyEdge);
				wireEdge = polyEdge;
				laminaEdge.CopyNotification(wireEdge);
			}
		}

		/// <summary>
		/// Removes the wire mate of a lamina edge. Nothing changes when the edge is not a lamina,
		/// when it is its own mate, or when its mate sits in a loop, because only a mate outside
		/// any loop is removed.
		/// </summary>
		public void RemoveWireEdgeFromLamina(IwPolyEdge laminaEdge)
		{
			using (new EditScoper(this, false))
			{
				if (!laminaEdge.IsLamina())
				{
					return;
				}
				var pNREdge = laminaEdge.m_pNextRadialE;
				if (laminaEdge.m_pNextRadialE == laminaEdge)
				{
					return;
				}
				if (laminaEdge.m_pNextRadialE.List?.Owner is IwPolyLoop)
				{
					return;
				}
				// The lamina edge is set back to being its own mate before its old mate is
				// detached from its start vertex and disposed.
				laminaEdge.m_pNextRadialE = laminaEdge;
				laminaEdge.m_pLastRadialE = laminaEdge;
				if (!pNREdge.IsDisposed)
				{
					pNREdge.StartVertex.RemovePolyEdge(pNREdge);
					pNREdge.Dispose();
				}
			}
		}

		/// <summary>
		/// Creates a wire edge as two edges, one starting at each end, which are mutual radial
		/// mates and both go into the wire-edge list. A point is used only when the matching vertex
		/// argument is null, in which case a new vertex is made and added to VertexListHead.
		/// </summary>
		public void CreateWireEdge(IwVector3d startPoint, IwVector3d endPoint, IwPolyVertex optStartVertex, IwPolyVertex optEndVertex, out IwPolyEdge edge, out IwPolyEdge radialMate)
		{
			using (new EditScoper(this, false))
			{
				var polyVertex = optStartVertex;
				if (optStartVertex == null)
				{
					polyVertex = new IwPolyVertex(startPoint, Tolerance);
					VertexListHead.PostInsert(polyVertex);
				}
				var polyVertex2 = optEndVertex;
				if (optEndVertex == null)
				{
					polyVertex2 = new IwPolyVertex(endPoint, Tolerance);
					VertexListHead.PostInsert(polyVertex2);
				}
				var polyEdge = new IwPolyEdge(Tolerance);
				polyVertex.AddPolyEdge(polyEdge);
				var polyEdge2 = new IwPolyEdge(Tolerance);
				polyVertex2.AddPolyEdge(polyEdge2);
				polyEdge.m_pLastRadialE = polyEdge2;
				polyEdge.m_pNextRadialE = polyEdge2;
				polyEdge2.m_pLastRadialE = polyEdge;
				polyEdge2.m_pNextRadialE = polyEdge;
				WireEdgesListHead.PostInsert(polyEdge);
				WireEdgesListHead.PostInsert(polyEdge2);
				edge = polyEdge;
				radialMate = polyEdge2;
			}
		}
		
		/// <summary>
		/// Builds one quad per neighbouring column between two rows of vertices of equal length.
		/// Each quad runs bottom j-1, bottom j, top j, top j-1. With three vertices per row this
		/// makes two quads, and four of their edges are sewn by topology at the end.
		/// </summary>
		public void CreateQuadStripWithVertices(IwPolyShell shell, List<IwPolyVertex> verticesOnTop, List<IwPolyVertex> verticesOnBottom, List<IwPolyFace> facesCreated)
		{
			IwAssert.IsTrue(verticesOnTop.Count == verticesOnBottom.Count);
			var listAllRadEdges = new List<IwPolyEdge>();
			for (var j = 1; j < verticesOnTop.Count; j++)
			{
				CreateQuadPolyFromVertices(shell, verticesOnBottom[j - 1], verticesOnBottom[j], verticesOnTop[j], verticesOnTop[j - 1],
					out var edge3, out var right, out _, out var right2);
				listAllRadEdges.Add(right);
				listAllRadEdges.Add(right2);
				facesCreated.Add(edge3.PolyFace);
			}
			SewWithTopologyOnly(listAllRadEdges, Tolerance, false, false, 0, out _, out _);
		}

		/// <summary>
		/// Triangulates between two vertex rows, working from the end of both lists. Each
		/// successful step makes one triangle and removes the last vertex from either the top or
		/// the bottom list, so the caller's lists are consumed. The edges created across the strip
		/// are returned in edgesCreatedAcrossLoop.
		/// </summary>
		public void CreateTriangleStripWithVertices(IwPolyShell shell, List<IwPolyVertex> verticesOnTop, List<IwPolyVertex> verticesOnBottom, List<IwVector3d> optNormalsOnTop, List<IwVector3d> optNormalsOnBot, List<IwPolyEdge> edgesCreatedAcrossLoop)
		{
			edgesCreatedAcrossLoop.Clear();
			var useOptionalNormals = false;
			if (optNormalsOnTop != null && optNormalsOnBot != null)
			{
				useOptionalNormals = true;
			}
			var list = new List<IwPolyEdge>();
			var right = new IwVector3d(0, 0, 0);
			var num = 0;
			// The loop runs while either row has more than one vertex. When the combined count
			// stays the same, the break stops it; this happens after a failed
			// CreateTriPolyFromVertices, where continue leaves the lists unchanged.
			while (verticesOnTop.Count > 1 || verticesOnBottom.Count > 1)
			{
				var count = verticesOnBottom.Count + verticesOnTop.Count;
				if (count == num)
				{
					break;
				}
				num = count;
				var pPtTop = verticesOnTop[verticesOnTop.Count - 1];
				var zero = IwVector3d.Zero;
				if (useOptionalNormals)
				{
					var covn = optNormalsOnTop[optNormalsOnTop.Count - 1];
				}
				IwPolyVertex right2 = null;
				var zero2 = IwVector3d.Zero;
				if (verticesOnTop.Count > 1)
				{
					right2 = verticesOnTop[verticesOnTop.Count - 2];
					if (useOptionalNormals)
					{
						var cone3 = optNormalsOnTop[optNormalsOnTop.Count - 2];
					}
				}
				var pPtBot = verticesOnBottom[verticesOnBottom.Count - 1];
				var zero3 = IwVector3d.Zero;
				if (useOptionalNormals)
				{
					var c = optNormalsOnBot[optNormalsOnBot.Count - 1];
				}
				IwPolyVertex destination = null;
				var zero4 = IwVector3d.Zero;
				if (verticesOnBottom.Count > 1)
				{
					destination = verticesOnBottom[verticesOnBottom.Count - 2];
					if (useOptionalNormals)
					{
						var cone7 = optNormalsOnBot[optNormalsOnBot.Count - 2];
					}
				}
				IwPolyEdge edge = null;
				IwPolyEdge edge2, pNextRadialE;
				// The top row is down to one vertex, so the triangle fans to the bottom row and
				// the bottom row advances.
				if (right2 == null)
				{
					if (CreateTriPolyFromVertices(shell, destination, pPtBot, pPtTop, out edge,
							out edge2, out pNextRadialE) == null)
					{
						continue;
					}
					edgesCreatedAcrossLoop.Add(edge2);
					edgesCreatedAcrossLoop.Add(pNextRadialE);
					ArrayListUtils.RemoveLast(verticesOnBottom);
				}
				else
				{
					// The bottom row is down to one vertex, so the triangle fans to the top row
					// and the top row advances.
					if (destination == null)
					{
						if (CreateTriPolyFromVertices(shell, pPtBot, pPtTop, right2, out edge,
								out edge2, out pNextRadialE) == null)
						{
							continue;
						}
						edgesCreatedAcrossLoop.Add(edge);
						edgesCreatedAcrossLoop.Add(pNextRadialE);
						right = edge.PolyFace.GetNormal();
						ArrayListUtils.RemoveLast(verticesOnTop);
					}
					else
					{
						// Both rows still have a next vertex, so one of two triangles must be
						// chosen. num2 and num3 are the angles between the previous triangle's
						// normal and each candidate's normal; both stay 0 on the first step or for
						// a degenerate candidate. num4 and num5 are the lengths of the two
						// candidate diagonals.
						var num2 = 0.0;
						var num3 = 0.0;
						IwVector3d v3, right5, right6;
						if (right.LengthSquared() > 1e-20)
						{
							v3 = destination.Point;
							right5 = pPtBot.Point;
							right6 = pPtTop.Point;
							var crossResult = v3.CrossProductFromCCWPoints(in right5, in right6);
							right5 = pPtBot.Point;
							right6 = pPtTop.Point;
							v3 = right2.Point;
							var crossResult2 = right5.CrossProductFromCCWPoints(in right6, in v3);
							if (crossResult.LengthSquared() > 1e-20 && crossResult2.LengthSquared() > 1e-20)
							{
								num2 = right.AngleBetweenInDegrees(in crossResult);
								num3 = right.AngleBetweenInDegrees(in crossResult2);
							}
						}
						var right8 = destination.Point;
						v3 = pPtTop.Point;
						var num4 = right8.DistanceBetween(in v3);
						v3 = pPtBot.Point;
						right8 = right2.Point;
						var num5 = v3.DistanceBetween(in right8);
						// The ratio of the two diagonal lengths is folded to at most 1, so it
						// measures how similar they are regardless of which one is longer.
						var num6 = num4 / num5;
						if (num6 > 1.0)
						{
							num6 = 1.0 / num6;
						}
						// When the diagonals are similar and the candidate normals differ by more
						// than 20 degrees, the triangle closer to the previous normal wins;
						// otherwise the shorter diagonal wins. For example, with lengths 4 and 5
						// the ratio is 0.8, and angles of 5 and 30 degrees choose the
						// bottom-advancing triangle.
						if (num6 > 0.75 && Math.Abs(num2 - num3) > 20.0)
						{
							if (num2 < num3)
							{
								if (CreateTriPolyFromVertices(shell, destination, pPtBot, pPtTop, out edge,
										out edge2, out pNextRadialE) == null)
								{
									continue;
								}
								edgesCreatedAcrossLoop.Add(edge2);
								edgesCreatedAcrossLoop.Add(pNextRadialE);
								ArrayListUtils.RemoveLast(verticesOnBottom);
							}
							else
							{
								if (CreateTriPolyFromVertices(shell, pPtBot, pPtTop, right2, out edge,
										out edge2, out pNextRadialE) == null)
								{
									continue;
								}
								edgesCreatedAcrossLoop.Add(edge);
								edgesCreatedAcrossLoop.Add(pNextRadialE);
								ArrayListUtils.RemoveLast(verticesOnTop);
							}
						}
						else if (num4 < num5)
						{
							if (CreateTriPolyFromVertices(shell, destination, pPtBot, pPtTop, out edge,
									out edge2, out pNextRadialE) == null)
							{
								continue;
							}
							edgesCreatedAcrossLoop.Add(edge2);
							edgesCreatedAcrossLoop.Add(pNextRadialE);
							ArrayListUtils.RemoveLast(verticesOnBottom);
						}
						else
						{
							if (CreateTriPolyFromVertices(shell, pPtBot, pPtTop, right2, out edge,
									out edge2, out pNextRadialE) == null)
							{
								continue;
							}
							edgesCreatedAcrossLoop.Add(edge);
							edgesCreatedAcrossLoop.Add(pNextRadialE);
							ArrayListUtils.RemoveLast(verticesOnTop);
						}
					}
				}
				// After a successful triangle, its three edges are queued for sewing and its
				// normal becomes the reference for the next angle test.
				if (edge != null)
				{
					list.Add(edge);
					list.Add(edge2);
					list.Add(pNextRadialE);
					right = edge.PolyFace.GetNormal();
				}
			}
			// All the triangles are sewn together once, after the strip is finished.
			SewWithTopologyOnly(list, Tolerance, false, false, 0, out _, out _);
		}
	}
}
