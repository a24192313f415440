/*
 * Defines the pump type entity as an immutable record of its attribute entries, and moves it
 * between text, databases and copies. Objects are built in one of two ways. The public constructor
 * computes a content hash and adds the object to its database. The private one only stores fields,
 * which makes a detached probe object possible. Import parses attribute strings into entries,
 * ToString writes them back, and SpawnDeepCopyTo spawns referenced entities and add-ons into
 * another database first, reusing an existing deep-equal match when there is one.
 * ComputeContentHash, SameContent, DeepHash and DeepEquals must all cover the same attributes, or
 * lookups by hash and comparisons by content will disagree.
 */
namespace NotIfc.Ifc4
{
	using NotIfc;
	using Obtevia;
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;

	/// <summary>IfcPumpType</summary>
	public sealed class IfcPumpType : IfcFlowMovingDeviceType
	{
		/// <summary>Predefined generic type for a pump that is specified in an enumeration. There is no nested classification of pumps.</summary>
		public readonly Entry<IfcPumpTypeEnum> PredefinedType;

		/// <summary>
		/// Tags the runtime kind of this object so that code holding an IfcBase can tell it apart
		/// without a type test.
		/// </summary>
		public override IfcClassId ClassId () => IfcClassId.IfcPumpType;

		/// <summary>Constructor</summary>
		public IfcPumpType (IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcPumpTypeEnum> predefinedType_10)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{
			// Only this constructor adds the object to the database; the private constructor below
			// never does, so every path that should store the object must either come through here
			// or call AddToDatabase itself.
			AddToDatabase();
		}

		/// <summary>Constructor</summary>
		private IfcPumpType (IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcPumpTypeEnum> predefinedType_10, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			// The base constructor receives the precomputed hash, so the hash is fixed at
			// construction and never recomputed; the entries are readonly and cannot drift from
			// it.
			this.PredefinedType = predefinedType_10;
		}

		/// <summary>
		/// Creates and stores a new pump type under a fresh id one above the database's current
		/// maximum, so if MaxIfcId returns 41 the new object gets 42.
		/// </summary>
		public static IfcPumpType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcPumpTypeEnum> predefinedType_10)
		{
			// A GUID may appear only once per database, so a duplicate stops creation with an
			// exception before any id is taken.
			if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcPumpType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcPumpType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}

		/// <summary>
		/// Parses each attribute string from data[1] up to data[9]; data[0] is not read, because
		/// the GUID arrives already parsed in globalId_1. A parse failure never aborts the import:
		/// the failure is logged, Good becomes false, and the attribute falls back to a Null entry.
		/// </summary>
		public static (bool Good, IfcBase Item) TryPumpTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			// Stays true only if every attribute parses; a single failure makes it false while
			// parsing of the rest carries on, so all errors are reported in one pass.
			var good = true;
			// An attribute missing because the list is too short is read as "$", the same as an
			// explicit unset value. So a list of only two items still yields an object, with every
			// attribute after the first defaulted.
			var t0 = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(t0, out Entry<IfcId> ownerHistory_2))
			{
				good = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPumpType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + t0);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			var t1 = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(t1, out Entry<IfcId> name_3))
			{
				good = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPumpType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + t1);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			var t2 = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(t2, out Entry<IfcId> description_4))
			{
				good = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPumpType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + t2);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			var t3 = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(t3, out Entry<IfcId> applicableOccurrence_5))
			{
				good = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPumpType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + t3);
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			var t4 = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(t4, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
			{
				good = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPumpType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + t4);
				// A failed collection falls back to a shared empty collection instead of null, so
				// later hashing and comparison code can always enumerate it.
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			var t5 = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(t5, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
			{
				good = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPumpType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + t5);
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			var t6 = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(t6, out Entry<IfcId> tag_8))
			{
				good = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPumpType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + t6);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			var t7 = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(t7, out Entry<IfcId> elementType_9))
			{
				good = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPumpType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + t7);
				elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			var t8 = 9 < data.Count ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(t8, out Entry<IfcPumpTypeEnum> predefinedType_10))
			{
				good = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPumpType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcPumpTypeEnum> from " + t8);
				// The enum fallback uses its NULL member together with a Null data flag, and the
				// hash and compare code treats these the same as any unset entry.
				predefinedType_10 = new Entry<IfcPumpTypeEnum>(DataEntry.Null, IfcPumpTypeEnum.NULL);
			}
			// The object is built through the public constructor, so it is added to the database
			// whether Good is true or false.
			return (good, new IfcPumpType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}

		/// <summary>
		/// Writes the entity as one text record in the order the importer reads it back. Name,
		/// Description, ApplicableOccurrence, Tag and ElementType are written through
		/// SelectToIfcString with the owning Database, so those entries are resolved through the
		/// database rather than written from the entry alone.
		/// </summary>
		public override string ToString() => ImportIO.ToIfcString(this.IfcId)
			+ "= IFCPUMPTYPE("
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

		/// <summary>
		/// PredefinedType is an enum and holds no id, so the base class already lists every
		/// reference this type carries.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds () => base.ReferencedIfcIds();

		/// <summary>Makes a copy of this entity in another database</summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Each id is translated through map, so every entity this one references must already
			// be mapped before it is called. GlobalId and PredefinedType pass through unchanged
			// because neither is a database id.
			var ifcId_1 = this.IfcId.IfcIdCopy(map);
			var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var name_3 = Name.IfcIdCopy(map);
			var description_4 = Description.IfcIdCopy(map);
			var applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
			var hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
			var representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
			var tag_8 = Tag.IfcIdCopy(map);
			var elementType_9 = ElementType.IfcIdCopy(map);
			new IfcPumpType(other, ifcId_1, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
		}

		/// <summary>Spawn a copy of this entity into the target database together with its addOns</summary>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// An entity already in map has already been spawned or matched in this run, so
			// returning at once stops duplicate copies and repeated work on shared references.
			if (!map.ContainsKey(this.IfcId))
			{
				// Referenced entities are spawned first so that their target ids are known. The
				// content hash and the deep-equality probe below are then computed on target ids,
				// not source ids.
				var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var applicableOccurrence_5 = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var hasPropertySets_6 = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var representationMaps_7 = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var elementType_9 = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				// The GUID is kept unless the target already uses it, in which case the target
				// supplies a new one, so the copy never breaks GUID uniqueness.
				var globalId_1 = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
				var contentHash = ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
				// The probe is built with a null database through the private constructor, so it
				// is never stored. It serves only to find target entities with a matching content
				// hash.
				var existing = target.ExistingIfcId(new IfcPumpType(null, IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, contentHash));
				// Hash matches are only candidates. They are tried in ascending id order, so the
				// result does not depend on enumeration order, and the first one that is
				// deep-equal including add-ons is reused.
				if (existing != null) foreach (var id in existing.OrderBy(x => x.Id))
					{
						var item = (IfcPumpType)target.GetObject(id);
						if (DeepEquals(thisAddOns, item, targetAddOns, false))
						{
							map.Add(IfcId, id);
							return;
						}
					}
				// No deep-equal match exists, so a real object is created with the next free
				// target id and added explicitly, because the private constructor does not store
				// it.
				var newItem = new IfcPumpType(target, new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, contentHash);
				newItem.AddToDatabase();
				// The mapping is recorded before the add-ons are spawned, so that an add-on
				// referring back to this entity resolves to the new id.
				map.Add(this.IfcId, newItem.IfcId);

				// Add-ons listed for this entity in the source are spawned into the target and
				// hooked to the new id; ids no longer found in the source database are skipped.
				if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> notAddedList) && notAddedList != null)
				{
					foreach (var notAddedItem in notAddedList.Select(id => Database.GetObject(id)).Where(x => x != null))
						notAddedItem.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newItem.IfcId);
				}
			}
		}

		/// <summary>
		/// Pump types never attach to another entity as add-ons, as AddOnTo below also shows, so
		/// there is nothing to spawn here.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }

		/// <summary>
		/// Full identity check: GlobalId and OwnerHistory must match, and then all content
		/// attributes must match as well.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item is IfcPumpType other)
			{
				if (GlobalId != other.GlobalId) return false;
				if (OwnerHistory != other.OwnerHistory) return false;
				return SameContent(other);
			}
			return false;
		}

		/// <summary>
		/// Compares exactly the attributes that ComputeContentHash covers, leaving out GlobalId and
		/// OwnerHistory, so two objects that are equal here always share a content hash.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcPumpType other)
			{
				if (Name != other.Name) return false;
				if (Description != other.Description) return false;
				if (ApplicableOccurrence != other.ApplicableOccurrence) return false;
				if (HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets) == false) return false;
				if (RepresentationMaps.ContentEquals(other.RepresentationMaps) == false) return false;
				if (Tag != other.Tag) return false;
				if (ElementType != other.ElementType) return false;
				if (PredefinedType != other.PredefinedType) return false;
				return true;
			}
			return false;
		}

		/// <summary>
		/// CRC-32 over the content attributes only. HasPropertySets goes through the ExpressSet
		/// variant here, in SameContent and in DeepHash alike, so those methods must change
		/// together.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcPumpTypeEnum> predefinedType_10)
		{
			var hash = new Crc32();
			ImportIO.Add(hash, name_3);
			ImportIO.Add(hash, description_4);
			ImportIO.Add(hash, applicableOccurrence_5);
			ImportExtensions.AddExpressSet(hash, hasPropertySets_6);
			ImportExtensions.Add(hash, representationMaps_7);
			ImportIO.Add(hash, tag_8);
			ImportIO.Add(hash, elementType_9);
			// The data flag is hashed first and the enum value only when one is present, so an
			// unset entry and a set value give different inputs even when the enum cast to byte
			// happens to match.
			hash.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value) hash.Add((byte)(int)predefinedType_10.Value);
			return hash.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		/// <summary>
		/// Like the content hash, but referenced entities are hashed by what they contain rather
		/// than by their ids. The result therefore matches across databases where the same data
		/// sits under different ids, and this entity's add-on list is hashed as well.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var hash = new Crc32();
			ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, ApplicableOccurrence, addOns);
			ImportDeepComparison.AddDeepHashExpressSet(hash, Database, HasPropertySets, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, RepresentationMaps, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, Tag, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, ElementType, addOns);
			hash.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) hash.Add((byte)(int)PredefinedType.Value);
			var addOn = addOns != null && addOns.TryGetValue(this.IfcId, out var a0) ? a0 : null;
			hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOn, addOns, true));
			return hash.Inverse;
		}

		/// <summary>
		/// Checks the same attributes as DeepHash, in the same order, and compares referenced
		/// entities across the two databases. Each side's add-on list is looked up in its own
		/// dictionary by its own id, and a missing list is passed on as null.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcPumpType other)) return false;
			if (ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns) == false) return false;
			if (ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns) == false) return false;
			if (ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns) == false) return false;
			if (ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns) == false) return false;
			if (ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns) == false) return false;
			if (ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns) == false) return false;
			if (ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns) == false) return false;
			if (PredefinedType != other.PredefinedType) return false;
			var addOn = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var a0) ? a0 : null;
			var otherAddOn = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var a1) ? a1 : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, addOn, thisAddOns, other.Database, otherAddOn, itemAddOns, true);
		}
	}
}
