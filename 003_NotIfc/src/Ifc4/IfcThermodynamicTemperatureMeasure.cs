/*
 * Holds a single double as an immutable inline value registered in an IfcDatabase with a content
 * hash of that double. Spawn deduplicates by asking the database for an equal stored value and
 * only adds a new object, with an id below the current minimum, when none is found.
 * SpawnDeepCopyTo reuses Spawn in the target database and records the id pair in map, while
 * AddCopyTo copies the object under a mapped id. No other object is referenced, so deep comparison
 * and hashing use the value alone.
 */
using System.Linq;
namespace NotIfc.Ifc4 {
  public sealed class IfcThermodynamicTemperatureMeasure: IfcBase, IIfcAppliedValueSelect, IIfcInline, IIfcMeasureValue, IIfcMetricValueSelect, IReal {
    public readonly double Value;
    public override IfcClassId ClassId() => IfcClassId.IfcThermodynamicTemperatureMeasure;
    public Obtevia.MicroIfc.DefinedTypeEnum DefinedType => Obtevia.MicroIfc.DefinedTypeEnum.IfcThermodynamicTemperatureMeasure;
    public double GetData => Value;
    /// <summary>
    /// Every double is accepted; no range check is made here.
    /// </summary>
    public static bool ValidData(IfcDatabase database, double value) => true;
    /// <summary>
    /// Computes the content hash and registers the object in db immediately, trusting the caller
    /// for the id.
    /// </summary>
    internal IfcThermodynamicTemperatureMeasure(IfcDatabase db, IfcId ifcId, double value): this(db, ifcId, value, ImportIO.ContentHash(value)) {
      AddToDatabase();
    }
    /// <summary>
    /// Skips registration so a probe object can be built with a null database.
    /// </summary>
    IfcThermodynamicTemperatureMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash): base(db, ifcId, contentHash) {
      Value = value;
    }
    public static IfcThermodynamicTemperatureMeasure Spawn(IfcDatabase db, double value) {
      var contentHash = ImportIO.ContentHash(value);
      // ExistingIfcId compares this probe against stored objects and yields null when none is
      // equal.
      var existIds = db.ExistingIfcId(new IfcThermodynamicTemperatureMeasure(null, IfcId.Null, value, contentHash));
      // The first match wins; no new object is added in that case.
      if (existIds != null) return (IfcThermodynamicTemperatureMeasure) db.GetObject(existIds.First());
      // New ids count down: with db.MinIfcId() at 12 the new object gets 11.
      var result = new IfcThermodynamicTemperatureMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
      result.AddToDatabase();
      return result;
    }
    public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() => System.Linq.Enumerable.Empty<IfcId>();
    public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      // The copy registers itself in other from its constructor; both the id mapping and the value
      // come from this object.
      new IfcThermodynamicTemperatureMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
    }
    public override void SpawnDeepCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns) {
      // Skips source ids already mapped, so one object is spawned at most once per map and map.Add
      // never meets a duplicate key.
      if (!map.ContainsKey(IfcId)) {
        var newIfcId = Spawn(target, Value);
        map.Add(IfcId, newIfcId.IfcId);
      }
    }
    /// <summary>
    /// Nothing to do: this value carries no add-ons.
    /// </summary>
    public override void SpawnAddOnTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns, IfcId hookId){
    }
    public override string ToString() => $"IFCTHERMODYNAMICTEMPERATUREMEASURE({Value.ToIfcString()})";
    public override bool SameData(IIfcBase item) => SameContent(item);
    public override bool SameContent(IIfcBase item) {
      var item1 = item as IfcThermodynamicTemperatureMeasure;
      // Exact double match of the same type; a NaN value never matches.
      return item1 != null && Value == item1.Value;
    }
    public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() => System.Linq.Enumerable.Empty<IfcId>();
    /// <summary>
    /// The add-on arguments are unused; the stored content hash is returned.
    /// </summary>
    public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
    public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
  }
}
