/*
 * Models an entity holding one collection of style references and follows the same pattern as the
 * other entities. It parses from a single attribute token, writes one
 * IFCPRESENTATIONSTYLEASSIGNMENT line, and is deduplicated on spawn by a CRC32 content hash paired
 * with a detached probe object. Deep copying spawns the referenced styles into the target first,
 * reuses the lowest-id deep-equal candidate or creates a new object, and then forwards any add-ons
 * hooked onto the source. The object is an add-on of nothing, and its add-on spawn does nothing.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4
{
    public sealed class IfcPresentationStyleAssignment : IfcBase, IIfcStyleAssignmentSelect
    {
        public readonly Entry<ReadOnlyCollection<IfcId>> Styles;

        public override IfcClassId ClassId() => IfcClassId.IfcPresentationStyleAssignment;

        /// <summary>
        /// Computes the hash and then registers the object, so construction with a database always
        /// adds it there.
        /// </summary>
        public IfcPresentationStyleAssignment(
            IfcDatabase database,
            IfcId id,
            Entry<ReadOnlyCollection<IfcId>> styles_1) :
            this(database, id, styles_1, ComputeContentHash(styles_1))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Does not register, which allows probes with a null database and explicit registration by
        /// Spawn and SpawnDeepCopyTo.
        /// </summary>
        private IfcPresentationStyleAssignment(
            IfcDatabase database,
            IfcId id,
            Entry<ReadOnlyCollection<IfcId>> styles_1,
            uint contentHash) :
            base(database, id, contentHash)
        {
            Styles = styles_1;
        }

        /// <summary>
        /// Returns the lowest-id object with matching content, or creates and registers one with id
        /// max plus one, for example 41 when the maximum is 40.
        /// </summary>
        public static IfcPresentationStyleAssignment Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> styles_1)
        {
            var contentHash = ComputeContentHash(styles_1);
            var existing = db.ExistingIfcId(new IfcPresentationStyleAssignment(null, IfcId.Null, styles_1, contentHash));

            if (existing != null)
            {
                return (IfcPresentationStyleAssignment)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            }
            else
            {
                var item = new IfcPresentationStyleAssignment(db, new IfcId((db.MaxIfcId() + 1)), styles_1, contentHash);
                item.AddToDatabase();
                return item;
            }
        }

        /// <summary>
        /// Reads the single Styles token, using "$" when the list is empty. On a parse failure it
        /// logs an error, stores a Null entry with an empty collection and clears worked, but it
        /// still builds and registers the object.
        /// </summary>
        public static (bool worked, IfcBase value) TryPresentationStyleAssignmentFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            var worked = true;

            string str = data.Count > 0 ? data[0] : "$";
            if (!ImportIO.TrySelectFromIfcString(str, database, out Entry<ReadOnlyCollection<IfcId>> styles))
            {
                worked = false;
                Messages.Handle(Messages.Type.Error, "IfcPresentationStyleAssignment " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + str);
                styles = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            return (worked, new IfcPresentationStyleAssignment(
                database,
                id,
                styles
                ));
        }



        /// <summary>
        /// Writes the styles through SelectToIfcString with the database, matching the select
        /// parser used on import.
        /// </summary>
        public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCPRESENTATIONSTYLEASSIGNMENT(" + 
                ImportIO.SelectToIfcString(Styles, Database) + ");";

        /// <summary>
        /// Reports each non-null style id, and nothing when Styles holds no value.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (Styles.Data == DataEntry.Value && Styles.Value != null)
            {
                foreach (var id in Styles.Value.Where(id => !id.IsNull))
                {
                    yield return id;
                }
            }
        }

        /// <summary>
        /// Translates this object's id and every style id through the map; the public constructor
        /// registers the copy in the other database.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId thisIfcIdCopy = IfcId.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> stylesIfcIdCopy = Styles.IfcIdCopy(map);
            _ = new IfcPresentationStyleAssignment(other, thisIfcIdCopy, stylesIfcIdCopy);
        }

        /// <summary>
        /// Skips objects that are already mapped. Otherwise it spawns the styles into target,
        /// hashes the spawned ids, reuses the first deep-equal candidate in ascending id order or
        /// creates a new object, records the mapping and then spawns the source's add-ons with the
        /// new id as their hook.
        /// </summary>
        public override void SpawnDeepCopyTo(
            Dictionary<IfcId, IfcId> map,
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IfcDatabase target,
            Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(IfcId))
            {
                var stylesIfcIdSpawn = Styles.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var contentHash = ComputeContentHash(stylesIfcIdSpawn);
                var existing = target.ExistingIfcId(new IfcPresentationStyleAssignment(null, IfcId.Null, stylesIfcIdSpawn, contentHash));

                if (existing != null)
                {
                    foreach (var ifcId in existing.OrderBy(x => x.Id))
                    {
                        var item = (IfcPresentationStyleAssignment)target.GetObject(ifcId);
                        if (DeepEquals(thisAddOns, item, targetAddOns, false))
                        {
                            map.Add(IfcId, ifcId);
                            return;
                        }
                    }
                }

                var v = new IfcPresentationStyleAssignment(target, new IfcId((target.MaxIfcId() + 1)), stylesIfcIdSpawn, contentHash);
                v.AddToDatabase();
                map.Add(IfcId, v.IfcId);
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
        /// Does nothing, so no mapping or add-on entry is recorded on this path; AddOnTo likewise
        /// reports no host.
        /// </summary>
        public override void SpawnAddOnTo(
            Dictionary<IfcId, IfcId> map,
            Dictionary<IfcId, List<IfcId>> thisAddOns, 
            IfcDatabase target, 
            Dictionary<IfcId, List<IfcId>> targetAddOns, 
            IfcId hookId)
        {
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <summary>
        /// Content equality depends only on the style collection, compared through
        /// ContentEqualsExpressSet; database and id are ignored.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null &&
                item is IfcPresentationStyleAssignment targ &&
                Styles.ContentEqualsExpressSet(targ.Styles))
            { return true; }
            return false;
        }

        /// <summary>
        /// CRC32 over the style collection through AddExpressSet, the same field that SameContent
        /// compares.
        /// </summary>
        private static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> styles_1)
        {
            var crc = new Crc32();
            ImportExtensions.AddExpressSet(crc, styles_1);
            return crc.Inverse;
        }

        /// <summary>
        /// This object is never an add-on of another object.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Hashes the styles while following references into Database, then mixes in the hash of
        /// this object's own add-on list, which is null when it has none.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();

            crc.AddDeepHashExpressSet(Database, Styles, addOns);

            var thisAddOn = addOns != null && addOns.TryGetValue(IfcId, out var thisAddOns) ? thisAddOns : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOn, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Compares the styles deeply, then compares each side's add-on list, looking each one up
        /// in its own dictionary under its own id.
        /// </summary>
        public override bool DeepEquals(
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IIfcBase item, 
            Dictionary<IfcId, List<IfcId>> itemAddOns,
            bool callAsAddOn)
        {
            if (item == null) { return false; }
            if (item is not IfcPresentationStyleAssignment targ) { return false; }
            if (!Database.DeepEqualsExpressSet(Styles, thisAddOns, targ.Database, targ.Styles, itemAddOns)) { return false; }

            var thisAddOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisN) ? thisN : null;
            var itemAddOn = itemAddOns != null && itemAddOns.TryGetValue(targ.IfcId, out var itemN) ? itemN : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOn, thisAddOns, targ.Database, itemAddOn, itemAddOns, true);
        }
    }
}
