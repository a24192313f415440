using MathUtilities = OblaVio.MathUtilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Teltazo.SolidsSharp.Core
{
    public static class PeriodicExtentUtils
    {
        public static double Normalize(double value, double? period = null, bool openRightEnd = true)
        {
            if (!period.HasValue) return value;
            // Values already in range return untouched, avoiding rounding from the division below.
            if ((openRightEnd && value >= 0 && value < period) || (!openRightEnd && value >= 0 && value <= period))
                return value;
            // Casting to int truncates toward zero, so negatives need one extra period subtracted.
            // Example: value -30, period 360 gives (int)(-0.083) = 0, sign -1, result -30 + 360 =
            // 330.
            int sign = value < 0 ? -1 : 0;
            double result = value - ((int)(value / period.Value) + sign) * period.Value;
            // With an open right end the period itself maps back to 0, so 720 with period 360
            // yields 0, never 360.
            if (openRightEnd && result == period.Value)
                result = 0;
            return result;
        }
        public static double MinDistanceBetweenNormalized(double normValue, double normEnd, double period)
        {
            double dist = Math.Abs(normEnd - normValue);
            // Distance on a circle is the shorter way round: 10 and 350 with period 360 are 20
            // apart, not 340.
            return Math.Min(dist, period - dist);
        }
        public static double CloserToGiven(double valueToOffset, double value, double period)
        {
            // Shifts by whole periods only, truncated toward zero, so the result stays within one
            // period of value on either side.
            int iPeriod = (int)((valueToOffset - value) / period);
            return valueToOffset - iPeriod * period;
        }

    }
    internal struct IwPeriodicExtentBuilder
    {
        IwExtent1dBuilder _builder;
        double? _period;

        public IwPeriodicExtentBuilder(IwExtent1d interval, double? period = null)
        {
            // if the period of the domain is smaller than the interval we cannot use it 
            if (period != null)
            {
                // An interval longer than one period is cut to exactly one period starting at Min,
                // since anything more covers the domain repeatedly.
                if (MathUtilities.DoubleCompare.Greater(interval.Length, period.Value))
                    interval = new IwExtent1d(interval.Min, interval.Min + period.Value);
                if (interval.Min < 0 || interval.Min > period)
                {
                    // Min is moved into the base period and Max is shifted by the same amount, so
                    // the length is kept and Max may end up above the period.
                    double val = PeriodicExtentUtils.Normalize(interval.Min, period);
                    double diff = interval.Min - val;
                    interval = new IwExtent1d(val, interval.Max - diff);
                }

            }
            _builder = new IwExtent1dBuilder(in interval);

            _period = period;
        }
        public IwPeriodicExtentBuilder(double? period = null)
        {
            _builder = default;
            _period = period;
        }

        public void Add(double value)
        {
            double normalized = PeriodicExtentUtils.Normalize(value, _period);
            if (!_builder.IsValid || _period == null)
            {
                _builder.AddValue(normalized);
                return;
            }

            // Valid was checked above, so the extent exists here.
            IwExtent1d current = _builder.ToExtent()!.Value;

            double bestDist = double.PositiveInfinity;
            int bestPeriod = 0;
            // Tries the normalized value in the previous, same and next period and keeps whichever
            // lies nearest the current extent, so the extent grows across 0 instead of jumping the
            // whole period. Example: extent (350, 370), value 5 normalizes to 5, and 5 + 360 = 365
            // is inside, so distance 0 wins.
            foreach (int i in stackalloc[] { -1, 0, 1 })
            {
                double dist = current.MinimumDistance(normalized + i * _period.Value);
                // Strict less-than means on a tie the earliest candidate in -1, 0, 1 order is
                // kept.
                if (dist < bestDist)
                {
                    bestPeriod = i;
                    bestDist = dist;
                }
            }

            _builder.AddValue(normalized + bestPeriod * _period.Value);


        }

        public readonly IwPeriodicExtent1d? ToPeriodicExtent()
        {
            IwExtent1d? extent = _builder.ToExtent();
            if (extent == null)
                return null;
            return new IwPeriodicExtent1d(extent.Value, _period);
        }



    }

    public readonly struct IwPeriodicExtent1d
    {
        readonly double _min, _max;
        readonly double? _period;
        readonly bool _fullPeriod;
        public bool IsPeriodic
        {
            get { return _period != null; }
        }
        public double? Period
        {
            get { return _period; }
        }
        public bool IsFullPeriod
        {
            get { return _fullPeriod; }
        }
        public double Min => _min;

        public double Max => _max;
        public double Mid
        {
            get
            {
                // Max at or below Min means the extent wraps through 0. Example: (300, 60), period
                // 360 gives (300 + 360 + 60) / 2 = 360, which is not above the period, so 360 is
                // returned.
                if (IsPeriodic && Max <= Min)
                {
                    double to_return = (Min + _period!.Value + Max) * 0.5;
                    return to_return > _period!.Value ? to_return - _period!.Value : to_return;
                }
                else
                {
                    return (Max + Min) * 0.5;
                }
            }
        }
        public IwPeriodicExtent1d(double min, double max, double? period)
        {
            if (period != null && MathUtilities.DoubleCompare.LessOrEqual(period.Value, 0))
                throw new IwException("Invalid values in IwPeriodicExtent1d ctor");
            if (period == null && min > max)
                throw new IwException("Invalid values in IwPeriodicExtent1d ctor");
            _period = period;
            _fullPeriod = false;
            if (_period != null)
            {
                // Full coverage is decided from the raw span before normalizing, because
                // afterwards min and max may coincide and the span would be lost.
                _fullPeriod = MathUtilities.DoubleCompare.GreaterOrEqual(Math.Abs(max - min), _period.Value);
                min = PeriodicExtentUtils.Normalize(min, period);
                // Max uses a closed right end so an extent ending exactly at the period keeps it
                // as Max instead of collapsing to 0.
                max = PeriodicExtentUtils.Normalize(max, period, false);
                if (MathUtilities.DoubleCompare.Zero(max)) //as it is a periodic extent, it does not matter. 
                {
                    // A Max of zero is read as the period when the extent is full or when Min is
                    // above it, so (270, 0) becomes (270, 360) and never wraps.
                    if (_fullPeriod || MathUtilities.DoubleCompare.Greater(min, max)) max = _period.Value;
                }
                // A full period whose ends normalize to the same point gets Max one period above
                // Min so the span stays visible.
                if (MathUtilities.DoubleCompare.Equal(max, min) && _fullPeriod)
                    max = min + _period.Value;
            }

            _min = min;
            _max = max;


        }

        /// <summary>
        /// Constructs a periodic range with a specific period, 
        /// between 0 (inclusive) and period (exclusive)
        /// </summary>
        /// <param name="period"></param>
        public IwPeriodicExtent1d(double period) : this(0, period, period)
        {
        }

        /// <summary>
        /// Constructs a non-periodic range between min and max
        /// </summary>
        public IwPeriodicExtent1d(double min, double max) : this(min, max, null)
        {

        }
        public IwPeriodicExtent1d(in IwExtent1d interval, double? period = null)
            : this(interval.Min, interval.Max, period)
        {
        }

        /// <summary>
        /// Creates a non-periodic IwExtent1d and go
        /// from the beginning of the period
        /// </summary>
        /// <returns>IwExtent1d interval containing the portion of the range that extends from start of the period</returns>
        public IwExtent1d ToNonPeriodic()
        {
            if (Min <= Max)
                return new IwExtent1d(Min, Max);
            else
            {
                // For a wrapped extent, Max is lifted one period so the result is increasing:
                // (300, 60) with period 360 becomes (300, 420).
                return new IwExtent1d(Min, Max + _period!.Value);
            }
        }

        /// <summary>
        /// Creates a negative non-periodic IwExtent1d going 
        /// towards the negative part of the period
        /// </summary>
        /// <returns>IwExtent1d interval containing the portion of the range that extends from start of the period</returns>
        public IwExtent1d ToNegativeNonPeriodic()
        {
            if (Min <= Max)
                return new IwExtent1d(Min, Max);
            else
            {
                // Same as ToNonPeriodic but Min is lowered instead: (300, 60) becomes (-60, 60).
                return new IwExtent1d(Min - _period!.Value, Max);
            }
        }
        /// <summary>
        /// Gets the inverted interval
        /// </summary>
        /// <returns>IwExtent1d interval inverted</returns>
        public IwPeriodicExtent1d GetInvertedInterval()
        {
            if (_fullPeriod)
                return this;

            if (_period == null)
                return new IwPeriodicExtent1d(-_max, -_min, Period); // (0, 100) -> (-100, 0), shouldn't be changed to (0, 100)
            // Periodic inversion reflects about the period, so with period 100, (0, 100) maps onto
            // itself and (10, 30) becomes (70, 90).
            return new IwPeriodicExtent1d(_period.Value - _max, _period.Value - _min, Period); // (0, 100) -> (0, 100)!!!
        }

        public double ClampValue(double value, bool normalize = false)
        {
            if (ContainsValue(value))
                return value;

            if (!IsPeriodic)
                return new IwExtent1d(_min, _max).ClampValue(value);

            double normalized = PeriodicExtentUtils.Normalize(value, IsPeriodic ? Period : null);
            // Distances to both ends are measured the short way round the circle, so a value just
            // past 0 can clamp to a Max near the period.
            double dist_min = PeriodicExtentUtils.MinDistanceBetweenNormalized(normalized, _min, _period!.Value);
            double dist_max = PeriodicExtentUtils.MinDistanceBetweenNormalized(normalized, _max, _period!.Value);


            // On a tie, Max wins.
            if (dist_min < dist_max)
                return PeriodicExtentUtils.CloserToGiven(_min, value, _period!.Value);
            else
            {
                return PeriodicExtentUtils.CloserToGiven(_max, value, _period!.Value);
            }
        }


        public static double ClampValue(in IwExtent1d interval, double value, double? period)
        {
            if (period == null)
                return interval.ClampValue(value);

            var period_extent = new IwPeriodicExtent1d(interval.Min, interval.Max, period!.Value);

            // Each end of the interval is tried as the anchor for shifting value by whole periods,
            // because an interval extending past one period can hold the value at either shift.
            var closest1 = period_extent.FindClosest(interval.Min, value);

            double dist1 = 0;
            if (interval.ContainsValue(closest1, 1e-10))
            {
                // In a full-period interval Min and Max are the same point on the circle; returns
                // whichever lies nearer the raw value.
                if (MathUtilities.DoubleCompare.Equal(closest1, interval.Min) && period_extent.IsFullPeriod
                    && Math.Abs(interval.Max - value) < Math.Abs(interval.Min - value))
                    return interval.Max;
                else
                    return closest1;
            }
            else
            {
                // Distance is to the nearer end of the interval, which decides between the two
                // candidates below.
                dist1 = Math.Min(Math.Abs(interval.Min - closest1), Math.Abs(interval.Max - closest1));
            }

            var closest2 = period_extent.FindClosest(interval.Max, value);
            double dist2 = 0;
            if (interval.ContainsValue(closest2, 1e-10))
            {
                if (MathUtilities.DoubleCompare.Equal(closest2, interval.Max) && period_extent.IsFullPeriod
                    && Math.Abs(interval.Min - value) < Math.Abs(interval.Max - value))
                    return interval.Min;
                else
                    return closest2;
            }
            else
            {
                dist2 = Math.Min(Math.Abs(interval.Min - closest2), Math.Abs(interval.Max - closest2));
            }

            // On a tie the Max-anchored candidate is used; either way it is clamped into the
            // interval.
            if (dist1 < dist2)
                return interval.ClampValue(closest1);
            else
                return interval.ClampValue(closest2);


        }

        public bool ContainsValue(double value, double dTolerance = 1e-10)
        {
            if (IsFullPeriod)
                return true;
            if (!IsPeriodic)
                return IwExtent1d.ContainsValue(_min, _max, value, dTolerance);

            value = NormalizeValue(value);
            // A wrapped extent covers [min, period] and [0, max] together.
            if (_min > _max) //then we are between:0 and min && max and the period
            {
                return IwExtent1d.ContainsValue(_min, _period!.Value, value, dTolerance)
                    || IwExtent1d.ContainsValue(0, _max, value, dTolerance);
            }
            else
            {
                if (IwExtent1d.ContainsValue(_min, _max, value, dTolerance))
                    return true;


                // case where (0-100) and value = 0, value =100
                if ((MathUtilities.DoubleCompare.Equal(value, _period!.Value, dTolerance) && MathUtilities.DoubleCompare.Zero(_min, dTolerance))
                 || (MathUtilities.DoubleCompare.Equal(_max, _period!.Value, dTolerance) && MathUtilities.DoubleCompare.Zero(value, dTolerance)))
                    return true;

                return false;
            }

        }

        public double FindClosest(double dValueToFind, double dValueToOffset)
        {
            if (!IsPeriodic)
            {
                return dValueToOffset;
            }

            var normalized = NormalizeValue(dValueToOffset);
            // The normalized value is placed in the same period as the target, then one period
            // either side is also tried.
            var setPeriodOfValue = SetPeriodOf(normalized, GetPeriodOf(dValueToFind));

            // Ties go to the shifted candidate, so a value exactly halfway resolves upward first.
            if (MathUtilities.DoubleCompare.GreaterOrEqual(Math.Abs(setPeriodOfValue - dValueToFind),
                Math.Abs(setPeriodOfValue + _period!.Value - dValueToFind)))
            {
                return setPeriodOfValue + _period!.Value;
            }

            if (MathUtilities.DoubleCompare.GreaterOrEqual(Math.Abs(setPeriodOfValue - dValueToFind),
                Math.Abs(setPeriodOfValue - _period!.Value - dValueToFind)))
            {
                return setPeriodOfValue - _period!.Value;
            }

            return setPeriodOfValue;
        }

        public int GetPeriodOf(double value)
        {
            if (!IsPeriodic) return 0;
            // Truncation toward zero undercounts negatives, so one is subtracted: -30 with period
            // 360 is period -1. Exactly -360 is also decremented, giving -2.
            int inverter = (int)(value / _period!.Value);
            if (!MathUtilities.DoubleCompare.NonNegative(value))
                inverter--;
            return inverter;
        }
        public double SetPeriodOf(double dValue, int iPeriod)
        {
            if (IsPeriodic)
                return dValue + _period!.Value * iPeriod;
            return dValue;
        }
        public bool IsValueOnBoundary(double dValue)
        {
            return IsValueOnBoundary(dValue, 1e-10);
        }
        public bool IsValueOnBoundary(double dValue, double d1dTolerance)
        {
            if (IsFullPeriod) return false;
            const double dMinToleranceFactor = 1e-10;
            // The tolerance is never below 1e-10 times (1 + period), so it scales with large
            // periods.
            double dTol = dMinToleranceFactor * (1 + _period ?? 0);
            if (d1dTolerance < dTol)
                d1dTolerance = dTol;

            bool bMinOnThis = Math.Abs(dValue - _min) < d1dTolerance;
            bool bMaxOnThis = Math.Abs(dValue - _max) < d1dTolerance;
            if (IsPeriodic)
            {
                // check also if following the parameter beyond the boundary (+/-Pi) you hit a knot point
                if (dValue < d1dTolerance || _period!.Value - dValue < d1dTolerance)
                {
                    if (_min < d1dTolerance || _period!.Value - _min < d1dTolerance)
                        bMinOnThis = true;
                    if (_max < d1dTolerance || _period!.Value - _max < d1dTolerance)
                        bMaxOnThis = true;
                }
            }
            if (bMinOnThis || bMaxOnThis)
                return true;
            return false;

        }

        public double Evaluate(double dNormalizedParameter)
        {
            if (!IsPeriodic)
                return new IwExtent1d(_min, _max).Evaluate(dNormalizedParameter); ;
            // A zero-length extent returns Min for every parameter.
            if (GetLength() == 0)
                return _min;

            // A wrapped extent is evaluated across 0 by adding the period to Max, then the result
            // is folded back. Example: (300, 60), period 360, t = 0.5 gives 300 + 0.5 * 120 = 360,
            // returned as 0.
            double extrater2 = _min < _max ? 0 : _period!.Value;
            var par = _min + dNormalizedParameter * (_max + extrater2 - _min);
            par = NormalizeValue(par);
            if (par == _period!.Value)
                par = 0;
            return par;
        }

        public double GetTrimMax()
        {
            double trim = _max;
            if (IsPeriodic)
            {
                // Periodic extents report an effectively unbounded trim range, so trimming never
                // cuts a wrapped parameter; non-periodic ones trim to their own bounds.
                trim = 1.7976931348623158e+307;
            }
            return trim;

        }
        public double GetTrimMin()
        {
            double trim = _min;
            if (IsPeriodic)
            {
                trim = -1.7976931348623158e+307;
            }
            return trim;

        }






        /// <summary>
        /// Gets whether this contains another range
        /// </summary>
        /// <param name="crOther">The range tested for containment</param>
        /// <param name="tol">The calculation tolerance</param>
        /// <returns>Contained or not</returns>
        public bool IsContainedBy(in IwPeriodicExtent1d crOther,
          double tol = 1e-10)
        {
            // quick exit if type differs
            if (IsPeriodic != crOther.IsPeriodic)
                return false;

            // quick exit if periods differs 
            if (IsPeriodic && !MathUtilities.DoubleCompare.Zero(Math.Abs(_period!.Value - crOther._period!.Value), tol))
                return false;

            // && binds tighter than ||, so a full-period other contains everything, and otherwise
            // identical ends do.
            if (crOther.IsFullPeriod || IwMath.AreSame(_min, crOther._min) && IwMath.AreSame(_max, crOther._max))
                return true;

            // see if the test interval contains both our start and end points
            if (crOther.ContainsValue(_min) && crOther.ContainsValue(_max))
            {
                // Hack!!!!!
                double dLength = GetLength() + crOther.GetLength();
                // ?? binds looser than -, so a non-periodic extent gives dLength itself, not
                // dLength - 0.
                double dDiff = dLength - Period ?? 0;
                // When the lengths add up to one period and each holds the other's ends, the two
                // are complements; the midpoint tells which one holds this.
                if (Math.Abs(dDiff) < 2 * tol)
                {
                    double dMid = Evaluate(0.5);
                    if (crOther.ContainsValue(dMid))
                        return true;
                    else
                        return false;
                }
                else
                {
                    // When each holds the other's ends without being complements, together they
                    // wrap the circle and this is not inside crOther.
                    if (ContainsValue(crOther.Min) && ContainsValue(crOther.Max))
                        return false;
                    return true;
                }
            }
            else
            {
                // when both limits are not contained in "this", return false
                return false;
            }       
        }
        /// <summary>
        /// Determines whether or not two ranges are disjoint - i.e. do they not intersect anywhere
        /// </summary>
        /// <param name="crOther">The second range</param>
        /// <param name="dTolerance">The tolerance with which to perform the calculations, default IW_GEOM_DEFAULT_TOLERANCE</param>
        /// <returns>True if the ranges are disjoint</returns>
        public bool AreDisjoint(IwPeriodicExtent1d crOther, double? dTolerance = default)
        {
            // quick exit if type differs
            if (IsPeriodic != crOther.IsPeriodic)
                return true;

            // The default tolerance scales with the period but never drops below 1e-10.
            dTolerance ??= Math.Max(_period.GetValueOrDefault() * 1e-10, 1e-10);

            // quick exit if periods differs 
            if (IsPeriodic && !MathUtilities.DoubleCompare.Zero(Math.Abs(_period!.Value - crOther._period!.Value), dTolerance.Value))
                return true;

            // if this one is a closed range, then they cannot be disjoint!
            // test also the other option crOther is a closed range (2nd check)
            if (IsFullPeriod)
                return false;
            if(crOther.IsFullPeriod)
                return false;

            // check the boundaries of crOther to see if any are contained in this
            if (crOther.ContainsValue(_min, dTolerance.Value))
                return false;
            if (crOther.ContainsValue(_max, dTolerance.Value))
                return false;
            //if my range is inside of other
            if (crOther.IsContainedBy(this))
                return false;

            return true;
        }



        /// <summary>
        /// Produce a range which is the union unification of this and crOther
        /// </summary>
        /// <param name="crOther">The range to be unioned with this range</param>
        /// <param name="tol">The calculation tolerance</param>
        /// <returns>A range which is the union unification of this and crOther, or null if this could not be achieved.</returns>
        public IwPeriodicExtent1d? Union(in IwPeriodicExtent1d crOther, double tol = 1e-10)
        {
            // quick exit if type differs
            if (IsPeriodic != crOther.IsPeriodic)
                return null;

            // quick exit if periods differs 
            if (IsPeriodic && !MathUtilities.DoubleCompare.Equal(_period!.Value, crOther._period!.Value, 1e-10))
                return null;

            if (!IsPeriodic)
            {
                IwExtent1d non_periodic_extent1 = new IwExtent1d(_min, _max);
                IwExtent1d non_periodic_extent2 = new IwExtent1d(crOther._min, crOther._max);
                var extent1d = non_periodic_extent1.Union(non_periodic_extent2);
                // Non-periodic extents are united as plain intervals, with no wrap.
                return new IwPeriodicExtent1d(extent1d);
            }

            if (this.AreDisjoint(crOther, tol))
                return null;
            if(IsFullPeriod)
                return this;
            if (crOther.IsFullPeriod)
                return crOther;
            if (IsContainedBy(crOther, tol))
                return crOther;
            if (crOther.IsContainedBy(this, tol))
                return this;

            // If crOther holds both its ends inside this without either containing the other, the
            // two cover the circle together.
            if (ContainsValue(crOther._min, tol) && ContainsValue(crOther._max, tol))
                return new IwPeriodicExtent1d(_period!.Value);

            bool otherMinOnThis = IsValueOnBoundary(crOther._min, tol);
            bool otherMaxOnThis = IsValueOnBoundary(crOther._max, tol);

            if (otherMinOnThis && otherMaxOnThis)
                return new IwPeriodicExtent1d(_period!.Value);
            // The ends touch at one point only, so the union runs from this Min to the other's
            // Max.
            if (otherMinOnThis && !ContainsValue(crOther._max, tol))
                return new IwPeriodicExtent1d(_min, crOther._max, _period);

            if (otherMaxOnThis && !ContainsValue(crOther._min, tol))
                return new IwPeriodicExtent1d(crOther._min, _max, _period);



            //New test, we want to see if the union around the 0 crosses
            var minRange = new IwPeriodicExtent1d(_min, crOther._max, _period);

            return minRange.ContainsValue(_max, tol) ? minRange : new IwPeriodicExtent1d(crOther._min, _max, _period);
        }

        /// <summary>
        /// Creates a new extent expanded as specified
        /// </summary>
        /// <param name="expansion">The expansion added to both sides of the extent</param>
        /// <returns>Expanded Extent</returns>
        public IwPeriodicExtent1d GetAbsoluteExpanded(double expansion)
        {

            if (!IsPeriodic)
            {
                return new IwPeriodicExtent1d(Min - expansion, Max + expansion);
            }
            else
            {
                // if the expansion goes around the clock
                if (MathUtilities.DoubleCompare.GreaterOrEqual(GetLength() + 2 * expansion, _period!.Value))
                    return new IwPeriodicExtent1d(_period!.Value); // (0 - period)

                return new IwPeriodicExtent1d(Min - expansion, Max + expansion, Period);
            }

        }

        public IwPeriodicExtent1d GetShifted(double shift)
        {
            // The constructor normalizes the shifted ends, so a periodic shift may wrap.
            return new IwPeriodicExtent1d(Min + shift, Max + shift, Period);
        }
        public double GetLength()
        {
            const double dMinToleranceFactor = 1e-10;
            double period_factor = dMinToleranceFactor * (this._period ?? 0);

            if (IsFullPeriod)
                return _period!.Value;

            // the max is the starting point, no length!
            // like in 180 - 180.  (0 length or 0 -> 360, (-180 -> -180)
            double length = _max - _min;
            // Lengths within 1e-10 of the period count as zero, as for an extent like (180, 180).
            if (Math.Abs(length) < period_factor)
                return 0;
            // A wrapped extent measures across 0: (45, 20) with period 360 gives 335.
            if (length < 0) // (45 -> 20)
                length += _period!.Value;
            // check it is not close to the Max
            if (Math.Abs(length) < period_factor)
                return 0;
            return length;
        }

        // Positions expressed in range values.  It it does not fall within the range,
        // and the range is periodic, then it is a range on each side of the 0 position..for now
        // we just go to the shortest distance
        [Obsolete("This is not normalized rather than only the difference between max and min that you can get with method GetLength")]
        public double GetNormalized(double param)
        {
            double length = GetLength();

            if (!IsPeriodic || Max > Min || param > Max)
                return (param - Min) / length;

            // then it is on the negative side  (Max, Min)
            return (param - (_min - _period!.Value)) / length;
        }
        public double NormalizeValue(double dValue)
        {
            if (!IsPeriodic) return dValue;
            const double dMinToleranceFactor = 1e-10;
            double dTol = dMinToleranceFactor * _period!.Value;
            // from the value to the period and +dTol
            if (dValue < _period!.Value - dTol && dTol <= dValue)
                return dValue;
            // Values within tolerance of 0 or the period snap to that end, and the period is kept
            // as the period, not turned into 0.
            if (Math.Abs(dValue) < dTol)
                return 0;

            if (Math.Abs(dValue - _period!.Value) < dTol)
                return _period!.Value;

            // this will check any value outside the range between period and -period, 
            // in which case we have to retrieves the remainder
            double dVal = Math.IEEERemainder(dValue, _period!.Value);
            if (dVal < 0)
                dVal += _period!.Value;
            else if (dVal == 0)
                dVal = (dValue >= _period!.Value) ? _period!.Value : 0.0;
            return dVal;
        }

        public bool Equal(in IwPeriodicExtent1d other, double tol = 1e-10)
        {
            // Ends are compared first, so extents that differ in kind but share ends still fail on
            // the checks below.
            if (!MathUtilities.DoubleCompare.Equal(Min, other.Min, tol) ||
                !MathUtilities.DoubleCompare.Equal(Max, other.Max, tol))
                return false;
            if (IsPeriodic != other.IsPeriodic)
                return false;
            if (IsPeriodic)
            {
                if (_fullPeriod != other._fullPeriod || !MathUtilities.DoubleCompare.Equal(_period!.Value, other._period!.Value))
                    return false;
            }
            return true;
        }


        /// <summary>
        /// Create a nice string representation
        /// </summary>
        public override string ToString()
        {

            StringBuilder sb = new StringBuilder();
            if (!IsPeriodic)
                sb.Append(string.Format("({0}, {1}), non periodic",
                  Min, Max));
            else
                sb.Append(string.Format("({0}, {1}), Period = {2}",
                  Min, Max, Period));

            return sb.ToString();
        }
    }


    internal struct IwPeriodicDomainBuilder
    {

        #region Members
        IwPeriodicExtentBuilder _uBuilder;
        IwPeriodicExtentBuilder _vBuilder;
        #endregion
        #region Construction
        public IwPeriodicDomainBuilder(double? uPeriod, double? vPeriod)
        {
            _uBuilder = new IwPeriodicExtentBuilder(uPeriod);
            _vBuilder = new IwPeriodicExtentBuilder(vPeriod);
        }
        #endregion

        #region methods


        public void Add(in IwVector2d point)
        {
            _uBuilder.Add(point.x);
            _vBuilder.Add(point.y);
        }
        public void Add(IList<IwVector2d> points)
        {
            foreach (var point in points)
                Add(in point);
        }
        public readonly IwPeriodicUVDomain? ToDomain()
        {
            var u = _uBuilder.ToPeriodicExtent();
            var v = _vBuilder.ToPeriodicExtent();
            // The domain needs samples on both axes; with no points either builder is empty and
            // null is returned.
            if (u == null || v == null)
                return null;
            return new IwPeriodicUVDomain(u.Value, v.Value);
        }

        #endregion
    }
}
