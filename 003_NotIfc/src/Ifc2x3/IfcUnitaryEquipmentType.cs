/*
 * Describes a unitary equipment type record and creates, parses, prints, copies, compares and
 * hashes it inside an IfcDatabase. All fields except the PredefinedType enum are held in the base
 * class. Parsing and Spawn both end in the public constructor, which computes a CRC content hash
 * over every field except GlobalId and OwnerHistory and then registers the object. SameContent
 * mirrors that hash field for field, SameData adds the two excluded fields, and DeepHash and
 * DeepEquals resolve referenced fields through the database and add any add-on ids recorded for
 * this record's id. Spawn rejects a GlobalId the database already holds rather than reusing an
 * existing record.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3 {
public sealed class IfcUnitaryEquipmentType : IfcEnergyConversionDeviceType {
/// <summary>
/// This enum entry is the only attribute stored here; every other attribute is passed to the base
/// constructor.
/// </summary>
public readonly Entry<IfcUnitaryEquipmentTypeEnum> PredefinedType;

public override IfcClassId ClassId() { return IfcClassId.IfcUnitaryEquipmentType; }

/// <summary>
/// The content hash covers attributes 3 to 10 only, so records that differ just in GlobalId or
/// OwnerHistory get the same hash. AddToDatabase then registers the object.
/// </summary>
public IfcUnitaryEquipmentType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcUnitaryEquipmentTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10)) { AddToDatabase(); }
private IfcUnitaryEquipmentType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcUnitaryEquipmentTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
{
    PredefinedType = predefinedType_10;
}

public static IfcUnitaryEquipmentType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcUnitaryEquipmentTypeEnum> predefinedType_10) {
    // A repeated global id throws instead of returning the existing record. Otherwise the new
    // record takes id MaxIfcId()+1, for example 42 when the current maximum is 41.
    if(db.GetIfcIdForGuid(globalId_1).HasValue)
        throw new Exception("IfcUnitaryEquipmentType.Spawn : database already contains guid " + globalId_1.IfcGuid);
    return new IfcUnitaryEquipmentType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
}
public static (bool, IfcBase) TryUnitaryEquipmentTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
    String p;
    Boolean ok = true;
                           // Index 0 of data is not read here because the global id arrives
                           // already parsed as globalId_1. Attribute N is taken from data[N-1],
                           // and missing trailing attributes default to "$".
                           p = 1<data.Count ? data[1] : "$";
    // A failed parse logs a warning, clears ok and falls back to a Null entry. One bad field
    // therefore stops neither the remaining fields from being read nor the object from being
    // built.
    Entry<IfcId> ownerHistory_2; if(!ImportIO.TryFromIfcString(p, out ownerHistory_2)) { ok = false; Messages.Handle(Messages.Type.Warning, "IfcUnitaryEquipmentType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + p); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
                           p = 2<data.Count ? data[2] : "$";
    Entry<IfcId> name_3; if(!ImportIO.TryFromIfcString(p, out name_3)) { ok = false; Messages.Handle(Messages.Type.Warning, "IfcUnitaryEquipmentType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + p); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
                           p = 3<data.Count ? data[3] : "$";
    Entry<IfcId> description_4; if(!ImportIO.TryFromIfcString(p, out description_4)) { ok = false; Messages.Handle(Messages.Type.Warning, "IfcUnitaryEquipmentType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + p); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
                           p = 4<data.Count ? data[4] : "$";
    Entry<IfcId> applicableOccurrence_5; if(!ImportIO.TryFromIfcString(p, out applicableOccurrence_5)) { ok = false; Messages.Handle(Messages.Type.Warning, "IfcUnitaryEquipmentType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + p); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
                           p = 5<data.Count ? data[5] : "$";
    // Collection fields fall back to a Null entry holding ImportIO.EmptyIfcIdCollection rather
    // than a null reference.
    Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6; if(!ImportIO.TryFromIfcString(p, out hasPropertySets_6)) { ok = false; Messages.Handle(Messages.Type.Warning, "IfcUnitaryEquipmentType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + p); hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
                           p = 6<data.Count ? data[6] : "$";
    Entry<ReadOnlyCollection<IfcId>> representationMaps_7; if(!ImportIO.TryFromIfcString(p, out representationMaps_7)) { ok = false; Messages.Handle(Messages.Type.Warning, "IfcUnitaryEquipmentType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + p); representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
                           p = 7<data.Count ? data[7] : "$";
    Entry<IfcId> tag_8; if(!ImportIO.TryFromIfcString(p, out tag_8)) { ok = false; Messages.Handle(Messages.Type.Warning, "IfcUnitaryEquipmentType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + p); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
                           p = 8<data.Count ? data[8] : "$";
    Entry<IfcId> elementType_9; if(!ImportIO.TryFromIfcString(p, out elementType_9)) { ok = false; Messages.Handle(Messages.Type.Warning, "IfcUnitaryEquipmentType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + p); elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
                           p = 9<data.Count ? data[9] : "$";
    // The enum fallback is a Null entry carrying IfcUnitaryEquipmentTypeEnum.NULL.
    Entry<IfcUnitaryEquipmentTypeEnum> predefinedType_10; if(!ImportIO.TryFromIfcString(p, out predefinedType_10)) { ok = false; Messages.Handle(Messages.Type.Warning, "IfcUnitaryEquipmentType " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcUnitaryEquipmentTypeEnum> from " + p); predefinedType_10 = new Entry<IfcUnitaryEquipmentTypeEnum>(DataEntry.Null, IfcUnitaryEquipmentTypeEnum.NULL); }
    // The object is built and registered even when ok is false. The flag only tells the caller
    // that at least one field fell back to Null.
    return (ok, new IfcUnitaryEquipmentType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
}

public override String ToString() {
    // Fields are written in the order the parser reads them. GlobalId, OwnerHistory, the two
    // collections and PredefinedType use plain ToIfcString, while the other references go through
    // SelectToIfcString with the database.
    return IfcId.ToIfcString() + "= IFCUNITARYEQUIPMENTTYPE(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ApplicableOccurrence.SelectToIfcString(Database) + "," + HasPropertySets.ToIfcString() + "," + RepresentationMaps.ToIfcString() + "," + Tag.SelectToIfcString(Database) + "," + ElementType.SelectToIfcString(Database) + "," + PredefinedType.ToIfcString() + ");";
}

/// <summary>
/// PredefinedType holds no ids, so the base class's list is the full set.
/// </summary>
public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }
/// <summary>
/// Every id-bearing field is remapped through map, while GlobalId and PredefinedType are carried
/// over unchanged. Constructing the copy registers it in other.
/// </summary>
public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
    var idCopy = IfcId.IfcIdCopy(map);
    var ownerHistoryCopy = OwnerHistory.IfcIdCopy(map);
    var nameCopy = Name.IfcIdCopy(map);
    var descriptionCopy = Description.IfcIdCopy(map);
    var applicableOccurrenceCopy = ApplicableOccurrence.IfcIdCopy(map);
    var hasPropertySetsCopy = HasPropertySets.IfcIdCopy(map);
    var representationMapsCopy = RepresentationMaps.IfcIdCopy(map);
    var tagCopy = Tag.IfcIdCopy(map);
    var elementTypeCopy = ElementType.IfcIdCopy(map);
    var copy = new IfcUnitaryEquipmentType(other, idCopy, GlobalId, ownerHistoryCopy, nameCopy, descriptionCopy, applicableOccurrenceCopy, hasPropertySetsCopy, representationMapsCopy, tagCopy, elementTypeCopy, PredefinedType);
}

/// <summary>
/// GlobalId and OwnerHistory are checked here because SameContent and the content hash leave them
/// out.
/// </summary>
public override Boolean SameData(IIfcBase item) {
    if(item == null)
        return false;
    var other = item as IfcUnitaryEquipmentType;
    if(other == null)
        return false;
    if(GlobalId != other.GlobalId)
        return false;
    if(OwnerHistory != other.OwnerHistory)
        return false;
    return SameContent(other);
}
public override Boolean SameContent(IIfcBase item) {
    if(item == null)
        return false;
    var other = item as IfcUnitaryEquipmentType;
    if(other == null)
        return false;
    if(Name != other.Name)
        return false;
    if(Description != other.Description)
        return false;
    if(ApplicableOccurrence != other.ApplicableOccurrence)
        return false;
    // HasPropertySets is compared with the ExpressSet variant and RepresentationMaps with plain
    // ContentEquals. ComputeContentHash, DeepHash and DeepEquals use the matching variants, and
    // the pairings must stay aligned so that content judged equal here also hashes equally.
    if(!HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets))
        return false;
    if(!RepresentationMaps.ContentEquals(other.RepresentationMaps))
        return false;
    if(Tag != other.Tag)
        return false;
    if(ElementType != other.ElementType)
        return false;
    if(PredefinedType != other.PredefinedType)
        return false;
    return true;
}

private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcUnitaryEquipmentTypeEnum> predefinedType_10) {
    var crc = new Crc32();
    crc.Add(name_3);
    crc.Add(description_4);
    crc.Add(applicableOccurrence_5);
    crc.AddExpressSet(hasPropertySets_6);
    crc.Add(representationMaps_7);
    crc.Add(tag_8);
    crc.Add(elementType_9);
    // The entry's state byte is hashed first, and the enum byte only when the state is Value. A
    // non-Value entry therefore adds one byte whatever enum value it carries.
    crc.Add((byte)predefinedType_10.Data);
    if(predefinedType_10.Data == DataEntry.Value)
        crc.Add((byte)predefinedType_10.Value);
    return crc.Inverse;
}

/// <summary>
/// Returns no ids, so this record is attached as an add-on to no other record.
/// </summary>
public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
/// <summary>
/// Referenced fields are hashed through AddDeepHash with Database and addOns, in the same order as
/// ComputeContentHash. HasPropertySets again uses the ExpressSet variant, and PredefinedType is
/// hashed exactly as in the content hash.
/// </summary>
public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, Boolean callAsAddOn) {
    var crc = new Crc32();
    crc.AddDeepHash(Database, Name, addOns);
    crc.AddDeepHash(Database, Description, addOns);
    crc.AddDeepHash(Database, ApplicableOccurrence, addOns);
    crc.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
    crc.AddDeepHash(Database, RepresentationMaps, addOns);
    crc.AddDeepHash(Database, Tag, addOns);
    crc.AddDeepHash(Database, ElementType, addOns);
    crc.Add((byte)PredefinedType.Data);
    if(PredefinedType.Data == DataEntry.Value)
        crc.Add((byte)PredefinedType.Value);
    // Add-ons recorded under this id are hashed through DeepHashExpressSet. A null map or absent
    // key leaves the list null.
    List<IfcId> parentAddOns = null; addOns?.TryGetValue(IfcId, out parentAddOns);
    crc.Add(Database.DeepHashExpressSet(parentAddOns, addOns, true));
    return crc.Inverse;
}
public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, Boolean callAsAddOn) {
    if(item == null)
        return false;
    var other = item as IfcUnitaryEquipmentType;
    if(other == null)
        return false;
    // Each referenced field is compared through DeepEquals, which receives both databases and both
    // add-on maps because the two records may live in different databases.
    if(!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns))
        return false;
    if(!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns))
        return false;
    if(!Database.DeepEquals(ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns))
        return false;
    if(!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns))
        return false;
    if(!Database.DeepEquals(RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns))
        return false;
    if(!Database.DeepEquals(Tag, thisAddOns, other.Database, other.Tag, itemAddOns))
        return false;
    if(!Database.DeepEquals(ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns))
        return false;
    // PredefinedType holds no reference, so it is compared directly.
    if(PredefinedType != other.PredefinedType)
        return false;
    // Last, the add-on lists recorded under each side's own id are compared through
    // DeepEqualsExpressSet. A null map or missing key gives a null list on that side.
    List<IfcId> thisParentAddOns = null; thisAddOns?.TryGetValue(IfcId, out thisParentAddOns);
    List<IfcId> itemParentAddOns = null; itemAddOns?.TryGetValue(other.IfcId, out itemParentAddOns);
    if(!Database.DeepEqualsExpressSet(thisParentAddOns, thisAddOns, other.Database, itemParentAddOns, itemAddOns, true))
        return false;

    return true;
}
}
}
