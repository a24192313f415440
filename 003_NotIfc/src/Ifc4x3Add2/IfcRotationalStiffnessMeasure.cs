/*
 * Wraps one double as an inline rotational stiffness value that can also stand in the rotational
 * stiffness select. Spawn interns it per database: it hashes the value and asks ExistingIfcId
 * about a probe without database or id. It then returns the first match or registers a new object
 * with id db.MinIfcId() minus one. Copies, comparisons and hashes use only Value.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcRotationalStiffnessMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal, IIfcRotationalStiffnessSelect
	{
		public readonly double Value;
		public override IfcClassId ClassId() => IfcClassId.IfcRotationalStiffnessMeasure;
		public Obtevia.MicroIfc.DefinedTypeEnum DefinedType => Obtevia.MicroIfc.DefinedTypeEnum.IfcRotationalStiffnessMeasure;

		public double GetData => Value;

		/// <summary>
		/// No range check: any double, negative or NaN, is accepted.
		/// </summary>
		public static bool ValidData(IfcDatabase database, double value)
		{
			return true;
		}

		private IfcRotationalStiffnessMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }

		private IfcRotationalStiffnessMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) { Value = value; }
		public static IfcRotationalStiffnessMeasure Spawn(IfcDatabase db, double value)
		{
			uint contentHash = ImportIO.ContentHash(value);
			IEnumerable<IfcId> Existing = db.ExistingIfcId(new IfcRotationalStiffnessMeasure(null, IfcId.Null, value, contentHash));
			if (Existing != null)
				return (IfcRotationalStiffnessMeasure) db.GetObject(Existing.First());
			// If db.MinIfcId() returns -2, the new object gets -3.
			IfcRotationalStiffnessMeasure result = new IfcRotationalStiffnessMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
			result.AddToDatabase();
			return result;
		}
		/// <summary>
		/// Returns an empty sequence, never null.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() { return Enumerable.Empty<IfcId>(); }
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			new IfcRotationalStiffnessMeasure(other, IfcId.IfcIdCopy(map), Value);
		}
		public override string ToString()
		{
			return "IFCROTATIONALSTIFFNESSMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		}
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}
		public override bool SameContent(IIfcBase item)
		{
			if (item == null) return false;
			IfcRotationalStiffnessMeasure casted = item as IfcRotationalStiffnessMeasure;
			if (casted == null) return false;
			// Exact double comparison, so values 1e-9 apart count as different and NaN never
			// matches.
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
			// Same-value objects in different databases compare equal because only Value is
			// checked.
			return SameContent(item);
		}
	}
}
