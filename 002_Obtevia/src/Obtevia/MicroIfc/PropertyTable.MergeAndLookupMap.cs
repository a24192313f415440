/*
 * Diff buckets keyed by guid and full property path are folded together (later onto earlier) or
 * merged (left with right), with conflicts listed and settled by a MergeConflictResolution. Entry
 * and PropertyKey are small value types with fixed or width-driven binary layouts.
 * PropertyLookupMap keeps a forward dictionary from key to value and two reverse indexes, value to
 * keys and guid id to path ids, that every insert and remove updates together through
 * SplitDictionary. It writes only the value index and rebuilds the forward and guid indexes on
 * read. CompactStringReference packs an optional deduplicated prefix id with a numeric suffix.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Obtevia.MicroIfc
{
    public static partial class PropertyTable
    {
        private static partial class DiffTools<T> where T : struct, IEquatable<T>
        {
            /// <summary>
            /// Folds later into earlier, so that earlier ends up as the combined effect of applying
            /// earlier and then later. A key only in later is copied as is. A key in both is
            /// combined through ConcatMatrix: an Error result throws, a Null result drops the key
            /// from earlier, and any other result overwrites the entry with the combined
            /// modification and data taken from the side GetInsertionSource names.
            /// </summary>
            public static void ConcatInPlace(IModifiableDiffBucket<T> earlier, IReadOnlyDiffBucket<T> later)
            {
                foreach ((QGuid guid, FullPropertyPathId fullPath, ModificationEnum modification, T data) in later.GetEnumerator())
                {
                    if (!earlier.TryGetValue(guid, fullPath, out var prevModification, out var prevData))
                    {
                        earlier.Add(guid, fullPath, modification, data);
                    }
                    else
                    {
                        // see below for additional considerations
                        ModificationTools.ConcatResult concat = ModificationTools.ConcatMatrix(prevModification, modification);
                        // The combined ConcatResult carries both the resulting modification and
                        // the side the data comes from; only the modification is read here.
                        ModificationEnum concatMod = ModificationTools.GetModification(concat);
                        if (concatMod == ModificationEnum.Error)
                        {
                            // Entries handled before the failing key stay folded in, so earlier is
                            // left partly updated when this throws.
                            throw new Exception($"Concat error : {modification} after {prevModification} for {guid}, {fullPath}");
                        }
                        else if (concatMod == ModificationEnum.Null)
                        {
                            earlier.Remove(guid, fullPath);
                        }
                        else
                        {
                            // A DiffSource other than Early or Late yields default(T) as the
                            // stored data.
                            T selected = ModificationTools.GetInsertionSource(concat) switch
                            {
                                ModificationTools.DiffSource.Early => prevData,
                                ModificationTools.DiffSource.Late => data,
                                _ => default(T)
                            };
                            // can we use Add here? Depends on if there should, or could, be
                            // e.g   early :                 ('x', A)
                            // and   later : ('x', delA),    ('x', B)  -->  ('x', B)
                            // they should be normalized. (due to equality/comparison)
                            // if unchanged, should we still update it ? Currently yes.

                            earlier.InsertOrOverwrite(guid, fullPath, concatMod, selected);
                        }
                    }
                }
            }

            /// <summary>
            /// Scans only left and looks each key up in right, so keys present on one side only
            /// never count. A key conflicts when both sides hold it with a different modification
            /// or unequal data. The scan does not stop at the first conflict: when conflicts is
            /// non-null, every conflicting key is appended. It returns true if at least one was
            /// found.
            /// </summary>
            public static bool HasMergeConflicts(IReadOnlyDiffBucket<T> left, IReadOnlyDiffBucket<T> right, List<(QGuid, FullPropertyPathId)> conflicts)
            {
                bool anyMismatch = false;
                // conflicts is never cleared here, so a list passed in keeps whatever it already
                // held.
                foreach ((QGuid guid, FullPropertyPathId fullPath, ModificationEnum modification, T data) in left.GetEnumerator())
                {
                    if (right.TryGetValue(guid, fullPath, out var rightModification, out var rightData))
                    {
                        if (modification != rightModification || !(data.Equals(rightData)))
                        {
                            anyMismatch = true;
                            conflicts?.Add((guid, fullPath));
                        }
                    }
                }
                return anyMismatch;
            }

            /// <summary>
            /// Builds target from the union of both buckets without changing either of them. Keys
            /// on one side only are copied, and keys that agree on both modification and data are
            /// copied once. A conflicting key is recorded and then settled by solver: KeepNone
            /// leaves it out of target, KeepLeft or KeepRight copies that side's pair, and any
            /// other value throws. The second loop adds the keys found only in right.
            /// </summary>
            public static void Merge(IReadOnlyDiffBucket<T> left, IReadOnlyDiffBucket<T> right, MergeConflictResolution solver, IModifiableDiffBucket<T> target, List<(QGuid, FullPropertyPathId)> conflicts)
            {
                foreach ((QGuid guid, FullPropertyPathId fullPath, ModificationEnum modification, T data) in left.GetEnumerator())
                {
                    if (!right.TryGetValue(guid, fullPath, out var rightModification, out var rightData))
                    {
                        target.Add(guid, fullPath, modification, data);
                    }
                    else
                    {
                        if (modification == rightModification && data.Equals(rightData))
                        {
                            target.Add(guid, fullPath, modification, data);
                        }
                        else
                        {
                            conflicts?.Add((guid, fullPath));
                            // An unknown solver throws only when a conflict actually occurs, after
                            // earlier keys have already been written to target.
                            switch (solver)
                            {
                                case MergeConflictResolution.KeepNone:
                                    break;
                                case MergeConflictResolution.KeepLeft:
                                    target.Add(guid, fullPath, modification, data);
                                    break;
                                case MergeConflictResolution.KeepRight:
                                    target.Add(guid, fullPath, rightModification, rightData);
                                    break;

                                default:
                                    throw new NotImplementedException(solver.ToString());
                            }
                        }

                    }
                }

                foreach ((QGuid guid, FullPropertyPathId fullPath, ModificationEnum modification, T data) in right.GetEnumerator())
                {
                    // Keys present in both were settled in the first loop, so only presence
                    // matters here, which is why ContainsData is used rather than TryGetValue.
                    if (!left.ContainsData(guid, fullPath))
                    {
                        target.Add(guid, fullPath, modification, data);
                    }
                }
            }

            /// <summary>
            /// Merges right into left, with left as the target. Keys only in right are added, and
            /// keys that agree are left untouched. A conflicting key is recorded, then kept as left
            /// has it (KeepLeft) or overwritten with right's modification and data (KeepRight).
            /// KeepNone is rejected before left is touched, because this method only keeps one side
            /// or the other.
            /// </summary>
            public static void MergeInPlace(IModifiableDiffBucket<T> left, IReadOnlyDiffBucket<T> right, MergeConflictResolution solver, List<(QGuid, FullPropertyPathId)> conflicts)
            {
                if (solver == MergeConflictResolution.KeepNone)
                {
                    throw new ArgumentException("MergeInPlace : either left or right should be kept in case of conflict");
                    // yes, this is implied by callsite(s), but if semantics change it might not be...
                }
                
                // Only right is walked, since keys found only in left already sit in the target.
                foreach ((QGuid guid, FullPropertyPathId fullPath, ModificationEnum modification, T data) in right.GetEnumerator())
                {
                    if (!left.TryGetValue(guid, fullPath, out var leftModification, out var leftData))
                    {
                        left.Add(guid, fullPath, modification, data);
                    }
                    else
                    { 
                        // present in both, not equal
                        if (modification != leftModification || !(data.Equals(leftData)))
                        {
                            conflicts?.Add((guid, fullPath));

                            if (solver == MergeConflictResolution.KeepLeft)
                            {
                                // do nothing, left already has it
                            }
                            else if (solver == MergeConflictResolution.KeepRight)
                            {
                                // InsertOrOverwrite replaces the existing pair; Add is not used
                                // because the key is known to be present.
                                left.InsertOrOverwrite(guid, fullPath, modification, data);
                            }
                            else throw new NotImplementedException(solver.ToString());
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Pairs a modification with a bucket. Equality and hashing use both fields, and it is
        /// always serialized as exactly two bytes, modification first. The constructor rejects a
        /// Null or Error modification and a Null bucket, and deserialization goes through it too,
        /// so a stream holding such bytes throws on read.
        /// </summary>
        private readonly struct Entry : IEquatable<Entry>, ITableData<Entry>
        {
            public readonly ModificationEnum Modification;
            public readonly BucketEnum Bucket;

            public Entry(ModificationEnum modification, BucketEnum bucket)
            {
                if (modification == ModificationEnum.Null || modification == ModificationEnum.Error || bucket == BucketEnum.Null)
                    throw new ArgumentNullException();

                this.Modification = modification;
                this.Bucket = bucket;
            }

            public override int GetHashCode()
            {
                // The modification byte goes into bits 8 to 15 and the bucket byte into bits 0 to
                // 7, so the XOR never overlaps. For example, modification 2 with bucket 3 gives
                // 0x0203 = 515. Distinct pairs therefore hash differently as long as both enum
                // values fit in a byte.
                return (((byte)Modification) << 8) ^ ((byte)Bucket);
            }

            public override bool Equals(object obj)
            {
                return (obj is Entry entry) && Equals(entry);
            }

            public bool Equals(Entry that)
            {
                return this.Modification == that.Modification && this.Bucket == that.Bucket;
            }

            public static bool operator ==(Entry left, Entry right)
            {
                return left.Equals(right);
            }

            public static bool operator !=(Entry left, Entry right)
            {
                return !left.Equals(right);
            }

            /// <summary>
            /// The widths are ignored because Entry has a fixed two-byte layout.
            /// </summary>
            public void Serialize(BinaryWriter writer, Deduplication.Widths _)
            {
                Serialize(writer);
            }

            public void Serialize(BinaryWriter writer)
            {
                writer.Write((byte)Modification);
                writer.Write((byte)Bucket);
            }

            /// <summary>
            /// Reads in the order Serialize writes: modification byte, then bucket byte.
            /// </summary>
            private static Entry ReadFrom(BinaryReader reader)
            {
                byte modif = reader.ReadByte();
                BucketEnum bucket = (BucketEnum)reader.ReadByte();
                return new Entry((ModificationEnum)modif, bucket);
            }

            /// <summary>
            /// This is an instance method only to satisfy ITableData; it reads nothing from the
            /// receiver, which callers pass as default(Entry).
            /// </summary>
            public Entry Deserialize(BinaryReader reader, Deduplication.Widths _)
            {
                return ReadFrom(reader);
            }
        }

        /// <summary>
        /// A guid id and a path id identifying one property of one object. Equality compares the
        /// two fields. It is serialized as the guid id, then the path id, each with the width
        /// Deduplication.Widths gives for its kind, so reading needs the same widths.
        /// </summary>
        private readonly struct PropertyKey : IEquatable<PropertyKey>
        {
            public readonly DataId GuidId;
            public readonly DataId PathId;

            public PropertyKey(DataId guidId, DataId pathId)
            {
                this.GuidId = guidId;
                this.PathId = pathId;
            }

            public bool Equals(PropertyKey that)
            {
                return this.GuidId == that.GuidId && this.PathId == that.PathId;
            }
            public override bool Equals(object obj)
            {
                return (obj is PropertyKey pk) && Equals(pk);
            }
            public override int GetHashCode()
            {
                // HashCode.Combine is seeded per process, so this hash is only for in-memory
                // dictionaries and must not be persisted.
                return HashCode.Combine(GuidId, PathId);
            }

            public static bool operator ==(PropertyKey left, PropertyKey right)
            {
                return left.GuidId == right.GuidId && left.PathId == right.PathId;
            }
            public static bool operator !=(PropertyKey left, PropertyKey right)
            {
                return left.GuidId != right.GuidId || left.PathId != right.PathId;
            }

            public void Serialize(BinaryWriter writer, Deduplication.Widths widths)
            {
                GuidId.Serialize(writer, widths.Guids);
                PathId.Serialize(writer, widths.Paths);
            }

            /// <summary>
            /// Must mirror Serialize: the guid id with widths.Guids first, then the path id with
            /// widths.Paths.
            /// </summary>
            public static PropertyKey Deserialize(BinaryReader reader, Deduplication.Widths widths)
            {
                DataId guidId = DataId.Deserialize(reader, widths.Guids);
                DataId pathId = DataId.Deserialize(reader, widths.Paths);
                return new PropertyKey(guidId, pathId);
            }
        }

        /// <summary>
        /// A multimap split over two dictionaries. A key with exactly one value lives in single,
        /// and a key with two or more lives in multi with a HashSet. Insert and Remove keep each
        /// key in at most one of the two and keep every multi set at two or more items. Inserting
        /// an existing key/value pair, or removing one that is absent, throws.
        /// </summary>
        private static class SplitDictionary<T1, T2> where T1 : struct, IEquatable<T1>
                                                              where T2 : struct, IEquatable<T2>
        {
            public static void Insert(
                Dictionary<T1, HashSet<T2>> multi,
                Dictionary<T1, T2> single,
                T1 key, T2 value)
            {
                // Checks multi first; while the invariant holds, a key found there is not in
                // single.
                if (multi.TryGetValue(key, out HashSet<T2> v))
                {
                    // already multi
                    if (!v.Add(value))
                    {
                        // already in multi // idempotence
                        throw new Exception();
                    }
                }
                else
                {
                    // Moving a key from single to multi: if K maps to v1 and v2 is inserted,
                    // single loses K and multi[K] becomes {v1, v2}.
                    if (single.TryGetValue(key, out T2 singlev))
                    {
                        // transitioning single -> multi
                        if (value.Equals(singlev))
                        {
                            throw new Exception();
                        }
                        else
                        {
                            single.Remove(key);
                            multi.Add(key, new HashSet<T2> { singlev, value });
                        }
                    }
                    else
                    {
                        // empty -> single
                        single.Add(key, value);
                    }
                }
            }

            /// <summary>
            /// Mirrors Insert. Removing from a multi set that drops to one item moves the remaining
            /// value back into single. Removing the only value of a single key deletes the key from
            /// both dictionaries.
            /// </summary>
            public static void Remove(
                Dictionary<T1, HashSet<T2>> multi,
                Dictionary<T1, T2> single,
                T1 key, T2 value)
            {
                if (multi.TryGetValue(key, out HashSet<T2> v))
                {
                    if (!v.Remove(value))
                    {
                        // value not present
                        throw new Exception();
                    }
                    else if (v.Count == 1)
                    {
                        // multi -> single
                        multi.Remove(key);
                        // After the removal exactly one element is left, so First returns it. For
                        // example, {v1, v2} minus v2 leaves single[K] = v1.
                        single.Add(key, v.First());
                    }
                    else if (v.Count == 0)
                    {
                        // empty set is invalid
                        throw new Exception();
                    }
                }
                else
                {
                    // The indexer throws KeyNotFoundException when the key is in neither
                    // dictionary; a different stored value throws Exception.
                    if (!value.Equals(single[key]))
                    {
                        throw new Exception(); // not present
                    }
                    else
                    {
                        // single -> empty
                        single.Remove(key);
                    }
                }
            }
        }

        /// <summary>
        /// A forward dictionary from PropertyKey to value, plus two reverse indexes: value to keys
        /// and guid id to path ids. Each index is split by SplitDictionary into single and multi
        /// parts. Add and removal both go through the Implementation methods so that all five
        /// dictionaries change together. As a struct holding only references, a copy shares the
        /// same dictionaries, while a default instance has null dictionaries, so it must be created
        /// with SpawnEmpty or Deserialize.
        /// </summary>
        private readonly struct PropertyLookupMap<Tvalue> where Tvalue : struct, IEquatable<Tvalue>, ITableData<Tvalue>
        {
            private const bool _debug = true;

            /// <summary>
            /// The forward dictionary; Count, TryGetValue and enumeration all read it, and the
            /// reverse indexes must account for exactly its entries.
            /// </summary>
            private readonly Dictionary<PropertyKey, Tvalue> _regular;

            // multimap with default optimized for single to singlem
            private readonly Dictionary<Tvalue, PropertyKey> _valueSingle;
            /// <summary>
            /// Values shared by two or more keys; a value is never in both _valueSingle and
            /// _valueMulti.
            /// </summary>
            private readonly Dictionary<Tvalue, HashSet<PropertyKey>> _valueMulti;

            // same again
            private readonly Dictionary<DataId, DataId> _guidSingle;
            /// <summary>
            /// Guid ids that have two or more path ids; one with a single path lives in
            /// _guidSingle.
            /// </summary>
            private readonly Dictionary<DataId, HashSet<DataId>> _guidMulti;

            public static PropertyLookupMap<Tvalue> SpawnEmpty()
            {
                return new PropertyLookupMap<Tvalue>(
                    new Dictionary<PropertyKey, Tvalue>(),
                    new Dictionary<Tvalue, PropertyKey>(),
                    new Dictionary<Tvalue, HashSet<PropertyKey>>(),
                    new Dictionary<DataId, DataId>(),
                    new Dictionary<DataId, HashSet<DataId>>());
            }

            /// <summary>
            /// Takes the dictionaries as given and does no consistency check; Deserialize relies on
            /// having built them consistently.
            /// </summary>
            private PropertyLookupMap(
                Dictionary<PropertyKey, Tvalue> regular,
                Dictionary<Tvalue, PropertyKey> valueSingle,
                Dictionary<Tvalue, HashSet<PropertyKey>> valueMulti,
                Dictionary<DataId, DataId> guidSingle,
                Dictionary<DataId, HashSet<DataId>> guidMulti)
            {
                _regular = regular;
                _valueSingle = valueSingle;
                _valueMulti = valueMulti;
                _guidSingle = guidSingle;
                _guidMulti = guidMulti;
            }

            /// <summary>
            /// Only the guid and path ids of keys are reported; the values are not walked.
            /// </summary>
            public void CollectReferences(Deduplication.References refs)
            {
                foreach (var kvp in _regular)
                {
                    refs.Guids.Add(kvp.Key.GuidId);
                    refs.Paths.Add(kvp.Key.PathId);
                }
            }

            public int Count => _regular.Count;
            public IEnumerable<(PropertyKey key, Tvalue pair)> GetEnumerator()
            {
                // A lazy projection over the live dictionary; changing the map while the result is
                // enumerated makes the dictionary enumerator throw.
                return _regular.Select(kvp => (kvp.Key, kvp.Value));
            }

            public IEnumerable<(Tvalue, IEnumerable<PropertyKey>)> GetValueGroupedEnumerator()
            {
                // Single entries are wrapped in one-element arrays so both halves share one tuple
                // shape. Because no value is in both parts, each distinct value appears once,
                // singles first.
                var singles = _valueSingle.Select(kvp => (kvp.Key, new PropertyKey[] { kvp.Value }.AsEnumerable()));
                var multis = _valueMulti.Select(kvp => (kvp.Key, kvp.Value.AsEnumerable()));
                return singles.Concat(multis);
            }

            /// <summary>
            /// Finds the path ids for the guid in the multi part first, then the single part, and
            /// resolves each path back to its value through _regular. An unknown guid gives an
            /// empty sequence.
            /// </summary>
            public IEnumerable<(DataId, Tvalue)> GetEnumeratorForGuid(DataId guidId)
            {
                if (_guidMulti.TryGetValue(guidId, out var pathIds))
                {
                    // A lambda inside a struct instance member cannot capture this, so the
                    // dictionary reference is copied into a local first.
                    var dict = _regular;
                    return pathIds.Select(pathId1 => (pathId1, dict[new PropertyKey(guidId, pathId1)]));
                }
                if (_guidSingle.TryGetValue(guidId, out var pathId))
                {
                    return new (DataId, Tvalue)[] { (pathId, _regular[new PropertyKey(guidId, pathId)]) };
                }
                return Enumerable.Empty<(DataId, Tvalue)>();
            }

            public bool ContainsKey(PropertyKey key)
            {
                return _regular.ContainsKey(key);
            }

            public bool TryGetValue(PropertyKey key, out Tvalue value)
            {
                return _regular.TryGetValue(key, out value);
            }

            public IEnumerable<PropertyKey> GetAllKeys()
            {
                // Returns the dictionary's live key collection rather than a copy.
                return _regular.Keys;
            }

            public IEnumerable<DataId> GetAllPathsForGuid(DataId guidId)
            {
                if (_guidMulti.TryGetValue(guidId, out var pathIds))
                {
                    // This is the internal set itself, so it reflects later inserts and removes,
                    // and changing the map while it is enumerated throws.
                    return pathIds;
                }
                if (_guidSingle.TryGetValue(guidId, out var single))
                {
                    return new DataId[] { single };
                }
                return Enumerable.Empty<DataId>();
            }

            /// <summary>
            /// The reverse lookup: every key whose value equals the given one, with the same
            /// live-set behavior as GetAllPathsForGuid.
            /// </summary>
            public IEnumerable<PropertyKey> GetAllKeys(Tvalue value)
            {
                if (_valueMulti.TryGetValue(value, out var pathIds))
                {
                    return pathIds;
                }
                if (_valueSingle.TryGetValue(value, out var single))
                {
                    return new PropertyKey[] { single };
                }
                return Enumerable.Empty<PropertyKey>();
            }

            private void InsertImplementation(PropertyKey key, Tvalue value)
            {
                // Adding to _regular first makes a duplicate key throw ArgumentException before
                // either reverse index is touched.
                _regular.Add(key, value);

                // will throw if key(or value) present, else potential transition from single to multi
                SplitDictionary<Tvalue, PropertyKey>.Insert(_valueMulti, _valueSingle, value, key);
                SplitDictionary<DataId, DataId>.Insert(_guidMulti, _guidSingle, key.GuidId, key.PathId);
            }

            /// <summary>
            /// The value must be the one stored for the key, because the value index is searched by
            /// value; the callers pass the value just read from _regular.
            /// </summary>
            private void RemoveImplementation(PropertyKey key, Tvalue value)
            {
                if (!_regular.Remove(key))
                {
                    throw new Exception();
                }

                SplitDictionary<Tvalue, PropertyKey>.Remove(_valueMulti, _valueSingle, value, key);
                SplitDictionary<DataId, DataId>.Remove(_guidMulti, _guidSingle, key.GuidId, key.PathId);
            }

            public void Add(PropertyKey key, Tvalue value)
            {
                InsertImplementation(key, value);
            }
            /// <summary>
            /// Returns false without any change when the key is absent. Otherwise it hands the
            /// stored value to RemoveImplementation so that all three structures lose the entry.
            /// </summary>
            public bool TryGetAndRemove(PropertyKey key, out Tvalue value)
            {
                if (!_regular.TryGetValue(key, out value))
                {
                    return false;
                }
                RemoveImplementation(key, value);
                return true;
            }
            public bool Remove(PropertyKey key)
            {
                return TryGetAndRemove(key, out _);
            }
            /// <summary>
            /// Checks first that each reverse index holds as many entries as _regular. It then
            /// writes only the value index: an Int32 count of singles, each as value then key, then
            /// an Int32 count of multi groups, each as value, an Int32 key count and the keys.
            /// _regular and the guid index are not written; Deserialize rebuilds them.
            /// </summary>
            public void Serialize(BinaryWriter writer, Deduplication.Widths widths)
            {
                // basic consistency check before serializing
                if (_regular.Count != _valueSingle.Count + _valueMulti.Sum(x => x.Value.Count))
                {
                    throw new Exception("PropertyLookupMap : regular and reverse counts unequal");
                }
                if (_regular.Count != _guidSingle.Count + _guidMulti.Sum(x => x.Value.Count))
                {
                    throw new Exception("PropertyLookupMap : regular and guid-grouped counts unequal");
                }

                writer.Write(_valueSingle.Count);
                foreach (var kvp in _valueSingle)
                {
                    Tvalue v = kvp.Key;
                    v.Serialize(writer, widths);

                    PropertyKey guidpathkey = kvp.Value;
                    guidpathkey.Serialize(writer, widths);

                    // Each written pair must map back to the same value in _regular; the check
                    // runs after the pair has been written.
                    if (!_regular.TryGetValue(guidpathkey, out var reg) || !reg.Equals(v))
                    {
                        throw new Exception("PropertyLookupMap : item in single not present in properties");
                    }
                }

                writer.Write(_valueMulti.Count);
                foreach (var kvp in _valueMulti)
                {
                    // duplicate some code here to save us from having to write a value-serializer that returns count bytes...
                    // otherwise we'd need to double property serializations or do a whole bunch of seeks .

                    Tvalue v = kvp.Key;
                    v.Serialize(writer, widths);

                    HashSet<PropertyKey> keyset = kvp.Value;
                    writer.Write(keyset.Count);

                    foreach (var item in keyset)
                    {
                        item.Serialize(writer, widths);
                        if (!_regular.TryGetValue(item, out var reg) || !reg.Equals(v))
                        {
                            throw new Exception("PropertyLookupMap : item in multi not present in properties");
                        }
                    }

                    // A value written as a multi group must not also appear among the singles, or
                    // reading would add it twice.
                    if (_valueSingle.ContainsKey(v))
                    {
                        throw new Exception("PropertyLookupMap : duplicate keys in single and multi");
                    }
                }
            }

            /// <summary>
            /// Reads the layout Serialize writes, singles first and then multi groups. It fills
            /// _regular directly and rebuilds the guid index through SplitDictionary.Insert. A key
            /// repeated anywhere in the stream makes _regular.Add throw, and a repeated value makes
            /// the value dictionary Add throw.
            /// </summary>
            public static PropertyLookupMap<Tvalue> Deserialize(BinaryReader reader, Deduplication.Widths widths)
            {
                Dictionary<PropertyKey, Tvalue> _regular = new();
                Dictionary<DataId, DataId> guidSingle = new();
                Dictionary<DataId, HashSet<DataId>> guidMulti = new();

                int singleCount = reader.ReadInt32();
                Dictionary<Tvalue, PropertyKey> _valueSingle = new(singleCount);
                for (int i = 0; i < singleCount; i++)
                {
                    // ITableData exposes Deserialize as an instance method, so default(Tvalue)
                    // serves only as the receiver for the call.
                    Tvalue v = default(Tvalue).Deserialize(reader, widths);
                    PropertyKey guidpathkey = PropertyKey.Deserialize(reader, widths);

                    _valueSingle.Add(v, guidpathkey);
                    _regular.Add(guidpathkey, v);

                    SplitDictionary<DataId, DataId>.Insert(guidMulti, guidSingle, guidpathkey.GuidId, guidpathkey.PathId);
                }

                int multiCount = reader.ReadInt32();
                Dictionary<Tvalue, HashSet<PropertyKey>> _valueMulti = new(multiCount);
                for (int i = 0; i < multiCount; i++)
                {
                    Tvalue v = default(Tvalue).Deserialize(reader, widths);

                    // Groups are taken as written; the reader does not re-split a group that holds
                    // fewer than two keys.
                    int itemCount = reader.ReadInt32();
                    HashSet<PropertyKey> keyset = new();
                    for (int ii = 0; ii < itemCount; ii++)
                    {
                        PropertyKey guidpathkey = PropertyKey.Deserialize(reader, widths);
                        keyset.Add(guidpathkey);
                        _regular.Add(guidpathkey, v);

                        SplitDictionary<DataId, DataId>.Insert(guidMulti, guidSingle, guidpathkey.GuidId, guidpathkey.PathId);
                    }
                    _valueMulti.Add(v, keyset);
                }

                return new PropertyLookupMap<Tvalue>(_regular, _valueSingle, _valueMulti, guidSingle, guidMulti);
            }
        }


        private readonly partial struct CompactStringReference : ISelectReference, IEquatable<CompactStringReference>, ITableData<CompactStringReference>, IPacked<CompactStringProperty, CompactStringReference>
        {
            /// <summary>
            /// Id of the deduplicated prefix string; the default id stands for a null prefix, and
            /// AddReferences, Unpack and Create all treat it that way.
            /// </summary>
            private readonly DataId _prefixId;
            private readonly UInt32 _suffix;
            private CompactStringReference(DataId prefixId, UInt32 suffix)
            {
                _prefixId = prefixId;
                _suffix = suffix;
            }

            public override int GetHashCode()
            {
                return HashCode.Combine(_prefixId, _suffix);
            }

            public override bool Equals(object obj)
            {
                return obj is CompactStringReference reff && Equals(reff);
            }
            public bool Equals(CompactStringReference that)
            {
                return _prefixId == that._prefixId && _suffix == that._suffix;
            }
            public static bool operator ==(CompactStringReference left, CompactStringReference right)
            {
                return left.Equals(right);
            }
            public static bool operator !=(CompactStringReference left, CompactStringReference right)
            {
                return !left.Equals(right);
            }

            /// <summary>
            /// Only a real prefix id is reported, since the default id refers to no string.
            /// </summary>
            public void AddReferences(Deduplication.References refs)
            {
                if (_prefixId != default)
                {
                    refs.Strings.Add(_prefixId);
                }
            }

            /// <summary>
            /// Turns the default id back into a null prefix; any other id is resolved to its string
            /// through buckets. The suffix is passed through unchanged.
            /// </summary>
            public CompactStringProperty Unpack(Deduplication.Buckets buckets)
            {
                if (_prefixId == default)
                {
                    return new CompactStringProperty(null, _suffix);
                }
                string prefix = buckets.GetString(_prefixId);
                return new CompactStringProperty(prefix, _suffix);
            }

            public static CompactStringReference Create(CompactStringProperty unpacked, Deduplication.Buckets buckets)
            {
                // A null prefix is stored as the default id without consulting buckets; otherwise
                // the key comes from buckets.ObtainKey.
                DataId prefixId = unpacked.Prefix != null ? buckets.ObtainKey(unpacked.Prefix) : default;
                return new CompactStringReference(prefixId, unpacked.Suffix);
            }

            /// <summary>
            /// Ignores the receiver and delegates to Create, which is how ITableData-style callers
            /// reach it through default(CompactStringReference).
            /// </summary>
            public CompactStringReference Pack(CompactStringProperty unpacked, Deduplication.Buckets buckets)
            {
                return Create(unpacked, buckets);
            }

            /// <summary>
            /// Packs only when buckets already hold the prefix, looking it up through Contains
            /// rather than ObtainKey. When the prefix is not found, it returns false and tref stays
            /// default.
            /// </summary>
            public static bool ImmutableTryPackImpl(CompactStringProperty unpacked, Deduplication.Buckets buckets, out CompactStringReference tref)
            {
                // The out parameter must be assigned on every path, including the false return.
                tref = default;
                if (buckets.Contains(unpacked.Prefix, out var prefixId))
                {
                    tref = new CompactStringReference(prefixId, unpacked.Suffix);
                    return true;
                }
                return false;
            }
        }
    }
}
