/*
 * Models a flat surface as an axis placement whose X and Y axes span the plane, plus a UV
 * rectangle (m_vAnalUVDomain) that bounds the usable patch and a per-direction UVScale. Most
 * queries are answered in closed form rather than by iteration: point solves project the test
 * point into UV and then clamp or test it, while farthest-point searches, bounding boxes, spline
 * conversion and grid knots only use the rectangle's corners. Iso curves and lifted curves are
 * built as straight lines or transformed copies. The rectangle is the shared state:
 * NaturalUVDomain and STEPUVDomain both return it, and AdjustSTEPUVDomain, TrimWithDomain, SwapUV,
 * UnionCoincidenceDomains, the pooled initializers and ReadFields replace it. WriteFields and
 * ReadFields handle placement, rectangle and scale in one fixed order.
 */
using Teltazo.SolidsSharp.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Teltazo.SolidsSharp.Curve;
using Obtevia;
using OblaVio.SurfaceAnalysis;
using Checkout = Obtevia.ManagedObjectPool.Checkout;

#nullable disable
namespace Teltazo.SolidsSharp.Surface
{
    public partial class IwPlane : IwAnalyticSurface
    {
        /// <summary>
        /// The UV rectangle that bounds the plane. NaturalUVDomain and STEPUVDomain both return it
        /// unchanged, so any edit moves both. A rectangle reaching ±1234567 or beyond on every side
        /// is what IsBounded reports as unbounded.
        /// </summary>
        private IwExtent2d m_vAnalUVDomain;

        /// <summary>
        /// Factor between UV parameters and metric length in each direction. Transform scales
        /// multiply it and SwapUV exchanges its parts. Point solves divide a 3D tolerance by its
        /// larger component to get a UV tolerance, and GlobalSurfaceSolve multiplies domains by it
        /// to get metric extents.
        /// </summary>
        public IwVector2d UVScale { get; private set; }

        /// <summary>
        /// Takes the placement axes, scale and domain exactly as given. SetCanonical builds the
        /// position from the origin and the two in-plane axes, so the U and V directions follow
        /// xAxis and yAxis.
        /// </summary>
        public IwPlane(IwVector3d origin, IwVector3d xAxis, IwVector3d yAxis, IwVector2d uvScale, IwExtent2d uvAnalDomain)
        {
            m_vAnalUVDomain = uvAnalDomain;
            UVScale = uvScale;
            m_vPosition.SetCanonical(origin, xAxis, yAxis);
        }

        /// <summary>
        /// Starts from the ±1234567 rectangle and unions it with toCapture when given. A capture
        /// box reaching beyond that rectangle widens it; one inside it changes nothing. UVScale
        /// starts at 1 in both directions.
        /// </summary>
        public IwPlane(IwVector3d origin, IwVector3d planeNormal, IwExtent2d? toCapture = null)
        {
            m_vAnalUVDomain = new IwExtent2d(new IwVector2d(-1234567.0, -1234567.0), new IwVector2d(1234567.0, 1234567.0));
            if (toCapture.HasValue)
                m_vAnalUVDomain = m_vAnalUVDomain.Union(toCapture.Value);

            UVScale = new IwVector2d(1.0, 1.0);

            // The normal must be non-zero (squared length above 1E-20). MakeUnitOrthoVectors then
            // supplies the two unit vectors that become the X and Y axes, so the helper picks the
            // in-plane orientation, not the caller.
            IwAssert.IsTrue(planeNormal.LengthSquared() > 1E-20);
            planeNormal.MakeUnitOrthoVectors(null, out _, out var Xa, out var Xb);
            m_vPosition.SetCanonical(origin, Xa, Xb);
        }

        /// <inheritdoc />
        public IwPlane(IwPlane plane)
            : base(plane)
        {
            // Carries over the three fields this class owns, so the copy has the same placement,
            // UV rectangle and scale as the source.
            UVScale = plane.UVScale;
            m_vPosition = plane.m_vPosition;
            m_vAnalUVDomain = plane.m_vAnalUVDomain;
        }

        /// <summary>
        /// An explicit cast to IwBSplineSurface builds a new spline through
        /// GetSplineRepresentation.
        /// </summary>
        public static explicit operator IwBSplineSurface(IwPlane plane)
        {
            return plane.GetSplineRepresentation();
        }

        /// <summary>
        /// Converts the plane to a one-span B-spline over NaturalUVDomain with a 2x2 control net.
        /// When SwapUVFlag is set, the spline's U knots come from the domain's Y interval and its V
        /// knots from the X interval.
        /// </summary>
        public override IwBSplineSurface GetSplineRepresentation()
        {
            IwExtent2d analUVDomain = this.NaturalUVDomain;
            IwExtent1d iwExtent1d1 = SwapUVFlag ? analUVDomain.GetYInterval() : analUVDomain.GetXInterval();
            IwExtent1d iwExtent1d2 = SwapUVFlag ? analUVDomain.GetXInterval() : analUVDomain.GetYInterval();
            // A zero-width interval cannot carry the knot vectors built below, so the result
            // collapses to a degenerate surface at the placement origin. For example, a domain
            // with x in [0,0] takes this path.
            if (IwMath.IsZero(iwExtent1d1.Length) || IwMath.IsZero(iwExtent1d2.Length))
            {
                IwVector3d origin = this.RefPosition.Origin;
                return IwBSplineSurface.CreateDegenerateSurface(origin);
            }
            IwVector3d[,] pts = new IwVector3d[2, 2];
            int dCountX = 1;
            int dCountY = 1;
            // Evaluate is called with 0 and 1 fractions, so pts[i,j] is the corner at u fraction i
            // and v fraction j. With domain [0,2]x[0,3], pts[1,0] is the plane point at UV (2,0).
            this.EvaluatePoint(this.NaturalUVDomain.Evaluate(0.0, 0.0), out pts[0, 0]);
            this.EvaluatePoint(this.NaturalUVDomain.Evaluate(0.0, 1.0), out pts[0, 1]);
            this.EvaluatePoint(this.NaturalUVDomain.Evaluate(1.0, 0.0), out pts[1, 0]);
            this.EvaluatePoint(this.NaturalUVDomain.Evaluate(1.0, 1.0), out pts[1, 1]);
            // Each knot vector holds just the two interval ends, each with multiplicity 2, so the
            // spline's parameters run over the same interval as the plane's domain.
            double[] knotsU = new double[2] { iwExtent1d1.Min, iwExtent1d1.Max };
            double[] knotsV = new double[2] { iwExtent1d2.Min, iwExtent1d2.Max };
            int[] multiU = new int[2] { 2, 2 };
            int[] multiV = new int[2] { 2, 2 };
            IwBSplineSurface.CreateCanonical(dCountX, dCountY, pts, multiU, multiV, knotsU, knotsV, IwKnotType.UnspecifiedKnots, null, null, out var rpBSurface, true);
            return rpBSurface;
        }

        /// <summary>
        /// The two containment checks at 1E-10, one in each direction, mean the new rectangle
        /// equals the current one within tolerance. Only then is the edit skipped; otherwise the
        /// field is replaced inside an EditScoper on this object. For example, [0,1]x[0,1] to
        /// [0,1]x[0,1+1E-12] is skipped, while [0,2]x[0,1] is applied.
        /// </summary>
        public override void AdjustSTEPUVDomain(IwExtent2d newSTEPUVDomain)
        {
            if (newSTEPUVDomain.IsContainedBy(m_vAnalUVDomain, 1E-10) && m_vAnalUVDomain.IsContainedBy(newSTEPUVDomain, 1E-10))
                return;
            using (new EditScoper(this))
                m_vAnalUVDomain = newSTEPUVDomain;
        }

        public virtual void AssertValid()
        {
        }

        /// <summary>
        /// Reports MathContinuity1And2 as the minimum and exactly two Discontinuous entries,
        /// whatever surfParam is. That matches the two knots per direction used by
        /// GetSplineRepresentation and ComputeGridKnots. Any earlier contents of
        /// continuitiesAtKnots are discarded.
        /// </summary>
        public override void CalculateContinuities(
          IwSrfParamType surfParam,
          out IwContinuityType minContinuityInSurfaceKnot,
          List<IwContinuityType> continuitiesAtKnots)
        {
            minContinuityInSurfaceKnot = IwContinuityType.MathContinuity1And2;
            continuitiesAtKnots.Clear();
            continuitiesAtKnots.Add(IwContinuityType.Discontinuous);
            continuitiesAtKnots.Add(IwContinuityType.Discontinuous);
        }

        /// <summary>
        /// An identical reference short-circuits with distance zero. The listed curved analytic
        /// types are rejected at once. A B-spline counts only if SurfaceIdentification recognizes
        /// it as a plane within distTol, and the recognized plane is then compared in its place.
        /// </summary>
        public override bool SameGeometryWith(
          IwSurface otherSurface,
          double distTol,
          out double maxDistanceBetween,
          out bool oppositeOrientation)
        {
            if (this == otherSurface)
            {
                maxDistanceBetween = 0.0;
                oppositeOrientation = false;
                return true;
            }
            maxDistanceBetween = 0.0;
            oppositeOrientation = false;
            IwPlane otherPlane;
            if (otherSurface is IwCylinder || otherSurface is IwSphere || otherSurface is IwCone || otherSurface is IwTorus || otherSurface is IwSurfOfRevolution)
                return false;
            if ((otherPlane = otherSurface as IwPlane) is null)
            {
                if (!(otherSurface is IwBSplineSurface surface) || !SurfaceIdentification.IsNurbSurfacePlane(surface, out IwSurface identified, distTol))
                    return false;
                otherPlane = identified as IwPlane;
            }
            // SameGeometry is tried in both argument orders and either success is enough. If the
            // first succeeds, the second is not evaluated, so maxDistanceBetween holds the first
            // call's value; otherwise it holds the second's.
            if (!SameGeometry(this, otherPlane, distTol, out maxDistanceBetween)
                && !SameGeometry(otherPlane, this, distTol, out maxDistanceBetween))
            {
                oppositeOrientation = false;
                return false;
            }
            // Orientation is decided only by the sign of the normals' dot product. A dot product
            // of exactly zero counts as the same orientation.
            oppositeOrientation = (Normal.Dot(otherPlane.Normal) < 0.0);
            return true;
        }

        /// <inheritdoc />
        protected override IwObject CloneImpl(CloneUtils.CloneOpts? opts = null)
        {
            // Cloning goes through the copy constructor, and opts is not passed on.
            return new IwPlane(this);
        }

        /// <summary>
        /// Uses the placement's origin and axes with unit UVScale and the same ±1234567 rectangle
        /// that GetUnboundDomain returns, so IsBounded reports false for the result.
        /// </summary>
        public static IwPlane CreateCanonical(in IwAxis2Placement origin)
        {
            new IwPlane();
            return new IwPlane(origin.Origin, origin.XAxis, origin.YAxis, new IwVector2d(1.0, 1.0), new IwExtent2d(new IwVector2d(-1234567.0, -1234567.0), new IwVector2d(1234567.0, 1234567.0)));
        }

        /// <inheritdoc/>
        public override void CreateIsoParametricCurve(
          IwSrfParamType eSurfParam,
          double dIsoParameter,
          double d3DTolerance,
          out IwCurve newIsoCurve,
          IwExtent2d? optDomain)
        {
            // An iso curve on a plane is a straight segment. For UDirection, u is fixed at
            // dIsoParameter on both endpoints and the line runs along v; every other value fixes v
            // and runs along u. For example, UDirection at 0.5 over [0,2]x[1,3] yields a line from
            // UV (0.5,1) to (0.5,3).
            newIsoCurve = null;
            IwVector2d min = this.NaturalUVDomain.Min;
            IwVector2d max = this.NaturalUVDomain.Max;
            // optDomain replaces the natural domain outright; the two are not intersected.
            if (optDomain.HasValue)
            {
                min = optDomain.Value.Min;
                max = optDomain.Value.Max;
            }
            IwExtent1d iterationInterval;
            switch (eSurfParam)
            {
                case IwSrfParamType.UDirection:
                    min.x = dIsoParameter;
                    max.x = dIsoParameter;
                    iterationInterval = new IwExtent1d(min.y, max.y);
                    break;
                default:
                    min.y = dIsoParameter;
                    max.y = dIsoParameter;
                    iterationInterval = new IwExtent1d(min.x, max.x);
                    break;
            }
            IwVector3d rvStart;
            this.EvaluatePoint(min, out rvStart);
            IwVector3d rvEnd;
            this.EvaluatePoint(max, out rvEnd);
            IwLine.CreateLineSegment(3, rvStart, rvEnd, out IwLine rpLine);
            // The line is reparameterized to the free direction's range, so its parameter equals
            // the surface parameter along it; in the example above, that range is [1,3].
            rpLine.EditParameterization(iterationInterval);
            newIsoCurve = (IwCurve)rpLine;
        }

        /// <summary>
        /// Hands the box's eight corners, held in a stack buffer, to CreatePlaneUsingPoints. The
        /// resulting domain is therefore the UV rectangle around the box's projection onto the
        /// placement plane.
        /// </summary>
        public static IwPlane CreatePlaneUsingBoundingBox(IwAxis2Placement placement, IwExtent3d bbox)
        {
            Span<IwVector3d> corners = stackalloc IwVector3d[8];
            bbox.ComputeEightCorners(corners);
            return CreatePlaneUsingPoints(placement, corners);
        }

        /// <summary>
        /// Starts with unit scale and the [0,1]x[0,1] domain, projects every point into UV, and
        /// grows a rectangle around the projections. That rectangle replaces the domain outright,
        /// so it may lie entirely outside the starting square: projections at (2,3) and (5,4) give
        /// [2,5]x[3,4].
        /// </summary>
        public static IwPlane CreatePlaneUsingPoints(IwAxis2Placement placement, Span<IwVector3d> points)
        {
            IwExtent2d uvAnalDomain = new IwExtent2d(new IwVector2d(0.0, 0.0), new IwVector2d(1.0, 1.0));
            IwPlane iwPlane = new IwPlane(placement.Origin, placement.XAxis, placement.YAxis, new IwVector2d(1.0, 1.0), uvAnalDomain);
            IwExtent2dBuilder iwExtent2dBuilder = new IwExtent2dBuilder();
            foreach (IwVector3d testPoint in points)
            {
                iwPlane.ProjectPointToUVDomain(testPoint, out IwVector2d out_UV);
                iwExtent2dBuilder.AddPoint(out_UV);
            }
            IwExtent2d? extent = iwExtent2dBuilder.ToExtent();
            // With an empty span the builder yields no extent, and the [0,1]x[0,1] square is
            // returned unchanged.
            if (extent.HasValue == false)
                return iwPlane;
            iwPlane.AdjustSTEPUVDomain(extent.Value);
            return iwPlane;
        }

        /// <inheritdoc/>   //simple code path doesn't work if not square.
        public override IwStatus LiftCurve(
          IwExtent2d uvDomain,
          IwCurve uvCurveToLift,
          IwExtent1d interval,
          double tol,
          out double maxDistToSurf,
          out IwCurve curve,
          bool skipContinuityChecks)
        {
            // AreSame compares the two scale factors at IwMath's tolerance. For example, a scale
            // of (2,2) takes the direct path below, while (2,3) defers to the base implementation.
            if (!IwMath.AreSame(UVScale.x, UVScale.y))
            {
                return base.LiftCurve(uvDomain, uvCurveToLift, interval, tol, out maxDistToSurf, out curve, skipContinuityChecks);
            }
            else
            {
                // The curve is cloned with edits enabled, so the steps below act on the copy and
                // not on uvCurveToLift. The copy is promoted to 3D, placed by the plane position,
                // scaled uniformly by UVScale.x, and trimmed to interval. Because it lies in the
                // plane by construction, the reported distance is zero, and B-spline results are
                // converted to NURB form.
                IwCurve curve1 = CloneUtils.CloneT(uvCurveToLift, new CloneUtils.CloneOpts(constructEdits: true));
                curve1.ConvertTo3D();
                double x = UVScale.x;
                curve1.Transform(this.Position, new IwVector3d(x, x, x));
                curve1.Trim(ref interval);
                if (curve1 is IwBSplineCurve iwBsplineCurve)
                    iwBsplineCurve.MakeNurbCurve();
                curve = curve1;
                maxDistToSurf = 0.0;
                return IwStatus.Success;
            }
        }

        /// <inheritdoc/>
        public override bool ToAnalyticUVCurvesFast(
          in IwExtent2d uvDomain,
          IwCurve curve3d,
          in IwExtent1d interval,
          double tol,
          List<IwCurve> uvCurves)
        {
            // Clears uvCurves and always returns false, so no fast analytic UV curves are ever
            // produced for a plane.
            uvCurves.Clear();
            return false;
        }

        /// <summary>
        /// Produces a plain copy; nothing analytic is added for a plane.
        /// </summary>
        public override void CopyAndAddAnalytics(out IwSurface rpNewSurface) => this.Copy(out rpNewSurface);

        /// <summary>
        /// A reflection flips handedness, so Y is negated before mirroring to undo that flip, and
        /// the v range is negated to compensate. The original point at (u, v) then corresponds to
        /// (u, -v) on the mirror, and a v range of [1,3] becomes [-3,-1]. UVScale is carried over
        /// unchanged.
        /// </summary>
        public override IwSurface CreateMirrorSurface(in IwAxis2Placement mirrorPlane)
        {
            IwVector3d origin = mirrorPlane.MirrorPoint(this.m_vPosition.Origin);
            IwVector3d xAxis = mirrorPlane.MirrorVector(this.m_vPosition.XAxis);
            IwVector3d yAxis = mirrorPlane.MirrorVector(-this.m_vPosition.YAxis);
            IwExtent2d uvAnalDomain = new IwExtent2d(new IwVector2d(this.NaturalUVDomain.Min.x, -this.NaturalUVDomain.Max.y), new IwVector2d(this.NaturalUVDomain.Max.x, -this.NaturalUVDomain.Min.y));
            return new IwPlane(origin, xAxis, yAxis, this.UVScale, uvAnalDomain);
        }

        /// <summary>
        /// Projects the test point into UV and accepts it only if that UV lies inside uvDomain
        /// within a UV tolerance. The UV tolerance is distTol divided by the larger scale
        /// component: distTol 0.01 with UVScale (2,5) gives 0.002. At most one solution is added.
        /// </summary>
        private void GlobalPointIntersect(
          in IwExtent2d uvDomain,
          in IwVector3d testPoint,
          double distTol,
          IwSolutionRequestedType solutionRequested,
          List<IwSolution> solutions)
        {
            solutions.Clear();
            ProjectPointToUVDomain(testPoint, out IwVector2d vecUV);
            double num1 = distTol / Math.Max(UVScale.x, UVScale.y);
            if (!uvDomain.ContainsPoint2d(vecUV, num1))
                return;
            double num2 = EvaluatePoint(vecUV).DistanceBetween(testPoint);
            // The 3D distance must be zero within distTol, that is, the point must lie on the
            // plane. An off-plane point leaves the list empty.
            if (!OblaVio.MathUtilities.DoubleCompare.Zero(num2, distTol))
                return;
            IwSolution iwSolution = new IwSolution
            {
                m_eSolutionType = IwSolutionType.SingleValue,
                m_lNumObjects = 1,
                m_lNumVariables = 2,
                m_vStart = {
          [0] = vecUV.x,
          [1] = vecUV.y
        }
            };
            iwSolution.m_apObjects[0] = this;
            solutions.Add(iwSolution);
        }

        /// <summary>
        /// The closest point is the orthogonal projection, clamped into uvDomain. For example, a
        /// projection at (1.5,-0.2) in [0,1]x[0,1] becomes (1,0). Exactly one solution is always
        /// added, and its value is the 3D distance from testPoint to the clamped point.
        /// </summary>
        private void GlobalPointMinimize(
          in IwExtent2d uvDomain,
          in IwVector3d testPoint,
          double distTol,
          IwSolutionRequestedType solutionRequested,
          List<IwSolution> solutions)
        {
            solutions.Clear();
            ProjectPointToUVDomain(testPoint, out IwVector2d vecUV);
            IwSolution iwSolution = new IwSolution
            {
                m_eSolutionType = IwSolutionType.SingleValue,
                m_lNumObjects = 1,
                m_lNumVariables = 2
            };
            iwSolution.m_apObjects[0] = this;
            vecUV = uvDomain.ClampPoint2d(vecUV);
            iwSolution.m_vStart[0] = vecUV.x;
            iwSolution.m_vStart[1] = vecUV.y;
            iwSolution.m_vStart.m_dSolutionValue = EvaluatePoint(vecUV).DistanceBetween(testPoint);
            solutions.Add(iwSolution);
        }

        /// <summary>
        /// Distance from a point is convex over a flat patch, so the farthest points lie among the
        /// corners of uvDomain, and only the corners are evaluated. num2 is the largest corner
        /// distance, and num1 is the UV-scaled tolerance used for near ties.
        /// </summary>
        private void GlobalPointMaximize(
          in IwExtent2d uvDomain,
          in IwVector3d testPoint,
          double distTol,
          IwSolutionRequestedType solutionRequested,
          List<IwSolution> solutions)
        {
            solutions.Clear();
            double num1 = distTol / Math.Max(UVScale.x, UVScale.y);
            // An in parameter cannot be captured by a lambda, so the Max expression works on this
            // local copy.
            IwVector3d temp = testPoint;
            double num2 = uvDomain.EnumerateCorners().Max(uv => temp.DistanceBetween(EvaluatePoint(uv)));
            foreach (IwVector2d corner in uvDomain.EnumerateCorners())
            {
                double dist = testPoint.DistanceBetween(EvaluatePoint(corner));
                // For SingleAnswerClosest, the second clause requires dist not to be below num2,
                // so only a corner at the exact maximum qualifies and the loop stops after it. For
                // other requests, every corner within num1 of the maximum is added: distances 5,
                // 5.0001, 3 and 4 with num1 0.001 yield the first two.
                if (OblaVio.MathUtilities.DoubleCompare.Equal(dist, num2, num1) && (solutionRequested != IwSolutionRequestedType.SingleAnswerClosest || !(dist < num2)))
                {
                    IwSolution iwSolution = new IwSolution
                    {
                        m_eSolutionType = IwSolutionType.SingleValue,
                        m_lNumObjects = 1,
                        m_lNumVariables = 2,
                        m_vStart = {
            [0] = corner.x,
            [1] = corner.y
                                        ,
                                        m_dSolutionValue = dist
                },
                    };
                    iwSolution.m_apObjects[0] = this;
                    solutions.Add(iwSolution);
                    if (solutionRequested == IwSolutionRequestedType.SingleAnswerClosest)
                        break;
                }
            }
        }

        protected override bool GlobalPointSolveImpl(
          IwExtent2d uvDomain,
          IwSolverOperationType solverOperation,
          IwVector3d testPoint,
          double distTol,
          double? optTargetDistance,
          IwSolutionRequestedType solutionRequested,
          List<IwSolution> solutions)
        {
            // Sends the four point operations to the closed-form helpers above, with Normalize
            // sharing the minimize path. Each handled case returns true; any other operation
            // returns false without touching solutions.
            switch (solverOperation)
            {
                case IwSolverOperationType.Minimize:
                case IwSolverOperationType.Intersect:
                case IwSolverOperationType.Normalize:
                case IwSolverOperationType.Maximize:
                    if (solverOperation == IwSolverOperationType.Intersect)
                    {
                        GlobalPointIntersect(uvDomain, testPoint, distTol, solutionRequested, solutions);
                        return true;
                    }
                    if (solverOperation == IwSolverOperationType.Minimize || solverOperation == IwSolverOperationType.Normalize)
                    {
                        this.GlobalPointMinimize(uvDomain, in testPoint, distTol, solutionRequested, solutions);
                        return true;
                    }
                    if (solverOperation == IwSolverOperationType.Maximize)
                    {
                        GlobalPointMaximize(uvDomain, in testPoint, distTol, solutionRequested, solutions);
                        return true;
                    }
                    break;
            }
            return false;
        }

        /// <summary>
        /// Closed-form point drop used by GlobalPointSolveSTEP. solutions is cleared first for the
        /// handled operations, so a false return from one of them leaves the list empty. Any other
        /// operation returns false without touching it.
        /// </summary>
        private bool DropPointFast(
          IwExtent2d uvDomain,
          IwSolverOperationType eSolverOperation,
          IwVector3d testPoint,
          double distanceTolerance,
          List<IwSolution> solutions)
        {
            switch (eSolverOperation)
            {
                case IwSolverOperationType.Minimize:
                case IwSolverOperationType.Intersect:
                case IwSolverOperationType.Normalize:
                    solutions.Clear();
                    ProjectPointToUVDomain(testPoint, out IwVector2d rUV);
                    // Normalize fails when the projection falls outside uvDomain by more than
                    // 1E-10. Minimize and Intersect instead clamp it into the domain on the next
                    // line.
                    if (eSolverOperation == IwSolverOperationType.Normalize && !uvDomain.ContainsPoint2d(rUV, 1E-10))
                        return false;
                    rUV = uvDomain.ClampPoint2d(rUV);
                    EvaluatePoint(rUV, out IwVector3d rvPoint);
                    double val = rvPoint.DistanceBetween(testPoint);
                    // Intersect fails when the clamped point is farther than distanceTolerance
                    // from testPoint. A success adds one solution carrying the UV and the 3D
                    // distance.
                    if (eSolverOperation == IwSolverOperationType.Intersect && val > distanceTolerance)
                        return false;
                    IwSolution iwSolution = new IwSolution()
                    {
                        m_eSolutionType = IwSolutionType.SingleValue,
                        m_lNumObjects = 1,
                        m_lNumVariables = 2,
                        m_vStart = {
            m_dSolutionValue = val,
            [0] = rUV.x,
            [1] = rUV.y
          }
                    };
                    iwSolution.m_apObjects[0] = this;
                    solutions.Add(iwSolution);
                    return true;
                default:
                    return false;
            }
        }

        /// <inheritdoc/>
        public override void EvaluateNormal(
          IwVector2d uv,
          bool isUFromLeft,
          bool isVFromLeft,
          out IwVector3d surfacePoint,
          out IwVector3d rSurfaceNormal)
        {
            // The normal is the placement Z axis whatever uv and the side flags are, so every
            // point of the plane shares it.
            this.EvaluatePoint(uv, out surfacePoint);
            rSurfaceNormal = this.m_vPosition.ZAxis;
        }

        /// <summary>
        /// Returns the placement whose X and Y axes span the plane and whose Z axis EvaluateNormal
        /// reports.
        /// </summary>
        public IwAxis2Placement GetCanonical() => this.m_vPosition;

        /// <inheritdoc />
        public override IwExtent2d STEPUVDomain => m_vAnalUVDomain;

        /// <inheritdoc />
        public override IwExtent2d NaturalUVDomain => m_vAnalUVDomain;

        /// <inheritdoc/>
        public override IwExtent2d GetUnboundDomain() => new IwExtent2d(new IwVector2d(-1234567.0, -1234567.0), new IwVector2d(1234567.0, 1234567.0));

        /// <summary>
        /// The placement origin, which is a point lying on the plane.
        /// </summary>
        public IwVector3d Point => m_vPosition.Origin;

        /// <inheritdoc />
        public override bool InsideOutFlag
        {
            // A plane is never reported as inside out, and assignments to the flag are ignored.
            get => false;
            set
            {
            }
        }

        /// <inheritdoc />
        public override void GlobalPointSolveSTEP(
          IwExtent2d analUVDomain,
          IwSolverOperationType solverOperation,
          IwVector3d testPoint,
          double distanceTolerance,
          double? optTargetDistance,
          IwSolutionRequestedType solutionRequested,
          List<IwSolution> solutions)
        {
            // Only the four point operations are accepted. Minimize, Intersect and Normalize go to
            // DropPointFast over analUVDomain, and Maximize falls through to the corner search
            // below.
            IwAssert.IsTrue(solverOperation == IwSolverOperationType.Minimize || solverOperation == IwSolverOperationType.Maximize || (solverOperation == IwSolverOperationType.Normalize || solverOperation == IwSolverOperationType.Intersect));
            // The plane is solved in closed form over analUVDomain itself, so its own domain is
            // left as it is.
            switch (solverOperation)
            {
                case IwSolverOperationType.Minimize:
                case IwSolverOperationType.Intersect:
                case IwSolverOperationType.Normalize:
                    DropPointFast(analUVDomain, solverOperation, testPoint, distanceTolerance, solutions);
                    break;
                default:
                    // Maximize evaluates the four corners of analUVDomain with EvaluateSTEPPoint,
                    // since the farthest points of a flat rectangle lie among its corners.
                    var min = analUVDomain.Min;
                    var max = analUVDomain.Max;
                    Span<IwVector2d> out_UCorners = stackalloc IwVector2d[4]
                    {
                        new IwVector2d(min.x, min.y),
                        new IwVector2d(min.x, max.y),
                        new IwVector2d(max.x, min.y),
                        new IwVector2d(max.x, max.y)
                    };
                    Span<double> span = stackalloc double[4];
                    Span<int> out_memberIndices = stackalloc int[4];
                    for (int index = 0; index < 4; ++index)
                    {
                        out_memberIndices[index] = -1;
                        EvaluateSTEPPoint(out_UCorners[index], out IwVector3d rvPoint);
                        span[index] = testPoint.DistanceBetween(rvPoint);
                    }
                    // A single pass keeps the indices of the corners tied within distanceTolerance
                    // of the running maximum. A clearly larger distance restarts the group with
                    // its own index; a near tie joins the group and may raise val1. With tolerance
                    // 0.1 and distances 3, 5, 5.05, 2, index 1 restarts at 5, index 2 joins and
                    // raises val1 to 5.05, and index 3 is skipped, leaving corners 1 and 2.
                    double val1 = span[0];
                    int numMembers = 0;
                    out_memberIndices[numMembers] = 0;
                    for (int index = 1; index < 4; ++index)
                    {
                        if (span[index] < val1 - distanceTolerance)
                        {
                            continue;
                        }
                        else if (span[index] > val1 + distanceTolerance)
                        {
                            numMembers = 0;
                            out_memberIndices[numMembers] = index;
                            val1 = span[index];
                        }
                        else
                        {
                            if (span[index] > val1)
                                val1 = span[index];
                            ++numMembers;
                            out_memberIndices[numMembers] = index;
                        }
                    }
                    // numMembers is the index of the last filled slot, hence the <=. Every kept
                    // corner becomes one solution valued at its distance, whatever
                    // solutionRequested is.
                    for (int index = 0; index <= numMembers; ++index)
                    {
                        IwSolution iwSolution = new IwSolution()
                        {
                            m_eSolutionType = IwSolutionType.SingleValue,
                            m_lNumObjects = 1,
                            m_lNumVariables = 2,
                            m_vStart = {
                [0] = out_UCorners[out_memberIndices[index]].x,
                [1] = out_UCorners[out_memberIndices[index]].y,
                m_dSolutionValue = span[out_memberIndices[index]]
              }
                        };
                        iwSolution.m_apObjects[0] = this;
                        solutions.Add(iwSolution);
                    }
                    break;
            }
        }

        /// <inheritdoc/>
        public override void LocalCurveSolve(
          IwExtent2d crUVDomain,
          IwCurve crCurve,
          IwExtent1d crInterval,
          IwSolverOperationType eSolverOperation,
          double dDistanceTolerance,
          double? cpdOptTargetDistance,
          IwVector3d[] cpOptVectors,
          IwVector2d crUVGuess,
          double dTGuess,
          out bool rbFoundAnswer,
          ref IwSolution rSolution)
        {
            // Only Minimize, Maximize, SignedDirectedMinimize3D and Normalize are handled. Any
            // other operation returns with rbFoundAnswer false and rSolution untouched.
            rbFoundAnswer = false;
            if (eSolverOperation != IwSolverOperationType.Minimize && eSolverOperation != IwSolverOperationType.Maximize && (eSolverOperation != IwSolverOperationType.SignedDirectedMinimize3D && eSolverOperation != IwSolverOperationType.Normalize))
                return;
            if (eSolverOperation == IwSolverOperationType.SignedDirectedMinimize3D || eSolverOperation == IwSolverOperationType.Maximize)
            {
                base.LocalCurveSolve(crUVDomain, crCurve, crInterval, eSolverOperation, dDistanceTolerance, cpdOptTargetDistance, cpOptVectors, crUVGuess, dTGuess, out rbFoundAnswer, ref rSolution);
            }
            else
            {
                // For Minimize and Normalize, LocalPropertyAnalysis searches the curve using the
                // plane equation: the Normal plus the offset -P·N, where P is the plane point at
                // crUVGuess. When it finds a parameter, that curve point is dropped onto the plane
                // with LocalPointSolve.
                crCurve.LocalPropertyAnalysis(crInterval, IwCurvePropertyType.IwCurveLinearity, dTGuess, new double?(-this.EvaluatePoint(crUVGuess).Dot(this.Normal)), this.Normal, out rbFoundAnswer, ref rSolution);
                // zero holds the best surface UV found and dSolutionValue its distance. They stay
                // at (0,0) and double.MaxValue if nothing is found.
                IwVector2d zero = IwVector2d.Zero;
                double dSolutionValue = double.MaxValue;
                if (rbFoundAnswer)
                {
                    IwVector3d testPoint = crCurve.EvaluatePoint(rSolution.m_vStart[0]);
                    IwSolution rSolution1 = new IwSolution();
                    this.LocalPointSolve(crUVDomain, eSolverOperation, testPoint, crUVGuess, out rbFoundAnswer, ref rSolution1);
                    zero = new IwVector2d(rSolution1.m_vStart[0], rSolution1.m_vStart[1]);
                    dSolutionValue = rSolution1.m_vStart.m_dSolutionValue;
                }
                else
                {
                    // When the analysis finds nothing, both ends of crInterval are dropped onto
                    // the plane and the nearer successful one wins, with its curve parameter
                    // written to slot 0. For example, end distances of 4 and 1.5 select the Max
                    // end.
                    for (int index = 0; index < 2; ++index)
                    {
                        double d = index == 0 ? crInterval.Min : crInterval.Max;
                        IwSolution rSolution2 = new IwSolution();
                        this.LocalPointSolve(crUVDomain, eSolverOperation, crCurve.EvaluatePoint(d), crUVGuess, out bool rbFoundAnswer1, ref rSolution2);
                        IwVector2d vecUV = new IwVector2d(rSolution2.m_vStart[0], rSolution2.m_vStart[1]);
                        double dist = rSolution2.m_vStart.m_dSolutionValue;
                        if (rbFoundAnswer1 && dist < dSolutionValue)
                        {
                            rSolution.m_vStart[0] = d;
                            zero = vecUV;
                            dSolutionValue = dist;
                            rbFoundAnswer = true;
                        }
                    }
                }
                // The result is packed as three variables: the curve parameter in slot 0 and the
                // surface UV in slots 1 and 2, with the point distance as the solution value.
                rSolution.m_lNumVariables = 3;
                rSolution.m_vStart[1] = zero[0];
                rSolution.m_vStart[2] = zero[1];
                rSolution.m_eSolutionType = IwSolutionType.SingleValue;
                rSolution.m_vStart.m_dSolutionValue = dSolutionValue;
            }
        }

        /// <inheritdoc />
        public override void GlobalSurfaceSolve(
          IwExtent2d uvDomain,
          IwSurface otherSurface,
          IwExtent2d otherUVDomain,
          IwSolverOperationType solverOperation,
          double distanceTolerance,
          double? optTargetDistance,
          IwVector3d[] optVectors,
          IwSolutionRequestedType solutionRequested,
          List<IwSolution> solutions)
        {
            // Plane-to-plane Intersect or Minimize is answered in closed form. Each UV domain is
            // multiplied by its plane's UVScale to get metric extents, the closest pair between
            // the two bounded planes is computed, and the UVs are divided back. For example,
            // [0,1]x[0,2] with scale (3,1) becomes [0,3]x[0,2], and a metric u of 1.5 maps back to
            // 0.5.
            IwPlane iwPlane = otherSurface as IwPlane;
            if (iwPlane != null && (solverOperation == IwSolverOperationType.Intersect || solverOperation == IwSolverOperationType.Minimize))
            {
                solutions.Clear();
                var iwExtent2d1 = new IwExtent2d(new IwVector2d(uvDomain.Min.x * this.UVScale.x, uvDomain.Min.y * this.UVScale.y), new IwVector2d(uvDomain.Max.x * this.UVScale.x, uvDomain.Max.y * this.UVScale.y));
                var iwExtent2d2 = new IwExtent2d(new IwVector2d(otherUVDomain.Min.x * iwPlane.UVScale.x, otherUVDomain.Min.y * iwPlane.UVScale.y), new IwVector2d(otherUVDomain.Max.x * iwPlane.UVScale.x, otherUVDomain.Max.y * iwPlane.UVScale.y));
                IwGeometryUtilities.TwoBoundedPlaneClosestPoint(this.Position, iwExtent2d1, iwPlane.Position, iwExtent2d2, distanceTolerance, out var rUV1, out var rUV2, out var rDistance);
                rUV1.x /= this.UVScale.x;
                rUV1.y /= this.UVScale.y;
                rUV2.x /= iwPlane.UVScale.x;
                rUV2.y /= iwPlane.UVScale.y;
                // The closed-form answer is kept only if both UVs pass their surface caches' point
                // tests. The single solution then holds four variables, this plane's UV followed
                // by the other's, with the distance as value. Otherwise, and for every other
                // surface or operation, the base solver runs.
                IwSurfaceCacheRef iwSurfaceCacheRef = this.GetCache(true);
                IwAssert.NotNull(iwSurfaceCacheRef);
                IwSurfaceCacheRef cache = otherSurface.GetCache(true);
                IwAssert.NotNull(cache);
                iwSurfaceCacheRef.PointTest(rUV1, out var rbPointIsIn1);
                if (rbPointIsIn1)
                {
                    cache.PointTest(rUV2, out rbPointIsIn1);
                    if (rbPointIsIn1)
                    {
                        IwSolution iwSolution = new IwSolution();
                        iwSolution.m_lNumVariables = 4;
                        iwSolution.m_vStart[0] = rUV1[0];
                        iwSolution.m_vStart[1] = rUV1[1];
                        iwSolution.m_vStart[2] = rUV2[0];
                        iwSolution.m_vStart[3] = rUV2[1];
                        iwSolution.m_vStart.m_dSolutionValue = rDistance;
                        solutions.Add(iwSolution);
                        return;
                    }
                }
            }
            base.GlobalSurfaceSolve(uvDomain, otherSurface, otherUVDomain, solverOperation, distanceTolerance, optTargetDistance, optVectors, solutionRequested, solutions);
        }

        /// <inheritdoc />
        public override bool IsBounded()
        {
            // Bounded means at least one side of the rectangle lies strictly inside ±1234567. The
            // normal-based constructor only widens that rectangle and CreateCanonical uses it
            // exactly, so both report false.
            IwVector2d min = m_vAnalUVDomain.Min;
            IwVector2d max = m_vAnalUVDomain.Max;
            return min.x > -1234567.0 || max.x < 1234567.0 || (min.y > -1234567.0 || max.y < 1234567.0);
        }

        /// <inheritdoc />
        public override bool IsSingularity(IwVector2d uvToTest, double distTol, out IwSrfParamType singularDirection)
        {
            // A plane has no singular parameter points, so this always returns false.
            // singularDirection is assigned only because it is an out parameter.
            singularDirection = IwSrfParamType.UDirection;
            return false;
        }

        /// <inheritdoc />
        public override void SwapUV()
        {
            // Exchanges the placement's X and Y axes, the rectangle's coordinates and the two
            // scale factors together inside one edit scope, so the three stay consistent with each
            // other.
            using (new EditScoper(this))
            {
                var xAxis = m_vPosition.XAxis;
                var yAxis = m_vPosition.YAxis;
                m_vPosition.SetCanonical(m_vPosition.Origin, yAxis, xAxis);
                m_vAnalUVDomain = m_vAnalUVDomain.GetSwapped();
                UVScale = new IwVector2d(UVScale.y, UVScale.x);
            }
        }

        /// <inheritdoc/>
        public override int GetDegree(IwSrfParamType surfParam) => 1;

        /// <inheritdoc />
        protected override void TransformImpl(
          IwAxis2Placement rotateNMove,
          IwVector3d? optScale)
        {
            // Only UVScale changes in this override, each part multiplied by the matching scale
            // part: (1,1) scaled by (2,2,2) gives (2,2). Without a scale it changes nothing.
            if (!optScale.HasValue)
                return;
            UVScale = new IwVector2d(UVScale.x * optScale.Value.x, UVScale.y * optScale.Value.y);
        }

        /// <inheritdoc/>
        public override void TrimWithDomain(IwExtent2d trimDomain)
        {
            // The trim rectangle must lie within the natural domain at 1E-10, or the assertion
            // fails. If it also covers the natural domain, the two are equal and nothing changes;
            // otherwise the domain is replaced through AdjustSTEPUVDomain.
            IwExtent2d naturalUvDomain = this.NaturalUVDomain;
            if (!trimDomain.IsContainedBy(naturalUvDomain, 1E-10))
                IwAssert.Fails();
            if (naturalUvDomain.IsContainedBy(trimDomain, 1E-10))
                return;
            this.AdjustSTEPUVDomain(trimDomain);
        }

        /// <summary>
        /// Unions the UV footprints of two planes: each plane's rectangle grows to cover the
        /// other's corners projected into its own UV space. A non-plane qualifies only if its
        /// spline form is identified as a plane within 1E-06, and the identified plane then
        /// receives the adjusted domain. Both objects stay in edit scopes for the whole update.
        /// </summary>
        public override bool UnionCoincidenceDomains(IwSurface surface)
        {
            IwPlane otherPlane;
            IwSurface identified = null;
            if ((otherPlane = surface as IwPlane) is null
                && !SurfaceIdentification.IsNurbSurfacePlane(surface.GetSplineRepresentation(), out identified, 1E-06))
                return false;
            otherPlane = otherPlane ?? identified as IwPlane;
            using var T = new EditScoper(this);
            using var S = new EditScoper(surface);
            IwExtent2dBuilder extentBuilder1 = new IwExtent2dBuilder();
            IwExtent2dBuilder extentBuilder2 = new IwExtent2dBuilder();
            extentBuilder1.AddExtent(otherPlane.m_vAnalUVDomain);
            extentBuilder2.AddExtent(this.m_vAnalUVDomain);
            // The nested loop visits the corner fractions (0,0), (0,1), (1,0) and (1,1). Each
            // corner of one plane is projected into the other's UV and added to a builder already
            // seeded with that plane's own rectangle, so neither rectangle can shrink.
            for (int dVp = 0; dVp < 2; ++dVp)
            {
                for (int dUp = 0; dUp < 2; ++dUp)
                {
                    double dUp1 = dVp;
                    double dVp1 = dUp;
                    var testPoint = this.m_vAnalUVDomain.Evaluate(dUp1, dVp1);
                    this.EvaluatePoint(testPoint, out var rvPoint);
                    otherPlane.ProjectPointToUVDomain(rvPoint, out var rvUVParameters);
                    extentBuilder1.AddPoint(rvUVParameters);
                    var uv = otherPlane.m_vAnalUVDomain.Evaluate(dUp1, dVp1);
                    otherPlane.EvaluatePoint(uv, out rvPoint);
                    this.ProjectPointToUVDomain(rvPoint, out rvUVParameters);
                    extentBuilder2.AddPoint(rvUVParameters);
                }
            }
            // Both builders were seeded with extents, so ToExtent always has a value here.
            otherPlane.AdjustSTEPUVDomain(extentBuilder1.ToExtent().Value);
            this.AdjustSTEPUVDomain(extentBuilder2.ToExtent().Value);
            return true;
        }

        /// <inheritdoc />
        public override bool IsParallelToVector(IwVector3d crVector)
        {
            // A vector is parallel to the plane when its unit form is nearly orthogonal to the
            // normal. The threshold 1E-10 grows with the origin's MaxDimension: a value of 1000
            // gives about 1.0E-7.
            var vector3d = crVector;
            vector3d.Unitize();
            var iwAxis2Placement = this.Position;
            var zAxis = iwAxis2Placement.ZAxis;
            var a = 1E-10 * (1.0 + iwAxis2Placement.Origin.MaxDimension);
            return Math.Abs(zAxis.Dot(vector3d)) < a;
        }

        /// <inheritdoc />
        public override string ToString()
        {
            // Formats the origin and both axes on one line, then ends the text with a newline.
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendFormat("IwPlane - {0} {1} {2}", (object)this.Position.Origin, (object)this.Position.XAxis, (object)this.Position.YAxis);
            stringBuilder.AppendLine();
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Writes the placement, then the UV rectangle, then UVScale after the base fields.
        /// ReadFields reads them back in exactly this order, so both methods must change together.
        /// </summary>
        public override void WriteFields(
          IwObjectsWriter writer,
          in SerializationOpts opts)
        {
            base.WriteFields(writer, in opts);
            SerializationUtilities.Write(writer, in this.m_vPosition, 3);
            SerializationUtilities.Write(writer, in this.m_vAnalUVDomain);
            // A property cannot be passed with the in modifier, hence the local copy.
            IwVector2d uvScale = this.UVScale;
            SerializationUtilities.Write(writer, in uvScale);
        }
        public override void ReadFields(IwObjectsReader reader, in SerializationOpts opts)
        {
            base.ReadFields(reader, in opts);
            // The 3 passed to ReadAxis2Placement matches the value WriteFields passes when writing
            // the placement.
            this.m_vPosition = SerializationUtilities.ReadAxis2Placement(reader, 3);
            this.m_vAnalUVDomain = SerializationUtilities.ReadExtent2d(reader);
            this.UVScale = SerializationUtilities.ReadVector2d(reader);
        }

        public override bool OnInitFields() => base.OnInitFields();

        public override SerializationType ObjectType() => SerializationType.ePlane;

        /// <summary>
        /// Leaves every field at its default. Read starts from this constructor and passes the
        /// reader to Init.
        /// </summary>
        private IwPlane()
        {
        }

        public static IwObject Read(IwObjectsReader reader, in SerializationOpts opts) => new IwPlane().Init(reader, in opts);

        /// <inheritdoc />
        internal override void ComputeGridKnots(TessellationTolerances tolerances, List<double> uGridKnots, List<double> vGridKnots)
        {
            // A plane needs no interior subdivision, so tessellation gets only the two domain ends
            // in each direction, whatever the tolerances.
            uGridKnots.Clear();
            uGridKnots.Add(NaturalUVDomain.Min.x);
            uGridKnots.Add(NaturalUVDomain.Max.x);
            vGridKnots.Clear();
            vGridKnots.Add(NaturalUVDomain.Min.y);
            vGridKnots.Add(NaturalUVDomain.Max.y);
        }

        /// <inheritdoc />
        public override IwExtent3d? CalculateBoundingBox(in IwExtent2d domain, bool tightBBox = false)
        {
            // A flat patch is an affine image of its UV rectangle, so its extreme points lie at
            // the corners. The box from the corners is therefore exact whether or not tightBBox is
            // set.
            IwExtent3dBuilder extentBuilder = new IwExtent3dBuilder();
            foreach (var corner in domain.EnumerateCorners())
            {
                var point = EvaluatePoint(corner);
                extentBuilder.AddPoint(in point); 
            }

            return extentBuilder.ToExtent(0.0);
        }
        /// <inheritdoc />
        public override IwPseudoBox? CalculatePseudoBox(in IwExtent2d domain, bool tightBBox, in IwBasis basis)
        {
            // Uses the same corner approach as the bounding box, with the corners gathered in the
            // given basis.
            IwPseudoBoxBuilder psbBuilder = new IwPseudoBoxBuilder(basis);
            foreach (var corner in domain.EnumerateCorners())
            {
                var point = EvaluatePoint(corner);
                psbBuilder.AddPoint(in point);
            }

            return psbBuilder.ToPseudoBox(0.0);
        }

        /// <inheritdoc cref="IwPlane(IwVector3d, IwVector3d, IwVector3d, IwVector2d, IwExtent2d)"/>
        public static Checkout PooledCreate(IwVector3d origin, IwVector3d xAxis, IwVector3d yAxis, IwVector2d uvScale, IwExtent2d uvAnalDomain, out IwPlane plane)
        {
            // Takes an instance from the object pool. An empty checkout gets a newly constructed
            // plane; otherwise the pooled plane is reinitialized with the same arguments. The
            // returned Checkout carries the instance that plane refers to.
            var checkout = ObjectPool.CheckoutObject<IwPlane>();
            if (checkout.Object is null)
            {
                checkout.Object = plane = new IwPlane(origin, xAxis, yAxis, uvScale, uvAnalDomain);
            }
            else
            {
                plane = checkout.Get<IwPlane>();
                plane.PooledInit(origin, xAxis, yAxis, uvScale, uvAnalDomain);
            }
            return checkout;
        }

        /// <inheritdoc cref="IwPlane(IwVector3d, IwVector3d, IwExtent2d?)"/>
        public static Checkout PooledCreate(IwVector3d origin, IwVector3d planeNormal, IwExtent2d? toCapture, out IwPlane plane)
        {
            // Same pooling pattern, applied to the normal-based constructor.
            var checkout = ObjectPool.CheckoutObject<IwPlane>();
            if (checkout.Object is null)
            {
                checkout.Object = plane = new IwPlane(origin, planeNormal, toCapture);
            }
            else
            {
                plane = checkout.Get<IwPlane>();
                plane.PooledInit(origin, planeNormal, toCapture);
            }
            return checkout;
        }

        /// <inheritdoc cref="IwPlane(IwVector3d, IwVector3d, IwVector3d, IwVector2d, IwExtent2d)"/>
        protected void PooledInit(IwVector3d origin, IwVector3d xAxis, IwVector3d yAxis, IwVector2d uvScale, IwExtent2d uvAnalDomain)
        {
            // Resets the domain and scale exactly as the five-argument constructor does, then
            // passes the axes to the four-argument PooledInit overload with false.
            m_vAnalUVDomain = uvAnalDomain;
            UVScale = uvScale;
            PooledInit(origin, xAxis, yAxis, false);
        }

        /// <inheritdoc cref="IwPlane(IwVector3d, IwVector3d, IwExtent2d?)"/>
        protected void PooledInit(IwVector3d origin, IwVector3d planeNormal, IwExtent2d? toCapture)
        {
            // Repeats the normal-based constructor's domain, scale and axis setup so that a reused
            // plane matches a new one; the two must be kept in step.
            m_vAnalUVDomain = new IwExtent2d(new IwVector2d(-1234567.0, -1234567.0), new IwVector2d(1234567.0, 1234567.0));
            if (toCapture.HasValue)
                m_vAnalUVDomain = m_vAnalUVDomain.Union(toCapture.Value);

            UVScale = new IwVector2d(1.0, 1.0);

            IwAssert.IsTrue(planeNormal.LengthSquared() > 1E-20);
            planeNormal.MakeUnitOrthoVectors(null, out IwVector3d _, out IwVector3d Xa, out IwVector3d Xb);
            PooledInit(origin, Xa, Xb, false);
        }

        /// <inheritdoc/>
        public override Checkout PooledCreateIsoParametricCurve(IwSrfParamType eSurfParam, double dIsoParameter, double d3DTolerance, out IwCurve newIsoCurve, IwExtent2d? optDomain)
        {
            // Builds the same segment as CreateIsoParametricCurve, but the line comes from the
            // pool and its Checkout is returned. For example, V direction at 2 over [0,4]x[0,1]
            // gives a line from UV (0,2) to (4,2) parameterized on [0,4].
            newIsoCurve = null;
            IwVector2d min = this.NaturalUVDomain.Min;
            IwVector2d max = this.NaturalUVDomain.Max;
            if (optDomain.HasValue)
            {
                min = optDomain.Value.Min;
                max = optDomain.Value.Max;
            }
            IwExtent1d iterationInterval;
            switch (eSurfParam)
            {
                case IwSrfParamType.UDirection:
                    min.x = dIsoParameter;
                    max.x = dIsoParameter;
                    iterationInterval = new IwExtent1d(min.y, max.y);
                    break;
                default:
                    min.y = dIsoParameter;
                    max.y = dIsoParameter;
                    iterationInterval = new IwExtent1d(min.x, max.x);
                    break;
            }
            IwVector3d rvStart;
            this.EvaluatePoint(min, out rvStart);
            IwVector3d rvEnd;
            this.EvaluatePoint(max, out rvEnd);

            var checkout = IwLine.PooledCreateLineSegment(3, rvStart, rvEnd, out IwLine rpLine);
            rpLine.EditParameterization(iterationInterval);
            newIsoCurve = (IwCurve)rpLine;
            return checkout;
        }
    }
}
