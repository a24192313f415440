using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
namespace NotIfc.Ifc4
{
    /// <summary>
    /// 12 Ifc4.IfcGeometryResource.IfcPolyline
    /// </summary>
    public sealed class IfcPolyline : IfcBoundedCurve
    {
        /// <summary>
        /// Implements <see cref="IIfcBase.ClassId()"/>.
        /// </summary>
        public override IfcClassId ClassId() => IfcClassId.IfcPolyline;

        /// <summary>
        /// Points holds references to other objects; these are remapped when copying and are listed
        /// by ReferencedIfcIds.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> Points;

        /// <summary>
        /// 12 Ifc4.IfcGeometryResource.IfcPolyline
        /// </summary>
        public IfcPolyline(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> points_1)
                : this(database, id, points_1, ComputeContentHash(points_1)) => AddToDatabase();

        /// <summary>
        /// Used by 'IfcPolyline.Spawn'
        /// </summary>
        private IfcPolyline(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> points_1, UInt32 contentHash) : base(database, id, contentHash)
        {
            Points = points_1;
        }

        /// <summary>
        /// 12 Ifc4.IfcGeometryResource.IfcPolyline Tries to find an existing IfcPolyline, with the same data,
        /// in the database and returns that, otherwise it creates a new one in the database and returns that.
        /// </summary>
        public static IfcPolyline Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> points_1)
        {
            UInt32 hash = ComputeContentHash(points_1);
            // The probe instance uses the private constructor, which does not call AddToDatabase,
            // so the lookup registers nothing.
            IEnumerable<IfcId> existingIds = db.ExistingIfcId(new IfcPolyline(null, IfcId.Null, points_1, hash));
            // When several stored objects match, the lowest id is returned, so repeated calls give
            // the same object.
            if (existingIds != null)
                return (IfcPolyline)db.GetObject(new IfcId(existingIds.Select(x => x.Id).Min()));

            // A new id is one above the current maximum; for example, a highest id of 7 gives 8.
            IfcPolyline instance = new IfcPolyline(db, new IfcId(db.MaxIfcId() + 1), points_1, hash);
            instance.AddToDatabase();
            return instance;
        }

        /// <summary>
        /// 12 Ifc4.IfcGeometryResource.IfcPolyline
        /// </summary>
        public static (bool Success, IfcBase Ifc) TryPolylineFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<String> data)
        {
            System.Boolean success = true;
            String s;
            // A missing argument is read as "$", the unset marker, rather than failing on the
            // index.
            s = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> points_1))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcPolyline " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                // On a parse failure, Points becomes a Null entry with the shared empty
                // collection, and the object is still created with success set to false.
                points_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            return (success, new IfcPolyline(database, id, points_1));
        }

        /// <summary>
        /// 12 Ifc4.IfcGeometryResource.IfcPolyline
        /// </summary>
        public override String ToString()
        {
            String s = ImportIO.ToIfcString(IfcId) + "= IFCPOLYLINE(";
            s += ImportIO.ToIfcString(Points) + ");";
            return s;
        }

        /// <summary>
        /// All the Ifc objects referenced by this object.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Only ids that are actually set are reported; an unset entry and null ids yield
            // nothing.
            if (Points.Data == DataEntry.Value && Points.Value != null)
                foreach (IfcId ifcID in Points.Value.Where(id => !id.IsNull))
                    yield return ifcID;
        }

        /// <summary>
        /// Adds a copy of this object to the other Database, using a map of copied objects
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId ifcId = IfcId.IfcIdCopy(map);
            // Every point must already be in the map before this copy is made.
            var points_1 = Points.IfcIdCopy(map);
            _ = new IfcPolyline(other, ifcId, points_1);
        }

        /// <summary>
        /// Spawns a deep copy of this object into Database
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns,
                                                  IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An already-mapped object is skipped, which keeps shared references shared and avoids
            // adding a duplicate map key.
            if (!map.ContainsKey(IfcId))
            {
                // The points are spawned first, so the hash is computed over target-database ids.
                var points_1 = Points.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                UInt32 hash = ComputeContentHash(points_1);

                IEnumerable<IfcId> existingIds = target.ExistingIfcId(new IfcPolyline(null, IfcId.Null, points_1,
                hash));
                // Hash matches are only candidates. Each is confirmed with a deep comparison, in
                // ascending id order, before it is reused.
                if (existingIds != null)
                    foreach (IfcId exists in existingIds.OrderBy(x => x.Id))
                    {
                        IfcPolyline exist = (IfcPolyline)target.GetObject(exists);
                        if (DeepEquals(thisAddOns, exist, targetAddOns, false))
                        {
                            map.Add(IfcId, exists);
                            return;
                        }
                    }

                IfcPolyline instance = new IfcPolyline(target, new IfcId(target.MaxIfcId() + 1), points_1, hash);
                instance.AddToDatabase();
                // The map entry is added before the add-ons are spawned, so they can resolve their
                // hook.
                map.Add(IfcId, instance.IfcId);
                if (thisAddOns.TryGetValue(IfcId, out List<IfcId> list) && list != null)
                    foreach (IfcBase add in list.Select(id => Database.GetObject(id)).Where(x => x != null))
                        add.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, instance.IfcId);
            }
        }

        /// <summary>
        /// Spawns a this AddOn
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns,
                                        IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        /// <summary>
        /// Compares cached and computed data
        /// </summary>
        public override Boolean SameData(IIfcBase item) => SameContent(item);

        /// <summary>
        /// Compares content, skips comparions of IfcID, the ObjectHistory, and the child content
        /// </summary>
        public override Boolean SameContent(IIfcBase item)
        {
            if (item is IfcPolyline ifc)
                return Points.ContentEquals(ifc.Points);
            else return false;
        }

        /// <summary>
        /// Compute the content hash for the parameters.
        /// </summary>
        private static UInt32 ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> points_1)
        {
            Crc32 crc32 = new Crc32();
            // The hash covers only Points, so it must stay in step with the field list used by
            // SameContent.
            crc32.Add(points_1);
            return crc32.Inverse;
        }

        /// <summary>
        /// Returns an enumeration of Ifc-objects that have 'this' as part of their value.
        /// This Ifc-object is informed when a referenced object is being deleted.
        /// 'this' should not / can not perform any action when a referenced object is being deleted,
        /// the referenced object will not be deleted until all links are removed. In addition the fact
        /// that the referenced object is being delete might not be known to it.
        /// In fact an object cannot be deleted as long as at least one reference exists. A reference
        /// in Ifc can exist either in the referenced object or as part of a link-table. When an entry
        /// in a link-table is deleted the containing object is informed, by calling its
        /// 'ReferencesRemoved(IfcId id)' method.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Calculates a deep hash, covering the entire object tree downwards, used for deep compare / match
        /// </summary>
        public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, Boolean callAsAddOn)
        {
            Crc32 crc32 = new Crc32();
            // Points are hashed by the deep hash of the objects they refer to, not by their ids.
            crc32.AddDeepHash(Database, Points, addOns);
            List<IfcId> list = null;
            if (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> l)) { list = l; }

            // The attached add-ons also feed into the hash; a null list is passed on when there
            // are none.
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, list, addOns, true));
            return crc32.Inverse;
        }

        /// <summary>
        /// Perform a deep equal, comparing the entire object tree downwards.
        /// </summary>
        public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, Boolean callAsAddOn)
        {
            if (item == null) return false;

            if (!(item is IfcPolyline typeIfc)) return false;

            // Points are compared across the two databases by the content of the referenced
            // objects.
            if (!ImportDeepComparison.DeepEquals(Database, Points, thisAddOns, typeIfc.Database, typeIfc.Points, itemAddOns)) return false;

            List<IfcId> incl = null;
            if (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> i)) { incl = i; }

            List<IfcId> itin = null;
            if (itemAddOns != null && itemAddOns.TryGetValue(typeIfc.IfcId, out List<IfcId> ii)) { itin = ii; }

            // The add-on sets are compared last; a missing entry in either dictionary is passed on
            // as null.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, incl, thisAddOns, typeIfc.Database, itin, itemAddOns, true);
        }
    }
}
