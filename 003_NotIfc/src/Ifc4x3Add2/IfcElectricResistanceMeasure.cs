/*
 * Models an electric resistance measure as a single double kept inline in an IfcDatabase and
 * deduplicated by content. Spawn hashes the value, checks the database with a detached probe, and
 * either returns the existing object or registers a new one under the next lower id. Hashing,
 * equality and copying depend only on this double.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections;

namespace NotIfc.Ifc4x3Add2 {
	public sealed class IfcElectricResistanceMeasure : IfcBase, IIfcDerivedMeasureValue, IIfcInline, IReal {
		public readonly double Value;

		public override IfcClassId ClassId() {
			return IfcClassId.IfcElectricResistanceMeasure;
		}

		public Obtevia.MicroIfc.DefinedTypeEnum DefinedType {
			get {
				return Obtevia.MicroIfc.DefinedTypeEnum.IfcElectricResistanceMeasure;
			}
		}

		public double GetData {
			get {
				return Value;
			}
		}

		/// <summary>
		/// Every double is accepted, and the database goes unused.
		/// </summary>
		public static bool ValidData(IfcDatabase database, double value) {
			return true;
		}

		private IfcElectricResistanceMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) {
			AddToDatabase();
		}

		/// <summary>
		/// Stores the value without registering, so Spawn must add the new object to the database
		/// itself.
		/// </summary>
		private IfcElectricResistanceMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash)  {
			Value = value;
		}

		public static IfcElectricResistanceMeasure Spawn(IfcDatabase db, double value) {
			uint contentHash = ImportIO.ContentHash(value);
			// The probe is given the same precomputed hash as the object created below.
			var existing = db.ExistingIfcId(new IfcElectricResistanceMeasure(null, IfcId.Null, value, contentHash));
			if (existing != null) return (IfcElectricResistanceMeasure) db.GetObject(existing.First());
			var ifc = new IfcElectricResistanceMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
			ifc.AddToDatabase();
			return ifc;
		}

		public override IEnumerable<IfcId> ReferencedIfcIds() {
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// The copy keeps Value and gets its id from IfcIdCopy over map.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			new IfcElectricResistanceMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
		}

		public override string ToString() {
			return "IFCELECTRICRESISTANCEMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		}

		public override bool SameData(IIfcBase item) {
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item) {
			if (item == null) return false;
			var that = item as IfcElectricResistanceMeasure;
			if (that == null) return false;
			// Any numeric difference, however small, makes the objects differ; NaN never matches.
			if(Value != that.Value) return false;
			return true;
		}

		public override IEnumerable<IfcId> AddOnTo () {
			return Enumerable.Empty<IfcId> ();
		}

		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			return ContentHash;
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			return SameContent(item);
		}
	}
}
