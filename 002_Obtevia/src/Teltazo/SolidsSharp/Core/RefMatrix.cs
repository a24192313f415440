/*
 * Matrix operations on a stack-only view over a row-by-column Span2d<double> buffer. Every
 * operation reads and writes that buffer in place. Results go into matrices whose storage the
 * caller supplies and owns. GetDeterminant expands recursively into minors held in stackalloc'd
 * buffers. ComputeEigenVectors copies the input into stack scratch space, normalises it, and runs
 * cyclic Jacobi rotation sweeps. It returns the eigenpairs sorted by ascending value.
 * SolveWithLUMatrix runs forward and back substitution over a matrix that already holds LU
 * factors, together with a row permutation.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using Obtevia.Utils;
using OblaVio.MathUtilities;


namespace Teltazo.SolidsSharp.Core;

public ref partial struct RefMatrix
{
    /// <summary>
    /// Backing storage: dimension 0 indexes rows and dimension 1 indexes columns.
    /// </summary>
    private Span2d<double> _data;

    public int NumberOfRows => _data.GetLength(0);
    public int NumberOfColumns => _data.GetLength(1);


    public RefMatrix(Span2d<double> data) => _data = data;
    /// <summary>
    /// The bool only selects this overload and its value is ignored; the result has no storage.
    /// </summary>
    private RefMatrix(bool empty) => _data = Span2d<double>.Empty;

    public static RefMatrix Empty => new(empty: true);

    public bool IsEmpty => _data.IsEmpty;

    public double this[int row, int column]
    {
        get => _data[row, column];
        set => _data[row, column] = value;
    }

    /// <summary>
    /// Perform the addition of member data objects for an other othe. The result is placed in the result matrix object.
    /// </summary>
    /// <param name="other">Other matrix to add with.</param>
    /// <param name="result">Result matrix.</param>
    public void Add(RefMatrix other, RefMatrix result)
    {
        // All three matrices must have the same shape. The work is element by element, so result
        // may share storage with either operand.
        if (NumberOfColumns != other.NumberOfColumns || NumberOfColumns != result.NumberOfColumns ||
            NumberOfRows    != other.NumberOfRows    || NumberOfRows    != result.NumberOfRows)
        {
            throw new ArgumentException("Matrices sizes are not aligned.");
        }

        for (var lRowIdx = 0; lRowIdx < NumberOfRows; lRowIdx++)
        {
            for (var lColIdx = 0; lColIdx < NumberOfColumns; lColIdx++)
            {
                result._data[lRowIdx, lColIdx] = _data[lRowIdx, lColIdx] + other._data[lRowIdx, lColIdx];
            }
        }
    }

    /// <summary>
    /// Add value to the matrix diagonal.
    /// </summary>
    /// <param name="valueToAdd">Value to add to.</param>
    public void AddValueToDiagonal(double valueToAdd)
    {
        // Only square matrices have a full diagonal to add to.
        if (NumberOfColumns != NumberOfRows)
        {
            throw new ArgumentException("Matrix is not square.");
        }

        for (var diagIdx = 0; diagIdx < NumberOfColumns; diagIdx++)
        {
            _data[diagIdx, diagIdx] += valueToAdd;
        }
    }

    /// <summary>
    /// Create transpose matrix
    /// </summary>
    /// <param name="result">Result Transpose matrix. It should DOESN'T share data with the 'this' object. The number of raws and
    /// columns should be swaped relativaly to "this" one.</param>
    public void CreateTranspose(RefMatrix result)
    {
        // A 2x3 source needs a 3x2 result. Result entry [x, y] takes source entry [y, x].
        if (NumberOfColumns != result.NumberOfRows || NumberOfRows != result.NumberOfColumns)
        {
            throw new ArgumentException("Matrices sizes are not aligned.");
        }

        for (var x = 0; x < NumberOfColumns; x++)
        {
            for (var y = 0; y < NumberOfRows; y++)
            {
                result._data[x, y] = _data[y, x];
            }
        }
    }

    /// <summary>
    /// Treats the strictly lower part as L with an implied unit diagonal, and the upper part
    /// including the diagonal as U. laIndx[i] is the row swapped with row i during the forward
    /// pass. solutionVector must already hold at least rightHandSide.Count items, because they are
    /// assigned by index. Returns 1 when a pivot's magnitude is below 1e-20, leaving a partial
    /// solution, and 0 on success.
    /// </summary>
    private int SolveWithLUMatrix(Span<int> laIndx, List<double> rightHandSide, List<double> solutionVector)
    {
        int lII;
        var rightHandSideCount = rightHandSide.Count;
        for (var lIdx = 0; lIdx < rightHandSideCount; lIdx++)
        {
            solutionVector[lIdx] = rightHandSide[lIdx];
        }

        // lII stays -1 until the first nonzero permuted right-hand value. Leading zero rows
        // therefore skip the inner sum, and later rows sum only from that index.
        lII = -1;
        for (var i = 0; i < NumberOfRows; i++)
        {
            var llLL = laIndx[i];
            var lpS = solutionVector[llLL];
            solutionVector[llLL] = solutionVector[i];
            if (lII >= 0)
            {
                for (var j = lII; j <= i - 1; j++)
                {
                    lpS -= this[i, j] * solutionVector[j];
                }
            }
            else if (lpS != 0)
            {
                lII = i;
            }

            solutionVector[i] = lpS;
        }

        // Back substitution runs from the last row upward, dividing by U's diagonal.
        for (var i = NumberOfRows; i > 0; i--)
        {
            var j = i - 1;
            var sum = solutionVector[j];
            for (var k = j + 1; k < NumberOfColumns; k++)
            {
                sum -= this[j, k] * solutionVector[k];
            }

            var lDiag = this[j, j];
            if (Math.Abs(lDiag) < 1e-20)
            {
                return 1;
            }

            solutionVector[j] = sum / lDiag;
        }

        return 0;
    }

    /// <summary>
    /// Determinant of a matrix which must be square.
    /// </summary>
    /// <returns>Longular matrices should return 'null'.</returns>
    public double? GetDeterminant()
    {
        // A non-square matrix returns null. Sizes 1 to 3 use closed formulas; larger sizes expand
        // along row 0.
        if (NumberOfColumns != NumberOfRows)
        {
            return null;
        }

        if (NumberOfColumns == 1)
        {
            return this[0, 0];
        }

        if (NumberOfColumns == 2)
        {
            //	| a b |
            //	| c d |
            return this[0, 0] * this[1, 1] - this[0, 1] * this[1, 0];
        }

        if (NumberOfColumns == 3)
        {
            return Compute3x3Determinant();
        }

        // One (n-1)x(n-1) minor buffer is allocated per recursion level and reused for every
        // column k. Each recursive result is consumed before the buffer is overwritten. Stack use
        // grows with the matrix size.
        Span<double> reservedData = stackalloc double[(NumberOfColumns - 1) * (NumberOfRows - 1)];
        var         matrixBuffer  = new Span2d<double>(reservedData, NumberOfRows - 1, NumberOfColumns - 1);
        var matrix  = new RefMatrix(matrixBuffer);
        var result = 0.0;
        var mm     = -1.0;
        for (var k = 0; k < NumberOfRows; k++)
        {
            // mm starts at -1 and flips before each term, so the cofactor signs run +, -, +, - for
            // k = 0, 1, 2, 3.
            mm *= -1.0;
            var l = 0;
            // Copies rows 1 to n-1 of the source into the minor, skipping column k.
            for (var i = 1; i < NumberOfRows; i++)
            {
                var jj = 0;
                for (var j = 0; j < NumberOfColumns; j++)
                {
                    if (k != j)
                    {
                        matrix[l, jj] = this[i, j];
                        jj += 1;
                    }
                }

                l += 1;
            }

            // Minors are square, so the recursion reaches the 3x3 formula at the bottom.
            var determinant = matrix.GetDeterminant();
            if (determinant == null) // Longular matrices should return 'null'
            {
                return null;
            }

            result += mm * this[0, k] * (double) determinant;
        }

        return result;
    }

    /// <summary>
    /// The rule of Sarrus. Any shape other than 3x3 returns null.
    /// </summary>
    public double? Compute3x3Determinant()
    {
        if (NumberOfColumns != 3 || NumberOfRows != 3)
        {
            return null;
        }

        //	| a b c |
        //	| d e f | = a * e * i + b * f * g + c * d * h - a * f * h - b * d * i - c * e * g
        //  | g h i |
        return (this[0, 0] * this[1, 1] * this[2, 2] +
                this[0, 1] * this[1, 2] * this[2, 0] +
                this[0, 2] * this[1, 0] * this[2, 1] -
                this[0, 0] * this[1, 2] * this[2, 1] -
                this[0, 1] * this[1, 0] * this[2, 2] -
                this[0, 2] * this[1, 1] * this[2, 0]);
    }

    /// <summary>
    /// Largest absolute entry; 0 for an all-zero matrix.
    /// </summary>
    private double GetMaxValue()
    {
        var lMaxValue = 0.0;
        for (var i = 0; i < NumberOfRows; i++)
        {
            for (var j = 0; j < NumberOfColumns; j++)
            {
                lMaxValue = Math.Max(Math.Abs(this[i, j]), lMaxValue);
            }
        }

        return lMaxValue;
    }

    ///
    /// Returns the eigen system of a rectangular 'this' matrix.
    ///
    public Eigen[]? ComputeEigenVectors()
    {
        // Non-square input triggers the assertion and returns null.
        if (NumberOfColumns != NumberOfRows)
        {
            IwAssert.Fails();
            return null;
        }

        //	Jacobi's Transformation
        Span<double> reservedData = stackalloc double[NumberOfRows * NumberOfColumns];
        // Works on a stack copy so this matrix is left unchanged.
        var M = new RefMatrix(new Span2d<double>(reservedData, NumberOfRows, NumberOfColumns));
        M.CopyDataFrom(this);

        // Dividing by the largest absolute entry keeps every entry within [-1, 1]. For example,
        // with a maximum of 8, an internal eigenvalue of 0.5 is reported as 4 when lScale is
        // applied at the end.
        var lScale = M.GetMaxValue(); // for convergence scaling.
        if (lScale > 1e-20)
        {
            M.MultiplyBy(1.0 / lScale);
        }
        else
        {
            // For an all-zero matrix no scaling is done and lScale stays 1.
            IwAssert.Fails();
            lScale = 1.0;
        }

        var lTolerance = 1e-10;

        var lMatrixSize = NumberOfColumns;
        Span<double> reservedVectorData = stackalloc double[NumberOfRows * NumberOfColumns];
        // V starts as the identity and accumulates every rotation, so its columns become the
        // eigenvectors.
        var V = new RefMatrix(new Span2d<double>(reservedVectorData, NumberOfRows, NumberOfColumns));
        Span<double> lEigenValues = stackalloc double[lMatrixSize];
        Span<double> lNewEigenValues = stackalloc double[lMatrixSize];
        Span<double> lDeltaEigenValues = stackalloc double[lMatrixSize];

        for (var lRowIdx = 0; lRowIdx < lMatrixSize; lRowIdx++)
        {
            for (var lColIdx = 0; lColIdx < lMatrixSize; lColIdx++)
            {
                V[lRowIdx, lColIdx] = lRowIdx == lColIdx ? 1.0 : 0.0;
            }
        }

        // Diagonal entries are the initial eigenvalue estimates. lDeltaEigenValues collects each
        // sweep's changes, which are folded in after the sweep.
        for (var lColIdx = 0; lColIdx < lMatrixSize; lColIdx++)
        {
            lEigenValues[lColIdx] = M[lColIdx, lColIdx];
            lNewEigenValues[lColIdx] = lEigenValues[lColIdx];
            lDeltaEigenValues[lColIdx] = 0;
        }

        // At most 50 sweeps run. If the off-diagonal sum has not vanished by then, the last
        // sweep's values are still returned.
        for (var lStepIdx = 0; lStepIdx < 50; lStepIdx++)
        {
            var dSum = 0.0;

            // Only the strict upper triangle is read here and in the rotations, so the lower
            // triangle is ignored and the matrix is treated as symmetric.
            for (var p = 0; p < lMatrixSize - 1; p++)
            {
                for (var q = p + 1; q < lMatrixSize; q++)
                {
                    dSum = dSum + Math.Abs(M[p, q]);
                }
            }

            if (DoubleCompare.Equal(dSum, 0, lTolerance))
            {
                break;
            }

            var lThreshold = 0.0;
            // Sweeps 0 to 3 rotate only entries above 0.2 * sum / n². For a 3x3 matrix with sum
            // 0.9, the threshold is 0.02. Later sweeps use threshold 0.
            if (lStepIdx < 4)
            {
                lThreshold = 0.2 * dSum / Convert.ToDouble(lMatrixSize * lMatrixSize);
            }


            for (var p = 0; p < lMatrixSize - 1; p++)
            {
                for (var q = p + 1; q < lMatrixSize; q++)
                {
                    var lZero = 100.0 * Math.Abs(M[p, q]);
                    // From sweep 5 onward, an entry so small that 100 times its magnitude does not
                    // change either diagonal value in double precision is set to zero without a
                    // rotation.
                    if (lStepIdx > 4 &&
                        Math.Abs(lEigenValues[p]) + lZero == Math.Abs(lEigenValues[p]) &&
                        Math.Abs(lEigenValues[q]) + lZero == Math.Abs(lEigenValues[q]))
                    {
                        M[p, q] = 0.0;
                        continue;
                    }

                    if (Math.Abs(M[p, q]) <= lThreshold)
                    {
                        continue;
                    }

                    var lSmallDifference = lEigenValues[q] - lEigenValues[p];
                    var lTangent = 0.0;
                    // When the diagonal difference h dwarfs the off-diagonal entry, t = a_pq / h
                    // is used. Otherwise t is the smaller root, sign(θ) / (|θ| + √(1+θ²)) with θ =
                    // h / (2·a_pq), which keeps the rotation angle at most 45°.
                    if (Math.Abs(lSmallDifference) + lZero == Math.Abs(lSmallDifference))
                    {
                        lTangent = M[p, q] / lSmallDifference;
                    }
                    else
                    {
                        var tofth = 0.5 * lSmallDifference / M[p, q];
                        lTangent = 1.0 / (Math.Abs(tofth) + Math.Sqrt(1.0 + tofth * tofth));
                        if (tofth < 0.0)
                        {
                            lTangent = -lTangent;
                        }
                    }

                    // Cosine and sine of the rotation, and tau = s / (1 + c). Updates take the
                    // form a - s·(b + a·tau) to limit rounding error.
                    var lMultCos = 1.0 / Math.Sqrt(1.0 + lTangent * lTangent);
                    var lMultSin = lTangent * lMultCos;
                    var halftg = lMultSin / (1.0 + lMultCos);
                    // Reused as t·a_pq, the amount moved from diagonal entry p to diagonal entry
                    // q.
                    lSmallDifference = lTangent * M[p, q];

                    lDeltaEigenValues[p] -= lSmallDifference;
                    lDeltaEigenValues[q] += lSmallDifference;
                    lEigenValues[p] -= lSmallDifference;
                    lEigenValues[q] += lSmallDifference;
                    M[p, q] = 0.0;

                    // The three loops split j into j < p, p < j < q and j > q. This addresses
                    // every pair with row < column, keeping all updates in the upper triangle.
                    for (var j = 0; j < p; j++)
                    {
                        lZero = M[j, p];
                        lSmallDifference = M[j, q];
                        M[j, p] = lZero - lMultSin * (lSmallDifference + lZero * halftg);
                        M[j, q] = lSmallDifference + lMultSin * (lZero - lSmallDifference * halftg);
                    }

                    for (var j = p + 1; j < q; j++)
                    {
                        lZero = M[p, j];
                        lSmallDifference = M[j, q];
                        M[p, j] = lZero - lMultSin * (lSmallDifference + lZero * halftg);
                        M[j, q] = lSmallDifference + lMultSin * (lZero - lSmallDifference * halftg);
                    }

                    for (var j = q + 1; j < lMatrixSize; j++)
                    {
                        lZero = M[p, j];
                        lSmallDifference = M[q, j];
                        M[p, j] = lZero - lMultSin * (lSmallDifference + lZero * halftg);
                        M[q, j] = lSmallDifference + lMultSin * (lZero - lSmallDifference * halftg);
                    }

                    // Applies the same rotation to columns p and q of V.
                    for (var j = 0; j < lMatrixSize; j++)
                    {
                        lZero = V[j, p];
                        lSmallDifference = V[j, q];
                        V[j, p] = lZero - lMultSin * (lSmallDifference + lZero * halftg);
                        V[j, q] = lSmallDifference + lMultSin * (lZero - lSmallDifference * halftg);
                    }
                }
            }


            // Replaces the running estimates with the sweep-start value plus the sweep's summed
            // change, then clears the change.
            for (var k = 0; k < lMatrixSize; k++)
            {
                lNewEigenValues[k] = lNewEigenValues[k] + lDeltaEigenValues[k];
                lEigenValues[k] = lNewEigenValues[k];
                lDeltaEigenValues[k] = 0.0;
            }
        }

        var lEigens = new Eigen[lMatrixSize];
        for (var i = 0; i < lMatrixSize; i++)
        {
            // Restores the original scale and takes column i of V as the vector, unitised.
            lEigens[i].Value = lEigenValues[i] * lScale;
            lEigens[i].Vector = new IwVector(lMatrixSize);
            for (var j = 0; j < lMatrixSize; j++)
            {
                lEigens[i].Vector[j] = V[j, i];
            }

            lEigens[i].Vector.Unitize();
        }

        // Ascending by eigenvalue. Array.Sort is not stable, so equal values may come out in any
        // order.
        Array.Sort(lEigens, (p, q) => p.Value.CompareTo(q.Value));

        return lEigens;
    }

    ///
    /// Multipliy all matrix terms by dValue
    ///
    public void MultiplyBy(double dValue)
    {
        for (var i = 0; i < NumberOfRows; i++)
        {
            for (var j = 0; j < NumberOfColumns; j++)
            {
                this[i, j] *= dValue;
            }
        }
    }

    /// <summary>
    /// Copies other's entries into this matrix's existing storage through Span2d.
    /// </summary>
    public void CopyDataFrom(RefMatrix other)
    {
        this._data.CopyDataFrom(other._data);
    }
}
