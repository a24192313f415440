/*
 * Represents an electric capacitance measure as one double held inline in an IfcDatabase, with
 * duplicates collapsed by content. Spawn hashes the value once, looks for an equal object through
 * an unregistered probe, and registers a new instance only when none is found. The value alone
 * drives equality, hashing and output.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections;

namespace NotIfc.Ifc4x3Add2 {
	public sealed class IfcElectricCapacitanceMeasure : IfcBase, IIfcDerivedMeasureValue, IIfcInline, IReal {
		public readonly double Value;

		public override IfcClassId ClassId() {
			return IfcClassId.IfcElectricCapacitanceMeasure;
		}

		public Obtevia.MicroIfc.DefinedTypeEnum DefinedType {
			get {
				return Obtevia.MicroIfc.DefinedTypeEnum.IfcElectricCapacitanceMeasure;
			}
		}

		public double GetData {
			get {
				return Value;
			}
		}

		public static bool ValidData(IfcDatabase database, double value) {
			return true;
		}

		/// <summary>
		/// Hashes the value and registers at once; in this class only AddCopyTo calls this
		/// constructor.
		/// </summary>
		private IfcElectricCapacitanceMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) {
			AddToDatabase();
		}

		private IfcElectricCapacitanceMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash)  {
			Value = value;
		}

		public static IfcElectricCapacitanceMeasure Spawn(IfcDatabase db, double value) {
			uint contentHash = ImportIO.ContentHash(value);
			var existing = db.ExistingIfcId(new IfcElectricCapacitanceMeasure(null, IfcId.Null, value, contentHash));
			// On a hit, the object for the first returned id is cast back to this type and no
			// second copy is stored.
			if (existing != null) return (IfcElectricCapacitanceMeasure) db.GetObject(existing.First());
			var ifc = new IfcElectricCapacitanceMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
			ifc.AddToDatabase();
			return ifc;
		}

		/// <summary>
		/// Empty, because a raw double links to no other object.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			return Enumerable.Empty<IfcId>();
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			new IfcElectricCapacitanceMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
		}

		public override string ToString() {
			return "IFCELECTRICCAPACITANCEMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		}

		public override bool SameData(IIfcBase item) {
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item) {
			// Null and objects of any other class never match, even when they carry an equal
			// number.
			if (item == null) return false;
			var that = item as IfcElectricCapacitanceMeasure;
			if (that == null) return false;
			if(Value != that.Value) return false;
			return true;
		}

		public override IEnumerable<IfcId> AddOnTo () {
			return Enumerable.Empty<IfcId> ();
		}

		/// <summary>
		/// Returns the hash fixed at construction; the add-on arguments play no part.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			return ContentHash;
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			return SameContent(item);
		}
	}
}
