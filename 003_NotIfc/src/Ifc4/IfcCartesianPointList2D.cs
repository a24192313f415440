/*
 * Holds one 2D point-list entity, whose only attribute is a nested list of doubles, and moves it
 * between IFC text, databases and copies. Items are made by parsing, by the registering public
 * constructor, or by Spawn, which first looks for a stored item with the same content. The private
 * constructor skips registration, so the same shape serves as a lookup probe and as a new item
 * added explicitly afterwards. Cross-database copies map ids through a shared dictionary and reuse
 * target items only when they are deep-equal, add-ons included.
 */
using System.Linq;
using System.Collections.Generic;
using Obtevia;

namespace NotIfc.Ifc4
{
    public sealed class IfcCartesianPointList2D : IfcCartesianPointList
    {
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcCartesianPointList2D;
        }
        
        /// <summary>
        /// Each inner collection holds one point's coordinates; the Entry wrapper also tells
        /// whether the value is set, as the parse fallback builds it with DataEntry.Null.
        /// </summary>
        public readonly Entry<System.Collections.ObjectModel.ReadOnlyCollection<System.Collections.ObjectModel.ReadOnlyCollection<double>>> CoordList;
        
        /// <summary>
        /// Computes the content hash from the coordinates and registers the item in its database
        /// during construction, so callers must not add it again.
        /// </summary>
        public IfcCartesianPointList2D(IfcDatabase database, IfcId id, Entry<System.Collections.ObjectModel.ReadOnlyCollection<System.Collections.ObjectModel.ReadOnlyCollection<double>>> coordList_1)
            : this(database, id, coordList_1, ComputeContentHash(coordList_1))
        {
            this.AddToDatabase();
        }
        
        /// <summary>
        /// Does not register the item, which lets it build lookup probes with a null database and
        /// IfcId.Null, or items the caller adds itself.
        /// </summary>
        private IfcCartesianPointList2D(IfcDatabase database, IfcId id, Entry<System.Collections.ObjectModel.ReadOnlyCollection<System.Collections.ObjectModel.ReadOnlyCollection<double>>> coordList_1, uint contentHash)
            : base(database, id, contentHash)
        {
            this.CoordList = coordList_1;
        }
        
        /// <summary>
        /// Returns a stored item with equal content when the database has one; otherwise creates
        /// and registers a new item.
        /// </summary>
        public static IfcCartesianPointList2D Spawn(IfcDatabase db, Entry<System.Collections.ObjectModel.ReadOnlyCollection<System.Collections.ObjectModel.ReadOnlyCollection<double>>> coordList_1)
        {
            uint contentHash = IfcCartesianPointList2D.ComputeContentHash(coordList_1);
            // The probe is never added anywhere; it only carries the hash and coordinates for the
            // lookup.
            IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcCartesianPointList2D(null, IfcId.Null, coordList_1, contentHash));
            if (existing != null) {
                // When several stored items match, the smallest id wins; matches at ids 12 and 7
                // return the item at 7.
                return (IfcCartesianPointList2D) db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            }
            // New ids follow the current maximum, so a database whose largest id is 40 gives the
            // new item 41.
            var created = new IfcCartesianPointList2D(db, new IfcId(db.MaxIfcId()+1), coordList_1, contentHash);
            created.AddToDatabase();
            return created;
        }
        
        /// <summary>
        /// Parses the first data argument, treating a missing one as "$". On failure an error is
        /// reported and an unset entry with an empty collection is used, so an item is still built
        /// and registered; the bool reports whether parsing succeeded.
        /// </summary>
        public static (bool,IfcBase) TryCartesianPointList2DFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            bool ok = true;
            string arg = (0 < data.Count) ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(arg, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<System.Collections.ObjectModel.ReadOnlyCollection<double>>> CoordList_tried)) {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcCartesianPointList2D " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> from " + arg);
                CoordList_tried = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<System.Collections.ObjectModel.ReadOnlyCollection<double>>>(DataEntry.Null, ImportIO.EmptyDoubleCollectionCollection);
            }
            return (ok, new IfcCartesianPointList2D(database, id, CoordList_tried));
        }

        /// <summary>
        /// Writes the STEP-style line: the id, "= IFCCARTESIANPOINTLIST2D(", the coordinate list,
        /// then ");".
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCCARTESIANPOINTLIST2D("
                 + ImportIO.ToIfcString(CoordList)
                 + ");";
        }
        
        /// <summary>
        /// Coordinates are plain numbers, so this item refers to no other entity.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }
        
        /// <summary>
        /// Copies under the id that IfcIdCopy gives for this id and map; the public constructor
        /// registers the copy in the other database.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var ibCopy_0000 = SharedExtensions.IfcIdCopy(IfcId, map);
            var created = new IfcCartesianPointList2D(other, ibCopy_0000, CoordList);
        }
        
        /// <summary>
        /// Does nothing when map already holds this id, so repeated or recursive calls for the same
        /// item copy it at most once.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(IfcId)) {
                uint contentHash = IfcCartesianPointList2D.ComputeContentHash(CoordList);
                IEnumerable<IfcId> existing = target.ExistingIfcId(new IfcCartesianPointList2D(null, IfcId.Null, CoordList, contentHash));
                if (existing != null) {
                    // Candidates with a matching hash are tried in ascending id order, and the
                    // first that is deep-equal, add-ons included, becomes the mapping; a hash
                    // match alone is not enough.
                    foreach (IfcId canId in existing.OrderBy(x => x.Id)) {
                        var candidate = (IfcCartesianPointList2D) target.GetObject(canId);
                        if (DeepEquals(thisAddOns, candidate, targetAddOns, false)) {
                            map.Add(IfcId, canId); return;
                        }
                    }
                }

                // No equal item exists, so a new one is created at the next free id and recorded
                // in map before its add-ons are copied.
                var created = new IfcCartesianPointList2D(target, new IfcId(target.MaxIfcId()+1), CoordList, contentHash);
                created.AddToDatabase();
                map.Add(IfcId, created.IfcId);

                // Add-ons are spawned and hooked onto the new item only here, because a reused
                // candidate already compared equal including its add-ons.
                if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addList) && addList != null) {
                    foreach (var ch in addList.Select(id => Database.GetObject(id)).Where(x => x != null)) {
                        ch.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, created.IfcId);
                    }
                }
            }
        }

        /// <summary>
        /// Spawning this item as an add-on of another adds nothing.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }
        
        /// <summary>
        /// Data equality is content equality here: the same type and equal coordinate content.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        
        public override bool SameContent(IIfcBase item)
        {
            if (item != null && item is IfcCartesianPointList2D candidate) {
                return CoordList.ContentEquals(candidate.CoordList);
            }
            return false;
        }
            
        /// <summary>
        /// CRC32 over the coordinate entry; Spawn and SpawnDeepCopyTo use it to narrow the lookup
        /// to candidates with the same hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<System.Collections.ObjectModel.ReadOnlyCollection<System.Collections.ObjectModel.ReadOnlyCollection<double>>> coordList_1)
        {
            Obtevia.Crc32 crc = new Obtevia.Crc32();
            crc.Add(coordList_1);
            return crc.Inverse;
        }

        /// <summary>
        /// This type is not an add-on of any other item.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Combines the coordinates with the hash of this item's add-on set; a null dictionary or
        /// no entry for this id hashes a null set.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            crc.Add(CoordList);
            crc.Add(Database.DeepHashExpressSet(addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> val_0) ? val_0 : null, addOns, callAsAddOn: true));
            return crc.Inverse;
        }

        /// <summary>
        /// Deep equality needs the same type, equal coordinate content and equal add-on sets, each
        /// set looked up by its own item's id in its own dictionary.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (item is IfcCartesianPointList2D p && CoordList.ContentEquals(p.CoordList)
                && Database.DeepEqualsExpressSet(thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisAddList_0) ? thisAddList_0 : null, thisAddOns, p.Database, itemAddOns != null && itemAddOns.TryGetValue(p.IfcId, out List<IfcId> itemAddList_0) ? itemAddList_0 : null, itemAddOns, callAsAddOn: true)) return true;
            return false;
        }
    }
}
