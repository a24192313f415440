/*
 * Represents one protective-device record from an IFC model and keeps it inside an IfcDatabase.
 * Instances are built in three ways: Spawn for new objects, TryProtectiveDeviceFromIfcString when
 * reading a STEP-style record, and AddCopyTo when copying into another database. All three end in
 * the public constructor, which computes a CRC-based content hash and registers the object with
 * its database. Comparison has three levels: SameData and SameContent compare stored entries
 * directly, while DeepHash and DeepEquals follow referenced instances and any add-ons mapped to
 * this object's IfcId.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2 // IFC ENTITY
{
    /// <summary>
    /// Adds only PredefinedType to the inherited fields; every other attribute passed to the
    /// constructors is handed to IfcFlowController.
    /// </summary>
    public sealed class IfcProtectiveDevice : IfcFlowController // IFC ENTITY
    {
        
        /// <summary>
        /// Readonly, so it cannot change after construction; this matters because
        /// ComputeContentHash folds this value into the hash stored on the object.
        /// </summary>
        public readonly Entry<IfcProtectiveDeviceTypeEnum> PredefinedType; // of IfcProtectiveDevice


        /// <summary>
        /// Tells callers which entity class this is through the shared IfcClassId enumeration,
        /// without needing a type check.
        /// </summary>
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcProtectiveDevice;
        }


        /// <summary>
        /// The hash is computed from arguments 3 to 9 before the object exists and passed down the
        /// chain, so the base class receives it at construction. GlobalId and OwnerHistory are left
        /// out, so two devices that differ only in those two values get the same content hash.
        /// </summary>
        public IfcProtectiveDevice(IfcDatabase database, IfcId id
            , Obtevia.QGuid globalId_1
            , Entry<IfcId> ownerHistory_2
            , Entry<IfcId> name_3
            , Entry<IfcId> description_4
            , Entry<IfcId> objectType_5
            , Entry<IfcId> objectPlacement_6
            , Entry<IfcId> representation_7
            , Entry<IfcId> tag_8
            , Entry<IfcProtectiveDeviceTypeEnum> predefinedType_9
            ) : this(database, id
                , globalId_1
                , ownerHistory_2
                , name_3
                , description_4
                , objectType_5
                , objectPlacement_6
                , representation_7
                , tag_8
                , predefinedType_9
                , ComputeContentHash(name_3
                    , description_4
                    , objectType_5
                    , objectPlacement_6
                    , representation_7
                    , tag_8
                    , predefinedType_9
                    )
                )
        { // no double instantiation, so we can freeze the hash into the data
            AddToDatabase(); // only for this creation, not for the content hash
        }

        /// <summary>
        /// Reached only through the public constructor, which has already computed the hash. It
        /// does not call AddToDatabase, so the object is registered only once.
        /// </summary>
        private IfcProtectiveDevice(IfcDatabase database, IfcId id
            , Obtevia.QGuid globalId_1
            , Entry<IfcId> ownerHistory_2
            , Entry<IfcId> name_3
            , Entry<IfcId> description_4
            , Entry<IfcId> objectType_5
            , Entry<IfcId> objectPlacement_6
            , Entry<IfcId> representation_7
            , Entry<IfcId> tag_8
            , Entry<IfcProtectiveDeviceTypeEnum> predefinedType_9
            , UInt32 contentHash) : base(database, id
                , globalId_1
                , ownerHistory_2
                , name_3
                , description_4
                , objectType_5
                , objectPlacement_6
                , representation_7
                , tag_8
                , contentHash
                )
        {
            PredefinedType = predefinedType_9;
        }

        
        /// <summary>
        /// Creates a brand-new device in db and registers it; it is not used when loading from a
        /// file.
        /// </summary>
        public static IfcProtectiveDevice Spawn(IfcDatabase db
            , Obtevia.QGuid globalId_1
            , Entry<IfcId> ownerHistory_2
            , Entry<IfcId> name_3
            , Entry<IfcId> description_4
            , Entry<IfcId> objectType_5
            , Entry<IfcId> objectPlacement_6
            , Entry<IfcId> representation_7
            , Entry<IfcId> tag_8
            , Entry<IfcProtectiveDeviceTypeEnum> predefinedType_9
            )
        {
            // A GlobalId may appear only once per database; reusing one throws instead of creating
            // a second object with that GlobalId.
            if (db.GetIfcIdForGuid(globalId_1) != null)
                throw new Exception("IfcProtectiveDevice.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // New ids continue after the current maximum. For example, if MaxIfcId() returns 41,
            // the new device gets id 42.
            IfcId id = new IfcId(db.MaxIfcId() + 1);
            return new IfcProtectiveDevice(db, id
                , globalId_1
                , ownerHistory_2
                , name_3
                , description_4
                , objectType_5
                , objectPlacement_6
                , representation_7
                , tag_8
                , predefinedType_9
                 );
        }

        /// <summary>
        /// data holds the record's attribute strings in schema order. Index 0 is not read here
        /// because the GlobalId arrives already parsed as globalId_1; attributes 1 to 8 are read
        /// from data.
        /// </summary>
        public static (bool, IfcBase) TryProtectiveDeviceFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
        {
            bool dataOk = true;
            string s;
            // A list shorter than the schema does not cause an index error; each missing position
            // is given "$". For example, with data.Count == 5, positions 5 to 8 all receive "$".
            // Whether "$" then parses is decided by ImportIO.
            s = (1 < data.Count) ? data[1] : "$"; // OwnerHistory : IfcOwnerHistory
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
            {
                // A failed field does not stop the import. The error is logged, the field is set
                // to a null entry, and the remaining fields are still parsed.
                dataOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProtectiveDevice " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = (2 < data.Count) ? data[2] : "$"; // Name : IfcLabel
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
            {
                dataOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProtectiveDevice " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = (3 < data.Count) ? data[3] : "$"; // Description : IfcText
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
            {
                dataOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProtectiveDevice " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = (4 < data.Count) ? data[4] : "$"; // ObjectType : IfcLabel
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5))
            {
                dataOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProtectiveDevice " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = (5 < data.Count) ? data[5] : "$"; // ObjectPlacement : IfcObjectPlacement
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectPlacement_6))
            {
                dataOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProtectiveDevice " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = (6 < data.Count) ? data[6] : "$"; // Representation : IfcProductRepresentation
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> representation_7))
            {
                dataOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProtectiveDevice " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = (7 < data.Count) ? data[7] : "$"; // Tag : IfcLabel
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8))
            {
                dataOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProtectiveDevice " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = (8 < data.Count) ? data[8] : "$"; // PredefinedType
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcProtectiveDeviceTypeEnum> predefinedType_9))
            {
                dataOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProtectiveDevice " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcProtectiveDeviceTypeEnum> from " + s);
                predefinedType_9 = new Entry<IfcProtectiveDeviceTypeEnum>(DataEntry.Null, IfcProtectiveDeviceTypeEnum.NULL);
            }
            // The object is built and registered even when dataOk is false, so the caller gets a
            // usable instance plus a flag saying that at least one field was replaced by null.
            return (dataOk, new IfcProtectiveDevice(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
        }

        /// <summary>
        /// Writes the record back in the same attribute order that TryProtectiveDeviceFromIfcString
        /// reads. Name, Description, ObjectType and Tag go through SelectToIfcString with the
        /// Database, while OwnerHistory, ObjectPlacement and Representation are written with
        /// ToIfcString.
        /// </summary>
        public override string ToString()
        {
            return IfcId.ToIfcString() + "= IFCPROTECTIVEDEVICE("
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
        /// PredefinedType is an enum entry and holds no IfcId, so this class adds no references
        /// beyond those collected by the base class.
        /// </summary>
        override public IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// map turns ids in this database into ids in other. The new object is not returned; its
        /// constructor calls AddToDatabase, which places it in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId idCopy = IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistoryCopy = this.OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> nameCopy = this.Name.IfcIdCopy(map);
            Entry<IfcId> descriptionCopy = this.Description.IfcIdCopy(map);
            Entry<IfcId> objectTypeCopy = this.ObjectType.IfcIdCopy(map);
            Entry<IfcId> objectPlacementCopy = this.ObjectPlacement.IfcIdCopy(map);
            Entry<IfcId> representationCopy = this.Representation.IfcIdCopy(map);
            Entry<IfcId> tagCopy = this.Tag.IfcIdCopy(map);
            // GlobalId and PredefinedType are passed unchanged because they are not IfcIds; only
            // the id-valued entries were remapped above.
            new IfcProtectiveDevice(other, idCopy
                , GlobalId
                , ownerHistoryCopy
                , nameCopy
                , descriptionCopy
                , objectTypeCopy
                , objectPlacementCopy
                , representationCopy
                , tagCopy
                , PredefinedType
                );
        }

        /// <summary>
        /// The object's own IfcId is ignored. Two devices with the same GlobalId, OwnerHistory and
        /// content match even if they have different ids.
        /// </summary>
        public override bool SameData(IIfcBase item) // note we do not look at idx
        {
            if (item == null) return false;
            if (item is IfcProtectiveDevice instance)
            {
                if (GlobalId != instance.GlobalId) return false;
                if (OwnerHistory != instance.OwnerHistory) return false;
                if (!SameContent(instance)) return false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks the same seven attributes that ComputeContentHash uses, so objects that compare
        /// equal here also share a content hash. Id-valued entries are compared as stored and are
        /// not resolved through the database.
        /// </summary>
        public override bool SameContent(IIfcBase item) // note we do not look at idx
        {
            if (item == null) return false;
            if (item is IfcProtectiveDevice instance)
            {
                if (Name != instance.Name) return false;
                if (Description != instance.Description) return false;
                if (ObjectType != instance.ObjectType) return false;
                if (ObjectPlacement != instance.ObjectPlacement) return false;
                if (Representation != instance.Representation) return false;
                if (Tag != instance.Tag) return false;
                if (PredefinedType != instance.PredefinedType) return false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// CRC32 depends on the order of its input, so reordering these Add calls changes every
        /// stored hash.
        /// </summary>
        private static UInt32 ComputeContentHash(
              Entry<IfcId> name_3
            , Entry<IfcId> description_4
            , Entry<IfcId> objectType_5
            , Entry<IfcId> objectPlacement_6
            , Entry<IfcId> representation_7
            , Entry<IfcId> tag_8
            , Entry<IfcProtectiveDeviceTypeEnum> predefinedType_9
            )
        {
            var crc = new Obtevia.Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(objectType_5);
            crc.Add(objectPlacement_6);
            crc.Add(representation_7);
            crc.Add(tag_8);
            // The enum's value byte is added only when Data is Value. A null or otherwise unset
            // entry therefore hashes the same whatever placeholder its Value field holds.
            crc.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value)
                crc.Add((byte)predefinedType_9.Value);
            return crc.Inverse;
        }

        /// <summary>
        /// Returns an empty sequence, so this object never appears as an add-on of another
        /// instance.
        /// </summary>
        override public IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Unlike the content hash, this follows each referenced instance through the Database, so
        /// two devices that point to different but equal instances can still hash the same.
        /// GlobalId and OwnerHistory are not included.
        /// </summary>
        public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Obtevia.Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, ObjectType, addOns);
            crc.AddDeepHash(Database, ObjectPlacement, addOns);
            crc.AddDeepHash(Database, Representation, addOns);
            crc.AddDeepHash(Database, Tag, addOns);
            crc.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
                crc.Add((byte)PredefinedType.Value);
            // When there is no map, or the map has no entry for this IfcId, null is passed on, and
            // DeepHashExpressSet receives null for the add-on list.
            var addOnList = (addOns != null && addOns.TryGetValue(this.IfcId, out List <IfcId> extra)) ? extra : null;
            crc.Add(Database.DeepHashExpressSet(addOnList, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Works across two databases. Each side's references are resolved in its own database with
        /// its own add-on map, so the two ids being compared can differ.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) { return false; }
            if (!(item is IfcProtectiveDevice other)) { return false; }
            if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) { return false; }
            if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) { return false; }
            if (!Database.DeepEquals(ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) { return false; }
            if (!Database.DeepEquals(ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) { return false; }
            if (!Database.DeepEquals(Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) { return false; }
            if (!Database.DeepEquals(Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) { return false; }
            // The enum entry is compared directly because it references nothing in either
            // database.
            if (PredefinedType != other.PredefinedType) { return false; }
            var addOnList = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> thisExtra)) ? thisExtra : null;
            var addOnListOther = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> otherExtra)) ? otherExtra : null;
            // The add-on lists take part in equality, so matching attributes still fail if the
            // objects mapped to the two IfcIds differ. An absent map or missing key on either side
            // counts as a null list.
            if (!Database.DeepEqualsExpressSet(addOnList, thisAddOns, other.Database, addOnListOther, itemAddOns, true)) { return false; }

            return true;
        }

    }

}
