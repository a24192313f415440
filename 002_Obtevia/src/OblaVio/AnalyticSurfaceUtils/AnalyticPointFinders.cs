using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace OblaVio.AnalyticSurfaceUtils
{
    /// <summary>
    /// Closed-form helpers of the analytic surface/surface intersectors: the side of a cone's
    /// vertex, and the intersection of surfaces of revolution about a common axis. Two such
    /// surfaces meet in circles about the axis, one for each point where their meridian profiles
    /// (their sections by a half-plane bounded by the axis, in (radius, height) coordinates)
    /// cross.
    /// </summary>
    public static class AnalyticPointFinders
    {
        private const int ProfileSamples = 256;

        /// <summary>
        /// True when both points lie on the same side of the cone's vertex along its axis (a
        /// cylinder has no vertex, so any two points do). A plane section through two such points
        /// of the cone's generators is an ellipse, otherwise a hyperbola.
        /// </summary>
        public static bool OnOneSideFromVertex(IwCone cone, in IwVector3d point1, in IwVector3d point2)
        {
            var vertex = cone.Vertex();
            if (!vertex.HasValue)
                return true;
            var axis = cone.Position.ZAxis;
            double h1 = (point1 - vertex.Value).Dot(axis);
            double h2 = (point2 - vertex.Value).Dot(axis);
            return h1 * h2 > 0.0;
        }

        /// <summary>
        /// A meridian profile: the section of a surface of revolution in (rho, z) coordinates, rho
        /// the distance from the axis and z the height along it, given as a parametric curve over
        /// [Start, End] and, when possible, as a signed implicit function that is zero on it.
        /// </summary>
        internal abstract class MeridianProfile
        {
            public double Start;
            public double End;
            // Lower is sampled first: the sampled profile should be the bounded, simple one.
            public abstract int SamplingPriority { get; }
            public abstract (double Rho, double Z) At(double t);
            public abstract double Implicit(double rho, double z);
            public virtual bool IsSigned => true;
        }

        internal sealed class SphereProfile : MeridianProfile
        {
            private readonly double _z, _radius;
            public SphereProfile(double z, double radius) { _z = z; _radius = radius; Start = -90.0; End = 90.0; }
            public override int SamplingPriority => 1;
            public override (double Rho, double Z) At(double t)
            {
                double a = IwMath.DegreesToRadians(t);
                return (_radius * Math.Cos(a), _z + _radius * Math.Sin(a));
            }
            public override double Implicit(double rho, double z) => Math.Sqrt(rho * rho + (z - _z) * (z - _z)) - _radius;
        }

        internal sealed class TorusProfile : MeridianProfile
        {
            private readonly double _z, _major, _minor;
            public TorusProfile(double z, double major, double minor) { _z = z; _major = major; _minor = minor; Start = 0.0; End = 360.0; }
            public override int SamplingPriority => 2;
            public override (double Rho, double Z) At(double t)
            {
                double a = IwMath.DegreesToRadians(t);
                return (_major + _minor * Math.Cos(a), _z + _minor * Math.Sin(a));
            }
            public override double Implicit(double rho, double z) =>
                Math.Sqrt((rho - _major) * (rho - _major) + (z - _z) * (z - _z)) - _minor;
        }

        /// <summary>
        /// A cone or cylinder: radius r0 + h tan(semi-angle) at height h along its own axis, whose
        /// origin sits at height z0 of the common axis and which runs with (sign 1) or against it.
        /// </summary>
        internal sealed class ConeProfile : MeridianProfile
        {
            private readonly double _z0, _r0, _tan, _sign;
            public ConeProfile(double z0, double sign, double r0, double semiAngleDegrees, double hMin, double hMax)
            {
                _z0 = z0; _sign = sign; _r0 = r0; _tan = Math.Tan(IwMath.DegreesToRadians(semiAngleDegrees));
                Start = hMin; End = hMax;
            }
            public override int SamplingPriority => 3;
            public override (double Rho, double Z) At(double t) => (_r0 + t * _tan, _z0 + _sign * t);
            public override double Implicit(double rho, double z)
            {
                // Signed distance to the generator line through (r0, z0) with direction (tan, sign).
                double h = _sign * (z - _z0);
                double length = Math.Sqrt(1.0 + _tan * _tan);
                return (rho - (_r0 + h * _tan)) / length;
            }
        }

        internal sealed class PlaneProfile : MeridianProfile
        {
            private readonly double _z;
            public PlaneProfile(double z, double rhoMax) { _z = z; Start = 0.0; End = rhoMax; }
            public override int SamplingPriority => 4;
            public override (double Rho, double Z) At(double t) => (t, _z);
            public override double Implicit(double rho, double z) => z - _z;
        }

        /// <summary>
        /// A surface of revolution: its generator, read in the common axis' coordinates. Its
        /// implicit value is the (unsigned) distance of the point, laid into the generator's
        /// half-plane, to the generator.
        /// </summary>
        internal sealed class GeneratorProfile : MeridianProfile
        {
            private readonly IwCurve _generator;
            private readonly IwVector3d _origin, _axis, _radial;
            public GeneratorProfile(IwCurve generator, IwVector3d origin, IwVector3d axis, IwVector3d radial)
            {
                _generator = generator; _origin = origin; _axis = axis; _radial = radial;
                Start = generator.NaturalInterval.Min; End = generator.NaturalInterval.Max;
            }
            public override int SamplingPriority => 0;
            public override bool IsSigned => false;
            public override (double Rho, double Z) At(double t)
            {
                _generator.EvaluatePoint(t, out IwVector3d point);
                var d = point - _origin;
                double z = d.Dot(_axis);
                return ((d - z * _axis).Length(), z);
            }
            public override double Implicit(double rho, double z)
            {
                var point = _origin + z * _axis + rho * _radial;
                _generator.DropPoint(point, IwMath.DoubleMax, out bool found, out _, out double distance);
                return found ? distance : double.MaxValue;
            }
        }

        /// <summary>
        /// The points (rho, z, tangent?) where two meridian profiles meet: the profile sampled is
        /// the one with the lower priority, the other is tested through its implicit function.
        /// Sign changes are refined by bisection, touching minima of the implicit value by golden
        /// section. Returns null when the profiles coincide (every sample lies on the other).
        /// </summary>
        internal static List<(double Rho, double Z, bool Tangent)> IntersectProfiles(MeridianProfile first, MeridianProfile second, double tol)
        {
            var (sampled, implicitProfile) = first.SamplingPriority <= second.SamplingPriority ? (first, second) : (second, first);
            double F(double t)
            {
                var (rho, z) = sampled.At(t);
                return implicitProfile.Implicit(rho, z);
            }

            var ts = new double[ProfileSamples + 1];
            var fs = new double[ProfileSamples + 1];
            bool allOn = true;
            for (int i = 0; i <= ProfileSamples; i++)
            {
                ts[i] = sampled.Start + (sampled.End - sampled.Start) * i / ProfileSamples;
                fs[i] = F(ts[i]);
                if (Math.Abs(fs[i]) > tol)
                    allOn = false;
            }
            if (allOn)
                return null;

            var roots = new List<(double T, bool Tangent)>();
            for (int i = 0; i <= ProfileSamples; i++)
            {
                if (Math.Abs(fs[i]) <= 1e-14)
                {
                    roots.Add((ts[i], false));
                    continue;
                }
                if (i < ProfileSamples && implicitProfile.IsSigned && Math.Sign(fs[i]) * Math.Sign(fs[i + 1]) < 0)
                {
                    double a = ts[i], b = ts[i + 1], fa = fs[i];
                    for (int k = 0; k < 100 && Math.Abs(b - a) > 1e-15 * (1.0 + Math.Abs(a)); k++)
                    {
                        double m = 0.5 * (a + b);
                        double fm = F(m);
                        if (Math.Sign(fm) == Math.Sign(fa)) { a = m; fa = fm; } else { b = m; }
                    }
                    roots.Add((0.5 * (a + b), false));
                }
                else if (i > 0 && i < ProfileSamples &&
                         Math.Abs(fs[i]) <= Math.Abs(fs[i - 1]) && Math.Abs(fs[i]) <= Math.Abs(fs[i + 1]) &&
                         (!implicitProfile.IsSigned || (Math.Sign(fs[i]) == Math.Sign(fs[i - 1]) && Math.Sign(fs[i]) == Math.Sign(fs[i + 1]))))
                {
                    // A local minimum of |F| that touches zero: the profiles are tangent there (or
                    // cross, for an unsigned implicit value).
                    double a = ts[i - 1], b = ts[i + 1];
                    const double g = 0.6180339887498949;
                    double c = b - g * (b - a), d = a + g * (b - a);
                    for (int k = 0; k < 100; k++)
                    {
                        if (Math.Abs(F(c)) < Math.Abs(F(d))) b = d; else a = c;
                        c = b - g * (b - a);
                        d = a + g * (b - a);
                    }
                    double t = 0.5 * (a + b);
                    if (Math.Abs(F(t)) <= tol)
                        roots.Add((t, implicitProfile.IsSigned));
                }
            }

            var result = new List<(double, double, bool)>();
            foreach (var (t, tangent) in roots)
            {
                var (rho, z) = sampled.At(t);
                bool duplicate = false;
                foreach (var (r, zz, _) in result)
                {
                    if (Math.Abs(r - rho) <= tol && Math.Abs(zz - z) <= tol)
                    {
                        duplicate = true;
                        break;
                    }
                }
                if (!duplicate)
                    result.Add((rho, z, tangent));
            }
            return result;
        }

        /// <summary>
        /// The full circle about the axis (origin, unit direction) at height z with radius rho;
        /// null when the circle shrinks to a point within the tolerance.
        /// </summary>
        internal static IwCircle CircleAboutAxis(in IwVector3d origin, in IwVector3d axis, double rho, double z, double tol)
        {
            if (Math.Abs(rho) <= tol)
                return null;
            axis.MakeUnitOrthoVectors(null, out var zAxis, out var xAxis, out var yAxis);
            var center = origin + z * zAxis;
            return new IwCircle(center, xAxis, yAxis, 0.0, 360.0, Math.Abs(rho), 3);
        }
    }
}
