/*
 * Holds an enumerated property made of a name reference, a list of enumeration-value references
 * and a unit reference, each wrapped in an Entry that records whether a value is present. Objects
 * reach an IfcDatabase in three ways: they can be parsed from the positional arguments of a text
 * record, created through Spawn (which reuses an object with equal content), or copied between
 * databases through a source-to-target id map. A CRC content hash is fixed at construction so the
 * database can find objects with the same content. DeepHash and DeepEquals extend that comparison
 * to referenced objects and registered add-ons, across two databases.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4
{
  public sealed class IfcPropertyEnumeration : IfcPropertyAbstraction
  {
    public readonly Entry<IfcId> Name;
    public readonly Entry<ReadOnlyCollection<IfcId>> EnumerationValues;
    public readonly Entry<IfcId> Unit;

    public override IfcClassId ClassId() { return IfcClassId.IfcPropertyEnumeration; }

    /// <summary>
    /// Registers the object through AddToDatabase once the fields are set, so parsed objects and
    /// AddCopyTo copies join their database as soon as they are built.
    /// </summary>
    public IfcPropertyEnumeration(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<ReadOnlyCollection<IfcId>> enumerationValues_2, Entry<IfcId> unit_3)
      : this(database, id, name_1, enumerationValues_2, unit_3, ComputeContentHash(name_1, enumerationValues_2, unit_3))
    { AddToDatabase(); }

    /// <summary>
    /// Does not register the object. Spawn and SpawnDeepCopyTo use it with a null database and
    /// IfcId.Null to build lookup probes, and otherwise call AddToDatabase themselves.
    /// </summary>
    private IfcPropertyEnumeration(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<ReadOnlyCollection<IfcId>> enumerationValues_2, Entry<IfcId> unit_3, uint contentHash)
      : base(database, id, contentHash)
    {
      this.Name = name_1;
      this.EnumerationValues = enumerationValues_2;
      this.Unit = unit_3;
    }

    /// <summary>
    /// If ExistingIfcId returns candidates, the one with the smallest id is returned unchanged.
    /// Otherwise a new object is registered at MaxIfcId() + 1, so with a largest id of 41 it gets
    /// 42.
    /// </summary>
    public static IfcPropertyEnumeration Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<ReadOnlyCollection<IfcId>> enumerationValues_2, Entry<IfcId> unit_3)
    {
      var c = ComputeContentHash(name_1, enumerationValues_2, unit_3);

      var candidates = db.ExistingIfcId(new IfcPropertyEnumeration(null, IfcId.Null, name_1, enumerationValues_2, unit_3, c));
      if (candidates != null)
        return (IfcPropertyEnumeration)db.GetObject(new IfcId(candidates.Select(x => x.Id).Min()));

      var r = new IfcPropertyEnumeration(db, new IfcId(db.MaxIfcId() + 1), name_1, enumerationValues_2, unit_3, c);
      r.AddToDatabase();
      return r;
    }

    /// <summary>
    /// Reads data by position: 0 name, 1 enumeration values, 2 unit. A field that fails to parse is
    /// logged as an error, set to a Null entry and clears the flag. The object is still built and
    /// registered even when the tuple's first value is false.
    /// </summary>
    public static (bool, IfcBase) TryPropertyEnumerationFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
    {
      var succeeded = true;

      const int nameIndex = 0;
      // A position past the end of data is read as "$", the STEP marker for an omitted argument,
      // so a short list does not index out of range.
      var nameRaw = 0 < data.Count ? data[nameIndex] : "$";
      if (!ImportIO.TryFromIfcString(nameRaw, out Entry<IfcId> name_1))
      {
        succeeded = false;
        Messages.Handle(Messages.Type.Error, $"{nameof(IfcPropertyEnumeration)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {nameRaw}");
        name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      const int enumerationValuesIndex = 1;
      var enumerationValuesRaw = 1 < data.Count ? data[enumerationValuesIndex] : "$";
      if (!ImportIO.TrySelectFromIfcString(enumerationValuesRaw, database, out Entry<ReadOnlyCollection<IfcId>> enumerationValues_2))
      {
        succeeded = false;
        Messages.Handle(Messages.Type.Error, $"{nameof(IfcPropertyEnumeration)} {id.ToIfcString()} : Cannot parse Entry<SELECT (IfcId)> from {enumerationValuesRaw}");
        enumerationValues_2 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }

      const int unitIndex = 2;
      var unitRaw = 2 < data.Count ? data[unitIndex] : "$";
      if (!ImportIO.TrySelectFromIfcString(unitRaw, database, out Entry<IfcId> unit_3))
      {
        succeeded = false;
        Messages.Handle(Messages.Type.Error, $"{nameof(IfcPropertyEnumeration)} {id.ToIfcString()} : Cannot parse Entry<SELECT (IfcId)> from {unitRaw}");
        unit_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      return (succeeded, new IfcPropertyEnumeration(database, id, name_1, enumerationValues_2, unit_3));
    }

    public override string ToString()
      => this.IfcId.ToIfcString() + "= IFCPROPERTYENUMERATION(" + Name.SelectToIfcString(Database) + ","
        + EnumerationValues.SelectToIfcString(Database) + ","
        + Unit.SelectToIfcString(Database) + ");";

    /// <summary>
    /// Yields only entries set to a value whose ids are not IfcId.Null, in the order name,
    /// enumeration values, unit.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      if (this.Name.Data == DataEntry.Value)
      {
        var id = this.Name.Value;
        if (!id.IsNull) yield return this.Name.Value;
      }
      if (this.EnumerationValues.Data == DataEntry.Value && this.EnumerationValues.Value != null)
        foreach (var id in this.EnumerationValues.Value.Where(id => !id.IsNull)) yield return id;
      if (this.Unit.Data == DataEntry.Value)
      {
        var id = this.Unit.Value;
        if (!id.IsNull) yield return this.Unit.Value;
      }

    }

    /// <summary>
    /// Every id, the object's own included, is rewritten through map. The copy registers itself in
    /// other through the public constructor.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var i = this.IfcId.IfcIdCopy(map);
      var v_Name_1 = this.Name.IfcIdCopy(map);
      var v_EnumerationValues_2 = this.EnumerationValues.IfcIdCopy(map);
      var v_Unit_3 = this.Unit.IfcIdCopy(map);

      new IfcPropertyEnumeration(other, i, v_Name_1, v_EnumerationValues_2, v_Unit_3);
    }
    /// <summary>
    /// Returns at once if this id is already mapped, which prevents double copies. Referenced
    /// objects are spawned first so the hash and probe use target ids. Candidates are tried in
    /// ascending id order, and the first that DeepEquals this object is reused.
    /// </summary>
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      if (!map.ContainsKey(this.IfcId))
      {
        var v_Name_1 = this.Name.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
        var v_EnumerationValues_2 = this.EnumerationValues.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
        var v_Unit_3 = this.Unit.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
        var c = ComputeContentHash(v_Name_1, v_EnumerationValues_2, v_Unit_3);
        var candidates = target.ExistingIfcId(new IfcPropertyEnumeration(null, IfcId.Null, v_Name_1, v_EnumerationValues_2, v_Unit_3, c));
        if (candidates != null)
          foreach (var x in candidates.OrderBy(x => x.Id))
          {
            var candidate = (IfcPropertyEnumeration)target.GetObject(x);
            if (this.DeepEquals(thisAddOns, candidate, targetAddOns, false))
            {
              map.Add(this.IfcId, x);
              return;
            }
          }

        var newObject = new IfcPropertyEnumeration(target, new IfcId(target.MaxIfcId() + 1), v_Name_1, v_EnumerationValues_2, v_Unit_3, c);
        newObject.AddToDatabase();

        // The mapping is stored before add-ons are spawned, so they can resolve this object's new
        // id through map.
        map.Add(this.IfcId, newObject.IfcId);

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
    /// Ignores ids and databases. The name and unit are compared with ==, and the value list is
    /// compared by contents through ContentEquals.
    /// </summary>
    public override bool SameContent(IIfcBase item)
      => item is IfcPropertyEnumeration o
      && this.Name == o.Name
      && this.EnumerationValues.ContentEquals(o.EnumerationValues)
      && this.Unit == o.Unit;

    /// <summary>
    /// CRC-32 over the three entries in argument order. Callers pass the result into the probe so
    /// it matches what a new object would store.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<ReadOnlyCollection<IfcId>> enumerationValues_2, Entry<IfcId> unit_3)
    {
      var w = new Crc32();
      w.Add(name_1);
      w.Add(enumerationValues_2);
      w.Add(unit_3);
      return w.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo()
    {
      yield break;
    }

    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var c = new Crc32();
      c.AddDeepHash(Database, Name, addOns);
      c.AddDeepHash(Database, EnumerationValues, addOns);
      c.AddDeepHash(Database, Unit, addOns);

      var addOnRefs = addOns != null && addOns.TryGetValue(IfcId, out var tmp1) ? tmp1 : null;
      c.Add(Database.DeepHashExpressSet(addOnRefs, addOns, true));

      return c.Inverse;
    }
    /// <summary>
    /// Fails on null or another type. It then compares each field across both databases, stopping
    /// at the first difference, and finally compares the add-on sets, each looked up under its own
    /// object's id.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null) return false;
      if (item is not IfcPropertyEnumeration o) return false;

      if (!Database.DeepEquals(Name, thisAddOns, o.Database, o.Name, itemAddOns)) return false;
      if (!Database.DeepEquals(EnumerationValues, thisAddOns, o.Database, o.EnumerationValues, itemAddOns)) return false;
      if (!Database.DeepEquals(Unit, thisAddOns, o.Database, o.Unit, itemAddOns)) return false;

      var addOnRefs = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var tmp1) ? tmp1 : null;
      var otherAddOnRefs = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out var tmp2) ? tmp2 : null;
      return Database.DeepEqualsExpressSet(addOnRefs, thisAddOns, o.Database, otherAddOnRefs, itemAddOns, true);
    }
  }
}
