// Stand-in for the Revit API (Autodesk.Revit.DB): curves that hold their definition and evaluate points,
// parameters and lengths. Only the members that the add-in and the geometry translation call, plus the
// factories that make such curves.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>A bounded curve over the parameter range [start, end].</summary>
    public abstract class Curve : GeometryObject
    {
        private protected double m_start;
        private protected double m_end;

        private protected Curve(double start, double end)
        {
            m_start = start;
            m_end = end;
        }

        /// <summary>
        /// This is always true in this stub. Revit also has unbound curves, such as those made by
        /// Line.CreateUnbound, and for those it is false.
        /// </summary>
        public bool IsBound => true;

        public double GetEndParameter(int index) => CheckIndex(index) == 0 ? m_start : m_end;

        public XYZ GetEndPoint(int index) => PointAt(GetEndParameter(index));

        /// <summary>The period of a cyclic curve (arcs and ellipses: 2 pi).</summary>
        public double Period => IsCyclic ? 2 * Math.PI : throw new InvalidOperationException("The curve is not cyclic.");

        /// <summary>The arc length, integrated numerically unless the curve knows it in closed form.</summary>
        public virtual double Length => Integrate(t => DerivativeAt(t).Length, m_start, m_end);

        /// <summary>The point at a parameter, raw or normalized to [0, 1] over the bounds.</summary>
        public XYZ Evaluate(double parameter, bool normalized) => PointAt(normalized ? m_start + parameter * (m_end - m_start) : parameter);

        internal virtual bool IsCyclic => false;

        internal abstract XYZ PointAt(double t);

        /// <summary>The first derivative; by central differences unless the curve has it in closed form.</summary>
        internal virtual XYZ DerivativeAt(double t)
        {
            double h = 1e-6 * Math.Max(1e-3, m_end - m_start);
            return (PointAt(t + h) - PointAt(t - h)) / (2 * h);
        }

        internal abstract Curve Transformed(Transform transform);

        private protected static int CheckIndex(int index) =>
            index == 0 || index == 1 ? index : throw new ArgumentOutOfRangeException(nameof(index), "End index must be 0 or 1.");

        /// <summary>Gauss-Legendre (5 points) over 32 equal pieces.</summary>
        internal static double Integrate(Func<double, double> f, double a, double b, int pieces = 32)
        {
            double[] x = { 0, -0.5384693101056831, 0.5384693101056831, -0.9061798459386640, 0.9061798459386640 };
            double[] w = { 0.5688888888888889, 0.4786286704993665, 0.4786286704993665, 0.2369268850561891, 0.2369268850561891 };
            double sum = 0, h = (b - a) / pieces;
            for (int i = 0; i < pieces; i++)
            {
                double mid = a + (i + 0.5) * h;
                for (int k = 0; k < 5; k++)
                {
                    sum += w[k] * f(mid + 0.5 * h * x[k]) * 0.5 * h;
                }
            }
            return sum;
        }
    }

    /// <summary>A straight segment: Origin + t Direction, t from 0 to its length.</summary>
    public class Line : Curve
    {
        private readonly XYZ m_p0, m_p1;

        private Line(XYZ p0, XYZ p1) : base(0, p1.DistanceTo(p0))
        {
            m_p0 = p0;
            m_p1 = p1;
            Direction = (p1 - p0).Normalize();
        }

        public static Line CreateBound(XYZ endpoint1, XYZ endpoint2)
        {
            // This stub rejects only endpoints closer than 1e-9. Revit's Line.CreateBound throws
            // for any line shorter than the application's short-curve tolerance, which is much
            // longer.
            if (endpoint1.DistanceTo(endpoint2) < 1e-9)
            {
                throw new ArgumentException("The end points of a line must not coincide.");
            }
            return new Line(endpoint1, endpoint2);
        }

        public XYZ Origin => m_p0;
        public XYZ Direction { get; }

        public override double Length => m_end;

        internal override XYZ PointAt(double t) => t == m_start ? m_p0 : t == m_end ? m_p1 : m_p0 + Direction * t;

        internal override XYZ DerivativeAt(double t) => Direction;

        internal override Curve Transformed(Transform transform) => new Line(transform.OfPoint(m_p0), transform.OfPoint(m_p1));
    }

    /// <summary>A circular arc: Center + Radius (cos t XDirection + sin t YDirection).</summary>
    public class Arc : Curve
    {
        internal Arc(XYZ center, double radius, XYZ xDirection, XYZ yDirection, double start, double end) : base(start, end)
        {
            Center = center;
            Radius = radius;
            XDirection = xDirection;
            YDirection = yDirection;
        }

        /// <summary>The arc from end0 through pointOnArc to end1.</summary>
        public static Arc Create(XYZ end0, XYZ end1, XYZ pointOnArc)
        {
            XYZ a = end1 - end0, b = pointOnArc - end0;
            XYZ n = a.Cross(b);
            double n2 = n.DotProduct(n);
            if (a.Length < 1e-9 || n2 < 1e-18 * Math.Pow(a.Length * b.Length, 2))
            {
                throw new ArgumentException("The three points of an arc must be distinct and not collinear.");
            }
            // Circumcentre of end0, end1, pointOnArc.
            XYZ center = end0 + (b.Cross(n) * a.DotProduct(a) + n.Cross(a) * b.DotProduct(b)) / (2 * n2);
            double radius = center.DistanceTo(end0);
            // The arc turns about the normal for which end0 -> pointOnArc -> end1 runs counter-clockwise.
            XYZ normal = (pointOnArc - end0).Cross(end1 - pointOnArc).Normalize();
            XYZ x = (end0 - center).Normalize();
            XYZ y = normal.Cross(x);
            XYZ e = end1 - center;
            double angle = Math.Atan2(e.DotProduct(y), e.DotProduct(x));
            if (angle <= 0)
            {
                angle += 2 * Math.PI;
            }
            return new Arc(center, radius, x, y, 0, angle);
        }

        public XYZ Center { get; }
        public double Radius { get; }
        public XYZ XDirection { get; }
        public XYZ YDirection { get; }

        public override double Length => Radius * (m_end - m_start);

        internal override bool IsCyclic => true;

        internal override XYZ PointAt(double t) => Center + (XDirection * Math.Cos(t) + YDirection * Math.Sin(t)) * Radius;

        internal override XYZ DerivativeAt(double t) => (YDirection * Math.Cos(t) - XDirection * Math.Sin(t)) * Radius;

        internal override Curve Transformed(Transform transform)
        {
            double scale = transform.ConformalScale;
            return new Arc(transform.OfPoint(Center), Radius * scale, transform.OfVector(XDirection) / scale,
                transform.OfVector(YDirection) / scale, m_start, m_end);
        }
    }

    /// <summary>An elliptical arc: Center + RadiusX cos t XDirection + RadiusY sin t YDirection.</summary>
    public class Ellipse : Curve
    {
        private Ellipse(XYZ center, double radiusX, double radiusY, XYZ xDirection, XYZ yDirection, double start, double end)
            : base(start, end)
        {
            Center = center;
            RadiusX = radiusX;
            RadiusY = radiusY;
            XDirection = xDirection;
            YDirection = yDirection;
        }

        /// <summary>An ellipse with equal radii is a circle and comes back as an Arc.</summary>
        public static Curve CreateCurve(XYZ center, double radiusX, double radiusY, XYZ xDirection, XYZ yDirection,
            double startParameter, double endParameter)
        {
            if (radiusX <= 0 || radiusY <= 0 || endParameter <= startParameter)
            {
                throw new ArgumentException("An ellipse needs positive radii and a non-empty parameter range.");
            }
            XYZ x = xDirection.Normalize(), y = yDirection.Normalize();
            if (Math.Abs(radiusX - radiusY) <= 1e-9 * Math.Max(radiusX, radiusY))
            {
                return new Arc(center, radiusX, x, y, startParameter, endParameter);
            }
            return new Ellipse(center, radiusX, radiusY, x, y, startParameter, endParameter);
        }

        public XYZ Center { get; }
        public double RadiusX { get; }
        public double RadiusY { get; }
        public XYZ XDirection { get; }
        public XYZ YDirection { get; }

        internal override bool IsCyclic => true;

        internal override XYZ PointAt(double t) => Center + XDirection * (RadiusX * Math.Cos(t)) + YDirection * (RadiusY * Math.Sin(t));

        internal override XYZ DerivativeAt(double t) => YDirection * (RadiusY * Math.Cos(t)) - XDirection * (RadiusX * Math.Sin(t));

        internal override Curve Transformed(Transform transform)
        {
            double scale = transform.ConformalScale;
            return new Ellipse(transform.OfPoint(Center), RadiusX * scale, RadiusY * scale,
                transform.OfVector(XDirection) / scale, transform.OfVector(YDirection) / scale, m_start, m_end);
        }
    }

    /// <summary>
    /// A NURBS curve: control points, a full (expanded) knot vector with CtrlPoints.Count + Degree + 1 knots, and
    /// weights when rational. It is evaluated by de Boor's algorithm in homogeneous coordinates.
    /// </summary>
    public class NurbSpline : Curve
    {
        private NurbSpline(int degree, IList<double> knots, IList<XYZ> controlPoints, IList<double> weights)
            : base(knots[degree], knots[controlPoints.Count])
        {
            Degree = degree;
            Knots = knots.ToList();
            CtrlPoints = controlPoints.ToList();
            Weights = weights?.ToList() ?? Enumerable.Repeat(1.0, controlPoints.Count).ToList();
            isRational = weights != null && weights.Any(w => Math.Abs(w - weights[0]) > 1e-12);
        }

        public static Curve CreateCurve(int degree, IList<double> knots, IList<XYZ> controlPoints, IList<double> weights)
        {
            if (weights == null || weights.Count != controlPoints.Count || weights.Any(w => w <= 0))
            {
                throw new ArgumentException("A rational spline needs one positive weight per control point.");
            }
            Check(degree, knots, controlPoints);
            return new NurbSpline(degree, knots, controlPoints, weights);
        }

        public static Curve CreateCurve(int degree, IList<double> knots, IList<XYZ> controlPoints)
        {
            Check(degree, knots, controlPoints);
            return new NurbSpline(degree, knots, controlPoints, null);
        }

        /// <summary>
        /// The same curve as a cubic NURBS: each Hermite segment is the Bezier arc (P0, P0 + dT0/3, P1 - dT1/3, P1),
        /// with the spline's parameters as knots of multiplicity three, so parameters stay the same.
        /// </summary>
        public static NurbSpline Create(HermiteSpline hermiteSpline)
        {
            var p = hermiteSpline.ControlPoints;
            var t = hermiteSpline.Tangents;
            var s = hermiteSpline.Parameters;
            var points = new List<XYZ> { p[0] };
            var knots = new List<double> { s[0], s[0], s[0], s[0] };
            for (int i = 0; i + 1 < p.Count; i++)
            {
                double d = s[i + 1] - s[i];
                points.Add(p[i] + t[i] * (d / 3));
                points.Add(p[i + 1] - t[i + 1] * (d / 3));
                points.Add(p[i + 1]);
                knots.AddRange(Enumerable.Repeat(s[i + 1], i + 2 < p.Count ? 3 : 4));
            }
            return new NurbSpline(3, knots, points, null);
        }

        public int Degree { get; }
        /// <summary>
        /// Revit's NurbSpline exposes Knots and Weights as DoubleArray. This stub exposes them as
        /// IList&lt;double&gt;.
        /// </summary>
        public IList<double> Knots { get; }
        public IList<XYZ> CtrlPoints { get; }
        public IList<double> Weights { get; }
        public bool isRational { get; }

        internal override XYZ PointAt(double t)
        {
            int p = Degree, n = CtrlPoints.Count;
            int k = FindSpan(Knots, p, n, t);
            var d = new double[p + 1][];
            for (int j = 0; j <= p; j++)
            {
                XYZ c = CtrlPoints[k - p + j];
                double w = Weights[k - p + j];
                d[j] = new[] { c.X * w, c.Y * w, c.Z * w, w };
            }
            DeBoor(d, Knots, p, k, t);
            return new XYZ(d[p][0] / d[p][3], d[p][1] / d[p][3], d[p][2] / d[p][3]);
        }

        internal override Curve Transformed(Transform transform) =>
            new NurbSpline(Degree, Knots, CtrlPoints.Select(transform.OfPoint).ToList(), isRational ? Weights : null);

        /// <summary>The knot span k with knots[k] &lt;= t &lt; knots[k + 1], clamped to the valid spans.</summary>
        internal static int FindSpan(IList<double> knots, int degree, int count, double t)
        {
            int k = degree;
            while (k < count - 1 && t >= knots[k + 1])
            {
                k++;
            }
            return k;
        }

        /// <summary>De Boor's recursion on the degree + 1 homogeneous points of span k; the result is left in d[degree].</summary>
        internal static void DeBoor(double[][] d, IList<double> knots, int degree, int k, double t)
        {
            for (int r = 1; r <= degree; r++)
            {
                for (int j = degree; j >= r; j--)
                {
                    double left = knots[j + k - degree], right = knots[j + 1 + k - r];
                    double alpha = right == left ? 0 : (t - left) / (right - left);
                    for (int c = 0; c < d[j].Length; c++)
                    {
                        d[j][c] = (1 - alpha) * d[j - 1][c] + alpha * d[j][c];
                    }
                }
            }
        }

        private static void Check(int degree, IList<double> knots, IList<XYZ> controlPoints)
        {
            if (degree < 1 || controlPoints.Count < degree + 1 || knots.Count != controlPoints.Count + degree + 1)
            {
                throw new ArgumentException("A spline of degree p with n control points needs n + p + 1 knots and n > p.");
            }
            for (int i = 1; i < knots.Count; i++)
            {
                if (knots[i] < knots[i - 1])
                {
                    throw new ArgumentException("The knots must not decrease.");
                }
            }
            if (knots[controlPoints.Count] <= knots[degree])
            {
                throw new ArgumentException("The spline's parameter range is empty.");
            }
        }
    }

    /// <summary>
    /// A cubic Hermite spline through its control points, with tangents from neighbouring points and chord-length
    /// parameters.
    /// </summary>
    public class HermiteSpline : Curve
    {
        private HermiteSpline(List<XYZ> points, List<XYZ> tangents, List<double> parameters)
            : base(parameters[0], parameters[parameters.Count - 1])
        {
            ControlPoints = points;
            Tangents = tangents;
            Parameters = parameters;
        }

        /// <summary>
        /// Revit's HermiteSpline.Create also takes a periodic flag, and it has an overload with
        /// given tangents. This stub builds only open splines from the points alone.
        /// </summary>
        public static HermiteSpline Create(IList<XYZ> controlPoints)
        {
            if (controlPoints.Count < 2)
            {
                throw new ArgumentException("A Hermite spline needs at least two points.");
            }
            var parameters = new List<double> { 0 };
            for (int i = 1; i < controlPoints.Count; i++)
            {
                double chord = controlPoints[i].DistanceTo(controlPoints[i - 1]);
                if (chord < 1e-9)
                {
                    throw new ArgumentException("Consecutive points of a Hermite spline must differ.");
                }
                parameters.Add(parameters[i - 1] + chord);
            }
            var tangents = new List<XYZ>();
            for (int i = 0; i < controlPoints.Count; i++)
            {
                int a = Math.Max(0, i - 1), b = Math.Min(controlPoints.Count - 1, i + 1);
                tangents.Add((controlPoints[b] - controlPoints[a]) / (parameters[b] - parameters[a]));
            }
            return new HermiteSpline(controlPoints.ToList(), tangents, parameters);
        }

        public IList<XYZ> ControlPoints { get; }
        public IList<XYZ> Tangents { get; }
        public IList<double> Parameters { get; }

        internal override XYZ PointAt(double t)
        {
            int i = 0;
            while (i < Parameters.Count - 2 && t >= Parameters[i + 1])
            {
                i++;
            }
            double d = Parameters[i + 1] - Parameters[i], s = (t - Parameters[i]) / d;
            double s2 = s * s, s3 = s2 * s;
            return ControlPoints[i] * (2 * s3 - 3 * s2 + 1) + Tangents[i] * (d * (s3 - 2 * s2 + s))
                + ControlPoints[i + 1] * (3 * s2 - 2 * s3) + Tangents[i + 1] * (d * (s3 - s2));
        }

        internal override Curve Transformed(Transform transform) => new HermiteSpline(
            ControlPoints.Select(transform.OfPoint).ToList(), Tangents.Select(transform.OfVector).ToList(), Parameters.ToList());
    }

    /// <summary>
    /// A helix on a cylinder: BasePoint + Radius (cos t XVector + sin t YVector) + Pitch t / (2 pi) ZVector, turning
    /// right-handed about ZVector.
    /// </summary>
    public class CylindricalHelix : Curve
    {
        private CylindricalHelix(XYZ basePoint, double radius, XYZ xVector, XYZ zVector, double pitch, double start, double end)
            : base(start, end)
        {
            BasePoint = basePoint;
            Radius = radius;
            XVector = xVector;
            ZVector = zVector;
            Pitch = pitch;
        }

        public static CylindricalHelix Create(XYZ basePoint, double radius, XYZ xVector, XYZ zVector, double pitch,
            double startAngle, double endAngle)
        {
            if (radius <= 0 || endAngle <= startAngle || Math.Abs(xVector.Normalize().DotProduct(zVector.Normalize())) > 1e-9)
            {
                throw new ArgumentException("A helix needs a positive radius, a non-empty angle range and perpendicular axes.");
            }
            return new CylindricalHelix(basePoint, radius, xVector.Normalize(), zVector.Normalize(), pitch, startAngle, endAngle);
        }

        public XYZ BasePoint { get; }
        public double Radius { get; }
        public XYZ XVector { get; }
        public XYZ ZVector { get; }
        public double Pitch { get; }

        internal override XYZ PointAt(double t) =>
            BasePoint + (XVector * Math.Cos(t) + ZVector.Cross(XVector) * Math.Sin(t)) * Radius + ZVector * (Pitch * t / (2 * Math.PI));

        internal override Curve Transformed(Transform transform)
        {
            double scale = transform.ConformalScale;
            // A mirroring transform turns the helix left-handed; the axis is turned round to keep it right-handed.
            double sign = Math.Sign(transform.Determinant);
            return new CylindricalHelix(transform.OfPoint(BasePoint), Radius * scale, transform.OfVector(XVector) / scale,
                transform.OfVector(ZVector) * (sign / scale), Pitch * scale * sign, m_start, m_end);
        }
    }
}
