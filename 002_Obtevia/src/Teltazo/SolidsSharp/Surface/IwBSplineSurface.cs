/*
 * Wraps an IwNurbsSurface, held in m_pNurb, as an IwSurface. Evaluation, knot and control-point
 * queries, splitting, trimming and editing are passed to that net, and the static factories build
 * a net and wrap it. The two knot-type fields are the only other state, and the knot-changing
 * edits reset them to UnspecifiedKnots. Most in-place edits run inside an IwAObject.EditScoper on
 * the surface being changed. Sweeps are built by taking one control-point row across all cross
 * sections, interpolating that row with a curve, and laying the resulting curves out as a net.
 * ApproximateSurface cuts iso-curves, approximates them and sweeps them again, and
 * CheckSurfaceAccuracy compares two surfaces by sampling their boundaries and their interiors.
 */
using Teltazo.SolidsSharp.Construction;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Obtevia;
using Obtevia.Utils;
using OblaVio.BrepCompare;
using OblaVio.SurfaceAnalysis;
using System;
using System.Collections.Generic;

namespace Teltazo.SolidsSharp.Surface
{
    [Serializable]
    public partial class IwBSplineSurface : IwSurface
    {
        /// <summary>
        /// The net that nearly every member reads or edits in place. It is null after the
        /// parameterless constructor until ReadFields resolves it, and after copying a source that
        /// had no net. NaturalUVDomain calls MakeNurb when it finds null here.
        /// </summary>
        protected IwNurbsSurface m_pNurb;
        /// <summary>
        /// Set from the two-argument constructor and forced to false by the copying constructors
        /// and by SetExpert. Nothing in this class reads it back.
        /// </summary>
        private bool m_bNurbIsBorrowed;
        /// <summary>
        /// Knot-type tags for each direction. Edits that change knots, degree or the whole net set
        /// both back to UnspecifiedKnots through ResetKnotTypes. GetCanonical reports only the U
        /// tag.
        /// </summary>
        protected IwKnotType m_eUKnotType = IwKnotType.UnspecifiedKnots;
        protected IwKnotType m_eVKnotType = IwKnotType.UnspecifiedKnots;

        /// <summary>
        /// Keeps the caller's net by reference without copying it. Later in-place edits made
        /// through this wrapper (knot insertion, trimming, Transform) therefore change the caller's
        /// object as well.
        /// </summary>
        public IwBSplineSurface(IwNurbsSurface pAlreadyAllocatedNurb, bool bNurbIsBorrowed)
        {
            m_pNurb = pAlreadyAllocatedNurb;
            m_bNurbIsBorrowed = bNurbIsBorrowed;
        }

        /// <summary>
        /// Builds a fresh IwNurbsSurface from the given one instead of keeping the reference. Most
        /// static factories in this class wrap their results this way.
        /// </summary>
        public IwBSplineSurface(IwNurbsSurface pAlreadyAllocatedNurb)
        {
            m_pNurb = new IwNurbsSurface(pAlreadyAllocatedNurb);
            m_bNurbIsBorrowed = false;
        }

        /// <summary>
        /// The net is reset to null before the source is checked, so copying a surface with no net
        /// gives a wrapper whose net is null. The knot tags are carried over.
        /// </summary>
        public IwBSplineSurface(IwBSplineSurface crSourceSurface)
          : base(crSourceSurface)
        {
            m_eUKnotType = crSourceSurface.m_eUKnotType;
            m_eVKnotType = crSourceSurface.m_eVKnotType;
            m_bNurbIsBorrowed = false;
            m_pNurb = null;
            // Reads the field directly rather than through NurbPointer or NaturalUVDomain, so a
            // null net in the source does not trigger MakeNurb.
            IwNurbsSurface pNurb = crSourceSurface.m_pNurb;
            if (pNurb == null)
                return;
            m_pNurb = new IwNurbsSurface(pNurb);
        }

        /// <summary>
        /// Used by Read: the net arrives later through ReadFields and the _setNurb callback.
        /// </summary>
        public IwBSplineSurface()
        {
        }

        /// <summary>
        /// Returns a new copy and never this instance, so callers such as
        /// CreateBySplitAndJoinClosed may edit the result without touching the original.
        /// </summary>
        public override IwBSplineSurface GetSplineRepresentation() => new IwBSplineSurface(this);

        public void ResetKnotTypes()
        {
            m_eUKnotType = IwKnotType.UnspecifiedKnots;
            m_eVKnotType = IwKnotType.UnspecifiedKnots;
        }

        /// <summary>
        /// Empty hook. Subclasses may override it to rebuild their analytic data after the net
        /// changes.
        /// </summary>
        public virtual void RecomputeAnalyticFromNurb()
        {
        }

        /// <summary>
        /// Makes two B-spline surfaces share the larger of their domains when one domain contains
        /// the other. Any other surface type returns false, and so do domains where neither
        /// contains the other. For example, if this surface covers [0,1]x[0,1] and the other covers
        /// [0,2]x[0,1], this surface takes a net built from the other's and both end up spanning
        /// [0,2]x[0,1].
        /// </summary>
        public override bool UnionCoincidenceDomains(IwSurface otherSurface)
        {
            if (!(otherSurface is IwBSplineSurface iwBsplineSurface))
                return false;
            IwExtent2d naturalUvdomain1 = NaturalUVDomain;
            IwExtent2d naturalUvdomain2 = otherSurface.NaturalUVDomain;
            // Domains already equal: nothing is replaced and the call reports success.
            if (SurfaceCompareUtils.Equal(naturalUvdomain1, naturalUvdomain2, null))
                return true;
            // First asks whether this domain lies inside the other one. Only when it does not is
            // the reverse containment tried.
            if (!naturalUvdomain1.IsContainedBy(naturalUvdomain2, 1E-10))
            {
                if (!naturalUvdomain2.IsContainedBy(naturalUvdomain1, 1E-10))
                    return false;
                // The other surface is the smaller one, so it receives a net built from this one.
                // The edit is scoped on that other surface, not on this.
                using (new IwAObject.EditScoper(iwBsplineSurface, false))
                    iwBsplineSurface.m_pNurb = new IwNurbsSurface(m_pNurb);
                return true;
            }
            // This surface is the smaller one and takes a net built from the other surface's net.
            using (new IwAObject.EditScoper(this, false))
                m_pNurb = new IwNurbsSurface(iwBsplineSurface.NurbPointer);
            return true;
        }

        /// <summary>
        /// Without the tight option, the box is the held net's own box. With it, the box comes from
        /// six surface points found by plane drop solves.
        /// </summary>
        public override IwExtent3d? CalculateBoundingBox(
          in IwExtent2d domain,
          bool tightBBox = false)
        {
            // Only the second flag from GetBBoxInfo is read here. It is true only for a low-knot
            // degree 1x1 net, and when it is true the tight path is skipped.
            GetBBoxInfo(out bool _, out bool isAnalytic);
            return tightBBox && !isAnalytic ? CalculateTightBoundingBox(in domain) : m_pNurb.CalculateBoundingBox();
        }

        /// <summary>
        /// The non-tight pseudo box encloses every Euclidean control point in the given basis. For
        /// positive weights the surface lies inside the convex hull of its control points, so this
        /// box contains it but can be loose.
        /// </summary>
        public override IwPseudoBox? CalculatePseudoBox(
          in IwExtent2d domain,
          bool tightBBox,
          in IwBasis basis)
        {
            // Uses the same second GetBBoxInfo flag as CalculateBoundingBox to choose between the
            // tight path and the control-point path.
            GetBBoxInfo(out bool _, out bool isAnalytic);
            if (tightBBox && !isAnalytic)
                return CalculateTightPseudoBox(in domain, in basis);
            // The loops run over every U and V control-point index, giving NumUCtrlPts times
            // NumVCtrlPts points.
            IwPseudoBoxBuilder boundsBuilder = new IwPseudoBoxBuilder(in basis);
            for (int index1 = 0; index1 <= m_pNurb.NumUCtrlPts - 1; ++index1)
            {
                for (int index2 = 0; index2 <= m_pNurb.NumVCtrlPts - 1; ++index2)
                {
                    IwVector3d iwVector3d = m_pNurb.GetEuclideanControlPoint(index1, index2);
                    boundsBuilder.AddPoint(in iwVector3d);
                }
            }
            return boundsBuilder.ToPseudoBox();
        }

        /// <summary>
        /// Classifies the net by its degrees and knot counts, using GetNumberNaturalKnots in each
        /// direction. The first flag stays true unless a direction has degree 1 with more than four
        /// knots, degree 2 with more than six knots, or a degree above 2, or unless both directions
        /// have degree 2. The second flag additionally needs degree 1 in both directions.
        /// </summary>
        private void GetBBoxInfo(out bool isAnalytic, out bool isPlanar)
        {
            int degree1 = GetDegree(IwSrfParamType.UDirection);
            int degree2 = GetDegree(IwSrfParamType.VDirection);
            int knotsExperimental1 = GetNumberNaturalKnots(IwSrfParamType.UDirection);
            int knotsExperimental2 = GetNumberNaturalKnots(IwSrfParamType.VDirection);
            isAnalytic = true;
            // Example: degree 1 in U with 4 knots and degree 2 in V with 6 knots keeps the first
            // flag true. A cubic in either direction, or degree 2 in both, sets it false.
            if (degree1 == 1 && knotsExperimental1 > 4 || degree1 == 2 && knotsExperimental1 > 6 || degree1 > 2 || degree2 == 1 && knotsExperimental2 > 4 || degree2 == 2 && knotsExperimental2 > 6 || (degree2 > 2 || degree1 == 2 && degree2 == 2))
                isAnalytic = false;
            // A bilinear patch with four knots per direction gives true for both flags. The same
            // patch with a degree-2 V direction gives true and false.
            isPlanar = isAnalytic && 1 == degree1 && 1 == degree2;
        }

        /// <summary>
        /// Finds one surface point for a direction. A support plane is built from the enclosing
        /// sphere, with its radius enlarged by 10% and the direction reversed, and a single
        /// DropPoint solve is run between this surface on the given domain and that plane. It
        /// returns null when the plane cannot be built or the solver does not return exactly one
        /// solution.
        /// </summary>
        private IwVector3d? FindBounding(
          in IwExtent2d domain,
          in IwVector3d dir,
          in IwVector3d sphCenter,
          double sphRadius)
        {
            double radius = 1.1 * sphRadius;
            IwVector3d dir1 = -dir;
            IwSurface support = IwPrimitiveCreation.CreatePlaneFromSphere(in sphCenter, radius, in dir1);
            if (support == null)
                return new IwVector3d?();
            using (ObjectPool.CheckoutList(2, out List<IwSolution> pRetSolutions, null))
            {
                // Solves in this surface's domain against the whole natural domain of the plane.
                // The 0.01 tolerance and the single-solution request are passed straight to
                // GlobalSurfaceSolve.
                GlobalSurfaceSolve(domain, support, support.NaturalUVDomain, IwSolverOperationType.DropPoint, 0.01, new double?(), null, IwSolutionRequestedType.Single, pRetSolutions);
                if (pRetSolutions.Count != 1)
                    return new IwVector3d?();
                // The first two components of the solution's start vector are this surface's UV,
                // and that UV is then evaluated to give the 3D point.
                IwVector2d crUV = new IwVector2d(pRetSolutions[0].m_vStart[0], pRetSolutions[0].m_vStart[1]);
                return new IwVector3d?(EvaluatePoint(crUV));
            }
        }

        /// <summary>
        /// Fills points with two entries per basis direction: the point for the direction first,
        /// then the point for its negation. Any failed solve clears the list and stops, so callers
        /// see an incomplete count and give up.
        /// </summary>
        private void GetBoundingPoints(
          in IwExtent2d domain,
          in IwBasis basis,
          List<IwVector3d> points)
        {
            points.Clear();
            // Called with the default tightBBox of false, so getting the sphere never recurses
            // into the tight path.
            IwExtent3d? boundingBox = CalculateBoundingBox(in domain);
            if (!boundingBox.HasValue)
                return;
            IwExtent3d iwExtent3d = boundingBox.Value;
            iwExtent3d.ComputeSphereBound(out IwVector3d sphCenter, out double sphRadius);
            // Every FindBounding call shares one sphere, the one around the loose box of the
            // domain.
            foreach (IwVector3d iwVector3d in basis.Enumerate())
            {
                IwVector3d? bounding1 = FindBounding(in domain, in iwVector3d, in sphCenter, sphRadius);
                if (!bounding1.HasValue)
                {
                    // Clearing on failure keeps partial results out of the list. Callers test only
                    // the count.
                    points.Clear();
                    break;
                }
                points.Add(bounding1.Value);
                IwVector3d dir = -iwVector3d;
                IwVector3d? bounding2 = FindBounding(in domain, in dir, in sphCenter, sphRadius);
                if (!bounding2.HasValue)
                {
                    points.Clear();
                    break;
                }
                points.Add(bounding2.Value);
            }
        }

        /// <summary>
        /// Uses the axis-aligned basis and needs exactly six points, two for each direction the
        /// basis enumerates. Otherwise it returns null so that no partial box is produced.
        /// </summary>
        private IwExtent3d? CalculateTightBoundingBox(in IwExtent2d domain)
        {
            IwBasis basis = IwBasis.ForAABB();
            using (ObjectPool.CheckoutList(6, out List<IwVector3d> points, null))
            {
                GetBoundingPoints(in domain, in basis, points);
                // Fewer than six points means at least one drop solve failed, and the result is
                // null rather than a box built from fewer points.
                if (points.Count != 6)
                    return new IwExtent3d?();
                IwExtent3dBuilder builder = new IwExtent3dBuilder();
                builder.AddPoints(points);
                return builder.ToExtent();
            }
        }

        /// <summary>
        /// Same six-point search as CalculateTightBoundingBox, but in the caller's basis, with the
        /// points fed into a pseudo-box builder for that basis.
        /// </summary>
        private IwPseudoBox? CalculateTightPseudoBox(
          in IwExtent2d domain,
          in IwBasis basis)
        {
            using (ObjectPool.CheckoutList(6, out List<IwVector3d> points, null))
            {
                GetBoundingPoints(in domain, in basis, points);
                // A failed search returns null. It does not fall back to the control-point pseudo
                // box.
                if (points.Count != 6)
                    return new IwPseudoBox?();
                IwPseudoBoxBuilder boundsBuilder = new IwPseudoBoxBuilder(in basis);
                for (int index = 0; index < 6; ++index)
                {
                    IwVector3d iwVector3d = points[index];
                    boundsBuilder.AddPoint(in iwVector3d);
                }
                return boundsBuilder.ToPseudoBox();
            }
        }

        /// <summary>
        /// Asserts that the STEP domain lies within the natural domain to within 1e-10, then trims
        /// to it. The trim itself may snap the bounds to nearby knots.
        /// </summary>
        public override void AdjustSTEPUVDomain(IwExtent2d crNewSTEPUVDomain)
        {
            IwExtent2d crContainerDomain = NaturalUVDomain;
            if (!crNewSTEPUVDomain.IsContainedBy(in crContainerDomain, 1E-10))
                IwAssert.Fails();
            TrimWithDomain(crNewSTEPUVDomain);
        }

        /// <summary>
        /// Changes the net in place through the boundary curve's own NURBS curve. This call does
        /// not reset the knot tags and does not open an edit scope.
        /// </summary>
        public void AdjustBoundaryCurve(
          IwBSplineCurve cpNewBoundaryCurve,
          IwSrfParamType eSurfDir,
          bool bIsNewBdryAtMin,
          double dPercentAffected)
        {
            m_pNurb.AdjustBoundaryCurve(cpNewBoundaryCurve.NurbsCurve, eSurfDir, bIsNewBdryAtMin, dPercentAffected);
        }

        /// <summary>
        /// Approximates the offset by sampling an IwOffsetSurface built around this surface. The
        /// sample grid is first subdivided at the original knots, then refined to the tolerance,
        /// and the result is read back as a Bezier-form surface.
        /// </summary>
        public void ApproximateOffsetSurface(
          double dOffsetDistance,
          double dApproximationTol,
          out IwBSplineSurface rpNewSurf)
        {
            // The offset surface refers to this instance, so this surface must not change while
            // the grid samples it.
            IwSurfaceSampleGrid iwSurfaceSampleGrid = new IwSurfaceSampleGrid(new IwOffsetSurface(dOffsetDistance, this, false));
            iwSurfaceSampleGrid.OriginalKnotsSubdivide();
            iwSurfaceSampleGrid.ApproximateWithPoints(dApproximationTol);
            iwSurfaceSampleGrid.GetBezierSurface(out rpNewSurf);
        }

        /// <summary>
        /// Turns a flat list of points into a lNumRows by lNumCols grid, in the order
        /// IwArrayIndexer gives, and interpolates it globally. With a tolerance, the interpolant is
        /// then approximated again through ApproximateRationalSurface with that tolerance. Without
        /// one, the exact interpolant is returned.
        /// </summary>
        public static void ApproximatePoints(
          List<IwVector3d> crPoints,
          int lNumRows,
          int lNumCols,
          int lUDegree,
          int lVDegree,
          double? pdOptTolerance,
          out IwBSplineSurface rpNewSurf)
        {
            rpNewSurf = null;
            // Interpolation of degree p needs at least p+1 points in each direction. For example,
            // a cubic in U needs four or more rows.
            IwAssert.IsTrue(lUDegree < lNumRows && lVDegree < lNumCols);
            // crPoints must contain at least lNumRows times lNumCols entries, the range
            // IwArrayIndexer maps into.
            IwArrayIndexer iwArrayIndexer = new IwArrayIndexer(lNumRows, lNumCols);
            IwVector3d[][] crpntsUvByPoints = new IwVector3d[lNumRows][];
            for (int lRow = 0; lRow < lNumRows; ++lRow)
            {
                crpntsUvByPoints[lRow] = new IwVector3d[lNumCols];
                for (int lColumn = 0; lColumn < lNumCols; ++lColumn)
                    crpntsUvByPoints[lRow][lColumn] = crPoints[iwArrayIndexer[lRow, lColumn]];
            }
            IwNurbsSurface rpNewSurf1 = null;
            // The tolerance does not affect the interpolation itself. It only drives the second,
            // approximating pass.
            if (pdOptTolerance.HasValue)
            {
                double num = pdOptTolerance.Value;
                IwNurbsSurface.GlobalSurfInterp(crpntsUvByPoints, lUDegree, lVDegree, out rpNewSurf1);
                if (rpNewSurf1 == null)
                {
                    IwAssert.Fails();
                }
                else
                {
                    IwBSplineSurface rpNewSurf2 = new IwBSplineSurface(rpNewSurf1);
                    rpNewSurf2.ApproximateRationalSurface(num, out rpNewSurf);
                }
            }
            else
            {
                IwNurbsSurface.GlobalSurfInterp(crpntsUvByPoints, lUDegree, lVDegree, out rpNewSurf1);
                rpNewSurf = new IwBSplineSurface(rpNewSurf1);
            }
        }

        /// <summary>
        /// Samples this surface into rows of point data within the tolerance and rebuilds it with
        /// Hermite fitting. rpNewSurf is null, after a failed assertion, when the rebuild produces
        /// nothing.
        /// </summary>
        public void ApproximateRationalSurface(double dApproximationTol, out IwBSplineSurface rpNewSurf)
        {
            rpNewSurf = null;
            IwBSplineSurface orCreateSplineRepresentation = this;
            if (orCreateSplineRepresentation == null)
            {
                IwAssert.Fails();
            }
            else
            {
                List<List<IwSurfacePointData>> samples1 = new List<List<IwSurfacePointData>>();
                // The sampler fills samples1 in place, and the same nested list goes straight to
                // the Hermite reconstructor.
                IwSurfaceReconstructor.ApproximateSurfaceWithPoints(orCreateSplineRepresentation, dApproximationTol, samples1);
                IwSurfaceReconstructor.CreateSurfaceUsingHermite(samples1, true, out rpNewSurf);
                if (rpNewSurf != null)
                    return;
                IwAssert.Fails();
            }
        }

        /// <summary>
        /// Every clone is a full copy through the copy constructor, whatever options are passed.
        /// </summary>
        protected override IwObject CloneImpl(CloneUtils.CloneOpts? opts = null) => new IwBSplineSurface(this);

        /// <summary>
        /// The base form always reports no conversion. Subclasses override it when they can.
        /// </summary>
        public virtual bool TryConvertToFullAnalytics(out IwAnalyticSurface rpAnalyticSurface)
        {
            rpAnalyticSurface = null;
            return false;
        }

        /// <summary>
        /// The result comes entirely from SurfaceIdentification working on this surface.
        /// </summary>
        public override void CopyAndAddAnalytics(out IwSurface newSurface)
          => newSurface = SurfaceIdentification.CopyAndAddAnalytics(this);

        /// <summary>
        /// Corner names give the (u,v) parameter corner each point is placed at. The created net is
        /// then copied into a new wrapper.
        /// </summary>
        public static IwBSplineSurface CreateBilinearSurface(
          in IwVector3d crU0V0Corner,
          in IwVector3d crU1V0Corner,
          in IwVector3d crU0V1Corner,
          in IwVector3d crU1V1Corner)
        {
            IwNurbsSurface.CreateBilinearSurface(crU0V0Corner, crU1V0Corner, crU0V1Corner, crU1V1Corner, out IwNurbsSurface rpNewNurbsSurface);
            return new IwBSplineSurface(rpNewNurbsSurface);
        }

        /// <summary>
        /// Moves the seam of a surface closed in closedDirection. The surface is split at a
        /// fractional position and the right piece is joined back onto the left piece's start. For
        /// example, a U domain [0,4] with parametricPercentage 0.25 splits at u=1 into [0,1] and
        /// [1,4], and the [1,4] piece has [0,1] attached at its end.
        /// </summary>
        public void CreateBySplitAndJoinClosed(
          IwSrfParamType closedDirection,
          double parametricPercentage,
          out IwBSplineSurface rpNewBSplineSurface)
        {
            rpNewBSplineSurface = null;
            if (!IsClosed(NaturalUVDomain, closedDirection))
            {
                IwAssert.Fails();
            }
            else
            {
                // The same fraction goes into both coordinates, and only the one matching
                // closedDirection is used.
                IwVector2d iwVector2d = NaturalUVDomain.Evaluate(parametricPercentage, parametricPercentage);
                double dLocation = 0.0;
                dLocation = closedDirection == IwSrfParamType.UDirection ? iwVector2d.x : iwVector2d.y;
                SplitAt(dLocation, closedDirection, out IwSurface rpLeftSurface, out IwSurface rpRightSurface);
                if (rpLeftSurface == null || rpRightSurface == null)
                {
                    IwAssert.Fails();
                }
                else
                {
                    IwBSplineSurface splineRepresentation1 = rpLeftSurface.GetSplineRepresentation();
                    IwBSplineSurface splineRepresentation2 = rpRightSurface.GetSplineRepresentation();
                    if (splineRepresentation1 == null || splineRepresentation2 == null)
                    {
                        IwAssert.Fails();
                    }
                    else
                    {
                        IwExtent3d? boundingBox = CalculateBoundingBox(false);
                        // The join tolerance is 1e-5 of the bounding-box diagonal, or 1e-5 when no
                        // box is available. A diagonal of 200 gives 0.002.
                        double crTolerance = (boundingBox.HasValue ? boundingBox.Value.DiagonalVector.Length() : 1.0) * 0.00001;
                        // The right piece's max side is joined to the left piece's min side. This
                        // works because the surface is closed, so the original end meets the
                        // original start.
                        splineRepresentation2.JoinWith(closedDirection, false, splineRepresentation1, closedDirection, true, crTolerance);
                        // The left copy has been merged into the right one, so it is unlinked and
                        // only the right copy is returned.
                        splineRepresentation1.Unlink();
                        rpNewBSplineSurface = splineRepresentation2;
                    }
                }
            }
        }

        /// <summary>
        /// Builds a clamped uniform bicubic surface. Each direction gets n-2 distinct knots
        /// 0,1,2,…, with multiplicity 4 at the ends and 1 inside. For example, six U points give
        /// knots 0..3 with multiplicities 4,1,1,4, which sum to 10 = 6+3+1, as a cubic with six
        /// control points needs.
        /// </summary>
        public static void CreateControlPointSurface(
          int lUPoints,
          int lVPoints,
          IwVector3d[,] crControlPointsList,
          out IwBSplineSurface rpNewBSplineSurface)
        {
            List<int> crUKnotMultiplicities = new List<int>();
            List<int> crVKnotMultiplicities = new List<int>();
            List<double> crUKnots = new List<double>();
            List<double> crVKnots = new List<double>();
            // With at least four points per direction, the sum of multiplicities is the point
            // count plus four.
            int num1 = lUPoints - 2;
            int num2 = lVPoints - 2;
            for (int index = 0; index < num1; ++index)
            {
                crUKnotMultiplicities.Add(1);
                crUKnots.Add(index);
            }
            // Clamping the ends to multiplicity 4 (degree + 1) makes the surface pass through its
            // corner control points.
            crUKnotMultiplicities[0] = 4;
            crUKnotMultiplicities[crUKnotMultiplicities.Count - 1] = 4;
            for (int index = 0; index < num2; ++index)
            {
                crVKnotMultiplicities.Add(1);
                crVKnots.Add(index);
            }
            crVKnotMultiplicities[0] = 4;
            crVKnotMultiplicities[crVKnotMultiplicities.Count - 1] = 4;
            CreateCanonical(3, 3, crControlPointsList, crUKnotMultiplicities, crVKnotMultiplicities, crUKnots, crVKnots, IwKnotType.NurbsKnots, null, new IwExtent2d?(), out rpNewBSplineSurface, true);
        }

        /// <summary>
        /// Asserts non-negative radii and angles within [0,360] degrees before building the cone
        /// patch.
        /// </summary>
        public static IwBSplineSurface CreateConePatch(
          in IwAxis2Placement crReferenceFrame,
          double dBottomRadius,
          double dTopRadius,
          double dStartAngleDeg,
          double dEndAngleDeg,
          double dHeight,
          IwSrfParamType direction = IwSrfParamType.UDirection)
        {
            IwAssert.GreaterThanOrEqualToZero(dBottomRadius);
            IwAssert.GreaterThanOrEqualToZero(dTopRadius);
            IwAssert.RangeCheck(0.0, dStartAngleDeg, 360.0);
            IwAssert.RangeCheck(0.0, dEndAngleDeg, 360.0);
            IwNurbsSurface.CreateConePatch(crReferenceFrame, dBottomRadius, dTopRadius, dStartAngleDeg, dEndAngleDeg, dHeight, out IwNurbsSurface rpNewNurbsSurface);
            // The net is built with its default parameter order. For VDirection it is swapped
            // afterwards.
            if (direction == IwSrfParamType.VDirection)
                rpNewNurbsSurface.SwapUV();
            return new IwBSplineSurface(rpNewNurbsSurface);
        }

        /// <summary>
        /// Extends U on both sides first, then extends that result in V. The V extension therefore
        /// also covers the new U corners. The U-extended surface is only an intermediate and is
        /// released once the second call has built the result.
        /// </summary>
        public IwBSplineSurface CreateExtendedSurface(
          double dist,
          IwContinuityType extensionContinuity)
        {
            IwBSplineSurface uExtendedSurface = CreateExtendedSurface(IwSrfParamType.UDirection, IwParameterSide.BothSides, dist, extensionContinuity);
            IwBSplineSurface extendedSurface = uExtendedSurface.CreateExtendedSurface(IwSrfParamType.VDirection, IwParameterSide.BothSides, dist, extensionContinuity);
            uExtendedSurface.Unlink();
            return extendedSurface;
        }

        /// <summary>
        /// Extends the surface by a distance in one direction. A closed direction returns an
        /// unchanged copy, and a degree-1 direction falls back from G1-and-G2 to G1. For non-ruled
        /// extensions, the distance is capped when an edge running in the extension direction is a
        /// circular fillet section, using what is left of that edge's full circle.
        /// </summary>
        public IwBSplineSurface CreateExtendedSurface(
          IwSrfParamType eExtDirection,
          IwParameterSide side,
          double dExtensionDist,
          IwContinuityType eExtensionContinuity)
        {
            IwExtent2d naturalUvdomain = NaturalUVDomain;
            Span<IwVector3d> span1 = stackalloc IwVector3d[2];
            Span<IwVector3d> span2 = stackalloc IwVector3d[2];
            // Closed directions have no free edge to extend, so the copy comes back at its
            // original size.
            if (IsClosed(naturalUvdomain, eExtDirection))
                return new IwBSplineSurface(this);
            double num1 = dExtensionDist;
            // A straight direction has no curvature to carry on, so only tangent continuity is
            // requested.
            if (eExtensionContinuity == IwContinuityType.GeometricContinuity1And2 && GetDegree(eExtDirection) == 1)
                eExtensionContinuity = IwContinuityType.GeometricContinuity1;
            IwNurbsSurface rpNewNS;
            if (eExtensionContinuity != IwContinuityType.GeometricContinuity1Ruled)
            {
                IwVector2d min = naturalUvdomain.Min;
                IwVector2d max = naturalUvdomain.Max;
                IwSrfParamType direction = IwSrfParamType.UDirection;
                IwExtent1d iwExtent1d = new IwExtent1d(min.x, max.x);
                if (eExtDirection == IwSrfParamType.UDirection)
                {
                    direction = IwSrfParamType.VDirection;
                    iwExtent1d = new IwExtent1d(min.y, max.y);
                }
                // Index 0 gives the edge at the minimum of the other parameter and index 1 the
                // edge at its maximum. Extending in U examines the constant-v curves at v min and
                // v max, which run along u.
                for (int index = 0; index < 2; ++index)
                {
                    double evaluate = iwExtent1d.Evaluate(1.0 * index);
                    IwCurve rpNewIsoCurve;
                    using (PooledCreateIsoParametricCurve(direction, evaluate, 1E-10, out rpNewIsoCurve))
                    {
                        IwBSplineCurve rpSplineCrv;
                        using (rpNewIsoCurve.PooledGetNURBS(true, out rpSplineCrv))
                        {
                            double fractionalDistance = 0.0;
                            double dEndTangentDelta = 0.0;
                            double a = 1.0;
                            IwAxis2Placement pStart = new IwAxis2Placement(false);
                            // The fillet test uses 1% of the requested distance as its tolerance.
                            rpSplineCrv.TestForFilletCrossSection(num1 * 0.01, out bool isFillet, out int rlCrossSectionNumber, out fractionalDistance, out dEndTangentDelta, out a, ref pStart);
                            // Edges that are not fillet sections, or whose section number is 2 or
                            // 10, leave the distance unchanged.
                            if (!isFillet || rlCrossSectionNumber == 2 || rlCrossSectionNumber == 10)
                                continue;
                            IwExtent1d naturalInterval = rpSplineCrv.NaturalInterval;
                            rpSplineCrv.Evaluate(naturalInterval.Min, 1, true, span1);
                            rpSplineCrv.Evaluate(naturalInterval.Max, 1, true, span2);
                            IwAxis2Placement pAxisPlacement = new IwAxis2Placement(false);
                            // Fits a circle through the edge's end points and end tangents. Its
                            // angle output is in degrees, and dEndTangentDelta is overwritten by
                            // this call.
                            IwGeometryUtilities.CircleFromPointsTangents(span1[0], span1[1], span2[0], span2[1], 2.0, out bool isCircle, ref pAxisPlacement, out dEndTangentDelta, out double startAngle, out double endAngle);
                            if (isCircle)
                            {
                                // The remaining angle is a full turn minus the arc's span. For
                                // example, a 90° arc leaves 3π/2 ≈ 4.712 rad, which is halved to
                                // 2.356 when both sides are extended. With a delta of 2 the cap
                                // becomes 4.712.
                                double num2 = 6.2831853071795862 - Math.Abs(IwMath.DegreesToRadians(endAngle - startAngle));
                                if (side == IwParameterSide.BothSides)
                                    num2 /= 2.0;
                                // The cap only ever lowers num1, so the smallest cap over both
                                // edges wins.
                                double num3 = dEndTangentDelta * num2;
                                if (num1 > num3)
                                    num1 = num3;
                            }
                        }
                    }
                }
            }
            rpNewNS = null;
            // The extension uses the possibly reduced distance. A null result asserts and returns
            // null.
            NurbPointer.CreateDistanceExtendedSurface(eExtDirection, side, num1, eExtensionContinuity, out rpNewNS);
            if (rpNewNS == null)
            {
                IwAssert.Fails();
                return null;
            }
            return new IwBSplineSurface(rpNewNS);
        }

        /// <summary>
        /// Convenience form that extends both ends of the chosen direction.
        /// </summary>
        public IwBSplineSurface CreateExtendedSurface(
          IwSrfParamType extDirection,
          double dist,
          IwContinuityType extensionContinuity)
        {
            return CreateExtendedSurface(extDirection, IwParameterSide.BothSides, dist, extensionContinuity);
        }

        /// <summary>
        /// Extends a copy of this surface until the requested domain fits, then trims it to that
        /// domain. The min corner and the max corner are each handled by one UV extension, and
        /// every replaced intermediate is unlinked. The original size and the periodic flags are
        /// read once from the original domain and passed to both extensions.
        /// </summary>
        public void CreateExtendedTrimmedSurface(
          IwExtent2d crNewUVDomain,
          IwContinuityType eExtensionContinuity,
          out IwSurface rpResult)
        {
            rpResult = null;
            IwExtent2d naturalUvdomain = NaturalUVDomain;
            IwVector2d diagonalVector = naturalUvdomain.DiagonalVector;
            bool bIsPeriodicOnU = false;
            bool bIsPeriodicOnV = false;
            if (IsPeriodic(naturalUvdomain, IwSrfParamType.UDirection))
                bIsPeriodicOnU = true;
            if (IsPeriodic(naturalUvdomain, IwSrfParamType.VDirection))
                bIsPeriodicOnV = true;
            // Every extension works on this copy, so the original surface is never changed.
            IwBSplineSurface iwBsplineSurface1 = new IwBSplineSurface(this);
            // A corner inside the natural domain, within 1e-10, needs no extension.
            if (!naturalUvdomain.ContainsPoint2d(crNewUVDomain.Min, 1E-10))
            {
                iwBsplineSurface1.CreateUVExtendedSurface(crNewUVDomain.Min, eExtensionContinuity, bIsPeriodicOnU, bIsPeriodicOnV, diagonalVector, out IwBSplineSurface rpExtended);
                if (rpExtended != null)
                {
                    iwBsplineSurface1.Unlink();
                    iwBsplineSurface1 = rpExtended;
                }
                else
                    IwAssert.Fails();
            }
            // Tested against the original domain, not against the domain after the min-corner
            // extension.
            if (!naturalUvdomain.ContainsPoint2d(crNewUVDomain.Max, 1E-10))
            {
                iwBsplineSurface1.CreateUVExtendedSurface(crNewUVDomain.Max, eExtensionContinuity, bIsPeriodicOnU, bIsPeriodicOnV, diagonalVector, out IwBSplineSurface rpExtended);
                if (rpExtended != null)
                {
                    iwBsplineSurface1.Unlink();
                    iwBsplineSurface1 = rpExtended;
                }
                else
                    IwAssert.Fails();
            }
            // rpResult and the trimmed surface are the same object, so the trim on the next line
            // changes what the caller receives.
            rpResult = iwBsplineSurface1;
            iwBsplineSurface1.TrimWithDomain(crNewUVDomain);
        }

        /// <summary>
        /// Builds the curve of constant parameter eSurfParam, so UDirection fixes u and gives a
        /// curve running along v. With pOptDomain, that domain replaces the natural one for the
        /// range check, and the curve is trimmed to the domain's range in the other parameter.
        /// </summary>
        public override void CreateIsoParametricCurve(
          IwSrfParamType eSurfParam,
          double dIsoParameter,
          double d3DTolerance,
          out IwCurve rpNewIsoCurve,
          IwExtent2d? pOptDomain)
        {
            rpNewIsoCurve = null;
            IwExtent2d naturalUvdomain = NaturalUVDomain;
            if (pOptDomain.HasValue)
                naturalUvdomain = pOptDomain.Value;
            double num1;
            double num2;
            if (eSurfParam == IwSrfParamType.UDirection)
            {
                num1 = naturalUvdomain.Min.x;
                num2 = naturalUvdomain.Max.x;
            }
            else
            {
                num1 = naturalUvdomain.Min.y;
                num2 = naturalUvdomain.Max.y;
            }
            // A parameter within 1e-5 of either end is clamped silently. For example, 1.000004 on
            // [0,1] becomes 1. Anything further out asserts and is then clamped anyway.
            if (dIsoParameter < num1 || num2 < dIsoParameter)
            {
                IwExtent1d iwExtent1d = new IwExtent1d(num1, num2);
                if (!iwExtent1d.IsValueOnBoundary(dIsoParameter, 1E-05))
                    IwAssert.Fails();
                dIsoParameter = iwExtent1d.ClampValue(dIsoParameter);
            }
            IwNurbsCurve orignal = m_pNurb.CreateIsoParametricCurve(eSurfParam, dIsoParameter);
            // Trimming uses the opposite coordinate because the curve runs along the other
            // parameter.
            if (pOptDomain.HasValue)
            {
                IwExtent2d iwExtent2d = pOptDomain.Value;
                if (eSurfParam == IwSrfParamType.UDirection)
                {
                    IwExtent1d domain = new IwExtent1d(iwExtent2d.Min.y, iwExtent2d.Max.y);
                    if (orignal.Trim(domain) != IwStatus.Success)
                        IwAssert.Fails("IwBSplineSurface.CreateIsoParametricCurve");
                }
                else
                {
                    IwExtent1d domain = new IwExtent1d(iwExtent2d.Min.x, iwExtent2d.Max.x);
                    if (orignal.Trim(domain) != IwStatus.Success)
                        IwAssert.Fails("IwBSplineSurface.CreateIsoParametricCurve");
                }
            }
            // The NURBS curve is wrapped with the leading argument 3, the same value
            // CreateIsoParametricCurve's pooled counterpart passes.
            rpNewIsoCurve = new IwBSplineCurve(3, orignal);
        }

        /// <summary>
        /// The sweep is built from the curve's NURBS form, and the created net is copied into a new
        /// wrapper.
        /// </summary>
        public static IwBSplineSurface CreateLinearSweep(
          IwBSplineCurve curveToSweep,
          IwVector3d sweepVector)
        {
            IwNurbsSurface.CreateLinearSweep(curveToSweep.NurbsCurve, sweepVector, out IwNurbsSurface rpNewNurbsSurface);
            return new IwBSplineSurface(rpNewNurbsSurface);
        }

        /// <summary>
        /// The mirrored net comes from the held net and is copied into a new wrapper.
        /// </summary>
        public override IwSurface CreateMirrorSurface(in IwAxis2Placement crMirrorPlane) => new IwBSplineSurface(m_pNurb.CreateMirrorSurface(crMirrorPlane));

        /// <summary>
        /// Gets the generic offset from the base class, then tries to approximate it with a
        /// polygon-based offsetter (argument 6). If the offsetter gives nothing, the generic offset
        /// surface is returned in its place.
        /// </summary>
        public override void CreateOffsetSurface(
          double dSignedOffsetDistance,
          double dApproximationTolerance,
          List<IwSurface> rOffsetSurfaces)
        {
            rOffsetSurfaces.Clear();
            List<IwSurface> rOffsetSurfaces1 = new List<IwSurface>();
            // The base call fills its own list, and its first entry has to be an IwOffsetSurface.
            base.CreateOffsetSurface(dSignedOffsetDistance, dApproximationTolerance, rOffsetSurfaces1);
            IwOffsetSurface crOffsetSurface = rOffsetSurfaces1[0] as IwOffsetSurface;
            IwAssert.NotNull(crOffsetSurface);
            // The offsetter writes straight into the caller's list, which was cleared above.
            new IwSurfaceOffsetter(crOffsetSurface).CreateOffsetWithPolygon(dApproximationTolerance, 6, rOffsetSurfaces);
            // Any offsetter result takes priority, and the generic offset is then dropped.
            if (rOffsetSurfaces.Count > 0)
                return;
            if (rOffsetSurfaces1.Count != 1)
                IwAssert.Fails();
            rOffsetSurfaces.Add(rOffsetSurfaces1[0]);
        }

        /// <summary>
        /// The ruled result is cast with as, so any other surface type from the creator comes back
        /// as null.
        /// </summary>
        public static void CreateRuledSurfaceFromSynchCurves(
          IwBSplineCurve crCurve1,
          IwBSplineCurve crCurve2,
          IwSrfParamType eLinearSurfParam,
          out IwBSplineSurface rpNewBSplineSurface)
        {
            rpNewBSplineSurface = IwRuledSurfaceCreator.CreateRuledSurface(crCurve1, crCurve2, eLinearSurfParam, 1E-10) as IwBSplineSurface;
        }

        /// <summary>
        /// Two construction paths. With both rails and at least two sections, copies of the rails
        /// and the sections go to CreateRationalCrosssectionsSweeperSurface, and only those
        /// arguments are used. Otherwise the NURBS forms of the sections, rails and derivative
        /// surfaces are skinned at degree 3 and the result is checked for validity.
        /// </summary>
        public static void CreateSkinnedSurface(
          List<IwBSplineCurve> crCrossSectionCurves,
          bool bSyncronized,
          IwSrfParamType eCrossSectionSurfParam,
          double dApproximationTol,
          IwBSplineCurve pRail1,
          IwBSplineCurve pRail2,
          bool bRail1UsedAsSpineCurve,
          List<double> pIntersectionsWithRails,
          IwBSplineSurface[] pDerivSurf,
          out IwBSplineSurface rpNewBSplineSurface,
          int? lOptDegree = null)
        {
            rpNewBSplineSurface = null;
            // The rail path sweeps rail copies, so the caller's rail objects are not handed to the
            // sweeper.
            if (pRail1 != null && pRail2 != null && crCrossSectionCurves.Count >= 2)
            {
                List<IwBSplineCurve> railCurves = new List<IwBSplineCurve>();
                IwBSplineCurve iwBsplineCurve1 = new IwBSplineCurve(pRail1);
                IwBSplineCurve iwBsplineCurve2 = new IwBSplineCurve(pRail2);
                railCurves.Add(iwBsplineCurve1);
                railCurves.Add(iwBsplineCurve2);
                List<IwBSplineCurve> crossSections = new List<IwBSplineCurve>();
                crossSections.AddRange(crCrossSectionCurves);
                CreateRationalCrosssectionsSweeperSurface(railCurves, crossSections, out rpNewBSplineSurface);
                if (rpNewBSplineSurface != null)
                    return;
                IwAssert.Fails();
            }
            else
            {
                // A rail used as spine needs that rail and the rail intersection parameters.
                if (bRail1UsedAsSpineCurve)
                {
                    IwAssert.NotNull(pRail1);
                    IwAssert.NotNull(pIntersectionsWithRails);
                }
                // The knots of both rails are synchronized before skinning. When the 1e-5
                // tolerance throws, the attempt is repeated at 1e-10.
                if (pRail1 != null && pRail2 != null)
                {
                    List<IwBSplineCurve> crCurves = new List<IwBSplineCurve>(16);
                    crCurves.Add(pRail1);
                    crCurves.Add(pRail2);
                    try
                    {
                        IwBSplineCurve.SyncronizeKnotsOfCurves(crCurves, 1E-05, 0.0);
                    }
                    catch
                    {
                        IwBSplineCurve.SyncronizeKnotsOfCurves(crCurves, 1E-10, 0.0);
                    }
                }
                List<double> varKnots = new List<double>();
                if (pRail2 != null)
                    pRail2.GetKnots(varKnots);
                if (pRail1 != null)
                    pRail1.GetKnots(varKnots);
                List<IwNurbsCurve> iwNurbsCurveList = new List<IwNurbsCurve>();
                foreach (IwBSplineCurve crossSectionCurve in crCrossSectionCurves)
                    iwNurbsCurveList.Add(crossSectionCurve.NurbsCurve);
                IwNurbsCurve rail1 = null;
                IwNurbsCurve rail2 = null;
                if (pRail1 != null)
                    rail1 = pRail1.NurbsCurve;
                if (pRail2 != null)
                    rail2 = pRail2.NurbsCurve;
                IwNurbsSurface[] pDerivSurf1 = new IwNurbsSurface[2];
                if (pDerivSurf != null)
                {
                    if (pDerivSurf[0] != null)
                        pDerivSurf1[0] = pDerivSurf[0].m_pNurb;
                    if (pDerivSurf[1] != null)
                        pDerivSurf1[1] = pDerivSurf[1].m_pNurb;
                }
                // The degree of 3 is fixed here, and the derivative surfaces are passed as their
                // held nets, or null where not supplied.
                IwNurbsSurface.CreateSkinnedSurface(3, iwNurbsCurveList, bSyncronized, eCrossSectionSurfParam, dApproximationTol, rail1, rail2, bRail1UsedAsSpineCurve, pIntersectionsWithRails, pDerivSurf1, out IwNurbsSurface rpNewNurbsSurface);
                rpNewBSplineSurface = new IwBSplineSurface(rpNewNurbsSurface);
                // A failed validity check only asserts. The surface is still returned.
                if (rpNewBSplineSurface.PassesValidityCheck(IwValidityCheckType.CheckAll, dApproximationTol, out IwValidityCheckType _))
                    return;
                IwAssert.Fails();
            }
        }

        /// <summary>
        /// Returns whichever test point lies farther from its nearest standard point, and testPt1
        /// on a tie. For example, if testPt1 is 0.1 from a standard point and testPt2 is 2.0 from
        /// both, testPt2 is returned.
        /// </summary>
        private static IwVector3d FindNonCoincidentPoint(
          IwVector3d standardPt1,
          IwVector3d standardPt2,
          IwVector3d testPt1,
          IwVector3d testPt2)
        {
            // For each test point, its distance to the nearer of the two standard points.
            double num1 = Math.Min(standardPt1.DistanceBetween(testPt1), standardPt2.DistanceBetween(testPt1));
            double num2 = Math.Min(standardPt1.DistanceBetween(testPt2), standardPt2.DistanceBetween(testPt2));
            return num1 >= num2 ? testPt1 : testPt2;
        }

        /// <summary>
        /// Revolves the curve through a full 360° and trims it to the box from UV (0,0) to the
        /// dropped point's u and the top of v. For example, a drop at u=0.25 on a surface whose v
        /// reaches 1 keeps [0,0.25]x[0,1].
        /// </summary>
        public static IwStatus CreateRevolutionSurfaceFromArcs(
          IwBSplineCurve pGenCurve,
          IwVector3d drop3DPoint,
          IwVector3d crOrigin,
          IwVector3d crAxisDir,
          out IwBSplineSurface rpNewBSplineSurface)
        {
            rpNewBSplineSurface = null;
            // Returns Error only when the revolution could not be built.
            IwBSplineSurface crSourceSurface = CreateSurfOfRevolution(pGenCurve, crOrigin, crAxisDir, 360.0, false);
            if (crSourceSurface == null)
                return IwStatus.Error;
            crSourceSurface.DropPoint(drop3DPoint, out IwVector2d rUVPoint, new double?());
            // The trim box always starts at UV (0,0) and is grown to take in the second corner.
            IwExtent2d crBaseSurfSize = new IwExtent2d(new IwVector2d(0.0, 0.0));
            IwExtent2d iwExtent2d = crBaseSurfSize.GetWithAddedPoint(new IwVector2d(rUVPoint.x, crSourceSurface.NaturalUVDomain.Max.y));
            crSourceSurface.TrimWithDomain(iwExtent2d);
            rpNewBSplineSurface = crSourceSurface;
            return IwStatus.Success;
        }

        /// <summary>
        /// A cubic curve collapsed to one point, ruled against itself, gives a surface whose every
        /// point is that position.
        /// </summary>
        public static IwBSplineSurface CreateDegenerateSurface(in IwVector3d position)
        {
            IwBSplineCurve.CreateDegenerateCurve(3, in position, out IwBSplineCurve rpNewBSplineCurve);
            return IwRuledSurfaceCreator.CreateRuledSurface(rpNewBSplineCurve, rpNewBSplineCurve, IwSrfParamType.UDirection, 1E-10) as IwBSplineSurface;
        }

        /// <summary>
        /// The optional scale curve goes in as its NURBS form, or as null, and the created net is
        /// copied into a new wrapper.
        /// </summary>
        public static void CreateSweptSurface(
          IwBSplineCurve cpSectionCurve,
          IwBSplineCurve cpTrajectoryCurve,
          IwBSplineCurve cpOptScaleCurve,
          bool bDoTranslationalSweep,
          double dApproximationTol,
          out IwBSplineSurface rpNewSurf)
        {
            IwNurbsCurve rpScaleCrv = null;
            if (cpOptScaleCurve != null)
                rpScaleCrv = cpOptScaleCurve.NurbsCurve;
            IwNurbsSurface.CreateSweptSurface(cpSectionCurve.NurbsCurve, cpTrajectoryCurve.NurbsCurve, rpScaleCrv, bDoTranslationalSweep, dApproximationTol, out IwNurbsSurface rpNewSurf1);
            rpNewSurf = new IwBSplineSurface(rpNewSurf1);
        }

        /// <summary>
        /// Wraps the NURBS swung surface built from the two curves' NURBS forms and the scale
        /// factor.
        /// </summary>
        public static void CreateSwungSurface(
          IwBSplineCurve cpSectionCurve,
          IwBSplineCurve cpTrajectoryCurve,
          double dScaleFactor,
          out IwBSplineSurface rpNewSurf)
        {
            IwNurbsSurface.CreateSwungSurface(cpSectionCurve.NurbsCurve, cpTrajectoryCurve.NurbsCurve, dScaleFactor, out IwNurbsSurface rpNewSurf1);
            rpNewSurf = new IwBSplineSurface(rpNewSurf1);
        }

        /// <summary>
        /// Extends the surface so that crUV lies inside it. In a periodic direction the coordinate
        /// is shifted by one period into the domain. In a non-periodic direction it is pushed
        /// outward to the domain edge plus a whole number of base sizes. rpExtended stays null when
        /// crUV already lies in the domain.
        /// </summary>
        public void CreateUVExtendedSurface(
          IwVector2d crUV,
          IwContinuityType eExtensionContinuity,
          bool bIsPeriodicOnU,
          bool bIsPeriodicOnV,
          IwVector2d crBaseSurfSize,
          out IwBSplineSurface rpExtended)
        {
            rpExtended = null;
            IwExtent2d naturalUvdomain = NaturalUVDomain;
            IwVector2d point = crUV;
            // Periodic wrap by exactly one base size. For example, domain [0,2] with size 2 maps
            // u=-0.5 to 1.5.
            if (bIsPeriodicOnU)
            {
                if (crUV.x < naturalUvdomain.Min.x)
                    point.x = crUV.x + crBaseSurfSize.x;
                else if (crUV.x > naturalUvdomain.Max.x)
                    point.x = crUV.x - crBaseSurfSize.x;
            }
            if (bIsPeriodicOnV)
            {
                if (crUV.y < naturalUvdomain.Min.y)
                    point.y = crUV.y + crBaseSurfSize.y;
                else if (crUV.y > naturalUvdomain.Max.y)
                    point.y = crUV.y - crBaseSurfSize.y;
            }
            // The containment test uses the caller's unwrapped UV, so only points already inside
            // the domain end the call here.
            if (naturalUvdomain.ContainsPoint2d(in crUV, 1E-10))
                return;
            // For u below the minimum, steps out in multiples of the size. With domain [0,2], size
            // 2 and u=-3, the target starts at -2 and moves to -4, which becomes the new u. The
            // step counter asserts after 100 steps but does not stop the loop.
            if (!bIsPeriodicOnU)
            {
                if (point.x < naturalUvdomain.Min.x)
                {
                    // The first candidate is already one full size beyond the edge, so every
                    // extension is at least one base size long.
                    double num = naturalUvdomain.Min.x - crBaseSurfSize.x;
                    int num2 = 0;
                    while (point.x < num)
                    {
                        num -= crBaseSurfSize.x;
                        ++num2;
                        if (num2 > 100)
                            IwAssert.Fails();
                    }
                    point.x = num;
                }
                else if (point.x > naturalUvdomain.Max.x)
                {
                    double num = naturalUvdomain.Max.x + crBaseSurfSize.x;
                    int num2 = 0;
                    while (point.x > num)
                    {
                        num += crBaseSurfSize.x;
                        ++num2;
                        if (num2 > 100)
                            IwAssert.Fails();
                    }
                    point.x = num;
                }
            }
            if (!bIsPeriodicOnV)
            {
                if (point.y < naturalUvdomain.Min.y)
                {
                    double num = naturalUvdomain.Min.y - crBaseSurfSize.y;
                    int num2 = 0;
                    while (point.y < num)
                    {
                        num -= crBaseSurfSize.y;
                        ++num2;
                        if (num2 > 100)
                            IwAssert.Fails();
                    }
                    point.y = num;
                }
                else if (point.y > naturalUvdomain.Max.y)
                {
                    double num = naturalUvdomain.Max.y + crBaseSurfSize.y;
                    int num2 = 0;
                    while (point.y > num)
                    {
                        num += crBaseSurfSize.y;
                        ++num2;
                        if (num2 > 100)
                            IwAssert.Fails();
                    }
                    point.y = num;
                }
            }
            NurbPointer.CreateUVExtendedSurface(point, eExtensionContinuity, bIsPeriodicOnU, bIsPeriodicOnV, out IwNurbsSurface rpExtended1);
            rpExtended = new IwBSplineSurface(rpExtended1);
        }

        /// <summary>
        /// lNewDegree is the target degree, not an increment. For example, asking for 5 on a cubic
        /// raises the degree by 2. A target at or below the current degree does nothing except
        /// reset the knot tags.
        /// </summary>
        public virtual void DegreeElevate(IwSrfParamType eDirectionToElevate, int lNewDegree)
        {
            ResetKnotTypes();
            if (eDirectionToElevate == IwSrfParamType.UDirection)
            {
                int lNewDegree1 = lNewDegree - m_pNurb.DegreeU;
                if (lNewDegree1 <= 0)
                    return;
                m_pNurb.DegreeElevateSurface(eDirectionToElevate, lNewDegree1);
            }
            else
            {
                int lNewDegree2 = lNewDegree - m_pNurb.DegreeV;
                if (lNewDegree2 <= 0)
                    return;
                m_pNurb.DegreeElevateSurface(eDirectionToElevate, lNewDegree2);
            }
        }

        /// <summary>
        /// Without bMaxReduce, reduces the direction by one step and passes the held call a
        /// tolerance of 1E+20 instead of dTolerance. With it, reduces a copy step by step and keeps
        /// the last copy that stays within dTolerance of the original. It stops at degree 1.
        /// </summary>
        public virtual void DegreeReduction(
          double dTolerance,
          bool bMaxReduce,
          IwSrfParamType eDirectionToReduce)
        {
            ResetKnotTypes();
            if (!bMaxReduce)
            {
                // dTolerance plays no part in this single-step branch.
                m_pNurb.DegreeReduceSurface(eDirectionToReduce, 1E+20);
            }
            else
            {
                IwExtent2d naturalUvdomain = NaturalUVDomain;
                IwNurbsSurface nurbsSurface1 = new IwNurbsSurface(m_pNurb);
                bool flag = false;
                // Each pass compares a candidate one degree lower than the last accepted net. When
                // even the first candidate fails, the original degree stays.
                while (!flag)
                {
                    if (nurbsSurface1.GetDegree(eDirectionToReduce) == 1)
                    {
                        m_pNurb = nurbsSurface1;
                        break;
                    }
                    IwNurbsSurface nurbsSurface2 = new IwNurbsSurface(nurbsSurface1);
                    nurbsSurface2.DegreeReduceSurface(eDirectionToReduce, 1E+20);
                    bool flag2 = false;
                    for (int index1 = 0; index1 <= 100; ++index1)
                    {
                        for (int index2 = 0; index2 <= 100; ++index2)
                        {
                            double x = 1.0 * index1 / 100.0;
                            double y = 1.0 * index2 / 100.0;
                            // EvaluatePoint reads the held net, which is not replaced until the
                            // loop ends, so every candidate is measured against the unreduced
                            // surface and errors from earlier steps do not pile up.
                            EvaluatePoint(naturalUvdomain.Evaluate(x, y), out IwVector3d rPoint);
                            nurbsSurface2.EvaluatePoint(naturalUvdomain.Evaluate(x, y), out IwVector3d rPoint2);
                            if (rPoint.DistanceBetween(rPoint2) > dTolerance)
                                flag2 = true;
                        }
                    }
                    // Any of the 101x101 = 10201 samples farther apart than dTolerance rejects the
                    // candidate.
                    if (flag2)
                    {
                        m_pNurb = nurbsSurface1;
                        break;
                    }
                    nurbsSurface1 = nurbsSurface2;
                }
            }
        }

        /// <summary>
        /// Exact first derivatives are returned, so the approximate form here gives the same values
        /// as the exact one.
        /// </summary>
        public override void EvaluateApprox1stDerivatives(
          IwVector2d crUV,
          bool bUFromLeft,
          bool bVFromLeft,
          out IwVector3d rPoint,
          out IwVector3d rDU,
          out IwVector3d rDV)
        {
            Evaluate1stDerivatives(crUV, bUFromLeft, bVFromLeft, out rPoint, out rDU, out rDV);
        }

        /// <summary>
        /// Returns the degree+1 nonzero basis values in one direction, and their derivatives up to
        /// the third, at a parameter. startPoint is the first control index they multiply, the span
        /// index minus the degree. For example, a cubic at span 5 gives startPoint 2 and count 4,
        /// so control points 2 to 5.
        /// </summary>
        public void EvaluateDeBoor(
          double parameter,
          IwSrfParamType surfaceParameter,
          int numDerivatives,
          bool bFromLeft,
          out int startPoint,
          out int count,
          out List<double> deBoorDeriv0,
          out List<double> deBoorDeriv1,
          out List<double> deBoorDeriv2,
          out List<double> deBoorDeriv3)
        {
            deBoorDeriv0 = new List<double>();
            deBoorDeriv1 = new List<double>();
            deBoorDeriv2 = new List<double>();
            deBoorDeriv3 = new List<double>();
            int num1 = surfaceParameter == IwSrfParamType.UDirection ? m_pNurb.DegreeU : m_pNurb.DegreeV;
            Span<double> span = stackalloc double[(numDerivatives + 1) * (num1 + 1)];
            Span2d<double> dest = new Span2d<double>(span, numDerivatives + 1, num1 + 1);
            int rlInternalSpan;
            if (surfaceParameter == IwSrfParamType.UDirection)
                m_pNurb.m_uBasis.ComputeBasisDerivatives(parameter, bFromLeft, numDerivatives, dest, out rlInternalSpan);
            else
                m_pNurb.m_vBasis.ComputeBasisDerivatives(parameter, bFromLeft, numDerivatives, dest, out rlInternalSpan);
            // Lists for derivative orders above numDerivatives stay empty, and orders above 3 are
            // computed but not copied.
            startPoint = rlInternalSpan - num1;
            count = num1 + 1;
            // One value per row for each of the degree+1 basis functions, read from the
            // stack-allocated (numDerivatives+1) by (degree+1) grid.
            for (int index = 0; index <= num1; ++index)
            {
                deBoorDeriv0.Add(dest[0, index]);
                if (numDerivatives >= 1)
                    deBoorDeriv1.Add(dest[1, index]);
                if (numDerivatives >= 2)
                    deBoorDeriv2.Add(dest[2, index]);
                if (numDerivatives >= 3 && deBoorDeriv3 != null)
                    deBoorDeriv3.Add(dest[3, index]);
            }
        }

        /// <summary>
        /// Evaluates up to the larger requested derivative order in one call and copies only the
        /// [0..lHighestUDeriv, 0..lHighestVDeriv] block. The fixed 8x8 scratch grid limits each
        /// order to 7.
        /// </summary>
        public override void EvaluateSimple(
          IwVector2d crUV,
          int lHighestUDeriv,
          int lHighestVDeriv,
          bool bUFromLeft,
          bool bVFromLeft,
          bool bOnlyUpperHalf,
          Span2d<IwVector3d> aDerivatives)
        {
            // Stack scratch space avoids a heap allocation on every evaluation.
            Span<IwVector3d> span = stackalloc IwVector3d[8 * 8];
            Span2d<IwVector3d> dest = new Span2d<IwVector3d>(span, 8, 8);
            int num = Math.Max(lHighestUDeriv, lHighestVDeriv);
            m_pNurb.Evaluate(crUV, num, bOnlyUpperHalf, bUFromLeft, bVFromLeft, dest);
            for (int index1 = 0; index1 <= lHighestUDeriv; ++index1)
            {
                for (int index2 = 0; index2 <= lHighestVDeriv; ++index2)
                    aDerivatives[index1, index2] = dest[index1, index2];
            }
        }

        /// <summary>
        /// Only the held net is evaluated, with no domain check in this wrapper.
        /// </summary>
        public override void EvaluatePoint(IwVector2d crUV, out IwVector3d rPoint) => m_pNurb.EvaluatePoint(crUV, out rPoint);

        public void EvaluatePointOnExtendedSurface(IwVector2d crUV, out IwVector3d rPnt) => m_pNurb.EvaluatePointOnExtendedSurface(crUV, out rPnt);

        public void FindSpans(
          IwVector2d crUV,
          bool bUFromLeft,
          bool bVFromBottom,
          out int rUIndex,
          out int rVIndex)
        {
            m_pNurb.FindSpans(crUV, bUFromLeft, bVFromBottom, out rUIndex, out rVIndex);
        }

        public void FindSpan(
          IwSrfParamType direction,
          double parameter,
          bool fromLeft,
          out int index)
        {
            m_pNurb.FindSpan(direction, parameter, fromLeft, out index);
        }

        /// <summary>
        /// Finds the knot spans covering the box crUV ± crUVSize after clamping both corners to the
        /// natural domain. The min corner is searched with the from-left and from-bottom flags set,
        /// and the max corner with them cleared.
        /// </summary>
        public void FindSpanRange(
          IwVector2d crUV,
          IwVector2d crUVSize,
          out int rUIndexMin,
          out int rUIndexMax,
          out int rVIndexMin,
          out int rVIndexMax)
        {
            IwVector2d pointToClamp1 = crUV - crUVSize;
            IwVector2d pointToClamp2 = crUV + crUVSize;
            IwExtent2d naturalUvdomain = NaturalUVDomain;
            // Clamping keeps a box that reaches past the edge from producing span indices outside
            // the net.
            IwVector2d iwVector2d1 = naturalUvdomain.ClampPoint2d(in pointToClamp1);
            IwVector2d iwVector2d2 = naturalUvdomain.ClampPoint2d(in pointToClamp2);
            m_pNurb.FindSpans(iwVector2d1, true, true, out rUIndexMin, out rVIndexMin);
            m_pNurb.FindSpans(iwVector2d2, false, false, out rUIndexMax, out rVIndexMax);
        }

        /// <summary>
        /// rControlPts is a flat net indexed u*lNumV + v. UDirection collects every u at v =
        /// lColumnIndex, and the other direction collects every v at u = lColumnIndex. For example,
        /// with lNumU=3 and lNumV=4, the U column 1 is indices 1, 5 and 9.
        /// </summary>
        public void GetControlColumn(
          List<IwVector3d> rControlPts,
          int lNumU,
          int lNumV,
          IwSrfParamType eSurfColumnType,
          int lColumnIndex,
          List<IwVector3d> rColumnPts,
          List<double> pOptWeights = null,
          List<double> pOptColumnWeights = null)
        {
            rColumnPts.Clear();
            if (eSurfColumnType == IwSrfParamType.UDirection)
            {
                for (int index = 0; index < lNumU; ++index)
                {
                    // Successive u rows are lNumV entries apart in the flat layout.
                    int index1 = index * lNumV + lColumnIndex;
                    rColumnPts.Add(rControlPts[index1]);
                    // Weights are copied only when both weight lists are given, and
                    // pOptColumnWeights is appended to without being cleared.
                    if (pOptWeights != null && pOptColumnWeights != null)
                        pOptColumnWeights.Add(pOptWeights[index1]);
                }
            }
            else
            {
                for (int index = 0; index < lNumV; ++index)
                {
                    int index1 = lColumnIndex * lNumV + index;
                    rColumnPts.Add(rControlPts[index1]);
                    if (pOptWeights != null && pOptColumnWeights != null)
                        pOptColumnWeights.Add(pOptWeights[index1]);
                }
            }
        }

        /// <summary>
        /// The inverse of GetControlColumn: writes rColumnPts back into the same flat positions,
        /// using the same u*lNumV + v layout.
        /// </summary>
        public static void SetControlColumn(
          List<IwVector3d> rControlPts,
          int lNumU,
          int lNumV,
          IwSrfParamType eSurfColumnType,
          int lColumnIndex,
          List<IwVector3d> rColumnPts)
        {
            if (eSurfColumnType == IwSrfParamType.UDirection)
            {
                for (int index = 0; index < lNumU; ++index)
                {
                    int index1 = index * lNumV + lColumnIndex;
                    rControlPts[index1] = rColumnPts[index];
                }
            }
            else
            {
                for (int index = 0; index < lNumV; ++index)
                {
                    int index1 = lColumnIndex * lNumV + index;
                    rControlPts[index1] = rColumnPts[index];
                }
            }
        }

        /// <summary>
        /// Returns Euclidean control points. UDirection varies u at v = index, and VDirection
        /// varies v at u = index. Any other direction leaves the list empty.
        /// </summary>
        public void GetControlPointsColumnOrRow(
          IwSrfParamType direction,
          int index,
          List<IwVector3d> cpts)
        {
            cpts.Clear();
            int controlPoints1 = GetNumberControlPoints(IwSrfParamType.UDirection);
            int controlPoints2 = GetNumberControlPoints(IwSrfParamType.VDirection);
            if (direction == IwSrfParamType.UDirection)
            {
                for (int index1 = 0; index1 < controlPoints1; ++index1)
                {
                    GetControlPoint(IwControlPointFormType.NonRational, index1, index, out IwVector3d rControlPoint, out double _);
                    cpts.Add(rControlPoint);
                }
            }
            else
            {
                if (direction != IwSrfParamType.VDirection)
                    return;
                for (int index1 = 0; index1 < controlPoints2; ++index1)
                {
                    GetControlPoint(IwControlPointFormType.NonRational, index, index1, out IwVector3d rControlPoint, out double _);
                    cpts.Add(rControlPoint);
                }
            }
        }

        /// <summary>
        /// Exports the net in flat form. Knots come as distinct values with multiplicities, and
        /// control points are stored u-major (index u*NumV + v). For example, on a 2x3 net, point
        /// (1,2) lands at index 5. Rational nets have their stored points divided by the weights.
        /// Non-rational nets return an empty weight list.
        /// </summary>
        public void GetCanonical(
          out int rlUDegree,
          out int rlVDegree,
          List<IwVector3d> rControlPointsList,
          List<int> rUKnotMultiplicities,
          List<int> rVKnotMultiplicities,
          List<double> rUKnots,
          List<double> rVKnots,
          out IwKnotType reKnotType,
          List<double> rWeights)
        {
            rlUDegree = m_pNurb.DegreeU;
            rlVDegree = m_pNurb.DegreeV;
            m_pNurb.GetKnots(IwSrfParamType.UDirection, rUKnots, rUKnotMultiplicities);
            m_pNurb.GetKnots(IwSrfParamType.VDirection, rVKnots, rVKnotMultiplicities);
            // Only the U knot tag is reported, so a round trip through SetCanonical gives both
            // directions the U tag.
            reKnotType = m_eUKnotType;
            rControlPointsList.Clear();
            ArrayListUtils.SetSize(rControlPointsList, m_pNurb.NumUCtrlPts * m_pNurb.NumVCtrlPts);
            rWeights.Clear();
            ArrayListUtils.SetSize(rWeights, m_pNurb.NumUCtrlPts * m_pNurb.NumVCtrlPts);
            IwVector3d iwVector3d = new IwVector3d();
            bool flag1 = IsRational();
            int index = 0;
            bool flag2 = false;
            for (int index1 = 0; index1 < m_pNurb.NumUCtrlPts; ++index1)
            {
                for (int index2 = 0; index2 < m_pNurb.NumVCtrlPts; ++index2)
                {
                    // Stored control points are divided by their weight below, which gives
                    // Euclidean coordinates for rational nets.
                    iwVector3d = m_pNurb.m_controlPoints[index1, index2];
                    if (flag1)
                    {
                        flag2 = true;
                        rWeights[index] = m_pNurb.m_weights[index1, index2];
                        iwVector3d.x = iwVector3d.x / rWeights[index];
                        iwVector3d.y = iwVector3d.y / rWeights[index];
                        iwVector3d.z = iwVector3d.z / rWeights[index];
                    }
                    // index advances through the flat list in step with the nested loops, so the
                    // order is u-major.
                    rControlPointsList[index++] = iwVector3d;
                }
            }
            // The weights were sized for every point but are filled only for rational nets, so a
            // non-rational net clears them.
            if (flag2)
                return;
            rWeights.Clear();
        }

        public int GetNumberNaturalKnots(IwSrfParamType eSurfParam)
        {
            IwNurbsSurface pNurb = m_pNurb;
            return eSurfParam == IwSrfParamType.UDirection ? pNurb.NumUKnots : pNurb.NumVKnots;
        }

        public int GetNumberControlPoints(IwSrfParamType eSurfParam)
        {
            IwNurbsSurface pNurb = m_pNurb;
            return eSurfParam == IwSrfParamType.UDirection ? pNurb.NumUCtrlPts : pNurb.NumVCtrlPts;
        }

        /// <summary>
        /// Copies entries lStartIndex..lEndIndex of the full knot vector into adKnots starting at
        /// index 0. adKnots must already hold enough elements. For example, a start of 2 and an end
        /// of 4 fill adKnots[0..2].
        /// </summary>
        public void GetKnotsExpert(
          IwSrfParamType eSurfParam,
          int lStartIndex,
          int lEndIndex,
          List<double> adKnots)
        {
            List<double> varKnots;
            if (eSurfParam == IwSrfParamType.UDirection)
            {
                varKnots = m_pNurb.KnotVectorU;
                IwAssert.IsTrue(lEndIndex < m_pNurb.NumUKnots);
            }
            else
            {
                varKnots = m_pNurb.KnotVectorV;
                IwAssert.IsTrue(lEndIndex < m_pNurb.NumVKnots);
            }
            IwAssert.IsTrue(lStartIndex <= lEndIndex);
            // Assignment by index, not Add, so a list that is too short throws here.
            for (int index = lStartIndex; index <= lEndIndex; ++index)
                adKnots[index - lStartIndex] = varKnots[index];
        }

        /// <summary>
        /// Reads one control point through the expert reader with zero strides, so every value
        /// lands at the front of a four-slot buffer. The weight stays 1 for the NonRational form,
        /// which never writes the fourth slot.
        /// </summary>
        public void GetControlPoint(
          IwControlPointFormType eCtrlPointForm,
          int lUIndex,
          int lVIndex,
          out IwVector3d rControlPoint,
          out double rdWeight)
        {
            double[] adControlPoints = new double[4]
            {
        0.0,
        0.0,
        0.0,
        1.0
            };
            // Start index equals end index in both directions, so exactly one point is read.
            GetControlPointsExpert(eCtrlPointForm, lUIndex, lUIndex, lVIndex, lVIndex, 0, 0, adControlPoints);
            rControlPoint = new IwVector3d(adControlPoints[0], adControlPoints[1], adControlPoints[2]);
            rdWeight = adControlPoints[3];
        }

        /// <summary>
        /// Copies the control points in the given index ranges into adControlPoints at
        /// i*lCtrlPointUStride + j*lCtrlPointVStride, where i and j count from the start indices.
        /// NonRational writes three values per point, the other two forms write four. For a packed
        /// four-value layout, VStride is 4 and UStride is 4 times the number of V points read.
        /// </summary>
        public void GetControlPointsExpert(
          IwControlPointFormType eCtrlPointForm,
          int lStartUIndex,
          int lEndUIndex,
          int lStartVIndex,
          int lEndVIndex,
          int lCtrlPointUStride,
          int lCtrlPointVStride,
          double[] adControlPoints)
        {
            IwNurbsSurface nurb = m_pNurb;
            IwAssert.IsTrue(lStartUIndex <= lEndUIndex);
            IwAssert.IsTrue(lEndUIndex < nurb.NumUCtrlPts);
            IwAssert.IsTrue(lStartVIndex <= lEndVIndex);
            IwAssert.IsTrue(lEndVIndex < nurb.NumVCtrlPts);
            bool flag = IsRational();
            int num1 = 0;
            for (int index1 = lStartUIndex; index1 <= lEndUIndex; ++index1)
            {
                int num2 = 0;
                for (int index2 = lStartVIndex; index2 <= lEndVIndex; ++index2)
                {
                    IwVector4d homCtrlPt = m_pNurb.GetHomCtrlPt(index1, index2);
                    double x = homCtrlPt.x;
                    double y = homCtrlPt.y;
                    double z = homCtrlPt.z;
                    double w = homCtrlPt.w;
                    // The offset is relative to the start of the range, so reading a sub-block
                    // still fills the buffer from index 0.
                    int index3 = num1 * lCtrlPointUStride + num2 * lCtrlPointVStride;
                    // NonRational divides by w only when the net is rational. Otherwise the
                    // homogeneous values are copied unchanged.
                    if (eCtrlPointForm == IwControlPointFormType.NonRational)
                    {
                        if (flag)
                        {
                            adControlPoints[index3] = x / w;
                            adControlPoints[index3 + 1] = y / w;
                            adControlPoints[index3 + 2] = z / w;
                        }
                        else
                        {
                            adControlPoints[index3] = x;
                            adControlPoints[index3 + 1] = y;
                            adControlPoints[index3 + 2] = z;
                        }
                    }
                    // Homogeneous output copies x, y, z and w as stored.
                    if (eCtrlPointForm == IwControlPointFormType.HomogeneousRational)
                    {
                        adControlPoints[index3] = x;
                        adControlPoints[index3 + 1] = y;
                        adControlPoints[index3 + 2] = z;
                        adControlPoints[index3 + 3] = w;
                    }
                    // Euclidean-rational output is the projected point followed by its weight.
                    if (eCtrlPointForm == IwControlPointFormType.EuclidianRational)
                    {
                        adControlPoints[index3] = x / w;
                        adControlPoints[index3 + 1] = y / w;
                        adControlPoints[index3 + 2] = z / w;
                        adControlPoints[index3 + 3] = w;
                    }
                    ++num2;
                }
                ++num1;
            }
        }

        public override int GetDegree(IwSrfParamType eSurfParam) => eSurfParam != IwSrfParamType.UDirection ? m_pNurb.DegreeV : m_pNurb.DegreeU;

        public IwNurbsSurface NurbPointer => m_pNurb;

        /// <summary>
        /// With no net, the caller's list is left untouched.
        /// </summary>
        public override void GetKnots(IwSrfParamType eSurfParam, List<double> rKnots) => m_pNurb?.GetKnots(eSurfParam, rKnots);

        public List<double> GetKnots(IwSrfParamType eSurfParam)
        {
            List<double> rKnots = new List<double>();
            GetKnots(eSurfParam, rKnots);
            return rKnots;
        }

        public override void GetKnots(
          IwSrfParamType eSurfParam,
          List<double> rKnots,
          List<int> pKnotMultiplicities)
        {
            m_pNurb.GetKnots(eSurfParam, rKnots, pKnotMultiplicities);
        }

        public void GetFullKnots(IwSrfParamType eSurfParam, List<double> rKnots) => m_pNurb.GetFullKnots(eSurfParam, rKnots);

        /// <summary>
        /// Scans only interior knots, so the end multiplicities are ignored. The result is 1 when
        /// there are none. For example, multiplicities 4,1,2,4 give 2.
        /// </summary>
        public int GetMaxInternalKnotMulitplicity(IwSrfParamType eSurfParam)
        {
            List<double> rKnots = new List<double>();
            List<int> pKnotMultiplicities = new List<int>();
            m_pNurb.GetKnots(eSurfParam, rKnots, pKnotMultiplicities);
            int internalKnotMulitplicity = 1;
            // Indices 1 to Count-2 skip the first and last distinct knots.
            for (int index = 1; index < pKnotMultiplicities.Count - 1; ++index)
                internalKnotMulitplicity = Math.Max(internalKnotMulitplicity, pKnotMultiplicities[index]);
            return internalKnotMulitplicity;
        }

        /// <summary>
        /// Asking for the domain with no net calls MakeNurb first. In this class that only asserts,
        /// and subclasses may build the net there.
        /// </summary>
        public override IwExtent2d NaturalUVDomain
        {
            get
            {
                if (m_pNurb == null)
                    MakeNurb();
                return m_pNurb.NaturalUVDomain;
            }
        }

        public void InsertOneKnot(
          double dNewKnot,
          int lNumKnotInsertions,
          IwSrfParamType eSurfParam)
        {
            using (new IwAObject.EditScoper(this, false))
                m_pNurb.InsertKnot(eSurfParam, dNewKnot, lNumKnotInsertions);
        }

        /// <summary>
        /// Raises every distinct knot to a multiplicity equal to the degree in each direction, U
        /// first and then V. For example, a cubic with multiplicities 4,1,2,4 gains two copies of
        /// the second knot and one of the third. End knots already at degree+1 gain nothing.
        /// </summary>
        public void InsertBezierKnots()
        {
            using (new IwAObject.EditScoper(this, false))
            {
                ResetKnotTypes();
                List<double> varKnots = new List<double>(32);
                List<int> pKnotMultiplicities = new List<int>(32);
                List<double> crNewKnots = new List<double>(32);
                GetKnots(IwSrfParamType.UDirection, varKnots, pKnotMultiplicities);
                int degree1 = GetDegree(IwSrfParamType.UDirection);
                for (int index1 = 0; index1 < pKnotMultiplicities.Count; ++index1)
                {
                    // Adds degree minus the current multiplicity copies. Knots already at or above
                    // the degree get none.
                    for (int index2 = pKnotMultiplicities[index1]; index2 < degree1; ++index2)
                        crNewKnots.Add(varKnots[index1]);
                }
                // U is refined before V knots are read. The V knot data does not change with U
                // refinement, so the V pass sees the correct values.
                InsertKnots(IwSrfParamType.UDirection, crNewKnots);
                crNewKnots.Clear();
                GetKnots(IwSrfParamType.VDirection, varKnots, pKnotMultiplicities);
                int degree2 = GetDegree(IwSrfParamType.VDirection);
                for (int index1 = 0; index1 < pKnotMultiplicities.Count; ++index1)
                {
                    for (int index2 = pKnotMultiplicities[index1]; index2 < degree2; ++index2)
                        crNewKnots.Add(varKnots[index1]);
                }
                InsertKnots(IwSrfParamType.VDirection, crNewKnots);
            }
        }

        /// <summary>
        /// An empty list returns at once, without an edit scope and without resetting the knot
        /// tags.
        /// </summary>
        public void InsertKnots(IwSrfParamType eSurfParam, List<double> rNewKnots)
        {
            if (rNewKnots.Count == 0)
                return;
            using (new IwAObject.EditScoper(this, false))
            {
                m_pNurb.RefineKnotVector(rNewKnots, eSurfParam);
                ResetKnotTypes();
            }
        }

        /// <summary>
        /// Inserts evenly spaced knots into each knot interval so that the approximate iso-curve
        /// distance across an interval is split into pieces of about dDistance. For example, a
        /// measured distance of 3.5 with a dDistance of 1 inserts three knots at 1/4, 1/2 and 3/4
        /// of that interval.
        /// </summary>
        public void InsertKnotsByDistance(IwSrfParamType eSurfParam, double dDistance)
        {
            IwAssert.Fails();
            ResetKnotTypes();
            List<double> varKnots = new List<double>(256);
            List<double> crNewKnots = new List<double>(256);
            IwExtent2d naturalUvdomain = NaturalUVDomain;
            GetKnots(eSurfParam, varKnots);
            for (int index = 1; index < varKnots.Count; ++index)
            {
                IwExtent1d iwExtent1d = new IwExtent1d(varKnots[index - 1], varKnots[index]);
                // Intervals shorter than 1e-5 are skipped, so repeated knots get no inserts.
                if (iwExtent1d.Length >= 0.00001)
                {
                    CalculateApproxIsoCurveDistance(eSurfParam, naturalUvdomain, iwExtent1d, 5, 4, out double dDistance1);
                    // Truncation means an interval shorter than dDistance receives no new knots.
                    int num = (int)(dDistance1 / dDistance);
                    for (int lStep = 0; lStep < num; ++lStep)
                    {
                        double dParam = (lStep + 1.0) / (num + 1.0);
                        crNewKnots.Add(iwExtent1d.Evaluate(dParam));
                    }
                }
            }
            if (crNewKnots.Count <= 0)
                return;
            InsertKnots(eSurfParam, crNewKnots);
        }

        /// <summary>
        /// Interpolates the point grid exactly with GlobalSurfInterp. Points are arranged by
        /// IwArrayIndexer as in ApproximatePoints, and the degrees must be below the row and column
        /// counts.
        /// </summary>
        public static void InterpolatePoints(
          List<IwVector3d> crPoints,
          int lNumRows,
          int lNumCols,
          int lUDegree,
          int lVDegree,
          List<IwBSplineCurve> cpOptBdryCurves,
          List<double> cpOptUParams,
          List<double> cpOptVParams,
          IwCurveParameterizationType eParametrization,
          out IwBSplineSurface rpNewSurf)
        {
            IwAssert.IsTrue(lUDegree < lNumRows && lVDegree < lNumCols);
            IwArrayIndexer iwArrayIndexer = new IwArrayIndexer(lNumRows, lNumCols);
            IwVector3d[][] crpntsUvByPoints = new IwVector3d[lNumRows][];
            for (int lRow = 0; lRow < lNumRows; ++lRow)
            {
                crpntsUvByPoints[lRow] = new IwVector3d[lNumCols];
                for (int lColumn = 0; lColumn < lNumCols; ++lColumn)
                    crpntsUvByPoints[lRow][lColumn] = crPoints[iwArrayIndexer[lRow, lColumn]];
            }
            IwNurbsSurface.GlobalSurfInterp(crpntsUvByPoints, lUDegree, lVDegree, out IwNurbsSurface rpNewSurf1);
            rpNewSurf = new IwBSplineSurface(rpNewSurf1);
        }

        public override bool IsRational() => m_pNurb.IsRational();

        /// <summary>
        /// Joins pOther to this surface along eSurfDir. pOther is first aligned in place (swapping
        /// UV, reversing directions) so that the first surface ends where the second begins. If the
        /// midpoints of the meeting edges are farther apart than the tolerance, pOther is also
        /// reversed across the seam. The held nets are joined last.
        /// </summary>
        public void JoinWith(
          IwSrfParamType eSurfDir,
          bool bIsAtMin,
          IwBSplineSurface pOther,
          IwSrfParamType eOtherSurfDir,
          bool bIsOtherAtMin,
          double dTolerance)
        {
            IwAssert.NotNull(pOther);
            IwBSplineSurface iwBsplineSurface1 = this;
            IwBSplineSurface iwBsplineSurface2 = pOther;
            // Swapping changes pOther itself, and the caller sees that change.
            if (eSurfDir != eOtherSurfDir)
                iwBsplineSurface2.SwapUV();
            // This surface at min and the other at max: the other comes first. Both at min: the
            // other is reversed and comes first. Both at max: the other is reversed and this comes
            // first. This at max and the other at min needs no change.
            if (bIsAtMin && !bIsOtherAtMin)
            {
                IwBSplineSurface iwBsplineSurface3 = iwBsplineSurface1;
                iwBsplineSurface1 = iwBsplineSurface2;
                iwBsplineSurface2 = iwBsplineSurface3;
            }
            else if (bIsAtMin && bIsOtherAtMin)
            {
                iwBsplineSurface2.Reverse(eSurfDir);
                IwBSplineSurface iwBsplineSurface3 = iwBsplineSurface1;
                iwBsplineSurface1 = iwBsplineSurface2;
                iwBsplineSurface2 = iwBsplineSurface3;
            }
            else if (!bIsAtMin && !bIsOtherAtMin)
                iwBsplineSurface2.Reverse(eSurfDir);
            IwExtent2d naturalUvdomain1 = iwBsplineSurface1.NaturalUVDomain;
            IwExtent2d naturalUvdomain2 = iwBsplineSurface2.NaturalUVDomain;
            IwVector3d rPoint;
            IwVector3d rPoint2;
            IwVector2d crUV;
            IwVector2d crUV2;
            // Compares the middle of the first surface's max edge with the middle of the second
            // surface's min edge in the join direction.
            if (eSurfDir == IwSrfParamType.UDirection)
            {
                crUV = naturalUvdomain1.Evaluate(1.0, 0.5);
                crUV2 = naturalUvdomain2.Evaluate(0.0, 0.5);
            }
            else
            {
                crUV = naturalUvdomain1.Evaluate(0.5, 1.0);
                crUV2 = naturalUvdomain2.Evaluate(0.5, 0.0);
            }
            iwBsplineSurface1.EvaluatePoint(crUV, out rPoint);
            iwBsplineSurface2.EvaluatePoint(crUV2, out rPoint2);
            // A gap here means the cross direction runs the opposite way. After one reversal, the
            // check is repeated and asserts if the edges still do not meet.
            if (rPoint.DistanceBetween(in rPoint2) > dTolerance)
            {
                IwSrfParamType eSurfDir1 = IwSrfParamType.VDirection;
                if (eSurfDir == IwSrfParamType.VDirection)
                    eSurfDir1 = IwSrfParamType.UDirection;
                // Whichever local variable holds pOther is the one reversed, so this surface keeps
                // its orientation.
                if (iwBsplineSurface1 == this)
                    iwBsplineSurface2.Reverse(eSurfDir1);
                else
                    iwBsplineSurface1.Reverse(eSurfDir1);
                iwBsplineSurface2.EvaluatePoint(crUV2, out rPoint2);
                if (rPoint.DistanceBetween(in rPoint2) > dTolerance)
                    IwAssert.Fails();
            }
            // When this surface ended up first, it joins at its max side to the other's min side.
            // Otherwise it joins at its min side to the other's max side.
            IwNurbsSurface nurbPointer1 = NurbPointer;
            IwNurbsSurface nurbPointer2 = iwBsplineSurface1.NurbPointer;
            IwNurbsSurface nurbPointer3 = iwBsplineSurface2.NurbPointer;
            if (nurbPointer2 == null || nurbPointer3 == null)
            {
                IwAssert.Fails();
            }
            else if (nurbPointer1 == nurbPointer2)
                nurbPointer1.JoinWith(eSurfDir, false, pOther.NurbPointer, eOtherSurfDir, true, dTolerance);
            else
                nurbPointer1.JoinWith(eSurfDir, true, pOther.NurbPointer, eOtherSurfDir, false, dTolerance);
        }

        /// <summary>
        /// The base form has no way to build a net, so it only asserts when the net is missing.
        /// Subclasses override it to create one.
        /// </summary>
        public virtual void MakeNurb()
        {
            if (m_pNurb != null)
                return;
            IwAssert.Fails();
        }

        /// <summary>
        /// Rejects a knot vector whose end multiplicity exceeds degree+1 or whose interior
        /// multiplicity exceeds the degree, in either direction. It then rejects a singular point
        /// at the domain's midpoint and finally runs the base checks. For example, a cubic with
        /// multiplicities 4,1,3,4 passes the knot checks, but a 5 at either end or a 4 inside
        /// fails.
        /// </summary>
        public override bool PassesValidityCheck(
          IwValidityCheckType eChecks,
          double distTol,
          out IwValidityCheckType reCheckFailed)
        {
            IwSrfParamType rSolverType;
            reCheckFailed = IwValidityCheckType.CheckNone;
            List<double> varKnots = new List<double>();
            List<int> pKnotMultiplicities = new List<int>();
            GetKnots(IwSrfParamType.UDirection, varKnots, pKnotMultiplicities);
            int degree1 = GetDegree(IwSrfParamType.UDirection);
            // An end multiplicity above degree+1 is reported as CheckDefinition.
            if (pKnotMultiplicities[0] > degree1 + 1)
            {
                reCheckFailed = IwValidityCheckType.CheckDefinition;
                return false;
            }
            if (pKnotMultiplicities[pKnotMultiplicities.Count - 1] > degree1 + 1)
            {
                reCheckFailed = IwValidityCheckType.CheckDefinition;
                return false;
            }
            // An interior multiplicity above the degree would break the curve at that knot, and it
            // is also rejected as CheckDefinition.
            for (int index = 1; index < pKnotMultiplicities.Count - 1; ++index)
            {
                if (pKnotMultiplicities[index] > degree1)
                {
                    reCheckFailed = IwValidityCheckType.CheckDefinition;
                    return false;
                }
            }
            GetKnots(IwSrfParamType.VDirection, varKnots, pKnotMultiplicities);
            int degree2 = GetDegree(IwSrfParamType.VDirection);
            if (pKnotMultiplicities[0] > degree2 + 1)
            {
                reCheckFailed = IwValidityCheckType.CheckDefinition;
                return false;
            }
            if (pKnotMultiplicities[pKnotMultiplicities.Count - 1] > degree2 + 1)
            {
                reCheckFailed = IwValidityCheckType.CheckDefinition;
                return false;
            }
            for (int index = 1; index < pKnotMultiplicities.Count - 1; ++index)
            {
                if (pKnotMultiplicities[index] > degree2)
                {
                    reCheckFailed = IwValidityCheckType.CheckDefinition;
                    return false;
                }
            }
            // Only the single midpoint is tested for a singularity.
            IwVector2d mid = NaturalUVDomain.Mid;
            return !IsSingularity(mid, distTol, out rSolverType) && base.PassesValidityCheck(eChecks, distTol, out reCheckFailed);
        }

        /// <summary>
        /// Both flags remove knots in both directions with one call, and a single flag removes only
        /// that direction. With neither flag nothing is removed, but the knot tags have still been
        /// reset.
        /// </summary>
        public void RemoveKnots(
          double dApproximationTol,
          bool bRemoveUKnots,
          bool bRemoveVKnots)
        {
            using (new IwAObject.EditScoper(this, false))
            {
                ResetKnotTypes();
                if (bRemoveUKnots & bRemoveVKnots)
                    m_pNurb.RemoveAllKnots(dApproximationTol);
                else if (bRemoveUKnots)
                    m_pNurb.RemoveAllUKnots(dApproximationTol);
                else
                {
                    if (!bRemoveVKnots)
                        return;
                    m_pNurb.RemoveAllVKnots(dApproximationTol);
                }
            }
        }

        /// <summary>
        /// Tries the removal lNumKnotsRemoval times and sums what each call reports. Calls continue
        /// even after one reports zero.
        /// </summary>
        public void RemoveOneKnot(
          double dKnot,
          int lNumKnotsRemoval,
          IwSrfParamType eSurfParam,
          double dApproximationTol,
          out int rlNumKnotsRemoved)
        {
            using (new IwAObject.EditScoper(this, false))
            {
                rlNumKnotsRemoved = 0;
                // The running total may end below lNumKnotsRemoval when the tolerance blocks some
                // removals.
                for (int index = 0; index < lNumKnotsRemoval; ++index)
                    rlNumKnotsRemoved += m_pNurb.KnotRemoval(eSurfParam, dKnot, dApproximationTol);
            }
        }

        public void Reparameterize(IwExtent2d crNewDomain)
        {
            using (new IwAObject.EditScoper(this, false))
                m_pNurb.EditParameterization(crNewDomain);
        }

        public void ReparametrizeWithArcLength() => IwAssert.Fails();

        public override void Reverse(IwSrfParamType eSurfParam)
        {
            using (new IwAObject.EditScoper(this, false))
                m_pNurb.ReverseParameterization(eSurfParam);
        }

        /// <summary>
        /// Builds a temporary surface from the canonical data and exchanges nets, so this surface
        /// takes the new net and the temporary keeps the old one.
        /// </summary>
        public void SetCanonical(
          int lUDegree,
          int lVDegree,
          IwVector3d[,] crControlPointsList,
          List<int> crUKnotMultiplicities,
          List<int> crVKnotMultiplicities,
          List<double> crUKnots,
          List<double> crVKnots,
          IwKnotType eKnotType,
          double[,] cpOptWeights)
        {
            // Passing true as the last argument and no domain, the same way every CreateCanonical
            // call in this class does.
            CreateCanonical(lUDegree, lVDegree, crControlPointsList, crUKnotMultiplicities, crVKnotMultiplicities, crUKnots, crVKnots, eKnotType, cpOptWeights, new IwExtent2d?(), out IwBSplineSurface rpNewBSplineSurface, true);
            using (new IwAObject.EditScoper(this, false))
                SwapNurbs(rpNewBSplineSurface);
        }

        /// <summary>
        /// Rebuilds the 2D arrays from flat u-major lists. The control-point count per direction is
        /// the total multiplicity minus the degree minus one. For example, multiplicities 4,1,4
        /// (total 9) at degree 3 give five points.
        /// </summary>
        public void SetCanonical(
          int lUDegree,
          int lVDegree,
          List<IwVector3d> crControlPointsList,
          List<int> crUKnotMultiplicities,
          List<int> crVKnotMultiplicities,
          List<double> crUKnots,
          List<double> crVKnots,
          IwKnotType eKnotType,
          List<double> cpOptWeights)
        {
            int num1 = 0;
            foreach (int num2 in crUKnotMultiplicities)
                num1 += num2;
            int num3 = 0;
            foreach (int num2 in crVKnotMultiplicities)
                num3 += num2;
            // This uses the standard B-spline relation: knots = control points + degree + 1.
            int lNumUCtrlPts = num1 - lUDegree - 1;
            int lNumVCtrlPts = num3 - lVDegree - 1;
            double[,] crWeights = null;
            if (cpOptWeights != null)
                crWeights = new double[lNumUCtrlPts, lNumVCtrlPts];
            IwVector3d[,] controlPointsList = new IwVector3d[lNumUCtrlPts, lNumVCtrlPts];
            int num4 = 0;
            for (int lReplaceU = 0; lReplaceU < lNumUCtrlPts; ++lReplaceU)
            {
                for (int lReplaceV = 0; lReplaceV < lNumVCtrlPts; ++lReplaceV)
                {
                    if (crWeights != null)
                        crWeights[lReplaceU, lReplaceV] = cpOptWeights[num4];
                    controlPointsList[lReplaceU, lReplaceV] = crControlPointsList[num4++];
                }
            }
            // When cpOptWeights is null the net is created without weights.
            CreateCanonical(lUDegree, lVDegree, controlPointsList, crUKnotMultiplicities, crVKnotMultiplicities, crUKnots, crVKnots, eKnotType, crWeights, new IwExtent2d?(), out IwBSplineSurface rpNewBSplineSurface, true);
            using (new IwAObject.EditScoper(this, false))
            {
                SwapNurbs(rpNewBSplineSurface);
                // After the swap the temporary holds the old net, and it is unlinked.
                rpNewBSplineSurface.Unlink();
            }
        }

        public void SetControlPoint(
          IwControlPointFormType eCtrlPointForm,
          int lUIndex,
          int lVIndex,
          IwVector3d crControlPoint,
          double dWeight)
        {
            using (new IwAObject.EditScoper(this, false))
                m_pNurb.SetControlPoint(eCtrlPointForm, lUIndex, lVIndex, crControlPoint, dWeight);
        }

        /// <summary>
        /// Replaces the net with one built from raw knot and control-point arrays. Points are read
        /// at i*UStride + j*VStride. Euclidean-rational input is multiplied by its weight, and
        /// NonRational input gets weight 1 and no weight array. For unclamped input, each knot list
        /// gains a copy of its first and last entry. For example, U knots 0..5 become
        /// 0,0,1,2,3,4,5,5, which gives 8-degree-1 control points.
        /// </summary>
        public void SetExpert(
          int lUDegree,
          int lVDegree,
          IwEndKnotFormType eEndKnotForm,
          int lUNumKnots,
          List<double> cadUKnots,
          int lVNumKnots,
          List<double> cadVKnots,
          IwControlPointFormType eCtrlPointForm,
          int lCtrlPointUStride,
          int lCtrlPointVStride,
          double[] cadCtrlPoints)
        {
            if (GetType().ToString() != "Teltazo.SolidsSharp.IwBSplineSurface")
                IwAssert.Fails();
            // The counts are raised by two so that the lists and the control-point counts include
            // the added end knots.
            if (eEndKnotForm == IwEndKnotFormType.UnClamppedKnots)
            {
                lUNumKnots += 2;
                lVNumKnots += 2;
            }
            int lNumUCtrlPts = lUNumKnots - lUDegree - 1;
            int lNumVCtrlPts = lVNumKnots - lVDegree - 1;
            List<double> crUKnots = ArrayListUtils.CreateListWithSize(lUNumKnots, 0.0);
            List<double> crVKnots = ArrayListUtils.CreateListWithSize(lVNumKnots, 0.0);
            IwVector3d[,] controlPointsList = new IwVector3d[lNumUCtrlPts, lNumVCtrlPts];
            double[,] cpOptWeights = new double[lNumUCtrlPts, lNumVCtrlPts];
            int num1 = 0;
            int num2 = 0;
            // Writes the first input knot, restores the original counts for the copy loop, and
            // leaves the write position one slot ahead.
            if (eEndKnotForm == IwEndKnotFormType.UnClamppedKnots)
            {
                crUKnots[num1++] = cadUKnots[0];
                crVKnots[num2++] = cadVKnots[0];
                lUNumKnots -= 2;
                lVNumKnots -= 2;
            }
            for (int index = 0; index < lUNumKnots; ++index)
                crUKnots[num1++] = cadUKnots[index];
            for (int index = 0; index < lVNumKnots; ++index)
                crVKnots[num2++] = cadVKnots[index];
            // After the copy, the write position is at the final slot, which receives the last
            // input knot again.
            if (eEndKnotForm == IwEndKnotFormType.UnClamppedKnots)
            {
                crUKnots[num1] = cadUKnots[lUNumKnots - 1];
                crVKnots[num2] = cadVKnots[lVNumKnots - 1];
            }
            for (int index1 = 0; index1 < lNumUCtrlPts; ++index1)
            {
                for (int index2 = 0; index2 < lNumVCtrlPts; ++index2)
                {
                    int index3 = index1 * lCtrlPointUStride + index2 * lCtrlPointVStride;
                    double num3 = cadCtrlPoints[index3];
                    double num4 = cadCtrlPoints[index3 + 1];
                    double num5 = cadCtrlPoints[index3 + 2];
                    double num6 = 1.0;
                    // Only the two rational forms read a fourth value per point.
                    if (eCtrlPointForm != IwControlPointFormType.NonRational)
                        num6 = cadCtrlPoints[index3 + 3];
                    else
                        num6 = 1.0;
                    // Multiplying the Euclidean coordinates by the weight gives the same
                    // homogeneous form that the HomogeneousRational input already uses.
                    if (eCtrlPointForm == IwControlPointFormType.EuclidianRational)
                    {
                        num3 *= num6;
                        num4 *= num6;
                        num5 *= num6;
                    }
                    controlPointsList[index1, index2].x = num3;
                    controlPointsList[index1, index2].y = num4;
                    controlPointsList[index1, index2].z = num5;
                    cpOptWeights[index1, index2] = num6;
                }
            }
            using (new IwAObject.EditScoper(this, false))
            {
                // Dropping the weight array makes the new net non-rational, even though weights of
                // 1 were filled in.
                if (eCtrlPointForm == IwControlPointFormType.NonRational)
                    cpOptWeights = null;
                m_pNurb = new IwNurbsSurface(crUKnots, crVKnots, lUDegree, lVDegree, controlPointsList, cpOptWeights);
                m_bNurbIsBorrowed = false;
                m_eUKnotType = IwKnotType.UnspecifiedKnots;
                m_eVKnotType = IwKnotType.UnspecifiedKnots;
            }
        }

        /// <summary>
        /// Holds the given net by reference without copying it. The knot tags are reset before the
        /// edit scope opens.
        /// </summary>
        public void SetFromNurbs(IwNurbsSurface pNurbsSurface)
        {
            ResetKnotTypes();
            using (new IwAObject.EditScoper(this, false))
                m_pNurb = pNurbsSurface;
        }

        /// <summary>
        /// The same replacement without an edit scope. SwapNurbs calls this while its own scopes
        /// are open.
        /// </summary>
        public void SetNurbPointer(IwNurbsSurface pNurbSurface)
        {
            ResetKnotTypes();
            m_pNurb = pNurbSurface;
        }

        /// <summary>
        /// Clamps the held net in place and then resets the knot tags, inside one edit scope.
        /// </summary>
        public void ClampSurface()
        {
            using (new IwAObject.EditScoper(this, false))
            {
                m_pNurb.ClampSurface();
                ResetKnotTypes();
            }
        }

        /// <summary>
        /// Splits at dParam, which must lie in the natural range of that direction to within 1e-10.
        /// Otherwise it asserts and both outputs are null. The parameter is first snapped to an
        /// interior knot within 1e-8*(1+|dParam|), for example 3e-8 at dParam=2. The two new nets
        /// are wrapped without copying.
        /// </summary>
        public override void SplitAt(
          double dParam,
          IwSrfParamType eSurfParam,
          out IwSurface rpLeftSurface,
          out IwSurface rpRightSurface)
        {
            rpLeftSurface = null;
            rpRightSurface = null;
            ResetKnotTypes();
            // The tolerance grows with the size of the parameter, so large parameter values still
            // snap.
            double dTolerance = 1E-08 * (1.0 + Math.Abs(dParam));
            IwExtent2d naturalUvdomain = NaturalUVDomain;
            if (eSurfParam == IwSrfParamType.UDirection)
            {
                IwExtent1d iwExtent1d = new IwExtent1d(naturalUvdomain.Min.x, naturalUvdomain.Max.x);
                if (!iwExtent1d.ContainsValue(dParam, 1E-10))
                {
                    IwAssert.Fails();
                    return;
                }
            }
            else
            {
                IwExtent1d iwExtent1d = new IwExtent1d(naturalUvdomain.Min.y, naturalUvdomain.Max.y);
                if (!iwExtent1d.ContainsValue(dParam, 1E-10))
                {
                    IwAssert.Fails();
                    return;
                }
            }
            // Snapping lets a split parameter that nearly hits a knot use that knot.
            dParam = m_pNurb.SnapToInteriorKnots(eSurfParam, dParam, dTolerance);
            m_pNurb.Subdivision(eSurfParam, dParam, out IwNurbsSurface rpLeftNurbsSurface, out IwNurbsSurface rpRightNurbsSurface);
            rpLeftSurface = new IwBSplineSurface(rpLeftNurbsSurface, false);
            rpRightSurface = new IwBSplineSurface(rpRightNurbsSurface, false);
        }

        /// <summary>
        /// Inverts a point to UV within crAnalDomain. The first solution gives the UV. A single
        /// solution is Interior. With several, the location becomes USeam, VSeam or UVSeam when the
        /// UV lies on a closed boundary, and Pole when the UV is singular, which overrides any
        /// seam.
        /// </summary>
        public virtual void STEPInversion(
          IwExtent2d crAnalDomain,
          IwVector3d crPointOnSurf,
          double dDistanceTolerance,
          out IwVector2d rdAnalUVParameter,
          out IwLocationType reLocation)
        {
            rdAnalUVParameter = new IwVector2d();
            reLocation = IwLocationType.Interior;
            using (ObjectPool.CheckoutList(4, out List<IwSolution> pRetSolutions, null))
            {
                // Asks for all solutions because several on a closed surface are what show a seam
                // or a pole.
                GlobalPointSolve(crAnalDomain, IwSolverOperationType.Intersect, crPointOnSurf, dDistanceTolerance, new double?(), IwSolutionRequestedType.All, pRetSolutions);
                if (pRetSolutions.Count == 0)
                    IwAssert.Fails();
                rdAnalUVParameter.x = pRetSolutions[0].m_vStart[0];
                rdAnalUVParameter.y = pRetSolutions[0].m_vStart[1];
                // A unique solution keeps the Interior default without any seam or pole test.
                if (pRetSolutions.Count == 1)
                    return;
                // U is tested first, so a V boundary hit after a U hit turns USeam into UVSeam.
                if (IsClosed(crAnalDomain, IwSrfParamType.UDirection))
                {
                    IwExtent1d iwExtent1d = new IwExtent1d(crAnalDomain.Min.x, crAnalDomain.Max.x);
                    if (iwExtent1d.IsValueOnBoundary(rdAnalUVParameter.x, 1E-10))
                        reLocation = IwLocationType.USeam;
                }
                if (IsClosed(crAnalDomain, IwSrfParamType.VDirection))
                {
                    IwExtent1d iwExtent1d = new IwExtent1d(crAnalDomain.Min.y, crAnalDomain.Max.y);
                    if (iwExtent1d.IsValueOnBoundary(rdAnalUVParameter.y, 1E-10))
                        reLocation = reLocation != IwLocationType.Interior ? IwLocationType.UVSeam : IwLocationType.VSeam;
                }
                // A pole overrides any seam classification already made.
                if (!IsSingularity(rdAnalUVParameter, dDistanceTolerance, out IwSrfParamType _))
                    return;
                reLocation = IwLocationType.Pole;
            }
        }

        /// <summary>
        /// Exchanges nets between the two surfaces. Each side resets its knot tags through
        /// SetNurbPointer, and both edits run inside their own scopes.
        /// </summary>
        public void SwapNurbs(IwBSplineSurface otherSurface)
        {
            using (new IwAObject.EditScoper(this, false))
            {
                using (new IwAObject.EditScoper(otherSurface, false))
                {
                    IwNurbsSurface nurbPointer1 = NurbPointer;
                    IwNurbsSurface nurbPointer2 = otherSurface.NurbPointer;
                    SetNurbPointer(nurbPointer2);
                    otherSurface.SetNurbPointer(nurbPointer1);
                }
            }
        }

        /// <summary>
        /// Swaps the parameter directions by exporting the canonical form, transposing the flat
        /// u-major control-point and weight lists using the V count, and rebuilding with the
        /// degrees, knots and multiplicities exchanged.
        /// </summary>
        public override void SwapUV()
        {
            using (new IwAObject.EditScoper(this, false))
            {
                List<IwVector3d> rControlPointsList = new List<IwVector3d>();
                List<double> rUKnots = new List<double>();
                List<double> rVKnots = new List<double>();
                List<double> rWeights = new List<double>();
                List<int> rUKnotMultiplicities = new List<int>();
                List<int> rVKnotMultiplicities = new List<int>();
                // GetCanonical returns projected points and an empty weight list for non-rational
                // nets, and that empty list selects the second SetCanonical call below.
                GetCanonical(out int rlUDegree, out int rlVDegree, rControlPointsList, rUKnotMultiplicities, rVKnotMultiplicities, rUKnots, rVKnots, out IwKnotType reKnotType, rWeights);
                int controlPoints = GetNumberControlPoints(IwSrfParamType.VDirection);
                // The V count is the row length of the u-major list, so transposing with it
                // produces a v-major list for the rebuild.
                ArrayListUtils.Transpose(rControlPointsList, controlPoints);
                if (rWeights.Count != 0)
                {
                    ArrayListUtils.Transpose(rWeights, controlPoints);
                    SetCanonical(rlVDegree, rlUDegree, rControlPointsList, rVKnotMultiplicities, rUKnotMultiplicities, rVKnots, rUKnots, reKnotType, rWeights);
                }
                else
                    SetCanonical(rlVDegree, rlUDegree, rControlPointsList, rVKnotMultiplicities, rUKnotMultiplicities, rVKnots, rUKnots, reKnotType, (List<double>)null);
            }
        }

        public bool TestDegenerate(double Tolerance, out int rNu, out int rNv)
        {
            rNu = 0;
            rNv = 0;
            IwAssert.Fails();
            return false;
        }

        /// <summary>
        /// Looks for a fillet in U and then in V. Both boundary iso-curves, and the iso-curves at
        /// each interior knot, must be fillet sections with the same section number. The solver
        /// type is 0 when the tangent delta is nonzero and constant, 1 when only the fractional
        /// distance is constant, and 2 otherwise. The search stops at the first direction that
        /// passes.
        /// </summary>
        public void TestForFilletSurface(
          double d3DTolerance,
          out bool rbIsFilletSurface,
          out int rlFilletCrossSection,
          out int rlFilletSolverType,
          out IwSrfParamType reFilletRailDirection,
          out bool rbNormalIsOutward)
        {
            rbIsFilletSurface = false;
            rlFilletCrossSection = 0;
            rlFilletSolverType = 0;
            reFilletRailDirection = IwSrfParamType.UDirection;
            rbNormalIsOutward = false;
            double fractionalDistance = 0.0;
            double dEndTangentDelta = 0.0;
            double a = 1.0;
            bool flag1 = true;
            bool flag2 = true;
            IwAxis2Placement pStart = new IwAxis2Placement(false);
            Span<IwVector3d> span = stackalloc IwVector3d[3];
            for (int index = 0; index < 2; ++index)
            {
                IwSrfParamType direction;
                if (index == 0)
                    direction = IwSrfParamType.UDirection;
                else
                    direction = IwSrfParamType.VDirection;
                // The two boundary curves for this direction, converted to B-spline form for the
                // section test.
                CreateIsoBoundaries(direction, 1E-10, out IwCurve rCrv, out IwCurve rCrv2);
                IwBSplineCurve nurb1 = rCrv.GetNURBS(true);
                IwBSplineCurve nurb2 = rCrv2.GetNURBS(true);
                nurb1.TestForFilletCrossSection(d3DTolerance, out bool isFillet, out int rlCrossSectionNumber, out fractionalDistance, out dEndTangentDelta, out a, ref pStart);
                if (isFillet)
                {
                    nurb2.TestForFilletCrossSection(d3DTolerance, out isFillet, out int rlCrossSectionNumber2, out double fractionalDistance2, out double dEndTangentDelta2, out a, ref pStart);
                    if (isFillet && rlCrossSectionNumber == rlCrossSectionNumber2)
                    {
                        // The fractional distance and the tangent delta count as constant only
                        // while every pair differs by at most d3DTolerance. A tangent delta of
                        // zero never counts as constant.
                        if (Math.Abs(fractionalDistance - fractionalDistance2) > d3DTolerance)
                            flag1 = false;
                        if (dEndTangentDelta == 0.0 || Math.Abs(dEndTangentDelta - dEndTangentDelta2) > d3DTolerance)
                            flag2 = false;
                        List<double> intLocations = new List<double>();
                        GetKnots(direction, intLocations);
                        bool flag3 = true;
                        // Interior knot iso-curves must also be fillet sections of the same
                        // number. Any mismatch rejects this direction.
                        for (int index1 = 1; index1 < intLocations.Count - 1; ++index1)
                        {
                            IwCurve rCrv1;
                            using (PooledCreateIsoParametricCurve(direction, intLocations[index1], 1E-10, out rCrv1))
                            {
                                rCrv1.GetNURBS(true).TestForFilletCrossSection(d3DTolerance, out bool flag4, out int rlCrossSectionNumber3, out fractionalDistance2, out dEndTangentDelta2, out a, ref pStart);
                                if (!flag4)
                                {
                                    flag3 = false;
                                    break;
                                }
                                if (rlCrossSectionNumber != rlCrossSectionNumber3)
                                {
                                    flag3 = false;
                                    break;
                                }
                                if (Math.Abs(fractionalDistance - fractionalDistance2) > d3DTolerance)
                                    flag1 = false;
                                if (dEndTangentDelta == 0.0 || Math.Abs(dEndTangentDelta - dEndTangentDelta2) > d3DTolerance)
                                    flag2 = false;
                            }
                        }
                        // The normal at the domain's min corner is compared with the second
                        // derivative at the start of the first boundary curve. A negative dot
                        // product marks the normal as outward.
                        if (flag3)
                        {
                            IwVector3d outNormal = new IwVector3d();
                            EvaluateNormal(NaturalUVDomain.Min, true, true, out outNormal);
                            nurb1.Evaluate(nurb1.NaturalInterval.Min, 2, true, span);
                            if (outNormal.Dot(in span[2]) < 0.0)
                                rbNormalIsOutward = true;
                            else
                                rbNormalIsOutward = false;
                            // A constant tangent delta outranks a constant fractional distance
                            // when the solver type is chosen.
                            rlFilletSolverType = 2;
                            if (flag2)
                                rlFilletSolverType = 0;
                            else if (flag1)
                                rlFilletSolverType = 1;
                            rbIsFilletSurface = true;
                            rlFilletCrossSection = rlCrossSectionNumber;
                            reFilletRailDirection = direction;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows the type, the U and V knot counts and the domain. Without a net, only the type
        /// name is shown.
        /// </summary>
        public override string ToString()
        {
            if (NurbPointer == null)
                return GetType().ToString();
            return string.Format("\n{0} \nNumKnots={1},{2} UV Domain = ", GetType().ToString(), m_pNurb.NumUKnots, m_pNurb.NumVKnots) + NaturalUVDomain.ToString();
        }

        public override string ToStringDetailed(int mode)
        {
            IwNurbsSurface nurbPointer = NurbPointer;
            return nurbPointer == null ? ToString() : ToString() + nurbPointer.ToStringDetailed(mode);
        }

        public override void Transform(
          IwAxis2Placement crRotateNMove,
          IwVector3d? cpOptScale)
        {
            using (new IwAObject.EditScoper(this, false))
                m_pNurb.Transform(crRotateNMove, cpOptScale);
        }

        /// <summary>
        /// Trims to rTrimDomain after snapping each bound to a knot within about 1e-7*(1+|bound|).
        /// It asserts on a domain thinner than 1e-10, or one outside the natural domain. When the
        /// trim domain covers the whole natural domain, nothing changes.
        /// </summary>
        public override void TrimWithDomain(IwExtent2d rTrimDomain)
        {
            IwVector2d diagonalVector = rTrimDomain.DiagonalVector;
            // A zero-width domain in either direction is rejected before any edit begins.
            if (diagonalVector.x < 1E-10 || diagonalVector.y < 1E-10)
            {
                IwAssert.Message("TrimWithDomain Failure");
                IwAssert.Fails();
            }
            else
            {
                ResetKnotTypes();
                using (new IwAObject.EditScoper(this, false))
                {
                    IwExtent2d naturalUvdomain = NaturalUVDomain;
                    if (!rTrimDomain.IsContainedBy(naturalUvdomain, 1E-10))
                    {
                        IwAssert.Message("TrimWithDomain Failure: Trim domain is outside of the natural domain.");
                        IwAssert.Fails();
                    }
                    else if (!naturalUvdomain.IsContainedBy(rTrimDomain, 1E-10))
                    {
                        // Working copies of the four bounds, snapped below independently for U and
                        // V.
                        double num1 = rTrimDomain.Min.x;
                        double num2 = rTrimDomain.Max.x;
                        double num3 = rTrimDomain.Min.y;
                        double num4 = rTrimDomain.Max.y;
                        // 0.00001/100 is 1e-7, scaled by 1+|bound|. For example, a bound of 1.0
                        // gives a tolerance of 2e-7.
                        double num5 = 0.00001 * (1.0 + Math.Abs(num1)) / 100.0;
                        double num6 = 0.00001 * (1.0 + Math.Abs(num2)) / 100.0;
                        List<double> varKnots1 = new List<double>();
                        GetKnots(IwSrfParamType.UDirection, varKnots1);
                        int index;
                        for (index = 0; index < varKnots1.Count; ++index)
                        {
                            double num7 = varKnots1[index];
                            // A min bound within tolerance of a knot is adjusted. The max bound is
                            // handled by the block that follows.
                            if (Math.Abs(num7 - num1) < num5)
                            {
                                // A min bound at or above the knot, or at the first knot, snaps
                                // onto it. For example, 1.00000005 beside knot 1.0 becomes 1.0.
                                if (num1 >= num7 || index == 0)
                                    num1 = num7;
                                else
                                {
                                    // A min bound just below an interior knot moves to knot −
                                    // 10·tol and is never moved below the previous knot. For
                                    // example, 0.99999995 beside knot 1.0 with tol 2e-7 becomes
                                    // 0.999998.
                                    num1 = num7 - 10.0 * num5;
                                    if (num1 < varKnots1[index - 1])
                                        num1 = varKnots1[index - 1];
                                }
                            }
                            // Mirror rule for the max bound: at or below the knot, or at the last
                            // knot, snaps onto it. Otherwise it moves to knot + 10·tol and is
                            // capped at the next knot.
                            if (Math.Abs(num7 - num2) < num6)
                            {
                                if (num2 <= num7 || index == varKnots1.Count - 1)
                                    num2 = num7;
                                else
                                {
                                    num2 = num7 + 10.0 * num6;
                                    if (num2 > varKnots1[index + 1])
                                        num2 = varKnots1[index + 1];
                                }
                            }
                        }
                        // Asserts when snapping has brought the U bounds closer together than the
                        // sum of their tolerances.
                        if (Math.Abs(num2 - num1) < num5 + num6)
                            IwAssert.Fails();
                        // The same snapping rules are applied to the V bounds, with tolerances
                        // from the V values.
                        double num8 = 0.00001 * (1.0 + Math.Abs(num3)) / 100.0;
                        double num9 = 0.00001 * (1.0 + Math.Abs(num4)) / 100.0;
                        List<double> varKnots2 = new List<double>();
                        GetKnots(IwSrfParamType.VDirection, varKnots2);
                        for (index = 0; index < varKnots2.Count; ++index)
                        {
                            double num7 = varKnots2[index];
                            if (Math.Abs(num7 - num3) < num8)
                            {
                                if (num3 >= num7 || index == 0)
                                    num3 = num7;
                                else
                                {
                                    num3 = num7 - 10.0 * num8;
                                    if (num3 < varKnots2[index - 1])
                                        num3 = varKnots2[index - 1];
                                }
                            }
                            if (Math.Abs(num7 - num4) < num9)
                            {
                                if (num4 <= num7 || index == varKnots2.Count - 1)
                                    num4 = num7;
                                else
                                {
                                    num4 = num7 + 10.0 * num9;
                                    if (num4 > varKnots2[index + 1])
                                        num4 = varKnots2[index + 1];
                                }
                            }
                        }
                        if (Math.Abs(num4 - num3) < num8 + num9)
                            IwAssert.Fails();
                        // The snapped bounds form the domain passed to the held net's trim.
                        IwVector2d crPt1 = new IwVector2d(num1, num3);
                        IwVector2d crPt2 = new IwVector2d(num2, num4);
                        IwExtent2d rTrimDomain1 = new IwExtent2d(in crPt1, in crPt2);
                        m_pNurb.TrimWithDomain(rTrimDomain1);
                    }
                }
            }
        }

        /// <summary>
        /// Sends the detailed text form of the surface through IwAssert.Message.
        /// </summary>
        public override void Dump() => IwAssert.Message(ToStringDetailed(0));

        /// <summary>
        /// Forwards the grid size and the normal and derivative flags to the held net's point-grid
        /// drawing.
        /// </summary>
        public void DrawPointGrid(
          int numPoints = 10,
          bool drawNormals = false,
          bool drawDU = false,
          bool drawDV = false)
        {
            m_pNurb.DrawPointGrid(numPoints, drawNormals, drawDU, drawDV);
        }

        /// <summary>
        /// Draws 11 iso-curves in each direction, since DrawUV draws one more curve than the count
        /// it is given.
        /// </summary>
        public override void Draw() => DrawUV(10, 10);

        /// <summary>
        /// Draws the control points and the control net, then shows the graphics.
        /// </summary>
        public void DrawPolygon()
        {
            m_pNurb.DrawPoints();
            m_pNurb.DrawNet();
            Gfx.Show();
        }

        /// <summary>
        /// Evaluates every cross section at the same parameter and puts the points in section
        /// order.
        /// </summary>
        private static void FindPointsFromCrossSections(
          List<IwBSplineCurve> crossSecs,
          double dParam,
          List<IwVector3d> rPnts)
        {
            rPnts.Clear();
            for (int index = 0; index < crossSecs.Count; ++index)
            {
                crossSecs[index].EvaluatePoint(dParam, out IwVector3d rPoint);
                rPnts.Add(rPoint);
            }
        }

        /// <summary>
        /// Collects control point Index of every section in homogeneous form, giving one point per
        /// section. Listed degenerate sections supply point 0 instead. Weights are appended in the
        /// same order when a list is given.
        /// </summary>
        public static void GetRowCtlPntsFromCurves(
          List<IwBSplineCurve> crossSections,
          int Index,
          List<IwVector3d> rRowCPnts,
          List<double> optRowWeights = null,
          List<int> optDegenerateCrvIndices = null)
        {
            rRowCPnts.Clear();
            int count = crossSections.Count;
            ArrayListUtils.SetSize(rRowCPnts, count);
            if (optRowWeights != null)
                optRowWeights.Clear();
            for (int index1 = 0; index1 < count; ++index1)
            {
                IwBSplineCurve crossSection = crossSections[index1];
                IwVector3d rControlPoint = new IwVector3d();
                double rWeight;
                int index2 = Index;
                // A degenerate section is collapsed to a point, so its first control point stands
                // in for any index.
                if (optDegenerateCrvIndices != null && optDegenerateCrvIndices.Contains(index1))
                    index2 = 0;
                crossSection.GetControlPoint(IwControlPointFormType.HomogeneousRational, index2, ref rControlPoint, out rWeight);
                rRowCPnts[index1] = rControlPoint;
                if (optRowWeights != null)
                    optRowWeights.Add(rWeight);
            }
        }

        /// <summary>
        /// Samples lSample+1 evenly spaced points on each section and drops each one onto the
        /// surface. rdMaxGap is the largest drop distance.
        /// </summary>
        private static void CheckCrossSectionsSurfaceAccuracy(
          List<IwBSplineCurve> crossSecs,
          IwBSplineSurface pSurf,
          int lSample,
          out double rdMaxGap)
        {
            rdMaxGap = 0.0;
            int count = crossSecs.Count;
            List<IwVector3d> rPnts1 = new List<IwVector3d>();
            for (int index1 = 0; index1 < count; ++index1)
            {
                IwBSplineCurve crossSec = crossSecs[index1];
                IwExtent1d naturalInterval = crossSec.NaturalInterval;
                // The step is the section's parameter length divided by lSample, so both ends are
                // included in the samples.
                double num = naturalInterval.Length / lSample;
                for (int index2 = 0; index2 <= lSample; ++index2)
                {
                    double dParam = naturalInterval.Min + index2 * num;
                    crossSec.EvaluatePoint(dParam, out IwVector3d rPoint);
                    rPnts1.Add(rPoint);
                }
            }
            List<IwVector3d> rPnts2 = new List<IwVector3d>();
            double a = 0.0;
            for (int index = 0; index < rPnts1.Count; ++index)
            {
                IwVector3d crPoint = rPnts1[index];
                double dDistance = 0.0;
                // Each drop also returns its distance, and the largest distance is kept.
                pSurf.DropPoint(crPoint, out IwVector2d rUVPoint, out dDistance, new double?());
                if (dDistance > a)
                    a = dDistance;
                pSurf.EvaluatePoint(rUVPoint, out IwVector3d rPoint);
                rPnts2.Add(rPoint);
            }
            rdMaxGap = a;
        }

        /// <summary>
        /// Divides every stored control point of the surface's net by its weight, in place. Weights
        /// are taken as 1 for non-rational nets, which leaves them unchanged.
        /// </summary>
        private static void my_ProjectRationalSurf(IwBSplineSurface pSurf)
        {
            IwNurbsSurface nurbPointer = pSurf.NurbPointer;
            bool flag = nurbPointer.IsRational();
            int numUctrlPts = nurbPointer.NumUCtrlPts;
            int numVctrlPts = nurbPointer.NumVCtrlPts;
            for (int index1 = 0; index1 < numUctrlPts; ++index1)
            {
                for (int index2 = 0; index2 < numVctrlPts; ++index2)
                {
                    IwVector3d controlPoint = nurbPointer.ControlPoints[index1, index2];
                    double num = 1.0;
                    if (flag)
                        num = nurbPointer.Weights[index1, index2];
                    // The weights themselves are left unchanged, so only the stored positions are
                    // rescaled.
                    IwVector3d iwVector3d = controlPoint / num;
                    nurbPointer.ControlPoints[index1, index2] = iwVector3d;
                }
            }
        }

        /// <summary>
        /// Runs the cross-section sweep and asserts that it produced a surface. It reports Success
        /// whatever the outcome.
        /// </summary>
        public static IwStatus CreateRailsSweeperSurface(
          List<IwBSplineCurve> railCurves,
          List<IwBSplineCurve> crossSections,
          out IwBSplineSurface rpNewSurf,
          List<IwBSplineCurve> optNewRailCrvs = null)
        {
            CreateRationalCrosssectionsSweeperSurface(railCurves, crossSections, out rpNewSurf, optNewRailCrvs);
            IwAssert.NotNull(rpNewSurf);
            return IwStatus.Success;
        }

        /// <summary>
        /// Visits every third control point in each direction, starting at index 0. It passes
        /// neighbouring control-point indices to the collinearity and coplanarity drawing helpers.
        /// </summary>
        public void DrawTwistContinuity()
        {
            for (int index1 = 0; index1 < GetNumberControlPoints(IwSrfParamType.UDirection); index1 += 3)
            {
                for (int index2 = 0; index2 < GetNumberControlPoints(IwSrfParamType.VDirection); index2 += 3)
                {
                    DrawNonColinear(index1, index2, index1 - 1, index2, index1 + 1, index2);
                    DrawNonColinear(index1, index2, index1, index2 - 1, index1, index2 + 1);
                    DrawNonCoPlanar(index1, index2, index1, index2 - 1, index1 - 1, index2 - 1, index1 + 1, index2 - 1);
                    DrawNonCoPlanar(index1, index2, index1 - 1, index2, index1 - 1, index2 - 1, index1 - 1, index2 + 1);
                    DrawNonCoPlanar(index1, index2, index1, index2 + 1, index1 - 1, index2 + 1, index1 + 1, index2 + 1);
                    DrawNonCoPlanar(index1, index2, index1 + 1, index2, index1 + 1, index2 - 1, index1 + 1, index2 + 1);
                }
            }
        }

        /// <summary>
        /// Appends both end points of every control-net segment: all U-direction segments first,
        /// then all V-direction ones. A 3x2 net gives 2·2 + 1·3 = 7 segments and 14 points. The
        /// list is not cleared first.
        /// </summary>
        public void GetEdgeVerticesFromControlPolySurface(List<IwVector3d> points)
        {
            for (int index1 = 0; index1 < m_pNurb.NumUCtrlPts - 1; ++index1)
            {
                for (int index2 = 0; index2 < m_pNurb.NumVCtrlPts; ++index2)
                {
                    IwVector3d euclideanControlPoint1 = m_pNurb.GetEuclideanControlPoint(index1, index2);
                    IwVector3d euclideanControlPoint2 = m_pNurb.GetEuclideanControlPoint(index1 + 1, index2);
                    points.Add(euclideanControlPoint1);
                    points.Add(euclideanControlPoint2);
                }
            }
            for (int index1 = 0; index1 < m_pNurb.NumVCtrlPts - 1; ++index1)
            {
                for (int index2 = 0; index2 < m_pNurb.NumUCtrlPts; ++index2)
                {
                    IwVector3d euclideanControlPoint3 = m_pNurb.GetEuclideanControlPoint(index2, index1);
                    IwVector3d euclideanControlPoint4 = m_pNurb.GetEuclideanControlPoint(index2, index1 + 1);
                    points.Add(euclideanControlPoint3);
                    points.Add(euclideanControlPoint4);
                }
            }
        }

        /// <summary>
        /// Draws lNumBetweenU+1 constant-u curves and lNumBetweenV+1 constant-v curves, evenly
        /// spaced across the natural domain. Each curve is unlinked once it has been drawn.
        /// </summary>
        public override void DrawUV(int lNumBetweenU, int lNumBetweenV)
        {
            IwExtent2d naturalUvdomain = NaturalUVDomain;
            IwExtent1d iwExtent1d1 = new IwExtent1d(naturalUvdomain.Min.x, naturalUvdomain.Max.x);
            IwExtent1d iwExtent1d2 = new IwExtent1d(naturalUvdomain.Min.y, naturalUvdomain.Max.y);
            for (int index = 0; index <= lNumBetweenU; ++index)
            {
                // With 10 intervals, the fractions are 0, 0.1, …, 1.0, so both domain edges are
                // drawn.
                double dIsoParameter = iwExtent1d1.Evaluate((double)index / lNumBetweenU);
                CreateIsoParametricCurve(IwSrfParamType.UDirection, dIsoParameter, 1E-20, out IwCurve rpNewIsoCurve);
                rpNewIsoCurve.Draw();
                // Each curve is temporary and is released once drawn.
                rpNewIsoCurve.Unlink();
            }
            for (int index = 0; index <= lNumBetweenV; ++index)
            {
                double dIsoParameter = iwExtent1d2.Evaluate((double)index / lNumBetweenV);
                CreateIsoParametricCurve(IwSrfParamType.VDirection, dIsoParameter, 1E-20, out IwCurve rpNewIsoCurve);
                rpNewIsoCurve.Draw();
                rpNewIsoCurve.Unlink();
            }
        }

        /// <summary>
        /// Splits the net into Bezier patches and wraps each one in a new surface. rSurfs is
        /// cleared first.
        /// </summary>
        public void DecomposeSurface(List<IwBSplineSurface> rSurfs)
        {
            rSurfs.Clear();
            IwNurbsSurface nurbPointer = NurbPointer;
            IwNurbsSurface[] pRetNurbSurface = null;
            nurbPointer.DecomposeSurfaceToBeziers(out pRetNurbSurface);
            for (int index = 0; index < pRetNurbSurface.Length; ++index)
            {
                IwBSplineSurface iwBsplineSurface = new IwBSplineSurface(pRetNurbSurface[index]);
                rSurfs.Add(iwBsplineSurface);
            }
        }

        /// <summary>
        /// A null other surface is a no-op. Success is reported in every case.
        /// </summary>
        public IwStatus SyncronizeSurfaceKnots(IwBSplineSurface pOther, IwSrfParamType eSurfDir)
        {
            if (pOther == null)
                return IwStatus.Success;
            NurbPointer.SynchronizeSurfaceKnots(pOther.NurbPointer, eSurfDir);
            return IwStatus.Success;
        }

        /// <summary>
        /// Error when there is no net or the net's unclamp call fails.
        /// </summary>
        public IwStatus UnClampSurface(bool bOnLeft, IwSrfParamType srfType) => m_pNurb == null || m_pNurb.UnClampSurface(bOnLeft, srfType) != IwStatus.Success ? IwStatus.Error : IwStatus.Success;

        /// <summary>
        /// Pads a periodic parameter list on both ends with lExtendNum values taken, without any
        /// period shift, from just inside the opposite end. The last entry is skipped at the front
        /// and the first at the back. For example, [0,1,2,3,4] with 2 becomes [2,3,0,1,2,3,4,1,2].
        /// </summary>
        private static IwStatus ExtendPeriodicParams(
          List<double> sParams,
          int lExtendNum)
        {
            // Zero padding leaves the list as it is, and a count at or above the list length is an
            // Error.
            if (lExtendNum == 0)
                return IwStatus.Success;
            int count = sParams.Count;
            if (lExtendNum >= count)
                return IwStatus.Error;
            // Values for the front come from count-2 backwards, so the last entry, which repeats
            // the first in a closed list, is not copied.
            double[] numArray1 = new double[lExtendNum];
            for (int index = 0; index < lExtendNum; ++index)
                numArray1[index] = sParams[count - 2 - index];
            double[] numArray2 = new double[lExtendNum];
            for (int index = 0; index < lExtendNum; ++index)
                numArray2[index] = sParams[index + 1];
            // Each value is inserted at index 0, so they end up in their original left-to-right
            // order.
            for (int index = 0; index < lExtendNum; ++index)
                sParams.Insert(0, numArray1[index]);
            for (int index = 0; index < lExtendNum; ++index)
                sParams.Add(numArray2[index]);
            return IwStatus.Success;
        }

        /// <summary>
        /// Approximates a curve with a cubic of lCtlPntNum control points. A curve shorter than
        /// 1e-5 becomes a cubic with four coincident points. In the periodic case, the parameters
        /// come from optCurveParams, or, when that list is empty, a uniform spread over [0,2] is
        /// built and stored in it for later calls.
        /// </summary>
        private static IwStatus my_ApproximateCrv(
          IwBSplineCurve pCrv,
          int lCtlPntNum,
          bool bIsPeriodic,
          out IwBSplineCurve rApproxCrv,
          List<double> sParams = null,
          List<double> rTessParams = null,
          List<double> optCurveParams = null)
        {
            rApproxCrv = null;
            List<IwVector3d> rPoints = new List<IwVector3d>();
            List<IwVector3d> rVectors = new List<IwVector3d>();
            // Length is estimated from 10 samples, and the start point is taken at parameter 0.
            if (pCrv.ApproximateLength(10) < 1E-05)
            {
                pCrv.Evaluate1st(0.0, true, out IwVector3d rPoint, out IwVector3d _);
                using (ObjectPool.CheckoutList(4, out List<IwVector3d> crVertices, null))
                {
                    crVertices.Add(rPoint);
                    crVertices.Add(rPoint);
                    crVertices.Add(rPoint);
                    crVertices.Add(rPoint);
                    using (ObjectPool.CheckoutList(2, out List<double> crKnots, null))
                    {
                        crKnots.Add(0.0);
                        crKnots.Add(1.0);
                        using (ObjectPool.CheckoutList(2, out List<int> crKnotMults, null))
                        {
                            crKnotMults.Add(4);
                            crKnotMults.Add(4);
                            // Knots 0 and 1 with multiplicity 4 each, 8 in total, match four
                            // points at degree 3.
                            IwBSplineCurve.CreateCanonical(3, 3, crVertices, IwBSplineCurveForm.PolylineForm, crKnotMults, crKnots, IwKnotType.UnspecifiedKnots, null, new IwExtent1d?(), out rApproxCrv, true);
                            return IwStatus.Success;
                        }
                    }
                }
            }
            else
            {
                // Points and vectors are sampled through GetInterpolatePointsWithVectors. Callers
                // pass rTessParams in the output slot for the first section and as sParams for
                // later ones.
                if (GetInterpolatePointsWithVectors(pCrv, rPoints, rVectors, bIsPeriodic, false, sParams, rTessParams) != IwStatus.Success)
                    return IwStatus.Error;
                List<double> crParams = null;
                // Non-periodic curves pass null parameters to the approximation. Periodic ones
                // always pass a list, which stays empty when optCurveParams is null.
                if (bIsPeriodic)
                {
                    crParams = new List<double>();
                    if (optCurveParams != null && optCurveParams.Count != 0)
                        crParams.AddRange(optCurveParams);
                    else if (optCurveParams != null)
                    {
                        // n points over [0,2] give a step of 2/(n-1). For example, five points
                        // give 0, 0.5, 1, 1.5 and 2.
                        double num = 2.0 / (rPoints.Count - 1.0);
                        for (int index = 0; index < rPoints.Count; ++index)
                        {
                            double dParam = index * num;
                            crParams.Add(dParam);
                        }
                        optCurveParams.AddRange(crParams);
                    }
                }
                // Uniform parameterization at degree 3, with lCtlPntNum control points.
                IwBSplineCurve.CreateApproximatingCurve(lCtlPntNum, IwCurveParameterizationType.Uniform, 3, 3, rPoints, crParams, null, null, out IwBSplineCurve rpApproximatingCurve, false);
                if (rpApproximatingCurve == null)
                    return IwStatus.Error;
                rApproxCrv = rpApproximatingCurve;
                return IwStatus.Success;
            }
        }

        /// <summary>
        /// Keeps the points whose parameter lies in range to within 1e-10, in their original order.
        /// sPoints and sParams must have matching lengths, and sPoints sets the count.
        /// </summary>
        private static IwStatus CollectPointsParamsFromRange(
          List<IwVector3d> sPoints,
          List<double> sParams,
          IwExtent1d range,
          List<IwVector3d> rCollectPnts,
          List<double> rParams)
        {
            rCollectPnts.Clear();
            rParams.Clear();
            int count = sPoints.Count;
            for (int index = 0; index < count; ++index)
            {
                double crVal = sParams[index];
                if (range.ContainsValue(crVal, 1E-10))
                {
                    rCollectPnts.Add(sPoints[index]);
                    rParams.Add(crVal);
                }
            }
            return IwStatus.Success;
        }

        /// <summary>
        /// Shifts every parameter by −endValue at the start and by +endValue otherwise. The list is
        /// changed in place.
        /// </summary>
        private static IwStatus ConvertParamsToFitUnClampParams(
          List<double> sParams,
          bool bIsStart,
          double endValue)
        {
            if (bIsStart)
            {
                for (int index = 0; index < sParams.Count; ++index)
                    sParams[index] = sParams[index] - endValue;
            }
            else
            {
                for (int index = 0; index < sParams.Count; ++index)
                    sParams[index] = sParams[index] + endValue;
            }
            return IwStatus.Success;
        }

        /// <summary>
        /// Removes degree control points, and the matching weights, from each end of the curve,
        /// along with degree knots from each end, in place. For example, a cubic with 10 points and
        /// 14 knots keeps 4 points and 8 knots, which still satisfies knots = points + degree + 1.
        /// </summary>
        private static IwStatus MakeFakeUnClampCurve(IwBSplineCurve pCrv)
        {
            IwNurbsCurve nurbsCurvePointer = pCrv.NurbsCurvePointer;
            int degree = nurbsCurvePointer.Degree;
            bool isRational = pCrv.IsRational;
            int numberControlPoints = nurbsCurvePointer.NumberControlPoints;
            int numberKnots = nurbsCurvePointer.NumberKnots;
            // The sizes left after removing degree entries from each end.
            int num1 = numberControlPoints - 2 * degree;
            int num2 = numberKnots - 2 * degree;
            using (ObjectPool.CheckoutList(num1, out List<IwVector3d> pRetControlPts, null))
            {
                ArrayListUtils.SetSize(pRetControlPts, num1);
                using (ObjectPool.CheckoutList(num2, out List<double> pRetKnots, null))
                {
                    ArrayListUtils.SetSize(pRetKnots, num2);
                    using (ObjectPool.CheckoutList(num1, out List<double> pRetWeights, null))
                    {
                        if (isRational)
                            ArrayListUtils.SetSize(pRetWeights, num1);
                        for (int index = degree; index < numberControlPoints - degree; ++index)
                            pRetControlPts[index - degree] = nurbsCurvePointer.ControlPoints[index];
                        for (int index = degree; index < numberKnots - degree; ++index)
                            pRetKnots[index - degree] = nurbsCurvePointer.KnotVector[index];
                        if (isRational)
                        {
                            for (int index = degree; index < numberControlPoints - degree; ++index)
                                pRetWeights[index - degree] = nurbsCurvePointer.Weights[index];
                        }
                        nurbsCurvePointer.ControlPoints.Clear();
                        nurbsCurvePointer.ControlPoints.AddRange(pRetControlPts);
                        nurbsCurvePointer.KnotVector.Clear();
                        nurbsCurvePointer.KnotVector.AddRange(pRetKnots);
                        if (isRational)
                        {
                            nurbsCurvePointer.Weights.Clear();
                            nurbsCurvePointer.Weights.AddRange(pRetWeights);
                        }
                        return IwStatus.Success;
                    }
                }
            }
        }

        /// <summary>
        /// Mean distance between consecutive Euclidean control points. Points at 0, 1 and 3 along a
        /// line give (1+2)/2 = 1.5.
        /// </summary>
        private static IwStatus my_computeAverageControlPointsSpan(
          IwBSplineCurve pCrv,
          out double rAvgDist)
        {
            rAvgDist = 1.7976931348623158E+307;
            IwNurbsCurve nurbsCurve = pCrv.NurbsCurve;
            int controlPoints = nurbsCurve.NumberControlPoints;
            List<IwVector3d> iwVector3dList = new List<IwVector3d>();
            ArrayListUtils.SetSize(iwVector3dList, controlPoints);
            for (int index = 0; index < controlPoints; ++index)
                iwVector3dList[index] = nurbsCurve.GetEuclidianCtrlPt(index);
            double num1 = 0.0;
            for (int index = 0; index < controlPoints - 1; ++index)
            {
                IwVector3d iwVector3d1 = iwVector3dList[index];
                IwVector3d iwVector3d2 = iwVector3dList[index + 1];
                double num2 = iwVector3d1.DistanceBetween(iwVector3d2);
                num1 += num2;
            }
            // Divides by the number of control-polygon segments, which is one less than the point
            // count.
            double num3 = num1 / (controlPoints - 1);
            rAvgDist = num3;
            return IwStatus.Success;
        }

        /// <summary>
        /// Sweeps cross sections into a surface. Section knots are synchronized first. Then, for
        /// each control-point index, the matching points from all sections are interpolated with a
        /// curve of degree 3, or 2 for three sections and 1 for two. Those curves' control points
        /// form the net, with the across-section direction as U and the section direction as V. For
        /// example, four sections of six points give six curves through four points each and a 4x6
        /// net.
        /// </summary>
        public static void CreateRationalCrosssectionsSweeperSurface(
          List<IwBSplineCurve> railCurves,
          List<IwBSplineCurve> crossSections,
          out IwBSplineSurface rpNewSurf,
          List<IwBSplineCurve> optNewRailCrvs = null,
          bool IsPeriodic = false)
        {
            rpNewSurf = null;
            // Synchronizing gives every section the same knot vector, so control point k of each
            // section belongs to the same row.
            IwBSplineCurve.SyncronizeKnotsOfCurves(crossSections, 0.00001, 0.0);
            List<double> varKnots = null;
            IwBSplineCurve iwBsplineCurve1 = null;
            // When there is a first rail, its distinct knots become the section parameters.
            // Without one, centripetal parameters are computed from each row of points.
            if (railCurves.Count > 0)
            {
                iwBsplineCurve1 = railCurves[0];
                varKnots = ArrayListUtils.CreateListWithSize(iwBsplineCurve1.GetNumberOfUniqueKnots(), 0.0);
                iwBsplineCurve1.GetKnots(varKnots);
            }
            List<IwBSplineCurve> iwBsplineCurveList = new List<IwBSplineCurve>();
            List<IwVector3d> crControlPts = new List<IwVector3d>();
            List<double> pWeights = new List<double>();
            int rowCount = crossSections.Count;
            List<int> rDegenerateCrvIndices = new List<int>();
            // Degenerate sections are looked for only in non-periodic sweeps.
            if (!IsPeriodic)
            {
                for (int index = 0; index < rowCount; ++index)
                {
                    if (crossSections[index].IsDegenerate())
                        rDegenerateCrvIndices.Add(index);
                }
            }
            // The placeholder remains only when every section is degenerate, which asserts and
            // builds nothing. Otherwise the count comes from the last non-degenerate section.
            int num1 = 99999999;
            for (int index = 0; index < rowCount; ++index)
            {
                if (!rDegenerateCrvIndices.Contains(index))
                {
                    IwBSplineCurve crossSection = crossSections[index];
                    num1 = crossSection.NumberControlPoints;
                }
            }
            if (num1 == 99999999)
            {
                IwAssert.Fails();
            }
            else
            {
                // Interpolating r points needs a degree below r, so two and three sections lower
                // it to 1 and 2.
                int lRationalDegree = 3;
                if (rowCount == 3)
                    lRationalDegree = 2;
                else if (rowCount == 2)
                    lRationalDegree = 1;
                // Each pass takes one control-point index across all sections and produces one
                // interpolating curve.
                for (int Index = 0; Index < num1; ++Index)
                {
                    // Degenerate sections give their point 0 for every index, so each row still
                    // has one point per section.
                    GetRowCtlPntsFromCurves(crossSections, Index, crControlPts, pWeights, rDegenerateCrvIndices);
                    IwVector4d[] cpts3d = new IwVector4d[rowCount];
                    for (int index = 0; index < rowCount; ++index)
                    {
                        IwVector3d iwVector3d = crControlPts[index];
                        double num2 = pWeights[index];
                        IwVector4d iwVector4d = new IwVector4d(iwVector3d.x, iwVector3d.y, iwVector3d.z, num2);
                        cpts3d[index] = iwVector4d;
                    }
                    IwNurbsCurve pNewCurve = null;
                    List<double> estimatedDataAssumedUniform = null;
                    // The centripetal parameters are computed separately for each row from that
                    // row's own points.
                    if (iwBsplineCurve1 == null)
                    {
                        estimatedDataAssumedUniform = ArrayListUtils.CreateListWithSize(rowCount, 0.0);
                        IwNurbsCurve.ComputeCentripetalParams(cpts3d, estimatedDataAssumedUniform);
                    }
                    List<double> varOwnKnots = ArrayListUtils.CreateListWithSize(rowCount + lRationalDegree + 1, 0.0);
                    // The knot vector is derived from the same parameters used for interpolation,
                    // so the two stay consistent.
                    if (iwBsplineCurve1 != null)
                        IwNurbsCurve.CalculateKnotVector(varKnots, lRationalDegree, false, false, varOwnKnots);
                    else
                        IwNurbsCurve.CalculateKnotVector(estimatedDataAssumedUniform, lRationalDegree, false, false, varOwnKnots);
                    // Interpolation is in the 4D homogeneous space built from each point and its
                    // weight.
                    if (iwBsplineCurve1 != null)
                        IwNurbsCurve.GlobalCurveInterp(cpts3d, lRationalDegree, varKnots, varOwnKnots, out pNewCurve);
                    else
                        IwNurbsCurve.GlobalCurveInterp(cpts3d, lRationalDegree, estimatedDataAssumedUniform, varOwnKnots, out pNewCurve);
                    IwBSplineCurve iwBsplineCurve3 = new IwBSplineCurve(3, pNewCurve);
                    iwBsplineCurveList.Add(iwBsplineCurve3);
                    // The first and last interpolated curves are copied out as the new rail
                    // curves.
                    if (optNewRailCrvs != null && (Index == 0 || Index == num1 - 1))
                    {
                        IwBSplineCurve iwBsplineCurve4 = new IwBSplineCurve(iwBsplineCurve3);
                        optNewRailCrvs.Add(iwBsplineCurve4);
                    }
                }
                // Every interpolating curve is assumed to have as many control points as the first
                // one, which sets the U size of the net.
                int numberControlPoints = iwBsplineCurveList[0].NumberControlPoints;
                double[,] cpOptWeights = new double[numberControlPoints, iwBsplineCurveList.Count];
                // Net layout: [curve control index, section control index], so U runs across the
                // sections.
                IwVector3d[,] controlPointsList = new IwVector3d[numberControlPoints, iwBsplineCurveList.Count];
                for (int index1 = 0; index1 < numberControlPoints; ++index1)
                {
                    for (int index2 = 0; index2 < iwBsplineCurveList.Count; ++index2)
                    {
                        IwBSplineCurve iwBsplineCurve2 = iwBsplineCurveList[index2];
                        IwVector3d rControlPoint = new IwVector3d();
                        double rWeight;
                        iwBsplineCurve2.GetControlPoint(IwControlPointFormType.EuclidianRational, index1, ref rControlPoint, out rWeight);
                        controlPointsList[index1, index2] = rControlPoint;
                        cpOptWeights[index1, index2] = rWeight;
                    }
                }
                // U knots come from the first interpolating curve, and V knots and degree from the
                // last non-degenerate section.
                IwBSplineCurve iwBsplineCurve5 = iwBsplineCurveList[0];
                int degree1 = iwBsplineCurve5.Degree;
                List<int> knotMultsForCurve1 = new List<int>();
                List<int> crKnotMults = new List<int>();
                List<double> knotsForCurve1 = new List<double>();
                List<double> crUKnots = new List<double>();
                iwBsplineCurve5.GetKnots(knotsForCurve1, knotMultsForCurve1);
                int crossSectionDegree = 0;
                // The V degree and knots of later non-degenerate sections replace those of earlier
                // ones, so the last one wins.
                for (int index = 0; index < rowCount; ++index)
                {
                    if (!rDegenerateCrvIndices.Contains(index))
                    {
                        IwBSplineCurve crossSection = crossSections[index];
                        crossSectionDegree = crossSection.Degree;
                        crossSection.GetKnots(crUKnots, crKnotMults);
                    }
                }
                // Built from Euclidean points and weights with no domain override.
                CreateCanonical(degree1, crossSectionDegree, controlPointsList, knotMultsForCurve1, crKnotMults, knotsForCurve1, crUKnots, IwKnotType.UnspecifiedKnots, cpOptWeights, new IwExtent2d?(), out rpNewSurf, true);
                IwAssert.NotNull(rpNewSurf);
                // Each stored point is then divided by its weight, as in my_ProjectRationalSurf.
                my_ProjectRationalSurf(rpNewSurf);
            }
        }

        private static void CheckCurvesDerivatives(
          IwBSplineCurve pCrv1,
          IwBSplineCurve pCrv2)
        {
            IwExtent1d naturalInterval1 = pCrv1.NaturalInterval;
            IwExtent1d naturalInterval2 = pCrv2.NaturalInterval;
            pCrv1.Evaluate1st(naturalInterval1.Min, true, out IwVector3d startPoint1, out IwVector3d startTangent1);
            pCrv2.Evaluate1st(naturalInterval2.Min, true, out IwVector3d startPoint2, out IwVector3d startTangent2);
            pCrv1.Evaluate1st(naturalInterval1.Max, true, out IwVector3d endPoint1, out IwVector3d endTangent1);
            pCrv2.Evaluate1st(naturalInterval2.Max, true, out IwVector3d endPoint2, out IwVector3d endTangent2);
            startPoint1.DistanceBetween(in startPoint2);
            endPoint1.DistanceBetween(in endPoint2);
            startTangent1.DistanceBetween(in startTangent2);
            endTangent1.DistanceBetween(in endTangent2);
        }

        /// <summary>
        /// Copies the control points at index 0 onto the last index of the periodic direction, so
        /// the first and last rows of the net coincide. Only positions are copied, not weights.
        /// </summary>
        private static IwStatus SnapEndPointsIfPeriodic(
          IwBSplineSurface BSSrf,
          IwSrfParamType periodicDirection)
        {
            if (periodicDirection == IwSrfParamType.UDirection)
            {
                List<IwVector3d> crControlPoints = new List<IwVector3d>();
                int lUVElementIndex = BSSrf.GetNumberControlPoints(IwSrfParamType.UDirection) - 1;
                IwNurbsSurface.GetUVElementsFromDoubleArray(BSSrf.NurbPointer.m_controlPoints, IwSrfParamType.VDirection, 0, crControlPoints);
                IwNurbsSurface.SetUVElementsForDoubleArray(crControlPoints, IwSrfParamType.VDirection, lUVElementIndex, BSSrf.NurbPointer.m_controlPoints);
            }
            else if (periodicDirection == IwSrfParamType.VDirection)
            {
                List<IwVector3d> crControlPoints = new List<IwVector3d>();
                int lUVElementIndex = BSSrf.GetNumberControlPoints(IwSrfParamType.VDirection) - 1;
                IwNurbsSurface.GetUVElementsFromDoubleArray(BSSrf.NurbPointer.m_controlPoints, IwSrfParamType.UDirection, 0, crControlPoints);
                IwNurbsSurface.SetUVElementsForDoubleArray(crControlPoints, IwSrfParamType.UDirection, lUVElementIndex, BSSrf.NurbPointer.m_controlPoints);
            }
            return IwStatus.Success;
        }

        /// <summary>
        /// Rounds the count down to an even number and passes half of it as both of
        /// ApproximateCurveG2's count arguments. For example, 9 becomes 8, then 4.
        /// </summary>
        private static IwStatus ApproximateCurveG2WithNumCtlPnts(
          IwBSplineCurve BSCrv,
          int lCtlPntNum,
          out IwBSplineCurve rApproxCrv)
        {
            rApproxCrv = null;
            int lMaxNumCtlPnts = lCtlPntNum;
            // An odd count loses one point so that the two halves are equal.
            if (lMaxNumCtlPnts % 2 != 0)
                --lMaxNumCtlPnts;
            int num = lMaxNumCtlPnts / 2;
            IwBSplineCurve rpResult = null;
            BSCrv.ApproximateCurveG2(1.0, 3, IwCurveParameterizationType.Uniform, num, num, out rpResult, out double _);
            rApproxCrv = rpResult;
            return IwStatus.Success;
        }

        /// <summary>
        /// Rebuilds the surface as a sweep of approximated iso-curve sections. Sections run along
        /// the periodic direction when there is one, otherwise along the requested direction,
        /// otherwise along the direction with fewer knots. Sections are approximated from the same
        /// tessellation, trimmed when periodic, then swept and oriented back to the original UV.
        /// </summary>
        public IwStatus ApproximateSurface(
          out IwBSplineSurface rpNewSrf,
          int lUCtlPntNum,
          int lVCtlPntNum,
          IwSrfParamType? crossSecDirection = null)
        {
            rpNewSrf = null;
            int numberNaturalKnots1 = GetNumberNaturalKnots(IwSrfParamType.UDirection);
            int numberNaturalKnots2 = GetNumberNaturalKnots(IwSrfParamType.VDirection);
            IwExtent2d naturalUvdomain = NaturalUVDomain;
            IwSrfParamType iwSrfParamType1;
            IwExtent1d iwExtent1d1 = new IwExtent1d();
            bool flag1 = false;
            bool bUFromLeft = IsPeriodic(NaturalUVDomain, IwSrfParamType.UDirection);
            bool bVFromLeft = IsPeriodic(NaturalUVDomain, IwSrfParamType.VDirection);
            // A surface periodic in both directions has no open direction to sweep across.
            if (bUFromLeft && bVFromLeft)
                return IwStatus.Error;
            // Periodic in U: the sections are constant-v curves that run along the closed u
            // direction, and the reverse holds for V.
            if (bUFromLeft || bVFromLeft)
            {
                iwSrfParamType1 = bUFromLeft ? IwSrfParamType.VDirection : IwSrfParamType.UDirection;
                flag1 = true;
            }
            else if (crossSecDirection.HasValue)
                iwSrfParamType1 = crossSecDirection.Value;
            else if (numberNaturalKnots2 > numberNaturalKnots1)
                iwSrfParamType1 = IwSrfParamType.UDirection;
            else
                iwSrfParamType1 = IwSrfParamType.VDirection;
            int num3;
            int num4;
            // Constant-u sections run along v, so the v count sets the points per section and the
            // u count sets the number of sections.
            if (iwSrfParamType1 == IwSrfParamType.UDirection)
            {
                iwExtent1d1 = new IwExtent1d(naturalUvdomain.Min.x, naturalUvdomain.Max.x);
                num3 = lVCtlPntNum;
                num4 = lUCtlPntNum;
            }
            else
            {
                iwExtent1d1 = new IwExtent1d(naturalUvdomain.Min.y, naturalUvdomain.Max.y);
                num3 = lUCtlPntNum;
                num4 = lVCtlPntNum;
            }
            // The unmodified count is kept for the full-arc path, which uses it plus 2.
            int lMaxNumCtlPnts = num3;
            if (flag1)
            {
                if (num3 % 2 != 0)
                    ++num3;
                num3 = (num3 - 2) * 2 + 1;
            }
            // Sections are spaced evenly, including both ends. For example, U range [0,3] with
            // four sections places them at 0, 1, 2 and 3, so at least two sections are needed.
            double num5 = iwExtent1d1.Length / (num4 - 1.0);
            double min = iwExtent1d1.Min;
            List<IwBSplineCurve> crossSecs = new List<IwBSplineCurve>();
            IwAxis2Placement rReferenceFrame = new IwAxis2Placement();
            bool flag2 = true;
            for (int index = 0; index < num4; ++index)
            {
                IwBSplineCurve rpNewIsoCurve;
                CreateIsoParametricCurve(iwSrfParamType1, min + index * num5, 0.0, out IwCurve rpNewIsoCurve1);
                rpNewIsoCurve = rpNewIsoCurve1 as IwBSplineCurve;
                if (rpNewIsoCurve == null)
                    return IwStatus.Error;
                crossSecs.Add(rpNewIsoCurve);
                // The full-arc path is used only when every section of a periodic surface
                // approximates an arc, tested with 20 samples and a tolerance of 0.01.
                if (flag1 && flag2 && !rpNewIsoCurve.IsApproxArc(20, 0.01, ref rReferenceFrame, out double _, out double _, out double _))
                    flag2 = false;
            }
            List<IwBSplineCurve> railCurves1 = new List<IwBSplineCurve>();
            List<double> rTessParams = new List<double>();
            List<double> sParams = new List<double>();
            IwExtent1d? nullable = new IwExtent1d?();
            int rNewSpineCurveIndex = 0;
            IwBSplineCurve BSCrv1 = null;
            // The first section longer than 1e-5 is approximated first. Its tessellation
            // parameters and curve parameters are then reused for all the others.
            for (int index = 0; index < num4; ++index)
            {
                IwBSplineCurve BSCrv2 = crossSecs[index];
                if (BSCrv2.ApproximateLength(10) > 0.00001)
                {
                    if (flag1 && flag2)
                    {
                        // The same rTessParams and sParams lists are passed to every later
                        // approximation.
                        if (my_ApproximateFullArcCrv(BSCrv2, lMaxNumCtlPnts + 2, out BSCrv1, null, rTessParams, sParams) != IwStatus.Success)
                            return IwStatus.Error;
                    }
                    else
                    {
                        if (my_ApproximateCrv(BSCrv2, num3, flag1, out BSCrv1, null, rTessParams, sParams) != IwStatus.Success)
                            return IwStatus.Error;
                        // A periodic section is approximated over the doubled range [0,2] and then
                        // trimmed between the knots a quarter and three quarters of the way along
                        // the list. With 12 knots, that is knots[3] to knots[9].
                        if (flag1)
                        {
                            List<double> knots = new List<double>();
                            BSCrv1.GetKnots(knots);
                            // Both indices come from integer division of the knot count.
                            int num6 = knots.Count / 2;
                            int num7 = knots.Count / 4;
                            int index1 = num7 + num6;
                            double knot1 = knots[num7];
                            double knot2 = knots[index1];
                            IwExtent1d extent = new IwExtent1d(knot1, knot2);
                            BSCrv1.Trim(ref extent);
                            nullable = new IwExtent1d?(extent);
                            int numberControlPoints = BSCrv1.NurbsCurvePointer.NumberControlPoints;
                            // Setting the first control point equal to the last closes the trimmed
                            // curve exactly.
                            BSCrv1.NurbsCurvePointer.ControlPoints[0] = BSCrv1.NurbsCurvePointer.ControlPoints[numberControlPoints - 1];
                        }
                    }
                    if (BSCrv1 == null)
                        return IwStatus.Error;
                    rNewSpineCurveIndex = index;
                    break;
                }
            }
            // The spine section is reused as is. Every other section is approximated from the
            // spine's tessellation and trimmed to the same extent, except sections shorter than
            // 1e-5.
            for (int index = 0; index < num4; ++index)
            {
                if (index == rNewSpineCurveIndex)
                    railCurves1.Add(BSCrv1);
                else
                {
                    bool flag3 = false;
                    IwBSplineCurve crossSec = crossSecs[index];
                    if (crossSec.ApproximateLength(10) < 0.00001)
                        flag3 = true;
                    IwBSplineCurve BSCrv3 = null;
                    if (flag1 && flag2)
                    {
                        if (my_ApproximateFullArcCrv(crossSec, lMaxNumCtlPnts + 2, out BSCrv3, rTessParams, null, sParams) != IwStatus.Success)
                            return IwStatus.Error;
                    }
                    else
                    {
                        if (my_ApproximateCrv(crossSec, num3, flag1, out BSCrv3, rTessParams, null, sParams) != IwStatus.Success)
                            return IwStatus.Error;
                        // Degenerate sections are left untrimmed because they stay as four
                        // coincident points.
                        if (flag1 && !flag3 && nullable.HasValue)
                        {
                            IwExtent1d crDomain = nullable.Value;
                            BSCrv3.Trim(ref crDomain);
                            nullable = new IwExtent1d?(crDomain);
                            int numberControlPoints = BSCrv3.NurbsCurvePointer.NumberControlPoints;
                            BSCrv3.NurbsCurvePointer.ControlPoints[0] = BSCrv3.NurbsCurvePointer.ControlPoints[numberControlPoints - 1];
                        }
                    }
                    if (BSCrv3 == null)
                        return IwStatus.Error;
                    railCurves1.Add(BSCrv3);
                }
            }
            // The approximated sections are passed as cross sections with an empty rail list, so
            // the sweep falls back to centripetal parameters.
            IwBSplineSurface rpNewSurf1 = null;
            List<IwBSplineCurve> optNewRailCrvs = new List<IwBSplineCurve>();
            bool isPeriodicSweep = false;
            if (flag1 && flag2)
                isPeriodicSweep = true;
            // The periodic flag also disables the sweep's degenerate-section handling.
            CreateRationalCrosssectionsSweeperSurface(optNewRailCrvs, railCurves1, out rpNewSurf1, null, isPeriodicSweep);
            if (rpNewSurf1 == null)
                return IwStatus.Error;
            // The sweep puts the sections along V. Constant-v sections ran along U in the
            // original, so UV is swapped back.
            if (iwSrfParamType1 == IwSrfParamType.VDirection)
                rpNewSurf1.SwapUV();
            // Only the full-arc path marks the periodic basis on the result.
            if (isPeriodicSweep && flag1 && bUFromLeft)
                rpNewSurf1.NurbPointer.m_uBasis.IsPeriodic = true;
            else if (isPeriodicSweep && flag1 && bVFromLeft)
                rpNewSurf1.NurbPointer.m_vBasis.IsPeriodic = true;
            rpNewSrf = rpNewSurf1;
            return IwStatus.Success;
        }

        /// <summary>
        /// Adds the four boundary iso-curves in a fixed order: U min, U max, V min, V max. Error if
        /// any of them is missing.
        /// </summary>
        private static IwStatus GetBoundaryCurvesFromSurface(
          IwSurface srf,
          List<IwCurve> rBDCrvs)
        {
            rBDCrvs.Clear();
            IwCurve rLeftIsoCrv = null;
            IwCurve rRightIsoCrv = null;
            IwCurve rLeftIsoCrv2 = null;
            IwCurve rRightIsoCrv2 = null;
            srf.CreateIsoBoundaries(IwSrfParamType.UDirection, 1E-10, out rLeftIsoCrv, out rRightIsoCrv);
            srf.CreateIsoBoundaries(IwSrfParamType.VDirection, 1E-10, out rLeftIsoCrv2, out rRightIsoCrv2);
            if (rLeftIsoCrv == null || rRightIsoCrv == null || (rLeftIsoCrv2 == null || rRightIsoCrv2 == null))
                return IwStatus.Error;
            rBDCrvs.Add(rLeftIsoCrv);
            rBDCrvs.Add(rRightIsoCrv);
            rBDCrvs.Add(rLeftIsoCrv2);
            rBDCrvs.Add(rRightIsoCrv2);
            return IwStatus.Success;
        }

        /// <summary>
        /// Samples lSample+1 evenly spaced points on crv1 and minimizes each one against crv2. It
        /// keeps the largest solution value and the crv1 point where it occurred.
        /// </summary>
        private static IwStatus CheckCurvesAccuracy(
          IwCurve crv1,
          IwCurve crv2,
          double dTol,
          int lSample,
          out double rdAccuracy,
          ref IwVector3d MaxGapPt)
        {
            rdAccuracy = 0.0;
            IwExtent1d naturalInterval1 = crv1.NaturalInterval;
            double num1 = naturalInterval1.Length / lSample;
            double min = naturalInterval1.Min;
            double? nullable = new double?();
            IwExtent1d naturalInterval2 = crv2.NaturalInterval;
            using (ObjectPool.CheckoutList(4, out List<IwSolution> pRetSolutions, null))
            {
                for (int index = 0; index < lSample + 1; ++index)
                {
                    double dParam = min + index * num1;
                    crv1.EvaluatePoint(dParam, out IwVector3d rPoint);
                    // A sample with no solution is skipped and does not count as a gap.
                    crv2.GlobalPointSolve(naturalInterval2, IwSolverOperationType.Minimize, rPoint, dTol, nullable, (IwVector3d[])null, IwSolutionRequestedType.Single, pRetSolutions);
                    if (pRetSolutions.Count > 0)
                    {
                        double dSolutionValue = pRetSolutions[0].m_vStart.m_dSolutionValue;
                        if (dSolutionValue > rdAccuracy)
                        {
                            rdAccuracy = dSolutionValue;
                            MaxGapPt = rPoint;
                        }
                    }
                }
                return IwStatus.Success;
            }
        }

        /// <summary>
        /// Samples a (lSample−1)x(lSample−1) grid of interior points on srf1, leaving out the
        /// boundary rows, and minimizes each one against srf2. The largest solution value is kept.
        /// Any sample without exactly one solution returns Error.
        /// </summary>
        private static IwStatus CheckSurfacesAccuracyWithInteriorPoints(
          IwSurface srf1,
          IwSurface srf2,
          double dTolerance,
          int lSample,
          out double rInteriorAccuracy,
          ref IwVector3d rMaxGapPt)
        {
            rInteriorAccuracy = 0.0;
            IwExtent2d naturalUvdomain1 = srf1.NaturalUVDomain;
            IwExtent2d naturalUvdomain2 = srf2.NaturalUVDomain;
            double num1 = naturalUvdomain1.Max.x - naturalUvdomain1.Min.x;
            double num2 = naturalUvdomain1.Max.y - naturalUvdomain1.Min.y;
            double num3 = num1 / lSample;
            double num4 = num2 / lSample;
            double min1 = naturalUvdomain1.Min.x;
            double min2 = naturalUvdomain1.Min.y;
            using (ObjectPool.CheckoutList(4, out List<IwSolution> pRetSolutions, null))
            {
                // Starting at 1 and stopping before lSample skips both domain edges.
                for (int index1 = 1; index1 < lSample; ++index1)
                {
                    double x = min1 + index1 * num3;
                    for (int index2 = 1; index2 < lSample; ++index2)
                    {
                        double y = min2 + index2 * num4;
                        IwVector2d crUV = new IwVector2d(x, y);
                        srf1.EvaluatePoint(crUV, out IwVector3d rPoint);
                        srf2.GlobalPointSolve(naturalUvdomain2, IwSolverOperationType.Minimize, rPoint, dTolerance, new double?(), IwSolutionRequestedType.Single, pRetSolutions);
                        // Here a missing solution is an Error, while the boundary check skips such
                        // samples.
                        if (pRetSolutions.Count != 1)
                            return IwStatus.Error;
                        double dSolutionValue = pRetSolutions[0].m_vStart.m_dSolutionValue;
                        if (dSolutionValue > rInteriorAccuracy)
                        {
                            rInteriorAccuracy = dSolutionValue;
                            rMaxGapPt = rPoint;
                        }
                    }
                }
                return IwStatus.Success;
            }
        }

        /// <summary>
        /// Compares two surfaces. Matching boundary curves are compared pairwise, and interior
        /// points are sampled on a grid whose side is the truncated square root of lSample. For
        /// example, an lSample of 100 gives 10, which means 81 interior points. An output whose
        /// check is not requested keeps its large starting value.
        /// </summary>
        public static IwStatus CheckSurfaceAccuracy(
          IwSurface srf1,
          IwSurface srf2,
          double dTolerance,
          int lSample,
          bool CheckBoundaryCurves,
          bool CheckInteriorPoints,
          out double rBoundaryAccuracy,
          out double rInteriorAccuracy)
        {
            // Both results start at a large value so that an unrequested check never looks
            // accurate.
            rBoundaryAccuracy = 1.7976931348623158E+307;
            rInteriorAccuracy = 1.7976931348623158E+307;
            if (CheckBoundaryCurves)
            {
                List<IwCurve> pRetSrfCrvs = new List<IwCurve>();
                List<IwCurve> rBDCrvs = new List<IwCurve>();
                if (GetBoundaryCurvesFromSurface(srf1, pRetSrfCrvs) != IwStatus.Success)
                    return IwStatus.Error;
                if (GetBoundaryCurvesFromSurface(srf2, rBDCrvs) != IwStatus.Success)
                    return IwStatus.Error;
                // The curves are paired by position, so both surfaces must give their boundaries
                // in the same order.
                if (pRetSrfCrvs.Count != rBDCrvs.Count)
                    return IwStatus.Error;
                int count = pRetSrfCrvs.Count;
                double a = 0.0;
                for (int index = 0; index < count; ++index)
                {
                    IwCurve crv1 = pRetSrfCrvs[index];
                    IwCurve crv2 = rBDCrvs[index];
                    double rdAccuracy = 0.0;
                    IwVector3d MaxGapPt = new IwVector3d();
                    if (CheckCurvesAccuracy(crv1, crv2, dTolerance, lSample, out rdAccuracy, ref MaxGapPt) != IwStatus.Success)
                        return IwStatus.Error;
                    if (rdAccuracy > a)
                        a = rdAccuracy;
                }
                rBoundaryAccuracy = a;
            }
            if (CheckInteriorPoints)
            {
                IwVector3d rMaxGapPt = new IwVector3d();
                // The per-direction count is reduced so that the interior check uses about lSample
                // points in total rather than lSample².
                int lSample1 = (int)IwMath.Sqrt(lSample);
                if (CheckSurfacesAccuracyWithInteriorPoints(srf1, srf2, dTolerance, lSample1, out rInteriorAccuracy, ref rMaxGapPt) != IwStatus.Success)
                    return IwStatus.Error;
            }
            return IwStatus.Success;
        }

        /// <summary>
        /// The net is written as an owned reference unless SkipNurbs is set and the object reports
        /// a type other than eBSplineSurface. Plain instances therefore always write it, and
        /// subclasses with their own type may skip it.
        /// </summary>
        public override void WriteFields(
          IwObjectsWriter writer,
          in SerializationOpts opts)
        {
            base.WriteFields(writer, opts);
            // ObjectType is virtual, so the outcome depends on the runtime subclass.
            if (opts.SkipNurbs && this.ObjectType() != SerializationType.eBSplineSurface)
                return;
            writer.WriteReference(m_pNurb, ERefType.eOwner);
        }

        /// <summary>
        /// Follows the same rule as WriteFields, so whatever was written is read back.
        /// </summary>
        public override void ReadFields(IwObjectsReader reader, in SerializationOpts opts)
        {
            base.ReadFields(reader, opts);
            if (opts.SkipNurbs && this.ObjectType() != SerializationType.eBSplineSurface)
                return;
            // The net is assigned through _setNurb when the reader resolves the reference.
            reader.ReadReference(this, _setNurb);
        }

        public override SerializationType ObjectType() => SerializationType.eBSplineSurface;

        /// <summary>
        /// Creates an empty surface whose net is filled in through Init and ReadFields.
        /// </summary>
        public static IwObject Read(IwObjectsReader reader, in SerializationOpts opts) => new IwBSplineSurface().Init(reader, opts);

        /// <summary>
        /// Pooled form of CreateIsoParametricCurve, with the same clamping. The curve's order,
        /// knots, control points and weights are pulled into pooled lists. The optional domain
        /// range is passed to the canonical constructor as the curve interval instead of being
        /// trimmed afterwards. The returned Checkout has to be disposed by the caller, as
        /// CreateExtendedSurface does with using.
        /// </summary>
        public override ManagedObjectPool.Checkout PooledCreateIsoParametricCurve(
          IwSrfParamType eSurfParam,
          double dIsoParameter,
          double d3DTolerance,
          out IwCurve rpNewIsoCurve,
          IwExtent2d? pOptDomain)
        {
            rpNewIsoCurve = null;
            IwExtent2d naturalUvdomain = NaturalUVDomain;
            if (pOptDomain.HasValue)
                naturalUvdomain = pOptDomain.Value;
            double num1;
            double num2;
            if (eSurfParam == IwSrfParamType.UDirection)
            {
                num1 = naturalUvdomain.Min.x;
                num2 = naturalUvdomain.Max.x;
            }
            else
            {
                num1 = naturalUvdomain.Min.y;
                num2 = naturalUvdomain.Max.y;
            }
            // Parameters within 1e-5 of an end are clamped. Values further out assert and are then
            // clamped.
            if (dIsoParameter < num1 || num2 < dIsoParameter)
            {
                IwExtent1d iwExtent1d = new IwExtent1d(num1, num2);
                if (!iwExtent1d.IsValueOnBoundary(dIsoParameter, 1E-05))
                    IwAssert.Fails();
                dIsoParameter = iwExtent1d.ClampValue(dIsoParameter);
            }
            using (ObjectPool.CheckoutList((m_pNurb.GetNumKnots(eSurfParam)), out List<double> rKnots, null))
            {
                using (ObjectPool.CheckoutList((m_pNurb.GetNumControlPoints(eSurfParam)), out List<IwVector3d> rControlPoints, null))
                {
                    using (ObjectPool.CheckoutList((m_pNurb.GetNumControlPoints(eSurfParam)), out List<double> rWeights, null))
                    {
                        // The extraction fills the three pooled lists and reports the order.
                        m_pNurb.CreateIsoParametricCurve(eSurfParam, dIsoParameter, out int rlOrder, rKnots, rControlPoints, rWeights);


                        // Every knot is given multiplicity 1, so the knot list is used entry by
                        // entry with any repeats kept as listed.
                        using (ObjectPool.CheckoutList(rKnots.Count, out List<int> listInts, null))
                        {
                            for (int index = 0; index < rKnots.Count; ++index)
                                listInts.Add(1);

                            // A constant-u curve runs along v, so its interval comes from the
                            // domain's y range, and from its x range otherwise.
                            IwExtent1d? iwExtent1d1 = new IwExtent1d?();
                            if (pOptDomain.HasValue)
                            {
                                IwExtent2d iwExtent2d = pOptDomain.Value;
                                if (eSurfParam == IwSrfParamType.UDirection)
                                    iwExtent1d1 = new IwExtent1d?(new IwExtent1d(iwExtent2d.Min.y, iwExtent2d.Max.y));
                                else
                                    iwExtent1d1 = new IwExtent1d?(new IwExtent1d(iwExtent2d.Min.x, iwExtent2d.Max.x));
                            }

                            // The curve is built from the pooled lists with an unspecified form
                            // and unspecified knot tags.
                            ManagedObjectPool.Checkout result = IwBSplineCurve.PooledCreateCanonical(
                                3,
                                rlOrder,
                                rControlPoints,
                                IwBSplineCurveForm.Unspecified,
                                listInts,
                                rKnots,
                                IwKnotType.UnspecifiedKnots,
                                rWeights,
                                iwExtent1d1,
                                out IwBSplineCurve iwBsplineCurve,
                                true);

                            rpNewIsoCurve = iwBsplineCurve;
                            return result;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reader callback that assigns the resolved object as the net. An object that is not an
        /// IwNurbsSurface leaves the net null.
        /// </summary>
        private static Action<IwObject, IwObject> _setNurb = (splineSurface, obj) => ((IwBSplineSurface)splineSurface).m_pNurb = obj as IwNurbsSurface;
    }
}
