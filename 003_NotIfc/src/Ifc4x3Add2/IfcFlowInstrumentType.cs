/*
 * Models one flow-instrument type record inside an IfcDatabase. It adds a PredefinedType enum
 * entry to the attributes the base class stores. Records are created in three ways: Spawn (a fresh
 * id, rejecting a guid already in use), TryFlowInstrumentTypeFromIfcString (parsing a list of
 * attribute strings) and AddCopyTo (remapping ids into another database). Each of these ends in
 * the public constructor, which computes a CRC content hash over attributes 3–10 before the base
 * stores them and then calls AddToDatabase. ToString writes the record back as one
 * IFCFLOWINSTRUMENTTYPE line. SameData and SameContent compare stored ids directly, while DeepHash
 * and DeepEquals follow references through the owning database and the add-on lists they are
 * given.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcFlowInstrumentType : IfcDistributionControlElementType
    {
        /// <summary>
        /// The only attribute this class adds. It is held as an Entry, so it carries both a Data
        /// flag and a Value, and both take part in hashing, equality and output.
        /// </summary>
        public readonly Entry<IfcFlowInstrumentTypeEnum> PredefinedType;
        public override IfcClassId ClassId() { return IfcClassId.IfcFlowInstrumentType; }

        /// <summary>
        /// Chains to the private constructor with a content hash built from every attribute except
        /// GlobalId and OwnerHistory. Two records that differ only in those two attributes
        /// therefore get the same content hash, matching what SameContent compares.
        /// </summary>
        public IfcFlowInstrumentType(IfcDatabase database, IfcId id,
               Obtevia.QGuid globalId_1,
               Entry<IfcId> ownerHistory_2,
               Entry<IfcId> name_3,
               Entry<IfcId> description_4,
               Entry<IfcId> applicableOccurrence_5,
               Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6,
               Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7,
               Entry<IfcId> tag_8,
               Entry<IfcId> elementType_9,
               Entry<IfcFlowInstrumentTypeEnum> predefinedType_10) : this(database, id,
               globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10,
                   ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        {
            // This runs after the private constructor has assigned PredefinedType, so every field
            // is set before the record is handed to the database.
            AddToDatabase();
        }
        
        /// <summary>
        /// Takes the already-computed content hash and passes it to the base. It does not call
        /// AddToDatabase, so only the public constructor adds records to the database.
        /// </summary>
        private IfcFlowInstrumentType(IfcDatabase database, IfcId id,
               Obtevia.QGuid globalId_1,
               Entry<IfcId> ownerHistory_2,
               Entry<IfcId> name_3,
               Entry<IfcId> description_4,
               Entry<IfcId> applicableOccurrence_5,
               Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6,
               Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7,
               Entry<IfcId> tag_8,
               Entry<IfcId> elementType_9,
               Entry<IfcFlowInstrumentTypeEnum> predefinedType_10,
               uint contentHash) : base(database, id,
               globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            PredefinedType = predefinedType_10;
        }

        /// <summary>
        /// Creates a brand-new record in db and throws a plain Exception if the guid is already
        /// mapped to an id there.
        /// </summary>
        public static IfcFlowInstrumentType Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcFlowInstrumentTypeEnum> predefinedType_10)
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new Exception("IfcFlowInstrumentType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            // The new id is one past the current maximum, so a database whose largest id is 120
            // gives the record id 121.
            return new IfcFlowInstrumentType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }

        /// <summary>
        /// Parses attributes 2–10 from data[1]..data[9]; the guid arrives already parsed in
        /// globalId_1, so data[0] is not read here. An index past the end of data is read as "$",
        /// so with data.Count of 8 both data[8] and data[9] become "$". A field that fails to parse
        /// logs an error, sets success to false and is replaced by a Null entry, and parsing goes
        /// on to the next field.
        /// </summary>
        public static (bool Success, IfcBase Result) TryFlowInstrumentTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
        {
            string item;
            bool success = true;
           { item=1<data.Count ? data[1] : "$"; }
            Entry<IfcId> ownerHistory_2;
            if (ImportIO.TryFromIfcString(item, out ownerHistory_2)==false) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFlowInstrumentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);}
           { item=2<data.Count ? data[2] : "$"; }
            Entry<IfcId> name_3;
            if (ImportIO.TryFromIfcString(item, out name_3)==false) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFlowInstrumentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);}
           { item=3<data.Count ? data[3] : "$"; }
            Entry<IfcId> description_4;
            if (ImportIO.TryFromIfcString(item, out description_4)==false) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFlowInstrumentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);}
           { item=4<data.Count ? data[4] : "$"; }
            Entry<IfcId> applicableOccurrence_5;
            if (ImportIO.TryFromIfcString(item, out applicableOccurrence_5)==false) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFlowInstrumentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);}
           { item=5<data.Count ? data[5] : "$"; }
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6;
            // Collection attributes fall back to ImportIO.EmptyIfcIdCollection instead of a null
            // collection, so later code that walks the list still gets a collection.
            if (ImportIO.TryFromIfcString(item, out hasPropertySets_6)==false) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFlowInstrumentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + item);hasPropertySets_6 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);}
           { item=6<data.Count ? data[6] : "$"; }
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7;
            if (ImportIO.TryFromIfcString(item, out representationMaps_7)==false) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFlowInstrumentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + item);representationMaps_7 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);}
           { item=7<data.Count ? data[7] : "$"; }
            Entry<IfcId> tag_8;
            if (ImportIO.TryFromIfcString(item, out tag_8)==false) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFlowInstrumentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);}
           { item=8<data.Count ? data[8] : "$"; }
            Entry<IfcId> elementType_9;
            if (ImportIO.TryFromIfcString(item, out elementType_9)==false) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFlowInstrumentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);}
           { item=9<data.Count ? data[9] : "$"; }
            Entry<IfcFlowInstrumentTypeEnum> predefinedType_10;
            // An enum that fails to parse falls back to a Null entry holding
            // IfcFlowInstrumentTypeEnum.NULL.
            if (ImportIO.TryFromIfcString(item, out predefinedType_10)==false) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFlowInstrumentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcFlowInstrumentTypeEnum> from " + item);predefinedType_10 = new Entry<IfcFlowInstrumentTypeEnum>(DataEntry.Null, IfcFlowInstrumentTypeEnum.NULL);}
        // The record is built, and so added to the database, even when success is false. The
        // caller has to check the flag to learn that some fields were replaced.
        return (success, new IfcFlowInstrumentType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
        }
        
        /// <summary>
        /// Writes "id= IFCFLOWINSTRUMENTTYPE(...);" with the attributes in constructor order. Name,
        /// Description, ApplicableOccurrence, Tag and ElementType go through SelectToIfcString with
        /// the database. The guid, OwnerHistory, both collections and the enum use plain
        /// ToIfcString.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId)
             + "= IFCFLOWINSTRUMENTTYPE("
                + $"{(global::ImportIO.ToIfcString(GlobalId))},{ImportIO.ToIfcString(OwnerHistory)},{ImportIO.SelectToIfcString(Name, Database)},{ImportIO.SelectToIfcString(Description, Database)},{ImportIO.SelectToIfcString(ApplicableOccurrence, Database)},{ImportIO.ToIfcString(HasPropertySets)},{ImportIO.ToIfcString(RepresentationMaps)},{ImportIO.SelectToIfcString(Tag, Database)},{ImportIO.SelectToIfcString(ElementType, Database)},{ImportIO.ToIfcString(PredefinedType)}"
             + ");";
        }

        /// <summary>
        /// PredefinedType is an enum and not an id, so this class adds no references beyond those
        /// the base reports.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Copies the record into other. Its own id and every referenced id are translated through
        /// map. GlobalId and PredefinedType are carried over unchanged. Because the public
        /// constructor is used, the copy is added to other as it is built.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var newId = SharedExtensions.IfcIdCopy(IfcId, map);
            var ownerHistory = ImportExtensions.IfcIdCopy(OwnerHistory, map);
            var name_3 = ImportExtensions.IfcIdCopy(Name, map);
            var description_4 = ImportExtensions.IfcIdCopy(Description, map);
            var applicableOccurrence_5 = ImportExtensions.IfcIdCopy(ApplicableOccurrence, map);
            var hasPropertySets_6 = ImportExtensions.IfcIdCopy(HasPropertySets, map);
            var representationMaps_7 = ImportExtensions.IfcIdCopy(RepresentationMaps, map);
            var tag_8 = ImportExtensions.IfcIdCopy(Tag, map);
            var elementType_9 = ImportExtensions.IfcIdCopy(ElementType, map);
            new IfcFlowInstrumentType(other, newId, GlobalId, ownerHistory, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
        }

        /// <summary>
        /// Full equality: GlobalId and OwnerHistory must match as well as everything SameContent
        /// checks.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item == null)
                return false;
            if (!(item is IfcFlowInstrumentType other))
                return false;
            return
                    GlobalId == other.GlobalId &&
                    OwnerHistory == other.OwnerHistory &&
                    SameContent(other);
        }

        /// <summary>
        /// Compares the same attributes that ComputeContentHash covers, as stored ids without
        /// following them. HasPropertySets uses the set comparison and RepresentationMaps uses
        /// ContentEquals, in step with AddExpressSet and Add in the hash.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null)
                return false;
            if (!(item is IfcFlowInstrumentType other))
                return false;
            return
                    Name == other.Name &&
                    Description == other.Description &&
                    ApplicableOccurrence == other.ApplicableOccurrence &&
                    HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets) &&
                    RepresentationMaps.ContentEquals(other.RepresentationMaps) &&
                    Tag == other.Tag &&
                    ElementType == other.ElementType &&
                    PredefinedType == other.PredefinedType;
        }

        /// <summary>
        /// Feeds the attributes into a CRC32 in constructor order and returns crc.Inverse.
        /// Reordering these calls changes every stored hash. Any attribute added to SameContent
        /// should be added here too.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcFlowInstrumentTypeEnum> predefinedType_10)
        {
            var crc = new Obtevia.Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, applicableOccurrence_5);
            crc.AddExpressSet(hasPropertySets_6);
            crc.Add(representationMaps_7);
            ImportIO.Add(crc, tag_8);
            ImportIO.Add(crc, elementType_9);
            // The enum contributes its Data flag as one byte, plus its value as a second byte only
            // when Data is Value. A Null entry therefore adds one byte and a set value adds two.
            crc.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value) crc.Add((byte)predefinedType_10.Value);
            return crc.Inverse;
        }
        /// <summary>
        /// Returns an empty sequence, so this record is not an add-on to any other record.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
        /// <summary>
        /// Uses the same field order as ComputeContentHash, but each reference is hashed through
        /// Database and addOns, so the result depends on referenced content rather than on id
        /// numbers. The add-ons of this record are then hashed as a set and folded in. callAsAddOn
        /// is not read.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Obtevia.Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, ApplicableOccurrence, addOns);
            crc.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
            crc.AddDeepHash(Database, RepresentationMaps, addOns);
            crc.AddDeepHash(Database, Tag, addOns);
            crc.AddDeepHash(Database, ElementType, addOns);
            crc.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
            
            // This is null when addOns is null or has no entry for this record's id.
            var otherAddOns = addOns != null && addOns.TryGetValue(IfcId, out var list) ? list : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, otherAddOns, addOns, true));
            return crc.Inverse;
        }
        /// <summary>
        /// Stops at the first attribute that differs. References are compared across the two
        /// databases, each side with its own add-on dictionary. PredefinedType is compared
        /// directly. Finally the add-on lists of both records are compared as sets.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            var other = item as IfcFlowInstrumentType;
            if (other == null) return false;
            if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
            if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns)) return false;
            if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns)) return false;
            if (!Database.DeepEquals(RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns)) return false;
            if (!Database.DeepEquals(Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
            if (!Database.DeepEquals(ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns)) return false;
            if (PredefinedType != other.PredefinedType) return false;
            var otherAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var list) ? list : null;
            var otherOtherAddOns = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var otherlist) ? otherlist : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, otherAddOns, thisAddOns, other.Database, otherOtherAddOns, itemAddOns, true);
        }
    }
}
