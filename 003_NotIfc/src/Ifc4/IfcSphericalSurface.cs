/*
 * Models a spherical surface entity: a placement reference plus a radius, stored in a database
 * keyed by IfcId. A content hash over those two fields is computed once and passed to the base
 * constructor. Objects come into being in one of four ways: the public constructor, which
 * registers them; Spawn, which first reuses an equal-content object; the string parser; or the two
 * copy routines into another database. The deep-copy routine shares its id map with other
 * entities, so nested references are spawned first and mapped once. DeepHash and DeepEquals follow
 * the Position reference and the add-on lists keyed by this object's IfcId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    //ENTITY IfcSphericalSurface
    //SUBTYPE OF IfcElementarySurface;
    //Radius	: IfcPositiveLengthMeasure;
    //END_ENTITY;
    public sealed class IfcSphericalSurface : IfcElementarySurface
    {
        /// <summary>
        /// Plain value, not a reference. The copy routines pass it through unchanged, while
        /// Position is remapped. It is part of the content hash and of every equality check.
        /// </summary>
        public readonly Entry<Double> Radius;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcSphericalSurface;
        }

        /// <summary>
        /// Every object built through this constructor is registered with the database, including
        /// those produced by the parser and by AddCopyTo.
        /// </summary>
        public IfcSphericalSurface(IfcDatabase database, IfcId id, Entry<IfcId> position_1, Entry<Double> radius_2) :
            this(database, id, position_1, radius_2, ComputeContentHash(position_1, radius_2))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Only stores fields and never registers. Spawn and SpawnDeepCopyTo use it to build
        /// unregistered probe objects (null database, IfcId.Null) for lookups, and to reuse a hash
        /// they have already computed.
        /// </summary>
        private IfcSphericalSurface(IfcDatabase database, IfcId id, Entry<IfcId> position_1, Entry<Double> radius_2,
            UInt32 contentHash) : base(database, id, position_1, contentHash)
        {
            Radius = radius_2;
        }

        public static IfcSphericalSurface Spawn(IfcDatabase db, Entry<IfcId> position_1, Entry<Double> radius_2)
        {
            var contentHash = ComputeContentHash(position_1, radius_2);
            // The probe carries the content hash so the database can look up candidates by
            // content. A null result means nothing matched.
            var existing = db.ExistingIfcId(new IfcSphericalSurface(null, IfcId.Null, position_1, radius_2, contentHash));
            if (existing != null)
                return (IfcSphericalSurface) db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));

            // New ids are one above the current maximum. For example, a maximum of 40 gives 41.
            var add = new IfcSphericalSurface(db, new IfcId(db.MaxIfcId() + 1), position_1, radius_2, contentHash);
            add.AddToDatabase();
            return add;
        }

        public static (bool, IfcBase) TrySphericalSurfaceFromIfcString(IfcDatabase database, IfcId id, QGuid c,
            List<string> data)
        {
            var success = true;
            // Missing trailing values are parsed as "$". For example, a one-element list makes the
            // radius come from "$".
            var stringValue = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(stringValue, out Entry<IfcId> position_1))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcSphericalSurface " + ImportIO.ToIfcString(id) + 
                    " : Cannot parse Entry<IfcId> from " + stringValue);
                // Parsing continues after a failure so that an object is still built and
                // registered; only the returned flag reports the error.
                position_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            stringValue = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(stringValue, out Entry<Double> radius_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcSphericalSurface " + ImportIO.ToIfcString(id) +
                    " : Cannot parse Entry<double> from " + stringValue);
                radius_2 = new Entry<double>(DataEntry.Null, default);
            }

            return (success, new IfcSphericalSurface(database, id, position_1, radius_2));
        }
        
        public override String ToString()
        {
            var builder ="";

            builder += ImportIO.ToIfcString(IfcId) + "= IFCSPHERICALSURFACE";
            builder += "(";

            builder += ImportIO.ToIfcString(Position);
            builder += ",";
            builder += ImportIO.ToIfcString(Radius);

            builder += ");";

            return builder;
        }
        
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Both the object's own id and its Position reference are translated through the
            // caller's id map before the copy is built in the other database.
            var ifcId = IfcId.IfcIdCopy(map);
            var position = Position.IfcIdCopy(map);
            new IfcSphericalSurface(other, ifcId, position, Radius);
        }
        
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns,
            IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An entry already in the map means this source object was handled earlier, which
            // stops repeated or recursive spawning.
            if (map.ContainsKey(IfcId)) return;

            // Position is spawned before hashing so that the hash and the probe use target-side
            // ids.
            var position = Position.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var contentHash = ComputeContentHash(position, Radius);
            var existsOrReserve = target.ExistingIfcId(new IfcSphericalSurface(null, IfcId.Null, 
                position, Radius, contentHash));
            if (existsOrReserve != null)
            {
                // Candidates are tried in ascending id order, and the first deep match is reused
                // instead of adding a new object.
                foreach (var id in existsOrReserve.OrderBy(x => x.Id))
                {
                    var src = (IfcSphericalSurface) target.GetObject(id);
                    if (DeepEquals(thisAddOns, src, targetAddOns, false))
                    {
                        map.Add(IfcId, id);
                        return;
                    }
                }
            }

            var add = new IfcSphericalSurface(target, new IfcId(target.MaxIfcId() + 1), position, Radius, contentHash);
            add.AddToDatabase();
            // The mapping is recorded before the add-ons are spawned, so any later request for
            // this source id returns at the top.
            map.Add(IfcId, add.IfcId);

            // A missing or null add-on list ends the copy. Add-on ids that do not resolve are
            // filtered out below.
            if (!thisAddOns.TryGetValue(IfcId, out var list) || list == null) return;

            var addons = list
                .Select(id => Database.GetObject(id))
                .Where(x => x != null);

            foreach (var addOn in addons)
                addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, add.IfcId);
        }

        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns,
            IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }
        
        /// <summary>
        /// There are no attributes outside the content, so data equality and content equality
        /// coincide.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            // Compares Position by reference id, not by what it points to; DeepEquals is the
            // comparison that follows the reference.
            return item != null
                   && item is IfcSphericalSurface data
                   && Position == data.Position
                   && Radius == data.Radius
                ;
        }

        private static UInt32 ComputeContentHash(Entry<IfcId> position_1, Entry<Double> radius_2)
        {
            var crc = new Crc32();

            crc.Add(position_1);
            crc.Add(radius_2);

            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, Boolean callAsAddOn)
        {
            var crc = new Crc32();

            // Position contributes the deep hash of the entity it references, so equal geometry
            // under different ids hashes alike.
            ImportDeepComparison.AddDeepHash(crc, Database, Position, addOns);
            crc.Add(Radius);

            var itemAddOns = addOns != null && addOns.TryGetValue(IfcId, out var t) ? t : null;
            // The add-on set of this IfcId is hashed too; when there is no entry, null is passed.
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, itemAddOns, addOns, true));

            return crc.Inverse;
        }

        public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, 
            Dictionary<IfcId, List<IfcId>> itemAddOns, Boolean callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcSphericalSurface data)) return false;
            // The referenced Position is compared deeply first, then Radius directly, then the
            // add-on sets of both objects.
            if (!ImportDeepComparison.DeepEquals(Database, Position, thisAddOns, data.Database, data.Position, itemAddOns)) return false;
            if (Radius != data.Radius) return false;

            var thisAdd = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var t) ? t : null;
            var dataAdd = itemAddOns != null && itemAddOns.TryGetValue(data.IfcId, out var d) ? d : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAdd, thisAddOns, 
                data.Database, dataAdd, itemAddOns, true);
        }
    }
}
