/*
 * Models a triangle texture map whose extra attribute is nested lists of plain integers rather
 * than object references, and covers its parsing, serialization, de-duplication, copying and
 * comparison. A CRC content hash over all four attributes, computed once per construction, lets
 * the database detect objects with identical data. Because the integers reference nothing, they
 * are hashed, compared and copied as raw values, while Maps, MappedTo and TexCoords go through the
 * database-aware deep routines. DeepHash and DeepEquals skip MappedTo under the same condition so
 * that equal objects hash alike.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;


namespace NotIfc.Ifc4x3Add2 {
  public sealed class IfcIndexedTriangleTextureMap : IfcIndexedTextureMap {
    // Attributes
    public readonly Entry<ReadOnlyCollection<ReadOnlyCollection<int>>> TexCoordIndex;

    // Class Identifier
    public override IfcClassId ClassId() {
      return IfcClassId.IfcIndexedTriangleTextureMap;
    }

    // Constructors
    public IfcIndexedTriangleTextureMap(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> maps_1, Entry<IfcId> mappedTo_2, Entry<IfcId> texCoords_3, Entry<ReadOnlyCollection<ReadOnlyCollection<int>>> texCoordIndex_4) : this(database, id, maps_1, mappedTo_2, texCoords_3, texCoordIndex_4, ComputeContentHash(
      maps_1, mappedTo_2, texCoords_3, texCoordIndex_4)) {
      // Registration happens only here; the private constructor leaves objects unregistered so
      // Spawn can probe without side effects.
      AddToDatabase();
    }
    private IfcIndexedTriangleTextureMap(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> maps_1, Entry<IfcId> mappedTo_2, Entry<IfcId> texCoords_3, Entry<ReadOnlyCollection<ReadOnlyCollection<int>>> texCoordIndex_4, UInt32 contentHash) : base(database, id, maps_1, mappedTo_2, texCoords_3, contentHash) {
      TexCoordIndex = texCoordIndex_4;
    }

    // Spawn pattern to ensure only one instance is created for a unique set of data
    public static IfcIndexedTriangleTextureMap Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> maps_1, Entry<IfcId> mappedTo_2, Entry<IfcId> texCoords_3, Entry<ReadOnlyCollection<ReadOnlyCollection<int>>> texCoordIndex_4) {
      UInt32 contentHash = ComputeContentHash(maps_1, mappedTo_2, texCoords_3, texCoordIndex_4);
      // The probe is built with a null database and IfcId.Null and is never registered; it is only
      // used to look up matching data.
      IEnumerable<IfcId> existingIds = db.ExistingIfcId(new IfcIndexedTriangleTextureMap(null, IfcId.Null, maps_1, mappedTo_2, texCoords_3, texCoordIndex_4, contentHash));
      if (existingIds != null) {
        // When several stored objects match, the lowest Id is returned, so the same data always
        // resolves to one object; matches 30 and 9 give 9.
        return (IfcIndexedTriangleTextureMap)db.GetObject(new IfcId(existingIds.Select(x => x.Id).Min()));
      } else {
        // Takes the next Id after the current maximum; with a maximum of 41 the new object gets
        // 42. AddToDatabase must follow because this constructor does not register.
        IfcIndexedTriangleTextureMap r = new IfcIndexedTriangleTextureMap(db, new IfcId(db.MaxIfcId()+1), maps_1, mappedTo_2, texCoords_3, texCoordIndex_4, contentHash);
        r.AddToDatabase();
        return r;
      }
    }

    // Set pattern to be able to create an object with a predefined Id (IfcDatabase may leave gaps in Id set when objects are deleted)
    public static (bool, IfcBase) TryIndexedTriangleTextureMapFromIfcString(IfcDatabase database, IfcId id, QGuid _, List<string> data) {
      bool ok = true;
      string s;

      // A short data list leaves the later attributes reading "$"; each failed parse logs a
      // warning, clears ok and substitutes a Null entry.
      s = 0 < data.Count ? data[0] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> maps_1)) {
        ok = false;
        Messages.Handle(Messages.Type.Warning, "IfcIndexedTriangleTextureMap " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
        maps_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }

      s = 1 < data.Count ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> mappedTo_2)) {
        ok = false;
        Messages.Handle(Messages.Type.Warning, "IfcIndexedTriangleTextureMap " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
        mappedTo_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      s = 2 < data.Count ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> texCoords_3)) {
        ok = false;
        Messages.Handle(Messages.Type.Warning, "IfcIndexedTriangleTextureMap " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
        texCoords_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      s = 3 < data.Count ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<ReadOnlyCollection<int>>> texCoordIndex_4)) {
        ok = false;
        Messages.Handle(Messages.Type.Warning, "IfcIndexedTriangleTextureMap " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<ReadOnlyCollection<int>>> from " + s);
        // The fallback for the nested integer lists is an empty collection of collections, not an
        // empty Id collection.
        texCoordIndex_4 = new Entry<ReadOnlyCollection<ReadOnlyCollection<int>>>(DataEntry.Null, ImportIO.EmptyInt32CollectionCollection);
      }

      // The object is created and registered under the given Id even when ok is false, so the
      // caller must check the flag.
      return (ok, new IfcIndexedTriangleTextureMap(database, id, maps_1, mappedTo_2, texCoords_3, texCoordIndex_4));
    }

    // Export to IFC format
    public override String ToString() {
      // The attribute order must match the positions read by
      // TryIndexedTriangleTextureMapFromIfcString.
      return ImportIO.ToIfcString(IfcId) + "= IFCINDEXEDTRIANGLETEXTUREMAP("
        + ImportIO.ToIfcString(Maps) + ","
        + ImportIO.ToIfcString(MappedTo) + ","
        + ImportIO.ToIfcString(TexCoords) + ","
        + ImportIO.ToIfcString(TexCoordIndex) + ");";
    }

    // Cross referenced Ids
    public override IEnumerable<IfcId> ReferencedIfcIds() {
      // TexCoordIndex holds only integers, so it adds no references beyond those of the base
      // class.
      return base.ReferencedIfcIds();
    }

    // Create copy of all referenced data
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      IfcId copy_id = this.IfcId.IfcIdCopy(map);
      Entry<ReadOnlyCollection<IfcId>> maps_1 = Maps.IfcIdCopy(map);
      Entry<IfcId> mappedTo_2 = MappedTo.IfcIdCopy(map);
      Entry<IfcId> texCoords_3 = TexCoords.IfcIdCopy(map);
      // TexCoordIndex is passed unchanged, since only Ids need translating through map; the public
      // constructor registers the copy in other.
      _ = new IfcIndexedTriangleTextureMap(other, copy_id, maps_1, mappedTo_2, texCoords_3, TexCoordIndex);
    }

    // SameData checks identical data to be replaced by ==
    public override bool SameData(IIfcBase item) {
      return SameContent(item);
    }
    public override bool SameContent(IIfcBase item) {
      // TexCoordIndex is compared with ContentEquals, matching the plain crc.Add used for it in
      // ComputeContentHash.
      return item is IfcIndexedTriangleTextureMap o && Maps.ContentEquals(o.Maps) && MappedTo == o.MappedTo && TexCoords == o.TexCoords && TexCoordIndex.ContentEquals(o.TexCoordIndex);
    }

    // Shared constructor and Spawn helper function to compute hash value
    private static UInt32 ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> maps_1, Entry<IfcId> mappedTo_2, Entry<IfcId> texCoords_3, Entry<ReadOnlyCollection<ReadOnlyCollection<int>>> texCoordIndex_4) {
      Crc32 crc = new Crc32();
      crc.Add(maps_1);
      crc.Add(mappedTo_2);
      crc.Add(texCoords_3);
      crc.Add(texCoordIndex_4);
      return crc.Inverse;
    }

    // IfcTextureCoordinate is not IfcDefinitonSelect in EXPRESS so AddOnTo has to do what AddOnTo(this) would do to navigate itself the IfcId it is attachted to as AddOn
    public override IEnumerable<IfcId> AddOnTo() {
      // The object is attached only to a MappedTo that holds a non-null value; otherwise the
      // result is empty.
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
      // When called as an add-on, MappedTo is the owner this object hangs on, so it is skipped
      // here, and DeepEquals skips it under the same condition.
      if (!callAsAddOn) { r.AddDeepHash(Database, MappedTo, addOns); }
      r.AddDeepHash(Database, TexCoords, addOns);
      // The integer lists contain no references, so their values are hashed directly rather than
      // deep-hashed through the database.
      r.Add(TexCoordIndex);
      List<IfcId> ao = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> found) ? found : null;
      // The add-ons registered for this Id are hashed as a set, and a missing entry counts as a
      // null list.
      r.Add(Database.DeepHashExpressSet(ao, addOns, true));
      return r.Inverse;
    }
    // Deep equals to check that the referenced parts of two objects are equal rather than the references being equal
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, Boolean callAsAddOn) {
      if (item is null)  { return false; }
      if (item is not IfcIndexedTriangleTextureMap o) { return false; }
      if (!Database.DeepEquals(Maps, thisAddOns, o.Database, o.Maps, itemAddOns)) { return false; }
      if (!callAsAddOn) {
        if (!Database.DeepEquals(MappedTo, thisAddOns, o.Database, o.MappedTo, itemAddOns)) { return false; }
      }
      if (!Database.DeepEquals(TexCoords, thisAddOns, o.Database, o.TexCoords, itemAddOns)) { return false; }
      // The indices are compared by value, not through the database, just as DeepHash adds them
      // directly.
      if (!TexCoordIndex.ContentEquals(o.TexCoordIndex)) { return false; }
      List<IfcId> tao = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisFound) ? thisFound : null;
      List<IfcId> iao = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out List<IfcId> itemFound) ? itemFound : null;
      // Once all attributes match, the result depends on the add-on lists of the two objects, each
      // taken from its own dictionary.
      return Database.DeepEqualsExpressSet(tao, thisAddOns, o.Database, iao, itemAddOns, true);
    }
  }
}
