namespace NotIfc.Ifc4x3Add2
{
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Linq;
  using Obtevia;

  /// <summary>
  /// <para>
  /// Individual time value pair at a particular time step for irregular time series.
  /// </para>
  /// </summary>
  public sealed class IfcIrregularTimeSeriesValue : IfcBase
  {
    /// <summary>
    /// <para>
    /// Instant at which the specified value applies.
    /// </para>
    /// </summary>
    public readonly Entry<IfcId> TimeStamp;
    /// <summary>
    /// <para>
    /// Values that are to be specified as a list, for example representing a two- or three-dimensional vector such as acceleration data or wind direction. All values are of the same type as defined in "TimeSeriesDataType".
    /// </para>
    /// </summary>
    public readonly Entry<ReadOnlyCollection<IfcId>> ListValues;
    /// <summary>
    /// Returns IfcClassId.IfcIrregularTimeSeriesValue.
    /// </summary>
    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcIrregularTimeSeriesValue;
    }
    /// <summary>
    /// Constructor of IfcIrregularTimeSeriesValue.
    /// </summary>
    public IfcIrregularTimeSeriesValue(IfcDatabase database, IfcId id, Entry<IfcId> timeStamp_1, Entry<ReadOnlyCollection<IfcId>> listValues_2)
      : this(database, id, timeStamp_1, listValues_2, ComputeContentHash(timeStamp_1, listValues_2))
    {
      // The public constructor stores the entity immediately, so file reading and copying need no
      // separate registration step.
      AddToDatabase();
    }
    /// <summary>
    /// Constructor of IfcIrregularTimeSeriesValue.
    /// </summary>
    private IfcIrregularTimeSeriesValue(IfcDatabase database, IfcId id, Entry<IfcId> timeStamp_1, Entry<ReadOnlyCollection<IfcId>> listValues_2, uint contentHash)
      : base(database, id, contentHash)
    {
      TimeStamp = timeStamp_1;
      ListValues = listValues_2;
    }
    /// <summary>
    /// Spawn IfcIrregularTimeSeriesValue that implements all attributes, matches existing or crates a new in database.
    /// </summary>
    public static IfcIrregularTimeSeriesValue Spawn(IfcDatabase db, Entry<IfcId> timeStamp_1, Entry<ReadOnlyCollection<IfcId>> listValues_2)
    {
      // The same hash goes to the probe and to the stored object, so content lookups stay
      // consistent with ComputeContentHash.
      uint contentHash = ComputeContentHash(timeStamp_1, listValues_2);
      // The probe has no database and a null id and uses the private constructor, so it is never
      // stored.
      IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcIrregularTimeSeriesValue(null, IfcId.Null,
        timeStamp_1, listValues_2, contentHash));
      // Any non-null result counts as a match; with several matches the lowest id is returned so
      // repeated calls resolve to the same entity.
      if (existing != null)
      {
        return (IfcIrregularTimeSeriesValue)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
      }
      // A new entity takes the next id above the current maximum and must be registered
      // explicitly, because the private constructor does not do it.
      IfcIrregularTimeSeriesValue obj = new IfcIrregularTimeSeriesValue(db, new IfcId(db.MaxIfcId() + 1),
        timeStamp_1, listValues_2, contentHash);
      obj.AddToDatabase();
      return obj;
    }
    /// <summary>
    /// Try to spawn IfcIrregularTimeSeriesValue from string (a list of all attributes as strings)
    /// </summary>
    /// <remarks>
    /// If a value isn't successfully parsed it will be null (i.e. considered unset)
    /// </remarks>
    /// <param name="database">IfcDatabase where the entity should be spawned</param>
    /// <param name="id">IfcId of the new entity</param>
    /// <param name="c">Change/revision of the entity</param>
    /// <param name="data">Attributes given as strings (typically from ifc-file)</param>
    /// <returns>Boolean telling if all attributes where parsed successfully and IfcIrregularTimeSeriesValue as IfcBase</returns>
    public static (bool Success, IfcBase Item) TryIrregularTimeSeriesValueFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
    {
      string str;
      bool parsedCorrectly = true;
      // A missing attribute is read as "$", the unset marker, so short input produces unset values
      // instead of an index error.
      str = 0 < data.Count ? data[0] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> timeStamp_1))
      {
        parsedCorrectly = false;
        Messages.Handle(Messages.Type.ERROR, "IfcIrregularTimeSeriesValue " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
        timeStamp_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      str = 1 < data.Count ? data[1] : "$";
      // The list items are a select, so the database is passed to resolve which referenced entity
      // type each item names.
      if (!ImportIO.TrySelectFromIfcString(str, database, out Entry<ReadOnlyCollection<IfcId>> listValues_2))
      {
        parsedCorrectly = false;
        Messages.Handle(Messages.Type.ERROR, "IfcIrregularTimeSeriesValue " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + str);
        // A failed list becomes an unset entry with an empty collection, never null, and the
        // entity is still created under the given id.
        listValues_2 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      return (parsedCorrectly, new IfcIrregularTimeSeriesValue(database, id,
        timeStamp_1, listValues_2));
    }
    /// <summary>
    /// returns string in IFC-file convention
    /// </summary>
    public override string ToString() { return ImportIO.ToIfcString(IfcId) + "= IFCIRREGULARTIMESERIESVALUE(" + ImportIO.SelectToIfcString(TimeStamp, Database) + "," + ImportIO.SelectToIfcString(ListValues, Database) + ");"; }
    /// <summary>
    /// Collection of entities referenced by this entity (directly in attributes) by IfcId.
    /// </summary>
    /// Notice that same ifcId can occur multiple times.
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // Only a set, non-null timestamp is reported as a reference; list entries that are null are
      // skipped as well, and repeated ids are yielded each time.
      if (TimeStamp.Data == DataEntry.Value)
      {
        IfcId id = TimeStamp.Value;
        if (!id.IsNull)
          yield return TimeStamp.Value;
      }
      if (ListValues.Data == DataEntry.Value && ListValues.Value != null)
        foreach (IfcId id in ListValues.Value.Where(x => !x.IsNull))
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
      IfcId id = IfcId.IfcIdCopy(map);
      Entry<IfcId> newTimeStamp_1 = TimeStamp.IfcIdCopy(map);
      // Mapped ids are swapped for their copies and unmapped ones are kept, so a copy inside the
      // same database can point to both new and existing entities.
      Entry<ReadOnlyCollection<IfcId>> newListValues_2 = ListValues.IfcIdCopy(map);
      new IfcIrregularTimeSeriesValue(other, id, 
        newTimeStamp_1, newListValues_2);
    }
    /// <inheritdoc />
    public override bool SameData(IIfcBase item) { return SameContent(item); }
    /// <inheritdoc />
    public override bool SameContent(IIfcBase item)
    {
      if (item == null)
        return false;
      if (!(item is IfcIrregularTimeSeriesValue entity))
        return false;
      // The timestamp compares as a single reference id, while the list is compared element by
      // element.
      if (TimeStamp != entity.TimeStamp)
        return false;
      if (!ListValues.ContentEquals(entity.ListValues))
        return false;
      return true;
    }
    /// <summary>
    /// Changing the order of the two additions changes every hash and breaks matching against
    /// entities hashed before.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> timeStamp_1, Entry<ReadOnlyCollection<IfcId>> listValues_2)
    {
      Crc32 crc = new Crc32();
      crc.Add(timeStamp_1);
      crc.Add(listValues_2);
      return crc.Inverse;
    }

    /// <summary>
    /// IfcIrregularTimeSeriesValue is not AddOn to any entity
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo()
    {
        return Enumerable.Empty<IfcId>();
    }
    /// <inheritdoc />
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      Crc32 crc = new Crc32();
      // References are hashed by following them into the database, so equal content under
      // different ids gives the same deep hash.
      crc.AddDeepHash(Database, TimeStamp, addOns);
      crc.AddDeepHash(Database, ListValues, addOns);
      // Add-ons registered under this entity's id are included; with no map or no entry an empty
      // set is hashed.
      List<IfcId> addOnIds = addOns != null && addOns.TryGetValue(IfcId, out var ids) ? ids : null;
      crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnIds, addOns, true));
      return crc.Inverse;
    }
    /// <inheritdoc />
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null)
        return false;
      if (!(item is IfcIrregularTimeSeriesValue entity))
        return false;
      // Referenced entities are compared by content across the two databases, consistent with
      // DeepHash.
      if (!Database.DeepEquals(TimeStamp, thisAddOns, entity.Database, entity.TimeStamp, itemAddOns))
        return false;
      if (!Database.DeepEquals(ListValues, thisAddOns, entity.Database, entity.ListValues, itemAddOns))
        return false;
      // Each side's add-ons are found under its own id in its own map, because the two entities
      // may sit in different databases.
      List<IfcId> addOnIds = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var ids) ? ids : null;
      List<IfcId> otherAddOnIds = itemAddOns != null && itemAddOns.TryGetValue(entity.IfcId, out var ids2) ? ids2 : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, addOnIds, thisAddOns, entity.Database, otherAddOnIds, itemAddOns, true);
    }
  }
}
