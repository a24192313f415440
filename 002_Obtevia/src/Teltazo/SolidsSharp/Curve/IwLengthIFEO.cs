/*
 * Supplies an integrand to the integration base class. At each parameter it asks the wrapped curve
 * to fill a small buffer of vectors and returns the length of entry 1. Instances come from the
 * object pool, with the curve rebound on each checkout.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Performance;
using Obtevia;
using static Obtevia.ManagedObjectPool;

using System;

namespace Teltazo.SolidsSharp.Curve
{
    public class IwLengthIFEO : IwIntegFuncEvalObj
    {
        private IwCurve m_crCurve;

        public IwLengthIFEO(IwCurve crCurve)
        {
            m_crCurve = crCurve;
        }

        public override double Evaluate(double dT)
        {
            // A stack buffer avoids a heap allocation on every sample the integrator takes.
            Span<IwVector3d> aevEnd = stackalloc IwVector3d[4];
            m_crCurve.Evaluate(dT, 1, true, aevEnd);
            return aevEnd[1].Length();
        }

        public static Checkout PooledCreate(IwCurve crCurve, out IwLengthIFEO lengthFunc)
        {
            Checkout co = ObjectPool.CheckoutObject<IwLengthIFEO>();
            if (co.Object == null)
            {
                co.Object = lengthFunc= new IwLengthIFEO(crCurve);
            }
            else
            {
                lengthFunc = co.Get<IwLengthIFEO>();
                // A reused instance still holds the previous curve, so it must be rebound here.
                lengthFunc.m_crCurve = crCurve;
            }

            return co;
        }

    }
}
