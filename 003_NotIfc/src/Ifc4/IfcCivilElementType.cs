/*
 * Represents one civil element type record bound to an IfcDatabase, storing nine attributes after
 * its global id. It can parse those attributes from STEP text and write them back as a STEP line.
 * It can copy itself into another database with ids remapped, or deep-copy its whole reference
 * graph while reusing matching objects already in the target. A content hash over every attribute
 * except GlobalId and OwnerHistory pre-filters candidates, and SameContent, DeepHash and
 * DeepEquals confirm equality using the same attribute split.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4
{
    public sealed class IfcCivilElementType : IfcElementType
    {
        public override IfcClassId ClassId() => IfcClassId.IfcCivilElementType;
        /// <summary>
        /// Computes the content hash from the seven content attributes, chains to the private
        /// constructor, then registers the new object in its database.
        /// </summary>
        public IfcCivilElementType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9))
        {
            // Registration runs only after the base constructor has stored every field and the
            // hash, so the database sees a fully built object.
            AddToDatabase();
        }
        /// <summary>
        /// Does not register the object, which lets SpawnDeepCopyTo build an unregistered lookup
        /// probe with a null database and add a spawned object only when it chooses.
        /// </summary>
        private IfcCivilElementType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
        }
        /// <summary>
        /// Throws if the guid is already in use, otherwise assigns the next free id; with
        /// MaxIfcId() at 41 the new object gets 42 and registers itself through the public
        /// constructor.
        /// </summary>
        public static IfcCivilElementType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9)
        {
            if (db.GetIfcIdForGuid(globalId_1) != null)
                throw new Exception("IfcCivilElementType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcCivilElementType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9);
        }
        /// <summary>
        /// The data list holds the raw STEP attribute strings, with index 0 being the global id
        /// passed in separately, so indexes 1 to 8 fill attributes 2 to 9. A failed attribute is
        /// logged, marks the result not ok and falls back to a null entry, yet the object is still
        /// built and registered, so callers get a usable object together with ok = false.
        /// </summary>
        public static (bool, IfcBase) TryCivilElementTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            var ok = true;
            // A short list does not fail: with data.Count of 3, indexes 3 to 8 are missing and
            // each reads as "$", the STEP marker for an unset value.
            string dataString_2 = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(dataString_2, out Entry<IfcId> ownerHistory_2))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcCivilElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString_2);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            string dataString_3 = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(dataString_3, out Entry<IfcId> name_3))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcCivilElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString_3);
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            string dataString_4 = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(dataString_4, out Entry<IfcId> description_4))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcCivilElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString_4);
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            string dataString_5 = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(dataString_5, out Entry<IfcId> applicableOccurrence_5))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcCivilElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString_5);
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            string dataString_6 = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(dataString_6, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcCivilElementType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + dataString_6);
                // Collection attributes fall back to the shared empty id collection rather than a
                // null id.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            string dataString_7 = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(dataString_7, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcCivilElementType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + dataString_7);
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            string dataString_8 = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(dataString_8, out Entry<IfcId> tag_8))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcCivilElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString_8);
                tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            string dataString_9 = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(dataString_9, out Entry<IfcId> elementType_9))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcCivilElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString_9);
                elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            // Uses the public constructor, so the parsed object is added to the database whether
            // or not every attribute parsed.
            return (ok, new IfcCivilElementType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9));
        }
        /// <summary>
        /// Writes attributes in the same order the parser reads them; Name, Description,
        /// ApplicableOccurrence, Tag and ElementType go through SelectToIfcString with the
        /// database, while GlobalId, OwnerHistory and the two collections format themselves.
        /// </summary>
        public override string ToString() =>
ImportIO.ToIfcString(IfcId) + "= IFCCIVILELEMENTTYPE(" +
GlobalId.ToIfcString() + "," +
OwnerHistory.ToIfcString() + "," +
ImportIO.SelectToIfcString(Name, Database) + "," +
ImportIO.SelectToIfcString(Description, Database) + "," +
ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," +
HasPropertySets.ToIfcString() + "," +
RepresentationMaps.ToIfcString() + "," +
ImportIO.SelectToIfcString(Tag, Database) + "," +
ImportIO.SelectToIfcString(ElementType, Database) + ");";
        /// <summary>
        /// Adds no references of its own beyond those the base type reports.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds()) yield return id;
        }
        /// <summary>
        /// Translates every id through the map and keeps the same GlobalId; the public constructor
        /// registers the copy in the other database, but this method does not add its own entry to
        /// the map.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var ifcIdCopy_0 = this.IfcId.IfcIdCopy(map);
            var ownerHistoryCopy_2 = OwnerHistory.IfcIdCopy(map);
            var nameCopy_3 = Name.IfcIdCopy(map);
            var descriptionCopy_4 = Description.IfcIdCopy(map);
            var applicableOccurrenceCopy_5 = ApplicableOccurrence.IfcIdCopy(map);
            var hasPropertySetsCopy_6 = HasPropertySets.IfcIdCopy(map);
            var representationMapsCopy_7 = RepresentationMaps.IfcIdCopy(map);
            var tagCopy_8 = Tag.IfcIdCopy(map);
            var elementTypeCopy_9 = ElementType.IfcIdCopy(map);
            new IfcCivilElementType(other, ifcIdCopy_0, GlobalId, ownerHistoryCopy_2, nameCopy_3, descriptionCopy_4, applicableOccurrenceCopy_5, hasPropertySetsCopy_6, representationMapsCopy_7, tagCopy_8, elementTypeCopy_9);
        }
        /// <summary>
        /// Does nothing if this object is already in the map. Otherwise it first spawns everything
        /// it references so their target ids are known, then either reuses an equal object in the
        /// target or creates a new one, and finally copies its add-ons.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(IfcId))
            {
                var ownerHistorySpawn_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var nameSpawn_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var descriptionSpawn_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var applicableOccurrenceSpawn_5 = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var hasPropertySetsSpawn_6 = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var representationMapsSpawn_7 = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var tagSpawn_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var elementTypeSpawn_9 = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

                var globalIdSpawn = target.GetIfcIdForGuid(GlobalId) == null ? GlobalId : target.SpawnGuid(); // If the other database also has the globalId of this, then spawn a new one.
                // The hash is computed from the target-side ids, so it can match hashes of objects
                // already stored in the target.
                var newContentHash = ComputeContentHash(nameSpawn_3, descriptionSpawn_4, applicableOccurrenceSpawn_5, hasPropertySetsSpawn_6, representationMapsSpawn_7, tagSpawn_8, elementTypeSpawn_9);
                // The probe has a null database and a null id and is never registered; it only
                // carries the spawned values and hash for the lookup, which returns null when
                // nothing matches.
                var existing = target.ExistingIfcId(new IfcCivilElementType(null, NotIfc.IfcId.Null, globalIdSpawn, ownerHistorySpawn_2, nameSpawn_3, descriptionSpawn_4, applicableOccurrenceSpawn_5, hasPropertySetsSpawn_6, representationMapsSpawn_7, tagSpawn_8, elementTypeSpawn_9, newContentHash));
                if (existing != null)
                {
                    // The first candidate in ascending id order that deep-equals this object wins.
                    var existingLocal = existing.OrderBy(x => x.Id);   // To always be deterministic.
                    foreach (var id in existingLocal)
                    {
                        var spawnedExisting = (IfcCivilElementType)target.GetObject(id);
                        // The content hash alone can collide, so each candidate is confirmed by a
                        // deep comparison that also covers add-ons.
                        var deepEquals = DeepEquals(thisAddOns, spawnedExisting, targetAddOns, false);
                        if (deepEquals)
                        {
                            map.Add(IfcId, id); // Use existing
                            return;             // Nothing more to check, just exit
                        }
                    }
                }

                // Takes the next free id in the target; because the private constructor skips
                // registration, the explicit AddToDatabase call below is required.
                var spawned = new IfcCivilElementType(target, new IfcId(target.MaxIfcId() + 1), globalIdSpawn, ownerHistorySpawn_2, nameSpawn_3, descriptionSpawn_4, applicableOccurrenceSpawn_5, hasPropertySetsSpawn_6, representationMapsSpawn_7, tagSpawn_8, elementTypeSpawn_9, newContentHash);
                spawned.AddToDatabase();
                // The map entry is added before add-ons are spawned, so any later spawn that
                // reaches this object again finds it mapped and stops at the guard above.
                map.Add(IfcId, spawned.IfcId);

                // Each add-on of this object in the source is spawned into the target and hooked
                // to the new id; add-on ids that no longer resolve in the source database are
                // skipped.
                if (thisAddOns.TryGetValue(IfcId, out var list) && list != null)
                    foreach (var add in list.Select(id => Database.GetObject(id)).Where(x=>x!=null))
                        add.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, spawned.IfcId);
            }
        }

        /// <summary>
        /// Does nothing, which matches AddOnTo reporting no hosts for this type.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }
        
        /// <summary>
        /// Stricter than SameContent: GlobalId and OwnerHistory must also match, so two objects
        /// with equal content but different guids are not the same data.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item is IfcCivilElementType typed)
            {
                return this.GlobalId == typed.GlobalId && this.OwnerHistory == typed.OwnerHistory
                    && this.SameContent(typed);
            }
            return false;
        }
        
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcCivilElementType typed)
            {
                // HasPropertySets is compared with the set comparison and RepresentationMaps with
                // the plain one, matching the split in ComputeContentHash so that equal content
                // always gives equal hashes.
                return this.Name == typed.Name && this.Description == typed.Description && this.ApplicableOccurrence == typed.ApplicableOccurrence && this.HasPropertySets.ContentEqualsExpressSet(typed.HasPropertySets) && this.RepresentationMaps.ContentEquals(typed.RepresentationMaps) && this.Tag == typed.Tag
                    && this.ElementType == typed.ElementType;
            }
            return false;
        }
        /// <summary>
        /// Leaves out GlobalId and OwnerHistory, so objects differing only in those share a hash,
        /// as SameContent expects; the order of the Add calls is part of the hash and must stay
        /// fixed.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9)
        {
            var hash = new Crc32();
            hash.Add(name_3);
            hash.Add(description_4);
            hash.Add(applicableOccurrence_5);
            hash.AddExpressSet(hasPropertySets_6);
            hash.Add(representationMaps_7);
            hash.Add(tag_8);
            hash.Add(elementType_9);
            return hash.Inverse;
        }
        
        /// <summary>
        /// Reports no host objects, so this type is never treated as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Unlike ComputeContentHash, this follows each referenced id into the database and hashes
        /// the referenced objects, then folds in a hash of this object's add-on list.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var innerHash_12 = new Crc32();
            innerHash_12.AddDeepHash(Database, Name, addOns);
            innerHash_12.AddDeepHash(Database, Description, addOns);
            innerHash_12.AddDeepHash(Database, ApplicableOccurrence, addOns);
            innerHash_12.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
            innerHash_12.AddDeepHash(Database, RepresentationMaps, addOns);
            innerHash_12.AddDeepHash(Database, Tag, addOns);
            innerHash_12.AddDeepHash(Database, ElementType, addOns);
            // With a null map or no entry for this id, a null list is hashed, so objects without
            // add-ons hash alike.
            var addOnList = addOns != null && addOns.TryGetValue(IfcId, out var tryGetValue_12) ? tryGetValue_12 : null;
            innerHash_12.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnList, addOns, true));
            return innerHash_12.Inverse;
        }

        /// <summary>
        /// Compares attribute by attribute across the two databases and stops at the first
        /// mismatch; GlobalId and OwnerHistory are not compared, so copies with new guids can still
        /// be equal.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            if (!(item is IfcCivilElementType typed))
                return false;
            if (!Database.DeepEquals(Name, thisAddOns, typed.Database, typed.Name, itemAddOns))
                return false;
            if (!Database.DeepEquals(Description, thisAddOns, typed.Database, typed.Description, itemAddOns))
                return false;
            if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, typed.Database, typed.ApplicableOccurrence, itemAddOns))
                return false;
            if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, typed.Database, typed.HasPropertySets, itemAddOns))
                return false;
            if (!Database.DeepEquals(RepresentationMaps, thisAddOns, typed.Database, typed.RepresentationMaps, itemAddOns))
                return false;
            if (!Database.DeepEquals(Tag, thisAddOns, typed.Database, typed.Tag, itemAddOns))
                return false;
            if (!Database.DeepEquals(ElementType, thisAddOns, typed.Database, typed.ElementType, itemAddOns))
                return false;
            // Each side's add-on list is looked up in its own map by its own id, and a missing map
            // or entry yields a null list before the two lists are compared.
            var addOnList_0 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var tryGetValue_0) ? tryGetValue_0 : null;
            var addOnList_1 = itemAddOns != null && itemAddOns.TryGetValue(typed.IfcId, out var tryGetValue_1) ? tryGetValue_1 : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, addOnList_0, thisAddOns, typed.Database, addOnList_1, itemAddOns, true);
        }
    }
}
