using System;

namespace Teltazo.SolidsSharp.Core
{
    /// <summary>
    /// Line and circle intersections in parameters (line parameters in units of the line vector,
    /// circle parameters in degrees from the frame's x axis towards its y axis).
    /// </summary>
    public static partial class IwIntersectionsUtils
    {
        /// <summary>The line's point at the parameter.</summary>
        public static IwVector3d LineParamToPoint(in IwVector3d linePoint, in IwVector3d lineVec, double param)
            => linePoint + lineVec * param;

        /// <summary>The circle's point at the angle (degrees).</summary>
        public static IwVector3d CircleParamToPoint(in IwAxis2Placement position, double radius, double paramDeg)
        {
            double a = IwMath.DegreesToRadians(paramDeg);
            return position.Origin + position.XAxis * (radius * Math.Cos(a)) + position.YAxis * (radius * Math.Sin(a));
        }

        /// <summary>The angle (degrees in [0, 360)) of the point about the circle's frame.</summary>
        public static double CirclePointToParam(in IwAxis2Placement position, double radius, in IwVector3d point)
        {
            IwVector3d d = point - position.Origin;
            double angle = IwMath.RadiansToDegrees(Math.Atan2(d.Dot(position.YAxis), d.Dot(position.XAxis)));
            return angle < 0.0 ? angle + 360.0 : angle;
        }

        /// <summary>
        /// The parameters where the line meets the circle of its plane: none when the line passes
        /// farther than the radius plus the tolerances, one (the closest point) when it touches
        /// within them, two otherwise.
        /// </summary>
        public static void LineCoPlanarCircleIntersect(in IwVector3d linePoint, in IwVector3d lineVec, double lineTol, in IwVector3d circleCenter,
            double circleRadius, double circleTol, Span<double> intersectionParams, out int numIntersections)
        {
            numIntersections = 0;
            double vv = lineVec.Dot(lineVec);
            if (!(vv > 0.0))
                return;
            double tClosest = (circleCenter - linePoint).Dot(lineVec) / vv;
            IwVector3d closest = linePoint + lineVec * tClosest;
            double distance = closest.DistanceBetween(circleCenter);
            double tol = Math.Max(lineTol + circleTol, Constants.IW_RESABS);
            if (distance > circleRadius + tol)
                return;
            if (Math.Abs(distance - circleRadius) <= tol)
            {
                intersectionParams[0] = tClosest;
                numIntersections = 1;
                return;
            }
            double half = Math.Sqrt(Math.Max(circleRadius * circleRadius - distance * distance, 0.0) / vv);
            intersectionParams[0] = tClosest - half;
            intersectionParams[1] = tClosest + half;
            numIntersections = 2;
        }

        /// <summary>
        /// The parameters where the line meets the circle (centre, normal, radius): in the
        /// circle's plane as LineCoPlanarCircleIntersect; across it, the crossing point when it
        /// lies on the circle within the tolerances.
        /// </summary>
        public static void LineCircleIntersect(in IwVector3d linePoint, in IwVector3d lineVec, double lineTol, in IwVector3d circleCenter,
            in IwVector3d circleNormal, double circleRadius, double circleTol, Span<double> intersectionParams, out int numIntersections)
        {
            numIntersections = 0;
            double tol = Math.Max(lineTol + circleTol, Constants.IW_RESABS);
            if (!IwGeometryUtilities.LinePlaneIntersect(linePoint, lineVec, circleCenter, circleNormal, out double t, out bool coplanar))
                return;
            if (coplanar)
            {
                LineCoPlanarCircleIntersect(linePoint, lineVec, lineTol, circleCenter, circleRadius, circleTol, intersectionParams,
                    out numIntersections);
                return;
            }
            IwVector3d p = linePoint + lineVec * t;
            if (Math.Abs(p.DistanceBetween(circleCenter) - circleRadius) <= tol)
            {
                intersectionParams[0] = t;
                numIntersections = 1;
            }
        }

        /// <summary>
        /// The parameters where the line meets the ellipse (centre, semi axes): in the ellipse's
        /// plane as LineCoPlanarEllipseIntersect; across it, the crossing point when it lies on
        /// the ellipse within the tolerances.
        /// </summary>
        public static void LineEllipseIntersect(in IwVector3d linePoint, in IwVector3d lineVec, double lineTol, in IwVector3d ellipseCenter,
            in IwVector3d majorSemiAxis, in IwVector3d minorSemiAxis, double ellipseTol, Span<double> intersectionParams, out int numIntersections)
        {
            numIntersections = 0;
            IwVector3d normal = majorSemiAxis.CrossProduct(minorSemiAxis);
            if (!IwGeometryUtilities.LinePlaneIntersect(linePoint, lineVec, ellipseCenter, normal, out double t, out bool coplanar))
                return;
            if (coplanar)
            {
                LineCoPlanarEllipseIntersect(linePoint, lineVec, lineTol, ellipseCenter, majorSemiAxis, minorSemiAxis, ellipseTol,
                    intersectionParams, out numIntersections);
                return;
            }
            IwVector3d p = linePoint + lineVec * t;
            double a = majorSemiAxis.Length(), b = minorSemiAxis.Length();
            IwVector3d rel = p - ellipseCenter;
            double theta = Math.Atan2(rel.Dot(minorSemiAxis) / (b * b), rel.Dot(majorSemiAxis) / (a * a));
            IwVector3d onEllipse = ellipseCenter + majorSemiAxis * Math.Cos(theta) + minorSemiAxis * Math.Sin(theta);
            if (onEllipse.DistanceBetween(p) <= Math.Max(lineTol + ellipseTol, Constants.IW_RESABS))
            {
                intersectionParams[0] = t;
                numIntersections = 1;
            }
        }

        /// <summary>
        /// The points common to two circles of one plane (centres, the plane's normal, radii):
        /// none, one (touching within the tolerances) or two; areCoinciding when they are the same
        /// circle within the tolerances.
        /// </summary>
        public static void CircleCoplanarCircleIntersect(in IwVector3d center, in IwVector3d normal, double radius, double tol,
            in IwVector3d otherCenter, double otherRadius, double otherTol, out bool areCoinciding, Span<IwVector3d> intersections,
            out int numIntersections)
        {
            numIntersections = 0;
            double totalTol = Math.Max(tol + otherTol, Constants.IW_RESABS);
            IwVector3d d = otherCenter - center;
            double distance = d.Length();
            areCoinciding = distance <= totalTol && Math.Abs(radius - otherRadius) <= totalTol;
            if (areCoinciding || !(distance > 0.0))
                return;
            if (distance > radius + otherRadius + totalTol || distance < Math.Abs(radius - otherRadius) - totalTol)
                return;
            IwVector3d axis = d * (1.0 / distance);
            IwVector3d across = normal.Unit().CrossProduct(axis);
            // Distance from this centre to the chord of the common points.
            double along = (distance * distance + radius * radius - otherRadius * otherRadius) / (2.0 * distance);
            double halfSq = radius * radius - along * along;
            IwVector3d foot = center + axis * along;
            if (halfSq <= totalTol * totalTol || halfSq <= 0.0)
            {
                intersections[0] = foot;
                numIntersections = 1;
                return;
            }
            double half = Math.Sqrt(halfSq);
            intersections[0] = foot - across * half;
            intersections[1] = foot + across * half;
            numIntersections = 2;
        }

        /// <summary>
        /// The points common to two circles in space: in one plane as
        /// CircleCoplanarCircleIntersect; in parallel planes none; otherwise the points of the
        /// planes' common line on both circles.
        /// </summary>
        public static void CircleCircleIntersect(in IwAxis2Placement circlePosition, double circleRadius, double circleTol,
            in IwAxis2Placement otherPosition, double otherRadius, double otherTol, out bool areCoinciding, Span<IwVector3d> intersections,
            out int numIntersections)
        {
            areCoinciding = false;
            numIntersections = 0;
            double totalTol = Math.Max(circleTol + otherTol, Constants.IW_RESABS);
            IwVector3d n1 = circlePosition.ZAxis, n2 = otherPosition.ZAxis;
            IwVector3d lineDir = n1.CrossProduct(n2);
            if (lineDir.Length() <= 1e-12)
            {
                if (Math.Abs((otherPosition.Origin - circlePosition.Origin).Dot(n1)) > totalTol)
                    return;
                CircleCoplanarCircleIntersect(circlePosition.Origin, n1, circleRadius, circleTol, otherPosition.Origin, otherRadius,
                    otherTol, out areCoinciding, intersections, out numIntersections);
                return;
            }
            // A point of the common line: in this circle's plane, towards the other plane.
            IwVector3d inFirst = lineDir.CrossProduct(n1);
            if (!IwGeometryUtilities.LinePlaneIntersect(circlePosition.Origin, inFirst, otherPosition.Origin, n2, out double s, out _))
                return;
            IwVector3d linePoint = circlePosition.Origin + inFirst * s;
            Span<double> parameters = stackalloc double[2];
            LineCoPlanarCircleIntersect(linePoint, lineDir, 0.0, circlePosition.Origin, circleRadius, circleTol, parameters, out int count);
            for (int i = 0; i < count; i++)
            {
                IwVector3d p = linePoint + lineDir * parameters[i];
                if (Math.Abs(p.DistanceBetween(otherPosition.Origin) - otherRadius) <= totalTol)
                    intersections[numIntersections++] = p;
            }
        }
    }
}
