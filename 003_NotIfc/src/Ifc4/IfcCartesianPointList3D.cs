/*
 * Holds one 3D point-list entity, whose only attribute is a nested list of doubles, and handles
 * its parsing, writing, deduplicated creation and copying between databases. The public
 * constructor registers the item at once, while the private one leaves registration to the caller
 * and also builds lookup probes. Spawn and SpawnDeepCopyTo both hash the coordinates, ask the
 * target database for items with that hash and reuse a match before creating a new item at the
 * next free id. Deep copies record every mapped id in a shared dictionary and carry add-ons over
 * only to newly created items.
 */
using System.Linq;
using System.Collections.Generic;
using Obtevia;

namespace NotIfc.Ifc4
{
    public sealed class IfcCartesianPointList3D : IfcCartesianPointList
    {
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcCartesianPointList3D;
        }
        
        /// <summary>
        /// Each inner collection is one point's coordinates; the Entry also records whether the
        /// attribute is set, as the parse fallback uses DataEntry.Null.
        /// </summary>
        public readonly Entry<System.Collections.ObjectModel.ReadOnlyCollection<System.Collections.ObjectModel.ReadOnlyCollection<double>>> CoordList;
        
        /// <summary>
        /// Computes the content hash and registers the item in its database during construction, so
        /// it must not be added a second time.
        /// </summary>
        public IfcCartesianPointList3D(IfcDatabase database, IfcId id, Entry<System.Collections.ObjectModel.ReadOnlyCollection<System.Collections.ObjectModel.ReadOnlyCollection<double>>> coordList_1)
            : this(database, id, coordList_1, ComputeContentHash(coordList_1))
        {
            this.AddToDatabase();
        }
        
        /// <summary>
        /// Leaves the item unregistered, so it works for probes with a null database and IfcId.Null
        /// and for items added explicitly afterwards.
        /// </summary>
        private IfcCartesianPointList3D(IfcDatabase database, IfcId id, Entry<System.Collections.ObjectModel.ReadOnlyCollection<System.Collections.ObjectModel.ReadOnlyCollection<double>>> coordList_1, uint contentHash)
            : base(database, id, contentHash)
        {
            this.CoordList = coordList_1;
        }
        
        /// <summary>
        /// Reuses a stored item with equal content when one exists, otherwise creates and registers
        /// a new item.
        /// </summary>
        public static IfcCartesianPointList3D Spawn(IfcDatabase db, Entry<System.Collections.ObjectModel.ReadOnlyCollection<System.Collections.ObjectModel.ReadOnlyCollection<double>>> coordList_1)
        {
            uint contentHash = IfcCartesianPointList3D.ComputeContentHash(coordList_1);
            // The probe only carries the hash and coordinates for the lookup and is never added to
            // a database.
            IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcCartesianPointList3D(null, IfcId.Null, coordList_1, contentHash));
            if (existing != null) {
                // Of several matches the smallest id is returned; matches at 30 and 18 return the
                // item at 18.
                return (IfcCartesianPointList3D) db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            }
            // The new id is one above the current maximum, e.g. 41 when the largest id is 40.
            var created = new IfcCartesianPointList3D(db, new IfcId(db.MaxIfcId()+1), coordList_1, contentHash);
            created.AddToDatabase();
            return created;
        }
        
        /// <summary>
        /// Parses the first argument, using "$" when the list is empty. A parse failure reports an
        /// error and falls back to an unset entry with an empty collection; the item is still built
        /// and registered, and the bool tells the caller whether parsing succeeded.
        /// </summary>
        public static (bool,IfcBase) TryCartesianPointList3DFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            bool ok = true;
            string arg = (0 < data.Count) ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(arg, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<System.Collections.ObjectModel.ReadOnlyCollection<double>>> CoordList_tried)) {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcCartesianPointList3D " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> from " + arg);
                CoordList_tried = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<System.Collections.ObjectModel.ReadOnlyCollection<double>>>(DataEntry.Null, ImportIO.EmptyDoubleCollectionCollection);
            }
            return (ok, new IfcCartesianPointList3D(database, id, CoordList_tried));
        }

        /// <summary>
        /// Writes the STEP-style line: the id, "= IFCCARTESIANPOINTLIST3D(", the coordinate list,
        /// then ");".
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCCARTESIANPOINTLIST3D("
                 + ImportIO.ToIfcString(CoordList)
                 + ");";
        }
        
        /// <summary>
        /// Coordinates are plain numbers, so there are no referenced entities.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }
        
        /// <summary>
        /// The copy gets the id IfcIdCopy gives for this id and map and is registered in the other
        /// database by the public constructor.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var ibCopy_0000 = SharedExtensions.IfcIdCopy(IfcId, map);
            var created = new IfcCartesianPointList3D(other, ibCopy_0000, CoordList);
        }
        
        /// <summary>
        /// Returns at once when map already contains this id, so each source item is copied at most
        /// once per map.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(IfcId)) {
                uint contentHash = IfcCartesianPointList3D.ComputeContentHash(CoordList);
                IEnumerable<IfcId> existing = target.ExistingIfcId(new IfcCartesianPointList3D(null, IfcId.Null, CoordList, contentHash));
                if (existing != null) {
                    // Hash-matching candidates are checked in ascending id order, and only a
                    // deep-equal one, add-ons included, is reused.
                    foreach (IfcId canId in existing.OrderBy(x => x.Id)) {
                        var candidate = (IfcCartesianPointList3D) target.GetObject(canId);
                        if (DeepEquals(thisAddOns, candidate, targetAddOns, false)) {
                            map.Add(IfcId, canId); return;
                        }
                    }
                }

                // Without a match a new item takes the next free id, and its mapping is stored
                // before its add-ons are copied.
                var created = new IfcCartesianPointList3D(target, new IfcId(target.MaxIfcId()+1), CoordList, contentHash);
                created.AddToDatabase();
                map.Add(IfcId, created.IfcId);

                // Add-ons are copied only for a newly created item, since a reused candidate
                // already matched them through DeepEquals.
                if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addList) && addList != null) {
                    foreach (var ch in addList.Select(id => Database.GetObject(id)).Where(x => x != null)) {
                        ch.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, created.IfcId);
                    }
                }
            }
        }

        /// <summary>
        /// Nothing is added when this item is spawned as an add-on.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }
        
        /// <summary>
        /// Data equality falls back to content equality: same type and equal coordinates.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        
        public override bool SameContent(IIfcBase item)
        {
            if (item != null && item is IfcCartesianPointList3D candidate) {
                return CoordList.ContentEquals(candidate.CoordList);
            }
            return false;
        }
            
        /// <summary>
        /// CRC32 of the coordinate entry; items with equal coordinates get equal hashes, which the
        /// lookups in Spawn and SpawnDeepCopyTo use.
        /// </summary>
        private static uint ComputeContentHash(Entry<System.Collections.ObjectModel.ReadOnlyCollection<System.Collections.ObjectModel.ReadOnlyCollection<double>>> coordList_1)
        {
            Obtevia.Crc32 crc = new Obtevia.Crc32();
            crc.Add(coordList_1);
            return crc.Inverse;
        }

        /// <summary>
        /// This type is never an add-on of another item.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Hashes the coordinates together with this item's add-on set; without a dictionary or an
        /// entry for this id the set is null.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            crc.Add(CoordList);
            crc.Add(Database.DeepHashExpressSet(addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> val_0) ? val_0 : null, addOns, callAsAddOn: true));
            return crc.Inverse;
        }

        /// <summary>
        /// Requires the same type, equal coordinate content and equal add-on sets, each found under
        /// its own item's id in its own dictionary.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (item is IfcCartesianPointList3D p && CoordList.ContentEquals(p.CoordList)
                && Database.DeepEqualsExpressSet(thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisAddList_0) ? thisAddList_0 : null, thisAddOns, p.Database, itemAddOns != null && itemAddOns.TryGetValue(p.IfcId, out List<IfcId> itemAddList_0) ? itemAddList_0 : null, itemAddOns, callAsAddOn: true)) return true;
            return false;
        }
    }
}
