/*
 * Models a regular time series inside an IfcDatabase. It parses the entity from a positional list
 * of STEP attribute strings, writes it back as a STEP line, creates it without duplicating equal
 * content, and copies it into another database. The private constructor only stores fields, and
 * the public constructor also registers the object with its database. Spawn and SpawnDeepCopyTo
 * build an unregistered probe, with a null database and IfcId.Null, to ask a database for objects
 * with the same content hash. ComputeContentHash and SameContent compare local values, while
 * DeepHash and DeepEquals follow references and add-on lists across databases.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
  /// <summary>
  /// A regular time series: base time-series attributes plus a fixed time step and a list of
  /// references to value entries, the n-th of which lies n - 1 time steps after the start time.
  /// </summary>
  public sealed class IfcRegularTimeSeries : IfcTimeSeries
  {
    /// <summary>
    /// Stored as given; after a failed parse it is an unset entry carrying 0.0.
    /// </summary>
    public readonly Entry<double> TimeStep;
    /// <summary>
    /// Ordered references to value entries. ReferencedIfcIds, AddCopyTo and SpawnDeepCopyTo treat
    /// each element as a reference to another object in the database.
    /// </summary>
    public readonly Entry<ReadOnlyCollection<IfcId>> Values;

    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcRegularTimeSeries;
    }

    /// <summary>
    /// Computes the content hash from the arguments and stores them through the private
    /// constructor, then registers the object, so every object built this way is added at once.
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
      Entry<ReadOnlyCollection<IfcId>> values_10) : this(database, id, name_1, description_2, startTime_3, endTime_4, timeSeriesDataType_5, dataOrigin_6, userDefinedDataOrigin_7, unit_8, timeStep_9, values_10, ComputeContentHash(name_1, description_2, startTime_3, endTime_4, timeSeriesDataType_5, dataOrigin_6, userDefinedDataOrigin_7, unit_8, timeStep_9, values_10))
    {
      // Runs after the chained constructor has set TimeStep and Values, so the object is complete
      // when it is registered.
      AddToDatabase();
    }

    /// <summary>
    /// Stores fields without registering. It serves probe objects passed to ExistingIfcId and new
    /// objects whose caller calls AddToDatabase itself.
    /// </summary>
    IfcRegularTimeSeries(IfcDatabase database, IfcId id,
      Entry<IfcId> name_1,
      Entry<IfcId> description_2,
      Entry<IfcId> startTime_3,
      Entry<IfcId> endTime_4,
      Entry<IfcTimeSeriesDataTypeEnum> timeSeriesDataType_5,
      Entry<IfcDataOriginEnum> dataOrigin_6,
      Entry<IfcId> userDefinedDataOrigin_7,
      Entry<IfcId> unit_8,
      Entry<double> timeStep_9,
      Entry<ReadOnlyCollection<IfcId>> values_10,
      uint contentHash) : base(database, id, name_1, description_2, startTime_3, endTime_4, timeSeriesDataType_5, dataOrigin_6, userDefinedDataOrigin_7, unit_8, contentHash)
    {
      TimeStep = timeStep_9;
      Values = values_10;
    }
    /// <summary>
    /// Returns an existing object of equal content when the database finds one by hash; otherwise
    /// it creates and registers a new one.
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
      Entry<ReadOnlyCollection<IfcId>> values_10)
    {
      var contentHash = ComputeContentHash(name_1, description_2, startTime_3, endTime_4, timeSeriesDataType_5, dataOrigin_6, userDefinedDataOrigin_7, unit_8, timeStep_9, values_10);
      // The probe has no database and a null id; it only carries the content and its hash into the
      // lookup.
      var existingIds = db.ExistingIfcId(new IfcRegularTimeSeries(null, IfcId.Null, name_1, description_2, startTime_3, endTime_4, timeSeriesDataType_5, dataOrigin_6, userDefinedDataOrigin_7, unit_8, timeStep_9, values_10, contentHash));
      // When there are matches, the one with the smallest id is returned, so repeated calls with
      // the same content yield the same object.
      if (existingIds != null)
        return (IfcRegularTimeSeries)db.GetObject(new IfcId(existingIds
          .Select(x => x.Id).Min()));
      // The new id is one past the current maximum: with MaxIfcId() at 41 the series gets 42. The
      // private constructor is used so that AddToDatabase runs once, on the next line.
      var s = new IfcRegularTimeSeries(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, startTime_3, endTime_4, timeSeriesDataType_5, dataOrigin_6, userDefinedDataOrigin_7, unit_8, timeStep_9, values_10, contentHash);
      s.AddToDatabase();
      return s;
    }
    /// <summary>
    /// Reads attributes by position, from data[0] for Name to data[9] for Values. A position past
    /// the end of data is read as "$", the STEP mark for an unset value; with 8 items, TimeStep and
    /// Values are read from "$". A field that fails is logged as an error and replaced by a null
    /// entry. The object is still built with the public constructor, so it is registered even when
    /// the flag is false.
    /// </summary>
    public static (bool, IfcBase) TryRegularTimeSeriesFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
    {
      // Cleared by any failing field and never set back, so it stays true only when all ten fields
      // parsed.
      var successful_8 = true;
      // LABEL Name
      var e1 = (0 < data.Count) ? data[0] : "$";
      Entry<IfcId> name;
      if (!ImportIO.TryFromIfcString(e1, out name))
      {
        successful_8 = false;
        Messages.Handle(Messages.Type.Error, "IfcRegularTimeSeries " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + e1);
        name = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      // LABEL Description
      var e2 = (1 < data.Count) ? data[1] : "$";
      Entry<IfcId> description;
      if (!ImportIO.TryFromIfcString(e2, out description))
      {
        successful_8 = false;
        Messages.Handle(Messages.Type.Error, "IfcRegularTimeSeries " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + e2);
        description = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      // LABEL StartTime
      var e3 = (2 < data.Count) ? data[2] : "$";
      Entry<IfcId> startTime;
      if (!ImportIO.TryFromIfcString(e3, out startTime))
      {
        successful_8 = false;
        Messages.Handle(Messages.Type.Error, "IfcRegularTimeSeries " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + e3);
        startTime = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      // LABEL EndTime
      var e4 = (3 < data.Count) ? data[3] : "$";
      Entry<IfcId> endTime;
      if (!ImportIO.TryFromIfcString(e4, out endTime))
      {
        successful_8 = false;
        Messages.Handle(Messages.Type.Error, "IfcRegularTimeSeries " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + e4);
        endTime = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      // LABEL TimeSeriesDataType
      var e5 = (4 < data.Count) ? data[4] : "$";
      Entry<IfcTimeSeriesDataTypeEnum> timeSeriesDataType;
      if (!ImportIO.TryFromIfcString(e5, out timeSeriesDataType))
      {
        successful_8 = false;
        Messages.Handle(Messages.Type.Error, "IfcRegularTimeSeries " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcTimeSeriesDataTypeEnum> from " + e5);
        timeSeriesDataType = new Entry<IfcTimeSeriesDataTypeEnum>(DataEntry.Null, IfcTimeSeriesDataTypeEnum.NULL);
      }
      // LABEL DataOrigin
      var e6 = (5 < data.Count) ? data[5] : "$";
      Entry<IfcDataOriginEnum> dataOrigin;
      if (!ImportIO.TryFromIfcString(e6, out dataOrigin))
      {
        successful_8 = false;
        Messages.Handle(Messages.Type.Error, "IfcRegularTimeSeries " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcDataOriginEnum> from " + e6);
        dataOrigin = new Entry<IfcDataOriginEnum>(DataEntry.Null, IfcDataOriginEnum.NULL);
      }
      // LABEL UserDefinedDataOrigin
      var e7 = (6 < data.Count) ? data[6] : "$";
      Entry<IfcId> userDefinedDataOrigin;
      if (!ImportIO.TryFromIfcString(e7, out userDefinedDataOrigin))
      {
        successful_8 = false;
        Messages.Handle(Messages.Type.Error, "IfcRegularTimeSeries " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + e7);
        userDefinedDataOrigin = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      // LABEL Unit
      var e8 = (7 < data.Count) ? data[7] : "$";
      Entry<IfcId> unit;
      // Unit is read as a select value, so unlike the other references it is parsed with the
      // database.
      if (!ImportIO.TrySelectFromIfcString(e8, database, out unit))
      {
        successful_8 = false;
        Messages.Handle(Messages.Type.Error, "IfcRegularTimeSeries " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + e8);
        unit = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      // LABEL TimeStep
      var e9 = (8 < data.Count) ? data[8] : "$";
      Entry<double> timeStep;
      if (!ImportIO.TryFromIfcString(e9, out timeStep))
      {
        successful_8 = false;
        Messages.Handle(Messages.Type.Error, "IfcRegularTimeSeries " + id.ToIfcString() + " : Cannot parse Entry<double> from " + e9);
        timeStep = new Entry<double>(DataEntry.Null, 0.0);
      }
      // LABEL Values
      var e10 = (9 < data.Count) ? data[9] : "$";
      Entry<ReadOnlyCollection<IfcId>> values;
      if (!ImportIO.TryFromIfcString(e10, out values))
      {
        successful_8 = false;
        Messages.Handle(Messages.Type.Error, "IfcRegularTimeSeries " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + e10);
        // A failed Values falls back to a shared empty collection instead of null.
        values = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      return (successful_8, new IfcRegularTimeSeries(database, id, name, description, startTime, endTime, timeSeriesDataType, dataOrigin, userDefinedDataOrigin, unit, timeStep, values));
    }
    public override string ToString()
    {
      // Field order must match the reading order in TryRegularTimeSeriesFromIfcString, or a
      // written record will not read back to the same attributes.
      return IfcId.ToIfcString() + "= IFCREGULARTIMESERIES(" +
        Name.SelectToIfcString(Database) + "," +
        Description.SelectToIfcString(Database) + "," +
        StartTime.SelectToIfcString(Database) + "," +
        EndTime.SelectToIfcString(Database) + "," +
        TimeSeriesDataType.ToIfcString() + "," +
        DataOrigin.ToIfcString() + "," +
        UserDefinedDataOrigin.SelectToIfcString(Database) + "," +
        Unit.SelectToIfcString(Database) + "," +
        TimeStep.ToIfcString() + "," +
        Values.ToIfcString() + ");";
    }

    /// <summary>
    /// Yields the base class's ids first, then each non-null id in Values. Values is skipped when
    /// it is unset or its collection is null.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      foreach (var referencedIfcId in base.ReferencedIfcIds())
        yield return referencedIfcId;

      if ((Values.Data == DataEntry.Value) && (Values.Value != null))
      {
        foreach (var x in Values.Value.Where(id => !id.IsNull))
          yield return x;
      }
    }

    /// <summary>
    /// Rebuilds this object in other, with its own id and every reference translated through map by
    /// IfcIdCopy. The enum entries and TimeStep are carried over unchanged, and the public
    /// constructor registers the copy.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var id = IfcId.IfcIdCopy(map);
      var name = Name.IfcIdCopy(map);
      var description = Description.IfcIdCopy(map);
      var startTime = StartTime.IfcIdCopy(map);
      var endTime = EndTime.IfcIdCopy(map);
      var userDefinedDataOrigin = UserDefinedDataOrigin.IfcIdCopy(map);
      var unit = Unit.IfcIdCopy(map);
      var values = Values.IfcIdCopy(map);

      new IfcRegularTimeSeries(other, id, name, description, startTime, endTime, TimeSeriesDataType, DataOrigin, userDefinedDataOrigin, unit, TimeStep, values);
    }

    /// <summary>
    /// Copies this object, and what it references, into target, reusing an equal object there when
    /// one exists. map holds source-to-target ids and also marks visited objects: an object already
    /// in map returns at once, so a shared reference is copied only once.
    /// </summary>
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      if (!map.ContainsKey(IfcId))
      {
        // References are spawned first, so the hash and the probe below hold target ids, as the
        // objects already in target do.
        var name = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var description = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var startTime = StartTime.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var endTime = EndTime.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var userDefinedDataOrigin = UserDefinedDataOrigin.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var unit = Unit.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var values = Values.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

        var contentHash = ComputeContentHash(name, description, startTime, endTime, TimeSeriesDataType, DataOrigin, userDefinedDataOrigin, unit, TimeStep, values);
        var existingIds = target.ExistingIfcId(new IfcRegularTimeSeries(null, IfcId.Null, name, description, startTime, endTime, TimeSeriesDataType, DataOrigin, userDefinedDataOrigin, unit, TimeStep, values, contentHash));
        if (existingIds != null)
        {
          // Candidates are tried in ascending id order. The first one that DeepEquals this object,
          // add-ons included, is mapped and reused, and nothing new is created.
          foreach (var existingId in existingIds.OrderBy(x => x.Id))
          {
            var x = (IfcRegularTimeSeries)target.GetObject(existingId);
            if (DeepEquals(thisAddOns, x, targetAddOns, false))
            {
              map.Add(IfcId, existingId);
              return;
            }
          }
        }

        // No equal object was found, so a new one is created with the next free target id.
        var n = new IfcRegularTimeSeries(target, new IfcId(target.MaxIfcId() + 1), name, description, startTime, endTime, TimeSeriesDataType, DataOrigin, userDefinedDataOrigin, unit, TimeStep, values, contentHash);
        n.AddToDatabase();
        // Mapped before the add-ons are spawned, so each add-on call can already find this
        // object's target id in map.
        map.Add(IfcId, n.IfcId);

        // Add-ons listed for this object in thisAddOns are spawned onto the new copy, with n's id
        // as the hook. Ids that GetObject cannot resolve are skipped.
        if (thisAddOns.TryGetValue(IfcId, out var addOns) && addOns != null)
        {
          foreach (var x in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
            x.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, n.IfcId);
        }
      }
    }

    /// <summary>
    /// Does nothing when called; AddOnTo likewise names no host object.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }

    /// <summary>
    /// This type has no attributes outside its content, so same data and same content are one test.
    /// </summary>
    public override bool SameData(IIfcBase item) { return SameContent(item); }

    /// <summary>
    /// Compares every attribute with ==, except Values, which uses ContentEquals. Returns false for
    /// null or for an item of another type.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item != null)
      {
        var other = item as IfcRegularTimeSeries;
        if (other != null)
        {
          return
            Name == other.Name &&
            Description == other.Description &&
            StartTime == other.StartTime &&
            EndTime == other.EndTime &&
            TimeSeriesDataType == other.TimeSeriesDataType &&
            DataOrigin == other.DataOrigin &&
            UserDefinedDataOrigin == other.UserDefinedDataOrigin &&
            Unit == other.Unit &&
            TimeStep == other.TimeStep &&
            Values.ContentEquals(other.Values);
        }
      }
      return false;
    }

    /// <summary>
    /// Folds the attributes into a CRC-32 in declaration order. Each enum adds its Data byte, and
    /// its value byte only when Data is Value: an unset entry adds one byte and a set one two, so
    /// an unset entry hashes the same whatever value it holds.
    /// </summary>
    static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> startTime_3, Entry<IfcId> endTime_4, Entry<IfcTimeSeriesDataTypeEnum> timeSeriesDataType_5, Entry<IfcDataOriginEnum> dataOrigin_6, Entry<IfcId> userDefinedDataOrigin_7, Entry<IfcId> unit_8, Entry<double> timeStep_9, Entry<ReadOnlyCollection<IfcId>> values_10)
    {
      var c2 = new Crc32();
      ImportIO.Add(c2, name_1);
      ImportIO.Add(c2, description_2);
      ImportIO.Add(c2, startTime_3);
      ImportIO.Add(c2, endTime_4);
      c2.Add((byte)timeSeriesDataType_5.Data);
      if (timeSeriesDataType_5.Data == DataEntry.Value)
        c2.Add((byte)timeSeriesDataType_5.Value);
      c2.Add((byte)dataOrigin_6.Data);
      if (dataOrigin_6.Data == DataEntry.Value)
        c2.Add((byte)dataOrigin_6.Value);
      ImportIO.Add(c2, userDefinedDataOrigin_7);
      ImportIO.Add(c2, unit_8);
      ImportIO.Add(c2, timeStep_9);
      ImportExtensions.Add(c2, values_10);
      return c2.Inverse;
    }

    /// <summary>
    /// Yields nothing: a time series is not an add-on of any object.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

    /// <summary>
    /// Works like ComputeContentHash, but each reference is hashed by what it points to, through
    /// AddDeepHash with the add-on lists, so equal objects with different ids can hash alike. The
    /// hash of this object's own add-on list is appended last, taken as null when the dictionary or
    /// the key is missing.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var x = new Crc32();
      ImportDeepComparison.AddDeepHash(x, Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(x, Database, Description, addOns);
      ImportDeepComparison.AddDeepHash(x, Database, StartTime, addOns);
      ImportDeepComparison.AddDeepHash(x, Database, EndTime, addOns);
      x.Add((byte)TimeSeriesDataType.Data);
      if (TimeSeriesDataType.Data == DataEntry.Value)
        x.Add((byte)TimeSeriesDataType.Value);
      x.Add((byte)DataOrigin.Data);
      if (DataOrigin.Data == DataEntry.Value)
        x.Add((byte)DataOrigin.Value);
      ImportDeepComparison.AddDeepHash(x, Database, UserDefinedDataOrigin, addOns);
      ImportDeepComparison.AddDeepHash(x, Database, Unit, addOns);
      ImportIO.Add(x, TimeStep);
      ImportDeepComparison.AddDeepHash(x, Database, Values, addOns);

      List<IfcId> relatedAddOns;
      var relatedAddOns_ = (addOns != null && addOns.TryGetValue(IfcId, out relatedAddOns)) ? relatedAddOns : null;
      x.Add(SharedDeepComparison.DeepHashExpressSet(Database, relatedAddOns_, addOns, true));

      return x.Inverse;
    }
    /// <summary>
    /// Compares field by field across two databases and returns false at the first difference.
    /// References are compared by what they point to, enums and TimeStep by value. It covers the
    /// same fields as DeepHash and ends by comparing the two add-on lists, each taken as null when
    /// its dictionary or key is absent.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null)
        return false;
      var x = item as IfcRegularTimeSeries;
      if (x == null)
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, x.Database, x.Name, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, x.Database, x.Description, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, StartTime, thisAddOns, x.Database, x.StartTime, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, EndTime, thisAddOns, x.Database, x.EndTime, itemAddOns))
        return false;
      if (TimeSeriesDataType != x.TimeSeriesDataType)
        return false;
      if (DataOrigin != x.DataOrigin)
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, UserDefinedDataOrigin, thisAddOns, x.Database, x.UserDefinedDataOrigin, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, Unit, thisAddOns, x.Database, x.Unit, itemAddOns))
        return false;
      if (TimeStep != x.TimeStep)
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, Values, thisAddOns, x.Database, x.Values, itemAddOns))
        return false;

      List<IfcId> id1, id2;
      var id1_ = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out id1)) ? id1 : null;
      var id2_ = (itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out id2)) ? id2 : null;

      return SharedDeepComparison.DeepEqualsExpressSet(Database, id1_, thisAddOns, x.Database, id2_, itemAddOns, true);
    }

  }
}
