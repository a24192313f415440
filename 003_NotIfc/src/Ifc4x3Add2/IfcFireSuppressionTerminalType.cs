/*
 * Models a fire suppression terminal type held in an IfcDatabase. Instances are built from parsed
 * attribute strings or by Spawn, written back as one text line, copied into another database and
 * compared. The public constructor computes a CRC32 content hash over every attribute except
 * GlobalId and OwnerHistory, passes it to the private constructor and then calls AddToDatabase, so
 * each creation path registers the object. Two attributes are id collections: HasPropertySets is
 * hashed and compared through the ExpressSet helpers and RepresentationMaps through the plain
 * collection helpers, and every hashing and comparison method keeps that split.
 */
namespace NotIfc.Ifc4x3Add2 {
	public sealed class IfcFireSuppressionTerminalType : IfcFlowTerminalType {

		/// <summary>
		/// The enum sits in an Entry so it can be absent: Data says whether a value is present, and
		/// hashing only reads Value when Data is DataEntry.Value.
		/// </summary>
		public readonly Entry<IfcFireSuppressionTerminalTypeEnum> PredefinedType;

		public override IfcClassId ClassId() {
			return IfcClassId.IfcFireSuppressionTerminalType;
		}

		/// <summary>
		/// Computes the content hash from the arguments before chaining to the private constructor,
		/// then registers the object through AddToDatabase; Spawn, the parser and AddCopyTo all
		/// create instances through here.
		/// </summary>
		public IfcFireSuppressionTerminalType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcFireSuppressionTerminalTypeEnum> predefinedType_10)
		: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10)) { AddToDatabase(); }

		/// <summary>
		/// Receives the precomputed hash and passes it to the base with the inherited attributes,
		/// including both collections; only the enum is stored at this level.
		/// </summary>
		private IfcFireSuppressionTerminalType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcFireSuppressionTerminalTypeEnum> predefinedType_10, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash) {
			PredefinedType = predefinedType_10;
		}

		/// <summary>
		/// Creates an instance under a fresh id one above the database's current maximum, so a
		/// maximum of 41 yields id 42.
		/// </summary>
		public static IfcFireSuppressionTerminalType Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcFireSuppressionTerminalTypeEnum> predefinedType_10) {
			// Throws instead of creating a second entity whose GlobalId the database already maps
			// to an id.
			if (db.GetIfcIdForGuid(globalId_1) != null) {
				throw new System.Exception("IfcFireSuppressionTerminalType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			return new IfcFireSuppressionTerminalType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}

		/// <summary>
		/// Slot 0 of data is not read because the guid arrives already parsed as globalId_1; slots
		/// 1 to 9 map in order from owner history to predefined type, with slots 5 and 6 holding
		/// the two id collections. A failed parse logs a warning, clears ok and substitutes a null
		/// entry, so the object is still created and registered, and the returned flag tells the
		/// caller whether every slot parsed.
		/// </summary>
		public static (bool, IfcBase) TryFireSuppressionTerminalTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data) {
			bool ok = true;
			// Slots past the end of data are read as "$" rather than throwing, so a list of 7
			// items gives slots 7 to 9 that text.
			string arg = (1 < data.Count ? data[1] : "$");
			if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> ownerHistory_2)) {
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcFireSuppressionTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			arg = (2 < data.Count ? data[2] : "$");
			if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> name_3)) {
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcFireSuppressionTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			arg = (3 < data.Count ? data[3] : "$");
			if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> description_4)) {
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcFireSuppressionTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			arg = (4 < data.Count ? data[4] : "$");
			if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> applicableOccurrence_5)) {
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcFireSuppressionTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			arg = (5 < data.Count ? data[5] : "$");
			if (!ImportIO.TryFromIfcString(arg, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6)) {
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcFireSuppressionTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + arg);
				// A failed collection parse stores ImportIO.EmptyIfcIdCollection under
				// DataEntry.Null, so on this path the value is an empty collection, not a null
				// reference.
				hasPropertySets_6 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			arg = (6 < data.Count ? data[6] : "$");
			if (!ImportIO.TryFromIfcString(arg, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7)) {
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcFireSuppressionTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + arg);
				representationMaps_7 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			arg = (7 < data.Count ? data[7] : "$");
			if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> tag_8)) {
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcFireSuppressionTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			arg = (8 < data.Count ? data[8] : "$");
			if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> elementType_9)) {
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcFireSuppressionTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
				elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			arg = (9 < data.Count ? data[9] : "$");
			if (!ImportIO.TryFromIfcString(arg, out Entry<IfcFireSuppressionTerminalTypeEnum> predefinedType_10)) {
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcFireSuppressionTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcFireSuppressionTerminalTypeEnum> from " + arg);
				// Pairs the NULL member with DataEntry.Null; ComputeContentHash then adds only the
				// null marker for this attribute, not the enum value.
				predefinedType_10 = new Entry<IfcFireSuppressionTerminalTypeEnum>(DataEntry.Null, IfcFireSuppressionTerminalTypeEnum.NULL);
			}
			return (ok, new IfcFireSuppressionTerminalType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}

		/// <summary>
		/// Attributes are written in the same slot order the parser reads them, GlobalId first and
		/// then slots 1 to 9, so a written line lines up with
		/// TryFireSuppressionTerminalTypeFromIfcString when read back.
		/// </summary>
		public override string ToString() {
			return ImportIO.ToIfcString(IfcId) + "= IFCFIRESUPPRESSIONTERMINALTYPE(" +
				global::ImportIO.ToIfcString(GlobalId) + "," +
				ImportIO.ToIfcString(OwnerHistory) + "," +
				ImportIO.SelectToIfcString(Name, Database) + "," +
				ImportIO.SelectToIfcString(Description, Database) + "," +
				ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," +
				ImportIO.ToIfcString(HasPropertySets) + "," +
				ImportIO.ToIfcString(RepresentationMaps) + "," +
				ImportIO.SelectToIfcString(Tag, Database) + "," +
				ImportIO.SelectToIfcString(ElementType, Database) + "," +
				ImportIO.ToIfcString(PredefinedType) + ");";
		}

		/// <summary>
		/// Adds nothing to the base list, since the only attribute stored at this level is an enum
		/// and holds no id.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() {
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Translates this entity's own id and every referenced id through map, using the
		/// collection overload of IfcIdCopy for property sets and representation maps. GlobalId and
		/// PredefinedType pass through unchanged, and the new instance is not kept because its
		/// public constructor registers it in other.
		/// </summary>
		public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			IfcId copy_id = SharedExtensions.IfcIdCopy(IfcId, map);
			Entry<IfcId> copy_ownerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
			Entry<IfcId> copy_name_3 = ImportExtensions.IfcIdCopy(Name, map);
			Entry<IfcId> copy_description_4 = ImportExtensions.IfcIdCopy(Description, map);
			Entry<IfcId> copy_applicableOccurrence_5 = ImportExtensions.IfcIdCopy(ApplicableOccurrence, map);
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> copy_hasPropertySets_6 = ImportExtensions.IfcIdCopy(HasPropertySets, map);
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> copy_representationMaps_7 = ImportExtensions.IfcIdCopy(RepresentationMaps, map);
			Entry<IfcId> copy_tag_8 = ImportExtensions.IfcIdCopy(Tag, map);
			Entry<IfcId> copy_elementType_9 = ImportExtensions.IfcIdCopy(ElementType, map);
			new IfcFireSuppressionTerminalType(other, copy_id, GlobalId, copy_ownerHistory_2, copy_name_3, copy_description_4, copy_applicableOccurrence_5, copy_hasPropertySets_6, copy_representationMaps_7, copy_tag_8, copy_elementType_9, PredefinedType);
		}

		/// <summary>
		/// Null, or an item of any other type, gives false; identity is checked first, and then the
		/// remaining attributes through SameContent.
		/// </summary>
		public override bool SameData(IIfcBase item) {
			if(item != null && item is IfcFireSuppressionTerminalType e) {
				if(GlobalId == e.GlobalId) {
					if(OwnerHistory == e.OwnerHistory) {
						return SameContent(e);
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Covers exactly the attributes ComputeContentHash folds in. HasPropertySets is compared
		/// with ContentEqualsExpressSet and RepresentationMaps with ContentEquals, matching the
		/// AddExpressSet and Add calls in the hash; if these pairs drift apart, equal content could
		/// hash differently.
		/// </summary>
		public override bool SameContent(IIfcBase item) {
			if(item != null && item is IfcFireSuppressionTerminalType e) {
				if(Name == e.Name) {
					if(Description == e.Description) {
						if(ApplicableOccurrence == e.ApplicableOccurrence) {
							if(ImportExtensions.ContentEqualsExpressSet(HasPropertySets, e.HasPropertySets)) {
								if(ImportExtensions.ContentEquals(RepresentationMaps, e.RepresentationMaps)) {
									if(Tag == e.Tag) {
										if(ElementType == e.ElementType) {
											if(PredefinedType == e.PredefinedType) {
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

		/// <summary>
		/// Folds the content attributes into a CRC32 in a fixed order, leaving out GlobalId and
		/// OwnerHistory as SameContent does; an attribute added here should also be compared there.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcFireSuppressionTerminalTypeEnum> predefinedType_10) {
			Obtevia.Crc32 crc32 = new Obtevia.Crc32();
			ImportIO.Add(crc32, name_3);
			ImportIO.Add(crc32, description_4);
			ImportIO.Add(crc32, applicableOccurrence_5);
			// Property sets go through the ExpressSet hashing helper and representation maps
			// through the plain one, the same split SameContent, DeepHash and DeepEquals use.
			ImportExtensions.AddExpressSet(crc32, hasPropertySets_6);
			ImportExtensions.Add(crc32, representationMaps_7);
			ImportIO.Add(crc32, tag_8);
			ImportIO.Add(crc32, elementType_9);
			// The enum adds its Data marker as one byte and its value as a second byte only when
			// Data is DataEntry.Value, so two null entries hash alike whatever enum value they
			// hold.
			crc32.Add((byte)predefinedType_10.Data);
			if(predefinedType_10.Data == DataEntry.Value) {
				crc32.Add((byte)predefinedType_10.Value);
			}
			return crc32.Inverse;
		}

		/// <summary>
		/// Names no entity that this one is an add-on of.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() {
			return System.Linq.Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Passes each reference and collection, with the database and addOns, to the AddDeepHash
		/// helpers instead of hashing raw ids as ComputeContentHash does; the enum is added the
		/// same way in both methods.
		/// </summary>
		public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn) {
			Obtevia.Crc32 crc32 = new Obtevia.Crc32();

			ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, ApplicableOccurrence, addOns);
			// Property sets use the ExpressSet variant here, as DeepEquals does, so the hash and
			// the equality test treat this collection alike.
			ImportDeepComparison.AddDeepHashExpressSet(crc32, Database, HasPropertySets, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, RepresentationMaps, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, Tag, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, ElementType, addOns);
			crc32.Add((byte)PredefinedType.Data);
			if(PredefinedType.Data == DataEntry.Value) {
				crc32.Add((byte)PredefinedType.Value);
			}
			// The list stored in addOns under this entity's own id is hashed last; it is null when
			// addOns is null or has no key for this id.
			System.Collections.Generic.List<IfcId> decomposedBy = (addOns != null && addOns.TryGetValue(IfcId, out System.Collections.Generic.List<IfcId> d1) ? d1 : null);
			crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, decomposedBy, addOns, true));

			return crc32.Inverse;
		}

		/// <summary>
		/// Checks attributes in the same order as DeepHash and returns false at the first
		/// difference. Each side resolves references in its own database with its own add-on map,
		/// so the two items may belong to different databases.
		/// </summary>
		public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn) {
			if (item != null && item is IfcFireSuppressionTerminalType itemT) {
				if(false == ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, itemT.Database, itemT.Name, itemAddOns)) {
					return false;
				}
				if(false == ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, itemT.Database, itemT.Description, itemAddOns)) {
					return false;
				}
				if(false == ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, itemT.Database, itemT.ApplicableOccurrence, itemAddOns)) {
					return false;
				}
				// Property sets are compared with the ExpressSet variant and representation maps
				// with the plain one, mirroring DeepHash.
				if(false == ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, itemT.Database, itemT.HasPropertySets, itemAddOns)) {
					return false;
				}
				if(false == ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, itemT.Database, itemT.RepresentationMaps, itemAddOns)) {
					return false;
				}
				if(false == ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, itemT.Database, itemT.Tag, itemAddOns)) {
					return false;
				}
				if(false == ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, itemT.Database, itemT.ElementType, itemAddOns)) {
					return false;
				}
				if(PredefinedType != itemT.PredefinedType) {
					return false;
				}
				// Each item's add-on list is looked up under its own IfcId in its own map, since
				// ids need not agree across databases; a missing key yields null for that side.
				System.Collections.Generic.List<IfcId> thisDecomposedBy = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out System.Collections.Generic.List<IfcId> d1) ? d1 : null);
				System.Collections.Generic.List<IfcId> itemDecomposedBy = (itemAddOns != null && itemAddOns.TryGetValue(itemT.IfcId, out System.Collections.Generic.List<IfcId> d2) ? d2 : null);
				if(false == SharedDeepComparison.DeepEqualsExpressSet(Database, thisDecomposedBy, thisAddOns, itemT.Database, itemDecomposedBy, itemAddOns, true)) {
					return false;
				}
				return true;
			}
			return false;
		}
	}
}
