/*
 * Holds one duct segment type record in an IfcDatabase: the inherited attributes go to the base
 * class, and one enum attribute is stored here. Records are made in three ways: Spawn for a new
 * guid, TryDuctSegmentTypeFromIfcString for parsed tokens, and AddCopyTo for copying into another
 * database with remapped ids. Each way ends in the public constructor, which works out a CRC32
 * content hash before the base constructor runs and then registers the record. ToString writes the
 * record back out as text. SameData and SameContent compare fields shallowly, while DeepHash and
 * DeepEquals follow referenced ids and add-on lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
using NotIfc;

namespace NotIfc.Ifc2x3 {
  public sealed class IfcDuctSegmentType : IfcFlowSegmentType {
    /// <summary>
    /// Enum attribute wrapped in an Entry, whose Data flag tells a real value apart from a null or
    /// other state; it is hashed and compared by both flag and value.
    /// </summary>
    public readonly Entry<IfcDuctSegmentTypeEnum> PredefinedType;
    public override IfcClassId ClassId() { return IfcClassId.IfcDuctSegmentType; }
    /// <summary>
    /// Chaining through the private constructor lets the content hash be computed from the
    /// arguments before the base constructor needs it; AddToDatabase runs in this body, after
    /// PredefinedType has been assigned, so the record is complete when the database receives it.
    /// </summary>
    public IfcDuctSegmentType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcDuctSegmentTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10)) { AddToDatabase(); }
    /// <summary>
    /// Takes a hash that has already been computed; only the public constructor calls it.
    /// </summary>
    private IfcDuctSegmentType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcDuctSegmentTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash) {
      PredefinedType = predefinedType_10;
    }
    public static IfcDuctSegmentType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcDuctSegmentTypeEnum> predefinedType_10) {
      // A guid may appear only once per database, so a duplicate throws before any id is taken or
      // any object is built.
      if (db.GetIfcIdForGuid(globalId_1) != null) { throw new Exception("IfcDuctSegmentType.Spawn : database already contains guid " + globalId_1.IfcGuid); }
      // The new id is one past the current maximum, so a database whose highest id is 41 gives the
      // new record 42.
      return new IfcDuctSegmentType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
    }
    /// <summary>
    /// Token 0 is not read here, because the guid arrives separately; tokens 1 through 9 map in
    /// order to owner history, name, description, applicable occurrence, property sets,
    /// representation maps, tag, element type and predefined type. A failed parse logs an error,
    /// clears ok and puts in a null entry, so parsing goes on and reports every bad token; the
    /// record is still built and added to the database, and the caller gets ok to decide what to
    /// do.
    /// </summary>
    public static (bool, IfcBase) TryDuctSegmentTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
      string token;
      bool ok = true;
      // Missing trailing tokens are read as "$". With only 5 tokens, indices 5 to 9 all go through
      // the parse as "$".
      token = 1 < data.Count ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(token, out Entry<IfcId> arg_3)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcDuctSegmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + token); arg_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      token = 2 < data.Count ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(token, out Entry<IfcId> arg_4)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcDuctSegmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + token); arg_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      token = 3 < data.Count ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(token, out Entry<IfcId> arg_5)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcDuctSegmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + token); arg_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      token = 4 < data.Count ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(token, out Entry<IfcId> arg_6)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcDuctSegmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + token); arg_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      token = 5 < data.Count ? data[5] : "$";
      // For collections, the fallback pairs the null flag with an empty collection instead of a
      // null reference.
      if (!ImportIO.TryFromIfcString(token, out Entry<ReadOnlyCollection<IfcId>> arg_7)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcDuctSegmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + token); arg_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
      token = 6 < data.Count ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(token, out Entry<ReadOnlyCollection<IfcId>> arg_8)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcDuctSegmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + token); arg_8 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
      token = 7 < data.Count ? data[7] : "$";
      if (!ImportIO.TryFromIfcString(token, out Entry<IfcId> arg_9)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcDuctSegmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + token); arg_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      token = 8 < data.Count ? data[8] : "$";
      if (!ImportIO.TryFromIfcString(token, out Entry<IfcId> arg_10)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcDuctSegmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + token); arg_10 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      token = 9 < data.Count ? data[9] : "$";
      // Unlike the other fallbacks, this one uses the enum's NULL member as the placeholder value.
      if (!ImportIO.TryFromIfcString(token, out Entry<IfcDuctSegmentTypeEnum> arg_11)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcDuctSegmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcDuctSegmentTypeEnum> from " + token); arg_11 = new Entry<IfcDuctSegmentTypeEnum>(DataEntry.Null, IfcDuctSegmentTypeEnum.NULL); }
      return (ok, new IfcDuctSegmentType(database, id, globalId_1, arg_3, arg_4, arg_5, arg_6, arg_7, arg_8, arg_9, arg_10, arg_11));
    }
    /// <summary>
    /// Writes the attributes in the same order the parser reads them. Name-like fields go through
    /// SelectToIfcString with the database so they can be written out from the records they point
    /// to.
    /// </summary>
    public override string ToString() {
      return ImportIO.ToIfcString(IfcId)+"= IFCDUCTSEGMENTTYPE("+global::ImportIO.ToIfcString(GlobalId)+","+ImportIO.ToIfcString(OwnerHistory)+","+ImportIO.SelectToIfcString(Name, Database)+","+ImportIO.SelectToIfcString(Description, Database)+","+ImportIO.SelectToIfcString(ApplicableOccurrence, Database)+","+ImportIO.ToIfcString(HasPropertySets)+","+ImportIO.ToIfcString(RepresentationMaps)+","+ImportIO.SelectToIfcString(Tag, Database)+","+ImportIO.SelectToIfcString(ElementType, Database)+","+ImportIO.ToIfcString(PredefinedType)+");";
    }
    /// <summary>
    /// PredefinedType is an enum, not a reference, so this type adds no ids beyond those the base
    /// reports.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds();
      }
    /// <summary>
    /// Every id-valued attribute, including this record's own id, is translated through map.
    /// GlobalId and PredefinedType carry no ids and are passed unchanged, so map must already cover
    /// the referenced records. The new object adds itself to other through the constructor, which
    /// is why its result is not stored.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      IfcId id = IfcId.IfcIdCopy(map);
      Entry<IfcId> ownerHistory = OwnerHistory.IfcIdCopy(map);
      Entry<IfcId> name = Name.IfcIdCopy(map);
      Entry<IfcId> description = Description.IfcIdCopy(map);
      Entry<IfcId> applicableOccurrence = ApplicableOccurrence.IfcIdCopy(map);
      Entry<ReadOnlyCollection<IfcId>> hasPropertySets = HasPropertySets.IfcIdCopy(map);
      Entry<ReadOnlyCollection<IfcId>> representationMaps = RepresentationMaps.IfcIdCopy(map);
      Entry<IfcId> tag = Tag.IfcIdCopy(map);
      Entry<IfcId> elementType = ElementType.IfcIdCopy(map);
      new IfcDuctSegmentType(other, id, GlobalId, ownerHistory, name, description, applicableOccurrence, hasPropertySets, representationMaps, tag, elementType, PredefinedType);
    }
    /// <summary>
    /// Adds guid and owner history to the content comparison, since the content checks leave those
    /// two out.
    /// </summary>
    public override bool SameData(IIfcBase item) { if (!(item is IfcDuctSegmentType other)) return false; return GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory && SameContent(other); }
    /// <summary>
    /// HasPropertySets uses the express-set comparison, while RepresentationMaps uses plain content
    /// equality; this matches how ComputeContentHash and DeepHash treat each list.
    /// </summary>
    public override bool SameContent(IIfcBase item) { if (!(item is IfcDuctSegmentType other)) return false; return Name == other.Name && Description == other.Description && ApplicableOccurrence == other.ApplicableOccurrence && HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets) && RepresentationMaps.ContentEquals(other.RepresentationMaps) && Tag == other.Tag && ElementType == other.ElementType && PredefinedType == other.PredefinedType; }
    /// <summary>
    /// Leaves out guid and owner history, the same fields SameContent skips, so records with equal
    /// content get equal hashes.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcDuctSegmentTypeEnum> predefinedType_10) {
    Crc32 crc32 = new Crc32();
    ImportIO.Add(crc32, name_3);
    ImportIO.Add(crc32, description_4);
    ImportIO.Add(crc32, applicableOccurrence_5);
    crc32.AddExpressSet(hasPropertySets_6);
    crc32.Add(representationMaps_7);
    ImportIO.Add(crc32, tag_8);
    ImportIO.Add(crc32, elementType_9);
    // The flag byte is always added, and the value byte only when a value is present, so a null
    // entry adds one byte and a set entry adds two.
    crc32.Add((byte)predefinedType_10.Data);
    if (predefinedType_10.Data == DataEntry.Value) crc32.Add((byte)predefinedType_10.Value);
    return crc32.Inverse;
}
    /// <summary>
    /// This record attaches itself to no other record as an add-on.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
    /// <summary>
    /// Hashes referenced records through AddDeepHash instead of by raw id, so equal structures in
    /// different databases can hash alike. The add-on list kept for this record's id is then folded
    /// in as a set.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
      Crc32 crc32 = new Crc32();
      crc32.AddDeepHash(Database, Name, addOns);
      crc32.AddDeepHash(Database, Description, addOns);
      crc32.AddDeepHash(Database, ApplicableOccurrence, addOns);
      crc32.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
      crc32.AddDeepHash(Database, RepresentationMaps, addOns);
      crc32.AddDeepHash(Database, Tag, addOns);
      crc32.AddDeepHash(Database, ElementType, addOns);
      crc32.Add((byte)PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value) crc32.Add((byte)PredefinedType.Value);
      List<IfcId> aoParent;
      // If addOns is null or has no entry for this id, aoParent ends up null and is passed on as
      // such.
      aoParent = (addOns != null && addOns.TryGetValue(IfcId, out aoParent)) ? aoParent : null;
      crc32.Add(Database.DeepHashExpressSet(aoParent, addOns, true));
      return crc32.Inverse;
    }
    /// <summary>
    /// Checks fields in the same order as DeepHash and returns false at the first mismatch. Each
    /// reference is compared through the two databases, so the ids may differ as long as their
    /// targets match.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
      if (item == null) return false;
      if (!(item is IfcDuctSegmentType it)) { return false; }
      if (!Database.DeepEquals(Name, thisAddOns, it.Database, it.Name, itemAddOns)) return false;
      if (!Database.DeepEquals(Description, thisAddOns, it.Database, it.Description, itemAddOns)) return false;
      if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, it.Database, it.ApplicableOccurrence, itemAddOns)) return false;
      if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, it.Database, it.HasPropertySets, itemAddOns)) return false;
      if (!Database.DeepEquals(RepresentationMaps, thisAddOns, it.Database, it.RepresentationMaps, itemAddOns)) return false;
      if (!Database.DeepEquals(Tag, thisAddOns, it.Database, it.Tag, itemAddOns)) return false;
      if (!Database.DeepEquals(ElementType, thisAddOns, it.Database, it.ElementType, itemAddOns)) return false;
      // The enum needs no lookup in either database and is compared directly, flag and value.
      if (PredefinedType != it.PredefinedType) return false;
      List<IfcId> aoParent;
      aoParent = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out aoParent)) ? aoParent : null;
      List<IfcId> aoOther;
      aoOther = (itemAddOns != null && itemAddOns.TryGetValue(it.IfcId, out aoOther)) ? aoOther : null;
      // Last of all, this record's add-on list and the other record's add-on list are compared as
      // sets across the two databases; either list may be null when its map has no entry.
      if (!Database.DeepEqualsExpressSet(aoParent, thisAddOns, it.Database, aoOther, itemAddOns, true)) return false;
      return true;
    }
  }
}
