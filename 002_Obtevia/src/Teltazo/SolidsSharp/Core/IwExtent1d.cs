using OblaVio.MathUtilities;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Teltazo.SolidsSharp.Core {
    /// <summary>
    /// 1 dimensional extent (also commonly called bounding box).
    /// Basically a closed interval. Min can be greater than Max but it is an error
    /// when used to represent a model extent, minimum knot of a curve, etc.
    /// </summary>
    public readonly struct IwExtent1d {
        /// <summary>
        /// Invariant: _min &lt;= _max unless the values came from the IEnumerable constructor,
        /// which always yields ordered values for non-empty input.
        /// </summary>
        readonly double _min, _max;

        public double Min => _min;

        public double Max => _max;

        public double Mid => (_min + _max) * 0.5;

        public double Length => _max - _min;

        /// <param name="min">extent min</param>
        /// <param name="max">extent max</param>
        /// <param name="canSwap">
        /// whether the constructor is allowed to swap min and max (store values
        /// as given versus store min in Min and max in Max).
        /// Set to false if you have control over the data. This should be safe but still
        /// avoid making this false unless you are sure that min is always <= max.
        /// Set this to true if you don't have control over the data.
        /// </param>
        public IwExtent1d(double min, double max, bool canSwap = false) {
            // A NaN min or max fails this comparison and is stored as given without throwing or
            // swapping.
            if(min > max) {
                if(canSwap) {   //swap to keep our invariant
                    _min = max;
                    _max = min;
                }
                else
                    throw new IwException("Interval min should not be greater than max.");
            }
            else {
                _min = min;
                _max = max;
            }
        }

        /// <param name="value">extracted from a curve for example</param>
        public IwExtent1d(double value) {
            _min = value;
            _max = value;
        }

        /// <param name="values">
        /// for building an extent from a series of values.
        /// Empty input value list is not allowed.
        /// </param>
        public IwExtent1d(IEnumerable<double> values) {
            // Any() enumerates the sequence once and the loop below enumerates it again, so a
            // one-shot or lazily computed sequence may give different values on the second pass.
            if(!values.Any())
                throw new IwException("Cannot initialize interval by empty values.");

            // Starting at the infinities means the first value always replaces both bounds; a
            // single value v gives Min = Max = v.
            _min = double.PositiveInfinity;
            _max = double.NegativeInfinity;
            foreach(double v in values) {
                if(v < _min)
                    _min = v;
                if(v > _max)
                    _max = v;
            }
        }

        /// <summary>
        /// Returns a new extent; the struct is readonly. For [2,5] and 7 the result is [2,7], and
        /// for 3 it stays [2,5].
        /// </summary>
        public IwExtent1d GetWithAddedValue(double value) {
            var min = System.Math.Min(value, _min);
            var max = System.Math.Max(value, _max);
            return new IwExtent1d(min, max);
        }

        public static bool ContainsValue(double min, double max, double value, double tol = 1e-10) {
            return DoubleCompare.GreaterOrEqual(value, min, tol) && DoubleCompare.LessOrEqual(value, max, tol);
        }

        /// <summary>
        /// Is this interval containing a value. From a C++ refactoring, see what we can merge with the other functions.
        /// Original was bContainsNToler_local but I find the function name more indicative.
        /// </summary>
        /// <param name="value">Value to check</param>
        /// <param name="tol">Absolute tolerance, epsilon</param>
        public bool ContainsValue(double value, double tol = 1e-10) {
            return ContainsValue(_min, _max, value, tol);
        }

        /// <summary>
        /// Is this interval containing a value and the containing value is not on the bounds.
        /// </summary>
        public bool ContainsValueNotOnBoundary(double value, double tol = 1e-10) {
            return DoubleCompare.Greater(value, _min, tol) && DoubleCompare.Less(value, _max, tol);
        }

        /// <summary>
        /// Is this interval containing a value on its bounds computed with tolerance.
        /// </summary>
        public bool IsValueOnBoundary(double value, double tol = 1e-10) {
            return DoubleCompare.Equal(value, _min, tol) || DoubleCompare.Equal(value, _max, tol);
        }

        public double ClampValue(double value) {
            // No tolerance is used here, unlike the containment checks. For [2,5], 1 gives 2, 6
            // gives 5 and 3 gives 3.
            return (value < _min) ? _min : (value > _max) ? _max : value;
        }

        /// <returns>
        /// Actual parameter in this extent given a normalized parameter which should be in [0,1].
        /// </returns>
        public double Evaluate(double normalizedParameter) {
            // Values outside [0,1] are not clamped and extrapolate. For [2,6], 0.5 gives 4 and 1.5
            // gives 8.
            return _min + normalizedParameter * (_max - _min);    
        }

        public bool AreDisjoint(in IwExtent1d other, double tol = 1e-10) {
            return DoubleCompare.Greater(_min, other.Max, tol) || DoubleCompare.Less(_max, other.Min, tol);
        }

        /// <summary>
        /// Is this interval is fully contained by other.
        /// </summary>
        public bool IsContainedBy(in IwExtent1d other, double tol = 1e-10) {
            return DoubleCompare.LessOrEqual(other.Min, _min, tol) && DoubleCompare.GreaterOrEqual(other.Max, _max, tol);
        }

        /// <returns>
        /// Minimum distance between this instance and another interval. 0 if they overlap.
        /// </returns>
        public double MinimumDistance(in IwExtent1d other) {
            if(_min > other.Max)
                return _min - other.Max;
            if(_max < other.Min)
                return other.Min - _max;
            return 0.0;
        }

        public double MinimumDistance(double value) {
            if(value > _max)
                return value - _max;
            if(value < _min)
                return _min - value;
            return 0.0;
        }

        public IwExtent1d Union(in IwExtent1d other) {
            return new IwExtent1d(System.Math.Min(_min, other.Min), System.Math.Max(_max, other.Max));
        }

        public IwExtent1d? Intersect(in IwExtent1d other) {
            // Tolerance 0 means extents that just touch (for example [0,1] and [1,2]) still
            // intersect, giving the degenerate extent [1,1].
            if(AreDisjoint(other, 0.0))
                return null;

            return new IwExtent1d(System.Math.Max(_min, other.Min), System.Math.Min(_max, other.Max));
        }

        /// <param name="expansion">What we should add to this extent. Should not be negative.</param>
        public IwExtent1d GetExpanded(double expansion) {
            if(expansion < 0)
                throw new IwException("Expansion should not be negative.");

            // A zero expansion returns an equal extent; [2,5] expanded by 1 gives [1,6].
            return new IwExtent1d(_min - expansion, _max + expansion);
        }

        /// <param name="parameter">Parameter in this interval.</param>
        /// <returns>normalized parameter (normalized to [0,1]).</returns>
        public double GetNormalizedParameter(double parameter) {
            // A zero-length extent divides by zero, giving an infinity or NaN instead of throwing.
            // For [2,6], 4 gives 0.5.
            return (parameter - _min) / (_max - _min);
        }

        /// <param name="numSpans">How many spans to divide this interval in.</param>
        /// <param name="knots">Output evenly spaced knots in this range.</param>
        public void SampleIntervalUniformly(int numSpans, List<double> knots) {
            // The list is cleared first, so earlier contents are lost. numSpans + 1 knots are
            // produced; numSpans 4 on [0,1] gives 0, 0.25, 0.5, 0.75, 1.
            knots.Clear();
            // numSpans 0 divides 0 by 0, so the single knot is NaN; a negative count adds nothing.
            for(int i = 0; i <= numSpans; ++i)
                knots.Add(Evaluate(((double)i) / numSpans));
        }

        public double SnapToEnd(double value, double snapPercentInDecimal) {
            // The snap distance is relative to Length. For [0,10] and 0.02 it is 0.2, so 0.15
            // snaps to 0 and 9.9 snaps to 10.
            double snapDistance = Length * snapPercentInDecimal;    //eg 2% of length

            // The min end is tested first, so on a very short extent where both ends are within
            // reach, min wins.
            if(DoubleCompare.LessOrEqual(value, _min, snapDistance))
                return _min;
            if(DoubleCompare.GreaterOrEqual(value, _max, snapDistance))
                return _max;

            return value;
        }

        public override string ToString() {
            var sb = new StringBuilder();

            sb.Append("IwExtent1d: Min = ");
            sb.Append(_min);
            sb.Append(" Max = ");
            sb.Append(_max);
            return sb.ToString();
        }
    }
}
