/*
 * Stores a polygonal face with voids as an entity of an IfcDatabase, holding the outer index list
 * from the base class and a nested list of inner index lists. Objects are made four ways: the
 * public constructor registers itself at once, Spawn reuses a content-equal object or allocates a
 * new id, the parser builds one from attribute strings, and the copy methods rebuild it in another
 * database. A Crc32 content hash over both lists goes to the base class and keys the ExistingIfcId
 * lookups. Both attributes are plain integers, so the object references no other entity and hooks
 * onto none; deep comparison adds only the add-on set attached to it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    public sealed class IfcIndexedPolygonalFaceWithVoids : IfcIndexedPolygonalFace
    {
        /// <summary>
        /// Nested integer lists, hashed and compared by content together with CoordIndex.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<ReadOnlyCollection<Int32>>> InnerCoordIndices;

        public override IfcClassId ClassId()
            => IfcClassId.IfcIndexedPolygonalFaceWithVoids;

        /// <summary>
        /// Constructing through this overload registers the object, so it must only get a real
        /// database; probe objects use the private overload instead.
        /// </summary>
        public IfcIndexedPolygonalFaceWithVoids(IfcDatabase database, IfcId id,
            Entry<ReadOnlyCollection<Int32>> coordIndex_1, Entry<ReadOnlyCollection<ReadOnlyCollection<Int32>>> innerCoordIndices_2)
            : this(database, id, coordIndex_1, innerCoordIndices_2, ComputeContentHash(coordIndex_1, innerCoordIndices_2))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Does not register, which lets Spawn and SpawnDeepCopyTo build lookup probes with a null
        /// database and add real objects themselves.
        /// </summary>
        private IfcIndexedPolygonalFaceWithVoids(IfcDatabase database, IfcId id,
            Entry<ReadOnlyCollection<Int32>> coordIndex_1, Entry<ReadOnlyCollection<ReadOnlyCollection<Int32>>> innerCoordIndices_2,
            uint contentHash)
            : base(database, id, coordIndex_1, contentHash)
        {
            InnerCoordIndices = innerCoordIndices_2;
        }

        public static IfcIndexedPolygonalFaceWithVoids Spawn(IfcDatabase db,
            Entry<ReadOnlyCollection<Int32>> coordIndex_1, Entry<ReadOnlyCollection<ReadOnlyCollection<Int32>>> innerCoordIndices_2)
        {
            var hash = ComputeContentHash(coordIndex_1, innerCoordIndices_2);
            // The probe uses a null database and IfcId.Null and is never added; it serves only as
            // the key for the content lookup.
            var ids = db.ExistingIfcId(new IfcIndexedPolygonalFaceWithVoids(null, IfcId.Null,
                coordIndex_1, innerCoordIndices_2 , hash));
            if (ids != null)
            {
                // Among several matches the smallest numeric id wins, e.g. matches 12, 7 and 30
                // give #7, so repeated calls return the same object.
                var lowest = ids.Select(x => x.Id).Min();
                return (IfcIndexedPolygonalFaceWithVoids)db.GetObject(new IfcId(lowest));
            }
            else
            {
                // A fresh id is one past the current maximum, e.g. a maximum of 41 gives #42.
                var obj = new IfcIndexedPolygonalFaceWithVoids(db, new IfcId(db.MaxIfcId() + 1),
                    coordIndex_1, innerCoordIndices_2, hash);
                obj.AddToDatabase();
                return obj;
            }
        }

        /// <summary>
        /// Missing positions read as "$"; a failed parse logs an error, clears state and
        /// substitutes a Null entry with an empty list, so an object is still built and registered
        /// and the caller learns of the failure only from the returned flag.
        /// </summary>
        public static (bool, IfcBase) TryIndexedPolygonalFaceWithVoidsFromIfcString(IfcDatabase database, IfcId id, QGuid c,
            List<String> data)
        {
            bool state = true;
            string arg;

            arg = (0 < data.Count) ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(arg, out Entry<ReadOnlyCollection<int>> coordIndex_1))
            {
                state = false;
                Messages.Handle(Messages.Type.Error, "IfcIndexedPolygonalFaceWithVoids " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<int>> from " + arg);
                coordIndex_1 = new Entry<ReadOnlyCollection<int>>(DataEntry.Null, ImportIO.EmptyInt32Collection);
            }

            arg = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(arg, out Entry<ReadOnlyCollection<ReadOnlyCollection<int>>> innerCoordIndices_2))
            {
                state = false;
                Messages.Handle(Messages.Type.Error, "IfcIndexedPolygonalFaceWithVoids " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<ReadOnlyCollection<int>>> from " + arg);
                innerCoordIndices_2 = new Entry<ReadOnlyCollection<ReadOnlyCollection<int>>>(DataEntry.Null, ImportIO.EmptyInt32CollectionCollection);
            }

            return (state, new IfcIndexedPolygonalFaceWithVoids(database, id,
                coordIndex_1, innerCoordIndices_2));
        }

        /// <summary>
        /// Writes the attributes in the same order the parser reads them: CoordIndex, then
        /// InnerCoordIndices.
        /// </summary>
        public override string ToString()
                                    => ImportIO.ToIfcString(IfcId) + "= IFCINDEXEDPOLYGONALFACEWITHVOIDS("
                    + ImportIO.ToIfcString(CoordIndex) + ","
                    + ImportIO.ToIfcString(InnerCoordIndices)
                           + ");";

        /// <summary>
        /// Yields nothing because both attributes are integer lists, not entity ids.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            yield break;
        }

        /// <summary>
        /// Only the id needs translating through map; the lists are passed unchanged and the public
        /// constructor registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var i0 = IfcId.IfcIdCopy(map);
            new IfcIndexedPolygonalFaceWithVoids(other, i0, 
                    CoordIndex, InnerCoordIndices);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map,
            Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target,
            Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An id already in map was copied or matched earlier, so the call does nothing.
            if (!map.ContainsKey(IfcId))
            {
                var hash = ComputeContentHash(CoordIndex, InnerCoordIndices);
                var possible = target.ExistingIfcId(new IfcIndexedPolygonalFaceWithVoids(null, IfcId.Null,
                    CoordIndex, InnerCoordIndices, hash));

                if (possible != null)
                {
                    // Ascending order makes the lowest matching id win, as in Spawn.
                    foreach (var id in possible.OrderBy(x => x.Id))
                    {
                        var item = (IfcIndexedPolygonalFaceWithVoids)target.GetObject(id);
                        // Candidates agree on the hash but must also agree on content and add-on
                        // sets before they are reused.
                        if (DeepEquals(thisAddOns, item, targetAddOns, false))
                        {
                            map.Add(IfcId, id);
                            return;
                        }
                    }
                }

                var copy = new IfcIndexedPolygonalFaceWithVoids(target, new IfcId(target.MaxIfcId() + 1),
                    CoordIndex, InnerCoordIndices, hash);
                copy.AddToDatabase();
                // The mapping is recorded before the add-ons run, so any lookup of this id in map
                // during their spawning already finds the copy.
                map.Add(IfcId, copy.IfcId);

                if (thisAddOns.TryGetValue(IfcId, out var addOnList))
                {
                    if (addOnList != null)
                    {
                        // Add-on ids that no longer resolve in this database are skipped.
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
        /// Nothing to do, since AddOnTo is empty and this entity never hangs on a host.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map,
                   Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target,
                             Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
            //none
        }

        public override bool SameData(IIfcBase item)
            => SameContent(item);

        /// <summary>
        /// Compares type and both lists by content; ids and databases are ignored.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
                if (item is null)
                    return false;
                if (item is IfcIndexedPolygonalFaceWithVoids c && CoordIndex.ContentEquals(c.CoordIndex) && 
                    InnerCoordIndices.ContentEquals(c.InnerCoordIndices))
                    return true;
            return false;
        }

        /// <summary>
        /// Receives the same inputs as the constructors, so a probe and a stored object with equal
        /// lists hash alike.
        /// </summary>
        private static uint ComputeContentHash(Entry<ReadOnlyCollection<Int32>> 
        coordIndex_1, Entry<ReadOnlyCollection<ReadOnlyCollection<Int32>>> 
        innerCoordIndices_2)
        {
            Crc32 hash = new Crc32();
            hash.Add(coordIndex_1);
            hash.Add(innerCoordIndices_2);
            return hash.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
            => Enumerable.Empty<IfcId>();
        
        /// <summary>
        /// callAsAddOn has no effect here because no attribute points to a host; an id without an
        /// add-on entry hashes a null list.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hash = new Crc32();
            hash.Add(CoordIndex);
            hash.Add(InnerCoordIndices);
            List<IfcId> list, addOn;
            list = addOns != null && addOns.TryGetValue(IfcId, out addOn) ? addOn : null;
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, list, addOns, true));
            return hash.Inverse;
        }
        
        /// <summary>
        /// The cheap list checks run first; after that, each side's add-on list is looked up in its
        /// own dictionary and compared against its own database.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item,
                                        Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null)
                return false;
            
            if (!(item is IfcIndexedPolygonalFaceWithVoids c))
                return false;
            
            if (!CoordIndex.ContentEquals(c.CoordIndex))
                return false;
            if (!InnerCoordIndices.ContentEquals(c.InnerCoordIndices))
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
