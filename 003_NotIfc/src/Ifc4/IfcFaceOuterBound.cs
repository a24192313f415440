/*
 * Defines a face's outer boundary, which holds one referenced bound loop and an orientation flag.
 * The code covers construction, STEP text import and export, copying between databases, and
 * shallow and deep comparison. Objects are deduplicated by a CRC32 content hash: Spawn and
 * SpawnDeepCopyTo build a detached probe with a null database and null id, ask the database for
 * ids with the same hash, and reuse a match before allocating a new id. Deep copying copies the
 * referenced bound first, records the old-to-new id in the shared map, and then replays the source
 * object's add-ons onto the copy.
 */
namespace NotIfc.Ifc4
{
    using NotIfc;
    using Obtevia;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public sealed class IfcFaceOuterBound : IfcFaceBound
    {
        #region StaticMethods
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcFaceOuterBound;
        }
        #endregion
        #region Constructors
        /// <summary>
        /// The public constructor registers the object through AddToDatabase. The private one only
        /// stores fields, so Spawn and SpawnDeepCopyTo can build unregistered probes that have a
        /// null database.
        /// </summary>
        public IfcFaceOuterBound(IfcDatabase database, IfcId id, Entry<IfcId> bound_1, Entry<bool> orientation_2) : this(database, id, bound_1, orientation_2, ComputeContentHash(bound_1, orientation_2)) { AddToDatabase(); }
        private IfcFaceOuterBound(IfcDatabase database, IfcId id, Entry<IfcId> bound_1, Entry<bool> orientation_2, uint contentHash) : base(database, id, bound_1, orientation_2, contentHash) { }
        public static IfcFaceOuterBound Spawn(IfcDatabase db, Entry<IfcId> bound_1, Entry<bool> orientation_2)
        {
            var contentHash = ComputeContentHash(bound_1, orientation_2);
            // The probe is never added to a database; it only carries the hash and fields that
            // ExistingIfcId matches against. If several ids match, the lowest one wins, so matches
            // 7 and 12 give 7.
            var existing = db.ExistingIfcId(new IfcFaceOuterBound(null, IfcId.Null, bound_1, orientation_2, contentHash));
            if (existing != null)
                return (IfcFaceOuterBound)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            // When nothing matches, the new id is one past the current maximum, for example 41
            // when the largest id is 40.
            var result = new IfcFaceOuterBound(db, new IfcId(db.MaxIfcId() + 1), bound_1, orientation_2, contentHash);
            result.AddToDatabase();
            return result;
        }
        [ImportIfcString("FACEOUTERBOUND")]
        public static (bool, IfcBase) TryFaceOuterBoundFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            var parseSuccess = true;
            string dataStr;
            // A missing trailing argument is treated like the STEP null token "$", so a short
            // argument list is read as unset attributes rather than indexing past the list.
            dataStr = (0 < data.Count) ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(dataStr, out Entry<IfcId> bound_1))
            {
                parseSuccess = false;
                Messages.Handle(Messages.Type.Warning, $"IfcFaceOuterBound {id.ToIfcString()} : Cannot parse Entry<IfcId> from {dataStr}");
                // If parsing fails, the attribute falls back to a null entry. The object is still
                // built and registered, and the failure is reported through the first tuple item.
                bound_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataStr = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(dataStr, out Entry<bool> orientation_2))
            {
                parseSuccess = false;
                Messages.Handle(Messages.Type.Warning, $"IfcFaceOuterBound {id.ToIfcString()} : Cannot parse Entry<bool> from {dataStr}");
                orientation_2 = new Entry<bool>(DataEntry.Null, false);
            }
            return (parseSuccess, new IfcFaceOuterBound(database, id, bound_1, orientation_2));
        }
        #endregion
        #region Methods
        public override string ToString()
        {
            return $"{IfcId.ToIfcString()}= {"IFCFACEOUTERBOUND"}({Bound.ToIfcString()},{Orientation.ToIfcString()});";
        }
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }
        /// <summary>
        /// This copy does no deduplication. Ids are translated through map, and the public
        /// constructor registers the copy in other. The orientation holds no reference, so it is
        /// passed unchanged.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var newIfcId = IfcId.IfcIdCopy(map);
            var bound_1 = Bound.IfcIdCopy(map);
            new IfcFaceOuterBound(other, newIfcId, bound_1, Orientation);
        }
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // If this object was already copied in this pass, the method returns, so an object
            // reached through several references is copied once.
            if (map.ContainsKey(IfcId))
                return;
            // The bound is spawned first, so the content hash below is computed from its id in the
            // target database.
            var bound_1 = Bound.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var contentHash = ComputeContentHash(bound_1, Orientation);
            var existing = target.ExistingIfcId(new IfcFaceOuterBound(null, IfcId.Null, bound_1, Orientation, contentHash));
            if (existing != null)
            {
                // Candidates are tried in ascending id order, and only a deep match is reused,
                // because equal content hashes can still hide different referenced objects or
                // add-ons.
                foreach (var id in existing.OrderBy(x => x.Id))
                {
                    var obj = (IfcFaceOuterBound)target.GetObject(id);
                    if (DeepEquals(thisAddOns, obj, targetAddOns, false))
                    {
                        map.Add(IfcId, id);
                        return;
                    }
                }
            }
            var i = new IfcFaceOuterBound(target, new IfcId(target.MaxIfcId() + 1), bound_1, Orientation, contentHash);
            i.AddToDatabase();
            map.Add(IfcId, i.IfcId);
            // Add-ons attached to this object in the source are spawned onto the new copy, with
            // the copy's id as the hook. Add-on ids that no longer resolve to an object are
            // skipped.
            if (thisAddOns.TryGetValue(IfcId, out var addOns))
            {
                if (addOns != null)
                {
                    foreach (var ifcId in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
                    {
                        ifcId.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, i.IfcId);
                    }
                }
            }
        }
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }
        public override bool SameData(IIfcBase item) { return SameContent(item); }
        /// <summary>
        /// This is a shallow comparison: the bound is compared by its id entry, not by the object
        /// it points to.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null || !(item is IfcFaceOuterBound entity))
                return false;
            return
                Bound == entity.Bound &&
                Orientation == entity.Orientation;
        }
        /// <summary>
        /// The fields are hashed in constructor order. Equal content must give an equal value,
        /// because ExistingIfcId finds candidates by this hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> bound_1, Entry<bool> orientation_2)
        {
            var crc = new Crc32();
            ImportIO.Add(crc, bound_1);
            ImportIO.Add(crc, orientation_2);
            return crc.Inverse;
        }
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Unlike the content hash, this follows the bound into the database instead of hashing its
        /// id, then mixes in the hash of this object's add-on list. A null dictionary or a missing
        /// entry is hashed as a null list.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Bound, addOns);
            ImportIO.Add(crc, Orientation);
            List<IfcId> myAddOns;
            myAddOns = addOns != null && addOns.TryGetValue(IfcId, out var o2) ? o2 : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, myAddOns, addOns, true));
            return crc.Inverse;
        }
        /// <summary>
        /// Checks run in the same order as DeepHash: first the bound deeply, each side in its own
        /// database, then the orientation, then the add-on lists. Each side's add-ons are looked up
        /// by its own id in its own dictionary.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            if (!(item is IfcFaceOuterBound value))
                return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Bound, thisAddOns, (IfcDataStorage)value.Database, value.Bound, itemAddOns))
                return false;
            if (Orientation != value.Orientation)
                return false;
            List<IfcId> thisMyAddOns;
            thisMyAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var to1) ? to1 : null;
            List<IfcId> itemMyAddOns;
            itemMyAddOns = itemAddOns != null && itemAddOns.TryGetValue(value.IfcId, out var ao1) ? ao1 : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisMyAddOns, thisAddOns, value.Database, itemMyAddOns, itemAddOns, true);
        }
        #endregion
    }
}
