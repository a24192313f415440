/*
 * Represents a metric result of a constraint as an entity stored in an IfcDatabase. Next to the
 * constraint attributes passed to the base class, it holds a benchmark enum entry and three IfcId
 * reference entries in readonly fields. Entities enter the database in one of two ways: the public
 * constructor computes a content hash and registers itself, and Spawn first probes for an entity
 * with equal content and reuses it. Parsing reads eleven positional STEP arguments in the same
 * order that ToString writes them, and ComputeContentHash, DeepHash and DeepEquals walk the
 * attributes in that same order. AddCopyTo rebuilds the entity in another database with its
 * references remapped through an id map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2 {

  /// <summary>
  /// Defines the outcome of a condition (i.e. OK or NOT OK) or the numerical result of an assessment. Multiple IfcMetric s can be applied to a single IfcConstraint.
  /// </summary>
  public sealed class IfcMetric : IfcConstraint {
    /// <summary>
    /// Defines how IfcMetric.DataValue should be interpreted.
    /// </summary>
    public readonly Entry<IfcBenchmarkEnum> Benchmark;
    /// <summary>
    /// Reference entry to another entity; like DataValue and ReferencePath it is yielded by
    /// ReferencedIfcIds and remapped by AddCopyTo.
    /// </summary>
    public readonly Entry<IfcId> ValueSource;
    /// <summary>
    /// A value or reference to the result of this metric.
    /// </summary>
    public readonly Entry<IfcId> DataValue;
    /// <summary>
    /// Reference entry written last in the STEP output; it is reported by ReferencedIfcIds only
    /// when it is in the Value state and its id is not null.
    /// </summary>
    public readonly Entry<IfcId> ReferencePath;

    /// <summary>
    /// Returns the fixed class tag for this sealed type; every instance reports
    /// IfcClassId.IfcMetric.
    /// </summary>
    public override IfcClassId ClassId() {
      return IfcClassId.IfcMetric;
    }

    /// <summary>
    /// Public entry point used by parsing and copying. It derives the content hash from the
    /// arguments and then registers the finished entity with AddToDatabase, so constructing an
    /// instance with a database adds it under the given id as a side effect.
    /// </summary>
    public IfcMetric(IfcDatabase database, IfcId id, Entry<IfcId> name, Entry<IfcId> description, Entry<IfcConstraintEnum> constraintGrade, Entry<IfcId> constraintSource, Entry<IfcId> creatingActor, Entry<IfcId> creationTime, Entry<IfcId> userDefinedGrade, Entry<IfcBenchmarkEnum> benchmark, Entry<IfcId> valueSource, Entry<IfcId> dataValue, Entry<IfcId> referencePath)
    : this(database, id, name, description, constraintGrade, constraintSource, creatingActor, creationTime, userDefinedGrade, benchmark, valueSource, dataValue, referencePath,
           ComputeContentHash(name, description, constraintGrade, constraintSource, creatingActor, creationTime, userDefinedGrade, benchmark, valueSource, dataValue, referencePath)) {
      AddToDatabase();
    }
    /// <summary>
    /// Stores the values without registering anything. This lets Spawn build a probe instance with
    /// a null database and IfcId.Null for the existence lookup, and lets callers that already hold
    /// the hash avoid computing it again.
    /// </summary>
    IfcMetric(IfcDatabase database, IfcId id, Entry<IfcId> name, Entry<IfcId> description, Entry<IfcConstraintEnum> constraintGrade, Entry<IfcId> constraintSource, Entry<IfcId> creatingActor, Entry<IfcId> creationTime, Entry<IfcId> userDefinedGrade, Entry<IfcBenchmarkEnum> benchmark, Entry<IfcId> valueSource, Entry<IfcId> dataValue, Entry<IfcId> referencePath, uint contentHash)
    : base(database, id, name, description, constraintGrade, constraintSource, creatingActor, creationTime, userDefinedGrade, contentHash) {
      Benchmark = benchmark;
      ValueSource = valueSource;
      DataValue = dataValue;
      ReferencePath = referencePath;
    }

    /// <summary>
    /// Retrieves or spawns the managed granular data object based on a specified ID and property values
    /// </summary>
    public static IfcMetric Spawn(IfcDatabase db, Entry<IfcId> name, Entry<IfcId> description, Entry<IfcConstraintEnum> constraintGrade, Entry<IfcId> constraintSource, Entry<IfcId> creatingActor, Entry<IfcId> creationTime, Entry<IfcId> userDefinedGrade, Entry<IfcBenchmarkEnum> benchmark, Entry<IfcId> valueSource, Entry<IfcId> dataValue, Entry<IfcId> referencePath) {
      // The hash is computed once and shared by the probe and, when no match exists, by the new
      // entity.
      var localhash = ComputeContentHash(name, description, constraintGrade, constraintSource, creatingActor, creationTime, userDefinedGrade, benchmark, valueSource, dataValue, referencePath);
      // The probe is never added to a database; it only carries the content and hash that
      // ExistingIfcId matches against.
      var existing = db.ExistingIfcId(new IfcMetric(null, IfcId.Null, name, description, constraintGrade, constraintSource, creatingActor, creationTime, userDefinedGrade, benchmark, valueSource, dataValue, referencePath, localhash));
      // When several stored entities share this content, the lowest id wins: for example, matches
      // with ids 12 and 7 return the entity with id 7.
      if (existing != null) return (IfcMetric)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
      // A fresh id is one above the current maximum, so if MaxIfcId() returns 41 the new metric
      // gets id 42.
      var o = new IfcMetric(db, new IfcId(db.MaxIfcId()+1), name, description, constraintGrade, constraintSource, creatingActor, creationTime, userDefinedGrade, benchmark, valueSource, dataValue, referencePath, localhash);
      // The private constructor does not register, so this explicit call is what stores the new
      // entity.
      o.AddToDatabase();
      return o;
    }

    /// <summary>
    /// Parses the variable values from IFC STEP format loaded into Database.
    /// Return true if the parsed content was equal to the entity's unique contents.
    /// </summary>
    public static (bool, IfcBase) TryMetricFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data) {
      // Each of the eleven positions is handled the same way. An index past the end of data is
      // read as "$", the STEP unset marker. A value that fails to parse is replaced by a Null
      // entry after a warning, so the entity is still built and only the returned flag reports the
      // failure. For example, with data.Count of 9, positions 9 and 10 are read as "$".
      string arg;
      bool success = true;
      arg = 0 < data.Count ? data[0] : "$";
      if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> name)) {
        success = false;
        Messages.Handle(Messages.Type.Warning, "IfcMetric " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
        name = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      arg = 1 < data.Count ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> description)) {
        success = false;
        Messages.Handle(Messages.Type.Warning, "IfcMetric " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
        description = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      arg = 2 < data.Count ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(arg, out Entry<IfcConstraintEnum> constraintGrade)) {
        success = false;
        Messages.Handle(Messages.Type.Warning, "IfcMetric " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcConstraintEnum> from " + arg);
        constraintGrade = new Entry<IfcConstraintEnum>(DataEntry.Null, IfcConstraintEnum.NULL);
      }
      arg = 3 < data.Count ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> constraintSource)) {
        success = false;
        Messages.Handle(Messages.Type.Warning, "IfcMetric " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
        constraintSource = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      arg = 4 < data.Count ? data[4] : "$";
      // CreatingActor is parsed as a SELECT and the parser is given the database; most other
      // attributes here are parsed without it.
      if (!ImportIO.TrySelectFromIfcString(arg, database, out Entry<IfcId> creatingActor)) {
        success = false;
        Messages.Handle(Messages.Type.Warning, "IfcMetric " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + arg);
        creatingActor = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      arg = 5 < data.Count ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> creationTime)) {
        success = false;
        Messages.Handle(Messages.Type.Warning, "IfcMetric " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
        creationTime = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      arg = 6 < data.Count ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> userDefinedGrade)) {
        success = false;
        Messages.Handle(Messages.Type.Warning, "IfcMetric " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
        userDefinedGrade = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      arg = 7 < data.Count ? data[7] : "$";
      // Enum entries fall back to their NULL member rather than to IfcId.Null.
      if (!ImportIO.TryFromIfcString(arg, out Entry<IfcBenchmarkEnum> benchmark)) {
        success = false;
        Messages.Handle(Messages.Type.Warning, "IfcMetric " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcBenchmarkEnum> from " + arg);
        benchmark = new Entry<IfcBenchmarkEnum>(DataEntry.Null, IfcBenchmarkEnum.NULL);
      }
      arg = 8 < data.Count ? data[8] : "$";
      if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> valueSource)) {
        success = false;
        Messages.Handle(Messages.Type.Warning, "IfcMetric " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
        valueSource = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      arg = 9 < data.Count ? data[9] : "$";
      // DataValue is the second SELECT attribute in this list and, like CreatingActor, is parsed
      // with the database passed in.
      if (!ImportIO.TrySelectFromIfcString(arg, database, out Entry<IfcId> dataValue)) {
        success = false;
        Messages.Handle(Messages.Type.Warning, "IfcMetric " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + arg);
        dataValue = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      arg = 10 < data.Count ? data[10] : "$";
      if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> referencePath)) {
        success = false;
        Messages.Handle(Messages.Type.Warning, "IfcMetric " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
        referencePath = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      // Building through the public constructor registers the parsed entity under the id taken
      // from the file, even when success is false.
      return (success, new IfcMetric(database, id: id, name: name, description: description, constraintGrade: constraintGrade, constraintSource: constraintSource, creatingActor: creatingActor, creationTime: creationTime, userDefinedGrade: userDefinedGrade, benchmark: benchmark, valueSource: valueSource, dataValue: dataValue, referencePath: referencePath));
    }

    /// <summary>
    /// Outputs a STEP/IFC representation string of the IfcMetric
    /// </summary>
    public override string ToString() {
      // The argument order must stay aligned with the parse indices 0 to 10 so that a written
      // entity reads back into the same attributes. Most reference attributes go through
      // SelectToIfcString with the database, while the two enum entries and ReferencePath are
      // written with ToIfcString.
      return ImportIO.ToIfcString(IfcId) + "= IFCMETRIC("
        + ImportIO.SelectToIfcString(Name, Database) + ","
        + ImportIO.SelectToIfcString(Description, Database) + ","
        + ImportIO.ToIfcString(ConstraintGrade) + ","
        + ImportIO.SelectToIfcString(ConstraintSource, Database) + ","
        + ImportIO.SelectToIfcString(CreatingActor, Database) + ","
        + ImportIO.SelectToIfcString(CreationTime, Database) + ","
        + ImportIO.SelectToIfcString(UserDefinedGrade, Database) + ","
        + ImportIO.ToIfcString(Benchmark) + ","
        + ImportIO.SelectToIfcString(ValueSource, Database) + ","
        + ImportIO.SelectToIfcString(DataValue, Database) + ","
        + ImportIO.ToIfcString(ReferencePath)
        + ");";
    }

    public override IEnumerable<IfcId> ReferencedIfcIds() {
      // Base-class references come first, and then this class adds its own three reference
      // entries; the enum entries Benchmark and ConstraintGrade never produce ids.
      foreach (var referencedid in base.ReferencedIfcIds()) yield return referencedid;
      // Only an entry in the Value state that holds a non-null id counts as a reference; entries
      // in other states are skipped.
      if (ValueSource.Data == DataEntry.Value) {
        var referencedid = ValueSource.Value;
        if (!referencedid.IsNull) yield return ValueSource.Value;
      }
      if (DataValue.Data == DataEntry.Value) {
        var referencedid = DataValue.Value;
        if (!referencedid.IsNull) yield return DataValue.Value;
      }
      if (ReferencePath.Data == DataEntry.Value) {
        var referencedid = ReferencePath.Value;
        if (!referencedid.IsNull) yield return ReferencePath.Value;
      }
    }

    /// <summary>
    /// Makes a full copy of this into the "other" database.
    /// Recursive calls to all addons or the same granular object referenced by internal references of this.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      // Every id-bearing attribute, including this entity's own id, is translated through map so
      // that the copy points at entities in the other database.
      var thisId = SharedExtensions.IfcIdCopy(IfcId, map);
      var name = ImportExtensions.IfcIdCopy(Name, map);
      var description = ImportExtensions.IfcIdCopy(Description, map);
      var constraintSource = ImportExtensions.IfcIdCopy(ConstraintSource, map);
      var creatingActor = ImportExtensions.IfcIdCopy(CreatingActor, map);
      var creationTime = ImportExtensions.IfcIdCopy(CreationTime, map);
      var userDefinedGrade = ImportExtensions.IfcIdCopy(UserDefinedGrade, map);
      var valueSource = ImportExtensions.IfcIdCopy(ValueSource, map);
      var dataValue = ImportExtensions.IfcIdCopy(DataValue, map);
      var referencePath = ImportExtensions.IfcIdCopy(ReferencePath, map);
      // ConstraintGrade and Benchmark carry no ids and are passed unchanged. The public
      // constructor registers the copy in other, so nothing needs to be returned.
      new IfcMetric(database: other, id: thisId, name: name, description: description, constraintGrade: ConstraintGrade, constraintSource: constraintSource, creatingActor: creatingActor, creationTime: creationTime, userDefinedGrade: userDefinedGrade, benchmark: Benchmark, valueSource: valueSource, dataValue: dataValue, referencePath: referencePath);
    }

    /// <summary>
    /// Loosely comparing content for the purpose of debugging, does not involve addons
    /// </summary>
    public override bool SameData(IIfcBase item) {
      // Delegates to SameContent, so both checks always give the same answer.
      return SameContent(item);
    }

    /// <summary>
    /// Loosely comparing content for the purpose of debugging, does not involve addons
    /// </summary>
    public override bool SameContent(IIfcBase item) {
      // References are compared as stored ids, not by the content behind them; DeepEquals is the
      // method that follows the references.
      if (item is IfcMetric same
      && Name == same.Name
      && Description == same.Description
      && ConstraintGrade == same.ConstraintGrade
      && ConstraintSource == same.ConstraintSource
      && CreatingActor == same.CreatingActor
      && CreationTime == same.CreationTime
      && UserDefinedGrade == same.UserDefinedGrade
      && Benchmark == same.Benchmark
      && ValueSource == same.ValueSource
      && DataValue == same.DataValue
      && ReferencePath == same.ReferencePath)
        return true;
      return false;
    }

    /// <summary>
    /// Computes a non-negative hash based on the input
    /// </summary>
    static uint ComputeContentHash(Entry<IfcId> name, Entry<IfcId> description, Entry<IfcConstraintEnum> constraintGrade, Entry<IfcId> constraintSource, Entry<IfcId> creatingActor, Entry<IfcId> creationTime, Entry<IfcId> userDefinedGrade, Entry<IfcBenchmarkEnum> benchmark, Entry<IfcId> valueSource, Entry<IfcId> dataValue, Entry<IfcId> referencePath) {
      // Attributes are fed in parse order, with id entries going through ImportIO.Add. Each enum
      // entry contributes its Data state byte, plus its enum value byte only in the Value state,
      // so two unset benchmarks hash alike whatever value they hold.
      var crc = new Crc32();
      ImportIO.Add(crc, name);
      ImportIO.Add(crc, description);
      crc.Add((byte)(constraintGrade.Data));
      if (constraintGrade.Data == DataEntry.Value) crc.Add((byte)constraintGrade.Value);
      ImportIO.Add(crc, constraintSource);
      ImportIO.Add(crc, creatingActor);
      ImportIO.Add(crc, creationTime);
      ImportIO.Add(crc, userDefinedGrade);
      crc.Add((byte)(benchmark.Data));
      if (benchmark.Data == DataEntry.Value) crc.Add((byte)benchmark.Value);
      ImportIO.Add(crc, valueSource);
      ImportIO.Add(crc, dataValue);
      ImportIO.Add(crc, referencePath);
      return crc.Inverse;
    }

    // Content that references this IfcId in DeepHash and DeepEquals
    public override IEnumerable<IfcId> AddOnTo() {
      // A metric attaches itself to no other entity, so it contributes no add-on entries to the
      // deep comparison of others.
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// IfcMetric DeepHash (but excludes IfcAttributeLoc)
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
      // Mirrors ComputeContentHash in attribute order and enum handling, but each reference is
      // hashed through AddDeepHash with the addOns map instead of by its raw id.
      var crc = new Crc32();
      ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
      crc.Add((byte)(ConstraintGrade.Data));
      if (ConstraintGrade.Data == DataEntry.Value) crc.Add((byte)ConstraintGrade.Value);
      ImportDeepComparison.AddDeepHash(crc, Database, ConstraintSource, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, CreatingActor, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, CreationTime, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, UserDefinedGrade, addOns);
      crc.Add((byte)(Benchmark.Data));
      if (Benchmark.Data == DataEntry.Value) crc.Add((byte)Benchmark.Value);
      ImportDeepComparison.AddDeepHash(crc, Database, ValueSource, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, DataValue, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, ReferencePath, addOns);
      {
        // Add-ons are looked up under this entity's own id; a null map or a missing key passes
        // null on, and the resulting set hash is folded in last.
        var theseAddOns = addOns != null && addOns.TryGetValue(IfcId, out var vAddOns) ? vAddOns : null;
        crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, theseAddOns, addOns, true));
      }
      return crc.Inverse;
    }

    /// <summary>
    /// IfcMetric DeepEquals (but excludes IfcAttributeLoc)
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
      // Returns false at the first mismatch, checking attributes in the same order as DeepHash.
      // Enum entries are compared directly, and references are compared through
      // ImportDeepComparison.DeepEquals with each side resolved in its own database.
      if (item == null) return false;
      if (!(item is IfcMetric ent)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, ent.Database, ent.Name, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, ent.Database, ent.Description, itemAddOns)) return false;
      if (ConstraintGrade != ent.ConstraintGrade) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ConstraintSource, thisAddOns, ent.Database, ent.ConstraintSource, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, CreatingActor, thisAddOns, ent.Database, ent.CreatingActor, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, CreationTime, thisAddOns, ent.Database, ent.CreationTime, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, UserDefinedGrade, thisAddOns, ent.Database, ent.UserDefinedGrade, itemAddOns)) return false;
      if (Benchmark != ent.Benchmark) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ValueSource, thisAddOns, ent.Database, ent.ValueSource, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, DataValue, thisAddOns, ent.Database, ent.DataValue, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ReferencePath, thisAddOns, ent.Database, ent.ReferencePath, itemAddOns)) return false;
      {
        // Each side's add-on list is found under its own IfcId in its own map, since the two
        // entities may live in different databases with different ids.
        var theseAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var vAddOns) ? vAddOns : null;
        var itemsAddOns = itemAddOns != null && itemAddOns.TryGetValue(ent.IfcId, out var vitemAddOns) ? vitemAddOns : null;
        if (!SharedDeepComparison.DeepEqualsExpressSet(Database, theseAddOns, thisAddOns, ent.Database, itemsAddOns, itemAddOns, callAsAddOn: true)) return false;
      }
      return true;
    }
  }
}
