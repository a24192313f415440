/*
 * Pairs a value with a DataEntry state and defines equality over the pair. The stored value counts
 * only when the state is DataEntry.Value, so entries in any other state are equal whenever their
 * states match. GetHashCode follows the same rule, so equal entries hash alike.
 */
using System;
using System.Collections.Generic;


namespace NotIfc
{

    public struct Entry<T>
    {
        public readonly T Value;
        public readonly DataEntry Data;

        public bool HasValue => Data == DataEntry.Value;

        public Entry(DataEntry data, T value) : this()
        {
            this.Value = value;
            this.Data = data;
        }

        public Entry(DataEntry data) : this(data, default)
        {
        }

        /// <summary>
        /// For example, two entries in the same non-Value state holding 5 and 7 compare equal,
        /// while two DataEntry.Value entries holding 5 and 7 do not.
        /// </summary>
        public bool Equals(Entry<T> other)
        {
            if (Data == other.Data)
            {
                if (Data == DataEntry.Value)
                {
                    // Value may be null for reference types even when set; the default comparer
                    // handles that case.
                    return EqualityComparer<T>.Default.Equals(Value, other.Value);
                }
                return true;
            }
            return false;
        }

        public static bool operator ==(Entry<T> left, Entry<T> right) => left.Equals(right);

        public static bool operator !=(Entry<T> left, Entry<T> right) => !left.Equals(right);

        public override bool Equals(object obj)
        {
            if (obj is Entry<T> data)
            {
                return Equals(data);
            }
            return false;
        }

        public override int GetHashCode()
        {
            if (Data != DataEntry.Value)
            {
                return Data.GetHashCode();
            }
            return HashCode.Combine(Data, Value);
        }

    }
}
