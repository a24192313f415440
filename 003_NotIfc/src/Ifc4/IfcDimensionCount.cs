/*
 * Holds a dimension count as a value-only database entity with no references to other entities.
 * Spawn reuses an equal entity if the database finds one for an unregistered lookup instance.
 * Otherwise it registers a new one with a fresh id below the current minimum. Copying either
 * registers directly under a mapped id (AddCopyTo) or deduplicates through Spawn
 * (SpawnDeepCopyTo).
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4
{
  public sealed class IfcDimensionCount : IfcBase, IIfcInline
  {
    public readonly int Value;

    public override IfcClassId ClassId() => IfcClassId.IfcDimensionCount;

    /// <summary>
    /// Valid counts are 1, 2 and 3: the lower bound is exclusive, so 0 fails, and 4 fails too.
    /// </summary>
    public static bool ValidData(IfcDatabase database, int value) => 0 < value && value <= 3;

    internal IfcDimensionCount(IfcDatabase db, IfcId ifcId, int value)
      : this(db, ifcId, value, ImportIO.ContentHash(value))
      => AddToDatabase();

    private IfcDimensionCount(IfcDatabase db, IfcId ifcId, int value, uint contentHash)
      : base(db, ifcId, contentHash)
    {
      Value = value;
    }

    public static IfcDimensionCount Spawn(IfcDatabase db, int value)
    {
      uint contentHash = ImportIO.ContentHash(value);
      var existingIds = db.ExistingIfcId(new IfcDimensionCount(null, IfcId.Null, value, contentHash));
      if (existingIds != null)
        return (IfcDimensionCount)db.GetObject(existingIds.First());

      // With MinIfcId returning -10, for example, the new entity takes id -11.
      var result = new IfcDimensionCount(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
      result.AddToDatabase();
      return result;
    }
    public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
      => new IfcDimensionCount(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);

    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, 
      IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      if (!map.ContainsKey(IfcId))
      {
        var copy = IfcDimensionCount.Spawn(target, Value);
        map.Add(IfcId, copy.IfcId);
      }
    }
    /// <summary>
    /// Empty body: this type has no add-ons, in line with AddOnTo yielding no ids.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns,
      IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    { }
    public override string ToString()
      => "IFCDIMENSIONCOUNT(" + ImportIO.ToIfcString(Value) + ")";
    public override bool SameData(IIfcBase item)
      => SameContent(item);

    /// <summary>
    /// Both type and integer must match; any other class, or null, fails the pattern test and gives
    /// false.
    /// </summary>
    public override bool SameContent(IIfcBase item)
      => item is IfcDimensionCount o ? Value == o.Value : false;

    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

    /// <summary>
    /// Add-ons play no part; the hash set at construction is returned unchanged.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, 
      Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
  }
}
