using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

//---------------------------
// Generated file, do not edit
//---------------------------

namespace NotIfc.Ifc4
{
    /// <summary>
    /// EXPRESS IfcRelAssociatesDocument.
    /// </summary>
    public sealed class IfcRelAssociatesDocument : IfcRelAssociates
    {
        /// <summary>
        /// EXPRESS RelatingDocument attribute.
        /// </summary>
        public readonly Entry<IfcId> RelatingDocument;

        /// <inheritdoc/>
        public override IfcClassId ClassId() { return IfcClassId.IfcRelAssociatesDocument; }

        /// <summary>
        /// This constructor will compute a hash of the content if not provided, thereby having O(n) complexity, while all other arguments have O(1) complexity.
        /// </summary>
        /// <param name="database">Database.</param>
        /// <param name="id">Id.</param>
        /// <param name="globalId_1">EXPRESS IfcRoot GlobalId attribute.</param>
        /// <param name="ownerHistory_2">EXPRESS IfcRoot OwnerHistory attribute.</param>
        /// <param name="name_3">EXPRESS IfcRoot Name attribute.</param>
        /// <param name="description_4">EXPRESS IfcRoot Description attribute.</param>
        /// <param name="relatedObjects_5">EXPRESS IfcRelationship RelatedObjects attribute.</param>
        /// <param name="relatingDocument_6">EXPRESS RelatingDocument attribute.</param>
        public IfcRelAssociatesDocument(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingDocument_6) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingDocument_6, ComputeContentHash(name_3, description_4, relatedObjects_5, relatingDocument_6))
        {
            this.AddToDatabase();
        }

        private IfcRelAssociatesDocument(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingDocument_6, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, contentHash)
        {
            RelatingDocument = relatingDocument_6;
        }

        /// <summary>
        /// This method will compute a hash of the content based on the input, thereby having O(n) complexity, while all other arguments have O(1) complexity.
        /// </summary>
        /// <param name="db">Database.</param>
        /// <param name="globalId_1">EXPRESS IfcRoot GlobalId attribute.</param>
        /// <param name="ownerHistory_2">EXPRESS IfcRoot OwnerHistory attribute.</param>
        /// <param name="name_3">EXPRESS IfcRoot Name attribute.</param>
        /// <param name="description_4">EXPRESS IfcRoot Description attribute.</param>
        /// <param name="relatedObjects_5">EXPRESS IfcRelationship RelatedObjects attribute.</param>
        /// <param name="relatingDocument_6">EXPRESS RelatingDocument attribute.</param>
        /// <returns>The item.</returns>
        public static IfcRelAssociatesDocument Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingDocument_6)
        {
            // First check the GUID, if already present throw an Exception which is catched and handled internally.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new Exception("IfcRelAssociatesDocument.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }

            // Complexity is O(1).
            return new IfcRelAssociatesDocument(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingDocument_6);
        }

        public static (bool, IfcBase) TryRelAssociatesDocumentFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool success = true;

            string s; // Input always smaller than 255 characters.

            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcRelAssociatesDocument " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcRelAssociatesDocument " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcRelAssociatesDocument " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<ReadOnlyCollection<IfcId>> relatedObjects_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcRelAssociatesDocument " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + s);
                relatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            s = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<IfcId> relatingDocument_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcRelAssociatesDocument " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + s);
                relatingDocument_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            return (success, new IfcRelAssociatesDocument(database, id, globalId_1, ownerHistory_2!, name_3!, description_4!, relatedObjects_5!, relatingDocument_6!));
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCRELASSOCIATESDOCUMENT(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + RelatedObjects.SelectToIfcString(Database) + "," + RelatingDocument.SelectToIfcString(Database) + ");";
        }

        /// <inheritdoc/>
        public override IfcId GetRelatingObjectId()
        {
            return RelatingDocument.Value;
        }

        /// <inheritdoc/>
        public override IEnumerable<IfcId> GetRelatedObjectIds()
        {
            if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null)
            {
                foreach (var id in RelatedObjects.Value.Where(id => !id.IsNull))
                {
                    yield return id;
                }
            }
        }

        /// <inheritdoc/>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds())
            {
                yield return id;
            }

            if (RelatingDocument.Data == DataEntry.Value)
            {
                var value = RelatingDocument.Value;
                if (!value.IsNull)
                {
                    yield return RelatingDocument.Value;
                }
            }
        }

        /// <inheritdoc/>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // First map "this" incase the object is self referencing.
            var newId = this.IfcId.IfcIdCopy(map);

            // Then build up the references with new IfcIds
            var ownerHistory = OwnerHistory.IfcIdCopy(map);
            var name = Name.IfcIdCopy(map);
            var description = Description.IfcIdCopy(map);
            var relatedObjects = RelatedObjects.IfcIdCopy(map);
            var relatingDocument = RelatingDocument.IfcIdCopy(map);

            // Finally create the copy.
            new IfcRelAssociatesDocument(other, newId, GlobalId, ownerHistory, name, description, relatedObjects, relatingDocument);
        }

        /// <inheritdoc/>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>>? thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>>? targetAddOns)
        {
            if (!map.ContainsKey(this.IfcId))
            {
                // First map and copy the referenced IfcIds.
                var ownerHistory = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var name = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var description = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var relatedObjects = RelatedObjects.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var relatingDocument = RelatingDocument.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

                var guid = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
                var hash = ComputeContentHash(name, description, relatedObjects, relatingDocument);
                var spawnedId = target.ExistingIfcId(new IfcRelAssociatesDocument(null!, IfcId.Null, guid, ownerHistory, name, description, relatedObjects, relatingDocument, hash));
                if (spawnedId != null)
                {
                    foreach (var id in spawnedId.OrderBy(x => x.Id))
                    {
                        var obj = (IfcRelAssociatesDocument)target.GetObject(id);
                        if (DeepEquals(thisAddOns, obj, targetAddOns, false))
                        {
                            // Map new IfcId.
                            map.Add(this.IfcId, id);
                            return;
                        }
                    }
                }

                // Create the object.
                var item = new IfcRelAssociatesDocument(target, new IfcId(target.MaxIfcId() + 1), guid, ownerHistory, name, description, relatedObjects, relatingDocument, hash);

                // Add it to the database.
                item.AddToDatabase();

                // Map new IfcId.
                map.Add(this.IfcId, item.IfcId);

                // Finally traverse AddOns.
                if (thisAddOns!.TryGetValue(this.IfcId, out var addOnHosts) && addOnHosts != null)
                {
                    foreach (var obj in addOnHosts.Select(id => Database.GetObject(id)).Where(x => x != null))
                    {
                        obj.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, item.IfcId);
                    }
                }
            }
        }

        /// <inheritdoc/>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>>? thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>>? targetAddOns, IfcId hookId)
        {
            if (!map.ContainsKey(this.IfcId))
            {
                // First map and copy the referenced IfcIds.
                var ownerHistory = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var name = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var description = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var relatedObjects = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(new IfcId[] { hookId }));
                var relatingDocument = RelatingDocument.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var guid = target.SpawnGuid();

                // Create the ifc object.
                var item = IfcRelAssociatesDocument.Spawn(target, guid, ownerHistory, name, description, relatedObjects, relatingDocument);

                // Map new IfcId.
                map.Add(this.IfcId, item.IfcId);

                // Finally connect to hook.
                if (targetAddOns!.TryGetValue(hookId, out var addOnHosts))
                {
                    addOnHosts.Add(item.IfcId);
                }
                else
                {
                    targetAddOns.Add(hookId, new List<IfcId>() { item.IfcId });
                }
            }
        }

        /// <inheritdoc/>
        public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
        {
            bool changed = false; // Assume no change.
            if (RelatedObjects.Data != DataEntry.Value || RelatedObjects.Value == null || RelatedObjects.Value.Count == 0 || RelatedObjects.Value.All(id => deprecations.Contains(id)))
            {
                // Delete this Ifc Object.
                Database.RemoveObject(this.IfcId);

                return IfcId.Null;
            }
            else
            {
                // Filter specific items.
                var relatedObjects = RelatedObjects;
                if (RelatedObjects.Value.Any(id => deprecations.Contains(id)))
                {
                    relatedObjects = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(RelatedObjects.Value.Where(id => !deprecations.Contains(id)).ToArray()));
                    changed = true;
                }

                // Finally check relating document.
                if (RelatingDocument.Data == DataEntry.Value)
                {
                    var value = RelatingDocument.Value;
                    if (!value.IsNull && !deprecations.Contains(RelatingDocument.Value))
                    {
                        if (changed)
                        {
                            // Delete this Ifc Object.
                            Database.RemoveObject(this.IfcId);

                            var item = new IfcRelAssociatesDocument(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, relatedObjects, RelatingDocument);

                            return item.IfcId;
                        }

                        return null;
                    }
                }

                // Delete this Ifc Object.
                Database.RemoveObject(this.IfcId);

                return IfcId.Null;
            }
        }

        /// <inheritdoc/>
        public override bool SameData(IIfcBase item)
        {
            if (item is IfcRelAssociatesDocument asDocument && GlobalId == asDocument.GlobalId && OwnerHistory == asDocument.OwnerHistory)
            {
                return this.SameContent(asDocument);
            }

            return false;
        }

        /// <inheritdoc/>
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcRelAssociatesDocument asDocument && Name == asDocument.Name && Description == asDocument.Description && RelatedObjects.ContentEqualsExpressSet(asDocument.RelatedObjects) && RelatingDocument == asDocument.RelatingDocument)
            {
                return true;
            }

            return false;
        }

        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingDocument_6)
        {
            var crc = new Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.AddExpressSet(relatedObjects_5);
            crc.Add(relatingDocument_6);
            return crc.Inverse;
        }

        /// <inheritdoc/>
        public override IEnumerable<IfcId> AddOnTo()
        {
            if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null)
            {
                return RelatedObjects.Value.Where(id => !id.IsNull);
            }

            return Enumerable.Empty<IfcId>();
        }

        /// <inheritdoc/>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            crc.AddDeepHash((IfcDataStorage)Database, Name, addOns!);
            crc.AddDeepHash((IfcDataStorage)Database, Description, addOns!);
            if (!callAsAddOn) // Afaik Ifc does not allow a second IfcRelAssociates object to link to this entity.
            {
                crc.AddDeepHashExpressSet(Database, RelatedObjects, addOns!);
            }
            crc.AddDeepHash((IfcDataStorage)Database, RelatingDocument, addOns!);

            var addOnCall = addOns != null && addOns.TryGetValue(this.IfcId, out var addOnIds) ? addOnIds : null;
            crc.Add(Database.DeepHashExpressSet(addOnCall, addOns!, true));
            return crc.Inverse;
        }

        /// <inheritdoc/>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }

            if (!(item is IfcRelAssociatesDocument asDocument))
            {
                return false;
            }

            if (!Database.DeepEquals(Name, thisAddOns, asDocument.Database, asDocument.Name, itemAddOns))
            {
                return false;
            }

            if (!Database.DeepEquals(Description, thisAddOns, asDocument.Database, asDocument.Description, itemAddOns))
            {
                return false;
            }

            if (!callAsAddOn)
            {
                if (!Database.DeepEqualsExpressSet(RelatedObjects, thisAddOns, asDocument.Database, asDocument.RelatedObjects, itemAddOns))
                {
                    return false;
                }
            }

            if (!Database.DeepEquals(RelatingDocument, thisAddOns, asDocument.Database, asDocument.RelatingDocument, itemAddOns))
            {
                return false;
            }

            var addOnCall = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var addOnIds) ? addOnIds : null;
            var addOnCallItem = itemAddOns != null && itemAddOns.TryGetValue(asDocument.IfcId, out var addOnItemIds) ? addOnItemIds : null;

            if (!Database.DeepEqualsExpressSet(addOnCall, thisAddOns, asDocument.Database, addOnCallItem, itemAddOns, true))
            {
                return false;
            }

            return true;
        }
    }
}
