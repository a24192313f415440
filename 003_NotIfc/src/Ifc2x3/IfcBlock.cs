/*
 * Models an IfcBlock CSG primitive in an IfcDatabase: a Position reference held by
 * IfcCsgPrimitive3D plus three length entries. Instances come from parsing STEP attribute strings,
 * from Spawn, which reuses an entity of equal content or takes the next id, or from AddCopyTo into
 * another database with remapped ids. A CRC32 content hash of the four attributes goes to the base
 * constructor. DeepHash and DeepEquals resolve Position through the database and fold in the
 * entity's add-on list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NotIfc;
using Obtevia;
namespace NotIfc.Ifc2x3
{

    public sealed class IfcBlock : IfcCsgPrimitive3D
    {
    
        /// <summary>
        /// Stored as given; nothing here checks sign or size.
        /// </summary>
        public readonly Entry<double> XLength;
        public readonly Entry<double> YLength;
        public readonly Entry<double> ZLength;

        public override IfcClassId ClassId() { return IfcClassId.IfcBlock; }

        /// <summary>
        /// Computes the content hash and registers the object, so every object built with this
        /// overload is added to database.
        /// </summary>
        public IfcBlock(IfcDatabase database, IfcId id, Entry<IfcId> position_1, Entry<double> xLength_2, Entry<double> yLength_3, Entry<double> zLength_4)
            : this(database, id, position_1, xLength_2, yLength_3, zLength_4,
                   ComputeContentHash(position_1, xLength_2, yLength_3, zLength_4)) { AddToDatabase(); }
        /// <summary>
        /// Does not register, which lets Spawn build an unattached probe and register the real
        /// object only after its fields are set.
        /// </summary>
        private IfcBlock(IfcDatabase database, IfcId id, Entry<IfcId> position_1, Entry<double> xLength_2, Entry<double> yLength_3, Entry<double> zLength_4, uint contentHash)
            : base(database, id, position_1, contentHash)
            {
               XLength = xLength_2;
               YLength = yLength_3;
               ZLength = zLength_4; 
            }

        public static IfcBlock Spawn(IfcDatabase db, Entry<IfcId> position_1, Entry<double> xLength_2, Entry<double> yLength_3, Entry<double> zLength_4)
        {
            var hash = ComputeContentHash(position_1, xLength_2, yLength_3, zLength_4);
            // The probe has no database and IfcId.Null, and serves only the content lookup. Among
            // matches the smallest id is returned, so equal arguments yield the same block.
            var existing = db.ExistingIfcId(new IfcBlock(null, IfcId.Null, position_1, xLength_2, yLength_3, zLength_4, hash));
            if (existing != null)
                return db.GetObject(new IfcId(existing.Select(x => x.Id).Min())) as IfcBlock;

            // The new id is the current maximum plus one, for example 57 gives #58.
            var created = new IfcBlock(db, new IfcId(db.MaxIfcId() + 1), position_1, xLength_2, yLength_3, zLength_4, hash);
            created.AddToDatabase();
            return created;
        }

        /// <summary>
        /// An absent position parses as "$". A failed length logs an error, clears success and
        /// becomes a Null entry holding 0.0, and the block is still built and registered.
        /// </summary>
        public static (bool success, IfcBase value) TryBlockFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            var success = true;
            string dataStr;
            dataStr = data.Count > 0 ? data[0] : "$";
            Entry<IfcId> position_1; if (!dataStr.TryFromIfcString(out position_1)) { success = false; Messages.Handle(Messages.Type.Error, "IfcBlock " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataStr); position_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            dataStr = data.Count > 1 ? data[1] : "$";
            Entry<double> xLength_2; if (!dataStr.TryFromIfcString(out xLength_2)) { success = false; Messages.Handle(Messages.Type.Error, "IfcBlock " + id.ToIfcString() + " : Cannot parse Entry<double> from " + dataStr); xLength_2 = new Entry<double>(DataEntry.Null, 0.0); }
            dataStr = data.Count > 2 ? data[2] : "$";
            Entry<double> yLength_3; if (!dataStr.TryFromIfcString(out yLength_3)) { success = false; Messages.Handle(Messages.Type.Error, "IfcBlock " + id.ToIfcString() + " : Cannot parse Entry<double> from " + dataStr); yLength_3 = new Entry<double>(DataEntry.Null, 0.0); }
            dataStr = data.Count > 3 ? data[3] : "$";
            Entry<double> zLength_4; if (!dataStr.TryFromIfcString(out zLength_4)) { success = false; Messages.Handle(Messages.Type.Error, "IfcBlock " + id.ToIfcString() + " : Cannot parse Entry<double> from " + dataStr); zLength_4 = new Entry<double>(DataEntry.Null, 0.0); }
            
            return (success, new IfcBlock(database, id,
                position_1, xLength_2, yLength_3, zLength_4));
        }

        public override string ToString() 
        {
            return IfcId.ToIfcString() + "= IFCBLOCK(" + 
                    Position.ToIfcString() + "," + 
                    XLength.ToIfcString() + "," + 
                    YLength.ToIfcString() + "," + 
                    ZLength.ToIfcString() + ");";
        }
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // The lengths are not references, so only the base type's ids are yielded.
            foreach(var it in base.ReferencedIfcIds()) yield return it;
        }
        
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Only the ids are remapped through map. The lengths are passed on unchanged, and the
            // public constructor registers the copy in other.
            var thisId = IfcId.IfcIdCopy(map);
            var Position_1 = Position.IfcIdCopy(map);
            new IfcBlock(other, thisId, Position_1, XLength, YLength, ZLength);
        }
        
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <summary>
        /// Lengths compare with ==, so a block equals another only when all three entries match
        /// exactly.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            return item != null && item is IfcBlock x &&
                Position == x.Position &&
                XLength == x.XLength &&
                YLength == x.YLength &&
                ZLength == x.ZLength;
        }

        private static uint ComputeContentHash(
            Entry<IfcId> position_1, 
            Entry<double> xLength_2, 
            Entry<double> yLength_3, 
            Entry<double> zLength_4)
        {
            // The call order is part of the hash, so changing it changes the hash of every block.
            var crc = new Crc32();
            crc.Add(position_1);
            crc.Add(xLength_2);
            crc.Add(yLength_3);
            crc.Add(zLength_4);
            return crc.Inverse;
        }

        
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Position goes through AddDeepHash with the database instead of its raw id. The hash of
        /// the add-on list under this IfcId, or of null when there is none, comes last.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            ImportDeepComparison.AddDeepHash(crc, Database, Position, addOns);
            crc.Add(XLength);
            crc.Add(YLength);
            crc.Add(ZLength);
            if (addOns !=null && addOns.TryGetValue(IfcId, out var myAddOns))
                crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, myAddOns, addOns, true));
            else 
                crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, null, addOns, true));
            return crc.Inverse;
        }

         /// <summary>
         /// Position is compared across the two databases first, then the three lengths, then each
         /// side's add-on list. A missing map or key counts as null for that side.
         /// </summary>
         public override bool DeepEquals(
            Dictionary<IfcId, List<IfcId>> thisAddOns, 
            IIfcBase item, 
            Dictionary<IfcId, List<IfcId>> itemAddOns, 
            bool callAsAddOn)
        {
            if (item == null)
                return false;
            var itemX = item as IfcBlock;
            if (itemX == null)
                return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.Position, thisAddOns, itemX.Database, itemX.Position, itemAddOns)) return false;
            if (this.XLength != itemX.XLength) return false;
            if (this.YLength != itemX.YLength) return false;
            if (this.ZLength != itemX.ZLength) return false;
            var myAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisFound) ? thisFound : null;
            var itemAddOnX = itemAddOns != null && itemAddOns.TryGetValue(itemX.IfcId, out var itemFound) ? itemFound : null;
            return SharedDeepComparison.DeepEqualsExpressSet(this.Database, myAddOns, thisAddOns, itemX.Database, itemAddOnX, itemAddOns, true);
        }
    }
}
