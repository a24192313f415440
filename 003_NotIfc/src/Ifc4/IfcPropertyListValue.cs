/*
 * Holds a simple property whose value is a list of value references plus a unit reference; the
 * name and description are passed to the IfcSimpleProperty base. GetData and UnitIfcId expose
 * these through the property interfaces. The rest follows one pattern: the object is parsed from a
 * record's positional arguments or obtained through Spawn, which reuses an object with equal
 * content. It can also be copied into another database through an id map. Equality comes in two
 * depths: SameContent compares the field entries directly. DeepHash and DeepEquals also follow
 * referenced objects and add-ons.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4
{
  public sealed class IfcPropertyListValue : IfcSimpleProperty, IPropertyListValue, IProperty
  {
    public readonly Entry<ReadOnlyCollection<IfcId>> ListValues;
    public readonly Entry<IfcId> Unit;

    public override IfcClassId ClassId() { return IfcClassId.IfcPropertyListValue; }

    /// <summary>
    /// Resolves each listed id through the database and casts it to IValue. Ids that resolve to
    /// nothing or to another type give null elements, keeping positions aligned. The whole result
    /// is null when the list is unset or null.
    /// </summary>
    public IValue[] GetData
      => this.ListValues.Data == DataEntry.Value && this.ListValues.Value != null ? this.ListValues.Value.Select(ifcId => Database.GetObject(ifcId) as IValue).ToArray() : null;

    /// <summary>
    /// Returns IfcId.Null for any unit entry not set to a value, so callers check a single
    /// sentinel.
    /// </summary>
    public IfcId UnitIfcId => this.Unit.Data == DataEntry.Value ? this.Unit.Value : IfcId.Null;

    public IfcPropertyListValue(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> listValues_3, Entry<IfcId> unit_4)
      : this(database, id, name_1, description_2, listValues_3, unit_4, ComputeContentHash(name_1, description_2, listValues_3, unit_4))
    { AddToDatabase(); }

    /// <summary>
    /// Leaves registration to the caller. With a null database and IfcId.Null it serves as a
    /// content probe for ExistingIfcId.
    /// </summary>
    private IfcPropertyListValue(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> listValues_3, Entry<IfcId> unit_4, uint contentHash)
      : base(database, id, name_1, description_2, contentHash)
    {
      this.ListValues = listValues_3;
      this.Unit = unit_4;
    }

    /// <summary>
    /// Reuse depends on the precomputed hash matching inside ExistingIfcId. Among several
    /// candidates the lowest id wins; a new object takes MaxIfcId() + 1.
    /// </summary>
    public static IfcPropertyListValue Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> listValues_3, Entry<IfcId> unit_4)
    {
      var c = ComputeContentHash(name_1, description_2, listValues_3, unit_4);

      var candidates = db.ExistingIfcId(new IfcPropertyListValue(null, IfcId.Null, name_1, description_2, listValues_3, unit_4, c));
      if (candidates != null)
        return (IfcPropertyListValue)db.GetObject(new IfcId(candidates.Select(x => x.Id).Min()));

      var r = new IfcPropertyListValue(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, listValues_3, unit_4, c);
      r.AddToDatabase();
      return r;
    }

    /// <summary>
    /// Positions 0 to 3 hold name, description, list values and unit. Name and description use the
    /// plain parser, while list and unit use the SELECT parser with the database. Each failure is
    /// logged, replaced by a Null entry and makes the returned flag false, but the registered
    /// object is still returned.
    /// </summary>
    public static (bool, IfcBase) TryPropertyListValueFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
    {
      var succeeded = true;

      const int nameIndex = 0;
      var nameRaw = 0 < data.Count ? data[nameIndex] : "$";
      if (!ImportIO.TryFromIfcString(nameRaw, out Entry<IfcId> name_1))
      {
        succeeded = false;
        Messages.Handle(Messages.Type.Error, $"{nameof(IfcPropertyListValue)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {nameRaw}");
        name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      const int descriptionIndex = 1;
      var descriptionRaw = 1 < data.Count ? data[descriptionIndex] : "$";
      if (!ImportIO.TryFromIfcString(descriptionRaw, out Entry<IfcId> description_2))
      {
        succeeded = false;
        Messages.Handle(Messages.Type.Error, $"{nameof(IfcPropertyListValue)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {descriptionRaw}");
        description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      const int listValuesIndex = 2;
      // Missing trailing arguments become "$", so a record with only two arguments leaves the list
      // and unit unparsed from real data.
      var listValuesRaw = 2 < data.Count ? data[listValuesIndex] : "$";
      if (!ImportIO.TrySelectFromIfcString(listValuesRaw, database, out Entry<ReadOnlyCollection<IfcId>> listValues_3))
      {
        succeeded = false;
        Messages.Handle(Messages.Type.Error, $"{nameof(IfcPropertyListValue)} {id.ToIfcString()} : Cannot parse Entry<SELECT (IfcId)> from {listValuesRaw}");
        listValues_3 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }

      const int unitIndex = 3;
      var unitRaw = 3 < data.Count ? data[unitIndex] : "$";
      if (!ImportIO.TrySelectFromIfcString(unitRaw, database, out Entry<IfcId> unit_4))
      {
        succeeded = false;
        Messages.Handle(Messages.Type.Error, $"{nameof(IfcPropertyListValue)} {id.ToIfcString()} : Cannot parse Entry<SELECT (IfcId)> from {unitRaw}");
        unit_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      return (succeeded, new IfcPropertyListValue(database, id, name_1, description_2, listValues_3, unit_4));
    }

    public override string ToString()
      => this.IfcId.ToIfcString() + "= IFCPROPERTYLISTVALUE(" + Name.SelectToIfcString(Database) + ","
        + Description.SelectToIfcString(Database) + ","
        + ListValues.SelectToIfcString(Database) + ","
        + Unit.SelectToIfcString(Database) + ");";

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // Base references (name and description) come first, then non-null list ids, then the unit
      // if set.
      foreach (var id in base.ReferencedIfcIds()) yield return id;
      if (this.ListValues.Data == DataEntry.Value && this.ListValues.Value != null)
        foreach (var id in this.ListValues.Value.Where(id => !id.IsNull)) yield return id;
      if (this.Unit.Data == DataEntry.Value)
      {
        var id = this.Unit.Value;
        if (!id.IsNull) yield return this.Unit.Value;
      }
    }

    /// <summary>
    /// Maps the object's own id and every referenced id through map. The public constructor then
    /// places the copy in other.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var i = this.IfcId.IfcIdCopy(map);
      var v_Name_1 = this.Name.IfcIdCopy(map);
      var v_Description_2 = this.Description.IfcIdCopy(map);
      var v_ListValues_3 = this.ListValues.IfcIdCopy(map);
      var v_Unit_4 = this.Unit.IfcIdCopy(map);

      new IfcPropertyListValue(other, i, v_Name_1, v_Description_2, v_ListValues_3, v_Unit_4);
    }
    /// <summary>
    /// Skips objects already in map. Referenced objects are spawned into target before hashing, so
    /// the probe holds target ids. Candidates are checked by DeepEquals in ascending id order and
    /// the first match is reused. Otherwise a new object takes MaxIfcId() + 1 and its add-ons are
    /// spawned onto it.
    /// </summary>
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      if (!map.ContainsKey(this.IfcId))
      {
        var v_Name_1 = this.Name.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
        var v_Description_2 = this.Description.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
        var v_ListValues_3 = this.ListValues.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
        var v_Unit_4 = this.Unit.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
        var c = ComputeContentHash(v_Name_1, v_Description_2, v_ListValues_3, v_Unit_4);
        var candidates = target.ExistingIfcId(new IfcPropertyListValue(null, IfcId.Null, v_Name_1, v_Description_2, v_ListValues_3, v_Unit_4, c));
        if (candidates != null)
          foreach (var x in candidates.OrderBy(x => x.Id))
          {
            var candidate = (IfcPropertyListValue)target.GetObject(x);
            if (this.DeepEquals(thisAddOns, candidate, targetAddOns, false))
            {
              map.Add(this.IfcId, x);
              return;
            }
          }

        var newObject = new IfcPropertyListValue(target, new IfcId(target.MaxIfcId() + 1), v_Name_1, v_Description_2, v_ListValues_3, v_Unit_4, c);
        newObject.AddToDatabase();

        map.Add(this.IfcId, newObject.IfcId);

        // Add-on ids that GetObject cannot resolve are dropped before spawning.
        if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> addOn) && addOn != null)
        {
          var addOnData = addOn.Select(id => this.Database.GetObject(id)).Where(x => x != null);
          foreach (var v in addOnData) v.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newObject.IfcId);
        }
      }
    }

    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    { }

    public override bool SameData(IIfcBase item)
      => this.SameContent(item);

    /// <summary>
    /// Type and field contents only. The list is compared element-wise through ContentEquals, the
    /// other entries with ==.
    /// </summary>
    public override bool SameContent(IIfcBase item)
      => item is IfcPropertyListValue o
      && this.Name == o.Name
      && this.Description == o.Description
      && this.ListValues.ContentEquals(o.ListValues)
      && this.Unit == o.Unit;

    /// <summary>
    /// Field order in the CRC must match the order used by every caller, since the hash is stored
    /// on the object and compared during lookup.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> listValues_3, Entry<IfcId> unit_4)
    {
      var w = new Crc32();
      w.Add(name_1);
      w.Add(description_2);
      w.Add(listValues_3);
      w.Add(unit_4);
      return w.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo()
    {
      yield break;
    }

    /// <summary>
    /// Combines the deep hashes of all four fields with the hash of this object's add-on set. A
    /// missing dictionary or entry contributes a null set.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var c = new Crc32();
      c.AddDeepHash(Database, Name, addOns);
      c.AddDeepHash(Database, Description, addOns);
      c.AddDeepHash(Database, ListValues, addOns);
      c.AddDeepHash(Database, Unit, addOns);

      var addOnRefs = addOns != null && addOns.TryGetValue(IfcId, out var tmp1) ? tmp1 : null;
      c.Add(Database.DeepHashExpressSet(addOnRefs, addOns, true));

      return c.Inverse;
    }
    /// <summary>
    /// Returns false at the first field that differs across the two databases. Only when all four
    /// match does it compare the add-on sets.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null) return false;
      if (item is not IfcPropertyListValue o) return false;

      if (!Database.DeepEquals(Name, thisAddOns, o.Database, o.Name, itemAddOns)) return false;
      if (!Database.DeepEquals(Description, thisAddOns, o.Database, o.Description, itemAddOns)) return false;
      if (!Database.DeepEquals(ListValues, thisAddOns, o.Database, o.ListValues, itemAddOns)) return false;
      if (!Database.DeepEquals(Unit, thisAddOns, o.Database, o.Unit, itemAddOns)) return false;

      var addOnRefs = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var tmp1) ? tmp1 : null;
      var otherAddOnRefs = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out var tmp2) ? tmp2 : null;
      return Database.DeepEqualsExpressSet(addOnRefs, thisAddOns, o.Database, otherAddOnRefs, itemAddOns, true);
    }
  }
}
