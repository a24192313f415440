/*
 * Wraps a dose equivalent value as a double in a database entity with no outgoing references.
 * Spawn hashes the value and looks for an equal stored entity using an instance that is never
 * registered. It returns that entity, or a newly registered one whose id is one below the database
 * minimum. Equality compares the doubles with ==, and both the content hash and the deep hash come
 * from ImportIO.ContentHash of the value.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4
{
  public sealed class IfcDoseEquivalentMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IIfcValue,
    IIfcAppliedValueSelect, IIfcMetricValueSelect, IValue, IReal
  {
    public readonly double Value;

    public override IfcClassId ClassId() => IfcClassId.IfcDoseEquivalentMeasure;
    public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcDoseEquivalentMeasure;
    public double GetData => Value;

    /// <summary>
    /// Any double passes, including NaN and the infinities.
    /// </summary>
    public static bool ValidData(IfcDatabase database, double value) => true;

    internal IfcDoseEquivalentMeasure(IfcDatabase db, IfcId ifcId, double value)
      : this(db, ifcId, value, ImportIO.ContentHash(value))
      => AddToDatabase();

    private IfcDoseEquivalentMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash)
      : base(db, ifcId, contentHash)
    {
      Value = value;
    }

    public static IfcDoseEquivalentMeasure Spawn(IfcDatabase db, double value)
    {
      uint contentHash = ImportIO.ContentHash(value);
      var existingIds = db.ExistingIfcId(new IfcDoseEquivalentMeasure(null, IfcId.Null, value, contentHash));
      if (existingIds != null)
        return (IfcDoseEquivalentMeasure)db.GetObject(existingIds.First());

      var result = new IfcDoseEquivalentMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
      result.AddToDatabase();
      return result;
    }
    public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
      => new IfcDoseEquivalentMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);

    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, 
      IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      // Already-mapped entities are skipped, so a shared value is copied once and the map gains a
      // single entry for it.
      if (!map.ContainsKey(IfcId))
      {
        var copy = IfcDoseEquivalentMeasure.Spawn(target, Value);
        map.Add(IfcId, copy.IfcId);
      }
    }
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns,
      IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    { }
    /// <summary>
    /// The number is formatted by ImportIO.ToIfcString inside the type-name wrapper.
    /// </summary>
    public override string ToString()
      => "IFCDOSEEQUIVALENTMEASURE(" + ImportIO.ToIfcString(Value) + ")";
    public override bool SameData(IIfcBase item)
      => SameContent(item);

    /// <summary>
    /// Uses ==, so NaN never equals NaN, while 0.0 and -0.0 compare equal.
    /// </summary>
    public override bool SameContent(IIfcBase item)
      => item is IfcDoseEquivalentMeasure o ? Value == o.Value : false;

    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, 
      Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
  }
}
