/*
 * Defines the structural analysis model entity. It adds a predefined type, an orientation
 * reference, two id collections (LoadedBy, HasResults) and a shared placement to the system fields
 * it inherits. Objects are created in several ways: built from parsed text, spawned with a fresh
 * id, copied through an id map, or deep-copied into another database, where an existing deep-equal
 * object is reused when one is found. Every path except deep copy goes through the public
 * constructor, which registers the object in its database. Equality and hashing come in two
 * levels. The shallow level (SameContent and the content hash) compares ids directly. The deep
 * level (DeepHash and DeepEquals) follows references and add-ons through the databases.
 */
namespace NotIfc.Ifc4
{
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Linq;
  using Obtevia;


  /// <summary>
  /// Fields are readonly and set once in the private constructor. An Entry counts as a reference
  /// only when its Data is DataEntry.Value and its id is not null.
  /// </summary>
  public sealed class IfcStructuralAnalysisModel : IfcSystem
  {
    public readonly Entry<IfcAnalysisModelTypeEnum> PredefinedType;
    public readonly Entry<IfcId> OrientationOf2DPlane;
    /// <summary>
    /// LoadedBy and HasResults go through the ExpressSet helpers for equality, hashing and deep
    /// comparison, never through plain ==.
    /// </summary>
    public readonly Entry<ReadOnlyCollection<IfcId>> LoadedBy;
    public readonly Entry<ReadOnlyCollection<IfcId>> HasResults;
    public readonly Entry<IfcId> SharedPlacement;

    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcStructuralAnalysisModel;
    }

    /// <summary>
    /// The content hash is computed from the content fields only, so two objects that differ only
    /// in GlobalId or OwnerHistory get the same hash. The caller supplies the id, and there is no
    /// guid check here. Spawn adds that check.
    /// </summary>
    public IfcStructuralAnalysisModel(
      IfcDatabase database,
      IfcId id,
      QGuid globalId_1,
      Entry<IfcId> ownerHistory_2,
      Entry<IfcId> name_3,
      Entry<IfcId> description_4,
      Entry<IfcId> objectType_5,
      Entry<IfcAnalysisModelTypeEnum> predefinedType_6,
      Entry<IfcId> orientationOf2DPlane_7,
      Entry<ReadOnlyCollection<IfcId>> loadedBy_8,
      Entry<ReadOnlyCollection<IfcId>> hasResults_9,
      Entry<IfcId> sharedPlacement_10)
      : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, predefinedType_6, orientationOf2DPlane_7, loadedBy_8, hasResults_9, sharedPlacement_10, IfcStructuralAnalysisModel.ComputeContentHash(name_3, description_4, objectType_5, predefinedType_6, orientationOf2DPlane_7, loadedBy_8, hasResults_9, sharedPlacement_10))
    {
      // Registration runs after the private constructor has assigned every field, so the database
      // only ever sees a fully built object.
      this.AddToDatabase();
    }

    /// <summary>
    /// This constructor does not register the object. SpawnDeepCopyTo relies on that to build a
    /// probe object with a null database, and it registers the real copy explicitly.
    /// </summary>
    private IfcStructuralAnalysisModel(
      IfcDatabase database,
      IfcId id,
      QGuid globalId_1,
      Entry<IfcId> ownerHistory_2,
      Entry<IfcId> name_3,
      Entry<IfcId> description_4,
      Entry<IfcId> objectType_5,
      Entry<IfcAnalysisModelTypeEnum> predefinedType_6,
      Entry<IfcId> orientationOf2DPlane_7,
      Entry<ReadOnlyCollection<IfcId>> loadedBy_8,
      Entry<ReadOnlyCollection<IfcId>> hasResults_9,
      Entry<IfcId> sharedPlacement_10,
      uint contentHash)
      : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, contentHash)
    {
      this.PredefinedType = predefinedType_6;
      this.OrientationOf2DPlane = orientationOf2DPlane_7;
      this.LoadedBy = loadedBy_8;
      this.HasResults = hasResults_9;
      this.SharedPlacement = sharedPlacement_10;
    }

    /// <summary>
    /// Throws if the guid is already present. Otherwise the new id is one past the current maximum:
    /// with MaxIfcId() at 41, the object gets id 42.
    /// </summary>
    public static IfcStructuralAnalysisModel Spawn(
      IfcDatabase db,
      QGuid globalId_1,
      Entry<IfcId> ownerHistory_2,
      Entry<IfcId> name_3,
      Entry<IfcId> description_4,
      Entry<IfcId> objectType_5,
      Entry<IfcAnalysisModelTypeEnum> predefinedType_6,
      Entry<IfcId> orientationOf2DPlane_7,
      Entry<ReadOnlyCollection<IfcId>> loadedBy_8,
      Entry<ReadOnlyCollection<IfcId>> hasResults_9,
      Entry<IfcId> sharedPlacement_10)
    {
      if (db.GetIfcIdForGuid(globalId_1).HasValue)
        throw new Exception("IfcStructuralAnalysisModel.Spawn : database already contains guid " + (object) globalId_1.IfcGuid);
      return new IfcStructuralAnalysisModel(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, predefinedType_6, orientationOf2DPlane_7, loadedBy_8, hasResults_9, sharedPlacement_10);
    }

    /// <summary>
    /// Index 0 of data is not read here, because the global id arrives already parsed. Indices 1 to
    /// 9 map in order to ownerHistory through sharedPlacement. A field that fails to parse is
    /// logged, replaced with a Null entry and sets Ok to false, but parsing carries on. The object
    /// is still constructed, and so registered, even when Ok is false.
    /// </summary>
    public static (bool Ok, IfcBase AtLine) TryStructuralAnalysisModelFromIfcString(
      IfcDatabase database,
      IfcId id,
      QGuid globalId_1,
      List<string> data)
    {
      bool flag = true;
      // Missing trailing fields read as "$". For example, if data has 5 elements, indices 5 to 9
      // all take "$".
      string str1 = 1 < data.Count ? data[1] : "$";
      Entry<IfcId> from1;
      if (!ImportIO.TryFromIfcString(str1, out from1))
      {
        flag = false;
        Messages.Handle(Messages.Type.Error, "IfcStructuralAnalysisModel " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str1);
        from1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      string str2 = 2 < data.Count ? data[2] : "$";
      Entry<IfcId> from2;
      if (!ImportIO.TryFromIfcString(str2, out from2))
      {
        flag = false;
        Messages.Handle(Messages.Type.Error, "IfcStructuralAnalysisModel " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str2);
        from2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      string str3 = 3 < data.Count ? data[3] : "$";
      Entry<IfcId> from3;
      if (!ImportIO.TryFromIfcString(str3, out from3))
      {
        flag = false;
        Messages.Handle(Messages.Type.Error, "IfcStructuralAnalysisModel " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str3);
        from3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      string str4 = 4 < data.Count ? data[4] : "$";
      Entry<IfcId> from4;
      if (!ImportIO.TryFromIfcString(str4, out from4))
      {
        flag = false;
        Messages.Handle(Messages.Type.Error, "IfcStructuralAnalysisModel " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str4);
        from4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      string str5 = 5 < data.Count ? data[5] : "$";
      Entry<IfcAnalysisModelTypeEnum> from5;
      if (!ImportIO.TryFromIfcString(str5, out from5))
      {
        flag = false;
        Messages.Handle(Messages.Type.Error, "IfcStructuralAnalysisModel " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcAnalysisModelTypeEnum> from " + str5);
        from5 = new Entry<IfcAnalysisModelTypeEnum>(DataEntry.Null, IfcAnalysisModelTypeEnum.NULL);
      }
      string str6 = 6 < data.Count ? data[6] : "$";
      Entry<IfcId> from6;
      if (!ImportIO.TryFromIfcString(str6, out from6))
      {
        flag = false;
        Messages.Handle(Messages.Type.Error, "IfcStructuralAnalysisModel " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str6);
        from6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      string str7 = 7 < data.Count ? data[7] : "$";
      Entry<ReadOnlyCollection<IfcId>> from7;
      if (!ImportIO.TryFromIfcString(str7, out from7))
      {
        flag = false;
        Messages.Handle(Messages.Type.Error, "IfcStructuralAnalysisModel " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str7);
        // A failed collection field falls back to the shared empty collection rather than null.
        from7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      string str8 = 8 < data.Count ? data[8] : "$";
      Entry<ReadOnlyCollection<IfcId>> from8;
      if (!ImportIO.TryFromIfcString(str8, out from8))
      {
        flag = false;
        Messages.Handle(Messages.Type.Error, "IfcStructuralAnalysisModel " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str8);
        from8 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      string str9 = 9 < data.Count ? data[9] : "$";
      Entry<IfcId> from9;
      if (!ImportIO.TryFromIfcString(str9, out from9))
      {
        flag = false;
        Messages.Handle(Messages.Type.Error, "IfcStructuralAnalysisModel " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str9);
        from9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      return (flag, (IfcBase) new IfcStructuralAnalysisModel(database, id, globalId_1, from1, from2, from3, from4, from5, from6, from7, from8, from9));
    }

    public override string ToString()
    {
      // Name, Description and ObjectType are written through SelectToIfcString with the database.
      // The other fields use plain ToIfcString. The attribute order matches the order the parser
      // reads.
      return this.IfcId.ToIfcString() + "= IFCSTRUCTURALANALYSISMODEL(" + global::ImportIO.ToIfcString(this.GlobalId) + "," + this.OwnerHistory.ToIfcString() + "," + this.Name.SelectToIfcString(this.Database) + "," + this.Description.SelectToIfcString(this.Database) + "," + this.ObjectType.SelectToIfcString(this.Database) + "," + this.PredefinedType.ToIfcString() + "," + this.OrientationOf2DPlane.ToIfcString() + "," + this.LoadedBy.ToIfcString() + "," + this.HasResults.ToIfcString() + "," + this.SharedPlacement.ToIfcString() + ");";
    }

    /// <summary>
    /// Base references come first, then OrientationOf2DPlane, the LoadedBy elements, the HasResults
    /// elements and SharedPlacement. Non-Value entries and null ids are skipped, and duplicates are
    /// not removed. PredefinedType is an enum, so it never yields an id.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
        foreach (IfcId ifcId in base.ReferencedIfcIds())
            yield return ifcId;
        if (this.OrientationOf2DPlane.Data == DataEntry.Value)
        {
            IfcId ifcId = this.OrientationOf2DPlane.Value;
            if (!ifcId.IsNull)
            {
                yield return this.OrientationOf2DPlane.Value;
            }
        }
        // A Value entry may still hold a null collection, so the collection is checked before it
        // is enumerated.
        if (this.LoadedBy.Data == DataEntry.Value && this.LoadedBy.Value != null)
        {
            foreach (IfcId ifcId in System.Linq.Enumerable.Where(this.LoadedBy.Value, id => !id.IsNull))
                yield return ifcId;
        }
        if (this.HasResults.Data == DataEntry.Value && this.HasResults.Value != null)
        {
            foreach (IfcId ifcId in System.Linq.Enumerable.Where(this.HasResults.Value, id => !id.IsNull))
                yield return ifcId;
        }
        if (this.SharedPlacement.Data == DataEntry.Value)
        {
            IfcId ifcId = this.SharedPlacement.Value;
            if (!ifcId.IsNull)
            {
                yield return this.SharedPlacement.Value;
            }
        }
    }

    /// <summary>
    /// Every id, including this object's own, is translated through map. GlobalId and
    /// PredefinedType are carried over unchanged. The public constructor registers the copy in
    /// other without checking whether the guid already exists there.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      IfcId id = this.IfcId.IfcIdCopy(map);
      Entry<IfcId> ownerHistory_2 = this.OwnerHistory.IfcIdCopy(map);
      Entry<IfcId> name_3 = this.Name.IfcIdCopy(map);
      Entry<IfcId> description_4 = this.Description.IfcIdCopy(map);
      Entry<IfcId> objectType_5 = this.ObjectType.IfcIdCopy(map);
      Entry<IfcId> orientationOf2DPlane_7 = this.OrientationOf2DPlane.IfcIdCopy(map);
      Entry<ReadOnlyCollection<IfcId>> loadedBy_8 = this.LoadedBy.IfcIdCopy(map);
      Entry<ReadOnlyCollection<IfcId>> hasResults_9 = this.HasResults.IfcIdCopy(map);
      Entry<IfcId> sharedPlacement_10 = this.SharedPlacement.IfcIdCopy(map);
      new IfcStructuralAnalysisModel(other, id, this.GlobalId, ownerHistory_2, name_3, description_4, objectType_5, this.PredefinedType, orientationOf2DPlane_7, loadedBy_8, hasResults_9, sharedPlacement_10);
    }

    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      // An object that is already mapped has already been copied or matched, so it is not copied
      // again.
      if (map.ContainsKey(this.IfcId))
        return;
      // Each referenced entity goes through IfcIdSpawn before this object is built. The entries
      // passed to the new object are those returned for the target.
      Entry<IfcId> ownerHistory_2 = this.OwnerHistory.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
      Entry<IfcId> name_3 = this.Name.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
      Entry<IfcId> description_4 = this.Description.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
      Entry<IfcId> objectType_5 = this.ObjectType.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
      Entry<IfcId> orientationOf2DPlane_7 = this.OrientationOf2DPlane.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
      Entry<ReadOnlyCollection<IfcId>> loadedBy_8 = this.LoadedBy.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
      Entry<ReadOnlyCollection<IfcId>> hasResults_9 = this.HasResults.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
      Entry<IfcId> sharedPlacement_10 = this.SharedPlacement.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
      // The source guid is kept unless the target already holds it, in which case the target
      // spawns a fresh guid.
      QGuid ifcGuid = target.GetIfcIdForGuid(this.GlobalId).HasValue ? target.SpawnGuid() : this.GlobalId;
      // The hash is computed once and shared by the probe object and any new object.
      uint hash = IfcStructuralAnalysisModel.ComputeContentHash(name_3, description_4, objectType_5, this.PredefinedType, orientationOf2DPlane_7, loadedBy_8, hasResults_9, sharedPlacement_10);
      bool flag = false;
      // The probe has a null database and a null id and is never registered. It only serves to ask
      // target for candidate objects through ExistingIfcId.
      IEnumerable<IfcId> source = target.ExistingIfcId(new IfcStructuralAnalysisModel(null, IfcId.Null, ifcGuid, ownerHistory_2, name_3, description_4, objectType_5, this.PredefinedType, orientationOf2DPlane_7, loadedBy_8, hasResults_9, sharedPlacement_10, hash));
      if (source != null)
      {
        // Candidates are tried in ascending id order, so when several match, the lowest id is
        // reused.
        IOrderedEnumerable<IfcId> orderedEnumerable = source.OrderBy(x => x.Id);
        foreach (IfcId id in orderedEnumerable)
        {
          IfcStructuralAnalysisModel item = (IfcStructuralAnalysisModel) target.GetObject(id);
          if (DeepEquals(thisAddOns, item, targetAddOns, false))
          {
            // A match is only recorded in map. No new object is created and no add-ons are
            // spawned.
            map.Add(this.IfcId, id);
            flag = true;
            break;
          }
        }
      }
      if (flag)
        return;
      // The new id is one past the target's current maximum, as in Spawn.
      IfcStructuralAnalysisModel ifcStructuralAnalysisModel = new IfcStructuralAnalysisModel(target, new IfcId(target.MaxIfcId() + 1), ifcGuid, ownerHistory_2, name_3, description_4, objectType_5, this.PredefinedType, orientationOf2DPlane_7, loadedBy_8, hasResults_9, sharedPlacement_10, hash);
      // The private constructor skips registration, so it must be done here.
      ifcStructuralAnalysisModel.AddToDatabase();
      // The mapping is added before add-ons are spawned, so add-ons hooked to this object can find
      // its target id in map.
      map.Add(this.IfcId, ifcStructuralAnalysisModel.IfcId);
      List<IfcId> source1;
      // With no add-on list for this object, the copy ends here.
      if (!thisAddOns.TryGetValue(this.IfcId, out source1) || source1 == null)
        return;
      Func<IfcId, IfcBase> func3 = new Func<IfcId, IfcBase>(id => this.Database.GetObject(id));
      Func<IfcBase, bool> func4 = new Func<IfcBase, bool>(x => x != null);
      // Add-on ids that do not resolve to an object in the source database are skipped. Each one
      // that does is spawned against the new object's id.
      foreach (IfcBase ifcBase in System.Linq.Enumerable.Where(System.Linq.Enumerable.Select(source1, func3), func4))
        ifcBase.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, ifcStructuralAnalysisModel.IfcId);
    }

    /// <summary>
    /// Does nothing. AddOnTo returns no ids for this type.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    {
    }

    /// <summary>
    /// Requires the GlobalId and OwnerHistory to match, then defers to SameContent for everything
    /// else.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      if (item == null || !(item is IfcStructuralAnalysisModel structuralAnalysisModel) || !(this.GlobalId == structuralAnalysisModel.GlobalId) || !(this.OwnerHistory == structuralAnalysisModel.OwnerHistory))
        return false;
      return this.SameContent(structuralAnalysisModel);
    }

    /// <summary>
    /// Compares exactly the fields that ComputeContentHash hashes, so objects that pass this check
    /// produce equal content hashes.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item == null || !(item is IfcStructuralAnalysisModel structuralAnalysisModel) || !(this.Name == structuralAnalysisModel.Name) || !(this.Description == structuralAnalysisModel.Description) || !(this.ObjectType == structuralAnalysisModel.ObjectType) || !(this.PredefinedType == structuralAnalysisModel.PredefinedType) || !(this.OrientationOf2DPlane == structuralAnalysisModel.OrientationOf2DPlane) || !this.LoadedBy.ContentEqualsExpressSet(structuralAnalysisModel.LoadedBy) || !this.HasResults.ContentEqualsExpressSet(structuralAnalysisModel.HasResults))
        return false;
      return this.SharedPlacement == structuralAnalysisModel.SharedPlacement;
    }

    /// <summary>
    /// The id entries and collections are hashed through Crc32 helpers. The enum entry is hashed by
    /// hand: first its Data state as a byte, then its value only when the state is Value.
    /// </summary>
    private static uint ComputeContentHash(
      Entry<IfcId> name_3,
      Entry<IfcId> description_4,
      Entry<IfcId> objectType_5,
      Entry<IfcAnalysisModelTypeEnum> predefinedType_6,
      Entry<IfcId> orientationOf2DPlane_7,
      Entry<ReadOnlyCollection<IfcId>> loadedBy_8,
      Entry<ReadOnlyCollection<IfcId>> hasResults_9,
      Entry<IfcId> sharedPlacement_10)
    {
      Crc32 crc32 = new Crc32();
      crc32.Add(name_3);
      crc32.Add(description_4);
      crc32.Add(objectType_5);
      // A Null PredefinedType contributes one byte, while a Value contributes two. Null entries
      // therefore hash alike whatever value they carry.
      crc32.Add((byte) predefinedType_6.Data);
      if (predefinedType_6.Data == DataEntry.Value)
        crc32.Add((byte) predefinedType_6.Value);
      crc32.Add(orientationOf2DPlane_7);
      crc32.AddExpressSet(loadedBy_8);
      crc32.AddExpressSet(hasResults_9);
      crc32.Add(sharedPlacement_10);
      return crc32.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Follows the same field order as ComputeContentHash, but hashes referenced objects through
    /// the database. It also adds a hash of this object's add-on list, which is treated as a set
    /// and hashed as add-ons.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      Crc32 crc32 = new Crc32();
      crc32.AddDeepHash(this.Database, this.Name, addOns);
      crc32.AddDeepHash(this.Database, this.Description, addOns);
      crc32.AddDeepHash(this.Database, this.ObjectType, addOns);
      crc32.Add((byte) this.PredefinedType.Data);
      if (this.PredefinedType.Data == DataEntry.Value)
        crc32.Add((byte) this.PredefinedType.Value);
      crc32.AddDeepHash(this.Database, this.OrientationOf2DPlane, addOns);
      crc32.AddDeepHashExpressSet(this.Database, this.LoadedBy, addOns);
      crc32.AddDeepHashExpressSet(this.Database, this.HasResults, addOns);
      crc32.AddDeepHash(this.Database, this.SharedPlacement, addOns);
      List<IfcId> found;
      // If addOns is null or has no entry for this object, a null list is passed on.
      List<IfcId> nullable = addOns != null && addOns.TryGetValue(this.IfcId, out found) ? found : null;
      crc32.Add(this.Database.DeepHashExpressSet(nullable, addOns, true));
      return crc32.Inverse;
    }

    /// <summary>
    /// Checks fields in the same order as DeepHash. PredefinedType is compared directly, and the
    /// other fields are compared through the two databases. Last, the add-on lists of both objects
    /// are compared as sets, with either list possibly null.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null)
        return false;
      IfcStructuralAnalysisModel structuralAnalysisModel = item as IfcStructuralAnalysisModel;
      if (structuralAnalysisModel == null || !this.Database.DeepEquals(this.Name, thisAddOns, structuralAnalysisModel.Database, structuralAnalysisModel.Name, itemAddOns) || !this.Database.DeepEquals(this.Description, thisAddOns, structuralAnalysisModel.Database, structuralAnalysisModel.Description, itemAddOns) || !this.Database.DeepEquals(this.ObjectType, thisAddOns, structuralAnalysisModel.Database, structuralAnalysisModel.ObjectType, itemAddOns) || this.PredefinedType != structuralAnalysisModel.PredefinedType || !this.Database.DeepEquals(this.OrientationOf2DPlane, thisAddOns, structuralAnalysisModel.Database, structuralAnalysisModel.OrientationOf2DPlane, itemAddOns) || !this.Database.DeepEqualsExpressSet(this.LoadedBy, thisAddOns, structuralAnalysisModel.Database, structuralAnalysisModel.LoadedBy, itemAddOns) || !this.Database.DeepEqualsExpressSet(this.HasResults, thisAddOns, structuralAnalysisModel.Database, structuralAnalysisModel.HasResults, itemAddOns) || !this.Database.DeepEquals(this.SharedPlacement, thisAddOns, structuralAnalysisModel.Database, structuralAnalysisModel.SharedPlacement, itemAddOns))
        return false;
      List<IfcId> found1;
      List<IfcId> nullable1 = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out found1) ? found1 : null;
      List<IfcId> found2;
      List<IfcId> nullable2 = itemAddOns != null && itemAddOns.TryGetValue(structuralAnalysisModel.IfcId, out found2) ? found2 : null;
      return this.Database.DeepEqualsExpressSet(nullable1, thisAddOns, structuralAnalysisModel.Database, nullable2, itemAddOns, true);
    }
  }
}
