/*
 * Holds a URI as the id of a string object stored in the same database, and Spawn deduplicates it
 * by that id. Shallow equality and the content hash use the id. DeepHash and DeepEquals resolve
 * the text instead, so two instances that point at different string objects with equal text are
 * deep-equal. ReferencedIfcIds exposes the id so the string is followed along, and AddCopyTo
 * remaps both ids through map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;
namespace NotIfc.Ifc4x3Add2 {
  public sealed class IfcURIReference : IfcBase, IIfcInline, IIfcSimpleValue, IString {
    public readonly IfcId Value;
    public string String=> Database.GetString(Value);
    public override IfcClassId ClassId() => IfcClassId.IfcURIReference;
    public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcURIReference;
    public string GetData => String;
    public static bool ValidData(IfcDatabase database, IfcId value)
      => true;
    IfcURIReference(IfcDatabase db, IfcId ifcId, IfcId value)
      : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }
    IfcURIReference(IfcDatabase db, IfcId ifcId, IfcId value, uint contentHash) :
      base(db, ifcId, contentHash) { Value = value;  }
    public static IfcURIReference Spawn(IfcDatabase db, IfcId value) {
      var hash = ImportIO.ContentHash(value);
      var existing = db.ExistingIfcId(new IfcURIReference(null, IfcId.Null, value, hash));
      if (existing != null)
        return (IfcURIReference)db.GetObject(existing.First());
      // New ids count down from the current minimum: if the lowest id is -3, the new object gets
      // -4.
      var n = new IfcURIReference(db, new IfcId(db.MinIfcId() - 1), value, hash);
      n.AddToDatabase();
      return n;
    }
    public override IEnumerable<IfcId> ReferencedIfcIds()
      => new IfcId[] { Value };
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
      => new IfcURIReference(other, SharedExtensions.IfcIdCopy(this.IfcId, map), SharedExtensions.IfcIdCopy(Value, map));
    /// <summary>
    /// Prints the referenced object's own text form inside the IFCURIREFERENCE wrapper, not the
    /// string returned by GetString.
    /// </summary>
    public override string ToString() { var data = Database.GetObject(Value); return $"IFCURIREFERENCE({data.ToString()})"; }
    public override bool SameData(IIfcBase item) => SameContent(item);
    public override bool SameContent(IIfcBase item)
      => item is IfcURIReference i &&
		Value == i.Value;
    public override IEnumerable<IfcId> AddOnTo()
      => Enumerable.Empty<IfcId>();
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
      => String.ContentHash();
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
      => item is IfcURIReference i &&
        String == i.String;
  }
}
