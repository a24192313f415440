/*
 * Models a metric constraint record that lives in an IfcDatabase. It adds a benchmark enum and
 * three id entries to the fields inherited from the constraint base. A record is created in one of
 * three ways. The public constructor registers itself at once. Spawn reuses a record with equal
 * content or appends one under the next free id. The parser builds a record from positional text
 * fields, which ToString writes back in the same order. A content hash built from all fields is
 * handed to the database as a lookup key, and SameContent compares fields directly. DeepHash and
 * DeepEquals go further and follow referenced records and add-on lists, so content can match
 * across databases where ids differ. SpawnDeepCopyTo builds on these to copy a record into another
 * database, reusing a deep-equal record there or creating a new one, and records each
 * source-to-target id pairing in a shared map.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
  /// <summary>
  /// Sealed, so every type test against IfcMetric in SameContent and DeepEquals matches only this
  /// exact class.
  /// </summary>
  public sealed class IfcMetric : IfcConstraint
  {
    /// <summary>
    /// Enum entry that is hashed as its data-kind byte, followed by its value byte only when the
    /// kind is Value.
    /// </summary>
    public readonly Entry<IfcBenchmarkEnum> Benchmark;
    /// <summary>
    /// ValueSource, DataValue and ReferencePath hold ids of other records and appear in
    /// ReferencedIfcIds only when they carry a non-null value.
    /// </summary>
    public readonly Entry<IfcId> ValueSource;
    public readonly Entry<IfcId> DataValue;
    public readonly Entry<IfcId> ReferencePath;

    public override IfcClassId ClassId() => IfcClassId.IfcMetric;

    /// <summary>
    /// Computes the content hash from the same arguments, chains to the private constructor to set
    /// every field, and only then calls AddToDatabase. The record is therefore registered under the
    /// given id as soon as it is built. The parser and AddCopyTo rely on this.
    /// </summary>
    public IfcMetric(IfcDatabase database, IfcId id,
      Entry<IfcId> name_1,
      Entry<IfcId> description_2,
      Entry<IfcConstraintEnum> constraintGrade_3,
      Entry<IfcId> constraintSource_4,
      Entry<IfcId> creatingActor_5,
      Entry<IfcId> creationTime_6,
      Entry<IfcId> userDefinedGrade_7,
      Entry<IfcBenchmarkEnum> benchmark_8,
      Entry<IfcId> valueSource_9,
      Entry<IfcId> dataValue_10,
      Entry<IfcId> referencePath_11) : this(database, id, name_1,
      description_2,
      constraintGrade_3,
      constraintSource_4,
      creatingActor_5,
      creationTime_6,
      userDefinedGrade_7,
      benchmark_8,
      valueSource_9,
      dataValue_10,
      referencePath_11, ComputeContentHash(name_1,
      description_2,
      constraintGrade_3,
      constraintSource_4,
      creatingActor_5,
      creationTime_6,
      userDefinedGrade_7,
      benchmark_8,
      valueSource_9,
      dataValue_10,
      referencePath_11)) {AddToDatabase();}
    
    /// <summary>
    /// Sets fields but never registers. Spawn and SpawnDeepCopyTo use it with a null database and
    /// IfcId.Null to build a probe that exists only to query for equal content.
    /// </summary>
    IfcMetric(IfcDatabase database, IfcId id,
      Entry<IfcId> name_1,
      Entry<IfcId> description_2,
      Entry<IfcConstraintEnum> constraintGrade_3,
      Entry<IfcId> constraintSource_4,
      Entry<IfcId> creatingActor_5,
      Entry<IfcId> creationTime_6,
      Entry<IfcId> userDefinedGrade_7,
      Entry<IfcBenchmarkEnum> benchmark_8,
      Entry<IfcId> valueSource_9,
      Entry<IfcId> dataValue_10,
      Entry<IfcId> referencePath_11,
      uint contentHash) : base(database, id,
      name_1,
      description_2,
      constraintGrade_3,
      constraintSource_4,
      creatingActor_5,
      creationTime_6,
      userDefinedGrade_7,contentHash) {
      Benchmark = benchmark_8;
      ValueSource = valueSource_9;
      DataValue = dataValue_10;
      ReferencePath = referencePath_11;
      // AddToDatabase should be called outside since database is not completely set up yet
    }

    /// <summary>
    /// Deduplicating factory: returns an existing record with identical content if the database has
    /// one; otherwise it creates, registers and returns a new record.
    /// </summary>
    public static IfcMetric Spawn(IfcDatabase db,
      Entry<IfcId> name_1,
      Entry<IfcId> description_2,
      Entry<IfcConstraintEnum> constraintGrade_3,
      Entry<IfcId> constraintSource_4,
      Entry<IfcId> creatingActor_5,
      Entry<IfcId> creationTime_6,
      Entry<IfcId> userDefinedGrade_7,
      Entry<IfcBenchmarkEnum> benchmark_8,
      Entry<IfcId> valueSource_9,
      Entry<IfcId> dataValue_10,
      Entry<IfcId> referencePath_11) {

      // Hashed once and passed to both the probe and any new record, so both carry the same key.
      uint contentHash = ComputeContentHash(name_1,
        description_2,
        constraintGrade_3,
        constraintSource_4,
        creatingActor_5,
        creationTime_6,
        userDefinedGrade_7,
        benchmark_8,
        valueSource_9,
        dataValue_10,
        referencePath_11);

      // The probe is never added to any database, because the private constructor skips
      // AddToDatabase.
      IEnumerable<IfcId> equalContentIfcIds = db.ExistingIfcId(new IfcMetric(null, IfcId.Null,
        name_1,
        description_2,
        constraintGrade_3,
        constraintSource_4,
        creatingActor_5,
        creationTime_6,
        userDefinedGrade_7,
        benchmark_8,
        valueSource_9,
        dataValue_10,
        referencePath_11, contentHash));

      // A null result means no match. Otherwise the match with the smallest numeric Id wins, so
      // candidates 12 and 7 return record 7.
      if (equalContentIfcIds != null)
        return (IfcMetric) db.GetObject(new IfcId(equalContentIfcIds.Select(x => x.Id).Min()));
      
      // The new id is one past the current maximum, so a database whose highest id is 41 gets
      // record 42.
      IfcMetric newIfcMetric = new IfcMetric(db, new IfcId(db.MaxIfcId() + 1),
        name_1,
        description_2,
        constraintGrade_3,
        constraintSource_4,
        creatingActor_5,
        creationTime_6,
        userDefinedGrade_7,
        benchmark_8,
        valueSource_9,
        dataValue_10,
        referencePath_11, contentHash);
      newIfcMetric.AddToDatabase();
      return newIfcMetric;
    }

    /// <summary>
    /// Reads eleven positional fields in constructor order. Each field that fails to parse logs a
    /// warning, clears parseSuccessful and is replaced by a null entry, so a record is still built
    /// and returned alongside the flag.
    /// </summary>
    public static (bool parseSuccessful, IfcBase item) TryMetricFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid qGuid, List<string> data)
    {
      bool parseSuccessful = true;
      string d;

      // Positions past the end of the list read as "$", the STEP unset marker. With nine items,
      // fields 9 and 10 both get "$".
      d = (0 < data.Count) ? data[0] : "$";
      if(!ImportIO.TryFromIfcString(d, out Entry<IfcId> name_1))
      {
        parseSuccessful = false;
        Messages.Handle(Messages.Type.Warning, "IfcMetric " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+ d);
        name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      d = (1 < data.Count) ? data[1] : "$";
      if(!ImportIO.TryFromIfcString(d, out Entry<IfcId> description_2))
      {
        parseSuccessful = false;
        Messages.Handle(Messages.Type.Warning, "IfcMetric " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+ d);
        description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      d = (2 < data.Count) ? data[2] : "$";
      if(!ImportIO.TryFromIfcString(d, out Entry<IfcConstraintEnum> constraintGrade_3))
      {
        parseSuccessful = false;
        Messages.Handle(Messages.Type.Warning, "IfcMetric " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcConstraintEnum> from "+ d);
        constraintGrade_3 = new Entry<IfcConstraintEnum>(DataEntry.Null, IfcConstraintEnum.NULL);
      }
      d = (3 < data.Count) ? data[3] : "$";
      if(!ImportIO.TryFromIfcString(d, out Entry<IfcId> constraintSource_4))
      {
        parseSuccessful = false;
        Messages.Handle(Messages.Type.Warning, "IfcMetric " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+ d);
        constraintSource_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      d = (4 < data.Count) ? data[4] : "$";
      // CreatingActor is parsed through the select variant, which also receives the database.
      if(!ImportIO.TrySelectFromIfcString(d, database, out Entry<IfcId> creatingActor_5))
      {
        parseSuccessful = false;
        Messages.Handle(Messages.Type.Warning, "IfcMetric " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from "+ d);
        creatingActor_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      d = (5 < data.Count) ? data[5] : "$";
      if(!ImportIO.TryFromIfcString(d, out Entry<IfcId> creationTime_6))
      {
        parseSuccessful = false;
        Messages.Handle(Messages.Type.Warning, "IfcMetric " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+ d);
        creationTime_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      d = (6 < data.Count) ? data[6] : "$";
      if(!ImportIO.TryFromIfcString(d, out Entry<IfcId> userDefinedGrade_7))
      {
        parseSuccessful = false;
        Messages.Handle(Messages.Type.Warning, "IfcMetric " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+ d);
        userDefinedGrade_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      d = (7 < data.Count) ? data[7] : "$";
      if(!ImportIO.TryFromIfcString(d, out Entry<IfcBenchmarkEnum> benchmark_8))
      {
        parseSuccessful = false;
        Messages.Handle(Messages.Type.Warning, "IfcMetric " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcBenchmarkEnum> from "+ d);
        benchmark_8 = new Entry<IfcBenchmarkEnum>(DataEntry.Null, IfcBenchmarkEnum.NULL);
      }
      d = (8 < data.Count) ? data[8] : "$";
      if(!ImportIO.TryFromIfcString(d, out Entry<IfcId> valueSource_9))
      {
        parseSuccessful = false;
        Messages.Handle(Messages.Type.Warning, "IfcMetric " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+ d);
        valueSource_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      d = (9 < data.Count) ? data[9] : "$";
      // DataValue is also parsed through the select variant with the database.
      if(!ImportIO.TrySelectFromIfcString(d, database, out Entry<IfcId> dataValue_10))
      {
        parseSuccessful = false;
        Messages.Handle(Messages.Type.Warning, "IfcMetric " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from "+ d);
        dataValue_10 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      d = (10 < data.Count) ? data[10] : "$";
      if(!ImportIO.TryFromIfcString(d, out Entry<IfcId> referencePath_11))
      {
        parseSuccessful = false;
        Messages.Handle(Messages.Type.Warning, "IfcMetric " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+ d);
        referencePath_11 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      
      // Uses the public constructor, so the record is registered under the given id even when
      // parseSuccessful is false.
      return (parseSuccessful, new IfcMetric(database, id,
        name_1,
        description_2,
        constraintGrade_3,
        constraintSource_4,
        creatingActor_5,
        creationTime_6,
        userDefinedGrade_7,
        benchmark_8,
        valueSource_9,
        dataValue_10,
        referencePath_11));
    }

    /// <summary>
    /// Emits a STEP-style line in the form "#id= IFCMETRIC(f1,...,f11);". The field order here must
    /// stay aligned with the parse order in TryMetricFromIfcString for a round trip to work.
    /// </summary>
    public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCMETRIC(" +
      ImportIO.SelectToIfcString(Name, Database) + "," +
      ImportIO.SelectToIfcString(Description, Database) + "," +
      ImportIO.ToIfcString(ConstraintGrade) + "," +
      ImportIO.SelectToIfcString(ConstraintSource, Database) + "," +
      ImportIO.SelectToIfcString(CreatingActor, Database) + "," +
      ImportIO.SelectToIfcString(CreationTime, Database) + "," +
      ImportIO.SelectToIfcString(UserDefinedGrade, Database) + "," +
      ImportIO.ToIfcString(Benchmark) + "," +
      ImportIO.SelectToIfcString(ValueSource, Database) + "," +
      ImportIO.SelectToIfcString(DataValue, Database) + "," +
      ImportIO.ToIfcString(ReferencePath) + ");";

    /// <summary>
    /// Lazily yields the base class's referenced ids first, then each of the three own id entries
    /// that holds a non-null value.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      foreach(IfcId id in base.ReferencedIfcIds())
        yield return id;
      if(ValueSource.Data == DataEntry.Value)
      {
        IfcId id = ValueSource.Value;
        if(!(id.IsNull))
          yield return ValueSource.Value;
      }
      if(DataValue.Data == DataEntry.Value)
      {
        IfcId id = DataValue.Value;
        if(!(id.IsNull))
          yield return DataValue.Value;
      }
      if(ReferencePath.Data == DataEntry.Value)
      {
        IfcId id = ReferencePath.Value;
        if(!(id.IsNull))
          yield return ReferencePath.Value;
      }
      
    }

    /// <summary>
    /// Remaps this record's id and every id entry through map; the two enum entries are reused
    /// unchanged. The public constructor registers the copy in other. The map itself is not updated
    /// here.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      IfcId newIfcId = this.IfcId.IfcIdCopy(map);
      Entry<IfcId> newName1 = Name.IfcIdCopy(map);
      Entry<IfcId> newDescription2 = Description.IfcIdCopy(map);
      Entry<IfcId> newConstraintSource4 = ConstraintSource.IfcIdCopy(map);
      Entry<IfcId> newCreatingActor5 = CreatingActor.IfcIdCopy(map);
      Entry<IfcId> newCreationTime6 = CreationTime.IfcIdCopy(map);
      Entry<IfcId> newUserDefinedGrade7 = UserDefinedGrade.IfcIdCopy(map);
      Entry<IfcId> newValueSource9 = ValueSource.IfcIdCopy(map);
      Entry<IfcId> newDataValue10 = DataValue.IfcIdCopy(map);
      Entry<IfcId> newReferencePath11 = ReferencePath.IfcIdCopy(map);
      new IfcMetric(other, newIfcId,
      newName1,
      newDescription2,
      ConstraintGrade,
      newConstraintSource4,
      newCreatingActor5,
      newCreationTime6,
      newUserDefinedGrade7,
      Benchmark,
      newValueSource9,
      newDataValue10,
      newReferencePath11);
    }

    /// <summary>
    /// Deep copy into target with deduplication. The map serves both as a visited set and as the
    /// output of source-to-target id pairings.
    /// </summary>
    public override void SpawnDeepCopyTo(
      Dictionary<IfcId, IfcId> map,
      Dictionary<IfcId, List<IfcId>> thisAddOns,
      IfcDatabase target,
      Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      // Already copied: the earlier pairing stands and nothing is done.
      if(map.ContainsKey(this.IfcId))
      {
      }
      else
      {
        // Referenced records are spawned first, so these entries already carry target ids. The
        // hash and probe below therefore describe the record as it would look in target.
        var sameName1 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var sameDescription2 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var sameConstraintSource4 = ConstraintSource.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var sameCreatingActor5 = CreatingActor.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var sameCreationTime6 = CreationTime.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var sameUserDefinedGrade7 = UserDefinedGrade.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var sameValueSource9 = ValueSource.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var sameDataValue10 = DataValue.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var sameReferencePath11 = ReferencePath.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        uint contentHash = ComputeContentHash(sameName1,
          sameDescription2,
          ConstraintGrade,
          sameConstraintSource4,
          sameCreatingActor5,
          sameCreationTime6,
          sameUserDefinedGrade7,
          Benchmark,
          sameValueSource9,
          sameDataValue10,
          sameReferencePath11);

        // Candidates from the content lookup are checked in ascending Id order. The first one
        // whose deep comparison, including add-ons, succeeds is mapped to, and the method returns
        // without spawning this record's add-ons.
        var samecontent = target.ExistingIfcId(new IfcMetric(null, IfcId.Null,
          sameName1,
          sameDescription2,
          ConstraintGrade,
          sameConstraintSource4,
          sameCreatingActor5,
          sameCreationTime6,
          sameUserDefinedGrade7,
          Benchmark,
          sameValueSource9,
          sameDataValue10,
          sameReferencePath11, contentHash));

        if(!(samecontent is null))
        foreach(IfcId sameIfcId in samecontent.OrderBy(x => x.Id))
        {
          IfcMetric sameitem = (IfcMetric) target.GetObject(sameIfcId);
          if(DeepEquals(thisAddOns, sameitem, targetAddOns, false))
          {
            map.Add(this.IfcId, sameIfcId);
            return;
          }
        }

        // When no candidate matches, a new record takes target's max id plus one, is registered,
        // and is mapped before its add-ons are spawned. That way the add-ons can resolve this
        // record through the map.
        IfcMetric newItem = new IfcMetric(target, new IfcId(target.MaxIfcId() + 1),
          sameName1,
          sameDescription2,
          ConstraintGrade,
          sameConstraintSource4,
          sameCreatingActor5,
          sameCreationTime6,
          sameUserDefinedGrade7,
          Benchmark,
          sameValueSource9,
          sameDataValue10,
          sameReferencePath11, contentHash);
        newItem.AddToDatabase();
        map.Add(this.IfcId, newItem.IfcId);
        
        // Add-on ids are resolved in this record's own database; ids with no object are skipped.
        // Each add-on is hooked onto the new target id.
        if(thisAddOns.TryGetValue(this.IfcId, out List<IfcId> addDataList))
          if(addDataList is not null)
          foreach(IfcBase addContainer in addDataList.Select(id => Database.GetObject(id)).Where(x => x is not null))
          {
            addContainer.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newItem.IfcId);
          }
      }
    }

    /// <summary>
    /// Does nothing, which is consistent with AddOnTo returning no hooks for this type.
    /// </summary>
    public override void SpawnAddOnTo(
      Dictionary<IfcId, IfcId> map,
      Dictionary<IfcId, List<IfcId>> thisAddOns,
      IfcDatabase target,
      Dictionary<IfcId, List<IfcId>> targetAddOns,
      IfcId hookId)
    {
    }

    /// <summary>
    /// Delegates to SameContent, so data and content equality are the same test for this type.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      return SameContent(item);
    }

    /// <summary>
    /// Compares all eleven entries with ==. The record's own id and database are not compared.
    /// Returns false for null or for any other type.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if(item is not null)
      if(item is IfcMetric typedItem)
          return 
          Name == typedItem.Name &&
          Description == typedItem.Description &&
          ConstraintGrade == typedItem.ConstraintGrade &&
          ConstraintSource == typedItem.ConstraintSource &&
          CreatingActor == typedItem.CreatingActor &&
          CreationTime == typedItem.CreationTime &&
          UserDefinedGrade == typedItem.UserDefinedGrade &&
          Benchmark == typedItem.Benchmark &&
          ValueSource == typedItem.ValueSource &&
          DataValue == typedItem.DataValue &&
          ReferencePath == typedItem.ReferencePath;

      return false;
    }

    /// <summary>
    /// Feeds the entries to a CRC-32 in field order, so reordering these calls changes every hash.
    /// Enum entries contribute their kind byte and add a value byte only when the kind is Value. As
    /// a result, two unset grades hash alike whatever their stored value.
    /// </summary>
    static uint ComputeContentHash(Entry<IfcId> name_1,
    Entry<IfcId> description_2,
    Entry<IfcConstraintEnum> constraintGrade_3,
    Entry<IfcId> constraintSource_4,
    Entry<IfcId> creatingActor_5,
    Entry<IfcId> creationTime_6,
    Entry<IfcId> userDefinedGrade_7,
    Entry<IfcBenchmarkEnum> benchmark_8,
    Entry<IfcId> valueSource_9,
    Entry<IfcId> dataValue_10,
    Entry<IfcId> referencePath_11)
    {
      Crc32 crc32 = new Crc32();
      crc32.Add(name_1);
      crc32.Add(description_2);
      crc32.Add((byte)constraintGrade_3.Data);
      if(constraintGrade_3.Data == DataEntry.Value)
        crc32.Add((byte)constraintGrade_3.Value);
      crc32.Add(constraintSource_4);
      crc32.Add(creatingActor_5);
      crc32.Add(creationTime_6);
      crc32.Add(userDefinedGrade_7);
      crc32.Add((byte)benchmark_8.Data);
      if(benchmark_8.Data == DataEntry.Value)
        crc32.Add((byte)benchmark_8.Value);
      crc32.Add(valueSource_9);
      crc32.Add(dataValue_10);
      crc32.Add(referencePath_11);

      return crc32.Inverse;
    }

    /// <summary>
    /// Returns an empty sequence: a metric hooks onto no other record as an add-on.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Mirrors the content hash, but each id entry is hashed through AddDeepHash using the database
    /// and addOns. The hash then ends with a digest of this record's add-on set. The callAsAddOn
    /// flag is not consulted.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      Crc32 crc32 = new Crc32();

      crc32.AddDeepHash(Database, Name, addOns);

      crc32.AddDeepHash(Database, Description, addOns);

      crc32.Add((byte)ConstraintGrade.Data);
      if(ConstraintGrade.Data == DataEntry.Value)
        crc32.Add((byte)ConstraintGrade.Value);

      crc32.AddDeepHash(Database, ConstraintSource, addOns);

      crc32.AddDeepHash(Database, CreatingActor, addOns);

      crc32.AddDeepHash(Database, CreationTime, addOns);

      crc32.AddDeepHash(Database, UserDefinedGrade, addOns);

      crc32.Add((byte)Benchmark.Data);
      if(Benchmark.Data == DataEntry.Value)
        crc32.Add((byte)Benchmark.Value);

      crc32.AddDeepHash(Database, ValueSource, addOns);

      crc32.AddDeepHash(Database, DataValue, addOns);

      crc32.AddDeepHash(Database, ReferencePath, addOns);

      List<IfcId> thisAddOns;
      // Resolves to null both when addOns is null and when this id has no add-on list.
      thisAddOns = ((addOns is not null) && addOns.TryGetValue(this.IfcId, out thisAddOns)) ? thisAddOns : null;
      crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));

      return crc32.Inverse;

    }

    /// <summary>
    /// Checks fields in declaration order and returns false at the first mismatch. Enum entries are
    /// compared directly, and id entries through Database.DeepEquals across both records'
    /// databases. Only when every field matches are the two add-on sets compared.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if(item == null)
          return false;
      if(item is not IfcMetric typedItem)
          return false;

      if(!Database.DeepEquals(Name, thisAddOns, typedItem.Database, typedItem.Name, itemAddOns))
        return false;

      if(!Database.DeepEquals(Description, thisAddOns, typedItem.Database, typedItem.Description, itemAddOns))
        return false;

      if(ConstraintGrade != typedItem.ConstraintGrade)
        return false;

      if(!Database.DeepEquals(ConstraintSource, thisAddOns, typedItem.Database, typedItem.ConstraintSource, itemAddOns))
        return false;

      if(!Database.DeepEquals(CreatingActor, thisAddOns, typedItem.Database, typedItem.CreatingActor, itemAddOns))
        return false;

      if(!Database.DeepEquals(CreationTime, thisAddOns, typedItem.Database, typedItem.CreationTime, itemAddOns))
        return false;

      if(!Database.DeepEquals(UserDefinedGrade, thisAddOns, typedItem.Database, typedItem.UserDefinedGrade, itemAddOns))
        return false;

      if(Benchmark != typedItem.Benchmark)
        return false;

      if(!Database.DeepEquals(ValueSource, thisAddOns, typedItem.Database, typedItem.ValueSource, itemAddOns))
        return false;

      if(!Database.DeepEquals(DataValue, thisAddOns, typedItem.Database, typedItem.DataValue, itemAddOns))
        return false;

      if(!Database.DeepEquals(ReferencePath, thisAddOns, typedItem.Database, typedItem.ReferencePath, itemAddOns))
        return false;

      List<IfcId> thisAddOnsFor;
      // Each side's add-on list is looked up in its own dictionary and falls back to null when the
      // dictionary is null or has no entry for that id.
      thisAddOnsFor = ((thisAddOns is not null) && thisAddOns.TryGetValue(this.IfcId, out thisAddOnsFor)) ? thisAddOnsFor : null;
      List<IfcId> itemAddOnsFor;
      itemAddOnsFor = ((itemAddOns is not null) && itemAddOns.TryGetValue(typedItem.IfcId, out itemAddOnsFor)) ? itemAddOnsFor : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnsFor, thisAddOns, typedItem.Database, itemAddOnsFor, itemAddOns, true);

    }
  }
}
