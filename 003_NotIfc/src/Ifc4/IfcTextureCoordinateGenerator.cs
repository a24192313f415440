/*
 * Models an entity with three attributes: an inherited list of ids in Maps, one id in Mode, and a
 * list of doubles in Parameter. Instances are parsed from a textual record, written back in the
 * same field order, and copied between databases. A CRC32 content hash over the three attributes
 * is computed once and handed to the base, so every path that builds an instance has to compute it
 * from the final attribute values. Spawn and SpawnDeepCopyTo first build an unregistered probe to
 * look for an equal instance already in the target, and allocate the next free id only when none
 * is found.
 */
using System.Collections.Generic;
using Obtevia;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4
{
  public sealed class IfcTextureCoordinateGenerator : IfcTextureCoordinate
  {
    /// <summary>
    /// Single reference id; ToString writes it through SelectToIfcString with the owning database
    /// rather than through a plain ToIfcString.
    /// </summary>
    public readonly Entry<IfcId> Mode;
    /// <summary>
    /// Plain numbers, not references, so the copy methods pass this entry on unchanged instead of
    /// remapping it.
    /// </summary>
    public readonly Entry<ReadOnlyCollection<double>> Parameter;
    public override IfcClassId ClassId() => IfcClassId.IfcTextureCoordinateGenerator;

    /// <summary>
    /// Registers itself in the given database as soon as it is built, which is why the import and
    /// AddCopyTo paths need no separate registration call.
    /// </summary>
    public IfcTextureCoordinateGenerator(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> maps_1, Entry<IfcId> mode_2, Entry<ReadOnlyCollection<double>> parameter_3)
    : this(database, id, maps_1, mode_2, parameter_3, ComputeContentHash(maps_1, mode_2, parameter_3))
    {
      AddToDatabase();
    }

    /// <summary>
    /// Does not register, so it can build probes with a null database and instances that the caller
    /// registers explicitly afterwards.
    /// </summary>
    private IfcTextureCoordinateGenerator(IfcDatabase  database, IfcId id, Entry<ReadOnlyCollection<IfcId>> maps_1, Entry<IfcId> mode_2, Entry<ReadOnlyCollection<double>> parameter_3, uint contentHash)
    : base(database, id, maps_1, contentHash)
    {
      Mode = mode_2;
      Parameter = parameter_3;
    }
    public static IfcTextureCoordinateGenerator Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> maps_1, Entry<IfcId> mode_2, Entry<ReadOnlyCollection<double>> parameter_3)
    {
      uint contentHash = ComputeContentHash(maps_1, mode_2, parameter_3);
      // The probe has no database and IfcId.Null; it only carries content and hash into the
      // lookup.
      var match = db.ExistingIfcId(new IfcTextureCoordinateGenerator(null, IfcId.Null, maps_1, mode_2, parameter_3, contentHash));
      if(match != null)
      {
        // With several matches the lowest id wins, e.g. matches 12 and 7 return instance 7.
        return (IfcTextureCoordinateGenerator) db.GetObject(new IfcId(match.Select(x => x.Id).Min()));
      }
      // A new id is one above the current maximum, e.g. a maximum of 40 gives 41.
      var instance = new IfcTextureCoordinateGenerator(db, new IfcId(db.MaxIfcId() + 1), maps_1, mode_2, parameter_3, contentHash);
      instance.AddToDatabase();
      return instance;
    }

    /// <summary>
    /// A failed field sets success to false, logs a debug message and falls back to a Null entry,
    /// so an instance is still built and registered in every case.
    /// </summary>
    public static (bool, IfcBase) TryTextureCoordinateGeneratorFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
    {
      bool success = true;
      string item;
      // Missing trailing fields are read as "$", e.g. a list of two items parses Parameter from
      // "$".
      item = data.Count > 0 ? data[0] : "$";
      if (!ImportIO.TryFromIfcString(item, out Entry<ReadOnlyCollection<IfcId>> maps_1))
      {
        success = false;
        Messages.Handle(Messages.Type.Debug, $"IfcTextureCoordinateGenerator {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {item}");
        maps_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      item = data.Count > 1 ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> mode_2))
      {
        success = false;
        Messages.Handle(Messages.Type.Debug, $"IfcTextureCoordinateGenerator {id.ToIfcString()} : Cannot parse Entry<IfcId> from {item}");
        mode_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      item = data.Count > 2 ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(item, out Entry<ReadOnlyCollection<double>> parameter_3))
      {
        success = false;
        Messages.Handle(Messages.Type.Debug, $"IfcTextureCoordinateGenerator {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<double>> from {item}");
        parameter_3 = new Entry<ReadOnlyCollection<double>>(DataEntry.Null, ImportIO.EmptyDoubleCollection);
      }
      return (success, new IfcTextureCoordinateGenerator(database, id, maps_1, mode_2, parameter_3));
    }

    public override string ToString()
    {
      return IfcId.ToIfcString() + "= IFCTEXTURECOORDINATEGENERATOR("
           + Maps.ToIfcString() + ","
           + ImportIO.SelectToIfcString(Mode, Database) + ","
           + Parameter.ToIfcString() + ");";
    }

    /// <summary>
    /// Yields the base class ids first, then Mode only if it holds a value that is not null;
    /// Parameter never contributes ids.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      foreach (var id in base.ReferencedIfcIds())
      {
        yield return id;
      }
      if (Mode.Data == DataEntry.Value)
      {
        var id = Mode.Value;
        if (!id.IsNull)
        {
          yield return Mode.Value;
        }
      }
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // The instance id and every reference are translated through map, and the public constructor
      // then registers the copy in other.
      var instanceId = IfcId.IfcIdCopy(map);
      var newMaps_1 = Maps.IfcIdCopy(map);
      var newMode_2 = Mode.IfcIdCopy(map);
      new IfcTextureCoordinateGenerator(other, instanceId, newMaps_1, newMode_2, Parameter);
    }

    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      // Instances that are already mapped are skipped, so an object reached through several
      // references is copied only once.
      if (!map.ContainsKey(IfcId))
      {
        // References are spawned first so that the hash and the probe use the target's ids.
        var newMaps_1 = Maps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var newMode_2 = Mode.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var contentHash = ComputeContentHash(newMaps_1, newMode_2, Parameter);
        var old = target.ExistingIfcId(new IfcTextureCoordinateGenerator(null, IfcId.Null, newMaps_1, newMode_2, Parameter, contentHash));
        if(old != null)
        {
          // Candidates are tried in ascending id order, and the first one that is deep-equal is
          // reused and recorded in map.
          foreach (var id in old.OrderBy(x => x.Id))
          {
            var match = (IfcTextureCoordinateGenerator) target.GetObject(id);
            if (DeepEquals(thisAddOns, match, targetAddOns, false))
            {
              map.Add(IfcId, id);
              return;
            }
          }
        }
        var newInstance = new IfcTextureCoordinateGenerator(target, new IfcId(target.MaxIfcId() + 1), newMaps_1, newMode_2, Parameter, contentHash);
        newInstance.AddToDatabase();
        map.Add(IfcId, newInstance.IfcId);
        // Add-ons attached to this instance in the source are spawned with the new instance's id
        // as their hook.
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
    /// Empty because AddOnTo returns no ids, so this type never hangs off another entity.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    {
    }

    public override bool SameData(IIfcBase item)
    {
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item)
    {
      if (item != null && item is IfcTextureCoordinateGenerator typed)
      {
        // Mode is compared with ==, while the two lists are compared element by element through
        // ContentEquals.
        return Maps.ContentEquals(typed.Maps) && Mode == typed.Mode && Parameter.ContentEquals(typed.Parameter);
      }
      return false;
    }

    private static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> maps_1, Entry<IfcId> mode_2, Entry<ReadOnlyCollection<double>> parameter_3)
    {
      var contentHash = new Crc32();
      contentHash.Add(maps_1);
      contentHash.Add(mode_2);
      contentHash.Add(parameter_3);
      return contentHash.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// References are hashed deeply through Database, Parameter by value, and then the set of
    /// add-ons attached to this instance is hashed.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var contentHash = new Crc32();
      contentHash.AddDeepHash(Database, Maps, addOns);
      contentHash.AddDeepHash(Database, Mode, addOns);
      contentHash.Add(Parameter);
      List<IfcId> instanceAddOns;
      // A null addOns dictionary, or one with no entry for this id, passes null to
      // DeepHashExpressSet.
      var addOnReferences = addOns != null && addOns.TryGetValue(IfcId, out instanceAddOns) ? instanceAddOns : null;
      contentHash.Add(Database.DeepHashExpressSet(addOnReferences, addOns, true));
      return contentHash.Inverse;
    }

    /// <summary>
    /// Checks the same parts as DeepHash in the same order and returns false at the first
    /// difference; the add-on sets of both sides are compared last.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null)
      {
        return false;
      }
      if (!(item is IfcTextureCoordinateGenerator typed))
      {
        return false;
      }
      if (!Database.DeepEquals(Maps, thisAddOns, typed.Database, typed.Maps, itemAddOns))
      {
        return false;
      }
      if (!Database.DeepEquals(Mode, thisAddOns, typed.Database, typed.Mode, itemAddOns))
      {
        return false;
      }
      if (!Parameter.ContentEquals(typed.Parameter))
      {
        return false;
      }
      List<IfcId> thisInstanceAddOns;
      var thisAddOnReferences = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out thisInstanceAddOns) ? thisInstanceAddOns : null;
      List<IfcId> itemInstanceAddOns;
      var itemAddOnReferences = itemAddOns != null && itemAddOns.TryGetValue(typed.IfcId, out itemInstanceAddOns) ? itemInstanceAddOns : null;
      return Database.DeepEqualsExpressSet(thisAddOnReferences, thisAddOns, typed.Database, itemAddOnReferences, itemAddOns, true);
    }
  }
}
