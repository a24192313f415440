/*
 * Represents a plane surface whose only stored field, Position inherited from
 * IfcElementarySurface, references another entity in the database. The public constructor
 * registers the entity, and Spawn reuses a stored entity of equal content or else adds one with
 * the next free id. TryPlaneFromIfcString builds a plane from a parsed record, and AddCopyTo
 * rebuilds it in another database with Position remapped. Shallow equality and the content hash
 * look only at the Position entry, while DeepHash and DeepEquals resolve Position through the
 * database and include the entity's add-on ids.
 */
namespace NotIfc.Ifc2x3
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    /// <summary>
    /// Sealed, so the type test in SameContent and DeepEquals is enough to tell a plane apart from
    /// other surfaces.
    /// </summary>
    public sealed class IfcPlane : IfcElementarySurface
    {
        public override IfcClassId ClassId() => IfcClassId.IfcPlane;

        /// <summary>Initializes a new instance of the <see cref="IfcPlane"/> class.</summary>
        public IfcPlane(
            IfcDatabase database,
            IfcId id,
            Entry<IfcId> position_1)
            : this(database, id, position_1, ComputeContentHash(position_1))
        {
            // Registration happens only here; the private constructor leaves the object outside
            // the database so Spawn can use it as a probe.
            this.AddToDatabase();
        }

        private IfcPlane(
            IfcDatabase database,
            IfcId id,
            Entry<IfcId> position_1,
            uint contentHash)
            : base(database, id, position_1, contentHash)
        {
        }

        /// <summary>Creates a new, or restores an older instance of IfcPlane</summary>
        /// <param name="db">The database</param>
        public static IfcPlane Spawn(IfcDatabase db, Entry<IfcId> position_1)
        {
            var contentHash = ComputeContentHash(position_1);
            // The probe has no database and a null id and is only used as content to match.
            var existing = db.ExistingIfcId(new IfcPlane(null, IfcId.Null, position_1, contentHash));
            if (existing != null)
            {
                // When several planes match, the lowest id is returned, e.g. ids 3 and 9 give 3.
                return (IfcPlane)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            }
            // The next free id is one above the current maximum, and the plane is registered
            // explicitly because the private constructor does not do it.
            var result = new IfcPlane(db, new IfcId(db.MaxIfcId() + 1), position_1, contentHash);
            result.AddToDatabase();
            return result;
        }

        /// <summary>
        /// Reads Position from the first token and treats a missing token as "$". On failure it
        /// logs an error, uses a Null entry, and still returns a registered plane with false as the
        /// flag.
        /// </summary>
        public static (bool, IfcBase) TryPlaneFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid guid, List<string> data)
        {
            bool success = true;
            string token = (0 < data.Count) ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(token, out Entry<IfcId> position_1))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPlane " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + token);
                position_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            return (success, new IfcPlane(database, id, position_1));
        }

        /// <summary>Roundtrip to instance side</summary>
        public override string ToString() =>
            this.IfcId.ToIfcString()
            + "= IFCPLANE("
            + Position.ToIfcString()+ ");";

        /// <summary>IfcPlane reference IfcIds (except OwnerHistory)</summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Position is held by the base, so the base decides which ids are reported.
            return base.ReferencedIfcIds();
        }

        /// <summary>Recursive copy implementation</summary>
        /// <param name="map">Existing copied objects</param>
        /// <param name="other">The entity being copied</param>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId copied = SharedExtensions.IfcIdCopy(this.IfcId, map);
            // Position is translated through map so the copy references the copied placement; the
            // new plane registers itself in other.
            Entry<IfcId> position_1 = ImportExtensions.IfcIdCopy(this.Position, map);
            new IfcPlane(other, copied, position_1);
        }

        /// <summary> SameContent except id</summary>
        public override bool SameData(IIfcBase item) => this.SameContent(item);

        /// <summary> SameContent except id</summary>
        public override bool SameContent(IIfcBase item)
        {
            // The id is ignored, so two planes with the same Position entry match; SameData uses
            // the same test since there is no GlobalId or OwnerHistory.
            return item != null
                && item is IfcPlane ifcPlane
                && this.Position == ifcPlane.Position;
        }

        /// <summary>
        /// Hashes Position alone, the same field SameContent compares.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> position_1)
        {
            var crc = new Obtevia.Crc32();
            crc.Add(position_1);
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
            // Position is hashed through the database with addOns instead of by its raw entry, in
            // step with the deep comparison in DeepEquals.
            crc.AddDeepHash(this.Database, this.Position, addOns);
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
            if (item == null) return false;
            if (!(item is IfcPlane typed_item)) return false;
            // Returns false as soon as the deep Position comparison across the two databases
            // fails, before the add-on sets are looked at.
            if (!ImportDeepComparison.DeepEquals(this.Database, this.Position, thisAddOns, typed_item.Database, typed_item.Position, itemAddOns)) return false;
            var addOns_this_Id = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var tryGetValue_this_Id)) ? tryGetValue_this_Id : null;
            var addOns_item_Id = (itemAddOns != null && itemAddOns.TryGetValue(typed_item.IfcId, out var tryGetValue_item_Id)) ? tryGetValue_item_Id : null;
            return SharedDeepComparison.DeepEqualsExpressSet(this.Database, addOns_this_Id, thisAddOns, typed_item.Database, addOns_item_Id, itemAddOns, true);
        }
    }
}
