/*
 * Represents one relationship that ties a set of related object ids to a single relating library
 * reference inside an IfcDatabase. It covers parsing from attribute strings, writing back to text,
 * copying into other databases, cleanup after deprecations, and equality and hash checks. The
 * public constructor computes a CRC32 content hash over every attribute except GlobalId and
 * OwnerHistory and then registers the instance. The private constructor only stores fields, so the
 * caller decides whether and when the instance is added. Deep copies share an id map that records
 * each source object once it has been copied. Before creating a new target object, a copy reuses
 * any existing object that compares deeply equal.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Obtevia;

namespace NotIfc.Ifc4
{
  public sealed class IfcRelAssociatesLibrary : IfcRelAssociates
  {
    /// <summary>
    /// The single reference that all related objects point at. It is part of the content hash,
    /// ReferencedIfcIds, SameContent, DeepHash and DeepEquals.
    /// </summary>
    public readonly Entry<IfcId> RelatingLibrary;

    public override IfcClassId ClassId()
      => IfcClassId.IfcRelAssociatesLibrary;

    /// <summary>
    /// Every call registers the instance in the given database through AddToDatabase, so parsing,
    /// AddCopyTo and RespawnRelationship all add objects as a side effect.
    /// </summary>
    public IfcRelAssociatesLibrary(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingLibrary_6)
      : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingLibrary_6, ComputeContentHash(name_3, description_4, relatedObjects_5, relatingLibrary_6))
    {
      this.AddToDatabase();
    }

    /// <summary>
    /// Takes a precomputed hash and does not register. SpawnDeepCopyTo uses this for an
    /// unregistered probe with a null database, and for the real copy that it adds itself.
    /// </summary>
    private IfcRelAssociatesLibrary(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingLibrary_6, uint contentHash)
      : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, contentHash)
    {
      RelatingLibrary = relatingLibrary_6;
    }

    public static IfcRelAssociatesLibrary Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingLibrary_6)
    {
      // A GUID already present in db throws instead of creating a second object with it.
      if (db.GetIfcIdForGuid(globalId_1).HasValue)
        throw new Exception("IfcRelAssociatesLibrary.Spawn : database already contains guid " + globalId_1.IfcGuid);

      // The new id is one above the current maximum: with MaxIfcId() at 41, the object gets 42.
      return new IfcRelAssociatesLibrary(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingLibrary_6);
    }

    /// <summary>
    /// Index 0 of data is not read here because the global id arrives separately. Missing trailing
    /// fields fall back to "$". A field that fails to parse logs an error, clears valid and gets a
    /// Null entry, so an object is still built and registered.
    /// </summary>
    public static (bool valid, IfcBase ifcEntity) TryRelAssociatesLibraryFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      // 1.: IfcRoot.OwnerHistory
      string f1s = data.Count > 1 ? data[1] : "$";
      // Stays false once any field fails. Later successes do not reset it.
      bool valid = true;
      if (!ImportIO.TryFromIfcString(f1s, out Entry<IfcId> ownerHistory_2))
      {
        valid = false;
        Messages.Handle(Messages.Type.Error, "IfcRelAssociatesLibrary " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + f1s);
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      // 2.: IfcRoot.Name
      string f2s = data.Count > 2 ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(f2s, out Entry<IfcId> name_3))
      {
        valid = false;
        Messages.Handle(Messages.Type.Error, "IfcRelAssociatesLibrary " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + f2s);
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      // 3.: IfcRoot.Description
      string f3s = data.Count > 3 ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(f3s, out Entry<IfcId> description_4))
      {
        valid = false;
        Messages.Handle(Messages.Type.Error, "IfcRelAssociatesLibrary " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + f3s);
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      // 4.: IfcRelationship.RelatedObjects
      string f4s = data.Count > 4 ? data[4] : "$";
      if (!ImportIO.TrySelectFromIfcString(f4s, database, out Entry<ReadOnlyCollection<IfcId>> relatedObjects_5))
      {
        valid = false;
        Messages.Handle(Messages.Type.Error, "IfcRelAssociatesLibrary " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + f4s);
        // Uses the shared empty collection rather than a null value, so readers of Value that skip
        // the Data check see no ids.
        relatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }

      // 5.: IfcRelAssociatesLibrary.RelatingLibrary
      string f5s = data.Count > 5 ? data[5] : "$";
      if (!ImportIO.TrySelectFromIfcString(f5s, database, out Entry<IfcId> relatingLibrary_6))
      {
        valid = false;
        Messages.Handle(Messages.Type.Error, "IfcRelAssociatesLibrary " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + f5s);
        relatingLibrary_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }


      // Registration happens through the public constructor even when valid is false, so the
      // caller receives an already added object either way.
      return (valid, new IfcRelAssociatesLibrary(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingLibrary_6));
    }

    /// <summary>
    /// Attributes are written in the same order the parser reads them. OwnerHistory uses plain
    /// ToIfcString, while the other references go through SelectToIfcString with the database.
    /// </summary>
    public override string ToString()
      => this.IfcId.ToIfcString() + "= IFCRELASSOCIATESLIBRARY("
        + GlobalId.ToIfcString() + ","
        + OwnerHistory.ToIfcString() + ","
        + Name.SelectToIfcString(Database) + ","
        + Description.SelectToIfcString(Database) + ","
        + RelatedObjects.SelectToIfcString(Database) + ","
        + RelatingLibrary.SelectToIfcString(Database)
        + ");";

    /// <summary>
    /// Returns Value without checking Data, so an entry built by the parser fallback yields
    /// IfcId.Null.
    /// </summary>
    public override IfcId GetRelatingObjectId()
      => RelatingLibrary.Value;

    public override IEnumerable<IfcId> GetRelatedObjectIds()
    {
      // Yields nothing unless the entry holds a non-null collection. Null ids inside the
      // collection are skipped.
      if (RelatedObjects.Data == DataEntry.Value && (RelatedObjects.Value != null))
      {
        foreach (var id in RelatedObjects.Value.Where(id => !id.IsNull))
          yield return id;
      }
    }

    // -------------------------

    public override IEnumerable<IfcId> ReferencedIfcIds() // of this object, not its sub-objects
    {
      // The base class references come first. RelatingLibrary is added only when it is set and not
      // null.
      foreach (var id in base.ReferencedIfcIds())
        yield return id;

      if (RelatingLibrary.Data == DataEntry.Value)
      {
        IfcId id = RelatingLibrary.Value;
        if (!id.IsNull)
          yield return RelatingLibrary.Value;
      }
    }

    /// <summary>
    /// Every id goes through map and the GlobalId is kept unchanged. The public constructor
    /// registers the copy in other without any duplicate search.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // 0.: IfcId
      IfcId id_0 = SharedExtensions.IfcIdCopy(this.IfcId, map);

      // 1.: IfcRoot.OwnerHistory
      var ownerHistory_1 = OwnerHistory.IfcIdCopy(map);

      // 2.: IfcRoot.Name
      var name_2 = Name.IfcIdCopy(map);

      // 3.: IfcRoot.Description
      var description_3 = Description.IfcIdCopy(map);

      // 4.: IfcRelationship.RelatedObjects
      var relatedObjects_4 = RelatedObjects.IfcIdCopy(map);

      // 5.: IfcRelAssociatesLibrary.RelatingLibrary
      var relatingLibrary_5 = RelatingLibrary.IfcIdCopy(map);

      new IfcRelAssociatesLibrary(other, id_0, this.GlobalId, ownerHistory_1, name_2, description_3, relatedObjects_4, relatingLibrary_5);
    }

    /// <summary>
    /// Returns early when this id is already in map. Referenced objects are spawned first so that
    /// their target ids are available before this object's hash and lookup.
    /// </summary>
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      // exit on new id in info
      if (map.ContainsKey(this.IfcId))
        return;

      // 1.: IfcRoot.OwnerHistory
      var ownerHistory_1 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

      // 2.: IfcRoot.Name
      var name_2 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

      // 3.: IfcRoot.Description
      var description_3 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

      // 4.: IfcRelationship.RelatedObjects
      var relatedObjects_4 = RelatedObjects.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

      // 5.: IfcRelAssociatesLibrary.RelatingLibrary
      var relatingLibrary_5 = RelatingLibrary.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);


      // Keeps the source GUID unless the target already uses it; in that case a fresh GUID is
      // taken.
      var globalId = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
      var contentHash = ComputeContentHash(name_2, description_3, relatedObjects_4, relatingLibrary_5);
      // The probe is built with the private constructor and a null database, so it is not added.
      // ExistingIfcId returns candidate ids or null.
      var existingIds = target.ExistingIfcId(new IfcRelAssociatesLibrary(null, IfcId.Null, globalId, ownerHistory_1, name_2, description_3, relatedObjects_4, relatingLibrary_5, contentHash));
      if (existingIds != null)
      {
        // Candidates are tried in ascending id order, so when several match, the lowest id is
        // reused. callAsAddOn is false, so RelatedObjects are compared too.
        foreach (var id in existingIds.OrderBy(x => x.Id))
        {
          var obj = (IfcRelAssociatesLibrary)target.GetObject(id);
          if (DeepEquals(thisAddOns, obj, targetAddOns, false))
          {
            map.Add(this.IfcId, id);
            return;
          }
        }
      }

      // The private constructor does not register, so AddToDatabase is called explicitly. The new
      // id is the target maximum plus one.
      var res = new IfcRelAssociatesLibrary(target, new IfcId(target.MaxIfcId() + 1), globalId, ownerHistory_1, name_2, description_3, relatedObjects_4, relatingLibrary_5, contentHash);
      res.AddToDatabase();
      // The map entry is written before the add-ons are spawned, so a later visit to this source
      // object returns early.
      map.Add(this.IfcId, res.IfcId);

      // add add-ons
      if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> ids))
      {
        if (ids != null)
        {
          // Add-on ids with no object in the source database are skipped.
          foreach (var addon in ids.Select(id => Database.GetObject(id)).Where(x => x != null))
            addon.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, res.IfcId);
        }
      }
    }

    /// <summary>
    /// Always creates a new object with a fresh GUID through Spawn, with no reuse of equal objects.
    /// RelatedObjects is replaced by the single hookId, so the copy attaches only to the new target
    /// object.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    {
      // exit on new id in info
      if (map.ContainsKey(this.IfcId))
        return;

      // 1.: IfcRoot.OwnerHistory
      var ownerHistory_1 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

      // 2.: IfcRoot.Name
      var name_2 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

      // 3.: IfcRoot.Description
      var description_3 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

      // 4.: IfcRelationship.RelatedObjects
      var relatedObjects_4 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(new IfcId[] { hookId }));

      // 5.: IfcRelAssociatesLibrary.RelatingLibrary
      var relatingLibrary_5 = RelatingLibrary.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);


      var globalId = target.SpawnGuid();
      var res = IfcRelAssociatesLibrary.Spawn(target, globalId, ownerHistory_1, name_2, description_3, relatedObjects_4, relatingLibrary_5);
      map.Add(this.IfcId, res.IfcId);

      // Appends to the hook's add-on list, or starts one if the hook has none yet.
      if (targetAddOns.TryGetValue(hookId, out List<IfcId> ids))
      {
        ids.Add(res.IfcId);
      }
      else
      {
        targetAddOns.Add(hookId, new List<IfcId> { res.IfcId });
      }
    }

    /// <summary>
    /// Returns IfcId.Null when the object was removed outright, null when nothing changed, and the
    /// new id when it was rebuilt. For example, related ids {5,6,7} with deprecations {6} rebuild
    /// it with {5,7}; with deprecations {5,6,7} it is removed.
    /// </summary>
    public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
    {
      var relatedObjectsUpdate = false;
      if ((RelatedObjects.Data != DataEntry.Value) || (RelatedObjects.Value == null) || (RelatedObjects.Value.Count == 0) || RelatedObjects.Value.All(id => deprecations.Contains(id)))
      {
        Database.RemoveObject(this.IfcId);
        return IfcId.Null;
      }

      var relatedObjects_4 = RelatedObjects;
      if (RelatedObjects.Value.Any(id => deprecations.Contains(id)))
      {
        relatedObjects_4 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(RelatedObjects.Value.Where(id => !deprecations.Contains(id)).ToArray()));
        relatedObjectsUpdate = true;
      }

      // A missing or deprecated relating library removes the object even when related ids were
      // filtered above.
      if ((RelatingLibrary.Data != DataEntry.Value) || RelatingLibrary.Value.IsNull || deprecations.Contains(RelatingLibrary.Value))
      {
        Database.RemoveObject(this.IfcId);
        return IfcId.Null;
      }

      if (!relatedObjectsUpdate)
        return null;

      // The old object is removed first. The replacement keeps GlobalId, OwnerHistory, Name,
      // Description and RelatingLibrary and takes the id MaxIfcId()+1.
      Database.RemoveObject(this.IfcId);
      return (new IfcRelAssociatesLibrary(Database, new IfcId(Database.MaxIfcId() + 1),
        GlobalId, OwnerHistory, Name, Description, relatedObjects_4, RelatingLibrary)).IfcId;
    }

    // -------------------------

    public override bool SameData(IIfcBase item)
    {
      if (item != null)
      {
        // Equal data requires the same GlobalId and OwnerHistory on top of SameContent.
        if ((item is IfcRelAssociatesLibrary comp) && (GlobalId == comp.GlobalId) && (OwnerHistory == comp.OwnerHistory))
          return SameContent(comp);
      }
      return false;
    }

    public override bool SameContent(IIfcBase item)
    {
      if (item != null)
      {
        // RelatedObjects is compared with ContentEqualsExpressSet, matching the AddExpressSet step
        // in ComputeContentHash. The other attributes use ==.
        if ((item is IfcRelAssociatesLibrary comp) &&
          (Name == comp.Name) && (Description == comp.Description) && (RelatedObjects.ContentEqualsExpressSet(comp.RelatedObjects))
          && (RelatingLibrary == comp.RelatingLibrary))
          return true;
      }
      return false;
    }

    /// <summary>
    /// GlobalId and OwnerHistory are left out, so two objects that differ only in those share a
    /// hash, in line with SameContent.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingLibrary_6)
    {
      var crc = new Crc32();
      ImportIO.Add(crc, name_3);
      ImportIO.Add(crc, description_4);
      ImportExtensions.AddExpressSet(crc, relatedObjects_5);
      ImportIO.Add(crc, relatingLibrary_6);
      return crc.Inverse;
    }

    /// <summary>
    /// Lists the same ids as GetRelatedObjectIds: this relation counts as an add-on of each
    /// non-null related object.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo()
      => (RelatedObjects.Data == DataEntry.Value && (RelatedObjects.Value != null))
        ? RelatedObjects.Value.Where(id => !id.IsNull)
        : Enumerable.Empty<IfcId>();

    /// <summary>
    /// When callAsAddOn is true, RelatedObjects is skipped, matching SpawnAddOnTo, which replaces
    /// them with the hook id. The hash of this object's own add-ons is folded in at the end.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var crc = new Crc32();
      ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
      if (!callAsAddOn)
        ImportDeepComparison.AddDeepHashExpressSet(crc, Database, RelatedObjects, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, RelatingLibrary, addOns);

      // A null dictionary or a missing key passes a null list into DeepHashExpressSet.
      List<IfcId>ids = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> x) ? x : null;
      crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, ids, addOns, true));
      return crc.Inverse;
    }

    /// <summary>
    /// Follows the same attribute order and the same callAsAddOn exclusion as DeepHash. It returns
    /// false at the first difference and finally compares both objects' add-on lists as sets.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item is null)
        return false;

      if (!(item is IfcRelAssociatesLibrary comp))
        return false;

      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, comp.Database, comp.Name, itemAddOns))
        return false;

      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, comp.Database, comp.Description, itemAddOns))
        return false;

      if (!callAsAddOn && !ImportDeepComparison.DeepEqualsExpressSet(Database, RelatedObjects, thisAddOns, comp.Database, comp.RelatedObjects, itemAddOns))
        return false;

      if (!ImportDeepComparison.DeepEquals(Database, RelatingLibrary, thisAddOns, comp.Database, comp.RelatingLibrary, itemAddOns))
        return false;

      List<IfcId> ids = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> x) ? x : null;
      List<IfcId> compIds = itemAddOns != null && itemAddOns.TryGetValue(comp.IfcId, out List<IfcId> y) ? y : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, ids, thisAddOns, comp.Database, compIds, itemAddOns, true);
    }
  }
}
