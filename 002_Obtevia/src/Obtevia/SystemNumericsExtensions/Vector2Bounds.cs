/*
 * Axis-aligned 2D rectangle with inclusive Min and Max corners. Empty is inverted, with Min at the
 * largest double and Max at the smallest. Union with Empty therefore returns the other box
 * unchanged, and For over no points returns the same values as Empty.
 */
using System;
using System.Collections.Generic;

namespace Obtevia.SystemNumericsExtensions
{
    public readonly struct Vector2Bounds
    {
        public readonly Vector2Double Min;
        public readonly Vector2Double Max;

        public static readonly Vector2Bounds Empty = new Vector2Bounds(
            new Vector2Double(double.MaxValue, double.MaxValue),
            new Vector2Double(double.MinValue, double.MinValue)
        );

        public Vector2Bounds(in Vector2Double minPoint, in Vector2Double maxPoint)
        {
            Min = minPoint;
            Max = maxPoint;
        }

        /// <summary>
        /// Takes the componentwise min of the mins and max of the maxes; for example, Empty with
        /// [(1,2),(3,4)] gives [(1,2),(3,4)].
        /// </summary>
        public static Vector2Bounds Union(in Vector2Bounds left, in Vector2Bounds right)
        {
            var minBound = new Vector2Double(Math.Min(left.Min.X, right.Min.X),
                                            Math.Min(left.Min.Y, right.Min.Y));
            var maxBound = new Vector2Double(Math.Max(left.Max.X, right.Max.X),
                                 Math.Max(left.Max.Y, right.Max.Y));
            return new Vector2Bounds(in minBound, in maxBound);
        }

        public static bool Disjoint(in Vector2Bounds left, in Vector2Bounds right)
        {
            // The comparisons are strict, so boxes that share only an edge or corner, such as
            // Max.X 1 against Min.X 1, are not disjoint.
            return left.Max.X < right.Min.X
                || left.Max.Y < right.Min.Y
                || left.Min.X > right.Max.X
                || left.Min.Y > right.Max.Y;
        }

        public bool Contains(in Vector2Double point)
        {
            return point.X >= Min.X &&
                point.Y >= Min.Y &&
                point.X <= Max.X &&
                point.Y <= Max.Y;
        }

        /// <summary>
        /// Inclusive on all sides, so a box contains itself.
        /// </summary>
        public bool Contains(in Vector2Bounds box)
        {
            return Min.X <= box.Min.X &&
                Min.Y <= box.Min.Y &&
                Max.X >= box.Max.X &&
                Max.Y >= box.Max.Y;
        }

        public static Vector2Bounds For(IEnumerable<Vector2Double> points)
        {
            double minX = double.MaxValue;
            double minY = double.MaxValue;

            double maxX = double.MinValue;
            double maxY = double.MinValue;

            // Each point can lower a min and raise a max; a single point yields a zero-size box at
            // that point.
            foreach (var item in points)
            {
                if (item.X < minX) minX = item.X;
                if (item.Y < minY) minY = item.Y;
                if (item.X > maxX) maxX = item.X;
                if (item.Y > maxY) maxY = item.Y;
            }
            var min = new Vector2Double(minX, minY);
            var max = new Vector2Double(maxX, maxY);
            return new Vector2Bounds(in min, in max);
        }
    }
}
