/*
 * Wraps one double as an inline pressure value that is interned per database. Spawn hashes the
 * value and passes an unregistered probe to db.ExistingIfcId. It builds and registers a new object
 * only when that lookup returns null. Equality, the content hash and the deep hash all rest on
 * Value alone, since the object references no other ids.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcPressureMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal
	{
		public readonly double Value;
		public override IfcClassId ClassId() => IfcClassId.IfcPressureMeasure;
		public Obtevia.MicroIfc.DefinedTypeEnum DefinedType => Obtevia.MicroIfc.DefinedTypeEnum.IfcPressureMeasure;

		public double GetData => Value;

		public static bool ValidData(IfcDatabase database, double value)
		{
			return true;
		}

		/// <summary>
		/// Used for copying: it chains to the four-argument constructor, then registers itself with
		/// AddToDatabase, so callers need not keep the reference.
		/// </summary>
		private IfcPressureMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }

		/// <summary>
		/// Builds the object without registering it; Spawn relies on this to make a lookup probe
		/// with a null database and IfcId.Null.
		/// </summary>
		private IfcPressureMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) { Value = value; }
		public static IfcPressureMeasure Spawn(IfcDatabase db, double value)
		{
			uint contentHash = ImportIO.ContentHash(value);
			IEnumerable<IfcId> Existing = db.ExistingIfcId(new IfcPressureMeasure(null, IfcId.Null, value, contentHash));
			if (Existing != null)
				return (IfcPressureMeasure) db.GetObject(Existing.First());
			// With no match, the new id is db.MinIfcId() minus one, so a minimum of -4 gives -5.
			IfcPressureMeasure result = new IfcPressureMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
			result.AddToDatabase();
			return result;
		}
		public override IEnumerable<IfcId> ReferencedIfcIds() { return Enumerable.Empty<IfcId>(); }
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			new IfcPressureMeasure(other, IfcId.IfcIdCopy(map), Value);
		}
		public override string ToString()
		{
			return "IFCPRESSUREMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		}
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}
		public override bool SameContent(IIfcBase item)
		{
			if (item == null) return false;
			IfcPressureMeasure casted = item as IfcPressureMeasure;
			if (casted == null) return false;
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
