/*
 * Models a property whose upper bound, lower bound, unit and set-point are each an Entry<IfcId>
 * that points at another object in an IfcDatabase. Objects enter a database in two ways: through
 * the public constructor, which the STEP argument parser calls, or through Spawn, which first
 * looks for an entity with equal content and reuses the lowest matching id. A content hash over
 * the six reference entries is computed once at construction and handed to the base class.
 * SpawnDeepCopyTo does the same lookup across databases, but it confirms each candidate with
 * DeepEquals and records every source-to-target id pair in the shared map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
  public sealed class IfcPropertyBoundedValue : IfcSimpleProperty, IPropertyBoundedValue, IProperty
  {
    /// <summary>
    /// Each reference counts only when its Data flag is DataEntry.Value. Every member below that
    /// dereferences an id checks that flag first instead of relying on the id alone.
    /// </summary>
    public readonly Entry<IfcId> UpperBoundValue;
    public readonly Entry<IfcId> LowerBoundValue;
    public readonly Entry<IfcId> Unit;
    public readonly Entry<IfcId> SetPointValue;
    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcPropertyBoundedValue;
    }

    /// <summary>
    /// Resolves three references in the fixed order upper, lower, set point, while the unit is
    /// exposed through UnitIfcId instead. A slot is null when the entry isn't a value, when its id
    /// is null, or when the object it points to isn't an IValue.
    /// </summary>
    public IValue[] GetData
    {
      get
      {
        return new IValue[]
        {
          UpperBoundValue.Data == DataEntry.Value && UpperBoundValue.Value.IsNull == false ? Database.GetObject(UpperBoundValue.Value) as IValue : null,
          LowerBoundValue.Data == DataEntry.Value && LowerBoundValue.Value.IsNull == false ? Database.GetObject(LowerBoundValue.Value) as IValue : null,
          SetPointValue.Data == DataEntry.Value && SetPointValue.Value.IsNull == false ? Database.GetObject(SetPointValue.Value) as IValue : null,
        };
      }
    }
    /// <summary>
    /// Returns the unit id only when the entry carries a value and otherwise returns IfcId.Null, so
    /// callers need not inspect the Data flag.
    /// </summary>
    public IfcId UnitIfcId
    {
      get
      {
        return Unit.Data == DataEntry.Value ? Unit.Value : IfcId.Null;
      }
    }
    /// <summary>
    /// Computes the content hash from the entries and lets the private constructor store the
    /// fields. It then registers the new entity in its database at once.
    /// </summary>
    public IfcPropertyBoundedValue(IfcDatabase database, IfcId id, Entry<IfcId> name, Entry<IfcId> description, Entry<IfcId> upperBoundValue, Entry<IfcId> lowerBoundValue, Entry<IfcId> unit, Entry<IfcId> setPointValue) : this(database, id, name, description, upperBoundValue, lowerBoundValue, unit, setPointValue, ComputeContentHash(name, description, upperBoundValue, lowerBoundValue, unit, setPointValue))
    {
      AddToDatabase();
    }
    /// <summary>
    /// Stores the fields but doesn't register the entity. This lets Spawn and SpawnDeepCopyTo build
    /// a probe with a null database purely to query ExistingIfcId.
    /// </summary>
    private IfcPropertyBoundedValue(IfcDatabase database, IfcId id, Entry<IfcId> name, Entry<IfcId> description, Entry<IfcId> upperBoundValue, Entry<IfcId> lowerBoundValue, Entry<IfcId> unit, Entry<IfcId> setPointValue, uint contentHash) : base(database, id, name, description, contentHash)
    {
      UpperBoundValue = upperBoundValue;
      LowerBoundValue = lowerBoundValue;
      Unit = unit;
      SetPointValue = setPointValue;
    }

    public static IfcPropertyBoundedValue Spawn(IfcDatabase db, Entry<IfcId> name, Entry<IfcId> description, Entry<IfcId> upperBoundValue, Entry<IfcId> lowerBoundValue, Entry<IfcId> unit, Entry<IfcId> setPointValue)
    {
      uint contentHash = ComputeContentHash(name, description, upperBoundValue, lowerBoundValue, unit, setPointValue);
      // The probe carries IfcId.Null and no database, and it is never added. It exists only so the
      // database can report the ids of entities with matching content.
      IEnumerable<IfcId> found = db.ExistingIfcId(new IfcPropertyBoundedValue(null, IfcId.Null, name, description, upperBoundValue, lowerBoundValue, unit, setPointValue, contentHash));
      if (found != null)
      {
        // When several entities match, the smallest numeric id wins. For example, matches #12 and
        // #7 yield #7, so repeated spawns of the same content resolve to one entity.
        return (IfcPropertyBoundedValue)db.GetObject(new IfcId(found.Select(x => x.Id).Min()));
      }

      // A new entity gets one more than the database's current maximum id; for example, a maximum
      // of 41 gives #42. The entity is registered only after construction finishes.
      IfcPropertyBoundedValue ret = new IfcPropertyBoundedValue(db, new IfcId(db.MaxIfcId() + 1), name, description, upperBoundValue, lowerBoundValue, unit, setPointValue, contentHash);
      ret.AddToDatabase();
      return ret;
    }
    /// <summary>
    /// Reads six positional arguments in the order name, description, upper, lower, unit, set
    /// point. A failed parse logs an error, falls back to a Null entry and clears the valid flag,
    /// but parsing goes on. The entity is still built and registered, so the caller receives both
    /// the object and whether every argument parsed.
    /// </summary>
    public static (bool, IfcBase) TryPropertyBoundedValueFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid _, List<string> data)
    {
      bool valid = true;
      // A missing trailing argument defaults to "$" instead of indexing past the end. For example,
      // a four-item list gives unit and set point "$".
      string nextData = 0 < data.Count ? data[0] : "$";
      if (!ImportIO.TryFromIfcString(nextData, out Entry<IfcId> name))
      {
        valid = false;
        Messages.Handle(Messages.Type.Error, $"{nameof(IfcPropertyBoundedValue)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {nextData}");
        name = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      nextData = 1 < data.Count ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(nextData, out Entry<IfcId> description))
      {
        valid = false;
        Messages.Handle(Messages.Type.Error, $"{nameof(IfcPropertyBoundedValue)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {nextData}");
        description = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      nextData = 2 < data.Count ? data[2] : "$";
      // From this argument on, values go through the select-aware parser, which also receives the
      // database.
      if (!ImportIO.TrySelectFromIfcString(nextData, database, out Entry<IfcId> upperBoundValue))
      {
        valid = false;
        Messages.Handle(Messages.Type.Error, $"{nameof(IfcPropertyBoundedValue)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {nextData}");
        upperBoundValue = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      nextData = 3 < data.Count ? data[3] : "$";
      if (!ImportIO.TrySelectFromIfcString(nextData, database, out Entry<IfcId> lowerBoundValue))
      {
        valid = false;
        Messages.Handle(Messages.Type.Error, $"{nameof(IfcPropertyBoundedValue)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {nextData}");
        lowerBoundValue = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      nextData = 4 < data.Count ? data[4] : "$";
      if (!ImportIO.TrySelectFromIfcString(nextData, database, out Entry<IfcId> unit))
      {
        valid = false;
        Messages.Handle(Messages.Type.Error, $"{nameof(IfcPropertyBoundedValue)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {nextData}");
        unit = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      nextData = 5 < data.Count ? data[5] : "$";
      if (!ImportIO.TrySelectFromIfcString(nextData, database, out Entry<IfcId> setPointValue))
      {
        valid = false;
        Messages.Handle(Messages.Type.Error, $"{nameof(IfcPropertyBoundedValue)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {nextData}");
        setPointValue = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      return (valid, new IfcPropertyBoundedValue(database, id, name, description, upperBoundValue, lowerBoundValue, unit, setPointValue));
    }

    /// <summary>
    /// Writes one instance line with the six arguments in the same order the parser reads them.
    /// </summary>
    public override string ToString()
    {
      return $"{ImportIO.ToIfcString(IfcId)}= IFCPROPERTYBOUNDEDVALUE({ImportIO.SelectToIfcString(Name, Database)},{ImportIO.SelectToIfcString(Description, Database)},{ImportIO.SelectToIfcString(UpperBoundValue, Database)},{ImportIO.SelectToIfcString(LowerBoundValue, Database)},{ImportIO.SelectToIfcString(Unit, Database)},{ImportIO.SelectToIfcString(SetPointValue, Database)});";
    }
    /// <summary>
    /// Yields the base class's ids first, then each of the four own references that carries a
    /// non-null value, in declaration order. Empty entries are skipped.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      foreach (IfcId id in base.ReferencedIfcIds())
      {
        yield return id;
      }
      if (UpperBoundValue.Data == DataEntry.Value && UpperBoundValue.Value.IsNull == false)
      {
        yield return UpperBoundValue.Value;
      }
      if (LowerBoundValue.Data == DataEntry.Value && LowerBoundValue.Value.IsNull == false)
      {
        yield return LowerBoundValue.Value;
      }
      if (Unit.Data == DataEntry.Value && Unit.Value.IsNull == false)
      {
        yield return Unit.Value;
      }
      if (SetPointValue.Data == DataEntry.Value && SetPointValue.Value.IsNull == false)
      {
        yield return SetPointValue.Value;
      }
    }
    /// <summary>
    /// Remaps this entity's id and every reference through the map. The public constructor
    /// registers the copy in the other database, so the new object itself is discarded.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      IfcId id = SharedExtensions.IfcIdCopy(IfcId, map);
      Entry<IfcId> name = ImportExtensions.IfcIdCopy(Name, map);
      Entry<IfcId> description = ImportExtensions.IfcIdCopy(Description, map);
      Entry<IfcId> upperBoundValue = ImportExtensions.IfcIdCopy(UpperBoundValue, map);
      Entry<IfcId> lowerBoundValue = ImportExtensions.IfcIdCopy(LowerBoundValue, map);
      Entry<IfcId> unit = ImportExtensions.IfcIdCopy(Unit, map);
      Entry<IfcId> setPointValue = ImportExtensions.IfcIdCopy(SetPointValue, map);
      _ = new IfcPropertyBoundedValue(other, id, name, description, upperBoundValue, lowerBoundValue, unit, setPointValue);
    }
    /// <summary>
    /// Skips an id that is already in the map, which avoids repeating work when several entities
    /// share a reference. References are spawned into the target first, so the hash and the lookup
    /// use target-side ids. A content match is accepted only if DeepEquals also agrees, and
    /// candidates are tried from the lowest id up.
    /// </summary>
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      if (!map.ContainsKey(IfcId))
      {
        Entry<IfcId> name = ImportExtensions.IfcIdSpawn(Name, Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> description = ImportExtensions.IfcIdSpawn(Description, Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> upperBoundValue = ImportExtensions.IfcIdSpawn(UpperBoundValue, Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> lowerBoundValue = ImportExtensions.IfcIdSpawn(LowerBoundValue, Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> unit = ImportExtensions.IfcIdSpawn(Unit, Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> setPointValue = ImportExtensions.IfcIdSpawn(SetPointValue, Database, thisAddOns, target, targetAddOns, map);
        uint contentHash = ComputeContentHash(name, description, upperBoundValue, lowerBoundValue, unit, setPointValue);
        IEnumerable<IfcId> found = target.ExistingIfcId(new IfcPropertyBoundedValue(null, IfcId.Null, name, description, upperBoundValue, lowerBoundValue, unit, setPointValue, contentHash));
        if (found != null)
        {
          foreach (IfcId id in found.OrderBy(x => x.Id))
          {
            IfcPropertyBoundedValue foundEntity = (IfcPropertyBoundedValue)target.GetObject(id);
            if (DeepEquals(thisAddOns, foundEntity, targetAddOns, false))
            {
              map.Add(IfcId, id);
              return;
            }
          }
        }


        IfcPropertyBoundedValue ret = new IfcPropertyBoundedValue(target, new IfcId(target.MaxIfcId() + 1), name, description, upperBoundValue, lowerBoundValue, unit, setPointValue, contentHash);
        ret.AddToDatabase();
        // The map already holds this entity by the time its add-ons are spawned with ret.IfcId as
        // their hook.
        map.Add(IfcId, ret.IfcId);

        // Add-ons are carried over only for a newly created entity, because the matched case
        // returned earlier. Add-on ids that don't resolve to an object are skipped.
        if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addons) && addons != null)
        {
          foreach (IfcBase item in addons.Select(id => Database.GetObject(id)).Where(x => x != null))
          {
            item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, ret.IfcId);
          }
        }
      }
    }

    /// <summary>
    /// Does nothing, which matches AddOnTo returning no ids: this type hooks onto no other entity.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    {
    }
    /// <summary>
    /// Data equality equals content equality here. All six entries are compared as ids with ==, not
    /// by the objects they point to.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item)
    {
      return item is IfcPropertyBoundedValue i &&
            Name == i.Name &&
            Description == i.Description &&
            UpperBoundValue == i.UpperBoundValue &&
            LowerBoundValue == i.LowerBoundValue &&
            Unit == i.Unit &&
            SetPointValue == i.SetPointValue;
    }
    /// <summary>
    /// Hashes the same six entries, in a fixed order, that SameContent compares, so equal content
    /// gives an equal hash. Keep the two methods in step.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name, Entry<IfcId> description, Entry<IfcId> upperBoundValue, Entry<IfcId> lowerBoundValue, Entry<IfcId> unit, Entry<IfcId> setPointValue)
    {
      Crc32 crc = new Crc32();
      crc.Add(name);
      crc.Add(description);
      crc.Add(upperBoundValue);
      crc.Add(lowerBoundValue);
      crc.Add(unit);
      crc.Add(setPointValue);
      return crc.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Hashes each reference by what it resolves to in this database rather than by its raw id,
    /// then folds in the set of add-ons attached to this entity. As a result, equal structures
    /// stored in different databases can hash equal.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      Crc32 crc = new Crc32();
      crc.AddDeepHash(Database, Name, addOns);
      crc.AddDeepHash(Database, Description, addOns);
      crc.AddDeepHash(Database, UpperBoundValue, addOns);
      crc.AddDeepHash(Database, LowerBoundValue, addOns);
      crc.AddDeepHash(Database, Unit, addOns);
      crc.AddDeepHash(Database, SetPointValue, addOns);
      List<IfcId> addOnTo = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> list) ? list : null;
      crc.Add(Database.DeepHashExpressSet(addOnTo, addOns, true));
      return crc.Inverse;
    }

    /// <summary>
    /// Compares the referenced structures in the two databases field by field and stops at the
    /// first mismatch. It then compares the add-on sets attached to each entity, passing null when
    /// a dictionary or its entry is missing.
    /// </summary>
    public override bool DeepEquals(
      Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item,
      Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null)
      {
        return false;
      }

      if (!(item is IfcPropertyBoundedValue i))
      {
        return false;
      }

      if (!Database.DeepEquals(Name, thisAddOns, i.Database, i.Name, itemAddOns))
      {
        return false;
      }

      if (!Database.DeepEquals(Description, thisAddOns, i.Database, i.Description, itemAddOns))
      {
        return false;
      }

      if (!Database.DeepEquals(UpperBoundValue, thisAddOns, i.Database, i.UpperBoundValue, itemAddOns))
      {
        return false;
      }

      if (!Database.DeepEquals(LowerBoundValue, thisAddOns, i.Database, i.LowerBoundValue, itemAddOns))
      {
        return false;
      }

      if (!Database.DeepEquals(Unit, thisAddOns, i.Database, i.Unit, itemAddOns))
      {
        return false;
      }

      if (!Database.DeepEquals(SetPointValue, thisAddOns, i.Database, i.SetPointValue, itemAddOns))
      {
        return false;
      }

      List<IfcId> thisAddOnTo = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisTo) ? thisTo : null;
      List<IfcId> itemAddOnTo = itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out List<IfcId> itemTo) ? itemTo : null;

      return Database.DeepEqualsExpressSet(thisAddOnTo, thisAddOns, i.Database, itemAddOnTo, itemAddOns, true);
    }
  }
}
