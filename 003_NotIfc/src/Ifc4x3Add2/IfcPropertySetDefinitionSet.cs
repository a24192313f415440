/*
 * Holds a non-empty collection of ids as an inline value and interns it per database like the
 * single-value types. Spawn hashes the collection with ContentHashExpressSet, looks for a matching
 * object, and adds a new one only when the lookup returns null. Unlike those types it references
 * other objects. Copying therefore remaps each id through the map, and deep hashing and deep
 * equality go through the database's set helpers rather than the stored content hash.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcPropertySetDefinitionSet : IfcBase, IIfcInline, IIfcPropertySetDefinitionSelect
	{
		public readonly ReadOnlyCollection<IfcId> Value;
		public override IfcClassId ClassId() => IfcClassId.IfcPropertySetDefinitionSet;

		public static bool ValidData(IfcDatabase database, ReadOnlyCollection<IfcId> value)
		{
			// Every id must be positive and there must be at least one: [5, 0] fails on 0, and an
			// empty list passes All but fails the count check.
			if (!value.All(item => item.Id > 0)) return false;
			if (value.Count < 1) return false;
			return true;
		}

		private IfcPropertySetDefinitionSet(IfcDatabase db, IfcId ifcId, ReadOnlyCollection<IfcId> value) : this(db, ifcId, value, value.ContentHashExpressSet()) { AddToDatabase(); }

		private IfcPropertySetDefinitionSet(IfcDatabase db, IfcId ifcId, ReadOnlyCollection<IfcId> value, uint contentHash) : base(db, ifcId, contentHash) { Value = value; }
		public static IfcPropertySetDefinitionSet Spawn(IfcDatabase db, ReadOnlyCollection<IfcId> value)
		{
			uint contentHash = value.ContentHashExpressSet();
			IEnumerable<IfcId> Existing = db.ExistingIfcId(new IfcPropertySetDefinitionSet(null, IfcId.Null, value, contentHash));
			if (Existing != null)
				return (IfcPropertySetDefinitionSet) db.GetObject(Existing.First());
			IfcPropertySetDefinitionSet result = new IfcPropertySetDefinitionSet(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
			result.AddToDatabase();
			return result;
		}
		/// <summary>
		/// A null Value yields an empty sequence instead of null.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() { return Value ?? Enumerable.Empty<IfcId>(); }
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// The copy's ids are remapped through map before the new object registers itself in
			// other.
			new IfcPropertySetDefinitionSet(other, IfcId.IfcIdCopy(map), Value.IfcIdCopy(map, false));
		}
		public override string ToString()
		{
			return "IFCPROPERTYSETDEFINITIONSET(" + ImportIO.ToIfcString(Value) + ")";
		}
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}
		public override bool SameContent(IIfcBase item)
		{
			if (item == null) return false;
			IfcPropertySetDefinitionSet casted = item as IfcPropertySetDefinitionSet;
			if (casted == null) return false;
			if (!Value.ContentEqualsExpressSet(casted.Value)) return false;
			return true;
		}
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			return Database.DeepHashExpressSet(Value, addOns, false);
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			IfcPropertySetDefinitionSet casted = item as IfcPropertySetDefinitionSet;
			if (casted == null) return false;
			// Compares element ids through each side's own database and add-on map, so the two
			// objects may live in different databases.
			return Database.DeepEqualsExpressSet(Value, thisAddOns, casted.Database, casted.Value, itemAddOns, false);
		}
	}
}
