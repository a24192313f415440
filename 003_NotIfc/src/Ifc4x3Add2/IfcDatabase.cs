/*
 * Stores IFC4X3_ADD2 objects in numbered buckets, one per class id, and adds typed lookups, string
 * storage and a clean-up that removes unreferenced and duplicate objects. Class ranges from
 * ClassIdBounds.GetRange are half-open, covering low up to but not including top. CleanUp drives
 * repeated CleanUpCycle calls, and only the first also runs CleanReferences. Each cycle gathers
 * duplicates into a replacement map, removes them, and re-adds through AddCopyTo every object that
 * referred to a removed id. The classes of those objects form the next cycle's work set, and
 * cycles stop once one removes nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4x3Add2
{
    public class IfcDatabase : IfcDataStorage
    {
        public override IfcVersion MajorVersion => IfcVersion.IFC4X3_ADD2;
        public IfcDatabase(BucketVersion bucketVersion) : base(bucketVersion)
        {
        }

        
        public IfcClassId GetClassId(IfcId ifcId) => (IfcClassId) GetClassNr(ifcId);
        /// <summary>
        /// Returns null when the guid maps to no id or to a null id, and when the stored object is
        /// not an IfcBase.
        /// </summary>
        public IfcBase? GetObject(QGuid guid)
            => GetIfcIdForGuid(guid) is { } ifcId && !ifcId.IsNull ? base.GetObject(ifcId) as IfcBase : null;
        public IfcBase? GetObject(IfcId ifcId) => (IfcBase?) base.GetObject(ifcId);
        public void AddObject(IfcBase item) => base.AddObject(item);
        public IEnumerable<IfcBase> GetAllEntities() => GetBucketRange(((ushort) 378, (ushort) 1254)).Select(item => (IfcBase) item);
        public IEnumerable<IfcBase> GetAllEntitiesOfType(IfcClassId classId) => GetBucketRange(ClassIdBounds.GetRange(classId)).Select(item => (IfcBase) item);
        public IEnumerable<IfcBase> GetSingleBucket(IfcClassId classId) => base.GetSingleBucket((ushort)classId).Select(item => (IfcBase) item);

        public override IfcId InsertString(string data) => ObteviaString.Spawn(this, data).IfcId;

        public string? GetString(IfcId id)
        {
            IfcBase? value = GetObject(id);
            // A missing object makes ClassId() null, which differs from ObteviaString, so missing
            // ids and non-string objects both give null.
            return value?.ClassId() != IfcClassId.ObteviaString ? null : ((ObteviaString) value).Value;
        }

        public bool ContainsString(IfcId id)
        {
            IfcBase? value = GetObject(id);
            return value?.ClassId() == IfcClassId.ObteviaString;
        }

        #region ObteviaClean

        public override IEnumerable<ushort> BucketsForAddOnInfo() => AddOnInfo.IsAddOn.Select(x => (ushort) x);

        public override IEnumerable<ushort> BucketsForCompressGuidBranching()
        {
            (ushort lowTypeBucket, ushort topTypeBucket) = ClassIdBounds.GetRange(IfcClassId.IfcTypeObject);
            (ushort lowFactoryBucket, ushort topFactoryBucket) = ClassIdBounds.GetRange(IfcClassId.IfcPropertyDefinition);


            // Union merges the type and property-definition ranges without repeating buckets that
            // lie in both.
            return Enumerable.Range(lowTypeBucket, topTypeBucket - lowTypeBucket)
                .Union(Enumerable.Range(lowFactoryBucket, topFactoryBucket - lowFactoryBucket))
                .Select(x => (ushort) x);
        }

        public override string BucketName(ushort classNr) => ((IfcClassId)classNr).ToString();

        public int GetCountSingle(IfcClassId classId) => GetCountSingleBucket((ushort) classId);
        /// <summary>
        /// Sums every bucket in the class's range, whereas GetCountSingle reads one bucket; for
        /// example, a range (10, 13) adds buckets 10, 11 and 12.
        /// </summary>
        public int GetCountAll(IfcClassId classId)
        {
            (ushort lowBucket, ushort topBucket) = ClassIdBounds.GetRange(classId);
            int count = 0;
            for (ushort bucket = lowBucket; bucket < topBucket; bucket++)
                count += GetCountSingleBucket(bucket);
            return count;
        }

        public HashSet<IfcClassId> GetGeometryClassIds()
        {
            List<IfcClassId> startingTypes = new List<IfcClassId>()
            {
                IfcClassId.IfcProduct,
                IfcClassId.IfcGeometricRepresentationContext,
                IfcClassId.IfcGeometricRepresentationSubContext,
                IfcClassId.IfcConnectionGeometry,
            };

            IEnumerable<int> bucketsToClean = Enumerable.Empty<int>();
            foreach (IfcClassId classId in startingTypes)
            {
                (ushort lowBucket, ushort topBucket) = ClassIdBounds.GetRange(classId);
                bucketsToClean = bucketsToClean.Union(Enumerable.Range(lowBucket, topBucket - lowBucket));
            }

            return new HashSet<IfcClassId>(bucketsToClean
                .Select(x => (IfcClassId) x));
        }

        public uint CleanUp(HashSet<IfcClassId> startingClassIds)
        {
            // toEvaluate is the caller's set itself, so CleanUpCycle clears and refills the set
            // that was passed in; the shared cache lives across all cycles and is disposed on
            // return.
            HashSet<IfcClassId> toEvaluate = startingClassIds;
            using SharedDeepComparison.EnableCache cache = new SharedDeepComparison.EnableCache();

            uint removed = 0;
            uint cycleRemoved;
            uint cycleNr = 0;
            do
            {
                // Only the first cycle removes unreferenced objects; later cycles only search the
                // classes queued by the cycle before.
                cycleRemoved = CleanUpCycle(toEvaluate, cache, cycleNr == 0);
                removed += cycleRemoved;
                cycleNr++;
                Messages.Handle(Messages.Type.Info, $"----------------- End of clean-up cycle {cycleNr}; removed: {cycleRemoved} ------------------");
                Console.WriteLine($"----------------- End of clean-up cycle {cycleNr}; removed: {cycleRemoved} ------------------");
            }
            while (cycleRemoved != 0);
            return removed;
        }

        public HashSet<IfcId> GetAllReferences()
        {
            HashSet<IfcId> references = new HashSet<IfcId>();
            foreach (IfcBase item in GetAllEntities())
                references.UnionWith(item.ReferencedIfcIds());
            // Items in this bucket range add their references only when something already
            // references them. The Where filter reads the growing set, so an item can qualify
            // through one that came earlier in the enumeration.
            foreach (IfcBase relationship in GetBucketRange(((ushort) 246, (ushort) 378)).Select(item => (IfcBase) item).Where(x => references.Contains(x.IfcId)))
                references.UnionWith(relationship.ReferencedIfcIds());
            return references;
        }
        public uint CleanUpCycle(HashSet<IfcClassId> toEvaluate, SharedDeepComparison.EnableCache cache, bool removeReferences = true)
        {
            uint removed = 0;

            if (removeReferences)
                removed = CleanReferences(toEvaluate, removed);

            Dictionary<IfcId, IfcId> replacements = new Dictionary<IfcId, IfcId>();

            Dictionary<IfcId, List<IfcId>> addOns = GetAddOns();
            foreach (IfcClassId classId in toEvaluate)
            {
                ushort bucketNr = (ushort) classId;
                FindDuplicatesInBucket(bucketNr, addOns, replacements, cache);
            }

            // Each replacement key is one duplicate that is about to be removed.
            removed += (uint) replacements.Count;

            foreach (IfcId id in replacements.Keys)
                RemoveObject(id);

            toEvaluate.Clear();
            // ToList takes a snapshot of every bucket first, because AddCopyTo adds objects to
            // this database while the loop runs.
            foreach (IfcBase item in GetBucketRange(((ushort) 0, (ushort) 1254)).Select(item => (IfcBase) item).ToList())
                if (item.ReferencedIfcIds().Any(id => replacements.ContainsKey(id)))
                {
                    // Keys were removed before the snapshot, so a snapshot item that is still a
                    // key stops the clean-up with an exception.
                    if (replacements.ContainsKey(item.IfcId))
                        throw new Exception("All entities in replacements have been removed?");
                    item.AddCopyTo(replacements, this);
                    // The copied object's class is queued for the next cycle's duplicate search.
                    toEvaluate.Add(item.ClassId());
                }

            return removed;
        }

        private uint CleanReferences(HashSet<IfcClassId> toEvaluate, uint removed)
        {
            HashSet<IfcId> references = GetAllReferences();
            foreach (IfcClassId classId in toEvaluate)
            {
                // Classes inside the value-type range are never removed here.
                if ((ushort)classId >= ClassIdBounds.ValueTypesStart && (ushort)classId < ClassIdBounds.ValueTypesEnd)
                    continue;
                if (ImportIO.IsAKindOf(classId, IfcClassId.IfcRelationship))
                {
                    foreach (IfcRelationship item in GetSingleBucket(classId).Select(x => (IfcRelationship) x).ToArray())
                    {
                        // A relationship whose relating object has class number 0 is removed
                        // outright and counted.
                        if (GetClassNr(item.GetRelatingObjectId()) == 0)
                        {
                            RemoveObject(item.IfcId);
                            removed++;
                            continue;
                        }
                        // Collects the related ids whose class number is 0; if there are none, the
                        // relationship is left as it is.
                        HashSet<IfcId> toKeep = new HashSet<IfcId>(item.GetRelatedObjectIds().Where(id => GetClassNr(id) == 0));
                        if (toKeep.Count == 0)
                            continue;
                        // A removal is counted only when RespawnRelationship returns a result
                        // whose IsNull is true.
                        if (item.RespawnRelationship(toKeep) is { } respawn && respawn.IsNull)
                            removed++;
                    }

                    continue;
                }
                foreach (IfcBase item in GetSingleBucket(classId).ToArray())
                {
                    // Other objects are removed when no collected reference points at them and
                    // they are add-ons to nothing.
                    if (!references.Contains(item.IfcId) && !item.AddOnTo().Any())
                    {
                        RemoveObject(item.IfcId);
                        removed++;
                    }
                }
            }

            return removed;
        }
        #endregion
    }
}
