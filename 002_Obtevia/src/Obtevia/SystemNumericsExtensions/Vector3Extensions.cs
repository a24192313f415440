/*
 * Helpers around Vector3 and Vector3Double: extreme-value constants, axis-aligned bounds of two or
 * three float points, and sums of vector sequences. Bounds takes per-axis minima and maxima in
 * float, then widens both corners to Vector3Double. Sums fold from the zero vector, so an empty
 * sequence yields zero.
 */
using System.Collections.Generic;
using System.Numerics;

namespace Obtevia.SystemNumericsExtensions
{
    public static class Vector3Extensions
    {
        /// <summary>
        /// Every finite vector is component-wise no greater than the Max constants and no less than
        /// the Min ones.
        /// </summary>
        public static readonly Vector3Double MaxVector3Double = new Vector3Double(double.MaxValue, double.MaxValue, double.MaxValue);
        public static readonly Vector3Double MinVector3Double = new Vector3Double(double.MinValue, double.MinValue, double.MinValue);
        public static readonly Vector3 MaxVector3 = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
        public static readonly Vector3 MinVector3 = new Vector3(float.MinValue, float.MinValue, float.MinValue);

        /// <summary>
        /// Axes are sorted independently, so any two opposite corners give the same box.
        /// </summary>
        public static Vector3Bounds Bounds(in Vector3 p1, in Vector3 p2)
            => new Vector3Bounds(new Vector3Double(Vector3.Min(p1, p2)), new Vector3Double(Vector3.Max(p1, p2)));

        public static Vector3Bounds Bounds(in Vector3 p1, in Vector3 p2, in Vector3 p3)
            => new Vector3Bounds(new Vector3Double(Vector3.Min(p1, Vector3.Min(p2, p3))), new Vector3Double(Vector3.Max(p1, Vector3.Max(p2, p3))));

        public static Vector3 Sum(IEnumerable<Vector3> vectors)
        {
            var sum = Vector3.Zero;
            foreach (var v in vectors)
                sum += v;
            return sum;
        }

        public static Vector3Double Sum(this IEnumerable<Vector3Double> vectors)
        {
            var sum = Vector3Double.Zero;
            foreach (var v in vectors)
                sum += v;
            return sum;
        }
    }
}
