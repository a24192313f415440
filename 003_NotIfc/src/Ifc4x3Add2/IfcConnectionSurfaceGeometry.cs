/*
 * Models a connection geometry made of two select entries that point at other objects by id. It
 * provides construction, a deduplicating Spawn, parsing from positional strings, text output,
 * copying between databases and shallow and deep comparison. The public constructor and Spawn both
 * compute a CRC content hash of the two entries and hand it to the base. Only the public
 * constructor calls AddToDatabase itself; Spawn calls it explicitly when no matching object is
 * found. Referenced ids, deep hashes and deep equality all walk the two entries in field order and
 * then take in the add-on list for this id.
 */
using Obtevia;
using System.Collections.Generic;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Sealed, with a private five-argument constructor, so every instance is exactly this class
    /// and SameContent needs no ClassId check.
    /// </summary>
    public sealed class IfcConnectionSurfaceGeometry : IfcConnectionGeometry
    {
        /// <summary>
        /// Counted as a reference only when its Data state is Value and its id is not null.
        /// </summary>
        public readonly Entry<IfcId> SurfaceOnRelatingElement;
        public readonly Entry<IfcId> SurfaceOnRelatedElement;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcConnectionSurfaceGeometry;
        }

        /// <summary>
        /// Computes the hash, chains to the storing constructor and then calls AddToDatabase, so
        /// parsing and copying both pass through that call.
        /// </summary>
        public IfcConnectionSurfaceGeometry(IfcDatabase database, IfcId id, Entry<IfcId> surfaceOnRelatingElement_1, Entry<IfcId> surfaceOnRelatedElement_2) : this(database, id, surfaceOnRelatingElement_1, surfaceOnRelatedElement_2, ComputeContentHash(surfaceOnRelatingElement_1, surfaceOnRelatedElement_2))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Sets the fields and forwards the hash without calling AddToDatabase, which lets Spawn
        /// build a throwaway probe and a result it adds later.
        /// </summary>
        private IfcConnectionSurfaceGeometry(IfcDatabase database, IfcId id, Entry<IfcId> surfaceOnRelatingElement_1, Entry<IfcId> surfaceOnRelatedElement_2, uint contentHash) 
            : base(database, id, contentHash)
        {
            SurfaceOnRelatingElement = surfaceOnRelatingElement_1;
            SurfaceOnRelatedElement = surfaceOnRelatedElement_2;
        }

        public static IfcConnectionSurfaceGeometry Spawn(IfcDatabase db, Entry<IfcId> surfaceOnRelatingElement_1, Entry<IfcId> surfaceOnRelatedElement_2)
        {
            uint contentHash = ComputeContentHash(surfaceOnRelatingElement_1, surfaceOnRelatedElement_2);
            // The probe is built with no database and a null id, purely to carry the two entries
            // and their hash into the lookup.
            var existing = db.ExistingIfcId(new IfcConnectionSurfaceGeometry(null, IfcId.Null, surfaceOnRelatingElement_1, surfaceOnRelatedElement_2, contentHash));
            if (existing != null)
            {
                // Among several matches the smallest id is reused: matches at 3, 9 and 20 return
                // the object at 3.
                return (IfcConnectionSurfaceGeometry)db.GetObject(new IfcId(System.Linq.Enumerable.Min(System.Linq.Enumerable.Select(existing, x => x.Id))));
            }
            // The fresh id is MaxIfcId plus one, so with a maximum of 100 the new object gets 101.
            var result = new IfcConnectionSurfaceGeometry(db, new IfcId(db.MaxIfcId() + 1), surfaceOnRelatingElement_1, surfaceOnRelatedElement_2, contentHash);
            result.AddToDatabase();
            return result;
        }

        public static (bool, IfcBase) TryConnectionSurfaceGeometryFromIfcString(IfcDatabase database, IfcId id, QGuid qguid, List<string> data)
        {
            string iss;
            bool success = true;
            
            // Positions beyond the end of data are treated as "$", so an empty list parses both
            // entries from "$".
            iss = 0 < data.Count ? data[0] : "$";
            // A failed parse logs an error with this id and the offending text, substitutes a Null
            // entry and carries on to the next field.
            if (!ImportIO.TrySelectFromIfcString(iss, database, out Entry<IfcId> surfaceOnRelatingElement_1))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcConnectionSurfaceGeometry {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {iss}");
                surfaceOnRelatingElement_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            iss = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TrySelectFromIfcString(iss, database, out Entry<IfcId> surfaceOnRelatedElement_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcConnectionSurfaceGeometry {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {iss}");
                surfaceOnRelatedElement_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // Built even after a failure, so the returned object always exists and the flag tells
            // whether both fields parsed.
            return (success, new IfcConnectionSurfaceGeometry(database, id, surfaceOnRelatingElement_1, surfaceOnRelatedElement_2));
        }

        public override string ToString()
        {
            // Produces the id, "= IFCCONNECTIONSURFACEGEOMETRY(", the two select values
            // comma-separated in field order, and ");".
            return $"{ImportIO.ToIfcString(IfcId)}= IFCCONNECTIONSURFACEGEOMETRY({ImportIO.SelectToIfcString(SurfaceOnRelatingElement, Database)},{ImportIO.SelectToIfcString(SurfaceOnRelatedElement, Database)});";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Yields up to two ids, relating first; a Null entry or a null id adds nothing.
            if (SurfaceOnRelatingElement.Data == DataEntry.Value)
            {
                var id = SurfaceOnRelatingElement.Value;
                if (!id.IsNull) yield return SurfaceOnRelatingElement.Value;
            }
            if (SurfaceOnRelatedElement.Data == DataEntry.Value)
            {
                var id = SurfaceOnRelatedElement.Value;
                if (!id.IsNull) yield return SurfaceOnRelatedElement.Value;
            }
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // This object's id and both references are mapped through map before the copy is built
            // in other.
            var ifcId = IfcId.IfcIdCopy(map);
            var surfaceOnRelatingElement_1 = SurfaceOnRelatingElement.IfcIdCopy(map);
            var surfaceOnRelatedElement_2 = SurfaceOnRelatedElement.IfcIdCopy(map);
            // The result is discarded here; placement into other depends on the public
            // constructor's AddToDatabase call.
            new IfcConnectionSurfaceGeometry(other, ifcId, surfaceOnRelatingElement_1, surfaceOnRelatedElement_2);
        }

        public override bool SameData(IIfcBase item)
        {
            // Only the two entries are added by this class, so data equality is the same as
            // content equality.
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            // The is test suffices because the class is sealed; both entries must be equal.
            return item is IfcConnectionSurfaceGeometry o && 
                SurfaceOnRelatingElement == o.SurfaceOnRelatingElement && SurfaceOnRelatedElement == o.SurfaceOnRelatedElement;
        }

        static uint ComputeContentHash(Entry<IfcId> surfaceOnRelatingElement_1, Entry<IfcId> surfaceOnRelatedElement_2)
        {
            // The CRC is fed relating then related, so the order of the two entries affects the
            // hash.
            var Crc32 = new Crc32();
            Crc32.Add(surfaceOnRelatingElement_1);
            Crc32.Add(surfaceOnRelatedElement_2);
            return Crc32.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            // Empty, so this object never acts as an add-on to another object.
            return System.Linq.Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            // References are hashed deeply in field order, then the add-on list under this id is
            // hashed in; absent addOns or an absent key gives a null list.
            crc.AddDeepHash(Database, SurfaceOnRelatingElement, addOns);
            crc.AddDeepHash(Database, SurfaceOnRelatedElement, addOns);
            var addThis = addOns != null && addOns.TryGetValue(IfcId, out var _addThis) ? _addThis : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addThis, addOns, true));
            return crc.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Returns false at the first failing check: null, wrong type, either reference
            // differing across the two databases.
            if (item == null)
            {
                return false;
            }
            var other = item as IfcConnectionSurfaceGeometry;
            if (other == null)
            {
                return false;
            }
            if (!Database.DeepEquals(SurfaceOnRelatingElement, thisAddOns, other.Database, other.SurfaceOnRelatingElement, itemAddOns))
            {
                return false;
            }
            if (!Database.DeepEquals(SurfaceOnRelatedElement, thisAddOns, other.Database, other.SurfaceOnRelatedElement, itemAddOns))
            {
                return false;
            }
            // Each side's add-on list comes from its own map under its own id, null when the map
            // or key is missing, before the sets are compared.
            var thisAddThis = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var _thisAddThis) ? _thisAddThis : null;
            var itemAddThis = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var _itemAddThis) ? _itemAddThis : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddThis, thisAddOns, other.Database, itemAddThis, itemAddOns, true);
        }
    }
}
