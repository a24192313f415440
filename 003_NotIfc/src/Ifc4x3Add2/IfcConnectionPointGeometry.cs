/*
 * Models a connection geometry made of two select entries that reference other objects by id, and
 * supports creating, parsing, writing, copying and comparing it. Objects come from two places: the
 * public constructor, which also calls AddToDatabase, or Spawn, which first looks for an object
 * with equal content and reuses the one with the lowest id. Both paths compute a CRC content hash
 * of the two entries and pass it to the base constructor. ReferencedIfcIds, DeepHash and
 * DeepEquals all walk the same two entries, relating first and related second. The two deep
 * methods also take in the add-on list recorded under this object's id.
 */
using Obtevia;
using System.Collections.Generic;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// The class is not sealed and its five-argument constructor is protected, so subclasses can
    /// exist, which is why SameContent also checks ClassId.
    /// </summary>
    public class IfcConnectionPointGeometry : IfcConnectionGeometry
    {
        /// <summary>
        /// Each entry has a Data state and a Value id; only the Value state with a non-null id
        /// counts as a reference in this class.
        /// </summary>
        public readonly Entry<IfcId> PointOnRelatingElement;
        public readonly Entry<IfcId> PointOnRelatedElement;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcConnectionPointGeometry;
        }

        /// <summary>
        /// Derives the content hash from the two entries, then calls AddToDatabase once the fields
        /// are set, so every object built this way goes through that call.
        /// </summary>
        public IfcConnectionPointGeometry(IfcDatabase database, IfcId id, Entry<IfcId> pointOnRelatingElement_1, Entry<IfcId> pointOnRelatedElement_2) 
            : this(database, id, pointOnRelatingElement_1, pointOnRelatedElement_2, ComputeContentHash(pointOnRelatingElement_1, pointOnRelatedElement_2))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Stores the fields and hash only, without calling AddToDatabase; Spawn relies on this
        /// both for its database-less probe and for a result it adds itself.
        /// </summary>
        protected IfcConnectionPointGeometry(IfcDatabase database, IfcId id, Entry<IfcId> pointOnRelatingElement_1, Entry<IfcId> pointOnRelatedElement_2, uint contentHash) 
            : base(database, id, contentHash)
        {
            PointOnRelatingElement = pointOnRelatingElement_1;
            PointOnRelatedElement = pointOnRelatedElement_2;
        }

        public static IfcConnectionPointGeometry Spawn(IfcDatabase db, Entry<IfcId> pointOnRelatingElement_1, Entry<IfcId> pointOnRelatedElement_2)
        {
            uint contentHash = ComputeContentHash(pointOnRelatingElement_1, pointOnRelatedElement_2);
            // The probe has a null database and a null id and is built through the non-adding
            // constructor, so only the lookup sees it.
            var existing = db.ExistingIfcId(new IfcConnectionPointGeometry(null, IfcId.Null, pointOnRelatingElement_1, pointOnRelatedElement_2, contentHash));
            if (existing != null)
            {
                // When several objects match, the lowest id wins: with matches at ids 7 and 12,
                // the object at 7 is returned.
                return (IfcConnectionPointGeometry)db.GetObject(new IfcId(System.Linq.Enumerable.Min(System.Linq.Enumerable.Select(existing, x => x.Id))));
            }
            // A new object gets the id one past the current maximum, so if MaxIfcId returns 41 the
            // result gets 42; it is added only after it is fully built.
            var result = new IfcConnectionPointGeometry(db, new IfcId(db.MaxIfcId() + 1), pointOnRelatingElement_1, pointOnRelatedElement_2, contentHash);
            result.AddToDatabase();
            return result;
        }

        public static (bool, IfcBase) TryConnectionPointGeometryFromIfcString(IfcDatabase database, IfcId id, QGuid qguid, List<string> data)
        {
            string iss;
            bool success = true;
            
            // A missing position is read as "$", so a list with only one item still parses the
            // second entry, from "$".
            iss = 0 < data.Count ? data[0] : "$";
            // On a parse failure the error is logged, the entry falls back to a Null entry and
            // parsing goes on, so one bad field does not stop the other from being read.
            if (!ImportIO.TrySelectFromIfcString(iss, database, out Entry<IfcId> pointOnRelatingElement_1))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcConnectionPointGeometry {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {iss}");
                pointOnRelatingElement_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            iss = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TrySelectFromIfcString(iss, database, out Entry<IfcId> pointOnRelatedElement_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcConnectionPointGeometry {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {iss}");
                pointOnRelatedElement_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // The object is built through the public constructor even when success is false, so
            // the caller gets the partial object together with the flag.
            return (success, new IfcConnectionPointGeometry(database, id, pointOnRelatingElement_1, pointOnRelatedElement_2));
        }

        public override string ToString()
        {
            // Writes the id, then "= IFCCONNECTIONPOINTGEOMETRY(", then the two select values in
            // field order separated by a comma, then ");".
            return $"{ImportIO.ToIfcString(IfcId)}= IFCCONNECTIONPOINTGEOMETRY({ImportIO.SelectToIfcString(PointOnRelatingElement, Database)},{ImportIO.SelectToIfcString(PointOnRelatedElement, Database)});";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Yields zero, one or two ids, relating before related; entries not in the Value state
            // and null ids are skipped.
            if (PointOnRelatingElement.Data == DataEntry.Value)
            {
                var id = PointOnRelatingElement.Value;
                if (!id.IsNull) yield return PointOnRelatingElement.Value;
            }
            if (PointOnRelatedElement.Data == DataEntry.Value)
            {
                var id = PointOnRelatedElement.Value;
                if (!id.IsNull) yield return PointOnRelatedElement.Value;
            }
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Every id, this object's own included, is translated through map first. The new
            // object is not kept or returned here; it reaches other only through the AddToDatabase
            // call in the public constructor.
            var ifcId = IfcId.IfcIdCopy(map);
            var pointOnRelatingElement_1 = PointOnRelatingElement.IfcIdCopy(map);
            var pointOnRelatedElement_2 = PointOnRelatedElement.IfcIdCopy(map);
            new IfcConnectionPointGeometry(other, ifcId, pointOnRelatingElement_1, pointOnRelatedElement_2);
        }

        public override bool SameData(IIfcBase item)
        {
            // This class adds only the two entries, so data equality is delegated to content
            // equality.
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            // The ClassId comparison rejects subclass instances that report a different class id,
            // which the is test alone would accept.
            return item is IfcConnectionPointGeometry o && IfcClassId.IfcConnectionPointGeometry == o.ClassId() && 
                PointOnRelatingElement == o.PointOnRelatingElement && PointOnRelatedElement == o.PointOnRelatedElement;
        }

        static uint ComputeContentHash(Entry<IfcId> pointOnRelatingElement_1, Entry<IfcId> pointOnRelatedElement_2)
        {
            // Both entries are fed in field order, so swapping relating and related changes the
            // bytes the CRC sees.
            var Crc32 = new Crc32();
            Crc32.Add(pointOnRelatingElement_1);
            Crc32.Add(pointOnRelatedElement_2);
            return Crc32.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            // Returns no ids, so this object is never attached as an add-on to another object.
            return System.Linq.Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // Mixes in the deep hash of each referenced entry, then the hash of the add-on list
            // stored under this object's id; if addOns is null or has no key for the id, that list
            // is null.
            var crc = new Crc32();
            crc.AddDeepHash(Database, PointOnRelatingElement, addOns);
            crc.AddDeepHash(Database, PointOnRelatedElement, addOns);
            var addThis = addOns != null && addOns.TryGetValue(IfcId, out var _addThis) ? _addThis : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addThis, addOns, true));
            return crc.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Checks run from cheapest to deepest and stop at the first mismatch: null, type,
            // class id, each reference across the two databases, and finally the add-on sets.
            if (item == null)
            {
                return false;
            }
            var other = item as IfcConnectionPointGeometry;
            if (other == null)
            {
                return false;
            }
            if (IfcClassId.IfcConnectionPointGeometry != other.ClassId())
            {
                return false;
            }
            if (!Database.DeepEquals(PointOnRelatingElement, thisAddOns, other.Database, other.PointOnRelatingElement, itemAddOns))
            {
                return false;
            }
            if (!Database.DeepEquals(PointOnRelatedElement, thisAddOns, other.Database, other.PointOnRelatedElement, itemAddOns))
            {
                return false;
            }
            // Each side looks up its add-on list under its own id in its own map; a missing map or
            // key gives null for that side.
            var thisAddThis = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var _thisAddThis) ? _thisAddThis : null;
            var itemAddThis = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var _itemAddThis) ? _itemAddThis : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddThis, thisAddOns, other.Database, itemAddThis, itemAddOns, true);
        }
    }
}
