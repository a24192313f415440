/*
 * Stores a specific heat capacity as one immutable double in an IfcDatabase, readable through the
 * IReal and derived measure interfaces. Spawn first checks the database for an entry with the same
 * content and returns it if found; only then does it create and register a new one. No other ids
 * are referenced, so deep hashing and deep equality need nothing beyond the value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4x3Add2 {
	/// <summary>
	/// IFC4X3_ADD2 EXPRESS Type
	/// </summary>
	public sealed class IfcSpecificHeatCapacityMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal {
		public readonly double Value;
		public override IfcClassId ClassId() {
			return IfcClassId.IfcSpecificHeatCapacityMeasure;
		}
		public DefinedTypeEnum DefinedType {
			get { return DefinedTypeEnum.IfcSpecificHeatCapacityMeasure; }
		}
		public double GetData {
			get { return Value; }
		}

		/// <summary>
		/// Always true; neither the value nor the database is inspected.
		/// </summary>
		public static bool ValidData(IfcDatabase database, double value) => true;

		private IfcSpecificHeatCapacityMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) {
			AddToDatabase();
		}

		private IfcSpecificHeatCapacityMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) {
			Value = value;
		}

		public static IfcSpecificHeatCapacityMeasure Spawn(IfcDatabase db, double value) {
			var contentHash = ImportIO.ContentHash(value);
			var exists = db.ExistingIfcId(new IfcSpecificHeatCapacityMeasure(null, IfcId.Null, value, contentHash));
			if (exists != null) {
				// The cast throws InvalidCastException if the matched id belongs to an object of
				// another class.
				return (IfcSpecificHeatCapacityMeasure)db.GetObject(exists.First());
			}
			var newI = new IfcSpecificHeatCapacityMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
			// The four-argument constructor does not register, hence the explicit call before
			// returning.
			newI.AddToDatabase();
			return newI;
		}
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			return Enumerable.Empty<IfcId>();
		}
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			new IfcSpecificHeatCapacityMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
		}
		
		public override string ToString() {
			// The result is the upper-case type name with the formatted value in parentheses.
			return "IFCSPECIFICHEATCAPACITYMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		}

		public override bool SameData(IIfcBase item) {
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item) {
			return item is IfcSpecificHeatCapacityMeasure rRHS && Value == rRHS.Value;
		}

		public override IEnumerable<IfcId> AddOnTo() {
			return Enumerable.Empty<IfcId>();
		}
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			return ContentHash;
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			return SameContent(item);
		}

	}
}
