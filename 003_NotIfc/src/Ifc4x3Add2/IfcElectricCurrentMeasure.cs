/*
 * Keeps an electric current measure as one inline double in an IfcDatabase, typed as
 * IIfcMeasureValue rather than a derived measure. Spawn looks for an existing equal object through
 * an unregistered probe and returns it, or registers a new one under an id one below the database
 * minimum. Only the double matters for equality, hashing and copying.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections;

namespace NotIfc.Ifc4x3Add2 {
	public sealed class IfcElectricCurrentMeasure : IfcBase, IIfcMeasureValue, IIfcInline, IReal {
		public readonly double Value;

		public override IfcClassId ClassId() {
			return IfcClassId.IfcElectricCurrentMeasure;
		}

		public Obtevia.MicroIfc.DefinedTypeEnum DefinedType {
			get {
				return Obtevia.MicroIfc.DefinedTypeEnum.IfcElectricCurrentMeasure;
			}
		}

		public double GetData {
			get {
				return Value;
			}
		}

		/// <summary>
		/// No validation is done; any double passes.
		/// </summary>
		public static bool ValidData(IfcDatabase database, double value) {
			return true;
		}

		/// <summary>
		/// Registers as soon as it is built, unlike the four-argument constructor that Spawn uses
		/// for probes.
		/// </summary>
		private IfcElectricCurrentMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) {
			AddToDatabase();
		}

		private IfcElectricCurrentMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash)  {
			Value = value;
		}

		public static IfcElectricCurrentMeasure Spawn(IfcDatabase db, double value) {
			uint contentHash = ImportIO.ContentHash(value);
			var existing = db.ExistingIfcId(new IfcElectricCurrentMeasure(null, IfcId.Null, value, contentHash));
			// If several ids are returned, only the first is used.
			if (existing != null) return (IfcElectricCurrentMeasure) db.GetObject(existing.First());
			var ifc = new IfcElectricCurrentMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
			ifc.AddToDatabase();
			return ifc;
		}

		/// <summary>
		/// A plain number has no outgoing references to follow.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			return Enumerable.Empty<IfcId>();
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			new IfcElectricCurrentMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
		}

		public override string ToString() {
			return "IFCELECTRICCURRENTMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		}

		public override bool SameData(IIfcBase item) {
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item) {
			// Returns false for null or a different class before the values are compared.
			if (item == null) return false;
			var that = item as IfcElectricCurrentMeasure;
			if (that == null) return false;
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
		/// Delegates to SameContent; the add-on maps are not used.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			return SameContent(item);
		}
	}
}
