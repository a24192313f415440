/*
 * Represents the curve on a surface traced by holding one surface parameter fixed at an iso value
 * and letting the other vary. For UDirection the fixed value is u, so the curve runs along v. For
 * the other direction the roles swap. The inherited parameter map m_paramMap turns curve
 * parameters into surface parameters, and the evaluation methods scale the derivatives back by it.
 * Instances can come from an object pool: PooledInit resets the same state the constructor sets
 * and clears the map, and PooledCopy then carries the map over.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Teltazo.SolidsSharp.Curve
{
    public partial class IwIsoCurve : IwCurve
    {
        IwSurface m_crSurface;
        IwSrfParamType m_eSurfParam;
        /// <summary>
        /// The fixed surface parameter, clamped into the surface's domain in that direction.
        /// </summary>
        double m_dIsoParameter;
        /// <summary>
        /// The one-sided evaluation flag for the fixed parameter. The flag for the running
        /// parameter comes with each call.
        /// </summary>
        bool m_bFromLeft;

        public IwIsoCurve(IwSurface crSurface, IwSrfParamType eSurfParam, double dIsoParameter, bool bFromLeft = false) : base((byte)3)
        {
            m_crSurface = crSurface;
            m_eSurfParam = eSurfParam;
            m_dIsoParameter = dIsoParameter;
            m_bFromLeft = bFromLeft;
            IwExtent2d surfaceExtent = crSurface.NaturalUVDomain;
            // Clamps the iso value into the surface domain. For example, with a u range of [0, 1],
            // an iso value of 1.3 is stored as 1.
            if (eSurfParam == IwSrfParamType.UDirection)
            {
                if (surfaceExtent.Min.x > dIsoParameter)
                    m_dIsoParameter = surfaceExtent.Min.x;
                if (dIsoParameter > surfaceExtent.Max.x)
                    m_dIsoParameter = surfaceExtent.Max.x;
            }
            else
            {
                if (surfaceExtent.Min.y > dIsoParameter)
                    m_dIsoParameter = surfaceExtent.Min.y;
                if (dIsoParameter > surfaceExtent.Max.y)
                    m_dIsoParameter = surfaceExtent.Max.y;
            }
        }

        /// <summary>
        /// The surface interval, passed through the parameter map.
        /// </summary>
        public override IwExtent1d NaturalInterval => m_paramMap.Interval(SurfaceInterval);

        /// <summary>
        /// The surface parameter range along the curve (the curve's interval until it is trimmed,
        /// reparameterized or reversed).
        /// </summary>
        private IwExtent1d SurfaceInterval
        {
            get
            {
                IwExtent2d surfaceDomain = m_crSurface.NaturalUVDomain;
                if (m_eSurfParam == IwSrfParamType.UDirection)
                {
                    // With u fixed, the curve runs over the v range, which is the y extent.
                    return new IwExtent1d(surfaceDomain.Min.y, surfaceDomain.Max.y);
                }
                return new IwExtent1d(surfaceDomain.Min.x, surfaceDomain.Max.x);
            }
        }

        public override void Evaluate(double dParameter, int lNumDerivatives, bool bFromLeft, Span<IwVector3d> aPointAndDerivatives)
        {
            // The curve parameter goes to the surface parameter through the parameter map; the
            // derivatives come back scaled by it.
            EvaluateSurfaceParameter(m_paramMap.ToSource(dParameter), lNumDerivatives, m_paramMap.SourceFromLeft(bFromLeft), aPointAndDerivatives);
            m_paramMap.ScaleDerivatives(lNumDerivatives, aPointAndDerivatives);
        }

        private void EvaluateSurfaceParameter(double dParameter, int lNumDerivatives, bool bFromLeft, Span<IwVector3d> aPointAndDerivatives)
        {
            // The surface is asked for a square grid of derivatives. With two derivatives that is
            // a 3 × 3 grid of nine vectors on the stack. Only one row or column of it is used: the
            // running parameter's pure derivatives.
            int nbSurfaceDers = (1 + lNumDerivatives);
            Span<IwVector3d> derivativeGrid = stackalloc IwVector3d[nbSurfaceDers * nbSurfaceDers];
            Obtevia.Utils.Span2d<IwVector3d> derivativeGrid2d = new Obtevia.Utils.Span2d<IwVector3d>(derivativeGrid, nbSurfaceDers, nbSurfaceDers);

            if (m_eSurfParam == IwSrfParamType.UDirection)
            {
                var surfaceParameter = new IwVector2d(m_dIsoParameter, dParameter);
                // Asks for zero u derivatives and lNumDerivatives v derivatives. The iso flag goes
                // in the u slot and the caller's flag in the v slot. Column entries [0, k] are the
                // k-th v derivatives.
                m_crSurface.Evaluate(surfaceParameter, 0, lNumDerivatives, m_bFromLeft, bFromLeft, false, derivativeGrid2d);
                aPointAndDerivatives[0] = derivativeGrid2d[0, 0];
                for (int lDerivIndex = 0; lDerivIndex < lNumDerivatives; lDerivIndex++)
                {
                    aPointAndDerivatives[lDerivIndex + 1] = derivativeGrid2d[0, lDerivIndex + 1];
                }
            }
            else
            {
                var surfaceParameter = new IwVector2d(dParameter, m_dIsoParameter);
                // The transpose of the U case: it asks for u derivatives and reads row entries [k,
                // 0].
                m_crSurface.Evaluate(surfaceParameter, lNumDerivatives, 0, bFromLeft, m_bFromLeft, false, derivativeGrid2d);
                aPointAndDerivatives[0] = derivativeGrid2d[0, 0];
                for (int lDerivIndex = 0; lDerivIndex < lNumDerivatives; lDerivIndex++)
                {
                    aPointAndDerivatives[lDerivIndex + 1] = derivativeGrid2d[lDerivIndex + 1, 0];
                }
            }
        }

        public override void Evaluate1stApprox(double dParameter, bool bFromLeft, out IwVector3d rPoint,
            out IwVector3d rFirstDerivaitve)
        {
            IwVector3d p2;
            double dScale = m_paramMap.Scale;
            // Maps the side flag and the parameter to the surface as Evaluate does. The scale is
            // taken first so the derivative can be rescaled at the end.
            bFromLeft = m_paramMap.SourceFromLeft(bFromLeft);
            dParameter = m_paramMap.ToSource(dParameter);

            if (m_eSurfParam == IwSrfParamType.UDirection)
            {
                IwVector2d surfaceParameter = new IwVector2d(m_dIsoParameter, dParameter);
                // The surface returns the point followed by its u and v derivatives. Here the u
                // derivative is discarded into p2, and the v derivative, along the curve, is kept.
                m_crSurface.EvaluateApprox1stDerivatives(surfaceParameter, m_bFromLeft, bFromLeft, out rPoint, out p2, out rFirstDerivaitve);
            }
            else
            {
                IwVector2d surfaceParameter = new IwVector2d(dParameter, m_dIsoParameter);
                m_crSurface.EvaluateApprox1stDerivatives(surfaceParameter, bFromLeft, m_bFromLeft, out rPoint, out rFirstDerivaitve, out p2);
            }
            // Chain rule: the surface derivative is multiplied by the parameter map's scale.
            rFirstDerivaitve = rFirstDerivaitve * dScale;
        }

        public override void EvaluatePoint(double dParameter, out IwVector3d rPoint)
        {
            // Evaluates only a point, so no side flag is needed.
            dParameter = m_paramMap.ToSource(dParameter);
            rPoint = new IwVector3d();
            if (m_eSurfParam == IwSrfParamType.UDirection)
            {
                IwVector2d surfaceParameter = new IwVector2d(m_dIsoParameter, dParameter);
                m_crSurface.EvaluatePoint(surfaceParameter, out rPoint);
            }
            else
            {
                IwVector2d surfaceParameter = new IwVector2d(dParameter, m_dIsoParameter);
                m_crSurface.EvaluatePoint(surfaceParameter, out rPoint);
            }
        }

        public override void GetKnots(List<double> rKnots, List<int> pKnotMultiplicities)
        {
            // The knots of the curve are those of the running direction, v when u is fixed. The
            // parameter map then maps them into curve parameters.
            IwSrfParamType eParamType = IwSrfParamType.UDirection;

            if (m_eSurfParam == IwSrfParamType.UDirection)
                eParamType = IwSrfParamType.VDirection;

            m_crSurface.GetKnots(eParamType, rKnots, pKnotMultiplicities);
            m_paramMap.MapKnots(SurfaceInterval, rKnots, pKnotMultiplicities);
        }

        public override Obtevia.ManagedObjectPool.Checkout PooledCopy(out IwCurve copy)
        {
            // A pooled object is reinitialized instead of allocated. Either way the copy shares
            // this surface and gets this parameter map. The map must be copied after PooledInit,
            // because PooledInit clears it.
            var copyCheckout = Obtevia.ObjectPool.CheckoutObject<IwIsoCurve>();
            if (copyCheckout.Object == null)
            {
                copyCheckout.Object = new IwIsoCurve(m_crSurface, m_eSurfParam, m_dIsoParameter, m_bFromLeft);
            }
            else
            {
                copyCheckout.Get<IwIsoCurve>().PooledInit(m_crSurface, m_eSurfParam, m_dIsoParameter, m_bFromLeft);
            }
            copyCheckout.Get<IwIsoCurve>().m_paramMap = m_paramMap;
            copy = copyCheckout.Get<IwCurve>();
            return copyCheckout;
        }

        public static Obtevia.ManagedObjectPool.Checkout PooledCreate(IwSurface crSurface, IwSrfParamType eSurfParam, double dIsoParameter, bool bFromLeft, out IwIsoCurve isoCurve)
        {
            // Like the constructor, but it draws the instance from the pool and leaves the
            // parameter map at its default.
            var curveCheckout = Obtevia.ObjectPool.CheckoutObject<IwIsoCurve>();
            if (curveCheckout.Object == null)
            {
                curveCheckout.Object = new IwIsoCurve(crSurface, eSurfParam, dIsoParameter, bFromLeft);
            }
            else
            {
                curveCheckout.Get<IwIsoCurve>().PooledInit(crSurface, eSurfParam, dIsoParameter, bFromLeft);
            }
            isoCurve = curveCheckout.Get<IwIsoCurve>();
            return curveCheckout;
        }

        /// <summary>
        /// Like the constructor, this clamps the iso value to the surface domain.
        /// </summary>
        protected void PooledInit(IwSurface crSurface, IwSrfParamType eSurfParam, double dIsoParameter, bool bFromLeft)
        {
            m_crSurface = crSurface;
            m_eSurfParam = eSurfParam;
            IwExtent2d surfaceExtent = crSurface.NaturalUVDomain;
            m_dIsoParameter = (eSurfParam == IwSrfParamType.UDirection ? surfaceExtent.GetXInterval() : surfaceExtent.GetYInterval()).ClampValue(dIsoParameter);
            m_bFromLeft = bFromLeft;
            // Clears any map left from a previous use of a pooled instance.
            m_paramMap = default;
            base.PooledInit((byte)3);
        }
    }
}
