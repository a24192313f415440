using System;
using System.Collections.Generic;
using Obtevia.Utils;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;

namespace Teltazo.SolidsSharp.Surface
{
    /// <summary>
    /// Evaluation, splitting, generators, spline form and inversion of the cone (and cylinder).
    /// In the reference frame (origin O, axes X, Y, Z) the point at angle a (degrees) and height
    /// h is O + h Z + r(h) (X cos phi + Y sin phi), with r(h) = bottom radius + h tan(semi-angle)
    /// and phi = a (-a when inside out). The angle is u and the height v, swapped when
    /// SwapUVFlag.
    /// </summary>
    public partial class IwCone
    {
        private double AngleSign => m_insideOut ? -1.0 : 1.0;

        private double TanSemiAngle => Math.Tan(IwMath.DegreesToRadians(SemiAngle));

        private double RadiusAt(double height) => m_dBotRadius + height * TanSemiAngle;

        /// <summary>
        /// Another cone (or cylinder) is the same surface when its axis lies on this one's axis
        /// and the radii agree along it, whatever the two parameterisations: a coaxial cylinder
        /// shifted along the axis is the same surface. The axis and the radii are compared at the
        /// ends of both height ranges; maxDistanceBetween is the largest radius difference.
        /// </summary>
        public override bool SameGeometryWith(IwSurface otherSurface, double distTol, out double maxDistanceBetween, out bool oppositeOrientation)
        {
            if (otherSurface is not IwCone other || ReferenceEquals(this, other))
                return base.SameGeometryWith(otherSurface, distTol, out maxDistanceBetween, out oppositeOrientation);
            maxDistanceBetween = 0.0;
            // As for the sphere: each of the swap and inside-out flags reverses the normal once.
            oppositeOrientation = SwapUVFlag ^ m_insideOut ^ other.SwapUVFlag ^ other.m_insideOut;
            IwAxis2Placement frame = RefPosition, otherFrame = other.RefPosition;
            IwExtent1d heights = GetLinearParamExtent(out _), otherHeights = other.GetLinearParamExtent(out _);
            foreach (double h in new[] { otherHeights.Min, otherHeights.Max })
            {
                IwGeometryUtilities.LinePointDistance(frame.Origin, frame.ZAxis, otherFrame.Origin + otherFrame.ZAxis * h, out double offAxis);
                if (offAxis > distTol)
                    return false;
            }
            // The other's height h lies at shift + sign * h on this axis.
            double sign = frame.ZAxis.Dot(otherFrame.ZAxis) < 0.0 ? -1.0 : 1.0;
            double shift = (otherFrame.Origin - frame.Origin).Dot(frame.ZAxis);
            foreach (double h in new[] { heights.Min, heights.Max, shift + sign * otherHeights.Min, shift + sign * otherHeights.Max })
                maxDistanceBetween = Math.Max(maxDistanceBetween, Math.Abs(Math.Abs(RadiusAt(h)) - Math.Abs(other.RadiusAt(sign * (h - shift)))));
            return maxDistanceBetween <= distTol;
        }

        /// <summary>
        /// Widens both domains, each in its own parameters, to cover the region of both once
        /// SameGeometryWith has found the two cones to be one surface: the other's domain, sampled
        /// on a grid, is inverted onto this cone. (Equal domains are not enough, as in the base
        /// form: a coaxial cylinder shifted along the axis covers other heights with the same
        /// (u, v) range.)
        /// </summary>
        public override bool UnionCoincidenceDomains(IwSurface surface)
        {
            if (surface is not IwCone other)
                return base.UnionCoincidenceDomains(surface);
            // Both domains are computed before either is set, so the second still sees the first
            // cone unchanged.
            IwPeriodicUVDomain domain = my_union_domain(other), otherDomain = other.my_union_domain(this);
            using var edits1 = new EditScoper(this, false);
            using var edits2 = new EditScoper(other, false);
            m_vAnalUVDomain = domain;
            other.m_vAnalUVDomain = otherDomain;
            return true;
        }

        private IwPeriodicUVDomain my_union_domain(IwCone other)
        {
            IwExtent2d own = SwapUVFlag ? NaturalUVDomain.GetSwapped() : NaturalUVDomain;
            double angleMin = own.Min.x, angleMax = own.Max.x, heightMin = own.Min.y, heightMax = own.Max.y;
            const int samples = 8;
            for (int i = 0; i <= samples; i++)
                for (int j = 0; j <= samples; j++)
                {
                    other.EvaluatePoint(other.NaturalUVDomain.Evaluate((double)i / samples, (double)j / samples), out IwVector3d point);
                    STEPInversion(m_vAnalUVDomain, point, 1e-10, out IwVector2d uv, out _);
                    // (angle, height); the angle is taken on the turn nearest the current interval.
                    IwVector2d ah = SwapUVFlag ? new IwVector2d(uv.y, uv.x) : uv;
                    double angle = ah.x + 360.0 * Math.Round((0.5 * (angleMin + angleMax) - ah.x) / 360.0);
                    angleMin = Math.Min(angleMin, angle);
                    angleMax = Math.Max(angleMax, angle);
                    heightMin = Math.Min(heightMin, ah.y);
                    heightMax = Math.Max(heightMax, ah.y);
                }
            angleMax = Math.Min(angleMax, angleMin + 360.0);
            var domain = new IwPeriodicUVDomain(new IwVector2d(angleMin, heightMin), new IwVector2d(angleMax, heightMax), 360.0, null);
            return SwapUVFlag ? domain.GetWithSwappedUV() : domain;
        }

        /// <summary>The apex, or null for a cylinder.</summary>
        public IwVector3d? Vertex()
        {
            if (IsCylinder())
                return null;
            double apexHeight = -m_dBotRadius / TanSemiAngle;
            return RefPosition.TransformPoint(new IwVector3d(0.0, 0.0, apexHeight));
        }

        /// <summary>
        /// The intrinsic derivatives D[i, j] (i in the angle, j in the height) at the angle and
        /// height: the k-th angle derivative of the radial direction is (s pi/180)^k times the
        /// direction turned by k quarter turns; r is linear in the height.
        /// </summary>
        private void EvaluateIntrinsic(double angleDeg, double height, int numAngle, int numHeight, Span2d<IwVector3d> d)
        {
            IwAxis2Placement frame = RefPosition;
            double s = AngleSign;
            double phi = IwMath.DegreesToRadians(s * angleDeg);
            double k = s * Math.PI / 180.0;
            double tan = TanSemiAngle;
            double radius = RadiusAt(height);
            double factor = 1.0;
            for (int i = 0; i <= numAngle; i++)
            {
                double psi = phi + i * 0.5 * Math.PI;
                IwVector3d radial = frame.XAxis * Math.Cos(psi) + frame.YAxis * Math.Sin(psi);
                for (int j = 0; j <= numHeight; j++)
                {
                    IwVector3d value;
                    if (j == 0)
                        value = radial * (radius * factor);
                    else if (j == 1)
                        value = radial * (tan * factor);
                    else
                        value = new IwVector3d(0.0, 0.0, 0.0);
                    if (i == 0 && j == 0)
                        value = value + frame.Origin + frame.ZAxis * height;
                    else if (i == 0 && j == 1)
                        value = value + frame.ZAxis;
                    d[i, j] = value;
                }
                factor *= k;
            }
        }

        /// <inheritdoc/>
        public override void EvaluatePoint(IwVector2d crUV, out IwVector3d rPoint)
        {
            double angle = SwapUVFlag ? crUV.y : crUV.x;
            double height = SwapUVFlag ? crUV.x : crUV.y;
            IwAxis2Placement frame = RefPosition;
            double phi = IwMath.DegreesToRadians(AngleSign * angle);
            double radius = RadiusAt(height);
            rPoint = frame.Origin + frame.ZAxis * height + (frame.XAxis * Math.Cos(phi) + frame.YAxis * Math.Sin(phi)) * radius;
        }

        /// <inheritdoc/>
        public override void Evaluate(IwVector2d crUV, int lHighestUDeriv, int lHighestVDeriv, bool bUFromLeft, bool bVFromLeft,
            bool bOnlyUpperHalf, Span2d<IwVector3d> aDerivatives)
        {
            double angle = SwapUVFlag ? crUV.y : crUV.x;
            double height = SwapUVFlag ? crUV.x : crUV.y;
            int numAngle = SwapUVFlag ? lHighestVDeriv : lHighestUDeriv;
            int numHeight = SwapUVFlag ? lHighestUDeriv : lHighestVDeriv;
            Span<IwVector3d> data = stackalloc IwVector3d[(numAngle + 1) * (numHeight + 1)];
            var d = new Span2d<IwVector3d>(data, numAngle + 1, numHeight + 1);
            EvaluateIntrinsic(angle, height, numAngle, numHeight, d);
            for (int i = 0; i <= lHighestUDeriv; i++)
                for (int j = 0; j <= lHighestVDeriv; j++)
                    aDerivatives[i, j] = SwapUVFlag ? d[j, i] : d[i, j];
        }

        /// <summary>
        /// Reverses the height direction: the frame turns upside down about its x axis to the
        /// other end of the height interval (origin moved there, y and z negated), the bottom
        /// radius becomes the radius there and the semi-angle changes sign; the angle keeps its
        /// points because the inside-out flag, which mirrors the angle, is toggled.
        /// </summary>
        private void ReverseVDirection()
        {
            IwExtent1d heights = GetLinearParamExtent(out _);
            double sum = heights.Min + heights.Max;
            IwVector3d origin = m_vPosition.Origin + m_vPosition.ZAxis * sum;
            double newBottom = RadiusAt(sum);
            m_vPosition = new IwAxis2Placement(origin, m_vPosition.XAxis, -m_vPosition.YAxis);
            m_dBotRadius = newBottom;
            SemiAngle = -SemiAngle;
            m_insideOut = !m_insideOut;
        }

        /// <summary>
        /// Two copies trimmed on either side of the parameter in the direction.
        /// </summary>
        public override void SplitAt(double dParam, IwSrfParamType eSurfParam, out IwSurface rpLeftSurface, out IwSurface rpRightSurface)
        {
            IwExtent2d domain = NaturalUVDomain;
            IwExtent2d left, right;
            if (eSurfParam == IwSrfParamType.UDirection)
            {
                left = new IwExtent2d(domain.Min, new IwVector2d(dParam, domain.Max.y));
                right = new IwExtent2d(new IwVector2d(dParam, domain.Min.y), domain.Max);
            }
            else
            {
                left = new IwExtent2d(domain.Min, new IwVector2d(domain.Max.x, dParam));
                right = new IwExtent2d(new IwVector2d(domain.Min.x, dParam), domain.Max);
            }
            var leftCone = (IwCone)CloneImpl();
            leftCone.TrimWithDomain(left);
            var rightCone = (IwCone)CloneImpl();
            rightCone.TrimWithDomain(right);
            rpLeftSurface = leftCone;
            rpRightSurface = rightCone;
        }

        /// <summary>
        /// The ruling at the angle, parameterized by the height over the height interval.
        /// </summary>
        public override void CreateGeneratorFromAngle(double dAngleDegArg, out IwCurve rpGeneratorCurveArg)
        {
            IwExtent1d heights = GetLinearParamExtent(out _);
            Span<IwVector3d> data = stackalloc IwVector3d[4];
            var d = new Span2d<IwVector3d>(data, 2, 2);
            EvaluateIntrinsic(dAngleDegArg, 0.0, 0, 1, d);
            IwVector3d direction = d[0, 1];
            double speed = direction.Length();
            rpGeneratorCurveArg = new IwLine(d[0, 0], direction * (1.0 / speed), heights, speed, IwConstants.IW_SP_3D);
        }

        /// <summary>
        /// The exact spline form: rational quadratic arcs around (knots in degrees over the angle
        /// interval) times a linear height direction.
        /// </summary>
        public override IwBSplineSurface GetSplineRepresentation()
        {
            IwExtent2d domain = NaturalUVDomain;
            IwExtent1d angles = SwapUVFlag ? domain.GetYInterval() : domain.GetXInterval();
            IwExtent1d heights = SwapUVFlag ? domain.GetXInterval() : domain.GetYInterval();
            IwAxis2Placement frame = RefPosition;
            IwVector3d yAxis = frame.YAxis * AngleSign;
            IwVector4d[][] net = null;
            List<double> angleKnots = null;
            for (int j = 0; j < 2; j++)
            {
                double height = j == 0 ? heights.Min : heights.Max;
                var arc = new List<IwVector4d>();
                var knots = new List<double>();
                // Angles run the other way when inside out: the arc is built on -Y instead.
                IwNurbsCurve.MakeNurbsCircle(frame.Origin + frame.ZAxis * height, frame.XAxis, yAxis, RadiusAt(height),
                    angles.Min, angles.Max, arc, knots, null);
                if (net == null)
                {
                    net = new IwVector4d[arc.Count][];
                    for (int i = 0; i < arc.Count; i++)
                        net[i] = new IwVector4d[2];
                    angleKnots = knots;
                }
                for (int i = 0; i < arc.Count; i++)
                {
                    IwVector4d a = arc[i];
                    net[i][j] = new IwVector4d(a.x * a.w, a.y * a.w, a.z * a.w, a.w);
                }
            }
            var heightKnots = new List<double> { heights.Min, heights.Min, heights.Max, heights.Max };
            var nurb = new IwNurbsSurface(angleKnots, heightKnots, 2, 1, net);
            var spline = new IwBSplineSurface(nurb, false);
            if (SwapUVFlag)
                spline.SwapUV();
            return spline;
        }

        /// <summary>
        /// The parameters of a point on the cone within the domain: the height along the axis and
        /// the angle about it (turned half a turn where the radius is negative, mirrored when
        /// inside out), moved by whole turns into the angle interval. The location tells a point
        /// at the apex (Pole), on the angular seam of a full turn (USeam, or VSeam when swapped),
        /// on that seam at a height edge too (UVSeam), or inside.
        /// </summary>
        public override void STEPInversion(IwPeriodicUVDomain crAnalUVDomain, IwVector3d crPointOnSurf, double d3DTolerance,
            out IwVector2d rdAnalUVParameter, out IwLocationType reLocation)
        {
            reLocation = IwLocationType.Interior;
            IwVector3d local = RefPosition.InvertPoint3d(crPointOnSurf);
            double height = local.z;
            double radius = RadiusAt(height);
            IwPeriodicExtent1d angleInterval = SwapUVFlag ? crAnalUVDomain.VInterval : crAnalUVDomain.UInterval;
            IwPeriodicExtent1d heightInterval = SwapUVFlag ? crAnalUVDomain.UInterval : crAnalUVDomain.VInterval;

            double angle;
            double axisDistance = Math.Sqrt(local.x * local.x + local.y * local.y);
            if (!IsCylinder() && axisDistance <= d3DTolerance && Math.Abs(radius) <= d3DTolerance)
            {
                reLocation = IwLocationType.Pole;
                angle = angleInterval.Min;
            }
            else
            {
                double theta = IwMath.RadiansToDegrees(Math.Atan2(local.y, local.x));
                if (radius < 0.0)
                    theta += 180.0;
                angle = AngleSign * theta;
                // Whole turns bring the angle into [min, min + 360).
                double min = angleInterval.Min;
                double turns = Math.Floor((angle - min) / 360.0);
                angle -= turns * 360.0;
                double angleTol = IwMath.RadiansToDegrees(d3DTolerance / Math.Max(Math.Abs(radius), d3DTolerance));
                if (angle > angleInterval.Max + angleTol && angle - 360.0 >= min - angleTol)
                    angle -= 360.0;
                bool fullTurn = angleInterval.Max - angleInterval.Min >= 360.0 - angleTol;
                bool onSeam = fullTurn && (Math.Abs(angle - min) <= angleTol || Math.Abs(angle - angleInterval.Max) <= angleTol
                    || Math.Abs(angle - min - 360.0) <= angleTol);
                if (onSeam)
                {
                    if (Math.Abs(angle - min - 360.0) <= angleTol)
                        angle = min;
                    bool onHeightEdge = Math.Abs(height - heightInterval.Min) <= d3DTolerance || Math.Abs(height - heightInterval.Max) <= d3DTolerance;
                    reLocation = onHeightEdge ? IwLocationType.UVSeam : (SwapUVFlag ? IwLocationType.VSeam : IwLocationType.USeam);
                }
            }
            rdAnalUVParameter = SwapUVFlag ? new IwVector2d(height, angle) : new IwVector2d(angle, height);
        }

        /// <summary>
        /// The points of the rim circle at the height (angle-then-height domain) with the least
        /// and the largest projection on the direction: the arc's ends and its interior extrema.
        /// </summary>
        private void EnumerateCandidates(IwVector3d dir, double height, IwExtent2d uvDomain, out int nCandidates, Span<IwVector3d> points)
        {
            IwAxis2Placement frame = RefPosition;
            double s = AngleSign;
            IwExtent1d arc = s > 0.0 ? uvDomain.GetXInterval() : new IwExtent1d(-uvDomain.Max.x, -uvDomain.Min.x);
            Span<IwVector3d> candidates = stackalloc IwVector3d[3];
            IwGeometryUtilities.ExtremaCandidatePointsOfCircularArc(frame.Origin + frame.ZAxis * height, frame.XAxis, frame.YAxis,
                RadiusAt(height), arc, dir, out int count, candidates);
            if (count == 0)
            {
                nCandidates = 0;
                return;
            }
            int minIndex = 0, maxIndex = 0;
            for (int i = 1; i < count; i++)
            {
                if (candidates[i].Dot(dir) < candidates[minIndex].Dot(dir))
                    minIndex = i;
                if (candidates[i].Dot(dir) > candidates[maxIndex].Dot(dir))
                    maxIndex = i;
            }
            points[0] = candidates[minIndex];
            points[1] = candidates[maxIndex];
            nCandidates = 2;
        }
    }
}
