/*
 * Represents one IFC2x3 space heater type record stored in an IfcDatabase. It is built from parsed
 * STEP tokens or by Spawn, written back out as a single entity line, copied into another database
 * with ids remapped, and compared either shallowly or deeply. A CRC32 content hash is computed
 * before the base constructor runs and is handed to it. The public constructor registers the new
 * object through AddToDatabase, so every path that calls it (parse, Spawn, copy) adds the record
 * to the database it was given.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NotIfc;
using Obtevia;
using ImportIO = NotIfc.ImportIO;

namespace NotIfc.Ifc2x3 {
	public sealed class IfcSpaceHeaterType : IfcEnergyConversionDeviceType {
		/// <summary>
		/// Set once in the constructor. It is the only attribute this class adds to its base, and
		/// it takes part in the content hash, SameContent, DeepHash and DeepEquals.
		/// </summary>
		public readonly Entry<IfcSpaceHeaterTypeEnum> PredefinedType;

		public override IfcClassId ClassId() { return IfcClassId.IfcSpaceHeaterType; }

		/// <summary>
		/// Hashes every attribute except globalId and ownerHistory, then registers the finished
		/// object with the database. The hash is computed as a static call inside the initializer
		/// because instance state cannot be used before the base constructor runs.
		/// </summary>
		public IfcSpaceHeaterType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSpaceHeaterTypeEnum> predefinedType_10)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10)) { AddToDatabase(); }

		/// <summary>
		/// Takes the already computed hash, so the hash is worked out once and passed straight to
		/// the base class. This constructor does not call AddToDatabase itself.
		/// </summary>
		IfcSpaceHeaterType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSpaceHeaterTypeEnum> predefinedType_10, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash) {
			PredefinedType = predefinedType_10;
		}

		/// <summary>
		/// Creates a brand new record with the next free id. For example, if MaxIfcId is 41, the
		/// new record gets id 42.
		/// </summary>
		public static IfcSpaceHeaterType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSpaceHeaterTypeEnum> predefinedType_10) {
			// A GlobalId may appear only once per database, so a duplicate throws instead of
			// overwriting or aliasing the existing record.
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new System.Exception("IfcSpaceHeaterType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcSpaceHeaterType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}

		/// <summary>
		/// Reads positions 1 through 9 of data; the guid is passed in separately as globalId_1. A
		/// short list is padded with "$", the STEP null marker: with Count 5, positions 5 to 9 all
		/// read as "$". A token that fails to parse logs a warning, clears ok and falls back to a
		/// null entry. The object is still built and registered, so callers must check the returned
		/// bool to detect partial data.
		/// </summary>
		public static (bool, IfcBase) TrySpaceHeaterTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
			var ok = true;

			string token;
			Entry<IfcId> ownerHistory_2;
			token = (1 < data.Count) ? data[1] : "$"; if (!ImportIO.TryFromIfcString(token, out ownerHistory_2)) { ok = false; Messages.Handle(Messages.Type.WARNING, "IfcSpaceHeaterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + token); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			Entry<IfcId> name_3;
			token = (2 < data.Count) ? data[2] : "$"; if (!ImportIO.TryFromIfcString(token, out name_3)) { ok = false; Messages.Handle(Messages.Type.WARNING, "IfcSpaceHeaterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + token); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			Entry<IfcId> description_4;
			token = (3 < data.Count) ? data[3] : "$"; if (!ImportIO.TryFromIfcString(token, out description_4)) { ok = false; Messages.Handle(Messages.Type.WARNING, "IfcSpaceHeaterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + token); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			Entry<IfcId> applicableOccurrence_5;
			token = (4 < data.Count) ? data[4] : "$"; if (!ImportIO.TryFromIfcString(token, out applicableOccurrence_5)) { ok = false; Messages.Handle(Messages.Type.WARNING, "IfcSpaceHeaterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + token); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6;
			// Collection attributes fall back to an empty collection rather than a null reference,
			// so later hashing and comparison code never sees a missing list.
			token = (5 < data.Count) ? data[5] : "$"; if (!ImportIO.TryFromIfcString(token, out hasPropertySets_6)) { ok = false; Messages.Handle(Messages.Type.WARNING, "IfcSpaceHeaterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + token); hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7;
			token = (6 < data.Count) ? data[6] : "$"; if (!ImportIO.TryFromIfcString(token, out representationMaps_7)) { ok = false; Messages.Handle(Messages.Type.WARNING, "IfcSpaceHeaterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + token); representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			Entry<IfcId> tag_8;
			token = (7 < data.Count) ? data[7] : "$"; if (!ImportIO.TryFromIfcString(token, out tag_8)) { ok = false; Messages.Handle(Messages.Type.WARNING, "IfcSpaceHeaterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + token); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			Entry<IfcId> elementType_9;
			token = (8 < data.Count) ? data[8] : "$"; if (!ImportIO.TryFromIfcString(token, out elementType_9)) { ok = false; Messages.Handle(Messages.Type.WARNING, "IfcSpaceHeaterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + token); elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			Entry<IfcSpaceHeaterTypeEnum> predefinedType_10;
			// The enum falls back to its NULL member, marked with DataEntry.Null.
			token = (9 < data.Count) ? data[9] : "$"; if (!ImportIO.TryFromIfcString(token, out predefinedType_10)) { ok = false; Messages.Handle(Messages.Type.WARNING, "IfcSpaceHeaterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcSpaceHeaterTypeEnum> from " + token); predefinedType_10 = new Entry<IfcSpaceHeaterTypeEnum>(DataEntry.Null, IfcSpaceHeaterTypeEnum.NULL); }

			return (ok, new IfcSpaceHeaterType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}

		/// <summary>
		/// Writes the attributes in the same positional order that TrySpaceHeaterTypeFromIfcString
		/// reads them, so output can be parsed back. Name, Description, ApplicableOccurrence, Tag
		/// and ElementType go through SelectToIfcString with the database, because they are stored
		/// as ids.
		/// </summary>
		public override string ToString() { return ImportIO.ToIfcString(IfcId) + "= IFCSPACEHEATERTYPE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," + ImportIO.ToIfcString(HasPropertySets) + "," + ImportIO.ToIfcString(RepresentationMaps) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.SelectToIfcString(ElementType, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");"; }

		/// <summary>
		/// PredefinedType is an enum and holds no id, so there is nothing to add to the base
		/// references.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }
		/// <summary>
		/// Builds the equivalent record in another database, translating each id through map.
		/// GlobalId is kept unchanged and the enum is copied as is. The constructor registers the
		/// copy in other, so nothing is returned.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			var id_ = SharedExtensions.IfcIdCopy(IfcId, map);
			var ownerHistory_2_ = ImportExtensions.IfcIdCopy(OwnerHistory, map);
			var name_3_ = ImportExtensions.IfcIdCopy(Name, map);
			var description_4_ = ImportExtensions.IfcIdCopy(Description, map);
			var applicableOccurrence_5_ = ImportExtensions.IfcIdCopy(ApplicableOccurrence, map);
			var hasPropertySets_6_ = ImportExtensions.IfcIdCopy(HasPropertySets, map);
			var representationMaps_7_ = ImportExtensions.IfcIdCopy(RepresentationMaps, map);
			var tag_8_ = ImportExtensions.IfcIdCopy(Tag, map);
			var elementType_9_ = ImportExtensions.IfcIdCopy(ElementType, map);
			var predefinedType_10_ = PredefinedType;
			new IfcSpaceHeaterType(other, id_, GlobalId, ownerHistory_2_, name_3_, description_4_, applicableOccurrence_5_, hasPropertySets_6_, representationMaps_7_, tag_8_, elementType_9_, predefinedType_10_);
		}

		/// <summary>
		/// Identity check. GlobalId and OwnerHistory must both match, and then every remaining
		/// attribute must match through SameContent.
		/// </summary>
		public override bool SameData(IIfcBase item) {
			if (item == null) return false;
			var r = item as IfcSpaceHeaterType;
			if (r == null || !(GlobalId == r.GlobalId && OwnerHistory == r.OwnerHistory)) return false;
			return SameContent(r);
		}

		/// <summary>
		/// Compares exactly the attributes that ComputeContentHash covers, leaving out GlobalId and
		/// OwnerHistory. This keeps equal content giving equal content hashes.
		/// </summary>
		public override bool SameContent(IIfcBase item) {
			if (item == null) return false;
			var r = item as IfcSpaceHeaterType;
			// HasPropertySets goes through the set-style helper while RepresentationMaps uses the
			// plain one, matching the helpers used in ComputeContentHash and DeepHash.
			if (r == null || !(Name == r.Name && Description == r.Description && ApplicableOccurrence == r.ApplicableOccurrence && ImportExtensions.ContentEqualsExpressSet(HasPropertySets, r.HasPropertySets) && ImportExtensions.ContentEquals(RepresentationMaps, r.RepresentationMaps) && Tag == r.Tag && ElementType == r.ElementType)) return false;
			if (!(PredefinedType == r.PredefinedType)) return false;
			return true;
		}

		/// <summary>
		/// Feeds the attributes into a CRC32 in a fixed order. Changing the order, or adding a
		/// field here without adding it to SameContent, would break the link between hash and
		/// equality.
		/// </summary>
		static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSpaceHeaterTypeEnum> predefinedType_10) {
			var sh = new Crc32();
			ImportIO.Add(sh, name_3);
			ImportIO.Add(sh, description_4);
			ImportIO.Add(sh, applicableOccurrence_5);
			ImportExtensions.AddExpressSet(sh, hasPropertySets_6);
			ImportExtensions.Add(sh, representationMaps_7);
			ImportIO.Add(sh, tag_8);
			ImportIO.Add(sh, elementType_9);
			// Hashes the Data tag byte first and the enum byte only when Data is Value. Every
			// non-Value entry therefore hashes the same whatever its stored Value.
			sh.Add((byte)predefinedType_10.Data); if (predefinedType_10.Data == DataEntry.Value) sh.Add((byte)predefinedType_10.Value);
			return sh.Inverse;
		}

		/// <summary>
		/// A space heater type attaches itself to no other record, so the sequence is empty.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() {
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Unlike the content hash, this follows each referenced id into Database and hashes what
		/// it points at. Equal structures can therefore hash the same across databases where their
		/// ids differ.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId,List<IfcId>> addOns, bool callAsAddOn) {
			var hc = new Crc32();
			ImportDeepComparison.AddDeepHash(hc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(hc, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(hc, Database, ApplicableOccurrence, addOns);
			ImportDeepComparison.AddDeepHashExpressSet(hc, Database, HasPropertySets, addOns);
			ImportDeepComparison.AddDeepHash(hc, Database, RepresentationMaps, addOns);
			ImportDeepComparison.AddDeepHash(hc, Database, Tag, addOns);
			ImportDeepComparison.AddDeepHash(hc, Database, ElementType, addOns);
			hc.Add((byte)PredefinedType.Data); if (PredefinedType.Data == DataEntry.Value) hc.Add((byte)PredefinedType.Value);
			// traversed stays null when there is no add-on map or no entry for this id. The add-on
			// hash that follows is mixed in either way.
			var traversed = addOns != null && addOns.TryGetValue(IfcId, out var tr) ? tr : null;
			hc.Add(SharedDeepComparison.DeepHashExpressSet(Database, traversed, addOns, true));
			return hc.Inverse;
		}

		/// <summary>
		/// Checks the same attributes in the same order as DeepHash and stops at the first
		/// mismatch. Each side resolves its references against its own database and its own add-on
		/// map.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId,List<IfcId>> itemAddOns, bool callAsAddOn) {
			if (item == null) return false;
			var r = item as IfcSpaceHeaterType;
			if (r == null) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, r.Database, r.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, r.Database, r.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, r.Database, r.ApplicableOccurrence, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, r.Database, r.HasPropertySets, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, r.Database, r.RepresentationMaps, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, r.Database, r.Tag, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, r.Database, r.ElementType, itemAddOns)) return false;
			// The enum holds no reference, so it is compared directly instead of through deep
			// comparison.
			if (!(PredefinedType == r.PredefinedType)) return false;
			// Looks up each record's add-on list under its own id. Records that are equal apart
			// from their add-ons still compare unequal here.
			var traversed1 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var tr1) ? tr1 : null;
			var traversed2 = itemAddOns != null && itemAddOns.TryGetValue(r.IfcId, out var tr2) ? tr2 : null;
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, traversed1, thisAddOns, r.Database, traversed2, itemAddOns, true)) return false;
			return true;
		}
	}
}
