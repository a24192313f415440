using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Teltazo.SolidsSharp.Core
{
    /// <summary>
    /// General class that keeps groups of stuff in a single list, also
    /// has a list that keeps track of the number of groups.  This way
    /// we get to clear out the group storage while still maintaining
    /// the groups.
    /// </summary>
    [Serializable]
    public class IwTGroups<TYPE>
    {
        /// <summary>
        /// default constructor
        /// </summary>
        public IwTGroups() { }

        /// <summary>
        /// Creates the first group from the given list
        /// </summary>
        /// <param name="sourceForFirstGroup"></param>
        public IwTGroups(List<TYPE> sourceForFirstGroup)
        {
            // All groups share one flat list, and group i begins after the summed counts of groups
            // 0 to i-1.
            m_numObjectsPerGroup.Add(sourceForFirstGroup.Count);
            m_objectsInGroups.AddRange(sourceForFirstGroup);
        }
        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="source"></param>
        public IwTGroups(IwTGroups<TYPE> source)
        {
            // Elements are copied by reference, so both objects hold the same items.
            m_numObjectsPerGroup.AddRange(source.m_numObjectsPerGroup);
            m_objectsInGroups.AddRange(source.m_objectsInGroups);
        }
        public void Copy(IwTGroups<TYPE> other)
        {
            m_numObjectsPerGroup.Clear();
            m_objectsInGroups.Clear();
            m_numObjectsPerGroup.AddRange(other.m_numObjectsPerGroup);
            m_objectsInGroups.AddRange(other.m_objectsInGroups);
        }

        // so we dont have to create and delete them over and over
        private List<int>       m_numObjectsPerGroup = new List<int>();
        private List<TYPE> m_objectsInGroups= new List<TYPE>();

        //---------------------------------
        // Method: ReSet
        /// <summary>
        /// Clear out all groups and start over.
        /// </summary>
        //---------------------------------
        public void ReSet()
        {
            m_numObjectsPerGroup.Clear();
            m_objectsInGroups.Clear();
        }

        //---------------------------------
        // Method: NewGroup
        /// <summary>
        /// Start a new group.
        /// </summary>
        //---------------------------------
        public void NewGroup()
        {
            // Objects are always added to the newest group.
            m_numObjectsPerGroup.Add(0);
        }

        //---------------------------------
        // Method: AddObjectToCurrentGroup
        /// <summary>
        /// Add whatever you want to the current group.
        /// </summary>
        //---------------------------------
        public void AddObjectToCurrentGroup(TYPE objectToAdd)
        {
            // NewGroup must be called before the first add.
            if (m_numObjectsPerGroup.Count == 0)
            {
                IwAssert.Throw(IwThrowExceptions.ComputationError);
            }
            m_objectsInGroups.Add(objectToAdd);
            m_numObjectsPerGroup[^1] = m_numObjectsPerGroup[^1] + 1;
        }

        private void CheckGroupNumber(Int32 groupNumber)
        {
            // Valid group numbers are 0 to Size - 1.
            if (groupNumber < 0 || groupNumber > m_numObjectsPerGroup.Count - 1)
            {
                IwAssert.Throw(IwThrowExceptions.ComputationError);
            }
        }
        //---------------------------------
        // Method: StartIndex
        /// <summary>
        /// Returns the index of the first object in the given group number. 
        /// </summary>
        //---------------------------------
        public Int32 StartIndex(Int32 groupNumber)
        {
            CheckGroupNumber(groupNumber);

            // The start index is the running sum of earlier group counts, so the cost is linear in
            // groupNumber.
            Int32 currentIndex = 0;
            for (Int32 i = 0; i < groupNumber; i++)
            {
                currentIndex += m_numObjectsPerGroup[i];
            }
            return currentIndex;
        }

        //---------------------------------
        // Method: EndIndex
        /// <summary>
        /// Returns 1 past the last object in the given group number.
        /// </summary>
        //---------------------------------
        public Int32 EndIndex(Int32 groupNumber)
        {
            CheckGroupNumber(groupNumber);

            Int32 currentIndex = 0;
            for (Int32 i = 0; i <= groupNumber; i++)
            {
                currentIndex += m_numObjectsPerGroup[i];
            }
            return currentIndex;
        }

        public Int32 GetGroupSize(Int32 groupNumber)
        {
            // For example, with counts [2,2,3,3], group 2 starts at 4 and ends at 7, so its size
            // is 3.
            return EndIndex(groupNumber) - StartIndex(groupNumber);
        }



        //-------------------------------------------------------------------------
        // Method:: GetObjectsInGroup
        /// <summary>
        /// Gets all the objects inthe given group in the list rObjectsInGroup.
        /// </summary>
        //-------------------------------------------------------------------------
        public void GetObjectsInGroup(Int32 groupNumber, List<TYPE> objectsInGroup)
        {
            // The output list is cleared first, so earlier contents are lost.
            objectsInGroup.Clear();
            Int32 startIndex = StartIndex(groupNumber);
            Int32 endIndex = EndIndex(groupNumber);
            for (Int32 i = startIndex; i < endIndex; i++)
            {
                objectsInGroup.Add(m_objectsInGroups[i]);
            }
        }

        public List<TYPE> GetObjectsInGroup(Int32 groupNumber)
        {
            Int32 startIndex = StartIndex(groupNumber);
            Int32 endIndex = EndIndex(groupNumber);
            List<TYPE> objectsInGroup = new List<TYPE>(endIndex - startIndex);
            for (Int32 i = startIndex; i < endIndex; i++)
            {
                objectsInGroup.Add(m_objectsInGroups[i]);
            }
            return objectsInGroup;
        }


        //---------------------------------
        // Method: Numgroups
        /// <summary>
        /// Return the number of groups.
        /// </summary>
        //---------------------------------
        public Int32 Size => m_numObjectsPerGroup.Count;

        //---------------------------------
        // Method: operator[]
        /// <summary>
        /// Allows direct index based refrence to items.  Think of
        /// these as existing in the order of a 1D list.  For example:
        ///
        /// 0, 1, 2, 3, 4, 5, 6, 7, 8, 9
        ///
        /// could exist in m_nGroups as:
        ///
        /// |0, 1| 2, 3| 4, 5, 6| 7, 8, 9|
        ///
        /// </summary>
        //---------------------------------
        public TYPE this[Int32 index]
        {
            // The index is into the flat list across all groups, not a group number.
            get => m_objectsInGroups[index];
            set => m_objectsInGroups[index] = value;
        }

        //---------------------------------
        // Method: ToString
        /// <summary>
        /// Prints out the object.
        /// </summary>
        //---------------------------------
        public override string ToString()
        {
            StringBuilder stow = new StringBuilder();
            stow.Append("Number of Groups = ");
            stow.AppendLine(Size.ToString());
            for (Int32 i = 0; i < Size; i++)
            {
                stow.Append("Count = ");
                Int32 startIndex = StartIndex(i);
                Int32 endIndex = EndIndex(i);
                stow.AppendLine((endIndex - startIndex).ToString());
                stow.Append("[");
                for (Int32 j = startIndex; j < endIndex; j++)
                {
                    stow.Append(" ");
                    stow.Append(m_objectsInGroups[j].ToString());
                }
                stow.AppendLine(" ]");
            }
            return stow.ToString();
        }
        //---------------------------------
        // Method: RemoveGroup
        /// <summary>
        /// Deletes the group associated with the give group number
        /// from the object.
        /// </summary>
        //---------------------------------
        public void RemoveGroup(Int32 groupNumber)
        {
            CheckGroupNumber(groupNumber);

            // Empty groups skip the range removal but still lose their count entry.
            if (m_numObjectsPerGroup[groupNumber] != 0)
            { // not a NULL pointer, it is an empty array
                Int32 startIndex = StartIndex(groupNumber);
                m_objectsInGroups.RemoveRange(startIndex, m_numObjectsPerGroup[groupNumber]);
            }
            m_numObjectsPerGroup.RemoveAt(groupNumber);
        }
    }


}
