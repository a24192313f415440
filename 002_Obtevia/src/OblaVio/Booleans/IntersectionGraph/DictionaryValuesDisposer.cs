using System;
using System.Collections.Generic;

namespace OblaVio.Booleans.IntersectionGraph
{
    /// <summary>
    /// Disposes every value of a dictionary when it is itself disposed, e.g. pooled collections
    /// checked out for each key.
    /// </summary>
    public readonly struct DictionaryValuesDisposer<TKey, TValue> : IDisposable where TValue : IDisposable
    {
        private readonly Dictionary<TKey, TValue> _dictionary;

        public DictionaryValuesDisposer(Dictionary<TKey, TValue> dictionary)
        {
            _dictionary = dictionary;
        }

        public void Dispose()
        {
            if (_dictionary == null)
                return;
            foreach (var value in _dictionary.Values)
                value.Dispose();
        }
    }
}
