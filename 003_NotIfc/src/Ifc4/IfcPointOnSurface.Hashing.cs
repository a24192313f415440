/*
 * Gives IfcPointOnSurface its equality, hashing and copy behaviour. ComputeContentHash mixes the
 * raw attribute entries into a CRC, and that hash travels with a probe object when the database is
 * searched for existing matches. DeepHash and DeepEquals instead follow the BasisSurface reference
 * into its database, and they also cover any add-on objects listed for this id. SpawnDeepCopyTo
 * ties these together: it copies the referenced surface first, probes the target by content hash,
 * confirms a candidate with DeepEquals, and creates a new object only when no candidate passes.
 * AddCopyTo is the plain remapping copy and does no deduplication.
 */
using Obtevia;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    public sealed partial class IfcPointOnSurface
    {
        /// <summary>
        /// Entries are hashed in the order BasisSurface, U, V, and every caller passes them in that
        /// order. A probe built in SpawnDeepCopyTo or Spawn therefore carries the same hash as an
        /// equal object built through the public constructor. The surface enters as its
        /// Entry&lt;IfcId&gt; reference, not as the surface's content.
        /// </summary>
        private static uint ComputeContentHash(
            Entry<IfcId> basisSurface_1,
            Entry<double> pointParameterU_2,
            Entry<double> pointParameterV_3)
        {
            Crc32 hasher = new();
            ImportIO.Add(hasher, basisSurface_1);
            ImportIO.Add(hasher, pointParameterU_2);
            ImportIO.Add(hasher, pointParameterV_3);
            return hasher.Inverse;
        }

        /// <summary>
        /// Returns no host ids, so a point on a surface does not attach itself to another object as
        /// an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Unlike the content hash, this follows BasisSurface into Database so that the surface's
        /// own content counts, while U and V are mixed in as entries. Last, DeepHashExpressSet
        /// folds in the add-on ids recorded for this object in addOns; that list is null when there
        /// is no entry or when addOns is null.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 hasher = new();
            ImportDeepComparison.AddDeepHash(hasher, Database, BasisSurface, addOns);
            ImportIO.Add(hasher, PointParameterU);
            ImportIO.Add(hasher, PointParameterV);
            List<IfcId> addOnsGuids =
                addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> item2)
                    ? item2
                    : null;
            hasher.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsGuids, addOns, true));
            return hasher.Inverse;
        }

        /// <summary>
        /// Compares across two databases and returns false at the first mismatch. The surface
        /// references are compared by content, each through its own side's Database. U and V are
        /// compared by entry equality. Finally, each side's add-on list, looked up under that
        /// side's own id, must match.
        /// </summary>
        public override bool DeepEquals(
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IIfcBase item,
            Dictionary<IfcId, List<IfcId>> itemAddOns,
            bool callAsAddOn
        )
        {
            if (item == null)
            {
                return false;
            }
            if (item is not IfcPointOnSurface binary)
            {
                return false;
            }
            if (
                !ImportDeepComparison.DeepEquals(
                    Database,
                    BasisSurface,
                    thisAddOns,
                    binary.Database,
                    binary.BasisSurface,
                    itemAddOns
                )
            )
            {
                return false;
            }
            if (PointParameterU != binary.PointParameterU)
            {
                return false;
            }
            if (PointParameterV != binary.PointParameterV)
            {
                return false;
            }

            List<IfcId> addOnsGuids =
                thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> item1)
                    ? item1
                    : null;
            List<IfcId> otherAddOnsGuids =
                itemAddOns != null && itemAddOns.TryGetValue(binary.IfcId, out List<IfcId> item2)
                    ? item2
                    : null;
            return SharedDeepComparison.DeepEqualsExpressSet(
                Database,
                addOnsGuids,
                thisAddOns,
                binary.Database,
                otherAddOnsGuids,
                itemAddOns,
                true
            );
        }
        /// <summary>
        /// There is no extra data to check, so SameData defers to SameContent.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <summary>
        /// This is a shallow comparison: BasisSurface is compared as a reference entry. Two points
        /// whose surfaces are equal but stored under different ids are not the same here, even
        /// where DeepEquals could match them.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
            {
                if (item is IfcPointOnSurface ifc)
                {
                    return BasisSurface == ifc.BasisSurface
                        && PointParameterU == ifc.PointParameterU
                        && PointParameterV == ifc.PointParameterV;
                }
            }
            return false;
        }

        /// <summary>
        /// Takes ids from map for both this object and its surface and builds the copy in other,
        /// where the public constructor registers it. No lookup for an existing duplicate is done.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId ifcId3 = IfcId.IfcIdCopy(map);
            Entry<IfcId> basisSurface = BasisSurface.IfcIdCopy(map);
            new IfcPointOnSurface(
                database: other,
                id: ifcId3,
                basisSurface_1: basisSurface,
                pointParameterU_2: PointParameterU,
                pointParameterV_3: PointParameterV
            );
        }

        public override void SpawnDeepCopyTo(
            Dictionary<IfcId, IfcId> map,
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IfcDatabase target,
            Dictionary<IfcId, List<IfcId>> targetAddOns
        )
        {
            // An object reached a second time during one deep copy is already mapped, so it is not
            // copied again.
            if (map.ContainsKey(IfcId))
            {
                return;
            }

            // The surface is spawned first so that its id in target is known. The hash, the probe
            // and any new object below all use this remapped reference.
            Entry<IfcId> basisSurface = BasisSurface.IfcIdSpawn(
                Database,
                thisAddOns,
                target,
                targetAddOns,
                map
            );

            uint contentHash = ComputeContentHash(basisSurface, PointParameterU, PointParameterV);

            // The probe is built with the private constructor and a null database, so it is never
            // registered. It only carries the content and hash for ExistingIfcId.
            IEnumerable<IfcId> result = target.ExistingIfcId(
                new IfcPointOnSurface(
                    database: null,
                    id: IfcId.Null,
                    basisSurface_1: basisSurface,
                    pointParameterU_2: PointParameterU,
                    pointParameterV_3: PointParameterV,
                    contentHash: contentHash
                )
            );
            if (result != null)
            {
                // Candidates are tried in ascending id order, and the first that passes DeepEquals
                // is reused. This keeps the choice stable when target holds several equal objects.
                foreach (
                    IfcId item2 in from x in result
                    orderby x.Id
                    select x
                )
                {
                    IfcPointOnSurface ifc = (IfcPointOnSurface)target.GetObject(item2);
                    if (DeepEquals(thisAddOns, ifc, targetAddOns, false))
                    {
                        map.Add(IfcId, item2);
                        return;
                    }
                }
            }

            // The new id is one above the current maximum; for example, it is 41 when MaxIfcId
            // returns 40. The private constructor does not register, so AddToDatabase follows
            // explicitly.
            IfcPointOnSurface ifcPointOnSurface = new(
                database: target,
                id: new IfcId(target.MaxIfcId() + 1),
                basisSurface_1: basisSurface,
                pointParameterU_2: PointParameterU,
                pointParameterV_3: PointParameterV,
                contentHash: contentHash
            );
            ifcPointOnSurface.AddToDatabase();
            // Add-ons are carried over only when a new object was created. A reused match keeps
            // its own add-ons in target.
            map.Add(IfcId, ifcPointOnSurface.IfcId);
            if (thisAddOns.TryGetValue(IfcId, out List<IfcId> value) && value != null)
            {
                // Ids that do not resolve in Database are skipped. Each remaining add-on attaches
                // itself to the new object's id.
                foreach (
                    IfcBase item3 in from x in value.Select((IfcId id) => Database.GetObject(id))
                    where x != null
                    select x
                )
                {
                    item3.SpawnAddOnTo(
                        map,
                        thisAddOns,
                        target,
                        targetAddOns,
                        ifcPointOnSurface.IfcId
                    );
                }
            }
        }

        /// <summary>
        /// Empty, matching AddOnTo: this type does nothing when asked to attach as an add-on.
        /// </summary>
        public override void SpawnAddOnTo(
            Dictionary<IfcId, IfcId> map,
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IfcDatabase target,
            Dictionary<IfcId, List<IfcId>> targetAddOns,
            IfcId hookId
        ) { }
    }
}
