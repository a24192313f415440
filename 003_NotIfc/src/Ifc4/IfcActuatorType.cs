/*
 * Represents an IFC4 actuator type record held in an IfcDatabase, and carries it between STEP
 * text, databases and equality checks. Objects come from parsing attribute strings, from Spawn
 * with a fresh id, or from copying. The public constructor registers each object in its database.
 * The private constructor takes a precomputed content hash and registers nothing, which also lets
 * it build unregistered lookup probes. ComputeContentHash, SameContent, DeepHash and DeepEquals
 * cover the same eight attributes and leave out GlobalId and OwnerHistory. SpawnDeepCopyTo
 * combines them: it spawns referenced objects first, then reuses a deep-equal object already in
 * the target or adds a new one.
 */
using Obtevia;
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    public sealed class IfcActuatorType : IfcDistributionControlElementType
    {
		public override IfcClassId ClassId() { return IfcClassId.IfcActuatorType; }
		/// <summary>
		/// Enum attribute that references no other object, so it is hashed and compared by value
		/// and copied unchanged by AddCopyTo and SpawnDeepCopyTo.
		/// </summary>
		public readonly Entry<IfcActuatorTypeEnum> PredefinedType;
		/// <summary>
		/// Hashes only the content attributes, not globalId_1 or ownerHistory_2, hands the hash to
		/// the private constructor, then registers the object with AddToDatabase. Every call
		/// therefore adds an entry to database, and it checks neither the id nor the guid for
		/// duplicates.
		/// </summary>
		public IfcActuatorType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<Ifc4.IfcActuatorTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10)) { AddToDatabase(); }
        /// <summary>
        /// Assigns fields without registering anything. database may be null, as for the probe
        /// object SpawnDeepCopyTo builds only to look up matches. Callers that want the object
        /// stored must call AddToDatabase themselves.
        /// </summary>
        private IfcActuatorType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<Ifc4.IfcActuatorTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash) { PredefinedType = predefinedType_10; }
        public static IfcActuatorType Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<Ifc4.IfcActuatorTypeEnum> predefinedType_10)
		{
            // Guids must be unique within a database, so a second object with the same guid is
            // refused with an exception instead of being given a new guid.
            if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcActuatorType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			// The id is one past the current maximum, e.g. 42 when MaxIfcId() returns 41. The
			// public constructor then adds the object, so no content-based reuse happens here,
			// unlike IfcAdvancedBrep.Spawn.
			return new IfcActuatorType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}
        /// <summary>
        /// Builds an actuator type from the split attribute strings of one record. Position 0 is
        /// not read because the guid arrives already parsed as globalId_1, so the remaining
        /// attributes come from positions 1 to 9.
        /// </summary>
        public static (bool, IfcBase) TryActuatorTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool success = true;
			string temp;
            // A list too short for a position is treated as holding "$", the STEP marker for an
            // unset value, so missing trailing attributes parse as unset instead of throwing.
            temp = data.Count > 1 ? data[1] : "$";
            // Each failed parse logs an error, clears success and substitutes a Null entry.
            // Parsing then continues through all attributes, so every bad field is reported.
            if (!ImportIO.TryFromIfcString(temp, out Entry<IfcId> ownerHistory_2)) { success = false; Messages.Handle(Messages.Type.Error, "IfcActuatorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + temp); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            temp = data.Count > 2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(temp, out Entry<IfcId> name_3)) { success = false; Messages.Handle(Messages.Type.Error, "IfcActuatorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + temp); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            temp = data.Count > 3 ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(temp, out Entry<IfcId> description_4)) { success = false; Messages.Handle(Messages.Type.Error, "IfcActuatorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + temp); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            temp = data.Count > 4 ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(temp, out Entry<IfcId> applicableOccurrence_5)) { success = false; Messages.Handle(Messages.Type.Error, "IfcActuatorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + temp); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            temp = data.Count > 5 ? data[5] : "$";
            // Collection attributes fall back to a Null entry holding
            // ImportIO.EmptyIfcIdCollection rather than a null collection.
            if (!ImportIO.TryFromIfcString(temp, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6)) { success = false; Messages.Handle(Messages.Type.Error, "IfcActuatorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + temp); hasPropertySets_6 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            temp = data.Count > 6 ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(temp, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7)) { success = false; Messages.Handle(Messages.Type.Error, "IfcActuatorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + temp); representationMaps_7 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            temp = data.Count > 7 ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(temp, out Entry<IfcId> tag_8)) { success = false; Messages.Handle(Messages.Type.Error, "IfcActuatorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + temp); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            temp = data.Count > 8 ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(temp, out Entry<IfcId> elementType_9)) { success = false; Messages.Handle(Messages.Type.Error, "IfcActuatorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + temp); elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            temp = data.Count > 9 ? data[9] : "$";
            // The enum fallback pairs the Null state with IfcActuatorTypeEnum.NULL as its value.
            if (!ImportIO.TryFromIfcString(temp, out Entry<Ifc4.IfcActuatorTypeEnum> predefinedType_10)) { success = false; Messages.Handle(Messages.Type.Error, "IfcActuatorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcActuatorTypeEnum> from " + temp); predefinedType_10 = new Entry<Ifc4.IfcActuatorTypeEnum>(DataEntry.Null, Ifc4.IfcActuatorTypeEnum.NULL); }
            // The object is built and registered through the public constructor even when success
            // is false. Callers therefore receive a database entry with placeholder values and
            // must check the flag.
            return (success, new IfcActuatorType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}
        /// <summary>
        /// Writes the record as one STEP line with its attributes in the order the parser reads
        /// them. The single IfcId attributes other than OwnerHistory are rendered through
        /// SelectToIfcString with Database, while the two collections and OwnerHistory write
        /// themselves.
        /// </summary>
        public override string ToString() { return ImportIO.ToIfcString(IfcId) + "= IFCACTUATORTYPE(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," + HasPropertySets.ToIfcString() + "," + RepresentationMaps.ToIfcString() + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.SelectToIfcString(ElementType, Database) + "," + PredefinedType.ToIfcString() + ");"; }
		/// <summary>
		/// PredefinedType holds no reference, so the referenced ids are exactly those the base type
		/// reports.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Each id is translated through map by IfcIdCopy, including this object's own id.
            // GlobalId and PredefinedType are copied as they are, and the public constructor
            // registers the copy in other.
            var copy_IfcId = IfcId.IfcIdCopy(map);
            var copy_OwnerHistory = OwnerHistory.IfcIdCopy(map);
            var copy_Name = Name.IfcIdCopy(map);
            var copy_Description = Description.IfcIdCopy(map);
            var copy_ApplicableOccurrence = ApplicableOccurrence.IfcIdCopy(map);
            var copy_HasPropertySets = HasPropertySets.IfcIdCopy(map);
            var copy_RepresentationMaps = RepresentationMaps.IfcIdCopy(map);
            var copy_Tag = Tag.IfcIdCopy(map);
            var copy_ElementType = ElementType.IfcIdCopy(map);
			new IfcActuatorType(other, copy_IfcId, GlobalId, copy_OwnerHistory, copy_Name, copy_Description, copy_ApplicableOccurrence, copy_HasPropertySets, copy_RepresentationMaps, copy_Tag, copy_ElementType, PredefinedType);
		}
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An object already in map has been copied or matched before. Returning here keeps an
            // object reached through several references from being spawned twice.
            if (map.ContainsKey(IfcId))
            {
                return;
            }

            // References are spawned first, so the spawned ids point into target and both the
            // content hash and the new object use target-side ids.
            var spawn_OwnerHistory = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var spawn_Name = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var spawn_Description = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var spawn_ApplicableOccurrence = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var spawn_HasPropertySets = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var spawn_RepresentationMaps = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var spawn_Tag = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var spawn_ElementType = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            // The guid is kept unless target already uses it, in which case target.SpawnGuid()
            // supplies a fresh one.
            var spawn_GlobalId = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
            // The hash leaves out GlobalId and OwnerHistory, so a target object with a different
            // guid can still be found as a match.
            var contentHash = ComputeContentHash(spawn_Name, spawn_Description, spawn_ApplicableOccurrence, spawn_HasPropertySets, spawn_RepresentationMaps, spawn_Tag, spawn_ElementType, PredefinedType);

            // A probe with no database and a Null id is passed to ExistingIfcId only to find
            // candidate ids with matching content. The probe is never added to any database.
            var existing = target.ExistingIfcId(new IfcActuatorType(null, IfcId.Null, spawn_GlobalId, spawn_OwnerHistory, spawn_Name, spawn_Description, spawn_ApplicableOccurrence, spawn_HasPropertySets, spawn_RepresentationMaps, spawn_Tag, spawn_ElementType, PredefinedType, contentHash));
            if (existing != null)
            {
                // Candidates are tried in ascending id order and the first deep-equal one is
                // reused, which keeps the choice deterministic when several match. DeepEquals
                // compares this source object and its add-ons against the target object and its
                // add-ons.
                foreach (var ifcId in existing.OrderBy(x => x.Id))
                {
                    var candidate = (IfcActuatorType)target.GetObject(ifcId);
                    if (this.DeepEquals(thisAddOns, candidate, targetAddOns, false))
                    {
                        // On reuse the add-ons are not spawned again, because DeepEquals has
                        // already required deep-equal add-on lists.
                        map.Add(IfcId, ifcId);
                        return;
                    }
                }
            }

            // No candidate matched, so the copy gets the next free id in target. It is registered
            // explicitly because the private constructor does not register it.
            var spawn = new IfcActuatorType(target, new IfcId(target.MaxIfcId() + 1), spawn_GlobalId, spawn_OwnerHistory, spawn_Name, spawn_Description, spawn_ApplicableOccurrence, spawn_HasPropertySets, spawn_RepresentationMaps, spawn_Tag, spawn_ElementType, PredefinedType, contentHash);
            spawn.AddToDatabase();
            // The mapping is recorded before add-ons are spawned, so an add-on that refers back to
            // this object finds its target id in map.
            map.Add(IfcId, spawn.IfcId);

            // thisAddOns is used directly here, so callers must pass a dictionary. Each add-on id
            // that still resolves to an object is spawned onto the copy through SpawnAddOnTo, with
            // the copy's id as the hook.
            if (thisAddOns.TryGetValue(IfcId, out var addOnList) && addOnList != null)
            {
                foreach(var addOn in addOnList.Select(id => Database.GetObject(id)).Where(x=>x != null))
                {
                    addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, spawn.IfcId);
                }
            }
        }
        /// <summary>
        /// Does nothing, so an actuator type spawned as an add-on brings nothing further with it.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{

		}
		public override bool SameData(IIfcBase item)
		{
			// Full equality requires the same GlobalId and OwnerHistory, then equal content as
			// decided by SameContent.
			if (!(item is null) && item is IfcActuatorType instance && this.GlobalId == instance.GlobalId && this.OwnerHistory == instance.OwnerHistory)
			{
				return this.SameContent(instance);
			}
			return false;
		}
		public override bool SameContent(IIfcBase item)
		{
			if (!(item is null) && item is IfcActuatorType instance)
			{
				// Compares ids, not the objects they point to, so it decides equality within one
				// database. HasPropertySets uses the set comparison and RepresentationMaps the
				// plain one, mirroring the treatment in ComputeContentHash.
				return this.Name == instance.Name && this.Description == instance.Description && this.ApplicableOccurrence == instance.ApplicableOccurrence && this.HasPropertySets.ContentEqualsExpressSet(instance.HasPropertySets) && this.RepresentationMaps.ContentEquals(instance.RepresentationMaps) && this.Tag == instance.Tag && this.ElementType == instance.ElementType && this.PredefinedType == instance.PredefinedType;
			}
			return false;
		}
        /// <summary>
        /// CRC32 over the content attributes in a fixed order, leaving out GlobalId and
        /// OwnerHistory just as SameContent does. The result is handed to the base constructor and
        /// also feeds the lookup probe in SpawnDeepCopyTo.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<Ifc4.IfcActuatorTypeEnum> predefinedType_10)
		{
			var hasher = new Crc32();
			ImportIO.Add(hasher, name_3);
			ImportIO.Add(hasher, description_4);
			ImportIO.Add(hasher, applicableOccurrence_5);
			ImportExtensions.AddExpressSet(hasher, hasPropertySets_6);
			ImportExtensions.Add(hasher, representationMaps_7);
			ImportIO.Add(hasher, tag_8);
			ImportIO.Add(hasher, elementType_9);
			// The entry's state byte is always added, and the enum value only when a value is
			// present. A Null entry therefore hashes only its state, whatever placeholder value it
			// carries.
			hasher.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value)
			{
				hasher.Add((byte)predefinedType_10.Value);
			}
			return hasher.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// Works like ComputeContentHash but follows each reference through Database and includes
		/// add-ons. addOns may be null, and GlobalId and OwnerHistory are again left out.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var hasher = new Crc32();
			hasher.AddDeepHash(Database, Name, addOns);
			hasher.AddDeepHash(Database, Description, addOns);
			hasher.AddDeepHash(Database, ApplicableOccurrence, addOns);
			hasher.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
			hasher.AddDeepHash(Database, RepresentationMaps, addOns);
			hasher.AddDeepHash(Database, Tag, addOns);
			hasher.AddDeepHash(Database, ElementType, addOns);
			hasher.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
			{
				hasher.Add((byte)PredefinedType.Value);
			}
			var thisaddonList = addOns != null && addOns.TryGetValue(IfcId, out var list1) ? list1 : null;
			// The hash of this object's own add-on list, taken as a set, is added last. A missing
			// map or entry passes null.
			hasher.Add(Database.DeepHashExpressSet(thisaddonList, addOns, true));
			return hasher.Inverse;
		}
		/// <summary>
		/// Compares across two databases: each reference is resolved on its own side with that
		/// side's add-on map, and PredefinedType is compared by value. The two add-on lists are
		/// compared last, as sets. GlobalId and OwnerHistory are not compared, so objects with
		/// different guids can be deep-equal.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item is null)
			{
				return false;
			}
			if (!(item is IfcActuatorType instance))
			{
				return false;
			}
			if (!Database.DeepEquals(Name, thisAddOns, instance.Database, instance.Name, itemAddOns))
			{
				return false;
			}
			if (!Database.DeepEquals(Description, thisAddOns, instance.Database, instance.Description, itemAddOns))
			{
				return false;
			}
			if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, instance.Database, instance.ApplicableOccurrence, itemAddOns))
			{
				return false;
			}
			if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, instance.Database, instance.HasPropertySets, itemAddOns))
			{
				return false;
			}
			if (!Database.DeepEquals(RepresentationMaps, thisAddOns, instance.Database, instance.RepresentationMaps, itemAddOns))
			{
				return false;
			}
			if (!Database.DeepEquals(Tag, thisAddOns, instance.Database, instance.Tag, itemAddOns))
			{
				return false;
			}
			if (!Database.DeepEquals(ElementType, thisAddOns, instance.Database, instance.ElementType, itemAddOns))
			{
				return false;
			}
			if (PredefinedType != instance.PredefinedType)
			{
				return false;
			}
			// A missing add-on map or entry yields a null list on that side.
			var thisaddonList = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var list1) ? list1 : null;
			var itemaddonList = itemAddOns != null && itemAddOns.TryGetValue(instance.IfcId, out var list2) ? list2 : null;
			if (!Database.DeepEqualsExpressSet(thisaddonList, thisAddOns, instance.Database, itemaddonList, itemAddOns, true))
			{
				return false;
			}
			return true;
		}
    }
}
