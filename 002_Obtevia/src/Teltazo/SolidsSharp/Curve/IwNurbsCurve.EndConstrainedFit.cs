using System;
using System.Collections.Generic;
using Obtevia.Utils;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Curve
{
    public partial class IwNurbsCurve
    {
        /// <summary>
        /// The clamped, non-rational curve with numCtrl control points of the given degree (on the
        /// LSApproxKnots of the parameters) that passes exactly through the first and last points,
        /// has exactly the given end derivatives (startDerivatives[k-1] is the k-th derivative at
        /// the start, likewise at the end), and fits the other points in the least-squares sense,
        /// with smoothing times the sum of the squared second differences of the control points
        /// added to the objective. The end conditions fix the first and last control points
        /// directly (on a clamped curve the k-th end derivative involves only the k+1 end
        /// points); the others come from the normal equations. curve is null when there are too
        /// few control points for the conditions or the system is singular.
        /// </summary>
        internal static void ApproximateWithEndConstraints(IList<IwVector3d> points, IList<double> u, int numCtrl, int degree,
            IList<IwVector3d> startDerivatives, IList<IwVector3d> endDerivatives, double smoothing, out IwNurbsCurve curve)
        {
            curve = null;
            int m = points.Count - 1;
            int n = numCtrl - 1;
            int p = Math.Min(degree, n);
            int ks = Math.Min(startDerivatives?.Count ?? 0, p);
            int ke = Math.Min(endDerivatives?.Count ?? 0, p);
            if (m < 1 || n < 1 || ks + ke + 2 > numCtrl)
                return;

            var knots = new List<double>(numCtrl + p + 1);
            LSApproxKnots(numCtrl, p, u, m + 1, knots);
            var basis = new IwNurbsBasis(p, knots);
            var control = new IwVector3d[numCtrl];
            var fixedPoint = new bool[numCtrl];

            // Start: P0 = Q0, then P_k from the k-th derivative, which is a combination of P0..Pk.
            Span<double> data = stackalloc double[(p + 1) * (p + 1)];
            var ders = new Span2d<double>(data, p + 1, p + 1);
            basis.ComputeBasisDerivatives(u[0], false, ks, ders, out int span);
            control[0] = points[0];
            fixedPoint[0] = true;
            for (int k = 1; k <= ks; k++)
            {
                IwVector3d rest = startDerivatives[k - 1];
                for (int j = 0; j < k; j++)
                    rest = rest - control[j] * ders[k, j - (span - p)];
                double diag = ders[k, k - (span - p)];
                if (diag == 0.0)
                    return;
                control[k] = rest * (1.0 / diag);
                fixedPoint[k] = true;
            }

            // End: P_n = Q_m, then P_{n-k} from the k-th derivative at the end.
            basis.ComputeBasisDerivatives(u[m], true, ke, ders, out span);
            control[n] = points[m];
            fixedPoint[n] = true;
            for (int k = 1; k <= ke; k++)
            {
                IwVector3d rest = endDerivatives[k - 1];
                for (int j = n - k + 1; j <= n; j++)
                    rest = rest - control[j] * ders[k, j - (span - p)];
                double diag = ders[k, n - k - (span - p)];
                if (diag == 0.0)
                    return;
                control[n - k] = rest * (1.0 / diag);
                fixedPoint[n - k] = true;
            }

            // The free control points, numbered in the normal equations.
            var freeIndex = new int[numCtrl];
            int numFree = 0;
            for (int i = 0; i <= n; i++)
                freeIndex[i] = fixedPoint[i] ? -1 : numFree++;
            if (numFree > 0)
            {
                var a = new double[numFree, numFree];
                var rhs = new IwVector4d[numFree];
                for (int r = 0; r < numFree; r++)
                    rhs[r] = new IwVector4d(0.0, 0.0, 0.0, 0.0);
                Span<double> rowData = stackalloc double[p + 1];
                var row = new Span2d<double>(rowData, 1, p + 1);
                var coefficients = new (int index, double value)[p + 1];

                // Data terms: sum |sum_i N_i(u_k) P_i - Q_k|^2 over the interior points.
                for (int k = 1; k < m; k++)
                {
                    basis.ComputeBasisDerivatives(u[k], false, 0, row, out int s);
                    for (int j = 0; j <= p; j++)
                        coefficients[j] = (s - p + j, row[0, j]);
                    my_add_least_squares_term(coefficients, p + 1, points[k], control, freeIndex, a, rhs);
                }

                // Smoothing terms: smoothing * |P_{i-1} - 2 P_i + P_{i+1}|^2.
                if (smoothing > 0.0)
                {
                    double w = Math.Sqrt(smoothing);
                    var second = new (int index, double value)[3];
                    for (int i = 1; i < n; i++)
                    {
                        second[0] = (i - 1, w);
                        second[1] = (i, -2.0 * w);
                        second[2] = (i + 1, w);
                        my_add_least_squares_term(second, 3, new IwVector3d(0.0, 0.0, 0.0), control, freeIndex, a, rhs);
                    }
                }

                if (!my_solve(a, rhs, out IwVector4d[] solution))
                    return;
                for (int i = 0; i <= n; i++)
                    if (freeIndex[i] >= 0)
                        control[i] = new IwVector3d(solution[freeIndex[i]].x, solution[freeIndex[i]].y, solution[freeIndex[i]].z);
            }
            curve = new IwNurbsCurve(p, knots, new List<IwVector3d>(control));
        }

        /// <summary>
        /// Adds the term |sum c_j P_(i_j) - target|^2 to the normal equations of the free points
        /// (fixed points move to the right-hand side).
        /// </summary>
        private static void my_add_least_squares_term((int index, double value)[] coefficients, int count, IwVector3d target,
            IwVector3d[] control, int[] freeIndex, double[,] a, IwVector4d[] rhs)
        {
            IwVector3d shifted = target;
            for (int j = 0; j < count; j++)
                if (freeIndex[coefficients[j].index] < 0)
                    shifted = shifted - control[coefficients[j].index] * coefficients[j].value;
            for (int r = 0; r < count; r++)
            {
                int fr = freeIndex[coefficients[r].index];
                if (fr < 0 || coefficients[r].value == 0.0)
                    continue;
                double cr = coefficients[r].value;
                rhs[fr] = rhs[fr] + new IwVector4d(shifted.x * cr, shifted.y * cr, shifted.z * cr, 0.0);
                for (int c = 0; c < count; c++)
                {
                    int fc = freeIndex[coefficients[c].index];
                    if (fc >= 0)
                        a[fr, fc] += cr * coefficients[c].value;
                }
            }
        }
    }
}
