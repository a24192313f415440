/*
 * Holds one IFC4 evaporator type record inside an IfcDatabase, adding a predefined-type enum entry
 * to the fields handled by the energy-conversion-device type base class. Records come from three
 * paths: TryEvaporatorTypeFromIfcString parses a positional argument list, Spawn creates a new
 * record with the next free id, and AddCopyTo or SpawnDeepCopyTo rebuild a record in another
 * database with remapped references. The public constructor computes a CRC content hash over every
 * field except GlobalId and OwnerHistory and then registers the object, while the private
 * constructor does not register it. SameData and SameContent compare entries directly, whereas
 * DeepHash and DeepEquals follow references through the database and also take the add-on lists
 * into account.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4
{
    public sealed partial class IfcEvaporatorType : IfcEnergyConversionDeviceType
    {
        /// <summary>
        /// Pairs a DataEntry state with the enum value; hashing and comparison use the state, and
        /// they use the value only when the state is DataEntry.Value.
        /// </summary>
        public readonly Entry<IfcEvaporatorTypeEnum> PredefinedType;
                
        public override IfcClassId ClassId() { return IfcClassId.IfcEvaporatorType; }

        /// <summary>
        /// Derives the content hash from the content fields, hands everything to the private
        /// constructor, and then registers the result, so every object built this way becomes part
        /// of the database at once.
        /// </summary>
        public IfcEvaporatorType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcEvaporatorTypeEnum> predefinedType_10) :
            this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash( name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        {
            // Registration comes after the private constructor has run, so the object is added to
            // the database with PredefinedType and its hash already set.
            AddToDatabase();
        }

        /// <summary>
        /// Does not itself call AddToDatabase. SpawnDeepCopyTo relies on this for its detached
        /// lookup probe and for a fresh copy that it registers explicitly with a hash it has
        /// already computed.
        /// </summary>
        private IfcEvaporatorType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcEvaporatorTypeEnum> predefinedType_10, uint contentHash) :
            base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            PredefinedType = predefinedType_10;
        }

		/// <summary>
		/// Throws when the guid is already in db, which keeps guids unique. Otherwise the new id is
		/// one past the current maximum: if the largest id is 41, the new type gets 42.
		/// </summary>
		public static IfcEvaporatorType Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcEvaporatorTypeEnum> predefinedType_10)
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new Exception("IfcEvaporatorType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            return new IfcEvaporatorType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }

        /// <summary>
        /// Reads attributes by position, from index 1 to index 9; index 0 is not read here because
        /// the GlobalId arrives as a parameter. When a value fails to parse, the method logs an
        /// error, clears ok and puts a null entry in its place, then carries on, so one call
        /// reports every bad attribute and still returns an object.
        /// </summary>
        public static ValueTuple<bool, IfcBase> TryEvaporatorTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<String> data)
        {
            string s;
            bool ok = true;
			
			// A list that is too short is treated as if the attribute were "$", the STEP notation
			// for an unset value, so trailing attributes may be left out.
			s = data.Count > 1 ? data[1] : "$";
            Entry<IfcId> ownerHistory_2;
            if (!ImportIO.TryFromIfcString(s, out ownerHistory_2))
            {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcEvaporatorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            
			s = data.Count > 2 ? data[2] : "$";
            Entry<IfcId> name_3;
            if (!ImportIO.TryFromIfcString(s, out name_3))
            {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcEvaporatorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            
			s = data.Count > 3 ? data[3] : "$";
            Entry<IfcId> description_4;
            if (!ImportIO.TryFromIfcString(s, out description_4))
            {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcEvaporatorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            
			s = data.Count > 4 ? data[4] : "$";
            Entry<IfcId> applicableOccurrence_5;
            if (!ImportIO.TryFromIfcString(s, out applicableOccurrence_5))
            {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcEvaporatorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            
			s = data.Count > 5 ? data[5] : "$";
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6;
            if (!ImportIO.TryFromIfcString(s, out hasPropertySets_6))
            {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcEvaporatorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                // When a collection fails to parse, it falls back to the shared empty id
                // collection rather than null, so later enumeration, hashing and comparison still
                // work.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            
			s = data.Count > 6 ? data[6] : "$";
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7;
            if (!ImportIO.TryFromIfcString(s, out representationMaps_7))
            {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcEvaporatorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            
			s = data.Count > 7 ? data[7] : "$";
            Entry<IfcId> tag_8;
            if (!ImportIO.TryFromIfcString(s, out tag_8))
            {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcEvaporatorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            
			s = data.Count > 8 ? data[8] : "$";
            Entry<IfcId> elementType_9;
            if (!ImportIO.TryFromIfcString(s, out elementType_9))
            {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcEvaporatorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            
			s = data.Count > 9 ? data[9] : "$";
            Entry<IfcEvaporatorTypeEnum> predefinedType_10;
            if (!ImportIO.TryFromIfcString(s, out predefinedType_10))
            {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcEvaporatorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcEvaporatorTypeEnum> from " + s);
                // An enum that fails to parse becomes a null entry that holds
                // IfcEvaporatorTypeEnum.NULL.
                predefinedType_10 = new Entry<IfcEvaporatorTypeEnum>(DataEntry.Null, IfcEvaporatorTypeEnum.NULL);
            }
            

            // The public constructor is used here, so the object is added to the database even
            // when ok is false; the caller learns about the failure only from the flag.
            return new ValueTuple<bool, IfcBase>(ok, new IfcEvaporatorType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
        }

        public override string ToString()
        {
            // Writes the attributes in the same positional order that the parser reads them. Name,
            // Description, ApplicableOccurrence, Tag and ElementType are written with
            // SelectToIfcString, which also takes the database, while the other attributes use
            // plain ToIfcString.
            return ImportIO.ToIfcString(IfcId) + "= IFCEVAPORATORTYPE(" + 
				global::ImportIO.ToIfcString(GlobalId) + "," +
                ImportIO.ToIfcString(OwnerHistory) + "," +
                ImportIO.SelectToIfcString(Name, Database) + "," +
                ImportIO.SelectToIfcString(Description, Database) + "," +
                ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," +
                ImportIO.ToIfcString(HasPropertySets) + "," +
                ImportIO.ToIfcString(RepresentationMaps) + "," +
                ImportIO.SelectToIfcString(Tag, Database) + "," +
                ImportIO.SelectToIfcString(ElementType, Database) + "," +
                ImportIO.ToIfcString(PredefinedType) + 
            ");";
        }

        /// <summary>
        /// PredefinedType is an enum rather than a reference, so this type adds no ids beyond those
        /// reported by the base class.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Each reference is translated through map, while GlobalId and PredefinedType are carried
        /// over unchanged. The public constructor recomputes the hash and registers the copy in
        /// other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
			IfcId ifcId = IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3 = Name.IfcIdCopy(map);
            Entry<IfcId> description_4 = Description.IfcIdCopy(map);
            Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
            Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
            Entry<IfcId> elementType_9 = ElementType.IfcIdCopy(map);
            var copy = new IfcEvaporatorType(other, ifcId, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
        }

        /// <summary>
        /// Does nothing if this id is already in map, so an entity reached through several paths is
        /// copied only once. Referenced entities are spawned first so that their target ids are
        /// known. After that, an equal entity already in target is reused if there is one;
        /// otherwise a fresh one is created and this record's add-ons are copied onto it.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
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
                // If the guid is already taken in target, the copy gets a new guid from SpawnGuid,
                // so guids in target stay unique.
                var globalId_1 = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
                // The hash is computed from the remapped references, so it can match entities that
                // already exist in target.
                uint contentHash = ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
                // This probe has a null database and IfcId.Null and is never registered; it only
                // serves as the lookup key passed to ExistingIfcId.
                var existing = target.ExistingIfcId(new IfcEvaporatorType(null, IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, contentHash));
                if (existing != null)
                {
                    // Going through the candidates in ascending id order makes the choice
                    // deterministic: when several are equal, the one with the lowest id is reused.
                    foreach (var id in existing.OrderBy(x => x.Id))
                    {
                         var cmp = (IfcEvaporatorType) target.GetObject(id);
                        // Compares this source record with a candidate in target across the two
                        // databases, add-on lists included.
                        if (DeepEquals(thisAddOns, cmp, targetAddOns, false))
                        {
                            // Recording the mapping before returning lets later references to this
                            // entity resolve to the reused target id.
                            map.Add(IfcId, id);
                            return;
                        }
                    }
                }

                // Uses the private constructor with the hash computed above, so the hash is not
                // calculated twice; registration happens on the next line.
                var fresh = new IfcEvaporatorType(target, new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, contentHash);
                fresh.AddToDatabase();
                // The mapping is added before the add-ons are spawned, so an add-on that refers
                // back to this entity finds it in map and does not copy it again.
                map.Add(IfcId, fresh.IfcId);
                // A missing key and a null list both mean there are no add-ons to copy.
                if (thisAddOns.TryGetValue(IfcId, out var list) && list != null)
                {
                    foreach (var x in list.Select(id => Database.GetObject(id)).Where(x => x != null))
                    {
                        x.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, fresh.IfcId);
                    }
                }
            }
        }

        /// <summary>
        /// Left empty because AddOnTo returns no hooks for this type, so it is never copied as an
        /// add-on of another entity.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        /// <summary>
        /// Adds the identity fields GlobalId and OwnerHistory to the content comparison done by
        /// SameContent.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null)
            {
                var other = item as IfcEvaporatorType;
                if (other != null
                    && GlobalId == other.GlobalId
                    && OwnerHistory == other.OwnerHistory
                    )
                {
                    return SameContent(other);
                }
            }
            return false;
        }

        /// <summary>
        /// HasPropertySets is compared with the set-based ContentEqualsExpressSet and
        /// RepresentationMaps with plain ContentEquals. This matches ComputeContentHash, which uses
        /// AddExpressSet and Add for the same two fields, so objects that compare equal here also
        /// get equal content hashes.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
            {
                var other = item as IfcEvaporatorType;
                if (other != null
                    && Name == other.Name
                    && Description == other.Description
                    && ApplicableOccurrence == other.ApplicableOccurrence
                    && HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets)
                    && RepresentationMaps.ContentEquals(other.RepresentationMaps)
                    && Tag == other.Tag
                    && ElementType == other.ElementType
                    && PredefinedType == other.PredefinedType
                    )
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Builds a CRC32 over the content fields in a fixed order. GlobalId and OwnerHistory are
        /// left out, so records that differ only in those fields get the same hash, which is what
        /// lets SpawnDeepCopyTo find reuse candidates in another database.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcEvaporatorTypeEnum> predefinedType_10)
        {
            var crc = new Obtevia.Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(applicableOccurrence_5);
            crc.AddExpressSet(hasPropertySets_6);
            crc.Add(representationMaps_7);
            crc.Add(tag_8);
            crc.Add(elementType_9);
            // The state byte goes in first and the value only when the state is Value, so unset
            // and null entries hash by their state alone, whatever placeholder value they hold.
            crc.Add((byte) predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value)
            {
                crc.Add((byte) predefinedType_10.Value);
            }

            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Follows the same field order as ComputeContentHash, but each reference adds the deep
        /// hash of the object it points to in Database. The add-on list registered for this id is
        /// then hashed as a set, so both the referenced content and the attached add-ons affect the
        /// result.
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
            crc.Add((byte) PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
            {
                crc.Add((byte)PredefinedType.Value);
            }
            List<IfcId> list;
            // With no add-on map, or no entry for this id, the list is null and is passed on to
            // DeepHashExpressSet as null.
            var listIfcId = addOns != null && addOns.TryGetValue(IfcId, out list) ? list : null;
            crc.Add(Database.DeepHashExpressSet(listIfcId, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Checks the fields in the same order as DeepHash and returns false at the first mismatch.
        /// References are resolved in each side's own database, so the two records may belong to
        /// different databases. The final check compares the two add-on lists as sets.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }
            var other = item as IfcEvaporatorType;
            if (other == null)
            {
                return false;
            }
            if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns))
            {
                return false;
            }
            if (!Database.DeepEquals( Description, thisAddOns, other.Database, other.Description, itemAddOns))
            {
                return false;
            }
            if (!Database.DeepEquals( ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns))
            {
                return false;
            }
            if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns))
            {
                return false;
            }
            if (!Database.DeepEquals( RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns))
            {
                return false;
            }
            if (!Database.DeepEquals( Tag, thisAddOns, other.Database, other.Tag, itemAddOns))
            {
                return false;
            }
            if (!Database.DeepEquals( ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns))
            {
                return false;
            }
            // The enum needs no database lookup, so it is compared directly.
            if (PredefinedType != other.PredefinedType)
            {
                return false;
            }
            List<IfcId> list;
            // Each side's add-on list is looked up by its own id in its own map; a missing map or
            // key gives null.
            var listIfcId = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out list) ? list : null;
            List<IfcId> list2;
            var other_list2Id = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out list2) ? list2 : null;
            return Database.DeepEqualsExpressSet(listIfcId, thisAddOns, other.Database, other_list2Id, itemAddOns, true);
        }
        
    }
}
