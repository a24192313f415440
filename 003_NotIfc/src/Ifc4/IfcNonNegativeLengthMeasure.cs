/*
 * Wraps one non-negative double as a leaf value object stored in an IfcDatabase. Objects enter the
 * database in one of two ways. The internal constructor registers an object at a given id. Spawn
 * first probes the database with an unregistered object and reuses a match by content, creating a
 * new id only when there is none. Equality and hashing rest only on Value, and the object holds no
 * references, so deep copying and comparison never recurse.
 */
using Obtevia.MicroIfc;
using System.Buffers;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4 {
  public sealed class IfcNonNegativeLengthMeasure : IfcBase, IIfcInline, IIfcMeasureValue, IReal {
    public readonly double Value;
    public override IfcClassId ClassId() => IfcClassId.IfcNonNegativeLengthMeasure;
    public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcNonNegativeLengthMeasure;
    public double GetData => Value;
    /// <summary>
    /// Only the range is checked: 0 and 2.5 pass, -0.001 fails. The database argument is not read,
    /// and neither constructor nor Spawn calls this, so callers must check before building.
    /// </summary>
    public static bool ValidData(IfcDatabase database, double value) => 0 <= value;
    internal IfcNonNegativeLengthMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) => AddToDatabase();
    private IfcNonNegativeLengthMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) => Value = value;
    public static IfcNonNegativeLengthMeasure Spawn(IfcDatabase db, double value) {
      uint contentHash = ImportIO.ContentHash(value);
      // The probe has a null database and a null id and is never added, so it serves only as the
      // content key for the lookup.
      var existing = db.ExistingIfcId(new IfcNonNegativeLengthMeasure(null, IfcId.Null, value, contentHash));
      if (existing != null) return (IfcNonNegativeLengthMeasure)(db.GetObject(existing.First()));
      // A new object takes the id one below MinIfcId(), for example 4 when that gives 5. The
      // private constructor does not register it, so AddToDatabase must follow.
      IfcNonNegativeLengthMeasure found = new IfcNonNegativeLengthMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
      found.AddToDatabase();
      return found;
    }
    public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) => new IfcNonNegativeLengthMeasure(other, this.IfcId.IfcIdCopy(map), Value);
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
      if (!map.ContainsKey(this.IfcId)) {
        var copy = IfcNonNegativeLengthMeasure.Spawn(target, this.Value);
        map.Add(this.IfcId, copy.IfcId);
      }
    }
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }
    public override string ToString() => "IFCNONNEGATIVELENGTHMEASURE(" + Value.ToIfcString() + ")";
    public override bool SameData(IIfcBase item) => SameContent(item);
    public override bool SameContent(IIfcBase item) => item is IfcNonNegativeLengthMeasure other && this.Value == other.Value;
    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
  }
}
