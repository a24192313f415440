using System;
using System.Numerics;

namespace Obtevia.Utils.LongArithmetic;

/// <summary>
/// 2d integer vector with 64-bit components.
/// </summary>
public struct IntVector2d : IEquatable<IntVector2d>
{
    public long X;
    public long Y;

    public IntVector2d(long x, long y)
    {
        X = x;
        Y = y;
    }

    /// <summary>
    /// Plain 64-bit arithmetic with no overflow check; components beyond about 2^31 in magnitude
    /// can wrap the cross or dot product.
    /// </summary>
    public long Cross(in IntVector2d other) => X * other.Y - Y * other.X;
    public long Dot(in IntVector2d other) => X * other.X + Y * other.Y;
    public long LengthSquared() => Dot(this);

    public static IntVector2d operator -(in IntVector2d v1, in IntVector2d v2) => new(v1.X - v2.X, v1.Y - v2.Y);

    ////////////////////////////////////////////////////////
    // Multiplication helper functions

    // https://stackoverflow.com/a/28904636
    private static ulong BigSum(ulong a, ulong b, out ulong carry)
    {
        var c = a + b;
        // An unsigned sum wrapped exactly when the result is smaller than an operand, so this is
        // the carry out of bit 63.
        carry = c < b ? (ulong)1 : 0;
        return c;
    }

    // Return high and low 32 bit of a 64 bit number
    private static ulong Hi(ulong x) => x >> 32;
    private static ulong Lo(ulong x) => x & 0x00000000ffffffff;

    // https://stackoverflow.com/a/51587262
    private static ulong BigMul(ulong a, ulong b, out ulong carry)
    {
        var x1 = Hi(a);
        var x0 = Lo(a);
        var y1 = Hi(b);
        var y0 = Lo(b);

        // Middle partial products x1*y0 and x0*y1 each fit in 64 bits; their sum may carry, and
        // that carry is worth 2^96 in the full product.
        var p11 = BigSum(x1 * y0, x0 * y1, out var p01);
        // Adding the low half of the middle sum shifted up 32 gives the low 64 bits; sum_p01 is
        // the carry into the high word.
        var p00 = BigSum(x0 * y0, p11 << 32, out var sum_p01);

        // High word: x1*y1, plus the middle sum's carry (shifted to 2^96) and high 32 bits, plus
        // the low-word carry. Example: a = b = 2^32 gives low 0, carry 1.
        carry = x1 * y1 + (p01 << 32 | Hi(p11)) + sum_p01;
        return p00;
    }

    private static void Add(Span<ulong> acc, ulong a, ulong b)
    {
        // Accumulates a*b into a 128-bit value stored little-endian in acc[0] (low) and acc[1]
        // (high).
        var val = BigMul(a, b, out var high);
        acc[0] += val;
        // A wrapped low word is smaller than the addend, which adds one carry into the high word.
        acc[1] += high + (acc[0] < val ? (ulong)1 : 0);
    }

    /// <summary>
    /// Exact in-circle test: true when point lies strictly inside the circle through first,
    /// second and third (given counter-clockwise). The determinant is evaluated with big integers,
    /// since its terms reach four times the coordinates' bit length.
    /// </summary>
    public static bool IsInCircle(in IntVector2d point, in IntVector2d first, in IntVector2d second, in IntVector2d third)
    {
        var p = new BigIntVector2d(point);
        var a = new BigIntVector2d(first) - p;
        var b = new BigIntVector2d(second) - p;
        var c = new BigIntVector2d(third) - p;
        return a.LengthSquared() * b.Cross(c) - b.LengthSquared() * a.Cross(c) + c.LengthSquared() * a.Cross(b) > 0;
    }

    public bool Equals(IntVector2d other) => X == other.X && Y == other.Y;
    public override int GetHashCode() => HashCode.Combine(X, Y);
}

/// <summary>
/// 2d integer vector of arbitrary precision. Used for intermediate calculations.
/// </summary>
internal struct BigIntVector2d
{
    public BigInteger X;
    public BigInteger Y;

    public BigIntVector2d(IntVector2d point)
    {
        X = new(point.X);
        Y = new(point.Y);
    }

    public BigInteger Cross(in BigIntVector2d other) => X * other.Y - Y * other.X;
    public BigInteger Dot(in BigIntVector2d other) => X * other.X + Y * other.Y;
    public BigInteger LengthSquared() => Dot(this);

    public static BigIntVector2d operator -(BigIntVector2d v1, BigIntVector2d v2) => new()
    {
        X = v1.X - v2.X,
        Y = v1.Y - v2.Y,
    };
}
