/*
 * Represents one flow-storage-device entity of an IFC 2x3 model stored in an IfcDatabase, with a
 * global id and seven Entry<IfcId> attributes. Spawn, TryFlowStorageDeviceFromIfcString and
 * AddCopyTo all create objects through the public constructor, which hashes the content attributes
 * and then registers the object in its database. ToString serializes the attributes in the order
 * the parser reads them. SameData and SameContent compare stored entries. DeepHash and DeepEquals
 * resolve references through the database and include the add-on set that addOns lists under this
 * object's id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using System.Runtime.InteropServices.ComTypes;
using static Obtevia.Messages;


namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// Sealed, so the public constructor ends the construction chain and can register the object
    /// once the base classes have set their state.
    /// </summary>
    public sealed class IfcFlowStorageDevice : IfcDistributionFlowElement
    {
        public override IfcClassId ClassId() { return IfcClassId.IfcFlowStorageDevice; }
        /// <summary>
        /// The hash is built from Name through Tag only, leaving out GlobalId and OwnerHistory, the
        /// same split SameContent uses. It is computed in the argument list because the private
        /// overload must pass it to the base constructor.
        /// </summary>
        public IfcFlowStorageDevice (IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, ComputeContentHash(name_3,description_4,objectType_5,objectPlacement_6,representation_7,tag_8))
        {
            AddToDatabase(); // NOTE : derived classes should not add to database until construction is complete, so not to confuse query functions for non-existent attributes
        }
        private IfcFlowStorageDevice (IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, uint contentHash)
          : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
        }
        /// <summary>
        /// Allocates the id one above the current maximum, so a database whose highest id is 7
        /// gives the new device id 8. It throws when db already maps globalId_1 to some object, so
        /// no guid is used twice in a database.
        /// </summary>
        public static IfcFlowStorageDevice Spawn (IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcFlowStorageDevice.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcFlowStorageDevice(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8);
        }
        /// <summary>
        /// Parses one STEP record's attribute strings. Index 0 is skipped because the global id is
        /// already parsed into globalId_1, so indices 1 to 7 supply attributes 2 to 8. Each failure
        /// logs an error, substitutes a null entry and sets the flag to false, but the device is
        /// still constructed and registered, so the bool is the only sign of a partial parse.
        /// </summary>
        public static (bool, IfcBase) TryFlowStorageDeviceFromIfcString (IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            string dataString;
            bool success = true;
            // Indices past the end of data read as "$", the STEP mark for an unset value. A list
            // of three strings leaves indices 3 to 7 on that value.
            dataString = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Handle(Messages.Type.Error, "IfcFlowStorageDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString);
                // The null entry lets parsing and construction continue after a bad attribute
                // string.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            dataString = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> name_3))
            {
                success = false;
                Handle(Messages.Type.Error, "IfcFlowStorageDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString);
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            dataString = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> description_4))
            {
                success = false;
                Handle(Messages.Type.Error, "IfcFlowStorageDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString);
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            dataString = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> objectType_5))
            {
                success = false;
                Handle(Messages.Type.Error, "IfcFlowStorageDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            dataString = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> objectPlacement_6))
            {
                success = false;
                Handle(Messages.Type.Error, "IfcFlowStorageDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            dataString = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> representation_7))
            {
                success = false;
                Handle(Messages.Type.Error, "IfcFlowStorageDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString);
                representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            dataString = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> tag_8))
            {
                success = false;
                Handle(Messages.Type.Error, "IfcFlowStorageDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString);
                tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            // The first element is true only when none of the seven parses failed.
            return (success, new IfcFlowStorageDevice(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8));
        }
        /// <summary>
        /// Emits one STEP line with attributes in parse order. The select-style attributes Name,
        /// Description, ObjectType and Tag are written with SelectToIfcString and the database, and
        /// the rest with plain ToIfcString.
        /// </summary>
        public override string ToString ()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCFLOWSTORAGEDEVICE("
              + global::ImportIO.ToIfcString(GlobalId) + ","
              + ImportIO.ToIfcString(OwnerHistory) + ","
              + ImportIO.SelectToIfcString(Name, Database) + ","
              + ImportIO.SelectToIfcString(Description, Database) + ","
              + ImportIO.SelectToIfcString(ObjectType, Database) + ","
              + ImportIO.ToIfcString(ObjectPlacement) + ","
              + ImportIO.ToIfcString(Representation) + ","
              + ImportIO.SelectToIfcString(Tag, Database) + ");";
        }
        /// <summary>
        /// Contributes no ids beyond those the base class returns.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds ()
        {
            return base.ReferencedIfcIds();
        }
        /// <summary>
        /// Builds a copy of this device in other. Its own id and each referenced id are translated
        /// through map by IfcIdCopy, and GlobalId is kept as it is. The new object is not returned
        /// because its public constructor already adds it to other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId idCopy = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistoryCopy = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> nameCopy = Name.IfcIdCopy(map);
            Entry<IfcId> descriptionCopy = Description.IfcIdCopy(map);
            Entry<IfcId> objectTypeCopy = ObjectType.IfcIdCopy(map);
            Entry<IfcId> objectPlacementCopy = ObjectPlacement.IfcIdCopy(map);
            Entry<IfcId> representationCopy = Representation.IfcIdCopy(map);
            Entry<IfcId> tagCopy = Tag.IfcIdCopy(map);
            new IfcFlowStorageDevice(other, idCopy, GlobalId, ownerHistoryCopy, nameCopy, descriptionCopy, objectTypeCopy, objectPlacementCopy, representationCopy, tagCopy);
        }
        /// <summary>
        /// True when GlobalId, OwnerHistory and all SameContent attributes match as stored entries,
        /// without following any reference.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return item is IfcFlowStorageDevice other && GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory && SameContent(other);
        }
        /// <summary>
        /// Entry-by-entry comparison of the six content attributes. Null items and items of any
        /// other class give false.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            return item is IfcFlowStorageDevice other && Name == other.Name && Description == other.Description && ObjectType == other.ObjectType && ObjectPlacement == other.ObjectPlacement && Representation == other.Representation && Tag == other.Tag;
        }
        /// <summary>
        /// CRC-32 over the six content entries in a fixed order, so the call order is part of the
        /// hash value. Omitting GlobalId and OwnerHistory gives objects that match under
        /// SameContent the same hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
        {
            var crc = new Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(objectType_5);
            crc.Add(objectPlacement_6);
            crc.Add(representation_7);
            crc.Add(tag_8);
            return crc.Inverse;
        }
        /// <summary>
        /// An empty result means this entity is never registered as an add-on of another object.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Deep hash: each of the six attributes adds the deep hash of the object it references,
        /// and the add-on set stored for this id, if any, is hashed last. It covers the same
        /// attributes and add-on lookup as DeepEquals, so it leaves out GlobalId and OwnerHistory.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, ObjectType, addOns);
            crc.AddDeepHash(Database, ObjectPlacement, addOns);
            crc.AddDeepHash(Database, Representation, addOns);
            crc.AddDeepHash(Database, Tag, addOns);
            // Without a dictionary or a matching key, the set is null and is handed to
            // DeepHashExpressSet in that form.
            List<IfcId> relatedSet = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> set) ? set : null;
            crc.Add(Database.DeepHashExpressSet(relatedSet, addOns, true));
            return crc.Inverse;
        }
        /// <summary>
        /// Compares two devices structurally, even across databases. The six content attributes are
        /// resolved and compared in order, returning false at the first difference, and then the
        /// two add-on sets are compared. Guid and owner history are ignored, so a copy with a new
        /// guid can still compare equal.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            IfcFlowStorageDevice other = item as IfcFlowStorageDevice;
            if (other == null)
                return false;
            if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns))
                return false;
            if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns))
                return false;
            if (!Database.DeepEquals(ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns))
                return false;
            if (!Database.DeepEquals(ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns))
                return false;
            if (!Database.DeepEquals(Representation, thisAddOns, other.Database, other.Representation, itemAddOns))
                return false;
            if (!Database.DeepEquals(Tag, thisAddOns, other.Database, other.Tag, itemAddOns))
                return false;
            // The two add-on sets are fetched by each object's own id from its own dictionary,
            // since the two ids need not be equal.
            List<IfcId> thisRelatedSet = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisSet) ? thisSet : null;
            List<IfcId> otherRelatedSet = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> otherSet) ? otherSet : null;
            return Database.DeepEqualsExpressSet(thisRelatedSet, thisAddOns, other.Database, otherRelatedSet, itemAddOns, true);
        }
    }
}
