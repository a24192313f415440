using System;
using System.Collections.Generic;
using Obtevia.Utils;

namespace Teltazo.SolidsSharp.Curve
{
    using Core;

    /// <summary>
    /// Interpolation and approximation of IwNurbsCurve: parameters, knot vectors, global
    /// interpolation (plain, with end derivatives, with a derivative at every point), Hermite
    /// spans and weighted least squares. Points given as IwVector4d are homogeneous (weighted
    /// x, y, z and w) and give a curve with those homogeneous control points.
    /// </summary>
    public partial class IwNurbsCurve
    {
        #region parameters and knots

        private static double my_distance(in IwVector4d a, in IwVector4d b, bool homogeneous)
        {
            if (!homogeneous)
                return new IwVector3d(a.x - b.x, a.y - b.y, a.z - b.z).Length();
            IwVector3d ea = a.w != 0.0 ? new IwVector3d(a.x / a.w, a.y / a.w, a.z / a.w) : new IwVector3d(a.x, a.y, a.z);
            IwVector3d eb = b.w != 0.0 ? new IwVector3d(b.x / b.w, b.y / b.w, b.z / b.w) : new IwVector3d(b.x, b.y, b.z);
            return ea.DistanceBetween(eb);
        }

        private static List<double> my_chord_params(IList<IwVector4d> points, bool homogeneous, bool centripetal)
        {
            int n = points.Count - 1;
            var result = new List<double>(n + 1);
            double total = 0.0;
            var steps = new double[Math.Max(n, 0)];
            for (int k = 1; k <= n; k++)
            {
                double d = my_distance(points[k], points[k - 1], homogeneous);
                steps[k - 1] = centripetal ? Math.Sqrt(d) : d;
                total += steps[k - 1];
            }
            result.Add(0.0);
            double acc = 0.0;
            for (int k = 1; k <= n; k++)
            {
                // Coincident points all around fall back to uniform parameters.
                acc += total > 0.0 ? steps[k - 1] / total : 1.0 / n;
                result.Add(k == n ? 1.0 : acc);
            }
            return result;
        }

        /// <summary>
        /// Centripetal parameters (square roots of the chord lengths, normalized to 0..1) of the
        /// points, written into parameters.
        /// </summary>
        internal static void ComputeCentripetalParams(IList<IwVector4d> points, List<double> parameters)
        {
            List<double> result = my_chord_params(points, true, true);
            parameters.Clear();
            parameters.AddRange(result);
        }

        /// <summary>
        /// The clamped knot vector for interpolating points at the parameters with the given
        /// degree, by averaging (one more control point, and so one more interior knot, for each
        /// end derivative condition). It is written into knots.
        /// </summary>
        internal static void ComputeKnotVector(IList<double> parameters, int degree, bool startDeriv, bool endDeriv, List<double> knots)
        {
            int n = parameters.Count - 1;
            int extra = (startDeriv ? 1 : 0) + (endDeriv ? 1 : 0);
            int numCtrl = n + 1 + extra;
            int p = degree;
            double a = parameters[0], b = parameters[n];
            knots.Clear();
            for (int i = 0; i <= p; i++)
                knots.Add(a);
            int interior = numCtrl - p - 1;
            if (extra == 0)
            {
                for (int j = 1; j <= interior; j++)
                {
                    double sum = 0.0;
                    for (int i = j; i <= j + p - 1; i++)
                        sum += parameters[i];
                    knots.Add(sum / p);
                }
            }
            else
            {
                // With end derivatives the averages run over a window of p + 1 - extra
                // parameters that slides from the first to the last one, which keeps the interior
                // knots strictly inside and spread like the parameters.
                int window = Math.Max(p + 1 - extra, 1);
                for (int j = 1; j <= interior; j++)
                {
                    int start = (int)Math.Round((double)(j - 1) * (n + 1 - window) / Math.Max(interior - 1, 1));
                    if (interior == 1)
                        start = (n + 1 - window) / 2;
                    start = Math.Clamp(start, 0, n + 1 - window);
                    double sum = 0.0;
                    for (int i = start; i < start + window; i++)
                        sum += parameters[i];
                    double knot = sum / window;
                    if (knot <= a || knot >= b)
                        knot = a + (b - a) * j / (interior + 1.0);
                    knots.Add(knot);
                }
            }
            for (int i = 0; i <= p; i++)
                knots.Add(b);
        }

        /// <summary>
        /// The same knot vector as ComputeKnotVector.
        /// </summary>
        internal static void CalculateKnotVector(IList<double> parameters, int degree, bool startDeriv, bool endDeriv, List<double> knots)
        {
            ComputeKnotVector(parameters, degree, startDeriv, endDeriv, knots);
        }

        /// <summary>
        /// The cubic knot vector for interpolating a point and a first derivative at each of
        /// the parameters (two control points per point): the interior knots are the midpoints
        /// of the first and last parameter steps and the thirds of the others.
        /// </summary>
        internal static void ComputeKnotVectorWAllDers(IList<double> parameters, List<double> knots)
        {
            int n = parameters.Count - 1;
            double a = parameters[0], b = parameters[n];
            knots.Clear();
            for (int i = 0; i < 4; i++)
                knots.Add(a);
            if (n == 1)
            {
                // Two points: a single cubic span.
            }
            else
            {
                knots.Add((a + parameters[1]) / 2.0);
                for (int i = 1; i < n - 1; i++)
                {
                    knots.Add((2.0 * parameters[i] + parameters[i + 1]) / 3.0);
                    knots.Add((parameters[i] + 2.0 * parameters[i + 1]) / 3.0);
                }
                knots.Add((parameters[n - 1] + b) / 2.0);
            }
            for (int i = 0; i < 4; i++)
                knots.Add(b);
        }

        /// <summary>
        /// Knots for a least-squares approximation of numPoints points at the parameters with
        /// numCtrlPts control points of the given degree: clamped, with the interior knots
        /// spread so each span holds about the same number of parameters.
        /// </summary>
        internal static void LSApproxKnots(int numCtrlPts, int degree, IList<double> parameters, int numPoints, List<double> knots)
        {
            int n = numCtrlPts - 1;
            int m = numPoints - 1;
            int p = degree;
            double a = parameters[0], b = parameters[m];
            knots.Clear();
            for (int i = 0; i <= p; i++)
                knots.Add(a);
            double d = (m + 1.0) / (n - p + 1.0);
            for (int j = 1; j <= n - p; j++)
            {
                int i = (int)(j * d);
                double alpha = j * d - i;
                i = Math.Clamp(i, 1, m);
                knots.Add((1.0 - alpha) * parameters[i - 1] + alpha * parameters[i]);
            }
            for (int i = 0; i <= p; i++)
                knots.Add(b);
        }

        #endregion

        #region solving

        /// <summary>
        /// Solves A X = B for the four coordinates of B; false when A is singular.
        /// </summary>
        private static bool my_solve(double[,] a, IwVector4d[] rhs, out IwVector4d[] solution)
        {
            int n = rhs.Length;
            solution = new IwVector4d[n];
            var solver = new IwLinearSystemSolver(n);
            for (int r = 0; r < n; r++)
                for (int c = 0; c < n; c++)
                    solver[r, c] = a[r, c];
            var lu = new double[n, n];
            var perm = new int[n];
            if (solver.LUDecompose(lu, perm, out _) != 0)
                return false;
            var column = new List<double>(n);
            var result = ArrayListUtils.CreateListWithSize(n, 0.0);
            for (int coord = 0; coord < 4; coord++)
            {
                column.Clear();
                for (int r = 0; r < n; r++)
                    column.Add(rhs[r][coord]);
                solver.SolveLU(lu, perm, column, result);
                for (int r = 0; r < n; r++)
                {
                    if (double.IsNaN(result[r]) || double.IsInfinity(result[r]))
                        return false;
                    IwVector4d v = solution[r];
                    v[coord] = result[r];
                    solution[r] = v;
                }
            }
            return true;
        }

        private static IwNurbsCurve my_make_curve(int degree, List<double> knots, IwVector4d[] controlPoints, bool homogeneous)
        {
            var points = new List<IwVector3d>(controlPoints.Length);
            foreach (IwVector4d c in controlPoints)
                points.Add(new IwVector3d(c.x, c.y, c.z));
            var curve = new IwNurbsCurve(degree, new List<double>(knots), points);
            if (homogeneous)
            {
                var hPoints = new List<IwVector4d>(controlPoints);
                curve.SetUsingHControlPoints(hPoints);
            }
            return curve;
        }

        /// <summary>
        /// Rows of the basis-function matrix (with derivative order k) at u.
        /// </summary>
        private static void my_basis_row(IwNurbsBasis basis, double u, int k, double[,] a, int row, int columnOffset = 0)
        {
            int p = basis.Degree;
            Span<double> data = stackalloc double[(k + 1) * (p + 1)];
            var ders = new Span2d<double>(data, k + 1, p + 1);
            basis.ComputeBasisDerivatives(u, true, k, ders, out int span);
            for (int j = 0; j <= p; j++)
                a[row, span - p + j + columnOffset] += ders[k, j];
        }

        private static void my_global_interp(IList<IwVector4d> points, bool homogeneous, int degree,
            IList<double> parameters, List<double> knots, out IwNurbsCurve curve)
        {
            int n = points.Count - 1;
            int p = Math.Min(degree, n);
            IList<double> u = parameters ?? my_chord_params(points, homogeneous, false);
            List<double> knotVector = knots;
            if (knotVector == null || knotVector.Count != n + p + 2)
            {
                knotVector = new List<double>(n + p + 2);
                ComputeKnotVector(u, p, false, false, knotVector);
            }
            var basis = new IwNurbsBasis(p, knotVector);
            var a = new double[n + 1, n + 1];
            var rhs = new IwVector4d[n + 1];
            for (int k = 0; k <= n; k++)
            {
                my_basis_row(basis, u[k], 0, a, k);
                IwVector4d q = points[k];
                rhs[k] = homogeneous ? q : new IwVector4d(q.x, q.y, q.z, 1.0);
            }
            if (!my_solve(a, rhs, out IwVector4d[] control))
            {
                curve = null;
                return;
            }
            curve = my_make_curve(p, knotVector, control, homogeneous);
        }

        private static List<IwVector4d> my_to4d(IList<IwVector3d> points)
        {
            var result = new List<IwVector4d>(points.Count);
            foreach (IwVector3d q in points)
                result.Add(new IwVector4d(q.x, q.y, q.z, 1.0));
            return result;
        }

        #endregion

        #region global interpolation

        /// <summary>
        /// The curve of the given degree through the points at the parameters (chord length
        /// when null), with the given knot vector (averaged when null or of the wrong size).
        /// The degree is lowered when there are too few points. curve is null when the system
        /// is singular.
        /// </summary>
        internal static void GlobalCurveInterp(IList<IwVector3d> points, int degree, IList<double> parameters, List<double> knots, out IwNurbsCurve curve)
        {
            my_global_interp(my_to4d(points), false, degree, parameters, knots, out curve);
        }

        /// <summary>
        /// As GlobalCurveInterp for homogeneous points, giving homogeneous control points.
        /// </summary>
        internal static void GlobalCurveInterp(IList<IwVector4d> points, int degree, IList<double> parameters, List<double> knots, out IwNurbsCurve curve)
        {
            my_global_interp(points, true, degree, parameters, knots, out curve);
        }

        /// <summary>
        /// The curve of the given degree through the points at the parameters.
        /// </summary>
        internal static void GlobalCurveInterp(List<IwVector3d> points, List<double> parameters, int degree, out IwNurbsCurve curve)
        {
            my_global_interp(my_to4d(points), false, degree, parameters, null, out curve);
        }

        /// <summary>
        /// Interpolates the homogeneous points at the parameters with the knot vector (made by
        /// ComputeKnotVector with the same end flags when null) and, where the flags are set, the
        /// first derivative startDerivative at the start and endDerivative at the end; each
        /// derivative adds a control point.
        /// </summary>
        internal static void GlobalCurveInterpEndDers(IList<IwVector4d> points, int degree, IList<double> parameters, List<double> knots,
            IwVector3d startDerivative, bool startDeriv, IwVector3d endDerivative, bool endDeriv, out IwNurbsCurve curve)
        {
            int n = points.Count - 1;
            int extra = (startDeriv ? 1 : 0) + (endDeriv ? 1 : 0);
            int numCtrl = n + 1 + extra;
            int p = Math.Min(degree, numCtrl - 1);
            IList<double> u = parameters ?? my_chord_params(points, true, false);
            List<double> knotVector = knots;
            if (knotVector == null || knotVector.Count != numCtrl + p + 1)
            {
                knotVector = new List<double>(numCtrl + p + 1);
                ComputeKnotVector(u, p, startDeriv, endDeriv, knotVector);
            }
            var basis = new IwNurbsBasis(p, knotVector);
            var a = new double[numCtrl, numCtrl];
            var rhs = new IwVector4d[numCtrl];
            int row = 0;
            for (int k = 0; k <= n; k++)
            {
                my_basis_row(basis, u[k], 0, a, row);
                rhs[row++] = points[k];
                if (k == 0 && startDeriv)
                {
                    my_basis_row(basis, u[0], 1, a, row);
                    rhs[row++] = new IwVector4d(startDerivative.x, startDerivative.y, startDerivative.z, 0.0);
                }
            }
            if (endDeriv)
            {
                my_basis_row(basis, u[n], 1, a, row);
                rhs[row++] = new IwVector4d(endDerivative.x, endDerivative.y, endDerivative.z, 0.0);
            }
            if (!my_solve(a, rhs, out IwVector4d[] control))
            {
                curve = null;
                return;
            }
            curve = my_make_curve(p, knotVector, control, true);
        }

        /// <summary>
        /// The cubic through the points with the given first derivative at each, at the
        /// parameters (chord length over 0..1 when null) and the knots of
        /// ComputeKnotVectorWAllDers (computed when null).
        /// </summary>
        internal static void GlobalCurveInterpDers(IList<IwVector3d> points, IList<IwVector3d> derivatives, IList<double> parameters,
            List<double> knots, out IwNurbsCurve curve)
        {
            int n = points.Count - 1;
            const int p = 3;
            IList<double> u = parameters ?? my_chord_params(my_to4d(points), false, false);
            List<double> knotVector = knots;
            if (knotVector == null || knotVector.Count != 2 * n + 6)
            {
                knotVector = new List<double>(2 * n + 6);
                ComputeKnotVectorWAllDers(u, knotVector);
            }
            int numCtrl = 2 * (n + 1);
            var basis = new IwNurbsBasis(p, knotVector);
            var a = new double[numCtrl, numCtrl];
            var rhs = new IwVector4d[numCtrl];
            int row = 0;
            for (int k = 0; k <= n; k++)
            {
                my_basis_row(basis, u[k], 0, a, row);
                rhs[row++] = new IwVector4d(points[k].x, points[k].y, points[k].z, 1.0);
                my_basis_row(basis, u[k], 1, a, row);
                rhs[row++] = new IwVector4d(derivatives[k].x, derivatives[k].y, derivatives[k].z, 0.0);
            }
            if (!my_solve(a, rhs, out IwVector4d[] control))
            {
                curve = null;
                return;
            }
            curve = my_make_curve(p, knotVector, control, false);
        }

        /// <summary>
        /// The single Bezier span over 0..1, of degree 2 * degree + 1, that starts with the point
        /// and first degree derivatives in startData and ends with those in endData.
        /// </summary>
        internal static void InterpolateHermiteCurve(int degree, IList<IwVector3d> startData, IList<IwVector3d> endData, out IwNurbsCurve curve)
        {
            int d = degree;
            int n = 2 * d + 1;
            var control = new IwVector3d[n + 1];

            // The k-th derivative at 0 is n!/(n-k)! times the k-th forward difference of
            // P0..Pk, so Pk follows from the lower ones; the end mirrors this with backward
            // differences.
            for (int k = 0; k <= d; k++)
            {
                double factor = 1.0;
                for (int r = 0; r < k; r++)
                    factor *= n - r;
                // Delta^k P0 = sum_i (-1)^(k-i) C(k,i) P_i, solved for P_k.
                IwVector3d sum = startData[k] / factor;
                double binom = 1.0;
                for (int i = k - 1; i >= 0; i--)
                {
                    binom = binom * (i + 1) / (k - i);
                    double sign = ((k - i) % 2 == 0) ? 1.0 : -1.0;
                    sum = sum - control[i] * (sign * binom);
                }
                control[k] = sum;

                // Backward: nabla^k Pn = sum_i (-1)^i C(k,i) P_{n-i}; k-th derivative at 1 is
                // n!/(n-k)! nabla^k Pn, solved for P_{n-k}.
                IwVector3d bsum = endData[k] / factor;
                double bbinom = 1.0;
                for (int i = 0; i < k; i++)
                {
                    if (i > 0)
                        bbinom = bbinom * (k - i + 1) / i;
                    double sign = (i % 2 == 0) ? 1.0 : -1.0;
                    bsum = bsum - control[n - i] * (sign * bbinom);
                }
                double lastSign = (k % 2 == 0) ? 1.0 : -1.0;
                control[n - k] = bsum / lastSign;
            }

            var knots = new List<double>(2 * (n + 1));
            for (int i = 0; i <= n; i++)
                knots.Add(0.0);
            for (int i = 0; i <= n; i++)
                knots.Add(1.0);
            curve = new IwNurbsCurve(n, knots, new List<IwVector3d>(control));
        }

        /// <summary>
        /// The curve with numControlPoints control points of the given degree, on the knots
        /// (LSApproxKnots when null), closest in the weighted least-squares sense to the
        /// homogeneous values at the parameters and to the first derivatives derivatives[i] at
        /// the parameter of values[rows[i]], weighted by coefficients[i].
        /// </summary>
        internal static void CreateCurveApproximating(IList<IwVector4d> values, IList<double> weights, IList<IwVector3d> derivatives,
            IList<int> rows, IList<double> coefficients, int numControlPoints, int degree, IList<double> parameters, List<double> knots,
            out IwNurbsCurve curve)
        {
            int m = values.Count;
            int nc = numControlPoints;
            int p = Math.Min(degree, nc - 1);
            IList<double> u = parameters ?? my_chord_params(values, true, false);
            List<double> knotVector = knots;
            if (knotVector == null || knotVector.Count != nc + p + 1)
            {
                knotVector = new List<double>(nc + p + 1);
                LSApproxKnots(nc, p, u, m, knotVector);
            }
            var basis = new IwNurbsBasis(p, knotVector);
            int numDers = derivatives?.Count ?? 0;
            int numRows = m + numDers;
            var n = new double[numRows, nc];
            var q = new IwVector4d[numRows];
            var w = new double[numRows];
            for (int k = 0; k < m; k++)
            {
                my_basis_row(basis, u[k], 0, n, k);
                q[k] = values[k];
                w[k] = weights != null ? Math.Abs(weights[k]) : 1.0;
            }
            for (int i = 0; i < numDers; i++)
            {
                my_basis_row(basis, u[rows[i]], 1, n, m + i);
                q[m + i] = new IwVector4d(derivatives[i].x, derivatives[i].y, derivatives[i].z, 0.0);
                w[m + i] = coefficients != null ? Math.Abs(coefficients[i]) : 1.0;
            }

            // Normal equations N^T W N P = N^T W Q.
            var a = new double[nc, nc];
            var rhs = new IwVector4d[nc];
            for (int r = 0; r < nc; r++)
            {
                IwVector4d acc = new IwVector4d(0.0, 0.0, 0.0, 0.0);
                for (int k = 0; k < numRows; k++)
                {
                    double nr = n[k, r];
                    if (nr == 0.0)
                        continue;
                    acc = acc + q[k] * (w[k] * nr);
                    for (int c = 0; c < nc; c++)
                        a[r, c] += w[k] * nr * n[k, c];
                }
                rhs[r] = acc;
            }
            if (!my_solve(a, rhs, out IwVector4d[] control))
            {
                curve = null;
                return;
            }
            curve = my_make_curve(p, knotVector, control, true);
        }

        #endregion
    }
}
