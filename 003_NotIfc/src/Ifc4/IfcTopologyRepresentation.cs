/*
 * Represents a topology representation entity, a shape model with a context reference, two select
 * values for identifier and type, and a set of item ids, and keeps each object registered in an
 * IfcDatabase. The four fields are passed to the IfcShapeModel base constructor and read back
 * through inherited members. Objects come from three routes: parsing four field strings, Spawn
 * (which reuses the lowest-id object the database reports for the same content), or id-mapped and
 * deep copies into another database. Items is hashed and compared with the set helpers throughout,
 * while the other three fields use the single-value ones.
 */
using System.Linq;

namespace NotIfc.Ifc4
{
    public sealed class IfcTopologyRepresentation : IfcShapeModel
    {
        public override IfcClassId ClassId() => IfcClassId.IfcTopologyRepresentation;
        /// <summary>
        /// Public constructor hashes all four fields and registers the object immediately.
        /// </summary>
        public IfcTopologyRepresentation(IfcDatabase database, IfcId id
            , Entry<IfcId> contextOfItems_1
            , Entry<IfcId> representationIdentifier_2
            , Entry<IfcId> representationType_3
            , Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> items_4) : this(database, id,
            contextOfItems_1, representationIdentifier_2, representationType_3, items_4, ComputeContentHash(contextOfItems_1, representationIdentifier_2, representationType_3, items_4))
        {
            AddToDatabase();
        }
        /// <summary>
        /// Private constructor stores the fields through the base class without registering; it is
        /// used for detached lookup probes and for objects that are registered explicitly
        /// afterwards.
        /// </summary>
        private IfcTopologyRepresentation(IfcDatabase database, IfcId id
            , Entry<IfcId> contextOfItems_1
            , Entry<IfcId> representationIdentifier_2
            , Entry<IfcId> representationType_3
            , Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> items_4
            , uint contentHash) : base(database, id, contextOfItems_1, representationIdentifier_2, representationType_3, items_4, contentHash)
        { }
        public static IfcTopologyRepresentation Spawn(IfcDatabase db
            , Entry<IfcId> contextOfItems_1
            , Entry<IfcId> representationIdentifier_2
            , Entry<IfcId> representationType_3
            , Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> items_4) {
            var contentHash = ComputeContentHash(contextOfItems_1, representationIdentifier_2, representationType_3, items_4);
            // Probe with a null database and IfcId.Null, used only as the search key and never
            // stored.
            var existing = db.ExistingIfcId(new IfcTopologyRepresentation(null, IfcId.Null, contextOfItems_1, representationIdentifier_2, representationType_3, items_4, contentHash ));
            if (existing != null)
                return (IfcTopologyRepresentation)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            // New objects take one past the current maximum id and need the explicit AddToDatabase
            // call.
            var obj = new IfcTopologyRepresentation(db, new IfcId(db.MaxIfcId() + 1), contextOfItems_1, representationIdentifier_2, representationType_3, items_4, contentHash);
            obj.AddToDatabase();
            return obj;
        }

        public static (bool result, IfcBase obj) TryTopologyRepresentationFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, System.Collections.Generic.List<string> data)
        {
            bool result = true;
            string s;
            // Each field falls back to "$" when the data list has fewer than four entries, so a
            // truncated record is parsed field by field rather than failing on the index.
            s = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> contextOfItems_1))
            {
                // Every field is tried even after an earlier one fails, so all parse errors of one
                // record are logged; a failed reference field becomes a Null entry holding
                // IfcId.Null.
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,
                    "IfcTopologyRepresentation " + id.ToIfcString() +" : Cannot parse Entry<IfcId> from " + s);
                contextOfItems_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> representationIdentifier_2))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,
                    "IfcTopologyRepresentation " + id.ToIfcString() +" : Cannot parse Entry<IfcId> from " + s);
                representationIdentifier_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> representationType_3))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,
                    "IfcTopologyRepresentation " + id.ToIfcString() +" : Cannot parse Entry<IfcId> from " + s);
                representationType_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> items_4))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,
                    "IfcTopologyRepresentation " + id.ToIfcString() +" : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                // A failed Items field becomes a Null entry with the empty id collection from
                // ImportIO.
                items_4 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO
                    .EmptyIfcIdCollection);
            }
            // The object is built and registered even when result is false.
            return (result, new IfcTopologyRepresentation(database, id, contextOfItems_1, representationIdentifier_2, representationType_3, items_4));
        }

        /// <summary>
        /// ContextOfItems and Items are written as plain ids, while identifier and type are written
        /// as select values resolved in this object's database; the field order matches the parse
        /// order above.
        /// </summary>
        public override string ToString() => ImportIO.ToIfcString(this.IfcId) + "= IFCTOPOLOGYREPRESENTATION(" + ImportIO.ToIfcString(ContextOfItems) + "," + ImportIO.SelectToIfcString(RepresentationIdentifier, this.Database) + "," + ImportIO.SelectToIfcString(RepresentationType, this.Database) + "," + ImportIO.ToIfcString(Items) + ");";

        /// <summary>
        /// References are whatever IfcShapeModel reports, since this type adds no fields of its
        /// own.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

        public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other) {
            // Each field is translated through map independently; the copy registers itself in
            // other through the public constructor.
            var id = IfcId.IfcIdCopy(map);
            var contextOfItems_1 = ContextOfItems.IfcIdCopy(map); 
            var representationIdentifier_2 = RepresentationIdentifier.IfcIdCopy(map); 
            var representationType_3 = RepresentationType.IfcIdCopy(map); 
            var items_4 = Items.IfcIdCopy(map);  
            new IfcTopologyRepresentation(other, id, contextOfItems_1, representationIdentifier_2, representationType_3, items_4);
        }

        public override void SpawnDeepCopyTo(
            System.Collections.Generic.Dictionary<IfcId, IfcId> map,
            System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns,
            IfcDatabase target,
            System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns) {
            // Skips objects already mapped in this run, so shared references are copied once.
            if (!map.ContainsKey(IfcId))
            {
                // All four fields are spawned into the target first, so the hash and the search
                // below see target ids rather than source ids.
                var contextOfItems_1 = ContextOfItems.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);  
                var representationIdentifier_2 = RepresentationIdentifier.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);  
                var representationType_3 = RepresentationType.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);  
                var items_4 = Items.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map); 
                var contentHash = ComputeContentHash(contextOfItems_1, representationIdentifier_2, representationType_3, items_4);
                var existing = target.ExistingIfcId(new IfcTopologyRepresentation(null,IfcId.Null,contextOfItems_1,representationIdentifier_2,representationType_3,items_4, contentHash ));
                if (existing != null) {
                    // Existing candidates are checked in ascending id order; the first that is
                    // deep-equal including add-ons is mapped and reused, and nothing new is
                    // created.
                    foreach (var ex in existing.OrderBy(x => x.Id)) {
                        var other = (IfcTopologyRepresentation)target.GetObject(ex);
                        if (DeepEquals(thisAddOns, other, targetAddOns, false )) {
                            map.Add(IfcId, ex);
                            return;
                        }
                    }
                }
                // Otherwise a new object gets the next free id, is registered, and is mapped
                // before its add-ons are spawned, since they attach to obj.IfcId.
                var obj = new IfcTopologyRepresentation(target, new IfcId(target.MaxIfcId() + 1), contextOfItems_1, representationIdentifier_2, representationType_3, items_4, contentHash );
                obj.AddToDatabase();
                map.Add(IfcId, obj.IfcId);
                if (thisAddOns.TryGetValue(IfcId, out var addOns) && addOns != null) {
                    // Add-on ids that no longer resolve in the source database are skipped.
                    foreach (var addOnObj in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
                        addOnObj.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, obj.IfcId);
                }
            }
        }

        /// <summary>
        /// Empty: this type adds nothing when spawned as an add-on.
        /// </summary>
        public override void SpawnAddOnTo(
            System.Collections.Generic.Dictionary<IfcId, IfcId> map,
            System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns,
            IfcDatabase target,
            System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns,
            IfcId hookId){ }
	
        public override bool SameData(IIfcBase item) => SameContent(item);

        public override bool SameContent(IIfcBase item) {
            // ContextOfItems, RepresentationIdentifier and RepresentationType are compared with
            // ==, Items with the set comparison; a change here must be mirrored in
            // ComputeContentHash.
            if (item is IfcTopologyRepresentation other) return ContextOfItems == other.ContextOfItems && RepresentationIdentifier == other.RepresentationIdentifier && RepresentationType == other.RepresentationType && Items.ContentEqualsExpressSet(other.Items);
            return false;
        }

        /// <summary>
        /// Hashes the same four fields as SameContent in declaration order, with Items going
        /// through AddExpressSet to match its set comparison.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> contextOfItems_1
            , Entry<IfcId> representationIdentifier_2
            , Entry<IfcId> representationType_3
            , Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> items_4)
        {
            var crc = new Obtevia.Crc32();

            crc.Add(contextOfItems_1);
            crc.Add(representationIdentifier_2);
            crc.Add(representationType_3);
            crc.AddExpressSet(items_4);

            return crc.Inverse;
        }

        /// <summary>
        /// Returns no host ids, so this object is never treated as an add-on of another.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() => 
            System.Linq.Enumerable.Empty<IfcId>();

        public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Obtevia.Crc32();

            // Each field is deep-hashed against this object's database and the add-on dictionary,
            // then the add-on list under this id is added; a null dictionary and a missing entry
            // both pass a null set.
            crc.AddDeepHash(this.Database, ContextOfItems, addOns);
            crc.AddDeepHash(this.Database, RepresentationIdentifier, addOns);
            crc.AddDeepHash(this.Database, RepresentationType, addOns);
            crc.AddDeepHashExpressSet(Database, Items, addOns);

            System.Collections.Generic.List<IfcId> addedAddOns = null;
            var addOnExists = addOns != null && addOns.TryGetValue(IfcId, out addedAddOns);
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnExists ? addedAddOns : null, addOns, true));

            return crc.Inverse;
        }
        
        public override bool DeepEquals(
            System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns,
            IIfcBase item,
            System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns,
            bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcTopologyRepresentation other)) return false;

            // Fields are compared in order, and the first difference returns false without
            // comparing add-ons.
            if(!ImportDeepComparison.DeepEquals(Database, ContextOfItems, thisAddOns, other.Database, other.ContextOfItems, itemAddOns))
                return false;
            if(!ImportDeepComparison.DeepEquals(Database, RepresentationIdentifier, thisAddOns, other.Database, other.RepresentationIdentifier, itemAddOns))
                return false;
            if(!ImportDeepComparison.DeepEquals(Database, RepresentationType, thisAddOns, other.Database, other.RepresentationType, itemAddOns))
                return false;

            // Items uses the set comparison, in step with SameContent and both hashes.
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, Items, thisAddOns, other.Database, other.Items, itemAddOns))
                return false;

            System.Collections.Generic.List<IfcId> thisAddOn = null;
            System.Collections.Generic.List<IfcId> itemAddOn = null;
            // Each side's add-ons are looked up by its own id in its own dictionary; absent
            // entries are passed as null.
            var thisAddOnExists = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out thisAddOn);
            var otherAddOnExists = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out itemAddOn);
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnExists ? thisAddOn : null, thisAddOns,
                other.Database, otherAddOnExists ? itemAddOn : null, itemAddOns, true)
                ;
        }        
    }
}
