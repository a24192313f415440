/*
 * Wraps one double as an immutable inline value that belongs to an IfcDatabase and carries a
 * content hash computed from that double. Spawn first searches the database for an object holding
 * the same value and reuses it, so repeated requests for one number share a single object. The
 * deep-copy path goes through Spawn, so equal values in the source collapse into one object in the
 * target. The value refers to no other object, so its reference and add-on lists are empty and its
 * deep hash and deep equality depend on the double alone.
 */
using System.Linq;
namespace NotIfc.Ifc4 {
  public sealed class IfcThermalExpansionCoefficientMeasure: IfcBase, IIfcAppliedValueSelect, IIfcDerivedMeasureValue, IIfcInline, IIfcMetricValueSelect, IReal {
    public readonly double Value;
    public override IfcClassId ClassId() => IfcClassId.IfcThermalExpansionCoefficientMeasure;
    public Obtevia.MicroIfc.DefinedTypeEnum DefinedType => Obtevia.MicroIfc.DefinedTypeEnum.IfcThermalExpansionCoefficientMeasure;
    public double GetData => Value;
    public static bool ValidData(IfcDatabase database, double value) => true;
    /// <summary>
    /// Used when the id is already chosen, as in AddCopyTo; it hashes the value and registers the
    /// new object in db straight away.
    /// </summary>
    internal IfcThermalExpansionCoefficientMeasure(IfcDatabase db, IfcId ifcId, double value): this(db, ifcId, value, ImportIO.ContentHash(value)) {
      AddToDatabase();
    }
    /// <summary>
    /// Does not register the object, which lets Spawn build a probe with a null database and
    /// IfcId.Null purely to search for an equal value.
    /// </summary>
    IfcThermalExpansionCoefficientMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash): base(db, ifcId, contentHash) {
      Value = value;
    }
    public static IfcThermalExpansionCoefficientMeasure Spawn(IfcDatabase db, double value) {
      var contentHash = ImportIO.ContentHash(value);
      // ExistingIfcId gives null when no stored object matches; otherwise the first match is
      // returned and nothing is added.
      var existIds = db.ExistingIfcId(new IfcThermalExpansionCoefficientMeasure(null, IfcId.Null, value, contentHash));
      if (existIds != null) return (IfcThermalExpansionCoefficientMeasure) db.GetObject(existIds.First());
      // A new object takes the id one below db.MinIfcId(): if that call returns 7, the new id is
      // 6.
      var result = new IfcThermalExpansionCoefficientMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
      result.AddToDatabase();
      return result;
    }
    public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() => System.Linq.Enumerable.Empty<IfcId>();
    public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      // The instance is not kept because the internal constructor has already added it to other;
      // its own id is translated through map.
      new IfcThermalExpansionCoefficientMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
    }
    public override void SpawnDeepCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns) {
      // Checking map first keeps a second visit during one deep copy from spawning again and stops
      // map.Add from throwing on a duplicate key.
      if (!map.ContainsKey(IfcId)) {
        var newIfcId = Spawn(target, Value);
        map.Add(IfcId, newIfcId.IfcId);
      }
    }
    public override void SpawnAddOnTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns, IfcId hookId){
    }
    public override string ToString() => $"IFCTHERMALEXPANSIONCOEFFICIENTMEASURE({Value.ToIfcString()})";
    public override bool SameData(IIfcBase item) => SameContent(item);
    public override bool SameContent(IIfcBase item) {
      var item1 = item as IfcThermalExpansionCoefficientMeasure;
      // Plain double equality: 0.0 matches -0.0, while NaN matches nothing, not even another NaN.
      return item1 != null && Value == item1.Value;
    }
    public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() => System.Linq.Enumerable.Empty<IfcId>();
    /// <summary>
    /// Both arguments are ignored because the object has no add-ons, so the stored content hash is
    /// the whole hash.
    /// </summary>
    public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
    public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
  }
}
