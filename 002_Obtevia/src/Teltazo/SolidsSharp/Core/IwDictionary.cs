/*
 * Dictionary whose indexer returns null instead of throwing for a missing key, plus helpers that
 * copy keys or values into new lists in enumeration order.
 */
using System.Collections.Generic;

namespace Teltazo.SolidsSharp.Core
{
    public class IwDictionary<TKey, TValue> : Dictionary<TKey,TValue> where TValue : class
    {
        /// <summary>
        /// Hides the base indexer with new, so a reference typed as Dictionary still throws on a
        /// missing key.
        /// </summary>
        public new TValue this[TKey key]
        {
            get => ContainsKey(key) ? base[key] : default(TValue);
            set => base[key] = value;
        }

        public List<TKey> GetAllKeys()
        {
            List<TKey> result = new List<TKey>();
            foreach(var item in this)
            {
                result.Add(item.Key);
            }

            return result;
        }

        public List<TValue> GetAllValues()
        {
            List<TValue> result = new List<TValue>();
            foreach (var item in this)
            {
                result.Add(item.Value);
            }

            return result;
        }
    }
}
