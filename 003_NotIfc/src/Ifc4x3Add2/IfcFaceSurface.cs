/*
 * Holds an IFC face surface as an entity of an IfcDatabase: a face whose bound references are kept
 * by the IfcFace base, plus a face surface reference and a SameSense flag. Spawn hashes the three
 * attributes with CRC32 and asks the database for an entity with equal content; it returns the
 * lowest matching id or else registers a new entity under the next id. The importer reads three
 * positional attributes, ToString writes them in the same order, and AddCopyTo remaps every
 * reference through an id map when copying into another database. The class is not sealed, so the
 * content and deep comparisons check ClassId to keep an instance of a derived class from matching.
 */
using NotIfc;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    public class IfcFaceSurface : IfcFace, IIfcSurfaceOrFaceSurface
    {
        public override IfcClassId ClassId() { return IfcClassId.IfcFaceSurface; }

        // Base constructor; use Spawn methods instead to create a new entity,
        // or use corresponding item from database instead.

        public readonly Entry<IfcId> FaceSurface;
        /// <summary>
        /// This is a plain flag and not a reference, so AddCopyTo passes it through unchanged and
        /// ReferencedIfcIds leaves it out.
        /// </summary>
        public readonly Entry<bool> SameSense;

        public IfcFaceSurface(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> bounds_1, Entry<IfcId> faceSurface_2, Entry<bool> sameSense_3) : this(database, id, bounds_1, faceSurface_2, sameSense_3, ComputeContentHash(bounds_1, faceSurface_2, sameSense_3))
        {
            // Only this constructor registers the entity, which keeps Spawn's probe out of the
            // database.
            AddToDatabase();
        }

        /// <summary>
        /// Protected so a derived class can reach this base with its own hash computed in advance.
        /// </summary>
        protected IfcFaceSurface(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> bounds_1, Entry<IfcId> faceSurface_2, Entry<bool> sameSense_3, uint contentHash) : base(database, id, bounds_1, contentHash)
        {
            FaceSurface = faceSurface_2;
            SameSense = sameSense_3;
        }

        /// <summary>
        /// Preferred way to create a new IfcFaceSurface.
        /// Returns an existing IfcFaceSurface if present, otherwise actually creates a new one.
        /// </summary>
        public static IfcFaceSurface Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> bounds_1, Entry<IfcId> faceSurface_2, Entry<bool> sameSense_3)
        {
            var hash = ComputeContentHash(bounds_1, faceSurface_2, sameSense_3);
            // The probe has a null database and a null id; it carries only the content and the
            // hash for ExistingIfcId.
            var existing = db.ExistingIfcId(new IfcFaceSurface(null, IfcId.Null, bounds_1, faceSurface_2, sameSense_3, hash));
            // Among several matches the smallest id is returned, for example 3 out of 3, 8 and 15.
            if(existing != null) return (IfcFaceSurface)db.GetObject(new IfcId(existing.Select(x=>x.Id).Min()));
            // The new id is one past the largest in the database, so a maximum of 99 gives 100.
            var result = new IfcFaceSurface(db, new IfcId(db.MaxIfcId() + 1), bounds_1, faceSurface_2, sameSense_3, hash);
            result.AddToDatabase();
            return result;
        }

        public static (bool, IfcBase) TryFaceSurfaceFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            var success = true;
            string part;
            // Missing trailing attributes are read as "$", so short data lists are parsed instead
            // of throwing.
            part = data.Count > 0 ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(part, out Entry<ReadOnlyCollection<IfcId>> bounds_1))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcFaceSurface " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + part);
                // A failed bounds parse falls back to a null entry that holds
                // ImportIO.EmptyIfcIdCollection instead of a null collection, so later code that
                // walks Bounds has a collection to work with.
                bounds_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            part = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(part, out Entry<IfcId> faceSurface_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcFaceSurface " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + part);
                faceSurface_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            part = data.Count > 2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(part, out Entry<bool> sameSense_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcFaceSurface " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<bool> from " + part);
                sameSense_3 = new Entry<bool>(DataEntry.Null, false);
            }
            // The entity is built and registered even when success is false, so the caller must
            // check the flag to learn about failed attributes.
            return (success, new IfcFaceSurface(database, id, bounds_1, faceSurface_2, sameSense_3));
        }

        public override string ToString()
        {
            // The output order matches the input positions: bounds, then face surface, then
            // SameSense.
            return ImportIO.ToIfcString(IfcId) + "= IFCFACESURFACE(" +
                        ImportIO.ToIfcString(Bounds) + "," +
                        ImportIO.ToIfcString(FaceSurface) + "," +
                        ImportIO.ToIfcString(SameSense) + ");";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds())
            {
                yield return id;
            }
            // Only a present entry with a non-null id is reported; otherwise nothing is added
            // after the base's ids.
            if (FaceSurface.Data == DataEntry.Value)
            {
                var id = FaceSurface.Value;
                if (!id.IsNull) yield return FaceSurface.Value;
            }
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var localCopyId = IfcId.IfcIdCopy(map);
            // Both reference attributes are remapped through the map, while SameSense is copied as
            // it is.
            var copyBounds = Bounds.IfcIdCopy(map);
            var copyFaceSurface = FaceSurface.IfcIdCopy(map);
            // The result is discarded, because the public constructor has already registered the
            // copy in the other database.
            new IfcFaceSurface(other, localCopyId
                , copyBounds
                , copyFaceSurface
                , SameSense
                );
            return;
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            // The ClassId check makes a plain IfcFaceSurface differ from any instance of a derived
            // class, even one with equal attributes.
            if (item is IfcFaceSurface other && IfcClassId.IfcFaceSurface == other.ClassId())
            {
                // Bounds are compared through ContentEqualsExpressSet, matching the AddExpressSet
                // call in the hash, while the two single attributes use ==.
                return
                    Bounds.ContentEqualsExpressSet(other.Bounds) &&
                    FaceSurface == other.FaceSurface &&
                    SameSense == other.SameSense &&
                    true;
            }
            else
            {
                return false;
            }
        }

        private static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> bounds_1, Entry<IfcId> faceSurface_2, Entry<bool> sameSense_3)
        {
            var crc = new Crc32();
            // The order here, bounds then face surface then SameSense, fixes the hash; changing it
            // changes every stored hash.
            crc.AddExpressSet(bounds_1);
            crc.Add(faceSurface_2);
            crc.Add(sameSense_3);
            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc = new Crc32();
            // Both references are hashed through the database so their targets can be resolved,
            // while SameSense is added as a plain value.
            crc.AddDeepHashExpressSet(Database, Bounds, addOns);
            crc.AddDeepHash(Database, FaceSurface, addOns);
            crc.Add(SameSense);
            // A null dictionary or a missing key leaves linkedAddOns null, and it is still folded
            // into the hash.
            var linkedAddOns = addOns != null && addOns.TryGetValue(IfcId, out var x0) ? x0 : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, linkedAddOns, addOns, true));
            return crc.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcFaceSurface d)) return false;
            // This repeats the class check from SameContent so that deep equality also rejects
            // instances of derived classes.
            if (IfcClassId.IfcFaceSurface != d.ClassId()) return false;
            if (!Database.DeepEqualsExpressSet(Bounds, thisAddOns, d.Database, d.Bounds, itemAddOns)) return false;
            if (!Database.DeepEquals(FaceSurface, thisAddOns, d.Database, d.FaceSurface, itemAddOns)) return false;
            if (SameSense != d.SameSense) return false;
            var thisLinkedAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var x0) ? x0 : null;
            var itemLinkedAddOns = itemAddOns != null && itemAddOns.TryGetValue(d.IfcId, out var x1) ? x1 : null;
            // Once all attributes match, the result depends only on whether the add-on lists
            // linked to each entity's id compare equal as sets.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisLinkedAddOns, thisAddOns, d.Database, itemLinkedAddOns, itemAddOns, true);
        }

    }
}
