/*
 * Wraps a reference to a stored string as an inline text value and keeps one instance per distinct
 * reference in a database. Spawn looks for an equal object through a throwaway probe and reuses
 * it, or else registers a new one under an id one below the database's current minimum. The
 * deep-copy path copies the referenced string into the target first and then spawns there. Shallow
 * comparison uses the string id, while deep hashing and deep comparison use the resolved text, so
 * equal text stored under different ids still matches deeply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4
{
	public sealed class IfcText : IfcBase, IIfcInline, IEquatable<IIfcBase>, IIfcSimpleValue, IString
	{
		public readonly IfcId Value;
		public string String => Database.GetString(Value);
		public override IfcClassId ClassId() => IfcClassId.IfcText;
		public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcText;
		public string GetData => String;
		public static bool ValidData(IfcDatabase database, IfcId value)
		{
			return true;
		}

		/// <summary>
		/// Registration happens only after the private constructor has set Value, so the database
		/// never sees a half-built object; the content hash is taken from the id, not the text.
		/// </summary>
		internal IfcText(IfcDatabase db, IfcId ifcId, IfcId value) : this(db, ifcId, value, ImportIO.ContentHash(value))
		{
			this.AddToDatabase();
		}

		private IfcText(IfcDatabase db, IfcId ifcId, IfcId value, UInt32 contentHash) : base(db, ifcId, contentHash)
		{
			this.Value = value;
		}

		public static IfcText Spawn(IfcDatabase db, IfcId value)
		{
			var contentHash = ImportIO.ContentHash(value);
			// The probe has no database and a null id and is never added; it only carries Value
			// and its hash for the lookup, and a non-null result is read as holding at least one
			// id.
			var existing = db.ExistingIfcId(new IfcText(null, IfcId.Null, value, contentHash));
			if (existing != null)
				return (IfcText)db.GetObject(existing.First());
			// One below the smallest id in use cannot clash with any id already present, e.g. a
			// minimum of 1 gives 0.
			var s = new IfcText(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
			s.AddToDatabase();
			return s;
		}
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return new IfcId[] { Value };
		}
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var s = new IfcText(other, this.IfcId.IfcIdCopy(map), Value.IfcIdCopy(map));
		}
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target,
			Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// Without this guard an object reached twice in one copy would make Dictionary.Add
			// throw on the repeated key.
			if (!map.ContainsKey(this.IfcId))
			{
				var newValue = Value.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var newObj = IfcText.Spawn(target, newValue);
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
			return "IFCTEXT(" + obj.ToString() + ")";
		}
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}
		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcText t)
				return Value == t.Value;
			return false;
		}
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			// Hashes the resolved text so the result agrees with DeepEquals, which compares text
			// rather than ids.
			return String.ContentHash();
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns,
			IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item is IfcText itemT)
				return this.String == itemT.String;
			return false;
		}
	}
}
