/*
 * Holds one IFCCOSTSCHEDULE record in an IfcDatabase: the IfcControl attributes plus a schedule
 * type enum and the three single references Status, SubmittedOn and UpdateDate. Spawn,
 * TryCostScheduleFromIfcString and AddCopyTo all end in the public constructor. That constructor
 * hashes the content attributes, lets the private constructor set the fields, and registers the
 * object through AddToDatabase. The three references take part in text output, the reference list,
 * id remapping and every comparison. The enum holds no reference, so it is copied and compared by
 * value.
 */
namespace NotIfc.Ifc4x3Add2
{
    using Obtevia;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public sealed class IfcCostSchedule : IfcControl
    {

        // INSTANCE ATTRIBUTES
        public readonly Entry<IfcCostScheduleTypeEnum> PredefinedType;
        /// <summary>
        /// A single reference, not a list. ReferencedIfcIds yields it only when Data is Value and
        /// the id is not null, and SameContent compares it by plain Entry equality.
        /// </summary>
        public readonly Entry<IfcId> Status;
        /// <summary>
        /// Treated like Status in every method here, including ToString, where all three references
        /// are written through SelectToIfcString with the database.
        /// </summary>
        public readonly Entry<IfcId> SubmittedOn;
        /// <summary>
        /// The last attribute of the record; the parser reads it from data[9] and ToString writes
        /// it just before the closing bracket.
        /// </summary>
        public readonly Entry<IfcId> UpdateDate;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcCostSchedule;
        }

        /// <summary>
        /// The single entry point for new objects in this class: the hash is worked out from the
        /// arguments, the private constructor fills the fields, and only then is the object added
        /// to database.
        /// </summary>
        public IfcCostSchedule(IfcDatabase database,
            IfcId id,
            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> identification_6,
            Entry<IfcCostScheduleTypeEnum> predefinedType_7,
            Entry<IfcId> status_8,
            Entry<IfcId> submittedOn_9,
            Entry<IfcId> updateDate_10)
            : this(database,
                id,
                 globalId_1,
                 ownerHistory_2,
                 name_3,
                 description_4,
                 objectType_5,
                 identification_6,
                 predefinedType_7,
                 status_8,
                 submittedOn_9,
                 updateDate_10,
                 ComputeContentHash(name_3,
                   description_4,
                   objectType_5,
                   identification_6,
                   predefinedType_7,
                   status_8,
                   submittedOn_9,
                   updateDate_10))
        {
            // Registering comes last so the database never receives a schedule with unset fields
            // or hash.
            AddToDatabase();
        }

        /// <summary>
        /// Receives the finished hash because the static hash call sits in the constructor
        /// initializer, which runs before the base constructor that stores it.
        /// </summary>
        private IfcCostSchedule(IfcDatabase database,
            IfcId id,
            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> identification_6,
            Entry<IfcCostScheduleTypeEnum> predefinedType_7,
            Entry<IfcId> status_8,
            Entry<IfcId> submittedOn_9,
            Entry<IfcId> updateDate_10,
            uint contentHash)
            : base(database,
                id,
                 globalId_1,
                 ownerHistory_2,
                 name_3,
                 description_4,
                 objectType_5,
                 identification_6,
                 contentHash)
        {
            PredefinedType = predefinedType_7;
            Status = status_8;
            SubmittedOn = submittedOn_9;
            UpdateDate = updateDate_10;
        }

        /// <summary>
        /// Throws if db already maps globalId_1 to an id, so this path cannot give one GUID to two
        /// entities. Otherwise the id is one above the current maximum, for example 107 when
        /// MaxIfcId returns 106.
        /// </summary>
        public static IfcCostSchedule Spawn(IfcDatabase db,
            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> identification_6,
            Entry<IfcCostScheduleTypeEnum> predefinedType_7,
            Entry<IfcId> status_8,
            Entry<IfcId> submittedOn_9,
            Entry<IfcId> updateDate_10)
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcCostSchedule.Spawn : database already contains guid " + globalId_1.IfcGuid);

            return new IfcCostSchedule(db,
                new IfcId(1 + db.MaxIfcId()),
                 globalId_1,
                 ownerHistory_2,
                 name_3,
                 description_4,
                 objectType_5,
                 identification_6,
                 predefinedType_7,
                 status_8,
                 submittedOn_9,
                 updateDate_10);
        }

        /// <summary>
        /// Reads data indices 1 to 9, one per attribute after the GUID, which arrives already
        /// parsed. In a short record of 8 items, SubmittedOn and UpdateDate both fall back to "$".
        /// A field that fails is logged, set to a Null entry and clears good, and parsing carries
        /// on.
        /// </summary>
        public static (bool, IfcBase) TryCostScheduleFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            string d;
            var good = true;

            d = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<IfcId> ownerHistory_2))
            {
                good = false;
                Messages.Handle(Messages.Type.Error,
                  "IfcCostSchedule " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            d = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<IfcId> name_3))
            {
                good = false;
                Messages.Handle(Messages.Type.Error,
                  "IfcCostSchedule " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            d = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<IfcId> description_4))
            {
                good = false;
                Messages.Handle(Messages.Type.Error,
                  "IfcCostSchedule " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            d = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<IfcId> objectType_5))
            {
                good = false;
                Messages.Handle(Messages.Type.Error,
                  "IfcCostSchedule " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            d = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<IfcId> identification_6))
            {
                good = false;
                Messages.Handle(Messages.Type.Error,
                  "IfcCostSchedule " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
                identification_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            d = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<IfcCostScheduleTypeEnum> predefinedType_7))
            {
                good = false;
                Messages.Handle(Messages.Type.Error,
                  "IfcCostSchedule " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcCostScheduleTypeEnum> from " + d);
                // The NULL member paired with DataEntry.Null keeps the enum value out of
                // ComputeContentHash, which adds it only when Data is Value.
                predefinedType_7 = new Entry<IfcCostScheduleTypeEnum>(DataEntry.Null, IfcCostScheduleTypeEnum.NULL);
            }

            d = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<IfcId> status_8))
            {
                good = false;
                Messages.Handle(Messages.Type.Error,
                  "IfcCostSchedule " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
                status_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            d = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<IfcId> submittedOn_9))
            {
                good = false;
                Messages.Handle(Messages.Type.Error,
                  "IfcCostSchedule " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
                submittedOn_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            d = 9 < data.Count ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<IfcId> updateDate_10))
            {
                good = false;
                Messages.Handle(Messages.Type.Error,
                  "IfcCostSchedule " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
                // Each reference fallback is a Null entry holding IfcId.Null, which
                // ReferencedIfcIds skips because its Data is not Value.
                updateDate_10 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // Returned even when good is false; the public constructor has already placed the
            // object in database, so the caller must deal with the flag.
            return (good, new IfcCostSchedule(
                database,
                id,
                 globalId_1,
                 ownerHistory_2,
                 name_3,
                 description_4,
                 objectType_5,
                 identification_6,
                 predefinedType_7,
                 status_8,
                 submittedOn_9,
                 updateDate_10));
        }

        /// <summary>
        /// Writes attributes in the order TryCostScheduleFromIfcString reads them, so output can be
        /// parsed back position for position.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(this.IfcId) + "= IFCCOSTSCHEDULE(" + global::ImportIO.ToIfcString(GlobalId) + "," +
               ImportIO.ToIfcString(OwnerHistory) + "," +
               ImportIO.SelectToIfcString(Name, Database) + "," +
               ImportIO.SelectToIfcString(Description, Database) + "," +
               ImportIO.SelectToIfcString(ObjectType, Database) + "," +
               ImportIO.SelectToIfcString(Identification, Database) + "," +
               ImportIO.ToIfcString(PredefinedType) + "," +
               ImportIO.SelectToIfcString(Status, Database) + "," +
               ImportIO.SelectToIfcString(SubmittedOn, Database) + "," +
               ImportIO.SelectToIfcString(UpdateDate, Database) + ");";
        }

        /// <summary>
        /// Yields the base class ids first, then each of the three references that is set and
        /// non-null, which adds at most three ids. An id already yielded by the base is yielded
        /// again.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var item in base.ReferencedIfcIds()) yield return item;

            if (this.Status.Data == DataEntry.Value && false == this.Status.Value.IsNull) yield return Status.Value;

            if (this.SubmittedOn.Data == DataEntry.Value && false == this.SubmittedOn.Value.IsNull) yield return SubmittedOn.Value;

            if (this.UpdateDate.Data == DataEntry.Value && false == this.UpdateDate.Value.IsNull) yield return UpdateDate.Value;

        }

        /// <summary>
        /// Rebuilds this schedule in other, with its own id and each of the seven references
        /// translated through map. GlobalId and PredefinedType are carried over as they are. The
        /// constructor's registration in other is why the new object is not stored.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id_ = SharedExtensions.IfcIdCopy(this.IfcId, map);
            var ownerhistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
            var name_3 = ImportExtensions.IfcIdCopy(Name, map);
            var description_4 = ImportExtensions.IfcIdCopy(Description, map);
            var objectType_5 = ImportExtensions.IfcIdCopy(ObjectType, map);
            var identification_6 = ImportExtensions.IfcIdCopy(Identification, map);
            var status_8 = ImportExtensions.IfcIdCopy(Status, map);
            var submittedOn_9 = ImportExtensions.IfcIdCopy(SubmittedOn, map);
            var updateDate_10 = ImportExtensions.IfcIdCopy(UpdateDate, map);
            new IfcCostSchedule(
                other, id_, GlobalId, ownerhistory_2, name_3, description_4, objectType_5, identification_6, PredefinedType, status_8, submittedOn_9, updateDate_10);
        }

        public override bool SameData(IIfcBase item)
        {
            // SameContent plus GlobalId and OwnerHistory, so a copy under a new GUID has the same
            // content but not the same data.
            return item is null ? false : (item is IfcCostSchedule comp ? (GlobalId == comp.GlobalId && OwnerHistory == comp.OwnerHistory && SameContent(comp)) : false);
        }

        public override bool SameContent(IIfcBase item)
        {
            // Compares the references by Entry equality without visiting the referenced entities.
            // DeepEquals is the test that follows them into each database.
            return item is null ? false : (item is IfcCostSchedule comp ? (Name == comp.Name && Description == comp.Description && ObjectType == comp.ObjectType && Identification == comp.Identification && PredefinedType == comp.PredefinedType && Status == comp.Status && SubmittedOn == comp.SubmittedOn && UpdateDate == comp.UpdateDate) : false);
        }

        /// <summary>
        /// Hashes exactly the attributes SameContent checks, leaving out GlobalId and OwnerHistory.
        /// Each reference goes through ImportIO.Add, and the enum adds a Data byte plus a value
        /// byte only when set.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3,
          Entry<IfcId> description_4,
          Entry<IfcId> objectType_5,
          Entry<IfcId> identification_6,
          Entry<IfcCostScheduleTypeEnum> predefinedType_7,
          Entry<IfcId> status_8,
          Entry<IfcId> submittedOn_9,
          Entry<IfcId> updateDate_10)
        {
            var crc32 = new Crc32();
            ImportIO.Add(crc32, name_3);
            ImportIO.Add(crc32, description_4);
            ImportIO.Add(crc32, objectType_5);
            ImportIO.Add(crc32, identification_6);
            crc32.Add((byte)predefinedType_7.Data);
            if (predefinedType_7.Data == DataEntry.Value) crc32.Add((byte)predefinedType_7.Value);
            ImportIO.Add(crc32, status_8);
            ImportIO.Add(crc32, submittedOn_9);
            ImportIO.Add(crc32, updateDate_10);
            return crc32.Inverse;
        }

        /// <summary>
        /// Returns an empty sequence, naming no entity this schedule is an add-on to.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Feeds attributes in the same order DeepEquals checks them, hashing each reference
        /// through Database rather than by its id. It finishes with the hash of this schedule's own
        /// add-on list, looked up by its id in addOns, or null when the dictionary or key is
        /// missing.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc32 = new Crc32();
            ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, Identification, addOns);
            crc32.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) crc32.Add((byte)PredefinedType.Value);
            ImportDeepComparison.AddDeepHash(crc32, Database, Status, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, SubmittedOn, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, UpdateDate, addOns);
            var thisAddOns = addOns?.TryGetValue(this.IfcId, out var thisFound) == true ? thisFound : null;
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
            return crc32.Inverse;
        }

        /// <summary>
        /// Stops at the first attribute that differs. References resolve in each item's own
        /// database, so schedules from two different IfcDatabase instances can be matched, and
        /// PredefinedType is compared as a plain value.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null) return false;
            if (!(item is IfcCostSchedule comp)) return false;

            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, comp.Database, comp.Name, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, comp.Database, comp.Description, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, comp.Database, comp.ObjectType, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Identification, thisAddOns, comp.Database, comp.Identification, itemAddOns))
                return false;
            if (PredefinedType != comp.PredefinedType) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Status, thisAddOns, comp.Database, comp.Status, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, SubmittedOn, thisAddOns, comp.Database, comp.SubmittedOn, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, UpdateDate, thisAddOns, comp.Database, comp.UpdateDate, itemAddOns))
                return false;
            // The add-on lists are found per side, each by its own id in its own dictionary,
            // before the final comparison of the two lists.
            var thisAddOns_ = thisAddOns?.TryGetValue(this.IfcId, out var thisFound) == true ? thisFound : null;
            var compAddon_ = itemAddOns?.TryGetValue(comp.IfcId, out var compFound) == true ? compFound : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOns_, thisAddOns, comp.Database, compAddon_, itemAddOns, true);
        }
    }
}
