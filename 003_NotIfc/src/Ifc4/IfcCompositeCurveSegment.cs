/*
 * Holds a composite curve segment entity: a transition code, a same-sense flag and the id of the
 * parent curve it traces. It follows the same pattern as the curve types. The public constructor
 * calls AddToDatabase, Spawn reuses an equal entity found through a content hash probe, and
 * SpawnDeepCopyTo maps the segment into another database after first mapping its parent curve.
 * UsingCurves works in the other direction, scanning the database's composite curves for those
 * that list this segment's id. The transition code is hashed as a data tag byte plus a value byte
 * rather than as an entry.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    public class IfcCompositeCurveSegment : IfcGeometricRepresentationItem
    {
        public readonly Entry<IfcTransitionCode> Transition;
        public readonly Entry<bool> SameSense;
        /// <summary>
        /// The only link to another entity. ReferencedIfcIds, AddCopyTo and the deep copy remap
        /// this field alone.
        /// </summary>
        public readonly Entry<IfcId> ParentCurve;
        public override IfcClassId ClassId()
        { return IfcClassId.IfcCompositeCurveSegment; }

        /// <summary>
        /// Builds the entity and calls AddToDatabase, so each call adds a new entity to the
        /// database. Spawn reuses an equal one instead.
        /// </summary>
        public IfcCompositeCurveSegment(IfcDatabase database, IfcId id, Entry<IfcTransitionCode> transition_1, Entry<bool> sameSense_2, Entry<IfcId> parentCurve_3)
        : this(database, id, transition_1, sameSense_2, parentCurve_3, ComputeContentHash(transition_1, sameSense_2, parentCurve_3))
        { AddToDatabase(); }


        /// <summary>
        /// Stores the fields without calling AddToDatabase, so it can build probes with a null
        /// database.
        /// </summary>
        protected IfcCompositeCurveSegment(IfcDatabase database, IfcId id, Entry<IfcTransitionCode> transition_1, Entry<bool> sameSense_2, Entry<IfcId> parentCurve_3, uint contentHash)
        : base(database, id, contentHash)
        {
            Transition = transition_1;
            SameSense = sameSense_2;
            ParentCurve = parentCurve_3;
        }

        public static IfcCompositeCurveSegment Spawn(IfcDatabase db, Entry<IfcTransitionCode> transition_1, Entry<bool> sameSense_2, Entry<IfcId> parentCurve_3)
        {
            uint contentHash = ComputeContentHash(transition_1, sameSense_2, parentCurve_3);
            // The probe stays out of the database. A null result from the lookup means no equal
            // segment exists.
            IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcCompositeCurveSegment(null, IfcId.Null, transition_1, sameSense_2, parentCurve_3, contentHash));
            if (existing != null)
                return (IfcCompositeCurveSegment)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));

            IfcCompositeCurveSegment newIfc = new IfcCompositeCurveSegment(db, new IfcId(db.MaxIfcId() + 1), transition_1, sameSense_2, parentCurve_3, contentHash);
            newIfc.AddToDatabase();
            return newIfc;
        }

        public static (bool, IfcBase) TryCompositeCurveSegmentFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            string text = "";
            bool result = true;

            // Positions beyond the end of the data list read as "$", so missing trailing
            // attributes become null entries.
            text = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(text, out Entry<IfcTransitionCode> transition_1))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcCompositeCurveSegment " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcTransitionCode> from " + text);
                // A parse failure is reported, and a Null entry holding IfcTransitionCode.NULL is
                // kept so construction can continue.
                transition_1 = new Entry<IfcTransitionCode>(DataEntry.Null, IfcTransitionCode.NULL);
            }

            text = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(text, out Entry<bool> sameSense_2))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcCompositeCurveSegment " + id.ToIfcString() + " : Cannot parse Entry<bool> from " + text);
                // The fallback stores false under a Null tag, so only Data tells an unset flag
                // apart from a real false.
                sameSense_2 = new Entry<bool>(DataEntry.Null, false);
            }

            text = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> parentCurve_3))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcCompositeCurveSegment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text);
                // With IfcId.Null as the fallback, ReferencedIfcIds yields nothing for a segment
                // whose parent failed to parse.
                parentCurve_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // Uses the public constructor, so the entity is added even when the flag returned is
            // false.
            return (result, new IfcCompositeCurveSegment(database, id, transition_1, sameSense_2, parentCurve_3));
        }

        public override string ToString()
        {
            return "" + IfcId.ToIfcString() + "= IFCCOMPOSITECURVESEGMENT("
              + Transition.ToIfcString() + ","
              + SameSense.ToIfcString() + ","
              + ParentCurve.ToIfcString() + ");";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Yields at most one id: only when the entry is set and the id is not null.
            if (ParentCurve.Data == DataEntry.Value)
            {
                IfcId id = ParentCurve.Value;
                if (!id.IsNull)
                    yield return ParentCurve.Value;
            }
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId copyId = IfcId.IfcIdCopy(map);
            // Only ParentCurve and the segment's own id go through the map. Transition and
            // SameSense hold no ids and are reused unchanged.
            Entry<IfcId> parentCurve_3Copy = ParentCurve.IfcIdCopy(map);
            new IfcCompositeCurveSegment(other, copyId, Transition, SameSense, parentCurve_3Copy);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // A segment already in the map was handled earlier in this pass, for example when
            // reached through two different curves.
            if (!map.ContainsKey(IfcId))
            {
                // The parent curve is spawned first, so the hash and the lookup below use its id
                // in the target database.
                Entry<IfcId> parentCurve_3Spawn = ParentCurve.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                uint contentHash = ComputeContentHash(Transition, SameSense, parentCurve_3Spawn);
                IEnumerable<IfcId> existing = target.ExistingIfcId(new IfcCompositeCurveSegment(null, IfcId.Null, Transition, SameSense, parentCurve_3Spawn, contentHash));
                if (existing != null)
                {
                    // Candidates are tried in ascending id order, and the first that deep-equals
                    // this segment, add-ons included, is reused.
                    foreach (IfcId id in existing.OrderBy(x => x.Id))
                    {
                        IfcCompositeCurveSegment existingIfc = (IfcCompositeCurveSegment)target.GetObject(id);
                        if (DeepEquals(thisAddOns, existingIfc, targetAddOns, false))
                        {
                            map.Add(IfcId, id);
                            return;
                        }
                    }
                }

                IfcCompositeCurveSegment newIfc = new IfcCompositeCurveSegment(target, new IfcId(target.MaxIfcId() + 1), Transition, SameSense, parentCurve_3Spawn, contentHash);
                newIfc.AddToDatabase();
                // The mapping is recorded before the add-ons are spawned, so add-ons that point
                // back to this segment resolve to the new id.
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
            if (item != null && (item is IfcCompositeCurveSegment x))
                if (IfcClassId.IfcCompositeCurveSegment == x.ClassId())
                    return Transition == x.Transition && SameSense == x.SameSense && ParentCurve == x.ParentCurve;
            return false;
        }

        static uint ComputeContentHash(Entry<IfcTransitionCode> transition_1, Entry<bool> sameSense_2, Entry<IfcId> parentCurve_3)
        {
            Crc32 contentHash = new Crc32();
            // The tag byte is always added, but the value byte only for a set entry. So two Null
            // entries hash alike whatever transition value they store.
            contentHash.Add((byte)transition_1.Data);
            if (transition_1.Data == DataEntry.Value)
                contentHash.Add((byte)transition_1.Value);
            contentHash.Add(sameSense_2);
            contentHash.Add(parentCurve_3);
            return contentHash.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 contentHash = new Crc32();
            contentHash.Add((byte)Transition.Data);
            if (Transition.Data == DataEntry.Value)
                contentHash.Add((byte)Transition.Value);
            contentHash.Add(SameSense);
            // The parent curve is hashed through the content it refers to rather than its raw id,
            // so matching segments in different databases can hash alike.
            ImportDeepComparison.AddDeepHash(contentHash, Database, ParentCurve, addOns);
            List<IfcId> ids = addOns != null && addOns.TryGetValue(this.IfcId, out var idsIn) ? idsIn : null;
            contentHash.Add(SharedDeepComparison.DeepHashExpressSet(Database, ids, addOns, true));
            return contentHash.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            if (!(item is IfcCompositeCurveSegment x))
                return false;
            if (IfcClassId.IfcCompositeCurveSegment != x.ClassId())
                return false;
            if (Transition != x.Transition)
                return false;
            if (SameSense != x.SameSense)
                return false;
            // The parent curves are compared by content across the two databases, after the
            // cheaper field checks have passed.
            if (!ImportDeepComparison.DeepEquals(Database, ParentCurve, thisAddOns, x.Database, x.ParentCurve, itemAddOns))
                return false;
            // A missing add-on dictionary or entry becomes null, and the set comparison receives
            // that null.
            List<IfcId> ids = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var idsIn) ? idsIn : null;
            List<IfcId> other_ids = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out var other_idsIn) ? other_idsIn : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, ids, thisAddOns, x.Database, other_ids, itemAddOns, true);
        }

        /// <summary>
        /// Recomputed on every enumeration by scanning all entities returned for the composite
        /// curve class id, so the cost grows with the number of curves. Curves with an unset or
        /// null segment list are skipped, and the cast expects every returned entity to be an
        /// IfcCompositeCurve.
        /// </summary>
        public IEnumerable<IfcCompositeCurve> UsingCurves => Database.GetAllEntitiesOfType(IfcClassId.IfcCompositeCurve).Select(x => (IfcCompositeCurve)x).Where(x => x.Segments.Data == DataEntry.Value && x.Segments.Value != null && x.Segments.Value.Contains(IfcId));
    }
}
