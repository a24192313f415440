/*
 * Holds a surface and one fixed u iso value for use as an integrand. Instances come from an object
 * pool, so repeated evaluations can reuse objects instead of allocating new ones.
 */
using System;
using Obtevia;

namespace Teltazo.SolidsSharp.Performance
{
  internal partial class IwIsoCurveLengthIFEO : IwIntegFuncEvalObj
  {

    private Teltazo.SolidsSharp.Surface.IwSurface m_crSurface;
    private double m_dUIsoValue;

    public IwIsoCurveLengthIFEO( Teltazo.SolidsSharp.Surface.IwSurface crSurface, double dUIsoValue )
     {
      m_crSurface = crSurface;
      m_dUIsoValue = dUIsoValue;
      }

    public static ManagedObjectPool.Checkout PooledCreate( Teltazo.SolidsSharp.Surface.IwSurface crSurface, double dUIsoValue, out IwIsoCurveLengthIFEO areaFunc )
     {
      ManagedObjectPool.Checkout checkout = ObjectPool.CheckoutObject<IwIsoCurveLengthIFEO>();
      // A null pooled object means nothing was available, so a new instance is constructed. A
      // reused one has its surface and u value reset before it is handed out.
      if ( checkout.Object == null )
        checkout.Object = areaFunc = new IwIsoCurveLengthIFEO( crSurface, dUIsoValue );
      else
       {
        areaFunc = checkout.Get<IwIsoCurveLengthIFEO>();
        areaFunc.m_crSurface = crSurface;
        areaFunc.m_dUIsoValue = dUIsoValue;
       }
      return checkout;
     }
   
   
   
  }
}
