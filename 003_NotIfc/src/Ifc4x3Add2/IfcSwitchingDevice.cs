/*
 * Keeps one switching device entity of the IFC 4x3 schema in an IfcDatabase, with its STEP parsing
 * and output, copying, content hashing and comparison. The STEP reader reaches it through
 * TrySwitchingDeviceFromIfcString, Spawn makes new ones, and AddCopyTo copies one into another
 * database. All three paths end in the public constructor, which hashes the non-identity
 * attributes and then registers the object. SameContent and ComputeContentHash cover the same
 * seven attributes, and SameData adds GlobalId and OwnerHistory. DeepHash and DeepEquals follow
 * referenced entities and add-ons instead of raw ids, so a new attribute must be added to every
 * one of these members together.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using static ImportIO;
using Obtevia;
using NotIfc;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// ENTITY IfcSwitchingDevice
    /// </summary>
    public sealed class IfcSwitchingDevice : IfcFlowController
    {
        /// <summary>
        /// The only attribute this class adds to its base. The entry's Data flag tells whether a
        /// value is set, and ComputeContentHash and DeepHash read Value only when Data is
        /// DataEntry.Value.
        /// </summary>
        public readonly Entry<IfcSwitchingDeviceTypeEnum> PredefinedType; // IfcSwitchingDeviceTypeEnum
        public override IfcClassId ClassId() { return IfcClassId.IfcSwitchingDevice; }

        /// <summary>
        /// The content hash is computed before the chained constructor runs, so the base receives
        /// it. AddToDatabase runs last, after PredefinedType is set, so the object is registered
        /// only once it is fully built. Creating an instance therefore also adds it to database.
        /// </summary>
        public IfcSwitchingDevice(IfcDatabase database, IfcId id,  QGuid globalId_1,  Entry<IfcId> ownerHistory_2,  Entry<IfcId> name_3,  Entry<IfcId> description_4,  Entry<IfcId> objectType_5,  Entry<IfcId> objectPlacement_6,  Entry<IfcId> representation_7,  Entry<IfcId> tag_8,  Entry<IfcSwitchingDeviceTypeEnum> predefinedType_9) 
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Private, so every outside construction goes through the public constructor and gets
        /// registered. It only passes the precomputed hash on to the base and then sets
        /// PredefinedType.
        /// </summary>
        private IfcSwitchingDevice(IfcDatabase database, IfcId id,  QGuid globalId_1,  Entry<IfcId> ownerHistory_2,  Entry<IfcId> name_3,  Entry<IfcId> description_4,  Entry<IfcId> objectType_5,  Entry<IfcId> objectPlacement_6,  Entry<IfcId> representation_7,  Entry<IfcId> tag_8,  Entry<IfcSwitchingDeviceTypeEnum> predefinedType_9, uint contentHash) :
            base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
    		PredefinedType = predefinedType_9;
        }

        public static IfcSwitchingDevice Spawn(IfcDatabase db, QGuid globalId_1,  Entry<IfcId> ownerHistory_2,  Entry<IfcId> name_3,  Entry<IfcId> description_4,  Entry<IfcId> objectType_5,  Entry<IfcId> objectPlacement_6,  Entry<IfcId> representation_7,  Entry<IfcId> tag_8,  Entry<IfcSwitchingDeviceTypeEnum> predefinedType_9)
        {
            // Rejects a GlobalId the database already maps to an id, so each guid belongs to only
            // one entity. The message shows the guid in its IFC form.
            if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcSwitchingDevice.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new id is one past the current highest. For example, MaxIfcId 41 gives 42, so
            // the new id cannot clash with an existing one.
            return new IfcSwitchingDevice(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }

        /// <summary>
        /// Tags this parser with the class id and its own method name, tying IFCSWITCHINGDEVICE
        /// records to this class.
        /// </summary>
        [NotIfcFunctionAttribute(IfcClassId.IfcSwitchingDevice, "TrySwitchingDeviceFromIfcString")]
        public static (bool Success, IfcBase Result) TrySwitchingDeviceFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            string s;
            bool success = true;
            // data holds the record's attributes in order. Index 0 is not read here because the
            // GlobalId arrives already parsed, so OwnerHistory starts at index 1. A missing
            // trailing attribute is read as "$", the STEP unset marker. For example, with five
            // items, indices 5 to 8 all become unset entries.
            s = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
            {
                // A failed field does not stop parsing. The error is reported, the field becomes a
                // Null entry and the remaining fields are still read, so one call reports every
                // bad attribute.
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcSwitchingDevice " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = data.Count > 2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcSwitchingDevice " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = data.Count > 3 ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcSwitchingDevice " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = data.Count > 4 ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcSwitchingDevice " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = data.Count > 5 ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectPlacement_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcSwitchingDevice " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = data.Count > 6 ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> representation_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcSwitchingDevice " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = data.Count > 7 ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcSwitchingDevice " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = data.Count > 8 ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcSwitchingDeviceTypeEnum> predefinedType_9))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcSwitchingDevice " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcSwitchingDeviceTypeEnum> from " + s);
                // The enum gets the same fallback, with IfcSwitchingDeviceTypeEnum.NULL as the
                // stored value.
                predefinedType_9 = new Entry<IfcSwitchingDeviceTypeEnum>(DataEntry.Null, IfcSwitchingDeviceTypeEnum.NULL);
            }
            // The entity is built and registered even when success is false, so the caller gets a
            // partly filled object together with the flag.
            return (success, new IfcSwitchingDevice(database, id, globalId_1,  ownerHistory_2,  name_3,  description_4,  objectType_5,  objectPlacement_6,  representation_7,  tag_8,  predefinedType_9));
        }

        public override string ToString()
        {
            // Writes the attributes in the order the parser reads them, GlobalId first. Entries
            // written with SelectToIfcString are given the database. OwnerHistory,
            // ObjectPlacement, Representation and the enum are written from the entry alone.
            return this.IfcId.ToIfcString() 
                + "= IFCSWITCHINGDEVICE(" 
                + GlobalId.ToIfcString() + ","
                + OwnerHistory.ToIfcString() + ","
                + Name.SelectToIfcString(Database) + ","
                + Description.SelectToIfcString(Database) + ","
                + ObjectType.SelectToIfcString(Database) + ","
                + ObjectPlacement.ToIfcString() + ","
                + Representation.ToIfcString() + ","
                + Tag.SelectToIfcString(Database) + ","
                + PredefinedType.ToIfcString() + ");";
        }

        /// <summary>
        /// PredefinedType holds an enum, not an id, so this class adds no references of its own to
        /// those of the base.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Each id-bearing value, including the entity's own id, is translated through map into
            // the ids used in other. GlobalId and PredefinedType hold no ids and go across
            // unchanged.
            var idcopy = IfcId.IfcIdCopy(map);
            var ownerhistorycopy = OwnerHistory.IfcIdCopy(map);
            var namecopy = Name.IfcIdCopy(map);
            var descriptioncopy = Description.IfcIdCopy(map);
            var objecttypecopy = ObjectType.IfcIdCopy(map);
            var objectplacementcopy = ObjectPlacement.IfcIdCopy(map);
            var representationcopy = Representation.IfcIdCopy(map);
            var tagcopy = Tag.IfcIdCopy(map);
            // The result is not kept because the public constructor already registers the copy
            // with other.
            new IfcSwitchingDevice(other, idcopy, GlobalId, ownerhistorycopy, namecopy, descriptioncopy, objecttypecopy, objectplacementcopy, representationcopy, tagcopy, PredefinedType);
        }

        public override bool SameData(IIfcBase item)
        {
            if (item != null)
            {
                if (item is IfcSwitchingDevice IfcSwitchingDevice)
                {
                    // SameData is SameContent plus GlobalId and OwnerHistory, the two attributes
                    // the content hash leaves out.
                    if (GlobalId == IfcSwitchingDevice.GlobalId && OwnerHistory == IfcSwitchingDevice.OwnerHistory)
                    {
                        return SameContent(IfcSwitchingDevice);
                    }
                }
            }
            return false;
        }

        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
            {
                if (item is IfcSwitchingDevice IfcSwitchingDevice)
                {
                    // Compares exactly the attributes hashed in ComputeContentHash, so objects
                    // that are equal here also have equal content hashes.
                    if (Name == IfcSwitchingDevice.Name
                        && Description == IfcSwitchingDevice.Description
                        && ObjectType == IfcSwitchingDevice.ObjectType
                        && ObjectPlacement == IfcSwitchingDevice.ObjectPlacement
                        && Representation == IfcSwitchingDevice.Representation
                        && Tag == IfcSwitchingDevice.Tag
                        && PredefinedType == IfcSwitchingDevice.PredefinedType)
                        return true;
                }
            }
            return false;
        }

        private static uint ComputeContentHash(Entry<IfcId> name_3,  Entry<IfcId> description_4,  Entry<IfcId> objectType_5,  Entry<IfcId> objectPlacement_6,  Entry<IfcId> representation_7,  Entry<IfcId> tag_8,  Entry<IfcSwitchingDeviceTypeEnum> predefinedType_9)
        {
            var crc32 = new Crc32();
            crc32.Add(name_3);
            crc32.Add(description_4);
            crc32.Add(objectType_5);
            crc32.Add(objectPlacement_6);
            crc32.Add(representation_7);
            crc32.Add(tag_8);
            // The enum adds its Data flag byte, and adds the value byte only when a value is set.
            // Two unset entries therefore hash alike, whatever Value they store.
            crc32.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value) crc32.Add((byte)predefinedType_9.Value);
            return crc32.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            // An empty result means this entity is not attached as an add-on to any other.
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // Unlike the content hash, each referenced attribute is hashed through
            // ImportDeepComparison with the database and addOns, so the result depends on the
            // referenced entities rather than on raw ids. addOns maps an entity id to the ids
            // attached to it.
            var deepHash = new Crc32();
            ImportDeepComparison.AddDeepHash(deepHash, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(deepHash, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(deepHash, Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(deepHash, Database, ObjectPlacement, addOns);
            ImportDeepComparison.AddDeepHash(deepHash, Database, Representation, addOns);
            ImportDeepComparison.AddDeepHash(deepHash, Database, Tag, addOns);
            deepHash.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) deepHash.Add((byte)PredefinedType.Value);
            // Looks up this entity's own add-ons by its id. With no map or no entry the list is
            // null, and it is still passed on to be hashed as a set.
            var thisAddOnsList = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> thisAddOnsIds) ? thisAddOnsIds : null;
            deepHash.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOnsList, addOns, true));
            return deepHash.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcSwitchingDevice thisit)) return false;

            // Returns at the first attribute that differs. The two objects may live in different
            // databases, so each side's references are resolved in its own Database with its own
            // add-on map.
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, thisit.Database, thisit.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, thisit.Database, thisit.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, thisit.Database, thisit.ObjectType, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, thisit.Database, thisit.ObjectPlacement, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, thisit.Database, thisit.Representation, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, thisit.Database, thisit.Tag, itemAddOns)) return false;
            // The enum holds no reference, so plain entry equality decides it.
            if (PredefinedType != thisit.PredefinedType) return false;
            var thisAddOnsList = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> thisAddOnsIds) ? thisAddOnsIds : null;
            // Each side's add-on list is taken from its own map by its own id. Comparing the two
            // lists as sets is the last step.
            var itAddOnsList = itemAddOns != null && itemAddOns.TryGetValue(thisit.IfcId, out List<IfcId> itAddOnsIds) ? itAddOnsIds : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnsList, thisAddOns, thisit.Database, itAddOnsList, itemAddOns, true);
        }

    }

}
