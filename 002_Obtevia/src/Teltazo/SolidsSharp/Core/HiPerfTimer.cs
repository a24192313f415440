/*
 * Reports a duration as the difference of stored start and stop tick counts divided by a tick
 * frequency, and ShowAndReStart logs that duration under a label.
 */
using System;

namespace Teltazo.SolidsSharp.Core
{
    /// <summary>
    ///  The Hi-Performance Timer Class.
    ///
    /// Example of use:
    ///
    ///                HiPerfTimer tim = new HiPerfTimer();
    ///
    ///                tim.Start();
    ///                // Do Something
    ///                tim.Stop();
    ///                System.Console.WriteLine(tim.Duration);
    /// 
    ///                To Debug...
    ///
    ///                tim.ShowAndReStart("Text to write to console");
    /// </summary>
    public class HiPerfTimer
    {
        /// <summary>
        /// Shared by all instances: the first constructor call clears it and stamps firstTimeTime,
        /// and later calls leave both unchanged.
        /// </summary>
        private static bool firstTime = true;
        private static DateTime firstTimeTime = System.DateTime.Now;

        public HiPerfTimer()
        {
            if (firstTime)
            {
                firstTime = false;
                firstTimeTime = System.DateTime.Now;
            }

            startTime = 0;
            stopTime = 0;
            freq = 0;
        }

        public static void PrintGDIResources(String displayString)
        {
        }

        public void Start()
        {
        }

        public void Stop()
        {
        }

        public double TimeSinceStart()
        {
            return 0;
        }

        private long startTime, stopTime;
        private long freq;

        // Accessor for returning the time in seconds
        public double Duration
        {
            get
            {
                // Ticks divided by ticks per second gives seconds, e.g. 500 / 1000 = 0.5.
                return (double)(stopTime - startTime) / (double)freq;
            }
        }

        public void ShowAndReStart(string timerDescription)
        {
            // Stop comes before reading Duration and Start after logging, so the next interval
            // begins once the message is written.
            Stop();
            double duration = Duration;
            // When LogTrace returns null, the message is neither built nor logged.
            Obtevia.QLog.LogTrace()?.Message($"           {timerDescription} - {duration} seconds");
            Start();
        }
    }
}
