/*
 * Holds one ramp type record in an IFC database: the inherited built-element-type attributes plus
 * a predefined ramp kind. Objects come from three places: Spawn creates a new one with a fresh id,
 * TryRampTypeFromIfcString builds one from the parsed argument strings of a STEP line, and
 * AddCopyTo rebuilds one in another database. All three go through the public constructor, so each
 * new object is registered with its database. ToString writes the attributes back in the same
 * argument order the parser reads. SameContent and ComputeContentHash cover the same attributes,
 * excluding GlobalId and OwnerHistory. DeepHash and DeepEquals also follow references into the
 * database and the add-on maps.
 */
#nullable enable
using System.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using NotIfc;

namespace NotIfc.Ifc4x3Add2 {
  // IfcRampType Header from IFC4X3_ADD2.exp (original float precision 15)
  /// <summary>
  /// Defines a particular type that may be assigned to instances of type <see cref='IfcRamp'/>.
  /// </summary>
  /// <valueList>
  /// <item><see cref='IfcRampTypeEnum'>PredefinedType</see> : Identifies the predefined types of ramp from which the type needed may be set.</item>
  /// </valueList>
  /// <valueList>
  /// <item>Object: @see IfcBuiltElementType : Entity.</item>
  /// <item>Property set: PSet_RampTypeCommon, which includes Type-level definitions of common specifications applicable to all ramp instance occurrences that are of the same type. The name of the Type should be assigned to the property set PSet_RampTypeCommon as single value property of the type IfcLabel.</item>
  /// </valueList>
  /// <valueList>
  /// <item>Spatial container: None defined.</item>
  /// <item>Geometric representation: None defined.</item>
  /// </valueList>
  public sealed class IfcRampType : IfcBuiltElementType {
    /// <summary>
    /// Pairs a DataEntry state with the enum. The enum value only counts when the state is
    /// DataEntry.Value, which is how the hash methods and ToString's argument treat it.
    /// </summary>
    public readonly Entry<IfcRampTypeEnum> PredefinedType;
    public override IfcClassId ClassId() { return IfcClassId.IfcRampType; }

    /// <summary>
    /// The content hash is computed from the raw arguments before the base constructor runs. The
    /// private constructor body assigns PredefinedType before this body runs, so AddToDatabase only
    /// ever sees a fully initialised object.
    /// </summary>
    public IfcRampType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcRampTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10)) {
      AddToDatabase();
    }
    /// <summary>
    /// Takes the precomputed hash so the base class can store it alongside the inherited
    /// attributes.
    /// </summary>
    private IfcRampType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcRampTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash) {
      this.PredefinedType = predefinedType_10; }

    public static IfcRampType Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcRampTypeEnum> predefinedType_10) {
      // A duplicate GUID throws instead of creating a second object. The new id is one past the
      // current maximum: if MaxIfcId returns 41, the object gets id 42.
      if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcRampType.Spawn : database already contains guid " + globalId_1.IfcGuid);
      return new IfcRampType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
    }

    /// <summary>
    /// The caller has already parsed the GlobalId from data[0], so data[1] through data[9] map to
    /// attributes 2 through 10. Each failed attribute logs an error, clears success and gets a Null
    /// entry; parsing then continues, so every bad attribute in a line is reported, not just the
    /// first.
    /// </summary>
    public static (bool, IfcBase) TryRampTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data) {
      var success = true;
      {string temp_three;
      // Missing trailing arguments are read as "$", the unset marker. For example, a data list of
      // count 5 makes indices 5 to 9 all parse as unset rather than index out of range.
      temp_three = 1 < data.Count ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(temp_three, out Entry<IfcId> ownerHistory_2)) {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRampType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + temp_three);
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      temp_three = 2 < data.Count ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(temp_three, out Entry<IfcId> name_3)) {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRampType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + temp_three);
        name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      temp_three = 3 < data.Count ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(temp_three, out Entry<IfcId> description_4)) {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRampType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + temp_three);
        description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      temp_three = 4 < data.Count ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(temp_three, out Entry<IfcId> applicableOccurrence_5)) {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRampType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + temp_three);
        applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      temp_three = 5 < data.Count ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(temp_three, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6)) {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRampType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + temp_three);
        // Collection attributes fall back to the shared empty id collection instead of a null
        // list. Later code can then enumerate them without a null check.
        hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      temp_three = 6 < data.Count ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(temp_three, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7)) {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRampType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + temp_three);
        representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      temp_three = 7 < data.Count ? data[7] : "$";
      if (!ImportIO.TryFromIfcString(temp_three, out Entry<IfcId> tag_8)) {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRampType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + temp_three);
        tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      temp_three = 8 < data.Count ? data[8] : "$";
      if (!ImportIO.TryFromIfcString(temp_three, out Entry<IfcId> elementType_9)) {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRampType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + temp_three);
        elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      temp_three = 9 < data.Count ? data[9] : "$";
      if (!ImportIO.TryFromIfcString(temp_three, out Entry<IfcRampTypeEnum> predefinedType_10)) {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRampType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcRampTypeEnum> from " + temp_three);
        predefinedType_10 = new Entry<IfcRampTypeEnum>(DataEntry.Null, IfcRampTypeEnum.NULL);
      }
      // The object is built, and so registered in the database, even when success is false. The
      // caller must decide what to do with a partly parsed record.
      return (success, new IfcRampType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));}
    }

    /// <summary>
    /// Argument order here must match the indices TryRampTypeFromIfcString reads, or written files
    /// will not parse back correctly. Attributes written through SelectToIfcString are rendered
    /// with the help of the Database.
    /// </summary>
    override public string ToString() { return ImportIO.ToIfcString(IfcId) + "= IFCRAMPTYPE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," + ImportIO.ToIfcString(HasPropertySets) + "," + ImportIO.ToIfcString(RepresentationMaps) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.SelectToIfcString(ElementType, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");";
    }
    /// <summary>
    /// PredefinedType is an enum and holds no id, so only the inherited references are reported.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() {
      return base.ReferencedIfcIds();
    }
    /// <summary>
    /// Every id-holding attribute, including this object's own id, is translated through map.
    /// GlobalId and PredefinedType are carried over unchanged. Constructing the object with other
    /// as its database registers the copy there.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      var id = IfcId.IfcIdCopy(map);
      var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
      var name_3 = Name.IfcIdCopy(map);
      var description_4 = Description.IfcIdCopy(map);
      var applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
      var hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
      var representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
      var tag_8 = Tag.IfcIdCopy(map);
      var elementType_9 = ElementType.IfcIdCopy(map);
      new IfcRampType(other, id, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
    }

    /// <summary>
    /// Adds identity and ownership to SameContent. Two copies with different GUIDs can therefore
    /// have the same content but not the same data.
    /// </summary>
    public override bool SameData(IIfcBase item) {
      if (!(item is IfcRampType other)) return false;
      if (GlobalId != other.GlobalId) return false;
      if (OwnerHistory != other.OwnerHistory) return false;
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item) {
      if (!(item is IfcRampType other)) return false;
      if (Name != other.Name) return false;
      if (Description != other.Description) return false;
      if (ApplicableOccurrence != other.ApplicableOccurrence) return false;
      // HasPropertySets uses the set comparison and RepresentationMaps the plain one.
      // ComputeContentHash pairs them with AddExpressSet and Add in the same way; changing one
      // side without the other would let equal content hash differently.
      if (!HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets)) return false;
      if (!RepresentationMaps.ContentEquals(other.RepresentationMaps)) return false;
      if (Tag != other.Tag) return false;
      if (ElementType != other.ElementType) return false;
      if (PredefinedType != other.PredefinedType) return false;
      return true;
    }
    /// <summary>
    /// Hashes the same attributes SameContent compares, in the same order, so objects that compare
    /// equal by content get the same hash.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcRampTypeEnum> predefinedType_10) {
      var crc = new Obtevia.Crc32();
      crc.Add(name_3);
      crc.Add(description_4);
      crc.Add(applicableOccurrence_5);
      crc.AddExpressSet(hasPropertySets_6);
      crc.Add(representationMaps_7);
      crc.Add(tag_8);
      crc.Add(elementType_9);
      // The state byte is hashed before the value, so an unset entry and a set one never hash
      // alike. A Null entry contributes only its state byte; a set entry adds a second byte
      // holding the enum's integer value.
      crc.Add((byte)predefinedType_10.Data);
      if (predefinedType_10.Data == DataEntry.Value) {
        crc.Add((byte)(int)predefinedType_10.Value);
      }
      return crc.Inverse;
    }
    /// <summary>
    /// A ramp type attaches to no other object as an add-on.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

    /// <summary>
    /// Unlike ComputeContentHash, this follows referenced ids through Database, so two objects
    /// pointing at equal but distinct records hash alike. The hash of this object's own add-ons,
    /// looked up by IfcId, is folded in last.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn) {
      var crc = new Obtevia.Crc32();
      crc.AddDeepHash(Database, Name, addOns);
      crc.AddDeepHash(Database, Description, addOns);
      crc.AddDeepHash(Database, ApplicableOccurrence, addOns);
      crc.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
      crc.AddDeepHash(Database, RepresentationMaps, addOns);
      crc.AddDeepHash(Database, Tag, addOns);
      crc.AddDeepHash(Database, ElementType, addOns);
      crc.Add((byte)PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value) {
        crc.Add((byte)(int)PredefinedType.Value);
      }
      // A null map or a missing entry both give null, which is then hashed as having no add-ons.
      var addOnsOfThis = addOns != null && addOns.TryGetValue(IfcId, out var ao) ? ao : null;
      crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsOfThis, addOns, true));
      return crc.Inverse;
    }

    /// <summary>
    /// Checks attributes in the same order and with the same set or list choice as DeepHash, so
    /// deep-equal objects hash alike. The two objects may live in different databases, and each is
    /// resolved against its own.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn) {
      if (!(item is IfcRampType other)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns)) return false;
      // Compared directly because the enum holds no reference to follow.
      if (PredefinedType != other.PredefinedType) return false;
      var addOnsOfThis = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var ao) ? ao : null;
      // Each side's add-ons are looked up in its own map under its own id, since the two ids need
      // not match across databases.
      var otherAddOnsOfThis = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var others) ? others : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, addOnsOfThis, thisAddOns, other.Database, otherAddOnsOfThis, itemAddOns, true);
    }
  } // IfcRampType
} // Ifc4x3Add2
