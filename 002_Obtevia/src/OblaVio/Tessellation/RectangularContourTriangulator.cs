/*
 * Triangulates a 2D contour that must trace a rectangle whose sides are axis-aligned, collecting
 * it edge by edge. Callers call StartNewEdge before each edge's vertices, pass the vertices
 * through AddVertex, and finish with Complete. Each edge is classified only when the first vertex
 * of the next edge arrives, so edge types and seam flags lag one edge behind. Classification
 * checks that the sides turn in the order positive horizontal, positive vertical, negative
 * horizontal, negative vertical, and records each change of direction as a corner. Once exactly
 * four corners exist, the size estimates work, and the strip helpers zip pairs of vertex rows into
 * triangles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using OblaVio.MathUtilities;

namespace OblaVio.Tessellation
{
    internal class RectangularContourTriangulator<V>
    {
        /// <summary>
        /// Receives one triangle as three caller vertices; each flag says whether the side between
        /// the named pair lies on a boundary row or on the strip's opening edge.
        /// </summary>
        public delegate void TriangleAddDelegate(V a, V b, V c, bool abIsBoundaryEdge, bool bcIsBoundaryEdge,
            bool caIsBoundaryEdge);

        /// <summary>
        /// Contour vertices in insertion order, each 2D point paired with the caller's vertex; an
        /// edge's end point is the next edge's first vertex, so it is stored once.
        /// </summary>
        private readonly List<(IwVector2d, V)> _contourVertices = new List<(IwVector2d, V)>();

        /// <summary>
        /// Indices into _contourVertices where the edge direction changes; Complete may append 0
        /// last, so the list follows the contour but is not always ascending.
        /// </summary>
        private readonly List<int> _cornerVertexIndices = new List<int>();

        /// <summary>
        /// Type of the last classified edge; null until the first edge is classified and again
        /// after Complete.
        /// </summary>
        private EdgeType? _previousEdgeType;

        /// <summary>
        /// Index of the first vertex of the edge still being collected; ClassifyCurrentEdge
        /// measures from here.
        /// </summary>
        private int _currentEdgeStartVertexIndex;

        /// <summary>
        /// Once false, later vertices are ignored and IsCompleteAndValid stays false.
        /// </summary>
        private bool _isValid = true;

        /// <summary>
        /// One flag per side direction, indexed by GetIndex rather than by enum value.
        /// </summary>
        private BitArray _isSeam = new BitArray(4);

        /// <summary>
        /// Per-axis tolerance; the y component is the x tolerance scaled by the aspect ratio.
        /// </summary>
        private IwVector2d _tolerance;

        private double _aspectRatio;

        /// <summary>
        /// Direction of an edge along an axis; NonIsolinear marks an edge along neither axis, or
        /// one of no length within tolerance.
        /// </summary>
        private enum EdgeType
        {
            NonIsolinear = 0,
            HorizontalPositive = 1,
            HorizontalNegative = 2,
            VerticalPositive = 3,
            VerticalNegative = 4
        }

        /// <summary>
        /// Type of the first classified edge, which Complete needs to decide whether vertex 0 is a
        /// corner.
        /// </summary>
        private EdgeType? _firstEdgeType;

        /// <summary>
        /// Gives the side that must come just before the given one in the turning order, e.g.
        /// VerticalPositive follows HorizontalPositive, so Predecessor(VerticalPositive) is
        /// HorizontalPositive; NonIsolinear throws.
        /// </summary>
        private static EdgeType Predecessor(EdgeType type)
        {
            switch (type)
            {
                case EdgeType.HorizontalPositive:
                    return EdgeType.VerticalNegative;
                case EdgeType.VerticalNegative:
                    return EdgeType.HorizontalNegative;
                case EdgeType.HorizontalNegative:
                    return EdgeType.VerticalPositive;
                case EdgeType.VerticalPositive:
                    return EdgeType.HorizontalPositive;
                default:
                    throw new ArgumentException("Bad input");
            }
        }

        /// <summary>
        /// Accepts an edge that lies on an axis and either continues the previous direction or
        /// makes the single allowed turn; the first edge may take any axis direction. The
        /// NonIsolinear test comes first, so Predecessor never sees it.
        /// </summary>
        private bool IsExpected(EdgeType edgeType)
        {
            return edgeType != EdgeType.NonIsolinear && (!_previousEdgeType.HasValue || _previousEdgeType == edgeType ||
                                                         _previousEdgeType == Predecessor(edgeType));
        }

        /// <summary>
        /// Maps each axis direction to a bit position from 0 to 3; NonIsolinear throws.
        /// </summary>
        private int GetIndex(EdgeType edgeType)
        {
            switch (edgeType)
            {
                case EdgeType.HorizontalPositive:
                    return 0;
                case EdgeType.HorizontalNegative:
                    return 1;
                case EdgeType.VerticalPositive:
                    return 2;
                case EdgeType.VerticalNegative:
                    return 3;
                default:
                    throw new ArgumentException("Invalid argument");
            }
        }

        private bool IsSeam(EdgeType edgeType)
        {
            return _isSeam.Get(GetIndex(edgeType));
        }

        private void SetSeam(EdgeType edgeType)
        {
            _isSeam.Set(GetIndex(edgeType), true);
        }

        private bool _startNewEdge;
        private bool _isEdgeSeam;
        private bool _isNextEdgeSeam;
        private bool _isComplete;

        /// <summary>
        /// False while vertices are still being added, and false after any rule check has failed.
        /// </summary>
        public bool IsCompleteAndValid => _isValid && _isComplete;

        public RectangularContourTriangulator(double tolerance, double aspectRatio)
        {
            _tolerance = new IwVector2d(tolerance, tolerance * aspectRatio);
            _aspectRatio = aspectRatio;
            _isValid = true;
        }

        public void StartNewEdge(bool isSeam)
        {
            // An edge is pending only when vertices were added since the current edge began; on
            // the very first call nothing has been added, so the first vertex just starts the
            // contour.
            _startNewEdge = _currentEdgeStartVertexIndex < _contourVertices.Count;
            // The flag passed here belongs to the edge now starting, but the edge classified next
            // is the previous one, so that edge's flag comes from the prior call.
            _isEdgeSeam = _isNextEdgeSeam;
            _isNextEdgeSeam = isSeam;
        }

        public void AddVertex(IwVector2d point, V vertex)
        {
            try
            {
                if (!_isValid)
                {
                    return;
                }

                // The first vertex after StartNewEdge ends the previous edge and starts the new
                // one, so the previous edge is classified from its start to this point.
                if (_startNewEdge)
                {
                    EdgeType edgeType = ClassifyCurrentEdge(point, vertex);
                    if (!IsExpected(edgeType))
                    {
                        _isValid = false;
                        return;
                    }

                    if (_isEdgeSeam)
                    {
                        SetSeam(edgeType);
                    }

                    // The first edge records its type but adds no corner, because its start,
                    // vertex 0, can only be judged against the last edge in Complete.
                    if (!_firstEdgeType.HasValue)
                    {
                        _firstEdgeType = edgeType;
                    }
                    else if (_previousEdgeType.Value != edgeType)
                    {
                        // A change of direction makes the start of the edge just classified a
                        // corner.
                        _cornerVertexIndices.Add(_currentEdgeStartVertexIndex);
                    }

                    _previousEdgeType = edgeType;
                    // This vertex starts the next edge.
                    _currentEdgeStartVertexIndex = _contourVertices.Count;
                    _contourVertices.Add((point, vertex));
                }
                else
                {
                    _contourVertices.Add((point, vertex));
                }
            }
            finally
            {
                // Reset even after an early return or an exception, so only one vertex per
                // StartNewEdge triggers classification.
                _startNewEdge = false;
            }
        }

        public void Complete()
        {
            _isComplete = true;
            if (!_isValid)
            {
                return;
            }

            // The last edge closes the contour back to vertex 0, so it is classified against that
            // point; this needs stored vertices and at least one earlier classified edge.
            EdgeType edgeType = ClassifyCurrentEdge(_contourVertices[0].Item1, _contourVertices[0].Item2);
            if (!IsExpected(edgeType))
            {
                _isValid = false;
                return;
            }

            // The last edge's seam flag is still held in _isNextEdgeSeam because no later
            // StartNewEdge shifted it.
            if (_isNextEdgeSeam)
            {
                SetSeam(edgeType);
            }

            if (_previousEdgeType.Value != edgeType)
            {
                _cornerVertexIndices.Add(_currentEdgeStartVertexIndex);
            }

            // Clears the edge state so no edge is pending after completion.
            _previousEdgeType = default(EdgeType?);
            _currentEdgeStartVertexIndex = _contourVertices.Count;
            // Three corners plus a last edge that turns into the first edge make vertex 0 the
            // fourth corner; four corners with the last edge continuing the first edge's direction
            // leave vertex 0 mid-side. Any other combination is invalid.
            if (_cornerVertexIndices.Count == 3
                && Predecessor(_firstEdgeType.Value) == edgeType)
            {
                _cornerVertexIndices.Add(0);
            }
            else if (_cornerVertexIndices.Count == 4
                     && _firstEdgeType.Value == edgeType)
            {
            }
            else
            {
                _isValid = false;
            }
        }

        /// <summary>
        /// Yields the vertices from index from to index to inclusive around the circular list,
        /// wrapping past the end; a negative step walks the same range backwards. E.g. with 10
        /// vertices, from 8 and to 2 yields 8, 9, 0, 1, 2, or 2, 1, 0, 9, 8.
        /// </summary>
        private static IEnumerator<(IwVector2d, V)> GetBoundaryEnumerator(List<(IwVector2d, V)> vertices, int from,
            int to, int step)
        {
            int numberOfVertices = vertices.Count;
            to = to >= from ? to : (to + vertices.Count);
            for (int i = step > 0 ? from : to; from <= i && i <= to; i += step)
            {
                yield return (vertices[i % numberOfVertices]);
            }
        }

        /// <summary>
        /// Wraps one vertex as a row, so TriangulateStrip can fan a whole row out to it.
        /// </summary>
        private static IEnumerator<(IwVector2d, V)> GetSingleElementEnumerator((IwVector2d, V) vertex)
        {
            yield return (vertex);
        }

        /// <summary>
        /// Yields every entry whose second index is sliceIndex, with the first index ascending, or
        /// descending when step is not positive.
        /// </summary>
        private static IEnumerator<(IwVector2d, V)> GetGridHorizontalEnumerator((IwVector2d, V)[,] vertices,
            int sliceIndex, int step)
        {
            int length = vertices.GetLength(0);
            for (int i = 0; i < length; i++)
            {
                yield return (vertices[step > 0 ? i : length - 1 - i, sliceIndex]);
            }
        }

        /// <summary>
        /// Yields every entry whose first index is sliceIndex, with the second index ascending, or
        /// descending when step is not positive.
        /// </summary>
        private static IEnumerator<(IwVector2d, V)> GetGridVerticalEnumerator((IwVector2d, V)[,] vertices,
            int sliceIndex, int step)
        {
            int length = vertices.GetLength(1);
            for (int i = 0; i < length; i++)
            {
                yield return (vertices[sliceIndex, step > 0 ? i : length - 1 - i]);
            }
        }

        /// <summary>
        /// Zips two rows into triangles: each step emits previous1, previous2 and whichever next
        /// vertex sorts first by comparison, then advances that row, so rows of n1 and n2 vertices
        /// yield n1 + n2 − 2 triangles. Ties, and a first row that has run out, advance row2.
        /// </summary>
        private static void TriangulateStrip(IEnumerator<(IwVector2d, V)> row1, bool isBoundary1,
            IEnumerator<(IwVector2d, V)> row2, bool isBoundary2, Comparison<IwVector2d> comparison,
            TriangleAddDelegate trianglesOutput, bool isFirstEdgeBoundary)
        {
            if (!row1.MoveNext() || !row2.MoveNext())
            {
                throw new ArgumentException("Empty enumerator not expected.");
            }

            (IwVector2d, V) previous1 = row1.Current;
            (IwVector2d, V) previous2 = row2.Current;
            (IwVector2d, V)? current1 = row1.MoveNext() ? row1.Current : default((IwVector2d, V)?);
            (IwVector2d, V)? current2 = row2.MoveNext() ? row2.Current : default((IwVector2d, V)?);
            while (current1.HasValue || current2.HasValue)
            {
                // Parsed as (both present and row1 strictly first) or row2 exhausted.
                if (current1.HasValue && current2.HasValue &&
                    comparison(current1.Value.Item1, current2.Value.Item1) < 0 ||
                    !current2.HasValue)
                {
                    // The side from the new row1 vertex back to previous1 runs along row1, so it
                    // carries row1's boundary flag; the diagonal from previous2 is interior.
                    trianglesOutput(previous1.Item2, previous2.Item2, current1.Value.Item2, isFirstEdgeBoundary, false,
                        isBoundary1);
                    previous1 = current1.Value;
                    current1 = row1.MoveNext() ? row1.Current : default((IwVector2d, V)?);
                }
                else
                {
                    // Here the side from previous2 to current2 runs along row2, and the diagonal
                    // back to previous1 is interior.
                    trianglesOutput(previous1.Item2, previous2.Item2, current2.Value.Item2, isFirstEdgeBoundary,
                        isBoundary2, false);
                    previous2 = current2.Value;
                    current2 = row2.MoveNext() ? row2.Current : default((IwVector2d, V)?);
                }

                // Only the first triangle's side between the two row starts can be the opening
                // boundary.
                isFirstEdgeBoundary = false;
            }
        }

        /// <summary>
        /// Estimates the grid size from the four corners: each pair of opposite sides gives a
        /// summed vertex count, about twice one side, so the product of (sum + 1) is divided by 4.
        /// E.g. corners 0, 3, 5, 8 of 10 vertices give numX1 = 3 + 3 = 6 and numX2 = 2 + 2 = 4, and
        /// 7 × 5 / 4 = 8 by integer division.
        /// </summary>
        public int EstimateNumberOfVertices()
        {
            if (_cornerVertexIndices.Count != 4)
            {
                throw new ArgumentException("Number of corners is not 4.");
            }

            int numX1 = _cornerVertexIndices[3] - _cornerVertexIndices[2];
            // The spans from the third to the fourth corner and from the fourth back to the first
            // can cross index 0, so a negative span wraps by the contour length.
            if (numX1 < 0)
            {
                numX1 += _contourVertices.Count;
            }

            numX1 += _cornerVertexIndices[1] - _cornerVertexIndices[0];
            int numX2 = _cornerVertexIndices[0] - _cornerVertexIndices[3];
            if (numX2 < 0)
            {
                numX2 += _contourVertices.Count;
            }

            numX2 += _cornerVertexIndices[2] - _cornerVertexIndices[1];
            return (numX1 + 1) * (numX2 + 1) / 4;
        }

        public int EstimateNumberOfTriangles()
        {
            // Two triangles per estimated vertex, as in a grid of quads.
            return 2 * EstimateNumberOfVertices();
        }

        /// <summary>
        /// The edge from the current start vertex to the given point must move along exactly one
        /// axis beyond tolerance, and every vertex after the start must lie within tolerance of the
        /// edge midpoint on the other axis. E.g. start (0, 0), end (0, 2), interior (0.001, 1) and
        /// tolerance 0.01 give VerticalPositive.
        /// </summary>
        private EdgeType ClassifyCurrentEdge(IwVector2d endVertexPoint, V endVertex)
        {
            IwVector2d point = endVertexPoint - _contourVertices[_currentEdgeStartVertexIndex].Item1;
            bool xIsZero = DoubleCompare.Zero(point.x, _tolerance.x);
            bool yIsZero = DoubleCompare.Zero(point.y, _tolerance.y);
            // Both near zero means a degenerate edge; neither near zero means a slanted one.
            if (xIsZero == yIsZero)
            {
                return EdgeType.NonIsolinear;
            }

            IwVector2d mid = 0.5 * (endVertexPoint + _contourVertices[_currentEdgeStartVertexIndex].Item1);
            if (xIsZero &&
                // Check if all other vertices are roughly vertically aligned with the middle of the edge
                AllMatch(_currentEdgeStartVertexIndex + 1, v => { return DoubleCompare.Equal(v.x, mid.x, _tolerance.x); }))
            {
                return DoubleCompare.Positive(point.y, _tolerance.y)
                    ? EdgeType.VerticalPositive
                    : EdgeType.VerticalNegative;
            }

            if (yIsZero &&
                AllMatch(_currentEdgeStartVertexIndex + 1, v => { return DoubleCompare.Equal(v.y, mid.y, _tolerance.y); }))
            {
                return DoubleCompare.Positive(point.x, _tolerance.x)
                    ? EdgeType.HorizontalPositive
                    : EdgeType.HorizontalNegative;
            }

            return EdgeType.NonIsolinear;

            // Checks the vertices from startIndex through the last stored one, i.e. the interior
            // of the current edge; true when there are none.
            bool AllMatch(int startIndex, Predicate<IwVector2d> predicate)
            {
                for (int index = startIndex; index < _contourVertices.Count; index++)
                {
                    if (!predicate(_contourVertices[index].Item1))
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Debug drawing: the closed contour and its points in black, then the corner vertices in
        /// red.
        /// </summary>
        public void Draw()
        {
            Gfx.Black();
            for (int index = 0; index < _contourVertices.Count; index++)
            {
                IwVector2d a = _contourVertices[index].Item1;
                IwVector2d b = _contourVertices[(index + 1) % _contourVertices.Count].Item1;
                Gfx.DrawLine((IwVector3d)a, (IwVector3d)b);
                a.Draw();
                b.Draw();
            }

            Gfx.Red();
            foreach (int index in _cornerVertexIndices)
            {
                _contourVertices[index].Item1.Draw();
            }
        }
    }
}
