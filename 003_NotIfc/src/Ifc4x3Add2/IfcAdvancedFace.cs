/*
 * Represents an advanced face: a set of bounds, one face surface and a SameSense flag, all kept in
 * the base class. The public constructor computes a content hash and registers the entity in its
 * database. Spawn first looks for an existing entity with the same content and reuses it. The
 * parse method builds an entity from positional text fields and substitutes null entries for any
 * it cannot read. SameContent and ComputeContentHash cover the same three attributes, so duplicate
 * lookup and comparison agree.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
  public sealed partial class IfcAdvancedFace : IfcFaceSurface
  {
    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcAdvancedFace;
    }


    /// <summary>
    /// The content hash is computed before the object exists, and AddToDatabase runs only after
    /// every field has been set.
    /// </summary>
    public IfcAdvancedFace(IfcDatabase database, IfcId id, 
      Entry<ReadOnlyCollection<IfcId>> bounds_1, Entry<IfcId> faceSurface_2, Entry<bool> sameSense_3) 
      : this(database, id, bounds_1, faceSurface_2, sameSense_3, 
             ComputeContentHash(bounds_1, faceSurface_2, sameSense_3))
    {
      AddToDatabase();
    }


    /// <summary>
    /// Does not register the entity, so Spawn can build a throwaway probe with a null database and
    /// IfcId.Null.
    /// </summary>
    private IfcAdvancedFace(IfcDatabase database, IfcId id, 
      Entry<ReadOnlyCollection<IfcId>> bounds_1, Entry<IfcId> faceSurface_2, Entry<bool> sameSense_3,
      uint contentHash) 
      : base(database, id, bounds_1, faceSurface_2, sameSense_3, contentHash)
    {
    }


    /// <summary>
    /// Returns an existing entity when one has the same content, so calling this twice with equal
    /// arguments yields one entity and not two.
    /// </summary>
    public static IfcAdvancedFace Spawn(IfcDatabase db, 
      Entry<ReadOnlyCollection<IfcId>> bounds_1, Entry<IfcId> faceSurface_2, Entry<bool> sameSense_3)
    {
      uint hash = ComputeContentHash(bounds_1, faceSurface_2, sameSense_3);
      // Look for duplicate.
      var exists = db.ExistingIfcId(new IfcAdvancedFace(null, IfcId.Null, bounds_1, faceSurface_2, sameSense_3, hash));
      // Several matches resolve to the lowest id: with matches 12 and 7, entity 7 is returned;
      // with no match and MaxIfcId 40, the new face gets 41.
      if (exists != null)
        return (IfcAdvancedFace)db.GetObject(new IfcId(exists.Select(x => x.Id).Min()));
      // Spawn new.
      IfcAdvancedFace s = new IfcAdvancedFace(db, new IfcId(db.MaxIfcId() + 1), bounds_1, faceSurface_2, sameSense_3, hash);
      s.AddToDatabase();
      return s;
    }


    public static (bool, IfcBase) TryAdvancedFaceFromIfcString(IfcDatabase database, IfcId id, 
      QGuid c, List<string> data)
    {
      string str;

      bool flag = true;

      // A field past the end of the list is read as "$". A field that fails to parse is logged as
      // a warning and replaced by a null entry, and flag becomes false.
      str = 0 < data.Count ? data[0] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> bounds_1))
      {
        flag = false;
        Messages.Handle(Messages.Type.Warning, "IfcAdvancedFace " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
        bounds_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }

      str = 1 < data.Count ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> faceSurface_2))
      {
        flag = false;
        Messages.Handle(Messages.Type.Warning, "IfcAdvancedFace " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
        faceSurface_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      str = 2 < data.Count ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<bool> sameSense_3))
      {
        flag = false;
        Messages.Handle(Messages.Type.Warning, "IfcAdvancedFace " + id.ToIfcString() + " : Cannot parse Entry<bool> from " + str);
        sameSense_3 = new Entry<bool>(DataEntry.Null, false);
      }

      // The entity is built and registered even when flag is false, so callers get a partial
      // object together with the failure flag.
      return (flag, new IfcAdvancedFace(database, id, bounds_1, faceSurface_2, sameSense_3));
    }


    public override string ToString()
    {
      return this.IfcId.ToIfcString() + "= IFCADVANCEDFACE(" + 
        Bounds.ToIfcString() + "," + 
        FaceSurface.ToIfcString() + "," + 
        SameSense.ToIfcString() + ");";
    }


    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();
    }


    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var newIfcId = this.IfcId.IfcIdCopy(map);
      var newBounds = Bounds.IfcIdCopy(map);
      var newFaceSurface = FaceSurface.IfcIdCopy(map);
      // Ids are remapped through map, SameSense is copied as is, and the public constructor adds
      // the copy to other.
      new IfcAdvancedFace(other, newIfcId, newBounds, newFaceSurface, SameSense);
    }


    /// <summary>
    /// The entity has no identity fields of its own, so matching data means the same as matching
    /// content.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      return SameContent(item);
    }


    public override bool SameContent(IIfcBase item)
    {
      if (item != null && item is IfcAdvancedFace item1)
      {
        if (Bounds.ContentEqualsExpressSet(item1.Bounds) &&
        FaceSurface == (item1).FaceSurface &&
        SameSense == (item1).SameSense) return true;
      }
      return false;
    }


    private static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> bounds_1, Entry<IfcId> faceSurface_2, Entry<bool> sameSense_3)
    {
      Crc32 c = new Crc32();
      // Bounds goes through the set helper, as SameContent compares it with
      // ContentEqualsExpressSet.
      ImportExtensions.AddExpressSet(c, bounds_1);
      ImportIO.Add(c, faceSurface_2);
      ImportIO.Add(c, sameSense_3);
      return c.Inverse;
    }


    public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
  }
}
