/*
 * Represents a planar box: the two numeric sizes inherited from IfcPlanarExtent plus a Placement
 * entry that may reference another entity in an IfcDatabase. Entities enter the database in two
 * ways. The public constructor is used by the file reader TryPlanarBoxFromIfcString and by
 * AddCopyTo. Spawn first asks the database for an entity with equal content and returns it instead
 * of adding a duplicate. A CRC content hash over the same three fields that SameContent compares
 * is fixed at construction, while DeepHash and DeepEquals also look through Placement and at the
 * add-on ids registered for the entity.
 */
namespace NotIfc.Ifc2x3
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    /// <summary>
    /// Sealed, so SameContent and DeepEquals can rely on the type test alone, whereas
    /// IfcPlanarExtent must also check ClassId to reject subclasses such as this one.
    /// </summary>
    public sealed class IfcPlanarBox : IfcPlanarExtent
    {
        /// <summary>IfcPlanarBox.Placement - If the Placement is not given, the origin of the XY-plane shall be co-located with the origin of the curve's world coordinate system, i.e. it is not relative.</summary>
        public readonly Entry<IfcId> Placement;

        /// <summary>
        /// Reported instead of the IfcPlanarExtent id; IfcPlanarExtent.SameContent and DeepEquals
        /// compare against this value to reject planar boxes.
        /// </summary>
        public override IfcClassId ClassId() => IfcClassId.IfcPlanarBox;

        /// <summary>Initializes a new instance of the <see cref="IfcPlanarBox"/> class.</summary>
        public IfcPlanarBox(
            IfcDatabase database,
            IfcId id,
            Entry<double> sizeInX_1,
            Entry<double> sizeInY_2,
            Entry<IfcId> placement_3)
            : this(database, id, sizeInX_1, sizeInY_2, placement_3, ComputeContentHash(sizeInX_1, sizeInY_2, placement_3))
        {
            // Only the public constructor registers the entity; the private one does not, which
            // lets Spawn build an unregistered probe and add the final object itself.
            this.AddToDatabase();
        }

        private IfcPlanarBox(
            IfcDatabase database,
            IfcId id,
            Entry<double> sizeInX_1,
            Entry<double> sizeInY_2,
            Entry<IfcId> placement_3,
            uint contentHash)
            : base(database, id, sizeInX_1, sizeInY_2, contentHash)
        {
            this.Placement = placement_3;
        }

        /// <summary>Creates a new, or restores an older instance of IfcPlanarBox</summary>
        /// <param name="db">The database</param>
        public static IfcPlanarBox Spawn(IfcDatabase db, Entry<double> sizeInX_1, Entry<double> sizeInY_2, Entry<IfcId> placement_3)
        {
            var contentHash = ComputeContentHash(sizeInX_1, sizeInY_2, placement_3);
            // The probe has no database and a null id; it serves only as the content to match in
            // ExistingIfcId and is never registered.
            var existing = db.ExistingIfcId(new IfcPlanarBox(null, IfcId.Null, sizeInX_1, sizeInY_2, placement_3, contentHash));
            if (existing != null)
            {
                // Several stored entities can match; the lowest id is taken so repeated calls
                // return the same one, e.g. matches with ids 7 and 12 give 7.
                return (IfcPlanarBox)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            }
            // New ids follow the current maximum: with a highest id of 41 the new box gets 42.
            var result = new IfcPlanarBox(db, new IfcId(db.MaxIfcId() + 1), sizeInX_1, sizeInY_2, placement_3, contentHash);
            // Required because the private constructor does not register the object.
            result.AddToDatabase();
            return result;
        }

        /// <summary>
        /// Fills the three fields from positional tokens and treats a missing token as "$". A
        /// failed field is logged, replaced by a Null entry, and parsing goes on, so one call
        /// reports every bad field and still returns a registered entity, with the flag telling
        /// whether all fields parsed.
        /// </summary>
        public static (bool, IfcBase) TryPlanarBoxFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid guid, List<string> data)
        {
            bool success = true;
            string token = (0 < data.Count) ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(token, out Entry<double> sizeInX_1))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPlanarBox " + id.ToIfcString() + " : Cannot parse Entry<double> from " + token);
                sizeInX_1 = new Entry<double>(DataEntry.Null, 0);
            }
            token = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(token, out Entry<double> sizeInY_2))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPlanarBox " + id.ToIfcString() + " : Cannot parse Entry<double> from " + token);
                sizeInY_2 = new Entry<double>(DataEntry.Null, 0);
            }
            token = (2 < data.Count) ? data[2] : "$";
            // Placement is read as a select with the database, matching SelectToIfcString in
            // ToString, while the sizes need no database.
            if (!ImportIO.TrySelectFromIfcString(token, database, out Entry<IfcId> placement_3))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPlanarBox " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + token);
                placement_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            return (success, new IfcPlanarBox(database, id, sizeInX_1, sizeInY_2, placement_3));
        }

        /// <summary>Roundtrip to instance side</summary>
        public override string ToString() =>
            this.IfcId.ToIfcString()
            + "= IFCPLANARBOX("
            + SizeInX.ToIfcString()+ ","
            + SizeInY.ToIfcString()+ ","
            + Placement.SelectToIfcString(this.Database)+ ");";

        /// <summary>IfcPlanarBox reference IfcIds (except OwnerHistory)</summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Only Placement can reference another entity, and only when it holds a value other
            // than the null id; the sizes are plain numbers and the base yields nothing.
            if (this.Placement.Data == DataEntry.Value && !this.Placement.Value.IsNull) yield return this.Placement.Value;
        }

        /// <summary>Recursive copy implementation</summary>
        /// <param name="map">Existing copied objects</param>
        /// <param name="other">The entity being copied</param>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The own id and Placement are translated through map so the copy points at copies in
            // other; the sizes pass through unchanged, and the public constructor registers the
            // copy in other.
            IfcId copied = SharedExtensions.IfcIdCopy(this.IfcId, map);
            Entry<IfcId> placement_3 = ImportExtensions.IfcIdCopy(this.Placement, map);
            new IfcPlanarBox(other, copied, this.SizeInX, this.SizeInY, placement_3);
        }

        /// <summary> SameContent except id</summary>
        public override bool SameData(IIfcBase item) => this.SameContent(item);

        /// <summary> SameContent except id</summary>
        public override bool SameContent(IIfcBase item)
        {
            // Compares every field except the id; SameData delegates here because this entity has
            // no GlobalId or OwnerHistory.
            return item != null
                && item is IfcPlanarBox ifcPlanarBox
                && this.SizeInX == ifcPlanarBox.SizeInX
                && this.SizeInY == ifcPlanarBox.SizeInY
                && this.Placement == ifcPlanarBox.Placement;
        }

        /// <summary>
        /// Covers the same fields, in the same order, as SameContent, so entities equal there get
        /// equal hashes.
        /// </summary>
        private static uint ComputeContentHash(Entry<double> sizeInX_1, Entry<double> sizeInY_2, Entry<IfcId> placement_3)
        {
            var crc = new Obtevia.Crc32();
            crc.Add(sizeInX_1);
            crc.Add(sizeInY_2);
            crc.Add(placement_3);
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
            // Unlike the sizes, Placement goes through AddDeepHash with the database and addOns,
            // so the referenced entity is hashed through the database instead of the bare entry
            // alone.
            crc.AddDeepHash(this.Database, this.Placement, addOns);
            // Add-on ids for this entity, or null when no map is given or the id has no entry; the
            // set hash is added in both cases.
            var addOns_this_Id = (addOns != null && addOns.TryGetValue(this.IfcId, out var tryGetValue_this_Id)) ? tryGetValue_this_Id : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, addOns_this_Id, addOns, true));
            return crc.Inverse;
        }

        /// <summary>Deep content comparison based on external information</summary>
        /// <param name="thisAddOns">Id's from IfcRelDefinesByProperties, of this entity</param>
        /// <param name="item">Item to compare to, not null</param>
        /// <param name="itemAddOns">Id's from IfcRelDefinesByProperties, of item</param>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Fields are checked in the same order DeepHash hashes them, and the cheap size
            // comparisons come before the deep Placement comparison across both databases.
            if (item == null) return false;
            if (!(item is IfcPlanarBox typed_item)) return false;
            if (this.SizeInX != typed_item.SizeInX) return false;
            if (this.SizeInY != typed_item.SizeInY) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.Placement, thisAddOns, typed_item.Database, typed_item.Placement, itemAddOns)) return false;
            var addOns_this_Id = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var tryGetValue_this_Id)) ? tryGetValue_this_Id : null;
            var addOns_item_Id = (itemAddOns != null && itemAddOns.TryGetValue(typed_item.IfcId, out var tryGetValue_item_Id)) ? tryGetValue_item_Id : null;
            // Both entities' add-on sets must match as well; a missing list on either side is
            // passed on as null.
            return SharedDeepComparison.DeepEqualsExpressSet(this.Database, addOns_this_Id, thisAddOns, typed_item.Database, addOns_item_Id, itemAddOns, true);
        }
    }
}
