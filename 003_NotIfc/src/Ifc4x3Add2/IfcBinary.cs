/*
 * Holds the IfcId of a string stored in the same database and treats that text as a binary value
 * written in hex digits. Spawn hashes the id, probes the database with an unregistered instance,
 * and returns an existing match or registers a new object. AddCopyTo passes both the object's own
 * id and the string id through the map, so the copy points at the copied string. Shallow
 * comparison looks at string ids, while DeepHash and DeepEquals look at the text.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2 {
  public sealed class IfcBinary : IfcBase, IIfcInline, IIfcSimpleValue, IIfcAppliedValueSelect, IIfcMetricValueSelect, IString {
    public readonly IfcId Value;

    public string String { get { return Database.GetString(Value); } }

    public override IfcClassId ClassId() { return IfcClassId.IfcBinary; }

    public Obtevia.MicroIfc.DefinedTypeEnum DefinedType { get { return Obtevia.MicroIfc.DefinedTypeEnum.IfcBinary; } }

    public string GetData { get { return String; } }

    /// <summary>
    /// The string must exist, be non-empty, start with 0 to 3 and contain only uppercase hex
    /// digits. "3FA" passes, "4F" fails on its first character and "0a" fails because of the
    /// lowercase letter.
    /// </summary>
    public static bool ValidData(IfcDatabase database, IfcId value) {
      return (database.ContainsString(value) && (database.GetString(value).Length > 0) && "0123".Contains(database.GetString(value).First()) && database.GetString(value).All(c => "0123456789ABCDEF".Contains(c)));
    }

    private IfcBinary(IfcDatabase db, IfcId ifcId, IfcId value) : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }

    private IfcBinary(IfcDatabase db, IfcId ifcId, IfcId value, uint contentHash) : base(db, ifcId, contentHash) { Value = value; }
    public static IfcBinary Spawn(IfcDatabase db, IfcId value) {
      uint cHash = ImportIO.ContentHash(value);
      var existing = db.ExistingIfcId(new IfcBinary(null, NotIfc.IfcId.Null, value, cHash));
      if (existing != null) return (IfcBinary)db.GetObject(existing.First());
      // A fresh object gets the id one below db.MinIfcId(); if that returns 5, the new id is 4.
      var newItem = new IfcBinary(db, new IfcId(db.MinIfcId() - 1), value, cHash);
      newItem.AddToDatabase();
      return newItem;
    }

    /// <summary>
    /// The string id is reported as a reference, so code that walks references, such as copying,
    /// reaches the string too.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() { return new List<IfcId>() { Value }; }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) { new IfcBinary(other, this.IfcId.IfcIdCopy(map), Value.IfcIdCopy(map)); }
    /// <summary>
    /// Prints the referenced string object's own ToString output inside the wrapper.
    /// </summary>
    public override string ToString() { var str = Database.GetObject(Value); return "IFCBINARY(" + str.ToString() + ")"; }
    public override bool SameData(IIfcBase item) {
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item) {
      if (item == null) return false;
      var other = item as IfcBinary;
      if (other == null) return false;
      // Compares string ids, not text, so two different ids holding the same text are not equal
      // here.
      return Value == other.Value;
    }
    public override IEnumerable<IfcId> AddOnTo() { return System.Linq.Enumerable.Empty<IfcId>(); }

    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn = false) { return String.ContentHash(); }
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn = false) {
      if (item == null) return false;
      var other = item as IfcBinary;
      if (other == null) return false;
      // Compares text, so objects in different databases whose string ids differ still match when
      // their contents are the same.
      return String == other.String;
    }
  }
}
