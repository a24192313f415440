using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using Teltazo.SolidsSharp.BrepOperations;

namespace Teltazo.SolidsSharp.Brep
{

	public partial class IwBrep : IwAObject
	{

		//     **********************************************************
		//                       MakeVertexLoop
		//     **********************************************************
		public void MakeVertexLoop(IwFace pFace, IwVector3d cr3DPointInFace,
			out IwLoop rpNewLoop, out IwVertex rpNewVertex)
		{
			// A vertex loop has no edges. Its loopuses hold a single vertexuse each, so no surface
			// or curve is attached.
			IwAssert.IsTrue(pFace != null);

			using (IwAObject.EditScoper scope = new IwAObject.EditScoper(pFace, false))
			{
				// vertex loop bounds nothing and is not on a surface
				//

				IwLoop pNewLoop = new IwLoop();
				IwAssert.NotNull(pNewLoop);

				// handle FORWARD FACEUSE side
				//
				IwLoopuse pLPlusU = new IwLoopuse();
				IwAssert.NotNull(pLPlusU);

				// handle REVERSE OWNING_FACEUSE side
				//
				IwLoopuse pLMinusU = new IwLoopuse();
				IwAssert.NotNull(pLMinusU);

				IwVertex pNewVertex = new IwVertex();
				IwAssert.NotNull(pNewVertex);

				// The vertex's don't know about the faces, create the relations
				//
				IwVertexuse pLeftVU = new IwVertexuse();
				IwAssert.NotNull(pLeftVU);

				IwVertexuse pRightVU = new IwVertexuse();
				IwAssert.NotNull(pRightVU);

				// Both vertexuses are added to the vertex before they are linked to the loopuses.
				// This gives the single vertex one use on each side of the face.
				pNewVertex.VertexuseList.PostInsert(pLeftVU);
				pNewVertex.VertexuseList.PostInsert(pRightVU);

				pNewVertex.Point = cr3DPointInFace;

				// the faceuse is always the primary for all of the loopuses
				//

				IwFaceuse pFaceU = pFace.UpwardFaceuse; // 'primary'
				IwAssert.NotNull(pFaceU);

				IwFaceuse pFaceu = pFaceU.OtherFaceuse; // 'mate'
				IwAssert.NotNull(pFaceu);

				// The loop references only the loopuse on the forward side. The reverse side is
				// reached through the mate link.
				pNewLoop.m_pLU = pLPlusU;

				// set loop attributes
				//
				pLPlusU.m_eLoopOrientation = IwOrientationType.OppositeOrientation;
				pLMinusU.m_eLoopOrientation = IwOrientationType.OppositeOrientation;

				pLPlusU.m_pL = pNewLoop;
				pLMinusU.m_pL = pNewLoop;

				// create and connect the MATE relations
				//
				pLPlusU.m_pLUMate = pLMinusU;
				pLMinusU.m_pLUMate = pLPlusU;

				// the loopuse lists need to re-evaluate as
				// they now contain vertexuses
				//
				pFaceU.LoopuseList.PostInsert(pLPlusU);
				pFaceu.LoopuseList.PostInsert(pLMinusU);

				// The loop and vertex need to know who the other one is
				//
				pLPlusU.m_pEUorVU = pLeftVU;
				pLPlusU.m_tLoopuseType = IwTopologyType.IwVertexuse;
				pLPlusU.m_eLoopOrientation = IwOrientationType.OppositeOrientation;

				pLeftVU.m_pSorLUorEU = pLPlusU;
				pLeftVU.m_tVertexuseType = IwTopologyType.IwLoopuse;

				// write the right loopuse
				//
				pLMinusU.m_pEUorVU = pRightVU;
				pLMinusU.m_tLoopuseType = IwTopologyType.IwVertexuse;
				pLMinusU.m_eLoopOrientation = IwOrientationType.OppositeOrientation;

				pRightVU.m_pSorLUorEU = pLMinusU;
				pRightVU.m_tVertexuseType = IwTopologyType.IwLoopuse;

				AddToVertexListHead(pNewVertex);

				// inherit face's tolerance
				pNewVertex.Tolerance = pFace.Tolerance;

				///  notify that a new object has been created
				OnAddObject(pNewVertex);

				///  notify that a new object has been created
				OnAddObject(pNewLoop);

				rpNewLoop = pNewLoop;
				rpNewVertex = pNewVertex;
			}
		}

		//    ************************************************************
		//     MakeWireEdge
		//    ************************************************************
		public void MakeWireEdge(IwRegion pRegion, IwVertex pStartVertex, IwVertex pEndVertex,
			IwCurve pCurve, IwExtent1d crInterval,
			IwOrientationType eOrientation, out IwEdge rpNewEdge)
		{
			IwAssert.IsTrue(pRegion != null);
			IwAssert.IsTrue(pStartVertex != null && pEndVertex != null);
			IwAssert.IsTrue(pCurve != null);

			IwEdge pNewEdge;
			// The tolerance is reset to the brep value after topology creation so the edge is
			// never below the global tolerance.
			MakeEdgeTopology(pRegion, pStartVertex, pEndVertex, out pNewEdge);

			// for a topologically correct model the actual edge interval on the
			// curve must match exactly the tolerance on the edge and its vertex.
			// by default when the edge was created it took the tolerance from
			// the owning region (brep shell).  the tolerance of an edge should
			// never be smaller then the global region tolerance.
			//

			pNewEdge.Tolerance = this.Tolerance;

			pNewEdge.Interval = crInterval;
			pNewEdge.SetOrientation(eOrientation);

			//  attach the curve to the edge
			//
			pNewEdge.Curve = pCurve;

			// attach the edge to the curve
			//
			IwEdge pEdge = pCurve.OwningEdge;

			if (pEdge != null)
			{
				///     if the underlying curve already has a peg add more confusion by
				///     joining this edge to the peg edge.  this is done by either creating
				///     or adding to a composite edge.

				IwCEdge pCEdge;

				// A curve already owned by a composite edge gets this edge added to it. A plain
				// owning edge is paired with the new edge in a new composite edge.
				if ((pCEdge = pEdge as IwCEdge) != null)
				{
					pCEdge.AddEdge(pNewEdge);
				}
				else if (pEdge is IwEdge tempEdge)
				{
					// Joining into a composite edge is only allowed inside the same brep.
					if (tempEdge.Brep != this)
					{
						IwAssert.Fails();
					}
					if (tempEdge != pNewEdge)
					{
						IwCEdge pNewCEdge = new IwCEdge(tempEdge, pNewEdge);
						AddToCEdgeListHead(pNewCEdge);
					}
				}
				else
				{
					IwAssert.Fails();
				}
			}
			else
			{
				pCurve.OwningEdge = pNewEdge;
			}

			rpNewEdge = pNewEdge;

			IwVector3d crStartCurvePoint = default(IwVector3d);
			IwVector3d crEndCurvePoint = default(IwVector3d);

			pCurve.EvaluatePoint(crInterval.Min, out crStartCurvePoint);

			double dEpsilon = Tolerance;
			// Squaring the quarter tolerance lets the check compare squared distances without a
			// square root. With a tolerance of 0.01 the bound is 0.0025 squared, 6.25e-6, so a
			// curve end more than 0.0025 from its vertex makes that vertex recompute its
			// tolerance.
			dEpsilon = (dEpsilon / 4.0) * (dEpsilon / 4.0);

			if (crStartCurvePoint.DistanceBetweenSquared(pStartVertex.Point) > dEpsilon)
			{
				pStartVertex.UpdateTolerance();
			}

			pCurve.EvaluatePoint(crInterval.Max, out crEndCurvePoint);

			if (crEndCurvePoint.DistanceBetweenSquared(pEndVertex.Point) > dEpsilon)
			{
				pEndVertex.UpdateTolerance();
			}

			OnAddObject(pNewEdge);
		}

		//    ************************************************************
		//     MakeWireEdgeVertex
		//    ************************************************************
		public void MakeWireEdgeVertex(IwRegion pRegion, IwVertex pStartVertex,
			IwCurve pCurve, IwExtent1d crInterval,
			IwOrientationType eCurveOrientation,
			IwVector3d crEndPoint,
			out IwEdge rpNewEdge, out IwVertex rpNewVertex)
		{
			IwAssert.IsTrue(pRegion != null);
			IwAssert.IsTrue(pStartVertex != null);
			IwAssert.IsTrue(pCurve != null);

			IwEdge pNewEdge;
			IwVertex pNewVertex;
			MakeEdgeVertexTopology(pRegion, pStartVertex, out pNewEdge, out pNewVertex);

			// update the end vertex's point
			//
			pNewVertex.Point = crEndPoint;

			// for a topologically correct model the actual edge interval on the
			// curve must match exactly the tolerance on the edge and its vertex.
			// by default when the edge was created it took the tolerance from
			// the owning region (brep shell).  the tolerance of an edge should
			// never be smaller then the global region tolerance.
			//
			pNewEdge.Tolerance = Tolerance;
			pNewVertex.Tolerance = Tolerance;

			pNewEdge.Interval = crInterval;
			pNewEdge.SetOrientation(eCurveOrientation);

			// attach the edge to the curve
			//
			IwEdge pEdge = pCurve.OwningEdge;

			// The owning edge is read before the new edge takes the curve, so the old owner is
			// still known.
			pNewEdge.Curve = pCurve;

			if (pEdge != null)
			{
				///     if the underlying curve already has a peg add more confusion by
				///     joining this edge to the peg edge.  this is done by either creating
				///     or adding to a composite edge.

				IwCEdge pCEdge;

				if ((pCEdge = pEdge as IwCEdge) != null)
				{
					pCEdge.AddEdge(pNewEdge);
				}
				else if (pEdge is IwEdge tempEdge)
				{
					if (tempEdge.Brep != this)
					{
						IwAssert.Fails();
					}
					if (tempEdge != pNewEdge)
					{
						IwCEdge pNewCEdge = new IwCEdge(tempEdge, pNewEdge);
						AddToCEdgeListHead(pNewCEdge);
					}
				}
				else
				{
					IwAssert.Fails();
				}
			}
			else
			{
				pCurve.OwningEdge = pNewEdge;
			}

			//  update the new edge's starting vertex tolerance to conservatively include the newly added edge.
			//
			pStartVertex.UpdateTolerance();

			//  update the new edge's ending vertex tolerance to conservatively include the newly added edge.
			//
			pNewVertex.UpdateTolerance();

			OnAddObject(pNewVertex);
			OnAddObject(pNewEdge);

			rpNewEdge = pNewEdge;
			rpNewVertex = pNewVertex;
		}

		//    ************************************************************
		//     MateLaminaEdgeToSurface
		//    ************************************************************
		public void MateLaminaEdgeToSurface(IwEdge pLaminaEdgeToModify,
			IwSurface crMatingSurface, double dSurfaceExtensionFactor,
			double dUVCurveExtensionFactor)
		{
			if (pLaminaEdgeToModify.IsLamina() == false)
			{
				IwAssert.Fails();
			}

			// The lamina edge has a single face, reached through its primary edgeuse.
			IwEdgeuse pEdgeuse = pLaminaEdgeToModify.PrimaryEdgeuse;

			//
			// Adjust mating surface.
			//
			IwVector3d crPoint = default(IwVector3d);

			IwFace pFace = pEdgeuse.Face;
			IwAssert.NotNull(pFace);

			using (IwAObject.EditScoper scope = new IwAObject.EditScoper(pFace, false))
			{
				IwSurface pMateSurface = pFace.Surface;

				IwEdgeuse pCCWEdgeuse = pEdgeuse.CCWEdgeuse;
				IwEdge pIwPCCWEdge = pCCWEdgeuse.Edge;
				// Each neighbouring edge must be lamina or a seam of the face surface. Other cases
				// are not supported.
				if ((pIwPCCWEdge.IsLamina() == false) &&
					(pIwPCCWEdge.IsSeam(pMateSurface, false) == false))
				{
					IwAssert.Fails(); //  not yet supported situations.
				}
				IwEdgeuse pCWEdgeuse = pEdgeuse.CWEdgeuse;
				IwEdge pCWEdge = pCWEdgeuse.Edge;
				if ((pCWEdge.IsLamina() == false) &&
					(pCWEdge.IsSeam(pMateSurface, false) == false))
				{
					IwAssert.Fails(); //  not yet supported situations.
				}

				IwSurface pSurfaceToCopy;
				// A copy of the mating surface is used, so that extending a plane's domain never
				// changes the caller's surface.
				crMatingSurface.Copy(out pSurfaceToCopy);

				if (pSurfaceToCopy is IwPlane pPlane)
				{
					IwExtent2d crPlaneDomain = pPlane.STEPUVDomain;
					IwExtent2d crNewDomain = crPlaneDomain.GetRelativeExpanded(dSurfaceExtensionFactor);
					pPlane.AdjustSTEPUVDomain(crNewDomain);
				}

				IwCurve pIwPCurveOld = pLaminaEdgeToModify.Curve;
				IwExtent1d crLaminaEdgeInterval = pLaminaEdgeToModify.Interval;

				//  Determine tolerance from 21 evaluations on this edge's 3d curve.
				using (var solutionListScope = Obtevia.ObjectPool.CheckoutList<IwSolution>(4, out var relevantGlobalSolutions, null))
				{
					double dGapTolerance, dMaxGapTolerance = 0.0;
					for (int i = 0; i <= 20; ++i)
					{
						// The sample parameter runs 0, 0.05, ... 1.0 in normalised edge interval
						// terms, so both edge ends are included among the 21 samples.
						double dParam = (double)i / 20.0;
						IwVector3d crPointOn3DEdge = default(IwVector3d);

						pIwPCurveOld.EvaluatePoint(crLaminaEdgeInterval.Evaluate(dParam), out crPointOn3DEdge);
						pSurfaceToCopy.GlobalPointSolve(pSurfaceToCopy.NaturalUVDomain, IwSolverOperationType.Minimize, crPointOn3DEdge, 1.0e-5, null, IwSolutionRequestedType.All, relevantGlobalSolutions);

						// Only the first solution of the minimising point solve is read, and it is
						// taken as the gap between the edge point and the mating surface copy. The
						// largest gap over the 21 samples sets both the early exit and the spline
						// extension distance.
						dGapTolerance = relevantGlobalSolutions[0].m_vStart.m_dSolutionValue; //  Solution value of the first solution.
						if (dGapTolerance > dMaxGapTolerance)
						{
							dMaxGapTolerance = dGapTolerance;
						}
					}
					// When every sample lies within 1e-10 of the mating surface, nothing has been
					// unlinked or replaced yet, so returning here leaves the model as it was.
					if (dMaxGapTolerance < 1.0e-10) //  Nothing to do for an edge that's within tolerance of the surface
					{
						return;
					}

					IwExtent2d crOldDomain;
					IwSurface pNewMateSurface = null;
					IwBSplineSurface pNewSurface = pMateSurface.GetSplineRepresentation();
					IwExtent2d crNewDomain2 = default(IwExtent2d);

					if (pNewSurface != null)
					{
						//  Perform Extension on a Spline Surface, extend further then estimate b/c the actual line instersection time is large enough to mess up the regeneration.
						IwBSplineSurface pNewBSplineSurface = pNewSurface.CreateExtendedSurface(dMaxGapTolerance * dSurfaceExtensionFactor, IwContinuityType.GeometricContinuity1Ruled);
						IwAssert.NotNull(pNewBSplineSurface);
						crNewDomain2 = pNewBSplineSurface.NaturalUVDomain;
						pNewMateSurface = pNewBSplineSurface;
					}
					else if (pMateSurface is IwOffsetSurface pOffset3)
					{//  Surface is Offsetted, curves will not always 100% intersect.
						pOffset3.Copy(out IwSurface pOffsetCopy);
						IwAssert.NotNull(pOffsetCopy);
						IwOffsetSurface pCopyOffset = pOffsetCopy as IwOffsetSurface;
						pCopyOffset.SetAllowExtension(true);

						crOldDomain = pCopyOffset.NaturalUVDomain;
						// An offset surface copy is allowed to extend, and its domain is grown by
						// its own relative size, since no spline form was returned for it.
						crNewDomain2 = crOldDomain.GetRelativeExpanded(1.0);
						pNewMateSurface = pCopyOffset;
					}
					else
					{
						IwAssert.Fails();  //  Else case.
					}

					// Phase 1.
					// The uv trim curves of the neighbouring edges are extended
					// and intersected with the intersection curves of the
					// extended mate surface and the mating surface.
					IwCurve pCurveToSolve;

					pCurveToSolve = pCCWEdgeuse.UVTrimCurve;
					if (pCurveToSolve == null) //  If not established, create uvtrim curves.
					{
						pCCWEdgeuse.CreateUVTrimCurve(out _, out pCurveToSolve);
					}
					else
					{
						// The existing trim curve is copied so that extending and trimming below
						// work on a private curve, not the one still held by the neighbouring
						// edgeuse.
						pCurveToSolve.Copy(out pCurveToSolve);
					}

					IwCurve pCurveToSolve2 = pCWEdgeuse.UVTrimCurve;
					if (pCurveToSolve2 == null) //  If not established, create uvtrim curves.
					{
						pCWEdgeuse.CreateUVTrimCurve(out _, out pCurveToSolve2);
					}
					else
					{
						pCurveToSolve2.Copy(out pCurveToSolve2);
					}

					//
					//  Extend Curve, Estimate extension for intersection.
					//

					//  Extend by a multiple of the domain length.
					double dRatioToExtend = 10.0;
					IwExtent1d originalInterval = pCurveToSolve.NaturalInterval;
					// The extension target sits ten interval lengths beyond the end that meets the
					// lamina edge. For an interval [0, 1] on a same-oriented edgeuse the curve is
					// pushed back to -10. On an opposite-oriented one it is pushed out to 11.
					double dDesiredParamOffset = originalInterval.Min - dRatioToExtend * originalInterval.Length;
					if (pCCWEdgeuse.Orientation == IwOrientationType.OppositeOrientation)
					{
						dDesiredParamOffset = originalInterval.Max + dRatioToExtend * originalInterval.Length;
					}
					IwCurve pCurveExtended = pCurveToSolve.CreateExtendedCurve(dDesiredParamOffset, IwContinuityType.GeometricContinuity1, false);

					if (pCurveExtended is IwBSplineCurve pPCurveBSpline)
					{
						pPCurveBSpline.RemoveExtraKnots(1.0e-7);
					}

					/////////////////////////
					//
					//	extend second curve.
					//
					/////////////////////////
					IwExtent1d originalInterval2 = pCurveToSolve2.NaturalInterval;
					// The clockwise neighbour is extended from the opposite end to the
					// counter-clockwise one, because the lamina edge meets it at its other end.
					dDesiredParamOffset = originalInterval2.Max + dRatioToExtend * originalInterval2.Length;
					if (pCWEdgeuse.Orientation == IwOrientationType.OppositeOrientation)
					{
						dDesiredParamOffset = originalInterval2.Min - dRatioToExtend * originalInterval2.Length;
					}
					IwCurve pCurveExtended2 = pCurveToSolve2.CreateExtendedCurve(dDesiredParamOffset, IwContinuityType.GeometricContinuity1, false);
					if (pCurveExtended2 is IwBSplineCurve pPCurveBSpline2)
					{
						pPCurveBSpline2.RemoveExtraKnots(1.0e-7);
					}

					///////////////
					//  Solve.
					//

					//   Solve for Intersection,  go '10' degrees along the surface tangent.
					//

					//    Solve Surface-Surface Intersection

					double dSolveIntersectionToleranceExtension = 10.0 / 180.0 * Math.PI;
					List<IwCurve> pSurfSolveCurves = new List<IwCurve>();
					List<IwCurve> p3dSolveIntersectCurves = new List<IwCurve>();

					Span<bool> boolSolveUVBoundsOnSegments2 = stackalloc bool[2];
					boolSolveUVBoundsOnSegments2[0] = true; //  Bounded intersection.
					boolSolveUVBoundsOnSegments2[1] = true;
					// Intersections run at a quarter of the brep tolerance, which is the same
					// fraction used for the vertex distance checks above.
					double dIntersectionTolerance = Tolerance / 4.0;
					pNewMateSurface.GlobalSurfaceIntersect(crNewDomain2, pSurfaceToCopy, pSurfaceToCopy.NaturalUVDomain,
						boolSolveUVBoundsOnSegments2, dIntersectionTolerance, dSolveIntersectionToleranceExtension, pSurfSolveCurves, p3dSolveIntersectCurves, null, null, null); //  Intersect Extended Surface against the mating surface.

					//  Decent chance of self intersections on general surface.
					IwSolution crStartSolveInt = default(IwSolution);
					IwSolution crEndSolveInt = default(IwSolution);

					IwCurve currentClosestCurve = null;
					IwBSplineCurve closestChosenCurveCopy = null;

					for (int i = 0; i < p3dSolveIntersectCurves.Count; ++i)
					{
						IwCurve p3dSolveIntersectCurve = p3dSolveIntersectCurves[i];
						pCurveExtended.GlobalCurveIntersect(pCurveExtended.NaturalInterval, p3dSolveIntersectCurve, p3dSolveIntersectCurve.NaturalInterval, dIntersectionTolerance, relevantGlobalSolutions);//  Can use original uv curve.
						if (relevantGlobalSolutions.Count > 0)//  MinU->MaxU
						{
							if (pCCWEdgeuse.Orientation == IwOrientationType.SameOrientation)
							{
								// Solutions are ordered along the extended curve. A same-oriented
								// edgeuse takes the first hit and an opposite one takes the last,
								// so the hit nearest the lamina end of the neighbour is used.
								crStartSolveInt = relevantGlobalSolutions[0];
							}
							else
							{
								crStartSolveInt = relevantGlobalSolutions[relevantGlobalSolutions.Count - 1];//  Descending curve, break solves at back
							}

							pCurveExtended2.GlobalCurveIntersect(pCurveExtended2.NaturalInterval, p3dSolveIntersectCurve, p3dSolveIntersectCurve.NaturalInterval, dIntersectionTolerance, relevantGlobalSolutions);//  Can use original uv curve.
							if (relevantGlobalSolutions.Count > 0)//  MinU->MaxU
							{
								// The clockwise side uses the reverse rule from the
								// counter-clockwise side, since its extension grows from the other
								// curve end.
								if (pCWEdgeuse.Orientation == IwOrientationType.OppositeOrientation)
								{
									crEndSolveInt = relevantGlobalSolutions[0];
								}
								else
								{
									crEndSolveInt = relevantGlobalSolutions[relevantGlobalSolutions.Count - 1];//  Parallel curve,
								}

								// Only the first intersection curve hit by both extended
								// neighbours is chosen. Taking it out of both lists keeps the uv
								// and 3d lists at matching indices.
								currentClosestCurve = pSurfSolveCurves[i];
								pSurfSolveCurves.RemoveAt(i);
								closestChosenCurveCopy = (IwBSplineCurve)p3dSolveIntersectCurve;
								IwAssert.NotNull(closestChosenCurveCopy);

								p3dSolveIntersectCurves.RemoveAt(i);
								break;
							}
						}
					}

					// If no intersection curve meets both neighbours, the lamina edge cannot be
					// mated, and this is treated as a failure.
					if (currentClosestCurve == null)
					{
						IwVertex pIwVFrom = pEdgeuse.Edge.StartVertex;
						IwVector3d crPoint1 = pIwVFrom.Point;
						IwVector3d crPoint2 = pEdgeuse.Edge.GetOtherVertex(pIwVFrom).Point;

						IwAssert.Fails();
					}

					//  Order the parameters the same as the curve domain.
					double dLoopUVParam = crStartSolveInt.m_vStart[0];
					IwExtent1d crIntersectInterval = pCurveExtended.NaturalInterval;
					if (pCCWEdgeuse.Orientation == IwOrientationType.SameOrientation)// MinU->MaxU
					{
						crIntersectInterval = new IwExtent1d(dLoopUVParam, crIntersectInterval.Max, false); //  Previous Edge is Positive Extension
					}
					else                                                     // MaxU->MinU
					{
						crIntersectInterval = new IwExtent1d(crIntersectInterval.Min, dLoopUVParam, false);  //  Previous Edge is Negative Extension.
					}

					// A failed trim returns before any topology is changed, so the model stays
					// consistent.
					try
					{
						pCurveExtended.Trim(ref crIntersectInterval);
					}
					catch
					{
						return;
					}

					double dLoopUVParam2 = crEndSolveInt.m_vStart[0];
					IwExtent1d crIntersectInterval2 = pCurveExtended2.NaturalInterval;

					if (pCWEdgeuse.Orientation == IwOrientationType.SameOrientation)// MinU->MaxU
					{
						crIntersectInterval2 = new IwExtent1d(crIntersectInterval2.Min, dLoopUVParam2, false); //  Next Edge is Positive Extension
					}
					else                                                     // MaxU->MinU
					{
						crIntersectInterval2 = new IwExtent1d(dLoopUVParam2, crIntersectInterval2.Max, false);  //  Next Edge is Negative Extension
					}

					// As above, a failure at this point still comes before any pointer changes.
					try
					{
						pCurveExtended2.Trim(ref crIntersectInterval2);
					}
					catch
					{
						return;
					}

					//
					//  Adjust Surface Curve!

					IwExtent1d surfaceCurveInterval = new IwExtent1d(crStartSolveInt.m_vStart[1], crEndSolveInt.m_vStart[1], true);
					IwOrientationType eMatePrevOrientation = IwOrientationType.SameOrientation;

					// A rising parameter from the start hit to the end hit means the new curve
					// runs against the edge's primary direction, so the edge is marked opposite.
					if (crStartSolveInt.m_vStart[1] < crEndSolveInt.m_vStart[1])
					{
						eMatePrevOrientation = IwOrientationType.OppositeOrientation;
					}

					currentClosestCurve.Trim(ref surfaceCurveInterval);
					closestChosenCurveCopy.Trim(ref surfaceCurveInterval);

					//  Adjust surface if bbox outside of domain.
					{
						IwExtent3dBuilder builder = new IwExtent3dBuilder();
						builder.AddExtent(pCurveExtended2.CalculateBoundingBox(crIntersectInterval2, false));
						builder.AddExtent(pCurveExtended.CalculateBoundingBox(crIntersectInterval, false));
						builder.AddExtent(closestChosenCurveCopy.CalculateBoundingBox(surfaceCurveInterval, false));

						// Three extents were added just above, so the builder always yields a
						// value here.
						IwExtent3d finalBBoxCurves = builder.ToExtent(0.0).Value; //  Exists given the builders added to it.

						IwExtent2d currentSurfDomain = pMateSurface.NaturalUVDomain;
						IwExtent2d finalDomainEvals = new IwExtent2d(finalBBoxCurves);
						// The boxes of the uv curves are read as a uv extent. If they leave the
						// surface domain, the extended surface replaces the face surface so the
						// pcurves are not evaluated past the surface domain.
						if (finalDomainEvals.IsContainedBy(currentSurfDomain, 1.0e-10) == false)
						{//  Bbox is bigger then the surface domain, adjust the surface as not to extrapolate the pcurves.
							finalDomainEvals = finalDomainEvals.Union(currentSurfDomain);
							pNewMateSurface.TrimWithDomain(finalDomainEvals);
							ReplaceSurface(pFace, pNewMateSurface, false, null, false, true, true);
						}
						else if (finalDomainEvals.IsContainedBy(pFace.UVDomain, 1.0e-10) == false)
						{//  Face domain does not hold the curves, use the surface domain.
							pFace.UVDomain = currentSurfDomain;
						}
					}

					//
					// start ripping out and changing pointers
					//

					// the edge needs to be unlinked from its curve or composite edge.
					//
					if (ReferenceEquals(pIwPCurveOld.OwningEdge, pLaminaEdgeToModify))
					{
						pIwPCurveOld.Unlink();
					}
					else
					{

						IwCEdge pCEdge = pIwPCurveOld.OwningEdge as IwCEdge;
						IwAssert.NotNull(pCEdge);
						pCEdge.RemoveEdge(pLaminaEdgeToModify);

					}

					pLaminaEdgeToModify.Curve = currentClosestCurve;
					// The edge and curve both point at each other, the same two-way link that
					// MakeWireEdge sets up.
					currentClosestCurve.OwningEdge = pLaminaEdgeToModify;

					pLaminaEdgeToModify.Interval = surfaceCurveInterval;

					IwEdgeuse pIwFEdgeUse = pLaminaEdgeToModify.PrimaryEdgeuse;

					pIwFEdgeUse.SetUVTrimCurve(closestChosenCurveCopy, pLaminaEdgeToModify.Tolerance);

					pLaminaEdgeToModify.SetOrientation(eMatePrevOrientation);

					//
					// 'pull' the endpoint vertices to correct location
					//

					IwVertex pVertexModify = pIwFEdgeUse.Vertexuse.Vertex;

					// The vertices are moved only after the new trim curve and orientation are
					// set, so normalised parameters 0 and 1 give the new ends of the primary
					// edgeuse and its mate.
					pIwFEdgeUse.NormalizedEvaluate(0.0, false, out crPoint);

					pVertexModify.Point = crPoint;

					pVertexModify = pIwFEdgeUse.Mate.Vertexuse.Vertex;

					pIwFEdgeUse.NormalizedEvaluate(1.0, false, out crPoint);

					pVertexModify.Point = crPoint;

					// Phase 2!
					//   update the neighbouring edges.
					//

					if (originalInterval.ContainsValue(crIntersectInterval.Min, 1.0e-10) &&
						originalInterval.ContainsValue(crIntersectInterval.Max, 1.0e-10))
					{
						///     if the parameters of the uv curve lie on the original
						///     curve then just set the edge interval.
						///
						pIwPCCWEdge.Interval = crIntersectInterval;
						IwCurve pIwPCurve = pCCWEdgeuse.UVTrimCurve;

						// peg if it does not already have a peg curve
						//
						if (pIwPCurve == null)
						{
							pCCWEdgeuse.CreateUVTrimCurve(out double dTrimTolerance, out pIwPCurve);
							pCCWEdgeuse.SetUVTrimCurve(pIwPCurve, dTrimTolerance);
						}

						pIwPCurve.Trim(ref crIntersectInterval);
					}
					else
					{
						///     extend the curve to lie on the new part of the surface.
						///
						pNewMateSurface.LiftCurve(pFace.UVDomain, pCurveExtended,
							pCurveExtended.NaturalInterval, pIwPCCWEdge.Tolerance / 4.0, out double dError,
							out IwCurve pLiftedCurve, true);

						if (ReferenceEquals(pIwPCCWEdge.Curve.OwningEdge, pIwPCCWEdge) == false)
						{

							IwCEdge pCEdge = pIwPCCWEdge.Curve.OwningEdge as IwCEdge;
							IwAssert.NotNull(pCEdge);
							pCEdge.RemoveEdge(pIwPCCWEdge);

						}

						pIwPCCWEdge.Curve = pLiftedCurve;
						pLiftedCurve.OwningEdge = pIwPCCWEdge;

						pIwPCCWEdge.Interval = pLiftedCurve.NaturalInterval;

						pCCWEdgeuse.SetUVTrimCurve(pCurveExtended, dError);
					}

					if (originalInterval2.ContainsValue(crIntersectInterval2.Min, 1.0e-10) &&
						originalInterval2.ContainsValue(crIntersectInterval2.Max, 1.0e-10))
					{
						pCWEdge.Interval = crIntersectInterval2;
						IwCurve pIwPCurve = pCWEdgeuse.UVTrimCurve;

						// peg if it does not already have a peg curve
						//
						if (pIwPCurve == null)
						{
							pCWEdgeuse.CreateUVTrimCurve(out double dTrimTolerance, out pIwPCurve);
							pCWEdgeuse.SetUVTrimCurve(pIwPCurve, dTrimTolerance);
						}

						pIwPCurve.Trim(ref crIntersectInterval2);
						// This return comes after the clockwise neighbour has been handled in the
						// same way as the counter-clockwise one, so the lifting path below is
						// skipped.
						return;
					}

					pNewMateSurface.LiftCurve(pFace.UVDomain, pCurveExtended2,
						pCurveExtended2.NaturalInterval, pCWEdge.Tolerance / 4.0, out double dError2,
						out IwCurve pLiftedCurve2, true);

					if (ReferenceEquals(pCWEdge.Curve.OwningEdge, pCWEdge) == false)
					{

						IwCEdge pCEdge = pCWEdge.Curve.OwningEdge as IwCEdge;
						IwAssert.NotNull(pCEdge);
						pCEdge.RemoveEdge(pCWEdge);

					}

					pCWEdge.Curve = pLiftedCurve2;
					pLiftedCurve2.OwningEdge = pCWEdge;

					pCWEdge.Interval = pLiftedCurve2.NaturalInterval;

					pCWEdgeuse.SetUVTrimCurve(pCurveExtended2, dError2);
				}
			}
		}

		//   *****************************************************************
		//    MergeCurvesOnSurface
		//   *****************************************************************
		public void MergeCurvesOnSurface(IwSurface crSurface,
			double d3DTolerance, List<IwCurve> cr3DCurves,
			List<IwCurve> cpOptUVCurves, List<IwFace> rNewFaces,
			List<IwEdge> rEdges, bool bUseProjection = false, bool bMergeSeamCurves = false, bool bSingleDirectionSeam = false)
		{

			if (EditingEnabled == false || MakeComposites == false)
			{
				IwAssert.Fails();
			}

			IwAssert.IsTrue(crSurface.OwningFace != null);

			rNewFaces.Clear();
			rEdges.Clear();

			List<IwFace> pNewFaceList = new List<IwFace>(16);

			///     copy of the surface
			IwSurface pSurfaceCopy;
			crSurface.Copy(out pSurfaceCopy);

			for (int i = 0; i < cr3DCurves.Count; ++i)
			{
				IwFace pFace = crSurface.OwningFace;
				IwAssert.IsTrue(pFace.Brep == this);

				IwCurve cr3DCurve = cr3DCurves[i];

				// Curves with an approximate length, from 10 samples, at or below the 3d tolerance
				// are skipped, so degenerate curves never split a face.
				if (cr3DCurve.ApproximateLength(cr3DCurve.NaturalInterval, 10) > d3DTolerance)
				{
					///     create iwcurveclass
					IwCurve pUVCurve = null;

					if (cpOptUVCurves != null)
					{
						pUVCurve = cpOptUVCurves[i];
					}

					IwCurveClass pCurveClass = new IwCurveClass(cr3DCurve, cr3DCurve.NaturalInterval, pUVCurve, d3DTolerance);
					pCurveClass.SetIsClosedSeamCurve(bMergeSeamCurves);

					bool bClassifyWireEdges = true;
					if (bSingleDirectionSeam == true)
					{
						bClassifyWireEdges = false;
					}

					///     classify
					pFace.CurveOnClassify(bClassifyWireEdges, pCurveClass, bUseProjection, pSurfaceCopy);

					//
					//  Squeeze partial coincident intervals.
					for (int j = 0; j < pCurveClass.Intervals.Count; j++)
					{
						IwIntervalPosition eIntervalPosition = IwIntervalPosition.Start;
						if (pCurveClass.AreCoincidentMaybe(pCurveClass, j, out eIntervalPosition) == true)
						{
							pCurveClass.SqueezeInterval(j, eIntervalPosition, false);
						}
					}

					double dArea;
					IwCurve pHighestPartialEncroachementCurve;
					pCurveClass.TestForPartialCoincidentEdges(pCurveClass, out dArea, out pHighestPartialEncroachementCurve);

					if (dArea < 0.0)
					{
						IwAssert.Fails();
					}

					// When a partially encroaching curve is reported, the merge is skipped and
					// only the edges that already match are returned.
					if (pHighestPartialEncroachementCurve == null)
					{
						///     merge
						pCurveClass.MergeIntervals(pNewFaceList, null, null);

						///     add ids to the running list
						rNewFaces.AddRange(pNewFaceList);

						///     add edge ids
						for (int j = 0; j < pCurveClass.Intervals.Count; j++)
						{
							IwCurveInterval pInterval = pCurveClass.Intervals[j];

							if (pInterval.MidPointClass.PointClass == IwPointClassType.Edge)
							{
								rEdges.Add((IwEdge)pInterval.MidPointClass.ObjectUsed);
							}
						}
					}
					else
					{
						for (int j = 0; j < pCurveClass.Intervals.Count; j++)
						{
							IwCurveInterval pInterval = pCurveClass.Intervals[j];

							if (pInterval.MidPointClass.PointClass == IwPointClassType.Edge)
							{
								rEdges.Add((IwEdge)pInterval.MidPointClass.ObjectUsed);
							}
						}
					}
				}
			}
		}

		//   *****************************************************************
		//    MergeSelfIntersectionCurves
		//   *****************************************************************
		public void MergeSelfIntersectionCurves(IwSurface crSurface,
			double d3DTolerance, List<IwCurve> cr3DCurves,
			List<IwBSplineCurve> crUVCurves1, List<IwBSplineCurve> crUVCurves2,
			List<IwEdge> rNewEdges)
		{

			List<IwFace> pNewFaceList = new List<IwFace>();
			List<IwFace> pFaceStorage = new List<IwFace>();

			IwFace pFace = crSurface.OwningFace;
			pFaceStorage.Add(pFace); //  Initial face to split.

			for (int i = 0; i < cr3DCurves.Count; ++i)
			{
				double relativeTolerance = d3DTolerance;

				IwCurve cr3DCurve = cr3DCurves[i];
				IwBSplineCurve pUVCurve = crUVCurves1[i];
				IwBSplineCurve pUVCurve2 = crUVCurves2[i];

				IwCurveClass pCurveClass = new IwCurveClass(pUVCurve, pUVCurve.NaturalInterval, pUVCurve, relativeTolerance);

				for (int j = 0; j < pFaceStorage.Count; j++)
				{
					IwFace pFace2 = pFaceStorage[j];
					// Every face split so far is classified again, because earlier curves may have
					// split the original face into the faces held in storage.
					pFace2.CurveOnClassify(true, pCurveClass);
				}

				// Classification ran in uv, and the 3d curve is swapped in before merging so the
				// new edges carry 3d geometry.
				pCurveClass.Curve = cr3DCurve;

				///     merge
				pCurveClass.MergeIntervals(pNewFaceList, null, null);

				///     add ids to the running list
				pFaceStorage.AddRange(pNewFaceList);

				///     add edge ids
				for (int j = 0; j < pCurveClass.Intervals.Count; j++)
				{
					IwCurveInterval pInterval = pCurveClass.Intervals[j];
					if (pInterval.MidPointClass.PointClass == IwPointClassType.Edge)
					{
						///     probe uvcurve2

						IwEdge pClassEdge = (IwEdge)pInterval.MidPointClass.ObjectUsed;
						IwExtent1d parameterBounds = pInterval.Interval;

						// The second uv curve is classified only over the parameter range of the
						// edge just found, to find the matching edge on the other sheet of the
						// self-intersection.
						IwCurveClass pCurveClass2 = new IwCurveClass(pUVCurve2, parameterBounds, pUVCurve2, relativeTolerance);

						///     update the IwFace
						for (int k = 0; k < pFaceStorage.Count; k++)
						{
							IwFace pFace2 = pFaceStorage[k];
							pFace2.CurveOnClassify(true, pCurveClass2);
						}

						// A second pass is made only when the second uv curve maps to a single
						// interval. Any other count is skipped, and no edge is recorded for it.
						if (pCurveClass2.Intervals.Count == 1)
						{
							///     change the underlying geometry to the 3d curve
							pCurveClass2.Curve = cr3DCurve;

							///     merge
							pCurveClass2.MergeIntervals(pNewFaceList, null, null);

							///     add ids to the running list
							pFaceStorage.AddRange(pNewFaceList);

							///     needs to match exactly one
							if (pCurveClass2.Intervals.Count != 1)
							{
								IwAssert.Fails();
							}

							IwCurveInterval pInterval2 = pCurveClass2.Intervals[0];
							//
							//  Temp Debugging
							if (pInterval2.MidPointClass.PointClass != IwPointClassType.Edge)
							{
								IwAssert.Message("Possible Problem");
								continue;
							}

							IwEdge pInter2Edge = (IwEdge)pInterval2.MidPointClass.ObjectUsed;

							///	make sure the vertices are the same, if not merge!
							///	merging for endpoints could occur at the beginning
							///	of this function as it is done elsewhere. but here
							///	i'll do it more judiciously as we know that they are
							///	coincident we we are sure that and merging of either
							///	is necessary.

							//  Other Shape Method.
							IwVertex pIwVFrom = pClassEdge.StartVertex;
							IwVertex pIwVTemp = pClassEdge.GetOtherVertex(pIwVFrom);
							IwVertex pIwVFrom2 = pInter2Edge.StartVertex;
							IwVertex pIwVTemp2 = pInter2Edge.GetOtherVertex(pIwVFrom2);

							if (pIwVFrom != pIwVFrom2)
							{
								GlueVertices(pIwVFrom, pIwVFrom2, null); //  Match the vertices.
							}

							// A closed edge, whose start and end vertex are the same, was fully
							// matched by the first glue, so its end vertex is not glued again.
							if (pIwVFrom != pIwVTemp && pIwVTemp != pIwVTemp2)
							{
								GlueVertices(pIwVTemp, pIwVTemp2, null); //  Match the vertices.
							}

							///	if the two edges are not the same then glue 'em
							if ((object)pClassEdge != (object)pInter2Edge)
							{
								// The vertices are glued before the edges, so the two edges share
								// their end vertices when they are joined.
								GlueEdgesGeneral(pClassEdge, IwOrientationType.SameOrientation, relativeTolerance, false, pInter2Edge);
							}

							rNewEdges.Add(pClassEdge);
						}
					}
				}
			}
		}

		//    ************************************************************
		//     SetIndexedArray
		//
		//     Used for both vertex and shells right now.
		//    ************************************************************
		private void SetIndexedArray(IwTopology pFrom, IwTopology pTo, List<IwTopology> rpTopos)
		{
			// UserIndex1 of the source topology is used as the slot index. Indices past the end of
			// the list are dropped, because the list is never grown here.
			int i = pFrom.UserIndex1;

			if (i >= rpTopos.Count)
			{
				IwAssert.Message("Possible Problem");

				//  Drop extraneous data.
				return;
			}

			rpTopos[i] = pTo;
		}
	}

}
