/*
 * Represents a tank element that adds a PredefinedType enum entry to the fields its base type
 * carries, and keeps it registered in an IfcDatabase. Identity rests on the GUID: Spawn refuses a
 * GUID the database already holds instead of reusing content, and copies keep the GUID. GlobalId
 * and OwnerHistory stay out of the content hash, SameContent, DeepHash and DeepEquals, and only
 * SameData checks them. Parsing reads fields from position 1 onward because the GUID arrives as
 * its own argument, and ToString writes GlobalId first, then the rest in parse order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcTank : IfcFlowStorageDevice
    {
        /// <summary>
        /// Stored as an Entry so it can be Null or hold a value; hashing reads the enum value only
        /// in the Value state.
        /// </summary>
        public readonly Entry<IfcTankTypeEnum> PredefinedType;
        public override IfcClassId ClassId() { return IfcClassId.IfcTank; }
        /// <summary>
        /// Computes the content hash from seven of the fields, leaving out globalId_1 and
        /// ownerHistory_2, then registers the object through AddToDatabase.
        /// </summary>
        public IfcTank(IfcDatabase database,
                       IfcId id,
                       QGuid globalId_1,
                       Entry<IfcId> ownerHistory_2,
                       Entry<IfcId> name_3,
                       Entry<IfcId> description_4,
                       Entry<IfcId> objectType_5,
                       Entry<IfcId> objectPlacement_6,
                       Entry<IfcId> representation_7,
                       Entry<IfcId> tag_8,
                       Entry<IfcTankTypeEnum> predefinedType_9)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
        {
            AddToDatabase();
        }
        /// <summary>
        /// Passes the inherited fields and the hash to the base constructor and sets only
        /// PredefinedType; it does not register.
        /// </summary>
        private IfcTank(IfcDatabase database,
                        IfcId id,
                        QGuid globalId_1,
                        Entry<IfcId> ownerHistory_2,
                        Entry<IfcId> name_3,
                        Entry<IfcId> description_4,
                        Entry<IfcId> objectType_5,
                        Entry<IfcId> objectPlacement_6,
                        Entry<IfcId> representation_7,
                        Entry<IfcId> tag_8,
                        Entry<IfcTankTypeEnum> predefinedType_9,
                        uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
            PredefinedType = predefinedType_9;
        }
        public static IfcTank Spawn(IfcDatabase db,
                                    QGuid globalId_1,
                                    Entry<IfcId> ownerHistory_2,
                                    Entry<IfcId> name_3,
                                    Entry<IfcId> description_4,
                                    Entry<IfcId> objectType_5,
                                    Entry<IfcId> objectPlacement_6,
                                    Entry<IfcId> representation_7,
                                    Entry<IfcId> tag_8,
                                    Entry<IfcTankTypeEnum> predefinedType_9)
        {
            // No lookup by content is done here; a GUID already present in the database throws,
            // with the GUID in the message.
            if (db.GetIfcIdForGuid(globalId_1) != null) throw new Exception("IfcTank.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new id is the current maximum plus one, e.g. 99 gives 100; the public
            // constructor registers the tank.
            return new IfcTank(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }
        public static (bool success, IfcBase item) TryTankFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            var success = true;
            // Position 0 is not parsed here, as the GUID is passed in as globalId_1; missing
            // positions read as "$", e.g. an eight-item list reads PredefinedType from "$".
            var str = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Messages.Handle(Messages.Type.ERROR, "IfcTank " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.ERROR, "IfcTank " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.ERROR, "IfcTank " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> objectType_5))
            {
                success = false;
                Messages.Handle(Messages.Type.ERROR, "IfcTank " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> objectPlacement_6))
            {
                success = false;
                Messages.Handle(Messages.Type.ERROR, "IfcTank " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> representation_7))
            {
                success = false;
                Messages.Handle(Messages.Type.ERROR, "IfcTank " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> tag_8))
            {
                success = false;
                Messages.Handle(Messages.Type.ERROR, "IfcTank " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcTankTypeEnum> predefinedType_9))
            {
                success = false;
                Messages.Handle(Messages.Type.ERROR, "IfcTank " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcTankTypeEnum> from " + str);
                // A failed enum becomes a Null entry holding IfcTankTypeEnum.NULL.
                predefinedType_9 = new Entry<IfcTankTypeEnum>(DataEntry.Null, IfcTankTypeEnum.NULL);
            }
            // The tank is built and registered even when success is false.
            return (success, new IfcTank(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
        }
        public override string ToString()
        {
            // Field order matches the parse positions, with GlobalId at position 0; Name,
            // Description, ObjectType and Tag go through SelectToIfcString, the others through
            // plain ToIfcString.
            return IfcId.ToIfcString() + "= IFCTANK(" +
                GlobalId.ToIfcString() + "," + 
                OwnerHistory.ToIfcString() + "," + 
                Name.SelectToIfcString(Database) + "," + 
                Description.SelectToIfcString(Database) + "," + 
                ObjectType.SelectToIfcString(Database) + "," + 
                ObjectPlacement.ToIfcString() + "," + 
                Representation.ToIfcString() + "," + 
                Tag.SelectToIfcString(Database) + "," + 
                PredefinedType.ToIfcString() + ");";
        }
        /// <summary>
        /// The tank adds no reference fields of its own, so it yields only the base type's ids.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds()) yield return id;
        }
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The tank's own id and every reference field are remapped through the map; GlobalId
            // and PredefinedType carry over unchanged, so the copy in other has the same GUID.
            var copyId = IfcId.IfcIdCopy(map);
            var copy_ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var copy_name_3 = Name.IfcIdCopy(map);
            var copy_description_4 = Description.IfcIdCopy(map);
            var copy_objectType_5 = ObjectType.IfcIdCopy(map);
            var copy_objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
            var copy_representation_7 = Representation.IfcIdCopy(map);
            var copy_tag_8 = Tag.IfcIdCopy(map);
            var copy_predefinedType_9 = PredefinedType;
            new IfcTank(other, copyId, GlobalId, copy_ownerHistory_2, copy_name_3, copy_description_4, copy_objectType_5, copy_objectPlacement_6, copy_representation_7, copy_tag_8, copy_predefinedType_9);
        }
        /// <summary>
        /// Adds GlobalId and OwnerHistory to the content check, e.g. two tanks with equal content
        /// but different GUIDs are SameContent but not SameData.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return !(item is null) && 
                item is IfcTank tank &&
                GlobalId == tank.GlobalId && 
                OwnerHistory == tank.OwnerHistory && 
                SameContent(tank);
        }
        /// <summary>
        /// Covers the seven content fields only, the same set ComputeContentHash hashes.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            return !(item is null) && 
                item is IfcTank tank &&
                Name == tank.Name && 
                Description == tank.Description && 
                ObjectType == tank.ObjectType && 
                ObjectPlacement == tank.ObjectPlacement && 
                Representation == tank.Representation && 
                Tag == tank.Tag && 
                PredefinedType == tank.PredefinedType;
        }
        private static uint ComputeContentHash(
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> objectPlacement_6,
            Entry<IfcId> representation_7,
            Entry<IfcId> tag_8,
            Entry<IfcTankTypeEnum> predefinedType_9)
        {
            // CRC-32 over the six reference entries in order, then the enum, returned as its
            // Inverse.
            var crc = new Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, objectType_5);
            ImportIO.Add(crc, objectPlacement_6);
            ImportIO.Add(crc, representation_7);
            ImportIO.Add(crc, tag_8);
            // The enum is hashed as its state byte, plus its value byte only in the Value state,
            // so a Null entry hashes the same whatever value it carries.
            crc.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value)
                crc.Add((byte)predefinedType_9.Value);
            return crc.Inverse;
        }
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hash = new Crc32();
            ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, ObjectPlacement, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Representation, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Tag, addOns);
            // Same enum encoding as ComputeContentHash, so content and deep hashing treat
            // PredefinedType alike.
            hash.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
                hash.Add((byte)PredefinedType.Value);
            List<IfcId> o_AssignedToFlowElement;
            // The add-on list is looked up under this tank's IfcId; a null map or a missing entry
            // gives null.
            if (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> out_o_AssignedToFlowElement))
            {
                o_AssignedToFlowElement = out_o_AssignedToFlowElement;
            }
            else
            {
                o_AssignedToFlowElement = null;
            }
            // The add-on set hash is folded in after all the fields.
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, o_AssignedToFlowElement, addOns, true));
            return hash.Inverse;
        }
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null) return false;
            if (!(item is IfcTank notIfcTank)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, notIfcTank.Database, notIfcTank.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, notIfcTank.Database, notIfcTank.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, notIfcTank.Database, notIfcTank.ObjectType, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, notIfcTank.Database, notIfcTank.ObjectPlacement, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, notIfcTank.Database, notIfcTank.Representation, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, notIfcTank.Database, notIfcTank.Tag, itemAddOns)) return false;
            // The enum entry is compared directly with !=, with no database lookup, after the six
            // deep reference checks.
            if (PredefinedType != notIfcTank.PredefinedType) return false;
            List<IfcId> this_o_AssignedToFlowElement;
            List<IfcId> item_o_AssignedToFlowElement;

            // Each side's list comes from its own map keyed by its own IfcId, as the two tanks may
            // live in different databases.
            if (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisOut_o_AssignedToFlowElement))
            {
                this_o_AssignedToFlowElement = thisOut_o_AssignedToFlowElement;
            }
            else
            {
                this_o_AssignedToFlowElement = null;
            }

            if (itemAddOns != null && itemAddOns.TryGetValue(notIfcTank.IfcId, out List<IfcId> itemOut_o_AssignedToFlowElement))
            {
                item_o_AssignedToFlowElement = itemOut_o_AssignedToFlowElement;
            }
            else
            {
                item_o_AssignedToFlowElement = null;
            }

            // Reached only when every field matched, so the result now depends on the two add-on
            // lists alone.
            return SharedDeepComparison.DeepEqualsExpressSet(
                Database,
                this_o_AssignedToFlowElement,
                thisAddOns,
                notIfcTank.Database,
                item_o_AssignedToFlowElement,
                itemAddOns,
                true);
        }
    }
}
