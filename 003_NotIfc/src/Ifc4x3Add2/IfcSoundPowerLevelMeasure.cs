/*
 * Keeps one double as an immutable sound power level entry in an IfcDatabase. Creation goes
 * through Spawn, which computes ImportIO.ContentHash of the value, asks the database for an entry
 * with equal content and hands that back. It registers a new instance only when none is found. The
 * stored hash serves DeepHash directly, and SameContent compares type and value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4x3Add2 {
	/// <summary>
	/// IFC4X3_ADD2 EXPRESS Type
	/// </summary>
	public sealed class IfcSoundPowerLevelMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal {
		public readonly double Value;
		public override IfcClassId ClassId() {
			return IfcClassId.IfcSoundPowerLevelMeasure;
		}
		public DefinedTypeEnum DefinedType {
			get { return DefinedTypeEnum.IfcSoundPowerLevelMeasure; }
		}
		public double GetData {
			get { return Value; }
		}

		public static bool ValidData(IfcDatabase database, double value) => true;

		/// <summary>
		/// AddToDatabase runs after the chained constructor has set Value, so the entry is complete
		/// when it is registered.
		/// </summary>
		private IfcSoundPowerLevelMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) {
			AddToDatabase();
		}

		private IfcSoundPowerLevelMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) {
			Value = value;
		}

		public static IfcSoundPowerLevelMeasure Spawn(IfcDatabase db, double value) {
			var contentHash = ImportIO.ContentHash(value);
			var exists = db.ExistingIfcId(new IfcSoundPowerLevelMeasure(null, IfcId.Null, value, contentHash));
			if (exists != null) {
				return (IfcSoundPowerLevelMeasure)db.GetObject(exists.First());
			}
			// Spawn creates with the four-argument constructor, so it must register explicitly
			// here.
			var newI = new IfcSoundPowerLevelMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
			newI.AddToDatabase();
			return newI;
		}
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			// Empty because the entry holds only a double.
			return Enumerable.Empty<IfcId>();
		}
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			new IfcSoundPowerLevelMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
		}
		
		public override string ToString() {
			return "IFCSOUNDPOWERLEVELMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		}

		public override bool SameData(IIfcBase item) {
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item) {
			return item is IfcSoundPowerLevelMeasure rRHS && Value == rRHS.Value;
		}

		public override IEnumerable<IfcId> AddOnTo() {
			return Enumerable.Empty<IfcId>();
		}
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			return ContentHash;
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			// The add-on maps and the flag are unused; two entries are deep-equal exactly when
			// SameContent holds.
			return SameContent(item);
		}

	}
}
