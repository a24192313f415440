/*
 * Wraps a reference to a stored string used as a font name, with one instance per distinct
 * reference in a database. No keyword set applies, so ValidData accepts every id. Spawn probes for
 * an equal object and reuses it, or registers a new one under an id one below the current minimum.
 * Deep copy spawns the referenced string in the target before spawning the name and recording the
 * id pair. SameContent compares ids; DeepHash and DeepEquals resolve and compare the text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace NotIfc.Ifc4
{
	public sealed class IfcTextFontName : IfcBase, IIfcInline, IEquatable<IIfcBase>
	{
		public readonly IfcId Value;
		public string String => Database.GetString(Value);
		public override IfcClassId ClassId() => IfcClassId.IfcTextFontName;
		public static bool ValidData(IfcDatabase database, IfcId value)
		{
			// Any id passes, even one not yet holding a string, since nothing is looked up here.
			return true;
		}
		
		/// <summary>
		/// AddToDatabase runs after the chained constructor has assigned Value and the hash.
		/// </summary>
		internal IfcTextFontName(IfcDatabase db, IfcId ifcId, IfcId value) : this(db, ifcId, value, ImportIO.ContentHash(value))
		{
			this.AddToDatabase();
		}

		private IfcTextFontName(IfcDatabase db, IfcId ifcId, IfcId value, UInt32 contentHash) : base(db, ifcId, contentHash)
		{
			this.Value = value;
		}

		public static IfcTextFontName Spawn(IfcDatabase db, IfcId value)
		{
			var contentHash = ImportIO.ContentHash(value);
			// The probe has a null database and id and is never registered; it only carries Value
			// and hash.
			var existing = db.ExistingIfcId(new IfcTextFontName(null, IfcId.Null, value, contentHash));
			if (existing != null)
				return (IfcTextFontName)db.GetObject(existing.First());
			// Choosing one below the smallest id keeps the new id distinct, e.g. a minimum of -3
			// gives -4.
			var s = new IfcTextFontName(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
			s.AddToDatabase();
			return s;
		}
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return new IfcId[] { Value };
		}
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var s = new IfcTextFontName(other, this.IfcId.IfcIdCopy(map), Value.IfcIdCopy(map));
		}
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target,
			Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// Already-mapped objects are skipped so Dictionary.Add never sees the same key twice.
			if (!map.ContainsKey(this.IfcId))
			{
				var newValue = Value.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var newObj = IfcTextFontName.Spawn(target, newValue);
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
			return "IFCTEXTFONTNAME(" + obj.ToString() + ")";
		}
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}
		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcTextFontName t)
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
			// Each side resolves through its own database, so font names with ids 7 and 12 match
			// when both resolve to the same text.
			if (item is IfcTextFontName itemT)
				return this.String == itemT.String;
			return false;
		}
	}
}
