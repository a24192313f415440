using Obtevia;
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
  /// <summary>
  /// A data structure to represent the IFC2x3 type 'IfcRelDefinesByType'.
  /// </summary>
  public sealed class IfcRelDefinesByType : IfcRelDefines
  {
    #region Members
    /// <summary>
    /// Attribute name of the attribute 'RelatingType'.
    /// </summary>
    public readonly Entry<IfcId> RelatingType;

    #endregion
    #region Methods/Operators
    /// <summary>
    /// ClassId property of the IFC entity proper.
    /// </summary>
    public override IfcClassId ClassId() => IfcClassId.IfcRelDefinesByType;

    /// <summary>
    /// Database and content constructor with computed hash. Constructed instance fields will be overwritten. AddToDatabase will be called.
    /// </summary>
    public IfcRelDefinesByType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingType_6) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingType_6, ComputeContentHash(name_3, description_4, relatedObjects_5, relatingType_6))
    {
      // Registration runs only after the private constructor has set RelatingType, so the database
      // never sees a half-built instance.
      AddToDatabase();
    }

    /// <summary>
    /// Database and content constructor. Constructed instance fields will be overwritten.
    /// </summary>
    private IfcRelDefinesByType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingType_6, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, contentHash)
    {
      RelatingType = relatingType_6;
    }

    /// <summary>
    /// Creates a new instance under the next free id, one above the database's current maximum. A
    /// global id that is already registered is rejected before construction, so every global id in
    /// a database maps to at most one entity.
    /// </summary>
    public static IfcRelDefinesByType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingType_6)
    {
      if (db.GetIfcIdForGuid(globalId_1).HasValue)
        throw new Exception("IfcRelDefinesByType.Spawn : database already contains guid " + globalId_1.IfcGuid);
      return new IfcRelDefinesByType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingType_6);
    }

    /// <summary>
    /// Try deserializing a valid data List of strings into a valid DataStorage instance.
    /// </summary>
    /// <param name="database">A valid database that will be used as constructor input.</param>
    /// <param name="id">A valid IfcId that will be used as constructor input.</param>
    /// <param name="globalId_1">A valid GlobalId that will be used as constructor input.</param>
    /// <param name="data">A valid IfcEntity data List of string that will be used for construction.</param>
    public static (bool, IfcBase) TryRelDefinesByTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      string input;
      bool success = true;
      // Index 0 holds the global id and is passed in separately. A missing trailing attribute is
      // read as "$", the unset marker, so a short list still parses.
      input = 1 >= data.Count ? "$" : data[1];
      if (!ImportIO.TryFromIfcString(input, out Entry<IfcId> ownerHistory_2))
      {
        // A parse failure does not abort the import. The attribute is set to Null, a warning is
        // logged and success becomes false, but an instance is still built and registered.
        success = false;
        Messages.Handle(Messages.Type.Warning, "IfcRelDefinesByType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + input);
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      input = 2 >= data.Count ? "$" : data[2];
      if (!ImportIO.TryFromIfcString(input, out Entry<IfcId> name_3))
      {
        success = false;
        Messages.Handle(Messages.Type.Warning, "IfcRelDefinesByType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + input);
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      input = 3 >= data.Count ? "$" : data[3];
      if (!ImportIO.TryFromIfcString(input, out Entry<IfcId> description_4))
      {
        success = false;
        Messages.Handle(Messages.Type.Warning, "IfcRelDefinesByType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + input);
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      input = 4 >= data.Count ? "$" : data[4];
      if (!ImportIO.TryFromIfcString(input, out Entry<ReadOnlyCollection<IfcId>> relatedObjects_5))
      {
        success = false;
        Messages.Handle(Messages.Type.Warning, "IfcRelDefinesByType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + input);
        // An unparsable set falls back to an empty collection rather than null, so later code that
        // enumerates RelatedObjects.Value gets no items.
        relatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      input = 5 >= data.Count ? "$" : data[5];
      if (!ImportIO.TryFromIfcString(input, out Entry<IfcId> relatingType_6))
      {
        success = false;
        Messages.Handle(Messages.Type.Warning, "IfcRelDefinesByType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + input);
        relatingType_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      return (success, new IfcRelDefinesByType(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingType_6));
    }

    /// <summary>
    /// Convert the entity into a string that could be part of a valid IFC STEP file.
    /// </summary>
    public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCRELDEFINESBYTYPE(" + GlobalId.ToIfcString() + ","
                                         + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + ","
                                         + ImportIO.ToIfcString(RelatedObjects) + "," + ImportIO.ToIfcString(RelatingType) + ");";
    
    public override IfcId GetRelatingObjectId()
    {
      // This returns Value without checking Data, so an unset RelatingType yields whatever id it
      // holds, which after a failed parse is IfcId.Null.
      return (RelatingType.Value);
    }
    public override IEnumerable<IfcId> GetRelatedObjectIds()
    {
      // Only a present, non-null set is enumerated. Null ids inside it are skipped, so callers
      // never receive IfcId.Null.
      if(RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null)
        foreach (var id in RelatedObjects.Value.Where(id => !id.IsNull))
          yield return id;
    }
    
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      foreach (var id in base.ReferencedIfcIds())
        yield return id;
      if(RelatingType.Data == DataEntry.Value && !RelatingType.Value.IsNull)
        yield return RelatingType.Value;
    }

    /// <summary>
    /// Add copy of this instance to 'other' IfcDatabase, updated by supplied map.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // Every id, including this entity's own, is translated through the map. The GlobalId is kept
      // unchanged, so the copy has the same global id in the other database.
      var id = IfcId.IfcIdCopy(map);
      var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
      var name_3 = Name.IfcIdCopy(map);
      var description_4 = Description.IfcIdCopy(map);
      var relatedObjects_5 = RelatedObjects.IfcIdCopy(map);
      var relatingType_6 = RelatingType.IfcIdCopy(map);
      new IfcRelDefinesByType(other, id, GlobalId, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingType_6);
    }
    /// <summary>
    /// Respawn a new instance with deprecated ids removed. In some specific cases, if the instance is obsolete new Null Id will be returned.
    /// </summary>
    /// <param name="deprecations">A set of IfcId to be deprecated.</param>
    public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
    {
      bool changed = false;
      // The relationship is removed and IfcId.Null is returned when no related object would
      // survive. For example, related {#5,#6} with deprecations {#5,#6} is removed, but {#5,#6}
      // with {#5} keeps #6.
      if (RelatedObjects.Data != DataEntry.Value || RelatedObjects.Value == null || RelatedObjects.Value.Count == 0 || RelatedObjects.Value.All(id => deprecations.Contains(id)))
      {
        Database.RemoveObject(IfcId);
        return IfcId.Null;
      }
      Entry<ReadOnlyCollection<IfcId>> relatedObjects_5 = RelatedObjects;
      if(RelatedObjects.Value.Any(id => deprecations.Contains(id)))
      {
        relatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(
                                 RelatedObjects.Value.Where(id => !deprecations.Contains(id)).ToArray()));
        changed = true;
      }

      // A missing or deprecated type removes the whole relationship, even after a pruned set was
      // built above.
      if(RelatingType.Data != DataEntry.Value || RelatingType.Value.IsNull || deprecations.Contains(RelatingType.Value))
      {
        Database.RemoveObject(IfcId);
        return IfcId.Null;
      }
      // A null return means nothing changed and the existing instance stays in place. IfcId.Null
      // means it was deleted.
      if(!changed)
        return null;

      // The old instance is removed before the replacement is created, because the replacement
      // reuses the same GlobalId.
      Database.RemoveObject(IfcId);
      // The replacement gets the next free id rather than the old one.
      return (new IfcRelDefinesByType(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, relatedObjects_5, RelatingType)).IfcId;
    }

    /// <summary>
    /// Compares all contained data, excepting Id of the IIfcEntity (very time consuming). Returns true if all contained data is considered equal.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      if (item is IfcRelDefinesByType entity && GlobalId == entity.GlobalId && OwnerHistory == entity.OwnerHistory)
        return SameContent(entity);
      return false;
    }

    /// <summary>
    /// Compares all contained data, excepting Id and GlobalId/OwnerHistory of the IIfcEntity. Returns true if all contained data is considered equal.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item is IfcRelDefinesByType entity && 
        Name == entity.Name && 
        Description == entity.Description && 
        RelatedObjects.ContentEqualsExpressSet(entity.RelatedObjects) && 
        RelatingType == entity.RelatingType)
        return true;
      return false;
    }

    /// <summary>
    /// This covers only content attributes. GlobalId and OwnerHistory are left out, matching
    /// SameContent.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingType_6)
    {
      Crc32 hash = new Crc32();
      hash.Add(name_3);
      hash.Add(description_4);
      hash.AddExpressSet(relatedObjects_5);
      hash.Add(relatingType_6);
      return hash.Inverse;
    }
    
    /// <summary>
    /// The related objects are the ids this relationship is attached to as an add-on. DeepHash and
    /// DeepEquals skip that same set when callAsAddOn is true.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo()
    {
	    if(RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null)
	      return RelatedObjects.Value.Where(id => !id.IsNull);
	    return Enumerable.Empty<IfcId>();
    }

    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      Crc32 result = new Crc32();
      result.AddDeepHash(Database, Name, addOns);
      result.AddDeepHash(Database, Description, addOns);
      // When hashed as an add-on of a related object, the related set is left out. This keeps the
      // hash from walking back into the object that is being hashed.
      if(!callAsAddOn)
        result.AddDeepHashExpressSet(Database, RelatedObjects, addOns);
      result.AddDeepHash(Database, RelatingType, addOns);
      var addOn = addOns != null && addOns.TryGetValue(IfcId, out var thisAddOns) ? thisAddOns : null;
      // The add-ons attached to this entity are hashed as a set. An entity with no entry in addOns
      // contributes a null set.
      result.Add(Database.DeepHashExpressSet(addOn, addOns, true));
      return result.Inverse;
    }
    
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null)
        return false;
      if (item is not IfcRelDefinesByType entity)
        return false;
      if (!Database.DeepEquals(Name,            thisAddOns, entity.Database, entity.Name,            itemAddOns))
        return false;
      if (!Database.DeepEquals(Description,     thisAddOns, entity.Database, entity.Description,     itemAddOns))
        return false;
      // The related set is skipped for the same reason as in DeepHash, so equality and hash stay
      // consistent.
      if (!callAsAddOn && !Database.DeepEqualsExpressSet(RelatedObjects,   thisAddOns, entity.Database, entity.RelatedObjects,   itemAddOns))
        return false;
      if (!Database.DeepEquals(RelatingType,    thisAddOns, entity.Database, entity.RelatingType,    itemAddOns))
        return false;
      var thisAddOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisAddOnIds) ? thisAddOnIds : null;
      var itemAddOn = itemAddOns != null && itemAddOns.TryGetValue(entity.IfcId, out var itemAddOnIds) ? itemAddOnIds : null;
      return Database.DeepEqualsExpressSet(thisAddOn, thisAddOns, entity.Database, itemAddOn, itemAddOns, true);
    }

    #endregion;
  }
}
