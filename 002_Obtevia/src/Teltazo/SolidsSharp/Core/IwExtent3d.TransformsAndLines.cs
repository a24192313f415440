using System;
using System.Collections.Generic;
using OblaVio.MathUtilities;

namespace Teltazo.SolidsSharp.Core;

/// <summary>
/// The corner constructors, size measures, expansions, moves and line clipping of IwExtent3d.
/// </summary>
public readonly partial struct IwExtent3d
{
    /// <summary>
    /// An extent from two opposite corners, ordered per axis (a line's start and end, say).
    /// </summary>
    public IwExtent3d(in IwVector3d min, in IwVector3d max)
        : this(min, max, true, 0.0)
    {
    }

    /// <summary>
    /// An extent from two corners. With canSwap the corners are ordered per axis; without it
    /// a corner that is not below the other on every axis is an error.
    /// </summary>
    public IwExtent3d(in IwVector3d min, in IwVector3d max, bool canSwap)
        : this(min, max, canSwap, 0.0)
    {
    }

    /// <summary>
    /// The smallest and largest projections of the box's corners on the direction, measured
    /// from the origin ((corner - origin) . direction).
    /// </summary>
    public (double min, double max) GetMinMaxAlongAxis(in IwVector3d origin, in IwVector3d direction)
    {
        double lo = double.MaxValue, hi = double.MinValue;
        for (int corner = 0; corner < 8; corner++)
        {
            var p = new IwVector3d((corner & 1) == 0 ? _min.x : _max.x, (corner & 2) == 0 ? _min.y : _max.y,
                (corner & 4) == 0 ? _min.z : _max.z);
            double t = (p - origin).Dot(direction);
            lo = Math.Min(lo, t);
            hi = Math.Max(hi, t);
        }
        return (lo, hi);
    }

    /// <summary>
    /// The cube of half-size tolerance around the point.
    /// </summary>
    public IwExtent3d(in IwVector3d point, double tolerance)
        : this(point, point, false, Math.Abs(tolerance))
    {
    }

    /// <summary>
    /// As the two-corner constructor, then grown by tolerance on every side.
    /// </summary>
    public IwExtent3d(in IwVector3d min, in IwVector3d max, bool canSwap, double tolerance)
    {
        IwVector3d lo = min, hi = max;
        if (min.x > max.x || min.y > max.y || min.z > max.z)
        {
            if (!canSwap)
                throw new IwException("Extent min should not be greater than max.");
            lo = new IwVector3d(Math.Min(min.x, max.x), Math.Min(min.y, max.y), Math.Min(min.z, max.z));
            hi = new IwVector3d(Math.Max(min.x, max.x), Math.Max(min.y, max.y), Math.Max(min.z, max.z));
        }
        var grow = new IwVector3d(tolerance, tolerance, tolerance);
        _min = lo - grow;
        _max = hi + grow;
    }

    /// <summary>
    /// The vector from Min to Max.
    /// </summary>
    public IwVector3d DiagonalVector => _max - _min;

    /// <summary>
    /// The centre of the extent.
    /// </summary>
    public IwVector3d Mid => (_min + _max) * 0.5;

    /// <summary>
    /// Grows the extent by the given amount on both sides of each axis.
    /// </summary>
    public IwExtent3d GetAbsoluteExpanded(in IwVector3d expansion)
    {
        return new IwExtent3d(_min - expansion, _max + expansion, true);
    }

    /// <summary>
    /// Grows each axis by the factor times its own size on both sides (0.05 is 5%); a
    /// negative factor shrinks it.
    /// </summary>
    public IwExtent3d GetRelativeExpanded(double expansionFactor)
    {
        IwVector3d expansion = DiagonalVector * expansionFactor;
        return new IwExtent3d(_min - expansion, _max + expansion, true);
    }

    /// <summary>
    /// The extent moved by the vector.
    /// </summary>
    public IwExtent3d Translate(in IwVector3d translation)
    {
        return new IwExtent3d(_min + translation, _max + translation);
    }

    /// <summary>
    /// The extent with both corners scaled about the world origin, per axis.
    /// </summary>
    /// <summary>
    /// The box scaled uniformly about the origin (its corners times the factor, exchanged when
    /// the factor is negative).
    /// </summary>
    public IwExtent3d Scale(double scale)
    {
        IwVector3d a = _min * scale, b = _max * scale;
        return new IwExtent3d(a, b, true);
    }

    public IwExtent3d Scale(in IwVector3d scale)
    {
        return new IwExtent3d(_min.Multiply(scale), _max.Multiply(scale), true);
    }

    /// <summary>
    /// Intersects the unbounded line linePoint + t * lineVector with the extent. numFound is 0
    /// (miss), 1 (the line only touches it) or 2, and tEnter/tExit are the line parameters
    /// where it enters and leaves.
    /// </summary>
    public void IntersectLine(in IwVector3d linePoint, in IwVector3d lineVector,
                              out int numFound, out double tEnter, out double tExit, double tol = 1e-10)
    {
        numFound = 0;
        tEnter = 0.0;
        tExit = 0.0;
        if (lineVector.IsZeroVector())
            return;

        double enter = -1.7976931348623158e+307;
        double exit = 1.7976931348623158e+307;
        for (int i = 0; i < 3; i++)
        {
            double d = lineVector[i];
            if (d > 1e-10 || d < -1e-10)
            {
                // Per axis the slab is entered at the smaller parameter and left at the larger.
                double t0 = (_min[i] - linePoint[i]) / d;
                double t1 = (_max[i] - linePoint[i]) / d;
                if (t0 > t1)
                    (t0, t1) = (t1, t0);
                enter = Math.Max(enter, t0);
                exit = Math.Min(exit, t1);
            }
        }

        // A line parallel to an axis lies in that slab for every t or for none; the midpoint of
        // the span decides, which also rejects a reversed span.
        IwVector3d midPoint = linePoint + lineVector * (0.5 * (enter + exit));
        if (!ContainsPoint3d(midPoint, tol))
            return;

        double spanLength = (exit - enter) * lineVector.Length();
        if (DoubleCompare.Zero(spanLength, tol))
        {
            numFound = 1;
            tEnter = enter;
            tExit = exit;
        }
        else if (enter < exit)
        {
            numFound = 2;
            tEnter = enter;
            tExit = exit;
        }
    }

    /// <summary>
    /// The points where the segment from start to end crosses the boundary of the extent:
    /// none when it misses, else the entry and exit points of the part inside (one point when
    /// they coincide). Ends of the segment inside the extent are not crossings.
    /// </summary>
    public List<IwVector3d> IntersectLineSegment(in IwVector3d start, in IwVector3d end)
    {
        var result = new List<IwVector3d>(2);
        IwVector3d dir = end - start;
        IntersectLine(start, dir, out int numFound, out double tEnter, out double tExit);
        if (numFound == 0)
            return result;
        const double eps = 1e-12;
        if (tEnter >= -eps && tEnter <= 1.0 + eps)
            result.Add(start + dir * tEnter);
        if (numFound == 2 && tExit >= -eps && tExit <= 1.0 + eps)
            result.Add(start + dir * tExit);
        return result;
    }

    /// <summary>
    /// Draws the line from start to end with a short tick across its start, of the given
    /// fraction of the line's length, so the direction can be seen.
    /// </summary>
    private static void DrawStartEnd(in IwVector3d start, in IwVector3d end, double tickFraction)
    {
        Gfx.DrawLine(start, end);
        IwVector3d dir = end - start;
        double length = dir.Length();
        if (length <= 0.0)
            return;
        dir.MakeUnitOrthoVectors(null, out IwVector3d _, out IwVector3d across, out IwVector3d _);
        IwVector3d tick = across * (0.5 * tickFraction * length);
        Gfx.DrawLine(start - tick, start + tick);
    }
}
