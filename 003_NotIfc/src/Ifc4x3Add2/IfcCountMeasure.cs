/*
 * Wraps one int as an inline value in an IfcDatabase and deduplicates it when created. Spawn
 * hashes the int, probes the database with an unregistered instance, and returns an existing match
 * or registers a new object. AddCopyTo recreates the value in another database under the mapped
 * id. The value has no references, so equality and hashing depend only on the stored int.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2 {
  public sealed class IfcCountMeasure : IfcBase, IIfcInline, IIfcMeasureValue, IIfcMetricValueSelect, IIfcAppliedValueSelect, IInteger {
    public readonly int Value;

    public override IfcClassId ClassId() { return IfcClassId.IfcCountMeasure; }

    public Obtevia.MicroIfc.DefinedTypeEnum DefinedType { get { return Obtevia.MicroIfc.DefinedTypeEnum.IfcCountMeasure; } }

    public int GetData { get { return Value; } }

    /// <summary>
    /// Every int is accepted, including zero and negative numbers.
    /// </summary>
    public static bool ValidData(IfcDatabase database, int value) { return (true); }

    /// <summary>
    /// AddCopyTo calls this constructor. Value is set before AddToDatabase runs in the body.
    /// </summary>
    private IfcCountMeasure(IfcDatabase db, IfcId ifcId, int value) : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }

    private IfcCountMeasure(IfcDatabase db, IfcId ifcId, int value, uint contentHash) : base(db, ifcId, contentHash) { Value = value; }
    public static IfcCountMeasure Spawn(IfcDatabase db, int value) {
      uint cHash = ImportIO.ContentHash(value);
      // The probe is built with a null database and the Null id and is never registered.
      var existing = db.ExistingIfcId(new IfcCountMeasure(null, NotIfc.IfcId.Null, value, cHash));
      if (existing != null) return (IfcCountMeasure)db.GetObject(existing.First());
      // A new object takes the id one below db.MinIfcId(): 3 becomes 2.
      var newItem = new IfcCountMeasure(db, new IfcId(db.MinIfcId() - 1), value, cHash);
      newItem.AddToDatabase();
      return newItem;
    }

    public override IEnumerable<IfcId> ReferencedIfcIds() { return System.Linq.Enumerable.Empty<IfcId>(); }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) { new IfcCountMeasure(other, this.IfcId.IfcIdCopy(map), Value); }
    public override string ToString() { return "IFCCOUNTMEASURE(" + Value.ToIfcString() + ")"; }
    public override bool SameData(IIfcBase item) {
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item) {
      if (item == null) return false;
      var other = item as IfcCountMeasure;
      if (other == null) return false;
      return Value == other.Value;
    }
    public override IEnumerable<IfcId> AddOnTo() { return System.Linq.Enumerable.Empty<IfcId>(); }

    /// <summary>
    /// The add-on maps are not used; the hash computed at construction is returned.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn = false) { return ContentHash; }
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn = false) {
      return SameContent(item);
    }
  }
}
