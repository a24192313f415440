/*
 * Caches point clouds sampled from curves so that repeated queries do not tessellate again.
 * Per-curve clouds are kept under weak references and found by scanning entries and comparing each
 * Target by reference. One combined cloud for the edges of a set of faces is built from those
 * per-curve clouds and returned on every later call. SetSamplePointTolerance must be called before
 * the first sampling.
 */
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using OblaVio.Tessellation;

namespace OblaVio.CurveAnalysis
{
    public class SamplerCache
    {
        /// <summary>
        /// Nullable, so an unset tolerance can be told apart; reading .Value while it is unset
        /// throws InvalidOperationException.
        /// </summary>
        private double? _samplePointTolerance;
        private PlanarCurveCache _planarCurveCache;

        /// <summary>
        /// Built on the first successful call and returned afterwards whatever faces are passed.
        /// </summary>
        private PointCloud _curveSamplePointsCache = null;

        /// <summary>
        /// WeakReference keeps reference equality, so a key lookup would compare wrapper objects;
        /// lookups therefore scan the entries and compare their targets.
        /// </summary>
        private Dictionary<System.WeakReference, PointCloud> _objectToCloud = new Dictionary<System.WeakReference, PointCloud>();

        public SamplerCache(PlanarCurveCache planarCurveCache)
        {
            _planarCurveCache = planarCurveCache;
        }

        public void SetSamplePointTolerance(double samplePointTolerance)
        {
            // Only allow the first tolerance through as the caches are only valid for a specific tolerance.
            if (_samplePointTolerance.HasValue)
            {
                return;
            }
            _samplePointTolerance = samplePointTolerance;
        }

        public PointCloud GetSamplePoints(IwCurve planarCurve)
        {
            var weakRef = new System.WeakReference(planarCurve);
            foreach (var entry in _objectToCloud)
            {
                // An entry whose curve has been collected has a null Target and cannot match.
                if (ReferenceEquals(entry.Key.Target, planarCurve))
                {
                    return entry.Value;
                }
            }

            var points = new List<IwVector3d>();
            //Tessellation tuned for desired accuracy
            planarCurve.TessellateByBisection(planarCurve.NaturalInterval, null, IwSrfParamType.UDirection, 0.0, _samplePointTolerance.Value, 20.0, _samplePointTolerance.Value, false, null, points);
            var cloud = new PointCloud(points);
            _objectToCloud.Add(weakRef, cloud);
            return cloud;
        }

        public PointCloud? GetSamplePoints(IList<Face> faces)
        {
            if (_curveSamplePointsCache != null)
            {
                return _curveSamplePointsCache;
            }

            var edgeIterator = new EdgeIterator();
            // If the iterator cannot start, null is returned and nothing is cached, so a later
            // call tries again.
            if (!edgeIterator.Start(in faces))
            {
                return null;
            }
            _curveSamplePointsCache = new PointCloud();
            for (var i = 0; i < edgeIterator.NbLoops; i++)
            {
                if (!edgeIterator.SwitchToLoop(i))
                {
                    // Clears the partly built cloud so that a later call does not return it.
                    _curveSamplePointsCache = null;
                    return null;
                }
                foreach (var coEdge in edgeIterator.EnumerateLoopCoEdges())
                {
                    // .Value assumes the planar curve cache has a curve for every co-edge.
                    var planarCurve = _planarCurveCache.GetCurve(coEdge).Value;
                    // Goes through the per-curve cache, so a curve met in several loops is
                    // tessellated only once.
                    var singleEdgePointCloud = GetSamplePoints(planarCurve.Curve);
                    _curveSamplePointsCache.Add(singleEdgePointCloud);
                }
            }
            return _curveSamplePointsCache;
        }
    }
}
