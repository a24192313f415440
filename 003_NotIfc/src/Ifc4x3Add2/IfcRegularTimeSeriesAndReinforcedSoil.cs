/*
 * Defines two entity classes, a regular time series and a reinforced soil element, each bound to
 * an IfcDatabase. Each converts between a positional exchange-format record and typed fields,
 * registers itself in its database, and copies itself into another database through an id map.
 * Each also compares itself with other instances at three depths: direct field equality, a CRC
 * over field contents, and a deep hash or comparison that follows referenced ids and add-on sets.
 * The public constructors add the new instance to the database, while the private ones take a
 * precomputed content hash and do not, so they can build probe objects or defer registration.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using Obtevia;
using static NotIfc.ImportIO;
using static NotIfc.SharedExtensions;
using static NotIfc.ImportExtensions;

namespace NotIfc.Ifc4x3Add2
{
  /// <summary>
  /// Subtype of IfcTimeSeries.
  /// </summary>
  public sealed class IfcRegularTimeSeries : IfcTimeSeries
  {
    /// <summary>
    /// Interval between consecutive values, written as a plain double with no id lookup, so copy
    /// and deep comparison use it unchanged.
    /// </summary>
    public readonly Entry<double> TimeStep;
    /// <summary>
    /// Ids of the value records, kept in order, since the content hash and ContentEquals work on
    /// the whole collection.
    /// </summary>
    public readonly Entry<ReadOnlyCollection<IfcId>> Values;
    public override IfcClassId ClassId() { return IfcClassId.IfcRegularTimeSeries; }
    /// <summary>
    /// Computes the content hash from all ten fields, delegates to the private constructor, then
    /// registers the instance, so every object built through this overload is already in the
    /// database when it returns.
    /// </summary>
    public IfcRegularTimeSeries(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> startTime_3, Entry<IfcId> endTime_4, Entry<IfcTimeSeriesDataTypeEnum> timeSeriesDataType_5, Entry<IfcDataOriginEnum> dataOrigin_6, Entry<IfcId> userDefinedDataOrigin_7, Entry<IfcId> unit_8, Entry<double> timeStep_9, Entry<ReadOnlyCollection<IfcId>> values_10) : this(database, id, name_1, description_2, startTime_3, endTime_4, timeSeriesDataType_5, dataOrigin_6, userDefinedDataOrigin_7, unit_8, timeStep_9, values_10, ComputeContentHash(            name_1,  description_2,  startTime_3,  endTime_4,  timeSeriesDataType_5,  dataOrigin_6,  userDefinedDataOrigin_7,  unit_8,  timeStep_9,  values_10)) { AddToDatabase(); }
    /// <summary>
    /// Stores the fields and passes the precomputed hash to the base, without registering; Spawn
    /// uses it both for an unregistered probe and for a new instance it adds itself.
    /// </summary>
    IfcRegularTimeSeries(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> startTime_3, Entry<IfcId> endTime_4, Entry<IfcTimeSeriesDataTypeEnum> timeSeriesDataType_5, Entry<IfcDataOriginEnum> dataOrigin_6, Entry<IfcId> userDefinedDataOrigin_7, Entry<IfcId> unit_8, Entry<double> timeStep_9, Entry<ReadOnlyCollection<IfcId>> values_10, UInt32 contentHash) : base(database, id, name_1, description_2, startTime_3, endTime_4, timeSeriesDataType_5, dataOrigin_6, userDefinedDataOrigin_7, unit_8, contentHash) { TimeStep = timeStep_9; Values = values_10; }

    /// <summary>
    /// Spawn IfcRegularTimeSeries with automatic Id
    /// </summary>
    public static IfcRegularTimeSeries Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> startTime_3, Entry<IfcId> endTime_4, Entry<IfcTimeSeriesDataTypeEnum> timeSeriesDataType_5, Entry<IfcDataOriginEnum> dataOrigin_6, Entry<IfcId> userDefinedDataOrigin_7, Entry<IfcId> unit_8, Entry<double> timeStep_9, Entry<ReadOnlyCollection<IfcId>> values_10)
    {
      // The hash is computed once and reused for the probe and for the new instance, so both carry
      // the same value.
      UInt32 contentHash = ComputeContentHash(name_1, description_2, startTime_3, endTime_4, timeSeriesDataType_5, dataOrigin_6, userDefinedDataOrigin_7, unit_8, timeStep_9, values_10);
      // The probe has no database and a null id; it only lets the database look for registered
      // objects with matching content.
      var existing = db.ExistingIfcId(new IfcRegularTimeSeries(null, IfcId.Null, name_1, description_2, startTime_3, endTime_4, timeSeriesDataType_5, dataOrigin_6, userDefinedDataOrigin_7, unit_8, timeStep_9, values_10, contentHash));
      // When duplicates exist, the one with the smallest id is returned instead of creating a new
      // one; for example, matches with ids 12 and 7 give object 7.
      if (existing != null) { return (IfcRegularTimeSeries)db.GetObject(new IfcId(existing.Select(x => x.Id).Min())); }
      // A new id is one above the current maximum, e.g. 41 when the highest is 40.
      IfcRegularTimeSeries instance = new IfcRegularTimeSeries(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, startTime_3, endTime_4, timeSeriesDataType_5, dataOrigin_6, userDefinedDataOrigin_7, unit_8, timeStep_9, values_10, contentHash);
      // Registration is explicit here because the private constructor skips it.
      instance.AddToDatabase();
      return instance;
    }

    /// <summary>
    /// Exchange file parsing for IfcRegularTimeSeries
    /// </summary>
    public static (bool success, IfcBase value) TryRegularTimeSeriesFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
    {
      string item;
      Boolean success = true;
      // Fields absent from the record are read as "$", the exchange-format unset marker, so short
      // records still parse.
      item = data.Count > 0 ? data[0] : "$";
      // On a parse error the failure is logged and a null entry is substituted, and parsing goes
      // on, so one call reports every bad field.
      if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> name_1)) { success = false; Messages.Handle(Messages.Type.Error, "IfcRegularTimeSeries " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item); name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      item = data.Count > 1 ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> description_2)) { success = false; Messages.Handle(Messages.Type.Error, "IfcRegularTimeSeries " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item); description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      item = data.Count > 2 ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> startTime_3)) { success = false; Messages.Handle(Messages.Type.Error, "IfcRegularTimeSeries " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item); startTime_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      item = data.Count > 3 ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> endTime_4)) { success = false; Messages.Handle(Messages.Type.Error, "IfcRegularTimeSeries " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item); endTime_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      item = data.Count > 4 ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(item, out Entry<IfcTimeSeriesDataTypeEnum> timeSeriesDataType_5)) { success = false; Messages.Handle(Messages.Type.Error, "IfcRegularTimeSeries " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcTimeSeriesDataTypeEnum> from " + item); timeSeriesDataType_5 = new Entry<IfcTimeSeriesDataTypeEnum>(DataEntry.Null, IfcTimeSeriesDataTypeEnum.NULL); }
      item = data.Count > 5 ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(item, out Entry<IfcDataOriginEnum> dataOrigin_6)) { success = false; Messages.Handle(Messages.Type.Error, "IfcRegularTimeSeries " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcDataOriginEnum> from " + item); dataOrigin_6 = new Entry<IfcDataOriginEnum>(DataEntry.Null, IfcDataOriginEnum.NULL); }
      item = data.Count > 6 ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> userDefinedDataOrigin_7)) { success = false; Messages.Handle(Messages.Type.Error, "IfcRegularTimeSeries " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item); userDefinedDataOrigin_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      item = data.Count > 7 ? data[7] : "$";
      // Unit goes through the select parser, which also gets the database, unlike the plain
      // reference fields.
      if (!ImportIO.TrySelectFromIfcString(item, database, out Entry<IfcId> unit_8)) { success = false; Messages.Handle(Messages.Type.Error, "IfcRegularTimeSeries " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + item); unit_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      item = data.Count > 8 ? data[8] : "$";
      // A bad time step becomes a null entry holding 0.
      if (!ImportIO.TryFromIfcString(item, out Entry<double> timeStep_9)) { success = false; Messages.Handle(Messages.Type.Error, "IfcRegularTimeSeries " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + item); timeStep_9 = new Entry<double>(DataEntry.Null, 0); }
      item = data.Count > 9 ? data[9] : "$";
      // A bad list becomes a null entry with the shared empty id collection, so Values.Value is
      // still not null.
      if (!ImportIO.TryFromIfcString(item, out Entry<ReadOnlyCollection<IfcId>> values_10)) { success = false; Messages.Handle(Messages.Type.Error, "IfcRegularTimeSeries " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + item); values_10 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
      // The object is built and registered even when success is false; callers must check the flag
      // to know whether any fields were replaced with nulls.
      return (success, new IfcRegularTimeSeries(database, id, name_1, description_2, startTime_3, endTime_4, timeSeriesDataType_5, dataOrigin_6, userDefinedDataOrigin_7, unit_8, timeStep_9, values_10));
    }

    /// <summary>
    /// IfcRegularTimeSeries to exchange format
    /// </summary>
    public override string ToString()
    {
      // Fields are written in the same positional order the parser reads them, so the output can
      // be parsed back; the Name, Description, time, data-origin and Unit references go through
      // the select writer with the database.
      return
        ImportIO.ToIfcString(IfcId) + "= IFCREGULARTIMESERIES(" +
        ImportIO.SelectToIfcString(Name, Database) + "," +
        ImportIO.SelectToIfcString(Description, Database) + "," +
        ImportIO.SelectToIfcString(StartTime, Database) + "," +
        ImportIO.SelectToIfcString(EndTime, Database) + "," +
        ImportIO.ToIfcString(TimeSeriesDataType) + "," +
        ImportIO.ToIfcString(DataOrigin) + "," +
        ImportIO.SelectToIfcString(UserDefinedDataOrigin, Database) + "," +
        ImportIO.SelectToIfcString(Unit, Database) + "," +
        ImportIO.ToIfcString(TimeStep) + "," +
        ImportIO.ToIfcString(Values) +
        ");";
    }

    /// <summary>
    /// Lazily yields the base class references, then the value ids.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      foreach (var id in base.ReferencedIfcIds()) { yield return id; }
      // Values is walked only when it holds a value, and null ids inside it are skipped.
      if (Values.Data == DataEntry.Value && Values.Value != null)
      { foreach (IfcId id in Values.Value.Where(id => !id.IsNull)) { yield return id; } } 
    }

    /// <summary>
    /// Create copy of IfcRegularTimeSeries
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // Every id-bearing field, including this object's own id, is mapped through map, while the
      // two enums and TimeStep are passed unchanged.
      IfcId id = this.IfcId.IfcIdCopy(map);
      var Name_1 = Name.IfcIdCopy(map);
      var Description_2 = Description.IfcIdCopy(map);
      var StartTime_3 = StartTime.IfcIdCopy(map);
      var EndTime_4 = EndTime.IfcIdCopy(map);
      var UserDefinedDataOrigin_7 = UserDefinedDataOrigin.IfcIdCopy(map);
      var Unit_8 = Unit.IfcIdCopy(map);
      var Values_10 = Values.IfcIdCopy(map);
      // The public constructor is used, so the copy is registered in the other database as a side
      // effect and nothing is returned.
      new IfcRegularTimeSeries(other, id, Name_1, Description_2, StartTime_3, EndTime_4, TimeSeriesDataType, DataOrigin, UserDefinedDataOrigin_7, Unit_8, TimeStep, Values_10);
    }

    /// <summary>
    /// Same instance as .. using only data comparison, so Id and OwnerHistory, do not have to be the same
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      if (item == null) { return false; }
      if (!(item is IfcRegularTimeSeries other)) { return false; }
      // Every field is compared, the same set the content hash covers, so equal objects also share
      // the same content hash.
      if (Name != other.Name) { return false; }
      if (Description != other.Description) { return false; }
      if (StartTime != other.StartTime) { return false; }
      if (EndTime != other.EndTime) { return false; }
      if (TimeSeriesDataType != other.TimeSeriesDataType) { return false; }
      if (DataOrigin != other.DataOrigin) { return false; }
      if (UserDefinedDataOrigin != other.UserDefinedDataOrigin) { return false; }
      if (Unit != other.Unit) { return false; }
      if (TimeStep != other.TimeStep) { return false; }
      // The value list is compared by contents, not by collection reference.
      if (!Values.ContentEquals(other.Values)) { return false; }
      return true;
    }

    /// <summary>
    /// Same as .. using only content comparison, so Id, OwnerHistory and GlobalId do not have to be the same
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      // Checks the same fields in the same way as SameData, so the two give the same result for
      // this type.
      if (item == null) { return false; }
      if (!(item is IfcRegularTimeSeries other)) { return false; }
      if (Name != other.Name) { return false; }
      if (Description != other.Description) { return false; }
      if (StartTime != other.StartTime) { return false; }
      if (EndTime != other.EndTime) { return false; }
      if (TimeSeriesDataType != other.TimeSeriesDataType) { return false; }
      if (DataOrigin != other.DataOrigin) { return false; }
      if (UserDefinedDataOrigin != other.UserDefinedDataOrigin) { return false; }
      if (Unit != other.Unit) { return false; }
      if (TimeStep != other.TimeStep) { return false; }
      if (!Values.ContentEquals(other.Values)) { return false; }
      return true;
    }

    /// <summary>
    /// Hashes all ten fields in constructor order; changing the order or the set of fields changes
    /// every stored hash.
    /// </summary>
    static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> startTime_3, Entry<IfcId> endTime_4, Entry<IfcTimeSeriesDataTypeEnum> timeSeriesDataType_5, Entry<IfcDataOriginEnum> dataOrigin_6, Entry<IfcId> userDefinedDataOrigin_7, Entry<IfcId> unit_8, Entry<double> timeStep_9, Entry<ReadOnlyCollection<IfcId>> values_10)
    {
      var crc = new Crc32();
      crc.Add(name_1);
      crc.Add(description_2);
      crc.Add(startTime_3);
      crc.Add(endTime_4);
      // Enum entries add their state byte, and add the value byte only when a value is present, so
      // two null entries with different leftover values hash the same.
      crc.Add((byte)timeSeriesDataType_5.Data);
      if (timeSeriesDataType_5.Data == DataEntry.Value) { crc.Add((byte)timeSeriesDataType_5.Value); }
      crc.Add((byte)dataOrigin_6.Data);
      if (dataOrigin_6.Data == DataEntry.Value) { crc.Add((byte)dataOrigin_6.Value); }
      crc.Add(userDefinedDataOrigin_7);
      crc.Add(unit_8);
      crc.Add(timeStep_9);
      crc.Add(values_10);
      // Inverse gives the final CRC value.
      return crc.Inverse;
    }

    #region Deep compare for IfcAddOn
    /// <summary>
    /// This function indicates all referenced IfcIds that point to an object that is an AddOn to this object (used in IfcObject, IfcElement, IfcProduct).
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() { return System.Linq.Enumerable.Empty<IfcId>(); }

    /// <summary>
    /// Create a deep hash, needed for deep compare
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      // Reference fields are hashed through the database using the objects they point at rather
      // than the raw ids, so equal structures under different ids hash equally.
      var crc = new Crc32();
      crc.AddDeepHash(Database, Name, addOns);
      crc.AddDeepHash(Database, Description, addOns);
      crc.AddDeepHash(Database, StartTime, addOns);
      crc.AddDeepHash(Database, EndTime, addOns);
      // The enums use the same state-then-value scheme as the content hash.
      crc.Add((byte)TimeSeriesDataType.Data);
      if (TimeSeriesDataType.Data == DataEntry.Value) { crc.Add((byte)TimeSeriesDataType.Value); }
      crc.Add((byte)DataOrigin.Data);
      if (DataOrigin.Data == DataEntry.Value) { crc.Add((byte)DataOrigin.Value); }
      crc.AddDeepHash(Database, UserDefinedDataOrigin, addOns);
      crc.AddDeepHash(Database, Unit, addOns);
      // TimeStep is hashed directly, since it holds no reference.
      crc.Add(TimeStep);
      crc.AddDeepHash(Database, Values, addOns);
      // Looks up this object's own add-ons, with null when the map is missing or has no entry.
      List<IfcId> hasAddOns = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> ao) ? ao : null);
      // The add-on set hash is folded in last, so two objects differing only in their add-ons hash
      // differently.
      crc.Add(Database.DeepHashExpressSet(hasAddOns, addOns, true));
      return crc.Inverse;
    }
    /// <summary>
    /// Check if IfcRegularTimeSeries has same data as item
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      // A null item is reported as unequal, not as an error.
      if (item == null) { return false; } // this should not happen
      if (!(item is IfcRegularTimeSeries other)) { return false; }
      if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) { return false; }
      if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) { return false; }
      if (!Database.DeepEquals(StartTime, thisAddOns, other.Database, other.StartTime, itemAddOns)) { return false; }
      if (!Database.DeepEquals(EndTime, thisAddOns, other.Database, other.EndTime, itemAddOns)) { return false; }
      // Enums and TimeStep are compared directly, while reference fields are resolved in their own
      // databases on each side, matching how DeepHash treats them.
      if (TimeSeriesDataType != other.TimeSeriesDataType) { return false; }
      if (DataOrigin != other.DataOrigin) { return false; }
      if (!Database.DeepEquals(UserDefinedDataOrigin, thisAddOns, other.Database, other.UserDefinedDataOrigin, itemAddOns)) { return false; }
      if (!Database.DeepEquals(Unit, thisAddOns, other.Database, other.Unit, itemAddOns)) { return false; }
      if (TimeStep != other.TimeStep) { return false; }
      if (!Database.DeepEquals(Values, thisAddOns, other.Database, other.Values, itemAddOns)) { return false; }
      // Add-on lists for each side are looked up in that side's own map with that side's own id.
      List<IfcId> thisHasAddOns = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> tao) ? tao : null);
      List<IfcId> itemHasAddOns = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> iao) ? iao : null);
      // The add-on sets are compared last, after all fields have matched.
      if (!Database.DeepEqualsExpressSet(thisHasAddOns, thisAddOns, other.Database, itemHasAddOns, itemAddOns, true)) { return false; }
      return true;
    }
    #endregion
  }
  /// <summary>
  /// Subtype of IfcEarthworksElement.
  /// </summary>
  public sealed class IfcReinforcedSoil : IfcEarthworksElement
  {
    /// <summary>
    /// Kept out of the base constructor arguments, and hashed and compared here.
    /// </summary>
    public readonly Entry<IfcReinforcedSoilTypeEnum> PredefinedType;
    public override IfcClassId ClassId() { return IfcClassId.IfcReinforcedSoil; }
    /// <summary>
    /// The content hash excludes GlobalId and OwnerHistory, matching SameContent; the instance is
    /// registered before the constructor returns.
    /// </summary>
    public IfcReinforcedSoil(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcReinforcedSoilTypeEnum> predefinedType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(            name_3,  description_4,  objectType_5,  objectPlacement_6,  representation_7,  tag_8,  predefinedType_9)) { AddToDatabase(); }
    /// <summary>
    /// Stores PredefinedType and passes the rest with the hash to the base, without registering.
    /// </summary>
    IfcReinforcedSoil(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcReinforcedSoilTypeEnum> predefinedType_9, UInt32 contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash) { PredefinedType = predefinedType_9; }

    /// <summary>
    /// Spawn IfcReinforcedSoil with automatic Id
    /// </summary>
    public static IfcReinforcedSoil Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcReinforcedSoilTypeEnum> predefinedType_9)
    {
      // Unlike the time series, duplicates are detected by GUID, not by content, and a clash
      // throws instead of returning the existing object.
      if (db.GetIfcIdForGuid(globalId_1).HasValue)
      {
        throw new Exception("IfcReinforcedSoil.Spawn : database already contains guid " + globalId_1.IfcGuid);
      }
      // Takes the next id above the maximum; the public constructor registers it, so no explicit
      // AddToDatabase follows.
      IfcReinforcedSoil instance = new IfcReinforcedSoil(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
      return instance;
    }

    /// <summary>
    /// Exchange file parsing for IfcReinforcedSoil
    /// </summary>
    public static (bool success, IfcBase value) TryReinforcedSoilFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      // Position 0 holds the GUID, which arrives already parsed as globalId_1, so reading starts
      // at position 1.
      string item;
      Boolean success = true;
      // Missing positions are read as "$", the unset marker.
      item = data.Count > 1 ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> ownerHistory_2)) { success = false; Messages.Handle(Messages.Type.Error, "IfcReinforcedSoil " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      item = data.Count > 2 ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> name_3)) { success = false; Messages.Handle(Messages.Type.Error, "IfcReinforcedSoil " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      item = data.Count > 3 ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> description_4)) { success = false; Messages.Handle(Messages.Type.Error, "IfcReinforcedSoil " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      item = data.Count > 4 ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> objectType_5)) { success = false; Messages.Handle(Messages.Type.Error, "IfcReinforcedSoil " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item); objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      item = data.Count > 5 ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> objectPlacement_6)) { success = false; Messages.Handle(Messages.Type.Error, "IfcReinforcedSoil " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item); objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      item = data.Count > 6 ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> representation_7)) { success = false; Messages.Handle(Messages.Type.Error, "IfcReinforcedSoil " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item); representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      item = data.Count > 7 ? data[7] : "$";
      if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> tag_8)) { success = false; Messages.Handle(Messages.Type.Error, "IfcReinforcedSoil " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      item = data.Count > 8 ? data[8] : "$";
      // An unparseable type becomes a null entry carrying the enum's NULL member.
      if (!ImportIO.TryFromIfcString(item, out Entry<IfcReinforcedSoilTypeEnum> predefinedType_9)) { success = false; Messages.Handle(Messages.Type.Error, "IfcReinforcedSoil " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcReinforcedSoilTypeEnum> from " + item); predefinedType_9 = new Entry<IfcReinforcedSoilTypeEnum>(DataEntry.Null, IfcReinforcedSoilTypeEnum.NULL); }
      // Built and registered even after errors; the success flag tells the caller.
      return (success, new IfcReinforcedSoil(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
    }

    /// <summary>
    /// IfcReinforcedSoil to exchange format
    /// </summary>
    public override string ToString()
    {
      // Fields come out in parse order with the GUID first; OwnerHistory, ObjectPlacement and
      // Representation are written as plain references, the others through the select writer.
      return
        ImportIO.ToIfcString(IfcId) + "= IFCREINFORCEDSOIL(" +
        global::ImportIO.ToIfcString(GlobalId) + "," +
        ImportIO.ToIfcString(OwnerHistory) + "," +
        ImportIO.SelectToIfcString(Name, Database) + "," +
        ImportIO.SelectToIfcString(Description, Database) + "," +
        ImportIO.SelectToIfcString(ObjectType, Database) + "," +
        ImportIO.ToIfcString(ObjectPlacement) + "," +
        ImportIO.ToIfcString(Representation) + "," +
        ImportIO.SelectToIfcString(Tag, Database) + "," +
        ImportIO.ToIfcString(PredefinedType) +
        ");";
    }

    /// <summary>
    /// Adds no references of its own, since PredefinedType holds an enum and no id.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      foreach (var id in base.ReferencedIfcIds()) { yield return id; }
    }

    /// <summary>
    /// Create copy of IfcReinforcedSoil
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // Maps ids through map but keeps GlobalId and PredefinedType, so the copy carries the same
      // GUID into the other database.
      IfcId id = this.IfcId.IfcIdCopy(map);
      var OwnerHistory_2 = OwnerHistory.IfcIdCopy(map);
      var Name_3 = Name.IfcIdCopy(map);
      var Description_4 = Description.IfcIdCopy(map);
      var ObjectType_5 = ObjectType.IfcIdCopy(map);
      var ObjectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
      var Representation_7 = Representation.IfcIdCopy(map);
      var Tag_8 = Tag.IfcIdCopy(map);
      // Registers the copy in the other database through the public constructor.
      new IfcReinforcedSoil(other, id, GlobalId, OwnerHistory_2, Name_3, Description_4, ObjectType_5, ObjectPlacement_6, Representation_7, Tag_8, PredefinedType);
    }

    /// <summary>
    /// Same instance as .. using only data comparison, so Id does not have to be the same
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      if (item == null) { return false; }
      if (!(item is IfcReinforcedSoil other)) { return false; }
      // Checks identity fields first, then hands the rest to SameContent.
      if (GlobalId != other.GlobalId) { return false; }
      if (OwnerHistory != other.OwnerHistory) { return false; }
      // For example, two soils with the same GUID, owner and content fields but different ids are
      // SameData.
      return SameContent(other);
    }

    /// <summary>
    /// Same as .. using only content comparison, so Id, OwnerHistory and GlobalId do not have to be the same
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      // Compares exactly the fields the content hash covers.
      if (item == null) { return false; }
      if (!(item is IfcReinforcedSoil other)) { return false; }
      if (Name != other.Name) { return false; }
      if (Description != other.Description) { return false; }
      if (ObjectType != other.ObjectType) { return false; }
      if (ObjectPlacement != other.ObjectPlacement) { return false; }
      if (Representation != other.Representation) { return false; }
      if (Tag != other.Tag) { return false; }
      if (PredefinedType != other.PredefinedType) { return false; }
      return true;
    }

    /// <summary>
    /// Hashes only the content fields; the GUID and OwnerHistory are left out.
    /// </summary>
    static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcReinforcedSoilTypeEnum> predefinedType_9)
    {
      var crc = new Crc32();
      crc.Add(name_3);
      crc.Add(description_4);
      crc.Add(objectType_5);
      crc.Add(objectPlacement_6);
      crc.Add(representation_7);
      crc.Add(tag_8);
      // The state byte always goes in, and the enum value only when set.
      crc.Add((byte)predefinedType_9.Data);
      if (predefinedType_9.Data == DataEntry.Value) { crc.Add((byte)predefinedType_9.Value); }
      return crc.Inverse;
    }

    #region Deep compare for IfcAddOn
    /// <summary>
    /// This function indicates all referenced IfcIds that point to an object that is an AddOn to this object (used in IfcObject, IfcElement, IfcProduct).
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() { return System.Linq.Enumerable.Empty<IfcId>(); }

    /// <summary>
    /// Create a deep hash, needed for deep compare
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      // The deep hash also leaves out the GUID and OwnerHistory, like the content hash.
      var crc = new Crc32();
      crc.AddDeepHash(Database, Name, addOns);
      crc.AddDeepHash(Database, Description, addOns);
      crc.AddDeepHash(Database, ObjectType, addOns);
      crc.AddDeepHash(Database, ObjectPlacement, addOns);
      crc.AddDeepHash(Database, Representation, addOns);
      crc.AddDeepHash(Database, Tag, addOns);
      crc.Add((byte)PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value) { crc.Add((byte)PredefinedType.Value); }
      // Finds this object's add-ons in the supplied map, if any.
      List<IfcId> hasAddOns = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> ao) ? ao : null);
      crc.Add(Database.DeepHashExpressSet(hasAddOns, addOns, true));
      return crc.Inverse;
    }
    /// <summary>
    /// Check if IfcReinforcedSoil has same data as item
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      // Null or a different type gives false.
      if (item == null) { return false; } // this should not happen
      if (!(item is IfcReinforcedSoil other)) { return false; }
      if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) { return false; }
      if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) { return false; }
      if (!Database.DeepEquals(ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) { return false; }
      if (!Database.DeepEquals(ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) { return false; }
      if (!Database.DeepEquals(Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) { return false; }
      if (!Database.DeepEquals(Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) { return false; }
      // PredefinedType is compared directly, after the reference fields have been compared deeply.
      if (PredefinedType != other.PredefinedType) { return false; }
      // Each side's add-ons come from its own map with its own id before the sets are compared.
      List<IfcId> thisHasAddOns = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> tao) ? tao : null);
      List<IfcId> itemHasAddOns = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> iao) ? iao : null);
      if (!Database.DeepEqualsExpressSet(thisHasAddOns, thisAddOns, other.Database, itemHasAddOns, itemAddOns, true)) { return false; }
      return true;
    }
    #endregion
  }
} // end namespace
