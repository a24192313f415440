/*
 * Maps keys whose equality test is asynchronous to values. Entries are bucketed by the key's
 * synchronous GetHashCode, and within a bucket each stored key is compared with AsyncEquals in
 * order. Add replaces the first matching entry or appends a new one, and Remove deletes the first
 * match. Lookups return tuples because async methods cannot have out parameters. Enumeration, Keys
 * and Values all walk the buckets and then the entries of each bucket.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Collections;

namespace Obtevia;

public class AsyncDictionary<TKey, TValue> : IEnumerable<AsyncKeyValuePair<TKey, TValue>> where TKey : IAsyncDictionaryKey
{
    /// <summary>
    /// Keys with the same hash but not equal by AsyncEquals share one list. Keys that are equal by
    /// AsyncEquals must also return the same GetHashCode, or they land in different buckets and
    /// both are kept.
    /// </summary>
    private Dictionary<int, List<AsyncKeyValuePair<TKey, TValue>>> _entries = new();

    public AsyncDictionary()
    {
    }

    public async Task Add(TKey key, TValue value)
    {
        var hash = key.GetHashCode();

        if (!_entries.TryGetValue(hash, out var values))
            _entries[hash] = values = new List<AsyncKeyValuePair<TKey, TValue>>();
        else
            for (var i = 0; i < values.Count; i++)
            {
                var entry = values[i];
                var entryKey = entry.Key;
                if (await entryKey.AsyncEquals(key))
                {
                    // The stored key is replaced along with the value, so TryGetValueWithKey
                    // afterwards returns the newer key instance.
                    values[i] = new AsyncKeyValuePair<TKey, TValue>(key, value);
                    return;
                }
            }

        values.Add(new AsyncKeyValuePair<TKey, TValue>(key, value));
    }

    public async Task Remove(TKey key)
    {
        var hash = key.GetHashCode();
        // Removing an absent key does nothing. A bucket emptied by its last removal stays in
        // _entries as an empty list.
        if (!_entries.TryGetValue(hash, out var values))
            return;

        for (var i = 0; i < values.Count; i++)
        {
            var entry = values[i];
            var entryKey = entry.Key;
            if (await entryKey.AsyncEquals(key))
            {
                values.RemoveAt(i);
                break;
            }
        }
    }

    public async Task<(bool, TValue)> TryGetValue(TKey key)
    {
        var (b, result, _) = await this.TryGetValueWithKey(key);
        return (b, result);
    }

    /// <summary>
    /// The stored key is returned with the value and may be a different instance from the argument.
    /// On a miss all three parts are false or default.
    /// </summary>
    public async Task<(bool, TValue, TKey)> TryGetValueWithKey(TKey key)
    {
        var hash = key.GetHashCode();
        if (_entries.TryGetValue(hash, out var values))
            for (var i = 0; i < values.Count; i++)
            {
                var entry = values[i];
                if (await entry.Key.AsyncEquals(key))
                    return (true, entry.Value, entry.Key);
            }

        return (false, default, default);
    }

    public IEnumerator<AsyncKeyValuePair<TKey, TValue>> GetEnumerator()
    {
        foreach (var values in _entries.Values)
        foreach (var value in values)
            yield return value;
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    /// <summary>
    /// Keys and Values return lazy views over the live buckets rather than copies, so each
    /// enumeration reflects the current contents.
    /// </summary>
    public IEnumerable<TValue> Values()
    {
        return new ValueEnumerable(this);
    }

    public IEnumerable<TKey> Keys()
    {
        return new KeyEnumerable(this);
    }


    private class ValueEnumerable : IEnumerable<TValue>
    {
        private AsyncDictionary<TKey, TValue> _parent;

        public ValueEnumerable(AsyncDictionary<TKey, TValue> parent)
        {
            _parent = parent;
        }

        public IEnumerator<TValue> GetEnumerator()
        {
            foreach (var values in _parent._entries.Values)
            foreach (var value in values)
                yield return value.Value;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    private class KeyEnumerable : IEnumerable<TKey>
    {
        private AsyncDictionary<TKey, TValue> _parent;

        public KeyEnumerable(AsyncDictionary<TKey, TValue> parent)
        {
            _parent = parent;
        }

        public IEnumerator<TKey> GetEnumerator()
        {
            foreach (var values in _parent._entries.Values)
            foreach (var value in values)
                yield return value.Key;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
