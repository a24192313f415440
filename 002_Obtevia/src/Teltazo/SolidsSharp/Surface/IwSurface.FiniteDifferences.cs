using System;
using Obtevia.Utils;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Surface
{
    /// <summary>
    /// Derivative helpers of the procedural surfaces (offsets, deformed surfaces): partial
    /// derivatives by finite differences of EvaluatePoint, and the partial derivatives of the
    /// unit normal from those of the surface.
    /// </summary>
    public abstract partial class IwSurface
    {
        /// <summary>
        /// Samples of a difference stencil of order k around t inside [min, max] (when bounded):
        /// positions t + (c - j) h, j = 0..k; returns h and c, with c = k/2 (centred) unless an end
        /// is closer. The step is the length times 10^(-16/(order+2)), balancing truncation against
        /// round-off, and at most length/k.
        /// </summary>
        private static (double h, double c) my_stencil(double t, double min, double max, int k, int order)
        {
            double length = max - min;
            bool bounded = length > 0.0 && !double.IsInfinity(length) && !double.IsNaN(length);
            if (!bounded)
                length = Math.Max(1.0, Math.Abs(t));
            double h = length * Math.Pow(10.0, -16.0 / (order + 2));
            if (bounded && k > 0 && k * h > length)
                h = length / k;
            double c = 0.5 * k;
            if (bounded)
            {
                double maxC = (max - t) / h;
                double minC = k - (t - min) / h;
                if (c > maxC)
                    c = maxC;
                if (c < minC)
                    c = minC;
            }
            return (h, c);
        }

        /// <summary>
        /// Fills the partial derivatives D[i, j] (0 &lt; i + j, i &lt;= lHighestUDeriv, j &lt;=
        /// lHighestVDeriv) by tensor finite differences of EvaluatePoint, the stencil of each
        /// direction slid inside the natural domain near its boundary. D[0, 0] is not touched.
        /// </summary>
        protected void FillDerivativesByDifferences(IwVector2d crUV, int lHighestUDeriv, int lHighestVDeriv, Span2d<IwVector3d> aDerivatives)
        {
            IwExtent2d domain = NaturalUVDomain;
            for (int i = 0; i <= lHighestUDeriv; i++)
            {
                for (int j = 0; j <= lHighestVDeriv; j++)
                {
                    if (i + j == 0)
                        continue;
                    int order = i + j;
                    var (hu, cu) = my_stencil(crUV.x, domain.Min.x, domain.Max.x, i, order);
                    var (hv, cv) = my_stencil(crUV.y, domain.Min.y, domain.Max.y, j, order);
                    var sum = new IwVector3d(0.0, 0.0, 0.0);
                    double binomialU = 1.0;
                    for (int a = 0; a <= i; a++)
                    {
                        double binomialV = 1.0;
                        for (int b = 0; b <= j; b++)
                        {
                            var sampleUV = new IwVector2d(crUV.x + (cu - a) * hu, crUV.y + (cv - b) * hv);
                            EvaluatePoint(sampleUV, out IwVector3d sample);
                            double sign = ((a + b) % 2 == 0) ? 1.0 : -1.0;
                            sum = sum + sample * (sign * binomialU * binomialV);
                            binomialV = binomialV * (j - b) / (b + 1);
                        }
                        binomialU = binomialU * (i - a) / (a + 1);
                    }
                    aDerivatives[i, j] = sum * (1.0 / (Math.Pow(hu, i) * Math.Pow(hv, j)));
                }
            }
        }

        private static double my_binomial(int n, int k)
        {
            double result = 1.0;
            for (int i = 1; i <= k; i++)
                result = result * (n - k + i) / i;
            return result;
        }

        /// <summary>
        /// The partial derivatives N[i, j] (i &lt;= numU, j &lt;= numV) of the unit normal
        /// N = n/|n|, n = Su x Sv, from the surface's partial derivatives S[a, b] (a &lt;= numU + 1,
        /// b &lt;= numV + 1): n by the Leibniz rule on the cross product, L = |n| from
        /// L^2 = n.n and N from N L = n, each by the Leibniz rule solved for its highest term.
        /// Returns false (N left unset) where the normal vanishes.
        /// </summary>
        protected static bool UnitNormalDerivatives(Span2d<IwVector3d> surfaceDerivs, int numU, int numV, Span2d<IwVector3d> normalDerivs)
        {
            int rows = numU + 1, cols = numV + 1;
            Span<IwVector3d> nData = stackalloc IwVector3d[rows * cols];
            var n = new Span2d<IwVector3d>(nData, rows, cols);
            for (int i = 0; i <= numU; i++)
            {
                for (int j = 0; j <= numV; j++)
                {
                    var sum = new IwVector3d(0.0, 0.0, 0.0);
                    for (int a = 0; a <= i; a++)
                        for (int b = 0; b <= j; b++)
                            sum = sum + surfaceDerivs[a + 1, b].CrossProduct(surfaceDerivs[i - a, j - b + 1]) * (my_binomial(i, a) * my_binomial(j, b));
                    n[i, j] = sum;
                }
            }
            double length = n[0, 0].Length();
            double scale = surfaceDerivs[1, 0].Length() * surfaceDerivs[0, 1].Length();
            if (!(length > 1e-14 * scale) || length == 0.0)
                return false;

            Span<double> lData = stackalloc double[rows * cols];
            var L = new Span2d<double>(lData, rows, cols);
            for (int i = 0; i <= numU; i++)
            {
                for (int j = 0; j <= numV; j++)
                {
                    if (i == 0 && j == 0)
                    {
                        L[0, 0] = length;
                        continue;
                    }
                    double dots = 0.0, products = 0.0;
                    for (int a = 0; a <= i; a++)
                    {
                        for (int b = 0; b <= j; b++)
                        {
                            double c = my_binomial(i, a) * my_binomial(j, b);
                            dots += c * n[a, b].Dot(n[i - a, j - b]);
                            bool ends = (a == 0 && b == 0) || (a == i && b == j);
                            if (!ends)
                                products += c * L[a, b] * L[i - a, j - b];
                        }
                    }
                    L[i, j] = (dots - products) / (2.0 * length);
                }
            }

            for (int i = 0; i <= numU; i++)
            {
                for (int j = 0; j <= numV; j++)
                {
                    IwVector3d value = n[i, j];
                    for (int a = 0; a <= i; a++)
                    {
                        for (int b = 0; b <= j; b++)
                        {
                            if (a == i && b == j)
                                continue;
                            value = value - normalDerivs[a, b] * (my_binomial(i, a) * my_binomial(j, b) * L[i - a, j - b]);
                        }
                    }
                    normalDerivs[i, j] = value * (1.0 / length);
                }
            }
            return true;
        }
    }
}
