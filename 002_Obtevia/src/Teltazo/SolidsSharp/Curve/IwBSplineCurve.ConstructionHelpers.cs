using System;
using System.Collections.Generic;
using Obtevia;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Curve
{
    /// <summary>
    /// Construction helpers of B-spline curves: point curves, joining, interpolation,
    /// reconstruction, non-rational approximation, arcs as cubic Beziers, ellipse recognition.
    /// </summary>
    public partial class IwBSplineCurve
    {
        #region point curves

        /// <summary>
        /// A degenerate curve at the point with numberOfPoints coincident control points (at least
        /// two; degree numberOfPoints - 1, at most 3) on uniform clamped knots over [0,1], so it
        /// can stand in for a collapsed curve of that many points.
        /// </summary>
        public static IwBSplineCurve CreatePointCurve(in IwVector3d point, int numberOfPoints = 2)
        {
            int count = Math.Max(numberOfPoints, 2);
            int degree = Math.Min(count - 1, IwConstants.IW_SP_DEFAULT_DEGREE);
            var points = new List<IwVector3d>(count);
            for (int i = 0; i < count; i++)
                points.Add(point);
            int numDistinct = count - degree + 1;
            var knots = new List<double>(numDistinct);
            var multiplicities = new List<int>(numDistinct);
            for (int i = 0; i < numDistinct; i++)
            {
                knots.Add((double)i / (numDistinct - 1));
                multiplicities.Add(i == 0 || i == numDistinct - 1 ? degree + 1 : 1);
            }
            CreateCanonical(IwConstants.IW_SP_3D, degree, points, IwBSplineCurveForm.Unspecified, multiplicities, knots,
                IwKnotType.UnspecifiedKnots, null, null, out IwBSplineCurve curve, true);
            return curve;
        }

        /// <summary>
        /// The point curve of CreatePointCurve, in a checkout.
        /// </summary>
        public static ManagedObjectPool.Checkout PooledCreatePointCurve(in IwVector3d point, int numberOfPoints, out IwBSplineCurve curve)
        {
            curve = CreatePointCurve(point, numberOfPoints);
            return new ManagedObjectPool.Checkout { Object = curve };
        }

        #endregion

        #region joining

        /// <summary>
        /// One curve made of the curves in order, each reversed first when its orientation is
        /// false. The curves are copied, clamped and raised to the highest degree; each one's
        /// parameter continues from the previous end, and the joint keeps a knot of multiplicity
        /// equal to the degree (at a gap the joint point is the midpoint of the two ends). Knots
        /// the joined curve does not need are removed. Null for an empty list.
        /// </summary>
        public static IwBSplineCurve CreateByJoining(List<IwBSplineCurve> crCurves, List<bool> cpOrientations = null)
        {
            if (crCurves == null || crCurves.Count == 0)
                return null;
            var nurbs = new List<IwNurbsCurve>(crCurves.Count);
            byte dimension = 2;
            int degree = 1;
            double size = 0.0;
            for (int i = 0; i < crCurves.Count; i++)
            {
                // The source's NURBS data is made first (some curves build it lazily), so the copy
                // has it.
                _ = crCurves[i].NurbsCurve;
                var copy = new IwBSplineCurve(crCurves[i]);
                if (cpOrientations != null && i < cpOrientations.Count && !cpOrientations[i])
                {
                    IwExtent1d natural = copy.NaturalInterval;
                    IwExtent1d reversed = natural;
                    copy.ReverseParameterization(natural, ref reversed);
                }
                copy.ClampEnds();
                dimension = Math.Max(dimension, copy.Dimension);
                degree = Math.Max(degree, copy.NurbsCurve.Degree);
                IwExtent3d? box = copy.CalculateBoundingBox(copy.NaturalInterval);
                if (box.HasValue)
                    size = Math.Max(size, box.Value.DiagonalVector.Length());
                nurbs.Add(copy.NurbsCurve);
            }
            foreach (IwNurbsCurve nurb in nurbs)
                nurb.DegreeElevate(degree - nurb.Degree);

            var knots = new List<double>(nurbs[0].KnotVector);
            var points = new List<IwVector4d>();
            nurbs[0].MakeCopyOfHControlPoints(points);
            for (int i = 1; i < nurbs.Count; i++)
            {
                var nextPoints = new List<IwVector4d>();
                nurbs[i].MakeCopyOfHControlPoints(nextPoints);
                IwVector4d last = points[points.Count - 1];
                IwVector3d end = last.HomMap();
                IwVector3d start = nextPoints[0].HomMap();
                if (end.DistanceBetween(start) > 0.0)
                {
                    IwVector3d mid = (end + start) * 0.5;
                    points[points.Count - 1] = new IwVector4d(mid * last.w, last.w);
                }
                IwNurbsCurve.JoinNextCurveNoKnotRemoval(knots, points, new List<double>(nurbs[i].KnotVector), nextPoints);
            }
            var joined = new IwNurbsCurve(degree, knots, points, false);
            joined.RemoveExtraKnots(1e-10 * Math.Max(size, 1.0));
            return new IwBSplineCurve(dimension, joined);
        }

        /// <summary>
        /// The joined curve of CreateByJoining, in a checkout.
        /// </summary>
        public static ManagedObjectPool.Checkout PooledCreateByJoining(List<IwBSplineCurve> crCurves, List<bool> cpOrientations,
            out IwBSplineCurve rpJoinedCurve)
        {
            rpJoinedCurve = CreateByJoining(crCurves, cpOrientations);
            return new ManagedObjectPool.Checkout { Object = rpJoinedCurve };
        }

        #endregion

        #region interpolation and reconstruction

        /// <summary>
        /// Parameters over [0,1] for the points: uniform, by chord length or centripetal (square
        /// roots of the chords). Coincident points all around fall back to uniform.
        /// </summary>
        internal static List<double> ComputeParameters(IList<IwVector3d> points, IwCurveParameterizationType eParameterization)
        {
            int n = points.Count - 1;
            var result = new List<double>(n + 1);
            var steps = new double[Math.Max(n, 0)];
            double total = 0.0;
            for (int k = 1; k <= n; k++)
            {
                double d = points[k].DistanceBetween(points[k - 1]);
                steps[k - 1] = eParameterization switch
                {
                    IwCurveParameterizationType.Uniform => 1.0,
                    IwCurveParameterizationType.Centripetal => Math.Sqrt(d),
                    _ => d
                };
                total += steps[k - 1];
            }
            result.Add(0.0);
            double acc = 0.0;
            for (int k = 1; k <= n; k++)
            {
                acc += total > 0.0 ? steps[k - 1] / total : 1.0 / n;
                result.Add(k == n ? 1.0 : acc);
            }
            return result;
        }

        /// <summary>
        /// The curve of the given degree through the points: at the given parameters, or at
        /// parameters of the given type over [0,1]; with the optional first derivatives at the
        /// ends. A closed curve (bClosed) is interpolated through the points and back to the first
        /// one, with the ends' derivatives matched: the points are wrapped by a degree's worth on
        /// each side, interpolated open, and the middle part kept. rpCurve is null when the
        /// system is singular or there are fewer than two points.
        /// </summary>
        public static void InterpolatePoints(List<IwVector3d> crPoints, List<double> cpOptParameters, int lDegree,
            IwVector3d? cpOptStartTangent, IwVector3d? cpOptEndTangent, bool bClosed, IwCurveParameterizationType eParameterization,
            out IwBSplineCurve rpCurve)
        {
            rpCurve = null;
            if (crPoints == null || crPoints.Count < 2)
                return;
            var points = new List<IwVector3d>(crPoints);
            List<double> parameters = cpOptParameters != null && cpOptParameters.Count == points.Count
                ? new List<double>(cpOptParameters) : null;

            if (bClosed)
            {
                // Drop a repeated closing point; the wrap adds the closure.
                if (points.Count > 2 && points[0].DistanceBetween(points[points.Count - 1]) <= IwConstants.IW_SP_MIN_DISTANCE)
                {
                    points.RemoveAt(points.Count - 1);
                    parameters?.RemoveAt(parameters.Count - 1);
                }
                int count = points.Count;
                int wrap = Math.Min(Math.Max(lDegree, 1), count);
                // Parameters of the closed polygon: the closing chord gets its own step.
                var closedPoints = new List<IwVector3d>(points) { points[0] };
                List<double> closedParameters = parameters != null
                    ? new List<double>(parameters) { parameters[count - 1] + (parameters[count - 1] - parameters[0]) / Math.Max(count - 1, 1) }
                    : ComputeParameters(closedPoints, eParameterization);
                double period = closedParameters[count] - closedParameters[0];
                var wrappedPoints = new List<IwVector3d>(count + 2 * wrap + 1);
                var wrappedParameters = new List<double>(count + 2 * wrap + 1);
                for (int i = -wrap; i <= count + wrap; i++)
                {
                    int index = ((i % count) + count) % count;
                    int turns = (int)Math.Floor((double)i / count);
                    wrappedPoints.Add(points[index]);
                    wrappedParameters.Add(closedParameters[index] + turns * period);
                }
                IwNurbsCurve.GlobalCurveInterp(wrappedPoints, wrappedParameters, lDegree, out IwNurbsCurve wrapped);
                if (wrapped == null)
                    return;
                var spline = new IwBSplineCurve(IwConstants.IW_SP_3D, wrapped);
                var middle = new IwExtent1d(closedParameters[0], closedParameters[count]);
                spline.Trim(ref middle);
                // The ends of the trimmed middle part meet exactly at the first point.
                spline.EditEndPoint(points[0], true, null);
                spline.EditEndPoint(points[0], false, null);
                rpCurve = spline;
                return;
            }

            parameters ??= ComputeParameters(points, eParameterization);
            IwNurbsCurve nurb;
            if (cpOptStartTangent.HasValue || cpOptEndTangent.HasValue)
            {
                var homogeneous = new List<IwVector4d>(points.Count);
                foreach (IwVector3d q in points)
                    homogeneous.Add(new IwVector4d(q.x, q.y, q.z, 1.0));
                IwNurbsCurve.GlobalCurveInterpEndDers(homogeneous, lDegree, parameters, null,
                    cpOptStartTangent ?? new IwVector3d(), cpOptStartTangent.HasValue,
                    cpOptEndTangent ?? new IwVector3d(), cpOptEndTangent.HasValue, out nurb);
            }
            else
            {
                IwNurbsCurve.GlobalCurveInterp(points, parameters, lDegree, out nurb);
            }
            if (nurb != null)
                rpCurve = new IwBSplineCurve(IwConstants.IW_SP_3D, nurb);
        }

        /// <summary>
        /// Rebuilds the curve with lNumControlPoints control points of degree lDegree from
        /// lNumSamplePoints points sampled evenly in parameter: a least-squares fit (parameters of
        /// the samples by eParameterization) through the end points, keeping the end derivatives
        /// up to order lDerivativePreservation (0: position only, 1: tangents, 2: curvatures too),
        /// with dSmoothing weighting a fairing term (squared second differences of the control
        /// points). When dDistanceTolerance (or dAngleToleranceDeg) is positive the number of
        /// control points is raised until the samples are within that distance (and the tangents
        /// within that angle) or the samples run out. bKeepInterval gives the result this curve's
        /// interval (otherwise [0,1]).
        /// </summary>
        public void CurveReconstruction(IwCurveReconstructionType eReconstructionType, int lDerivativePreservation, bool bKeepInterval,
            int lNumSamplePoints, double dDistanceTolerance, double dAngleToleranceDeg, double dSmoothing, int lDegree,
            int lNumControlPoints, IwCurveParameterizationType eParameterization, out IwBSplineCurve rpNewCurve)
        {
            rpNewCurve = null;
            IwExtent1d interval = NaturalInterval;
            int numSamples = Math.Max(lNumSamplePoints, Math.Max(lNumControlPoints, lDegree + 1) + 2);
            int order = Math.Clamp(lDerivativePreservation, 0, 2);

            var samples = new List<IwVector3d>(numSamples);
            var tangents = new List<IwVector3d>(numSamples);
            var sampleParams = new List<double>(numSamples);
            for (int i = 0; i < numSamples; i++)
            {
                double t = interval.Evaluate((double)i / (numSamples - 1));
                Evaluate1st(t, i == numSamples - 1, out IwVector3d point, out IwVector3d tangent);
                samples.Add(point);
                tangents.Add(tangent);
                sampleParams.Add(t);
            }
            List<double> u = ComputeParameters(samples, eParameterization);

            // End derivatives with respect to the new parameter: d/du = d/dt * dt/du, with dt/du
            // taken from the end sample steps.
            double dtduStart = (sampleParams[1] - sampleParams[0]) / Math.Max(u[1] - u[0], 1e-300);
            double dtduEnd = (sampleParams[numSamples - 1] - sampleParams[numSamples - 2]) / Math.Max(u[numSamples - 1] - u[numSamples - 2], 1e-300);
            var startDers = new List<IwVector3d>(order);
            var endDers = new List<IwVector3d>(order);
            if (order > 0)
            {
                Evaluate2nd(interval.Min, false, out _, out IwVector3d s1, out IwVector3d s2);
                Evaluate2nd(interval.Max, true, out _, out IwVector3d e1, out IwVector3d e2);
                startDers.Add(s1 * dtduStart);
                endDers.Add(e1 * dtduEnd);
                if (order > 1)
                {
                    startDers.Add(s2 * (dtduStart * dtduStart));
                    endDers.Add(e2 * (dtduEnd * dtduEnd));
                }
            }

            int degree = Math.Max(1, lDegree);
            int numCtrl = Math.Max(lNumControlPoints, Math.Max(degree + 1, 2 * order + 2));
            int maxCtrl = Math.Max(numCtrl, numSamples / 2);
            IwNurbsCurve best = null;
            while (true)
            {
                IwNurbsCurve.ApproximateWithEndConstraints(samples, u, numCtrl, degree, startDers, endDers, dSmoothing, out IwNurbsCurve fit);
                if (fit != null)
                {
                    best = fit;
                    if (my_fit_within(fit, samples, tangents, u, dDistanceTolerance, dAngleToleranceDeg) || numCtrl >= maxCtrl)
                        break;
                }
                else if (numCtrl >= maxCtrl)
                    break;
                numCtrl = Math.Min(maxCtrl, numCtrl + Math.Max(1, numCtrl / 2));
            }
            if (best == null)
                return;
            rpNewCurve = new IwBSplineCurve(Dimension, best);
            if (bKeepInterval)
                rpNewCurve.EditParameterization(interval);
        }

        private static bool my_fit_within(IwNurbsCurve fit, List<IwVector3d> samples, List<IwVector3d> tangents, List<double> u,
            double dDistanceTolerance, double dAngleToleranceDeg)
        {
            if (!(dDistanceTolerance > 0.0) && !(dAngleToleranceDeg > 0.0))
                return true;
            var spline = new IwBSplineCurve(IwConstants.IW_SP_3D, fit);
            for (int i = 0; i < samples.Count; i++)
            {
                spline.Evaluate1st(u[i], i == samples.Count - 1, out IwVector3d point, out IwVector3d tangent);
                if (dDistanceTolerance > 0.0 && point.DistanceBetween(samples[i]) > dDistanceTolerance)
                    return false;
                if (dAngleToleranceDeg > 0.0 && tangent.Length() > 0.0 && tangents[i].Length() > 0.0
                    && tangent.AngleBetweenInDegrees(tangents[i]) > dAngleToleranceDeg)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// A non-rational approximation of this curve within the tolerance: cubic Hermite spans
        /// between its knots, refined until within the tolerance.
        /// </summary>
        public void ApproximateRationalCurve(double dApproximationTol, out IwBSplineCurve rpNewCurve)
        {
            var knots = new List<double>();
            GetKnots(knots);
            ApproximateCurve(IwApproxAlgorithmType.Hermite, knots, dApproximationTol, out _, out rpNewCurve, false);
        }

        #endregion

        #region arcs and ellipses

        /// <summary>
        /// A non-rational C1 curve of cubic Bezier spans through the elliptical arc, parameterized
        /// over the arc's interval. Each span of angle phi is the affine image of the circular
        /// cubic with handles 4/3 tan(phi/4) long; the spans are halved until the largest radial
        /// deviation (measured on the unit circle, scaled by the larger radius) is within the
        /// tolerance.
        /// </summary>
        public static void BezierApproximateArc(IwEllipse crEllipse, double dApproxTol, out IwBSplineCurve rpCurve)
        {
            rpCurve = null;
            IwExtent1d interval = crEllipse.NaturalInterval;
            double sweep = IwMath.DegreesToRadians(interval.Length);
            if (!(sweep > 0.0))
                return;
            double a = crEllipse.XRadius, b = crEllipse.YRadius;
            double scale = Math.Max(Math.Abs(a), Math.Abs(b));
            int numSpans = Math.Max(1, (int)Math.Ceiling(sweep / (0.5 * Math.PI) - 1e-9));
            while (numSpans < 1024 && scale * my_circular_cubic_error(sweep / numSpans) > dApproxTol)
                numSpans *= 2;

            IwAxis2Placement frame = crEllipse.Position;
            double start = IwMath.DegreesToRadians(interval.Min);
            double phi = sweep / numSpans;
            double handle = 4.0 / 3.0 * Math.Tan(phi / 4.0);
            var points = new List<IwVector3d>(3 * numSpans + 1);
            IwVector3d Map(double x, double y) => frame.Origin + frame.XAxis * (a * x) + frame.YAxis * (b * y);
            for (int s = 0; s < numSpans; s++)
            {
                double t0 = start + s * phi, t1 = t0 + phi;
                double c0 = Math.Cos(t0), s0 = Math.Sin(t0), c1 = Math.Cos(t1), s1 = Math.Sin(t1);
                if (s == 0)
                    points.Add(Map(c0, s0));
                points.Add(Map(c0 - handle * s0, s0 + handle * c0));
                points.Add(Map(c1 + handle * s1, s1 - handle * c1));
                points.Add(Map(c1, s1));
            }
            var knots = new List<double>(numSpans + 1);
            var multiplicities = new List<int>(numSpans + 1);
            for (int s = 0; s <= numSpans; s++)
            {
                knots.Add(interval.Evaluate((double)s / numSpans));
                multiplicities.Add(s == 0 || s == numSpans ? 4 : 3);
            }
            CreateCanonical(crEllipse.Dimension, 3, points, IwBSplineCurveForm.Unspecified, multiplicities, knots,
                IwKnotType.UnspecifiedKnots, null, null, out rpCurve, true);
        }

        /// <summary>
        /// The largest radial deviation from the unit circle of the circular cubic of the angle,
        /// sampled along the span.
        /// </summary>
        private static double my_circular_cubic_error(double phi)
        {
            double h = 4.0 / 3.0 * Math.Tan(phi / 4.0);
            double c1 = Math.Cos(phi), s1 = Math.Sin(phi);
            double x0 = 1.0, y0 = 0.0, x1 = 1.0, y1 = h, x2 = c1 + h * s1, y2 = s1 - h * c1, x3 = c1, y3 = s1;
            double worst = 0.0;
            for (int i = 1; i < 16; i++)
            {
                double t = i / 16.0, mt = 1.0 - t;
                double bx = mt * mt * mt * x0 + 3 * mt * mt * t * x1 + 3 * mt * t * t * x2 + t * t * t * x3;
                double by = mt * mt * mt * y0 + 3 * mt * mt * t * y1 + 3 * mt * t * t * y2 + t * t * t * y3;
                worst = Math.Max(worst, Math.Abs(Math.Sqrt(bx * bx + by * by) - 1.0));
            }
            return worst;
        }

        /// <summary>
        /// The full ellipse through five points of a plane, or null when they are not in a plane
        /// within the tolerance or the conic through them is not an ellipse. The conic
        /// A x^2 + B xy + C y^2 + D x + E y + F = 0 through the points (in a frame of their plane,
        /// centred and scaled for conditioning) has the cofactors of the 5x6 system as its
        /// coefficients; the centre, axes and radii come from its quadratic form.
        /// </summary>
        public static IwEllipse MakeEllipseFromPoints(List<IwVector3d> crPoints, double dTol)
        {
            if (crPoints == null || crPoints.Count < 5)
                return null;
            // The plane: Newell's normal of the polygon of the points.
            IwVector3d centroid = new IwVector3d(0.0, 0.0, 0.0);
            for (int i = 0; i < 5; i++)
                centroid = centroid + crPoints[i];
            centroid = centroid * 0.2;
            IwVector3d normal = new IwVector3d(0.0, 0.0, 0.0);
            for (int i = 0; i < 5; i++)
                normal = normal + (crPoints[i] - centroid).CrossProduct(crPoints[(i + 1) % 5] - centroid);
            if (!(normal.Length() > 0.0))
                return null;
            normal = normal.Unit();
            for (int i = 0; i < 5; i++)
                if (Math.Abs((crPoints[i] - centroid).Dot(normal)) > dTol)
                    return null;
            IwVector3d xDir = crPoints[0] - centroid;
            xDir = (xDir - normal * xDir.Dot(normal));
            if (!(xDir.Length() > 0.0))
                return null;
            xDir = xDir.Unit();
            IwVector3d yDir = normal.CrossProduct(xDir);

            double scale = 0.0;
            Span<double> px = stackalloc double[5];
            Span<double> py = stackalloc double[5];
            for (int i = 0; i < 5; i++)
            {
                IwVector3d d = crPoints[i] - centroid;
                px[i] = d.Dot(xDir);
                py[i] = d.Dot(yDir);
                scale = Math.Max(scale, Math.Max(Math.Abs(px[i]), Math.Abs(py[i])));
            }
            if (!(scale > 0.0))
                return null;
            var m = new double[5, 6];
            for (int i = 0; i < 5; i++)
            {
                double x = px[i] / scale, y = py[i] / scale;
                m[i, 0] = x * x; m[i, 1] = x * y; m[i, 2] = y * y; m[i, 3] = x; m[i, 4] = y; m[i, 5] = 1.0;
            }
            Span<double> conic = stackalloc double[6];
            for (int c = 0; c < 6; c++)
                conic[c] = ((c % 2 == 0) ? 1.0 : -1.0) * my_minor_determinant(m, c);
            double A = conic[0], B = conic[1], C = conic[2], D = conic[3], E = conic[4], F = conic[5];
            double disc = B * B - 4.0 * A * C;
            if (!(disc < 0.0))
                return null;

            // Centre: the gradient of the conic vanishes.
            double xc = (B * E - 2.0 * C * D) / (4.0 * A * C - B * B);
            double yc = (B * D - 2.0 * A * E) / (4.0 * A * C - B * B);
            double f0 = A * xc * xc + B * xc * yc + C * yc * yc + D * xc + E * yc + F;
            // Eigen decomposition of [[A, B/2], [B/2, C]].
            double theta = 0.5 * Math.Atan2(B, A - C);
            double ct = Math.Cos(theta), st = Math.Sin(theta);
            double l1 = A * ct * ct + B * ct * st + C * st * st;
            double l2 = A * st * st - B * ct * st + C * ct * ct;
            double r1sq = -f0 / l1, r2sq = -f0 / l2;
            if (!(r1sq > 0.0) || !(r2sq > 0.0))
                return null;
            double r1 = Math.Sqrt(r1sq) * scale, r2 = Math.Sqrt(r2sq) * scale;
            IwVector3d axis1 = xDir * ct + yDir * st;
            IwVector3d axis2 = normal.CrossProduct(axis1);
            IwVector3d center = centroid + xDir * (xc * scale) + yDir * (yc * scale);
            // The major radius goes on the x axis.
            if (r2 > r1)
            {
                (r1, r2) = (r2, r1);
                IwVector3d swap = axis1;
                axis1 = axis2;
                axis2 = -swap;
            }
            return new IwEllipse(center, axis1, axis2, 0.0, 360.0, r1, r2, IwConstants.IW_SP_3D);
        }

        /// <summary>
        /// The determinant of the 5x5 matrix left when column c is removed from the 5x6 matrix.
        /// </summary>
        private static double my_minor_determinant(double[,] m, int c)
        {
            var a = new double[5, 5];
            for (int r = 0; r < 5; r++)
            {
                int k = 0;
                for (int j = 0; j < 6; j++)
                    if (j != c)
                        a[r, k++] = m[r, j];
            }
            double det = 1.0;
            for (int col = 0; col < 5; col++)
            {
                int pivot = col;
                for (int r = col + 1; r < 5; r++)
                    if (Math.Abs(a[r, col]) > Math.Abs(a[pivot, col]))
                        pivot = r;
                if (a[pivot, col] == 0.0)
                    return 0.0;
                if (pivot != col)
                {
                    for (int j = 0; j < 5; j++)
                        (a[col, j], a[pivot, j]) = (a[pivot, j], a[col, j]);
                    det = -det;
                }
                det *= a[col, col];
                for (int r = col + 1; r < 5; r++)
                {
                    double factor = a[r, col] / a[col, col];
                    for (int j = col; j < 5; j++)
                        a[r, j] -= factor * a[col, j];
                }
            }
            return det;
        }

        /// <summary>
        /// Gives the ellipse the curve's direction and extent: the frame's y axis is flipped when
        /// the curve turns the other way, and the interval becomes the angles (in degrees) of the
        /// curve's start and end, a full turn for a closed curve. False when the curve's ends are
        /// not on the ellipse within the tolerance.
        /// </summary>
        public static bool AdjustEllipseParameters(IwEllipse rEllipse, IwCurve crCurve, double dTol)
        {
            IwExtent1d interval = crCurve.NaturalInterval;
            crCurve.Evaluate1st(interval.Min, false, out IwVector3d start, out IwVector3d tangent);
            crCurve.EvaluatePoint(interval.Max, out IwVector3d end);
            IwAxis2Placement frame = rEllipse.Position;
            double a = rEllipse.XRadius, b = rEllipse.YRadius;

            // The ellipse runs counterclockwise about its z axis; a curve starting the other way
            // flips the frame.
            double angle0 = my_ellipse_angle(frame, a, b, start);
            IwVector3d ellipseTangent = frame.XAxis * (-a * Math.Sin(angle0)) + frame.YAxis * (b * Math.Cos(angle0));
            if (ellipseTangent.Dot(tangent) < 0.0)
            {
                var flipped = new IwAxis2Placement(frame.Origin, frame.XAxis, -frame.YAxis);
                using var scoper = new IwAObject.EditScoper(rEllipse);
                rEllipse.Position = flipped;
                frame = rEllipse.Position;
                angle0 = my_ellipse_angle(frame, a, b, start);
            }
            double angle1 = my_ellipse_angle(frame, a, b, end);
            double startDeg = IwMath.RadiansToDegrees(angle0);
            double endDeg = IwMath.RadiansToDegrees(angle1);
            if (startDeg < 0.0)
                startDeg += 360.0;
            while (endDeg <= startDeg + 1e-9)
                endDeg += 360.0;
            if (start.DistanceBetween(end) <= dTol)
                endDeg = startDeg + 360.0;
            if (endDeg - startDeg > 360.0)
                endDeg -= 360.0;

            var trim = new IwExtent1d(startDeg, endDeg);
            rEllipse.Trim(ref trim);
            rEllipse.EvaluatePoint(trim.Min, out IwVector3d newStart);
            rEllipse.EvaluatePoint(trim.Max, out IwVector3d newEnd);
            return newStart.DistanceBetween(start) <= dTol && newEnd.DistanceBetween(end) <= dTol;
        }

        /// <summary>The angle of the point about the ellipse's frame (in the ellipse's own scaling).</summary>
        private static double my_ellipse_angle(IwAxis2Placement frame, double a, double b, IwVector3d point)
        {
            IwVector3d d = point - frame.Origin;
            return Math.Atan2(d.Dot(frame.YAxis) / b, d.Dot(frame.XAxis) / a);
        }

        /// <summary>
        /// Whether two closed curves turn the same way: the normals of their sampled polygons
        /// (Newell's method) do not point apart.
        /// </summary>
        public static bool IsParameterForPeriodicCurveInRightDirection(IwCurve crCurve, IwCurve crReferenceCurve)
        {
            IwVector3d n0 = my_polygon_normal(crCurve);
            IwVector3d n1 = my_polygon_normal(crReferenceCurve);
            return n0.Dot(n1) >= 0.0;
        }

        private static IwVector3d my_polygon_normal(IwCurve curve)
        {
            const int samples = 32;
            IwExtent1d interval = curve.NaturalInterval;
            var points = new IwVector3d[samples];
            for (int i = 0; i < samples; i++)
                curve.EvaluatePoint(interval.Evaluate((double)i / samples), out points[i]);
            IwVector3d normal = new IwVector3d(0.0, 0.0, 0.0);
            for (int i = 0; i < samples; i++)
                normal = normal + points[i].CrossProduct(points[(i + 1) % samples]);
            return normal;
        }

        #endregion
    }
}
