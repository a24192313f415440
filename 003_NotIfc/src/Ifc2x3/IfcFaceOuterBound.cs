/*
 * Models the outer boundary of a face using the two fields stored by its IfcFaceBound base. It
 * supplies its own class id, hash, parsing, text form, copying and comparisons. Both classes
 * compute their content hash identically from the same fields. However, the base SameContent
 * accepts only the IfcFaceBound class id, and this type's SameContent accepts only
 * IfcFaceOuterBound instances, so an outer bound and a plain bound with equal fields never count
 * as the same content. Creation follows the base pattern: Spawn probes with an unregistered
 * instance, while the public constructor registers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcFaceOuterBound : IfcFaceBound
    {
        #region IIfcBase

        public override IfcClassId ClassId() => IfcClassId.IfcFaceOuterBound;

        #endregion IIfcBase

        #region Constructors

        /// <summary>
        /// Chains through the private constructor to the protected base constructor, neither of
        /// which registers, so AddToDatabase runs exactly once, here.
        /// </summary>
        public IfcFaceOuterBound(IfcDatabase database, IfcId id,
            Entry<IfcId> bound_1, Entry<bool> orientation_2)
            : this(database, id,
                  bound_1, orientation_2, ComputeContentHash(bound_1, orientation_2))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Unregistered path used by Spawn for its probe and for the object it then registers
        /// explicitly.
        /// </summary>
        private IfcFaceOuterBound(IfcDatabase database, IfcId id,
            Entry<IfcId> bound_1, Entry<bool> orientation_2,
            uint contentHash)
            : base(database, id,
                  bound_1, orientation_2, contentHash)
        {
        }

        public static IfcFaceOuterBound Spawn(IfcDatabase db,
            Entry<IfcId> bound_1, Entry<bool> orientation_2)
        {
            uint contentHash = ComputeContentHash(bound_1, orientation_2);
            // On a match, the smallest candidate Id is fetched and cast to this type; with no
            // match ExistingIfcId gives null.
            var match = db.ExistingIfcId(new IfcFaceOuterBound(null, IfcId.Null,
                bound_1, orientation_2, contentHash));
            if (match != null) { return (IfcFaceOuterBound)db.GetObject(new IfcId(match.Select(x => x.Id).Min())); }

            // The new id is one above the current maximum, e.g. 8 when MaxIfcId returns 7.
            var newObj = new IfcFaceOuterBound(db, new IfcId(db.MaxIfcId() + 1),
                bound_1, orientation_2, contentHash);
            newObj.AddToDatabase();
            return newObj;
        }

        #endregion Constructors

        #region Parsing

        public static (bool success, IfcBase item) TryFaceOuterBoundFromIfcString(IfcDatabase database,
    IfcId id, QGuid _, List<string> data)
        {
            bool success = true;

            Entry<IfcId> bound_1; // infoType INFOREF
            // Absent arguments parse as "$", the null value, instead of failing on the index.
            string arg0 = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(arg0, out bound_1))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcFaceOuterBound {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {arg0}");
                // A failed field is replaced by a null entry so later arguments are still parsed
                // and reported.
                bound_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            Entry<bool> orientation_2; // infoType LOGICAL
            string arg1 = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(arg1, out orientation_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcFaceOuterBound {ImportIO.ToIfcString(id)} : Cannot parse Entry<bool> from {arg1}");
                orientation_2 = new Entry<bool>(DataEntry.Null, false);
            }

            // Constructed and registered in database regardless of success.
            return (success, 
                    new IfcFaceOuterBound(database, id, bound_1, orientation_2));
        }

        public override string ToString() {
            return "" +
            ImportIO.ToIfcString(IfcId) + "= IFCFACEOUTERBOUND(" +
            /* Bound  */ ImportIO.ToIfcString(Bound) + "," +
            /* Orientation  */ ImportIO.ToIfcString(Orientation) + 
            ");";
        }

        #endregion Parsing

        #region AddCopy

        /// <summary>
        /// Yields the same single Bound id as the base, when it is set and not null.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Bound is remapped through map; Orientation has no reference and is passed unchanged.
            // The constructor registers the copy in other.
            var id = IfcId.IfcIdCopy(map);
            var bound_1 = ImportExtensions.IfcIdCopy(Bound, map);
            new IfcFaceOuterBound(other,id,bound_1, Orientation);
        }

        #endregion AddCopy

        #region DataAndContent

        public override bool SameData(IIfcBase item) => SameContent(item);

        public override bool SameContent(IIfcBase item)
        {
            if (item == null) { return false; }

            // The class is sealed, so this type test alone excludes every other class and no
            // ClassId check is needed.
            if (!(item is IfcFaceOuterBound l)) { return false; }

            return l != null &&
        Bound == (l.Bound) &&
        Orientation == (l.Orientation);
        }

        /// <summary>
        /// Same CRC32 over Bound then Orientation as the base, so equal fields give equal hashes
        /// across both classes.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> bound_1, Entry<bool> orientation_2)
        {
            var c = new Crc32();
            ImportIO.Add(c, bound_1);
            ImportIO.Add(c, orientation_2);
            return c.Inverse;
        }

        #endregion DataAndContent

        #region DeepComparison

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Deep hash of Bound through the database, then Orientation, then the add-on list for this
        /// IfcId, or null when there is none.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var c = new Crc32();
            ImportDeepComparison.AddDeepHash(c, Database, Bound, addOns);
            ImportIO.Add(c, Orientation);
            var x = addOns != null && addOns.TryGetValue(IfcId, out var value) ? value : null;
            c.Add(SharedDeepComparison.DeepHashExpressSet(Database, x, addOns, true));
            return c.Inverse;
        }

        /// <summary>
        /// Mirrors DeepHash part by part; without a ClassId check, the sealed type test decides the
        /// class.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) { return false; }

            if (!(item is IfcFaceOuterBound l)){ return false; }

            if (!ImportDeepComparison.DeepEquals(Database, Bound, thisAddOns, l.Database,l.Bound, itemAddOns)){ return false; }
            if (Orientation != (l.Orientation)){ return false; }
            var x0 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var value0) ? value0 : null;
            var x1 = itemAddOns != null && itemAddOns.TryGetValue(l.IfcId, out var value1) ? value1 : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, x0, thisAddOns, l.Database,x1, itemAddOns, true)){ return false; }

            return true;
        }

        #endregion DeepComparison
    }
}
