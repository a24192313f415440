/*
 * Wraps one int as an immutable inline value registered in an IfcDatabase along with a content
 * hash of that int. Spawn deduplicates: it reuses a stored object with the same int and only adds
 * a new one when none exists. Deep copies go through Spawn into the target database and record the
 * id pair in map, while AddCopyTo copies under a mapped id. No other object is referenced, so deep
 * comparison and hashing rest on the int.
 */
using System.Linq;
namespace NotIfc.Ifc4 {
  public sealed class IfcTimeStamp: IfcBase, IIfcAppliedValueSelect, IIfcInline, IIfcMetricValueSelect, IIfcSimpleValue, IInteger {
    /// <summary>
    /// Stored as an int, so comparisons here are exact integer equality.
    /// </summary>
    public readonly int Value;
    public override IfcClassId ClassId() => IfcClassId.IfcTimeStamp;
    public Obtevia.MicroIfc.DefinedTypeEnum DefinedType => Obtevia.MicroIfc.DefinedTypeEnum.IfcTimeStamp;
    public int GetData => Value;
    /// <summary>
    /// Accepts every int value, negatives included.
    /// </summary>
    public static bool ValidData(IfcDatabase database, int value) => true;
    /// <summary>
    /// Hashes the int and registers the object in db straight away.
    /// </summary>
    internal IfcTimeStamp(IfcDatabase db, IfcId ifcId, int value): this(db, ifcId, value, ImportIO.ContentHash(value)) {
      AddToDatabase();
    }
    /// <summary>
    /// Builds without registering so Spawn can make a database-free probe.
    /// </summary>
    IfcTimeStamp(IfcDatabase db, IfcId ifcId, int value, uint contentHash): base(db, ifcId, contentHash) {
      Value = value;
    }
    public static IfcTimeStamp Spawn(IfcDatabase db, int value) {
      var contentHash = ImportIO.ContentHash(value);
      // The probe is compared with stored objects; null means no match.
      var existIds = db.ExistingIfcId(new IfcTimeStamp(null, IfcId.Null, value, contentHash));
      if (existIds != null) return (IfcTimeStamp) db.GetObject(existIds.First());
      // New objects take the id just below db.MinIfcId(): 9 gives 8.
      var result = new IfcTimeStamp(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
      result.AddToDatabase();
      return result;
    }
    public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() => System.Linq.Enumerable.Empty<IfcId>();
    public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      // The copy registers itself in other; its id passes through map.
      new IfcTimeStamp(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
    }
    public override void SpawnDeepCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns) {
      // An id already in map was copied earlier and is not spawned twice.
      if (!map.ContainsKey(IfcId)) {
        var newIfcId = Spawn(target, Value);
        map.Add(IfcId, newIfcId.IfcId);
      }
    }
    /// <summary>
    /// Empty since this value has no add-ons.
    /// </summary>
    public override void SpawnAddOnTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns, IfcId hookId){
    }
    public override string ToString() => $"IFCTIMESTAMP({Value.ToIfcString()})";
    public override bool SameData(IIfcBase item) => SameContent(item);
    public override bool SameContent(IIfcBase item) {
      var item1 = item as IfcTimeStamp;
      // Same type and the same int.
      return item1 != null && Value == item1.Value;
    }
    public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() => System.Linq.Enumerable.Empty<IfcId>();
    /// <summary>
    /// Returns the stored content hash, since add-ons play no part here.
    /// </summary>
    public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
    public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
  }
}
