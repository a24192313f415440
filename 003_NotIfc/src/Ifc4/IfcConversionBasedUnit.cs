/*
 * Two entity classes describe a unit defined by conversion from another unit, stored in an
 * `IfcDatabase` and addressed by `IfcId`. Instances come from `Try…FromIfcString`, which parses
 * positional attribute strings, or from `Spawn`, which reuses an entity with the same content or
 * else allocates the next id. A CRC32 content hash of the raw attributes goes with each probe
 * object passed to `ExistingIfcId`. `DeepHash` and `DeepEquals` compare referenced entities and
 * add-ons across databases, and `SpawnDeepCopyTo` uses them to map source ids onto a target
 * database without creating duplicates. The offset subclass repeats every operation with one extra
 * numeric attribute.
 */
namespace NotIfc.Ifc4;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Obtevia;
using static Obtevia.Messages;

/// <summary>
/// Holds four attributes: `Dimensions` and `UnitType` from the base, plus `Name` and
/// `ConversionFactor`. `Name` and `ConversionFactor` are stored as id entries and are only resolved
/// against `Database` when read.
/// </summary>
public class IfcConversionBasedUnit : IfcNamedUnit, IIfcResourceObjectSelect, IConversionBasedUnit
{
  /// <summary>
  /// Id entry that `UnitName` resolves through `Database.GetString`, not through `GetObject`.
  /// </summary>
  public readonly Entry<IfcId> Name;
  /// <summary>
  /// Id of an `IfcMeasureWithUnit`; `BaseUnit` and `Prefactor` each read one of its two components.
  /// </summary>
  public readonly Entry<IfcId> ConversionFactor;

  #region ES8
  public override IfcClassId ClassId() { return IfcClassId.IfcConversionBasedUnit; }
  #endregion

  /// <summary>
  /// Null whenever the entry's `Data` is anything other than `DataEntry.Value`.
  /// </summary>
  public string UnitName => Name.Data != DataEntry.Value ? null : Database.GetString(Name.Value);
  /// <summary>
  /// Returns null at any broken link: `ConversionFactor` unset, not an `IfcMeasureWithUnit`, its
  /// `UnitComponent` unset, or pointing at something that is not an `INamedUnit`.
  /// </summary>
  public INamedUnit BaseUnit => ConversionFactor.Data != DataEntry.Value ? null : (Database.GetObject(ConversionFactor.Value) is IfcMeasureWithUnit measure ? (measure.UnitComponent.Data != DataEntry.Value ? null : Database.GetObject(measure.UnitComponent.Value) is INamedUnit named ? named : null) : null);
  /// <summary>
  /// Same chain as `BaseUnit` but through `ValueComponent`, yielding null unless that object
  /// implements `IReal`.
  /// </summary>
  public IReal Prefactor => ConversionFactor.Data != DataEntry.Value ? null : (Database.GetObject(ConversionFactor.Value) is IfcMeasureWithUnit measure ? (measure.ValueComponent.Data != DataEntry.Value ? null : Database.GetObject(measure.ValueComponent.Value) is IReal real ? real : null) : null);
  /// <summary>
  /// The subclass lists `IConversionBasedUnit` again and hides this with `new`, so interface calls
  /// reach its offset. A reference typed as `IfcConversionBasedUnit` still reads 0 here.
  /// </summary>
  public double Offset => 0;

  /// <summary>
  /// Computes the content hash, delegates to the protected constructor, then registers the object;
  /// every object built through this overload ends up in `database`.
  /// </summary>
  public IfcConversionBasedUnit(IfcDatabase database, IfcId id, Entry<IfcId> dimensions_1, Entry<IfcUnitEnum> unitType_2, Entry<IfcId> name_3, Entry<IfcId> conversionFactor_4) : this(database, id, dimensions_1, unitType_2, name_3, conversionFactor_4, ComputeContentHash(dimensions_1, unitType_2, name_3, conversionFactor_4))
  {
    AddToDatabase();
  }
  /// <summary>
  /// Does not register, so it can build probe objects with a null database. Callers that want the
  /// object stored must call `AddToDatabase` themselves.
  /// </summary>
  protected IfcConversionBasedUnit(IfcDatabase database, IfcId id, Entry<IfcId> dimensions_1, Entry<IfcUnitEnum> unitType_2, Entry<IfcId> name_3, Entry<IfcId> conversionFactor_4, uint contentHash) : base(database, id, dimensions_1, unitType_2, contentHash)
  {
    Name = name_3;
    ConversionFactor = conversionFactor_4;
  }

  /// <summary>
  /// Returns an existing entity with the same attributes when `ExistingIfcId` finds one; otherwise
  /// creates and registers a new one.
  /// </summary>
  public static new IfcConversionBasedUnit Spawn(IfcDatabase db, Entry<IfcId> dimensions_1, Entry<IfcUnitEnum> unitType_2, Entry<IfcId> name_3, Entry<IfcId> conversionFactor_4)
  {
    var contentHash = ComputeContentHash(dimensions_1, unitType_2, name_3, conversionFactor_4);
    // The probe has no database and `IfcId.Null` and is never added; it only carries the
    // attributes and hash for the lookup.
    var items = db.ExistingIfcId(new IfcConversionBasedUnit(null, IfcId.Null, dimensions_1, unitType_2, name_3, conversionFactor_4, contentHash));
    if (items != null)
      return (IfcConversionBasedUnit)db.GetObject(new IfcId(items.Select(x => x.Id).Min()));

    // New ids are one above the database's current maximum, e.g. 41 when `MaxIfcId` is 40.
    var result = new IfcConversionBasedUnit(db, new IfcId(db.MaxIfcId() + 1), dimensions_1, unitType_2, name_3, conversionFactor_4, contentHash);
    result.AddToDatabase();
    return result;
  }

  /// <summary>
  /// Reads attributes by position and returns (false, object) on any parse failure, yet still
  /// builds the entity from null substitutes so later references to `id` can resolve.
  /// </summary>
  public static (bool, IfcBase) TryConversionBasedUnitFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
  {
    // Attribute 1 of entity ConversionBasedUnit : Dimensions
    bool hasErrors = false;
    // A missing position is read as "$". With only two strings in `data`, `Name` and
    // `ConversionFactor` are parsed from "$" instead of throwing on the index.
    string value = 0 < data.Count ? data[0] : "$";
    if (!ImportIO.TryFromIfcString(value, out Entry<IfcId> dimensions_1))
    {
      hasErrors = true;
      Handle(Messages.Type.Error, nameof(IfcConversionBasedUnit) + " " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + value);
      // Replaces the unparsed attribute with a null entry so construction can go on; the error has
      // already been reported through `Handle`.
      dimensions_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
    }

    // Attribute 2 of entity ConversionBasedUnit : UnitType
    value = 1 < data.Count ? data[1] : "$";
    if (!ImportIO.TryFromIfcString(value, out Entry<IfcUnitEnum> unitType_2))
    {
      hasErrors = true;
      Handle(Messages.Type.Error, nameof(IfcConversionBasedUnit) + " " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcUnitEnum> from " + value);
      unitType_2 = new Entry<IfcUnitEnum>(DataEntry.Null, IfcUnitEnum.NULL);
    }

    // Attribute 3 of entity ConversionBasedUnit : Name
    value = 2 < data.Count ? data[2] : "$";
    if (!ImportIO.TryFromIfcString(value, out Entry<IfcId> name_3))
    {
      hasErrors = true;
      Handle(Messages.Type.Error, nameof(IfcConversionBasedUnit) + " " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + value);
      name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
    }

    // Attribute 4 of entity ConversionBasedUnit : ConversionFactor
    value = 3 < data.Count ? data[3] : "$";
    if (!ImportIO.TryFromIfcString(value, out Entry<IfcId> conversionFactor_4))
    {
      hasErrors = true;
      Handle(Messages.Type.Error, nameof(IfcConversionBasedUnit) + " " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + value);
      conversionFactor_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
    }

    // The public constructor is used, so the entity is registered in `database` even when
    // `hasErrors` is true.
    var result = (IfcBase)new IfcConversionBasedUnit(database, id, dimensions_1, unitType_2, name_3, conversionFactor_4);
    return (!hasErrors, result);
  }

  public override string ToString()
  {
    // `Name` goes through `SelectToIfcString` with the database, while the other attributes format
    // themselves.
    return this.IfcId.ToIfcString() + "= IFCCONVERSIONBASEDUNIT(" + Dimensions.ToIfcString() + "," + UnitType.ToIfcString() + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ConversionFactor.ToIfcString() + ");";
  }

  /// <summary>
  /// Extends the base references with `Name` and `ConversionFactor`, each only when it holds a
  /// value with a non-null id.
  /// </summary>
  public override IEnumerable<IfcId> ReferencedIfcIds()
  {
    foreach (var item in base.ReferencedIfcIds())
      yield return item;

    if (this.Name.Data == DataEntry.Value && !this.Name.Value.IsNull)
      yield return this.Name.Value;
    if (this.ConversionFactor.Data == DataEntry.Value && !this.ConversionFactor.Value.IsNull)
      yield return this.ConversionFactor.Value;
  }

  /// <summary>
  /// Id attributes are translated through `map` into `other`'s numbering, and `UnitType` is copied
  /// as is. The public constructor registers the copy in `other`.
  /// </summary>
  public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
  {
    var newIfcId = this.IfcId.IfcIdCopy(map);
    var newDimensions_1 = this.Dimensions.IfcIdCopy(map);
    var newName_3 = this.Name.IfcIdCopy(map);
    var newConversionFactor_4 = this.ConversionFactor.IfcIdCopy(map);
    new IfcConversionBasedUnit(other, newIfcId, newDimensions_1, this.UnitType, newName_3, newConversionFactor_4);
  }

  /// <summary>
  /// Copies this entity and what it references into `target`, recording source-to-target ids in
  /// `map`. It reuses a target entity that is deep-equal instead of adding a duplicate.
  /// </summary>
  public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
  {
    // An entry in `map` means this entity was already spawned or matched, so a second visit
    // returns at once.
    if (map.ContainsKey(this.IfcId))
      return;

    // References are spawned first so the hash and the new entity use target-side ids.
    var spawnDimensions_1 = Dimensions.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
    var spawnName_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
    var spawnConversionFactor_4 = ConversionFactor.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

    var contentHash = ComputeContentHash(spawnDimensions_1, UnitType, spawnName_3, spawnConversionFactor_4);
    var items = target.ExistingIfcId(new IfcConversionBasedUnit(null, IfcId.Null, spawnDimensions_1, UnitType, spawnName_3, spawnConversionFactor_4, contentHash));
    if (items != null) 
    {
      foreach (var otherId in items.OrderBy(x => x.Id))
      {
        IfcConversionBasedUnit other = (IfcConversionBasedUnit)target.GetObject(otherId);
        // A hash match alone may be a collision, so each candidate is checked in ascending id
        // order with a full deep comparison that includes add-ons. The lowest equal id wins.
        if (DeepEquals(thisAddOns, other, targetAddOns, false))
        {
          map.Add(this.IfcId, otherId);
          return;
        }
      }
    }

    // Only reached when no candidate was deep-equal; allocates the next free id in `target`.
    var result = new IfcConversionBasedUnit(target, new IfcId(target.MaxIfcId() + 1), spawnDimensions_1, UnitType, spawnName_3, spawnConversionFactor_4, contentHash);
    result.AddToDatabase();
    // Recorded before add-ons are spawned, so add-ons that refer back to this entity find its
    // target id.
    map.Add(this.IfcId, result.IfcId);

    // Add-ons listed under this id are spawned with the new entity's id as their hook. Null
    // lookups from `GetObject` are skipped.
    if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> ids) && ids != null)
    {
      foreach (var addOn in ids.Select(id => Database.GetObject(id)).Where(x => x != null))
        addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, result.IfcId);
    }
  }

  /// <summary>
  /// No action is taken when this entity is asked to spawn as an add-on of another; `AddOnTo`
  /// likewise reports no hosts.
  /// </summary>
  public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }

  public override bool SameData(IIfcBase item) => SameContent(item);

  /// <summary>
  /// Compares raw entries, so two units pointing at different but equivalent objects count as
  /// different; `DeepEquals` is the comparison that follows references.
  /// </summary>
  public override bool SameContent(IIfcBase item)
  {
    if (item == null || !(item is IfcConversionBasedUnit s)) return false;
    // `IfcConversionBasedUnitWithOffset` passes the type test but reports another class id, so an
    // offset unit never equals a plain one here.
    if (IfcClassId.IfcConversionBasedUnit != s.ClassId()) return false;

    if (this.Dimensions != s.Dimensions) return false;
    if (this.UnitType != s.UnitType) return false;
    if (this.Name != s.Name) return false;
    if (this.ConversionFactor != s.ConversionFactor) return false;

    return true;
  }

  /// <summary>
  /// `UnitType`'s value byte is added only when `Data` is `DataEntry.Value`, so null entries hash
  /// the same whatever enum value they carry.
  /// </summary>
  static uint ComputeContentHash(Entry<IfcId> dimensions_1, Entry<IfcUnitEnum> unitType_2, Entry<IfcId> name_3, Entry<IfcId> conversionFactor_4)
  {
    var result = new Crc32();
    result.Add(dimensions_1);
    result.Add((byte)unitType_2.Data);
    if (unitType_2.Data == DataEntry.Value)
      result.Add((byte)unitType_2.Value);
    result.Add(name_3);
    result.Add(conversionFactor_4);
    return result.Inverse;
  }

  public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

  /// <summary>
  /// Hashes `UnitType` exactly as `ComputeContentHash` does, passes reference attributes through
  /// `AddDeepHash` with this database and `addOns`, and then mixes in the hash of this entity's
  /// add-on set.
  /// </summary>
  public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
  {
    var result = new Crc32();

    result.AddDeepHash((IfcDataStorage)Database, Dimensions, addOns);
    result.Add((byte)UnitType.Data);
    if (UnitType.Data == DataEntry.Value)
      result.Add((byte)UnitType.Value);
    result.AddDeepHash((IfcDataStorage)Database, Name, addOns);
    result.AddDeepHash((IfcDataStorage)Database, ConversionFactor, addOns);

    // Null when there is no add-on map or no entry for this id; that null is what
    // `DeepHashExpressSet` receives.
    List<IfcId> thisAddOns = addOns == null || !addOns.TryGetValue(this.IfcId, out List<IfcId> temp) ? null : temp;
    result.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));

    return result.Inverse;
  }

  /// <summary>
  /// Follows the same attribute order as `DeepHash`. Reference attributes are compared across the
  /// two databases with their add-on maps, and the result ends with a comparison of both entities'
  /// add-on sets.
  /// </summary>
  public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
  {
    if (item == null) return false;
    if (!(item is IfcConversionBasedUnit s)) return false;
    // Keeps offset units from matching a plain unit, as in `SameContent`.
    if (IfcClassId.IfcConversionBasedUnit != s.ClassId()) return false;

    if (!((IfcDataStorage)Database).DeepEquals(this.Dimensions, thisAddOns, (IfcDataStorage)s.Database, s.Dimensions, itemAddOns)) return false;
    if (this.UnitType != s.UnitType) return false;
    if (!((IfcDataStorage)Database).DeepEquals(this.Name, thisAddOns, (IfcDataStorage)s.Database, s.Name, itemAddOns)) return false;
    if (!((IfcDataStorage)Database).DeepEquals(this.ConversionFactor, thisAddOns, (IfcDataStorage)s.Database, s.ConversionFactor, itemAddOns)) return false;

    List<IfcId> thisAddOnsTo = thisAddOns == null || !thisAddOns.TryGetValue(this.IfcId, out List<IfcId> temp) ? null : temp;
    List<IfcId> itemAddOnsTo = itemAddOns == null || !itemAddOns.TryGetValue(s.IfcId, out List<IfcId> otherTemp) ? null : otherTemp;
    return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnsTo, thisAddOns, s.Database, itemAddOnsTo, itemAddOns, true);
  }

  #region ES23
  /// <summary>
  /// Inverse relation computed on demand: each enumeration scans every
  /// `IfcExternalReferenceRelationship` in the database for one whose `RelatedResourceObjects`
  /// contains this id.
  /// </summary>
  public IEnumerable<IfcExternalReferenceRelationship> HasExternalReference => Database.GetAllEntitiesOfType(IfcClassId.IfcExternalReferenceRelationship).Select(x => (IfcExternalReferenceRelationship)x).Where(x => x.RelatedResourceObjects.Data == DataEntry.Value && x.RelatedResourceObjects.Value != null && x.RelatedResourceObjects.Value.Contains(IfcId));
  #endregion

}

/// <summary>
/// Adds `ConversionOffset` and repeats each base operation with it. The fifth attribute is a plain
/// number, not a reference.
/// </summary>
public sealed class IfcConversionBasedUnitWithOffset : IfcConversionBasedUnit, IConversionBasedUnit
{
  public readonly Entry<double> ConversionOffset;

  #region ES9
  public override IfcClassId ClassId() { return IfcClassId.IfcConversionBasedUnitWithOffset; }
  #endregion

  /// <summary>
  /// Reads 0 when `ConversionOffset` holds no value, the same as the base class's fixed offset.
  /// </summary>
  public new double Offset => ConversionOffset.Data != DataEntry.Value ? 0 : ConversionOffset.Value;

  public IfcConversionBasedUnitWithOffset(IfcDatabase database, IfcId id, Entry<IfcId> dimensions_1, Entry<IfcUnitEnum> unitType_2, Entry<IfcId> name_3, Entry<IfcId> conversionFactor_4, Entry<double> conversionOffset_5) : this(database, id, dimensions_1, unitType_2, name_3, conversionFactor_4, conversionOffset_5, ComputeContentHash(dimensions_1, unitType_2, name_3, conversionFactor_4, conversionOffset_5))
  {
    AddToDatabase();
  }
  /// <summary>
  /// Private and non-registering, for probes and for `Spawn`/`SpawnDeepCopyTo`, which call
  /// `AddToDatabase` themselves.
  /// </summary>
  private IfcConversionBasedUnitWithOffset(IfcDatabase database, IfcId id, Entry<IfcId> dimensions_1, Entry<IfcUnitEnum> unitType_2, Entry<IfcId> name_3, Entry<IfcId> conversionFactor_4, Entry<double> conversionOffset_5, uint contentHash) : base(database, id, dimensions_1, unitType_2, name_3, conversionFactor_4, contentHash)
  {
    ConversionOffset = conversionOffset_5;
  }

  /// <summary>
  /// Same reuse-or-create logic as the base `Spawn`, with the offset included in both hash and
  /// probe.
  /// </summary>
  public static new IfcConversionBasedUnitWithOffset Spawn(IfcDatabase db, Entry<IfcId> dimensions_1, Entry<IfcUnitEnum> unitType_2, Entry<IfcId> name_3, Entry<IfcId> conversionFactor_4, Entry<double> conversionOffset_5)
  {
    var contentHash = ComputeContentHash(dimensions_1, unitType_2, name_3, conversionFactor_4, conversionOffset_5);
    var items = db.ExistingIfcId(new IfcConversionBasedUnitWithOffset(null, IfcId.Null, dimensions_1, unitType_2, name_3, conversionFactor_4, conversionOffset_5, contentHash));
    if (items != null)
      return (IfcConversionBasedUnitWithOffset)db.GetObject(new IfcId(items.Select(x => x.Id).Min()));

    var result = new IfcConversionBasedUnitWithOffset(db, new IfcId(db.MaxIfcId() + 1), dimensions_1, unitType_2, name_3, conversionFactor_4, conversionOffset_5, contentHash);
    result.AddToDatabase();
    return result;
  }

  public static (bool, IfcBase) TryConversionBasedUnitWithOffsetFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
  {
    // Attribute 1 of entity ConversionBasedUnitWithOffset : Dimensions
    bool hasErrors = false;
    string value = 0 < data.Count ? data[0] : "$";
    if (!ImportIO.TryFromIfcString(value, out Entry<IfcId> dimensions_1))
    {
      hasErrors = true;
      Handle(Messages.Type.Error, nameof(IfcConversionBasedUnitWithOffset) + " " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + value);
      dimensions_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
    }

    // Attribute 2 of entity ConversionBasedUnitWithOffset : UnitType
    value = 1 < data.Count ? data[1] : "$";
    if (!ImportIO.TryFromIfcString(value, out Entry<IfcUnitEnum> unitType_2))
    {
      hasErrors = true;
      Handle(Messages.Type.Error, nameof(IfcConversionBasedUnitWithOffset) + " " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcUnitEnum> from " + value);
      unitType_2 = new Entry<IfcUnitEnum>(DataEntry.Null, IfcUnitEnum.NULL);
    }

    // Attribute 3 of entity ConversionBasedUnitWithOffset : Name
    value = 2 < data.Count ? data[2] : "$";
    if (!ImportIO.TryFromIfcString(value, out Entry<IfcId> name_3))
    {
      hasErrors = true;
      Handle(Messages.Type.Error, nameof(IfcConversionBasedUnitWithOffset) + " " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + value);
      name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
    }

    // Attribute 4 of entity ConversionBasedUnitWithOffset : ConversionFactor
    value = 3 < data.Count ? data[3] : "$";
    if (!ImportIO.TryFromIfcString(value, out Entry<IfcId> conversionFactor_4))
    {
      hasErrors = true;
      Handle(Messages.Type.Error, nameof(IfcConversionBasedUnitWithOffset) + " " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + value);
      conversionFactor_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
    }

    // Attribute 5 of entity ConversionBasedUnitWithOffset : ConversionOffset

    value = 4 < data.Count ? data[4] : "$";
    // The offset is parsed as a double entry; on failure it becomes a null entry with 0.
    if (!ImportIO.TryFromIfcString(value, out Entry<double> conversionOffset_5))
    {
      hasErrors = true;
      Handle(Messages.Type.Error, nameof(IfcConversionBasedUnitWithOffset) + " " + id.ToIfcString() + " : Cannot parse Entry<double> from " + value);
      conversionOffset_5 = new Entry<double>(DataEntry.Null, 0);
    }

    // Registered in `database` even when an attribute failed to parse.
    var result = (IfcBase)new IfcConversionBasedUnitWithOffset(database, id, dimensions_1, unitType_2, name_3, conversionFactor_4, conversionOffset_5);
    return (!hasErrors, result);
  }

  public override string ToString()
  {
    return this.IfcId.ToIfcString() + "= IFCCONVERSIONBASEDUNITWITHOFFSET(" + Dimensions.ToIfcString() + "," + UnitType.ToIfcString() + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ConversionFactor.ToIfcString() + "," + ConversionOffset.ToIfcString() + ");";
  }

  /// <summary>
  /// The offset is not an id, so the base references are already complete.
  /// </summary>
  public override IEnumerable<IfcId> ReferencedIfcIds()
  {
    return base.ReferencedIfcIds();
  }

  public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
  {
    var newIfcId = this.IfcId.IfcIdCopy(map);
    var newDimensions_1 = this.Dimensions.IfcIdCopy(map);
    var newName_3 = this.Name.IfcIdCopy(map);
    var newConversionFactor_4 = this.ConversionFactor.IfcIdCopy(map);
    // `ConversionOffset` and `UnitType` are copied unchanged; only id attributes go through `map`.
    new IfcConversionBasedUnitWithOffset(other, newIfcId, newDimensions_1, this.UnitType, newName_3, newConversionFactor_4, this.ConversionOffset);
  }

  public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
  {
    if (map.ContainsKey(this.IfcId))
      return;

    var spawnDimensions_1 = Dimensions.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
    var spawnName_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
    var spawnConversionFactor_4 = ConversionFactor.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

    // The offset is added as is, since only id attributes have target-side equivalents.
    var contentHash = ComputeContentHash(spawnDimensions_1, UnitType, spawnName_3, spawnConversionFactor_4, ConversionOffset);
    var items = target.ExistingIfcId(new IfcConversionBasedUnitWithOffset(null, IfcId.Null, spawnDimensions_1, UnitType, spawnName_3, spawnConversionFactor_4, ConversionOffset, contentHash));
    if (items != null) 
    {
      foreach (var otherId in items.OrderBy(x => x.Id))
      {
        IfcConversionBasedUnitWithOffset other = (IfcConversionBasedUnitWithOffset)target.GetObject(otherId);
        if (DeepEquals(thisAddOns, other, targetAddOns, false))
        {
          map.Add(this.IfcId, otherId);
          return;
        }
      }
    }

    var result = new IfcConversionBasedUnitWithOffset(target, new IfcId(target.MaxIfcId() + 1), spawnDimensions_1, UnitType, spawnName_3, spawnConversionFactor_4, ConversionOffset, contentHash);
    result.AddToDatabase();
    map.Add(this.IfcId, result.IfcId);

    if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> ids) && ids != null)
    {
      foreach (var addOn in ids.Select(id => Database.GetObject(id)).Where(x => x != null))
        addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, result.IfcId);
    }
  }

  public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }

  public override bool SameData(IIfcBase item) => SameContent(item);

  /// <summary>
  /// No class-id check is needed because the class is sealed. The base `SameContent` still rejects
  /// instances of this class, so comparisons between the two types are false in both directions.
  /// </summary>
  public override bool SameContent(IIfcBase item)
  {
    if (item == null || !(item is IfcConversionBasedUnitWithOffset s)) return false;

    if (this.Dimensions != s.Dimensions) return false;
    if (this.UnitType != s.UnitType) return false;
    if (this.Name != s.Name) return false;
    if (this.ConversionFactor != s.ConversionFactor) return false;
    if (this.ConversionOffset != s.ConversionOffset) return false;

    return true;
  }

  /// <summary>
  /// Same layout as the base hash with the offset entry appended, so an offset unit and a plain
  /// unit with equal shared attributes generally hash differently.
  /// </summary>
  static uint ComputeContentHash(Entry<IfcId> dimensions_1, Entry<IfcUnitEnum> unitType_2, Entry<IfcId> name_3, Entry<IfcId> conversionFactor_4, Entry<double> conversionOffset_5)
  {
    var result = new Crc32();
    result.Add(dimensions_1);
    result.Add((byte)unitType_2.Data);
    if (unitType_2.Data == DataEntry.Value)
      result.Add((byte)unitType_2.Value);
    result.Add(name_3);
    result.Add(conversionFactor_4);
    result.Add(conversionOffset_5);
    return result.Inverse;
  }

  public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

  public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
  {
    var result = new Crc32();

    result.AddDeepHash((IfcDataStorage)Database, Dimensions, addOns);
    result.Add((byte)UnitType.Data);
    if (UnitType.Data == DataEntry.Value)
      result.Add((byte)UnitType.Value);
    result.AddDeepHash((IfcDataStorage)Database, Name, addOns);
    result.AddDeepHash((IfcDataStorage)Database, ConversionFactor, addOns);
    // The offset entry is hashed directly, not deep-hashed, because it references nothing.
    result.Add(ConversionOffset);

    List<IfcId> thisAddOns = addOns == null || !addOns.TryGetValue(this.IfcId, out List<IfcId> temp) ? null : temp;
    result.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));

    return result.Inverse;
  }

  public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
  {
    if (item == null) return false;
    if (!(item is IfcConversionBasedUnitWithOffset s)) return false;

    if (!((IfcDataStorage)Database).DeepEquals(this.Dimensions, thisAddOns, (IfcDataStorage)s.Database, s.Dimensions, itemAddOns)) return false;
    if (this.UnitType != s.UnitType) return false;
    if (!((IfcDataStorage)Database).DeepEquals(this.Name, thisAddOns, (IfcDataStorage)s.Database, s.Name, itemAddOns)) return false;
    if (!((IfcDataStorage)Database).DeepEquals(this.ConversionFactor, thisAddOns, (IfcDataStorage)s.Database, s.ConversionFactor, itemAddOns)) return false;
    // Compared as an exact `Entry<double>`, so offsets that differ only by rounding make the units
    // unequal.
    if (this.ConversionOffset != s.ConversionOffset) return false;

    List<IfcId> thisAddOnsTo = thisAddOns == null || !thisAddOns.TryGetValue(this.IfcId, out List<IfcId> temp) ? null : temp;
    List<IfcId> itemAddOnsTo = itemAddOns == null || !itemAddOns.TryGetValue(s.IfcId, out List<IfcId> otherTemp) ? null : otherTemp;
    return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnsTo, thisAddOns, s.Database, itemAddOnsTo, itemAddOns, true);
  }
}
