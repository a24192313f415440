/*
 * Growable array of structs whose backing array and count are public fields, letting callers read
 * Data directly up to Count.
 */
using System;
using System.Runtime.CompilerServices;

namespace Obtevia {
    public class PureValueArray<T> where T : struct {
        public T[] Data;
        public int Count;

        public PureValueArray(int initialCapacity) {
            Data = new T[initialCapacity];
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Add(T value) {
            if (Count >= Data.Length) {
                // Growing to twice plus one lets a zero initial capacity grow too: 0, then 1, 3,
                // 7, 15.
                var newData = new T[Data.Length * 2 + 1];
                Array.Copy(Data, newData, Data.Length);
                Data = newData;
            }
            Data[Count] = value;
            Count++;
        }

        /// <summary>
        /// Reads Data directly without comparing the index against Count.
        /// </summary>
        public T this[int i] => Data[i];
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Clear() {
            // Only resets Count; Data keeps its length and old values, which later Add calls
            // overwrite.
            Count = 0;
        }
    }
}
