/*
 * Holds a reference to a stored string naming one text transformation keyword, with one instance
 * per distinct reference in a database. ValidData checks the string against the four-entry Options
 * set; Spawn and the constructors do not call it. Spawn reuses an equal object found by probing or
 * registers a new one under an id below the current minimum. Deep copy spawns the string in the
 * target, then the transformation, and records the id pair. Ids decide shallow equality, resolved
 * text decides deep hashing and equality.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace NotIfc.Ifc4
{
	public sealed class IfcTextTransformation : IfcBase, IIfcInline, IEquatable<IIfcBase>
	{
		public readonly IfcId Value;
		public string String => Database.GetString(Value);
		public override IfcClassId ClassId() => IfcClassId.IfcTextTransformation;
		public static bool ValidData(IfcDatabase database, IfcId value)
		{
			// A missing id short-circuits to false before GetString; otherwise the text must equal
			// a keyword exactly, so "UPPERCASE" fails while "uppercase" passes.
			return database.ContainsString(value) && Options.Contains(database.GetString(value));
		}
		
		internal IfcTextTransformation(IfcDatabase db, IfcId ifcId, IfcId value) : this(db, ifcId, value, ImportIO.ContentHash(value))
		{
			this.AddToDatabase();
		}

		private IfcTextTransformation(IfcDatabase db, IfcId ifcId, IfcId value, UInt32 contentHash) : base(db, ifcId, contentHash)
		{
			this.Value = value;
		}

		public static IfcTextTransformation Spawn(IfcDatabase db, IfcId value)
		{
			var contentHash = ImportIO.ContentHash(value);
			// The probe is built with the private constructor and so never enters the database.
			var existing = db.ExistingIfcId(new IfcTextTransformation(null, IfcId.Null, value, contentHash));
			if (existing != null)
				return (IfcTextTransformation)db.GetObject(existing.First());
			// Registration happens here explicitly because the private constructor, unlike the
			// internal one, does not add itself.
			var s = new IfcTextTransformation(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
			s.AddToDatabase();
			return s;
		}
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return new IfcId[] { Value };
		}
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var s = new IfcTextTransformation(other, this.IfcId.IfcIdCopy(map), Value.IfcIdCopy(map));
		}
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target,
			Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// A repeated visit to the same object is ignored, which keeps Dictionary.Add from
			// throwing.
			if (!map.ContainsKey(this.IfcId))
			{
				// The target's id for the same text is what the new object stores.
				var newValue = Value.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var newObj = IfcTextTransformation.Spawn(target, newValue);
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
			return "IFCTEXTTRANSFORMATION(" + obj.ToString() + ")";
		}
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}
		public override bool SameContent(IIfcBase item)
		{
			// Same string id means same content; equal text under different ids fails here but
			// passes DeepEquals.
			if (item is IfcTextTransformation t)
				return Value == t.Value;
			return false;
		}
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			// Hashes the resolved text so equal text gives equal hashes across databases.
			return String.ContentHash();
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns,
			IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item is IfcTextTransformation itemT)
				return this.String == itemT.String;
			return false;
		}
		
		/// <summary>
		/// Four keywords, matched case-sensitively by the default comparer.
		/// </summary>
		public static readonly HashSet<String> Options = new HashSet<string> { "capitalize", "uppercase", "lowercase", "none" };
	}
}
