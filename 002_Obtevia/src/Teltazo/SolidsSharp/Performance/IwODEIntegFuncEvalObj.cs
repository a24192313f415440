/*
 * Contract for a derivative callback that fills 1-based derivatives from x and y.
 */
namespace Teltazo.SolidsSharp.Performance
{
    using System.Collections.Generic;

    public abstract class IwODEIntegFuncEvalObj
    {
        public abstract void Evaluate(double dT, List<double> rYValues, List<double> rDyDxValues);
    }
}
