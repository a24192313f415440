using System;
using Teltazo.SolidsSharp.Core;

namespace OblaVio.Utils;

// A small wrapper to hold a Type: T , Value: T 
// This is useful, for example, to temporarily extend/associate partAttributes (which derive from this) to their corresponding wrapped source
public struct AttributedVariantHolder<T> : IAttributedVariantHolder where T : IwAObject {
    public AttributedVariantHolder(T item) {
        Item = item;
    }

    public T Item { get; }

    public bool Is<U>() {
        return typeof(U) == typeof(T);
    }

    public IwAObject Get() {
        return Item;
    }
}
