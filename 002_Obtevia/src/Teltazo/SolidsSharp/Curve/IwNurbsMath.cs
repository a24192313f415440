using System;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Curve
{
    /// <summary>
    /// Matrix and power-basis helpers of the NURBS curves and surfaces. Matrices are jagged
    /// arrays indexed [row][column].
    /// </summary>
    public static class IwNurbsMath
    {
        public static double Distance4d(in IwVector4d p1, in IwVector4d p2) => p1.DistanceBetween(p2);

        public static double AbsVal(in IwVector3d v) => v.Length();

        /// <summary>
        /// The binomial coefficients C(s, t) for 0 &lt;= t &lt;= s &lt;= n, as bin[s][t].
        /// </summary>
        public static double[][] BinomialCoeffs(int n)
        {
            var bin = new double[n + 1][];
            for (int s = 0; s <= n; s++)
            {
                bin[s] = new double[n + 1];
                bin[s][0] = 1.0;
                for (int t = 1; t <= s; t++)
                    bin[s][t] = bin[s - 1][t - 1] + (t <= s - 1 ? bin[s - 1][t] : 0.0);
            }
            return bin;
        }

        /// <summary>
        /// The matrix M that turns the Bezier control points P of a degree-n segment into its
        /// power-basis coefficients a = M P: M[i][j] = (-1)^(i-j) C(n,i) C(i,j) for j &lt;= i.
        /// </summary>
        public static void BezierToPowerMatrix(int degree, out double[][] matrix)
        {
            var bin = BinomialCoeffs(degree);
            matrix = new double[degree + 1][];
            for (int i = 0; i <= degree; i++)
            {
                matrix[i] = new double[degree + 1];
                for (int j = 0; j <= i; j++)
                {
                    double sign = ((i - j) % 2 == 0) ? 1.0 : -1.0;
                    matrix[i][j] = sign * bin[degree][i] * bin[i][j];
                }
            }
        }

        public static T[][] Transpose<T>(T[][] matrix)
        {
            if (matrix.Length == 0)
                return Array.Empty<T[]>();
            int rows = matrix.Length, cols = matrix[0].Length;
            var result = new T[cols][];
            for (int c = 0; c < cols; c++)
            {
                result[c] = new T[rows];
                for (int r = 0; r < rows; r++)
                    result[c][r] = matrix[r][c];
            }
            return result;
        }

        /// <summary>
        /// The product of a scalar matrix and a matrix of homogeneous points.
        /// </summary>
        public static IwVector4d[][] Mult(double[][] matrix, IwVector4d[][] points)
        {
            int rows = matrix.Length, inner = points.Length, cols = inner == 0 ? 0 : points[0].Length;
            var result = new IwVector4d[rows][];
            for (int r = 0; r < rows; r++)
            {
                result[r] = new IwVector4d[cols];
                for (int c = 0; c < cols; c++)
                {
                    var sum = new IwVector4d(0.0, 0.0, 0.0, 0.0);
                    for (int k = 0; k < inner; k++)
                        sum += matrix[r][k] * points[k][c];
                    result[r][c] = sum;
                }
            }
            return result;
        }

        /// <summary>
        /// The product of a matrix of homogeneous points and a scalar matrix.
        /// </summary>
        public static IwVector4d[][] Mult(IwVector4d[][] points, double[][] matrix)
        {
            int rows = points.Length, inner = matrix.Length, cols = inner == 0 ? 0 : matrix[0].Length;
            var result = new IwVector4d[rows][];
            for (int r = 0; r < rows; r++)
            {
                result[r] = new IwVector4d[cols];
                for (int c = 0; c < cols; c++)
                {
                    var sum = new IwVector4d(0.0, 0.0, 0.0, 0.0);
                    for (int k = 0; k < inner; k++)
                        sum += matrix[k][c] * points[r][k];
                    result[r][c] = sum;
                }
            }
            return result;
        }

        /// <summary>
        /// The product of a scalar matrix and a column of homogeneous points.
        /// </summary>
        public static IwVector4d[] Mult4d(double[][] matrix, IwVector4d[] points)
        {
            var result = new IwVector4d[matrix.Length];
            for (int r = 0; r < matrix.Length; r++)
            {
                var sum = new IwVector4d(0.0, 0.0, 0.0, 0.0);
                for (int k = 0; k < points.Length; k++)
                    sum += matrix[r][k] * points[k];
                result[r] = sum;
            }
            return result;
        }

        /// <summary>
        /// The polynomial sum of coeffs[i] u^i, by Horner's rule.
        /// </summary>
        public static IwVector4d ComputePointPowerBasis(IwVector4d[] coeffs, double u)
        {
            var point = new IwVector4d(0.0, 0.0, 0.0, 0.0);
            for (int i = coeffs.Length - 1; i >= 0; i--)
                point = point * u + coeffs[i];
            return point;
        }

        /// <summary>
        /// The polynomial sum of coeffs[i] u^i and its derivatives up to the nth: entry k is the
        /// sum over i of i!/(i-k)! coeffs[i] u^(i-k).
        /// </summary>
        public static IwVector4d[] ComputePointDerivPowerBasis(IwVector4d[] coeffs, int nthDeriv, double u)
        {
            var result = new IwVector4d[nthDeriv + 1];
            for (int k = 0; k <= nthDeriv; k++)
            {
                var sum = new IwVector4d(0.0, 0.0, 0.0, 0.0);
                for (int i = coeffs.Length - 1; i >= k; i--)
                {
                    double factor = 1.0;
                    for (int f = i - k + 1; f <= i; f++)
                        factor *= f;
                    sum = sum * u + factor * coeffs[i];
                }
                result[k] = sum;
            }
            return result;
        }
    }
}
