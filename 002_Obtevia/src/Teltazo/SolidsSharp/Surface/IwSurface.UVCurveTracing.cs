using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;

namespace Teltazo.SolidsSharp.Surface
{
    /// <summary>
    /// Dropping a 3D curve that lies on the surface into its parameter space: as an iso line
    /// when it runs along one, otherwise by tracing its points in UV and interpolating them. The
    /// UV curves share the 3D curve's parameter (S(uv(t)) = C(t)), as DropCurve's filtering
    /// expects.
    /// </summary>
    public abstract partial class IwSurface
    {
        /// <summary>
        /// The parameters at which a curve is followed: the ends, the knots inside the interval
        /// and sixteen evenly spaced values per knot span (at least 32 in all). A knot within
        /// rounding of an end or of the knot before it makes no span.
        /// </summary>
        private static List<double> my_trace_parameters(IwCurve curve, in IwExtent1d interval)
        {
            var knots = new List<double>();
            curve.GetKnots(knots);
            var breaks = new List<double> { interval.Min };
            double eps = 1e-9 * (1.0 + Math.Abs(interval.Length));
            foreach (double knot in knots)
                if (knot > breaks[^1] + eps && knot < interval.Max - eps)
                    breaks.Add(knot);
            breaks.Add(interval.Max);
            int perSpan = Math.Max(16, (32 + breaks.Count - 2) / (breaks.Count - 1));
            var result = new List<double>();
            for (int span = 0; span + 1 < breaks.Count; span++)
                for (int i = 0; i < perSpan; i++)
                    result.Add(breaks[span] + (breaks[span + 1] - breaks[span]) * i / perSpan);
            result.Add(interval.Max);
            return result;
        }

        /// <summary>
        /// The parameter point nearest to the 3D point starting from the guess: repeated
        /// projections onto the tangent plane (Gauss-Newton), periodic directions left unwrapped
        /// (evaluated at their equivalent inside the domain) and ending within half a period of the
        /// guess, the others kept inside the domain. Returns the distance from the surface point
        /// found to the point.
        /// </summary>
        private double my_track_point(in IwExtent2d uvDomain, IwVector3d point, IwVector2d guess, out IwVector2d uv)
        {
            IwPeriodicUVDomain periodic = PeriodicUVDomain;
            double? uPeriod = periodic.IsPeriodicU ? periodic.UPeriod : null;
            double? vPeriod = periodic.IsPeriodicV ? periodic.VPeriod : null;
            IwVector2d size = uvDomain.DiagonalVector;
            uv = guess;
            double previousDistance = double.MaxValue;
            for (int iteration = 0; iteration < 50; iteration++)
            {
                IwVector2d inside = my_wrap(uv, uvDomain, uPeriod, vPeriod);
                DropPointToTangentPlane(inside, true, true, point, out IwVector2d moved);
                var next = new IwVector2d(uv.x + (moved.x - inside.x), uv.y + (moved.y - inside.y));
                if (!uPeriod.HasValue)
                    next.x = Math.Clamp(next.x, uvDomain.Min.x, uvDomain.Max.x);
                if (!vPeriod.HasValue)
                    next.y = Math.Clamp(next.y, uvDomain.Min.y, uvDomain.Max.y);
                double step = Math.Abs(next.x - uv.x) / Math.Max(size.x, 1e-300) + Math.Abs(next.y - uv.y) / Math.Max(size.y, 1e-300);
                uv = next;
                if (step < 1e-14)
                    break;
                double distance = (EvaluatePoint(my_wrap(uv, uvDomain, uPeriod, vPeriod)) - point).Length();
                if (distance > previousDistance && iteration > 10)
                    break;
                previousDistance = distance;
            }
            // Near a singular point (a cone's apex) the steps can overshoot by whole periods.
            if (uPeriod is double pu && pu > 0.0)
                uv.x -= Math.Round((uv.x - guess.x) / pu) * pu;
            if (vPeriod is double pv && pv > 0.0)
                uv.y -= Math.Round((uv.y - guess.y) / pv) * pv;
            return (EvaluatePoint(my_wrap(uv, uvDomain, uPeriod, vPeriod)) - point).Length();
        }

        /// <summary>The parameter point moved by whole periods into the domain.</summary>
        private static IwVector2d my_wrap(IwVector2d uv, in IwExtent2d domain, double? uPeriod, double? vPeriod)
        {
            if (uPeriod is double pu && pu > 0.0)
                uv.x -= Math.Floor((uv.x - domain.Min.x) / pu) * pu;
            if (vPeriod is double pv && pv > 0.0)
                uv.y -= Math.Floor((uv.y - domain.Min.y) / pv) * pv;
            return uv;
        }

        /// <summary>
        /// Drops the curve as an iso line from the start parameters: the end point is tracked
        /// from the start (the straight UV segment continued), and the drop succeeds when one
        /// parameter stays constant (within the UV tolerance of the 3D tolerance) and every
        /// sample of the curve matches the surface on the segment at the same fraction of the
        /// interval within the 3D tolerance. The UV line runs over the curve's interval;
        /// maxDistToSurf is the largest sample distance.
        /// </summary>
        public void DropIsoCurve(IwExtent2d uvDomain, IwCurve curve, IwExtent1d interval, IwVector2d startUV, double tol3d,
            out bool success, out double maxDistToSurf, out IwCurve uvCurve)
        {
            success = false;
            maxDistToSurf = 0.0;
            uvCurve = null;
            if (!(interval.Length > 0.0))
                return;
            IwPeriodicUVDomain periodic = PeriodicUVDomain;
            double? uPeriod = periodic.IsPeriodicU ? periodic.UPeriod : null;
            double? vPeriod = periodic.IsPeriodicV ? periodic.VPeriod : null;
            List<double> parameters = my_trace_parameters(curve, interval);

            // Track along the curve so a seam crossing continues past the domain.
            IwVector2d uv = startUV;
            foreach (double t in parameters)
            {
                curve.EvaluatePoint(t, out IwVector3d p);
                my_track_point(uvDomain, p, uv, out uv);
            }
            IwVector2d endUV = uv;

            Evaluate1stDerivatives(my_wrap(startUV, uvDomain, uPeriod, vPeriod), false, false, out _, out IwVector3d su, out IwVector3d sv);
            double speed = Math.Max(su.Length(), sv.Length());
            if (!(speed > 0.0))
                return;
            double uvTol = tol3d / speed;
            bool constantU = Math.Abs(endUV.x - startUV.x) <= uvTol;
            bool constantV = Math.Abs(endUV.y - startUV.y) <= uvTol;
            if (constantU == constantV)
                return;
            if (constantU)
                endUV.x = startUV.x;
            else
                endUV.y = startUV.y;

            double worst = 0.0;
            foreach (double t in parameters)
            {
                double fraction = (t - interval.Min) / interval.Length;
                var onLine = new IwVector2d(startUV.x + (endUV.x - startUV.x) * fraction, startUV.y + (endUV.y - startUV.y) * fraction);
                curve.EvaluatePoint(t, out IwVector3d p);
                double distance = (EvaluatePoint(my_wrap(onLine, uvDomain, uPeriod, vPeriod)) - p).Length();
                worst = Math.Max(worst, distance);
                if (distance > tol3d)
                    return;
            }

            var velocity = new IwVector3d((endUV.x - startUV.x) / interval.Length, (endUV.y - startUV.y) / interval.Length, 0.0);
            double scale = velocity.Length();
            if (!(scale > 0.0))
                return;
            var start = new IwVector3d(startUV.x, startUV.y, 0.0);
            uvCurve = new IwLine(start - velocity * interval.Min, velocity * (1.0 / scale), interval, scale, IwConstants.IW_SP_2D);
            maxDistToSurf = worst;
            success = true;
        }

        /// <summary>
        /// Drops the curve by tracing it from each start parameter point: the curve's samples are
        /// tracked in UV one after another (steps halved where tracking loses the curve), points
        /// at a singularity take the free parameter of their neighbour, and a cubic UV curve
        /// over the 3D curve's parameters interpolates them; it is refined where the surface
        /// point at a midway parameter is farther than the tolerance from the curve. Each traced
        /// curve is added to uvCurves, maxDistToSurfSq grows to its largest squared deviation.
        /// retCode is 1 when no start could be traced.
        /// </summary>
        public void DropCurveNormally(IwExtent2d uvDomain, List<IwVector2d> startUVs, IwCurve curve, IwExtent1d interval,
            List<IwCurve> uvCurves, IwSrfParamType? singularityType, double tol3d, ref double maxDistToSurfSq, ref int retCode)
        {
            var starts = new List<IwVector2d>(startUVs);
            if (starts.Count == 0)
            {
                curve.EvaluatePoint(interval.Min, out IwVector3d first);
                if (DropPoint(first, out IwVector2d firstUV, tol3d * 1000.0))
                    starts.Add(firstUV);
            }
            IwPeriodicUVDomain periodic = PeriodicUVDomain;
            double? uPeriod = periodic.IsPeriodicU ? periodic.UPeriod : null;
            double? vPeriod = periodic.IsPeriodicV ? periodic.VPeriod : null;
            IwVector3d extentSize = curve.CalculateBoundingBox(interval)?.DiagonalVector ?? new IwVector3d(1.0, 1.0, 1.0);
            double trackTol = Math.Max(10.0 * tol3d, 1e-3 * extentSize.Length());
            bool anyTraced = false;

            foreach (IwVector2d start in starts)
            {
                var parameters = my_trace_parameters(curve, interval);
                var uvs = new List<IwVector2d>(parameters.Count) { start };
                bool lost = false;
                int k = 1;
                while (k < parameters.Count)
                {
                    double t = parameters[k];
                    curve.EvaluatePoint(t, out IwVector3d p);
                    IwVector2d previous = uvs[k - 1];
                    IwVector2d guess = previous;
                    if (k >= 2)
                    {
                        double ratio = (t - parameters[k - 1]) / Math.Max(parameters[k - 1] - parameters[k - 2], 1e-300);
                        guess = new IwVector2d(previous.x + (previous.x - uvs[k - 2].x) * ratio, previous.y + (previous.y - uvs[k - 2].y) * ratio);
                    }
                    double distance = my_track_point(uvDomain, p, guess, out IwVector2d found);
                    if (distance > trackTol)
                        distance = my_track_point(uvDomain, p, previous, out found);
                    if (distance > trackTol)
                    {
                        double gap = t - parameters[k - 1];
                        if (gap > 1e-9 * (1.0 + Math.Abs(interval.Length)))
                        {
                            parameters.Insert(k, parameters[k - 1] + 0.5 * gap);
                            continue;
                        }
                        lost = true;
                        break;
                    }
                    uvs.Add(found);
                    k++;
                }
                if (lost)
                    continue;

                my_fix_singular_samples(uvs, uvDomain, uPeriod, vPeriod, tol3d);

                IwBSplineCurve uvCurve = null;
                double worst = 0.0, previousWorst = double.MaxValue;
                for (int round = 0; round < 6; round++)
                {
                    uvCurve = my_interpolate_uv(uvs, parameters);
                    if (uvCurve == null)
                        break;
                    worst = 0.0;
                    var inserts = new List<int>();
                    for (int i = 0; i + 1 < parameters.Count; i++)
                    {
                        double mid = 0.5 * (parameters[i] + parameters[i + 1]);
                        curve.EvaluatePoint(mid, out IwVector3d target);
                        uvCurve.EvaluatePoint(mid, out IwVector3d midUV);
                        double deviation = (EvaluatePoint(my_wrap(new IwVector2d(midUV.x, midUV.y), uvDomain, uPeriod, vPeriod)) - target).Length();
                        worst = Math.Max(worst, deviation);
                        if (deviation > tol3d)
                            inserts.Add(i);
                    }
                    // A curve off the surface keeps a deviation that samples can't take away.
                    if (inserts.Count == 0 || (round > 0 && worst >= 0.9 * previousWorst))
                        break;
                    previousWorst = worst;
                    for (int n = inserts.Count - 1; n >= 0; n--)
                    {
                        int i = inserts[n];
                        double mid = 0.5 * (parameters[i] + parameters[i + 1]);
                        curve.EvaluatePoint(mid, out IwVector3d target);
                        var guess = new IwVector2d(0.5 * (uvs[i].x + uvs[i + 1].x), 0.5 * (uvs[i].y + uvs[i + 1].y));
                        my_track_point(uvDomain, target, guess, out IwVector2d found);
                        parameters.Insert(i + 1, mid);
                        uvs.Insert(i + 1, found);
                    }
                }
                if (uvCurve == null)
                    continue;
                maxDistToSurfSq = Math.Max(maxDistToSurfSq, worst * worst);
                uvCurves.Add(uvCurve);
                anyTraced = true;
            }
            if (!anyTraced)
                retCode = 1;
        }

        /// <summary>
        /// Samples at a singular point of the surface (a vanishing partial) take the value of the
        /// free parameter from their nearest regular neighbour, so the UV curve meets the
        /// singularity along the direction it arrives from.
        /// </summary>
        private void my_fix_singular_samples(List<IwVector2d> uvs, in IwExtent2d uvDomain, double? uPeriod, double? vPeriod, double tol3d)
        {
            int count = uvs.Count;
            if (count < 2)
                return;
            for (int i = 0; i < count; i++)
            {
                if (!IsSingularity(my_wrap(uvs[i], uvDomain, uPeriod, vPeriod), tol3d, out IwSrfParamType direction))
                    continue;
                int neighbour = -1;
                for (int d = 1; d < count && neighbour < 0; d++)
                {
                    if (i + d < count && !IsSingularity(my_wrap(uvs[i + d], uvDomain, uPeriod, vPeriod), tol3d, out _))
                        neighbour = i + d;
                    else if (i - d >= 0 && !IsSingularity(my_wrap(uvs[i - d], uvDomain, uPeriod, vPeriod), tol3d, out _))
                        neighbour = i - d;
                }
                if (neighbour < 0)
                    return;
                IwVector2d fixedUV = uvs[i];
                // A singular u direction leaves u free at the point (and likewise for v).
                if (direction == IwSrfParamType.UDirection)
                    fixedUV.x = uvs[neighbour].x;
                else
                    fixedUV.y = uvs[neighbour].y;
                uvs[i] = fixedUV;
            }
        }

        /// <summary>The 2D cubic through the UV points at the given parameters.</summary>
        private static IwBSplineCurve my_interpolate_uv(List<IwVector2d> uvs, List<double> parameters)
        {
            var points = new List<IwVector3d>(uvs.Count);
            foreach (IwVector2d uv in uvs)
                points.Add(new IwVector3d(uv.x, uv.y, 0.0));
            int degree = Math.Min(3, points.Count - 1);
            IwBSplineCurve.InterpolatePoints(points, parameters, degree, null, null, false, IwCurveParameterizationType.ChordLength, out IwBSplineCurve spline);
            spline?.ConvertTo2D();
            return spline;
        }
    }
}
