using System;
using Obtevia.Utils;

namespace Teltazo.SolidsSharp.Curve
{
    using Core;

    public partial struct IwNurbsBasis
    {
        /// <summary>
        /// All nonzero basis functions of every degree 0..Degree at param:
        /// result[j][d] = N(span - d + j, d)(param) for j = 0..d, where span is the knot span of
        /// param (from the left).
        /// </summary>
        public double[][] ComputeAllBasisFcns(double param)
        {
            int p = m_degree;
            var result = new double[p + 1][];
            for (int j = 0; j <= p; j++)
                result[j] = new double[p + 1];

            int span = FindSpan(param, true);
            Span<double> left = stackalloc double[p + 1];
            Span<double> right = stackalloc double[p + 1];
            Span<double> n = stackalloc double[p + 1];
            for (int d = 0; d <= p; d++)
            {
                // The functions of degree d come out of the same triangle as ComputeBasisFcns,
                // stopped at degree d.
                n[0] = 1.0;
                for (int j = 1; j <= d; j++)
                {
                    left[j] = param - m_knots[span + 1 - j];
                    right[j] = m_knots[span + j] - param;
                    double saved = 0.0;
                    for (int r = 0; r < j; r++)
                    {
                        double sum = right[r + 1] + left[j - r];
                        double temp = sum == 0.0 ? 0.0 : n[r] / sum;
                        n[r] = saved + right[r + 1] * temp;
                        saved = left[j - r] * temp;
                    }
                    n[j] = saved;
                }
                for (int j = 0; j <= d; j++)
                    result[j][d] = n[j];
            }
            return result;
        }

        /// <summary>
        /// The nonzero basis functions at param and their derivatives up to numDerivatives:
        /// derivatives[k, j] is the k-th derivative of N(span - Degree + j). Orders above the
        /// degree are zero. fromLeft picks the span to the left of a knot param lies on.
        /// </summary>
        public void ComputeBasisDerivatives(double param, bool fromLeft, int numDerivatives, Span2d<double> derivatives, out int span)
        {
            int p = m_degree;
            span = FindSpan(param, fromLeft);

            // ndu holds the basis functions (upper triangle and diagonal) and the knot
            // differences (lower triangle) of every degree.
            Span<double> nduData = stackalloc double[(p + 1) * (p + 1)];
            var ndu = new Span2d<double>(nduData, p + 1, p + 1);
            Span<double> left = stackalloc double[p + 1];
            Span<double> right = stackalloc double[p + 1];
            ndu[0, 0] = 1.0;
            for (int j = 1; j <= p; j++)
            {
                left[j] = param - m_knots[span + 1 - j];
                right[j] = m_knots[span + j] - param;
                double saved = 0.0;
                for (int r = 0; r < j; r++)
                {
                    ndu[j, r] = right[r + 1] + left[j - r];
                    double temp = ndu[j, r] == 0.0 ? 0.0 : ndu[r, j - 1] / ndu[j, r];
                    ndu[r, j] = saved + right[r + 1] * temp;
                    saved = left[j - r] * temp;
                }
                ndu[j, j] = saved;
            }

            for (int j = 0; j <= p; j++)
                derivatives[0, j] = ndu[j, p];

            int n = Math.Min(numDerivatives, p);
            Span<double> aData = stackalloc double[2 * (p + 1)];
            var a = new Span2d<double>(aData, 2, p + 1);
            for (int r = 0; r <= p; r++)
            {
                int s1 = 0, s2 = 1;
                a[0, 0] = 1.0;
                for (int k = 1; k <= n; k++)
                {
                    double d = 0.0;
                    int rk = r - k, pk = p - k;
                    if (r >= k)
                    {
                        a[s2, 0] = ndu[pk + 1, rk] == 0.0 ? 0.0 : a[s1, 0] / ndu[pk + 1, rk];
                        d = a[s2, 0] * ndu[rk, pk];
                    }
                    int j1 = rk >= -1 ? 1 : -rk;
                    int j2 = (r - 1 <= pk) ? k - 1 : p - r;
                    for (int j = j1; j <= j2; j++)
                    {
                        a[s2, j] = ndu[pk + 1, rk + j] == 0.0 ? 0.0 : (a[s1, j] - a[s1, j - 1]) / ndu[pk + 1, rk + j];
                        d += a[s2, j] * ndu[rk + j, pk];
                    }
                    if (r <= pk)
                    {
                        a[s2, k] = ndu[pk + 1, r] == 0.0 ? 0.0 : -a[s1, k - 1] / ndu[pk + 1, r];
                        d += a[s2, k] * ndu[r, pk];
                    }
                    derivatives[k, r] = d;
                    (s1, s2) = (s2, s1);
                }
            }

            // Multiply through by p!/(p-k)!.
            int factor = p;
            for (int k = 1; k <= n; k++)
            {
                for (int j = 0; j <= p; j++)
                    derivatives[k, j] *= factor;
                factor *= p - k;
            }
            for (int k = n + 1; k <= numDerivatives; k++)
                for (int j = 0; j <= p; j++)
                    derivatives[k, j] = 0.0;
        }
    }
}
