/*
 * Models one IFC fastener type record held in an IfcDatabase. It parses the record from the
 * attribute strings of a STEP line, writes it back in the same shape, copies it into another
 * database through an IfcId map, and compares or hashes it either shallowly or deeply. Records
 * enter the database through the public constructor, which computes the content hash and registers
 * the record; Spawn, the importer and AddCopyTo all build through it, while the private
 * constructor only stores values. ComputeContentHash, SameContent, DeepHash and DeepEquals walk
 * the same attributes in the same order, and all four leave GlobalId and OwnerHistory out.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2 {
	/// <remarks>https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcproductextension/lexical/ifcfastenertype.htm</remarks>
	public sealed class IfcFastenerType : IfcElementComponentType {
		/// <summary>
		/// Like every Entry, this pairs a data tag with a value; the hashes read the enum only when
		/// the tag is DataEntry.Value.
		/// </summary>
		public readonly Entry<IfcFastenerTypeEnum> PredefinedType;
		public override IfcClassId ClassId() {
			return IfcClassId.IfcFastenerType;
		}
		/// <summary>Use for a new record. It will be added to database. ContentHash is computed from instance values.</summary>
		public IfcFastenerType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcFastenerTypeEnum> predefinedType_10) : this (database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10)) {
			// The chained private constructor only stores values, so this call is the step that
			// puts the record into the database, after every field including the content hash is
			// set.
			AddToDatabase();
		}
		private IfcFastenerType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcFastenerTypeEnum> predefinedType_10, uint contentHash) : base (database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash) {
			PredefinedType = predefinedType_10;
		}
		public static IfcFastenerType Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcFastenerTypeEnum> predefinedType_10) {
			// GlobalIds must be unique within a database: a guid that already maps to an IfcId
			// makes Spawn throw rather than reuse or replace the existing record.
			if (db.GetIfcIdForGuid(globalId_1).HasValue) {
				throw new Exception("IfcFastenerType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			// The new IfcId is one past the current highest, e.g. a database whose highest id is
			// 41 gives this record id 42; the public constructor then registers it.
			return new IfcFastenerType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}
		/// <summary>
		/// Reads positions 1 to 9 of data; position 0 is not read here because the GlobalId arrives
		/// already parsed in globalId_1. The returned flag turns false when any attribute fails,
		/// but a record is built and added to the database either way, with each failed attribute
		/// set to a Null entry and an error message logged.
		/// </summary>
		public static (bool, IfcBase) TryFastenerTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data) {
			string text;
			var fullyInit = true;
			// Positions past the end of data are read as "$", the STEP unset marker, so a short
			// list, e.g. of 6 items, parses positions 6 to 9 from that marker instead of indexing
			// out of range.
			text = (1 < data.Count) ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> ownerHistory_2)) {
				fullyInit = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFastenerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			text = (2 < data.Count) ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> name_3)) {
				fullyInit = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFastenerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			text = (3 < data.Count) ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> description_4)) {
				fullyInit = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFastenerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			text = (4 < data.Count) ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> applicableOccurrence_5)) {
				fullyInit = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFastenerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			text = (5 < data.Count) ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(text, out Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6)) {
				fullyInit = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFastenerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + text);
				// A failed collection gets ImportIO.EmptyIfcIdCollection as its value rather than
				// null, under a Null tag.
				hasPropertySets_6 = new Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			text = (6 < data.Count) ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(text, out Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7)) {
				fullyInit = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFastenerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + text);
				representationMaps_7 = new Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			text = (7 < data.Count) ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> tag_8)) {
				fullyInit = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFastenerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			text = (8 < data.Count) ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> elementType_9)) {
				fullyInit = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFastenerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			text = (9 < data.Count) ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(text, out Entry<IfcFastenerTypeEnum> predefinedType_10)) {
				fullyInit = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFastenerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcFastenerTypeEnum> from " + text);
				// An unparsable predefined type falls back to the NULL enum member under a Null
				// tag.
				predefinedType_10 = new Entry<IfcFastenerTypeEnum>(DataEntry.Null, IfcFastenerTypeEnum.NULL);
			}
			// The public constructor is used, so even a partly parsed record is hashed and added
			// to the database; callers learn of the gaps only through the first tuple item.
			return (fullyInit, new IfcFastenerType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}
		public override string ToString() {
			// Writes the attributes in the order the importer reads them, GlobalId first; Name,
			// Description, ApplicableOccurrence, Tag and ElementType go through SelectToIfcString,
			// which is given the Database.
			return ImportIO.ToIfcString(IfcId) + "= IFCFASTENERTYPE("
			+ global::ImportIO.ToIfcString(GlobalId) + ","
			+ ImportIO.ToIfcString(OwnerHistory) + ","
			+ ImportIO.SelectToIfcString(Name, Database) + ","
			+ ImportIO.SelectToIfcString(Description, Database) + ","
			+ ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + ","
			+ ImportIO.ToIfcString(HasPropertySets) + ","
			+ ImportIO.ToIfcString(RepresentationMaps) + ","
			+ ImportIO.SelectToIfcString(Tag, Database) + ","
			+ ImportIO.SelectToIfcString(ElementType, Database) + ","
			+ ImportIO.ToIfcString(PredefinedType) + ");";
		}
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			// PredefinedType is an enum and holds no ids, so the referenced ids are exactly those
			// the base type reports.
			return base.ReferencedIfcIds();
		}
		/// <remarks>IfcIds have to be added to map with AddCopyTo() prior to calling this method.</remarks>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			// The record's own IfcId and each IfcId-valued attribute are translated through map,
			// while GlobalId and PredefinedType carry over unchanged; building through the public
			// constructor recomputes the content hash and registers the copy in other.
			var myIfcId = IfcId.IfcIdCopy(map);
			var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var name_3 = Name.IfcIdCopy(map);
			var description_4 = Description.IfcIdCopy(map);
			var applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
			var hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
			var representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
			var tag_8 = Tag.IfcIdCopy(map);
			var elementType_9 = ElementType.IfcIdCopy(map);
			new IfcFastenerType(other, myIfcId, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
		}
		public override bool SameData(IIfcBase item) {
			if (item is IfcFastenerType other) {
				// A record only has the same data when GlobalId and OwnerHistory match as well;
				// the remaining attributes are left to SameContent.
				if (GlobalId == other.GlobalId) {
					if (OwnerHistory == other.OwnerHistory) {
						return SameContent(other);
					}
				}
			}
			return false;
		}
		public override bool SameContent(IIfcBase item) {
			if (item is IfcFastenerType other) {
				// GlobalId and OwnerHistory are not compared, so two records differing only in
				// those still have the same content. HasPropertySets uses the set comparison and
				// RepresentationMaps the plain one, the same split ComputeContentHash makes, which
				// keeps equal content at equal hashes.
				if (Name == other.Name) {
					if (Description == other.Description) {
						if (ApplicableOccurrence == other.ApplicableOccurrence) {
							if (HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets)) {
								if (RepresentationMaps.ContentEquals(other.RepresentationMaps)) {
									if (Tag == other.Tag) {
										if (ElementType == other.ElementType) {
											if (PredefinedType == other.PredefinedType) {
												return true;
											}
										}
									}
								}
							}
						}
					}
				}
			}
			return false;
		}
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcFastenerTypeEnum> predefinedType_10) {
			// Hashes exactly the attributes SameContent compares, in the same order; GlobalId and
			// OwnerHistory are not hashed.
			var crc = new Obtevia.Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, applicableOccurrence_5);
			crc.AddExpressSet(hasPropertySets_6);
			crc.Add(representationMaps_7);
			ImportIO.Add(crc, tag_8);
			ImportIO.Add(crc, elementType_9);
			// The tag byte goes in first and the enum byte only when a value is present, so a Null
			// or unset entry hashes apart from every value instead of by whatever its Value field
			// holds.
			crc.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value) {
				crc.Add((byte)predefinedType_10.Value);
			}
			return crc.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo() {
			// An empty sequence: this type names no records it is added on to.
			return Enumerable.Empty<IfcId>();
		}
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn) {
			// Each reference is hashed through AddDeepHash with Database and addOns rather than by
			// its id as in ComputeContentHash; the enum part below matches the content hash.
			var crc = new Obtevia.Crc32();
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
			crc.AddDeepHash(Database, ApplicableOccurrence, addOns);
			crc.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
			crc.AddDeepHash(Database, RepresentationMaps, addOns);
			crc.AddDeepHash(Database, Tag, addOns);
			crc.AddDeepHash(Database, ElementType, addOns);
			crc.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) {
				crc.Add((byte)PredefinedType.Value);
			}
			List<IfcId> ifcIds;
			// Add-on records listed under this IfcId in addOns are folded in as one set hash; when
			// addOns is null or has no entry, null is passed on.
			ifcIds = ((addOns != null) && addOns.TryGetValue(IfcId, out var value)) ? value : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, ifcIds, addOns, true));
			return crc.Inverse;
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn) {
			// Checks run in the order DeepHash hashes and stop at the first mismatch; a null or
			// differently typed item is never equal.
			if (item == null) {
				return false;
			}
			if (!(item is IfcFastenerType i)) {
				return false;
			}
			if (!Database.DeepEquals(Name, thisAddOns, i.Database, i.Name, itemAddOns)) {
				return false;
			}
			if (!Database.DeepEquals(Description, thisAddOns, i.Database, i.Description, itemAddOns)) {
				return false;
			}
			if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, i.Database, i.ApplicableOccurrence, itemAddOns)) {
				return false;
			}
			if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, i.Database, i.HasPropertySets, itemAddOns)) {
				return false;
			}
			if (!Database.DeepEquals(RepresentationMaps, thisAddOns, i.Database, i.RepresentationMaps, itemAddOns)) {
				return false;
			}
			if (!Database.DeepEquals(Tag, thisAddOns, i.Database, i.Tag, itemAddOns)) {
				return false;
			}
			if (!Database.DeepEquals(ElementType, thisAddOns, i.Database, i.ElementType, itemAddOns)) {
				return false;
			}
			// PredefinedType is compared directly, since an enum has no records to follow.
			if (PredefinedType != i.PredefinedType) {
				return false;
			}
			List<IfcId> thisIfcIds;
			// Each side looks up its add-ons under its own IfcId in its own map, since the two
			// records may sit in different databases with different ids; a missing list on either
			// side is passed as null.
			thisIfcIds = ((thisAddOns != null) && thisAddOns.TryGetValue(IfcId, out var thisValue)) ? thisValue : null;
			List<IfcId> otherIfcIds;
			otherIfcIds = ((itemAddOns != null) && itemAddOns.TryGetValue(i.IfcId, out var otherValue)) ? otherValue : null;
			return Database.DeepEqualsExpressSet(thisIfcIds, thisAddOns, i.Database, otherIfcIds, itemAddOns, true);
		}
	}
}
