/*
 * Stores a single double as an inline radioactivity value and interns it per database. Spawn
 * computes the content hash and builds an unregistered probe to ask ExistingIfcId for a match. It
 * then either returns the first match or registers a new object; copying, printing and every
 * comparison read only Value.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcRadioActivityMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal
	{
		public readonly double Value;
		public override IfcClassId ClassId() => IfcClassId.IfcRadioActivityMeasure;
		public Obtevia.MicroIfc.DefinedTypeEnum DefinedType => Obtevia.MicroIfc.DefinedTypeEnum.IfcRadioActivityMeasure;

		public double GetData => Value;

		/// <summary>
		/// Accepts any double, including NaN and infinities.
		/// </summary>
		public static bool ValidData(IfcDatabase database, double value)
		{
			return true;
		}

		private IfcRadioActivityMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }

		private IfcRadioActivityMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) { Value = value; }
		public static IfcRadioActivityMeasure Spawn(IfcDatabase db, double value)
		{
			uint contentHash = ImportIO.ContentHash(value);
			// The probe uses the four-argument constructor, which does not call AddToDatabase, so
			// the lookup adds nothing to the database.
			IEnumerable<IfcId> Existing = db.ExistingIfcId(new IfcRadioActivityMeasure(null, IfcId.Null, value, contentHash));
			if (Existing != null)
				return (IfcRadioActivityMeasure) db.GetObject(Existing.First());
			IfcRadioActivityMeasure result = new IfcRadioActivityMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
			result.AddToDatabase();
			return result;
		}
		public override IEnumerable<IfcId> ReferencedIfcIds() { return Enumerable.Empty<IfcId>(); }
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			new IfcRadioActivityMeasure(other, IfcId.IfcIdCopy(map), Value);
		}
		public override string ToString()
		{
			return "IFCRADIOACTIVITYMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		}
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}
		public override bool SameContent(IIfcBase item)
		{
			if (item == null) return false;
			IfcRadioActivityMeasure casted = item as IfcRadioActivityMeasure;
			if (casted == null) return false;
			// Plain double comparison: NaN never equals even itself, while 0.0 and -0.0 count as
			// equal.
			if (Value != casted.Value) return false;
			return true;
		}
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
		/// <summary>
		/// No referenced ids exist, so the add-on map and flag are ignored and the content hash
		/// computed at construction is returned.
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
