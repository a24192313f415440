using System;
using System.Collections.Generic;
using Obtevia.Utils;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;

namespace Teltazo.SolidsSharp.Surface
{
    /// <summary>
    /// Evaluation, splitting, meridians, spline form, inversion and domain union of the sphere.
    /// In the reference frame the point at longitude u and latitude v (degrees) is
    /// O + R (cos v (X cos phi + Y sin phi) + sin v Z), with phi = u (-u when inside out); the
    /// longitude is u and the latitude v, swapped when SwapUVFlag.
    /// </summary>
    public partial class IwSphere
    {
        private double AngleSign => m_bInsideOut ? -1.0 : 1.0;

        /// <summary>
        /// The intrinsic derivatives D[i, j] (i in longitude, j in latitude): each angle's k-th
        /// derivative turns its trigonometric factor by k quarter turns and scales it by
        /// (pi/180)^k (the longitude by (s pi/180)^k).
        /// </summary>
        private void EvaluateIntrinsic(double longitude, double latitude, int numU, int numV, Span2d<IwVector3d> d)
        {
            IwAxis2Placement frame = RefPosition;
            double s = AngleSign;
            double k = Math.PI / 180.0;
            double phi = s * longitude * k;
            double lat = latitude * k;
            double uFactor = 1.0;
            for (int i = 0; i <= numU; i++)
            {
                double psi = phi + i * 0.5 * Math.PI;
                IwVector3d radial = (frame.XAxis * Math.Cos(psi) + frame.YAxis * Math.Sin(psi)) * uFactor;
                double vFactor = 1.0;
                for (int j = 0; j <= numV; j++)
                {
                    double chi = lat + j * 0.5 * Math.PI;
                    IwVector3d value = radial * (Math.Cos(chi) * vFactor * m_dRadius);
                    if (i == 0)
                        value = value + frame.ZAxis * (Math.Sin(chi) * vFactor * m_dRadius);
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
            double longitude = SwapUVFlag ? crUV.y : crUV.x;
            double latitude = SwapUVFlag ? crUV.x : crUV.y;
            IwAxis2Placement frame = RefPosition;
            double phi = IwMath.DegreesToRadians(AngleSign * longitude);
            double lat = IwMath.DegreesToRadians(latitude);
            rPoint = frame.Origin + ((frame.XAxis * Math.Cos(phi) + frame.YAxis * Math.Sin(phi)) * Math.Cos(lat) + frame.ZAxis * Math.Sin(lat)) * m_dRadius;
        }

        /// <inheritdoc/>
        public override void Evaluate(IwVector2d crUV, int lHighestUDeriv, int lHighestVDeriv, bool bUFromLeft, bool bVFromLeft,
            bool bOnlyUpperHalf, Span2d<IwVector3d> aDerivatives)
        {
            double longitude = SwapUVFlag ? crUV.y : crUV.x;
            double latitude = SwapUVFlag ? crUV.x : crUV.y;
            int numU = SwapUVFlag ? lHighestVDeriv : lHighestUDeriv;
            int numV = SwapUVFlag ? lHighestUDeriv : lHighestVDeriv;
            Span<IwVector3d> data = stackalloc IwVector3d[(numU + 1) * (numV + 1)];
            var d = new Span2d<IwVector3d>(data, numU + 1, numV + 1);
            EvaluateIntrinsic(longitude, latitude, numU, numV, d);
            for (int i = 0; i <= lHighestUDeriv; i++)
                for (int j = 0; j <= lHighestVDeriv; j++)
                    aDerivatives[i, j] = SwapUVFlag ? d[j, i] : d[i, j];
        }

        /// <summary>
        /// The longitude (degrees in [0, 360), null at a pole within the tolerance) and latitude of
        /// the point's direction from the centre, in the frame, mirrored when inside out.
        /// </summary>
        private (double? u, double v) CalculateRawUV(IwVector3d crPoint, double dTolerance)
        {
            IwVector3d local = RefPosition.InvertPoint3d(crPoint);
            double horizontal = Math.Sqrt(local.x * local.x + local.y * local.y);
            double latitude = IwMath.RadiansToDegrees(Math.Atan2(local.z, horizontal));
            if (horizontal <= dTolerance * Math.Max(1.0, m_dRadius))
                return (null, latitude);
            double longitude = AngleSign * IwMath.RadiansToDegrees(Math.Atan2(local.y, local.x));
            longitude -= 360.0 * Math.Floor(longitude / 360.0);
            return (longitude, latitude);
        }

        /// <summary>
        /// The points of the domain with the least and the largest projection on the direction
        /// (ExtremaPoint along -dir and dir, from the full sphere's extreme points).
        /// </summary>
        private void ExtremaPoints(IwVector3d dir, IwExtent2d domain, Span<IwVector3d> candidates)
        {
            IwExtent2d canonical = SwapUVFlag ? domain.GetSwapped() : domain;
            var uInterval = new IwPeriodicExtent1d(canonical.Min.x, canonical.Max.x, 360.0);
            var vInterval = new IwPeriodicExtent1d(canonical.Min.y, canonical.Max.y);
            IwVector3d unit = dir.Length() > 0.0 ? dir.Unit() : new IwVector3d(1.0, 0.0, 0.0);
            for (int k = 0; k < 2; k++)
            {
                IwVector3d d = k == 0 ? -unit : unit;
                var (u, v) = CalculateRawUV(RefPosition.Origin + d * m_dRadius, 1e-12);
                candidates[k] = ExtremaPoint(domain, u ?? canonical.Min.x, v, d, uInterval, vInterval);
            }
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
            var leftSphere = new IwSphere(this);
            leftSphere.TrimWithDomain(left);
            var rightSphere = new IwSphere(this);
            rightSphere.TrimWithDomain(right);
            rpLeftSurface = leftSphere;
            rpRightSurface = rightSphere;
        }

        /// <summary>
        /// The iso curves as circles: a meridian (latitudes as its angles) at a fixed longitude,
        /// a parallel (longitudes as its angles) at a fixed latitude, a point curve at a pole.
        /// </summary>
        public override Obtevia.ManagedObjectPool.Checkout PooledCreateIsoParametricCurve(IwSrfParamType eSurfParam,
            double dIsoParameter, double d3DTolerance, out IwCurve rpNewIsoCurve, IwExtent2d? pOptDomain)
        {
            IwExtent2d domain = pOptDomain ?? NaturalUVDomain;
            IwExtent2d canonical = SwapUVFlag ? domain.GetSwapped() : domain;
            IwAxis2Placement frame = RefPosition;
            IwVector3d center = frame.Origin, xDirection, yDirection;
            IwExtent1d interval;
            double radius = m_dRadius;
            if ((eSurfParam == IwSrfParamType.UDirection) ^ SwapUVFlag)
            {
                double phi = IwMath.DegreesToRadians(AngleSign * dIsoParameter);
                xDirection = frame.XAxis * Math.Cos(phi) + frame.YAxis * Math.Sin(phi);
                yDirection = frame.ZAxis;
                interval = canonical.GetYInterval();
            }
            else
            {
                double lat = IwMath.DegreesToRadians(dIsoParameter);
                center = frame.Origin + frame.ZAxis * (m_dRadius * Math.Sin(lat));
                radius = m_dRadius * Math.Cos(lat);
                if (radius <= Math.Max(d3DTolerance, IwMath.ZERO_TOLERANCE))
                {
                    var pointCheckout = IwBSplineCurve.PooledCreatePointCurve(center, 2, out IwBSplineCurve pointCurve);
                    rpNewIsoCurve = pointCurve;
                    return pointCheckout;
                }
                xDirection = frame.XAxis;
                yDirection = frame.YAxis * AngleSign;
                interval = canonical.GetXInterval();
            }
            var checkout = IwCircle.PooledCreate(center, xDirection, yDirection, interval.Min, interval.Max, radius, 3, out IwCircle circle);
            rpNewIsoCurve = circle;
            return checkout;
        }

        /// <summary>
        /// The meridian at the longitude: the circle through the poles in that direction,
        /// parameterized by the latitude over the latitude interval.
        /// </summary>
        public override void CreateGeneratorFromAngle(double dAngleDegArg, out IwCurve rpGeneratorCurveArg)
        {
            IwExtent2d domain = NaturalUVDomain;
            IwExtent1d latitudes = SwapUVFlag ? domain.GetXInterval() : domain.GetYInterval();
            IwAxis2Placement frame = RefPosition;
            double phi = IwMath.DegreesToRadians(AngleSign * dAngleDegArg);
            IwVector3d radial = frame.XAxis * Math.Cos(phi) + frame.YAxis * Math.Sin(phi);
            rpGeneratorCurveArg = new IwEllipse(frame.Origin, radial, frame.ZAxis, latitudes.Min, latitudes.Max, m_dRadius, m_dRadius,
                IwConstants.IW_SP_3D);
        }

        /// <summary>
        /// The exact spline form: the meridian arc (rational quadratic over the latitudes)
        /// revolved through the longitudes (the other way round when inside out), then given the
        /// sphere's domain and parameter order.
        /// </summary>
        public override IwBSplineSurface GetSplineRepresentation()
        {
            IwExtent2d domain = NaturalUVDomain;
            IwExtent2d canonical = SwapUVFlag ? domain.GetSwapped() : domain;
            IwAxis2Placement frame = RefPosition;
            double phi = IwMath.DegreesToRadians(AngleSign * canonical.Min.x);
            IwVector3d radial = frame.XAxis * Math.Cos(phi) + frame.YAxis * Math.Sin(phi);
            var arc = new List<IwVector4d>();
            var knots = new List<double>();
            IwNurbsCurve.MakeNurbsCircle(frame.Origin, radial, frame.ZAxis, m_dRadius, canonical.Min.y, canonical.Max.y, arc, knots, null);
            var meridian = new IwNurbsCurve(2, knots, arc, true);
            IwNurbsSurface.CreateSurfOfRevolution(meridian, frame.Origin, frame.ZAxis * AngleSign, canonical.Max.x - canonical.Min.x,
                out IwNurbsSurface nurb, false);
            var spline = new IwBSplineSurface(nurb, false);
            spline.Reparameterize(canonical);
            if (SwapUVFlag)
                spline.SwapUV();
            return spline;
        }

        /// <summary>
        /// The domain of the first sphere grown to cover the second's (they coincide within the
        /// tolerance): the second's domain boundary and centre points inverted on the first, the
        /// longitudes unwrapped next to the first's interval, and the latitudes kept in [-90, 90].
        /// </summary>
        private static IwPeriodicUVDomain CalculateNewDomain(IwSphere sphere, IwSphere other, double tolerance)
        {
            IwExtent2d own = sphere.NaturalUVDomain;
            IwExtent2d ownCanonical = sphere.SwapUVFlag ? own.GetSwapped() : own;
            double uMin = ownCanonical.Min.x, uMax = ownCanonical.Max.x, vMin = ownCanonical.Min.y, vMax = ownCanonical.Max.y;
            IwExtent2d otherDomain = other.NaturalUVDomain;
            const int samples = 8;
            for (int i = 0; i <= samples; i++)
            {
                for (int j = 0; j <= samples; j++)
                {
                    if (i != 0 && i != samples && j != 0 && j != samples && !(i == samples / 2 && j == samples / 2))
                        continue;
                    other.EvaluatePoint(otherDomain.Evaluate((double)i / samples, (double)j / samples), out IwVector3d p);
                    var (u, v) = sphere.CalculateRawUV(p, tolerance);
                    vMin = Math.Min(vMin, v);
                    vMax = Math.Max(vMax, v);
                    if (!u.HasValue)
                        continue;
                    // The longitude is taken on the turn nearest the current interval.
                    double longitude = u.Value;
                    double mid = 0.5 * (uMin + uMax);
                    longitude += 360.0 * Math.Round((mid - longitude) / 360.0);
                    uMin = Math.Min(uMin, longitude);
                    uMax = Math.Max(uMax, longitude);
                }
            }
            if (uMax - uMin > 360.0)
                uMax = uMin + 360.0;
            vMin = Math.Max(vMin, -90.0);
            vMax = Math.Min(vMax, 90.0);
            var canonical = new IwExtent2d(new IwVector2d(uMin, vMin), new IwVector2d(uMax, vMax));
            return sphere.SwapUVFlag
                ? new IwPeriodicUVDomain(canonical.GetSwapped(), null, 360.0)
                : new IwPeriodicUVDomain(canonical, 360.0, null);
        }
    }
}
