/*
 * Models a rectangle profile: the inherited profile type, name and position, plus X and Y
 * dimensions, each an Entry that may be unset. It is also the base of the hollow rectangle profile
 * through its protected constructor. That constructor takes a precomputed hash and does not
 * register the object, leaving registration to whichever public constructor or Spawn call started
 * the chain. Objects come from the public constructor, from Spawn with reuse of equal existing
 * objects, or from the five-argument string parser. SameContent and DeepEquals test ClassId, so a
 * subclass instance never equals a plain rectangle.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    public class IfcRectangleProfileDef : IfcParameterizedProfileDef
    {
        // IfcRectangleProfileDef
        public readonly Entry<double> XDim;
        public readonly Entry<double> YDim;
        
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcRectangleProfileDef;
        }
        
        /// <summary>
        /// Hashes the five attributes and adds the object to database. A subclass chaining here
        /// would be registered with this five-attribute hash before its own fields were set, which
        /// is why subclasses use the protected constructor.
        /// </summary>
        public IfcRectangleProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> xDim_4, Entry<double> yDim_5) 
            : this( database, id, profileType_1, profileName_2, position_3, xDim_4, yDim_5,  ComputeContentHash(profileType_1, profileName_2, position_3, xDim_4, yDim_5)) 
        { 
            AddToDatabase();
        }
        
        /// <summary>
        /// Only stores XDim and YDim after the base has stored the shared attributes and the hash;
        /// it neither hashes nor registers.
        /// </summary>
        protected IfcRectangleProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> xDim_4, Entry<double> yDim_5, uint contentHash) 
            : base(database, id, profileType_1, profileName_2, position_3, contentHash)
        {
            XDim = xDim_4;
            YDim = yDim_5;
        }

        /// <summary>
        /// If the lookup reports ids 9 and 3, object #3 is returned cast to this type. Otherwise a
        /// new id one above the maximum is used, so #41 when the highest id in use is 40.
        /// </summary>
        public static new IfcRectangleProfileDef Spawn(IfcDatabase db, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> xDim_4, Entry<double> yDim_5) 
        {
            uint contentHash = ComputeContentHash(profileType_1, profileName_2, position_3, xDim_4, yDim_5);
            // The probe is built with the protected constructor, so it stays outside every
            // database.
            var existing = db.ExistingIfcId(new IfcRectangleProfileDef(null, IfcId.Null, profileType_1, profileName_2, position_3, xDim_4, yDim_5, contentHash));
            if (existing != null) {
                return (IfcRectangleProfileDef) db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            }
            IfcRectangleProfileDef item = new IfcRectangleProfileDef(db, new IfcId(db.MaxIfcId() + 1), profileType_1, profileName_2, position_3, xDim_4, yDim_5, contentHash);
            // This explicit add is needed because the constructor used on the line above never
            // registers the item.
            item.AddToDatabase();
            return item;
        }
        
        /// <summary>
        /// Uses the same scheme as the hollow parser, but with five positional arguments. Entries
        /// in data beyond index 4 are ignored, and absent ones read as "$".
        /// </summary>
        public static (bool, IfcBase) TryRectangleProfileDefFromIfcString(IfcDatabase database, IfcId id, QGuid gid, List<string> data) 
        {
            string arg;
            bool flag = true;
            arg = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(arg, out Entry<IfcProfileTypeEnum> _profileType_1)) 
            {
                flag = false;
                Messages.Handle(Messages.Type.Error, $"IfcRectangleProfileDef {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4x3Add2.IfcProfileTypeEnum> from {arg}");
                // The substitute null entry keeps construction possible; the failure is reported
                // only through flag and the logged message.
                _profileType_1 = new Entry<IfcProfileTypeEnum>(DataEntry.Null, IfcProfileTypeEnum.NULL);
            }
            arg = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> _profileName_2)) 
            {
                flag = false;
                Messages.Handle(Messages.Type.Error, $"IfcRectangleProfileDef {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {arg}");
                _profileName_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            arg = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> _position_3)) 
            {
                flag = false;
                Messages.Handle(Messages.Type.Error, $"IfcRectangleProfileDef {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {arg}");
                _position_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            arg = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(arg, out Entry<double> _xDim_4)) 
            {
                flag = false;
                Messages.Handle(Messages.Type.Error, $"IfcRectangleProfileDef {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {arg}");
                _xDim_4 = new Entry<double>(DataEntry.Null, 0);
            }
            arg = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(arg, out Entry<double> _yDim_5)) 
            {
                flag = false;
                Messages.Handle(Messages.Type.Error, $"IfcRectangleProfileDef {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {arg}");
                _yDim_5 = new Entry<double>(DataEntry.Null, 0);
            }

            // The public constructor registers the object even when flag is false.
            return (flag, new IfcRectangleProfileDef(database, id, _profileType_1, _profileName_2, _position_3, _xDim_4, _yDim_5));
        }

        public override string ToString()
        {
            // The attributes are written in the order the parser reads them, so a written record
            // parses back into the same positions.
            return $"{ImportIO.ToIfcString(IfcId)}= IFCRECTANGLEPROFILEDEF({ImportIO.ToIfcString(ProfileType)},{ImportIO.SelectToIfcString(ProfileName, Database)},{ImportIO.ToIfcString(Position)},{ImportIO.ToIfcString(XDim)},{ImportIO.ToIfcString(YDim)});";
        }
        
        public override IEnumerable<IfcId> ReferencedIfcIds() 
        {
            // XDim and YDim are numbers, so only the base's references are reported.
            return base.ReferencedIfcIds();
        }
        
        /// <summary>
        /// The own id, ProfileName and Position are translated through map. The new object adds
        /// itself to other from inside its constructor.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) 
        {
            IfcId ifcId = SharedExtensions.IfcIdCopy(IfcId, map);
            Entry<IfcId> profileName_ = ImportExtensions.IfcIdCopy(ProfileName, map);
            Entry<IfcId> position_ = ImportExtensions.IfcIdCopy(Position, map);
            IfcRectangleProfileDef newItem = new IfcRectangleProfileDef(other, ifcId, ProfileType, profileName_, position_, XDim, YDim);
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        
        /// <summary>
        /// All comparisons are shallow: ProfileName and Position must hold identical ids.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is null)
                return false;
            if (!(item is IfcRectangleProfileDef otherItem))
                return false;
            // The type pattern also accepts subclasses, so this test is what keeps a hollow
            // profile from matching a plain rectangle with the same shared attributes.
            if (IfcClassId.IfcRectangleProfileDef != otherItem.ClassId())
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
            return true;
        }
        
        /// <summary>
        /// Uses the same layout as the hollow hash, minus its last three fields. The ProfileType
        /// value byte is added only when the entry holds a value.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> xDim_4, Entry<double> yDim_5) 
        {
            Crc32 crc32 = new Crc32();
            crc32.Add((byte) profileType_1.Data);
            if (profileType_1.Data == DataEntry.Value) crc32.Add((byte) profileType_1.Value);
            crc32.Add(profileName_2);
            crc32.Add(position_3);
            crc32.Add(xDim_4);
            crc32.Add(yDim_5);
            return crc32.Inverse;
        }
        
        /// <summary>
        /// A rectangle profile is filed as an add-on to nothing.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() 
        {
            return Array.Empty<IfcId>();
        }
        
        /// <summary>
        /// Referenced name and position objects contribute their deep hashes. The add-ons under
        /// this IfcId are then hashed as a set, or a null list is used when there are none.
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
            var _thisAddOnItems = addOns is not null && addOns.TryGetValue(IfcId, out List<IfcId> items) ? items : null;
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, _thisAddOnItems, addOns, true));
            return crc32.Inverse;
        }
        
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) 
        {
            if (item is null)
                return false;
            if (!(item is IfcRectangleProfileDef otherItem))
                return false;
            // The same ClassId test as in SameContent stops a subclass instance from
            // deep-equalling a plain rectangle.
            if (IfcClassId.IfcRectangleProfileDef != otherItem.ClassId())
                return false;
            if (ProfileType != otherItem.ProfileType)
                return false;
            // Referenced objects are compared across the two databases. The casts throw if either
            // Database is not an IfcDataStorage.
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ProfileName, thisAddOns, (IfcDataStorage)otherItem.Database, otherItem.ProfileName, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Position, thisAddOns, (IfcDataStorage)otherItem.Database, otherItem.Position, itemAddOns))
                return false;
            if (XDim != otherItem.XDim)
                return false;
            if (YDim != otherItem.YDim)
                return false;
            // Each side fetches its add-ons under its own id from its own dictionary, using null
            // when the dictionary or the entry is absent.
            var _thisAddOnItems = thisAddOns is not null && thisAddOns.TryGetValue(IfcId, out List<IfcId> _thisItems) ? _thisItems : null;
            var _otherAddOnItems = itemAddOns is not null && itemAddOns.TryGetValue(otherItem.IfcId, out List<IfcId> _otherItems) ? _otherItems : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, _thisAddOnItems, thisAddOns, otherItem.Database, _otherAddOnItems, itemAddOns, true))
                return false;
            return true;
        }
    }
}
