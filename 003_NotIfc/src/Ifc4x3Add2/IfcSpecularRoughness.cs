/*
 * Wraps one double as an inline value and reuses existing instances per database. Spawn hashes the
 * value, probes the database with a detached instance, and returns the first match it finds. If
 * there is no match, it registers a new instance under a fresh id. AddCopyTo recreates the value
 * in another database under a mapped id. Equality and hashing look only at the number, since
 * nothing else is referenced.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2 {
  public sealed class IfcSpecularRoughness : IfcBase, IIfcInline, IIfcSpecularHighlightSelect
  {
    public readonly double Value;

    public override IfcClassId ClassId() { return IfcClassId.IfcSpecularRoughness; }

    public static bool ValidData(IfcDatabase database, double value) {
      // Inclusive range check: 0 and 1 pass, while -0.1 or 1.5 fail. NaN fails because both
      // comparisons are false for it.
      return 0 <= value && value <= 1;
    }

    private IfcSpecularRoughness(IfcDatabase db, IfcId ifcId, double value): this(db, ifcId, value, ImportIO.ContentHash(value)) {
      AddToDatabase();
    }

    private IfcSpecularRoughness(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) {
      Value = value;
    }

    public static IfcSpecularRoughness Spawn(IfcDatabase db, double value) {
      uint contentHash = ImportIO.ContentHash(value);
      // The probe uses the four-argument constructor, which does not call AddToDatabase, so the
      // lookup leaves the database unchanged.
      IEnumerable<IfcId> e = db.ExistingIfcId(new IfcSpecularRoughness(null, IfcId.Null, value, contentHash));
      if (e != null)
        return (IfcSpecularRoughness)db.GetObject(e.First());
      // New ids go one below db.MinIfcId(); if that returns -4, this item gets -5.
      IfcSpecularRoughness item = new IfcSpecularRoughness(db, new IfcId(db.MinIfcId()-1), value, contentHash);
      item.AddToDatabase();
      return item;
    }

    public override IEnumerable<IfcId> ReferencedIfcIds() {
      return Enumerable.Empty<IfcId>();
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      new IfcSpecularRoughness(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
    }

    public override string ToString() {
      return "IFCSPECULARROUGHNESS(" + ImportIO.ToIfcString(Value) + ")";
    }

    public override bool SameData(IIfcBase item) {
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item) {
      return item != null && item is IfcSpecularRoughness v && Value == v.Value;
    }

    public override IEnumerable<IfcId> AddOnTo() {
      return Enumerable.Empty<IfcId>();
    }

    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
      return ContentHash;
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
      return SameContent(item);
    }

  }

}
