/*
 * Stores IFC objects keyed by IfcId in per-class buckets, with an extra index from GUID to IfcId
 * for entities that carry one, and tracks the highest positive entity id and the lowest negative
 * inline id seen. AddObject always removes any object with the same id first, then files the item
 * under its class number, creating a bucket whose kind depends on BucketVersion and inline-ness,
 * and registers its GUID. RemoveObject undoes all three indexes and drops a bucket once it is
 * empty. Compress and CompressGuidBranching group items whose DeepWrap keys match, keep one
 * representative per group, remove the rest and rewrite references in every remaining object
 * through Update. Derived classes choose which buckets supply add-on links and which are
 * branch-compressed.
 */
using Obtevia;
using static NotIfc.SharedDeepComparison;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc
{
    // shared functions in IfcDataStorageWrite and IfcDataStorageRead
    public abstract class IfcDataStorage : IEquatable<IfcDataStorage>
    {
        /// <summary>
        /// Fixed at construction; decides which bucket kind SpawnBucket creates and which of
        /// ExistingIfcId and Compress may be called.
        /// </summary>
        public readonly BucketVersion BucketVersion;
        /// <summary>
        /// Only raised by AddObject and never lowered by RemoveObject, so it can exceed the largest
        /// id still stored; stays 0 until a positive non-inline id arrives.
        /// </summary>
        private int _maxPositiveIfcId;   // when non-inline data was inserted
        private int _minNegativeIfcId;   // when inline data was inserted

        /// <summary>
        /// Every id present here must also be in the bucket for its class number; RemoveObject
        /// throws if the two disagree.
        /// </summary>
        private Dictionary<IfcId, ushort> _locations; // IfcId to bucket number
        private Dictionary<ushort, IBucket> _buckets; // bucket number to bucket, e.g. "IfcWall" -> bucket with all walls
        /// <summary>
        /// Holds the first id registered for each GUID; AddObject throws when a different id claims
        /// a GUID already held here.
        /// </summary>
        private Dictionary<QGuid, IfcId> _guidToIfcId; // the GlobalIds of entities are kept here for quicker search when doing inserts


        public abstract IfcVersion MajorVersion { get; }

        // implemented in derived classes
        public abstract IfcId InsertString(string data);
        public abstract IEnumerable<ushort> BucketsForAddOnInfo();
        public abstract IEnumerable<ushort> BucketsForCompressGuidBranching();
        public abstract string BucketName(ushort classNr);

        public int MaxIfcId() { return _maxPositiveIfcId; }
        public int MinIfcId() { return _minNegativeIfcId; }

        protected IfcDataStorage(BucketVersion bucketVersion)
        {
            BucketVersion = bucketVersion;
            _maxPositiveIfcId = 0;
            _minNegativeIfcId = 0;

            _locations = new Dictionary<IfcId, ushort>();
            _buckets = new Dictionary<ushort, IBucket>();
            _guidToIfcId = new Dictionary<QGuid, IfcId>();
        }

        /// <summary>
        /// Returns null for a GUID that no stored object registered.
        /// </summary>
        public IfcId? GetIfcIdForGuid(QGuid guid)
        {
            if (_guidToIfcId.TryGetValue(guid, out var result)) {
                return result;
            }
            return null;
        }

        /// <summary>
        /// Draws new GUIDs until one is absent from the index, so uniqueness is only checked
        /// against objects currently stored.
        /// </summary>
        public QGuid SpawnGuid()
        {
            QGuid guid;
            do {
                guid = new QGuid(Guid.NewGuid());
            } while (_guidToIfcId.ContainsKey(guid));
            return guid;
        }

        /// <summary>
        /// Returns 0 both for a null id and for an id that is not stored, so callers cannot tell
        /// these cases apart.
        /// </summary>
        protected ushort GetClassNr(IfcId ifcId)
        {
            if (ifcId.IsNull)
                return 0; // = null (not a real class number)
            return _locations.TryGetValue(ifcId, out ushort num) ? num : (ushort)0;
        }

        public IIfcBase? GetObject(IfcId ifcId)
        {
            if (ifcId.IsNull)
                return null;
            if (_locations.TryGetValue(ifcId, out ushort bucketId))
                return _buckets[bucketId].Get(ifcId);
            else
                return null;
        }

        protected int GetCountSingleBucket(ushort classNr)
        {
            if (_buckets.TryGetValue(classNr, out IBucket obj))
                return obj.Size();
            return 0;
        }

        /// <summary>
        /// Called only when a class number has no bucket yet, so the first item of a class fixes
        /// the bucket kind for all later items. Inline items get a reverse-lookup bucket under
        /// ServerCompressable, ClientEditable and FileRead; entities get one only under
        /// ServerCompressable, or under ClientEditable when that first item has no GUID.
        /// </summary>
        private IBucket SpawnBucket(IIfcBase item)
        {
            if (item is IIfcInline) {
                switch (BucketVersion) {
                case BucketVersion.ServerCompressable:
                case BucketVersion.ClientEditable: // ClientEditable is used on server for IfcOwnerHistory, IfcMaterialLayers, IfcClassificationReferences...
                case BucketVersion.FileRead:
                    return new InlineWithReverseBucket(item);
                default: // in all cases, but especially for ReadOnly buckets
                    return new NoReverseBucket(item);
                }
            } else {
                switch (BucketVersion) {
                case BucketVersion.ServerCompressable:
                    return new EntityAllReverseBucket(item);
                case BucketVersion.ClientEditable:
                    if (item.GetGuid().HasValue)
                        return new NoReverseBucket(item);
                    else
                        return new EntitySingleReverseBucket(item);

                case BucketVersion.ReadOnly:
                case BucketVersion.FileRead:
                default: // in all cases, but especially for ReadOnly buckets
                    return new NoReverseBucket(item);
                }
            }
        }

        /// <summary>
        /// Removing first makes re-adding an id a replacement: without it, an id re-added under a
        /// different class would stay in its old bucket and keep its old GUID mapping.
        /// </summary>
        protected void AddObject(IIfcBase item)
        {
            IfcId ifcId = item.GetIfcId();
            RemoveObject(ifcId);

            ushort classNr = item.GetClassNr();
            _locations[ifcId] = classNr;
            // A newly spawned bucket receives the item only through its constructor; Add is not
            // called for it.
            if (_buckets.TryGetValue(classNr, out IBucket obj))
                obj.Add(item);
            else
                _buckets.Add(classNr, SpawnBucket(item));

            QGuid? guid = item.GetGuid();
            if (guid.HasValue) {
                // Re-adding the same id with the same GUID passes, because RemoveObject above
                // already dropped this id's mapping and the else branch registers it again.
                if (_guidToIfcId.TryGetValue(guid.Value, out IfcId existingIfcId)) {
                    if (existingIfcId != ifcId)
                        throw new Exception("Duplicate GUIDs: " + guid.Value.IfcGuid + " is already associated with " + ImportIO.ToIfcString(existingIfcId)
                            + " and can hence not be associated with " + ImportIO.ToIfcString(ifcId));
                } else {
                    _guidToIfcId[guid.Value] = ifcId;
                }
            }

            // Example: inline ids -5 then -3 leave the minimum at -5; entity ids 10 then 7 leave
            // the maximum at 10.
            if (item is IIfcInline) {
                if (ifcId.Id < _minNegativeIfcId)
                    _minNegativeIfcId = ifcId.Id;
            }
            else {
                if (ifcId.Id > _maxPositiveIfcId)
                    _maxPositiveIfcId = ifcId.Id;
            }
        }

        /// <returns>true if the object has been removed (can also return true even if the object was already gone)</returns>
        public bool RemoveObject(IfcId ifcId)
        {
            if (_locations.TryGetValue(ifcId, out ushort bucketId)) {
                IBucket bucket = _buckets[bucketId];
                IIfcBase obj = bucket.Get(ifcId);
                bool success = bucket.Remove(ifcId);
                // The item is fetched before removal so its GUID can still be read; a missing item
                // or failed removal means the indexes are out of step and throws.
                if (obj == null || !success) throw new ArgumentException("Expected bucket " + bucketId +
                    " to contain" + ImportIO.ToIfcString(ifcId));

                QGuid? guid = obj.GetGuid();
                // The GUID mapping is dropped only when it points to this id, so a GUID registered
                // by another id stays intact.
                if (guid.HasValue && _guidToIfcId.TryGetValue(guid.Value, out IfcId otherIfcId) && otherIfcId == ifcId)
                    _guidToIfcId.Remove(guid.Value);

                // Equals relies on no empty bucket remaining and throws if one is found.
                if (bucket.Size() == 0)
                    _buckets.Remove(bucketId); // if bucket is empty, delete the bucket...

                _locations.Remove(ifcId);
                return true;
            } else {
                return false;
            }
        }

        // Used to create response messages
        protected IEnumerable<IIfcBase> GetBucketRange((ushort, ushort) range)
        {
            // The range is half-open: (10, 20) yields items of class numbers 10 through 19.
            return _buckets.Where(kvp => range.Item1 <= kvp.Key && kvp.Key < range.Item2).SelectMany(kvp => kvp.Value.Items());
        }

        public IEnumerable<IIfcBase> GetSingleBucket(ushort key)
        {
            if (!_buckets.TryGetValue(key, out IBucket v))
                return Enumerable.Empty<IIfcBase>();
            return v.Items();
        }



        /// <summary>
        /// Returns ids of stored items that the class's reverse bucket reports as matching, or null
        /// when the class has no bucket, the bucket has no reverse lookup, or HasContent yields
        /// null. The three throws match the cases where SpawnBucket would create a NoReverseBucket.
        /// </summary>
        public IEnumerable<IfcId>? ExistingIfcId(IIfcBase item)
        {
            if (BucketVersion == BucketVersion.ReadOnly)
                throw new Exception("Thou shall not call IfcDataStorage.ExistingIfcId if BucketVersion == ReadOnly...");
            if (!(item is IIfcInline) && BucketVersion == BucketVersion.FileRead)
                throw new Exception("Thou shall not call IfcDataStorage.ExistingIfcId for an ENTITY (non-IIfcInline) when BucketVersion == FileRead...");
            if (!(item is IIfcInline) && BucketVersion == BucketVersion.ClientEditable)
                if (item.GetGuid().HasValue)
                    throw new Exception("Thou shall not call IfcDataStorage.ExistingIfcId if BucketVersion == ClientEditable and entity has IfcGloballyUniqueId...");
            if (_buckets.TryGetValue(item.GetClassNr(), out IBucket v))
                if (v is IReverseBucket bucket)
                    return bucket.HasContent(item)?.ToList();
            return null;
        }


        /// <summary>
        /// Inverts add-on links from the buckets the derived class names: if items 40 and 41 both
        /// list 7 in AddOnTo, the result maps 7 to [40, 41].
        /// </summary>
        public Dictionary<IfcId, List<IfcId>> GetAddOns()
        {
            Dictionary<IfcId, List<IfcId>> _addOns = new Dictionary<IfcId, List<IfcId>>();
            foreach (ushort nr in BucketsForAddOnInfo()) {
                foreach (IIfcBase b in GetSingleBucket(nr)) {
                    foreach (IfcId id in b.AddOnTo()) {
                        if (_addOns.TryGetValue(id, out List<IfcId> list))
                            list.Add(b.GetIfcId());
                        else
                            _addOns.Add(id, new List<IfcId> { b.GetIfcId() });
                    }
                }
            }
            return _addOns;
        }


        // General routine for finding duplicates. A list of identical ids is chosen as "the most representative id", and in the
        // follow-up removal all other ids are discarded whereas all references to them are replaced with the representative.
        // => Never call with IfcGuids in the list of ids to be compared!!
        protected void FindDuplicatesInBucket(ushort classNr,
            Dictionary<IfcId, List<IfcId>> addOns, Dictionary<IfcId, IfcId> replacements, EnableCache cache)
        {
            if (_buckets.TryGetValue(classNr, out IBucket bucket)) {
                IEnumerable<IIfcBase> list = bucket.Items();
                // Compressable buckets narrow the scan to the candidate groups reported by
                // Duplicates, flattened back into items; other buckets scan every item.
                if (bucket is ICompressableBucket compressable) {
                    list = compressable.Duplicates().SelectMany(gp1 => gp1.ToList()).Select(k => bucket.Get(k));
                }

                // Create all by Guid and only one by IfcId
                List<IfcId> singleIdBucket = new List<IfcId>();
                Dictionary<QGuid, List<IfcId>> guidBuckets = new Dictionary<QGuid, List<IfcId>>(); // kept separate, since removing elements in collections leads to problems
                foreach (IIfcBase b in list) {
                    IfcId id = b.GetIfcId();
                    QGuid? guid = b.GetGuid();
                    // Items with a GUID are grouped per GUID and all GUID-less items share one
                    // list, so two items with different GUIDs are never merged.
                    if (guid.HasValue) {
                        QGuid guidValue = guid.Value;
                        if (guidBuckets.TryGetValue(guidValue, out List<IfcId> val))
                            val.Add(id);
                        else
                            guidBuckets.Add(guidValue, new List<IfcId> { id });
                    } else
                        singleIdBucket.Add(id);
                }

                // Create the byId by comparing the elements in a bucket
                List<List<IfcId>> endList = guidBuckets.Values.ToList();
                endList.Add(singleIdBucket);
                // Groups of one cannot hold duplicates and are skipped.
                foreach (List<IfcId> il in endList.Where(gp2 => gp2.Count > 1)) {
                    Dictionary<DeepWrap, List<IfcId>> buck2 = new Dictionary<DeepWrap, List<IfcId>>();
                    foreach (IfcId idTmp in il) {
                        IIfcBase item = bucket.Get(idTmp);
                        // Ids whose DeepWrap keys compare equal land in the same list; the add-on
                        // map is passed so add-ons are part of the comparison.
                        DeepWrap dw = cache.DeepWrapCreate(idTmp, item, addOns, false);
                        if (buck2.TryGetValue(dw, out List<IfcId> value))
                            value.Add(idTmp);
                        else
                            buck2.Add(dw, new List<IfcId> { idTmp });
                    }
                    foreach (List<IfcId> value in buck2.Values.Where(vals => vals.Count > 1)) {
                        // Inline groups, judged by the first id, keep the largest id and others
                        // the smallest: inline -8 and -3 keep -3, entities 12 and 5 keep 5.
                        IfcId prefId = value.First().IsInline ? new IfcId(value.Max(x => x.Id)) : new IfcId(value.Min(x => x.Id));
                        // The indexer overwrites, so an id met again in a later group takes that
                        // group's representative.
                        foreach (IfcId id in value.Where(id => id != prefId))
                            replacements[id] = prefId;
                    }
                }
            }
        }

        public void Compress() // iterative test removing elements until there are no elements to remove
        {
            // Only ServerCompressable storages get bucket kinds that Compress is meant for; any
            // other version throws here.
            if (BucketVersion != BucketVersion.ServerCompressable)
                throw new Exception("Thou shall not call IfcDataStorage.Compress unless BucketVersion == ServerCompressable...");
            Dictionary<IfcId, IfcId> replacements = new Dictionary<IfcId, IfcId>();
            // Computed once before looping; Max throws if no bucket exists, so at least one object
            // must be stored.
            ushort max = (ushort)(_buckets.Keys.Max() + 1);
            uint loop = 0;
            for (;;) {
                replacements.Clear();
                // Add-ons and the cache are rebuilt each cycle because the previous cycle's
                // removals and updates change what counts as identical.
                Dictionary<IfcId, List<IfcId>> addOns = GetAddOns();
                using (EnableCache cache = new EnableCache())
                {
                    for (ushort i = 0; i < max; ++i)
                        FindDuplicatesInBucket(i, addOns, replacements, cache);
                }

                // The loop ends on the first pass that finds no duplicates; merging may make
                // further objects identical, which the next pass catches.
                if (replacements.Count == 0)
                    break;
                // Duplicates are removed first, then every survivor has its references redirected
                // to the representatives.
                foreach (IfcId id in replacements.Keys)
                    RemoveObject(id);
                for (ushort i = 0; i < max; ++i)
                    foreach (IIfcBase b in GetSingleBucket(i))
                        b.Update(replacements);
                Messages.Handle(Messages.Type.Info, "Compress cycle " + (++loop) + " removed " + replacements.Count + " objects.");
            }
        }

        /// <summary>
        /// Unlike Compress, runs a single pass without BucketVersion check or GUID grouping, so
        /// objects with different GUIDs can merge; the smallest id in each group is kept.
        /// </summary>
        public void CompressGuidBranching()
        {
            Dictionary<IfcId, List<IfcId>> addOns = GetAddOns();
            Dictionary<IfcId, IfcId> replacements = new Dictionary<IfcId, IfcId>();
            using (EnableCache cache = new EnableCache())
            {
                foreach (ushort classNr in BucketsForCompressGuidBranching()) {
                    Dictionary<DeepWrap, List<IfcId>> buck2 = new Dictionary<DeepWrap, List<IfcId>>();
                    // ToList takes a snapshot of the bucket before grouping.
                    foreach (IIfcBase item in GetSingleBucket(classNr).ToList()) {
                        DeepWrap dw = cache.DeepWrapCreate(item.GetIfcId(), item, addOns, false);
                        if (buck2.TryGetValue(dw, out List<IfcId> value))
                            value.Add(item.GetIfcId());
                        else
                            buck2.Add(dw, new List<IfcId> { item.GetIfcId() });
                    }
                    foreach (List<IfcId> value in buck2.Values.Where(list => list.Count > 1)) {
                        IfcId prefId = new IfcId(value.Min(x => x.Id));
                        foreach (IfcId id in value.Where(x => x != prefId)) {
                            Messages.Handle(Messages.Type.Info, "Removing " + BucketName(classNr) + " "
                                + ImportIO.ToIfcString(id) + " which is completely identical (with add-ons) to "
                                + ImportIO.ToIfcString(prefId) + ".");
                            // Add throws if an id would be replaced twice.
                            replacements.Add(id, prefId);
                        }
                    }
                }
            }
            foreach (IfcId id in replacements.Keys)
                RemoveObject(id);
            // Recomputed after removals, since emptied buckets are gone; Max throws if every
            // bucket was removed.
            ushort max = (ushort)(_buckets.Keys.Max() + 1);
            for (ushort i = 0; i < max; ++i)
                foreach (IIfcBase b in GetSingleBucket(i).ToList())
                    b.Update(replacements);
        }


        // Used in "NotIfcTest/TestMerge"... compares all objects (preferably before they've been updated with address/mask).
        public bool Equals(IfcDataStorage? other)
        {
            // Two storages are equal when the major version, the set of class numbers with their
            // bucket sizes, and the items of each bucket all match.
            if (other == null)
                return false;
            if (object.ReferenceEquals(this, other))
                return true;
            if (MajorVersion != other.MajorVersion)
                return false;
            if (_buckets.Any(kvp => kvp.Value.Size() == 0) || other._buckets.Any(kvp => kvp.Value.Size() == 0))
                throw new Exception("Bucket without items should have been deleted...");
            if (!_buckets.Select(kvp => (kvp.Key, kvp.Value.Size())).OrderBy(x => x.Key)
                .SequenceEqual(other._buckets.Select(kvp => (kvp.Key, kvp.Value.Size())).OrderBy(x => x.Key)))
                return false;
            foreach (ushort key in _buckets.Select(kvp => kvp.Key)) {
                // Items are sorted by IfcId on both sides and compared pairwise with their own
                // equality, so insertion order does not matter.
                if (!_buckets[key].Items().OrderBy(kvp => kvp.GetIfcId())
                    .SequenceEqual(other._buckets[key].Items().OrderBy(kvp => kvp.GetIfcId())))
                    return false;
            }
            return true;
        }

    }
}
