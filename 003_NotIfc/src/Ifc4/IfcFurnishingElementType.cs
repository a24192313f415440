/*
 * Defines the furnishing element type entity for an IFC object database, with creation, STEP-style
 * text import and export, copying and comparison. Objects are built through constructors that
 * compute a CRC content hash from every attribute except GlobalId and OwnerHistory. The public
 * constructor also registers the object in its database; the protected one does not. Spawn and the
 * import routine produce registered objects, and AddCopyTo copies into another database using an
 * id map. SpawnDeepCopyTo copies into another database by recursion, reusing a deep-equal object
 * already there where it finds one. SameData, SameContent, DeepHash and DeepEquals give the
 * different levels of equality that the copying and deduplication rely on.
 */
using NotIfc;
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using b = NotIfc.Ifc4.IfcFurnishingElementType;
namespace NotIfc.Ifc4 {
    // ENTITY
    public class IfcFurnishingElementType : IfcElementType {
        public override IfcClassId ClassId() {
            return IfcClassId.IfcFurnishingElementType;
        }
        /// <summary>
        /// Registering constructor: it computes the content hash from the seven content attributes
        /// and passes it to the protected constructor, then adds the finished object to the
        /// database, so every object built this way is in the database at once.
        /// </summary>
        public IfcFurnishingElementType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry <IfcId> ownerHistory_2, Entry <IfcId> name_3, Entry <IfcId> description_4, Entry <IfcId> applicableOccurrence_5, Entry <ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry <ReadOnlyCollection<IfcId>> representationMaps_7, Entry <IfcId> tag_8, Entry <IfcId> elementType_9)
          : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9)) {
                AddToDatabase();
            }

        /// <summary>
        /// Non-registering constructor that takes a precomputed hash; SpawnDeepCopyTo uses it to
        /// build a probe object with no database and to delay registration until it has decided to
        /// keep the new object.
        /// </summary>
        protected IfcFurnishingElementType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry <IfcId> ownerHistory_2, Entry <IfcId> name_3, Entry <IfcId> description_4, Entry <IfcId> applicableOccurrence_5, Entry <ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry <ReadOnlyCollection<IfcId>> representationMaps_7, Entry <IfcId> tag_8, Entry <IfcId> elementType_9, uint contentHash)
          : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        { }

        /// <summary>
        /// Creates a new object in db with a fresh id and throws if the GlobalId is already
        /// present, so a guid is never registered twice through this path.
        /// </summary>
        public static b Spawn(IfcDatabase db, QGuid globalId_1, Entry <IfcId> ownerHistory_2, Entry <IfcId> name_3, Entry <IfcId> description_4, Entry <IfcId> applicableOccurrence_5, Entry <ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry <ReadOnlyCollection<IfcId>> representationMaps_7, Entry <IfcId> tag_8, Entry <IfcId> elementType_9)
        {
            if (db.GetIfcIdForGuid(globalId_1) != null) {
                throw new Exception("IfcFurnishingElementType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            // The new id is one past the current maximum; for example, a maximum of 41 gives IfcId
            // 42.
            int maxIfcId = db.MaxIfcId();
            IfcId id = new IfcId(maxIfcId + 1);
            b spawn = new b(db, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9);
            return spawn;
        }

        /// <summary>
        /// Parses attributes from a tokenised entity line in which index 0 is skipped (the guid
        /// arrives already parsed as globalId_1) and attributes 2 to 9 sit at indexes 1 to 8. A
        /// field that fails to parse is logged as an error and replaced by a null entry (or a null
        /// entry holding an empty id collection), and the returned flag becomes false. The object
        /// is still built, and so registered, whatever the flag says.
        /// </summary>
        public static (bool, IfcBase) TryFurnishingElementTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List <string> data)
        {
            string toParse;
            bool success = true;
            // An index beyond the end of data is treated as "$", the STEP token for an unset
            // value, so a short attribute list yields null entries rather than an index exception.
            toParse = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(toParse, out Entry<IfcId> ownerHistory_2)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcFurnishingElementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + toParse);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            toParse = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(toParse, out Entry<IfcId> name_3)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcFurnishingElementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + toParse);
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            toParse = (3 < data.Count) ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(toParse, out Entry<IfcId> description_4)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcFurnishingElementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + toParse);
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            toParse = (4 < data.Count) ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(toParse, out Entry<IfcId> applicableOccurrence_5)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcFurnishingElementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + toParse);
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            toParse = (5 < data.Count) ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(toParse, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcFurnishingElementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + toParse);
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            toParse = (6 < data.Count) ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(toParse, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcFurnishingElementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + toParse);
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            toParse = (7 < data.Count) ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(toParse, out Entry<IfcId> tag_8)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcFurnishingElementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + toParse);
                tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            toParse = (8 < data.Count) ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(toParse, out Entry<IfcId> elementType_9)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcFurnishingElementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + toParse);
                elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            return (success, new b(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9));
        }

        /// <summary>
        /// Writes the entity back in the same attribute order that the parser reads. Name,
        /// Description, ApplicableOccurrence, Tag and ElementType go through SelectToIfcString,
        /// which is also given the database; the other fields are formatted directly.
        /// </summary>
        override public string ToString()
        {
            return
                ImportIO.ToIfcString(IfcId) + 
                "= IFCFURNISHINGELEMENTTYPE(" +
                global::ImportIO.ToIfcString(GlobalId) + "," +
                ImportIO.ToIfcString(OwnerHistory) + "," +
                ImportIO.SelectToIfcString(Name, Database) + "," +
                ImportIO.SelectToIfcString(Description, Database) + "," +
                ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," +
                ImportIO.ToIfcString(HasPropertySets) + "," +
                ImportIO.ToIfcString(RepresentationMaps) + "," +
                ImportIO.SelectToIfcString(Tag, Database) + "," +
                ImportIO.SelectToIfcString(ElementType, Database) + ");"
                ;
        }

        /// <summary>
        /// Adds no references of its own beyond what the base type reports.
        /// </summary>
        public override IEnumerable <IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Copies this object into other, translating every id through map. Each id must already be
        /// in map for the call to find it, and the GlobalId is kept unchanged. The public
        /// constructor registers the copy in other and recomputes the hash from the mapped ids, so
        /// the method has nothing to return.
        /// </summary>
        public override void AddCopyTo(Dictionary <IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3 = Name.IfcIdCopy(map);
            Entry<IfcId> description_4 = Description.IfcIdCopy(map);
            Entry<IfcId> applicableOccurrence = ApplicableOccurrence.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
            Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
            Entry<IfcId> elementType_9 = ElementType.IfcIdCopy(map);
            b copy = new b(other, id, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence, hasPropertySets_6, representationMaps_7, tag_8, elementType_9);
        }

        /// <summary>
        /// Deep copy into target. map works both as the result and as the visited set: an object
        /// already mapped is skipped, which also ends cycles.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary <IfcId, IfcId> map, Dictionary <IfcId, List <IfcId>> thisAddOns, IfcDatabase target, Dictionary <IfcId, List <IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(IfcId)) {
                // References are spawned first so that their target ids are known before the hash
                // of the new object is computed from them.
                Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> applicableOccurrence = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> elementType_9 = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // If target already holds this GlobalId, a fresh guid is generated instead, so the
                // copy never collides with an existing object.
                QGuid gl = target.GetIfcIdForGuid(GlobalId) != null ? target.SpawnGuid() : GlobalId;
                uint newHash = ComputeContentHash(name_3, description_4, applicableOccurrence, hasPropertySets_6, representationMaps_7, tag_8, elementType_9);
                // The probe is built with the non-registering constructor and a null database, so
                // looking up candidates with the same content leaves target unchanged.
                IEnumerable<IfcId> exist = target.ExistingIfcId(new b(null, IfcId.Null, gl, ownerHistory_2, name_3, description_4, applicableOccurrence, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, newHash));
                if (exist != null) {
                    // Candidates are tried in ascending id order, so when several match, the one
                    // with the lowest id is reused and repeat runs map to the same object. A match
                    // is only recorded in map; no add-ons are spawned for it.
                    foreach (IfcId id in exist.OrderBy( x=> x.Id)) {
                        b b = (b)target.GetObject(id);
                        if (DeepEquals(thisAddOns, b, targetAddOns, false)) {
                            map.Add(IfcId, id);
                            return;
                        }
                    }
                }
                // No deep-equal object exists, so a new one is made with id MaxIfcId + 1. Because
                // the protected constructor was used, it has to be added to the database
                // explicitly.
                b n = new b(target, new IfcId(target.MaxIfcId() + 1), gl, ownerHistory_2, name_3, description_4, applicableOccurrence, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, newHash);
                n.AddToDatabase();
                // The mapping is recorded before add-ons are spawned, so an add-on that refers
                // back to this object finds it already in map instead of spawning it again.
                map.Add(IfcId, n.IfcId);

                if (thisAddOns.TryGetValue(IfcId, out List<IfcId> toSpawn)) {
                    if (toSpawn != null) {
                        // Add-ons listed for this id in thisAddOns are looked up in the source
                        // database, ids that resolve to null are skipped, and each remaining
                        // add-on is spawned with the new object as its hook.
                        foreach (IfcBase ob in toSpawn.Select(id => Database.GetObject(id)).Where(x => x != null)) {
                            ob.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, n.IfcId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deliberately empty: this type lists no hosts in AddOnTo, so it is never spawned as
        /// another object's add-on.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary <IfcId, IfcId> map, Dictionary <IfcId, List <IfcId>> thisAddOns, IfcDatabase target, Dictionary <IfcId, List <IfcId>> targetAddOns, IfcId hookId)
        { }

        /// <summary>
        /// Identity-level equality: besides equal content it requires the same GlobalId and the
        /// same OwnerHistory entry.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null) {
                if (item is b other) {
                    if (GlobalId == other.GlobalId) {
                        if (OwnerHistory == other.OwnerHistory) {
                            return SameContent(other);
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Content equality over the same seven attributes that feed ComputeContentHash, so objects
        /// that are SameContent always share a hash. The ClassId check rejects a derived type that
        /// reports a different class id even though the cast to b succeeds. HasPropertySets is
        /// compared with the set variant, matching AddExpressSet in the hash; RepresentationMaps
        /// uses the plain comparison, matching plain Add.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null) {
                if (item is b other) {
                    if (IfcClassId.IfcFurnishingElementType == other.ClassId()) {
                        if (Name == other.Name) {
                            if (Description == other.Description) {
                                if (ApplicableOccurrence == other.ApplicableOccurrence) {
                                    if (HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets)) {
                                        if (RepresentationMaps.ContentEquals(other.RepresentationMaps)) {
                                            if (Tag == other.Tag) {
                                                if (ElementType == other.ElementType) {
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
            }
            return false;
        }

        /// <summary>
        /// Hashes the content attributes only; GlobalId and OwnerHistory are left out, so two
        /// objects that differ only in guid or owner history get the same value, which is what lets
        /// ExistingIfcId find duplicates across databases.
        /// </summary>
        private static uint ComputeContentHash(Entry <IfcId> name_3, Entry <IfcId> description_4, Entry <IfcId> applicableOccurrence_5, Entry <ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry <ReadOnlyCollection<IfcId>> representationMaps_7, Entry <IfcId> tag_8, Entry <IfcId> elementType_9)
        {
            Crc32 crc = new Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(applicableOccurrence_5);
            crc.AddExpressSet(hasPropertySets_6);
            crc.Add(representationMaps_7);
            crc.Add(tag_8);
            crc.Add(elementType_9);
            return crc.Inverse;
        }

        /// <summary>
        /// Returns no hosts: this type is never attached as an add-on to another object.
        /// </summary>
        public override IEnumerable <IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Unlike ComputeContentHash, this hashes the referenced objects through the database
        /// rather than the raw ids, so equal structures in different databases can hash the same.
        /// The add-ons listed for this id are folded in as one set hash, and a null or missing
        /// add-on map counts as having no add-ons.
        /// </summary>
        public override uint DeepHash(Dictionary <IfcId, List <IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc = new Crc32();
            crc.AddDeepHash((IfcDataStorage)Database, Name, addOns);
            crc.AddDeepHash((IfcDataStorage)Database, Description, addOns);
            crc.AddDeepHash((IfcDataStorage)Database, ApplicableOccurrence, addOns);
            crc.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
            crc.AddDeepHash((IfcDataStorage)Database, RepresentationMaps, addOns);
            crc.AddDeepHash((IfcDataStorage)Database, Tag, addOns);
            crc.AddDeepHash((IfcDataStorage)Database, ElementType, addOns);
            // TryGetValue is only reached when addOns is not null; otherwise toSpawnAddOn is null
            // and is handed on as such.
            List<IfcId> toSpawnAddOn = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> toSpawn) ? toSpawn : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, toSpawnAddOn, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Structural equality across two databases: each content attribute is compared by
        /// following its references in its own database, returning false on the first mismatch.
        /// GlobalId and OwnerHistory are not compared, which is what lets SpawnDeepCopyTo reuse an
        /// object that has another guid.
        /// </summary>
        public override bool DeepEquals(Dictionary <IfcId, List <IfcId>> thisAddOns, IIfcBase item, Dictionary <IfcId, List <IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) {
                return false;
            }
            if (item is b other) {
                if (IfcClassId.IfcFurnishingElementType == other.ClassId()) {
                    if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)other.Database, other.Name, itemAddOns)) {
                        return false;
                    }
                    if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Description, thisAddOns, (IfcDataStorage)other.Database, other.Description, itemAddOns)) {
                        return false;
                    }
                    if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ApplicableOccurrence, thisAddOns, (IfcDataStorage)other.Database, other.ApplicableOccurrence, itemAddOns)) {
                        return false;
                    }
                    if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns)) {
                        return false;
                    }
                    if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, RepresentationMaps, thisAddOns, (IfcDataStorage)other.Database, other.RepresentationMaps, itemAddOns)) {
                        return false;
                    }
                    if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Tag, thisAddOns, (IfcDataStorage)other.Database, other.Tag, itemAddOns)) {
                        return false;
                    }
                    if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ElementType, thisAddOns, (IfcDataStorage)other.Database, other.ElementType, itemAddOns)) {
                        return false;
                    }
                    // Yes to compare AddOns, the content given in toSpawnAddOn MUST be added.
                    List<IfcId> thisAddOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> toSpawn) ? toSpawn : null;
                    // The other side's add-ons are looked up under the other object's own id in
                    // itemAddOns, since ids in the two databases are independent.
                    List<IfcId> itemAddOn = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> otherToSpawn) ? otherToSpawn : null;
                    // The two add-on lists are compared as sets, with callAsAddOn true for their
                    // entries.
                    return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOn, thisAddOns, other.Database, itemAddOn, itemAddOns, true);
                }
            }
            return false;
        }
    }
}
