/*
 * Represents an event type entity, with the process-type attributes from the base class plus a
 * predefined type, a trigger type and an optional user-defined trigger label, and manages it
 * inside an IfcDatabase. Objects are built in one of three ways: by Spawn, by parsing an
 * exchange-file argument list, or by copying into another database. In each case the public
 * constructor computes a content hash and registers the object. ToString writes the attributes
 * back in the same order the importer reads them. Content hash, SameContent, DeepHash and
 * DeepEquals all cover the same attributes, so equal content gives equal hashes.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
  /*
   * IFC SCHEMA:
   * ENTITY IfcEventType SUBTYPE OF (IfcTypeProcess);
   * 	PredefinedType : IfcEventTypeEnum;
   * 	EventTriggerType : IfcEventTriggerTypeEnum;
   * 	UserDefinedEventTriggerType : OPTIONAL IfcLabel;
   * DERIVE
   * 	SELF\IfcRoot.Name : IfcLabel := NVL(SELF\IfcProcess.Name, NVL(SELF\IfcObjectDefinition.ObjectType, NVL(SELF\IfcTypeObject.Tag, SELF\IfcTypeProcess.PredefinedType)));
   * WHERE
   * 	WR21 : (EventTriggerType = IfcEventTriggerTypeEnum.USERDEFINED) XOR (NOT EXISTS(UserDefinedEventTriggerType));
   * END_ENTITY;
   */

  public sealed class IfcEventType : IfcTypeProcess
  {
    // attributes

    public readonly Entry<IfcEventTypeEnum> PredefinedType;
    /// <summary>
    /// Both enum attributes are stored by value, not as references to other objects, so
    /// ReferencedIfcIds and AddCopyTo leave them alone.
    /// </summary>
    public readonly Entry<IfcEventTriggerTypeEnum> EventTriggerType;
    /// <summary>
    /// Unlike the two enums, this attribute holds an id and is followed when references are listed,
    /// copied, or deep-hashed.
    /// </summary>
    public readonly Entry<IfcId> UserDefinedEventTriggerType;

    // implement IfcBase

    public override IfcClassId ClassId() { return IfcClassId.IfcEventType; }
    /// <summary>
    /// Public entry point used by import, Spawn and AddCopyTo: it computes the content hash from
    /// the content attributes, chains to the private constructor, and then registers the object.
    /// </summary>
    public IfcEventType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<IfcId> identification_7, Entry<IfcId> longDescription_8, Entry<IfcId> processType_9, Entry<IfcEventTypeEnum> predefinedType_10, Entry<IfcEventTriggerTypeEnum> eventTriggerType_11, Entry<IfcId> userDefinedEventTriggerType_12) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, processType_9, predefinedType_10, eventTriggerType_11, userDefinedEventTriggerType_12, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, processType_9, predefinedType_10, eventTriggerType_11, userDefinedEventTriggerType_12))
    {
      // Runs after the private constructor has set every field, so the object is complete before
      // it is added to the database.
      AddToDatabase();
    }
    /// <summary>
    /// Sets fields only and does not register the object; the base class receives the shared
    /// attributes and the precomputed hash.
    /// </summary>
    private IfcEventType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<IfcId> identification_7, Entry<IfcId> longDescription_8, Entry<IfcId> processType_9, Entry<IfcEventTypeEnum> predefinedType_10, Entry<IfcEventTriggerTypeEnum> eventTriggerType_11, Entry<IfcId> userDefinedEventTriggerType_12, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, processType_9, contentHash)
    {
      this.PredefinedType = predefinedType_10;
      this.EventTriggerType = eventTriggerType_11;
      this.UserDefinedEventTriggerType = userDefinedEventTriggerType_12;
    }

    // factory

    public static IfcEventType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<IfcId> identification_7, Entry<IfcId> longDescription_8, Entry<IfcId> processType_9, Entry<IfcEventTypeEnum> predefinedType_10, Entry<IfcEventTriggerTypeEnum> eventTriggerType_11, Entry<IfcId> userDefinedEventTriggerType_12)
    {
      // Global ids must be unique in a database, so a second object with the same guid is rejected
      // by throwing rather than being merged.
      if (db.GetIfcIdForGuid(globalId_1).HasValue)
        throw new Exception("IfcEventType.Spawn : database already contains guid " + globalId_1.IfcGuid);
      // The new id is one past the current maximum, for example 42 when the highest id is 41. The
      // public constructor adds the object to the database.
      return new IfcEventType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, processType_9, predefinedType_10, eventTriggerType_11, userDefinedEventTriggerType_12);
    }

    // import

    public static (bool IsValid, IfcBase Item) TryEventTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      // Becomes false once any attribute fails to parse. The object is still built and registered
      // either way, and the flag is returned to the caller.
      bool valid = true;
      string c;
      // data[0] is not read here, because the global id arrives as globalId_1. A missing trailing
      // argument is treated as "$", so a short list yields unset entries instead of an index
      // error.
      c = 1 < data.Count ? data[1] : "$";
      Entry<IfcId> fromOwnerHistory_2;
      // Each failed parse logs an error naming this object's id and the text it could not read,
      // then falls back to a Null entry so construction can continue.
      if (!ImportIO.TryFromIfcString(c, out fromOwnerHistory_2)) { valid = false; Messages.Handle(Messages.Type.Error, "IfcEventType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + c); fromOwnerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      c = 2 < data.Count ? data[2] : "$";
      Entry<IfcId> fromName_3;
      if (!ImportIO.TryFromIfcString(c, out fromName_3)) { valid = false; Messages.Handle(Messages.Type.Error, "IfcEventType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + c); fromName_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      c = 3 < data.Count ? data[3] : "$";
      Entry<IfcId> fromDescription_4;
      if (!ImportIO.TryFromIfcString(c, out fromDescription_4)) { valid = false; Messages.Handle(Messages.Type.Error, "IfcEventType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + c); fromDescription_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      c = 4 < data.Count ? data[4] : "$";
      Entry<IfcId> fromApplicableOccurrence_5;
      if (!ImportIO.TryFromIfcString(c, out fromApplicableOccurrence_5)) { valid = false; Messages.Handle(Messages.Type.Error, "IfcEventType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + c); fromApplicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      c = 5 < data.Count ? data[5] : "$";
      Entry<ReadOnlyCollection<IfcId>> fromHasPropertySets_6;
      // The set attribute falls back to an empty id collection instead of a null collection.
      if (!ImportIO.TryFromIfcString(c, out fromHasPropertySets_6)) { valid = false; Messages.Handle(Messages.Type.Error, "IfcEventType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + c); fromHasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
      c = 6 < data.Count ? data[6] : "$";
      Entry<IfcId> fromIdentification_7;
      if (!ImportIO.TryFromIfcString(c, out fromIdentification_7)) { valid = false; Messages.Handle(Messages.Type.Error, "IfcEventType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + c); fromIdentification_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      c = 7 < data.Count ? data[7] : "$";
      Entry<IfcId> fromLongDescription_8;
      if (!ImportIO.TryFromIfcString(c, out fromLongDescription_8)) { valid = false; Messages.Handle(Messages.Type.Error, "IfcEventType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + c); fromLongDescription_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      c = 8 < data.Count ? data[8] : "$";
      Entry<IfcId> fromProcessType_9;
      if (!ImportIO.TryFromIfcString(c, out fromProcessType_9)) { valid = false; Messages.Handle(Messages.Type.Error, "IfcEventType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + c); fromProcessType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      c = 9 < data.Count ? data[9] : "$";
      Entry<IfcEventTypeEnum> fromPredefinedType_10;
      // Enum attributes fall back to the NULL member of their enum when parsing fails.
      if (!ImportIO.TryFromIfcString(c, out fromPredefinedType_10)) { valid = false; Messages.Handle(Messages.Type.Error, "IfcEventType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcEventTypeEnum> from " + c); fromPredefinedType_10 = new Entry<IfcEventTypeEnum>(DataEntry.Null, IfcEventTypeEnum.NULL); }
      c = 10 < data.Count ? data[10] : "$";
      Entry<IfcEventTriggerTypeEnum> fromEventTriggerType_11;
      if (!ImportIO.TryFromIfcString(c, out fromEventTriggerType_11)) { valid = false; Messages.Handle(Messages.Type.Error, "IfcEventType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcEventTriggerTypeEnum> from " + c); fromEventTriggerType_11 = new Entry<IfcEventTriggerTypeEnum>(DataEntry.Null, IfcEventTriggerTypeEnum.NULL); }
      c = 11 < data.Count ? data[11] : "$";
      Entry<IfcId> fromUserDefinedEventTriggerType_12;
      if (!ImportIO.TryFromIfcString(c, out fromUserDefinedEventTriggerType_12)) { valid = false; Messages.Handle(Messages.Type.Error, "IfcEventType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + c); fromUserDefinedEventTriggerType_12 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      // The public constructor is used here, so the parsed object is hashed and added to the
      // database even when valid is false.
      return (valid, new IfcEventType(database, id, globalId_1, fromOwnerHistory_2, fromName_3, fromDescription_4, fromApplicableOccurrence_5, fromHasPropertySets_6, fromIdentification_7, fromLongDescription_8, fromProcessType_9, fromPredefinedType_10, fromEventTriggerType_11, fromUserDefinedEventTriggerType_12));
    }

    // export

    public override string ToString()
    {
      // Id-valued attributes that may hold a select are written through SelectToIfcString with the
      // database, while GlobalId, OwnerHistory, the property-set list and the enums are written
      // directly. The field order matches the import indexes 1 to 11.
      return ImportIO.ToIfcString(this.IfcId) + "= IFCEVENTTYPE(" +
        global::ImportIO.ToIfcString(this.GlobalId) + "," +
        ImportIO.ToIfcString(this.OwnerHistory) + "," +
        ImportIO.SelectToIfcString(this.Name, this.Database) + "," +
        ImportIO.SelectToIfcString(this.Description, this.Database) + "," +
        ImportIO.SelectToIfcString(this.ApplicableOccurrence, this.Database) + "," +
        ImportIO.ToIfcString(this.HasPropertySets) + "," +
        ImportIO.SelectToIfcString(this.Identification, this.Database) + "," +
        ImportIO.SelectToIfcString(this.LongDescription, this.Database) + "," +
        ImportIO.SelectToIfcString(this.ProcessType, this.Database) + "," +
        ImportIO.ToIfcString(this.PredefinedType) + "," +
        ImportIO.ToIfcString(this.EventTriggerType) + "," +
        ImportIO.SelectToIfcString(this.UserDefinedEventTriggerType, this.Database) +
        ");";
    }

    // referenced ifc_ids

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // Yields the base-class references first, then this type's single extra reference.
      foreach (var id in base.ReferencedIfcIds())
        yield return id;
      // Only an entry that holds a value and a non-null id counts as a reference, so unset entries
      // or Null ids produce nothing.
      if (this.UserDefinedEventTriggerType.Data == DataEntry.Value) { var id = this.UserDefinedEventTriggerType.Value; if (!id.IsNull) yield return this.UserDefinedEventTriggerType.Value; }
    }

    // copying

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // Every id-valued attribute, including this object's own id, is translated through map, so
      // references point at the matching objects in the other database.
      var ifcId = this.IfcId.IfcIdCopy(map);
      var ownerHistory_2 = this.OwnerHistory.IfcIdCopy(map);
      var name_3 = this.Name.IfcIdCopy(map);
      var description_4 = this.Description.IfcIdCopy(map);
      var applicableOccurrence_5 = this.ApplicableOccurrence.IfcIdCopy(map);
      var hasPropertySets_6 = this.HasPropertySets.IfcIdCopy(map);
      var identification_7 = this.Identification.IfcIdCopy(map);
      var longDescription_8 = this.LongDescription.IfcIdCopy(map);
      var processType_9 = this.ProcessType.IfcIdCopy(map);
      var userDefinedEventTriggerType_12 = this.UserDefinedEventTriggerType.IfcIdCopy(map);
      // GlobalId and the two enums are carried over unchanged. Because the public constructor is
      // used, the copy registers itself in other and nothing is returned.
      new IfcEventType(other, ifcId, this.GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, processType_9, this.PredefinedType, this.EventTriggerType, userDefinedEventTriggerType_12);
    }

    // comparing

    public override bool SameData(IIfcBase item)
    {
      if (item == null) return false;
      if (!(item is IfcEventType other)) return false;
      // GlobalId and OwnerHistory are compared only here, on top of SameContent. Two objects with
      // different guids can therefore still have the same content.
      if (this.GlobalId != other.GlobalId) return false;
      if (this.OwnerHistory != other.OwnerHistory) return false;
      return SameContent(other);
    }
    public override bool SameContent(IIfcBase item)
    {
      if (item == null) return false;
      if (!(item is IfcEventType other)) return false;
      if (this.Name != other.Name) return false;
      if (this.Description != other.Description) return false;
      if (this.ApplicableOccurrence != other.ApplicableOccurrence) return false;
      // The property-set list is compared with the set comparison instead of !=, in line with
      // AddExpressSet in the hash.
      if (!this.HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets)) return false;
      if (this.Identification != other.Identification) return false;
      if (this.LongDescription != other.LongDescription) return false;
      if (this.ProcessType != other.ProcessType) return false;
      if (this.PredefinedType != other.PredefinedType) return false;
      if (this.EventTriggerType != other.EventTriggerType) return false;
      if (this.UserDefinedEventTriggerType != other.UserDefinedEventTriggerType) return false;
      return true;
    }
    /// <summary>
    /// Covers exactly the attributes that SameContent compares and leaves out GlobalId and
    /// OwnerHistory, so objects that differ only in identity share a hash.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<IfcId> identification_7, Entry<IfcId> longDescription_8, Entry<IfcId> processType_9, Entry<IfcEventTypeEnum> predefinedType_10, Entry<IfcEventTriggerTypeEnum> eventTriggerType_11, Entry<IfcId> userDefinedEventTriggerType_12)
    {
      var c = new Crc32();
      c.Add(name_3);
      c.Add(description_4);
      c.Add(applicableOccurrence_5);
      c.AddExpressSet(hasPropertySets_6);
      c.Add(identification_7);
      c.Add(longDescription_8);
      c.Add(processType_9);
      // The Data flag goes in first and the enum byte follows only when a value is present. An
      // unset entry and a set one therefore hash differently, and the content of an unset entry
      // does not matter.
      c.Add((byte)predefinedType_10.Data);
      if (predefinedType_10.Data == DataEntry.Value) c.Add((byte)predefinedType_10.Value);
      c.Add((byte)eventTriggerType_11.Data);
      if (eventTriggerType_11.Data == DataEntry.Value) c.Add((byte)eventTriggerType_11.Value);
      c.Add(userDefinedEventTriggerType_12);
      // The result is taken from Inverse after all attributes are added.
      return c.Inverse;
    }

    // deep hash and comparison

    public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
    /// <summary>
    /// Unlike the content hash, this follows referenced objects through the database, so two
    /// objects with equal referenced content hash alike even when their ids differ.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var c = new Crc32();
      c.AddDeepHash(this.Database, this.Name, addOns);
      c.AddDeepHash(this.Database, this.Description, addOns);
      c.AddDeepHash(this.Database, this.ApplicableOccurrence, addOns);
      c.AddDeepHashExpressSet(this.Database, this.HasPropertySets, addOns);
      c.AddDeepHash(this.Database, this.Identification, addOns);
      c.AddDeepHash(this.Database, this.LongDescription, addOns);
      c.AddDeepHash(this.Database, this.ProcessType, addOns);
      // Enums are not references, so they are hashed as flag plus value in the same way as in
      // ComputeContentHash.
      c.Add((byte)PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value) c.Add((byte)PredefinedType.Value);
      c.Add((byte)EventTriggerType.Data);
      if (EventTriggerType.Data == DataEntry.Value) c.Add((byte)EventTriggerType.Value);
      c.AddDeepHash(this.Database, this.UserDefinedEventTriggerType, addOns);
      List<IfcId> thisAddOns; List<IfcId> IfcIds;
      // The add-on list for this id is null when addOns is null or has no entry for it.
      thisAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out IfcIds) ? IfcIds : null;
      // The ids attached to this object through addOns are hashed as a set and folded into the
      // result.
      c.Add(this.Database.DeepHashExpressSet(thisAddOns, addOns, true));
      return c.Inverse;
    }
    /// <summary>
    /// Mirrors DeepHash attribute by attribute: referenced attributes are compared through both
    /// databases, and enums are compared directly.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null) return false;
      if (!(item is IfcEventType other)) return false;
      if (!this.Database.DeepEquals(this.Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
      if (!this.Database.DeepEquals(this.Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
      if (!this.Database.DeepEquals(this.ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns)) return false;
      if (!this.Database.DeepEqualsExpressSet(this.HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns)) return false;
      if (!this.Database.DeepEquals(this.Identification, thisAddOns, other.Database, other.Identification, itemAddOns)) return false;
      if (!this.Database.DeepEquals(this.LongDescription, thisAddOns, other.Database, other.LongDescription, itemAddOns)) return false;
      if (!this.Database.DeepEquals(this.ProcessType, thisAddOns, other.Database, other.ProcessType, itemAddOns)) return false;
      if (this.PredefinedType != other.PredefinedType) return false;
      if (this.EventTriggerType != other.EventTriggerType) return false;
      if (!this.Database.DeepEquals(this.UserDefinedEventTriggerType, thisAddOns, other.Database, other.UserDefinedEventTriggerType, itemAddOns)) return false;
      List<IfcId> thisIfcIds; List<IfcId> itemIfcIds;
      // Each side looks up its own add-ons by its own id, because the two objects may live in
      // different databases with different ids.
      thisIfcIds = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var iids) ? iids : null;
      itemIfcIds = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var iiito) ? iiito : null;
      // The result is decided last by comparing the two add-on sets. Null lists come from absent
      // dictionaries or missing entries.
      return this.Database.DeepEqualsExpressSet(thisIfcIds, thisAddOns, other.Database, itemIfcIds, itemAddOns, true);
    }
  }
}
