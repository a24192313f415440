/*
 * Models the actuator type entity, which has ten positional attributes, nine of them inherited.
 * Spawn, the parser and AddCopyTo all build instances through the public constructor. That
 * constructor hashes every attribute except GlobalId and OwnerHistory and then registers the
 * instance. The same split runs through the file: SameContent, ComputeContentHash, DeepHash and
 * DeepEquals cover the eight content attributes, while SameData also checks GlobalId and
 * OwnerHistory. Deep comparison follows referenced entities into their databases and also compares
 * attached add-on lists.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Obtevia;
using NotIfc;
#nullable enable

namespace NotIfc.Ifc4x3Add2 {
  ///<summary>IfcActuatorType is fully defined.</summary>
  public sealed class IfcActuatorType :  IfcDistributionControlElementType {
    /// <summary>
    /// The only attribute declared here, as an entry with a Data flag; hashing reads its Value only
    /// when Data is DataEntry.Value.
    /// </summary>
    public readonly Entry<IfcActuatorTypeEnum> PredefinedType;
    public override IfcClassId ClassId() => IfcClassId.IfcActuatorType;

    /// <summary>
    /// Computes the hash once, hands it down the private constructor chain, and registers with
    /// AddToDatabase only after every field is set.
    /// </summary>
    public IfcActuatorType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcActuatorTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10)) {
      AddToDatabase();
    }
  
    IfcActuatorType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcActuatorTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash) {
      this.PredefinedType = predefinedType_10;
    }

    /// <summary>
    /// Assigns a fresh id one above the current maximum, so a maximum of 41 gives id 42. A GlobalId
    /// already in the database throws before anything is built; equal content is never reused.
    /// </summary>
    public static IfcActuatorType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcActuatorTypeEnum> predefinedType_10) {
      if (db.GetIfcIdForGuid(globalId_1) != null) {
        throw new Exception($"IfcActuatorType.Spawn : database already contains guid {globalId_1.IfcGuid}");
      }
      // The public constructor already registers the instance, so no AddToDatabase call follows.
      return new IfcActuatorType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
    }
    
    /// <summary>
    /// Reads indexes 1 to 9 of the record's strings; index 0 is not read because the GlobalId
    /// arrives already parsed. A failed field is logged, replaced by a null entry and clears
    /// success, but parsing goes on so that every bad field is reported. The instance is still
    /// built, and so registered, and returned with the flag.
    /// </summary>
    public static (bool, IfcBase) TryActuatorTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
      bool success = true;
      // A record of only six strings leaves indexes 6 to 9, and so tag, elementType and
      // predefinedType, read as "$".
      string s = 1 < data.Count ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2)) {
        success = false;
        Messages.Handle(Messages.Type.Error, $"IfcActuatorType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = 2 < data.Count ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3)) {
        success = false;
        Messages.Handle(Messages.Type.Error, $"IfcActuatorType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = 3 < data.Count ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4)) {
        success = false;
        Messages.Handle(Messages.Type.Error, $"IfcActuatorType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = 4 < data.Count ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> applicableOccurrence_5)) {
        success = false;
        Messages.Handle(Messages.Type.Error, $"IfcActuatorType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
        applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = 5 < data.Count ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6)) {
        success = false;
        Messages.Handle(Messages.Type.Error, $"IfcActuatorType {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {s}");
        hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      s = 6 < data.Count ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7)) {
        success = false;
        Messages.Handle(Messages.Type.Error, $"IfcActuatorType {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {s}");
        representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      s = 7 < data.Count ? data[7] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8)) {
        success = false;
        Messages.Handle(Messages.Type.Error, $"IfcActuatorType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
        tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = 8 < data.Count ? data[8] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> elementType_9)) {
        success = false;
        Messages.Handle(Messages.Type.Error, $"IfcActuatorType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
        elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = 9 < data.Count ? data[9] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcActuatorTypeEnum> predefinedType_10)) {
        success = false;
        Messages.Handle(Messages.Type.Error, $"IfcActuatorType {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4x3Add2.IfcActuatorTypeEnum> from {s}");
        // The fallback has a Null flag, so hashing adds only its flag byte and ignores
        // IfcActuatorTypeEnum.NULL.
        predefinedType_10 = new Entry<IfcActuatorTypeEnum>(DataEntry.Null, IfcActuatorTypeEnum.NULL);
      }
      return (success, new IfcActuatorType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
    }
    
    /// <summary>
    /// Writes the id, the keyword and the attributes in the order the parser reads them. Name,
    /// Description, ApplicableOccurrence, Tag and ElementType go through SelectToIfcString, which
    /// gets the Database.
    /// </summary>
    public override string ToString() => $"{ImportIO.ToIfcString(IfcId)}= IFCACTUATORTYPE({(global::ImportIO.ToIfcString(GlobalId))},{ImportIO.ToIfcString(OwnerHistory)},{ImportIO.SelectToIfcString(Name, Database)},{ImportIO.SelectToIfcString(Description, Database)},{ImportIO.SelectToIfcString(ApplicableOccurrence, Database)},{ImportIO.ToIfcString(HasPropertySets)},{ImportIO.ToIfcString(RepresentationMaps)},{ImportIO.SelectToIfcString(Tag, Database)},{ImportIO.SelectToIfcString(ElementType, Database)},{ImportIO.ToIfcString(PredefinedType)});";

    /// <summary>
    /// PredefinedType holds an enum, not an id, so nothing is added to the inherited references.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() {
      return base.ReferencedIfcIds();
    }

    /// <summary>
    /// Translates its own id and every id-valued attribute through map. GlobalId and PredefinedType
    /// carry no ids and pass unchanged. The new instance is discarded because its constructor
    /// already registered it in other.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      IfcId id = SharedExtensions.IfcIdCopy(this.IfcId, map);
      Entry<IfcId> ownerHistory2 = ImportExtensions.IfcIdCopy(this.OwnerHistory, map);
      Entry<IfcId> name3 = ImportExtensions.IfcIdCopy(this.Name, map);
      Entry<IfcId> description4 = ImportExtensions.IfcIdCopy(this.Description, map);
      Entry<IfcId> applicableOccurrence5 = ImportExtensions.IfcIdCopy(this.ApplicableOccurrence, map);
      Entry<ReadOnlyCollection<IfcId>> hasPropertySets6 = ImportExtensions.IfcIdCopy(this.HasPropertySets, map);
      Entry<ReadOnlyCollection<IfcId>> representationMaps7 = ImportExtensions.IfcIdCopy(this.RepresentationMaps, map);
      Entry<IfcId> tag8 = ImportExtensions.IfcIdCopy(this.Tag, map);
      Entry<IfcId> elementType9 = ImportExtensions.IfcIdCopy(this.ElementType, map);
      new IfcActuatorType(other, id, GlobalId, ownerHistory2, name3, description4, applicableOccurrence5, hasPropertySets6, representationMaps7, tag8, elementType9, PredefinedType);
    }

    public override bool SameData(IIfcBase? item) {
      if (item == null) return false;
      IfcActuatorType? other = item as IfcActuatorType;
      if (other == null) return false;
      return GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory && SameContent(other);
    }

    /// <summary>
    /// Compares stored ids and values without following references. HasPropertySets uses the
    /// ExpressSet helper and RepresentationMaps the plain one, and each must match its helper in
    /// ComputeContentHash so equal content keeps equal hashes.
    /// </summary>
    public override bool SameContent(IIfcBase? item) {
      if (item == null) return false;
      IfcActuatorType? other = item as IfcActuatorType;
      if (other == null) return false;
      return Name == other.Name && Description == other.Description && ApplicableOccurrence == other.ApplicableOccurrence && ImportExtensions.ContentEqualsExpressSet(HasPropertySets, other.HasPropertySets) && ImportExtensions.ContentEquals(RepresentationMaps, other.RepresentationMaps) && Tag == other.Tag && ElementType == other.ElementType && PredefinedType == other.PredefinedType;
    }

    /// <summary>
    /// The order of the Add steps is part of the hash: reordering them changes every result.
    /// </summary>
    static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcActuatorTypeEnum> predefinedType_10) {
      Crc32 crc32 = new Crc32();
      ImportIO.Add(crc32, name_3);
      ImportIO.Add(crc32, description_4);
      ImportIO.Add(crc32, applicableOccurrence_5);
      ImportExtensions.AddExpressSet(crc32, hasPropertySets_6);
      ImportExtensions.Add(crc32, representationMaps_7);
      ImportIO.Add(crc32, tag_8);
      ImportIO.Add(crc32, elementType_9);
      // A set PredefinedType adds two bytes, the flag and the value; a null one adds only the
      // flag, so null entries hash alike whatever Value holds.
      crc32.Add((byte)predefinedType_10.Data);
      if (predefinedType_10.Data == DataEntry.Value) crc32.Add((byte)predefinedType_10.Value);
      return crc32.Inverse;
    }

    /// <summary>
    /// This entity attaches to no other entity as an add-on.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

    /// <summary>
    /// Hashes what the attributes reference, resolved in Database, rather than raw ids, so equal
    /// structures under different ids can hash alike. It then mixes in the hash of this entity's
    /// add-on list, which is null when addOns is null or has no entry for this id.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn) {
      Crc32 crc32 = new Crc32();
      ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(crc32, Database, Description, addOns);
      ImportDeepComparison.AddDeepHash(crc32, Database, ApplicableOccurrence, addOns);
      ImportDeepComparison.AddDeepHashExpressSet(crc32, Database, HasPropertySets, addOns);
      ImportDeepComparison.AddDeepHash(crc32, Database, RepresentationMaps, addOns);
      ImportDeepComparison.AddDeepHash(crc32, Database, Tag, addOns);
      ImportDeepComparison.AddDeepHash(crc32, Database, ElementType, addOns);
      crc32.Add((byte)PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value) crc32.Add((byte)PredefinedType.Value);
      List<IfcId>? thisAddOnTo = addOns == null ? null : addOns.TryGetValue(this.IfcId, out var v) ? v : null;
      crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOnTo, addOns, true));
      return crc32.Inverse;
    }
  
    /// <summary>
    /// Mirrors DeepHash field by field with the same helper variants and stops at the first
    /// difference. It then compares the add-on lists each side finds under its own id, since the
    /// two ids can differ.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn) {
      if (item == null) return false;
      IfcActuatorType? other = item as IfcActuatorType;
      if (other == null) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns)) return false;
      if (PredefinedType != other.PredefinedType) return false;
      List<IfcId>? thisAddOnTo = thisAddOns == null ? null : thisAddOns.TryGetValue(this.IfcId, out var v) ? v : null;
      List<IfcId>? otherAddOnTo = itemAddOns == null ? null : itemAddOns.TryGetValue(other.IfcId, out var w) ? w : null;
      if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnTo, thisAddOns, other.Database, otherAddOnTo, itemAddOns, true)) return false;
      return true;
    }
  }
}
