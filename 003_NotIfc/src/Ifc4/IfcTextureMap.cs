/*
 * Models an entity that holds the inherited Maps ids, a list of Vertices ids and one MappedTo id.
 * Because AddOnTo returns MappedTo, an instance counts as an add-on of the entity it is mapped to.
 * Parsing, writing, Spawn and deep copy follow the same pattern as the other texture coordinate
 * type, with a CRC32 content hash computed once and passed to the base. When the host entity is
 * copied, SpawnAddOnTo re-creates the instance in the target pointing at the new host and records
 * it in the target's add-on table. DeepHash and DeepEquals leave MappedTo out when called as an
 * add-on, so a comparison started from the host does not loop back to it.
 */
using System.Collections.Generic;
using Obtevia;
using System;
using System.Collections.ObjectModel;
using System.Linq;
namespace NotIfc.Ifc4
{
  public sealed class IfcTextureMap : IfcTextureCoordinate
  {
    public readonly Entry<ReadOnlyCollection<IfcId>> Vertices; // TextureVertex
    /// <summary>
    /// Also the single id returned by AddOnTo, which makes this instance an add-on of that entity.
    /// </summary>
    public readonly Entry<IfcId> MappedTo; // Face
    public override IfcClassId ClassId() => IfcClassId.IfcTextureMap;

    /// <summary>
    /// Registers itself in the database immediately, as used by import and AddCopyTo.
    /// </summary>
    public IfcTextureMap(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> maps_1, Entry<ReadOnlyCollection<IfcId>> vertices_2, Entry<IfcId> mappedTo_3)
    : this(database, id, maps_1, vertices_2, mappedTo_3, ComputeContentHash(maps_1, vertices_2, mappedTo_3))
    {
      AddToDatabase();
    }

    /// <summary>
    /// Builds an instance without registering it; used for lookup probes with a null database and
    /// for instances registered explicitly afterwards.
    /// </summary>
    private IfcTextureMap(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> maps_1, Entry<ReadOnlyCollection<IfcId>> vertices_2, Entry<IfcId> mappedTo_3, uint contentHash)
    : base(database, id, maps_1, contentHash)
    {
      Vertices = vertices_2;
      MappedTo = mappedTo_3;
    }
    public static IfcTextureMap Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> maps_1, Entry<ReadOnlyCollection<IfcId>> vertices_2, Entry<IfcId> mappedTo_3)
    {
      uint contentHash = ComputeContentHash(maps_1, vertices_2, mappedTo_3);
      var match = db.ExistingIfcId(new IfcTextureMap(null, IfcId.Null, maps_1, vertices_2, mappedTo_3, contentHash));
      if(match != null)
      {
        // With several content matches the lowest id is returned, e.g. matches 30 and 9 give 9.
        return (IfcTextureMap) db.GetObject(new IfcId(match.Select(x => x.Id).Min()));
      }
      // A new id is the current maximum plus one, e.g. 40 becomes 41.
      var instance = new IfcTextureMap(db, new IfcId(db.MaxIfcId() + 1), maps_1, vertices_2, mappedTo_3, contentHash);
      instance.AddToDatabase();
      return instance;
    }

    /// <summary>
    /// Each unparsable or missing field, read as "$", falls back to a Null entry and clears
    /// success, but an instance is still built and registered.
    /// </summary>
    public static (bool, IfcBase) TryTextureMapFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
    {
      bool success = true;
      string item;
      item = data.Count > 0 ? data[0] : "$";
      if (!ImportIO.TryFromIfcString(item, out Entry<ReadOnlyCollection<IfcId>> maps_1))
      {
        success = false;
        Messages.Handle(Messages.Type.Debug, $"IfcTextureMap {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {item}");
        maps_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      item = data.Count > 1 ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(item, out Entry<ReadOnlyCollection<IfcId>> vertices_2))
      {
        success = false;
        Messages.Handle(Messages.Type.Debug, $"IfcTextureMap {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {item}");
        vertices_2 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      item = data.Count > 2 ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> mappedTo_3))
      {
        success = false;
        Messages.Handle(Messages.Type.Debug, $"IfcTextureMap {id.ToIfcString()} : Cannot parse Entry<IfcId> from {item}");
        mappedTo_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      return (success, new IfcTextureMap(database, id, maps_1, vertices_2, mappedTo_3));
    }

    public override string ToString()
    {
      return IfcId.ToIfcString() + "= IFCTEXTUREMAP("
           + Maps.ToIfcString() + ","
           + Vertices.ToIfcString() + ","
           + MappedTo.ToIfcString() + ");";
    }

    /// <summary>
    /// Yields the base ids first, then every Vertices id that is not null, then MappedTo when it
    /// holds a value that is not null.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      foreach (var id in base.ReferencedIfcIds())
      {
        yield return id;
      }
      // A list marked as a value can still be null, so it is checked before the ids are filtered.
      if (Vertices.Data == DataEntry.Value && Vertices.Value != null)
      {
        foreach (var id in Vertices.Value.Where(id => !id.IsNull))
        {
          yield return id;
        }
      }
      if (MappedTo.Data == DataEntry.Value)
      {
        var id = MappedTo.Value;
        if (!id.IsNull)
        {
          yield return MappedTo.Value;
        }
      }
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // Every reference, including the host in MappedTo, is translated through map, so the host
      // must be mapped for the copy to point at it.
      var instanceId = IfcId.IfcIdCopy(map);
      var newMaps_1 = Maps.IfcIdCopy(map);
      var newVertices_2 = Vertices.IfcIdCopy(map);
      var newMappedTo_3 = MappedTo.IfcIdCopy(map);
      new IfcTextureMap(other, instanceId, newMaps_1, newVertices_2, newMappedTo_3);
    }

    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      if (!map.ContainsKey(IfcId))
      {
        // Dependencies are spawned before the hash so that the probe holds target ids.
        var newMaps_1 = Maps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var newVertices_2 = Vertices.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var newMappedTo_3 = MappedTo.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var contentHash = ComputeContentHash(newMaps_1, newVertices_2, newMappedTo_3);
        var old = target.ExistingIfcId(new IfcTextureMap(null, IfcId.Null, newMaps_1, newVertices_2, newMappedTo_3, contentHash));
        if(old != null)
        {
          // Existing candidates are tried in ascending id order, and the first deep-equal one is
          // reused.
          foreach (var id in old.OrderBy(x => x.Id))
          {
            var match = (IfcTextureMap) target.GetObject(id);
            if (DeepEquals(thisAddOns, match, targetAddOns, false))
            {
              map.Add(IfcId, id);
              return;
            }
          }
        }
        var newInstance = new IfcTextureMap(target, new IfcId(target.MaxIfcId() + 1), newMaps_1, newVertices_2, newMappedTo_3, contentHash);
        newInstance.AddToDatabase();
        map.Add(IfcId, newInstance.IfcId);
        // Add-ons hooked to this instance in the source are spawned against the new id.
        if (thisAddOns.TryGetValue(IfcId, out var addOns))
        {
          if (addOns != null)
          {
            foreach (var hooked in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
            {
              hooked.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newInstance.IfcId);
            }
          }
        }
      }
    }

    /// <summary>
    /// Runs when the host is copied: the instance is rebuilt in the target with MappedTo replaced
    /// by hookId, then recorded both in map and under hookId in targetAddOns.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    {
      if (!map.ContainsKey(IfcId))
      {
        var newMaps_1 = Maps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var newVertices_2 = Vertices.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        // The new host id replaces the source reference, so MappedTo is not spawned through map.
        var newMappedTo_3 = new Entry<IfcId>(DataEntry.Value, hookId);
        // Spawn reuses an equal instance already in the target, so the id added to the add-on list
        // may belong to an existing object.
        var newInstance = Spawn(target, newMaps_1, newVertices_2, newMappedTo_3);
        map.Add(IfcId, newInstance.IfcId);
        // An existing list for this hook is extended; otherwise a new list holding only this id is
        // created.
        if (targetAddOns.TryGetValue(hookId, out var list))
        {
          list.Add(newInstance.IfcId);
          return;
        }
        targetAddOns.Add(hookId, new List<IfcId>() { newInstance.IfcId} );
      }
    }

    public override bool SameData(IIfcBase item)
    {
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item)
    {
      if (item != null && item is IfcTextureMap typed)
      {
        // MappedTo is compared with ==, while the two lists are compared by content.
        return Maps.ContentEquals(typed.Maps) && Vertices.ContentEquals(typed.Vertices) && MappedTo == typed.MappedTo;
      }
      return false;
    }

    private static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> maps_1, Entry<ReadOnlyCollection<IfcId>> vertices_2, Entry<IfcId> mappedTo_3)
    {
      var contentHash = new Crc32();
      contentHash.Add(maps_1);
      contentHash.Add(vertices_2);
      contentHash.Add(mappedTo_3);
      return contentHash.Inverse;
    }

    /// <summary>
    /// Returns at most one id, and returns nothing when MappedTo is Null or holds a null id.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo()
    {
      if (MappedTo.Data == DataEntry.Value)
      {
        var id = MappedTo.Value;
        if (!id.IsNull)
        {
          return new[] { MappedTo.Value };
        }
      }
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// MappedTo is hashed only for a direct call, so two add-ons on different hosts can hash alike
    /// when reached from their hosts.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var contentHash = new Crc32();
      contentHash.AddDeepHash(Database, Maps, addOns);
      contentHash.AddDeepHash(Database, Vertices, addOns);
      // When callAsAddOn is set, the host is the caller, and hashing it deeply would lead back to
      // the host.
      if (!callAsAddOn)
      {
        contentHash.AddDeepHash(Database, MappedTo, addOns);
      }
      List<IfcId> instanceAddOns;
      // A missing dictionary or entry passes null as this instance's add-on set.
      var addOnReferences = addOns != null && addOns.TryGetValue(IfcId, out instanceAddOns) ? instanceAddOns : null;
      contentHash.Add(Database.DeepHashExpressSet(addOnReferences, addOns, true));
      return contentHash.Inverse;
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null)
      {
        return false;
      }
      if (!(item is IfcTextureMap typed))
      {
        return false;
      }
      if (!Database.DeepEquals(Maps, thisAddOns, typed.Database, typed.Maps, itemAddOns))
      {
        return false;
      }
      if (!Database.DeepEquals(Vertices, thisAddOns, typed.Database, typed.Vertices, itemAddOns))
      {
        return false;
      }
      // The host reference is compared only for a direct call, matching the rule used in DeepHash.
      if (!callAsAddOn && !Database.DeepEquals(MappedTo, thisAddOns, typed.Database, typed.MappedTo, itemAddOns))
      {
        return false;
      }
      List<IfcId> thisInstanceAddOns;
      var thisAddOnReferences = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out thisInstanceAddOns) ? thisInstanceAddOns : null;
      List<IfcId> itemInstanceAddOns;
      var itemAddOnReferences = itemAddOns != null && itemAddOns.TryGetValue(typed.IfcId, out itemInstanceAddOns) ? itemInstanceAddOns : null;
      // Finally the add-on sets attached to the two instances must be equal as sets.
      return Database.DeepEqualsExpressSet(thisAddOnReferences, thisAddOns, typed.Database, itemAddOnReferences, itemAddOns, true);
    }
  }
}
