/*
 * Models an IFC4 protective device type entity that adds an optional predefined-type enum to the
 * fields inherited from IfcFlowControllerType, and moves it between STEP text, an IfcDatabase and
 * other databases. Instances come from the public constructor, from Spawn with a new id, from
 * parsing a split STEP line, or from copying into another database. The public constructor hashes
 * the content fields and passes the hash to the private constructor, then registers the instance.
 * SpawnDeepCopyTo spawns referenced entities first and reuses a target instance with equal hash
 * and deep content before creating a new one. The map dictionary is shared state across one copy
 * run, so each source id is copied at most once.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
  ///<summary> IfcProtectiveDeviceType </summary>
  public sealed class IfcProtectiveDeviceType : IfcFlowControllerType
  {
    ///<summary> PREDEFINEDTYPE </summary>
    public readonly Entry<IfcProtectiveDeviceTypeEnum> PredefinedType; /* OPTIONAL */

    ///<summary> Returns IfcClassId for IfcProtectiveDeviceType </summary>
    public override IfcClassId ClassId() => IfcClassId.IfcProtectiveDeviceType;
    
    #region input
    /// <summary> Standard constructor </summary>
    public IfcProtectiveDeviceType(IfcDatabase database, 
      IfcId id, 
      QGuid globalId_1, 
      Entry<IfcId> ownerHistory_2, 
      Entry<IfcId> name_3, 
      Entry<IfcId> description_4, 
      Entry<IfcId> applicableOccurrence_5, 
      Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, 
      Entry<ReadOnlyCollection<IfcId>> representationMaps_7, 
      Entry<IfcId> tag_8, 
      Entry<IfcId> elementType_9, 
      Entry<IfcProtectiveDeviceTypeEnum> predefinedType_10)
    : this(database, 
      id, 
      globalId_1, 
      ownerHistory_2, 
      name_3, 
      description_4, 
      applicableOccurrence_5, 
      hasPropertySets_6, 
      representationMaps_7, 
      tag_8, 
      elementType_9, 
      predefinedType_10,
      ComputeContentHash(
         name_3, 
        description_4, 
        applicableOccurrence_5, 
        hasPropertySets_6, 
        representationMaps_7, 
        tag_8, 
        elementType_9, 
        predefinedType_10))
    {
      // Registration happens only on this path; the private constructor never calls AddToDatabase,
      // so callers of that one must register the result themselves or leave it detached.
      AddToDatabase();
    }
    
    /// <summary> Full constructor where precomputed content hash value is known </summary>
    private IfcProtectiveDeviceType(IfcDatabase database, 
      IfcId id, 
      QGuid globalId_1, 
      Entry<IfcId> ownerHistory_2, 
      Entry<IfcId> name_3, 
      Entry<IfcId> description_4, 
      Entry<IfcId> applicableOccurrence_5, 
      Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, 
      Entry<ReadOnlyCollection<IfcId>> representationMaps_7, 
      Entry<IfcId> tag_8, 
      Entry<IfcId> elementType_9, 
      Entry<IfcProtectiveDeviceTypeEnum> predefinedType_10,
      uint contentHash)
    : base(
      database, 
      id, 
      globalId_1, 
      ownerHistory_2, 
      name_3, 
      description_4, 
      applicableOccurrence_5, 
      hasPropertySets_6, 
      representationMaps_7, 
      tag_8, 
      elementType_9, 
      contentHash)
    {
      // The base class receives the precomputed hash, so it covers PredefinedType even though only
      // this class stores that field.
      PredefinedType = predefinedType_10;
    }
    
    ///<summary> Spawn IfcProtectiveDeviceType inside database </summary>
    public static IfcProtectiveDeviceType Spawn(IfcDatabase db, 
      QGuid globalId_1, 
      Entry<IfcId> ownerHistory_2, 
      Entry<IfcId> name_3, 
      Entry<IfcId> description_4, 
      Entry<IfcId> applicableOccurrence_5, 
      Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, 
      Entry<ReadOnlyCollection<IfcId>> representationMaps_7, 
      Entry<IfcId> tag_8, 
      Entry<IfcId> elementType_9, 
      Entry<IfcProtectiveDeviceTypeEnum> predefinedType_10)
    {
      // A duplicate GlobalId aborts the spawn with an exception, so one database never holds two
      // instances with the same guid through this method.
      if (db.GetIfcIdForGuid(globalId_1) != null) throw new Exception($"{nameof(IfcProtectiveDeviceType)}.{nameof(Spawn)} : database already contains guid {globalId_1.IfcGuid}"); 
      // The id is one more than the highest id in use, e.g. max 41 gives 42.
      IfcId id = new IfcId(db.MaxIfcId() + 1);
      return new IfcProtectiveDeviceType(db, 
        id, 
        globalId_1, 
        ownerHistory_2, 
        name_3, 
        description_4, 
        applicableOccurrence_5, 
        hasPropertySets_6, 
        representationMaps_7, 
        tag_8, 
        elementType_9, 
        predefinedType_10);
    }
    
    /// <summary> Attempts to create IfcProtectiveDeviceType from IFC line. If return bool is true then it is safe to create new IfcBase instance. To create instance always call from IfcBase scope. </summary>
    public static (bool, IfcBase) TryProtectiveDeviceTypeFromIfcString(
      IfcDatabase database, 
      IfcId id, 
      QGuid globalId_1, 
      List<string> data)
    {
      // Every field is parsed even after a failure, so one call reports all bad attributes instead
      // of stopping at the first.
      bool success = true;
      string s;

      // Index 0 holds the GlobalId, which the caller has already parsed, so reading starts at 1. A
      // short list falls back to "$", the STEP marker for an unset value.
      s = 1 < data.Count ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
      {
        success = false;
        Messages.Handle(Messages.Type.Warning, $"{nameof(IfcProtectiveDeviceType)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}");
        // A failed field becomes a Null entry so construction can still go ahead; the false flag
        // tells the caller the data was incomplete.
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      s = 2 < data.Count ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
      {
        success = false;
        Messages.Handle(Messages.Type.Warning, $"{nameof(IfcProtectiveDeviceType)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}");
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      s = 3 < data.Count ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
      {
        success = false;
        Messages.Handle(Messages.Type.Warning, $"{nameof(IfcProtectiveDeviceType)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}");
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      s = 4 < data.Count ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> applicableOccurrence_5))
      {
        success = false;
        Messages.Handle(Messages.Type.Warning, $"{nameof(IfcProtectiveDeviceType)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}");
        applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      s = 5 < data.Count ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
      {
        success = false;
        Messages.Handle(Messages.Type.Warning, $"{nameof(IfcProtectiveDeviceType)} {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {s}");
        // Collection fields fall back to the shared empty id collection rather than null, so later
        // set comparisons and hashing have something to iterate.
        hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }

      s = 6 < data.Count ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
      {
        success = false;
        Messages.Handle(Messages.Type.Warning, $"{nameof(IfcProtectiveDeviceType)} {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {s}");
        representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }

      s = 7 < data.Count ? data[7] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8))
      {
        success = false;
        Messages.Handle(Messages.Type.Warning, $"{nameof(IfcProtectiveDeviceType)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}");
        tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      s = 8 < data.Count ? data[8] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> elementType_9))
      {
        success = false;
        Messages.Handle(Messages.Type.Warning, $"{nameof(IfcProtectiveDeviceType)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}");
        elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      s = 9 < data.Count ? data[9] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcProtectiveDeviceTypeEnum> predefinedType_10))
      {
        success = false;
        Messages.Handle(Messages.Type.Warning, $"{nameof(IfcProtectiveDeviceType)} {id.ToIfcString()} : Cannot parse Entry<Ifc4.IfcProtectiveDeviceTypeEnum> from {s}");
        // The enum fallback pairs DataEntry.Null with the enum's NULL member, which the content
        // hash records as just the Null flag byte.
        predefinedType_10 = new Entry<IfcProtectiveDeviceTypeEnum>(DataEntry.Null, IfcProtectiveDeviceTypeEnum.NULL);
      }

      // The instance is built through the public constructor, so it is added to the database even
      // when success is false.
      return (success, new IfcProtectiveDeviceType(database, 
        id, 
        globalId_1, 
        ownerHistory_2, 
        name_3, 
        description_4, 
        applicableOccurrence_5, 
        hasPropertySets_6, 
        representationMaps_7, 
        tag_8, 
        elementType_9, 
        predefinedType_10));
    }
    #endregion

    #region output
    /// <summary> Returns data as an IFC string. </summary>
    public override string ToString() => this.IfcId.ToIfcString() 
          + $"= {nameof(Ifc4.IfcProtectiveDeviceType).ToUpper()}("
          + GlobalId.ToIfcString() + "," 
          + OwnerHistory.ToIfcString() + "," 
          + Name.SelectToIfcString(Database) + "," 
          + Description.SelectToIfcString(Database) + "," 
          + ApplicableOccurrence.SelectToIfcString(Database) + "," 
          + HasPropertySets.ToIfcString() + "," 
          + RepresentationMaps.ToIfcString() + "," 
          + Tag.SelectToIfcString(Database) + "," 
          + ElementType.SelectToIfcString(Database) + "," 
          + PredefinedType.ToIfcString() + $");";

    /// <summary>
    /// PredefinedType is an enum value, not a reference, so no ids are added beyond those the base
    /// class reports.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();
    #endregion

    #region tools
    /// <summary>
    /// Every id field is translated through map, while GlobalId and PredefinedType are carried over
    /// unchanged. The public constructor both recomputes the hash from the translated ids and
    /// registers the copy in other.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      IfcId mapped = this.IfcId.IfcIdCopy(map);
      Entry<IfcId> copy_ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
      Entry<IfcId> copy_name_3 = Name.IfcIdCopy(map);
      Entry<IfcId> copy_description_4 = Description.IfcIdCopy(map);
      Entry<IfcId> copy_applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
      Entry<ReadOnlyCollection<IfcId>> copy_hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
      Entry<ReadOnlyCollection<IfcId>> copy_representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
      Entry<IfcId> copy_tag_8 = Tag.IfcIdCopy(map);
      Entry<IfcId> copy_elementType_9 = ElementType.IfcIdCopy(map);
      new IfcProtectiveDeviceType(other, mapped, GlobalId, copy_ownerHistory_2, copy_name_3, copy_description_4, copy_applicableOccurrence_5, copy_hasPropertySets_6, copy_representationMaps_7, copy_tag_8, copy_elementType_9, PredefinedType);
    }

    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      // An existing mapping means this instance was already copied or matched in this run, so
      // nothing is done and shared references are not duplicated.
      if (!map.ContainsKey(this.IfcId))
      {
        // Referenced entities are spawned before this one so their target ids exist and can feed
        // the hash and the equality check below.
        Entry<IfcId> copy_ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> copy_name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> copy_description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> copy_applicableOccurrence_5 = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<ReadOnlyCollection<IfcId>> copy_hasPropertySets_6 = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<ReadOnlyCollection<IfcId>> copy_representationMaps_7 = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> copy_tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> copy_elementType_9 = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        
        // If the target already uses this guid, a fresh one is taken, which keeps guids unique
        // there.
        QGuid use_guid = target.GetIfcIdForGuid(GlobalId) != null ? target.SpawnGuid() : GlobalId;

        // The hash is computed from the translated ids, so it is comparable with hashes of
        // instances already stored in the target.
        uint hashCode = ComputeContentHash(copy_name_3,
          copy_description_4,
          copy_applicableOccurrence_5,
          copy_hasPropertySets_6,
          copy_representationMaps_7,
          copy_tag_8,
          copy_elementType_9,
          PredefinedType);

        // The probe has no database and a Null id, and goes through the private constructor, so it
        // is never registered; it only serves as a lookup key for candidates with matching
        // content.
        IEnumerable<IfcId> ids = target.ExistingIfcId(new IfcProtectiveDeviceType(
          database: null, 
          id: IfcId.Null, 
          globalId_1: use_guid, 
          ownerHistory_2: copy_ownerHistory_2, 
          name_3: copy_name_3, 
          description_4: copy_description_4, 
          applicableOccurrence_5: copy_applicableOccurrence_5, 
          hasPropertySets_6: copy_hasPropertySets_6, 
          representationMaps_7: copy_representationMaps_7, 
          tag_8: copy_tag_8, 
          elementType_9: copy_elementType_9, 
          predefinedType_10: PredefinedType, 
          contentHash: hashCode));
        // Ids from the lookup are only candidates; a null result means no candidate and goes
        // straight to creation.
        if (ids != null)
        {
          // Sorting by Id makes the choice deterministic: the lowest-id deep-equal instance wins
          // when several match.
          foreach (IfcId storedInstanceId in ids.OrderBy(x => x.Id))
          {
            IfcProtectiveDeviceType storedInstance = (IfcProtectiveDeviceType) target.GetObject(storedInstanceId);
            // This source instance is compared with the stored one, each side using its own add-on
            // table.
            if (DeepEquals(thisAddOns: thisAddOns, item: storedInstance, itemAddOns: targetAddOns, callAsAddOn: false))
            {
              // found in target
              map.Add(this.IfcId, storedInstanceId);
              // Returning here reuses the target instance without spawning add-ons, since the
              // match already had equal add-ons.
              return;
            }      
          }
        }

        // not found in target
        IfcProtectiveDeviceType copy = new IfcProtectiveDeviceType(target, 
          new IfcId(target.MaxIfcId() + 1), 
          use_guid, 
          copy_ownerHistory_2, 
          copy_name_3, 
          copy_description_4, 
          copy_applicableOccurrence_5, 
          copy_hasPropertySets_6, 
          copy_representationMaps_7, 
          copy_tag_8, 
          copy_elementType_9, 
          PredefinedType, 
          hashCode);
        // import here
        copy.AddToDatabase();
        // The mapping is recorded before add-ons are spawned, so any add-on that refers back to
        // this instance finds its target id in map.
        map.Add(this.IfcId, copy.IfcId);

        // A missing key or a null list means the instance has no add-ons to bring along.
        if (thisAddOns.TryGetValue(this.IfcId, out var addons) && addons != null)
        {
          foreach (var addOn in addons.Select(id => Database.GetObject(id)).Where(x => x != null))
          {
            // Each add-on is resolved in the source database, ids with no object are skipped, and
            // the rest are hooked onto the new copy's id.
            addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
          }
        }
      }


    }

    /// <summary>
    /// This type is never an add-on of another entity (AddOnTo is empty), so there is nothing to
    /// attach to hookId.
    /// </summary>
    public override void SpawnAddOnTo(
      Dictionary<IfcId, IfcId> map, 
      Dictionary<IfcId, List<IfcId>> thisAddOns, 
      IfcDatabase target, 
      Dictionary<IfcId, List<IfcId>> targetAddOns, 
      IfcId hookId)
    {
      
    }

    /// <summary>
    /// Full equality: GlobalId and OwnerHistory must match, then the content fields decide.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      if (item != null)
      {
        if (item is IfcProtectiveDeviceType instance)
        {
          if (GlobalId == instance.GlobalId && OwnerHistory == instance.OwnerHistory) return SameContent(instance);
        }
      }
      return false;
    }

    public override bool SameContent(IIfcBase item)
    {
      if (item != null)
      {
        if (item is IfcProtectiveDeviceType instance)
        {
          // GlobalId and OwnerHistory are left out, matching ComputeContentHash, so equal content
          // yields an equal hash. HasPropertySets uses the set-based comparison, mirroring
          // AddExpressSet in the hash, while RepresentationMaps uses the plain content comparison.
          if (Name == instance.Name && Description == instance.Description && ApplicableOccurrence == instance.ApplicableOccurrence && HasPropertySets.ContentEqualsExpressSet(instance.HasPropertySets) && RepresentationMaps.ContentEquals(instance.RepresentationMaps) && Tag == instance.Tag && ElementType == instance.ElementType && PredefinedType == instance.PredefinedType) return true;
        }
      }
      return false;
    }

    /// <summary> Computes content hash code according to CRC32 algorithm </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, 
      Entry<IfcId> description_4, 
      Entry<IfcId> applicableOccurrence_5, 
      Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, 
      Entry<ReadOnlyCollection<IfcId>> representationMaps_7, 
      Entry<IfcId> tag_8, 
      Entry<IfcId> elementType_9, 
      Entry<IfcProtectiveDeviceTypeEnum> predefinedType_10) 
    {
      // Only content fields feed the hash, in the same order as SameContent; changing that order
      // or the set of fields changes every stored hash.
      Crc32 hash = new Crc32();
      hash.Add(name_3);
      hash.Add(description_4);
      hash.Add(applicableOccurrence_5);
      // HasPropertySets goes through the set variant, which keeps the hash consistent with
      // ContentEqualsExpressSet in SameContent.
      hash.AddExpressSet(hasPropertySets_6);
      hash.Add(representationMaps_7);
      hash.Add(tag_8);
      hash.Add(elementType_9);
      // The DataEntry flag is hashed first, so an unset enum and a set one never contribute the
      // same bytes.
      hash.Add((byte)predefinedType_10.Data);
      // The enum value byte is added only when a value is present, so unset entries hash on the
      // flag alone.
      if (predefinedType_10.Data == DataEntry.Value)
      {
        hash.Add((byte)predefinedType_10.Value);
      }
      return hash.Inverse;
    }
    #endregion

    #region deep equivalence
    /// <summary>
    /// An empty sequence declares that this type attaches to no other entity.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

    /// <summary>
    /// Same field order as ComputeContentHash, but each reference is followed through Database, so
    /// the hash reflects the referenced entities' content instead of their local ids.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      Crc32 crc32 = new Crc32();
      crc32.AddDeepHash(Database, Name, addOns);
      crc32.AddDeepHash(Database, Description, addOns);
      crc32.AddDeepHash(Database, ApplicableOccurrence, addOns);
      crc32.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
      crc32.AddDeepHash(Database, RepresentationMaps, addOns);
      crc32.AddDeepHash(Database, Tag, addOns);
      crc32.AddDeepHash(Database, ElementType, addOns);
      crc32.Add((byte)PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value)
      {
        crc32.Add((byte)PredefinedType.Value);
      }
      // Without an add-on table or an entry for this id, null is passed and the add-on step hashes
      // as having no add-ons.
      List<IfcId> instanceAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out var thisadn) ? thisadn : null;
      // Add-ons are hashed as a set, so their order in the list does not change the result.
      crc32.Add(Database.DeepHashExpressSet(instanceAddOns, addOns, true));
      return crc32.Inverse;
    }

    /// <summary>
    /// Checks run from the cheapest to the most structural and return false on the first mismatch.
    /// References are compared across the two databases, so equal content with different ids still
    /// counts as equal.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null) return false;
      if (!(item is IfcProtectiveDeviceType instance)) return false;
      if (!Database.DeepEquals(Name, thisAddOns, instance.Database, instance.Name, itemAddOns)) return false;
      if (!Database.DeepEquals(Description, thisAddOns, instance.Database, instance.Description, itemAddOns)) return false;
      if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, instance.Database, instance.ApplicableOccurrence, itemAddOns)) return false;
      // HasPropertySets is compared as a set, consistent with SameContent and DeepHash.
      if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, instance.Database, instance.HasPropertySets, itemAddOns)) return false;
      if (!Database.DeepEquals(RepresentationMaps, thisAddOns, instance.Database, instance.RepresentationMaps, itemAddOns)) return false;
      if (!Database.DeepEquals(Tag, thisAddOns, instance.Database, instance.Tag, itemAddOns)) return false;
      if (!Database.DeepEquals(ElementType, thisAddOns, instance.Database, instance.ElementType, itemAddOns)) return false;
      // The enum has no references, so a direct comparison is enough.
      if (PredefinedType != instance.PredefinedType) return false;
      List<IfcId> instanceAddOns = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var thisadn) ? thisadn : null;
      List<IfcId> targetAddOns = itemAddOns != null && itemAddOns.TryGetValue(instance.IfcId, out var targetadn) ? targetadn : null;
      // Each side's add-ons are looked up in its own table under its own id and then compared as
      // sets.
      return Database.DeepEqualsExpressSet(instanceAddOns, thisAddOns, instance.Database, targetAddOns, itemAddOns, true);
    }
    #endregion
  }
}
