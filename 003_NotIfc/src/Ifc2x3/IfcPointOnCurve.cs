/*
 * Represents a point given by a curve reference and a parameter along that curve. It has no
 * GlobalId, so Spawn reuses an existing object with identical content instead of adding a
 * duplicate. Parsing, writing, copying, comparing and hashing follow the plate type's pattern,
 * with only BasisCurve treated as a reference.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcPointOnCurve : IfcPoint
    {
        public readonly Entry<IfcId> BasisCurve;
        public readonly Entry<double> PointParameter;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcPointOnCurve;
        }

        /// <summary>
        /// Computes the content hash and registers the object once built; parsing and copying go
        /// through here.
        /// </summary>
        public IfcPointOnCurve(IfcDatabase database, IfcId id, Entry<IfcId> basisCurve_1, Entry<double> pointParameter_2) : this(database, id, basisCurve_1, pointParameter_2, ComputeContentHash(basisCurve_1, pointParameter_2))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Leaves the object unregistered, which lets Spawn build a probe with no database and a
        /// null id.
        /// </summary>
        private IfcPointOnCurve(IfcDatabase database, IfcId id, Entry<IfcId> basisCurve_1, Entry<double> pointParameter_2, uint contentHash) : base(database, id, contentHash)
        {
            BasisCurve = basisCurve_1;
            PointParameter = pointParameter_2;
        }

        /// <summary>
        /// Returns the existing object when the database already holds one with the same content,
        /// otherwise adds a new one. The hash is computed once and reused for both the probe and
        /// the new object.
        /// </summary>
        public static IfcPointOnCurve Spawn(IfcDatabase db, Entry<IfcId> basisCurve_1, Entry<double> pointParameter_2)
        {
            uint contentHash = ComputeContentHash(basisCurve_1, pointParameter_2);
            // The probe exists only to be looked up; a null result is treated as no match.
            IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcPointOnCurve(null, NotIfc.IfcId.Null, basisCurve_1, pointParameter_2, contentHash));
            if (existing != null)
            {
                // When several ids match, the lowest wins: matches 12 and 7 return object 7.
                int m = existing.Select(x => x.Id).Min();
                return (IfcPointOnCurve)db.GetObject(new IfcId(m));
            }
            // The private constructor does not register, so AddToDatabase is called explicitly;
            // the new id is one past the current maximum.
            IfcPointOnCurve result = new IfcPointOnCurve(db, new IfcId(db.MaxIfcId() + 1), basisCurve_1, pointParameter_2, contentHash);
            result.AddToDatabase();
            return result;
        }

        /// <summary>
        /// Reads BasisCurve from index 0 and PointParameter from index 1, using "$" for a missing
        /// index; globalId is not read. A failed field is logged and replaced and clears success,
        /// but the object is still constructed and registered.
        /// </summary>
        static public (bool success, IfcBase result) TryPointOnCurveFromIfcString(IfcDatabase database, IfcId id, QGuid globalId, List<string> data)
        {
            bool success = true;
            string s;
            s = data.Count > 0 ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> basisCurve_1))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcPointOnCurve " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                basisCurve_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> pointParameter_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcPointOnCurve " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
                // An unparsable parameter becomes an unset entry holding 0.
                pointParameter_2 = new Entry<double>(DataEntry.Null, 0);
            }
            return (success, new IfcPointOnCurve(database, id, basisCurve_1, pointParameter_2));
        }

        public override string ToString()
        {
            return (this.IfcId.ToIfcString() + "= IFCPOINTONCURVE("
                + BasisCurve.ToIfcString() + ","
                + PointParameter.ToIfcString() + ");");
        }

        /// <summary>
        /// Yields the curve id only when the entry holds a value and that id is not null; otherwise
        /// it yields nothing.
        /// </summary>
        override public IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (BasisCurve.Data == DataEntry.Value)
            {
                var id = BasisCurve.Value;
                if (!id.IsNull) yield return BasisCurve.Value;
            }
        }

        /// <summary>
        /// Only BasisCurve and the object's own id are remapped through map; the parameter is
        /// copied as is, and the public constructor registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> basisCurve_1 = BasisCurve.IfcIdCopy(map);
            new IfcPointOnCurve(other, id, basisCurve_1, PointParameter);
        }

        /// <summary>
        /// With no GlobalId or OwnerHistory, full equality is the same as content equality.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            if (!(item is IfcPointOnCurve collidee)) return false;
            if (BasisCurve != collidee.BasisCurve) return false;
            return PointParameter == collidee.PointParameter;
        }

        static private uint ComputeContentHash(Entry<IfcId> basisCurve_1, Entry<double> pointParameter_2)
        {
            Obtevia.Crc32 crc32 = new Obtevia.Crc32();
            crc32.Add(basisCurve_1);
            crc32.Add(pointParameter_2);
            return crc32.Inverse;
        }

        override public IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Follows BasisCurve into Database and hashes the parameter directly. It then adds the
        /// add-ons recorded under this object's id, passing null when addOns is null or has no
        /// entry.
        /// </summary>
        override public uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Obtevia.Crc32 crc32 = new Obtevia.Crc32();
            crc32.AddDeepHash(Database, BasisCurve, addOns);
            crc32.Add(PointParameter);
            List<IfcId> ownerHistoryAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> owner) ? owner : null;
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, ownerHistoryAddOns, addOns, true));
            return crc32.Inverse;
        }

        /// <summary>
        /// Mirrors DeepHash: it compares the curve references across the two databases and the
        /// parameters exactly. It then compares the add-on lists, each looked up by its own
        /// object's id.
        /// </summary>
        override public bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcPointOnCurve collidee)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, BasisCurve, thisAddOns, collidee.Database, collidee.BasisCurve, itemAddOns)) return false;
            if (PointParameter != collidee.PointParameter) return false;
            List<IfcId> ownerHistoryAddOns = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> owner) ? owner : null;
            List<IfcId> collideeOwnerHistoryAddOns = itemAddOns != null && itemAddOns.TryGetValue(collidee.IfcId, out List<IfcId> collideeOwner) ? collideeOwner : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, ownerHistoryAddOns, thisAddOns, collidee.Database, collideeOwnerHistoryAddOns, itemAddOns, true);
        }
    }
}
