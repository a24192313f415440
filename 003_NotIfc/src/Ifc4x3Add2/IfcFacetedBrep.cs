/*
 * Holds an IFC faceted B-rep solid as an entity of an IfcDatabase; its only attribute is the Outer
 * shell reference passed to the IfcManifoldSolidBrep base. Spawn reuses an existing entity with an
 * equal CRC content hash or registers a new one under the next id, the importer reads the single
 * attribute, and AddCopyTo remaps it into another database. IfcFacetedBrepWithVoids derives from
 * this class through the protected constructor, so the comparisons check ClassId to keep such
 * instances from matching a plain IfcFacetedBrep.
 */
using NotIfc;
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    public class IfcFacetedBrep : IfcManifoldSolidBrep
    {
        public override IfcClassId ClassId() { return IfcClassId.IfcFacetedBrep; }

        // Base constructor; use Spawn methods instead to create a new entity,
        // or use corresponding item from database instead.


        public IfcFacetedBrep(IfcDatabase database, IfcId id, Entry<IfcId> outer_1) : this(database, id, outer_1, ComputeContentHash(outer_1))
        {
            // Only the public constructor registers the entity in its database.
            AddToDatabase();
        }

        /// <summary>
        /// IfcFacetedBrepWithVoids calls this with its own hash, which covers both its attributes.
        /// </summary>
        protected IfcFacetedBrep(IfcDatabase database, IfcId id, Entry<IfcId> outer_1, uint contentHash) : base(database, id, outer_1, contentHash)
        {
        }

        /// <summary>
        /// Preferred way to create a new IfcFacetedBrep.
        /// Returns an existing IfcFacetedBrep if present, otherwise actually creates a new one.
        /// </summary>
        public static IfcFacetedBrep Spawn(IfcDatabase db, Entry<IfcId> outer_1)
        {
            var hash = ComputeContentHash(outer_1);
            // The probe has a null database and a null id, so it is never stored; it only carries
            // the content and the hash for the lookup.
            var existing = db.ExistingIfcId(new IfcFacetedBrep(null, IfcId.Null, outer_1, hash));
            // Of the matching ids, the smallest is returned.
            if(existing != null) return (IfcFacetedBrep)db.GetObject(new IfcId(existing.Select(x=>x.Id).Min()));
            // New ids follow the current maximum, for example 41 after 40.
            var result = new IfcFacetedBrep(db, new IfcId(db.MaxIfcId() + 1), outer_1, hash);
            result.AddToDatabase();
            return result;
        }

        public static (bool, IfcBase) TryFacetedBrepFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            var success = true;
            string part;
            // A missing attribute is read as "$" before parsing.
            part = data.Count > 0 ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(part, out Entry<IfcId> outer_1))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcFacetedBrep " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + part);
                outer_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // The entity is registered even when the parse failed and Outer fell back to a null
            // entry.
            return (success, new IfcFacetedBrep(database, id, outer_1));
        }

        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCFACETEDBREP(" +
                        ImportIO.ToIfcString(Outer) + ");";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The own id and Outer are both translated through the map.
            var localCopyId = IfcId.IfcIdCopy(map);
            var copyOuter = Outer.IfcIdCopy(map);
            // The public constructor registers the copy in the other database, so the returned
            // object is not needed.
            new IfcFacetedBrep(other, localCopyId
                , copyOuter
                );
            return;
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            // For example, an IfcFacetedBrepWithVoids with the same Outer passes the type test but
            // fails the ClassId check.
            if (item is IfcFacetedBrep other && IfcClassId.IfcFacetedBrep == other.ClassId())
            {
                return
                    Outer == other.Outer &&
                    true;
            }
            else
            {
                return false;
            }
        }

        private static uint ComputeContentHash(Entry<IfcId> outer_1)
        {
            var crc = new Crc32();
            // Only Outer goes into the hash, so two breps with the same outer shell have equal
            // hashes.
            crc.Add(outer_1);
            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            // An empty list means this entity is not an add-on of any other entity.
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc = new Crc32();
            // Outer is hashed through the database so the shell it points to can be resolved.
            crc.AddDeepHash(Database, Outer, addOns);
            // Null is used when the dictionary is null or has no entry for this id.
            var linkedAddOns = addOns != null && addOns.TryGetValue(IfcId, out var x0) ? x0 : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, linkedAddOns, addOns, true));
            return crc.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcFacetedBrep d)) return false;
            // This mirrors the class check in SameContent, so a derived instance is never
            // deep-equal to a plain one.
            if (IfcClassId.IfcFacetedBrep != d.ClassId()) return false;
            if (!Database.DeepEquals(Outer, thisAddOns, d.Database, d.Outer, itemAddOns)) return false;
            var thisLinkedAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var x0) ? x0 : null;
            var itemLinkedAddOns = itemAddOns != null && itemAddOns.TryGetValue(d.IfcId, out var x1) ? x1 : null;
            // After Outer matches, the result depends on the add-on lists linked to both ids.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisLinkedAddOns, thisAddOns, d.Database, itemLinkedAddOns, itemAddOns, true);
        }

    }
}
