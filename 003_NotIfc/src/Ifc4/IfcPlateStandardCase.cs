/*
 * Builds, prints, copies and compares standard-case plate objects on top of the attributes
 * inherited from IfcPlate. The parser reads attributes 1 to 8 from a list of strings. On each
 * failure it logs an error and falls back to a Null entry, so every bad field is reported and an
 * object is still built. The content hash covers every attribute except GlobalId and OwnerHistory.
 * During a deep copy, SpawnDeepCopyTo uses that hash to look for a structurally equal plate in the
 * target and reuses it instead of creating a new one. DeepHash and DeepEquals follow referenced
 * objects and add-ons instead of comparing raw ids.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
using NotIfc;
namespace NotIfc.Ifc4
{
  /// <summary>
  /// A standard-case plate; the class only adds the entity keyword, parsing and copying logic on
  /// top of IfcPlate's attributes.
  /// </summary>
  public sealed class IfcPlateStandardCase : IfcPlate
  {
    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcPlateStandardCase;
    }
    /// <summary>
    /// Computes the content hash from the attributes, then registers the new object in database.
    /// Any object built through this constructor is added at once.
    /// </summary>
    public IfcPlateStandardCase(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcPlateTypeEnum> predefinedType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9,  ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
    {
      // add to database
      AddToDatabase();
    }
    /// <summary>
    /// Takes a content hash that is already computed and does not register the object. This lets
    /// SpawnDeepCopyTo build a detached probe, and choose when a spawned copy is added.
    /// </summary>
    private IfcPlateStandardCase(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcPlateTypeEnum> predefinedType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, contentHash)
    {
    }
    /// <summary>
    /// Rejects a GlobalId that the database already maps to an object. Otherwise the new plate gets
    /// an id one above the largest id in use.
    /// </summary>
    public static IfcPlateStandardCase Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcPlateTypeEnum> predefinedType_9)
    {
      if (db.GetIfcIdForGuid(globalId_1).HasValue)
        throw new System.Exception("IfcPlateStandardCase.Spawn : database already contains guid " + globalId_1.IfcGuid);
      return new IfcPlateStandardCase(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);

    }
    /// <summary>
    /// Index 0 of data holds the GlobalId, which the caller parses and passes in. Indexes 1 to 8
    /// map to attributes 2 to 9. The returned object exists and is registered even when success is
    /// false.
    /// </summary>
    public static (bool, IfcBase) TryPlateStandardCaseFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
    {
      bool success = true;
      Entry<IfcId> ownerHistory_2;
      #region OwnerHistory
      {
        // A list shorter than the index is read as if the field held "$". For example, a list of 5
        // items gives that text for Representation, Tag and PredefinedType.
        string valueString = data.Count > 1 ? data[1] : "$";
        if (!ImportIO.TryFromIfcString(valueString, out ownerHistory_2))
        {
          // Failure is recorded but parsing goes on, so later fields are still checked and logged
          // in the same pass.
          success = false;
          Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPlateStandardCase " + ImportIO.ToIfcString(id) + " : Cannot parse " + "Entry<IfcId>" + " from " + valueString);
          ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
      }
      #endregion
      Entry<IfcId> name_3;
      #region Name
      {
        string valueString = data.Count > 2 ? data[2] : "$";
        if (!ImportIO.TryFromIfcString(valueString, out name_3))
        {
          success = false;
          Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPlateStandardCase " + ImportIO.ToIfcString(id) + " : Cannot parse " + "Entry<IfcId>" + " from " + valueString);
          name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
      }
      #endregion
      Entry<IfcId> description_4;
      #region Description
      {
        string valueString = data.Count > 3 ? data[3] : "$";
        if (!ImportIO.TryFromIfcString(valueString, out description_4))
        {
          success = false;
          Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPlateStandardCase " + ImportIO.ToIfcString(id) + " : Cannot parse " + "Entry<IfcId>" + " from " + valueString);
          description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
      }
      #endregion
      Entry<IfcId> objectType_5;
      #region ObjectType
      {
        string valueString = data.Count > 4 ? data[4] : "$";
        if (!ImportIO.TryFromIfcString(valueString, out objectType_5))
        {
          success = false;
          Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPlateStandardCase " + ImportIO.ToIfcString(id) + " : Cannot parse " + "Entry<IfcId>" + " from " + valueString);
          objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
      }
      #endregion
      Entry<IfcId> objectPlacement_6;
      #region ObjectPlacement
      {
        string valueString = data.Count > 5 ? data[5] : "$";
        if (!ImportIO.TryFromIfcString(valueString, out objectPlacement_6))
        {
          success = false;
          Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPlateStandardCase " + ImportIO.ToIfcString(id) + " : Cannot parse " + "Entry<IfcId>" + " from " + valueString);
          objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
      }
      #endregion
      Entry<IfcId> representation_7;
      #region Representation
      {
        string valueString = data.Count > 6 ? data[6] : "$";
        if (!ImportIO.TryFromIfcString(valueString, out representation_7))
        {
          success = false;
          Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPlateStandardCase " + ImportIO.ToIfcString(id) + " : Cannot parse " + "Entry<IfcId>" + " from " + valueString);
          representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
      }
      #endregion
      Entry<IfcId> tag_8;
      #region Tag
      {
        string valueString = data.Count > 7 ? data[7] : "$";
        if (!ImportIO.TryFromIfcString(valueString, out tag_8))
        {
          success = false;
          Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPlateStandardCase " + ImportIO.ToIfcString(id) + " : Cannot parse " + "Entry<IfcId>" + " from " + valueString);
          tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
      }
      #endregion
      Entry<IfcPlateTypeEnum> predefinedType_9;
      #region PredefinedType
      {
        string valueString = data.Count > 8 ? data[8] : "$";
        if (!ImportIO.TryFromIfcString(valueString, out predefinedType_9))
        {
          success = false;
          Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPlateStandardCase " + ImportIO.ToIfcString(id) + " : Cannot parse " + "Entry<Ifc4.IfcPlateTypeEnum>" + " from " + valueString);
          // An enum field that fails to parse falls back to a Null entry holding
          // IfcPlateTypeEnum.NULL, just as the id fields fall back to IfcId.Null.
          predefinedType_9 = new Entry<IfcPlateTypeEnum>(DataEntry.Null, IfcPlateTypeEnum.NULL);
        }
      }
      #endregion
      return (success, new IfcPlateStandardCase(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
    }
    public override string ToString()
    {
      // Writes the attributes in the same order the parser reads them. Name, Description,
      // ObjectType and Tag go through SelectToIfcString with the database; the other fields are
      // written from the entry alone.
      return (ImportIO.ToIfcString(IfcId) + "= IFCPLATESTANDARDCASE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database)  + "," + ImportIO.SelectToIfcString(Description, Database)  + "," + ImportIO.SelectToIfcString(ObjectType, Database)  + "," + ImportIO.ToIfcString(ObjectPlacement) + "," + ImportIO.ToIfcString(Representation) + "," + ImportIO.SelectToIfcString(Tag, Database)  + "," + ImportIO.ToIfcString(PredefinedType) + ");");
    }
    public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
    {
      // A null id becomes a Null entry, and any other id becomes a Value entry. The result keeps
      // this object's IfcId, GlobalId and other attributes and is registered through the public
      // constructor.
      return new IfcPlateStandardCase(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>((objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value), objectPlacementId), new Entry<IfcId>((representationId.IsNull ? DataEntry.Null : DataEntry.Value), representationId), Tag, PredefinedType);
    }
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();
    }
    /// <summary>
    /// Translates this object's id and every reference through map. GlobalId and PredefinedType
    /// refer to no other object, so they are passed on unchanged.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      IfcId ifcId = SharedExtensions.IfcIdCopy(IfcId, map);
      Entry<IfcId> ownerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
      Entry<IfcId> name_3 = ImportExtensions.IfcIdCopy(Name, map);
      Entry<IfcId> description_4 = ImportExtensions.IfcIdCopy(Description, map);
      Entry<IfcId> objectType_5 = ImportExtensions.IfcIdCopy(ObjectType, map);
      Entry<IfcId> objectPlacement_6 = ImportExtensions.IfcIdCopy(ObjectPlacement, map);
      Entry<IfcId> representation_7 = ImportExtensions.IfcIdCopy(Representation, map);
      Entry<IfcId> tag_8 = ImportExtensions.IfcIdCopy(Tag, map);
      new IfcPlateStandardCase(other, ifcId,  GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
    }
    /// <summary>
    /// If the map already has an entry for this plate, a referencing object has already spawned it.
    /// </summary>
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      // check if already spawned (e.g. by referencing object spawned first)
      if (map.TryGetValue(IfcId, out IfcId hit))
        return; // already spawned

      // compose new parameters
      Entry<IfcId> ownerHistory_2 = ImportExtensions.IfcIdSpawn(OwnerHistory, Database, thisAddOns, target, targetAddOns, map);
      // Every reference is spawned before the content hash is computed, so the hash and the probe
      // below use target ids, not source ids.
      Entry<IfcId> name_3 = ImportExtensions.IfcIdSpawn(Name, Database, thisAddOns, target, targetAddOns, map);
      Entry<IfcId> description_4 = ImportExtensions.IfcIdSpawn(Description, Database, thisAddOns, target, targetAddOns, map);
      Entry<IfcId> objectType_5 = ImportExtensions.IfcIdSpawn(ObjectType, Database, thisAddOns, target, targetAddOns, map);
      Entry<IfcId> objectPlacement_6 = ImportExtensions.IfcIdSpawn(ObjectPlacement, Database, thisAddOns, target, targetAddOns, map);
      Entry<IfcId> representation_7 = ImportExtensions.IfcIdSpawn(Representation, Database, thisAddOns, target, targetAddOns, map);
      Entry<IfcId> tag_8 = ImportExtensions.IfcIdSpawn(Tag, Database, thisAddOns, target, targetAddOns, map);
      // change guid if the target already contains the guid as well since some tools give the same guid to similar objects
      QGuid globalId_1 = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
      // The content hash leaves out GlobalId and OwnerHistory, so two plates that differ only in
      // those fall into the same bucket and can be merged by the DeepEquals check below.
      uint contentHash = ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);

      // check if identical entity exists already
      IEnumerable<IfcId> existing = target.ExistingIfcId(new IfcPlateStandardCase(null, IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, contentHash));
      // Candidates are tried in ascending id order, so the first deep-equal plate is picked the
      // same way on every run.
      if (existing != null)
        foreach (IfcId id in existing.OrderBy(x => x.Id))
        {
          IfcPlateStandardCase x = (IfcPlateStandardCase)target.GetObject(id);
          // Compares this source plate with the target candidate by structure, so a match can
          // differ in GlobalId and OwnerHistory and still be reused.
          if (DeepEquals(thisAddOns, x, targetAddOns, false))
          {
            map.Add(IfcId, id);
            return;
          }
        }
      // spawn new entity
      IfcPlateStandardCase spawned = new IfcPlateStandardCase(target, new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, contentHash);
      // Unlike the public constructor, the private one used here does not register the object, so
      // it is added explicitly.
      spawned.AddToDatabase();
      // The map entry is added before add-ons are processed, so any add-on that looks this plate
      // up already finds its target id.
      map.Add(IfcId, spawned.IfcId);

      // recursively process add ons
      if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOns) && addOns != null)
        foreach (IfcBase x in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
          x.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, spawned.IfcId);
    }
    /// <summary>
    /// A plate is never hooked onto another object as an add-on, which matches the empty AddOnTo
    /// result.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    {
      // nothing to do
    }
    /// <summary>
    /// Adds GlobalId and OwnerHistory to the fields that SameContent checks. It compares raw ids,
    /// so the result is meaningful only within one database.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      if (item != null)
        if (item is IfcPlateStandardCase entity)
          if (GlobalId == entity.GlobalId)
            if (OwnerHistory == entity.OwnerHistory)
              return SameContent(entity);
      return false;
    }
    /// <summary>
    /// Compares exactly the fields that ComputeContentHash covers, so two objects that SameContent
    /// finds equal also have equal content hashes. Changing one of these two methods without the
    /// other breaks that link.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item != null)
        if (item is IfcPlateStandardCase entity)
          if (Name == entity.Name)
            if (Description == entity.Description)
              if (ObjectType == entity.ObjectType)
                if (ObjectPlacement == entity.ObjectPlacement)
                  if (Representation == entity.Representation)
                    if (Tag == entity.Tag)
                      return PredefinedType == entity.PredefinedType;
      return false;
    }
    /// <summary>
    /// Each entry adds its own data. The enum adds its Data tag byte, and adds its value only when
    /// the tag is Value, so two Null entries hash alike whatever value they hold.
    /// </summary>
    static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcPlateTypeEnum> predefinedType_9)
    {
      Crc32 crc = new Crc32();
      crc.Add(name_3);
      crc.Add(description_4);
      crc.Add(objectType_5);
      crc.Add(objectPlacement_6);
      crc.Add(representation_7);
      crc.Add(tag_8);
      crc.Add((byte)predefinedType_9.Data);
      if (predefinedType_9.Data == DataEntry.Value)
        crc.Add((byte)predefinedType_9.Value);
      return crc.Inverse;
    }
    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }
    /// <summary>
    /// Uses the deep hashes of referenced objects instead of their ids, so equal structures in
    /// different databases hash alike. The same fields are covered as in DeepEquals.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      Crc32 crc = new Crc32();
      crc.AddDeepHash(Database, Name, addOns);
      crc.AddDeepHash(Database, Description, addOns);
      crc.AddDeepHash(Database, ObjectType, addOns);
      crc.AddDeepHash(Database, ObjectPlacement, addOns);
      crc.AddDeepHash(Database, Representation, addOns);
      crc.AddDeepHash(Database, Tag, addOns);
      crc.Add((byte)PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value)
        crc.Add((byte)PredefinedType.Value);
      // A null addOns dictionary, or no entry for this plate, passes a null list on to the add-on
      // hash.
      List<IfcId> addOnsToOwner = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> addOnsToOwner2)) ? addOnsToOwner2 : null;
      crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsToOwner, addOns, true));
      return crc.Inverse;
    }
    /// <summary>
    /// Checks the fields in the same order as DeepHash and stops at the first difference.
    /// PredefinedType holds no references and is compared directly.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null)
        return false;
      if (!(item is IfcPlateStandardCase x))
        return false;
      // compare with x
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, x.Database, x.Name, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, x.Database, x.Description, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, x.Database, x.ObjectType, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, x.Database, x.ObjectPlacement, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, x.Database, x.Representation, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, x.Database, x.Tag, itemAddOns))
        return false;
      if (PredefinedType != x.PredefinedType)
        return false;
      // Looks up each plate's add-ons by its own IfcId in its own dictionary. A missing dictionary
      // or entry becomes null before the add-on lists are compared.
      List<IfcId> addOnsToOwner = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisAddOnsToOwner2)) ? thisAddOnsToOwner2 : null;
      List<IfcId> xAddOnsToOwner = (itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out List<IfcId> xAddOnsToOwner2)) ? xAddOnsToOwner2 : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, addOnsToOwner, thisAddOns, x.Database, xAddOnsToOwner, itemAddOns, true);
    }
  }
}
