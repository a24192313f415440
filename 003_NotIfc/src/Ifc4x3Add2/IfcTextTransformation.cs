/*
 * Holds a text transformation keyword as the id of a stored string, which ValidData restricts to
 * four lowercase words. Spawn computes the content hash of the id and probes the database with an
 * unregistered instance. It returns the first match, or else registers a new item one id below the
 * minimum. AddCopyTo maps both ids into the target database, and the three-argument constructor
 * registers the copy there. Shallow checks compare ids, while deep checks compare the resolved
 * text.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2 {
  public sealed class IfcTextTransformation : IfcBase, IIfcInline
  {
    public readonly IfcId Value;

    public string String => Database.GetString(Value);

    /// <summary>
    /// "none" is a valid keyword here, so it is data, not an absent value.
    /// </summary>
    public static readonly HashSet<string> Options = new HashSet<string>() {
      "capitalize", "uppercase", "lowercase", "none"
    };

    public override IfcClassId ClassId() { return IfcClassId.IfcTextTransformation; }

    public static bool ValidData(IfcDatabase database, IfcId value) {
      // For example, a stored "uppercase" passes, but "UPPERCASE" fails because the set uses
      // exact, case-sensitive matching.
      return database.ContainsString(value) && Options.Contains(database.GetString(value));
    }

    private IfcTextTransformation(IfcDatabase db, IfcId ifcId, IfcId value): this(db, ifcId, value, ImportIO.ContentHash(value)) {
      AddToDatabase();
    }

    private IfcTextTransformation(IfcDatabase db, IfcId ifcId, IfcId value, uint contentHash) : base(db, ifcId, contentHash) {
      Value = value;
    }

    public static IfcTextTransformation Spawn(IfcDatabase db, IfcId value) {
      uint contentHash = ImportIO.ContentHash(value);
      IEnumerable<IfcId> e = db.ExistingIfcId(new IfcTextTransformation(null, IfcId.Null, value, contentHash));
      if (e != null)
        return (IfcTextTransformation)db.GetObject(e.First());
      IfcTextTransformation item = new IfcTextTransformation(db, new IfcId(db.MinIfcId()-1), value, contentHash);
      item.AddToDatabase();
      return item;
    }

    public override IEnumerable<IfcId> ReferencedIfcIds() {
      return new[] { Value };
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      new IfcTextTransformation(other, SharedExtensions.IfcIdCopy(IfcId, map), SharedExtensions.IfcIdCopy(Value, map));
    }

    public override string ToString() {
      IfcBase item = Database.GetObject(Value);
      return "IFCTEXTTRANSFORMATION(" + item.ToString() + ")";
    }

    public override bool SameData(IIfcBase item) {
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item) {
      // Two items with distinct string ids differ here even if their text is equal; DeepEquals is
      // the check that ignores that difference.
      return item != null && item is IfcTextTransformation v && Value == v.Value;
    }

    public override IEnumerable<IfcId> AddOnTo() {
      return Enumerable.Empty<IfcId>();
    }

    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
      return String.ContentHash();
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
      return item is IfcTextTransformation && String == ((IfcTextTransformation)item).String;
    }

  }

}
