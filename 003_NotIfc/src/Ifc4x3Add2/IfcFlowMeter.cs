/*
 * Models one flow meter occurrence record inside an IfcDatabase. It adds a PredefinedType enum
 * entry to the eight attributes the base stores. Records are created through Spawn (a fresh id,
 * rejecting a guid already in use), TryFlowMeterFromIfcString (parsing attribute strings) or
 * AddCopyTo (remapping ids into another database). Each of these ends in the public constructor,
 * which hashes attributes 3–9 before passing them to the base and then calls AddToDatabase.
 * ToString writes an IFCFLOWMETER line. SameData and SameContent compare stored ids, while
 * DeepHash and DeepEquals resolve references through the database and add-on lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcFlowMeter : IfcFlowController
    {
        /// <summary>
        /// The only attribute this class adds. Both its Data flag and its Value take part in
        /// hashing, equality and output.
        /// </summary>
        public readonly Entry<IfcFlowMeterTypeEnum> PredefinedType;
        public override IfcClassId ClassId() { return IfcClassId.IfcFlowMeter; }

        /// <summary>
        /// Computes the content hash from every attribute except GlobalId and OwnerHistory and
        /// passes it to the private constructor. AddToDatabase is then called once PredefinedType
        /// has been set.
        /// </summary>
        public IfcFlowMeter(IfcDatabase database, IfcId id,
               Obtevia.QGuid globalId_1,
               Entry<IfcId> ownerHistory_2,
               Entry<IfcId> name_3,
               Entry<IfcId> description_4,
               Entry<IfcId> objectType_5,
               Entry<IfcId> objectPlacement_6,
               Entry<IfcId> representation_7,
               Entry<IfcId> tag_8,
               Entry<IfcFlowMeterTypeEnum> predefinedType_9) : this(database, id,
               globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9,
                   ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
        {
            AddToDatabase();
        }
        
        /// <summary>
        /// Stores PredefinedType and hands the precomputed hash to the base. It does not add the
        /// record to a database on its own.
        /// </summary>
        private IfcFlowMeter(IfcDatabase database, IfcId id,
               Obtevia.QGuid globalId_1,
               Entry<IfcId> ownerHistory_2,
               Entry<IfcId> name_3,
               Entry<IfcId> description_4,
               Entry<IfcId> objectType_5,
               Entry<IfcId> objectPlacement_6,
               Entry<IfcId> representation_7,
               Entry<IfcId> tag_8,
               Entry<IfcFlowMeterTypeEnum> predefinedType_9,
               uint contentHash) : base(database, id,
               globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
            PredefinedType = predefinedType_9;
        }

        /// <summary>
        /// Throws if the guid is already mapped in db. Otherwise it assigns MaxIfcId() + 1 as the
        /// new id, for example 121 when the largest id is 120.
        /// </summary>
        public static IfcFlowMeter Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcFlowMeterTypeEnum> predefinedType_9)
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new Exception("IfcFlowMeter.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            return new IfcFlowMeter(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }

        /// <summary>
        /// Reads attributes 2–9 from data[1]..data[8], with missing trailing indexes read as "$". A
        /// failed field logs an error, clears success and is replaced by a Null entry, or NULL for
        /// the enum. The record is still built and added to the database even when success ends up
        /// false.
        /// </summary>
        public static (bool Success, IfcBase Result) TryFlowMeterFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
        {
            string item;
            bool success = true;
           { item=1<data.Count ? data[1] : "$"; }
            Entry<IfcId> ownerHistory_2;
            if (ImportIO.TryFromIfcString(item, out ownerHistory_2)==false) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFlowMeter " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);}
           { item=2<data.Count ? data[2] : "$"; }
            Entry<IfcId> name_3;
            if (ImportIO.TryFromIfcString(item, out name_3)==false) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFlowMeter " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);}
           { item=3<data.Count ? data[3] : "$"; }
            Entry<IfcId> description_4;
            if (ImportIO.TryFromIfcString(item, out description_4)==false) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFlowMeter " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);}
           { item=4<data.Count ? data[4] : "$"; }
            Entry<IfcId> objectType_5;
            if (ImportIO.TryFromIfcString(item, out objectType_5)==false) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFlowMeter " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);}
           { item=5<data.Count ? data[5] : "$"; }
            Entry<IfcId> objectPlacement_6;
            if (ImportIO.TryFromIfcString(item, out objectPlacement_6)==false) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFlowMeter " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);}
           { item=6<data.Count ? data[6] : "$"; }
            Entry<IfcId> representation_7;
            if (ImportIO.TryFromIfcString(item, out representation_7)==false) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFlowMeter " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);}
           { item=7<data.Count ? data[7] : "$"; }
            Entry<IfcId> tag_8;
            if (ImportIO.TryFromIfcString(item, out tag_8)==false) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFlowMeter " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);}
           { item=8<data.Count ? data[8] : "$"; }
            Entry<IfcFlowMeterTypeEnum> predefinedType_9;
            if (ImportIO.TryFromIfcString(item, out predefinedType_9)==false) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFlowMeter " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcFlowMeterTypeEnum> from " + item);predefinedType_9 = new Entry<IfcFlowMeterTypeEnum>(DataEntry.Null, IfcFlowMeterTypeEnum.NULL);}
        // The caller must check Success. A partly failed parse still yields a registered record
        // whose unparsed fields are Null.
        return (success, new IfcFlowMeter(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
        }
        
        /// <summary>
        /// Emits "id= IFCFLOWMETER(...);" in constructor order. Name, Description, ObjectType and
        /// Tag go through SelectToIfcString with the database. ObjectPlacement, Representation, the
        /// guid, OwnerHistory and the enum use plain ToIfcString.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId)
             + "= IFCFLOWMETER("
                + $"{(global::ImportIO.ToIfcString(GlobalId))},{ImportIO.ToIfcString(OwnerHistory)},{ImportIO.SelectToIfcString(Name, Database)},{ImportIO.SelectToIfcString(Description, Database)},{ImportIO.SelectToIfcString(ObjectType, Database)},{ImportIO.ToIfcString(ObjectPlacement)},{ImportIO.ToIfcString(Representation)},{ImportIO.SelectToIfcString(Tag, Database)},{ImportIO.ToIfcString(PredefinedType)}"
             + ");";
        }

        /// <summary>
        /// The enum adds no references, so the base list is returned unchanged.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Translates this record's id and every referenced id through map, keeps GlobalId and
        /// PredefinedType as they are, and builds the copy in other through the public constructor.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var newId = SharedExtensions.IfcIdCopy(IfcId, map);
            var ownerHistory = ImportExtensions.IfcIdCopy(OwnerHistory, map);
            var name_3 = ImportExtensions.IfcIdCopy(Name, map);
            var description_4 = ImportExtensions.IfcIdCopy(Description, map);
            var objectType_5 = ImportExtensions.IfcIdCopy(ObjectType, map);
            var objectPlacement_6 = ImportExtensions.IfcIdCopy(ObjectPlacement, map);
            var representation_7 = ImportExtensions.IfcIdCopy(Representation, map);
            var tag_8 = ImportExtensions.IfcIdCopy(Tag, map);
            new IfcFlowMeter(other, newId, GlobalId, ownerHistory, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
        }

        /// <summary>
        /// Adds GlobalId and OwnerHistory to the content comparison.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item == null)
                return false;
            if (!(item is IfcFlowMeter other))
                return false;
            return
                    GlobalId == other.GlobalId &&
                    OwnerHistory == other.OwnerHistory &&
                    SameContent(other);
        }

        /// <summary>
        /// Compares ids as stored without following them, over the same seven attributes that
        /// ComputeContentHash covers.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null)
                return false;
            if (!(item is IfcFlowMeter other))
                return false;
            return
                    Name == other.Name &&
                    Description == other.Description &&
                    ObjectType == other.ObjectType &&
                    ObjectPlacement == other.ObjectPlacement &&
                    Representation == other.Representation &&
                    Tag == other.Tag &&
                    PredefinedType == other.PredefinedType;
        }

        /// <summary>
        /// Each reference attribute goes through ImportIO.Add in constructor order, then the enum's
        /// Data byte, then its value byte when Data is Value. The result is crc.Inverse, and
        /// changing the order changes every hash.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcFlowMeterTypeEnum> predefinedType_9)
        {
            var crc = new Obtevia.Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, objectType_5);
            ImportIO.Add(crc, objectPlacement_6);
            ImportIO.Add(crc, representation_7);
            ImportIO.Add(crc, tag_8);
            crc.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value) crc.Add((byte)predefinedType_9.Value);
            return crc.Inverse;
        }
        /// <summary>
        /// This record is never an add-on to another record.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
        /// <summary>
        /// Hashes the attributes in the same order as ComputeContentHash, but resolves each
        /// reference through Database and addOns. It then folds in a set hash of this record's own
        /// add-ons, which is null when addOns is null or has no entry for this id. callAsAddOn is
        /// not read.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Obtevia.Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, ObjectType, addOns);
            crc.AddDeepHash(Database, ObjectPlacement, addOns);
            crc.AddDeepHash(Database, Representation, addOns);
            crc.AddDeepHash(Database, Tag, addOns);
            crc.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
            
            var otherAddOns = addOns != null && addOns.TryGetValue(IfcId, out var list) ? list : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, otherAddOns, addOns, true));
            return crc.Inverse;
        }
        /// <summary>
        /// Returns false at the first mismatch. References are compared across both databases with
        /// their own add-on dictionaries. PredefinedType is compared directly. The last step
        /// compares both records' add-on lists as sets.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            var other = item as IfcFlowMeter;
            if (other == null) return false;
            if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
            if (!Database.DeepEquals(ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) return false;
            if (!Database.DeepEquals(ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) return false;
            if (!Database.DeepEquals(Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) return false;
            if (!Database.DeepEquals(Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
            if (PredefinedType != other.PredefinedType) return false;
            var otherAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var list) ? list : null;
            var otherOtherAddOns = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var otherlist) ? otherlist : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, otherAddOns, thisAddOns, other.Database, otherOtherAddOns, itemAddOns, true);
        }
    }
}
