using System;
using System.Collections.Generic;

namespace Teltazo.SolidsSharp.Core {
    /// <summary>
    /// The kernel's scalar helpers and tolerances.
    /// </summary>
    public static class IwMath {
        /// <summary>
        /// Two values closer than this are the same, and a value smaller than this is zero.
        /// </summary>
        public const double ZERO_TOLERANCE = 1.0e-10;
        public const double ZERO_TOLERANCE_SQ = ZERO_TOLERANCE * ZERO_TOLERANCE;

        /// <summary>
        /// Angle tolerance, in degrees, of the surface caches' normal cones.
        /// </summary>
        public const double IW_SURF_CACHE_ANGLE_TOL = 20.0;

        public const double DoubleMax = double.MaxValue;

        public static double Sqrt(double d) => Math.Sqrt(d);

        /// <summary>
        /// The real cube root, negative for a negative argument.
        /// </summary>
        public static double CubedRoot(double d) => Math.Cbrt(d);

        public static double DegreesToRadians(double degrees) => degrees * (Math.PI / 180.0);

        public static double DegToRad(double degrees) => DegreesToRadians(degrees);

        public static double RadiansToDegrees(double radians) => radians * (180.0 / Math.PI);

        /// <summary>
        /// The arc cosine with the argument clamped to [-1, 1], so rounding just past 1 gives 0
        /// rather than NaN.
        /// </summary>
        public static double ArcCosine(double cosine) => Math.Acos(Math.Max(-1.0, Math.Min(1.0, cosine)));

        /// <summary>
        /// The arc sine with the argument clamped to [-1, 1].
        /// </summary>
        public static double ArcSine(double sine) => Math.Asin(Math.Max(-1.0, Math.Min(1.0, sine)));

        public static bool IsZero(double d, double tol = ZERO_TOLERANCE) => Math.Abs(d) <= tol;

        public static bool AreSame(double a, double b, double tol = ZERO_TOLERANCE) => Math.Abs(a - b) <= tol;

        public static bool WithinTolerance(double a, double b, double tol = ZERO_TOLERANCE) => Math.Abs(a - b) <= tol;

        /// <summary>
        /// |a| with the sign of b (Fortran SIGN), as the root finders use it.
        /// </summary>
        public static double Sign(double a, double b) => b >= 0.0 ? Math.Abs(a) : -Math.Abs(a);

        /// <summary>
        /// Snaps values lost in rounding noise: a value within 1e-12 of an integer becomes that
        /// integer, so tiny leftovers such as 1e-17 read as 0.
        /// </summary>
        public static double CleanUpNoise(double d) {
            double rounded = Math.Round(d);
            return Math.Abs(d - rounded) < 1.0e-12 ? rounded : d;
        }

        public static IwOrientationType ReverseOrientation(IwOrientationType orientation) {
            switch (orientation) {
                case IwOrientationType.SameOrientation: return IwOrientationType.OppositeOrientation;
                case IwOrientationType.OppositeOrientation: return IwOrientationType.SameOrientation;
                default: return orientation;
            }
        }

        /// <summary>
        /// The Gaussian weight exp(-x^2 / (2 sigma^2)), 1 at x = 0.
        /// </summary>
        public static double GaussFunction(double x, double sigma) {
            if (sigma == 0.0)
                return x == 0.0 ? 1.0 : 0.0;
            return Math.Exp(-(x * x) / (2.0 * sigma * sigma));
        }

        /// <summary>
        /// Moves a point to the weighted mean of its neighbours; with no weight at all the point
        /// stays where it is.
        /// </summary>
        public static IwVector3d AdjustTangentToSurfaceWithGaussWeights(IwVector3d point, List<IwVector3d> neighbours, List<double> weights) {
            double sum = 0.0;
            var mean = IwVector3d.Zero;
            int count = Math.Min(neighbours.Count, weights.Count);
            for (int i = 0; i < count; i++) {
                mean += weights[i] * neighbours[i];
                sum += weights[i];
            }
            if (sum <= 0.0)
                return point;
            return mean / sum;
        }

        /// <summary>
        /// Incomplete elliptic integral of the first kind F(phi, k) = integral from 0 to phi of
        /// 1 / sqrt(1 - k^2 sin^2 t), phi in degrees, by Carlson's R_F to the given accuracy.
        /// </summary>
        public static double IncompleteEllipticIntegral1(double phiDegrees, double k, double accuracy) {
            return EllipticIntegral(phiDegrees, k, accuracy, false);
        }

        /// <summary>
        /// Incomplete elliptic integral of the second kind E(phi, k) = integral from 0 to phi of
        /// sqrt(1 - k^2 sin^2 t), phi in degrees, by Carlson's R_F and R_D to the given accuracy.
        /// </summary>
        public static double IncompleteEllipticIntegral2(double phiDegrees, double k, double accuracy) {
            return EllipticIntegral(phiDegrees, k, accuracy, true);
        }

        private static double EllipticIntegral(double phiDegrees, double k, double accuracy, bool secondKind) {
            double phi = DegreesToRadians(phiDegrees);
            // The integrand has period pi: F(phi + n pi) = F(phi) + 2 n K.
            double periods = Math.Round(phi / Math.PI);
            double reduced = phi - periods * Math.PI;
            double value = EllipticIntegralReduced(reduced, k, accuracy, secondKind);
            if (periods != 0.0)
                value += 2.0 * periods * EllipticIntegralReduced(Math.PI / 2.0, k, accuracy, secondKind);
            return value;
        }

        private static double EllipticIntegralReduced(double phi, double k, double accuracy, bool secondKind) {
            double s = Math.Sin(phi), c = Math.Cos(phi);
            double q = 1.0 - k * k * s * s;
            double tol = accuracy > 0.0 ? accuracy : 1.0e-12;
            double rf = CarlsonRF(c * c, q, 1.0, tol);
            if (!secondKind)
                return s * rf;
            return s * rf - k * k * s * s * s * CarlsonRD(c * c, q, 1.0, tol) / 3.0;
        }

        private static double CarlsonRF(double x, double y, double z, double tol) {
            for (int i = 0; i < 100; i++) {
                double mu = (x + y + z) / 3.0;
                double dx = 1.0 - x / mu, dy = 1.0 - y / mu, dz = 1.0 - z / mu;
                if (Math.Max(Math.Abs(dx), Math.Max(Math.Abs(dy), Math.Abs(dz))) < tol) {
                    double e2 = dx * dy - dz * dz, e3 = dx * dy * dz;
                    return (1.0 - e2 / 10.0 + e3 / 14.0 + e2 * e2 / 24.0 - 3.0 * e2 * e3 / 44.0) / Math.Sqrt(mu);
                }
                double sx = Math.Sqrt(x), sy = Math.Sqrt(y), sz = Math.Sqrt(z);
                double lambda = sx * (sy + sz) + sy * sz;
                x = (x + lambda) / 4.0;
                y = (y + lambda) / 4.0;
                z = (z + lambda) / 4.0;
            }
            return 1.0 / Math.Sqrt((x + y + z) / 3.0);
        }

        private static double CarlsonRD(double x, double y, double z, double tol) {
            double sum = 0.0, factor = 1.0;
            for (int i = 0; i < 100; i++) {
                double mu = (x + y + 3.0 * z) / 5.0;
                double dx = 1.0 - x / mu, dy = 1.0 - y / mu, dz = 1.0 - z / mu;
                if (Math.Max(Math.Abs(dx), Math.Max(Math.Abs(dy), Math.Abs(dz))) < tol) {
                    double ea = dx * dy, eb = dz * dz, ec = ea - eb, ed = ea - 6.0 * eb, ee = ed + ec + ec;
                    double series = 1.0 + ed * (-3.0 / 14.0 + 9.0 / 88.0 * ed - 9.0 / 52.0 * dz * ee)
                        + dz * (ee / 6.0 + dz * (-9.0 / 22.0 * ec + dz * 3.0 / 26.0 * ea));
                    return 3.0 * sum + factor * series / (mu * Math.Sqrt(mu));
                }
                double sx = Math.Sqrt(x), sy = Math.Sqrt(y), sz = Math.Sqrt(z);
                double lambda = sx * (sy + sz) + sy * sz;
                sum += factor / (sz * (z + lambda));
                factor /= 4.0;
                x = (x + lambda) / 4.0;
                y = (y + lambda) / 4.0;
                z = (z + lambda) / 4.0;
            }
            double m = (x + y + 3.0 * z) / 5.0;
            return 3.0 * sum + factor / (m * Math.Sqrt(m));
        }
    }
}
