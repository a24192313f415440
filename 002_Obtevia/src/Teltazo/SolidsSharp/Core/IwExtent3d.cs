using System;
using System.Text;
using OblaVio.MathUtilities;
namespace Teltazo.SolidsSharp.Core;

/// <summary>
/// The IwExtent3d object is used to describe a 3D region in space.  It is
/// a 3D rectangular hexahedron (not necessarily a cube) defined by two corner
/// points.
/// </summary>
public readonly partial struct IwExtent3d
{
    /// <summary>
    /// Nothing here reorders the two corners; the size, distance and evaluation methods all read
    /// each axis as running from _min to _max.
    /// </summary>
    private readonly IwVector3d _min;
    private readonly IwVector3d _max;

    //----------------------------------------------------------------------
    /// <summary>
    /// Gets the minimum corner of the extents.
    /// </summary>
    public IwVector3d Min => _min;

    /// <summary>
    /// Gets the maximum corner of the extents.
    /// </summary>
    public IwVector3d Max => _max;


    //----------------------------------------------------------------------
    /// <summary>
    /// Construct an IwExtent3d object from a single point.  Since there is no
    /// region this constructor is supplied as a starting point for building an
    /// extent via the <see cref="GetWithAddedPoint(in IwVector3d)"/> method.
    /// </summary>
    /// <param name="startPoint">The single point that is the upper and lower bound for the box.</param>
    public IwExtent3d( in IwVector3d startPoint )
    {
        // With both corners at the same point the diagonal is zero, so Volume and SurfaceArea both
        // return 0 until further points are added.
        _min = startPoint;
        _max = startPoint;
    }


    //----------------------------------------------------------------------
    /// <summary>
    /// Compute the surface area of the extent.  A measure of how big this extent is.
    /// </summary>
    /// <returns>The surface area of the current extent.</returns>
    public double SurfaceArea()
    {
        // Sum of the three face pairs; a diagonal of (2, 3, 4) gives 2 * (6 + 12 + 8) = 52.
        IwVector3d diagVec = DiagonalVector;
        return (2 * (diagVec.x * diagVec.y + diagVec.y * diagVec.z + diagVec.x * diagVec.z));
    }


    //----------------------------------------------------------------------
    /// <summary>
    /// Compute the volume of the extent.
    /// </summary>
    /// <returns>The volume of the current extent.</returns>
    public double Volume()
    {
        // A diagonal of (2, 3, 4) gives 24; any flat axis makes the volume 0.
        IwVector3d diagVec = DiagonalVector;
        return (diagVec.x * diagVec.y * diagVec.z);
    }


    //----------------------------------------------------------------------
    /// <summary>
    /// Builds a new extent including the current extent and this point.
    /// </summary>
    /// <param name="point">The point to add to the extent.</param>
    /// <returns>The new <see cref="IwExtent3d"/> including point.</returns>
    public IwExtent3d GetWithAddedPoint( in IwVector3d point )
    {
        // The struct is readonly, so local copies are widened and a new extent is returned; this
        // extent is left unchanged.
        IwVector3d min = _min;
        IwVector3d max = _max;
        IwExtent3dBuilder.AddPoint(ref min, ref max, point);
        return new IwExtent3d(min, max);
    }


    //----------------------------------------------------------------------
    /// <summary>
    /// Queries if a point lies inside an extent.
    /// </summary>
    /// <param name="point">The point to query (the point edge cases are inclusive).</param>
    /// <param name="tol">The tolerance by which the point is allowed to be outside, 
    /// meaning that the point can be slightly outside the extent and still will be 
    /// considered to be inside (default is IW_RESABS).</param>
    /// <returns>Returns true if the point is inside or on the bounding region.</returns>
    public bool ContainsPoint3d( in IwVector3d point, double tol = Teltazo.SolidsSharp.Constants.IW_RESABS )
    {
        // All six tests must pass; tol widens the box on every face, so with _min.x = 0 and tol =
        // 0.001 a point at x = -0.0005 still counts as inside.
        return
          ( point.x.GreaterOrEqual(_min.x, tol) &&   // Equivalent to point.x >= (_min.x - tol) &&
            point.y.GreaterOrEqual(_min.y, tol) &&   // ensures point not more than tol less than _min
            point.z.GreaterOrEqual(_min.z, tol) &&   // or more than tol more than _max.
            point.x.LessOrEqual(_max.x, tol) &&
            point.y.LessOrEqual(_max.y, tol) &&
            point.z.LessOrEqual(_max.z, tol) );
    }


    //----------------------------------------------------------------------
    /// <summary>
    /// Queries if a point lies inside an extent.
    /// </summary>
    /// <param name="point">The point to query (the point edge cases are inclusive).</param>
    /// <param name="tol">The tolerance, point, by which the point is allowed to be 
    /// outside, meaning that the point can be slightly outside the extent and still 
    /// will be considered to be inside.</param>
    /// <returns>Returns true if the point is inside or on the bounding region.</returns>
    public bool ContainsPoint3d( in IwVector3d point, in IwVector3d tol )
    {
        // A per-axis tolerance lets one axis be checked more tightly than the others.
        return
          ( point.x.GreaterOrEqual(_min.x, tol.x) &&   // Ensures point not more than tol.x less than _min.x
            point.y.GreaterOrEqual(_min.y, tol.y) &&   // tol.y less than _min.y
            point.z.GreaterOrEqual(_min.z, tol.z) &&   // or more than tol.z more than _max.z.
            point.x.LessOrEqual(_max.x, tol.x) &&
            point.y.LessOrEqual(_max.y, tol.y) &&
            point.z.LessOrEqual(_max.z, tol.z) );
    }


    //----------------------------------------------------------------------
    /// <summary>
    /// Compute all eight corners of an IwExtent3d.
    /// </summary>
    /// <param name="corners">Fills in all eight corner points for the IwExtent3d.</param>
    public void ComputeEightCorners( Span<IwVector3d> corners )
    {
        // Corners are stored at index 4i + 2j + k, so index bit 2 selects x, bit 1 y and bit 0 z;
        // corner 0 is Min and corner 7 is Max. Draw depends on this order.
        int index = 0;
        for (int i = 0; i < 2; i++)
        {
            double normX = (double) i;
            for (int j = 0; j < 2; j++)
            {
                double normY = (double) j;
                for (int k = 0; k < 2; k++)
                {
                    double normZ = (double) k;
                    IwVector3d corner = this.Evaluate(normX, normY, normZ);
                    corners[index++] = corner;
                }
            }
        }
    }

    //----------------------------------------------------------------------
    /// <summary>
    /// Compute all eight corners of an IwExtent3d.
    /// </summary>
    /// <returns>All eight corner points for the IwExtent3d.</returns>
    public IwVector3d[] GetCorners()
    {
        // ComputeEightCorners writes indices 0 to 7, so any span passed to it must hold at least
        // eight entries.
        var corners = new IwVector3d[8];
        ComputeEightCorners(corners);
        return corners;
    }


    //----------------------------------------------------------------------
    /// <summary>
    /// Tests if the <see cref="IwExtent3d"/> are disjoint.
    /// </summary>
    /// <param name="other">The other IwExtent3d.</param>
    /// <param name="tol">The tolerance by which the two IwExtent3d are allowed to be disjoint.</param>
    /// <returns>True if the extents are disjoint within tolerance tol, false otherwise.</returns>
    public bool AreDisjoint( in IwExtent3d other, double tol = Teltazo.SolidsSharp.Constants.IW_RESABS )
    {
        // The boxes are disjoint if they are separated on any single axis by more than tol; a
        // positive tol makes boxes that touch or nearly touch count as overlapping.
        return (_min.x.Greater(other._max.x, tol) ||    // Same as _min.x > (other._max.x + tol) 
          _min.y.Greater(other._max.y, tol) ||
          _min.z.Greater(other._max.z, tol) ||
          _max.x.Less(other._min.x, tol) ||
          _max.y.Less(other._min.y, tol) ||
          _max.z.Less(other._min.z, tol));
    }


    //----------------------------------------------------------------------
    /// <summary>
    /// Determines whether this IwExtent3d is fully contained by another IwExtent3d.
    /// </summary>
    /// <param name="other">The IwExtent3d that supposedly contains this IwExtent3d.</param>
    /// <param name="tol">The tolerance by which the point is allowed to be outside.</param>
    /// <returns><see langword="true"/> if this IwExtent3d is contained inside other;
    ///          <see langword="false"/> otherwise.</returns>
    public bool IsContainedBy( in IwExtent3d other, double tol = Teltazo.SolidsSharp.Constants.IW_RESABS )
    {
        // tol lets this box stick out past each face of other by up to tol and still count as
        // contained.
        return
          ( _min.x.GreaterOrEqual(other._min.x, tol) &&   // Same as _min.x >= (other._min.x - tol)
            _min.y.GreaterOrEqual(other._min.y, tol) &&   
            _min.z.GreaterOrEqual(other._min.z, tol) &&
            _max.x.LessOrEqual(other._max.x, tol) &&      // Same as _max.x <= (other._max.x + tol)
            _max.y.LessOrEqual(other._max.y, tol) &&
            _max.z.LessOrEqual(other._max.z, tol) );
    }


    //----------------------------------------------------------------------
    /// <summary>
    /// Evaluates the extents at the normalized parameters. With 0.0 equivalent
    /// to Min and 1.0 equivalent to Max.  Thus (0.5, 0.5, 0.5) would be the midpoint of the box.
    /// </summary>
    /// <param name="normalizedX">The normalized X value to evaluate at.</param>
    /// <param name="normalizedY">The normalized Y value to evaluate at.</param>
    /// <param name="normalizedZ">The normalized Z value to evaluate at.</param>
    /// <returns>The evaluated point.</returns>
    public IwVector3d Evaluate( double normalizedX, double normalizedY, double normalizedZ )
    {
        // Parameters are not clamped; values outside 0 to 1 extrapolate. For example, with Min.x =
        // 0 and Max.x = 10, a normalizedX of 0.5 gives 5 and 1.5 gives 15.
        return new IwVector3d(
          _min.x + normalizedX * (_max.x - _min.x),
          _min.y + normalizedY * (_max.y - _min.y),
          _min.z + normalizedZ * (_max.z - _min.z) );
    }


    //----------------------------------------------------------------------
    /// <summary>
    /// Builds a new IwExtent3d resulting from the union of two IwExtent3d.
    /// </summary>
    /// <param name="other">The other IwExtent3d.</param>
    /// <returns>The new IwExtent3d</returns>
    public IwExtent3d Union( in IwExtent3d other )
    {
        // This is the smallest box holding both, so any gap between the two boxes is included.
        IwVector3d min = new IwVector3d(Math.Min(_min.x, other._min.x),
                                        Math.Min(_min.y, other._min.y),
                                        Math.Min(_min.z, other._min.z));
        IwVector3d max = new IwVector3d(Math.Max(_max.x, other._max.x),
                                        Math.Max(_max.y, other._max.y),
                                        Math.Max(_max.z, other._max.z));
        return new IwExtent3d(min, max);
    }


    //----------------------------------------------------------------------
    /// <summary>
    /// Computes the unsigned maximum distance squared to another extent.
    /// </summary>
    /// <param name="other">The other IwExtent3d.</param>
    /// <returns>The unsigned maximum distance squared.</returns>
    public double MaximumDistanceSquared( in IwExtent3d other )
    {
        // The union diagonal spans the two farthest corners; x ranges 0..1 and 3..4 with flat y
        // and z give a diagonal of length 4, squared 16.
        var unionExtent = this.Union(other);
        var diagonalVector = unionExtent.DiagonalVector;
        return diagonalVector.LengthSquared();
    }


    //----------------------------------------------------------------------
    /// <summary>
    /// Computes minimum distance squared to another extent.
    /// </summary>
    /// <param name="other">The other IwExtent3d.</param>
    /// <returns>The minimum distance squared.</returns>
    public double MinimumDistanceSquared( in IwExtent3d other )
    {
        // On each axis at most one of the two gap tests can hold, so each delta is either a single
        // gap or 0 where the ranges overlap.
        double dx = 0;
        double dy = 0;
        double dz = 0;

        // For x ranges 0..1 and 3..4 with overlapping y and z, dx = 2 and the result is 4.
        if (_min.x > other._max.x) dx += _min.x - other._max.x;
        if (_max.x < other._min.x) dx += other._min.x - _max.x;
        if (_min.y > other._max.y) dy += _min.y - other._max.y;
        if (_max.y < other._min.y) dy += other._min.y - _max.y;
        if (_min.z > other._max.z) dz += _min.z - other._max.z;
        if (_max.z < other._min.z) dz += other._min.z - _max.z;

        return dx * dx + dy * dy + dz * dz;
    }


    //----------------------------------------------------------------------
    /// <summary>
    /// Computes minimum distance squared to the point.
    /// </summary>
    /// <param name="other">The other point.</param>
    /// <returns>The minimum distance squared.</returns>
    public double MinimumDistanceSquared( in IwVector3d other )
    {
        // The result is 0 when the point is inside; box 0..1 on every axis and point (2, 0.5, 3)
        // give dx = 1, dz = 2, result 5.
        double dx = 0;
        double dy = 0;
        double dz = 0;

        if (_min.x > other.x) dx += _min.x - other.x;
        if (_max.x < other.x) dx += other.x - _max.x;
        if (_min.y > other.y) dy += _min.y - other.y;
        if (_max.y < other.y) dy += other.y - _max.y;
        if (_min.z > other.z) dz += _min.z - other.z;
        if (_max.z < other.z) dz += other.z - _max.z;

        return dx * dx + dy * dy + dz * dz;
    }


    //----------------------------------------------------------------------
    /// <summary>
    /// Computes maximum distance to another extent.
    /// </summary>
    /// <param name="other">The other IwExtent3d.</param>
    /// <returns>The maximum distance.</returns>
    public double MaximumDistance( in IwExtent3d other )
    {
        return IwMath.Sqrt(MaximumDistanceSquared(other));
    }


    //----------------------------------------------------------------------
    /// <summary>
    /// Computes minimum distance to another extent.
    /// </summary>
    /// <param name="other">The other IwExtent3d.</param>
    /// <returns>The minimum distance.</returns>
    public double MinimumDistance( in IwExtent3d other )
    {
        return IwMath.Sqrt(MinimumDistanceSquared(other));
    }


    //----------------------------------------------------------------------
    /// <summary>
    /// Computes the intersection of this IwExtent3d with another.
    /// </summary>
    /// <param name="other">The other Extent3d.</param>
    /// <returns>The intersection if it exists, otherwise returns <see langword="null"/>.</returns>
    public IwExtent3d? Intersect( in IwExtent3d other )
    {
        // A zero tolerance means boxes that only touch are not disjoint and yield a flat
        // intersection instead of null.
        if (AreDisjoint(other, 0.0))
        {
            return null;
        }
        else
        {
            // The overlap is the larger of the mins and the smaller of the maxes on each axis.
            IwVector3d min = new IwVector3d(Math.Max(_min.x, other._min.x),
                                            Math.Max(_min.y, other._min.y),
                                            Math.Max(_min.z, other._min.z));
            IwVector3d max = new IwVector3d(Math.Min(_max.x, other._max.x),
                                            Math.Min(_max.y, other._max.y),
                                            Math.Min(_max.z, other._max.z));
            return new IwExtent3d(min, max);
        }
    }


    //----------------------------------------------------------------------
    /// <summary>
    /// Returns a new extent that has been expanded equally by delta units in each direction.
    /// </summary>
    /// <param name="expansion">The absolute amount of each end to expand the extent.</param>
    public IwExtent3d GetAbsoluteExpanded( double expansion )
    {
        // The same amount is applied on every axis.
        IwVector3d delta = new IwVector3d(expansion, expansion, expansion);
        return this.GetAbsoluteExpanded(delta);
    }


    //----------------------------------------------------------------------
    /// <summary>
    /// Computes a bounding sphere of the extent.
    /// </summary>
    /// <param name="sphereCenter">Filled in parameter for the box.  Contains the 
    /// center of the bounding sphere of the box.</param>
    /// <param name="sphereRadius">Filled in parameter for the box.  This value 
    /// contains the radius of the bounding sphere of the box.</param>
    public void ComputeSphereBound( out IwVector3d sphereCenter, out double sphereRadius )
    {
        // Half the diagonal reaches from Mid to every corner, so the sphere passes through all
        // eight; a diagonal of (2, 3, 6) has length 7 and gives a radius of 3.5.
        sphereRadius = 0.5 * (this.DiagonalVector.Length());
        sphereCenter = this.Mid;
    }


    //----------------------------------------------------------------------
    /// <summary>
    /// Apply the transformation defined by the axis2Placement then scale.
    /// 
    /// To preserve parallel lines under scale the scale must be applied first.
    /// </summary>
    /// <param name="place">The axis2 placement to apply.</param>
    /// <param name="scale">The scale to apply along the axis.</param>
    public IwExtent3d Transform( in IwAxis2Placement place, in IwVector3d scale )
    {
        // Apply scale and localToGlobal transformation
        IwExtent3dBuilder extentBuilder;

        //Initialize points
        extentBuilder = new IwExtent3dBuilder();

        // All eight corners are transformed because a rotation can make any corner extreme. The
        // result is the axis-aligned box around the moved corners, which can be larger than the
        // rotated box itself.
        for (int i = 0; i < 2; i++)
        {
            for (int j = 0; j < 2; j++)
            {
                for (int k = 0; k < 2; k++)
                {
                    // Scale is applied in the extent's own coordinates before the placement moves
                    // the point, as the summary requires.
                    IwVector3d pt = Evaluate(i, j, k);
                    // scale point
                    pt.x = pt.x * scale.x;
                    pt.y = pt.y * scale.y;
                    pt.z = pt.z * scale.z;

                    // localToGlobal transformation
                    pt = place.TransformPoint(pt);

                    extentBuilder.AddPoint(pt);
                }
            }
        }
        // The builder has always received eight points here, so it always holds an extent.
        return extentBuilder.ToExtent().Value;
    }


    //----------------------------------------------------------------------
    /// <summary>
    /// Computes the intersections of a ray given by parametric representation 
    /// LinePt + LineVec * t, with t >= 0, with this IwExtent3d.
    /// </summary>
    /// <param name="startPoint">The start point of the ray.</param>
    /// <param name="lineVector">The vector of the ray.</param>
    /// <returns>The IwExtent1d containing the parameters (t values) of the ray inside
    ///          this extent if intersections exist, otherwise returns <see langword="null"/>.</returns>
    public IwExtent1d? IntersectRay( in IwVector3d startPoint, in IwVector3d lineVector )
    {
        // The count is 0, 1 or 2, and the parameters are along the unbounded line; the ray limit t
        // >= 0 is applied below.
        IntersectLine(startPoint, lineVector, out int intersectionCount, out double minIntersectionParam, out double maxIntersectionParam);

        // If there are no intersection points or if the line-extent intersections are all behind the ray start, there is no intersection.
        if (intersectionCount == 0 || maxIntersectionParam.Negative(Teltazo.SolidsSharp.Constants.IW_RESABS))
        {
            return null;
        }
        else if (intersectionCount == 1)
        {
            // We have exactly one intersection point; clamp it to the ray start.
            return new IwExtent1d(Math.Max(minIntersectionParam, 0.0));
        }
        else
        {
            // We have two intersection points with the extent at minIntPoint, maxIntPoint.
            if (minIntersectionParam < 0.0)
            {
                // We are inside or on the extents bounding intersection so
                // just set the minIntPoint to 0.0 to represent the membrane.
                minIntersectionParam = 0.0;
            }
            // Both ends are clamped to t >= 0 so that the returned range lies on the ray.
            return new IwExtent1d(minIntersectionParam, Math.Max(maxIntersectionParam, 0.0));
        }
    }


    //----------------------------------------------------------------------
    /// <summary>
    /// For writing out the IwExtent3d as a string.
    /// </summary>
    /// <returns>A string representation of the IwExtent3d.</returns>
    public override string ToString()
    {
        StringBuilder buffer = new StringBuilder();
        buffer.Append("IwExtent3d - Min: ");
        buffer.Append(_min.ToString());
        buffer.Append("  Max: ");
        buffer.Append(_max.ToString());

        return buffer.ToString();
    }

    //----------------------------------------------------------------------
    /// <summary>
    /// Draws the extent as lines and shows the graphics.
    /// </summary>
    public void d()
    {
        Draw();
        Gfx.Show();
    }


    //----------------------------------------------------------------------
    public enum DrawOptions
    {
        /// <summary>
        /// Draws extents as lines only.
        /// </summary>
        eLines,
        /// <summary>
        /// Draws extents as lines with text values.
        /// </summary>
        eLinesWithText
    }
    //----------------------------------------------------------------------
    /// <summary>
    /// Draws the twelve edges of the extent, optionally labelling the corners.
    /// </summary>
    public void Draw( DrawOptions drawOptions = DrawOptions.eLines )
    {
        var corners = new IwVector3d[8];
        ComputeEightCorners(corners);
        // Each edge joins two corners whose indices differ in exactly one bit, giving the twelve
        // box edges.
        Gfx.DrawLine(corners[0], corners[1]);
        Gfx.DrawLine(corners[0], corners[2]);
        Gfx.DrawLine(corners[0], corners[4]);
        Gfx.DrawLine(corners[1], corners[3]);
        Gfx.DrawLine(corners[1], corners[5]);
        Gfx.DrawLine(corners[2], corners[3]);
        Gfx.DrawLine(corners[2], corners[6]);
        Gfx.DrawLine(corners[3], corners[7]);
        Gfx.DrawLine(corners[4], corners[5]);
        Gfx.DrawLine(corners[4], corners[6]);
        Gfx.DrawLine(corners[5], corners[7]);
        Gfx.DrawLine(corners[6], corners[7]);
        if (drawOptions == DrawOptions.eLinesWithText)
        {
            // Label size is proportional to the box diagonal, so the text scales with the extent.
            double dMetricScale = 0.00375 * DiagonalVector.Length();
            foreach (var point in corners)
            {
                Gfx.DrawString(point.ToStringDecimals(2), new IwAxis2Placement(point), dMetricScale);
            }
        }
    }
    //----------------------------------------------------------------------
    /// <summary>
    /// Draws the outline of the extent with start and end markers on each edge.
    /// </summary>
    public void DrawOutline()
    {
        // Marks the Min corner so it stands out from the rest.
        Gfx.DrawPoint(Evaluate(0.0, 0.0, 0.0));

        double dTmp = 0.1;
        // The bottom face at z = 0 is drawn as a loop, then the top face at z = 1, then the four
        // vertical edges from top to bottom.
        DrawStartEnd(Evaluate(0.0, 0.0, 0.0), Evaluate(1.0, 0.0, 0.0), dTmp);
        DrawStartEnd(Evaluate(1.0, 0.0, 0.0), Evaluate(1.0, 1.0, 0.0), dTmp);
        DrawStartEnd(Evaluate(1.0, 1.0, 0.0), Evaluate(0.0, 1.0, 0.0), dTmp);
        DrawStartEnd(Evaluate(0.0, 1.0, 0.0), Evaluate(0.0, 0.0, 0.0), dTmp);

        DrawStartEnd(Evaluate(0.0, 0.0, 1.0), Evaluate(1.0, 0.0, 1.0), dTmp);
        DrawStartEnd(Evaluate(1.0, 0.0, 1.0), Evaluate(1.0, 1.0, 1.0), dTmp);
        DrawStartEnd(Evaluate(1.0, 1.0, 1.0), Evaluate(0.0, 1.0, 1.0), dTmp);
        DrawStartEnd(Evaluate(0.0, 1.0, 1.0), Evaluate(0.0, 0.0, 1.0), dTmp);

        DrawStartEnd(Evaluate(0.0, 0.0, 1.0), Evaluate(0.0, 0.0, 0.0), dTmp);
        DrawStartEnd(Evaluate(1.0, 0.0, 1.0), Evaluate(1.0, 0.0, 0.0), dTmp);
        DrawStartEnd(Evaluate(1.0, 1.0, 1.0), Evaluate(1.0, 1.0, 0.0), dTmp);
        DrawStartEnd(Evaluate(0.0, 1.0, 1.0), Evaluate(0.0, 1.0, 0.0), dTmp);
    }


    // Used for creating truncated vectors for different extents
    /// <summary>
    /// Divides a double by a truncation value, truncates the value, and multiplies it by that truncation.
    /// </summary>
    /// <param name="value">The value truncate.</param>
    /// <param name="truncation">The value to truncate by.</param>
    /// <returns>The snap and truncated result.</returns>
    public static double SnapAndTruncate( double value, double truncation )
    {
        double sTruncValue = truncation;

        // Math.Truncate rounds toward zero, so (7.3, 2) gives 6 and (-7.3, 2) gives -6. A
        // truncation of 0 gives NaN.
        return (Math.Truncate(value / sTruncValue) * sTruncValue);
    }
}
