using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using OblaVio.CurveAnalysis;
using OblaVio.MathUtilities;
using OblaVio.Transformations;

namespace OblaVio.Geometry
{
    public static partial class GeometryUtilities
    {
        /// <summary>
        /// The angle in degrees, in [0, 360), of the point around the placement's z-axis, measured
        /// from its x-axis in its xy-plane.
        /// </summary>
        private static double GetAngleX(in IwAxis2Placement placement, in IwVector3d point)
        {
            var relative = point - placement.Origin;
            var angle = Math.Atan2(relative.Dot(placement.YAxis), relative.Dot(placement.XAxis)) * 180.0 / Math.PI;
            return angle < 0 ? angle + 360.0 : angle;
        }

        /// <summary>
        /// Grows the surface's domain, in place, so that it covers the given points (which lie on
        /// its unbounded surface): a plane in both directions, a cylinder or cone around and along
        /// its axis, a surface of revolution around its axis (towards the guess point when one is
        /// given), an extrusion along its direction. A turn that wraps past 360 degrees is made to
        /// start at 0 by turning the surface. Other surfaces keep their domain.
        /// </summary>
        public static void ExtendToIncludePoints(IwSurface surface, IEnumerable<IwVector3d> points, IwSrfParamType? paramType = null,
            IwVector3d? guessPoint = null)
        {
            switch (surface)
            {
                case IwPlane plane:
                {
                    var builder = new IwExtent2dBuilder();
                    builder.AddExtent(plane.NaturalUVDomain);
                    foreach (var point in points)
                    {
                        plane.ProjectPointToUVDomain(point, out IwVector2d uv);
                        builder.AddPoint(uv);
                    }
                    plane.TrimWithDomain(builder.ToExtent()!.Value);
                    return;
                }
                case IwCone cone:
                {
                    var domain = cone.STEPUVDomain;
                    ExtendConeToIncludePoints(ref domain, cone.Position, points, paramType, out var rotation);
                    ApplyDomain(surface, cone.Position, domain, rotation);
                    return;
                }
                case IwSurfOfRevolution or IwTorus or IwSphere:
                {
                    var analytic = (IwAnalyticSurface)surface;
                    var domain = analytic.STEPUVDomain;
                    if (ExtendSurfaceOfRevolutionToIncludePoints(ref domain, analytic.Position, points, guessPoint, out var rotation))
                        ApplyDomain(surface, analytic.Position, domain, rotation);
                    return;
                }
                case IwSurfOfExtrusion extrusion:
                {
                    var direction = extrusion.ExtrusionVec.Normalize();
                    var domain = extrusion.STEPUVDomain;
                    var along = domain.GetYInterval();
                    foreach (var point in points)
                        along = along.GetWithAddedValue((point - extrusion.GenCurve.StartPoint).Dot(direction));
                    extrusion.AdjustSTEPUVDomain(domain.GetWithNewInterval(1, along));
                    return;
                }
            }
        }

        /// <summary>
        /// Sets the grown STEP domain, turning the surface about its axis first when the turn was
        /// moved to start at 0.
        /// </summary>
        private static void ApplyDomain(IwSurface surface, in IwAxis2Placement placement, in IwExtent2d domain, double? rotationAngle)
        {
            if (rotationAngle.HasValue)
            {
                var turn = TransformCreator.RotationAroundAxis(placement.Origin, placement.ZAxis, rotationAngle.Value);
                surface.ScaleRotateTranslate(turn.Translation, turn.XAxis, turn.YAxis, null);
            }
            surface.AdjustSTEPUVDomain(domain);
        }

        /// <summary>
        /// Grows the surface until it fully meets the plane: along each iso-line in the extension
        /// direction the unbounded surface is followed to where it crosses the plane, and the
        /// domain is grown to cover those crossings.
        /// </summary>
        private static void ExtendTillFullIntersectionWithPlane(IwSurface surface, IwVector3d planePoint, IwVector3d planeNormal,
            double tol, IwSrfParamType? paramType, IwVector3d? guessPoint)
        {
            var normal = planeNormal.Normalize();
            ExtendTillFullIntersection(surface, p => (p - planePoint).Dot(normal), tol, paramType, guessPoint);
        }

        /// <summary>
        /// Grows the surface until it fully meets the cylinder with the given axis and radius.
        /// </summary>
        private static void ExtendTillFullIntersectionWithCylinder(IwSurface surface, IwVector3d axisPoint, IwVector3d axisDir,
            double radius, double tol, IwSrfParamType? paramType, IwVector3d? guessPoint)
        {
            var axis = axisDir.Normalize();
            ExtendTillFullIntersection(surface, p => Misc.DistToLine(p, axisPoint, axis) - radius, tol, paramType, guessPoint);
        }

        /// <summary>
        /// Grows the surface until it fully meets the torus with the given axis and radii.
        /// </summary>
        private static void ExtendTillFullIntersectionWithTorus(IwSurface surface, IwVector3d center, IwVector3d axisDir,
            double majorRadius, double minorRadius, double tol, IwSrfParamType? paramType, IwVector3d? guessPoint)
        {
            var axis = axisDir.Normalize();
            ExtendTillFullIntersection(surface, p =>
            {
                var relative = p - center;
                var height = relative.Dot(axis);
                var radial = (relative - height * axis).Length() - majorRadius;
                return Math.Sqrt(radial * radial + height * height) - minorRadius;
            }, tol, paramType, guessPoint);
        }

        /// <summary>
        /// For iso-lines across the surface, follows the unbounded surface from the domain in the
        /// extension direction (both directions when none is given) to the first sign change of the
        /// signed distance and grows the domain to cover the crossing points found.
        /// </summary>
        private static void ExtendTillFullIntersection(IwSurface surface, Func<IwVector3d, double> signedDistance, double tol,
            IwSrfParamType? paramType, IwVector3d? guessPoint)
        {
            var domain = surface.NaturalUVDomain;
            var unbound = surface is IwAnalyticSurface analytic ? analytic.GetUnboundDomain() : domain;
            var directions = paramType.HasValue
                ? new[] { paramType.Value }
                : new[] { IwSrfParamType.VDirection, IwSrfParamType.UDirection };

            var crossings = new List<IwVector3d>();
            const int isoLines = 9;
            foreach (var direction in directions)
            {
                bool alongU = direction == IwSrfParamType.UDirection;
                var across = alongU ? domain.GetYInterval() : domain.GetXInterval();
                var inside = alongU ? domain.GetXInterval() : domain.GetYInterval();
                var limit = alongU ? unbound.GetXInterval() : unbound.GetYInterval();
                for (int i = 0; i < isoLines; i++)
                {
                    var fixedParam = across.Evaluate((double)i / (isoLines - 1));
                    IwVector3d At(double t) => surface.EvaluatePoint(alongU ? new IwVector2d(t, fixedParam) : new IwVector2d(fixedParam, t));
                    foreach (var (from, to) in new[] { (inside.Max, limit.Max), (inside.Min, limit.Min) })
                    {
                        var crossing = FindCrossing(At, signedDistance, from, to, tol);
                        if (crossing.HasValue)
                            crossings.Add(crossing.Value);
                    }
                }
            }

            if (crossings.Count > 0)
                ExtendToIncludePoints(surface, crossings, paramType, guessPoint);
        }

        /// <summary>
        /// The first point, walking from one parameter to the other in growing steps, where the
        /// signed distance changes sign, refined by bisection; null when it never does.
        /// </summary>
        private static IwVector3d? FindCrossing(Func<double, IwVector3d> at, Func<IwVector3d, double> signedDistance,
            double from, double to, double tol)
        {
            var previous = from;
            var previousDistance = signedDistance(at(from));
            if (Math.Abs(previousDistance) <= tol)
                return null;
            var step = Math.Max(Math.Abs(to - from) * 1e-6, 1e-6) * Math.Sign(to - from);
            while (Math.Abs(previous - from) < Math.Abs(to - from))
            {
                var next = from + Math.Abs(previous - from + step) > Math.Abs(to - from) ? to : previous + step;
                next = Math.Abs(next - from) > Math.Abs(to - from) ? to : next;
                var distance = signedDistance(at(next));
                if (Math.Sign(distance) != Math.Sign(previousDistance) || Math.Abs(distance) <= tol)
                {
                    double a = previous, b = next, da = previousDistance;
                    for (int k = 0; k < 100; k++)
                    {
                        var m = 0.5 * (a + b);
                        var dm = signedDistance(at(m));
                        if (Math.Abs(dm) <= tol) { a = b = m; break; }
                        if (Math.Sign(dm) == Math.Sign(da)) { a = m; da = dm; }
                        else b = m;
                    }
                    return at(0.5 * (a + b));
                }
                if (next == to)
                    break;
                previous = next;
                previousDistance = distance;
                step *= 2;
            }
            return null;
        }

        /// <summary>
        /// Points along the curve over the interval: at least the given number of segments, more
        /// for curved splines (one per knot span and degree); spaced evenly in the parameter or,
        /// without useStepParam, evenly in length. The ends are included when asked. With
        /// reparametrize the interval is read as normalized, 0 and 1 being the curve's ends.
        /// </summary>
        private static IEnumerable<IwVector3d> SampleCurve(IwCurve curve, IwExtent1d interval, bool insertEndPoints, bool useStepParam,
            bool reparametrize, int minSegments)
        {
            if (reparametrize)
            {
                var natural = curve.NaturalInterval;
                interval = new IwExtent1d(natural.Evaluate(interval.Min), natural.Evaluate(interval.Max), true);
            }
            int segments = Math.Max(1, minSegments);
            if (!curve.IsLine())
                segments = Math.Max(segments, (curve.NumberNaturalKnots - 1) * Math.Max(1, curve.Degree));

            var parameters = new List<double>(segments + 1);
            if (useStepParam)
            {
                for (int i = 0; i <= segments; i++)
                    parameters.Add(interval.Evaluate((double)i / segments));
            }
            else
            {
                var length = curve.ApproximateLength(interval, 5 * segments);
                parameters.Add(interval.Min);
                for (int i = 1; i < segments; i++)
                {
                    curve.FindEndParameterByLength(interval.Min, length * i / segments, out var param);
                    parameters.Add(param);
                }
                parameters.Add(interval.Max);
            }

            for (int i = 0; i < parameters.Count; i++)
            {
                if (!insertEndPoints && (i == 0 || i == parameters.Count - 1))
                    continue;
                yield return curve.EvaluatePoint(parameters[i]);
            }
        }

        /// <summary>
        /// A spline patch spanning the curve loops, for a cap that is not planar: the spline form
        /// of the plane that best fits the outer loop (its Newell normal through its centroid),
        /// bounded to cover the loops. Null when the loops give no plane.
        /// </summary>
        public static IwSurface? CreateBSplinePatchSurface(this List<List<(IwCurve, IwSurface, IwOrientationType)>> loops, double tol)
        {
            if (loops.Count == 0 || loops[0].Count == 0)
                return null;
            var points = loops[0].SelectMany(c => SampleCurve(c.Item1, c.Item1.NaturalInterval, true, true, false, 4)).ToList();
            if (points.Count < 3)
                return null;

            var centroid = IwVector3d.Zero;
            var normal = IwVector3d.Zero;
            for (int i = 0; i < points.Count; i++)
            {
                centroid = centroid + points[i];
                normal = normal + points[i].CrossProduct(points[(i + 1) % points.Count]);
            }
            centroid = centroid / points.Count;
            if (normal.IsZeroVector(tol))
                return null;
            normal.MakeUnitOrthoVectors(null, out _, out var xAxis, out var yAxis);

            var builder = new IwExtent2dBuilder();
            foreach (var loop in loops)
                foreach (var (curve, _, _) in loop)
                    foreach (var point in SampleCurve(curve, curve.NaturalInterval, true, true, false, 4))
                        builder.AddPoint(new IwVector2d((point - centroid).Dot(xAxis), (point - centroid).Dot(yAxis)));
            var plane = new IwPlane(centroid, xAxis, yAxis, new IwVector2d(1, 1), builder.ToExtent()!.Value);
            return plane.GetSplineRepresentation();
        }
    }
}
