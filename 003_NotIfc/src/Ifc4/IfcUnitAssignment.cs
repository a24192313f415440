/*
 * Holds one entity whose single attribute is a set of ids pointing at unit objects, with parsing
 * from positional attribute strings, text output, copying into another database, and shallow and
 * deep comparison. Every object carries a content hash computed from the id set. The public
 * constructor registers the object in its database, while the private one leaves it unregistered
 * so it can act as a lookup probe for ExistingIfcId. Spawn and SpawnDeepCopyTo reuse a matching
 * object already in the database before creating one under the next free id. DeepHash and
 * DeepEquals both cover the same two parts: the referenced units and the add-on list keyed by this
 * object's id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    public sealed class IfcUnitAssignment : IfcBase, IUnitAssignment
    {
        /// <summary>
        /// Entry pairs a Data state with a Value; the collection is only read as ids when Data is
        /// DataEntry.Value.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> Units;
        public override IfcClassId ClassId() { return IfcClassId.IfcUnitAssignment; }

        public IEnumerable<IUnit> AssignedUnits
        {
            // Each id is resolved through Database.GetObject and only results implementing IUnit
            // are kept, so ids that resolve to null or to other types are dropped without notice;
            // an unset Units gives an empty list.
            get
            {
                return Units.Data == DataEntry.Value
                    ? Units.Value.Select(Database.GetObject).OfType<IUnit>()
                    : new List<IUnit>();
            }
        }

        public IfcUnitAssignment(IfcDatabase database, IfcId id, 
                                      Entry<ReadOnlyCollection<IfcId>> units_1
                                  )
            : this(database, id, 
                   units_1,
                   ComputeContentHash(units_1))
        {
            // Only the public constructor registers; the private one is used for probes and for
            // copies that call AddToDatabase themselves.
            AddToDatabase();
        }

        private IfcUnitAssignment(IfcDatabase database, IfcId id, 
                                      Entry<ReadOnlyCollection<IfcId>> units_1,
                                      uint contentHash
                                  )
            : base(database, id, contentHash)
        {
            Units = units_1;
        }

        public static IfcUnitAssignment Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> units_1
                                           )
        {
            uint contentHash = ComputeContentHash(units_1);
            // The probe has no database and IfcId.Null and is never registered; it exists only so
            // ExistingIfcId can find objects with the same content.
            IEnumerable<IfcId> existings = db.ExistingIfcId(new IfcUnitAssignment(null, IfcId.Null, units_1, contentHash));
            if (existings != null)
                return (IfcUnitAssignment)db.GetObject(new IfcId(existings.Select(x => x.Id).Min()));
            // The new id is one past the database's current maximum, e.g. 41 when the highest id
            // is 40.
            IfcUnitAssignment e = new IfcUnitAssignment(db, new IfcId(db.MaxIfcId() + 1), units_1, contentHash);
            e.AddToDatabase();
            return e;
        }

        public static (bool, IfcBase) TryUnitAssignmentFromIfcString(IfcDatabase database, IfcId id, QGuid _, List<string> data)
        {
            bool ok = true;

            string s;

            // A missing position is read as "$", the unset marker; on a parse failure ok turns
            // false, an error is logged and Units falls back to a Null entry with an empty
            // collection, so the object is still built and registered.
            s = 0 < data.Count ? data[0] : "$"; Entry<ReadOnlyCollection<IfcId>> units_1;
            if (!ImportIO.TrySelectFromIfcString(s, database, out units_1)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcUnitAssignment " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + s); units_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }

            return (ok, new IfcUnitAssignment(database, id, 
                                                   units_1));
        }

        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCUNITASSIGNMENT(" + ImportIO.SelectToIfcString(Units, Database) + ");";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Ids are yielded only when Units holds a value, and null ids inside the set are
            // skipped.
            if (Units.Data == DataEntry.Value && Units.Value != null)
                foreach (IfcId id_ in Units.Value.Where(id => !id.IsNull))
                    yield return id_;
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Ids are translated through map and the public constructor registers the result in
            // other; map itself is not updated here.
            IfcId idCopy = SharedExtensions.IfcIdCopy(IfcId, map);
            Entry<ReadOnlyCollection<IfcId>> unitsCopy = ImportExtensions.IfcIdCopy(Units, map);
            new IfcUnitAssignment(other, idCopy, unitsCopy);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An object already in map has been copied or matched before, so shared references
            // produce one target object.
            if (!map.ContainsKey(IfcId))
            {
                // The translated units, not the source Units, feed the hash and the probe, so
                // candidates are compared in target ids.
                Entry<ReadOnlyCollection<IfcId>> unitsCopy = ImportExtensions.IfcIdSpawn(Units, Database, thisAddOns, target, targetAddOns, map);
                uint contentHash = ComputeContentHash(unitsCopy);
                IEnumerable<IfcId> existings = target.ExistingIfcId(new IfcUnitAssignment(null,
                                                                                    IfcId.Null,
                                                                                    unitsCopy, contentHash
                                                                                   )
                                                                        );
                if (existings != null)
                    foreach (IfcId existingId in existings.OrderBy(x => x.Id))
                    {
                        IfcUnitAssignment existing = (IfcUnitAssignment)target.GetObject(existingId);
                        if (DeepEquals(thisAddOns, existing, targetAddOns, false))
                        {
                            map.Add(IfcId, existingId);
                            return;
                        }
                    }
                IfcUnitAssignment copy = new IfcUnitAssignment(target, new IfcId(target.MaxIfcId() + 1),
                                                                               unitsCopy, contentHash
                                                                             );
                copy.AddToDatabase();
                // The map entry is added before add-ons are spawned, so any add-on that refers
                // back to this object finds the copy.
                map.Add(IfcId, copy.IfcId);
                // Each add-on of the source object that still resolves is spawned into target with
                // the copy's id as its hook.
                if (thisAddOns.TryGetValue(IfcId, out var addOns))
                    if (addOns != null)
                        foreach (IfcBase addOn in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
                            addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
            }
        }

        /// <summary>
        /// Does nothing; AddOnTo reports no hook for this type.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {

        }

        public override bool SameData(IIfcBase item)
        {
            // With no identity fields, same data and same content are the same test.
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
            {
                IfcUnitAssignment e = item as IfcUnitAssignment;
                if (e != null)
                    if (ImportExtensions.ContentEqualsExpressSet(Units, e.Units))
                        return true;
            }
            return false;
        }

        private static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> units_1
                                              )
        {
            Obtevia.Crc32 crc32 = new Obtevia.Crc32();
            ImportExtensions.AddExpressSet(crc32, units_1);
            // The hash covers only the unit set, hashed with the same set helper family that
            // SameContent compares with.
            return crc32.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Obtevia.Crc32 crc32 = new Obtevia.Crc32();
            // The units are hashed by following their referenced objects, then the deep hash of
            // this object's add-on list (null when addOns is null or has no entry) is folded in;
            // callAsAddOn is not read.
            ImportDeepComparison.AddDeepHashExpressSet(crc32, Database, Units, addOns);
            List<IfcId> adds;
            List<IfcId> adds_;
            adds = addOns != null && addOns.TryGetValue(IfcId, out adds_) ? adds_ : null;
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, adds, addOns, true));
            return crc32.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            IfcUnitAssignment item_ = item as IfcUnitAssignment;
            if (item_ == null)
                return false;
            // Units are compared across the two databases first; the add-on lists are looked up by
            // each object's own id and compared only if that passes.
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, Units, thisAddOns, item_.Database, item_.Units, itemAddOns))
                return false;
            List<IfcId> adds;
            List<IfcId> adds_;
            adds = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out adds_) ? adds_ : null;
            List<IfcId> itemAdds;
            List<IfcId> itemAdds_;
            itemAdds = itemAddOns != null && itemAddOns.TryGetValue(item_.IfcId, out itemAdds_) ? itemAdds_ : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, adds, thisAddOns, item_.Database, itemAdds, itemAddOns, true))
                return false;
            return true;
        }
    }
}
