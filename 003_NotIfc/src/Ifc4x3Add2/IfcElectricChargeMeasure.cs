/*
 * Holds an electric charge measure as a single inline double in an IfcDatabase, reusing an
 * existing object when an equal one is already stored. Spawn computes the content hash, probes
 * with a detached instance, and otherwise registers a new object under an id one below the current
 * minimum. All comparisons and hashes use only the double.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections;

namespace NotIfc.Ifc4x3Add2 {
	public sealed class IfcElectricChargeMeasure : IfcBase, IIfcDerivedMeasureValue, IIfcInline, IReal {
		public readonly double Value;

		public override IfcClassId ClassId() {
			return IfcClassId.IfcElectricChargeMeasure;
		}

		public Obtevia.MicroIfc.DefinedTypeEnum DefinedType {
			get {
				return Obtevia.MicroIfc.DefinedTypeEnum.IfcElectricChargeMeasure;
			}
		}

		public double GetData {
			get {
				return Value;
			}
		}

		/// <summary>
		/// Performs no check, so any double is valid.
		/// </summary>
		public static bool ValidData(IfcDatabase database, double value) {
			return true;
		}

		/// <summary>
		/// Used when copying: computes the hash from value, then adds the object to db.
		/// </summary>
		private IfcElectricChargeMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) {
			AddToDatabase();
		}

		private IfcElectricChargeMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash)  {
			Value = value;
		}

		public static IfcElectricChargeMeasure Spawn(IfcDatabase db, double value) {
			uint contentHash = ImportIO.ContentHash(value);
			// The probe has no database and IfcId.Null, so it serves only the lookup.
			var existing = db.ExistingIfcId(new IfcElectricChargeMeasure(null, IfcId.Null, value, contentHash));
			if (existing != null) return (IfcElectricChargeMeasure) db.GetObject(existing.First());
			var ifc = new IfcElectricChargeMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
			ifc.AddToDatabase();
			return ifc;
		}

		public override IEnumerable<IfcId> ReferencedIfcIds() {
			return Enumerable.Empty<IfcId>();
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			new IfcElectricChargeMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
		}

		/// <summary>
		/// Puts the type keyword around the value as formatted by ImportIO.ToIfcString.
		/// </summary>
		public override string ToString() {
			return "IFCELECTRICCHARGEMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		}

		/// <summary>
		/// Plain and content comparison are the same for a lone value.
		/// </summary>
		public override bool SameData(IIfcBase item) {
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item) {
			if (item == null) return false;
			var that = item as IfcElectricChargeMeasure;
			if (that == null) return false;
			if(Value != that.Value) return false;
			return true;
		}

		public override IEnumerable<IfcId> AddOnTo () {
			return Enumerable.Empty<IfcId> ();
		}

		/// <summary>
		/// With no references, the deep hash is just ContentHash.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			return ContentHash;
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			return SameContent(item);
		}
	}
}
