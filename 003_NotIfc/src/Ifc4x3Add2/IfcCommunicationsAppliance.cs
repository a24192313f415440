/*
 * Holds one communications-appliance occurrence in an IfcDatabase: the attributes inherited from
 * IfcFlowTerminal plus one optional predefined-type enum. Objects come from two places. Spawn
 * allocates the next free id, and TryCommunicationsApplianceFromIfcString rebuilds an object from
 * the positional attribute strings of a text record. Both reach the public constructor, which
 * hashes the content and registers the object in the database. ToString writes the attributes back
 * in the order the parser reads them. SameData and SameContent compare stored values directly,
 * while DeepHash and DeepEquals follow references into the owning databases and also take in the
 * add-ons listed for this id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static System.Math;
using System.Linq.Expressions;
using Obtevia;

namespace NotIfc.Ifc4x3Add2 {
  /// <summary>
  /// Sealed, so the type-pattern checks in SameData, SameContent and DeepEquals match only
  /// instances of exactly this class.
  /// </summary>
  public sealed class IfcCommunicationsAppliance : IfcFlowTerminal {
    /// <summary>
    /// The entry's Data flag tells whether a value is present; when Data is not Value, both hash
    /// methods ignore the stored enum value.
    /// </summary>
    public readonly Entry<IfcCommunicationsApplianceTypeEnum> PredefinedType; // optional
    
    public override IfcClassId ClassId() { return IfcClassId.IfcCommunicationsAppliance; }

    /// <summary>
    /// Computes the content hash before the object exists and hands it to the private constructor.
    /// AddToDatabase runs only after PredefinedType is set, so the object is registered fully
    /// built. GlobalId and OwnerHistory are left out of the hash, so two objects that differ only
    /// in those get the same content hash.
    /// </summary>
    public IfcCommunicationsAppliance(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCommunicationsApplianceTypeEnum> predefinedType_9)
    : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9)) { this.AddToDatabase(); }
      
    /// <summary>
    /// Private, so callers cannot pass in a hash that does not match the attributes; the inherited
    /// attributes and the hash go to the base constructor.
    /// </summary>
    private IfcCommunicationsAppliance(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCommunicationsApplianceTypeEnum> predefinedType_9, uint contentHash)
    : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash) {
      this.PredefinedType = predefinedType_9;
    }

    /// <summary>
    /// Gives the new object the id one above the database's current maximum; for example, when
    /// MaxIfcId returns 41 the object gets id 42.
    /// </summary>
    public static IfcCommunicationsAppliance Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCommunicationsApplianceTypeEnum> predefinedType_9) { 
      // Spawn refuses to create a second object for a guid the database already maps to an id; the
      // exception text shows the guid in its IfcGuid form.
      if (db.GetIfcIdForGuid(globalId_1) != null) { throw new Exception("IfcCommunicationsAppliance.Spawn : database already contains guid " + globalId_1.IfcGuid); }

      return new IfcCommunicationsAppliance(db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9); 
    }

    /// <summary>
    /// Reads attributes by position, from data[1] for OwnerHistory to data[8] for PredefinedType;
    /// GlobalId arrives already parsed as globalId_1. A failed attribute is logged as an error,
    /// replaced by a Null entry and turns the returned flag false, but parsing continues, so
    /// callers must check the flag.
    /// </summary>
    public static (bool, IfcBase) TryCommunicationsApplianceFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {      
      var result = true;
      
      // A short list is padded with "$", the unset marker of the text form. For example, with
      // data.Count of 5, data[5] to data[8] do not exist, so ObjectPlacement, Representation, Tag
      // and PredefinedType each read "$".
      var value2 = (1 < data.Count) ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(value2, out Entry<IfcId> ownerHistory_2)) { result = false; Messages.Handle(Messages.Type.Error, "IfcCommunicationsAppliance " +ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value2); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      var value3 = (2 < data.Count) ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(value3, out Entry<IfcId> name_3)) { result = false; Messages.Handle(Messages.Type.Error, "IfcCommunicationsAppliance " +ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value3); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      var value4 = (3 < data.Count) ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(value4, out Entry<IfcId> description_4)) { result = false; Messages.Handle(Messages.Type.Error, "IfcCommunicationsAppliance " +ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value4); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      var value5 = (4 < data.Count) ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(value5, out Entry<IfcId> objectType_5)) { result = false; Messages.Handle(Messages.Type.Error, "IfcCommunicationsAppliance " +ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value5); objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      var value6 = (5 < data.Count) ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(value6, out Entry<IfcId> objectPlacement_6)) { result = false; Messages.Handle(Messages.Type.Error, "IfcCommunicationsAppliance " +ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value6); objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      var value7 = (6 < data.Count) ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(value7, out Entry<IfcId> representation_7)) { result = false; Messages.Handle(Messages.Type.Error, "IfcCommunicationsAppliance " +ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value7); representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      var value8 = (7 < data.Count) ? data[7] : "$";
      if (!ImportIO.TryFromIfcString(value8, out Entry<IfcId> tag_8)) { result = false; Messages.Handle(Messages.Type.Error, "IfcCommunicationsAppliance " +ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value8); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      var value9 = (8 < data.Count) ? data[8] : "$";
      // The enum fallback stores IfcCommunicationsApplianceTypeEnum.NULL as a placeholder; with
      // Data set to Null, neither hash includes it.
      if (!ImportIO.TryFromIfcString(value9, out Entry<IfcCommunicationsApplianceTypeEnum> predefinedType_9)) { result = false; Messages.Handle(Messages.Type.Error, "IfcCommunicationsAppliance " +ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcCommunicationsApplianceTypeEnum> from " + value9); predefinedType_9 = new Entry<IfcCommunicationsApplianceTypeEnum>(DataEntry.Null, IfcCommunicationsApplianceTypeEnum.NULL); }
      // Goes through the public constructor, so the object is added to the database even when the
      // flag is false.
      return (result, new IfcCommunicationsAppliance(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9)); 
    }

    /// <summary>
    /// Writes the attributes in exactly the order the parser reads them, so changing either side
    /// breaks a write-then-read round trip. Name, Description, ObjectType and Tag go through
    /// SelectToIfcString with the database; the other references use ToIfcString.
    /// </summary>
    public override string ToString() { 
      return ImportIO.ToIfcString(IfcId)+"= IFCCOMMUNICATIONSAPPLIANCE("+global::ImportIO.ToIfcString(GlobalId)+","+ImportIO.ToIfcString(OwnerHistory)+","+ImportIO.SelectToIfcString(Name, Database)+","+ImportIO.SelectToIfcString(Description, Database)+","+ImportIO.SelectToIfcString(ObjectType, Database)+","+ImportIO.ToIfcString(ObjectPlacement)+","+ImportIO.ToIfcString(Representation)+","+ImportIO.SelectToIfcString(Tag, Database)+","+ImportIO.ToIfcString(PredefinedType)+");";
    }
    
    /// <summary>
    /// PredefinedType is an enum rather than a reference, so this class adds no ids to the base
    /// list.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() {
      IEnumerable<IfcId> result = base.ReferencedIfcIds();
      return result; }

    /// <summary>
    /// Rebuilds this object in another database, turning each id into its counterpart with
    /// IfcIdCopy and map. GlobalId and PredefinedType are carried over unchanged. The constructor
    /// call itself registers the copy in other, which is why the new object is not kept.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      var copy_1 = this.IfcId.IfcIdCopy(map);
      var copy_2 = OwnerHistory.IfcIdCopy(map);
      var copy_3 = Name.IfcIdCopy(map);
      var copy_4 = Description.IfcIdCopy(map);
      var copy_5 = ObjectType.IfcIdCopy(map);
      var copy_6 = ObjectPlacement.IfcIdCopy(map);
      var copy_7 = Representation.IfcIdCopy(map);
      var copy_8 = Tag.IfcIdCopy(map);
      new IfcCommunicationsAppliance(other, copy_1, GlobalId, copy_2, copy_3, copy_4, copy_5, copy_6, copy_7, copy_8, PredefinedType); }

    /// <summary>
    /// Full equality: the identity attributes GlobalId and OwnerHistory are checked first, then the
    /// rest through SameContent. Only stored ids are compared, not the objects they point to.
    /// </summary>
    public override bool SameData(IIfcBase item) {
      if (item is IfcCommunicationsAppliance other)
        if (GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory)
          return SameContent(other);
      return false;
    }

    /// <summary>
    /// Covers exactly the attributes that ComputeContentHash takes in; keep the two lists in step
    /// when attributes change.
    /// </summary>
    public override bool SameContent(IIfcBase item) {
      if (item is IfcCommunicationsAppliance other)
        if (Name == other.Name && Description == other.Description && ObjectType == other.ObjectType && ObjectPlacement == other.ObjectPlacement && Representation == other.Representation && Tag == other.Tag && PredefinedType == other.PredefinedType)
          return true;
      return false;
    }

    /// <summary>
    /// Runs a CRC32 over the content attributes in a fixed order and returns its Inverse.
    /// Reordering the Add calls changes every hash.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCommunicationsApplianceTypeEnum> predefinedType_9) {
      var result = new Crc32();
      result.Add(name_3);
      result.Add(description_4);
      result.Add(objectType_5);
      result.Add(objectPlacement_6);
      result.Add(representation_7);
      result.Add(tag_8);
      // Adds the Data flag as one byte, and the enum value as a second byte only when a value is
      // present. An absent entry therefore hashes the same whatever placeholder it holds.
      result.Add((byte)(predefinedType_9.Data)); if (predefinedType_9.Data == DataEntry.Value) result.Add((byte)predefinedType_9.Value);
      return result.Inverse;
    }

    /// <summary>
    /// Returns no ids: this class never attaches itself as an add-on to other objects.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() {
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Unlike the content hash, each reference is hashed through what it points to in Database, so
    /// the result depends on the referenced content rather than on raw id numbers. The enum is then
    /// added the same way as in ComputeContentHash.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
      var result = new Crc32();
      result.AddDeepHash(Database, Name, addOns);
      result.AddDeepHash(Database, Description, addOns);
      result.AddDeepHash(Database, ObjectType, addOns);
      result.AddDeepHash(Database, ObjectPlacement, addOns);
      result.AddDeepHash(Database, Representation, addOns);
      result.AddDeepHash(Database, Tag, addOns);
      result.Add((byte)(PredefinedType.Data)); if (PredefinedType.Data == DataEntry.Value) result.Add((byte)PredefinedType.Value);
      // The add-ons listed under this IfcId are added as one set hash. When addOns is null or has
      // no key for this id, null is passed instead.
      List<IfcId> moreAddOns = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> morePossAddOns)) ? morePossAddOns : null; result.Add(SharedDeepComparison.DeepHashExpressSet(Database, moreAddOns, addOns, true));
      return result.Inverse;
    }

    /// <summary>
    /// Mirrors DeepHash attribute for attribute and returns false at the first mismatch. References
    /// are compared across the two databases; the enum is compared directly.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
      if (item == null || !(item is IfcCommunicationsAppliance castedItem))
        return false;
      if (!Database.DeepEquals(Name, thisAddOns, castedItem.Database, castedItem.Name, itemAddOns))
        return false;
      if (!Database.DeepEquals(Description, thisAddOns, castedItem.Database, castedItem.Description, itemAddOns))
        return false;
      if (!Database.DeepEquals(ObjectType, thisAddOns, castedItem.Database, castedItem.ObjectType, itemAddOns))
        return false;
      if (!Database.DeepEquals(ObjectPlacement, thisAddOns, castedItem.Database, castedItem.ObjectPlacement, itemAddOns))
        return false;
      if (!Database.DeepEquals(Representation, thisAddOns, castedItem.Database, castedItem.Representation, itemAddOns))
        return false;
      if (!Database.DeepEquals(Tag, thisAddOns, castedItem.Database, castedItem.Tag, itemAddOns))
        return false;
      if (PredefinedType != castedItem.PredefinedType)
        return false;
      // Each side looks up its add-on list under its own id in its own dictionary, and a missing
      // dictionary or key gives null. The set comparison on the last line decides the result once
      // all attributes match.
      List<IfcId> moreAddOns = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> morePossAddOns)) ? morePossAddOns : null;
      List<IfcId> itemAsAddOns = (itemAddOns != null && itemAddOns.TryGetValue(castedItem.IfcId, out List<IfcId> itemPossAsAddOns)) ? itemPossAsAddOns : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, moreAddOns, thisAddOns, castedItem.Database, itemAsAddOns, itemAddOns, true);
    }

  }
}
