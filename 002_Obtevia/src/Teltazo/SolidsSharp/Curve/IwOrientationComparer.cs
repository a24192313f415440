using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Curve
{
    /// <summary>
    /// Comparer class to compare elements in add list add (insert)
    /// </summary>
    public class IwOrientationComparer : IComparer<IwOrientationType>
    {
        /// <summary>
        /// Selects which orientation sorts ahead of all the others.
        /// </summary>
        public enum SortOrderType
        {
            SameFirst,
            OppositeFirst
        };

        /// <summary>
        /// get the sort order
        /// </summary>
        public SortOrderType SortOrder { get; private set; }

        /// <summary>
        /// Constructor of comparing class.
        /// </summary>
        /// <param name="eSortOrder"></param>
        public IwOrientationComparer(SortOrderType eSortOrder)
        {
            SortOrder = eSortOrder;
        }

        /// <summary>
        /// Compare method
        /// </summary>
        public int Compare(IwOrientationType x, IwOrientationType y)
        {
            // The result depends only on x, so the ordering is not symmetric, and equal values
            // never compare as 0.
            if (SortOrder == SortOrderType.SameFirst)
            {
                if (x == IwOrientationType.SameOrientation)
                    return -1;
                else
                    return 1;
            }
            else if (SortOrder == SortOrderType.OppositeFirst)
            {
                if (x == IwOrientationType.OppositeOrientation)
                    return -1;
                else
                    return 1;
            }
            else
            {
                // An unknown sort order asserts and treats the values as equal.
                IwAssert.Fails();
                return 0;
            }
        }
    }
}
