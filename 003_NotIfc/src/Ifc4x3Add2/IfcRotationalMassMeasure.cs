/*
 * Holds one double as an inline rotational mass value, interned per database through Spawn. The
 * value is hashed and an unregistered probe is passed to db.ExistingIfcId. Either the first
 * matching object is returned, or a new one is created with an id one below db.MinIfcId() and
 * added. Comparisons and hashes use only Value.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcRotationalMassMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal
	{
		public readonly double Value;
		public override IfcClassId ClassId() => IfcClassId.IfcRotationalMassMeasure;
		public Obtevia.MicroIfc.DefinedTypeEnum DefinedType => Obtevia.MicroIfc.DefinedTypeEnum.IfcRotationalMassMeasure;

		public double GetData => Value;

		public static bool ValidData(IfcDatabase database, double value)
		{
			return true;
		}

		/// <summary>
		/// Registers only after the chained constructor has set Value; AddCopyTo depends on this to
		/// add the copy to the target database.
		/// </summary>
		private IfcRotationalMassMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }

		private IfcRotationalMassMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) { Value = value; }
		public static IfcRotationalMassMeasure Spawn(IfcDatabase db, double value)
		{
			uint contentHash = ImportIO.ContentHash(value);
			// A null result leads to creating a new object below.
			IEnumerable<IfcId> Existing = db.ExistingIfcId(new IfcRotationalMassMeasure(null, IfcId.Null, value, contentHash));
			if (Existing != null)
				return (IfcRotationalMassMeasure) db.GetObject(Existing.First());
			IfcRotationalMassMeasure result = new IfcRotationalMassMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
			result.AddToDatabase();
			return result;
		}
		public override IEnumerable<IfcId> ReferencedIfcIds() { return Enumerable.Empty<IfcId>(); }
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			new IfcRotationalMassMeasure(other, IfcId.IfcIdCopy(map), Value);
		}
		public override string ToString()
		{
			// Prints the value wrapped in IFCROTATIONALMASSMEASURE(...), formatted by
			// ImportIO.ToIfcString.
			return "IFCROTATIONALMASSMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		}
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}
		public override bool SameContent(IIfcBase item)
		{
			if (item == null) return false;
			IfcRotationalMassMeasure casted = item as IfcRotationalMassMeasure;
			if (casted == null) return false;
			if (Value != casted.Value) return false;
			return true;
		}
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
		/// <summary>
		/// With no referenced ids, the deep hash equals the content hash computed from Value.
		/// </summary>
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
