using System;
using System.Collections.Generic;
using System.Linq;

namespace Obtevia.SystemNumericsExtensions
{
    /// <summary>
    /// Represents a closed interval of double values. The interval is specfied by a start value and an end value.
    /// </summary>
    public struct Interval
    {
        /// <summary>
        /// Creates a new interval. This is equivalent to the constructor.
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public static Interval Create(double start, double end)
        {
            return new Interval(start, end);
        }

        /// <summary>
        /// Creates an open-ended interval.
        /// </summary>
        /// <param name="start"></param>
        /// <returns></returns>
        public static Interval CreateOpenEnd(double start)
        {
            // double.MaxValue stands in for an unbounded end, so Mid on such an interval is about
            // MaxValue/2 rather than infinity.
            return new Interval(start, double.MaxValue);
        }

        /// <summary>
        /// A closed interval starting from zero.
        /// </summary>
        public static Interval FromZero = new Interval(0.0, double.MaxValue);

        /// <summary>
        /// An empty interval.
        /// </summary>
        public static Interval Empty = new Interval(double.MaxValue, double.MinValue);

        /// <summary>
        /// The start value of the interval.
        /// </summary>
        public readonly double Start;

        /// <summary>
        /// The end value of the interval.
        /// </summary>
        public readonly double End;

        /// <summary>
        /// Mid value of the interval.
        /// </summary>
        public double Mid
        {
            get
            {
                // On Empty this gives 0, since MaxValue and MinValue cancel out.
                return (End + Start)/2.0;
            }
        }

        /// <summary>
        /// Constructs a new interval based on a start and end value.
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        private Interval(double start, double end)
        {
            Start = start;
            End = end;
        }

        /// <summary>
        /// Checks if the interval is empty. If the end value is below the start value the interval is empty.
        /// </summary>
        public bool IsEmpty { get
            {
                return End < Start;
            }
        }

        /// <summary>
        /// Checks if two intervals intersecs.
        /// </summary>
        /// <param name="i1"></param>
        /// <param name="i2"></param>
        /// <returns></returns>
        internal static  bool Intersects(Interval i1, Interval i2)
        {
            if (i1.IsEmpty || i2.IsEmpty)
                return false;
            // The ends are inclusive: [0,1] and [1,2] intersect at 1.
            return !(i1.Start > i2.End || i2.Start > i1.End);
        }

        

        /// <summary>
        /// Checks if the intervals are disjunct.
        /// </summary>
        /// <param name="i1"></param>
        /// <param name="i2"></param>
        /// <returns></returns>
        internal static bool Disjunct(Interval i1, Interval i2)
        {
            if (i1.IsEmpty || i2.IsEmpty)
                return true;
            return (i1.Start > i2.End || i2.Start > i1.End);
        }

        /// <summary>
        /// Computes a spanning interval based on two intervals.
        /// </summary>
        /// <param name="i1"></param>
        /// <param name="i2"></param>
        /// <returns></returns>
        internal static Interval SpanningInterval(Interval i1, Interval i2)
        {
            // Empty inputs are not filtered out, so spanning with Empty returns the other
            // interval, because Empty's ends never win Min or Max.
            return new Interval(Math.Min(i1.Start, i2.Start), Math.Max(i1.End, i2.End));
        }

        /// <summary>
        /// Computes a spanning interval for multiple intervals.
        /// </summary>
        /// <param name="intervals"></param>
        /// <returns></returns>
        internal static Interval SpanningInterval(IEnumerable<Interval> intervals)
        {
            // An empty sequence throws from Min. The sequence is enumerated twice.
            return new Interval(intervals.Select(i => i.Start).Min(), intervals.Select(i => i.End).Max());
        }

        /// <summary>
        /// Computes the cross section of two intervals.
        /// </summary>
        /// <param name="i1"></param>
        /// <param name="i2"></param>
        /// <returns></returns>
        internal static Interval CrossSection(Interval i1, Interval i2)
        {
            if (i1.IsEmpty || i2.IsEmpty)
                return Interval.Empty;
            // Bounds that only touch give a single-point interval, such as [1,1].
            if (i1.Start > i2.End || i2.Start > i1.End)
                return Interval.Empty;
            return new Interval(Math.Max(i1.Start, i2.Start), Math.Min(i1.End, i2.End));
        }

        public override string ToString()
        {
            return "[" + Start.ToString() + "," + End.ToString() + "]";
        }

        /// <summary>
        /// Computes the union of a set off intervals. The union is not neccesarily a single interval, hence a collection of intervals is returned.
        /// </summary>
        /// <param name="intervals"></param>
        /// <returns></returns>
        public static List<Interval> Union(IEnumerable<Interval> intervals)
        {
            // Sorting by start lets one pass merge overlaps. [0,2],[1,3],[5,6] becomes
            // [0,3],[5,6].
            var array = intervals.OrderBy(i => i.Start).ToArray();
            var res = new List<Interval>();
            // An empty input throws here, because at least one interval is required.
            var current = array[0];
            for (int i = 1; i < array.Length; i++)
            {
                var int2 = array[i];
                // Touching intervals are merged, not split: [0,1],[1,2] becomes [0,2].
                if (Disjunct(current, int2))
                {
                    res.Add(current);
                    current = int2;
                }
                else
                    current = SpanningInterval(current, int2);
            }
            res.Add(current);
            return res;
        }
    }
}
