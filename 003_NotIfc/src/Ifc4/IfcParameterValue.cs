/*
 * Wraps one double of any value as a leaf object in an IfcDatabase that can also be used where the
 * trimming select interface is accepted. Spawn looks up an equal stored object through a throwaway
 * probe and reuses it, or else creates and registers one under a fresh id. The internal
 * constructor registers at a given id instead. All hashing and comparison rest on Value, so deep
 * operations never recurse.
 */
using Obtevia.MicroIfc;
using System.Buffers;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4 {
  public sealed class IfcParameterValue : IfcBase, IIfcInline, IIfcMeasureValue, IIfcTrimmingSelect, IReal {
    public readonly double Value;
    public override IfcClassId ClassId() => IfcClassId.IfcParameterValue;
    public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcParameterValue;
    public double GetData => Value;
    /// <summary>
    /// No range applies, so every double is accepted, negative values included.
    /// </summary>
    public static bool ValidData(IfcDatabase database, double value) => true;
    internal IfcParameterValue(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) => AddToDatabase();
    private IfcParameterValue(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) => Value = value;
    public static IfcParameterValue Spawn(IfcDatabase db, double value) {
      uint contentHash = ImportIO.ContentHash(value);
      var existing = db.ExistingIfcId(new IfcParameterValue(null, IfcId.Null, value, contentHash));
      if (existing != null) return (IfcParameterValue)(db.GetObject(existing.First()));
      IfcParameterValue found = new IfcParameterValue(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
      found.AddToDatabase();
      return found;
    }
    public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) => new IfcParameterValue(other, this.IfcId.IfcIdCopy(map), Value);
    /// <summary>
    /// Acts at most once per source id: a second call with the same map finds the key and leaves
    /// target untouched.
    /// </summary>
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
      if (!map.ContainsKey(this.IfcId)) {
        var copy = IfcParameterValue.Spawn(target, this.Value);
        map.Add(this.IfcId, copy.IfcId);
      }
    }
    /// <summary>
    /// Empty because the object hooks onto nothing, as the empty result of AddOnTo also shows, so
    /// there is nothing to attach to hookId.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }
    public override string ToString() => "IFCPARAMETERVALUE(" + Value.ToIfcString() + ")";
    public override bool SameData(IIfcBase item) => SameContent(item);
    public override bool SameContent(IIfcBase item) => item is IfcParameterValue other && this.Value == other.Value;
    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
  }
}
