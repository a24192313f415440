using System;

namespace Obtevia
{
    /// <summary>
    /// A growable array of structs addressed by index. Allocate appends and returns the new
    /// element's index; elements are reached by reference through the indexer. BulkFree forgets
    /// all elements at once and keeps the storage for reuse.
    /// </summary>
    public class StructBuffer<T> where T : struct
    {
        private T[] _items;
        private int _count;

        public StructBuffer(int capacity)
        {
            _items = new T[Math.Max(capacity, 1)];
        }

        public int Capacity => _items.Length;

        public int Count => _count;

        public ref T this[int index]
        {
            get
            {
                if ((uint)index >= (uint)_count)
                    throw new IndexOutOfRangeException($"Index {index} is outside the {_count} allocated elements.");
                return ref _items[index];
            }
        }

        public int Allocate(in T item)
        {
            if (_count == _items.Length)
                Array.Resize(ref _items, _items.Length * 2);
            _items[_count] = item;
            return _count++;
        }

        /// <summary>
        /// Grows the storage so that capacity elements in total fit without another growth; a
        /// reference taken from the indexer stays valid only while no growth happens.
        /// </summary>
        public void EnsureGrowthFreeAllocations(int capacity)
        {
            if (capacity > _items.Length)
                Array.Resize(ref _items, capacity);
        }

        public void BulkFree()
        {
            Array.Clear(_items, 0, _count);
            _count = 0;
        }
    }
}
