/*
 * Keeps per-edge bookkeeping for an intersection-graph edge: a cached bounding box, the surfaces
 * the edge lies on with a seam flag for each, and the input edges it came from. The constructors
 * compute the extents from an IwEdge or IwPolyEdge and allocate empty collections, which callers
 * then fill through AddSurface and AddOriginalEdge. Queries such as IsTopologicalEdge and
 * IsSeamFor combine the stored flags with an optional sampled seam test on the edge curve. When
 * edges are merged, the Merge override folds this attribute into the one on the result edge,
 * OR-ing seam flags and taking the union of extents and original edges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Polygon;
using Teltazo.SolidsSharp.Surface;
using OblaVio.BrepVariants;

namespace OblaVio.Booleans.IntersectionGraph
{
    public class IGEdgeAttribute : IwAttribute
    {
        public IwExtent3d Extents { get; private set; }
        private Dictionary<IwSurface, bool> _surfaceData; // indicates whether surface is seam for given edge  
        private HashSet<Edge> _originalEdges; // input edges which this IgEdge is part of 

        /// <summary>
        /// Throws when the edge yields no bounding box, so a constructed attribute always has
        /// Extents set.
        /// </summary>
        public IGEdgeAttribute(IwEdge edge)
        {
            var optionalBoundingBox = edge.CalculateBoundingBox(false, false);
            if (!optionalBoundingBox.HasValue)
            {
                throw new Exception("Cannot get bounding box.");
            }

            Init(optionalBoundingBox.Value);
        }
        
        /// <summary>
        /// Refreshes only the box, for example after the edge geometry changes. Surfaces and
        /// original edges are left untouched, and it throws under the same condition as the
        /// constructor.
        /// </summary>
        public void RecalculateExtents(IwEdge edge)
        {
            var optionalBoundingBox = edge.CalculateBoundingBox(false, false);
            if (!optionalBoundingBox.HasValue)
            {
                throw new Exception("Cannot get bounding box.");
            }

            Extents = optionalBoundingBox.Value;
        }
        
        public IGEdgeAttribute(IwPolyEdge edge)
        {
            Init(edge.CalculateBoundingBox(false));
        }

        /// <summary>
        /// Used only by CloneImpl, which assigns every field itself; any other path must go through
        /// Init or the collections stay null.
        /// </summary>
        private IGEdgeAttribute()
        {
        }

        void Init(IwExtent3d edgeExtents)
        {
            Extents = edgeExtents;
            _surfaceData = new Dictionary<IwSurface, bool>();
            _originalEdges = new HashSet<Edge>();
        }

        public static IGEdgeAttribute Get(IwEdge obj)
        {
            return obj.GetFirstAttributeOfType<IGEdgeAttribute>(null);
        }
        
        /// <summary>
        /// The dictionary and set are copied, so surfaces and original edges can later be added to
        /// or removed from the clone independently, but the IwSurface and Edge objects inside are
        /// the same instances.
        /// </summary>
        protected override IwObject CloneImpl(CloneUtils.CloneOpts? opts = null) => new IGEdgeAttribute
        {
           _surfaceData = new Dictionary<IwSurface, bool>(_surfaceData),  
           _originalEdges = new HashSet<Edge>(_originalEdges), 
           Extents = Extents
        };

        public void AddSurface(IwSurface surface, bool isSeam)
        {
            // Indexer assignment overwrites the flag for a surface already present instead of
            // throwing, so the last call wins.
            _surfaceData[surface] = isSeam;
        }

        public IEnumerable<IwSurface> EnumerateSurfaces()
        {
            return _surfaceData.Keys;
        }
        
        public IEnumerable<(IwSurface, bool)> EnumerateSurfacesAndSeamFlag()
        {
            return _surfaceData.Select(pair => (pair.Key, pair.Value));
        }
        
        public int SurfacesCount()
        {
            return _surfaceData.Count;
        }

        public bool IsOnSurface(IwSurface surface)
        {
            return _surfaceData.ContainsKey(surface);
        }
        
        /// <summary>
        /// True when at least one surface key is shared; false whenever either attribute has no
        /// surfaces.
        /// </summary>
        public bool HasCommonSurfaces(IGEdgeAttribute other)
        {
            return other._surfaceData.Keys.Any(s => _surfaceData.ContainsKey(s));
        }

        /// <summary>
        /// An edge counts as topological only if it lies on exactly one surface, is not a seam of
        /// that surface (by stored flag or by sampling the curve), and no original edge is
        /// non-manifold. For example, an edge on two surfaces returns false at once.
        /// </summary>
        public bool IsTopologicalEdge(IwCurve curveOfEdge)
        {
            if (_surfaceData.Count != 1)
            {
                return false;
            }

            var onlySurface = _surfaceData.Keys.First();
            if (IsSeamFor(onlySurface, true, curveOfEdge))
            {
                return false;
            }   
            
            // With no original edges, Any is false and this check passes.
            if (OriginalEdges().Any(e => !e.IsManifold()))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// A stored true flag returns immediately. Otherwise, including for an unregistered
        /// surface, the curve is sampled with 5 only when sampling is requested and a curve is
        /// given.
        /// </summary>
        public bool IsSeamFor(IwSurface surface, bool doSamplesChecking = false, IwCurve curveOfEdge = null)
        {
            if (_surfaceData.TryGetValue(surface, out bool isSeam) && isSeam)
            {
                return true;
            }

            return doSamplesChecking && curveOfEdge != null && IGUtils.IsSeam(curveOfEdge, surface, 5);
        }

        public void AddOriginalEdge(Edge edge)
        {
            _originalEdges.Add(edge);
        }

        /// <summary>
        /// Returns the live set, so changes made by the caller alter this attribute.
        /// </summary>
        public HashSet<Edge> OriginalEdges()
        {
            return _originalEdges;
        }

        // operation which is called on edge when its surface gets trimmed/modified
        public void ReplaceSurface(IwSurface oldSurface, IwSurface newSurface, IwCurve curveOfEdge)
        {
            // Replacing a surface with itself keeps the existing flag without resampling.
            if (oldSurface == newSurface)
            {
                return;
            }

            if (!_surfaceData.TryGetValue(oldSurface, out bool isSeam))
            {
                throw new ArgumentException("Edge is not on surface, therefore this surface cannot be replaced");
            }

            // The old flag is dropped and the seam flag is recomputed for the new surface. If
            // newSurface was already registered, its flag is kept and the surface count falls by
            // one.
            _surfaceData.Remove(oldSurface);
            if (!_surfaceData.ContainsKey(newSurface))
            {
                _surfaceData.Add(newSurface, IGUtils.IsSeam(curveOfEdge, newSurface, 5));
            }
        }

        // operation which is called on edge when its surface gets trimmed/modified
        public void RemoveSurface(IwSurface surface)
        {
            // Removing an absent surface does nothing.
            _surfaceData.Remove(surface);
        }

        // An operation for merging IgEdge attributes (called when IgEdges are merged due to creation of a replacement edge)
        private void Merge(IGEdgeAttribute other)
        {
            // A surface is a seam if either side says so: this false and other true gives true.
            foreach ((IwSurface surf, bool seamFlag) in other._surfaceData)
            {
                if (_surfaceData.TryGetValue(surf, out bool seamValue))
                {
                    _surfaceData[surf] = seamValue | seamFlag;
                }
                else
                {
                    _surfaceData[surf] = seamFlag;
                }
            }

            _originalEdges.UnionWith(other._originalEdges);
            Extents = Extents.Union(other.Extents);
        }

        /// <summary>
        /// Called with this attribute on a merged part; when the result is an edge, this part's
        /// data is folded into the attribute attached to that result edge.
        /// </summary>
        internal override void Merge(IwAObject part, IwAObject mergeResult)
        {
            base.Merge(part, mergeResult);
            if (mergeResult is IwEdge resultEdge)
            {
                IGEdgeAttribute.Get(resultEdge).Merge(this);    
            }
        }
    }
}
