/*
 * Models a face whose boundaries are held by the base IfcFace as a collection of ids, extended
 * with a surface reference and a SameSense flag. The three fields pass through every operation in
 * the same order: Bounds, FaceSurface, SameSense. Bounds is always handled with the ExpressSet
 * helpers in hashing, content comparison and deep comparison, never with plain equality.
 * FaceSurface is an ordinary reference that is remapped on copy and followed in deep comparison.
 * Spawn deduplicates against the database before registering a new object, while the public
 * constructor registers at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcFaceSurface : IfcFace, IIfcSurfaceOrFaceSurface
    {
        #region IIfcBase

        public override IfcClassId ClassId() => IfcClassId.IfcFaceSurface;

        #endregion IIfcBase

        #region Fields

        /// <summary>
        /// Reference to the underlying surface; listed by ReferencedIfcIds only when it holds a
        /// non-null value.
        /// </summary>
        public readonly Entry<IfcId> FaceSurface;
        public readonly Entry<bool> SameSense;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Registers via AddToDatabase, so parsing and AddCopyTo add their objects to the given
        /// database by constructing them.
        /// </summary>
        public IfcFaceSurface(IfcDatabase database, IfcId id,
            Entry<ReadOnlyCollection<IfcId>> bounds_1, Entry<IfcId> faceSurface_2, Entry<bool> sameSense_3)
            : this(database, id,
                  bounds_1, faceSurface_2, sameSense_3, ComputeContentHash(bounds_1, faceSurface_2, sameSense_3))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Only bounds_1 and the hash go to the base; this constructor sets the other two fields
        /// and does not register.
        /// </summary>
        private IfcFaceSurface(IfcDatabase database, IfcId id,
            Entry<ReadOnlyCollection<IfcId>> bounds_1, Entry<IfcId> faceSurface_2, Entry<bool> sameSense_3,
            uint contentHash)
            : base(database, id,
                  bounds_1, contentHash)
        {
            FaceSurface = faceSurface_2; SameSense = sameSense_3;
        }

        public static IfcFaceSurface Spawn(IfcDatabase db,
            Entry<ReadOnlyCollection<IfcId>> bounds_1, Entry<IfcId> faceSurface_2, Entry<bool> sameSense_3)
        {
            uint contentHash = ComputeContentHash(bounds_1, faceSurface_2, sameSense_3);
            // The probe has a null database and IfcId.Null, so it is never added. A match returns
            // the candidate with the smallest Id.
            var match = db.ExistingIfcId(
                new IfcFaceSurface(null, IfcId.Null, bounds_1, faceSurface_2, sameSense_3, contentHash));
            if (match != null) { return (IfcFaceSurface)db.GetObject(new IfcId(match.Select(x => x.Id).Min())); }

            // The new id is MaxIfcId plus one, e.g. 13 after 12.
            var newObj = new IfcFaceSurface(db, new IfcId(db.MaxIfcId() + 1),
                bounds_1, faceSurface_2, sameSense_3, contentHash);
            newObj.AddToDatabase();
            return newObj;
        }

        #endregion Constructors

        #region Parsing

        public static (bool success, IfcBase item) TryFaceSurfaceFromIfcString(IfcDatabase database,
            IfcId id, QGuid _, List<string> data)
        {
            bool success = true;

            Entry<ReadOnlyCollection<IfcId>> bounds_1; // infoType INFOREF
            // Missing arguments fall back to "$", the null value, so a short list parses instead
            // of throwing.
            string arg0 = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(arg0, out bounds_1))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcFaceSurface {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {arg0}");
                // The fallback is a null entry holding an empty collection rather than a null one.
                // Later code can then iterate Bounds without a null check.
                bounds_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            Entry<IfcId> faceSurface_2; // infoType INFOREF
            string arg1 = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(arg1, out faceSurface_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcFaceSurface {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {arg1}");
                faceSurface_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            Entry<bool> sameSense_3; // infoType LOGICAL
            string arg2 = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(arg2, out sameSense_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcFaceSurface {ImportIO.ToIfcString(id)} : Cannot parse Entry<bool> from {arg2}");
                sameSense_3 = new Entry<bool>(DataEntry.Null, false);
            }

            // Returned even on failure; the object is already registered by its constructor.
            return (success, 
                    new IfcFaceSurface(database, id, bounds_1, faceSurface_2, sameSense_3));
        }

        public override string ToString() {
            return "" +
            ImportIO.ToIfcString(IfcId) + "= IFCFACESURFACE(" +
            /* Bounds  */ ImportIO.ToIfcString(Bounds) + "," +
            /* FaceSurface  */ ImportIO.ToIfcString(FaceSurface) + "," +
            /* SameSense  */ ImportIO.ToIfcString(SameSense) + 
            ");";
        }

        #endregion Parsing

        #region AddCopy

        /// <summary>
        /// Yields the base ids first, then FaceSurface if set and not null.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var e in base.ReferencedIfcIds())
            {
                yield return e;
            }
            if(FaceSurface.Data == DataEntry.Value){ var r = FaceSurface.Value; if(!r.IsNull) yield return FaceSurface.Value; }
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Both reference fields are remapped through map. SameSense holds no id and is reused.
            // The copy registers itself in other.
            var id = IfcId.IfcIdCopy(map);
            var bounds_1 = ImportExtensions.IfcIdCopy(Bounds, map);
            var faceSurface_2 = ImportExtensions.IfcIdCopy(FaceSurface, map);
            new IfcFaceSurface(other,id,bounds_1, faceSurface_2, SameSense);
        }

        #endregion AddCopy

        #region DataAndContent

        public override bool SameData(IIfcBase item) => SameContent(item);

        public override bool SameContent(IIfcBase item)
        {
            if (item == null) { return false; }

            if (!(item is IfcFaceSurface l)) { return false; }

            // Bounds goes through ContentEqualsExpressSet, matching the AddExpressSet used for the
            // hash; the other fields use ==.
            return l != null &&
        Bounds.ContentEqualsExpressSet(l.Bounds) &&
        FaceSurface == (l.FaceSurface) &&
        SameSense == (l.SameSense);
        }

        /// <summary>
        /// CRC32 of Bounds as an express set, then FaceSurface, then SameSense, returning Inverse;
        /// the order must stay fixed.
        /// </summary>
        private static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> bounds_1, Entry<IfcId> faceSurface_2, Entry<bool> sameSense_3)
        {
            var c = new Crc32();
            c.AddExpressSet(bounds_1);
            ImportIO.Add(c, faceSurface_2);
            ImportIO.Add(c, sameSense_3);
            return c.Inverse;
        }

        #endregion DataAndContent

        #region DeepComparison

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Hashes Bounds and FaceSurface deeply through the database, then SameSense, then the
        /// add-on list for this IfcId, or null when absent.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var c = new Crc32();
            ImportDeepComparison.AddDeepHashExpressSet(c, Database, Bounds, addOns);
            ImportDeepComparison.AddDeepHash(c, Database, FaceSurface, addOns);
            ImportIO.Add(c, SameSense);
            var x = addOns != null && addOns.TryGetValue(IfcId, out var value) ? value : null;
            c.Add(SharedDeepComparison.DeepHashExpressSet(Database, x, addOns, true));
            return c.Inverse;
        }

        /// <summary>
        /// Checks the same parts as DeepHash in the same order and stops at the first difference.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) { return false; }

            if (!(item is IfcFaceSurface l)){ return false; }

            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, Bounds, thisAddOns, l.Database,l.Bounds, itemAddOns)){ return false; }
            if (!ImportDeepComparison.DeepEquals(Database, FaceSurface, thisAddOns, l.Database,l.FaceSurface, itemAddOns)){ return false; }
            if (SameSense != (l.SameSense)){ return false; }
            var x0 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var value0) ? value0 : null;
            var x1 = itemAddOns != null && itemAddOns.TryGetValue(l.IfcId, out var value1) ? value1 : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, x0, thisAddOns, l.Database,x1, itemAddOns, true)){ return false; }

            return true;
        }

        #endregion DeepComparison
    }
}
