/*
 * Wraps a sound pressure level as a single immutable double stored in an IfcDatabase. Spawn
 * returns an existing entry with equal content when the database reports one; otherwise it
 * registers a new instance under an id one below the database minimum. The class holds no
 * references, so AddOnTo and ReferencedIfcIds are empty, and DeepHash and DeepEquals fall back to
 * content.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4x3Add2 {
	/// <summary>
	/// IFC4X3_ADD2 EXPRESS Type
	/// </summary>
	public sealed class IfcSoundPressureLevelMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal {
		public readonly double Value;
		public override IfcClassId ClassId() {
			return IfcClassId.IfcSoundPressureLevelMeasure;
		}
		public DefinedTypeEnum DefinedType {
			get { return DefinedTypeEnum.IfcSoundPressureLevelMeasure; }
		}
		public double GetData {
			get { return Value; }
		}

		/// <summary>
		/// No range check: any double is accepted, and the database is ignored.
		/// </summary>
		public static bool ValidData(IfcDatabase database, double value) => true;

		private IfcSoundPressureLevelMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) {
			AddToDatabase();
		}

		private IfcSoundPressureLevelMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) {
			Value = value;
		}

		public static IfcSoundPressureLevelMeasure Spawn(IfcDatabase db, double value) {
			var contentHash = ImportIO.ContentHash(value);
			// The probe goes through the non-registering constructor, so looking up a value does
			// not itself add it.
			var exists = db.ExistingIfcId(new IfcSoundPressureLevelMeasure(null, IfcId.Null, value, contentHash));
			if (exists != null) {
				return (IfcSoundPressureLevelMeasure)db.GetObject(exists.First());
			}
			var newI = new IfcSoundPressureLevelMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
			newI.AddToDatabase();
			return newI;
		}
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			return Enumerable.Empty<IfcId>();
		}
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			new IfcSoundPressureLevelMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
		}
		
		public override string ToString() {
			return "IFCSOUNDPRESSURELEVELMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		}

		public override bool SameData(IIfcBase item) {
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item) {
			// The pattern match fails for other measure types, so an IfcSoundPowerLevelMeasure
			// holding the same number does not match.
			return item is IfcSoundPressureLevelMeasure rRHS && Value == rRHS.Value;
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
