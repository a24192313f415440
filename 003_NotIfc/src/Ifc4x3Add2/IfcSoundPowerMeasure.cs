/*
 * Models a sound power measure as one immutable double held in an IfcDatabase. Spawn deduplicates
 * by content: it probes with an unregistered instance and returns the first matching entry if the
 * database reports any. Otherwise it registers a new one with an id just below the current
 * minimum. Comparing and hashing use only the type and Value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4x3Add2 {
	/// <summary>
	/// IFC4X3_ADD2 EXPRESS Type
	/// </summary>
	public sealed class IfcSoundPowerMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal {
		/// <summary>
		/// Readonly, so the content hash computed at construction stays valid for the entry's
		/// lifetime.
		/// </summary>
		public readonly double Value;
		public override IfcClassId ClassId() {
			return IfcClassId.IfcSoundPowerMeasure;
		}
		public DefinedTypeEnum DefinedType {
			get { return DefinedTypeEnum.IfcSoundPowerMeasure; }
		}
		public double GetData {
			get { return Value; }
		}

		public static bool ValidData(IfcDatabase database, double value) => true;

		private IfcSoundPowerMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) {
			AddToDatabase();
		}

		private IfcSoundPowerMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) {
			Value = value;
		}

		public static IfcSoundPowerMeasure Spawn(IfcDatabase db, double value) {
			var contentHash = ImportIO.ContentHash(value);
			// The hash is computed once and shared by the probe and any new entry, so both carry
			// the same ContentHash.
			var exists = db.ExistingIfcId(new IfcSoundPowerMeasure(null, IfcId.Null, value, contentHash));
			if (exists != null) {
				return (IfcSoundPowerMeasure)db.GetObject(exists.First());
			}
			var newI = new IfcSoundPowerMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
			newI.AddToDatabase();
			return newI;
		}
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			return Enumerable.Empty<IfcId>();
		}
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			// Uses the registering constructor, so the copy is added to the other database under
			// the id IfcIdCopy chooses from the map.
			new IfcSoundPowerMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
		}
		
		public override string ToString() {
			return "IFCSOUNDPOWERMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		}

		public override bool SameData(IIfcBase item) {
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item) {
			return item is IfcSoundPowerMeasure rRHS && Value == rRHS.Value;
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
