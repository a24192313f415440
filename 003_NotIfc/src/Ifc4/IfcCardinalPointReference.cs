/*
 * Wraps a plain integer cardinal point value that refers to no other object. Both constructors are
 * private, so objects come only from Spawn, which reuses an equal value already in the database,
 * or from AddCopyTo. The value holds no references, so its content hash doubles as its deep hash
 * and content equality doubles as deep equality.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4 {
  public sealed class IfcCardinalPointReference : IfcBase, IIfcInline {
    public readonly int Value;

    public override IfcClassId ClassId() { return IfcClassId.IfcCardinalPointReference; }

    /// <summary>
    /// Accepts only positive numbers: 1 is valid, while 0 and -3 are not.
    /// </summary>
    public static bool ValidData(IfcDatabase database, int value) { return (value > 0); }

    /// <summary>
    /// Registers the object once the content hash has been computed; AddCopyTo creates copies
    /// through this path.
    /// </summary>
    private IfcCardinalPointReference(IfcDatabase db, IfcId ifcId, int value) : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }

    /// <summary>
    /// Leaves the object unregistered, so Spawn can build a null-database probe to pass to
    /// ExistingIfcId.
    /// </summary>
    private IfcCardinalPointReference(IfcDatabase db, IfcId ifcId, int value, uint contentHash) : base(db, ifcId, contentHash) { Value = value; }
    public static IfcCardinalPointReference Spawn(IfcDatabase db, int value) {
      uint cHash = ImportIO.ContentHash(value);
      var existing = db.ExistingIfcId(new IfcCardinalPointReference(null, NotIfc.IfcId.Null, value, cHash));
      if (existing != null) return (IfcCardinalPointReference)db.GetObject(existing.First());
      // Reached only when the lookup found no match. The new value takes an id one below the
      // smallest id in use.
      var newItem = new IfcCardinalPointReference(db, new IfcId(db.MinIfcId() - 1), value, cHash);
      newItem.AddToDatabase();
      return newItem;
    }

    public override IEnumerable<IfcId> ReferencedIfcIds() { return System.Linq.Enumerable.Empty<IfcId>(); }

    /// <summary>
    /// Only this object's own id needs mapping; the integer is copied as it is.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) { new IfcCardinalPointReference(other, this.IfcId.IfcIdCopy(map), Value); }
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      // Spawn deduplicates in the target, so a value already present there is reused.
      if (map.ContainsKey(IfcId)) return;
      map.Add(IfcId, Spawn(target, Value).IfcId);
    }

    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    {
      // A value is never an add-on of another object, so there is nothing to hook.
    }

    public override string ToString() { return "IFCCARDINALPOINTREFERENCE(" + Value.ToIfcString() + ")"; }
    public override bool SameData(IIfcBase item) {
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item) {
      if (item == null) return false;
      var other = item as IfcCardinalPointReference;
      if (other == null) return false;
      return Value == other.Value;
    }
    public override IEnumerable<IfcId> AddOnTo() { return System.Linq.Enumerable.Empty<IfcId>(); }

    /// <summary>
    /// With no references to follow, this returns the hash computed from the integer at
    /// construction.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn = false) { return ContentHash; }
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn = false) {
      return SameContent(item);
    }
  }
}
