using System;

namespace Obtevia
{
    public static class QMath
    {
        /// <summary>
        /// value limited to [min, max].
        /// </summary>
        public static T Clamp<T>(T value, T min, T max) where T : IComparable<T>
        {
            if (value.CompareTo(min) < 0)
                return min;
            if (value.CompareTo(max) > 0)
                return max;
            return value;
        }

        /// <summary>
        /// The binary exponent of x: floor(log2(|x|)).
        /// </summary>
        public static int ILogB(double x) => Math.ILogB(x);

        /// <summary>
        /// x * 2^n, computed exactly.
        /// </summary>
        public static double ScaleB(double x, int n) => Math.ScaleB(x, n);
    }
}
