/*
 * Holds a polygonal face set made of a coordinates reference kept by the parent, a closed flag, a
 * list of face references and a list of integer indices. Objects get their content hash before
 * construction. Spawn reuses an existing object with the same content, parsing falls back
 * attribute by attribute, and copying remaps references. Only Coordinates and Faces are
 * references; Closed and PnIndex are plain values, and that split decides how each attribute is
 * copied, hashed and deep-compared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using System.Collections.ObjectModel;

namespace NotIfc.Ifc4x3Add2
{
  /// <summary>
  ///   ENTITY IfcPolygonalFaceSet
  /// </summary>
  public sealed class IfcPolygonalFaceSet : IfcTessellatedFaceSet
  {
    // Attribute Definitions
    public readonly Entry<bool> Closed;
    public readonly Entry<ReadOnlyCollection<IfcId>> Faces;
    public readonly Entry<ReadOnlyCollection<int>> PnIndex;

    // IIfcBase Methods
    public override IfcClassId ClassId() { return IfcClassId.IfcPolygonalFaceSet; }

    /// <summary>
    /// Passes coordinates and the precomputed hash to the parent and stores the rest; nothing is
    /// registered here.
    /// </summary>
    private IfcPolygonalFaceSet(IfcDatabase database, IfcId id, Entry<IfcId> coordinates_1, Entry<bool> closed_2, Entry<ReadOnlyCollection<IfcId>> faces_3, Entry<ReadOnlyCollection<int>> pnIndex_4, uint contentHash) : base(database, id, coordinates_1, contentHash)
    {
      Closed = closed_2;
      Faces = faces_3;
      PnIndex = pnIndex_4;
    }

    public IfcPolygonalFaceSet(IfcDatabase database, IfcId id, Entry<IfcId> coordinates_1, Entry<bool> closed_2, Entry<ReadOnlyCollection<IfcId>> faces_3, Entry<ReadOnlyCollection<int>> pnIndex_4) : this(database, id, coordinates_1, closed_2, faces_3, pnIndex_4, ComputeContentHash(coordinates_1, closed_2, faces_3, pnIndex_4))
    {
      AddToDatabase();
    }

    public static IfcPolygonalFaceSet Spawn(IfcDatabase db, Entry<IfcId> coordinates_1, Entry<bool> closed_2, Entry<ReadOnlyCollection<IfcId>> faces_3, Entry<ReadOnlyCollection<int>> pnIndex_4)
    {
      uint contentHash = ComputeContentHash(coordinates_1, closed_2, faces_3, pnIndex_4);
      // Looks for stored objects with the same content through a probe that goes through the
      // private constructor with a null database, so the probe is never registered.
      var existing = db.ExistingIfcId(new IfcPolygonalFaceSet(null, IfcId.Null, coordinates_1, closed_2, faces_3, pnIndex_4, contentHash));
      // Several matches resolve to the smallest id; for example, ids 30 and 9 give object 9.
      if (existing != null) return (IfcPolygonalFaceSet)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
      // A fresh object takes the id after the current maximum and is registered explicitly,
      // because the private constructor does not register it.
      var obj = new IfcPolygonalFaceSet(db, new IfcId(db.MaxIfcId() + 1), coordinates_1, closed_2, faces_3, pnIndex_4, contentHash);
      obj.AddToDatabase();
      return obj;
    }

    public static (bool, IfcBase) TryPolygonalFaceSetFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
    {
      string str;
      bool success = true;
      str = 0 < data.Count ? data[0] : "$"; if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> coordinates_1)) { success = false; Messages.Handle(Messages.Type.Error, "IfcPolygonalFaceSet " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); coordinates_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      str = 1 < data.Count ? data[1] : "$"; if (!ImportIO.TryFromIfcString(str, out Entry<bool> closed_2)) { success = false; Messages.Handle(Messages.Type.Error, "IfcPolygonalFaceSet " + id.ToIfcString() + " : Cannot parse Entry<bool> from " + str); closed_2 = new Entry<bool>(DataEntry.Null, false); }
      // A failed list parse falls back to a Null entry holding the shared empty id collection
      // rather than null, and PnIndex below does the same with the empty integer collection. The
      // object is built and registered either way, with success cleared.
      str = 2 < data.Count ? data[2] : "$"; if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> faces_3)) { success = false; Messages.Handle(Messages.Type.Error, "IfcPolygonalFaceSet " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str); faces_3 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
      str = 3 < data.Count ? data[3] : "$"; if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<int>> pnIndex_4)) { success = false; Messages.Handle(Messages.Type.Error, "IfcPolygonalFaceSet " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<int>> from " + str); pnIndex_4 = new Entry<ReadOnlyCollection<int>>(DataEntry.Null, ImportIO.EmptyInt32Collection); }
      return (success, new IfcPolygonalFaceSet(database, id, coordinates_1, closed_2, faces_3, pnIndex_4));
    }

    public override string ToString()
    {
      // Each attribute, lists included, is written through its entry's ToIfcString in the same
      // position the parser reads it from.
      var str = 
          this.IfcId.ToIfcString() + "= IFCPOLYGONALFACESET(" +
          Coordinates.ToIfcString() + "," +
          Closed.ToIfcString() + "," +
          Faces.ToIfcString() + "," +
          PnIndex.ToIfcString() + ");";
      return str;
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      foreach (var entry in base.ReferencedIfcIds())
        yield return entry;

      // After the parent's references, each non-null id in Faces is yielded in list order; a Null
      // entry or a null list adds nothing. PnIndex holds integers and is never yielded.
      if (Faces.Data == DataEntry.Value)
        if (Faces.Value != null)
          foreach (var entry in Faces.Value.Where(id => !id.IsNull))
            yield return entry;
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var id_0 = this.IfcId.IfcIdCopy(map);
      var coordinates_1 = Coordinates.IfcIdCopy(map);
      // Only reference attributes go through the map; Closed and PnIndex are reused as they are,
      // and the public constructor registers the copy in the other database.
      var faces_3 = Faces.IfcIdCopy(map);
      new IfcPolygonalFaceSet(other, id_0, coordinates_1, Closed, faces_3, PnIndex);
    }

    public override bool SameData(IIfcBase item)
    {
      // Check that the content matches.  But do not unpack the object from the database
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item)
    {
      if (item != null)
        if (item is IfcPolygonalFaceSet o)
          if (Coordinates == o.Coordinates)
            if (Closed == o.Closed)
              if (Faces.ContentEquals(o.Faces))
                if (PnIndex.ContentEquals(o.PnIndex))
                  return true;
      return false;
    }

    private static uint ComputeContentHash(Entry<IfcId> coordinates_1, Entry<bool> closed_2, Entry<ReadOnlyCollection<IfcId>> faces_3, Entry<ReadOnlyCollection<int>> pnIndex_4)
    {
      var crc32 = new Crc32();
      ImportIO.Add(crc32, coordinates_1);
      ImportIO.Add(crc32, closed_2);
      // Single entries are hashed through ImportIO and lists through ImportExtensions, covering
      // the same four attributes that SameContent compares.
      ImportExtensions.Add(crc32, faces_3);
      ImportExtensions.Add(crc32, pnIndex_4);
      return crc32.Inverse;
    }

    // IIfcBase ExpressReverse Interface Methods
    public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
    // IIfcBase DeepCompare Interface Methods
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      Crc32 x = new Crc32();
      // my class
      x.AddDeepHash(Database, Coordinates, addOns);
      ImportIO.Add(x, Closed);
      // Faces is hashed through the database like Coordinates, while PnIndex is hashed by its
      // integer values.
      x.AddDeepHash(Database, Faces, addOns);
      ImportExtensions.Add(x, PnIndex);
      List<IfcId> myAddOnList = ((addOns != null) && addOns.TryGetValue(IfcId, out var myAddOn)) ? myAddOn : null;
      x.Add(Database.DeepHashExpressSet(myAddOnList, addOns, true));
      return x.Inverse;
    }
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null)
        return false;
      if (!(item is IfcPolygonalFaceSet obj))
        return false;
      // my class
      if (!Database.DeepEquals(Coordinates, thisAddOns, obj.Database, obj.Coordinates, itemAddOns))
        return false;
      if (Closed != obj.Closed)
        return false;
      // Faces is compared through each object's database like Coordinates, while PnIndex, which
      // holds plain integers, is compared directly by content.
      if (!Database.DeepEquals(Faces, thisAddOns, obj.Database, obj.Faces, itemAddOns))
        return false;
      if (!PnIndex.ContentEquals(obj.PnIndex))
        return false;
      // expressset
      List<IfcId> myAddOnList = ((thisAddOns != null) && thisAddOns.TryGetValue(IfcId, out var myAddOn)) ? myAddOn : null;
      // Each object's add-on list is keyed by that object's own id; either list may be null, and
      // both are passed to DeepEqualsExpressSet.
      List<IfcId> otherAddOnList = ((itemAddOns != null) && itemAddOns.TryGetValue(obj.IfcId, out var otherAddOn)) ? otherAddOn : null;
      if (!Database.DeepEqualsExpressSet(myAddOnList, thisAddOns, obj.Database, otherAddOnList, itemAddOns, true))
        return false;
      return true;
    }
  }
}
