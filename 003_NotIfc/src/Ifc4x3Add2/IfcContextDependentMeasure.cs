/*
 * Wraps one double as an inline value in an IfcDatabase and deduplicates it when created. Spawn
 * hashes the double and checks the database with a probe instance that is never registered. It
 * returns the match or registers a new object. AddCopyTo rebuilds the value in another database
 * under the id found through the map. The value has no references, so shallow and deep equality
 * both compare the stored double.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2 {
  public sealed class IfcContextDependentMeasure : IfcBase, IIfcInline, IIfcMeasureValue, IIfcAppliedValueSelect, IIfcMetricValueSelect, IReal {
    public readonly double Value;

    public override IfcClassId ClassId() { return IfcClassId.IfcContextDependentMeasure; }

    public Obtevia.MicroIfc.DefinedTypeEnum DefinedType { get { return Obtevia.MicroIfc.DefinedTypeEnum.IfcContextDependentMeasure; } }

    public double GetData { get { return Value; } }

    /// <summary>
    /// No range rule applies, so every double, including NaN, passes.
    /// </summary>
    public static bool ValidData(IfcDatabase database, double value) { return true; }

    /// <summary>
    /// AddCopyTo calls this constructor. The chained call sets Value before AddToDatabase runs.
    /// </summary>
    private IfcContextDependentMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }

    private IfcContextDependentMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) { Value = value; }
    public static IfcContextDependentMeasure Spawn(IfcDatabase db, double value) {
      uint cHash = ImportIO.ContentHash(value);
      // The probe has a null database and the Null id, and the four-argument constructor never
      // registers it.
      var existing = db.ExistingIfcId(new IfcContextDependentMeasure(null, NotIfc.IfcId.Null, value, cHash));
      if (existing != null) return (IfcContextDependentMeasure)db.GetObject(existing.First());
      // The new id is one below db.MinIfcId(): a result of -1 gives -2.
      var newItem = new IfcContextDependentMeasure(db, new IfcId(db.MinIfcId() - 1), value, cHash);
      newItem.AddToDatabase();
      return newItem;
    }

    public override IEnumerable<IfcId> ReferencedIfcIds() { return System.Linq.Enumerable.Empty<IfcId>(); }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) { new IfcContextDependentMeasure(other, this.IfcId.IfcIdCopy(map), Value); }
    public override string ToString() { return "IFCCONTEXTDEPENDENTMEASURE(" + Value.ToIfcString() + ")"; }
    public override bool SameData(IIfcBase item) {
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item) {
      if (item == null) return false;
      var other = item as IfcContextDependentMeasure;
      if (other == null) return false;
      // Plain == on doubles: NaN never matches, and 0.0 matches -0.0.
      return Value == other.Value;
    }
    public override IEnumerable<IfcId> AddOnTo() { return System.Linq.Enumerable.Empty<IfcId>(); }

    /// <summary>
    /// Add-on maps are ignored, and the hash cached at construction is returned.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn = false) { return ContentHash; }
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn = false) {
      return SameContent(item);
    }
  }
}
