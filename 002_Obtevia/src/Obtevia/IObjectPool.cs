using System;
using System.IO;

namespace Obtevia
{
    /// <summary>
    /// A pool ObjectPool keeps per element type; PrintState writes its allocation statistics.
    /// </summary>
    public interface IObjectPool
    {
        void PrintState(TextWriter output);
    }

    /// <summary>
    /// A checked-out collection of type TCollection that goes back to its pool on Dispose.
    /// </summary>
    public interface IDisposableCollectionCheckout<out TCollection> : IDisposable
    {
    }
}
