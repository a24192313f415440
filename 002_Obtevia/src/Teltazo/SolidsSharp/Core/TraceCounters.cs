using System;
using System.Collections.Generic;
using System.Collections;

namespace Teltazo.SolidsSharp.Core
{
    /// <summary>
    /// Implementation details. Do NOT attempt to use directly!!!
    /// Stack-based class to log entering and leaving a non-static member function
    /// </summary>
    public class IwStackCounter
    {
        /// <summary>Constructor</summary>
        public IwStackCounter(out Int32 currentCount)
        {
            // The out count is always 0, and the counters dictionary is not touched here.
            currentCount = 0;
        }
        public static Dictionary<string,Int32> counters = new Dictionary<string, int>();
    }
    /// <summary>
    /// Internal use of Iw lib only use CallCount in app    <br />
    /// For Iw internal  a static constructor retrieves the current counter <br />
    /// before incrementing it, this only occurs on the first call of a constructor. <br />
    /// The counter count this constructor was called. 
    /// </summary>
    public class IwDebugCounter
    {
        static public Dictionary < string , Int32 > counters = new Dictionary< string, int >();

        /// <summary>constructor</summary>
        public IwDebugCounter(string methodName, out Int32 currentCount)
        {
            // The lock serialises access, since Dictionary is not thread-safe.
            lock (counters)
            {
                if (!counters.ContainsKey(methodName))
                {
                    Int32 one = 1;
                    counters.Add(methodName, one);
                }
                // The first call for a name yields 1 and stores 2; each later call yields the next
                // value.
                currentCount = counters[methodName];
                counters[methodName] = counters[methodName] + 1;
            }
        }
    }
}
