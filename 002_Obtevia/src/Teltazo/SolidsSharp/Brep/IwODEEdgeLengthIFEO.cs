/*
 * Builds an ODE integration evaluator that holds a curve, an origin point and a cross-section
 * radius, either by direct construction or from an object pool. PooledCreate hands the instance
 * back through its out parameter alongside the pool Checkout.
 */
using System;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Performance;
using static Obtevia.ManagedObjectPool;

namespace Teltazo.SolidsSharp.Brep
{
    public partial class IwODEEdgeLengthIFEO : IwODEIntegFuncEvalObj
    {
        public IwODEEdgeLengthIFEO(IwCurve crCurve, IwVector3d crOriginOfComputation, double dCrossSectionRadius)
        {
            m_crCurve = crCurve;
            m_vOriginOfComputation = crOriginOfComputation;
            m_dCrossSectionRadius = dCrossSectionRadius;
        }

        public static Checkout PooledCreate(IwCurve crCurve, IwVector3d crOriginOfComputation, double dCrossSectionRadius, out IwODEEdgeLengthIFEO func)
        {
            Checkout coCheckout = Obtevia.ObjectPool.CheckoutObject<IwODEEdgeLengthIFEO>();
            
            // A null Object means the pool had no instance to reuse, so a new one is constructed
            // and stored in the checkout.
            if (coCheckout.Object == null)
                coCheckout.Object = func =
                    new IwODEEdgeLengthIFEO(crCurve, crOriginOfComputation, dCrossSectionRadius);
            else
            {
                // A reused instance still holds the previous caller's values, so all three fields
                // are overwritten before it is handed out.
                func = coCheckout.Get<IwODEEdgeLengthIFEO>();
                func.m_crCurve = crCurve;
                func.m_vOriginOfComputation = crOriginOfComputation;
                func.m_dCrossSectionRadius = dCrossSectionRadius;
            }

            return coCheckout;
        }

        private double m_dCrossSectionRadius;
        private IwVector3d m_vOriginOfComputation;
        private IwCurve m_crCurve;
    }
}
