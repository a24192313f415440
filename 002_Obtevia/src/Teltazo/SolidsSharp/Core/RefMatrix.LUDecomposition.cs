using System;
using System.Buffers;
using System.Collections.Generic;
using Obtevia.Utils;

namespace Teltazo.SolidsSharp.Core;

/// <summary>
/// LU decomposition (Crout, with implicit partial pivoting), linear solves and inversion of a
/// square RefMatrix. The decomposition works on a copy, so the matrix itself is only changed by
/// Invert.
/// </summary>
public ref partial struct RefMatrix
{
    /// <summary>
    /// Replaces the matrix by its LU decomposition (the unit lower factor below the diagonal)
    /// with the row permutation in laIndx. Returns 1 when a row is zero or a pivot vanishes
    /// (singular), 0 otherwise.
    /// </summary>
    private int LUDecompose(Span<int> laIndx)
    {
        int n = NumberOfRows;
        Span<double> scaling = n <= 64 ? stackalloc double[n] : new double[n];
        for (int i = 0; i < n; i++)
        {
            double big = 0.0;
            for (int j = 0; j < n; j++)
                big = Math.Max(big, Math.Abs(this[i, j]));
            if (big == 0.0)
                return 1;
            scaling[i] = 1.0 / big;
        }
        for (int j = 0; j < n; j++)
        {
            for (int i = 0; i < j; i++)
            {
                double sum = this[i, j];
                for (int k = 0; k < i; k++)
                    sum -= this[i, k] * this[k, j];
                this[i, j] = sum;
            }
            double largest = 0.0;
            int pivotRow = j;
            for (int i = j; i < n; i++)
            {
                double sum = this[i, j];
                for (int k = 0; k < j; k++)
                    sum -= this[i, k] * this[k, j];
                this[i, j] = sum;
                double merit = scaling[i] * Math.Abs(sum);
                if (merit >= largest)
                {
                    largest = merit;
                    pivotRow = i;
                }
            }
            if (pivotRow != j)
            {
                for (int k = 0; k < n; k++)
                    (this[pivotRow, k], this[j, k]) = (this[j, k], this[pivotRow, k]);
                scaling[pivotRow] = scaling[j];
            }
            laIndx[j] = pivotRow;
            if (this[j, j] == 0.0)
                return 1;
            if (j != n - 1)
            {
                double inverse = 1.0 / this[j, j];
                for (int i = j + 1; i < n; i++)
                    this[i, j] *= inverse;
            }
        }
        return 0;
    }

    /// <summary>
    /// Solves the square system with this matrix and the right-hand side into solutionVector
    /// (resized to the row count). Returns 0 on success and 1 when the matrix is not square or
    /// is singular.
    /// </summary>
    public int SolveLinearSystem(List<double> rightHandSide, List<double> solutionVector)
    {
        int n = NumberOfRows;
        if (n == 0 || n != NumberOfColumns || rightHandSide.Count != n)
            return 1;
        double[] buffer = ArrayPool<double>.Shared.Rent(n * n);
        int[] indices = ArrayPool<int>.Shared.Rent(n);
        try
        {
            var copy = new RefMatrix(new Span2d<double>(buffer.AsSpan(0, n * n), n, n));
            copy.CopyDataFrom(this);
            Span<int> permutation = indices.AsSpan(0, n);
            if (copy.LUDecompose(permutation) != 0)
                return 1;
            while (solutionVector.Count < n)
                solutionVector.Add(0.0);
            if (solutionVector.Count > n)
                solutionVector.RemoveRange(n, solutionVector.Count - n);
            return copy.SolveWithLUMatrix(permutation, rightHandSide, solutionVector);
        }
        finally
        {
            ArrayPool<double>.Shared.Return(buffer);
            ArrayPool<int>.Shared.Return(indices);
        }
    }

    /// <summary>
    /// Replaces the square matrix by its inverse (one LU decomposition, then a solve per
    /// column). When there is no inverse the matrix is set to zero and false returned.
    /// </summary>
    public bool Invert()
    {
        int n = NumberOfRows;
        if (n == 0 || n != NumberOfColumns)
            return false;
        double[] buffer = ArrayPool<double>.Shared.Rent(n * n);
        int[] indices = ArrayPool<int>.Shared.Rent(n);
        try
        {
            var copy = new RefMatrix(new Span2d<double>(buffer.AsSpan(0, n * n), n, n));
            copy.CopyDataFrom(this);
            Span<int> permutation = indices.AsSpan(0, n);
            bool ok = copy.LUDecompose(permutation) == 0;
            var column = new List<double>(n);
            var solution = new List<double>(n);
            for (int c = 0; ok && c < n; c++)
            {
                column.Clear();
                solution.Clear();
                for (int r = 0; r < n; r++)
                {
                    column.Add(r == c ? 1.0 : 0.0);
                    solution.Add(0.0);
                }
                if (copy.SolveWithLUMatrix(permutation, column, solution) != 0)
                {
                    ok = false;
                    break;
                }
                for (int r = 0; r < n; r++)
                    this[r, c] = solution[r];
            }
            if (!ok)
            {
                for (int r = 0; r < n; r++)
                    for (int c = 0; c < n; c++)
                        this[r, c] = 0.0;
            }
            return ok;
        }
        finally
        {
            ArrayPool<double>.Shared.Return(buffer);
            ArrayPool<int>.Shared.Return(indices);
        }
    }
}
