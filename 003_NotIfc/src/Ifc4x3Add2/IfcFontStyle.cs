/*
 * Holds a font style as the id of a string in the IfcDatabase, and ValidData accepts it only when
 * that string is normal, italic or oblique. Spawn looks for duplicates by the hash of the id
 * through an unregistered probe, so shallow equality compares ids, while deep hashing and deep
 * equality resolve the ids and compare the string text. Copying maps both the object's own id and
 * the referenced string id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

namespace NotIfc.Ifc4x3Add2 {
	public sealed class IfcFontStyle : IfcBase, IIfcInline
	{
		public readonly IfcId Value;

		public string String {
			get {
				return Database.GetString(Value);
			}
		}

		public override IfcClassId ClassId() {
			return IfcClassId.IfcFontStyle;
		}

		public static bool ValidData(IfcDatabase database, IfcId value) {
			// Both checks are needed: the id must name a stored string, and its text must match an
			// entry in Options exactly, case included.
			return database.ContainsString(value) && Options.Contains(database.GetString(value));
		}

		private IfcFontStyle(IfcDatabase db, IfcId ifcId, IfcId value) : this(db, ifcId, value, ImportIO.ContentHash(value)) {
			AddToDatabase();
		}

		private IfcFontStyle(IfcDatabase db, IfcId ifcId, IfcId value, uint contentHash) : base(db, ifcId, contentHash)  {
			Value = value;
		}

		public static IfcFontStyle Spawn(IfcDatabase db, IfcId value) {
			uint contentHash = ImportIO.ContentHash(value);
			var existing = db.ExistingIfcId(new IfcFontStyle(null, IfcId.Null, value, contentHash));
			if (existing != null) return (IfcFontStyle) db.GetObject(existing.First());
			var ifc = new IfcFontStyle(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
			ifc.AddToDatabase();
			return ifc;
		}

		/// <summary>
		/// Reports the string id as this object's only reference.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			return new IfcId[] { Value };
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			new IfcFontStyle(other, SharedExtensions.IfcIdCopy(IfcId, map), SharedExtensions.IfcIdCopy(Value, map));
		}

		public override string ToString() {
			// Formats the referenced object itself rather than the raw id.
			IfcBase ifc = Database.GetObject(Value);
			return "IFCFONTSTYLE(" + ifc.ToString() + ")";
		}

		public override bool SameData(IIfcBase item) {
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item) {
			if (item == null) return false;
			var that = item as IfcFontStyle;
			if (that == null) return false;
			if (Value != that.Value) return false;
			return true;
		}

		public override IEnumerable<IfcId> AddOnTo () {
			return Enumerable.Empty<IfcId> ();
		}

		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			// Hashes the text, so styles that point at different ids holding the same text hash
			// alike.
			return SharedExtensions.ContentHash(String);
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if(item == null) return false;
			var that = item as IfcFontStyle;
			if(that == null) return false;
			// Compares the resolved strings, not the ids that SameContent compares.
			return String == that.String;
		}

		public static readonly HashSet<string> Options = new HashSet<string> {
			"normal",
			"italic",
			"oblique"
		};
	}
}
