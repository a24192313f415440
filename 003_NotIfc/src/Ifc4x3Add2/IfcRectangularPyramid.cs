/*
 * Models a rectangular pyramid primitive: an inherited position reference plus X length, Y length
 * and height, each an Entry that may be unset. The public constructor hashes the four attributes
 * and registers the object, and Spawn reuses the lowest-numbered equal object before allocating a
 * new id. Four positional string arguments are parsed with failures logged and replaced by null
 * entries. SameContent compares the position id directly, while DeepHash and DeepEquals compare
 * the referenced position object and the add-ons filed under this object's id.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Sealed, so the type patterns below pin the exact class and no ClassId test is needed.
    /// </summary>
    public sealed class IfcRectangularPyramid : IfcCsgPrimitive3D
    {
        // IfcRectangularPyramid
        public readonly Entry<double> XLength;
        public readonly Entry<double> YLength;
        public readonly Entry<double> Height;
        
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcRectangularPyramid;
        }
        
        /// <summary>
        /// Registration happens only here, after the private constructor has set all fields.
        /// </summary>
        public IfcRectangularPyramid(IfcDatabase database, IfcId id, Entry<IfcId> position_1, Entry<double> xLength_2, Entry<double> yLength_3, Entry<double> height_4) 
            : this( database, id, position_1, xLength_2, yLength_3, height_4,  ComputeContentHash(position_1, xLength_2, yLength_3, height_4)) 
        { 
            AddToDatabase();
        }
        
        /// <summary>
        /// Stores the three lengths after the base has stored Position and the hash. Spawn calls it
        /// with a null database to build an unregistered probe.
        /// </summary>
        private IfcRectangularPyramid(IfcDatabase database, IfcId id, Entry<IfcId> position_1, Entry<double> xLength_2, Entry<double> yLength_3, Entry<double> height_4, uint contentHash) 
            : base(database, id, position_1, contentHash)
        {
            XLength = xLength_2;
            YLength = yLength_3;
            Height = height_4;
        }

        /// <summary>
        /// If the lookup reports ids 5 and 2, object #2 is returned. With no match and a highest id
        /// of 40, a new pyramid #41 is created and added.
        /// </summary>
        public static IfcRectangularPyramid Spawn(IfcDatabase db, Entry<IfcId> position_1, Entry<double> xLength_2, Entry<double> yLength_3, Entry<double> height_4) 
        {
            uint contentHash = ComputeContentHash(position_1, xLength_2, yLength_3, height_4);
            var existing = db.ExistingIfcId(new IfcRectangularPyramid(null, IfcId.Null, position_1, xLength_2, yLength_3, height_4, contentHash));
            if (existing != null) {
                return (IfcRectangularPyramid) db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            }
            // The private constructor reuses the hash above and does not register the item, hence
            // the explicit add on the next line.
            IfcRectangularPyramid item = new IfcRectangularPyramid(db, new IfcId(db.MaxIfcId() + 1), position_1, xLength_2, yLength_3, height_4, contentHash);
            item.AddToDatabase();
            return item;
        }
        
        /// <summary>
        /// Reads Position, XLength, YLength and Height from indices 0 to 3; an absent index reads
        /// as "$". Each failed parse logs an error, substitutes a null entry and clears flag
        /// without stopping the other reads.
        /// </summary>
        public static (bool, IfcBase) TryRectangularPyramidFromIfcString(IfcDatabase database, IfcId id, QGuid gid, List<string> data) 
        {
            string arg;
            bool flag = true;
            arg = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> _position_1)) 
            {
                flag = false;
                Messages.Handle(Messages.Type.Error, $"IfcRectangularPyramid {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {arg}");
                _position_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            arg = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(arg, out Entry<double> _xLength_2)) 
            {
                flag = false;
                Messages.Handle(Messages.Type.Error, $"IfcRectangularPyramid {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {arg}");
                _xLength_2 = new Entry<double>(DataEntry.Null, 0);
            }
            arg = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(arg, out Entry<double> _yLength_3)) 
            {
                flag = false;
                Messages.Handle(Messages.Type.Error, $"IfcRectangularPyramid {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {arg}");
                _yLength_3 = new Entry<double>(DataEntry.Null, 0);
            }
            arg = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(arg, out Entry<double> _height_4)) 
            {
                flag = false;
                Messages.Handle(Messages.Type.Error, $"IfcRectangularPyramid {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {arg}");
                _height_4 = new Entry<double>(DataEntry.Null, 0);
            }

            // The public constructor registers the object even if some attribute failed to parse.
            return (flag, new IfcRectangularPyramid(database, id, _position_1, _xLength_2, _yLength_3, _height_4));
        }

        public override string ToString()
        {
            // The attributes are written in the parser's order.
            return $"{ImportIO.ToIfcString(IfcId)}= IFCRECTANGULARPYRAMID({ImportIO.ToIfcString(Position)},{ImportIO.ToIfcString(XLength)},{ImportIO.ToIfcString(YLength)},{ImportIO.ToIfcString(Height)});";
        }
        
        public override IEnumerable<IfcId> ReferencedIfcIds() 
        {
            // The three lengths are numbers, so the only references are the base's.
            return base.ReferencedIfcIds();
        }
        
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) 
        {
            // Only the own id and Position are translated through map; the lengths are copied
            // unchanged. The new pyramid adds itself to other in its constructor.
            IfcId ifcId = SharedExtensions.IfcIdCopy(IfcId, map);
            Entry<IfcId> position_ = ImportExtensions.IfcIdCopy(Position, map);
            IfcRectangularPyramid newItem = new IfcRectangularPyramid(other, ifcId, position_, XLength, YLength, Height);
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        
        /// <summary>
        /// Position is compared by id, not by the object it references.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is null)
                return false;
            if (!(item is IfcRectangularPyramid otherItem))
                return false;
            if (Position != otherItem.Position)
                return false;
            if (XLength != otherItem.XLength)
                return false;
            if (YLength != otherItem.YLength)
                return false;
            if (Height != otherItem.Height)
                return false;
            return true;
        }
        
        /// <summary>
        /// With no enum attribute, all four entries are added to the checksum directly, in
        /// parameter order.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> position_1, Entry<double> xLength_2, Entry<double> yLength_3, Entry<double> height_4) 
        {
            Crc32 crc32 = new Crc32();
            crc32.Add(position_1);
            crc32.Add(xLength_2);
            crc32.Add(yLength_3);
            crc32.Add(height_4);
            return crc32.Inverse;
        }
        
        /// <summary>
        /// A pyramid is filed as an add-on to nothing.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() 
        {
            return Array.Empty<IfcId>();
        }
        
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) 
        { 
            Crc32 crc32 = new Crc32();
            // The referenced position object contributes its deep hash, so equal positions with
            // different ids hash alike.
            crc32.AddDeepHash(Database, Position, addOns);
            crc32.Add(XLength);
            crc32.Add(YLength);
            crc32.Add(Height);
            // A null list stands in when addOns is null or holds nothing for this id.
            var _thisAddOnItems = addOns is not null && addOns.TryGetValue(IfcId, out List<IfcId> items) ? items : null;
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, _thisAddOnItems, addOns, true));
            return crc32.Inverse;
        }
        
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) 
        {
            if (item is null)
                return false;
            if (!(item is IfcRectangularPyramid otherItem))
                return false;
            // Position objects are compared across databases. The casts throw if either Database
            // is not an IfcDataStorage.
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Position, thisAddOns, (IfcDataStorage)otherItem.Database, otherItem.Position, itemAddOns))
                return false;
            if (XLength != otherItem.XLength)
                return false;
            if (YLength != otherItem.YLength)
                return false;
            if (Height != otherItem.Height)
                return false;
            // Add-on lists are looked up under each object's own id in its own dictionary.
            var _thisAddOnItems = thisAddOns is not null && thisAddOns.TryGetValue(IfcId, out List<IfcId> _thisItems) ? _thisItems : null;
            var _otherAddOnItems = itemAddOns is not null && itemAddOns.TryGetValue(otherItem.IfcId, out List<IfcId> _otherItems) ? _otherItems : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, _thisAddOnItems, thisAddOns, otherItem.Database, _otherAddOnItems, itemAddOns, true))
                return false;
            return true;
        }
    }
}
