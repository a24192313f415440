/*
 * Adds pooling-related members to the surface base class. These are a disposable Relinker that
 * sets a surface's owner when a using block ends, a cache builder fed by parameters the surface
 * supplies, a pooled reset, pooled creation of iso-parametric curves, and a trim test over
 * solution points. Curves from the pooled creation methods come with a Checkout the caller holds.
 * The temporary iso-curve and knot list used to build them are disposed before the method returns.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Performance;
using static Obtevia.ManagedObjectPool;
using OblaVio.MathUtilities;
using Obtevia;

namespace Teltazo.SolidsSharp.Surface
{
    /// <summary>
    /// </summary>
    public abstract partial class IwSurface : IwAObject
    {
        /// <summary>
        /// For use by srf->my_geom
        /// {
        ///  DerivedClass->Surface = Surface;
        ///  using (Relinker relinker = new Relinker(Surface,DerivedClass))
        ///  Surface.DoSomething();
        /// }
        /// </summary>
        public struct Relinker : IDisposable
        {
            /// <summary>
            /// The owner is captured at construction and written to SurfaceOwner on Dispose. After
            /// the using block, SurfaceOwner therefore holds that value, whatever it was set to
            /// inside.
            /// </summary>
            private IwAObject _savedOwner;
            private IwSurface _surface;
            /// <summary>
            /// 
            /// </summary>
            /// <param name="surface"></param>
            /// <param name="owner"></param>
            public Relinker(IwSurface surface, IwAObject owner)
            {
                this._savedOwner = owner;
                this._surface = surface;
            }

            /// <summary>
            /// 
            /// </summary>
            public void Dispose()
            {
                this._surface.SurfaceOwner = this._savedOwner;
            }
        }

        /// <summary>
        /// Each CreateCache call asks the owning surface for its current UV domain and two
        /// tolerances, then builds a new IwSurfaceCacheRef from them plus fixed remaining
        /// arguments.
        /// </summary>
        private class SurfaceCacheBuilder : ICacheBuilder<IwSurfaceCacheRef>
        {
            private IwSurface _cacheOwner;

            public SurfaceCacheBuilder(IwSurface surface)
            {
                _cacheOwner = surface;
            }

            public IwSurfaceCacheRef CreateCache()
            {
                IwExtent2d uvDomain;
                double chordHeightTol, angleTol;
                _cacheOwner.GetCacheBuildParameters(out uvDomain, out chordHeightTol, out angleTol);
                return new IwSurfaceCacheRef(_cacheOwner, uvDomain, chordHeightTol, angleTol, 0.0, 0.0, 0.0, 0.001);
            }
        }


        override protected void PooledInit()
        {
            // The base reset runs first and the cache is cleared after it, so a surface taken
            // again from the pool does not keep the cache from its previous use.
            base.PooledInit();
            ClearCache();
        }

        /// <summary>
        /// Create a new iso-parametric curve.
        /// </summary>
        /// <param name="eSurfParam">i : parameter iso-direction</param>
        /// <param name="dIsoParameter">i : desired iso-parameter</param>
        /// <param name="d3DTolerance">i : geometric tolerance to use when approximating</param>
        /// <param name="rpNewIsoCurve">o : the new iso-parametric curve</param>
        /// <param name="pOptDomain">
        /// i/opt : Optional U,V Domain that the
        /// iso-curve must fit inside of 
        /// </param>
        /// <returns></returns>
        public virtual Checkout PooledCreateIsoParametricCurve(
            IwSrfParamType eSurfParam,
            double dIsoParameter,
            double d3DTolerance,
            out IwCurve rpNewIsoCurve,
            IwExtent2d? pOptDomain)
        {
            // Only the iso coordinate replaces part of the natural domain's midpoint; the other
            // coordinate stays at the middle. This point is used for the singularity test and for
            // any point curve.
            IwVector2d uv = NaturalUVDomain.Mid;
            if (eSurfParam == IwSrfParamType.UDirection)
                uv.x = dIsoParameter;
            else
                uv.y = dIsoParameter;

            IwSrfParamType singularParam;
            // At a singular point the iso-curve collapses to a point, so a point curve is returned
            // at once and no iso-curve is built.
            if (IsSingularity(uv,
                d3DTolerance,
                out singularParam))
            {
                IwVector3d p;
                EvaluatePoint(uv, out p);
                var pointCheckout = IwBSplineCurve.PooledCreatePointCurve(p, 2, out IwBSplineCurve pointCurve);
                rpNewIsoCurve = pointCurve;
                return pointCheckout;
            }

            using (var checkout = IwIsoCurve.PooledCreate(
                this,
                eSurfParam,
                dIsoParameter,
                true,
                out var checkOutCurve))
            {
                // The default tolerance is the approximate length times 1e-3 (1e-05 * 100), so a
                // length of 50 gives 0.05. A nonzero d3DTolerance replaces it.
                var dTol = checkOutCurve.ApproximateLength(checkOutCurve.NaturalInterval, 5) * 1e-05 * 100.0;
                if (d3DTolerance != 0.0)
                    dTol = d3DTolerance;

                using (var checkout2 = ObjectPool.CheckoutList<double>(128, out var rvParams))
                {
                    // A U iso-curve runs along V, so its approximation parameters come from the V
                    // knots, and the reverse holds for a V iso-curve.
                    if (eSurfParam == IwSrfParamType.UDirection)
                        GetKnots(IwSrfParamType.VDirection, rvParams);
                    else
                        GetKnots(IwSrfParamType.UDirection, rvParams);

                    if (pOptDomain.HasValue)
                    {
                        // For a U iso-curve the limits come from the y range of the optional
                        // domain; otherwise they come from the x range.
                        double dLimit0 = pOptDomain.Value.Min.x;
                        if (eSurfParam == IwSrfParamType.UDirection)
                            dLimit0 = pOptDomain.Value.Min.y;
                        double dLimit1 = pOptDomain.Value.Max.x;
                        if (eSurfParam == IwSrfParamType.UDirection)
                            dLimit1 = pOptDomain.Value.Max.y;

                        // Knots at or below the lower limit and at or above the upper limit are
                        // removed, and the limits are put in as end points. Example: knots 0, 0,
                        // 1, 2, 3, 3 with limits 0.5 and 2.5 become 0.5, 1, 2, 2.5.
                        while (rvParams.Count > 1 && rvParams[0] <= dLimit0 + 1e-10)
                            rvParams.RemoveAt(0);

                        if (rvParams.Count < 2 || Math.Abs(rvParams[0] - dLimit0) > 1e-10)
                            rvParams.Insert(0, dLimit0);

                        while (rvParams.Count > 1 && rvParams[rvParams.Count - 1] >= dLimit1)
                            rvParams.RemoveLast();

                        if (rvParams.Count < 2 || Math.Abs(rvParams[rvParams.Count - 1] - dLimit1) > 1e-10)
                            rvParams.Add(dLimit1);
                    }

                    // A domain narrower than 1e-10 along the curve also yields a point curve,
                    // evaluated at the same midpoint-based uv.
                    if (pOptDomain.HasValue && rvParams[rvParams.Count - 1] - rvParams[0] < 1e-10)
                    {
                        IwVector3d point;
                        EvaluatePoint(uv, out point);
                        var pointCheckout = IwBSplineCurve.PooledCreatePointCurve(point, 2, out IwBSplineCurve pointCurve);
                        rpNewIsoCurve = pointCurve;
                        return pointCheckout;
                    }


                    // The returned Checkout belongs to the approximating curve, so the caller
                    // keeps it while using rpNewIsoCurve. The iso-curve and the parameter list are
                    // released as the using blocks close.
                    var approxCheckout = checkOutCurve.PooledApproximateCurve(IwApproxAlgorithmType.Hermite, rvParams,
                        dTol, out _, out IwBSplineCurve approxCurve, false);
                    rpNewIsoCurve = approxCurve;
                    return approxCheckout;
                }
            }
        }


        /// <summary>
        /// Create a new iso-parametric curve.
        /// </summary>
        /// <param name="eSurfParam"></param>
        /// <param name="dIsoParameter"></param>
        /// <param name="d3DTolerance"></param>
        /// <param name="rpNewIsoCurve"></param>
        /// <returns></returns>
        public Checkout PooledCreateIsoParametricCurve(
                IwSrfParamType eSurfParam,
                double dIsoParameter,
                double d3DTolerance,
                out IwCurve rpNewIsoCurve)
        {
            return PooledCreateIsoParametricCurve(eSurfParam, dIsoParameter, d3DTolerance, out rpNewIsoCurve, null);
        }

        /// <summary>
        /// Determine if the surface solutions fall in the trim area.
        /// If any solution fails the trim test, return false
        /// </summary>
        /// <param name="solutions"></param>
        /// <returns></returns>
        public bool AreAppropriateSurfCurvSols(List<IwSolution> solutions)
        {
            // With no cache available, every solution is accepted.
            IwSurfaceCacheRef localsrfcache = GetCache(true);
            if (localsrfcache==null)
            {
                return true;
            }
            IwVector2d sUV;
            bool ppt_in_trim;
            for (int i = 0; (i < solutions.Count);i++)
            {
                // Components 1 and 2 of each solution's m_vStart are read as u and v. The first
                // solution outside the trim returns false, and an empty list returns true.
                sUV = new IwVector2d(solutions[i].m_vStart[1], solutions[i].m_vStart[2]);
                localsrfcache.PointTest(sUV, out ppt_in_trim);
                if (!ppt_in_trim)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
