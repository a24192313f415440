/*
 * Wraps a read-only list of doubles, one or two entries long, as an inline value in an
 * IfcDatabase. Spawn hashes the list contents, probes the database with an unregistered instance,
 * and returns an existing match or registers a new object. AddCopyTo recreates the value in
 * another database under the mapped id. Equality compares the list element by element, so two
 * separate lists with equal entries count as the same value.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4x3Add2 {
  public sealed class IfcComplexNumber : IfcBase, IIfcInline, IIfcMeasureValue, IIfcAppliedValueSelect, IIfcMetricValueSelect, IComplexNumber {
    public readonly ReadOnlyCollection<double> Value;

    public override IfcClassId ClassId() { return IfcClassId.IfcComplexNumber; }

    public Obtevia.MicroIfc.DefinedTypeEnum DefinedType { get { return Obtevia.MicroIfc.DefinedTypeEnum.IfcComplexNumber; } }

    public ReadOnlyCollection<double> GetData { get { return Value; } }

    /// <summary>
    /// Only the length is checked. [1.5] and [1.5, -2.0] pass; an empty list or a list of three
    /// fails. The element values are not checked.
    /// </summary>
    public static bool ValidData(IfcDatabase database, ReadOnlyCollection<double> value) { return (value.Count >= 1 && value.Count <= 2); }

    /// <summary>
    /// The hash comes from the list's ContentHash extension, not from its reference.
    /// </summary>
    private IfcComplexNumber(IfcDatabase db, IfcId ifcId, ReadOnlyCollection<double> value) : this(db, ifcId, value, value.ContentHash()) { AddToDatabase(); }

    private IfcComplexNumber(IfcDatabase db, IfcId ifcId, ReadOnlyCollection<double> value, uint contentHash) : base(db, ifcId, contentHash) { Value = value; }
    public static IfcComplexNumber Spawn(IfcDatabase db, ReadOnlyCollection<double> value) {
      uint cHash = value.ContentHash();
      // The probe has a null database and the Null id and is never registered, so the lookup does
      // not change the database.
      var existing = db.ExistingIfcId(new IfcComplexNumber(null, NotIfc.IfcId.Null, value, cHash));
      if (existing != null) return (IfcComplexNumber)db.GetObject(existing.First());
      // The new id is one below db.MinIfcId(): 7 becomes 6.
      var newItem = new IfcComplexNumber(db, new IfcId(db.MinIfcId() - 1), value, cHash);
      newItem.AddToDatabase();
      return newItem;
    }

    public override IEnumerable<IfcId> ReferencedIfcIds() { return System.Linq.Enumerable.Empty<IfcId>(); }

    /// <summary>
    /// The copy stores the same ReadOnlyCollection instance that this object holds.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) { new IfcComplexNumber(other, this.IfcId.IfcIdCopy(map), Value); }
    public override string ToString() { return "IFCCOMPLEXNUMBER(" + Value.ToIfcString() + ")"; }
    public override bool SameData(IIfcBase item) {
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item) {
      if (item == null) return false;
      var other = item as IfcComplexNumber;
      if (other == null) return false;
      // ContentEquals compares the contents of the two lists rather than their references.
      return Value.ContentEquals(other.Value);
    }
    public override IEnumerable<IfcId> AddOnTo() { return System.Linq.Enumerable.Empty<IfcId>(); }

    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn = false) { return ContentHash; }
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn = false) {
      return SameContent(item);
    }
  }
}
