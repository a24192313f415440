/*
 * Represents an IFC shading device type whose attributes, apart from its own PredefinedType, are
 * inherited and held as Entry values that refer to other entities by IfcId. Objects are created in
 * three ways: Spawn makes new ones, TryShadingDeviceTypeFromIfcString builds one from a file
 * record, and AddCopyTo copies one into another database. All three go through the public
 * constructor, which hashes the content and then calls AddToDatabase. ToString writes the record
 * back in the same positional order the parser reads. SameContent, ComputeContentHash, DeepHash
 * and DeepEquals all cover the same eight attributes and leave out GlobalId and OwnerHistory.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

using NotIfc;
using System;
using ImportExtensions = NotIfc.ImportExtensions;

namespace NotIfc.Ifc4x3Add2 {
  /// <summary>
  /// Sealed, so the type tests in SameData, SameContent and DeepEquals match exactly this class and
  /// nothing derived from it.
  /// </summary>
  public sealed class IfcShadingDeviceType : IfcBuiltElementType {
    /// <summary>
    /// An Entry, so the attribute can be Null (with IfcShadingDeviceTypeEnum.NULL as the
    /// placeholder value, as the parser's fallback shows) or hold an enum value. It carries no
    /// IfcId, which is why ReferencedIfcIds adds nothing for it and AddCopyTo passes it through
    /// unchanged.
    /// </summary>
    public readonly Entry<IfcShadingDeviceTypeEnum> PredefinedType;
    public override IfcClassId ClassId() {
      return IfcClassId.IfcShadingDeviceType;
    }
    /// <summary>
    /// Computes the content hash from every attribute except GlobalId and OwnerHistory and chains
    /// to the private constructor. Only after that does the body call AddToDatabase, so
    /// PredefinedType is already assigned when the database sees the object.
    /// </summary>
    public IfcShadingDeviceType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcShadingDeviceTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10)) {
      AddToDatabase();
    }
    /// <summary>
    /// Takes a precomputed hash and does not call AddToDatabase; any caller of this constructor
    /// must add the object itself.
    /// </summary>
    private IfcShadingDeviceType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcShadingDeviceTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash) {
      this.PredefinedType = predefinedType_10;
    }
    /// <summary>
    /// Creates a new object in db with the next free id. A GlobalId already known to db raises an
    /// exception instead of returning the existing object, unlike IfcShapeAspect.Spawn, which looks
    /// for a match by content.
    /// </summary>
    public static IfcShadingDeviceType Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcShadingDeviceTypeEnum> predefinedType_10) {
      if (db.GetIfcIdForGuid(globalId_1).HasValue) {
        throw new Exception("IfcShadingDeviceType.Spawn : database already contains guid " + globalId_1.IfcGuid);
      }
      // The id is one past the current maximum: if db.MaxIfcId() returns 41, the new entity gets
      // id 42. The public constructor then adds it to db.
      return new IfcShadingDeviceType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
    }
    /// <summary>
    /// Builds an object from the split fields of one file record. data[0] is not read because the
    /// GlobalId arrives already parsed in globalId_1; positions 1 to 9 map to OwnerHistory through
    /// PredefinedType in order. A missing position counts as "$", the unset marker of the file
    /// syntax. A field that fails to parse is logged as a warning and replaced by a Null entry.
    /// </summary>
    public static (bool, IfcBase) TryShadingDeviceTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data) {
      string item1 = 1 < data.Count ? data[1] : "$";
      bool res1 = true;
      if (!ImportIO.TryFromIfcString(item1, out Entry<IfcId> parsed_ownerHistory_2_)) {
        res1 = false;
        Messages.Handle(Messages.Type.Warning, "IfcShadingDeviceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item1);
        parsed_ownerHistory_2_ = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      string item2 = 2 < data.Count ? data[2] : "$";
      bool res2 = true;
      if (!ImportIO.TryFromIfcString(item2, out Entry<IfcId> parsed_name_3_)) {
        res2 = false;
        Messages.Handle(Messages.Type.Warning, "IfcShadingDeviceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item2);
        parsed_name_3_ = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      string item3 = 3 < data.Count ? data[3] : "$";
      bool res3 = true;
      if (!ImportIO.TryFromIfcString(item3, out Entry<IfcId> parsed_description_4_)) {
        res3 = false;
        Messages.Handle(Messages.Type.Warning, "IfcShadingDeviceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item3);
        parsed_description_4_ = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      string item4 = 4 < data.Count ? data[4] : "$";
      bool res4 = true;
      if (!ImportIO.TryFromIfcString(item4, out Entry<IfcId> parsed_applicableOccurrence_5_)) {
        res4 = false;
        Messages.Handle(Messages.Type.Warning, "IfcShadingDeviceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item4);
        parsed_applicableOccurrence_5_ = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      string item5 = 5 < data.Count ? data[5] : "$";
      bool res5 = true;
      if (!ImportIO.TryFromIfcString(item5, out Entry<ReadOnlyCollection<IfcId>> parsed_hasPropertySets_6_)) {
        res5 = false;
        Messages.Handle(Messages.Type.Warning, "IfcShadingDeviceType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + item5);
        // Collection fallbacks use the shared ImportIO.EmptyIfcIdCollection rather than null, so
        // this fallback never hands a null collection to later code.
        parsed_hasPropertySets_6_ = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      string item6 = 6 < data.Count ? data[6] : "$";
      bool res6 = true;
      if (!ImportIO.TryFromIfcString(item6, out Entry<ReadOnlyCollection<IfcId>> parsed_representationMaps_7_)) {
        res6 = false;
        Messages.Handle(Messages.Type.Warning, "IfcShadingDeviceType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + item6);
        parsed_representationMaps_7_ = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      string item7 = 7 < data.Count ? data[7] : "$";
      bool res7 = true;
      if (!ImportIO.TryFromIfcString(item7, out Entry<IfcId> parsed_tag_8_)) {
        res7 = false;
        Messages.Handle(Messages.Type.Warning, "IfcShadingDeviceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item7);
        parsed_tag_8_ = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      string item8 = 8 < data.Count ? data[8] : "$";
      bool res8 = true;
      if (!ImportIO.TryFromIfcString(item8, out Entry<IfcId> parsed_elementType_9_)) {
        res8 = false;
        Messages.Handle(Messages.Type.Warning, "IfcShadingDeviceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item8);
        parsed_elementType_9_ = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      string item9 = 9 < data.Count ? data[9] : "$";
      bool res9 = true;
      if (!ImportIO.TryFromIfcString(item9, out Entry<IfcShadingDeviceTypeEnum> parsed_predefinedType_10_)) {
        res9 = false;
        Messages.Handle(Messages.Type.Warning, "IfcShadingDeviceType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcShadingDeviceTypeEnum> from " + item9);
        parsed_predefinedType_10_ = new Entry<IfcShadingDeviceTypeEnum>(DataEntry.Null, IfcShadingDeviceTypeEnum.NULL);
      }
      // The nine flags are combined only after every field has been tried, so each bad field gets
      // its own warning. The object is constructed, and thereby added to the database, even when
      // the returned flag is false.
      return (res1 && res2 && res3 && res4 && res5 && res6 && res7 && res8 && res9, new IfcShadingDeviceType(database, id, globalId_1, parsed_ownerHistory_2_, parsed_name_3_, parsed_description_4_, parsed_applicableOccurrence_5_, parsed_hasPropertySets_6_, parsed_representationMaps_7_, parsed_tag_8_, parsed_elementType_9_, parsed_predefinedType_10_));
    }
    public override string ToString() {
      // Emits id= IFCSHADINGDEVICETYPE(guid,owner,...,predefined); with fields in declaration
      // order. Name, Description, ApplicableOccurrence, Tag and ElementType go through
      // SelectToIfcString with this.Database. GlobalId, OwnerHistory, the two collections and
      // PredefinedType use plain ToIfcString.
      return ((((((((((IfcId.ToIfcString() + "= IFCSHADINGDEVICETYPE(" + this.GlobalId.ToIfcString() + ",") + this.OwnerHistory.ToIfcString() + ",") + this.Name.SelectToIfcString(this.Database) + ",") + this.Description.SelectToIfcString(this.Database) + ",") + this.ApplicableOccurrence.SelectToIfcString(this.Database) + ",") + this.HasPropertySets.ToIfcString() + ",") + this.RepresentationMaps.ToIfcString() + ",") + this.Tag.SelectToIfcString(this.Database) + ",") + this.ElementType.SelectToIfcString(this.Database) + ",") + this.PredefinedType.ToIfcString() + ");");
    }
    /// <summary>
    /// PredefinedType holds no id, so the referenced ids are exactly those of the inherited
    /// attributes.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() {
      return base.ReferencedIfcIds();
    }
    /// <summary>
    /// Recreates this entity in other with its own id and every id-valued attribute translated
    /// through map. GlobalId and PredefinedType are copied as they are. The public constructor adds
    /// the copy to other, so nothing is returned.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      IfcId id = this.IfcId.IfcIdCopy(map);
      Entry<IfcId> parsed_ownerHistory_2_ = this.OwnerHistory.IfcIdCopy(map);
      Entry<IfcId> parsed_name_3_ = this.Name.IfcIdCopy(map);
      Entry<IfcId> parsed_description_4_ = this.Description.IfcIdCopy(map);
      Entry<IfcId> parsed_applicableOccurrence_5_ = this.ApplicableOccurrence.IfcIdCopy(map);
      Entry<ReadOnlyCollection<IfcId>> parsed_hasPropertySets_6_ = this.HasPropertySets.IfcIdCopy(map);
      Entry<ReadOnlyCollection<IfcId>> parsed_representationMaps_7_ = this.RepresentationMaps.IfcIdCopy(map);
      Entry<IfcId> parsed_tag_8_ = this.Tag.IfcIdCopy(map);
      Entry<IfcId> parsed_elementType_9_ = this.ElementType.IfcIdCopy(map);
      new IfcShadingDeviceType(other, id, this.GlobalId, parsed_ownerHistory_2_, parsed_name_3_, parsed_description_4_, parsed_applicableOccurrence_5_, parsed_hasPropertySets_6_, parsed_representationMaps_7_, parsed_tag_8_, parsed_elementType_9_, this.PredefinedType);
    }
    /// <summary>
    /// Full equality: GlobalId and OwnerHistory must match with ==, and then SameContent checks the
    /// remaining attributes.
    /// </summary>
    public override bool SameData(IIfcBase item) {
      if (item != null && item is IfcShadingDeviceType otherIfcShadingDeviceType && this.GlobalId == otherIfcShadingDeviceType.GlobalId && this.OwnerHistory == otherIfcShadingDeviceType.OwnerHistory) {
        return this.SameContent(otherIfcShadingDeviceType);
      }
      return false;
    }
    /// <summary>
    /// Content equality without GlobalId and OwnerHistory, so two objects with different identities
    /// but the same attributes compare equal. References are compared as ids, not by following
    /// them. HasPropertySets uses the set comparison, while RepresentationMaps uses ContentEquals.
    /// </summary>
    public override bool SameContent(IIfcBase item) {
      if (item != null && item is IfcShadingDeviceType otherIfcShadingDeviceType && this.Name == otherIfcShadingDeviceType.Name && this.Description == otherIfcShadingDeviceType.Description && this.ApplicableOccurrence == otherIfcShadingDeviceType.ApplicableOccurrence && this.HasPropertySets.ContentEqualsExpressSet(otherIfcShadingDeviceType.HasPropertySets) && this.RepresentationMaps.ContentEquals(otherIfcShadingDeviceType.RepresentationMaps) && this.Tag == otherIfcShadingDeviceType.Tag && this.ElementType == otherIfcShadingDeviceType.ElementType && this.PredefinedType == otherIfcShadingDeviceType.PredefinedType) {
        return true;
      }
      return false;
    }
    /// <summary>
    /// Hashes the same attributes that SameContent compares, in the same order. AddExpressSet pairs
    /// with the set comparison of HasPropertySets, and plain Add pairs with the list comparison of
    /// RepresentationMaps.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcShadingDeviceTypeEnum> predefinedType_10) {
      Crc32 crc32 = new Crc32();
      crc32.Add(name_3);
      crc32.Add(description_4);
      crc32.Add(applicableOccurrence_5);
      crc32.AddExpressSet(hasPropertySets_6);
      crc32.Add(representationMaps_7);
      crc32.Add(tag_8);
      crc32.Add(elementType_9);
      // The presence byte is always added, and the value byte only when a value is set. A Null
      // entry therefore feeds one byte and a set value two, so they give different byte sequences
      // even if the bytes coincide.
      crc32.Add((byte) predefinedType_10.Data);
      if (predefinedType_10.Data == DataEntry.Value) {
        crc32.Add((byte) predefinedType_10.Value);
      }
      return crc32.Inverse;
    }
    /// <summary>
    /// Returns no ids, so this entity names no owner it is an add-on to; IfcShapeAspect, by
    /// contrast, returns its PartOfProductDefinitionShape.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() {
      return Enumerable.Empty<IfcId>();
    }
    /// <summary>
    /// Structural hash: each id-valued attribute is hashed through ImportDeepComparison with
    /// this.Database and addOns rather than as a raw id number. The set-valued HasPropertySets uses
    /// the set variant, and PredefinedType is hashed directly, as in ComputeContentHash.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
      Crc32 bytes = new Crc32();
      ImportDeepComparison.AddDeepHash(bytes, this.Database, this.Name, addOns);
      ImportDeepComparison.AddDeepHash(bytes, this.Database, this.Description, addOns);
      ImportDeepComparison.AddDeepHash(bytes, this.Database, this.ApplicableOccurrence, addOns);
      ImportDeepComparison.AddDeepHashExpressSet(bytes, this.Database, this.HasPropertySets, addOns);
      ImportDeepComparison.AddDeepHash(bytes, this.Database, this.RepresentationMaps, addOns);
      ImportDeepComparison.AddDeepHash(bytes, this.Database, this.Tag, addOns);
      ImportDeepComparison.AddDeepHash(bytes, this.Database, this.ElementType, addOns);
      bytes.Add((byte) this.PredefinedType.Data);
      if (this.PredefinedType.Data == DataEntry.Value) {
        bytes.Add((byte) this.PredefinedType.Value);
      }
      // Add-ons registered under this entity's id are hashed last, as a set. With a null
      // dictionary or no entry, null is passed on.
      List<IfcId> addOnIds = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> found) ? found : null;
      bytes.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, addOnIds, addOns, true));
      return bytes.Inverse;
    }
    /// <summary>
    /// Compares attributes in the same order as DeepHash and returns false at the first difference;
    /// a null item or an object of another class is never equal. Each side's references are
    /// resolved in its own Database, so the two objects may live in different databases.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
      if (item == null) {
        return false;
      }
      if (!(item is IfcShadingDeviceType other)) {
        return false;
      }
      if (!ImportDeepComparison.DeepEquals(this.Database, this.Name, thisAddOns, other.Database, other.Name, itemAddOns)) {
        return false;
      }
      if (!ImportDeepComparison.DeepEquals(this.Database, this.Description, thisAddOns, other.Database, other.Description, itemAddOns)) {
        return false;
      }
      if (!ImportDeepComparison.DeepEquals(this.Database, this.ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns)) {
        return false;
      }
      if (!ImportDeepComparison.DeepEqualsExpressSet(this.Database, this.HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns)) {
        return false;
      }
      if (!ImportDeepComparison.DeepEquals(this.Database, this.RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns)) {
        return false;
      }
      if (!ImportDeepComparison.DeepEquals(this.Database, this.Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) {
        return false;
      }
      if (!ImportDeepComparison.DeepEquals(this.Database, this.ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns)) {
        return false;
      }
      // The enum holds no ids, so it is compared directly with != instead of through
      // ImportDeepComparison.
      if (this.PredefinedType != other.PredefinedType) {
        return false;
      }
      // Finally the add-on lists registered under each object's own id are compared as sets; a
      // missing dictionary or entry gives null for that side.
      List<IfcId> thisAddOnIds = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> thisFound) ? thisFound : null;
      List<IfcId> otherAddOnIds = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> otherFound) ? otherFound : null;
      return SharedDeepComparison.DeepEqualsExpressSet(this.Database, thisAddOnIds, thisAddOns, other.Database, otherAddOnIds, itemAddOns, true);
    }
  }
}
