/*
 * Helpers nested in IwBrep for three jobs: merging edge geometry when the vertex between two edges
 * is removed, turning triangle output into a sewn IwPolyBrep, and deep-copying a B-rep's topology.
 * The merge helpers either build one new curve from two different edge curves or widen the
 * surviving edge's interval on a curve both edges share. The deep copy helpers rebuild each entity
 * and record it in forward and back maps, then look up earlier copies through forwardMapping.
 * Those lookups fix the order: regions, then vertices, edges, cedges, faces, cfaces, and finally
 * InsertFaceuses. A small builder creates the B-rep cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Performance;
using Teltazo.SolidsSharp.Polygon;
using Teltazo.SolidsSharp.Surface;
using Obtevia;
using static Obtevia.ManagedObjectPool;
using Obtevia.Utils;
using OblaVio;
using OblaVio.CurveAnalysis;
using OblaVio.MathUtilities;

namespace Teltazo.SolidsSharp.Brep
{
    public partial class IwBrep : IwAObject
    {
		private static partial class EdgeGeometryMerge
		{
			/// <summary>
			/// Joins the curves of two edges that meet at vertexToDelete into one curve, which
			/// replaces survivingEdge's curve. It tries a line join first, then an ellipse join,
			/// then a NURBS join. Returns false only when mergeOnlySameCurveTypes rejects a pair
			/// that is not both B-splines.
			/// </summary>
			private static Boolean MergeTwoDifferentCurves
			(
				IwVertex vertexToDelete, 
				IwEdge edgeToDelete, 
				IwEdge survivingEdge, 
				Boolean mergeOnlySameCurveTypes = false
			)
			{
				IwCurve pCurveToDelete = edgeToDelete.Curve;
				IwCurve pOtherCurve    = survivingEdge.Curve;

				// index1 is 0 when vertexToDelete is the surviving edge's start vertex and 1
				// otherwise, so any vertex other than the start is treated as the end; the NURBS
				// join uses it to choose the end to attach at.
				IwVertex vertex1 = survivingEdge.StartVertex;

				Int32 index1 = 0;

				if (vertex1 != vertexToDelete)
					index1 = 1;

				// index2 records in the same way which end of the deleted edge touches
				// vertexToDelete.
				IwVertex vertex2 = edgeToDelete.StartVertex;

				Int32 index2 = 0;

				if (vertex2 != vertexToDelete)
					index2 = 1;

				IwCurve pNewCurve = null;

				// A curve counts as a line if it is an exact line or a B-spline that IsApproxLine
				// accepts for all its control points; both tests use the deleted edge's tolerance.
				Boolean bEdgeToDeleteCurveIsLine = pCurveToDelete.IsLine() || 
					pCurveToDelete is IwBSplineCurve bSplineCurveToDelete &&
					bSplineCurveToDelete.IsApproxLine(bSplineCurveToDelete.NumberControlPoints, edgeToDelete.Tolerance, out IwVector3d _, out IwVector3d l2);
				Boolean bSurvEdgeCurveIsLine = pOtherCurve.IsLine() || 
					pOtherCurve is IwBSplineCurve bSplineOtherCurve &&
					bSplineOtherCurve.IsApproxLine(bSplineOtherCurve.NumberControlPoints, edgeToDelete.Tolerance, out IwVector3d l1, out IwVector3d _);

				if (bEdgeToDeleteCurveIsLine && bSurvEdgeCurveIsLine)
				{
					// Each edge is rebuilt as a straight segment between its evaluated interval
					// end points and reparameterized onto that edge's interval, so JoinWith gets
					// matching parameters; the pooled segments are released when the method
					// returns.
					using var createdLine0 = IwLine.PooledCreateLineSegment(3, pCurveToDelete.EvaluatePoint(edgeToDelete.Interval.Min), pCurveToDelete.EvaluatePoint(edgeToDelete.Interval.Max), out IwLine line0);
					line0.EditParameterization(edgeToDelete.Interval);
					using var createdLine1 = IwLine.PooledCreateLineSegment(3, pOtherCurve.EvaluatePoint(survivingEdge.Interval.Min), pOtherCurve.EvaluatePoint(survivingEdge.Interval.Max), out IwLine line1);
					line1.EditParameterization(survivingEdge.Interval);

					// The larger of the two edge tolerances is used, so the join accepts whichever
					// edge is looser.
					Double crvTol = Math.Max(edgeToDelete.Tolerance, survivingEdge.Tolerance);

					pNewCurve = line1.JoinWith(survivingEdge.Interval, line0, edgeToDelete.Interval, crvTol);
				}
				else if (pCurveToDelete is IwEllipse ellipseToDelete && pOtherCurve is IwEllipse ellipseOtherCurve)
				{
					// c is the point at the far end from the shared vertex: the surviving edge's
					// end vertex if the shared vertex is its start, otherwise the deleted edge's
					// vertex that is not the shared one.
					IwVector3d c = index1 == 0 ? survivingEdge.EndVertex.Point : index2 == 0 ? edgeToDelete.EndVertex.Point : edgeToDelete.StartVertex.Point;
					pNewCurve = ellipseOtherCurve.JoinWith(survivingEdge.Interval, ellipseToDelete, edgeToDelete.Interval, c, survivingEdge.Tolerance);
				}

				if (pNewCurve == null)
				{
					// With mergeOnlySameCurveTypes set, the NURBS fallback is allowed only when
					// both curves are B-splines; line or ellipse pairs that fail to join stop
					// here.
					if (mergeOnlySameCurveTypes && (!(pCurveToDelete is IwBSplineCurve) || !(pOtherCurve is IwBSplineCurve)))
					{
						return false;
					}

					IwExtent1d interval = edgeToDelete.Interval;

					// Both curves are converted to NURBS. The copy of the deleted curve is trimmed
					// to its edge interval, and the surviving curve is trimmed to its own
					// interval.
					using var nurbsToDelete = pCurveToDelete.PooledGetNURBS(false, out var nurbsToDeleteCopy);

					IwAssert.NotNull(nurbsToDeleteCopy);

					using var nurbsToDeleteCopy2 = nurbsToDeleteCopy.PooledCopy(out var nurbsToDeleteTrimmedCopy);
					nurbsToDeleteTrimmedCopy.Trim(ref interval);

					interval = survivingEdge.Interval;

					using var nurbsOther = pOtherCurve.PooledGetNURBS(false, out var nurbsOther2);

					IwAssert.NotNull(nurbsOther2);

					// The result is built as a new IwBSplineCurve, because it is stored on the
					// edge while the pooled NURBS objects are released at the end of their using
					// scopes.
					pNewCurve = new IwBSplineCurve(nurbsOther2);
					pNewCurve.Trim(ref interval);
					((IwBSplineCurve) pNewCurve).JoinWith(index1, (IwBSplineCurve)nurbsToDeleteTrimmedCopy, index2, true);
				}
				
				if (pNewCurve == null)
				{
					return false;
				}

				// A curve owned by another edge is a shared curve held through an IwCEdge, so the
				// surviving edge is only detached from that group. A curve the edge owns itself is
				// unlinked instead.
				if (pOtherCurve.OwningEdge != survivingEdge)
				{
					((IwCEdge)pOtherCurve.OwningEdge).RemoveEdge(survivingEdge);
				}
				else
				{
					survivingEdge.Curve.Unlink();
				}

				survivingEdge.Curve          = pNewCurve;
				// The new curve covers exactly the merged edge, so the edge interval becomes the
				// full natural interval.
				survivingEdge.m_vInterval    = pNewCurve.NaturalInterval;
				pNewCurve.OwningEdge         = survivingEdge;

				return true;
			}

			/// <summary>
			/// Merges two edges that lie on one curve. Usually this only widens the surviving
			/// interval. The exception is a periodic curve whose start point is the removed vertex:
			/// the union would cross the seam, so the curve is rebuilt instead.
			/// </summary>
			private static void MergeIntervalsOnTheSameCurve
			(
				IwVertex vertexToDelete, 
				IwEdge edgeToDelete, 
				IwEdge survivingEdge
			)
			{
				IwCurve pCurveToDelete = edgeToDelete.Curve;

				if (pCurveToDelete.IsPeriodic() && VectorCompare.Equal(pCurveToDelete.StartPoint, vertexToDelete.Point))
				{
					// pVertexToUse is the surviving edge's far end and otherVertex is the deleted
					// edge's far end; together they bound the merged edge.
					IwVertex pVertexToUse = survivingEdge.GetOtherVertex(vertexToDelete);
					IwVertex otherVertex = edgeToDelete.GetOtherVertex(vertexToDelete);

					if (pCurveToDelete is IwEllipse pOriginalEllipse)
					{
						// The ellipse is joined with itself across the seam. If that succeeds, the
						// surviving edge takes the whole joined curve and the method ends;
						// otherwise the B-spline path below runs.
						IwEllipse pEllipse =    pOriginalEllipse.JoinWith(survivingEdge.Interval, pOriginalEllipse, edgeToDelete.Interval, 
								pVertexToUse.Point, survivingEdge.Tolerance);

						if (pEllipse != null)
						{
							survivingEdge.Curve       = pEllipse;
							survivingEdge.Curve.OwningEdge = survivingEdge;
							survivingEdge.m_vInterval = pEllipse.NaturalInterval;

							return;
						}
					}

					// Projects the surviving edge's far vertex onto the curve with a search
					// tolerance of 100 times the vertex tolerance; a miss asserts.
					pCurveToDelete.DropPoint(pVertexToUse.Point,pVertexToUse.Tolerance * 100.0, out Boolean bFound, out Double dParamVertexToUse,
						out _);

					if (!bFound)
						IwAssert.Fails();

					Boolean bParamOnBoundary = pCurveToDelete.NaturalInterval.IsValueOnBoundary(dParamVertexToUse, 1.0E-10);

					// On a periodic curve both natural ends are the same point. Example: natural
					// interval [0, 1], projection gives 0, surviving interval [0.5, 1]. Since 0 is
					// not an end of [0.5, 1], the parameter switches to 1.
					if (bParamOnBoundary && !survivingEdge.Interval.IsValueOnBoundary(dParamVertexToUse, 1.0E-10))
					{
						dParamVertexToUse = !DoubleCompare.Equal(pCurveToDelete.NaturalInterval.Min, dParamVertexToUse) 
							? pCurveToDelete.NaturalInterval.Min 
							: pCurveToDelete.NaturalInterval.Max;
					}

					// Only B-splines can be rebuilt here, so any other periodic curve type
					// asserts.
					if (pCurveToDelete is not IwBSplineCurve)
						IwAssert.Fails();

					// The surviving edge takes the curve built from the closed B-spline at
					// dParamVertexToUse and, for now, its full natural interval.
					IwCurve pNewCurve = ((IwBSplineCurve)pCurveToDelete).CreateBySplitAndJoinClosed(dParamVertexToUse);
					IwAssert.NotNull(pNewCurve);
					survivingEdge.Curve       = pNewCurve;
					survivingEdge.Curve.OwningEdge = survivingEdge;

					survivingEdge.m_vInterval = pNewCurve.NaturalInterval;

					// When both far vertices are the same, the two edges close a loop and the full
					// interval is already right.
					if (pVertexToUse == otherVertex)
					{
						return;
					}

					// Clean up the interval so the edge actual starts/ends at the vertices of the edge.
					//
					pNewCurve.DropPoint(otherVertex.Point, otherVertex.Tolerance * 100.0, out bFound, out Double singleUV, out _);

					if (!bFound)
						IwAssert.Fails();

					// If the chosen parameter was the natural maximum, the interval start moves to
					// otherVertex's parameter. Otherwise the end is trimmed, unless that parameter
					// already sits at the curve's minimum.
					if (bParamOnBoundary && 
					    DoubleCompare.Equal(dParamVertexToUse, pCurveToDelete.NaturalInterval.Max))
						survivingEdge.m_vInterval = new IwExtent1d(singleUV, survivingEdge.m_vInterval.Max);

					else if (!DoubleCompare.Equal(singleUV, pNewCurve.NaturalInterval.Min))
						survivingEdge.m_vInterval = new IwExtent1d(survivingEdge.m_vInterval.Min, singleUV);

					return;
				}

				// Extend the interval of the surviving edge.
				//
				survivingEdge.m_vInterval = survivingEdge.m_vInterval.Union(edgeToDelete.Interval);
			}
		}
		
		/// <summary>
		/// Fill the polygon output from any triangulation of the B-rep. For instance this lets the user
		/// convert from a B-rep to a polygonal B-rep.
		/// </summary>
		private sealed class PolyBrepOutputCallback : IwPolygonOutputCallback
		{
			/// <summary>
			/// Poly-brep that collects the triangles from every OutputMesh call; GetPolyBrep
			/// returns this same instance.
			/// </summary>
			private IwPolyBrep _polyBrep;

			/// <summary>
			/// The tolerance sets vertex and face tolerance, the degenerate-edge threshold and the
			/// sewing tolerance.
			/// </summary>
			public PolyBrepOutputCallback(double tolerance)
			{
				_polyBrep = new IwPolyBrep(tolerance);
			}

			/// <summary>
			/// Adds one face per triangle and ignores the normal, texture, visibility, edgeuse and
			/// face arguments. Every point gets a new vertex on each call, so points shared between
			/// calls stay separate until CompletedPolygonOutput sews them.
			/// </summary>
			public override void OutputMesh(IList<int> rPolygonVertexCounts,
				IList<int> rPolygonVertexIndices,
				IList<int> rPolygonNormalIndices,
				IList<int> rPolygonTextureIndices,
				IList<IwVector3d> rPolygon3DPoints,
				IList<IwVector3d> rSurfaceNormals,
				IList<IwVector3d> rTexturePoints,
				IwFace pFace,
				IList<bool> rEdgeVisibility,
				IList<IwEdgeuse> rEdgeuses = null,
				IList<IwFace> optPolyFaces = null)
			{
				// only triangulation output is supported
				if (rPolygonVertexCounts.Any(count => count != 3) || rPolygonVertexIndices.Count % 3 != 0)
					throw new ArgumentException("Only triangulation is supported for conversion to PolyBrep.");

				// Maps each index in rPolygon3DPoints to its new vertex, so the triangle indices
				// below can be resolved.
				var polyVertices = new List<IwPolyVertex>(rPolygon3DPoints.Count);

				foreach (var point in rPolygon3DPoints)
				{
					IwPolyVertex pPolyVertex = new IwPolyVertex(point, _polyBrep.Tolerance);
					_polyBrep.VertexListHead.PostInsert(pPolyVertex);
					polyVertices.Add(pPolyVertex);
				}

				// Example: 12 indices give 4 triangles, whose corners are at positions 0-2, 3-5,
				// 6-8 and 9-11.
				int numTriangles = rPolygonVertexIndices.Count / 3;

				for (int i = 0; i < numTriangles; i++)
				{
					IwPolyVertex pV1 = polyVertices[rPolygonVertexIndices[3 * i + 0]];
					IwPolyVertex pV2 = polyVertices[rPolygonVertexIndices[3 * i + 1]];
					IwPolyVertex pV3 = polyVertices[rPolygonVertexIndices[3 * i + 2]];

					// A triangle is dropped if any edge is shorter than a hundredth of the
					// tolerance; with tolerance 0.01, an edge under 0.0001 drops it.
					IEnumerable<(IwPolyVertex, IwPolyVertex)> edges =
					[
						(pV1, pV2),
						(pV2, pV3),
						(pV3, pV1),
					];

					// check for edges with zero length
					if (edges.Any(edge => edge.Item1.Point.DistanceBetween(edge.Item2.Point) < _polyBrep.Tolerance / 100.0))
					{
						// skip this triangle
						continue;
					}

					// Each kept triangle becomes its own face with one same-oriented loop of three
					// edges.
					IwPolyFace pPolyFace = new IwPolyFace(_polyBrep.Tolerance, _polyBrep, null, null);
					pPolyFace.StartEdgeLoop(out IwPolyLoop pPolyLoop);
					pPolyLoop.m_eOrientation = IwOrientationType.SameOrientation;

					// Each edgeuse is bounded by two polygon vertices, the first edge will start at pV1, the last edge
					// will end at pV1.
					IwPolyVertex pPreviousEdgeEndPolyVertex = null;
					// Starts as a zero vector, is passed by reference through each AddEdge, and is
					// then handed to FinishEdgeLoop.
					IwVector3d dummyNormal = new IwVector3d();
					
					// Each AddEdge receives the end vertex of the previous edge and returns its
					// own, chaining the three edges into one cycle.
					foreach (var (v1, v2) in edges)
					{
						pPolyLoop.AddEdge(
							_polyBrep.Tolerance,
							v1.Point,
							v2.Point,
							v1,
							v2,
							_polyBrep,
							out var newEdge,
							ref dummyNormal,
							pPreviousEdgeEndPolyVertex,
							out pPreviousEdgeEndPolyVertex
						);
					}

					pPolyLoop.FinishEdgeLoop(null, dummyNormal);
				}
			}

			/// <summary>
			/// Sews the separate triangle faces together at the poly-brep tolerance, so it must run
			/// after the last OutputMesh call for GetPolyBrep to return a connected result.
			/// </summary>
			public override void CompletedPolygonOutput()
			{
				_polyBrep.Sew
			    (
			        _polyBrep.Tolerance,
					true,
					false,
					false,
					out int _,
					out int _,
					false,
					false,
					new double?(0),
					true
			    );
			}

			/// <summary>
			/// Before CompletedPolygonOutput this returns unsewn triangles.
			/// </summary>
			public IwPolyBrep GetPolyBrep()
			{
				return _polyBrep;
			}
		}

        /// <summary>
        /// Each Copy method creates its entities, links them to copies already registered in
        /// forwardMapping, and leaves some links for later steps. Callers must therefore pass a
        /// non-null forwardMapping and follow the dependency order.
        /// </summary>
        private class DeepCopyImpl
        {
            /// <summary>
            /// Creates the region and its shells, with matching void flag, shell types and
            /// infinite-region status. The shells stay empty: CopyVertex and CopyEdge set their
            /// vertexuse and edgeuse, and InsertFaceuses adds their faceuses.
            /// </summary>
            public static void CopyRegion(IwBrep brepCopy, IwRegion region, bool copyAttributes,
                Dictionary<IwObject, IwObject> forwardMapping, Dictionary<IwObject, IwObject> backMapping)
            {
                IwRegion pRegion = new IwRegion();
                pRegion.IsVoidRegion = region.IsVoidRegion;

                brepCopy.RegionList.PostInsert(pRegion);

                if (region == region.Brep.InfiniteRegion)
                    brepCopy.m_pInfiniteRegion = pRegion;

                RegisterDeepCopy(region, pRegion, copyAttributes, forwardMapping, backMapping);

                foreach (IwShell pShell in region.EnumerateShells())
                {
                    IwShell pCopyShell = new IwShell();
                    pCopyShell.m_tShellType = pShell.m_tShellType;
                    pRegion.ShellList.PostInsert(pCopyShell);
                    RegisterDeepCopy(pShell, pCopyShell, copyAttributes, forwardMapping, backMapping);
                }
            }

            /// <summary>
            /// A vertexuse owned by a shell is linked to the mapped shell, which CopyRegion must
            /// already have registered. A vertexuse owned by an edgeuse or loopuse is left unlinked
            /// for CopyEdge or FillLoopuse.
            /// </summary>
            public static void CopyVertex(IwBrep brepCopy, IwVertex vertex, bool copyAttributes,
                Dictionary<IwObject, IwObject> forwardMapping, Dictionary<IwObject, IwObject> backMapping)
            {
                IwVertex pVertex = new();
                pVertex.Point = vertex.Point;
                pVertex.Tolerance = vertex.Tolerance;
                brepCopy.AddToVertexListHead(pVertex);
                RegisterDeepCopy(vertex, pVertex, copyAttributes, forwardMapping, backMapping);

                foreach (IwVertexuse pVU in vertex.EnumerateVertexuses())
                {
                    IwVertexuse pVertexuse = new();
                    pVertexuse.m_tVertexuseType = pVU.m_tVertexuseType;

                    if (pVU.m_pSorLUorEU is IwShell pVUShell)
                    {
                        var pShell = (IwShell)forwardMapping[pVUShell];
                        pVertexuse.m_pSorLUorEU = pShell;

                        if (pVUShell.Vertexuse == pVU)
                            pShell.Vertexuse = pVertexuse;
                    }

                    pVertex.VertexuseList.PostInsert(pVertexuse);
                    RegisterDeepCopy(pVU, pVertexuse, copyAttributes, forwardMapping, backMapping);
                }
            }

            /// <summary>
            /// Copies the curve only when this edge owns it; a shared curve is assigned later by
            /// CopyCEdge. Vertexuse lookups need CopyVertex first. Each edgeuse's loopuse and
            /// CW/CCW links are set later by FillLoopuse.
            /// </summary>
            public static void CopyEdge(IwBrep brepCopy, IwEdge edge, bool copyAttributes,
                Dictionary<IwObject, IwObject> forwardMapping, Dictionary<IwObject, IwObject> backMapping)
            {
                IwEdge pNewEdge = new IwEdge();
                pNewEdge.m_dTol = edge.m_dTol;
                pNewEdge.Interval = edge.Interval;

                if (edge.Curve.OwningEdge == edge)
                {
                    edge.Curve.Copy(out var newCurve);
                    pNewEdge.Curve = newCurve;
                    newCurve.OwningEdge = pNewEdge;

                    RegisterDeepCopy(edge.Curve, newCurve, copyAttributes, forwardMapping, backMapping);
                }

                RegisterDeepCopy(edge, pNewEdge, copyAttributes, forwardMapping, backMapping);

                foreach (IwEdgeuse pEdgeuse in edge.EnumerateEdgeuses())
                {
                    IwEdgeuse pNewEdgeuse = new IwEdgeuse();
                    pNewEdgeuse.m_tEdgeuseType = pEdgeuse.m_tEdgeuseType;
                    pNewEdgeuse.m_eOrientation = pEdgeuse.Orientation;

                    if (pEdgeuse.m_pVU != null)
                    {
                        var pNewVU = (IwVertexuse)forwardMapping[pEdgeuse.m_pVU];
                        pNewEdgeuse.m_pVU = pNewVU;
                        pNewVU.m_pSorLUorEU = pNewEdgeuse;
                    }

                    if (pEdgeuse.m_pSorLU is IwShell pShell)
                    {
                        var pNewShell = (IwShell)forwardMapping[pShell];
                        pNewEdgeuse.m_pSorLU = pNewShell;

                        if (pShell.Edgeuse == pEdgeuse)
                            pNewShell.Edgeuse = pNewEdgeuse;
                    }

                    if (pEdgeuse.UVTrimCurvePointer != null)
                    {
                        pEdgeuse.UVTrimCurvePointer.Copy(out var newTrimCurve);
                        pNewEdgeuse.SetUVTrimCurvePointer(newTrimCurve);
                        RegisterDeepCopy(pEdgeuse.UVTrimCurvePointer, newTrimCurve, copyAttributes, forwardMapping,
                            backMapping);
                    }

                    pNewEdge.EdgeuseList.PostInsert(pNewEdgeuse);
                    RegisterDeepCopy(pEdgeuse, pNewEdgeuse, copyAttributes, forwardMapping, backMapping);
                }

                brepCopy.AddToEdgeListHead(pNewEdge);
            }

			/// <summary>
			/// Copies the shared curve once and assigns it to every mapped member edge, so CopyEdge
			/// must already have run for all of them.
			/// </summary>
			public static void CopyCEdge(IwBrep brepCopy, IwCEdge cedge, bool copyAttributes,
				Dictionary<IwObject, IwObject> forwardMapping, Dictionary<IwObject, IwObject> backMapping)
			{
				IwCEdge pNewCEdge = new IwCEdge();
				pNewCEdge.Interval = cedge.Interval;

				cedge.Curve.Copy(out var newCurve);
				newCurve.OwningEdge = pNewCEdge;
				pNewCEdge.Curve = newCurve;

				RegisterDeepCopy(cedge.Curve, newCurve, copyAttributes, forwardMapping, backMapping);

				foreach (IwEdge edge in cedge.m_pEdges)
				{
					var newEdge = (IwEdge)forwardMapping[edge];
					newEdge.Curve = newCurve;
					pNewCEdge.m_pEdges.Add(newEdge);
				}

				RegisterDeepCopy(cedge, pNewCEdge, copyAttributes, forwardMapping, backMapping);
				brepCopy.AddToCEdgeListHead(pNewCEdge);
			}

			/// <summary>
			/// Rebuilds the face's faceuse pair: the upward faceuse gets SameOrientation, the
			/// downward one gets OppositeOrientation, and they point to each other as mates. Each
			/// loop gets a loopuse on each side, and both loopuses are filled from the mapped
			/// edgeuses or vertexuses.
			/// </summary>
			public static void CopyFace(IwBrep brepCopy, IwFace face, bool copyAttributes,
				Dictionary<IwObject, IwObject> forwardMapping, Dictionary<IwObject, IwObject> backMapping)
			{
				IwFace pNewFace = new IwFace();
				pNewFace.m_vUVDomain = face.m_vUVDomain;
				pNewFace.Tolerance = face.Tolerance;

				if (face.Surface.OwningFace == face)
				{
					face.Surface.Copy(out var newSurf);
					pNewFace.Surface = newSurf;
					newSurf.OwningFace = pNewFace;

					RegisterDeepCopy(face.Surface, newSurf, copyAttributes, forwardMapping, backMapping);
				}

				brepCopy.AddToFaceListHead(pNewFace);
				RegisterDeepCopy(face, pNewFace, copyAttributes, forwardMapping, backMapping);

				// The downward faceuse is reached only as the upward one's mate, so its loopuses
				// are visited through each upward loopuse's mate.
				var upward = face.UpwardFaceuse;
				var downward = upward.OtherFaceuse;

				var newUpward = new IwFaceuse();
				newUpward.m_eOrientation = IwOrientationType.SameOrientation;
				newUpward.m_pF = pNewFace;
				pNewFace.m_pFU = newUpward;

				var newDownward = new IwFaceuse();
				newDownward.m_eOrientation = IwOrientationType.OppositeOrientation;
				newDownward.m_pF = pNewFace;
				newUpward.m_pFUMate = newDownward;
				newDownward.m_pFUMate = newUpward;

				foreach (IwLoopuse luse in upward.EnumerateLoopuses())
				{
					IwLoop loop = luse.Loop;
					var counterLuse = luse.m_pLUMate;

					IwLoop pNewLoop = new IwLoop();
					var newLUse = new IwLoopuse();
					newLUse.m_pL = pNewLoop;
					newLUse.m_eLoopOrientation = luse.m_eLoopOrientation;
					newLUse.m_tLoopuseType = luse.m_tLoopuseType;
					pNewLoop.m_pLU = newLUse;

					newUpward.LoopuseList.PostInsert(newLUse); // Attach to parent.

					var newMateLUse = new IwLoopuse();
					newMateLUse.m_pL = pNewLoop;
					newMateLUse.m_pLUMate = newLUse;
					newLUse.m_pLUMate = newMateLUse;

					newMateLUse.m_eLoopOrientation = counterLuse.m_eLoopOrientation;
					newMateLUse.m_tLoopuseType = counterLuse.m_tLoopuseType;

					newDownward.LoopuseList.PostInsert(newMateLUse); // Attach to parent.

					// Both loopuses are filled so every edgeuse or vertexuse copy, on either side,
					// is owned by the right loopuse.
					FillLoopuse(luse, newLUse, forwardMapping);
					FillLoopuse(counterLuse, newMateLUse, forwardMapping);

					RegisterDeepCopy(loop, pNewLoop, copyAttributes, forwardMapping, backMapping);
					RegisterDeepCopy(luse, newLUse, copyAttributes, forwardMapping, backMapping);
					RegisterDeepCopy(counterLuse, newMateLUse, copyAttributes, forwardMapping, backMapping);
				}

				RegisterDeepCopy(upward, newUpward, copyAttributes, forwardMapping, backMapping);
				RegisterDeepCopy(downward, newDownward, copyAttributes, forwardMapping, backMapping);
			}

			/// <summary>
			/// Relinks the mapped edgeuses of one loopuse into a closed ring, or links its single
			/// vertexuse. Each new edgeuse is placed just CW of the head, which ends the ring.
			/// Trace: after A, B, C are added, following CCW gives A, B, C, A. This relies on the
			/// new loopuse having no edgeuse at the start.
			/// </summary>
			public static void FillLoopuse(IwLoopuse loopuse, IwLoopuse loopuseCopy,
				Dictionary<IwObject, IwObject> forwardMapping)
			{
				// If this loopuse is bounding a vertex simply fill it's vertexuse into the new copy.
				if (loopuse.IsVertexLoopuse())
				{
					var pCopyVertexuse = (IwVertexuse)forwardMapping[loopuse.Vertexuse];
					loopuseCopy.m_pEUorVU = pCopyVertexuse;
					pCopyVertexuse.m_pSorLUorEU = loopuseCopy;

					return;
				}

				// Otherwise it's bounding edges in cyclic form, so we have to copy all those.
				//
				foreach (IwEdgeuse pEdgeuse in loopuse.EnumerateEdgeuses())
				{
					var pNewEdgeUse = (IwEdgeuse)forwardMapping[pEdgeuse];
					pNewEdgeUse.m_pSorLU = loopuseCopy;

					if (loopuseCopy.m_pEUorVU == null)
					{
						pNewEdgeUse.m_pCCW = pNewEdgeUse;
						pNewEdgeUse.m_pCW = pNewEdgeUse;
						loopuseCopy.m_pEUorVU = pNewEdgeUse;
					}
					else
					{
						var pCW = (IwEdgeuse)loopuseCopy.m_pEUorVU;
						var pCCW = pCW.m_pCW;
						pCCW.m_pCCW = pNewEdgeUse;
						pNewEdgeUse.m_pCW = pCCW;
						pNewEdgeUse.m_pCCW = pCW;
						pCW.m_pCW = pNewEdgeUse;
					}
				}
			}

			/// <summary>
			/// Copies the shared surface once and assigns it to every mapped member face, so
			/// CopyFace must already have run for all of them.
			/// </summary>
			public static void CopyCFace(IwBrep brepCopy, IwCFace cface, bool copyAttributes,
				Dictionary<IwObject, IwObject> forwardMapping, Dictionary<IwObject, IwObject> backMapping)
			{
				IwCFace pNewCFace = new IwCFace();
				pNewCFace.UVDomain = cface.UVDomain;

				cface.Surface.Copy(out var newSurf);
				pNewCFace.Surface = newSurf;
				newSurf.OwningFace = pNewCFace;

				RegisterDeepCopy(cface.Surface, newSurf, copyAttributes, forwardMapping, backMapping);

				foreach (IwFace face in cface.m_pFaces)
				{
					var newFace = (IwFace)forwardMapping[face];
					newFace.Surface = newSurf;
					pNewCFace.m_pFaces.Add(newFace);
				}

				brepCopy.AddToCFaceListHead(pNewCFace);
				RegisterDeepCopy(cface, pNewCFace, copyAttributes, forwardMapping, backMapping);
			}

			/// <summary>
			/// Fills the copied shells with the mapped faceuses in the source order, which needs
			/// CopyRegion and CopyFace to have run for every shell and faceuse.
			/// </summary>
			public static void InsertFaceuses(IwBrep thisBrep, Dictionary<IwObject, IwObject> forwardMapping)
			{
				foreach (IwRegion pRegion in thisBrep.EnumerateRegions())
				{
					foreach (IwShell pShell in pRegion.EnumerateShells())
					{
						var pNewShell = (IwShell)forwardMapping[pShell];

						foreach (IwFaceuse pFaceuse in pShell.EnumerateFaceuses())
						{
							var pNewFaceuse = (IwFaceuse)forwardMapping[pFaceuse];
							pNewShell.PostInsert(pNewFaceuse);
						}
					}
				}
			}

			/// <summary>
			/// Dictionary.Add throws on a duplicate key, so each object can be registered only once
			/// per map. CopyNotification runs only when copyAttributes is set.
			/// </summary>
			public static void RegisterDeepCopy(IwAObject obj, IwAObject objCopy, bool copyAttributes,
				Dictionary<IwObject, IwObject> forwardMapping, Dictionary<IwObject, IwObject> backMapping)
			{
				if (copyAttributes)
				{
					obj.CopyNotification(objCopy);
				}

				if (forwardMapping != null)
				{
					forwardMapping.Add(obj, objCopy);
				}

				if (backMapping != null)
				{
					backMapping.Add(objCopy, obj);
				}
			}
		}

#region BrepCache

        /// <summary>
        /// Each CreateCache call builds a new IwBrepCache for the owning B-rep and builds its trees
        /// before returning it.
        /// </summary>
        private class BrepCacheBuilder : ICacheBuilder<IwBrepCache>
        {
            private IwBrep _cacheOwner;

            public BrepCacheBuilder(IwBrep brep)
            {
                _cacheOwner = brep;
            }

            public IwBrepCache CreateCache()
            {
                var pBrepCache = new IwBrepCache(_cacheOwner);
                pBrepCache.BuildTrees();
                return pBrepCache;
            }
        }
    }
#endregion
}
