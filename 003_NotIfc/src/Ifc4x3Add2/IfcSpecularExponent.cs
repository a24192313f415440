/*
 * Holds a specular exponent as one immutable double in an IfcDatabase and offers it as a specular
 * highlight choice. Unlike the measure classes beside it, it declares no DefinedType or GetData.
 * Spawn reuses a content-equal entry or registers a new one with an id one below the database
 * minimum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4x3Add2 {
	/// <summary>
	/// IFC4X3_ADD2 EXPRESS Type
	/// </summary>
	public sealed class IfcSpecularExponent : IfcBase, IIfcInline, IIfcSpecularHighlightSelect {
		public readonly double Value;
		public override IfcClassId ClassId() {
			return IfcClassId.IfcSpecularExponent;
		}
		/// <summary>
		/// Accepts any double; no bound on the exponent is checked.
		/// </summary>
		public static bool ValidData(IfcDatabase database, double value) => true;

		private IfcSpecularExponent(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) {
			AddToDatabase();
		}

		private IfcSpecularExponent(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) {
			Value = value;
		}

		public static IfcSpecularExponent Spawn(IfcDatabase db, double value) {
			var contentHash = ImportIO.ContentHash(value);
			// Lookup without registration; on a hit, the existing entry is returned instead of a
			// new one.
			var exists = db.ExistingIfcId(new IfcSpecularExponent(null, IfcId.Null, value, contentHash));
			if (exists != null) {
				return (IfcSpecularExponent)db.GetObject(exists.First());
			}
			var newI = new IfcSpecularExponent(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
			newI.AddToDatabase();
			return newI;
		}
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			return Enumerable.Empty<IfcId>();
		}
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			new IfcSpecularExponent(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
		}
		
		public override string ToString() {
			return "IFCSPECULAREXPONENT(" + ImportIO.ToIfcString(Value) + ")";
		}

		public override bool SameData(IIfcBase item) {
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item) {
			// Exact double comparison, so 0.0 and -0.0 match but NaN never matches.
			return item is IfcSpecularExponent rRHS && Value == rRHS.Value;
		}

		public override IEnumerable<IfcId> AddOnTo() {
			return Enumerable.Empty<IfcId>();
		}
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			return ContentHash;
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			// Deep equality ignores the add-on maps and reduces to SameContent.
			return SameContent(item);
		}

	}
}
