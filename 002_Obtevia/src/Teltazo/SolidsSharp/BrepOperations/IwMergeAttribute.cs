using Teltazo.SolidsSharp.Brep;
using static Teltazo.SolidsSharp.Core.CloneUtils;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using System.Collections.Generic;

namespace Teltazo.SolidsSharp.BrepOperations
{
  /// <summary>
  /// Marks surfaces of one merge group and tracks the surfaces that carry it weakly.
  /// </summary>
  public class IwMergeAttribute : IwTaggedPointerAttribute
  {
    // Weak reference to avoid attribute copies keeping the surfaces (and the breps owning them) alive.
    readonly private List<System.WeakReference<IwSurface>> _surfaceUsers = new List<System.WeakReference<IwSurface>>();

    /// <summary>
    /// Starts with no users; they are gathered as surfaces receive the attribute.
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

      foreach (System.WeakReference<IwSurface> surfaceUser in _surfaceUsers)
      {
        // Surfaces already garbage collected are skipped here; entries are never removed, so the
        // list can hold dead references.
        if (!surfaceUser.TryGetTarget(out IwSurface surface))
          continue;

        // A surface counts once a face owns it (a copy gets the mark before its face is made),
        // and only while it still carries this mark.
        if (surface.OwningFace != null && surface.ContainsAttribute(this))
        {
          coll.Add(surface);
        }
      }

      return coll;
    }

    // The attribute goes on surfaces, and a surface copy gets it before any face or brep owns the copy,
    // so the surface itself is recorded and its owner is looked at when the users are collected.
    internal override void OnAdd(IwAObject obj)
    {
      // If a surface receives the attribute, add the weakref.
      if (obj is IwSurface surface)
      {
        _surfaceUsers.Add(new System.WeakReference<IwSurface>(surface));
      }
    }

    // Copy won't know the brep context the attribute is part of, so just recreate here.
    internal override void Copy(IwAObject original, IwAObject copy) => copy.AddAttribute(this);

    // Clone target pointed to is just a math `IwObject` to the base class.
    protected override IwObject CloneImpl(CloneOpts? opts = null) => new IwMergeAttribute(Data, Tag);
  }
} // end of namespace
