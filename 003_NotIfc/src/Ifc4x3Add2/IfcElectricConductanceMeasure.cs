/*
 * Stores an electric conductance measure as one inline double in an IfcDatabase, deduplicated by
 * value. Spawn first searches the database with an unregistered instance and returns any object
 * found; otherwise it creates one with an id just below the database minimum and registers it. The
 * double is the sole input to equality, hashing, copying and text output.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections;

namespace NotIfc.Ifc4x3Add2 {
	public sealed class IfcElectricConductanceMeasure : IfcBase, IIfcDerivedMeasureValue, IIfcInline, IReal {
		public readonly double Value;

		public override IfcClassId ClassId() {
			return IfcClassId.IfcElectricConductanceMeasure;
		}

		public Obtevia.MicroIfc.DefinedTypeEnum DefinedType {
			get {
				return Obtevia.MicroIfc.DefinedTypeEnum.IfcElectricConductanceMeasure;
			}
		}

		public double GetData {
			get {
				return Value;
			}
		}

		/// <summary>
		/// Always true: the measure places no range on its value.
		/// </summary>
		public static bool ValidData(IfcDatabase database, double value) {
			return true;
		}

		private IfcElectricConductanceMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) {
			AddToDatabase();
		}

		/// <summary>
		/// The hash is passed in, so Spawn computes it once for both the probe and the result.
		/// </summary>
		private IfcElectricConductanceMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash)  {
			Value = value;
		}

		public static IfcElectricConductanceMeasure Spawn(IfcDatabase db, double value) {
			uint contentHash = ImportIO.ContentHash(value);
			var existing = db.ExistingIfcId(new IfcElectricConductanceMeasure(null, IfcId.Null, value, contentHash));
			if (existing != null) return (IfcElectricConductanceMeasure) db.GetObject(existing.First());
			// Example: with MinIfcId() at 0, the new object receives id -1.
			var ifc = new IfcElectricConductanceMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
			ifc.AddToDatabase();
			return ifc;
		}

		public override IEnumerable<IfcId> ReferencedIfcIds() {
			return Enumerable.Empty<IfcId>();
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			new IfcElectricConductanceMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
		}

		public override string ToString() {
			return "IFCELECTRICCONDUCTANCEMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		}

		public override bool SameData(IIfcBase item) {
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item) {
			if (item == null) return false;
			var that = item as IfcElectricConductanceMeasure;
			if (that == null) return false;
			// Exact comparison: 0.0 and -0.0 count as equal, while NaN never does.
			if(Value != that.Value) return false;
			return true;
		}

		public override IEnumerable<IfcId> AddOnTo () {
			return Enumerable.Empty<IfcId> ();
		}

		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			return ContentHash;
		}

		/// <summary>
		/// Deep equality reduces to content equality because there is nothing nested to compare.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			return SameContent(item);
		}
	}
}
