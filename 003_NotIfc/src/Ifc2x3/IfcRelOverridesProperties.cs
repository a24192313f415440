/*
 * Models a relationship in which a list of overriding property ids applies, on top of one relating
 * property definition, to a set of related objects, extending the base defines-by-properties
 * fields with that one list. The public constructor computes a content hash from every field
 * except GlobalId and OwnerHistory, hands it to the base through the private constructor, and then
 * registers the finished object in the database. Spawn, the text parser, AddCopyTo and
 * RespawnRelationship all create objects through that public constructor. Equality and hashing
 * come in two forms: a shallow form on raw ids (SameContent, ComputeContentHash) and a deep form
 * through the database and an add-on map (DeepHash, DeepEquals).
 */
using NotIfc;
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc2x3
{
  /// <summary>An IfcRelOverridesProperties is a type of IfcRelDefinesByProperties and is an objectified relationship between a set of properties and an object.</summary>
  public sealed class IfcRelOverridesProperties : IfcRelDefinesByProperties
  {
    /// <summary>Links to the properties that override the relating property definition for the related objects.</summary>
    public readonly Entry<ReadOnlyCollection<IfcId>> OverridingProperties;

    /// <summary>IfcClassId of IfcRelOverridesProperties</summary>
    public override IfcClassId ClassId() { return IfcClassId.IfcRelOverridesProperties; }

    /// <summary>Construct IfcRelOverridesProperties. Invalid ifcId or localId will be reported, but not fixed.</summary>
    public IfcRelOverridesProperties(
      IfcDatabase database,
      IfcId id,
      QGuid globalId_1,
      Entry<IfcId> ownerHistory_2,
      Entry<IfcId> name_3,
      Entry<IfcId> description_4,
      Entry<ReadOnlyCollection<IfcId>> relatedObjects_5,
      Entry<IfcId> relatingPropertyDefinition_6,
      Entry<ReadOnlyCollection<IfcId>> overridingProperties_7)
      : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingPropertyDefinition_6, overridingProperties_7, ComputeContentHash(name_3, description_4, relatedObjects_5, relatingPropertyDefinition_6, overridingProperties_7))
    {
      // AddToDatabase runs only after the constructor chain has set every field, including
      // OverridingProperties, so the object is registered fully built; the private constructor
      // does not register.
      AddToDatabase();
    }

    /// <summary>Construct IfcRelOverridesProperties. Invalid ifcId or localId will be reported, but not fixed.</summary>
    private IfcRelOverridesProperties(
      IfcDatabase database,
      IfcId id,
      QGuid globalId_1,
      Entry<IfcId> ownerHistory_2,
      Entry<IfcId> name_3,
      Entry<IfcId> description_4,
      Entry<ReadOnlyCollection<IfcId>> relatedObjects_5,
      Entry<IfcId> relatingPropertyDefinition_6,
      Entry<ReadOnlyCollection<IfcId>> overridingProperties_7,
      uint contentHash)
      : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingPropertyDefinition_6, contentHash)
    {
      // The contentHash passed to base was computed from this same value, so the field and the
      // hash stay consistent.
      OverridingProperties = overridingProperties_7;
    }

    /// <summary>Spawn IfcRelOverridesProperties</summary>
    public static IfcRelOverridesProperties Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingPropertyDefinition_6, Entry<ReadOnlyCollection<IfcId>> overridingProperties_7)
    {
      // An existing object with this guid throws before anything is built or registered.
      if (db.GetIfcIdForGuid(globalId_1) != null)
        throw new Exception("IfcRelOverridesProperties.Spawn : database already contains guid " + globalId_1.IfcGuid);
      // The new id is one past the current maximum, e.g. a maximum of 120 gives #121.
      return new IfcRelOverridesProperties(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingPropertyDefinition_6, overridingProperties_7);
    }

    /// <summary>Construct IfcRelOverridesProperties from the list of Ifc text strings.</summary>
    public static (bool, IfcBase) TryRelOverridesPropertiesFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      // parseOk turns false when any field fails, but parsing continues so every bad field is
      // reported and an object is still returned.
      bool parseOk = true;
      string dataValue;
      // data[0] is not read here because globalId arrives already parsed; a missing trailing field
      // is read as the Express unset marker "$" instead of raising an index error.
      dataValue = 1 < data.Count ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(dataValue, out Entry<IfcId> ownerHistory_2))
      {
        parseOk = false;
        Messages.Handle(Messages.Type.Error, "IfcRelOverridesProperties " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataValue);
        // A failed field falls back to a null entry holding IfcId.Null so construction can still
        // proceed.
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      dataValue = 2 < data.Count ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(dataValue, out Entry<IfcId> name_3))
      {
        parseOk = false;
        Messages.Handle(Messages.Type.Error, "IfcRelOverridesProperties " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataValue);
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      dataValue = 3 < data.Count ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(dataValue, out Entry<IfcId> description_4))
      {
        parseOk = false;
        Messages.Handle(Messages.Type.Error, "IfcRelOverridesProperties " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataValue);
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      dataValue = 4 < data.Count ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(dataValue, out Entry<ReadOnlyCollection<IfcId>> relatedObjects_5))
      {
        parseOk = false;
        Messages.Handle(Messages.Type.Error, "IfcRelOverridesProperties " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + dataValue);
        // Collection fields fall back to an empty collection rather than a null reference, so the
        // fallback entry still holds a usable collection.
        relatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }

      dataValue = 5 < data.Count ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(dataValue, out Entry<IfcId> relatingPropertyDefinition_6))
      {
        parseOk = false;
        Messages.Handle(Messages.Type.Error, "IfcRelOverridesProperties " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataValue);
        relatingPropertyDefinition_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      dataValue = 6 < data.Count ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(dataValue, out Entry<ReadOnlyCollection<IfcId>> overridingProperties_7))
      {
        parseOk = false;
        Messages.Handle(Messages.Type.Error, "IfcRelOverridesProperties " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + dataValue);
        overridingProperties_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      // The public constructor registers the object even when parseOk is false; the flag only
      // reports that some fields were replaced by fallbacks.
      return (parseOk, new IfcRelOverridesProperties(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingPropertyDefinition_6, overridingProperties_7));
    }

    /// <summary>Express text for all data. Valid Express text for a full property</summary>
    public override string ToString() => IfcId.ToIfcString() + "= IFCRELOVERRIDESPROPERTIES(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + RelatedObjects.ToIfcString() + "," + RelatingPropertyDefinition.ToIfcString() + "," + OverridingProperties.ToIfcString() + ");";

    /// <summary>Get id of relating object</summary>
    public override IfcId GetRelatingObjectId() => RelatingPropertyDefinition.Value;

    /// <summary>Get ids of relatedItem objects.</summary>
    public override IEnumerable<IfcId> GetRelatedObjectIds() { if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null) foreach (var id in RelatedObjects.Value.Where((IfcId id) => !id.IsNull)) yield return id; }

    /// <summary>Get all other Ids for objects that is reference by the resulting Express line.</summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // Ids from the base fields come first, then the overriding properties.
      foreach (var id in base.ReferencedIfcIds())
        yield return id;
      // An unset entry or a null collection yields nothing, and null ids inside the collection are
      // skipped.
      if (OverridingProperties.Data == DataEntry.Value && OverridingProperties.Value != null)
        foreach (var id in OverridingProperties.Value.Where((IfcId id) => !id.IsNull))
          yield return id;
    }

    /// <summary>Add copy to other IfcDatabase.</summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // Every id, this object's own included, is translated through map, so the copy refers to
      // objects in the other database; the GlobalId is kept as is.
      var ifcId = IfcId.IfcIdCopy(map);
      var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
      var name_3 = Name.IfcIdCopy(map);
      var description_4 = Description.IfcIdCopy(map);
      var relatedObjects_5 = RelatedObjects.IfcIdCopy(map);
      var relatingPropertyDefinition_6 = RelatingPropertyDefinition.IfcIdCopy(map);
      var overridingProperties_7 = OverridingProperties.IfcIdCopy(map);
      // The constructor registers the copy in other, so the returned reference is not needed.
      _ = new IfcRelOverridesProperties(other, ifcId, GlobalId, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingPropertyDefinition_6, overridingProperties_7);
    }

    /// <summary>Respawn IfcRelOverridesProperties if any is deprecated by replacing deprecated ids with null ids.</summary>
    public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
    {
      // Set when any list loses a deprecated id; only then is a replacement object created.
      bool addedReplacement = false;
      // Remove relationship if all entries have become null
      if (RelatedObjects.Data != DataEntry.Value || RelatedObjects.Value == null || RelatedObjects.Value.Count == 0 || RelatedObjects.Value.All(id => deprecations.Contains(id)))
      {
        // An unset, empty or fully deprecated related set leaves the relationship with nothing to
        // apply to, so it is deleted; IfcId.Null tells the caller it was removed, whereas null
        // means kept unchanged.
        Database.RemoveObject(IfcId);
        return IfcId.Null;
      }
      var relatedObjects_5 = RelatedObjects;
      // Example: related {#5,#6} with #6 deprecated becomes {#5}; if both were deprecated the
      // object was already removed above.
      if (RelatedObjects.Value.Any(id => deprecations.Contains(id)))
      {
        addedReplacement = true;
        relatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(RelatedObjects.Value.Where(id => !deprecations.Contains(id)).ToArray()));
      }
      // Remove relationship if RelatingPropertyDefinition.Value has become IfcId.Null
      if (RelatingPropertyDefinition.Data != DataEntry.Value || RelatingPropertyDefinition.Value.IsNull || deprecations.Contains(RelatingPropertyDefinition.Value))
      {
        // A missing, null or deprecated relating definition removes the whole relationship, even
        // if the related set was already filtered.
        Database.RemoveObject(IfcId);
        return IfcId.Null;
      }
      var overridingProperties_7 = OverridingProperties;
      // Overriding properties are filtered only when the entry holds a value; unlike the related
      // set, null ids are dropped here too, and an emptied list does not cause removal.
      if (OverridingProperties.Data == DataEntry.Value && OverridingProperties.Value.Any(id => deprecations.Contains(id)))
      {
        addedReplacement = true;
        overridingProperties_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(OverridingProperties.Value.Where(id => !id.IsNull && !deprecations.Contains(id)).ToArray()));
      }
      // Keep relationship unchanged if nothing was replaced
      if (!addedReplacement)
        return null;
      // Replace this with a new relationship
      Database.RemoveObject(IfcId);
      // The old object is removed, then a replacement with the next free id, the same GlobalId and
      // the filtered lists is registered; its id is returned so callers can redirect references.
      return new IfcRelOverridesProperties(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description,
        relatedObjects_5, RelatingPropertyDefinition, overridingProperties_7).IfcId;
    }

    /// <summary>Check if items has the same nominal value as this.</summary>
    public override bool SameData(IIfcBase item) => item is IfcRelOverridesProperties item_
      && GlobalId == item_.GlobalId
      && OwnerHistory == item_.OwnerHistory
      && SameContent(item_);

    /// <summary>Check if items has the same nominal value as this.</summary>
    public override bool SameContent(IIfcBase item) => item is IfcRelOverridesProperties item_
      && Name == item_.Name
      && Description == item_.Description
      && RelatedObjects.ContentEqualsExpressSet(item_.RelatedObjects)
      && RelatingPropertyDefinition == item_.RelatingPropertyDefinition
      && OverridingProperties.ContentEqualsExpressSet(item_.OverridingProperties);

    /// <summary>Compute the hash value of all content.</summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingPropertyDefinition_6, Entry<ReadOnlyCollection<IfcId>> overridingProperties_7)
    {
      // Covers the same fields SameContent compares, leaving out GlobalId and OwnerHistory; both
      // collections use the set variant, matching the set comparison in SameContent.
      var crc32 = new Crc32();
      crc32.Add(name_3);
      crc32.Add(description_4);
      crc32.AddExpressSet(relatedObjects_5);
      crc32.Add(relatingPropertyDefinition_6);
      crc32.AddExpressSet(overridingProperties_7);
      return crc32.Inverse;
    }

    /// <summary>Get ids of add-ons.</summary>
    public override IEnumerable<IfcId> AddOnTo() { if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null) return RelatedObjects.Value.Where(id => !id.IsNull); else return Enumerable.Empty<IfcId>(); }

    /// <summary>Deep hash from all fields.</summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      // Each field is hashed through the database and the add-on map rather than by raw id number.
      var crc32 = new Crc32();
      crc32.AddDeepHash(Database, Name, addOns);
      crc32.AddDeepHash(Database, Description, addOns);
      // RelatedObjects is the same set AddOnTo returns, so when this object is hashed as an add-on
      // of those objects it skips them rather than hashing its hosts again.
      if (!callAsAddOn)
        crc32.AddDeepHashExpressSet(Database, RelatedObjects, addOns);
      crc32.AddDeepHash(Database, RelatingPropertyDefinition, addOns);
      crc32.AddDeepHashExpressSet(Database, OverridingProperties, addOns);
      // Add-on
      crc32.Add(Database.DeepHashExpressSet((addOns != null && addOns.TryGetValue(IfcId, out var list)) ? list : null, addOns, true));
      return crc32.Inverse;
    }

    /// <summary>Deep equal to another item.</summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      // A null item or one of another class is unequal before any field is compared.
      if (item == null || !(item is IfcRelOverridesProperties item_))
        return false;
      if (!Database.DeepEquals(Name, thisAddOns, item_.Database, item_.Name, itemAddOns))
        return false;
      if (!Database.DeepEquals(Description, thisAddOns, item_.Database, item_.Description, itemAddOns))
        return false;
      // This mirrors DeepHash: RelatedObjects is compared only when not called as an add-on, so
      // objects that compare equal also hash alike.
      if (!callAsAddOn && !Database.DeepEqualsExpressSet(RelatedObjects, thisAddOns, item_.Database, item_.RelatedObjects, itemAddOns))
        return false;
      if (!Database.DeepEquals(RelatingPropertyDefinition, thisAddOns, item_.Database, item_.RelatingPropertyDefinition, itemAddOns))
        return false;
      // Overriding properties are compared as sets across the two databases; after that, each
      // side's add-on list, looked up by its own IfcId, is compared.
      if (!Database.DeepEqualsExpressSet(OverridingProperties, thisAddOns, item_.Database, item_.OverridingProperties, itemAddOns))
        return false;
      // Add-on
      return Database.DeepEqualsExpressSet((thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisList)) ? thisList : null, thisAddOns, item_.Database, (itemAddOns != null && itemAddOns.TryGetValue(item_.IfcId, out var itemList)) ? itemList : null, itemAddOns, true);
    }
  }
}
