using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
  /// <summary>
  /// A data structure to represent the IFC2x3 type 'IfcRelFillsElement'.
  /// </summary>
  public sealed class IfcRelFillsElement : IfcRelConnects
  {
    #region Members
    /// <summary>
    /// Attribute name of the attribute 'RelatingOpeningElement'.
    /// </summary>
    public readonly Entry<IfcId> RelatingOpeningElement;
    /// <summary>
    /// Attribute name of the attribute 'RelatedBuildingElement'.
    /// </summary>
    public readonly Entry<IfcId> RelatedBuildingElement;

    #endregion
    #region Methods/Operators
    /// <summary>
    /// ClassId property of the IFC entity proper.
    /// </summary>
    public override IfcClassId ClassId() => IfcClassId.IfcRelFillsElement;

    /// <summary>
    /// Database and content constructor with computed hash. Constructed instance fields will be overwritten. AddToDatabase will be called.
    /// </summary>
    public IfcRelFillsElement(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingOpeningElement_5, Entry<IfcId> relatedBuildingElement_6) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingOpeningElement_5, relatedBuildingElement_6, ComputeContentHash(name_3, description_4, relatingOpeningElement_5, relatedBuildingElement_6))
    {
      // Registration runs only after both attribute fields are assigned in the private
      // constructor.
      AddToDatabase();
    }

    /// <summary>
    /// Database and content constructor. Constructed instance fields will be overwritten.
    /// </summary>
    private IfcRelFillsElement(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingOpeningElement_5, Entry<IfcId> relatedBuildingElement_6, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
    {
      RelatingOpeningElement = relatingOpeningElement_5;
      RelatedBuildingElement = relatedBuildingElement_6;
    }

    /// <summary>
    /// Ids are allocated as one above the current maximum. A global id that already exists throws
    /// before anything is created.
    /// </summary>
    public static IfcRelFillsElement Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingOpeningElement_5, Entry<IfcId> relatedBuildingElement_6)
    {
      if (db.GetIfcIdForGuid(globalId_1).HasValue)
        throw new Exception("IfcRelFillsElement.Spawn : database already contains guid " + globalId_1.IfcGuid);
      return new IfcRelFillsElement(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatingOpeningElement_5, relatedBuildingElement_6);
    }

    /// <summary>
    /// Try deserializing a valid data List of strings into a valid DataStorage instance.
    /// </summary>
    /// <param name="database">A valid database that will be used as constructor input.</param>
    /// <param name="id">A valid IfcId that will be used as constructor input.</param>
    /// <param name="globalId_1">A valid GlobalId that will be used as constructor input.</param>
    /// <param name="data">A valid IfcEntity data List of string that will be used for construction.</param>
    public static (bool, IfcBase) TryRelFillsElementFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      string input;
      bool success = true;
      // A short data list is padded with "$", the unset marker. Index 0 is the global id, which is
      // supplied separately.
      input = 1 >= data.Count ? "$" : data[1];
      if (!ImportIO.TryFromIfcString(input, out Entry<IfcId> ownerHistory_2))
      {
        // On a parse failure the field becomes Null and success is set to false, yet the instance
        // is still constructed and added to the database.
        success = false;
        Messages.Handle(Messages.Type.Warning, "IfcRelFillsElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + input);
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      input = 2 >= data.Count ? "$" : data[2];
      if (!ImportIO.TryFromIfcString(input, out Entry<IfcId> name_3))
      {
        success = false;
        Messages.Handle(Messages.Type.Warning, "IfcRelFillsElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + input);
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      input = 3 >= data.Count ? "$" : data[3];
      if (!ImportIO.TryFromIfcString(input, out Entry<IfcId> description_4))
      {
        success = false;
        Messages.Handle(Messages.Type.Warning, "IfcRelFillsElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + input);
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      input = 4 >= data.Count ? "$" : data[4];
      if (!ImportIO.TryFromIfcString(input, out Entry<IfcId> relatingOpeningElement_5))
      {
        success = false;
        Messages.Handle(Messages.Type.Warning, "IfcRelFillsElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + input);
        relatingOpeningElement_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      input = 5 >= data.Count ? "$" : data[5];
      if (!ImportIO.TryFromIfcString(input, out Entry<IfcId> relatedBuildingElement_6))
      {
        success = false;
        Messages.Handle(Messages.Type.Warning, "IfcRelFillsElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + input);
        relatedBuildingElement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      return (success, new IfcRelFillsElement(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingOpeningElement_5, relatedBuildingElement_6));
    }

    /// <summary>
    /// Convert the entity into a string that could be part of a valid IFC STEP file.
    /// </summary>
    public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCRELFILLSELEMENT(" + GlobalId.ToIfcString() + ","
                                         + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + ","
                                         + ImportIO.ToIfcString(RelatingOpeningElement) + "," + ImportIO.ToIfcString(RelatedBuildingElement) + ");";
    
    public override IfcId GetRelatingObjectId()
    {
      // Data is not checked here, so an unset opening yields the stored id, IfcId.Null after a
      // failed parse.
      return (RelatingOpeningElement.Value);
    }
    public override IEnumerable<IfcId> GetRelatedObjectIds()
    {
      // At most one id is yielded, and never IfcId.Null.
      if(RelatedBuildingElement.Data == DataEntry.Value && !RelatedBuildingElement.Value.IsNull)
          yield return RelatedBuildingElement.Value;
    }
    
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      foreach (var id in base.ReferencedIfcIds())
        yield return id;
      if(RelatingOpeningElement.Data == DataEntry.Value && !RelatingOpeningElement.Value.IsNull)
        yield return RelatingOpeningElement.Value;
      if(RelatedBuildingElement.Data == DataEntry.Value && !RelatedBuildingElement.Value.IsNull)
        yield return RelatedBuildingElement.Value;
    }

    /// <summary>
    /// Add copy of this instance to 'other' IfcDatabase, updated by supplied map.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // The entity's own id and every referenced id are remapped, while GlobalId is carried over
      // unchanged.
      var id = IfcId.IfcIdCopy(map);
      var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
      var name_3 = Name.IfcIdCopy(map);
      var description_4 = Description.IfcIdCopy(map);
      var relatingOpeningElement_5 = RelatingOpeningElement.IfcIdCopy(map);
      var relatedBuildingElement_6 = RelatedBuildingElement.IfcIdCopy(map);
      new IfcRelFillsElement(other, id, GlobalId, ownerHistory_2, name_3, description_4, relatingOpeningElement_5, relatedBuildingElement_6);
    }
    /// <summary>
    /// Respawn a new instance with deprecated ids removed. In some specific cases, if the instance is obsolete new Null Id will be returned.
    /// </summary>
    /// <param name="deprecations">A set of IfcId to be deprecated.</param>
    public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
    {
      bool changed = false;
      // Either end being unset, null or deprecated deletes the relationship and returns
      // IfcId.Null. There is no partial survival, since each end holds a single id.
      if(RelatingOpeningElement.Data != DataEntry.Value || RelatingOpeningElement.Value.IsNull || deprecations.Contains(RelatingOpeningElement.Value))
      {
        Database.RemoveObject(IfcId);
        return IfcId.Null;
      }
      if(RelatedBuildingElement.Data != DataEntry.Value || RelatedBuildingElement.Value.IsNull || deprecations.Contains(RelatedBuildingElement.Value))
      {
        Database.RemoveObject(IfcId);
        return IfcId.Null;
      }
      // Nothing in this method sets changed, so when both ends survive the method returns null and
      // the instance is left as is.
      if(!changed)
        return null;

      Database.RemoveObject(IfcId);
      return (new IfcRelFillsElement(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, RelatingOpeningElement, RelatedBuildingElement)).IfcId;
    }

    /// <summary>
    /// Compares all contained data, excepting Id of the IIfcEntity (very time consuming). Returns true if all contained data is considered equal.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      if (item is IfcRelFillsElement entity && GlobalId == entity.GlobalId && OwnerHistory == entity.OwnerHistory)
        return SameContent(entity);
      return false;
    }

    /// <summary>
    /// Compares all contained data, excepting Id and GlobalId/OwnerHistory of the IIfcEntity. Returns true if all contained data is considered equal.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item is IfcRelFillsElement entity && 
        Name == entity.Name && 
        Description == entity.Description && 
        RelatingOpeningElement == entity.RelatingOpeningElement && 
        RelatedBuildingElement == entity.RelatedBuildingElement)
        return true;
      return false;
    }

    /// <summary>
    /// Only content attributes are hashed. GlobalId and OwnerHistory are excluded, in line with
    /// SameContent.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingOpeningElement_5, Entry<IfcId> relatedBuildingElement_6)
    {
      Crc32 hash = new Crc32();
      hash.Add(name_3);
      hash.Add(description_4);
      hash.Add(relatingOpeningElement_5);
      hash.Add(relatedBuildingElement_6);
      return hash.Inverse;
    }
    
    /// <summary>
    /// This relationship is never registered as an add-on of another entity, so callAsAddOn has no
    /// effect on its hashing or equality.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo()
    {
    	  return Enumerable.Empty<IfcId>();
    }

    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      Crc32 result = new Crc32();
      result.AddDeepHash(Database, Name, addOns);
      result.AddDeepHash(Database, Description, addOns);
      result.AddDeepHash(Database, RelatingOpeningElement, addOns);
      result.AddDeepHash(Database, RelatedBuildingElement, addOns);
      var addOn = addOns != null && addOns.TryGetValue(IfcId, out var thisAddOns) ? thisAddOns : null;
      // This entity's own add-ons are hashed as a set. A missing entry contributes a null set.
      result.Add(Database.DeepHashExpressSet(addOn, addOns, true));
      return result.Inverse;
    }
    
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null)
        return false;
      if (item is not IfcRelFillsElement entity)
        return false;
      if (!Database.DeepEquals(Name,                  thisAddOns, entity.Database, entity.Name,                  itemAddOns))
        return false;
      if (!Database.DeepEquals(Description,           thisAddOns, entity.Database, entity.Description,           itemAddOns))
        return false;
      if (!Database.DeepEquals(RelatingOpeningElement,thisAddOns, entity.Database, entity.RelatingOpeningElement,itemAddOns))
        return false;
      if (!Database.DeepEquals(RelatedBuildingElement,thisAddOns, entity.Database, entity.RelatedBuildingElement,itemAddOns))
        return false;
      var thisAddOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisAddOnIds) ? thisAddOnIds : null;
      var itemAddOn = itemAddOns != null && itemAddOns.TryGetValue(entity.IfcId, out var itemAddOnIds) ? itemAddOnIds : null;
      // The add-on lists are compared as sets, each looked up under its own entity's id in its own
      // map.
      return Database.DeepEqualsExpressSet(thisAddOn, thisAddOns, entity.Database, itemAddOn, itemAddOns, true);
    }

    #endregion;
  }
}
