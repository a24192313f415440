/*
 * Stores a single double as a read-only shear modulus entry inside an IfcDatabase. Instances are
 * made through Spawn, which probes the database with an unregistered instance and returns a match
 * if one is reported, or else registers a new entry. Comparison and hashing look only at the type
 * and Value, and no other ids are referenced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4x3Add2 {
	/// <summary>
	/// IFC4X3_ADD2 EXPRESS Type
	/// </summary>
	public sealed class IfcShearModulusMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal {
		public readonly double Value;
		public override IfcClassId ClassId() {
			return IfcClassId.IfcShearModulusMeasure;
		}
		public DefinedTypeEnum DefinedType {
			get { return DefinedTypeEnum.IfcShearModulusMeasure; }
		}
		public double GetData {
			get { return Value; }
		}

		/// <summary>
		/// Accepts every double, including NaN and infinities; the database argument is not read.
		/// </summary>
		public static bool ValidData(IfcDatabase database, double value) => true;

		private IfcShearModulusMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) {
			AddToDatabase();
		}

		private IfcShearModulusMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) {
			Value = value;
		}

		public static IfcShearModulusMeasure Spawn(IfcDatabase db, double value) {
			var contentHash = ImportIO.ContentHash(value);
			// The probe has no database and IfcId.Null and is never passed to AddToDatabase, so
			// only ExistingIfcId sees it.
			var exists = db.ExistingIfcId(new IfcShearModulusMeasure(null, IfcId.Null, value, contentHash));
			if (exists != null) {
				// A non-null result is taken as a match, and its first id is fetched and cast.
				return (IfcShearModulusMeasure)db.GetObject(exists.First());
			}
			var newI = new IfcShearModulusMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
			newI.AddToDatabase();
			return newI;
		}
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			return Enumerable.Empty<IfcId>();
		}
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			// Rebuilds the value in the other database under the id IfcIdCopy picks from the map;
			// the three-argument constructor registers it there.
			new IfcShearModulusMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
		}
		
		public override string ToString() {
			return "IFCSHEARMODULUSMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		}

		public override bool SameData(IIfcBase item) {
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item) {
			return item is IfcShearModulusMeasure rRHS && Value == rRHS.Value;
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
