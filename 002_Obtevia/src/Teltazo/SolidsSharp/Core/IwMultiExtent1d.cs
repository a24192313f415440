using System;
using System.Collections.Generic;

namespace Teltazo.SolidsSharp.Core
{
    /// <summary>
    /// A set of numbers made of disjoint closed intervals, kept sorted ascending: unions,
    /// intersections and differences with intervals or other sets. Intervals that overlap or
    /// touch are merged; a single value is a zero-length interval.
    /// </summary>
    public class IwMultiExtent1d
    {
        private readonly List<IwExtent1d> m_intervals = new List<IwExtent1d>();

        /// <summary>The empty set.</summary>
        public IwMultiExtent1d() { }

        /// <summary>The set of one interval.</summary>
        public IwMultiExtent1d(IwExtent1d interval)
        {
            Add(interval);
        }

        /// <summary>The set of one (periodic) interval taken as increasing.</summary>
        public IwMultiExtent1d(in IwPeriodicExtent1d interval)
        {
            Add(interval.ToNonPeriodic());
        }

        /// <summary>The union of the intervals; nulls are skipped.</summary>
        public IwMultiExtent1d(IEnumerable<IwExtent1d?> intervals)
        {
            if (intervals == null)
                return;
            foreach (IwExtent1d? interval in intervals)
                if (interval.HasValue)
                    Add(interval.Value);
        }

        /// <summary>The union of the intervals.</summary>
        public IwMultiExtent1d(IEnumerable<IwExtent1d> intervals)
        {
            if (intervals == null)
                return;
            foreach (IwExtent1d interval in intervals)
                Add(interval);
        }

        /// <summary>A copy.</summary>
        public IwMultiExtent1d(IwMultiExtent1d other)
        {
            if (other != null)
                m_intervals.AddRange(other.m_intervals);
        }

        /// <summary>The disjoint intervals, sorted ascending.</summary>
        public List<IwExtent1d> Intervals => m_intervals;

        /// <summary>Whether the set is empty.</summary>
        public bool IsEmpty => m_intervals.Count == 0;

        /// <summary>Whether the set is null or empty.</summary>
        public static bool IsNullOrEmpty(IwMultiExtent1d set) => set == null || set.IsEmpty;

        /// <summary>The summed length of the intervals.</summary>
        public double Length()
        {
            double total = 0.0;
            foreach (IwExtent1d interval in m_intervals)
                total += interval.Max - interval.Min;
            return total;
        }

        /// <summary>Whether the value lies in one of the intervals, within the tolerance.</summary>
        public bool Contains(double value, double tol = 0.0)
        {
            foreach (IwExtent1d interval in m_intervals)
                if (value >= interval.Min - tol && value <= interval.Max + tol)
                    return true;
            return false;
        }

        /// <summary>Adds the interval (union), merging it with those it overlaps or touches.</summary>
        public void Add(IwExtent1d interval)
        {
            double min = Math.Min(interval.Min, interval.Max);
            double max = Math.Max(interval.Min, interval.Max);
            int index = 0;
            while (index < m_intervals.Count && m_intervals[index].Max < min)
                index++;
            while (index < m_intervals.Count && m_intervals[index].Min <= max)
            {
                min = Math.Min(min, m_intervals[index].Min);
                max = Math.Max(max, m_intervals[index].Max);
                m_intervals.RemoveAt(index);
            }
            m_intervals.Insert(index, new IwExtent1d(min, max));
        }

        /// <summary>Adds every interval of the other set (union).</summary>
        public void Add(IwMultiExtent1d other)
        {
            if (other == null || ReferenceEquals(other, this))
                return;
            foreach (IwExtent1d interval in other.m_intervals)
                Add(interval);
        }

        /// <summary>Keeps only the values that are also in the other set (intersection).</summary>
        public void Intersect(IwMultiExtent1d other)
        {
            if (other == null)
            {
                m_intervals.Clear();
                return;
            }
            if (ReferenceEquals(other, this))
                return;
            var result = new List<IwExtent1d>();
            int i = 0, j = 0;
            while (i < m_intervals.Count && j < other.m_intervals.Count)
            {
                IwExtent1d a = m_intervals[i], b = other.m_intervals[j];
                double min = Math.Max(a.Min, b.Min), max = Math.Min(a.Max, b.Max);
                if (min <= max)
                    result.Add(new IwExtent1d(min, max));
                if (a.Max < b.Max)
                    i++;
                else
                    j++;
            }
            m_intervals.Clear();
            m_intervals.AddRange(result);
        }

        /// <summary>Keeps only the values that are also in the interval.</summary>
        public void Intersect(IwExtent1d interval) => Intersect(new IwMultiExtent1d(interval));

        /// <summary>
        /// Removes the interval's inside (the difference); the pieces left keep their ends, so the
        /// remaining set stays closed.
        /// </summary>
        public void Subtract(IwExtent1d interval)
        {
            double min = Math.Min(interval.Min, interval.Max);
            double max = Math.Max(interval.Min, interval.Max);
            var result = new List<IwExtent1d>();
            foreach (IwExtent1d piece in m_intervals)
            {
                if (piece.Max < min || piece.Min > max)
                {
                    result.Add(piece);
                    continue;
                }
                if (piece.Min < min)
                    result.Add(new IwExtent1d(piece.Min, min));
                if (piece.Max > max)
                    result.Add(new IwExtent1d(max, piece.Max));
            }
            m_intervals.Clear();
            m_intervals.AddRange(result);
        }

        /// <summary>Removes every interval of the other set.</summary>
        public void Subtract(IwMultiExtent1d other)
        {
            if (other == null)
                return;
            if (ReferenceEquals(other, this))
            {
                m_intervals.Clear();
                return;
            }
            foreach (IwExtent1d interval in other.m_intervals)
                Subtract(interval);
        }

        /// <summary>
        /// Merges intervals whose gap is at most the tolerance, and drops intervals of at most
        /// the tolerance's length that lie within the tolerance of a longer neighbour (they are
        /// absorbed by it).
        /// </summary>
        public void UniteTouchingSingular(double tol)
        {
            if (m_intervals.Count < 2)
                return;
            var result = new List<IwExtent1d> { m_intervals[0] };
            for (int i = 1; i < m_intervals.Count; i++)
            {
                IwExtent1d last = result[^1];
                IwExtent1d next = m_intervals[i];
                if (next.Min - last.Max <= tol)
                    result[^1] = new IwExtent1d(last.Min, Math.Max(last.Max, next.Max));
                else
                    result.Add(next);
            }
            m_intervals.Clear();
            m_intervals.AddRange(result);
        }

        public override string ToString() => string.Join(" U ", m_intervals.ConvertAll(i => $"[{i.Min}, {i.Max}]"));
    }
}
