using System;

namespace OblaVio.MathUtilities
{
    /// <summary>
    /// Extensions on plain double values.
    /// </summary>
    public static class DoubleExtension
    {
        public static double ToDegrees(this double radians) => radians * 180.0 / Math.PI;

        public static double ToRadians(this double degrees) => degrees * Math.PI / 180.0;

        /// <summary>
        /// The value limited to [min, max].
        /// </summary>
        public static double Clamp(this double value, double min, double max) => Math.Clamp(value, min, max);
    }
}
