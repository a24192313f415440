/*
 * Models a polygon texture map whose extra attribute is a list of references to other objects, and
 * handles the object's parsing, serialization, de-duplication, copying and comparison. Spawn and
 * the public constructor compute a CRC content hash from all four attributes, and the database
 * uses it to find objects that already hold the same data. The parser reads attributes by
 * position, and ToString writes them back in that same order. DeepHash and DeepEquals visit the
 * same fields in the same order and skip MappedTo together, so objects that compare equal also
 * hash alike.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;


namespace NotIfc.Ifc4x3Add2 {
  public sealed class IfcIndexedPolygonalTextureMap : IfcIndexedTextureMap {
    // Attributes
    public readonly Entry<ReadOnlyCollection<IfcId>> TexCoordIndices;

    // Class Identifier
    public override IfcClassId ClassId() {
      return IfcClassId.IfcIndexedPolygonalTextureMap;
    }

    // Constructors
    public IfcIndexedPolygonalTextureMap(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> maps_1, Entry<IfcId> mappedTo_2, Entry<IfcId> texCoords_3, Entry<ReadOnlyCollection<IfcId>> texCoordIndices_4) : this(database, id, maps_1, mappedTo_2, texCoords_3, texCoordIndices_4, ComputeContentHash(
      maps_1, mappedTo_2, texCoords_3, texCoordIndices_4)) {
      // Only this public path registers the object; the private constructor below leaves it
      // unregistered, which is what lets Spawn build a throwaway probe.
      AddToDatabase();
    }
    /// <summary>
    /// Takes an already computed hash so Spawn can compute it once and reuse it for both the probe
    /// and the real object.
    /// </summary>
    private IfcIndexedPolygonalTextureMap(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> maps_1, Entry<IfcId> mappedTo_2, Entry<IfcId> texCoords_3, Entry<ReadOnlyCollection<IfcId>> texCoordIndices_4, UInt32 contentHash) : base(database, id, maps_1, mappedTo_2, texCoords_3, contentHash) {
      TexCoordIndices = texCoordIndices_4;
    }

    // Spawn pattern to ensure only one instance is created for a unique set of data
    public static IfcIndexedPolygonalTextureMap Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> maps_1, Entry<IfcId> mappedTo_2, Entry<IfcId> texCoords_3, Entry<ReadOnlyCollection<IfcId>> texCoordIndices_4) {
      UInt32 contentHash = ComputeContentHash(maps_1, mappedTo_2, texCoords_3, texCoordIndices_4);
      // The probe has a null database and IfcId.Null, and goes through the private constructor, so
      // it is never added to any database; it exists only to be matched.
      IEnumerable<IfcId> existingIds = db.ExistingIfcId(new IfcIndexedPolygonalTextureMap(null, IfcId.Null, maps_1, mappedTo_2, texCoords_3, texCoordIndices_4, contentHash));
      if (existingIds != null) {
        // A null result means no match. When several objects match, the lowest Id wins, so
        // repeated calls resolve to the same object; for matches 12 and 7 this returns 7.
        return (IfcIndexedPolygonalTextureMap)db.GetObject(new IfcId(existingIds.Select(x => x.Id).Min()));
      } else {
        // The new Id is one past the current maximum, for example 42 when the maximum is 41. The
        // explicit AddToDatabase on the next line is needed because the private constructor does
        // not register.
        IfcIndexedPolygonalTextureMap r = new IfcIndexedPolygonalTextureMap(db, new IfcId(db.MaxIfcId()+1), maps_1, mappedTo_2, texCoords_3, texCoordIndices_4, contentHash);
        r.AddToDatabase();
        return r;
      }
    }

    // Set pattern to be able to create an object with a predefined Id (IfcDatabase may leave gaps in Id set when objects are deleted)
    public static (bool, IfcBase) TryIndexedPolygonalTextureMapFromIfcString(IfcDatabase database, IfcId id, QGuid _, List<string> data) {
      bool ok = true;
      string s;

      // Fields missing at the end of the data list are parsed as if they held "$". For a list of
      // two items, the last two attributes both read "$".
      s = 0 < data.Count ? data[0] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> maps_1)) {
        ok = false;
        Messages.Handle(Messages.Type.Warning, "IfcIndexedPolygonalTextureMap " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
        // On a parse failure the attribute becomes a Null entry with an empty collection, so the
        // object can still be built; the warning and ok = false report the problem.
        maps_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }

      s = 1 < data.Count ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> mappedTo_2)) {
        ok = false;
        Messages.Handle(Messages.Type.Warning, "IfcIndexedPolygonalTextureMap " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
        mappedTo_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      s = 2 < data.Count ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> texCoords_3)) {
        ok = false;
        Messages.Handle(Messages.Type.Warning, "IfcIndexedPolygonalTextureMap " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
        texCoords_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      s = 3 < data.Count ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> texCoordIndices_4)) {
        ok = false;
        Messages.Handle(Messages.Type.Warning, "IfcIndexedPolygonalTextureMap " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
        texCoordIndices_4 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }

      // Built through the public constructor, so the object is registered under the given Id even
      // when ok is false.
      return (ok, new IfcIndexedPolygonalTextureMap(database, id, maps_1, mappedTo_2, texCoords_3, texCoordIndices_4));
    }

    // Export to IFC format
    public override String ToString() {
      // Attribute order must match the positional order that
      // TryIndexedPolygonalTextureMapFromIfcString reads.
      return ImportIO.ToIfcString(IfcId) + "= IFCINDEXEDPOLYGONALTEXTUREMAP("
        + ImportIO.ToIfcString(Maps) + ","
        + ImportIO.ToIfcString(MappedTo) + ","
        + ImportIO.ToIfcString(TexCoords) + ","
        + ImportIO.ToIfcString(TexCoordIndices) + ");";
    }

    // Cross referenced Ids
    public override IEnumerable<IfcId> ReferencedIfcIds() {
      foreach (IfcId id in base.ReferencedIfcIds()) { yield return id; }

      // Unlike the single references, this list is checked for an absent or null collection before
      // it is enumerated, and null Ids inside it are skipped.
      if (TexCoordIndices.Data == DataEntry.Value && TexCoordIndices.Value != null) {
        foreach (IfcId id in TexCoordIndices.Value.Where(id => !id.IsNull)) {yield return id;}
      }
    }

    // Create copy of all referenced data
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      // Every Id, including this object's own Id, is translated through map, so the copy points at
      // the copies in the other database.
      IfcId copy_id = this.IfcId.IfcIdCopy(map);
      Entry<ReadOnlyCollection<IfcId>> maps_1 = Maps.IfcIdCopy(map);
      Entry<IfcId> mappedTo_2 = MappedTo.IfcIdCopy(map);
      Entry<IfcId> texCoords_3 = TexCoords.IfcIdCopy(map);
      Entry<ReadOnlyCollection<IfcId>> texCoordIndices_4 = TexCoordIndices.IfcIdCopy(map);
      // The public constructor registers the copy in other, so the discarded instance is still
      // kept there.
      _ = new IfcIndexedPolygonalTextureMap(other, copy_id, maps_1, mappedTo_2, texCoords_3, texCoordIndices_4);
    }

    // SameData checks identical data to be replaced by ==
    public override bool SameData(IIfcBase item) {
      return SameContent(item);
    }
    public override bool SameContent(IIfcBase item) {
      // TexCoordIndices uses the set comparison while Maps uses ContentEquals; this must stay in
      // step with AddExpressSet in ComputeContentHash.
      return item is IfcIndexedPolygonalTextureMap o && Maps.ContentEquals(o.Maps) && MappedTo == o.MappedTo && TexCoords == o.TexCoords && TexCoordIndices.ContentEqualsExpressSet(o.TexCoordIndices);
    }

    // Shared constructor and Spawn helper function to compute hash value
    private static UInt32 ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> maps_1, Entry<IfcId> mappedTo_2, Entry<IfcId> texCoords_3, Entry<ReadOnlyCollection<IfcId>> texCoordIndices_4) {
      Crc32 crc = new Crc32();
      crc.Add(maps_1);
      crc.Add(mappedTo_2);
      crc.Add(texCoords_3);
      crc.AddExpressSet(texCoordIndices_4);
      return crc.Inverse;
    }

    // IfcTextureCoordinate is not IfcDefinitonSelect in EXPRESS so AddOnTo has to do what AddOnTo(this) would do to navigate itself the IfcId it is attachted to as AddOn
    public override IEnumerable<IfcId> AddOnTo() {
      // Attaches the object only to a MappedTo that holds a value and is not null; otherwise it
      // has no owner.
      if (MappedTo.Data == DataEntry.Value) {
        IfcId o = MappedTo.Value;
        if (!o.IsNull) { return new IfcId[] { MappedTo.Value }; }
      }
      return Enumerable.Empty<IfcId>();
    }
    // For DeepEquals
    public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, Boolean callAsAddOn ) {
      Crc32 r = new Crc32();
      r.AddDeepHash(Database, Maps, addOns);
      // As an add-on, MappedTo is the object this one hangs on (see AddOnTo), so it is left out of
      // the hash; DeepEquals skips it under the same condition.
      if (!callAsAddOn) { r.AddDeepHash(Database, MappedTo, addOns); }
      r.AddDeepHash(Database, TexCoords, addOns);
      r.AddDeepHashExpressSet(Database, TexCoordIndices, addOns);
      // Add-ons registered for this Id are folded into the hash; a null dictionary or a missing
      // key hashes as a null list.
      List<IfcId> ao = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> found) ? found : null;
      r.Add(Database.DeepHashExpressSet(ao, addOns, true));
      return r.Inverse;
    }
    // Deep equals to check that the referenced parts of two objects are equal rather than the references being equal
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, Boolean callAsAddOn) {
      if (item is null)  { return false; }
      if (item is not IfcIndexedPolygonalTextureMap o) { return false; }
      // Any mismatch returns at once; the field order and the set comparison for TexCoordIndices
      // mirror DeepHash.
      if (!Database.DeepEquals(Maps, thisAddOns, o.Database, o.Maps, itemAddOns)) { return false; }
      if (!callAsAddOn) {
        if (!Database.DeepEquals(MappedTo, thisAddOns, o.Database, o.MappedTo, itemAddOns)) { return false; }
      }
      if (!Database.DeepEquals(TexCoords, thisAddOns, o.Database, o.TexCoords, itemAddOns)) { return false; }
      if (!Database.DeepEqualsExpressSet(TexCoordIndices, thisAddOns, o.Database, o.TexCoordIndices, itemAddOns)) { return false; }
      List<IfcId> tao = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisFound) ? thisFound : null;
      List<IfcId> iao = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out List<IfcId> itemFound) ? itemFound : null;
      // Finally, the add-on lists of the two objects are compared, each looked up in its own
      // dictionary.
      return Database.DeepEqualsExpressSet(tao, thisAddOns, o.Database, iao, itemAddOns, true);
    }
  }
}
