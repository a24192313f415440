/*
 * Declares one abstract evaluation at dT that yields two doubles, a flag and an IwStatus.
 */
namespace Teltazo.SolidsSharp.Performance
{
    using Teltazo.SolidsSharp.Core;

    public abstract class IwEvalFunctionObject
    {
        public abstract IwStatus Evaluate(double dT, out double rdFOfT, out double rdFPrimeOfT, out bool rbFoundAnswer);
    }
}
