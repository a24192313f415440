/*
 * Defines a pipe fitting entity stored in an IfcDatabase, created directly, through Spawn with the
 * next free id, by parsing attribute strings, or by copying into another database. Every one of
 * those paths uses the public constructor, which adds the instance to its database. Besides
 * GlobalId it holds eight single entries, with no collection among them, and only PredefinedType
 * holds an enum instead of an IfcId. The content hash, SameContent, DeepHash and DeepEquals cover
 * Name through PredefinedType in one fixed order and leave out GlobalId and OwnerHistory, which
 * SameData checks separately.
 */
using System;
using System.Collections.Generic;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// The IfcPipeFitting is a device generally used to connect pieces of IfcPipeSegment to other, such as IfcPipeSegment, IfcPumps, etc. or may also be used independently. In most cases pipe fittings are equipped with connectivity, in those cases where fittings simply bend or turn the direction of the pipe.
    /// </summary>
    public sealed class IfcPipeFitting : IfcFlowFitting {
        /// <summary>
        /// Enum-valued attribute without an IfcId, so copies keep it unchanged and deep comparison
        /// checks it by value.
        /// </summary>
        public readonly Entry<IfcPipeFittingTypeEnum> PredefinedType;

        public override IfcClassId ClassId() { return IfcClassId.IfcPipeFitting; }

        /// <summary>
        /// The content hash is computed from the incoming entries first; registration with
        /// AddToDatabase happens only after the private constructor has stored PredefinedType.
        /// </summary>
        public IfcPipeFitting(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcPipeFittingTypeEnum> predefinedType_9)
            :this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
        {
            AddToDatabase();
        }
        /// <summary>
        /// Only forwards the hash to the base and stores PredefinedType; it does not register the
        /// instance, so nothing outside this class should call it.
        /// </summary>
        private IfcPipeFitting(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcPipeFittingTypeEnum> predefinedType_9, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
            PredefinedType = predefinedType_9;
        }

        public static IfcPipeFitting Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcPipeFittingTypeEnum> predefinedType_9)
        {
            // Throws if db already maps this GlobalId to an id, so a second fitting with the same
            // GlobalId is never created here.
            if(db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new Exception("IfcPipeFitting.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            // Takes the id after the current maximum; with MaxIfcId() at 7 the fitting becomes id
            // 8.
            return new IfcPipeFitting(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }

        /// <summary>
        /// Reads positions 1 to 8 of data in constructor order, leaving data[0] unread because the
        /// GlobalId is passed separately. A missing position is read as "$"; with 7 strings,
        /// positions 7 and 8 are parsed from "$". Every failed field logs an error, clears ret and
        /// falls back to a Null entry, and parsing carries on to the next field.
        /// </summary>
        public static (bool, IfcBase) TryPipeFittingFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            string temp;
            bool ret = true;
            temp = 1 < data.Count ? data[1] : "$";
            if(!ImportIO.TryFromIfcString(temp, out Entry<IfcId> ownerHistory_2))
            {
                ret = false;
                Messages.Handle(Messages.Type.Error, "IfcPipeFitting " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + temp);                
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            temp = 2 < data.Count ? data[2] : "$";
            if(!ImportIO.TryFromIfcString(temp, out Entry<IfcId> name_3))
            {
                ret = false;
                Messages.Handle(Messages.Type.Error, "IfcPipeFitting " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + temp);                
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            temp = 3 < data.Count ? data[3] : "$";
            if(!ImportIO.TryFromIfcString(temp, out Entry<IfcId> description_4))
            {
                ret = false;
                Messages.Handle(Messages.Type.Error, "IfcPipeFitting " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + temp);                
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            temp = 4 < data.Count ? data[4] : "$";
            if(!ImportIO.TryFromIfcString(temp, out Entry<IfcId> objectType_5))
            {
                ret = false;
                Messages.Handle(Messages.Type.Error, "IfcPipeFitting " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + temp);                
                objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            temp = 5 < data.Count ? data[5] : "$";
            if(!ImportIO.TryFromIfcString(temp, out Entry<IfcId> objectPlacement_6))
            {
                ret = false;
                Messages.Handle(Messages.Type.Error, "IfcPipeFitting " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + temp);                
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            temp = 6 < data.Count ? data[6] : "$";
            if(!ImportIO.TryFromIfcString(temp, out Entry<IfcId> representation_7))
            {
                ret = false;
                Messages.Handle(Messages.Type.Error, "IfcPipeFitting " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + temp);                
                representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            temp = 7 < data.Count ? data[7] : "$";
            if(!ImportIO.TryFromIfcString(temp, out Entry<IfcId> tag_8))
            {
                ret = false;
                Messages.Handle(Messages.Type.Error, "IfcPipeFitting " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + temp);                
                tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            temp = 8 < data.Count ? data[8] : "$";
            if(!ImportIO.TryFromIfcString(temp, out Entry<IfcPipeFittingTypeEnum> predefinedType_9))
            {
                ret = false;
                Messages.Handle(Messages.Type.Error, "IfcPipeFitting " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcPipeFittingTypeEnum> from " + temp);                
                // The enum attribute falls back to IfcPipeFittingTypeEnum.NULL under a Null tag.
                predefinedType_9 = new Entry<IfcPipeFittingTypeEnum>(DataEntry.Null, IfcPipeFittingTypeEnum.NULL);
            }
            // Returned together with ret; the fitting is already in the database even if some
            // fields failed.
            return (ret, new IfcPipeFitting(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
        }

        /// <summary>
        /// Emits id= IFCPIPEFITTING(...); with nine attributes in the order
        /// TryPipeFittingFromIfcString reads them. Name, Description, ObjectType and Tag use
        /// SelectToIfcString with the database, whereas ObjectPlacement and Representation are
        /// written with plain ToIfcString.
        /// </summary>
        public override string ToString() {
            return ImportIO.ToIfcString(IfcId) + "= IFCPIPEFITTING(" + 
                global::ImportIO.ToIfcString(GlobalId) + "," +
                ImportIO.ToIfcString(OwnerHistory) + "," +
                ImportIO.SelectToIfcString(Name, Database) + "," +
                ImportIO.SelectToIfcString(Description, Database) + "," +
                ImportIO.SelectToIfcString(ObjectType, Database) + "," +
                ImportIO.ToIfcString(ObjectPlacement) + "," +
                ImportIO.ToIfcString(Representation) + "," +
                ImportIO.SelectToIfcString(Tag, Database) + "," +
                ImportIO.ToIfcString(PredefinedType) + ");";
        }

        /// <summary>
        /// PredefinedType adds no reference, so the base list is returned as it is.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() {
            return base.ReferencedIfcIds();
        }
       
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
            // Translates the fitting's own id and each IfcId-bearing entry through map.
            IfcId ifc_id = IfcId.IfcIdCopy(map);Entry<IfcId> owner__history_2 = OwnerHistory.IfcIdCopy(map);Entry<IfcId> name_3 = Name.IfcIdCopy(map);Entry<IfcId> description_4 = Description.IfcIdCopy(map);Entry<IfcId> object_type_5 = ObjectType.IfcIdCopy(map);Entry<IfcId> object_placement_6 = ObjectPlacement.IfcIdCopy(map);Entry<IfcId> representation_7 = Representation.IfcIdCopy(map);Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
            // Constructing the copy is enough: its public constructor registers it in other,
            // carrying GlobalId and PredefinedType over unchanged.
            new IfcPipeFitting(other, ifc_id, GlobalId, owner__history_2, name_3, description_4, object_type_5, object_placement_6, representation_7, tag_8, PredefinedType);
        }

        /// <summary>
        /// Adds GlobalId and OwnerHistory to the SameContent check, because those two are outside
        /// the content hash and SameContent.
        /// </summary>
        public override bool SameData(IIfcBase item) {
            if(item == null) return false;
            if(!(item is IfcPipeFitting other)) return false;
            return other.GlobalId == GlobalId && other.OwnerHistory == OwnerHistory && SameContent(other);
        }

        public override bool SameContent(IIfcBase item) {
            if(item == null) return false;
            if(!(item is IfcPipeFitting other)) return false;
            // Plain entry comparison with no reference resolution, over the same fields and order
            // as ComputeContentHash.
            return other.Name == Name && other.Description == Description && other.ObjectType == ObjectType && other.ObjectPlacement == ObjectPlacement && other.Representation == Representation && other.Tag == Tag && other.PredefinedType == PredefinedType;
        }

        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcPipeFittingTypeEnum> predefinedType_9)
        {
            var hash = new Crc32();
            ImportIO.Add(hash, name_3);
            ImportIO.Add(hash, description_4);
            ImportIO.Add(hash, objectType_5);
            ImportIO.Add(hash, objectPlacement_6);
            ImportIO.Add(hash, representation_7);
            ImportIO.Add(hash, tag_8);
            // The tag byte is always added, and the enum value only under a Value tag, so Null
            // entries hash the same regardless of the enum they carry.
            hash.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value) {
                hash.Add((byte)predefinedType_9.Value);
            }
            return hash.Inverse;
        }

        /// <summary>
        /// Yields nothing, so this fitting names no entity it attaches to as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return System.Linq.Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Resolves each reference through the database with addOns passed along, so two fittings
        /// whose ids differ but whose referenced data matches can produce the same hash.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
            Crc32 hash = new Crc32();
            hash.AddDeepHash((IfcDataStorage)Database, Name, addOns);
            hash.AddDeepHash((IfcDataStorage)Database, Description, addOns);
            hash.AddDeepHash((IfcDataStorage)Database, ObjectType, addOns);
            hash.AddDeepHash((IfcDataStorage)Database, ObjectPlacement, addOns);
            hash.AddDeepHash((IfcDataStorage)Database, Representation, addOns);
            hash.AddDeepHash((IfcDataStorage)Database, Tag, addOns);
            hash.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) {
                hash.Add((byte)PredefinedType.Value);
            }
            List<IfcId> thisAddOns;
            // A null addOns dictionary or a missing entry for this id yields null, which
            // DeepHashExpressSet receives in place of a list.
            thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out thisAddOns) ? thisAddOns : null;
            hash.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true));
            return hash.Inverse;
        }

        /// <summary>
        /// Works across two databases, following each attribute in DeepHash order and stopping at
        /// the first difference.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
            if(item == null) return false;
            if(!(item is IfcPipeFitting other)) return false;
            if(!((IfcDataStorage)Database).DeepEquals(Name, thisAddOns, (IfcDataStorage)other.Database, other.Name, itemAddOns)) return false;
            if(!((IfcDataStorage)Database).DeepEquals(Description, thisAddOns, (IfcDataStorage)other.Database, other.Description, itemAddOns)) return false;
            if(!((IfcDataStorage)Database).DeepEquals(ObjectType, thisAddOns, (IfcDataStorage)other.Database, other.ObjectType, itemAddOns)) return false;
            if(!((IfcDataStorage)Database).DeepEquals(ObjectPlacement, thisAddOns, (IfcDataStorage)other.Database, other.ObjectPlacement, itemAddOns)) return false;
            if(!((IfcDataStorage)Database).DeepEquals(Representation, thisAddOns, (IfcDataStorage)other.Database, other.Representation, itemAddOns)) return false;
            if(!((IfcDataStorage)Database).DeepEquals(Tag, thisAddOns, (IfcDataStorage)other.Database, other.Tag, itemAddOns)) return false;
            // Compared by value since the enum refers to nothing in either database.
            if(PredefinedType != other.PredefinedType) return false;
            List<IfcId> thisAddOnsAddOn;
            // Each add-on list is looked up by its own object's id in its own dictionary, and an
            // absent dictionary or entry becomes null before the final comparison.
            thisAddOnsAddOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out thisAddOnsAddOn) ? thisAddOnsAddOn : null;
            List<IfcId> itemAddOnsAddOn;
            itemAddOnsAddOn = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out itemAddOnsAddOn) ? itemAddOnsAddOn : null;
            return Database.DeepEqualsExpressSet(thisAddOnsAddOn, thisAddOns, other.Database, itemAddOnsAddOn, itemAddOns, true);
        }
    }
}
