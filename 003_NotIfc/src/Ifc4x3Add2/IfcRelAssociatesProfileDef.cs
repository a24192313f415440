/*
 * Models an IFC relationship that ties a set of related objects to one profile definition id, held
 * in an IfcDatabase. New instances come from Spawn, from TryRelAssociatesProfileDefFromIfcString
 * when importing STEP data, or from AddCopyTo when copying into another database. Each of these
 * goes through the public constructor, which hashes the content and adds the object to its
 * database. SameData and SameContent compare stored fields directly, while DeepHash and DeepEquals
 * resolve references and include add-ons. RespawnRelationship prunes deprecated related ids or
 * deletes the relationship.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
namespace NotIfc.Ifc4x3Add2
{
  /// <summary>
  /// Unlike IfcRelAssociatesMaterial, it implements no extra interface and has no typed accessor
  /// for the relating side. RelatingProfileDef is used as a plain id.
  /// </summary>
  public sealed class IfcRelAssociatesProfileDef : IfcRelAssociates
  {
    /// <summary>
    /// The carried id is treated as a reference only when Data is DataEntry.Value.
    /// </summary>
    public readonly Entry<IfcId> RelatingProfileDef;
    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcRelAssociatesProfileDef;
    }
    /// <summary>
    /// The hash leaves out GlobalId and OwnerHistory, so two relationships with different
    /// identities but the same content hash alike.
    /// </summary>
    public IfcRelAssociatesProfileDef(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingProfileDef_6)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingProfileDef_6, ComputeContentHash(name_3, description_4, relatedObjects_5, relatingProfileDef_6))
    {
      // Registration happens only after the private constructor has stored RelatingProfileDef, so
      // the database never receives a half-built object.
      AddToDatabase();
    }
    private IfcRelAssociatesProfileDef(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingProfileDef_6, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, contentHash)
    {
      RelatingProfileDef = relatingProfileDef_6;
    }
    /// <summary>
    /// Throws if globalId_1 already exists in db. The new id is MaxIfcId()+1, so with #57 as the
    /// highest id the object becomes #58.
    /// </summary>
    public static IfcRelAssociatesProfileDef Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingProfileDef_6)
    {
      if (db.GetIfcIdForGuid(globalId_1).HasValue)
      {
        throw new Exception("IfcRelAssociatesProfileDef.Spawn : database already contains guid " + globalId_1.IfcGuid);
      }
      return new IfcRelAssociatesProfileDef(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingProfileDef_6);
    }
    /// <summary>
    /// Reads five attributes from data by position, and absent positions become '$', the STEP unset
    /// marker. Each failed parse logs a warning, stores a Null entry and sets success to false
    /// without stopping. A partly filled object is still created and registered.
    /// </summary>
    public static (bool Success, IfcBase Result) TryRelAssociatesProfileDefFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      var success = true;
      var ifcString_3 = data.Count > 1 ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(ifcString_3, out Entry<IfcId> name_3))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcRelAssociatesProfileDef " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ifcString_3);
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      var ifcString_4 = data.Count > 2 ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(ifcString_4, out Entry<IfcId> description_4))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcRelAssociatesProfileDef " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ifcString_4);
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      var ifcString_5 = data.Count > 3 ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(ifcString_5, out Entry<IfcId> ownerHistory_2))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcRelAssociatesProfileDef " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ifcString_5);
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      var ifcString_6 = data.Count > 4 ? data[4] : "$";
      // The related list is resolved as a SELECT against the database. On failure it becomes a
      // Null entry wrapping the shared empty collection.
      if (!ImportIO.TrySelectFromIfcString(ifcString_6, database, out Entry<ReadOnlyCollection<IfcId>> relatedObjects_5))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcRelAssociatesProfileDef " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + ifcString_6);
        relatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      var ifcString_7 = data.Count > 5 ? data[5] : "$";
      // RelatingProfileDef is parsed as a plain id, not a SELECT, which matches ToString writing
      // it with ToIfcString.
      if (!ImportIO.TryFromIfcString(ifcString_7, out Entry<IfcId> relatingProfileDef_6))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcRelAssociatesProfileDef " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ifcString_7);
        relatingProfileDef_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      // Arguments are positional: the value parsed from data[1] fills OwnerHistory, data[2] fills
      // Name and data[3] fills Description, the same order ToString emits.
      return (success, new IfcRelAssociatesProfileDef(database, id, globalId_1, name_3, description_4, ownerHistory_2, relatedObjects_5, relatingProfileDef_6));
    }
    /// <summary>
    /// Emits the STEP line in the order GlobalId, OwnerHistory, Name, Description, RelatedObjects,
    /// RelatingProfileDef. Only Name, Description and RelatedObjects take the database.
    /// </summary>
    public override string ToString()
    {
      return IfcId.ToIfcString()
        + "= IFCRELASSOCIATESPROFILEDEF("
        + GlobalId.ToIfcString() + ","
        + OwnerHistory.ToIfcString() + ","
        + Name.SelectToIfcString(Database) + ","
        + Description.SelectToIfcString(Database) + ","
        + RelatedObjects.SelectToIfcString(Database) + ","
        + RelatingProfileDef.ToIfcString() + ");";
    }
    /// <summary>
    /// Returns the raw id without looking at Data, so an unset entry still yields whatever id it
    /// carries.
    /// </summary>
    public override IfcId GetRelatingObjectId()
    {
      return RelatingProfileDef.Value;
    }
    /// <summary>
    /// Yields related ids lazily, skipping null ones, and yields nothing when the list is unset or
    /// null.
    /// </summary>
    public override IEnumerable<IfcId> GetRelatedObjectIds()
    {
      if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null)
      {
        foreach (var id in RelatedObjects.Value.Where(id => !id.IsNull))
        {
          yield return id;
        }
      }
    }
    /// <summary>
    /// Adds RelatingProfileDef after the base references, but only if it is set and non-null.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      foreach (var item in base.ReferencedIfcIds())
      {
        yield return item;
      }
      if (RelatingProfileDef.Data == DataEntry.Value)
      {
        var id = RelatingProfileDef.Value;
        if (!id.IsNull)
        {
          yield return RelatingProfileDef.Value;
        }
      }
    }
    /// <summary>
    /// Remaps this object's id and every referenced id through map, keeps GlobalId, and builds the
    /// copy in other. The constructor registers the copy there, so no return value is needed.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var copyId = IfcId.IfcIdCopy(map);
      var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
      var name_3 = Name.IfcIdCopy(map);
      var description_4 = Description.IfcIdCopy(map);
      var relatedObjects_5 = RelatedObjects.IfcIdCopy(map);
      var relatingProfileDef_6 = RelatingProfileDef.IfcIdCopy(map);
      var newIfcDataStorage = new IfcRelAssociatesProfileDef(other, copyId, GlobalId, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingProfileDef_6);
    }
    /// <summary>
    /// Three outcomes: null means left as is, IfcId.Null means removed, and any other id is the
    /// rebuilt replacement. With related [#3,#4] and deprecations {#4}, it rebuilds with [#3].
    /// Deprecations {#3,#4} remove it. Deprecations {#8} return null unless the profile is #8, in
    /// which case it is removed.
    /// </summary>
    public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
    {
      var atLeastOneValid = false;
      // No usable related id remains, so the relationship is deleted.
      if (RelatedObjects.Data != DataEntry.Value || RelatedObjects.Value == null || RelatedObjects.Value.Count == 0 || RelatedObjects.Value.All(id => deprecations.Contains(id)))
      {
        Database.RemoveObject(IfcId);
        return IfcId.Null;
      }
      var relatedObjects = RelatedObjects;
      // Filtering happens only when a deprecated id is present, and atLeastOneValid is set here
      // and nowhere else.
      if (RelatedObjects.Value.Any(id => deprecations.Contains(id)))
      {
        relatedObjects = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(RelatedObjects.Value.Where(id => !deprecations.Contains(id)).ToArray()));
        atLeastOneValid = true;
      }
      // A missing, null or deprecated profile definition deletes the relationship even if some
      // related ids survive the filter.
      if (RelatingProfileDef.Data != DataEntry.Value || RelatingProfileDef.Value.IsNull || deprecations.Contains(RelatingProfileDef.Value))
      {
        Database.RemoveObject(IfcId);
        return IfcId.Null;
      }
      // No related id was dropped and the profile is intact, so the existing object stays.
      if (!atLeastOneValid)
      {
        return null;
      }
      // The old object is removed first, then the replacement is built with a fresh id, the same
      // GlobalId and the other fields unchanged.
      Database.RemoveObject(IfcId);
      var newIfcDataStorage = new IfcRelAssociatesProfileDef(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, relatedObjects, RelatingProfileDef);
      return newIfcDataStorage.IfcId;
    }
    /// <summary>
    /// Requires matching GlobalId and OwnerHistory before comparing content.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      if (item != null)
      {
        if (item is IfcRelAssociatesProfileDef other)
        {
          if (GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory)
          {
            return SameContent(other);
          }
        }
      }
      return false;
    }
    /// <summary>
    /// Checks exactly the fields the content hash covers, comparing RelatedObjects as a set, so
    /// this method and ComputeContentHash must change together.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item != null)
      {
        if (item is IfcRelAssociatesProfileDef other)
        {
          if (Name == other.Name && Description == other.Description && RelatedObjects.ContentEqualsExpressSet(other.RelatedObjects))
          {
            return RelatingProfileDef == other.RelatingProfileDef;
          }
        }
      }
      return false;
    }
    /// <summary>
    /// Fixed-order CRC-32 of the content fields. RelatedObjects uses the set form to agree with
    /// ContentEqualsExpressSet.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingProfileDef_6)
    {
      var crc = new Crc32();
      crc.Add(name_3);
      crc.Add(description_4);
      crc.AddExpressSet(relatedObjects_5);
      crc.Add(relatingProfileDef_6);
      return crc.Inverse;
    }
    /// <summary>
    /// Returns the non-null related ids as the objects this relationship attaches to, or an empty
    /// sequence.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo()
    {
      if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null)
      {
        return RelatedObjects.Value.Where(id => !id.IsNull);
      }
      else
      {
        return Enumerable.Empty<IfcId>();
      }
    }
    /// <summary>
    /// Combines deep hashes of Name, Description, RelatedObjects and RelatingProfileDef, then of
    /// this object's add-ons as a set. RelatedObjects is left out when callAsAddOn is true; those
    /// are the same ids AddOnTo reports as hosts. A null addOns map is tolerated.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var crc = new Crc32();
      crc.AddDeepHash(Database, Name, addOns);
      crc.AddDeepHash(Database, Description, addOns);
      if (!callAsAddOn)
      {
        crc.AddDeepHashExpressSet(Database, RelatedObjects, addOns);
      }
      crc.AddDeepHash(Database, RelatingProfileDef, addOns);
      List<IfcId> addOnItems = null;
      addOns?.TryGetValue(IfcId, out addOnItems);
      crc.Add(Database.DeepHashExpressSet(addOnItems, addOns, true));
      return crc.Inverse;
    }
    /// <summary>
    /// Follows DeepHash field by field and stops at the first mismatch. It finishes by comparing
    /// the add-on lists each side has under its own id.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (!(item is IfcRelAssociatesProfileDef other)) return false;
      if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
      if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
      if (!callAsAddOn)
      {
        if (!Database.DeepEqualsExpressSet(RelatedObjects, thisAddOns, other.Database, other.RelatedObjects, itemAddOns)) return false;
      }
      if (!Database.DeepEquals(RelatingProfileDef, thisAddOns, other.Database, other.RelatingProfileDef, itemAddOns)) return false;
      List<IfcId> addOnItems = null;
      thisAddOns?.TryGetValue(IfcId, out addOnItems);
      List<IfcId> otherAddOnItems = null;
      itemAddOns?.TryGetValue(other.IfcId, out otherAddOnItems);
      return Database.DeepEqualsExpressSet(addOnItems, thisAddOns, other.Database, otherAddOnItems, itemAddOns, true);
    }
  }
}
