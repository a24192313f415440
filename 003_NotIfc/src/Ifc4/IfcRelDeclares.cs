/*
 * Models an IFC declares-relationship: one relating context id and a set of related definition
 * ids, on top of the shared relationship fields. Objects come from parsing attribute strings, from
 * Spawn, or from copying out of another database, and the public constructor registers each one in
 * its database. SpawnDeepCopyTo and SpawnAddOnTo share an id map, so an entity already copied is
 * reused rather than duplicated. RespawnRelationship rebuilds or removes the object when
 * referenced ids become deprecated. ComputeContentHash, SameContent, DeepHash and DeepEquals all
 * cover Name, Description, RelatingContext and RelatedDefinitions but leave out GlobalId and
 * OwnerHistory.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{

  public sealed class IfcRelDeclares : IfcRelationship
  {
    #region Attributes

    /// <summary>
    /// Single reference to the context; RespawnRelationship keeps the object only while this entry
    /// holds a value whose id is neither null nor deprecated.
    /// </summary>
    public readonly Entry<IfcId> RelatingContext;
    /// <summary>
    /// Set of definition ids; it is compared and hashed through the ExpressSet helpers rather than
    /// by plain equality.
    /// </summary>
    public readonly Entry<ReadOnlyCollection<IfcId>> RelatedDefinitions;

    #endregion

    #region Ifc interface

    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcRelDeclares;
    }

    #endregion

    #region Constructor

    /// <summary>
    /// Computes the content hash from name, description, context and definitions (GlobalId and
    /// OwnerHistory are excluded), then calls AddToDatabase, so every object built through this
    /// constructor is registered in the database it receives.
    /// </summary>
    public IfcRelDeclares(IfcDatabase database,
      IfcId id,
      QGuid globalId_1,
      Entry<IfcId> ownerHistory_2,
      Entry<IfcId> name_3,
      Entry<IfcId> description_4,
      Entry<IfcId> relatingContext_5,
      Entry<ReadOnlyCollection<IfcId>> relatedDefinitions_6)
      : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingContext_5, relatedDefinitions_6, ComputeContentHash(name_3, description_4, relatingContext_5, relatedDefinitions_6))
    {
      AddToDatabase();
    }
    /// <summary>
    /// Does not call AddToDatabase; SpawnDeepCopyTo uses it both for an unregistered probe object
    /// with a null database and for a new object that it registers explicitly.
    /// </summary>
    IfcRelDeclares(IfcDatabase database,
        IfcId id,
      QGuid globalId_1,
      Entry<IfcId> ownerHistory_2,
      Entry<IfcId> name_3,
      Entry<IfcId> description_4,
      Entry<IfcId> relatingContext_5,
      Entry<ReadOnlyCollection<IfcId>> relatedDefinitions_6,
      uint contentHash)
        : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
    {
      RelatingContext = relatingContext_5;
      RelatedDefinitions = relatedDefinitions_6;
    }

    #endregion

    #region Spawn

    /// <summary>
    /// Creates the entity as reference to a database with a new unique IfcId for the given guid!
    /// Returns the new entity which is automatically copied into the given database as well!
    /// </summary>
    public static IfcRelDeclares Spawn(IfcDatabase db,
      QGuid globalId_1,
      Entry<IfcId> ownerHistory_2,
      Entry<IfcId> name_3,
      Entry<IfcId> description_4,
      Entry<IfcId> relatingContext_5,
      Entry<ReadOnlyCollection<IfcId>> relatedDefinitions_6)
    {
      // A guid may appear only once per database; the new id is the current maximum plus one, so a
      // maximum of 41 gives 42.
      if (db.GetIfcIdForGuid(globalId_1).HasValue)
        throw new Exception("IfcRelDeclares.Spawn : database already contains guid " + globalId_1.IfcGuid);
      return new IfcRelDeclares(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatingContext_5, relatedDefinitions_6);
    }

    #endregion

    #region IO

    /// <summary>
    /// data[0] is not read here because the guid arrives as globalId_1; attributes come from
    /// indices 1 to 5, and a missing index is read as "$". Each parse failure logs an error, sets
    /// ok to false and substitutes a Null entry, so the object is still built and registered even
    /// when false is returned. For example, a list of three strings leaves Description,
    /// RelatingContext and RelatedDefinitions to be parsed from "$".
    /// </summary>
    public static (bool, IfcBase) TryRelDeclaresFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      bool ok = true;
      string str;
      // 3 Attribute: Entry<IfcId> OwnerHistory 
      str = data.Count > 1 ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2))
      {
        ok = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelDeclares " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      // 4 Attribute: Entry<IfcId> Name 
      str = data.Count > 2 ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3))
      {
        ok = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelDeclares " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      // 5 Attribute: Entry<IfcId> Description 
      str = data.Count > 3 ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4))
      {
        ok = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelDeclares " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      // 6 Attribute: Entry<IfcId> RelatingContext 
      str = data.Count > 4 ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> relatingContext_5))
      {
        ok = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelDeclares " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
        relatingContext_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      // 7 Attribute: Entry<ReadOnlyCollection<IfcId>> RelatedDefinitions 
      str = data.Count > 5 ? data[5] : "$";
      // Unlike the single references, this set is parsed against the database; on failure it falls
      // back to a Null entry that holds the shared empty collection.
      if (!ImportIO.TrySelectFromIfcString(str, database, out Entry<ReadOnlyCollection<IfcId>> relatedDefinitions_6))
      {
        ok = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelDeclares " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + str);
        relatedDefinitions_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      // Construct ifc
      return (ok,
        new IfcRelDeclares(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingContext_5, relatedDefinitions_6));
    }

    /// <summary>
    /// Name, Description and RelatedDefinitions are written through SelectToIfcString with the
    /// database, while the id, GlobalId, OwnerHistory and RelatingContext use plain ToIfcString.
    /// </summary>
    public override string ToString()
    {
      return (IfcId.ToIfcString() + "= IFCRELDECLARES("
        + GlobalId.ToIfcString() + ","
        + OwnerHistory.ToIfcString() + ","
        + Name.SelectToIfcString(Database) + ","
        + Description.SelectToIfcString(Database) + ","
        + RelatingContext.ToIfcString() + ","
        + RelatedDefinitions.SelectToIfcString(Database) + ")"
      + ";");
    }

    #endregion

    #region Methods

    /// <summary>
    /// Returns the stored value without checking Data, so callers must check RelatingContext.Data
    /// themselves when it may not be a value.
    /// </summary>
    public override IfcId GetRelatingObjectId()
    {
      return RelatingContext.Value;
    }

    /// <summary>
    /// Yields nothing when the set is not a value or is null, and skips null ids.
    /// </summary>
    public override IEnumerable<IfcId> GetRelatedObjectIds()
    {
      if (RelatedDefinitions.Data == DataEntry.Value && RelatedDefinitions.Value != null)
        foreach (var id in RelatedDefinitions.Value.Where((id) => !id.IsNull))
          yield return id;
    }

    /// <summary>
    /// Base references come first, then the context, then the definitions; duplicates are not
    /// removed.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      foreach (var idOther in base.ReferencedIfcIds())
        yield return idOther;
      if (RelatingContext.Data == DataEntry.Value)
      {
        var id = RelatingContext.Value;
        if (!id.IsNull)
          yield return RelatingContext.Value;
      }
      if (RelatedDefinitions.Data == DataEntry.Value && RelatedDefinitions.Value != null)
        foreach (var id in RelatedDefinitions.Value.Where((id) => !id.IsNull))
          yield return id;
    }

    /// <summary>
    /// Automatically copies required entities to the other database
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // Every id is translated through map, but GlobalId is kept unchanged; the public constructor
      // registers the copy in other and recomputes its hash, and map itself is not updated here.
      var ifcId = IfcId.IfcIdCopy(map);
      var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
      var name_3 = Name.IfcIdCopy(map);
      var description_4 = Description.IfcIdCopy(map);
      var relatingContext_5 = RelatingContext.IfcIdCopy(map);
      var relatedDefinitions_6 = RelatedDefinitions.IfcIdCopy(map);
      new IfcRelDeclares(other, ifcId, GlobalId, ownerHistory_2, name_3, description_4, relatingContext_5, relatedDefinitions_6);
    }

    /// <summary>
    /// Spawns a variation of the entity into the target database if the new entity is not already in it.
    /// The new entity is automatically copied into the given database as well!
    /// </summary>
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map,
      Dictionary<IfcId, List<IfcId>> thisAddOns,
      IfcDatabase target,
      Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      // An id already in map has been handled before, so repeated or recursive calls return early.
      if (map.ContainsKey(this.IfcId))
        return;
      // Referenced entities are spawned first so that their target ids are known before the
      // content hash and the candidate lookup use them.
      var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var relatingContext_5 = RelatingContext.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var relatedDefinitions_6 = RelatedDefinitions.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      // The source guid is reused unless the target already holds it, in which case a fresh guid
      // is taken.
      var globalId_1 = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
      var contentHash = ComputeContentHash(name_3, description_4, relatingContext_5, relatedDefinitions_6);
      // The probe has no database and IfcId.Null and is never registered; it serves only to find
      // target objects with matching content.
      var existingIds = target.ExistingIfcId(new IfcRelDeclares(null, IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, relatingContext_5, relatedDefinitions_6, contentHash));
      // Candidates are tried in ascending id order, so when several deep-equal objects exist, the
      // lowest id is reused.
      if (existingIds != null)
        foreach (var existing in existingIds.OrderBy((x) => x.Id))
        {
          var existingObj = (IfcRelDeclares)target.GetObject(existing);
          if(DeepEquals(thisAddOns, existingObj, targetAddOns, false))
          {
            // Reusing an existing object skips the add-on spawning below.
            map.Add(this.IfcId, existing);
            return;
          }
        }
      // Built with the private constructor and the precomputed hash, so it must be registered
      // explicitly on the next line.
      var newObj = new IfcRelDeclares(target, new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatingContext_5, relatedDefinitions_6, contentHash);
      newObj.AddToDatabase();
      // The map entry is added before add-ons are spawned, so add-ons that resolve this id find
      // the new object.
      map.Add(this.IfcId, newObj.IfcId);
      // Add-ons recorded for this object in the source are spawned hooked to the new object; ids
      // that no longer resolve to an object are skipped.
      if(thisAddOns.TryGetValue(this.IfcId, out var thisict) && thisict != null)
        foreach (var id in thisict.Select((id) => Database.GetObject(id)).Where((x) => x != null))
          id.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newObj.IfcId);
    }

    /// <summary>
    /// Spawns a parent-child relationship for the ifc based on its collected "Add-On"-information
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map,
      Dictionary<IfcId, List<IfcId>> thisAddOns,
      IfcDatabase target,
      Dictionary<IfcId, List<IfcId>> targetAddOns,
      IfcId hookId)
    {
      // Creates a relationship whose only definition is hookId, always with a fresh guid, through
      // Spawn, which throws if that guid already exists. The new id is then appended to
      // targetAddOns under hookId, or a new list is started.
      if (map.ContainsKey(this.IfcId))
        return;
      var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var relatingContext_5 = RelatingContext.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var relatedDefinitions_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(new IfcId[] { hookId }));
      var globalId_1 = target.SpawnGuid();
      var newObj = IfcRelDeclares.Spawn(target, globalId_1, ownerHistory_2, name_3, description_4, relatingContext_5, relatedDefinitions_6);
      map.Add(this.IfcId, newObj.IfcId);
      if (targetAddOns.TryGetValue(hookId, out var thatict))
        thatict.Add(newObj.IfcId);
      else
        targetAddOns.Add(hookId, new List<IfcId>() { newObj.IfcId });
    }

    /// <summary>
    /// Tries to respawn the ifc excluding references to anything in the deprecations set.
    /// Returns null if the object is not changed. Returns IfcId.Null if the reference should be altered to a null value.
    /// </summary>
    public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
    {
      // An invalid or deprecated context, or a definition set that is missing, empty or fully
      // deprecated, removes the object and returns IfcId.Null. Partly deprecated definitions are
      // filtered; for example, {5,7,9} with deprecations {7} becomes {5,9}. The old object is
      // removed and a new one with the same GlobalId and a new id is created. Null ids in the set
      // are not filtered out.
      bool changed = false;
      bool relatingValid = false;
      if (RelatingContext.Data == DataEntry.Value)
      {
        var id = RelatingContext.Value;
        relatingValid = !id.IsNull && !deprecations.Contains(RelatingContext.Value);
      }
      if (!relatingValid)
      {
        Database.RemoveObject(this.IfcId);
        return IfcId.Null;
      }
      if (RelatedDefinitions.Data != DataEntry.Value || RelatedDefinitions.Value == null || RelatedDefinitions.Value.Count == 0 || RelatedDefinitions.Value.All((id) => deprecations.Contains(id)))
      {
        Database.RemoveObject(this.IfcId);
        return IfcId.Null;
      }
      var nextDef = RelatedDefinitions;
      if (RelatedDefinitions.Value.Any((id) => deprecations.Contains(id)))
      {
        nextDef = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(RelatedDefinitions.Value.Where((id) => !deprecations.Contains(id)).ToArray()));
        changed = true;
      }
      // Nothing was deprecated, so the object stays as it is and null is returned.
      if (!changed)
        return null;
      Database.RemoveObject(this.IfcId);
      return new IfcRelDeclares(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, RelatingContext, nextDef).IfcId;
    }


    /// <summary>
    /// Adds GlobalId and OwnerHistory to the fields that SameContent compares.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      if (item != null)
        if (item is IfcRelDeclares other)
          if (GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory)
            return SameContent(other);
      return false;
    }

    /// <summary>
    /// Ignores GlobalId and OwnerHistory, which matches the inputs of ComputeContentHash, so equal
    /// content gives an equal hash.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item != null)
        if (item is IfcRelDeclares other)
          if (Name == other.Name && Description == other.Description && RelatingContext == other.RelatingContext && RelatedDefinitions.ContentEqualsExpressSet(other.RelatedDefinitions))
            return true;
      return false;
    }

    /// <summary>
    /// Hashes the same four fields that SameContent compares; the definitions go through
    /// AddExpressSet, in line with their set comparison.
    /// </summary>
    static uint ComputeContentHash(
      Entry<IfcId> name_3, 
      Entry<IfcId> description_4,
      Entry<IfcId> relatingContext_5,
      Entry<ReadOnlyCollection<IfcId>> relatedDefinitions_6)
    {
      var crc = new Obtevia.Crc32();
      crc.Add(name_3);
      crc.Add(description_4);
      crc.Add(relatingContext_5);
      crc.AddExpressSet(relatedDefinitions_6);
      return crc.Inverse;
    }


    /// <summary>
    /// The relationship counts as an add-on of each non-null definition id.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo()
    {
      if (RelatedDefinitions.Data == DataEntry.Value && RelatedDefinitions.Value != null)
        return RelatedDefinitions.Value.Where((id) => !id.IsNull);
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// With callAsAddOn set, the definitions are left out, in the same way as DeepEquals with the
    /// same flag. The object's own add-on list, or null if it has none, is then hashed with the
    /// flag set to true.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var crc = new Obtevia.Crc32();
      crc.AddDeepHash(Database, Name, addOns);
      crc.AddDeepHash(Database, Description, addOns);
      crc.AddDeepHash(Database, RelatingContext, addOns);
      if (!callAsAddOn)
        crc.AddDeepHashExpressSet(Database, RelatedDefinitions, addOns);
      List<IfcId> addon = null;
      if (addOns != null)
        if (addOns.TryGetValue(this.IfcId, out var addonList))
          addon = addonList;
      crc.Add(Database.DeepHashExpressSet(addon, addOns, true));
      return crc.Inverse;
    }

    /// <summary>
    /// Mirrors DeepHash: it compares Name, Description and RelatingContext across both databases,
    /// compares the definitions unless callAsAddOn is set, and finally compares each side's own
    /// add-on lists; any other type gives false.
    /// </summary>
    public override bool DeepEquals(
        Dictionary<IfcId, List<IfcId>> thisAddOns,
        IIfcBase item,
        Dictionary<IfcId, List<IfcId>> itemAddOns,
        bool callAsAddOn)
    {
      if (!(item is IfcRelDeclares other))
        return false;
      if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns))
        return false;
      if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns))
        return false;
      if (!Database.DeepEquals(RelatingContext, thisAddOns, other.Database, other.RelatingContext, itemAddOns))
        return false;
      if (!callAsAddOn && !Database.DeepEqualsExpressSet(RelatedDefinitions, thisAddOns, other.Database, other.RelatedDefinitions, itemAddOns))
        return false;
      List<IfcId> thisAddon = null, otherAddon = null;
      if (thisAddOns != null)
        if (thisAddOns.TryGetValue(this.IfcId, out var thisAddonList))
          thisAddon = thisAddonList;
      if (itemAddOns != null)
        if (itemAddOns.TryGetValue(other.IfcId, out var otherAddonList))
          otherAddon = otherAddonList;
      return Database.DeepEqualsExpressSet(thisAddon, thisAddOns, other.Database, otherAddon, itemAddOns, true);
    }

    #endregion
  }

}
