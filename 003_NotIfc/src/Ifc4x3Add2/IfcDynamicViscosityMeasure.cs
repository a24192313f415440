/*
 * Wraps one double as a dynamic viscosity measure stored inline in an IfcDatabase and deduplicated
 * by value. Spawn probes the database with an unregistered instance and either returns the
 * matching object or registers a new one. Comparison, hashing and copying depend only on the
 * double, since the measure references no other object.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections;

namespace NotIfc.Ifc4x3Add2 {
	public sealed class IfcDynamicViscosityMeasure : IfcBase, IIfcDerivedMeasureValue, IIfcInline, IReal {
		public readonly double Value;

		public override IfcClassId ClassId() {
			return IfcClassId.IfcDynamicViscosityMeasure;
		}

		public Obtevia.MicroIfc.DefinedTypeEnum DefinedType {
			get {
				return Obtevia.MicroIfc.DefinedTypeEnum.IfcDynamicViscosityMeasure;
			}
		}

		public double GetData {
			get {
				return Value;
			}
		}

		/// <summary>
		/// Accepts every double, NaN and infinities included; the database is not consulted.
		/// </summary>
		public static bool ValidData(IfcDatabase database, double value) {
			return true;
		}

		private IfcDynamicViscosityMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) {
			AddToDatabase();
		}

		/// <summary>
		/// Leaves the object unregistered, which lets Spawn build a lookup probe with a null
		/// database.
		/// </summary>
		private IfcDynamicViscosityMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash)  {
			Value = value;
		}

		public static IfcDynamicViscosityMeasure Spawn(IfcDatabase db, double value) {
			uint contentHash = ImportIO.ContentHash(value);
			var existing = db.ExistingIfcId(new IfcDynamicViscosityMeasure(null, IfcId.Null, value, contentHash));
			if (existing != null) return (IfcDynamicViscosityMeasure) db.GetObject(existing.First());
			// Fresh ids count down: if MinIfcId() returns -5, this object gets -6.
			var ifc = new IfcDynamicViscosityMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
			ifc.AddToDatabase();
			return ifc;
		}

		public override IEnumerable<IfcId> ReferencedIfcIds() {
			return Enumerable.Empty<IfcId>();
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			// The three-argument constructor registers the copy in other, under the id taken from
			// IfcIdCopy over map.
			new IfcDynamicViscosityMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
		}

		public override string ToString() {
			return "IFCDYNAMICVISCOSITYMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		}

		public override bool SameData(IIfcBase item) {
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item) {
			if (item == null) return false;
			var that = item as IfcDynamicViscosityMeasure;
			if (that == null) return false;
			// Double inequality: a NaN value never matches, not even itself.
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
