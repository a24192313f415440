/*
 * Keeps a warping constant as a single immutable double in an IfcDatabase, deduplicated through
 * Spawn. A lookup probe is built without registration, and the match or a newly registered object
 * is returned. The class has no references or add-ons, so copying remaps only its own id, and deep
 * hash and equality reduce to the stored number.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;
namespace NotIfc.Ifc4x3Add2 {
  public sealed class IfcWarpingConstantMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IValue, IReal {
    public readonly double Value;
    public override IfcClassId ClassId() => IfcClassId.IfcWarpingConstantMeasure;
    public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcWarpingConstantMeasure;
    public double GetData => Value;
    public static bool ValidData(IfcDatabase database, double value)
      => true;
    /// <summary>
    /// Chains to the hashing constructor and then registers, so every object made this way is in db
    /// once it returns.
    /// </summary>
    IfcWarpingConstantMeasure(IfcDatabase db, IfcId ifcId, double value)
      : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }
    IfcWarpingConstantMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) :
      base(db, ifcId, contentHash) { Value = value;  }
    public static IfcWarpingConstantMeasure Spawn(IfcDatabase db, double value) {
      var hash = ImportIO.ContentHash(value);
      var existing = db.ExistingIfcId(new IfcWarpingConstantMeasure(null, IfcId.Null, value, hash));
      if (existing != null)
        return (IfcWarpingConstantMeasure)db.GetObject(existing.First());
      // A fresh id one below the minimum keeps new ids apart from existing ones; with a minimum of
      // -10 the id is -11.
      var n = new IfcWarpingConstantMeasure(db, new IfcId(db.MinIfcId() - 1), value, hash);
      n.AddToDatabase();
      return n;
    }
    public override IEnumerable<IfcId> ReferencedIfcIds()
      => Enumerable.Empty<IfcId>();
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
      => new IfcWarpingConstantMeasure(other, SharedExtensions.IfcIdCopy(this.IfcId, map), Value);
    public override string ToString() => $"IFCWARPINGCONSTANTMEASURE({ImportIO.ToIfcString(Value)})";
    public override bool SameData(IIfcBase item) => SameContent(item);
    public override bool SameContent(IIfcBase item)
      => item is IfcWarpingConstantMeasure i &&
		Value == i.Value;
    public override IEnumerable<IfcId> AddOnTo()
      => Enumerable.Empty<IfcId>();
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
      => ContentHash;
    /// <summary>
    /// Deep comparison ignores both add-on maps and callAsAddOn and falls back to the plain value
    /// check.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
      => SameContent(item);
  }
}
