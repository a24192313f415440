/*
 * Models one liquid terminal occurrence as an immutable record of nine attributes. It can be read
 * from a list of split attribute strings, written back as one entity line, copied into another
 * database with its ids remapped, and compared or hashed at three depths. Construction goes
 * through the public constructor, which computes a CRC32 content hash before the base constructor
 * runs and then registers the object with its database. SameContent and ComputeContentHash cover
 * the same attributes and leave out GlobalId and OwnerHistory, which SameData adds back. DeepHash
 * and DeepEquals follow referenced entities through the database and also take in the add-ons
 * listed under this object's id.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcLiquidTerminal : IfcFlowTerminal
    {
        /// <summary>
        /// The only attribute this class adds to its base. It holds an enum and not an id, so it is
        /// never remapped on copy and is not reported among the referenced ids.
        /// </summary>
        public readonly Entry<IfcLiquidTerminalTypeEnum> PredefinedType;
        public override IfcClassId ClassId() => IfcClassId.IfcLiquidTerminal;

        /// <summary>
        /// Spawn, the parser and AddCopyTo all build objects through this constructor. The hash is
        /// computed from the arguments inside the chained call because the base constructor takes
        /// it as a value. AddToDatabase runs only after PredefinedType has been assigned, so the
        /// registered object is complete.
        /// </summary>
        public IfcLiquidTerminal(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcLiquidTerminalTypeEnum> predefinedType_9) 
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3,description_4,objectType_5,objectPlacement_6,representation_7,tag_8,predefinedType_9))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Stores fields without registering the object; it is reached only through the public
        /// constructor above.
        /// </summary>
        IfcLiquidTerminal(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcLiquidTerminalTypeEnum> predefinedType_9, uint contentHash) 
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
            PredefinedType = predefinedType_9;
        }

        public static IfcLiquidTerminal Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcLiquidTerminalTypeEnum> predefinedType_9)
        {
            // A GlobalId that the database already knows is rejected before anything is built, so
            // one GUID never ends up on two entities created here.
            if (db.GetIfcIdForGuid(globalId_1) != null)
                throw new System.Exception($"{nameof(IfcLiquidTerminal)}.{nameof(Spawn)} : database already contains guid {globalId_1.IfcGuid}"); 
            // The new id is one past the current maximum, for example 42 when the highest id is
            // 41, so it cannot collide with an existing id.
            return new IfcLiquidTerminal(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }

        /// <summary>
        /// Position 0 of data is not read because the GUID arrives already parsed as globalId_1. An
        /// attribute that fails to parse is logged as a warning, replaced by a Null entry and sets
        /// the flag to false, and parsing then continues. The object is still built and registered,
        /// so a false flag means some attributes were defaulted.
        /// </summary>
        static public (bool, IfcBase) TryLiquidTerminalFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool found = true;
            // Positions past the end of data read as '$'. For example, a list of five strings is
            // parsed as if attributes 5 to 8 had been written as '$', and no index goes out of
            // range.
            var transfer = (1 < data.Count) ? data[1] : "$"; // OwnerHistory
            if (!ImportIO.TryFromIfcString(transfer, out Entry<IfcId> ownerHistory_2))
            {
                found = false;
                Messages.Handle(Messages.Type.Warning, $"{nameof(IfcLiquidTerminal)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {transfer}");
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            transfer = (2 < data.Count) ? data[2] : "$"; // Name
            if (!ImportIO.TryFromIfcString(transfer, out Entry<IfcId> name_3))
            {
                found = false;
                Messages.Handle(Messages.Type.Warning, $"{nameof(IfcLiquidTerminal)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {transfer}");
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            transfer = (3 < data.Count) ? data[3] : "$"; // Description
            if (!ImportIO.TryFromIfcString(transfer, out Entry<IfcId> description_4))
            {
                found = false;
                Messages.Handle(Messages.Type.Warning, $"{nameof(IfcLiquidTerminal)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {transfer}");
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            transfer = (4 < data.Count) ? data[4] : "$"; // ObjectType
            if (!ImportIO.TryFromIfcString(transfer, out Entry<IfcId> objectType_5))
            {
                found = false;
                Messages.Handle(Messages.Type.Warning, $"{nameof(IfcLiquidTerminal)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {transfer}");
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            transfer = (5 < data.Count) ? data[5] : "$"; // ObjectPlacement
            if (!ImportIO.TryFromIfcString(transfer, out Entry<IfcId> objectPlacement_6))
            {
                found = false;
                Messages.Handle(Messages.Type.Warning, $"{nameof(IfcLiquidTerminal)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {transfer}");
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            transfer = (6 < data.Count) ? data[6] : "$"; // Representation
            if (!ImportIO.TryFromIfcString(transfer, out Entry<IfcId> representation_7))
            {
                found = false;
                Messages.Handle(Messages.Type.Warning, $"{nameof(IfcLiquidTerminal)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {transfer}");
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            transfer = (7 < data.Count) ? data[7] : "$"; // Tag
            if (!ImportIO.TryFromIfcString(transfer, out Entry<IfcId> tag_8))
            {
                found = false;
                Messages.Handle(Messages.Type.Warning, $"{nameof(IfcLiquidTerminal)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {transfer}");
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            transfer = (8 < data.Count) ? data[8] : "$"; // PredefinedType
            if (!ImportIO.TryFromIfcString(transfer, out Entry<IfcLiquidTerminalTypeEnum> predefinedType_9))
            {
                found = false;
                Messages.Handle(Messages.Type.Warning, $"{nameof(IfcLiquidTerminal)} {id.ToIfcString()} : Cannot parse Entry<Ifc4x3Add2.IfcLiquidTerminalTypeEnum> from {transfer}");
                // The enum falls back to its NULL member with a Null data tag. ComputeContentHash
                // ignores the value when the tag is not Value, so this placeholder does not affect
                // the hash.
                predefinedType_9 = new Entry<IfcLiquidTerminalTypeEnum>(DataEntry.Null, IfcLiquidTerminalTypeEnum.NULL);
            }
            // Construction adds the entity to the database even when found is false.
            return (found, new IfcLiquidTerminal(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
        }

        public override string ToString()
        {
            // Attributes are written in the same order the parser reads them. Name, Description,
            // ObjectType and Tag are rendered with the database passed in, while the others come
            // from their stored entries alone.
            return $"{ImportIO.ToIfcString(IfcId)}= IFCLIQUIDTERMINAL({GlobalId.ToIfcString()},{OwnerHistory.ToIfcString()},{Name.SelectToIfcString(Database)},{Description.SelectToIfcString(Database)},{ObjectType.SelectToIfcString(Database)},{ObjectPlacement.ToIfcString()},{Representation.ToIfcString()},{Tag.SelectToIfcString(Database)},{PredefinedType.ToIfcString()});";
        }
        /// <summary>
        /// Adds no ids of its own, because PredefinedType holds no reference.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() 
            => base.ReferencedIfcIds();

        /// <summary>
        /// Rebuilds this entity inside other, with its own id and every referenced id translated
        /// through map. GlobalId and PredefinedType are carried over unchanged. The new object is
        /// not returned because its public constructor already registers it with other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var nId_0 = IfcId.IfcIdCopy(map);
            var nOwnerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var nName_3 = Name.IfcIdCopy(map);
            var nDescription_4 = Description.IfcIdCopy(map);
            var nObjectType_5 = ObjectType.IfcIdCopy(map);
            var nObjectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
            var nRepresentation_7 = Representation.IfcIdCopy(map);
            var nTag_8 = Tag.IfcIdCopy(map);
            var nPredefinedType_9 = PredefinedType;
            new IfcLiquidTerminal(other, nId_0, GlobalId, nOwnerHistory_2, nName_3, nDescription_4, nObjectType_5, nObjectPlacement_6, nRepresentation_7, nTag_8, nPredefinedType_9);
        }

        /// <summary>
        /// Equality at identity level: the same GlobalId and OwnerHistory, plus equal content.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item == null) return false;
            return item is IfcLiquidTerminal o && GlobalId == o.GlobalId && OwnerHistory == o.OwnerHistory && SameContent(o);
        }

        /// <summary>
        /// Compares the stored entries only. Two objects that point at different ids holding equal
        /// data still differ here; DeepEquals is the comparison that follows the references.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            return item is IfcLiquidTerminal o && Name == o.Name && Description == o.Description && ObjectType == o.ObjectType && ObjectPlacement == o.ObjectPlacement && Representation == o.Representation && Tag == o.Tag && PredefinedType == o.PredefinedType;
        }

        /// <summary>
        /// Hashes exactly the attributes SameContent compares, in a fixed order, so equal content
        /// gives an equal hash. Reordering these calls changes the hash of every instance.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcLiquidTerminalTypeEnum> predefinedType_9 )
        {
            var crc32 = new Crc32();
            ImportIO.Add(crc32, name_3);
            ImportIO.Add(crc32, description_4);
            ImportIO.Add(crc32, objectType_5);
            ImportIO.Add(crc32, objectPlacement_6);
            ImportIO.Add(crc32, representation_7);
            ImportIO.Add(crc32, tag_8);
            // The data tag byte is always added, but the value byte only when the tag is Value. A
            // Null entry therefore adds one byte whatever its placeholder is, and a set value adds
            // two.
            crc32.Add((byte)predefinedType_9.Data); if (predefinedType_9.Data == DataEntry.Value) crc32.Add((byte)predefinedType_9.Value);
            return crc32.Inverse;
        }

        /// <summary>
        /// This entity is not an add-on of any other entity.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() 
            => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Unlike ComputeContentHash, this hashes what the referenced entities contain rather than
        /// their ids. Copies that number their ids differently can therefore hash alike.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc32 = new Crc32();
            ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, ObjectPlacement, addOns);
            ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, Representation, addOns);
            ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, Tag, addOns);
            crc32.Add((byte)PredefinedType.Data); if (PredefinedType.Data == DataEntry.Value) crc32.Add((byte)PredefinedType.Value);
            // AddOns
            var addHash = addOns?.TryGetValue(IfcId, out var thisList) ?? false ? thisList : null;
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, addHash, addOns, true));
            return crc32.Inverse;
        }

        /// <summary>
        /// Mirrors DeepHash attribute by attribute and returns false at the first difference. The
        /// enum is compared directly because it references nothing.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcLiquidTerminal o)) return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)o.Database, o.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Description, thisAddOns, (IfcDataStorage)o.Database, o.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ObjectType, thisAddOns, (IfcDataStorage)o.Database, o.ObjectType, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ObjectPlacement, thisAddOns, (IfcDataStorage)o.Database, o.ObjectPlacement, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Representation, thisAddOns, (IfcDataStorage)o.Database, o.Representation, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Tag, thisAddOns, (IfcDataStorage)o.Database, o.Tag, itemAddOns)) return false;
            if (!(PredefinedType == o.PredefinedType)) return false;
            // AddOns
            var addThis = thisAddOns?.TryGetValue(IfcId, out var thisList) ?? false ? thisList : null;
            var addItem = itemAddOns?.TryGetValue(o.IfcId, out var itemList) ?? false ? itemList : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, addThis, thisAddOns, o.Database, addItem, itemAddOns, true);
        }
    }
}
