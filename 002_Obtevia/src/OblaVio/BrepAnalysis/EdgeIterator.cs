using System.Collections.Generic;
using System.Linq;
using OblaVio.BrepVariants;
using Teltazo.SolidsSharp.Core;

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
        private readonly List<Face> _faces = new();
        private int _currentLoop;
        // Where the current loop is entered: EnumerateLoopCoEdges starts at this coedge.
        private int _currentCoEdge;

        public int NbLoops => _loops.Count;

        /// <summary>
        /// The faces the iterator was started on (a copy: the list handed to Start is not kept).
        /// </summary>
        public IList<Face> Faces => _faces;

        /// <summary>
        /// True when the current loop is the embracing one, see <see cref="EmbracingLoopIndex"/>.
        /// </summary>
        public bool IsEmbracingLoop => _loops.Count > 0 && _currentLoop == EmbracingLoopIndex();

        /// <summary>
        /// Collects the boundary loops of the faces. False when there are no faces or a boundary
        /// does not close into a loop. With an edge, the iterator is placed on the loop coedge of
        /// that edge; without one (or when the edge is not on a loop) at the start of the first loop.
        /// </summary>
        public bool Start(in IList<Face> faces, Edge? edge = null)
        {
            _loops.Clear();
            _faces.Clear();
            _currentLoop = 0;
            _currentCoEdge = 0;
            if (faces == null || faces.Count == 0)
                return false;
            _faces.AddRange(faces);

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

            if (edge.HasValue)
            {
                for (int l = 0; l < _loops.Count; l++)
                {
                    int index = _loops[l].FindIndex(c => c.Edge.Equals(edge.Value));
                    if (index >= 0)
                    {
                        _currentLoop = l;
                        _currentCoEdge = index;
                        break;
                    }
                }
            }

            return _loops.Count > 0;
        }

        /// <summary>
        /// Makes the loop with the given index the current one, entered at its first coedge.
        /// </summary>
        public bool SwitchToLoop(int index)
        {
            if (index < 0 || index >= _loops.Count)
                return false;
            _currentLoop = index;
            _currentCoEdge = 0;
            return true;
        }

        /// <summary>
        /// Moves the iterator onto the loop coedge that starts at the vertex (switching loops when
        /// the vertex lies on another loop). False when no loop passes through the vertex.
        /// </summary>
        public bool GoToVertex(in Vertex vertex)
        {
            for (int l = 0; l < _loops.Count; l++)
            {
                // The current loop is searched first.
                int loopIndex = (l + _currentLoop) % _loops.Count;
                var loop = _loops[loopIndex];
                for (int i = 0; i < loop.Count; i++)
                {
                    var start = loop[i].StartVertex();
                    if (start.HasValue && start.Value.Equals(vertex))
                    {
                        _currentLoop = loopIndex;
                        _currentCoEdge = i;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The face of the coedge the iterator stands on, or null before a successful start.
        /// </summary>
        public Face? Face()
        {
            if (_currentLoop >= _loops.Count)
                return null;
            return _loops[_currentLoop][_currentCoEdge].Face;
        }

        /// <summary>
        /// The index of the loop that embraces the others: for a single face its outer loop, for a
        /// set of faces the loop whose vertices span the largest box. -1 when there are no loops.
        /// </summary>
        public int EmbracingLoopIndex()
        {
            if (_faces.Count == 1)
            {
                int outer = _loops.FindIndex(l => l.Count > 0 && l[0].Loop.IsOuterLoop());
                if (outer >= 0)
                    return outer;
            }

            int best = -1;
            double bestDiagonal = double.MinValue;
            for (int l = 0; l < _loops.Count; l++)
            {
                var min = new IwVector3d(double.MaxValue, double.MaxValue, double.MaxValue);
                var max = new IwVector3d(double.MinValue, double.MinValue, double.MinValue);
                foreach (var coEdge in _loops[l])
                {
                    // Points along the coedge, so that a loop of one closed edge has an extent too.
                    for (int s = 0; s < 4; s++)
                    {
                        var p = coEdge.EvaluatePoint(s / 4.0);
                        min = new IwVector3d(System.Math.Min(min.x, p.x), System.Math.Min(min.y, p.y), System.Math.Min(min.z, p.z));
                        max = new IwVector3d(System.Math.Max(max.x, p.x), System.Math.Max(max.y, p.y), System.Math.Max(max.z, p.z));
                    }
                }
                double diagonal = (max - min).Length();
                if (diagonal > bestDiagonal)
                {
                    bestDiagonal = diagonal;
                    best = l;
                }
            }
            return best;
        }

        /// <summary>
        /// The coedges of the current loop, head to tail, from the coedge the iterator stands on.
        /// </summary>
        public IEnumerable<CoEdge> EnumerateLoopCoEdges()
        {
            if (_currentLoop >= _loops.Count)
                yield break;
            var loop = _loops[_currentLoop];
            for (int i = 0; i < loop.Count; i++)
                yield return loop[(_currentCoEdge + i) % loop.Count];
        }

        /// <summary>
        /// The coedges of the current loop from the one starting at <paramref name="from"/> to the
        /// one ending at <paramref name="to"/>, head to tail (the whole loop when both are the same
        /// vertex). Nothing when <paramref name="from"/> is not on the loop.
        /// </summary>
        public IEnumerable<CoEdge> EnumerateLoopCoEdges(Vertex from, Vertex to)
        {
            if (_currentLoop >= _loops.Count)
                yield break;
            var loop = _loops[_currentLoop];
            int first = loop.FindIndex(c => c.StartVertex() is Vertex start && start.Equals(from));
            if (first < 0)
                yield break;
            for (int i = 0; i < loop.Count; i++)
            {
                var coEdge = loop[(first + i) % loop.Count];
                yield return coEdge;
                if (coEdge.EndVertex() is Vertex end && end.Equals(to))
                    yield break;
            }
        }

        /// <summary>
        /// Each coedge of the current loop with the one that follows it, from the coedge the
        /// iterator stands on; the last pair closes the loop.
        /// </summary>
        public IEnumerable<(CoEdge coEdge, CoEdge next)> EnumeratePairsLoopCoEdges()
        {
            if (_currentLoop >= _loops.Count)
                yield break;
            var loop = _loops[_currentLoop];
            for (int i = 0; i < loop.Count; i++)
                yield return (loop[(_currentCoEdge + i) % loop.Count], loop[(_currentCoEdge + i + 1) % loop.Count]);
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
