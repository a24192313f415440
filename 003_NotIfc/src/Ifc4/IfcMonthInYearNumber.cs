/*
 * Stores a whole number meant as a month, checked by ValidData against the range 1 to 12, in an
 * immutable database object. Spawn reuses an existing object with equal content when the database
 * finds one. Otherwise it registers a new object with an id one below the current minimum. Copy
 * methods transfer the integer to another database and keep an id map. Equality and deep hashing
 * rely on the integer alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
  public sealed class IfcMonthInYearNumber : IfcBase, IIfcInline
  {
    public readonly Int32 Value;

    public override IfcClassId ClassId() { return IfcClassId.IfcMonthInYearNumber; }
    /// <summary>
    /// Both ends are inclusive: 1 and 12 pass, 0 and 13 fail. Neither constructor nor Spawn calls
    /// this, so callers must check before storing a value.
    /// </summary>
    public static new Boolean ValidData(IfcDatabase database, Int32 value)
    {
      return (value >= 1 && value <= 12);
    }
    internal IfcMonthInYearNumber(IfcDatabase db, IfcId ifcId, Int32 value)
      : this(db, ifcId, value, ImportIO.ContentHash(value))
    {
      AddToDatabase();
    }
    IfcMonthInYearNumber(IfcDatabase db, IfcId ifcId, Int32 value, UInt32 contentHash)
      : base(db, ifcId, contentHash)
    {
      Value = value;
    }
    /// <summary>
    /// Hashes the integer, asks the database for a match and returns the first one. Otherwise it
    /// creates and registers a new object.
    /// </summary>
    public static IfcMonthInYearNumber Spawn(IfcDatabase db, Int32 value)
    {
      var contentHash = ImportIO.ContentHash(value);
      var existing = db.ExistingIfcId(new IfcMonthInYearNumber(null, IfcId.Null, value, contentHash));
      if (existing != null)
        return (IfcMonthInYearNumber)db.GetObject(existing.First());
      var ifc = new IfcMonthInYearNumber(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
      ifc.AddToDatabase();
      return ifc;
    }
    public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // The copy is registered at once, with no check for an equal month already in other.
      new IfcMonthInYearNumber(other, SharedExtensions.IfcIdCopy(this.IfcId, map), Value);
    }
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      if (!map.ContainsKey(this.IfcId))
      {
        var copy = IfcMonthInYearNumber.Spawn(target, Value);
        map.Add(this.IfcId, copy.IfcId);
      }
    }
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }

    public override String ToString()
    {
      return "IFCMONTHINYEARNUMBER(" + ImportIO.ToIfcString(Value) + ")";
    }
    public override Boolean SameData(IIfcBase item)
    {
      return SameContent(item);
    }
    public override Boolean SameContent(IIfcBase item)
    {
      // Integer equality is exact. Null or another type gives false.
      if ((item != null) && (item is IfcMonthInYearNumber x))
         return Value == x.Value;
      return false;
    }
    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }
    public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, Boolean callAsAddOn)
    {
      // No references, so the content hash is the whole deep hash.
      return this.ContentHash;
    }
    public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, Boolean callAsAddOn)
    {
      return this.SameContent(item);
    }
  }
}
