/*
 * Represents one labor resource record, holding an optional predefined type on top of the
 * attributes kept by IfcConstructionResource. Instances come from the public constructor, from
 * Spawn (which picks the next free id), or from TryLaborResourceFromIfcString (which parses a
 * split attribute list). Every creation path ends in the public constructor, so the content hash
 * is computed and AddToDatabase runs once all fields are set. ToString writes the attributes back
 * in the same order the parser reads them. Copying, shallow comparison, content hashing and deep
 * comparison all leave GlobalId and OwnerHistory out of content, so two records that differ only
 * in those still match in content.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
  /// <summary>
  /// Definition from IAI: 
  /// 
  /// A resource consisting of a group of personnel (crew) or group of people such as foremen, management, supervisors, etc. A group of labour might be categorised according to trade or discipline or specialty rather than individuals. Labour used as a resource where the resource type is composed of multiple individuals that cannot be effectively distinguished is expected to use this entity.
  /// </summary>
  public sealed class IfcLaborResource : IfcConstructionResource
  {
    /// <summary>
    /// Predefined generic types for a labor resource.
    /// </summary>
    public readonly Entry<IfcLaborResourceTypeEnum> PredefinedType; // optional

    /// <summary>
    /// Fixed class tag for this entity; the base class and database can tell entity kinds apart by
    /// it.
    /// </summary>
    public override IfcClassId ClassId() => IfcClassId.IfcLaborResource;
    #region Factory
    /// <summary>
    /// Computes the content hash from every attribute except GlobalId and OwnerHistory, then chains
    /// to the private constructor. AddToDatabase runs in the body, after the chain has assigned all
    /// fields, so the database never sees a half-built object.
    /// </summary>
    public IfcLaborResource(IfcDatabase database, IfcId id,
      QGuid globalId_1, // GlobalId
      Entry<IfcId> ownerHistory_2, // optional 
      Entry<IfcId> name_3, // optional 
      Entry<IfcId> description_4, // optional 
      Entry<IfcId> objectType_5, // optional 
      Entry<IfcId> identification_6, // optional 
      Entry<IfcId> longDescription_7, // optional 
      Entry<IfcId> usage_8, // optional 
      Entry<ReadOnlyCollection<IfcId>> baseCosts_9, // optional set [1:∞] of ifcappliedvalue
      Entry<IfcId> baseQuantity_10, // optional 
      Entry<IfcLaborResourceTypeEnum> predefinedType_11 // optional 
      ) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, usage_8, baseCosts_9, baseQuantity_10, predefinedType_11, ComputeContentHash(name_3, description_4, objectType_5, identification_6, longDescription_7, usage_8, baseCosts_9, baseQuantity_10, predefinedType_11))
    { AddToDatabase(); }

    /// <summary>
    /// Takes an already computed hash and does not call AddToDatabase, so it only builds the
    /// object; here it is reached only through the public constructor above.
    /// </summary>
    private IfcLaborResource(IfcDatabase database, IfcId id,
      QGuid globalId_1, // GlobalId
      Entry<IfcId> ownerHistory_2, // optional 
      Entry<IfcId> name_3, // optional 
      Entry<IfcId> description_4, // optional 
      Entry<IfcId> objectType_5, // optional 
      Entry<IfcId> identification_6, // optional 
      Entry<IfcId> longDescription_7, // optional 
      Entry<IfcId> usage_8, // optional 
      Entry<ReadOnlyCollection<IfcId>> baseCosts_9, // optional set [1:∞] of ifcappliedvalue
      Entry<IfcId> baseQuantity_10, // optional 
      Entry<IfcLaborResourceTypeEnum> predefinedType_11, // optional 
      uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, usage_8, baseCosts_9, baseQuantity_10, contentHash)
    {
      // The only field set here; every inherited attribute and the hash are stored by the base
      // constructor.
      PredefinedType = predefinedType_11;
    }

    /// <summary>
    /// Creates a new resource with a fresh id in db; for example, if MaxIfcId() returns 41, the new
    /// object gets id 42.
    /// </summary>
    public static IfcLaborResource Spawn(
      IfcDatabase db,
      QGuid globalId_1, // GlobalId
      Entry<IfcId> ownerHistory_2, // optional 
      Entry<IfcId> name_3, // optional 
      Entry<IfcId> description_4, // optional 
      Entry<IfcId> objectType_5, // optional 
      Entry<IfcId> identification_6, // optional 
      Entry<IfcId> longDescription_7, // optional 
      Entry<IfcId> usage_8, // optional 
      Entry<ReadOnlyCollection<IfcId>> baseCosts_9, // optional set [1:∞] of ifcappliedvalue
      Entry<IfcId> baseQuantity_10, // optional 
      Entry<IfcLaborResourceTypeEnum> predefinedType_11 // optional 
      )
    {
      // A GlobalId may appear only once per database, so a duplicate throws before any object is
      // built or registered.
      if (db.GetIfcIdForGuid(globalId_1).HasValue)
        throw new Exception("IfcLaborResource.Spawn : database already contains guid " + globalId_1.IfcGuid);
      return new IfcLaborResource(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, usage_8, baseCosts_9, baseQuantity_10, predefinedType_11);
    }

    /// <summary>
    /// Parses attributes 1 to 10 from data, since the global id at index 0 arrives already parsed
    /// as globalId_1. A field that fails to parse logs an error, sets ok to false and is replaced
    /// by a Null entry. The object is still built and added to the database, and the flag only
    /// reports whether every field parsed.
    /// </summary>
    public static (bool ,IfcBase) TryLaborResourceFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      bool ok = true;
      // A list shorter than the attribute count is padded with "$", the STEP unset marker. For
      // example, a list of length 3 leaves fields 3 to 10 unset instead of failing.
      string s = data.Count > 1 ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, "IfcLaborResource " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = data.Count > 2 ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, "IfcLaborResource " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = data.Count > 3 ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, "IfcLaborResource " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = data.Count > 4 ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5))
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, "IfcLaborResource " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
        objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = data.Count > 5 ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> identification_6))
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, "IfcLaborResource " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
        identification_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = data.Count > 6 ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> longDescription_7))
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, "IfcLaborResource " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
        longDescription_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = data.Count > 7 ? data[7] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> usage_8))
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, "IfcLaborResource " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
        usage_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = data.Count > 8 ? data[8] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> baseCosts_9))
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, "IfcLaborResource " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
        // An empty collection replaces the failed set so that later calls such as ContentEquals
        // and IfcIdCopy receive a collection object instead of null.
        baseCosts_9 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      s = data.Count > 9 ? data[9] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> baseQuantity_10))
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, "IfcLaborResource " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
        baseQuantity_10 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = data.Count > 10 ? data[10] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcLaborResourceTypeEnum> predefinedType_11))
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, "IfcLaborResource " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcLaborResourceTypeEnum> from " + s);
        predefinedType_11 = new Entry<IfcLaborResourceTypeEnum>(DataEntry.Null, IfcLaborResourceTypeEnum.NULL);
      }
      // The id and globalId come from the caller unchanged, unlike Spawn, which checks neither.
      return (ok, new IfcLaborResource(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, usage_8, baseCosts_9, baseQuantity_10, predefinedType_11));
    }

    #endregion

    #region Output
    /// <summary>
    /// Writes one STEP instance line; the attribute order must match the indexes
    /// TryLaborResourceFromIfcString reads, or written files would not parse back into the same
    /// fields. The select-typed text and label fields are resolved through Database, and the other
    /// fields write their ids or enum directly.
    /// </summary>
    public override string ToString()
    {
      return IfcId.ToIfcString() + "= IFCLABORRESOURCE("
            + GlobalId.ToIfcString() + "," // global_id
            + OwnerHistory.ToIfcString() + "," // ifcownerhistory
            + Name.SelectToIfcString(Database) + "," // label
            + Description.SelectToIfcString(Database) + "," // text
            + ObjectType.SelectToIfcString(Database) + "," // label
            + Identification.SelectToIfcString(Database) + "," // label
            + LongDescription.SelectToIfcString(Database) + "," // text
            + Usage.ToIfcString() + "," // ifcresourceconsumableenum
            + BaseCosts.ToIfcString() + "," // set<ifcappliedvalue>
            + BaseQuantity.ToIfcString() + "," // ifcphysicalquantity
            + PredefinedType.ToIfcString() + ");";
    }
    #endregion 
    #region IIfcBase
    /// <summary>
    /// PredefinedType is an enum, not a reference, so this entity adds no ids beyond those the base
    /// class reports.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

    /// <summary>
    /// Builds the equivalent resource in other: each referencing attribute is translated through
    /// map into the target database's ids. GlobalId and the PredefinedType enum carry over
    /// unchanged. The constructor registers the new object in other and recomputes its content hash
    /// from the remapped ids.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var other_id = this.IfcId.IfcIdCopy(map);
      var other_OwnerHistory_2 = OwnerHistory.IfcIdCopy(map);
      var other_Name_3 = Name.IfcIdCopy(map);
      var other_Description_4 = Description.IfcIdCopy(map);
      var other_ObjectType_5 = ObjectType.IfcIdCopy(map);
      var other_Identification_6 = Identification.IfcIdCopy(map);
      var other_LongDescription_7 = LongDescription.IfcIdCopy(map);
      var other_Usage_8 = Usage.IfcIdCopy(map);
      var other_BaseCosts_9 = BaseCosts.IfcIdCopy(map);
      var other_BaseQuantity_10 = BaseQuantity.IfcIdCopy(map);
      var other_obj = new IfcLaborResource(other, other_id, GlobalId, other_OwnerHistory_2, other_Name_3, other_Description_4, other_ObjectType_5, other_Identification_6, other_LongDescription_7, other_Usage_8, other_BaseCosts_9, other_BaseQuantity_10, PredefinedType);
    }

    /// <summary>
    /// Full shallow equality: identity fields first, then the same attribute checks as SameContent.
    /// </summary>
    public override bool SameData(IIfcBase item) =>
      item is IfcLaborResource other
      && GlobalId == other.GlobalId
      && OwnerHistory == other.OwnerHistory
        && SameContent(other);

    /// <summary>
    /// Compares only the attributes that feed ComputeContentHash, so equal content implies equal
    /// hashes. BaseCosts uses ContentEquals because it is a collection.
    /// </summary>
    public override bool SameContent(IIfcBase item) =>
      item is IfcLaborResource other
      && Name == other.Name
      && Description == other.Description
      && ObjectType == other.ObjectType
      && Identification == other.Identification
      && LongDescription == other.LongDescription
      && Usage == other.Usage
      && BaseCosts.ContentEquals(other.BaseCosts)
      && BaseQuantity == other.BaseQuantity
      && PredefinedType == other.PredefinedType
      ;
    #endregion 

    #region Hash
    /// <summary>
    /// Hashes the same attributes SameContent compares, in constructor order; reordering the Add
    /// calls changes every stored hash.
    /// </summary>
    private static uint ComputeContentHash(
      Entry<IfcId> name_3, // optional 
      Entry<IfcId> description_4, // optional 
      Entry<IfcId> objectType_5, // optional 
      Entry<IfcId> identification_6, // optional 
      Entry<IfcId> longDescription_7, // optional 
      Entry<IfcId> usage_8, // optional 
      Entry<ReadOnlyCollection<IfcId>> baseCosts_9, // optional set [1:∞] of ifcappliedvalue
      Entry<IfcId> baseQuantity_10, // optional 
      Entry<IfcLaborResourceTypeEnum> predefinedType_11 // optional 
      )
    {
      Crc32 crc32 = new Crc32();
      crc32.Add(name_3);
      crc32.Add(description_4);
      crc32.Add(objectType_5);
      crc32.Add(identification_6);
      crc32.Add(longDescription_7);
      crc32.Add(usage_8);
      crc32.Add(baseCosts_9);
      crc32.Add(baseQuantity_10);
      // The enum is hashed as its presence state followed by its value, and the value only when
      // one is present. As a result, all unset entries hash alike whatever value they carry.
      crc32.Add((byte)predefinedType_11.Data);
      if (predefinedType_11.Data == DataEntry.Value)
        crc32.Add((byte)predefinedType_11.Value);


      // Returns the finished checksum of everything added above.
      return crc32.Inverse;
    }

    #endregion 
    #region AddOns
    /// <summary>
    /// A labor resource attaches itself to no other entity as an add-on.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
    #endregion 
    #region Deep Compare

    /// <summary>
    /// Unlike ComputeContentHash, which hashes ids, this follows each reference through Database,
    /// so equivalent graphs with different ids hash alike. GlobalId and OwnerHistory stay out here
    /// too. The attribute order must stay in step with DeepEquals.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      Crc32 crc32 = new Crc32();
      ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(crc32, Database, Description, addOns);
      ImportDeepComparison.AddDeepHash(crc32, Database, ObjectType, addOns);
      ImportDeepComparison.AddDeepHash(crc32, Database, Identification, addOns);
      ImportDeepComparison.AddDeepHash(crc32, Database, LongDescription, addOns);
      ImportDeepComparison.AddDeepHash(crc32, Database, Usage, addOns);
      ImportDeepComparison.AddDeepHash(crc32, Database, BaseCosts, addOns);
      ImportDeepComparison.AddDeepHash(crc32, Database, BaseQuantity, addOns);
      crc32.Add((byte)PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value)
        crc32.Add((byte)PredefinedType.Value);


      // No add-on entries exist when the dictionary is null or has no entry for this id; in both
      // cases null is passed on.
      var thisAddOns = 
         addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> found) ? found : null;
      // Folds in a hash over the add-ons attached to this resource, so add-ons affect the result.
      crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
      return crc32.Inverse;
    }

    /// <summary>
    /// Checks the same attributes as DeepHash, in the same order, resolving each side in its own
    /// database and stopping at the first mismatch. It then compares the add-on lists of both
    /// sides.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null || !(item is IfcLaborResource other))
        return false;

      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, Identification, thisAddOns, other.Database, other.Identification, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, LongDescription, thisAddOns, other.Database, other.LongDescription, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, Usage, thisAddOns, other.Database, other.Usage, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, BaseCosts, thisAddOns, other.Database, other.BaseCosts, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, BaseQuantity, thisAddOns, other.Database, other.BaseQuantity, itemAddOns))
        return false;
      // The enum holds no reference, so plain equality suffices here.
      if (PredefinedType != other.PredefinedType)
        return false;


      // Each side looks up its own add-ons under its own id, because the two objects may live in
      // different databases with different ids.
      var thisCallerList =
        thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> thisFound) ? thisFound : null;
      var itemCallerList =
         itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> itemFound) ? itemFound : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, thisCallerList, thisAddOns, other.Database, itemCallerList, itemAddOns, true);
    }

    #endregion


  }
}
