/*
 * Represents a recurrence pattern entity inside an IfcDatabase. It holds a recurrence type, three
 * integer lists, three integer counts and a list of references to time period entities. Instances
 * come from the registering public constructor or from Spawn, which reuses the lowest id whose
 * stored instance has equal content. The importer reads eight positional attributes, and ToString
 * writes them back in the same order. The integer lists are compared and hashed with set-style
 * helpers, while TimePeriods is the only field holding ids, so it alone is remapped on copy,
 * reported as references and followed through the database in DeepHash and DeepEquals.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcRecurrencePattern : IfcBase
    {
        /// <summary>
        /// Hashed as the Data state byte, followed by the enum value byte only when a value is
        /// present.
        /// </summary>
        public readonly Entry<IfcRecurrenceTypeEnum> RecurrenceType;
        /// <summary>
        /// Like WeekdayComponent and MonthComponent, this list is compared with
        /// ContentEqualsExpressSet and hashed with AddExpressSet, so equality and hashing use
        /// matching set helpers.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<int>> DayComponent;
        public readonly Entry<ReadOnlyCollection<int>> WeekdayComponent;
        public readonly Entry<ReadOnlyCollection<int>> MonthComponent;
        public readonly Entry<int> Position;
        public readonly Entry<int> Interval;
        public readonly Entry<int> Occurrences;
        /// <summary>
        /// Ids of referenced entities, and the only field that AddCopyTo remaps and
        /// ReferencedIfcIds reports.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> TimePeriods;

        public override IfcClassId ClassId() { return IfcClassId.IfcRecurrencePattern; }
        /// <summary>
        /// Hashes the arguments before base construction and then registers the instance, so
        /// objects from the importer and from AddCopyTo are added to the given database.
        /// </summary>
        public IfcRecurrencePattern(IfcDatabase database,IfcId id,Entry<IfcRecurrenceTypeEnum> recurrenceType_1,Entry<ReadOnlyCollection<int>> dayComponent_2,Entry<ReadOnlyCollection<int>> weekdayComponent_3,Entry<ReadOnlyCollection<int>> monthComponent_4,Entry<int> position_5,Entry<int> interval_6,Entry<int> occurrences_7,Entry<ReadOnlyCollection<IfcId>> timePeriods_8)
            : this(database, id,recurrenceType_1,dayComponent_2,weekdayComponent_3,monthComponent_4,position_5,interval_6,occurrences_7,timePeriods_8,ComputeContentHash(recurrenceType_1,dayComponent_2,weekdayComponent_3,monthComponent_4,position_5,interval_6,occurrences_7,timePeriods_8))
        {
            AddToDatabase();
        }
        /// <summary>
        /// Assigns fields only and leaves registration to the caller, which lets Spawn build an
        /// unregistered probe and register the final instance itself.
        /// </summary>
        IfcRecurrencePattern(IfcDatabase database, IfcId id, Entry<IfcRecurrenceTypeEnum> recurrenceType_1, Entry<ReadOnlyCollection<int>> dayComponent_2, Entry<ReadOnlyCollection<int>> weekdayComponent_3, Entry<ReadOnlyCollection<int>> monthComponent_4, Entry<int> position_5, Entry<int> interval_6, Entry<int> occurrences_7, Entry<ReadOnlyCollection<IfcId>> timePeriods_8,uint contentHash)
            : base(database,id,contentHash)
        {
            RecurrenceType = recurrenceType_1;
            DayComponent = dayComponent_2;
            WeekdayComponent = weekdayComponent_3;
            MonthComponent = monthComponent_4;
            Position = position_5;
            Interval = interval_6;
            Occurrences = occurrences_7;
            TimePeriods = timePeriods_8;
        }

        /** \brief       Returns a new or an existing instance of IfcRecurrencePattern.
             If an existing instance in the database has the same content, that instance is returned.
             Otherwise, the created instance is part of the database.
        */
        public static IfcRecurrencePattern Spawn(IfcDatabase db, Entry<IfcRecurrenceTypeEnum> recurrenceType_1, Entry<ReadOnlyCollection<int>> dayComponent_2, Entry<ReadOnlyCollection<int>> weekdayComponent_3, Entry<ReadOnlyCollection<int>> monthComponent_4, Entry<int> position_5, Entry<int> interval_6, Entry<int> occurrences_7, Entry<ReadOnlyCollection<IfcId>> timePeriods_8)
        {
            var hash = ComputeContentHash(recurrenceType_1,dayComponent_2,weekdayComponent_3,monthComponent_4,position_5,interval_6,occurrences_7,timePeriods_8);
            // A detached probe with no database and a null id, used only for the content lookup.
            var tmp = new IfcRecurrencePattern(null,IfcId.Null,recurrenceType_1,dayComponent_2,weekdayComponent_3,monthComponent_4,position_5,interval_6,occurrences_7,timePeriods_8, hash);
            var best = db.ExistingIfcId(tmp);
        
            // Among several matching instances the smallest id is returned, for example #3 out of
            // #3 and #9.
            if (best != null) return (IfcRecurrencePattern)db.GetObject(new IfcId(best.Select(x=>x.Id).Min()));
        
            // Takes the id after the current maximum, and the private constructor is followed by
            // an explicit AddToDatabase.
            var strip = new IfcRecurrencePattern(db,new IfcId(db.MaxIfcId()+1),recurrenceType_1,dayComponent_2,weekdayComponent_3,monthComponent_4,position_5,interval_6,occurrences_7,timePeriods_8, hash);
            strip.AddToDatabase();
            return strip;
        }
    
        public static (bool, IfcBase) TryRecurrencePatternFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data)
        {
            string txt;
            var success = true;
            // Missing trailing attributes are read as "$", so a short data list produces unset
            // entries rather than an index error.
            txt = (0 < data.Count ? data[0] : "$");
            if (!ImportIO.TryFromIfcString(txt,out Entry<IfcRecurrenceTypeEnum> recurrenceType_1))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcRecurrencePattern {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4x3Add2.IfcRecurrenceTypeEnum> from {txt}");
                // On failure the error is logged, success is cleared and the entry becomes Null
                // carrying the NULL enum member; parsing then goes on with the next attribute.
                recurrenceType_1 = new Entry<IfcRecurrenceTypeEnum>(DataEntry.Null,IfcRecurrenceTypeEnum.NULL);
            }
            txt = (1 < data.Count ? data[1] : "$");
            if (!ImportIO.TryFromIfcString(txt,out Entry<ReadOnlyCollection<int>> dayComponent_2))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcRecurrencePattern {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<int>> from {txt}");
                // List fallbacks use the shared empty collections rather than null, so a Null list
                // entry still carries a non-null Value.
                dayComponent_2 = new Entry<ReadOnlyCollection<int>>(DataEntry.Null,ImportIO.EmptyInt32Collection);
            }
            txt = (2 < data.Count ? data[2] : "$");
            if (!ImportIO.TryFromIfcString(txt,out Entry<ReadOnlyCollection<int>> weekdayComponent_3))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcRecurrencePattern {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<int>> from {txt}");
                weekdayComponent_3 = new Entry<ReadOnlyCollection<int>>(DataEntry.Null,ImportIO.EmptyInt32Collection);
            }
            txt = (3 < data.Count ? data[3] : "$");
            if (!ImportIO.TryFromIfcString(txt,out Entry<ReadOnlyCollection<int>> monthComponent_4))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcRecurrencePattern {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<int>> from {txt}");
                monthComponent_4 = new Entry<ReadOnlyCollection<int>>(DataEntry.Null,ImportIO.EmptyInt32Collection);
            }
            txt = (4 < data.Count ? data[4] : "$");
            if (!ImportIO.TryFromIfcString(txt,out Entry<int> position_5))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcRecurrencePattern {ImportIO.ToIfcString(id)} : Cannot parse Entry<int> from {txt}");
                position_5 = new Entry<int>(DataEntry.Null,0);
            }
            txt = (5 < data.Count ? data[5] : "$");
            if (!ImportIO.TryFromIfcString(txt,out Entry<int> interval_6))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcRecurrencePattern {ImportIO.ToIfcString(id)} : Cannot parse Entry<int> from {txt}");
                interval_6 = new Entry<int>(DataEntry.Null,0);
            }
            txt = (6 < data.Count ? data[6] : "$");
            if (!ImportIO.TryFromIfcString(txt,out Entry<int> occurrences_7))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcRecurrencePattern {ImportIO.ToIfcString(id)} : Cannot parse Entry<int> from {txt}");
                occurrences_7 = new Entry<int>(DataEntry.Null,0);
            }
            txt = (7 < data.Count ? data[7] : "$");
            if (!ImportIO.TryFromIfcString(txt,out Entry<ReadOnlyCollection<IfcId>> timePeriods_8))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcRecurrencePattern {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {txt}");
                timePeriods_8 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null,ImportIO.EmptyIfcIdCollection);
            }
            // The instance is built and registered even when a field failed, so a false flag still
            // leaves an object in the database under the id taken from the file.
            return (success, new IfcRecurrencePattern(database,id,recurrenceType_1,dayComponent_2,weekdayComponent_3,monthComponent_4,position_5,interval_6,occurrences_7,timePeriods_8));
        }
    
        public override string ToString()
        {
            // Writes the eight attributes in the same index order in which the importer reads them
            // from data.
            return ImportIO.ToIfcString(IfcId) + 
                "= IFCRECURRENCEPATTERN(" + 
                ImportIO.ToIfcString(RecurrenceType) + "," + 
                ImportIO.ToIfcString(DayComponent) + "," + 
                ImportIO.ToIfcString(WeekdayComponent) + "," + 
                ImportIO.ToIfcString(MonthComponent) + "," + 
                ImportIO.ToIfcString(Position) + "," + 
                ImportIO.ToIfcString(Interval) + "," + 
                ImportIO.ToIfcString(Occurrences) + "," + 
                ImportIO.ToIfcString(TimePeriods) + ");";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Yields each non-null id in list order and keeps repeats, so a list of #5, a null id
            // and #5 yields #5 twice; an unset entry or a null list yields nothing.
            if (TimePeriods.Data==DataEntry.Value && TimePeriods.Value!=null) foreach (var id in TimePeriods.Value.Where(id => !id.IsNull)) yield return id;
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Only the own id and TimePeriods are mapped through the map; the enum, integer lists
            // and counts are passed to the new instance as they are.
            var id = this.IfcId.IfcIdCopy(map);
            var aTimePeriods_8 = TimePeriods.IfcIdCopy(map);
            new IfcRecurrencePattern(other, 
                id, 
                RecurrenceType, 
                DayComponent, 
                WeekdayComponent, 
                MonthComponent, 
                Position, 
                Interval, 
                Occurrences, 
                aTimePeriods_8);
        }
    
        public override bool SameData(IIfcBase item) { return SameContent(item); }
        /// <summary>
        /// Shallow equality over all eight fields; TimePeriods is compared as a list of ids, not by
        /// the content of the referenced entities.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item==null) return false;
            IfcRecurrencePattern it = item as IfcRecurrencePattern;
            if (it==null) return false;
            if (RecurrenceType != it.RecurrenceType) return false;
            if (!DayComponent.ContentEqualsExpressSet(it.DayComponent)) return false;
            if (!WeekdayComponent.ContentEqualsExpressSet(it.WeekdayComponent)) return false;
            if (!MonthComponent.ContentEqualsExpressSet(it.MonthComponent)) return false;
            if (Position != it.Position) return false;
            if (Interval != it.Interval) return false;
            if (Occurrences != it.Occurrences) return false;
            // ContentEquals here, unlike the set helper used for the integer lists, pairs with the
            // plain Add used for timePeriods_8 in ComputeContentHash.
            return TimePeriods.ContentEquals(it.TimePeriods);
        }
    
        static uint ComputeContentHash(Entry<IfcRecurrenceTypeEnum> recurrenceType_1,
            Entry<ReadOnlyCollection<int>> dayComponent_2,
            Entry<ReadOnlyCollection<int>> weekdayComponent_3,
            Entry<ReadOnlyCollection<int>> monthComponent_4,
            Entry<int> position_5,
            Entry<int> interval_6,
            Entry<int> occurrences_7,
            Entry<ReadOnlyCollection<IfcId>> timePeriods_8)
        {
            var h = new Obtevia.Crc32();

            // Because the enum byte is added only when a value is present, a Null entry
            // contributes just its Data byte, whatever placeholder enum it carries.
            h.Add((byte)recurrenceType_1.Data);
            if (recurrenceType_1.Data==DataEntry.Value) h.Add((byte)recurrenceType_1.Value);
            // The set helper for the integer lists pairs with ContentEqualsExpressSet in
            // SameContent, so equal content gives equal hashes when Spawn searches for duplicates.
            h.AddExpressSet(dayComponent_2);
            h.AddExpressSet(weekdayComponent_3);
            h.AddExpressSet(monthComponent_4);
            h.Add(position_5);
            h.Add(interval_6);
            h.Add(occurrences_7);
            h.Add(timePeriods_8);
            return h.Inverse;
        }

        /// <summary>
        /// Returns no ids, so this entity is not an add-on of any other.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var h = new Obtevia.Crc32();

            // Follows the same steps as ComputeContentHash for every field except TimePeriods.
            h.Add((byte)RecurrenceType.Data);
            if (RecurrenceType.Data==DataEntry.Value) h.Add((byte)RecurrenceType.Value);
            h.AddExpressSet(DayComponent);
            h.AddExpressSet(WeekdayComponent);
            h.AddExpressSet(MonthComponent);
            h.Add(Position);
            h.Add(Interval);
            h.Add(Occurrences);
            // TimePeriods is hashed through the database with the add-on map rather than as raw
            // ids, in step with the Database.DeepEquals call in DeepEquals.
            h.AddDeepHash(Database,TimePeriods,addOns);

            // Add-ons are found by this instance's id; a null map or a missing key passes null,
            // and the hash of that set is added last.
            var addOnIds = (addOns!=null && addOns.TryGetValue(IfcId, out var addOn)) ? addOn : null;
            h.Add(Database.DeepHashExpressSet(addOnIds, addOns,true));
            return h.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            var it = item as IfcRecurrencePattern;
            if (it == null) return false;
            // The non-reference fields use the same checks as SameContent and run before the
            // reference comparison.
            if (RecurrenceType != it.RecurrenceType) return false;
            if (!DayComponent.ContentEqualsExpressSet(it.DayComponent)) return false;
            if (!WeekdayComponent.ContentEqualsExpressSet(it.WeekdayComponent)) return false;
            if (!MonthComponent.ContentEqualsExpressSet(it.MonthComponent)) return false;
            if (Position != it.Position) return false;
            if (Interval != it.Interval) return false;
            if (Occurrences != it.Occurrences) return false;
            // Each side's TimePeriods is resolved in its own database with its own add-on map, so
            // the two instances may come from different databases.
            if (!Database.DeepEquals(TimePeriods,thisAddOns,it.Database,it.TimePeriods,itemAddOns)) return false;

            // Add-on lists are looked up separately under each instance's own id and are compared
            // last with DeepEqualsExpressSet.
            var addOn = (thisAddOns!=null && thisAddOns.TryGetValue(IfcId, out var thisAddOn)) ? thisAddOn : null;
            var itemAddOn = (itemAddOns!=null && itemAddOns.TryGetValue(it.IfcId, out var itAddOn)) ? itAddOn : null;
            return Database.DeepEqualsExpressSet(addOn, thisAddOns,it.Database,itemAddOn, itemAddOns,true);
        }
    }
}
