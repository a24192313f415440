    /*
     * Memoizes PlanarCurve builds per coedge and unbounded surfaces per face. Build calls back
     * into GetUnboundedSurface, so when one cache is shared across a face's coedges, that face's
     * surface is fetched only once.
     */
    using System.Collections.Generic;
    using Teltazo.SolidsSharp.Surface;
    using OblaVio.BrepVariants;
    namespace OblaVio.CurveAnalysis
    {
        public class PlanarCurveCache
        {
            public PlanarCurve? GetCurve(CoEdge coEdge)
            {
                if (_coEdgeToCurve.TryGetValue(coEdge, out var result))
                {
                    return result;
                }

                var planarCurve = PlanarCurve.Build(coEdge, this);
                // Null results are stored too, so a coedge that failed to build is never rebuilt
                // and keeps returning null.
                _coEdgeToCurve.Add(coEdge, planarCurve);

                return planarCurve;
            }

            public IwSurface GetUnboundedSurface(Face face)
            {
                if (_faceToUnboundedSurface.TryGetValue(face, out var result))
                {
                    return result;
                }

                // Fetched with GetSurface(false), which is the surface Build stores as
                // UnboundedSurface.
                result = face.GetSurface(false);
                _faceToUnboundedSurface.Add(face, result);
                return result;
            }


            Dictionary<CoEdge, PlanarCurve?> _coEdgeToCurve = new Dictionary<CoEdge, PlanarCurve?>();
            Dictionary<Face, IwSurface> _faceToUnboundedSurface = new Dictionary<Face, IwSurface>();
        }
    }
