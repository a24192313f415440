/*
 * Copies, compares and hashes pipe-fitting entities between IfcDatabase instances. AddCopyTo
 * translates ids through a caller-owned map and builds the copy in another database.
 * SpawnDeepCopyTo first spawns the referenced entities into the target. It then reuses a target
 * entity whose content hash and deep comparison match, or else creates one with the next free id
 * and carries its add-ons over. The map is shared across calls and doubles as the record of what
 * has already been handled. ComputeContentHash feeds both the constructors and the target lookup,
 * while DeepHash and DeepEquals follow references into the owning database rather than comparing
 * raw ids.
 */
using System.Linq;
using NotIfc;

namespace NotIfc.Ifc4
{
    public sealed partial class IfcPipeFitting : IfcFlowFitting
    {        
        public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
        {
            // Goes through the public constructor, so the content hash is recomputed and the new
            // instance is registered in the same Database under the same IfcId. A null id yields a
            // Null entry, otherwise a Value entry.
            return new IfcPipeFitting(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), Tag, PredefinedType);
        }

        /// <summary>
        /// PredefinedType is an enum entry, not a reference, so the base set of referenced ids is
        /// already complete.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

        public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The entity's own id and every referenced id are taken through map, while GlobalId
            // and PredefinedType are carried over as they are.
            var nextId = IfcId.IfcIdCopy(map);

            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var objectType_5 = ObjectType.IfcIdCopy(map);
            var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
            var representation_7 = Representation.IfcIdCopy(map);
            var tag_8 = Tag.IfcIdCopy(map);

            // The instance is not kept here because the public constructor adds it to other
            // itself.
            new IfcPipeFitting(other, nextId, GlobalId,  ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
        }

        public override void SpawnDeepCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns)
        {
            // An id already in map has been spawned or matched before, so it is skipped; this also
            // stops an entity referenced from several places from being spawned twice.
            if (!map.ContainsKey(IfcId))
            {
                // Referenced entities are spawned first so that their target ids are known before
                // this entity is hashed and looked up.
                var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var objectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var objectPlacement_6 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var representation_7 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

                // If the target already holds this GlobalId, a fresh guid is taken so that guids
                // stay unique in the target.
                Obtevia.QGuid nextGuid = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
                var hash = ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);

                // check if same data already in other database
                if (target.ExistingIfcId(new IfcPipeFitting(null, IfcId.Null, nextGuid, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, contentHash:hash)) is var existing && existing != null)
                {
                    foreach (var existingIfcId in existing.OrderBy(x => x.Id)) // find first match, order to improve chances of equivalent geometry change detection
                    {
                        // The cast throws if the stored object is not a pipe fitting.
                        var existingMatch = (IfcPipeFitting)target.GetObject(existingIfcId);
                        // A matching content hash alone is not enough, so DeepEquals compares the
                        // referenced content and add-on sets. On the first match the id is mapped
                        // and the method returns without spawning or copying add-ons.
                        if (DeepEquals(thisAddOns, existingMatch, targetAddOns, false))
                        {
                            map.Add(IfcId, existingIfcId);
                            return;
                        }                        
                    }
                }

                // spawn new
                var nextId = new IfcId(target.MaxIfcId() + 1);

                // The private constructor takes the hash computed above and does not register the
                // object, hence the explicit AddToDatabase call.
                var spawn = new IfcPipeFitting(target, nextId, nextGuid, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, hash);
                spawn.AddToDatabase();

                // The mapping is recorded before add-ons are spawned, so add-ons that reach back
                // to this entity find it already handled.
                map.Add(IfcId, spawn.IfcId);

                // Add-on ids are resolved in the source database, and ids with no object are
                // dropped; each add-on is hooked onto the new target id.
                if (thisAddOns.TryGetValue(IfcId, out var addOns) && addOns != null)
                    foreach (var next in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
                        next.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, spawn.IfcId);
            }
        }

        /// <summary>
        /// A pipe fitting carries nothing to spawn when treated as an add-on, consistent with
        /// AddOnTo returning an empty set.
        /// </summary>
        public override void SpawnAddOnTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        public override bool SameData(IIfcBase item)
        {
            if (item is IfcPipeFitting x)
            {
                // Full equality requires the same GlobalId and OwnerHistory on top of identical
                // content.
                return (GlobalId == x.GlobalId)
                    && (OwnerHistory == x.OwnerHistory)
                    && SameContent(x);
                  
            }
            return false;
        }

        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcPipeFitting x)
            {
                // Referenced ids are compared as stored, not followed, so this only holds for
                // entities within the same id space.
                return Name == x.Name &&
              Description == x.Description &&
              ObjectType == x.ObjectType &&
              ObjectPlacement == x.ObjectPlacement &&
              Representation == x.Representation &&
              Tag == x.Tag &&
              PredefinedType == x.PredefinedType;
            }
            return false;
        }

        /// <summary>
        /// GlobalId and OwnerHistory are left out, so equal content under a different guid hashes
        /// the same; SpawnDeepCopyTo relies on this when searching for matches.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcPipeFittingTypeEnum> predefinedType_9)
        {
            var crc = new Obtevia.Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(objectType_5);
            crc.Add(objectPlacement_6);
            crc.Add(representation_7);
            crc.Add(tag_8);
            // The entry state byte is always added, and the enum byte only when Data is Value, so
            // a Null entry's placeholder value never affects the hash.
            crc.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value)
                crc.Add((byte)predefinedType_9.Value);
            return crc.Inverse;
        }

        public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() => System.Linq.Enumerable.Empty<IfcId>();

        /// <summary>
        /// Referenced entities are hashed through their content via AddDeepHash. Equal structures
        /// in databases with different ids can therefore hash alike, and the add-on set is folded
        /// in at the end.
        /// </summary>
        public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Obtevia.Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, ObjectType, addOns);
            crc.AddDeepHash(Database, ObjectPlacement, addOns);
            crc.AddDeepHash(Database, Representation, addOns);
            crc.AddDeepHash(Database, Tag, addOns);
            crc.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
                crc.Add((byte)PredefinedType.Value);
            // An entity with no add-on entry passes null as its set.
            var added = (addOns != null && addOns.TryGetValue(IfcId, out var ids)) ? ids : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, added, addOns, true));
            return crc.Inverse;
        }

        public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcPipeFitting x)) return false;
            // Fields are checked in the same order as DeepHash, returning false at the first
            // difference.
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, x.Database, x.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, x.Database, x.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, x.Database, x.ObjectType, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, x.Database, x.ObjectPlacement, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, x.Database, x.Representation, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, x.Database, x.Tag, itemAddOns)) return false;
            if (PredefinedType != x.PredefinedType) return false;
            {
                // Each side looks up add-ons by its own IfcId in its own dictionary, since the two
                // ids normally differ.
                var added = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var ids)) ? ids : null;
                var itemAdded = (itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out var itemIds)) ? itemIds : null;
                if (!SharedDeepComparison.DeepEqualsExpressSet(Database, added, thisAddOns, x.Database, itemAdded, itemAddOns, true))
                    return false;
            }
            return true;
        }

    }
}
