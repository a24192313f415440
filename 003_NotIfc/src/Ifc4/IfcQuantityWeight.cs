/*
 * Holds one weight quantity inside an IfcDatabase: it is parsed from positional attribute strings,
 * written back as a text line, created without duplicates, copied between databases and compared
 * shallowly or deeply. Spawn and SpawnDeepCopyTo first build an unregistered probe with the
 * private constructor and ask the database for same-hash candidates; only when none is reused do
 * they take MaxIfcId()+1 and call AddToDatabase. The public constructor registers the object
 * immediately, which is what parsing and AddCopyTo rely on. The hash, SameContent, DeepHash and
 * DeepEquals all visit the same five attributes in one order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
  public sealed class IfcQuantityWeight : IfcPhysicalSimpleQuantity
  {
    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcQuantityWeight;
    }

    /// <summary>
    /// A number rather than a reference, so copying passes it through untouched.
    /// </summary>
    public readonly Entry<double> WeightValue;
    /// <summary>
    /// The single reference this class contributes beyond the base ReferencedIfcIds.
    /// </summary>
    public readonly Entry<IfcId> Formula;

    /// <summary>
    /// Registers the object in database straight away, unlike the private constructor; suited to
    /// callers whose id is already decided.
    /// </summary>
    public IfcQuantityWeight(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> unit_3, Entry<double> weightValue_4, Entry<IfcId> formula_5) : this(database, id, name_1, description_2, unit_3, weightValue_4, formula_5, ComputeContentHash(name_1, description_2, unit_3, weightValue_4, formula_5))
    {
      AddToDatabase();
    }

    /// <summary>
    /// Leaves the object unregistered, for use as a lookup probe or before an explicit
    /// AddToDatabase.
    /// </summary>
    private IfcQuantityWeight(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> unit_3, Entry<double> weightValue_4, Entry<IfcId> formula_5, uint contentHash) : base(database, id, name_1, description_2, unit_3, contentHash)
    {
      WeightValue = weightValue_4;
      Formula = formula_5;
    }

    public static IfcQuantityWeight Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> unit_3, Entry<double> weightValue_4, Entry<IfcId> formula_5)
    {
      var contentHash = ComputeContentHash(name_1, description_2, unit_3, weightValue_4, formula_5);

      var potDups = db.ExistingIfcId(new IfcQuantityWeight(null, IfcId.Null, name_1, description_2, unit_3, weightValue_4, formula_5, contentHash));
      // Returns the candidate with the smallest id, e.g. 7 out of candidates 7 and 12.
      if (potDups != null) return (IfcQuantityWeight)db.GetObject(new IfcId(potDups.Select(x => x.Id).Min()));

      // If MaxIfcId() is 41, the new object is numbered 42.
      var newIfcObject = new IfcQuantityWeight(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, unit_3, weightValue_4, formula_5, contentHash);

      // Add to the database
      newIfcObject.AddToDatabase();

      return newIfcObject;
    }

    /// <summary>
    /// Each unparsable position logs a warning, gets a Null entry and sets noErrors to false; the
    /// object is still built and returned.
    /// </summary>
    public static (bool noErrors, IfcBase value) TryQuantityWeightFromIfcString(IfcDatabase database, IfcId id, QGuid globalId, List<string> data)
    {
      string child;

      bool noErrors = true;
      // A list shorter than five is padded with "$": for two strings, indexes 2 to 4 parse "$".
      child = 0 < data.Count ? data[0] : "$";
      Entry<IfcId> name_1;
      if (!ImportIO.TryFromIfcString(child, out name_1))
      {
        noErrors = false;
        Messages.Handle(Messages.Type.Warning, $"IfcQuantityWeight {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {child}");
        name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      child = 1 < data.Count ? data[1] : "$";
      Entry<IfcId> description_2;
      if (!ImportIO.TryFromIfcString(child, out description_2))
      {
        noErrors = false;
        Messages.Handle(Messages.Type.Warning, $"IfcQuantityWeight {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {child}");
        description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      child = 2 < data.Count ? data[2] : "$";
      Entry<IfcId> unit_3;
      if (!ImportIO.TryFromIfcString(child, out unit_3))
      {
        noErrors = false;
        Messages.Handle(Messages.Type.Warning, $"IfcQuantityWeight {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {child}");
        unit_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      child = 3 < data.Count ? data[3] : "$";
      Entry<double> weightValue_4;
      if (!ImportIO.TryFromIfcString(child, out weightValue_4))
      {
        noErrors = false;
        Messages.Handle(Messages.Type.Warning, $"IfcQuantityWeight {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {child}");
        weightValue_4 = new Entry<double>(DataEntry.Null, 0.0);
      }

      child = 4 < data.Count ? data[4] : "$";
      Entry<IfcId> formula_5;
      if (!ImportIO.TryFromIfcString(child, out formula_5))
      {
        noErrors = false;
        Messages.Handle(Messages.Type.Warning, $"IfcQuantityWeight {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {child}");
        formula_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      // The public constructor registers this object under id whatever noErrors says.
      return (noErrors, new IfcQuantityWeight(database, id, name_1, description_2, unit_3, weightValue_4, formula_5));
    }

    /// <summary>
    /// Attribute order matches the parser; Unit and the number use ImportIO.ToIfcString, the rest
    /// SelectToIfcString against this database.
    /// </summary>
    public override string ToString()
    {
      return
        $"{ImportIO.ToIfcString(IfcId)}"
        + $"= IFCQUANTITYWEIGHT("
        + $"{Name.SelectToIfcString(Database)},"
        + $"{Description.SelectToIfcString(Database)},"
        + $"{ImportIO.ToIfcString(Unit)},"
        + $"{ImportIO.ToIfcString(WeightValue)},"
        + $"{Formula.SelectToIfcString(Database)}"
        + $");";
    }

    /// <summary>
    /// After the base ids, Formula is yielded only if it carries a value with a non-null id.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      foreach (var id in base.ReferencedIfcIds()) yield return id;
      if (Formula.Data == DataEntry.Value)
        if (!Formula.Value.IsNull)
          yield return Formula.Value;
    }

    /// <summary>
    /// Ids are remapped through map, the number is kept, and the public constructor places the copy
    /// in other.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var id = IfcId.IfcIdCopy(map);
      var name_1 = Name.IfcIdCopy(map);
      var description_2 = Description.IfcIdCopy(map);
      var unit_3 = Unit.IfcIdCopy(map);
      var formula_5 = Formula.IfcIdCopy(map);
      var newObject = new IfcQuantityWeight(other, id, name_1, description_2, unit_3, WeightValue, formula_5);
    }

    /// <summary>
    /// Maps this object to a target id, reusing a deep-equal object in target if found; objects
    /// already in map are left alone.
    /// </summary>
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      if (!map.ContainsKey(IfcId))
      {
        // Referenced objects go to target first, so the hash and probe see target ids.
        var name_1 = Name.IfcIdSpawn(Database, thisAddOns,  target,  targetAddOns, map);
        var description_2 = Description.IfcIdSpawn(Database, thisAddOns,  target,  targetAddOns, map);
        var unit_3 = Unit.IfcIdSpawn(Database, thisAddOns,  target,  targetAddOns, map);
        var formula_5 = Formula.IfcIdSpawn(Database, thisAddOns,  target,  targetAddOns, map);
        var contentHash = ComputeContentHash(name_1, description_2, unit_3, WeightValue, formula_5);
        var potentialDuplicates = target.ExistingIfcId(new IfcQuantityWeight(null, IfcId.Null, name_1, description_2, unit_3, WeightValue, formula_5, contentHash));
        if (potentialDuplicates != null)
          foreach (var potRef in potentialDuplicates.OrderBy(x => x.Id))
          {
            var potentialDuplicate = (IfcQuantityWeight)target.GetObject(potRef);
            if (DeepEquals(thisAddOns, potentialDuplicate, targetAddOns))
            {
              map.Add(IfcId, potRef);
              return;
            }
          }
        var copy = new IfcQuantityWeight(target, new IfcId(target.MaxIfcId()+1), name_1, description_2, unit_3, WeightValue, formula_5, contentHash);

        // Add to the database
        copy.AddToDatabase();
        // Mapping before add-ons are copied makes any nested SpawnDeepCopyTo on this object return
        // at the ContainsKey check.
        map.Add(IfcId, copy.IfcId);

        // Source add-ons of this object are attached to the copy; unresolved ids are dropped.
        if (thisAddOns.TryGetValue(this.IfcId, out var addOns) && addOns != null)
          foreach (var addOn in addOns.Select(id=>Database.GetObject(id)).Where(x=> x!=null))
          addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
      }
    }

    /// <summary>
    /// Does nothing: this type is never attached as an add-on, in line with the empty AddOnTo.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    {
    }

    public override bool SameData(IIfcBase item)
    {
      return SameContent(item);
    }
    /// <summary>
    /// Uses == on the five entries without resolving references, so equal content under different
    /// ids is not the same here; DeepEquals covers that.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item != null)
        if (item is IfcQuantityWeight s)
          if (Name == s.Name)
            if (Description == s.Description)
              if (Unit == s.Unit)
                if (WeightValue == s.WeightValue)
                  if (Formula == s.Formula)
                    return true;
      return false;
    }
    /// <summary>
    /// CRC32 over exactly the entries SameContent compares, in attribute order, keeping equal
    /// objects on equal hashes; both must change together.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> unit_3, Entry<double> weightValue_4, Entry<IfcId> formula_5)
    {
      Crc32 result = new Crc32();
      result.Add(name_1);
      result.Add(description_2);
      result.Add(unit_3);
      result.Add(weightValue_4);
      result.Add(formula_5);
      return result.Inverse;
    }
    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// References contribute the hash of their target object, not the id, followed by the hash of
    /// this id's add-on set (null if the map or entry is absent), so differently numbered databases
    /// can agree.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var result = new Crc32();
      result.AddDeepHash(Database, Name, addOns);
      result.AddDeepHash(Database, Description, addOns);
      result.AddDeepHash(Database, Unit, addOns);
      result.Add(WeightValue);
      result.AddDeepHash(Database, Formula, addOns);
      var addOnIds = addOns!=null && addOns.TryGetValue(this.IfcId, out var foundIds) ? foundIds : null;
      result.Add(Database.DeepHashExpressSet(addOnIds, addOns, true));
      return result.Inverse;
    }
    /// <summary>
    /// Null or another type gives false; otherwise references are compared across both databases,
    /// the number directly, then each side's add-on list, stopping at the first mismatch.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn = false)
    {
      if (item == null) return false;
      if (item is IfcQuantityWeight s)
      {
        if (!Database.DeepEquals(Name, thisAddOns, s.Database, s.Name, itemAddOns)) return false;
        if (!Database.DeepEquals(Description, thisAddOns, s.Database, s.Description, itemAddOns)) return false;
        if (!Database.DeepEquals(Unit, thisAddOns, s.Database, s.Unit, itemAddOns)) return false;
        if (WeightValue != s.WeightValue) return false;
        if (!Database.DeepEquals(Formula, thisAddOns, s.Database, s.Formula, itemAddOns)) return false;
        var addOns = thisAddOns!=null && thisAddOns.TryGetValue(this.IfcId, out var thisAddOnIds) ? thisAddOnIds : null;
        var otherAddOns = itemAddOns!=null && itemAddOns.TryGetValue(s.IfcId, out var itemAddOnIds) ? itemAddOnIds : null;
        if(!Database.DeepEqualsExpressSet(addOns, thisAddOns, s.Database, otherAddOns, itemAddOns, true)) return false;
        return true;
      }
      return false;
    }
  }
}
