using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace OblaVio.LocalOperations
{
    /// <summary>
    /// This class caches known intersections between faces/vertices and helper-faces resulting from edge-thickening
    /// </summary>
    public class SurfaceRelationsCache
    {
        /// <summary>
        /// A dictionary with a tuple of the ids of two surfaces as keys and a list of helper-vent surfaces and their associated id as values
        /// </summary>
        private Dictionary<(int surfaceId1, int surfaceId2), List<(IwSurface surface, int helperVentId)>>
            _idsToHelperVentSurfaces
                = new Dictionary<(int surfaceId1, int surfaceId2), List<(IwSurface surface, int helperVentId)>>();

        /// <summary>
        /// A dictionary with a tuple of the ids of two surfaces as keys and a list of intersection curves between the surfaces as values
        /// </summary>
        private Dictionary<(int surfaceId1, int surfaceId2), List<IwCurve>> _idsToKnownIntersections
            = new Dictionary<(int surfaceId1, int surfaceId2), List<IwCurve>>();

        /// <summary>
        /// A hash set containing ids of surfaces that have a helper vent surface
        /// </summary>
        private HashSet<int> _idsWithHelperVentSurfaces = new HashSet<int>();

        /// <summary>
        /// A hash set containing ids of surfaces that have an intersection curve
        /// </summary>
        private HashSet<int> _idsWithKnownIntersections = new HashSet<int>();

        /// <summary>
        /// A dictionary containing original edges of a local operation paired with the id of the adjacent surfaces
        /// </summary>
        private Dictionary<IwEdge, int> _originalEdgeToAdjacentSurface = new Dictionary<IwEdge, int>();

        /// <summary>
        /// A dictionary containing original vertices of a local operation paired with a list of ids of adjacent surfaces
        /// </summary>
        private Dictionary<IwVertex, HashSet<int>> _originalVertexToAdjacentSurface = new Dictionary<IwVertex, HashSet<int>>();

        /// <summary>
        /// The idsToIntersections argument is ignored, so every cache starts empty whatever is
        /// passed in.
        /// </summary>
        public SurfaceRelationsCache(
            Dictionary<(int surfaceId1, int surfaceId2), List<IwCurve>> idsToIntersections = null)
        {
        }

        /// <summary>
        /// Appends new known intersections between two surfaces to the cache
        /// </summary>
        /// <param name="surfaceId1">The id of the first surface</param>
        /// <param name="surfaceId2">The id of the second surface</param>
        /// <param name="curve">The known intersecting curve</param>
        public void AddKnownIntersection(int surfaceId1, int surfaceId2, IwCurve curve)
        {
            // The lookup checks both key orders, so a curve added for (b, a) lands in an existing
            // (a, b) list rather than creating a second entry.
            var known = GetKnownIntersections(surfaceId1, surfaceId2);
            if (!known.Any())
            {
                // Only reached when no list exists in either order; the new entry is keyed in the
                // order given by the caller.
                _idsToKnownIntersections[(surfaceId1, surfaceId2)] = new List<IwCurve> {curve};
            }
            else
            {
                // The returned list is the one stored in the dictionary, so adding to it updates
                // the cache directly.
                known.Add(curve);
            }

            // Both ids are recorded individually; this per-id set is what HasKnownIntersectionsFor
            // consults.
            _idsWithKnownIntersections.Add(surfaceId1);
            _idsWithKnownIntersections.Add(surfaceId2);
        }

        /// <summary>
        /// Returns all known intersections between two surfaces as a list, list is empty when no intersections are known
        /// </summary>
        /// <param name="surfaceId1">The id of the first surface</param>
        /// <param name="surfaceId2">The id of the second surface</param>
        /// <returns>An (possibly empty) list of known intersecting curves</returns>
        public List<IwCurve> GetKnownIntersections(int surfaceId1, int surfaceId2)
        {
            List<IwCurve> list;
            // Lookup is symmetric: (a, b) and (b, a) reach the same entry, whichever order it was
            // stored under.
            if (_idsToKnownIntersections.TryGetValue((surfaceId1, surfaceId2), out list))
            {
                return list;
            }
            if (_idsToKnownIntersections.TryGetValue((surfaceId2, surfaceId1), out list))
            {
                return list;
            }
            // A fresh list is returned on a miss; adding to it does not touch the cache.
            return new List<IwCurve>();
        }

        /// <summary>
        /// Adds a helper vent-surface between two surfaces to the cache
        /// </summary>
        /// <param name="surfaceId1">The id of the first surface</param>
        /// <param name="surfaceId2">The id of the second surface</param>
        /// <param name="surface">The surface</param>
        /// <param name="helperVentId">The id of the helper vent surface</param>
        public void AddHelperVentSurface(int surfaceId1, int surfaceId2, IwSurface surface, int helperVentId)
        {
            // Only the first helper vent for a pair is stored; later calls for the same pair in
            // either order leave the list unchanged.
            if (!GetHelperVentSurfaces(surfaceId1, surfaceId2).Any())
            {
                _idsToHelperVentSurfaces[(surfaceId1, surfaceId2)] = new List<(IwSurface surface, int helperVentId)>
                    {(surface, helperVentId)};
            }

            // The ids are marked even when the surface itself was not stored because the pair
            // already had one.
            _idsWithHelperVentSurfaces.Add(surfaceId1);
            _idsWithHelperVentSurfaces.Add(surfaceId2);
        }

        /// <summary>
        /// Returns if the cache has known intersections for given two surfaces
        /// </summary>
        /// <param name="surfaceId1">The id of the first surface</param>
        /// <param name="surfaceId2">The id of the second surface</param>
        /// <returns>The information if the cache has known intersections</returns>
        public bool HasKnownIntersectionsFor(int surfaceId1, int surfaceId2)
        {
            // This tests each id on its own, so it returns true when both surfaces have
            // intersections with any surfaces, not necessarily with each other;
            // GetKnownIntersections gives the pair-specific answer.
            return _idsWithKnownIntersections.Contains(surfaceId1) &&
                   _idsWithKnownIntersections.Contains(surfaceId2);
        }


        /// <summary>
        /// Returns if the cache has a helper-vent surface for given surface
        /// </summary>
        /// <param name="surfaceId">The id of the surface</param>
        /// <returns>The information if the cache has a helper-vent surface for given surface</returns>
        public bool HasHelperVentSurfaceFor(int surfaceId)
        {
            return _idsWithHelperVentSurfaces.Contains(surfaceId);
        }

        /// <summary>
        /// Returns if a surface has a known intersection or a helper-vent-surface as a known surface 
        /// </summary>
        /// <param name="surfaceId">The id of the surface</param>
        /// <returns>The information if a surface has a known intersection or a helper-vent-surface as a known surface </returns>
        public bool HasVentSurfaceOrCurveFor(int surfaceId)
        {
            return _idsWithKnownIntersections.Contains(surfaceId) ||
                   _idsWithHelperVentSurfaces.Contains(surfaceId);
        }

        /// <summary>
        /// Returns all known helper-vent surfaces between two surfaces as a list, list is empty when no helper-vent surfaces are known
        /// </summary>
        /// <param name="surfaceId1">the id of the first surface</param>
        /// <param name="surfaceId2">the id of the second surface</param>
        /// <returns>A (possibly empty) list of helper-vent surfaces and their ids</returns>
        public List<(IwSurface, int)> GetHelperVentSurfaces(int surfaceId1, int surfaceId2)
        {
            List<(IwSurface surface, int helperVentId)> list;
            if (_idsToHelperVentSurfaces.TryGetValue((surfaceId1, surfaceId2), out list))
            {
                return list;
            }

            if (_idsToHelperVentSurfaces.TryGetValue((surfaceId2, surfaceId1), out list))
            {
                return list;
            }

            return new List<(IwSurface surface, int helperVentId)>();
        }

        /// <summary>
        /// Adds an original edge of a local operation that has a given adjacent surface to the cache (one surface for every edge, as it is were connected to an original open boundary edge)
        /// </summary>
        /// <param name="edge">the original edge</param>
        /// <param name="adjacentSurfaceId">the id of the adjacent surface</param>
        public void AddOriginalEdgeWithAdjacentSurface(IwEdge edge, int adjacentSurfaceId)
        {
            // Dictionary.Add throws if the edge is already present, so each original edge can be
            // registered only once.
            _originalEdgeToAdjacentSurface.Add(edge, adjacentSurfaceId);
        }

        /// <summary>
        /// Tries to get the id of the surface adjacent to a given original edge of a local operation
        /// </summary>
        /// <param name="originalEdge">the original edge</param>
        /// <param name="adjacentSurfaceId">the id of the adjacent surface, if it is known</param>
        /// <returns>the information if the adjacent surface id is known</returns>
        public bool TryGetAdjacentSurfaceId(IwEdge originalEdge, out int adjacentSurfaceId)
        {
            return _originalEdgeToAdjacentSurface.TryGetValue(originalEdge, out adjacentSurfaceId);
        }

        public bool HasOriginalEdgesInfo()
        {
            // True as soon as at least one original edge has been registered.
            return _originalEdgeToAdjacentSurface.Any();
        }

        /// <summary>
        /// Adds an original vertex of a local operation that has a given adjacent surface to the cache (a vertex can have several adjacent surfaces)
        /// </summary>
        /// <param name="v">the original vertex</param>
        /// <param name="adjacentSurfaceId">the id of the adjacent surface</param>
        public void AddOriginalVertexWithAdjacentSurface(IwVertex v, int adjacentSurfaceId)
        {
            // The set is created lazily on the first surface for a vertex; adding the same surface
            // id twice has no effect.
            if (!_originalVertexToAdjacentSurface.ContainsKey(v))
            {
                _originalVertexToAdjacentSurface.Add(v, new HashSet<int>());
            }

            _originalVertexToAdjacentSurface[v].Add(adjacentSurfaceId);
        }

        /// <summary>
        /// Tries to get the ids of the surfaces adjacent to a given original vertex of a local operation
        /// </summary>
        /// <param name="originalVertex">the original vertex</param>
        /// <param name="adjacentSurfacesId">the ids of the adjacent surfaces, null if they are not known</param>
        /// <returns>the information if the adjacent surface ids are known</returns>
        public bool TryGetAdjacentSurfacesId(IwVertex originalVertex, out HashSet<int> adjacentSurfacesId)
        {
            // On a miss, adjacentSurfacesId is null, as documented above.
            return _originalVertexToAdjacentSurface.TryGetValue(originalVertex, out adjacentSurfacesId);
        }

        public bool HasOriginalVerticesInfo()
        {
            // True as soon as at least one original vertex has been registered.
            return _originalVertexToAdjacentSurface.Any();
        }
    }
}
