/*
 * Defines texture maps that tie texture coordinates to an entity: an abstract base adds the
 * MappedTo and TexCoords id references, and a sealed triangle variant adds nested integer index
 * lists. The triangle map acts as an add-on of the entity in MappedTo: AddOnTo yields that id, and
 * SpawnAddOnTo rebuilds the map in a target database with MappedTo set to the host's copy.
 * Creation follows the same paths as the other entities: a self-registering constructor, Spawn
 * with content-hash deduplication, a parser and two copy routines. Deep hashing and equality
 * follow the id references, skipping MappedTo when the map is evaluated as an add-on.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// Extends the Maps list from IfcTextureCoordinate with two single id references.
    /// </summary>
    public abstract class IfcIndexedTextureMap : IfcTextureCoordinate
    {
        public readonly Entry<IfcId> MappedTo;
        public readonly Entry<IfcId> TexCoords;
        protected IfcIndexedTextureMap(IfcDatabase database, IfcId id,
            Entry<ReadOnlyCollection<IfcId>> maps_1, Entry<IfcId> mappedTo_2, Entry<IfcId> texCoords_3,
            uint contentHash)
            : base(database, id, maps_1, contentHash)
        {
            MappedTo = mappedTo_2;
            TexCoords = texCoords_3;
        }
        
        /// <summary>
        /// A reference is yielded only when its entry holds a value and the id is not null, so "$"
        /// or null ids add nothing.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var item in base.ReferencedIfcIds())
            {
                yield return item;
            }
        
            if (MappedTo.Data == DataEntry.Value && !MappedTo.Value.IsNull)
                    yield return MappedTo.Value;
            
            if (TexCoords.Data == DataEntry.Value && !TexCoords.Value.IsNull)
                    yield return TexCoords.Value;
        }
    }
    public sealed class IfcIndexedTriangleTextureMap : IfcIndexedTextureMap
    {
        /// <summary>
        /// Plain integer lists, so copies pass them on unchanged and never remap them.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<ReadOnlyCollection<Int32>>> TexCoordIndex;
        public override IfcClassId ClassId()
            => IfcClassId.IfcIndexedTriangleTextureMap;

        /// <summary>
        /// Registers the object, like the public constructor of every entity here.
        /// </summary>
        public IfcIndexedTriangleTextureMap(IfcDatabase database, IfcId id,
            Entry<ReadOnlyCollection<IfcId>> maps_1, Entry<IfcId> mappedTo_2, Entry<IfcId> texCoords_3,
            Entry<ReadOnlyCollection<ReadOnlyCollection<Int32>>> texCoordIndex_4)
            : this(database, id, maps_1, mappedTo_2, texCoords_3, texCoordIndex_4, ComputeContentHash(maps_1, mappedTo_2, texCoords_3, texCoordIndex_4))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Builds without registering, for probes and for callers that add the object themselves.
        /// </summary>
        private IfcIndexedTriangleTextureMap(IfcDatabase database, IfcId id,
            Entry<ReadOnlyCollection<IfcId>> maps_1, Entry<IfcId> mappedTo_2, Entry<IfcId> texCoords_3,
            Entry<ReadOnlyCollection<ReadOnlyCollection<Int32>>> texCoordIndex_4,
            uint contentHash)
            : base(database, id, maps_1, mappedTo_2, texCoords_3, contentHash)
        {
            TexCoordIndex = texCoordIndex_4;
        }

        public static IfcIndexedTriangleTextureMap Spawn(IfcDatabase db,
            Entry<ReadOnlyCollection<IfcId>> maps_1, Entry<IfcId> mappedTo_2, Entry<IfcId> texCoords_3,
            Entry<ReadOnlyCollection<ReadOnlyCollection<Int32>>> texCoordIndex_4)
        {
            var hash = ComputeContentHash(maps_1, mappedTo_2, texCoords_3, texCoordIndex_4);
            // Throwaway probe with a null database, used only as the lookup key.
            var ids = db.ExistingIfcId(new IfcIndexedTriangleTextureMap(null, IfcId.Null,
                maps_1, mappedTo_2, texCoords_3, texCoordIndex_4, hash));
            if (ids != null)
            {
                // Several matches resolve to the lowest id, keeping repeated calls deterministic.
                var lowest = ids.Select(x => x.Id).Min();
                return (IfcIndexedTriangleTextureMap)db.GetObject(new IfcId(lowest));
            }
            else
            {
                // A new id is the current maximum plus one.
                var obj = new IfcIndexedTriangleTextureMap(db, new IfcId(db.MaxIfcId() + 1),
                    maps_1, mappedTo_2, texCoords_3, texCoordIndex_4, hash);
                obj.AddToDatabase();
                return obj;
            }
        }

        /// <summary>
        /// Reads four positional attributes; each missing or unparsable one logs an error, clears
        /// state and falls back to a Null entry, yet the object is still built and registered.
        /// </summary>
        public static (bool, IfcBase) TryIndexedTriangleTextureMapFromIfcString(IfcDatabase database, IfcId id, QGuid c,
            List<String> data)
        {
            bool state = true;
            string arg;

            arg = (0 < data.Count) ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(arg, out Entry<ReadOnlyCollection<IfcId>> maps_1))
            {
                state = false;
                Messages.Handle(Messages.Type.Error, "IfcIndexedTriangleTextureMap " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + arg);
                maps_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            arg = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> mappedTo_2))
            {
                state = false;
                Messages.Handle(Messages.Type.Error, "IfcIndexedTriangleTextureMap " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
                mappedTo_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            arg = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> texCoords_3))
            {
                state = false;
                Messages.Handle(Messages.Type.Error, "IfcIndexedTriangleTextureMap " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
                texCoords_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            arg = (3 < data.Count) ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(arg, out Entry<ReadOnlyCollection<ReadOnlyCollection<int>>> texCoordIndex_4))
            {
                state = false;
                Messages.Handle(Messages.Type.Error, "IfcIndexedTriangleTextureMap " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<ReadOnlyCollection<int>>> from " + arg);
                texCoordIndex_4 = new Entry<ReadOnlyCollection<ReadOnlyCollection<int>>>(DataEntry.Null, ImportIO.EmptyInt32CollectionCollection);
            }

            return (state, new IfcIndexedTriangleTextureMap(database, id,
                maps_1, mappedTo_2, texCoords_3, texCoordIndex_4));
        }

        /// <summary>
        /// Attribute order matches the parser: Maps, MappedTo, TexCoords, TexCoordIndex.
        /// </summary>
        public override string ToString()
                                    => ImportIO.ToIfcString(IfcId) + "= IFCINDEXEDTRIANGLETEXTUREMAP("
                    + ImportIO.ToIfcString(Maps) + ","
                    + ImportIO.ToIfcString(MappedTo) + ","
                    + ImportIO.ToIfcString(TexCoords) + ","
                    + ImportIO.ToIfcString(TexCoordIndex)
                           + ");";

        /// <summary>
        /// Adds nothing to the base list because TexCoordIndex holds no ids.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var item in base.ReferencedIfcIds())
            {
                yield return item;
            }
        }

        /// <summary>
        /// Every id-bearing attribute, this object's own id included, is translated through map,
        /// while the index lists are copied as they are.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var i0 = IfcId.IfcIdCopy(map);
            var mapsI4 = Maps.IfcIdCopy(map);
            var mappedToI5 = MappedTo.IfcIdCopy(map);
            var texCoordsI6 = TexCoords.IfcIdCopy(map);
            new IfcIndexedTriangleTextureMap(other, i0, 
                    mapsI4, mappedToI5, texCoordsI6, TexCoordIndex);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map,
            Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target,
            Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(IfcId))
            {
                // Referenced entities are spawned first so that the hash and lookup below use
                // their target-side ids.
                var mapsI3 = Maps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var mappedToI4 = MappedTo.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var texCoordsI5 = TexCoords.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // Spawning the references can already have copied this map, e.g. when the MappedTo
                // host spawns its add-ons through SpawnAddOnTo; returning here keeps map.Add below
                // from meeting a duplicate key, which Dictionary.Add rejects with an exception.
                if (map.ContainsKey(IfcId))
                    return;
                // Hashed from the translated ids so it matches candidates that already live in
                // target.
                var hash = ComputeContentHash(mapsI3, mappedToI4, texCoordsI5, TexCoordIndex);
                var possible = target.ExistingIfcId(new IfcIndexedTriangleTextureMap(null, IfcId.Null,
                    mapsI3, mappedToI4, texCoordsI5, TexCoordIndex, hash));

                if (possible != null)
                {
                    // The lowest id that is deeply equal, add-ons included, is reused.
                    foreach (var id in possible.OrderBy(x => x.Id))
                    {
                        var item = (IfcIndexedTriangleTextureMap)target.GetObject(id);
                        if (DeepEquals(thisAddOns, item, targetAddOns, false))
                        {
                            map.Add(IfcId, id);
                            return;
                        }
                    }
                }

                var copy = new IfcIndexedTriangleTextureMap(target, new IfcId(target.MaxIfcId() + 1),
                    mapsI3, mappedToI4, texCoordsI5, TexCoordIndex, hash);
                copy.AddToDatabase();
                // Recorded before the add-ons run so this id already resolves while they are
                // spawned.
                map.Add(IfcId, copy.IfcId);

                if (thisAddOns.TryGetValue(IfcId, out var addOnList))
                {
                    if (addOnList != null)
                    {
                        foreach (var add in addOnList.Select(id => Database.GetObject(id))
                            .Where(x => x != null) )
                        {
                            add.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called while a host is deep-copied, with hookId holding the host's id in target; the map
        /// is rebuilt against that host rather than its own MappedTo.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map,
                   Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target,
                             Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
            if (!map.ContainsKey(IfcId))
            {
                var mapsI3 = Maps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // MappedTo is replaced outright by the hook, e.g. a host copied to #50 yields a
                // map whose MappedTo is #50.
                var mappedToI4 = new Entry<IfcId>(DataEntry.Value, hookId);
                var texCoordsI5 = TexCoords.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // Spawn may return an existing identical map in target instead of a new one.
                var copy = Spawn(target, 
                        mapsI3, mappedToI4, texCoordsI5, TexCoordIndex);
                map.Add(IfcId, copy.IfcId);

                // The copy is listed as an add-on of the hook, creating the hook's list on first
                // use.
                if (targetAddOns.TryGetValue(hookId, out var hookList))
                {
                    hookList.Add(copy.IfcId);
                }
                else
                {
                    targetAddOns.Add(hookId, new List<IfcId> { copy.IfcId });
                }
            }
        }

        public override bool SameData(IIfcBase item)
            => SameContent(item);

        /// <summary>
        /// Maps and TexCoordIndex are compared by content, the two single references by Entry
        /// equality, so ids are not followed.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
                if (item is null)
                    return false;
                if (item is IfcIndexedTriangleTextureMap c && Maps.ContentEquals(c.Maps) && MappedTo == c.MappedTo && TexCoords == c.TexCoords && TexCoordIndex.ContentEquals(c.TexCoordIndex))
                    return true;
            return false;
        }

        /// <summary>
        /// The single id entries go through ImportIO.Add rather than Crc32.Add; the order of
        /// additions must stay in step with every caller that compares these hashes.
        /// </summary>
        private static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> 
        maps_1, Entry<IfcId> mappedTo_2, Entry<IfcId> 
        texCoords_3, Entry<ReadOnlyCollection<ReadOnlyCollection<Int32>>> 
        texCoordIndex_4)
        {
            Crc32 hash = new Crc32();
            hash.Add(maps_1);
            ImportIO.Add(hash, mappedTo_2);
            ImportIO.Add(hash, texCoords_3);
            hash.Add(texCoordIndex_4);
            return hash.Inverse;
        }

        /// <summary>
        /// Marks the MappedTo entity as this map's host; nothing is yielded when MappedTo is unset
        /// or null.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            if (MappedTo.Data == DataEntry.Value && !MappedTo.Value.IsNull)
                yield return MappedTo.Value;
        }

        /// <summary>
        /// References are hashed deeply; with callAsAddOn set MappedTo is left out, so a map hashed
        /// within its host's add-on set does not hash that host again.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hash = new Crc32();
            ImportDeepComparison.AddDeepHash(hash, Database, Maps, addOns);
            if (!callAsAddOn)
                ImportDeepComparison.AddDeepHash(hash, Database, MappedTo, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, TexCoords, addOns);
            hash.Add(TexCoordIndex);
            List<IfcId> list, addOn;
            list = addOns != null && addOns.TryGetValue(IfcId, out addOn) ? addOn : null;
            // Adds the hash of this map's own add-on set, a null list when it has none.
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, list, addOns, true));
            return hash.Inverse;
        }
        
        /// <summary>
        /// Same order as DeepHash: references deeply, MappedTo only when not called as an add-on,
        /// then index lists by content, then the add-on sets of both objects.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item,
                                        Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null)
                return false;
            
            if (!(item is IfcIndexedTriangleTextureMap c))
                return false;
            
            if (!ImportDeepComparison.DeepEquals(Database, Maps, thisAddOns, c.Database, c.Maps, itemAddOns))
                return false;
            // Left out for add-ons because the host that leads here is already being compared.
            if (!callAsAddOn && !ImportDeepComparison.DeepEquals(Database, MappedTo, thisAddOns, c.Database, c.MappedTo, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, TexCoords, thisAddOns, c.Database, c.TexCoords, itemAddOns))
                return false;
            if (!TexCoordIndex.ContentEquals(c.TexCoordIndex))
                return false;
            
            List<IfcId> list, addOn;
            list = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out addOn) ? addOn : null;
            
            List<IfcId> itemList, itemAddOn;
            itemList = itemAddOns != null && itemAddOns.TryGetValue(c.IfcId, out itemAddOn) ? itemAddOn : null;

            return SharedDeepComparison.DeepEqualsExpressSet(Database, list, thisAddOns, c.Database, itemList, itemAddOns,
                true);
        }
    }
}
