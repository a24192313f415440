/*
 * Keeps one pH reading as a leaf object in an IfcDatabase, a double that ValidData accepts only
 * from 0 to 14. Spawn returns an existing object of equal value when the database reports one.
 * Otherwise it registers a new object under an id one below the current minimum. Having no
 * references or add-ons, it deep-copies by respawning its value and deep-hashes to its content
 * hash.
 */
using Obtevia.MicroIfc;
using System.Buffers;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4 {
  public sealed class IfcPHMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal {
    public readonly double Value;
    public override IfcClassId ClassId() => IfcClassId.IfcPHMeasure;
    public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcPHMeasure;
    public double GetData => Value;
    /// <summary>
    /// Inclusive on both ends: 7 and 14 pass, while 14.5 and -1 fail. The database parameter is not
    /// read.
    /// </summary>
    public static bool ValidData(IfcDatabase database, double value) => 0 <= value && value <= 14;
    internal IfcPHMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) => AddToDatabase();
    private IfcPHMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) => Value = value;
    public static IfcPHMeasure Spawn(IfcDatabase db, double value) {
      uint contentHash = ImportIO.ContentHash(value);
      var existing = db.ExistingIfcId(new IfcPHMeasure(null, IfcId.Null, value, contentHash));
      // A null result falls through to creation. Otherwise the first reported id is fetched and
      // cast back to this type.
      if (existing != null) return (IfcPHMeasure)(db.GetObject(existing.First()));
      IfcPHMeasure found = new IfcPHMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
      found.AddToDatabase();
      return found;
    }
    public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) => new IfcPHMeasure(other, this.IfcId.IfcIdCopy(map), Value);
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
      if (!map.ContainsKey(this.IfcId)) {
        var copy = IfcPHMeasure.Spawn(target, this.Value);
        map.Add(this.IfcId, copy.IfcId);
      }
    }
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }
    public override string ToString() => "IFCPHMEASURE(" + Value.ToIfcString() + ")";
    public override bool SameData(IIfcBase item) => SameContent(item);
    public override bool SameContent(IIfcBase item) => item is IfcPHMeasure other && this.Value == other.Value;
    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
    /// <summary>
    /// The addOns map and the callAsAddOn flag are not used, because the hash depends only on Value
    /// and was computed once at construction.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
  }
}
