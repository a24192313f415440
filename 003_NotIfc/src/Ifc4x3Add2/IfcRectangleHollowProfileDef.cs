/*
 * Models a rectangular hollow profile: the inherited profile type, name, position and X/Y
 * dimensions, plus a wall thickness and inner and outer fillet radii. Each attribute is an Entry
 * that may be unset. Objects reach a database in one of three ways: the public constructor hashes
 * all eight attributes and registers itself; Spawn reuses the lowest-numbered existing object with
 * equal content before allocating a new id; and the string parser fills unparsable arguments with
 * null entries. SameContent compares referenced ids directly, while DeepHash and DeepEquals follow
 * the referenced name and position objects and fold in any add-ons filed under this object's id.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Sealed, so the type patterns in SameContent and DeepEquals already fix the exact class, and
    /// no ClassId test is needed here, unlike in the rectangle base.
    /// </summary>
    public sealed class IfcRectangleHollowProfileDef : IfcRectangleProfileDef
    {
        // IfcRectangleHollowProfileDef
        public readonly Entry<double> WallThickness;
        public readonly Entry<double> InnerFilletRadius;
        public readonly Entry<double> OuterFilletRadius;
        
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcRectangleHollowProfileDef;
        }
        
        /// <summary>
        /// The content hash covers all eight attributes, not just the five the base would hash.
        /// Registration happens here, after every field is set, because the private constructor it
        /// chains to never registers the object.
        /// </summary>
        public IfcRectangleHollowProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> xDim_4, Entry<double> yDim_5, Entry<double> wallThickness_6, Entry<double> innerFilletRadius_7, Entry<double> outerFilletRadius_8) 
            : this( database, id, profileType_1, profileName_2, position_3, xDim_4, yDim_5, wallThickness_6, innerFilletRadius_7, outerFilletRadius_8,  ComputeContentHash(profileType_1, profileName_2, position_3, xDim_4, yDim_5, wallThickness_6, innerFilletRadius_7, outerFilletRadius_8)) 
        { 
            AddToDatabase();
        }
        
        /// <summary>
        /// Hands the precomputed hash to the base's protected constructor, which stores the shared
        /// attributes without registering anything. Spawn calls this with a null database and
        /// IfcId.Null to build a lookup probe.
        /// </summary>
        private IfcRectangleHollowProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> xDim_4, Entry<double> yDim_5, Entry<double> wallThickness_6, Entry<double> innerFilletRadius_7, Entry<double> outerFilletRadius_8, uint contentHash) 
            : base(database, id, profileType_1, profileName_2, position_3, xDim_4, yDim_5, contentHash)
        {
            WallThickness = wallThickness_6;
            InnerFilletRadius = innerFilletRadius_7;
            OuterFilletRadius = outerFilletRadius_8;
        }

        /// <summary>
        /// Returns an equal existing object instead of a duplicate. For example, if the lookup
        /// reports ids 12 and 7, object #7 is returned; if it reports nothing and the highest id in
        /// use is 40, a new object #41 is created and added.
        /// </summary>
        public static IfcRectangleHollowProfileDef Spawn(IfcDatabase db, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> xDim_4, Entry<double> yDim_5, Entry<double> wallThickness_6, Entry<double> innerFilletRadius_7, Entry<double> outerFilletRadius_8) 
        {
            uint contentHash = ComputeContentHash(profileType_1, profileName_2, position_3, xDim_4, yDim_5, wallThickness_6, innerFilletRadius_7, outerFilletRadius_8);
            // The probe only carries content and hash for the lookup; it belongs to no database
            // and is dropped afterwards.
            var existing = db.ExistingIfcId(new IfcRectangleHollowProfileDef(null, IfcId.Null, profileType_1, profileName_2, position_3, xDim_4, yDim_5, wallThickness_6, innerFilletRadius_7, outerFilletRadius_8, contentHash));
            if (existing != null) {
                // Taking the minimum id makes the result independent of the order in which matches
                // come back.
                return (IfcRectangleHollowProfileDef) db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            }
            // The private constructor reuses the hash computed above, so the item must be added
            // explicitly on the next line.
            IfcRectangleHollowProfileDef item = new IfcRectangleHollowProfileDef(db, new IfcId(db.MaxIfcId() + 1), profileType_1, profileName_2, position_3, xDim_4, yDim_5, wallThickness_6, innerFilletRadius_7, outerFilletRadius_8, contentHash);
            item.AddToDatabase();
            return item;
        }
        
        /// <summary>
        /// Reads the eight attributes by position, in the order ToString writes them. A failed
        /// parse does not stop the remaining reads: it logs an error, substitutes a null entry
        /// (IfcId.Null, NULL or 0) and clears flag. The caller therefore always gets an object,
        /// plus a flag that is false if any attribute failed.
        /// </summary>
        public static (bool, IfcBase) TryRectangleHollowProfileDefFromIfcString(IfcDatabase database, IfcId id, QGuid gid, List<string> data) 
        {
            string arg;
            bool flag = true;
            // An index at or past data.Count is read as "$". With a five-element list, for
            // example, only the hollow-specific arguments at indices 5 to 7 get "$".
            arg = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(arg, out Entry<IfcProfileTypeEnum> _profileType_1)) 
            {
                flag = false;
                Messages.Handle(Messages.Type.Error, $"IfcRectangleHollowProfileDef {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4x3Add2.IfcProfileTypeEnum> from {arg}");
                _profileType_1 = new Entry<IfcProfileTypeEnum>(DataEntry.Null, IfcProfileTypeEnum.NULL);
            }
            arg = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> _profileName_2)) 
            {
                flag = false;
                Messages.Handle(Messages.Type.Error, $"IfcRectangleHollowProfileDef {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {arg}");
                _profileName_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            arg = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> _position_3)) 
            {
                flag = false;
                Messages.Handle(Messages.Type.Error, $"IfcRectangleHollowProfileDef {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {arg}");
                _position_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            arg = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(arg, out Entry<double> _xDim_4)) 
            {
                flag = false;
                Messages.Handle(Messages.Type.Error, $"IfcRectangleHollowProfileDef {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {arg}");
                _xDim_4 = new Entry<double>(DataEntry.Null, 0);
            }
            arg = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(arg, out Entry<double> _yDim_5)) 
            {
                flag = false;
                Messages.Handle(Messages.Type.Error, $"IfcRectangleHollowProfileDef {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {arg}");
                _yDim_5 = new Entry<double>(DataEntry.Null, 0);
            }
            arg = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(arg, out Entry<double> _wallThickness_6)) 
            {
                flag = false;
                Messages.Handle(Messages.Type.Error, $"IfcRectangleHollowProfileDef {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {arg}");
                _wallThickness_6 = new Entry<double>(DataEntry.Null, 0);
            }
            arg = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(arg, out Entry<double> _innerFilletRadius_7)) 
            {
                flag = false;
                Messages.Handle(Messages.Type.Error, $"IfcRectangleHollowProfileDef {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {arg}");
                _innerFilletRadius_7 = new Entry<double>(DataEntry.Null, 0);
            }
            arg = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(arg, out Entry<double> _outerFilletRadius_8)) 
            {
                flag = false;
                Messages.Handle(Messages.Type.Error, $"IfcRectangleHollowProfileDef {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {arg}");
                _outerFilletRadius_8 = new Entry<double>(DataEntry.Null, 0);
            }

            // This goes through the public constructor, so the object is added to database even
            // when flag is false.
            return (flag, new IfcRectangleHollowProfileDef(database, id, _profileType_1, _profileName_2, _position_3, _xDim_4, _yDim_5, _wallThickness_6, _innerFilletRadius_7, _outerFilletRadius_8));
        }

        public override string ToString()
        {
            // Emits one record ending in ";". ProfileName is the only attribute written through
            // SelectToIfcString with the database.
            return $"{ImportIO.ToIfcString(IfcId)}= IFCRECTANGLEHOLLOWPROFILEDEF({ImportIO.ToIfcString(ProfileType)},{ImportIO.SelectToIfcString(ProfileName, Database)},{ImportIO.ToIfcString(Position)},{ImportIO.ToIfcString(XDim)},{ImportIO.ToIfcString(YDim)},{ImportIO.ToIfcString(WallThickness)},{ImportIO.ToIfcString(InnerFilletRadius)},{ImportIO.ToIfcString(OuterFilletRadius)});";
        }
        
        /// <summary>
        /// The three added attributes are plain numbers, so the referenced ids are exactly those of
        /// the base.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() 
        {
            return base.ReferencedIfcIds();
        }
        
        /// <summary>
        /// Only the object's own id and the two id-valued entries are translated through map; the
        /// enum and the five numbers are copied as they are. The new object registers itself in
        /// other from inside its constructor.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) 
        {
            IfcId ifcId = SharedExtensions.IfcIdCopy(IfcId, map);
            Entry<IfcId> profileName_ = ImportExtensions.IfcIdCopy(ProfileName, map);
            Entry<IfcId> position_ = ImportExtensions.IfcIdCopy(Position, map);
            IfcRectangleHollowProfileDef newItem = new IfcRectangleHollowProfileDef(other, ifcId, ProfileType, profileName_, position_, XDim, YDim, WallThickness, InnerFilletRadius, OuterFilletRadius);
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        
        /// <summary>
        /// Every attribute is compared with the Entry inequality operator. ProfileName and Position
        /// therefore match only when they hold the same ids, not when they point at equal objects.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is null)
                return false;
            if (!(item is IfcRectangleHollowProfileDef otherItem))
                return false;
            if (ProfileType != otherItem.ProfileType)
                return false;
            if (ProfileName != otherItem.ProfileName)
                return false;
            if (Position != otherItem.Position)
                return false;
            if (XDim != otherItem.XDim)
                return false;
            if (YDim != otherItem.YDim)
                return false;
            if (WallThickness != otherItem.WallThickness)
                return false;
            if (InnerFilletRadius != otherItem.InnerFilletRadius)
                return false;
            if (OuterFilletRadius != otherItem.OuterFilletRadius)
                return false;
            return true;
        }
        
        /// <summary>
        /// For ProfileType the data-kind byte is always hashed, but the enum byte only when the
        /// entry holds a value. Two unset profile types therefore hash alike whatever their stored
        /// Value. The result is the checksum taken from Inverse.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> xDim_4, Entry<double> yDim_5, Entry<double> wallThickness_6, Entry<double> innerFilletRadius_7, Entry<double> outerFilletRadius_8) 
        {
            Crc32 crc32 = new Crc32();
            crc32.Add((byte) profileType_1.Data);
            if (profileType_1.Data == DataEntry.Value) crc32.Add((byte) profileType_1.Value);
            crc32.Add(profileName_2);
            crc32.Add(position_3);
            crc32.Add(xDim_4);
            crc32.Add(yDim_5);
            crc32.Add(wallThickness_6);
            crc32.Add(innerFilletRadius_7);
            crc32.Add(outerFilletRadius_8);
            return crc32.Inverse;
        }
        
        /// <summary>
        /// This entity is filed as an add-on to no other object.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() 
        {
            return Array.Empty<IfcId>();
        }
        
        /// <summary>
        /// Unlike ComputeContentHash, the name and position contribute deep hashes of the objects
        /// they reference.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) 
        { 
            Crc32 crc32 = new Crc32();
            crc32.Add((byte) ProfileType.Data);
            if (ProfileType.Data == DataEntry.Value) crc32.Add((byte) ProfileType.Value);
            crc32.AddDeepHash(Database, ProfileName, addOns);
            crc32.AddDeepHash(Database, Position, addOns);
            crc32.Add(XDim);
            crc32.Add(YDim);
            crc32.Add(WallThickness);
            crc32.Add(InnerFilletRadius);
            crc32.Add(OuterFilletRadius);
            // The add-ons listed under this IfcId are hashed as a set. A null list is passed on
            // when addOns is null or has no entry for this id.
            var _thisAddOnItems = addOns is not null && addOns.TryGetValue(IfcId, out List<IfcId> items) ? items : null;
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, _thisAddOnItems, addOns, true));
            return crc32.Inverse;
        }
        
        /// <summary>
        /// Cheap local checks run before the cross-database comparison of referenced objects. The
        /// casts throw InvalidCastException if either Database is not an IfcDataStorage.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) 
        {
            if (item is null)
                return false;
            if (!(item is IfcRectangleHollowProfileDef otherItem))
                return false;
            if (ProfileType != otherItem.ProfileType)
                return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ProfileName, thisAddOns, (IfcDataStorage)otherItem.Database, otherItem.ProfileName, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Position, thisAddOns, (IfcDataStorage)otherItem.Database, otherItem.Position, itemAddOns))
                return false;
            if (XDim != otherItem.XDim)
                return false;
            if (YDim != otherItem.YDim)
                return false;
            if (WallThickness != otherItem.WallThickness)
                return false;
            if (InnerFilletRadius != otherItem.InnerFilletRadius)
                return false;
            if (OuterFilletRadius != otherItem.OuterFilletRadius)
                return false;
            // Each side looks up its add-ons under its own IfcId in its own dictionary, so the two
            // objects need not share an id.
            var _thisAddOnItems = thisAddOns is not null && thisAddOns.TryGetValue(IfcId, out List<IfcId> _thisItems) ? _thisItems : null;
            var _otherAddOnItems = itemAddOns is not null && itemAddOns.TryGetValue(otherItem.IfcId, out List<IfcId> _otherItems) ? _otherItems : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, _thisAddOnItems, thisAddOns, otherItem.Database, _otherAddOnItems, itemAddOns, true))
                return false;
            return true;
        }
    }
}
