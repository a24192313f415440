/*
 * Represents one condenser type record held in an IfcDatabase and moves it between text, databases
 * and comparisons. Records arrive either through TryCondenserTypeFromIfcString, which parses the
 * attribute strings of one line, or through Spawn, which assigns the next free id. Both end in the
 * public constructor, which hashes the content and calls AddToDatabase. ToString writes the
 * attributes back in the order they were parsed. AddCopyTo and SpawnDeepCopyTo copy the record
 * into another database through an old-to-new id map, while SameData, SameContent,
 * ComputeContentHash, DeepHash and DeepEquals decide when two records count as equal.
 */
namespace NotIfc.Ifc4
{
	using global::System;
	using global::System.Collections.Generic;
	using global::System.Collections.ObjectModel;
	using global::System.Linq;
	using global::Obtevia;

	public sealed class IfcCondenserType : IfcEnergyConversionDeviceType
	{
		/// <summary>
		/// The only attribute this class adds to the inherited type fields. It is an enum entry
		/// holding no id, so it needs no remapping when copied and adds nothing to
		/// ReferencedIfcIds.
		/// </summary>
		public readonly Entry<IfcCondenserTypeEnum> PredefinedType;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcCondenserType;
		}

		/// <summary>
		/// Computes the content hash from the content attributes, leaving out GlobalId and
		/// OwnerHistory. It passes that hash to the private constructor and then calls
		/// AddToDatabase, so an object built this way has been handed to database by the time the
		/// constructor returns.
		/// </summary>
		public IfcCondenserType
		(
			IfcDatabase database
,			IfcId id
,			QGuid globalId_1
,			Entry<IfcId> ownerHistory_2
,			Entry<IfcId> name_3
,			Entry<IfcId> description_4
,			Entry<IfcId> applicableOccurrence_5
,			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6
,			Entry<ReadOnlyCollection<IfcId>> representationMaps_7
,			Entry<IfcId> tag_8
,			Entry<IfcId> elementType_9
,			Entry<IfcCondenserTypeEnum> predefinedType_10
		)
			: this
			(
			database
,			id
,			globalId_1
,			ownerHistory_2
,			name_3
,			description_4
,			applicableOccurrence_5
,			hasPropertySets_6
,			representationMaps_7
,			tag_8
,			elementType_9
,			predefinedType_10
,			ComputeContentHash
			(
			name_3
,			description_4
,			applicableOccurrence_5
,			hasPropertySets_6
,			representationMaps_7
,			tag_8
,			elementType_9
,			predefinedType_10
			)
			)
		{
			AddToDatabase();
		}

		/// <summary>
		/// Builds the object without calling AddToDatabase and with a caller-supplied hash.
		/// SpawnDeepCopyTo uses it both for a probe with a null database, which is only matched
		/// against, and for the real copy, which it registers itself.
		/// </summary>
		private IfcCondenserType
		(
			IfcDatabase database
,			IfcId id
,			QGuid globalId_1
,			Entry<IfcId> ownerHistory_2
,			Entry<IfcId> name_3
,			Entry<IfcId> description_4
,			Entry<IfcId> applicableOccurrence_5
,			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6
,			Entry<ReadOnlyCollection<IfcId>> representationMaps_7
,			Entry<IfcId> tag_8
,			Entry<IfcId> elementType_9
,			Entry<IfcCondenserTypeEnum> predefinedType_10
,			uint contentHash
		)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			PredefinedType = predefinedType_10;
		}

		/// <summary>
		/// Creates a new record whose id is one above the current maximum, so with a largest id of
		/// 41 the record gets 42. If the GlobalId is already in db, an Exception is thrown before
		/// anything is created. Unlike SpawnDeepCopyTo, no search for an equal existing record is
		/// made.
		/// </summary>
		public static IfcCondenserType Spawn
		(
			IfcDatabase db
,			QGuid globalId_1
,			Entry<IfcId> ownerHistory_2
,			Entry<IfcId> name_3
,			Entry<IfcId> description_4
,			Entry<IfcId> applicableOccurrence_5
,			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6
,			Entry<ReadOnlyCollection<IfcId>> representationMaps_7
,			Entry<IfcId> tag_8
,			Entry<IfcId> elementType_9
,			Entry<IfcCondenserTypeEnum> predefinedType_10
		)
		{
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new Exception("IfcCondenserType.Spawn : database already contains guid " + globalId_1.IfcGuid);

			return new IfcCondenserType
			(
				db
,				new IfcId(db.MaxIfcId() + 1)
,				globalId_1
,				ownerHistory_2
,				name_3
,				description_4
,				applicableOccurrence_5
,				hasPropertySets_6
,				representationMaps_7
,				tag_8
,				elementType_9
,				predefinedType_10
			);
		}

		/// <summary>
		/// Index 0 is not read here because the GlobalId arrives already parsed as globalId_1, so
		/// ownerHistory is data[1] and predefinedType is data[9]. A string that fails to parse is
		/// logged as an error, replaced by a Null entry (an empty id collection for the lists) and
		/// clears the returned flag. The object is still built and registered, so the caller can
		/// receive a registered object together with false.
		/// </summary>
		public static (bool, IfcBase) TryCondenserTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			var allOk = true;
			// An index past the end of data is read as "$", the STEP marker for an unset
			// attribute; with only five strings, for example, indices 5 to 9 all fall back to "$".
			string s_3 = 1 < data.Count ? data[1] : "$";
			if ( ! ImportIO.TryFromIfcString(s_3, out Entry<IfcId> ownerHistory_2))
			{
				allOk = false;
				Messages.Handle(Messages.Type.Error, "IfcCondenserType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s_3);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			s_3 = 2 < data.Count ? data[2] : "$";
			if ( ! ImportIO.TryFromIfcString(s_3, out Entry<IfcId> name_3))
			{
				allOk = false;
				Messages.Handle(Messages.Type.Error, "IfcCondenserType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s_3);
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			s_3 = 3 < data.Count ? data[3] : "$";
			if ( ! ImportIO.TryFromIfcString(s_3, out Entry<IfcId> description_4))
			{
				allOk = false;
				Messages.Handle(Messages.Type.Error, "IfcCondenserType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s_3);
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			s_3 = 4 < data.Count ? data[4] : "$";
			if ( ! ImportIO.TryFromIfcString(s_3, out Entry<IfcId> applicableOccurrence_5))
			{
				allOk = false;
				Messages.Handle(Messages.Type.Error, "IfcCondenserType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s_3);
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			s_3 = 5 < data.Count ? data[5] : "$";
			if ( ! ImportIO.TryFromIfcString(s_3, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
			{
				allOk = false;
				Messages.Handle(Messages.Type.Error, "IfcCondenserType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s_3);
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			s_3 = 6 < data.Count ? data[6] : "$";
			if ( ! ImportIO.TryFromIfcString(s_3, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
			{
				allOk = false;
				Messages.Handle(Messages.Type.Error, "IfcCondenserType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s_3);
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			s_3 = 7 < data.Count ? data[7] : "$";
			if ( ! ImportIO.TryFromIfcString(s_3, out Entry<IfcId> tag_8))
			{
				allOk = false;
				Messages.Handle(Messages.Type.Error, "IfcCondenserType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s_3);
				tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			s_3 = 8 < data.Count ? data[8] : "$";
			if ( ! ImportIO.TryFromIfcString(s_3, out Entry<IfcId> elementType_9))
			{
				allOk = false;
				Messages.Handle(Messages.Type.Error, "IfcCondenserType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s_3);
				elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			s_3 = 9 < data.Count ? data[9] : "$";
			// The fallback puts IfcCondenserTypeEnum.NULL inside a Null entry, so
			// ComputeContentHash sees only the Null flag byte for it.
			if ( ! ImportIO.TryFromIfcString(s_3, out Entry<IfcCondenserTypeEnum> predefinedType_10))
			{
				allOk = false;
				Messages.Handle(Messages.Type.Error, "IfcCondenserType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcCondenserTypeEnum> from " + s_3);
				predefinedType_10 = new Entry<IfcCondenserTypeEnum>(DataEntry.Null, IfcCondenserTypeEnum.NULL);
			}

			return (
				allOk
			,	new IfcCondenserType
				(
				database
,				id
,				globalId_1
,				ownerHistory_2
,				name_3
,				description_4
,				applicableOccurrence_5
,				hasPropertySets_6
,				representationMaps_7
,				tag_8
,				elementType_9
,				predefinedType_10
				)
			);
		}

		/// <summary>
		/// Writes the record as one line with the attributes in the same order
		/// TryCondenserTypeFromIfcString reads them. Name, Description, ApplicableOccurrence, Tag
		/// and ElementType go through SelectToIfcString together with the Database, while the other
		/// attributes are written from the entry alone.
		/// </summary>
		public override string ToString()
		{
			return
			ImportIO.ToIfcString(IfcId)
			+ "= IFCCONDENSERTYPE("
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

		/// <summary>
		/// Only the inherited references are reported, because PredefinedType is a plain value.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Translates this record's own id and every id-valued attribute through map, while
		/// GlobalId and PredefinedType are taken over unchanged. The public constructor registers
		/// the copy in other, so nothing needs to be returned.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var newIfcId_1 = IfcId.IfcIdCopy(map);
			var newOwnerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var newName_3 = Name.IfcIdCopy(map);
			var newDescription_4 = Description.IfcIdCopy(map);
			var newApplicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
			var newHasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
			var newRepresentationMaps_7 = RepresentationMaps.IfcIdCopy(map);
			var newTag_8 = Tag.IfcIdCopy(map);
			var newElementType_9 = ElementType.IfcIdCopy(map);
			new IfcCondenserType
			(
				other
,				newIfcId_1
,				GlobalId
,				newOwnerHistory_2
,				newName_3
,				newDescription_4
,				newApplicableOccurrence_5
,				newHasPropertySets_6
,				newRepresentationMaps_7
,				newTag_8
,				newElementType_9
,				PredefinedType
			);
		}

		/// <summary>
		/// Referenced objects are spawned into target first, so the new attributes hold target ids.
		/// An equal record already in target is then reused if one exists. Only otherwise is a new
		/// record created, after which this record's add-ons are spawned onto it. In both cases map
		/// holds an entry for IfcId when the method returns.
		/// </summary>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// An id already in map has been copied before, so a repeated call does nothing.
			if (!map.ContainsKey(IfcId))
			{
				var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var applicableOccurrence_5 = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var hasPropertySets_6 = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var representationMaps_7 = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var elementType_9 = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				// A GlobalId already taken in target is replaced by a fresh one from SpawnGuid, so
				// the copy does not share it.
				var globalId_1 = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : this.GlobalId;
				uint newContentHash = ComputeContentHash
				(
					name_3
,					description_4
,					applicableOccurrence_5
,					hasPropertySets_6
,					representationMaps_7
,					tag_8
,					elementType_9
,					PredefinedType
				);
				// A probe with a null database and a null id is built only to ask target for
				// candidates. It goes through the private constructor, so AddToDatabase is never
				// called on it.
				var existing = target.ExistingIfcId(new IfcCondenserType(null, IfcId.Null, globalId_1,ownerHistory_2,name_3,description_4,applicableOccurrence_5,hasPropertySets_6,representationMaps_7,tag_8,elementType_9,PredefinedType, newContentHash));
				if (existing != null)
				{
					// Candidates are tried in ascending id order, and the first that DeepEquals
					// accepts is reused, so with matches 12 and 7 the copy maps to 7. DeepEquals
					// ignores GlobalId and OwnerHistory, so a reused record may carry a different
					// GlobalId. When a record is reused, the add-ons are not spawned.
					foreach (var x in existing.OrderBy(x => x.Id))
					{
						var other = (IfcCondenserType)target.GetObject(x);
						if (DeepEquals(thisAddOns, other, targetAddOns, false)) { map.Add(IfcId,x); return; }
					}
				}
				// The private constructor keeps the hash already computed, so AddToDatabase must
				// be called explicitly on the next line.
				IfcCondenserType ifc = new IfcCondenserType(target, new IfcId(target.MaxIfcId()+1), globalId_1, ownerHistory_2,  name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9,  PredefinedType,  newContentHash);
				ifc.AddToDatabase();
				// The map entry is added before the add-ons are spawned, so map already holds the
				// new id while they are processed.
				map.Add(IfcId, ifc.IfcId);

				// A null list counts as no add-ons, and ids that do not resolve to an object in
				// Database are skipped.
				if (thisAddOns.TryGetValue(IfcId, out var thisAddOnList))
				{
					if (thisAddOnList != null)
					{
						foreach (var item in thisAddOnList.Select(id => Database.GetObject(id)).Where(x => x != null))
						{
							item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, ifc.IfcId);
						}
					}
				}

			}
		}

		/// <summary>
		/// This type attaches to no other object, matching AddOnTo, so being spawned as an add-on
		/// copies nothing.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}

		/// <summary>
		/// Equal data means equal GlobalId and OwnerHistory on top of equal content. Anything that
		/// is not an IfcCondenserType counts as unequal.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item is null)
				return false;
			if (!(item is IfcCondenserType x))
				return false;
			if (GlobalId != x.GlobalId)
				return false;
			if (OwnerHistory != x.OwnerHistory)
				return false;
			return SameContent(x);
		}

		/// <summary>
		/// Compares exactly the attributes ComputeContentHash covers. HasPropertySets uses the
		/// ExpressSet comparison and RepresentationMaps the plain one, mirroring AddExpressSet and
		/// Add in the hash.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item is null)
				return false;
			if (!(item is IfcCondenserType x))
				return false;
			if (Name != x.Name)
				return false;
			if (Description != x.Description)
				return false;
			if (ApplicableOccurrence != x.ApplicableOccurrence)
				return false;
			if (!HasPropertySets.ContentEqualsExpressSet(x.HasPropertySets))
				return false;
			if (!RepresentationMaps.ContentEquals(x.RepresentationMaps))
				return false;
			if (Tag != x.Tag)
				return false;
			if (ElementType != x.ElementType)
				return false;
			if (PredefinedType != x.PredefinedType)
				return false;
			return true;
		}

		/// <summary>
		/// Feeds the content attributes into a CRC-32 in a fixed order and returns its Inverse.
		/// GlobalId and OwnerHistory are left out, so records differing only in those share a hash.
		/// The hash must use nothing that SameContent ignores, or records SameContent calls equal
		/// could hash differently.
		/// </summary>
		private static uint ComputeContentHash
		(
			Entry<IfcId> name_3
,			Entry<IfcId> description_4
,			Entry<IfcId> applicableOccurrence_5
,			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6
,			Entry<ReadOnlyCollection<IfcId>> representationMaps_7
,			Entry<IfcId> tag_8
,			Entry<IfcId> elementType_9
,			Entry<IfcCondenserTypeEnum> predefinedType_10
		)
		{
			var crc = new Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, applicableOccurrence_5);
			ImportExtensions.AddExpressSet(crc, hasPropertySets_6);
			ImportExtensions.Add(crc, representationMaps_7);
			ImportIO.Add(crc, tag_8);
			ImportIO.Add(crc, elementType_9);
			// The Data flag byte is always added and the enum value only when Data is Value, so a
			// Null entry hashes the same whatever value it stores.
			crc.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value)
				crc.Add((byte)predefinedType_10.Value);
			return crc.Inverse;
		}

		/// <summary>
		/// Returns no ids, because this type is not an add-on of any other object.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Hashes the same attributes as ComputeContentHash but follows referenced objects through
		/// Database and addOns, then adds a hash of this record's own add-on list. DeepEquals
		/// checks the attributes in the same order.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, ApplicableOccurrence, addOns);
			ImportDeepComparison.AddDeepHashExpressSet(crc, Database, HasPropertySets, addOns);
			ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, RepresentationMaps, addOns);
			ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Tag, addOns);
			ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, ElementType, addOns);
			crc.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
				crc.Add((byte)PredefinedType.Value);
			// A null addOns map and a missing entry for IfcId both yield a null list.
			List<IfcId> thoseAddOns = ((addOns is null) || (!addOns.TryGetValue(IfcId, out thoseAddOns))) ? null : thoseAddOns;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thoseAddOns, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Compares the referenced objects across the two databases rather than their raw ids, so
		/// records in different databases can match. GlobalId and OwnerHistory are not compared.
		/// The add-on lists of both sides, each looked up in its own map, must also match.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item is null) return false;
			if (!(item is IfcCondenserType child)) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)child.Database, child.Name, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Description, thisAddOns, (IfcDataStorage)child.Database, child.Description, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ApplicableOccurrence, thisAddOns, (IfcDataStorage)child.Database, child.ApplicableOccurrence, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, child.Database, child.HasPropertySets, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, RepresentationMaps, thisAddOns, (IfcDataStorage)child.Database, child.RepresentationMaps, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Tag, thisAddOns, (IfcDataStorage)child.Database, child.Tag, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ElementType, thisAddOns, (IfcDataStorage)child.Database, child.ElementType, itemAddOns))
				return false;
			// PredefinedType holds no reference, so a plain comparison is enough.
			if (PredefinedType != child.PredefinedType)
				return false;
			List<IfcId> thisAddOnList = ((thisAddOns is null) || (!thisAddOns.TryGetValue(IfcId, out thisAddOnList))) ? null : thisAddOnList;
			List<IfcId> otherAddOnList = ((itemAddOns is null) || (!itemAddOns.TryGetValue(child.IfcId, out otherAddOnList))) ? null : otherAddOnList;
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnList, thisAddOns, child.Database, otherAddOnList, itemAddOns, true))
				return false;
			return true;
		}
	}
}
