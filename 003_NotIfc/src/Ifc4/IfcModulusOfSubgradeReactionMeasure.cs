/*
 * Wraps a single double as a read-only object stored in an IfcDatabase. Spawn reuses an equal
 * object when one exists, and otherwise creates and registers one with a fresh id below the
 * database minimum. The internal constructor registers without that lookup, and AddCopyTo relies
 * on it. Deep-copy code goes through Spawn instead and fills an id map. No other objects are
 * referenced, so the content hash and a plain value comparison serve as the deep hash and deep
 * equality.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
  public sealed class IfcModulusOfSubgradeReactionMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IIfcModulusOfSubgradeReactionSelect, IReal
  {
    public readonly Double Value;

    public override IfcClassId ClassId() { return IfcClassId.IfcModulusOfSubgradeReactionMeasure; }
    public Obtevia.MicroIfc.DefinedTypeEnum DefinedType => Obtevia.MicroIfc.DefinedTypeEnum.IfcModulusOfSubgradeReactionMeasure;
    public Double GetData => Value;
    public static new Boolean ValidData(IfcDatabase database, Double value)
    {
      return true;
    }
    /// <summary>
    /// This path registers at once with no duplicate check, so two calls with the same value
    /// produce two objects.
    /// </summary>
    internal IfcModulusOfSubgradeReactionMeasure(IfcDatabase db, IfcId ifcId, Double value)
      : this(db, ifcId, value, ImportIO.ContentHash(value))
    {
      AddToDatabase();
    }
    IfcModulusOfSubgradeReactionMeasure(IfcDatabase db, IfcId ifcId, Double value, UInt32 contentHash)
      : base(db, ifcId, contentHash)
    {
      Value = value;
    }
    public static IfcModulusOfSubgradeReactionMeasure Spawn(IfcDatabase db, Double value)
    {
      var contentHash = ImportIO.ContentHash(value);
      // ExistingIfcId yields null when nothing matches. Otherwise only the first id it returns is
      // used.
      var existing = db.ExistingIfcId(new IfcModulusOfSubgradeReactionMeasure(null, IfcId.Null, value, contentHash));
      if (existing != null)
        return (IfcModulusOfSubgradeReactionMeasure)db.GetObject(existing.First());
      var ifc = new IfcModulusOfSubgradeReactionMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
      ifc.AddToDatabase();
      return ifc;
    }
    public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();
    /// <summary>
    /// Places the copy under the id that IfcIdCopy derives from this id and the map, skipping the
    /// lookup that Spawn performs.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      new IfcModulusOfSubgradeReactionMeasure(other, SharedExtensions.IfcIdCopy(this.IfcId, map), Value);
    }
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      if (!map.ContainsKey(this.IfcId))
      {
        var copy = IfcModulusOfSubgradeReactionMeasure.Spawn(target, Value);
        map.Add(this.IfcId, copy.IfcId);
      }
    }
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }

    public override String ToString()
    {
      return "IFCMODULUSOFSUBGRADEREACTIONMEASURE(" + ImportIO.ToIfcString(Value) + ")";
    }
    public override Boolean SameData(IIfcBase item)
    {
      return SameContent(item);
    }
    public override Boolean SameContent(IIfcBase item)
    {
      // Null or another type gives false. Double == treats NaN as unequal to every value, itself
      // included, and treats 0.0 as equal to -0.0.
      if ((item != null) && (item is IfcModulusOfSubgradeReactionMeasure x))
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
