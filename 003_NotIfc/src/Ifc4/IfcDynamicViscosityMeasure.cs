/*
 * Keeps a dynamic viscosity double as a reference-free entity in an IfcDatabase. Spawn returns an
 * existing equal entity if the database reports one for an unregistered lookup instance. Otherwise
 * it registers a new entity under an id one below the current minimum. The internal constructor
 * registers immediately and backs AddCopyTo; SpawnDeepCopyTo deduplicates in the target through
 * Spawn and records the id mapping.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4
{
  public sealed class IfcDynamicViscosityMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IIfcValue,
    IIfcAppliedValueSelect, IIfcMetricValueSelect, IValue, IReal
  {
    public readonly double Value;

    public override IfcClassId ClassId() => IfcClassId.IfcDynamicViscosityMeasure;
    public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcDynamicViscosityMeasure;
    public double GetData => Value;

    /// <summary>
    /// No range check: every double is accepted.
    /// </summary>
    public static bool ValidData(IfcDatabase database, double value) => true;

    internal IfcDynamicViscosityMeasure(IfcDatabase db, IfcId ifcId, double value)
      : this(db, ifcId, value, ImportIO.ContentHash(value))
      => AddToDatabase();

    private IfcDynamicViscosityMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash)
      : base(db, ifcId, contentHash)
    {
      Value = value;
    }

    public static IfcDynamicViscosityMeasure Spawn(IfcDatabase db, double value)
    {
      uint contentHash = ImportIO.ContentHash(value);
      // The lookup instance has a null database and IfcId.Null, so only its class, value and hash
      // take part in the search.
      var existingIds = db.ExistingIfcId(new IfcDynamicViscosityMeasure(null, IfcId.Null, value, contentHash));
      if (existingIds != null)
        return (IfcDynamicViscosityMeasure)db.GetObject(existingIds.First());

      var result = new IfcDynamicViscosityMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
      result.AddToDatabase();
      return result;
    }
    public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
      => new IfcDynamicViscosityMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);

    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, 
      IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      if (!map.ContainsKey(IfcId))
      {
        var copy = IfcDynamicViscosityMeasure.Spawn(target, Value);
        map.Add(IfcId, copy.IfcId);
      }
    }
    /// <summary>
    /// Empty body: there are no add-ons to carry across for this type.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns,
      IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    { }
    public override string ToString()
      => "IFCDYNAMICVISCOSITYMEASURE(" + ImportIO.ToIfcString(Value) + ")";
    public override bool SameData(IIfcBase item)
      => SameContent(item);

    /// <summary>
    /// The double comparison treats 0.0 and -0.0 as equal and never matches a NaN value.
    /// </summary>
    public override bool SameContent(IIfcBase item)
      => item is IfcDynamicViscosityMeasure o ? Value == o.Value : false;

    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;

    /// <summary>
    /// Reduces to SameContent; the add-on maps and callAsAddOn play no part.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, 
      Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
  }
}
