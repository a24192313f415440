/*
 * Builds the symbolic analysis that precedes a sparse factorization: a column ordering and size
 * estimates for the factors. For QR it also builds the elimination tree, its postorder and column
 * counts. Results are kept in public fields, which ClearMemory releases for reuse.
 */
using System;

namespace Teltazo.SolidsSharp.Core
{
    [CLSCompliant(false)]
    public class IwSparseSolverSymbolic
    {
        public int[] pinv, q, parent, cp, leftmost;
        public int m2;
        public double lnz, unz;

        /// <summary>
        /// Returns null if A fails the compressed-column check, or if a requested ordering (order
        /// &gt; 0) could not be computed. With order 0, C is A itself and no permutation is built.
        /// </summary>
        public static IwSparseSolverSymbolic cs_sqr(int order, IwSparseSolver A, int qr)
        {
            if (!IwSparseSolver.CS_CSC(A)) return null;
            int n = A.n;
            int[] post;
            IwSparseSolverSymbolic S = new IwSparseSolverSymbolic();

            S.q = IwSparseSolver.cs_amd(order, A);            // fill-reducing ordering
            if (order > 0 && S.q == null) return null;
            if (qr == 1)                                    // QR symbolic analysis
            {
                IwSparseSolver C = order != 0 ? IwSparseSolver.cs_permute(A, null, S.q, 0) : A; // C = A(:,q) or A

                S.parent = IwSparseSolver.cs_etree(C, true); // etree of C'*C, where C=A(:,q)
                post = IwSparseSolver.cs_post(S.parent, n);
                S.cp = IwSparseSolver.cs_counts(C, S.parent, post, true);     // col counts chol(C'*C)
                bool ok = (C != null && S.parent != null && S.cp != null) && IwSparseSolver.cs_vcount(C, S);
                if (ok)
                {
                    S.unz = 0;
                    for (int i = 0; i < n; i++)
                        S.unz += S.cp[i];
                }
                ok = ok && S.lnz >= 0 && S.unz >= 0; // int overflow guard
            }
            else
            {
                // Without QR, the factor sizes are estimated from the stored nonzero count A.p[n].
                // For example, 5 nonzeros with n = 3 give unz = lnz = 4*5 + 3 = 23.
                S.unz = 4 * (A.p[n]) + n;
                S.lnz = S.unz;
            }
            return S;
        }

        /// <summary>
        /// lnz and unz are left unchanged, so they keep the last analysis's estimates.
        /// </summary>
        public void ClearMemory()
        {
            pinv = null;
            q = null;
            parent = null;
            cp = null;
            leftmost = null;
            m2 = 0;
        }
        /// <summary>
        /// Resets the marker array when mark is below 2 or mark + lemax has gone negative from int
        /// overflow. Every nonzero w[k] becomes 1 and mark restarts at 2, so no entry equals the
        /// current mark.
        /// </summary>
        private static int cs_wclear(int mark, int lemax, int[] w, int n)      /* clear w */
        {
            int k;
            if (mark < 2 || (mark + lemax < 0))
            {
                for (k = 0; k < n; k++)
                    if (w[k] != 0) w[k] = 1;
                mark = 2;
            }
            return (mark);		/* at this point, w [0..n-1] < mark holds */
        }
    }
}
