/*
 * Two id-keyed stores of IIfcBase items, used through the IBucket and IReverseBucket interfaces.
 * NoReverseBucket keeps only a dictionary from IfcId to item. InlineWithReverseBucket also keeps a
 * reverse dictionary from each item's ContentWrap to its id, so HasContent can look up a stored
 * item by content. Its Add and Remove update both dictionaries, which must stay one-to-one.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc;

internal sealed class NoReverseBucket : IBucket
{
    private Dictionary<IfcId, IIfcBase> _forward;

    public int Size() => _forward.Count;
    public IEnumerable<IIfcBase> Items() => _forward.Select(kvp => kvp.Value);

    public NoReverseBucket(IIfcBase item)
    {
        IfcId id =item.GetIfcId();
        
        _forward = new()
        {
            { id, item }
        };
    }  
    public NoReverseBucket(int capacity)
    {
        _forward  = new (capacity);
    } 
    
    public void Add(IIfcBase item)
    {
        IfcId id = item.GetIfcId();
        // Dictionary.Add throws ArgumentException when an item with the same id is already stored.
        _forward.Add(id,item);
    }

    public bool Remove(IfcId ifcId)
    {
        return _forward.Remove(ifcId);
    }

    public IIfcBase Get(IfcId ifcId)
    {
       // An unknown id returns null rather than throwing.
       return _forward.TryGetValue(ifcId, out var item) ? item : null;
    }
}

internal sealed class InlineWithReverseBucket : IReverseBucket
{
    private Dictionary<IfcId,IIfcBase> _forward;
    private Dictionary<ContentWrap,IfcId> _reverse;
    public int Size() => _forward.Count;
    public IEnumerable<IIfcBase> Items() => _forward.Select(kvp => kvp.Value);
    public InlineWithReverseBucket(IIfcBase item)
    {
        IfcId id =item.GetIfcId();
        ContentWrap content = new (item);
        
        _forward = new()
        {
            { id, item }
        };

        _reverse = new ()
        {
            {content,id}
        };
    }  

    public void Add(IIfcBase item)
    {
        IfcId id = item.GetIfcId();
        ContentWrap content = new (item);
        _forward.Add(id,item);
        _reverse.Add(content, id);
    }

    public bool Remove(IfcId ifcId)
    {
        // An unknown id is not an error: it returns false and leaves both dictionaries untouched.
        if (!_forward.TryGetValue(ifcId, out var ifcBase)) return false;

        ContentWrap content = new ContentWrap(ifcBase);
        
        // The item's ContentWrap must map back to this same id; otherwise the dictionaries
        // disagree, and it throws before either one is changed.
        if (!_reverse.TryGetValue(content, out var testIfcId) || ifcId != testIfcId)
            throw new Exception("NotIfc.InlineWithReverseBucket.Remove : _reverse and _forward out of sync.");
        
        
        _reverse.Remove(content);
        _forward.Remove(ifcId);
        return true;
    }

    public IIfcBase Get(IfcId ifcId)
    {
        return _forward.TryGetValue(ifcId, out var item) ? item : null;
    }

    /// <summary>
    /// Returns a one-element array holding the matching id, or null rather than an empty sequence
    /// when no stored item has an equal ContentWrap.
    /// </summary>
    public IEnumerable<IfcId> HasContent(IIfcBase item) =>
        _reverse.TryGetValue(new ContentWrap(item), out var itemId) ? new[] { itemId } : null;
} 
