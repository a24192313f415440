/*
 * Holds an alignment keyword as the id of a stored string, which ValidData limits to a fixed set
 * of four lowercase words. Spawn, copying and shallow equality treat the string id as the content.
 * DeepHash and DeepEquals read the actual text through the database. ToString prints the
 * referenced string object inside the IFCTEXTALIGNMENT wrapper, so the string record must exist in
 * the same database.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2 {
  public sealed class IfcTextAlignment : IfcBase, IIfcInline
  {
    public readonly IfcId Value;

    public string String => Database.GetString(Value);

    /// <summary>
    /// Entries are matched with the default case-sensitive string comparison, so "Left" or "
    /// center" would be rejected.
    /// </summary>
    public static readonly HashSet<string> Options = new HashSet<string>() {
      "left", "right", "center", "justify"
    };

    public override IfcClassId ClassId() { return IfcClassId.IfcTextAlignment; }

    public static bool ValidData(IfcDatabase database, IfcId value) {
      // The id must first resolve to a stored string; only then is its text checked against
      // Options. For example, "justify" passes and "middle" fails.
      return database.ContainsString(value) && Options.Contains(database.GetString(value));
    }

    private IfcTextAlignment(IfcDatabase db, IfcId ifcId, IfcId value): this(db, ifcId, value, ImportIO.ContentHash(value)) {
      AddToDatabase();
    }

    private IfcTextAlignment(IfcDatabase db, IfcId ifcId, IfcId value, uint contentHash) : base(db, ifcId, contentHash) {
      Value = value;
    }

    public static IfcTextAlignment Spawn(IfcDatabase db, IfcId value) {
      uint contentHash = ImportIO.ContentHash(value);
      IEnumerable<IfcId> e = db.ExistingIfcId(new IfcTextAlignment(null, IfcId.Null, value, contentHash));
      if (e != null)
        return (IfcTextAlignment)db.GetObject(e.First());
      IfcTextAlignment item = new IfcTextAlignment(db, new IfcId(db.MinIfcId()-1), value, contentHash);
      item.AddToDatabase();
      return item;
    }

    public override IEnumerable<IfcId> ReferencedIfcIds() {
      return new[] { Value };
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      // Both the item's own id and the string id go through the map, so the copy points at the
      // mapped string in the target database.
      new IfcTextAlignment(other, SharedExtensions.IfcIdCopy(IfcId, map), SharedExtensions.IfcIdCopy(Value, map));
    }

    public override string ToString() {
      IfcBase item = Database.GetObject(Value);
      return "IFCTEXTALIGNMENT(" + item.ToString() + ")";
    }

    public override bool SameData(IIfcBase item) {
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item) {
      return item != null && item is IfcTextAlignment v && Value == v.Value;
    }

    public override IEnumerable<IfcId> AddOnTo() {
      return Enumerable.Empty<IfcId>();
    }

    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
      return String.ContentHash();
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
      return item is IfcTextAlignment && String == ((IfcTextAlignment)item).String;
    }

  }

}
