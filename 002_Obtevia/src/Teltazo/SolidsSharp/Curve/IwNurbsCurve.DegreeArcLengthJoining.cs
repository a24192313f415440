using System;
using System.Collections.Generic;
using Point3d = Teltazo.SolidsSharp.Core.IwVector3d;

namespace Teltazo.SolidsSharp.Curve
{
    using Core;

    /// <summary>
    /// Degree change, compatibility, arc length, joining, Bezier decomposition, extensions and
    /// unclamping of IwNurbsCurve.
    /// </summary>
    public partial class IwNurbsCurve
    {
        #region re-representation in another spline space

        /// <summary>
        /// The Greville abscissae (control point parameters) of a knot vector.
        /// </summary>
        private static List<double> my_greville(List<double> knots, int degree, int numCtrl)
        {
            var result = new List<double>(numCtrl);
            for (int i = 0; i < numCtrl; i++)
            {
                if (degree == 0)
                {
                    result.Add(0.5 * (knots[i] + knots[i + 1]));
                    continue;
                }
                double sum = 0.0;
                for (int j = 1; j <= degree; j++)
                    sum += knots[i + j];
                result.Add(sum / degree);
            }
            return result;
        }

        /// <summary>
        /// The homogeneous control points, in the space of the given degree and knots, of the
        /// spline that takes this curve's homogeneous values at the Greville abscissae. Exact
        /// when this curve lies in that space; null when the collocation is singular.
        /// </summary>
        private IwVector4d[] my_collocate(int degree, List<double> knots)
        {
            int numCtrl = knots.Count - degree - 1;
            List<double> g = my_greville(knots, degree, numCtrl);
            var basis = new IwNurbsBasis(degree, knots);
            var a = new double[numCtrl, numCtrl];
            var rhs = new IwVector4d[numCtrl];
            for (int k = 0; k < numCtrl; k++)
            {
                my_basis_row(basis, g[k], 0, a, k);
                ComputeHomogeneousPoint(g[k], out rhs[k]);
            }
            return my_solve(a, rhs, out IwVector4d[] control) ? control : null;
        }

        /// <summary>
        /// The homogeneous point (weighted x, y, z and w) at param.
        /// </summary>
        internal void ComputeHomogeneousPoint(double param, out IwVector4d point)
        {
            if (IsRational())
            {
                ComputePoint4d(param, out point);
                return;
            }
            ComputePoint3d(param, out IwVector3d p);
            point = new IwVector4d(p.x, p.y, p.z, 1.0);
        }

        /// <summary>
        /// The distinct knots of the domain with their multiplicities (the ends counted as well).
        /// </summary>
        private void my_distinct_knots(List<double> values, List<int> multiplicities)
        {
            values.Clear();
            multiplicities.Clear();
            List<double> knots = KnotVector;
            for (int i = 0; i < knots.Count; i++)
            {
                if (values.Count > 0 && IwMath.AreSame(values[values.Count - 1], knots[i]))
                    multiplicities[multiplicities.Count - 1]++;
                else
                {
                    values.Add(knots[i]);
                    multiplicities.Add(1);
                }
            }
        }

        private void my_set_from(int degree, List<double> knots, IwVector4d[] control)
        {
            m_basis = new IwNurbsBasis(degree, knots);
            var hPoints = new List<IwVector4d>(control);
            if (m_controlPoints == null)
                m_controlPoints = new List<IwVector3d>();
            if (m_weights == null)
                m_weights = new List<double>();
            SetUsingHControlPoints(hPoints);
        }

        /// <summary>
        /// Raises the degree by t without changing the curve: every knot's multiplicity grows
        /// by t, so the continuity at the knots is kept.
        /// </summary>
        internal void DegreeElevate(int t)
        {
            if (t <= 0)
                return;
            var values = new List<double>();
            var mults = new List<int>();
            my_distinct_knots(values, mults);
            var knots = new List<double>();
            for (int i = 0; i < values.Count; i++)
                for (int k = 0; k < mults[i] + t; k++)
                    knots.Add(values[i]);
            IwVector4d[] control = my_collocate(Degree + t, knots);
            if (control == null)
                throw new IwException("IwNurbsCurve.DegreeElevate: singular collocation");
            my_set_from(Degree + t, knots, control);
        }

        /// <summary>
        /// Lowers the degree by one when the curve of degree - 1 (with each interior knot kept,
        /// its multiplicity capped at the new degree) stays within maximumMovement of this one.
        /// Returns 0 when reduced, 1 when not (the curve is then unchanged).
        /// </summary>
        internal int DegreeReduce(double maximumMovement)
        {
            int p = Degree;
            if (p <= 1)
                return 1;
            var values = new List<double>();
            var mults = new List<int>();
            my_distinct_knots(values, mults);
            var knots = new List<double>();
            for (int i = 0; i < values.Count; i++)
            {
                bool end = i == 0 || i == values.Count - 1;
                int m = end ? p : Math.Min(mults[i], p - 1);
                for (int k = 0; k < m; k++)
                    knots.Add(values[i]);
            }
            IwVector4d[] control = my_collocate(p - 1, knots);
            if (control == null)
                return 1;

            var reduced = new IwNurbsCurve(this);
            reduced.my_set_from(p - 1, knots, control);

            // The deviation is measured at 8 points per knot span.
            IwExtent1d domain = NaturalInterval;
            int samples = 8 * Math.Max(values.Count - 1, 1);
            for (int i = 0; i <= samples; i++)
            {
                double u = domain.Min + (domain.Max - domain.Min) * i / samples;
                EvaluatePoint(u, out IwVector3d a);
                reduced.EvaluatePoint(u, out IwVector3d b);
                if (a.DistanceBetween(b) > maximumMovement)
                    return 1;
            }
            my_set_from(p - 1, knots, control);
            return 0;
        }

        /// <summary>
        /// Gives the curves one degree (the highest), one domain (the first curve's) and one
        /// knot vector, by elevation, reparameterization and knot insertion. Knots closer than
        /// tol count as one.
        /// </summary>
        internal static void MakeCurvesCompatible(List<IwNurbsCurve> curves, double tol)
        {
            if (curves == null || curves.Count < 2)
                return;
            int maxDegree = 0;
            foreach (IwNurbsCurve c in curves)
                maxDegree = Math.Max(maxDegree, c.Degree);
            IwExtent1d domain = curves[0].NaturalInterval;
            foreach (IwNurbsCurve c in curves)
            {
                if (c.Degree < maxDegree)
                    c.DegreeElevate(maxDegree - c.Degree);
                c.EditParameterization(domain);
            }

            // The merged knots: each value (within tol) with the highest multiplicity any curve
            // gives it.
            var mergedValues = new List<double>();
            var mergedMults = new List<int>();
            var values = new List<double>();
            var mults = new List<int>();
            foreach (IwNurbsCurve c in curves)
            {
                c.my_distinct_knots(values, mults);
                for (int i = 0; i < values.Count; i++)
                {
                    int found = mergedValues.FindIndex(v => Math.Abs(v - values[i]) <= tol);
                    if (found < 0)
                    {
                        mergedValues.Add(values[i]);
                        mergedMults.Add(mults[i]);
                    }
                    else if (mults[i] > mergedMults[found])
                        mergedMults[found] = mults[i];
                }
            }

            foreach (IwNurbsCurve c in curves)
            {
                c.my_distinct_knots(values, mults);
                for (int j = 0; j < mergedValues.Count; j++)
                {
                    int found = values.FindIndex(v => Math.Abs(v - mergedValues[j]) <= tol);
                    int have = found < 0 ? 0 : mults[found];
                    double at = found < 0 ? mergedValues[j] : values[found];
                    if (mergedMults[j] > have)
                        c.InsertKnot(at, mergedMults[j] - have);
                }
                c.KnotVector.Sort();
            }

            // Snap every curve's knots onto the first one's, which now have the same count.
            List<double> reference = curves[0].KnotVector;
            foreach (IwNurbsCurve c in curves)
            {
                List<double> k = c.KnotVector;
                if (k.Count != reference.Count)
                    continue;
                for (int i = 0; i < k.Count; i++)
                    k[i] = reference[i];
            }
        }

        #endregion

        #region arc length

        private static readonly double[] s_gaussNodes = { -0.9061798459386640, -0.5384693101056831, 0.0, 0.5384693101056831, 0.9061798459386640 };
        private static readonly double[] s_gaussWeights = { 0.2369268850561891, 0.4786286704993665, 0.5688888888888889, 0.4786286704993665, 0.2369268850561891 };

        private double my_speed(double u)
        {
            Span<IwVector3d> d = stackalloc IwVector3d[2];
            Evaluate(u, 1, true, d);
            return d[1].Length();
        }

        /// <summary>
        /// The arc length from a to b, with a 5-point Gauss rule on numSamples equal parts.
        /// </summary>
        private double my_arc_length(double a, double b, int numSamples)
        {
            if (b <= a)
                return 0.0;
            int parts = Math.Max(numSamples, 1);
            double h = (b - a) / parts;
            double sum = 0.0;
            for (int s = 0; s < parts; s++)
            {
                double mid = a + h * (s + 0.5);
                for (int g = 0; g < 5; g++)
                    sum += s_gaussWeights[g] * my_speed(mid + 0.5 * h * s_gaussNodes[g]);
            }
            return sum * 0.5 * h;
        }

        /// <summary>
        /// The cumulative arc lengths at the ends of the knot spans of the domain: entry i is
        /// the length from the domain start to the end of span i. Each span is integrated on
        /// numSamples parts.
        /// </summary>
        internal void ComputeArcLengthOfSpans(int numSamples, List<double> spanArcLengths)
        {
            spanArcLengths.Clear();
            var values = new List<double>();
            GetDistinctKnots(values);
            double total = 0.0;
            for (int i = 0; i + 1 < values.Count; i++)
            {
                total += my_arc_length(values[i], values[i + 1], numSamples);
                spanArcLengths.Add(total);
            }
        }

        /// <summary>
        /// The arc length from the domain start to param, using the span lengths of
        /// ComputeArcLengthOfSpans for the whole spans before it.
        /// </summary>
        internal void FindArcLength(int numSamples, double param, List<double> spanArcLengths, out double arcLength)
        {
            var values = new List<double>();
            GetDistinctKnots(values);
            param = Math.Clamp(param, values[0], values[values.Count - 1]);
            arcLength = 0.0;
            for (int i = 0; i + 1 < values.Count; i++)
            {
                if (param <= values[i + 1] || i + 2 == values.Count)
                {
                    double before = i > 0 && spanArcLengths != null && spanArcLengths.Count >= i ? spanArcLengths[i - 1]
                        : (i > 0 ? my_arc_length(values[0], values[i], numSamples * i) : 0.0);
                    arcLength = before + my_arc_length(values[i], param, numSamples);
                    return;
                }
            }
        }

        /// <summary>
        /// The parameter at which the arc length from the domain start is arcLength, by Newton
        /// steps safeguarded with bisection inside the span that holds it.
        /// </summary>
        internal double FindParam(double arcLength, List<double> spanArcLengths)
        {
            var values = new List<double>();
            GetDistinctKnots(values);
            if (spanArcLengths == null || spanArcLengths.Count == 0)
            {
                spanArcLengths = new List<double>();
                ComputeArcLengthOfSpans(20, spanArcLengths);
            }
            if (arcLength <= 0.0)
                return values[0];
            if (arcLength >= spanArcLengths[spanArcLengths.Count - 1])
                return values[values.Count - 1];

            int span = 0;
            while (span < spanArcLengths.Count - 1 && spanArcLengths[span] < arcLength)
                span++;
            double spanStart = values[span];
            double lo = spanStart, hi = values[span + 1];
            double startLength = span > 0 ? spanArcLengths[span - 1] : 0.0;
            double target = arcLength - startLength;
            double spanLength = spanArcLengths[span] - startLength;
            double u = lo + (hi - lo) * (spanLength > 0.0 ? target / spanLength : 0.5);
            for (int iter = 0; iter < 50; iter++)
            {
                double f = my_arc_length(spanStart, u, 10) - target;
                if (Math.Abs(f) <= 1e-12 * Math.Max(1.0, spanLength))
                    break;
                if (f > 0.0)
                    hi = u;
                else
                    lo = u;
                double speed = my_speed(u);
                double next = speed > 0.0 ? u - f / speed : 0.5 * (lo + hi);
                if (next <= lo || next >= hi)
                    next = 0.5 * (lo + hi);
                u = next;
            }
            return u;
        }

        /// <summary>
        /// Reparameterizes so the parameter grows with the arc length: each knot span gets a
        /// length equal to its arc length (the control points are kept, so the curve is too).
        /// </summary>
        internal void ReparametrizeWithArcLengthGood()
        {
            var values = new List<double>();
            GetDistinctKnots(values);
            var lengths = new List<double>();
            ComputeArcLengthOfSpans(20, lengths);
            if (lengths.Count == 0 || lengths[lengths.Count - 1] <= 0.0)
                return;

            // Map each distinct domain knot to its cumulative arc length, and move knots outside
            // the domain (periodic curves) by the same offsets as the nearest end.
            var newValues = new List<double>(values.Count) { values[0] };
            for (int i = 0; i < lengths.Count; i++)
                newValues.Add(values[0] + lengths[i]);
            List<double> knots = KnotVector;
            for (int k = 0; k < knots.Count; k++)
            {
                double u = knots[k];
                int idx = values.FindIndex(v => IwMath.AreSame(v, u));
                if (idx >= 0)
                    knots[k] = newValues[idx];
                else if (u < values[0])
                    knots[k] = newValues[0] - (values[0] - u) * (newValues[1] - newValues[0]) / (values[1] - values[0]);
                else
                {
                    int last = values.Count - 1;
                    knots[k] = newValues[last] + (u - values[last]) * (newValues[last] - newValues[last - 1]) / (values[last] - values[last - 1]);
                }
            }
        }

        #endregion

        #region joining, decomposition and extension

        /// <summary>
        /// Appends the curve given by ancillaryKnots/ancillaryCtrlPoints (homogeneous, clamped,
        /// same degree, starting where the first one ends) to keepKnots/keepCtrlPoints: the
        /// joint knot keeps the multiplicity of the degree and the shared point is kept once.
        /// No knot is removed.
        /// </summary>
        internal static void JoinNextCurveNoKnotRemoval(List<double> keepKnots, List<IwVector4d> keepCtrlPoints,
            List<double> ancillaryKnots, List<IwVector4d> ancillaryCtrlPoints)
        {
            int p = keepKnots.Count - keepCtrlPoints.Count - 1;
            keepKnots.RemoveAt(keepKnots.Count - 1);
            // The second curve's parameters continue from the joint.
            double shift = keepKnots[keepKnots.Count - 1] - ancillaryKnots[0];
            for (int i = p + 1; i < ancillaryKnots.Count; i++)
                keepKnots.Add(ancillaryKnots[i] + shift);

            // The homogeneous points of the second curve are scaled so its first weight equals
            // the first curve's last one, which leaves its shape unchanged.
            IwVector4d joint = keepCtrlPoints[keepCtrlPoints.Count - 1];
            double scale = ancillaryCtrlPoints[0].w != 0.0 ? joint.w / ancillaryCtrlPoints[0].w : 1.0;
            for (int i = 1; i < ancillaryCtrlPoints.Count; i++)
                keepCtrlPoints.Add(ancillaryCtrlPoints[i] * scale);
        }

        /// <summary>
        /// Joins otherCurve after curve (both clamped, same degree): the other curve's knots
        /// continue from curve's end, and its start point is merged with curve's end point (the
        /// midpoint is used when they are apart).
        /// </summary>
        internal static void JoinTangentCurves(IwNurbsCurve curve, IwNurbsCurve otherCurve, double positionTol, double angleTol,
            IwContinuityType continuity, out IwNurbsCurve joined)
        {
            var knots = new List<double>(curve.KnotVector);
            var points = new List<IwVector4d>();
            curve.MakeCopyOfHControlPoints(points);
            var otherPoints = new List<IwVector4d>();
            otherCurve.MakeCopyOfHControlPoints(otherPoints);

            IwVector3d end = curve.GetEndPoint();
            IwVector3d start = otherCurve.GetStartPoint();
            if (end.DistanceBetween(start) > positionTol)
            {
                IwVector3d mid = (end + start) * 0.5;
                IwVector4d last = points[points.Count - 1];
                points[points.Count - 1] = new IwVector4d(mid * last.w, last.w);
            }
            if (continuity >= IwContinuityType.GeometricContinuity1 && curve.Degree > 1 && points.Count > 1 && otherPoints.Count > 1)
            {
                // Tangency: the control points next to the joint are put on one line through it,
                // along the mean of the two end directions, at their own distances.
                IwVector3d joint = points[points.Count - 1].HomMap();
                IwVector3d before = points[points.Count - 2].HomMap();
                IwVector3d after = otherPoints[1].HomMap();
                IwVector3d d1 = joint - before, d2 = after - joint;
                double l1 = d1.Length(), l2 = d2.Length();
                if (l1 > 0.0 && l2 > 0.0 && d1.AngleBetweenInRadians(d2) > angleTol)
                {
                    IwVector3d dir = (d1 / l1 + d2 / l2).Unit();
                    double w1 = points[points.Count - 2].w, w2 = otherPoints[1].w;
                    points[points.Count - 2] = new IwVector4d((joint - dir * l1) * w1, w1);
                    otherPoints[1] = new IwVector4d((joint + dir * l2) * w2, w2);
                }
            }
            JoinNextCurveNoKnotRemoval(knots, points, new List<double>(otherCurve.KnotVector), otherPoints);
            joined = new IwNurbsCurve(curve.Degree, knots, points, false);
        }

        /// <summary>
        /// The homogeneous Bezier control points of the knot spans of the domain:
        /// bezierPts[i][s] is control point i of span s. Fills as many spans as the arrays hold.
        /// </summary>
        internal void DecomposeCurve2(ref IwVector4d[][] bezierPts)
        {
            var copy = new IwNurbsCurve(this);
            var values = new List<double>();
            copy.GetDistinctKnots(values);
            int p = Degree;
            for (int i = 1; i + 1 < values.Count; i++)
            {
                int mult = copy.FindKnotMult(values[i]);
                if (mult < p)
                    copy.InsertKnot(values[i], p - mult);
            }
            int first = copy.FindSpan(values[0], true) - p;
            int segments = Math.Min(values.Count - 1, bezierPts[0].Length);
            for (int s = 0; s < segments; s++)
                for (int i = 0; i <= p; i++)
                    bezierPts[i][s] = copy.GetHomCtrlPt(first + s * p + i);
        }

        /// <summary>
        /// The homogeneous control points of the curve point-mirrored in its start (front) or
        /// end point, in reverse order: with the knots mirrored the same way they describe
        /// C'(u) = 2 E - C(2 e - u).
        /// </summary>
        internal static void MirrorCPts(List<double> knots, List<IwVector4d> controlPointsH, bool front, List<IwVector4d> mirrored)
        {
            mirrored.Clear();
            IwVector4d endH = front ? controlPointsH[0] : controlPointsH[controlPointsH.Count - 1];
            IwVector3d e = endH.HomMap();
            for (int i = controlPointsH.Count - 1; i >= 0; i--)
            {
                IwVector4d h = controlPointsH[i];
                // w (2E - X) = 2 w E - wX.
                mirrored.Add(new IwVector4d(2.0 * h.w * e.x - h.x, 2.0 * h.w * e.y - h.y, 2.0 * h.w * e.z - h.z, h.w));
            }
        }

        private IwNurbsCurve my_join_extension(IwVector3d[] bezier, double length, bool front)
        {
            int p = Degree;
            double end = front ? KnotVector[0] : KnotVector[NumberKnots - 1];
            double w = front ? GetHomStartPoint().w : GetHomEndPoint().w;
            var extKnots = new List<double>(2 * (p + 1));
            for (int i = 0; i <= p; i++)
                extKnots.Add(front ? end - length : end);
            for (int i = 0; i <= p; i++)
                extKnots.Add(front ? end : end + length);
            var extPoints = new List<IwVector4d>(p + 1);
            foreach (IwVector3d q in bezier)
                extPoints.Add(new IwVector4d(q * w, w));

            var knots = new List<double>(KnotVector);
            var points = new List<IwVector4d>();
            MakeCopyOfHControlPoints(points);
            if (front)
            {
                JoinNextCurveNoKnotRemoval(extKnots, extPoints, knots, points);
                return new IwNurbsCurve(p, extKnots, extPoints, false);
            }
            JoinNextCurveNoKnotRemoval(knots, points, extKnots, extPoints);
            return new IwNurbsCurve(p, knots, points, false);
        }

        /// <summary>
        /// The curve extended by a straight piece of parameter length size at its start (front)
        /// or end, along the end derivative, so position and first derivative continue.
        /// </summary>
        internal void LinearExtension(double size, bool front, out IwNurbsCurve extended)
        {
            int p = Degree;
            double at = front ? KnotVector[0] : KnotVector[NumberKnots - 1];
            Span<IwVector3d> d = stackalloc IwVector3d[2];
            Evaluate(at, 1, !front, d);
            var bezier = new IwVector3d[p + 1];
            for (int i = 0; i <= p; i++)
            {
                double f = front ? -(double)(p - i) / p : (double)i / p;
                bezier[i] = d[0] + d[1] * (f * size);
            }
            extended = my_join_extension(bezier, size, front);
        }

        /// <summary>
        /// The curve extended at its start (front) or end by the quadratic that continues its
        /// position, first and second derivative over a parameter length of size (the first
        /// parameterLength of it being the requested part), raised to the curve's degree.
        /// </summary>
        internal IwNurbsCurve G2Extension(double size, bool front, double parameterLength)
        {
            int p = Degree;
            double at = front ? KnotVector[0] : KnotVector[NumberKnots - 1];
            Span<IwVector3d> d = stackalloc IwVector3d[3];
            Evaluate(at, 2, !front, d);
            double length = Math.Max(size, parameterLength);
            IwVector3d b0, b1, b2;
            if (front)
            {
                b0 = d[0] - d[1] * length + d[2] * (0.5 * length * length);
                b1 = d[0] - d[1] * (0.5 * length);
                b2 = d[0];
            }
            else
            {
                b0 = d[0];
                b1 = d[0] + d[1] * (0.5 * length);
                b2 = d[0] + d[1] * length + d[2] * (0.5 * length * length);
            }

            // Degree elevation of the quadratic Bezier to degree p.
            var bezier = new IwVector3d[p + 1];
            IwVector3d[] q = { b0, b1, b2 };
            for (int i = 0; i <= p; i++)
            {
                IwVector3d sum = IwVector3d.Zero;
                for (int j = Math.Max(0, i - (p - 2)); j <= Math.Min(2, i); j++)
                {
                    double c = my_binomial(2, j) * my_binomial(p - 2, i - j) / my_binomial(p, i);
                    sum = sum + q[j] * c;
                }
                bezier[i] = sum;
            }
            return my_join_extension(bezier, length, front);
        }

        private static double my_binomial(int n, int k)
        {
            if (k < 0 || k > n)
                return 0.0;
            double r = 1.0;
            for (int i = 1; i <= k; i++)
                r = r * (n - k + i) / i;
            return r;
        }

        /// <summary>
        /// Changes the control points so the curve stays the same on the unclamped knot vector
        /// newKnots (whose end knots ComputeUnClampKnotVec moved out), at the start (bOnLeft) or
        /// the end. lastCtlPntIdx is the index of the last control point.
        /// </summary>
        internal static IwStatus UnClampCrv(bool bOnLeft, List<Point3d> ctlPnts, List<double> newKnots, int lDegree, int lastCtlPntIdx)
        {
            return UnClampCrv(bOnLeft, ctlPnts, newKnots, lDegree, lastCtlPntIdx, null);
        }

        /// <summary>
        /// As UnClampCrv for weighted points with their weights (changed alike).
        /// </summary>
        internal static IwStatus UnClampCrv(bool bOnLeft, List<Point3d> ctlPnts, List<double> newKnots, int lDegree, int lastCtlPntIdx, List<double> weights)
        {
            int p = lDegree;
            int n = lastCtlPntIdx;
            List<double> u = newKnots;
            if (u.Count < n + p + 2 || ctlPnts.Count <= n)
                return IwStatus.Error;
            bool rational = weights != null && weights.Count > n;
            for (int i = 0; i <= p - 2; i++)
            {
                if (bOnLeft)
                {
                    int k = p - 1;
                    for (int j = i; j >= 0; j--)
                    {
                        double den = u[p + j + 1] - u[k];
                        if (den == 0.0)
                            return IwStatus.Error;
                        double alfa = (u[p] - u[k]) / den;
                        if (alfa == 1.0)
                            return IwStatus.Error;
                        ctlPnts[j] = (ctlPnts[j] - ctlPnts[j + 1] * alfa) / (1.0 - alfa);
                        if (rational)
                            weights[j] = (weights[j] - alfa * weights[j + 1]) / (1.0 - alfa);
                        k--;
                    }
                }
                else
                {
                    for (int j = i; j >= 0; j--)
                    {
                        double den = u[n - j + i + 2] - u[n - j];
                        if (den == 0.0)
                            return IwStatus.Error;
                        double alfa = (u[n + 1] - u[n - j]) / den;
                        if (alfa == 0.0)
                            return IwStatus.Error;
                        ctlPnts[n - j] = (ctlPnts[n - j] - ctlPnts[n - j - 1] * (1.0 - alfa)) / alfa;
                        if (rational)
                            weights[n - j] = (weights[n - j] - (1.0 - alfa) * weights[n - j - 1]) / alfa;
                    }
                }
            }
            return IwStatus.Success;
        }

        #endregion
    }
}
