/*
 * Represents one entity with a predefined-type enum added to inherited placement and
 * representation attributes. It converts the entity between its text record, its in-memory form
 * and copies in other databases. All creation goes through the public constructor, which computes
 * a content hash and then registers the object. Comparison comes in three strengths: SameContent
 * ignores GlobalId and OwnerHistory, SameData requires those too, and DeepEquals follows
 * references into possibly different databases. ComputeContentHash and DeepHash cover exactly the
 * attributes that SameContent and DeepEquals compare.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcMotorConnection : IfcEnergyConversionDevice
    {
        /// <summary>
        /// Set once in the private constructor; it is a plain enum entry, so copying and deep
        /// comparison use it as is.
        /// </summary>
        public readonly Entry<IfcMotorConnectionTypeEnum> PredefinedType;
        public override IfcClassId ClassId() { return IfcClassId.IfcMotorConnection; }
        /// <summary>
        /// The hash argument is evaluated before the private constructor runs. It covers Name
        /// through PredefinedType, so GlobalId and OwnerHistory never affect it.
        /// </summary>
        public IfcMotorConnection(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5,
                Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcMotorConnectionTypeEnum> predefinedType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
        {
            // Registration must follow the chained constructor; moving it earlier would add an
            // object whose PredefinedType is still unset.
            AddToDatabase();
        }
        private IfcMotorConnection(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5,
                Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcMotorConnectionTypeEnum> predefinedType_9, uint contentHash) : base(database,
                    id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash) {
            PredefinedType = predefinedType_9;
        }
        /// <summary>
        /// Creates a brand new entity in db with a fresh id, refusing a GlobalId the database
        /// already knows.
        /// </summary>
        public static IfcMotorConnection Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5,
        Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcMotorConnectionTypeEnum> predefinedType_9)
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new Exception("IfcMotorConnection.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            // The id is MaxIfcId plus one, so after #100 the next spawned entity is #101.
            return new IfcMotorConnection(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }
        /// <summary>
        /// Maps data[1] to data[8] onto OwnerHistory through PredefinedType, in the same order
        /// ToString writes them. Each field has its own failure branch: log an error naming the
        /// entity id, clear ok, and substitute a null entry so construction can still proceed.
        /// </summary>
        public static (bool, IfcBase) TryMotorConnectionFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool ok = true;
            string field;
            // An index past the end of data is read as "$", so a record with only five fields
            // leaves fields 5 to 8 to that marker instead of throwing.
            field = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(field, out Entry<IfcId> ownerHistory_2))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"IfcMotorConnection {id.ToIfcString()} : Cannot parse Entry<IfcId> from "+field);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            field = data.Count > 2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(field, out Entry<IfcId> name_3))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"IfcMotorConnection {id.ToIfcString()} : Cannot parse Entry<IfcId> from "+field);
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            field = data.Count > 3 ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(field, out Entry<IfcId> description_4))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"IfcMotorConnection {id.ToIfcString()} : Cannot parse Entry<IfcId> from "+field);
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            field = data.Count > 4 ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(field, out Entry<IfcId> objectType_5))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"IfcMotorConnection {id.ToIfcString()} : Cannot parse Entry<IfcId> from "+field);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            field = data.Count > 5 ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(field, out Entry<IfcId> objectPlacement_6))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"IfcMotorConnection {id.ToIfcString()} : Cannot parse Entry<IfcId> from "+field);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            field = data.Count > 6 ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(field, out Entry<IfcId> representation_7))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"IfcMotorConnection {id.ToIfcString()} : Cannot parse Entry<IfcId> from "+field);
                representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            field = data.Count > 7 ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(field, out Entry<IfcId> tag_8))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"IfcMotorConnection {id.ToIfcString()} : Cannot parse Entry<IfcId> from "+field);
                tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            field = data.Count > 8 ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(field, out Entry<IfcMotorConnectionTypeEnum> predefinedType_9))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"IfcMotorConnection {id.ToIfcString()} : Cannot parse Entry<Ifc4x3Add2.IfcMotorConnectionTypeEnum> from "+field);
                // The enum fallback is a null entry holding the NULL member, matching how the
                // hashing code tells null from set entries through Data.
                predefinedType_9 = new Entry<IfcMotorConnectionTypeEnum>(DataEntry.Null, IfcMotorConnectionTypeEnum.NULL);
            }
            // Even a partly failed parse yields a registered entity; ok is the only signal of the
            // substitutions.
            return (ok, new IfcMotorConnection(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
        }
        public override string ToString()
        {
            // Field order here must stay in step with the indices the parser reads. Placement and
            // representation use plain ToIfcString, while the reference-or-value fields resolve
            // through the database.
            return IfcId.ToIfcString()+"= IFCMOTORCONNECTION("+GlobalId.ToIfcString()+","+OwnerHistory.ToIfcString()+","+Name.SelectToIfcString(Database)+","+Description.SelectToIfcString(Database)+","+ObjectType.SelectToIfcString(Database)+","+ObjectPlacement.ToIfcString()+","+Representation.ToIfcString()+","+Tag.SelectToIfcString(Database)+","+PredefinedType.ToIfcString()+");";
        }
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // No extra references beyond the inherited ones, because PredefinedType is an enum
            // value.
            return base.ReferencedIfcIds();
        }
        /// <summary>
        /// Every id-valued attribute, including ObjectPlacement and Representation, is translated
        /// through map before the copy is built. Constructing it registers it in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var copy_id = IfcId.IfcIdCopy(map);
            var copy_ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var copy_name_3 = Name.IfcIdCopy(map);
            var copy_description_4 = Description.IfcIdCopy(map);
            var copy_objectType_5 = ObjectType.IfcIdCopy(map);
            var copy_objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
            var copy_representation_7 = Representation.IfcIdCopy(map);
            var copy_tag_8 = Tag.IfcIdCopy(map);
            new IfcMotorConnection(other, copy_id, GlobalId, copy_ownerHistory_2, copy_name_3, copy_description_4, copy_objectType_5, copy_objectPlacement_6, copy_representation_7, copy_tag_8, PredefinedType);
        }
        public override bool SameData(IIfcBase item)
        {
            // Returns true only when identity fields match and SameContent also holds.
            if (item is IfcMotorConnection it && GlobalId == it.GlobalId && OwnerHistory == it.OwnerHistory) { return SameContent(it) ; }
            return false;
        }
        public override bool SameContent(IIfcBase item)
        {
            // Every field here is compared with ==, including ObjectPlacement and Representation,
            // which ComputeContentHash also hashes directly.
            if (item is IfcMotorConnection it && Name == it.Name && Description == it.Description && ObjectType == it.ObjectType && ObjectPlacement == it.ObjectPlacement && Representation == it.Representation && Tag == it.Tag && PredefinedType == it.PredefinedType) { return true; }
            return false;
        }
        /// <summary>
        /// Builds the CRC from the same seven attributes SameContent compares, so entities that
        /// SameContent calls equal get equal hashes.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcMotorConnectionTypeEnum> predefinedType_9)
        {
            Crc32 crc = new Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(objectType_5);
            crc.Add(objectPlacement_6);
            crc.Add(representation_7);
            crc.Add(tag_8);
            // Tag byte first, then the value byte only when the entry holds a value; an unset and
            // a set PredefinedType therefore feed different byte counts.
            crc.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value)
            {
                crc.Add((byte)predefinedType_9.Value);
            }
            return crc.Inverse;
        }
        /// <summary>
        /// This entity is never an add-on of another.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>();  }
        /// <summary>
        /// Unlike ComputeContentHash, references are resolved through Database and hashed by their
        /// targets, so the result can match an equal entity numbered differently elsewhere. The
        /// hash of this entity's add-on child set is appended at the end.
        /// </summary>
        public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc = new Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, ObjectType, addOns);
            crc.AddDeepHash(Database, ObjectPlacement, addOns);
            crc.AddDeepHash(Database, Representation, addOns);
            crc.AddDeepHash(Database, Tag, addOns);
            crc.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
            {
                crc.Add((byte)PredefinedType.Value);
            }
            // A missing dictionary or entry gives a null child list, which is still passed on and
            // hashed.
            List<IfcId> strictChildList = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> list) ? list : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, strictChildList, addOns, true));
            return crc.Inverse;
        }
        /// <summary>
        /// Null or a different entity class is unequal at once. Otherwise each reference is
        /// resolved in its own database with its own add-on map, and the first mismatch returns
        /// false.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }
            if (item is not IfcMotorConnection other)
            {
                return false;
            }
            if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) {
                return false;
            }
            if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) {
                return false;
            }
            if (!Database.DeepEquals(ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) {
                return false;
            }
            if (!Database.DeepEquals(ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) {
                return false;
            }
            if (!Database.DeepEquals(Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) {
                return false;
            }
            if (!Database.DeepEquals(Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) {
                return false;
            }
            // PredefinedType needs no database lookup, so it is compared directly.
            if (PredefinedType != other.PredefinedType) {
                return false;
            }
            List<IfcId> strictChildList = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> list) ? list : null;
            List<IfcId> otherStrictChildList = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> otherList) ? otherList : null;
            // The attributes already match, so the answer now rests on the two add-on child lists,
            // each looked up under its own entity's id.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, strictChildList, thisAddOns, other.Database, otherStrictChildList, itemAddOns, true);
        }
    }
}
