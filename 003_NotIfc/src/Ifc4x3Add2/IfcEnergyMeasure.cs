/*
 * Holds an energy measure as a single double stored inline in an IfcDatabase and deduplicated by
 * value. Spawn probes with a detached instance and returns any match it finds, or else registers a
 * fresh object one id below the database minimum. The double drives all equality, hashing and text
 * output.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections;

namespace NotIfc.Ifc4x3Add2 {
	public sealed class IfcEnergyMeasure : IfcBase, IIfcDerivedMeasureValue, IIfcInline, IReal {
		public readonly double Value;

		public override IfcClassId ClassId() {
			return IfcClassId.IfcEnergyMeasure;
		}

		public Obtevia.MicroIfc.DefinedTypeEnum DefinedType {
			get {
				return Obtevia.MicroIfc.DefinedTypeEnum.IfcEnergyMeasure;
			}
		}

		public double GetData {
			get {
				return Value;
			}
		}

		/// <summary>
		/// No range or sign check; any double is valid.
		/// </summary>
		public static bool ValidData(IfcDatabase database, double value) {
			return true;
		}

		private IfcEnergyMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) {
			AddToDatabase();
		}

		/// <summary>
		/// The caller supplies the hash, and the object is not added to db here.
		/// </summary>
		private IfcEnergyMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash)  {
			Value = value;
		}

		public static IfcEnergyMeasure Spawn(IfcDatabase db, double value) {
			uint contentHash = ImportIO.ContentHash(value);
			var existing = db.ExistingIfcId(new IfcEnergyMeasure(null, IfcId.Null, value, contentHash));
			// Existing objects win: a value already stored is returned rather than duplicated.
			if (existing != null) return (IfcEnergyMeasure) db.GetObject(existing.First());
			var ifc = new IfcEnergyMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
			ifc.AddToDatabase();
			return ifc;
		}

		public override IEnumerable<IfcId> ReferencedIfcIds() {
			return Enumerable.Empty<IfcId>();
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			new IfcEnergyMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
		}

		/// <summary>
		/// Produces IFCENERGYMEASURE(...), with the number formatted by ImportIO.ToIfcString.
		/// </summary>
		public override string ToString() {
			return "IFCENERGYMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		}

		public override bool SameData(IIfcBase item) {
			return SameContent(item);
		}

		/// <summary>
		/// Null, other classes and different values all return false.
		/// </summary>
		public override bool SameContent(IIfcBase item) {
			if (item == null) return false;
			var that = item as IfcEnergyMeasure;
			if (that == null) return false;
			if(Value != that.Value) return false;
			return true;
		}

		public override IEnumerable<IfcId> AddOnTo () {
			return Enumerable.Empty<IfcId> ();
		}

		/// <summary>
		/// Ignores both add-on arguments and returns the stored hash.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			return ContentHash;
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			return SameContent(item);
		}
	}
}
