/*
 * Stores IFC 2x3 entities in numbered class buckets and exposes typed lookups, counts and string
 * storage over the base storage. CleanUp repeatedly runs CleanUpCycle. The first cycle prunes
 * unreferenced entities and dangling relationships of the given classes through CleanReferences.
 * Every cycle then collects duplicates per bucket, removes them and rebuilds each entity that
 * pointed at a removed one, feeding the rebuilt classes into the next cycle until a cycle removes
 * nothing. ToIfc4 builds a separate IFC4 database in three ordered passes: inline values first,
 * then the classes in _earlyConvert, then the remaining buckets in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static NotIfc.SharedDeepComparison;


namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// Fixes the major version to IFC 2x3 and casts the base storage's raw bucket numbers and
    /// objects to IfcClassId and IfcBase.
    /// </summary>
    public class IfcDatabase:
        IfcDataStorage
    {
        public override IfcVersion MajorVersion =>
            IfcVersion.IFC2X3;


        public IfcDatabase(BucketVersion bucketVersion) :
            base(bucketVersion)
        {
        }
        /// <summary>
        /// Casts the stored class number straight to IfcClassId; a number with no enum member still
        /// casts, and BucketName then prints it as digits.
        /// </summary>
        public IfcClassId GetClassId(IfcId ifcId)
        {
            return (IfcClassId)GetClassNr(ifcId);
        }

        //--------------------------------------------------------------------------------

        // Get entities

        public IfcBase GetObject(Obtevia.QGuid guid)
        {
            // A guid with no id, or one mapped to a null id, yields null, and so does a stored
            // object that is not an IfcBase because of the as cast; the IfcId overload below uses
            // a hard cast, which throws InvalidCastException for such an object.
            IfcId? id = GetIfcIdForGuid(guid);
            if (id != null && !id.Value.IsNull)
                return base.GetObject(id.Value) as IfcBase;
            return null;
        }

        public IfcBase GetObject(IfcId ifcId)
        {
            return (IfcBase)base.GetObject(ifcId);
        }

        //--------------------------------------------------------------------------------

        // Insert entity

        public void AddObject(IfcBase item)
        {
            base.AddObject(item);
        }


        //--------------------------------------------------------------------------------

        // Get entities

        public IEnumerable<IfcBase> GetAllEntities()
        {
            return GetBucketRange(((ushort)284, (ushort)937)).
                Select(item => (IfcBase)item);
        }

        public IEnumerable<IfcBase> GetAllEntitiesOfType(IfcClassId classId)
        {
            // Reads every bucket in the range ClassIdBounds gives for the class, while
            // GetSingleBucket reads only the class's own bucket; GetCountAll and GetCountSingle
            // follow the same split.
            return GetBucketRange(ClassIdBounds.GetRange(classId)).
                Select(item => (IfcBase)item);
        }

        public IEnumerable<IfcBase> GetSingleBucket(IfcClassId classId)
        {
            return GetSingleBucket((ushort)classId).
                Select(item => (IfcBase)item);
        }


        // =================[ Methods for raw data ]=====================

        public override IfcId InsertString(string data)
        {
            // Goes through ObteviaString.Spawn and returns the id of whichever entity it hands
            // back.
            return ObteviaString.Spawn(this, data).IfcId;
        }

        public string GetString(IfcId id)
        {
            IfcBase item = GetObject(id);
            // Yields null both when no entity has the id and when the entity is not an
            // ObteviaString, since the null-conditional call makes the comparison false for a
            // missing item.
            return item?.ClassId() == IfcClassId.ObteviaString ?
                   ((ObteviaString)item).Value
                   : null;
        }

        public bool ContainsString(IfcId id)
        {
            IfcBase item = GetObject(id);
            return item?.ClassId() == IfcClassId.ObteviaString;
        }
        

        //--------------------------------------------------------------------------------

        public override IEnumerable<ushort> BucketsForAddOnInfo()
        {
            return AddOnInfo.IsAddOn.Select(x => (ushort)x);
        }

        public override IEnumerable<ushort> BucketsForCompressGuidBranching()
        {
            (ushort first, ushort lastPlus1) = ClassIdBounds.GetRange(IfcClassId.IfcTypeObject);
            (ushort first2, ushort lastPlus12) = ClassIdBounds.GetRange(IfcClassId.IfcPropertyDefinition);

            // Range lengths are lastPlus1 - first, so each upper bound is exclusive, and Union
            // drops overlaps: ranges (10, 13) and (12, 15) give 10, 11, 12, 13, 14.
            return Enumerable.Range((ushort)first, lastPlus1 - first).
                Union(Enumerable.Range((ushort)first2, lastPlus12 - first2)).
                Select(x => (ushort)x);
        }


        //--------------------------------------------------------------------------------

        public override string BucketName(ushort classNr)
        {
            // Enum ToString prints the member name, or the plain number when classNr has no
            // member.
            return ((IfcClassId)classNr).ToString();
        }

        public int GetCountSingle(IfcClassId classId)
        {
            return GetCountSingleBucket((ushort)classId);
        }

        public int GetCountAll(IfcClassId classId)
        {
            (ushort first, ushort lastPlus1) = ClassIdBounds.GetRange(classId);
            
            int total = 0;
            // Sums each bucket from first up to lastPlus1 - 1; a range of (5, 8) adds buckets 5, 6
            // and 7.
            for (ushort i = (ushort)first; i < (ushort)lastPlus1; i++)
                total += GetCountSingleBucket(i);
            return total;
        }

        public HashSet<IfcClassId> GetGeometryClassIds()
        {
            var geomInterfaces = new List<IfcClassId>();
            geomInterfaces.Add(IfcClassId.IfcOpeningElement);
            geomInterfaces.Add(IfcClassId.IfcFeatureElement);

            IEnumerable<int> geomRange = Enumerable.Empty<int>();
            foreach (IfcClassId geomInterface in geomInterfaces)
            {
                (ushort first, ushort lastPlus1) = ClassIdBounds.GetRange(geomInterface);
                geomRange = geomRange.Union(Enumerable.Range((ushort)first, (ushort)lastPlus1 - (ushort)first));
            }

            // Only the ranges of the two classes above contribute; overlapping numbers collapse in
            // the union and the HashSet.
            return new HashSet<IfcClassId>(geomRange.Select(x => (IfcClassId)(ushort)x));
        }

        //--------------------------------------------------------------------------------

        public uint CleanUp(HashSet<IfcClassId> startingClassIds)
        {
            // This is the caller's own set, not a copy: CleanUpCycle clears and refills it, and
            // since the loop ends only on a cycle with no replacements, the set is empty when
            // CleanUp returns.
            HashSet<IfcClassId> toEvaluate = startingClassIds;

            uint removed;
            uint removedTotal = 0;
            uint cycles = 0;
            using EnableCache cache = new EnableCache();
            do
            {
                // Only the first cycle (cycles == 0) prunes unreferenced entities; later cycles
                // only merge duplicates, all sharing the one cache, which is disposed when CleanUp
                // returns.
                removed = CleanUpCycle(toEvaluate, cache, cycles == 0);
                removedTotal += removed;
                cycles++;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Info,
                                      $"----------------- End of clean-up cycle {cycles}; removed: {removed} ------------------");
                Console.WriteLine($"----------------- End of clean-up cycle {cycles}; removed: {removed} ------------------");
            } 
            while (removed != 0);

            return removedTotal;
        }


        //--------------------------------------------------------------------------------

        public HashSet<IfcId> GetAllReferences()
        {
            var references = new HashSet<IfcId>();
            foreach (IfcBase item in GetAllEntities())
            {
                references.UnionWith(item.ReferencedIfcIds());
            }
            // The Where filter is evaluated lazily against the set the loop body grows, so an item
            // of this second range qualifies if an entity, or an item of this range enumerated
            // before it, references it.
            foreach (IfcBase item in GetBucketRange(((ushort)167, (ushort)284)).
                                     Select(item => (IfcBase)item).
                                     Where(x => references.Contains(x.IfcId)))
            {
                references.UnionWith(item.ReferencedIfcIds());
            }
            return references;
        }


        public uint CleanUpCycle(HashSet<IfcClassId> toEvaluate, EnableCache cache, bool removeReferences = true)
        {
            uint removed = 0;

            if (removeReferences)
                removed = CleanReferences(toEvaluate, removed);

            
            var replacements = new Dictionary<IfcId, IfcId>();

            // Add-on lists are gathered once, before any removal in this cycle, and shared by
            // every bucket's duplicate search.
            Dictionary<IfcId, List<IfcId>> addOns = GetAddOns();

            
            // Key will be removed, Value will be donor

            // Find duplicates
            foreach (IfcClassId classId in toEvaluate)
            {
                ushort lookup = (ushort)classId;
                FindDuplicatesInBucket(lookup, addOns, replacements, cache);
            }

            // Add to the count of the items that will be removed.
            removed += (uint)replacements.Count;
            
            // Remove all entities to be replaced.
            foreach (IfcId ifcId in replacements.Keys)
            {
                // Removal comes before rebuilding, so the snapshot taken below no longer holds any
                // replaced entity.
                RemoveObject(ifcId);
            }

            // Remove all reference to the removed items, by replacing the reference to the
            // `donor` item.
            toEvaluate.Clear();
            
            // The ToList snapshot is needed because AddCopyTo below adds objects to this same
            // database while the loop runs.
            foreach (IfcBase item in GetBucketRange(((ushort)0, (ushort)937)).
                                     Select(item => (IfcBase)item).ToList())
            {
                if (!item.ReferencedIfcIds().Any(id => replacements.ContainsKey(id)))
                    continue;
                
                // Keys were removed above, so none should appear in the snapshot; finding one
                // throws instead of rebuilding a removed entity.
                if (replacements.ContainsKey(item.IfcId))
                    throw new Exception($"All entities in replacements have been removed?");

                item.AddCopyTo(replacements, this);   // Replaces the reference to the donor item.
                
                // Queues the rebuilt item's class for the next cycle; when nothing is rebuilt the
                // set stays empty, the next cycle finds no duplicates and CleanUp's loop ends.
                toEvaluate.Add(item.ClassId());
            }

            return removed;
        }


        private uint CleanReferences(HashSet<IfcClassId> toEvaluate, uint removed)
        {
            // References are gathered once, before any removal here, so an entity referenced only
            // by something removed in this pass still counts as referenced.
            HashSet<IfcId> references = GetAllReferences();

            foreach (IfcClassId item in toEvaluate)
            {
                // Products are never removed here, whatever references them.
                if (ImportIO.IsAKindOf(item, IfcClassId.IfcProduct))
                    continue;

                if (ImportIO.IsAKindOf(item, IfcClassId.IfcRelationship))
                {
                    // ToArray snapshots the bucket because RemoveObject changes it during the
                    // loop.
                    foreach (IfcRelationship pR in GetSingleBucket(item).
                                                   Select(x => (IfcRelationship)x).ToArray())
                    {
                        // A relating object whose class number reads 0 makes the whole
                        // relationship removable, counted as one removal.
                        if (GetClassNr(pR.GetRelatingObjectId()) == 0)
                        {
                            RemoveObject(pR.IfcId);
                            removed++;
                        }
                        else 
                        {
                            // Otherwise only the related ids whose class number reads 0 go to
                            // RespawnRelationship, and a removal is counted only when it returns a
                            // non-null id that IsNull.
                            HashSet<IfcId> tempSet = new HashSet<IfcId>(pR.GetRelatedObjectIds().
                                Where(id => GetClassNr(id) == 0));
                            if (tempSet.Count != 0)
                            {
                                IfcId? result = pR.RespawnRelationship(tempSet);
                                if (result != null)
                                    if (result.Value.IsNull)
                                        removed++;
                            }
                        }
                    }
                }
                else
                {
                    foreach (IfcBase pR in GetSingleBucket(item).
                                                    ToArray())
                    {
                        // Other classes are removed when nothing references them and AddOnTo is
                        // empty; the measure and boolean value entities always return an empty
                        // AddOnTo, so for them the reference test alone decides.
                        if (!references.Contains(pR.IfcId) &&
                            !pR.AddOnTo().Any())
                        {
                            RemoveObject(pR.IfcId);
                            removed++;
                        }
                    }
                }
            }
            return removed;
        }


        //--------------------------------------------------------------------------------
        //--------------------------------------------------------------------------------

        
        // @NOTE: Entities with references that can't be fixed after conversion, but 
        //        can be fixed before conversion.
        private static readonly HashSet<IfcClassId> _earlyConvert = new HashSet<IfcClassId>()
        {
            IfcClassId.IfcObjectPlacement,
            IfcClassId.IfcLocalPlacement,
            IfcClassId.IfcRelVoidsElement
        };
        
        /// <summary>
        /// Builds a new IFC4 database and only reads this one; each conversion delegate receives a
        /// source entity together with the target database.
        /// </summary>
        public static NotIfc.Ifc4.IfcDatabase ToIfc4(IfcDatabase db2x3, BucketVersion bucketVersion)
        {
            var db4x0 = new NotIfc.Ifc4.IfcDatabase(bucketVersion);


            // Convert simple measures, because those can be referenced in just about anything.
            for (ushort i = 0; i < 284; i++)
            {
                // The inline pass covers buckets 0 to 283 and stays silent for classes that have
                // no inline conversion.
                var classId = (IfcClassId)i;
                var conversion = Conversion.GetInlineConversion(classId);
                if (conversion != null)
                {
                    foreach (IfcBase entityItem in db2x3.GetSingleBucket(classId))
                    {
                        conversion(entityItem, db4x0);
                    }
                }
            }


            // First handle classes required by later conversion.
            foreach (IfcClassId classId in _earlyConvert)
            {
                // A class in _earlyConvert that has entities but no conversion gets an Info
                // message and is otherwise left out.
                var conversion = Conversion.GetEntityConversion(classId);
                if (conversion != null)
                {
                    foreach (IfcBase entityItem in db2x3.GetSingleBucket(classId))
                    {
                        conversion(entityItem, db4x0);
                    }
                }
                else if (db2x3.GetSingleBucket(classId).Count() != 0)
                {
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.Info,
                                          $"Ifc2x3.{classId.ToString()} are not explicitly converted.");
                }
            }
            
            // Follow IFC class bucket order.
            for (ushort i = 284; i < 937; i++)
            {
                var classId = (IfcClassId)i;
                // Skipping _earlyConvert classes keeps their entities from being converted a
                // second time.
                if (!_earlyConvert.Contains(classId))
                {
                    var conversion = Conversion.GetEntityConversion(classId);
                    if (conversion != null)
                    {
                        foreach (IfcBase entityItem in db2x3.GetSingleBucket(classId))
                        {
                            conversion(entityItem, db4x0);
                        }
                    }
                    else if (db2x3.GetSingleBucket(classId).Count() != 0)
                    {
                        Obtevia.Messages.Handle(Obtevia.Messages.Type.Info,
                                              $"Ifc2x3.{classId.ToString()} are not explicitly converted.");
                    }

                }
            }

            
            return db4x0;
        }
    }
}
