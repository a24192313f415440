using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;


namespace Teltazo.SolidsSharp.Core
{
    /// <summary>
    /// additional List methods to deal with IwArray's semantics
    /// </summary>
    public static class ArrayListUtils
    {
        /// <summary>
        /// Create an List with size 
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="size"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static List<T> CreateListWithSize<T>(int size, T value = default)
        {
            // Capacity is reserved up front. Every slot receives the same value, so for reference
            // types all slots share one instance.
            List<T> _valueArray = new List<T>(size);
            for (int ii = 0; ii < size; ii++)
            {
                _valueArray.Add(value);
            }
            return _valueArray;

        }
        //--------------------------------------------------------------------
        // Method:: SetSize
        /// <summary>
        /// Sets the length of the array to the requested size, growing it with default values
        /// or truncating it as needed.
        /// </summary>
        //--------------------------------------------------------------------
        public static void SetSize<T>(this List<T> list, int size)
        {
            // Growing pads with default(T) and shrinking drops the tail; an equal size leaves the
            // list untouched.
            if (list.Count < size)
            {
                // Raising the capacity once avoids repeated reallocation while Add pads the list.
                if (list.Capacity < size)
                {
                    // resize the data buffer
                    list.Capacity = size;
                }

                for (int ii = list.Count; ii < size; ++ii)
                {
                    list.Add(default);
                }
            }
            else if (list.Count > size)
            {
                // Truncation keeps the first size elements.
                list.RemoveRange(size, list.Count - size);
            }
        }

        //--------------------------------------------------------------------
        // Method:: SetSizeExact
        /// <summary>
        /// Set the size of this array, an reduce the capactiy to that size.<br />
        /// Consumes less memory at the cost of making future resizes more expensive
        /// </summary>
        //--------------------------------------------------------------------
        public static void SetSizeExact<T>(this List<T> list,  int newSize)
        {
            list.SetSize(newSize);
            // TrimExcess may leave some spare capacity, because List<T> skips trimming when the
            // list is nearly full.
            list.TrimExcess();
        }

        //--------------------------------------------------------------------
        // Method:: SetDataSize
        /// <summary>
        /// Changes the capacity of the array. If newDataSize is less than the current capacity and newDataSize >= length(), performs a non-binding request to 
        /// reduce the capacity of the array down to exactly that size. If newDataSize is less than length() performs a binding request to truncate the array to newDataSize
        /// </summary>
        //--------------------------------------------------------------------
        public static void SetDataSize<T>(this List<T> list, int newDataSize)
        {
            // Setting Capacity below Count throws, so the truncation branch has to run before the
            // plain capacity change.
            if (newDataSize == list.Capacity)
            {
                return;
            }
            if (newDataSize < list.Count)
            {
                // Below Count, the array is truncated and then trimmed rather than having its
                // capacity assigned.
                list.SetSizeExact(newDataSize);
                return;
            }

            list.Capacity = newDataSize;
        }

        //--------------------------------------------------------------------
        // Method:: RemoveLast
        /// <summary>
        /// Remove the last item in the array.
        /// </summary>
        //--------------------------------------------------------------------
        public static void RemoveLast<T>(this List<T> list)
        {
            // This throws on an empty list, because the index becomes -1.
            list.RemoveAt(list.Count - 1);
        }


        /// <summary>
        /// Add .Net RemoveAt(Index index)
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <param name="index"></param>
        public static void RemoveAt<T>(this List<T> list, Index index)
        {
            // ^1 maps to Count - 1; a from-start index is used as is.
            list.RemoveAt(index.IsFromEnd ? list.Count - index.Value : index.Value);
        }
        /// <summary>
        /// Add .Net Insert(Index index)
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <param name="index">Zero-based index at which item should be inserted.</param>
        /// <param name="item">The object to insert.</param>
        public static void Insert<T>(this List<T> list, Index index, T item)
        {
            list.Insert(index.IsFromEnd ? list.Count - index.Value : index.Value, item);
        }

        //--------------------------------------------------------------------
        // Method:: AddUnique
        /// <summary>
        /// Simple add method that does not add element if it is already in the array.
        /// </summary>
        //--------------------------------------------------------------------
        public static bool AddUnique<T>(this List<T> list, T newElement)
        {
            // Contains uses Equals and is linear, so building a list with AddUnique costs
            // quadratic time.
            if (list.Contains(newElement))
            {
                return false;
            }

            list.Add(newElement);
            return true;
        }


        //--------------------------------------------------------------------
        // Method:: FindCommonElements
        /// <summary>
        /// Finds the elements in the array that are common to it and the supplied
        /// array and returns them in the <paramref name="result"/> array.
        /// </summary>
        //--------------------------------------------------------------------
        public static void FindCommonElements<T>(this List<T> list, List<T> other, List<T> result)
        {
            // The result follows the order of other, and duplicates in other are repeated in the
            // result.
            result.Clear();
            //  go through and see if rArrayOne[i] is in rArrayTwo
            foreach (T item in other)
            {
                if (list.Contains(item))
                {
                    result.Add(item);
                }
            }
        }

        /// <summary>
        /// TYPE3 cannot be inferred, so callers name it. The list always grows by source.Count, and
        /// slots whose source item is not a TYPE3 keep default(T).
        /// </summary>
        public static void Append<T, TYPE3, TYPE2>(this List<T> list, List<TYPE2> source)
                                                            where TYPE3 : class, T
        {
            if (source.Count == 0)
                return;

            int start = list.Count;

            list.SetSize(list.Count + source.Count);

            for (int ii = 0; ii < source.Count; ++ii)
            {
                if (source[ii] is TYPE3 tmp)
                { 
                    list[ii + start] = tmp;
                }
            }
        }

        //--------------------------------------------------------------------
        // Method:: RotateArray
        /// <summary>
        /// Moves the <paramref name="indexToBeFirst"/> element to be the first element in the array, and moves
        /// the previous elements down to make room for it. <br />
        /// </summary>
        //--------------------------------------------------------------------
        /*
        ** Move the specified element to be first in the loop vertex order.
        */
        public static void RotateArray<T>(this List<T> list, int indexToBeFirst)
        {
            // Three reversals rotate the list in place. For [a,b,c,d,e] with index 2: the full
            // reverse gives [e,d,c,b,a], the first 3 give [c,d,e,b,a], and the last 2 give
            // [c,d,e,a,b]. The index is expected in 0..Count-1.
            if (indexToBeFirst == 0)
                return;

            list.Reverse(); // reverse entire array
            list.Reverse(0, list.Count - indexToBeFirst); // reverse first section of array (excl. indexToBeFirst)
            list.Reverse(list.Count - indexToBeFirst, indexToBeFirst); // reverse second section of array (incl. indexToBeFirst)
        }

        /// <summary>
        /// Instead of rows and columns simply specify the number of rows
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <param name="numRows"></param>
        /*
        ** Takes a linear array and changes its initial order
        ** from:  [row0] [row1] [row2] .. [rown-1]
        **     to:  [col0] [col1] [col2] .. [coln-1]
        */
        public static void Transpose<T>(this List<T> list, int numRows)
        {
            // A numRows of 0 throws DivideByZeroException here.
            if (list.Count % numRows != 0)
            {
                throw new ArgumentException("Incorrect size");
            }
            int numCols = list.Count / numRows;
            // A copy is needed because the writes below overwrite elements that are still to be
            // read. For example, [1,2,3,4,5,6] with 2 rows becomes [1,3,5,2,4,6].
            List<T> tmpList = new List<T>(list);

            for (int ii = 0; ii < numRows; ++ii)
            {
                for (int jj = 0; jj < numCols; ++jj)
                {
                    list[ii * numCols + jj] = tmpList[jj * numRows + ii];
                }
            }
        }

        /// <summary>
        /// Deletes the contents of each element in the array (if the elements are objects)
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        public static void DisposeContents<T>(this IList<T> list) where T : class, IDisposable
        {
            // Null elements are skipped by the ?. operator.
            foreach (T obj in list)
            {
                ((IDisposable)obj)?.Dispose();
            }
        }

        #region Sorting

        //--------------------------------------------------------------------
        // Method:: BubbleSortAscending
        /// <summary>
        /// Simple bubble sort routine that sorts the supplied value array and 
        /// and re-orders the elements in the accompanying array in the same order.
        /// </summary>
        //--------------------------------------------------------------------
        public static void BubbleSortAscending<T>(this List<T> list, List<double> values)
        {
            if (values.Count != list.Count)
            {
                // Mismatched lengths are reported through IwAssert.Fails.
                IwAssert.Fails();
            }
            if (list.Count < 2)
                return; // avoid having to deal with a zero sized list later

            // Sorts in place so that rValues[n] <= rValues[n+1]
            //  The routine does this by going through the array always going up and
            //  comparing and swapping the next entry if n in n >= n+1.
            //  It repeats this loop until it has gone through once and made no changes.
            for (int i = 0; i < list.Count; i++)
            {
                // Equal values are never swapped, so the sort is stable. The outer loop caps the
                // number of passes at Count.
                bool bChanged = false;

                for (int j = 1; j < list.Count; j++)
                {
                    if (values[j - 1] > values[j])
                    {
                        bChanged = true;
                        Obtevia.Utils.Std.Swap(list, j - 1, j);
                        Obtevia.Utils.Std.Swap(values, j - 1, j);
                    }
                }

                //  if there weren't any changes, you're done.
                if (!bChanged)
                {
                    break;
                }
            }
        }
        #endregion
    }
}
