using System;

namespace Obtevia.Utils;

/// <summary>
/// A value of some value type, asked for its type at run time (see ValueHolder).
/// </summary>
public interface IValueHolder
{
    bool Is<U>();
    ValueType Get();
}

/// <summary>
/// A value of any type, asked for its type at run time (see VariantHolder).
/// </summary>
public interface IVariantHolder
{
    bool Is<U>();
    object Get();
}
