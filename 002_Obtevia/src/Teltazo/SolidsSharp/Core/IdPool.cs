/*
 * Hands out increasing integer ids from one counter, NextNewId, which starts at 1, and throws
 * NoIDAvailableException once the counter reaches int.MaxValue. The counter can also be set from a
 * known highest id, read back as that id, or pulled down past empty trailing slots of a caller's
 * object list.
 */
using System;
using System.Collections.Generic;

namespace Teltazo.SolidsSharp.Core
{
    /// <summary>
    /// Custom exception for no id available
    /// </summary>
    /// <seealso cref="IwException" />
    internal class NoIDAvailableException : IwException
    {
        public NoIDAvailableException()
            : base()
        {
        }
    }

    /// <summary>
    /// Manages set of free Ids
    /// </summary>
    [Serializable]
    internal class IdPool
    {
        private int m_iNextNewId = 1;

        protected IdPool()
        {
        }

        internal IdPool(IdPool source)
        {
            NextNewId = source.NextNewId;
        }

        public int NextNewId
        {
            get { return m_iNextNewId; }
            set { m_iNextNewId = value; }
        }

        internal static IdPool GetSimpleIdPool()
        {
            return new IdPool();
        }

        /// <summary>
        /// Returns the current counter value and then increments it. int.MaxValue itself is never
        /// issued, so the last id handed out is int.MaxValue - 1.
        /// </summary>
        internal int GetNextAvailableId()
        {
            var rangeIssues = false;
            var returnVal = 0;

            if (NextNewId == int.MaxValue)
            {
                rangeIssues = true;
            }
            else
            {
                returnVal = NextNewId;
                NextNewId++;
            }

            if (rangeIssues)
            {
                throw new NoIDAvailableException();
            }

            return returnVal;
        }

        /// <summary>
        /// SetMaxID(10) makes the next id 11, and GetMaxID then returns 10.
        /// </summary>
        internal void SetMaxID(int maxID)
        {
            NextNewId = maxID + 1;
        }

        internal int GetMaxID()
        {
            return (NextNewId - 1);
        }

        internal void ReleaseId<T>(int pIdToRelease, List<T> objects) where T : class
        {
            // Walks down from the highest slot. With NextNewId 5, objects[4] and objects[3] null
            // and objects[2] set, the counter ends at 3. objects must hold at least NextNewId
            // entries, and index 0 is never checked.
            while (NextNewId > 1)
            {
                if (objects[NextNewId - 1] == null)
                {
                    NextNewId = NextNewId - 1;
                    continue;
                }
                break; // hit last element BLANK or otherwise leave
            }
        }
    }
}
