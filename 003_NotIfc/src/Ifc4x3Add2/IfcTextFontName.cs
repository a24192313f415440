/*
 * Wraps a font name given as the id of a stored string, with no restriction on which text is
 * allowed. Like the other string-backed inline types, Spawn bases reuse on the string id and
 * places new items one id below the current minimum. Copies remap both ids. Deep hashing and
 * equality read the text itself through the database.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2 {
  public sealed class IfcTextFontName : IfcBase, IIfcInline
  {
    public readonly IfcId Value;

    public string String => Database.GetString(Value);

    public override IfcClassId ClassId() { return IfcClassId.IfcTextFontName; }

    public static bool ValidData(IfcDatabase database, IfcId value) {
      // Any id is accepted without a lookup, unlike the keyword types, which require a stored
      // string from a fixed set.
      return true;
    }

    private IfcTextFontName(IfcDatabase db, IfcId ifcId, IfcId value): this(db, ifcId, value, ImportIO.ContentHash(value)) {
      AddToDatabase();
    }

    private IfcTextFontName(IfcDatabase db, IfcId ifcId, IfcId value, uint contentHash) : base(db, ifcId, contentHash) {
      Value = value;
    }

    public static IfcTextFontName Spawn(IfcDatabase db, IfcId value) {
      uint contentHash = ImportIO.ContentHash(value);
      IEnumerable<IfcId> e = db.ExistingIfcId(new IfcTextFontName(null, IfcId.Null, value, contentHash));
      if (e != null)
        return (IfcTextFontName)db.GetObject(e.First());
      IfcTextFontName item = new IfcTextFontName(db, new IfcId(db.MinIfcId()-1), value, contentHash);
      item.AddToDatabase();
      return item;
    }

    public override IEnumerable<IfcId> ReferencedIfcIds() {
      // Lists the string id so that copying and reference walks include the name text.
      return new[] { Value };
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      new IfcTextFontName(other, SharedExtensions.IfcIdCopy(IfcId, map), SharedExtensions.IfcIdCopy(Value, map));
    }

    public override string ToString() {
      IfcBase item = Database.GetObject(Value);
      return "IFCTEXTFONTNAME(" + item.ToString() + ")";
    }

    public override bool SameData(IIfcBase item) {
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item) {
      return item != null && item is IfcTextFontName v && Value == v.Value;
    }

    public override IEnumerable<IfcId> AddOnTo() {
      return Enumerable.Empty<IfcId>();
    }

    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
      // Requires Database and the string to be present, since String is resolved here.
      return String.ContentHash();
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
      return item is IfcTextFontName && String == ((IfcTextFontName)item).String;
    }

  }

}
