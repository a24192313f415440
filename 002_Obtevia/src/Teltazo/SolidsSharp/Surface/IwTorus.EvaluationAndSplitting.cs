using System;
using System.Collections.Generic;
using Obtevia.Utils;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;

namespace Teltazo.SolidsSharp.Surface
{
    /// <summary>
    /// Evaluation, iso circles, extreme points, splitting, generators, spline form and inversion
    /// of the torus. In the reference frame the point at major angle u and tube angle v (degrees)
    /// is O + (R + r cos v)(X cos phi + Y sin phi) + r sin v Z, with phi = u (-u when inside out);
    /// the major angle is u and the tube angle v, swapped when SwapUVFlag.
    /// </summary>
    public partial class IwTorus
    {
        private double AngleSign => m_insideOut ? -1.0 : 1.0;

        /// <summary>
        /// The intrinsic derivatives D[i, j] (i in the major angle, j in the tube angle).
        /// </summary>
        private void EvaluateIntrinsic(double major, double tube, int numU, int numV, Span2d<IwVector3d> d)
        {
            IwAxis2Placement frame = RefPosition;
            double s = AngleSign;
            double k = Math.PI / 180.0;
            double phi = s * major * k;
            double theta = tube * k;
            double uFactor = 1.0;
            for (int i = 0; i <= numU; i++)
            {
                double psi = phi + i * 0.5 * Math.PI;
                IwVector3d radial = (frame.XAxis * Math.Cos(psi) + frame.YAxis * Math.Sin(psi)) * uFactor;
                double vFactor = 1.0;
                for (int j = 0; j <= numV; j++)
                {
                    double chi = theta + j * 0.5 * Math.PI;
                    // d^j/dv^j (R + r cos v) is R (j = 0) plus r cos(v + j pi/2) k^j.
                    double radius = (j == 0 ? m_dMajorRadius : 0.0) + m_dMinorRadius * Math.Cos(chi) * vFactor;
                    IwVector3d value = radial * radius;
                    if (i == 0)
                        value = value + frame.ZAxis * (m_dMinorRadius * Math.Sin(chi) * vFactor);
                    if (i == 0 && j == 0)
                        value = value + frame.Origin;
                    d[i, j] = value;
                    vFactor *= k;
                }
                uFactor *= s * k;
            }
        }

        /// <inheritdoc/>
        public override void EvaluatePoint(IwVector2d crUV, out IwVector3d rPoint)
        {
            double major = SwapUVFlag ? crUV.y : crUV.x;
            double tube = SwapUVFlag ? crUV.x : crUV.y;
            IwAxis2Placement frame = RefPosition;
            double phi = IwMath.DegreesToRadians(AngleSign * major);
            double theta = IwMath.DegreesToRadians(tube);
            double radius = m_dMajorRadius + m_dMinorRadius * Math.Cos(theta);
            rPoint = frame.Origin + (frame.XAxis * Math.Cos(phi) + frame.YAxis * Math.Sin(phi)) * radius + frame.ZAxis * (m_dMinorRadius * Math.Sin(theta));
        }

        /// <inheritdoc/>
        public override void Evaluate(IwVector2d crUV, int lHighestUDeriv, int lHighestVDeriv, bool bUFromLeft, bool bVFromLeft,
            bool bOnlyUpperHalf, Span2d<IwVector3d> aDerivatives)
        {
            double major = SwapUVFlag ? crUV.y : crUV.x;
            double tube = SwapUVFlag ? crUV.x : crUV.y;
            int numU = SwapUVFlag ? lHighestVDeriv : lHighestUDeriv;
            int numV = SwapUVFlag ? lHighestUDeriv : lHighestVDeriv;
            Span<IwVector3d> data = stackalloc IwVector3d[(numU + 1) * (numV + 1)];
            var d = new Span2d<IwVector3d>(data, numU + 1, numV + 1);
            EvaluateIntrinsic(major, tube, numU, numV, d);
            for (int i = 0; i <= lHighestUDeriv; i++)
                for (int j = 0; j <= lHighestVDeriv; j++)
                    aDerivatives[i, j] = SwapUVFlag ? d[j, i] : d[i, j];
        }

        /// <summary>
        /// The circle of the iso curve: holding the major angle (surface U, or V when swapped)
        /// gives the tube circle there (centre on the core circle, x along the radial direction,
        /// y along the axis, the minor radius, over the tube angles); holding the tube angle
        /// gives the circle about the axis at that height (x along X, y along +-Y as the angle
        /// runs, radius R + r cos v, over the major angles). The intervals come from the domain
        /// (the natural one by default).
        /// </summary>
        private void ComputeParamsOfIsoParametricCurve(IwSrfParamType surfParamType, double isoParam, IwExtent2d? optDomain,
            out IwVector3d center, out IwVector3d xDirection, out IwVector3d yDirection, out IwExtent1d interval, out double radius)
        {
            IwExtent2d domain = optDomain ?? NaturalUVDomain;
            IwExtent2d canonical = SwapUVFlag ? domain.GetSwapped() : domain;
            bool holdMajor = (surfParamType == IwSrfParamType.UDirection) ^ SwapUVFlag;
            IwAxis2Placement frame = RefPosition;
            if (holdMajor)
            {
                double phi = IwMath.DegreesToRadians(AngleSign * isoParam);
                IwVector3d radial = frame.XAxis * Math.Cos(phi) + frame.YAxis * Math.Sin(phi);
                center = frame.Origin + radial * m_dMajorRadius;
                xDirection = radial;
                yDirection = frame.ZAxis;
                radius = m_dMinorRadius;
                interval = canonical.GetYInterval();
            }
            else
            {
                double theta = IwMath.DegreesToRadians(isoParam);
                center = frame.Origin + frame.ZAxis * (m_dMinorRadius * Math.Sin(theta));
                radius = m_dMajorRadius + m_dMinorRadius * Math.Cos(theta);
                xDirection = frame.XAxis;
                yDirection = frame.YAxis * AngleSign;
                if (radius < 0.0)
                {
                    // A spindle torus: the circle runs on the other side of the axis.
                    radius = -radius;
                    xDirection = -xDirection;
                    yDirection = -yDirection;
                }
                interval = canonical.GetXInterval();
            }
        }

        /// <summary>
        /// Feeds the candidate extreme points along the direction: the arcs' candidates on the
        /// four boundary curves and on the tube circles at the major angles where the radial
        /// direction lies in the plane of the direction and the axis (where interior extrema are).
        /// </summary>
        private void AddExtremaPoints(IwExtent2d domain, IwVector3d dir, Action<IwVector3d> addPoint)
        {
            IwExtent2d canonical = SwapUVFlag ? domain.GetSwapped() : domain;
            IwAxis2Placement frame = RefPosition;
            var majors = new List<double> { canonical.Min.x, canonical.Max.x };
            double dx = dir.Dot(frame.XAxis), dy = dir.Dot(frame.YAxis);
            if (dx != 0.0 || dy != 0.0)
            {
                double critical = AngleSign * IwMath.RadiansToDegrees(Math.Atan2(dy, dx));
                for (int k = 0; k < 2; k++)
                {
                    double angle = critical + 180.0 * k;
                    angle -= 360.0 * Math.Floor((angle - canonical.Min.x) / 360.0);
                    if (angle <= canonical.Max.x)
                        majors.Add(angle);
                }
            }
            IwSrfParamType majorParam = SwapUVFlag ? IwSrfParamType.VDirection : IwSrfParamType.UDirection;
            IwSrfParamType tubeParam = SwapUVFlag ? IwSrfParamType.UDirection : IwSrfParamType.VDirection;
            Span<IwVector3d> points = stackalloc IwVector3d[3];
            foreach (double major in majors)
            {
                ComputeParamsOfIsoParametricCurve(majorParam, major, domain, out var center, out var x, out var y, out var interval, out var radius);
                IwGeometryUtilities.ExtremaCandidatePointsOfCircularArc(center, x, y, radius, interval, dir, out int count, points);
                for (int i = 0; i < count; i++)
                    addPoint(points[i]);
            }
            foreach (double tube in new[] { canonical.Min.y, canonical.Max.y })
            {
                ComputeParamsOfIsoParametricCurve(tubeParam, tube, domain, out var center, out var x, out var y, out var interval, out var radius);
                IwGeometryUtilities.ExtremaCandidatePointsOfCircularArc(center, x, y, radius, interval, dir, out int count, points);
                for (int i = 0; i < count; i++)
                    addPoint(points[i]);
            }
        }

        /// <summary>
        /// The parameters of a point on the torus: the major angle about the axis (mirrored when
        /// inside out) and the tube angle about the core circle, each brought into the domain's
        /// interval by whole turns when it lies outside.
        /// </summary>
        private IwVector2d ConvertToSingleUV(IwVector3d crPoint)
        {
            IwVector3d local = RefPosition.InvertPoint3d(crPoint);
            double phi = IwMath.RadiansToDegrees(Math.Atan2(local.y, local.x));
            double major = AngleSign * phi;
            double rho = Math.Sqrt(local.x * local.x + local.y * local.y) - m_dMajorRadius;
            double tube = IwMath.RadiansToDegrees(Math.Atan2(local.z, rho));
            IwExtent2d canonical = SwapUVFlag ? NaturalUVDomain.GetSwapped() : NaturalUVDomain;
            major = my_into(major, canonical.Min.x, canonical.Max.x);
            tube = my_into(tube, canonical.Min.y, canonical.Max.y);
            return SwapUVFlag ? new IwVector2d(tube, major) : new IwVector2d(major, tube);
        }

        private static double my_into(double angle, double min, double max)
        {
            double shifted = angle - 360.0 * Math.Floor((angle - min) / 360.0);
            // Past the end: the turn before may be closer to the interval.
            if (shifted > max && Math.Abs(shifted - 360.0 - min) < Math.Abs(shifted - max))
                shifted -= 360.0;
            return shifted;
        }

        /// <summary>Two copies trimmed on either side of the parameter in the direction.</summary>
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
            var leftTorus = new IwTorus(this);
            leftTorus.TrimWithDomain(left);
            var rightTorus = new IwTorus(this);
            rightTorus.TrimWithDomain(right);
            rpLeftSurface = leftTorus;
            rpRightSurface = rightTorus;
        }

        /// <summary>The tube circle at the major angle, parameterized by the tube angle.</summary>
        public override void CreateGeneratorFromAngle(double dAngleDegArg, out IwCurve rpGeneratorCurveArg)
        {
            ComputeParamsOfIsoParametricCurve(SwapUVFlag ? IwSrfParamType.VDirection : IwSrfParamType.UDirection, dAngleDegArg, null,
                out var center, out var x, out var y, out var interval, out var radius);
            rpGeneratorCurveArg = new IwEllipse(center, x, y, interval.Min, interval.Max, radius, radius, IwConstants.IW_SP_3D);
        }

        /// <summary>
        /// The exact spline form: the tube arc at the first major angle (rational quadratic over
        /// the tube angles) revolved through the major angles, then given the torus's domain and
        /// parameter order.
        /// </summary>
        public override IwBSplineSurface GetSplineRepresentation()
        {
            IwExtent2d domain = NaturalUVDomain;
            IwExtent2d canonical = SwapUVFlag ? domain.GetSwapped() : domain;
            ComputeParamsOfIsoParametricCurve(SwapUVFlag ? IwSrfParamType.VDirection : IwSrfParamType.UDirection, canonical.Min.x, domain,
                out var center, out var x, out var y, out var interval, out var radius);
            var arc = new List<IwVector4d>();
            var knots = new List<double>();
            IwNurbsCurve.MakeNurbsCircle(center, x, y, radius, interval.Min, interval.Max, arc, knots, null);
            var tubeArc = new IwNurbsCurve(2, knots, arc, true);
            IwAxis2Placement frame = RefPosition;
            IwNurbsSurface.CreateSurfOfRevolution(tubeArc, frame.Origin, frame.ZAxis * AngleSign, canonical.Max.x - canonical.Min.x,
                out IwNurbsSurface nurb, false);
            var spline = new IwBSplineSurface(nurb, false);
            spline.Reparameterize(canonical);
            if (SwapUVFlag)
                spline.SwapUV();
            return spline;
        }
    }
}
