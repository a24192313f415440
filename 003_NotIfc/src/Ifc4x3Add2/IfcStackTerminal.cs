/*
 * Builds stack terminal objects, registered in an IfcDatabase, from eight inherited attributes
 * plus a predefined type enum. The parser takes the global id separately and reads the other
 * fields by index. Spawn refuses a global id that is already present and otherwise allocates the
 * next free id. AddCopyTo rebuilds the object in another database with its references remapped.
 * Identity is split in two: the content hash, SameContent and the deep comparisons cover name
 * through predefined type, while GlobalId and OwnerHistory are checked only by SameData. This lets
 * two objects with different global ids still count as equal in content.
 */
using NotIfc.Ifc4x3Add2;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcStackTerminal : IfcFlowTerminal
    {

        /// <summary>
        /// Stored as given; a failed parse stores a Null entry holding
        /// IfcStackTerminalTypeEnum.NULL.
        /// </summary>
        public readonly Entry<IfcStackTerminalTypeEnum> PredefinedType;
        
        public override IfcClassId ClassId() => IfcClassId.IfcStackTerminal;
        
        /// <summary>
        /// The content hash leaves out the global id and owner history, matching what SameContent
        /// compares; AddToDatabase then runs once all fields are set.
        /// </summary>
        public IfcStackTerminal(IfcDatabase database, IfcId id, 
            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> objectPlacement_6,
            Entry<IfcId> representation_7,
            Entry<IfcId> tag_8,
            Entry<IfcStackTerminalTypeEnum> predefinedType_9) : this (database, id, 
                globalId_1,
                ownerHistory_2,
                name_3,
                description_4,
                objectType_5,
                objectPlacement_6,
                representation_7,
                tag_8,
                predefinedType_9,
                ComputeContentHash(name_3,
                description_4,
                objectType_5,
                objectPlacement_6,
                representation_7,
                tag_8,
                predefinedType_9))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Fills fields only, without registering the object.
        /// </summary>
        private IfcStackTerminal(IfcDatabase database, IfcId id,
            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> objectPlacement_6,
            Entry<IfcId> representation_7,
            Entry<IfcId> tag_8,
            Entry<IfcStackTerminalTypeEnum> predefinedType_9,
            uint contentHash) : base (database, id,  
                globalId_1,
                ownerHistory_2,
                name_3,
                description_4,
                objectType_5,
                objectPlacement_6,
                representation_7,
                tag_8,
                contentHash)
        {
            PredefinedType = predefinedType_9;
        }

        /// <summary>
        /// Unlike content-only entities, there is no reuse of an object with equal content: a
        /// duplicate global id throws, and any other call creates a new object.
        /// </summary>
        public static IfcStackTerminal Spawn(IfcDatabase db,
            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> objectPlacement_6,
            Entry<IfcId> representation_7,
            Entry<IfcId> tag_8,
            Entry<IfcStackTerminalTypeEnum> predefinedType_9)
        {
            if (db.GetIfcIdForGuid(globalId_1) != null)
                throw new global::System.Exception("IfcStackTerminal.Spawn : database already " +
                    "contains guid "+globalId_1.IfcGuid);
            // Takes the id one past the current maximum (99 gives 100), and the public constructor
            // registers the object.
            return new IfcStackTerminal(db,
                new IfcId(db.MaxIfcId() + 1),
                globalId_1,
                ownerHistory_2,
                name_3,
                description_4,
                objectType_5,
                objectPlacement_6,
                representation_7,
                tag_8,
                predefinedType_9);
        }
        /// <summary>
        /// The global id arrives already parsed, so reading starts at data[1]. Any index past the
        /// end is read as "$", so with five items (indices 0 to 4) the placement, representation,
        /// tag and predefined type are all parsed from "$". A parse failure logs an error,
        /// substitutes a Null entry and sets success to false, but the object is still built and
        /// registered.
        /// </summary>
        public static (bool, IfcBase) TryStackTerminalFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool success = true;
            string s = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error,
                    "IfcStackTerminal " + id.ToIfcString() + " : Cannot parse " + "Entry<IfcId>" + " from " + s);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error,
                    "IfcStackTerminal " + id.ToIfcString() + " : Cannot parse " + "Entry<IfcId>" + " from " + s);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = (3 < data.Count) ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error,
                    "IfcStackTerminal " + id.ToIfcString() + " : Cannot parse " + "Entry<IfcId>" + " from " + s);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = (4 < data.Count) ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error,
                    "IfcStackTerminal " + id.ToIfcString() + " : Cannot parse " + "Entry<IfcId>" + " from " + s);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = (5 < data.Count) ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectPlacement_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Error,
                    "IfcStackTerminal " + id.ToIfcString() + " : Cannot parse " + "Entry<IfcId>" + " from " + s);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = (6 < data.Count) ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> representation_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Error,
                    "IfcStackTerminal " + id.ToIfcString() + " : Cannot parse " + "Entry<IfcId>" + " from " + s);
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = (7 < data.Count) ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8))
            {
                success = false;
                Messages.Handle(Messages.Type.Error,
                    "IfcStackTerminal " + id.ToIfcString() + " : Cannot parse " + "Entry<IfcId>" + " from " + s);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // The enum uses the same fallback pattern, with IfcStackTerminalTypeEnum.NULL as the
            // placeholder value.
            s = (8 < data.Count) ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcStackTerminalTypeEnum> predefinedType_9))
            {
                success = false;
                Messages.Handle(Messages.Type.Error,
                    "IfcStackTerminal " + id.ToIfcString() + " : Cannot parse " + "Entry<Ifc4x3Add2.IfcStackTerminalTypeEnum>" + " from " + s);
                predefinedType_9 = new Entry<IfcStackTerminalTypeEnum>(DataEntry.Null, IfcStackTerminalTypeEnum.NULL);
            }
            return (success, new IfcStackTerminal(database, id, globalId_1, ownerHistory_2,
                name_3,
                description_4,
                objectType_5,
                objectPlacement_6,
                representation_7,
                tag_8,
                predefinedType_9));
        }

        /// <summary>
        /// Name, description, object type and tag are written through SelectToIfcString with the
        /// database, while owner history, placement and representation use plain ToIfcString. Field
        /// order matches the parse order.
        /// </summary>
        public override string ToString() => 
            $"{IfcId.ToIfcString() }= IFCSTACKTERMINAL({GlobalId.ToIfcString() },"
            +OwnerHistory.ToIfcString()+","
            +Name.SelectToIfcString(Database)+","
            +Description.SelectToIfcString(Database)+","
            +ObjectType.SelectToIfcString(Database)+","
            +ObjectPlacement.ToIfcString()+","
            +Representation.ToIfcString()+","
            +Tag.SelectToIfcString(Database)+","
            +PredefinedType.ToIfcString()+");";
        
        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();
        
        /// <summary>
        /// Every reference field and the object's own id are remapped through map. GlobalId and
        /// PredefinedType are copied unchanged, and the public constructor registers the copy in
        /// other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId newId = IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3 = Name.IfcIdCopy(map);
            Entry<IfcId> description_4 = Description.IfcIdCopy(map);
            Entry<IfcId> objectType_5 = ObjectType.IfcIdCopy(map);
            Entry<IfcId> objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
            Entry<IfcId> representation_7 = Representation.IfcIdCopy(map);
            Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
            new IfcStackTerminal(other, newId,
                GlobalId,
                ownerHistory_2,
                name_3,
                description_4,
                objectType_5,
                objectPlacement_6,
                representation_7,
                tag_8,
                PredefinedType);
        }
        
        /// <summary>
        /// Adds the global id and owner history to the content check, so two objects with equal
        /// content but different global ids differ here.
        /// </summary>
        public override bool SameData(IIfcBase item) =>
            (item is IfcStackTerminal x) 
            && 
            (GlobalId == x.GlobalId) 
            && 
            (OwnerHistory == x.OwnerHistory)
            && 
            SameContent(x);
        
        /// <summary>
        /// Compares only the fields that ComputeContentHash covers, so objects that are equal here
        /// also have equal content hashes.
        /// </summary>
        public override bool SameContent(IIfcBase item) =>
            (item is IfcStackTerminal x) 
            && 
            (Name == x.Name) 
            && 
            (Description == x.Description) 
            && 
            (ObjectType == x.ObjectType) 
            && 
            (ObjectPlacement == x.ObjectPlacement) 
            && 
            (Representation == x.Representation) 
            && 
            (Tag == x.Tag) 
            && 
            (PredefinedType == x.PredefinedType);
        
        
        /// <summary>
        /// Mixes in the six reference entries in parse order, then the enum.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> objectPlacement_6,
            Entry<IfcId> representation_7,
            Entry<IfcId> tag_8,
            Entry<IfcStackTerminalTypeEnum> predefinedType_9)
        {
            var crc32 = new Crc32();
            crc32.Add(name_3);
            crc32.Add(description_4);
            crc32.Add(objectType_5);
            crc32.Add(objectPlacement_6);
            crc32.Add(representation_7);
            crc32.Add(tag_8);
            // The Data byte is always hashed, but the enum value only when Data is Value. Two Null
            // entries therefore hash alike whatever placeholder they carry.
            crc32.Add((byte) predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value)
                crc32.Add((byte) predefinedType_9.Value);
            return crc32.Inverse;
        }
        
        /// <summary>
        /// Attaches to no other object, so it contributes nothing to another object's add-on set.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        
        /// <summary>
        /// Reference fields are hashed through the objects they point to, and the enum uses the
        /// same Data-then-Value rule as the content hash. The hash of this object's add-on set
        /// (null when addOns is null or lacks this IfcId) is mixed in last.
        /// </summary>
        public override uint DeepHash(
            Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc32 = new Crc32();
            crc32.AddDeepHash(Database, Name, addOns);
            crc32.AddDeepHash(Database, Description, addOns);
            crc32.AddDeepHash(Database, ObjectType, addOns);
            crc32.AddDeepHash(Database, ObjectPlacement, addOns);
            crc32.AddDeepHash(Database, Representation, addOns);
            crc32.AddDeepHash(Database, Tag, addOns);
            crc32.Add((byte) PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
                crc32.Add((byte) PredefinedType.Value);

            List<IfcId> list = null;
            if ((null != addOns) && addOns.TryGetValue(IfcId, out List<IfcId> l))
                list =l;
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, list, addOns, true));
            
            return crc32.Inverse;
        }

        /// <summary>
        /// Follows DeepHash field by field, returning false at the first mismatch; the add-on lists
        /// of both objects are each looked up in their own map by their own IfcId.
        /// </summary>
        public override bool DeepEquals(
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IIfcBase item, 
            Dictionary<IfcId, List<IfcId>> itemAddOns,
            bool callAsAddOn)
        {
            if (null == item) return false;
            if (!(item is IfcStackTerminal x)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns,
                x.Database, x.Name, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns,
                x.Database, x.Description, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns,
                x.Database, x.ObjectType, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns,
                x.Database, x.ObjectPlacement, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns,
                x.Database, x.Representation, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns,
                x.Database, x.Tag, itemAddOns))
                return false;
            // The enum entry is compared shallowly because it holds no reference to follow.
            if (PredefinedType != x.PredefinedType) return false;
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
