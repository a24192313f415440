/*
 * Provides a scoped change that sets a value through a callback and restores the old one on
 * Dispose, and holders that wrap one item.
 */
using System;
namespace Obtevia.Utils;

public readonly ref struct TemporaryRefChange<R>
    where R : new()
{
    private readonly R _oldObj;
    private readonly Action<R> _setValue;

    public TemporaryRefChange(R curValue, R newValue, Action<R> setValue)
    {
        _setValue = setValue;
        _oldObj = curValue;
        setValue?.Invoke(newValue);
    }

    public void Dispose() => _setValue?.Invoke(_oldObj);
}

public struct ValueHolder<T>(T item) : IValueHolder
    where T : struct
{
    public T Item { get; } = item;

    /// <summary>
    /// Matches the exact type only, so a base class or interface of T gives false.
    /// </summary>
    public bool Is<U>() => typeof(U) == typeof(T);
    public ValueType Get() => Item;
}

public struct VariantHolder<T>(T item) : IVariantHolder
{
    public T Item { get; } = item;

    public bool Is<U>() => typeof(U) == typeof(T);
    public object Get() => Item;
}
