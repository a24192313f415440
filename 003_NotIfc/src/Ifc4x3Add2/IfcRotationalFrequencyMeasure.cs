/*
 * Keeps one double as an inline rotational frequency value and reuses an existing object when
 * Spawn finds a match through db.ExistingIfcId. New objects get an id one below db.MinIfcId() and
 * are registered with AddToDatabase. Copies are built in another database and register themselves.
 * Equality and both hashes depend only on Value.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcRotationalFrequencyMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal
	{
		public readonly double Value;
		public override IfcClassId ClassId() => IfcClassId.IfcRotationalFrequencyMeasure;
		public Obtevia.MicroIfc.DefinedTypeEnum DefinedType => Obtevia.MicroIfc.DefinedTypeEnum.IfcRotationalFrequencyMeasure;

		public double GetData => Value;

		public static bool ValidData(IfcDatabase database, double value)
		{
			return true;
		}

		private IfcRotationalFrequencyMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }

		private IfcRotationalFrequencyMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) { Value = value; }
		public static IfcRotationalFrequencyMeasure Spawn(IfcDatabase db, double value)
		{
			// Computed once and passed on, so the probe and the new object carry the same hash.
			uint contentHash = ImportIO.ContentHash(value);
			IEnumerable<IfcId> Existing = db.ExistingIfcId(new IfcRotationalFrequencyMeasure(null, IfcId.Null, value, contentHash));
			if (Existing != null)
				return (IfcRotationalFrequencyMeasure) db.GetObject(Existing.First());
			IfcRotationalFrequencyMeasure result = new IfcRotationalFrequencyMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
			result.AddToDatabase();
			return result;
		}
		/// <summary>
		/// Has no references, so nothing needs remapping when copying.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() { return Enumerable.Empty<IfcId>(); }
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			new IfcRotationalFrequencyMeasure(other, IfcId.IfcIdCopy(map), Value);
		}
		public override string ToString()
		{
			return "IFCROTATIONALFREQUENCYMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		}
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}
		public override bool SameContent(IIfcBase item)
		{
			if (item == null) return false;
			IfcRotationalFrequencyMeasure casted = item as IfcRotationalFrequencyMeasure;
			if (casted == null) return false;
			// NaN compares unequal to everything, and 0.0 equals -0.0.
			if (Value != casted.Value) return false;
			return true;
		}
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			// Both parameters are ignored; the stored content hash serves as the deep hash.
			return ContentHash;
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			// Cross-database comparison is just SameContent, since no nested ids exist.
			return SameContent(item);
		}
	}
}
