/*
 * Stores a square matrix with limited bandwidth compactly and multiplies it by vectors. Each
 * stored row keeps only the subDiagonal + superDiagonal + 1 diagonals around the main one, and
 * slot k of row i holds matrix element (i, i - subDiagonal + k). Solving is split into two calls.
 * LUDecompose factors band data held in caller-supplied arrays au and al with partial pivoting and
 * fills a row permutation. SolveLU must then be given those same arrays and that permutation to
 * solve for one right-hand side.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Teltazo.SolidsSharp.Core
{
    partial class IwBandedMatrix
    {
        protected int m_subDiagonal;
        protected int m_superDiagonal;
        protected int m_numRows;
        /// <summary>
        /// Band storage of numRows x (subDiagonal + superDiagonal + 1); slot 0 of row i is column i
        /// - subDiagonal, so the main diagonal sits at slot subDiagonal.
        /// </summary>
        protected double[,] m_M;


        /// <summary>
        /// Creates an all-zero band; slots of top and bottom rows that fall outside the matrix stay
        /// zero.
        /// </summary>
        internal IwBandedMatrix(int subDiagonal, int superDiagonal, int numRows)
        {
            m_numRows = numRows;
            m_subDiagonal = subDiagonal;
            m_superDiagonal = superDiagonal;
            m_M = new double[numRows, subDiagonal + superDiagonal + 1];

        }

        internal IwBandedMatrix(IwMatrix mat, int subDiagonal, int superDiagonal)
        {
            IwAssert.IsTrue(mat.NumberRows == mat.NumberColumns);
            m_numRows = mat.NumberRows;
            m_subDiagonal = subDiagonal;
            m_superDiagonal = superDiagonal;
            m_M = new double[m_numRows,subDiagonal + superDiagonal + 1];

            for (int i = 0; i < m_numRows; i++) // for each row...
            {
                int jMin = i - m_subDiagonal;
                int jMax = i + m_superDiagonal;
                int newCol = 0;
                // Walks columns i - subDiagonal through i + superDiagonal with one band slot each;
                // newCol advances for every column, so columns before 0 or past the last row keep
                // a zero slot. Example: sub=1, super=1, row 0 reads columns -1, 0, 1 into slots 0
                // (zero), 1, 2.
                for (int j = jMin; j <= jMax; j++)
                {
                    // clear the band slot of this element and move to the next slot.
                    int prevColNum = newCol;
                    if( j >= (i - m_subDiagonal))
                    {
                        m_M[i, newCol++] = 0.0;
                    }

                    // if inside the matrix use the original element
                    if (j >= 0 && j < m_numRows)
                    {
                        double element = mat[i, j];
                        m_M[i, prevColNum] = element;
                    }
                }
            }
        }

        /// <summary>
        /// Same band extraction as the IwMatrix constructor, reading from a nested matrix; elements
        /// outside the band are dropped.
        /// </summary>
        internal IwBandedMatrix(IwNestedMatrix mat, int subDiagonal, int superDiagonal)
        {
            IwAssert.IsTrue(mat.NumberRows == mat.NumberColumns);
            m_numRows = mat.NumberRows;
            m_subDiagonal = subDiagonal;
            m_superDiagonal = superDiagonal;
            m_M = new double[m_numRows, subDiagonal + superDiagonal + 1];

            for (int i = 0; i < m_numRows; i++) // for each row...
            {
                int jMin = i - m_subDiagonal;
                int jMax = i + m_superDiagonal;
                int newCol = 0;
                for (int j = jMin; j <= jMax; j++)
                {
                    // clear the band slot of this element and move to the next slot.
                    int prevColNum = newCol;
                    if (j >= (i - m_subDiagonal))
                    {
                        m_M[i, newCol++] = 0.0;
                    }

                    // if inside the matrix use the original element
                    if (j >= 0 && j < m_numRows)
                    {
                        double element = mat[i, j];
                        m_M[i, prevColNum] = element;
                    }
                }
            }
        }


        /// <summary>
        /// Computes result = A * vec using only band entries; result is cleared and resized to
        /// numRows first.
        /// </summary>
        internal void MultiplyByVec(List<double> vec, List<double> result)
        {
            IwAssert.IsTrue(vec.Count == m_numRows);

            result.Clear();

            ArrayListUtils.SetSize(result, m_numRows);

            for (int i = 0; i < m_numRows;  i++)
            {
                // Calculate the column range of non zero values in the
                // banded matrix
                int cminThis = i - m_subDiagonal;
                // cThis caps the slots where the band runs past the last column, and jStartOffset
                // skips slots before column 0. Example: sub=1, super=1, n=4: row 0 uses slots 1..2
                // (columns 0, 1), row 3 uses slots 0..1 (columns 2, 3).
                int cThis = Math.Min(m_subDiagonal + m_superDiagonal + 1, m_numRows - cminThis);

                int jStartOffset = Math.Max(0, -cminThis);
                double vthis;
                double presult = 0.0;
                for (int j = jStartOffset; j < cThis; j++)
                {

                    vthis = m_M[i, j] * vec[j + cminThis];
                    presult += vthis;
                }

                result[i] = presult;

            }

        }

        /// <summary>
        /// Indexes by row and band slot, not by matrix column; slot = column - row + subDiagonal.
        /// </summary>
        internal double this[int row, int column]
        {
            get { return m_M[row, column]; }
            set { m_M[row, column] = value; }
        }

        /// <summary>
        /// Solves A x = b from the factors LUDecompose leaves in au, al and rowPermutation, working
        /// in solutions after copying b into it.
        /// </summary>
        internal void SolveLU(double[,] au, double[,] al, Span<int> rowPermutation, double[] rightHandSide, double[] solutions)
        {
            Span<int> indx = rowPermutation;
            double[] b = rightHandSide;

            double[] x = solutions;

            int n = m_numRows;

            int m1 = m_subDiagonal;
            int m2 = m_superDiagonal;
            int m3 = m1 + m2 + 1;
            int l = m1;
            double sum;

            for (int i = 0; i < n; i++)
            {
                x[i] = b[i];
            }

            for (int k = 0; k < n; k++)
            {
                // Permutation entries are 1-based because LUDecompose stores i + 1; each recorded
                // swap is replayed on x before rows below k are eliminated with the stored
                // multipliers.
                int j = indx[k] - 1;
                if ( j != k)
                {
                    Obtevia.Utils.Std.Swap(ref x[k],ref x[j]);
                }
                

                // l is one past the last row reached from row k: at most subDiagonal rows below it
                // and never past n.
                if (l < n)
                {
                    l += 1;
                }

                for (j = k + 1; j < l; j++)
                {
                    x[j] = x[j] - al[k,j-k-1] * x[k];
                }
            }

            // Back substitution: au[i,0] is the pivot of row i and au[i,k] multiplies x[i+k]; l
            // grows by one per row up to the band width, so the last rows use fewer terms.
            l = 1;

            for (int i = n - 1; i >= 0; i--)
            {
                sum = x[i];
                for (int k = 1; k < l; k++)
                {
                    sum -= au[i, k] * x[k + i];
                }
                x[i] = sum / au[i, 0];
                if (l < m3)
                {
                    l += 1;
                }
            }

        }

        /// <summary>
        /// Factors the band held in au in place, in the same layout as m_M; m_M itself is not read.
        /// Afterwards au holds the upper factor with each row's pivot at slot 0 and al holds
        /// subDiagonal multipliers per row. rowPermutation gets 1-based pivot rows, and
        /// rowInterchangeSign is +1 or -1 by the parity of the swaps.
        /// </summary>
        internal void LUDecompose(double[,] au, double[,] al, Span<int> rowPermutation, out double rowInterchangeSign)
        {
            Span<int> indx = rowPermutation;
            double interchange = 1.0e-40;
            
            int m1 = m_subDiagonal;
            int m2 = m_superDiagonal;
            int n = m_numRows;
            double dum;
            int m3 = m_subDiagonal + m_superDiagonal + 1;
            int l = m_subDiagonal;
            // The top subDiagonal rows have leading slots before column 0, so each is shifted left
            // until slot 0 is column 0 and the freed trailing slots are cleared. Example: sub=1,
            // width 3: row 0 moves slots 1, 2 to 0, 1 and zeroes slot 2.
            for ( int i = 0; i < m1; i++)
            {
                for (int j = m1-i; j < m3; j++)
                {
                    au[i,j-l] = au[i,j];
                }
                l -= 1;
                
                for (int j = m3 - l - 1; j < m3; j++)
                {
                    au[i,j] = 0;
                }
            }

            int d = 1;
            l = m1;
            for (int k = 0; k < n; k++)
            {
                double dum1 = au[k,0];
                int i = k;
                if (l < n)
                {
                    l += 1;
                }

                for (int j = k + 1; j < l; j++)
                {
                    // Partial pivoting picks the largest leading entry among row k and the band
                    // rows below it.
                    if (Math.Abs((au[j,0])) > Math.Abs(dum1))
                    {
                        dum1 = au[j,0];
                        i = j;
                    }
                }
                indx[k] = i+1;
                // A zero pivot is replaced by 1e-40 so the later division by au[k,0] does not
                // divide by zero.
                if (dum1 == 0)
                {
                    au[k,0] = interchange;
                }
                if ( i != k)
                {
                    d = -d;
                    for (int j = 0; j < m3; j++)
                    {
                        Obtevia.Utils.Std.Swap(ref au[k,j],ref au[i,j]);
                    }
                }

                for (int j = k + 1; j < l; j++)
                {
                    // While subtracting, each eliminated row is shifted left one slot so its
                    // leading entry stays at slot 0, and its last slot is cleared.
                    dum = au[j,0] / au[k,0];
                    al[k,j-k-1] = dum;
                    for ( int f = 1; f < m3; f++)
                    {
                        au[j, f-1] = au[j, f] - dum * au[k, f];
                    }
                    au[j,m3-1] = 0.0;
                }

            }

            rowInterchangeSign = d;

        }

        /// <summary>
        /// NumCols reports the stored band width, not the matrix column count.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("BandedMatrix NumRows={0}, NumCols={1}", m_numRows, m_subDiagonal + m_superDiagonal + 1);
            sb.AppendLine();
            for(int i = 0; i < m_numRows; i++)
            {
                sb.AppendFormat("Row - {0} - ", i);
                for( int j = 0; j < (m_subDiagonal + m_superDiagonal + 1); j++)
                {
                    sb.AppendFormat("{0}, ", m_M[i, j]);
                }
                sb.AppendLine(" ");
            }

            return sb.ToString();
        }
    }


}
