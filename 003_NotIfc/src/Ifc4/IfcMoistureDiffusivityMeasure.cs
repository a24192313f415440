/*
 * Stores one double in a database object that never changes after construction. New instances come
 * either from the registering internal constructor or from Spawn. Spawn first searches for an
 * equal object by content hash and reuses the first hit. If there is no hit, it registers a new
 * object with an id one lower than the current minimum. Copy and deep-copy methods transfer only
 * the value and update the caller's id map. Comparison and deep hashing use the value alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
  public sealed class IfcMoistureDiffusivityMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal
  {
    public readonly Double Value;

    public override IfcClassId ClassId() { return IfcClassId.IfcMoistureDiffusivityMeasure; }
    public Obtevia.MicroIfc.DefinedTypeEnum DefinedType => Obtevia.MicroIfc.DefinedTypeEnum.IfcMoistureDiffusivityMeasure;
    public Double GetData => Value;
    /// <summary>
    /// No range is imposed: any double passes.
    /// </summary>
    public static new Boolean ValidData(IfcDatabase database, Double value)
    {
      return true;
    }
    internal IfcMoistureDiffusivityMeasure(IfcDatabase db, IfcId ifcId, Double value)
      : this(db, ifcId, value, ImportIO.ContentHash(value))
    {
      AddToDatabase();
    }
    /// <summary>
    /// This constructor does not register the object. Spawn therefore calls AddToDatabase itself
    /// once it decides a new object is needed.
    /// </summary>
    IfcMoistureDiffusivityMeasure(IfcDatabase db, IfcId ifcId, Double value, UInt32 contentHash)
      : base(db, ifcId, contentHash)
    {
      Value = value;
    }
    public static IfcMoistureDiffusivityMeasure Spawn(IfcDatabase db, Double value)
    {
      var contentHash = ImportIO.ContentHash(value);
      var existing = db.ExistingIfcId(new IfcMoistureDiffusivityMeasure(null, IfcId.Null, value, contentHash));
      if (existing != null)
        return (IfcMoistureDiffusivityMeasure)db.GetObject(existing.First());
      var ifc = new IfcMoistureDiffusivityMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
      ifc.AddToDatabase();
      return ifc;
    }
    public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      new IfcMoistureDiffusivityMeasure(other, SharedExtensions.IfcIdCopy(this.IfcId, map), Value);
    }
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      if (!map.ContainsKey(this.IfcId))
      {
        // Spawn may return an object already in the target with the same value, so several source
        // ids can map to one target id.
        var copy = IfcMoistureDiffusivityMeasure.Spawn(target, Value);
        map.Add(this.IfcId, copy.IfcId);
      }
    }
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }

    public override String ToString()
    {
      return "IFCMOISTUREDIFFUSIVITYMEASURE(" + ImportIO.ToIfcString(Value) + ")";
    }
    public override Boolean SameData(IIfcBase item)
    {
      return SameContent(item);
    }
    public override Boolean SameContent(IIfcBase item)
    {
      if ((item != null) && (item is IfcMoistureDiffusivityMeasure x))
         return Value == x.Value;
      return false;
    }
    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }
    /// <summary>
    /// With no references, the stored content hash already covers everything, and both arguments go
    /// unused.
    /// </summary>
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
