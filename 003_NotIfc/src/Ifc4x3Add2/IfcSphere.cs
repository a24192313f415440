/*
 * Builds sphere solids from a placement reference and a radius, and keeps each one registered in
 * an IfcDatabase. An object is made in one of three ways: parsed from positional text fields,
 * obtained from Spawn (which reuses an object with equal content or allocates a new id), or copied
 * into another database by AddCopyTo. The public constructor registers the object itself. The
 * private one only fills fields, which lets Spawn build a probe object that is never added.
 * Comparison is shallow over the two fields, or deep, following the placement and any add-ons.
 */
using NotIfc.Ifc4x3Add2;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcSphere : IfcCsgPrimitive3D
    {

        public readonly Entry<double> Radius;
        
        public override IfcClassId ClassId() => IfcClassId.IfcSphere;
        
        public IfcSphere(IfcDatabase database, IfcId id, 
            Entry<IfcId> position_1,
            Entry<double> radius_2) : this (database, id, 
                position_1,
                radius_2,
                ComputeContentHash(position_1,
                radius_2))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Sets fields without calling AddToDatabase, so the caller decides whether and when the
        /// object is registered.
        /// </summary>
        private IfcSphere(IfcDatabase database, IfcId id,
            Entry<IfcId> position_1,
            Entry<double> radius_2,
            uint contentHash) : base (database, id,  
                position_1,
                contentHash)
        {
            Radius = radius_2;
        }

        public static IfcSphere Spawn(IfcDatabase db,
            Entry<IfcId> position_1,
            Entry<double> radius_2)
        {
            uint contentHash = ComputeContentHash(position_1,
                radius_2);
            // The probe has no database and a null id; it only carries the fields and content hash
            // so the database can report objects with equal content.
            var existing = 
                db.ExistingIfcId(new IfcSphere(null,
                    IfcId.Null,
                    position_1,
                    radius_2,
                    contentHash));
            if (existing != null)
            {
                // Just return the object with lowest Id
                IfcId i = new IfcId(existing.Select(x => x.Id).Min());
                // For example, if objects 7 and 12 match, object 7 is fetched and cast back to
                // IfcSphere.
                return (IfcSphere)((IfcBase)db.GetObject(i));
            }
            // The new id is one past the current maximum (41 gives 42), and registration happens
            // only after the id and fields are set.
            var result = new IfcSphere(db,
                new IfcId(db.MaxIfcId() + 1),
                position_1,
                radius_2,
                contentHash);
            result.AddToDatabase();
            return result;
        }
        /// <summary>
        /// Reads data[0] as the placement and data[1] as the radius, and treats a missing position
        /// as "$". A parse failure is logged, replaced by a Null entry and makes success false. The
        /// object is still built, and the public constructor registers it under the given id.
        /// </summary>
        public static (bool, IfcBase) TrySphereFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            bool success = true;
            string s = (0 < data.Count) ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> position_1))
            {
                success = false;
                Messages.Handle(Messages.Type.Error,
                    "IfcSphere " + id.ToIfcString() + " : Cannot parse " + "Entry<IfcId>" + " from " + s);
                position_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> radius_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error,
                    "IfcSphere " + id.ToIfcString() + " : Cannot parse " + "Entry<double>" + " from " + s);
                radius_2 = new Entry<double>(DataEntry.Null, 0);
            }
            return (success, new IfcSphere(database, id, position_1,
                radius_2));
        }

        public override string ToString() => 
            $"{IfcId.ToIfcString() }= IFCSPHERE({Position.ToIfcString()},"
            +Radius.ToIfcString()+");";
        
        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();
        
        /// <summary>
        /// Only the id and placement are remapped through map because the radius holds no
        /// reference; the public constructor adds the copy to other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId newId = IfcId.IfcIdCopy(map);
            Entry<IfcId> position_1 = Position.IfcIdCopy(map);
            new IfcSphere(other, newId,
                position_1,
                Radius);
        }
        
        /// <summary>
        /// The type has no global id or owner history, so data equality reduces to content
        /// equality.
        /// </summary>
        public override bool SameData(IIfcBase item) => SameContent(item);
        
        public override bool SameContent(IIfcBase item) =>
            (item is IfcSphere x) 
            && 
            (Position == x.Position) 
            && 
            (Radius == x.Radius);
        
        /// <summary>
        /// Hashes the same two fields that SameContent compares, in parse order, so equal content
        /// yields an equal hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> position_1,
            Entry<double> radius_2)
        {
            var crc32 = new Crc32();
            crc32.Add(position_1);
            crc32.Add(radius_2);
            return crc32.Inverse;
        }
        
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        
        /// <summary>
        /// The placement is hashed through the object it refers to. The hash of this object's
        /// add-on set, looked up by IfcId and null when absent, is mixed in last.
        /// </summary>
        public override uint DeepHash(
            Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc32 = new Crc32();
            crc32.AddDeepHash(Database, Position, addOns);
            crc32.Add(Radius);

            List<IfcId> list = null;
            if ((null != addOns) && addOns.TryGetValue(IfcId, out List<IfcId> l))
                list =l;
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, list, addOns, true));
            
            return crc32.Inverse;
        }

        /// <summary>
        /// Mirrors DeepHash part by part, so objects that compare deeply equal also hash alike.
        /// </summary>
        public override bool DeepEquals(
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IIfcBase item, 
            Dictionary<IfcId, List<IfcId>> itemAddOns,
            bool callAsAddOn)
        {
            if (null == item) return false;
            if (!(item is IfcSphere x)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Position, thisAddOns,
                x.Database, x.Position, itemAddOns))
                return false;
            if (Radius != x.Radius) return false;
            List<IfcId> list = null;
            if ((null != thisAddOns) && 
                thisAddOns.TryGetValue(IfcId, out List<IfcId> thisList))
                list = thisList;
            List<IfcId> xlist = null;
            if ((null != itemAddOns) && itemAddOns.TryGetValue(x.IfcId, out List<IfcId> xList))
                xlist = xList;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, list, thisAddOns, x.Database, xlist, itemAddOns, true);
        }

    }
} // namespace Ifc4x3Add2
