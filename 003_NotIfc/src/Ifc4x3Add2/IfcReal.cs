/*
 * Wraps one double as a plain inline real value, interned per database. Spawn hashes the value and
 * checks the database for a matching object, returning the first match or else creating and
 * registering a new object. All comparison and hashing uses only Value.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcReal : IfcBase, IIfcInline, IIfcSimpleValue, IReal
	{
		public readonly double Value;
		public override IfcClassId ClassId() => IfcClassId.IfcReal;
		public Obtevia.MicroIfc.DefinedTypeEnum DefinedType => Obtevia.MicroIfc.DefinedTypeEnum.IfcReal;

		public double GetData => Value;

		public static bool ValidData(IfcDatabase database, double value)
		{
			return true;
		}

		private IfcReal(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }

		private IfcReal(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) { Value = value; }
		public static IfcReal Spawn(IfcDatabase db, double value)
		{
			uint contentHash = ImportIO.ContentHash(value);
			// Asks the database about a throwaway object that carries the hash but has no database
			// or id.
			IEnumerable<IfcId> Existing = db.ExistingIfcId(new IfcReal(null, IfcId.Null, value, contentHash));
			if (Existing != null)
				return (IfcReal) db.GetObject(Existing.First());
			// The new id is one below db.MinIfcId(), e.g. -7 becomes -8.
			IfcReal result = new IfcReal(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
			result.AddToDatabase();
			return result;
		}
		public override IEnumerable<IfcId> ReferencedIfcIds() { return Enumerable.Empty<IfcId>(); }
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			new IfcReal(other, IfcId.IfcIdCopy(map), Value);
		}
		public override string ToString()
		{
			// Output looks like IFCREAL(value), with the number formatted by ImportIO.ToIfcString.
			return "IFCREAL(" + ImportIO.ToIfcString(Value) + ")";
		}
		public override bool SameData(IIfcBase item)
		{
			// SameData and SameContent agree because the value has no other parts.
			return SameContent(item);
		}
		public override bool SameContent(IIfcBase item)
		{
			if (item == null) return false;
			IfcReal casted = item as IfcReal;
			if (casted == null) return false;
			// Exact double comparison; NaN values never match.
			if (Value != casted.Value) return false;
			return true;
		}
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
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
