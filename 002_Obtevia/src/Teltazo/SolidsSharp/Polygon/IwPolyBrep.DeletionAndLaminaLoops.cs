using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Polygon
{
	public partial class IwPolyBrep : IwAObject
	{
		#region Public Methods

		// Summary:
		//	Deletes a face with its loops and edges, and optionally the vertices that are left standalone.
		//	A mate face is detached and deleted as well. A shell left without faces is disposed, and so is
		//	a region left without shells.
		//
		// Arguments:
		//	pPolyFace - face to delete.
		//	leaveWireEdges - keep the edges of the face as wire edges.
		//	deleteWiresOnLaminas - remove wire edges attached to lamina edges.
		//	deleteStandaloneVertices - delete vertices that no longer have edges.

		public void DeletePolyFace(IwPolyFace pPolyFace, bool leaveWireEdges = false,
			bool deleteWiresOnLaminas = true, bool deleteStandaloneVertices = true)
		{
			// A face with a mate is handled as a pair: the mate is detached, its edges are spliced
			// out of the radial cycles, and it is deleted recursively before this face's own loops
			// go.
			IwPolyFace mateFace = pPolyFace.Mate;

			if (mateFace != null)
			{
				pPolyFace.Mate = null;
				mateFace.Mate = null;
				foreach (IwPolyEdge thisEdge in pPolyFace.EnumerateEdges())
				{
					IwPolyEdge mateEdge = thisEdge.Mate;
					// For a non-lamina edge, the two radial neighbours of this edge and of its
					// mate are joined so that the cycle skips both faces. leaveWireEdges is turned
					// off because edges that still sit on other faces cannot become wires.
					if (!thisEdge.IsLamina())
					{
						leaveWireEdges = false;
						IwPolyEdge emanatingEdge = thisEdge.Radial;
						IwPolyEdge emanatingMateEdge = mateEdge.Radial;
						//remove it
						emanatingEdge.Radial = emanatingMateEdge;
						emanatingMateEdge.Radial = emanatingEdge;
					}
					// After splicing, each edge and its mate point only at each other. The
					// recursive delete then sees the mate face with no mate of its own and does
					// not come back here.
					thisEdge.Radial = mateEdge;
					thisEdge.Mate = mateEdge;
					mateEdge.Radial = thisEdge;
					mateEdge.Mate = thisEdge;
				}
				DeletePolyFace(mateFace, leaveWireEdges, deleteWiresOnLaminas, deleteStandaloneVertices);
			}
			// The shell is read before the face is disposed, because afterwards the face can no
			// longer be asked for it.
			IwPolyShell polyShell = pPolyFace.PolyShell;
			//first loops from top
			List<IwPolyLoop> pLoopArray = IwPolyLoop.CreateArray();
			pPolyFace.GetPolyLoops(pLoopArray);
			for (int i = 0; i < pLoopArray.Count; i++)
			{
				IwPolyLoop pPolyLoop = pLoopArray[i];
				DeletePolyLoop(pPolyLoop, leaveWireEdges, deleteWiresOnLaminas, deleteStandaloneVertices);
			}
			pPolyFace.Dispose();

			// Cleanup goes upward only: a shell left with no faces is disposed, and then the
			// region if it has no shells left. A null shell skips this step.
			if (polyShell != null && polyShell.FaceList.Count == 0)
			{
				//clean off lonely shells/plane surfaces
				IwPolyRegion polyRegion = polyShell.PolyRegion;
				polyShell.Dispose();

				if (polyRegion.ShellList.Count == 0)
				{
					polyRegion.Dispose();
				}
			}
		}

		/// <summary>
		/// Removes every edge of the loop and then the loop itself. Each edge either becomes a wire
		/// edge or is unlinked and disposed. Start vertices are gathered first so that vertices
		/// left without edges can be deleted at the end.
		/// </summary>
		public void DeletePolyLoop(IwPolyLoop pPolyLoop, bool leaveWireEdges = false,
									bool deleteWiresOnLaminas = true, bool deleteStandaloneVertices = true)
		{
			List<IwPolyEdge> pPolyEdgeArray = IwPolyEdge.CreateArray();
			List<IwPolyVertex> vertices = IwPolyVertex.CreateArray();
			vertices.Clear();
			pPolyEdgeArray.Clear();

			IwPolyLoop pLoop = pPolyLoop;

			//disconnect all edges
			pLoop.GetPolyEdges(pPolyEdgeArray);

			for (int i = 0; i < pPolyEdgeArray.Count; i++)
			{
				IwPolyEdge pEdge = pPolyEdgeArray[i];
				// Vertices are collected before any edge is disposed, since a disposed edge no
				// longer gives its start vertex.
				ArrayListUtils.AddUnique(vertices, pEdge.StartVertex);

				// Only a manifold or lamina edge can be kept as a wire. A non-manifold edge still
				// belongs to other faces and is always removed.
				if (leaveWireEdges == true && !pEdge.IsNonManifold())
				{
					IwPolyEdge pMateEdge = pEdge.Radial;
					pLoop.EdgeList.Remove(pEdge);
					WireEdgesListHead.PostInsert(pEdge);

					if (pMateEdge != null)
					{
						// The kept wire and its radial partner are linked as a two-element radial
						// cycle, each pointing at the other both ways.
						pEdge.m_pNextRadialE = pMateEdge;
						pEdge.m_pLastRadialE = pMateEdge;
						pMateEdge.m_pNextRadialE = pEdge;
						pMateEdge.m_pLastRadialE = pEdge;
						// The partner goes into the wire list only if it has become a wire and is
						// not already in that list, so it is never inserted twice.
						if (pMateEdge.IsWire() && !ReferenceEquals(pMateEdge.List, WireEdgesListHead))
						{
							WireEdgesListHead.PostInsert(pMateEdge);
						}
					}
				}
				else
				{
					if (deleteWiresOnLaminas == true)
					{
						if (pEdge.IsLamina())
						{
							RemoveAnyWireFromLamina(pEdge);
						}
					}

					//unlink edge from vertex radial
					IwPolyEdge pNextRadialE = pEdge.m_pNextRadialE;
					if (pNextRadialE != null)
					{
						IwPolyEdge pLastRadialE = pEdge.m_pLastRadialE;
						pEdge.m_pNextRadialE = pEdge;
						pEdge.m_pLastRadialE = pEdge;
						pLastRadialE.m_pNextRadialE = pNextRadialE;
						pNextRadialE.m_pLastRadialE = pLastRadialE;
					}
					pLoop.EdgeList.Remove(pEdge);

					//make the edge lamina
					pEdge.MakeLamina(leaveWireEdges, out IwPolyEdge _);
					// The edge is taken off its start vertex before disposal, so the vertex's edge
					// list holds no disposed edge.
					pEdge.StartVertex.RemovePolyEdge(pEdge);
					//delete edge itself
					pEdge.Dispose();
				}
			}

			// A vertex is deleted only when it has no first edge left. Vertices shared with loops
			// that are not deleted stay in place.
			if (deleteStandaloneVertices)
			{
				for (int i = 0; i < vertices.Count; i++)
				{
					IwPolyVertex pVertex = vertices[i];
					if (pVertex.FirstPolyEdge == null)
					{
						DeleteStandalonePolyVertex(pVertex);
					}
				}
			}

			// The list head is reset after each edge was removed one by one, so that disposing the
			// loop does not walk the detached edges.
			pLoop.EdgeList.ResetList();
			pLoop.Dispose();
		}

		// Summary:
		//	Deletes all PolyVertices that are standalone.
		//
		// See Also:
		//	DeleteStandalonePolyVertex(), DeleteWireEdge(), DeleteStandaloneWireEdges().

		public void DeleteStandalonePolyVertices()
		{
			// GetVertices is taken as a whole before deleting, so removing a vertex here does not
			// disturb the walk.
			foreach (IwPolyVertex v in GetVertices())
			{
				if (v.IsStandaloneVertex())
				{
					DeleteStandalonePolyVertex(v);
				}
			}
		}

		// Summary:
		//	Removes a standalone vertex from the brep and disposes it.

		public void DeleteStandalonePolyVertex(IwPolyVertex pPolyVertex)
		{
			// A vertex that is disposed or no longer in a list has already been deleted. This is
			// reported and the call ends, so a second delete is a no-op.
			if (pPolyVertex.IsDisposed || pPolyVertex.List == null)
			{
				IwAssert.Fails("OnVertex already deleted");
				return;
			}

			using (new EditScoper(this, false))
			{
				// Only edge-free vertices should arrive here. A vertex that still has edges is
				// reported but removed all the same.
				if (pPolyVertex.EdgeList != null)
				{
					IwAssert.Fails();
				}

				VertexListHead.Remove(pPolyVertex);

				pPolyVertex.Dispose();
			}
		}

		// Summary:
		//	Deletes a wire edge together with its radial wire edge.
		//
		// Reference:
		//	DeleteStandalonePolyVertices().
		//
		// Arguments:
		//	wireEdge - wire PolyEdge to remove from brep.

		public void DeleteWireEdge(IwPolyEdge wireEdge)
		{
			// The edge must be live and still have a start vertex. Otherwise the call is reported
			// and nothing is changed.
			if (wireEdge.IsDisposed || wireEdge.StartVertex == null)
			{
				IwAssert.Fails();
				return;
			}

			using (new EditScoper(this, false))
			{
				if (!wireEdge.IsWire())
				{
					IwAssert.Fails();
				}

				//delete radial edge first
				IwPolyEdge pRadialEdge = wireEdge.Radial;
				if (pRadialEdge != null)
				{
					IwAssert.IsTrue(pRadialEdge.IsWire());
					pRadialEdge.StartVertex.RemovePolyEdge(pRadialEdge);

					if (pRadialEdge.List != null)
					{
						//wires itself or optimizer lists
						pRadialEdge.List.Remove(pRadialEdge);
					}
					pRadialEdge.Dispose();
				}

				if (wireEdge.StartVertex != null)
				{
					wireEdge.StartVertex.RemovePolyEdge(wireEdge);
				}

				if (wireEdge.List != null)
				{
					//wires itself or optimizer lists
					wireEdge.List.Remove(wireEdge);
				}

				wireEdge.Dispose();
			}
		}

		// Summary:
		//	Deletes the wire edges that don't connect to a lamina edge, then the vertices left without edges.
		//

		public void DeleteStandaloneWireEdges()
		{
			// processedEdges holds both halves of a wire pair, so each pair is handled once even
			// though the wire list contains both edges.
			HashSet<IwPolyVertex> vtxHash = new HashSet<IwPolyVertex>();
			HashSet<IwPolyEdge> processedEdges = new HashSet<IwPolyEdge>();

			foreach (IwPolyEdge edge in GetWireEdges())
			{
				if (!processedEdges.Contains(edge))
				{
					processedEdges.Add(edge);
					if (edge.Radial != null)
					{
						if (edge.Radial.IsWire())
						{
							processedEdges.Add(edge.Radial);
						}
					}

					// Wires hanging on a lamina edge are kept. Free wires, and wire pairs whose
					// partner is also a wire, are deleted.
					if (edge.Radial == null || !edge.Radial.IsLamina())
					{
						vtxHash.Add(edge.StartVertex);

						// EndVertex is saved only when a radial exists, since a lone wire edge has
						// no partner to give its end.
						if (edge.Radial != null)
						{
							vtxHash.Add(edge.EndVertex);
						}

						DeleteWireEdge(edge);
					}
				}
			}

			//Now remove standalone vertices
			foreach (IwPolyVertex vtx in vtxHash)
			{
				if (vtx.GetValence() == 0)
				{
					DeleteStandalonePolyVertex(vtx);
				}
			}
		}

		// Summary:
		// 	Removes topologically the vertex and its starting edges, gluing the remaining edges together.
		//	Returns the removed edges.

		public List<IwPolyEdge> DeleteTopologicalVertex(
			IwPolyVertex pPolyVertexToRemove)
		{
			// Works for a vertex with at most two starting edges, such as a vertex in the middle
			// of a straight run. More than two is reported, but the loop still runs.
			List<IwPolyEdge> rRemovedEdges = new List<IwPolyEdge>();
			List<IwPolyEdge> starting = pPolyVertexToRemove.GetStartingPolyEdges();
			if (starting.Count > 2)
			{
				IwAssert.Fails();
			}

			for (int i = 0; i < starting.Count; i++)
			{
				IwPolyEdge prevEdge = starting[i];
				if (prevEdge != null && !prevEdge.IsWire())
				{
					//the last 2 edges (that should always exist)...
					IwPolyEdge priorMateEdge = prevEdge.Radial;
					IwPolyEdge afterEdge = prevEdge.CWPolyEdge;

					rRemovedEdges.Add(prevEdge);
					pPolyVertexToRemove.RemovePolyEdge(prevEdge);

					//important to call unlink next and unlink cw
					prevEdge.MergeNotification(afterEdge);
					prevEdge.Unlink();
					prevEdge.Dispose();

					if (priorMateEdge != null)
					{
						if (!priorMateEdge.IsWire())
						{
							IwPolyEdge afterMateEdge = priorMateEdge.CCWPolyEdge;
							rRemovedEdges.Add(afterMateEdge);

							// The mate-side edge is taken out of starting as well, so a later pass
							// of the loop never picks up an edge that has already been disposed.
							RemoveArrayEntry(starting, afterMateEdge);
							pPolyVertexToRemove.RemovePolyEdge(afterMateEdge);
							afterMateEdge.MergeNotification(priorMateEdge);
							afterMateEdge.Unlink();
							afterMateEdge.Dispose();
						}
						else
						{
							//wire
							IwPolyEdge afterMateWireEdge = afterEdge.Radial;
							if (afterMateWireEdge == null)
							{
								break; //Can't have free standing wire at vertex.
							}
							pPolyVertexToRemove.RemovePolyEdge(afterMateWireEdge);

							rRemovedEdges.Add(afterMateWireEdge);
							RemoveArrayEntry(starting, afterMateWireEdge);
							afterMateWireEdge.Unlink();
							afterMateWireEdge.Dispose();

							//old polyVertex pointers are now pointing to deleted edges...so re-link
							GlueEdgesSimple(afterEdge, priorMateEdge);
							break; //our next links are connected good once the next block gets called
						}
					}

					// Two face edges are left on either side, so they are glued with opposite
					// orientation to close the gap. One glue is enough, so the loop stops.
					if (afterEdge != null && priorMateEdge != null
						&& !afterEdge.IsWire() && !priorMateEdge.IsWire())
					{
						//we knew we had a valence of 2 here, so we can glueedges
						GlueEdges(afterEdge, priorMateEdge, IwOrientationType.OppositeOrientation);
						break;
					}
				}
			}

			//make sure it gets removed from brep
			DeleteStandalonePolyVertex(pPolyVertexToRemove);
			return rRemovedEdges;
		}

		// Summary:
		//	Deletes the loop of the first edge of the given vertex.
		//
		// Arguments:
		//	pPolyVertex - vertex on the loop that is going away.

		public void DeleteVertexLoop(IwPolyVertex pPolyVertex)
		{
			// Only the loop of the first edge is deleted. If the vertex touches several loops,
			// which one is removed depends on the order of its edges.
			IwPolyLoop pLoop = pPolyVertex.FirstPolyEdge.PolyLoop; //just take first edge from stack, should be linear 1 in, out
			DeletePolyLoop(pLoop);
		}

		# region Extraction ops

		// Summary:
		//	A brep can contain multiple shells in any one of its regions. This command moves the faces of every
		//	shell into a new brep for each shell.
		//
		// See Also:
		//	MoveFaces()
		//
		// Arguments:
		//	pBrepWithMultipleShells - polygonal brep containing any number of shells.
		//	rShellBreps - receives one brep for each shell that has faces.

		public static void ExtractShellsFromBrep(IwPolyBrep pBrepWithMultipleShells, List<IwPolyBrep> rShellBreps)
		{
			List<IwPolyFace> pPolyFaceArray = new List<IwPolyFace>();
			double tol = pBrepWithMultipleShells.Tolerance;

			// pPolyFaceArray is filled again for each shell. A shell with no faces produces no
			// brep.
			foreach (IwPolyShell vShell in pBrepWithMultipleShells.GetPolyShells())
			{
				vShell.GetPolyFaces(pPolyFaceArray);
				if (pPolyFaceArray.Count > 0)
				{
					// Each new brep takes the tolerance of the source brep, so the parts compare
					// points the same way.
					IwPolyBrep pPolyBrep = new IwPolyBrep(tol);
					pBrepWithMultipleShells.MoveFaces(pPolyFaceArray, pPolyBrep);
					rShellBreps.Add(pPolyBrep);
				}
			}
		}

		# endregion

		# region Fill hole

		// Summary:
		//	Creates a face in the shell from the end points of the edges (in reverse order) and glues
		//	its edges to the given edges.
		public void FillPlanarHole(IwPolyShell pShell, List<IwPolyEdge> rEdges, out IwPolyFace rpNewFace)
		{
			List<IwVector3d> points = new List<IwVector3d>();
			List<IwPolyEdge> pNewEdgeArray = new List<IwPolyEdge>();
			int count = rEdges.Count;

			for (int i = 0; i < count; i++)
			{
				// The edges are walked backwards and their end points are used, so the new face
				// runs opposite to the hole boundary. For edges e0..e2 the points are e2.End,
				// e1.End, e0.End.
				IwPolyEdge edge = rEdges[count - i - 1];
				points.Add(edge.EndPoint);
			}
			IwPolyFace pPolyFace = null;
			CreatePoly(pShell, points, null, out pPolyFace);
			pPolyFace.GetEdges(pNewEdgeArray);

			// The i-th new edge pairs with the edge read in reverse at the same index. This relies
			// on CreatePoly returning edges in point order.
			for (int i = 0; i < count; i++)
			{
				IwPolyEdge edge = rEdges[count - i - 1];
				IwPolyEdge newEdge = pNewEdgeArray[i];
				//had to make orientationflag be constant use instead of computing, it was a nasty stability bug before
				GlueEdges(edge, newEdge, IwOrientationType.OppositeOrientation);
			}

			rpNewFace = pPolyFace;
		}

		// Summary:
		//	Create a planar face in a shell with holes. The first array of edges denotes the exterior loop;
		//	each further array is added to the face as an inner loop whose edges are glued to the given edges.
		//
		// See Also:
		//	FillPlanarHole()
		//
		// Arguments:
		//	shell - shell to add face to.
		//	rLoops - loops to put into face.
		//
		// Return Value:
		//	The new face.

		public IwPolyFace CreateCapFace(IwPolyShell shell, List<List<IwPolyEdge>> rLoops)
		{
			// rLoops must have at least one loop. The first one sets the outer boundary and the
			// face.
			List<IwPolyEdge> firstLoop = rLoops[0];
			FillPlanarHole(shell, firstLoop, out IwPolyFace pNewFace);

			for (int i = 1; i < rLoops.Count; ++i)
			{
				pNewFace.StartEdgeLoop(out IwPolyLoop pHoleLoop);

				//make a closed set of wire edges

				//For some reason the AddEdge function would not accept NULL for this starting vertex and kept
				//making a new vertex.  So we use the vertex returned from the last call to continue the edge loop.
				IwVector3d startPoint = default;
				IwPolyVertex lastVertex = null;

				List<IwPolyEdge> newEdges = new List<IwPolyEdge>();
				// Hole edges are added in reverse and each runs from end to start, which gives
				// them the opposite direction to the given edges. The vertex returned by each call
				// is passed to the next so that neighbouring edges share one vertex.
				foreach(IwPolyEdge loopEdge in rLoops[i].AsEnumerable().Reverse()) {
					pHoleLoop.AddEdge(this.Tolerance, loopEdge.EndPoint, loopEdge.StartPoint, null, null, this,
						out IwPolyEdge pNewEdge, ref startPoint, lastVertex, out lastVertex);
					newEdges.Add(pNewEdge);
				}

				pHoleLoop.FinishEdgeLoop(this, startPoint);

				//Create lamina edges between the loops to make it one face
				for (int j = 0; j < newEdges.Count; j++)
				{
					// newEdges[j] was built from the j-th edge counted from the end, so it is
					// glued to that same edge.
					GlueEdges(newEdges[j], rLoops[i][rLoops[i].Count - 1 - j], IwOrientationType.OppositeOrientation);
				}
			}

			return pNewFace;
		}

		# endregion

		#endregion

		#region Static Methods

		// Summary:
		//	Determine whether the laminaEdge is part of a traceable loop or not.
		//
		// Returns:
		//	Returns false if the loop doesn't exist, but it will have any partial loop edges added to it.
		//	Values for rLaminaLoopEdges may exist on failure.
		//
		public static bool TraceLaminaLoop(IwPolyEdge pStartLaminaEdge, out List<IwPolyEdge> rLaminaLoopEdges)
		{
			//Complete loop edges
			rLaminaLoopEdges = new List<IwPolyEdge>();
			IwPolyVertex end;
			IwPolyEdge crawler;

			//-->*---
			//   |  |
			//   ----
			end = pStartLaminaEdge.StartVertex; //--> v0   -0-> is corner edges
			crawler = pStartLaminaEdge;

			//Trace lamina edges to their end to get a full loop if loop exists.
			bool hasNextLaminaEdge;
			do
			{
				rLaminaLoopEdges.Add(crawler);
				IwPolyVertex v1 = crawler.EndVertex;
				if (v1 == end)
				{
					return true;
				}

				hasNextLaminaEdge = false;
				IwPolyEdge ccwLamina = null;
				// A step is taken only when exactly one lamina edge leaves the vertex. Zero or
				// several choices end the forward trace.
				foreach (IwPolyEdge emanating in v1.EnumerateStartingEdges())
				{
					if (emanating.IsLamina())
					{
						if (ccwLamina == null)
						{
							ccwLamina = emanating;
						}
						else
						{
							ccwLamina = null;
							break;
						}
					}
				}

				if (ccwLamina == null)
				{
					break;
				}

				if (ccwLamina == pStartLaminaEdge)
				{
					hasNextLaminaEdge = false;
					break;
				}

				crawler = ccwLamina;
				hasNextLaminaEdge = true;
			} while (hasNextLaminaEdge);

			// if you get to here, what you have is an open loop, so 'crawler' is open toward the end and the first
			// edge is the begining. Lets see if more edges interconnect in the backward direction.

			//-->*--o-
			//   |     |
			//   ------
			IwPolyVertex bValidateRes = crawler.EndVertex;
			List<IwPolyEdge> secondaryEdges = new List<IwPolyEdge>();
			HashSet<IwPolyEdge> hash = new HashSet<IwPolyEdge>();

			// Reset loop building in the backward direction
			crawler = pStartLaminaEdge;
			while (true)
			{
				IwPolyVertex vertex = crawler.StartVertex;

				if (vertex == bValidateRes)
				{
					break;
				}

				bool hasPriorLaminaEdge = false;
				IwPolyEdge cwLamina = null;
				// The backward step looks at the radials of the starting edges, because a lamina
				// edge that ends at this vertex is the radial of one that starts here.
				foreach (IwPolyEdge emanating in vertex.EnumerateStartingEdges())
				{
					IwPolyEdge pMate = emanating.Radial;
					if (pMate == null)
					{
						continue;
					}

					if (pMate.IsLamina())
					{
						if (cwLamina == null)
						{
							cwLamina = pMate;
						}
						else
						{
							cwLamina = null;
							break; //found too many choices
						}
					}

					if (cwLamina == null)
					{
						break;
					}

					if (cwLamina == pStartLaminaEdge)
					{
						hasPriorLaminaEdge = false;
						break;
					}

					crawler = cwLamina;
					hasPriorLaminaEdge = true;
				}

				if (!hasPriorLaminaEdge)
				{
					break;
				}

				// We might have found an edge that is already in the list, so break here by clearing list and going out,
				// else you'll result with repeated edges
				if (hash.Contains(crawler))
				{
					secondaryEdges.Clear();
					break;
				}
				hash.Add(crawler);
				secondaryEdges.Add(crawler);
			}

			// secondaryEdges need to be at the beginning of the loop

			//-\<-o<-
			//   |   |
			//   ----
			bool valid = false;

			// Insert the new list to make a traceable loop.
			if (secondaryEdges.Count > 0)
			{
				// The loop counts as valid only if the backward chain reaches the forward end
				// vertex. Either way the backward edges are put in front, so partial edges are
				// still returned.
				if (secondaryEdges[secondaryEdges.Count - 1].StartVertex == bValidateRes)
				{
					valid = true;
				}
				secondaryEdges.Reverse();
				secondaryEdges.AddRange(rLaminaLoopEdges);

				rLaminaLoopEdges.Clear();
				rLaminaLoopEdges.AddRange(secondaryEdges);
			}

			return valid;
		}

		#endregion

		#region Public Methods

		// Summary:
		//	Finds all lamina loops in a given brep that can be traced.
		//
		public List<List<IwPolyEdge>> FindAllLaminaLoops()
		{
			List<IwPolyEdge> lamEdges = new List<IwPolyEdge>();
			GetLaminaEdges(lamEdges);
			HashSet<IwPolyEdge> usedEdges = new HashSet<IwPolyEdge>();

			List<List<IwPolyEdge>> retLoops = new List<List<IwPolyEdge>>();
			// Edges already in a traced valid loop are skipped, so each loop is reported once.
			// Edges of failed traces are not marked and may be traced again.
			foreach (IwPolyEdge tmp in GetEdges())
			{
				if (tmp.IsLamina())
				{
					if (usedEdges.Contains(tmp))
					{
						continue;
					}

					bool valid;
					valid = TraceLaminaLoop(tmp, out List<IwPolyEdge> tmpLoop);

					if (valid)
					{
						foreach (IwPolyEdge used in tmpLoop)
						{
							usedEdges.Add(used);
						}
					}

					if (valid)
					{
						List<IwPolyEdge> newEdges = new List<IwPolyEdge>(tmpLoop);
						retLoops.Add(newEdges);
					}
				}
			}

			return retLoops;
		}

		// Summary:
		//	Determine if the lamina edges form a traverseable loop or not
		//
		// Args:
		//	rAllLaminaEdges - lamina edges to search.
		//	pStartLaminaEdge - Defaults to first edge you find in rAllLaminaEdges.
		//	rLaminaLoopEdges - receives the loop edges.
		//	traceLoopWhereNeeded - follow the lamina edges at each vertex instead of searching rAllLaminaEdges.

		public static bool FindLaminaLoop(
						List<IwPolyEdge> rAllLaminaEdges,
						IwPolyEdge pStartLaminaEdge,
						List<IwPolyEdge> rLaminaLoopEdges,
						bool traceLoopWhereNeeded = false)
		{
			IwPolyEdge pEdge;
			IwPolyVertex end;
			IwPolyEdge crawler;
			rLaminaLoopEdges.Clear();
			if (pStartLaminaEdge != null && !pStartLaminaEdge.IsLamina())
			{
				return false;
			}

			if (pStartLaminaEdge == null)
			{
				foreach (IwPolyEdge lamEdge in rAllLaminaEdges)
				{
					pStartLaminaEdge = lamEdge;
					if (pStartLaminaEdge != null)
					{
						break;
					}
				}

				if (pStartLaminaEdge == null)
				{
					return false;
				}
			}

			// A copy is worked on: matched entries are set to null, which keeps the indices stable
			// and stops an edge being picked twice, and the caller's list is left untouched.
			List<IwPolyEdge> allLaminaEdges = new List<IwPolyEdge>(rAllLaminaEdges);
			int index = allLaminaEdges.IndexOf(pStartLaminaEdge);
			if (index < 0)
			{
				return false;
			}

			allLaminaEdges[index] = null;

			//Complete loop edges
			end = pStartLaminaEdge.StartVertex; //--> v0   -0-> is corner edges
			crawler = pStartLaminaEdge;

			//Trace lamina edges to their end to get a full loop if loop exists.
			bool hasNextLaminaEdge;
			do
			{
				rLaminaLoopEdges.Add(crawler);
				IwPolyVertex currentEnd = crawler.EndVertex;

				//begining == end, and loop is complete.
				if (currentEnd == end)
				{
					return true;
				}

				hasNextLaminaEdge = false;

				if (!traceLoopWhereNeeded)
				{
					// A linear search for any unused lamina edge that starts where the chain ends.
					// The first match wins, even if there are several.
					for (int i = 0; i < allLaminaEdges.Count; i++)
					{
						pEdge = allLaminaEdges[i];
						if (pEdge != null && pEdge != crawler)
						{
							if (pEdge.StartVertex == currentEnd && pEdge.IsLamina())
							{
								crawler = pEdge;
								hasNextLaminaEdge = true;
								allLaminaEdges[i] = null;
								break;
							}
						}
					}
				}
				else
				{
					//This finds the only lamina edge connected.
					IwPolyEdge ccwLamina = null;
					foreach (IwPolyEdge emanating in currentEnd.EnumerateStartingEdges())
					{
						if (emanating.IsLamina())
						{
							if (ccwLamina == null)
							{
								ccwLamina = emanating;
							}
							else
							{
								ccwLamina = null;
								break;
							}
						}
					}

					if (ccwLamina == null)
					{
						break;
					}

					if (ccwLamina == pStartLaminaEdge)
					{
						hasNextLaminaEdge = false;
						break;
					}

					crawler = ccwLamina;
					hasNextLaminaEdge = true;
				}
			} while (hasNextLaminaEdge);

			// if you get to here, what you have is an open loop, so 'crawler' is open toward the end and the first
			// edge is the begining. Lets see if more edges interconnect in the backward direction.

			bool boValid = false;
			IwPolyVertex bValidateRes = crawler.EndVertex;
			List<IwPolyEdge> secondaryEdges = new List<IwPolyEdge>();

			// Reset loop building in the backward direction
			crawler = pStartLaminaEdge;
			while (true)
			{
				IwPolyVertex startVert = crawler.StartVertex;

				if (startVert == bValidateRes)
				{
					break;
				}

				bool hasPriorLaminaEdge = false;
				if (!traceLoopWhereNeeded)
				{
					for (int i = 0; i < allLaminaEdges.Count; i++)
					{
						pEdge = allLaminaEdges[i];
						if (pEdge != null && pEdge != crawler)
						{
							if (pEdge.EndVertex == startVert && pEdge.IsLamina())
							{
								crawler = pEdge;
								hasPriorLaminaEdge = true;
								allLaminaEdges[i] = null; // more efficient to null it out
								break;
							}
						}
					}
				}
				else
				{
					IwPolyEdge cwLamina = null;
					foreach (IwPolyEdge emanating in startVert.EnumerateStartingEdges())
					{
						IwPolyEdge pMate = emanating.Radial;
						if (pMate == null)
						{
							continue;
						}

						if (pMate.IsLamina())
						{
							if (cwLamina == null)
							{
								cwLamina = pMate;
							}
							else
							{
								cwLamina = null;
								break; //found too many choices
							}
						}

						if (cwLamina == null)
						{
							break;
						}

						if (cwLamina == pStartLaminaEdge)
						{
							hasPriorLaminaEdge = false;
							break;
						}

						crawler = cwLamina;
						hasPriorLaminaEdge = true;
					}
				}

				if (!hasPriorLaminaEdge)
				{
					break;
				}

				// This backward trace has no duplicate check like the one in TraceLaminaLoop. In
				// list mode the used entries are nulled, which keeps edges from repeating.
				secondaryEdges.Add(crawler);
			}

			// secondaryEdges need to be at the beginning of the loop

			// Insert the new list to make a traceable loop.
			if (secondaryEdges.Count > 0)
			{
				if (secondaryEdges[secondaryEdges.Count - 1].StartVertex == bValidateRes)
				{
					boValid = true;
				}
				secondaryEdges.Reverse();
				List<IwPolyEdge> localCopy = new List<IwPolyEdge>(rLaminaLoopEdges);
				secondaryEdges.AddRange(localCopy);
				rLaminaLoopEdges.Clear();
				rLaminaLoopEdges.AddRange(secondaryEdges);
			}

			return boValid;
		}

		// Summary:
		//	Looks for edges whose two adjacent faces point in opposite directions (normals more than 120 degrees
		//	apart) and smooths the faces touching the ends of those edges.
		//
		// Arguments:
		//	optSkipEdgesHash if NULL, ignores skipping edges, if not NULL skips edges that are in this set.
		//		This feature allows specific edges (perhaps curves on surfaces) to be excluded.
		//
		// Return type void
		public void FixFlippedTriangles(HashSet<IwPolyEdge> optSkipEdgesHash = null)
		{
			int i;
			List<IwPolyEdge> pMatchedEdgeResults = new List<IwPolyEdge>();
			List<IwPolyFace> pAllNeighborFaceResults = new List<IwPolyFace>();
			List<IwPolyFace> faceArray = new List<IwPolyFace>();
			foreach (IwPolyEdge temp in GetEdges())
			{
				if (optSkipEdgesHash != null)
				{
					if (optSkipEdgesHash.Contains(temp))
					{
						continue;
					}
				}
				IwPolyEdge mate = temp.Radial;
				if (mate != null)
				{
					IwVector3d thisEdgeNormal = temp.PolyFace.GetNormal();
					IwVector3d mateEdgeNormal = mate.PolyFace.GetNormal();

					// The negative dot product is a cheap first check. The angle test then asks
					// for more than 120 degrees, so the cosine is below -0.5.
					double cosOfNormals = thisEdgeNormal.Dot(mateEdgeNormal);

					if (cosOfNormals < 0 && thisEdgeNormal.AngleBetweenInDegrees(mateEdgeNormal) > 120)
					{
						pMatchedEdgeResults.Add(temp);
					}
				}
			}

			List<IwPolyFace> neighbors;
			for (i = 0; i < pMatchedEdgeResults.Count; i++)
			{
				IwPolyEdge pMatchedEdge = pMatchedEdgeResults[i];

				neighbors = new List<IwPolyFace>();
				// faceArray is filled again by each GetPolyFaces call, so it is copied into
				// neighbors right away.
				pMatchedEdge.StartVertex.GetPolyFaces(faceArray);
				neighbors.AddRange(faceArray);

				pMatchedEdge.EndVertex.GetPolyFaces(faceArray);
				neighbors.AddRange(faceArray);

				foreach (IwPolyFace face in neighbors)
				{
					ArrayListUtils.AddUnique(pAllNeighborFaceResults, face);
				}
			}

			// All faces around the ends of the flagged edges are smoothed in one call, with each
			// face listed once.
			SmoothPolygons(pAllNeighborFaceResults, 10, 0.1, true);
		}

		// Summary:
		//	Triangulates faces with more than four edges. Invalid faces are deleted, and inner loops with
		//	fewer than three edges are removed.
		//
		// See Also:
		//	FixTriangulationOptimally()
		//
		// Arguments:
		//	int rTotalFacesFixed number of faces that were triangulated.
		public void FixNonQuadsWithTriangulation(out int rTotalFacesFixed)
		{
			rTotalFacesFixed = 0;
			List<IwPolyFace> resultsArray = new List<IwPolyFace>();
			int facesDeleted = 0;
			List<IwPolyLoop> pLoopArray;

			// Faces may be deleted or triangulated while GetPolyFaces is being walked. This relies
			// on GetPolyFaces returning its own collection.
			foreach (IwPolyFace face in GetPolyFaces())
			{
				pLoopArray = new List<IwPolyLoop>();
				face.GetPolyLoops(pLoopArray);

				if (pLoopArray.Count == 0)
				{
					IwAssert.Warning("Invalid face found");
					DeletePolyFace(face);
					facesDeleted++;
					continue;
				}

				IwPolyLoop pExteriorLoop = pLoopArray[0];
				// The first loop is taken as the exterior. A face with fewer than three outer
				// edges, or a degenerate one, is deleted instead of fixed.
				if (pExteriorLoop.EdgeList.Count < 3 || face.IsDegenerate(true))
				{
					IwAssert.Warning("Invalid face found");
					DeletePolyFace(face);
					facesDeleted++;
					continue;
				}

				int arrayCount = pLoopArray.Count;
				if (arrayCount == 1)
				{
					if (pExteriorLoop.EdgeList.Count == 3)
					{
						continue;
					}
				}
				else
				{
					int i;
					for (i = 1; i < pLoopArray.Count; i++)
					{
						IwPolyLoop pLoop = pLoopArray[i];

						// Inner loops with fewer than three edges are deleted, and arrayCount goes
						// down so that a face left with only its exterior can still be
						// triangulated.
						if (pLoop.EdgeList.Count < 3)
						{
							DeletePolyLoop(pLoop);
							arrayCount--;
						}
					}
				}

				// Only faces without holes and with more than four edges are triangulated, so
				// quads are kept. A failed triangulation is still counted as fixed.
				if (arrayCount == 1 && pExteriorLoop.EdgeList.Count > 4)
				{
					try
					{
						face.TriangulatePlanar(resultsArray);
					}
					catch
					{
						IwAssert.Warning("Problems found in Triangulation");
					}

					rTotalFacesFixed++;
				}
			}
		}

		// Summary:
		//	Performs an optimal triangulation on faces that are not triangles. Invalid faces are deleted, and
		//	inner loops with fewer than three edges are removed.
		//
		// See Also:
		//	FixTriangulation()
		//
		// Arguments:
		//	int rTotalFacesFixed number of faces that where triangulated.
		public void FixTriangulationOptimally(out int rTotalFacesFixed)
		{
			rTotalFacesFixed = 0;
			List<IwPolyFace> faceArray = new List<IwPolyFace>();
			int facesDeleted = 0;
			List<IwPolyLoop> pLoopArray;

			foreach (IwPolyFace face in GetPolyFaces())
			{
				pLoopArray = new List<IwPolyLoop>();
				face.GetPolyLoops(pLoopArray);

				if (pLoopArray.Count == 0)
				{
					IwAssert.Warning("Invalid face found");
					DeletePolyFace(face);
					facesDeleted++;
					continue;
				}

				IwPolyLoop pExteriorLoop = pLoopArray[0];
				if (pExteriorLoop.EdgeList.Count < 3 || face.IsDegenerate(true))
				{
					IwAssert.Warning("Invalid face found");
					DeletePolyFace(face);
					facesDeleted++;
					continue;
				}

				int arrayCount = pLoopArray.Count;
				if (arrayCount == 1)
				{
					if (pExteriorLoop.EdgeList.Count == 3)
					{
						continue;
					}
				}
				else
				{
					int i;
					for (i = 1; i < pLoopArray.Count; i++)
					{
						IwPolyLoop pLoop = pLoopArray[i];

						if (pLoop.EdgeList.Count < 3)
						{
							DeletePolyLoop(pLoop);
							arrayCount--;
						}
					}
				}

				// Here quads are split too: any face without holes and with more than three edges
				// is triangulated.
				if (arrayCount == 1 && pExteriorLoop.EdgeList.Count > 3)
				{
					try
					{
						face.TriangulateOptimally(faceArray);
					}
					catch
					{
						IwAssert.Warning("Problems found in Triangulation");
					}

					rTotalFacesFixed++;
				}
			}
		}

		// Summary:
		//	Performs a planar triangulation on faces that are not triangles. Invalid faces are deleted, and
		//	faces that are still not triangles afterwards are deleted too.
		//
		// See Also:
		//	FixTriangulationOptimally()
		//
		// Arguments:
		//	int rTotalFacesFixed number of faces that where triangulated.
		public void FixTriangulation(out int rTotalFacesFixed)
		{
			rTotalFacesFixed = 0;
			List<IwPolyFace> resultsArray = new List<IwPolyFace>();
			int facesDeleted = 0;
			List<IwPolyLoop> pLoopArray;

			foreach (IwPolyFace face in GetPolyFaces())
			{
				pLoopArray = new List<IwPolyLoop>();
				face.GetPolyLoops(pLoopArray);

				if (pLoopArray.Count == 0)
				{
					DeletePolyFace(face);
					facesDeleted++;
					continue;
				}

				IwPolyLoop pExteriorLoop = pLoopArray[0];
				if (pExteriorLoop.EdgeList.Count < 3 || face.IsDegenerate(true))
				{
					DeletePolyFace(face);
					facesDeleted++;
					continue;
				}

				int arrayCount = pLoopArray.Count;
				if (arrayCount == 1)
				{
					if (pExteriorLoop.EdgeList.Count == 3)
					{
						continue;
					}
				}
				else
				{
					for (int i = 1; i < pLoopArray.Count; i++)
					{
						IwPolyLoop pLoop = pLoopArray[i];

						if (pLoop.EdgeList.Count < 3)
						{
							DeletePolyLoop(pLoop);
							arrayCount--;
						}
					}
				}

				if (arrayCount == 1 && pExteriorLoop.EdgeList.Count > 3)
				{
					try
					{
						face.TriangulatePlanar(resultsArray);
					}
					catch
					{
						IwAssert.Warning("Problems found in Triangulation");
					}

					rTotalFacesFixed++;
				}
			}

			//Some non-triangles are still here, they must be concave
			RemoveDegenerateFaces(360);

			HashSet<IwPolyFace> nonTris = new HashSet<IwPolyFace>();
			foreach (IwPolyFace face in GetPolyFaces())
			{
				int edgeCount = face.GetNumberOfPolyEdges();
				if (edgeCount != 3)
				{
					nonTris.Add(face);
				}
			}

			if (nonTris.Count > 0)
			{
				DeletePolyFaces(nonTris);
			}
		}

		/// <summary>
		/// Splits the face of a lamina edge at that edge's midpoint and then adds an edge that cuts
		/// the face in two. newLaminaEdge is null if the split fails.
		/// </summary>
		public void SplitLaminaFace(IwPolyEdge laminaEdge, bool twoLevels, out IwPolyEdge newLaminaEdge)
		{
			newLaminaEdge = null;

			// The edge count is read before splitting, since the split adds a vertex and changes
			// the count.
			int numEdges = laminaEdge.PolyFace.GetNumberOfPolyEdges();

			//This face must have at least 3 sides
			MakeVertexSplitPolyEdge(laminaEdge, laminaEdge.EvaluatePoint(0.5), out IwPolyEdge outEdge, out _);
			if (outEdge == null)
			{
				return;
			}

			newLaminaEdge = outEdge;
			if (numEdges == 4)
			{
				//split a second edge
				IwPolyEdge opposite = outEdge.CCWPolyEdge.CCWPolyEdge;

				//Evaluate the opposite edge and split again.
				IwVector3d a = opposite.EvaluatePoint(0.5);

				MakeVertexSplitPolyEdge(opposite, a, out IwPolyEdge out2Edge, out _);

				//Now that you have 4 vertices, make 2 faces now
				IwPolyEdge newEdge;
				outEdge.PolyFace.MakeManifoldEdge(outEdge, out2Edge, false, out newEdge,
					out IwPolyLoop _, out IwPolyFace _, false);

				if (twoLevels)
				{
					// do it at least two levels
					IwPolyEdge rMateEdge = opposite.Radial;
					if (rMateEdge == null)
					{
						return;
					}

					// The neighbour across the opposite edge has five edges after the second split
					// only if it was a quad. Only then is it split the same way.
					if (rMateEdge.PolyFace.GetNumberOfPolyEdges() == 5)
					{
						IwPolyEdge out3Edge;
						IwPolyEdge opposite2 = rMateEdge.CCWPolyEdge.CCWPolyEdge;

						//Evaluate the opposite edge and split again.
						MakeVertexSplitPolyEdge(opposite2, opposite2.EvaluatePoint(0.5), out out3Edge, out _);
						if (out3Edge == null)
						{
							return;
						}

						//Now that you have 4 vertices, make 2 faces now
						rMateEdge.PolyFace.MakeManifoldEdge(rMateEdge,
											   out3Edge, false, out newEdge, out IwPolyLoop _, out IwPolyFace _, false);
					}
				}
			}
			else
			{
				// For a triangle, the split point is joined to the corner two edges ahead, which
				// gives two triangles.
				if (numEdges == 3)
				{
					IwPolyEdge newEdge;
					outEdge.PolyFace.MakeManifoldEdge(outEdge,
										   outEdge.CCWPolyEdge.CCWPolyEdge, false, out newEdge,
										   out IwPolyLoop _, out IwPolyFace _, false);
				}
				else
				{
					if (numEdges > 4)
					{
						//split this face diagonal
						IwPolyEdge newEdge;
						outEdge.PolyFace.MakeManifoldEdge(outEdge, outEdge.CCWPolyEdge.CCWPolyEdge,
											   false, out newEdge, out IwPolyLoop _, out IwPolyFace _, false);
					}
				}
			}
		}

		public int GetNumberLaminaEdges()
		{
			List<IwPolyEdge> lamEdges = new List<IwPolyEdge>();
			GetLaminaEdges(lamEdges);

			return lamEdges.Count;
		}

		// Summary:
		//	Enumerates the edges that are neither lamina, manifold nor wire edges.
		//
		// See Also:
		//	IsManifold()
		public IEnumerable<IwPolyEdge> GetNonManifoldEdges()
		{
			// Each edge is checked lazily on enumeration. Edges that are lamina, manifold or wire
			// are all left out.
			return EnumerateEdges().Where((edge) => !edge.IsLamina() && !edge.IsManifold() && !edge.IsWire());
		}

		/// <summary>
		///     Gets the number of PolyRegion in this Brep object.  Normally one region per Brep.
		/// </summary>
		public int RegionsCount()
		{
			return RegionList.Count;
		}

		/// <summary>
		/// Constructs an array where each element in the array is a pointer to a IwPolyRegion.
		/// </summary>
		/// <returns>List{PolyRegion}.</returns>
		public List<IwPolyRegion> GetPolyRegions()
		{
			return RegionList.ToList();
		}

		public IntrusiveListEnumerable<IwPolyRegion, IwPolyBrep> EnumerateRegions()
		{
			return RegionList.CreateEnumerable();
		}

		// Summary:
		//	Gets all the poly shells in a brep each time 'this' is called.
		//
		// See Also:
		//	EnumerateRegions()

		public List<IwPolyShell> GetPolyShells()
		{
			// Need to sum up the sizes of all the shell arrays in all the regions
			// first in order to make the results array the correct size.
			int size = 0;
			foreach (IwPolyRegion pRegion in EnumerateRegions())
			{
				size += pRegion.ShellList.Count;
			}
			List<IwPolyShell> resultShellArray = new List<IwPolyShell>(size);

			foreach (IwPolyRegion pRegion in EnumerateRegions())
			{
				foreach (IwPolyShell pShell in pRegion.EnumerateShells())
				{
					resultShellArray.Add(pShell);
				}
			}

			return resultShellArray;
		}

		#endregion
	}
}
