/*
 * Keeps a table that maps each QGuid to the ObjectId it is declared as, and records changes to
 * that table as per-guid diffs. DeclarationTableState holds the current table in two indexes: guid
 * to id, and id to the set of guids that share it. DeclarationTableModifications holds at most one
 * Removal, Change or Addition per guid. These diffs can be computed by comparing two states,
 * chained in sequence, merged with conflict reporting, or rebased so that one side wins. When a
 * diff is applied to a state, the state returns the inverse diff, and both types read and write a
 * versioned binary format.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Obtevia.CDT;
using Obtevia.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Obtevia.MicroIfc
{
    /// <summary>
    /// Holds only the nested types and has no state of its own.
    /// </summary>
    public static class DeclarationTable
    {
        /// <summary>
        /// Per-definition record: the descendant set, the presence and abstractness version tags,
        /// and the property groups, all fixed at construction.
        /// </summary>
        public sealed class ObjectDefInfo
        {
            /// <summary>
            /// A null set means no descendants, and both accessors below treat it as empty. The
            /// constructor stores the caller's set reference as given, so changes the caller makes
            /// to that set later show through here.
            /// </summary>
            private readonly HashSet<ObjectId>? _descendants;

            public readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> PropertyGroups;
            public readonly IfcVersionTag Presence;
            public readonly IfcVersionTag IsAbstract;

            public IEnumerable<ObjectId> AllDescendants => _descendants ?? Enumerable.Empty<ObjectId>();
            public bool HasDescendant(ObjectId query) => _descendants != null && _descendants.Contains(query);

            /// <summary>
            /// Stores every argument by reference without copying it.
            /// </summary>
            public ObjectDefInfo(HashSet<ObjectId>? descendants, IfcVersionTag presence, IfcVersionTag isAbstract, ReadOnlyCollection<DeclarationTable.PropertyGroup> propertyGroups)
            {
                _descendants = descendants;
                PropertyGroups = propertyGroups;
                Presence = presence;
                IsAbstract = isAbstract;
            }

            /// <summary>
            /// An entry without property groups (abstract entities and those with no exported
            /// attributes): PropertyGroups is empty.
            /// </summary>
            public ObjectDefInfo(HashSet<ObjectId>? descendants, IfcVersionTag presence, IfcVersionTag isAbstract)
                : this(descendants, presence, isAbstract, NoGroups)
            {
            }

            /// <summary>
            /// A single shared empty collection used by the three-argument constructor. Static
            /// initializers run before any instance constructor, so it is set by the time that
            /// constructor reads it.
            /// </summary>
            private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> NoGroups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(Array.Empty<DeclarationTable.PropertyGroup>());
        }

        /// <summary>
        /// A diff over the declaration table keyed by QGuid, so each guid has at most one pending
        /// operation.
        /// </summary>
        public sealed class DeclarationTableModifications : IDataModification, IEquatable<DeclarationTableModifications>
        {
            /// <summary>
            /// The version number is written first by Serialize, and Deserialize rejects any other
            /// value.
            /// </summary>
            public const string FILE_NAME = "DeclarationTableDiff.bin";
            public const ushort CURRENT_FILE_VERSION = 1;

            /// <summary>
            /// For Removal entries the id is default, because only Change and Addition carry a
            /// target id.
            /// </summary>
            private readonly Dictionary<QGuid, (ModificationEnum modification, ObjectId id)> _data;

            /// <summary>
            /// Returns a fresh instance on each call, so the caller may fill it without affecting
            /// anyone else.
            /// </summary>
            public static DeclarationTableModifications Empty() => new DeclarationTableModifications();
            public DeclarationTableModifications() => _data = new Dictionary<QGuid, (ModificationEnum, ObjectId)>();

            public int Count => _data.Count;
            public bool Any => Count > 0;

            /// <summary>
            /// On a miss, both out values are reset (ModificationEnum.Null and default) before
            /// returning false.
            /// </summary>
            public bool TryGetValue(QGuid guid, out ModificationEnum modification, out ObjectId id)
            {
                if (_data.TryGetValue(guid, out var tup))
                {
                    modification = tup.modification;
                    id = tup.id;
                    return true;
                }
                modification = ModificationEnum.Null;
                id = default;
                return false;
            }
            /// <summary>
            /// This is a lazy projection over the dictionary, not the IEnumerable pattern, so it
            /// reads the dictionary as it stands when it is enumerated.
            /// </summary>
            public IEnumerable<(QGuid guid, ModificationEnum modification, ObjectId id)> GetEnumerator()
                => _data.Select(x => (x.Key, x.Value.modification, x.Value.id));

            /// <summary>
            /// The Include methods use Dictionary.Add, so recording a second operation for the same
            /// guid throws. Use ConcatLaterIntoMe to chain steps instead.
            /// </summary>
            public void IncludeRemoval(QGuid guid) => _data.Add(guid, (ModificationEnum.Removal, default));
            public void IncludeChange(QGuid guid, ObjectId novel) => _data.Add(guid, (ModificationEnum.Change, novel));
            public void IncludeAddition(QGuid guid, ObjectId novel) => _data.Add(guid, (ModificationEnum.Addition, novel));

            /// <summary>
            /// Joins two independent diffs. A guid that only one side touches is kept, and
            /// identical entries are kept once. A guid whose entries differ goes into conflicts and
            /// is left out of the result. conflicts stays null when there are none.
            /// </summary>
            public static DeclarationTableModifications Merge(DeclarationTableModifications left, DeclarationTableModifications right, out List<QGuid>? conflicts) => MergeImplementation(left, right, out conflicts);

            /// <summary>
            /// What is left of toBeDone when alreadyDone wins every conflict: the objects
            /// alreadyDone touched are dropped from toBeDone.
            /// </summary>
            public static DeclarationTableModifications PrioritiseAlreadyDone(DeclarationTableModifications alreadyDone, DeclarationTableModifications toBeDone)
            {
                var result = new DeclarationTableModifications();
                foreach (var (guid, (modification, id)) in toBeDone._data)
                {
                    // Example: alreadyDone {A: Removal} and toBeDone {A: Change x, B: Addition y}
                    // give {B: Addition y}.
                    if (!alreadyDone._data.ContainsKey(guid))
                        result._data.Add(guid, (modification, id));
                }
                return result;
            }

            /// <summary>
            /// toBeDone rewritten for a table that already has alreadyDone applied, so that
            /// toBeDone wins every conflict: an object toBeDone adds or changes where alreadyDone
            /// removed it is added back, one it adds where alreadyDone added or changed it is
            /// changed, and a removal alreadyDone made as well is dropped.
            /// </summary>
            public static DeclarationTableModifications PrioritiseToBeDone(DeclarationTableModifications alreadyDone, DeclarationTableModifications toBeDone)
            {
                var result = new DeclarationTableModifications();
                foreach (var (guid, (modification, id)) in toBeDone._data)
                {
                    if (!alreadyDone._data.TryGetValue(guid, out var done))
                    {
                        result._data.Add(guid, (modification, id));
                        continue;
                    }
                    switch (modification)
                    {
                        case ModificationEnum.Addition:
                        case ModificationEnum.Change:
                            // Rewrites the kind to suit the table after alreadyDone. If A was
                            // removed and toBeDone changes it to x, the result is Addition x. If
                            // alreadyDone added A and toBeDone adds it again, the result is Change
                            // x, because ApplyModifications throws on an Addition for a guid that
                            // is present.
                            result._data.Add(guid, (done.modification == ModificationEnum.Removal ? ModificationEnum.Addition : ModificationEnum.Change, id));
                            break;
                        case ModificationEnum.Removal:
                            // A removal is kept when alreadyDone added or changed the guid, since
                            // the object still exists then.
                            if (done.modification != ModificationEnum.Removal)
                                result._data.Add(guid, (ModificationEnum.Removal, default));
                            break;
                    }
                }
                return result;
            }

            /// <summary>
            /// Self joining variant of <see cref="Merge(DeclarationTableModifications, DeclarationTableModifications, out List{QGuid})"/>
            /// </summary>
            public void MergeIntoMe(DeclarationTableModifications other, out List<QGuid>? conflicts) => MergeIntoMeImplementation(other, out conflicts);

            /// <summary>
            /// Runs the same agreement test as Merge without building a result. Conflicts are
            /// listed in left's enumeration order.
            /// </summary>
            public static bool HasMergeConflicts(DeclarationTableModifications left, DeclarationTableModifications right, out List<QGuid>? conflicts) => HasMergeConflictsImplementation(left, right, out conflicts);

            /// <summary>
            /// Sequential composition: the result has the same effect as applying earlier and then
            /// later.
            /// </summary>
            public static DeclarationTableModifications Concat(DeclarationTableModifications earlier, DeclarationTableModifications later) => ConcatImplementation(earlier, later);

            /// <summary>
            /// Self joining variant of <see cref="Concat(DeclarationTableModifications, DeclarationTableModifications)"/>
            /// </summary>
            public void ConcatLaterIntoMe(DeclarationTableModifications later) => ConcatLaterIntoMeImplementation(later);

            /// <summary>
            /// forward turns original into novel. reverse, built only when both is true, turns
            /// novel back into original.
            /// </summary>
            public static (DeclarationTableModifications forward, DeclarationTableModifications? reverse)
                Compare(DeclarationTableState original, DeclarationTableState novel, bool both) => CompareImplementation(original, novel, both);

            public void Serialize(BinaryWriter writer) => SerializeImplementation(writer);
            public static DeclarationTableModifications Deserialize(BinaryReader reader) => DeserializeImplementation(reader);

            /// <summary>
            /// Takes ownership of the given dictionary. Deserialize uses it.
            /// </summary>
            private DeclarationTableModifications(Dictionary<QGuid, (ModificationEnum, ObjectId)> data) => _data = data;

            /// <summary>
            /// Makes two passes. The pass over original finds changed and removed guids, and the
            /// pass over novel finds only guids that original lacks. Example: original {A:t1, B:t2}
            /// and novel {A:t3, C:t4} give forward {A: Change t3, B: Removal, C: Addition t4} and
            /// reverse {A: Change t1, B: Addition t2, C: Removal}.
            /// </summary>
            private static (DeclarationTableModifications forward, DeclarationTableModifications? reverse)
                CompareImplementation(DeclarationTableState original, DeclarationTableState novel, bool both = true)
            {
                var forward = new DeclarationTableModifications();
                var reverse = both ? new DeclarationTableModifications() : null;

                foreach (var (guid, id) in original.GetEnumerator(new ScopeFilter()))
                {
                    if (novel.TryGet(guid, out var nv))
                    {
                        if (!id.Equals(nv))
                        {
                            forward.IncludeChange(guid, nv);
                            if (reverse != null)
                                reverse.IncludeChange(guid, id);
                        }
                    }
                    else
                    {
                        forward.IncludeRemoval(guid);
                        if (reverse != null)
                            reverse.IncludeAddition(guid, id);
                    }
                }
                foreach (var (guid, id) in novel.GetEnumerator(new ScopeFilter()))
                {
                    if (!original.TryGet(guid, out _))
                    {
                        forward.IncludeAddition(guid, id);
                        if (reverse != null)
                            reverse.IncludeRemoval(guid);
                    }
                }
                return (forward, reverse);
            }
            /// <summary>
            /// Copies entries that only earlier has. A guid both diffs touch is combined through
            /// ModificationTools. Guids that only later has are appended in the second loop.
            /// </summary>
            private static DeclarationTableModifications ConcatImplementation(DeclarationTableModifications earlier, DeclarationTableModifications later)
            {
                var result = new DeclarationTableModifications();
                foreach (var kvp in earlier._data)
                {
                    var guid = kvp.Key;
                    if (!later._data.TryGetValue(guid, out var other))
                    {
                        result._data.Add(guid, kvp.Value);
                        continue;
                    }

                    // The matrix gives the two-step sequence for this pair of operations. The
                    // pair's resulting kind and which side's id survives are both read from this
                    // sequence.
                    var sequence = ModificationTools.ConcatMatrix(kvp.Value.modification, other.modification);
                    var concat = ModificationTools.GetModification(sequence);
                    // Error means the pair cannot follow one another, and Null means the two
                    // cancel out, so the guid is left out of the result.
                    if (concat is ModificationEnum.Error)
                        throw new Exception($"Concat error : {other.modification} after {kvp.Value.modification} for {guid}");
                    if (concat is ModificationEnum.Null)
                        continue;

                    // Keeps the id from the step the sequence names as the source. Any other
                    // source yields a freshly constructed ObjectId.
                    var id = ModificationTools.GetInsertionSource(sequence) switch
                    {
                        ModificationTools.DiffSource.Early => kvp.Value.id,
                        ModificationTools.DiffSource.Late => other.id,
                        _ => new() { }
                    };
                    result._data.Add(guid, (concat, id));
                }
                foreach (var kvp in later._data)
                {
                    var guid = kvp.Key;
                    if (earlier._data.ContainsKey(guid))
                        continue;

                    result._data.Add(guid, kvp.Value);
                }
                return result;
            }
            /// <summary>
            /// Same rules as Concat, but this instance plays the earlier role. A cancelling pair
            /// removes the existing entry, and a combined pair overwrites it through the indexer.
            /// </summary>
            private void ConcatLaterIntoMeImplementation(DeclarationTableModifications later)
            {
                foreach (var kvp in later._data)
                {
                    var guid = kvp.Key;
                    if (!_data.TryGetValue(guid, out var earlier))
                    {
                        _data.Add(guid, kvp.Value);
                        continue;
                    }

                    var sequence = ModificationTools.ConcatMatrix(earlier.modification, kvp.Value.modification);
                    var concat = ModificationTools.GetModification(sequence);
                    if (concat is ModificationEnum.Error)
                        throw new Exception($"Concat error : {kvp.Value.modification} after {earlier.modification} for {guid}");
                    if (concat is ModificationEnum.Null)
                    {
                        _data.Remove(guid);
                        continue;
                    }

                    var id = ModificationTools.GetInsertionSource(sequence) switch
                    {
                        ModificationTools.DiffSource.Early => earlier.id,
                        ModificationTools.DiffSource.Late => kvp.Value.id,
                        _ => new() { }
                    };

                    _data[guid] = (concat, id);
                }
            }
            /// <summary>
            /// Two entries agree only when both kind and id match. Two removals always agree, since
            /// both carry the default id. The list is created only when the first conflict appears,
            /// so a null list means no conflicts.
            /// </summary>
            private static bool HasMergeConflictsImplementation(DeclarationTableModifications left, DeclarationTableModifications right, out List<QGuid>? conflicts)
            {
                conflicts = null;
                foreach (var kvp in left._data)
                {
                    var guid = kvp.Key;
                    if (right._data.TryGetValue(guid, out var mc) &&
                        !(kvp.Value.modification == mc.modification && kvp.Value.id == mc.id))
                    {
                        if (conflicts == null)
                            conflicts = new() { guid };
                        else
                            conflicts.Add(guid);
                    }
                }
                return conflicts != null;
            }
            /// <summary>
            /// A conflicting guid is dropped from merged entirely, so neither side's entry
            /// survives. The second loop adds the guids that only right touched.
            /// </summary>
            private static DeclarationTableModifications MergeImplementation(DeclarationTableModifications left, DeclarationTableModifications right, out List<QGuid>? conflicts)
            {
                conflicts = null;
                var merged = new DeclarationTableModifications();
                foreach (var kvp in left._data)
                {
                    var guid = kvp.Key;
                    if (!right._data.TryGetValue(guid, out var rightValue))
                    {
                        merged._data.Add(guid, kvp.Value);
                        continue;
                    }
                    if (kvp.Value.modification == rightValue.modification && kvp.Value.id == rightValue.id)
                    {
                        merged._data.Add(guid, kvp.Value);
                        continue;
                    }

                    if (conflicts == null)
                        conflicts = new() { guid };
                    else
                        conflicts.Add(guid);
                }
                foreach (var kvp in right._data)
                {
                    var guid = kvp.Key;
                    if (left._data.ContainsKey(guid))
                        continue;

                    merged._data.Add(guid, kvp.Value);
                }
                return merged;
            }
            /// <summary>
            /// Unlike Merge, a conflicting guid keeps this instance's existing entry, and the guid
            /// is only reported in conflicts. Entries found only in other are added.
            /// </summary>
            private void MergeIntoMeImplementation(DeclarationTableModifications other, out List<QGuid>? conflicts)
            {
                conflicts = null;
                foreach (var kvp in other._data)
                {
                    var guid = kvp.Key;
                    if (!_data.TryGetValue(guid, out var otherValue))
                    {
                        _data.Add(guid, kvp.Value);
                        continue;
                    }
                    if (kvp.Value.modification == otherValue.modification && kvp.Value.id == otherValue.id)
                        continue;

                    if (conflicts == null)
                        conflicts = new() { guid };
                    else
                        conflicts.Add(guid);
                }
            }
            /// <summary>
            /// Layout: ushort version, int count, then for each entry the guid, the kind as one
            /// byte, and the ObjectId only for Change and Addition.
            /// </summary>
            private void SerializeImplementation(BinaryWriter writer)
            {
                writer.Write(CURRENT_FILE_VERSION);
                writer.Write(_data.Count);
                foreach (var kvp in _data)
                {
                    var guid = kvp.Key;
                    var (modification, id) = kvp.Value;
                    guid.WriteTo(writer);
                    writer.Write((byte)modification);
                    if (modification is ModificationEnum.Change or ModificationEnum.Addition)
                        id.Serialize(writer);
                }
            }
            /// <summary>
            /// Removal entries have no id on disk, so default is put back for them, which matches
            /// what IncludeRemoval stores. count is also used as the dictionary capacity, and a
            /// duplicate guid throws in Add.
            /// </summary>
            private static DeclarationTableModifications DeserializeImplementation(BinaryReader reader)
            {
                var version = reader.ReadUInt16();
                if (version != CURRENT_FILE_VERSION)
                    throw new NotImplementedException("DeclarationTable file version");

                var count = reader.ReadInt32();
                var data = new Dictionary<QGuid, (ModificationEnum, ObjectId)>(count);
                for (int i = 0; i < count; ++i)
                {
                    var guid = QGuid.ReadFrom(reader);
                    var value = (ModificationEnum)reader.ReadByte();
                    var id = value is ModificationEnum.Change or ModificationEnum.Addition
                        ? ObjectId.Deserialize(reader)
                        : default;
                    data.Add(guid, (value, id));
                }
                return new DeclarationTableModifications(data);
            }

            public bool Equals(DeclarationTableModifications? that)
            {
                if (that is null)
                    return false;
                if (ReferenceEquals(this, that))
                    return true;
                return this.ContentEquals(that);
            }
            /// <summary>
            /// Matching counts, plus every entry of this one found in that one with the same kind
            /// and id, prove equality, because keys are unique on both sides.
            /// </summary>
            public bool ContentEquals(DeclarationTableModifications that)
            {
                if (Count != that.Count)
                    return false;
                foreach (var (guid, my, myId) in GetEnumerator())
                {
                    if (!that.TryGetValue(guid, out var their, out var theirId))
                        return false;
                    if (my != their)
                        return false;
                    if (myId != theirId)
                        return false;
                }
                return true;
            }
        }

        /// <summary>
        /// The current declaration table. _forward and _reverse must always agree: each guid in
        /// _forward sits in exactly the reverse set for its id, and no empty set is kept.
        /// </summary>
        public sealed class DeclarationTableState : MasterDataSegment<DeclarationTableModifications>, IEquatable<DeclarationTableState>, IBinarySerializable, IAsyncBinarySerializable
        {
            public const string FILE_NAME = "DeclarationTableState.bin";
            public const ushort CURRENT_FILE_VERSION = 1;
            private const bool _debug = true;

            private readonly Dictionary<QGuid, ObjectId> _forward;
            private readonly Dictionary<ObjectId, HashSet<QGuid>> _reverse;

            public DeclarationTableState()
            {
                _forward = new();
                _reverse = new();
            }

            private DeclarationTableState(Dictionary<QGuid, ObjectId> forward, Dictionary<ObjectId, HashSet<QGuid>> reverse)
            {
                _forward = forward;
                _reverse = reverse;
            }

            public int Count => _forward.Count;

            public IEnumerable<(QGuid guid, ObjectId Id)> GetEnumerator() => _forward.Select(kvp => (kvp.Key, kvp.Value));
            /// <summary>
            /// Returns the stored set itself, not a copy, so it changes as the table changes. An id
            /// with no guids yields an empty sequence.
            /// </summary>
            public IEnumerable<QGuid> Get(ObjectId type) => _reverse.TryGetValue(type, out var set) ? set : Enumerable.Empty<QGuid>();

            public bool TryGet(QGuid guid, out ObjectId id) => _forward.TryGetValue(guid, out id);
            /// <summary>
            /// Returns ObjectId.Null for an unknown guid.
            /// </summary>
            public ObjectId Get(QGuid guid) => !_forward.TryGetValue(guid, out var id) ? ObjectId.Null : id;

            /// <summary>
            /// _forward.Add throws first on a duplicate guid, so the set check only fires if the
            /// two indexes have already diverged.
            /// </summary>
            private void InsertImplementation(QGuid guid, ObjectId type)
            {
                _forward.Add(guid, type);
                if (_reverse.TryGetValue(type, out var set))
                {
                    if (!set.Add(guid))
                        throw new Exception("DeclarationTable : guid already present");
                }
                else
                {
                    _reverse.Add(type, new HashSet<QGuid>() { { guid } });
                }
            }
            /// <summary>
            /// type must be the id the guid is currently stored under, or _reverse lookup or
            /// removal throws. A set left empty is dropped, which keeps the reverse index free of
            /// empty groups.
            /// </summary>
            private void RemoveImplementation(QGuid guid, ObjectId type)
            {
                if (!_forward.Remove(guid))
                    throw new Exception("DeclarationTable : Missing guid");

                var set = _reverse[type];
                if (!set.Remove(guid))
                    throw new Exception("DeclarationTable : Missing guid");

                if (set.Count == 0)
                    _reverse.Remove(type);
            }

            /// <summary>
            /// Contains no await, so it runs synchronously and always builds the inverse diff.
            /// </summary>
            public override async Task<DeclarationTableModifications> ApplyModification(DeclarationTableModifications modificationsWithData)
            {
                return ApplyModifications(modificationsWithData, true);
            }
            /// <summary>
            /// Applies entries in enumeration order and returns the inverse diff, or null when
            /// buildReverse is false. If an entry throws partway through, the entries before it
            /// stay applied. Example: state {A:t1} with diff {A: Change t2, B: Addition t3} becomes
            /// {A:t2, B:t3} and returns {A: Change t1, B: Removal}.
            /// </summary>
            public DeclarationTableModifications ApplyModifications(DeclarationTableModifications diff, bool buildReverse = true)
            {
                var res = buildReverse ? new DeclarationTableModifications() : null;

                foreach ((var guid, var modification, var id) in diff.GetEnumerator())
                {
                    switch (modification)
                    {
                        case ModificationEnum.Removal:
                            // Removing a missing guid is tolerated: it is logged and skipped, and
                            // nothing is added to the inverse diff.
                            if (!_forward.TryGetValue(guid, out var rem))
                            {
                                QLog.LogWarning()?.Message($"DeclarationTable : {modification} for QGuid {guid} : not present.");
                                continue;
                            }
                            RemoveImplementation(guid, rem);
                            if (res != null)
                                res.IncludeAddition(guid, rem);
                            break;

                        case ModificationEnum.Addition:
                            if (_forward.ContainsKey(guid))
                                throw new Exception($"DeclarationTable : {modification} for QGuid {guid} : already present.");
                            InsertImplementation(guid, id);
                            if (res != null)
                                res.IncludeRemoval(guid);
                            break;

                        case ModificationEnum.Change:
                            if (!_forward.TryGetValue(guid, out var oldId))
                                throw new Exception($"DeclarationTable : {modification} for QGuid {guid} : not present.");
                            // A change to the same id does nothing and is not recorded, so the
                            // inverse diff leaves it out too.
                            if (oldId == id)
                                continue;
                            RemoveImplementation(guid, oldId);
                            InsertImplementation(guid, id);
                            if (res != null)
                                res.IncludeChange(guid, oldId);
                            break;

                        default:
                            // Null, Error or any other kind throws.
                            throw new NotImplementedException();
                    }
                }
                return res;
            }

            /// <summary>
            /// Writes the table grouped by id: the version, the number of ids, then for each id the
            /// id, its guid count and its guids. The forward map is not written, because
            /// Deserialize rebuilds it from the groups.
            /// </summary>
            public void Serialize(BinaryWriter writer)
            {
                if (_forward.Count != _reverse.Sum(x => x.Value.Count))
                    throw new Exception("DeclarationTable : forward and reverse counts unequal");

                writer.Write(CURRENT_FILE_VERSION);
                writer.Write(_reverse.Count);
                foreach (var kvp in _reverse)
                {
                    var id = kvp.Key;
                    id.Serialize(writer);
                    var set = kvp.Value;
                    writer.Write(set.Count);
                    foreach (var guid in set)
                    {
                        guid.WriteTo(writer);
                        // Checks while writing that each grouped guid maps back to this id in
                        // _forward. A mismatch throws after part of the data has already been
                        // written.
                        if (!_forward.TryGetValue(guid, out var type) || !type.Equals(id))
                            throw new Exception("DeclarationTable : item in reverse not present in forward");
                    }
                }
            }
            /// <summary>
            /// Contains no await and completes synchronously.
            /// </summary>
            public async Task SerializeAsync(BinaryWriter writer)
            {
                this.Serialize(writer);
            }

            /// <summary>
            /// Stages the serialized bytes under the declarations path for the given version id.
            /// </summary>
            public void StageSave(IDataStorage storage, string versionId)
                => storage.StageDataForWrite(StoragePaths.Declarations(versionId), this.ToByteArray());
            /// <summary>
            /// Rebuilds both indexes from the grouped layout. forward.Add throws if one guid
            /// appears under two ids.
            /// </summary>
            public static DeclarationTableState Deserialize(BinaryReader reader)
            {
                var version = reader.ReadUInt16();
                if (version != CURRENT_FILE_VERSION)
                    throw new NotImplementedException();

                var reverseCount = reader.ReadInt32();
                var forward = new Dictionary<QGuid, ObjectId>();
                var reverse = new Dictionary<ObjectId, HashSet<QGuid>>(reverseCount);
                for (int i = 0; i < reverseCount; ++i)
                {
                    var id = ObjectId.Deserialize(reader);
                    var count = reader.ReadInt32();
                    var set = new HashSet<QGuid>();
                    for (int j = 0; j < count; ++j)
                    {
                        var guid = QGuid.ReadFrom(reader);
                        set.Add(guid);
                        forward.Add(guid, id);
                    }
                    reverse.Add(id, set);
                }
                return new(forward, reverse);
            }

            /// <summary>
            /// Both the stream and the reader are disposed once the table has been read.
            /// </summary>
            public static async Task<DeclarationTableState> Load(ModelDataProvider modelDataProvider)
            {
                using (var stream = await modelDataProvider.Declarations())
                using (var reader = new BinaryReader(stream))
                {
                    return Deserialize(reader);
                }
            }

            public bool Equals(DeclarationTableState? that)
            {
                if (that is null)
                    return false;
                if (ReferenceEquals(this, that))
                    return true;
                return this.ContentEquals(that);
            }

            /// <summary>
            /// Compares only the forward map, because the reverse index is derived from it.
            /// </summary>
            public bool ContentEquals(DeclarationTableState that)
            {
                if (Count != that.Count)
                    return false;
                foreach (var (guid, myId) in GetEnumerator())
                {
                    if (!that.TryGet(guid, out var theirId))
                        return false;
                    if (myId != theirId)
                        return false;
                }
                return true;
            }
        }

        /// <summary>
        /// A group of property paths together with the (operation, version) conditions under which
        /// it applies. In default(PropertyGroup), both collections are null.
        /// </summary>
        public struct PropertyGroup
        {
            public readonly ReadOnlyCollection<FullPropertyPathId> Properties;
            public readonly ReadOnlyCollection<(string operation, IfcVersionTag version)> Conditions;

            public PropertyGroup(ReadOnlyCollection<FullPropertyPathId> properties, ReadOnlyCollection<(string operation, IfcVersionTag version)> conditions)
            {
                Properties = properties;
                Conditions = conditions;
            }

            /// <summary>
            /// A group that applies without conditions (the entity's own attribute paths).
            /// </summary>
            public PropertyGroup(ReadOnlyCollection<FullPropertyPathId> properties)
                : this(properties, NoConditions)
            {
            }

            /// <summary>
            /// A shared empty condition list used by the one-argument constructor.
            /// </summary>
            private static readonly ReadOnlyCollection<(string operation, IfcVersionTag version)> NoConditions = new ReadOnlyCollection<(string operation, IfcVersionTag version)>(Array.Empty<(string operation, IfcVersionTag version)>());
        }
    }
}
