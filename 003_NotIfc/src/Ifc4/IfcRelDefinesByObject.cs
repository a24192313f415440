/*
 * Models a relationship that ties one relating object id to a set of related object ids. The
 * IfcRelDefines base carries the globalId, owner history, name and description. Objects are
 * created in four ways: parsed from file parameters, created by Spawn with a fresh id, copied into
 * another database, or rebuilt by RespawnRelationship. Each way computes or carries a content hash
 * over name, description, related set and relating object. SpawnDeepCopyTo reuses a target object
 * when both the hash lookup and DeepEquals match, and otherwise creates a new one and carries its
 * add-ons across through SpawnAddOnTo.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    public sealed class IfcRelDefinesByObject : IfcRelDefines
    {
        /// <summary>
        /// Treated as an unordered express set in hashing and comparison; null ids inside it are
        /// skipped by every enumerator below.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> RelatedObjects;
        public readonly Entry<IfcId> RelatingObject;

        public override IfcClassId ClassId() { return IfcClassId.IfcRelDefinesByObject; }

        /// <summary>
        /// Hashes only the four content fields, leaving out globalId and owner history, then
        /// registers the object through AddToDatabase; the private overload does neither step.
        /// </summary>
        public IfcRelDefinesByObject(
            IfcDatabase database,
            IfcId id,
            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<ReadOnlyCollection<IfcId>> relatedObjects_5,
            Entry<IfcId> relatingObject_6)
            : this(
            database,
            id,
            globalId_1,
            ownerHistory_2,
            name_3,
            description_4,
            relatedObjects_5,
            relatingObject_6,
            ComputeContentHash(
                name_3,
                description_4,
                relatedObjects_5,
                relatingObject_6))
        {
            AddToDatabase();
        }
        
        /// <summary>
        /// Stores fields without registering the object, so callers can build an unregistered probe
        /// or register explicitly later.
        /// </summary>
        private IfcRelDefinesByObject(
            IfcDatabase database,
            IfcId id,
            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<ReadOnlyCollection<IfcId>> relatedObjects_5,
            Entry<IfcId> relatingObject_6,
            uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
        {
            RelatedObjects = relatedObjects_5;
            RelatingObject = relatingObject_6;
        }

        /// <summary>
        /// Throws if db already knows the guid, then takes the next id as MaxIfcId() + 1; with a
        /// current maximum of 41 the new object gets 42.
        /// </summary>
        public static IfcRelDefinesByObject Spawn(
            IfcDatabase db,
            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<ReadOnlyCollection<IfcId>> relatedObjects_5,
            Entry<IfcId> relatingObject_6)
        {
            if (db.GetIfcIdForGuid(globalId_1) != null)
                throw new Exception("IfcRelDefinesByObject.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcRelDefinesByObject(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingObject_6);
        }

        /// <summary>
        /// Index 0 of data is not read here; indices 1 to 5 feed owner history, name, description,
        /// related objects and relating object in that order.
        /// </summary>
        public static (bool, IfcBase) TryRelDefinesByObjectFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool valid = true;
            
            // A list that is too short makes each missing trailing parameter default to "$" before
            // it is parsed.
            string parameter = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(parameter, out Entry<IfcId> ownerHistory_2))
            {
                // A failed parse logs an error, marks the result invalid and substitutes a Null
                // entry, so the remaining parameters are still read.
                valid = false;
                Messages.Handle(Messages.Type.Error, $"IfcRelDefinesByObject {id.ToIfcString()} : Cannot parse Entry<IfcId> from {parameter}");
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            parameter = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(parameter, out Entry<IfcId> name_3))
            {
                valid = false;
                Messages.Handle(Messages.Type.Error, $"IfcRelDefinesByObject {id.ToIfcString()} : Cannot parse Entry<IfcId> from {parameter}");
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            parameter = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(parameter, out Entry<IfcId> description_4))
            {
                valid = false;
                Messages.Handle(Messages.Type.Error, $"IfcRelDefinesByObject {id.ToIfcString()} : Cannot parse Entry<IfcId> from {parameter}");
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            parameter = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(parameter, out Entry<ReadOnlyCollection<IfcId>> relatedObjects_5))
            {
                valid = false;
                Messages.Handle(Messages.Type.Error, $"IfcRelDefinesByObject {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {parameter}");
                // The related set falls back to ImportIO.EmptyIfcIdCollection rather than null,
                // with Null data.
                relatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            parameter = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(parameter, out Entry<IfcId> relatingObject_6))
            {
                valid = false;
                Messages.Handle(Messages.Type.Error, $"IfcRelDefinesByObject {id.ToIfcString()} : Cannot parse Entry<IfcId> from {parameter}");
                relatingObject_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            // The object is built and registered through the public constructor even when valid is
            // false, so the caller must act on the flag.
            return (valid, new IfcRelDefinesByObject(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingObject_6));
        }

        /// <summary>
        /// Name and Description are written through SelectToIfcString with the owning Database,
        /// unlike the other fields.
        /// </summary>
        public override string ToString()
        {
            return $"{IfcId.ToIfcString()}= IFCRELDEFINESBYOBJECT({GlobalId.ToIfcString()},{OwnerHistory.ToIfcString()},{Name.SelectToIfcString(Database)},{Description.SelectToIfcString(Database)},{RelatedObjects.ToIfcString()},{RelatingObject.ToIfcString()});";
        }

        public override IfcId GetRelatingObjectId()
        {
            return RelatingObject.Value;
        }

        /// <summary>
        /// Lazy iterator that yields nothing when the entry holds no value or a null list.
        /// </summary>
        public override IEnumerable<IfcId> GetRelatedObjectIds()
        {
            if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null)
                foreach (IfcId id in RelatedObjects.Value.Where(id => !id.IsNull))
                    yield return id;
        }

        /// <summary>
        /// Yields base references first, then related ids, then the relating id; duplicates are not
        /// removed.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (IfcId id in base.ReferencedIfcIds())
                yield return id;

            if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null)
                foreach (IfcId id in RelatedObjects.Value.Where(id => !id.IsNull))
                    yield return id;
            if (RelatingObject.Data == DataEntry.Value && !RelatingObject.Value.IsNull)
                yield return RelatingObject.Value;
        }

        /// <summary>
        /// Remaps every id field through map but keeps GlobalId unchanged; the public constructor
        /// registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var copyIfcId = IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var relatedObjects_5 = RelatedObjects.IfcIdCopy(map);
            var relatingObject_6 = RelatingObject.IfcIdCopy(map);
            new IfcRelDefinesByObject(other, copyIfcId, GlobalId, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingObject_6);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // map doubles as the visited set, so an object that was already copied is skipped.
            if (!map.ContainsKey(IfcId))
            {
                // Referenced entries are spawned first so their target ids are known before the
                // content hash is computed.
                var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var relatedObjects_5 = RelatedObjects.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var relatingObject_6 = RelatingObject.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // Keeps the source guid unless the target already uses it, in which case a fresh
                // guid is spawned.
                var globalId_1 = target.GetIfcIdForGuid(GlobalId) == null ? GlobalId : target.SpawnGuid();
                var contentHash = ComputeContentHash(name_3, description_4, relatedObjects_5, relatingObject_6);
                // Unregistered probe with a null database and a Null id, used only as the lookup
                // key for candidates with the same content hash.
                var dependantsByHash = target.ExistingIfcId(new IfcRelDefinesByObject(null, IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingObject_6, contentHash));
                if (dependantsByHash != null)
                {
                    // Candidates are tried in ascending id order, so the lowest-numbered
                    // deep-equal object is reused.
                    foreach (var otherId in dependantsByHash.OrderBy(x => x.Id))
                    {
                        var other = (IfcRelDefinesByObject) target.GetObject(otherId);
                        // callAsAddOn is false here, so the related set takes part in the
                        // comparison.
                        if (DeepEquals(thisAddOns, other, targetAddOns, false))
                        {
                            map.Add(IfcId, otherId);
                            return;
                        }
                    }
                }
                // Created through the private constructor with the already computed hash, so it
                // must be registered explicitly on the next line.
                var result = new IfcRelDefinesByObject(target, new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingObject_6, contentHash);
                result.AddToDatabase();
                // The mapping is recorded before the add-ons are spawned, so any of them reaching
                // this object through map finds it instead of copying it again.
                map.Add(IfcId, result.IfcId);
                if (thisAddOns.TryGetValue(IfcId, out var thisAddOnList) && thisAddOnList != null)
                    foreach (var copiedAddOn in thisAddOnList.Select(id => Database.GetObject(id)).Where(x => x != null))
                        copiedAddOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, result.IfcId);
            }
        }

        /// <summary>
        /// Attaches a copy of this relationship to hookId in target: the related set is replaced by
        /// hookId alone and the guid is always fresh. Because Spawn is used, a guid collision
        /// throws.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
            if (!map.ContainsKey(IfcId))
            {
                var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var relatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(new [] { hookId }));
                var relatingObject_6 = RelatingObject.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var globalId_1 = target.SpawnGuid();
                var result = Spawn(target, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingObject_6);
                map.Add(IfcId, result.IfcId);
                // Appends to the existing add-on list of the hook, or creates one holding just
                // this result.
                if (targetAddOns.TryGetValue(hookId, out var targetAddOnList))
                    targetAddOnList.Add(result.IfcId);
                else
                    targetAddOns.Add(hookId, new List<IfcId> { result.IfcId });
            }
        }

        /// <summary>
        /// Returns IfcId.Null when the object is removed without replacement, null when nothing
        /// changed, or the new id when it was rebuilt. With related {5,7}, a valid relating object
        /// and deprecations {7}, it is removed and recreated with {5} under a new id; with
        /// deprecations {5,7} it is removed and Null returned.
        /// </summary>
        public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
        {
            var modified = false;
            // An empty, valueless or fully deprecated related set leaves nothing to relate, so the
            // object is deleted.
            if (RelatedObjects.Data != DataEntry.Value || RelatedObjects.Value == null || RelatedObjects.Value.Count == 0 || RelatedObjects.Value.All(id => deprecations.Contains(id)))
            {
                Database.RemoveObject(IfcId);
                return IfcId.Null;
            }
            // Starts as the current entry and is replaced only if some ids are filtered out.
            var relatedObjects_5 = RelatedObjects;
            if (RelatedObjects.Value.Any(id => deprecations.Contains(id)))
            {
                relatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(RelatedObjects.Value.Where(id => !deprecations.Contains(id)).ToArray()));
                modified = true;
            }
            // A missing or deprecated relating object also deletes the object, even when the
            // related set was trimmed above.
            if (RelatingObject.Data != DataEntry.Value || RelatingObject.Value.IsNull || deprecations.Contains(RelatingObject.Value))
            {
                Database.RemoveObject(IfcId);
                return IfcId.Null;
            }
            if (!modified)
                return default(IfcId?);
            // The old object is removed before MaxIfcId() is read, so the new id is computed after
            // removal; the replacement keeps GlobalId, owner history, name and description.
            Database.RemoveObject(IfcId);
            var result = new IfcRelDefinesByObject(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, relatedObjects_5, RelatingObject);
            return result.IfcId;
        }

        /// <summary>
        /// Adds GlobalId and OwnerHistory equality on top of SameContent.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return item != null && (item is IfcRelDefinesByObject i && GlobalId == i.GlobalId && OwnerHistory == i.OwnerHistory) && SameContent(i);
        }

        public override bool SameContent(IIfcBase item)
        {
            // Related ids are compared as a set through ContentEqualsExpressSet; the other fields
            // use ==.
            return item != null && item is IfcRelDefinesByObject i && Name == i.Name && Description == i.Description && RelatedObjects.ContentEqualsExpressSet(i.RelatedObjects) && RelatingObject == i.RelatingObject;
        }

        /// <summary>
        /// CRC32 over the same four fields that SameContent compares, with the related set added
        /// order-independently through AddExpressSet. Objects that differ only in guid or owner
        /// history therefore share a hash. Returns hash.Inverse.
        /// </summary>
        private static uint ComputeContentHash(
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<ReadOnlyCollection<IfcId>> relatedObjects_5,
            Entry<IfcId> relatingObject_6)
        {
            var hash = new Crc32();
            hash.Add(name_3);
            hash.Add(description_4);
            hash.AddExpressSet(relatedObjects_5);
            hash.Add(relatingObject_6);
            return hash.Inverse;
        }

        /// <summary>
        /// The relationship counts as an add-on of each non-null related id.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null ? RelatedObjects.Value.Where(id => !id.IsNull) : Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Hashes the content by following referenced objects, then folds in this object's own
        /// add-ons as a set.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hash = new Crc32();
            hash.AddDeepHash(Database, Name, addOns);
            hash.AddDeepHash(Database, Description, addOns);
            // When hashed as an add-on, the related set is left out, matching DeepEquals, so the
            // hash does not depend on which host it is attached to.
            if (!callAsAddOn)
                hash.AddDeepHashExpressSet(Database, RelatedObjects, addOns);
            hash.AddDeepHash(Database, RelatingObject, addOns);
            List<IfcId> ids = null;
            // A missing add-on entry passes a null list on to DeepHashExpressSet.
            if (addOns != null && addOns.TryGetValue(IfcId, out var ids2))
                ids = ids2;
            hash.Add(Database.DeepHashExpressSet(ids, addOns, true));
            return hash.Inverse;
        }

        /// <summary>
        /// Mirrors DeepHash field by field across two databases, each side resolving references in
        /// its own database and add-on dictionary.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            if (!(item is IfcRelDefinesByObject ifcRelDefinesByObject))
                return false;
            if (!Database.DeepEquals(Name, thisAddOns, ifcRelDefinesByObject.Database, ifcRelDefinesByObject.Name, itemAddOns))
                return false;
            if (!Database.DeepEquals(Description, thisAddOns, ifcRelDefinesByObject.Database, ifcRelDefinesByObject.Description, itemAddOns))
                return false;
            // The related set is skipped when called as an add-on, as in DeepHash.
            if (!callAsAddOn && !Database.DeepEqualsExpressSet(RelatedObjects, thisAddOns, ifcRelDefinesByObject.Database, ifcRelDefinesByObject.RelatedObjects, itemAddOns))
                return false;
            if (!Database.DeepEquals(RelatingObject, thisAddOns, ifcRelDefinesByObject.Database, ifcRelDefinesByObject.RelatingObject, itemAddOns))
                return false;
            List<IfcId> ids1 = null;
            if (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var ids12))
                ids1 = ids12;
            List<IfcId> ids2 = null;
            if (itemAddOns != null && itemAddOns.TryGetValue(ifcRelDefinesByObject.IfcId, out var ids22))
                ids2 = ids22;
            // Finally compares each side's add-on lists as sets, with either list possibly null
            // when the dictionary has no entry.
            return Database.DeepEqualsExpressSet(ids1, thisAddOns, ifcRelDefinesByObject.Database, ids2, itemAddOns, true);
        }
    }
}
