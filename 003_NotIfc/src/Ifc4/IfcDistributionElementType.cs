/*
 * Models the IFCDISTRIBUTIONELEMENTTYPE record of an IfcDatabase. It builds the record from its
 * split STEP fields, writes it back as one STEP line, and copies it into another database. The
 * public constructor computes a CRC content hash from every field except global id and owner
 * history, then registers the object with AddToDatabase. SpawnDeepCopyTo spawns referenced objects
 * first, then either reuses an equal object already in the target or adds a new one, recording
 * each source-to-target id in a shared map. SameData, SameContent, DeepHash and DeepEquals test
 * equality at growing depth, and the deep pair also covers add-on objects linked to this one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

namespace NotIfc.Ifc4
{
    // IFCDISTRIBUTIONELEMENTTYPE
    public class IfcDistributionElementType : IfcElementType
    {
        /// <summary>
        /// SameContent and DeepEquals compare the other object's ClassId against this fixed value,
        /// so an instance whose ClassId returns something else never counts as equal, even though
        /// it passes the type test.
        /// </summary>
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcDistributionElementType;
        }

        /// <summary>
        /// The hash covers only the seven fields from name to elementType, so two records that
        /// differ only in global id or owner history get the same hash. Every object built through
        /// this constructor registers itself in its database, whether it comes from parsing, Spawn
        /// or AddCopyTo.
        /// </summary>
        public IfcDistributionElementType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9))
        {
            AddToDatabase();
        }

        /// <summary>
        /// This constructor takes a precomputed hash and does not register. SpawnDeepCopyTo uses it
        /// to build a probe object with no database, and to build the real copy before calling
        /// AddToDatabase itself.
        /// </summary>
        protected IfcDistributionElementType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
        }

        /// <summary>
        /// A guid already in the database is refused with an exception rather than ignored. The new
        /// id is one above the current maximum, so with a maximum of 41 the new object gets 42.
        /// </summary>
        public static IfcDistributionElementType Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9)
        {
            if (db.GetIfcIdForGuid(globalId_1) != null)
            {
                throw new Exception("IfcDistributionElementType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            return new IfcDistributionElementType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9);
        }

        /// <summary>
        /// Index 0 of data holds the global id, which the caller has already parsed into
        /// globalId_1, so fields are read from index 1 to 8. A field past the end of the list is
        /// read as "$", the STEP unset marker. For example, with 5 entries, indices 5 to 8 all
        /// become "$". A field that fails to parse is logged as an error, sets isOk to false and is
        /// replaced by a null entry. Parsing then continues, so every bad field is reported in one
        /// pass.
        /// </summary>
        public static (bool isOk, IfcBase value) TryDistributionElementTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
        {
            bool isOk = true;
            Entry<IfcId> ownerHistory_2;
            {
                string text = 1 < data.Count ? data[1] : "$";
                if (!ImportIO.TryFromIfcString(text, out ownerHistory_2))
                {
                    isOk = false;
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDistributionElementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
                    ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
                }
            }
            Entry<IfcId> name_3;
            {
                string text = 2 < data.Count ? data[2] : "$";
                if (!ImportIO.TryFromIfcString(text, out name_3))
                {
                    isOk = false;
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDistributionElementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
                    name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
                }
            }
            Entry<IfcId> description_4;
            {
                string text = 3 < data.Count ? data[3] : "$";
                if (!ImportIO.TryFromIfcString(text, out description_4))
                {
                    isOk = false;
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDistributionElementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
                    description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
                }
            }
            Entry<IfcId> applicableOccurrence_5;
            {
                string text = 4 < data.Count ? data[4] : "$";
                if (!ImportIO.TryFromIfcString(text, out applicableOccurrence_5))
                {
                    isOk = false;
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDistributionElementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
                    applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
                }
            }
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6;
            {
                string text = 5 < data.Count ? data[5] : "$";
                if (!ImportIO.TryFromIfcString(text, out hasPropertySets_6))
                {
                    isOk = false;
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDistributionElementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + text);
                    // The two collection fields fall back to a null entry holding
                    // ImportIO.EmptyIfcIdCollection rather than a null id, so later code sees an
                    // empty collection instead of a missing one.
                    hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
                }
            }
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7;
            {
                string text = 6 < data.Count ? data[6] : "$";
                if (!ImportIO.TryFromIfcString(text, out representationMaps_7))
                {
                    isOk = false;
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDistributionElementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + text);
                    representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
                }
            }
            Entry<IfcId> tag_8;
            {
                string text = 7 < data.Count ? data[7] : "$";
                if (!ImportIO.TryFromIfcString(text, out tag_8))
                {
                    isOk = false;
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDistributionElementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
                    tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
                }
            }
            Entry<IfcId> elementType_9;
            {
                string text = 8 < data.Count ? data[8] : "$";
                if (!ImportIO.TryFromIfcString(text, out elementType_9))
                {
                    isOk = false;
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDistributionElementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
                    elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
                }
            }
            // The object is built with the registering constructor, so it joins the database even
            // when isOk is false. The caller must check the flag to reject a partly parsed record.
            return (isOk, new IfcDistributionElementType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9));
        } // end of TryDistributionElementTypeFromIfcString

        /// <summary>
        /// Field order here mirrors the parse indices: global id, then owner history through
        /// element type. Name, Description, ApplicableOccurrence, Tag and ElementType go through
        /// SelectToIfcString with the database, the rest through ToIfcString. Changing the order
        /// breaks round-tripping with TryDistributionElementTypeFromIfcString.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCDISTRIBUTIONELEMENTTYPE(" + global::ImportIO.ToIfcString(GlobalId) + "," +
                                                             ImportIO.ToIfcString(OwnerHistory) + "," +
                                                             ImportIO.SelectToIfcString(Name, Database) + "," +
                                                             ImportIO.SelectToIfcString(Description, Database) + "," +
                                                             ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," +
                                                             ImportIO.ToIfcString(HasPropertySets) + "," +
                                                             ImportIO.ToIfcString(RepresentationMaps) + "," +
                                                             ImportIO.SelectToIfcString(Tag, Database) + "," +
                                                             ImportIO.SelectToIfcString(ElementType, Database) + ");";
        }

        /// <summary>
        /// This type adds no references of its own beyond those the base class reports.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Each id, including this object's own, is translated through map by IfcIdCopy, while
        /// GlobalId is kept as it is. The registering constructor recomputes the content hash in
        /// the target and adds the object to other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var simpleCopy_0 = IfcId.IfcIdCopy(map);
            var simpleCopy_1 = OwnerHistory.IfcIdCopy(map);
            var simpleCopy_2 = Name.IfcIdCopy(map);
            var simpleCopy_3 = Description.IfcIdCopy(map);
            var simpleCopy_4 = ApplicableOccurrence.IfcIdCopy(map);
            var simpleCopy_5 = HasPropertySets.IfcIdCopy(map);
            var simpleCopy_6 = RepresentationMaps.IfcIdCopy(map);
            var simpleCopy_7 = Tag.IfcIdCopy(map);
            var simpleCopy_8 = ElementType.IfcIdCopy(map);
            new IfcDistributionElementType(other, simpleCopy_0, GlobalId, simpleCopy_1, simpleCopy_2, simpleCopy_3, simpleCopy_4, simpleCopy_5, simpleCopy_6, simpleCopy_7, simpleCopy_8);
        } // end of AddCopyTo

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            {
                // Once this id is in map, a second visit does nothing. This keeps repeated or
                // circular visits from making more than one copy.
                if (!map.ContainsKey(IfcId))
                {
                    {
                        // Referenced objects are spawned before this one, so their target ids
                        // exist when the hash and the copy are built from them.
                        var spawn_1 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                        var spawn_2 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                        var spawn_3 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                        var spawn_4 = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                        var spawn_5 = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                        var spawn_6 = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                        var spawn_7 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                        var spawn_8 = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                        // target part
                        var spawn_0_newGuid = target.GetIfcIdForGuid(GlobalId) != null ? target.SpawnGuid() : GlobalId;
                        // The guid is kept unless the target already uses it, in which case
                        // SpawnGuid supplies a fresh one. The hash is computed from the spawned
                        // target-side ids, so it matches what a target object with those
                        // references would carry.
                        var target_contentHash = ComputeContentHash(spawn_2, spawn_3, spawn_4, spawn_5, spawn_6, spawn_7, spawn_8);
                        // The probe uses the non-registering constructor with a null database and
                        // a null id, so asking the target for candidates adds nothing to either
                        // database.
                        var existingObjects = target.ExistingIfcId(new IfcDistributionElementType(null, NotIfc.IfcId.Null, spawn_0_newGuid, spawn_1, spawn_2, spawn_3, spawn_4, spawn_5, spawn_6, spawn_7, spawn_8, target_contentHash));
                        IfcDistributionElementType copy;
                        if (existingObjects != null) // maybe an identical object exists
                        {
                            // Candidates are tried in ascending Id order, so when several match,
                            // the lowest id is always chosen. On a match, this id maps to the
                            // existing object and the method returns without creating a copy or
                            // spawning add-ons.
                            foreach (var item in existingObjects.OrderBy(x => x.Id))
                            {
                                var candidate4 = (IfcDistributionElementType)target.GetObject(item);
                                if (DeepEquals(thisAddOns, candidate4, targetAddOns, false))
                                {
                                    map.Add(IfcId, item);
                                    return;
                                }
                            }
                        }
                        // With no equal object found, the copy gets the next free id and the
                        // already computed hash, and is then registered explicitly, since this
                        // constructor does not register.
                        copy = new IfcDistributionElementType(target, new IfcId(target.MaxIfcId() + 1), spawn_0_newGuid, spawn_1, spawn_2, spawn_3, spawn_4, spawn_5, spawn_6, spawn_7, spawn_8, target_contentHash);
                        copy.AddToDatabase();
                        // The map entry is written before add-ons are spawned. Add-ons that refer
                        // back to this object can then resolve it instead of spawning it again.
                        map.Add(IfcId, copy.IfcId);
                        // Add-on ids are looked up in the source Database, and ids with no object
                        // are skipped. Each remaining add-on is spawned with the new copy's id as
                        // its hook.
                        if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOnInts) && addOnInts != null)
                        {
                            foreach (var ifcObject in addOnInts.Select(id => Database.GetObject(id)).Where(x => x != null))
                            {
                                ifcObject.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
                            }
                        }
                    }
                }
            }
        } // end of SpawnDeepCopyTo

        /// <summary>
        /// Nothing is copied here, and AddOnTo returns no hosts for this type either.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {            //  IfcTypeObject is no AddOn
        }

        /// <summary>
        /// Global id and owner history must both match exactly before the remaining fields are
        /// compared by SameContent.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null)
            {
                if (item is IfcDistributionElementType x)
                {
                    if (GlobalId == x.GlobalId)
                    {
                        if (OwnerHistory == x.OwnerHistory)
                        {
                            return SameContent(x);
                        }
                    }
                }
            }
            return false;
        } // end of SameData

        /// <summary>
        /// Global id and owner history are left out here. HasPropertySets is compared as a set with
        /// ContentEqualsExpressSet, while RepresentationMaps uses ContentEquals. This is the same
        /// split ComputeContentHash makes between AddExpressSet and Add, so objects equal here also
        /// share a content hash.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
            {
                if (item is IfcDistributionElementType x)
                {
                    if ((IfcClassId.IfcDistributionElementType == x.ClassId()))
                    {
                        if (Name == x.Name)
                        {
                            if (Description == x.Description)
                            {
                                if (ApplicableOccurrence == x.ApplicableOccurrence)
                                {
                                    if (HasPropertySets.ContentEqualsExpressSet(x.HasPropertySets))
                                    {
                                        if (RepresentationMaps.ContentEquals(x.RepresentationMaps))
                                        {
                                            if (Tag == x.Tag)
                                            {
                                                if (ElementType == x.ElementType)
                                                {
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
        } // end of SameContent

        /// <summary>
        /// The fields are fed to the CRC in a fixed order and the inverse is returned. Reordering
        /// them or changing how the property sets are added changes the hash of every stored
        /// object, so probe hashes in SpawnDeepCopyTo would stop matching existing ones.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9)
        {
            var crc = new Obtevia.Crc32();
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
        /// An empty sequence means this object is never attached to a host as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Each field is hashed together with Database and addOns, in the same order as
        /// ComputeContentHash, with HasPropertySets again treated as a set.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Obtevia.Crc32(); // may based this part on ContentHash , but then the combination of this object with the set of types is addressed differently when sorting
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, ApplicableOccurrence, addOns);
            crc.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
            crc.AddDeepHash(Database, RepresentationMaps, addOns);
            crc.AddDeepHash(Database, Tag, addOns);
            crc.AddDeepHash(Database, ElementType, addOns);
            // and now the addOn part based hashcode
            List<IfcId> linksList = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> links)) ? links : null;
            // The add-on ids listed for this object are hashed as a set and mixed in. The list is
            // null when addOns is null or has no entry for this id.
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, linksList, addOns, true));
            return crc.Inverse;
        } // end of DeepHash

        /// <summary>
        /// The checks run cheapest first: null, type, then ClassId, before any field is compared.
        /// Each field is compared across the two objects' own databases through
        /// ImportDeepComparison, with HasPropertySets compared as a set. SpawnDeepCopyTo relies on
        /// this to decide whether an existing target object can be reused.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }
            if (!(item is IfcDistributionElementType x))
            {
                return false;
            }
            if (!(IfcClassId.IfcDistributionElementType == x.ClassId()))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, x.Database, x.Name, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, x.Database, x.Description, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, x.Database, x.ApplicableOccurrence, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, x.Database, x.HasPropertySets, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, x.Database, x.RepresentationMaps, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, x.Database, x.Tag, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, x.Database, x.ElementType, itemAddOns))
            {
                return false;
            }
            // and now the addOn part based equality
            List<IfcId> thisLinks = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> links)) ? links : null;
            // Each side's add-on list comes from its own dictionary, keyed by its own id, and is
            // null when absent. The two lists are then compared as sets across the two databases.
            List<IfcId> itemLinks = (itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out List<IfcId> itemlinks)) ? itemlinks : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisLinks, thisAddOns, x.Database, itemLinks, itemAddOns, true);
        } // end of DeepEquals
    }
}
