/*
 * Gives a composite curve variant that adds no fields: it reuses the segment list and
 * self-intersection flag from IfcCompositeCurve and differs only in its class id, output keyword
 * and the type it checks against. It repeats the base creation, parsing, copying and comparison
 * methods so that each one creates and matches instances of this type rather than plain composite
 * curves. Both constructors chain to the base protected constructor, so the base public
 * constructor's AddToDatabase never runs here.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4
{
    public class IfcCompositeCurveOnSurface : IfcCompositeCurve, IIfcCurveOnSurface
    {
        public override IfcClassId ClassId()
        { return IfcClassId.IfcCompositeCurveOnSurface; }

        /// <summary>
        /// Chains to this class's protected constructor rather than the base public one, so
        /// AddToDatabase is called only once, from this constructor body.
        /// </summary>
        public IfcCompositeCurveOnSurface(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> segments_1, Entry<LOGICAL> selfIntersect_2)
        : this(database, id, segments_1, selfIntersect_2, ComputeContentHash(segments_1, selfIntersect_2))
        { AddToDatabase(); }


        /// <summary>
        /// Passes the precomputed hash straight to the base and does not call AddToDatabase, which
        /// unregistered probes need.
        /// </summary>
        protected IfcCompositeCurveOnSurface(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> segments_1, Entry<LOGICAL> selfIntersect_2, uint contentHash)
        : base(database, id, segments_1, selfIntersect_2, contentHash)
        {
        }

        /// <summary>
        /// Hides the base Spawn so that the probe and the result have this type. Calling
        /// IfcCompositeCurve.Spawn instead would produce a plain composite curve.
        /// </summary>
        public new static IfcCompositeCurveOnSurface Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> segments_1, Entry<LOGICAL> selfIntersect_2)
        {
            // This gives the same value a plain composite curve with the same fields would get,
            // because both classes hash the same two fields in the same order.
            uint contentHash = ComputeContentHash(segments_1, selfIntersect_2);
            IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcCompositeCurveOnSurface(null, IfcId.Null, segments_1, selfIntersect_2, contentHash));
            if (existing != null)
                return (IfcCompositeCurveOnSurface)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));

            IfcCompositeCurveOnSurface newIfc = new IfcCompositeCurveOnSurface(db, new IfcId(db.MaxIfcId() + 1), segments_1, selfIntersect_2, contentHash);
            newIfc.AddToDatabase();
            return newIfc;
        }

        public static (bool, IfcBase) TryCompositeCurveOnSurfaceFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            string text = "";
            bool result = true;

            // A missing attribute position is parsed as "$", so a short data list gives null
            // entries rather than an index error.
            text = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(text, out Entry<ReadOnlyCollection<IfcId>> segments_1))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcCompositeCurveOnSurface " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + text);
                // On a parse failure the error is reported and a Null entry with an empty
                // collection is kept, so the entity is still built, with the flag set to false.
                segments_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            text = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(text, out Entry<LOGICAL> selfIntersect_2))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcCompositeCurveOnSurface " + id.ToIfcString() + " : Cannot parse Entry<LOGICAL> from " + text);
                selfIntersect_2 = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL);
            }

            // Uses the public constructor, so even a partly failed parse adds the entity to the
            // database.
            return (result, new IfcCompositeCurveOnSurface(database, id, segments_1, selfIntersect_2));
        }

        public override string ToString()
        {
            return "" + IfcId.ToIfcString() + "= IFCCOMPOSITECURVEONSURFACE("
              + Segments.ToIfcString() + ","
              + SelfIntersect.ToIfcString() + ");";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // The segment ids inherited from the base are the only references this type holds.
            return base.ReferencedIfcIds();
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId copyId = IfcId.IfcIdCopy(map);
            // The own id and segment ids are remapped; SelfIntersect is copied as is.
            Entry<ReadOnlyCollection<IfcId>> segments_1Copy = Segments.IfcIdCopy(map);
            new IfcCompositeCurveOnSurface(other, copyId, segments_1Copy, SelfIntersect);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // Entities already in the map were handled earlier in this copy pass and are skipped.
            if (!map.ContainsKey(IfcId))
            {
                // Segments are spawned before hashing, so the lookup in the target uses target
                // ids.
                Entry<ReadOnlyCollection<IfcId>> segments_1Spawn = Segments.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                uint contentHash = ComputeContentHash(segments_1Spawn, SelfIntersect);
                IEnumerable<IfcId> existing = target.ExistingIfcId(new IfcCompositeCurveOnSurface(null, IfcId.Null, segments_1Spawn, SelfIntersect, contentHash));
                if (existing != null)
                {
                    // Candidates are tried in ascending id order. This class's DeepEquals rejects
                    // any candidate whose ClassId is not the on-surface variant.
                    foreach (IfcId id in existing.OrderBy(x => x.Id))
                    {
                        IfcCompositeCurveOnSurface existingIfc = (IfcCompositeCurveOnSurface)target.GetObject(id);
                        if (DeepEquals(thisAddOns, existingIfc, targetAddOns, false))
                        {
                            map.Add(IfcId, id);
                            return;
                        }
                    }
                }

                IfcCompositeCurveOnSurface newIfc = new IfcCompositeCurveOnSurface(target, new IfcId(target.MaxIfcId() + 1), segments_1Spawn, SelfIntersect, contentHash);
                newIfc.AddToDatabase();
                // The mapping is recorded before the add-ons are spawned, so add-ons that refer
                // back to this entity can resolve its new id.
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
            // Requires the exact class id, so a plain composite curve with the same segments and
            // flag does not match.
            if (item != null && (item is IfcCompositeCurveOnSurface x))
                if (IfcClassId.IfcCompositeCurveOnSurface == x.ClassId())
                    return Segments.ContentEquals(x.Segments) && SelfIntersect == x.SelfIntersect;
            return false;
        }

        /// <summary>
        /// Uses the same fields and order as the base hash, so equal fields give equal hashes for
        /// both types.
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
            // Segments are hashed by the content they refer to, and the add-ons attached to this
            // id are added afterwards.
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
            if (!(item is IfcCompositeCurveOnSurface x))
                return false;
            if (IfcClassId.IfcCompositeCurveOnSurface != x.ClassId())
                return false;
            // Segments are compared by the content they refer to across the two databases before
            // the flag and add-on sets are checked.
            if (!ImportDeepComparison.DeepEquals(Database, Segments, thisAddOns, x.Database, x.Segments, itemAddOns))
                return false;
            if (SelfIntersect != x.SelfIntersect)
                return false;
            List<IfcId> ids = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var idsIn) ? idsIn : null;
            List<IfcId> other_ids = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out var other_idsIn) ? other_idsIn : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, ids, thisAddOns, x.Database, other_ids, itemAddOns, true);
        }
    }
}
