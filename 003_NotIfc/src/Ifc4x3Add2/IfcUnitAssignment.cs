/*
 * Holds a unit-assignment entity whose one attribute, Units, is a list of ids that point at unit
 * objects in an IfcDatabase. Instances come from the public constructor, from Spawn, from parsing
 * in TryUnitAssignmentFromIfcString, or from AddCopyTo into another database, and each of these
 * paths calls AddToDatabase. A CRC32 content hash of the unit ids is computed before construction
 * and handed to the base. That hash covers the same attribute SameContent compares. DeepHash and
 * DeepEquals go further, following the referenced objects and this entity's add-on list through
 * the database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcUnitAssignment : IfcBase, IUnitAssignment
    {
        /// <summary>
        /// When Data is not DataEntry.Value, the readers in this class treat the list as empty
        /// rather than reading Value.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> Units;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcUnitAssignment;
        }

        /// <summary>
        /// Resolution is deferred because Select is lazy, so each enumeration looks the ids up in
        /// Database again. Ids whose object does not implement IUnit are dropped by OfType, and so
        /// are null lookups.
        /// </summary>
        public IEnumerable<IUnit> AssignedUnits
        {
            get
            {
                if (Units.Data != DataEntry.Value)
                    return new List<IUnit>();
                return Units.Value.Select(Database.GetObject).OfType<IUnit>();
            }
        }

        public IfcUnitAssignment(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> units_1) :
            this(database, id, units_1, ComputeContentHash(units_1))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Does not register the object, which lets Spawn build a throwaway probe with a null
        /// database and a null id.
        /// </summary>
        private IfcUnitAssignment(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> units_1, uint contentHash) :
            base(database, id, contentHash)
        {
            Units = units_1;
        }

        public static IfcUnitAssignment Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> units_1)
        {
            uint contentHash = ComputeContentHash(units_1);

            // The probe only carries the precomputed hash and the Units data so the database can
            // search for an entity with equal content.
            IEnumerable<IfcId> st = db.ExistingIfcId(new IfcUnitAssignment(null, NotIfc.IfcId.Null, units_1, contentHash));
            // When several matching entities exist, the one with the smallest id is reused, so
            // repeated Spawn calls with the same units return the same object.
            if (st != null)
                return (IfcUnitAssignment)db.GetObject(new IfcId(st.Min(x => x.Id)));
            // A new id is one past the current maximum; for example, a maximum of 41 gives 42.
            IfcUnitAssignment spawned = new IfcUnitAssignment(db, new IfcId(db.MaxIfcId() + 1), units_1, contentHash);
            // Needed because the private constructor, unlike the public one, does not register the
            // object.
            spawned.AddToDatabase();
            return spawned;
        }

        public static (bool, IfcBase) TryUnitAssignmentFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool success = true;
            string s;

            // A missing field is read as "$", so a short data list is handled like an unset
            // attribute.
            s = 0 < data.Count ? data[0] : "$";
            // On failure the error is logged and a Null entry with an empty collection is
            // substituted. The entity is still built and registered, and the false flag tells the
            // caller.
            if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<ReadOnlyCollection<IfcId>> units_1)) { success = false; Messages.Handle(Messages.Type.Error, "IfcUnitAssignment " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + s); units_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }

            return (success, new IfcUnitAssignment(database, id, units_1));
        }

        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) +
                "= IFCUNITASSIGNMENT(" +
                ImportIO.SelectToIfcString(Units, Database) +
                ");";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Yielded lazily. Null ids inside the list are skipped, so the result holds only real
            // references.
            if (Units.Data == DataEntry.Value && Units.Value != null)
            {
                foreach (IfcId id in Units.Value.Where(id => !id.IsNull))
                {
                    yield return id;
                }
            }
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId ifcId = IfcId.IfcIdCopy(map);
            // Every unit id is translated through map so the copy points at the counterparts in
            // the other database.
            Entry<ReadOnlyCollection<IfcId>> units_1 = Units.IfcIdCopy(map);

            // The public constructor recomputes the content hash from the remapped ids and
            // registers the copy in other.
            new IfcUnitAssignment(other, ifcId, units_1);
        }

        /// <summary>
        /// With no global id or owner history in this class, data equality reduces to content
        /// equality.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            return item != null && item is IfcUnitAssignment a && Units.ContentEqualsExpressSet(a.Units);
        }

        private static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> units_1)
        {
            Crc32 hash = new Crc32();
            ImportExtensions.AddExpressSet(hash, units_1);
            return hash.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 hash = new Crc32();
            ImportDeepComparison.AddDeepHashExpressSet(hash, Database, Units, addOns);

            // The add-on list is looked up under this entity's own id; a missing dictionary or key
            // gives null.
            List<IfcId> pIdRefs = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> _addOn) ? _addOn : null;
            hash.Add(Database.DeepHashExpressSet(pIdRefs, addOns, true));

            return hash.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            if (!(item is IfcUnitAssignment a))
                return false;
            if (!Database.DeepEqualsExpressSet(Units, thisAddOns, a.Database, a.Units, itemAddOns))
                return false;

            // Each side's add-on list is taken from its own dictionary under its own id, because
            // the two entities can live in different databases with different ids.
            List<IfcId> pIdRefs = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> _addOn) ? _addOn : null;
            List<IfcId> itemPidRefs = itemAddOns != null && itemAddOns.TryGetValue(a.IfcId, out List<IfcId> _itemAddOn) ? _itemAddOn : null;
            return Database.DeepEqualsExpressSet(pIdRefs, thisAddOns, a.Database, itemPidRefs, itemAddOns, true);
        }
    }
}
