/*
 * Post-processing for a brep. Simple setters store references and flags. SetDeformPoints
 * overwrites vertex positions and spline control points from one flat list. Tolerance methods push
 * a tolerance down to faces, edges and vertices. ShrinkEdgeGaps rebuilds wide-gap edge curves from
 * exact geometry. ShrinkGeometry tightens face UV domains, then surfaces, then edge curves.
 * MergeFacesWhenPossible alternates face merging with sewing. MergeSeamCurveOnSurface needs
 * EditingEnabled and MakeComposites set, and SplitAtSeams forces both on while it works and
 * restores them afterwards. The brep-wide m_dTol set by the tolerance methods is the target that
 * ShrinkEdgeGaps uses for lifting, intersecting and shrinking.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Construction;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Fillet;
using Teltazo.SolidsSharp.Surface;
using Obtevia;
using OblaVio.MathUtilities;
using SurfaceListPool = Obtevia.CollectionPool<Teltazo.SolidsSharp.Surface.IwSurface, System.Collections.Generic.List<Teltazo.SolidsSharp.Surface.IwSurface>>;
using EdgeListPool = Obtevia.CollectionPool<Teltazo.SolidsSharp.Brep.IwEdge, System.Collections.Generic.List<Teltazo.SolidsSharp.Brep.IwEdge>>;

namespace Teltazo.SolidsSharp.Brep
{
    public partial class IwBrep : IwAObject
    {
        /// <summary>
        /// Set the deleted curves array.
        /// 
        /// A copy of the array is *not* kept.
        /// 
        /// See GetDeletedCurves() for more information.
        /// </summary>
        public void SetDeletedCurvesArray(List<IwCurve> pArray)
        {
            m_pDeletedCurves = pArray;
        }

        /// <summary>  
        /// Set whether to make composite edges and faces from composite curves and surfaces.
        /// </summary> 
        public void SetMakeComposites(bool bMakeComposites)
        {
            MakeComposites = bMakeComposites;
        }

        /// <summary>
        /// Sets the infinite region
        /// </summary>
        public void SetInfiniteRegion(IwRegion pNewInfiniteRegion)
        {
            // Only the reference is replaced; nothing is done here to the region that was
            // previously stored.
            m_pInfiniteRegion = pNewInfiniteRegion;
        }

        /// <summary>
        /// Allows you to override all control points in the entire brep, including on
        /// underlying surfaces and curves.
        /// </summary>
        public void SetDeformPoints(List<IwVector3d> crDeformPoints)
        {
            // The points are consumed as one flat sequence in a fixed order: every vertex, then
            // each curve's control points by index, then each surface's grid. For example, 8
            // vertices, 12 curves of 4 control points and 6 surfaces with 4x4 grids need 8 + 48 +
            // 96 = 152 points. The caller must build the list in the same order that GetVertices,
            // GetCurves and GetSurfaces return.
            List<IwVertex> pVertices = new List<IwVertex>(64);
            GetVertices(pVertices);

            int iDeformPointIdx = 0;
            for (int i = 0; i < pVertices.Count; i++)
            {
                // The index is checked before every read, so a list that is too short trips this
                // assertion at the first missing point.
                if (iDeformPointIdx >= crDeformPoints.Count)
                {
                    IwAssert.Fails();
                }
                pVertices[i].Point = crDeformPoints[iDeformPointIdx++];
            }
            List<IwCurve> pCurves = new List<IwCurve>(256);
            List<IwSurface> pSurfaces = new List<IwSurface>(256);

            GetCurves(pCurves);

            for (int i = 0; i < pCurves.Count; i++)
            {
                // Every curve returned by GetCurves must be an IwBSplineCurve, because a direct
                // cast of any other type throws InvalidCastException before the NotNull check
                // runs.
                IwBSplineCurve pSpline = (IwBSplineCurve)pCurves[i];
                IwAssert.NotNull(pSpline);
                for (int k = 0; k < (int)pSpline.NumberControlPoints; k++)
                {
                    IwVector3d cControlPoint = new IwVector3d();
                    double dControlPointWeight;
                    // Rational splines are read and written in Euclidean rational form and
                    // non-rational ones in non-rational form. The weight obtained by
                    // GetControlPoint is then passed back unchanged, so only the position changes.
                    IwControlPointFormType eFormType = IwControlPointFormType.EuclidianRational;
                    if (!pSpline.IsRational)
                    {
                        eFormType = IwControlPointFormType.NonRational;
                    }
                    // This read supplies the existing weight, which SetControlPoint writes back
                    // together with the deformed position.
                    pSpline.GetControlPoint(eFormType, k, ref cControlPoint, out dControlPointWeight);
                    if (iDeformPointIdx >= crDeformPoints.Count)
                    {
                        IwAssert.Fails();
                    }
                    pSpline.SetControlPoint(eFormType, k, crDeformPoints[iDeformPointIdx++],
                       dControlPointWeight);
                }
            }

            GetSurfaces(pSurfaces);

            for (int i = 0; i < pSurfaces.Count; i++)
            {

                IwBSplineSurface pSpline = pSurfaces[i].GetSplineRepresentation();
                IwAssert.NotNull(pSpline);
                // U index j is the outer loop and V index k is the inner one. A 3x4 grid therefore
                // consumes 12 points in the order (0,0), (0,1), (0,2), (0,3), (1,0) and so on.
                for (int j = 0; j < (int)pSpline.GetNumberControlPoints(IwSrfParamType.UDirection); j++)
                {
                    for (int k = 0; k < (int)pSpline.GetNumberControlPoints(IwSrfParamType.VDirection); k++)
                    {

                        IwVector3d cControlPoint = new IwVector3d();
                        double dControlPointWeight;
                        IwControlPointFormType eFormType = IwControlPointFormType.EuclidianRational;
                        if (!pSpline.IsRational())
                        {
                            eFormType = IwControlPointFormType.NonRational;
                        }
                        pSpline.GetControlPoint(eFormType, j, k, out cControlPoint, out dControlPointWeight);
                        if (iDeformPointIdx >= crDeformPoints.Count)
                        {
                            IwAssert.Fails();
                        }
                        pSpline.SetControlPoint(eFormType, j, k, crDeformPoints[iDeformPointIdx++], dControlPointWeight);
                    }
                }
            }

            // The list must be used up exactly; any points left over after the last surface trip
            // this assertion.
            if (iDeformPointIdx != crDeformPoints.Count)
            {
                IwAssert.Fails();
            }
        }

        /// <summary>
        /// Expands tolerances to at least the specified value. See IwFace.Tolerance for
        /// details.
        /// </summary>
        public void SetTolerance(double dTolerance, bool forceUpdateAll = false)
        {
            // The brep-wide value is set unconditionally, even when it is lower than before.
            // Entities are only raised unless forceUpdateAll is set. For example, with dTolerance
            // 1e-4, a face at 5e-4 keeps 5e-4 and an edge at 1e-6 becomes 1e-4. With
            // forceUpdateAll, all entities get exactly 1e-4, which can lower some of them.
            m_dTol = dTolerance;
            foreach (IwFace pFace in EnumerateFaces())
            {
                if (pFace.Tolerance < dTolerance || forceUpdateAll)
                {
                    pFace.Tolerance = dTolerance;
                }
            }
            foreach (var pEdge in EnumerateEdges())
            {
                if (pEdge.Tolerance < dTolerance || forceUpdateAll)
                {
                    pEdge.SetTolerance(dTolerance);
                }
            }
            foreach (var pVtx in EnumerateVertices())
            {
                if (pVtx.Tolerance < dTolerance || forceUpdateAll)
                {
                    pVtx.SetTolerance(dTolerance);
                }
            }
        }

        public void SetBrepTolerance(double tol)
        {
            // Only the brep-wide value changes here; faces, edges and vertices keep their own
            // tolerances, unlike SetTolerance(double).
            m_dTol=tol;
        }


        /// <summary>
        /// Set brep wide Tolerance based on size of brep
        /// </summary>
        public void SetTolerance()
        {
            // The tolerance is derived from the bounding-box diagonal. A null box, or a diagonal
            // of zero or below, or of 1e15 or above, falls back to a size of 1.0.
            var bbox = CalculateBoundingBox(false);
            var brepSize = bbox?.DiagonalVector.Length() ?? 1.0;
            if (brepSize >= 1e15 || brepSize <= 0.0)
            {
                brepSize = 1.0;
            }
            // Example: a diagonal of 200 gives 1e-5 * 200 = 2e-3, and the fallback size gives
            // 1e-5. Because forceUpdateAll is true, every face, edge and vertex ends up at exactly
            // this value, including ones that had been larger.
            var ModelTolerance = 1e-5 * brepSize;
            SetTolerance(ModelTolerance, forceUpdateAll: true);
        }

        public void SewFaces(
           double d3DSewingTolerance,
           out int rlSewnEdges,
           out int rlLaminaEdges,
           out double rdMaxVertexGap,
           out double rdMaxEdgeGap)
        {
            // The sewing run nests regions, ignores problems, splits edges where they meet
            // vertices, and skips result validation. Counts and gaps come back through the out
            // parameters of DoSewing.
            var pSew = new IwSew(new IwSewCallBack(), d3DSewingTolerance, true, true);
            pSew.m_bDoRegionNesting = true;
            pSew.m_bIgnoreProblems = true;
            pSew.m_bSplitEdgesWithVertices = true;
            pSew.m_bValidateResult = false;
            // Parallel work inside the sewing is capped at the machine's processor count.
            var opts = new ParallelOptions()
            {
                MaxDegreeOfParallelism = Environment.ProcessorCount
            };
            pSew.DoSewing(this, parallelOptions: opts, null, null, out rlSewnEdges, out rlLaminaEdges, out rdMaxVertexGap, out rdMaxEdgeGap);
        }

        /// <summary>
        /// When edges with gaps less than the specified tolerance have been sewn together, this method
        /// will efficiently reduce gaps by reshaping edges so that the gap between each edge's 3D curve
        /// ends closer to the middle of each tolerance cylinder.
        /// </summary>
        /// <param name="dMaxEdgeGap">Only edges whose tolerance exceeds this gap are reshaped.
        /// </param>
        public void ShrinkEdgeGaps(double dMaxEdgeGap)
        {

            // Edges are collected into a list up front, because the loop replaces curves and trims
            // on them.
            List<IwEdge> pAllEdges = new List<IwEdge>();
            GetEdges(pAllEdges);


            // The two-slot evaluation buffer is allocated once, outside the loop, so that
            // stackalloc does not grow the stack for each edge.
            Span<IwVector3d> keyPoints = stackalloc IwVector3d[2];
            foreach (IwEdge pEdge in pAllEdges)
            {
                // only look at gap-edges, with gap greater than threshold
                if (pEdge.Tolerance <= dMaxEdgeGap)
                {
                    continue;
                }

                IwCurve pEdgeCurve = pEdge.Curve;

                IwEdgeuse pPrimaryEdgeuse = pEdge.PrimaryEdgeuse;


                IwFace pFace = pPrimaryEdgeuse.Face;
                IwSurface pFaceSurface = pFace.Surface;

                // Lamina edges are rebuilt by lifting the face's UV trim onto its surface.
                // Manifold edges are rebuilt by intersecting the two adjacent surfaces. An edge
                // that is neither is left unchanged, whatever its tolerance.
                if (pEdge.IsLamina())
                {
                    // For wire-edge, we already have the uv trim curve.
                    IwCurve pUVCurve = pPrimaryEdgeuse.UVTrimCurve;
                    IwAssert.NotNull(pUVCurve);

                    IwCurve pFaceCurve = null;
                    double dMaxTolerance;
                    // The whole natural interval of the UV trim is lifted at the brep tolerance
                    // m_dTol. The resulting 3D curve therefore lies on the face surface, which is
                    // what lets the edge tolerance be reduced afterwards.
                    pFaceSurface.LiftCurve(pFace.UVDomain,
                        pUVCurve,
                        pUVCurve.NaturalInterval,
                        m_dTol,
                        out dMaxTolerance,
                        out pFaceCurve,
                        true);
                    if (pFaceCurve == null)
                    {
                        IwAssert.Throw(IwThrowExceptions.InvalidData);
                    }



                    // The lifted curve replaces the edge's 3D curve before ShrinkTolerance, so the
                    // shrink is measured against the new geometry rather than the old gap-spanning
                    // curve.
                    pEdge.Replace3DCurve(pFaceCurve);

                    pEdge.ShrinkTolerance(m_dTol);
                }
                else if (pEdge.IsManifold())
                {
                    // On a manifold edge the radial of the primary use is the use on the other
                    // face. The surfaces of both faces are intersected to obtain a curve that lies
                    // on both.
                    IwEdgeuse pSecondaryEdgeuse = pPrimaryEdgeuse.Radial;
                    IwSurface pOtherFaceSurface = pSecondaryEdgeuse.Face.Surface;


                    IwVertex pStartVertex = pEdge.StartVertex;
                    IwVertex pEndVertex = pEdge.GetOtherVertex(pStartVertex);
                    pEdgeCurve.Evaluate(pEdge.Interval.Min, 1, true, keyPoints);
                    // using this 3D point on the edge can help localize the false intersections that can happen.

                    IwCurve f3DCrv = null;
                    IwCurve uvCrvOne = null;
                    IwCurve uvCrvTwo = null;
                    try
                    {
                        // The intersection runs between the edge's two vertices at tolerance
                        // m_dTol, with an angle argument of π/9 radians (20 degrees). The surfaces
                        // are passed in primary-then-secondary order, which fixes which UV curve
                        // belongs to which face.
                        IwFilletEdge.my_srf_srf_intersection(
                            pStartVertex,
                            pEndVertex,
                            keyPoints[1],
                            pFaceSurface,
                            pOtherFaceSurface,
                            m_dTol,
                          Math.PI / 9.0,
                            out f3DCrv,
                            out uvCrvOne,
                            out uvCrvTwo,
                            false);

                        if (f3DCrv == null)
                        {
                            // intersect failed:
                            IwAssert.Fails();
                        }
                    }
                    catch
                    {
                        // If the intersection throws, the edge keeps its old curve, trims and
                        // tolerance, and the loop moves on to the next edge.
                        IwAssert.Message("Surface-surface intersection failure");
                        continue;
                    }



                    // The 3D curve and both UV trims are replaced together so that all three
                    // describe the same intersection. uvCrvOne goes to the primary use because
                    // pFaceSurface was passed first. The tolerance is shrunk only after all three
                    // are in place.
                    pEdge.Replace3DCurve(f3DCrv);
                    pPrimaryEdgeuse.SetUVTrimCurve(uvCrvOne, m_dTol);
                    pSecondaryEdgeuse.SetUVTrimCurve(uvCrvTwo, m_dTol);

                    pEdge.ShrinkTolerance(m_dTol);
                }
            }

        }

        /// <summary>
        /// The face's UV domain becomes the bounding box of its trim curves. Any bound within 1e-10
        /// of the surface's natural domain is snapped to the exact surface value, so the domain
        /// meets the surface boundary exactly instead of differing by rounding.
        /// </summary>
        private static void ShrinkFaceUVDomain(IwFace face)
        {
            // Shrink based on trim curves
            IwExtent2d uvDomain;
            // If the domain cannot be computed from the trim curves, the face is left untouched
            // and its current UV domain stays in place.
            try
            {
                face.CalculateUVDomainFromTrimCurves(out uvDomain);
            }
            catch
            {
                // Use bbox if UV curves don't exist
                return;
            }


            // Each of the four bounds is compared separately, so a domain can snap on one side and
            // keep its trimmed value on another.
            var surfaceDomain = face.Surface.NaturalUVDomain;

            var min = uvDomain.Min;
            var max = uvDomain.Max;
            if (DoubleCompare.Equal(min.x, surfaceDomain.Min.x, 1e-10))
            {
                min.x = surfaceDomain.Min.x;
            }

            if (DoubleCompare.Equal(min.y, surfaceDomain.Min.y, 1e-10))
            {
                min.y = surfaceDomain.Min.y;
            }

            if (DoubleCompare.Equal(max.x, surfaceDomain.Max.x, 1e-10))
            {
                max.x = surfaceDomain.Max.x;
            }

            if (DoubleCompare.Equal(max.y, surfaceDomain.Max.y, 1e-10))
            {
                max.y = surfaceDomain.Max.y;
            }
            uvDomain = new IwExtent2d(min, max); // make sure correct order, as may have corrected the exchanged min/max
            face.UVDomain = uvDomain;
        }

        /// <summary>
        /// A null list means every face in the brep. Otherwise only the listed faces are processed,
        /// and a face listed twice is processed twice.
        /// </summary>
        private void ShrinkFacesUVDomains(List<IwFace> optFacesToSimplify = null)
        {
            if (optFacesToSimplify == null)
            {
                foreach (var face in EnumerateFaces())
                {
                    ShrinkFaceUVDomain(face);
                }
            }
            else
            {
                foreach (var face in optFacesToSimplify)
                {
                    ShrinkFaceUVDomain(face);
                }
            }
        }

        /// <summary>
        /// Each surface is collected once before any trimming. A surface owned directly by its face
        /// is added. A surface owned by a composite face is added only the first time that
        /// composite is marked, so a surface shared by several subfaces is trimmed once. A surface
        /// whose owner is neither is skipped.
        /// </summary>
        private void ShrinkFacesGeometry(List<IwFace> optFacesToSimplify = null)
        {
            SurfaceListPool.Checkout surfacesCheckout;
            List<IwSurface> SurfList;
            if (optFacesToSimplify == null)
            {
                foreach (var surface in EnumerateSurfaces())
                {
                    ShrinkGeometry(surface);
                }
                return;
            }

            // shrink intervals on all queued faces
            surfacesCheckout = ObjectPool.CheckoutList<IwSurface>(optFacesToSimplify.Count, out SurfList);
            try
            {
                using (var SufaceMarker = IwTopology.GetMarker())
                {
                    foreach (var face in optFacesToSimplify)
                    {
                        if (face.Surface.OwningFace == face)
                        {
                            SurfList.Add(face.Surface);
                        }
                        else if (face.Surface.OwningFace is IwCFace cface
                            && SufaceMarker.TryMark(cface))
                        {
                            SurfList.Add(face.Surface);
                        }
                    }
                    foreach (var surface in SurfList)
                    {
                        ShrinkGeometry(surface);
                    }
                }
            }
            finally
            {
                surfacesCheckout.Dispose();
            }
        }

        /// <summary>
        /// The union of the UV domains of the owning face, or of all its subfaces, is intersected
        /// with the surface's natural domain, and the surface is trimmed to the result. For
        /// example, a natural domain of [0,10]x[0,10] with a face domain of [2,5]x[0,10] trims the
        /// surface to [2,5]x[0,10].
        /// </summary>
        private static void ShrinkGeometry(IwSurface pSurface)
        {
            IwFace pFace = pSurface.OwningFace;
            if (pFace == null)
            {
                return;
            }

            // For a composite face the extent is the union of the subface domains, so the shared
            // surface keeps every region that any subface uses.
            IwExtent2dBuilder c = new IwExtent2dBuilder();
            var pCFace = pFace as IwCFace;
            if (pCFace != null)
            {
                foreach (var face in pCFace.EnumerateFaces())
                {
                    c.AddExtent(face.UVDomain);
                }
            }
            else
            {
                c.AddExtent(pFace.UVDomain);
            }
            // With nothing added to the builder, no extent exists and the surface is left alone.
            var uvDomainNullable = c.ToExtent();
            if (!uvDomainNullable.HasValue)
            {
                return;
            }

            var uvDomain = uvDomainNullable.Value;
            // A used domain that lies entirely outside the natural domain gives no intersection,
            // and the surface is left untrimmed.
            var idomainNullable = pSurface.NaturalUVDomain.Intersect(uvDomain);

            if (!idomainNullable.HasValue)
            {
                return;
            }


            // sometimes we get a degeneate face, causing this to collapse to a line
            uvDomain = idomainNullable.Value;
            var diagonal = uvDomain.DiagonalVector;
            // If either side of the intersected domain is under 1e-5, the surface is not trimmed.
            // For example, a width of 1e-6 would reduce the surface to a near-line.
            if (diagonal.x < 1e-5 || diagonal.y < 1e-5)
            {
                return;
            }

            // The trim and all domain updates happen inside an edit scope on the owning face.
            using (var editScope = new IwAObject.EditScoper(pFace, false))
            {
                // trim the main face
                pSurface.TrimWithDomain(uvDomain);
                // After trimming, the surface's natural domain may no longer contain the requested
                // domain. In that case the face takes the surface's whole natural domain and its
                // UV trim curves are re-dropped onto the trimmed surface.
                bool problemDomain = !uvDomain.IsContainedBy(pSurface.NaturalUVDomain);

                var finalUvDomain = problemDomain ? pSurface.NaturalUVDomain : uvDomain;
                pFace.UVDomain = finalUvDomain;
                if (problemDomain)
                {
                    IwTrimmingTools.RedropUVTrimCurves(pFace);
                }


                // now we do a extra work if there are compressed subfaces too
                if (pCFace != null)
                {
                    // trim the subfaces. We can't guarantee any intersection now
                    foreach (var subFace in pCFace.EnumerateFaces())
                    {
                        using (var efScope = new IwAObject.EditScoper(subFace, false))
                        {

                            // In the fallback case every subface takes the parent face's domain
                            // and gets its trims re-dropped. The intersection step below is
                            // skipped for it.
                            if (problemDomain)
                            {
                                subFace.UVDomain = pFace.UVDomain;
                                IwTrimmingTools.RedropUVTrimCurves(subFace);
                                continue;
                            }
                            // Otherwise each subface is clipped to the trimmed domain. A subface
                            // that does not overlap it keeps its old domain.
                            var subDomainnull = subFace.UVDomain.Intersect(uvDomain);
                            if (!subDomainnull.HasValue)
                            {
                                continue;
                            }
                            subFace.UVDomain = subDomainnull.Value;
                        }
                    }

                }
            }

        }


        /// <summary>
        /// Mirrors ShrinkFacesGeometry for curves. Null shrinks every curve in the brep. Otherwise
        /// the unique edges of the queued faces are gathered, each distinct underlying curve is
        /// collected, and each is trimmed to its edge's interval. Both pooled lists are sized by
        /// EdgesCount and released in nested finally blocks.
        /// </summary>
        private void ShrinkEdgesGeometry(List<IwFace> optFacesToSimplify = null)
        {
            EdgeListPool.Checkout loc_upcEdgesToBeShrunk;
            List<IwEdge> loc_vpcEdgesToBeShrunk;
            if (optFacesToSimplify == null)
            {
                foreach (IwCurve crv in EnumerateCurves())
                {
                    ShrinkGeometry(crv);
                }
                return;
            }

            // shrink all edges on all queued faces
            loc_upcEdgesToBeShrunk = ObjectPool.CheckoutList(EdgesCount(), out loc_vpcEdgesToBeShrunk);
            try
            {
                using (var loc_pcEdgeMarker = IwTopology.GetMarker())
                {
                    foreach (IwFace face in optFacesToSimplify)
                    {
                        foreach (var edge in face.EnumerateEdges())
                        {
                            // An edge shared by two queued faces is marked on the first face and
                            // skipped on the second, so it appears once in the list.
                            if (loc_pcEdgeMarker.TryMark(edge))
                            {
                                loc_vpcEdgesToBeShrunk.Add(edge);
                            }
                        }
                    }
                    var loc_upclCurvesToBeShrunk = ObjectPool.CheckoutList<IwCurve>(EdgesCount(), out var loc_vpcCurvesToBeShrunk);
                    try
                    {
                        // Marks left over from gathering edges are cleared so the same marker can
                        // now record which composite edges have already contributed their curve.
                        loc_pcEdgeMarker.Reset();
                        foreach (var edge in loc_vpcEdgesToBeShrunk)
                        {
                            var curve = edge.Curve;
                            // A curve owned by its own edge is added directly. A curve owned by a
                            // composite edge is added through that composite once, however many of
                            // its subedges are in the list.
                            if (curve.OwningEdge == edge)
                            {
                                loc_vpcCurvesToBeShrunk.Add(curve);
                            }
                            else if (curve.OwningEdge is IwCEdge cedge
                                && loc_pcEdgeMarker.TryMark(cedge))
                            {
                                loc_vpcCurvesToBeShrunk.Add(cedge.Curve);
                            }
                        }

                        foreach (var curveToShrink in loc_vpcCurvesToBeShrunk)
                        {
                            ShrinkGeometry(curveToShrink);
                        }
                    }
                    finally
                    {
                        loc_upclCurvesToBeShrunk.Dispose();
                    }
                }
            }
            finally
            {
                loc_upcEdgesToBeShrunk.Dispose();
            }
        }

        /// <summary>
        /// The curve is trimmed to its owning edge's interval and the edge is updated to match. A
        /// curve with no owning edge is left unchanged.
        /// </summary>
        private static void ShrinkGeometry(IwCurve curve)
        {
            IwEdge pEdge = curve.OwningEdge;
            if (pEdge == null)
            {
                return;
            }
            // trim curve and then shrink edge by it
            var edgeInterval = pEdge.Interval;
            // Trim takes the interval by reference, so the interval it produces, not the original,
            // is what gets written back to the edge.
            curve.Trim(ref edgeInterval);
            // if needed - trim edge
            pEdge.Interval = edgeInterval;
            // For a composite edge, each subedge interval is clipped to the new edge interval. A
            // subedge with no overlap keeps its old interval.
            if (pEdge is IwCEdge parentEdge)
            {
                // shouldn't need to iterate thorugh, but.. shrink subedges
                foreach (var subEdge in parentEdge.EnumerateEdges())
                {
                    var interNullable = subEdge.Interval.Intersect(edgeInterval);
                    if (interNullable.HasValue)
                    {
                        subEdge.Interval = interNullable.Value;
                    }
                }
            }
        }

        /// <summary>
        /// The order is required. UV domains are first tightened from the trim curves, then
        /// surfaces are trimmed to those domains (ShrinkGeometry reads face.UVDomain), then edge
        /// curves are trimmed to their intervals. Passing null processes the whole brep.
        /// </summary>
        public void ShrinkGeometry(List<IwFace> optFacesToSimplify =null)
        {
            ShrinkFacesUVDomains(optFacesToSimplify);

            ShrinkFacesGeometry(optFacesToSimplify);
            ShrinkEdgesGeometry(optFacesToSimplify);
        }

        /// <summary>
        /// Repeatedly merges pairs of faces across a manifold edge when both surfaces can be
        /// combined into one, then sews. The loop stops once a sewing pass sews nothing, and only
        /// that ends it. The method always returns Success and leaves EditingEnabled set to true.
        /// </summary>
        public IwStatus MergeFacesWhenPossible()
        {
            EditingEnabled = true;

            int numRetractMerged = 0;
            bool done = false;
            while (!done)
            {
                // The visited set lives for one round of merging. After a merge, the edge scan
                // restarts but skips edges already tested. A new set is made after each sewing
                // pass, because sewing can create new candidate edges.
                var markedEdges = new HashSet<IwEdge>();
                // unfortunately for each merge, any other edges need to be rebuilt

                bool foundSomething = true;
                while (foundSomething)
                {
                    foundSomething = false;
                    // The edge list is fetched again on every restart, because a merge deletes two
                    // faces and their edges and adds a new face.
                    foreach (IwEdge pEdge in GetEdges())
                    {
                        if (!markedEdges.Add(pEdge))
                        {
                            continue;
                        }
                        if (pEdge.IsManifold())
                        {
                            IwEdgeuse pPrimaryEdgeuse = pEdge.PrimaryEdgeuse;
                            IwEdgeuse pSecondaryEdgeuse = pPrimaryEdgeuse.Radial;
                            IwSurface pSurfaceOne = pPrimaryEdgeuse.Face.Surface;
                            IwSurface pSurfaceTwo = pSecondaryEdgeuse.Face.Surface;
                            // An edge is a merge candidate when its two faces use different
                            // surfaces. Its points at parameters 0, 0.5 and 1 must lie on an
                            // iso-boundary side of both surfaces within the edge tolerance, and
                            // the two boundaries must be mergeable.
                            if (pSurfaceOne != pSurfaceTwo)
                            {
                                pEdge.EvaluatePoint(0.0, out var pointZero);
                                pEdge.EvaluatePoint(0.5, out var pointHalf);
                                pEdge.EvaluatePoint(1.0, out var pointOne);
                                var pEdgeIsoBoundaryA = new IwSurfaceIsoBoundary(pSurfaceOne, pEdge.Tolerance);
                                var pEdgeIsoBoundaryB = new IwSurfaceIsoBoundary(pSurfaceTwo, pEdge.Tolerance);
                                if (pEdgeIsoBoundaryA.ArePointsOnSurfaceSide(pointZero, pointHalf, pointOne)
                                    && pEdgeIsoBoundaryB.ArePointsOnSurfaceSide(pointZero, pointHalf, pointOne)
                                    && pEdgeIsoBoundaryA.AreMergableBoundaries(pEdgeIsoBoundaryB))
                                {
                                    // A null merged surface leaves both faces as they are, and the
                                    // scan continues with the next edge.
                                    IwSurface mergedSurface = pEdgeIsoBoundaryA.MergeSurfaces(pEdgeIsoBoundaryB);
                                    if (mergedSurface != null)
                                    {
                                        numRetractMerged++;
                                        var deleteFaces = new List<IwFace>();
                                        deleteFaces.Add(pPrimaryEdgeuse.Face);
                                        deleteFaces.Add(pSecondaryEdgeuse.Face);
                                        // Both old faces, together with their surrounding wire
                                        // edges and vertices, are removed. A single face covering
                                        // the merged surface's whole natural domain replaces them,
                                        // and the break restarts the scan on the changed topology.
                                        DeleteFacesAndSurroundingWireEdgesVertices(deleteFaces, false, true);
                                        CreateFaceFromSurface(mergedSurface, mergedSurface.NaturalUVDomain,
                                          out var faceCreated);
                                        foundSomething = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                var sewOpts = new ParallelOptions()
                {
                    MaxDegreeOfParallelism = Environment.ProcessorCount
                };
                // Sewing at the brep tolerance reconnects the new faces to their neighbours, which
                // can make further merges possible in the next round.
                IwSew pSew = new IwSew(new IwFastSewCallback(), this.Tolerance, true, false);
                pSew.DoSewing(brep: this,
                              parallelOptions: sewOpts,
                              null,
                              null,
                              out var retractSewnEdges,
                              out var retractLaminaEdges,
                              out var retractMaxVertexGap,
                              out var retractMaxEdgeGap);
                // If sewing sews no edges, nothing new can be found and the loop ends.
                if (retractSewnEdges == 0)
                {
                    break;
                }
            }

            return IwStatus.Success;
        }

        ///  <summary>
        /// 
        ///  Merge found seam curve (eSeamParam, dSeamParam) on the surface
        /// if no other such matching curves on that surface. 
        /// 
        /// Seams can exist on faces that have sewn into a single edge, but  
        /// Three kinds of things need to be done to merge seam curves:
        /// 
        /// 1) The curve and either  faces, edges or regions found on curves that own vertices (say isoparametric curves on a NURB surface)
        ///     that are interior to the seam curve(else the operation fails).
        /// 2) For seams that are closed iso parametric curves, the start-end point must be a single vertex, edge or region, else
        ///     the operation fails.
        /// 3) Merging closed seam curves at the mid curve is not supported."
        /// </summary>
        public IwStatus MergeSeamCurveOnSurface(IwSurface crSurface,
            IwSrfParamType eSeamParam,
            bool bIsMiddleCurve,
            List<IwFace> optNewFaces,
            List<IwEdge> rNewEdges,
            bool bClosedSeamCurve,
            bool bFixFaceOrientation,
            IwSurface pTempSurface)
        {
            // Returns Error without touching the output lists unless both editing and composite
            // making are enabled.
            if (!EditingEnabled || !MakeComposites)
            {
                return IwStatus.Error;
            }

            IwAssert.IsTrue(crSurface.OwningFace != null);
            IwAssert.NotNull(pTempSurface);

            // The output lists are cleared only after the precondition check, so an early Error
            // leaves the caller's lists as they were.
            optNewFaces?.Clear();
            rNewEdges.Clear();
            IwFace face = crSurface.OwningFace;
            IwAssert.NotNull(face);
            IwAssert.IsTrue(face.Brep == this);
            IwExtent2d uvDomain = crSurface.NaturalUVDomain;

            double tol = face.Tolerance;

            // Index 0 selects U and 1 selects V. The seam is the iso-curve at the domain minimum,
            // or at its midpoint when bIsMiddleCurve is set. For example, with u in [0,4] and the
            // U direction, the middle curve is at u = 2.
            int index = 0;
            if (eSeamParam == IwSrfParamType.VDirection)
            {
                index = 1;
            }

            double paramValue;
            if (!bIsMiddleCurve)
            {
                paramValue = uvDomain.Min[index];
            }
            else
            {
                paramValue = uvDomain.Mid[index];
            }
            IwCurve icurve = null;
            // The iso-curve is created at the face tolerance and is the curve that every later
            // classification step works on.
            crSurface.CreateIsoParametricCurve(eSeamParam, paramValue, tol, out icurve);

            IwCurve mid2dCurve = null;

            // A closed seam is classified against the face at 50 times the face tolerance. If any
            // interval runs from a vertex along an edge to a vertex, the seam is recorded as not
            // really closed.
            bool loc_bReallyClosedSeamCurve = bClosedSeamCurve;
            if (bClosedSeamCurve)
            {
                var closedCurveClass = new IwCurveClass(icurve, icurve.NaturalInterval, mid2dCurve, 50 * tol);
                face.CurveOnClassify(true, closedCurveClass, true, pTempSurface);
                for (int i = 0; i < closedCurveClass.Intervals.Count; i++)
                {
                    IwCurveInterval curvInt = closedCurveClass.Intervals[i];
                    if (curvInt.StartPointClass.PointClass == IwPointClassType.Vertex
                        && curvInt.MidPointClass.PointClass == IwPointClassType.Edge
                        && curvInt.EndPointClass.PointClass == IwPointClassType.Vertex)
                    {
                        loc_bReallyClosedSeamCurve = false;
                        break;
                    }
                }
            }

            // A second classification at the normal face tolerance drives the merge itself.
            var curveClass = new IwCurveClass(icurve, icurve.NaturalInterval, mid2dCurve, tol);
            if (!bIsMiddleCurve)
            {
                List<IwVertex> vertices = new List<IwVertex>();
                face.GetVertices(vertices);
                curveClass.IntersectVertices(vertices, crSurface, true, pTempSurface);

                List<IwEdge> edges = new List<IwEdge>(7);
                face.GetEdges(edges);
                curveClass.IntersectEdges(edges, crSurface, true, pTempSurface, true);
                List<IwEdge> mergedEdges = new List<IwEdge>();
                List<IwVertex> mergedVertices = new List<IwVertex>();
                for (int i = 0; i < curveClass.Intervals.Count; ++i)
                {
                    IwCurveInterval curvInt = curveClass.Intervals[i];
                    if (curvInt.StartPointClass.PointClass == IwPointClassType.Edge)
                    {
                        // Intervals that start on an edge have their start point class merged. For
                        // the last interval, an end on an edge is merged at index i + 1, the end
                        // point of the whole curve.
                        curveClass.MergePointClass(i, mergedEdges, mergedVertices);
                    }
                    if (i == curveClass.Intervals.Count - 1)
                    {
                        if (curvInt.EndPointClass.PointClass == IwPointClassType.Edge)
                        {
                            curveClass.MergePointClass(i + 1, mergedEdges, mergedVertices);
                        }
                    }
                }

                // throw away middle portions of the curve, and capture the closed state of the seam
                curveClass.Intervals.Clear();
                // The piecewise intervals are replaced by one interval spanning the whole
                // iso-curve. The closed flag found above is attached to it before the face is
                // classified again.
                curveClass.Intervals.Add(new IwCurveInterval(icurve.NaturalInterval));
                curveClass.SetIsClosedSeamCurve(loc_bReallyClosedSeamCurve);
            }

            // Orientation is fixed only for non-composite faces and only when requested. Failure
            // returns Error after the output lists have already been cleared.
            if (bFixFaceOrientation
                && face.GetType() != typeof(IwCFace)
                && FixBadFaceOrientations(face, pTempSurface) != IwStatus.Success)
            {
                return IwStatus.Error;
            }
            face.CurveOnClassify(true, curveClass, true, pTempSurface);

            for (int i = 0; i < curveClass.Intervals.Count; ++i)
            {
                // Intervals flagged as possibly coincident are squeezed before the
                // partial-coincidence test runs.
                if (curveClass.AreCoincidentMaybe(curveClass, i, out var pos))
                {
                    curveClass.SqueezeInterval(i, pos, false);
                }
            }

            // Delay checking this up above here
            curveClass.TestForPartialCoincidentEdges(curveClass, out var coverageEpsilon, out var severeIssueOnEdge);

            // A negative coverage epsilon returns Error. If a severe edge issue is found instead,
            // the method returns Success without merging and rNewEdges stays empty.
            if (coverageEpsilon < 0)
            {
                return IwStatus.Error;
            }

            // We are done if they are trimmed curves on faces with no inner coincident edgues
            if (severeIssueOnEdge == null)
            {
                // create the face with mated sub-CEndge, where all curve intervals have "yes" sharing
                List<IwEdge> outputEdges = new List<IwEdge>();
                // MergeIntervals fills optNewFaces and a local list of output edges.
                curveClass.MergeIntervals(optNewFaces, outputEdges);

                // rNewEdges receives only the edges that both lie along some interval's midpoint
                // and were produced by MergeIntervals.
                for (int i = 0; i < curveClass.Intervals.Count; i++)
                {
                    IwCurveInterval curvInt = curveClass.Intervals[i];
                    if (curvInt.MidPointClass.PointClass == IwPointClassType.Edge)
                    {
                        IwEdge curvEdge = curvInt.MidPointClass.ObjectUsed as IwEdge;
                        if (outputEdges.Contains(curvEdge))
                        {
                            rNewEdges.Add(curvEdge);
                        }
                    }
                }
            }

            return IwStatus.Success;
        }

        /// <summary>
        /// Splits each selected surface at its seams, optionally also at the middle of closed
        /// surfaces. New faces go into optNewFaces when it is given.
        /// </summary>
        public void SplitAtSeams(
         bool bAlsoSplitAtMiddleOfClosedSurfaces,
         List<IwFace> optNewFaces,
         bool bFixClosedSurfaceGeometry = false,
         bool bFixFaceOrientation = false,
         List<IwFace> facesToSimplify = null
         )
        {
            optNewFaces?.Clear();

            SurfaceListPool.Checkout loc_upcSurfaces;
            List<IwSurface> Srflist;
            // The pooled surface list is sized by the face count, and the outer finally always
            // returns it to the pool.
            loc_upcSurfaces = ObjectPool.CheckoutList<IwSurface>(capacity: FacesCount(), out Srflist);
            try
            {
                if (facesToSimplify == null)
                {
                    GetSurfaces(Srflist);
                }
                else
                {
                    using (var surfaceMarker = IwTopology.GetMarker())
                    {
                        foreach (var face in facesToSimplify)
                        {
                            // Disposed faces are skipped. For the rest, surfaces are collected the
                            // same way as in ShrinkFacesGeometry, with each composite owner marked
                            // once.
                            if (!face.IsDisposed)
                            {
                                if (face.Surface.OwningFace == face)
                                {
                                    Srflist.Add(face.Surface);
                                }
                                if (face.Surface.OwningFace is IwCFace cFace && surfaceMarker.TryMark(cFace))
                                {
                                    Srflist.Add(face.Surface);
                                }
                            }
                        }
                    }
                }

                // Both flags are saved here so the finally block can restore them, whatever
                // SplitSurfaceAtSeam does or throws.
                bool editingOn = EditingEnabled;

                EditingEnabled = true;
                bool origMakeCompositeValue = MakeComposites;
                MakeComposites = true;
                try
                {
                    // Surfaces are split one at a time in list order.
                    for (int i = 0; i < Srflist.Count; i++)
                    {
                        IwSurface loc_pcSurface = Srflist[i];

                        var status = SplitSurfaceAtSeam(loc_pcSurface, bAlsoSplitAtMiddleOfClosedSurfaces, optNewFaces, bFixClosedSurfaceGeometry, bFixFaceOrientation);
                        // A failed surface clears optNewFaces. This also drops faces recorded for
                        // earlier surfaces, while faces from later successful surfaces are still
                        // added.
                        if (status != IwStatus.Success)
                        {
                            optNewFaces?.Clear();
                        }
                    }

                    return;
                }
                catch
                {
                    // Any exception is swallowed. optNewFaces is cleared and the method returns
                    // normally, after the finally blocks have run.
                    optNewFaces?.Clear();
                    return;
                }
                finally
                {
                    // The caller's original editing and composite settings are restored on every
                    // exit path.
                    EditingEnabled = editingOn;
                    MakeComposites = origMakeCompositeValue;
                }



            }
            finally
            {
                loc_upcSurfaces.Dispose();
            }
        }
    }
}
