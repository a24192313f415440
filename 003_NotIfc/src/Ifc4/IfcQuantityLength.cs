/*
 * Models a time quantity record (name, description, unit, numeric time value and formula) and
 * converts it from and to the IFCQUANTITYTIME text form. Objects enter a database in two ways. The
 * public constructor adds them at once. Spawn and SpawnDeepCopyTo first build a detached probe
 * through the private constructor, look for an equal existing object and reuse it when found. A
 * CRC32 content hash over the five entries is computed once per object and handed to the base
 * class. Deep hashing and deep comparison follow referenced objects and add-on lists, so an object
 * in one database can be matched with one in another by content rather than by id.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
  public sealed class IfcQuantityLength : IfcPhysicalSimpleQuantity
  {
    /// <summary>
    /// Numeric length held as an entry, so it can be unset (import stores DataEntry.Null on
    /// failure) or hold a value. It is the fourth attribute in both import and export.
    /// </summary>
    public readonly Entry<double> LengthValue;
    /// <summary>
    /// Id reference to another object. It is the only reference this class adds on top of the base
    /// references in ReferencedIfcIds.
    /// </summary>
    public readonly Entry<IfcId>  Formula;

    // class id
    public override IfcClassId ClassId()
    { return IfcClassId.IfcQuantityLength; }

    // constructor
    public IfcQuantityLength(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> unit_3, Entry<double> lengthValue_4, Entry<IfcId> formula_5) : this(database, id, name_1, description_2, unit_3, lengthValue_4, formula_5, ComputeContentHash(name_1, description_2, unit_3, lengthValue_4, formula_5))
    { AddToDatabase(); }
    /// <summary>
    /// Does not add the object to any database. This lets Spawn and SpawnDeepCopyTo build throwaway
    /// probes with a null database and IfcId.Null purely to query for an equal object.
    /// </summary>
    private IfcQuantityLength(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> unit_3, Entry<double> lengthValue_4, Entry<IfcId> formula_5, uint contentHash) : base(database, id, name_1, description_2, unit_3, contentHash)
    {
      LengthValue = lengthValue_4;
      Formula = formula_5;
    }

    // static factory
    public static IfcQuantityLength Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> unit_3, Entry<double> lengthValue_4, Entry<IfcId> formula_5)
    {

      // The hash is computed once and shared by the probe and the new object. When the database
      // reports matches, the one with the lowest id is returned. Otherwise a new object is
      // appended at the next id: with a highest id of 41 it gets 42.
      uint c = ComputeContentHash(name_1, description_2, unit_3, lengthValue_4, formula_5);
      var x = db.ExistingIfcId(new IfcQuantityLength(null, IfcId.Null, name_1, description_2, unit_3, lengthValue_4, formula_5, c));
      if (x != null)
        return (IfcQuantityLength)db.GetObject(new IfcId(x.Select(i => i.Id).Min()));
      var xa = new IfcQuantityLength(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, unit_3, lengthValue_4, formula_5, c);
      // Needed because the private constructor leaves the object outside the database. Without
      // this call Spawn would return an object the database does not hold.
      xa.AddToDatabase();
      return xa;
    }

    //  string import
    public static (bool Success, IfcBase Element) TryQuantityLengthFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
    {
      // Five positional attributes are read, and each missing position is parsed as "$". With
      // three strings, LengthValue and Formula both come from "$". A failed parse logs an error,
      // stores a null entry and carries on, so every bad attribute is reported in one pass. The
      // object is still built and added through the public constructor, and success comes back
      // false.
      string s;
      bool success = true;
      s = 0 < data.Count ? data[0] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_1))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcQuantityLength " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = 1 < data.Count ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_2))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcQuantityLength " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = 2 < data.Count ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> unit_3))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcQuantityLength " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        unit_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = 3 < data.Count ? data[3] : "$";
      // The only attribute parsed as a double. On failure the null entry carries 0.0 as its value.
      if (!ImportIO.TryFromIfcString(s, out Entry<double> lengthValue_4))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcQuantityLength " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
        lengthValue_4 = new Entry<double>(DataEntry.Null, 0.0);
      }
      s = 4 < data.Count ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> formula_5))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcQuantityLength " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        formula_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      return (success, new IfcQuantityLength(database, id, name_1, description_2, unit_3, lengthValue_4, formula_5));
    }

    // string export
    public override string ToString()
    { return ImportIO.ToIfcString(this.IfcId) + "= IFCQUANTITYLENGTH(" + ImportIO.SelectToIfcString(Name, Database) + ","+ImportIO.SelectToIfcString(Description, Database) + ","+ImportIO.ToIfcString(Unit) + ","+ImportIO.ToIfcString(LengthValue) + ","+ImportIO.SelectToIfcString(Formula, Database) + ");"; }

    // direct references (forward)
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // Base references are yielded first. Formula is added only when it holds a value whose id is
      // not null, so an unset or null formula yields nothing extra.
      foreach (var id in base.ReferencedIfcIds())
        yield return id;
      if (Formula.Data == DataEntry.Value)
      {
        var nn = Formula.Value;
        if (!nn.IsNull)
          yield return Formula.Value;
      }
    }

    // copy to other database
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // Every id, this object's own included, is translated through map. LengthValue is passed
      // unchanged because it holds no reference. The public constructor adds the copy to other, so
      // no AddToDatabase call follows.
      IfcId id = this.IfcId.IfcIdCopy(map);
      Entry<IfcId> name = Name.IfcIdCopy(map);
      Entry<IfcId> description = Description.IfcIdCopy(map);
      Entry<IfcId> unit = Unit.IfcIdCopy(map);
      Entry<IfcId> formula = Formula.IfcIdCopy(map);

      new IfcQuantityLength(other, id, name, description, unit, LengthValue, formula);
    }

    // SpawnDeepCopyTo
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      // An id already present in map has been handled, so repeated or recursive visits do not
      // create a second copy. Referenced children are spawned first, so the hash and the probe are
      // built from their target-side ids.
      if (!map.ContainsKey(this.IfcId))
      {
        // Spawn childs
        Entry<IfcId> name = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> description = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> unit = Unit.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> formula = Formula.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

        // check for existing
        uint c = ComputeContentHash(name, description, unit, LengthValue, formula);
        // Candidates are tried in ascending id order. The first one that DeepEquals accepts is
        // reused and recorded in map. That comparison is made between this source object and the
        // target object, using both add-on maps.
        var x = target.ExistingIfcId(new IfcQuantityLength(null, IfcId.Null, name, description, unit, LengthValue, formula, c));
        if (x != null)
          foreach (var id in x.OrderBy(i => i.Id))
          {
            var y = (IfcQuantityLength)target.GetObject(id);
            if (DeepEquals(thisAddOns, y, targetAddOns, false))
            {
              map.Add(this.IfcId, id);
              return;
            }
          }

        // spawn object
        var add = new IfcQuantityLength(target, new IfcId(target.MaxIfcId() + 1), name, description, unit, LengthValue, formula, c);
        // The map entry is added after the object is in target and before hooked add-ons are
        // spawned, with add.IfcId passed as their hook. Add-on ids listed for this object in
        // thisAddOns are resolved in the source database, and ids without an object are skipped.
        add.AddToDatabase();
        map.Add(this.IfcId, add.IfcId);

        // spawn hooked items
        if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> itIds))
          if (itIds != null)
            foreach (var item in itIds.Select(id => Database.GetObject(id)).Where(o => o != null))
              item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, add.IfcId);
      }
    }

    // SpawnAddOnTo
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    {
    }

    // "these items have similar content (overwritable)"
    public override bool SameData(IIfcBase item) { return SameContent(item); }

    // the items are the same (strictly)
    public override bool SameContent(IIfcBase item)
    {
      // All five entries must match with ==. A null item or an object of another type gives false.
      // SameData delegates here, so the overwritable check is exactly as strict as this one.
      if (item != null)
        if (item is IfcQuantityLength other)
          return Name == other.Name && Description == other.Description && Unit == other.Unit && LengthValue == other.LengthValue && Formula == other.Formula;
      return false;
    }

    /// <summary>
    /// Feeds the five entries into a CRC32 in a fixed order and returns its Inverse. Every object
    /// stores the result through the base constructor, probes included.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> unit_3, Entry<double> lengthValue_4, Entry<IfcId> formula_5)
    {
      var _c = new Crc32();
      _c.Add(name_1);
      _c.Add(description_2);
      _c.Add(unit_3);
      _c.Add(lengthValue_4);
      _c.Add(formula_5);
      return _c.Inverse;
    }

    // add on to
    public override IEnumerable<IfcId> AddOnTo()
    { return Enumerable.Empty<IfcId>(); }

    // deep comparison
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      // Referenced entries are hashed through the objects they point to in Database rather than by
      // raw id. The length is hashed by value. The add-on id list for this object comes last, and
      // it is null when addOns is null or has no entry for this id.
      Crc32 _d = new Crc32();
      _d.AddDeepHash(Database, Name, addOns);
      _d.AddDeepHash(Database, Description, addOns);
      _d.AddDeepHash(Database, Unit, addOns);
      _d.Add(LengthValue);
      _d.AddDeepHash(Database, Formula, addOns);
      List<IfcId> __size = null;
      if (addOns != null)
        if (addOns.TryGetValue(this.IfcId, out List<IfcId> __tmp))
          __size = __tmp;
      _d.Add(SharedDeepComparison.DeepHashExpressSet(Database, __size, addOns, true));
      return _d.Inverse;
    }
    /// <summary>
    /// Returns false at the first differing part, checking them in the order DeepHash folds them
    /// in. LengthValue is compared directly. References are resolved each in its own database, so
    /// objects from two databases can be found equal.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null)
        return false;
      if (!(item is IfcQuantityLength _e))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, _e.Database, _e.Name, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, _e.Database, _e.Description, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, Unit, thisAddOns, _e.Database, _e.Unit, itemAddOns))
        return false;
      if (LengthValue != _e.LengthValue)
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, Formula, thisAddOns, _e.Database, _e.Formula, itemAddOns))
        return false;
      // Each side's add-on list is looked up by its own id in its own map, because this and item
      // usually carry different ids.
      List<IfcId> thisIds = null;
      if (thisAddOns != null)
        if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> ___tmp1))
          thisIds = ___tmp1;
      List<IfcId> itemIds = null;
      if (itemAddOns != null)
        if (itemAddOns.TryGetValue(_e.IfcId, out List<IfcId> ___tmp2))
          itemIds = ___tmp2;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, thisIds, thisAddOns, _e.Database, itemIds, itemAddOns, true);
    }

  } // class
} // namespace
