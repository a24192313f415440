/*
 * Arranges the caller's List in place as a max binary heap under the given comparison, where index
 * i has its children at 2i+1 and 2i+2. The heap then serves the largest elements. The list is
 * shared rather than copied, so the caller sees every reordering and removal.
 */
using System;
using System.Collections.Generic;
using Obtevia.Utils;

namespace Obtevia;

/// <summary>
///     Maintains a max binary heap along the passed List.
/// </summary>
public ref struct BinaryHeap<T>
{
    private readonly List<T> _elements;
    private readonly Comparison<T> _comparison;

    /// <summary>
    /// Reads index 0, so on an empty list it throws.
    /// </summary>
    public T Max => _elements[0];

    public BinaryHeap(List<T> elements, Comparison<T> comparison)
    {
        _elements = elements;
        _comparison = comparison;


        BuildHeap();
    }

    public void ReplaceMaxElement(T newElement)
    {
        _elements[0] = newElement;
        Heapify(0);
    }

    /// <summary>
    /// If count is at least the list size, the whole list is returned in heap order (not sorted)
    /// and the list is emptied. Otherwise each pop moves the last element to the root and sifts it
    /// down, so the results come out largest first.
    /// </summary>
    public List<T> PopMaxElements(int count = 1)
    {
        if (_elements.Count <= count)
        {
            var remainingElements = new List<T>(_elements);
            _elements.Clear();
            return remainingElements;
        }

        var maxElements = new List<T>(count);

        for (var i = 0; i < count; i++)
        {
            maxElements.Add(_elements[0]);
            _elements[0] = _elements[_elements.Count - 1];
            _elements.RemoveAt(_elements.Count - 1);
            Heapify(0);
        }

        return maxElements;
    }

    private void BuildHeap()
    {
        // Only indices up to Count/2-1 have children. For 7 elements the loop starts at 2 and
        // sifts indices 2, 1 and 0.
        var startIndex = _elements.Count / 2 - 1;

        for (var i = startIndex; i >= 0; i--) Heapify(i);
    }


    /// <summary>
    /// Sifts the element down, swapping it with its larger child, until neither child compares
    /// greater.
    /// </summary>
    private void Heapify(int i)
    {
        while (true)
        {
            var largest = i;
            var left = 2 * i + 1;
            var right = left + 1;

            if (left < _elements.Count && _comparison(_elements[left], _elements[largest]) > 0)
                largest = left;

            if (right < _elements.Count && _comparison(_elements[right], _elements[largest]) > 0)
                largest = right;

            if (largest == i)
                break;

            Std.Swap(_elements, i, largest);
            i = largest;
        }
    }
}
