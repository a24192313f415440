/*
 * Represents one solid angle value as an immutable double entry of an IfcDatabase. Spawn and
 * AddCopyTo are the two paths that construct entries: Spawn reuses an existing equal entry or adds
 * a new one under a fresh id, and AddCopyTo recreates the entry in another database under a mapped
 * id. With no references, its deep hash and deep equality reduce to the content hash and
 * SameContent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4x3Add2 {
	/// <summary>
	/// IFC4X3_ADD2 EXPRESS Type
	/// </summary>
	public sealed class IfcSolidAngleMeasure : IfcBase, IIfcInline, IIfcMeasureValue, IReal {
		public readonly double Value;
		public override IfcClassId ClassId() {
			return IfcClassId.IfcSolidAngleMeasure;
		}
		public DefinedTypeEnum DefinedType {
			get { return DefinedTypeEnum.IfcSolidAngleMeasure; }
		}
		public double GetData {
			get { return Value; }
		}

		public static bool ValidData(IfcDatabase database, double value) => true;

		private IfcSolidAngleMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) {
			AddToDatabase();
		}

		private IfcSolidAngleMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) {
			Value = value;
		}

		public static IfcSolidAngleMeasure Spawn(IfcDatabase db, double value) {
			var contentHash = ImportIO.ContentHash(value);
			var exists = db.ExistingIfcId(new IfcSolidAngleMeasure(null, IfcId.Null, value, contentHash));
			if (exists != null) {
				return (IfcSolidAngleMeasure)db.GetObject(exists.First());
			}
			// Ids count downward: if the smallest id in the database is 1, the new entry gets 0.
			var newI = new IfcSolidAngleMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
			newI.AddToDatabase();
			return newI;
		}
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			return Enumerable.Empty<IfcId>();
		}
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			new IfcSolidAngleMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
		}
		
		public override string ToString() {
			// Produces the typed-value form: the upper-case type name around the value as
			// ImportIO.ToIfcString formats it.
			return "IFCSOLIDANGLEMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		}

		public override bool SameData(IIfcBase item) {
			// Same as SameContent, as there are no other fields to compare.
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item) {
			return item is IfcSolidAngleMeasure rRHS && Value == rRHS.Value;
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
