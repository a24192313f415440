/*
 * Represents a surface with no attributes of its own, so its behaviour comes down to identity,
 * class checks and add-ons. Every instance gets the same constant content hash. As a result, Spawn
 * returns the lowest-id stored instance if there is one, and creates one under the next free id
 * only when there is none. Parsing ignores the field list and always succeeds, and ToString writes
 * an empty parameter list. The comparisons check only the class id and the add-on sets.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3 {
    /// <summary>
    /// Not sealed, so instances of derived classes also pass the type tests in SameContent and
    /// DeepEquals; those methods add a ClassId check to accept only this exact class.
    /// </summary>
    public class IfcBoundedSurface : IfcSurface {
        public override IfcClassId ClassId() => IfcClassId.IfcBoundedSurface;

        public IfcBoundedSurface( // Constructor for new objects, adds them to the database
            IfcDatabase database,
            IfcId id
        )
        : this(database, id, ComputeContentHash())
        {
            AddToDatabase();
        }


        protected IfcBoundedSurface(
            IfcDatabase database,
            IfcId id,
            uint contentHash
        ) : base(database, id, contentHash) {
        }

        public static IfcBoundedSurface Spawn
        (
            IfcDatabase db
        ) {
            uint contentHash = ComputeContentHash();
            IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcBoundedSurface(
                null,
                IfcId.Null,
              contentHash
        ));
            if (existing != null)
                return (IfcBoundedSurface)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            var spawned = new IfcBoundedSurface(
                db,
                new IfcId(db.MaxIfcId() + 1),
                contentHash
            );
            spawned.AddToDatabase();
            return spawned;
        }

        /// <summary>
        /// The data list is not read. The flag is always true, and the public constructor adds the
        /// new object to the database.
        /// </summary>
        public static (bool, IfcBase) TryBoundedSurfaceFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data) {
            return (true, new IfcBoundedSurface(database, id));
        }

        public override string ToString() {
            return ImportIO.ToIfcString(this.IfcId) + "= IFCBOUNDEDSURFACE(" +
        ");";
        }

        // Flattened aggregation - base overrides (if any)
        public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
            IfcId id = this.IfcId.IfcIdCopy(map);
            new IfcBoundedSurface(
                other,
                id
            );
        }

        public override bool SameData(IIfcBase item) => SameContent(item);

        public override bool SameContent(IIfcBase item) {
            if (item == null) return false;
            if (!(item is IfcBoundedSurface other)) return false;
            return
            IfcClassId.IfcBoundedSurface == other.ClassId()
        ;
        }

        /// <summary>
        /// With no attributes there is nothing to fold into a CRC, so every instance gets
        /// uint.MaxValue as its content hash.
        /// </summary>
        private static uint ComputeContentHash() {
            // No attributes to hash
            return uint.MaxValue;
        }

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Only the add-on set contributes to the hash, so two instances with equal add-ons hash
        /// equal whatever their ids.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
            Crc32 crc = new Crc32();
            // Add-ons
            var addOnIds = (addOns != null && addOns.TryGetValue(this.IfcId, out var tmp)) ? tmp : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnIds, addOns, true));
            return crc.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
            if (item == null) return false;
            if (!(item is IfcBoundedSurface other)) return false;
            if (IfcClassId.IfcBoundedSurface != other.ClassId()) return false;
            // Add-ons
            var thisAddOnIds = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var thisSet)) ? thisSet : null;
            var itemAddOnIds = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var itemSet)) ? itemSet : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(this.Database, thisAddOnIds, thisAddOns, other.Database, itemAddOnIds, itemAddOns, true)) return false;
            return true;
        }
    }
}
