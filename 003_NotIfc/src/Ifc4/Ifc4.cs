/*
 * Two entity types pair a double value and an optional formula reference with the name,
 * description and unit references their base class holds. A STEP record's attribute strings are
 * parsed into an object that registers itself, and ToString writes the same five attributes back
 * in the same order. Spawn and SpawnDeepCopyTo avoid duplicates: they hash content with CRC32,
 * probe through an unregistered instance, and either reuse the lowest matching id or register a
 * new one at MaxIfcId()+1. During a deep copy, a shared map from source ids to target ids records
 * each entity handled, so referenced entities are copied before the entity that points to them and
 * none is copied twice.
 */
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc4
{
#nullable  disable
  /// <summary>
  /// Holds a numeric quantity as a double next to a formula reference; the name, description and
  /// unit entries go to the base class together with the content hash computed here.
  /// </summary>
  public sealed class IfcQuantityArea : IfcPhysicalSimpleQuantity
  {
    /// <summary>
    /// Numeric area. It is hashed and compared as a raw value rather than followed through the
    /// database, and SameContent and DeepEquals require it to be equal.
    /// </summary>
    public readonly Entry<double> AreaValue;
    /// <summary>
    /// Reference to another entity, or an unset entry; it is the only reference this class adds to
    /// ReferencedIfcIds, and it is printed through SelectToIfcString.
    /// </summary>
    public readonly Entry<IfcId> Formula;

    public override IfcClassId ClassId() => IfcClassId.IfcQuantityArea;

    /// <summary>
    /// Builds and registers the entity in one step: the content hash is computed from the arguments
    /// before the private constructor runs, then the body adds the object to its database, which is
    /// why AddCopyTo can discard the new instance.
    /// </summary>
    public IfcQuantityArea(
      IfcDatabase database,
      IfcId id,
      Entry<IfcId> name_1,
      Entry<IfcId> description_2,
      Entry<IfcId> unit_3,
      Entry<double> areaValue_4,
      Entry<IfcId> formula_5)
      : this(database, id, name_1, description_2, unit_3, areaValue_4, formula_5, IfcQuantityArea.ComputeContentHash(name_1, description_2, unit_3, areaValue_4, formula_5))
    {
      this.AddToDatabase();
    }

    /// <summary>
    /// Stores the fields without registering. Lookup probes use it with a null database and
    /// IfcId.Null, and Spawn and SpawnDeepCopyTo use it for new objects that they register
    /// themselves afterwards.
    /// </summary>
    private IfcQuantityArea(
      IfcDatabase database,
      IfcId id,
      Entry<IfcId> name_1,
      Entry<IfcId> description_2,
      Entry<IfcId> unit_3,
      Entry<double> areaValue_4,
      Entry<IfcId> formula_5,
      uint contentHash)
      : base(database, id, name_1, description_2, unit_3, contentHash)
    {
      this.AreaValue = areaValue_4;
      this.Formula = formula_5;
    }

    /// <summary>
    /// Returns an existing entity with the same content when the database reports one; otherwise it
    /// creates and registers a new one with the next free id, so equal arguments can share one
    /// object instead of adding a duplicate.
    /// </summary>
    public static IfcQuantityArea Spawn(
      IfcDatabase db,
      Entry<IfcId> name_1,
      Entry<IfcId> description_2,
      Entry<IfcId> unit_3,
      Entry<double> areaValue_4,
      Entry<IfcId> formula_5)
    {
      uint contentIdCrc = IfcQuantityArea.ComputeContentHash(name_1, description_2, unit_3, areaValue_4, formula_5);
      // The probe carries the precomputed hash but no database or id, and it goes through the
      // private constructor so it never enters a database.
      System.Collections.Generic.IEnumerable<IfcId> source = db.ExistingIfcId((IIfcBase) new IfcQuantityArea((IfcDatabase) null, IfcId.Null, name_1, description_2, unit_3, areaValue_4, formula_5, contentIdCrc));
      // A non-null result lists the matching ids and the smallest is chosen: with matches #12 and
      // #7, object #7 is returned.
      if (source != null)
        return (IfcQuantityArea) db.GetObject(new IfcId(source.Select<IfcId, int>((System.Func<IfcId, int>) (x => x.Id)).Min()));
      // New ids continue past the current maximum: if MaxIfcId() is 41, the entity becomes #42.
      IfcQuantityArea ifcQuantityArea = new IfcQuantityArea(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, unit_3, areaValue_4, formula_5, contentIdCrc);
      ifcQuantityArea.AddToDatabase();
      return ifcQuantityArea;
    }

    /// <summary>
    /// Parses the five positional attributes of one STEP record. Parsing does not stop early: a
    /// field that fails logs an error, sets result to false and falls back to a null entry, so an
    /// object is still built, and result tells whether every field parsed.
    /// </summary>
    public static (bool result, IfcBase expressObject) TryQuantityAreaFromIfcString(
      IfcDatabase database,
      IfcId id,
      Obtevia.QGuid _,
      System.Collections.Generic.List<string> data)
    {
      bool result = true;
      // Missing trailing attributes are read as "$", the STEP unset marker; with only three
      // strings in data, fields 3 and 4 both become "$".
      string field0 = 0 < data.Count ? data[0] : "$";
      Entry<IfcId> name;
      if (!ImportIO.TryFromIfcString(field0, out name))
      {
        result = false;
        Messages.Handle(Messages.Type.Error, "IfcQuantityArea " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + field0);
        name = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      string field1 = 1 < data.Count ? data[1] : "$";
      Entry<IfcId> description;
      if (!ImportIO.TryFromIfcString(field1, out description))
      {
        result = false;
        Messages.Handle(Messages.Type.Error, "IfcQuantityArea " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + field1);
        description = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      string field2 = 2 < data.Count ? data[2] : "$";
      Entry<IfcId> unit;
      if (!ImportIO.TryFromIfcString(field2, out unit))
      {
        result = false;
        Messages.Handle(Messages.Type.Error, "IfcQuantityArea " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + field2);
        unit = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      string field3 = 3 < data.Count ? data[3] : "$";
      Entry<double> areaValue;
      if (!ImportIO.TryFromIfcString(field3, out areaValue))
      {
        result = false;
        Messages.Handle(Messages.Type.Error, "IfcQuantityArea " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + field3);
        // The fallback for an unparsable number is flagged DataEntry.Null with 0.0 as its value,
        // so a failed parse is not stored as a real zero area.
        areaValue = new Entry<double>(DataEntry.Null, 0.0);
      }
      string field4 = 4 < data.Count ? data[4] : "$";
      Entry<IfcId> formula;
      if (!ImportIO.TryFromIfcString(field4, out formula))
      {
        result = false;
        Messages.Handle(Messages.Type.Error, "IfcQuantityArea " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + field4);
        formula = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      // The public constructor is used, so the parsed object is added to database even when result
      // is false.
      return (result, (IfcBase) new IfcQuantityArea(database, id, name, description, unit, areaValue, formula));
    }

    /// <summary>
    /// Writes a STEP line of the form #id= IFCQUANTITYAREA(...);. Name, Description and Formula go
    /// through SelectToIfcString with the database, while Unit and AreaValue use plain ToIfcString.
    /// The attribute order matches the parser's fields 0 to 4.
    /// </summary>
    public override string ToString() => ImportIO.ToIfcString(this.IfcId) + "= IFCQUANTITYAREA(" + ImportIO.SelectToIfcString(this.Name, this.Database) + "," + ImportIO.SelectToIfcString(this.Description, this.Database) + "," + ImportIO.ToIfcString(this.Unit) + "," + ImportIO.ToIfcString(this.AreaValue) + "," + ImportIO.SelectToIfcString(this.Formula, this.Database) + ");";

    /// <summary>
    /// Yields the base class's references first, then Formula only when it holds a value and that
    /// id is not null, so an unset formula adds nothing.
    /// </summary>
    public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
    {
      foreach (IfcId ifcId in base.ReferencedIfcIds())
        yield return ifcId;
      if (this.Formula.Data == DataEntry.Value)
      {
        IfcId id = this.Formula.Value;
        if (!id.IsNull)
          yield return this.Formula.Value;
      }
    }

    /// <summary>
    /// Recreates this entity in another database with every id, its own included, translated
    /// through map; AreaValue is copied unchanged, and the public constructor registers the copy in
    /// other.
    /// </summary>
    public override void AddCopyTo(
      System.Collections.Generic.Dictionary<IfcId, IfcId> map,
      IfcDatabase other)
    {
      IfcId mappedId = this.IfcId.IfcIdCopy(map);
      Entry<IfcId> name = this.Name.IfcIdCopy(map);
      Entry<IfcId> description = this.Description.IfcIdCopy(map);
      Entry<IfcId> unit = this.Unit.IfcIdCopy(map);
      Entry<IfcId> formula = this.Formula.IfcIdCopy(map);
      IfcQuantityArea ifcQuantityArea = new IfcQuantityArea(other, mappedId, name, description, unit, this.AreaValue, formula);
    }

    /// <summary>
    /// Copies this entity and what it references into target, reusing a deep-equal entity already
    /// there when one exists. The map of source ids to target ids is shared across the recursive
    /// calls; it is both the result and the guard against copying an entity twice.
    /// </summary>
    public override void SpawnDeepCopyTo(
      System.Collections.Generic.Dictionary<IfcId, IfcId> map,
      System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns,
      IfcDatabase target,
      System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns)
    {
      // Already copied or matched earlier in this walk, so there is nothing to do; this also stops
      // repeated visits through shared references.
      if (map.ContainsKey(this.IfcId))
        return;
      // Referenced entities are spawned first, so the entries below hold target ids and the
      // content hash is computed over them rather than over source ids.
      Entry<IfcId> name = this.Name.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
      Entry<IfcId> description = this.Description.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
      Entry<IfcId> unit = this.Unit.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
      Entry<IfcId> formula = this.Formula.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
      uint contentIdCrc = IfcQuantityArea.ComputeContentHash(name, description, unit, this.AreaValue, formula);
      // Lookup in target uses an unregistered probe built from the remapped entries.
      System.Collections.Generic.IEnumerable<IfcId> source = target.ExistingIfcId((IIfcBase) new IfcQuantityArea((IfcDatabase) null, IfcId.Null, name, description, unit, this.AreaValue, formula, contentIdCrc));
      if (source != null)
      {
        // Candidates are tried in ascending id order and the first deep-equal one wins, so the
        // choice among several hash matches is stable. A matching hash is not enough: DeepEquals
        // must also hold, add-on sets included.
        foreach (IfcId id in source.OrderBy<IfcId, int>((System.Func<IfcId, int>) (x => x.Id)))
        {
          if (this.DeepEquals(thisAddOns, (IIfcBase) (IfcQuantityArea) target.GetObject(id), targetAddOns, false))
          {
            map.Add(this.IfcId, id);
            return;
          }
        }
      }
      // With no match, a new entity is created at target's next id and registered explicitly,
      // because the private constructor does not register.
      IfcQuantityArea ifcQuantityArea = new IfcQuantityArea(target, new IfcId(target.MaxIfcId() + 1), name, description, unit, this.AreaValue, formula, contentIdCrc);
      ifcQuantityArea.AddToDatabase();
      // The mapping is recorded before the add-ons are spawned, so any recursive call that reaches
      // this entity again stops at the map check above.
      map.Add(this.IfcId, ifcQuantityArea.IfcId);
      System.Collections.Generic.List<IfcId> addOnIds;
      // An entity with no add-on list, or with a null one, is finished here.
      if (!thisAddOns.TryGetValue(this.IfcId, out addOnIds) || addOnIds == null)
        return;
      // Add-on ids are resolved in the source database; ids that resolve to null are skipped, and
      // the rest are copied with the new copy's id as their hook.
      foreach (IfcBase ifcBase in ((System.Collections.Generic.IEnumerable<IfcId>) addOnIds).Select<IfcId, IfcBase>((System.Func<IfcId, IfcBase>) (id => this.Database.GetObject(id))).Where<IfcBase>((System.Func<IfcBase, bool>) (x => x != null)))
        ifcBase.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, ifcQuantityArea.IfcId);
    }

    /// <summary>
    /// Has an empty body: reaching this entity as an add-on of another entity copies nothing and
    /// leaves map unchanged.
    /// </summary>
    public override void SpawnAddOnTo(
      System.Collections.Generic.Dictionary<IfcId, IfcId> map,
      System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns,
      IfcDatabase target,
      System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns,
      IfcId hookId)
    {
    }

    /// <summary>
    /// Uses the same check as SameContent.
    /// </summary>
    public override bool SameData(IIfcBase item) => this.SameContent(item);

    /// <summary>
    /// Shallow comparison: all five fields must be equal as stored, so references compare by id
    /// rather than by what they point to; a null or another type gives false.
    /// </summary>
    public override bool SameContent(IIfcBase item) => item != null && item is IfcQuantityArea ifcQuantityArea && this.Name == ifcQuantityArea.Name && this.Description == ifcQuantityArea.Description && this.Unit == ifcQuantityArea.Unit && this.AreaValue == ifcQuantityArea.AreaValue && this.Formula == ifcQuantityArea.Formula;

    /// <summary>
    /// CRC32 over the five fields in declaration order. The constructors, Spawn and SpawnDeepCopyTo
    /// all compute the hash here, and reordering the Add calls changes every hash this class
    /// produces.
    /// </summary>
    private static uint ComputeContentHash(
      Entry<IfcId> name_1,
      Entry<IfcId> description_2,
      Entry<IfcId> unit_3,
      Entry<double> areaValue_4,
      Entry<IfcId> formula_5)
    {
      Crc32 _calculator = new Crc32();
      ImportIO.Add(_calculator, name_1);
      ImportIO.Add(_calculator, description_2);
      ImportIO.Add(_calculator, unit_3);
      ImportIO.Add(_calculator, areaValue_4);
      ImportIO.Add(_calculator, formula_5);
      return _calculator.Inverse;
    }

    /// <summary>
    /// Names no entity this type attaches to as an add-on.
    /// </summary>
    public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() => System.Linq.Enumerable.Empty<IfcId>();

    /// <summary>
    /// Structural hash that follows references: name, description, unit and formula are hashed
    /// through what they point to in the database, the area value is hashed directly, and the hash
    /// of this entity's add-on set is appended last.
    /// </summary>
    public override uint DeepHash(
      System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns,
      bool callAsAddOn)
    {
      Crc32 crc32 = new Crc32();
      ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage) this.Database, this.Name, addOns);
      ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage) this.Database, this.Description, addOns);
      ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage) this.Database, this.Unit, addOns);
      ImportIO.Add(crc32, this.AreaValue);
      ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage) this.Database, this.Formula, addOns);
      System.Collections.Generic.List<IfcId> thisAddOn = (System.Collections.Generic.List<IfcId>) null;
      System.Collections.Generic.List<IfcId> foundAddOn;
      // When addOns is null or has no entry for this id, a null add-on list is passed on.
      if (addOns != null && addOns.TryGetValue(this.IfcId, out foundAddOn))
        thisAddOn = foundAddOn;
      crc32.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, thisAddOn, addOns, true));
      return crc32.Inverse;
    }

    /// <summary>
    /// Structural equality across two databases, each with its own add-on table. Fields are checked
    /// in declaration order and the check stops at the first difference; the two add-on sets are
    /// compared only when every field agrees, each looked up by its own entity's id.
    /// </summary>
    public override bool DeepEquals(
      System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns,
      IIfcBase item,
      System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns,
      bool callAsAddOn)
    {
      if (item == null)
        return false;
      if (!(item is IfcQuantityArea ifcQuantityArea))
        return false;
      if (!ImportDeepComparison.DeepEquals((IfcDataStorage) this.Database, this.Name, thisAddOns, (IfcDataStorage) ifcQuantityArea.Database, ifcQuantityArea.Name, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals((IfcDataStorage) this.Database, this.Description, thisAddOns, (IfcDataStorage) ifcQuantityArea.Database, ifcQuantityArea.Description, itemAddOns))
        return false;
      // AreaValue is compared with Entry's inequality operator and is not followed through any
      // database.
      if (!ImportDeepComparison.DeepEquals((IfcDataStorage) this.Database, this.Unit, thisAddOns, (IfcDataStorage) ifcQuantityArea.Database, ifcQuantityArea.Unit, itemAddOns) || this.AreaValue != ifcQuantityArea.AreaValue || !ImportDeepComparison.DeepEquals((IfcDataStorage) this.Database, this.Formula, thisAddOns, (IfcDataStorage) ifcQuantityArea.Database, ifcQuantityArea.Formula, itemAddOns))
        return false;
      System.Collections.Generic.List<IfcId> thisAddOn = (System.Collections.Generic.List<IfcId>) null;
      System.Collections.Generic.List<IfcId> foundThisAddOn;
      if (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out foundThisAddOn))
        thisAddOn = foundThisAddOn;
      System.Collections.Generic.List<IfcId> itemAddOn = (System.Collections.Generic.List<IfcId>) null;
      System.Collections.Generic.List<IfcId> foundItemAddOn;
      if (itemAddOns != null && itemAddOns.TryGetValue(ifcQuantityArea.IfcId, out foundItemAddOn))
        itemAddOn = foundItemAddOn;
      // An add-on list missing from either table is passed as null.
      return SharedDeepComparison.DeepEqualsExpressSet(this.Database, thisAddOn, thisAddOns, ifcQuantityArea.Database, itemAddOn, itemAddOns, true);
    }
  }
}
namespace NotIfc.Ifc4
{
#nullable  disable
  /// <summary>
  /// Same layout and behaviour as IfcQuantityArea, with CountValue as the numeric field, its own
  /// class id, and IFCQUANTITYCOUNT as its STEP keyword.
  /// </summary>
  public sealed class IfcQuantityCount : IfcPhysicalSimpleQuantity
  {
    /// <summary>
    /// Held as Entry&lt;double&gt;, so it is hashed, compared and printed the same way as an area
    /// value.
    /// </summary>
    public readonly Entry<double> CountValue;
    public readonly Entry<IfcId> Formula;

    public override IfcClassId ClassId() => IfcClassId.IfcQuantityCount;

    /// <summary>
    /// Registers on construction, as in IfcQuantityArea; Spawn is the route that reuses an existing
    /// identical entity.
    /// </summary>
    public IfcQuantityCount(
      IfcDatabase database,
      IfcId id,
      Entry<IfcId> name_1,
      Entry<IfcId> description_2,
      Entry<IfcId> unit_3,
      Entry<double> countValue_4,
      Entry<IfcId> formula_5)
      : this(database, id, name_1, description_2, unit_3, countValue_4, formula_5, IfcQuantityCount.ComputeContentHash(name_1, description_2, unit_3, countValue_4, formula_5))
    {
      this.AddToDatabase();
    }

    private IfcQuantityCount(
      IfcDatabase database,
      IfcId id,
      Entry<IfcId> name_1,
      Entry<IfcId> description_2,
      Entry<IfcId> unit_3,
      Entry<double> countValue_4,
      Entry<IfcId> formula_5,
      uint contentHash)
      : base(database, id, name_1, description_2, unit_3, contentHash)
    {
      this.CountValue = countValue_4;
      this.Formula = formula_5;
    }

    /// <summary>
    /// Deduplicating factory: it probes by content hash, reuses the lowest matching id, and
    /// otherwise registers a new entity at MaxIfcId()+1.
    /// </summary>
    public static IfcQuantityCount Spawn(
      IfcDatabase db,
      Entry<IfcId> name_1,
      Entry<IfcId> description_2,
      Entry<IfcId> unit_3,
      Entry<double> countValue_4,
      Entry<IfcId> formula_5)
    {
      uint contentIdCrc = IfcQuantityCount.ComputeContentHash(name_1, description_2, unit_3, countValue_4, formula_5);
      System.Collections.Generic.IEnumerable<IfcId> source = db.ExistingIfcId((IIfcBase) new IfcQuantityCount((IfcDatabase) null, IfcId.Null, name_1, description_2, unit_3, countValue_4, formula_5, contentIdCrc));
      if (source != null)
        return (IfcQuantityCount) db.GetObject(new IfcId(source.Select<IfcId, int>((System.Func<IfcId, int>) (x => x.Id)).Min()));
      IfcQuantityCount ifcQuantityCount = new IfcQuantityCount(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, unit_3, countValue_4, formula_5, contentIdCrc);
      ifcQuantityCount.AddToDatabase();
      return ifcQuantityCount;
    }

    /// <summary>
    /// Same five-field parse as the area type; the error messages name IfcQuantityCount so the log
    /// shows which record type failed.
    /// </summary>
    public static (bool result, IfcBase expressObject) TryQuantityCountFromIfcString(
      IfcDatabase database,
      IfcId id,
      Obtevia.QGuid _,
      System.Collections.Generic.List<string> data)
    {
      bool result = true;
      string field0 = 0 < data.Count ? data[0] : "$";
      Entry<IfcId> name;
      if (!ImportIO.TryFromIfcString(field0, out name))
      {
        result = false;
        Messages.Handle(Messages.Type.Error, "IfcQuantityCount " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + field0);
        name = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      string field1 = 1 < data.Count ? data[1] : "$";
      Entry<IfcId> description;
      if (!ImportIO.TryFromIfcString(field1, out description))
      {
        result = false;
        Messages.Handle(Messages.Type.Error, "IfcQuantityCount " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + field1);
        description = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      string field2 = 2 < data.Count ? data[2] : "$";
      Entry<IfcId> unit;
      if (!ImportIO.TryFromIfcString(field2, out unit))
      {
        result = false;
        Messages.Handle(Messages.Type.Error, "IfcQuantityCount " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + field2);
        unit = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      string field3 = 3 < data.Count ? data[3] : "$";
      Entry<double> countValue;
      if (!ImportIO.TryFromIfcString(field3, out countValue))
      {
        result = false;
        Messages.Handle(Messages.Type.Error, "IfcQuantityCount " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + field3);
        countValue = new Entry<double>(DataEntry.Null, 0.0);
      }
      string field4 = 4 < data.Count ? data[4] : "$";
      Entry<IfcId> formula;
      if (!ImportIO.TryFromIfcString(field4, out formula))
      {
        result = false;
        Messages.Handle(Messages.Type.Error, "IfcQuantityCount " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + field4);
        formula = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      // Built with the public constructor, so the object is registered whatever result is.
      return (result, (IfcBase) new IfcQuantityCount(database, id, name, description, unit, countValue, formula));
    }

    /// <summary>
    /// The attribute order here stays aligned with the parser's fields 0 to 4; Unit and CountValue
    /// are printed without the database.
    /// </summary>
    public override string ToString() => ImportIO.ToIfcString(this.IfcId) + "= IFCQUANTITYCOUNT(" + ImportIO.SelectToIfcString(this.Name, this.Database) + "," + ImportIO.SelectToIfcString(this.Description, this.Database) + "," + ImportIO.ToIfcString(this.Unit) + "," + ImportIO.ToIfcString(this.CountValue) + "," + ImportIO.SelectToIfcString(this.Formula, this.Database) + ");";

    public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
    {
      foreach (IfcId ifcId in base.ReferencedIfcIds())
        yield return ifcId;
      // Formula is reported only when it is set and its id is not null.
      if (this.Formula.Data == DataEntry.Value)
      {
        IfcId id = this.Formula.Value;
        if (!id.IsNull)
          yield return this.Formula.Value;
      }
    }

    /// <summary>
    /// Id-remapping copy into other; CountValue is copied unchanged, and the constructor registers
    /// the copy.
    /// </summary>
    public override void AddCopyTo(
      System.Collections.Generic.Dictionary<IfcId, IfcId> map,
      IfcDatabase other)
    {
      IfcId mappedId = this.IfcId.IfcIdCopy(map);
      Entry<IfcId> name = this.Name.IfcIdCopy(map);
      Entry<IfcId> description = this.Description.IfcIdCopy(map);
      Entry<IfcId> unit = this.Unit.IfcIdCopy(map);
      Entry<IfcId> formula = this.Formula.IfcIdCopy(map);
      IfcQuantityCount ifcQuantityCount = new IfcQuantityCount(other, mappedId, name, description, unit, this.CountValue, formula);
    }

    /// <summary>
    /// Deep copy into target that reuses deep-equal matches and shares map across recursive calls,
    /// as IfcQuantityArea does.
    /// </summary>
    public override void SpawnDeepCopyTo(
      System.Collections.Generic.Dictionary<IfcId, IfcId> map,
      System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns,
      IfcDatabase target,
      System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns)
    {
      if (map.ContainsKey(this.IfcId))
        return;
      Entry<IfcId> name = this.Name.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
      Entry<IfcId> description = this.Description.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
      Entry<IfcId> unit = this.Unit.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
      Entry<IfcId> formula = this.Formula.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
      uint contentIdCrc = IfcQuantityCount.ComputeContentHash(name, description, unit, this.CountValue, formula);
      System.Collections.Generic.IEnumerable<IfcId> source = target.ExistingIfcId((IIfcBase) new IfcQuantityCount((IfcDatabase) null, IfcId.Null, name, description, unit, this.CountValue, formula, contentIdCrc));
      if (source != null)
      {
        // The first deep-equal candidate in ascending id order is reused and recorded in map.
        foreach (IfcId id in source.OrderBy<IfcId, int>((System.Func<IfcId, int>) (x => x.Id)))
        {
          if (this.DeepEquals(thisAddOns, (IIfcBase) (IfcQuantityCount) target.GetObject(id), targetAddOns, false))
          {
            map.Add(this.IfcId, id);
            return;
          }
        }
      }
      // Takes the next free id in target and is registered explicitly, because the private
      // constructor does not register.
      IfcQuantityCount ifcQuantityCount = new IfcQuantityCount(target, new IfcId(target.MaxIfcId() + 1), name, description, unit, this.CountValue, formula, contentIdCrc);
      ifcQuantityCount.AddToDatabase();
      map.Add(this.IfcId, ifcQuantityCount.IfcId);
      System.Collections.Generic.List<IfcId> addOnIds;
      if (!thisAddOns.TryGetValue(this.IfcId, out addOnIds) || addOnIds == null)
        return;
      // Add-ons of this entity are copied with the new copy as their hook; ids that resolve to
      // null are dropped.
      foreach (IfcBase ifcBase in ((System.Collections.Generic.IEnumerable<IfcId>) addOnIds).Select<IfcId, IfcBase>((System.Func<IfcId, IfcBase>) (id => this.Database.GetObject(id))).Where<IfcBase>((System.Func<IfcBase, bool>) (x => x != null)))
        ifcBase.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, ifcQuantityCount.IfcId);
    }

    /// <summary>
    /// Empty: nothing is copied when this entity is reached as an add-on.
    /// </summary>
    public override void SpawnAddOnTo(
      System.Collections.Generic.Dictionary<IfcId, IfcId> map,
      System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns,
      IfcDatabase target,
      System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns,
      IfcId hookId)
    {
    }

    public override bool SameData(IIfcBase item) => this.SameContent(item);

    /// <summary>
    /// Shallow field-by-field equality in which references compare by id.
    /// </summary>
    public override bool SameContent(IIfcBase item) => item != null && item is IfcQuantityCount ifcQuantityCount && this.Name == ifcQuantityCount.Name && this.Description == ifcQuantityCount.Description && this.Unit == ifcQuantityCount.Unit && this.CountValue == ifcQuantityCount.CountValue && this.Formula == ifcQuantityCount.Formula;

    /// <summary>
    /// Feeds the fields in declaration order; reordering them changes every hash produced for this
    /// type.
    /// </summary>
    private static uint ComputeContentHash(
      Entry<IfcId> name_1,
      Entry<IfcId> description_2,
      Entry<IfcId> unit_3,
      Entry<double> countValue_4,
      Entry<IfcId> formula_5)
    {
      Crc32 _calculator = new Crc32();
      ImportIO.Add(_calculator, name_1);
      ImportIO.Add(_calculator, description_2);
      ImportIO.Add(_calculator, unit_3);
      ImportIO.Add(_calculator, countValue_4);
      ImportIO.Add(_calculator, formula_5);
      return _calculator.Inverse;
    }

    public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() => System.Linq.Enumerable.Empty<IfcId>();

    /// <summary>
    /// Follows references for the four id entries, hashes CountValue directly, then appends the
    /// hash of the add-on set.
    /// </summary>
    public override uint DeepHash(
      System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns,
      bool callAsAddOn)
    {
      Crc32 crc32 = new Crc32();
      ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage) this.Database, this.Name, addOns);
      ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage) this.Database, this.Description, addOns);
      ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage) this.Database, this.Unit, addOns);
      ImportIO.Add(crc32, this.CountValue);
      ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage) this.Database, this.Formula, addOns);
      System.Collections.Generic.List<IfcId> thisAddOn = (System.Collections.Generic.List<IfcId>) null;
      System.Collections.Generic.List<IfcId> foundAddOn;
      if (addOns != null && addOns.TryGetValue(this.IfcId, out foundAddOn))
        thisAddOn = foundAddOn;
      crc32.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, thisAddOn, addOns, true));
      return crc32.Inverse;
    }

    /// <summary>
    /// Returns false on null, on another type, or at the first differing field; the add-on sets are
    /// compared last.
    /// </summary>
    public override bool DeepEquals(
      System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns,
      IIfcBase item,
      System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns,
      bool callAsAddOn)
    {
      if (item == null)
        return false;
      if (!(item is IfcQuantityCount ifcQuantityCount))
        return false;
      if (!ImportDeepComparison.DeepEquals((IfcDataStorage) this.Database, this.Name, thisAddOns, (IfcDataStorage) ifcQuantityCount.Database, ifcQuantityCount.Name, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals((IfcDataStorage) this.Database, this.Description, thisAddOns, (IfcDataStorage) ifcQuantityCount.Database, ifcQuantityCount.Description, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals((IfcDataStorage) this.Database, this.Unit, thisAddOns, (IfcDataStorage) ifcQuantityCount.Database, ifcQuantityCount.Unit, itemAddOns) || this.CountValue != ifcQuantityCount.CountValue || !ImportDeepComparison.DeepEquals((IfcDataStorage) this.Database, this.Formula, thisAddOns, (IfcDataStorage) ifcQuantityCount.Database, ifcQuantityCount.Formula, itemAddOns))
        return false;
      System.Collections.Generic.List<IfcId> thisAddOn = (System.Collections.Generic.List<IfcId>) null;
      System.Collections.Generic.List<IfcId> foundThisAddOn;
      if (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out foundThisAddOn))
        thisAddOn = foundThisAddOn;
      System.Collections.Generic.List<IfcId> itemAddOn = (System.Collections.Generic.List<IfcId>) null;
      System.Collections.Generic.List<IfcId> foundItemAddOn;
      if (itemAddOns != null && itemAddOns.TryGetValue(ifcQuantityCount.IfcId, out foundItemAddOn))
        itemAddOn = foundItemAddOn;
      // Either add-on list may be null when its table has no entry for the entity.
      return SharedDeepComparison.DeepEqualsExpressSet(this.Database, thisAddOn, thisAddOns, ifcQuantityCount.Database, itemAddOn, itemAddOns, true);
    }
  }
}
