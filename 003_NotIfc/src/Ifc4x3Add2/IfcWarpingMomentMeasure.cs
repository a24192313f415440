/*
 * Wraps one double as a warping moment value that also implements IIfcWarpingStiffnessSelect, so
 * it can be supplied wherever that selection is accepted. Spawn returns an existing equal instance
 * or registers a new one under an id below the current lowest. The object has no references.
 * Copying, hashing and equality depend only on the number, and the add-on maps passed to the deep
 * methods are not used.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;
namespace NotIfc.Ifc4x3Add2 {
  public sealed class IfcWarpingMomentMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IIfcWarpingStiffnessSelect, IValue, IReal {
    public readonly double Value;
    public override IfcClassId ClassId() => IfcClassId.IfcWarpingMomentMeasure;
    public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcWarpingMomentMeasure;
    public double GetData => Value;
    public static bool ValidData(IfcDatabase database, double value)
      => true;
    IfcWarpingMomentMeasure(IfcDatabase db, IfcId ifcId, double value)
      : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }
    IfcWarpingMomentMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) :
      base(db, ifcId, contentHash) { Value = value;  }
    public static IfcWarpingMomentMeasure Spawn(IfcDatabase db, double value) {
      var hash = ImportIO.ContentHash(value);
      // Looking up with an unregistered probe avoids adding a duplicate when the value is already
      // stored.
      var existing = db.ExistingIfcId(new IfcWarpingMomentMeasure(null, IfcId.Null, value, hash));
      if (existing != null)
        return (IfcWarpingMomentMeasure)db.GetObject(existing.First());
      var n = new IfcWarpingMomentMeasure(db, new IfcId(db.MinIfcId() - 1), value, hash);
      n.AddToDatabase();
      return n;
    }
    public override IEnumerable<IfcId> ReferencedIfcIds()
      => Enumerable.Empty<IfcId>();
    /// <summary>
    /// Copies land in other with the id remapped through map; the value needs no mapping because it
    /// is a plain number.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
      => new IfcWarpingMomentMeasure(other, SharedExtensions.IfcIdCopy(this.IfcId, map), Value);
    public override string ToString() => $"IFCWARPINGMOMENTMEASURE({ImportIO.ToIfcString(Value)})";
    public override bool SameData(IIfcBase item) => SameContent(item);
    public override bool SameContent(IIfcBase item)
      => item is IfcWarpingMomentMeasure i &&
		Value == i.Value;
    public override IEnumerable<IfcId> AddOnTo()
      => Enumerable.Empty<IfcId>();
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
      => ContentHash;
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
      => SameContent(item);
  }
}
