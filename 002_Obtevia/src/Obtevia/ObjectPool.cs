/*
 * Serves as the single process-wide entry point that routes checkouts to per-type pools of lists,
 * hash sets, dictionaries, struct buffers and managed objects. Each static checkout method looks
 * up or lazily creates the pool for its element type and takes a checkout. It hands the collection
 * back through an out parameter next to the checkout struct, which the caller disposes to give the
 * collection back. Pool lookups lock the matching dictionary, while PrintState locks the instance
 * and writes the state of every pool.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Obtevia.Utils;

namespace Obtevia {
    public class ObjectPool
    {
        private Dictionary<Type, IObjectPool> _listPools;
        private Dictionary<Type, IObjectPool> _hashSetPools;
        private Dictionary<Type, IObjectPool> _dictionaryPools;
        private ManagedObjectPool _managedObjectPool;
        /// <summary>
        /// Created by the static initializer; with the constructor private, this is the only
        /// instance.
        /// </summary>
        private static ObjectPool _instance = new ObjectPool();
        private Dictionary<Type, IObjectPool> _bufferPools;

        public static ObjectPool Instance {
            get { return _instance; }
        }

        private ObjectPool() {
            _listPools = new Dictionary<Type, IObjectPool>();
            _hashSetPools = new Dictionary<Type, IObjectPool>();
            _dictionaryPools = new Dictionary<Type, IObjectPool>();
            _managedObjectPool = new ManagedObjectPool();
            _bufferPools = new Dictionary<Type, IObjectPool>();
        }

        /// <summary>
        /// Example: CheckoutList&lt;int&gt;(20, out var list, source) takes a list of capacity at
        /// least 32 and appends source; if source holds more items than that, the list grows and
        /// its return counts as increased capacity.
        /// </summary>
        public static ListPool<T>.Checkout CheckoutList<T>(int capacity, out List<T> list, IEnumerable<T> content = null)
        {
            var listPool = _instance.GetListPool<T>();
            var checkout = listPool.GetCheckout(capacity);
            list = checkout.Collection;
            if (content != null) {
                list.AddRange(content);
            }

            return checkout;
        }
        public static HashSetPool<T>.Checkout CheckoutHashSet<T>(int capacity, out HashSet<T> set, IEnumerable<T> content = null) {
            var pool = _instance.GetHashSetPool<T>();
            var checkout = pool.GetCheckout(capacity);
            set = checkout.Collection;
            if (content != null) {
                // UnionWith drops duplicates from content, so the set may hold fewer items than
                // content yields.
                set.UnionWith(content);
            }
            return checkout;
        }
        public static DictionaryPool<K, V>.Checkout CheckoutDictionary<K, V>(
            int capacity, out Dictionary<K, V> dictionary) {
            var pool = _instance.GetDictionaryPool<K, V>();
            var checkout = pool.GetCheckout(capacity);
            dictionary = checkout.Collection;
            return checkout;
        }

        public static ManagedObjectPool.Checkout CheckoutObject<T>() {
            return _instance._managedObjectPool.CheckoutObject<T>();
        }

        /// <summary>
        /// Internal because StructBufferPool is internal; T is limited to structs.
        /// </summary>
        internal static StructBufferPool<T>.Checkout CheckoutStructBuffer<T>(int capacity, out StructBuffer<T> buffer) where T : struct {
            var pool = _instance.GetStructBufferPool<T>();
            var checkout = pool.GetCheckout(capacity);
            buffer = checkout.Collection;
            return checkout;
        }

        public static void PrintState(TextWriter output) {
            lock (Instance) {
                foreach (var (_, pool) in Instance._listPools) {
                    pool.PrintState(output);
                }

                foreach (var (_, pool) in Instance._hashSetPools) {
                    pool.PrintState(output);
                }

                foreach (var (_, pool) in Instance._dictionaryPools) {
                    pool.PrintState(output);
                }

                Instance._managedObjectPool.PrintState(output);

                foreach (var (_, pool) in Instance._bufferPools) {
                    pool.PrintState(output);
                }
            }
        }

        private ListPool<T> GetListPool<T>() {
            var elementType = typeof(T);
            IObjectPool pool;
            lock (_listPools) {
                if (!_listPools.TryGetValue(elementType, out pool)) {
                    // Every list pool uses width 16 and cutoff 128, giving 8 buckets from 16 to
                    // 128, with larger requests sharing the last one.
                    _listPools[elementType] = pool = new ListPool<T>(16, 128);
                }
            }

            // The cast holds because each key is only stored with a ListPool of the same T.
            return (ListPool<T>) pool;
        }

        private HashSetPool<T> GetHashSetPool<T>() {
            var elementType = typeof(T);
            IObjectPool pool;
            lock (_hashSetPools) {
                if (!_hashSetPools.TryGetValue(elementType, out pool)) {
                    _hashSetPools[elementType] = pool = new HashSetPool<T>(16, 128);
                }
            }

            return (HashSetPool<T>) pool;
        }

        private DictionaryPool<K, V> GetDictionaryPool<K, V>() {
            // Keyed by the KeyValuePair type, so each distinct K and V pair gets its own pool.
            var elementType = typeof(KeyValuePair<K, V>);
            IObjectPool pool;
            lock (_dictionaryPools) {
                if (!_dictionaryPools.TryGetValue(elementType, out pool)) {
                    _dictionaryPools[elementType] = pool = new DictionaryPool<K, V>(16, 128);
                }
            }

            return (DictionaryPool<K, V>) pool;
        }

        private StructBufferPool<T> GetStructBufferPool<T>() where T : struct {
            var elementType = typeof(T);
            IObjectPool pool;
            lock (_bufferPools) {
                if (!_bufferPools.TryGetValue(elementType, out pool)) {
                    // Struct buffer pools start at 16 with 6 doubling buckets, whose minimums run
                    // 16, 32, 64, 128, 256 and 512.
                    _bufferPools[elementType] = pool = new StructBufferPool<T>(16, 6);
                }
            }
            
            return (StructBufferPool<T>) pool;
        }
    }
}
