/*
 * Stores one double as an immutable inline value inside an IfcDatabase, along with a content hash
 * derived from it. New objects normally come from Spawn, which returns an already stored equal
 * value when there is one and otherwise adds a fresh object under a new id. Copying to another
 * database goes either through AddCopyTo, which keeps a mapped id, or through SpawnDeepCopyTo,
 * which deduplicates through Spawn and records the old-to-new id pair in map. With no referenced
 * objects or add-ons, deep equality and deep hashing use only the value.
 */
using System.Linq;
namespace NotIfc.Ifc4 {
  /// <summary>
  /// Sealed and immutable: Value is readonly, so the content hash taken at construction stays valid
  /// for the object's life.
  /// </summary>
  public sealed class IfcThermalTransmittanceMeasure: IfcBase, IIfcAppliedValueSelect, IIfcDerivedMeasureValue, IIfcInline, IIfcMetricValueSelect, IReal {
    public readonly double Value;
    public override IfcClassId ClassId() => IfcClassId.IfcThermalTransmittanceMeasure;
    public Obtevia.MicroIfc.DefinedTypeEnum DefinedType => Obtevia.MicroIfc.DefinedTypeEnum.IfcThermalTransmittanceMeasure;
    public double GetData => Value;
    public static bool ValidData(IfcDatabase database, double value) => true;
    /// <summary>
    /// Hashes the value, then adds the object to db under the given id without checking for an
    /// equal value already stored.
    /// </summary>
    internal IfcThermalTransmittanceMeasure(IfcDatabase db, IfcId ifcId, double value): this(db, ifcId, value, ImportIO.ContentHash(value)) {
      AddToDatabase();
    }
    /// <summary>
    /// Builds the object without touching any database, as needed for the probe inside Spawn.
    /// </summary>
    IfcThermalTransmittanceMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash): base(db, ifcId, contentHash) {
      Value = value;
    }
    public static IfcThermalTransmittanceMeasure Spawn(IfcDatabase db, double value) {
      var contentHash = ImportIO.ContentHash(value);
      // The probe has a null database and a null id and exists only to be compared by hash and
      // content.
      var existIds = db.ExistingIfcId(new IfcThermalTransmittanceMeasure(null, IfcId.Null, value, contentHash));
      // A null result means no match; otherwise the first matching id is fetched and cast.
      if (existIds != null) return (IfcThermalTransmittanceMeasure) db.GetObject(existIds.First());
      // The id is taken one below db.MinIfcId(), so with a result of 0 the new object gets -1.
      var result = new IfcThermalTransmittanceMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
      result.AddToDatabase();
      return result;
    }
    public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() => System.Linq.Enumerable.Empty<IfcId>();
    public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      // The constructor adds the copy to other itself; the id is mapped through map and the value
      // is copied as is.
      new IfcThermalTransmittanceMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
    }
    public override void SpawnDeepCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns) {
      // A source object already in map was spawned earlier in this copy, so it is not spawned
      // again.
      if (!map.ContainsKey(IfcId)) {
        var newIfcId = Spawn(target, Value);
        map.Add(IfcId, newIfcId.IfcId);
      }
    }
    /// <summary>
    /// Empty because this value holds no add-ons for hookId.
    /// </summary>
    public override void SpawnAddOnTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns, IfcId hookId){
    }
    public override string ToString() => $"IFCTHERMALTRANSMITTANCEMEASURE({Value.ToIfcString()})";
    public override bool SameData(IIfcBase item) => SameContent(item);
    public override bool SameContent(IIfcBase item) {
      var item1 = item as IfcThermalTransmittanceMeasure;
      // Same type with an equal double; NaN never matches, and 0.0 matches -0.0.
      return item1 != null && Value == item1.Value;
    }
    public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() => System.Linq.Enumerable.Empty<IfcId>();
    /// <summary>
    /// The content hash alone, since this value has no add-ons.
    /// </summary>
    public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
    /// <summary>
    /// Deep equality needs nothing beyond SameContent, as there are no references to follow.
    /// </summary>
    public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
  }
}
