using System;
using System.Linq;
using System.Threading.Tasks;
using Obtevia;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using Teltazo.SolidsSharp.Construction;
using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Performance;
using System.Collections.Generic;

namespace Teltazo.SolidsSharp.Brep
{
	public partial class IwBrep : IwAObject
	{
		public void ConnectLaminaEdges(double maxDistance)
		{
			// Composite creation is turned off for the edits below.
			MakeComposites = false;
			var loops = FindLaminaLoops();
			var loopShapes = new List<IwShape>();
			var loopVertices = new List<IwShape>();
			foreach (var loop in loops)
			{
				IwShape shape = new IwShape(null, null, loop, null);
				loopShapes.Add(shape);
				var vertices = GetVerticesOfEdges(loop);
				loopVertices.Add(new IwShape(null, null, null, vertices));
			}
			List<IwEdge> commonEdges = new List<IwEdge>();
			var verticesChecked = new HashSet<IwVertex>();
			List<IwSolution> m_apVertexSolution;
			// A single pooled list takes the results of every solve below. Each ShapePointSolve
			// call refills it, so read the result before the next call.
			using var solutionCheckout = ObjectPool.CheckoutList(5, out m_apVertexSolution);
			// make the connection between vertices along loops
			for (int i = 0; i < loops.Count; ++i)
			{
				//find vertex in loop
				var loop = loops[i];
				var verticesInLoop = GetVerticesOfEdges(loop);
				foreach (var startVertex in verticesInLoop)
				{
					if (!verticesChecked.Contains(startVertex))
					{
						double minVertexDistance = double.MaxValue;
						IwVertex closestVertex = null;

						double minShapeDistance = double.MaxValue;
						double closestShapeParameter = 0;
						IwEdge closestEdge = null;
						int indexOfClosest = 0;

						//go through all other loops to find the closest vertex
						for (int j = 0; j < loops.Count; j++)
						{
							if (i != j)
							{
								IwShape otherLoopVertices = loopVertices[j];
								IwShape otherLoop = loopShapes[j];

								// The bound passed is maxDistance squared, so the solver is given
								// a squared distance. Vertices farther than maxDistance give no
								// solution, and the search leaves closestVertex null.
								IwTopologySolver.ShapePointSolve(otherLoopVertices, startVertex.Point,
									IwSolverOperationType.Minimize,
									IwSolutionRequestedType.Single, Tolerance,
									maxDistance * maxDistance, null, m_apVertexSolution);

								// This solve runs against the vertices of the other loop only. It
								// is kept apart from the edge solve below so that an existing
								// vertex can win over a projection onto an edge.
								if (m_apVertexSolution.Count > 0)
								{
									var closest = m_apVertexSolution[0];
									if (closest.m_vStart.m_dSolutionValue < minVertexDistance)
									{
										minVertexDistance = closest.m_vStart.m_dSolutionValue;
										closestVertex = closest.m_apObjects[0] as IwVertex;
									}
								}

								// This solve runs against the edges of the other loop. The edge
								// and parameter are kept so that the edge can be split there if
								// the projection is clearly closer than any vertex.
								IwTopologySolver.ShapePointSolve(otherLoop, startVertex.Point, IwSolverOperationType.Minimize, IwSolutionRequestedType.Single, Tolerance,
									maxDistance * maxDistance, null, m_apVertexSolution);
								if (m_apVertexSolution.Count > 0)
								{
									var closest = m_apVertexSolution[0];
									if (closest.m_vStart.m_dSolutionValue < minShapeDistance)
									{
										minShapeDistance = closest.m_vStart.m_dSolutionValue;
										closestShapeParameter = closest.m_vStart[0];
										closestEdge = closest.m_apObjects[0] as IwEdge;
										indexOfClosest = j;
									}
								}
							}
						}
						//project on an edge if there is the option to pick an existing vertex
						if (1.04 * minShapeDistance < minVertexDistance)
						{
							//split shape edge - assume all edges are wires
							MakeVertexSplitEdge(closestEdge,
								closestShapeParameter,
								out var pNewFirstEdge,
								out var pNewSecondEdge,
								out var pNewVertex);
							// The loop shapes are updated only when the split produced both
							// halves. The new vertex is then a candidate for later start vertices,
							// and the second half is added to the loop shape.
							if (pNewFirstEdge != null && pNewSecondEdge != null)
							{
								loopVertices[indexOfClosest].AddVertex(pNewVertex);
								loopShapes[indexOfClosest].AddEdge(pNewSecondEdge);
								closestVertex = pNewVertex;
							}
						}
						// A wire is added only when the two vertices share no edge, which avoids
						// duplicating an existing connection. Both ends are then marked, so each
						// vertex is joined at most once as a start or a target.
						if (closestVertex != null)
						{
							closestVertex.GetCommonEdges(startVertex, commonEdges);
							if (commonEdges.Count == 0)
							{
								MakeWireLineBetween(startVertex, closestVertex);
								verticesChecked.Add(closestVertex);
								verticesChecked.Add(startVertex);
							}
						}
					}
				}
			}

			// The lamina loops are found again because the wires made above changed the
			// connectivity.
			var closedLoops = FindLaminaLoops();
			var startEdges = new List<IwEdge>();
			var endEdges = new List<IwEdge>();
			var startEndEdgesStart = new List<IwEdge>();
			var startEndEdgesEnd = new List<IwEdge>();
			var closedLoopsChecked = new HashSet<IwEdge>();
			foreach (var loop in closedLoops)
			{
				foreach (var edge in loop)
				{
					if (edge.IsLamina() && !closedLoopsChecked.Contains(edge))
					{
						edge.StartVertex.GetEdges(startEdges);
						edge.EndVertex.GetEdges(endEdges);
						IwVertex other = null;
						foreach (var startEdge in startEdges)
						{
							foreach (var endEdge in endEdges)
							{
								var otherVertex = startEdge.GetOtherVertex(edge.StartVertex);
								var otherVertex2 = endEdge.GetOtherVertex(edge.EndVertex);
								// If the far ends of one edge at each end vertex meet, this lamina
								// edge and two edges form a triangle. That triangle is closed with
								// a point blend toward the shared vertex.
								if (otherVertex == otherVertex2)
								{
									other = otherVertex;
									break;
								}
							}
						}
						if (other != null)
						{
							closedLoopsChecked.Add(edge);
							//straight-line connection
							CreateEdgePointBlend(1, 1.0, edge.PrimaryEdgeuse, other.Point, out var blend_surface);
							CreateFaceFromSurface(blend_surface, blend_surface.NaturalUVDomain, out var pBlendFace);
						}
						else
						{
							//create tunnel
							var startEdgesToConnect = new List<IwEdge>();
							foreach (var startEdge in startEdges)
							{
								if (startEdge.IsWire())
								{
									foreach (var endEdge in endEdges)
									{
										if (endEdge.IsWire())
										{
											var otherStartVertex = startEdge.GetOtherVertex(edge.StartVertex);
											var otherEndVertex = endEdge.GetOtherVertex(edge.EndVertex);
											otherStartVertex.GetEdges(startEndEdgesStart);
											otherEndVertex.GetEdges(startEndEdgesEnd);
											foreach (var startloopEdge in startEndEdgesStart)
											{
												foreach (var endloopEdge in startEndEdgesEnd)
												{
													// Only a lamina edge that both wire ends reach, and
													// that is not yet blended, qualifies as the opposite
													// side of a tunnel.
													if (startloopEdge.IsLamina() && startloopEdge == endloopEdge && !closedLoopsChecked.Contains(startloopEdge))
													{
														startEdgesToConnect.Add(startloopEdge);
													}
												}
											}
										}
									}
								}
							}

							if (startEdgesToConnect.Count > 0)
							{
								// The edge interval is evaluated at 0.5, so this is the parameter
								// midpoint of the edge, not the arc-length midpoint.
								var startMidParameter = edge.Interval.Evaluate(0.5);//make sure it is normalized
								edge.Curve.Evaluate1st(startMidParameter, true, out var startMid, out var startTan);
								double bestDistance = double.MaxValue;
								IwEdge startTangentEdge = null;
								double bestParameter = 0;
								foreach (var start2Edge in startEdgesToConnect)
								{
									// The opposite edge nearest the midpoint of this edge is
									// chosen as the blend partner.
									start2Edge.ClosestPoint(startMid, out var isInsideInterval, out var parameter, out var dist);
									if (dist < bestDistance)
									{
										bestDistance = dist;
										startTangentEdge = start2Edge;
										bestParameter = parameter;
									}
								}

								if (startTangentEdge != null)
								{
									var startEdgeuse = edge.PrimaryEdgeuse;
									startTangentEdge.Curve.Evaluate1st(bestParameter, true, out var pTandPnt, out var pTangent);
									//if direction is opposite use mate
									var startTanEdgeuse = startTangentEdge.PrimaryEdgeuse;
									// If the tangents run opposite, the mate edgeuse is used so
									// that both edgeuses run the same way for the blend.
									if (pTangent.Dot(startTan) < 0)
									{
										startTanEdgeuse = startTanEdgeuse.Mate;
									}
									var blendParams = new IwEdgeEdgeBlend();

									blendParams.m_lBlendType = (int)IwEdgeEdgeBlend.BlendType.ConstantRadius;
									CreateEdgeEdgeBlend(blendParams, startEdgeuse, startTanEdgeuse, out var blendSurface);
									CreateFaceFromSurface(blendSurface, blendSurface.NaturalUVDomain, out var pBlendFace);
									//we could check for vertex connections but might make things unstable
									closedLoopsChecked.Add(edge);
									closedLoopsChecked.Add(startTangentEdge);
								}
							}
						}
					}
				}
			}

			var danglingWires = new List<IwEdge>();
			GetWireEdges(danglingWires);
			foreach (var e in danglingWires)
			{
				// Every wire edge in the brep is deleted here, not only the connecting wires made
				// above, before sewing.
				DeleteWireEdgeSimple(e); //delete all wires created
			}

			var options = new ParallelOptions { MaxDegreeOfParallelism = Environment.ProcessorCount };
			IwSew.SewIntoSolid(this, options, out var _, out var _, out var _, out var _);
		}

		public void CombineCoincidentVertices(IwVertex pSurvivingVertex, IwVertex pVertexToDelete, out IwEdge rpDeletedEdge)
		{
			rpDeletedEdge = null;

			// Special case for merging verts that are part of a manifold edge
			int survivingVertexEdgeCt = pSurvivingVertex.EdgesCount();
			int deleteVertexEdgeCt = pVertexToDelete.EdgesCount();

			IwVector3d vNewSurvivingVertexPoint = pSurvivingVertex.Point;                                     // this is the best point for v1.
			double dVertexDistance = vNewSurvivingVertexPoint.DistanceBetween(pVertexToDelete.Point);
			// The surviving tolerance must cover the gap. A distance beyond the tolerance is
			// doubled, for example 0.3 with tolerance 0.1 gives 0.6. Otherwise the tolerance is
			// added, for example 0.05 with tolerance 0.1 gives 0.15.
			if (dVertexDistance > pVertexToDelete.Tolerance)
				dVertexDistance = 2.0 * dVertexDistance;
			else
				dVertexDistance += pVertexToDelete.Tolerance;
			double dNewSurvivingVertexTol = Math.Max(pSurvivingVertex.Tolerance, dVertexDistance);

			// The vertex with more edges gives its point, and the tolerance is taken against the
			// other vertex, so fewer edges have to move.
			if (deleteVertexEdgeCt > survivingVertexEdgeCt)
			{
				dVertexDistance = vNewSurvivingVertexPoint.DistanceBetween(pVertexToDelete.Point);
				if (dVertexDistance > pSurvivingVertex.Tolerance)
					dVertexDistance = 2.0 * dVertexDistance;
				else
					dVertexDistance += pSurvivingVertex.Tolerance;
				vNewSurvivingVertexPoint = pVertexToDelete.Point;
				dNewSurvivingVertexTol = Math.Max(pVertexToDelete.Tolerance, dVertexDistance);
			}

			// if the vertex to delete has no edges then just delete the vertex.
			if (deleteVertexEdgeCt == 0)
			{
				DeleteVertex(pVertexToDelete, false);
				pSurvivingVertex.Point = vNewSurvivingVertexPoint;
				pSurvivingVertex.Tolerance = dNewSurvivingVertexTol;
				return;
			}
			else if (survivingVertexEdgeCt == 0)
			{
				//transfer lists
				List<IwVertexuse> survivingVertexVertexuses = new List<IwVertexuse>();
				List<IwVertexuse> vertexToDeleteVertexuses = new List<IwVertexuse>();
				pSurvivingVertex.GetVertexuses(survivingVertexVertexuses);
				pVertexToDelete.GetVertexuses(vertexToDeleteVertexuses);
				// The vertexuse lists are swapped between the two vertices, so that deleting
				// pVertexToDelete removes the surviving vertex's former uses, which have no edges.
				for (int vi = 0; vi < survivingVertexVertexuses.Count; vi++)
				{
					pSurvivingVertex.VertexuseList.Remove(survivingVertexVertexuses[vi]);
					pVertexToDelete.VertexuseList.PostInsert(survivingVertexVertexuses[vi]);
				}

				for (int vi = 0; vi < vertexToDeleteVertexuses.Count; vi++)
				{
					pVertexToDelete.VertexuseList.Remove(vertexToDeleteVertexuses[vi]);
					pSurvivingVertex.VertexuseList.PostInsert(vertexToDeleteVertexuses[vi]);
				}

				//  for each edge that is connected to p1 we have a problem need to move the vertexuse
				//  from v2->v1 maintaining the edgeuse order of at the vertex.
				DeleteVertex(pVertexToDelete, false);
				pSurvivingVertex.Point = vNewSurvivingVertexPoint;
				pSurvivingVertex.Tolerance = dNewSurvivingVertexTol;
				return;
			}

			// Look for a common face
			IwEdge pCommonEdge = pSurvivingVertex.FindCommonEdge(pVertexToDelete);
			// A shared edge between the two vertices is collapsed later by SqueezeEdge rather than
			// being left as a zero-length edge.
			if (pCommonEdge != null)
			{
				if (!pCommonEdge.IsManifold() && !pCommonEdge.IsLamina())
				{
					IwAssert.Fails();
				}
				rpDeletedEdge = pCommonEdge;
			}
			else
			{
				IwFace pCommonFace = pSurvivingVertex.FindCommonFace(pVertexToDelete);
				if (pCommonFace != null)
				{
					foreach (var vertexUse in pSurvivingVertex.EnumerateVertexuses())
					{
						if (vertexUse.Faceuse != null && ReferenceEquals(vertexUse.Faceuse.Face, pCommonFace) && vertexUse.IsLoopVertexuse())
						{
							IwAssert.Fails();
						}
					}
					IwVector3d survivingPoint = pSurvivingVertex.Point;
					// Coincident points would give a degenerate line. The end is offset by
					// dVertexDistance on every axis so that a temporary edge can still be built in
					// the face and squeezed afterwards.
					if (survivingPoint.DistanceBetween(pVertexToDelete.Point) < 1e-10)
					{
						IwVector3d other = new IwVector3d(pSurvivingVertex.Point);
						other.x += dVertexDistance;
						other.y += dVertexDistance;
						other.z += dVertexDistance;
						var lineSegment = IwCurve.CreateLineSegment(3, true, pSurvivingVertex.Point, other);
						MakeEdgeInFace(pCommonFace, pSurvivingVertex, pVertexToDelete, lineSegment, null,
							lineSegment.NaturalInterval, IwOrientationType.SameOrientation, 1e-10, out pCommonEdge, out var _, out var _);
					}
					else
					{
						var lineSegment = IwCurve.CreateLineSegment(3, true, pSurvivingVertex.Point, pVertexToDelete.Point);
						MakeEdgeInFace(pCommonFace, pSurvivingVertex, pVertexToDelete, lineSegment, null,
							lineSegment.NaturalInterval, IwOrientationType.SameOrientation, 1e-10, out pCommonEdge, out var _, out var _);
					}
				}
			}

			if (pCommonEdge == null)
			{
				// Move vertexuses from p2 -> p1
				pVertexToDelete.VertexuseList.MoveNodes(pSurvivingVertex.VertexuseList);

				// There will be no edges going to p1 so just delete p1.
				RemoveFromVertexListHead(pVertexToDelete);
			}
			else
			{
				// Move vertexuses from p2 -> p1, but not the vertexuses for pCommonEdge
				if (pCommonEdge.IsWire())
				{
					// The uses of the wire's own edge stay on the vertex being deleted, so that
					// SqueezeEdge removes them with the edge.
					pVertexToDelete.VertexuseList.MoveNodes(pSurvivingVertex.VertexuseList, (IwVertexuse vu) =>
					{
						return !ReferenceEquals(vu.Edgeuse.Edge, pCommonEdge);
					});
				}
				SqueezeEdge(pCommonEdge, pSurvivingVertex);
			}
			pSurvivingVertex.Point = vNewSurvivingVertexPoint;
			pSurvivingVertex.Tolerance = dNewSurvivingVertexTol;

			// The edge intervals are refreshed because the point of the surviving vertex may have
			// moved.
			UpdateVertexEdgeIntervals(pSurvivingVertex);
		}

		//Split the edges of all faces at poles, used mostly after parametric translations as a post cleanup.
		public void SplitAtPoles()
		{
			foreach (var face in GetFaces())
			{
				IwTrimmingTools.SplitFaceEdgesAtPoles(face);
			}
		}

		//Cleans up the brep after a parametric translation.
		// The true/false tells whether sewing was done.
		// Always returns IwStatus.Success.
		public IwStatus PostTranslationCleanup(bool doSewingIfOpenEdges, out bool sewingDone, bool doInfiniteRegionFinding = true)
		{
			sewingDone = false;
			double dIwBrepTolerance = Tolerance;
			// Edge orientations are fixed first, because seam and pole splitting and the building
			// of trims rely on them.
			FixBadEdgeOrientations(out var bOrientationSuccessful);

			var updatedFaces = new List<IwFace>();
			SplitAtSeams(false, updatedFaces, false, true, null);

			//split edges at poles
			SplitAtPoles();

			//Turn on editing for just this block.
			EditingEnabled = true;

			foreach (var face in EnumerateFaces())
			{
				IwTrimmingTools.CreateUVTrimCurves(face);
				IwTrimmingTools.FixTrimLoopOrder(face, out bOrientationSuccessful);
			}

			IwTrimmingTools.CheckFaces(GetFaces(), dIwBrepTolerance);

			if (doSewingIfOpenEdges)
			{
				// Sewing runs only when some lamina edge exists, and sewingDone reports whether it
				// ran.
				if (EnumerateEdges().Any(e => e.IsLamina()))
				{
					IwSew.TrimmedSurfaceSewing(this, dIwBrepTolerance, out int _);
					sewingDone = true;
				}
			}

			ValidateAndUpdateTolerances(false, true, null, out var _, out var _, out var _);
			EditingEnabled = false;
			//set now that we've edited the block.
			if (doInfiniteRegionFinding)
				FindAndSetInfiniteRegion();
			return IwStatus.Success;
		}

		public void ComputeProperties(IwVector3d crOriginOfComputation, double dThickness, double dTessMaxEdgeLength,
										out double rdArea, out double rdVolume, out IwVector3d barycenter, List<IwVector3d> inertia)
		{
			double dIwTessChordalDeviation = 0;
			double dIwTessAngleTolerance = 20;
			double dIwTessMaxEdgeLength = dTessMaxEdgeLength;
			double dIwTessMinEdgeLength = 0;
			bool bCurvedPolyBrep;

			// The properties are computed on a tessellated copy with a chordal deviation of 0, an
			// angle of 20 and no minimum length, so only the angle and the maximum edge length
			// limit the refinement.
			var convBrep = ConvertToPolyBrep(dIwTessChordalDeviation, dIwTessAngleTolerance, dIwTessMaxEdgeLength, dIwTessMinEdgeLength, out bCurvedPolyBrep);
			//now compute properties
			convBrep.ComputeProperties(crOriginOfComputation, out rdArea, out rdVolume, out barycenter, inertia, dThickness);
		}

		//Search along all of the edges and curves in the Brep and convert curves into analytic equivalents if the NURBS curve(s)
		//   are well approximated by the analytics. Edits the brep. Note that this just modifies the curve
		//  parameterization for every curve.
		public void ConvertCurvesToAnalytics(double? tolerance = null, List<IwFace> optFacesToSimplify = null)
		{
			if (!EditingEnabled)
				IwAssert.Fails();
			//Editor the scoper might not be needed for single block operations, but can be useful if this function 
			//      is called multiple times for different brep types. Cleans up editor calls.
			using var scope = new EditScoper(this);
			//check all cedges of the brep
			using var coEdgeCheckOut = ObjectPool.CheckoutList<IwCEdge>(CEdgesCount(), out var coEdges);
			using var edgeCheckOut = ObjectPool.CheckoutList<IwEdge>(EdgesCount(), out var edges);
			if (optFacesToSimplify == null)
			{
				GetCEdges(coEdges);
				GetEdges(edges);
			}
			else
			{
				using var marker = IwTopology.GetMarker();
				foreach (var face in optFacesToSimplify)
				{
					foreach (var edge in face.EnumerateEdges())
					{
						// An edge whose curve is owned by a CEdge is collected once through that
						// CEdge. The marker keeps shared edges from being added twice.
						var coEdge = edge.Curve.OwningEdge as IwCEdge;
						if (coEdge == null)
						{
							if (marker.TryMark(edge))
								edges.Add(edge);
						}
						else
						{
							if (marker.TryMark(coEdge))
								coEdges.Add(coEdge);
						}
					}
				}
			}
			foreach(var coEdge in coEdges)
			{
				// Only B-spline curves are converted, so analytic curves stay as they are.
				if (coEdge.Curve is IwBSplineCurve) // curve isn't already analytic
				{
					var toleranceToUse = tolerance == null ? coEdge.Tolerance : Math.Max(tolerance.Value, coEdge.Tolerance);
					coEdge.ConvertCurveToAnalytics(toleranceToUse);
				}
			}
			foreach (var edge in edges)
			{
				if (edge.Curve.OwningEdge is not IwCEdge && edge.Curve is IwBSplineCurve) 
				{
					// Edges not owned by a CEdge use twice their own tolerance, or the caller's
					// tolerance if that is larger.
					var toleranceToUse = tolerance == null ? 2.0*edge.Tolerance : Math.Max(tolerance.Value, 2.0 * edge.Tolerance);
					edge.ConvertCurveToAnalytics(toleranceToUse);
				}
			}
		}

		//Search along all of the SURFACES in the Brep and convert them into analytic equivalents if the NURBS surface(s)
		//   are well approximated by the analytics. Edits the brep. Note that this just modifies the surface parameterization
		//   for every surface. As a result, the brep is no longer native.
		//tolerance is not currently used.
		public void ConvertSurfacesToAnalytics(double? tolerance = null, List<IwFace> optFacesToSimplify = null)
		{
			if (!EditingEnabled)
				IwAssert.Fails();
			//Editor the scoper might not be needed for single block operations, but can be useful if this function 
			//      is called multiple times for different brep types. Cleans up editor calls.
			using var scope = new EditScoper(this);

			//check all faces of the brep
			if (optFacesToSimplify != null)
			{
				foreach(var face in optFacesToSimplify)
					if (face.Surface is IwBSplineSurface)
						face.ConvertSurfaceToAnalytics();

			}
			else
				foreach (var face in EnumerateFaces())
					if (face.Surface is IwBSplineSurface)
						face.ConvertSurfaceToAnalytics();
		}

		public void CopyFaces(List<IwFace> crFacesToCopy, IwBrep pDestinationBrep, List<IwFace> resultingFaces = null)
		{
			//iterate over the faces to set up the merge.
			using var merge = new IwMerge(pDestinationBrep, this, pDestinationBrep.Tolerance, 0.3490658503988659);
			merge.SetKeepOperand(true);
			IwRegion infiniteRegionToUse = pDestinationBrep.InfiniteRegion;
			try
			{
				for (int f = 0; f < crFacesToCopy.Count; f++)
				{
					IwFace pOriginalFace = crFacesToCopy[f];
					// Every face to copy must belong to this brep.
					if (!ReferenceEquals(pOriginalFace.Brep, this))
						IwAssert.Fails();
					// The destination's infinite region is cleared while each faceuse is made, and
					// is always restored in finally, even on failure.
					pDestinationBrep.m_pInfiniteRegion = null;
					merge.MakeFaceuse(pOriginalFace.UpwardFaceuse, infiniteRegionToUse);
				}
			}
			finally
			{
				pDestinationBrep.m_pInfiniteRegion = infiniteRegionToUse;
			}
			if (resultingFaces != null)
			{
				resultingFaces.Clear();
				foreach (var face in crFacesToCopy)
				{
					// A face with no counterpart in the destination is skipped, so resultingFaces
					// may be shorter than the input.
					var foundFace = merge.TopologyIntersector.GetBrep(face) as IwFace;
					if (foundFace != null)
						resultingFaces.Add(foundFace);
				}
			}
			CopyNotification(pDestinationBrep);
		}

		public void CopyEdges(List<IwEdge> crEdgesToCopy, IwBrep pDestinationBrep)
		{
			for (int i = 0; i < crEdgesToCopy.Count; i++)
			{
				IwEdge pEdgeToCopy = crEdgesToCopy[i];

				// Make an NURBS curve from the edge that we can use to make a new wire over in our destination brep.
				IwCurve pNurbsCurve = pEdgeToCopy.CreateNURBSTrimmedCurve();
				pDestinationBrep.CreateWireEdgeFromCurve(pNurbsCurve, pNurbsCurve.NaturalInterval, out IwEdge pNewEdge);
				pEdgeToCopy.CopyNotification(pNewEdge);
			}
			CopyNotification(pDestinationBrep);
		}

		//"crEdgeuses" are edgeuses on lamina edges of a face on the same face. Surfaces created are in parameter space of the adjacent face.
		//"cpOptTangentToFace" tracks is corresponding treatment of the edge should be treated as a boundary constraint 
		//("R0.0" connection). Default is true. Setting false requires RECALCULATING if the surface is being re-edited in the future.
		//"dApproximationTol" is the distance used to chain the edgeuses together and the approximation tolerance of the blend.
		//"dTangencyTolRadians" is an angular tolerance for tracking the differences between edge directions. Higher values 
		//       could tolerate more intense angular differences. Lower values are more exclusive.
		//"rBlendSurfaces" receives the created blend surfaces.
		public void CreateCornerBlend(List<IwEdgeuse> crEdgeuses, List<bool> cpOptTangentToFace, double dApproximationTol,
										double dTangencyTolRadians, List<IwSurface> rBlendSurfaces)
		{
			rBlendSurfaces.Clear();
			//check size

			if (crEdgeuses.Count < 2)
				IwAssert.Fails();

			List<IwEdgeuse> pEdgeuses = new List<IwEdgeuse>();
			List<IwEdgeuse> sortedEdgeuses = new List<IwEdgeuse>();
			List<IwOrientationType> pOrients = new List<IwOrientationType>();
			List<bool> optTangentToFace = new List<bool>();

			pEdgeuses.AddRange(crEdgeuses);

			// Treat all wire edges as non tangent regardless..
			// Transfer the optTangentToFace values if they were passed in.
			if (cpOptTangentToFace != null)
			{
				optTangentToFace.AddRange(cpOptTangentToFace);
			}
			else
			{
				// Without flags every edgeuse starts tangent. Wire edges are switched to
				// non-tangent below.
				optTangentToFace.InsertRange(0, Enumerable.Repeat(true, crEdgeuses.Count));
			}

			//
			//  Orient all of the edges to be the same orientation as the primary edgeuse.
			for (int i = 0; i < pEdgeuses.Count; i++)
			{
				// Each edgeuse is replaced by its mate when reversed, so all of them share the
				// orientation of the primary edgeuse.
				if (pEdgeuses[i].Orientation == IwOrientationType.OppositeOrientation)
				{
					pEdgeuses[i] = pEdgeuses[i].Mate;
				}
				if (pEdgeuses[i].Edge.IsWire())
				{
					optTangentToFace[i] = false;
				}
			}

			//
			// Sequence all of the edgeuses by connectivity starting at the first one passed in.
			// Do not change ordering of items in pOptTangentToFace.
			//
			List<bool> optTangentToFaceSortedLocal = new List<bool>();
			// The chain is seeded with the first edgeuse, and the flags stay aligned with the
			// edgeuses through every RemoveAt.
			optTangentToFaceSortedLocal.Add(optTangentToFace[0]);
			sortedEdgeuses.Add(pEdgeuses[0]);
			pOrients.Add(pEdgeuses[0].Orientation);
			pEdgeuses.RemoveAt(0);
			optTangentToFace.RemoveAt(0);

			double dRefineFactor = 1.0;
			while (pEdgeuses.Count > 0)
			{
				bool bFoundASortedEdge = false;
				for (int i = 0; i < pEdgeuses.Count; i++)
				{
					IwEdgeuse pIwEdgeuse = pEdgeuses[i];

					// See if the start of the pCurEdge connects to the end of the last sorted edge.
					int size = sortedEdgeuses.Count;
					IwEdgeuse pLastIwEdgeuse = sortedEdgeuses[size - 1];
					double endParamOnEdge = 1.0;
					// The chain continues from the last edgeuse's free end, which is its start
					// when it was appended reversed.
					if (pOrients[pOrients.Count - 1] == IwOrientationType.OppositeOrientation)
					{
						endParamOnEdge = 0.0;
					}
					pLastIwEdgeuse.NormalizedEvaluate(endParamOnEdge, false, out IwVector3d ptLastEdgePoint);
					pIwEdgeuse.NormalizedEvaluate(0.0, false, out IwVector3d ptCurEdgePoint);
					// The join tolerance is dApproximationTol times dRefineFactor. The factor
					// returns to 1 after each match.
					if (ptCurEdgePoint.DistanceBetween(ptLastEdgePoint) < dApproximationTol * dRefineFactor)
					{
						optTangentToFaceSortedLocal.Add(optTangentToFace[i]);
						sortedEdgeuses.Add(pEdgeuses[i]);
						pOrients.Add(IwOrientationType.SameOrientation);
						pEdgeuses.RemoveAt(i);
						optTangentToFace.RemoveAt(i);
						bFoundASortedEdge = true;
						dRefineFactor = 1.0; //reset
						break;
					}

					// See if the end of the pCurEdge connects to the end of the last sorted edge.
					pIwEdgeuse.NormalizedEvaluate(1.0, false, out ptCurEdgePoint);
					if (ptCurEdgePoint.DistanceBetween(ptLastEdgePoint) < dApproximationTol * dRefineFactor)
					{
						optTangentToFaceSortedLocal.Add(optTangentToFace[i]);
						sortedEdgeuses.Add(pEdgeuses[i]);
						pOrients.Add(IwOrientationType.OppositeOrientation);
						pEdgeuses.RemoveAt(i);
						optTangentToFace.RemoveAt(i);
						bFoundASortedEdge = true;
						dRefineFactor = 1.0; //reset
						break;
					}
				}

				//we might be failing because of an increasingly restrictive tolerance. Don't fail, refine the tolerance.
				//   Do fail if the tolerance is more than 100x.
				if (!bFoundASortedEdge && dRefineFactor > 100.0)
					IwAssert.Fails();
				if (!bFoundASortedEdge)
				{
					// Each pass with no match grows the factor by 2.5, giving 1, 2.5, 6.25, 15.6,
					// 39.1, 97.7 and 244. A pass that fails at 244 asserts.
					dRefineFactor *= 2.5;
				}
			}

			//Now all of the edgeuses are sorted. Copy all of the surfaces and trims we collect for the
			//corner blending.

			//Copy the sorted sets
			List<IwBSplineCurve> apNativeUvCurves = new List<IwBSplineCurve>();
			List<IwCurve> apWorldCurves = new List<IwCurve>();
			List<IwSurface> pSurfaces = new List<IwSurface>();
			for (int i = 0; i < sortedEdgeuses.Count; i++)
			{
				IwEdgeuse pSortedEdgeUse = sortedEdgeuses[i];

				// Copy the edge curve and trim it to the edge interval.
				IwEdge pEdge = pSortedEdgeUse.Edge;
				pEdge.Curve.Copy(out IwCurve pCurve);
				IwExtent1d curveExtents = pEdge.Interval;
				pCurve.Trim(ref curveExtents);
				apWorldCurves.Add(pCurve.GetNURBS(false));

				// Do not cull out any of the edges since this implementation does not look up the optional bools within "CreateCornerBlend".

				// Copy the UV Trim since we need it for the creation of the corner blend.
				//    If the passed in bool treatment of the surface tangency ("optTangentToFace[i]") is marked as false
				//    we should pass in their partnering trim as a NULL.
				if (!optTangentToFaceSortedLocal[i])
				{
					// A non-tangent edge passes a null trim and a null surface, so the blend
					// treats it as a boundary only.
					apNativeUvCurves.Add(null);
					pSurfaces.Add(null);
				}
				else
				{
					IwCurve pUvTrim = pSortedEdgeUse.UVTrimCurve;
					if (pUvTrim != null)
					{
						pUvTrim.Copy(out IwCurve curveCopy);
						// The trim is copied so that GetNURBS and the blend never touch the face's
						// own trim.
						pUvTrim = (IwBSplineCurve)curveCopy;
					}
					else
					{
						//We need to go ask for it:
						pSortedEdgeUse.CreateUVTrimCurve(out _, out pUvTrim);
					}
					if (pUvTrim == null)
						IwAssert.Fails();
					apNativeUvCurves.Add(pUvTrim.GetNURBS(false));

					// Also save off the surface associated with this face. Note, we could have more than one surface
					// on the face, but that's not relevant here since we're not trying to double fillet the edges on the combined
					// areas of the face.
					IwFace pFace = pSortedEdgeUse.Face;
					IwAssert.NotNull(pFace);
					pSurfaces.Add(pFace.Surface);
				}
			}

			// Due to a bug/quirk with "IwBSplineSurface::CreateCornerBlend" if one of the edges in
			// the corner blend is tangent to face, then the "rSsiCurves" from a prior corner blend (which is copies/permutatiopn) is incorrect.
			// So lets create an artificial sorted rSsiCurves that is correct.
			apWorldCurves.Insert(0, apWorldCurves[apWorldCurves.Count - 1]);
			// All four lists are rotated by one, with the last entry moved to the front, so they
			// stay index-aligned with the order CreateCornerBlend expects.
			ArrayListUtils.RemoveLast(apWorldCurves);
			pOrients.Insert(0, pOrients[pOrients.Count - 1]);
			ArrayListUtils.RemoveLast(pOrients);
			apNativeUvCurves.Insert(0, apNativeUvCurves[apNativeUvCurves.Count - 1]);
			ArrayListUtils.RemoveLast(apNativeUvCurves);
			pSurfaces.Insert(0, pSurfaces[pSurfaces.Count - 1]);
			ArrayListUtils.RemoveLast(pSurfaces);

			IwBSplineSurface.CreateCornerBlend(apWorldCurves, pOrients, apNativeUvCurves, pSurfaces, dApproximationTol,
												dTangencyTolRadians, rBlendSurfaces);

		}

		static double my_measure_max_sync_dist(int lNumSamples, IwCurve pCurve1, IwCurve pCurve2)
		{
			double dMaxDistSquared = 0;
			IwExtent1d vC1 = pCurve1.NaturalInterval;
			IwExtent1d vC2 = pCurve2.NaturalInterval;

			double dMaxMaxDist2 = 0.0;
			for (int sample = 0; sample <= lNumSamples; ++sample)
			{
				// Both curves are sampled at the same normalized parameters. For example,
				// lNumSamples 2 gives s = 0, 0.5 and 1, which is 3 samples.
				double s = sample * 1.0 / (lNumSamples * 1.0);
				if (sample == lNumSamples)
					s = 1.0;

				pCurve1.EvaluatePoint(vC1.Evaluate(s), out IwVector3d vPnt1);
				pCurve2.EvaluatePoint(vC2.Evaluate(s), out IwVector3d vPnt2);

				double dDistSquared = vPnt1.DistanceBetweenSquared(vPnt2);
				if (dDistSquared > dMaxDistSquared)
					dMaxDistSquared = dDistSquared;

				// The running maximum so far is summed, not each sample's distance.
				dMaxMaxDist2 += IwMath.Sqrt(dMaxDistSquared);
			}

			// The result is the largest distance plus the mean of the running maximum over
			// lNumSamples + 1 samples. Samples of 1, 3 and 2 give 3 + (1+3+3)/3 = 5.33.
			return IwMath.Sqrt(dMaxDistSquared) + dMaxMaxDist2 / (lNumSamples + 1);
		}

		/////////////////////////////////////////////////////////////////////////////////////////////////////
		//Returns true if laminar edges connected to this vertex are smooth, false otherwise.If the vertex has
		//three or more laminar edges, false is returned.The brep does not need to be closed.
		////////////////////////////////////////////////////////////////////////////////////////////////////
		public bool HasTangentLaminaVertex(IwVertex vertex)
		{
			List<IwVertexuse> pVertexuses = new List<IwVertexuse>();
			vertex.GetVertexuses(pVertexuses);

			int laminarEdgeCount = 0;
			_ = IwVector3d.Zero;
			IwVector3d other = IwVector3d.Zero;

			foreach (var vertexuse in pVertexuses)
			{
				IwEdgeuse pEdgeuse = vertexuse.Edgeuse;
				if (pEdgeuse.Edge.IsLamina())
				{
					++laminarEdgeCount;

					IwExtent1d vEdgeInterval = pEdgeuse.Edge.Interval;
					// The tangent is taken at the end of the edge that lies at this vertex, which
					// is its max when the edgeuse is reversed.
					double edgeUuseParameter = vEdgeInterval.Min;
					if (pEdgeuse.Orientation == IwOrientationType.OppositeOrientation)
					{
						edgeUuseParameter = vEdgeInterval.Max;
					}
					//point and tangent of the laminar edge at the vertex positions
					pEdgeuse.EvaluateBinormal(edgeUuseParameter, true,
						out _, out IwVector3d tangent, out _, out _);
					if (laminarEdgeCount == 1)
					{
						other = tangent;
					}
					else
					{
						if (laminarEdgeCount == 2) //if interection of laminas is tangent
						{
							// Two lamina tangents count as smooth within 1 degree. Fewer than two
							// lamina edges return true.
							if (other.AngleBetweenInDegrees(tangent) > 1)
							{
								return false;
							}
						}
						else
						{
							return false;
						}
					}
				}
			}

			return true;
		}

		//////////////////////////////////////////////////////////////////////////////////////////////////////////
		//This function returns true if the laminar edge has tangent laminar edges at both of its vertices,
		//false otherwise.	The brep does not need to be closed.
		/////////////////////////////////////////////////////////////////////////////////////////////////////////
		public bool HasTangentLaminaEnds(IwEdgeuse laminaEdgeuse)
		{
			IwVertex vertex = laminaEdgeuse.Vertexuse.Vertex;
			// The other end vertex is reached through the CCW edgeuse's vertexuse.
			IwVertex otherVertex = laminaEdgeuse.CCWEdgeuse.Vertexuse.Vertex;

			if (!HasTangentLaminaVertex(vertex))
				return false;
			if (!HasTangentLaminaVertex(otherVertex))
				return false;
			return true;
		}
	}
}
