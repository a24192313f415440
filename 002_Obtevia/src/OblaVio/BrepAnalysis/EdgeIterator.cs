using System.Collections.Generic;
using System.Linq;
using OblaVio.BrepVariants;

namespace OblaVio.BrepAnalysis
{
    /// <summary>
    /// Iterates the boundary loops of a set of faces: the coedges of the faces whose edge is not
    /// shared with another face of the set, chained head to tail. For a single face these are its
    /// own loops. Start it on the faces, then switch to each loop in turn.
    /// </summary>
    public class EdgeIterator
    {
        private readonly List<List<CoEdge>> _loops = new();
        private int _currentLoop;

        public int NbLoops => _loops.Count;

        /// <summary>
        /// Collects the boundary loops of the faces. False when there are no faces or a boundary
        /// does not close into a loop.
        /// </summary>
        public bool Start(in IList<Face> faces)
        {
            _loops.Clear();
            _currentLoop = 0;
            if (faces == null || faces.Count == 0)
                return false;

            var faceSet = new HashSet<Face>(faces);
            // The coedges of every loop in loop order, and where each coedge stands in its loop.
            var loopOf = new Dictionary<CoEdge, (List<CoEdge> loop, int index)>();
            var ordered = new List<CoEdge>();
            foreach (var face in faces)
            {
                foreach (var loop in face.EnumerateLoops())
                {
                    var coEdges = loop.EnumerateCoEdges().ToList();
                    for (int i = 0; i < coEdges.Count; i++)
                    {
                        loopOf[coEdges[i]] = (coEdges, i);
                        ordered.Add(coEdges[i]);
                    }
                }
            }

            var used = new HashSet<CoEdge>();
            foreach (var first in ordered)
            {
                if (used.Contains(first) || IsInternal(first, faceSet) != null)
                    continue;

                var loop = new List<CoEdge>();
                var current = first;
                while (true)
                {
                    if (!used.Add(current))
                        return false;
                    loop.Add(current);
                    var next = NextBoundaryCoEdge(current, loopOf, faceSet, ordered.Count);
                    if (next == null)
                        return false;
                    if (next.Value.Equals(first))
                        break;
                    current = next.Value;
                }
                _loops.Add(loop);
            }

            return _loops.Count > 0;
        }

        /// <summary>
        /// Makes the loop with the given index the current one.
        /// </summary>
        public bool SwitchToLoop(int index)
        {
            if (index < 0 || index >= _loops.Count)
                return false;
            _currentLoop = index;
            return true;
        }

        /// <summary>
        /// The coedges of the current loop, head to tail.
        /// </summary>
        public IEnumerable<CoEdge> EnumerateLoopCoEdges()
        {
            if (_currentLoop >= _loops.Count)
                return Enumerable.Empty<CoEdge>();
            return _loops[_currentLoop];
        }

        /// <summary>
        /// The coedge of the same edge on another face of the set, or null when the coedge lies on
        /// the boundary of the set.
        /// </summary>
        private static CoEdge? IsInternal(CoEdge coEdge, HashSet<Face> faceSet)
        {
            var radial = coEdge.Radial();
            // The radials of an edge form a cycle; a non-manifold edge has more than one other.
            for (int guard = 0; radial != null && guard < 64 && !radial.Value.Equals(coEdge); guard++)
            {
                var other = radial.Value;
                if (!other.Face.Equals(coEdge.Face) && faceSet.Contains(other.Face))
                    return other;
                radial = other.Radial();
            }
            return null;
        }

        /// <summary>
        /// The boundary coedge that follows the given one: the next coedge of its loop, or, where
        /// that one is shared with another face of the set, the coedge after it on that face,
        /// and so on around the vertex.
        /// </summary>
        private static CoEdge? NextBoundaryCoEdge(CoEdge coEdge, Dictionary<CoEdge, (List<CoEdge> loop, int index)> loopOf,
            HashSet<Face> faceSet, int maxSteps)
        {
            var current = coEdge;
            for (int step = 0; step < maxSteps; step++)
            {
                if (!loopOf.TryGetValue(current, out var position))
                    return null;
                var next = position.loop[(position.index + 1) % position.loop.Count];
                var mate = IsInternal(next, faceSet);
                if (mate == null)
                    return next;
                current = mate.Value;
            }
            return null;
        }
    }
}
