/*
 * Wraps one bool as an inline value. Spawn returns an existing instance when the database reports
 * one with the same hash and content. Otherwise it registers a new instance one id below the
 * current minimum. Copying rebuilds the item in a target database through the self-registering
 * constructor. Comparison and hashing use only the flag.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2 {
  public sealed class IfcStrippedOptional : IfcBase, IIfcInline
  {
    public readonly bool Value;

    public override IfcClassId ClassId() { return IfcClassId.IfcStrippedOptional; }

    public static bool ValidData(IfcDatabase database, bool value) {
      // Both true and false are accepted, so this check never rejects.
      return true;
    }

    private IfcStrippedOptional(IfcDatabase db, IfcId ifcId, bool value): this(db, ifcId, value, ImportIO.ContentHash(value)) {
      // Only this constructor registers itself. AddCopyTo relies on that, while Spawn calls
      // AddToDatabase explicitly after using the other constructor.
      AddToDatabase();
    }

    private IfcStrippedOptional(IfcDatabase db, IfcId ifcId, bool value, uint contentHash) : base(db, ifcId, contentHash) {
      Value = value;
    }

    public static IfcStrippedOptional Spawn(IfcDatabase db, bool value) {
      uint contentHash = ImportIO.ContentHash(value);
      IEnumerable<IfcId> e = db.ExistingIfcId(new IfcStrippedOptional(null, IfcId.Null, value, contentHash));
      if (e != null)
        return (IfcStrippedOptional)db.GetObject(e.First());
      IfcStrippedOptional item = new IfcStrippedOptional(db, new IfcId(db.MinIfcId()-1), value, contentHash);
      item.AddToDatabase();
      return item;
    }

    public override IEnumerable<IfcId> ReferencedIfcIds() {
      return Enumerable.Empty<IfcId>();
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      new IfcStrippedOptional(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
    }

    public override string ToString() {
      return "IFCSTRIPPEDOPTIONAL(" + ImportIO.ToIfcString(Value) + ")";
    }

    public override bool SameData(IIfcBase item) {
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item) {
      return item != null && item is IfcStrippedOptional v && Value == v.Value;
    }

    public override IEnumerable<IfcId> AddOnTo() {
      return Enumerable.Empty<IfcId>();
    }

    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
      // There are no referenced ids, so the add-on maps are not consulted and the stored
      // ContentHash serves as the deep hash.
      return ContentHash;
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
      return SameContent(item);
    }

  }

}
