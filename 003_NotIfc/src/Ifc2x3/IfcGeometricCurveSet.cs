/*
 * Holds a geometric curve set in an IfcDatabase, whose only attribute is Elements, a collection of
 * ids that the set helpers hash, compare and copy. Its life cycle matches the other records: the
 * public constructor hashes and registers, while Spawn first looks for an existing equal record.
 * It never attaches to another object, so its deep hash and deep equality cover only its elements
 * and any add-ons attached to it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcGeometricCurveSet : IfcGeometricSet
    {
        public override IfcClassId ClassId() { return IfcClassId.IfcGeometricCurveSet; }
        public IfcGeometricCurveSet(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> elements_1)
            : this(database, id, elements_1, ComputeContentHash(elements_1))
        { AddToDatabase(); }
        /// <summary>
        /// Private and non-registering, since the class is sealed; Spawn uses it both for the
        /// lookup probe with a null database and for the record it registers itself.
        /// </summary>
        IfcGeometricCurveSet(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> elements_1, uint contentHash)
            : base(database, id, elements_1, contentHash)
        {
        }
        /// <summary>
        /// Returns the lowest-id existing set with equal content if any; otherwise it registers a
        /// new set at one past the highest id.
        /// </summary>
        public static IfcGeometricCurveSet Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> elements_1)
        {
            uint hash = ComputeContentHash(elements_1);
            IEnumerable<IfcId> similar = db.ExistingIfcId(new IfcGeometricCurveSet(null, IfcId.Null, elements_1, hash));
            if (similar != null)
                return (IfcGeometricCurveSet)db.GetObject(new IfcId(similar.Select(x => x.Id).Min()));
            IfcGeometricCurveSet ifcGeometricCurveSet = new IfcGeometricCurveSet(db, new IfcId(db.MaxIfcId() + 1), elements_1, hash);
            ifcGeometricCurveSet.AddToDatabase();
            return ifcGeometricCurveSet;
        }

        public static (bool ok, IfcBase item) TryGeometricCurveSetFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            string s;
            bool ok = true;

            s = 0 < data.Count ? data[0] : "$";
            Entry<ReadOnlyCollection<IfcId>> elements_1;
            // The elements are read as a select value using the database; on failure an error is
            // logged, ok becomes false, and an empty Null collection is used so the set is still
            // built and registered.
            if (!ImportIO.TrySelectFromIfcString(s, database, out elements_1)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcGeometricCurveSet " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + s); elements_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }

            return (ok, new IfcGeometricCurveSet(database, id, elements_1));
        }

        public override string ToString()
        {
            // The elements are written through the database, matching how the parser reads them
            // back as a select value.
            return
                this.IfcId.ToIfcString() + "= IFCGEOMETRICCURVESET(" +
                Elements.SelectToIfcString(Database) +
                ");";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        { return base.ReferencedIfcIds(); }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id = this.IfcId.IfcIdCopy(map);
            var elements_1 = Elements.IfcIdCopy(map);
            new IfcGeometricCurveSet(other, id, elements_1);
        }

        public override bool SameData(IIfcBase item)
        { return SameContent(item); }
        public override bool SameContent(IIfcBase item)
        {
            // As the class is sealed, the type test alone fixes the class, so no class id check is
            // needed.
            if (item is IfcGeometricCurveSet ifcGeometricCurveSet)
            {
                return (Elements.ContentEqualsExpressSet(ifcGeometricCurveSet.Elements));
            }
            return false;
        }

        static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> elements_1)
        {
            Crc32 crc32 = new Crc32();
            crc32.AddExpressSet(elements_1);
            return crc32.Inverse;
        }

        /// <summary>
        /// Empty, so this set is never treated as an add-on of another object.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        { return Enumerable.Empty<IfcId>(); }

        /// <summary>
        /// Elements are deep hashed as a set through the database, then this set's own add-ons,
        /// found by its id, are hashed as a set.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc32 = new Crc32();
            crc32.AddDeepHashExpressSet(Database, Elements, addOns);
            List<IfcId> thisAddOns = (addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> tmpThisAddOns) ? tmpThisAddOns : null);
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, (thisAddOns), (addOns), true));
            return crc32.Inverse;
        }

        /// <summary>
        /// Mirrors DeepHash: the element sets are compared deeply across the two databases first,
        /// then each side's add-ons, each looked up in its own dictionary.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) { return false; }
            if (!(item is IfcGeometricCurveSet ifcGeometricCurveSet)) { return false; }
            if (!Database.DeepEqualsExpressSet(Elements, thisAddOns, ifcGeometricCurveSet.Database, ifcGeometricCurveSet.Elements, itemAddOns)) { return false; }
            List<IfcId> thisAddOns_ = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> thisAddOns__) ? thisAddOns__ : null);
            List<IfcId> itemAddOns_ = (itemAddOns != null && itemAddOns.TryGetValue(ifcGeometricCurveSet.IfcId, out List<IfcId> itemAddOns__) ? itemAddOns__ : null);
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOns_, thisAddOns, ifcGeometricCurveSet.Database, itemAddOns_, itemAddOns, true);
        }
    }
}
