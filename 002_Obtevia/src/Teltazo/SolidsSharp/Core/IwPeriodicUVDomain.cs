using Teltazo.SolidsSharp.Core;
using OblaVio.MathUtilities;
using System;
using System.Text;

namespace Teltazo.SolidsSharp.Core
{
    /// <summary>
    /// Two independent intervals, one per parameter direction; each may carry its own period, so a
    /// domain can wrap in U only, V only, both or neither.
    /// </summary>
    public readonly struct IwPeriodicUVDomain
    {
        /// <summary>
        /// When U is periodic its Min may exceed its Max, meaning the interval runs across the
        /// seam; Min and Max are returned as stored, not reordered.
        /// </summary>
        readonly IwPeriodicExtent1d m_vUInterval;
        readonly IwPeriodicExtent1d m_vVInterval;

        /// <summary>
        /// Gets the minimum values of the UV domain.
        /// </summary>
        public IwVector2d Min => new IwVector2d(m_vUInterval.Min, m_vVInterval.Min);

        /// <summary>
        /// Gets the maximum values of the UV domain.
        /// </summary>
        public IwVector2d Max => new IwVector2d(m_vUInterval.Max, m_vVInterval.Max);

        /// <summary>
        /// Gets the point of the minimum trim values of the UV domain.
        /// </summary>
        public IwVector2d TrimMin => new IwVector2d(m_vUInterval.GetTrimMin(), m_vVInterval.GetTrimMin());

        /// <summary>
        /// Gets the point of the maximum trim values of the UV domain.
        /// </summary>
        public IwVector2d TrimMax => new IwVector2d(m_vUInterval.GetTrimMax(), m_vVInterval.GetTrimMax());

        /// <summary>
        /// Gets the minimum value of the U interval.
        /// </summary>
        public double MinU => m_vUInterval.Min;

        /// <summary>
        /// Gets the minimum value of the V interval.
        /// </summary>
        public double MinV => m_vVInterval.Min;

        /// <summary>
        /// Gets the maximum value of the U interval.
        /// </summary>
        public double MaxU => m_vUInterval.Max;

        /// <summary>
        /// Gets the maximum value of the V interval.
        /// </summary>
        public double MaxV => m_vVInterval.Max;

        /// <summary>
        /// Gets the diagonal IwVector2d of the UV domain.
        /// </summary>
        public IwVector2d DiagonalVector => Max - Min;

        /// <summary>
        /// Gets the period of the U interval (if periodic).
        /// </summary>
        public double? UPeriod => m_vUInterval.Period;

        /// <summary>
        /// Gets the period of the V interval (if periodic).
        /// </summary>
        public double? VPeriod => m_vVInterval.Period;

        /// <summary>
        /// Indicates if the U interval is periodic.
        /// </summary>
        public bool IsPeriodicU => m_vUInterval.IsPeriodic;

        /// <summary>
        /// Indicates if the V interval is periodic.
        /// </summary>
        public bool IsPeriodicV => m_vVInterval.IsPeriodic;

        /// <summary>
        /// Gets the periodic extent of the U interval.
        /// </summary>
        public IwPeriodicExtent1d UInterval => m_vUInterval;

        /// <summary>
        /// Gets the periodic extent of the V interval.
        /// </summary>
        public IwPeriodicExtent1d VInterval => m_vVInterval;

        /// <summary>
        /// Initializes a new instance of the <see cref="IwPeriodicUVDomain"/> struct with specified minimum, maximum, and period values.
        /// </summary>
        /// <param name="min">The minimum UV values.</param>
        /// <param name="max">The maximum UV values.</param>
        /// <param name="uPeriod">The period for the U interval if periodic; otherwise, null.</param>
        /// <param name="vPeriod">The period for the V interval if periodic; otherwise, null.</param>
        public IwPeriodicUVDomain(in IwVector2d min, in IwVector2d max, double? uPeriod = null, double? vPeriod = null)
        {
            m_vUInterval = new IwPeriodicExtent1d(min.x, max.x, uPeriod);
            m_vVInterval = new IwPeriodicExtent1d(min.y, max.y, vPeriod);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IwPeriodicUVDomain"/> struct with specified U and V intervals.
        /// </summary>
        /// <param name="uInterval">The periodic interval for the U dimension.</param>
        /// <param name="vInterval">The periodic interval for the V dimension.</param>
        public IwPeriodicUVDomain(in IwPeriodicExtent1d uInterval, in IwPeriodicExtent1d vInterval)
        {
            m_vUInterval = uInterval;
            m_vVInterval = vInterval;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IwPeriodicUVDomain"/> struct with a single point for both min and max.
        /// </summary>
        /// <param name="minmax">A point used for both the minimum and maximum UV bounds.</param>
        public IwPeriodicUVDomain(in IwVector2d minmax)
        {
            m_vUInterval = new IwPeriodicExtent1d(minmax.x, minmax.x);
            m_vVInterval = new IwPeriodicExtent1d(minmax.y, minmax.y);
        }

        /// <summary>
        /// The domain with each direction's period defaulted (when it has none) to
        /// defaultFullPeriodAsDiagonal, and a direction of zero length opened to
        /// defaultMaxKnot above its minimum.
        /// </summary>
        public static IwPeriodicUVDomain WithDefaultPeriods(in IwPeriodicUVDomain domain, double defaultFullPeriodAsDiagonal, double defaultMaxKnot)
            => new IwPeriodicUVDomain(my_with_defaults(domain.UInterval, defaultFullPeriodAsDiagonal, defaultMaxKnot),
                                      my_with_defaults(domain.VInterval, defaultFullPeriodAsDiagonal, defaultMaxKnot));

        /// <summary>The extent as a domain with the defaults of WithDefaultPeriods.</summary>
        public static IwPeriodicUVDomain WithDefaultPeriods(in IwExtent2d domain, double defaultFullPeriodAsDiagonal, double defaultMaxKnot)
            => WithDefaultPeriods(new IwPeriodicUVDomain(domain), defaultFullPeriodAsDiagonal, defaultMaxKnot);

        /// <summary>The domain's intervals with the given periods.</summary>
        public IwPeriodicUVDomain(in IwPeriodicUVDomain domain, double? uPeriod, double? vPeriod)
        {
            m_vUInterval = new IwPeriodicExtent1d(domain.UInterval.Min, domain.UInterval.Max, uPeriod);
            m_vVInterval = new IwPeriodicExtent1d(domain.VInterval.Min, domain.VInterval.Max, vPeriod);
        }

        private static IwPeriodicExtent1d my_with_defaults(in IwPeriodicExtent1d interval, double defaultPeriod, double defaultMaxKnot)
        {
            double min = interval.Min;
            double max = interval.Max > interval.Min ? interval.Max : interval.Min + defaultMaxKnot;
            return new IwPeriodicExtent1d(min, max, interval.Period ?? defaultPeriod);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IwPeriodicUVDomain"/> struct from a 2D extent.
        /// </summary>
        /// <param name="original">The original 2D extent.</param>
        public IwPeriodicUVDomain(in IwExtent2d original, double? uPeriod = null, double? vPeriod = null)
        {
            IwVector2d min = original.Min;
            IwVector2d max = original.Max;

            m_vUInterval = new IwPeriodicExtent1d(min.x, max.x, uPeriod);
            m_vVInterval = new IwPeriodicExtent1d(min.y, max.y, vPeriod);
        }

        /// <summary>
        /// Creates a new instance of <see cref="IwPeriodicUVDomain"/> including the specified point.
        /// </summary>
        /// <param name="point">The point to include in the domain.</param>
        /// <returns>A new <see cref="IwPeriodicUVDomain"/> instance including the specified point.</returns>
        public IwPeriodicUVDomain GetWithAddedPoint(in IwVector2d point)
        {
            // Each interval is flattened and rebuilt with its period so the builder can decide
            // whether to grow forward or wrap across the seam to take in the new value.
            IwPeriodicExtentBuilder uBuilder = new(m_vUInterval.ToNonPeriodic(), m_vUInterval.Period);
            IwPeriodicExtentBuilder vBuilder = new(m_vVInterval.ToNonPeriodic(), m_vVInterval.Period);

            uBuilder.Add(point.x);
            vBuilder.Add(point.y);

            // Value is read without a null check, which relies on the builder always yielding an
            // extent once a value has been added.
            IwPeriodicExtent1d uExtent = uBuilder.ToPeriodicExtent().Value;
            IwPeriodicExtent1d vExtent = vBuilder.ToPeriodicExtent().Value;

            return new IwPeriodicUVDomain(in uExtent, in vExtent);
        }

        /// <summary>
        /// Gets the four corner points of the UV domain.
        /// </summary>
        /// <returns>An array of <see cref="IwVector2d"/> representing the corner points of the UV domain.</returns>
        public IwVector2d[] GetCornerValues()
        {
            // Corners run counterclockwise from Min: (MinU,MinV), (MaxU,MinV), (MaxU,MaxV),
            // (MinU,MaxV).
            IwVector2d[] corners = new IwVector2d[4];
            corners[0] = Min;
            corners[1] = new IwVector2d(Max.x, Min.y);
            corners[2] = Max;
            corners[3] = new IwVector2d(Min.x, Max.y);

            // handle wrap-around for periodic dimensions
            if (UPeriod != null && Min.x > Max.x)
            {
                // When U wraps, both corners on the min-U side are shifted back one period so that
                // x increases along the bottom edge. Example: U from 5 to 1 with period 6 gives
                // corner x values -1 and 1.
                corners[0].x -= (double)UPeriod;
                corners[3].x -= (double)UPeriod;
            }
            if (VPeriod != null && Min.y > Max.y)
            {
                // The same shift for V applies to the two corners on the min-V side, corners 0 and
                // 1.
                corners[0].y -= (double)VPeriod;
                corners[1].y -= (double)VPeriod;
            }

            return corners;
        }

        /// <summary>
        /// Determines whether the UV domain contains the specified 2D point.
        /// </summary>
        /// <param name="rPoint">The point to test.</param>
        /// <param name="tol">The tolerance for inclusion (default is 1e-10).</param>
        /// <returns><c>true</c> if the UV domain contains the point; otherwise, <c>false</c>.</returns>
        public bool ContainsPoint2d(in IwVector2d rPoint, double tol = 1e-10)
        {
            // The point must pass in both directions; each interval decides for itself whether to
            // apply periodic containment.
            return m_vUInterval.ContainsValue(rPoint.x, tol) && m_vVInterval.ContainsValue(rPoint.y, tol);
        }

        /// <summary>
        /// Clamps the specified point to the bounds of the UV domain.
        /// </summary>
        /// <param name="point">The point to clamp.</param>
        /// <returns>The clamped point.</returns>
        public IwVector2d ClampPoint2d(in IwVector2d point)
        {
            // The false argument is passed unchanged to the U and V intervals, so both directions
            // are clamped the same way.
            double clampedU = m_vUInterval.ClampValue(point.x, false);
            double clampedV = m_vVInterval.ClampValue(point.y, false);
            return new IwVector2d(clampedU, clampedV);
        }
        /// <summary>
        /// Compares this UV domain with another for equality within a specified tolerance.
        /// </summary>
        /// <param name="other">Another UV domain to compare.</param>
        /// <param name="tol">The tolerance for equality comparison.</param>
        /// <returns><c>true</c> if both UV domains are equal within the given tolerance; otherwise, <c>false</c>.</returns>
        public bool Equal(in IwPeriodicUVDomain other, double tol)
        {
            return m_vUInterval.Equal(other.m_vUInterval, tol) &&
                   m_vVInterval.Equal(other.m_vVInterval, tol);
        }
        /// <summary>
        /// Create a copy of this IwPeriodicUVDomain with new min and max values.
        /// </summary>
        /// <param name="min">The new minimum UV values.</param>
        /// <param name="max">The new maximum UV values.</param>
        /// <returns>A new IwPeriodicUVDomain with the specified min and max values.</returns>
        public IwPeriodicUVDomain GetWithMinMax(in IwVector2d min, in IwVector2d max)
        {
            var uInterval = new IwPeriodicExtent1d(min.x, max.x, m_vUInterval.Period);
            var vInterval = new IwPeriodicExtent1d(min.y, max.y, m_vVInterval.Period);
            return new IwPeriodicUVDomain(in uInterval, in vInterval);
        }

        /// <summary>
        /// Determines if this UV domain does not intersect a specified UV domain.
        /// </summary>
        /// <param name="crOther">Another UV domain to compare.</param>
        /// <returns><c>true</c> if the domains are disjoint; otherwise, <c>false</c>.</returns>
        public bool AreDisjoint(in IwPeriodicUVDomain crOther)
        {
            // Boxes are disjoint when they are separated in either direction alone. A null
            // tolerance is passed to both interval tests.
            return m_vUInterval.AreDisjoint(crOther.m_vUInterval, null) ||
                   m_vVInterval.AreDisjoint(crOther.m_vVInterval, null);
        }

        /// <summary>
        /// Determines if this UV domain is a subset of a specified UV domain.
        /// </summary>
        /// <param name="crOther">Another UV domain to compare.</param>
        /// <returns><c>true</c> if this UV domain is contained by <paramref name="crOther"/>; otherwise, <c>false</c>.</returns>
        public bool IsContainedBy(in IwPeriodicUVDomain crOther)
        {
            // The containment tolerance is fixed at 1e-10 and cannot be set by the caller.
            return m_vUInterval.IsContainedBy(crOther.m_vUInterval, 1e-10) &&
                   m_vVInterval.IsContainedBy(crOther.m_vVInterval, 1e-10);
        }

        /// <summary>
        /// Determines if the given point lies on the boundary of this UV domain.
        /// </summary>
        /// <param name="point">The point to test.</param>
        /// <param name="tol">The tolerance for the boundary test (default: 1e-10).</param>
        /// <returns><c>true</c> if the point is on the boundary; otherwise, <c>false</c>.</returns>
        public bool IsPoint2dOnBoundary(in IwVector2d point, double tol = 1e-10)
        {
            // The point must lie in the domain with at least one coordinate on a boundary value,
            // so any point along an edge counts, corners included.
            return ContainsPoint2d(point, tol) &&
                   (m_vUInterval.IsValueOnBoundary(point.x, tol) ||
                    m_vVInterval.IsValueOnBoundary(point.y, tol));
        }

        /// <summary>
        /// Determines if a line in the U direction crosses a sea.
        /// </summary>
        /// <param name="dUStart">The start value of U.</param>
        /// <param name="dUEnd">The end value of U.</param>
        /// <returns><c>true</c> if the line crosses the U direction; otherwise, <c>false</c>.</returns>
        public bool IsLineCrossingUPeriod(double dUStart, double dUEnd)
        {
            if (!m_vUInterval.IsPeriodic)
            {
                return false;
            }

            // After normalizing, a segment that stays inside one period keeps its direction. A
            // flip in direction means the segment wrapped past the seam.
            double normalizedStart = m_vUInterval.NormalizeValue(dUStart);
            double normalizedEnd = m_vUInterval.NormalizeValue(dUEnd);

            if ((dUEnd >= dUStart) == (normalizedEnd >= normalizedStart))
            {
                // A segment whose direction is kept can still cross when it is longer than a full
                // period. Example: with period 1, a segment from 0.2 to 1.5 has length 1.3, so it
                // crosses.
                return Math.Abs(dUEnd - dUStart) > UPeriod;
            }
            return true;
        }

        /// <summary>
        /// Determines if a line in the V direction crosses a sea.
        /// </summary>
        /// <param name="dVStart">The start value of V.</param>
        /// <param name="dVEnd">The end value of V.</param>
        /// <returns><c>true</c> if the line crosses the V direction; otherwise, <c>false</c>.</returns>
        public bool IsLineCrossingVPeriod(double dVStart, double dVEnd)
        {
            if (!m_vVInterval.IsPeriodic)
            {
                return false;
            }

            // The same test as for U, applied to the V interval and VPeriod.
            double normalizedStart = m_vVInterval.NormalizeValue(dVStart);
            double normalizedEnd = m_vVInterval.NormalizeValue(dVEnd);

            if ((dVEnd >= dVStart) == (normalizedEnd >= normalizedStart))
            {
                return Math.Abs(dVEnd - dVStart) > VPeriod;
            }
            return true;
        }

        /// <summary>
        /// Normalizes the given point by applying periodic normalization if applicable.
        /// </summary>
        /// <param name="crPoint">The input point to normalize.</param>
        /// <returns>The normalized point.</returns>
        public IwVector2d NormalizePoint(in IwVector2d crPoint)
        {
            double normalizedU = m_vUInterval.NormalizeValue(crPoint.x);
            double normalizedV = m_vVInterval.NormalizeValue(crPoint.y);
            return new IwVector2d(normalizedU, normalizedV);
        }

        /// <summary>
        /// Calculates the trimmed interval of a line within the UV domain.
        /// </summary>
        public void TrimLine2d(IwVector2d rLinePoint, IwVector2d rLineVec, out bool rbFoundInterval, ref IwExtent1d rTrimmedInterval)
        {
            rbFoundInterval = false;
            IwExtent1dBuilder extentBuilder = new();

            // p1 is one vector step along the line, so t measures distance in units of rLineVec. t
            // = 0 is rLinePoint and t = 1 is p1.
            IwVector2d p1 = rLinePoint + rLineVec;

            // Min U boundary
            if (Math.Abs(p1.x - rLinePoint.x) > 1e-10)
            {
                double t = (MinU - rLinePoint.x) / (p1.x - rLinePoint.x);
                IwVector2d pt = rLinePoint + t * rLineVec;
                // The looser 1e-7 tolerance keeps hits at corners, where rounding in t can push
                // the point just outside the domain.
                if (ContainsPoint2d(pt, 1e-7))
                {
                    extentBuilder.AddValue(t);
                }
            }

            // Max U boundary
            if (Math.Abs(p1.x - rLinePoint.x) > 1e-10)
            {
                double t = (MaxU - rLinePoint.x) / (p1.x - rLinePoint.x);
                IwVector2d pt = rLinePoint + t * rLineVec;
                if (ContainsPoint2d(pt, 1e-7))
                {
                    extentBuilder.AddValue(t);
                }
            }

            // Min V boundary
            if (Math.Abs(p1.y - rLinePoint.y) > 1e-10)
            {
                double t = (MinV - rLinePoint.y) / (p1.y - rLinePoint.y);
                IwVector2d pt = rLinePoint + t * rLineVec;
                if (ContainsPoint2d(pt, 1e-7))
                {
                    extentBuilder.AddValue(t);
                }
            }

            // Max V boundary
            if (Math.Abs(p1.y - rLinePoint.y) > 1e-10)
            {
                double t = (MaxV - rLinePoint.y) / (p1.y - rLinePoint.y);
                IwVector2d pt = rLinePoint + t * rLineVec;
                if (ContainsPoint2d(pt, 1e-7))
                {
                    extentBuilder.AddValue(t);
                }
            }

            // No hit on any boundary leaves the builder empty. The out flag then stays false and
            // rTrimmedInterval is left unchanged.
            IwExtent1d? result = extentBuilder.ToExtent();
            if (result.HasValue)
            {
                rbFoundInterval = true;
                rTrimmedInterval = result.Value;
            }
        }
        /// <summary>
        /// Creates a new IwUVDomain from this one with the specified index replaced by the given interval.
        /// </summary>
        /// <param name="idx">The index of the interval to replace. 0 for U, 1 for V.</param>
        /// <param name="min">The minimum value of the new interval.</param>
        /// <param name="max">The maximum value of the new interval.</param>
        /// <returns>A new IwUVDomain with the replaced interval.</returns>
        /// <exception cref="IwException">Thrown if the index is invalid.</exception>
        public IwPeriodicUVDomain GetWithNewInterval(int idx, double min, double max)
        {
            // Only 0 for U and 1 for V are accepted; any other index throws.
            if (idx != 0 && idx != 1)
            {
                throw new IwException("Invalid values in IwPeriodicUVDomain.GetWithNewInterval");
            }

            if (idx == 0)
            {
                // The new interval keeps the period of the interval it replaces, so periodicity is
                // preserved.
                var newInterval = new IwPeriodicExtent1d(min, max, m_vUInterval.Period);
                return new IwPeriodicUVDomain(in newInterval, in m_vVInterval);
            }
            else
            {
                var newInterval = new IwPeriodicExtent1d(min, max, m_vVInterval.Period);
                return new IwPeriodicUVDomain(in m_vUInterval, in newInterval);
            }
        }

        /// <summary>
        /// Creates a new IwUVDomain from this one with the specified index replaced by the given interval.
        /// </summary>
        /// <param name="idx">The index of the interval to replace. 0 for U, 1 for V.</param>
        /// <param name="interval">The new interval.</param>
        /// <returns>A new IwUVDomain with the replaced interval.</returns>
        /// <exception cref="IwException">Thrown if the index is invalid.</exception>
        public IwPeriodicUVDomain GetWithNewInterval(int idx, in IwPeriodicExtent1d interval)
        {
            if (idx != 0 && idx != 1)
            {
                throw new IwException("Invalid values in IwPeriodicUVDomain.GetWithNewInterval");
            }

            if (idx == 0)
            {
                return new IwPeriodicUVDomain(in interval, in m_vVInterval);
            }
            else
            {
                return new IwPeriodicUVDomain(in m_vUInterval, in interval);
            }
        }

        /// <summary>
        /// Evaluate a point in the UV domain using normalized parameters.
        /// </summary>
        /// <param name="dNormalizedU">Normalized U value (0 to 1).</param>
        /// <param name="dNormalizedV">Normalized V value (0 to 1).</param>
        /// <returns>The evaluated UV point.</returns>
        public IwVector2d Evaluate(double dNormalizedU, double dNormalizedV)
        {
            double evaluatedU = m_vUInterval.Evaluate(dNormalizedU);
            double evaluatedV = m_vVInterval.Evaluate(dNormalizedV);
            return new IwVector2d(evaluatedU, evaluatedV);
        }

        /// <summary>
        /// Attempts to compute the union of this UV domain and another, considering periodic intervals.
        /// </summary>
        /// <param name="crOther">Another UV domain to union with.</param>
        /// <returns>The resulting unioned UV domain, if successful; otherwise, null.</returns>
        public IwPeriodicUVDomain? Union(in IwPeriodicUVDomain crOther)
        {
            var unionU = m_vUInterval.Union(crOther.m_vUInterval, 1e-10);
            var unionV = m_vVInterval.Union(crOther.m_vVInterval, 1e-10);

            // Null is returned when either direction fails to union, even if the other direction
            // succeeds.
            if (unionU != null && unionV != null)
            {
                var u = unionU.Value;
                var v = unionV.Value;
                return new IwPeriodicUVDomain(in u, in v);
            }
            return null;
        }

        /// <summary>
        /// Calculates the maximum squared Euclidean distance between this UV domain and another.
        /// </summary>
        /// <param name="crOther">Another UV domain.</param>
        /// <returns>The maximum squared distance.</returns>
        public double MaximumDistanceSquared(in IwPeriodicUVDomain crOther)
        {
            var unionDomain = Union(crOther);

            if (unionDomain == null)
            {
                // When no union exists the result is 0, not an upper bound, so callers cannot tell
                // this case apart from identical point domains.
                return 0.0;
            }

            return unionDomain.Value.DiagonalVector.LengthSquared();
        }

        /// <summary>
        /// Calculates the minimum squared Euclidean distance between this UV domain and another.
        /// </summary>
        /// <param name="crOther">Another UV domain.</param>
        /// <returns>The minimum squared distance.</returns>
        public double MinimumDistanceSquared(in IwPeriodicUVDomain crOther)
        {
            // Separation is measured per axis on the stored Min and Max with no period applied.
            // Boxes that overlap in an axis contribute 0 for that axis.
            double du = 0, dv = 0;

            if (MinU > crOther.MaxU)
            {
                du += MinU - crOther.MaxU;
            }
            if (MaxU < crOther.MinU)
            {
                du += crOther.MinU - MaxU;
            }

            if (MinV > crOther.MaxV)
            {
                dv += MinV - crOther.MaxV;
            }
            if (MaxV < crOther.MinV)
            {
                dv += crOther.MinV - MaxV;
            }

            return du * du + dv * dv;
        }

        /// <summary>
        /// Calculates the maximum Euclidean distance between this UV domain and another.
        /// </summary>
        /// <param name="crOther">Another UV domain.</param>
        /// <returns>The maximum distance.</returns>
        public double MaximumDistance(in IwPeriodicUVDomain crOther)
        {
            return IwMath.Sqrt(MaximumDistanceSquared(crOther));
        }

        /// <summary>
        /// Calculates the minimum Euclidean distance between this UV domain and another.
        /// </summary>
        /// <param name="crOther">Another UV domain.</param>
        /// <returns>The minimum distance.</returns>
        public double MinimumDistance(in IwPeriodicUVDomain crOther)
        {
            return IwMath.Sqrt(MinimumDistanceSquared(crOther));
        }

        /// <summary>
        /// Calculates the minimum Euclidean distance between this UV domain and a single point.
        /// </summary>
        /// <param name="crOther">A 2D point.</param>
        /// <returns>The minimum distance to the point.</returns>
        public double MinimumDistance(in IwVector2d crOther)
        {
            // A point is treated as a zero-size domain with no period.
            var otherDomain = new IwPeriodicUVDomain(crOther, crOther);
            return IwMath.Sqrt(MinimumDistanceSquared(otherDomain));
        }

        /// <summary>
        /// Calculates the minimum squared distance between this UV domain and a single point.
        /// </summary>
        /// <param name="crOther">A 2D point.</param>
        /// <returns>The minimum squared distance to the point.</returns>
        public double MinimumDistanceSquared(in IwVector2d crOther)
        {
            var otherDomain = new IwPeriodicUVDomain(crOther, crOther);
            return MinimumDistanceSquared(otherDomain);
        }

        /// <summary>
        /// Expand this UV domain by an absolute distance respecting periodic intervals.
        /// </summary>
        /// <param name="expansionU">Distance to expand in the U direction.</param>
        /// <param name="expansionV">Distance to expand in the V direction.</param>
        /// <returns>A new IwPeriodicUVDomain expanded by absolute values.</returns>
        public IwPeriodicUVDomain GetAbsoluteExpanded(double expansionU, double expansionV)
        {
            var uInterval = m_vUInterval.GetAbsoluteExpanded(expansionU);
            var vInterval = m_vVInterval.GetAbsoluteExpanded(expansionV);
            return new IwPeriodicUVDomain(in uInterval, in vInterval);
        }

        /// <summary>
        /// Expand this UV domain equally in U and V by an absolute distance.
        /// </summary>
        /// <param name="expansion">Distance to expand equally in all directions.</param>
        /// <returns>A new IwPeriodicUVDomain expanded by absolute value.</returns>
        public IwPeriodicUVDomain GetAbsoluteExpanded(double expansion)
        {
            return GetAbsoluteExpanded(expansion, expansion);
        }

        /// <summary>
        /// Expand this UV domain by a relative scale factor of its diagonal length.
        /// </summary>
        /// <param name="expansionFactor">Relative expansion factor.</param>
        /// <returns>A new IwPeriodicUVDomain expanded relatively.</returns>
        public IwPeriodicUVDomain ExpandRelative(double expansionFactor)
        {
            // The expansion is measured along the full diagonal. Example: a 3 by 4 domain with
            // factor 0.1 expands by 0.5 in both U and V.
            double absoluteExpansion = DiagonalVector.Length() * expansionFactor;
            return GetAbsoluteExpanded(absoluteExpansion);
        }

        /// <summary>
        /// Snaps a point to the boundary of the domain if within a certain percentage.
        /// </summary>
        /// <param name="sPoint">Input UV point.</param>
        /// <param name="dPercent">Percentage tolerance.</param>
        /// <returns>Modified UV point after snapping.</returns>
        public IwVector2d SnapPointToBoundary(IwVector2d sPoint, double dPercent)
        {
            // The tolerance is a percentage of each interval's length. Example: a length of 2 with
            // dPercent 5 gives 0.1.
            double toleranceU = dPercent / 100.0 * UInterval.GetLength();
            double toleranceV = dPercent / 100.0 * VInterval.GetLength();

            IwVector2d normalizedPoint = NormalizePoint(sPoint);

            if (IwMath.AreSame(normalizedPoint.x, Min.x, toleranceU))
            {
                // The snap is worked out on the normalized point, but only the offset is applied
                // to the original point, so the period it lies in is kept.
                sPoint.x -= normalizedPoint.x - Min.x;
            }
            else if (IwMath.AreSame(normalizedPoint.x, Max.x, toleranceU))
            {
                sPoint.x += Max.x - normalizedPoint.x;
            }

            if (IwMath.AreSame(normalizedPoint.y, Min.y, toleranceV))
            {
                sPoint.y -= normalizedPoint.y - Min.y;
            }
            else if (IwMath.AreSame(normalizedPoint.y, Max.y, toleranceV))
            {
                sPoint.y += Max.y - normalizedPoint.y;
            }

            return sPoint;
        }

        public override string ToString()
        {
            StringBuilder sb = new();
            sb.Append("IwPeriodicUVDomain - Min:");
            sb.Append(Min.ToString());
            sb.Append(" Max: ");
            sb.Append(Max.ToString());
            return sb.ToString();
        }

        /// <summary>
        /// Converts to IwExtent2d in a way that will retain the point's original order
        /// even when Min > Max across a periodic boundary.
        /// </summary>
        /// <returns>An IwExtent2d representing this UV domain.</returns>
        public IwExtent2d ConvertToExtent2d()
        {
            IwVector2d min = Min;
            IwVector2d max = Max;

            // For a wrapping interval, Min is moved back one period so the resulting plain extent
            // has Min at or below Max.
            if (min.x > max.x && IsPeriodicU)
            {
                min.x -= (double)UPeriod;
            }
            if (min.y > max.y && IsPeriodicV)
            {
                min.y -= (double)VPeriod;
            }

            // The false argument is passed unchanged to IwExtent2d along with the adjusted Min and
            // Max.
            return new IwExtent2d(in min, in max, false);
        }

        /// <summary>
        /// Get a UV domain with swapped U and V values.
        /// </summary>
        public IwPeriodicUVDomain GetWithSwappedUV()
        {
            // Periods move with their intervals, so a U period becomes the V period.
            return new IwPeriodicUVDomain(in m_vVInterval, in m_vUInterval);
        }

        /// <summary>
        /// Draws the UV domain boundary and the point at UV (0,0).
        /// </summary>
        public void Draw()
        {
            // Draw the zero point
            Gfx.DrawPoint((IwVector3d)Evaluate(0.0, 0.0));

            // trim it slightly for display issues
            double tol = 2e-10;

            // Draw the boundary edges
            Gfx.DrawLine((IwVector3d)Evaluate(0.0, 0.0), (IwVector3d)Evaluate(1.0 - tol, 0.0));
            // Normalized parameters just below 1.0 are used so that the edges on the far side are
            // not evaluated exactly at Max.
            Gfx.DrawLine((IwVector3d)Evaluate(1.0 - tol, 0.0), (IwVector3d)Evaluate(1.0 - tol, 1.0 - tol));
            Gfx.DrawLine((IwVector3d)Evaluate(1.0 - tol, 1.0 - tol), (IwVector3d)Evaluate(0.0, 1.0 - tol));
            Gfx.DrawLine((IwVector3d)Evaluate(0.0, 1.0 - tol), (IwVector3d)Evaluate(0.0, 0.0));
        }

        /// <summary>
        /// Clamps the specified point to the given extent using periodic interval logic.
        /// </summary>
        /// <param name="domain">The UV extent to clamp to (Min = u1,v1, Max = u2,v2).</param>
        /// <param name="point">The point to clamp within the given extent.</param>
        /// <param name="nbClamped">The number of clamped results.</param>
        /// <param name="clamped">Span to store the clamped UV points.</param>
        /// <param name="uPeriod">Optional period for the U coordinate.</param>
        /// <param name="vPeriod">Optional period for the V coordinate.</param>
        /// <param name="uTol">Tolerance for U clamping.</param>
        /// <param name="vTol">Tolerance for V clamping.</param>
        public static void ClampPoint(in IwExtent2d domain, in IwVector2d point, out int nbClamped, Span<IwVector2d> clamped, double? uPeriod, double? vPeriod, double uTol = 1e-10, double vTol = 1e-10)
        {
            IwExtent1d uInterval = domain.GetXInterval();
            IwExtent1d vInterval = domain.GetYInterval();

            // Each coordinate can produce at most two candidates: the clamped value, plus the
            // opposite end when it lies on the seam. This gives at most four combinations.
            Span<double> uValues = stackalloc double[2];
            Span<double> vValues = stackalloc double[2];

            ClampComponent(point.x, uPeriod, uInterval, uTol, out int uClamped, uValues);
            ClampComponent(point.y, vPeriod, vInterval, vTol, out int vClamped, vValues);

            nbClamped = 0;
            // The clamped span must have room for up to four points. Candidates that fall outside
            // the domain are dropped, so nbClamped can be 0.
            for (int uIdx = 0; uIdx < uClamped; uIdx++)
            {
                for (int vIdx = 0; vIdx < vClamped; vIdx++)
                {
                    IwVector2d candidate = new IwVector2d(uValues[uIdx], vValues[vIdx]);

                    if (domain.ContainsPoint2d(candidate, uTol, vTol))
                    {
                        clamped[nbClamped++] = candidate;
                    }
                }
            }
        }

        // Helper clamping method for a single coordinate
        internal static void ClampComponent(double prm, double? period, IwExtent1d interval, double tol, out int nbValues, Span<double> values)
        {
            nbValues = 1;
            values[0] = IwPeriodicExtent1d.ClampValue(interval, prm, period);

            // Only a periodic interval that spans exactly one period (within 1e-10) has its two
            // ends at the same place. A value clamped to either end is then also reported at the
            // other end.
            if (period != null && DoubleCompare.Equal(interval.Length, (double)period, 1e-10))
            {
                if (DoubleCompare.Equal(values[0], interval.Min, tol))
                {
                    nbValues = 2;
                    values[1] = interval.Max;
                }
                else if (DoubleCompare.Equal(values[0], interval.Max, tol))
                {
                    nbValues = 2;
                    values[1] = interval.Min;
                }
            }
        }
    }
}
