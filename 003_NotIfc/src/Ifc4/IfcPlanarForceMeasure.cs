/*
 * Holds one double as a leaf derived-measure object in an IfcDatabase, with no range check
 * applied. The internal constructor registers an object at a given id. Spawn first probes by
 * content and reuses what the database reports, creating a new id only when there is no match.
 * Copying, hashing and equality all use only Value, since the object references no other entities.
 */
using Obtevia.MicroIfc;
using System.Buffers;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4 {
  public sealed class IfcPlanarForceMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal {
    public readonly double Value;
    public override IfcClassId ClassId() => IfcClassId.IfcPlanarForceMeasure;
    public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcPlanarForceMeasure;
    public double GetData => Value;
    public static bool ValidData(IfcDatabase database, double value) => true;
    internal IfcPlanarForceMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) => AddToDatabase();
    private IfcPlanarForceMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) => Value = value;
    public static IfcPlanarForceMeasure Spawn(IfcDatabase db, double value) {
      uint contentHash = ImportIO.ContentHash(value);
      // The hash is computed once and passed to both the probe and any new object, so they carry
      // identical hashes.
      var existing = db.ExistingIfcId(new IfcPlanarForceMeasure(null, IfcId.Null, value, contentHash));
      if (existing != null) return (IfcPlanarForceMeasure)(db.GetObject(existing.First()));
      IfcPlanarForceMeasure found = new IfcPlanarForceMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
      found.AddToDatabase();
      return found;
    }
    /// <summary>
    /// Empty, so traversals over references treat this object as a leaf.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) => new IfcPlanarForceMeasure(other, this.IfcId.IfcIdCopy(map), Value);
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
      if (!map.ContainsKey(this.IfcId)) {
        var copy = IfcPlanarForceMeasure.Spawn(target, this.Value);
        map.Add(this.IfcId, copy.IfcId);
      }
    }
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }
    public override string ToString() => "IFCPLANARFORCEMEASURE(" + Value.ToIfcString() + ")";
    public override bool SameData(IIfcBase item) => SameContent(item);
    public override bool SameContent(IIfcBase item) => item is IfcPlanarForceMeasure other && this.Value == other.Value;
    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
    /// <summary>
    /// Forwards to SameContent, so two objects with equal Value are deep-equal whatever add-on maps
    /// are passed.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
  }
}
