/*
 * Wraps a double as a read-only database object whose identity for lookup is its value. Spawn
 * looks for an existing object with the same hash and value and returns the first one found. If
 * none exists, it registers a new object one id below the current minimum. Both copy methods
 * transfer the value to another database; only SpawnDeepCopyTo deduplicates and updates the id
 * map. With nothing referenced, deep hashing and deep equality reduce to the stored hash and a
 * value comparison.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
  public sealed class IfcMonetaryMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal
  {
    public readonly Double Value;

    public override IfcClassId ClassId() { return IfcClassId.IfcMonetaryMeasure; }
    public Obtevia.MicroIfc.DefinedTypeEnum DefinedType => Obtevia.MicroIfc.DefinedTypeEnum.IfcMonetaryMeasure;
    public Double GetData => Value;
    /// <summary>
    /// Every double is considered valid.
    /// </summary>
    public static new Boolean ValidData(IfcDatabase database, Double value)
    {
      return true;
    }
    internal IfcMonetaryMeasure(IfcDatabase db, IfcId ifcId, Double value)
      : this(db, ifcId, value, ImportIO.ContentHash(value))
    {
      AddToDatabase();
    }
    IfcMonetaryMeasure(IfcDatabase db, IfcId ifcId, Double value, UInt32 contentHash)
      : base(db, ifcId, contentHash)
    {
      Value = value;
    }
    /// <summary>
    /// The hash is computed once and handed to both the probe and the new object, so it is not
    /// recomputed.
    /// </summary>
    public static IfcMonetaryMeasure Spawn(IfcDatabase db, Double value)
    {
      var contentHash = ImportIO.ContentHash(value);
      var existing = db.ExistingIfcId(new IfcMonetaryMeasure(null, IfcId.Null, value, contentHash));
      if (existing != null)
        return (IfcMonetaryMeasure)db.GetObject(existing.First());
      var ifc = new IfcMonetaryMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
      ifc.AddToDatabase();
      return ifc;
    }
    public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // Registers through the internal constructor even if an equal value already exists in other.
      new IfcMonetaryMeasure(other, SharedExtensions.IfcIdCopy(this.IfcId, map), Value);
    }
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      if (!map.ContainsKey(this.IfcId))
      {
        var copy = IfcMonetaryMeasure.Spawn(target, Value);
        map.Add(this.IfcId, copy.IfcId);
      }
    }
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }

    public override String ToString()
    {
      return "IFCMONETARYMEASURE(" + ImportIO.ToIfcString(Value) + ")";
    }
    public override Boolean SameData(IIfcBase item)
    {
      // There is no separate notion of data equality: it is the same as content equality.
      return SameContent(item);
    }
    public override Boolean SameContent(IIfcBase item)
    {
      if ((item != null) && (item is IfcMonetaryMeasure x))
         return Value == x.Value;
      return false;
    }
    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }
    public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, Boolean callAsAddOn)
    {
      // Returns the hash fixed at construction. Both arguments are unused.
      return this.ContentHash;
    }
    public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, Boolean callAsAddOn)
    {
      return this.SameContent(item);
    }
  }
}
