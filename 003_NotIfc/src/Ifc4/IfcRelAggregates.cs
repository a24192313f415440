/*
 * Models an aggregation relationship: one relating object id and a set of related object ids, each
 * wrapped in an Entry that records whether a value is present. Objects enter a database in three
 * ways: through the public constructor, which computes a content hash and calls AddToDatabase;
 * through Spawn, which takes the next free id after a guid check; or by parsing an argument list.
 * Copy methods translate old ids to new ones through a shared map, and deep copy reuses an equal
 * object already in the target when DeepEquals finds one. The relating object is treated as the
 * hook this relation is an add-on to.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    public sealed class IfcRelAggregates
        : IfcRelDecomposes
    {
        [DebuggerStepThrough]
        public override IfcClassId ClassId() { return IfcClassId.IfcRelAggregates; }

        public readonly Entry<IfcId> RelatingObject;
        public readonly Entry<ReadOnlyCollection<IfcId>> RelatedObjects;

        /// <summary>
        /// Chains to the private constructor with a content hash built from name, description,
        /// relating object and related objects only, then registers the object, so every public
        /// construction lands in the given database.
        /// </summary>
        public IfcRelAggregates(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingObject_5, Entry<ReadOnlyCollection<IfcId>> relatedObjects_6) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingObject_5, relatedObjects_6, ComputeContentHash(name_3, description_4, relatingObject_5, relatedObjects_6))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Does not add the object to any database; SpawnDeepCopyTo relies on this to build a
        /// lookup probe and to add the real spawn itself.
        /// </summary>
        private IfcRelAggregates(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingObject_5, Entry<ReadOnlyCollection<IfcId>> relatedObjects_6, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
        {
            RelatingObject = relatingObject_5;
            RelatedObjects = relatedObjects_6;
        }

        public static IfcRelAggregates Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingObject_5, Entry<ReadOnlyCollection<IfcId>> relatedObjects_6)
        {
            // A guid already present in the database is rejected with an exception rather than
            // creating a second object with it.
            if (db.GetIfcIdForGuid(globalId_1) != null)
            {
                throw new Exception("IfcRelAggregates.Spawn : database already contains guid " +
                                    globalId_1.IfcGuid);
            }
            // Ids grow from the current maximum, e.g. a database whose highest id is 41 gives the
            // new relation id 42.
            var id = new IfcId(db.MaxIfcId() + 1);
            return new IfcRelAggregates(db, id, globalId_1, ownerHistory_2, name_3, description_4, relatingObject_5, relatedObjects_6);
        }

        /// <summary>
        /// data[0] is not read here; the guid arrives already parsed, and positions 1 to 5 hold
        /// owner history, name, description, relating object and related objects.
        /// </summary>
        public static (bool success, IfcBase parsed) TryRelAggregatesFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool success = true;
            // A missing position is parsed as "$", e.g. a list of three items leaves Description,
            // RelatingObject and RelatedObjects to be read from "$".
            var argStr = 2 <= data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(argStr, out Entry<IfcId> OwnerHistory))
            {
                // A parse failure is recorded and logged, but a null entry is substituted so
                // parsing continues and the object is still built.
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcRelAggregates " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + argStr);
                OwnerHistory = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            argStr = 3 <= data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(argStr, out Entry<IfcId> Name))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcRelAggregates " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + argStr);
                Name = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            argStr = 4 <= data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(argStr, out Entry<IfcId> Description))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcRelAggregates " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + argStr);
                Description = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            argStr = 5 <= data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(argStr, out Entry<IfcId> RelatingObject))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcRelAggregates " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + argStr);
                RelatingObject = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            argStr = 6 <= data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(argStr, out Entry<ReadOnlyCollection<IfcId>> RelatedObjects))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcRelAggregates " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + argStr);
                // Failed sets fall back to the shared empty collection instead of a null
                // reference.
                RelatedObjects = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            // The public constructor is used, so the object is added to the database even when
            // success is false.
            return (success, new IfcRelAggregates(database, id, globalId_1, OwnerHistory, Name, Description, RelatingObject, RelatedObjects));
        }

        /// <summary>
        /// Emits the attributes in declaration order; name and description are written with the
        /// database passed in, unlike the other fields.
        /// </summary>
        public override string ToString()
        {
            string result =
                ImportIO.ToIfcString(this.IfcId) + "= IFCRELAGGREGATES(" +
                global::ImportIO.ToIfcString(this.GlobalId) + "," +
                ImportIO.ToIfcString(this.OwnerHistory) + "," +
                ImportIO.SelectToIfcString(this.Name, this.Database) + "," +
                ImportIO.SelectToIfcString(this.Description, this.Database) + "," +
                ImportIO.ToIfcString(this.RelatingObject) + "," +
                ImportIO.ToIfcString(this.RelatedObjects) +
                ");";
            return result;
        }

        /// <summary>
        /// Returns Value without checking Data, so a non-value entry yields whatever id it holds.
        /// </summary>
        public override IfcId GetRelatingObjectId() { return this.RelatingObject.Value; }
        /// <summary>
        /// Yields nothing unless the entry holds a value, and skips null ids inside the set.
        /// </summary>
        public override IEnumerable<IfcId> GetRelatedObjectIds()
        {
            if (this.RelatedObjects.Data == DataEntry.Value && this.RelatedObjects.Value != null)
            {
                foreach (var id in this.RelatedObjects.Value.Where(id => !id.IsNull)) { yield return id; }
            }
        }
        /// <summary>
        /// Base references come first, then the relating object, then each non-null related id.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var baseId in base.ReferencedIfcIds()) { yield return baseId; }
            if (this.RelatingObject.Data == DataEntry.Value)
            {
                var id = this.RelatingObject.Value;
                if (!id.IsNull) { yield return this.RelatingObject.Value; }
            }
            if (this.RelatedObjects.Data == DataEntry.Value && this.RelatedObjects.Value != null)
            {
                foreach (var id in this.RelatedObjects.Value.Where(id => !id.IsNull)) { yield return id; }
            }
        }

        /// <summary>
        /// Every id is translated through map while GlobalId is kept unchanged; the public
        /// constructor adds the copy to other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId IfcId = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> OwnerHistory = this.OwnerHistory.IfcIdCopy(map); ;
            Entry<IfcId> Name = this.Name.IfcIdCopy(map);
            Entry<IfcId> Description = this.Description.IfcIdCopy(map);
            Entry<IfcId> RelatingObject = this.RelatingObject.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> RelatedObjects = this.RelatedObjects.IfcIdCopy(map);
            new IfcRelAggregates(other, IfcId, this.GlobalId, OwnerHistory, Name, Description, RelatingObject, RelatedObjects);
        }

        /// <summary>
        /// An object already in map was copied before, so repeated or cyclic visits do nothing.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(this.IfcId))
            {
                // Referenced entries are spawned first so their ids are already translated into
                // the target before this object is built.
                Entry<IfcId> OwnerHistory = this.OwnerHistory.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> Name = this.Name.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> Description = this.Description.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> RelatingObject = this.RelatingObject.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
                Entry<ReadOnlyCollection<IfcId>> RelatedObjects = this.RelatedObjects.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
                // The source guid is kept unless the target already uses it, in which case a fresh
                // one is generated.
                QGuid GlobalId = target.GetIfcIdForGuid(this.GlobalId) == null ? this.GlobalId : target.SpawnGuid();
                uint contentHash = ComputeContentHash(Name, Description, RelatingObject, RelatedObjects);
                // A probe with no database and a null id is built only to find target objects with
                // matching content.
                var candidates = target.ExistingIfcId(new IfcRelAggregates(null, IfcId.Null, GlobalId, OwnerHistory, Name, Description, RelatingObject, RelatedObjects, contentHash));
                if (candidates != null)
                {
                    // Candidates are tried in ascending id order, so the lowest-id deep match is
                    // the one reused.
                    foreach (var ifcId in candidates.OrderBy(x => x.Id))
                    {
                        var candidate = (IfcRelAggregates)target.GetObject(ifcId);
                        // callAsAddOn is false here, so the relating object is compared as well.
                        if (DeepEquals(thisAddOns, candidate, targetAddOns, false))
                        {
                            // On a match this object maps to the existing one and returns early,
                            // so none of its add-ons are spawned.
                            map.Add(this.IfcId, ifcId);
                            return;
                        }
                    }
                }

                // Without a match a new object gets the next id and must be added explicitly,
                // since the private constructor does not.
                var spawn = new IfcRelAggregates(target, new IfcId(target.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, RelatingObject, RelatedObjects, contentHash);
                spawn.AddToDatabase();
                map.Add(this.IfcId, spawn.IfcId);

                // Add-ons recorded for this object are then spawned with the new id as their hook;
                // ids that no longer resolve are skipped.
                if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> ids) && ids != null)
                {
                    foreach (var toSpawn in ids.Select(id => this.Database.GetObject(id)).Where(x => x != null))
                    {
                        toSpawn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, spawn.IfcId);
                    }
                }
            }
        }
        /// <summary>
        /// Used when this relation is an add-on of hookId in the target: the relating object is
        /// replaced by the hook, the guid is always fresh, and no search for an existing equal
        /// object is made.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
            if (!map.ContainsKey(this.IfcId))
            {
                Entry<IfcId> OwnerHistory = this.OwnerHistory.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> Name = this.Name.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> Description = this.Description.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> RelatingObject = new Entry<IfcId>(DataEntry.Value, hookId);
                Entry<ReadOnlyCollection<IfcId>> RelatedObjects = this.RelatedObjects.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
                QGuid GlobalId = target.SpawnGuid();
                var spawn = Spawn(target, GlobalId, OwnerHistory, Name, Description, RelatingObject, RelatedObjects);
                map.Add(this.IfcId, spawn.IfcId);

                // The spawn is recorded as an add-on of the hook, creating the hook's list if it
                // has none yet.
                if (targetAddOns.TryGetValue(hookId, out List<IfcId> ids))
                {
                    ids.Add(spawn.IfcId);
                }
                else
                {
                    targetAddOns.Add(hookId, new List<IfcId> { spawn.IfcId });
                }
            }
        }
        /// <summary>
        /// Returns IfcId.Null when the relation is deleted, null when nothing changed, and the new
        /// id when it is rebuilt.
        /// </summary>
        public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
        {
            bool change = false;

            // remove rel for removed Id
            if (this.RelatingObject.Data != DataEntry.Value || this.RelatingObject.Value.IsNull || deprecations.Contains(this.RelatingObject.Value))
            {
                this.Database.RemoveObject(this.IfcId);
                return IfcId.Null;
            }

            // remove rel if None is left
            if (this.RelatedObjects.Data != DataEntry.Value
                || this.RelatedObjects.Value == null || this.RelatedObjects.Value.Count == 0
                || this.RelatedObjects.Value.All(id => deprecations.Contains(id)))
            {
                this.Database.RemoveObject(this.IfcId);
                return IfcId.Null;
            }

            var RelatedObjects = this.RelatedObjects;
            // Example: related {#5,#6,#7} with deprecations {#6} rebuilds the relation with
            // {#5,#7}; with no deprecated member the method returns null.
            if (this.RelatedObjects.Value.Any(id => deprecations.Contains(id)))
            {
                RelatedObjects = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(this.RelatedObjects.Value.Where(id => !deprecations.Contains(id)).ToArray()));
                change = true;
            }

            // stop if no changes to apply
            if (!change)
            {
                return null;
            }

            // The old object is removed before the replacement with the same GlobalId is built
            // under the next free id.
            this.Database.RemoveObject(this.IfcId);
            return new IfcRelAggregates(this.Database, new IfcId(this.Database.MaxIfcId() + 1), this.GlobalId, this.OwnerHistory, this.Name, this.Description, this.RelatingObject, RelatedObjects).IfcId;
        }
        /// <summary>
        /// Requires equal GlobalId and OwnerHistory on top of the content test.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null)
            {
                if (item is IfcRelAggregates other && this.GlobalId == other.GlobalId
                    && this.OwnerHistory == other.OwnerHistory)
                {
                    return this.SameContent(other);
                }
            }
            return false;
        }
        /// <summary>
        /// Ignores GlobalId and OwnerHistory; related objects go through ContentEqualsExpressSet
        /// rather than ==.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
            {
                if (item is IfcRelAggregates other
                    && this.Name == other.Name && this.Description == other.Description && this.RelatingObject == other.RelatingObject && this.RelatedObjects.ContentEqualsExpressSet(other.RelatedObjects))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Hashes the same four fields SameContent compares, with the related objects added through
        /// the set routine, and leaves guid and owner history out.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingObject_5, Entry<ReadOnlyCollection<IfcId>> relatedObjects_6)
        {
            var crc = new Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, relatingObject_5);
            crc.AddExpressSet(relatedObjects_6);
            return crc.Inverse;
        }

        /// <summary>
        /// The relating object, when set and non-null, is the object this relation hangs from as an
        /// add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            if (this.RelatingObject.Data == DataEntry.Value)
            {
                var id = this.RelatingObject.Value;
                if (!id.IsNull) { yield return this.RelatingObject.Value; }
            }
        }

        /// <summary>
        /// Skips the relating object when hashed as an add-on, then folds in the hash of this
        /// object's own add-ons, passing null when the dictionary has none for it.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            crc.AddDeepHash(this.Database, this.Name, addOns);
            crc.AddDeepHash(this.Database, this.Description, addOns);
            if (!callAsAddOn)
            {
                crc.AddDeepHash(this.Database, this.RelatingObject, addOns);
            }
            crc.AddDeepHashExpressSet(this.Database, this.RelatedObjects, addOns);
            var addOnsIds = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> ids)
                ? ids : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, addOnsIds, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Mirrors DeepHash field by field, stopping at the first mismatch; the relating object is
        /// skipped when compared as an add-on, and the add-on lists are compared last.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) { return false; }
            if (!(item is IfcRelAggregates other)) { return false; }
            if (!ImportDeepComparison.DeepEquals(this.Database, this.Name, thisAddOns, other.Database, other.Name, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(this.Database, this.Description, thisAddOns, other.Database, other.Description, itemAddOns)) { return false; }
            if (!callAsAddOn)
            {
                if (!ImportDeepComparison.DeepEquals(this.Database, this.RelatingObject, thisAddOns, other.Database, other.RelatingObject, itemAddOns)) { return false; }
            }
            if (!ImportDeepComparison.DeepEqualsExpressSet(this.Database, this.RelatedObjects, thisAddOns, other.Database, other.RelatedObjects, itemAddOns)) { return false; }
            var thisAddOnsIds = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> thisAddOnIds)
                ? thisAddOnIds : null;
            var otherAddOnsIds = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> otherAddOnIds)
                ? otherAddOnIds : null;
            return SharedDeepComparison.DeepEqualsExpressSet(this.Database, thisAddOnsIds, thisAddOns, other.Database, otherAddOnsIds, itemAddOns, true);
        }
    }
}
