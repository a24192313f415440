/*
 * Models a fire suppression terminal occurrence held in an IfcDatabase. Instances are built from
 * parsed attribute strings or by Spawn, written back as one text line, copied into another
 * database and compared. Every creation path goes through the public constructor, which computes a
 * CRC32 content hash before the private constructor stores the attributes and then calls
 * AddToDatabase, so creating an instance also registers it. SameData checks GlobalId and
 * OwnerHistory and then defers to SameContent, which covers the same attributes as
 * ComputeContentHash. DeepHash and DeepEquals instead follow references through the database and a
 * caller-supplied add-on map keyed by IfcId.
 */
namespace NotIfc.Ifc4x3Add2 {
	public sealed class IfcFireSuppressionTerminal : IfcFlowTerminal {

		/// <summary>
		/// The enum sits in an Entry so it can be absent: Data says whether a value is present, and
		/// hashing only reads Value when Data is DataEntry.Value.
		/// </summary>
		public readonly Entry<IfcFireSuppressionTerminalTypeEnum> PredefinedType;

		public override IfcClassId ClassId() {
			return IfcClassId.IfcFireSuppressionTerminal;
		}

		/// <summary>
		/// Computes the content hash from the arguments before chaining to the private constructor,
		/// then registers the finished object through AddToDatabase; Spawn, the parser and
		/// AddCopyTo all create instances through here.
		/// </summary>
		public IfcFireSuppressionTerminal(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcFireSuppressionTerminalTypeEnum> predefinedType_9)
		: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9)) { AddToDatabase(); }

		/// <summary>
		/// Receives the precomputed hash and hands it to the base with the inherited attributes;
		/// only the enum attribute is stored at this level.
		/// </summary>
		private IfcFireSuppressionTerminal(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcFireSuppressionTerminalTypeEnum> predefinedType_9, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash) {
			PredefinedType = predefinedType_9;
		}

		/// <summary>
		/// Creates an instance under a fresh id one above the database's current maximum, so a
		/// maximum of 41 yields id 42.
		/// </summary>
		public static IfcFireSuppressionTerminal Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcFireSuppressionTerminalTypeEnum> predefinedType_9) {
			// Throws instead of creating a second entity whose GlobalId the database already maps
			// to an id.
			if (db.GetIfcIdForGuid(globalId_1) != null) {
				throw new System.Exception("IfcFireSuppressionTerminal.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			return new IfcFireSuppressionTerminal(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
		}

		/// <summary>
		/// Slot 0 of data is not read because the guid arrives already parsed as globalId_1; slots
		/// 1 to 8 map in order from owner history to predefined type. A failed parse logs a
		/// warning, clears ok and substitutes a null entry, so the object is still created and
		/// registered, and the returned flag tells the caller whether every slot parsed.
		/// </summary>
		public static (bool, IfcBase) TryFireSuppressionTerminalFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data) {
			bool ok = true;
			// Slots past the end of data are read as "$" rather than throwing, so a list of 5
			// items gives slots 5 to 8 that text.
			string arg = (1 < data.Count ? data[1] : "$");
			if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> ownerHistory_2)) {
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcFireSuppressionTerminal " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			arg = (2 < data.Count ? data[2] : "$");
			if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> name_3)) {
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcFireSuppressionTerminal " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			arg = (3 < data.Count ? data[3] : "$");
			if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> description_4)) {
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcFireSuppressionTerminal " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			arg = (4 < data.Count ? data[4] : "$");
			if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> objectType_5)) {
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcFireSuppressionTerminal " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			arg = (5 < data.Count ? data[5] : "$");
			if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> objectPlacement_6)) {
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcFireSuppressionTerminal " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			arg = (6 < data.Count ? data[6] : "$");
			if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> representation_7)) {
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcFireSuppressionTerminal " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
				representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			arg = (7 < data.Count ? data[7] : "$");
			if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> tag_8)) {
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcFireSuppressionTerminal " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			arg = (8 < data.Count ? data[8] : "$");
			if (!ImportIO.TryFromIfcString(arg, out Entry<IfcFireSuppressionTerminalTypeEnum> predefinedType_9)) {
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcFireSuppressionTerminal " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcFireSuppressionTerminalTypeEnum> from " + arg);
				// Pairs the NULL member with DataEntry.Null; ComputeContentHash then adds only the
				// null marker for this attribute, not the enum value.
				predefinedType_9 = new Entry<IfcFireSuppressionTerminalTypeEnum>(DataEntry.Null, IfcFireSuppressionTerminalTypeEnum.NULL);
			}
			return (ok, new IfcFireSuppressionTerminal(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
		}

		/// <summary>
		/// Attributes are written in the same slot order the parser reads them, GlobalId first and
		/// then slots 1 to 8, so a written line lines up with
		/// TryFireSuppressionTerminalFromIfcString when read back.
		/// </summary>
		public override string ToString() {
			return ImportIO.ToIfcString(IfcId) + "= IFCFIRESUPPRESSIONTERMINAL(" +
				global::ImportIO.ToIfcString(GlobalId) + "," +
				ImportIO.ToIfcString(OwnerHistory) + "," +
				ImportIO.SelectToIfcString(Name, Database) + "," +
				ImportIO.SelectToIfcString(Description, Database) + "," +
				ImportIO.SelectToIfcString(ObjectType, Database) + "," +
				ImportIO.ToIfcString(ObjectPlacement) + "," +
				ImportIO.ToIfcString(Representation) + "," +
				ImportIO.SelectToIfcString(Tag, Database) + "," +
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
		/// Translates this entity's own id and every referenced id through map; GlobalId and
		/// PredefinedType hold no ids and pass through unchanged. The new instance is not kept here
		/// because its public constructor registers it in other.
		/// </summary>
		public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			IfcId copy_id = SharedExtensions.IfcIdCopy(IfcId, map);
			Entry<IfcId> copy_ownerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
			Entry<IfcId> copy_name_3 = ImportExtensions.IfcIdCopy(Name, map);
			Entry<IfcId> copy_description_4 = ImportExtensions.IfcIdCopy(Description, map);
			Entry<IfcId> copy_objectType_5 = ImportExtensions.IfcIdCopy(ObjectType, map);
			Entry<IfcId> copy_objectPlacement_6 = ImportExtensions.IfcIdCopy(ObjectPlacement, map);
			Entry<IfcId> copy_representation_7 = ImportExtensions.IfcIdCopy(Representation, map);
			Entry<IfcId> copy_tag_8 = ImportExtensions.IfcIdCopy(Tag, map);
			new IfcFireSuppressionTerminal(other, copy_id, GlobalId, copy_ownerHistory_2, copy_name_3, copy_description_4, copy_objectType_5, copy_objectPlacement_6, copy_representation_7, copy_tag_8, PredefinedType);
		}

		/// <summary>
		/// Null, or an item of any other type, gives false; identity is checked first, and then the
		/// remaining attributes through SameContent.
		/// </summary>
		public override bool SameData(IIfcBase item) {
			if(item != null && item is IfcFireSuppressionTerminal e) {
				if(GlobalId == e.GlobalId) {
					if(OwnerHistory == e.OwnerHistory) {
						return SameContent(e);
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Covers exactly the attributes ComputeContentHash folds in, so GlobalId and OwnerHistory
		/// are ignored here and two entities with different guids can still have the same content.
		/// </summary>
		public override bool SameContent(IIfcBase item) {
			if(item != null && item is IfcFireSuppressionTerminal e) {
				if(Name == e.Name) {
					if(Description == e.Description) {
						if(ObjectType == e.ObjectType) {
							if(ObjectPlacement == e.ObjectPlacement) {
								if(Representation == e.Representation) {
									if(Tag == e.Tag) {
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
			return false;
		}

		/// <summary>
		/// Folds the content attributes into a CRC32 in a fixed order, leaving out GlobalId and
		/// OwnerHistory as SameContent does; an attribute added to one of the two should be added
		/// to the other, or equal content could hash differently.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcFireSuppressionTerminalTypeEnum> predefinedType_9) {
			Obtevia.Crc32 crc32 = new Obtevia.Crc32();
			ImportIO.Add(crc32, name_3);
			ImportIO.Add(crc32, description_4);
			ImportIO.Add(crc32, objectType_5);
			ImportIO.Add(crc32, objectPlacement_6);
			ImportIO.Add(crc32, representation_7);
			ImportIO.Add(crc32, tag_8);
			// The enum adds its Data marker as one byte and its value as a second byte only when
			// Data is DataEntry.Value, so two null entries hash alike whatever enum value they
			// hold.
			crc32.Add((byte)predefinedType_9.Data);
			if(predefinedType_9.Data == DataEntry.Value) {
				crc32.Add((byte)predefinedType_9.Value);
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
		/// Passes each reference, with the database and addOns, to AddDeepHash instead of hashing
		/// the raw id as ComputeContentHash does; the enum is added the same way in both methods.
		/// </summary>
		public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn) {
			Obtevia.Crc32 crc32 = new Obtevia.Crc32();

			ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, ObjectPlacement, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, Representation, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, Tag, addOns);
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
		/// difference. Each side resolves its references in its own database with its own add-on
		/// map, so the two items may belong to different databases.
		/// </summary>
		public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn) {
			if (item != null && item is IfcFireSuppressionTerminal itemT) {
				if(false == ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, itemT.Database, itemT.Name, itemAddOns)) {
					return false;
				}
				if(false == ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, itemT.Database, itemT.Description, itemAddOns)) {
					return false;
				}
				if(false == ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, itemT.Database, itemT.ObjectType, itemAddOns)) {
					return false;
				}
				if(false == ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, itemT.Database, itemT.ObjectPlacement, itemAddOns)) {
					return false;
				}
				if(false == ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, itemT.Database, itemT.Representation, itemAddOns)) {
					return false;
				}
				if(false == ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, itemT.Database, itemT.Tag, itemAddOns)) {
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
