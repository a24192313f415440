/*
 * Represents one double value as an immutable object within an IfcDatabase. Lookup, reuse and
 * registration go through Spawn. Spawn hashes the value, checks for an existing equal object, and
 * otherwise registers a new one under an id one less than the minimum. The internal constructor
 * registers directly, and AddCopyTo uses it. SpawnDeepCopyTo uses Spawn and remembers the
 * source-to-target id pairing. Everything that compares or hashes looks only at the value.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
  public sealed class IfcMomentOfInertiaMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal
  {
    public readonly Double Value;

    public override IfcClassId ClassId() { return IfcClassId.IfcMomentOfInertiaMeasure; }
    public Obtevia.MicroIfc.DefinedTypeEnum DefinedType => Obtevia.MicroIfc.DefinedTypeEnum.IfcMomentOfInertiaMeasure;
    public Double GetData => Value;
    public static new Boolean ValidData(IfcDatabase database, Double value)
    {
      return true;
    }
    /// <summary>
    /// Computes the hash from the value, then registers the finished object in db.
    /// </summary>
    internal IfcMomentOfInertiaMeasure(IfcDatabase db, IfcId ifcId, Double value)
      : this(db, ifcId, value, ImportIO.ContentHash(value))
    {
      AddToDatabase();
    }
    IfcMomentOfInertiaMeasure(IfcDatabase db, IfcId ifcId, Double value, UInt32 contentHash)
      : base(db, ifcId, contentHash)
    {
      Value = value;
    }
    public static IfcMomentOfInertiaMeasure Spawn(IfcDatabase db, Double value)
    {
      var contentHash = ImportIO.ContentHash(value);
      var existing = db.ExistingIfcId(new IfcMomentOfInertiaMeasure(null, IfcId.Null, value, contentHash));
      if (existing != null)
        return (IfcMomentOfInertiaMeasure)db.GetObject(existing.First());
      // The new id is one below the lowest in use: if MinIfcId returns 0, the object gets -1.
      var ifc = new IfcMomentOfInertiaMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
      ifc.AddToDatabase();
      return ifc;
    }
    public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      new IfcMomentOfInertiaMeasure(other, SharedExtensions.IfcIdCopy(this.IfcId, map), Value);
    }
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      // Already-mapped ids are skipped, so an object reached twice during a deep copy is copied
      // only once.
      if (!map.ContainsKey(this.IfcId))
      {
        var copy = IfcMomentOfInertiaMeasure.Spawn(target, Value);
        map.Add(this.IfcId, copy.IfcId);
      }
    }
    /// <summary>
    /// Empty, because this type has no add-ons to attach under hookId.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }

    public override String ToString()
    {
      return "IFCMOMENTOFINERTIAMEASURE(" + ImportIO.ToIfcString(Value) + ")";
    }
    public override Boolean SameData(IIfcBase item)
    {
      return SameContent(item);
    }
    public override Boolean SameContent(IIfcBase item)
    {
      // Null or another type gives false. Matching values give true, except NaN, which never
      // equals itself under ==.
      if ((item != null) && (item is IfcMomentOfInertiaMeasure x))
         return Value == x.Value;
      return false;
    }
    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }
    public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, Boolean callAsAddOn)
    {
      return this.ContentHash;
    }
    public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, Boolean callAsAddOn)
    {
      return this.SameContent(item);
    }
  }
}
