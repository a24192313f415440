/*
 * Represents an IFC relationship that links a set of related objects to one material entry, stored
 * by id in an IfcDatabase. Instances come from three paths: Spawn for new objects with a fresh id,
 * the STEP-string importer for parsed data, and AddCopyTo for copies into another database. Each
 * path ends in the public constructor, which hashes the content fields and registers the object.
 * SameData adds identity fields to SameContent, while DeepHash and DeepEquals follow references
 * through the database and include add-ons. RespawnRelationship rebuilds or deletes the
 * relationship when some referenced ids are deprecated.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
namespace NotIfc.Ifc4x3Add2
{
  /// <summary>
  /// Sealed leaf class: the relating side is a single id, while GlobalId, OwnerHistory, Name,
  /// Description and RelatedObjects are handed to the base class.
  /// </summary>
  public sealed class IfcRelAssociatesMaterial : IfcRelAssociates, IRelAssociatesMaterial
  {
    /// <summary>
    /// Entry pairs a data state with an IfcId, and the lookups below treat the id as a reference
    /// only when Data is DataEntry.Value.
    /// </summary>
    public readonly Entry<IfcId> RelatingMaterial;
    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcRelAssociatesMaterial;
    }
    /// <summary>
    /// Resolves the id through the database. It yields null when the entry is not set to a value,
    /// or when the stored object does not implement IMaterialSelect, because 'as' returns null on a
    /// failed cast.
    /// </summary>
    public IMaterialSelect GetRelatingMaterial
    {
      get
      {
        if (RelatingMaterial.Data != DataEntry.Value)
        {
          return null;
        }
        return Database.GetObject(RelatingMaterial.Value) as IMaterialSelect;
      }
    }
    /// <summary>
    /// The content hash is computed from Name, Description, RelatedObjects and RelatingMaterial
    /// before chaining, so GlobalId and OwnerHistory never affect it.
    /// </summary>
    public IfcRelAssociatesMaterial(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingMaterial_6)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingMaterial_6, ComputeContentHash(name_3, description_4, relatedObjects_5, relatingMaterial_6))
    {
      // This runs after the private constructor has assigned RelatingMaterial, so the object is
      // complete when it is added to the database. The constructions in AddCopyTo and
      // RespawnRelationship register themselves the same way.
      AddToDatabase();
    }
    private IfcRelAssociatesMaterial(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingMaterial_6, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, contentHash)
    {
      RelatingMaterial = relatingMaterial_6;
    }
    /// <summary>
    /// Rejects a GlobalId already present in db with a plain Exception. Otherwise the new id is one
    /// above the current maximum: a database whose highest id is #120 gives #121.
    /// </summary>
    public static IfcRelAssociatesMaterial Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingMaterial_6)
    {
      if (db.GetIfcIdForGuid(globalId_1).HasValue)
      {
        throw new Exception("IfcRelAssociatesMaterial.Spawn : database already contains guid " + globalId_1.IfcGuid);
      }
      return new IfcRelAssociatesMaterial(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingMaterial_6);
    }
    /// <summary>
    /// Each field is read from a fixed position in data, and a missing position counts as '$', the
    /// STEP marker for an unset value. A parse failure logs a warning, stores a Null entry and
    /// clears success. Parsing still continues and the object is still built and added to the
    /// database, so callers get a partial result along with the false flag.
    /// </summary>
    public static (bool Success, IfcBase Result) TryRelAssociatesMaterialFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      var success = true;
      var ifcString_3 = data.Count > 1 ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(ifcString_3, out Entry<IfcId> name_3))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcRelAssociatesMaterial " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ifcString_3);
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      var ifcString_4 = data.Count > 2 ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(ifcString_4, out Entry<IfcId> description_4))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcRelAssociatesMaterial " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ifcString_4);
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      var ifcString_5 = data.Count > 3 ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(ifcString_5, out Entry<IfcId> ownerHistory_2))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcRelAssociatesMaterial " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ifcString_5);
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      var ifcString_6 = data.Count > 4 ? data[4] : "$";
      // RelatedObjects is parsed as a SELECT list resolved against the database. On failure it
      // falls back to a Null entry holding the shared empty collection, not a null reference.
      if (!ImportIO.TrySelectFromIfcString(ifcString_6, database, out Entry<ReadOnlyCollection<IfcId>> relatedObjects_5))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcRelAssociatesMaterial " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + ifcString_6);
        relatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      var ifcString_7 = data.Count > 5 ? data[5] : "$";
      // RelatingMaterial is also parsed as a SELECT with the database, unlike the plain id parsing
      // used for the first three fields.
      if (!ImportIO.TrySelectFromIfcString(ifcString_7, database, out Entry<IfcId> relatingMaterial_6))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcRelAssociatesMaterial " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + ifcString_7);
        relatingMaterial_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      // Arguments go in by position, not by variable name. The value read from data[1] fills
      // OwnerHistory, data[2] fills Name and data[3] fills Description, the order ToString writes
      // them in.
      return (success, new IfcRelAssociatesMaterial(database, id, globalId_1, name_3, description_4, ownerHistory_2, relatedObjects_5, relatingMaterial_6));
    }
    /// <summary>
    /// Writes the STEP instance line in attribute order. GlobalId and OwnerHistory are written
    /// directly, and the remaining fields go through SelectToIfcString with the database.
    /// </summary>
    public override string ToString()
    {
      return IfcId.ToIfcString()
        + "= IFCRELASSOCIATESMATERIAL("
        + GlobalId.ToIfcString() + ","
        + OwnerHistory.ToIfcString() + ","
        + Name.SelectToIfcString(Database) + ","
        + Description.SelectToIfcString(Database) + ","
        + RelatedObjects.SelectToIfcString(Database) + ","
        + RelatingMaterial.SelectToIfcString(Database) + ");";
    }
    /// <summary>
    /// Returns the stored id without checking Data, so for an unset entry the result is whatever id
    /// the entry carries, such as IfcId.Null from the importer's fallback.
    /// </summary>
    public override IfcId GetRelatingObjectId()
    {
      return RelatingMaterial.Value;
    }
    /// <summary>
    /// Lazily yields the non-null related ids. An unset or null collection yields nothing.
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
    /// Base references come first, then RelatingMaterial when it is set and not null.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      foreach (var item in base.ReferencedIfcIds())
      {
        yield return item;
      }
      if (RelatingMaterial.Data == DataEntry.Value)
      {
        var id = RelatingMaterial.Value;
        if (!id.IsNull)
        {
          yield return RelatingMaterial.Value;
        }
      }
    }
    /// <summary>
    /// This object's own id and every referenced id are translated through map before construction,
    /// and GlobalId is kept unchanged. The constructor adds the copy to other, so nothing needs to
    /// be returned.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var copyId = IfcId.IfcIdCopy(map);
      var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
      var name_3 = Name.IfcIdCopy(map);
      var description_4 = Description.IfcIdCopy(map);
      var relatedObjects_5 = RelatedObjects.IfcIdCopy(map);
      var relatingMaterial_6 = RelatingMaterial.IfcIdCopy(map);
      var newIfcDataStorage = new IfcRelAssociatesMaterial(other, copyId, GlobalId, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingMaterial_6);
    }
    /// <summary>
    /// Returns null when nothing changes, IfcId.Null after deleting the relationship, or the id of
    /// a rebuilt copy. With RelatedObjects [#5,#7,#9] and deprecations {#7}, a new object holds
    /// [#5,#9] under a fresh id. Deprecations {#5,#7,#9}, or a deprecated material, delete it.
    /// Deprecations {#40}, touching neither side, return null.
    /// </summary>
    public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
    {
      var atLeastOneValid = false;
      // An unset, null, empty or fully deprecated list leaves nothing to relate, so the object is
      // removed.
      if (RelatedObjects.Data != DataEntry.Value || RelatedObjects.Value == null || RelatedObjects.Value.Count == 0 || RelatedObjects.Value.All(id => deprecations.Contains(id)))
      {
        Database.RemoveObject(IfcId);
        return IfcId.Null;
      }
      var relatedObjects = RelatedObjects;
      // atLeastOneValid becomes true only here, when some related id is dropped, and that is what
      // triggers the rebuild below.
      if (RelatedObjects.Value.Any(id => deprecations.Contains(id)))
      {
        relatedObjects = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(RelatedObjects.Value.Where(id => !deprecations.Contains(id)).ToArray()));
        atLeastOneValid = true;
      }
      // This check comes after the filtering, but nothing has been changed yet, so a missing, null
      // or deprecated material still deletes the relationship outright.
      if (RelatingMaterial.Data != DataEntry.Value || RelatingMaterial.Value.IsNull || deprecations.Contains(RelatingMaterial.Value))
      {
        Database.RemoveObject(IfcId);
        return IfcId.Null;
      }
      if (!atLeastOneValid)
      {
        return null;
      }
      // The old object is removed before the replacement is constructed and registered. The
      // replacement keeps GlobalId, OwnerHistory, Name and Description.
      Database.RemoveObject(IfcId);
      var newIfcDataStorage = new IfcRelAssociatesMaterial(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, relatedObjects, RelatingMaterial);
      return newIfcDataStorage.IfcId;
    }
    /// <summary>
    /// Identity check: GlobalId and OwnerHistory must match in addition to SameContent.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      if (item != null)
      {
        if (item is IfcRelAssociatesMaterial other)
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
    /// Compares the same four fields that ComputeContentHash covers, with RelatedObjects compared
    /// as a set. The two methods must stay in step so that equal content gives equal hashes.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item != null)
      {
        if (item is IfcRelAssociatesMaterial other)
        {
          if (Name == other.Name && Description == other.Description && RelatedObjects.ContentEqualsExpressSet(other.RelatedObjects))
          {
            return RelatingMaterial == other.RelatingMaterial;
          }
        }
      }
      return false;
    }
    /// <summary>
    /// CRC-32 over the content fields in a fixed order. RelatedObjects goes through the set variant
    /// so it agrees with ContentEqualsExpressSet.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingMaterial_6)
    {
      var crc = new Crc32();
      crc.Add(name_3);
      crc.Add(description_4);
      crc.AddExpressSet(relatedObjects_5);
      crc.Add(relatingMaterial_6);
      return crc.Inverse;
    }
    /// <summary>
    /// Lists the objects this relationship attaches to as an add-on. These are the non-null related
    /// ids, or an empty sequence when the list is unset or null.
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
    /// Hashes by following references through the database and the addOns map. When callAsAddOn is
    /// true, RelatedObjects is skipped; those are the same ids AddOnTo names as hosts. Add-ons
    /// registered under this object's id are hashed last, as a set. A null addOns map leaves
    /// addOnItems null for that call.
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
      crc.AddDeepHash(Database, RelatingMaterial, addOns);
      List<IfcId> addOnItems = null;
      addOns?.TryGetValue(IfcId, out addOnItems);
      crc.Add(Database.DeepHashExpressSet(addOnItems, addOns, true));
      return crc.Inverse;
    }
    /// <summary>
    /// Mirrors DeepHash field for field and returns false at the first difference, so a field added
    /// to one method belongs in the other too. An object of another class is never equal. Each
    /// side's add-on list is looked up by that object's own id in its own map.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (!(item is IfcRelAssociatesMaterial other)) return false;
      if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
      if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
      if (!callAsAddOn)
      {
        if (!Database.DeepEqualsExpressSet(RelatedObjects, thisAddOns, other.Database, other.RelatedObjects, itemAddOns)) return false;
      }
      if (!Database.DeepEquals(RelatingMaterial, thisAddOns, other.Database, other.RelatingMaterial, itemAddOns)) return false;
      List<IfcId> addOnItems = null;
      thisAddOns?.TryGetValue(IfcId, out addOnItems);
      List<IfcId> otherAddOnItems = null;
      itemAddOns?.TryGetValue(other.IfcId, out otherAddOnItems);
      return Database.DeepEqualsExpressSet(addOnItems, thisAddOns, other.Database, otherAddOnItems, itemAddOns, true);
    }
  }
}
