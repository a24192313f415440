/*
 * Wraps one double as an inline torque value in an IfcDatabase and keeps one stored instance per
 * value. Spawn probes the database with an unregistered instance and returns the match if there is
 * one. Otherwise it registers a new object under an id one below the database's lowest. Shallow
 * and deep equality both compare only the number, and both hashes are the content hash of that
 * number.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;
namespace NotIfc.Ifc4x3Add2 {
  public sealed class IfcTorqueMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IValue, IReal {
    public readonly double Value;
    public override IfcClassId ClassId() => IfcClassId.IfcTorqueMeasure;
    public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcTorqueMeasure;
    public double GetData => Value;
    public static bool ValidData(IfcDatabase database, double value)
      => true;
    /// <summary>
    /// Registers itself only after the chained constructor has set Value and the hash, so the
    /// object is complete when it enters the database; AddCopyTo relies on this to place copies in
    /// another database.
    /// </summary>
    IfcTorqueMeasure(IfcDatabase db, IfcId ifcId, double value)
      : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }
    IfcTorqueMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) :
      base(db, ifcId, contentHash) { Value = value;  }
    public static IfcTorqueMeasure Spawn(IfcDatabase db, double value) {
      var hash = ImportIO.ContentHash(value);
      // The probe uses the four-argument constructor, which never calls AddToDatabase, so a lookup
      // adds nothing to the database.
      var existing = db.ExistingIfcId(new IfcTorqueMeasure(null, IfcId.Null, value, hash));
      if (existing != null)
        return (IfcTorqueMeasure)db.GetObject(existing.First());
      var n = new IfcTorqueMeasure(db, new IfcId(db.MinIfcId() - 1), value, hash);
      n.AddToDatabase();
      return n;
    }
    public override IEnumerable<IfcId> ReferencedIfcIds()
      => Enumerable.Empty<IfcId>();
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
      => new IfcTorqueMeasure(other, SharedExtensions.IfcIdCopy(this.IfcId, map), Value);
    public override string ToString() => $"IFCTORQUEMEASURE({ImportIO.ToIfcString(Value)})";
    public override bool SameData(IIfcBase item) => SameContent(item);
    public override bool SameContent(IIfcBase item)
      => item is IfcTorqueMeasure i &&
		Value == i.Value;
    public override IEnumerable<IfcId> AddOnTo()
      => Enumerable.Empty<IfcId>();
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
      => ContentHash;
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
      => SameContent(item);
  }
}
