/*
 * Defines the group-assignment relationship record: a set of related object ids tied to a single
 * relating group id, stored in an IfcDatabase. Parsing from STEP attribute strings, cloning and
 * deep-copying into another database, deduplication by content hash and deep equality, and
 * rebuilding after some ids are deprecated all go through it. The content hash covers everything
 * except GlobalId and OwnerHistory, matching what SameContent compares. The relationship counts as
 * an add-on of its relating group, so copies made as add-ons take the group from the hook instead
 * of the stored value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc4 {
    public class IfcRelAssignsToGroup : IfcRelAssigns {
        public readonly Entry<IfcId> RelatingGroup;
        public override IfcClassId ClassId() { return IfcClassId.IfcRelAssignsToGroup; }
        /// <summary>
        /// Computes the content hash from the attributes and adds the new object to the database;
        /// the protected overload below does not add it.
        /// </summary>
        public IfcRelAssignsToGroup(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>> relatedObjects_5, Entry<IfcObjectTypeEnum> relatedObjectsType_6, Entry<IfcId> relatingGroup_7)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingGroup_7, ComputeContentHash(name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingGroup_7))
                => AddToDatabase();
        /// <summary>
        /// Does not register with the database, so callers can build a lookup probe (even with a
        /// null database) or add it later with AddToDatabase.
        /// </summary>
        protected IfcRelAssignsToGroup(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>> relatedObjects_5, Entry<IfcObjectTypeEnum> relatedObjectsType_6, Entry<IfcId> relatingGroup_7, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, contentHash)
        {
            RelatingGroup = relatingGroup_7;
        }
        /// <summary>
        /// Places the object at MaxIfcId()+1 and throws if the target database already holds the
        /// guid.
        /// </summary>
        public static IfcRelAssignsToGroup Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>> relatedObjects_5, Entry<IfcObjectTypeEnum> relatedObjectsType_6, Entry<IfcId> relatingGroup_7) {
            if (db.GetIfcIdForGuid(globalId_1).HasValue) { throw new System.Exception("IfcRelAssignsToGroup.Spawn : database already contains guid " + globalId_1.IfcGuid); }
            return new IfcRelAssignsToGroup(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingGroup_7);
        }
        /// <summary>
        /// data holds the attribute strings; index 0 is not read because the guid arrives parsed,
        /// so data[1] feeds the owner history and data[6] the relating group. Missing trailing
        /// entries count as "$", so with four strings data[4] to data[6] are treated as unset.
        /// </summary>
        public static (bool success, IfcBase ifc) TryRelAssignsToGroupFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
            var success = true;
            var item3 = 1 < data.Count ? data[1] : "$";
            Entry<IfcId> item_3;
            // A parse failure is logged, marks the result unsuccessful and substitutes a null
            // entry, so an object is still built and added to the database either way.
            if (!ImportIO.TryFromIfcString(item3, out item_3)) {
                success = false;
                Messages.Handle(Obtevia.Messages.Type.Error,
                    $"IfcRelAssignsToGroup {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {item3}");
                item_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var item4 = 2 < data.Count ? data[2] : "$";
            Entry<IfcId> item_4;
            if (!ImportIO.TryFromIfcString(item4, out item_4)) {
                success = false;
                Messages.Handle(Obtevia.Messages.Type.Error,
                    $"IfcRelAssignsToGroup {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {item4}");
                item_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var item5 = 3 < data.Count ? data[3] : "$";
            Entry<IfcId> item_5;
            if (!ImportIO.TryFromIfcString(item5, out item_5)) {
                success = false;
                Messages.Handle(Obtevia.Messages.Type.Error,
                    $"IfcRelAssignsToGroup {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {item5}");
                item_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var item6 = 4 < data.Count ? data[4] : "$";
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> item_6;
            if (!ImportIO.TryFromIfcString(item6, out item_6)) {
                success = false;
                Messages.Handle(Obtevia.Messages.Type.Error,
                    $"IfcRelAssignsToGroup {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {item6}");
                item_6 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            var item7 = 5 < data.Count ? data[5] : "$";
            Entry<IfcObjectTypeEnum> item_7;
            if (!ImportIO.TryFromIfcString(item7, out item_7)) {
                success = false;
                Messages.Handle(Obtevia.Messages.Type.Error,
                    $"IfcRelAssignsToGroup {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4.IfcObjectTypeEnum> from {item7}");
                item_7 = new Entry<IfcObjectTypeEnum>(DataEntry.Null, IfcObjectTypeEnum.NULL);
            }
            var item8 = 6 < data.Count ? data[6] : "$";
            Entry<IfcId> item_8;
            if (!ImportIO.TryFromIfcString(item8, out item_8)) {
                success = false;
                Messages.Handle(Obtevia.Messages.Type.Error,
                    $"IfcRelAssignsToGroup {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {item8}");
                item_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            return (success, new IfcRelAssignsToGroup(database, id, globalId_1, item_3, item_4, item_5, item_6, item_7, item_8));
        }
        /// <summary>
        /// Name and Description go through SelectToIfcString with the database, unlike the plain id
        /// attributes.
        /// </summary>
        public override string ToString() => $"{ImportIO.ToIfcString(IfcId)}= IFCRELASSIGNSTOGROUP({(global::ImportIO.ToIfcString(GlobalId))},{ImportIO.ToIfcString(OwnerHistory)},{ImportIO.SelectToIfcString(Name, Database)},{ImportIO.SelectToIfcString(Description, Database)},{ImportIO.ToIfcString(RelatedObjects)},{ImportIO.ToIfcString(RelatedObjectsType)},{ImportIO.ToIfcString(RelatingGroup)});";
        public override IfcId GetRelatingObjectId() => RelatingGroup.Value;
        /// <summary>
        /// Yields nothing when RelatedObjects is unset or its collection is null, and skips null
        /// ids within it.
        /// </summary>
        public override IEnumerable<IfcId> GetRelatedObjectIds() {
            if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null) {
                foreach (var item in RelatedObjects.Value.Where(id => !id.IsNull)) { yield return item; }
            }
        }
        public override IEnumerable<IfcId> ReferencedIfcIds() {
            foreach (var item in base.ReferencedIfcIds()) { yield return item; }
            if (RelatingGroup.Data == DataEntry.Value) {
                var id = RelatingGroup.Value;
                if (!id.IsNull) { yield return RelatingGroup.Value; }
            }
        }
        /// <summary>
        /// Every id held, including this object's own, is translated through map, so map must
        /// already cover them; RelatedObjectsType is copied unchanged because it holds no ids. The
        /// public constructor adds the copy to other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
            var id = IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var relatedObjects_5 = RelatedObjects.IfcIdCopy(map);
            var relatingObject_7 = RelatingGroup.IfcIdCopy(map);
            new IfcRelAssignsToGroup(other, id, GlobalId, ownerHistory_2, name_3, description_4, relatedObjects_5, RelatedObjectsType, relatingObject_7);
        }
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
            // An id already in map has been copied or matched, so repeated visits do nothing.
            if (!map.ContainsKey(IfcId)) {
                // References are spawned first so their ids in the target are known before the
                // content hash and the duplicate search use them.
                var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var relatedObjects_5 = RelatedObjects.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var relatingObject_7 = RelatingGroup.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // Keeps the source guid unless the target already uses it, in which case a fresh
                // one is drawn.
                var globalId_1 = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
                var contentHash = ComputeContentHash(name_3, description_4,  relatedObjects_5, RelatedObjectsType, relatingObject_7);
                // The probe with a null database only carries the content hash and fields for the
                // lookup and is never added anywhere.
                var existing = target.ExistingIfcId(new IfcRelAssignsToGroup(null, IfcId.Null, globalId_1, ownerHistory_2,  name_3, description_4, relatedObjects_5, RelatedObjectsType, relatingObject_7, contentHash));
                if (existing != null) {
                    // Candidates are tried in id order so the same match is chosen each time. The
                    // false flag makes DeepEquals include the relating group. A match is mapped
                    // and returns early, without spawning add-ons.
                    foreach (var other in existing.OrderBy(x => x.Id)) {
                        var same = (IfcRelAssignsToGroup)target.GetObject(other);
                        if (DeepEquals(thisAddOns, same, targetAddOns, false)) { map.Add(IfcId, other); return; }
                    }
                }
                // No equal object exists, so the copy gets the next free id and is added
                // explicitly, as the protected constructor does not add it.
                var spawned = new  IfcRelAssignsToGroup(target, new IfcId(target.MaxIfcId() + 1), globalId_1,  ownerHistory_2, name_3, description_4, relatedObjects_5, RelatedObjectsType, relatingObject_7, contentHash);
                spawned.AddToDatabase();
                map.Add(IfcId, spawned.IfcId);
                // This object's own add-ons are then spawned with the new id as their hook.
                if (thisAddOns.TryGetValue(IfcId, out var addOns) && addOns != null ) {
                    foreach(var item in addOns.Select(id => Database.GetObject(id)).Where(x => x != null)) {item.SpawnAddOnTo(map, thisAddOns, target , targetAddOns, spawned.IfcId); }
                }
            }
        }
        /// <summary>
        /// Copies this relationship as an add-on of hookId: the stored relating group is replaced
        /// by the hook, and a fresh guid is always used.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) {
            if (!map.ContainsKey(IfcId)) {
                var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target,targetAddOns, map);
                var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var relatedObjects_5 = RelatedObjects.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

                var relatingObject_7 = new Entry<IfcId>(DataEntry.Value, hookId);
                var globalId_1 = target.SpawnGuid();
                var spawned = Spawn(target, globalId_1,  ownerHistory_2, name_3, description_4, relatedObjects_5, RelatedObjectsType, relatingObject_7);
                map.Add(IfcId, spawned.IfcId);
                // Records the spawned id under hookId in targetAddOns, creating the list on the
                // first add-on.
                if(targetAddOns.TryGetValue(hookId, out var addOns)) { addOns.Add(spawned.IfcId); }
                else { targetAddOns.Add(hookId, new List<IfcId>() { spawned.IfcId }); }
            }
        }
        /// <summary>
        /// Three outcomes: IfcId.Null when the relationship is removed, null when it is unchanged,
        /// or the id of a rebuilt replacement.
        /// </summary>
        public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations) {
            var newParticipants = false;
            // The relationship is removed when there are no related objects to keep, for instance
            // when every related id is deprecated.
            if (RelatedObjects.Data != DataEntry.Value || RelatedObjects.Value == null || RelatedObjects.Value.Count == 0 || RelatedObjects.Value.All(id => deprecations.Contains(id))) {
                Database.RemoveObject(IfcId);
                return IfcId.Null;
            }
            var relatedObjects = RelatedObjects;
            // Example: related [#5, #6] with #6 deprecated leaves a new collection holding only #5
            // and marks the relationship for rebuilding.
            if (RelatedObjects.Value.Any(id => deprecations.Contains(id))) { 
                relatedObjects = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Value, 
                    new System.Collections.ObjectModel.ReadOnlyCollection<IfcId>(RelatedObjects.Value.Where(id => !deprecations.Contains(id)).ToArray()));
                newParticipants = true;
            }

            // An unset, null or deprecated relating group also removes the relationship, even if
            // related objects remain.
            if (RelatingGroup.Data != DataEntry.Value) {
                Database.RemoveObject(IfcId);
                return IfcId.Null;
            } 
            var relatingGroup = RelatingGroup.Value;
            if (relatingGroup.IsNull) {
                Database.RemoveObject(IfcId); return IfcId.Null;
            }
            if (deprecations.Contains(relatingGroup)) {
                Database.RemoveObject( IfcId); return IfcId.Null;
            }
            if (!newParticipants) { return null; }
            // The old object is removed first, then a replacement with the same guid, the reduced
            // related set and the next free id is built; its public constructor adds it to the
            // database.
            Database.RemoveObject(IfcId);
            return new IfcRelAssignsToGroup(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name,
                Description, relatedObjects, RelatedObjectsType, RelatingGroup).IfcId;
        }
        /// <summary>
        /// Adds GlobalId and OwnerHistory equality on top of SameContent.
        /// </summary>
        public override bool SameData(IIfcBase item) {
            if (item is IfcRelAssignsToGroup other) { 
                return GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory && SameContent(other);
            }
            return false;
        }
        public override bool SameContent(IIfcBase item) {
            if (item is IfcRelAssignsToGroup other) {
                // RelatedObjects is compared with ContentEqualsExpressSet, matching AddExpressSet
                // in the content hash, while the other attributes use ==.
                return IfcClassId.IfcRelAssignsToGroup == other.ClassId() && Name == other.Name && Description == other.Description 
                    &&  RelatedObjects.ContentEqualsExpressSet(other.RelatedObjects) && RelatedObjectsType == other.RelatedObjectsType && RelatingGroup == other.RelatingGroup;
            }
            return false;
        }
        /// <summary>
        /// Leaves out GlobalId and OwnerHistory, so two records differing only in those hash alike,
        /// in line with SameContent.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcObjectTypeEnum> relatedObjectsType_6, Entry<IfcId> relatingGroup_7) {
            var hash = new Crc32();
            hash.Add(name_3);
            hash.Add(description_4);
            hash.AddExpressSet(relatedObjects_5);
            // The data tag is always hashed and the enum value only when set, so a null entry
            // hashes the same whatever placeholder value it holds.
            hash.Add((byte)relatedObjectsType_6.Data);
            if (relatedObjectsType_6.Data == DataEntry.Value) { hash.Add((byte)relatedObjectsType_6.Value); }
            hash.Add(relatingGroup_7);
            return hash.Inverse;
        }

        /// <summary>
        /// The relationship counts as an add-on of its relating group; with no usable group it is
        /// attached to nothing.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() {
            if (RelatingGroup.Data == DataEntry.Value) {
                var group = RelatingGroup.Value;
                if(!group.IsNull) { return new[] { RelatingGroup.Value }; }
            }
            return Enumerable.Empty<IfcId>();
        }
        
        /// <summary>
        /// Attributes are hashed through the objects they reference and their add-ons, not by raw
        /// id.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
            var  hash = new Crc32();
            hash.AddDeepHash(Database, Name, addOns);
            hash.AddDeepHash(Database, Description,addOns);
            hash.AddDeepHashExpressSet(Database, RelatedObjects, addOns);
            hash.Add((byte)RelatedObjectsType.Data);
            if (RelatedObjectsType.Data == DataEntry.Value) { hash.Add((byte)RelatedObjectsType.Value); }
            // When reached as an add-on, the relating group is the hook this relationship hangs
            // from, so it is left out of the hash.
            if (!callAsAddOn) { hash.AddDeepHash(Database, RelatingGroup, addOns); }
            var thisAddOns =  addOns !=null && addOns.TryGetValue(IfcId, out var list) ? list : null;
            // This object's own add-ons are hashed as one set, with the flag set to true so each
            // is treated as an add-on.
            hash.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true));
            
            return hash.Inverse;
        }
        /// <summary>
        /// Checks the same attributes in the same order as DeepHash, so objects found deep-equal
        /// also share a deep hash.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
            if (!(item is IfcRelAssignsToGroup other)) { return false; }
            // Rejects instances of derived types whose ClassId differs, even though the cast above
            // succeeds.
            if (IfcClassId.IfcRelAssignsToGroup != other.ClassId()) { return false; }
            if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) { return false; }
            if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) { return false; }
            if (!Database.DeepEqualsExpressSet(RelatedObjects, thisAddOns, other.Database,other.RelatedObjects,  itemAddOns)) { return false; }
            if (RelatedObjectsType != other.RelatedObjectsType) { return false; }
            if (!callAsAddOn) { if (!Database.DeepEquals(RelatingGroup, thisAddOns, other.Database, other.RelatingGroup, itemAddOns)) { return false; } }
            var theseAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var list) ? list : null;
            var otherAddOns = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var list2) ? list2 : null;
            
            // Finally the two objects' own add-on lists are compared as sets, each resolved in its
            // own database.
            return Database.DeepEqualsExpressSet(theseAddOns, thisAddOns, other.Database, otherAddOns, itemAddOns, true);
        }
        
    }
}
