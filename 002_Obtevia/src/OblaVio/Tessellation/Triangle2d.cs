/*
 * Holds one triangle over any vertex type, with a visibility flag for each edge (ab, bc, ca). It
 * hands these out in two ways: per vertex, written into a caller's span in either winding, or per
 * edge, as a lazy sequence.
 */
using System;
using System.Collections.Generic;

namespace OblaVio.Tessellation
{
    public readonly struct Triangle2d<T>
    {
        private readonly T _a;
        private readonly T _b;
        private readonly T _c;
        private readonly bool _abVisibility;
        private readonly bool _bcVisibility;
        private readonly bool _caVisibility;

        public Triangle2d(
            T a,
            T b,
            T c,
            bool abVisibility = true,
            bool bcVisibility = true,
            bool caVisibility = true)
        {
            _a = a;
            _b = b;
            _c = c;
            _abVisibility = abVisibility;
            _bcVisibility = bcVisibility;
            _caVisibility = caVisibility;
        }

        /// <summary>
        /// Pairs each vertex with the flag of the edge that leaves it in the chosen order. Forward
        /// a→b→c gives a:ab, b:bc, c:ca. Reverse c→b→a gives c:bc, b:ab, a:ca. The span needs at
        /// least three entries.
        /// </summary>
        public void GetVerticesVisibility(
            Span<(T vertex, bool isVisible)> vertices,
            bool isReverse)
        {
            if (!isReverse)
            {
                vertices[0] = (_a, _abVisibility);
                vertices[1] = (_b, _bcVisibility);
                vertices[2] = (_c, _caVisibility);
            }
            else
            {
                vertices[0] = (_c, _bcVisibility);
                vertices[1] = (_b, _abVisibility);
                vertices[2] = (_a, _caVisibility);
            }
        }

        public IEnumerable<(T vertex1, T vertex2, bool isVisible)> EnumerateEdgesVisibility()
        {
            yield return (_a, _b, _abVisibility);
            yield return (_b, _c, _bcVisibility);
            yield return (_c, _a, _caVisibility);
        }
    }
}
