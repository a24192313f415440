/*
 * Represents a point given by a surface reference and two parameters, U and V. It has no GlobalId,
 * so Spawn deduplicates by content: it hashes the three attributes and probes the database with an
 * unregistered copy. It returns the lowest matching id, or registers a new object one past the
 * current maximum id. BasisSurface is the only attribute that refers to another object, so it
 * alone is remapped, reported as a reference, and followed during deep hashing and comparison.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcPointOnSurface : IfcPoint
    {
        public readonly Entry<IfcId> BasisSurface;
        public readonly Entry<double> PointParameterU;
        public readonly Entry<double> PointParameterV;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcPointOnSurface;
        }

        /// <summary>
        /// Computes the content hash from all three attributes and registers the object once built.
        /// </summary>
        public IfcPointOnSurface(IfcDatabase database, IfcId id, Entry<IfcId> basisSurface_1, Entry<double> pointParameterU_2, Entry<double> pointParameterV_3) : this(database, id, basisSurface_1, pointParameterU_2, pointParameterV_3, ComputeContentHash(basisSurface_1, pointParameterU_2, pointParameterV_3))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Stores the attributes without registering, so it serves both the probe in Spawn and the
        /// object that Spawn then registers itself.
        /// </summary>
        private IfcPointOnSurface(IfcDatabase database, IfcId id, Entry<IfcId> basisSurface_1, Entry<double> pointParameterU_2, Entry<double> pointParameterV_3, uint contentHash) : base(database, id, contentHash)
        {
            BasisSurface = basisSurface_1;
            PointParameterU = pointParameterU_2;
            PointParameterV = pointParameterV_3;
        }

        public static IfcPointOnSurface Spawn(IfcDatabase db, Entry<IfcId> basisSurface_1, Entry<double> pointParameterU_2, Entry<double> pointParameterV_3)
        {
            uint contentHash = ComputeContentHash(basisSurface_1, pointParameterU_2, pointParameterV_3);
            // The probe has no database and a null id; a null result means no object with this
            // content exists yet.
            IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcPointOnSurface(null, NotIfc.IfcId.Null, basisSurface_1, pointParameterU_2, pointParameterV_3, contentHash));
            if (existing != null)
            {
                // Several matches resolve to the smallest id: matches 30, 18 and 25 return object
                // 18.
                int m = existing.Select(x => x.Id).Min();
                return (IfcPointOnSurface)db.GetObject(new IfcId(m));
            }
            // With ids up to 99 in use, the new point gets 100; AddToDatabase is called here
            // because the private constructor does not register.
            IfcPointOnSurface result = new IfcPointOnSurface(db, new IfcId(db.MaxIfcId() + 1), basisSurface_1, pointParameterU_2, pointParameterV_3, contentHash);
            result.AddToDatabase();
            return result;
        }

        /// <summary>
        /// Reads BasisSurface, U and V from indexes 0, 1 and 2, using "$" for any missing index;
        /// globalId is ignored. Each failed field is logged and replaced and clears success, and
        /// the result is registered either way.
        /// </summary>
        static public (bool success, IfcBase result) TryPointOnSurfaceFromIfcString(IfcDatabase database, IfcId id, QGuid globalId, List<string> data)
        {
            bool success = true;
            string s;
            s = data.Count > 0 ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> basisSurface_1))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcPointOnSurface " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                basisSurface_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> pointParameterU_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcPointOnSurface " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
                // Unparsable parameters fall back to an unset entry holding 0.
                pointParameterU_2 = new Entry<double>(DataEntry.Null, 0);
            }
            s = data.Count > 2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> pointParameterV_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcPointOnSurface " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
                pointParameterV_3 = new Entry<double>(DataEntry.Null, 0);
            }
            return (success, new IfcPointOnSurface(database, id, basisSurface_1, pointParameterU_2, pointParameterV_3));
        }

        /// <summary>
        /// Writes the three attributes in the order they are parsed.
        /// </summary>
        public override string ToString()
        {
            return (this.IfcId.ToIfcString() + "= IFCPOINTONSURFACE("
                + BasisSurface.ToIfcString() + ","
                + PointParameterU.ToIfcString() + ","
                + PointParameterV.ToIfcString() + ");");
        }

        /// <summary>
        /// An unset BasisSurface, or one holding a null id, yields no reference.
        /// </summary>
        override public IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (BasisSurface.Data == DataEntry.Value)
            {
                var id = BasisSurface.Value;
                if (!id.IsNull) yield return BasisSurface.Value;
            }
        }

        /// <summary>
        /// The U and V parameters hold no ids, so only BasisSurface and the object's id go through
        /// map.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> basisSurface_1 = BasisSurface.IfcIdCopy(map);
            new IfcPointOnSurface(other, id, basisSurface_1, PointParameterU, PointParameterV);
        }

        /// <summary>
        /// Without a GlobalId or OwnerHistory, full equality reduces to content equality.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <summary>
        /// Compares the same three attributes that ComputeContentHash hashes, with the parameters
        /// compared exactly.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            if (!(item is IfcPointOnSurface collidee)) return false;
            if (BasisSurface != collidee.BasisSurface) return false;
            if (PointParameterU != collidee.PointParameterU) return false;
            return PointParameterV == collidee.PointParameterV;
        }

        static private uint ComputeContentHash(Entry<IfcId> basisSurface_1, Entry<double> pointParameterU_2, Entry<double> pointParameterV_3)
        {
            Obtevia.Crc32 crc32 = new Obtevia.Crc32();
            crc32.Add(basisSurface_1);
            crc32.Add(pointParameterU_2);
            crc32.Add(pointParameterV_3);
            return crc32.Inverse;
        }

        override public IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Hashes the surface by following its reference into Database and hashes U and V by value.
        /// It then adds the add-ons stored under this object's id, passing null when addOns is null
        /// or has no entry.
        /// </summary>
        override public uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Obtevia.Crc32 crc32 = new Obtevia.Crc32();
            crc32.AddDeepHash(Database, BasisSurface, addOns);
            crc32.Add(PointParameterU);
            crc32.Add(PointParameterV);
            List<IfcId> ownerHistoryAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> owner) ? owner : null;
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, ownerHistoryAddOns, addOns, true));
            return crc32.Inverse;
        }

        /// <summary>
        /// Compares across two databases in the order DeepHash hashes: first the surface, following
        /// both references, then U and V exactly. Last come the add-on lists of the two objects,
        /// each found under its own id.
        /// </summary>
        override public bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcPointOnSurface collidee)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, BasisSurface, thisAddOns, collidee.Database, collidee.BasisSurface, itemAddOns)) return false;
            if (PointParameterU != collidee.PointParameterU) return false;
            if (PointParameterV != collidee.PointParameterV) return false;
            List<IfcId> ownerHistoryAddOns = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> owner) ? owner : null;
            List<IfcId> collideeOwnerHistoryAddOns = itemAddOns != null && itemAddOns.TryGetValue(collidee.IfcId, out List<IfcId> collideeOwner) ? collideeOwner : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, ownerHistoryAddOns, thisAddOns, collidee.Database, collideeOwnerHistoryAddOns, itemAddOns, true);
        }
    }
}
