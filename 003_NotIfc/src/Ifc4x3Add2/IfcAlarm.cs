/*
 * Holds one alarm record in an IfcDatabase and adds a PredefinedType enum entry to the element
 * attributes kept by the base type. Construction runs through a public constructor that hashes the
 * content attributes and then registers the record. Spawn assigns a fresh id, and
 * TryAlarmFromIfcString builds the record from attribute strings. ToString writes the record back
 * in the same attribute order, AddCopyTo rebuilds it in another database, and the comparison
 * methods go from identity checks down to deep, reference-following hashing and equality.
 */
using System.Linq;
using System.Collections.Generic;
namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcAlarm : IfcDistributionControlElement
    {
        public override IfcClassId ClassId() { return IfcClassId.IfcAlarm; }
        /// <summary>
        /// Set once in the private constructor. It carries no id, so copying, reference listing and
        /// deep comparison treat it as plain data.
        /// </summary>
        public readonly Entry<IfcAlarmTypeEnum> PredefinedType;
        /// <summary>
        /// Computes the hash from name_3 through predefinedType_9, leaving out globalId_1 and
        /// ownerHistory_2, and then calls AddToDatabase as the final step. Every object built this
        /// way is registered in database under the caller's id.
        /// </summary>
        public IfcAlarm(IfcDatabase database,IfcId id , Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcAlarmTypeEnum> predefinedType_9) : this(database,id , globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9)) { AddToDatabase(); }
        /// <summary>
        /// Takes the finished hash for the base constructor and only sets PredefinedType. It has no
        /// AddToDatabase call of its own.
        /// </summary>
        IfcAlarm(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcAlarmTypeEnum> predefinedType_9, uint contentHash) : base(database,id , globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash) { PredefinedType=predefinedType_9; }
        public static IfcAlarm Spawn(IfcDatabase db, Obtevia.QGuid globalId_1 , Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcAlarmTypeEnum> predefinedType_9)
        {
            // Throws when the guid already has an id in db, so Spawn never duplicates a known
            // guid.
            if ( db.GetIfcIdForGuid(globalId_1).HasValue) { throw new System.Exception("IfcAlarm.Spawn : database already contains guid " + globalId_1.IfcGuid + ""); }
            // The id is the current maximum plus one, so with a maximum of 7 the alarm becomes id
            // 8.
            return new IfcAlarm(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }
        /// <summary>
        /// data indices 1 to 8 map to OwnerHistory through PredefinedType. Index 0 is not read
        /// because globalId_1 is passed in already parsed.
        /// </summary>
        public static (bool, IfcBase) TryAlarmFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1 , List<string> data)
        {
            // Any failed attribute clears success, but the remaining attributes are still parsed
            // and reported.
            bool success = true; string str;
            // Indices beyond data.Count read as "$". With only 8 strings, for example, index 8 is
            // absent and PredefinedType is parsed from "$". A parse failure logs an error and
            // substitutes a Null entry with IfcId.Null.
            str =  1 < data.Count  ? data[1] : "$"; if(!ImportIO.TryFromIfcString(str,out Entry<IfcId> ownerHistory_22 )) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAlarm " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); ownerHistory_22 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            str =  2 < data.Count  ? data[2] : "$"; if(!ImportIO.TryFromIfcString(str,out Entry<IfcId> name_32 )) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAlarm " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); name_32 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            str =  3 < data.Count  ? data[3] : "$"; if(!ImportIO.TryFromIfcString(str,out Entry<IfcId> description_42 )) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAlarm " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); description_42 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            str =  4 < data.Count  ? data[4] : "$"; if(!ImportIO.TryFromIfcString(str,out Entry<IfcId> objectType_52 )) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAlarm " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); objectType_52 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            str =  5 < data.Count  ? data[5] : "$"; if(!ImportIO.TryFromIfcString(str,out Entry<IfcId> objectPlacement_62 )) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAlarm " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); objectPlacement_62 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            str =  6 < data.Count  ? data[6] : "$"; if(!ImportIO.TryFromIfcString(str,out Entry<IfcId> representation_72 )) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAlarm " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); representation_72 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            str =  7 < data.Count  ? data[7] : "$"; if(!ImportIO.TryFromIfcString(str,out Entry<IfcId> tag_82 )) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAlarm " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); tag_82 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            // The enum fallback is IfcAlarmTypeEnum.NULL inside a Null entry.
            str =  8 < data.Count  ? data[8] : "$"; if(!ImportIO.TryFromIfcString(str,out Entry<IfcAlarmTypeEnum> predefinedType_92 )) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAlarm " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcAlarmTypeEnum> from " + str); predefinedType_92 = new Entry<IfcAlarmTypeEnum>(DataEntry.Null, IfcAlarmTypeEnum.NULL); }
            // The record is registered by the public constructor whatever success says, so a false
            // flag still leaves an alarm in database.
            return (success,new IfcAlarm(database,id ,globalId_1, ownerHistory_22, name_32, description_42, objectType_52, objectPlacement_62, representation_72, tag_82, predefinedType_92));
        }
        /// <summary>
        /// Writes attributes in the order the parser reads them. Name, Description, ObjectType and
        /// Tag go through SelectToIfcString with Database, while ObjectPlacement, Representation,
        /// OwnerHistory and PredefinedType use ToIfcString.
        /// </summary>
        public override string ToString() { return this.IfcId.ToIfcString() + "= IFCALARM(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ObjectType.SelectToIfcString(Database) + "," + ObjectPlacement.ToIfcString() + "," + Representation.ToIfcString() + "," + Tag.SelectToIfcString(Database) + "," + PredefinedType.ToIfcString() + ");"; }
        /// <summary>
        /// No references are added beyond the base ones, since the enum holds none.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds();  }
        /// <summary>
        /// Every id, this record's own included, is translated through map before the copy is built
        /// in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId this_Id=this.IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_2=OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3=Name.IfcIdCopy(map);
            Entry<IfcId> description_4=Description.IfcIdCopy(map);
            Entry<IfcId> objectType_5=ObjectType.IfcIdCopy(map);
            Entry<IfcId> objectPlacement_6=ObjectPlacement.IfcIdCopy(map);
            Entry<IfcId> representation_7=Representation.IfcIdCopy(map);
            Entry<IfcId> tag_8=Tag.IfcIdCopy(map);
            // GlobalId and PredefinedType are reused unchanged. The public constructor recomputes
            // the content hash and registers the copy in other.
            new Ifc4x3Add2.IfcAlarm(other, this_Id,GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
        }
        /// <summary>
        /// Identity check: GlobalId and OwnerHistory must match before SameContent is consulted. A
        /// null item or a non-alarm item gives false.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null)
                if (item is IfcAlarm casted)
                    if (GlobalId == casted.GlobalId && OwnerHistory == casted.OwnerHistory)
                        return SameContent(casted);
            return false;
        }
        public override bool SameContent(IIfcBase item)
        {
            // Every attribute here is a single entry, so plain equality is used for all of them.
            // They are the same attributes that ComputeContentHash covers.
            if (item != null)
                if (item is IfcAlarm casted)
                    if (Name == casted.Name && Description == casted.Description && ObjectType == casted.ObjectType && ObjectPlacement == casted.ObjectPlacement && Representation == casted.Representation && Tag == casted.Tag)
                        return PredefinedType == casted.PredefinedType;
            return false;
        }
        /// <summary>
        /// Excludes globalId_1 and ownerHistory_2, so records with equal content share a hash
        /// whatever their identity.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcAlarmTypeEnum> predefinedType_9)
        {
            var hash = new Obtevia.Crc32();
            ImportIO.Add(hash, name_3);
            ImportIO.Add(hash, description_4);
            ImportIO.Add(hash, objectType_5);
            ImportIO.Add(hash, objectPlacement_6);
            ImportIO.Add(hash, representation_7);
            ImportIO.Add(hash, tag_8);
            // The state byte always goes in and the enum byte only in the Value state, which keeps
            // a Null entry distinct from a set value.
            hash.Add((byte) predefinedType_9.Data);
            if(predefinedType_9.Data == DataEntry.Value)
                hash.Add((byte) predefinedType_9.Value);
            return hash.Inverse;
        }

        /// <summary>
        /// An alarm attaches to no other record, so it supplies no add-on targets.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Each reference is hashed through ImportDeepComparison with Database and addOns rather
        /// than by its raw id. The add-on set for this IfcId, or null when there is none, is hashed
        /// last.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)
        {
            var hash = new Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, ObjectPlacement, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Representation, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Tag, addOns);
            hash.Add((byte) PredefinedType.Data);
            if(PredefinedType.Data == DataEntry.Value)
                hash.Add((byte) PredefinedType.Value);
            var addOnsHash = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId>? thisAddOns) ? thisAddOns : null;
            hash.Add(Database.DeepHashExpressSet(addOnsHash,addOns, true));
            return hash.Inverse;
        }
        /// <summary>
        /// Walks both records across their own databases, each with its own add-on map, and fails
        /// at the first mismatch. Attributes are checked in the order DeepHash uses.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcAlarm casted)) return false;
            if (!Database.DeepEquals(Name, thisAddOns, casted.Database, casted.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(Description, thisAddOns, casted.Database, casted.Description, itemAddOns)) return false;
            if (!Database.DeepEquals(ObjectType, thisAddOns, casted.Database, casted.ObjectType, itemAddOns)) return false;
            if (!Database.DeepEquals(ObjectPlacement, thisAddOns, casted.Database, casted.ObjectPlacement, itemAddOns)) return false;
            if (!Database.DeepEquals(Representation, thisAddOns, casted.Database, casted.Representation, itemAddOns)) return false;
            if (!Database.DeepEquals(Tag, thisAddOns, casted.Database, casted.Tag, itemAddOns)) return false;
            // PredefinedType holds no reference, so it is compared directly.
            if (PredefinedType != casted.PredefinedType) return false;
            var thisAddOnsHash = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId>? thisAddOnsLocal) ? thisAddOnsLocal : null;
            var itemAddOnsHash = itemAddOns != null && itemAddOns.TryGetValue(casted.IfcId, out List<IfcId>? itemAddOnsLocal) ? itemAddOnsLocal : null;
            // The add-on lists, each looked up under its own record's id, are compared last.
            return Database.DeepEqualsExpressSet(thisAddOnsHash, thisAddOns, casted.Database, itemAddOnsHash, itemAddOns, true);
        }
    }
}
