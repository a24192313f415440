/*
 * Represents an electric voltage measure as one inline double in an IfcDatabase, reused whenever
 * an equal value is already stored. Spawn makes an unregistered probe for the lookup and registers
 * a new object only when nothing matches, giving it an id one below the database's minimum. All
 * comparison and hashing work on the double alone.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections;

namespace NotIfc.Ifc4x3Add2 {
	public sealed class IfcElectricVoltageMeasure : IfcBase, IIfcDerivedMeasureValue, IIfcInline, IReal {
		public readonly double Value;

		public override IfcClassId ClassId() {
			return IfcClassId.IfcElectricVoltageMeasure;
		}

		public Obtevia.MicroIfc.DefinedTypeEnum DefinedType {
			get {
				return Obtevia.MicroIfc.DefinedTypeEnum.IfcElectricVoltageMeasure;
			}
		}

		public double GetData {
			get {
				return Value;
			}
		}

		/// <summary>
		/// Returns true for any input, infinities and NaN included.
		/// </summary>
		public static bool ValidData(IfcDatabase database, double value) {
			return true;
		}

		/// <summary>
		/// Chains to the hashing constructor, then registers the object in db.
		/// </summary>
		private IfcElectricVoltageMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) {
			AddToDatabase();
		}

		private IfcElectricVoltageMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash)  {
			Value = value;
		}

		public static IfcElectricVoltageMeasure Spawn(IfcDatabase db, double value) {
			uint contentHash = ImportIO.ContentHash(value);
			var existing = db.ExistingIfcId(new IfcElectricVoltageMeasure(null, IfcId.Null, value, contentHash));
			if (existing != null) return (IfcElectricVoltageMeasure) db.GetObject(existing.First());
			// If MinIfcId() yields -12, the new voltage gets id -13.
			var ifc = new IfcElectricVoltageMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
			ifc.AddToDatabase();
			return ifc;
		}

		/// <summary>
		/// Nothing is referenced: the value is held directly, not by id.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			return Enumerable.Empty<IfcId>();
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			new IfcElectricVoltageMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
		}

		public override string ToString() {
			return "IFCELECTRICVOLTAGEMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		}

		public override bool SameData(IIfcBase item) {
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item) {
			if (item == null) return false;
			var that = item as IfcElectricVoltageMeasure;
			if (that == null) return false;
			// Uses double inequality, so NaN compares unequal to every value, itself included.
			if(Value != that.Value) return false;
			return true;
		}

		public override IEnumerable<IfcId> AddOnTo () {
			return Enumerable.Empty<IfcId> ();
		}

		/// <summary>
		/// ContentHash is enough, since there are no referenced objects to fold in.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			return ContentHash;
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			return SameContent(item);
		}
	}
}
