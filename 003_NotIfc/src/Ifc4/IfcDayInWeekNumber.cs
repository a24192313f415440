/*
 * Wraps a day-of-week integer as a deduplicated entity in an IfcDatabase. Spawn computes the
 * content hash and asks the database whether an equal entity exists, using an instance that is
 * never registered. It returns either that entity or a new one registered under an id one below
 * the current minimum. AddCopyTo uses the self-registering internal constructor with a mapped id,
 * whereas SpawnDeepCopyTo reuses Spawn and records the old-to-new id in the map.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4
{
  public sealed class IfcDayInWeekNumber : IfcBase, IIfcInline
  {
    public readonly int Value;

    public override IfcClassId ClassId() => IfcClassId.IfcDayInWeekNumber;

    /// <summary>
    /// Accepts 1 through 7 only: 7 passes, 0 and 8 fail.
    /// </summary>
    public static bool ValidData(IfcDatabase database, int value) => 1 <= value && value <= 7;

    /// <summary>
    /// Because this chains to the private constructor and then calls AddToDatabase, every instance
    /// built this way is registered immediately.
    /// </summary>
    internal IfcDayInWeekNumber(IfcDatabase db, IfcId ifcId, int value)
      : this(db, ifcId, value, ImportIO.ContentHash(value))
      => AddToDatabase();

    private IfcDayInWeekNumber(IfcDatabase db, IfcId ifcId, int value, uint contentHash)
      : base(db, ifcId, contentHash)
    {
      Value = value;
    }

    public static IfcDayInWeekNumber Spawn(IfcDatabase db, int value)
    {
      uint contentHash = ImportIO.ContentHash(value);
      var existingIds = db.ExistingIfcId(new IfcDayInWeekNumber(null, IfcId.Null, value, contentHash));
      if (existingIds != null)
        return (IfcDayInWeekNumber)db.GetObject(existingIds.First());

      var result = new IfcDayInWeekNumber(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
      result.AddToDatabase();
      return result;
    }
    public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
      => new IfcDayInWeekNumber(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);

    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, 
      IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      if (!map.ContainsKey(IfcId))
      {
        var copy = IfcDayInWeekNumber.Spawn(target, Value);
        map.Add(IfcId, copy.IfcId);
      }
    }
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns,
      IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    { }
    public override string ToString()
      => "IFCDAYINWEEKNUMBER(" + ImportIO.ToIfcString(Value) + ")";
    public override bool SameData(IIfcBase item)
      => SameContent(item);

    public override bool SameContent(IIfcBase item)
      => item is IfcDayInWeekNumber o ? Value == o.Value : false;

    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

    /// <summary>
    /// The hash computed from the integer at construction serves as the deep hash; addOns and
    /// callAsAddOn are ignored.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, 
      Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
  }
}
