/*
 * Wraps one double as an inline value in an IfcDatabase and avoids storing duplicates. Spawn
 * hashes the value and asks the database for an equal object using a probe instance that is never
 * registered. It then returns the match it finds or registers a new item. AddCopyTo rebuilds the
 * value in another database under an id taken from the map. Shallow and deep equality both come
 * down to comparing the stored double.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2 {
  public sealed class IfcAreaMeasure : IfcBase, IIfcInline, IIfcMetricValueSelect, IIfcAppliedValueSelect, IIfcMeasureValue, IReal {
    public readonly double Value;

    public override IfcClassId ClassId() { return IfcClassId.IfcAreaMeasure; }

    public Obtevia.MicroIfc.DefinedTypeEnum DefinedType { get { return Obtevia.MicroIfc.DefinedTypeEnum.IfcAreaMeasure; } }

    public double GetData { get { return Value; } }

    /// <summary>
    /// There is no range rule, so every double passes, including negatives and NaN.
    /// </summary>
    public static bool ValidData(IfcDatabase database, double value) { return true; }

    /// <summary>
    /// AddCopyTo uses this constructor. The chained call sets Value before this body runs, so
    /// AddToDatabase sees a finished object.
    /// </summary>
    private IfcAreaMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }

    private IfcAreaMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) { Value = value; }
    public static IfcAreaMeasure Spawn(IfcDatabase db, double value) {
      uint cHash = ImportIO.ContentHash(value);
      // The probe has a null database and the Null id, and the four-argument constructor never
      // calls AddToDatabase, so the lookup leaves the database unchanged.
      var existing = db.ExistingIfcId(new IfcAreaMeasure(null, NotIfc.IfcId.Null, value, cHash));
      if (existing != null) return (IfcAreaMeasure)db.GetObject(existing.First());
      // The new item takes the id one below what db.MinIfcId() returns: a result of -3 gives -4.
      var newItem = new IfcAreaMeasure(db, new IfcId(db.MinIfcId() - 1), value, cHash);
      newItem.AddToDatabase();
      return newItem;
    }

    public override IEnumerable<IfcId> ReferencedIfcIds() { return System.Linq.Enumerable.Empty<IfcId>(); }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) { new IfcAreaMeasure(other, this.IfcId.IfcIdCopy(map), Value); }
    public override string ToString() { return "IFCAREAMEASURE(" + Value.ToIfcString() + ")"; }
    public override bool SameData(IIfcBase item) {
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item) {
      if (item == null) return false;
      var other = item as IfcAreaMeasure;
      if (other == null) return false;
      // Plain == on doubles: 0.0 equals -0.0, and NaN never equals anything, itself included.
      return Value == other.Value;
    }
    public override IEnumerable<IfcId> AddOnTo() { return System.Linq.Enumerable.Empty<IfcId>(); }

    /// <summary>
    /// The add-on maps are ignored; the hash computed in the constructor is returned as is.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn = false) { return ContentHash; }
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn = false) {
      return SameContent(item);
    }
  }
}
