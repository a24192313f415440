/*
 * Keeps one double inside an object registered in an IfcDatabase and identified there by content.
 * Spawn builds a throwaway instance to ask the database for an equal one. It returns that match if
 * found, or a newly registered object whose id sits one below the lowest id in use. AddCopyTo and
 * SpawnDeepCopyTo move the value into another database, the second deduplicating and recording the
 * id mapping. Equality and hashing depend only on the value.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
  public sealed class IfcMolecularWeightMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal
  {
    /// <summary>
    /// Assigned once in the private constructor. The content hash passed to the base is computed
    /// from it.
    /// </summary>
    public readonly Double Value;

    public override IfcClassId ClassId() { return IfcClassId.IfcMolecularWeightMeasure; }
    public Obtevia.MicroIfc.DefinedTypeEnum DefinedType => Obtevia.MicroIfc.DefinedTypeEnum.IfcMolecularWeightMeasure;
    /// <summary>
    /// Returns the raw double, unchanged.
    /// </summary>
    public Double GetData => Value;
    public static new Boolean ValidData(IfcDatabase database, Double value)
    {
      return true;
    }
    internal IfcMolecularWeightMeasure(IfcDatabase db, IfcId ifcId, Double value)
      : this(db, ifcId, value, ImportIO.ContentHash(value))
    {
      AddToDatabase();
    }
    IfcMolecularWeightMeasure(IfcDatabase db, IfcId ifcId, Double value, UInt32 contentHash)
      : base(db, ifcId, contentHash)
    {
      Value = value;
    }
    public static IfcMolecularWeightMeasure Spawn(IfcDatabase db, Double value)
    {
      var contentHash = ImportIO.ContentHash(value);
      // This instance is never registered. It carries the precomputed hash and the value so the
      // database can search for a match.
      var existing = db.ExistingIfcId(new IfcMolecularWeightMeasure(null, IfcId.Null, value, contentHash));
      if (existing != null)
        return (IfcMolecularWeightMeasure)db.GetObject(existing.First());
      var ifc = new IfcMolecularWeightMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
      ifc.AddToDatabase();
      return ifc;
    }
    /// <summary>
    /// Empty, so traversal and copy routines find nothing further to follow from this object.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      new IfcMolecularWeightMeasure(other, SharedExtensions.IfcIdCopy(this.IfcId, map), Value);
    }
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      if (!map.ContainsKey(this.IfcId))
      {
        var copy = IfcMolecularWeightMeasure.Spawn(target, Value);
        map.Add(this.IfcId, copy.IfcId);
      }
    }
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }

    public override String ToString()
    {
      // The text is the upper-case type name wrapping the value as ImportIO.ToIfcString formats
      // it.
      return "IFCMOLECULARWEIGHTMEASURE(" + ImportIO.ToIfcString(Value) + ")";
    }
    public override Boolean SameData(IIfcBase item)
    {
      return SameContent(item);
    }
    public override Boolean SameContent(IIfcBase item)
    {
      if ((item != null) && (item is IfcMolecularWeightMeasure x))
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
      // The add-on maps and callAsAddOn are ignored, because comparing the single value is enough.
      return this.SameContent(item);
    }
  }
}
