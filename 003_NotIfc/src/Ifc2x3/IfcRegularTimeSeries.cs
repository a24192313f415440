/*
 * Holds one regular time series record: the eight inherited attributes go to the base constructor,
 * while the time step and the list of value references are stored here. Every entity carries a
 * CRC32 content hash computed from all ten attributes before construction. The public constructor
 * and the parser register the entity under a given id. Spawn first looks for an entity with equal
 * content and reuses the one with the lowest id, or registers a new one under the next free id.
 * ToString writes the attributes in the same order the parser reads them. SameContent,
 * ComputeContentHash, DeepHash and DeepEquals give shallow and deep comparison, with the deep
 * forms following references and add-on lists.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// The regular time series represents a time series where the values are
    /// determined in multiple of the increment of the timestep.
    /// </summary>
    public sealed class IfcRegularTimeSeries : IfcTimeSeries
    {
        /// <summary>
        /// The time step of values within the series.
        /// </summary>
        public readonly Entry<double> TimeStep;
        /// <summary>
        /// Values are the list of values each time step.
        /// </summary>
        public readonly Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> Values;
        /// <summary>
        /// Each instance reports this fixed class identifier, so shared database code can tell the
        /// entity kind without type tests.
        /// </summary>
        public override IfcClassId ClassId() => IfcClassId.IfcRegularTimeSeries;

        /// <summary>
        /// Construct without checking for duplicates.  For internal use.
        /// </summary>
        public IfcRegularTimeSeries(IfcDatabase database, IfcId id, 
                 

                Entry<IfcId> name_1,
              Entry<IfcId> description_2,
              Entry<IfcId> startTime_3,
              Entry<IfcId> endTime_4,
              Entry<IfcTimeSeriesDataTypeEnum> timeSeriesDataType_5,
              Entry<IfcDataOriginEnum> dataOrigin_6,
              Entry<IfcId> userDefinedDataOrigin_7,
              Entry<IfcId> unit_8,
              Entry<double> timeStep_9,
              Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> values_10) : this(database, id, name_1, description_2, startTime_3, endTime_4, timeSeriesDataType_5, dataOrigin_6, userDefinedDataOrigin_7, unit_8, timeStep_9, values_10, ComputeContentHash(name_1, description_2, startTime_3, endTime_4, timeSeriesDataType_5, dataOrigin_6, userDefinedDataOrigin_7, unit_8, timeStep_9, values_10))
        {
            // Registration happens only here, after the private constructor has stored every
            // attribute and the hash; constructing through this overload is what places the entity
            // in the database.
            AddToDatabase();
        }
        /// <summary>
        /// This overload takes a precomputed hash and never registers, which lets Spawn build a
        /// lookup probe with a null database and reuse one hash for both the probe and the stored
        /// entity.
        /// </summary>
        private IfcRegularTimeSeries(IfcDatabase database, IfcId id, 
                 
             
              Entry<IfcId> name_1,
              Entry<IfcId> description_2,
              Entry<IfcId> startTime_3,
              Entry<IfcId> endTime_4,
              Entry<IfcTimeSeriesDataTypeEnum> timeSeriesDataType_5,
              Entry<IfcDataOriginEnum> dataOrigin_6,
              Entry<IfcId> userDefinedDataOrigin_7,
              Entry<IfcId> unit_8,
              Entry<double> timeStep_9,
              Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> values_10,
              uint contentHash) : base(database, id, name_1, description_2, startTime_3, endTime_4, timeSeriesDataType_5, dataOrigin_6, userDefinedDataOrigin_7, unit_8, contentHash)
        {
            // The hash passed to the base constructor was computed from these two values too, so
            // it covers TimeStep and Values even though the base constructor never receives them.
            TimeStep = timeStep_9;
            Values = values_10;
        }
        /// <summary>
        /// In parallel this may fail to find existing duplicate entities, which will then be created.
        /// Use Database.Cleanup() after parallel computations to remove duplicates. 
        /// </summary>
        public static IfcRegularTimeSeries Spawn(IfcDatabase db, 
                 
           
              Entry<IfcId> name_1,
              Entry<IfcId> description_2,
              Entry<IfcId> startTime_3,
              Entry<IfcId> endTime_4,
              Entry<IfcTimeSeriesDataTypeEnum> timeSeriesDataType_5,
              Entry<IfcDataOriginEnum> dataOrigin_6,
              Entry<IfcId> userDefinedDataOrigin_7,
              Entry<IfcId> unit_8,
              Entry<double> timeStep_9,
              Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> values_10)
        {
            // The hash is computed once and shared by the probe and any newly created entity, so
            // both carry the same value.
            var ch = ComputeContentHash(name_1, description_2, startTime_3, endTime_4, timeSeriesDataType_5, dataOrigin_6, userDefinedDataOrigin_7, unit_8, timeStep_9, values_10);
            // The probe has a null database and IfcId.Null and is never registered; it serves only
            // as the key for the content lookup, and a null result means no equal entity exists.
            var equalIds = db.ExistingIfcId(new IfcRegularTimeSeries(null, IfcId.Null, name_1, description_2, startTime_3, endTime_4, timeSeriesDataType_5, dataOrigin_6, userDefinedDataOrigin_7, unit_8, timeStep_9, values_10, ch));
            if (equalIds is not null)
            {
                // When several entities match, the smallest numeric Id wins; for example, with
                // matches #12 and #7, entity #7 is returned.
                return (IfcRegularTimeSeries)db.GetObject(new IfcId(equalIds.Select(x => x.Id).Min()));
            }
            // The new id is one above the database's current maximum; for example, a maximum of 41
            // gives #42.
            var e = new IfcRegularTimeSeries(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, startTime_3, endTime_4, timeSeriesDataType_5, dataOrigin_6, userDefinedDataOrigin_7, unit_8, timeStep_9, values_10, ch);
            // The private constructor does not register, so the new entity is added to the
            // database explicitly here.
            e.AddToDatabase();
            return e;
        }


        /// <summary>
        /// Reads the attribute strings by position. A field that fails to parse does not stop
        /// parsing: it is reported as an error, replaced by a Null entry and clears the success
        /// flag. The caller therefore always receives an entity, and that entity is registered
        /// under the given id even when success is false.
        /// </summary>
        public static (bool success, IfcBase entity) TryRegularTimeSeriesFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            string dataStr;
            bool success = true;
            // A missing trailing position is read as "$", the STEP marker for an unset attribute;
            // for example, a list of eight strings makes positions 8 and 9 read "$" rather than
            // index past the end.
            dataStr = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(dataStr, out Entry<IfcId> name_1))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcRegularTimeSeries " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataStr);
                name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataStr = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(dataStr, out Entry<IfcId> description_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcRegularTimeSeries " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataStr);
                description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataStr = 2 < data.Count ? data[2] : "$";
            // Select-typed attributes are parsed with access to the database, unlike the plain
            // reference fields before them.
            if (!ImportIO.TrySelectFromIfcString(dataStr, database, out Entry<IfcId> startTime_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcRegularTimeSeries " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + dataStr);
                startTime_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataStr = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TrySelectFromIfcString(dataStr, database, out Entry<IfcId> endTime_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcRegularTimeSeries " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + dataStr);
                endTime_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataStr = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(dataStr, out Entry<IfcTimeSeriesDataTypeEnum> timeSeriesDataType_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcRegularTimeSeries " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcTimeSeriesDataTypeEnum> from " + dataStr);
                timeSeriesDataType_5 = new Entry<IfcTimeSeriesDataTypeEnum>(DataEntry.Null, IfcTimeSeriesDataTypeEnum.NULL);
            }
            dataStr = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(dataStr, out Entry<IfcDataOriginEnum> dataOrigin_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcRegularTimeSeries " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcDataOriginEnum> from " + dataStr);
                dataOrigin_6 = new Entry<IfcDataOriginEnum>(DataEntry.Null, IfcDataOriginEnum.NULL);
            }
            dataStr = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(dataStr, out Entry<IfcId> userDefinedDataOrigin_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcRegularTimeSeries " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataStr);
                userDefinedDataOrigin_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataStr = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TrySelectFromIfcString(dataStr, database, out Entry<IfcId> unit_8))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcRegularTimeSeries " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + dataStr);
                unit_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataStr = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(dataStr, out Entry<double> timeStep_9))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcRegularTimeSeries " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + dataStr);
                // The fallback is a Null entry whose stored number is 0.
                timeStep_9 = new Entry<double>(DataEntry.Null, 0);
            }
            dataStr = 9 < data.Count ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(dataStr, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> values_10))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcRegularTimeSeries " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + dataStr);
                // The fallback Null entry holds an empty id collection instead of a null
                // reference.
                values_10 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            // The public constructor computes the content hash and registers the entity under the
            // parsed id.
            return (success, new IfcRegularTimeSeries(database,id,name_1,description_2,startTime_3,endTime_4,timeSeriesDataType_5,dataOrigin_6,userDefinedDataOrigin_7,unit_8,timeStep_9,values_10));
        }

        public override string ToString()
        {
            // The attributes are written comma-separated in the same positional order the parser
            // expects, and the record closes with ");".
            return ImportIO.ToIfcString(IfcId) + "= IFCREGULARTIMESERIES(" + 
             
     
              ImportIO.SelectToIfcString(Name, Database) + "," +
              ImportIO.SelectToIfcString(Description, Database) + "," +
              ImportIO.SelectToIfcString(StartTime, Database) + "," +
              ImportIO.SelectToIfcString(EndTime, Database) + "," +
              ImportIO.ToIfcString(TimeSeriesDataType) + "," +
              ImportIO.ToIfcString(DataOrigin) + "," +
              ImportIO.SelectToIfcString(UserDefinedDataOrigin, Database) + "," +
              ImportIO.SelectToIfcString(Unit, Database) + "," +
              ImportIO.ToIfcString(TimeStep) + "," +
              ImportIO.ToIfcString(Values) + ");";

        }
        /// <summary>
        /// Returned IfcIds are not checked for nullity or duplicates.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Ids from the inherited attributes come first, then the non-null ids in Values, and
            // only when Values holds a value with a non-null collection; for example, [#5, null,
            // #9] yields #5 and #9.
            foreach (var id in base.ReferencedIfcIds()) yield return id;
            if (Values.Data == DataEntry.Value && !(Values.Value is null))
                foreach (var id in Values.Value.Where(id => !id.IsNull)) yield return id;
        }

        /// <summary>
        /// Builds an equivalent entity in the other database, with every reference renumbered
        /// through the map.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The entity's own id and every reference-bearing field are translated through the
            // map, while the two enum fields and TimeStep are passed unchanged.
            var iei_ = this.IfcId.IfcIdCopy(map);
            var name_1_ = Name.IfcIdCopy(map);
            var description_2_ = Description.IfcIdCopy(map);
            var startTime_3_ = StartTime.IfcIdCopy(map);
            var endTime_4_ = EndTime.IfcIdCopy(map);
            var userDefinedDataOrigin_7_ = UserDefinedDataOrigin.IfcIdCopy(map);
            var unit_8_ = Unit.IfcIdCopy(map);
            var values_10_ = Values.IfcIdCopy(map);
            // The new object is not kept, because construction through the public constructor
            // already registers it in the other database.
            new IfcRegularTimeSeries(other, iei_, name_1_, description_2_, startTime_3_, endTime_4_, TimeSeriesDataType, DataOrigin, userDefinedDataOrigin_7_, unit_8_, TimeStep, values_10_);
        }

        /// <summary>
        /// Is this entity the same as another entity.  Ignores IfcId and other instance variables that may be different from instance to instance.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            // Shallow data equality is the same test as content equality for this type.
            return SameContent(item);
        }
        /// <summary>
        /// Has this entity got the same data as another entity.  Ignores IfcId and other instance variables that may be different from instance to instance.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            // Each nested test must pass to reach the final one, and the first mismatch falls
            // through to the false result; TimeStep is compared with == on the entry.
            if (item is not null)
                if (item is IfcRegularTimeSeries other)
                    if (Name == other.Name)
                        if (Description == other.Description)
                            if (StartTime == other.StartTime)
                                if (EndTime == other.EndTime)
                                    if (TimeSeriesDataType == other.TimeSeriesDataType)
                                        if (DataOrigin == other.DataOrigin)
                                            if (UserDefinedDataOrigin == other.UserDefinedDataOrigin)
                                                if (Unit == other.Unit)
                                                    if (TimeStep == other.TimeStep)
                                                    {
                                                        // Values is compared by collection content rather
                                                        // than with the entry operator used for the other
                                                        // fields.
                                                        return Values.ContentEquals(other.Values);
                                                    }
            return false;
        }
        /// <summary>
        /// The hash order and the handling of each field here must stay in step with the
        /// constructors and Spawn, because the stored hash is computed only through this method.
        /// </summary>
        private static uint ComputeContentHash(
                Entry<IfcId> name_1,
              Entry<IfcId> description_2,
              Entry<IfcId> startTime_3,
              Entry<IfcId> endTime_4,
              Entry<IfcTimeSeriesDataTypeEnum> timeSeriesDataType_5,
              Entry<IfcDataOriginEnum> dataOrigin_6,
              Entry<IfcId> userDefinedDataOrigin_7,
              Entry<IfcId> unit_8,
              Entry<double> timeStep_9,
              Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> values_10)
        {
            var c = new Crc32();
            ImportIO.Add(c, name_1);
            ImportIO.Add(c, description_2);
            ImportIO.Add(c, startTime_3);
            ImportIO.Add(c, endTime_4);
            // An enum entry adds its state byte, and adds its value byte only when the state is
            // Value, so two Null entries hash alike whatever value they store.
            c.Add((byte)timeSeriesDataType_5.Data);
            if (timeSeriesDataType_5.Data == DataEntry.Value) c.Add((byte)timeSeriesDataType_5.Value);
            c.Add((byte)dataOrigin_6.Data);
            if (dataOrigin_6.Data == DataEntry.Value) c.Add((byte)dataOrigin_6.Value);
            ImportIO.Add(c, userDefinedDataOrigin_7);
            ImportIO.Add(c, unit_8);
            ImportIO.Add(c, timeStep_9);
            // The value list is added through the collection overload in ImportExtensions rather
            // than ImportIO.
            ImportExtensions.Add(c, values_10);
            // The inverse of the running CRC becomes the stored content hash.
            return c.Inverse;
        }

        /// <summary>
        /// An empty sequence means this entity is listed as an add-on to no other entity.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
        /// <summary>
        /// Hash of the variables in this entity also referenced entities that appear only as AddOns.  Used for deep comparison.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // Unlike ComputeContentHash, each reference field is hashed through AddDeepHash with
            // the add-on map, so the hash follows the referenced content rather than raw ids,
            // while enums and TimeStep are hashed directly.
            var c = new Crc32();
            ImportDeepComparison.AddDeepHash(c, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(c, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(c, Database, StartTime, addOns);
            ImportDeepComparison.AddDeepHash(c, Database, EndTime, addOns);
            c.Add((byte)TimeSeriesDataType.Data);
            if (TimeSeriesDataType.Data == DataEntry.Value) c.Add((byte)TimeSeriesDataType.Value);
            c.Add((byte)DataOrigin.Data);
            if (DataOrigin.Data == DataEntry.Value) c.Add((byte)DataOrigin.Value);
            ImportDeepComparison.AddDeepHash(c, Database, UserDefinedDataOrigin, addOns);
            ImportDeepComparison.AddDeepHash(c, Database, Unit, addOns);
            ImportIO.Add(c, TimeStep);
            ImportDeepComparison.AddDeepHash(c, Database, Values, addOns);
            // ad1 is this entity's own add-on list, or null when the map is null or has no entry
            // for this id.
            List<IfcId> ad1; List<IfcId> ad2; ad1 = addOns is not null && addOns.TryGetValue(IfcId, out ad2) ? ad2 : null;
            // The hash of the add-on set is folded in, so two entities with equal fields but
            // different add-ons hash differently.
            c.Add(SharedDeepComparison.DeepHashExpressSet(Database, ad1, addOns, true));
            return c.Inverse;
        }
        /// <summary>
        /// Is this entity the same as another entity.  Ignores IfcId and other instance variables that may be different from instance to instance.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // The comparison mirrors DeepHash field by field; each side is resolved through its
            // own database and add-on map, so entities from different databases can compare equal.
            if (item is null) return false; if (!(item is IfcRegularTimeSeries i)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, i.Database, i.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, i.Database, i.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, StartTime, thisAddOns, i.Database, i.StartTime, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, EndTime, thisAddOns, i.Database, i.EndTime, itemAddOns)) return false;
            // Enum fields and TimeStep are compared directly by entry, as in DeepHash, while
            // reference fields go through the deep comparison.
            if (TimeSeriesDataType != i.TimeSeriesDataType) return false;
            if (DataOrigin != i.DataOrigin) return false;
            if (!ImportDeepComparison.DeepEquals(Database, UserDefinedDataOrigin, thisAddOns, i.Database, i.UserDefinedDataOrigin, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Unit, thisAddOns, i.Database, i.Unit, itemAddOns)) return false;
            if (TimeStep != i.TimeStep) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Values, thisAddOns, i.Database, i.Values, itemAddOns)) return false;
            // The add-on lists for both sides are looked up by each entity's own id, with null
            // standing for a missing map or entry.
            List<IfcId> ad1; List<IfcId> ad2; ad1 = thisAddOns is not null && thisAddOns.TryGetValue(IfcId, out ad2) ? ad2 : null;
            List<IfcId> ad3; List<IfcId> ad4; ad3 = itemAddOns is not null && itemAddOns.TryGetValue(i.IfcId, out ad4) ? ad4 : null;
            // The result rests on the add-on sets alone, because every field test above has
            // already passed.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, ad1, thisAddOns, i.Database, ad3, itemAddOns, true);
        }
    }

}
