/*
 * Implements the per-entity operations for boilers. These are rebuilding with new geometry,
 * copying into another database through an old-to-new id map, and deep-copying with reuse of
 * matching entities already in the target. Comparison works at three levels: SameData adds
 * GlobalId and OwnerHistory to SameContent, and SameContent compares stored entries only. DeepHash
 * and DeepEquals instead follow references through the database and include add-ons. The content
 * hash covers exactly the fields compared by SameContent. Deep copying depends on that hash and on
 * DeepEquals to find an existing equal entity before creating a new one.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    public sealed partial class IfcBoiler
    {
        /// <summary>
        /// The parameters come in the order representation then placement, but the constructor
        /// takes placement first. A null id becomes a DataEntry.Null entry. The result keeps this
        /// IfcId and, through the public constructor, is added to the database.
        /// </summary>
        public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
        {
            return new IfcBoiler(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType,
                new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId),
                new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId),
                Tag, PredefinedType);
        }

        /// <summary>
        /// The only boiler-specific attribute is an enum, so it adds no references beyond those of
        /// the base class.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Every reference, including this entity's own id, is translated through map. GlobalId is
        /// kept as is, and PredefinedType is copied unchanged because it is not an id.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var thisIfcId_1 = IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var objectType_5 = ObjectType.IfcIdCopy(map);
            var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
            var representation_7 = Representation.IfcIdCopy(map);
            var tag_8 = Tag.IfcIdCopy(map);
            var predefinedType_9 = PredefinedType;
            var _ = new IfcBoiler(other, thisIfcId_1, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, 
            Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // Marking an entity as mapped stops the recursion at entities reached twice through
            // shared references, so each source entity yields at most one target entity.
            if (map.ContainsKey(IfcId)) { return; } // already spawned

            // References are spawned first so that their target ids are known before the content
            // hash and the duplicate lookup, both of which use target ids.
            var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var objectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var objectPlacement_6 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var representation_7 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            // If the GUID is already taken in the target, a fresh one is generated, which keeps
            // the one-entity-per-GUID rule of Spawn.
            var globalId_1 = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
            var content_hash = ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7,
                tag_8, PredefinedType);
            // The probe has no database and a null id and is never registered. It only carries the
            // content and hash that ExistingIfcId looks up, and the lookup returns null when
            // nothing matches.
            var present = target.ExistingIfcId(new IfcBoiler(null, IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, content_hash));
            if(present != null)
            {
                // Ordering by id makes the choice deterministic: the lowest-numbered deep-equal
                // candidate wins.
                foreach (var candidate in present.OrderBy(x => x.Id))
                {
                    var alreadyPresent = (IfcBoiler)target.GetObject(candidate);
                    // DeepEquals ignores GlobalId and OwnerHistory, so an existing entity whose
                    // GUID was regenerated can still be reused.
                    if (DeepEquals(thisAddOns, alreadyPresent, targetAddOns, false)) { map.Add(IfcId, candidate); return; }
                }
            }
            var that = new IfcBoiler(target, new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, content_hash);
            that.AddToDatabase();
            // The mapping is recorded before the add-ons are spawned, so the add-ons can be
            // attached to that.IfcId, and recursion back to this entity stops at the early return.
            map.Add(IfcId, that.IfcId);

            // Add-on ids are resolved in the source database, and any that no longer resolve are
            // skipped. Each remaining add-on is hooked onto the new target entity.
            if(thisAddOns.TryGetValue(IfcId, out var adds))
            {
                if (adds is object)
                { foreach (var addOnBase in adds.Select(id => Database.GetObject(id)).Where(x => x != null)) { addOnBase.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, that.IfcId); } }
            }
        }

        /// <summary>
        /// Boilers report no add-on targets (see AddOnTo), so there is nothing to hook when one is
        /// reached as an add-on.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, 
            Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        public override bool SameData(IIfcBase item)
        {
            if (item is null) { return false; }
            if (!(item is IfcBoiler entity_1)) { return false; }
            if (GlobalId != entity_1.GlobalId) { return false; }
            if (OwnerHistory != entity_1.OwnerHistory) { return false; }
            return SameContent(entity_1);
        }

        /// <summary>
        /// References are compared by stored id, not by what they point to. Two boilers referring
        /// to distinct but identical entities differ here, though DeepEquals may call them equal.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is null) { return false; }
            if (!(item is IfcBoiler entity_1)) { return false; }
            if (Name != entity_1.Name) { return false; }
            if (Description != entity_1.Description) { return false; }
            if (ObjectType != entity_1.ObjectType) { return false; }
            if (ObjectPlacement != entity_1.ObjectPlacement) { return false; }
            if (Representation != entity_1.Representation) { return false; }
            if (Tag != entity_1.Tag) { return false; }
            if (PredefinedType != entity_1.PredefinedType) { return false; }
            return true;
        }

        /// <summary>
        /// This hashes the same fields SameContent compares, so content-equal boilers always share
        /// a hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4,
            Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcBoilerTypeEnum> predefinedType_9)
        {
            var crc = new Obtevia.Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, objectType_5);
            ImportIO.Add(crc, objectPlacement_6);
            ImportIO.Add(crc, representation_7);
            ImportIO.Add(crc, tag_8);
            crc.Add((byte)predefinedType_9.Data);
            // The enum value is hashed only when present, so two null entries hash alike whatever
            // value they hold.
            if (predefinedType_9.Data == DataEntry.Value) { crc.Add((byte)predefinedType_9.Value); }
            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Unlike the content hash, this hashes the referenced entities' content through the
        /// database and includes the add-ons, keyed by this entity's id.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Obtevia.Crc32();

            ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ObjectPlacement, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Representation, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
            crc.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) { crc.Add((byte)PredefinedType.Value); }
            // A null map or a missing key both yield a null add-on list.
            var addOns_IfcRelAddOns = addOns is object && addOns.TryGetValue(IfcId, out var addList) ? addList : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOns_IfcRelAddOns, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// References are compared across the two databases, each with its own add-on map. The
        /// add-on lists are looked up by each entity's own id, since the ids differ between
        /// databases.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null) { return false; }
            if (!(item is IfcBoiler entity_1)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, entity_1.Database, entity_1.Name, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, entity_1.Database, entity_1.Description, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, entity_1.Database, entity_1.ObjectType, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, entity_1.Database, entity_1.ObjectPlacement, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, entity_1.Database, entity_1.Representation, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, entity_1.Database, entity_1.Tag, itemAddOns)) { return false; }
            if (PredefinedType != entity_1.PredefinedType) { return false; }
            var thisAddOns_IfcRelAddOns = thisAddOns is object && thisAddOns.TryGetValue(IfcId, out var thisAddList) ? thisAddList : null;
            var itemAddOns_IfcRelAddOns = itemAddOns is object && itemAddOns.TryGetValue(entity_1.IfcId, out var itemAddList) ? itemAddList : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOns_IfcRelAddOns, thisAddOns, entity_1.Database, itemAddOns_IfcRelAddOns, itemAddOns, true)) { return false; }
            return true;
        }
    }
}
