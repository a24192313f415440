/*
 * Builds a rectangular grid from scaled x and y coordinates, merging coordinates that lie within
 * tolerance, marks which lattice nodes exist, and records axis-aligned cells by the node indices
 * of their corners. Either public constructor fills the pooled coordinate lists, the node table
 * and the cell list. CreateVertices must then run to attach a payload to each existing node before
 * EnumerateVertices or GetVertices return anything but default values. GetVertices maps nodes to
 * integer coordinates through a caller-supplied normalizer and emits the four sides of every cell
 * as constrained edges. Dispose hands the two pooled coordinate lists back.
 */
using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Obtevia.Utils.LongArithmetic;
using OblaVio;
using OblaVio.MathUtilities;

namespace Obtevia.CDT
{
    public class Grid<T> : IDisposable
    {
        // Separate values to allow for a better cache hit rate
        private readonly List<double> _x;
        /// <summary>
        /// Pool handle for _x; Dispose returns it, and _yCheckout likewise for _y.
        /// </summary>
        private readonly CollectionPool<double, List<double>>.Checkout _xCheckout;
        private readonly List<double> _y;
        private readonly CollectionPool<double, List<double>>.Checkout _yCheckout;
        /// <summary>
        /// Indexed [x index, y index]; Has marks a node as part of the grid, and Vertex stays
        /// default until CreateVertices fills it.
        /// </summary>
        private readonly (bool Has, T Vertex)[,] _nodes;
        /// <summary>
        /// Orders doubles but reports 0 for values within _tolerance, so the sorted sets and the
        /// GetNode search treat near-equal coordinates as one.
        /// </summary>
        private readonly Comparer<double> _doubleComparer;

        private readonly double _tolerance;

        //Since we always use a rectangular grid the cells are always defined by their left bottom & upper right corner
        private readonly List<Cell> _cells;

        /// <summary>
        /// Holds node indices rather than coordinates, with Min the bottom-left and Max the
        /// top-right corner.
        /// </summary>
        private struct Cell
        {
            public (int x, int y) Min;
            public (int x, int y) Max;
        }

        /// <summary>
        /// Component-wise product, used to apply the per-axis scale to cell corners.
        /// </summary>
        private static IwVector2d Mult(IwVector2d lhs, IwVector2d rhs)
        {
            return new IwVector2d(lhs.x * rhs.x, lhs.y * rhs.y);
        }

        // Create the grid corresponding to the given splits
        public Grid(ICollection<double> uSplits, ICollection<double> vSplits, double tol, IwVector2d scale)
            : this(tol)
        {
            // Splits are scaled before merging, so the tolerance applies to scaled values.
            BuildSplits(uSplits, scale.x, tol, out _x, out _xCheckout);
            BuildSplits(vSplits, scale.y, tol, out _y, out _yCheckout);

            _nodes = new (bool Has, T Vertex)[_x.Count, _y.Count];

            // In this constructor every lattice node exists.
            for (var i = 0; i < _x.Count; i++)
            {
                for (var j = 0; j < _y.Count; j++)
                {
                    AddNode((i, j));
                }
            }

            // One cell per pair of adjacent splits on each axis; for example 3 x splits and 2 y
            // splits give 2 * 1 = 2 cells.
            _cells = new List<Cell>((_x.Count - 1) * (_y.Count - 1));
            for (var i = 0; i < _x.Count - 1; i++)
            {
                for (var j = 0; j < _y.Count - 1; j++)
                {
                    _cells.Add(new Cell { Min = (i, j), Max = (i + 1, j + 1) });
                }
            }
        }

        /// <summary>
        /// Runs before either public constructor's body, so the tolerance comparer is ready when
        /// they build their sorted sets.
        /// </summary>
        private Grid(double tol)
        {
            _tolerance = tol;
            _doubleComparer = Comparer<double>.Create((lhs, rhs) =>
                DoubleCompare.Equal(lhs, rhs, tol) ? 0 : lhs < rhs ? -1 : 1);
        }

        /// <summary>
        /// Scales, sorts and then keeps a value only if it is not within tolerance of the last kept
        /// one, so a run of close values collapses to its first member. Example with scale 1 and
        /// tolerance 0.001: {2, 1.0005, 0, 1} sorts to {0, 1, 1.0005, 2}, and 1.0005 is dropped
        /// against 1, giving {0, 1, 2}.
        /// </summary>
        private static void BuildSplits(ICollection<double> rawSplits, double scale, double tolerance,
            out List<double> result, out CollectionPool<double, List<double>>.Checkout resultCheckout)
        {
            resultCheckout = ObjectPool.CheckoutList<double>(rawSplits.Count, out result);
            // Scratch list is released when the method ends; only result's checkout goes back to
            // the caller.
            using var scratchCheckout = ObjectPool.CheckoutList<double>(rawSplits.Count, out var scratch);

            foreach (var split in rawSplits)
            {
                scratch.Add(split * scale);
            }
            scratch.Sort();
            // Empty input leaves result empty but still checked out.
            if (scratch.Count == 0)
            {
                return;
            }

            var current = scratch[0];
            result.Add(current);

            for (var i = 1; i < scratch.Count; i++)
            {
                var next = scratch[i];
                if (DoubleCompare.Equal(next, current, tolerance))
                    continue;

                current = next;
                result.Add(next);
            }
        }

        // Create the grid corresponding to the given set of cells
        public Grid(IEnumerable<IwExtent2d> cells, double tol, IwVector2d scale) : this(tol)
        {
            // SortedSet.Add ignores a value the comparer calls equal, so each cluster of
            // coordinates within tolerance keeps the first one inserted.
            var xSet = new SortedSet<double>(_doubleComparer);
            var ySet = new SortedSet<double>(_doubleComparer);

            // First add all x and y coordinates all the nodes to the sets, and cheate the cell
            foreach (var cell in cells)
            {
                var cellMin = Mult(cell.Min, scale);
                var cellMax = Mult(cell.Max, scale);

                xSet.Add(cellMin.x);
                xSet.Add(cellMax.x);

                ySet.Add(cellMin.y);
                ySet.Add(cellMax.y);
            }

            // The sets enumerate in ascending order, so _x and _y come out sorted.
            _xCheckout = ObjectPool.CheckoutList<double>(xSet.Count, out _x, xSet);
            _yCheckout = ObjectPool.CheckoutList<double>(ySet.Count, out _y, ySet);
            // Unlike the split-based constructor, only the cell corners are marked below; every
            // other lattice node stays absent.
            _nodes = new (bool, T)[_x.Count, _y.Count];
            _cells = new List<Cell>();

            // Now store all the nodes defined by the cells and keep track about which nodes exist
            foreach (var cell in cells)
            {
                var cellMin = Mult(cell.Min, scale);
                var cellMax = Mult(cell.Max, scale);

                // Corners were added to the sets above, so each one matches a stored coordinate
                // within tolerance.
                var min = GetNode(cellMin);
                var max = GetNode(cellMax);

                AddNode(min);
                AddNode(max);
                // The remaining two corners, top-left and bottom-right.
                AddNode((min.xId, max.yId));
                AddNode((max.xId, min.yId));

                _cells.Add(new Cell { Min = (min.xId, min.yId), Max = (max.xId, max.yId) });
            }
        }

        /// <summary>
        /// Replaces the default payload only at nodes marked as existing, passing the node's scaled
        /// coordinates to dataCreator.
        /// </summary>
        public void CreateVertices(Func<IwVector2d, T> dataCreator = null)
        {
            for (var i = 0; i < _x.Count; i++)
            {
                for (var j = 0; j < _y.Count; j++)
                {
                    if (!_nodes[i, j].Has)
                        continue;

                    _nodes[i, j] = (true, dataCreator(new IwVector2d(_x[i], _y[j])));
                }
            }
        }

        /// <summary>
        /// _x and _y are sorted, so the first and last entries are the minimum and maximum; each
        /// axis needs at least one coordinate.
        /// </summary>
        public IwExtent2d GetExtents()
        {
            IwVector2d min = new IwVector2d(_x[0], _y[0]), max = new IwVector2d(_x[_x.Count - 1], _y[_y.Count - 1]);
            return new IwExtent2d(in min, in max);
        }

        // Get the i,j indexes of the node to which p belongs. Uses binary search, but returns the leftmost if p belongs to two nodes.
        private (int xId, int yId) GetNode(in IwVector2d point)
        {
            // Returns an end index directly if it matches; otherwise it bisects between the ends.
            int GetId(IList<double> sortedArray, double value)
            {
                var low = 0;
                var lowComp = _doubleComparer.Compare(sortedArray[low], value);
                var high = sortedArray.Count - 1;
                var highComp = _doubleComparer.Compare(sortedArray[high], value);

                if (lowComp == 0)
                    return low;

                if (highComp == 0)
                    return high;

                // The sign product is negative only while sortedArray[low] < value <
                // sortedArray[high] under the tolerance comparer. A value beyond either end gives
                // matching signs and falls through to the exception. Example: {0, 1, 2, 3} and
                // value 2: mid 1 compares below, so low becomes 1; mid 2 matches and 2 is
                // returned.
                while (lowComp * highComp < 0)
                {
                    var mid = (low + high) / 2;
                    var comp = _doubleComparer.Compare(sortedArray[mid], value);

                    if (comp < 0)
                    {
                        low = mid;
                        lowComp = comp;
                    }
                    else if (comp > 0)
                    {
                        high = mid;
                        highComp = comp;
                    }
                    else
                    {
                        return mid;
                    }
                }

                throw new Exception($"Point {value} is not on grid!");
            }

            return (GetId(_x, point.x), GetId(_y, point.y));
        }

        /// <summary>
        /// Also resets the payload to default, which is why it is called only while a constructor
        /// builds the grid.
        /// </summary>
        private void AddNode((int xId, int yId) ids)
        {
            _nodes[ids.xId, ids.yId] = (true, default);
        }

        /// <summary>
        /// Yields in x-major order (all y for the first x, then the next x), matching the order of
        /// GetVertices.
        /// </summary>
        public IEnumerable<T> EnumerateVertices()
        {
            for (var i = 0; i < _x.Count; i++)
            {
                for (var j = 0; j < _y.Count; j++)
                {
                    var (has, vertex) = _nodes[i, j];
                    if (has)
                        yield return vertex;
                }
            }
        }

        /// <summary>
        /// Recounts the whole node table on every read.
        /// </summary>
        public int NumberOfVertices
        {
            get
            {
                var cnt = 0;
                for (var i = 0; i < _x.Count; i++)
                {
                    for (var j = 0; j < _y.Count; j++)
                    {
                        if (_nodes[i, j].Has)
                            cnt++;
                    }
                }

                return cnt;
            }
        }

        // Returns all vertices in the grid with their corresponding long representation and all constrained edges.
        public List<(IwVector2d Position, IntVector2d TriangulatedPosition, T Vertex)> GetVertices(
            out List<(T, T)> constrainedEdges, Func<IwVector2d, IntVector2d> normalizer)
        {
            // Each column and row is normalized once by varying one coordinate and keeping only X
            // or Y of the result. This relies on the normalizer mapping each axis independently of
            // the other.
            var xNorms = new long[_x.Count];
            for (var i = 0; i < _x.Count; i++)
                xNorms[i] = normalizer(new IwVector2d(_x[i], _y[0])).X;

            var yNorms = new long[_y.Count];
            for (var i = 0; i < _y.Count; i++)
                yNorms[i] = normalizer(new IwVector2d(_x[0], _y[i])).Y;

            // Get the vertices
            var vertices = new List<(IwVector2d Position, IntVector2d TriangulatedPosition, T Vertex)>();
            for (var i = 0; i < _x.Count; i++)
            {
                for (var j = 0; j < _y.Count; j++)
                {
                    var (has, v) = _nodes[i, j];
                    if (has)
                        vertices.Add((new IwVector2d(_x[i], _y[j]), new IntVector2d(xNorms[i], yNorms[j]), v));
                }
            }

            // Get the constrained edges
            var edges = new List<(T, T)>();
            // Sides go counterclockwise for x right and y up: top-right, top-left, bottom-left,
            // bottom-right, back to top-right. A side shared by two cells is emitted by both in
            // opposite directions. For cells [0,1]x[0,1] and [1,2]x[0,1], the line x = 1 appears
            // as (1,0)→(1,1) from the first and (1,1)→(1,0) from the second.
            foreach (var cell in _cells)
            {
                var min = cell.Min;
                var max = cell.Max;

                // Payloads are read as stored, so they are default unless CreateVertices has run.
                var v1 = _nodes[max.x, max.y].Vertex;
                var v2 = _nodes[min.x, max.y].Vertex;
                var v3 = _nodes[min.x, min.y].Vertex;
                var v4 = _nodes[max.x, min.y].Vertex;

                edges.Add((v1, v2));
                edges.Add((v2, v3));
                edges.Add((v3, v4));
                edges.Add((v4, v1));
            }

            constrainedEdges = edges;

            return vertices;
        }

        /// <summary>
        /// Only the pooled coordinate lists are released; _nodes and _cells are ordinary objects.
        /// </summary>
        public void Dispose()
        {
            _xCheckout.Dispose();
            _yCheckout.Dispose();
        }
    }
}
