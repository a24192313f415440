/*
 * Defines an annotation product entity that lives in an IfcDatabase. It can be parsed from record
 * attribute strings, created with the next free id, written back as a text record, rebuilt with
 * new geometry ids, or copied into another database. Construction always ends in the private
 * constructor, which passes the attributes and a precomputed content hash to the base class; the
 * public constructor also registers the object. The content hash covers only name, description,
 * object type, placement and representation. Copying uses it to find candidate duplicates in a
 * target database and confirms them with DeepEquals before reusing one instead of adding a new
 * object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc4
{
    /*************************************
     * Real implementation of IfcAnnotation
     * Implements any explicit (not derived from others) attributes
     */
    public sealed class IfcAnnotation : IfcProduct
    {
        // Exported information about the type
        public override IfcClassId ClassId() {return IfcClassId.IfcAnnotation;}

        // Normal constructor
        public IfcAnnotation(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7)
            : this (database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7)) 
        {
            // Registration happens here and not in the private constructor. Every object built
            // through this constructor (parsing, Spawn, UpdateWithGeometry, AddCopyTo) joins its
            // database at once, while the private one can build unregistered probe objects.
            AddToDatabase();
        }

        /// <summary>
        /// Takes an already computed hash so callers that also need it for a lookup compute it
        /// once. It does not register the object, which lets SpawnDeepCopyTo build a probe with a
        /// null database and IfcId.Null.
        /// </summary>
        private IfcAnnotation(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, contentHash) 
        {
        }

        /// <summary>
        /// Creates a new annotation in db with an id one above the current maximum, e.g. 42 when
        /// MaxIfcId returns 41. No content deduplication is done, and a GlobalId already present in
        /// db raises an exception before anything is built.
        /// </summary>
        public static IfcAnnotation Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7)
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new Exception("IfcAnnotation.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            return new IfcAnnotation(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7);
        }

        /// <summary>
        /// The GlobalId arrives already parsed, so data positions 1 to 6 are read, and a missing
        /// position is read as "$", the unset marker. For example, a list of three items leaves
        /// description, object type, placement and representation to be parsed from "$". A failed
        /// attribute is logged, replaced by a null entry and clears success, but the object is
        /// still built and registered under id.
        /// </summary>
        public static (bool, IfcBase) TryAnnotationFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            string ifcData;
            bool success = true;
            ifcData = (1 < data.Count) ? data[1] : "$";
            Entry<IfcId> ownerHistory_2;
            if (!ImportIO.TryFromIfcString(ifcData, out ownerHistory_2))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAnnotation " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ifcData);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null,IfcId.Null);
            }
            ifcData = (2 < data.Count) ? data[2] : "$";
            Entry<IfcId> name_3;
            if (!ImportIO.TryFromIfcString(ifcData, out name_3))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAnnotation " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ifcData);
                name_3 = new Entry<IfcId>(DataEntry.Null,IfcId.Null);
            }
            ifcData = (3 < data.Count) ? data[3] : "$";
            Entry<IfcId> description_4;
            if (!ImportIO.TryFromIfcString(ifcData, out description_4))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAnnotation " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ifcData);
                description_4 = new Entry<IfcId>(DataEntry.Null,IfcId.Null);
            }
            ifcData = (4 < data.Count) ? data[4] : "$";
            Entry<IfcId> objectType_5;
            if (!ImportIO.TryFromIfcString(ifcData, out objectType_5))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAnnotation " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ifcData);
                objectType_5 = new Entry<IfcId>(DataEntry.Null,IfcId.Null);
            }
            ifcData = (5 < data.Count) ? data[5] : "$";
            Entry<IfcId> objectPlacement_6;
            if (!ImportIO.TryFromIfcString(ifcData, out objectPlacement_6))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAnnotation " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ifcData);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null,IfcId.Null);
            }
            ifcData = (6 < data.Count) ? data[6] : "$";
            Entry<IfcId> representation_7;
            if (!ImportIO.TryFromIfcString(ifcData, out representation_7))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAnnotation " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ifcData);
                representation_7 = new Entry<IfcId>(DataEntry.Null,IfcId.Null);
            }
            return (success, new IfcAnnotation(database, id, globalId_1
                  , ownerHistory_2
                  , name_3
                  , description_4
                  , objectType_5
                  , objectPlacement_6
                  , representation_7
));
        }

        /// <summary>
        /// Name, Description and ObjectType are written through SelectToIfcString with the
        /// database, while the other attributes are written from their own values alone.
        /// </summary>
        public override string ToString() => IfcId.ToIfcString() + "= IFCANNOTATION("
                 + GlobalId.ToIfcString() + "," 
                 + OwnerHistory.ToIfcString() + "," 
                 + Name.SelectToIfcString(Database) + "," 
                 + Description.SelectToIfcString(Database) + "," 
                 + ObjectType.SelectToIfcString(Database) + "," 
                 + ObjectPlacement.ToIfcString() + "," 
                 + Representation.ToIfcString() + ");";

        /// <summary>
        /// Builds and registers, through the public constructor, a replacement with the same IfcId,
        /// GlobalId and descriptive attributes but new geometry references. The parameter order
        /// puts representationId first, while the placement entry is built from objectPlacementId.
        /// </summary>
        public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
        {
            // A null id becomes an entry marked DataEntry.Null rather than a Value entry holding a
            // null id.
            return new IfcAnnotation(Database,
                                    IfcId, 
                                    GlobalId,
                                    OwnerHistory,
                                    Name,
                                    Description,
                                    ObjectType,
                                    new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId),
                                    new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId)
                                    );
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (IfcId id in base.ReferencedIfcIds())
            {
                yield return id;
            }
        }

        /// <summary>
        /// Translates every id, including this object's own, through map, keeps the GlobalId
        /// unchanged, and lets the public constructor register the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var newIfcId = IfcId.IfcIdCopy(map);
            var newOwnerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var newName_3 = Name.IfcIdCopy(map);
            var newDescription_4 = Description.IfcIdCopy(map);
            var newObjectType_5 = ObjectType.IfcIdCopy(map);
            var newObjectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
            var newRepresentation_7 = Representation.IfcIdCopy(map);
            new IfcAnnotation(other
                       , newIfcId
                       , GlobalId
                       , newOwnerHistory_2
                       , newName_3
                       , newDescription_4
                       , newObjectType_5
                       , newObjectPlacement_6
                       , newRepresentation_7);
        }

        /// <summary>
        /// Copies this annotation and what it references into target at most once per source id,
        /// recording source-to-target ids in map. A candidate found by content hash and confirmed
        /// by DeepEquals is reused instead of adding a duplicate.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // The map check stops repeated work and endless recursion when the same object is
            // reached through several references.
            if (!map.ContainsKey(IfcId))
            {
                // Each IfcIdSpawn may recursively copy a referenced object and returns the entry
                // rewritten to target ids, which the hash below must be computed from.
                var newOwnerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var newName_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var newDescription_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var newObjectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var newObjectPlacement_6 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var newRepresentation_7 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

                QGuid newGlobalId_1 = GlobalId; // Default to using same GlobalId
                // GlobalIds must stay unique in target, the rule Spawn enforces, so a clash gets a
                // fresh guid.
                if (target.GetIfcIdForGuid(GlobalId).HasValue)
                {
                    // Oops, already exists, create new globalId
                    newGlobalId_1 = target.SpawnGuid();
                }

                // GlobalId and OwnerHistory are not hashed, so an existing annotation with
                // different ownership can still turn up as a candidate.
                uint newContentHash = ComputeContentHash(newName_3, newDescription_4, newObjectType_5, newObjectPlacement_6, newRepresentation_7);
                // The probe goes through the private constructor with a null database, so it
                // serves only the lookup and is never registered.
                var copies = target.ExistingIfcId(new IfcAnnotation(null, IfcId.Null, newGlobalId_1
                       , newOwnerHistory_2
                       , newName_3
                       , newDescription_4
                       , newObjectType_5
                       , newObjectPlacement_6
                       , newRepresentation_7, newContentHash));
                if (copies != null)
                {
                    // Candidates are tried in ascending id order, so if ids 30 and 12 both match
                    // deeply, 12 is reused.
                    foreach (IfcId id in copies.OrderBy(x => x.Id))
                    {
                        var copy = (IfcAnnotation) target.GetObject(id);
                        if (DeepEquals(thisAddOns, copy, targetAddOns, false))
                        {
                            // We found a copy that's identical to this object, hook to that instead
                            map.Add(IfcId, id);
                            // Returning here also skips copying add-ons; DeepEquals has already
                            // compared the add-on sets.
                            return;
                        }
                    }
                }

                // With no match, the new id is one above target's current maximum, and the hash
                // computed above is passed on.
                var newObject = new IfcAnnotation(target
                    , new IfcId(target.MaxIfcId() + 1)
                    , newGlobalId_1
                    , newOwnerHistory_2
                    , newName_3
                    , newDescription_4
                    , newObjectType_5
                    , newObjectPlacement_6
                    , newRepresentation_7
                    , newContentHash);

                newObject.AddToDatabase();
                // Registration and the map entry come before the add-on loop, because each add-on
                // is hooked to newObject.IfcId.
                map.Add(IfcId, newObject.IfcId);

                // Deep copy all addons to this object, and all addons to those addons
                if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOnIds))
                {
                    if (addOnIds != null)
                    {
                        foreach (var o in addOnIds.Select(id => Database.GetObject(id)).Where(x => x != null))
                        {
                            o.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newObject.IfcId);
                        }
                    }
                }
            }
        }

        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
            // No AddOns, nothing to do
        }

        /// <summary>
        /// GlobalId and OwnerHistory must match before the content attributes are compared;
        /// anything that is not an IfcAnnotation is unequal.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item is IfcAnnotation other)
            {
                if (GlobalId == other.GlobalId)
                {
                    if (OwnerHistory == other.OwnerHistory)
                    {
                        return SameContent(other);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Compares the five hashed attributes by entry equality, i.e. by the ids they hold,
        /// without looking at the referenced objects as DeepEquals does.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcAnnotation other)
            {
                if (Name == other.Name)
                {
                    if (Description == other.Description)
                    {
                        if (ObjectType == other.ObjectType)
                        {
                            if (ObjectPlacement == other.ObjectPlacement)
                            {
                                if (Representation == other.Representation)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// CRC-32 over the five content attributes in a fixed order. It must cover what SameContent
        /// compares, since the hash is how deduplication finds candidates.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7)
        {
            var crc = new Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, objectType_5);
            ImportIO.Add(crc, objectPlacement_6);
            ImportIO.Add(crc, representation_7);
            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Hashes the contents of the referenced objects through the database rather than their
        /// ids, plus this object's add-on set.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var deepCrc = new Crc32();
            ImportDeepComparison.AddDeepHash(deepCrc, (IfcDataStorage)Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(deepCrc, (IfcDataStorage)Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(deepCrc, (IfcDataStorage)Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(deepCrc, (IfcDataStorage)Database, ObjectPlacement, addOns);
            ImportDeepComparison.AddDeepHash(deepCrc, (IfcDataStorage)Database, Representation, addOns);
            {
                var addOnIds = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> value) ? value : null;
                deepCrc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnIds, addOns, true));
            }
            return deepCrc.Inverse;
        }

        /// <summary>
        /// Compares each attribute's referenced objects through their own databases and add-on
        /// maps, then compares the add-ons attached to each object; the first mismatch returns
        /// false.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (null == item)
            {
                return false;
            }
            if (!(item is IfcAnnotation other))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)other.Database, other.Name, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Description, thisAddOns, (IfcDataStorage)other.Database, other.Description, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ObjectType, thisAddOns, (IfcDataStorage)other.Database, other.ObjectType, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ObjectPlacement, thisAddOns, (IfcDataStorage)other.Database, other.ObjectPlacement, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Representation, thisAddOns, (IfcDataStorage)other.Database, other.Representation, itemAddOns))
            {
                return false;
            }
            {
                // Either side's add-on list is null when its dictionary is null or has no entry
                // for that object's id.
                var rvAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> rv) ? rv : null;
                var itemAddOnsreferencingItems = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> items) ? items : null;
                if (!SharedDeepComparison.DeepEqualsExpressSet(Database, rvAddOns, thisAddOns, other.Database, itemAddOnsreferencingItems, itemAddOns, true))
                {
                    return false;
                }
            }
            return true;
        }

        public IEnumerable<IfcRelContainedInSpatialStructure> ContainedInStructure
        {
            get
            {
                // Scans every containment relationship in the database each time it is enumerated.
                // It keeps those whose RelatedElements is set, non-null and contains this id; the
                // result is lazy, so it reflects the database when enumerated.
                return Database.GetAllEntitiesOfType(IfcClassId.IfcRelContainedInSpatialStructure).Select(x => (IfcRelContainedInSpatialStructure)x).Where(x => x.RelatedElements.Data == DataEntry.Value && x.RelatedElements.Value != null && x.RelatedElements.Value.Contains(IfcId));
            }
        }

    } // class IfcAnnotation

}
