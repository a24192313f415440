/*
 * Represents a derived unit entity in an IfcDatabase: a unit built from a list of element
 * entities, each pairing a named unit with an exponent, plus a unit type and an optional
 * user-defined type reference. The unit interface members resolve those elements through the
 * owning database on demand. Otherwise it follows the same cycle as the derived profile class:
 * positional STEP parsing, STEP output, deduplicated Spawn through a content-hash probe,
 * id-remapped copying, deep copying that reuses a deep-equal target entity, and content or deep
 * comparison. Elements goes through the ExpressSet helpers in both hashes and both comparisons.
 */
namespace NotIfc.Ifc4
{
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Linq;
  using Obtevia;
  
  using static SharedExtensions;
  using static SharedDeepComparison;
  using static ImportIO;
  using static ImportExtensions;
  using static ImportDeepComparison;

  /// <summary>
  /// Sealed, so SameContent and DeepEquals need no class id check after the type test.
  /// </summary>
  public sealed class IfcDerivedUnit : IfcBase, IIfcUnit, IIfcBase, IEquatable<IIfcBase>, IDerivedUnit, IUnit
  {
    public readonly Entry<ReadOnlyCollection<IfcId>> Elements;
    public readonly Entry<IfcDerivedUnitEnum> UnitType;
    public readonly Entry<IfcId> UserDefinedType;

    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcDerivedUnit;
    }

    /// <summary>
    /// Resolves Elements again on each enumeration: ids whose object is not an
    /// IfcDerivedUnitElement are dropped, an unset Unit or a target that is not an INamedUnit gives
    /// null, and an unset Exponent gives 0. An element with Unit unset and Exponent 2 yields (null,
    /// 2); an unset Elements yields an empty sequence.
    /// </summary>
    public IEnumerable<(INamedUnit, int)> UnitElements => Elements.Data != DataEntry.Value 
      ? Array.Empty<(INamedUnit, int)>() 
      : Elements.Value.Select(Database.GetObject).OfType<IfcDerivedUnitElement>()
        .Select(e => ( 
          e.Unit.Data == DataEntry.Value ? Database.GetObject(e.Unit.Value) as INamedUnit : null, 
          e.Exponent.Data == DataEntry.Value ? e.Exponent.Value : 0));

    /// <summary>
    /// The cast maps by underlying numeric value, so the two enum types must keep the same
    /// numbering; an unset UnitType gives the enum's default.
    /// </summary>
    public Obtevia.Units.IfcDerivedUnitEnum DerivedUnitType => UnitType.Data != DataEntry.Value 
      ? default 
      : (Obtevia.Units.IfcDerivedUnitEnum)UnitType.Value;

    /// <summary>
    /// Computes the hash and registers the unit; parsing and AddCopyTo use it with an already
    /// chosen id.
    /// </summary>
    public IfcDerivedUnit(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> elements_1, Entry<IfcDerivedUnitEnum> unitType_2, Entry<IfcId> userDefinedType_3)
      : this(database, id, elements_1, unitType_2, userDefinedType_3, ComputeContentHash(elements_1, unitType_2, userDefinedType_3))
    {
      this.AddToDatabase();
    }

    /// <summary>
    /// Stores the hash as given without registering, serving lookup probes and the Spawn paths that
    /// register explicitly.
    /// </summary>
    private IfcDerivedUnit(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> elements_1, Entry<IfcDerivedUnitEnum> unitType_2, Entry<IfcId> userDefinedType_3, uint contentHash)
      : base(database, id, contentHash)
    {
      this.Elements = elements_1;
      this.UnitType = unitType_2;
      this.UserDefinedType = userDefinedType_3;
    }

    public static IfcDerivedUnit Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> elements_1, Entry<IfcDerivedUnitEnum> unitType_2, Entry<IfcId> userDefinedType_3)
    {
      uint thisComputeContentHash = ComputeContentHash(elements_1, unitType_2, userDefinedType_3);
      // Throwaway probe with a null database, used only to look up stored units with the same
      // content.
      var existing = db.ExistingIfcId(new IfcDerivedUnit(null, IfcId.Null, elements_1, unitType_2, userDefinedType_3, thisComputeContentHash));
      if (existing != null)
      {
        // The lowest matching id is returned, e.g. 7 among matches 12 and 7.
        return (IfcDerivedUnit)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
      }
      
      // Otherwise the unit takes MaxIfcId() + 1, e.g. 42 when the maximum is 41.
      var result = new IfcDerivedUnit(db, new IfcId(db.MaxIfcId() + 1), elements_1, unitType_2, userDefinedType_3, thisComputeContentHash);
      result.AddToDatabase();
      
      return result;
    }

    /// <summary>
    /// Parses the three positional fields, counting missing ones as "$". On a failed field an error
    /// is logged, success becomes false and a Null entry is used, yet the unit is still built and
    /// registered.
    /// </summary>
    public static (bool success, IfcBase parsed) TryDerivedUnitFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
    {
      string s;
      var success = true;

      s = 0 < data.Count ? data[0] : "$";
      Entry<ReadOnlyCollection<IfcId>> elements_1;
      if (!ImportIO.TryFromIfcString(s, out elements_1))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcDerivedUnit " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
        // The Null substitute still carries an empty collection, keeping Value non-null after a
        // failed parse.
        elements_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }

      s = 1 < data.Count ? data[1] : "$";
      Entry<IfcDerivedUnitEnum> unitType_2;
      if (!ImportIO.TryFromIfcString(s, out unitType_2))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcDerivedUnit " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcDerivedUnitEnum> from " + s);
        unitType_2 = new Entry<IfcDerivedUnitEnum>(DataEntry.Null, IfcDerivedUnitEnum.NULL);
      }

      s = 2 < data.Count ? data[2] : "$";
      Entry<IfcId> userDefinedType_3;
      if (!ImportIO.TryFromIfcString(s, out userDefinedType_3))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcDerivedUnit " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        userDefinedType_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      return (success, new IfcDerivedUnit(database, id, elements_1, unitType_2, userDefinedType_3));
    }

    public override string ToString()
    {
      return ImportIO.ToIfcString(this.IfcId) + "= IFCDERIVEDUNIT(" +
        ImportIO.ToIfcString(Elements) + "," +
        ImportIO.ToIfcString(UnitType) + "," +
        ImportIO.SelectToIfcString(UserDefinedType, Database) + ");";
    }

    /// <summary>
    /// Yields each non-null element id, then the user-defined type when it is set and non-null.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      if (this.Elements.Data == DataEntry.Value && !(this.Elements.Value is null))
      {
        foreach (var v in this.Elements.Value.Where(id => !id.IsNull))
        {
          yield return v;
        }
      }
      
      if (this.UserDefinedType.Data == DataEntry.Value)
      {
        var v = this.UserDefinedType.Value;
        if (!v.IsNull) yield return this.UserDefinedType.Value;
      }
    }

    /// <summary>
    /// Remaps element ids and the type reference through map; UnitType carries no reference and is
    /// copied as is.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var copyId = this.IfcId.IfcIdCopy(map);
      var elements_1 = this.Elements.IfcIdCopy(map);
      var userDefinedType_3 = this.UserDefinedType.IfcIdCopy(map);

      new IfcDerivedUnit(other, copyId, elements_1, UnitType, userDefinedType_3);
    }

    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      // Already-mapped units return at once, so each source unit is spawned or matched at most
      // once per map.
      if (map.ContainsKey(this.IfcId)) return;
  
      // Element and type references are spawned first, so the probe and hash below use target ids.
      var elements_1 = this.Elements.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var userDefinedType_3 = this.UserDefinedType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var thisComputeContentHash = ComputeContentHash(elements_1, UnitType, userDefinedType_3);
      var existing = target.ExistingIfcId(new IfcDerivedUnit(null, IfcId.Null, elements_1, UnitType, userDefinedType_3, thisComputeContentHash));
      if (existing != null)
      {
        // Equal-content candidates are tried in ascending id order, and the first that is also
        // deep-equal with its add-ons is reused.
        foreach (var existingIfcId in existing.OrderBy(x => x.Id))
        {
          IfcDerivedUnit existingEntity = (IfcDerivedUnit)target.GetObject(existingIfcId);
          if (DeepEquals(thisAddOns, existingEntity, targetAddOns, false))
          {
            map.Add(this.IfcId, existingIfcId);
            return;
          }
        }
      }

      var result = new IfcDerivedUnit(target, new IfcId(target.MaxIfcId() + 1), elements_1, UnitType, userDefinedType_3, thisComputeContentHash);
      result.AddToDatabase();

      // The mapping is recorded before add-ons spawn, so they can find this unit's new id.
      map.Add(this.IfcId, result.IfcId);

      if (!thisAddOns.TryGetValue(this.IfcId, out var addOns) || addOns == null)
        return;

      foreach (var v in addOns.Select(id => Database.GetObject(id)).Where(x => !(x is null)))
      {
        v.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, result.IfcId);
      }
    }

    /// <summary>
    /// No-op: a derived unit attaches to no host, matching AddOnTo.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    {
      
    }

    public override bool SameData(IIfcBase item)
    {
      return this.SameContent(item);
    }

    public override bool SameContent(IIfcBase item)
    {
      if (item is null) return false;
      if (!(item is IfcDerivedUnit castItem)) return false;
      // Elements is compared with the set helper that pairs with AddExpressSet in the content
      // hash; changing one without the other would let units that compare equal hash differently.
      if (!this.Elements.ContentEqualsExpressSet(castItem.Elements)) return false;
      if (!(this.UnitType == castItem.UnitType)) return false;
      if (!(this.UserDefinedType == castItem.UserDefinedType)) return false;

      return true;
    }

    /// <summary>
    /// Elements goes in first through AddExpressSet, then the UnitType flag byte and, only when
    /// set, its value byte, then the reference; an unset and a set UnitType therefore hash
    /// differently.
    /// </summary>
    private static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> elements_1, Entry<IfcDerivedUnitEnum> unitType_2, Entry<IfcId> userDefinedType_3)
    {
      var hash = new Crc32();
      hash.AddExpressSet(elements_1);

      hash.Add((byte) unitType_2.Data);
      if (unitType_2.Data == DataEntry.Value) hash.Add((byte) unitType_2.Value);

      ImportIO.Add(hash, userDefinedType_3);

      return hash.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Like ComputeContentHash but follows references: elements and the type reference are hashed
    /// through the deep helpers with this database, and the add-on list for this id, or null, is
    /// appended last.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var hash = new Crc32();

      hash.AddDeepHashExpressSet(Database, Elements, addOns);

      hash.Add((byte) UnitType.Data);
      if (UnitType.Data == DataEntry.Value) hash.Add((byte) UnitType.Value);
      
      hash.AddDeepHash(Database, UserDefinedType, addOns);

      var thisAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out var v) ? v : null;
      hash.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true));

      return hash.Inverse;
    }

    /// <summary>
    /// Checks Elements, UnitType and the type reference against the other unit across both
    /// databases, then both add-on lists; the first mismatch returns false.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item is null) return false;
      if (!(item is IfcDerivedUnit castItem)) return false;
      if (!Database.DeepEqualsExpressSet(Elements, thisAddOns, castItem.Database, castItem.Elements, itemAddOns)) return false;
      if (!(UnitType == castItem.UnitType)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, UserDefinedType, thisAddOns, castItem.Database, castItem.UserDefinedType, itemAddOns)) return false;
      
      var thisThisAddOns = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var v) ? v : null;
      var itemThisAddOns = itemAddOns != null && itemAddOns.TryGetValue(castItem.IfcId, out var w) ? w : null;
      if (!Database.DeepEqualsExpressSet(thisThisAddOns, thisAddOns, castItem.Database, itemThisAddOns, itemAddOns, true)) return false;

      return true;
    }
  }
}
