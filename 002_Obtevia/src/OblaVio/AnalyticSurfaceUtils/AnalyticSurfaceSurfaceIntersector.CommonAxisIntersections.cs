using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using static OblaVio.AnalyticSurfaceUtils.AnalyticPointFinders;

namespace OblaVio.AnalyticSurfaceUtils
{
    public static partial class AnalyticSurfaceSurfaceIntersector
    {
        // Directions closer than this (sine of the angle) count as parallel.
        private const double ParallelTolerance = 1e-10;

        #region Shared geometry

        private static IwVector3d Unit(IwVector3d v)
        {
            double length = v.Length();
            return length > 0.0 ? (1.0 / length) * v : v;
        }

        private static bool IsParallel(in IwVector3d a, in IwVector3d b) =>
            Unit(a).CrossProduct(Unit(b)).Length() <= ParallelTolerance;

        private static double DistanceToLine(in IwVector3d point, in IwVector3d origin, in IwVector3d axis)
        {
            var d = point - origin;
            return (d - d.Dot(axis) * axis).Length();
        }

        /// <summary>
        /// The height range of a cone (or cylinder) along its own axis: its non-angular domain
        /// direction, grown a little so that circles lying on the domain border are still found.
        /// </summary>
        private static (double Min, double Max) ConeHeights(IwCone cone)
        {
            var domain = cone.PeriodicUVDomain;
            var height = cone.SwapUVFlag ? domain.UInterval : domain.VInterval;
            double margin = 0.05 * Math.Abs(height.Max - height.Min) + 1e-6;
            return (height.Min - margin, height.Max + margin);
        }

        private static double ConeRadiusAt(IwCone cone, double height) =>
            cone.BottomRadius + height * Math.Tan(IwMath.DegreesToRadians(cone.SemiAngle));

        private static bool IsCylinder(IwCone cone) => cone is IwCylinder || Math.Abs(cone.SemiAngle) < 1e-12;

        /// <summary>
        /// A line through the point along the unit direction, over [tMin, tMax].
        /// </summary>
        private static IwLine MakeLine(in IwVector3d point, in IwVector3d direction, double tMin, double tMax) =>
            new IwLine(point, Unit(direction), new IwExtent1d(tMin, tMax), 1.0, 3);

        /// <summary>
        /// The parameter range a line through the point along the unit direction needs to cross
        /// the natural domains of the surfaces (their bounding boxes projected on it), padded;
        /// null when no box is known.
        /// </summary>
        private static (double Min, double Max)? LineRangeOver(in IwVector3d point, in IwVector3d direction, params IwSurface[] surfaces)
        {
            double min = double.MaxValue, max = double.MinValue;
            foreach (var surface in surfaces)
            {
                var box = surface.CalculateBoundingBox(surface.NaturalUVDomain);
                if (!box.HasValue)
                    continue;
                var lo = box.Value.Min;
                var hi = box.Value.Max;
                for (int i = 0; i < 8; i++)
                {
                    var corner = new IwVector3d((i & 1) == 0 ? lo.x : hi.x, (i & 2) == 0 ? lo.y : hi.y, (i & 4) == 0 ? lo.z : hi.z);
                    double t = (corner - point).Dot(direction);
                    min = Math.Min(min, t);
                    max = Math.Max(max, t);
                }
            }
            if (min > max)
                return null;
            double pad = 0.01 * (max - min) + 1e-6;
            return (min - pad, max + pad);
        }

        #endregion

        #region Surfaces of revolution about a common axis

        private enum SymmetryKind { Axis, Center, Direction }

        /// <summary>
        /// How the surface is rotationally symmetric: about its axis (cone, torus, surface of
        /// revolution), about any axis through its center (sphere), or about any axis along a
        /// direction (plane, about its normal).
        /// </summary>
        private static (SymmetryKind Kind, IwVector3d Point, IwVector3d Direction)? SymmetryOf(IwSurface surface)
        {
            switch (surface)
            {
                case IwSphere sphere:
                    return (SymmetryKind.Center, sphere.Position.Origin, sphere.Position.ZAxis);
                case IwPlane plane:
                    return (SymmetryKind.Direction, plane.Position.Origin, Unit(plane.Position.ZAxis));
                case IwCone cone:
                    return (SymmetryKind.Axis, cone.Position.Origin, Unit(cone.Position.ZAxis));
                case IwTorus torus:
                    return (SymmetryKind.Axis, torus.Position.Origin, Unit(torus.Position.ZAxis));
                case IwSurfOfRevolution revolution:
                    return (SymmetryKind.Axis, revolution.Position.Origin, Unit(revolution.Position.ZAxis));
                default:
                    return null;
            }
        }

        /// <summary>
        /// An axis about which both surfaces are symmetric, if there is one.
        /// </summary>
        private static bool TryFindCommonAxis(IwSurface surface1, IwSurface surface2, double tol, out IwVector3d origin, out IwVector3d axis)
        {
            origin = IwVector3d.Zero;
            axis = IwVector3d.UnitZ;
            var s1 = SymmetryOf(surface1);
            var s2 = SymmetryOf(surface2);
            if (!s1.HasValue || !s2.HasValue)
                return false;
            var (k1, p1, d1) = s1.Value;
            var (k2, p2, d2) = s2.Value;
            if (k1 > k2)
            {
                (k1, p1, d1, k2, p2, d2) = (k2, p2, d2, k1, p1, d1);
            }

            switch ((k1, k2))
            {
                case (SymmetryKind.Axis, SymmetryKind.Axis):
                    if (!IsParallel(d1, d2) || DistanceToLine(p2, p1, d1) > tol)
                        return false;
                    (origin, axis) = (p1, d1);
                    return true;
                case (SymmetryKind.Axis, SymmetryKind.Center):
                    if (DistanceToLine(p2, p1, d1) > tol)
                        return false;
                    (origin, axis) = (p1, d1);
                    return true;
                case (SymmetryKind.Axis, SymmetryKind.Direction):
                    if (!IsParallel(d1, d2))
                        return false;
                    (origin, axis) = (p1, d1);
                    return true;
                case (SymmetryKind.Center, SymmetryKind.Center):
                    var between = p2 - p1;
                    (origin, axis) = (p1, between.Length() > tol ? Unit(between) : d1);
                    return true;
                case (SymmetryKind.Center, SymmetryKind.Direction):
                    (origin, axis) = (p1, d2);
                    return true;
                default:
                    return false;
            }
        }

        private static MeridianProfile ProfileOf(IwSurface surface, in IwVector3d origin, in IwVector3d axis)
        {
            switch (surface)
            {
                case IwSphere sphere:
                    return new SphereProfile((sphere.Position.Origin - origin).Dot(axis), sphere.Radius);
                case IwPlane plane:
                    return new PlaneProfile((plane.Position.Origin - origin).Dot(axis), 0.0);
                case IwTorus torus:
                    return new TorusProfile((torus.Position.Origin - origin).Dot(axis), torus.MajorRadius, torus.MinorRadius);
                case IwCone cone:
                    var (hMin, hMax) = ConeHeights(cone);
                    double sign = Unit(cone.Position.ZAxis).Dot(axis) >= 0.0 ? 1.0 : -1.0;
                    return new ConeProfile((cone.Position.Origin - origin).Dot(axis), sign, cone.BottomRadius, cone.SemiAngle, hMin, hMax);
                case IwSurfOfRevolution revolution:
                    var generator = revolution.GetGenCurve();
                    generator.EvaluatePoint(generator.NaturalInterval.Evaluate(0.5), out IwVector3d mid);
                    var radial = mid - origin;
                    radial = radial - radial.Dot(axis) * axis;
                    if (radial.Length() < 1e-12)
                        radial = revolution.Position.XAxis;
                    return new GeneratorProfile(generator, origin, axis, Unit(radial));
                default:
                    return null;
            }
        }

        /// <summary>
        /// Two surfaces symmetric about a common axis meet in circles about it. Null when there is
        /// no common axis or the surfaces coincide (needNumericCalculations then stays set).
        /// </summary>
        private static List<(IwCurve, IwTsectCurveType)> IntersectAboutCommonAxis(IwSurface surface1, IwSurface surface2,
            double distTol, ref bool needNumericCalculations)
        {
            if (!TryFindCommonAxis(surface1, surface2, distTol, out var origin, out var axis))
                return null;
            var profile1 = ProfileOf(surface1, origin, axis);
            var profile2 = ProfileOf(surface2, origin, axis);
            if (profile1 is null || profile2 is null || (profile1 is PlaneProfile && profile2 is PlaneProfile))
                return null;

            var points = IntersectProfiles(profile1, profile2, distTol);
            if (points is null)
                return null;

            var result = new List<(IwCurve, IwTsectCurveType)>();
            foreach (var (rho, z, tangent) in points)
            {
                var circle = CircleAboutAxis(origin, axis, rho, z, distTol);
                if (circle is not null)
                    result.Add((circle, tangent ? IwTsectCurveType.Tangent : IwTsectCurveType.Crossing));
            }
            needNumericCalculations = false;
            return result;
        }

        #endregion

        /// <summary>
        /// Parameters on the hyperbola where it crosses the line (within the line's interval):
        /// the line is written in the hyperbola's frame, where the branch is x²/a² - y²/b² = 1 with
        /// x > 0, and the quadratic in the line parameter is solved (a line crossing the plane of
        /// the hyperbola meets it in at most its crossing point).
        /// </summary>
        private static void CalculateHyperbolaSplitByLineParams(IwHyperbola hyperbola, IwLine line, double tol, List<double> splitPrms)
        {
            var frame = hyperbola.Position;
            var origin = frame.Origin;
            var xAxis = Unit(frame.XAxis);
            var yAxis = Unit(frame.YAxis);
            var normal = xAxis.CrossProduct(yAxis);
            double a = hyperbola.GetSemiAxis();
            double b = hyperbola.GetSemiImageAxis();

            var interval = line.NaturalInterval;
            line.EvaluatePoint(interval.Min, out IwVector3d start);
            line.EvaluatePoint(interval.Max, out IwVector3d end);
            var p0 = start - origin;
            var dir = end - start;
            double x0 = p0.Dot(xAxis), y0 = p0.Dot(yAxis), z0 = p0.Dot(normal);
            double dx = dir.Dot(xAxis), dy = dir.Dot(yAxis), dz = dir.Dot(normal);

            var candidates = new List<double>(2);
            if (Math.Abs(dz) > 1e-12 * (1.0 + dir.Length()))
            {
                candidates.Add(-z0 / dz);
            }
            else if (Math.Abs(z0) <= tol)
            {
                // (x0 + s dx)²/a² - (y0 + s dy)²/b² = 1
                double qa = dx * dx / (a * a) - dy * dy / (b * b);
                double qb = 2.0 * (x0 * dx / (a * a) - y0 * dy / (b * b));
                double qc = x0 * x0 / (a * a) - y0 * y0 / (b * b) - 1.0;
                if (Math.Abs(qa) < 1e-14)
                {
                    if (Math.Abs(qb) > 1e-14)
                        candidates.Add(-qc / qb);
                }
                else
                {
                    double disc = qb * qb - 4.0 * qa * qc;
                    if (disc >= -1e-14)
                    {
                        double root = Math.Sqrt(Math.Max(disc, 0.0));
                        candidates.Add((-qb - root) / (2.0 * qa));
                        candidates.Add((-qb + root) / (2.0 * qa));
                    }
                }
            }

            foreach (var s in candidates)
            {
                if (s < -1e-10 || s > 1.0 + 1e-10)
                    continue;
                var point = start + s * dir;
                var local = point - origin;
                if (local.Dot(xAxis) <= 0.0)
                    continue;
                double? param = hyperbola.GetParam(point, tol);
                if (param.HasValue)
                    splitPrms.Add(param.Value);
            }
        }

        private partial class AnalyticPlanePlaneIntersector
        {
            /// <summary>
            /// Two planes that are not parallel meet in a line (long enough to cross both natural
            /// domains); parallel or coincident planes give no curve.
            /// </summary>
            public List<(IwCurve, IwTsectCurveType)> Run(double distTol, ref bool needNumericCalculations)
            {
                var n1 = Unit(_plane1.Position.ZAxis);
                var n2 = Unit(_plane2.Position.ZAxis);
                var direction = n1.CrossProduct(n2);
                double length = direction.Length();
                needNumericCalculations = false;
                if (length <= ParallelTolerance)
                    return new List<(IwCurve, IwTsectCurveType)>();

                double h1 = n1.Dot(_plane1.Position.Origin);
                double h2 = n2.Dot(_plane2.Position.Origin);
                double c = n1.Dot(n2);
                double det = 1.0 - c * c;
                var point = ((h1 - h2 * c) / det) * n1 + ((h2 - h1 * c) / det) * n2;
                direction = (1.0 / length) * direction;

                var range = LineRangeOver(point, direction, _plane1, _plane2);
                IwCurve line = range.HasValue
                    ? MakeLine(point, direction, range.Value.Min, range.Value.Max)
                    : new IwLine(point, direction, 3);
                return new List<(IwCurve, IwTsectCurveType)> { (line, IwTsectCurveType.Crossing) };
            }
        }

        private partial class AnalyticPlaneSphereIntersector
        {
            /// <summary>
            /// A circle about the plane normal through the sphere center (none when the plane
            /// misses or only touches the sphere).
            /// </summary>
            public List<(IwCurve, IwTsectCurveType)> Run(double distTol, ref bool needNumericCalculations) =>
                IntersectAboutCommonAxis(_plane, _sphere, distTol, ref needNumericCalculations);
        }

        private partial class AnalyticSphereSphereIntersector
        {
            /// <summary>
            /// A circle about the line through the two centers (none for spheres apart, inside
            /// each other or touching; coincident spheres are left to the numeric solver).
            /// </summary>
            public List<(IwCurve, IwTsectCurveType)> Run(double distTol, ref bool needNumericCalculations) =>
                IntersectAboutCommonAxis(_sphere1, _sphere2, distTol, ref needNumericCalculations);
        }

        private partial class AnalyticConeSphereIntersector
        {
            /// <summary>
            /// Circles when the sphere center is on the cone axis; otherwise the numeric solver.
            /// </summary>
            public List<(IwCurve, IwTsectCurveType)> Run(double distTol, ref bool needNumericCalculations) =>
                IntersectAboutCommonAxis(_cone, _sphere, distTol, ref needNumericCalculations);
        }

        private partial class AnalyticConeTorusIntersector
        {
            /// <summary>
            /// Circles when cone and torus share their axis; otherwise the numeric solver.
            /// </summary>
            public List<(IwCurve, IwTsectCurveType)> Run(double distTol, ref bool needNumericCalculations) =>
                IntersectAboutCommonAxis(_cone, _torus, distTol, ref needNumericCalculations);
        }

        private partial class AnalyticSphereTorusIntersector
        {
            /// <summary>
            /// Circles when the sphere center is on the torus axis; otherwise the numeric solver.
            /// </summary>
            public List<(IwCurve, IwTsectCurveType)> Run(double distTol, ref bool needNumericCalculations) =>
                IntersectAboutCommonAxis(_sphere, _torus, distTol, ref needNumericCalculations);
        }

        private partial class AnalyticTorusTorusIntersector
        {
            /// <summary>
            /// Circles when the tori share their axis; otherwise the numeric solver.
            /// </summary>
            public List<(IwCurve, IwTsectCurveType)> Run(double distTol, ref bool needNumericCalculations) =>
                IntersectAboutCommonAxis(_torus1, _torus2, distTol, ref needNumericCalculations);
        }

        private partial class AnalyticSurfOfRevolutionIntersector
        {
            /// <summary>
            /// Circles when the other surface is symmetric about the same axis (found where the
            /// generator meets it); otherwise the numeric solver.
            /// </summary>
            public List<(IwCurve, IwTsectCurveType)> Run(double distTol, ref bool needNumericCalculations) =>
                IntersectAboutCommonAxis(_revolution, _other, distTol, ref needNumericCalculations);
        }

        private partial class AnalyticPlaneSurfOfRevolutionIntersector
        {
            /// <summary>
            /// Circles when the plane is perpendicular to the axis of revolution; otherwise the
            /// numeric solver.
            /// </summary>
            public List<(IwCurve, IwTsectCurveType)> Run(double distTol, ref bool needNumericCalculations) =>
                IntersectAboutCommonAxis(_plane, _surfOfRev, distTol, ref needNumericCalculations);
        }

        private partial class AnalyticPlaneTorusIntersector
        {
            /// <summary>
            /// Circles about the axis when the plane is perpendicular to it; the two tube circles
            /// when the plane contains the axis; otherwise the numeric solver.
            /// </summary>
            public List<(IwCurve, IwTsectCurveType)> Run(double distTol, ref bool needNumericCalculations)
            {
                var common = IntersectAboutCommonAxis(_plane, _torus, distTol, ref needNumericCalculations);
                if (common is not null)
                    return common;

                var normal = Unit(_plane.Position.ZAxis);
                var axis = Unit(_torus.Position.ZAxis);
                var center = _torus.Position.Origin;
                if (Math.Abs(normal.Dot(axis)) > ParallelTolerance || Math.Abs((center - _plane.Position.Origin).Dot(normal)) > distTol)
                    return null;

                var radial = Unit(normal.CrossProduct(axis));
                var result = new List<(IwCurve, IwTsectCurveType)>();
                foreach (double side in new[] { 1.0, -1.0 })
                {
                    var tubeCenter = center + (side * _torus.MajorRadius) * radial;
                    result.Add((new IwCircle(tubeCenter, radial, axis, 0.0, 360.0, _torus.MinorRadius, 3), IwTsectCurveType.Crossing));
                }
                needNumericCalculations = false;
                return result;
            }
        }

        private partial class AnalyticPlaneConeIntersector
        {
            /// <summary>
            /// Plane sections of a cylinder or cone: circles (plane perpendicular to the axis),
            /// lines (cylinder plane parallel to the axis, or cone plane through the vertex),
            /// ellipses and hyperbola branches; a parabolic section is left to the numeric solver.
            /// </summary>
            public List<(IwCurve, IwTsectCurveType)> Run(double distTol, ref bool needNumericCalculations)
            {
                var common = IntersectAboutCommonAxis(_plane, _cone, distTol, ref needNumericCalculations);
                if (common is not null)
                    return common;

                var normal = Unit(_plane.Position.ZAxis);
                var planePoint = _plane.Position.Origin;
                var origin = _cone.Position.Origin;
                var axis = Unit(_cone.Position.ZAxis);
                var (hMin, hMax) = ConeHeights(_cone);
                double tol = Math.Max(distTol, _tol);
                var result = new List<(IwCurve, IwTsectCurveType)>();

                if (IsCylinder(_cone))
                {
                    double radius = _cone.BottomRadius;
                    double cosine = axis.Dot(normal);
                    if (Math.Abs(cosine) <= ParallelTolerance)
                    {
                        // Plane parallel to the axis: up to two lines along the axis.
                        double offset = (origin - planePoint).Dot(normal);
                        var onPlane = origin - offset * normal;
                        var lateral = Unit(normal.CrossProduct(axis));
                        needNumericCalculations = false;
                        if (Math.Abs(offset) > radius + tol)
                            return result;
                        if (Math.Abs(Math.Abs(offset) - radius) <= tol)
                        {
                            result.Add((MakeLine(onPlane, axis, hMin, hMax), IwTsectCurveType.Tangent));
                            return result;
                        }
                        double half = Math.Sqrt(radius * radius - offset * offset);
                        result.Add((MakeLine(onPlane + half * lateral, axis, hMin, hMax), IwTsectCurveType.Crossing));
                        result.Add((MakeLine(onPlane - half * lateral, axis, hMin, hMax), IwTsectCurveType.Crossing));
                        return result;
                    }

                    // Oblique plane: an ellipse around the point where the axis pierces the plane,
                    // with the cylinder radius across and radius / |cos| along the tilt.
                    double t = (planePoint - origin).Dot(normal) / cosine;
                    var center = origin + t * axis;
                    var major = Unit(axis - cosine * normal);
                    var minor = normal.CrossProduct(major);
                    result.Add((new IwEllipse(center, major, minor, 0.0, 360.0, radius / Math.Abs(cosine), radius, 3), IwTsectCurveType.Crossing));
                    needNumericCalculations = false;
                    return result;
                }

                var vertexValue = _cone.Vertex();
                if (!vertexValue.HasValue)
                    return null;
                var vertex = vertexValue.Value;
                double semiAngle = IwMath.DegreesToRadians(Math.Abs(_cone.SemiAngle));
                // The direction from the vertex into the real nappe, where the radius grows.
                var nappe = _cone.SemiAngle > 0.0 ? axis : -axis;
                double vertexHeight = (vertex - origin).Dot(axis);
                double farthest = Math.Max(Math.Abs(hMax - vertexHeight), Math.Abs(hMin - vertexHeight));

                if (Math.Abs((vertex - planePoint).Dot(normal)) <= tol)
                {
                    // Plane through the vertex: the generators lying in it.
                    var inPlane = nappe - nappe.Dot(normal) * normal;
                    double cosBeta = inPlane.Length();
                    needNumericCalculations = false;
                    if (cosBeta < ParallelTolerance)
                        return result;
                    var u = (1.0 / cosBeta) * inPlane;
                    var w = normal.CrossProduct(u);
                    double cosPsi = Math.Cos(semiAngle) / cosBeta;
                    if (cosPsi > 1.0 + 1e-12)
                        return result;
                    double length = farthest / Math.Cos(semiAngle) * 1.01 + tol;
                    if (cosPsi >= 1.0 - 1e-12)
                    {
                        result.Add((MakeLine(vertex, u, 0.0, length), IwTsectCurveType.Tangent));
                        return result;
                    }
                    double sinPsi = Math.Sqrt(1.0 - cosPsi * cosPsi);
                    result.Add((MakeLine(vertex, cosPsi * u + sinPsi * w, 0.0, length), IwTsectCurveType.Crossing));
                    result.Add((MakeLine(vertex, cosPsi * u - sinPsi * w, 0.0, length), IwTsectCurveType.Crossing));
                    return result;
                }

                // The two generators in the plane through the axis and the plane normal meet the
                // plane at the ends of the section's major axis.
                var across = normal - normal.Dot(axis) * axis;
                if (across.Length() < ParallelTolerance)
                    return null;
                across = Unit(across);
                var g1 = Math.Cos(semiAngle) * nappe + Math.Sin(semiAngle) * across;
                var g2 = Math.Cos(semiAngle) * nappe - Math.Sin(semiAngle) * across;
                double d1 = g1.Dot(normal), d2 = g2.Dot(normal);
                // A generator parallel to the plane: a parabola.
                if (Math.Abs(d1) < 1e-12 || Math.Abs(d2) < 1e-12)
                    return null;
                double t1 = (planePoint - vertex).Dot(normal) / d1;
                double t2 = (planePoint - vertex).Dot(normal) / d2;
                var q1 = vertex + t1 * g1;
                var q2 = vertex + t2 * g2;
                double b = Math.Sqrt(Math.Abs(t1 * t2)) * Math.Sin(semiAngle);
                var mid = 0.5 * (q1 + q2);
                double a = 0.5 * q1.DistanceBetween(q2);
                needNumericCalculations = false;
                if (t1 > 0.0 && t2 > 0.0)
                {
                    var xAxis = Unit(q2 - q1);
                    result.Add((new IwEllipse(mid, xAxis, normal.CrossProduct(xAxis), 0.0, 360.0, a, b, 3), IwTsectCurveType.Crossing));
                }
                else if (t1 * t2 < 0.0)
                {
                    var real = t1 > 0.0 ? q1 : q2;
                    var xAxis = Unit(real - mid);
                    double reach = Math.Max(farthest / Math.Cos(semiAngle) + vertex.DistanceBetween(mid), a);
                    double limit = Asinh(2.0 * reach / b);
                    result.Add((new IwHyperbola(mid, xAxis, normal.CrossProduct(xAxis), -limit, limit, a, b, 3), IwTsectCurveType.Crossing));
                }
                // Both ends on the phantom nappe: the plane misses the cone.
                return result;
            }
        }

        private static double Asinh(double x) => Math.Log(x + Math.Sqrt(x * x + 1.0));

        private partial class AnalyticConeConeIntersector
        {
            /// <summary>
            /// Coaxial cones meet in circles; cylinders with parallel axes in lines; two cones
            /// whose axes cross and which touch one sphere centered on the crossing (such as two
            /// cylinders of equal radius) in two plane conics through their points of tangency.
            /// Anything else is left to the numeric solver.
            /// </summary>
            public List<(IwCurve, IwTsectCurveType)> Run(double distTol, ref bool needNumericCalculations)
            {
                var common = IntersectAboutCommonAxis(_cone1, _cone2, distTol, ref needNumericCalculations);
                if (common is not null)
                    return common;

                var o1 = _cone1.Position.Origin;
                var o2 = _cone2.Position.Origin;
                var a1 = Unit(_cone1.Position.ZAxis);
                var a2 = Unit(_cone2.Position.ZAxis);
                var result = new List<(IwCurve, IwTsectCurveType)>();

                if (IsParallel(a1, a2))
                {
                    if (!IsCylinder(_cone1) || !IsCylinder(_cone2))
                        return null;
                    return ParallelCylinders(o1, a1, o2, a2, distTol, ref needNumericCalculations);
                }

                // The axes must cross.
                var normal = Unit(a1.CrossProduct(a2));
                if (Math.Abs((o2 - o1).Dot(normal)) > distTol)
                    return null;
                var crossing = ClosestPointOfAxes(o1, a1, o2, a2);
                // Both cones at the same distance from the crossing: one sphere touches both.
                double distance1 = Math.Abs(SignedDistanceFromAxisPoint(_cone1, crossing));
                double distance2 = Math.Abs(SignedDistanceFromAxisPoint(_cone2, crossing));
                if (Math.Abs(distance1 - distance2) > distTol)
                    return null;

                var lines1 = GeneratorsInPlane(_cone1, normal);
                var lines2 = GeneratorsInPlane(_cone2, normal);
                if (lines1 is null || lines2 is null)
                    return null;
                var (endPoints, found) = IntersectLines(lines1, lines2, distTol);
                for (int i = 0; i < 2; i++)
                    for (int j = 0; j < 2; j++)
                        if (!found[i, j])
                            return null;

                var singularPts = FindSingularPoints(crossing, normal, distTol);
                var curves = new List<IwCurve>();
                foreach (var (start, end) in new[] { (endPoints[0, 0], endPoints[1, 1]), (endPoints[0, 1], endPoints[1, 0]) })
                {
                    var slicePlaneNormal = Unit((end - start).CrossProduct(normal));
                    CreateIntersectionCurves(slicePlaneNormal, singularPts, start, end, distTol, curves);
                }
                foreach (var curve in curves)
                    result.Add((curve, IwTsectCurveType.Crossing));
                needNumericCalculations = false;
                return result;
            }

            private List<(IwCurve, IwTsectCurveType)> ParallelCylinders(IwVector3d o1, IwVector3d a1, IwVector3d o2, IwVector3d a2,
                double distTol, ref bool needNumericCalculations)
            {
                double r1 = _cone1.BottomRadius, r2 = _cone2.BottomRadius;
                var offset = o2 - o1;
                var across = offset - offset.Dot(a1) * a1;
                double distance = across.Length();
                var result = new List<(IwCurve, IwTsectCurveType)>();
                needNumericCalculations = false;
                if (distance <= distTol)
                    return null; // coaxial: handled as circles above, coincident when equal
                if (distance > r1 + r2 + distTol || distance < Math.Abs(r1 - r2) - distTol)
                    return result;

                // Heights of both cylinders read along the first axis.
                var (h1Min, h1Max) = ConeHeights(_cone1);
                var (h2Min, h2Max) = ConeHeights(_cone2);
                double shift = offset.Dot(a1);
                double sign = a2.Dot(a1) >= 0.0 ? 1.0 : -1.0;
                double hMin = Math.Min(h1Min, Math.Min(shift + sign * h2Min, shift + sign * h2Max));
                double hMax = Math.Max(h1Max, Math.Max(shift + sign * h2Min, shift + sign * h2Max));

                var e = (1.0 / distance) * across;
                var f = a1.CrossProduct(e);
                double along = (distance * distance + r1 * r1 - r2 * r2) / (2.0 * distance);
                double height = Math.Sqrt(Math.Max(r1 * r1 - along * along, 0.0));
                if (height <= distTol)
                {
                    result.Add((MakeLine(o1 + along * e, a1, hMin, hMax), IwTsectCurveType.Tangent));
                    return result;
                }
                result.Add((MakeLine(o1 + along * e + height * f, a1, hMin, hMax), IwTsectCurveType.Crossing));
                result.Add((MakeLine(o1 + along * e - height * f, a1, hMin, hMax), IwTsectCurveType.Crossing));
                return result;
            }

            private static IwVector3d ClosestPointOfAxes(in IwVector3d o1, in IwVector3d a1, in IwVector3d o2, in IwVector3d a2)
            {
                var w = o1 - o2;
                double b = a1.Dot(a2), d = a1.Dot(w), e = a2.Dot(w);
                double denominator = 1.0 - b * b;
                double s = (b * e - d) / denominator;
                return o1 + s * a1;
            }

            // Signed distance from a point of the cone's axis to the cone (its meridian line).
            private static double SignedDistanceFromAxisPoint(IwCone cone, in IwVector3d point)
            {
                double height = (point - cone.Position.Origin).Dot(Unit(cone.Position.ZAxis));
                double radius = ConeRadiusAt(cone, height);
                return radius * Math.Cos(IwMath.DegreesToRadians(cone.SemiAngle));
            }

            /// <summary>
            /// The two generators of the cone in the plane of both axes (normal given), each as two
            /// of its points.
            /// </summary>
            private static IwVector3d[,] GeneratorsInPlane(IwCone cone, in IwVector3d normal)
            {
                var origin = cone.Position.Origin;
                var axis = Unit(cone.Position.ZAxis);
                var across = Unit(normal.CrossProduct(axis));
                var lines = new IwVector3d[2, 2];
                if (IsCylinder(cone))
                {
                    double radius = cone.BottomRadius;
                    for (int k = 0; k < 2; k++)
                    {
                        var start = origin + ((k == 0 ? 1.0 : -1.0) * radius) * across;
                        lines[k, 0] = start;
                        lines[k, 1] = start + axis;
                    }
                    return lines;
                }
                var vertex = cone.Vertex();
                if (!vertex.HasValue)
                    return null;
                double semiAngle = IwMath.DegreesToRadians(Math.Abs(cone.SemiAngle));
                var nappe = cone.SemiAngle > 0.0 ? axis : -axis;
                for (int k = 0; k < 2; k++)
                {
                    lines[k, 0] = vertex.Value;
                    lines[k, 1] = vertex.Value + Math.Cos(semiAngle) * nappe + ((k == 0 ? 1.0 : -1.0) * Math.Sin(semiAngle)) * across;
                }
                return lines;
            }

            /// <summary>
            /// The points where the two conics cross: on the line through the axes' crossing along
            /// the normal of their plane, on both cones, with parallel normals there.
            /// </summary>
            private IwVector3d[] FindSingularPoints(in IwVector3d crossing, in IwVector3d normal, double distTol)
            {
                var axis = Unit(_cone1.Position.ZAxis);
                var origin = _cone1.Position.Origin;
                double height = (crossing - origin).Dot(axis);
                double radius = ConeRadiusAt(_cone1, height);
                double fromAxis = DistanceToLine(crossing, origin, axis);
                double squared = radius * radius - fromAxis * fromAxis;
                var points = new List<IwVector3d>();
                if (squared >= 0.0)
                {
                    double t = Math.Sqrt(squared);
                    foreach (var candidate in new[] { crossing + t * normal, crossing - t * normal })
                    {
                        if (IsCommonPoint(candidate, distTol) && CompareNormals(candidate, distTol))
                            points.Add(candidate);
                    }
                }
                return points.ToArray();
            }

            // Distance of a point to the first cone's axis.
            private double RadiusOnCone1(in IwVector3d point) =>
                DistanceToLine(point, _cone1.Position.Origin, Unit(_cone1.Position.ZAxis));

            /// <summary>
            /// The elliptical section in the slice plane whose major axis runs from start to end:
            /// center between them, semi-axes half their distance and the geometric mean of their
            /// distances to the cone axis; split into arcs at the singular points lying on it.
            /// </summary>
            private void CreateIntersectionEllipticalArcs(in IwVector3d slicePlaneNormal, IwVector3d[] singularPts,
                in IwVector3d startMajorAxis, in IwVector3d endMajorAxis, List<IwCurve> curves)
            {
                var center = 0.5 * (startMajorAxis + endMajorAxis);
                double a = 0.5 * startMajorAxis.DistanceBetween(endMajorAxis);
                double b = Math.Sqrt(RadiusOnCone1(startMajorAxis) * RadiusOnCone1(endMajorAxis));
                if (a <= 0.0 || b <= 0.0)
                    return;
                var xAxis = Unit(endMajorAxis - startMajorAxis);
                var yAxis = slicePlaneNormal.CrossProduct(xAxis);

                var angles = new List<double>();
                foreach (var point in singularPts)
                {
                    var local = point - center;
                    if (Math.Abs(local.Dot(slicePlaneNormal)) > 1e-6 * (1.0 + a))
                        continue;
                    double angle = IwMath.RadiansToDegrees(Math.Atan2(local.Dot(yAxis) / b, local.Dot(xAxis) / a));
                    if (angle < 0.0)
                        angle += 360.0;
                    if (!angles.Exists(x => Math.Abs(x - angle) < 1e-9))
                        angles.Add(angle);
                }
                angles.Sort();
                if (angles.Count < 2)
                {
                    double start = angles.Count == 1 ? angles[0] : 0.0;
                    curves.Add(new IwEllipse(center, xAxis, yAxis, start, start + 360.0, a, b, 3));
                    return;
                }
                for (int i = 0; i < angles.Count; i++)
                {
                    double start = angles[i];
                    double end = i + 1 < angles.Count ? angles[i + 1] : angles[0] + 360.0;
                    curves.Add(new IwEllipse(center, xAxis, yAxis, start, end, a, b, 3));
                }
            }

            /// <summary>
            /// The hyperbola branch in the slice plane whose vertices are start and end (on the two
            /// nappes): the branch through the vertex on the first cone's real nappe, with semi-axes
            /// half their distance and the geometric mean of their distances to the cone axis,
            /// reaching past the cones' domains and split at the singular points lying on it.
            /// </summary>
            private void CreateIntersectionHyperbolicArcs(in IwVector3d slicePlaneNormal, IwVector3d[] singularPts,
                in IwVector3d startMajorAxis, in IwVector3d endMajorAxis, double distTol, List<IwCurve> curves)
            {
                var center = 0.5 * (startMajorAxis + endMajorAxis);
                double a = 0.5 * startMajorAxis.DistanceBetween(endMajorAxis);
                double b = Math.Sqrt(RadiusOnCone1(startMajorAxis) * RadiusOnCone1(endMajorAxis));
                if (a <= 0.0 || b <= 0.0)
                    return;
                var vertex = _cone1.Vertex();
                var axis = Unit(_cone1.Position.ZAxis);
                var nappe = _cone1.SemiAngle > 0.0 ? axis : -axis;
                var real = vertex.HasValue && (startMajorAxis - vertex.Value).Dot(nappe) > 0.0 ? startMajorAxis : endMajorAxis;
                var xAxis = Unit(real - center);
                var yAxis = slicePlaneNormal.CrossProduct(xAxis);

                double reach = a;
                foreach (var cone in new[] { _cone1, _cone2 })
                {
                    var box = cone.CalculateBoundingBox(cone.NaturalUVDomain);
                    if (box.HasValue)
                        reach = Math.Max(reach, Math.Max(box.Value.Min.DistanceBetween(center), box.Value.Max.DistanceBetween(center)));
                }
                double limit = Asinh(2.0 * reach / b);

                var parameters = new List<double> { -limit };
                foreach (var point in singularPts)
                {
                    var local = point - center;
                    double x = local.Dot(xAxis);
                    if (x <= 0.0 || Math.Abs(local.Dot(slicePlaneNormal)) > distTol)
                        continue;
                    double t = Asinh(local.Dot(yAxis) / b);
                    if (Math.Abs(a * Math.Cosh(t) - x) > distTol || t <= -limit || t >= limit)
                        continue;
                    if (!parameters.Exists(p => Math.Abs(p - t) < 1e-12))
                        parameters.Add(t);
                }
                parameters.Add(limit);
                parameters.Sort();
                for (int i = 0; i + 1 < parameters.Count; i++)
                    curves.Add(new IwHyperbola(center, xAxis, yAxis, parameters[i], parameters[i + 1], a, b, 3));
            }
        }
    }
}
