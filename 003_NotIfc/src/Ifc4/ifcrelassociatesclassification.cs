/*
 * Stores a relationship that links a set of related object ids to one relating classification id,
 * kept inside an IfcDatabase. Instances enter a database through the public constructor, which
 * computes a CRC content hash and registers the object; through Spawn, which picks the next free
 * id and rejects a known guid; or through the text parser, which reads positional fields and
 * substitutes null entries with a warning. Copying to another database goes either one-to-one
 * through AddCopyTo with an id map, or through SpawnDeepCopyTo, which reuses an equal target
 * instance found by content hash and DeepEquals before creating one. RespawnRelationship rebuilds
 * or removes the instance once referenced ids are deprecated.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4
{
  public sealed class IfcRelAssociatesClassification :
    IfcRelAssociates, IRelAssociatesClassification, IEquatable<IIfcBase>
  {
    // Optional attributes
    public readonly Entry<IfcId> RelatingClassification;

    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcRelAssociatesClassification;
    }

    public IClassificationSelect GetRelatingClassification
    {
      get
      {
        // An unset or null entry yields null without a database lookup; the `as` cast also yields
        // null when the stored object does not implement IClassificationSelect.
        if (RelatingClassification.Data != DataEntry.Value)
        {
          return null;
        }

        return Database.GetObject(RelatingClassification.Value) as IClassificationSelect;
      }
    }


    /// <summary>
    /// This constructor is reserved for internal object creation to keep the IfcId consecutive.
    /// </summary>
    public IfcRelAssociatesClassification(
        IfcDatabase database
      , IfcId id
      , QGuid globalId_1
      , Entry<IfcId> ownerHistory_2
      , Entry<IfcId> name_3
      , Entry<IfcId> description_4
      , Entry<ReadOnlyCollection<IfcId>> relatedObjects_5
      , Entry<IfcId> relatingClassification_6
    ) :
      this (database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingClassification_6, ComputeContentHash(name_3, description_4, relatedObjects_5, relatingClassification_6))
    {
      // Registration happens here and not in the private constructor, so the private one can build
      // unregistered probe instances for duplicate lookup.
      AddToDatabase();
    }

    /// <summary>
    /// Takes a precomputed hash and never registers itself; SpawnDeepCopyTo uses it both for a
    /// throwaway probe with a null database and for the target instance, which it then registers
    /// explicitly.
    /// </summary>
    private IfcRelAssociatesClassification(
        IfcDatabase database
      , IfcId id
      , QGuid globalId_1
      , Entry<IfcId> ownerHistory_2
      , Entry<IfcId> name_3
      , Entry<IfcId> description_4
      , Entry<ReadOnlyCollection<IfcId>> relatedObjects_5
      , Entry<IfcId> relatingClassification_6
      , uint contentHash
    ) :
      base(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, contentHash)

    {
      // Optional attributes
      this.RelatingClassification = relatingClassification_6;

    }

    public static IfcRelAssociatesClassification Spawn(
       IfcDatabase db
      , QGuid globalId_1
      , Entry<IfcId> ownerHistory_2
      , Entry<IfcId> name_3
      , Entry<IfcId> description_4
      , Entry<ReadOnlyCollection<IfcId>> relatedObjects_5
      , Entry<IfcId> relatingClassification_6
   )
    {
      // A guid already present in the target makes Spawn throw instead of creating a second object
      // with that guid.
      if (db.GetIfcIdForGuid(globalId_1).HasValue)
      {
        throw new Exception("IfcRelAssociatesClassification.Spawn : database already contains guid " + globalId_1.IfcGuid);
      }
      // New ids follow the current maximum, e.g. a database whose highest id is 41 gets 42.
      return new IfcRelAssociatesClassification(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingClassification_6);
    }

    public static (bool, IfcBase) TryRelAssociatesClassificationFromIfcString(
        IfcDatabase database
      , IfcId id
      , QGuid globalId_1
      , List<string> data
    )
    {
      var ok = true;
      // Field 0 is not read here because the guid arrives separately; fields 1 to 5 map to
      // attributes 2 to 6, and a missing trailing field is read as "$", the STEP notation for an
      // unset value.
      var ifcIdCopy = data.Count > 1 ? data[1] : "$";

      if (!ImportIO.TryFromIfcString(ifcIdCopy, out Entry<IfcId> ownerHistory_2))
      {
        // A failed field only clears ok and falls back to a null entry, so the remaining fields
        // are still parsed.
        ok = false;
        Messages.Handle(Messages.Type.Warning, "IfcRelAssociatesClassification " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ifcIdCopy);
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      ifcIdCopy = data.Count > 2 ? data[2] : "$";

      if (!ImportIO.TryFromIfcString(ifcIdCopy, out Entry<IfcId> name_3))
      {
        ok = false;
        Messages.Handle(Messages.Type.Warning, "IfcRelAssociatesClassification " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ifcIdCopy);
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      ifcIdCopy = data.Count > 3 ? data[3] : "$";

      if (!ImportIO.TryFromIfcString(ifcIdCopy, out Entry<IfcId> description_4))
      {
        ok = false;
        Messages.Handle(Messages.Type.Warning, "IfcRelAssociatesClassification " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ifcIdCopy);
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      ifcIdCopy = data.Count > 4 ? data[4] : "$";

      // Related objects go through the select parser, which takes the database; on failure the
      // fallback keeps a non-null empty collection but marks the entry as null.
      if (!ImportIO.TrySelectFromIfcString(ifcIdCopy, database, out Entry<ReadOnlyCollection<IfcId>> relatedObjects_5))
      {
        ok = false;
        Messages.Handle(Messages.Type.Warning, "IfcRelAssociatesClassification " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + ifcIdCopy);
        relatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }

      ifcIdCopy = data.Count > 5 ? data[5] : "$";

      if (!ImportIO.TrySelectFromIfcString(ifcIdCopy, database, out Entry<IfcId> relatingClassification_6))
      {
        ok = false;
        Messages.Handle(Messages.Type.Warning, "IfcRelAssociatesClassification " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + ifcIdCopy);
        relatingClassification_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      // The instance is built and registered even when some fields failed; the caller learns this
      // only from the returned flag.
      var r = new IfcRelAssociatesClassification(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingClassification_6);
      return (ok, r);
    }

    public override string ToString()
    {
      // Field order matches the parser's indices; only OwnerHistory is written without the
      // database-aware select form.
      return IfcId.ToIfcString() + "= IFCRELASSOCIATESCLASSIFICATION("
        + GlobalId.ToIfcString() + ","
        + OwnerHistory.ToIfcString() + ","
        + Name.SelectToIfcString(Database) + ","
        + Description.SelectToIfcString(Database) + ","
        + RelatedObjects.SelectToIfcString(Database) + ","
        + RelatingClassification.SelectToIfcString(Database)
        + ");";
    }

    #region Relationship

    // RelAssociates
    public override IfcId GetRelatingObjectId()
    {
      // For an unset entry this still returns whatever Value holds, which after a failed parse is
      // IfcId.Null.
      return RelatingClassification.Value;
    }

    //RelAssociates
    public override IEnumerable<IfcId> GetRelatedObjectIds()
    {
      // Yields nothing when the collection is unset and skips null ids inside it.
      if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null)
      {
        foreach (var id in RelatedObjects.Value.Where(id => !id.IsNull))
        {
          yield return id;
        }
      }
    }
    #endregion Relationship

    #region IO

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      foreach (var id in base.ReferencedIfcIds())
      {
        yield return id;
      }

      // The classification is reported after the base class references, and only when it is set
      // and not a null id.
      if (RelatingClassification.Data == DataEntry.Value)
      {
        var id = RelatingClassification.Value;
        if (!id.IsNull)
        {
          yield return RelatingClassification.Value;
        }
      }
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // Every id, including this instance's own, is translated through map; the GlobalId is kept,
      // and the public constructor recomputes the hash and registers the copy in other.
      var thisIfcIdCopy = IfcId.IfcIdCopy(map);
      var ownerHistory_2Copy = OwnerHistory.IfcIdCopy(map);
      var name_3Copy = Name.IfcIdCopy(map);
      var description_4Copy = Description.IfcIdCopy(map);
      var relatedObjects_5Copy = RelatedObjects.IfcIdCopy(map);
      var relatingClassification_6Copy = RelatingClassification.IfcIdCopy(map);
      new IfcRelAssociatesClassification(
        other
        , thisIfcIdCopy
        , GlobalId
        , ownerHistory_2Copy
        , name_3Copy
        , description_4Copy
        , relatedObjects_5Copy
        , relatingClassification_6Copy
      );
    }

    public override void SpawnDeepCopyTo(
      Dictionary<IfcId, IfcId> map,
      Dictionary<IfcId, List<IfcId>> thisAddOns,
      IfcDatabase target,
      Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      // Source objects already in map are skipped, so repeated or recursive calls copy each one at
      // most once.
      if (!map.ContainsKey(IfcId))
      {
        // Copy non-null references and attributes before comparison
        var spawnOwnerHistory = OwnerHistory.IfcIdSpawn(
          Database
        , thisAddOns
        , target
        , targetAddOns
        , map
        );
        var spawnName = Name.IfcIdSpawn(
          Database
        , thisAddOns
        , target
        , targetAddOns
        , map
        );
        var spawnDescription = Description.IfcIdSpawn(
          Database
        , thisAddOns
        , target
        , targetAddOns
        , map
        );
        var spawnRelatedObjects = RelatedObjects.IfcIdSpawn(
          Database
        , thisAddOns
        , target
        , targetAddOns
        , map
        );
        var spawnRelatingClassification = RelatingClassification.IfcIdSpawn(
          Database
        , thisAddOns
        , target
        , targetAddOns
        , map
        );
        // The source guid is reused unless the target already holds it, in which case a fresh guid
        // is drawn.
        var spawnGlobalId = target.GetIfcIdForGuid(GlobalId).HasValue
          ? target.SpawnGuid()
          : GlobalId;
        // find duplicates
        var ch = ComputeContentHash(
          spawnName
          , spawnDescription
          , spawnRelatedObjects
          , spawnRelatingClassification
        );
        // The probe has no database and a null id; it only serves as the lookup key for candidate
        // instances in the target.
        var potentialDuplicates = target.ExistingIfcId(
          new IfcRelAssociatesClassification(
            null
            , IfcId.Null
            , spawnGlobalId
            , spawnOwnerHistory
            , spawnName
            , spawnDescription
            , spawnRelatedObjects
            , spawnRelatingClassification
            , contentHash: ch
          ));
        if (potentialDuplicates != null)
        {
          // Candidates are tried in ascending id order, so the lowest equal instance wins; passing
          // false makes DeepEquals include RelatedObjects.
          foreach (var originalId in potentialDuplicates.OrderBy(x => x.Id))
          {
            var originalInstance = (IfcRelAssociatesClassification)target.GetObject(originalId);
            if (DeepEquals(thisAddOns, originalInstance, targetAddOns, false))
            {
              // On a match the source maps to the existing instance and nothing is created, so
              // this instance's add-ons are not copied either.
              map.Add(IfcId, originalInstance.IfcId);
              return;
            }
          }
        }
        // no equal found
        var itemTarget =
        new IfcRelAssociatesClassification(
          target
        , new IfcId(target.MaxIfcId() + 1)
        , spawnGlobalId
        , spawnOwnerHistory
        , spawnName
        , spawnDescription
        , spawnRelatedObjects
        , spawnRelatingClassification
        , contentHash: ch
          );
        // Needed because the private constructor does not register the instance.
        itemTarget.AddToDatabase();
        map.Add(IfcId, itemTarget.IfcId);
        //copy add ons
        if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOns) && addOns != null)
        {
          foreach (var id in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
          {
            id.SpawnAddOnTo(
            map
            , thisAddOns
            , target
            , targetAddOns
            , itemTarget.IfcId);

          }
        }
      }
    }

    /// <summary>
    /// Copies this relationship as an add-on of hookId in the target, with no duplicate search.
    /// </summary>
    public override void SpawnAddOnTo(
      Dictionary<IfcId, IfcId> map,
      Dictionary<IfcId, List<IfcId>> thisAddOns,
      IfcDatabase target,
      Dictionary<IfcId, List<IfcId>> targetAddOns,
      IfcId hookId
    )
    {
      if (!map.ContainsKey(IfcId))
      {
        // Copy non-null references and attributes
        var spawnOwnerHistory = OwnerHistory.IfcIdSpawn(
          Database
        , thisAddOns
        , target
        , targetAddOns
        , map
        );
        var spawnName = Name.IfcIdSpawn(
          Database
        , thisAddOns
        , target
        , targetAddOns
        , map
        );
        var spawnDescription = Description.IfcIdSpawn(
          Database
        , thisAddOns
        , target
        , targetAddOns
        , map
        );
        // Related objects are replaced by the hook alone, e.g. a source relating #5 and #9 spawned
        // onto hook #120 relates only #120.
        var spawnRelatedObjects = new Entry<ReadOnlyCollection<IfcId>>(
        DataEntry.Value
        , new ReadOnlyCollection<IfcId>(new[] { hookId }));
        var spawnRelatingClassification = RelatingClassification.IfcIdSpawn(
          Database
        , thisAddOns
        , target
        , targetAddOns
        , map
        );

        // Always a fresh guid, which keeps the guid check inside Spawn from throwing.
        var spawnGlobalId = target.SpawnGuid();

        var itemTarget = Spawn(target, spawnGlobalId, spawnOwnerHistory, spawnName, spawnDescription, spawnRelatedObjects, spawnRelatingClassification);

        map.Add(IfcId, itemTarget.IfcId);
        //copy add on
        if (targetAddOns.TryGetValue(hookId, out List<IfcId> list))
        {
          list.Add(itemTarget.IfcId);
        }
        else
        {
          targetAddOns.Add(hookId, new List<IfcId> { itemTarget.IfcId });
        }

      }
    }

    /// <summary>
    /// Returns IfcId.Null when the instance was removed, null when nothing changed, and the new id
    /// when it was rebuilt.
    /// </summary>
    public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
    {
      // first we filter the null objects
      var change = false;
      // Removes the relationship when related objects are unset, empty or all deprecated, e.g.
      // related {#3,#4} with deprecations {#3,#4}.
      if (!(RelatedObjects.Data == DataEntry.Value
        && RelatedObjects.Value != null
        && RelatedObjects.Value.Count > 0
        && !RelatedObjects.Value.All(id => deprecations.Contains(id))))
      {
        Database.RemoveObject(IfcId);
        return IfcId.Null;
      }

      var relatedObjects = RelatedObjects;
      // With related {#3,#4} and deprecations {#4}, the rebuilt entry holds only {#3}.
      if (RelatedObjects.Value.Any(id => deprecations.Contains(id)))
      {
        relatedObjects = new Entry<ReadOnlyCollection<IfcId>>(
          DataEntry.Value
        , new ReadOnlyCollection<IfcId>(RelatedObjects.Value.Where(id => !deprecations.Contains(id)).ToArray()));
        change = true;
      }

      // then the Mandatory Attributes
      if
      (
        RelatingClassification.Data != DataEntry.Value
        || RelatingClassification.Value.IsNull
        || deprecations.Contains(RelatingClassification.Value)
      )
      {
        Database.RemoveObject(IfcId);
        return IfcId.Null;
      }
      if (!change)
      {
        return null;
      }
      // we remove the previous instance
      Database.RemoveObject(IfcId);
      return new IfcRelAssociatesClassification(Database
        , new IfcId(
            Database.MaxIfcId() + 1)
        , GlobalId
        , OwnerHistory
        , Name
        , Description
        , relatedObjects
        , RelatingClassification).IfcId;
    }

    public override bool SameData(IIfcBase item)
    {
      // Adds identity, GlobalId and OwnerHistory, to the content comparison.
      if (item != null
        && item is IfcRelAssociatesClassification instance
        && GlobalId == instance.GlobalId
        && OwnerHistory == instance.OwnerHistory)
      {
        return SameContent(instance);
      }
      return false;
    }

    public override bool SameContent(IIfcBase item)
    {
      // Leaves out GlobalId and OwnerHistory; related objects use the set comparison and the other
      // attributes plain entry equality.
      if (item != null
        && item is IfcRelAssociatesClassification instance
        && Name == instance.Name
        && Description == instance.Description
        && RelatedObjects.ContentEqualsExpressSet(instance.RelatedObjects)
        && RelatingClassification == instance.RelatingClassification)
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Hashes the same four attributes SameContent compares, again leaving out GlobalId and
    /// OwnerHistory.
    /// </summary>
    private static uint ComputeContentHash(
        Entry<IfcId> name_3
      , Entry<IfcId> description_4
      , Entry<ReadOnlyCollection<IfcId>> relatedObjects_5
      , Entry<IfcId> relatingClassification_6
    )
    {
      var crc = new Crc32();
      crc.Add(name_3);
      crc.Add(description_4);
      crc.AddExpressSet(relatedObjects_5);
      crc.Add(relatingClassification_6);
      return crc.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo()
    {
      if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null)
      {
        // Marks this relationship as an add-on of each non-null related object.
        return RelatedObjects.Value.Where(id => !id.IsNull);
      }
      return Enumerable.Empty<IfcId>();
    }

    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var crc = new Crc32();
      // Attributes
      crc.AddDeepHash(Database, Name, addOns);
      crc.AddDeepHash(Database, Description, addOns);
      // When hashed as an add-on, related objects are skipped because they point back to the host,
      // which differs between copies, as SpawnAddOnTo shows.
      if (!callAsAddOn)
      {
        crc.AddDeepHashExpressSet(Database, RelatedObjects, addOns);
      }
      crc.AddDeepHash(Database, RelatingClassification, addOns);


      // This instance's own add-ons are hashed as a set, each in add-on mode; no entry hashes as a
      // null list.
      List<IfcId> list = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> addList))
        ? addList
        : null;
      crc.Add(Database.DeepHashExpressSet(list, addOns, true));
      return crc.Inverse;
    }

    /// <summary>
    /// Compares across two databases in the same attribute order as DeepHash, with the same skip of
    /// related objects in add-on mode.
    /// </summary>
    public override bool DeepEquals(
        Dictionary<IfcId, List<IfcId>> thisAddOns
      , IIfcBase item
      , Dictionary<IfcId, List<IfcId>> itemAddOns
      , bool callAsAddOn
    )
    {
      if (item == null)
      {
        return false;
      }
      if (!(item is IfcRelAssociatesClassification instance))
      {
        return false;
      }
      // Attributes
      if (!Database.DeepEquals(Name, thisAddOns, instance.Database, instance.Name, itemAddOns))
      {
        return false;
      }
      if (!Database.DeepEquals(Description, thisAddOns, instance.Database, instance.Description, itemAddOns))
      {
        return false;
      }
      if (!callAsAddOn && !Database.DeepEqualsExpressSet(RelatedObjects, thisAddOns, instance.Database, instance.RelatedObjects, itemAddOns))
      {
        return false;
      }
      if (!Database.DeepEquals(RelatingClassification, thisAddOns, instance.Database, instance.RelatingClassification, itemAddOns))
      {
        return false;
      }
      List<IfcId> thisList =
        (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisAddList))
        ? thisAddList
        : null;
      List<IfcId> targetList =
        (itemAddOns != null && itemAddOns.TryGetValue(instance.IfcId, out List<IfcId> targetAddList))
        ? targetAddList
        : null;
      // Add-on lists are compared as sets, with a missing entry passed on as null.
      return Database.DeepEqualsExpressSet(thisList, thisAddOns, instance.Database, targetList, itemAddOns, true);
    }

    #endregion IO
  }
}
