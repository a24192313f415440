using System;
using System.Collections.Generic;

namespace OblaVio.Utils;

/// <summary>
/// A last-in first-out collection that returns its storage to a pool when disposed.
/// </summary>
public interface IStack<T> : ICollection<T>, IDisposable
{
    void Push(T item);

    T Pop();

    bool TryPop(out T item);
}
