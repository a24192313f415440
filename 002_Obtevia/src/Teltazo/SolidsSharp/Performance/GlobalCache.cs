/*
 * Keeps one process-wide set of four cache registrars, built with size 1000 each when the type
 * initializes and reached through Instance(). InitializeGlobalCache then drops any registrar whose
 * requested size is zero and extends the others. SimpleCacheRegistrar pairs a cache builder with
 * its LRU registrar by handing out a queued holder.
 */
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using System.Runtime.CompilerServices;
using Teltazo.SolidsSharp.Brep;

namespace Teltazo.SolidsSharp.Performance
{
    public sealed class SimpleCacheRegistrar<T> : LruCacheRegistrar<T> where T : class
    {
        public SimpleCacheRegistrar(int size)
                                            : base(size)
        {
        }

        /// <summary>
        /// Each call returns a new holder tied to this registrar and the given builder, so callers
        /// sharing a registrar share its size limit.
        /// </summary>
        public ICacheHolder<T> GetCacheHolder(ICacheBuilder<T> cacheBuilder)
        {
            return new QueuedObjectWithCache<T>(this, cacheBuilder);
        }
    }


    public class GlobalCache
    {
        public SimpleCacheRegistrar<IwCurveCacheRef> CurveCacheRegistrar { get; private set; }
        public SimpleCacheRegistrar<IwSurfaceCacheRef> SurfaceCacheRegistrar { get; private set; }
        public ComplexCacheRegistrar<IwTrimSrfCacheRef> TrimSurfaceCacheRegistrar { get; private set; }
        public SimpleCacheRegistrar<IwBrepCache> BrepCacheRegistrar { get; private set; }

        /// <summary>
        /// For example, (0, 500, 500, 500) sets the curve registrar to null and extends the other
        /// three with 500. Nothing here recreates a nulled registrar, so a later call with a
        /// nonzero curve size leaves it null.
        /// </summary>
        public static void InitializeGlobalCache(int curveCacheSize, int surfaceCacheSize, int trimSurfCacheSize, int brepCacheSize)
        {
            if(curveCacheSize == 0)
            {
                _globalCache.CurveCacheRegistrar = null;
            }
            if(surfaceCacheSize == 0)
            {
                _globalCache.SurfaceCacheRegistrar = null;
            }
            if (trimSurfCacheSize == 0)
            {
                _globalCache.TrimSurfaceCacheRegistrar = null;
            }
            if (brepCacheSize == 0)
            {
                _globalCache.BrepCacheRegistrar = null;
            }

            // The null-conditional calls let the registrars cleared above be skipped without
            // throwing.
            _globalCache.CurveCacheRegistrar?.ExtendMaxSize(curveCacheSize);
            _globalCache.SurfaceCacheRegistrar?.ExtendMaxSize(surfaceCacheSize);
            _globalCache.TrimSurfaceCacheRegistrar?.ExtendMaxSize(trimSurfCacheSize);
            _globalCache.BrepCacheRegistrar?.ExtendMaxSize(brepCacheSize);

        }

        public static GlobalCache Instance() { return _globalCache; }

        private GlobalCache(int curveCacheSize, int surfaceCacheSize, int trimSurfCacheSize, int brepCacheSize)
        { 
            CurveCacheRegistrar = new SimpleCacheRegistrar<IwCurveCacheRef>(curveCacheSize);
            SurfaceCacheRegistrar = new SimpleCacheRegistrar<IwSurfaceCacheRef>(surfaceCacheSize);
            TrimSurfaceCacheRegistrar = new ComplexCacheRegistrar<IwTrimSrfCacheRef>(trimSurfCacheSize);
            BrepCacheRegistrar = new SimpleCacheRegistrar<IwBrepCache>(brepCacheSize);
        }

        //Thread unsafe but faster than checking out global cache
        public static bool DoingBoolean = false;

        /// <summary>
        /// Created during static initialization, so Instance() returns a populated cache even if
        /// InitializeGlobalCache is never called.
        /// </summary>
        private static GlobalCache _globalCache = new GlobalCache(1000, 1000, 1000, 1000);
    }
}
