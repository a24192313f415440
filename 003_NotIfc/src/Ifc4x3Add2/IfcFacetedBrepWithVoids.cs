/*
 * Holds an IFC faceted B-rep with voids, extending IfcFacetedBrep with a collection of void
 * references next to the inherited Outer shell. Its content hash covers Outer and the Voids set,
 * and Spawn uses it to return the lowest-id entity with equal content or to register a new one
 * under the next id. The importer reads Outer then Voids, ToString writes them in the same order,
 * and AddCopyTo remaps both through an id map into another database. ReferencedIfcIds, DeepHash
 * and DeepEquals extend the base behaviour with the non-null void ids and any add-ons linked to
 * this entity's id.
 */
using NotIfc;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcFacetedBrepWithVoids : IfcFacetedBrep
    {
        public override IfcClassId ClassId() { return IfcClassId.IfcFacetedBrepWithVoids; }

        // Base constructor; use Spawn methods instead to create a new entity,
        // or use corresponding item from database instead.

        public readonly Entry<ReadOnlyCollection<IfcId>> Voids;

        public IfcFacetedBrepWithVoids(IfcDatabase database, IfcId id, Entry<IfcId> outer_1, Entry<ReadOnlyCollection<IfcId>> voids_2) : this(database, id, outer_1, voids_2, ComputeContentHash(outer_1, voids_2))
        {
            // Only this constructor registers the entity, which keeps Spawn's probe out of the
            // database.
            AddToDatabase();
        }

        /// <summary>
        /// Its own hash over Outer and Voids is passed to the protected base constructor, so the
        /// base's Outer-only hash is never computed and no registration happens there.
        /// </summary>
        private IfcFacetedBrepWithVoids(IfcDatabase database, IfcId id, Entry<IfcId> outer_1, Entry<ReadOnlyCollection<IfcId>> voids_2, uint contentHash) : base(database, id, outer_1, contentHash)
        {
            Voids = voids_2;
        }

        /// <summary>
        /// Preferred way to create a new IfcFacetedBrepWithVoids.
        /// Returns an existing IfcFacetedBrepWithVoids if present, otherwise actually creates a new one.
        /// </summary>
        public static IfcFacetedBrepWithVoids Spawn(IfcDatabase db, Entry<IfcId> outer_1, Entry<ReadOnlyCollection<IfcId>> voids_2)
        {
            var hash = ComputeContentHash(outer_1, voids_2);
            // The probe is built with a null database and a null id purely for the content lookup.
            var existing = db.ExistingIfcId(new IfcFacetedBrepWithVoids(null, IfcId.Null, outer_1, voids_2, hash));
            // When several entities match, the smallest id is chosen.
            if(existing != null) return (IfcFacetedBrepWithVoids)db.GetObject(new IfcId(existing.Select(x=>x.Id).Min()));
            // The next id is one past the current maximum in the database.
            var result = new IfcFacetedBrepWithVoids(db, new IfcId(db.MaxIfcId() + 1), outer_1, voids_2, hash);
            result.AddToDatabase();
            return result;
        }

        public static (bool, IfcBase) TryFacetedBrepWithVoidsFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            var success = true;
            string part;
            // Absent attributes default to "$" so short lists do not index out of range.
            part = data.Count > 0 ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(part, out Entry<IfcId> outer_1))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcFacetedBrepWithVoids " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + part);
                outer_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            part = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(part, out Entry<ReadOnlyCollection<IfcId>> voids_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcFacetedBrepWithVoids " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + part);
                // A failed Voids parse falls back to a null entry that holds
                // ImportIO.EmptyIfcIdCollection.
                voids_2 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            // The entity is registered even if success is false.
            return (success, new IfcFacetedBrepWithVoids(database, id, outer_1, voids_2));
        }

        public override string ToString()
        {
            // The written order, Outer then Voids, matches the positions the importer reads.
            return ImportIO.ToIfcString(IfcId) + "= IFCFACETEDBREPWITHVOIDS(" +
                        ImportIO.ToIfcString(Outer) + "," +
                        ImportIO.ToIfcString(Voids) + ");";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds())
            {
                yield return id;
            }
            // The Value is checked for null and null ids are skipped: a collection holding 5, a
            // null id and 9 yields 5 and 9 after the base's Outer.
            if (Voids.Data == DataEntry.Value && Voids.Value != null) foreach (var id in Voids.Value.Where(id => !id.IsNull)) yield return id;
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var localCopyId = IfcId.IfcIdCopy(map);
            var copyOuter = Outer.IfcIdCopy(map);
            // Each id in Voids is remapped through the same map as Outer and the entity's own id.
            var copyVoids = Voids.IfcIdCopy(map);
            // The copy is registered by the public constructor, so the object itself is dropped.
            new IfcFacetedBrepWithVoids(other, localCopyId
                , copyOuter
                , copyVoids
                );
            return;
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            // The class is sealed, so the type test alone is enough and no ClassId check is
            // needed.
            if (item is IfcFacetedBrepWithVoids other)
            {
                return
                    Outer == other.Outer &&
                    Voids.ContentEqualsExpressSet(other.Voids) &&
                    true;
            }
            else
            {
                return false;
            }
        }

        private static uint ComputeContentHash(Entry<IfcId> outer_1, Entry<ReadOnlyCollection<IfcId>> voids_2)
        {
            var crc = new Crc32();
            crc.Add(outer_1);
            // Outer is hashed first and Voids second; this order is part of every stored hash.
            crc.AddExpressSet(voids_2);
            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc = new Crc32();
            crc.AddDeepHash(Database, Outer, addOns);
            // Voids are hashed as a set through the database, after Outer.
            crc.AddDeepHashExpressSet(Database, Voids, addOns);
            // Add-ons linked to this id are looked up, giving null when the dictionary is null or
            // has no entry for the id.
            var linkedAddOns = addOns != null && addOns.TryGetValue(IfcId, out var x0) ? x0 : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, linkedAddOns, addOns, true));
            return crc.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            // No ClassId check is needed because the class is sealed.
            if (!(item is IfcFacetedBrepWithVoids d)) return false;
            if (!Database.DeepEquals(Outer, thisAddOns, d.Database, d.Outer, itemAddOns)) return false;
            // Voids are compared as sets across the two databases, after Outer has matched.
            if (!Database.DeepEqualsExpressSet(Voids, thisAddOns, d.Database, d.Voids, itemAddOns)) return false;
            var thisLinkedAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var x0) ? x0 : null;
            var itemLinkedAddOns = itemAddOns != null && itemAddOns.TryGetValue(d.IfcId, out var x1) ? x1 : null;
            // The final result depends only on the add-on lists linked to the two ids.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisLinkedAddOns, thisAddOns, d.Database, itemLinkedAddOns, itemAddOns, true);
        }

    }
}
