using System;
using System.Collections.Generic;

namespace Obtevia
{
    /// <summary>
    /// Short access to the shared pools: "using var c = QPool.List&lt;T&gt;().Checkout();" lends a
    /// list as c.Object until the end of the scope.
    /// </summary>
    public static class QPool
    {
        public readonly struct ListSource<T>
        {
            public Lease<List<T>> Checkout(int capacity = 0)
            {
                var checkout = ObjectPool.CheckoutList<T>(capacity, out var list);
                return new Lease<List<T>>(list, checkout);
            }
        }

        public readonly struct HashSetSource<T>
        {
            public Lease<HashSet<T>> Checkout(int capacity = 0)
            {
                var checkout = ObjectPool.CheckoutHashSet<T>(capacity, out var set);
                return new Lease<HashSet<T>>(set, checkout);
            }
        }

        /// <summary>
        /// A pooled object lent until Dispose gives it back.
        /// </summary>
        public readonly struct Lease<TObject> : IDisposable
        {
            public readonly TObject Object;
            private readonly IDisposable _checkout;

            public Lease(TObject obj, IDisposable checkout)
            {
                Object = obj;
                _checkout = checkout;
            }

            public void Dispose() => _checkout?.Dispose();
        }

        public static ListSource<T> List<T>() => default;

        public static HashSetSource<T> HashSet<T>() => default;
    }
}
