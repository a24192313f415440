/*
 * Holds a well-known text literal as the id of a string object in the same database, and Spawn
 * deduplicates it by that id. Unlike the measure types, it implements only IIfcInline and exposes
 * no data accessor. Shallow equality uses the id, while deep hash and equality use the resolved
 * text. ReferencedIfcIds lists the id so the string is followed when objects are walked or copied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace NotIfc.Ifc4x3Add2 {
  public sealed class IfcWellKnownTextLiteral : IfcBase, IIfcInline {
    public readonly IfcId Value;
    public string String=> Database.GetString(Value);
    public override IfcClassId ClassId() => IfcClassId.IfcWellKnownTextLiteral;
    public static bool ValidData(IfcDatabase database, IfcId value)
      => true;
    IfcWellKnownTextLiteral(IfcDatabase db, IfcId ifcId, IfcId value)
      : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }
    IfcWellKnownTextLiteral(IfcDatabase db, IfcId ifcId, IfcId value, uint contentHash) :
      base(db, ifcId, contentHash) { Value = value;  }
    public static IfcWellKnownTextLiteral Spawn(IfcDatabase db, IfcId value) {
      var hash = ImportIO.ContentHash(value);
      var existing = db.ExistingIfcId(new IfcWellKnownTextLiteral(null, IfcId.Null, value, hash));
      if (existing != null)
        return (IfcWellKnownTextLiteral)db.GetObject(existing.First());
      var n = new IfcWellKnownTextLiteral(db, new IfcId(db.MinIfcId() - 1), value, hash);
      n.AddToDatabase();
      return n;
    }
    /// <summary>
    /// Listing the string's id lets callers that walk references reach and copy the text object
    /// together with this one.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
      => new IfcId[] { Value };
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
      => new IfcWellKnownTextLiteral(other, SharedExtensions.IfcIdCopy(this.IfcId, map), SharedExtensions.IfcIdCopy(Value, map));
    /// <summary>
    /// Looks up the referenced object and embeds its own ToString text in the
    /// IFCWELLKNOWNTEXTLITERAL wrapper.
    /// </summary>
    public override string ToString() { var data = Database.GetObject(Value); return $"IFCWELLKNOWNTEXTLITERAL({data.ToString()})"; }
    public override bool SameData(IIfcBase item) => SameContent(item);
    public override bool SameContent(IIfcBase item)
      => item is IfcWellKnownTextLiteral i &&
		Value == i.Value;
    public override IEnumerable<IfcId> AddOnTo()
      => Enumerable.Empty<IfcId>();
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
      => String.ContentHash();
    /// <summary>
    /// If ids 7 and 9 both resolve to the same text, SameContent is false but DeepEquals is true;
    /// DeepHash hashes that text, so both give the same deep hash.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
      => item is IfcWellKnownTextLiteral i &&
        String == i.String;
  }
}
