using Teltazo.SolidsSharp.Core;

namespace OblaVio.Utils;

/// <summary>
/// Holds one kernel object of a type fixed by the implementation, as the variant wrappers of
/// BrepVariants do.
/// </summary>
public interface IAttributedVariantHolder
{
    /// <summary>
    /// True when the held object's type is T.
    /// </summary>
    bool Is<T>();

    IwAObject Get();
}
