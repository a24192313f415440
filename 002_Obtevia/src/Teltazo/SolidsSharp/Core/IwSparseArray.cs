using System.Collections.Generic;

namespace Teltazo.SolidsSharp.Core
{
    /// <summary>
    /// An array that is zero (default) everywhere but on one run of indices: Data holds the
    /// values of indices StartIndex to StartIndex + Data.Count - 1, such as the non-zero B-spline
    /// basis values at a parameter.
    /// </summary>
    public class IwSparseArray<T>
    {
        private readonly int _startIndex;
        private readonly List<T> _data;

        /// <summary>
        /// The list is kept, not copied.
        /// </summary>
        public IwSparseArray(int startIndex, List<T> data)
        {
            _startIndex = startIndex;
            _data = data;
        }

        public int StartIndex => _startIndex;

        public List<T> Data => _data;

        /// <summary>
        /// The first index of the stored run.
        /// </summary>
        public int GetStartIter() => _startIndex;

        /// <summary>
        /// One past the last index of the stored run.
        /// </summary>
        public int GetEndIter() => _startIndex + _data.Count;

        public bool IndexInsideRange(int index) => index >= _startIndex && index < _startIndex + _data.Count;

        /// <summary>
        /// The value at <paramref name="index"/>: default outside the stored run.
        /// </summary>
        public T this[int index] => IndexInsideRange(index) ? _data[index - _startIndex] : default;
    }
}
