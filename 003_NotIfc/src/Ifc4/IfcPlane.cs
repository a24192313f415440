/*
 * Represents a plane whose only attribute is a Position reference to another object, held by the
 * IfcElementarySurface base through its constructor. Construction, Spawn and SpawnDeepCopyTo
 * follow the same pattern as other stored types: the public constructor registers, the private one
 * builds unregistered probes, and matches are reused before a new id one past the maximum is
 * allocated. Because Position is a reference, AddCopyTo translates it through the id map, and
 * SpawnDeepCopyTo first spawns the referenced object into the target so that lookups use
 * target-side ids. DeepHash and DeepEquals follow the reference through the database, whereas the
 * content hash uses only the raw entry.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// Declares no fields of its own; Position comes from the base class.
    /// </summary>
    public sealed class IfcPlane : IfcElementarySurface
    {
        public override IfcClassId ClassId() { return IfcClassId.IfcPlane; }

        /// <summary>
        /// Registers immediately, so the parser and AddCopyTo need no separate AddToDatabase call.
        /// </summary>
        public IfcPlane(IfcDatabase database, IfcId id, Entry<IfcId> position_1) : this(database, id, position_1, ComputeContentHash(position_1))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Skips registration and reuses a precomputed hash, both for probes with a null database
        /// and for spawned copies.
        /// </summary>
        private IfcPlane(IfcDatabase database, IfcId id, Entry<IfcId> position_1, uint contentHash) : base(database, id, position_1, contentHash)
        {
        }

        public static IfcPlane Spawn(IfcDatabase db, Entry<IfcId> position_1)
        {
            uint contentHash = ComputeContentHash(position_1);
            var existingIds = db.ExistingIfcId(new IfcPlane(null, IfcId.Null, position_1, contentHash));
            if (existingIds != null)
            {
                // Among several matches the lowest id is returned, e.g. #12 and #7 give #7.
                return (IfcPlane)db.GetObject(new IfcId(existingIds.Select(x => x.Id).Min()));
            }
            // A new id is one past the current maximum, e.g. 40 gives #41.
            var item = new IfcPlane(db, new IfcId(db.MaxIfcId() + 1), position_1, contentHash);
            item.AddToDatabase();
            return item;
        }

        static public (bool, IfcBase) TryPlaneFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid gid, System.Collections.Generic.List<string> data)
        {
            bool success = true;
            string item;
            item = data.Count > 0 ? data[0] : "$";
            // A missing field becomes "$". On a parse failure the error is logged, Position
            // becomes a Null entry pointing at IfcId.Null, and the plane is still registered.
            if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> position_1)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcPlane {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {item}"); position_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

            return (success, new IfcPlane(database, id, position_1));
        }

        public override string ToString()
        {
            // Writes the id, then IFCPLANE with the position entry, closed by ");".
            return $"{ImportIO.ToIfcString(IfcId)}= IFCPLANE(" +
				$"{ImportIO.ToIfcString(Position)});";
        }

        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Defers to the base class, which received the position in its constructor.
            return base.ReferencedIfcIds();
        }

        public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var idCopy = SharedExtensions.IfcIdCopy(IfcId, map);
            // The position reference is translated through the same map as the object's own id, so
            // the copy points at the copied placement.
            var position_1Copy = ImportExtensions.IfcIdCopy(Position, map);

            new IfcPlane(other, idCopy, position_1Copy);
        }

        public override void SpawnDeepCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(IfcId))
            {
                // Spawns the referenced position into the target first, so the hash and probe use
                // its target id; e.g. source position #5 copied as #88 lets this plane match
                // target planes that reference #88.
                var position_1Copy = ImportExtensions.IfcIdSpawn(Position, Database, thisAddOns, target, targetAddOns, map);
                uint hash = ComputeContentHash(position_1Copy);
                var sames = target.ExistingIfcId(new IfcPlane(null, IfcId.Null, position_1Copy, hash));
                if (sames is not null)
                {
                    foreach (var sameId in sames.OrderBy(x => x.Id))
                    {
                        var same = (IfcPlane)target.GetObject(sameId);
                        // Compares this plane against each candidate across the two databases,
                        // following Position and the add-on sets.
                        if (DeepEquals(thisAddOns, same, targetAddOns, false))
                        {
                            map.Add(IfcId, sameId);
                            return;
                        }
                    }
                }
                // The map is updated before the add-ons are spawned, so they resolve this plane to
                // its copy.
                var copy = new IfcPlane(target, new IfcId(target.MaxIfcId() + 1), position_1Copy, hash);
                copy.AddToDatabase();
                map.Add(IfcId, copy.IfcId);

                // rebuild add-ons from copied target
                if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOns) && addOns != null)
					foreach (var child in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
                        child.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
            }
        }

        public override void SpawnAddOnTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns, IfcId hookId)
        {
            // It is not an add-on
        }

		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item)
        {
            // Only the raw Position entries are compared, and because the class is sealed the type
            // test is exact.
            return item is not null && 
                item is IfcPlane other &&
                Position == other.Position;
        }

        /// <summary>
        /// Hashes only the position entry, so planes that reference the same id hash alike.
        /// </summary>
        static private uint ComputeContentHash(Entry<IfcId> position_1)
        {
            var h = new Obtevia.Crc32();

            ImportIO.Add(h, position_1);

            return h.Inverse;
        }

        /*
         * Add-ons starts
         */

        public override IEnumerable<IfcId> AddOnTo()
        {
            return System.Linq.Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
        {
            var h = new Obtevia.Crc32();

            // Hashes through the Position reference using the storage and add-on map rather than
            // its raw id.
            ImportDeepComparison.AddDeepHash(h, (IfcDataStorage)Database, Position, addOns);

            List<IfcId> thisAddOns = (addOns != null &&
                addOns.TryGetValue(IfcId, out List<IfcId> val))
                ? val
                : null;
            h.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));

            return h.Inverse;
        }

        public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            var other = item as IfcPlane;
            if (other == null) return false;

            // Positions are compared deeply across the two databases, each with its own add-on
            // map.
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Position, thisAddOns, (IfcDataStorage)other.Database, other.Position, itemAddOns)) return false;

            List<IfcId> thisAddOns_ = (thisAddOns != null &&
                thisAddOns.TryGetValue(IfcId, out List<IfcId> val))
                ? val
                : null;
            List<IfcId> itemAddOns_ = (itemAddOns != null &&
                itemAddOns.TryGetValue(other.IfcId, out List<IfcId> itmAddOnsIds))
                ? itmAddOnsIds
                : null;
            // Matching positions are not enough; the add-on sets of both planes must also match.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOns_, thisAddOns, other.Database, itemAddOns_, itemAddOns, true);
        }
    }
}
