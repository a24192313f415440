/*
 * Collects every element reachable from a start element through the neighbours that a
 * FloodFillConditions supplies, keeping only elements it accepts. Results pile up in one set
 * across calls to Fill until Clear empties it.
 */
using System.Collections.Generic;
using System.Linq;

namespace Obtevia.FloodFill;

public abstract class FloodFillConditions<T>
{
    public abstract bool Acceptable(T element);

    public abstract IEnumerable<T> EnumerateAdjacent(T element);
}


public class FloodFill<T>
{
    public FloodFill(FloodFillConditions<T> conditions)
    {
        _conditions = conditions;
    }

    /// <summary>
    /// Without this, elements from an earlier fill stay in the set and stop a later fill at them.
    /// </summary>
    public void Clear() 
    {
        _addedElements.Clear();
    }

    public void Fill(T element)
    {
        if (!Acceptable(element)) return;
        // Marking the element before visiting its neighbours stops cycles in the adjacency from
        // reaching it again.
        Accept(element);
        foreach (var adjacent in EnumerateAdjacent(element))
        {
            Fill(adjacent);
        }

    }

    public IEnumerable<T> Added => _addedElements;

    private void Accept(T element)
    {
        _addedElements.Add(element);
    }

    private bool Acceptable(T element)
    {
        // The set check makes each element accepted at most once, even when several neighbours
        // point to it.
        return _conditions.Acceptable(element) && !Added.Contains(element);
    }

    private IEnumerable<T> EnumerateAdjacent(T element)
    {
        return _conditions.EnumerateAdjacent(element);
    }

    private FloodFillConditions<T> _conditions;

    private HashSet<T> _addedElements = new HashSet<T>();
}
