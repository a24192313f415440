/*
 * Stores a text decoration keyword as a reference to a database string and accepts only five fixed
 * words. Creation and shallow comparison work on the string id, reusing an existing item when the
 * database finds one with the same content. Deep comparison and hashing look up the text instead,
 * so they treat different ids carrying the same word as equal.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2 {
  public sealed class IfcTextDecoration : IfcBase, IIfcInline
  {
    public readonly IfcId Value;

    public string String => Database.GetString(Value);

    /// <summary>
    /// Includes the hyphenated "line-through". Entries are compared exactly, so "line through" or
    /// "Underline" fail ValidData.
    /// </summary>
    public static readonly HashSet<string> Options = new HashSet<string>() {
      "none", "underline", "overline", "line-through", "blink"
    };

    public override IfcClassId ClassId() { return IfcClassId.IfcTextDecoration; }

    public static bool ValidData(IfcDatabase database, IfcId value) {
      // Existence is checked first, so GetString is never called for an id that is not a stored
      // string.
      return database.ContainsString(value) && Options.Contains(database.GetString(value));
    }

    private IfcTextDecoration(IfcDatabase db, IfcId ifcId, IfcId value): this(db, ifcId, value, ImportIO.ContentHash(value)) {
      AddToDatabase();
    }

    private IfcTextDecoration(IfcDatabase db, IfcId ifcId, IfcId value, uint contentHash) : base(db, ifcId, contentHash) {
      Value = value;
    }

    public static IfcTextDecoration Spawn(IfcDatabase db, IfcId value) {
      uint contentHash = ImportIO.ContentHash(value);
      IEnumerable<IfcId> e = db.ExistingIfcId(new IfcTextDecoration(null, IfcId.Null, value, contentHash));
      if (e != null)
        return (IfcTextDecoration)db.GetObject(e.First());
      IfcTextDecoration item = new IfcTextDecoration(db, new IfcId(db.MinIfcId()-1), value, contentHash);
      item.AddToDatabase();
      return item;
    }

    public override IEnumerable<IfcId> ReferencedIfcIds() {
      return new[] { Value };
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      new IfcTextDecoration(other, SharedExtensions.IfcIdCopy(IfcId, map), SharedExtensions.IfcIdCopy(Value, map));
    }

    public override string ToString() {
      IfcBase item = Database.GetObject(Value);
      // Prints the referenced string object's own text form inside the keyword, not the String
      // property.
      return "IFCTEXTDECORATION(" + item.ToString() + ")";
    }

    public override bool SameData(IIfcBase item) {
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item) {
      return item != null && item is IfcTextDecoration v && Value == v.Value;
    }

    public override IEnumerable<IfcId> AddOnTo() {
      return Enumerable.Empty<IfcId>();
    }

    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
      // Hashes the resolved text, matching DeepEquals, which also compares text rather than ids.
      return String.ContentHash();
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
      return item is IfcTextDecoration && String == ((IfcTextDecoration)item).String;
    }

  }

}
