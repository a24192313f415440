/*
 * Supplies the equality, hashing and copy logic for IfcPolygonalBoundedHalfSpace, which carries
 * three references (base surface, position and polygonal boundary) and one flag. The raw content
 * hash covers all four entries and goes with a probe when a database is searched for candidates.
 * DeepHash and DeepEquals follow each reference into its database and also take in the add-on
 * objects recorded for this id. SpawnDeepCopyTo copies the three referenced objects first, then
 * reuses a deep-equal object in the target or creates one and carries over its add-ons. AddCopyTo
 * only remaps ids and registers a copy, without looking for duplicates.
 */
using Obtevia;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    public sealed partial class IfcPolygonalBoundedHalfSpace
    {
        /// <summary>
        /// The order is base surface, flag, position, boundary, which is the order every
        /// constructor and spawn path passes. Probes and stored objects with equal entries
        /// therefore hash alike. References enter as their id entries, not as their content.
        /// </summary>
        private static uint ComputeContentHash(
            Entry<IfcId> baseSurface_1,
            Entry<bool> agreementFlag_2,
            Entry<IfcId> position_3,
            Entry<IfcId> polygonalBoundary_4)
        {
            Crc32 hasher = new();
            ImportIO.Add(hasher, baseSurface_1);
            ImportIO.Add(hasher, agreementFlag_2);
            ImportIO.Add(hasher, position_3);
            ImportIO.Add(hasher, polygonalBoundary_4);
            return hasher.Inverse;
        }

        /// <summary>
        /// Returns no host ids, so this solid does not attach itself to another object as an
        /// add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// The three references are hashed by content through Database, and the flag as its entry.
        /// Then the add-on ids listed for this object in addOns are folded in; that list is null
        /// when absent or when addOns is null.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 hasher = new();
            ImportDeepComparison.AddDeepHash(hasher, Database, BaseSurface, addOns);
            ImportIO.Add(hasher, AgreementFlag);
            ImportDeepComparison.AddDeepHash(hasher, Database, Position, addOns);
            ImportDeepComparison.AddDeepHash(hasher, Database, PolygonalBoundary, addOns);
            List<IfcId> addOnsGuids = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> item2)
                ? item2
                : null;
            hasher.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsGuids, addOns, true));
            return hasher.Inverse;
        }

        /// <summary>
        /// Returns false at the first mismatch, checking base surface, flag, position and boundary
        /// in that order. It then compares the add-on lists of both sides, each looked up under its
        /// own object's id. References are compared by content, each through its own Database, so
        /// the two objects may live in different databases.
        /// </summary>
        public override bool DeepEquals(
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IIfcBase item,
            Dictionary<IfcId, List<IfcId>> itemAddOns,
            bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }

            if (item is not IfcPolygonalBoundedHalfSpace binary)
            {
                return false;
            }

            if (!ImportDeepComparison.DeepEquals(Database, BaseSurface,
                thisAddOns, binary.Database, binary.BaseSurface,
                itemAddOns))
            {
                return false;
            }
            if (AgreementFlag != binary.AgreementFlag)
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, Position,
                thisAddOns, binary.Database, binary.Position,
                itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, PolygonalBoundary,
                thisAddOns, binary.Database, binary.PolygonalBoundary,
                itemAddOns))
            {
                return false;
            }

            List<IfcId> addOnsGuids = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> item1) ? item1 : null;
            List<IfcId> otherAddOnsGuids = itemAddOns != null && itemAddOns.TryGetValue(binary.IfcId, out List<IfcId> item2) ? item2 : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, addOnsGuids,
                thisAddOns, binary.Database, otherAddOnsGuids, itemAddOns, true);
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <summary>
        /// This is a shallow comparison: the three references must be equal id entries. SameData
        /// defers here.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
            {
                if (item is IfcPolygonalBoundedHalfSpace ifc)
                {
                    return BaseSurface == ifc.BaseSurface
                        && AgreementFlag == ifc.AgreementFlag
                        && Position == ifc.Position
                        && PolygonalBoundary == ifc.PolygonalBoundary;
                }
            }
            return false;
        }

        /// <summary>
        /// Remaps this object's id and all three references through map and constructs the copy in
        /// other, where the public constructor registers it. No duplicate lookup is done.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId ifcId3 = IfcId.IfcIdCopy(map);
            Entry<IfcId> baseSurface = BaseSurface.IfcIdCopy(map);
            Entry<IfcId> position = Position.IfcIdCopy(map);
            Entry<IfcId> polygonalBoundary = PolygonalBoundary.IfcIdCopy(map);
            new IfcPolygonalBoundedHalfSpace(
                database: other,
                id: ifcId3,
                baseSurface_1: baseSurface,
                agreementFlag_2: AgreementFlag,
                position_3: position,
                polygonalBoundary_4: polygonalBoundary
            );
        }

        public override void SpawnDeepCopyTo(
            Dictionary<IfcId, IfcId> map,
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IfcDatabase target,
            Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An already-mapped object was copied earlier in this deep copy, so a second path to
            // the same object ends here.
            if (map.ContainsKey(IfcId))
            {
                return;
            }

            // The referenced objects are spawned before this one so that their target ids are
            // known. The hash, the probe and the new object all use these remapped entries, while
            // AgreementFlag is copied as is.
            Entry<IfcId> baseSurface = BaseSurface.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> position = Position.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> polygonalBoundary = PolygonalBoundary.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

            uint contentHash = ComputeContentHash(baseSurface, AgreementFlag, position, polygonalBoundary);

            // The probe uses the private constructor with no database and a null id, so it is
            // never registered.
            IEnumerable<IfcId> result = target.ExistingIfcId(
                new IfcPolygonalBoundedHalfSpace(
                    database: null,
                    id: IfcId.Null,
                    baseSurface_1: baseSurface,
                    agreementFlag_2: AgreementFlag,
                    position_3: position,
                    polygonalBoundary_4: polygonalBoundary,
                    contentHash: contentHash
                )
            );
            if (result != null)
            {
                // Ascending id order makes the reused match deterministic: the lowest-id candidate
                // that passes DeepEquals wins and is recorded in map.
                foreach (IfcId item2 in from x in result
                                        orderby x.Id
                                        select x)
                {
                    IfcPolygonalBoundedHalfSpace ifc = (IfcPolygonalBoundedHalfSpace)target.GetObject(item2);
                    if (DeepEquals(thisAddOns, ifc, targetAddOns, false))
                    {
                        map.Add(IfcId, item2);
                        return;
                    }
                }
            }

            // Takes the next id above MaxIfcId. Registration happens explicitly below because the
            // private constructor skips it.
            IfcPolygonalBoundedHalfSpace ifcPolygonalBoundedHalfSpace = new(
                database: target,
                id: new IfcId(target.MaxIfcId() + 1),
                baseSurface_1: baseSurface,
                agreementFlag_2: AgreementFlag,
                position_3: position,
                polygonalBoundary_4: polygonalBoundary,
                contentHash: contentHash
            );
            ifcPolygonalBoundedHalfSpace.AddToDatabase();
            map.Add(IfcId, ifcPolygonalBoundedHalfSpace.IfcId);
            // Only a newly created object receives the source's add-ons. Ids that do not resolve
            // in Database are dropped, and each remaining add-on attaches itself to the new
            // object.
            if (thisAddOns.TryGetValue(IfcId, out List<IfcId> value) && value != null)
            {
                foreach (IfcBase item3 in from x in value.Select((IfcId id) => Database.GetObject(id))
                                             where x != null
                                             select x)
                {
                    item3.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, ifcPolygonalBoundedHalfSpace.IfcId);
                }
            }
        }

        /// <summary>
        /// Does nothing, consistent with AddOnTo returning no hosts: this type does not attach
        /// itself to another object as an add-on.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }
    }
}
