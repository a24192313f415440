using System;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;

namespace OblaVio.Geometry
{
    public readonly partial struct LineOrCircle
    {
        /// <summary>
        /// The directrix of an analytic surface at the v parameter: its iso-curve along the
        /// domain's u (x) interval at that v, as the line or circle it is.
        /// </summary>
        public static LineOrCircle CreateDirectrixAtParam(IwAnalyticSurface surface, in IwExtent2d domain, double v)
        {
            var u = domain.GetXInterval();
            return FromIsoCurve(surface, IsCircular(surface, alongU: true),
                new IwVector2d(u.Min, v), new IwVector2d(u.Evaluate(0.5), v), new IwVector2d(u.Max, v), u.Length);
        }

        /// <summary>
        /// The generator of an analytic surface at the angle: its iso-curve along the domain's v
        /// (y) interval at u = start of the u interval + angle, as the line or circle it is.
        /// </summary>
        public static LineOrCircle CreateGeneratorAtAngle(IwAnalyticSurface surface, in IwExtent2d domain, double angle)
        {
            double u = domain.GetXInterval().Min + angle;
            var v = domain.GetYInterval();
            return FromIsoCurve(surface, IsCircular(surface, alongU: false),
                new IwVector2d(u, v.Min), new IwVector2d(u, v.Evaluate(0.5)), new IwVector2d(u, v.Max), v.Length);
        }

        /// <summary>
        /// Whether the iso-curves running along u (or along v) of the surface are circles: the
        /// angular direction of cones, both directions of spheres and tori; planes have lines
        /// only. Swapped surfaces exchange their directions.
        /// </summary>
        private static bool IsCircular(IwAnalyticSurface surface, bool alongU)
        {
            bool canonicalU = surface.SwapUVFlag ? !alongU : alongU;
            return surface switch
            {
                IwPlane => false,
                IwCone => canonicalU,
                IwSphere => true,
                IwTorus => true,
                _ => throw new ArgumentException($"{surface.GetType().Name} has iso-curves that are neither lines nor circles", nameof(surface)),
            };
        }

        // A line from the first to the last point, or the circle through the three points with
        // the parameter span (in degrees) as its angular interval.
        private static LineOrCircle FromIsoCurve(IwAnalyticSurface surface, bool circular,
            IwVector2d startUV, IwVector2d midUV, IwVector2d endUV, double span)
        {
            var start = surface.EvaluatePoint(startUV);
            var mid = surface.EvaluatePoint(midUV);
            var end = surface.EvaluatePoint(endUV);
            if (!circular)
            {
                var vector = end - start;
                double length = vector.Length();
                if (length < 1e-14)
                    vector = IwVector3d.UnitX;
                return new LineOrCircle(start, vector, new IwExtent1d(0.0, length));
            }

            // Circumcenter of start, mid and end.
            var a = start - mid;
            var b = end - mid;
            var normal = a.CrossProduct(b);
            double n2 = normal.Dot(normal);
            if (n2 < 1e-24)
            {
                // A circle collapsed to a point (a sphere pole): radius 0 at the point.
                return new LineOrCircle(new IwAxis2Placement(start, IwVector3d.UnitX, IwVector3d.UnitY), 0.0, new IwExtent1d(0.0, Math.Abs(span)));
            }
            var center = mid + (1.0 / (2.0 * n2)) * (a.Dot(a) * b - b.Dot(b) * a).CrossProduct(normal);
            double radius = center.DistanceBetween(start);
            var xAxis = start - center;
            xAxis.Unitize();
            normal.Unitize();
            // start, mid, end run counterclockwise about -normal, so the circle turns from start
            // through mid with that axis.
            var yAxis = (-normal).CrossProduct(xAxis);
            return new LineOrCircle(new IwAxis2Placement(center, xAxis, yAxis), radius, new IwExtent1d(0.0, Math.Abs(span)));
        }
    }
}
