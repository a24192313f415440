/*
 * Stores one unrestricted double as a leaf measure object in an IfcDatabase. The internal
 * constructor creates an object with a known id and registers it at once. Spawn instead reuses an
 * equal stored object or registers a new one under a fresh id. The hash and all equality checks
 * come from Value alone.
 */
using Obtevia.MicroIfc;
using System.Buffers;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4 {
  public sealed class IfcNumericMeasure : IfcBase, IIfcInline, IIfcMeasureValue, IReal {
    public readonly double Value;
    public override IfcClassId ClassId() => IfcClassId.IfcNumericMeasure;
    public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcNumericMeasure;
    public double GetData => Value;
    /// <summary>
    /// Returns true for every double, negative values and infinities included.
    /// </summary>
    public static bool ValidData(IfcDatabase database, double value) => true;
    internal IfcNumericMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) => AddToDatabase();
    private IfcNumericMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) => Value = value;
    public static IfcNumericMeasure Spawn(IfcDatabase db, double value) {
      uint contentHash = ImportIO.ContentHash(value);
      var existing = db.ExistingIfcId(new IfcNumericMeasure(null, IfcId.Null, value, contentHash));
      if (existing != null) return (IfcNumericMeasure)(db.GetObject(existing.First()));
      IfcNumericMeasure found = new IfcNumericMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
      found.AddToDatabase();
      return found;
    }
    public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();
    /// <summary>
    /// The constructed object is not kept. The internal constructor already adds it to other under
    /// the id that IfcIdCopy derives from map, so this member works only through that side effect.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) => new IfcNumericMeasure(other, this.IfcId.IfcIdCopy(map), Value);
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
      if (!map.ContainsKey(this.IfcId)) {
        var copy = IfcNumericMeasure.Spawn(target, this.Value);
        map.Add(this.IfcId, copy.IfcId);
      }
    }
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }
    public override string ToString() => "IFCNUMERICMEASURE(" + Value.ToIfcString() + ")";
    public override bool SameData(IIfcBase item) => SameContent(item);
    /// <summary>
    /// Compares with double ==, so for example 0.0 and -0.0 count as the same content.
    /// </summary>
    public override bool SameContent(IIfcBase item) => item is IfcNumericMeasure other && this.Value == other.Value;
    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
  }
}
