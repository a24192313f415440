using System;
using Obtevia.Utils;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;

namespace Teltazo.SolidsSharp.Surface
{
    /// <summary>
    /// Evaluation, projection, reversal, splitting and reparameterization of the plane
    /// P(u, v) = O + (su u) X + (sv v) Y, with (su, sv) the UV scale and the normal X x Y.
    /// </summary>
    public partial class IwPlane
    {
        /// <summary>The unit normal (the placement's z axis).</summary>
        public IwVector3d Normal => m_vPosition.ZAxis;

        /// <summary>
        /// The offset of a plane is the plane moved by the signed distance along its normal, with
        /// the same axes, UV scale and domain, so it is evaluated at the same (u, v).
        /// </summary>
        public override void CreateOffsetSurface(double dSignedOffsetDistance, double dApproximationTolerance,
            System.Collections.Generic.List<IwSurface> rOffsetSurfaces)
        {
            rOffsetSurfaces.Clear();
            rOffsetSurfaces.Add(new IwPlane(m_vPosition.Origin + m_vPosition.ZAxis * dSignedOffsetDistance, m_vPosition.XAxis,
                m_vPosition.YAxis, UVScale, m_vAnalUVDomain));
        }

        /// <summary>The parameters of the point projected onto the plane.</summary>
        public void ProjectPointToUVDomain(in IwVector3d crPoint, out IwVector2d rUV)
        {
            IwVector3d d = crPoint - m_vPosition.Origin;
            rUV = new IwVector2d(d.Dot(m_vPosition.XAxis) / UVScale.x, d.Dot(m_vPosition.YAxis) / UVScale.y);
        }

        /// <inheritdoc/>
        public override void EvaluatePoint(IwVector2d crUV, out IwVector3d rPoint)
        {
            rPoint = m_vPosition.Origin + m_vPosition.XAxis * (UVScale.x * crUV.x) + m_vPosition.YAxis * (UVScale.y * crUV.y);
        }

        /// <summary>The point, the constant first partials (su X, sv Y); higher derivatives vanish.</summary>
        public override void Evaluate(IwVector2d crUV, int lHighestUDeriv, int lHighestVDeriv, bool bUFromLeft, bool bVFromLeft,
            bool bOnlyUpperHalf, Span2d<IwVector3d> aDerivatives)
        {
            var zero = new IwVector3d(0.0, 0.0, 0.0);
            for (int i = 0; i <= lHighestUDeriv; i++)
                for (int j = 0; j <= lHighestVDeriv; j++)
                    aDerivatives[i, j] = zero;
            EvaluatePoint(crUV, out IwVector3d point);
            aDerivatives[0, 0] = point;
            if (lHighestUDeriv >= 1)
                aDerivatives[1, 0] = m_vPosition.XAxis * UVScale.x;
            if (lHighestVDeriv >= 1)
                aDerivatives[0, 1] = m_vPosition.YAxis * UVScale.y;
        }

        /// <summary>
        /// Reverses a parameter over the unchanged domain: the origin moves to the far end of the
        /// interval and that axis turns around (which turns the normal around too).
        /// </summary>
        public override void Reverse(IwSrfParamType eSurfParam)
        {
            using var scoper = new EditScoper(this);
            IwExtent2d domain = m_vAnalUVDomain;
            IwVector3d origin = m_vPosition.Origin, x = m_vPosition.XAxis, y = m_vPosition.YAxis;
            if (eSurfParam == IwSrfParamType.UDirection)
            {
                origin = origin + x * (UVScale.x * (domain.Min.x + domain.Max.x));
                x = -x;
            }
            else
            {
                origin = origin + y * (UVScale.y * (domain.Min.y + domain.Max.y));
                y = -y;
            }
            m_vPosition.SetCanonical(origin, x, y);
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
            var leftPlane = new IwPlane(this);
            leftPlane.TrimWithDomain(left);
            var rightPlane = new IwPlane(this);
            rightPlane.TrimWithDomain(right);
            rpLeftSurface = leftPlane;
            rpRightSurface = rightPlane;
        }

        /// <summary>
        /// The plane's line at u = the given value across the v interval (a plane has no angle:
        /// its generators are its v lines).
        /// </summary>
        public override void CreateGeneratorFromAngle(double dAngleDegArg, out IwCurve rpGeneratorCurveArg)
        {
            IwExtent1d vRange = NaturalUVDomain.GetYInterval();
            EvaluatePoint(new IwVector2d(dAngleDegArg, 0.0), out IwVector3d start);
            rpGeneratorCurveArg = new IwLine(start, m_vPosition.YAxis, vRange, UVScale.y, IwConstants.IW_SP_3D);
        }

        /// <summary>The parameters of the point (projected) on the plane; always an interior point.</summary>
        public override void STEPInversion(IwPeriodicUVDomain crAnalUVDomain, IwVector3d crPointOnSurf, double d3DTolerance,
            out IwVector2d rdAnalUVParameter, out IwLocationType reLocation)
        {
            ProjectPointToUVDomain(crPointOnSurf, out rdAnalUVParameter);
            reLocation = IwLocationType.Interior;
        }

        /// <inheritdoc/>
        public override void AdjustSTEPUVDomain(IwPeriodicUVDomain crNewSTEPUVDomain)
        {
            AdjustSTEPUVDomain(crNewSTEPUVDomain.ConvertToExtent2d());
        }

        /// <summary>
        /// Keeps the plane's region but gives it the new domain: the scales and the origin change
        /// so that the old domain's corners are reached at the new domain's corners.
        /// </summary>
        public void Reparameterize(IwExtent2d crNewDomain)
        {
            IwExtent2d old = m_vAnalUVDomain;
            double ku = (old.Max.x - old.Min.x) / (crNewDomain.Max.x - crNewDomain.Min.x);
            double kv = (old.Max.y - old.Min.y) / (crNewDomain.Max.y - crNewDomain.Min.y);
            if (!double.IsFinite(ku) || !double.IsFinite(kv) || ku == 0.0 || kv == 0.0)
            {
                IwAssert.Fails();
                return;
            }
            using var scoper = new EditScoper(this);
            IwVector3d origin = m_vPosition.Origin
                + m_vPosition.XAxis * (UVScale.x * (old.Min.x - crNewDomain.Min.x * ku))
                + m_vPosition.YAxis * (UVScale.y * (old.Min.y - crNewDomain.Min.y * kv));
            m_vPosition.SetCanonical(origin, m_vPosition.XAxis, m_vPosition.YAxis);
            UVScale = new IwVector2d(UVScale.x * ku, UVScale.y * kv);
            m_vAnalUVDomain = crNewDomain;
        }

        /// <summary>
        /// Whether the other plane lies on this one within the tolerance: parallel normals and
        /// the other's domain corners on this plane. maxDistance is the largest corner distance.
        /// </summary>
        private static bool SameGeometry(IwPlane plane, IwPlane other, double distTol, out double maxDistance)
        {
            maxDistance = 0.0;
            if (Math.Abs(Math.Abs(plane.Normal.Dot(other.Normal)) - 1.0) > 1e-10)
            {
                maxDistance = double.MaxValue;
                return false;
            }
            foreach (IwVector2d corner in other.NaturalUVDomain.EnumerateCorners())
            {
                other.EvaluatePoint(corner, out IwVector3d point);
                maxDistance = Math.Max(maxDistance, Math.Abs((point - plane.m_vPosition.Origin).Dot(plane.Normal)));
            }
            return maxDistance <= distTol;
        }

        /// <summary>
        /// Lines and B-spline curves off the plane drop by orthogonal projection into the plane's
        /// parameters (exact and with the curve's own parameter: a line's two points, a spline's
        /// control points with their weights kept), reporting the largest distance from the plane.
        /// Curves on the plane, and other curves, drop as on any surface.
        /// </summary>
        public override int DropCurve(IwExtent2d uvDomain, IwCurve curve, IwExtent1d interval, double tol3d,
            out double maxDistToSurf, out double theoreticalDeviation, System.Collections.Generic.List<IwCurve> uvCurves)
        {
            double offPlane = 0.0;
            for (int k = 0; k <= 16; k++)
                offPlane = Math.Max(offPlane, Math.Abs((curve.EvaluatePoint(interval.Evaluate(k / 16.0)) - m_vPosition.Origin).Dot(Normal)));
            if ((curve is not IwLine && curve is not IwBSplineCurve) || offPlane <= tol3d)
                return base.DropCurve(uvDomain, curve, interval, tol3d, out maxDistToSurf, out theoreticalDeviation, uvCurves);
            uvCurves.Clear();
            theoreticalDeviation = 0.0;
            maxDistToSurf = offPlane;
            IwVector3d ToUV(IwVector3d point)
            {
                ProjectPointToUVDomain(point, out IwVector2d uv);
                return new IwVector3d(uv.x, uv.y, 0.0);
            }
            IwCurve uvCurve;
            if (curve is IwLine)
            {
                IwExtent1d natural = curve.NaturalInterval;
                double t0 = interval.Min, t1 = interval.Max > interval.Min ? interval.Max : interval.Min + 1.0;
                IwVector3d a = ToUV(curve.EvaluatePoint(t0)), b = ToUV(curve.EvaluatePoint(t1));
                IwVector3d speed = (b - a) / (t1 - t0);
                uvCurve = new IwLine(a - speed * t0, speed, natural, 1.0, 2);
            }
            else
            {
                var spline = (IwBSplineCurve)curve;
                var points = new System.Collections.Generic.List<IwVector3d>();
                var weights = new System.Collections.Generic.List<double>();
                var knots = new System.Collections.Generic.List<double>();
                var mults = new System.Collections.Generic.List<int>();
                spline.GetControlPolygon(points, weights);
                spline.GetKnots(knots, mults);
                for (int k = 0; k < points.Count; k++)
                    points[k] = ToUV(points[k]) * (weights.Count > 0 ? weights[k] : 1.0);
                IwBSplineCurve.CreateCanonical(2, spline.Degree, points, IwBSplineCurveForm.Unspecified, mults, knots,
                    IwKnotType.UnspecifiedKnots, weights.Count > 0 ? weights : null, spline.NaturalInterval, out IwBSplineCurve projected, false);
                uvCurve = projected;
            }
            uvCurves.Add(uvCurve);
            return 0;
        }
    }
}
