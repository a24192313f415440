/*
 * Holds one double limited by ValidData to the closed range 0 to 1, as a leaf object in an
 * IfcDatabase that can be used wherever the listed select interfaces are accepted. Spawn
 * deduplicates by content, returning the first object the database reports as equal, and otherwise
 * registers a new one. The internal constructor instead registers at a caller-chosen id. With no
 * references and no add-ons, copying and comparing reduce to the single Value.
 */
using Obtevia.MicroIfc;
using System.Buffers;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4 {
  public sealed class IfcNormalisedRatioMeasure : IfcBase, IIfcInline, IIfcColourOrFactor, IIfcMeasureValue, IIfcSizeSelect, IReal {
    public readonly double Value;
    public override IfcClassId ClassId() => IfcClassId.IfcNormalisedRatioMeasure;
    public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcNormalisedRatioMeasure;
    public double GetData => Value;
    /// <summary>
    /// Both ends are inclusive: 0, 0.5 and 1 pass, while 1.2 and -0.1 fail. Nothing in this class
    /// calls it before storing a value.
    /// </summary>
    public static bool ValidData(IfcDatabase database, double value) => 0 <= value && value <= 1;
    /// <summary>
    /// Chains to the private constructor for the hash and the field, then registers the object, so
    /// any instance made this way is already in db.
    /// </summary>
    internal IfcNormalisedRatioMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) => AddToDatabase();
    private IfcNormalisedRatioMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) => Value = value;
    public static IfcNormalisedRatioMeasure Spawn(IfcDatabase db, double value) {
      uint contentHash = ImportIO.ContentHash(value);
      var existing = db.ExistingIfcId(new IfcNormalisedRatioMeasure(null, IfcId.Null, value, contentHash));
      if (existing != null) return (IfcNormalisedRatioMeasure)(db.GetObject(existing.First()));
      IfcNormalisedRatioMeasure found = new IfcNormalisedRatioMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
      found.AddToDatabase();
      return found;
    }
    public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) => new IfcNormalisedRatioMeasure(other, this.IfcId.IfcIdCopy(map), Value);
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
      if (!map.ContainsKey(this.IfcId)) {
        // Spawn may return an object already in target with the same value, so several source ids
        // can map to one target id. The ContainsKey test stops a source id being added twice,
        // which Dictionary.Add would reject.
        var copy = IfcNormalisedRatioMeasure.Spawn(target, this.Value);
        map.Add(this.IfcId, copy.IfcId);
      }
    }
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }
    public override string ToString() => "IFCNORMALISEDRATIOMEASURE(" + Value.ToIfcString() + ")";
    public override bool SameData(IIfcBase item) => SameContent(item);
    public override bool SameContent(IIfcBase item) => item is IfcNormalisedRatioMeasure other && this.Value == other.Value;
    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
  }
}
