using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
  /// <summary>
  /// A positioning marker along an alignment. GlobalId and OwnerHistory are kept out of the content
  /// hash and SameContent, so two referents with different guids can still match by content.
  /// </summary>
  public sealed class IfcReferent : IfcPositioningElement
  {
    public readonly Entry<IfcReferentTypeEnum> PredefinedType;

    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcReferent;
    }

    /// <summary>
    /// The content hash covers only name through predefined type. The guid and owner history are
    /// deliberately left out of the hash.
    /// </summary>
    public IfcReferent(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcReferentTypeEnum> predefinedType_8) 
      : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, predefinedType_8,
          ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, predefinedType_8)) 
    {
      // Registers in the database as soon as it is constructed, including during parsing and
      // copying.
      AddToDatabase();
    }

    private IfcReferent(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcReferentTypeEnum> predefinedType_8, 
      uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, contentHash)
    {
      this.PredefinedType = predefinedType_8;
    }

    /// <summary>
    /// Create a new instance of the class, setting the ifcId to MaxIfcId + 1
    /// </summary>
    public new static IfcReferent Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcReferentTypeEnum> predefinedType_8)
    {
      // Guids must be unique within a database. Unlike IfcReference.Spawn, this method does not
      // reuse an equal existing object; it throws on a guid clash.
      if (db.GetIfcIdForGuid(globalId_1) != null) { throw new Exception("IfcReferent.Spawn : database already contains guid " + globalId_1.IfcGuid); }
      return new IfcReferent(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, predefinedType_8);
    }

    /// <summary>
    /// Create a new instance of the class
    /// </summary>
    public static (bool success, IfcBase value) TryReferentFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      bool success = true;

      // Index 0 holds the guid, which the caller has already parsed and passes in as globalId_1,
      // so attributes are read from index 1 on. A missing index reads as "$", unset.
      string s1 = 1 < data.Count ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(s1, out Entry<IfcId> ownerHistory_2)) { success = false; Messages.Handle(Messages.Type.Error, "IfcReferent " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s1); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); };
      string s2 = 2 < data.Count ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(s2, out Entry<IfcId> name_3)) { success = false; Messages.Handle(Messages.Type.Error, "IfcReferent " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s2); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); };
      string s3 = 3 < data.Count ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(s3, out Entry<IfcId> description_4)) { success = false; Messages.Handle(Messages.Type.Error, "IfcReferent " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s3); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); };
      string s4 = 4 < data.Count ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(s4, out Entry<IfcId> objectType_5)) { success = false; Messages.Handle(Messages.Type.Error, "IfcReferent " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s4); objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); };

      string s5 = 5 < data.Count ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(s5, out Entry<IfcId> objectPlacement_6)) { success = false; Messages.Handle(Messages.Type.Error, "IfcReferent " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s5); objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); };
      string s6 = 6 < data.Count ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(s6, out Entry<IfcId> representation_7)) { success = false; Messages.Handle(Messages.Type.Error, "IfcReferent " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s6); representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); };

      string s7 = 7 < data.Count ? data[7] : "$";
      // An unparsable predefined type falls back to a null entry holding IfcReferentTypeEnum.NULL,
      // and the object is still constructed.
      if (!ImportIO.TryFromIfcString(s7, out Entry<IfcReferentTypeEnum> predefinedType_8)) { success = false; Messages.Handle(Messages.Type.Error, "IfcReferent " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcReferentTypeEnum> from " + s7); predefinedType_8 = new Entry<IfcReferentTypeEnum>(DataEntry.Null, IfcReferentTypeEnum.NULL); };

      var result = new IfcReferent(database, id, globalId_1,
        ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, predefinedType_8);

      return (success, result);
    }

    /// <summary>
    /// Provides a string like a valid ifc step part, e.g. #123=IFCCARTESIANPOINT((0.0,25.0,50.0));
    /// </summary>
    public override string ToString()
    {
      // Name, Description and ObjectType are select types written through the database, while the
      // other fields are written directly.
      return IfcId.ToIfcString() + "= IFCREFERENT(" +
              GlobalId.ToIfcString() + "," +
              OwnerHistory.ToIfcString() + "," +
              Name.SelectToIfcString(Database) + "," +
              Description.SelectToIfcString(Database) + "," +
              ObjectType.SelectToIfcString(Database) + "," +
              ObjectPlacement.ToIfcString() + "," +
              Representation.ToIfcString() + "," +
              PredefinedType.ToIfcString() +
          ");";
    }

    /// <summary>
    /// Return all the ifc ids that are references by this object
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // The predefined type is an enumeration and holds no ids, so the inherited fields are the
      // only references.
      return base.ReferencedIfcIds();
    }

    /// <summary>
    /// Add a copy of this object to the specified database with a mapped id
    /// </summary>
    /// <param name="map">mapping from this database to the other database</param>
    /// <param name="other">where to add the copy</param>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var myId = this.IfcId.IfcIdCopy(map);
      var OwnerHistory_2 = OwnerHistory.IfcIdCopy(map);
      var Name_3 = Name.IfcIdCopy(map);
      var Description_4 = Description.IfcIdCopy(map);
      var ObjectType_5 = ObjectType.IfcIdCopy(map);
      var ObjectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
      var Representation_7 = Representation.IfcIdCopy(map);

      // The guid is kept as is, so copying into a database that already holds this guid yields two
      // objects with the same guid; the guid check exists only in Spawn. The enumeration needs no
      // remapping.
      var result = new IfcReferent(other, myId,
        this.GlobalId, OwnerHistory_2, Name_3, Description_4, ObjectType_5, ObjectPlacement_6, Representation_7, this.PredefinedType);
    }

    // memory /////////////////////////////

    /// <summary>
    /// Check if this is exactly the same as the other item, will check parent classes too
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      // Exact equality adds the guid and owner history on top of the content checks that follow.
      if (item == null)
        return false;
      var x = item as IfcReferent;
      if (x == null)
        return false;
      if (this.GlobalId != x.GlobalId)
        return false;
      if (this.OwnerHistory != x.OwnerHistory)
        return false;
      return this.SameContent(x);
    }

    public override bool SameContent(IIfcBase item)
    {
      if (item == null)
        return false;
      var x = item as IfcReferent;
      if (x == null)
        return false;
      if (this.Name != x.Name)
        return false;
      if (this.Description != x.Description)
        return false;
      if (this.ObjectType != x.ObjectType)
        return false;
      if (this.ObjectPlacement != x.ObjectPlacement)
        return false;
      if (this.Representation != x.Representation)
        return false;
      if (this.PredefinedType != x.PredefinedType)
        return false;
      return true;
    }

    /// <summary>
    /// required for walking the entire database trying to find equal objects
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcReferentTypeEnum> predefinedType_8)
    {
      Crc32 r = new Obtevia.Crc32();
      ImportIO.Add(r, name_3);
      ImportIO.Add(r, description_4);
      ImportIO.Add(r, objectType_5);
      ImportIO.Add(r, objectPlacement_6);
      ImportIO.Add(r, representation_7);
      // The Data state is hashed before the value, so an unset entry and a set entry hash
      // differently even when the stored enumeration values coincide. The value byte is added only
      // when one is present.
      r.Add((byte)predefinedType_8.Data);
      if (predefinedType_8.Data == DataEntry.Value) r.Add((byte)predefinedType_8.Value);
      return r.Inverse;
    }
    
    // connected add on functions

    /// <summary>
    /// Return the ids of any object that have an Id property set to the ifcId of this object
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Compute a hash over this object and possibly (if callAsAddOn == false) the objects on
    /// that are list in the addOns dictionary. The result is independent of the ids of the objects
    /// that are referenced and their order. For two objects to have the same hash they must and have
    /// the same data, the same data of any objAddOns (but not the ids) and in the same order (only for sets or lists).
    /// </summary>
    /// <param name="addOns">the objects that have the Id set</param>
    /// <param name="callAsAddOn">Should this function add the addon data (false then true)?</param>
    /// <returns>A hash value</returns>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var r = new Crc32();
      ImportDeepComparison.AddDeepHash(r, Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(r, Database, Description, addOns);
      ImportDeepComparison.AddDeepHash(r, Database, ObjectType, addOns);
      ImportDeepComparison.AddDeepHash(r, Database, ObjectPlacement, addOns);
      ImportDeepComparison.AddDeepHash(r, Database, Representation, addOns);
      // This mirrors the predefined-type handling in ComputeContentHash, keeping content hashing
      // and deep hashing in agreement on this field.
      r.Add((byte)PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value) r.Add((byte)PredefinedType.Value);
      var aos = addOns != null && addOns.TryGetValue(IfcId, out var x) ? x : null;
      r.Add(SharedDeepComparison.DeepHashExpressSet(Database, aos, addOns, true));
      return r.Inverse;
    }

    /// <summary>
    /// Compare objects of this class by looking at class attributes and optionally (callAsAddOn == false) at addon lists.
    /// Does not compare the ifc ids of the two objects: returns the same result for exactly the same and for equal objects.
    /// </summary>
    /// <param name="thisAddOns">addOn objects regarding this object</param>
    /// <param name="item">the other object</param>
    /// <param name="itemAddOns">addOn objects regarding the other object</param>
    /// <param name="callAsAddOn">should this function add the comparison of the addon data (false then true)?</param>
    /// <returns>true if the objects and optionally the addon lists are equal.</returns>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null) { return false; }
      var o = item as IfcReferent;
      if (o == null) { return false; }
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, o.Database, o.Name, itemAddOns)) { return false; }
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, o.Database, o.Description, itemAddOns)) { return false; }
      if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, o.Database, o.ObjectType, itemAddOns)) { return false; }
      if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, o.Database, o.ObjectPlacement, itemAddOns)) { return false; }
      if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, o.Database, o.Representation, itemAddOns)) { return false; }
      // An enumeration has no referenced object to walk, so a direct comparison of the entries is
      // enough.
      if (this.PredefinedType != o.PredefinedType) return false;
      var aos1 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var x1) ? x1 : null;
      var aos2 = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out var x2) ? x2 : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, aos1, thisAddOns, o.Database, aos2, itemAddOns, true);
    }
  }
}
