namespace NotIfc.Ifc2x3
{
    using System.Collections.Generic;
    using System.Linq;
    /// <summary>
    /// Base for planar extents; it is also instantiated directly. Equality here applies only to
    /// exact IfcPlanarExtent instances, not to subclasses.
    /// </summary>
    public class IfcPlanarExtent : IfcGeometricRepresentationItem
    {
        /// <summary>IfcPlanarExtent.SizeInX - Size of planar extent measured along local curve's X-axis.</summary>
        public readonly Entry<double> SizeInX;

        /// <summary>IfcPlanarExtent.SizeInY - Size of planar extent measured along local curve's Y-axis.</summary>
        public readonly Entry<double> SizeInY;

        public override IfcClassId ClassId() => IfcClassId.IfcPlanarExtent;

        /// <summary>Initializes a new instance of the <see cref="IfcPlanarExtent"/> class.</summary>
        public IfcPlanarExtent(
            IfcDatabase database,
            IfcId id,
            Entry<double> sizeInX_1,
            Entry<double> sizeInY_2)
            : this(database, id, sizeInX_1, sizeInY_2, ComputeContentHash(sizeInX_1, sizeInY_2))
        {
            // Only the public constructor registers the instance. The protected one also serves
            // subclasses and Spawn probes, which register themselves or not at all.
            this.AddToDatabase();
        }

        /// <summary>Initializes a new instance of the <see cref="IfcPlanarExtent"/> class.</summary>
        protected IfcPlanarExtent(
            IfcDatabase database,
            IfcId id,
            Entry<double> sizeInX_1,
            Entry<double> sizeInY_2,
            uint contentHash)
            : base(database, id, contentHash)
        {
            this.SizeInX = sizeInX_1;
            this.SizeInY = sizeInY_2;
        }

        /// <summary>Creates a new, or restores an older instance of IfcPlanarExtent</summary>
        /// <param name="db">The database</param>
        public static IfcPlanarExtent Spawn(IfcDatabase db, Entry<double> sizeInX_1, Entry<double> sizeInY_2)
        {
            // Computed once and shared by the probe and the new instance.
            var contentHash = ComputeContentHash(sizeInX_1, sizeInY_2);
            // A detached probe with no database and a null id, used only as a content key for the
            // lookup.
            var existing = db.ExistingIfcId(new IfcPlanarExtent(null, IfcId.Null, sizeInX_1, sizeInY_2, contentHash));
            if (existing != null)
            {
                // When several stored instances match, the lowest id wins, so repeated Spawn calls
                // return the same instance.
                return (IfcPlanarExtent)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            }
            // The new id is one past the current maximum id in the database.
            var result = new IfcPlanarExtent(db, new IfcId(db.MaxIfcId() + 1), sizeInX_1, sizeInY_2, contentHash);
            result.AddToDatabase();
            return result;
        }

        /// <summary>
        /// Parses SizeInX, then SizeInY. A missing token is read as "$". A parse failure is logged,
        /// the field becomes a null entry and the flag becomes false, but the entity is still
        /// created and registered.
        /// </summary>
        public static (bool, IfcBase) TryPlanarExtentFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid guid, List<string> data)
        {
            bool success = true;
            string token = (0 < data.Count) ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(token, out Entry<double> sizeInX_1))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPlanarExtent " + id.ToIfcString() + " : Cannot parse Entry<double> from " + token);
                sizeInX_1 = new Entry<double>(DataEntry.Null, 0);
            }
            token = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(token, out Entry<double> sizeInY_2))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPlanarExtent " + id.ToIfcString() + " : Cannot parse Entry<double> from " + token);
                sizeInY_2 = new Entry<double>(DataEntry.Null, 0);
            }
            return (success, new IfcPlanarExtent(database, id, sizeInX_1, sizeInY_2));
        }

        /// <summary>Roundtrip to instance side</summary>
        public override string ToString() =>
            this.IfcId.ToIfcString()
            + "= IFCPLANAREXTENT("
            + SizeInX.ToIfcString()+ ","
            + SizeInY.ToIfcString()+ ");";

        /// <summary>IfcPlanarExtent reference IfcIds (except OwnerHistory)</summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Sizes are plain values, so the extent refers to no other entity.
            yield break;
        }

        /// <summary>Recursive copy implementation</summary>
        /// <param name="map">Existing copied objects</param>
        /// <param name="other">The entity being copied</param>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId copied = SharedExtensions.IfcIdCopy(this.IfcId, map);
            // Sizes carry no ids, so only the entity's own id goes through the map. The
            // constructor registers the copy in the target.
            new IfcPlanarExtent(other, copied, this.SizeInX, this.SizeInY);
        }

        /// <summary> SameContent except id</summary>
        public override bool SameData(IIfcBase item) => this.SameContent(item);

        /// <summary> SameContent except id</summary>
        public override bool SameContent(IIfcBase item)
        {
            // The class id check rejects subclasses such as IfcPlanarBox, which pass the type
            // test. Without it, a box would equal an extent of the same size.
            return item != null
                && item is IfcPlanarExtent ifcPlanarExtent
                && IfcClassId.IfcPlanarExtent == ifcPlanarExtent.ClassId()
                && this.SizeInX == ifcPlanarExtent.SizeInX
                && this.SizeInY == ifcPlanarExtent.SizeInY;
        }

        /// <summary>
        /// Order is SizeInX, then SizeInY. Changing it changes every stored hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<double> sizeInX_1, Entry<double> sizeInY_2)
        {
            var crc = new Obtevia.Crc32();
            crc.Add(sizeInX_1);
            crc.Add(sizeInY_2);
            return crc.Inverse;
        }

        /// <summary>Select IfcPropertySetDefinitions that are to be added to this instance when copying</summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            yield break;
        }

        /// <summary>Deep content hash code based on external information</summary>
        /// <param name="addOns">Id's from IfcRelDefinesByProperties</param>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Obtevia.Crc32();
            crc.Add(this.SizeInX);
            crc.Add(this.SizeInY);
            var addOns_this_Id = (addOns != null && addOns.TryGetValue(this.IfcId, out var tryGetValue_this_Id)) ? tryGetValue_this_Id : null;
            // Add-ons are folded in last. A null map or a missing entry counts as an empty set.
            crc.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, addOns_this_Id, addOns, true));
            return crc.Inverse;
        }

        /// <summary>Deep content comparison based on external information</summary>
        /// <param name="thisAddOns">Id's from IfcRelDefinesByProperties, of this entity</param>
        /// <param name="item">Item to compare to, not null</param>
        /// <param name="itemAddOns">Id's from IfcRelDefinesByProperties, of item</param>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcPlanarExtent typed_item)) return false;
            // Same subclass exclusion as SameContent: only exact IfcPlanarExtent instances compare
            // equal.
            if (IfcClassId.IfcPlanarExtent != typed_item.ClassId()) return false;
            if (this.SizeInX != typed_item.SizeInX) return false;
            if (this.SizeInY != typed_item.SizeInY) return false;
            var addOns_this_Id = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var tryGetValue_this_Id)) ? tryGetValue_this_Id : null;
            var addOns_item_Id = (itemAddOns != null && itemAddOns.TryGetValue(typed_item.IfcId, out var tryGetValue_item_Id)) ? tryGetValue_item_Id : null;
            return SharedDeepComparison.DeepEqualsExpressSet(this.Database, addOns_this_Id, thisAddOns, typed_item.Database, addOns_item_Id, itemAddOns, true);
        }
    }
}
