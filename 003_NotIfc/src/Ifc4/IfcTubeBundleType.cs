/*
 * Holds one IFC4 tube bundle type record in an in-memory IfcDatabase. It carries the inherited
 * type attributes plus a predefined-type enum. It is parsed from the attribute strings of a STEP
 * line, written back to that text form, and copied into other databases. Every construction ends
 * in the private constructor, which receives a content hash. The public constructor computes that
 * hash with computeContentHash and then calls AddToDatabase. SpawnDeepCopyTo first spawns
 * everything this record references into the target, then uses the hash and DeepEquals to reuse an
 * equal existing record before creating a new one, recording each source-to-target id in the
 * shared map.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel; // for ReadOnlyCollection
using System.Linq;

namespace NotIfc.Ifc4
{
	using Ifc4;
	using ValueMap = Dictionary<IfcId, IfcId>;
	using AddOnMap = Dictionary<IfcId, List<IfcId>>;

	public sealed class IfcTubeBundleType :
		IfcEnergyConversionDeviceType
	{
		/// <summary>
		/// The only attribute this class adds. It holds an enum value rather than an IfcId, so
		/// AddCopyTo and SpawnDeepCopyTo pass it across unchanged instead of remapping it.
		/// </summary>
		public readonly Entry<IfcTubeBundleTypeEnum> PredefinedType;


		public override IfcClassId ClassId() => IfcClassId.IfcTubeBundleType;

		// constructor computing contentHash via computeContentHash()
		public IfcTubeBundleType(IfcDatabase database, IfcId id,
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2, // : IfcOwnerHistory
			Entry<IfcId> name_3, // : OPTIONAL IfcLabel
			Entry<IfcId> description_4, // : OPTIONAL IfcText
			Entry<IfcId> applicableOccurrence_5, // : OPTIONAL IfcLabel
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, // : OPTIONAL SET [1:?] OF IfcPropertySetDefinition
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7, // : OPTIONAL LIST [1:?] OF IfcRepresentationMap
			Entry<IfcId> tag_8, // : OPTIONAL IfcLabel
			Entry<IfcId> elementType_9, // : OPTIONAL IfcLabel
			Entry<IfcTubeBundleTypeEnum> predefinedType_10
		) :
			this(database, id, globalId_1, ownerHistory_2, name_3, description_4,
				applicableOccurrence_5, hasPropertySets_6, representationMaps_7,
				tag_8, elementType_9, predefinedType_10,
				computeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7,
				tag_8, elementType_9, predefinedType_10)) => AddToDatabase();
		/// <summary>
		/// Takes an already computed contentHash and does not call AddToDatabase, so
		/// SpawnDeepCopyTo can build a lookup probe with a null database and only register the
		/// instance it keeps.
		/// </summary>
		private IfcTubeBundleType(IfcDatabase database, IfcId id,
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2, // : IfcOwnerHistory
			Entry<IfcId> name_3, // : OPTIONAL IfcLabel
			Entry<IfcId> description_4, // : OPTIONAL IfcText
			Entry<IfcId> applicableOccurrence_5, // : OPTIONAL IfcLabel
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, // : OPTIONAL SET [1:?] OF IfcPropertySetDefinition
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7, // : OPTIONAL LIST [1:?] OF IfcRepresentationMap
			Entry<IfcId> tag_8, // : OPTIONAL IfcLabel
			Entry<IfcId> elementType_9, // : OPTIONAL IfcLabel
			Entry<IfcTubeBundleTypeEnum> predefinedType_10
			, uint contentHash
		) :
			base(database, id, globalId_1, ownerHistory_2, name_3, description_4,
				applicableOccurrence_5, hasPropertySets_6, representationMaps_7,
				tag_8, elementType_9, contentHash) =>
			PredefinedType = predefinedType_10;


		// spawn a IfcTubeBundleType to a database, checking first if it already exists in database
		public static IfcTubeBundleType Spawn(IfcDatabase db,
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2, // : IfcOwnerHistory
			Entry<IfcId> name_3, // : OPTIONAL IfcLabel
			Entry<IfcId> description_4, // : OPTIONAL IfcText
			Entry<IfcId> applicableOccurrence_5, // : OPTIONAL IfcLabel
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, // : OPTIONAL SET [1:?] OF IfcPropertySetDefinition
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7, // : OPTIONAL LIST [1:?] OF IfcRepresentationMap
			Entry<IfcId> tag_8, // : OPTIONAL IfcLabel
			Entry<IfcId> elementType_9, // : OPTIONAL IfcLabel
			Entry<IfcTubeBundleTypeEnum> predefinedType_10
		)
		{
			// check for existing guid
			if (db.GetIfcIdForGuid(globalId_1) != null)
				throw new Exception("IfcTubeBundleType.Spawn : database already contains guid " + globalId_1.IfcGuid);

			// The new id is one above the current maximum, e.g. a database whose highest id is 120
			// gets 121. The public constructor then hashes the content and adds the instance to
			// db.
			return new IfcTubeBundleType(db, new IfcId(db.MaxIfcId() + 1),
				globalId_1, ownerHistory_2, name_3, description_4,
				applicableOccurrence_5, hasPropertySets_6, representationMaps_7,
				tag_8, elementType_9, predefinedType_10);
		}


		// IFC PARSING

		// the one that parses IfcString and creates an instance of this type
		public static (bool, IfcBase) TryTubeBundleTypeFromIfcString(IfcDatabase database, IfcId id,
			QGuid globalId_1, List<string> data)
		{
			// Captures id so each failed attribute is reported against this instance's STEP id,
			// naming the expected type and the offending text.
			void message(string value, string type) =>
				Messages.Handle(Messages.Type.Error, "IfcTubeBundleType " + ImportIO.ToIfcString(id) + " : Cannot parse " + type + " from " + value);

			// ok stays true only if all nine attributes parse. A failed attribute is replaced by a
			// null entry and parsing continues, so an instance is always produced.
			var ok = true;
			string x;
			// Index 0 is not read because globalId_1 arrives already parsed. Any index past the
			// end of data is treated as "$", the STEP marker for an unset value.
			x = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(x, out Entry<IfcId> ownerHistory_2))
			{ ok = false; message(x, "Entry<IfcId>"); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			x = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(x, out Entry<IfcId> name_3))
			{ ok = false; message(x, "Entry<IfcId>"); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			x = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(x, out Entry<IfcId> description_4))
			{ ok = false; message(x, "Entry<IfcId>"); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			x = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(x, out Entry<IfcId> applicableOccurrence_5))
			{ ok = false; message(x, "Entry<IfcId>"); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			x = 5 < data.Count ? data[5] : "$";
			// Collection attributes fall back to ImportIO.EmptyIfcIdCollection rather than a null
			// collection, so later code can enumerate them.
			if (!ImportIO.TryFromIfcString(x, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
			{ ok = false; message(x, "Entry<ReadOnlyCollection<IfcId>>"); hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			x = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(x, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
			{ ok = false; message(x, "Entry<ReadOnlyCollection<IfcId>>"); representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			x = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(x, out Entry<IfcId> tag_8))
			{ ok = false; message(x, "Entry<IfcId>"); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			x = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(x, out Entry<IfcId> elementType_9))
			{ ok = false; message(x, "Entry<IfcId>"); elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			x = 9 < data.Count ? data[9] : "$";
			// The enum fallback pairs DataEntry.Null with IfcTubeBundleTypeEnum.NULL.
			if (!ImportIO.TryFromIfcString(x, out Entry<IfcTubeBundleTypeEnum> predefinedType_10))
			{ ok = false; message(x, "Entry<Ifc4.IfcTubeBundleTypeEnum>"); predefinedType_10 = new Entry<IfcTubeBundleTypeEnum>(DataEntry.Null, IfcTubeBundleTypeEnum.NULL); }

			// Goes through the public constructor, so the instance is added to database even when
			// ok is false. The caller decides what to do with the flag.
			return (ok, new IfcTubeBundleType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}
		public override string ToString()
		{
			// Emits "#id= IFCTUBEBUNDLETYPE(...);" in attribute order. The label and text
			// attributes are stored as ids, so they are written through SelectToIfcString with
			// Database, while OwnerHistory, the collections and the enum use ToIfcString.
			return ImportIO.ToIfcString(IfcId) + "= IFCTUBEBUNDLETYPE(" +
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


		// return the ids of this instance referenced
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// The enum attribute holds no reference, so the base class's ids are the complete set.
			var result = base.ReferencedIfcIds();
			// no extra references from this class
			return result;
		}


		// map all Ids to new ones in dict, spawning new instances for not map-existing ids
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Every id, including this instance's own, is rewritten through map. GlobalId and
			// PredefinedType are kept as they are. The public constructor is used, so the copy is
			// added to other.
			var id = IfcId.IfcIdCopy(map);
			var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var name_3 = Name.IfcIdCopy(map);
			var description_4 = Description.IfcIdCopy(map);
			var applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
			var hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
			var representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
			var tag_8 = Tag.IfcIdCopy(map);
			var elementType_9 = ElementType.IfcIdCopy(map);
			new IfcTubeBundleType(other, id, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
		}

		// map all Ids to Ids in target database, spawning new instances in database for not map-existing ids
		public override void SpawnDeepCopyTo(ValueMap map, AddOnMap thisAddOns, IfcDatabase target, AddOnMap targetAddOns)
		{
			// An instance that is already mapped is not copied again. This also stops the
			// recursion when several records reference the same entity.
			if (!map.ContainsKey(IfcId))
			{
				// Referenced entities are spawned first so their target ids are known before the
				// hash and the duplicate lookup, which both work on target ids.
				var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var applicableOccurrence_5 = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var hasPropertySets_6 = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var representationMaps_7 = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var elementType_9 = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				// The source guid is kept unless the target already uses it, in which case a fresh
				// guid is generated.
				var globalId_1 = target.GetIfcIdForGuid(GlobalId) != null ? target.SpawnGuid() : GlobalId;
				uint contentHash = computeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
				// The probe has a null database and IfcId.Null and is never added. It only lets
				// target look up ids of existing records by content; candidates may be null when
				// none exist.
				var candidates = target.ExistingIfcId(new IfcTubeBundleType(null, IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, contentHash));
				if (candidates != null)
				{
					// Ordering by Id makes the choice deterministic: the lowest-numbered
					// deep-equal record wins.
					foreach (var existingId in candidates.OrderBy(x => x.Id))
					{
						var candidate = (IfcTubeBundleType)target.GetObject(existingId);
						// A deep match maps this id to the existing record and returns without
						// creating anything or spawning add-ons.
						if (DeepEquals(thisAddOns, candidate, targetAddOns, false))
						{ map.Add(IfcId, existingId); return; }
					}
				}
				// Uses the private constructor to reuse the hash already computed, so
				// AddToDatabase has to be called explicitly on the next line.
				var o = new IfcTubeBundleType(target, new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, contentHash);
				o.AddToDatabase();
				// Mapped before the add-ons are spawned, so add-ons that point back to this
				// instance can resolve its new id.
				map.Add(IfcId, o.IfcId);
				// Add-ons listed for this id in the source are spawned with o.IfcId as their hook.
				// Ids that do not resolve to an object in Database are skipped.
				if (thisAddOns.TryGetValue(IfcId, out List<IfcId> add) && add != null)
					foreach (var element in add.Select(id => Database.GetObject(id)).Where(x => x != null))
						element.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, o.IfcId);
			}
		}
		/// <summary>
		/// A tube bundle type has no add-on behaviour of its own, so there is nothing to spawn when
		/// it is reached as an add-on.
		/// </summary>
		public override void SpawnAddOnTo(ValueMap map, AddOnMap thisAddOns, IfcDatabase target, AddOnMap targetAddOns, IfcId hookId) { }
		public override bool SameData(IIfcBase item)
		{
			// Adds identity to the content comparison: GlobalId and OwnerHistory must match as
			// well.
			if (item is IfcTubeBundleType i)
				return GlobalId == i.GlobalId && OwnerHistory == i.OwnerHistory && SameContent(i);
			return false;
		}
		public override bool SameContent(IIfcBase item)
		{
			// HasPropertySets uses the set comparison and RepresentationMaps the plain list
			// comparison, following the SET and LIST kinds noted on the constructor parameters.
			if (item is IfcTubeBundleType i)
				return Name == i.Name && Description == i.Description && ApplicableOccurrence == i.ApplicableOccurrence && HasPropertySets.ContentEqualsExpressSet(i.HasPropertySets) && RepresentationMaps.ContentEquals(i.RepresentationMaps) && Tag == i.Tag && ElementType == i.ElementType && PredefinedType == i.PredefinedType;
			return false;
		}
		/// <summary>
		/// Covers the same attributes SameContent compares and leaves out GlobalId and
		/// OwnerHistory. A copy that received a new guid can therefore still be found as a
		/// candidate.
		/// </summary>
		private static uint computeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcTubeBundleTypeEnum> predefinedType_10)
		{
			var crc = new Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.Add(applicableOccurrence_5);
			// HasPropertySets is hashed through the set variant, matching the set comparison used
			// in SameContent.
			crc.AddExpressSet(hasPropertySets_6);
			crc.Add(representationMaps_7);
			crc.Add(tag_8);
			crc.Add(elementType_9);
			// The entry state is always hashed, and the enum value only when it is present. An
			// unset PredefinedType therefore adds a single byte, and a set one adds two.
			crc.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value)
				crc.Add((byte)predefinedType_10.Value);
			return crc.Inverse;
		}

		/// <summary>
		/// This type never attaches itself as an add-on to another record.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
		/// <summary>
		/// Unlike computeContentHash, this follows references into Database, and through addOns, so
		/// records whose ids differ but whose referenced content matches hash alike.
		/// </summary>
		public override uint DeepHash(AddOnMap addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
			crc.AddDeepHash(Database, ApplicableOccurrence, addOns);
			crc.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
			crc.AddDeepHash(Database, RepresentationMaps, addOns);
			crc.AddDeepHash(Database, Tag, addOns);
			crc.AddDeepHash(Database, ElementType, addOns);
			crc.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
				crc.Add((byte)PredefinedType.Value);
			// The add-on list is null when addOns is null or holds no entry for this id. It is
			// hashed as a set and folded into the result.
			var added = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> i) ? i : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, added, addOns, true));
			return crc.Inverse;
		}
		public override bool DeepEquals(AddOnMap thisAddOns, IIfcBase item, AddOnMap itemAddOns, bool callAsAddOn)
		{
			// Returns false at the first difference, checking type first and then attributes in
			// declaration order. PredefinedType is compared directly because it holds no
			// reference.
			if (item == null) return false;
			var i = item as IfcTubeBundleType;
			if (i == null) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, i.Database, i.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, i.Database, i.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, i.Database, i.ApplicableOccurrence, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, i.Database, i.HasPropertySets, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, i.Database, i.RepresentationMaps, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, i.Database, i.Tag, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, i.Database, i.ElementType, itemAddOns)) return false;
			if (PredefinedType != i.PredefinedType) return false;
			// Each side looks up its add-on list in its own map, and either list may be null. The
			// lists are then compared as sets across the two databases.
			var thisAdded = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> it) ? it : null;
			var itemAdded = itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out List<IfcId> ii) ? ii : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAdded, thisAddOns, i.Database, itemAdded, itemAddOns, true);
		}
	}
}
