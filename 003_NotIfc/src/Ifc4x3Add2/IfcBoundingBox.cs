/*
 * Holds a box given by one corner reference and three extents, registered in an IfcDatabase. The
 * public constructor hashes and registers, the private one only assigns fields and serves as
 * Spawn's unregistered probe, and Spawn reuses the lowest-id content match or appends a new id
 * after the current maximum. Only Corner is an id reference; the three extents are plain doubles,
 * so they are copied, hashed and compared directly rather than remapped or followed into the
 * database.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcBoundingBox : IfcGeometricRepresentationItem
    {
        /// <summary>
        /// The only attribute that refers to another object; it is the one yielded by
        /// ReferencedIfcIds and remapped by AddCopyTo.
        /// </summary>
        public readonly Entry<IfcId> Corner;
        /// <summary>
        /// Extent along X; YDim and ZDim follow the same rules, and a Null entry from a failed
        /// parse carries 0.0.
        /// </summary>
        public readonly Entry<Double> XDim;
        public readonly Entry<Double> YDim;
        public readonly Entry<Double> ZDim;
        public override IfcClassId ClassId() { return IfcClassId.IfcBoundingBox; }
        public IfcBoundingBox(IfcDatabase database, IfcId id, Entry<IfcId> corner_1, Entry<Double> xDim_2, Entry<Double> yDim_3, Entry<Double> zDim_4) : this(database, id, corner_1, xDim_2, yDim_3, zDim_4, ComputeContentHash(corner_1, xDim_2, yDim_3, zDim_4)) 
        {
            AddToDatabase();
        }
        private IfcBoundingBox(IfcDatabase database, IfcId id, Entry<IfcId> corner_1, Entry<Double> xDim_2, Entry<Double> yDim_3, Entry<Double> zDim_4, uint contentHash) : base(database, id, contentHash) 
        {
            Corner = corner_1;
            XDim = xDim_2;
            YDim = yDim_3;
            ZDim = zDim_4;
        }
        public static IfcBoundingBox Spawn(IfcDatabase db, Entry<IfcId> corner_1, Entry<Double> xDim_2, Entry<Double> yDim_3, Entry<Double> zDim_4) 
        {
            uint contentHash = ComputeContentHash(corner_1, xDim_2, yDim_3, zDim_4);
            // The probe has a null database and a null id; when several stored boxes match, the
            // lowest id is returned, for example 3 rather than 9.
            var existing = db.ExistingIfcId(new IfcBoundingBox(null, NotIfc.IfcId.Null, corner_1, xDim_2, yDim_3, zDim_4, contentHash));
            if (existing != null) { return (IfcBoundingBox)db.GetObject(new IfcId(existing.Select((x) => x.Id).Min())); }
            else 
            {
                // With a current maximum id of 41 the new box gets 42; it is registered once, on
                // the next line.
                IfcBoundingBox s = new IfcBoundingBox(db, new IfcId(db.MaxIfcId() + 1), corner_1, xDim_2, yDim_3, zDim_4, contentHash);
                s.AddToDatabase();
                return s;
            }
        }
        /// <summary>
        /// Reads the corner and the three extents from positions 0 to 3, using "$" for a missing
        /// position. A failed field is logged, stored as Null (0.0 for an extent) and turns the
        /// flag false, yet the box is still built and registered under the given id.
        /// </summary>
        public static (bool, IfcBase) TryBoundingBoxFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data) 
        {
            bool successful = true;
            string dataString = (0 < data.Count ? data[0] : "$");
            if(!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> corner_1))
            {
                successful = false;
                Messages.Handle(Messages.Type.Error, "IfcBoundingBox " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString);
                corner_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataString = (1 < data.Count ? data[1] : "$");
            if(!ImportIO.TryFromIfcString(dataString, out Entry<Double> xDim_2))
            {
                successful = false;
                Messages.Handle(Messages.Type.Error, "IfcBoundingBox " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + dataString);
                xDim_2 = new Entry<Double>(DataEntry.Null, 0.0);
            }
            dataString = (2 < data.Count ? data[2] : "$");
            if(!ImportIO.TryFromIfcString(dataString, out Entry<Double> yDim_3))
            {
                successful = false;
                Messages.Handle(Messages.Type.Error, "IfcBoundingBox " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + dataString);
                yDim_3 = new Entry<Double>(DataEntry.Null, 0.0);
            }
            dataString = (3 < data.Count ? data[3] : "$");
            if(!ImportIO.TryFromIfcString(dataString, out Entry<Double> zDim_4))
            {
                successful = false;
                Messages.Handle(Messages.Type.Error, "IfcBoundingBox " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + dataString);
                zDim_4 = new Entry<Double>(DataEntry.Null, 0.0);
            }
            return (successful, new IfcBoundingBox(database, id, corner_1, xDim_2, yDim_3, zDim_4));
        }
        public override string ToString() 
        {
            // Uses the plain writers, not the select writers, matching the plain parsers; the
            // order is corner, X, Y, Z.
            return (ImportIO.ToIfcString(IfcId) + "= IFCBOUNDINGBOX("
                + ImportIO.ToIfcString(Corner) + ","
                + ImportIO.ToIfcString(XDim) + ","
                + ImportIO.ToIfcString(YDim) + ","
                + ImportIO.ToIfcString(ZDim) + ");");
        }
        /// <summary>
        /// Yields no base-class references; only a Corner holding a non-null id is returned.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() 
        {
            if (Corner.Data == DataEntry.Value)
            {
                IfcId c = Corner.Value;
                if (!c.IsNull) yield return Corner.Value;
            }
            yield break;
        }
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) 
        {
            var id_ = IfcId.IfcIdCopy(map);
            var corner_1 = NotIfc.ImportExtensions.IfcIdCopy(Corner, map);
            // The extents contain no ids, so they pass to the copy unchanged.
            var xDim_2 = XDim;
            var yDim_3 = YDim;
            var zDim_4 = ZDim;
            // The public constructor registers the copy in other.
            var copy = new IfcBoundingBox(other, id_, corner_1, xDim_2, yDim_3, zDim_4);
        }
        public override bool SameData(IIfcBase item) => SameContent(item);
        public override bool SameContent(IIfcBase item) 
        {
            if(item != null && item is IfcBoundingBox other) 
            {
                // Shallow check: compares the corner's id entry, not the point it refers to, and
                // ignores the box's own id.
                if(Corner == other.Corner &&XDim == other.XDim &&YDim == other.YDim &&ZDim == other.ZDim)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// CRC32 over the corner and then X, Y and Z, returned as Inverse; any two instances with
        /// the same four entries get the same hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> corner_1, Entry<Double> xDim_2, Entry<Double> yDim_3, Entry<Double> zDim_4) 
        {
            Crc32 c = new Crc32();
            ImportIO.Add(c, corner_1);
            ImportIO.Add(c, xDim_2);
            ImportIO.Add(c, yDim_3);
            ImportIO.Add(c, zDim_4);
            return c.Inverse;
        }
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, Boolean callAsAddOn) 
        {
            Crc32 deephash = new Crc32();
            ImportDeepComparison.AddDeepHash(deephash, Database, Corner, addOns);
            // The extents are hashed by value; only Corner goes through AddDeepHash with the
            // database.
            ImportIO.Add(deephash, XDim);
            ImportIO.Add(deephash, YDim);
            ImportIO.Add(deephash, ZDim);
            // Null when addOns is null or holds nothing for this IfcId.
            var lin1 = (addOns != null && addOns.TryGetValue(IfcId, out var lin2) ? lin2 : null);
            deephash.Add(SharedDeepComparison.DeepHashExpressSet(Database, lin1, addOns, true));
            return deephash.Inverse;
        }
        public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, Boolean callAsAddOn) {
            if (item == null) return false;
            if (!(item is IfcBoundingBox)) return false;
            var other = (IfcBoundingBox)item;
            if (!ImportDeepComparison.DeepEquals(Database, Corner, thisAddOns, other.Database, other.Corner, itemAddOns)) return false;
            // The extents are compared as entries directly, without going through either database.
            if (XDim != other.XDim) return false;
            if (YDim != other.YDim) return false;
            if (ZDim != other.ZDim) return false;
            var lin3 = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var lin4) ? lin4 : null);
            var lin5 = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var lin6) ? lin6 : null);
            return (SharedDeepComparison.DeepEqualsExpressSet(Database, lin3, thisAddOns, other.Database, lin5, itemAddOns, true));
        }
    }
}
