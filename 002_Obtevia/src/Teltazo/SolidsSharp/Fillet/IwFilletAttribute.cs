/*
 * Tags brep edges with a shared attribute so that the edges a fillet target points at can be found
 * again after breps are copied. When the attribute is added to an edge, OnAdd records that edge's
 * brep as a weakly held owner, and Copy attaches this same instance to the copied object.
 * GetEdgeUsers then scans every still-alive owner brep for edges that carry this instance.
 */
using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Fillet;

public class IwFilletAttribute : IwTaggedIntAttribute
{
    /// <summary>
    /// Weak references let owner breps be collected; dead entries stay in the list and are skipped.
    /// </summary>
    readonly List<WeakReference<IwBrep>> _ownerBreps = new();

    public IwFilletAttribute(int data, string tag) : base(data, tag)
    {
    }

    public List<IwEdge> GetEdgeUsers()
    {
        var brepEdges = new List<IwEdge>();
        foreach (var brepReference in _ownerBreps)
        {
            if (!brepReference.TryGetTarget(out var brep))
                continue;

            foreach (var edge in brep.EnumerateEdges())
            {
                if (edge.ContainsAttribute(this))
                    brepEdges.Add(edge);
            }
        }

        return brepEdges;
    }

    public void AddOwner(IwBrep brep)
    {
        if (brep == null)
            return;

        foreach (var existing in _ownerBreps)
        {
            if (existing.TryGetTarget(out var owner) && ReferenceEquals(owner, brep))
                return;
        }

        _ownerBreps.Add(new WeakReference<IwBrep>(brep));
    }

    internal override void OnAdd(IwAObject obj)
    {
        if (obj is not IwEdge edge)
            return;

        AddOwner(edge.Brep);
    }

    internal override void Copy(IwAObject original, IwAObject copy) => copy.AddAttribute(this);

    protected override IwObject CloneImpl(CloneUtils.CloneOpts? opts = null) => new IwFilletAttribute(Data, Tag);
}
