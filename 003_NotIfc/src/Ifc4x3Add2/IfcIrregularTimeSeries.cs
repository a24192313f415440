namespace NotIfc.Ifc4x3Add2
{
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.ComponentModel;
  using System.Linq;
  using Obtevia;

  /// <summary>
  /// <para>
  /// Complex representation of a time-related data storage mechanism in which the actual chronological instants at which the values are valid are individually specified.
  /// </para>
  /// </summary>
  /// <remarks><para>
  /// In this table (which at each time instant relates also to the values that are valid until the next time instant for which entries are present,
  /// the position named "instants" represents ordinal indices. The corresponding timestamps are individually provided in successive positions of the "IrregularTimeSeriesValue" property.
  /// This complex representation may be used whenever time data is convenient to store in irregularly spaced events
  /// where the times at which these data are valid are individually specified. In such cases, interpolation of values modelled as "CONTINUOUS" is provided between each point time step,
  /// and the value prior to the first time step (or alternatively after the last time step) is deemed valid. The data representation allows for piecewise constant and piecewise continuous
  /// time series data structures, in which all values of the time series are given with time stamps attribute of type "IfcDateTime". The data representation does not allow for data structures
  /// that have time dependent step sizes.
  /// </para>
  /// <para>
  /// The "IfcIrregularTimeSeriesValue" is the object holding the value(s) relevant for values corresponding to a specific time instant.
  /// </para>
  /// </remarks>
  public sealed class IfcIrregularTimeSeries : IfcTimeSeries
  {
    /// <summary>
    /// <para>
    /// Irregular time series values as defined for the particular representation.
    /// </para>
    /// </summary>
    /// <remarks>
    /// <para>
    /// List of IfcIrregularTimeSeriesValue shall all be of the same IfcTimeSeriesDataTypeEnum.
    /// </para>
    /// </remarks>
    public readonly Entry<ReadOnlyCollection<IfcId>> Values;
    /// <summary>
    /// Returns IfcClassId.IfcIrregularTimeSeries.
    /// </summary>
    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcIrregularTimeSeries;
    }
    /// <summary>
    /// Constructor of IfcIrregularTimeSeries.
    /// </summary>
    public IfcIrregularTimeSeries(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> startTime_3, Entry<IfcId> endTime_4, Entry<IfcTimeSeriesDataTypeEnum> timeSeriesDataType_5, Entry<IfcDataOriginEnum> dataOrigin_6, Entry<IfcId> userDefinedDataOrigin_7, Entry<IfcId> unit_8, Entry<ReadOnlyCollection<IfcId>> values_9)
      : this(database, id, name_1, description_2, startTime_3, endTime_4, timeSeriesDataType_5, dataOrigin_6, userDefinedDataOrigin_7, unit_8, values_9, ComputeContentHash(name_1, description_2, startTime_3, endTime_4, timeSeriesDataType_5, dataOrigin_6, userDefinedDataOrigin_7, unit_8, values_9))
    {
      // The public constructor registers the entity itself, so callers such as the file reader and
      // AddCopyTo get a stored object without a second call; constructing one twice with the same
      // id would register it twice.
      AddToDatabase();
    }
    /// <summary>
    /// Constructor of IfcIrregularTimeSeries.
    /// </summary>
    private IfcIrregularTimeSeries(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> startTime_3, Entry<IfcId> endTime_4, Entry<IfcTimeSeriesDataTypeEnum> timeSeriesDataType_5, Entry<IfcDataOriginEnum> dataOrigin_6, Entry<IfcId> userDefinedDataOrigin_7, Entry<IfcId> unit_8, Entry<ReadOnlyCollection<IfcId>> values_9, uint contentHash)
      : base(database, id, name_1, description_2, startTime_3, endTime_4, timeSeriesDataType_5, dataOrigin_6, userDefinedDataOrigin_7, unit_8, contentHash)
    {
      Values = values_9;
    }
    /// <summary>
    /// Spawn IfcIrregularTimeSeries that implements all attributes, matches existing or crates a new in database.
    /// </summary>
    public static IfcIrregularTimeSeries Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> startTime_3, Entry<IfcId> endTime_4, Entry<IfcTimeSeriesDataTypeEnum> timeSeriesDataType_5, Entry<IfcDataOriginEnum> dataOrigin_6, Entry<IfcId> userDefinedDataOrigin_7, Entry<IfcId> unit_8, Entry<ReadOnlyCollection<IfcId>> values_9)
    {
      // The hash is computed once and passed to both the probe and the stored object, so the
      // lookup and the stored entity can only agree if both use the same attribute order as
      // ComputeContentHash.
      uint contentHash = ComputeContentHash(name_1, description_2, startTime_3, endTime_4, timeSeriesDataType_5, dataOrigin_6, userDefinedDataOrigin_7, unit_8, values_9);
      // The probe has a null database and a null id and goes through the private constructor, so
      // it is never added to any store; it exists only to be matched by content.
      IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcIrregularTimeSeries(null, IfcId.Null,
        name_1, description_2, startTime_3, endTime_4, timeSeriesDataType_5, dataOrigin_6, userDefinedDataOrigin_7, unit_8, values_9, contentHash));
      // A null result means no entity with equal content exists; any non-null result is treated as
      // a match, even when it holds several ids.
      if (existing != null)
      {
        // When duplicates exist, the lowest id is returned so repeated calls with the same
        // attributes always resolve to the same entity, for example ids 12 and 40 both match and
        // 12 is returned.
        return (IfcIrregularTimeSeries)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
      }
      // New ids are one above the current maximum, for example 41 when the highest id is 40, so
      // ids are never reused while the store only grows.
      IfcIrregularTimeSeries obj = new IfcIrregularTimeSeries(db, new IfcId(db.MaxIfcId() + 1),
        name_1, description_2, startTime_3, endTime_4, timeSeriesDataType_5, dataOrigin_6, userDefinedDataOrigin_7, unit_8, values_9, contentHash);
      // The private constructor does not register the entity, so this call is required; without it
      // the returned object would be missing from the store and later Spawn calls would create
      // duplicates.
      obj.AddToDatabase();
      return obj;
    }
    /// <summary>
    /// Try to spawn IfcIrregularTimeSeries from string (a list of all attributes as strings)
    /// </summary>
    /// <remarks>
    /// If a value isn't successfully parsed it will be null (i.e. considered unset)
    /// </remarks>
    /// <param name="database">IfcDatabase where the entity should be spawned</param>
    /// <param name="id">IfcId of the new entity</param>
    /// <param name="c">Change/revision of the entity</param>
    /// <param name="data">Attributes given as strings (typically from ifc-file)</param>
    /// <returns>Boolean telling if all attributes where parsed successfully and IfcIrregularTimeSeries as IfcBase</returns>
    public static (bool Success, IfcBase Item) TryIrregularTimeSeriesFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
    {
      // Each attribute is parsed independently, so one bad value does not stop the rest; a failed
      // value is logged, replaced by an unset entry and the overall result becomes false.
      string str;
      bool parsedCorrectly = true;
      // Missing trailing attributes are read as "$", which is the unset marker in the file
      // convention, so a short list yields unset values instead of an index error.
      str = 0 < data.Count ? data[0] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_1))
      {
        parsedCorrectly = false;
        Messages.Handle(Messages.Type.ERROR, "IfcIrregularTimeSeries " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
        name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      str = 1 < data.Count ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_2))
      {
        parsedCorrectly = false;
        Messages.Handle(Messages.Type.ERROR, "IfcIrregularTimeSeries " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
        description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      str = 2 < data.Count ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> startTime_3))
      {
        parsedCorrectly = false;
        Messages.Handle(Messages.Type.ERROR, "IfcIrregularTimeSeries " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
        startTime_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      str = 3 < data.Count ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> endTime_4))
      {
        parsedCorrectly = false;
        Messages.Handle(Messages.Type.ERROR, "IfcIrregularTimeSeries " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
        endTime_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      str = 4 < data.Count ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcTimeSeriesDataTypeEnum> timeSeriesDataType_5))
      {
        parsedCorrectly = false;
        Messages.Handle(Messages.Type.ERROR, "IfcIrregularTimeSeries " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcTimeSeriesDataTypeEnum> from " + str);
        timeSeriesDataType_5 = new Entry<IfcTimeSeriesDataTypeEnum>(DataEntry.Null, IfcTimeSeriesDataTypeEnum.NULL);
      }
      str = 5 < data.Count ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcDataOriginEnum> dataOrigin_6))
      {
        parsedCorrectly = false;
        Messages.Handle(Messages.Type.ERROR, "IfcIrregularTimeSeries " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcDataOriginEnum> from " + str);
        dataOrigin_6 = new Entry<IfcDataOriginEnum>(DataEntry.Null, IfcDataOriginEnum.NULL);
      }
      str = 6 < data.Count ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> userDefinedDataOrigin_7))
      {
        parsedCorrectly = false;
        Messages.Handle(Messages.Type.ERROR, "IfcIrregularTimeSeries " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
        userDefinedDataOrigin_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      str = 7 < data.Count ? data[7] : "$";
      // Unit is a select, so it is parsed with the database to resolve which referenced entity
      // type it names, unlike the plain reference attributes above.
      if (!ImportIO.TrySelectFromIfcString(str, database, out Entry<IfcId> unit_8))
      {
        parsedCorrectly = false;
        Messages.Handle(Messages.Type.ERROR, "IfcIrregularTimeSeries " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + str);
        unit_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      str = 8 < data.Count ? data[8] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> values_9))
      {
        parsedCorrectly = false;
        Messages.Handle(Messages.Type.ERROR, "IfcIrregularTimeSeries " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
        // A failed list becomes an unset entry holding an empty collection rather than null, so
        // code that reads Value still gets a collection.
        values_9 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      // The entity is built and stored even when parsing failed, keeping the given id; callers
      // must check Success to know whether some attributes were lost.
      return (parsedCorrectly, new IfcIrregularTimeSeries(database, id,
        name_1, description_2, startTime_3, endTime_4, timeSeriesDataType_5, dataOrigin_6, userDefinedDataOrigin_7, unit_8, values_9));
    }
    /// <summary>
    /// returns string in IFC-file convention
    /// </summary>
    public override string ToString() { return ImportIO.ToIfcString(IfcId) + "= IFCIRREGULARTIMESERIES(" + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(StartTime, Database) + "," + ImportIO.SelectToIfcString(EndTime, Database) + "," + ImportIO.ToIfcString(TimeSeriesDataType) + "," + ImportIO.ToIfcString(DataOrigin) + "," + ImportIO.SelectToIfcString(UserDefinedDataOrigin, Database) + "," + ImportIO.SelectToIfcString(Unit, Database) + "," + ImportIO.ToIfcString(Values) + ");"; }
    /// <summary>
    /// Collection of entities referenced by this entity (directly in attributes) by IfcId.
    /// </summary>
    /// Notice that same ifcId can occur multiple times.
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // Inherited attributes are yielded first, then the values list; the same id may appear more
      // than once.
      foreach (IfcId id in base.ReferencedIfcIds())
        yield return id;
      // Unset or derived lists and null entries inside the list are skipped, so only real
      // references are reported.
      if (Values.Data == DataEntry.Value && Values.Value != null)
        foreach (IfcId id in Values.Value.Where(x => !x.IsNull))
        {
          yield return id;
        }
    }
    /// <summary>
    /// Copies all members of this entity by constructing a new entity from it (the copy is eventually included in another database), and finally the copy is added to the map.
    /// </summary>
    /// <param name="map">Dictionary mapping IfcIds of original entities (when copying entities within same database) and copied entities.</param>
    /// <param name="other">The database the copied entities eventually are added to.</param>
    /// Partly used for making copies of parts of the contents to the same database (ex. components of a wall). In situations where the map contains entities referenced by the copy, these references will be changed to the new entity.
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // Ids found in the map are replaced by their copies; the copied entity keeps references to
      // unmapped entities as they are.
      IfcId id = IfcId.IfcIdCopy(map);
      Entry<IfcId> newName_1 = Name.IfcIdCopy(map);
      Entry<IfcId> newDescription_2 = Description.IfcIdCopy(map);
      Entry<IfcId> newStartTime_3 = StartTime.IfcIdCopy(map);
      Entry<IfcId> newEndTime_4 = EndTime.IfcIdCopy(map);
      Entry<IfcId> newUserDefinedDataOrigin_7 = UserDefinedDataOrigin.IfcIdCopy(map);
      Entry<IfcId> newUnit_8 = Unit.IfcIdCopy(map);
      // The two enumerations carry no references, so they are passed through unchanged while all
      // id-bearing attributes are remapped.
      Entry<ReadOnlyCollection<IfcId>> newValues_9 = Values.IfcIdCopy(map);
      // The public constructor is used so the copy registers itself in the target database; the
      // result needs no variable.
      new IfcIrregularTimeSeries(other, id, 
        newName_1, newDescription_2, newStartTime_3, newEndTime_4, TimeSeriesDataType, DataOrigin, newUserDefinedDataOrigin_7, newUnit_8, newValues_9);
    }
    /// <inheritdoc />
    public override bool SameData(IIfcBase item) { return SameContent(item); }
    /// <inheritdoc />
    public override bool SameContent(IIfcBase item)
    {
      if (item == null)
        return false;
      if (!(item is IfcIrregularTimeSeries entity))
        return false;
      if (Name != entity.Name)
        return false;
      if (Description != entity.Description)
        return false;
      if (StartTime != entity.StartTime)
        return false;
      if (EndTime != entity.EndTime)
        return false;
      if (TimeSeriesDataType != entity.TimeSeriesDataType)
        return false;
      if (DataOrigin != entity.DataOrigin)
        return false;
      if (UserDefinedDataOrigin != entity.UserDefinedDataOrigin)
        return false;
      if (Unit != entity.Unit)
        return false;
      // The values list is compared element by element; the other attributes compare as single
      // entries.
      if (!Values.ContentEquals(entity.Values))
        return false;
      return true;
    }
    /// <summary>
    /// The order of the additions is part of the hash, so Spawn and the constructor must always go
    /// through this same method for duplicate detection to work.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> startTime_3, Entry<IfcId> endTime_4, Entry<IfcTimeSeriesDataTypeEnum> timeSeriesDataType_5, Entry<IfcDataOriginEnum> dataOrigin_6, Entry<IfcId> userDefinedDataOrigin_7, Entry<IfcId> unit_8, Entry<ReadOnlyCollection<IfcId>> values_9)
    {
      Crc32 crc = new Crc32();
      crc.Add(name_1);
      crc.Add(description_2);
      crc.Add(startTime_3);
      crc.Add(endTime_4);
      // The entry state is hashed before the enum value, and the value only when set, so an unset
      // entry never hashes like a set one whatever enum default it carries.
      crc.Add((byte)timeSeriesDataType_5.Data);
      if (timeSeriesDataType_5.Data == DataEntry.Value)
      {
        crc.Add((byte)timeSeriesDataType_5.Value);
      }
      crc.Add((byte)dataOrigin_6.Data);
      if (dataOrigin_6.Data == DataEntry.Value)
      {
        crc.Add((byte)dataOrigin_6.Value);
      }
      crc.Add(userDefinedDataOrigin_7);
      crc.Add(unit_8);
      crc.Add(values_9);
      return crc.Inverse;
    }

    /// <summary>
    /// IfcIrregularTimeSeries is not AddOn to any entity
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo()
    {
        // A time series is never attached as an add-on, so deep hashing and comparison of other
        // entities never pull it in through this route.
        return Enumerable.Empty<IfcId>();
    }
    /// <inheritdoc />
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      // Unlike the content hash, references are followed into the database, so two series with
      // different ids but equal referenced content hash alike.
      Crc32 crc = new Crc32();
      crc.AddDeepHash(Database, Name, addOns);
      crc.AddDeepHash(Database, Description, addOns);
      crc.AddDeepHash(Database, StartTime, addOns);
      crc.AddDeepHash(Database, EndTime, addOns);
      crc.Add((byte)TimeSeriesDataType.Data);
      if (TimeSeriesDataType.Data == DataEntry.Value)
      {
        crc.Add((byte)TimeSeriesDataType.Value);
      }
      crc.Add((byte)DataOrigin.Data);
      if (DataOrigin.Data == DataEntry.Value)
      {
        crc.Add((byte)DataOrigin.Value);
      }
      crc.AddDeepHash(Database, UserDefinedDataOrigin, addOns);
      crc.AddDeepHash(Database, Unit, addOns);
      crc.AddDeepHash(Database, Values, addOns);
      // Entities registered as add-ons to this one are folded into the hash; with no add-on map or
      // no entry, an empty set is hashed.
      List<IfcId> addOnIds = addOns != null && addOns.TryGetValue(IfcId, out var ids) ? ids : null;
      crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnIds, addOns, true));
      return crc.Inverse;
    }
    /// <inheritdoc />
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null)
        return false;
      if (!(item is IfcIrregularTimeSeries entity))
        return false;
      // Referenced entities are compared by content across the two databases, not by id, matching
      // how DeepHash follows references.
      if (!Database.DeepEquals(Name, thisAddOns, entity.Database, entity.Name, itemAddOns))
        return false;
      if (!Database.DeepEquals(Description, thisAddOns, entity.Database, entity.Description, itemAddOns))
        return false;
      if (!Database.DeepEquals(StartTime, thisAddOns, entity.Database, entity.StartTime, itemAddOns))
        return false;
      if (!Database.DeepEquals(EndTime, thisAddOns, entity.Database, entity.EndTime, itemAddOns))
        return false;
      // Enumerations hold no references, so a direct comparison is enough.
      if (TimeSeriesDataType != entity.TimeSeriesDataType)
        return false;
      if (DataOrigin != entity.DataOrigin)
        return false;
      if (!Database.DeepEquals(UserDefinedDataOrigin, thisAddOns, entity.Database, entity.UserDefinedDataOrigin, itemAddOns))
        return false;
      if (!Database.DeepEquals(Unit, thisAddOns, entity.Database, entity.Unit, itemAddOns))
        return false;
      if (!Database.DeepEquals(Values, thisAddOns, entity.Database, entity.Values, itemAddOns))
        return false;
      // The add-on sets are looked up under each entity's own id in its own map, since the two
      // entities can live in different databases with different ids.
      List<IfcId> addOnIds = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var ids) ? ids : null;
      List<IfcId> otherAddOnIds = itemAddOns != null && itemAddOns.TryGetValue(entity.IfcId, out var ids2) ? ids2 : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, addOnIds, thisAddOns, entity.Database, otherAddOnIds, itemAddOns, true);
    }
  }
}
