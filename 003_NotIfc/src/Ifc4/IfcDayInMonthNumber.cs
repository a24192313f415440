/*
 * Stores a day-of-month integer as a deduplicated database entity. Spawn hashes the value and asks
 * the database whether an equal entity exists, using an instance that is never registered. It then
 * returns the stored match, or registers a new entity under a fresh id below the current minimum.
 * The internal constructor registers itself at once and serves AddCopyTo, while SpawnDeepCopyTo
 * goes through Spawn so copies in the target database stay unique. Hashing and equality use only
 * the integer.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4
{
  public sealed class IfcDayInMonthNumber : IfcBase, IIfcInline
  {
    public readonly int Value;

    public override IfcClassId ClassId() => IfcClassId.IfcDayInMonthNumber;

    /// <summary>
    /// Range is 1 to 31 inclusive: 31 passes, 0 and 32 fail; the database argument is not read.
    /// </summary>
    public static bool ValidData(IfcDatabase database, int value) => 1 <= value && value <= 31;

    internal IfcDayInMonthNumber(IfcDatabase db, IfcId ifcId, int value)
      : this(db, ifcId, value, ImportIO.ContentHash(value))
      => AddToDatabase();

    private IfcDayInMonthNumber(IfcDatabase db, IfcId ifcId, int value, uint contentHash)
      : base(db, ifcId, contentHash)
    {
      Value = value;
    }

    public static IfcDayInMonthNumber Spawn(IfcDatabase db, int value)
    {
      uint contentHash = ImportIO.ContentHash(value);
      // This instance comes from the private constructor, so it carries the hash for the lookup
      // but is never added to any database.
      var existingIds = db.ExistingIfcId(new IfcDayInMonthNumber(null, IfcId.Null, value, contentHash));
      if (existingIds != null)
        return (IfcDayInMonthNumber)db.GetObject(existingIds.First());

      // New ids count downward: if MinIfcId reports -4, this entity gets -5.
      var result = new IfcDayInMonthNumber(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
      result.AddToDatabase();
      return result;
    }
    public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
      => new IfcDayInMonthNumber(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);

    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, 
      IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      // The guard keeps Dictionary.Add from throwing when this entity has already been mapped.
      if (!map.ContainsKey(IfcId))
      {
        var copy = IfcDayInMonthNumber.Spawn(target, Value);
        map.Add(IfcId, copy.IfcId);
      }
    }
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns,
      IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    { }
    public override string ToString()
      => "IFCDAYINMONTHNUMBER(" + ImportIO.ToIfcString(Value) + ")";
    public override bool SameData(IIfcBase item)
      => SameContent(item);

    public override bool SameContent(IIfcBase item)
      => item is IfcDayInMonthNumber o ? Value == o.Value : false;

    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, 
      Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
  }
}
