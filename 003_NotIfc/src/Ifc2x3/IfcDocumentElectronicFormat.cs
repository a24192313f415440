/*
 * Models a document format entity that holds three id entries and has no global id, so its
 * identity rests on content alone. Spawn removes duplicates: it hashes the fields, probes the
 * database with an unregistered instance, and returns the lowest-id match. It creates and
 * registers a new object only when no match exists. The parser builds objects with supplied ids
 * through the public constructor, which registers them. The private constructor never registers,
 * which lets Spawn build a throwaway probe with no database. SameData is reduced to SameContent
 * because there is no guid or owner history to compare.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Obtevia;
using System.Linq;

using static ImportIO;
using NotIfc;
namespace NotIfc.Ifc2x3 {
	public sealed class IfcDocumentElectronicFormat: IfcBase {
		public readonly Entry<IfcId> FileExtension;
		public readonly Entry<IfcId> MimeContentType;
		public readonly Entry<IfcId> MimeSubtype;
		public override IfcClassId ClassId() { return IfcClassId.IfcDocumentElectronicFormat; }
		/// <summary>
		/// Hashes the three entries before assigning them, and registers the object once they are
		/// set.
		/// </summary>
		public IfcDocumentElectronicFormat(IfcDatabase database,
			IfcId id, Entry<IfcId> fileExtension_1, Entry<IfcId> mimeContentType_2, Entry<IfcId> mimeSubtype_3)
			: this(database, id, fileExtension_1, mimeContentType_2, mimeSubtype_3,
			       ComputeContentHash(fileExtension_1, mimeContentType_2, mimeSubtype_3)) {
				AddToDatabase();
		}
		/// <summary>
		/// Leaves registration to the caller; Spawn passes a null database and IfcId.Null for its
		/// probe.
		/// </summary>
		IfcDocumentElectronicFormat(IfcDatabase database,
			IfcId id, Entry<IfcId> fileExtension_1, Entry<IfcId> mimeContentType_2, Entry<IfcId> mimeSubtype_3,
			uint contentHash)
			: base(database,
			       id,
			       contentHash) {
			FileExtension = fileExtension_1;
			MimeContentType = mimeContentType_2;
			MimeSubtype = mimeSubtype_3;
		}
		/// <summary>
		/// Returns an existing equal entity instead of adding a duplicate: if ids 17 and 23 hold
		/// the same three entries, the object with id 17 comes back. Otherwise the new id is one
		/// above the maximum. It uses the private constructor plus an explicit AddToDatabase so the
		/// hash computed here is reused.
		/// </summary>
		public static IfcDocumentElectronicFormat Spawn(IfcDatabase db,
			Entry<IfcId> fileExtension_1, Entry<IfcId> mimeContentType_2, Entry<IfcId> mimeSubtype_3) {
			var hash = ComputeContentHash(fileExtension_1, mimeContentType_2, mimeSubtype_3);
			var existing = db.ExistingIfcId(new IfcDocumentElectronicFormat(null, IfcId.Null, fileExtension_1, mimeContentType_2, mimeSubtype_3, hash));
			if(existing is not null) return (IfcDocumentElectronicFormat)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
			var ret = new IfcDocumentElectronicFormat(db, new IfcId(db.MaxIfcId() + 1),
			               fileExtension_1, mimeContentType_2, mimeSubtype_3, hash);
			ret.AddToDatabase();
			return ret;
		}

		/// <summary>
		/// The QGuid argument is ignored, so attributes start at index 0. A failed attribute is
		/// logged, replaced by a Null entry and clears success, yet the object is still built and
		/// registered under the given id.
		/// </summary>
		public static (bool, IfcBase) TryDocumentElectronicFormatFromIfcString(IfcDatabase database,
			IfcId id, QGuid _, List<string> data ) {
			var success = true;

			var s_0 = 0 < data.Count ? data[0] : "$";
			var parsed_1 = s_0.TryFromIfcString(out Entry<IfcId> fileExtension_1);
			if(!parsed_1) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcDocumentElectronicFormat " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_0);
				fileExtension_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s_0 = 1 < data.Count ? data[1] : "$";
			parsed_1 = s_0.TryFromIfcString(out Entry<IfcId> mimeContentType_2);
			if(!parsed_1) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcDocumentElectronicFormat " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_0);
				mimeContentType_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s_0 = 2 < data.Count ? data[2] : "$";
			parsed_1 = s_0.TryFromIfcString(out Entry<IfcId> mimeSubtype_3);
			if(!parsed_1) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcDocumentElectronicFormat " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_0);
				mimeSubtype_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			return (success, new IfcDocumentElectronicFormat(database, id,
				      fileExtension_1, mimeContentType_2, mimeSubtype_3));
		}
		public override string ToString() { return $"{this.IfcId.ToIfcString()}= IFCDOCUMENTELECTRONICFORMAT({FileExtension.SelectToIfcString(Database)},{MimeContentType.SelectToIfcString(Database)},{MimeSubtype.SelectToIfcString(Database)});"; }
		/// <summary>
		/// Yields only entries whose tag is Value and whose id is not null, so absent or null
		/// attributes never appear as references.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() {
			{ if(FileExtension.Data == DataEntry.Value) { var id = FileExtension.Value; if(!id.IsNull) { yield return FileExtension.Value; }}}
			{ if(MimeContentType.Data == DataEntry.Value) { var id = MimeContentType.Value; if(!id.IsNull) { yield return MimeContentType.Value; }}}
			{ if(MimeSubtype.Data == DataEntry.Value) { var id = MimeSubtype.Value; if(!id.IsNull) { yield return MimeSubtype.Value; }}}
		}
		/// <summary>
		/// Translates its own id and all three entries through map; the public constructor
		/// registers the copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			var id = IfcId.IfcIdCopy(map);
			var fileExtension_1 = FileExtension.IfcIdCopy(map);
			var mimeContentType_2 = MimeContentType.IfcIdCopy(map);
			var mimeSubtype_3 = MimeSubtype.IfcIdCopy(map);
			new IfcDocumentElectronicFormat(other, id, fileExtension_1, mimeContentType_2, mimeSubtype_3);
		}
		/// <summary>
		/// With no global id or owner history, data equality is content equality.
		/// </summary>
		public override bool SameData(IIfcBase item) { return SameContent(item); }
		public override bool SameContent(IIfcBase item) {
			if(item is null) { return false; }
			var casteditem = item as IfcDocumentElectronicFormat;
			if(casteditem is null) { return false; }
			if(FileExtension != casteditem.FileExtension) { return false;  }
			if(MimeContentType != casteditem.MimeContentType) { return false;  }
			if(MimeSubtype != casteditem.MimeSubtype) { return false;  }
			return true;
		}
		
		/// <summary>
		/// Covers exactly the entries SameContent compares, in the same order; Spawn passes this
		/// hash along with its probe.
		/// </summary>
		static uint ComputeContentHash(
			Entry<IfcId> fileExtension_1, Entry<IfcId> mimeContentType_2, Entry<IfcId> mimeSubtype_3) {
			var crc = new Crc32();
			crc.Add(fileExtension_1);
			crc.Add(mimeContentType_2);
			crc.Add(mimeSubtype_3);
			return crc.Inverse;
		}

		/// <summary>
		/// Not an add-on of any other entity.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		/// <summary>
		/// Hashes each referenced entry through the database rather than by stored id, then folds
		/// in the add-on set kept under this entity's id.
		/// </summary>
		public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>>? addOns, bool callAsAddOn) {
			var crc = new Crc32();
			crc.AddDeepHash(Database, FileExtension, addOns);
			crc.AddDeepHash(Database, MimeContentType, addOns);
			crc.AddDeepHash(Database, MimeSubtype, addOns);
			var thisAddOns = (addOns is not null && addOns.TryGetValue(IfcId, out var itemAddOns)) ? itemAddOns : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Checks the three entries across the two databases in order and stops at the first
		/// mismatch. It then compares the add-on sets found under each side's own id.
		/// </summary>
		public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>>? thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>>? itemAddOns, bool callAsAddOn) {
			if(item is null) { return false; }
			if(!(item is IfcDocumentElectronicFormat casteditem)) { return false; }
			if(!ImportDeepComparison.DeepEquals(Database, FileExtension, thisAddOns, casteditem.Database, casteditem.FileExtension, itemAddOns)) { return false;  }
			if(!ImportDeepComparison.DeepEquals(Database, MimeContentType, thisAddOns, casteditem.Database, casteditem.MimeContentType, itemAddOns)) { return false;  }
			if(!ImportDeepComparison.DeepEquals(Database, MimeSubtype, thisAddOns, casteditem.Database, casteditem.MimeSubtype, itemAddOns)) { return false;  }
			var myAddOns = (thisAddOns is not null && thisAddOns.TryGetValue(IfcId, out var myItemAddOns)) ? myItemAddOns : null;
			var itemItemAddOns = (itemAddOns is not null && itemAddOns.TryGetValue(casteditem.IfcId, out var itemItemItemAddOns)) ? itemItemItemAddOns : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, myAddOns, thisAddOns, casteditem.Database, itemItemAddOns, itemAddOns, true);
		}
	}
}
