/*
 * Holds a 2D transformation operator whose attributes are three entity references and a scale, and
 * handles its parsing, IFC text output, deduplicated creation and copying between databases. The
 * public constructor registers the item, while the protected one only assigns fields, so Spawn,
 * copy code and derived classes can build probes or add items themselves. Shallow equality
 * compares the stored ids directly, whereas DeepHash and DeepEquals follow the references into the
 * referenced entities. A deep copy first spawns the referenced entities into the target, so the
 * hash, the lookup and the new item all use target-side ids.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    public class IfcCartesianTransformationOperator2D : IfcCartesianTransformationOperator
    {
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcCartesianTransformationOperator2D;
        }
        /// <summary>
        /// Computes the content hash from all four attributes and registers the item during
        /// construction, so callers must not add it again.
        /// </summary>
        public IfcCartesianTransformationOperator2D(IfcDatabase database, IfcId id, Entry<IfcId> axis1_1, Entry<IfcId> axis2_2, Entry<IfcId> localOrigin_3, Entry<double> scale_4)
            : this(database, id, axis1_1, axis2_2, localOrigin_3, scale_4, ComputeContentHash(axis1_1, axis2_2, localOrigin_3, scale_4))
        {
            this.AddToDatabase();
        }
        
        /// <summary>
        /// Protected and non-registering, so derived classes and lookup probes can build an
        /// instance without adding it to any database.
        /// </summary>
        protected IfcCartesianTransformationOperator2D(IfcDatabase database, IfcId id, Entry<IfcId> axis1_1, Entry<IfcId> axis2_2, Entry<IfcId> localOrigin_3, Entry<double> scale_4, uint contentHash)
            : base(database, id, axis1_1, axis2_2, localOrigin_3, scale_4, contentHash)
        {
        }
        
        /// <summary>
        /// Returns a stored operator with equal content when one exists, otherwise creates and
        /// registers a new one.
        /// </summary>
        public static IfcCartesianTransformationOperator2D Spawn(IfcDatabase db, Entry<IfcId> axis1_1, Entry<IfcId> axis2_2, Entry<IfcId> localOrigin_3, Entry<double> scale_4)
        {
            uint contentHash = IfcCartesianTransformationOperator2D.ComputeContentHash(axis1_1, axis2_2, localOrigin_3, scale_4);
            // The probe has a null database and IfcId.Null and is only used for the lookup.
            IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcCartesianTransformationOperator2D(null, IfcId.Null, axis1_1, axis2_2, localOrigin_3, scale_4, contentHash));
            if (existing != null) {
                // Several matches resolve to the smallest id, e.g. 9 out of 9 and 14.
                return (IfcCartesianTransformationOperator2D) db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            }
            // New ids follow the current maximum, so the largest id 40 gives 41.
            var created = new IfcCartesianTransformationOperator2D(db, new IfcId(db.MaxIfcId()+1), axis1_1, axis2_2, localOrigin_3, scale_4, contentHash);
            created.AddToDatabase();
            return created;
        }
        
        /// <summary>
        /// Parses up to four positional arguments in the order Axis1, Axis2, LocalOrigin, Scale,
        /// using "$" for any missing position; a two-element list passes "$" for LocalOrigin and
        /// Scale. Each failure reports an error, clears ok and falls back to an unset entry, and
        /// the item is still built and registered.
        /// </summary>
        public static (bool,IfcBase) TryCartesianTransformationOperator2DFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            bool ok = true;
            string arg = (0 < data.Count) ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> Axis1_tried)) {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcCartesianTransformationOperator2D " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
                // An unparsable reference becomes an unset entry holding IfcId.Null, which
                // ReferencedIfcIds then skips.
                Axis1_tried = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            arg = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> Axis2_tried)) {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcCartesianTransformationOperator2D " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
                Axis2_tried = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            arg = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> LocalOrigin_tried)) {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcCartesianTransformationOperator2D " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
                LocalOrigin_tried = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            arg = (3 < data.Count) ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(arg, out Entry<double> Scale_tried)) {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcCartesianTransformationOperator2D " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + arg);
                // An unparsable scale becomes an unset entry with 0.0.
                Scale_tried = new Entry<double>(DataEntry.Null, 0.0);
            }
            return (ok, new IfcCartesianTransformationOperator2D(database, id, Axis1_tried, Axis2_tried, LocalOrigin_tried, Scale_tried));
        }

        /// <summary>
        /// Writes the four attributes comma-separated in the same order the parser reads them, so
        /// the output fits the positional parse.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCCARTESIANTRANSFORMATIONOPERATOR2D("
                 + ImportIO.ToIfcString(Axis1) + ","
                 + ImportIO.ToIfcString(Axis2) + ","
                 + ImportIO.ToIfcString(LocalOrigin) + ","
                 + ImportIO.ToIfcString(Scale)
                 + ");";
        }
        
        /// <summary>
        /// Adds no references of its own beyond those of the base class.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds())
                yield return id;
        }
        
        /// <summary>
        /// Copies with every reference remapped through map by IfcIdCopy, including this item's own
        /// id; Scale is copied unchanged, and the public constructor registers the copy in the
        /// other database.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var ibCopy_0000 = SharedExtensions.IfcIdCopy(IfcId, map);
            var ibCopy_0001 = Axis1.IfcIdCopy(map);
            var ibCopy_0002 = Axis2.IfcIdCopy(map);
            var ibCopy_0003 = LocalOrigin.IfcIdCopy(map);
            var created = new IfcCartesianTransformationOperator2D(other, ibCopy_0000, ibCopy_0001, ibCopy_0002, ibCopy_0003, Scale);
        }
        
        /// <summary>
        /// Returns at once when map already holds this id, so each source item is copied at most
        /// once per map.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(IfcId)) {
                // Referenced entities are spawned into the target first, so the hash and the
                // candidate lookup below use the target-side ids.
                var ibSpawn_0000 = Axis1.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var ibSpawn_0001 = Axis2.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var ibSpawn_0002 = LocalOrigin.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                uint contentHash = IfcCartesianTransformationOperator2D.ComputeContentHash(ibSpawn_0000, ibSpawn_0001, ibSpawn_0002, Scale);
                IEnumerable<IfcId> existing = target.ExistingIfcId(new IfcCartesianTransformationOperator2D(null, IfcId.Null, ibSpawn_0000, ibSpawn_0001, ibSpawn_0002, Scale, contentHash));
                if (existing != null) {
                    // Hash-matching candidates are tried in ascending id order, and only a
                    // deep-equal one, add-ons included, is reused.
                    foreach (IfcId canId in existing.OrderBy(x => x.Id)) {
                        var candidate = (IfcCartesianTransformationOperator2D) target.GetObject(canId);
                        if (DeepEquals(thisAddOns, candidate, targetAddOns, false)) {
                            map.Add(IfcId, canId); return;
                        }
                    }
                }

                // Without a match a new operator takes the next free id, and its mapping is
                // recorded before its add-ons are copied.
                var created = new IfcCartesianTransformationOperator2D(target, new IfcId(target.MaxIfcId()+1), ibSpawn_0000, ibSpawn_0001, ibSpawn_0002, Scale, contentHash);
                created.AddToDatabase();
                map.Add(IfcId, created.IfcId);

                // Add-ons are copied only for a newly created item, because a reused candidate
                // already matched them in DeepEquals.
                if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addList) && addList != null) {
                    foreach (var ch in addList.Select(id => Database.GetObject(id)).Where(x => x != null)) {
                        ch.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, created.IfcId);
                    }
                }
            }
        }

        /// <summary>
        /// Spawning this operator as an add-on of another adds nothing.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }
        
        /// <summary>
        /// Data equality falls back to content equality.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        
        /// <summary>
        /// Compares the stored ids and scale directly, without looking into the referenced
        /// entities. The ClassId check rejects an instance whose ClassId differs, even though the
        /// type test accepts derived classes.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null && item is IfcCartesianTransformationOperator2D candidate) {
                if (IfcClassId.IfcCartesianTransformationOperator2D == candidate.ClassId()
                    && Axis1 == candidate.Axis1
                    && Axis2 == candidate.Axis2
                    && LocalOrigin == candidate.LocalOrigin
                    && Scale == candidate.Scale) return true;
            }
            return false;
        }
            
        /// <summary>
        /// CRC32 over the three reference entries and the scale in attribute order, used to narrow
        /// lookups to candidates with the same hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> axis1_1, Entry<IfcId> axis2_2, Entry<IfcId> localOrigin_3, Entry<double> scale_4)
        {
            Obtevia.Crc32 crc = new Obtevia.Crc32();
            crc.Add(axis1_1);
            crc.Add(axis2_2);
            crc.Add(localOrigin_3);
            crc.Add(scale_4);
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
        /// Unlike the content hash, each reference contributes the deep hash of the entity it
        /// points to, so equal structures in different databases with different ids can hash alike.
        /// The scale and this item's add-on set are then added.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            crc.AddDeepHash(Database, Axis1, addOns);
            crc.AddDeepHash(Database, Axis2, addOns);
            crc.AddDeepHash(Database, LocalOrigin, addOns);
            crc.Add(Scale);
            crc.Add(Database.DeepHashExpressSet(addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> val_0) ? val_0 : null, addOns, callAsAddOn: true));
            return crc.Inverse;
        }

        /// <summary>
        /// Requires the exact class, deep-equal referenced entities compared across the two
        /// databases, an equal scale, and equal add-on sets, each set looked up by its own item's
        /// id.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (item is IfcCartesianTransformationOperator2D p
                && IfcClassId.IfcCartesianTransformationOperator2D == p.ClassId() && Database.DeepEquals(Axis1, thisAddOns, p.Database, p.Axis1, itemAddOns)
                && Database.DeepEquals(Axis2, thisAddOns, p.Database, p.Axis2, itemAddOns)
                && Database.DeepEquals(LocalOrigin, thisAddOns, p.Database, p.LocalOrigin, itemAddOns)
                && Scale == p.Scale
                && Database.DeepEqualsExpressSet(thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisAddList_0) ? thisAddList_0 : null, thisAddOns, p.Database, itemAddOns != null && itemAddOns.TryGetValue(p.IfcId, out List<IfcId> itemAddList_0) ? itemAddList_0 : null, itemAddOns, callAsAddOn: true)) return true;
            return false;
        }
    }
}
