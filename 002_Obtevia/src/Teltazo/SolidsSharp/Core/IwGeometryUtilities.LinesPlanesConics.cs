using System;
using System.Collections.Generic;
using System.Linq;

namespace Teltazo.SolidsSharp.Core
{
    /// <summary>
    /// Points, lines, segments, planes, circles and conics: closest points, distances,
    /// projections, intersections and best fits.
    /// </summary>
    public partial class IwGeometryUtilities
    {
        #region lines and points

        /// <summary>
        /// The parameter of the point of the line P + t V closest to the test point, in units of V
        /// (0 for a zero vector).
        /// </summary>
        public static void LineClosestPoint(in IwVector3d linePnt, in IwVector3d lineVec, in IwVector3d testPoint, out double rdLineParameter)
        {
            double vv = lineVec.Dot(lineVec);
            rdLineParameter = vv > 0.0 ? (testPoint - linePnt).Dot(lineVec) / vv : 0.0;
        }

        /// <summary>The point of the line P + t V closest to the test point.</summary>
        public static IwVector3d LineClosestPoint(in IwVector3d linePnt, in IwVector3d lineVec, in IwVector3d testPoint)
        {
            LineClosestPoint(linePnt, lineVec, testPoint, out double t);
            return linePnt + lineVec * t;
        }

        /// <summary>The distance from the test point to the line P + t V.</summary>
        public static void LinePointDistance(in IwVector3d linePnt, in IwVector3d lineVec, in IwVector3d testPoint, out double rdDistance)
        {
            rdDistance = LineClosestPoint(linePnt, lineVec, testPoint).DistanceBetween(testPoint);
        }

        /// <summary>
        /// The squared distance from the test point to the segment and the segment parameter
        /// (0 at the start, 1 at the end) of the closest point.
        /// </summary>
        public static void SegmentPointDistanceSquared(in IwVector3d crLineStart, in IwVector3d crLineEnd, in IwVector3d crTestPoint,
            out double rdDistanceSquared, out double rdParameter)
        {
            IwVector3d vector = crLineEnd - crLineStart;
            LineClosestPoint(crLineStart, vector, crTestPoint, out double t);
            rdParameter = Math.Clamp(t, 0.0, 1.0);
            rdDistanceSquared = (crLineStart + vector * rdParameter).DistanceBetweenSquared(crTestPoint);
        }

        /// <summary>
        /// The parameters of the closest points of the lines P1 + t1 V1 and P2 + t2 V2; false
        /// when they are parallel.
        /// </summary>
        public static bool LineLineClosestPoint(in IwVector3d p1, in IwVector3d v1, in IwVector3d p2, in IwVector3d v2,
            out double rdParam1, out double rdParam2)
        {
            IwVector3d w = p1 - p2;
            double a = v1.Dot(v1), b = v1.Dot(v2), c = v2.Dot(v2), d = v1.Dot(w), e = v2.Dot(w);
            double det = a * c - b * b;
            if (!(a > 0.0) || !(c > 0.0) || Math.Abs(det) <= 1e-14 * a * c)
            {
                rdParam1 = 0.0;
                rdParam2 = c > 0.0 ? e / c : 0.0;
                return false;
            }
            rdParam1 = (b * e - c * d) / det;
            rdParam2 = (a * e - b * d) / det;
            return true;
        }

        /// <summary>
        /// The meeting point (midpoint of the closest points) of the lines through a0, a1 and
        /// through b0, b1 when they pass within the tolerance; false otherwise or when parallel.
        /// </summary>
        public static bool LineLineIntersect(in IwVector3d a0, in IwVector3d a1, in IwVector3d b0, in IwVector3d b1, double tol,
            out IwVector3d rPoint)
        {
            IwVector3d va = a1 - a0, vb = b1 - b0;
            if (!LineLineClosestPoint(a0, va, b0, vb, out double ta, out double tb))
            {
                rPoint = a0;
                return false;
            }
            IwVector3d pa = a0 + va * ta, pb = b0 + vb * tb;
            rPoint = (pa + pb) * 0.5;
            return pa.DistanceBetween(pb) <= tol;
        }

        #endregion

        #region segments

        /// <summary>
        /// The intersections of two segments within the tolerance: the meeting point of crossing
        /// segments, or the ends of the common part of overlapping collinear ones (one point when
        /// they only touch).
        /// </summary>
        public static void SegmentSegmentIntersect(in IwVector3d s1, in IwVector3d e1, in IwVector3d s2, in IwVector3d e2, double tol,
            List<IwVector3d> rIntersections)
        {
            rIntersections.Clear();
            if (my_collinear_overlap(s1, e1, s2, e2, tol, out double t0, out double t1))
            {
                IwVector3d v = e1 - s1;
                rIntersections.Add(s1 + v * t0);
                if (t1 - t0 > 0.0 && (v * (t1 - t0)).Length() > tol)
                    rIntersections.Add(s1 + v * t1);
                return;
            }
            my_segment_segment_closest(s1, e1, s2, e2, out double pa, out double pb);
            IwVector3d qa = s1 + (e1 - s1) * pa, qb = s2 + (e2 - s2) * pb;
            if (qa.DistanceBetween(qb) <= tol)
                rIntersections.Add((qa + qb) * 0.5);
        }

        /// <summary>
        /// Closest points of two segments. typeOfResult is 2 when they are collinear and overlap
        /// within the tolerance (the two ends of the common part, params and distances in slots 0
        /// and 1), 1 when their closest points are within the tolerance (slot 0), 0 otherwise (slot
        /// 0 still holds the closest points).
        /// </summary>
        public static void SegmentSegmentClosestPoint(in IwVector3d a0, in IwVector3d a1, in IwVector3d b0, in IwVector3d b1, double tol,
            out int typeOfResult, Span<double> paramA, Span<double> paramB, Span<double> minDist)
        {
            if (my_collinear_overlap(a0, a1, b0, b1, tol, out double t0, out double t1))
            {
                IwVector3d va = a1 - a0, vb = b1 - b0;
                for (int k = 0; k < 2; k++)
                {
                    double t = k == 0 ? t0 : t1;
                    IwVector3d p = a0 + va * t;
                    SegmentPointDistanceSquared(b0, b1, p, out double dsq, out double tb);
                    paramA[k] = t;
                    paramB[k] = tb;
                    minDist[k] = Math.Sqrt(dsq);
                }
                typeOfResult = 2;
                return;
            }
            my_segment_segment_closest(a0, a1, b0, b1, out double pa, out double pb);
            paramA[0] = pa;
            paramB[0] = pb;
            minDist[0] = (a0 + (a1 - a0) * pa).DistanceBetween(b0 + (b1 - b0) * pb);
            typeOfResult = minDist[0] <= tol ? 1 : 0;
        }

        /// <summary>
        /// The common part of two collinear segments (within the tolerance), or null when they
        /// are not collinear or share less than the tolerance's length.
        /// </summary>
        public static (IwVector3d, IwVector3d)? GetOverlapSegment(in IwVector3d a0, in IwVector3d a1, in IwVector3d b0, in IwVector3d b1, double tol)
        {
            if (!my_collinear_overlap(a0, a1, b0, b1, tol, out double t0, out double t1))
                return null;
            IwVector3d v = a1 - a0;
            IwVector3d p0 = a0 + v * t0, p1 = a0 + v * t1;
            if (p0.DistanceBetween(p1) <= tol)
                return null;
            return (p0, p1);
        }

        /// <summary>
        /// Whether the segments lie on one line within the tolerance and overlap; t0 &lt;= t1 are
        /// then the first segment's parameters of the common part.
        /// </summary>
        private static bool my_collinear_overlap(in IwVector3d a0, in IwVector3d a1, in IwVector3d b0, in IwVector3d b1, double tol,
            out double t0, out double t1)
        {
            t0 = t1 = 0.0;
            IwVector3d va = a1 - a0;
            double length = va.Length();
            if (!(length > 0.0))
                return false;
            LinePointDistance(a0, va, b0, out double d0);
            LinePointDistance(a0, va, b1, out double d1);
            if (d0 > tol || d1 > tol)
                return false;
            LineClosestPoint(a0, va, b0, out double sb0);
            LineClosestPoint(a0, va, b1, out double sb1);
            double lo = Math.Max(0.0, Math.Min(sb0, sb1));
            double hi = Math.Min(1.0, Math.Max(sb0, sb1));
            double tolParam = tol / length;
            if (hi < lo - tolParam)
                return false;
            t0 = Math.Min(lo, hi);
            t1 = Math.Max(lo, hi);
            return true;
        }

        /// <summary>The parameters (in [0,1]) of the closest points of two segments.</summary>
        private static void my_segment_segment_closest(in IwVector3d s1, in IwVector3d e1, in IwVector3d s2, in IwVector3d e2,
            out double pa, out double pb)
        {
            IwVector3d d1 = e1 - s1, d2 = e2 - s2, r = s1 - s2;
            double a = d1.Dot(d1), e = d2.Dot(d2), f = d2.Dot(r);
            if (!(a > 0.0) && !(e > 0.0))
            {
                pa = pb = 0.0;
                return;
            }
            if (!(a > 0.0))
            {
                pa = 0.0;
                pb = Math.Clamp(f / e, 0.0, 1.0);
                return;
            }
            double c = d1.Dot(r);
            if (!(e > 0.0))
            {
                pb = 0.0;
                pa = Math.Clamp(-c / a, 0.0, 1.0);
                return;
            }
            double b = d1.Dot(d2);
            double denom = a * e - b * b;
            pa = denom > 0.0 ? Math.Clamp((b * f - c * e) / denom, 0.0, 1.0) : 0.0;
            pb = (b * pa + f) / e;
            if (pb < 0.0)
            {
                pb = 0.0;
                pa = Math.Clamp(-c / a, 0.0, 1.0);
            }
            else if (pb > 1.0)
            {
                pb = 1.0;
                pa = Math.Clamp((b - c) / a, 0.0, 1.0);
            }
        }

        #endregion

        #region planes

        /// <summary>The signed distance from the plane (along its unit normal) to the point.</summary>
        public static double PlanePointDistance(in IwVector3d crPlanePnt, in IwVector3d crPlaneNorm, in IwVector3d crTestPoint)
        {
            double length = crPlaneNorm.Length();
            return length > 0.0 ? (crTestPoint - crPlanePnt).Dot(crPlaneNorm) / length : crTestPoint.DistanceBetween(crPlanePnt);
        }

        /// <summary>The point projected along the normal onto the plane.</summary>
        public static void PointProjectToPlane(in IwVector3d crPoint, in IwVector3d crPlanePoint, in IwVector3d crPlaneNormal, out IwVector3d rProjected)
        {
            rProjected = crPoint.ProjectPointToPlane(crPlanePoint, crPlaneNormal);
        }

        /// <summary>The coordinates of the point in the plane of the placement (along its x and y axes).</summary>
        public static IwVector2d PlaneDropPoint(in IwAxis2Placement plane, in IwVector3d point)
        {
            IwVector3d d = point - plane.Origin;
            return new IwVector2d(d.Dot(plane.XAxis), d.Dot(plane.YAxis));
        }

        /// <summary>The point of the placement's plane at the coordinates.</summary>
        public static IwVector3d PlaneEvaluatePoint(in IwAxis2Placement plane, in IwVector2d uv)
        {
            return plane.Origin + plane.XAxis * uv.x + plane.YAxis * uv.y;
        }

        /// <summary>
        /// Where the line P + t V meets the plane: false when it is parallel and off the plane;
        /// true with rbCoincident when it lies in the plane (t = 0); otherwise true with t.
        /// </summary>
        public static bool LinePlaneIntersect(in IwVector3d linePoint, in IwVector3d lineVec, in IwVector3d planePoint, in IwVector3d planeNormal,
            out double rdParam, out bool rbCoincident)
        {
            rdParam = 0.0;
            rbCoincident = false;
            IwVector3d n = planeNormal.Unit();
            double along = lineVec.Dot(n);
            double height = (linePoint - planePoint).Dot(n);
            double scale = Math.Max(lineVec.Length(), 1e-300);
            if (Math.Abs(along) <= 1e-12 * scale)
            {
                double size = Math.Max(1.0, Math.Max(linePoint.MaxDimension, planePoint.MaxDimension));
                if (Math.Abs(height) <= 1e-10 * size)
                {
                    rbCoincident = true;
                    return true;
                }
                return false;
            }
            rdParam = -height / along;
            return true;
        }

        /// <summary>
        /// The closest points of a segment and the rectangle domain of a plane: the plane
        /// parameters, the distance and the segment parameter (0..1). A segment crossing the
        /// rectangle gives distance 0 at the crossing.
        /// </summary>
        public static void BoundedPlaneSegmentClosestPoint(in IwAxis2Placement plane, in IwExtent2d planeDomain, in IwVector3d segStart,
            in IwVector3d segEnd, double distanceTolerance, out IwVector2d rPlaneParam, out double rdDistance, out double rdSegmentParam)
        {
            IwVector3d normal = plane.XAxis.CrossProduct(plane.YAxis);
            double h0 = (segStart - plane.Origin).Dot(normal), h1 = (segEnd - plane.Origin).Dot(normal);
            rdDistance = double.MaxValue;
            rPlaneParam = planeDomain.Min;
            rdSegmentParam = 0.0;
            // A crossing of the plane inside the rectangle.
            if ((h0 <= 0.0 && h1 >= 0.0) || (h0 >= 0.0 && h1 <= 0.0))
            {
                double t = h0 != h1 ? h0 / (h0 - h1) : 0.0;
                IwVector3d crossing = segStart + (segEnd - segStart) * t;
                IwVector2d uv = PlaneDropPoint(plane, crossing);
                if (planeDomain.ContainsPoint2d(uv, 0.0))
                {
                    rPlaneParam = uv;
                    rdDistance = 0.0;
                    rdSegmentParam = t;
                    return;
                }
            }
            // The segment ends dropped onto the rectangle.
            for (int k = 0; k < 2; k++)
            {
                IwVector3d end = k == 0 ? segStart : segEnd;
                IwVector2d uv = planeDomain.ClampPoint2d(PlaneDropPoint(plane, end));
                double d = PlaneEvaluatePoint(plane, uv).DistanceBetween(end);
                if (d < rdDistance)
                {
                    rdDistance = d;
                    rPlaneParam = uv;
                    rdSegmentParam = k;
                }
            }
            // The rectangle's sides against the segment.
            Span<IwVector2d> corners = stackalloc IwVector2d[4];
            corners[0] = planeDomain.Min;
            corners[1] = new IwVector2d(planeDomain.Max.x, planeDomain.Min.y);
            corners[2] = planeDomain.Max;
            corners[3] = new IwVector2d(planeDomain.Min.x, planeDomain.Max.y);
            for (int i = 0; i < 4; i++)
            {
                IwVector2d c0 = corners[i], c1 = corners[(i + 1) % 4];
                IwVector3d q0 = PlaneEvaluatePoint(plane, c0), q1 = PlaneEvaluatePoint(plane, c1);
                my_segment_segment_closest(segStart, segEnd, q0, q1, out double ps, out double pq);
                IwVector3d a = segStart + (segEnd - segStart) * ps, b = q0 + (q1 - q0) * pq;
                double d = a.DistanceBetween(b);
                if (d < rdDistance)
                {
                    rdDistance = d;
                    rPlaneParam = new IwVector2d(c0.x + (c1.x - c0.x) * pq, c0.y + (c1.y - c0.y) * pq);
                    rdSegmentParam = ps;
                }
            }
        }

        /// <summary>
        /// The signed area of the closed polygon seen along the vector (positive when it turns
        /// counterclockwise about it): half the sum of p_i x p_(i+1) along the unit vector.
        /// </summary>
        public static void PolygonArea(IList<IwVector3d> crPoints, IwVector3d crVector, out double rdArea)
        {
            IwVector3d sum = new IwVector3d(0.0, 0.0, 0.0);
            int n = crPoints.Count;
            for (int i = 0; i < n; i++)
                sum = sum + crPoints[i].CrossProduct(crPoints[(i + 1) % n]);
            double length = crVector.Length();
            rdArea = length > 0.0 ? 0.5 * sum.Dot(crVector) / length : 0.5 * sum.Length();
        }

        /// <summary>
        /// A plane through the points' centroid with the given normal (or the best-fit normal when
        /// it is zero), bounded to the points, and the largest distance of a point from it.
        /// </summary>
        public static Obtevia.ManagedObjectPool.Checkout CreatePlaneFromPoints(IEnumerable<IwVector3d> crPoints, in IwVector3d crNormal,
            out double rdDeviation, out Surface.IwPlane rpPlane)
        {
            var points = crPoints.ToList();
            rdDeviation = 0.0;
            rpPlane = null;
            if (points.Count == 0)
                return default;
            IwVector3d centroid = new IwVector3d(0.0, 0.0, 0.0);
            foreach (IwVector3d p in points)
                centroid = centroid + p;
            centroid = centroid * (1.0 / points.Count);
            IwVector3d normal = crNormal;
            if (!(normal.Length() > 0.0) && !BestFitPlane(points, null, out normal, out centroid))
                normal = new IwVector3d(0.0, 0.0, 1.0);
            normal = normal.Unit();
            foreach (IwVector3d p in points)
                rdDeviation = Math.Max(rdDeviation, Math.Abs((p - centroid).Dot(normal)));
            var plane = new Surface.IwPlane(centroid, normal);
            var domain = new IwExtent2dBuilder();
            foreach (IwVector3d p in points)
            {
                plane.ProjectPointToUVDomain(p, out IwVector2d uv);
                domain.AddPoint(uv);
            }
            IwExtent2d? extent = domain.ToExtent();
            if (extent.HasValue && extent.Value.DiagonalVector.x > 0.0 && extent.Value.DiagonalVector.y > 0.0)
                plane.TrimWithDomain(extent.Value);
            rpPlane = plane;
            return new Obtevia.ManagedObjectPool.Checkout { Object = plane };
        }

        #endregion

        #region best fits

        /// <summary>
        /// The weighted covariance matrix of the points about their weighted centroid (3x3), or
        /// null with fewer than two points or zero total weight.
        /// </summary>
        public static IwMatrix GetCovarianceMatrix3x3(IList<IwVector3d> points, IList<double> weights)
        {
            if (points == null || points.Count < 2)
                return null;
            double total = 0.0;
            IwVector3d mean = new IwVector3d(0.0, 0.0, 0.0);
            for (int i = 0; i < points.Count; i++)
            {
                double w = weights != null && i < weights.Count ? weights[i] : 1.0;
                total += w;
                mean = mean + points[i] * w;
            }
            if (!(total > 0.0))
                return null;
            mean = mean * (1.0 / total);
            var matrix = new IwMatrix(3, 3);
            for (int i = 0; i < points.Count; i++)
            {
                double w = weights != null && i < weights.Count ? weights[i] : 1.0;
                IwVector3d d = points[i] - mean;
                Span<double> c = stackalloc double[3] { d.x, d.y, d.z };
                for (int r = 0; r < 3; r++)
                    for (int k = 0; k < 3; k++)
                        matrix[r, k] = matrix[r, k] + w * c[r] * c[k] / total;
            }
            return matrix;
        }

        /// <summary>
        /// The weighted centroid and the eigenvectors of the covariance sorted by eigenvalue
        /// (ascending); false when the points do not spread.
        /// </summary>
        private static bool my_principal_axes(IList<IwVector3d> points, IList<double> weights, out IwVector3d centroid, Span<IwVector3d> axes)
        {
            centroid = new IwVector3d(0.0, 0.0, 0.0);
            IwMatrix covariance = GetCovarianceMatrix3x3(points, weights);
            if (covariance == null)
                return false;
            double total = 0.0;
            for (int i = 0; i < points.Count; i++)
            {
                double w = weights != null && i < weights.Count ? weights[i] : 1.0;
                total += w;
                centroid = centroid + points[i] * w;
            }
            centroid = centroid * (1.0 / total);
            double largest = 0.0;
            for (int r = 0; r < 3; r++)
                for (int k = 0; k < 3; k++)
                    largest = Math.Max(largest, Math.Abs(covariance[r, k]));
            if (!(largest > 1e-300))
                return false;
            Eigen[] eigen = covariance.ComputeEigenVectors();
            if (eigen == null || eigen.Length != 3)
                return false;
            var sorted = eigen.OrderBy(e => e.Value).ToArray();
            for (int i = 0; i < 3; i++)
            {
                IwVector3d? v = sorted[i].Vector.Get3dVector();
                if (!v.HasValue || !(v.Value.Length() > 0.0))
                    return false;
                axes[i] = v.Value.Unit();
            }
            return true;
        }

        /// <summary>
        /// The plane closest to the (weighted) points in the least-squares sense: through their
        /// centroid, normal along the least spread.
        /// </summary>
        public static bool BestFitPlane(List<IwVector3d> points, List<double> weights, out IwVector3d rNormal, out IwVector3d rPointOnPlane)
        {
            Span<IwVector3d> axes = stackalloc IwVector3d[3];
            rNormal = new IwVector3d(0.0, 0.0, 1.0);
            if (!my_principal_axes(points, weights, out rPointOnPlane, axes))
                return false;
            rNormal = axes[0];
            return true;
        }

        /// <summary>
        /// The line closest to the points in the least-squares sense: through their centroid,
        /// along the largest spread.
        /// </summary>
        public static bool BestFitLine(List<IwVector3d> points, out IwVector3d rPoint, out IwVector3d rDirection)
        {
            Span<IwVector3d> axes = stackalloc IwVector3d[3];
            rDirection = new IwVector3d(1.0, 0.0, 0.0);
            if (!my_principal_axes(points, null, out rPoint, axes))
                return false;
            rDirection = axes[2];
            return true;
        }

        #endregion

        #region circles and conics

        /// <summary>
        /// The points of the arc (centre, unit axes, radius, interval in degrees) that can be the
        /// farthest along and against the direction: the interior extrema of the projection (at
        /// atan2(d.Y, d.X) and half a turn on), and the arc ends unless both extrema are inside.
        /// </summary>
        public static void ExtremaCandidatePointsOfCircularArc(in IwVector3d center, in IwVector3d xAxis, in IwVector3d yAxis, double radius,
            in IwExtent1d intervalDeg, in IwVector3d direction, out int nCandidates, Span<IwVector3d> points)
        {
            double cx = direction.Dot(xAxis), cy = direction.Dot(yAxis);
            IwVector3d c0 = center, x0 = xAxis, y0 = yAxis;
            IwVector3d Point(double deg)
            {
                double a = IwMath.DegreesToRadians(deg);
                return c0 + x0 * (radius * Math.Cos(a)) + y0 * (radius * Math.Sin(a));
            }
            nCandidates = 0;
            int interior = 0;
            if (cx != 0.0 || cy != 0.0)
            {
                double extremum = IwMath.RadiansToDegrees(Math.Atan2(cy, cx));
                for (int k = 0; k < 2; k++)
                {
                    double angle = extremum + 180.0 * k;
                    // Bring the angle to the first turn at or after the start.
                    angle -= 360.0 * Math.Floor((angle - intervalDeg.Min) / 360.0);
                    if (angle <= intervalDeg.Max)
                    {
                        points[nCandidates++] = Point(angle);
                        interior++;
                    }
                }
            }
            if (interior < 2)
            {
                points[nCandidates++] = Point(intervalDeg.Min);
                if (interior == 0)
                    points[nCandidates++] = Point(intervalDeg.Max);
                else
                {
                    // One extremum inside: the other extreme is at one of the ends; keep the one
                    // farther from the interior one along the direction.
                    IwVector3d start = Point(intervalDeg.Min), end = Point(intervalDeg.Max);
                    double inner = points[0].Dot(direction);
                    if (Math.Abs(end.Dot(direction) - inner) > Math.Abs(start.Dot(direction) - inner))
                        points[nCandidates - 1] = end;
                }
            }
        }

        /// <summary>
        /// The points where the circle (radius, centre, normal) meets the plane: 0, 1 (touching)
        /// or 2; int.MaxValue when the circle lies in the plane.
        /// </summary>
        public static void CirclePlaneIntersect(double tol, double radius, in IwVector3d center, in IwVector3d normal, in IwVector3d planePoint,
            in IwVector3d planeNormal, out int nIntersections, Span<IwVector3d> points)
        {
            nIntersections = 0;
            IwVector3d n = normal.Unit(), m = planeNormal.Unit();
            IwVector3d lineDir = n.CrossProduct(m);
            double sin = lineDir.Length();
            double height = (center - planePoint).Dot(m);
            if (sin <= 1e-12)
            {
                if (Math.Abs(height) <= tol)
                    nIntersections = int.MaxValue;
                return;
            }
            lineDir = lineDir * (1.0 / sin);
            // In the circle's plane, the direction towards the cutting line.
            IwVector3d towards = lineDir.CrossProduct(n);
            double rate = towards.Dot(m);
            double offset = -height / rate;
            IwVector3d foot = center + towards * offset;
            double reach = radius * radius - offset * offset;
            if (reach < 0.0)
            {
                if (Math.Abs(Math.Abs(offset) - radius) <= tol)
                {
                    points[0] = center + towards * (Math.Sign(offset) * radius);
                    nIntersections = 1;
                }
                return;
            }
            double half = Math.Sqrt(reach);
            if (half <= tol)
            {
                points[0] = foot;
                nIntersections = 1;
                return;
            }
            points[0] = foot - lineDir * half;
            points[1] = foot + lineDir * half;
            nIntersections = 2;
        }

        /// <summary>
        /// The circle through p1 leaving it along t1 that passes through p2: its frame (origin at
        /// the centre, x towards p1, y along t1), radius and the angles (degrees) of p1 (0) and p2.
        /// rbIsCircle is false when p2 lies on the tangent line or the circle's tangent at p2 is
        /// more than approxFactor degrees off t2.
        /// </summary>
        public static void CircleFromPointsTangents(in IwVector3d p1, in IwVector3d t1, in IwVector3d p2, in IwVector3d t2, double approxFactor,
            out bool rbIsCircle, ref IwAxis2Placement rPlacement, out double rdRadius, out double rdStartAngle, out double rdEndAngle)
        {
            rbIsCircle = false;
            rdRadius = rdStartAngle = rdEndAngle = 0.0;
            IwVector3d d = p2 - p1;
            if (!(t1.Length() > 0.0) || !(d.Length() > 0.0))
                return;
            IwVector3d tangent = t1.Unit();
            IwVector3d across = d - tangent * d.Dot(tangent);
            double acrossLength = across.Length();
            if (acrossLength <= 1e-12 * d.Length())
                return;
            IwVector3d toCenter = across * (1.0 / acrossLength);
            double s = d.Dot(d) / (2.0 * d.Dot(toCenter));
            IwVector3d center = p1 + toCenter * s;
            rdRadius = Math.Abs(s);
            IwVector3d x = (p1 - center).Unit();
            IwVector3d y = tangent;
            IwVector3d z = x.CrossProduct(y);
            IwVector3d r2 = p2 - center;
            double end = IwMath.RadiansToDegrees(Math.Atan2(r2.Dot(y), r2.Dot(x)));
            if (end <= 0.0)
                end += 360.0;
            IwVector3d circleTangent = z.CrossProduct(r2).Unit();
            if (t2.Length() > 0.0 && circleTangent.AngleBetweenInDegrees(t2) > approxFactor)
                return;
            rPlacement = new IwAxis2Placement(center, x, y);
            rdStartAngle = 0.0;
            rdEndAngle = end;
            rbIsCircle = true;
        }

        /// <summary>
        /// The points where the line meets the branch (x > 0) of the hyperbola
        /// x^2/a^2 - y^2/b^2 = 1 of the frame: in its plane the roots of the quadratic of
        /// the line; across it, the crossing point when it is within the tolerance of the branch.
        /// </summary>
        public static void LineHyperbolaIntersect(in IwVector3d linePoint, in IwVector3d lineVec, in IwVector3d origin, in IwVector3d xAxis,
            in IwVector3d yAxis, double a, double b, double tol, out int nIntersections, Span<IwVector3d> points)
        {
            nIntersections = 0;
            IwVector3d z = xAxis.CrossProduct(yAxis).Unit();
            if (!LinePlaneIntersect(linePoint, lineVec, origin, z, out double t, out bool coplanar))
                return;
            if (!coplanar)
            {
                IwVector3d p = linePoint + lineVec * t;
                if (my_hyperbola_distance(p, origin, xAxis, yAxis, a, b) <= tol)
                    points[nIntersections++] = p;
                return;
            }
            IwVector3d rel = linePoint - origin;
            double px = rel.Dot(xAxis), py = rel.Dot(yAxis), vx = lineVec.Dot(xAxis), vy = lineVec.Dot(yAxis);
            double qa = vx * vx / (a * a) - vy * vy / (b * b);
            double qb = 2.0 * (px * vx / (a * a) - py * vy / (b * b));
            double qc = px * px / (a * a) - py * py / (b * b) - 1.0;
            Span<double> roots = stackalloc double[2];
            int count = 0;
            if (Math.Abs(qa) <= 1e-14 * (Math.Abs(qb) + Math.Abs(qc) + 1e-300))
            {
                if (qb != 0.0)
                    roots[count++] = -qc / qb;
            }
            else
            {
                double disc = qb * qb - 4.0 * qa * qc;
                if (disc >= 0.0)
                {
                    double sq = Math.Sqrt(disc);
                    roots[count++] = (-qb - sq) / (2.0 * qa);
                    if (sq > 0.0)
                        roots[count++] = (-qb + sq) / (2.0 * qa);
                }
            }
            for (int i = 0; i < count; i++)
            {
                IwVector3d p = linePoint + lineVec * roots[i];
                if ((p - origin).Dot(xAxis) > 0.0 && my_hyperbola_distance(p, origin, xAxis, yAxis, a, b) <= Math.Max(tol, 1e-9 * (a + b)))
                    points[nIntersections++] = p;
            }
        }

        /// <summary>
        /// The points common to the branch (x > 0) of a hyperbola and an ellipse (frames, semi
        /// axes): in one plane, the sign changes (and tangent touches) of the hyperbola's equation
        /// along the ellipse, refined by bisection; in crossing planes, the points of the planes'
        /// common line on both.
        /// </summary>
        public static void EllipseHyperbolaIntersect(in IwVector3d hOrigin, in IwVector3d hXAxis, in IwVector3d hYAxis, double a, double b,
            in IwVector3d eOrigin, in IwVector3d eXAxis, in IwVector3d eYAxis, double ra, double rb, double tol,
            out int nIntersections, Span<IwVector3d> points)
        {
            nIntersections = 0;
            IwVector3d hz = hXAxis.CrossProduct(hYAxis).Unit();
            IwVector3d ez = eXAxis.CrossProduct(eYAxis).Unit();
            IwVector3d lineDir = hz.CrossProduct(ez);
            if (lineDir.Length() > 1e-9)
            {
                // The two planes meet in a line: its points on both curves.
                IwVector3d dir = lineDir.Unit();
                IwVector3d inE = dir.CrossProduct(ez);
                LinePlaneIntersect(eOrigin, inE, hOrigin, hz, out double s, out _);
                IwVector3d linePoint = eOrigin + inE * s;
                Span<IwVector3d> onHyperbola = stackalloc IwVector3d[2];
                LineHyperbolaIntersect(linePoint, dir, hOrigin, hXAxis, hYAxis, a, b, tol, out int count, onHyperbola);
                for (int i = 0; i < count && nIntersections < points.Length; i++)
                    if (my_ellipse_distance(onHyperbola[i], eOrigin, eXAxis, eYAxis, ra, rb) <= tol)
                        points[nIntersections++] = onHyperbola[i];
                return;
            }
            if (Math.Abs((eOrigin - hOrigin).Dot(hz)) > tol)
                return;

            // Same plane: f(theta) = x^2/a^2 - y^2/b^2 - 1 along the ellipse, on the branch x > 0.
            IwVector3d eo = eOrigin, ex = eXAxis, ey = eYAxis, ho = hOrigin, hx = hXAxis, hy = hYAxis;
            double F(double theta, out IwVector3d p)
            {
                p = eo + ex * (ra * Math.Cos(theta)) + ey * (rb * Math.Sin(theta));
                IwVector3d rel = p - ho;
                double x = rel.Dot(hx), y = rel.Dot(hy);
                return x > 0.0 ? x * x / (a * a) - y * y / (b * b) - 1.0 : double.NaN;
            }
            const int samples = 720;
            double step = 2.0 * Math.PI / samples;
            double prevTheta = 0.0;
            double prev = F(0.0, out _);
            for (int i = 1; i <= samples && nIntersections < points.Length; i++)
            {
                double theta = i * step;
                double value = F(theta, out IwVector3d p);
                if (!double.IsNaN(prev) && !double.IsNaN(value))
                {
                    if (value == 0.0)
                    {
                        points[nIntersections++] = p;
                    }
                    else if (prev * value < 0.0)
                    {
                        double lo = prevTheta, hi = theta, flo = prev;
                        for (int k = 0; k < 60; k++)
                        {
                            double mid = 0.5 * (lo + hi);
                            double fm = F(mid, out _);
                            if (double.IsNaN(fm) || fm * flo > 0.0)
                            {
                                lo = mid;
                                flo = fm;
                            }
                            else
                                hi = mid;
                        }
                        F(0.5 * (lo + hi), out IwVector3d root);
                        points[nIntersections++] = root;
                    }
                    else if (i >= 2)
                    {
                        // A tangent touch: a local minimum of |f| close enough to the curve.
                        double before = F(prevTheta - step, out _);
                        if (!double.IsNaN(before) && Math.Abs(prev) < Math.Abs(before) && Math.Abs(prev) < Math.Abs(value))
                        {
                            F(prevTheta, out IwVector3d touch);
                            if (my_hyperbola_distance(touch, hOrigin, hXAxis, hYAxis, a, b) <= tol)
                                points[nIntersections++] = touch;
                        }
                    }
                }
                prev = value;
                prevTheta = theta;
            }
        }

        /// <summary>The distance from the point to the hyperbola branch's point of the same hyperbolic angle.</summary>
        private static double my_hyperbola_distance(in IwVector3d p, in IwVector3d origin, in IwVector3d xAxis, in IwVector3d yAxis, double a, double b)
        {
            IwVector3d rel = p - origin;
            double y = rel.Dot(yAxis);
            double u = Math.Asinh(y / b);
            IwVector3d onCurve = origin + xAxis * (a * Math.Cosh(u)) + yAxis * (b * Math.Sinh(u));
            return onCurve.DistanceBetween(p);
        }

        /// <summary>The distance from the point to the ellipse's point of the same eccentric angle.</summary>
        private static double my_ellipse_distance(in IwVector3d p, in IwVector3d origin, in IwVector3d xAxis, in IwVector3d yAxis, double ra, double rb)
        {
            IwVector3d rel = p - origin;
            double theta = Math.Atan2(rel.Dot(yAxis) / rb, rel.Dot(xAxis) / ra);
            IwVector3d onCurve = origin + xAxis * (ra * Math.Cos(theta)) + yAxis * (rb * Math.Sin(theta));
            return onCurve.DistanceBetween(p);
        }

        #endregion
    }
}
