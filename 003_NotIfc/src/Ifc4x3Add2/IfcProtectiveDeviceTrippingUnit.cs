/*
 * Models one tripping-unit record of a protective device as an entity stored in an IfcDatabase.
 * Creation through Spawn, STEP-style parsing or cross-database copying always goes through the
 * public constructor. That constructor freezes a CRC content hash into the base class and then
 * registers the instance. ToString writes fields in the same order the parser reads them. Equality
 * is layered: SameData adds GlobalId and OwnerHistory on top of SameContent, while DeepHash and
 * DeepEquals walk into referenced instances and into any add-on lists keyed by this IfcId.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2 // IFC ENTITY
{
    /// <summary>
    /// The base class here is IfcDistributionControlElement and not a flow controller; all
    /// attributes except PredefinedType are stored by that base.
    /// </summary>
    public sealed class IfcProtectiveDeviceTrippingUnit : IfcDistributionControlElement // IFC ENTITY
    {
        
        /// <summary>
        /// Cannot be reassigned, which keeps it consistent with the content hash captured at
        /// construction.
        /// </summary>
        public readonly Entry<IfcProtectiveDeviceTrippingUnitTypeEnum> PredefinedType; // of IfcProtectiveDeviceTrippingUnit


        /// <summary>
        /// Returns the IfcClassId value for this class, which lets code dispatch on the entity kind
        /// without a type check.
        /// </summary>
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcProtectiveDeviceTrippingUnit;
        }


        /// <summary>
        /// Calls ComputeContentHash on the incoming arguments before any instance exists, then
        /// chains to the private constructor so the base class is built with that hash. After
        /// construction completes, the object registers itself.
        /// </summary>
        public IfcProtectiveDeviceTrippingUnit(IfcDatabase database, IfcId id
            , Obtevia.QGuid globalId_1
            , Entry<IfcId> ownerHistory_2
            , Entry<IfcId> name_3
            , Entry<IfcId> description_4
            , Entry<IfcId> objectType_5
            , Entry<IfcId> objectPlacement_6
            , Entry<IfcId> representation_7
            , Entry<IfcId> tag_8
            , Entry<IfcProtectiveDeviceTrippingUnitTypeEnum> predefinedType_9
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
        /// Takes the hash as an extra argument so it can be handed straight to the base
        /// constructor. PredefinedType is assigned after the base constructor has returned.
        /// </summary>
        private IfcProtectiveDeviceTrippingUnit(IfcDatabase database, IfcId id
            , Obtevia.QGuid globalId_1
            , Entry<IfcId> ownerHistory_2
            , Entry<IfcId> name_3
            , Entry<IfcId> description_4
            , Entry<IfcId> objectType_5
            , Entry<IfcId> objectPlacement_6
            , Entry<IfcId> representation_7
            , Entry<IfcId> tag_8
            , Entry<IfcProtectiveDeviceTrippingUnitTypeEnum> predefinedType_9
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
        /// Intended for objects created by code rather than read from a file; the caller supplies
        /// the GlobalId and the id is chosen here.
        /// </summary>
        public static IfcProtectiveDeviceTrippingUnit Spawn(IfcDatabase db
            , Obtevia.QGuid globalId_1
            , Entry<IfcId> ownerHistory_2
            , Entry<IfcId> name_3
            , Entry<IfcId> description_4
            , Entry<IfcId> objectType_5
            , Entry<IfcId> objectPlacement_6
            , Entry<IfcId> representation_7
            , Entry<IfcId> tag_8
            , Entry<IfcProtectiveDeviceTrippingUnitTypeEnum> predefinedType_9
            )
        {
            // GetIfcIdForGuid returns non-null when the GlobalId is already present in db, and in
            // that case an Exception is thrown before any id is taken or object built.
            if (db.GetIfcIdForGuid(globalId_1) != null)
                throw new Exception("IfcProtectiveDeviceTrippingUnit.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // Uses one more than the largest current id, so with ids 1 to 7 in use the new unit
            // gets id 8.
            IfcId id = new IfcId(db.MaxIfcId() + 1);
            return new IfcProtectiveDeviceTrippingUnit(db, id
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
        /// Field i is read from data[i] for i from 1 to 8, and data[0] is never read. Every field
        /// is attempted even after a failure, so one call logs all bad fields of the record.
        /// </summary>
        public static (bool, IfcBase) TryProtectiveDeviceTrippingUnitFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
        {
            bool dataOk = true;
            string s;
            // A short data list leaves no gaps: any index at or past data.Count is read as "$".
            s = (1 < data.Count) ? data[1] : "$"; // OwnerHistory : IfcOwnerHistory
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
            {
                // Each failure sets dataOk to false, reports an error naming this record's id and
                // the bad text, and stores a null entry so construction can continue.
                dataOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProtectiveDeviceTrippingUnit " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = (2 < data.Count) ? data[2] : "$"; // Name : IfcLabel
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
            {
                dataOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProtectiveDeviceTrippingUnit " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = (3 < data.Count) ? data[3] : "$"; // Description : IfcText
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
            {
                dataOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProtectiveDeviceTrippingUnit " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = (4 < data.Count) ? data[4] : "$"; // ObjectType : IfcLabel
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5))
            {
                dataOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProtectiveDeviceTrippingUnit " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = (5 < data.Count) ? data[5] : "$"; // ObjectPlacement : IfcObjectPlacement
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectPlacement_6))
            {
                dataOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProtectiveDeviceTrippingUnit " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = (6 < data.Count) ? data[6] : "$"; // Representation : IfcProductRepresentation
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> representation_7))
            {
                dataOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProtectiveDeviceTrippingUnit " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = (7 < data.Count) ? data[7] : "$"; // Tag : IfcLabel
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8))
            {
                dataOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProtectiveDeviceTrippingUnit " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = (8 < data.Count) ? data[8] : "$"; // PredefinedType
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcProtectiveDeviceTrippingUnitTypeEnum> predefinedType_9))
            {
                dataOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProtectiveDeviceTrippingUnit " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcProtectiveDeviceTrippingUnitTypeEnum> from " + s);
                // A PredefinedType that cannot be read becomes a null entry with the enum's NULL
                // member, which ComputeContentHash and DeepHash hash by its Data byte alone.
                predefinedType_9 = new Entry<IfcProtectiveDeviceTrippingUnitTypeEnum>(DataEntry.Null, IfcProtectiveDeviceTrippingUnitTypeEnum.NULL);
            }
            // Even a partly failed parse leaves a registered object in database; callers that
            // reject bad data must check the first tuple element.
            return (dataOk, new IfcProtectiveDeviceTrippingUnit(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
        }

        /// <summary>
        /// Produces text starting with this object's id and the IFCPROTECTIVEDEVICETRIPPINGUNIT
        /// keyword, with nine comma-separated attributes in parser order. Label and text fields are
        /// rendered through the Database by SelectToIfcString.
        /// </summary>
        public override string ToString()
        {
            return IfcId.ToIfcString() + "= IFCPROTECTIVEDEVICETRIPPINGUNIT("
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
        /// Defers entirely to the base class, because PredefinedType contains no id to report.
        /// </summary>
        override public IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Each id-valued entry is translated through map before construction, so map must already
        /// hold the ids this object refers to. The constructor registers the copy in other, which
        /// is why nothing is returned.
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
            // GlobalId is kept unchanged, so the copy has the same GlobalId in the target
            // database.
            new IfcProtectiveDeviceTrippingUnit(other, idCopy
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
        /// Compares GlobalId and OwnerHistory first, then delegates the remaining attributes to
        /// SameContent. An object of any other class returns false.
        /// </summary>
        public override bool SameData(IIfcBase item) // note we do not look at idx
        {
            if (item == null) return false;
            if (item is IfcProtectiveDeviceTrippingUnit instance)
            {
                if (GlobalId != instance.GlobalId) return false;
                if (OwnerHistory != instance.OwnerHistory) return false;
                if (!SameContent(instance)) return false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Covers exactly the attributes hashed by ComputeContentHash, so the stored hash can serve
        /// as a quick pre-check before this comparison. References are compared by stored id and
        /// are not dereferenced.
        /// </summary>
        public override bool SameContent(IIfcBase item) // note we do not look at idx
        {
            if (item == null) return false;
            if (item is IfcProtectiveDeviceTrippingUnit instance)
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
        /// Adds the six id entries and then the enum in fixed order; changing the order or the set
        /// of fields changes all stored hashes. crc.Inverse is the value returned.
        /// </summary>
        private static UInt32 ComputeContentHash(
              Entry<IfcId> name_3
            , Entry<IfcId> description_4
            , Entry<IfcId> objectType_5
            , Entry<IfcId> objectPlacement_6
            , Entry<IfcId> representation_7
            , Entry<IfcId> tag_8
            , Entry<IfcProtectiveDeviceTrippingUnitTypeEnum> predefinedType_9
            )
        {
            var crc = new Obtevia.Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(objectType_5);
            crc.Add(objectPlacement_6);
            crc.Add(representation_7);
            crc.Add(tag_8);
            // The Data byte is always added, while the Value byte is added only when Data is
            // Value. A null entry therefore yields the same hash no matter which enum member sits
            // in its Value.
            crc.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value)
                crc.Add((byte)predefinedType_9.Value);
            return crc.Inverse;
        }

        /// <summary>
        /// Returns an empty sequence, so this entity is never attached as an add-on to another
        /// instance.
        /// </summary>
        override public IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Each id field is hashed by walking into the instance it references in Database, passing
        /// addOns along so nested add-ons are included as well. The identity fields GlobalId and
        /// OwnerHistory are skipped.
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
            // Add-ons are looked up by this object's IfcId. A null map or a missing key gives a
            // null list, and that null is passed to DeepHashExpressSet.
            var addOnList = (addOns != null && addOns.TryGetValue(this.IfcId, out List <IfcId> extra)) ? extra : null;
            crc.Add(Database.DeepHashExpressSet(addOnList, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Mirrors DeepHash field by field. Each side resolves references in its own Database with
        /// its own add-on map, so units in different databases can compare equal.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) { return false; }
            if (!(item is IfcProtectiveDeviceTrippingUnit other)) { return false; }
            if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) { return false; }
            if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) { return false; }
            if (!Database.DeepEquals(ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) { return false; }
            if (!Database.DeepEquals(ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) { return false; }
            if (!Database.DeepEquals(Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) { return false; }
            if (!Database.DeepEquals(Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) { return false; }
            // Compared with !=, since this enum entry holds no reference that would need
            // resolving.
            if (PredefinedType != other.PredefinedType) { return false; }
            // Add-on lists for the two objects are looked up separately by their own IfcIds,
            // because those ids may differ between databases.
            var addOnList = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> thisExtra)) ? thisExtra : null;
            var addOnListOther = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> otherExtra)) ? otherExtra : null;
            // Differing add-on sets make the objects unequal even when every attribute above
            // matched.
            if (!Database.DeepEqualsExpressSet(addOnList, thisAddOns, other.Database, addOnListOther, itemAddOns, true)) { return false; }

            return true;
        }

    }

}
