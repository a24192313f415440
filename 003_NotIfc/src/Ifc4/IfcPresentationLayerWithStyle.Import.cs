/*
 * Models a presentation layer that assigns items to itself and also carries on, frozen and blocked
 * flags plus a list of style references. It reads these from a list of eight attribute tokens and
 * writes them back as one IFCPRESENTATIONLAYERWITHSTYLE line. A CRC32 content hash over all
 * attributes goes with a detached probe object, which has a null database and a null id, to find
 * matching objects before a new one is created. Deep copying first spawns every referenced object
 * into the target database and reuses the first deep-equal candidate there. Otherwise it creates a
 * new object and forwards the source's add-ons, hooking them onto the new id. The layer counts as
 * an add-on of its assigned items, which is why the add-on paths replace or skip AssignedItems.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4
{
    public sealed class IfcPresentationLayerWithStyle : IfcPresentationLayerAssignment
    {
        /// <summary>
        /// The three LOGICAL flags are plain values rather than references, so the copy and spawn
        /// paths pass them through unchanged and never translate them through the id map.
        /// </summary>
        public readonly Entry<LOGICAL> LayerOn;
        public readonly Entry<LOGICAL> LayerFrozen;
        public readonly Entry<LOGICAL> LayerBlocked;
        /// <summary>
        /// These style references are hashed and compared only through the ExpressSet helpers,
        /// never with ==, and they are reported by ReferencedIfcIds alongside the inherited
        /// references.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> LayerStyles;

        public override IfcClassId ClassId() => IfcClassId.IfcPresentationLayerWithStyle;

        /// <summary>
        /// Computes the content hash from the eight attributes and then registers the finished
        /// object, so constructing with a database always adds the object to it; the parser and
        /// AddCopyTo rely on this.
        /// </summary>
        public IfcPresentationLayerWithStyle(
            IfcDatabase database,
            IfcId id,
            Entry<IfcId> name_1,
            Entry<IfcId> description_2,
            Entry<ReadOnlyCollection<IfcId>> assignedItems_3,
            Entry<IfcId> identifier_4,
            Entry<LOGICAL> layerOn_5,
            Entry<LOGICAL> layerFrozen_6,
            Entry<LOGICAL> layerBlocked_7,
            Entry<ReadOnlyCollection<IfcId>> layerStyles_8) :
            this(database, id, name_1, description_2, assignedItems_3, identifier_4, layerOn_5, layerFrozen_6, layerBlocked_7, layerStyles_8,
                ComputeContentHash(name_1, description_2, assignedItems_3, identifier_4, layerOn_5, layerFrozen_6, layerBlocked_7, layerStyles_8))
        {
            // Runs only after the private constructor has assigned every field, so the object
            // registered in the database is complete.
            AddToDatabase();
        }

        /// <summary>
        /// Takes a precomputed hash and does not register, which lets Spawn and SpawnDeepCopyTo
        /// build throwaway probes with a null database and add real objects explicitly.
        /// </summary>
        private IfcPresentationLayerWithStyle(
            IfcDatabase database,
            IfcId id,
            Entry<IfcId> name_1,
            Entry<IfcId> description_2,
            Entry<ReadOnlyCollection<IfcId>> assignedItems_3,
            Entry<IfcId> identifier_4,
            Entry<LOGICAL> layerOn_5,
            Entry<LOGICAL> layerFrozen_6,
            Entry<LOGICAL> layerBlocked_7,
            Entry<ReadOnlyCollection<IfcId>> layerStyles_8,
            uint contentHash) : base(
                database,
                id,
                name_1,
                description_2,
                assignedItems_3,
                identifier_4,
                contentHash)
        {
            this.LayerOn = layerOn_5;
            this.LayerFrozen = layerFrozen_6;
            this.LayerBlocked = layerBlocked_7;
            this.LayerStyles = layerStyles_8;
        }

        /// <summary>
        /// Returns an existing object whose content matches, or else creates and registers one with
        /// the next free id; unlike SpawnDeepCopyTo, it does no DeepEquals check on the candidates.
        /// </summary>
        public static IfcPresentationLayerWithStyle Spawn(
            IfcDatabase db,
            Entry<IfcId> name_1, 
            Entry<IfcId> description_2, 
            Entry<ReadOnlyCollection<IfcId>> assignedItems_3, 
            Entry<IfcId> identifier_4, 
            Entry<LOGICAL> layerOn_5, 
            Entry<LOGICAL> layerFrozen_6, 
            Entry<LOGICAL> layerBlocked_7, 
            Entry<ReadOnlyCollection<IfcId>> layerStyles_8)
        {
            var contentHash = ComputeContentHash(name_1, description_2, assignedItems_3, identifier_4, layerOn_5, layerFrozen_6, layerBlocked_7, layerStyles_8);
            // The probe is never added to any database; it only carries the hash and content for
            // ExistingIfcId, which returns null when nothing matches.
            var existing = db.ExistingIfcId(new IfcPresentationLayerWithStyle(null, IfcId.Null, name_1, description_2, assignedItems_3, identifier_4, layerOn_5, layerFrozen_6, layerBlocked_7, layerStyles_8, contentHash));

            if (existing != null)
            {
                // When several objects match, the smallest id wins, for example 7 out of {12, 7},
                // so repeated Spawn calls with the same content keep returning the same object.
                return (IfcPresentationLayerWithStyle)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            }
            else
            {
                // The new id is one past the database's current maximum, so a maximum of 40 yields
                // id 41.
                var item = new IfcPresentationLayerWithStyle(db, new IfcId((db.MaxIfcId() + 1)), name_1, description_2, assignedItems_3, identifier_4, layerOn_5, layerFrozen_6, layerBlocked_7, layerStyles_8, contentHash);
                item.AddToDatabase();
                return item;
            }
        }
        /// <summary>
        /// Reads tokens positionally in attribute order, and any position the list lacks becomes
        /// "$". A field that fails to parse logs an error, gets a Null entry and clears worked, but
        /// the object is still built and registered.
        /// </summary>
        public static (bool worked, IfcBase value) TryPresentationLayerWithStyleFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            var worked = true;

            string str;

            str = data.Count > 0 ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_1))
            {
                worked = false;
                Messages.Handle(Messages.Type.Error, "IfcPresentationLayerWithStyle " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_2))
            {
                worked = false;
                Messages.Handle(Messages.Type.Error, "IfcPresentationLayerWithStyle " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = data.Count > 2 ? data[2] : "$";
            // AssignedItems is the only field parsed with the select parser, which is given the
            // database as well as the token.
            if (!ImportIO.TrySelectFromIfcString(str, database, out Entry<ReadOnlyCollection<IfcId>> assignedItems_3))
            {
                worked = false;
                Messages.Handle(Messages.Type.Error, "IfcPresentationLayerWithStyle " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + str);
                assignedItems_3 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            str = data.Count > 3 ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> identifier_4))
            {
                worked = false;
                Messages.Handle(Messages.Type.Error, "IfcPresentationLayerWithStyle " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                identifier_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = data.Count > 4 ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<LOGICAL> layerOn_5))
            {
                worked = false;
                Messages.Handle(Messages.Type.Error, "IfcPresentationLayerWithStyle " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<LOGICAL> from " + str);
                layerOn_5 = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL);
            }

            str = data.Count > 5 ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<LOGICAL> layerFrozen_6))
            {
                worked = false;
                Messages.Handle(Messages.Type.Error, "IfcPresentationLayerWithStyle " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<LOGICAL> from " + str);
                layerFrozen_6 = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL);
            }

            str = data.Count > 6 ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<LOGICAL> layerBlocked_7))
            {
                worked = false;
                Messages.Handle(Messages.Type.Error, "IfcPresentationLayerWithStyle " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<LOGICAL> from " + str);
                layerBlocked_7 = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL);
            }

            str = data.Count > 7 ? data[7] : "$";
            // LayerStyles goes through the plain collection parser, unlike AssignedItems, even
            // though both fields hold collections of ids.
            if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> layerStyles_8))
            {
                worked = false;
                Messages.Handle(Messages.Type.Error, "IfcPresentationLayerWithStyle " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
                layerStyles_8 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            // The public constructor is used here, so the object enters the database even when
            // worked is false.
            return (worked, new IfcPresentationLayerWithStyle(
                database,
                id,
                name_1,
                description_2,
                assignedItems_3,
                identifier_4,
                layerOn_5,
                layerFrozen_6,
                layerBlocked_7,
                layerStyles_8));
        }

        /// <summary>
        /// Writes the attributes in the same order the parser reads them, with the four inherited
        /// fields passed through SelectToIfcString together with the database.
        /// </summary>
        public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCPRESENTATIONLAYERWITHSTYLE(" + 
                ImportIO.SelectToIfcString(Name, Database) + "," +
                ImportIO.SelectToIfcString(Description, Database) + "," +
                ImportIO.SelectToIfcString(AssignedItems, Database) + "," +
                ImportIO.SelectToIfcString(Identifier, Database) + "," +
                ImportIO.ToIfcString(LayerOn) + "," +
                ImportIO.ToIfcString(LayerFrozen) + "," +
                ImportIO.ToIfcString(LayerBlocked) + "," +
                ImportIO.ToIfcString(LayerStyles) + ");";

        /// <summary>
        /// Yields the inherited references first, then each non-null style id, but only when
        /// LayerStyles holds a value.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var item in base.ReferencedIfcIds())
            {
                yield return item;
            }
            if (LayerStyles.Data == DataEntry.Value && LayerStyles.Value != null)
            {
                foreach (var id in LayerStyles.Value.Where(id => !id.IsNull))
                {
                    yield return id;
                }
            }
        }

        /// <summary>
        /// Translates every id-bearing field and this object's own id through the map and passes
        /// the flags as they are; the public constructor registers the copy in the other database,
        /// so the returned reference is discarded.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId thisIfcIdCopy = IfcId.IfcIdCopy(map);
            Entry<IfcId> nameIfcIdCopy = Name.IfcIdCopy(map);
            Entry<IfcId> descriptionIfcIdCopy = Description.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> assignedItemsIfcIdCopy = AssignedItems.IfcIdCopy(map);
            Entry<IfcId> identifierIfcIdCopy = Identifier.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> stylesIfcIdCopy = LayerStyles.IfcIdCopy(map);
            _ = new IfcPresentationLayerWithStyle(other, thisIfcIdCopy, nameIfcIdCopy, descriptionIfcIdCopy, assignedItemsIfcIdCopy, identifierIfcIdCopy, LayerOn, LayerFrozen, LayerBlocked, stylesIfcIdCopy);
        }

        /// <summary>
        /// Copies this layer into target so that existing deep-equal objects are reused. It records
        /// source id to target id in map and then carries along the add-ons attached to this layer.
        /// </summary>
        public override void SpawnDeepCopyTo(
            Dictionary<IfcId, IfcId> map,
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IfcDatabase target,
            Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An id already in the map means this layer was already handled, so calling again with
            // the same map does nothing.
            if (!map.ContainsKey(IfcId))
            {
                var nameIfcIdSpawn = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var descriptionIfcIdSpawn = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var assignedItemsIfcIdSpawn = AssignedItems.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var identifierIfcIdSpawn = Identifier.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var layerStylesIfcIdSpawn = LayerStyles.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // The hash is taken over the spawned, target-side references, because the
                // candidates it must match live in the target database.
                var contentHash = ComputeContentHash(nameIfcIdSpawn, descriptionIfcIdSpawn, assignedItemsIfcIdSpawn, identifierIfcIdSpawn, LayerOn, LayerFrozen, LayerBlocked, layerStylesIfcIdSpawn);
                var existing = target.ExistingIfcId(new IfcPresentationLayerWithStyle(null, IfcId.Null, nameIfcIdSpawn, descriptionIfcIdSpawn, assignedItemsIfcIdSpawn, identifierIfcIdSpawn, LayerOn, LayerFrozen, LayerBlocked, layerStylesIfcIdSpawn, contentHash));

                if (existing != null)
                {
                    // Candidates are tried in ascending id order, so the lowest-id deep-equal
                    // object is the one reused.
                    foreach (var ifcId in existing.OrderBy(x => x.Id))
                    {
                        var item = (IfcPresentationLayerWithStyle)target.GetObject(ifcId);
                        // callAsAddOn is false here, so AssignedItems takes part in the comparison
                        // along with the other attributes.
                        if (DeepEquals(thisAddOns, item, targetAddOns, false))
                        {
                            map.Add(IfcId, ifcId);
                            return;
                        }
                    }
                }

                // Uses the private constructor with the hash already computed and then registers
                // explicitly, giving the next free id in target.
                var v = new IfcPresentationLayerWithStyle(target, new IfcId((target.MaxIfcId() + 1)), nameIfcIdSpawn, descriptionIfcIdSpawn, assignedItemsIfcIdSpawn, identifierIfcIdSpawn, LayerOn, LayerFrozen, LayerBlocked, layerStylesIfcIdSpawn, contentHash);
                v.AddToDatabase();
                map.Add(IfcId, v.IfcId);
                // Add-ons are taken from thisAddOns under the source id, and each is spawned with
                // the new target id as its hook.
                if (thisAddOns.TryGetValue(IfcId, out var ids) && ids!= null)
                {
                    foreach (var newDependentAddOn in ids.Select(id => Database.GetObject(id)).Where(x => x != null))
                    {
                        newDependentAddOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, v.IfcId);
                    }
                }
            }
        }

        /// <summary>
        /// Copies this layer as an add-on of hookId. AssignedItems is replaced by a single-element
        /// collection of the hook rather than mapping the original items, so a layer assigned to
        /// items 5 and 9 and hooked onto target object 31 ends up assigned only to 31.
        /// </summary>
        public override void SpawnAddOnTo(
            Dictionary<IfcId, IfcId> map,
            Dictionary<IfcId, List<IfcId>> thisAddOns, 
            IfcDatabase target, 
            Dictionary<IfcId, List<IfcId>> targetAddOns, 
            IfcId hookId)
        {
            if (!map.ContainsKey(IfcId))
            {
                var nameIfcIdSpawn = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var descriptionIfcIdSpawn = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var assignedItemsIfcIdSpawn = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(new IfcId[] { hookId }));
                var identifierIfcIdSpawn = Identifier.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var layerStylesIfcIdSpawn = LayerStyles.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // Spawn reuses a content-equal layer in target when there is one, so several hooks
                // can end up sharing one layer object.
                var q = Spawn(target, nameIfcIdSpawn, descriptionIfcIdSpawn, assignedItemsIfcIdSpawn, identifierIfcIdSpawn, LayerOn, LayerFrozen, LayerBlocked, layerStylesIfcIdSpawn);
                map.Add(IfcId, q.IfcId);
                // Appends the layer to the hook's existing add-on list, or starts a new list when
                // the hook has none.
                if (targetAddOns.TryGetValue(hookId, out var ids))
                {
                    ids.Add(q.IfcId);
                }
                else
                {
                    targetAddOns.Add(hookId, new List<IfcId> { q.IfcId });
                }
            }
        }

        /// <summary>
        /// Data equality here is the same test as content equality.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <summary>
        /// Compares all eight attributes, with the two collections going through
        /// ContentEqualsExpressSet and the rest through ==; database and id are not part of the
        /// comparison.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null &&
                item is IfcPresentationLayerWithStyle targ &&
                Name == targ.Name &&
                Description == targ.Description &&
                AssignedItems.ContentEqualsExpressSet(targ.AssignedItems) &&
                Identifier == targ.Identifier &&
                LayerOn == targ.LayerOn &&
                LayerFrozen == targ.LayerFrozen &&
                LayerBlocked == targ.LayerBlocked &&
                LayerStyles.ContentEqualsExpressSet(targ.LayerStyles))
            { return true; }
            return false;
        }

        /// <summary>
        /// CRC32 over the same eight attributes in declaration order, with the collections going
        /// through AddExpressSet. SameContent and DeepHash cover the same attributes, so a field
        /// added here also belongs in both.
        /// </summary>
        private static uint ComputeContentHash(
            Entry<IfcId> name_1, 
            Entry<IfcId> description_2, 
            Entry<ReadOnlyCollection<IfcId>> assignedItems_3, 
            Entry<IfcId> identifier_4, 
            Entry<LOGICAL> layerOn_5, 
            Entry<LOGICAL> layerFrozen_6, 
            Entry<LOGICAL> layerBlocked_7, 
            Entry<ReadOnlyCollection<IfcId>> layerStyles_8)
        {
            var crc = new Crc32();
            ImportIO.Add(crc, name_1);
            ImportIO.Add(crc, description_2);
            ImportExtensions.AddExpressSet(crc, assignedItems_3);
            ImportIO.Add(crc, identifier_4);
            ImportIO.Add(crc, layerOn_5);
            ImportIO.Add(crc, layerFrozen_6);
            ImportIO.Add(crc, layerBlocked_7);
            ImportExtensions.AddExpressSet(crc, layerStyles_8);
            return crc.Inverse;
        }

        /// <summary>
        /// The layer is an add-on of each non-null assigned item, and of nothing when AssignedItems
        /// holds no value.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            if (AssignedItems.Data == DataEntry.Value && AssignedItems.Value != null)
            {
                return AssignedItems.Value.Where(id => !id.IsNull);
            }
            else
            {
                return Enumerable.Empty<IfcId>();
            }
        }

        /// <summary>
        /// Hashes the attributes while following references into Database, then mixes in the hash
        /// of this layer's own add-on list.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();

            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            // As an add-on, AssignedItems is left out because SpawnAddOnTo rewrites it to the
            // hook, so it would differ between source and copy.
            if (!callAsAddOn)
            {
                crc.AddDeepHashExpressSet(Database, AssignedItems, addOns);
            }
            crc.AddDeepHash(Database, Identifier, addOns);
            ImportIO.Add(crc, LayerOn);
            ImportIO.Add(crc, LayerFrozen);
            ImportIO.Add(crc, LayerBlocked);
            crc.AddDeepHashExpressSet(Database, LayerStyles, addOns);

            // A missing add-on entry, or a null dictionary, gives a null list to the shared hash.
            var thisAddOn = addOns != null && addOns.TryGetValue(IfcId, out var thisAddOns) ? thisAddOns : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOn, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Checks the attributes in the same order as DeepHash and returns false at the first
        /// difference, skipping AssignedItems when called as an add-on for the same reason.
        /// </summary>
        public override bool DeepEquals(
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IIfcBase item, 
            Dictionary<IfcId, List<IfcId>> itemAddOns,
            bool callAsAddOn)
        {
            if (item == null) { return false; }
            if (item is not IfcPresentationLayerWithStyle targ) { return false; }
            if (!Database.DeepEquals(Name, thisAddOns, targ.Database, targ.Name, itemAddOns)) { return false; }
            if (!Database.DeepEquals(Description, thisAddOns, targ.Database, targ.Description, itemAddOns)) { return false; }
            if (!callAsAddOn)
            {
                if (!Database.DeepEqualsExpressSet(AssignedItems, thisAddOns, targ.Database, targ.AssignedItems, itemAddOns)) { return false; }
            }
            if (!Database.DeepEquals(Identifier, thisAddOns, targ.Database, targ.Identifier, itemAddOns)) { return false; }
            if (LayerOn != targ.LayerOn) { return false; } 
            if (LayerFrozen != targ.LayerFrozen) { return false; }
            if (LayerBlocked != targ.LayerBlocked) { return false; }
            if (!Database.DeepEqualsExpressSet(LayerStyles, thisAddOns, targ.Database, targ.LayerStyles, itemAddOns)) { return false; }

            // Each side's add-on list is looked up in its own dictionary under its own id, because
            // the two objects may sit in different databases with different ids.
            var thisAddOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisN) ? thisN : null;
            var itemAddOn = itemAddOns != null && itemAddOns.TryGetValue(targ.IfcId, out var itemN) ? itemN : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOn, thisAddOns, targ.Database, itemAddOn, itemAddOns, true);
        }
    }
}
