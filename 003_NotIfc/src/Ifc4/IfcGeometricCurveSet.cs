/*
 * Holds a geometric curve set whose only attribute is a set of curve ids, and keeps it in an
 * IfcDatabase. The entity has no guid, so Spawn and SpawnDeepCopyTo both look for an existing
 * entity with equal content through a content hash and ExistingIfcId before creating a new one.
 * The parser and AddCopyTo build through the public constructor, which registers at once.
 * SameContent, DeepHash and DeepEquals compare the curve ids as a set, shallowly or by following
 * each curve.
 */
namespace NotIfc.Ifc4
{
    using Obtevia;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    // IfcGeometricCurveSet = SUBTYPE OF (IfcGeometricSet);
    // Elements : SET [1:?] OF IfcCurve;
    public sealed class IfcGeometricCurveSet : IfcGeometricSet
    {

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcGeometricCurveSet;
        }

        /// <summary>
        /// Hashes the elements and registers the new entity in the database.
        /// </summary>
        public IfcGeometricCurveSet(
            IfcDatabase database,
            IfcId id,
            Entry<ReadOnlyCollection<IfcId>> elements_1
            )
            : this(database, id, elements_1, ComputeContentHash(elements_1))

        {
            AddToDatabase();
        }

        /// <summary>
        /// Does not register; it is used for lookup probes with a null database and for Spawn and
        /// SpawnDeepCopyTo, which register explicitly.
        /// </summary>
        private IfcGeometricCurveSet(
            IfcDatabase database,
            IfcId id,
            Entry<ReadOnlyCollection<IfcId>> elements_1,
            uint contentHash)
            : base(database, id, elements_1, contentHash)

        { }
        /// <summary>
        /// Returns an existing IfcGeometricCurveSet entity in the database for matching data or creates a new instance with the data.
        /// </summary>
        public static IfcGeometricCurveSet Spawn(
            IfcDatabase db,
            Entry<ReadOnlyCollection<IfcId>> elements_1)

        {
            // Spawn reuses without a deep check: when ExistingIfcId reports matches for the probe,
            // the one with the smallest id is returned, for example 7 out of ids 12 and 7.
            uint contentHash = ComputeContentHash(elements_1);
            IEnumerable<IfcId> existingIfcIds = db.ExistingIfcId(new IfcGeometricCurveSet(null, IfcId.Null, elements_1, contentHash));
            if (existingIfcIds != null)
                return (IfcGeometricCurveSet)db.GetObject(new IfcId(existingIfcIds.Select(x => x.Id).Min()));
            IfcGeometricCurveSet instance = new IfcGeometricCurveSet(db, new IfcId(db.MaxIfcId() + 1), elements_1, contentHash);
            // Only reached when no match exists, and needed because the private constructor does
            // not register.
            instance.AddToDatabase();
            return instance;

        }

        /// <summary>
        /// The elements are at index 0 because this entity has no guid attribute; a parse failure
        /// is logged and replaced by a Null entry holding the empty collection.
        /// </summary>
        public static (bool, IfcBase) TryGeometricCurveSetFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool allValuesValid = true;

            // elements_1
            string elements_1String = 0 < data.Count ? data[0] : "$";
            // Elements are select-typed, so parsing needs the database.
            if (!ImportIO.TrySelectFromIfcString(elements_1String, database, out Entry<ReadOnlyCollection<IfcId>> elements_1))
            {
                allValuesValid = false;
                Messages.Handle(Messages.Type.Error, "IfcGeometricCurveSet " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + elements_1String);
                elements_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); // Use failsafe value.
            }

            // The entity is registered by the public constructor even when the flag is false.
            return (allValuesValid, new IfcGeometricCurveSet(database, id, elements_1));

        }


        public override string ToString()
        {
            return this.IfcId.ToIfcString() + "= IFCGEOMETRICCURVESET(" +
                Elements.SelectToIfcString(Database) + ");";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Rewrites the element ids through map and registers the copy in other through the public
        /// constructor.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId thisId = this.IfcId.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> elements_1 = Elements.IfcIdCopy(map);
            _ = new IfcGeometricCurveSet(other, thisId, elements_1);
        }


        /// <summary>
        /// Spawns the curves into target first, then reuses the lowest-id candidate that is
        /// deep-equal, or else creates, maps and registers a new entity and copies its add-ons.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map,
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(this.IfcId))
            {
                Entry<ReadOnlyCollection<IfcId>> elements_1 = Elements.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

                uint contentHash = ComputeContentHash(elements_1);

                IEnumerable<IfcId> existingIfcIds = target.ExistingIfcId(new IfcGeometricCurveSet(null, IfcId.Null, elements_1, contentHash));
                if (existingIfcIds != null)
                {
                    foreach (var existingIfcId in existingIfcIds.OrderBy(x => x.Id))
                    {
                        IfcGeometricCurveSet ifcGeometricCurveSet = (IfcGeometricCurveSet)target.GetObject(existingIfcId);
                        if (DeepEquals(thisAddOns, ifcGeometricCurveSet, targetAddOns, false))
                        {
                            map.Add(this.IfcId, existingIfcId);
                            return;
                        }
                    }
                }
                IfcGeometricCurveSet instance = new IfcGeometricCurveSet(target, new IfcId(target.MaxIfcId() + 1), elements_1, contentHash);
                instance.AddToDatabase();
                map.Add(this.IfcId, instance.IfcId);

                if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> addOn))
                {
                    if (addOn != null)
                    {
                        foreach (IfcBase item in addOn.Select(id => Database.GetObject(id)).Where(x => x != null))
                        {
                            item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, instance.IfcId);
                        }
                    }
                }

            }
        }


        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map,
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns,
            IfcId hookId)
        {
        }


        /// <summary>
        /// With no guid or owner history, data equality is the same as content equality.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
            {
                if (item is IfcGeometricCurveSet ifcGeometricCurveSet)
                {
                    return

                        Elements.ContentEqualsExpressSet(ifcGeometricCurveSet.Elements);
                }
            }
            return false;
        }

        /// <summary>
        /// Uses the set form of hashing, consistent with the set comparison in SameContent.
        /// </summary>
        static private uint ComputeContentHash(
            Entry<ReadOnlyCollection<IfcId>> elements_1)
        {
            Crc32 crc32 = new Crc32();
            crc32.AddExpressSet(elements_1);
            return crc32.Inverse;
        }


        public override IEnumerable<IfcId> AddOnTo()
        {
            return System.Array.Empty<IfcId>();
        }


        /// <summary>
        /// Follows each curve through Database, then adds the deep hash of this entity's add-ons.
        /// </summary>
        public override uint DeepHash(
            Dictionary<IfcId, List<IfcId>> addOns
            , bool callAsAddOn
)

        {
            Crc32 crc32 = new Crc32();
            crc32.AddDeepHashExpressSet(Database, Elements, addOns);
            List<IfcId> addOn = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> thisAddOn) ? thisAddOn : null;
            crc32.Add(Database.DeepHashExpressSet(addOn, addOns, true));
            return crc32.Inverse;
        }

        /// <summary>
        /// Compares the curves deeply as a set, then the add-on lists of both entities.
        /// </summary>
        public override bool DeepEquals(
            Dictionary<IfcId, List<IfcId>> thisAddOns
            , IIfcBase item
            , Dictionary<IfcId, List<IfcId>> itemAddOns
            , bool callAsAddOn
)
        {
            if (item == null)
                return false;
            if (!(item is IfcGeometricCurveSet))
                return false;
            IfcGeometricCurveSet other = (IfcGeometricCurveSet)item;
            if (!Database.DeepEqualsExpressSet(Elements, thisAddOns, other.Database, other.Elements, itemAddOns))
                return false;
            List<IfcId> thisAddOn = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> thisAddOnTemp) ? thisAddOnTemp : null;
            List<IfcId> itemAddOn = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> itemAddOnTemp) ? itemAddOnTemp : null;
            return Database.DeepEqualsExpressSet(thisAddOn, thisAddOns, other.Database, itemAddOn, itemAddOns, true);
        }

    }
}
