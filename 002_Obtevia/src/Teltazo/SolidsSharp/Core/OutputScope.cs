using System.Collections.Generic;
using System.Diagnostics;

namespace Teltazo.SolidsSharp.Core
{
    /// <summary>
    /// A timed diagnostic scope: Begin starts it for a category, End stops it and adds its
    /// elapsed time and one call to the category's totals, which can be read or reset.
    /// </summary>
    public sealed class OutputScope
    {
        /// <summary>The categories that scopes report under.</summary>
        public enum LookFor
        {
            SurfFitting,
            SurfaceIntersection,
            Tessellation,
            Booleans,
        }

        private static readonly object s_lock = new object();
        private static readonly Dictionary<LookFor, (int calls, double milliseconds)> s_totals = new();

        private readonly LookFor _category;
        private readonly Stopwatch _watch;
        private bool _ended;

        private OutputScope(LookFor category)
        {
            _category = category;
            _watch = Stopwatch.StartNew();
        }

        /// <summary>Starts a scope for the category.</summary>
        public static OutputScope Begin(LookFor category) => new OutputScope(category);

        /// <summary>Stops the scope (once) and adds it to its category's totals.</summary>
        public void End()
        {
            if (_ended)
                return;
            _ended = true;
            _watch.Stop();
            lock (s_lock)
            {
                s_totals.TryGetValue(_category, out var totals);
                s_totals[_category] = (totals.calls + 1, totals.milliseconds + _watch.Elapsed.TotalMilliseconds);
            }
        }

        /// <summary>The number of ended scopes and their summed time of the category.</summary>
        public static (int calls, double milliseconds) Totals(LookFor category)
        {
            lock (s_lock)
                return s_totals.TryGetValue(category, out var totals) ? totals : (0, 0.0);
        }

        /// <summary>Forgets all totals.</summary>
        public static void Reset()
        {
            lock (s_lock)
                s_totals.Clear();
        }
    }
}
