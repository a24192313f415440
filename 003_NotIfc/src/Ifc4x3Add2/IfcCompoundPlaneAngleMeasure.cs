/*
 * Wraps a read-only list of three or four ints as an inline value in an IfcDatabase. ValidData
 * enforces range and sign rules, but Spawn does not call it. Spawn hashes the list contents,
 * probes with an unregistered instance, and returns the match or registers a new object. AddCopyTo
 * rebuilds the value in another database under the mapped id. Equality compares the lists element
 * by element.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4x3Add2 {
  public sealed class IfcCompoundPlaneAngleMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IIfcAppliedValueSelect, IIfcMetricValueSelect, ICompoundPlaneAngleMeasure {
    public readonly ReadOnlyCollection<int> Value;

    public override IfcClassId ClassId() { return IfcClassId.IfcCompoundPlaneAngleMeasure; }

    public Obtevia.MicroIfc.DefinedTypeEnum DefinedType { get { return Obtevia.MicroIfc.DefinedTypeEnum.IfcCompoundPlaneAngleMeasure; } }

    public ReadOnlyCollection<int> GetData { get { return Value; } }

    /// <summary>
    /// The list needs three or four entries. Entries one and two need a magnitude below 60, and an
    /// optional entry three needs a magnitude below 1000000; entry zero has no bound. All entries
    /// must share a sign, and zero fits either sign. [45, 30, 15] passes, [45, -30, 15] fails the
    /// sign test, [10, 60, 0] fails the range test, and [0, 0, 0] passes through the first sign
    /// branch.
    /// </summary>
    public static bool ValidData(IfcDatabase database, ReadOnlyCollection<int> value) { return ((value.Count >= 3 && value.Count <= 4) &&
              (System.Math.Abs(value[1]) < 60) && 
              (System.Math.Abs(value[2]) < 60) && 
              ((value.Count == 3 || (System.Math.Abs(value[3]) < 1000000)) &&
                ((value[0] >= 0 && value[1] >= 0 && value[2] >= 0 && (value.Count == 3 || value[3] >= 0)) ||
                 (value[0] <= 0 && value[1] <= 0 && value[2] <= 0 && (value.Count == 3 || value[3] <= 0))))); }

    /// <summary>
    /// AddCopyTo calls this constructor. It hashes the list contents and registers the object once
    /// Value is set.
    /// </summary>
    private IfcCompoundPlaneAngleMeasure(IfcDatabase db, IfcId ifcId, ReadOnlyCollection<int> value) : this(db, ifcId, value, value.ContentHash()) { AddToDatabase(); }

    private IfcCompoundPlaneAngleMeasure(IfcDatabase db, IfcId ifcId, ReadOnlyCollection<int> value, uint contentHash) : base(db, ifcId, contentHash) { Value = value; }
    public static IfcCompoundPlaneAngleMeasure Spawn(IfcDatabase db, ReadOnlyCollection<int> value) {
      uint cHash = value.ContentHash();
      // The probe has a null database and the Null id and is never added to the database.
      var existing = db.ExistingIfcId(new IfcCompoundPlaneAngleMeasure(null, NotIfc.IfcId.Null, value, cHash));
      if (existing != null) return (IfcCompoundPlaneAngleMeasure)db.GetObject(existing.First());
      // The fresh id is one below db.MinIfcId(): 1 gives 0.
      var newItem = new IfcCompoundPlaneAngleMeasure(db, new IfcId(db.MinIfcId() - 1), value, cHash);
      newItem.AddToDatabase();
      return newItem;
    }

    public override IEnumerable<IfcId> ReferencedIfcIds() { return System.Linq.Enumerable.Empty<IfcId>(); }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) { new IfcCompoundPlaneAngleMeasure(other, this.IfcId.IfcIdCopy(map), Value); }
    public override string ToString() { return "IFCCOMPOUNDPLANEANGLEMEASURE(" + Value.ToIfcString() + ")"; }
    public override bool SameData(IIfcBase item) {
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item) {
      if (item == null) return false;
      var other = item as IfcCompoundPlaneAngleMeasure;
      if (other == null) return false;
      // Compares the lists element by element, so [10, 5, 3] matches any other list holding those
      // same three ints in that order.
      return Value.ContentEquals(other.Value);
    }
    public override IEnumerable<IfcId> AddOnTo() { return System.Linq.Enumerable.Empty<IfcId>(); }

    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn = false) { return ContentHash; }
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn = false) {
      return SameContent(item);
    }
  }
}
