using System;
using System.Collections.Generic;
using Obtevia.Utils;

namespace Teltazo.SolidsSharp.Curve
{
    using Core;

    /// <summary>
    /// Evaluation, rationality, bounds, transforms, reparameterization and the plain creators of
    /// IwNurbsCurve. Control points are stored weighted (w * P) when the curve has weights, and
    /// the weight list is empty for a non-rational curve.
    /// </summary>
    public partial class IwNurbsCurve
    {
        /// <summary>
        /// True when the curve carries weights.
        /// </summary>
        internal bool IsRational()
        {
            return m_weights != null && m_weights.Count > 0;
        }

        /// <summary>
        /// Splits 4d control points into the stored weighted points and weights. With
        /// isEuclidianForm the input x, y, z are Euclidean and are multiplied by w; otherwise
        /// they are already weighted. When every weight is 1 the weight list is left empty.
        /// </summary>
        internal static void Calculate3dCPtsWs(List<IwVector4d> controlPoints, List<IwVector3d> points, List<double> weights, bool isEuclidianForm)
        {
            points.Clear();
            weights.Clear();
            bool allOne = true;
            foreach (IwVector4d cp in controlPoints)
            {
                double w = cp.w;
                if (isEuclidianForm)
                    points.Add(new IwVector3d(cp.x * w, cp.y * w, cp.z * w));
                else
                    points.Add(new IwVector3d(cp.x, cp.y, cp.z));
                weights.Add(w);
                if (!IwMath.AreSame(w, 1.0))
                    allOne = false;
            }
            if (allOne)
                weights.Clear();
        }

        private int my_ctrl_index(int index)
        {
            int count = m_controlPoints.Count;
            if (index >= 0 && index < count)
                return index;
            // Only a periodic curve evaluated off its domain reaches here; its points wrap.
            int limit = m_basis.m_isPeriodic ? count - Degree : count;
            if (limit <= 0)
                return Math.Clamp(index, 0, count - 1);
            index %= limit;
            if (index < 0)
                index += limit;
            return index;
        }

        private double my_clamp_param(double param)
        {
            List<double> knots = m_basis.m_knots;
            if (param > knots[knots.Count - 1])
                return knots[knots.Count - 1];
            if (param < knots[0])
                return knots[0];
            return param;
        }

        /// <summary>
        /// The point of a non-rational curve (for a rational one, the weighted point).
        /// </summary>
        internal void ComputePoint3d(double param, out IwVector3d point3d)
        {
            param = my_clamp_param(param);
            int p = Degree;
            Span<double> basis = stackalloc double[p + 1];
            m_basis.ComputeBasisFcns(param, basis, out int span);
            double x = 0.0, y = 0.0, z = 0.0;
            for (int j = 0; j <= p; j++)
            {
                IwVector3d cp = m_controlPoints[my_ctrl_index(span - p + j)];
                x += basis[j] * cp.x;
                y += basis[j] * cp.y;
                z += basis[j] * cp.z;
            }
            point3d = new IwVector3d(x, y, z);
        }

        /// <summary>
        /// The point and its derivatives up to numDerivatives at param, into
        /// pointAndDerivatives[0..numDerivatives]. fromLeft picks the span to the right of a
        /// knot param lies on (as the basis's FindSpan does); derivatives above the degree are
        /// zero for non-rational curves.
        /// </summary>
        internal void Evaluate(double param, int numDerivatives, bool fromLeft, Span<IwVector3d> pointAndDerivatives)
        {
            param = my_clamp_param(param);
            int p = Degree;
            int n = numDerivatives;
            Span<double> derData = stackalloc double[(n + 1) * (p + 1)];
            var ders = new Span2d<double>(derData, n + 1, p + 1);
            m_basis.ComputeBasisDerivatives(param, fromLeft, n, ders, out int span);

            bool rational = IsRational();
            Span<IwVector3d> aw = stackalloc IwVector3d[n + 1];
            Span<double> w = stackalloc double[n + 1];
            for (int k = 0; k <= n; k++)
            {
                IwVector3d sum = IwVector3d.Zero;
                double wsum = 0.0;
                for (int j = 0; j <= p; j++)
                {
                    int idx = my_ctrl_index(span - p + j);
                    double b = ders[k, j];
                    IwVector3d cp = m_controlPoints[idx];
                    sum.x += b * cp.x;
                    sum.y += b * cp.y;
                    sum.z += b * cp.z;
                    if (rational)
                        wsum += b * m_weights[idx];
                }
                aw[k] = sum;
                w[k] = wsum;
            }

            if (!rational)
            {
                for (int k = 0; k <= n; k++)
                    pointAndDerivatives[k] = aw[k];
                return;
            }

            // C(k) = (A(k) - sum_{i=1..k} binom(k,i) w(i) C(k-i)) / w.
            for (int k = 0; k <= n; k++)
            {
                IwVector3d v = aw[k];
                double binom = 1.0;
                for (int i = 1; i <= k; i++)
                {
                    binom = binom * (k - i + 1) / i;
                    v = v - pointAndDerivatives[k - i] * (binom * w[i]);
                }
                pointAndDerivatives[k] = v / w[0];
            }
        }

        /// <summary>
        /// Evaluates one Bezier span of a decomposed curve: the control points startIndex..
        /// endIndex over the parameter interval. Derivatives above numDerivatives (at most 3)
        /// are returned as zero.
        /// </summary>
        internal void EvaluateBezier(double param, int numDerivatives, IwExtent1d interval, int startIndex, int endIndex,
            out IwVector3d point, out IwVector3d first, out IwVector3d second, out IwVector3d third)
        {
            int deg = endIndex - startIndex;
            double length = interval.Max - interval.Min;
            double t = length > 0.0 ? (param - interval.Min) / length : 0.0;
            bool rational = IsRational();

            // de Casteljau on the homogeneous points, keeping the last columns for the
            // derivatives (the forward differences of the reduced nets).
            int nd = Math.Min(Math.Max(numDerivatives, 0), 3);
            Span<IwVector4d> net = stackalloc IwVector4d[deg + 1];
            for (int i = 0; i <= deg; i++)
            {
                IwVector3d cp = m_controlPoints[startIndex + i];
                net[i] = new IwVector4d(cp.x, cp.y, cp.z, rational ? m_weights[startIndex + i] : 1.0);
            }
            Span<IwVector4d> hd = stackalloc IwVector4d[4];
            for (int k = 0; k < 4; k++)
                hd[k] = new IwVector4d(0.0, 0.0, 0.0, 0.0);

            // Reduce the net to degree nd; then the k-th derivative is
            // deg!/(deg-k)! times the k-th forward difference of the remaining points.
            int level = deg;
            while (level > nd)
            {
                for (int i = 0; i < level; i++)
                    net[i] = net[i] * (1.0 - t) + net[i + 1] * t;
                level--;
            }
            int used = Math.Min(nd, deg);
            for (int k = 0; k <= used; k++)
            {
                // Forward difference of order k of net[0..level] reduced to one point.
                Span<IwVector4d> diff = stackalloc IwVector4d[level + 1];
                for (int i = 0; i <= level; i++)
                    diff[i] = net[i];
                for (int r = 0; r < k; r++)
                    for (int i = 0; i < level - r; i++)
                        diff[i] = diff[i + 1] - diff[i];
                // Evaluate the remaining polynomial of degree level - k at t.
                for (int r = level - k; r > 0; r--)
                    for (int i = 0; i < r; i++)
                        diff[i] = diff[i] * (1.0 - t) + diff[i + 1] * t;
                double factor = 1.0;
                for (int r = 0; r < k; r++)
                    factor *= deg - r;
                hd[k] = diff[0] * factor;
            }

            // Back to the curve's parameter: each derivative order divides by the span length.
            Span<IwVector3d> a = stackalloc IwVector3d[4];
            Span<double> wd = stackalloc double[4];
            double scale = 1.0;
            for (int k = 0; k < 4; k++)
            {
                if (k > 0)
                    scale = length > 0.0 ? scale / length : 0.0;
                a[k] = new IwVector3d(hd[k].x, hd[k].y, hd[k].z) * scale;
                wd[k] = hd[k].w * scale;
            }
            Span<IwVector3d> c = stackalloc IwVector3d[4];
            for (int k = 0; k < 4; k++)
            {
                if (!rational)
                {
                    c[k] = a[k];
                    continue;
                }
                IwVector3d v = a[k];
                double binom = 1.0;
                for (int i = 1; i <= k; i++)
                {
                    binom = binom * (k - i + 1) / i;
                    v = v - c[k - i] * (binom * wd[i]);
                }
                c[k] = v / wd[0];
            }
            point = c[0];
            first = nd >= 1 ? c[1] : IwVector3d.Zero;
            second = nd >= 2 ? c[2] : IwVector3d.Zero;
            third = nd >= 3 ? c[3] : IwVector3d.Zero;
        }

        /// <summary>
        /// The box around the Euclidean control points, which holds the curve; null for a curve
        /// without points.
        /// </summary>
        internal IwExtent3d? CalculateBoundingBox()
        {
            var builder = new IwExtent3dBuilder();
            for (int i = 0; i < NumberControlPoints; i++)
                builder.AddPoint(GetEuclidianCtrlPt(i));
            return builder.ToExtent();
        }

        /// <summary>
        /// True when every Euclidean control point lies within d3DTolerance of the first one.
        /// </summary>
        internal bool IsDegenerate(double d3DTolerance = 1e-10)
        {
            if (NumberControlPoints == 0)
                return true;
            IwVector3d first = GetEuclidianCtrlPt(0);
            double tolSq = d3DTolerance * d3DTolerance;
            for (int i = 1; i < NumberControlPoints; i++)
            {
                if (GetEuclidianCtrlPt(i).DistanceBetweenSquared(first) > tolSq)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// The distance from point to the segment from segStart to segEnd.
        /// </summary>
        internal static void Distance(IwVector3d point, IwVector3d segStart, IwVector3d segEnd, out double distance)
        {
            IwVector3d seg = segEnd - segStart;
            double lenSq = seg.LengthSquared();
            if (lenSq <= 0.0)
            {
                distance = point.DistanceBetween(segStart);
                return;
            }
            double t = Math.Clamp((point - segStart).Dot(seg) / lenSq, 0.0, 1.0);
            distance = point.DistanceBetween(segStart + seg * t);
        }

        private void my_map_euclidean_points(Func<IwVector3d, IwVector3d> map)
        {
            bool rational = IsRational();
            for (int i = 0; i < m_controlPoints.Count; i++)
            {
                IwVector3d p = GetEuclidianCtrlPt(i);
                p = map(p);
                m_controlPoints[i] = rational ? p * m_weights[i] : p;
            }
        }

        /// <summary>
        /// Scales the control points by the optional scale (in the curve's own coordinates),
        /// then moves them by the placement.
        /// </summary>
        internal void Transform(IwAxis2Placement placement, IwVector3d? optScale = null)
        {
            my_map_euclidean_points(p =>
            {
                if (optScale.HasValue)
                    p = p.Multiply(optScale.Value);
                return placement.TransformPoint(p);
            });
        }

        /// <summary>
        /// A copy of the curve mirrored in the XY plane of the placement; the parameterization is
        /// kept.
        /// </summary>
        internal void MirrorCurve(in IwAxis2Placement mirrorPlane, out IwNurbsCurve mirrored)
        {
            IwAxis2Placement plane = mirrorPlane;
            mirrored = new IwNurbsCurve(this);
            mirrored.my_map_euclidean_points(p => plane.MirrorPoint(p));
        }

        /// <summary>
        /// The curve projected onto the plane: along a direction (parallel) or towards a centre
        /// (perspective). The perspective map is projective, so it is applied exactly to the
        /// homogeneous control points and the result is rational.
        /// </summary>
        internal void CreatePlaneProjection(IwProjectionType projectionType, IwVector3d planePoint, IwVector3d planeNormal,
            IwVector3d dirOrCenter, out IwNurbsCurve projected)
        {
            projected = new IwNurbsCurve(this);
            if (projectionType == IwProjectionType.Parallel)
            {
                double dn = dirOrCenter.Dot(planeNormal);
                projected.my_map_euclidean_points(p =>
                {
                    double t = (planePoint - p).Dot(planeNormal) / dn;
                    return p + dirOrCenter * t;
                });
                return;
            }

            // P' = C + k (P - C) / ((P - C).n) with k = (Q - C).n; in homogeneous form
            // (wP, w) -> (k (wP - wC) + ((wP - wC).n) C, (wP - wC).n).
            IwVector3d center = dirOrCenter;
            double k = (planePoint - center).Dot(planeNormal);
            var hPoints = new List<IwVector4d>(NumberControlPoints);
            for (int i = 0; i < NumberControlPoints; i++)
            {
                IwVector4d h = GetHomCtrlPt(i);
                IwVector3d rel = new IwVector3d(h.x, h.y, h.z) - center * h.w;
                double wNew = rel.Dot(planeNormal);
                IwVector3d xNew = rel * k + center * wNew;
                hPoints.Add(new IwVector4d(xNew.x, xNew.y, xNew.z, wNew));
            }
            projected.SetUsingHControlPoints(hPoints);
        }

        /// <summary>
        /// Maps the knot vector linearly so the curve's domain becomes the new interval.
        /// </summary>
        internal void EditParameterization(IwExtent1d newInterval)
        {
            IwExtent1d old = NaturalInterval;
            double oldLength = old.Max - old.Min;
            if (oldLength <= 0.0)
                return;
            double scale = (newInterval.Max - newInterval.Min) / oldLength;
            List<double> knots = KnotVector;
            for (int i = 0; i < knots.Count; i++)
                knots[i] = newInterval.Min + (knots[i] - old.Min) * scale;
        }

        /// <summary>
        /// A degree-1 segment from start to end. knots gives the parameter range when it holds
        /// at least two values (its first and last); otherwise the range is 0..1, and knots is
        /// filled with the curve's knot vector.
        /// </summary>
        internal static void CreateLineSegment(IwVector3d start, IwVector3d end, out IwNurbsCurve curve, List<double> knots)
        {
            double t0 = 0.0, t1 = 1.0;
            if (knots != null && knots.Count >= 2 && knots[knots.Count - 1] > knots[0])
            {
                t0 = knots[0];
                t1 = knots[knots.Count - 1];
            }
            var knotVector = new List<double>(4) { t0, t0, t1, t1 };
            curve = new IwNurbsCurve(1, knotVector, new List<IwVector3d>(2) { start, end });
            if (knots != null)
            {
                knots.Clear();
                knots.AddRange(knotVector);
            }
        }

        /// <summary>
        /// True when the Euclidean control points lie within d3DTolerance of one plane (so does
        /// the curve); planePoint is their centre and planeNormal the plane's unit normal. A
        /// straight curve is planar in any plane through it.
        /// </summary>
        internal bool IsPlanar(double d3DTolerance, out IwVector3d planePoint, out IwVector3d planeNormal)
        {
            int count = NumberControlPoints;
            planePoint = IwVector3d.Zero;
            planeNormal = IwVector3d.UnitZ;
            if (count == 0)
                return false;
            for (int i = 0; i < count; i++)
                planePoint = planePoint + GetEuclidianCtrlPt(i);
            planePoint = planePoint / count;

            // The normal is the largest cross product of two chords from the farthest point.
            IwVector3d p0 = GetEuclidianCtrlPt(0);
            int far = 0;
            double farDist = -1.0;
            for (int i = 1; i < count; i++)
            {
                double d = GetEuclidianCtrlPt(i).DistanceBetweenSquared(p0);
                if (d > farDist)
                {
                    farDist = d;
                    far = i;
                }
            }
            IwVector3d axis = GetEuclidianCtrlPt(far) - p0;
            double best = 0.0;
            for (int i = 1; i < count; i++)
            {
                IwVector3d cross = axis.CrossProduct(GetEuclidianCtrlPt(i) - p0);
                double len = cross.Length();
                if (len > best)
                {
                    best = len;
                    planeNormal = cross / len;
                }
            }
            if (best <= 0.0 || axis.Length() <= 0.0 || best / axis.Length() <= d3DTolerance)
            {
                // All points on one line (or one point): any plane through it will do.
                if (axis.Length() > 0.0)
                    axis.MakeUnitOrthoVectors(null, out _, out planeNormal, out _);
                return true;
            }
            for (int i = 0; i < count; i++)
            {
                if (Math.Abs((GetEuclidianCtrlPt(i) - planePoint).Dot(planeNormal)) > d3DTolerance)
                    return false;
            }
            return true;
        }
    }
}
