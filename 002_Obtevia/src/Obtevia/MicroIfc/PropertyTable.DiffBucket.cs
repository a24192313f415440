/*
 * Stores and compares property-table state and the diffs between states, with every value keyed by
 * a deduplicated guid/path key instead of the raw QGuid and FullPropertyPathId. PropertyTableState
 * is read from one binary stream: the deduplication tables first, then one StateBucket per
 * property kind, all resolving keys through that shared deduplication instance. DiffTools compares
 * two state buckets into forward and optional reverse diffs, applies a forward diff to a state
 * while recording its inverse, and concatenates two diffs into one. DiffBucket holds one diff as a
 * map from key to a Pair of modification kind and packed value, packing on write and unpacking on
 * read through the same deduplication tables.
 */
using Obtevia.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace Obtevia.MicroIfc
{
    public static partial class PropertyTable
    {
        #region Modification Root
        public sealed partial class PropertyTableState : MasterDataSegment<PropertyTableModifications>, IEquatable<PropertyTableState>, IBinarySerializable, IAsyncBinarySerializable
        {
            #region IBinarySerializable
            /// <summary>
            /// Reads a version word, the deduplication tables with their id widths, and then the
            /// fourteen buckets in a fixed order. All reads are sequential on one reader, so this
            /// order is the stream layout. Any version other than 1 throws NotImplementedException
            /// before anything else is read.
            /// </summary>
            public static PropertyTableState Deserialize(BinaryReader reader)
            {
                var fileVersion = reader.ReadUInt16();
                if (fileVersion != 1) { throw new NotImplementedException("PropertyTable file version"); }
                // The deduplication tables must be read first because every bucket below needs
                // them and the widths to decode its keys and packed values.
                var dedup = Deduplication.Buckets.Deserialize(reader, out var widths);
                var booleans = StateBucket<BooleanProperty, Wrap<BooleanProperty>>.Deserialize(BucketEnum.Boolean, reader, dedup, widths);
                var compactStrings = StateBucket<CompactStringProperty, CompactStringReference>.Deserialize(BucketEnum.CompactString, reader, dedup, widths);
                var complexNumbers = StateBucket<ComplexNumberProperty, Wrap<ComplexNumberProperty>>.Deserialize(BucketEnum.ComplexNumber, reader, dedup, widths);
                var compoundPlaneAngles = StateBucket<CompoundPlaneAngleProperty, Wrap<CompoundPlaneAngleProperty>>.Deserialize(BucketEnum.CompoundPlaneAngle, reader, dedup, widths);
                var doubles = StateBucket<DoubleProperty, DoubleReference>.Deserialize(BucketEnum.Double, reader, dedup, widths);
                var integers = StateBucket<IntegerProperty, IntegerReference>.Deserialize(BucketEnum.Integer, reader, dedup, widths);
                var logicals = StateBucket<LogicalProperty, Wrap<LogicalProperty>>.Deserialize(BucketEnum.Logical, reader, dedup, widths);
                var selects = StateBucket<SelectProperty, SelectReference>.Deserialize(BucketEnum.Select, reader, dedup, widths);
                var strings = StateBucket<StringProperty, StringReference>.Deserialize(BucketEnum.String, reader, dedup, widths);
                var booleanLists = StateBucket<PropertyList<BooleanProperty>, ReferenceList<BooleanProperty, Wrap<BooleanProperty>>>.Deserialize(BucketEnum.ListBoolean, reader, dedup, widths);
                var doubleLists = StateBucket<PropertyList<DoubleProperty>, ReferenceList<DoubleProperty, DoubleReference>>.Deserialize(BucketEnum.ListDouble, reader, dedup, widths);
                var integerLists = StateBucket<PropertyList<IntegerProperty>, ReferenceList<IntegerProperty, IntegerReference>>.Deserialize(BucketEnum.ListInteger, reader, dedup, widths);
                var selectLists = StateBucket<PropertyList<SelectProperty>, ReferenceList<SelectProperty, SelectReference>>.Deserialize(BucketEnum.ListSelect, reader, dedup, widths);
                var stringLists = StateBucket<PropertyList<StringProperty>, ReferenceList<StringProperty, StringReference>>.Deserialize(BucketEnum.ListString, reader, dedup, widths);

                // Every bucket is built on the same dedup instance, so keys and packed references
                // from any bucket resolve through these shared tables.
                return new PropertyTableState
                (
                    deduplication: dedup,
                    booleans: booleans,
                    compactStrings: compactStrings,
                    complexNumbers: complexNumbers,
                    compoundPlaneAngles: compoundPlaneAngles,
                    doubles: doubles,
                    integers: integers,
                    logicals: logicals,
                    selects: selects,
                    strings: strings,
                    booleanLists: booleanLists,
                    doubleLists: doubleLists,
                    integerLists: integerLists,
                    selectLists: selectLists,
                    stringLists: stringLists
                );
            }

            /// <summary>
            /// Awaits the property stream from the provider and deserializes it synchronously; the
            /// using blocks dispose the reader and the stream whether Deserialize returns or
            /// throws.
            /// </summary>
            public static async Task<PropertyTableState> Load(ModelDataProvider modelDataProvider)
            {
                using (var stream = await modelDataProvider.Properties())
                {
                    using (var reader = new BinaryReader(stream))
                    {
                        return Deserialize(reader);
                    }
                }
            }
            #endregion

            /// <summary>
            /// Returns true at once for the same instance; otherwise the result depends only on
            /// bucket contents.
            /// </summary>
            public bool Equals(PropertyTableState that)
            {
                if(that is null) { return false; }
                if(ReferenceEquals(this, that)) { return true; }
                return ContentEquals(that);
            }

            /// <summary>
            /// Compares the fourteen buckets in declaration order and stops at the first mismatch.
            /// The deduplication tables are not compared directly; the bucket comparisons check the
            /// content they resolve to.
            /// </summary>
            public bool ContentEquals(PropertyTableState that)
            {
                if(!(_booleans.ContentEquals(that._booleans))) { return false; }
                if(!(_compactStrings.ContentEquals(that._compactStrings))) { return false; }
                if(!(_complexNumbers.ContentEquals(that._complexNumbers))) { return false; }
                if(!(_compoundPlaneAngles.ContentEquals(that._compoundPlaneAngles))) { return false; }
                if(!(_doubles.ContentEquals(that._doubles))) { return false; }
                if(!(_integers.ContentEquals(that._integers))) { return false; }
                if(!(_logicals.ContentEquals(that._logicals))) { return false; }
                if(!(_selects.ContentEquals(that._selects))) { return false; }
                if(!(_strings.ContentEquals(that._strings))) { return false; }
                if(!(_booleanLists.ContentEquals(that._booleanLists))) { return false; }
                if(!(_doubleLists.ContentEquals(that._doubleLists))) { return false; }
                if(!(_integerLists.ContentEquals(that._integerLists))) { return false; }
                if(!(_selectLists.ContentEquals(that._selectLists))) { return false; }
                if(!(_stringLists.ContentEquals(that._stringLists))) { return false; }
                return true;
            }
        }
        #endregion


        /// <summary>
        /// Wraps a nonzero uint token as an id into the deduplication tables. A zero token is
        /// refused by the constructor but still appears as the default value, which Deserialize
        /// returns for a zero read from the stream.
        /// </summary>
        readonly struct DataId : IEquatable<DataId>
        {
            public readonly uint Token;

            public DataId(uint token)
            {
                // Rejects zero so that a constructed id is never the same as default(DataId),
                // whose Token is 0.
                if (token == 0) { throw new ArgumentNullException(); }
                this.Token = token;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public bool Equals(DataId that) { return this.Token == that.Token; }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override bool Equals(object obj) { if (obj is DataId that) { return Equals(that); } else { return false; } }

            /// <summary>
            /// The unchecked cast keeps every token as the hash, so large tokens give negative
            /// hashes; for example 0xFFFFFFFF hashes to -1.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override int GetHashCode() { return unchecked((int)Token); }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static bool operator ==(DataId left, DataId right) { return left.Token == right.Token; }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static bool operator !=(DataId left, DataId right) { return left.Token != right.Token; }


            /// <summary>
            /// Writes the token at the given width, so the reader must use the same width to read
            /// the same number of bytes.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Serialize(BinaryWriter writer, UIntWidth width) { ConciseWriteUInt32(writer, Token, width); }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static DataId Deserialize(BinaryReader reader, UIntWidth width)
            {
                var token = ConciseReadUInt32(reader, width);
                // A zero token gives default rather than calling the constructor, which would
                // throw.
                if (token == 0) { return default; }
                return new DataId(token);
            }
        }


        static partial class DiffTools<T> where T : struct, IEquatable<T>
        {
            #region Difference
            /// <summary>
            /// Builds the forward diff that turns original into novel, and, when reverse is not
            /// null, the diff that turns novel back into original. For example, original {A=1, B=2}
            /// and novel {A=3, C=4} give forward A Change 3, B Removal, C Addition 4, and reverse A
            /// Change 1, B Addition 2, C Removal. Entries equal in both buckets add nothing.
            /// </summary>
            public static void StateComparison(IReadOnlyStateBucket<T> original, IReadOnlyStateBucket<T> novel, IModifiableDiffBucket<T> forward, IModifiableDiffBucket<T> reverse)
            {
                // Two empty buckets need no enumeration at all.
                if (original.Count == 0 && novel.Count == 0) { return; }
                foreach (var (guid, fppId, value) in original.GetEnumerator())
                {
                    if (novel.TryGetValue(guid, fppId, out T newValue))
                    {
                        if (!value.Equals(newValue))
                        {
                            forward.Add(guid, fppId, ModificationEnum.Change, newValue);
                            if (reverse != null) { reverse.Add(guid, fppId, ModificationEnum.Change, value); }
                        }
                    }
                    else
                    {
                        // A removal carries no payload: DiffBucket refuses a non-default value for
                        // Removal.
                        forward.Add(guid, fppId, ModificationEnum.Removal, default);
                        if (reverse != null) { reverse.Add(guid, fppId, ModificationEnum.Addition, value); }
                    }
                }
                // The second pass only finds keys that exist in novel alone; keys present in both
                // were already handled by the first pass.
                foreach (var (guid, fppId, value) in novel.GetEnumerator())
                {
                    if (!original.ContainsData(guid, fppId))
                    {
                        forward.Add(guid, fppId, ModificationEnum.Addition, value);
                        if (reverse != null) { reverse.Add(guid, fppId, ModificationEnum.Removal, default); }
                    }
                }
            }

            /// <summary>
            /// Applies each forward entry to state in the order the diff enumerates them and, when
            /// reverse is not null, records the entry that undoes it. A Removal whose key is
            /// missing only logs a warning, but a failed Addition or Change throws, and entries
            /// already applied before the throw stay applied.
            /// </summary>
            public static void ApplyDiff(IModifiableStateBucket<T> state, IReadOnlyDiffBucket<T> forward, IModifiableDiffBucket<T> reverse)
            {
                foreach (var (guid, fppId, modification, data) in forward.GetEnumerator())
                {
                    switch (modification)
                    {
                        case ModificationEnum.Removal:
                            // Even when removal fails, the reverse Addition is still recorded with
                            // whatever value TryGetAndRemove put in removed.
                            var removalResult = state.TryGetAndRemove(guid, fppId, out T removed);
                            if (!removalResult)
                            {
                                QLog.LogWarning()?.Message($"PropertyTable : {ModificationEnum.Removal} for QGuid {guid} and FullPropertyPathId {fppId} has result {removalResult}.");
                            }
                            if (reverse != null) { reverse.Add(guid, fppId, ModificationEnum.Addition, removed); }
                            break;

                        case ModificationEnum.Addition:
                            var insertionResult = state.TryInsert(guid, fppId, data);
                            // Only SuccessAdded counts, so adding a key that is already in the
                            // state throws.
                            if (insertionResult != Result.SuccessAdded)
                            {
                                throw new Exception($"PropertyTable : {ModificationEnum.Addition} for QGuid {guid} and FullPropertyPathId {fppId} has result {insertionResult}.");
                            }
                            if (reverse != null) { reverse.Add(guid, fppId, ModificationEnum.Removal, default); }
                            break;

                        case ModificationEnum.Change:
                            // Change goes through InsertOrOverwrite, and the old value it returns
                            // becomes the reverse Change.
                            var replacementResult = state.InsertOrOverwrite(guid, fppId, data, out T overwritten);
                            switch (replacementResult)
                            {
                                // SuccessExists and SuccessOverwrite both mean the key was already
                                // present; any other result, such as the key being newly added,
                                // throws.
                                case Result.SuccessExists:
                                case Result.SuccessOverwrite:
                                    if (reverse != null) { reverse.Add(guid, fppId, ModificationEnum.Change, overwritten); }
                                    break;
                                default:
                                    throw new Exception($"PropertyTable : {ModificationEnum.Change} for QGuid {guid} and FullPropertyPathId {fppId} has result {replacementResult}.");
                            }
                            break;
                        default:
                            throw new NotImplementedException(modification.ToString());
                    }
                }
            }

            /// <summary>
            /// Merges two consecutive diffs into target so that applying target has the same effect
            /// as applying earlier and then later. Keys in only one of the diffs are copied
            /// unchanged. For keys in both, the ConcatMatrix result gives the combined modification
            /// and which side's data it keeps.
            /// </summary>
            public static void Concat(IReadOnlyDiffBucket<T> earlier, IReadOnlyDiffBucket<T> later, IModifiableDiffBucket<T> target)
            {
                foreach (var (guid, fppId, modification, data) in earlier.GetEnumerator())
                {
                    if (!later.TryGetValue(guid, fppId, out var lateModification, out var lateData))
                    {
                        target.Add(guid, fppId, modification, data);
                    }
                    else
                    {
                        // ConcatMatrix pairs the two modifications, and the result is read twice:
                        // once for the combined kind and once for the data source.
                        var concat = ModificationTools.ConcatMatrix(modification, lateModification);
                        var mod = ModificationTools.GetModification(concat);
                        // An Error result means the two modifications cannot follow one another,
                        // so the whole concat throws.
                        if (mod == ModificationEnum.Error) { throw new Exception($"Concat error : {lateModification} after {modification} for {guid}, {fppId}"); }
                        // A Null result means the two modifications cancel out, so no entry is
                        // written for this key.
                        if (mod == ModificationEnum.Null) { continue; }
                        var insertSource = ModificationTools.GetInsertionSource(concat);
                        // Early takes the earlier diff's data and Late takes the later diff's
                        // data; any other source gives default, which fits a Removal payload.
                        var insertValue = insertSource switch
                        {
                            ModificationTools.DiffSource.Early => data,
                            ModificationTools.DiffSource.Late => lateData,
                            _ => default
                        };
                        target.Add(guid, fppId, mod, insertValue);
                    }
                }
                // Keys already in earlier were handled above, so only keys found in later alone
                // are copied here.
                foreach (var (guid, fppId, modification, data) in later.GetEnumerator())
                {
                    if (!earlier.ContainsData(guid, fppId))
                    {
                        target.Add(guid, fppId, modification, data);
                    }
                }
            }
            #endregion
        }


        #region Difference
        /// <summary>
        /// Holds one diff for a single bucket kind. Each entry maps a deduplicated key to a Pair of
        /// modification and Tref-packed value. Torig is the value callers see, and Tref is its
        /// packed form, which refers into the shared deduplication tables.
        /// </summary>
        sealed class DiffBucket<Torig, Tref> : IModifiableDiffBucket<Torig>, IEquatable<DiffBucket<Torig, Tref>>
            where Torig : struct, IEquatable<Torig>
            where Tref : struct, IEquatable<Tref>, IPacked<Torig, Tref>, ITableData<Tref>
        {
            readonly Deduplication.Buckets _deduplication;
            /// <summary>
            /// Keyed by PropertyKey, which is built from the guid id and the path id in the
            /// deduplication tables.
            /// </summary>
            readonly PropertyLookupMap<Pair> _data;
            readonly BucketEnum _bucket;
            public BucketEnum Bucket { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => _bucket; }

            public DiffBucket(BucketEnum bucket, Deduplication.Buckets deduplication)
            {
                _deduplication = deduplication;
                _data = PropertyLookupMap<Pair>.SpawnEmpty();
                _bucket = bucket;
            }

            /// <summary>
            /// Used only by Deserialize to wrap a map that was already read.
            /// </summary>
            DiffBucket(BucketEnum bucket, Deduplication.Buckets deduplication, PropertyLookupMap<Pair> data)
            {
                _deduplication = deduplication;
                _data = data;
                _bucket = bucket;
            }

            public int Count { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => _data.Count; }

            /// <summary>
            /// Read paths use ContainsKey on the deduplication tables, so a guid/path with no key
            /// there returns false straight away.
            /// </summary>
            public bool ContainsData(QGuid guid, FullPropertyPathId fppId)
            {
                SanityCheck(fppId, _bucket);
                return
                    _deduplication.ContainsKey(guid, fppId, out var key)
                    && _data.ContainsKey(key);
            }

            /// <summary>
            /// On a miss, modification is Null and data is default, so callers must test the return
            /// value before using them.
            /// </summary>
            public bool TryGetValue(QGuid guid, FullPropertyPathId fppId, out ModificationEnum modification, out Torig data)
            {
                SanityCheck(fppId, _bucket);
                // A key can exist in the deduplication tables without an entry in this diff, so
                // both lookups must succeed.
                if(_deduplication.ContainsKey(guid, fppId, out var key) && _data.TryGetValue(key, out var pair))
                {
                    modification = pair.Modification;
                    data = UnpackFromPair(pair);
                    return true;
                }
                else
                {
                    modification = ModificationEnum.Null;
                    data = default;
                    return false;
                }
            }

            /// <summary>
            /// Yields every path this diff holds for one guid, with its modification kind. A guid
            /// unknown to the deduplication tables yields nothing.
            /// </summary>
            public IEnumerable<(FullPropertyPathId fppId, ModificationEnum modification)> GetAllPaths(QGuid guid)
            {
                if (!_deduplication.Contains(guid, out DataId guidId)) { yield break; }

                foreach (var id in _data.GetAllPathsForGuid(guidId))
                {
                    var key = new PropertyKey(guidId, id);
                    var fpp = _deduplication.GetFppId(id);
                    // A path id listed for the guid but without a value in the map is reported as
                    // an error and skipped, so enumeration continues.
                    if (_data.TryGetValue(key, out var pair)) { yield return (fpp, pair.Modification); }
                    else { Messages.Handle(Messages.Type.ERROR, $"Missing value for {guid.IfcGuid} and {fpp}."); }
                }
            }

            /// <summary>
            /// Turns each stored key back into its guid and path and unpacks the value, so callers
            /// never see deduplicated ids.
            /// </summary>
            public IEnumerable<(QGuid guid, FullPropertyPathId fppId, ModificationEnum modification, Torig data)> GetEnumerator()
            {
                return _data.GetEnumerator().Select(x =>
                (
                    _deduplication.GetGuid(x.key.GuidId),
                    _deduplication.GetFppId(x.key.PathId),
                    x.pair.Modification,
                    UnpackFromPair(x.pair)
                ));
            }

            /// <summary>
            /// Same walk as GetEnumerator but without unpacking values, for callers that only need
            /// the keys and kinds.
            /// </summary>
            public IEnumerable<(QGuid guid, FullPropertyPathId fppId, ModificationEnum modification)> GetModifications()
            {
                return _data.GetEnumerator().Select(x =>
                (
                    _deduplication.GetGuid(x.key.GuidId),
                    _deduplication.GetFppId(x.key.PathId),
                    x.pair.Modification
                ));
            }

            /// <summary>
            /// Removal must carry default data and is stored with a default packed value. Every
            /// other kind packs data through the deduplication tables.
            /// </summary>
            Pair PackIntoPair(ModificationEnum modification, Torig data)
            {
                switch(modification)
                {
                    case ModificationEnum.Removal:
                        // A non-default payload on a removal throws ArgumentException instead of
                        // being silently dropped.
                        if (!data.Equals(default)) { throw new ArgumentException(); }
                        return new Pair(
                            modification: modification,
                            packed: default);
                    default:
                        return new Pair(
                            modification: modification,
                            packed: default(Tref).Pack(data, _deduplication));
                }
            }

            /// <summary>
            /// Removal entries unpack to default without touching Packed, which matches how
            /// PackIntoPair stores them.
            /// </summary>
            Torig UnpackFromPair(Pair pair)
            {
                switch(pair.Modification)
                {
                    case ModificationEnum.Removal:
                        return default;
                    default:
                        return pair.Packed.Unpack(_deduplication);
                }
            }

            /// <summary>
            /// Unlike ContainsData, write paths use ObtainKey on the deduplication tables. What
            /// _data.Add does with a key that is already present depends on PropertyLookupMap.
            /// </summary>
            public void Add(QGuid guid, FullPropertyPathId fppId, ModificationEnum modification, Torig data)
            {
                SanityCheck(fppId, _bucket);
                var key = _deduplication.ObtainKey(guid, fppId);
                var pair = PackIntoPair(modification, data);
                _data.Add(key, pair);
            }

            /// <summary>
            /// Records data as an Addition, merging with any entry already under the key. An equal
            /// entry is left as is. An existing entry with a payload is kept, with a warning if the
            /// new one also has a payload. An existing entry without a payload is replaced only
            /// when the new one has a payload.
            /// </summary>
            public void Import(QGuid guid, FullPropertyPathId fppId, Torig data)
            {
                SanityCheck(fppId, _bucket);
                var key = _deduplication.ObtainKey(guid, fppId);
                var pair = PackIntoPair(ModificationEnum.Addition, data);
                if (_data.TryGetValue(key, out var oldPair))
                {
                    if (oldPair.Equals(pair)) { return; }
                    // HasValue separates packed values that carry a payload from those that only
                    // exist as a reference, as the note on Pair.Packed says.
                    if (oldPair.Packed.HasValue)
                    {
                        if (pair.Packed.HasValue)
                        {
                            Messages.Handle(Messages.Type.WARNING, $"Keeping only one of multiple distinct values for {guid.IfcGuid} {fppId}");
                        }
                        return;
                    }
                    if(!pair.Packed.HasValue) { return; }
                    // Removes the old entry before Add so the key ends up with exactly one entry.
                    _data.Remove(key);
                }
                _data.Add(key, pair);
            }
            /// <summary>
            /// Replaces any existing entry with a new pair of any modification, and leaves the map
            /// untouched when the pair is equal.
            /// </summary>
            public void InsertOrOverwrite(QGuid guid, FullPropertyPathId fppId, ModificationEnum modification, Torig data)
            {
                SanityCheck(fppId, _bucket);
                var key = _deduplication.ObtainKey(guid, fppId);
                var pair = PackIntoPair(modification, data);
                if (_data.TryGetValue(key, out var oldPair))
                {
                    if (oldPair.Equals(pair)) { return; }
                    _data.Remove(key);
                }
                _data.Add(key, pair);
            }

            /// <summary>
            /// Same merge rule as the single-guid Import, applied to each guid in turn. The value
            /// is packed only once, before the loop, because it is the same for every guid.
            /// </summary>
            public void Import(IList<QGuid> guids, FullPropertyPathId fppId, Torig data)
            {
                SanityCheck(fppId, _bucket);
                var stateValue = PackIntoPair(ModificationEnum.Addition, data);
                foreach (var guid in guids)
                {
                    var key = _deduplication.ObtainKey(guid, fppId);
                    if (_data.TryGetValue(key, out var oldPair))
                    {
                        if (oldPair.Equals(stateValue)) { continue; }
                        if (oldPair.Packed.HasValue)
                        {
                            if (stateValue.Packed.HasValue)
                            {
                                Messages.Handle(Messages.Type.WARNING, $"Keeping only one of multiple distinct values for {guid.IfcGuid} {fppId}");
                            }
                            continue;
                        }
                        if (!stateValue.Packed.HasValue) { continue; }
                        _data.Remove(key);
                    }
                    _data.Add(key, stateValue);
                }
            }

            /// <summary>
            /// Returns false without changing anything when the guid/path has no key in the
            /// deduplication tables; otherwise it returns the map's own removal result.
            /// </summary>
            public bool Remove(QGuid guid, FullPropertyPathId fppId)
            {
                SanityCheck(fppId, _bucket);
                if (!_deduplication.ContainsKey(guid, fppId, out var key)) { return false; }
                return _data.Remove(key);
            }

            /// <summary>
            /// Adds the guid id and path id of every entry to refs, plus whatever the packed
            /// payload refers to. Removal entries add only their key ids, because their packed
            /// value is default.
            /// </summary>
            public void CollectReferences(Deduplication.References refs)
            {
                foreach (var entry in _data.GetEnumerator())
                {
                    var key = entry.key;
                    var pair = entry.pair;
                    refs.Guids.Add(key.GuidId);
                    refs.Paths.Add(key.PathId);
                    if (pair.Modification != ModificationEnum.Removal) { pair.Packed.AddReferences(refs); }
                }
            }

            /// <summary>
            /// Writes only the map, with ids at the given widths. The deduplication tables are not
            /// written here, so a reader must rebuild them before reading this bucket.
            /// </summary>
            public void Serialize(BinaryWriter writer, Deduplication.Widths widths)
            {
                _data.Serialize(writer, widths);
            }

            /// <summary>
            /// The caller supplies the already-read deduplication tables and widths, and the
            /// resulting bucket resolves its keys through them.
            /// </summary>
            public static DiffBucket<Torig, Tref> Deserialize(BucketEnum type, BinaryReader reader, Deduplication.Buckets deduplication, Deduplication.Widths widths)
            {
                var data = PropertyLookupMap<Pair>.Deserialize(reader, widths);
                return new DiffBucket<Torig, Tref>(type, deduplication, data);
            }

            public bool Equals(DiffBucket<Torig, Tref> that)
            {
                if (that is null) { return false; }
                if (ReferenceEquals(this, that)) { return true; }
                return ContentEquals(that);
            }

            /// <summary>
            /// Compares by resolved guid, path and unpacked value rather than by raw keys. Because
            /// of this, buckets built on different deduplication tables can still compare equal.
            /// Equal counts plus every entry of this bucket being found in that bucket gives
            /// equality.
            /// </summary>
            public bool ContentEquals(DiffBucket<Torig, Tref> that)
            {
                if (Count != that.Count) { return false; }
                foreach (var entry in GetEnumerator())
                {
                    var (guid, fppId, thisModification, thisData) = entry;
                    if (!that.TryGetValue(guid, fppId, out var thatModification, out var thatData)) { return false; }
                    if (thisModification != thatModification) { return false; }
                    if (!thisData.Equals(thatData)) { return false; }
                }
                return true;
            }

            /// <summary>
            /// One diff entry: the modification kind and its packed value. The constructor rejects
            /// Null and Error, and accepts Removal only with a default packed value.
            /// </summary>
            readonly struct Pair : IEquatable<Pair>, ITableData<Pair>
            {
                public readonly ModificationEnum Modification;
                public readonly Tref Packed; // can be there without a payload, e.g. for uses of referenced strings

                public Pair(ModificationEnum modification, Tref packed)
                {
                    switch (modification)
                    {
                        case ModificationEnum.Null:
                        case ModificationEnum.Error:
                            throw new ArgumentException();
                        case ModificationEnum.Removal:
                            // A removal with a default packed value is allowed through; any other
                            // packed value falls through to the throw below.
                            if (packed.Equals(default(Tref))) { break; }
                            throw new ArgumentException();
                    }
                    this.Modification = modification;
                    this.Packed = packed;
                }

                /// <summary>
                /// Hashes and compares both fields, so two entries with the same value but
                /// different modification kinds are different.
                /// </summary>
                public override int GetHashCode() { return HashCode.Combine(Modification, Packed); }
                public override bool Equals(object obj) { if (obj is Pair that) { return this.Equals(that); } else { return false; } }
                public bool Equals(Pair that)
                {
                    if (this.Modification != that.Modification) { return false; }
                    return this.Packed.Equals(that.Packed);
                }
                public static bool operator ==(Pair left, Pair right) { return left.Equals(right); }
                public static bool operator !=(Pair left, Pair right) { return !left.Equals(right); }

                /// <summary>
                /// Writes the modification as a single byte, then the packed value unless the entry
                /// is a Removal, which has no payload on the stream.
                /// </summary>
                public void Serialize(BinaryWriter writer, Deduplication.Widths widths)
                {
                    writer.Write((byte)this.Modification);
                    if (Modification != ModificationEnum.Removal) { Packed.Serialize(writer, widths); }
                }

                /// <summary>
                /// Reads one modification byte. A byte of 1 reads no payload and uses a default
                /// packed value; any other byte reads a Tref payload at the given widths. The
                /// constructor then rejects Null, Error, and removals that carry a payload.
                /// </summary>
                public static Pair ReadFrom(BinaryReader reader, Deduplication.Widths widths)
                {
                    var modification = reader.ReadByte();
                    var packed = modification == 1 ? default : default(Tref).Deserialize(reader, widths);
                    return new Pair((ModificationEnum)modification, packed);
                }

                /// <summary>
                /// Instance form used through ITableData&lt;Pair&gt;. It ignores this instance and
                /// delegates to the static ReadFrom.
                /// </summary>
                public Pair Deserialize(BinaryReader reader, Deduplication.Widths widths) { return ReadFrom(reader, widths); }
            }
        }
        #endregion

    }
}
