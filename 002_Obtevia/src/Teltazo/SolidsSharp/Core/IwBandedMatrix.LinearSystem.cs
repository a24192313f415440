using System;

namespace Teltazo.SolidsSharp.Core
{
    partial class IwBandedMatrix
    {
        /// <summary>
        /// Solves the banded system for three right-hand sides (x, y and z of points) with one
        /// band LU decomposition (partial pivoting) of a copy of the matrix.
        /// </summary>
        internal void Solve3LinearSystem(double[] rhsX, double[] rhsY, double[] rhsZ,
            out double[] solutionX, out double[] solutionY, out double[] solutionZ)
        {
            int n = m_numRows;
            int width = m_subDiagonal + m_superDiagonal + 1;
            var au = new double[n, width];
            for (int i = 0; i < n; i++)
                for (int j = 0; j < width; j++)
                    au[i, j] = m_M[i, j];
            var al = new double[n, Math.Max(m_subDiagonal, 1)];
            Span<int> permutation = n <= 256 ? stackalloc int[n] : new int[n];
            LUDecompose(au, al, permutation, out _);
            solutionX = new double[n];
            solutionY = new double[n];
            solutionZ = new double[n];
            SolveLU(au, al, permutation, rhsX, solutionX);
            SolveLU(au, al, permutation, rhsY, solutionY);
            SolveLU(au, al, permutation, rhsZ, solutionZ);
        }
    }
}
