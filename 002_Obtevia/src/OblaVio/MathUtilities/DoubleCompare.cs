using System;
using System.Collections.Generic;

namespace OblaVio.MathUtilities
{
    /// <summary>
    /// Tweaked compare function to be used for double values with a tolerance.
    /// This allows for easier comparison of double values, since the program cannot distinguish between
    /// 1.0000000000 and 1.0000000001 anyway.
    /// </summary>
    public static partial class DoubleCompare
    {
        /// <summary>
        /// Returns 0 within tol, otherwise -1 or 1 as with CompareTo.
        /// </summary>
        public static int TolerantCompareTo(this double d1, double d2, double tol = EqualityDefaultThreshold)
        {
            if (d1.Equal(d2, tol))
            {
                return 0;
            }

            return d1 < d2 ? -1 : 1;
        }

        public static bool Equal(this double d1, double d2, double tol = EqualityDefaultThreshold)
        {
            return Math.Abs(d1 - d2) <= tol;
        }

        /// <summary>
        /// Strict comparisons need a margin larger than tol, so values within tol never count as
        /// less or greater.
        /// </summary>
        public static bool Less(this double d1, double d2, double tol = EqualityDefaultThreshold)
        {
            return d1 < d2 - tol;
        }

        public static bool Greater(this double d1, double d2, double tol = EqualityDefaultThreshold)
        {
            return d1 > d2 + tol;
        }

        public static bool LessOrEqual(this double d1, double d2, double tol = EqualityDefaultThreshold)
        {
            return d1 <= d2 + tol;
        }

        public static bool GreaterOrEqual(this double d1, double d2, double tol = EqualityDefaultThreshold)
        {
            return d1 >= d2 - tol;
        }

        public static bool Zero(this double d, double tol = EqualityDefaultThreshold)
        {
            return Math.Abs(d) <= tol;
        }

        public static bool Negative(this double d, double tol = EqualityDefaultThreshold)
        {
            return d < -tol;
        }

        /// <summary>
        /// Unlike Negative, the bound here is strict, so exactly -tol is not counted as
        /// non-negative.
        /// </summary>
        public static bool NonNegative(this double d, double tol = EqualityDefaultThreshold)
        {
            return d > -tol;
        }

        public static bool Positive(this double d, double tol = EqualityDefaultThreshold)
        {
            return d > tol;
        }

        public static bool NonPositive(this double d, double tol = EqualityDefaultThreshold)
        {
            return d < tol;
        }

        /// <summary>
        /// Compares if the lists have the same values, up to tolerance.
        /// Even if the lists have the values at different orders, they are still equal.
        /// </summary>
        /// <param name="l1"></param>
        /// <param name="l2"></param>
        /// <param name="tol"></param>
        /// <returns></returns>
        public static bool ScrambledEqual(this List<double> l1, List<double> l2, double tol = EqualityDefaultThreshold)
        {
            int nValues = l1.Count;
            if (l2.Count != nValues)
            {
                return false;
            }

            // Indices of l2 already used, so duplicate values in l1 must each find their own copy
            // in l2.
            HashSet<int> matched = new HashSet<int>();

            int FindMatching(double v)
            {
                for (int i = 0; i < nValues; i++)
                {
                    if (!matched.Contains(i) && (v.Equal(l2[i], tol)))
                    {
                        return i;
                    }
                }
                // No value found.
                return -1;
            }

            // Check if we can use each value of l1 to match one
            // value of l2. Take care to only use each value of l2
            // once. This ensures that the mapping from l1 to l2 established
            // in this way is also a bijection.
            for (int i = 0; i < nValues; i++)
            {
                int matchIndex = FindMatching(l1[i]);
                if (matchIndex < 0)
                {
                    return false;
                }

                matched.Add(matchIndex);
            }

            return true;
        }
    }
}
