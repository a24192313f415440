/*
 * Represents a system furniture element type record inside an IfcDatabase, adding one
 * PredefinedType value to the attributes held by IfcFurnishingElementType. Records come from
 * parsed text through TrySystemFurnitureElementTypeFromIfcString, from Spawn, or from copying
 * between databases. Each of these paths ends in a constructor that computes a content hash, and
 * the public constructor also registers the object. ToString writes the record back as one text
 * line, in the same attribute order the parser reads. The content hash, SameContent, DeepHash and
 * DeepEquals all leave out GlobalId and OwnerHistory, and SpawnDeepCopyTo uses them to reuse an
 * equal record in the target instead of duplicating it.
 */
using NotIfc;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
namespace NotIfc.Ifc4
{
	public sealed class IfcSystemFurnitureElementType : IfcFurnishingElementType
	{
		/// <summary>
		/// Entry pairs a DataEntry state with a value; the enum value only counts when Data is
		/// DataEntry.Value, as the hash methods show.
		/// </summary>
		public readonly Entry<IfcSystemFurnitureElementTypeEnum> PredefinedType;
		public override IfcClassId ClassId() => IfcClassId.IfcSystemFurnitureElementType;
		/// <summary>
		/// Computes the content hash from the content attributes only, so GlobalId and OwnerHistory
		/// do not affect it. Unlike the private constructor, this one registers the new object in
		/// the database, so constructing one always adds it.
		/// </summary>
		public IfcSystemFurnitureElementType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSystemFurnitureElementTypeEnum> predefinedType_10)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{
			AddToDatabase();
		}
		
		/// <summary>
		/// Builds the object without registering it. SpawnDeepCopyTo uses it for a detached probe
		/// with a null database, and also for a record that it adds itself after the duplicate
		/// check.
		/// </summary>
		private IfcSystemFurnitureElementType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSystemFurnitureElementTypeEnum> predefinedType_10, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			PredefinedType = predefinedType_10;
		}
		
		/// <summary>
		/// Creates and registers a new record with the next free id: if MaxIfcId returns 41, the
		/// new object gets 42. A GlobalId already known to db throws before anything is created, so
		/// guids stay unique within one database.
		/// </summary>
		public static IfcSystemFurnitureElementType Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSystemFurnitureElementTypeEnum> predefinedType_10)
		{
			if (db.GetIfcIdForGuid(globalId_1).HasValue) { throw new Exception("IfcSystemFurnitureElementType.Spawn : database already contains guid "+globalId_1.IfcGuid); }
			return new IfcSystemFurnitureElementType(db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}
		/// <summary>
		/// Parses attribute strings for a record whose id and GlobalId the caller has already read,
		/// so data[0] is not read here. data[1] through data[9] map to OwnerHistory through
		/// PredefinedType in order. An index past the end of data is treated as "$", so a list of 5
		/// strings leaves indices 5 to 9 unset. Each failed field logs a warning, falls back to a
		/// Null entry and clears Parsed, but the object is still built and registered.
		/// </summary>
		public static (bool Parsed, IfcBase Value) TrySystemFurnitureElementTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
		{
			// Stays true only if every field parses; one failure makes the whole result report
			// false.
			bool parsed = true;
			string str = (1 < data.Count) ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2)) { parsed = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcSystemFurnitureElementType {(ImportIO.ToIfcString(id))} : Cannot parse Entry<IfcId> from {str}"); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			str = (2 < data.Count) ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3)) { parsed = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcSystemFurnitureElementType {(ImportIO.ToIfcString(id))} : Cannot parse Entry<IfcId> from {str}"); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			str = (3 < data.Count) ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4)) { parsed = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcSystemFurnitureElementType {(ImportIO.ToIfcString(id))} : Cannot parse Entry<IfcId> from {str}"); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			str = (4 < data.Count) ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> applicableOccurrence_5)) { parsed = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcSystemFurnitureElementType {(ImportIO.ToIfcString(id))} : Cannot parse Entry<IfcId> from {str}"); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			str = (5 < data.Count) ? data[5] : "$";
			// Collection fields fall back to an empty id collection rather than a null reference,
			// so the fallback entry still holds a collection.
			if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6)) { parsed = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcSystemFurnitureElementType {(ImportIO.ToIfcString(id))} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {str}"); hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			str = (6 < data.Count) ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7)) { parsed = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcSystemFurnitureElementType {(ImportIO.ToIfcString(id))} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {str}"); representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			str = (7 < data.Count) ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> tag_8)) { parsed = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcSystemFurnitureElementType {(ImportIO.ToIfcString(id))} : Cannot parse Entry<IfcId> from {str}"); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			str = (8 < data.Count) ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> elementType_9)) { parsed = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcSystemFurnitureElementType {(ImportIO.ToIfcString(id))} : Cannot parse Entry<IfcId> from {str}"); elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			str = (9 < data.Count) ? data[9] : "$";
			// The enum fallback pairs the NULL member with DataEntry.Null.
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcSystemFurnitureElementTypeEnum> predefinedType_10)) { parsed = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcSystemFurnitureElementType {(ImportIO.ToIfcString(id))} : Cannot parse Entry<Ifc4.IfcSystemFurnitureElementTypeEnum> from {str}"); predefinedType_10 = new Entry<IfcSystemFurnitureElementTypeEnum>(DataEntry.Null, IfcSystemFurnitureElementTypeEnum.NULL); }
			return (parsed, new IfcSystemFurnitureElementType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}
		
		/// <summary>
		/// Emits the record as "id= IFCSYSTEMFURNITUREELEMENTTYPE(...);" with attributes in the
		/// order the parser expects, so text written here can be read back by
		/// TrySystemFurnitureElementTypeFromIfcString. Fields written through SelectToIfcString are
		/// also given the database.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCSYSTEMFURNITUREELEMENTTYPE("
				+ global::ImportIO.ToIfcString(GlobalId) + ","
				+ ImportIO.ToIfcString(OwnerHistory) + ","
				+ ImportIO.SelectToIfcString(Name, Database) + ","
				+ ImportIO.SelectToIfcString(Description, Database) + ","
				+ ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + ","
				+ ImportIO.ToIfcString(HasPropertySets) + ","
				+ ImportIO.ToIfcString(RepresentationMaps) + ","
				+ ImportIO.SelectToIfcString(Tag, Database) + ","
				+ ImportIO.SelectToIfcString(ElementType, Database) + ","
				+ ImportIO.ToIfcString(PredefinedType)
				+ ");";
		}
		/// <summary>
		/// PredefinedType is an enum value, not a reference, so this type adds no ids beyond those
		/// the base class reports.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}
		/// <summary>
		/// Copies this record into another database by translating each reference through map,
		/// while GlobalId and PredefinedType are carried over unchanged. The public constructor is
		/// used, so the copy registers itself in other and its hash is recomputed from the
		/// translated ids.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var nId = IfcId.IfcIdCopy(map);
			var nOwnerHistory = OwnerHistory.IfcIdCopy(map);
			var nName = Name.IfcIdCopy(map);
			var nDescription = Description.IfcIdCopy(map);
			var nApplicableOccurrence = ApplicableOccurrence.IfcIdCopy(map);
			var nHasPropertySets = HasPropertySets.IfcIdCopy(map);
			var nRepresentationMaps = RepresentationMaps.IfcIdCopy(map);
			var nTag = Tag.IfcIdCopy(map);
			var nElementType = ElementType.IfcIdCopy(map);
			new IfcSystemFurnitureElementType(other, nId, GlobalId, nOwnerHistory, nName, nDescription, nApplicableOccurrence, nHasPropertySets, nRepresentationMaps, nTag, nElementType, PredefinedType);
		}
		/// <summary>
		/// Deep copy with de-duplication. A source id already present in map is skipped, so
		/// repeated calls for the same object do nothing.
		/// </summary>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (!map.ContainsKey(IfcId))
			{
				// Referenced objects are spawned first, so their target ids are known before the
				// hash and the probe below are built from them.
				var nOwnerHistory = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var nName = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var nDescription = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var nApplicableOccurrence = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var nHasPropertySets = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var nRepresentationMaps = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var nTag = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var nElementType = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				// Keeps the original GlobalId unless the target already uses it; in that case a
				// fresh guid is taken so the target does not hold two records with one guid.
				var nGlobalId = (target.GetIfcIdForGuid(GlobalId).HasValue) ? target.SpawnGuid() : GlobalId;
				var nContentHash = ComputeContentHash(nName, nDescription, nApplicableOccurrence, nHasPropertySets, nRepresentationMaps, nTag, nElementType, PredefinedType);
				// The probe uses the private constructor with a null database, so it is never
				// registered; ExistingIfcId only sees its content and hash.
				var identicalIfcIds = target.ExistingIfcId(new IfcSystemFurnitureElementType(null, IfcId.Null, nGlobalId, nOwnerHistory, nName, nDescription, nApplicableOccurrence, nHasPropertySets, nRepresentationMaps, nTag, nElementType, PredefinedType, nContentHash));
				if (identicalIfcIds != null)
				{
					// Candidates are walked in ascending id order, so when several equal records
					// exist the lowest id is the one reused.
					foreach (var ifcId in identicalIfcIds.OrderBy(x => x.Id))
					{
						var other = (IfcSystemFurnitureElementType)target.GetObject(ifcId);
						// Equal content hashes alone do not decide reuse; a full DeepEquals,
						// including add-ons, must also pass.
						if (DeepEquals(thisAddOns, other, targetAddOns, false))
						{
							map.Add(IfcId, ifcId);
							return;
						}
					}
				}
				// When nothing matches, a new record takes the next free id. It is registered
				// explicitly because the private constructor does not do this, and it is mapped
				// before add-ons are copied so they can hook onto its new id.
				var newOne = new IfcSystemFurnitureElementType(target, new IfcId(target.MaxIfcId()+1), nGlobalId, nOwnerHistory, nName, nDescription, nApplicableOccurrence, nHasPropertySets, nRepresentationMaps, nTag, nElementType, PredefinedType, nContentHash);
				newOne.AddToDatabase();
				map.Add(IfcId, newOne.IfcId);
				// Add-ons attached to the source in thisAddOns are recreated against newOne. Ids
				// that do not resolve to an object in the source database are skipped.
				if (thisAddOns.TryGetValue(IfcId, out var addOnIds))
				{
					if (addOnIds != null)
					{
						foreach (var addOn in addOnIds.Select(id => Database.GetObject(id)).Where(x => x != null))
						{
							addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newOne.IfcId);
						}
					}
				}
			}
		}
		/// <summary>
		/// Empty because this type hooks onto nothing as an add-on; AddOnTo below likewise returns
		/// no hook ids.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}
		/// <summary>
		/// Full equality requires identical GlobalId and OwnerHistory, followed by the content
		/// check.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if ((item != null) && (item is IfcSystemFurnitureElementType candidate))
			{
				if ((GlobalId == candidate.GlobalId) && (OwnerHistory == candidate.OwnerHistory))
				{
					return SameContent(candidate);
				}
			}
			return false;
		}
		/// <summary>
		/// Compares the referenced ids themselves, not what they point to. HasPropertySets uses the
		/// set comparison while RepresentationMaps uses ContentEquals, mirroring how
		/// ComputeContentHash feeds the two collections.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if ((item != null) && (item is IfcSystemFurnitureElementType candidate))
			{
				if ((Name == candidate.Name) && (Description == candidate.Description) && (ApplicableOccurrence == candidate.ApplicableOccurrence) && (HasPropertySets.ContentEqualsExpressSet(candidate.HasPropertySets)) && (RepresentationMaps.ContentEquals(candidate.RepresentationMaps)) && (Tag == candidate.Tag) && (ElementType == candidate.ElementType) && (PredefinedType == candidate.PredefinedType))
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Hashes the same attributes SameContent compares, in a fixed order, so records that
		/// SameContent treats as equal also get equal hashes.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSystemFurnitureElementTypeEnum> predefinedType_10)
		{
			var crc = new Obtevia.Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, applicableOccurrence_5);
			ImportExtensions.AddExpressSet(crc, hasPropertySets_6);
			ImportExtensions.Add(crc, representationMaps_7);
			ImportIO.Add(crc, tag_8);
			ImportIO.Add(crc, elementType_9);
			// The DataEntry state byte goes in first and the enum byte only when a value is
			// present, so an unset type and a set one hash differently.
			crc.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value)
			{
				crc.Add((byte)predefinedType_10.Value);
			}
			return crc.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
		/// <summary>
		/// Works like ComputeContentHash, but each reference is hashed through the database by what
		/// it points to. The hash of the add-ons attached to this object is mixed in last, and when
		/// addOns is null a null add-on list is passed on.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Obtevia.Crc32();
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
			crc.AddDeepHash(Database, ApplicableOccurrence, addOns);
			crc.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
			crc.AddDeepHash(Database, RepresentationMaps, addOns);
			crc.AddDeepHash(Database, Tag, addOns);
			crc.AddDeepHash(Database, ElementType, addOns);
			crc.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
			{
				crc.Add((byte)PredefinedType.Value);
			}
			var addOnsToMe = ((addOns != null) && addOns.TryGetValue(IfcId, out var ___x)) ? ___x : null;
			crc.Add(Database.DeepHashExpressSet(addOnsToMe, addOns, true));
			
			return crc.Inverse;
		}
		/// <summary>
		/// Compares two records structurally across two databases. Each reference is resolved in
		/// its own database and compared deeply, stopping at the first difference, while
		/// PredefinedType is compared directly. Finally, the add-on lists attached to each object,
		/// looked up by each side's own id, must match as a set.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) { return false; }
			if (!(item is IfcSystemFurnitureElementType candidate)) { return false; }
			
			if (!Database.DeepEquals(Name, thisAddOns, candidate.Database, candidate.Name, itemAddOns)) { return false; }
			if (!Database.DeepEquals(Description, thisAddOns, candidate.Database, candidate.Description, itemAddOns)) { return false; }
			if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, candidate.Database, candidate.ApplicableOccurrence, itemAddOns)) { return false; }
			if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, candidate.Database, candidate.HasPropertySets, itemAddOns)) { return false; }
			if (!Database.DeepEquals(RepresentationMaps, thisAddOns, candidate.Database, candidate.RepresentationMaps, itemAddOns)) { return false; }
			if (!Database.DeepEquals(Tag, thisAddOns, candidate.Database, candidate.Tag, itemAddOns)) { return false; }
			if (!Database.DeepEquals(ElementType, thisAddOns, candidate.Database, candidate.ElementType, itemAddOns)) { return false; }
			if (PredefinedType != candidate.PredefinedType) { return false; }
			var thisAddOnsToMe = ((thisAddOns != null) && thisAddOns.TryGetValue(IfcId, out var originalAddOnIds)) ? originalAddOnIds : null;
			var itemAddOnsToMe = ((itemAddOns != null) && itemAddOns.TryGetValue(candidate.IfcId, out var otherAddOnIds)) ? otherAddOnIds : null;
			return Database.DeepEqualsExpressSet(thisAddOnsToMe, thisAddOns, candidate.Database, itemAddOnsToMe, itemAddOns, true);
		}
		
	}
}
