/*
 * Holds checked-in objects in one set per exact Type, handed out and taken back through a Checkout
 * struct. CheckoutObject removes an arbitrary queued object of type T; when the set is empty it
 * leaves the object null and counts an allocation. The struct's Dispose sends the type and object
 * back through ReturnObject. Checkout, return, Clear and PrintState lock the instance, so the sets
 * and counters change under one lock.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Obtevia {
    public class ManagedObjectPool : IObjectPool
    {
        public bool EnableValidation { get; set; }

        /// <summary>
        /// Keyed by typeof(T) from CheckoutObject; a type's set is created on its first checkout,
        /// and ReturnObject only accepts types that already have a set.
        /// </summary>
        private Dictionary<Type, HashSet<Object>> _pool = new Dictionary<Type, HashSet<object>>();

        private int _nbAllocs;
        private int _nbCheckouts;
        private int _nbReturns;

        private void ReturnObject(Type t, Object obj) {
            lock (this) {
                // Counted before the checks, so a return that throws still raises the return
                // total.
                _nbReturns++;
                if (!_pool.TryGetValue(t, out var typeSet)) {
                    throw new InvalidOperationException("Attempt to return object that is not from pool.");
                }

                // HashSet.Add rejects an object already in the set, so returning the same instance
                // twice throws instead of letting it be handed out twice.
                if (!typeSet.Add(obj)) {
                    throw new InvalidOperationException("Object is already returned to pool");
                }
            }
        }

        public struct Checkout : IDisposable {
            public Type ObjectType;
            public Object Object;
            public ManagedObjectPool Pool;

            public Checkout(Type t, Object obj, ManagedObjectPool pool) {
                ObjectType = t;
                Object = obj;
                Pool = pool;
            }

            /// <summary>
            /// Compares the exact type recorded at checkout, so asking for a base class or
            /// interface of that type gives false.
            /// </summary>
            public bool Is<T>() where T : class => typeof(T).Equals(ObjectType);

            /// <summary>
            /// Gives null when the object is not a T or when no object was queued.
            /// </summary>
            public T Get<T>() where T : class => Object as T;

            public void Dispose() {
                // A default Checkout has a null Pool, so disposing it does nothing.
                Pool?.ReturnObject(ObjectType, Object);
            }
        }

        public Checkout CheckoutObject<T>()
        {
            var t = typeof(T);
            object obj = null;
            lock (this) {
                if (!_pool.TryGetValue(t, out var typeSet)) {
                    typeSet = new HashSet<object>();
                    _pool.Add(t, typeSet);
                }
                
                var found = false;
                // Takes whichever element the HashSet enumerates first; that order is not the
                // order of return.
                foreach (var queuedObject in typeSet) {
                    obj = queuedObject;
                    found = true;
                    break;
                }

                if (found) {
                    typeSet.Remove(obj);
                } else {
                    _nbAllocs++;
                }
                _nbCheckouts++;
            }

            return new Checkout(t, obj, this);
        }

        public void Clear()
        {
            lock (this) {
                // Empties each set but keeps the type keys, so objects of those types can still be
                // returned afterwards.
                foreach (var (_, pool) in _pool) {
                    pool.Clear();
                }

                _nbAllocs = 0;
                _nbCheckouts = 0;
                _nbReturns = 0;
            }
        }

        public void PrintState(TextWriter output) {
            lock (this) {
                output.WriteLine();
                output.WriteLine("======================================================================================================");
                output.WriteLine("ManagedObjectPool");
                output.WriteLine("======================================================================================================");
                output.WriteLine($"Allocated: {_nbAllocs}, Requested: {_nbCheckouts}, Returned: {_nbReturns}");
                output.WriteLine("------------------------------------------------------------------------------------------------------");
                foreach (var (type, poolSet) in _pool) {
                    output.WriteLine($"{type.Name}: {poolSet.Count}");
                }
                output.WriteLine("======================================================================================================");
                output.WriteLine();
            }
        }

    }
}
