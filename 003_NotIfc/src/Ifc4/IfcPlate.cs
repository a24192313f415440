using System;
using System.Collections.Generic;
using System.Linq;

using NotIfc;
using Obtevia;

namespace NotIfc.Ifc4
{
  /// <summary>
  /// A plate is a planar, usually thin-walled construction element bounded by a closed outline, for example a gusset. It can be used at places where thin-walled construction has to be used. A plate is often identified by the use of sheet metal in contrast to concrete slabs or wooden panels.
  ///
  /// In contrast to walls, plates can be horizontal in order to provide the means for defining metalware of all different kind. In the IFC model, a plates is of finite extent as are all elements of the spatial structure hierarchy. A convention concerning the width  and height parameter of the plate, without regard to the orientation of the plate, is to define (unless specified otherwise): Width = X-direction; Height = Y-direction.
  /// </summary>
  public class IfcPlate : IfcBuildingElement
  {
    /// <summary>
    /// Identifies the predefined types of a plate from which the type required may be set.
    /// </summary>
    public readonly Entry<IfcPlateTypeEnum> PredefinedType;

    /// <summary>
    /// The unique constant identifier of each Express type. Used for run-time type checking.
    /// </summary>
    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcPlate;
    }

    /// <summary>
    /// Create a new IfcPlate and add it the database.
    /// </summary>
    /// <param name="database">The database this instance is part of.</param>
    /// <param name="id">The sequential number identifying this instance within its model.</param>
    /// <param name="globalId_1">Assignment of a GUID to a single instance; the same GUID has to be used whenever this object becomes translated into a different representation level or becomes exchanged between applications. It allows software to identify an object, even though it may not have any name assigned to it. IFC-GUIDs are used also to reference objects between different models.</param>
    /// <param name="ownerHistory_2">Relates the object instance to the history of the object (creation, modification, to be demolished).</param>
    /// <param name="name_3">Name of the element,  given by the users, and used to identify the element by its users.</param>
    /// <param name="description_4">Optional description, provided by the users for this particular object occurrence.</param>
    /// <param name="objectType_5">An optional type assigned to: within a STEP exchange file, usually the predefined type constant, within a database, potentially a valid type from the database.</param>
    /// <param name="objectPlacement_6">Placement of the object instance within the local placement.</param>
    /// <param name="representation_7">Reference to the representation(s) of the object.</param>
    /// <param name="tag_8">An identifying designation (e.g. an ID-tag) that is associated with the element, to identify the element for its physical location or for a projects or users identification purpose.</param>
    /// <param name="predefinedType_9">Identifies the predefined types of a plate from which the type required may be set.</param>
    public IfcPlate(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcPlateTypeEnum> predefinedType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
     {
      // This runs only after the chained constructor has stored all fields, including the content
      // hash it computed.
      AddToDatabase();
    }

    /// <summary>
    /// Create a new IfcPlate.
    /// </summary>
    /// <param name="database">The database this instance is part of.</param>
    /// <param name="id">The sequential number identifying this instance within its model.</param>
    /// <param name="globalId_1">Assignment of a GUID to a single instance; the same GUID has to be used whenever this object becomes translated into a different representation level or becomes exchanged between applications. It allows software to identify an object, even though it may not have any name assigned to it. IFC-GUIDs are used also to reference objects between different models.</param>
    /// <param name="ownerHistory_2">Relates the object instance to the history of the object (creation, modification, to be demolished).</param>
    /// <param name="name_3">Name of the element,  given by the users, and used to identify the element by its users.</param>
    /// <param name="description_4">Optional description, provided by the users for this particular object occurrence.</param>
    /// <param name="objectType_5">An optional type assigned to: within a STEP exchange file, usually the predefined type constant, within a database, potentially a valid type from the database.</param>
    /// <param name="objectPlacement_6">Placement of the object instance within the local placement.</param>
    /// <param name="representation_7">Reference to the representation(s) of the object.</param>
    /// <param name="tag_8">An identifying designation (e.g. an ID-tag) that is associated with the element, to identify the element for its physical location or for a projects or users identification purpose.</param>
    /// <param name="predefinedType_9">Identifies the predefined types of a plate from which the type required may be set.</param>
    protected IfcPlate(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcPlateTypeEnum> predefinedType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
     {
      PredefinedType = predefinedType_9;
    }

    /// <summary>
    /// Spawn an instance of IfcPlate. You can modify the returned object as required. Remember to call AddToDataBase once the object is initialised.
    /// </summary>
    public static IfcPlate Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcPlateTypeEnum> predefinedType_9)
    {
      // The GUID must be unique within the database, so a duplicate throws before any id is
      // consumed.
      if(db.GetIfcIdForGuid(globalId_1) != null)
      {
        throw new Exception("IfcPlate.Spawn : database already contains guid " + globalId_1.IfcGuid);
      }
      // The new id is one past the highest id currently in the database.
      return new IfcPlate(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
    }

    /// <summary>
    /// Create an IfcPlate from an ifc string. Returns the result and a flag indicating success.
    /// </summary>
    public static (bool, IfcBase) TryPlateFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      bool success = true;
      // A field missing from the end of the parameter list is read as "$", the unset marker, so
      // short records still parse.
      var ownerHistory_2Data = (1 < data.Count) ? data[1] : "$";
      Entry<IfcId> ownerHistory_2;
      // On a parse failure the field becomes a null entry, a warning is logged and success becomes
      // false. The plate is still created and added to the database by the public constructor.
      if (!ImportIO.TryFromIfcString(ownerHistory_2Data, out ownerHistory_2))
      {
        success = false;
        Messages.Handle(Messages.Type.WARNING, "IfcPlate " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ownerHistory_2Data);
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      var name_3Data = (2 < data.Count) ? data[2] : "$";
      Entry<IfcId> name_3;
      if (!ImportIO.TryFromIfcString(name_3Data, out name_3))
      {
        success = false;
        Messages.Handle(Messages.Type.WARNING, "IfcPlate " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + name_3Data);
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      var description_4Data = (3 < data.Count) ? data[3] : "$";
      Entry<IfcId> description_4;
      if (!ImportIO.TryFromIfcString(description_4Data, out description_4))
      {
        success = false;
        Messages.Handle(Messages.Type.WARNING, "IfcPlate " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + description_4Data);
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      var objectType_5Data = (4 < data.Count) ? data[4] : "$";
      Entry<IfcId> objectType_5;
      if (!ImportIO.TryFromIfcString(objectType_5Data, out objectType_5))
      {
        success = false;
        Messages.Handle(Messages.Type.WARNING, "IfcPlate " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + objectType_5Data);
        objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      var objectPlacement_6Data = (5 < data.Count) ? data[5] : "$";
      Entry<IfcId> objectPlacement_6;
      if (!ImportIO.TryFromIfcString(objectPlacement_6Data, out objectPlacement_6))
      {
        success = false;
        Messages.Handle(Messages.Type.WARNING, "IfcPlate " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + objectPlacement_6Data);
        objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      var representation_7Data = (6 < data.Count) ? data[6] : "$";
      Entry<IfcId> representation_7;
      if (!ImportIO.TryFromIfcString(representation_7Data, out representation_7))
      {
        success = false;
        Messages.Handle(Messages.Type.WARNING, "IfcPlate " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + representation_7Data);
        representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      var tag_8Data = (7 < data.Count) ? data[7] : "$";
      Entry<IfcId> tag_8;
      if (!ImportIO.TryFromIfcString(tag_8Data, out tag_8))
      {
        success = false;
        Messages.Handle(Messages.Type.WARNING, "IfcPlate " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + tag_8Data);
        tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      var predefinedType_9Data = (8 < data.Count) ? data[8] : "$";
      Entry<IfcPlateTypeEnum> predefinedType_9;
      if (!ImportIO.TryFromIfcString(predefinedType_9Data, out predefinedType_9))
      {
        success = false;
        Messages.Handle(Messages.Type.WARNING, "IfcPlate " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcPlateTypeEnum> from " + predefinedType_9Data);
        predefinedType_9 = new Entry<IfcPlateTypeEnum>(DataEntry.Null, IfcPlateTypeEnum.NULL);
      }

      // The public constructor is used here, so the parsed plate is always added to the database,
      // even when success is false.
      return (success, new IfcPlate(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
    }

    /// <summary>
    /// Create a step file string representing this instance.
    /// </summary>
    public override string ToString()
    {
      // Select-typed fields are written with the database so their referenced values can be
      // resolved. Plain reference fields are written as ids.
      return ImportIO.ToIfcString(IfcId) + "= IFCPLATE(" 
      + global::ImportIO.ToIfcString(GlobalId) + ","
      + ImportIO.ToIfcString(OwnerHistory) + ","
      + ImportIO.SelectToIfcString(Name, Database) + ","
      + ImportIO.SelectToIfcString(Description, Database) + ","
      + ImportIO.SelectToIfcString(ObjectType, Database) + ","
      + ImportIO.ToIfcString(ObjectPlacement) + ","
      + ImportIO.ToIfcString(Representation) + ","
      + ImportIO.SelectToIfcString(Tag, Database) + ","
      + ImportIO.ToIfcString(PredefinedType) + ");";
    }

    /// <summary>
    /// Returns a new object with the representation and object placement fields updated.
    /// </summary>
    public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
    {
      // The constructor takes the placement before the representation. A null id becomes a null
      // entry rather than a value entry. Because the public constructor is used, the result is
      // added to Database under the same IfcId.
      return new IfcPlate(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), Tag, PredefinedType);
    }

    /// <summary>
    /// Returns all IfcIds that this instance has a reference to. Used when copying between models or deleting an item.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();
    }

    /// <summary>
    /// Creates a copy of this instance in the provided database. The map provided is used to find any existing copied references.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // Each id is looked up through the map, so the copy refers to instances that already exist
      // in the other database. GlobalId is reused unchanged.
      var thisCopyId_2 = IfcId.IfcIdCopy(map);
      var ownerHistoryCopy_2 = OwnerHistory.IfcIdCopy(map);
      var nameCopy_3 = Name.IfcIdCopy(map);
      var descriptionCopy_4 = Description.IfcIdCopy(map);
      var objectTypeCopy_5 = ObjectType.IfcIdCopy(map);
      var objectPlacementCopy_6 = ObjectPlacement.IfcIdCopy(map);
      var representationCopy_7 = Representation.IfcIdCopy(map);
      var tagCopy_8 = Tag.IfcIdCopy(map);
      // The public constructor adds the copy to the other database, so the variable itself is not
      // needed afterwards.
      var thisCopy = new IfcPlate(other, thisCopyId_2, GlobalId, ownerHistoryCopy_2, nameCopy_3, descriptionCopy_4, objectTypeCopy_5, objectPlacementCopy_6, representationCopy_7, tagCopy_8, PredefinedType);
    }

    /// <summary>
    /// Creates a copy of this instance in the provided database if a matching instance does not exist. Copies of items referenced are created recursively.
    /// </summary>
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      // If this plate is already in the map it has been copied or matched before. Skipping it
      // avoids duplicates and stops endless recursion through shared references.
      if (!map.ContainsKey(IfcId))
      {
        // Referenced items are spawned first, so the copies below hold ids that are valid in the
        // target rather than ids from this model.
        var ownerHistoryCopy_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var nameCopy_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var descriptionCopy_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var objectTypeCopy_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var objectPlacementCopy_6 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var representationCopy_7 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var tagCopy_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        // Keep the source GUID unless the target already uses it for another instance. In that
        // case a fresh GUID is spawned, so the copy never collides with an existing GlobalId in
        // the target.
        var globalIdCopy_1 = target.GetIfcIdForGuid(GlobalId) == null ? GlobalId : target.SpawnGuid();
        var contentHash_1 = ComputeContentHash(nameCopy_3, descriptionCopy_4, objectTypeCopy_5, objectPlacementCopy_6, representationCopy_7, tagCopy_8, PredefinedType);
        // This probe instance has a null database and a null id and is never added to any model.
        // It exists only so the target can find candidates whose content hash and shallow content
        // match the remapped fields.
        var sameDataItems = target.ExistingIfcId(new IfcPlate(null, IfcId.Null, globalIdCopy_1, ownerHistoryCopy_2, nameCopy_3, descriptionCopy_4, objectTypeCopy_5, objectPlacementCopy_6, representationCopy_7, tagCopy_8, PredefinedType, contentHash_1));
        if (sameDataItems != null)
        {
          // Candidates are tried in ascending id order, so the same target element is chosen on
          // every run when several identical plates exist.
          foreach (var e in sameDataItems.OrderBy(x => x.Id))
          {
            var thisCopy_1 = (IfcPlate)target.GetObject(e);
            // A hash and shallow match is not enough, so referenced data and add-ons are also
            // compared in depth. The first full match is reused through the map, and no new plate
            // is written.
            if (DeepEquals(thisAddOns, thisCopy_1, targetAddOns, false))
            {
              map.Add(IfcId, e);
              return;
            }
          }
        }
        // The new id is one past the current maximum in the target. The protected constructor is
        // used because the hash was already computed from the remapped fields, so AddToDatabase
        // has to be called explicitly afterwards.
        var thisCopy = new IfcPlate(target, new IfcId(target.MaxIfcId() + 1), globalIdCopy_1, ownerHistoryCopy_2, nameCopy_3, descriptionCopy_4, objectTypeCopy_5, objectPlacementCopy_6, representationCopy_7, tagCopy_8, PredefinedType, contentHash_1);
        thisCopy.AddToDatabase();
        // The mapping is recorded before add-ons are spawned, so any add-on that refers back to
        // this plate resolves to the new copy instead of spawning it again.
        map.Add(IfcId, thisCopy.IfcId);
        if (thisAddOns.TryGetValue(IfcId, out var addOnIds))
        {
          var thisAddOnIds = addOnIds;
          if (thisAddOnIds != null)
          {
            // Add-on ids that no longer resolve to an object in this model are skipped.
            foreach (var a in thisAddOnIds.Select(id => Database.GetObject(id)).Where(x => x != null))
            {
              a.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, thisCopy.IfcId);
            }
          }
        }
      }
    }

    /// <summary>
    /// Creates a copy of this instance in the provided database if a matching instance does not exist. Model content is also copied. Copies of items referenced are created recursively.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    {
    }

    /// <summary>
    /// Comparison on reference only, true if the data came from the same model.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      if (item == null) return false;
      if (!(item is IfcPlate l)) return false;
      // SameData is stricter than SameContent because it also requires the same GlobalId and
      // OwnerHistory.
      if (GlobalId != l.GlobalId) return false;
      if (OwnerHistory != l.OwnerHistory) return false;
      if (!SameContent(l)) return false;
      return true;
    }

    /// <summary>
    /// Comparison of content, true if comparing IfcPlate data content.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item == null) return false;
      if (!(item is IfcPlate l)) return false;
      // The class id check rejects subclasses that report a different ClassId, even though they
      // pass the type test above.
      if (IfcClassId.IfcPlate!=l.ClassId()) return false;
      if (Name!=l.Name) return false;
      if (Description!=l.Description) return false;
      if (ObjectType!=l.ObjectType) return false;
      if (ObjectPlacement!=l.ObjectPlacement) return false;
      if (Representation!=l.Representation) return false;
      if (Tag!=l.Tag) return false;
      if (PredefinedType!=l.PredefinedType) return false;
      return true;
    }

    /// <summary>
    /// Computer content hash from the direct fields of IfcPlate.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcPlateTypeEnum> predefinedType_9)
    {
      // GlobalId and OwnerHistory are left out of the hash, matching SameContent, so the same
      // element coming from different models or histories still hashes equal.
      var hash = new Crc32();
      hash.Add(name_3);
      hash.Add(description_4);
      hash.Add(objectType_5);
      hash.Add(objectPlacement_6);
      hash.Add(representation_7);
      hash.Add(tag_8);
      hash.Add((byte)(predefinedType_9.Data));
      // The enum value is hashed only when the entry holds a value. Null or unset entries
      // therefore hash alike whatever their stored Value is. For example, a set entry adds two
      // bytes, the Data byte and then the value byte, while an unset entry adds just the Data
      // byte.
      if (predefinedType_9.Data == DataEntry.Value) hash.Add((byte)(predefinedType_9.Value));
      return hash.Inverse;
    }

    /// <summary>
    /// Returns a list of all items this instance should be spawned with IfcSpawn. This will be any and all references where another object exists solely to extend the one in question. An example will be the material alternative for a beam or the material next or usage constrain for a material.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Returns a deep hash of the data in this instance and all the instances this item references. Add-ons are treated as a content of this instance and are included.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var hash = new Crc32();
      hash.AddDeepHash(Database, Name, addOns);
      hash.AddDeepHash(Database, Description, addOns);
      hash.AddDeepHash(Database, ObjectType, addOns);
      hash.AddDeepHash(Database, ObjectPlacement, addOns);
      hash.AddDeepHash(Database, Representation, addOns);
      hash.AddDeepHash(Database, Tag, addOns);
      hash.Add((byte)(PredefinedType.Data));
      if (PredefinedType.Data == DataEntry.Value) hash.Add((byte)(PredefinedType.Value));
      // A plate with no entry in the add-on map is hashed as having an empty or null add-on set.
      var thisAddOnIds = (addOns != null && addOns.TryGetValue(IfcId, out var a) ? a : null);
      hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOnIds, addOns, true));
      return hash.Inverse;
    }

    /// <summary>
    /// Returns true if a deep compare of the data in this instance and all the instances this item references compare identical data content.Add-ons are treated as a content of this instance and are included.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null) return false;
      if (!(item is IfcPlate l)) return false;
      if (IfcClassId.IfcPlate != l.ClassId()) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, l.Database, l.Name, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, l.Database, l.Description, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, l.Database, l.ObjectType, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, l.Database, l.ObjectPlacement, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, l.Database, l.Representation, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, l.Database, l.Tag, itemAddOns)) return false;
      // PredefinedType holds no reference, so a direct comparison is enough and no deep comparison
      // is needed.
      if (PredefinedType != l.PredefinedType) return false;
      var thisAddOnIds = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var a) ? a : null);
      // Each side's add-ons are looked up in its own map under its own id, because the two plates
      // may live in different databases.
      var itemAddOnIds = (itemAddOns != null && itemAddOns.TryGetValue(l.IfcId, out var b) ? b : null);
      if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnIds, thisAddOns, l.Database, itemAddOnIds, itemAddOns, true)) return false;
      return true;
    }
  }

}
