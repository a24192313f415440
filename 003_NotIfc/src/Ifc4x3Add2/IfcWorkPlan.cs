/*
 * Holds one IFC work-plan record in an IfcDatabase, adding a PredefinedType enum entry to the
 * fields kept by its IfcWorkControl base. Instances come from three places: Spawn makes a new
 * record with a fresh id, TryWorkPlanFromIfcString builds one from the text fields of a parsed
 * record, and AddCopyTo clones one into another database with remapped ids. All three go through
 * the public constructor, which computes a CRC content hash over every field except GlobalId and
 * OwnerHistory and then registers the object with AddToDatabase. ToString writes the record back
 * as one IFC line. SameData and SameContent compare stored ids directly, while DeepHash and
 * DeepEquals follow references and add-on lists through the databases.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Sealed, so the field list, hash order and comparisons below are complete for this entity and
    /// no subclass extends them.
    /// </summary>
    public sealed class IfcWorkPlan : IfcWorkControl
    {
        /// <summary>
        /// Set once in the private constructor. It takes part in the content hash, ToString,
        /// SameContent, DeepHash and DeepEquals, but not in ReferencedIfcIds, because an enum holds
        /// no id.
        /// </summary>
        public readonly Entry<IfcWorkPlanTypeEnum> PredefinedType;

        public override IfcClassId ClassId() => IfcClassId.IfcWorkPlan;

        /// <summary>
        /// Chains to the private constructor with a hash computed from the same arguments, so the
        /// base receives a finished hash. AddToDatabase runs only after the chained constructor has
        /// finished, which means PredefinedType is already set when the object is registered.
        /// </summary>
        public IfcWorkPlan(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> creationDate_7, Entry<ReadOnlyCollection<IfcId>> creators_8, Entry<IfcId> purpose_9, Entry<IfcId> duration_10, Entry<IfcId> totalFloat_11, Entry<IfcId> startTime_12, Entry<IfcId> finishTime_13, Entry<IfcWorkPlanTypeEnum> predefinedType_14) :
            this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, creationDate_7, creators_8, purpose_9, duration_10, totalFloat_11, startTime_12, finishTime_13, predefinedType_14, ComputeContentHash(name_3, description_4, objectType_5, identification_6, creationDate_7, creators_8, purpose_9, duration_10, totalFloat_11, startTime_12, finishTime_13, predefinedType_14))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Does not register itself. Callers must use the public constructor, or the object never
        /// reaches the database.
        /// </summary>
        IfcWorkPlan(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> creationDate_7, Entry<ReadOnlyCollection<IfcId>> creators_8, Entry<IfcId> purpose_9, Entry<IfcId> duration_10, Entry<IfcId> totalFloat_11, Entry<IfcId> startTime_12, Entry<IfcId> finishTime_13, Entry<IfcWorkPlanTypeEnum> predefinedType_14, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, creationDate_7, creators_8, purpose_9, duration_10, totalFloat_11, startTime_12, finishTime_13, contentHash)
        {
            PredefinedType = predefinedType_14;
        }

        /// <summary>
        /// Creates a new work plan with id MaxIfcId() + 1. For example, if the highest id in db is
        /// 41, the new record gets 42. The public constructor adds it to db.
        /// </summary>
        public static IfcWorkPlan Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> creationDate_7, Entry<ReadOnlyCollection<IfcId>> creators_8, Entry<IfcId> purpose_9, Entry<IfcId> duration_10, Entry<IfcId> totalFloat_11, Entry<IfcId> startTime_12, Entry<IfcId> finishTime_13, Entry<IfcWorkPlanTypeEnum> predefinedType_14)
        {
            // The guid check runs before any id is allocated, so a duplicate guid throws and
            // leaves db unchanged.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new Exception("IfcWorkPlan.Spawn : database already contains guid " + globalId_1.IfcGuid);

            return new IfcWorkPlan(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, creationDate_7, creators_8, purpose_9, duration_10, totalFloat_11, startTime_12, finishTime_13, predefinedType_14);
        }

        /// <summary>
        /// Parses fields 1 to 13 of data in constructor order. Index 0 is not read here, because
        /// the guid arrives already parsed as globalId_1. A field that fails to parse sets success
        /// to false, reports an error through Messages.Handle and falls back to a Null entry.
        /// Parsing then goes on, so every bad field is reported in one pass.
        /// </summary>
        public static (bool, IfcBase) TryWorkPlanFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            var success = true;

            string str;

            // A position past the end of data is read as "$", the STEP unset marker. For example,
            // with 10 strings, indices 10 to 13 all parse as "$".
            str = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcWorkPlan " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcWorkPlan " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcWorkPlan " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> objectType_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcWorkPlan " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> identification_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcWorkPlan " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                identification_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> creationDate_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcWorkPlan " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                creationDate_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> creators_8))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcWorkPlan " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
                // The fallback for the collection uses ImportIO.EmptyIfcIdCollection instead of
                // null, so later code that walks Creators still gets a collection.
                creators_8 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            str = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> purpose_9))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcWorkPlan " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                purpose_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = 9 < data.Count ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> duration_10))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcWorkPlan " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                duration_10 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = 10 < data.Count ? data[10] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> totalFloat_11))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcWorkPlan " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                totalFloat_11 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = 11 < data.Count ? data[11] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> startTime_12))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcWorkPlan " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                startTime_12 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = 12 < data.Count ? data[12] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> finishTime_13))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcWorkPlan " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                finishTime_13 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = 13 < data.Count ? data[13] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcWorkPlanTypeEnum> predefinedType_14))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcWorkPlan " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcWorkPlanTypeEnum> from " + str);
                // The enum fallback pairs DataEntry.Null with IfcWorkPlanTypeEnum.NULL.
                predefinedType_14 = new Entry<IfcWorkPlanTypeEnum>(DataEntry.Null, IfcWorkPlanTypeEnum.NULL);
            }

            // The object is built through the public constructor even when success is false. It is
            // therefore already in the database, holding its Null fallbacks, when the caller sees
            // the flag.
            return (success, new IfcWorkPlan(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, creationDate_7, creators_8, purpose_9, duration_10, totalFloat_11, startTime_12, finishTime_13, predefinedType_14));
        }

        /// <summary>
        /// Writes the fields in the same order as the constructor parameters, which is the order
        /// TryWorkPlanFromIfcString reads them back. Name through FinishTime go through
        /// ImportIO.SelectToIfcString together with the owning Database. GlobalId, OwnerHistory,
        /// Creators and PredefinedType format themselves.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(IfcId.ToIfcString() + "= IFCWORKPLAN(" +
            GlobalId.ToIfcString() + "," +
            OwnerHistory.ToIfcString() + "," +
            ImportIO.SelectToIfcString(Name, Database) + "," +
            ImportIO.SelectToIfcString(Description, Database) + "," +
            ImportIO.SelectToIfcString(ObjectType, Database) + "," +
            ImportIO.SelectToIfcString(Identification, Database) + "," +
            ImportIO.SelectToIfcString(CreationDate, Database) + "," +
            Creators.ToIfcString() + "," +
            ImportIO.SelectToIfcString(Purpose, Database) + "," +
            ImportIO.SelectToIfcString(Duration, Database) + "," +
            ImportIO.SelectToIfcString(TotalFloat, Database) + "," +
            ImportIO.SelectToIfcString(StartTime, Database) + "," +
            ImportIO.SelectToIfcString(FinishTime, Database) + "," +
            PredefinedType.ToIfcString() + ");");
            return sb.ToString();
        }

        /// <summary>
        /// Adds nothing to the base list: the only field declared here is the enum, which refers to
        /// no other entity.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Remaps every id-bearing field, including this object's own IfcId, through map. GlobalId
        /// and PredefinedType are carried over unchanged. The copy is built with the public
        /// constructor, so it recomputes its content hash from the remapped ids and registers
        /// itself in other. Nothing is returned.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var ifcId_ = IfcId.IfcIdCopy(map);
            var ownerHistory_ = OwnerHistory.IfcIdCopy(map);
            var name_ = Name.IfcIdCopy(map);
            var description_ = Description.IfcIdCopy(map);
            var objectType_ = ObjectType.IfcIdCopy(map);
            var identification_ = Identification.IfcIdCopy(map);
            var creationDate_ = CreationDate.IfcIdCopy(map);
            var creators_ = Creators.IfcIdCopy(map);
            var purpose_ = Purpose.IfcIdCopy(map);
            var duration_ = Duration.IfcIdCopy(map);
            var totalFloat_ = TotalFloat.IfcIdCopy(map);
            var startTime_ = StartTime.IfcIdCopy(map);
            var finishTime_ = FinishTime.IfcIdCopy(map);
            new IfcWorkPlan(other, ifcId_, GlobalId, ownerHistory_, name_, description_, objectType_, identification_, creationDate_, creators_, purpose_, duration_, totalFloat_, startTime_, finishTime_, PredefinedType);
        }

        /// <summary>
        /// Requires the same entity type, the same GlobalId and the same OwnerHistory before
        /// deferring to SameContent for the remaining fields.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item is IfcWorkPlan ent)
                if (GlobalId == ent.GlobalId)
                    if (OwnerHistory == ent.OwnerHistory)
                        return SameContent(ent);
            return false;
        }

        /// <summary>
        /// Checks exactly the fields that ComputeContentHash covers, so two work plans that pass
        /// this check also get the same content hash. Creators is compared with
        /// ContentEqualsExpressSet rather than ==, to match AddExpressSet in the hash. Comparison
        /// stops at the first field that differs.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcWorkPlan ent)
                if (Name == ent.Name)
                    if (Description == ent.Description)
                        if (ObjectType == ent.ObjectType)
                            if (Identification == ent.Identification)
                                if (CreationDate == ent.CreationDate)
                                    if (ImportExtensions.ContentEqualsExpressSet(Creators, ent.Creators))
                                        if (Purpose == ent.Purpose)
                                            if (Duration == ent.Duration)
                                                if (TotalFloat == ent.TotalFloat)
                                                    if (StartTime == ent.StartTime)
                                                        if (FinishTime == ent.FinishTime)
                                                            return PredefinedType == ent.PredefinedType;
            return false;
        }

        /// <summary>
        /// Feeds the fields into a CRC32 in a fixed order, from name_3 through predefinedType_14.
        /// Reordering these calls changes the hash of every work plan, so stored or compared hashes
        /// would no longer match. GlobalId and OwnerHistory are left out, so identical content
        /// under different guids hashes the same.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> creationDate_7, Entry<ReadOnlyCollection<IfcId>> creators_8, Entry<IfcId> purpose_9, Entry<IfcId> duration_10, Entry<IfcId> totalFloat_11, Entry<IfcId> startTime_12, Entry<IfcId> finishTime_13, Entry<IfcWorkPlanTypeEnum> predefinedType_14)
        {
            var crc = new Obtevia.Crc32();

            ImportIO.Add(crc, name_3);

            ImportIO.Add(crc, description_4);

            ImportIO.Add(crc, objectType_5);

            ImportIO.Add(crc, identification_6);

            ImportIO.Add(crc, creationDate_7);

            ImportExtensions.AddExpressSet(crc, creators_8);

            ImportIO.Add(crc, purpose_9);

            ImportIO.Add(crc, duration_10);

            ImportIO.Add(crc, totalFloat_11);

            ImportIO.Add(crc, startTime_12);

            ImportIO.Add(crc, finishTime_13);

            // The Data tag byte always goes in. The value byte is added only when Data is Value,
            // so an unset and a Null entry still hash differently, and whatever Value a non-Value
            // entry carries has no effect.
            crc.Add((byte)predefinedType_14.Data);
            if (predefinedType_14.Data == DataEntry.Value)
                crc.Add((byte)predefinedType_14.Value);

            return crc.Inverse;
        }
        /// <summary>
        /// Returns an empty sequence: a work plan attaches as an add-on to no other entity.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        /// <summary>
        /// Unlike the content hash, each reference is hashed through ImportDeepComparison using
        /// what it points to in Database, not its raw id, so equal structures in different
        /// databases can match. Database must be an IfcDataStorage, or the casts throw. After the
        /// fields, the hash of this object's own add-on list is folded in.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Identification, addOns);
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, CreationDate, addOns);
            ImportDeepComparison.AddDeepHashExpressSet(crc, Database, Creators, addOns);
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Purpose, addOns);
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Duration, addOns);
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, TotalFloat, addOns);
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, StartTime, addOns);
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, FinishTime, addOns);
            crc.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
                crc.Add((byte)PredefinedType.Value);
            // If addOns is null or has no key for this IfcId, thisAddons stays null and is passed
            // on as null to DeepHashExpressSet.
            List<IfcId> thisAddons = null;
            if (addOns != null)
                if (addOns.TryGetValue(IfcId, out var ta))
                    thisAddons = ta;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddons, addOns, true));
            return crc.Inverse;
        }
        /// <summary>
        /// Walks the same fields as DeepHash in the same order and returns false at the first
        /// mismatch. Each reference is resolved in its own side's database, so the two objects may
        /// live in different IfcDatabase instances.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcWorkPlan ent)) return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)ent.Database, ent.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Description, thisAddOns, (IfcDataStorage)ent.Database, ent.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ObjectType, thisAddOns, (IfcDataStorage)ent.Database, ent.ObjectType, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Identification, thisAddOns, (IfcDataStorage)ent.Database, ent.Identification, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, CreationDate, thisAddOns, (IfcDataStorage)ent.Database, ent.CreationDate, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, Creators, thisAddOns, ent.Database, ent.Creators, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Purpose, thisAddOns, (IfcDataStorage)ent.Database, ent.Purpose, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Duration, thisAddOns, (IfcDataStorage)ent.Database, ent.Duration, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, TotalFloat, thisAddOns, (IfcDataStorage)ent.Database, ent.TotalFloat, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, StartTime, thisAddOns, (IfcDataStorage)ent.Database, ent.StartTime, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, FinishTime, thisAddOns, (IfcDataStorage)ent.Database, ent.FinishTime, itemAddOns)) return false;
            // The enum is compared directly, since it needs no database lookup.
            if (PredefinedType != ent.PredefinedType) return false;
            // Each side's add-on list is looked up in its own dictionary by its own IfcId, because
            // the ids of matching objects can differ between databases. A missing dictionary or
            // key leaves the list null.
            List<IfcId> thisAddons = null;
            if (thisAddOns != null)
                if (thisAddOns.TryGetValue(IfcId, out var ta))
                    thisAddons = ta;
            List<IfcId> itemAddons = null;
            if (itemAddOns != null)
                if (itemAddOns.TryGetValue(ent.IfcId, out var ia))
                    itemAddons = ia;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddons, thisAddOns, ent.Database, itemAddons, itemAddOns, true);
        }
    }
}
