/*
 * Represents an objective constraint entity and keeps it deduplicated inside an IfcDatabase. Spawn
 * and SpawnDeepCopyTo compute a CRC32 content hash, probe the database with a detached instance
 * built by the private constructor, and reuse a match before allocating the next free id, whereas
 * the public constructor adds unconditionally. TryObjectiveFromIfcString parses eleven positional
 * text arguments in the same order ToString writes them. ReferencedIfcIds, AddCopyTo and the deep
 * hash and comparison methods treat the id attributes as links to follow or remap, while the three
 * enum attributes are copied and compared by value.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// Adds four attributes to the seven inherited from IfcConstraint; the constructors pass the
    /// first seven arguments to the base constructor.
    /// </summary>
    public sealed class IfcObjective : IfcConstraint
    {
        #region Fields
        /// <summary>
        /// List of ids; when the entry holds a value, its non-null ids count as references of this
        /// entity.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> BenchmarkValues;
        /// <summary>
        /// LogicalAggregator and ObjectiveQualifier hold enum values, so copying and comparison
        /// take them as they are instead of translating ids.
        /// </summary>
        public readonly Entry<IfcLogicalOperatorEnum> LogicalAggregator;
        public readonly Entry<IfcObjectiveEnum> ObjectiveQualifier;
        /// <summary>
        /// Single id reference, reported, remapped and deep-compared like the inherited id
        /// attributes.
        /// </summary>
        public readonly Entry<IfcId> UserDefinedQualifier;
        #endregion Fields
        #region Ifc4

        /// <inheritdoc/>
        public override IfcClassId ClassId() => IfcClassId.IfcObjective;

        #endregion Ifc4

        #region Spawn/Constructors

        /// <summary>Creates a new IfcObjective and adds it to the database.</summary>
        public IfcObjective(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcConstraintEnum> constraintGrade_3, Entry<IfcId> constraintSource_4, Entry<IfcId> creatingActor_5, Entry<IfcId> creationTime_6, Entry<IfcId> userDefinedGrade_7, Entry<ReadOnlyCollection<IfcId>> benchmarkValues_8, Entry<IfcLogicalOperatorEnum> logicalAggregator_9, Entry<IfcObjectiveEnum> objectiveQualifier_10, Entry<IfcId> userDefinedQualifier_11) : this(database, id, name_1, description_2, constraintGrade_3, constraintSource_4, creatingActor_5, creationTime_6, userDefinedGrade_7, benchmarkValues_8, logicalAggregator_9, objectiveQualifier_10, userDefinedQualifier_11, ComputeContentHash( name_1, description_2, constraintGrade_3, constraintSource_4, creatingActor_5, creationTime_6, userDefinedGrade_7, benchmarkValues_8, logicalAggregator_9, objectiveQualifier_10, userDefinedQualifier_11))
            => AddToDatabase();

        /// <summary>Creates an IfcObjective with a precomputed content hash, without adding it to the database.</summary>
        private IfcObjective(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcConstraintEnum> constraintGrade_3, Entry<IfcId> constraintSource_4, Entry<IfcId> creatingActor_5, Entry<IfcId> creationTime_6, Entry<IfcId> userDefinedGrade_7, Entry<ReadOnlyCollection<IfcId>> benchmarkValues_8, Entry<IfcLogicalOperatorEnum> logicalAggregator_9, Entry<IfcObjectiveEnum> objectiveQualifier_10, Entry<IfcId> userDefinedQualifier_11, uint contentHash) : base(database, id, name_1, description_2, constraintGrade_3, constraintSource_4, creatingActor_5, creationTime_6, userDefinedGrade_7, contentHash)
        {
            // No AddToDatabase here, which lets Spawn and SpawnDeepCopyTo build probe objects with
            // a null database without storing anything.
            this.BenchmarkValues = benchmarkValues_8;
            this.LogicalAggregator = logicalAggregator_9;
            this.ObjectiveQualifier = objectiveQualifier_10;
            this.UserDefinedQualifier = userDefinedQualifier_11;
        }

        #endregion Spawn/Constructors

        #region User Interface

        /// <summary>Spawns a new or returns an existing IfcObjective if this already exists.</summary>
        public static IfcObjective Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcConstraintEnum> constraintGrade_3, Entry<IfcId> constraintSource_4, Entry<IfcId> creatingActor_5, Entry<IfcId> creationTime_6, Entry<IfcId> userDefinedGrade_7, Entry<ReadOnlyCollection<IfcId>> benchmarkValues_8, Entry<IfcLogicalOperatorEnum> logicalAggregator_9, Entry<IfcObjectiveEnum> objectiveQualifier_10, Entry<IfcId> userDefinedQualifier_11)
        {
            // Computed once and reused for both the probe and the final object, so the two carry
            // the same hash.
            var _hash = ComputeContentHash(name_1, description_2, constraintGrade_3, constraintSource_4, creatingActor_5, creationTime_6, userDefinedGrade_7, benchmarkValues_8, logicalAggregator_9, objectiveQualifier_10, userDefinedQualifier_11);
            // The probe has a null database and IfcId.Null and goes through the private
            // constructor, so it is never stored.
            var _existing = db.ExistingIfcId(new IfcObjective(null, IfcId.Null, name_1, description_2, constraintGrade_3, constraintSource_4, creatingActor_5, creationTime_6, userDefinedGrade_7, benchmarkValues_8, logicalAggregator_9, objectiveQualifier_10, userDefinedQualifier_11, _hash));
            // When matches exist, the one with the lowest Id is returned: ids 12 and 7 give 7, and
            // nothing new is added.
            if (_existing != null) return (IfcObjective)db.GetObject(new IfcId(_existing.Select(x => x.Id).Min()));
            // The new id is one past the current maximum, so a maximum of 41 gives 42.
            var final = new IfcObjective(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, constraintGrade_3, constraintSource_4, creatingActor_5, creationTime_6, userDefinedGrade_7, benchmarkValues_8, logicalAggregator_9, objectiveQualifier_10, userDefinedQualifier_11, _hash);
            // Needed because the private constructor does not add the object itself.
            final.AddToDatabase();
            return final;
        }
        /// <summary>
        /// Each argument that fails to parse logs an error, clears the success flag and is replaced
        /// by a null entry, so construction can still go ahead.
        /// </summary>
        public static (bool, IfcBase) TryObjectiveFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            // Stays true only if every one of the eleven arguments parses.
            bool _success = true;
            string _arg;
            // Arguments past the end of the list are read as "$", so a short list never indexes
            // out of range.
            _arg = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(_arg, out Entry<IfcId> _name_1)) { _success = false; Messages.Handle(Messages.Type.Error, "IfcObjective " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + _arg); _name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            _arg = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(_arg, out Entry<IfcId> _description_2)) { _success = false; Messages.Handle(Messages.Type.Error, "IfcObjective " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + _arg); _description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            _arg = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(_arg, out Entry<IfcConstraintEnum> _constraintGrade_3)) { _success = false; Messages.Handle(Messages.Type.Error, "IfcObjective " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcConstraintEnum> from " + _arg); _constraintGrade_3 = new Entry<IfcConstraintEnum>(DataEntry.Null, IfcConstraintEnum.NULL); }
            _arg = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(_arg, out Entry<IfcId> _constraintSource_4)) { _success = false; Messages.Handle(Messages.Type.Error, "IfcObjective " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + _arg); _constraintSource_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            _arg = 4 < data.Count ? data[4] : "$";
            // CreatingActor is parsed as a select with the database passed in, unlike the other id
            // attributes.
            if (!ImportIO.TrySelectFromIfcString(_arg, database, out Entry<IfcId> _creatingActor_5)) { _success = false; Messages.Handle(Messages.Type.Error, "IfcObjective " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + _arg); _creatingActor_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            _arg = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(_arg, out Entry<IfcId> _creationTime_6)) { _success = false; Messages.Handle(Messages.Type.Error, "IfcObjective " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + _arg); _creationTime_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            _arg = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(_arg, out Entry<IfcId> _userDefinedGrade_7)) { _success = false; Messages.Handle(Messages.Type.Error, "IfcObjective " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + _arg); _userDefinedGrade_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            _arg = 7 < data.Count ? data[7] : "$";
            // On failure the list falls back to an empty collection rather than null.
            if (!ImportIO.TryFromIfcString(_arg, out Entry<ReadOnlyCollection<IfcId>> _benchmarkValues_8)) { _success = false; Messages.Handle(Messages.Type.Error, "IfcObjective " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + _arg); _benchmarkValues_8 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            _arg = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(_arg, out Entry<IfcLogicalOperatorEnum> _logicalAggregator_9)) { _success = false; Messages.Handle(Messages.Type.Error, "IfcObjective " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcLogicalOperatorEnum> from " + _arg); _logicalAggregator_9 = new Entry<IfcLogicalOperatorEnum>(DataEntry.Null, IfcLogicalOperatorEnum.NULL); }
            _arg = 9 < data.Count ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(_arg, out Entry<IfcObjectiveEnum> _objectiveQualifier_10)) { _success = false; Messages.Handle(Messages.Type.Error, "IfcObjective " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcObjectiveEnum> from " + _arg); _objectiveQualifier_10 = new Entry<IfcObjectiveEnum>(DataEntry.Null, IfcObjectiveEnum.NULL); }
            _arg = 10 < data.Count ? data[10] : "$";
            if (!ImportIO.TryFromIfcString(_arg, out Entry<IfcId> _userDefinedQualifier_11)) { _success = false; Messages.Handle(Messages.Type.Error, "IfcObjective " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + _arg); _userDefinedQualifier_11 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

            // Uses the public constructor, so the entity is added under the given id even when the
            // flag is false; callers must check the flag to know that substitute null entries were
            // used.
            return (_success, new IfcObjective(database, id, _name_1, _description_2, _constraintGrade_3, _constraintSource_4, _creatingActor_5, _creationTime_6, _userDefinedGrade_7, _benchmarkValues_8, _logicalAggregator_9, _objectiveQualifier_10, _userDefinedQualifier_11));
        }
        /// <summary>
        /// Argument order 0 to 10 must match the indices read in TryObjectiveFromIfcString so that
        /// a written line parses back to the same attributes; id and select attributes are written
        /// with the database, enums and the list without it.
        /// </summary>
        public override string ToString()
            => ImportIO.ToIfcString(IfcId) + "= IFCOBJECTIVE("
            + ImportIO.SelectToIfcString(Name, Database) + "," /* 0 Name */
            + ImportIO.SelectToIfcString(Description, Database) + "," /* 1 Description */
            + ImportIO.ToIfcString(ConstraintGrade) + "," /* 2 ConstraintGrade */
            + ImportIO.SelectToIfcString(ConstraintSource, Database) + "," /* 3 ConstraintSource */
            + ImportIO.SelectToIfcString(CreatingActor, Database) + "," /* 4 CreatingActor */
            + ImportIO.SelectToIfcString(CreationTime, Database) + "," /* 5 CreationTime */
            + ImportIO.SelectToIfcString(UserDefinedGrade, Database) + "," /* 6 UserDefinedGrade */
            + ImportIO.ToIfcString(BenchmarkValues) + "," /* 7 BenchmarkValues */
            + ImportIO.ToIfcString(LogicalAggregator) + "," /* 8 LogicalAggregator */
            + ImportIO.ToIfcString(ObjectiveQualifier) + "," /* 9 ObjectiveQualifier */
            + ImportIO.SelectToIfcString(UserDefinedQualifier, Database) + ");" /* 10 UserDefinedQualifier */
            ;
        #endregion User Interface

        #region Interface

        /// <summary>
        /// Yields inherited references first, then the ids held by this type; the enum attributes
        /// contribute none.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var refId in base.ReferencedIfcIds()) yield return refId;
            // Unset or null lists are skipped, and null ids inside a list are filtered out.
            if (BenchmarkValues.Data == DataEntry.Value && BenchmarkValues.Value != null)
                foreach (var refId in BenchmarkValues.Value.Where(id => !id.IsNull))
                    yield return refId;
            if (UserDefinedQualifier.Data == DataEntry.Value)
            {
                var _id = UserDefinedQualifier.Value;
                // A set entry holding IfcId.Null is not reported.
                if (!_id.IsNull) yield return UserDefinedQualifier.Value;
            }
        }

        /// <summary>
        /// Copies this entity into another database with every reference translated through map by
        /// IfcIdCopy.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The entity's own id is translated through the same map as its references.
            var final_ifcid = SharedExtensions.IfcIdCopy(IfcId, map);
            var final_name_1 = ImportExtensions.IfcIdCopy(Name, map);
            var final_description_2 = ImportExtensions.IfcIdCopy(Description, map);
            // Enum entries carry no ids and are copied unchanged.
            var final_constraintGrade_3 = ConstraintGrade;
            var final_constraintSource_4 = ImportExtensions.IfcIdCopy(ConstraintSource, map);
            var final_creatingActor_5 = ImportExtensions.IfcIdCopy(CreatingActor, map);
            var final_creationTime_6 = ImportExtensions.IfcIdCopy(CreationTime, map);
            var final_userDefinedGrade_7 = ImportExtensions.IfcIdCopy(UserDefinedGrade, map);
            var final_benchmarkValues_8 = ImportExtensions.IfcIdCopy(BenchmarkValues, map);
            var final_logicalAggregator_9 = LogicalAggregator;
            var final_objectiveQualifier_10 = ObjectiveQualifier;
            var final_userDefinedQualifier_11 = ImportExtensions.IfcIdCopy(UserDefinedQualifier, map);
            // The public constructor adds the copy to other; unlike SpawnDeepCopyTo, no check for
            // an existing equal entity is made.
            var final = new IfcObjective(other, final_ifcid, final_name_1, final_description_2, final_constraintGrade_3, final_constraintSource_4, final_creatingActor_5, final_creationTime_6, final_userDefinedGrade_7, final_benchmarkValues_8, final_logicalAggregator_9, final_objectiveQualifier_10, final_userDefinedQualifier_11);
        }

        /// <summary>
        /// Deep-copies into target, reusing an equal existing entity where one is found, and
        /// records source id to target id in map.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // Already-mapped entities are skipped, so shared references are copied once and repeat
            // calls do nothing.
            if (!map.ContainsKey(IfcId))
            {
                // Referenced entities are spawned first so their target ids are known before
                // hashing and probing.
                var final_name_1 = ImportExtensions.IfcIdSpawn(Name, Database, thisAddOns, target, targetAddOns, map);
                var final_description_2 = ImportExtensions.IfcIdSpawn(Description, Database, thisAddOns, target, targetAddOns, map);
                var final_constraintGrade_3 = ConstraintGrade;
                var final_constraintSource_4 = ImportExtensions.IfcIdSpawn(ConstraintSource, Database, thisAddOns, target, targetAddOns, map);
                var final_creatingActor_5 = ImportExtensions.IfcIdSpawn(CreatingActor, Database, thisAddOns, target, targetAddOns, map);
                var final_creationTime_6 = ImportExtensions.IfcIdSpawn(CreationTime, Database, thisAddOns, target, targetAddOns, map);
                var final_userDefinedGrade_7 = ImportExtensions.IfcIdSpawn(UserDefinedGrade, Database, thisAddOns, target, targetAddOns, map);
                var final_benchmarkValues_8 = ImportExtensions.IfcIdSpawn(BenchmarkValues, Database, thisAddOns, target, targetAddOns, map);
                var final_logicalAggregator_9 = LogicalAggregator;
                var final_objectiveQualifier_10 = ObjectiveQualifier;
                var final_userDefinedQualifier_11 = ImportExtensions.IfcIdSpawn(UserDefinedQualifier, Database, thisAddOns, target, targetAddOns, map);
                // Hashes the translated attributes, because the candidate has to match what would
                // be stored in target.
                var final_hash = ComputeContentHash(final_name_1, final_description_2, final_constraintGrade_3, final_constraintSource_4, final_creatingActor_5, final_creationTime_6, final_userDefinedGrade_7, final_benchmarkValues_8, final_logicalAggregator_9, final_objectiveQualifier_10, final_userDefinedQualifier_11);
                // The hash-based probe only narrows the candidates; each one is confirmed with
                // DeepEquals below.
                var _existing = target.ExistingIfcId(new IfcObjective(null, IfcId.Null, final_name_1, final_description_2, final_constraintGrade_3, final_constraintSource_4, final_creatingActor_5, final_creationTime_6, final_userDefinedGrade_7, final_benchmarkValues_8, final_logicalAggregator_9, final_objectiveQualifier_10, final_userDefinedQualifier_11, final_hash));
                if (_existing != null)
                {
                    // Candidates are tried in ascending id order, so the lowest equal one wins.
                    foreach (var id in _existing.OrderBy(x => x.Id))
                    {
                        var item = (IfcObjective)target.GetObject(id);
                        // Compares this source entity, add-ons included, against the candidate
                        // that lives in target.
                        if (DeepEquals(thisAddOns, item, targetAddOns, false))
                        {
                            // On a match the existing entity is reused, and this entity's add-ons
                            // are not spawned.
                            map.Add(IfcId, id);
                            return;
                        }
                    }
                }
                // No equal candidate: allocate the next id past the target maximum.
                var rc = new IfcObjective(target, new IfcId(target.MaxIfcId() + 1), final_name_1, final_description_2, final_constraintGrade_3, final_constraintSource_4, final_creatingActor_5, final_creationTime_6, final_userDefinedGrade_7, final_benchmarkValues_8, final_logicalAggregator_9, final_objectiveQualifier_10, final_userDefinedQualifier_11, final_hash);
                rc.AddToDatabase();
                // Recorded before the add-ons below are spawned, so map already holds this entity
                // while they run.
                map.Add(IfcId, rc.IfcId);
                // Each add-on listed for this id is spawned and hooked to the new target id; ids
                // that resolve to no object in the source database are skipped.
                if (thisAddOns.TryGetValue(IfcId, out List<IfcId> _list) && _list != null) foreach (var item in _list.Select(id => Database.GetObject(id)).Where(x => x != null)) item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, rc.IfcId);
            }
        }
        /// <summary>
        /// Empty: an objective attaches nothing when spawned as an add-on, which matches AddOnTo
        /// yielding no ids.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        /// <summary>
        /// For this type, data equality is the same as content equality.
        /// </summary>
        public override bool SameData(IIfcBase item) => SameContent(item);

        /// <summary>
        /// Shallow comparison: ids are compared as ids, not by what they point to, and the
        /// benchmark list uses ContentEquals instead of ==.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null && item is IfcObjective i)
                return Name == i.Name
                    && Description == i.Description
                    && ConstraintGrade == i.ConstraintGrade
                    && ConstraintSource == i.ConstraintSource
                    && CreatingActor == i.CreatingActor
                    && CreationTime == i.CreationTime
                    && UserDefinedGrade == i.UserDefinedGrade
                    && BenchmarkValues.ContentEquals(i.BenchmarkValues)
                    && LogicalAggregator == i.LogicalAggregator
                    && ObjectiveQualifier == i.ObjectiveQualifier
                    && UserDefinedQualifier == i.UserDefinedQualifier
                    ;
            // Null or an entity of another type never compares equal.
            return false;
        }

        /// <summary>
        /// Covers every attribute SameContent compares, in the same order; Spawn and
        /// SpawnDeepCopyTo give this value to their probes.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcConstraintEnum> constraintGrade_3, Entry<IfcId> constraintSource_4, Entry<IfcId> creatingActor_5, Entry<IfcId> creationTime_6, Entry<IfcId> userDefinedGrade_7, Entry<ReadOnlyCollection<IfcId>> benchmarkValues_8, Entry<IfcLogicalOperatorEnum> logicalAggregator_9, Entry<IfcObjectiveEnum> objectiveQualifier_10, Entry<IfcId> userDefinedQualifier_11)
        {
            var hash = new Crc32();
            hash.Add(name_1);
            hash.Add(description_2);
            // Enum entries add their state byte and, only when set, the value byte, so an unset
            // entry hashes the same whatever value it carries.
            hash.Add((byte)constraintGrade_3.Data);
            if (constraintGrade_3.Data == DataEntry.Value) hash.Add((byte)constraintGrade_3.Value);
            hash.Add(constraintSource_4);
            hash.Add(creatingActor_5);
            hash.Add(creationTime_6);
            hash.Add(userDefinedGrade_7);
            hash.Add(benchmarkValues_8);
            hash.Add((byte)logicalAggregator_9.Data);
            if (logicalAggregator_9.Data == DataEntry.Value) hash.Add((byte)logicalAggregator_9.Value);
            hash.Add((byte)objectiveQualifier_10.Data);
            if (objectiveQualifier_10.Data == DataEntry.Value) hash.Add((byte)objectiveQualifier_10.Value);
            hash.Add(userDefinedQualifier_11);
            // Finishes with hash.Inverse, as DeepHash does.
            return hash.Inverse;
        }
        #endregion Interface

        #region IfcObjective
        /// <summary>
        /// Objectives attach to no other entity, so this yields nothing.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            foreach (var addOnTo in Enumerable.Empty<IfcId>()) yield return addOnTo;

        }
        #endregion IfcObjective

        #region IfcObjective
        /// <summary>
        /// Mirrors ComputeContentHash, but each reference goes through AddDeepHash with Database
        /// and addOns instead of being added as a raw entry.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hash = new Crc32();
            ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
            hash.Add((byte)ConstraintGrade.Data);
            if (ConstraintGrade.Data == DataEntry.Value) hash.Add((byte)ConstraintGrade.Value);
            ImportDeepComparison.AddDeepHash(hash, Database, ConstraintSource, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, CreatingActor, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, CreationTime, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, UserDefinedGrade, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, BenchmarkValues, addOns);
            hash.Add((byte)LogicalAggregator.Data);
            if (LogicalAggregator.Data == DataEntry.Value) hash.Add((byte)LogicalAggregator.Value);
            hash.Add((byte)ObjectiveQualifier.Data);
            if (ObjectiveQualifier.Data == DataEntry.Value) hash.Add((byte)ObjectiveQualifier.Value);
            ImportDeepComparison.AddDeepHash(hash, Database, UserDefinedQualifier, addOns);
            List<IfcId> _ifcIdAddOns;
            // Add-ons registered under this id are looked up in addOns; a missing map or key gives
            // null.
            var thisAddOnTos = addOns != null && addOns.TryGetValue(IfcId, out _ifcIdAddOns) ? _ifcIdAddOns : null;
            // The add-on set is hashed last, so add-ons also contribute to the result.
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOnTos, addOns, true));
            return hash.Inverse;
        }

        /// <summary>
        /// Compares two entities that may sit in different databases: references go through
        /// DeepEquals with each side's database, enums are compared directly, then the add-on sets,
        /// returning at the first difference.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcObjective thisItem)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, thisItem.Database, thisItem.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, thisItem.Database, thisItem.Description, itemAddOns)) return false;
            // Enum entries hold no references, so plain inequality is enough.
            if (ConstraintGrade != thisItem.ConstraintGrade) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ConstraintSource, thisAddOns, thisItem.Database, thisItem.ConstraintSource, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, CreatingActor, thisAddOns, thisItem.Database, thisItem.CreatingActor, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, CreationTime, thisAddOns, thisItem.Database, thisItem.CreationTime, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, UserDefinedGrade, thisAddOns, thisItem.Database, thisItem.UserDefinedGrade, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, BenchmarkValues, thisAddOns, thisItem.Database, thisItem.BenchmarkValues, itemAddOns)) return false;
            if (LogicalAggregator != thisItem.LogicalAggregator) return false;
            if (ObjectiveQualifier != thisItem.ObjectiveQualifier) return false;
            if (!ImportDeepComparison.DeepEquals(Database, UserDefinedQualifier, thisAddOns, thisItem.Database, thisItem.UserDefinedQualifier, itemAddOns)) return false;
            List<IfcId> _thisIfcIdAddOns;
            var thisAddOnTos = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out _thisIfcIdAddOns) ? _thisIfcIdAddOns : null;
            List<IfcId> _itemIfcIdAddOns;
            // The other entity's add-ons are looked up under its own id in its own map, since the
            // ids can differ across databases.
            var itemAddOnTos = itemAddOns != null && itemAddOns.TryGetValue(thisItem.IfcId, out _itemIfcIdAddOns) ? _itemIfcIdAddOns : null;
            // Equal attributes are not enough; the add-on sets must match as well.
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnTos, thisAddOns, thisItem.Database, itemAddOnTos, itemAddOns, true)) return false;
            return true;
        }
        #endregion IfcObjective

    }
}
