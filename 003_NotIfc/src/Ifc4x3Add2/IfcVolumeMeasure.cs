/*
 * Keeps a single volume value as an immutable double in an IfcDatabase, with one stored instance
 * per value through Spawn. Construction either registers the object at once or, for lookup probes,
 * leaves it out of the database. It has no references or add-ons, so deep comparison reduces to
 * comparing the number.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;
namespace NotIfc.Ifc4x3Add2 {
  public sealed class IfcVolumeMeasure : IfcBase, IIfcInline, IIfcMeasureValue, IValue, IReal {
    public readonly double Value;
    public override IfcClassId ClassId() => IfcClassId.IfcVolumeMeasure;
    public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcVolumeMeasure;
    public double GetData => Value;
    public static bool ValidData(IfcDatabase database, double value)
      => true;
    IfcVolumeMeasure(IfcDatabase db, IfcId ifcId, double value)
      : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }
    IfcVolumeMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) :
      base(db, ifcId, contentHash) { Value = value;  }
    public static IfcVolumeMeasure Spawn(IfcDatabase db, double value) {
      var hash = ImportIO.ContentHash(value);
      var existing = db.ExistingIfcId(new IfcVolumeMeasure(null, IfcId.Null, value, hash));
      if (existing != null)
        return (IfcVolumeMeasure)db.GetObject(existing.First());
      // The id is one below the current minimum, so ids issued here stay below every existing one;
      // a minimum of 1 gives 0.
      var n = new IfcVolumeMeasure(db, new IfcId(db.MinIfcId() - 1), value, hash);
      n.AddToDatabase();
      return n;
    }
    public override IEnumerable<IfcId> ReferencedIfcIds()
      => Enumerable.Empty<IfcId>();
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
      => new IfcVolumeMeasure(other, SharedExtensions.IfcIdCopy(this.IfcId, map), Value);
    public override string ToString() => $"IFCVOLUMEMEASURE({ImportIO.ToIfcString(Value)})";
    public override bool SameData(IIfcBase item) => SameContent(item);
    public override bool SameContent(IIfcBase item)
      => item is IfcVolumeMeasure i &&
		Value == i.Value;
    public override IEnumerable<IfcId> AddOnTo()
      => Enumerable.Empty<IfcId>();
    /// <summary>
    /// Deep hashing needs nothing beyond the value, so it reuses the hash fixed at construction,
    /// which keeps it consistent with DeepEquals.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
      => ContentHash;
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
      => SameContent(item);
  }
}
