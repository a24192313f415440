/*
 * Stores a single double as an immutable inline value kept in an IfcDatabase with a content hash
 * of that double. Spawn returns a stored equal value if one exists and otherwise registers a new
 * object with an id below the current minimum. SpawnDeepCopyTo carries the value into another
 * database through Spawn and records the id pair in map, and AddCopyTo copies it under a mapped
 * id. The value references nothing, so deep equality and deep hashing work on the double alone.
 */
using System.Linq;
namespace NotIfc.Ifc4 {
  public sealed class IfcTimeMeasure: IfcBase, IIfcAppliedValueSelect, IIfcInline, IIfcMeasureValue, IIfcMetricValueSelect, IReal {
    public readonly double Value;
    public override IfcClassId ClassId() => IfcClassId.IfcTimeMeasure;
    public Obtevia.MicroIfc.DefinedTypeEnum DefinedType => Obtevia.MicroIfc.DefinedTypeEnum.IfcTimeMeasure;
    public double GetData => Value;
    /// <summary>
    /// Any double passes, NaN and infinities included.
    /// </summary>
    public static bool ValidData(IfcDatabase database, double value) => true;
    /// <summary>
    /// Hashes the value and adds the object to db right away under the caller's id.
    /// </summary>
    internal IfcTimeMeasure(IfcDatabase db, IfcId ifcId, double value): this(db, ifcId, value, ImportIO.ContentHash(value)){
      AddToDatabase();
    }
    /// <summary>
    /// No registration, which lets Spawn create a probe that belongs to no database.
    /// </summary>
    IfcTimeMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash): base(db, ifcId, contentHash) {
      Value = value;
    }
    public static IfcTimeMeasure Spawn(IfcDatabase db, double value) {
      var contentHash = ImportIO.ContentHash(value);
      // A null answer means no equal value is stored yet.
      var existIds = db.ExistingIfcId(new IfcTimeMeasure(null, IfcId.Null, value, contentHash));
      // Otherwise the first stored match is returned.
      if (existIds != null) return (IfcTimeMeasure) db.GetObject(existIds.First());
      // The fresh id is db.MinIfcId() minus one, so a minimum of 2 gives 1.
      var result = new IfcTimeMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
      result.AddToDatabase();
      return result;
    }
    public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() => System.Linq.Enumerable.Empty<IfcId>();
    public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      // The new object adds itself to other in its constructor; only the id is mapped.
      new IfcTimeMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
    }
    public override void SpawnDeepCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns) {
      // Already-mapped ids are skipped, keeping map.Add from failing on a duplicate key.
      if (!map.ContainsKey(IfcId)) {
        var newIfcId = Spawn(target, Value);
        map.Add(IfcId, newIfcId.IfcId);
      }
    }
    /// <summary>
    /// This value has no add-ons, so nothing is attached under hookId.
    /// </summary>
    public override void SpawnAddOnTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns, IfcId hookId){
    }
    public override string ToString() => $"IFCTIMEMEASURE({Value.ToIfcString()})";
    public override bool SameData(IIfcBase item) => SameContent(item);
    public override bool SameContent(IIfcBase item) {
      var item1 = item as IfcTimeMeasure;
      // Same type and equal double; NaN never compares equal.
      return item1 != null && Value == item1.Value;
    }
    public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() => System.Linq.Enumerable.Empty<IfcId>();
    /// <summary>
    /// Returns the content hash fixed at construction; the arguments are unused.
    /// </summary>
    public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
    public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
  }
}
