/*
 * Builds a conservative footprint of a scene in the XY plane and returns it as a prism of
 * world-space corners. World points are snapped to a 512×512 lattice of cells laid over a bounding
 * box. Each cell not yet covered is added to a strictly convex, counter-clockwise lattice polygon.
 * Parse feeds cells through InsertInContour, which inserts square corners and deletes vertices
 * that stop being strict left turns. RecomputeBounds then rasterizes the polygon into a per-row
 * table of fully covered cell columns. WithinContour, AlreadyContains and callers' filters read
 * that table, so it lags behind the polygon until a Parse call ends.
 */
namespace Obtevia
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Numerics;
    using SystemNumericsExtensions;

    public static partial class CPURendering
    {
        // The CPURendering.ConvexBox structure describes a convex polytope that contains points of interest at a given time.
        // An array of candidates is provided as input and they are filtered so that the convex box contains them.
        // In output, the hull method provides a hull, the properties of which are those of an actual simple polytope:
        // convex and without self-intersection.

        // In contrast with more usual algorithms like the Hershberger-Suri convex polygon simplification,
        // the contour of the polytope is disretized as a sequence of lattice points, relative to a world grid
        // covering the bounding box defined at construction time. Upon limited zooming out, the world grid
        // is doubled along each axis so that it may cover the input candidates.

        // On a all, CPURendering.ConvexBox.Parse+hull methods are:
        // - linear in number of visited points to check coverage for each frame in animation, and
        // - linear in number of leafs in frustum culling for each projection.

        private struct ConvexBox
        {
            /// <summary>
            /// Integer lattice point. Cell (X, Y) covers [X, X+1]×[Y, Y+1] in lattice units, so
            /// contour corners range from 0 to 512.
            /// </summary>
            public struct Vector2I : IEquatable<Vector2I>
            {
                public int X;
                public int Y;

                public Vector2I(int x, int y)
                {
                    X = x;
                    Y = y;
                }

                public static Vector2I operator -(Vector2I left, Vector2I right)
                {
                    return new Vector2I(left.X - right.X, left.Y - right.Y);
                }

                /// <summary>
                /// Z component of the 2D cross product: positive when right turns counter-clockwise
                /// from left, zero when the two are collinear. InsertInContour relies on this sign
                /// convention throughout.
                /// </summary>
                public static int Cross(Vector2I left, Vector2I right)
                {
                    return left.X * right.Y - left.Y * right.X;
                }

                public override bool Equals(object obj)
                {
                    return obj != null && obj is Vector2I && Equals((Vector2I) obj);
                }

                public bool Equals(Vector2I v)
                {
                    return v.X == X && v.Y == Y;
                }

                public override int GetHashCode()
                {
                    return X + 53719 * Y;
                }
            }

            /// <summary>
            /// Cells per axis. _bounds has one entry per cell row, RecomputeBounds uses 513 lattice
            /// lines, and Voxel clamps indices into 0..511.
            /// </summary>
            private const int _discretization = 512;
            /// <summary>
            /// _bounds[y] is the inclusive range of columns in row y whose whole square lies inside
            /// the contour. The initial (int.MaxValue, int.MinValue) pair makes every row empty, so
            /// nothing counts as contained before the first RecomputeBounds.
            /// </summary>
            private (int Min, int Max)[] _bounds;

            // Contour points must be strictly ordered counter-clockwise.
            private List<Vector2I> _contour;

            // parameters to transform from voxel to world coordinates
            private readonly Vector2 _shift;
            /// <summary>
            /// World size of one cell, always a power of two, with _inverseScale as its exact
            /// reciprocal.
            /// </summary>
            private readonly float _scale;
            private readonly float _inverseScale;
            /// <summary>
            /// _minZ and _maxZ only give the prism's bottom and top in GetHull; the lattice itself
            /// ignores Z.
            /// </summary>
            private readonly float _minZ;
            private readonly float _maxZ;

            /// <summary>
            /// Maps a world point to the cell holding its X and Y by flooring (p - _shift) /
            /// _scale, ignoring Z. Example: with _shift.X = -500 and _scale = 2, X = 13.7 gives
            /// floor(256.85) = 256.
            /// </summary>
            public Vector2I Voxel(in Vector3 worldPoint)
            {
                var i = (int) Math.Floor(_inverseScale * (worldPoint.X - _shift.X));
                var j = (int) Math.Floor(_inverseScale * (worldPoint.Y - _shift.Y));

                // floating point division could slightly overflow or underflow for points within bounding box
                i = Math.Min(Math.Max(0, i), _discretization - 1);
                j = Math.Min(Math.Max(0, j), _discretization - 1);

                return new Vector2I(i, j);
            }

            /// <summary>
            /// True only when the cell's X lies in its row's range in _bounds, so it reflects the
            /// contour as of the last RecomputeBounds. voxel.Y must be in 0..511, which Voxel
            /// guarantees.
            /// </summary>
            public bool WithinContour(in Vector2I voxel)
            {
                var (left, right) = _bounds[voxel.Y];
                return voxel.X >= left && voxel.X <= right;
            }

            public ConvexBox(in Vector3Bounds worldBounds)
            {
                _minZ = worldBounds.MinZf;
                _maxZ = worldBounds.MaxZf;
                _bounds = Enumerable.Repeat((int.MaxValue, int.MinValue), _discretization).ToArray();
                _contour = new List<Vector2I>();

                // 2^e with e = ILogB(extent / 512) is the largest power of two not above the
                // extent per cell. The grid may still be too small, and the loop below corrects
                // that.
                var exponent = (int) MathF.ILogB(MathF.Max(worldBounds.MaxXf - worldBounds.MinXf,
                                                           worldBounds.MaxYf - worldBounds.MinYf) / _discretization);
                var sc = MathF.ScaleB(1.0f, exponent);
                var iSc = MathF.ScaleB(1.0f, -exponent);
                // The shift is snapped down to a multiple of the cell size, so it sits at or below
                // the box minimum and the min corner lands in cell 0.
                var shiftX = sc * MathF.Floor(iSc * worldBounds.MinXf);
                var shiftY = sc * MathF.Floor(iSc * worldBounds.MinYf);
                var maxI = (int) MathF.Floor(iSc * (worldBounds.MaxXf - shiftX));
                var maxJ = (int) MathF.Floor(iSc * (worldBounds.MaxYf - shiftY));

                // Doubles the cell size until the max corner falls in cell 511 or below. Example:
                // X from -500 to 500 gives 1000/512 ≈ 1.95, so e = 0, size 1 and max cell 1000.
                // One doubling gives size 2, shift 2·floor(-250) = -500 and max cell 500, which
                // ends the loop.
                while (maxI >= _discretization || maxJ >= _discretization)
                {
                    sc *= 2;
                    iSc *= 0.5f;
                    shiftX = sc * MathF.Floor(iSc * worldBounds.MinXf);
                    shiftY = sc * MathF.Floor(iSc * worldBounds.MinYf);
                    maxI = (int) MathF.Floor(iSc * (worldBounds.MaxXf - shiftX));
                    maxJ = (int) MathF.Floor(iSc * (worldBounds.MaxYf - shiftY));
                }

                _scale = sc;
                _inverseScale = iSc;
                _shift = new Vector2(shiftX, shiftY);
            }

            /// <summary>
            /// Each cell outside the contour contributes its four corners in counter-clockwise
            /// order, and the first such cell seeds the contour as a unit square. _bounds is only
            /// refreshed after the loop. A cell covered by a square inserted earlier in the same
            /// call therefore still reaches InsertInContour, where its corners fall inside and are
            /// skipped. A caller that lazily filters voxels with WithinContour likewise sees the
            /// bounds from before the call.
            /// </summary>
            public void Parse(IEnumerable<Vector2I> voxels)
            {
                var needRecompute = false;

                foreach (var v in voxels)
                {
                    if (!WithinContour(v))
                    {
                        Vector2I[] vertices = {new Vector2I(v.X, v.Y), new Vector2I(v.X + 1, v.Y), new Vector2I(v.X + 1, v.Y + 1), new Vector2I(v.X, v.Y + 1)};
                        if (_contour.Count == 0)
                            _contour.AddRange(vertices);
                        else
                            InsertInContour(vertices);

                        needRecompute = true;
                    }
                }

                // When no cell was outside, the row table is left untouched.
                if (needRecompute)
                    RecomputeBounds();
            }

            /// <summary>
            /// Tests the eight box corners. Because the contour is convex, corners whose cells are
            /// covered mean the whole XY rectangle of the box is covered. Voxel ignores Z, so top
            /// and bottom corners give the same cells.
            /// </summary>
            public bool AlreadyContains(in Vector3Bounds box)
            {
                foreach (var c in box.Corners)
                    if (!WithinContour(Voxel(c.AsVector3)))
                        return false;

                return true;
            }

            // Vertices must be strictly counter-clockwise and unit squares
            private void InsertInContour(Vector2I[] vertices)
            {
                // interior gathers every old vertex and every new corner. Those that are no longer
                // vertices after the update are checked afterwards to lie inside the new contour.
                var interior = _contour.ToHashSet();
                interior.UnionWith(vertices);

                // Cut vertices not on the convex hull (of old contour and the rectangle)
                // until no such vertex remains in a iter.
                // An iteration cannot remove more vertices than those appended.

                foreach (var v in vertices)
                {
                    // Stays negative when v is left of or on every edge, meaning v is already
                    // inside the contour, and v is then skipped.
                    var startNotCut = int.MinValue;

                    // find the first vertex that isn't on the convex hull
                    for (var j = 0; j < _contour.Count; j++)
                    {
                        var jNext = (j + 1) % _contour.Count;

                        // A negative cross puts v strictly right of edge j→jNext, outside the
                        // counter-clockwise contour, so v is inserted just after j.
                        if (Vector2I.Cross(_contour[jNext] - _contour[j], v - _contour[jNext]) >= 0)
                            continue;

                        startNotCut = j;
                        break;
                    }

                    if (startNotCut < 0)
                        continue;

                    _contour.Insert(startNotCut + 1, v);

                    // Backward pass: while the vertex before v is no longer a strict left turn, it
                    // is deleted. A cross ≤ 0 also removes collinear points, and the check then
                    // moves one step back.
                    while (true)
                    {
                        var iPrev = startNotCut == 0 ? _contour.Count - 1 : startNotCut - 1;
                        var i = startNotCut;
                        var iNext = (startNotCut + 1) % _contour.Count;

                        if (Vector2I.Cross(_contour[i] - _contour[iPrev], _contour[iNext] - _contour[i]) > 0)
                            break;

                        _contour.RemoveAt(i);
                        // Removing index 0 shifts v to index 0, so v's predecessor becomes the
                        // last element.
                        if (i == 0)
                            startNotCut = _contour.Count - 1;
                        else
                            startNotCut--;
                    }

                    // Forward pass: v sits at startNotCut + 1, and the vertex after it is deleted
                    // while the turn there is not strictly left. A removal before startNotCut,
                    // after wrapping, shifts the indices, hence the decrement.
                    while (true)
                    {
                        var i = (startNotCut + 1) % _contour.Count;
                        var iNext = (startNotCut + 2) % _contour.Count;
                        var iNextNext = (startNotCut + 3) % _contour.Count;

                        if (Vector2I.Cross(_contour[iNext] - _contour[i], _contour[iNextNext] - _contour[iNext]) > 0)
                            break;

                        _contour.RemoveAt(iNext);
                        if (iNext < startNotCut)
                            startNotCut--;
                    }
                }

                // The points left in interior are no longer vertices, and each must lie left of or
                // on every edge.
                foreach (var v in _contour)
                    interior.Remove(v);

                // Self-check run after every insertion, costing contour size times interior size.
                // A non-strict turn, or a point right of an edge, throws before wrong bounds can
                // reach RecomputeBounds.
                for (var i = 0; i < _contour.Count; i++)
                {
                    var i0 = i;
                    var i1 = (i + 1) % _contour.Count;
                    var i2 = (i + 2) % _contour.Count;
                    var e01 = _contour[i1] - _contour[i0];
                    var e12 = _contour[i2] - _contour[i1];

                    if (Vector2I.Cross(e01, e12) <= 0)
                        throw new Exception("Failure in InsertInContour : new contour is not strictly ccw.");

                    foreach (var q in interior)
                    {
                        var d = q - _contour[i1];

                        if (Vector2I.Cross(e01, d) < 0)
                            throw new Exception("Failure in InsertInContour : not all points lie in new contour.");
                    }
                }
            }

            /// <summary>
            /// Splits the contour at its bottom-right vertex (lowest Y, then largest X) and its
            /// top-left vertex (highest Y, then smallest X). Walking counter-clockwise from the
            /// first to the second traces the right chain upward. Walking on from the second back
            /// to the first traces the left chain downward.
            /// </summary>
            private void RecomputeBounds()
            {
                if (_contour.Count == 0)
                    return;

                var minY = _contour.Select(v => v.Y).Min();
                var maxY = _contour.Select(v => v.Y).Max();

                var startOfUpperContour = new Vector2I(int.MinValue, 0);

                foreach (var v in _contour.Where(v => v.Y == minY))
                    if (v.X > startOfUpperContour.X)
                        startOfUpperContour = v;

                var endOfUpperContour = new Vector2I(int.MaxValue, 0);

                foreach (var v in _contour.Where(v => v.Y == maxY))
                    if (v.X < endOfUpperContour.X)
                        endOfUpperContour = v;

                var i = _contour.IndexOf(startOfUpperContour);
                var j = _contour.IndexOf(endOfUpperContour);
                var startIndex = i;

                var rightBound = Enumerable.Repeat(int.MinValue, _discretization + 1).ToArray();
                while (i != j)
                {
                    var nextI = (i + 1) % _contour.Count;
                    var v = _contour[i];
                    var w = _contour[nextI];

                    if (v.Y == w.Y)
                        rightBound[v.Y] = v.X;
                    else
                        for (var k = v.Y; k <= w.Y; k++)
                        {
                            // The edge's X at line k, found by linear interpolation. All
                            // coordinates are non-negative, so integer division rounds down and
                            // the bound stays inside. Example: edge (10,0)→(3,6) at k = 1 gives
                            // (5·10 + 1·3)/6 = 53/6, which truncates to 8.
                            var numerator = (w.Y - k) * v.X + (k - v.Y) * w.X;
                            var denominator = w.Y - v.Y;
                            var cutFloat = numerator / denominator;
                            rightBound[k] = cutFloat;
                        }

                    i = (i + 1) % _contour.Count;
                }

                var leftBound = Enumerable.Repeat(int.MaxValue, _discretization + 1).ToArray();
                while (j != startIndex)
                {
                    var nextJ = (j + 1) % _contour.Count;
                    var v = _contour[j];
                    var w = _contour[nextJ];

                    if (v.Y == w.Y)
                        leftBound[v.Y] = v.X;
                    else
                        for (var k = v.Y; k >= w.Y; k--)
                        {
                            // The same interpolation for the left chain, rounded up instead.
                            // Example: edge (3,6)→(10,0) at k = 5 gives 25/6, and since 4·6 ≠ 25
                            // the bound is 5.
                            var numerator = (k - w.Y) * v.X + (v.Y - k) * w.X;
                            var denominator = v.Y - w.Y;
                            var cutInt = numerator / denominator;
                            leftBound[k] = cutInt * denominator == numerator ? cutInt : cutInt + 1;
                        }

                    j = (j + 1) % _contour.Count;
                }

                // A cell [X, X+1]×[h, h+1] is inside a convex contour exactly when its four
                // corners are. So X must reach the left bound on both lines, and X + 1 must stay
                // within the right bound on both. Example: right bounds 9 and 8 allow columns up
                // to 7.
                for (var h = 0; h < _discretization; h++)
                {
                    var leftCut = Math.Max(leftBound[h], leftBound[h + 1]);
                    var rightCut = Math.Min(rightBound[h], rightBound[h + 1]);

                    // Without this guard, an empty row's int.MinValue would wrap around to
                    // int.MaxValue.
                    if (rightCut != int.MinValue)
                        rightCut--;

                    _bounds[h] = (leftCut, rightCut);
                }
            }

            /// <summary>
            /// Returns two world corners per contour vertex, bottom at even indices and top at odd
            /// ones, using _shift + _scale·index. An empty contour yields an empty array.
            /// </summary>
            public Vector3Double[] GetHull()
            {
                var corners = new Vector3Double[2 * _contour.Count];

                for (var i = 0; i < _contour.Count; i++)
                {
                    var x = _shift.X + _scale * _contour[i].X;
                    var y = _shift.Y + _scale * _contour[i].Y;
                    var bottomCorner = new Vector3Double(x, y, _minZ);
                    var topCorner = new Vector3Double(x, y, _maxZ);
                    corners[2 * i] = bottomCorner;
                    corners[2 * i + 1] = topCorner;
                }

                return corners;
            }
        }
    }
}
