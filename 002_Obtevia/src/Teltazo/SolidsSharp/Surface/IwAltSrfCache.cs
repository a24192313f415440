/*
 * Holds one cached result set for a surface: copies of the 3D and UV curve lists, together with
 * the cache type, two tolerances and optional user values that identify the request. A caller
 * tests its own request parameters with MatchCache and, on a match, takes independent curve copies
 * through GetCopyOfCurves. The stored values are set only in the constructor.
 */
using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using static Obtevia.ManagedObjectPool;
using OblaVio.MathUtilities;
using Obtevia;

namespace Teltazo.SolidsSharp.Surface
{
    /// <summary>
    /// Allows storing information on surfaces for quick caching.
    /// This is useful for the intersector as it can store surface-surface
    /// intersections, various tolerances, etc.
    /// </summary>
    public class IwAltSrfCache
    {
        /// <summary>
        /// 
        /// </summary>
        /// <param name="cp3DCurvesToCache"></param>
        /// <param name="cpUVCurvesToCache"></param>
        /// <param name="eSrfCacheType"></param>
        /// <param name="dApproxTol"></param>
        /// <param name="dAngleTol"></param>
        /// <param name="cpUserVec"></param>
        /// <param name="cpUserBool"></param>
        /// <param name="cpUserLong"></param>
        /// <param name="cpUserDouble"></param>
        /// <param name="cpUserPointer"></param>
        public IwAltSrfCache(List<IwCurve> cp3DCurvesToCache,
            List<IwCurve> cpUVCurvesToCache,
            IwAltSrfCacheType eSrfCacheType,
            double dApproxTol,
            double dAngleTol,
            IwVector3d? cpUserVec,
            bool? cpUserBool,
            int? cpUserLong,
            double? cpUserDouble,
            object cpUserPointer)
        {
            // The type and both tolerances are always stored. Each user value overwrites its field
            // default only when supplied, so an absent value leaves false, zero or the zero vector
            // in place.
            m_eSrfCacheType = eSrfCacheType;
            m_dApproxTol = dApproxTol;
            m_dAngleTol = dAngleTol;

            if (cpUserVec.HasValue)
                m_vUserVec = cpUserVec.Value;
            if (cpUserBool.HasValue)
                m_bUserBool = cpUserBool.Value;
            if (cpUserLong.HasValue)
                m_lUserLong = cpUserLong.Value;
            if (cpUserDouble.HasValue)
                m_dUserDouble = cpUserDouble.Value;
            if (cpUserPointer != null)
                m_cpUserPointer = cpUserPointer;

            // The curve lists are copied into new lists, but their entries are the same curve
            // objects. A null argument leaves that cached list null, and GetCopyOfCurves then
            // asserts if asked for it.
            if (cp3DCurvesToCache != null)
            {
                m_pCached3DCurves = new List<IwCurve>();
                m_pCached3DCurves.AddRange(cp3DCurvesToCache);
            }

            if (cpUVCurvesToCache != null)
            {
                m_pCachedUVCurves = new List<IwCurve>();
                m_pCachedUVCurves.AddRange(cpUVCurvesToCache);
            }
        }

        /// <summary>
        /// Determines if the following paremters match the paremteres in the cache.
        /// </summary>
        /// <param name="eSrfCacheType"></param>
        /// <param name="dApproxTol"></param>
        /// <param name="dAngleTol"></param>
        /// <param name="cpUserVec"></param>
        /// <param name="cpUserBool"></param>
        /// <param name="cpUserLong"></param>
        /// <param name="cpUserDouble"></param>
        /// <param name="cpUserPointer"></param>
        public bool MatchCache(IwAltSrfCacheType eSrfCacheType,
            double dApproxTol,
            double dAngleTol,
            IwVector3d? cpUserVec,
            bool? cpUserBool,
            int? cpUserLong,
            double? cpUserDouble,
            object cpUserPointer)
        {
            // Every optional argument left null is skipped and so matches whatever is stored. The
            // type and both tolerances are always compared.
            if (eSrfCacheType != m_eSrfCacheType)
                return false;


            // If we have one we must have the other!
            if (cpUserVec.HasValue)
            {
                // The vector tolerance scales with the query vector's MaxDimension, and comparing
                // squared distances avoids a square root. For example, a MaxDimension of 100
                // allows a distance of up to 1e-8.
                var tiny = cpUserVec.Value.MaxDimension * 1e-10;
                if (cpUserVec.Value.DistanceBetweenSquared(m_vUserVec) > tiny * tiny)
                    return false;
            }

            if (cpUserBool.HasValue && cpUserBool.Value != m_bUserBool)
                return false;

            if (cpUserLong.HasValue && cpUserLong.Value != m_lUserLong)
                return false;

            if (cpUserDouble.HasValue && Math.Abs(cpUserDouble.Value - m_dUserDouble) > 1e-10)
                return false;

            // Tolerances must match within an absolute 1e-10, not one relative to their size.
            if (Math.Abs(dApproxTol - m_dApproxTol) > 1e-10)
                return false;

            if (Math.Abs(dAngleTol - m_dAngleTol) > 1e-10)
                return false;

            // This is a reference comparison, so an equal but distinct object does not match.
            if (cpUserPointer != null && cpUserPointer != m_cpUserPointer)
                return false;

            return true;
        }

        /// <summary>
        /// Make a copy of the curves.
        /// </summary>
        /// <param name="pCopyOf3DCurvesInCache"></param>
        /// <param name="pCopyOfUVCurvesInCache"></param>
        public void GetCopyOfCurves(List<IwCurve> pCopyOf3DCurvesInCache, List<IwCurve> pCopyOfUVCurvesInCache)
        {
            if (pCopyOf3DCurvesInCache != null)
            {
                IwAssert.NotNull(m_pCached3DCurves);

                // The destination is cleared first, so anything the caller already held in it is
                // discarded.
                pCopyOf3DCurvesInCache.Clear();
                pCopyOf3DCurvesInCache.AddRange(m_pCached3DCurves);

                for (int curve = 0; curve < pCopyOf3DCurvesInCache.Count; curve++)
                {
                    // Each cached curve must be an IwBSplineCurve. It is replaced in the
                    // destination by a new IwBSplineCurve built from it, so the caller never holds
                    // the cached objects themselves.
                    var cpBSpline = pCopyOf3DCurvesInCache[curve] as IwBSplineCurve;
                    IwAssert.NotNull(cpBSpline);
                    pCopyOf3DCurvesInCache[curve] = new IwBSplineCurve(cpBSpline);
                    IwAssert.NotNull(pCopyOf3DCurvesInCache[curve]);
                }
            }

            if (pCopyOfUVCurvesInCache != null)
            {
                IwAssert.NotNull(m_pCachedUVCurves);
                pCopyOfUVCurvesInCache.Clear();
                pCopyOfUVCurvesInCache.AddRange(m_pCachedUVCurves);

                for (int curve = 0; curve < pCopyOfUVCurvesInCache.Count; curve++)
                {
                    var cpBSpline = pCopyOfUVCurvesInCache[curve] as IwBSplineCurve;
                    IwAssert.NotNull(cpBSpline);
                    pCopyOfUVCurvesInCache[curve] = new IwBSplineCurve(cpBSpline);
                    IwAssert.NotNull(pCopyOfUVCurvesInCache[curve]);
                }
            }
        }

        private IwAltSrfCacheType m_eSrfCacheType;
        private double m_dApproxTol;
        private double m_dAngleTol = 1.0;
        private bool m_bUserBool;
        private int m_lUserLong;
        private double m_dUserDouble;
        /// <summary>
        /// A query that supplies a vector is compared against this zero vector when none was given
        /// at construction.
        /// </summary>
        private IwVector3d m_vUserVec = new IwVector3d(0.0, 0.0, 0.0);
        private object m_cpUserPointer;

        private List<IwCurve> m_pCached3DCurves;
        private List<IwCurve> m_pCachedUVCurves;
    }
}
