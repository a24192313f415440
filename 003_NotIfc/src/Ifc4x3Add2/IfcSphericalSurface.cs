/*
 * Builds spherical surfaces from a placement reference and a radius, and registers each one in an
 * IfcDatabase. Objects come from parsed text fields, from Spawn, or from AddCopyTo into another
 * database. The public constructor adds the object once its content hash is known, while the
 * private constructor leaves registration to the caller. Spawn uses that split to probe for
 * content already present and returns the lowest matching id instead of adding a duplicate.
 * Shallow comparison and hashing cover the placement and the radius. Deep comparison also follows
 * the placement and the object's add-on set.
 */
using NotIfc.Ifc4x3Add2;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcSphericalSurface : IfcElementarySurface
    {

        /// <summary>
        /// Neither construction nor parsing here checks the radius.
        /// </summary>
        public readonly Entry<double> Radius;
        
        public override IfcClassId ClassId() => IfcClassId.IfcSphericalSurface;
        
        public IfcSphericalSurface(IfcDatabase database, IfcId id, 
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
        /// Does not register the object; both uses in Spawn rely on that.
        /// </summary>
        private IfcSphericalSurface(IfcDatabase database, IfcId id,
            Entry<IfcId> position_1,
            Entry<double> radius_2,
            uint contentHash) : base (database, id,  
                position_1,
                contentHash)
        {
            Radius = radius_2;
        }

        public static IfcSphericalSurface Spawn(IfcDatabase db,
            Entry<IfcId> position_1,
            Entry<double> radius_2)
        {
            uint contentHash = ComputeContentHash(position_1,
                radius_2);
            // Looks up objects with the same content using an unregistered instance that has no
            // database and a null id.
            var existing = 
                db.ExistingIfcId(new IfcSphericalSurface(null,
                    IfcId.Null,
                    position_1,
                    radius_2,
                    contentHash));
            if (existing != null)
            {
                // Just return the object with lowest Id
                IfcId i = new IfcId(existing.Select(x => x.Id).Min());
                // If ids 3 and 9 both match, id 3 is returned as the existing surface.
                return (IfcSphericalSurface)((IfcBase)db.GetObject(i));
            }
            // The id is the current maximum plus one (for example 15 becomes 16), and
            // AddToDatabase runs only after all fields are in place.
            var result = new IfcSphericalSurface(db,
                new IfcId(db.MaxIfcId() + 1),
                position_1,
                radius_2,
                contentHash);
            result.AddToDatabase();
            return result;
        }
        /// <summary>
        /// Fields are read by index: data[0] is the placement and data[1] is the radius, with a
        /// missing index read as "$". Each failure logs an error, stores a Null entry and turns
        /// success false, yet the surface is still constructed and registered under id.
        /// </summary>
        public static (bool, IfcBase) TrySphericalSurfaceFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            bool success = true;
            string s = (0 < data.Count) ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> position_1))
            {
                success = false;
                Messages.Handle(Messages.Type.Error,
                    "IfcSphericalSurface " + id.ToIfcString() + " : Cannot parse " + "Entry<IfcId>" + " from " + s);
                position_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> radius_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error,
                    "IfcSphericalSurface " + id.ToIfcString() + " : Cannot parse " + "Entry<double>" + " from " + s);
                radius_2 = new Entry<double>(DataEntry.Null, 0);
            }
            return (success, new IfcSphericalSurface(database, id, position_1,
                radius_2));
        }

        /// <summary>
        /// Emits the fields in the same order the parser reads them.
        /// </summary>
        public override string ToString() => 
            $"{IfcId.ToIfcString() }= IFCSPHERICALSURFACE({Position.ToIfcString()},"
            +Radius.ToIfcString()+");";
        
        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();
        
        /// <summary>
        /// The placement and the object's own id are translated through map, and the radius is
        /// reused directly. The public constructor registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId newId = IfcId.IfcIdCopy(map);
            Entry<IfcId> position_1 = Position.IfcIdCopy(map);
            new IfcSphericalSurface(other, newId,
                position_1,
                Radius);
        }
        
        /// <summary>
        /// Without global id or owner history fields, this is just SameContent.
        /// </summary>
        public override bool SameData(IIfcBase item) => SameContent(item);
        
        public override bool SameContent(IIfcBase item) =>
            (item is IfcSphericalSurface x) 
            && 
            (Position == x.Position) 
            && 
            (Radius == x.Radius);
        
        /// <summary>
        /// The placement is hashed first, then the radius, matching the fields that SameContent
        /// tests.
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
        /// The placement contributes through the object it references, the radius directly, and
        /// then the hash of the add-on set stored under this IfcId (null when addOns is null or has
        /// no entry).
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
        /// Checks the same parts as DeepHash in the same order, returning false at the first
        /// difference before comparing the add-on sets.
        /// </summary>
        public override bool DeepEquals(
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IIfcBase item, 
            Dictionary<IfcId, List<IfcId>> itemAddOns,
            bool callAsAddOn)
        {
            if (null == item) return false;
            if (!(item is IfcSphericalSurface x)) return false;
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
