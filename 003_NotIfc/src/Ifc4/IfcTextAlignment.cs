/*
 * Holds a reference to a stored string naming one text alignment keyword, with one instance per
 * distinct reference in a database. ValidData checks the referenced string against the fixed
 * Options set; Spawn and the constructors accept any id without calling it. Spawn reuses an equal
 * object found through a probe or registers a new one under a fresh lower id, and deep copy moves
 * the string into the target before spawning there. Shallow equality compares ids, deep hashing
 * and equality compare text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace NotIfc.Ifc4
{
	public sealed class IfcTextAlignment : IfcBase, IIfcInline, IEquatable<IIfcBase>
	{
		public readonly IfcId Value;
		public string String => Database.GetString(Value);
		public override IfcClassId ClassId() => IfcClassId.IfcTextAlignment;
		public static bool ValidData(IfcDatabase database, IfcId value)
		{
			// ContainsString runs first, so GetString is reached only for an id the database
			// holds; the set's default comparer is case-sensitive, so "Left" fails where "left"
			// passes.
			return database.ContainsString(value) && Options.Contains(database.GetString(value));
		}
		
		internal IfcTextAlignment(IfcDatabase db, IfcId ifcId, IfcId value) : this(db, ifcId, value, ImportIO.ContentHash(value))
		{
			this.AddToDatabase();
		}

		private IfcTextAlignment(IfcDatabase db, IfcId ifcId, IfcId value, UInt32 contentHash) : base(db, ifcId, contentHash)
		{
			this.Value = value;
		}

		public static IfcTextAlignment Spawn(IfcDatabase db, IfcId value)
		{
			var contentHash = ImportIO.ContentHash(value);
			// The probe is built through the private constructor, so it skips AddToDatabase and
			// exists only for the lookup.
			var existing = db.ExistingIfcId(new IfcTextAlignment(null, IfcId.Null, value, contentHash));
			if (existing != null)
				return (IfcTextAlignment)db.GetObject(existing.First());
			var s = new IfcTextAlignment(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
			s.AddToDatabase();
			return s;
		}
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return new IfcId[] { Value };
		}
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var s = new IfcTextAlignment(other, this.IfcId.IfcIdCopy(map), Value.IfcIdCopy(map));
		}
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target,
			Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (!map.ContainsKey(this.IfcId))
			{
				var newValue = Value.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var newObj = IfcTextAlignment.Spawn(target, newValue);
				map.Add(this.IfcId, newObj.IfcId);
			}
		}
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target,
			Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
			return;
		}
		public override string ToString()
		{
			// The output wraps whatever the referenced object's own ToString returns, so Value
			// must resolve in this object's Database.
			var obj = Database.GetObject(Value);
			return "IFCTEXTALIGNMENT(" + obj.ToString() + ")";
		}
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}
		public override bool SameContent(IIfcBase item)
		{
			// Matching is by string id only, so equal text under two different ids is not
			// SameContent though it is DeepEquals.
			if (item is IfcTextAlignment t)
				return Value == t.Value;
			return false;
		}
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			return String.ContentHash();
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns,
			IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item is IfcTextAlignment itemT)
				return this.String == itemT.String;
			return false;
		}

		/// <summary>
		/// Exactly four keywords are accepted; adding one here widens ValidData at once.
		/// </summary>
		public static readonly HashSet<String> Options = new HashSet<string> { "left", "right", "center", "justify" };
	}
}
