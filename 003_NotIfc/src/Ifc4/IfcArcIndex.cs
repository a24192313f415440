/*
 * Wraps a read-only list of integers as an inline value in an IfcDatabase that refers to no other
 * object. Spawn first asks the database for an object with equal content and reuses it, and only
 * otherwise registers a new one; AddCopyTo copies under a mapped id with no such lookup. Equality
 * and hashing rest only on the list, so SameData, SameContent and DeepEquals agree and DeepHash
 * returns the hash taken at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

namespace NotIfc.Ifc4
{
    public sealed class IfcArcIndex : IfcBase, IIfcInline, IIfcSegmentIndexSelect
    {
        #region Object
	    public readonly ReadOnlyCollection<Int32> Value;
        public override IfcClassId ClassId() => IfcClassId.IfcArcIndex;
        #endregion

        #region Ifc

		public static bool ValidData(IfcDatabase database, ReadOnlyCollection<Int32> value)
		{
			// Needs exactly three entries, each accepted by IfcPositiveInteger.ValidData; an empty
			// list passes the All test but fails the count.
			return value.All(item => IfcPositiveInteger.ValidData(database, item)) && value.Count == 3;
		}
        #endregion

        #region Constructors

        /// <summary>
        /// Registers the object at once, unlike the four-argument constructor, which lets Spawn
        /// build an unregistered probe.
        /// </summary>
        private IfcArcIndex(IfcDatabase db, IfcId ifcId, ReadOnlyCollection<Int32> value)
            : this(db, ifcId, value, value.ContentHash())
        {
            AddToDatabase();
        }
        
        private IfcArcIndex(IfcDatabase db, IfcId ifcId, ReadOnlyCollection<Int32> value, uint contentHash)
            : base(db, ifcId, contentHash)
        {
            this.Value = value;
        }

    public static IfcArcIndex Spawn(IfcDatabase db, ReadOnlyCollection<Int32> value)
    {

        uint contentHash = value.ContentHash();
        
        
        // The probe has no database and a null id; it only lets the database match by content
        // hash.
        IEnumerable<IfcId>? possibleExisting  = db.ExistingIfcId(new IfcArcIndex(null!, IfcId.Null, value, contentHash));
        if (possibleExisting != null)
            return (IfcArcIndex) db.GetObject(possibleExisting.First());


        // The new id is one below the database's current minimum: with MinIfcId() at 10 it is 9.
        IfcArcIndex item = new IfcArcIndex(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
        item.AddToDatabase();
        return item;
    }
        #endregion


        #region Interface

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {

            // The three-argument constructor adds the copy to other itself, so the result is
            // discarded.
            var _ = new IfcArcIndex(other, base.IfcId.IfcIdCopy(map), Value);
        }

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

        public override string ToString()
        {
			return "IFCARCINDEX(" + ImportIO.ToIfcString(Value) + ")";
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            // ContentEquals compares the lists by content, so two distinct lists holding the same
            // integers match.
            return item is IfcArcIndex other  && (Value.ContentEquals(other.Value));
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
        #endregion
    }
}
