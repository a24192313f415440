/*
 * Holds two sparse factors L and U, an int array pinv and a double array B; ClearMemory sets all
 * four to null.
 */
using System;

namespace Teltazo.SolidsSharp.Core
{
    [CLSCompliant(false)]
    public class IwSparseSolverNumeric
    {
        public IwSparseSolver L, U;
        public int[] pinv;
        public double[] B;
        public void ClearMemory()
        {
            L = null;
            U = null;
            pinv = null;
            B = null;
        }
    }
}
