/*
 * Holds a single double as an immutable inline value stored in an IfcDatabase together with a
 * content hash of that double. Spawn asks the database for an equal value before it creates one,
 * so equal numbers end up as one shared object, and SpawnDeepCopyTo uses Spawn to carry values
 * into another database. Because the value points at no other object, the reference and add-on
 * queries return nothing and deep comparison and hashing fall back to the value itself.
 */
using System.Linq;
namespace NotIfc.Ifc4 {
  public sealed class IfcThermalResistanceMeasure: IfcBase, IIfcAppliedValueSelect, IIfcDerivedMeasureValue, IIfcInline, IIfcMetricValueSelect, IReal {
    public readonly double Value;
    public override IfcClassId ClassId() => IfcClassId.IfcThermalResistanceMeasure;
    public Obtevia.MicroIfc.DefinedTypeEnum DefinedType => Obtevia.MicroIfc.DefinedTypeEnum.IfcThermalResistanceMeasure;
    public double GetData => Value;
    /// <summary>
    /// Accepts every double, including NaN and infinities.
    /// </summary>
    public static bool ValidData(IfcDatabase database, double value) => true;
    /// <summary>
    /// Hashes the value and registers the object in db at once; the id comes from the caller, as
    /// when AddCopyTo copies into another database.
    /// </summary>
    internal IfcThermalResistanceMeasure(IfcDatabase db, IfcId ifcId, double value): this(db, ifcId, value, ImportIO.ContentHash(value)) {
      AddToDatabase();
    }
    /// <summary>
    /// Leaves the object unregistered; Spawn relies on that to make a search probe with no
    /// database.
    /// </summary>
    IfcThermalResistanceMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash): base(db, ifcId, contentHash) {
      Value = value;
    }
    public static IfcThermalResistanceMeasure Spawn(IfcDatabase db, double value) {
      var contentHash = ImportIO.ContentHash(value);
      var existIds = db.ExistingIfcId(new IfcThermalResistanceMeasure(null, IfcId.Null, value, contentHash));
      // When the search finds matches, the first existing object is cast and returned unchanged.
      if (existIds != null) return (IfcThermalResistanceMeasure) db.GetObject(existIds.First());
      // Otherwise the id is one less than db.MinIfcId(); for a result of -3 the new object gets
      // -4.
      var result = new IfcThermalResistanceMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
      result.AddToDatabase();
      return result;
    }
    public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() => System.Linq.Enumerable.Empty<IfcId>();
    public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      // Registration happens inside the constructor, so the new object needs no variable; only its
      // id is mapped.
      new IfcThermalResistanceMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
    }
    public override void SpawnDeepCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns) {
      // A source id already in map was copied earlier, so it is skipped; map.Add would throw on it
      // otherwise.
      if (!map.ContainsKey(IfcId)) {
        var newIfcId = Spawn(target, Value);
        map.Add(IfcId, newIfcId.IfcId);
      }
    }
    /// <summary>
    /// Left empty because this value has no add-ons to attach under hookId.
    /// </summary>
    public override void SpawnAddOnTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns, IfcId hookId){
    }
    public override string ToString() => $"IFCTHERMALRESISTANCEMEASURE({Value.ToIfcString()})";
    public override bool SameData(IIfcBase item) => SameContent(item);
    public override bool SameContent(IIfcBase item) {
      var item1 = item as IfcThermalResistanceMeasure;
      // Same type and bit-equal double only; a NaN value is never equal to any object.
      return item1 != null && Value == item1.Value;
    }
    public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() => System.Linq.Enumerable.Empty<IfcId>();
    /// <summary>
    /// The add-on map and flag play no part; the content hash fixed at construction is returned.
    /// </summary>
    public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
    public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
  }
}
