/*
 * Represents a project order record entity in an IfcDatabase. It can be created fresh with Spawn,
 * parsed from the attribute strings of a file record, or copied into another database, and each of
 * these paths goes through the public constructor, which registers the object via AddToDatabase. A
 * content hash over Name, Description, ObjectType, Records and PredefinedType is computed before
 * the base constructor runs, and SameContent compares exactly those attributes. SameData also
 * requires matching GlobalId and OwnerHistory. DeepHash and DeepEquals walk the referenced
 * entities together with any add-ons keyed by this object's id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc2x3 {
	/// <summary>An IfcProjectOrder describes the record of controlling orders for some kind of project. The orders include both, resquests and responses of project participants. The orders are “normally” the IfcTasks. Alternatively they may also be described with other objects. The subject of the order is described using the sibling aggregation instance.</summary>
	public sealed class IfcProjectOrderRecord : IfcControl {
		/// <summary>
		/// List of referenced ids. It may be unset or contain null ids, which ReferencedIfcIds
		/// skips.
		/// </summary>
		public readonly Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> Records;
		public readonly Entry<IfcProjectOrderRecordTypeEnum> PredefinedType;
		public override IfcClassId ClassId() => IfcClassId.IfcProjectOrderRecord;
		/// <summary>
		/// The content hash is computed from the arguments before chaining to the private
		/// constructor, and the object is registered only after all fields are assigned. GlobalId
		/// and OwnerHistory take no part in the hash.
		/// </summary>
		public IfcProjectOrderRecord(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> records_6, Entry<IfcProjectOrderRecordTypeEnum> predefinedType_7) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, records_6, predefinedType_7, ComputeContentHash(name_3, description_4, objectType_5, records_6, predefinedType_7)) => AddToDatabase();
		/// <summary>
		/// Assigns fields without registering; the public constructor does the registration.
		/// </summary>
		private IfcProjectOrderRecord(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> records_6, Entry<IfcProjectOrderRecordTypeEnum> predefinedType_7, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, contentHash) {
			Records = records_6;
			PredefinedType = predefinedType_7;
		}
		/// <summary>
		/// Refuses a guid the database already knows rather than returning the existing object, so
		/// the caller must check first if reuse is wanted.
		/// </summary>
		public static IfcProjectOrderRecord Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> records_6, Entry<IfcProjectOrderRecordTypeEnum> predefinedType_7) {
			if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcProjectOrderRecord.Spawn : database already contains guid " + globalId_1.IfcGuid);
			// The new id is one past the database's current maximum, e.g. a maximum of 41 gives
			// 42.
			return new IfcProjectOrderRecord(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, records_6, predefinedType_7);
		}
		/// <summary>
		/// Index 0 is not read, because the GlobalId arrives already parsed, and indices 1 to 6 map
		/// to OwnerHistory through PredefinedType. Each failing attribute logs an error, clears ok
		/// and falls back to an unset entry, so parsing continues and the object is still
		/// constructed and registered. The caller learns of a failure only through the returned
		/// flag.
		/// </summary>
		public static (bool, IfcBase) TryProjectOrderRecordFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data) {
			String s;
			bool ok = true;
			// A list shorter than the attribute count is treated as if the missing positions held
			// "$".
			s = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2)) {
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProjectOrderRecord " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3)) {
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProjectOrderRecord " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4)) {
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProjectOrderRecord " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5)) {
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProjectOrderRecord " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> records_6)) {
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProjectOrderRecord " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
				// An unparsable collection falls back to a shared empty id collection rather than
				// null.
				records_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			s = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcProjectOrderRecordTypeEnum> predefinedType_7)) {
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProjectOrderRecord " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcProjectOrderRecordTypeEnum> from " + s);
				predefinedType_7 = new Entry<IfcProjectOrderRecordTypeEnum>(DataEntry.Null, IfcProjectOrderRecordTypeEnum.NULL);
			}
			return (ok, new IfcProjectOrderRecord(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, records_6, predefinedType_7));
		}
		/// <summary>
		/// Name, Description and ObjectType are written through SelectToIfcString with the
		/// database, the other attributes through ToIfcString.
		/// </summary>
		public override string ToString() => IfcId.ToIfcString() + "= IFCPROJECTORDERRECORD(" + GlobalId.ToIfcString() +
			"," + OwnerHistory.ToIfcString() +
			"," + Name.SelectToIfcString(Database) +
			"," + Description.SelectToIfcString(Database) +
			"," + ObjectType.SelectToIfcString(Database) +
			"," + Records.ToIfcString() +
			"," + PredefinedType.ToIfcString() +
			");";
		/// <summary>
		/// Yields the base class's references, then every non-null id in Records when that entry
		/// holds a value. A repeated id in Records is yielded once per occurrence.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			foreach (var id in base.ReferencedIfcIds()) yield return id;
			if ((Records.Data == DataEntry.Value) && (Records.Value != null))
				foreach (var id in Records.Value.Where(id => !id.IsNull))
					yield return id;
		}
		/// <summary>
		/// Every id, including this object's own, is translated through map, while GlobalId and
		/// PredefinedType are carried over unchanged. The public constructor registers the copy in
		/// other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			IfcId ifcId = IfcId.IfcIdCopy(map);
			Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name_3 = Name.IfcIdCopy(map);
			Entry<IfcId> description_4 = Description.IfcIdCopy(map);
			Entry<IfcId> objectType_5 = ObjectType.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> records_6 = Records.IfcIdCopy(map);
			new IfcProjectOrderRecord(other, ifcId, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, records_6, PredefinedType);
		}
		/// <summary>
		/// GlobalId and OwnerHistory must both match before the content comparison runs.
		/// </summary>
		public override bool SameData(IIfcBase item) {
			if (item is IfcProjectOrderRecord other && (GlobalId == other.GlobalId) && (OwnerHistory == other.OwnerHistory))
				return SameContent(other);
			else return false;
		}

		/// <summary>
		/// Records uses ContentEquals, so two distinct collections holding the same ids still
		/// match.
		/// </summary>
		public override bool SameContent(IIfcBase item) {
			if (item is IfcProjectOrderRecord other && (Name == other.Name) && (Description == other.Description) && (ObjectType == other.ObjectType) && Records.ContentEquals(other.Records) && (PredefinedType == other.PredefinedType))
				return true;
			else return false;
		}
		/// <summary>
		/// The PredefinedType state byte is always hashed, but its value only when the state is
		/// Value. As a result, two unset entries hash alike whatever placeholder value they carry.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<ReadOnlyCollection<IfcId>> records_6, Entry<IfcProjectOrderRecordTypeEnum> predefinedType_7) {
			Obtevia.Crc32 hash = new Obtevia.Crc32();
			hash.Add(name_3);
			hash.Add(description_4);
			hash.Add(objectType_5);
			hash.Add(records_6);
			hash.Add((byte)predefinedType_7.Data);
			if (predefinedType_7.Data == DataEntry.Value) hash.Add((byte)predefinedType_7.Value);
			return hash.Inverse;
		}
		/// <summary>
		/// This entity attaches to no other entity as an add-on.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		/// <summary>
		/// Each reference attribute goes through AddDeepHash with the database instead of being
		/// hashed as a raw entry. Then the add-ons stored under this object's id are folded in as a
		/// set; a null dictionary or a missing key contributes a null list.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			Obtevia.Crc32 hash = new Obtevia.Crc32();
			hash.AddDeepHash(Database, Name, addOns);
			hash.AddDeepHash(Database, Description, addOns);
			hash.AddDeepHash(Database, ObjectType, addOns);
			hash.AddDeepHash(Database, Records, addOns);
			hash.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) hash.Add((byte)PredefinedType.Value);
			List<IfcId> thisAddOns = (addOns is object && addOns.TryGetValue(IfcId, out List<IfcId> a)) ? a : null;
			hash.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true));
			return hash.Inverse;
		}
		/// <summary>
		/// Mirrors DeepHash attribute by attribute and stops at the first difference.
		/// PredefinedType is compared directly because it is not a reference, and each side's
		/// add-ons are looked up under its own id.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if (item is null) return false;
			if (!(item is IfcProjectOrderRecord other)) return false;
			if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
			if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
			if (!Database.DeepEquals(ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) return false;
			if (!Database.DeepEquals(Records, thisAddOns, other.Database, other.Records, itemAddOns)) return false;
			if (PredefinedType != other.PredefinedType) return false;
			List<IfcId> thisAddOns_7 = (thisAddOns is object && thisAddOns.TryGetValue(IfcId, out List<IfcId> a)) ? a : null;
			List<IfcId> otherAddOns_7 = (itemAddOns is object && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> other_a)) ? other_a : null;
			if (!Database.DeepEqualsExpressSet(thisAddOns_7, thisAddOns, other.Database, otherAddOns_7, itemAddOns, true)) return false;
			return true;
		}
	}
}
