/*
 * Holds one double as an immutable section modulus entry of an IfcDatabase, shared by content.
 * Spawn hashes the value, reuses an equal entry the database already has, and otherwise registers
 * a new one under a fresh id. Equality and hashing use only the type and Value, and the entry
 * refers to no other ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4x3Add2 {
	/// <summary>
	/// IFC4X3_ADD2 EXPRESS Type
	/// </summary>
	public sealed class IfcSectionModulusMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal {
		public readonly double Value;
		public override IfcClassId ClassId() {
			return IfcClassId.IfcSectionModulusMeasure;
		}
		public DefinedTypeEnum DefinedType {
			get { return DefinedTypeEnum.IfcSectionModulusMeasure; }
		}
		public double GetData {
			get { return Value; }
		}

		public static bool ValidData(IfcDatabase database, double value) => true;

		/// <summary>
		/// Registers itself at once. AddCopyTo depends on that, so Spawn's unregistered probe uses
		/// the four-argument form instead.
		/// </summary>
		private IfcSectionModulusMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) {
			AddToDatabase();
		}

		private IfcSectionModulusMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) {
			Value = value;
		}

		public static IfcSectionModulusMeasure Spawn(IfcDatabase db, double value) {
			var contentHash = ImportIO.ContentHash(value);
			var exists = db.ExistingIfcId(new IfcSectionModulusMeasure(null, IfcId.Null, value, contentHash));
			if (exists != null) {
				return (IfcSectionModulusMeasure)db.GetObject(exists.First());
			}
			// A fresh id is one below the smallest id the database reports, so a minimum of 10
			// yields 9.
			var newI = new IfcSectionModulusMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
			newI.AddToDatabase();
			return newI;
		}
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			return Enumerable.Empty<IfcId>();
		}
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			new IfcSectionModulusMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
		}
		
		public override string ToString() {
			return "IFCSECTIONMODULUSMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		}

		public override bool SameData(IIfcBase item) {
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item) {
			// Exact comparison: 0.0 matches -0.0, while NaN matches nothing, not even another NaN.
			return item is IfcSectionModulusMeasure rRHS && Value == rRHS.Value;
		}

		public override IEnumerable<IfcId> AddOnTo() {
			return Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// The add-on maps are ignored because nothing is referenced; the hash fixed at
		/// construction is returned.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			return ContentHash;
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			return SameContent(item);
		}

	}
}
