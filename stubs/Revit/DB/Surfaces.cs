// Stand-in for the Revit API (Autodesk.Revit.DB): surfaces that hold their definition and evaluate points,
// derivatives and the parameters of a point. Only the members that the add-in and the geometry translation
// call, plus the factories that make such surfaces.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A parametric surface S(u, v). Its normal is the unit vector along dS/du x dS/dv. Surfaces whose u is an
    /// angle are periodic in u with period 2 pi.
    /// </summary>
    public abstract class Surface
    {
        internal abstract XYZ PointAt(double u, double v);

        internal abstract (XYZ du, XYZ dv) DerivativesAt(double u, double v);

        internal XYZ NormalAt(double u, double v)
        {
            var (du, dv) = DerivativesAt(u, v);
            return du.Cross(dv).Normalize();
        }

        /// <summary>The parameters of the surface point nearest to p (u in (-pi, pi] on periodic surfaces).</summary>
        internal abstract UV Project(XYZ p);

        internal virtual bool IsPeriodicU => false;

        /// <summary>The period of v where v is periodic too (a profile closed on itself turned about an axis), else 0.</summary>
        internal virtual double PeriodV => 0;

        internal abstract Surface Transformed(Transform transform);

        /// <summary>Newton steps on |S(u, v) - p|^2 from the best point of a grid over the given box.</summary>
        private protected UV ProjectByNewton(XYZ p, double u0, double u1, double v0, double v1)
        {
            const int n = 16;
            double bu = u0, bv = v0, best = double.MaxValue;
            for (int i = 0; i <= n; i++)
            {
                for (int j = 0; j <= n; j++)
                {
                    double u = u0 + (u1 - u0) * i / n, v = v0 + (v1 - v0) * j / n;
                    double d = PointAt(u, v).DistanceTo(p);
                    if (d < best)
                    {
                        best = d;
                        bu = u;
                        bv = v;
                    }
                }
            }
            for (int iter = 0; iter < 50; iter++)
            {
                XYZ r = PointAt(bu, bv) - p;
                var (su, sv) = DerivativesAt(bu, bv);
                // Gauss-Newton: solve [su.su su.sv; su.sv sv.sv] [du dv] = -[r.su r.sv].
                double a = su.DotProduct(su), b = su.DotProduct(sv), c = sv.DotProduct(sv);
                double e = -r.DotProduct(su), f = -r.DotProduct(sv);
                double det = a * c - b * b;
                if (Math.Abs(det) < 1e-30)
                {
                    break;
                }
                double du = (e * c - b * f) / det, dv = (a * f - b * e) / det;
                bu = Math.Min(u1, Math.Max(u0, bu + du));
                bv = Math.Min(v1, Math.Max(v0, bv + dv));
                if (Math.Abs(du) + Math.Abs(dv) < 1e-14 * (1 + Math.Abs(bu) + Math.Abs(bv)))
                {
                    break;
                }
            }
            return new UV(bu, bv);
        }
    }

    /// <summary>A plane: Origin + u XVec + v YVec, with normal XVec x YVec.</summary>
    public class Plane : Surface
    {
        private readonly XYZ m_origin, m_x, m_y;

        private Plane(XYZ origin, XYZ x, XYZ y)
        {
            m_origin = origin;
            m_x = x;
            m_y = y;
        }

        public static Plane CreateByNormalAndOrigin(XYZ normal, XYZ origin)
        {
            if (normal.Length < 1e-12)
            {
                throw new ArgumentException("The normal of a plane must not be zero.");
            }
            XYZ x = normal.AnyPerpendicular();
            return new Plane(origin, x, normal.Normalize().Cross(x));
        }

        internal XYZ Origin => m_origin;
        internal XYZ XVec => m_x;
        internal XYZ YVec => m_y;

        internal override XYZ PointAt(double u, double v) => m_origin + m_x * u + m_y * v;

        internal override (XYZ du, XYZ dv) DerivativesAt(double u, double v) => (m_x, m_y);

        internal override UV Project(XYZ p)
        {
            XYZ d = p - m_origin;
            return new UV(d.DotProduct(m_x), d.DotProduct(m_y));
        }

        internal override Surface Transformed(Transform transform)
        {
            double s = transform.ConformalScale;
            return new Plane(transform.OfPoint(m_origin), transform.OfVector(m_x) / s, transform.OfVector(m_y) / s);
        }
    }

    /// <summary>A cylinder: Origin + Radius (cos u XDir + sin u YDir) + v Axis.</summary>
    public class CylindricalSurface : Surface
    {
        private CylindricalSurface(XYZ origin, XYZ x, XYZ y, XYZ axis, double radius)
        {
            Origin = origin;
            XDir = x;
            YDir = y;
            Axis = axis;
            Radius = radius;
        }

        public static CylindricalSurface Create(Frame frameOfReference, double radius)
        {
            if (radius <= 0)
            {
                throw new ArgumentException("The radius of a cylinder must be positive.");
            }
            return new CylindricalSurface(frameOfReference.Origin, frameOfReference.BasisX.Normalize(),
                frameOfReference.BasisY.Normalize(), frameOfReference.BasisZ.Normalize(), radius);
        }

        public XYZ Origin { get; }
        public XYZ XDir { get; }
        public XYZ YDir { get; }
        public XYZ Axis { get; }
        public double Radius { get; }

        internal override bool IsPeriodicU => true;

        internal override XYZ PointAt(double u, double v) => Origin + (XDir * Math.Cos(u) + YDir * Math.Sin(u)) * Radius + Axis * v;

        internal override (XYZ du, XYZ dv) DerivativesAt(double u, double v) => ((YDir * Math.Cos(u) - XDir * Math.Sin(u)) * Radius, Axis);

        internal override UV Project(XYZ p)
        {
            XYZ d = p - Origin;
            return new UV(Math.Atan2(d.DotProduct(YDir), d.DotProduct(XDir)), d.DotProduct(Axis));
        }

        internal override Surface Transformed(Transform transform)
        {
            double s = transform.ConformalScale;
            return new CylindricalSurface(transform.OfPoint(Origin), transform.OfVector(XDir) / s, transform.OfVector(YDir) / s,
                transform.OfVector(Axis) / s, Radius * s);
        }
    }

    /// <summary>A cone with its apex at Origin: Origin + v (tan(HalfAngle) (cos u XDir + sin u YDir) + Axis).</summary>
    public class ConicalSurface : Surface
    {
        private ConicalSurface(XYZ origin, XYZ x, XYZ y, XYZ axis, double halfAngle)
        {
            Origin = origin;
            XDir = x;
            YDir = y;
            Axis = axis;
            HalfAngle = halfAngle;
        }

        public static ConicalSurface Create(Frame frameOfReference, double halfAngle)
        {
            if (halfAngle <= 0 || halfAngle >= Math.PI / 2)
            {
                throw new ArgumentException("The half angle of a cone must lie strictly between 0 and pi/2.");
            }
            return new ConicalSurface(frameOfReference.Origin, frameOfReference.BasisX.Normalize(),
                frameOfReference.BasisY.Normalize(), frameOfReference.BasisZ.Normalize(), halfAngle);
        }

        public XYZ Origin { get; }
        public XYZ XDir { get; }
        public XYZ YDir { get; }
        public XYZ Axis { get; }
        public double HalfAngle { get; }

        internal override bool IsPeriodicU => true;

        private XYZ Radial(double u) => XDir * Math.Cos(u) + YDir * Math.Sin(u);

        internal override XYZ PointAt(double u, double v) => Origin + (Radial(u) * Math.Tan(HalfAngle) + Axis) * v;

        internal override (XYZ du, XYZ dv) DerivativesAt(double u, double v) =>
            ((YDir * Math.Cos(u) - XDir * Math.Sin(u)) * (v * Math.Tan(HalfAngle)), Radial(u) * Math.Tan(HalfAngle) + Axis);

        internal override UV Project(XYZ p)
        {
            XYZ d = p - Origin;
            double x = d.DotProduct(XDir), y = d.DotProduct(YDir), z = d.DotProduct(Axis);
            double tan = Math.Tan(HalfAngle);
            // Nearest point on the generator (tan, 1) in the half-plane of p.
            return new UV(Math.Atan2(y, x), (Math.Sqrt(x * x + y * y) * tan + z) / (tan * tan + 1));
        }

        internal override Surface Transformed(Transform transform)
        {
            double s = transform.ConformalScale;
            return new ConicalSurface(transform.OfPoint(Origin), transform.OfVector(XDir) / s, transform.OfVector(YDir) / s,
                transform.OfVector(Axis) / s, HalfAngle);
        }
    }

    /// <summary>
    /// A profile curve turned about an axis: S(u, v) = Origin + R(u) (C(v) - Origin), R(u) the rotation by u about
    /// Axis. XDir points from the axis to the profile, so the profile lies at u = 0.
    /// </summary>
    public class RevolvedSurface : Surface
    {
        private readonly Curve m_profile;

        private RevolvedSurface(XYZ origin, XYZ x, XYZ axis, Curve profile)
        {
            Origin = origin;
            Axis = axis;
            XDir = x;
            YDir = axis.Cross(x);
            m_profile = profile;
        }

        public static RevolvedSurface Create(XYZ origin, XYZ axis, Curve profile)
        {
            XYZ z = axis.Normalize();
            if (z.Length < 0.5)
            {
                throw new ArgumentException("The axis of a revolved surface must not be zero.");
            }
            XYZ x = null;
            foreach (double t in new[] { 0.5, 0.0, 1.0, 0.25, 0.75 })
            {
                XYZ d = profile.Evaluate(t, true) - origin;
                XYZ radial = d - z * d.DotProduct(z);
                if (radial.Length > 1e-9)
                {
                    x = radial.Normalize();
                    break;
                }
            }
            if (x == null)
            {
                throw new ArgumentException("The profile of a revolved surface must not lie on its axis.");
            }
            return new RevolvedSurface(origin, x, z, profile);
        }

        public XYZ Origin { get; }
        public XYZ XDir { get; }
        public XYZ YDir { get; }
        public XYZ Axis { get; }

        public Curve GetProfileCurve() => m_profile;

        internal override bool IsPeriodicU => true;

        internal override double PeriodV => m_profile.GetEndPoint(0).DistanceTo(m_profile.GetEndPoint(1)) < 1e-9
            ? m_profile.GetEndParameter(1) - m_profile.GetEndParameter(0) : 0;

        private XYZ Rotate(XYZ w, double u) =>
            w * Math.Cos(u) + Axis.Cross(w) * Math.Sin(u) + Axis * (Axis.DotProduct(w) * (1 - Math.Cos(u)));

        internal override XYZ PointAt(double u, double v) => Origin + Rotate(m_profile.PointAt(v) - Origin, u);

        internal override (XYZ du, XYZ dv) DerivativesAt(double u, double v)
        {
            XYZ r = Rotate(m_profile.PointAt(v) - Origin, u);
            return (Axis.Cross(r), Rotate(m_profile.DerivativeAt(v), u));
        }

        internal override UV Project(XYZ p)
        {
            // In the half-plane through p and the axis, the nearest profile point in (radius, height) gives v; the
            // angle between that profile point and p gives u.
            (double rho, double z, double angle) Cylindrical(XYZ q)
            {
                XYZ d = q - Origin;
                double x = d.DotProduct(XDir), y = d.DotProduct(YDir);
                return (Math.Sqrt(x * x + y * y), d.DotProduct(Axis), Math.Atan2(y, x));
            }
            var target = Cylindrical(p);
            double Distance(double v)
            {
                var c = Cylindrical(m_profile.PointAt(v));
                return Math.Pow(c.rho - target.rho, 2) + Math.Pow(c.z - target.z, 2);
            }
            double t0 = m_profile.GetEndParameter(0), t1 = m_profile.GetEndParameter(1);
            double best = Minimize(Distance, t0, t1);
            double u = target.angle - Cylindrical(m_profile.PointAt(best)).angle;
            return new UV(Math.Atan2(Math.Sin(u), Math.Cos(u)), best);
        }

        /// <summary>The minimum of f over [a, b]: the best of 64 samples, then golden-section search around it.</summary>
        internal static double Minimize(Func<double, double> f, double a, double b)
        {
            const int n = 64;
            int bi = 0;
            double bestValue = double.MaxValue;
            for (int i = 0; i <= n; i++)
            {
                double value = f(a + (b - a) * i / n);
                if (value < bestValue)
                {
                    bestValue = value;
                    bi = i;
                }
            }
            double lo = a + (b - a) * Math.Max(0, bi - 1) / n, hi = a + (b - a) * Math.Min(n, bi + 1) / n;
            double g = (Math.Sqrt(5) - 1) / 2;
            for (int iter = 0; iter < 100 && hi - lo > 1e-15 * (1 + Math.Abs(lo)); iter++)
            {
                double m1 = hi - g * (hi - lo), m2 = lo + g * (hi - lo);
                if (f(m1) < f(m2))
                {
                    hi = m2;
                }
                else
                {
                    lo = m1;
                }
            }
            return 0.5 * (lo + hi);
        }

        internal override Surface Transformed(Transform transform)
        {
            double s = transform.ConformalScale;
            return new RevolvedSurface(transform.OfPoint(Origin), transform.OfVector(XDir) / s, transform.OfVector(Axis) / s,
                m_profile.Transformed(transform));
        }
    }

    /// <summary>
    /// The surface swept by a line joining two profiles, each a curve or a point: S(u, v) = (1 - v) A(u) + v B(u),
    /// u and v from 0 to 1, u normalized along the curves.
    /// </summary>
    public class RuledSurface : Surface
    {
        private readonly Curve[] m_curves;
        private readonly XYZ[] m_points;

        private RuledSurface(Curve[] curves, XYZ[] points)
        {
            m_curves = curves;
            m_points = points;
        }

        public static RuledSurface Create(Curve profileCurve1, Curve profileCurve2) =>
            new RuledSurface(new[] { profileCurve1, profileCurve2 }, new XYZ[2]);

        public static RuledSurface Create(Curve profileCurve, XYZ point) =>
            new RuledSurface(new[] { profileCurve, null }, new[] { null, point });

        /// <summary>The profile curve at v = index, or null where that profile is a point.</summary>
        public Curve GetProfileCurve(int index) => m_curves[index];

        /// <summary>The profile point at v = index, or null where that profile is a curve.</summary>
        public XYZ GetProfilePoint(int index) => m_points[index];

        private XYZ Profile(int index, double u) => m_curves[index]?.Evaluate(u, true) ?? m_points[index];

        private XYZ ProfileDerivative(int index, double u)
        {
            Curve c = m_curves[index];
            if (c == null)
            {
                return XYZ.Zero;
            }
            double t0 = c.GetEndParameter(0), t1 = c.GetEndParameter(1);
            return c.DerivativeAt(t0 + u * (t1 - t0)) * (t1 - t0);
        }

        internal override XYZ PointAt(double u, double v) => Profile(0, u) * (1 - v) + Profile(1, u) * v;

        internal override (XYZ du, XYZ dv) DerivativesAt(double u, double v) =>
            (ProfileDerivative(0, u) * (1 - v) + ProfileDerivative(1, u) * v, Profile(1, u) - Profile(0, u));

        internal override UV Project(XYZ p) => ProjectByNewton(p, 0, 1, 0, 1);

        internal override Surface Transformed(Transform transform) => new RuledSurface(
            m_curves.Select(c => c?.Transformed(transform)).ToArray(), m_points.Select(q => q == null ? null : transform.OfPoint(q)).ToArray());
    }

    /// <summary>
    /// A NURBS surface (the surface of a HermiteFace): full knot vectors in u and v, control points u-major (index
    /// iU * countV + iV) and weights; evaluated by de Boor's algorithm in both directions.
    /// </summary>
    internal class NurbsSurface : Surface
    {
        internal NurbsSurface(int degreeU, int degreeV, IList<double> knotsU, IList<double> knotsV, IList<XYZ> controlPoints,
            IList<double> weights)
        {
            int nU = knotsU.Count - degreeU - 1, nV = knotsV.Count - degreeV - 1;
            if (degreeU < 1 || degreeV < 1 || nU <= degreeU || nV <= degreeV || controlPoints.Count != nU * nV
                || (weights != null && (weights.Count != controlPoints.Count || weights.Any(w => w <= 0))))
            {
                throw new ArgumentException("Inconsistent NURBS surface data.");
            }
            DegreeU = degreeU;
            DegreeV = degreeV;
            KnotsU = knotsU.ToList();
            KnotsV = knotsV.ToList();
            ControlPoints = controlPoints.ToList();
            Weights = weights?.ToList();
        }

        internal int DegreeU { get; }
        internal int DegreeV { get; }
        internal List<double> KnotsU { get; }
        internal List<double> KnotsV { get; }
        internal List<XYZ> ControlPoints { get; }
        internal List<double> Weights { get; }
        private int CountU => KnotsU.Count - DegreeU - 1;
        private int CountV => KnotsV.Count - DegreeV - 1;

        /// <summary>The same surface with u and v exchanged, which turns its normal round.</summary>
        internal NurbsSurface Transposed()
        {
            var points = new List<XYZ>();
            var weights = Weights == null ? null : new List<double>();
            for (int iV = 0; iV < CountV; iV++)
            {
                for (int iU = 0; iU < CountU; iU++)
                {
                    points.Add(ControlPoints[iU * CountV + iV]);
                    weights?.Add(Weights[iU * CountV + iV]);
                }
            }
            return new NurbsSurface(DegreeV, DegreeU, KnotsV, KnotsU, points, weights);
        }

        internal override XYZ PointAt(double u, double v)
        {
            int kU = NurbSpline.FindSpan(KnotsU, DegreeU, CountU, u), kV = NurbSpline.FindSpan(KnotsV, DegreeV, CountV, v);
            var column = new double[DegreeU + 1][];
            for (int i = 0; i <= DegreeU; i++)
            {
                var row = new double[DegreeV + 1][];
                for (int j = 0; j <= DegreeV; j++)
                {
                    int index = (kU - DegreeU + i) * CountV + kV - DegreeV + j;
                    XYZ c = ControlPoints[index];
                    double w = Weights?[index] ?? 1.0;
                    row[j] = new[] { c.X * w, c.Y * w, c.Z * w, w };
                }
                NurbSpline.DeBoor(row, KnotsV, DegreeV, kV, v);
                column[i] = row[DegreeV];
            }
            NurbSpline.DeBoor(column, KnotsU, DegreeU, kU, u);
            double[] h = column[DegreeU];
            return new XYZ(h[0] / h[3], h[1] / h[3], h[2] / h[3]);
        }

        internal override (XYZ du, XYZ dv) DerivativesAt(double u, double v)
        {
            double hu = 1e-6 * (KnotsU[CountU] - KnotsU[DegreeU]), hv = 1e-6 * (KnotsV[CountV] - KnotsV[DegreeV]);
            return ((PointAt(u + hu, v) - PointAt(u - hu, v)) / (2 * hu), (PointAt(u, v + hv) - PointAt(u, v - hv)) / (2 * hv));
        }

        internal override UV Project(XYZ p) => ProjectByNewton(p, KnotsU[DegreeU], KnotsU[CountU], KnotsV[DegreeV], KnotsV[CountV]);

        internal override Surface Transformed(Transform transform) =>
            new NurbsSurface(DegreeU, DegreeV, KnotsU, KnotsV, ControlPoints.Select(transform.OfPoint).ToList(), Weights);
    }

    /// <summary>The NURBS description of a surface, as ExportUtils hands it out.</summary>
    public class NurbsSurfaceData
    {
        private readonly NurbsSurface m_surface;

        internal NurbsSurfaceData(NurbsSurface surface)
        {
            m_surface = surface;
        }

        public int DegreeU => m_surface.DegreeU;
        public int DegreeV => m_surface.DegreeV;
        public bool IsRational => m_surface.Weights != null;

        public IList<double> GetKnotsU() => m_surface.KnotsU.ToList();
        public IList<double> GetKnotsV() => m_surface.KnotsV.ToList();
        public IList<XYZ> GetControlPoints() => m_surface.ControlPoints.ToList();
        public IList<double> GetWeights() => m_surface.Weights?.ToList() ?? Enumerable.Repeat(1.0, m_surface.ControlPoints.Count).ToList();
    }

    public static class ExportUtils
    {
        /// <summary>The NURBS data of a spline surface; other surfaces have none in this stand-in.</summary>
        public static NurbsSurfaceData GetNurbsSurfaceDataForSurface(Surface surface) => surface is NurbsSurface nurbs
            ? new NurbsSurfaceData(nurbs)
            : throw new ArgumentException("Only spline surfaces have NURBS data in this stand-in.");
    }
}
