/*
 * Models a structural load configuration entity held in an IfcDatabase: a Name reference, a list
 * of referenced load ids (Values) and nested coordinate lists (Locations). Objects come from the
 * public constructor, which registers at once, from Spawn, which reuses an entry whose content
 * hash matches, or from parsing STEP attribute strings. A CRC32 content hash over the three
 * attributes is fixed at construction and drives duplicate lookup. Copy methods translate ids
 * through a shared map: AddCopyTo only looks ids up, while SpawnDeepCopyTo spawns referenced
 * entities first and reuses a deep-equal target entity when one exists.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// A set of structural load values or locations that are applied together, e.g. as part of a loadcase.
    /// </summary>
    public sealed class IfcStructuralLoadConfiguration : IfcStructuralLoad
    {
        /// <summary>
        /// Holds ids of other entities; with Name these are the only references reported by
        /// ReferencedIfcIds and remapped when copying.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> Values;
        /// <summary>
        /// Plain numbers with no ids, so copies take it unchanged and equality uses ContentEquals
        /// rather than database deep comparison.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> Locations;
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcStructuralLoadConfiguration;
        }
        /// <summary>
        /// The caller chooses the id here; Spawn instead picks MaxIfcId() + 1.
        /// </summary>
        public IfcStructuralLoadConfiguration(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<ReadOnlyCollection<IfcId>> values_2, Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> locations_3) : this(database, id, name_1, values_2, locations_3, ComputeContentHash(name_1, values_2, locations_3))
        {
            AddToDatabase();
        }
        /// <summary>
        /// Does not register, so it can build throwaway probe objects for ExistingIfcId; callers
        /// that keep the object call AddToDatabase themselves.
        /// </summary>
        private IfcStructuralLoadConfiguration(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<ReadOnlyCollection<IfcId>> values_2, Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> locations_3, uint contentHash) : base(database, id, name_1, contentHash)
        {
            Values = values_2;
            Locations = locations_3;
        }
        public static IfcStructuralLoadConfiguration Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<ReadOnlyCollection<IfcId>> values_2, Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> locations_3)
        {
            var contentHash = ComputeContentHash(name_1, values_2, locations_3);
            // The probe has no database and a null id; it only carries content and hash for the
            // lookup.
            var lookup = db.ExistingIfcId(new IfcStructuralLoadConfiguration(null, IfcId.Null, name_1, values_2, locations_3, contentHash));
            if (lookup != null)
            {
                // With several matches the smallest id wins, so repeated Spawn calls with equal
                // content return the same object.
                return (IfcStructuralLoadConfiguration)db.GetObject(new IfcId(lookup.Select(x => x.Id).Min()));
            }
            // For example, a current maximum id of 41 gives the new entity id 42.
            var newItem = new IfcStructuralLoadConfiguration(db, new IfcId(db.MaxIfcId() + 1), name_1, values_2, locations_3, contentHash);
            newItem.AddToDatabase();
            return newItem;
        }
        public static (bool isValid, IfcBase item) TryStructuralLoadConfigurationFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            string str;
            var isValid = true;
            // Missing trailing attributes are read as "$", the STEP unset marker.
            str = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_))
            {
                isValid = false;
                Messages.Handle(Messages.Type.Warning, "IfcStructuralLoadConfiguration " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                // On a parse failure a null entry is substituted so the object can still be built,
                // and isValid reports the failure.
                name_ = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> values_))
            {
                isValid = false;
                Messages.Handle(Messages.Type.Warning, "IfcStructuralLoadConfiguration " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
                values_ = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            str = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> locations_))
            {
                isValid = false;
                Messages.Handle(Messages.Type.Warning, "IfcStructuralLoadConfiguration " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> from " + str);
                locations_ = new Entry<ReadOnlyCollection<ReadOnlyCollection<double>>>(DataEntry.Null, ImportIO.EmptyDoubleCollectionCollection);
            }
            // Uses the public constructor, so the parsed item joins the database even when isValid
            // is false.
            var item = new IfcStructuralLoadConfiguration(database, id, name_, values_, locations_);
            return (isValid, item);
        }
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) +
    "= IFCSTRUCTURALLOADCONFIGURATION(" +
        ImportIO.SelectToIfcString(Name, Database) + "," +
        ImportIO.ToIfcString(Values) + "," +
        ImportIO.ToIfcString(Locations) +
")" +
";";
        }
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var item in base.ReferencedIfcIds())
            {
                yield return item;
            }
            // Only a present value is walked, and null ids inside it are skipped.
            if (Values.Data == DataEntry.Value && Values.Value != null)
            {
                foreach (var item in Values.Value.Where((IfcId id) => !id.IsNull))
                {
                    yield return item;
                }
            }
        }
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Every id is translated through map; Locations has no ids and is shared as is.
            var id = IfcId.IfcIdCopy(map);
            var name_1 = Name.IfcIdCopy(map);
            var values_2 = Values.IfcIdCopy(map);
            var locations_3 = Locations;
            // The object registers itself in other through the public constructor, so the result
            // needs no keeping.
            new IfcStructuralLoadConfiguration(other, id, name_1, values_2, locations_3);
        }
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // Already-mapped entities are skipped, so an entity reached through several references
            // is copied once.
            if (!map.ContainsKey(IfcId))
            {
                // Referenced entities are spawned first so their target ids are known before this
                // object's hash is computed.
                var name_1 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var values_2 = Values.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var locations_3 = Locations;
                var contentHash = ComputeContentHash(name_1, values_2, locations_3);
                var lookup = target.ExistingIfcId(new IfcStructuralLoadConfiguration(null, IfcId.Null, name_1, values_2, locations_3, contentHash));
                if (lookup != null)
                {
                    // Candidates are tried in ascending id order, and DeepEquals filters out
                    // matches that only share a hash; the first deep-equal candidate is reused.
                    foreach (var candidateId in lookup.OrderBy(x => x.Id))
                    {
                        var candidate = (IfcStructuralLoadConfiguration)target.GetObject(candidateId);
                        if (DeepEquals(thisAddOns, candidate, targetAddOns, false))
                        {
                            map.Add(IfcId, candidateId);
                            return;
                        }
                    }
                }
                var copy = new IfcStructuralLoadConfiguration(target, new IfcId(target.MaxIfcId() + 1), name_1, values_2, locations_3, contentHash);
                copy.AddToDatabase();
                map.Add(IfcId, copy.IfcId);
                // Add-ons are carried over only for a newly created copy; when an existing match
                // is reused, its own add-ons stay as they are.
                if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOns))
                {
                    if(addOns != null)
                    {
                        foreach (var item in addOns.Select((IfcId id) => Database.GetObject(id)).Where(x => x != null))
                        {
                            item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Intentionally empty: AddOnTo returns no hooks, so this entity is never attached as an
        /// add-on to another.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }
        /// <summary>
        /// For this entity data equality and content equality are the same test.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        public override bool SameContent(IIfcBase item)
        {
            if(item != null)
            {
                if(item is IfcStructuralLoadConfiguration casted)
                {
                    // Name is compared by raw id, so two objects in different databases match only
                    // when their ids coincide.
                    if(Name == casted.Name
                    && Values.ContentEquals(casted.Values)
                    && Locations.ContentEquals(casted.Locations)
                    )
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<ReadOnlyCollection<IfcId>> values_2, Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> locations_3)
        {
            var contentHash = new Crc32();
            contentHash.Add(name_1);
            contentHash.Add(values_2);
            contentHash.Add(locations_3);
            // The three attributes go in a fixed order, so equal content always yields an equal
            // hash.
            return contentHash.Inverse;
        }
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// References are hashed through the database rather than by id, so equal structures with
        /// different ids can hash alike; Locations is hashed raw.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hash = new Crc32();
            hash.AddDeepHash(Database, Name, addOns);
            hash.AddDeepHash(Database, Values, addOns);
            hash.Add(Locations);
            // A missing key and a null list both hash as a null add-on set, so they cannot be told
            // apart.
            if(!(addOns is null) && addOns.TryGetValue(IfcId, out List<IfcId> list) && list != null)
            {
                hash.Add(Database.DeepHashExpressSet(list, addOns, true));
            }
            else
            {
                hash.Add(Database.DeepHashExpressSet(null, addOns, true));
            }
            return hash.Inverse;
        }
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null)
            {
                return false;
            }
            if(!(item is IfcStructuralLoadConfiguration casted))
            {
                return false;
            }
            if (!Database.DeepEquals(Name, thisAddOns, casted.Database, casted.Name, itemAddOns))
            {
                return false;
            }
            if (!Database.DeepEquals(Values, thisAddOns, casted.Database, casted.Values, itemAddOns))
            {
                return false;
            }
            if (!Locations.ContentEquals(casted.Locations))
            {
                return false;
            }
            // Entities without an add-on entry leave their list null, which DeepEqualsExpressSet
            // receives as is.
            List<IfcId> thisList = null, itemList = null;
            if (!(thisAddOns is null) && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisAD))
            {
                thisList = thisAD;
            }
            if (!(itemAddOns is null) && itemAddOns.TryGetValue(casted.IfcId, out List<IfcId> itemAD))
            {
                itemList = itemAD;
            }
            if (!Database.DeepEqualsExpressSet(thisList, thisAddOns, casted.Database, itemList, itemAddOns, true))
            {
                return false;
            }
            return true;
        }
    }
}
