/*
 * Models an IFC4 relationship that ties a set of related objects to one approval and keeps it in
 * an IfcDatabase. Objects reach a database through the public constructor, which hashes the
 * content fields and registers the object, through Spawn, which takes the next free id after
 * checking the guid, or by parsing STEP argument strings. The private constructor only stores
 * fields, so SpawnDeepCopyTo can build an unregistered probe for duplicate lookup and register its
 * result explicitly. Copying goes through a source-to-target id map, with add-on lists recording
 * which relations hang off which objects. RespawnRelationship prunes deprecated ids, and SameData,
 * SameContent, DeepHash and DeepEquals compare instances shallowly or through references.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
using QGuid = Obtevia.QGuid;
using ImportIO = ImportIO;
using Obtevia = Obtevia;

namespace NotIfc.Ifc4
{
    public sealed class IfcRelAssociatesApproval : IfcRelAssociates //subtype of IfcRelAssociates
    {
        /// <summary>
        /// Reference to the approval, as an Entry that carries a data state alongside the id; set
        /// only in the private constructor.
        /// </summary>
        public readonly Entry<IfcId> RelatingApproval; //IfcApproval
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcRelAssociatesApproval;
        }
        /// <summary>
        /// The content hash is built from name, description, related objects and approval, but not
        /// from the guid or owner history, so relations differing only in those two get equal
        /// hashes.
        /// </summary>
        public IfcRelAssociatesApproval(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId /*IfcOwnerHistory*/> ownerHistory_2, Entry<IfcId /*IfcLabel*/> name_3, Entry<IfcId /*IfcText*/> description_4, Entry<ReadOnlyCollection<IfcId /*SELECT (..., IfcUri)*/>> relatedObjects_5,
            Entry<IfcId /*IfcApproval*/> relatingApproval_6) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingApproval_6, ComputeContentHash(name_3, description_4, relatedObjects_5, relatingApproval_6))
        {
            // Runs after the chained constructor has assigned every field, so the object is
            // complete when the database receives it.
            AddToDatabase();
        }
        /// <summary>
        /// Takes a precomputed hash and does not register the object; callers either keep it off
        /// the database (the probe in SpawnDeepCopyTo) or call AddToDatabase themselves.
        /// </summary>
        IfcRelAssociatesApproval(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId /*IfcOwnerHistory*/> ownerHistory_2, Entry<IfcId /*IfcLabel*/> name_3, Entry<IfcId /*IfcText*/> description_4, Entry<ReadOnlyCollection<IfcId /*SELECT (..., IfcUri)*/>> relatedObjects_5,
            Entry<IfcId /*IfcApproval*/> relatingApproval_6, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, contentHash)
        {
            RelatingApproval = relatingApproval_6;
        }
        /// <summary>
        /// Throws when the guid is already present; otherwise the new id is one past the current
        /// maximum, e.g. maximum 41 gives 42, and the public constructor registers it.
        /// </summary>
        public static IfcRelAssociatesApproval Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId /*IfcOwnerHistory*/> ownerHistory_2, Entry<IfcId /*IfcLabel*/> name_3, Entry<IfcId /*IfcText*/> description_4, Entry<ReadOnlyCollection<IfcId /*SELECT (..., IfcUri)*/>> relatedObjects_5,
            Entry<IfcId /*IfcApproval*/> relatingApproval_6)
        {
            if ((db.GetIfcIdForGuid(globalId_1)).HasValue)
            {
                throw new Exception("IfcRelAssociatesApproval.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            return new IfcRelAssociatesApproval(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingApproval_6);
        }
        /// <summary>
        /// The guid arrives already parsed, so data index 0 is skipped and indexes 1 to 5 map to
        /// the remaining arguments. A field that fails to parse is logged, clears ok and is
        /// replaced by a Null entry, so one bad field does not stop the rest from being read.
        /// </summary>
        public static (bool, IfcBase) TryRelAssociatesApprovalFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            var ok = true;
            string str;
            // A short argument list is padded with "$": with data.Count of 3, description and
            // every later field read "$".
            str = data.Count > 1 ? data[1] : "$";
            if (ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2) == false)
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcRelAssociatesApproval " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                ownerHistory_2 = new Entry<IfcId /*IfcOwnerHistory*/ >(DataEntry.Null, IfcId.Null);
            }
            str = data.Count > 2 ? data[2] : "$";
            if (ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3) == false)
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcRelAssociatesApproval " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                name_3 = new Entry<IfcId /*IfcLabel*/ >(DataEntry.Null, IfcId.Null);
            }
            str = data.Count > 3 ? data[3] : "$";
            if (ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4) == false)
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcRelAssociatesApproval " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                description_4 = new Entry<IfcId /*IfcText*/ >(DataEntry.Null, IfcId.Null);
            }
            str = data.Count > 4 ? data[4] : "$";
            // Related objects go through the select parser, which is given the database.
            if (ImportIO.TrySelectFromIfcString(str, database, out Entry<ReadOnlyCollection<IfcId>> relatedObjects_5) == false)
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcRelAssociatesApproval " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + str);
                // A failed collection falls back to the shared empty id collection rather than
                // null.
                relatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            str = data.Count > 5 ? data[5] : "$";
            if (ImportIO.TryFromIfcString(str, out Entry<IfcId> relatingApproval_6) == false)
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcRelAssociatesApproval " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                relatingApproval_6 = new Entry<IfcId /*IfcApproval*/ >(DataEntry.Null, IfcId.Null);
            }
            // The object is built and registered through the public constructor even when ok is
            // false; callers must check the flag.
            return (ok, new IfcRelAssociatesApproval(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingApproval_6));
        }

        /// <summary>
        /// Name, description and related objects are written through the select writer with the
        /// database, while the guid, owner history and approval use the plain writer.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCRELASSOCIATESAPPROVAL(" +
            global::ImportIO.ToIfcString(GlobalId) + "," +
            ImportIO.ToIfcString(OwnerHistory) + "," +
            ImportIO.SelectToIfcString(Name, Database) + "," +
            ImportIO.SelectToIfcString(Description, Database) + "," +
            ImportIO.SelectToIfcString(RelatedObjects, Database) + "," +
            ImportIO.ToIfcString(RelatingApproval) +
            ");";
        }
        /// <summary>
        /// Returns the stored id without checking the entry's data state.
        /// </summary>
        public override IfcId GetRelatingObjectId()
        {
            return RelatingApproval.Value;
        }
        /// <summary>
        /// Yields nothing unless related objects hold a value, and drops null ids from that value.
        /// </summary>
        public override IEnumerable<IfcId> GetRelatedObjectIds()
        {
            if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null)
            {
                foreach (var item in RelatedObjects.Value.Where(id => id.IsNull == false))
                {
                    yield return item;
                }
            }
            yield break;
        }
        /// <summary>
        /// Appends the approval to the base references only when it is a value with a non-null id.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var item in base.ReferencedIfcIds())
            {
                yield return item;
            }
            if (RelatingApproval.Data == DataEntry.Value)
            {
                var id = RelatingApproval.Value;
                if (id.IsNull == false)
                {
                    yield return RelatingApproval.Value;
                }
            }
            yield break;
        }
        /// <summary>
        /// Every reference is translated through map while the guid is kept; the public constructor
        /// registers the copy in other as it is built.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id_0 = this.IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var relatedObjects_5 = RelatedObjects.IfcIdCopy(map);
            var relatingApproval_6 = RelatingApproval.IfcIdCopy(map);
            var result = new IfcRelAssociatesApproval(other, id_0, this.GlobalId, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingApproval_6);
        }
        /// <summary>
        /// Does nothing for an object already in map. References are spawned first so their target
        /// ids are known, then an existing deep-equal target object is reused before a new one is
        /// made.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (map.ContainsKey(IfcId) == false)
            {
                var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var relatedObjects_5 = RelatedObjects.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var relatingApproval_6 = RelatingApproval.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var guidTaken = target.GetIfcIdForGuid(GlobalId).HasValue;
                // The source guid is kept unless the target already uses it, in which case a fresh
                // one is spawned.
                var newGuid = guidTaken ? target.SpawnGuid() : GlobalId;
                var newHash = ComputeContentHash(name_3, description_4, relatedObjects_5, relatingApproval_6);
                // The probe is built with a null database and the private constructor, so it never
                // enters the target; it only serves the lookup for stored objects with the same
                // content.
                var existing = target.ExistingIfcId(new IfcRelAssociatesApproval(null, IfcId.Null, newGuid, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingApproval_6, newHash));
                if (existing is not null)
                {
                    // Candidates are tried in ascending id order, so when several match, the
                    // lowest id is reused.
                    foreach (var stored in existing.OrderBy(x => x.Id))
                    {
                        var spawned = (IfcRelAssociatesApproval)target.GetObject(stored);
                        // callAsAddOn is false here, so related objects take part in the
                        // comparison.
                        if (DeepEquals(thisAddOns, spawned, targetAddOns, false))
                        {
                            map.Add(IfcId, stored);
                            return;
                        }
                    }
                }
                // Built with the private constructor and the hash computed above, so it must be
                // added explicitly on the next line.
                var result = new IfcRelAssociatesApproval(target, new IfcId(target.MaxIfcId() + 1), newGuid, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingApproval_6, newHash);
                result.AddToDatabase();
                // The mapping is recorded before add-ons are spawned, so an add-on that refers
                // back to this relation finds it already mapped.
                map.Add(IfcId, result.IfcId);
                if (thisAddOns.TryGetValue(IfcId, out var resultAddOns) && resultAddOns != null)
                {
                    foreach (var item in resultAddOns.Select(id => Database.GetObject(id)).Where(x => x != null))
                    {
                        // Each add-on of this relation is spawned in the target hooked onto the
                        // new id; ids that resolve to no object are skipped.
                        item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, result.IfcId);
                    }
                }
            }
        }

        /// <summary>
        /// Re-creates the relation as an add-on of hookId: the related objects become just hookId,
        /// and a fresh guid is always used. The new id is appended to the hook's add-on list in
        /// targetAddOns, creating the list if absent.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
            if (map.ContainsKey(IfcId) == false)
            {
                var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var relatedObjects_5 = new Entry<ReadOnlyCollection<IfcId /*SELECT (..., IfcUri)*/>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(new IfcId[] { hookId }));
                var relatingApproval_6 = RelatingApproval.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var newGuid = target.SpawnGuid();
                var ship = Spawn(target, newGuid, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingApproval_6);
                map.Add(IfcId, ship.IfcId);
                if (targetAddOns.TryGetValue(hookId, out var addons))
                {
                    addons.Add(ship.IfcId);
                }
                else
                {
                    targetAddOns.Add(hookId, new List<IfcId>() { ship.IfcId });
                }
            }
        }
        /// <summary>
        /// Returns IfcId.Null after deleting the relation, null when nothing changed, or the id of
        /// a rebuilt copy. With related objects {5,7,9} and deprecations {7}, a copy with {5,9} and
        /// the same guid gets the id one past the current maximum; with {7} alone the relation is
        /// removed.
        /// </summary>
        public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
        {
            var anyPassing = false;
            if (RelatedObjects.Data != DataEntry.Value || RelatedObjects.Value == null ||
                RelatedObjects.Value.Count == 0 || RelatedObjects.Value.All(id => deprecations.Contains(id)))
            {
                Database.RemoveObject(IfcId);
                return IfcId.Null;
            }
            var relatedObjects = RelatedObjects;
            // Only a partial overlap reaches here, since a full overlap was handled above; the
            // surviving ids keep their order.
            if (RelatedObjects.Value.Any(id => deprecations.Contains(id)))
            {
                relatedObjects = new(DataEntry.Value, new ReadOnlyCollection<IfcId /*SELECT (..., IfcUri)*/>(RelatedObjects.Value.Where(id => !deprecations.Contains(id)).ToArray()));
                anyPassing = true;
            }
            // Checked after pruning, so a relation whose related objects survived is still deleted
            // when its approval is absent, null or deprecated.
            if (RelatingApproval.Data != DataEntry.Value || RelatingApproval.Value.IsNull || deprecations.Contains(RelatingApproval.Value))
            {
                Database.RemoveObject(IfcId);
                return IfcId.Null;
            }
            if (!anyPassing)
            {
                return null; // No need for a new object version
            }
            else
            {
                // The old object is removed before the clone with the same GlobalId is created and
                // registered by the public constructor.
                Database.RemoveObject(IfcId);
                var cloned = new IfcRelAssociatesApproval(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, relatedObjects, RelatingApproval);
                return cloned.IfcId;
            }
        }
        /// <summary>
        /// Adds guid and owner history equality on top of SameContent.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item is not null && item is IfcRelAssociatesApproval obj && GlobalId == obj.GlobalId && OwnerHistory == obj.OwnerHistory && SameContent(obj))
            {
                return true;
            }
            return false;
        }

        public override bool SameContent(IIfcBase item)
        {
            // Related objects use ContentEqualsExpressSet, while the other fields use == on the
            // entries.
            if (item is not null && item is IfcRelAssociatesApproval obj && Name == obj.Name && Description == obj.Description &&
                RelatedObjects.ContentEqualsExpressSet(obj.RelatedObjects) && RelatingApproval == obj.RelatingApproval && true)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Feeds the same four fields SameContent compares into a CRC32 in a fixed order; changing
        /// the order changes every stored hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId /*IfcLabel*/> name_3, Entry<IfcId /*IfcText*/> description_4, Entry<ReadOnlyCollection<IfcId /*SELECT (..., IfcUri)*/>> relatedObjects_5,
            Entry<IfcId /*IfcApproval*/> relatingApproval_6)
        {
            Crc32 c = new();
            ImportIO.Add(c, name_3);
            ImportIO.Add(c, description_4);
            ImportExtensions.AddExpressSet(c, relatedObjects_5);
            ImportIO.Add(c, relatingApproval_6);
            return c.Inverse;
        }
        /// <summary>
        /// The non-null related ids, i.e. the objects this relation is an add-on of; empty when
        /// related objects hold no value.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null ?
                RelatedObjects.Value.Where(id => !id.IsNull) :
                Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Hashes referenced content through the database rather than raw ids. When hashed as an
        /// add-on, related objects are left out, and the hash of this object's own add-on list is
        /// always mixed in last.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 c = new();
            ImportDeepComparison.AddDeepHash(c, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(c, Database, Description, addOns);
            if (!callAsAddOn)
            {
                ImportDeepComparison.AddDeepHashExpressSet(c, Database, RelatedObjects, addOns);
            }
            ImportDeepComparison.AddDeepHash(c, Database, RelatingApproval, addOns);
            // Null when there is no add-on dictionary or no entry for this id.
            var hasAddOns = addOns is not null && addOns.TryGetValue(IfcId, out var adds) ? adds : null;
            c.Add(SharedDeepComparison.DeepHashExpressSet(Database, hasAddOns, addOns, true));
            return c.Inverse;
        }
        /// <summary>
        /// Mirrors DeepHash field by field and returns false at the first mismatch, so two objects
        /// that compare equal here should also hash equally there.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is not IfcRelAssociatesApproval spawned)
            {
                return false;
            }
            else
            {
                if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, spawned.Database, spawned.Name, itemAddOns))
                {
                    return false;
                }
                if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, spawned.Database, spawned.Description, itemAddOns))
                {
                    return false;
                }
                if (!callAsAddOn)
                { // Content is in the addons.
                    var eqRelatedObjects = ImportDeepComparison.DeepEqualsExpressSet(Database, RelatedObjects, thisAddOns, spawned.Database, spawned.RelatedObjects, itemAddOns);
                    if (!eqRelatedObjects)
                        return false;
                }
                if (!ImportDeepComparison.DeepEquals(Database, RelatingApproval, thisAddOns, spawned.Database, spawned.RelatingApproval, itemAddOns))
                {
                    return false;
                }
                // Add-on lists are looked up under each object's own id in its own dictionary, and
                // either may be null.
                var hasThisAddOns = thisAddOns is not null && thisAddOns.TryGetValue(IfcId, out var tAdds) ? tAdds : null;
                var hasItemAddOns = itemAddOns is not null && itemAddOns.TryGetValue(spawned.IfcId, out var iAdds) ? iAdds : null;
                return SharedDeepComparison.DeepEqualsExpressSet(Database, hasThisAddOns, thisAddOns, spawned.Database, hasItemAddOns, itemAddOns, true);
            }
        }
    }
}
