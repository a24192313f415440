/*
 * Solves dense square linear systems by LU factorization with partial pivoting on a private copy
 * of the matrix. The matrix is filled through a constructor or the indexer. SolveLinearSystem and
 * Solve3LinearSystem call LUDecompose, which copies m_M into a fresh lu array and records each
 * pivot row in a permutation array. They then pass lu and that permutation to SolveLU for each
 * right-hand side. Both return 0 on success, or the first nonzero code from those steps. Because
 * m_M is never overwritten, edits made through the indexer take effect on the next solve.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Teltazo.SolidsSharp.Core
{
    public class IwLinearSystemSolver
    {
        /// <summary>
        /// Order of the square matrix; it sizes m_M, the factor arrays and every vector these
        /// methods accept.
        /// </summary>
        protected int m_numRows;
        protected double[,] m_M;

        public IwLinearSystemSolver(int numRows)
        {
            m_numRows = numRows;
            m_M = new double[numRows, numRows];
        }
        /// <summary>
        /// Copies the values out of mat, so later edits to mat do not reach this solver; only
        /// square matrices pass the assert.
        /// </summary>
        public IwLinearSystemSolver(IwMatrix mat)
        {
            IwAssert.IsTrue(mat.NumberRows == mat.NumberColumns);
            m_numRows = mat.NumberRows;
            m_M = new double[m_numRows, m_numRows];
            for (int row = 0; row < m_numRows; row++)
            {
                for (int col = 0; col < m_numRows; col++)
                {
                    double value = mat[row, col];
                    m_M[row, col] = value;
                }
            }
        }

        /// <summary>
        /// Computes the dense product result = M * vec; result is cleared and resized to m_numRows
        /// before its entries are written.
        /// </summary>
        public void MultiplyByVec(List<double> vec, List<double> result)
        {
            IwAssert.IsTrue(vec.Count == m_numRows);
            result.Clear();
            ArrayListUtils.SetSize(result, m_numRows);
            for (int row = 0; row < m_numRows; row++)
            {
                double sum = 0.0;
                for (int col = 0; col < m_numRows; col++)
                {
                    sum += m_M[row, col] * vec[col];
                }
                result[row] = sum;
            }
        }
        /// <summary>
        /// Factors the matrix once and reuses the same lu and row_permute for all three right-hand
        /// sides, so three solves cost one decomposition. It stops at the first nonzero code,
        /// leaving later solution vectors unsolved.
        /// </summary>
        public int Solve3LinearSystem(List<double> crRightHandSide1, List<double> crRightHandSide2, List<double> crRightHandSide3,
                            List<double> rSolutionVector1, List<double> rSolutionVector2, List<double> rSolutionVector3)
        {
            if (crRightHandSide1.Count != m_numRows)
            {
                IwAssert.Fails();
            }
            if (crRightHandSide2.Count != m_numRows)
            {
                IwAssert.Fails();
            }
            if (crRightHandSide3.Count != m_numRows)
            {
                IwAssert.Fails();
            }
            // Solution vectors must be sized before SolveLU, because SolveLU writes by index and
            // never grows a list.
            ArrayListUtils.SetSize(rSolutionVector1, crRightHandSide1.Count);
            ArrayListUtils.SetSize(rSolutionVector2, crRightHandSide2.Count);
            ArrayListUtils.SetSize(rSolutionVector3, crRightHandSide3.Count);
            double[,] lu = new double[m_numRows, m_numRows];
            int[] row_permute = new int[m_numRows];
            int success;
            double sign;
            success = LUDecompose(lu, row_permute, out sign);
            if (success != 0)
            {
                return success;
            }
            success = SolveLU(lu, row_permute, crRightHandSide1, rSolutionVector1);
            if (success != 0)
            {
                return success;
            }
            success = SolveLU(lu, row_permute, crRightHandSide2, rSolutionVector2);
            if (success != 0)
            {
                return success;
            }
            success = SolveLU(lu, row_permute, crRightHandSide3, rSolutionVector3);
            if (success != 0)
            {
                return success;
            }
            return 0;
        }
        /// <summary>
        /// A mismatch between the right-hand side length and m_numRows is reported through
        /// IwAssert.Fails before any work is done.
        /// </summary>
        public int SolveLinearSystem(List<double> crRightHandSide, List<double> rSolutionVector)
        {
            if (crRightHandSide.Count != m_numRows)
            {
                IwAssert.Fails();
            }
            ArrayListUtils.SetSize(rSolutionVector, crRightHandSide.Count);
            double[,] lu = new double[m_numRows, m_numRows];
            int[] row_permute = new int[m_numRows];
            int success;
            double sign;
            success = LUDecompose(lu, row_permute, out sign);
            if (success != 0)
            {
                return success;
            }
            success = SolveLU(lu, row_permute, crRightHandSide, rSolutionVector);
            return success;
        }
        /// <summary>
        /// Solves L*U*x = P*b, with unit L below the diagonal and U on and above it, both packed in
        /// lu. solutions must already have m_numRows entries, and rightHandSide is only read.
        /// Example with lu = [[1,1],[0,1]], rowPermutation = [1,1] and b = [2,3]: forward
        /// substitution gives [3,2]; backward substitution gives x1 = 2 and then x0 = 3 - 1*2 = 1.
        /// </summary>
        public int SolveLU(double[,] lu, int[] rowPermutation, List<double> rightHandSide, List<double> solutions)
        {
            int[] row_permute = rowPermutation;
            List<double> right_hand_side = rightHandSide;
            List<double> solution = solutions;
            int num_rows = m_numRows;
            int i;

            for (i = 0; i < num_rows; i++)
            {
                solution[i] = right_hand_side[i];
            }
            // ii holds one plus the index of the first nonzero forward-substitution value, or 0
            // while none has been seen. Leading zero entries are then skipped in the inner sum,
            // since they contribute nothing.
            int ii = 0;
            for (i = 0; i < num_rows; i++)
            {
                int j;
                // Applies the row swaps in the order LUDecompose made them, swapping each value
                // into place as it is consumed.
                int ip = row_permute[i];
                double sum = solution[ip];
                solution[ip] = solution[i];

                if (ii != 0)
                {
                    for (j = ii - 1; j < i; j++)
                    {
                        sum -= lu[i, j] * solution[j];
                    }
                }
                else if (sum != 0.0)
                {
                    ii = i + 1;
                }
                solution[i] = sum;
            }

            // backward substition:
            for (i = num_rows - 1; i >= 0; i--)
            {
                int j;
                double sum = solution[i];
                for (j = i + 1; j < num_rows; j++)
                {
                    sum -= lu[i, j] * solution[j];
                }
                // Dividing by the diagonal of U is needed because only L carries an implicit unit
                // diagonal.
                solution[i] = sum / lu[i, i];
            }

            return 0;
        }

        /// <summary>
        /// Returns 1 when some row is entirely zero, leaving lu partly filled. Otherwise it returns
        /// 0, with lu holding the factors and rowPermutation[j] the row swapped into position j.
        /// rowInterchangeSign is +1 or -1 according to whether the swap count is even or odd.
        /// Example: [[0,1],[1,1]] swaps rows at j = 0, giving rowPermutation = [1,1] and sign -1.
        /// </summary>
        public int LUDecompose(double[,] lu, int[] rowPermutation, out double rowInterchangeSign)
        {
            const double small_number = 1.0e-40;
            int n = m_numRows;

            double[] scale = new double[n];
            double d;
            // Store the matrix in lu.
            for (int i = 0; i < n; i++)
            {
                for (int j = 0; j < n; j++)
                {
                    lu[i, j] = m_M[i, j];
                }
            }

            d = 1.0; // no row interchanged yet

            // The sign is set here as well so it has a value on the early return for a zero row.
            rowInterchangeSign = d;
            // Find the largest element in each row for implicit pivoting
            for (int i = 0; i < n; i++)
            {
                double big = 0.0;
                for (int j = 0; j < n; j++)
                {
                    double temp = Math.Abs(lu[i, j]);
                    if (temp > big)
                    {
                        big = temp;
                    }
                }
                if (big == 0.0)
                {
                    return (1);
                }

                // Save the scaling.
                scale[i] = 1.0 / big;
            }
            for (int j = 0; j < n; j++)
            {
                // For all columns, execute Crout's method.
                double big = 0.0;
                int imax = j;

                int i;
                for (i = j; i < n; i++)
                {
                    // Determine i_max for S_ij
                    // S_ij = a_ij - sum_k=(1...j-1) a_ik*a_kj = A_ij - sum_k=(1...j-1) L_ik*U_kj
                    double temp = scale[i] * Math.Abs(lu[i, j]);
                    if (temp > big)
                    {
                        big = temp;
                        imax = i;
                    }
                }

                if (j != imax)
                {
                    // Do row permutation, interchange rows j and imax.
                    for (int k = 0; k < n; k++)
                    {
                        double temp = lu[imax, k];
                        lu[imax, k] = lu[j, k];
                        lu[j, k] = temp;
                    }
                    d = -d; // change the sign of d.
                    // Row j is final after this step, so only the displaced row's scale, now at
                    // imax, is still needed.
                    scale[imax] = scale[j];
                }
                rowPermutation[j] = imax;
                // A zero pivot is replaced by a tiny value so the divisions below stay finite.
                if (lu[j, j] == 0.0)
                {
                    // In case a row is entirely zero.
                    lu[j, j] = small_number;
                }
                for (i = j + 1; i < n; i++)
                {
                    // Divide by the pivot elements along i.
                    double temp;
                    // The multiplier is stored in place as the L entry, and the remaining row
                    // entries are updated to form U.
                    temp = lu[i, j] = lu[i, j] / lu[j, j];

                    for (int k = j + 1; k < n; k++)
                    {
                        // And subtract off the multiple from the rest of the diagonals.
                        lu[i, k] = lu[i, k] - temp * lu[j, k];
                    }
                }
            }
            // success
            rowInterchangeSign = d;
            return (0);
        }

        /// <summary>
        /// Reads and writes m_M directly; changes are not seen by an existing lu array until
        /// LUDecompose runs again.
        /// </summary>
        public double this[int row, int column]
        {
            get
            {
                return m_M[row, column];
            }
            set
            {
                m_M[row, column] = value;
            }
        }
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendFormat("Linear System Solver NumRows={0}, NumCols={1}", m_numRows, m_numRows);
            builder.AppendLine();
            for (int r = 0; r < m_numRows; r++)
            {
                builder.AppendFormat("Row - {0} - ", r);
                for (int c = 0; c < m_numRows; c++)
                {
                    builder.AppendFormat("{0}, ", m_M[r, c]);
                }
                builder.AppendLine(" ");
            }
            return builder.ToString();
        }
    }
}
