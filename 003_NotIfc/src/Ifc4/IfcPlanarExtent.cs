/*
 * Represents a planar extent as two numeric entries, SizeInX and SizeInY, kept in an IfcDatabase.
 * The public constructor hashes the sizes and registers the object at once, while the protected
 * one only assigns fields, so it can build unregistered probe objects with a null database for
 * duplicate lookups. Spawn and SpawnDeepCopyTo look for an existing equal object before allocating
 * a new id one past the database maximum. The sizes are plain values, so copying only remaps the
 * object's own id, and content and deep comparison differ only in that deep comparison also checks
 * add-on sets.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    public class IfcPlanarExtent : IfcGeometricRepresentationItem
    {
        public readonly Entry<double> SizeInX;
        public readonly Entry<double> SizeInY;
        public override IfcClassId ClassId() { return IfcClassId.IfcPlanarExtent; }

        /// <summary>
        /// Registers itself as soon as it is built, so parsing and AddCopyTo get a stored object
        /// without calling AddToDatabase themselves.
        /// </summary>
        public IfcPlanarExtent(IfcDatabase database, IfcId id, Entry<double> sizeInX_1, Entry<double> sizeInY_2) : this(database, id, sizeInX_1, sizeInY_2, ComputeContentHash(sizeInX_1, sizeInY_2))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Does not register, and takes a hash the caller already computed, so Spawn and
        /// SpawnDeepCopyTo can build lookup probes and new objects without hashing twice.
        /// </summary>
        protected IfcPlanarExtent(IfcDatabase database, IfcId id, Entry<double> sizeInX_1, Entry<double> sizeInY_2, uint contentHash) : base(database, id, contentHash)
        {
            SizeInX = sizeInX_1;
            SizeInY = sizeInY_2;
        }

        public static IfcPlanarExtent Spawn(IfcDatabase db, Entry<double> sizeInX_1, Entry<double> sizeInY_2)
        {
            uint contentHash = ComputeContentHash(sizeInX_1, sizeInY_2);
            // The probe has a null database and IfcId.Null and is only used as a key for matching;
            // it is never added.
            var existingIds = db.ExistingIfcId(new IfcPlanarExtent(null, IfcId.Null, sizeInX_1, sizeInY_2, contentHash));
            if (existingIds != null)
            {
                // If several stored objects match, the lowest id wins, so repeated calls return
                // the same instance, e.g. matches #12 and #7 give #7.
                return (IfcPlanarExtent)db.GetObject(new IfcId(existingIds.Select(x => x.Id).Min()));
            }
            // A new id is one past the current maximum, e.g. maximum 40 gives #41, and the object
            // is registered only after construction.
            var item = new IfcPlanarExtent(db, new IfcId(db.MaxIfcId() + 1), sizeInX_1, sizeInY_2, contentHash);
            item.AddToDatabase();
            return item;
        }

        static public (bool, IfcBase) TryPlanarExtentFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid gid, System.Collections.Generic.List<string> data)
        {
            bool success = true;
            string item;
            // A missing positional field is read as "$". If parsing fails, an error is logged, a
            // Null entry with value 0 is used, and success becomes false.
            item = data.Count > 0 ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(item, out Entry<double> sizeInX_1)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcPlanarExtent {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {item}"); sizeInX_1 = new Entry<double>(DataEntry.Null, 0); }
            item = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(item, out Entry<double> sizeInY_2)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcPlanarExtent {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {item}"); sizeInY_2 = new Entry<double>(DataEntry.Null, 0); }

            // The object is still built and registered when success is false, so failed fields
            // stay in the database as Null entries.
            return (success, new IfcPlanarExtent(database, id, sizeInX_1, sizeInY_2));
        }

        public override string ToString()
        {
            // Writes the id, then IFCPLANAREXTENT with the sizes in X, Y order, closed by ");".
            return $"{ImportIO.ToIfcString(IfcId)}= IFCPLANAREXTENT(" +
				$"{ImportIO.ToIfcString(SizeInX)}," +
				$"{ImportIO.ToIfcString(SizeInY)});";
        }

        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Both attributes are numbers, so there are no references for copying to remap.
            return System.Linq.Enumerable.Empty<IfcId>();
        }

        public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Only the object's own id goes through the map; the sizes are copied unchanged.
            var idCopy = SharedExtensions.IfcIdCopy(IfcId, map);

            new IfcPlanarExtent(other, idCopy, SizeInX, SizeInY);
        }

        public override void SpawnDeepCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns)
        {
            // The map is keyed by source id, so an object that was already copied is skipped and
            // shared uses end up with one copy.
            if (!map.ContainsKey(IfcId))
            {
                uint hash = ComputeContentHash(SizeInX, SizeInY);
                var sames = target.ExistingIfcId(new IfcPlanarExtent(null, IfcId.Null, SizeInX, SizeInY, hash));
                if (sames is not null)
                {
                    // Candidates are tried in ascending id order, and the first one that is
                    // deep-equal, add-ons included, is reused.
                    foreach (var sameId in sames.OrderBy(x => x.Id))
                    {
                        var same = (IfcPlanarExtent)target.GetObject(sameId);
                        if (DeepEquals(thisAddOns, same, targetAddOns, false))
                        {
                            map.Add(IfcId, sameId);
                            return;
                        }
                    }
                }
                // The map entry is added before the add-ons are spawned, so the add-ons find this
                // object already mapped to its copy.
                var copy = new IfcPlanarExtent(target, new IfcId(target.MaxIfcId() + 1), SizeInX, SizeInY, hash);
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
			// With only value attributes, data equality and content equality are the same test.
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item)
        {
            // Sizes are compared with Entry's ==, so a Null entry and a valued entry differ even
            // if the number matches.
            return item is not null && 
                item is IfcPlanarExtent other &&
                IfcClassId.IfcPlanarExtent == other.ClassId() &&
                SizeInX == other.SizeInX &&
                SizeInY == other.SizeInY;
        }

        static private uint ComputeContentHash(Entry<double> sizeInX_1, Entry<double> sizeInY_2)
        {
            // Feeds X then Y into the CRC; DeepHash feeds the same sequence before adding the
            // add-on part.
            var h = new Obtevia.Crc32();

            ImportIO.Add(h, sizeInX_1);
            ImportIO.Add(h, sizeInY_2);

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

            ImportIO.Add(h, SizeInX);
            ImportIO.Add(h, SizeInY);

            // If there is no add-on map or no entry for this id, a null list is hashed as this
            // object's add-on set.
            List<IfcId> thisAddOns = (addOns != null &&
                addOns.TryGetValue(IfcId, out List<IfcId> val))
                ? val
                : null;
            h.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));

            return h.Inverse;
        }

        public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Checks type, class id and both sizes first, and only compares the add-on sets of
            // both databases when those all match.
            if (item == null) return false;
            var other = item as IfcPlanarExtent;
            if (other == null) return false;

            if (IfcClassId.IfcPlanarExtent != other.ClassId()) return false; // just in case...
            if (SizeInX != other.SizeInX) return false;
            if (SizeInY != other.SizeInY) return false;

            List<IfcId> thisAddOns_ = (thisAddOns != null &&
                thisAddOns.TryGetValue(IfcId, out List<IfcId> val))
                ? val
                : null;
            // The other object's add-ons are looked up by its own id in its own map, because the
            // two objects may sit in different databases.
            List<IfcId> itemAddOns_ = (itemAddOns != null &&
                itemAddOns.TryGetValue(other.IfcId, out List<IfcId> itmAddOnsIds))
                ? itmAddOnsIds
                : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOns_, thisAddOns, other.Database, itemAddOns_, itemAddOns, true);
        }
    }
}
