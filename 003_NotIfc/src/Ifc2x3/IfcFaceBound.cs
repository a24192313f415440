/*
 * Models a face boundary as one entity reference plus a boolean flag, and covers its life in an
 * IfcDatabase: deduplicating creation, parsing from and writing to its textual entity form,
 * copying into another database, and shallow and deep comparison. The content hash passed to the
 * base constructor is built from the same two fields that SameContent compares, so the two must
 * change together. Spawn first probes the database with an unregistered instance. Only if no match
 * is found does it create a registered one. The public constructor registers immediately.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    public class IfcFaceBound : IfcTopologicalRepresentationItem
    {
        #region IIfcBase

        public override IfcClassId ClassId() => IfcClassId.IfcFaceBound;

        #endregion IIfcBase

        #region Fields

        public readonly Entry<IfcId> Bound;
        public readonly Entry<bool> Orientation;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Calls AddToDatabase, so building an object this way also adds it to database; parsing
        /// and AddCopyTo rely on that side effect.
        /// </summary>
        public IfcFaceBound(IfcDatabase database, IfcId id,
            Entry<IfcId> bound_1, Entry<bool> orientation_2)
            : this(database, id,
                  bound_1, orientation_2, ComputeContentHash(bound_1, orientation_2))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Does not register, which lets Spawn build a probe with a null database and lets
        /// IfcFaceOuterBound chain here without registering twice.
        /// </summary>
        protected IfcFaceBound(IfcDatabase database, IfcId id,
            Entry<IfcId> bound_1, Entry<bool> orientation_2,
            uint contentHash)
            : base(database, id, contentHash)
        {
            Bound = bound_1; Orientation = orientation_2;
        }

        public static IfcFaceBound Spawn(IfcDatabase db,
            Entry<IfcId> bound_1, Entry<bool> orientation_2)
        {
            uint contentHash = ComputeContentHash(bound_1, orientation_2);
            // The probe carries the precomputed hash and IfcId.Null. ExistingIfcId gives null when
            // nothing matches, otherwise the candidates. The smallest Id among them is returned,
            // so the choice does not depend on enumeration order.
            var match = db.ExistingIfcId(new IfcFaceBound(null, IfcId.Null,
                bound_1, orientation_2, contentHash));
            if (match != null) { return (IfcFaceBound)db.GetObject(new IfcId(match.Select(x => x.Id).Min())); }

            // A new object takes one more than the largest id in use, e.g. 41 when MaxIfcId
            // returns 40.
            var newObj = new IfcFaceBound(db, new IfcId(db.MaxIfcId() + 1),
                bound_1, orientation_2, contentHash);
            newObj.AddToDatabase();
            return newObj;
        }

        #endregion Constructors

        #region Parsing

        public static (bool success, IfcBase item) TryFaceBoundFromIfcString(IfcDatabase database,
    IfcId id, QGuid _, List<string> data)
        {
            bool success = true;

            Entry<IfcId> bound_1; // infoType INFOREF
            // A missing argument is read as "$", the null value of the entity text, so short data
            // lists take the same parse path.
            string arg0 = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(arg0, out bound_1))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcFaceBound {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {arg0}");
                // On failure the field becomes a null entry and parsing goes on, so each bad
                // argument gets its own error message.
                bound_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            Entry<bool> orientation_2; // infoType LOGICAL
            string arg1 = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(arg1, out orientation_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcFaceBound {ImportIO.ToIfcString(id)} : Cannot parse Entry<bool> from {arg1}");
                orientation_2 = new Entry<bool>(DataEntry.Null, false);
            }

            // The object is built and registered even when success is false; the caller decides
            // what to do with it.
            return (success, 
                    new IfcFaceBound(database, id, bound_1, orientation_2));
        }

        public override string ToString() {
            return "" +
            ImportIO.ToIfcString(IfcId) + "= IFCFACEBOUND(" +
            /* Bound  */ ImportIO.ToIfcString(Bound) + "," +
            /* Orientation  */ ImportIO.ToIfcString(Orientation) + 
            ");";
        }

        #endregion Parsing

        #region AddCopy

        /// <summary>
        /// Yields at most one id: Bound, only when it holds a value that is not IfcId.Null.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() { if(Bound.Data == DataEntry.Value){ var r = Bound.Value; if(!r.IsNull) yield return Bound.Value; } }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // References are remapped through map, while Orientation holds no id and is reused as
            // is. The new object is not kept here because its public constructor registers it in
            // other.
            var id = IfcId.IfcIdCopy(map);
            var bound_1 = ImportExtensions.IfcIdCopy(Bound, map);
            new IfcFaceBound(other,id,bound_1, Orientation);
        }

        #endregion AddCopy

        #region DataAndContent

        public override bool SameData(IIfcBase item) => SameContent(item);

        public override bool SameContent(IIfcBase item)
        {
            if (item == null) { return false; }

            // The ClassId check rejects derived types such as IfcFaceOuterBound, which pass the
            // type test but report their own class id.
            if (!(item is IfcFaceBound l)) { return false; }

            return l != null &&
        IfcClassId.IfcFaceBound == l.ClassId() &&
        Bound == (l.Bound) &&
        Orientation == (l.Orientation);
        }

        /// <summary>
        /// CRC32 over the fields in declaration order, returning Inverse; changing the order or the
        /// fields hashed changes the hash of every instance.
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
        /// Follows Bound through the database and adds Orientation directly. It then mixes in the
        /// hash of the add-on list stored for this IfcId, or of null when addOns is null or has no
        /// entry.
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
        /// Checks the same parts in the same order as DeepHash; keep the two in step when a field
        /// changes.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) { return false; }

            if (!(item is IfcFaceBound l)){ return false; }

            if (IfcClassId.IfcFaceBound != l.ClassId()) { return false; }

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
