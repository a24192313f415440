/*
 * Stores a square matrix as per-row lists of nonzero column/value pairs, and solves M x = b on it,
 * by default with Jacobi-preconditioned biconjugate gradients (CGradSolve offers plain conjugate
 * gradients). IwSparseMatrix holds the storage and the dense-vector helpers that the solver loops
 * call: matrix-vector product, dot product, add, subtract and scale. IwSparseLinearSolver owns the
 * matrix and every work vector, all sized together by Init. After that, entries are pushed in, b
 * is loaded and the iteration updates x in place. x is never reset between solves, so each solve
 * starts from the previous answer or from values given to LoadStartValues.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Teltazo.SolidsSharp.Core
{
    public class IwSparseMatrix
    {
        /// <summary>
        /// One entry per matrix row; each row keeps only its stored elements, in insertion order,
        /// with no sorting by column.
        /// </summary>
        public List<IwSparseRow> Rows;
        int Size;

        /// <summary>
        /// Replaces Rows with Size empty rows, so any elements already pushed are discarded.
        /// </summary>
        public void Init(int size)
        {
            Size = size;
            Rows = new List<IwSparseRow>(Enumerable.Range(0, Size).Select(num => new IwSparseRow()));
        }

        public IwSparseMatrix(int size)
        {
            Init(size);
        }

        /// <summary>
        /// Adds entry at (Row, Col), summing it with any value already stored there. Pushing 2.0
        /// and then 3.0 at (1, 4) leaves one element holding 5.0. A column at or past Size is
        /// reported through IwAssert.Message.
        /// </summary>
        public void PushElement(int Row, int Col, double entry)
        {
            if (Col >= Size)
            {
                IwAssert.Message("Non-square element added.");
            }

            IwSparseElement currentElement;
            int j;
            if (Rows[Row].FindElement(Col, out currentElement, out j))
            {
                currentElement.Entry += entry;
                // Stores the updated element back at index j so that the row's list holds the
                // summed value.
                Rows[Row].Data[j] = currentElement;
                return;
            }

            // * No such element; must be added *
            IwSparseElement newElement = new IwSparseElement(Col, entry);
            newElement.Col = Col;
            newElement.Entry = entry;

            Rows[Row].Data.Add(newElement);
        }

        /// <summary>
        /// Rebuilds O as the transpose of this matrix. O.Init resizes O to this matrix's Size, so
        /// O's previous size does not matter. Each element (i, Col) becomes (Col, i) in O.
        /// </summary>
        public void Transpose(IwSparseMatrix O)
        {
            O.Rows.Clear();
            O.Init(Size);
            for (int i = 0; i < Rows.Count; i++)
            {
                for (int j = 0; j < Rows[i].Data.Count; j++)
                {
                    IwSparseElement Ap = Rows[i].Data[j];
                    O.PushElement(Ap.Col, i, Ap.Entry);
                }
            }
        }

        /// <summary>
        /// Computes Output = M V using only stored elements. Output is resized to V.Count, and that
        /// count sets how many rows are read. Example: row 0 holds (col 0, 2) and (col 2, 1), and V
        /// = [1, 5, 3]; Output[0] = 2*1 + 1*3 = 5.
        /// </summary>
        public static void Multiply(List<double> Output, IwSparseMatrix M, List<double> V)
        {
            if (Output.Count != V.Count)
            {
                ArrayListUtils.SetSize(Output, V.Count);
            }

            for (int i = 0; i < Output.Count; i++)
            {
                double accum = 0.0;
                for (int j = 0; j < M.Rows[i].Data.Count; j++)
                {
                    IwSparseElement Ap = M.Rows[i].Data[j];
                    accum += Ap.Entry * V[Ap.Col];
                }
                Output[i] = accum;
            }
        }

        /// <summary>
        /// Writes V scaled by D into Output. Output must already have at least V.Count slots,
        /// because it is not resized here.
        /// </summary>
        public static void Multiply(List<double> Output, double D, List<double> V)
        {
            for (int i = 0; i < V.Count; i++)
            {
                Output[i] = V[i] * D;
            }
        }

        public static void Multiply(List<double> Output, List<double> V, double D)
        {
            Multiply(Output, D, V);
        }

        /// <summary>
        /// Dot product over L.Count entries. R must be at least as long as L.
        /// </summary>
        public static double Multiply(List<double> L, List<double> R)
        {
            double dot = 0.0;

            for (int i = 0; i < L.Count; i++)
            {
                dot += L[i] * R[i];
            }

            return dot;
        }

        /// <summary>
        /// Element-wise sum. Output may be the same list as L or R, because each index is read
        /// before it is written. The solvers rely on this when they call Add(x, x, Temp).
        /// </summary>
        public static void Add(List<double> Output, List<double> L, List<double> R)
        {
            for (int i = 0; i < L.Count; i++)
            {
                Output[i] = L[i] + R[i];
            }
        }

        /// <summary>
        /// Element-wise difference, L - R. Aliasing Output with L is allowed for the same reason as
        /// in Add.
        /// </summary>
        public static void Subtract(List<double> Output, List<double> L, List<double> R)
        {
            for (int i = 0; i < L.Count; i++)
            {
                Output[i] = L[i] - R[i];
            }
        }

        public static void Scale(double[] L, double dScale)
        {
            for (int i = 0; i < L.Length; i++)
            {
                L[i] = L[i] * dScale;
            }
        }
    }

    public class IwSparseLinearSolver
    {
        /// <summary>
        /// Tolerance on the squared residual norm divided by the squared norm of b. 1e-24
        /// corresponds to a relative residual norm below 1e-12.
        /// </summary>
        const double ErrorTolerance = 1e-24;
        /// <summary>
        /// The un-suffixed vectors are the direction p, the product q = M p, the residual r and the
        /// preconditioned residual z. The versions ending in 2 are their shadow counterparts, which
        /// BiCGradSolve drives with the transpose of M.
        /// </summary>
        List<double> p;
        List<double> p2;
        List<double> q;
        List<double> q2;
        List<double> r;
        List<double> r2;
        List<double> z;
        List<double> z2;
        List<double> Temp;
        /// <summary>
        /// Diagonal of M used as a Jacobi preconditioner; filled by LoadDiagTerms on each
        /// BiCGradSolve call.
        /// </summary>
        List<double> DiagTerms;
        bool bSolveFailed;

        /// <summary>
        /// Defaults to 0, so the exit tests apply from the first iteration unless this is raised.
        /// </summary>
        public int MinIterations { get; set; }

        public int MaxIterations { get; set; }

        public List<double> b;
        public List<double> x;
        public IwSparseMatrix M;

        /// <summary>
        /// Builds the sparse form of a dense matrix by copying only its nonzero entries. Work
        /// vectors are sized by the row count.
        /// </summary>
        public IwSparseLinearSolver(IwMatrix standardMatrix)
        {
            MaxIterations = 10000;
            Init(standardMatrix.NumberRows);
            int i, j;
            var ls = standardMatrix.NumberRows;
            var cs = standardMatrix.NumberColumns;
            double dValue;
            for (i = 0; i < ls; i++)
            {
                for (j = 0; j < cs; j++)
                {
                    dValue = standardMatrix[i, j];
                    if (dValue != 0.0)
                    {
                        PushElement(i, j, dValue);
                    }
                }
            }
        }

        public IwSparseLinearSolver(IwNestedMatrix k)
        {
            MaxIterations = 10000;
            Init(k.NumberRows);
            int i, j;
            int ls, cs;
            double dValue;
            ls = k.NumberRows;
            cs = k.NumberColumns;
            for (i = 0; i < ls; i++)
            {
                for (j = 0; j < cs; j++)
                {
                    dValue = k[i, j];
                    if (dValue != 0.0)
                    {
                        PushElement(i, j, dValue);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the given vector into b, the right-hand side of M x = b, and runs BiCGradSolve
        /// starting from the current x. Returns 1 if the solve was marked failed, otherwise 0.
        /// result receives x either way.
        /// </summary>
        public int SolveSparseLinearSystem(List<double> leftHandSide, List<double> result)
        {
            b.Clear();
            b.AddRange(leftHandSide);
            BiCGradSolve();
            result.Clear();
            result.AddRange(x);
            return bSolveFailed ? 1 : 0;
        }

        /// <summary>
        /// Solves three right-hand sides in sequence against the same M. Each solve starts from the
        /// previous solve's x, which helps when the three answers are close. A failed solve
        /// triggers IwAssert.Fails.
        /// </summary>
        public int SolveThree(List<double> first, List<double> second, List<double> third, List<double> firstResult, List<double> secondResult, List<double> thirdResult, bool bCheckAccuracy = false)
        {
            firstResult.Clear();
            secondResult.Clear();
            thirdResult.Clear();
            List<double> temp = new List<double>();
            if (SolveSparseLinearSystem(first, temp) != 0)
            {
                IwAssert.Fails();
            }
            if (bCheckAccuracy)
            {
                FindAccuracy();
            }
            firstResult.AddRange(temp);
            if (SolveSparseLinearSystem(second, temp) != 0)
            {
                IwAssert.Fails();
            }
            if (bCheckAccuracy)
            {
                FindAccuracy();
            }
            secondResult.AddRange(temp);
            if (SolveSparseLinearSystem(third, temp) != 0)
            {
                IwAssert.Fails();
            }
            if (bCheckAccuracy)
            {
                FindAccuracy();
            }
            thirdResult.AddRange(temp);

            return 0;
        }


        /// <summary>
        /// Same as the overload above, but overwrites each input list with its own solution.
        /// </summary>
        public int SolveThree(List<double> first, List<double> second, List<double> third, bool CheckAccuracy = false)
        {
            List<double> FirstResult = new List<double>();
            List<double> SecondResult = new List<double>();
            List<double> ThirdResult = new List<double>();
            if (SolveThree(first, second, third, FirstResult, SecondResult, ThirdResult, CheckAccuracy) != 0)
            {
                IwAssert.Fails();
            }
            first.Clear();
            first.AddRange(FirstResult);
            second.Clear();
            second.AddRange(SecondResult);
            third.Clear();
            third.AddRange(ThirdResult);
            return 0;
        }

        public IwSparseLinearSolver(int size)
        {
            MaxIterations = 10000;
            Init(size);
        }

        /// <summary>
        /// Sizes every work vector to n with zeros and creates an empty n-by-n matrix. Calling it
        /// again resets x and discards all pushed entries.
        /// </summary>
        public void Init(int n)
        {
            r = Enumerable.Repeat(0.0, n).ToList();
            q = Enumerable.Repeat(0.0, n).ToList();
            p = Enumerable.Repeat(0.0, n).ToList();
            z = Enumerable.Repeat(0.0, n).ToList();

            r2 = Enumerable.Repeat(0.0, n).ToList();
            q2 = Enumerable.Repeat(0.0, n).ToList();
            p2 = Enumerable.Repeat(0.0, n).ToList();
            z2 = Enumerable.Repeat(0.0, n).ToList();


            x = Enumerable.Repeat(0.0, n).ToList();
            b = Enumerable.Repeat(0.0, n).ToList();

            Temp = Enumerable.Repeat(0.0, n).ToList();
            DiagTerms = Enumerable.Repeat(0.0, n).ToList();

            M = new IwSparseMatrix(n);
        }

        /// <summary>
        /// Sets the initial guess for the next solve. The count must match the system size.
        /// </summary>
        public void LoadStartValues(List<double> startValues)
        {
            IwAssert.IsTrue(startValues.Count == x.Count);
            x.Clear();
            x.AddRange(startValues);
        }

        /// <summary>
        /// A missing or zero diagonal entry becomes 1.0, so the division z = r / DiagTerms in
        /// BiCGradSolve never divides by zero. Those rows are then simply left unpreconditioned.
        /// </summary>
        void LoadDiagTerms()
        {
            int i;
            int c;
            for (i = 0, c = DiagTerms.Count; i < c; i++)
            {
                IwSparseElement current;
                int foundAt;
                if (M.Rows[i].FindElement(i, out current, out foundAt))
                {
                    DiagTerms[i] = current.Entry;
                    if (DiagTerms[i] == 0)
                    {
                        DiagTerms[i] = 1.0;
                    }
                }
                else
                {
                    DiagTerms[i] = 1.0;
                }
            }
        }

        /// <summary>
        /// Unpreconditioned conjugate gradient, suited to symmetric positive-definite M. Starts
        /// from r = b - M x with p = r. Each step computes the step length (r·r)/(p·Mp), moves x
        /// along p, updates r, then forms the next direction. Does not set bSolveFailed.
        /// </summary>
        public void CGradSolve()
        {
            bool bExit = false;

            double numerator;
            double denominator;
            double num2;
            double L1, L0;

            int count = 0;
            IwSparseMatrix.Multiply(Temp, M, x);
            IwSparseMatrix.Subtract(r, b, Temp);

            for (int i = 0; i < p.Count; i++)
            {
                p[i] = r[i];
            }

            while (!bExit)
            {
                count++;
                numerator = IwSparseMatrix.Multiply(r, r);
                IwSparseMatrix.Multiply(q, M, p);
                denominator = IwSparseMatrix.Multiply(p, q);
                if (denominator == 0.0)
                {
                    IwAssert.Message("Zero denominator.");
                    return;
                }
                if (numerator == 0.0)
                {
                    IwAssert.Message("Numerator Zero; no residuals.");
                    return;
                }
                L0 = numerator / denominator;
                IwSparseMatrix.Multiply(Temp, L0, p);
                IwSparseMatrix.Add(x, x, Temp);
                // On iterations 49, 99, 149 and so on, the residual is recomputed from b - M x.
                // This stops the cheaper update r -= L0 q from drifting through accumulated
                // rounding.
                if (count % 50 == 49)
                {
                    IwSparseMatrix.Multiply(Temp, M, x);
                    IwSparseMatrix.Subtract(r, b, Temp);
                }
                else
                {
                    IwSparseMatrix.Multiply(Temp, L0, q);
                    IwSparseMatrix.Subtract(r, r, Temp);
                }
                // Ratio of the new r·r to the old one, used to mix the previous direction into the
                // next one.
                L1 = IwSparseMatrix.Multiply(r, r) / numerator;
                IwSparseMatrix.Multiply(Temp, L1, p);
                IwSparseMatrix.Add(p, r, Temp);
                numerator = IwSparseMatrix.Multiply(r, r);
                denominator = IwSparseMatrix.Multiply(b, b);
                if (denominator == 0.0)
                {
                    IwAssert.Message("b is zero?");
                    return;
                }
                num2 = numerator / denominator;
                if (count > MinIterations)
                {
                    if (count > MaxIterations || num2 < ErrorTolerance)
                    {
                        bExit = true;
                    }
                }
            }
            // The loop ends on MaxIterations only after count passes it, so MaxIterations + 1
            // iterations have run.
            if (count > MaxIterations)
            {
                IwAssert.Message("Convergence not reached; algorithm halted.");
                return;
            }
            IwAssert.Message("Convergence iterations. Iteration # = " + count);
        }

        /// <summary>
        /// Jacobi-preconditioned biconjugate gradient, which also handles nonsymmetric M. A shadow
        /// system driven by the transpose of M keeps the two residual sequences biorthogonal. A
        /// nonzero _BMag replaces b·b as the scale for the convergence test. bSolveFailed is
        /// cleared at the start and set on each failing exit.
        /// </summary>
        public void BiCGradSolve(double _BMag = 0.0)
        {
            bool bExit = false;
            bool bFirstPass = true;
            double L0;
            double num1;
            double denominator, num = 0.0;
            double BDot;
            double num2;
            int count = 0;
            int i;
            int n = M.Rows.Count;
            double lastNum2 = 1.23456789e+8;
            bSolveFailed = false;
            LoadDiagTerms();
            BDot = IwSparseMatrix.Multiply(b, b);
            if (_BMag != 0.0)
            {
                BDot = _BMag;
            }
            if (BDot == 0.0)
            {
                IwAssert.Message("b is zero?");
                bSolveFailed = true;
                return;
            }
            //Transpose M.
            IwSparseMatrix M2 = new IwSparseMatrix(10);
            M.Transpose(M2);

            IwSparseMatrix.Multiply(Temp, M, x);
            IwSparseMatrix.Subtract(r, b, Temp);

            for (i = 0; i < n; i++)
            {
                r2[i] = r[i];
            }

            while (!bExit)
            {
                count++;
                // On iterations 49, 99, 149 and so on, the true residual is recomputed and the
                // shadow residual is reset to match it. bFirstPass then restarts the search
                // directions from the preconditioned residuals.
                if (count % 50 == 49)
                {
                    IwSparseMatrix.Multiply(Temp, M, x);
                    IwSparseMatrix.Subtract(r, b, Temp);
                    for (i = 0; i < n; i++)
                    {
                        r2[i] = r[i];
                    }
                    bFirstPass = true;
                }

                for (i = 0; i < n; i++)
                {
                    z[i] = r[i] / DiagTerms[i];
                    z2[i] = r2[i] / DiagTerms[i];
                }
                num1 = num;
                // num takes the role of rho, which is z·r2; num1 keeps the previous value. A zero
                // rho means the method has broken down.
                num = IwSparseMatrix.Multiply(z, r2);
                if (num == 0.0)
                {
                    IwAssert.Message("Row Zero; Algorithm fails.");
                    bSolveFailed = true;
                    return;
                }
                if (bFirstPass)
                {
                    for (i = 0; i < n; i++)
                    {
                        p[i] = z[i];
                        p2[i] = z2[i];
                    }
                    bFirstPass = false;
                }
                else
                {
                    // Despite its name, denominator holds beta = rho_new / rho_old here. For
                    // example, rho going from 4.0 to 1.0 gives beta 0.25.
                    denominator = num / num1;
                    for (i = 0; i < n; i++)
                    {
                        p[i] = z[i] + denominator * p[i];
                        p2[i] = z2[i] + denominator * p2[i];
                    }
                }
                IwSparseMatrix.Multiply(q, M, p);
                IwSparseMatrix.Multiply(q2, M2, p2);
                // Step length L0 = rho / (p2·M p). A zero product would divide by zero, so the
                // solve fails.
                denominator = IwSparseMatrix.Multiply(p2, q);
                if (denominator == 0.0)
                {
                    IwAssert.Message("Denominator zero.");
                    bSolveFailed = true;
                    return;
                }
                L0 = num / denominator;
                for (i = 0; i < n; i++)
                {
                    x[i] = x[i] + L0 * p[i];
                    r[i] = r[i] - L0 * q[i];
                    r2[i] = r2[i] - L0 * q2[i];
                }
                // Squared residual norm relative to BDot. It is compared with ErrorTolerance and
                // with the previous iteration's value.
                num2 = IwSparseMatrix.Multiply(r, r) / BDot;
                if (count > MinIterations)
                {
                    if (count > MaxIterations || num2 < ErrorTolerance)
                    {
                        bExit = true;
                    }
                    // After 200 iterations, the loop also stops when an iteration fails to shrink
                    // num2 below 75% of the previous value. Example: going from 1e-10 to 8e-11
                    // (80%) ends the loop.
                    if (count > 200 && num2 > lastNum2 * 0.75)
                    {
                        bExit = true;
                    }
                }

                lastNum2 = num2;
            }

            // Of the exits from the loop, only running past MaxIterations marks the solve failed;
            // tolerance and stagnation exits both reach the final message.
            if (count > MaxIterations)
            {
                IwAssert.Message("Convergence not reached; algorithm halted.");
                bSolveFailed = true;
                return;
            }
            IwAssert.Message("Convergence, iterations.");
        }

        public void PushElement(int Row, int Col, double Entry)
        {
            M.PushElement(Row, Col, Entry);
        }

        /// <summary>
        /// Fills rDiffArr with the residual b - M x for the current x. The product list is sized
        /// inside Multiply.
        /// </summary>
        public void FindResultDiffArray(List<double> rDiffArr)
        {
            rDiffArr.Clear();
            List<double> tempArr = new List<double>();
            List<double> diff = new List<double>();
            ArrayListUtils.SetSize(diff, b.Count);
            IwSparseMatrix.Multiply(tempArr, M, x);
            IwSparseMatrix.Subtract(diff, b, tempArr);

            rDiffArr.AddRange(diff);
        }

        /// <summary>
        /// Largest absolute residual component, the infinity norm of b - M x. For example, a
        /// residual of [0.1, -0.3] gives 0.3.
        /// </summary>
        public double FindAccuracy()
        {
            List<double> diffArr = new List<double>();
            FindResultDiffArray(diffArr);
            double accuracy = 0.0;

            for (int i = 0; i < diffArr.Count; i++)
            {
                double diff = diffArr[i];
                diff = Math.Abs(diff);
                if (diff > accuracy)
                    accuracy = diff;
            }

            return accuracy;
        }
    }
}
