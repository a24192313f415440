/*
 * Holds a list of integers as one database object and deduplicates it by content. Spawn hashes the
 * list and looks for a registered object with equal content; it returns that object if found, or
 * else registers a new one with an id one below the database's current minimum. The object
 * references no other ids, so its deep hash and deep equality reduce to the content hash and the
 * list comparison.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4x3Add2 {
public sealed class IfcLineIndex : IfcBase, IIfcInline, IEquatable<IIfcBase>, IIfcSegmentIndexSelect
{
   public readonly ReadOnlyCollection<int> Value;

   public override IfcClassId ClassId() => IfcClassId.IfcLineIndex;

   /// <summary>
   /// Every item must pass IfcPositiveInteger.ValidData, and the list must hold at least two items.
   /// An empty list passes All vacuously but fails the count, and a one-item list such as [3] fails
   /// as well.
   /// </summary>
   public static bool ValidData(IfcDatabase database, ReadOnlyCollection<int> value) => value.All(item => IfcPositiveInteger.ValidData(database, item)) && (value.Count >= 2);

   IfcLineIndex(IfcDatabase db, IfcId ifcId, ReadOnlyCollection<int> value) : this(db, ifcId, value, value.ContentHash())
   {
      AddToDatabase();
   }

   IfcLineIndex(IfcDatabase db, IfcId ifcId, ReadOnlyCollection<int> value, uint contentHash) : base(db, ifcId, contentHash)
   {
      Value = value;
   }

   public static IfcLineIndex Spawn(IfcDatabase db, ReadOnlyCollection<int> value)
   {
      var contentHash = value.ContentHash();
      // The probe is built with the constructor that skips AddToDatabase, so the lookup leaves
      // nothing behind in the database.
      var list = db.ExistingIfcId(new IfcLineIndex(null, IfcId.Null, value, contentHash));
      if (list != null)
      {
         return (IfcLineIndex)db.GetObject(list.First());
      }

      // If MinIfcId() returns -5, the new object gets id -6.
      var single = new IfcLineIndex(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
      single.AddToDatabase();
      return single;
   }

   public override IEnumerable<IfcId> ReferencedIfcIds()
   {
      return Enumerable.Empty<IfcId>();
   }

   public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
   {
      new IfcLineIndex(other, this.IfcId.IfcIdCopy(map), Value);
   }

   public override string ToString() => $"IFCLINEINDEX({ImportIO.ToIfcString(Value)})";

   public override bool SameData(IIfcBase item) => SameContent(item);

   public override bool SameContent(IIfcBase item)
   {
      if (item != null && item is IfcLineIndex other)
      {
         return Value.ContentEquals(other.Value);
      }

      return false;
   }

   public override IEnumerable<IfcId> AddOnTo()
   {
      return Enumerable.Empty<IfcId>();
   }

   public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
   {
      return ContentHash;
   }

   public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
   {
      return SameContent(item);
   }
}
}
