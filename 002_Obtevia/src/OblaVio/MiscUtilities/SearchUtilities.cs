/*
 * Splits ranges in half breadth-first until each is either accepted or the split budget runs out.
 * A queue holds the ranges still to test, and every range the split callback declines is handed to
 * the register callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace OblaVio.MiscUtilities
{
    public static class SearchUtilities
    {
        public static void AnalyzeByBinarySplit<Range>(IEnumerable<Range> startRanges, Func< Range, (Range, Range)?> splitRange, Action< Range> registerRange, int maxNumberSplits)
        {
            // A null split callback ends the call before startRanges is read.
            if (splitRange is null)
                return;

            var activeIntervals = new Queue<Range>(startRanges.Count() * 4);
            foreach (var item in startRanges)
                activeIntervals.Enqueue(item);

            int split = 0;
            // Each successful split counts once against maxNumberSplits. Once the cap is reached,
            // ranges still queued are not registered.
            while (activeIntervals.Count > 0 && split < maxNumberSplits)
            {
                var range = activeIntervals.Dequeue();
                var twoRanges = splitRange(range);

                if (twoRanges is null)
                {
                    registerRange(range);
                    continue;
                }

                split++;
                activeIntervals.Enqueue(twoRanges.Value.Item1);
                activeIntervals.Enqueue(twoRanges.Value.Item2);
            }
        }
    }
}
