/*
 * Stores a raw text value directly in an IfcDatabase, with one stored instance per text through
 * Spawn. The public constructor lets callers register a string under an id of their choosing,
 * while Spawn picks an id below the current minimum. Equality compares the text exactly. Hashes
 * come from the text's content hash, and output is quoted after passing through Encoder.Convert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NotIfc.ItfString;
namespace NotIfc.Ifc4x3Add2 {
  public sealed class ObteviaString : IfcBase, IIfcInline {
    public readonly string Value;
    public override IfcClassId ClassId() => IfcClassId.ObteviaString;
    /// <summary>
    /// Unlike the measure types, this constructor is public, so callers can register text under a
    /// given id without the duplicate check Spawn performs.
    /// </summary>
    public ObteviaString(IfcDatabase db, IfcId ifcId, string value)
      : this(db, ifcId, value, value.ContentHash()) { AddToDatabase(); }
    ObteviaString(IfcDatabase db, IfcId ifcId, string value, uint contentHash) :
      base(db, ifcId, contentHash) {
        // Whatever path constructs the object, Value is never null once construction succeeds.
        if (value == null)
          throw new ArgumentNullException(nameof(value));
        Value = value;
       }
    public static ObteviaString Spawn(IfcDatabase db, string value) {
      var hash = value.ContentHash();
      var existing = db.ExistingIfcId(new ObteviaString(null, IfcId.Null, value, hash));
      if (existing != null)
        return (ObteviaString)db.GetObject(existing.First());
      var n = new ObteviaString(db, new IfcId(db.MinIfcId() - 1), value, hash);
      n.AddToDatabase();
      return n;
    }
    public override IEnumerable<IfcId> ReferencedIfcIds()
      => Enumerable.Empty<IfcId>();
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
      => new ObteviaString(other, SharedExtensions.IfcIdCopy(this.IfcId, map), Value);
    /// <summary>
    /// Encoder.Convert transforms the text before it is wrapped in single quotes.
    /// </summary>
    public override string ToString() => $"'{Encoder.Convert(Value)}'";
    public override bool SameData(IIfcBase item) => SameContent(item);
    public override bool SameContent(IIfcBase item)
      => item is ObteviaString i &&
        Value == i.Value;
    public override IEnumerable<IfcId> AddOnTo()
      => Enumerable.Empty<IfcId>();
    /// <summary>
    /// The content hash is computed from the text itself, so it already matches DeepEquals, which
    /// compares the text.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
      => ContentHash;
      public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
      => SameContent(item);
  }
}
