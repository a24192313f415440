/*
 * Holds one communications-appliance type object in an IfcDatabase: the attributes inherited from
 * IfcFlowTerminalType plus an optional predefined-type enum. Spawn and
 * TryCommunicationsApplianceTypeFromIfcString both reach the public constructor, which hashes the
 * content and registers the object; ToString writes the attributes back in parse order. Two
 * attributes are id collections. HasPropertySets is handled everywhere with the ExpressSet
 * variants of comparing and hashing, and RepresentationMaps with the plain ones. SameContent,
 * ComputeContentHash, DeepHash and DeepEquals must keep that pairing so that objects judged equal
 * also hash alike.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static System.Math;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using Obtevia;

namespace NotIfc.Ifc4x3Add2 {
  /// <summary>
  /// Sealed, so the type-pattern checks below match only instances of exactly this class.
  /// </summary>
  public sealed class IfcCommunicationsApplianceType : IfcFlowTerminalType {
    /// <summary>
    /// Readonly optional entry; when its Data flag is not Value, the stored enum value takes no
    /// part in either hash.
    /// </summary>
    public readonly Entry<IfcCommunicationsApplianceTypeEnum> PredefinedType; // optional
    
    public override IfcClassId ClassId() { return IfcClassId.IfcCommunicationsApplianceType; }

    /// <summary>
    /// Hashes the eight content attributes, Name through PredefinedType, before construction and
    /// registers the object only after PredefinedType is assigned. GlobalId and OwnerHistory stay
    /// out of the hash, so two types that differ only in those share a content hash and are told
    /// apart by SameData.
    /// </summary>
    public IfcCommunicationsApplianceType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCommunicationsApplianceTypeEnum> predefinedType_10)
    : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10)) { this.AddToDatabase(); }
      
    /// <summary>
    /// Private, so the content hash always comes from the public constructor; the inherited
    /// attributes and the hash go to the base constructor.
    /// </summary>
    private IfcCommunicationsApplianceType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCommunicationsApplianceTypeEnum> predefinedType_10, uint contentHash)
    : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash) {
      this.PredefinedType = predefinedType_10;
    }

    /// <summary>
    /// Gives the new object the next id after the current maximum; for example, when MaxIfcId
    /// returns 99 the object gets id 100.
    /// </summary>
    public static IfcCommunicationsApplianceType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCommunicationsApplianceTypeEnum> predefinedType_10) { 
      // Refuses a guid the database already maps to an id, so Spawn never creates a duplicate of
      // an existing guid.
      if (db.GetIfcIdForGuid(globalId_1) != null) { throw new Exception("IfcCommunicationsApplianceType.Spawn : database already contains guid " + globalId_1.IfcGuid); }

      return new IfcCommunicationsApplianceType(db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10); 
    }

    /// <summary>
    /// Reads attributes by position, from data[1] for OwnerHistory to data[9] for PredefinedType;
    /// GlobalId is passed in already parsed. Each failure is logged, replaced by a Null entry and
    /// clears the returned flag, but the remaining attributes are still read.
    /// </summary>
    public static (bool, IfcBase) TryCommunicationsApplianceTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {      
      var result = true;
      
      // Indices past the end of data read as "$", the unset marker. For example, with data.Count
      // of 7, data[7] to data[9] do not exist, so Tag, ElementType and PredefinedType each read
      // "$".
      var value2 = (1 < data.Count) ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(value2, out Entry<IfcId> ownerHistory_2)) { result = false; Messages.Handle(Messages.Type.Error, "IfcCommunicationsApplianceType " +ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value2); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      var value3 = (2 < data.Count) ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(value3, out Entry<IfcId> name_3)) { result = false; Messages.Handle(Messages.Type.Error, "IfcCommunicationsApplianceType " +ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value3); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      var value4 = (3 < data.Count) ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(value4, out Entry<IfcId> description_4)) { result = false; Messages.Handle(Messages.Type.Error, "IfcCommunicationsApplianceType " +ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value4); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      var value5 = (4 < data.Count) ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(value5, out Entry<IfcId> applicableOccurrence_5)) { result = false; Messages.Handle(Messages.Type.Error, "IfcCommunicationsApplianceType " +ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value5); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      var value6 = (5 < data.Count) ? data[5] : "$";
      // A failed collection falls back to a Null entry that carries ImportIO.EmptyIfcIdCollection
      // rather than a null reference.
      if (!ImportIO.TryFromIfcString(value6, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6)) { result = false; Messages.Handle(Messages.Type.Error, "IfcCommunicationsApplianceType " +ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + value6); hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
      var value7 = (6 < data.Count) ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(value7, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7)) { result = false; Messages.Handle(Messages.Type.Error, "IfcCommunicationsApplianceType " +ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + value7); representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
      var value8 = (7 < data.Count) ? data[7] : "$";
      if (!ImportIO.TryFromIfcString(value8, out Entry<IfcId> tag_8)) { result = false; Messages.Handle(Messages.Type.Error, "IfcCommunicationsApplianceType " +ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value8); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      var value9 = (8 < data.Count) ? data[8] : "$";
      if (!ImportIO.TryFromIfcString(value9, out Entry<IfcId> elementType_9)) { result = false; Messages.Handle(Messages.Type.Error, "IfcCommunicationsApplianceType " +ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value9); elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      var value10 = (9 < data.Count) ? data[9] : "$";
      // The enum fallback stores the NULL member as a placeholder, which neither hash includes
      // because Data is Null.
      if (!ImportIO.TryFromIfcString(value10, out Entry<IfcCommunicationsApplianceTypeEnum> predefinedType_10)) { result = false; Messages.Handle(Messages.Type.Error, "IfcCommunicationsApplianceType " +ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcCommunicationsApplianceTypeEnum> from " + value10); predefinedType_10 = new Entry<IfcCommunicationsApplianceTypeEnum>(DataEntry.Null, IfcCommunicationsApplianceTypeEnum.NULL); }
      // The public constructor registers the object even when some attributes failed, so a false
      // flag can come with an object already in the database.
      return (result, new IfcCommunicationsApplianceType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10)); 
    }

    /// <summary>
    /// Attribute order must match the parse positions. The two collections are written with
    /// ToIfcString; Name, Description, ApplicableOccurrence, Tag and ElementType are written with
    /// SelectToIfcString and the database.
    /// </summary>
    public override string ToString() { 
      return ImportIO.ToIfcString(IfcId)+"= IFCCOMMUNICATIONSAPPLIANCETYPE("+global::ImportIO.ToIfcString(GlobalId)+","+ImportIO.ToIfcString(OwnerHistory)+","+ImportIO.SelectToIfcString(Name, Database)+","+ImportIO.SelectToIfcString(Description, Database)+","+ImportIO.SelectToIfcString(ApplicableOccurrence, Database)+","+ImportIO.ToIfcString(HasPropertySets)+","+ImportIO.ToIfcString(RepresentationMaps)+","+ImportIO.SelectToIfcString(Tag, Database)+","+ImportIO.SelectToIfcString(ElementType, Database)+","+ImportIO.ToIfcString(PredefinedType)+");";
    }
    
    /// <summary>
    /// PredefinedType holds no ids, so the base list is returned unchanged.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() {
      IEnumerable<IfcId> result = base.ReferencedIfcIds();
      return result; }

    /// <summary>
    /// Rebuilds this object in another database. Single references and both collections are turned
    /// into their counterparts with IfcIdCopy and map. GlobalId and PredefinedType are copied as
    /// they are, and the constructor registers the copy in other.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      var copy_1 = this.IfcId.IfcIdCopy(map);
      var copy_2 = OwnerHistory.IfcIdCopy(map);
      var copy_3 = Name.IfcIdCopy(map);
      var copy_4 = Description.IfcIdCopy(map);
      var copy_5 = ApplicableOccurrence.IfcIdCopy(map);
      var copy_6 = HasPropertySets.IfcIdCopy(map);
      var copy_7 = RepresentationMaps.IfcIdCopy(map);
      var copy_8 = Tag.IfcIdCopy(map);
      var copy_9 = ElementType.IfcIdCopy(map);
      new IfcCommunicationsApplianceType(other, copy_1, GlobalId, copy_2, copy_3, copy_4, copy_5, copy_6, copy_7, copy_8, copy_9, PredefinedType); }

    /// <summary>
    /// Checks GlobalId and OwnerHistory first, then defers to SameContent; only stored ids are
    /// compared.
    /// </summary>
    public override bool SameData(IIfcBase item) {
      if (item is IfcCommunicationsApplianceType other)
        if (GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory)
          return SameContent(other);
      return false;
    }

    /// <summary>
    /// HasPropertySets uses ContentEqualsExpressSet while RepresentationMaps uses ContentEquals,
    /// matching AddExpressSet and plain Add in ComputeContentHash. Switching one side without the
    /// other lets equal objects hash differently.
    /// </summary>
    public override bool SameContent(IIfcBase item) {
      if (item is IfcCommunicationsApplianceType other)
        if (Name == other.Name && Description == other.Description && ApplicableOccurrence == other.ApplicableOccurrence && HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets) && RepresentationMaps.ContentEquals(other.RepresentationMaps) && Tag == other.Tag && ElementType == other.ElementType && PredefinedType == other.PredefinedType)
          return true;
      return false;
    }

    /// <summary>
    /// Runs a CRC32 over the content attributes in declaration order and returns its Inverse. The
    /// call order is part of the hash value.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCommunicationsApplianceTypeEnum> predefinedType_10) {
      var result = new Crc32();
      result.Add(name_3);
      result.Add(description_4);
      result.Add(applicableOccurrence_5);
      result.AddExpressSet(hasPropertySets_6);
      result.Add(representationMaps_7);
      result.Add(tag_8);
      result.Add(elementType_9);
      // Adds one byte for the Data flag and a second for the enum value only when a value is
      // present, so every absent entry contributes the same single byte.
      result.Add((byte)(predefinedType_10.Data)); if (predefinedType_10.Data == DataEntry.Value) result.Add((byte)predefinedType_10.Value);
      return result.Inverse;
    }

    /// <summary>
    /// Returns no ids: this type never registers itself as an add-on of another object.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() {
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Hashes referenced content through Database instead of raw ids. HasPropertySets again takes
    /// the set variant, and the enum is added as in ComputeContentHash.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
      var result = new Crc32();
      result.AddDeepHash(Database, Name, addOns);
      result.AddDeepHash(Database, Description, addOns);
      result.AddDeepHash(Database, ApplicableOccurrence, addOns);
      result.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
      result.AddDeepHash(Database, RepresentationMaps, addOns);
      result.AddDeepHash(Database, Tag, addOns);
      result.AddDeepHash(Database, ElementType, addOns);
      result.Add((byte)(PredefinedType.Data)); if (PredefinedType.Data == DataEntry.Value) result.Add((byte)PredefinedType.Value);
      // Adds the add-ons listed for this IfcId as one set hash, passing null when addOns is null
      // or lacks the key.
      List<IfcId> moreAddOns = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> morePossAddOns)) ? morePossAddOns : null; result.Add(SharedDeepComparison.DeepHashExpressSet(Database, moreAddOns, addOns, true));
      return result.Inverse;
    }

    /// <summary>
    /// Checks attributes in the same order as DeepHash and returns false at the first difference,
    /// comparing references across the two databases.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
      if (item == null || !(item is IfcCommunicationsApplianceType castedItem))
        return false;
      if (!Database.DeepEquals(Name, thisAddOns, castedItem.Database, castedItem.Name, itemAddOns))
        return false;
      if (!Database.DeepEquals(Description, thisAddOns, castedItem.Database, castedItem.Description, itemAddOns))
        return false;
      if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, castedItem.Database, castedItem.ApplicableOccurrence, itemAddOns))
        return false;
      // Uses the set variant for HasPropertySets, in line with DeepHash, so deep equality and deep
      // hash treat this collection the same way.
      if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, castedItem.Database, castedItem.HasPropertySets, itemAddOns))
        return false;
      if (!Database.DeepEquals(RepresentationMaps, thisAddOns, castedItem.Database, castedItem.RepresentationMaps, itemAddOns))
        return false;
      if (!Database.DeepEquals(Tag, thisAddOns, castedItem.Database, castedItem.Tag, itemAddOns))
        return false;
      if (!Database.DeepEquals(ElementType, thisAddOns, castedItem.Database, castedItem.ElementType, itemAddOns))
        return false;
      if (PredefinedType != castedItem.PredefinedType)
        return false;
      // Each side's add-on list is looked up under its own id in its own dictionary, with null
      // when absent. The final set comparison decides the result once every attribute has matched.
      List<IfcId> moreAddOns = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> morePossAddOns)) ? morePossAddOns : null;
      List<IfcId> itemAsAddOns = (itemAddOns != null && itemAddOns.TryGetValue(castedItem.IfcId, out List<IfcId> itemPossAsAddOns)) ? itemPossAsAddOns : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, moreAddOns, thisAddOns, castedItem.Database, itemAsAddOns, itemAddOns, true);
    }

  }
}
