/*
 * Holds an externally defined surface style with three base-class entries (location,
 * identification, name) and supplies parsing, output, copying, deduplicating creation and
 * comparison for it. Creation by Spawn or SpawnDeepCopyTo first looks for existing objects with
 * the same content through a throwaway probe instance. It reuses the lowest-id match and only
 * otherwise takes MaxIfcId()+1. Objects built with the public constructor are registered
 * immediately; the private constructor leaves registration to the caller. Deep comparison walks
 * the referenced entries and the add-on list kept under this object's id in the supplied
 * dictionaries.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    public sealed class IfcExternallyDefinedSurfaceStyle : IfcExternalReference, IIfcSurfaceStyleElementSelect
    {
        public override IfcClassId ClassId() => IfcClassId.IfcExternallyDefinedSurfaceStyle;

        /// <summary>
        /// The content hash is derived from the entries before chaining to the private constructor.
        /// AddToDatabase in the body means parsing and AddCopyTo get a registered object without
        /// further calls.
        /// </summary>
        public IfcExternallyDefinedSurfaceStyle(IfcDatabase database, IfcId id, Entry<IfcId> location_1, Entry<IfcId> identification_2, Entry<IfcId> name_3) :
            this(database, id, location_1, identification_2, name_3, ComputeContentHash(location_1, identification_2, name_3))
        { AddToDatabase(); }

        /// <summary>
        /// No registration happens here. This lets it build unregistered probes (null database,
        /// IfcId.Null) and lets the spawn paths choose the id before calling AddToDatabase.
        /// </summary>
        private IfcExternallyDefinedSurfaceStyle(IfcDatabase database, IfcId id, Entry<IfcId> location_1, Entry<IfcId> identification_2, Entry<IfcId> name_3, uint contentHash) :
            base(database, id, location_1, identification_2, name_3, contentHash)
        { }

        public static IfcExternallyDefinedSurfaceStyle Spawn(IfcDatabase db, Entry<IfcId> location_1, Entry<IfcId> identification_2, Entry<IfcId> name_3)
        {
            uint contentHash = ComputeContentHash(location_1, identification_2, name_3);
            // The probe carries only content and hash for the lookup and is discarded afterwards.
            IEnumerable<IfcId> existingIds = db.ExistingIfcId(new IfcExternallyDefinedSurfaceStyle(null, IfcId.Null, location_1, identification_2, name_3, contentHash));
            // The smallest matching id is chosen; matches 9 and 4 return object 4. The cast
            // assumes that object is of this type.
            if (existingIds != null) return (IfcExternallyDefinedSurfaceStyle)db.GetObject(new IfcId(existingIds.Select(x => x.Id).Min()));

            // The fresh id is the current maximum plus one; for example, 100 yields 101.
            IfcExternallyDefinedSurfaceStyle s = new IfcExternallyDefinedSurfaceStyle(db, new IfcId(db.MaxIfcId() + 1), location_1, identification_2, name_3, contentHash);
            s.AddToDatabase();
            return s;
        }

        /// <summary>
        /// Attributes arrive positionally in data. A failed parse is logged, replaced by a null
        /// entry and reported through the false flag. The object is still constructed and
        /// registered under id either way.
        /// </summary>
        public static (bool, IfcBase) TryExternallyDefinedSurfaceStyleFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            string s;
            bool allConversionSuccessful = true;

            // Missing positions default to "$". A one-item list parses identification and name
            // from "$".
            s = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> PARAM_location_1))
            {
                allConversionSuccessful = false;
                Messages.Handle(Messages.Type.Error, "IfcExternallyDefinedSurfaceStyle " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                // With this null substitute, construction can still proceed after the error.
                PARAM_location_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> PARAM_identification_2))
            {
                allConversionSuccessful = false;
                Messages.Handle(Messages.Type.Error, "IfcExternallyDefinedSurfaceStyle " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                PARAM_identification_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> PARAM_name_3))
            {
                allConversionSuccessful = false;
                Messages.Handle(Messages.Type.Error, "IfcExternallyDefinedSurfaceStyle " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                PARAM_name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            return (allConversionSuccessful, new IfcExternallyDefinedSurfaceStyle(database, id, PARAM_location_1, PARAM_identification_2, PARAM_name_3));
        }

        public override string ToString()
        {
            // The output order, location then identification then name, matches the indices the
            // parser reads.
            return ImportIO.ToIfcString(IfcId) + "= IFCEXTERNALLYDEFINEDSURFACESTYLE(" +
                ImportIO.SelectToIfcString(Location, Database) + "," +
                ImportIO.SelectToIfcString(Identification, Database) + "," +
                ImportIO.SelectToIfcString(Name, Database) +
            ");";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Its own id and the entries are translated through map. The public constructor then
        /// builds and registers the copy in other, with no search for an existing equal object.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId ifcId = SharedExtensions.IfcIdCopy(IfcId, map);
            Entry<IfcId> location_1 = ImportExtensions.IfcIdCopy(Location, map);
            Entry<IfcId> identification_2 = ImportExtensions.IfcIdCopy(Identification, map);
            Entry<IfcId> name_3 = ImportExtensions.IfcIdCopy(Name, map);
            new IfcExternallyDefinedSurfaceStyle(other, ifcId, location_1, identification_2, name_3);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // Objects already in map are skipped, so a shared object is spawned into target only
            // once.
            if (!map.ContainsKey(IfcId))
            {
                // The entries must be spawned before hashing, because the lookup compares
                // target-side ids.
                Entry<IfcId> location_1 = ImportExtensions.IfcIdSpawn(Location, Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> identification_2 = ImportExtensions.IfcIdSpawn(Identification, Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> name_3 = ImportExtensions.IfcIdSpawn(Name, Database, thisAddOns, target, targetAddOns, map);
                uint contentHash = ComputeContentHash(location_1, identification_2, name_3);
                IEnumerable<IfcId> existingIds = target.ExistingIfcId(new IfcExternallyDefinedSurfaceStyle(null, IfcId.Null, location_1, identification_2, name_3, contentHash));

                if (existingIds != null)
                {
                    // Ascending order makes the lowest deep-equal id the one reused, as in Spawn.
                    foreach (IfcId id in existingIds.OrderBy(x => x.Id))
                    {
                        IfcExternallyDefinedSurfaceStyle obj = (IfcExternallyDefinedSurfaceStyle)target.GetObject(id);
                        // A candidate must also match on add-ons, not just content, to be reused.
                        if (DeepEquals(thisAddOns, obj, targetAddOns, false))
                        {
                            map.Add(IfcId, id);
                            return;
                        }
                    }
                }

                IfcExternallyDefinedSurfaceStyle ifcExternallyDefinedSurfaceStyle = new IfcExternallyDefinedSurfaceStyle(target, new IfcId(target.MaxIfcId() + 1), location_1, identification_2, name_3, contentHash);
                ifcExternallyDefinedSurfaceStyle.AddToDatabase();
                // The source-to-target mapping is stored before the add-ons are spawned with the
                // new id as their hook.
                map.Add(IfcId, ifcExternallyDefinedSurfaceStyle.IfcId);

                if (thisAddOns.TryGetValue(IfcId, out List<IfcId> ids) && ids != null)
                {
                    // Add-on ids come from the source database; ids with no object behind them are
                    // dropped.
                    foreach (IfcBase addOn in ids.Select(id => Database.GetObject(id)).Where(x => x != null))
                        addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, ifcExternallyDefinedSurfaceStyle.IfcId);
                }
            }
        }

        /// <summary>
        /// Empty, since AddOnTo lists no host, so this type is never spawned as an add-on.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        { }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            // Compares the stored entries directly, without following references. A null item or
            // another type returns false.
            if (item != null && item is IfcExternallyDefinedSurfaceStyle a)
            {
                if (Location != a.Location) return false;
                if (Identification != a.Identification) return false;
                if (Name != a.Name) return false;

                return true;
            }

            return false;
        }

        /// <summary>
        /// CRC32 over the entries in a fixed order. Every construction and lookup path calls this
        /// method, so the hashes stay consistent.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> location_1, Entry<IfcId> identification_2, Entry<IfcId> name_3)
        {
            Crc32 c = new Crc32();
            ImportIO.Add(c, location_1);
            ImportIO.Add(c, identification_2);
            ImportIO.Add(c, name_3);
            return c.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 c = new Crc32();
            // The entries are hashed by following their targets. Then the add-on set under this id
            // is hashed, or a null list when there is none.
            ImportDeepComparison.AddDeepHash(c, Database, Location, addOns);
            ImportDeepComparison.AddDeepHash(c, Database, Identification, addOns);
            ImportDeepComparison.AddDeepHash(c, Database, Name, addOns);
            List<IfcId> cIds = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> aIds)) ? aIds : null;
            c.Add(SharedDeepComparison.DeepHashExpressSet(Database, cIds, addOns, true));
            return c.Inverse;
        }

        /// <summary>
        /// The entries are compared deeply across both databases. Then the two add-on sets are
        /// compared, each found in its own dictionary under its own object's id.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcExternallyDefinedSurfaceStyle casted)) return false;

            if (!ImportDeepComparison.DeepEquals(Database, Location, thisAddOns, casted.Database, casted.Location, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Identification, thisAddOns, casted.Database, casted.Identification, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, casted.Database, casted.Name, itemAddOns)) return false;

            List<IfcId> cIds = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> aIds)) ? aIds : null;
            List<IfcId> castedIds = ((itemAddOns != null && itemAddOns.TryGetValue(casted.IfcId, out List<IfcId> castedaIds))) ? castedaIds : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, cIds, thisAddOns, casted.Database, castedIds, itemAddOns, true)) return false;


            return true;
        }
    }
}
