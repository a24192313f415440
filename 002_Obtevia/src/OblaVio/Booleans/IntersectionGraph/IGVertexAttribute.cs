/*
 * Holds intersection-graph data for one vertex: whether it is singular on each surface, the
 * original vertices it stands for, and whether it may be merged. Get looks the attribute up on a
 * vertex, and CloneImpl copies it. When vertices are merged, the engine calls the internal Merge
 * on each part's attribute, which folds that data into the attribute of the resulting vertex.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Surface;
using OblaVio.BrepVariants;
using System.Collections.Generic;
using System.Linq;

namespace OblaVio.Booleans.IntersectionGraph {
    /// <summary>
    /// Each vertex or edge has know to which surface it geometrically belongs to.
    /// </summary>
    public class IGVertexAttribute : IwAttribute {
        /// <summary>
        /// Maps each surface to its singular flag; a surface with no entry is unknown, so
        /// IsSingular(surface) returns null for it.
        /// </summary>
        private Dictionary<IwSurface, bool> _singularityData = new();

        private HashSet<Vertex> _originalVertices = new();

        public bool CanBeMerged { get; set; } = true;

        public static IGVertexAttribute Get(IwVertex vertex) {
            return vertex.GetFirstAttributeOfType<IGVertexAttribute>();
        }

        protected override IwObject CloneImpl(CloneUtils.CloneOpts? opts = null) {
            // Copies both collections so that changes to the clone do not reach the source
            // attribute.
            var attrib = new IGVertexAttribute {
                _singularityData = new Dictionary<IwSurface, bool>(_singularityData),
                _originalVertices = new HashSet<Vertex>(_originalVertices),
                CanBeMerged = CanBeMerged
            };

            return attrib;
        }

        public void AddSurface(IwSurface surface, bool isSingular) {
            // Sets or overwrites the flag, so calling it twice for one surface keeps only the last
            // value.
            _singularityData[surface] = isSingular;
        }

        public void RemoveSurface(IwSurface surface) {
            _singularityData.Remove(surface);
        }

        public bool? IsSingular(IwSurface surface) {
            if (_singularityData.TryGetValue(surface, out var isSingular))
                return isSingular;
            return null;
        }

        /// <summary>
        /// Checks if the vertex is a singularity. It is a singularity if it is singular on any surface of the edges
        /// this vertex belongs to.
        /// </summary>
        /// <param name="vertex"></param>
        /// <returns></returns>
        public bool IsSingular(IwVertex vertex) {
            foreach (var vertexUse in vertex.VertexuseList) {
                // Uses this attribute's flags for the surfaces of each edge at the vertex; a
                // surface without a flag counts as not singular, and a vertex with no uses gives
                // false.
                if (IGEdgeAttribute.Get(vertexUse.Edgeuse.Edge).EnumerateSurfaces().Any(s => IsSingular(s).GetValueOrDefault()))
                    return true;
            }

            return false;
        }

        public bool IsSingular() {
            // Ignores which edges the vertex lies on: any surface flagged true is enough, and an
            // empty map gives false.
            return _singularityData.Values.Any(b => b);
        }

        public void AddOriginalVertex(Vertex vertex) {
            _originalVertices.Add(vertex);
        }

        public IEnumerable<Vertex> EnumerateOriginalVertices() {
            return _originalVertices;
        }

        private void Merge(IGVertexAttribute other) {
            // The merged vertex can be merged further only if both parts could.
            CanBeMerged &= other.CanBeMerged;
            foreach (var (surface, isSingular) in other._singularityData) {
                // A point is a singularity if at least one of its parts is one
                if (_singularityData.TryGetValue(surface, out var globalBool)) {
                    // Singularity only spreads: existing false with incoming true becomes true,
                    // while existing true stays true.
                    if (!globalBool && isSingular) _singularityData[surface] = isSingular;
                } else
                    _singularityData[surface] = isSingular;
            }

            foreach (var vertex in other._originalVertices) {
                _originalVertices.Add(vertex);
            }
        }

        internal override void Merge(IwAObject part, IwAObject mergedResult) {
            if (mergedResult is IwVertex resultVertex) {
                // Folds this part's data into the result vertex's attribute, so the result keeps
                // both parts' flags and original vertices.
                var attrib = Get(resultVertex);
                attrib.Merge(this);
            }
        }
    }
}
