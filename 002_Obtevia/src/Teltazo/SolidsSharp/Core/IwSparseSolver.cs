using System;
using System.Collections.Generic;

namespace Teltazo.SolidsSharp.Core
{
    /// <summary>
    /// A sparse matrix in compressed-column form (m rows, n columns; column k holds the row
    /// indices i[p[k]..p[k+1]) and values x at the same places; nz == -1 marks the compressed
    /// form) with the sparse direct solver the kernel uses on it: fill-reducing column ordering
    /// (minimum degree), elimination tree, postorder, column counts, QR row counts, and an LU
    /// factorization with threshold partial pivoting (IwSparseSolverSymbolic and
    /// IwSparseSolverNumeric hold the analysis and the factors).
    /// </summary>
    [CLSCompliant(false)]
    public class IwSparseSolver
    {
        public int m, n, nzmax, nz = -1;
        public int[] p, i;
        public double[] x;

        public IwSparseSolver(int rows, int columns, int maxNonZeros, bool values)
        {
            m = rows;
            n = columns;
            nzmax = Math.Max(maxNonZeros, 1);
            p = new int[columns + 1];
            i = new int[nzmax];
            x = values ? new double[nzmax] : null;
        }

        public static bool CS_CSC(IwSparseSolver A) => A != null && A.nz == -1;

        /// <summary>The nonzero elements of the matrix, column by column.</summary>
        public static IwSparseSolver CreateFromMatrix(IwNestedMatrix matrix)
        {
            int rows = matrix.NumberRows, columns = matrix.NumberColumns;
            var rowIndices = new List<int>();
            var values = new List<double>();
            var pointers = new int[columns + 1];
            for (int c = 0; c < columns; c++)
            {
                pointers[c] = rowIndices.Count;
                for (int r = 0; r < rows; r++)
                {
                    double value = matrix[r, c];
                    if (value != 0.0)
                    {
                        rowIndices.Add(r);
                        values.Add(value);
                    }
                }
            }
            pointers[columns] = rowIndices.Count;
            var A = new IwSparseSolver(rows, columns, rowIndices.Count, true);
            A.p = pointers;
            rowIndices.CopyTo(A.i);
            values.CopyTo(A.x);
            return A;
        }

        /// <summary>
        /// Solves this * v = b for the three right-hand sides x, y, z (overwritten by the
        /// solutions) by LU with the column ordering order (0 natural, 1 on A+A', 2 and 3 on
        /// A'A) and the pivot threshold tol; 0 on success, 1 when the matrix is not square or is
        /// singular.
        /// </summary>
        public int SolveThree(int order, double[] x, double[] y, double[] z, double tol)
        {
            if (!CS_CSC(this) || m != n)
                return 1;
            IwSparseSolverSymbolic S = IwSparseSolverSymbolic.cs_sqr(order, this, 0);
            if (S == null)
                return 1;
            IwSparseSolverNumeric N = cs_lu(this, S, tol);
            if (N == null)
                return 1;
            var work = new double[n];
            foreach (double[] b in new[] { x, y, z })
            {
                if (b == null)
                    continue;
                cs_ipvec(N.pinv, b, work, n);
                cs_lsolve(N.L, work);
                cs_usolve(N.U, work);
                cs_ipvec(S.q, work, b, n);
            }
            return 0;
        }

        /// <summary>x(p(k)) = b(k), or a copy when p is null.</summary>
        public static void cs_ipvec(int[] perm, double[] b, double[] x, int n)
        {
            for (int k = 0; k < n; k++)
                x[perm != null ? perm[k] : k] = b[k];
        }

        /// <summary>Solves L x = b in place, L lower triangular with the diagonal first in each column.</summary>
        public static void cs_lsolve(IwSparseSolver L, double[] x)
        {
            for (int j = 0; j < L.n; j++)
            {
                x[j] /= L.x[L.p[j]];
                for (int q = L.p[j] + 1; q < L.p[j + 1]; q++)
                    x[L.i[q]] -= L.x[q] * x[j];
            }
        }

        /// <summary>Solves U x = b in place, U upper triangular with the diagonal last in each column.</summary>
        public static void cs_usolve(IwSparseSolver U, double[] x)
        {
            for (int j = U.n - 1; j >= 0; j--)
            {
                x[j] /= U.x[U.p[j + 1] - 1];
                for (int q = U.p[j]; q < U.p[j + 1] - 1; q++)
                    x[U.i[q]] -= U.x[q] * x[j];
            }
        }

        /// <summary>
        /// LU = A(:,q) with the row permutation pinv: column by column, a sparse triangular
        /// solve against the columns of L so far, then the pivot is the largest remaining entry,
        /// or the diagonal when it is at least tol times that. Null for a singular matrix.
        /// </summary>
        public static IwSparseSolverNumeric cs_lu(IwSparseSolver A, IwSparseSolverSymbolic S, double tol)
        {
            int n = A.n;
            int[] q = S.q;
            var work = new double[n];
            var xi = new int[2 * n];
            int lnzGuess = Math.Max((int)S.lnz, n), unzGuess = Math.Max((int)S.unz, n);
            var L = new IwSparseSolver(n, n, lnzGuess, true);
            var U = new IwSparseSolver(n, n, unzGuess, true);
            var pinv = new int[n];
            for (int r = 0; r < n; r++)
                pinv[r] = -1;
            int lnz = 0, unz = 0;
            for (int k = 0; k < n; k++)
            {
                L.p[k] = lnz;
                U.p[k] = unz;
                if (lnz + n > L.nzmax)
                    my_grow(L, 2 * L.nzmax + n);
                if (unz + n > U.nzmax)
                    my_grow(U, 2 * U.nzmax + n);
                int col = q != null ? q[k] : k;
                int top = cs_spsolve(L, A, col, xi, work, pinv, true);
                int ipiv = -1;
                double a = -1.0;
                for (int px = top; px < n; px++)
                {
                    int r = xi[px];
                    if (pinv[r] < 0)
                    {
                        double t = Math.Abs(work[r]);
                        if (t > a)
                        {
                            a = t;
                            ipiv = r;
                        }
                    }
                    else
                    {
                        U.i[unz] = pinv[r];
                        U.x[unz++] = work[r];
                    }
                }
                if (ipiv == -1 || a <= 0.0)
                    return null;
                if (pinv[col] < 0 && Math.Abs(work[col]) >= a * tol)
                    ipiv = col;
                double pivot = work[ipiv];
                U.i[unz] = k;
                U.x[unz++] = pivot;
                pinv[ipiv] = k;
                L.i[lnz] = ipiv;
                L.x[lnz++] = 1.0;
                for (int px = top; px < n; px++)
                {
                    int r = xi[px];
                    if (pinv[r] < 0)
                    {
                        L.i[lnz] = r;
                        L.x[lnz++] = work[r] / pivot;
                    }
                    work[r] = 0.0;
                }
            }
            L.p[n] = lnz;
            U.p[n] = unz;
            for (int px = 0; px < lnz; px++)
                L.i[px] = pinv[L.i[px]];
            my_grow(L, lnz);
            my_grow(U, unz);
            return new IwSparseSolverNumeric { L = L, U = U, pinv = pinv };
        }

        private static void my_grow(IwSparseSolver A, int size)
        {
            size = Math.Max(size, 1);
            Array.Resize(ref A.i, size);
            if (A.x != null)
                Array.Resize(ref A.x, size);
            A.nzmax = size;
        }

        private static int CS_FLIP(int v) => -v - 2;
        private static int CS_UNFLIP(int v) => v < 0 ? CS_FLIP(v) : v;
        private static bool CS_MARKED(int[] w, int j) => w[j] < 0;
        private static void CS_MARK(int[] w, int j) => w[j] = CS_FLIP(w[j]);

        /// <summary>
        /// Solves G x = B(:,k) for the sparse column, G triangular (lower when lo); the
        /// nonzero pattern is xi[top..n), which is returned as top.
        /// </summary>
        public static int cs_spsolve(IwSparseSolver G, IwSparseSolver B, int k, int[] xi, double[] x, int[] pinv, bool lo)
        {
            int n = G.n;
            int top = cs_reach(G, B, k, xi, pinv);
            for (int px = top; px < n; px++)
                x[xi[px]] = 0.0;
            for (int px = B.p[k]; px < B.p[k + 1]; px++)
                x[B.i[px]] = B.x[px];
            for (int px = top; px < n; px++)
            {
                int j = xi[px];
                int J = pinv != null ? pinv[j] : j;
                if (J < 0)
                    continue;
                x[j] /= G.x[lo ? G.p[J] : G.p[J + 1] - 1];
                int start = lo ? G.p[J] + 1 : G.p[J];
                int end = lo ? G.p[J + 1] : G.p[J + 1] - 1;
                for (int q = start; q < end; q++)
                    x[G.i[q]] -= G.x[q] * x[j];
            }
            return top;
        }

        /// <summary>The nodes reachable in the graph of G from the pattern of B(:,k), in topological order in xi[top..n).</summary>
        public static int cs_reach(IwSparseSolver G, IwSparseSolver B, int k, int[] xi, int[] pinv)
        {
            int n = G.n;
            int top = n;
            for (int px = B.p[k]; px < B.p[k + 1]; px++)
            {
                if (!CS_MARKED(G.p, B.i[px]))
                    top = cs_dfs(B.i[px], G, top, xi, pinv);
            }
            for (int px = top; px < n; px++)
                CS_MARK(G.p, xi[px]);
            return top;
        }

        /// <summary>Depth-first search from node j (xi[0..) is the stack, xi[n..) the edge positions).</summary>
        public static int cs_dfs(int j, IwSparseSolver G, int top, int[] xi, int[] pinv)
        {
            int n = G.n;
            int head = 0;
            xi[0] = j;
            while (head >= 0)
            {
                j = xi[head];
                int jnew = pinv != null ? pinv[j] : j;
                if (!CS_MARKED(G.p, j))
                {
                    CS_MARK(G.p, j);
                    xi[n + head] = jnew < 0 ? 0 : CS_UNFLIP(G.p[jnew]);
                }
                bool done = true;
                int p2 = jnew < 0 ? 0 : CS_UNFLIP(G.p[jnew + 1]);
                for (int q = xi[n + head]; q < p2; q++)
                {
                    int r = G.i[q];
                    if (CS_MARKED(G.p, r))
                        continue;
                    xi[n + head] = q;
                    xi[++head] = r;
                    done = false;
                    break;
                }
                if (done)
                {
                    head--;
                    xi[--top] = j;
                }
            }
            return top;
        }

        /// <summary>
        /// A fill-reducing column ordering by minimum degree: order 0 keeps the natural order
        /// (null); 1 orders the graph of A+A'; 3 the graph of A'A; 2 the same without the dense
        /// rows of A.
        /// </summary>
        public static int[] cs_amd(int order, IwSparseSolver A)
        {
            if (!CS_CSC(A) || order <= 0 || order > 3)
                return null;
            int n = A.n;
            var adjacent = new HashSet<int>[n];
            for (int c = 0; c < n; c++)
                adjacent[c] = new HashSet<int>();
            if (order == 1)
            {
                if (A.m != A.n)
                    return null;
                for (int c = 0; c < n; c++)
                {
                    for (int px = A.p[c]; px < A.p[c + 1]; px++)
                    {
                        int r = A.i[px];
                        if (r == c)
                            continue;
                        adjacent[c].Add(r);
                        adjacent[r].Add(c);
                    }
                }
            }
            else
            {
                var rowColumns = new List<int>[A.m];
                for (int r = 0; r < A.m; r++)
                    rowColumns[r] = new List<int>();
                for (int c = 0; c < n; c++)
                    for (int px = A.p[c]; px < A.p[c + 1]; px++)
                        rowColumns[A.i[px]].Add(c);
                int dense = Math.Max(16, (int)(10.0 * Math.Sqrt(n)));
                dense = Math.Min(n - 2, dense);
                foreach (List<int> columns in rowColumns)
                {
                    if (order == 2 && columns.Count > dense)
                        continue;
                    foreach (int a in columns)
                        foreach (int b in columns)
                            if (a != b)
                                adjacent[a].Add(b);
                }
            }

            var perm = new int[n];
            var eliminated = new bool[n];
            for (int k = 0; k < n; k++)
            {
                int best = -1;
                for (int c = 0; c < n; c++)
                {
                    if (!eliminated[c] && (best < 0 || adjacent[c].Count < adjacent[best].Count))
                        best = c;
                }
                perm[k] = best;
                eliminated[best] = true;
                // Eliminating a node joins its neighbours into a clique.
                var neighbours = new List<int>(adjacent[best]);
                foreach (int a in neighbours)
                {
                    adjacent[a].Remove(best);
                    foreach (int b in neighbours)
                        if (a != b)
                            adjacent[a].Add(b);
                }
                adjacent[best].Clear();
            }
            return perm;
        }

        /// <summary>C = A(p,q): pinv maps the rows of A to those of C, q lists the columns of A in C's order; values copied when values != 0.</summary>
        public static IwSparseSolver cs_permute(IwSparseSolver A, int[] pinv, int[] q, int values)
        {
            if (!CS_CSC(A))
                return null;
            int n = A.n;
            bool withValues = values != 0 && A.x != null;
            var C = new IwSparseSolver(A.m, n, A.p[n], withValues);
            int nzc = 0;
            for (int k = 0; k < n; k++)
            {
                C.p[k] = nzc;
                int j = q != null ? q[k] : k;
                for (int px = A.p[j]; px < A.p[j + 1]; px++)
                {
                    if (withValues)
                        C.x[nzc] = A.x[px];
                    C.i[nzc++] = pinv != null ? pinv[A.i[px]] : A.i[px];
                }
            }
            C.p[n] = nzc;
            return C;
        }

        /// <summary>The elimination tree of A (symmetric, upper part used) or of A'A when ata.</summary>
        public static int[] cs_etree(IwSparseSolver A, bool ata)
        {
            if (!CS_CSC(A))
                return null;
            int m = A.m, n = A.n;
            var parent = new int[n];
            var ancestor = new int[n];
            int[] prev = ata ? new int[m] : null;
            if (ata)
                for (int r = 0; r < m; r++)
                    prev[r] = -1;
            for (int k = 0; k < n; k++)
            {
                parent[k] = -1;
                ancestor[k] = -1;
                for (int px = A.p[k]; px < A.p[k + 1]; px++)
                {
                    int r = ata ? prev[A.i[px]] : A.i[px];
                    while (r != -1 && r < k)
                    {
                        int next = ancestor[r];
                        ancestor[r] = k;
                        if (next == -1)
                        {
                            parent[r] = k;
                            break;
                        }
                        r = next;
                    }
                    if (ata)
                        prev[A.i[px]] = k;
                }
            }
            return parent;
        }

        /// <summary>A postorder of the forest given by parent.</summary>
        public static int[] cs_post(int[] parent, int n)
        {
            if (parent == null)
                return null;
            var post = new int[n];
            var head = new int[n];
            var next = new int[n];
            var stack = new int[n];
            for (int j = 0; j < n; j++)
                head[j] = -1;
            for (int j = n - 1; j >= 0; j--)
            {
                if (parent[j] == -1)
                    continue;
                next[j] = head[parent[j]];
                head[parent[j]] = j;
            }
            int k = 0;
            for (int j = 0; j < n; j++)
            {
                if (parent[j] != -1)
                    continue;
                int top = 0;
                stack[0] = j;
                while (top >= 0)
                {
                    int node = stack[top];
                    int child = head[node];
                    if (child == -1)
                    {
                        top--;
                        post[k++] = node;
                    }
                    else
                    {
                        head[node] = next[child];
                        stack[++top] = child;
                    }
                }
            }
            return post;
        }

        /// <summary>
        /// The column counts of the Cholesky factor of A'A (ata) or of the symmetric A: each
        /// column's pattern is the lower pattern of the matrix there joined with its children's
        /// patterns in the elimination tree, taken in postorder.
        /// </summary>
        public static int[] cs_counts(IwSparseSolver A, int[] parent, int[] post, bool ata)
        {
            if (!CS_CSC(A) || parent == null || post == null)
                return null;
            int n = A.n;
            var lower = new HashSet<int>[n];
            for (int c = 0; c < n; c++)
                lower[c] = new HashSet<int>();
            if (ata)
            {
                var rowColumns = new List<int>[A.m];
                for (int r = 0; r < A.m; r++)
                    rowColumns[r] = new List<int>();
                for (int c = 0; c < n; c++)
                    for (int px = A.p[c]; px < A.p[c + 1]; px++)
                        rowColumns[A.i[px]].Add(c);
                foreach (List<int> columns in rowColumns)
                    foreach (int a in columns)
                        foreach (int b in columns)
                            if (b > a)
                                lower[a].Add(b);
            }
            else
            {
                for (int c = 0; c < n; c++)
                {
                    for (int px = A.p[c]; px < A.p[c + 1]; px++)
                    {
                        int r = A.i[px];
                        if (r > c)
                            lower[c].Add(r);
                        else if (r < c)
                            lower[r].Add(c);
                    }
                }
            }
            var children = new List<int>[n];
            for (int c = 0; c < n; c++)
                if (parent[c] != -1)
                    (children[parent[c]] ??= new List<int>()).Add(c);
            var pattern = new HashSet<int>[n];
            var counts = new int[n];
            foreach (int j in post)
            {
                HashSet<int> s = lower[j];
                if (children[j] != null)
                {
                    foreach (int c in children[j])
                    {
                        foreach (int r in pattern[c])
                            if (r > j)
                                s.Add(r);
                        pattern[c] = null;
                    }
                }
                pattern[j] = s;
                counts[j] = s.Count + 1;
            }
            return counts;
        }

        /// <summary>
        /// Row counts for the QR factorization of A: the row permutation S.pinv (rows without a
        /// pivot get fictitious ones past m, counted in S.m2), S.leftmost and the nonzeros of the
        /// Householder vectors S.lnz, from the elimination tree S.parent.
        /// </summary>
        public static bool cs_vcount(IwSparseSolver A, IwSparseSolverSymbolic S)
        {
            int m = A.m, n = A.n;
            int[] parent = S.parent;
            var pinv = new int[m + n];
            var leftmost = new int[m];
            var next = new int[m];
            var head = new int[n];
            var tail = new int[n];
            var nque = new int[n];
            for (int k = 0; k < n; k++)
            {
                head[k] = -1;
                tail[k] = -1;
                nque[k] = 0;
            }
            for (int r = 0; r < m; r++)
                leftmost[r] = -1;
            for (int k = n - 1; k >= 0; k--)
                for (int px = A.p[k]; px < A.p[k + 1]; px++)
                    leftmost[A.i[px]] = k;
            for (int r = m - 1; r >= 0; r--)
            {
                pinv[r] = -1;
                int k = leftmost[r];
                if (k == -1)
                    continue;
                if (nque[k]++ == 0)
                    tail[k] = r;
                next[r] = head[k];
                head[k] = r;
            }
            double lnz = 0;
            int m2 = m;
            int kk;
            for (kk = 0; kk < n; kk++)
            {
                int r = head[kk];
                lnz++;
                if (r < 0)
                    r = m2++;
                pinv[r] = kk;
                if (--nque[kk] <= 0)
                    continue;
                lnz += nque[kk];
                int pa = parent[kk];
                if (pa != -1)
                {
                    if (nque[pa] == 0)
                        tail[pa] = tail[kk];
                    next[tail[kk]] = head[pa];
                    head[pa] = next[r];
                    nque[pa] += nque[kk];
                }
            }
            for (int r = 0; r < m; r++)
                if (pinv[r] < 0)
                    pinv[r] = kk++;
            S.pinv = pinv;
            S.leftmost = leftmost;
            S.m2 = m2;
            S.lnz = lnz;
            return true;
        }
    }
}
