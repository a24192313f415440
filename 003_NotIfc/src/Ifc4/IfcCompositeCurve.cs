/*
 * Holds a composite curve entity, made of a list of segment ids and a logical self-intersection
 * flag, and lets it be created, parsed, printed, copied and compared within an IfcDatabase. It can
 * be created two ways: the public constructor calls AddToDatabase directly, while Spawn first
 * probes the database with an unregistered instance that carries a precomputed content hash, and
 * reuses a match if one exists. SpawnDeepCopyTo carries the curve into another database, using the
 * shared id map to skip work already done and DeepEquals to choose among reuse candidates.
 * ComputeContentHash and SameContent both look at the same two fields, so a change to one needs
 * the same change in the other.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4
{
    public class IfcCompositeCurve : IfcBoundedCurve
    {
        /// <summary>
        /// Ids of the segment entities. ReferencedIfcIds, AddCopyTo and the deep copy all treat
        /// these as links to other entities and remap them.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> Segments;
        public readonly Entry<LOGICAL> SelfIntersect;
        public override IfcClassId ClassId()
        { return IfcClassId.IfcCompositeCurve; }

        /// <summary>
        /// Builds the entity and calls AddToDatabase in one step, so every call leaves a new entity
        /// in the given database. Use Spawn to reuse an equal entity instead.
        /// </summary>
        public IfcCompositeCurve(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> segments_1, Entry<LOGICAL> selfIntersect_2)
        : this(database, id, segments_1, selfIntersect_2, ComputeContentHash(segments_1, selfIntersect_2))
        { AddToDatabase(); }


        /// <summary>
        /// Only stores the fields and does not call AddToDatabase, which lets Spawn and
        /// SpawnDeepCopyTo build throwaway probes with a null database and IfcId.Null.
        /// </summary>
        protected IfcCompositeCurve(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> segments_1, Entry<LOGICAL> selfIntersect_2, uint contentHash)
        : base(database, id, contentHash)
        {
            Segments = segments_1;
            SelfIntersect = selfIntersect_2;
        }

        public static IfcCompositeCurve Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> segments_1, Entry<LOGICAL> selfIntersect_2)
        {
            uint contentHash = ComputeContentHash(segments_1, selfIntersect_2);
            // The probe is never added to the database; it only carries the fields and the hash
            // for the lookup. A null result means there is no match.
            IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcCompositeCurve(null, IfcId.Null, segments_1, selfIntersect_2, contentHash));
            if (existing != null)
                return (IfcCompositeCurve)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));

            // A new id is one past the current maximum, so ids stay unique only while MaxIfcId
            // counts every entity.
            IfcCompositeCurve newIfc = new IfcCompositeCurve(db, new IfcId(db.MaxIfcId() + 1), segments_1, selfIntersect_2, contentHash);
            newIfc.AddToDatabase();
            return newIfc;
        }

        public static (bool, IfcBase) TryCompositeCurveFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            string text = "";
            bool result = true;

            // A missing attribute position is parsed as "$", so a short data list gives null
            // entries rather than an index error.
            text = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(text, out Entry<ReadOnlyCollection<IfcId>> segments_1))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcCompositeCurve " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + text);
                // On a parse failure the error is reported and a Null entry with an empty id
                // collection is kept. The entity is still built and returned, with the flag set to
                // false.
                segments_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            text = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(text, out Entry<LOGICAL> selfIntersect_2))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcCompositeCurve " + id.ToIfcString() + " : Cannot parse Entry<LOGICAL> from " + text);
                selfIntersect_2 = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL);
            }

            // Uses the public constructor, so the entity is added to the database even when part
            // of the parse failed.
            return (result, new IfcCompositeCurve(database, id, segments_1, selfIntersect_2));
        }

        public override string ToString()
        {
            return "" + IfcId.ToIfcString() + "= IFCCOMPOSITECURVE("
              + Segments.ToIfcString() + ","
              + SelfIntersect.ToIfcString() + ");";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Ids are yielded only when the value is set and the collection is not null; null ids
            // inside the list are skipped.
            if (Segments.Data == DataEntry.Value && Segments.Value != null)
            {
                foreach (IfcId id in Segments.Value.Where(id => !id.IsNull))
                    yield return id;
            }
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // This entity's own id and its segment ids are both translated through the map.
            // SelfIntersect holds no ids and is copied unchanged.
            IfcId copyId = IfcId.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> segments_1Copy = Segments.IfcIdCopy(map);
            new IfcCompositeCurve(other, copyId, segments_1Copy, SelfIntersect);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An entity already in the map was copied earlier in this pass, so it is not processed
            // a second time.
            if (!map.ContainsKey(IfcId))
            {
                // The segments are spawned first, so the hash and the lookup below use the ids the
                // segments have in the target database.
                Entry<ReadOnlyCollection<IfcId>> segments_1Spawn = Segments.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                uint contentHash = ComputeContentHash(segments_1Spawn, SelfIntersect);
                IEnumerable<IfcId> existing = target.ExistingIfcId(new IfcCompositeCurve(null, IfcId.Null, segments_1Spawn, SelfIntersect, contentHash));
                if (existing != null)
                {
                    // Candidates are tried in ascending id order, and the first one that
                    // deep-equals this curve, add-ons included, is reused.
                    foreach (IfcId id in existing.OrderBy(x => x.Id))
                    {
                        IfcCompositeCurve existingIfc = (IfcCompositeCurve)target.GetObject(id);
                        if (DeepEquals(thisAddOns, existingIfc, targetAddOns, false))
                        {
                            map.Add(IfcId, id);
                            return;
                        }
                    }
                }

                IfcCompositeCurve newIfc = new IfcCompositeCurve(target, new IfcId(target.MaxIfcId() + 1), segments_1Spawn, SelfIntersect, contentHash);
                newIfc.AddToDatabase();
                // The mapping is recorded before the add-ons are spawned, so any add-on that
                // points back to this curve finds its new id.
                map.Add(IfcId, newIfc.IfcId);
                if (thisAddOns.TryGetValue(IfcId, out var ids) && ids != null)
                    foreach (IfcBase obj in ids.Select(id => (IfcBase)Database.GetObject(id)).Where(x => x != null))
                        obj.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newIfc.IfcId);
            }
        }

        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        public override bool SameData(IIfcBase item)
        { return SameContent(item); }

        public override bool SameContent(IIfcBase item)
        {
            // The ClassId test stops a subclass instance, such as a composite curve on a surface,
            // from matching a plain composite curve, even though the type pattern accepts it.
            if (item != null && (item is IfcCompositeCurve x))
                if (IfcClassId.IfcCompositeCurve == x.ClassId())
                    return Segments.ContentEquals(x.Segments) && SelfIntersect == x.SelfIntersect;
            return false;
        }

        /// <summary>
        /// Hashes only the shallow content: segment ids are hashed as ids, not by the entities they
        /// point to.
        /// </summary>
        static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> segments_1, Entry<LOGICAL> selfIntersect_2)
        {
            Crc32 contentHash = new Crc32();
            contentHash.Add(segments_1);
            contentHash.Add(selfIntersect_2);
            return contentHash.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 contentHash = new Crc32();
            // Unlike ComputeContentHash, this hashes the segments by the content they refer to and
            // folds in the add-ons attached to this id, so equal curves in different databases can
            // hash alike.
            ImportDeepComparison.AddDeepHash(contentHash, Database, Segments, addOns);
            contentHash.Add(SelfIntersect);
            List<IfcId> ids = addOns != null && addOns.TryGetValue(this.IfcId, out var idsIn) ? idsIn : null;
            contentHash.Add(SharedDeepComparison.DeepHashExpressSet(Database, ids, addOns, true));
            return contentHash.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            if (!(item is IfcCompositeCurve x))
                return false;
            if (IfcClassId.IfcCompositeCurve != x.ClassId())
                return false;
            // Segments are compared by the content they refer to across the two databases, not by
            // raw id.
            if (!ImportDeepComparison.DeepEquals(Database, Segments, thisAddOns, x.Database, x.Segments, itemAddOns))
                return false;
            if (SelfIntersect != x.SelfIntersect)
                return false;
            // A missing add-on dictionary or entry becomes null, and the set comparison receives
            // that null.
            List<IfcId> ids = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var idsIn) ? idsIn : null;
            List<IfcId> other_ids = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out var other_idsIn) ? other_idsIn : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, ids, thisAddOns, x.Database, other_ids, itemAddOns, true);
        }
    }
}
