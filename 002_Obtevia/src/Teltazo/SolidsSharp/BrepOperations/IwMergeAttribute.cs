using Teltazo.SolidsSharp.Brep;
using static Teltazo.SolidsSharp.Core.CloneUtils;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using System.Collections.Generic;

namespace Teltazo.SolidsSharp.BrepOperations
{
  /// <summary>
  /// Marks surfaces of one merge group and tracks owning breps weakly.
  /// </summary>
  public class IwMergeAttribute : IwTaggedPointerAttribute
  {
    // Weak reference to avoid attribute copies keeping the brep object alive in the case of a b-rep copy.
    readonly private List<System.WeakReference<IwBrep>> _ownerBreps = new List<System.WeakReference<IwBrep>>();

    /// <summary>
    /// Starts with no owners; they are gathered as edges receive the attribute.
    /// </summary>
    public IwMergeAttribute(IwObject data, string tag) : base(data, tag)
    {
    }

    /// <summary>
    /// Convenience method to get all surfaces that have a user of the merge.
    /// </summary>
    /// <returns>Surfaces collected.</returns>
    public List<IwSurface> GetSurfaceUsers()
    {
      List<IwSurface> coll = new List<IwSurface>();

      foreach (System.WeakReference<IwBrep> ownerBrep in _ownerBreps)
      {
        // Owners already collected are skipped here; entries are never removed, so the list can
        // hold dead references.
        if (!ownerBrep.TryGetTarget(out IwBrep brep))
          continue;

        foreach (IwFace face in brep.EnumerateFaces())
        {
          // A brep may hold faces whose surfaces lack this mark, so each surface is checked before
          // it is collected.
          if (face.Surface.ContainsAttribute(this))
          {
            coll.Add(face.Surface);
          }
        }
      }

      return coll;
    }

    // Update needed on edge add so we don't have to greedily collect during a face move (a toss up for a common operation though).
    // Alternatively could do greedy update here: Sign up to edge ownership notifier event: If the new owner for the edge is different
    // from before we need to update the user breps list.
    internal override void OnAdd(IwAObject obj)
    {
      // If the edge has an owner brep, add the weakref.
      if (obj is IwEdge edge && edge.Brep is IwBrep ownerBrep)
      {
        // Every edge added with an owner appends an entry, so the same brep can appear more than
        // once and its surfaces be collected repeatedly.
        _ownerBreps.Add(new System.WeakReference<IwBrep>(ownerBrep));
      }
    }

    // Copy won't know the brep context the attribute is part of, so just recreate here.
    internal override void Copy(IwAObject original, IwAObject copy) => copy.AddAttribute(this);

    // Clone target pointed to is just a math `IwObject` to the base class.
    protected override IwObject CloneImpl(CloneOpts? opts = null) => new IwMergeAttribute(Data, Tag);
  }
} // end of namespace
