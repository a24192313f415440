/*
 * Holds one motor connection type record in an IfcDatabase: the attributes inherited from the base
 * type plus a PredefinedType enumeration entry. A record is made through the public constructor,
 * which hashes attributes 3–10 and then registers the record. Spawn adds a GUID check and a fresh
 * id, the text parser builds a record from split fields, and AddCopyTo re-creates it in another
 * database with remapped ids. ToString writes the record back in the same field order the parser
 * reads. SameData, SameContent, the content hash, DeepHash and DeepEquals all walk the attributes
 * in one fixed order, so a change to any one of them must be repeated in the others.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
#pragma warning disable CS8019, CS1591, CS1573, CS8767
namespace NotIfc.Ifc4x3Add2 {
public sealed class IfcMotorConnectionType : IfcEnergyConversionDeviceType {
		/// <summary>
		/// Assigned once in the private constructor. Hashing reads its Data flag and reads Value
		/// only when Data is DataEntry.Value, while the equality checks compare the whole entry.
		/// </summary>
		public readonly Entry<IfcMotorConnectionTypeEnum> PredefinedType;
		public override IfcClassId ClassId() { return IfcClassId.IfcMotorConnectionType; }

		/// <summary>
		/// The content hash is computed from attributes 3–10 before any field exists, and GlobalId
		/// and OwnerHistory are left out. AddToDatabase runs after the chained constructor returns,
		/// so PredefinedType and every inherited field are already set when the record is added.
		/// </summary>
		public IfcMotorConnectionType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcMotorConnectionTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10)) {
			AddToDatabase();
		}

		/// <summary>
		/// Stores the attributes with a hash the caller has already computed. It does not call
		/// AddToDatabase, so only the public constructor's path registers a record.
		/// </summary>
		private	IfcMotorConnectionType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcMotorConnectionTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash) {
			this.PredefinedType = predefinedType_10;
		}

		/// <summary>
		/// The id is one past the database's current maximum; with MaxIfcId() at 41 the new record
		/// gets id 42. A GUID already known to the database throws before anything is built.
		/// </summary>
		public static IfcMotorConnectionType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcMotorConnectionTypeEnum> predefinedType_10) {
			if (db.GetIfcIdForGuid(globalId_1) != null) throw new Exception("IfcMotorConnectionType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcMotorConnectionType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}

		/// <summary>
		/// data[0] is never read because the GUID arrives already parsed as globalId_1. Positions
		/// 1–9 map in order to ownerHistory through predefinedType, the same order ToString writes
		/// them in.
		/// </summary>
		public static (bool,IfcBase) TryMotorConnectionTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) { bool ok = true; string txt;
			// A position past the end of data is read as "$". A short list such as one with 5
			// items therefore gives positions 5–9 the "$" text rather than throwing. A field that
			// fails to parse logs an error, clears ok and falls back to a Null entry.
			txt = 1 < data.Count ? data[1] : "$"; if (!ImportIO.TryFromIfcString(txt, out Entry<IfcId> ownerHistory_2)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcMotorConnectionType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + txt); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			txt = 2 < data.Count ? data[2] : "$"; if (!ImportIO.TryFromIfcString(txt, out Entry<IfcId> name_3)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcMotorConnectionType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + txt); name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			txt = 3 < data.Count ? data[3] : "$"; if (!ImportIO.TryFromIfcString(txt, out Entry<IfcId> description_4)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcMotorConnectionType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + txt); description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			txt = 4 < data.Count ? data[4] : "$"; if (!ImportIO.TryFromIfcString(txt, out Entry<IfcId> applicableOccurrence_5)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcMotorConnectionType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + txt); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			// List attributes fall back to ImportIO.EmptyIfcIdCollection rather than a null
			// collection, so later comparison and hashing code still receives a collection.
			txt = 5 < data.Count ? data[5] : "$"; if (!ImportIO.TryFromIfcString(txt, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcMotorConnectionType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + txt); hasPropertySets_6 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			txt = 6 < data.Count ? data[6] : "$"; if (!ImportIO.TryFromIfcString(txt, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcMotorConnectionType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + txt); representationMaps_7 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			txt = 7 < data.Count ? data[7] : "$"; if (!ImportIO.TryFromIfcString(txt, out Entry<IfcId> tag_8)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcMotorConnectionType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + txt); tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			txt = 8 < data.Count ? data[8] : "$"; if (!ImportIO.TryFromIfcString(txt, out Entry<IfcId> elementType_9)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcMotorConnectionType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + txt); elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			// The enum fallback pairs DataEntry.Null with the NULL member. Hashing skips the Value
			// of a Null entry, so the placeholder member does not change the hash.
			txt = 9 < data.Count ? data[9] : "$"; if (!ImportIO.TryFromIfcString(txt, out Entry<IfcMotorConnectionTypeEnum> predefinedType_10)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcMotorConnectionType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcMotorConnectionTypeEnum> from " + txt); predefinedType_10 = new Entry<IfcMotorConnectionTypeEnum>(DataEntry.Null, IfcMotorConnectionTypeEnum.NULL); }
			// The record is built and registered through the public constructor even when ok is
			// false. Callers receive a partly defaulted record together with the failure flag.
			return (ok, new IfcMotorConnectionType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}
		
		/// <summary>
		/// Fields are written in the parser's positions 1–9. Name, Description,
		/// ApplicableOccurrence, Tag and ElementType go through SelectToIfcString with the
		/// database, and the rest go through plain ToIfcString.
		/// </summary>
		public override string ToString()
			{ return ImportIO.ToIfcString(IfcId) + "= IFCMOTORCONNECTIONTYPE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," + ImportIO.ToIfcString(HasPropertySets) + "," + ImportIO.ToIfcString(RepresentationMaps) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.SelectToIfcString(ElementType, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");"; }

		/// <summary>
		/// Adds no ids beyond the base class's, because PredefinedType holds an enum value, not a
		/// record reference.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() {
		foreach (var id in base.ReferencedIfcIds()) yield return id;
			yield break; }

		/// <summary>
		/// Every reference attribute and the record's own id are translated through map. GlobalId
		/// and PredefinedType pass through unchanged. The copy uses the public constructor, so its
		/// hash is recomputed and it is registered in other, not in this database.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) { var IfcId_copy = SharedExtensions.IfcIdCopy(IfcId, map); var OwnerHistory_copy = ImportExtensions.IfcIdCopy(OwnerHistory, map); var Name_copy = ImportExtensions.IfcIdCopy(Name, map); var Description_copy = ImportExtensions.IfcIdCopy(Description, map); var ApplicableOccurrence_copy = ImportExtensions.IfcIdCopy(ApplicableOccurrence, map); var HasPropertySets_copy = ImportExtensions.IfcIdCopy(HasPropertySets, map); var RepresentationMaps_copy = ImportExtensions.IfcIdCopy(RepresentationMaps, map); var Tag_copy = ImportExtensions.IfcIdCopy(Tag, map); var ElementType_copy = ImportExtensions.IfcIdCopy(ElementType, map);
			new IfcMotorConnectionType(other, IfcId_copy, GlobalId, OwnerHistory_copy, Name_copy, Description_copy, ApplicableOccurrence_copy, HasPropertySets_copy, RepresentationMaps_copy, Tag_copy, ElementType_copy, PredefinedType); }

		/// <summary>
		/// Stricter than SameContent: it also requires equal GlobalId and OwnerHistory before
		/// comparing the remaining attributes.
		/// </summary>
		public override bool SameData(IIfcBase item) {
			if (item == null) return false;
			if (!(item is IfcMotorConnectionType typedItem)) return false;
			if (this.GlobalId != typedItem.GlobalId) return false;
			if (this.OwnerHistory != typedItem.OwnerHistory) return false;
			return this.SameContent(typedItem);
		}

		/// <summary>
		/// HasPropertySets is compared with the express-set helper and RepresentationMaps with
		/// plain ContentEquals. ComputeContentHash, DeepHash and DeepEquals use the same split per
		/// attribute, so change them together.
		/// </summary>
		public override bool SameContent(IIfcBase item) {
			if (item is null) { return false; }
			if (!(item is IfcMotorConnectionType typedItem)) return false;
			if (this.Name != typedItem.Name) return false;
			if (this.Description != typedItem.Description) return false;
			if (this.ApplicableOccurrence != typedItem.ApplicableOccurrence) return false;
			if (!ImportExtensions.ContentEqualsExpressSet(HasPropertySets, typedItem.HasPropertySets)) return false;
			if (!ImportExtensions.ContentEquals(RepresentationMaps, typedItem.RepresentationMaps)) return false;
			if (this.Tag != typedItem.Tag) return false;
			if (this.ElementType != typedItem.ElementType) return false;
			if (this.PredefinedType != typedItem.PredefinedType) return false;
			return true;
		}

		/// <summary>
		/// Covers exactly the attributes SameContent compares, in the same order, and uses the same
		/// set versus plain helper for each list.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcMotorConnectionTypeEnum> predefinedType_10) { var crc = new Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, applicableOccurrence_5);
			ImportExtensions.AddExpressSet(crc, hasPropertySets_6);
			ImportExtensions.Add(crc, representationMaps_7);
			ImportIO.Add(crc, tag_8);
			ImportIO.Add(crc, elementType_9);
			// One byte for the Data flag is always added, and a second byte for the enum value
			// only when Data is Value. A Null entry adds 1 byte and a set entry adds 2.
			crc.Add((byte)predefinedType_10.Data); if (predefinedType_10.Data == DataEntry.Value) crc.Add((byte)predefinedType_10.Value);
			return crc.Inverse; }

		/// <summary>
		/// Returns nothing, so this record does not attach itself as an add-on to any other record.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

		/// <summary>
		/// Feeds the attributes through the deep-hash helpers in SameContent's order, then adds the
		/// PredefinedType bytes as in ComputeContentHash. It ends with the hash of this record's
		/// own add-on list.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) { var crc = new Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ApplicableOccurrence, addOns);
			ImportDeepComparison.AddDeepHashExpressSet(crc, Database, HasPropertySets, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, RepresentationMaps, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ElementType, addOns);
			crc.Add((byte)PredefinedType.Data); if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
			// The list is null when addOns is null or has no entry for this IfcId; that null is
			// passed on to DeepHashExpressSet.
			var owner = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> list_) ? list_ : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, owner, addOns, true));
			return crc.Inverse; }

		/// <summary>
		/// Mirrors DeepHash step by step. Each side looks up its add-on list in its own dictionary
		/// under its own IfcId, and the lists are compared last.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if (item is null) { return false; }
			if (!(item is IfcMotorConnectionType typedItem)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, typedItem.Database, typedItem.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, typedItem.Database, typedItem.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, typedItem.Database, typedItem.ApplicableOccurrence, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, typedItem.Database, typedItem.HasPropertySets, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, typedItem.Database, typedItem.RepresentationMaps, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, typedItem.Database, typedItem.Tag, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, typedItem.Database, typedItem.ElementType, itemAddOns)) return false;
			if (this.PredefinedType != typedItem.PredefinedType) return false;
			var owner = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> list_) ? list_ : null;
			var other = itemAddOns != null && itemAddOns.TryGetValue(typedItem.IfcId, out List<IfcId> list0_) ? list0_ : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, owner, thisAddOns, typedItem.Database, other, itemAddOns, true); }
	} // IfcMotorConnectionType
} // Ifc4x3Add2
