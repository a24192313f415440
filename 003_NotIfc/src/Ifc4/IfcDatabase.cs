/*
 * Typed IFC4 front end over IfcDataStorage: it casts stored objects and bucket numbers to IfcBase
 * and IfcClassId, counts objects per class or class range, and stores strings as ObteviaString
 * objects. It also runs a clean-up that removes unreferenced objects and merges duplicates.
 * CleanUp repeats CleanUpCycle under one shared comparison cache until a cycle removes nothing.
 * Only the first cycle calls CleanReferences. Every cycle removes the duplicates found by
 * FindDuplicatesInBucket and re-adds the objects that pointed at them through AddCopyTo with the
 * replacement map. It also refills the caller's class set with the classes of those objects for
 * the next round.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    public class IfcDatabase : IfcDataStorage
    {
        public override IfcVersion MajorVersion => IfcVersion.IFC4;


        public IfcDatabase(BucketVersion bucketVersion) : base(bucketVersion)
        {
        }

        public IfcClassId GetClassId(IfcId ifcId)
        {
            return (IfcClassId) GetClassNr(ifcId);
        }

        /// <summary>
        /// Returns null when the guid has no id, when that id is null, or when the stored object is
        /// not an IfcBase, because the as-cast yields null.
        /// </summary>
        public IfcBase GetObject(QGuid guid)
        {
            var ifcId = GetIfcIdForGuid(guid);
            if (ifcId == null || ifcId.Value.IsNull) return null;
            return base.GetObject(ifcId.Value) as IfcBase;
        }

        /// <summary>
        /// Unlike the guid overload, this hard cast throws if the stored object is not an IfcBase.
        /// </summary>
        public IfcBase GetObject(IfcId ifcId)
        {
            return (IfcBase) base.GetObject(ifcId);
        }

        public void AddObject(IfcBase item)
        {
            base.AddObject(item);
        }

        public IEnumerable<IfcBase> GetAllEntities()
        {
            return GetBucketRange(new ValueTuple<ushort, ushort>(340, 1116)).Select(item => (IfcBase) item);
        }

        public IEnumerable<IfcBase> GetAllEntitiesOfType(IfcClassId classId)
        {
            return GetBucketRange(ClassIdBounds.GetRange(classId)).Select(item => (IfcBase) item);
        }

        public IEnumerable<IfcBase> GetSingleBucket(IfcClassId classId)
        {
            return base.GetSingleBucket((ushort) classId).Select(item => (IfcBase) item);
        }

        public override IfcId InsertString(string data)
        {
            return ObteviaString.Spawn(this, data).IfcId;
        }

        /// <summary>
        /// Returns null both when the id resolves to nothing and when it resolves to an object of
        /// another class.
        /// </summary>
        public string GetString(IfcId id)
        {
            IfcBase obj = GetObject(id);
            if (obj == null || obj.ClassId() != IfcClassId.ObteviaString)
                return null;
            return ((ObteviaString) obj).Value;
        }

        public bool ContainsString(IfcId id)
        {
            IfcBase obj = GetObject(id);
            return obj != null && obj.ClassId() == IfcClassId.ObteviaString;
        }

        public override IEnumerable<ushort> BucketsForAddOnInfo()
        {
            return AddOnInfo.IsAddOn.Select(x => (ushort) x);
        }

        public override IEnumerable<ushort> BucketsForCompressGuidBranching()
        {
            var (ifcTypeObject, nextToPropertyDef) = ClassIdBounds.GetRange(IfcClassId.IfcTypeObject);
            var (propertyDef, nextAfterPropertyDef) =
                ClassIdBounds.GetRange(IfcClassId.IfcPropertyDefinition);
            // Each bound pair is half-open: a range of (5, 8) yields buckets 5, 6 and 7. Union
            // drops any bucket that appears in both ranges.
            return Enumerable.Range(ifcTypeObject, nextToPropertyDef - ifcTypeObject)
                .Union(Enumerable.Range(propertyDef, nextAfterPropertyDef - propertyDef))
                .Select(x => (ushort) x);
        }

        public override string BucketName(ushort classNr)
        {
            return ((IfcClassId) classNr).ToString();
        }

        public int GetCountSingle(IfcClassId classId)
        {
            return GetCountSingleBucket((ushort) classId);
        }

        public int GetCountAll(IfcClassId classId)
        {
            var (classNr, afterNr) = ClassIdBounds.GetRange(classId);
            int result = 0;
            // Sums a half-open range, e.g. bounds (10, 13) add the counts of buckets 10, 11 and
            // 12, so the class and every class numbered inside its range are counted.
            for (ushort i = classNr; i < afterNr; i++)
            {
                result += GetCountSingleBucket(i);
            }

            return result;
        }

        public uint CleanUp(HashSet<IfcClassId> startingClassIds)
        {
            // Not a copy: CleanUpCycle clears and refills this set, so the caller's set ends up
            // changed.
            var toEvaluate = startingClassIds;
            uint newRemoved;
            uint removed = 0;
            uint count = 0;
            using (var cache = new SharedDeepComparison.EnableCache())
            {
                do
                {
                    // Only the first cycle (count 0) removes unreferenced objects; later cycles
                    // only merge duplicates in the classes the previous cycle touched. The loop
                    // stops after the first cycle that removes nothing.
                    newRemoved = CleanUpCycle(toEvaluate, cache, count == 0);
                    removed += newRemoved;
                    count++;

                    Obtevia.Messages.Handle(Messages.Type.Info,
                        $"----------------- End of clean-up cycle {count}; removed: {newRemoved} ------------------");
                    System.Console.WriteLine(
                        $"----------------- End of clean-up cycle {count}; removed: {newRemoved} ------------------");
                } while (newRemoved != 0);
            }

            return removed;
        }

        public HashSet<IfcId> GetAllReferences()
        {
            var references = new HashSet<IfcId>();
            foreach (var item in GetAllEntities())
            {
                references.UnionWith(item.ReferencedIfcIds());
            }

            // Adds references held by objects in buckets 210 up to 340 that the first pass found
            // referenced; it runs once, so it reaches only one step past the first set.
            foreach (var item in GetBucketRange(new ValueTuple<ushort, ushort>(210, 340)).Select(item => (IfcBase) item)
                .Where(x => references.Contains(x.IfcId)))
            {
                references.UnionWith(item.ReferencedIfcIds());
            }

            return references;
        }

        public uint CleanUpCycle(HashSet<IfcClassId> toEvaluate, SharedDeepComparison.EnableCache cache,
            bool removeReferences = true)
        {
            uint removed = 0;
            if (removeReferences)
                removed = CleanReferences(toEvaluate, removed);

            // FindDuplicatesInBucket fills this map; its keys are the ids removed below, and the
            // whole map is later handed to AddCopyTo as the id mapping.
            Dictionary<IfcId, IfcId> replacements = new Dictionary<IfcId, IfcId>();
            var acquaintances = GetAddOns();
            foreach (var sorted in toEvaluate)
            {
                var number = (ushort) sorted;
                FindDuplicatesInBucket(number, acquaintances, replacements, cache);
            }

            removed += (uint) replacements.Count;
            foreach (var duplicate in replacements.Keys)
            {
                RemoveObject(duplicate);
            }

            toEvaluate.Clear();
            // ToList snapshots every bucket first, since AddCopyTo adds objects to this database
            // during the loop.
            foreach (var item in GetBucketRange(new ValueTuple<ushort, ushort>(0, 1116)).Select(item => (IfcBase) item)
                .ToList())
            {
                // An object that pointed at a removed duplicate is re-added through AddCopyTo with
                // the replacement map. Its class is queued so the next cycle checks that class for
                // duplicates again.
                if (item.ReferencedIfcIds().Any(id => replacements.ContainsKey(id)))
                {
                    // Every key was removed above, so meeting one here means removal did not take
                    // effect, and the cycle stops with an exception.
                    if (replacements.ContainsKey(item.IfcId))
                        throw new Exception("All entities in replacements have been removed?");
                    item.AddCopyTo(replacements, this);
                    toEvaluate.Add(item.ClassId());
                }
            }

            return removed;
        }

        public HashSet<IfcClassId> GetGeometryClassIds()
        {
            List<IfcClassId> classes = new List<IfcClassId>
            {
                IfcClassId.IfcGeometricRepresentationSubContext, //508
                IfcClassId.IfcGeometricRepresentationContext, //509
                IfcClassId.IfcProductDefinitionShape, //510
                IfcClassId.IfcShapeRepresentation, //519
            };
            IEnumerable<int> numbers = Enumerable.Empty<int>();
            foreach (var cls in classes)
            {
                var (itemClassId, greaterId) = ClassIdBounds.GetRange(cls);
                numbers = numbers.Union(Enumerable.Range(itemClassId, greaterId - itemClassId));
            }

            return new HashSet<IfcClassId>(numbers.Select(x => (IfcClassId) (ushort) x));
        }

        public HashSet<IfcClassId> GetAllClassIds()
        {
            // Enumerable.Range(0, 1116) yields class numbers 0 through 1115.
            return new HashSet<IfcClassId>(Enumerable.Range(0, 1116).Select(x => (IfcClassId) (ushort) x));
        }

        /// <summary>
        /// Adds its own removals to the count passed in and returns the sum.
        /// </summary>
        private uint CleanReferences(HashSet<IfcClassId> toEvaluate, uint removed)
        {
            // References are gathered once, before any removal here, so removals made in this call
            // do not change which ids count as referenced.
            HashSet<IfcId> referencedIds = GetAllReferences();
            foreach (var sorted in toEvaluate)
            {
                if (ImportIO.IsAKindOf(sorted, IfcClassId.IfcProductRepresentation))
                {
                    //skip; these might be referenced by ifcmaterialrepresentationassociations, and won't get a reference
                    continue;
                }

                if (ImportIO.IsAKindOf(sorted, IfcClassId.IfcRelationship))
                {
                    foreach (var item in GetSingleBucket(sorted).Select(x => (IfcRelationship) x).ToArray())
                    {
                        // A relationship whose relating object has class number 0 is removed whole
                        // and counted.
                        if (GetClassNr(item.GetRelatingObjectId()) == 0)
                        {
                            RemoveObject(item.IfcId);
                            removed++;
                            continue;
                        }

                        // Related ids of class number 0 go to RespawnRelationship; a removal is
                        // counted only when it returns a non-null id whose IsNull is true.
                        var relatedToRemove =
                            new HashSet<IfcId>(item.GetRelatedObjectIds().Where(id => GetClassNr(id) == 0));
                        if (relatedToRemove.Count != 0)
                        {
                            var replacement = item.RespawnRelationship(relatedToRemove);
                            if (replacement != null && replacement.Value.IsNull)
                                removed++;
                        }
                    }
                }
                else
                {
                    // ToArray snapshots the bucket so RemoveObject does not change the sequence
                    // being enumerated. An object is kept when some object references it or when
                    // its AddOnTo lists anything.
                    foreach (var item in GetSingleBucket(sorted).ToArray())
                    {
                        if (!referencedIds.Contains(item.IfcId) && !item.AddOnTo().Any())
                        {
                            RemoveObject(item.IfcId);
                            removed++;
                        }
                    }
                }
            }

            return removed;
        }
    }
}
