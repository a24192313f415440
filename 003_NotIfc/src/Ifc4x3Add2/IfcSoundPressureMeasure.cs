/*
 * Represents a sound pressure as one read-only double entry of an IfcDatabase. New entries come
 * from Spawn, which reuses a content-equal entry when the database finds one and otherwise adds a
 * fresh instance. AddCopyTo clones the value into a second database under a mapped id. Hashing and
 * equality rely only on ContentHash, the type and Value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4x3Add2 {
	/// <summary>
	/// IFC4X3_ADD2 EXPRESS Type
	/// </summary>
	public sealed class IfcSoundPressureMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal {
		public readonly double Value;
		public override IfcClassId ClassId() {
			return IfcClassId.IfcSoundPressureMeasure;
		}
		public DefinedTypeEnum DefinedType {
			get { return DefinedTypeEnum.IfcSoundPressureMeasure; }
		}
		public double GetData {
			get { return Value; }
		}

		public static bool ValidData(IfcDatabase database, double value) => true;

		private IfcSoundPressureMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) {
			AddToDatabase();
		}

		private IfcSoundPressureMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) {
			Value = value;
		}

		public static IfcSoundPressureMeasure Spawn(IfcDatabase db, double value) {
			var contentHash = ImportIO.ContentHash(value);
			// The probe is built with the precomputed hash and without a database, so
			// ExistingIfcId can compare it while it stays unregistered.
			var exists = db.ExistingIfcId(new IfcSoundPressureMeasure(null, IfcId.Null, value, contentHash));
			if (exists != null) {
				return (IfcSoundPressureMeasure)db.GetObject(exists.First());
			}
			// With a reported minimum of 3, the new entry takes id 2.
			var newI = new IfcSoundPressureMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
			newI.AddToDatabase();
			return newI;
		}
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			return Enumerable.Empty<IfcId>();
		}
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			new IfcSoundPressureMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
		}
		
		public override string ToString() {
			return "IFCSOUNDPRESSUREMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		}

		public override bool SameData(IIfcBase item) {
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item) {
			// 0.0 and -0.0 compare equal under ==, and a NaN value never equals another.
			return item is IfcSoundPressureMeasure rRHS && Value == rRHS.Value;
		}

		public override IEnumerable<IfcId> AddOnTo() {
			return Enumerable.Empty<IfcId>();
		}
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			// Nothing is referenced, so the add-on map cannot change the hash.
			return ContentHash;
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			return SameContent(item);
		}

	}
}
