/*
 * Turns one u parameter into an integral over v. Evaluate builds a pooled iso-curve length
 * integrand at dT, then Romberg-integrates it across the v range of the stored UV domain.
 * PooledCreate either constructs a new instance or refills a pooled one, and Evaluate releases
 * both helpers when its using blocks end.
 */
using System;
using Obtevia;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Performance
{
  public class IwAreaIFEO : IwIntegFuncEvalObj
  {
    private Teltazo.SolidsSharp.Surface.IwSurface m_crSurface;
    private Teltazo.SolidsSharp.Core.IwExtent2d m_crUVDomain;
    private double m_dIsoCurveAccuracy;

    public IwAreaIFEO( Teltazo.SolidsSharp.Surface.IwSurface crSurface, Teltazo.SolidsSharp.Core.IwExtent2d crUVDomain, double dIsoCurveAccuracy )
     {
       m_crSurface = crSurface;
       m_crUVDomain = crUVDomain;
       m_dIsoCurveAccuracy = dIsoCurveAccuracy;
     }

    public override double Evaluate( double dT )
     {
      // Here is where the magic happens.  This function does the integration of iso curve lengths which in the limit is equal to the surface area.
      using ( ManagedObjectPool.Checkout isoLenCheckout = IwIsoCurveLengthIFEO.PooledCreate( m_crSurface, dT, out IwIsoCurveLengthIFEO integrand ) )
       {
        using ( ManagedObjectPool.Checkout integratorCheckout = IwIntegrator.PooledCreate( integrand, out IwIntegrator integrator ) )
         {
          // The limits are the y (second) coordinates of the domain, and m_dIsoCurveAccuracy is
          // the tolerance. The double result is read before the nested checkouts are disposed,
          // integrator first, then integrand.
          integrator.IntegrateIt( m_crUVDomain.Min.y, m_crUVDomain.Max.y, IwIntegratorAlgorithmType.RombergIntegration, m_dIsoCurveAccuracy, out double result );
          return result;
         }
       }

      }


    public static ManagedObjectPool.Checkout PooledCreate( Teltazo.SolidsSharp.Surface.IwSurface crSurface, Teltazo.SolidsSharp.Core.IwExtent2d crUVDomain, double dIsoCurveAccuracy, out IwAreaIFEO areaFunc )
     {
      ManagedObjectPool.Checkout checkout = ObjectPool.CheckoutObject<IwAreaIFEO>();
      // An empty pool slot gets a freshly built instance. Otherwise all three fields of the reused
      // instance are overwritten, so no earlier surface, domain or accuracy carries over.
      if ( checkout.Object == null )
        checkout.Object = areaFunc = new IwAreaIFEO( crSurface, crUVDomain, dIsoCurveAccuracy );
      else
       {
        areaFunc = checkout.Get<IwAreaIFEO>();
        areaFunc.m_crSurface = crSurface;
        areaFunc.m_crUVDomain = crUVDomain;
        areaFunc.m_dIsoCurveAccuracy = dIsoCurveAccuracy;
       }
      return checkout;
     }
  }




}
