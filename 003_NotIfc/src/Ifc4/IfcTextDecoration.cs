/*
 * Holds a reference to a stored string naming one text decoration keyword, keeping one instance
 * per distinct reference in a database. ValidData tests the string against the five-entry Options
 * set, but construction and Spawn accept any id. Spawn checks for an existing equal object with a
 * probe before creating one under an id below the current minimum. Deep copy first brings the
 * string into the target, then spawns there and records the old-to-new id pair. Shallow checks
 * compare ids; deep hash and equality compare resolved text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace NotIfc.Ifc4
{
	public sealed class IfcTextDecoration : IfcBase, IIfcInline, IEquatable<IIfcBase>
	{
		public readonly IfcId Value;
		public string String => Database.GetString(Value);
		public override IfcClassId ClassId() => IfcClassId.IfcTextDecoration;
		public static bool ValidData(IfcDatabase database, IfcId value)
		{
			// Both parts must hold: an id the database does not contain returns false before any
			// text lookup, and a present string passes only when it equals one of the keywords
			// exactly.
			return database.ContainsString(value) && Options.Contains(database.GetString(value));
		}
		
		internal IfcTextDecoration(IfcDatabase db, IfcId ifcId, IfcId value) : this(db, ifcId, value, ImportIO.ContentHash(value))
		{
			this.AddToDatabase();
		}

		private IfcTextDecoration(IfcDatabase db, IfcId ifcId, IfcId value, UInt32 contentHash) : base(db, ifcId, contentHash)
		{
			this.Value = value;
		}

		public static IfcTextDecoration Spawn(IfcDatabase db, IfcId value)
		{
			var contentHash = ImportIO.ContentHash(value);
			// A non-null result is taken to hold at least one id, and the first is reused instead
			// of creating a duplicate.
			var existing = db.ExistingIfcId(new IfcTextDecoration(null, IfcId.Null, value, contentHash));
			if (existing != null)
				return (IfcTextDecoration)db.GetObject(existing.First());
			var s = new IfcTextDecoration(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
			s.AddToDatabase();
			return s;
		}
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return new IfcId[] { Value };
		}
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var s = new IfcTextDecoration(other, this.IfcId.IfcIdCopy(map), Value.IfcIdCopy(map));
		}
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target,
			Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// The map marks objects already copied, so a second visit adds nothing and avoids a
			// repeated-key exception.
			if (!map.ContainsKey(this.IfcId))
			{
				// The string is brought into target first so the spawned decoration refers to the
				// target's id for that text.
				var newValue = Value.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var newObj = IfcTextDecoration.Spawn(target, newValue);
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
			var obj = Database.GetObject(Value);
			return "IFCTEXTDECORATION(" + obj.ToString() + ")";
		}
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}
		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcTextDecoration t)
				return Value == t.Value;
			return false;
		}
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			// The hash follows the text, not the id, matching what DeepEquals compares.
			return String.ContentHash();
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns,
			IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item is IfcTextDecoration itemT)
				return this.String == itemT.String;
			return false;
		}

		/// <summary>
		/// Five keywords, compared case-sensitively by the default string comparer.
		/// </summary>
		public static readonly HashSet<String> Options = new HashSet<string> { "none", "underline", "overline", "line-through", "blink" };
	}
}
