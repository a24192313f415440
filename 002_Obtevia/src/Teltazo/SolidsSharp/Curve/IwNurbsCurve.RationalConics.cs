using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Curve
{
    /// <summary>
    /// Rational quadratic arcs and conics (The NURBS Book, A7.1-A7.3). The lists receive the full
    /// knot vector and the control points in Euclidean form (x, y, z, w).
    /// </summary>
    public partial class IwNurbsCurve
    {
        /// <summary>
        /// The circular arc of the radius about the origin in the plane of the axes, from
        /// startAngle to endAngle (degrees, measured from xAxis towards yAxis; the end is taken
        /// past the start), as optArcNum rational quadratic pieces (by default one per started
        /// 90 degrees). Each piece's middle point lies on the bisector at radius / cos(half the
        /// piece) with that cosine as its weight. The knots run over the angles in degrees, each
        /// joint doubled.
        /// </summary>
        internal static void MakeNurbsCircle(IwVector3d origin, IwVector3d xAxis, IwVector3d yAxis, double radius, double startAngle,
            double endAngle, List<IwVector4d> circlePts, List<double> knots, int? optArcNum)
        {
            circlePts.Clear();
            knots.Clear();
            while (endAngle < startAngle)
                endAngle += 360.0;
            double sweep = endAngle - startAngle;
            int numArcs = optArcNum.HasValue && optArcNum.Value > 0
                ? optArcNum.Value
                : sweep <= 90.0 ? 1 : sweep <= 180.0 ? 2 : sweep <= 270.0 ? 3 : 4;
            double step = sweep / numArcs;
            double halfStep = IwMath.DegreesToRadians(0.5 * step);
            double middleWeight = Math.Cos(halfStep);
            double middleRadius = radius / middleWeight;

            IwVector3d Point(double angleDeg, double r)
            {
                double a = IwMath.DegreesToRadians(angleDeg);
                return origin + xAxis * (r * Math.Cos(a)) + yAxis * (r * Math.Sin(a));
            }

            IwVector3d first = Point(startAngle, radius);
            circlePts.Add(new IwVector4d(first.x, first.y, first.z, 1.0));
            for (int i = 0; i < numArcs; i++)
            {
                double a0 = startAngle + i * step;
                double a1 = i == numArcs - 1 ? endAngle : a0 + step;
                IwVector3d middle = Point(a0 + 0.5 * step, middleRadius);
                IwVector3d end = Point(a1, radius);
                circlePts.Add(new IwVector4d(middle.x, middle.y, middle.z, middleWeight));
                circlePts.Add(new IwVector4d(end.x, end.y, end.z, 1.0));
            }

            for (int i = 0; i < 3; i++)
                knots.Add(startAngle);
            for (int i = 1; i < numArcs; i++)
            {
                knots.Add(startAngle + i * step);
                knots.Add(startAngle + i * step);
            }
            for (int i = 0; i < 3; i++)
                knots.Add(endAngle);
        }

        /// <summary>
        /// The circle segment of the frame (centre at its origin, in the plane of its x and y
        /// axes) from startAngleDeg to endAngleDeg. Both parameterizations give the rational
        /// quadratic form of MakeNurbsCircle.
        /// </summary>
        internal static void CreateCircleSegment(IwAxis2Placement referenceFrame, double radius, double startAngleDeg, double endAngleDeg,
            IwNurbCircleParam parameterization, List<IwVector4d> controlPoints, List<double> knots, int? optArcNum = null)
        {
            MakeNurbsCircle(referenceFrame.Origin, referenceFrame.XAxis, referenceFrame.YAxis, radius, startAngleDeg, endAngleDeg,
                controlPoints, knots, optArcNum);
        }

        /// <summary>
        /// The elliptical segment of the frame with the radii along its x and y axes, from
        /// startAngleDeg to endAngleDeg (the eccentric angle, as IwEllipse evaluates): the affine
        /// image of the unit circle's arc, so the weights are kept and the points scaled. The
        /// degree is 2.
        /// </summary>
        internal static void CreateEllipseSegment(IwAxis2Placement referenceFrame, double radiusAtXAxis, double radiusAtYAxis,
            double startAngleDeg, double endAngleDeg, IwNurbCircleParam parameterization, out int degree, List<double> knots,
            List<IwVector4d> controlPoints)
        {
            degree = 2;
            MakeNurbsCircle(referenceFrame.Origin, referenceFrame.XAxis * radiusAtXAxis, referenceFrame.YAxis * radiusAtYAxis, 1.0,
                startAngleDeg, endAngleDeg, controlPoints, knots, null);
        }

        /// <summary>
        /// The conic through P0 (tangent T0) and P2 (tangent T2) that passes through P (A7.3):
        /// one rational quadratic arc when its middle weight is at least 1 (a parabola or a
        /// hyperbola) or a wide ellipse arc, otherwise split into 2 or 4 arcs so no weight is
        /// negative or zero. The knots run over [0,1].
        /// </summary>
        internal static void MakeOpenConic(IwVector3d pointStart, IwVector3d tangentStart, IwVector3d pointEnd, IwVector3d tangentEnd,
            IwVector3d pointCurve, List<double> knotVector, List<IwVector4d> controlPoints)
        {
            knotVector.Clear();
            controlPoints.Clear();
            my_make_one_arc(pointStart, tangentStart, pointEnd, tangentEnd, pointCurve, out IwVector3d p1, out double w1, out bool infinite);

            int numSegments;
            if (!infinite && w1 <= -1.0)
            {
                // A parabola or hyperbola reaching infinity: it has no finite arc representation;
                // the chord is used.
                IwAssert.Fails();
                numSegments = 1;
                p1 = (pointStart + pointEnd) * 0.5;
                w1 = 1.0;
            }
            else if (!infinite && w1 >= 1.0)
                numSegments = 1;
            else
            {
                double angle = infinite ? 180.0 : my_angle_at(pointStart, p1, pointEnd);
                if (!infinite && w1 > 0.0 && angle > 60.0)
                    numSegments = 1;
                else if (!infinite && w1 < 0.0 && angle > 90.0)
                    numSegments = 4;
                else
                    numSegments = 2;
            }

            void AddPoint(IwVector3d p, double w) => controlPoints.Add(new IwVector4d(p.x, p.y, p.z, w));

            if (numSegments == 1)
            {
                AddPoint(pointStart, 1.0);
                AddPoint(p1, w1);
                AddPoint(pointEnd, 1.0);
                knotVector.AddRange(new[] { 0.0, 0.0, 0.0, 1.0, 1.0, 1.0 });
                return;
            }

            my_split_arc(pointStart, p1, w1, infinite, pointEnd, out IwVector3d q1, out IwVector3d s, out IwVector3d r1, out double wqr);
            if (numSegments == 2)
            {
                AddPoint(pointStart, 1.0);
                AddPoint(q1, wqr);
                AddPoint(s, 1.0);
                AddPoint(r1, wqr);
                AddPoint(pointEnd, 1.0);
                knotVector.AddRange(new[] { 0.0, 0.0, 0.0, 0.5, 0.5, 1.0, 1.0, 1.0 });
                return;
            }

            my_split_arc(pointStart, q1, wqr, false, s, out IwVector3d hq1, out IwVector3d hs, out IwVector3d hr1, out double wqr2);
            my_split_arc(s, r1, wqr, false, pointEnd, out IwVector3d hq2, out IwVector3d hs2, out IwVector3d hr2, out _);
            AddPoint(pointStart, 1.0);
            AddPoint(hq1, wqr2);
            AddPoint(hs, 1.0);
            AddPoint(hr1, wqr2);
            AddPoint(s, 1.0);
            AddPoint(hq2, wqr2);
            AddPoint(hs2, 1.0);
            AddPoint(hr2, wqr2);
            AddPoint(pointEnd, 1.0);
            knotVector.AddRange(new[] { 0.0, 0.0, 0.0, 0.25, 0.25, 0.5, 0.5, 0.75, 0.75, 1.0, 1.0, 1.0 });
        }

        /// <summary>
        /// The middle control point and weight of the conic arc P0-P2 with end tangents T0, T2
        /// through P (A7.2). With parallel tangents the middle point is at infinity: p1 is then a
        /// vector (the infinite point's direction and size) and w1 is 0.
        /// </summary>
        private static void my_make_one_arc(IwVector3d p0, IwVector3d t0, IwVector3d p2, IwVector3d t2, IwVector3d p,
            out IwVector3d p1, out double w1, out bool infinite)
        {
            infinite = false;
            IwVector3d v02 = p2 - p0;
            if (my_intersect_lines(p0, t0, p2, t2, out double alf0, out _, out IwVector3d meet))
            {
                p1 = meet;
                IwVector3d v1p = p - p1;
                // Where the line P1-P meets the chord P0-P2.
                if (!my_intersect_lines(p1, v1p, p0, v02, out _, out double beta, out _))
                {
                    w1 = 1.0;
                    return;
                }
                double a = Math.Sqrt(Math.Max(beta / (1.0 - beta), 0.0));
                double u = a / (1.0 + a);
                double num = (1.0 - u) * (1.0 - u) * (p - p0).Dot(p1 - p) + u * u * (p - p2).Dot(p1 - p);
                double den = 2.0 * u * (1.0 - u) * v1p.Dot(v1p);
                w1 = den != 0.0 ? num / den : 1.0;
                return;
            }
            // Parallel tangents: the middle point is infinite, in the tangent's direction.
            infinite = true;
            w1 = 0.0;
            if (!my_intersect_lines(p, t0, p0, v02, out double alf, out double bet, out _))
            {
                p1 = t0;
                return;
            }
            double aa = Math.Sqrt(Math.Max(bet / (1.0 - bet), 0.0));
            double uu = aa / (1.0 + aa);
            double b = 2.0 * uu * (1.0 - uu);
            b = -alf * (1.0 - b) / b;
            p1 = t0 * b;
        }

        /// <summary>
        /// Splits the arc P0, P1 (weight w1), P2 at its middle (A7.3 SplitArc): the new middle
        /// points Q1, R1 with weight sqrt((1 + w1)/2) and the shoulder point S. An infinite P1 is
        /// a vector (w1 = 0).
        /// </summary>
        private static void my_split_arc(IwVector3d p0, IwVector3d p1, double w1, bool infinite, IwVector3d p2,
            out IwVector3d q1, out IwVector3d s, out IwVector3d r1, out double wqr)
        {
            if (infinite)
            {
                q1 = p0 + p1;
                r1 = p2 + p1;
            }
            else
            {
                q1 = (p0 + p1 * w1) * (1.0 / (1.0 + w1));
                r1 = (p1 * w1 + p2) * (1.0 / (1.0 + w1));
            }
            s = (q1 + r1) * 0.5;
            wqr = Math.Sqrt((1.0 + w1) * 0.5);
        }

        /// <summary>The angle P0-P1-P2 at P1, in degrees.</summary>
        private static double my_angle_at(IwVector3d p0, IwVector3d p1, IwVector3d p2)
        {
            IwVector3d a = p0 - p1, b = p2 - p1;
            if (!(a.Length() > 0.0) || !(b.Length() > 0.0))
                return 180.0;
            return a.AngleBetweenInDegrees(b);
        }

        /// <summary>
        /// The meeting point of the lines P0 + a T0 and P2 + b T2 (the midpoint of their closest
        /// points when skew); false when they are parallel.
        /// </summary>
        private static bool my_intersect_lines(IwVector3d p0, IwVector3d t0, IwVector3d p2, IwVector3d t2,
            out double a, out double b, out IwVector3d point)
        {
            // Minimize |P0 + a T0 - P2 - b T2|^2.
            IwVector3d d = p0 - p2;
            double aa = t0.Dot(t0), bb = t2.Dot(t2), ab = t0.Dot(t2), ad = t0.Dot(d), bd = t2.Dot(d);
            double det = aa * bb - ab * ab;
            if (Math.Abs(det) <= 1e-14 * aa * bb || !(aa > 0.0) || !(bb > 0.0))
            {
                a = b = 0.0;
                point = p0;
                return false;
            }
            a = (ab * bd - bb * ad) / det;
            b = (aa * bd - ab * ad) / det;
            point = ((p0 + t0 * a) + (p2 + t2 * b)) * 0.5;
            return true;
        }
    }
}
