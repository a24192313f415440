/*
 * Represents a text value as an inline item that holds the id of a string stored in the database,
 * not the characters themselves. Spawn looks for reuse using that string id. The shallow checks,
 * SameData and SameContent, compare ids. DeepHash and DeepEquals instead resolve the text and
 * compare characters. Because the string id is a reference, copying maps it alongside the item's
 * own id.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4x3Add2 {
  public sealed class IfcText : IfcBase, IIfcInline, IIfcSimpleValue, IIfcValue, IIfcAppliedValueSelect, IIfcMetricValueSelect, IValue, IString
  {
    public readonly IfcId Value;

    /// <summary>
    /// Resolved on each access through the owning database, so it needs Database to be set and
    /// Value to be present there.
    /// </summary>
    public string String => Database.GetString(Value);

    public override IfcClassId ClassId() { return IfcClassId.IfcText; }

    public DefinedTypeEnum DefinedType { get { return DefinedTypeEnum.IfcText; } }

    public string GetData { get { return String; } }

    public static bool ValidData(IfcDatabase database, IfcId value) {
      return true;
    }

    private IfcText(IfcDatabase db, IfcId ifcId, IfcId value): this(db, ifcId, value, ImportIO.ContentHash(value)) {
      AddToDatabase();
    }

    private IfcText(IfcDatabase db, IfcId ifcId, IfcId value, uint contentHash) : base(db, ifcId, contentHash) {
      Value = value;
    }

    public static IfcText Spawn(IfcDatabase db, IfcId value) {
      uint contentHash = ImportIO.ContentHash(value);
      IEnumerable<IfcId> e = db.ExistingIfcId(new IfcText(null, IfcId.Null, value, contentHash));
      if (e != null)
        return (IfcText)db.GetObject(e.First());
      IfcText item = new IfcText(db, new IfcId(db.MinIfcId()-1), value, contentHash);
      item.AddToDatabase();
      return item;
    }

    public override IEnumerable<IfcId> ReferencedIfcIds() {
      // The string id is listed so that traversals and copies reach the stored string.
      return new[] { Value };
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      new IfcText(other, SharedExtensions.IfcIdCopy(IfcId, map), SharedExtensions.IfcIdCopy(Value, map));
    }

    public override string ToString() {
      IfcBase item = Database.GetObject(Value);
      return "IFCTEXT(" + item.ToString() + ")";
    }

    public override bool SameData(IIfcBase item) {
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item) {
      return item != null && item is IfcText v && Value == v.Value;
    }

    public override IEnumerable<IfcId> AddOnTo() {
      return Enumerable.Empty<IfcId>();
    }

    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
      return String.ContentHash();
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
      // Compares resolved text, so items pointing at different string ids with equal characters
      // are deep-equal.
      return item is IfcText && String == ((IfcText)item).String;
    }

  }

}
