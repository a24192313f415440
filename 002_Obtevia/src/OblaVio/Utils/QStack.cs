/*
 * Wraps a pooled List<T> as a stack. Each constructor checks a list out of ObjectPool, Push and
 * Pop go through a RefStack view over that list, and Dispose hands the list back. Enumeration
 * walks the list from its last element to its first.
 */
using Obtevia;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace OblaVio.Utils;

public class QStack<T> : IStack<T>, IEnumerable<T>
{
    private List<T>? _list;
    /// <summary>
    /// Keeps the pool checkout that supplied _list, so Dispose can return it.
    /// </summary>
    private CollectionPool<T, List<T>>.Checkout _checkout;


    public QStack()
        : this(0)
    {
    }

    public QStack(int capacity)
    {
        // The parameterless and items-only constructors pass a capacity of 0 here.
        _checkout = ObjectPool.CheckoutList(capacity, out _list);
    }

    public QStack(IEnumerable<T> items)
        : this(0, items)
    {
    }

    public QStack(int capacity, IEnumerable<T> items)
        : this(capacity)
    {
        _list.AddRange(items);
    }

    public int Count
    {
        get => _list.Count;
    }

    public bool IsReadOnly => false;


    public void Push(T item)
    {
        // Each call wraps the same list in a new RefStack, so all stack state lives in _list.
        new RefStack<T>(_list).Push(item);
    }

    public T Pop()
    {
        return new RefStack<T>(_list).Pop();
    }

    public bool TryPop(out T item)
    {
        return new RefStack<T>(_list).TryPop(out item);
    }


    public void Add(T item)
    {
        Push(item);
    }

    public void Clear()
    {
        _list.Clear();
    }

    public bool Remove(T item)
    {
        return _list.Remove(item);
    }

    public bool Contains(T item)
    {
        // LastIndexOf searches from the end of the list.
        return _list.LastIndexOf(item) >= 0;
    }

    public void CopyTo(T[] array, int arrayIndex)
    {
        _list.CopyTo(array, arrayIndex);
    }


    public void Dispose()
    {
        // The field is cleared before the checkout is disposed, so this instance stops referring
        // to the list before it goes back to the pool.
        _list = null;
        _checkout.Dispose();
    }


    public struct Enumerator : IEnumerator<T>
    {
        private List<T> _list;
        private int _index;


        public Enumerator(QStack<T> stack)
        {
            _list = stack._list;
            _index = -1;
        }


        public T Current => _list[_index];

        object IEnumerator.Current => _list[_index];


        public void Dispose()
        {
        }

        public bool MoveNext()
        {
            // An index of -1 means enumeration has not started. The first move sets it to Count,
            // so with 3 items it yields indexes 2, 1 and 0, then returns false.
            if (_index < 0)
            {
                _index = _list.Count;
            }
            _index--;
            return _index >= 0;
        }

        public void Reset()
        {
            _index = -1;
        }
    }


    public QStack<T>.Enumerator GetEnumerator()
    {
        return new QStack<T>.Enumerator(this);
    }

    IEnumerator<T> IEnumerable<T>.GetEnumerator()
    {
        return new QStack<T>.Enumerator(this);
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return new QStack<T>.Enumerator(this);
    }
}
