/*
 * Adapts a scalar integrand to the ODE evaluator interface. The derivative of the single state
 * slot 1 is f(t), independent of y, so integrating from zero yields the integral. PooledCreate
 * rebinds a reused instance to the new integrand.
 */
namespace Teltazo.SolidsSharp.Performance
{
    using Obtevia;
    using System;
    using System.Collections.Generic;

    public class IwODEEval : IwODEIntegFuncEvalObj
    {
        private IwIntegFuncEvalObj m_crEval;

        public IwODEEval(IwIntegFuncEvalObj crEval)
        {
            this.m_crEval = crEval;
        }

        /// <summary>
        /// Writes only slot 1 of the 1-based derivative list and ignores rYValues.
        /// </summary>
        public override void Evaluate(double dT, List<double> rYValues, List<double> rDyDxValues)
        {
            rDyDxValues[1] = this.m_crEval.Evaluate(dT);
        }

        public static ManagedObjectPool.Checkout PooledCreate(IwIntegFuncEvalObj crEval, out IwODEEval func)
        {
            ManagedObjectPool.Checkout checkout = ObjectPool.CheckoutObject<IwODEEval>();
            if (checkout.Object == null)
            {
                checkout.Object = func = new IwODEEval(crEval);
            }
            else
            {
                func = checkout.Get<IwODEEval>();
                func.m_crEval = crEval;
            }
            return checkout;
        }
    }
}
