/*
 * Closed interval [Min, Max] carrying an exact Value inside it, so a computation tracks both a
 * nominal result and its bounds. Every operator builds its result through the three-argument
 * constructor, which reorders bounds and repairs a value lying outside them, so results keep Min
 * <= Value <= Max when inputs are finite. Arithmetic follows interval rules: sums add like bounds,
 * differences pair opposite bounds, products take the extremes of the four bound products, and
 * division multiplies by the reciprocal.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace Teltazo.SolidsSharp.Core;

/// <summary>
/// Interval arithmetic type class augmented with an exact value.
/// </summary>
public readonly struct IwInterval(double value) : IEquatable<IwInterval>
{
    /// <summary>
    /// Primary-constructor initializers make a degenerate interval where all three fields equal the
    /// value; the three-argument constructor chains here and then overwrites them.
    /// </summary>
    private readonly double _min = value;
    private readonly double _value = value;
    private readonly double _max = value;

    public double Min => _min;
    public double Value => _value;
    public double Max => _max;

    /// <summary>
    /// Bounds given in either order are accepted; a value outside them is reported and replaced by
    /// the midpoint, e.g. (3, 10, 1) becomes min 1, max 3 and value 2.
    /// </summary>
    public IwInterval(double min, double value, double max) : this(value)
    {
        if (max <= min)
        {
            (min, max) = (max, min);
        }
        if (value < min || value > max)
        {
            IwAssert.Fails("incorrect interval");
            value = (max + min) / 2;
        }

        (_min, _value, _max) = (min, value, max);
    }

    /// <summary>
    /// Builds [value - tol, value, value + tol]; a negative tol still yields ordered bounds through
    /// the constructor's swap.
    /// </summary>
    public static IwInterval FromTolerantValue(double value, double tol) => new IwInterval(value - tol, value, value + tol);

    /// <summary>
    /// ********************
    /// Arithmetic operators
    /// ********************
    /// </summary>

    public static IwInterval operator +(IwInterval interval) => interval;
    /// <summary>
    /// Negated bounds arrive reversed and the constructor swaps them back, so [1, 2, 3] becomes
    /// [-3, -2, -1].
    /// </summary>
    public static IwInterval operator -(IwInterval interval) => new IwInterval(-interval.Min, -interval.Value, -interval.Max);
    public static IwInterval operator +(IwInterval left, IwInterval right) => new IwInterval(left.Min + right.Min, left.Value + right.Value, left.Max + right.Max);
    /// <summary>
    /// Opposite bounds pair up to give the widest range: [1, 2, 3] - [0, 1, 2] gives [-1, 1, 3].
    /// </summary>
    public static IwInterval operator -(IwInterval left, IwInterval right) => new IwInterval(left.Min - right.Max, left.Value - right.Value, left.Max - right.Min);
    public static IwInterval operator +(IwInterval interval, double scalar) => new IwInterval(interval.Min + scalar, interval.Value + scalar, interval.Max + scalar);
    public static IwInterval operator +(double scalar, IwInterval interval) => new IwInterval(interval.Min + scalar, interval.Value + scalar, interval.Max + scalar);
    public static IwInterval operator -(IwInterval interval, double scalar) => new IwInterval(interval.Min - scalar, interval.Value - scalar, interval.Max - scalar);
    public static IwInterval operator -(double scalar, IwInterval interval) => new IwInterval(scalar - interval.Max, scalar - interval.Value, scalar - interval.Min);

    /// <summary>
    /// Signs can make any bound product the extreme, so all four are compared: [-1, 0, 2] * [3, 4,
    /// 5] gives products -3, -5, 6, 10 and so [-5, 0, 10].
    /// </summary>
    public static IwInterval operator *(IwInterval left, IwInterval right)
    {
        Span<double> arr = stackalloc double[]
        {
            left.Min * right.Min,
            left.Min * right.Max,
            left.Max * right.Min,
            left.Max * right.Max
        };
        double min = double.PositiveInfinity;
        double max = double.NegativeInfinity;
        for (int i = 0; i < 4; i++)
        {
            double val = arr[i];
            if (val < min) min = val;
            if (val > max) max = val;
        }

        return new IwInterval(min, left.Value * right.Value, max);
    }

    /// <summary>
    /// A negative scalar flips which bound becomes smallest, so the bounds are exchanged.
    /// </summary>
    public static IwInterval operator *(double scalar, IwInterval interval) => scalar >= 0.0
            ? new IwInterval(scalar * interval._min, scalar * interval._value, scalar * interval._max)
            : new IwInterval(scalar * interval._max, scalar * interval._value, scalar * interval._min);
    public static IwInterval operator *(IwInterval interval, double scalar) => scalar * interval;
    /// <summary>
    /// If den contains zero, Invert yields all NaN; every bound product is then NaN, the min/max
    /// loop keeps its infinite seeds, and the result becomes [-infinity, NaN, +infinity].
    /// </summary>
    public static IwInterval operator /(IwInterval num, IwInterval den) => num * Invert(den);
    public static IwInterval operator /(IwInterval interval, double den) => den >= 0.0
            ? new IwInterval(interval._min / den, interval._value / den, interval._max / den)
            : new IwInterval(interval._max / den, interval._value / den, interval._min / den);

    /// <summary>
    /// The reciprocal reverses order, so 1/Max becomes the lower bound: [2, 4, 5] gives [0.2, 0.25,
    /// 0.5]. Zero counts as contained even at an endpoint.
    /// </summary>
    public static IwInterval Invert(IwInterval interval) => interval.ContainsZero()
            ? new IwInterval(double.NaN, double.NaN, double.NaN)
            : new IwInterval(1 / interval.Max, 1 / interval.Value, 1 / interval.Min);

    /// <summary>
    /// *************
    /// Conversions
    /// *************
    /// </summary>
    public override string ToString() => $"[{_min}, {_value}, {_max}]";
    /// <summary>
    /// Compares all three fields exactly; an interval holding NaN never equals another, not even
    /// itself.
    /// </summary>
    public bool Equals(IwInterval other) =>
        _min == other._min && _value == other._value && _max == other._max;

    /// <summary>
    /// *******
    /// Queries
    /// *******
    /// </summary>

    public bool ContainsValue(double value) => _min <= value && _max >= value;
    /// <summary>
    /// Inclusive at both ends, so [0, 1, 2] contains zero.
    /// </summary>
    public bool ContainsZero() => ContainsValue(0);
    /// <summary>
    /// Negative, Positive, More and Less are strict and test the whole interval against the value.
    /// </summary>
    public bool Negative() => _max < 0;
    public bool Positive() => _min > 0;
    public bool More(double value) => _min > value;
    public bool Less(double value) => _max < value;
    public double Length() => _max - _min;
}
