/*
 * Represents a ratio as one double that is interned per database, and also serves as a size select
 * and a time-or-ratio select. Spawn looks up a matching object by content hash. It creates a new
 * one, with an id one below db.MinIfcId(), only when the lookup returns null. Its equality and
 * hashes depend on Value alone.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcRatioMeasure : IfcBase, IIfcInline, IIfcMeasureValue, IReal, IIfcSizeSelect, IIfcTimeOrRatioSelect
	{
		public readonly double Value;
		public override IfcClassId ClassId() => IfcClassId.IfcRatioMeasure;
		public Obtevia.MicroIfc.DefinedTypeEnum DefinedType => Obtevia.MicroIfc.DefinedTypeEnum.IfcRatioMeasure;

		public double GetData => Value;

		public static bool ValidData(IfcDatabase database, double value)
		{
			return true;
		}

		/// <summary>
		/// Chains to the four-argument constructor first, so Value and the hash are set before
		/// AddToDatabase registers the object.
		/// </summary>
		private IfcRatioMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }

		private IfcRatioMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) { Value = value; }
		public static IfcRatioMeasure Spawn(IfcDatabase db, double value)
		{
			uint contentHash = ImportIO.ContentHash(value);
			IEnumerable<IfcId> Existing = db.ExistingIfcId(new IfcRatioMeasure(null, IfcId.Null, value, contentHash));
			if (Existing != null)
				return (IfcRatioMeasure) db.GetObject(Existing.First());
			IfcRatioMeasure result = new IfcRatioMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
			result.AddToDatabase();
			return result;
		}
		public override IEnumerable<IfcId> ReferencedIfcIds() { return Enumerable.Empty<IfcId>(); }
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// The new object registers itself in other; the reference is not kept.
			new IfcRatioMeasure(other, IfcId.IfcIdCopy(map), Value);
		}
		public override string ToString()
		{
			return "IFCRATIOMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		}
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}
		public override bool SameContent(IIfcBase item)
		{
			if (item == null) return false;
			IfcRatioMeasure casted = item as IfcRatioMeasure;
			if (casted == null) return false;
			if (Value != casted.Value) return false;
			return true;
		}
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			return ContentHash;
		}
		/// <summary>
		/// Delegates to SameContent because a ratio has no nested references to compare.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			return SameContent(item);
		}
	}
}
