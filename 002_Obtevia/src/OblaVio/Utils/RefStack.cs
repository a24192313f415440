/*
 * Gives stack operations over a caller-supplied List<T>, pushing and popping at its end, so the
 * list itself holds the stack and sees every change. Being a ref struct, it cannot be boxed or
 * stored on the heap.
 */
using System;
using System.Collections.Generic;

namespace OblaVio.Utils;

public ref struct RefStack<T> {
    
    List<T> _list;
    
    public RefStack(List<T> list) {
        _list = list;
    }

    public void Push(T item) {
        _list.Add(item);
    }
    
    public T Pop() {
        if(_list.Count == 0) {
            throw new InvalidOperationException("Stack is empty");
        }
        var item = _list[^1];
        _list.RemoveAt(_list.Count-1);
        return item;
    }
    
    public bool TryPop(out T item) {
        if(_list.Count == 0) {
            item = default;
            return false;
        }
        item = _list[^1];
        _list.RemoveAt(_list.Count-1);
        return true;
    }
}
