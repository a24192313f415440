/*
 * Holds an IFC face outer bound as an entity of an IfcDatabase; its loop reference and orientation
 * flag are passed to and read back from the IfcFaceBound base. An entity is created in one of
 * three ways: Spawn reuses an entry with equal content, the string importer builds one from parsed
 * attributes, and AddCopyTo rebuilds one inside another database. The public constructor registers
 * the entity in its database as a side effect, but the private one does not. A CRC-based content
 * hash drives the duplicate lookup, while DeepHash and DeepEquals also take in the referenced loop
 * and any add-ons linked to this entity's id.
 */
using NotIfc;
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcFaceOuterBound : IfcFaceBound
    {
        public override IfcClassId ClassId() { return IfcClassId.IfcFaceOuterBound; }

        // Base constructor; use Spawn methods instead to create a new entity,
        // or use corresponding item from database instead.


        public IfcFaceOuterBound(IfcDatabase database, IfcId id, Entry<IfcId> bound_1, Entry<bool> orientation_2) : this(database, id, bound_1, orientation_2, ComputeContentHash(bound_1, orientation_2))
        {
            // Registration sits here and not in the private constructor, so Spawn can build a
            // lookup probe with a null database that is never added.
            AddToDatabase();
        }

        /// <summary>
        /// Takes the hash ready-made, so Spawn computes it once for both the probe and the real
        /// entity.
        /// </summary>
        private IfcFaceOuterBound(IfcDatabase database, IfcId id, Entry<IfcId> bound_1, Entry<bool> orientation_2, uint contentHash) : base(database, id, bound_1, orientation_2, contentHash)
        {
        }

        /// <summary>
        /// Preferred way to create a new IfcFaceOuterBound.
        /// Returns an existing IfcFaceOuterBound if present, otherwise actually creates a new one.
        /// </summary>
        public static IfcFaceOuterBound Spawn(IfcDatabase db, Entry<IfcId> bound_1, Entry<bool> orientation_2)
        {
            var hash = ComputeContentHash(bound_1, orientation_2);
            // The probe has no database and a null id and is never registered; it only carries the
            // content and the hash for the lookup.
            var existing = db.ExistingIfcId(new IfcFaceOuterBound(null, IfcId.Null, bound_1, orientation_2, hash));
            // When several entries match, the lowest id wins: matches with ids 12 and 7 return
            // entity 7.
            if(existing != null) return (IfcFaceOuterBound)db.GetObject(new IfcId(existing.Select(x=>x.Id).Min()));
            // A new id continues past the current maximum, so a maximum of 40 gives the new entity
            // id 41.
            var result = new IfcFaceOuterBound(db, new IfcId(db.MaxIfcId() + 1), bound_1, orientation_2, hash);
            result.AddToDatabase();
            return result;
        }

        public static (bool, IfcBase) TryFaceOuterBoundFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            var success = true;
            string part;
            // A missing position is read as "$", so a short attribute list still yields an entity
            // instead of an index error.
            part = data.Count > 0 ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(part, out Entry<IfcId> bound_1))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcFaceOuterBound " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + part);
                // On a parse failure the error is reported, the attribute falls back to a null
                // entry, and building goes on with success set to false.
                bound_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            part = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(part, out Entry<bool> orientation_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcFaceOuterBound " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<bool> from " + part);
                orientation_2 = new Entry<bool>(DataEntry.Null, false);
            }
            // The public constructor is used here, so even a partly failed parse registers the
            // entity in the database.
            return (success, new IfcFaceOuterBound(database, id, bound_1, orientation_2));
        }

        public override string ToString()
        {
            // Attributes are written in the order the importer reads them, bound first and then
            // orientation.
            return ImportIO.ToIfcString(IfcId) + "= IFCFACEOUTERBOUND(" +
                        ImportIO.ToIfcString(Bound) + "," +
                        ImportIO.ToIfcString(Orientation) + ");";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The own id and the bound reference are translated through the map; the orientation
            // is a plain value and is copied unchanged.
            var localCopyId = IfcId.IfcIdCopy(map);
            var copyBound = Bound.IfcIdCopy(map);
            // The new object is not kept, because the public constructor's registration in the
            // other database is what makes the copy persist.
            new IfcFaceOuterBound(other, localCopyId
                , copyBound
                , Orientation
                );
            return;
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            // No ClassId check is needed here because the class is sealed, so the type test alone
            // already rules out every other class.
            if (item is IfcFaceOuterBound other)
            {
                return
                    Bound == other.Bound &&
                    Orientation == other.Orientation &&
                    true;
            }
            else
            {
                return false;
            }
        }

        private static uint ComputeContentHash(Entry<IfcId> bound_1, Entry<bool> orientation_2)
        {
            // Attributes are added in declaration order, so reordering these calls would change
            // the hash of every entity.
            var crc = new Crc32();
            crc.Add(bound_1);
            crc.Add(orientation_2);
            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            // Returns nothing, so this entity is never an add-on of another entity.
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc = new Crc32();
            // The bound goes through AddDeepHash with the database so the referenced entity can be
            // resolved, while the orientation is added as a plain value.
            crc.AddDeepHash(Database, Bound, addOns);
            crc.Add(Orientation);
            // Add-ons are looked up by this entity's id; a null dictionary or a missing key gives
            // null, which is still passed to the set hash.
            var linkedAddOns = addOns != null && addOns.TryGetValue(IfcId, out var x0) ? x0 : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, linkedAddOns, addOns, true));
            return crc.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcFaceOuterBound d)) return false;
            // The bound is compared through both databases because the two entities may live in
            // different ones; the orientation is then compared directly.
            if (!Database.DeepEquals(Bound, thisAddOns, d.Database, d.Bound, itemAddOns)) return false;
            if (Orientation != d.Orientation) return false;
            var thisLinkedAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var x0) ? x0 : null;
            var itemLinkedAddOns = itemAddOns != null && itemAddOns.TryGetValue(d.IfcId, out var x1) ? x1 : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisLinkedAddOns, thisAddOns, d.Database, itemLinkedAddOns, itemAddOns, true);
        }

    }
}
