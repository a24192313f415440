/*
 * Models a faceted boundary-representation solid whose single outer shell reference is stored by
 * the IfcManifoldSolidBrep base as Outer. It follows the same scheme as the other entities: a
 * content hash of Outer goes to the base constructor, Spawn reuses an equal object already in the
 * database or registers a new one, and the public constructor registers on its own. Deep hashing
 * and deep equality follow Outer into the database and include any add-on list kept for this
 * object's id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcFacetedBrep : IfcManifoldSolidBrep
    {
        #region IIfcBase

        public override IfcClassId ClassId() => IfcClassId.IfcFacetedBrep;

        #endregion IIfcBase

        #region Constructors

        /// <summary>
        /// Registering constructor, used by parsing and AddCopyTo.
        /// </summary>
        public IfcFacetedBrep(IfcDatabase database, IfcId id,
            Entry<IfcId> outer_1)
            : this(database, id,
                  outer_1, ComputeContentHash(outer_1))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Non-registering path, so Spawn can build a probe with a null database and IfcId.Null.
        /// </summary>
        private IfcFacetedBrep(IfcDatabase database, IfcId id,
            Entry<IfcId> outer_1,
            uint contentHash)
            : base(database, id,
                  outer_1, contentHash)
        {
        }

        public static IfcFacetedBrep Spawn(IfcDatabase db,
            Entry<IfcId> outer_1)
        {
            uint contentHash = ComputeContentHash(outer_1);
            // A match yields the object with the smallest matching Id; no match gives null and
            // falls through to creation.
            var match = db.ExistingIfcId(new IfcFacetedBrep(null, IfcId.Null,
                outer_1, contentHash));
            if (match != null) { return (IfcFacetedBrep)db.GetObject(new IfcId(match.Select(x => x.Id).Min())); }

            // New ids continue from the highest in use, e.g. 100 gives 101.
            var newObj = new IfcFacetedBrep(db, new IfcId(db.MaxIfcId() + 1),
                outer_1, contentHash);
            newObj.AddToDatabase();
            return newObj;
        }

        #endregion Constructors

        #region Parsing

        public static (bool success, IfcBase item) TryFacetedBrepFromIfcString(IfcDatabase database,
    IfcId id, QGuid _, List<string> data)
        {
            bool success = true;

            Entry<IfcId> outer_1; // infoType INFOREF
            // A missing argument reads as "$", the null value.
            string arg0 = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(arg0, out outer_1))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcFacetedBrep {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {arg0}");
                // On failure Outer becomes a null entry and an error is reported; the object is
                // still built.
                outer_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // Already registered by the constructor, whatever success is.
            return (success, 
                    new IfcFacetedBrep(database, id, outer_1));
        }

        public override string ToString() {
            return "" +
            ImportIO.ToIfcString(IfcId) + "= IFCFACETEDBREP(" +
            /* Outer  */ ImportIO.ToIfcString(Outer) + 
            ");";
        }

        #endregion Parsing

        #region AddCopy

        /// <summary>
        /// Yields the single Outer id from the base when it is set and not null.
        /// </summary>
        override public IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

        override public void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Outer is remapped through map, and the constructor registers the copy in other.
            var id = IfcId.IfcIdCopy(map);
            var outer_1 = ImportExtensions.IfcIdCopy(Outer, map);
            new IfcFacetedBrep(other,id,outer_1);
        }

        #endregion AddCopy

        #region DataAndContent

        public override bool SameData(IIfcBase item) => SameContent(item);

        public override bool SameContent(IIfcBase item)
        {
            if (item == null) { return false; }

            // The class is sealed, so the type test alone excludes other classes.
            if (!(item is IfcFacetedBrep l)) { return false; }

            return l != null &&
        Outer == (l.Outer);
        }

        /// <summary>
        /// CRC32 of the one field, returning Inverse.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> outer_1)
        {
            var c = new Crc32();
            ImportIO.Add(c, outer_1);
            return c.Inverse;
        }

        #endregion DataAndContent

        #region DeepComparison

        override public IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Deep hash of Outer, then of the add-on list for this IfcId, or of null when there is
        /// none.
        /// </summary>
        override public uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var c = new Crc32();
            ImportDeepComparison.AddDeepHash(c, Database, Outer, addOns);
            var x = addOns != null && addOns.TryGetValue(IfcId, out var value) ? value : null;
            c.Add(SharedDeepComparison.DeepHashExpressSet(Database, x, addOns, true));
            return c.Inverse;
        }

        /// <summary>
        /// Same two checks as DeepHash, in the same order.
        /// </summary>
        override public bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) { return false; }

            if (!(item is IfcFacetedBrep l)){ return false; }

            if (!ImportDeepComparison.DeepEquals(Database, Outer, thisAddOns, l.Database,l.Outer, itemAddOns)){ return false; }
            var x0 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var value0) ? value0 : null;
            var x1 = itemAddOns != null && itemAddOns.TryGetValue(l.IfcId, out var value1) ? value1 : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, x0, thisAddOns, l.Database,x1, itemAddOns, true)){ return false; }

            return true;
        }

        #endregion DeepComparison
    }
}
