/*
 * Models a time quantity record (name, description, unit, numeric time value and formula) and
 * converts it from and to the IFCQUANTITYTIME text form. Objects join a database either directly
 * through the public constructor, or through Spawn and SpawnDeepCopyTo. Those two build a detached
 * probe with the private constructor, ask the database for an equal object and reuse it when
 * found. A CRC32 content hash over the five entries is fixed per object and given to the base
 * class. Deep hashing and comparison follow references and add-on lists, so objects in different
 * databases can be matched by content.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
  public sealed class IfcQuantityTime : IfcPhysicalSimpleQuantity
  {
    /// <summary>
    /// Numeric time held as an entry, so it can be unset as well as valued. It is read and written
    /// as the fourth attribute.
    /// </summary>
    public readonly Entry<double> TimeValue;
    /// <summary>
    /// Id reference to another object, and the only reference this class contributes beyond the
    /// base ones in ReferencedIfcIds.
    /// </summary>
    public readonly Entry<IfcId>  Formula;

    // class id
    public override IfcClassId ClassId()
    { return IfcClassId.IfcQuantityTime; }

    // constructor
    public IfcQuantityTime(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> unit_3, Entry<double> timeValue_4, Entry<IfcId> formula_5) : this(database, id, name_1, description_2, unit_3, timeValue_4, formula_5, ComputeContentHash(name_1, description_2, unit_3, timeValue_4, formula_5))
    { AddToDatabase(); }
    /// <summary>
    /// Leaves the object outside every database. Spawn and SpawnDeepCopyTo use it for probes with a
    /// null database and IfcId.Null, and for new objects they add themselves.
    /// </summary>
    private IfcQuantityTime(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> unit_3, Entry<double> timeValue_4, Entry<IfcId> formula_5, uint contentHash) : base(database, id, name_1, description_2, unit_3, contentHash)
    {
      TimeValue = timeValue_4;
      Formula = formula_5;
    }

    // static factory
    public static IfcQuantityTime Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> unit_3, Entry<double> timeValue_4, Entry<IfcId> formula_5)
    {

      // One hash serves both the probe and any new object. If the database reports matches, the
      // lowest id wins. Otherwise the object takes the next id: a highest id of 7 gives 8.
      uint c = ComputeContentHash(name_1, description_2, unit_3, timeValue_4, formula_5);
      var x = db.ExistingIfcId(new IfcQuantityTime(null, IfcId.Null, name_1, description_2, unit_3, timeValue_4, formula_5, c));
      if (x != null)
        return (IfcQuantityTime)db.GetObject(new IfcId(x.Select(i => i.Id).Min()));
      var xa = new IfcQuantityTime(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, unit_3, timeValue_4, formula_5, c);
      // The private constructor does not add the object, so this call is what puts the returned
      // object into db.
      xa.AddToDatabase();
      return xa;
    }

    //  string import
    public static (bool Success, IfcBase Element) TryQuantityTimeFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
    {
      // Attributes are read by position, and any index beyond the list is parsed as "$". A list of
      // four strings leaves only Formula coming from "$". Each failure logs an error, stores a
      // null entry and continues, so all bad attributes are reported at once. The element is still
      // constructed and added, with success false.
      string s;
      bool success = true;
      s = 0 < data.Count ? data[0] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_1))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcQuantityTime " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = 1 < data.Count ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_2))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcQuantityTime " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = 2 < data.Count ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> unit_3))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcQuantityTime " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        unit_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = 3 < data.Count ? data[3] : "$";
      // Parsed as a double, unlike the id entries. A failure falls back to a null entry holding
      // 0.0.
      if (!ImportIO.TryFromIfcString(s, out Entry<double> timeValue_4))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcQuantityTime " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
        timeValue_4 = new Entry<double>(DataEntry.Null, 0.0);
      }
      s = 4 < data.Count ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> formula_5))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcQuantityTime " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        formula_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      return (success, new IfcQuantityTime(database, id, name_1, description_2, unit_3, timeValue_4, formula_5));
    }

    // string export
    public override string ToString()
    { return ImportIO.ToIfcString(this.IfcId) + "= IFCQUANTITYTIME(" + ImportIO.SelectToIfcString(Name, Database) + ","+ImportIO.SelectToIfcString(Description, Database) + ","+ImportIO.ToIfcString(Unit) + ","+ImportIO.ToIfcString(TimeValue) + ","+ImportIO.SelectToIfcString(Formula, Database) + ");"; }

    // direct references (forward)
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // Base references come first. Formula is yielded only when it holds a value and that id is
      // not null.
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
      // All ids are translated through map, this object's own included, while TimeValue is copied
      // as is since it holds no reference. Creation through the public constructor already adds
      // the copy to other.
      IfcId id = this.IfcId.IfcIdCopy(map);
      Entry<IfcId> name = Name.IfcIdCopy(map);
      Entry<IfcId> description = Description.IfcIdCopy(map);
      Entry<IfcId> unit = Unit.IfcIdCopy(map);
      Entry<IfcId> formula = Formula.IfcIdCopy(map);

      new IfcQuantityTime(other, id, name, description, unit, TimeValue, formula);
    }

    // SpawnDeepCopyTo
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      // A mapped id means this object was already handled, which keeps repeated or recursive
      // visits from duplicating it. Children are spawned before hashing so the probe uses their
      // target ids.
      if (!map.ContainsKey(this.IfcId))
      {
        // Spawn childs
        Entry<IfcId> name = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> description = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> unit = Unit.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> formula = Formula.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

        // check for existing
        uint c = ComputeContentHash(name, description, unit, TimeValue, formula);
        // Matching candidates are checked lowest id first with DeepEquals, comparing this source
        // object with each target object under both add-on maps. The first match is mapped and
        // nothing new is created.
        var x = target.ExistingIfcId(new IfcQuantityTime(null, IfcId.Null, name, description, unit, TimeValue, formula, c));
        if (x != null)
          foreach (var id in x.OrderBy(i => i.Id))
          {
            var y = (IfcQuantityTime)target.GetObject(id);
            if (DeepEquals(thisAddOns, y, targetAddOns, false))
            {
              map.Add(this.IfcId, id);
              return;
            }
          }

        // spawn object
        var add = new IfcQuantityTime(target, new IfcId(target.MaxIfcId() + 1), name, description, unit, TimeValue, formula, c);
        // The new object is added and mapped before its hooked add-ons are spawned, and add.IfcId
        // is passed to each as the hook. The add-ons are looked up in the source database, and
        // missing objects are skipped.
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
      // Equal only when all five entries compare equal with ==. Null or a different type gives
      // false, and SameData uses this same test.
      if (item != null)
        if (item is IfcQuantityTime other)
          return Name == other.Name && Description == other.Description && Unit == other.Unit && TimeValue == other.TimeValue && Formula == other.Formula;
      return false;
    }

    /// <summary>
    /// Feeds the five entries into a CRC32 in a fixed order and returns its Inverse. The base
    /// constructor stores the result for every object, probes included.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> unit_3, Entry<double> timeValue_4, Entry<IfcId> formula_5)
    {
      var _c = new Crc32();
      _c.Add(name_1);
      _c.Add(description_2);
      _c.Add(unit_3);
      _c.Add(timeValue_4);
      _c.Add(formula_5);
      return _c.Inverse;
    }

    // add on to
    public override IEnumerable<IfcId> AddOnTo()
    { return Enumerable.Empty<IfcId>(); }

    // deep comparison
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      // References are hashed through their target objects in Database and TimeValue by value. The
      // add-on list for this id, or null when absent, is folded in last.
      Crc32 _d = new Crc32();
      _d.AddDeepHash(Database, Name, addOns);
      _d.AddDeepHash(Database, Description, addOns);
      _d.AddDeepHash(Database, Unit, addOns);
      _d.Add(TimeValue);
      _d.AddDeepHash(Database, Formula, addOns);
      List<IfcId> __size = null;
      if (addOns != null)
        if (addOns.TryGetValue(this.IfcId, out List<IfcId> __tmp))
          __size = __tmp;
      _d.Add(SharedDeepComparison.DeepHashExpressSet(Database, __size, addOns, true));
      return _d.Inverse;
    }
    /// <summary>
    /// Stops at the first differing part, in the same order DeepHash uses. TimeValue is compared
    /// directly, while references are resolved in each object's own database.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null)
        return false;
      if (!(item is IfcQuantityTime _e))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, _e.Database, _e.Name, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, _e.Database, _e.Description, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, Unit, thisAddOns, _e.Database, _e.Unit, itemAddOns))
        return false;
      if (TimeValue != _e.TimeValue)
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, Formula, thisAddOns, _e.Database, _e.Formula, itemAddOns))
        return false;
      // Each side looks up its add-on list by its own id in its own map, since the two objects
      // usually have different ids.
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
