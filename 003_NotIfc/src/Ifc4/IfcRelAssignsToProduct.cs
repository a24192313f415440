/*
 * Models a relationship that assigns a set of related objects to one relating product, held in an
 * IfcDatabase under an IfcId and a GlobalId. Instances come from four places: the public
 * constructor, which hashes the content and then registers itself; Spawn; parsing of per-attribute
 * strings; and copying into another database, where the private constructor builds an object first
 * and registers it afterwards. ToString writes the attributes back in constructor order.
 * RespawnRelationship prunes deprecated ids by removing the object or re-creating it. The content
 * hash, SameContent, DeepHash and DeepEquals cover the same five attributes and leave out GlobalId
 * and OwnerHistory.
 */
using Obtevia;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace NotIfc.Ifc4
{
    public sealed class IfcRelAssignsToProduct : IfcRelAssigns
    {
        /// <summary>
        /// Counts as set only when its Data is DataEntry.Value; the reference checks below also
        /// skip it when its Value IsNull.
        /// </summary>
        public readonly Entry<IfcId> RelatingProduct;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcRelAssignsToProduct;
        }

        /// <summary>
        /// Spawns new IfcRelAssignsToProduct, to be passed to IfcDatabase.Add()
        /// </summary>
        public IfcRelAssignsToProduct(
            IfcDatabase database, IfcId id,

            /// <param name="globalId_1">: see "IfcRoot"</param>
            QGuid globalId_1,

            /// <param name="ownerHistory_2">: see "IfcRoot", references a IfcOwnerHistory object</param>
            Entry<IfcId> ownerHistory_2,

            /// <param name="name_3">: see "IfcRoot", references a SELECT</param>
            Entry<IfcId> name_3,

            /// <param name="description_4">: see "IfcRoot", references a SELECT</param>
            Entry<IfcId> description_4,

            /// <param name="relatedObjects_5">: see "IfcRelAssigns", references 1..* objects_5</param>
            Entry<ReadOnlyCollection<IfcId>> relatedObjects_5,

            /// <param name="relatedObjectsType_6">: see "IfcRelAssigns"</param>
            Entry<IfcObjectTypeEnum> relatedObjectsType_6,

            /// <param name="relatingProduct_7">: references a SELECT</param>
            Entry<IfcId> relatingProduct_7) : this(
                database, id,
                globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingProduct_7,
                ComputeContentHash(name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingProduct_7))
        {
            // Only this public path registers the object. The private constructor never does, so
            // SpawnDeepCopyTo can build a probe with a null database without inserting it.
            AddToDatabase();
        }

        /// <summary>
        /// Constructs object and assigns a precomputed content hash.
        /// </summary>
        private IfcRelAssignsToProduct(
            IfcDatabase database, IfcId id,
            QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcObjectTypeEnum> relatedObjectsType_6, Entry<IfcId> relatingProduct_7,
            uint contentHash)
            : base(database, id,
                globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6,
                contentHash)
        {
            RelatingProduct = relatingProduct_7;
        }

        /// <summary>
        /// Spawns a new object and adds it to the database
        /// </summary>
        public static IfcRelAssignsToProduct Spawn(
            IfcDatabase db,

            /// <param name="globalId_1">: see "IfcRoot"</param>
            QGuid globalId_1,

            /// <param name="ownerHistory_2">: see "IfcRoot", references a IfcOwnerHistory object</param>
            Entry<IfcId> ownerHistory_2,

            /// <param name="name_3">: see "IfcRoot", references a SELECT</param>
            Entry<IfcId> name_3,

            /// <param name="description_4">: see "IfcRoot", references a SELECT</param>
            Entry<IfcId> description_4,

            /// <param name="relatedObjects_5">: see "IfcRelAssigns", references 1..* objects_5</param>
            Entry<ReadOnlyCollection<IfcId>> relatedObjects_5,

            /// <param name="relatedObjectsType_6">: see "IfcRelAssigns"</param>
            Entry<IfcObjectTypeEnum> relatedObjectsType_6,

            /// <param name="relatingProduct_7">: references a SELECT</param>
            Entry<IfcId> relatingProduct_7)
        {
            // Rejects a GlobalId already present in the database, before any id is allocated.
            if (db.GetIfcIdForGuid(globalId_1) != null)
                throw new Exception("IfcRelAssignsToProduct.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new id is one past the current maximum: if MaxIfcId() is 41, the object gets 42.
            // The public constructor then adds it.
            return new IfcRelAssignsToProduct(db, new IfcId(db.MaxIfcId() + 1),
                globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingProduct_7);
        }

        /// <summary>
        /// data[0] is not read here, since the caller already passes the GlobalId; data[1] to
        /// data[6] supply attributes 2 to 7. A failed field only clears success and logs a warning,
        /// so an object is still built from fallbacks.
        /// </summary>
        public static (bool, IfcBase) TryRelAssignsToProductFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool success = true;
            {
                // Converting ownerHistory_2
                string ifcString = (1 < data.Count ? data[1] : "$");
                if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> ownerHistory_2))
                {
                    success = false;
                    Messages.Handle(Messages.Type.Warning, "IfcRelAssignsToProduct " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString);
                    // The fallback is a Null entry with a null id, so parsing can carry on to the
                    // remaining fields.
                    ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
                }

                // Converting name_3
                ifcString = (2 < data.Count ? data[2] : "$");
                if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> name_3))
                {
                    success = false;
                    Messages.Handle(Messages.Type.Warning, "IfcRelAssignsToProduct " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString);
                    name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
                }

                // Converting description_4
                ifcString = (3 < data.Count ? data[3] : "$");
                if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> description_4))
                {
                    success = false;
                    Messages.Handle(Messages.Type.Warning, "IfcRelAssignsToProduct " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString);
                    description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
                }

                // Converting relatedObjects_5
                ifcString = (4 < data.Count ? data[4] : "$");
                if (!ImportIO.TryFromIfcString(ifcString, out Entry<ReadOnlyCollection<IfcId>> relatedObjects_5))
                {
                    success = false;
                    Messages.Handle(Messages.Type.Warning, "IfcRelAssignsToProduct " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + ifcString);
                    // The fallback is an empty collection, not null, so Value stays non-null even
                    // on failure.
                    relatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
                }

                // Converting relatedObjectsType_6
                ifcString = (5 < data.Count ? data[5] : "$");
                if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcObjectTypeEnum> relatedObjectsType_6))
                {
                    success = false;
                    Messages.Handle(Messages.Type.Warning, "IfcRelAssignsToProduct " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcObjectTypeEnum> from " + ifcString);
                    relatedObjectsType_6 = new Entry<IfcObjectTypeEnum>(DataEntry.Null, IfcObjectTypeEnum.NULL);
                }

                // Converting relatingProduct_7
                ifcString = (6 < data.Count ? data[6] : "$");
                // A SELECT uses the select parser, which takes the database, unlike the plain
                // parsers above.
                if (!ImportIO.TrySelectFromIfcString(ifcString, database, out Entry<IfcId> relatingProduct_7))
                {
                    success = false;
                    Messages.Handle(Messages.Type.Warning, "IfcRelAssignsToProduct " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + ifcString);
                    relatingProduct_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
                }

                // The public constructor adds this object to the database even when success is
                // false.
                var result = new IfcRelAssignsToProduct(database, id,
                    globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingProduct_7);
                return (success, result);
            }
        }

        public override string ToString()
        {
            // Name, Description and RelatingProduct are written with SelectToIfcString and the
            // database. The other attributes use plain ToIfcString, in the same order the parser
            // reads them.
            return
                ImportIO.ToIfcString(IfcId) + "= IFCRELASSIGNSTOPRODUCT(" +
                global::ImportIO.ToIfcString(GlobalId) + "," +
                ImportIO.ToIfcString(OwnerHistory) + "," +
                ImportIO.SelectToIfcString(Name, Database) + "," +
                ImportIO.SelectToIfcString(Description, Database) + "," +
                ImportIO.ToIfcString(RelatedObjects) + "," +
                ImportIO.ToIfcString(RelatedObjectsType) + "," +
                ImportIO.SelectToIfcString(RelatingProduct, Database) + ");";
        }

        public override IfcId GetRelatingObjectId()
        {
            // Returns Value without checking Data, so an unset entry yields whatever Value it
            // holds.
            return RelatingProduct.Value /* SELECT BASE */;
        }

        public override IEnumerable<IfcId> GetRelatedObjectIds()
        {
            // Yields nothing unless the collection is set and non-null; null ids inside it are
            // skipped.
            if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null)
                foreach (IfcId id in RelatedObjects.Value.Where(id => !id.IsNull))
                    yield return id;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // The base type's references come first, then the relating product if it is set and
            // not null.
            foreach (var i in base.ReferencedIfcIds())
                yield return i;

            // relating SELECT
            if (RelatingProduct.Data == DataEntry.Value)
            {
                IfcId id = RelatingProduct.Value;
                if (!id.IsNull)
                    yield return RelatingProduct.Value;
            }
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Every reference is translated through map; GlobalId and RelatedObjectsType are
            // copied unchanged. The public constructor registers the result in other.
            var id1 = IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var relatedObjects_5 = RelatedObjects.IfcIdCopy(map);
            var relatingProduct_7 = RelatingProduct.IfcIdCopy(map);
            var result = new IfcRelAssignsToProduct(other, id1,
                GlobalId, ownerHistory_2, name_3, description_4, relatedObjects_5, RelatedObjectsType, relatingProduct_7);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An object already present in map is not copied again, so each object is spawned at
            // most once per map.
            if (!map.ContainsKey(IfcId))
            {
                // Recursively spawn referenced objects
                var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var relatedObjects_5 = RelatedObjects.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var relatingProduct_7 = RelatingProduct.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

                // Keeps the GlobalId unless the target already uses it; in that case the target
                // supplies a fresh one.
                QGuid newGuid = target.GetIfcIdForGuid(GlobalId) == null ? GlobalId : target.SpawnGuid();

                uint contentHash = IfcRelAssignsToProduct.ComputeContentHash(name_3, description_4, relatedObjects_5, RelatedObjectsType, relatingProduct_7);
                // The probe uses a null database and the precomputed hash, and is never added. It
                // only serves to ask the target for existing candidates.
                IEnumerable<IfcId> similarObjects = target.ExistingIfcId(new IfcRelAssignsToProduct(null, NotIfc.IfcId.Null,
                    newGuid, ownerHistory_2, name_3, description_4, relatedObjects_5, RelatedObjectsType, relatingProduct_7, contentHash));
                if (similarObjects != null)
                    foreach (IfcId duplicateCandidateId in similarObjects.OrderBy(x => x.Id))
                    {
                        IfcRelAssignsToProduct duplicateCandidate = (IfcRelAssignsToProduct)target.GetObject(duplicateCandidateId);
                        if (DeepEquals(thisAddOns, duplicateCandidate, targetAddOns, false))
                        {
                            // On a match, this id maps to the existing object, and the method
                            // returns before spawning any copy or add-ons.
                            map.Add(IfcId, duplicateCandidateId);
                            return;
                        }
                    }

                // Spawn copy
                var result = new IfcRelAssignsToProduct(target, new IfcId(target.MaxIfcId() + 1),
                    newGuid, ownerHistory_2, name_3, description_4, relatedObjects_5, RelatedObjectsType, relatingProduct_7, contentHash);
                // AddToDatabase is needed explicitly because the private constructor does not
                // register the object.
                result.AddToDatabase();
                // The mapping is recorded before add-ons are spawned, so they can resolve this
                // object through map.
                map.Add(IfcId, result.IfcId);

                // Spawn Add-On
                if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOns) && addOns != null)
                    foreach (IfcBase other in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
                    {
                        other.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, result.IfcId);
                    }
            }
        }

        /// <summary>
        /// Does nothing when reached as an add-on, which matches AddOnTo returning no hooks.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        /// <summary>
        /// Returns IfcId.Null when the object was removed, null when nothing changed, and the new
        /// id when it was re-created. For example, related {5,6,7} with deprecations {6} becomes
        /// related {5,7} under id MaxIfcId()+1 with the same GlobalId. With deprecations {5,6,7},
        /// the object is removed instead.
        /// </summary>
        public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
        {
            bool modifyRelatedObjects = false;

            // Remove if complete assigned objects are removed
            if (RelatedObjects.Data != DataEntry.Value || RelatedObjects.Value == null || RelatedObjects.Value.Count == 0
                || RelatedObjects.Value.All(id => deprecations.Contains(id)))
            {
                Database.RemoveObject(IfcId);
                return NotIfc.IfcId.Null;
            }

            // Recompute assigned objects
            Entry<ReadOnlyCollection<IfcId>> newRelatedObjects = RelatedObjects;
            // Value is known to be non-null and non-empty here, because the first check returns
            // otherwise.
            if (RelatedObjects.Value.Any(id => deprecations.Contains(id)))
            {
                newRelatedObjects = new Entry<ReadOnlyCollection<IfcId>>(
                    DataEntry.Value,
                    new ReadOnlyCollection<IfcId>(
                        RelatedObjects.Value.Where(id => !deprecations.Contains(id)).ToArray()));
                modifyRelatedObjects = true;
            }

            // Remove if relating object is removed
            if (RelatingProduct.Data != DataEntry.Value || RelatingProduct.Value.IsNull || deprecations.Contains(RelatingProduct.Value))
            {
                Database.RemoveObject(IfcId);
                return NotIfc.IfcId.Null;
            }

            // Finall, respawn if relevant
            if (!modifyRelatedObjects)
                return null;

            {
                // Remove old object from database
                Database.RemoveObject(IfcId);

                // Create new object
                var respawnedObject = new IfcRelAssignsToProduct(Database, new IfcId(Database.MaxIfcId() + 1),
                    GlobalId, OwnerHistory, Name, Description, newRelatedObjects, RelatedObjectsType,
                    RelatingProduct);
                return respawnedObject.IfcId;
            }
        }

        /// <summary>
        /// Also requires equal GlobalId and OwnerHistory, then defers to SameContent for the rest.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item is IfcRelAssignsToProduct other)
                if (GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory)
                    return SameContent(other);
            return false;
        }

        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcRelAssignsToProduct other)
                if (Name == other.Name && Description == other.Description && RelatedObjects.ContentEqualsExpressSet(other.RelatedObjects) && RelatedObjectsType == other.RelatedObjectsType && RelatingProduct == other.RelatingProduct)
                    return true;
            return false;
        }

        /// <summary>
        /// Hashes the same five attributes SameContent compares, leaving out GlobalId and
        /// OwnerHistory.
        /// </summary>
        private static uint ComputeContentHash(
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<ReadOnlyCollection<IfcId>> relatedObjects_5,
            Entry<IfcObjectTypeEnum> relatedObjectsType_6,
            Entry<IfcId> relatingProduct_7)
        {
            var crc32 = new Crc32();
            crc32.Add(name_3);
            crc32.Add(description_4);
            crc32.AddExpressSet(relatedObjects_5);
            // The enum's Data byte is always hashed, and its Value only when set, so unset entries
            // hash alike whatever Value they hold.
            crc32.Add((byte)relatedObjectsType_6.Data);
            if (relatedObjectsType_6.Data == DataEntry.Value)
                crc32.Add((byte)relatedObjectsType_6.Value);
            crc32.Add(relatingProduct_7);
            // The result is the Crc32's Inverse, not its running state.
            return crc32.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Like the content hash, but each reference is hashed by following it into the database,
        /// and this object's add-on list is folded in.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc32 = new Crc32();
            // Own data
            crc32.AddDeepHash(Database, Name, addOns);
            crc32.AddDeepHash(Database, Description, addOns);
            crc32.AddDeepHashExpressSet(Database, RelatedObjects, addOns);
            crc32.Add((byte)RelatedObjectsType.Data);
            if (RelatedObjectsType.Data == DataEntry.Value)
                crc32.Add((byte)RelatedObjectsType.Value);
            crc32.AddDeepHash(Database, RelatingProduct, addOns);
            // Add-On data
            List<IfcId> addOns_this;
            // A null add-on map, or no entry for this id, passes a null list to the add-on hash.
            if (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> a))
                addOns_this = a;
            else
                addOns_this = null;
            // The add-on list is hashed as a set through SharedDeepComparison, with the flag set
            // to true.
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOns_this, addOns, true));
            // Return result
            return crc32.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Comparisons stop at the first difference, in the same attribute order DeepHash uses.
            if (item == null) return false;
            if (!(item is IfcRelAssignsToProduct other)) return false;
            // Own data
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, RelatedObjects, thisAddOns, other.Database, other.RelatedObjects, itemAddOns)) return false;
            // RelatedObjectsType holds no references, so it is compared directly instead of
            // deeply.
            if (RelatedObjectsType != other.RelatedObjectsType) return false;
            if (!ImportDeepComparison.DeepEquals(Database, RelatingProduct, thisAddOns, other.Database, other.RelatingProduct, itemAddOns)) return false;
            // Add-On data
            List<IfcId> addonsThis;
            if (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> a))
                addonsThis = a;
            else
                addonsThis = null;

            List<IfcId> addonsOther;
            // Each side's add-ons are looked up by its own id in its own map; a missing entry
            // becomes null.
            if (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> b))
                addonsOther = b;
            else
                addonsOther = null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, addonsThis, thisAddOns, other.Database, addonsOther, itemAddOns, true)) return false;
            // Success
            return true;
        }
    }
}
