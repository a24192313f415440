/*
 * Converts property values to compact packed references and stores them in typed buckets keyed by
 * deduplicated object and path ids; it also holds the metadata that decides which bucket a
 * property uses, and the binary form of that metadata. A value enters a StateBucket through
 * TryInsert or InsertOrOverwrite, where the bucket's Tref packs it against the shared
 * Deduplication.Buckets. Every read unpacks through those same buckets and translates ids back
 * into QGuid and FullPropertyPathId. StringReference keeps only an id into the shared string
 * table, while Wrap<T> holds fixed values inline and never touches the table. PropertyInfo.Bucket
 * maps a property's support, shape and atomic type to the BucketEnum whose bucket stores its
 * values.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.IO;
namespace Obtevia.MicroIfc
{
    public static partial class PropertyTable
    {
        private readonly partial struct SelectReference : IEquatable<SelectReference>, ITableData<SelectReference>, IPacked<SelectProperty, SelectReference>
        {
            /// <summary>
            /// Reads the one-byte BucketEnum tag that comes before the payload, then passes the
            /// rest of the stream to the matching reader. The Null tag returns a default
            /// SelectReference and reads nothing more. Any tag without a case, such as the list
            /// buckets or Select itself, throws NotImplementedException with the tag's name.
            /// Boolean, Logical, ComplexNumber and CompoundPlaneAngle are read through
            /// Wrap&lt;T&gt; without widths, while Double, Integer and String readers use widths.
            /// </summary>
            public static SelectReference ReadFrom(BinaryReader reader, Deduplication.Widths widths)
            {
                var type = (BucketEnum)reader.ReadByte();
                switch (type)
                {
                    case BucketEnum.Null: return default;
                    case BucketEnum.Boolean: return new SelectReference(Wrap<BooleanProperty>.ReadFrom(reader));
                    case BucketEnum.Double: return new SelectReference(DoubleReference.ReadFrom(reader, widths));
                    case BucketEnum.Integer: return new SelectReference(IntegerReference.ReadFrom(reader, widths));
                    case BucketEnum.Logical: return new SelectReference(Wrap<LogicalProperty>.ReadFrom(reader));
                    case BucketEnum.ComplexNumber: return new SelectReference(Wrap<ComplexNumberProperty>.ReadFrom(reader));
                    case BucketEnum.CompoundPlaneAngle: return new SelectReference(Wrap<CompoundPlaneAngleProperty>.ReadFrom(reader));
                    case BucketEnum.String: return new SelectReference(StringReference.ReadFrom(reader, widths));
                    default: throw new NotImplementedException(type.ToString());
                }
            }
            /// <summary>
            /// Instance entry point for the ITableData contract; the receiver's own value is
            /// ignored and a new reference is read from the stream.
            /// </summary>
            public SelectReference Deserialize(BinaryReader reader, Deduplication.Widths widths) => ReadFrom(reader, widths);
        }

        /// <summary>
        /// Stands in for a StringProperty by pairing its defined type with the DataId of its text
        /// in the shared string table, so equal texts can share one stored string.
        /// </summary>
        private readonly struct StringReference : ISelectReference, IEquatable<StringReference>, ITableData<StringReference>, IPacked<StringProperty, StringReference>
        {
            private readonly DefinedTypeEnum _definedType;
            private readonly DataId _dataId;
            private StringReference(DefinedTypeEnum definedType, DataId dataId)
            {
                this._definedType = definedType;
                _dataId = dataId;
            }
            /// <summary>
            /// Hash and equality use both fields, so two references to the same text under
            /// different defined types are distinct.
            /// </summary>
            public override int GetHashCode() => HashCode.Combine(this._definedType, this._dataId);
            public override bool Equals(object obj)
            {
                if (obj is StringReference that) return Equals(that);
                else return false;
            }
            public bool Equals(StringReference that) => this._definedType == that._definedType && this._dataId == that._dataId;
            public static bool operator ==(StringReference left, StringReference right) => left.Equals(right);
            public static bool operator !=(StringReference left, StringReference right) => !(left.Equals(right));
            public void AddReferences(Deduplication.References refs)
            {
                // A default id means no text was stored (a null Value or a NoValue entry), so only
                // real ids are added to refs.Strings.
                if (this._dataId != default) refs.Strings.Add(_dataId);
            }
            public StringProperty Unpack(Deduplication.Buckets buckets)
            {
                // A NoValue defined type and a default id both unpack to StringProperty.NoValue. A
                // property with a real defined type but a null Value therefore comes back as
                // NoValue and loses its defined type.
                if (this._definedType == DefinedTypeEnum.NoValue)
                {
                    return StringProperty.NoValue;
                }
                if (_dataId == default)
                {
                    return StringProperty.NoValue;
                }
                var str = buckets.GetString(_dataId);
                return new StringProperty(this._definedType, str);
            }
            public static StringReference Create(StringProperty unpacked, Deduplication.Buckets buckets)
            {
                // Unlike ImmutableTryPackImpl, this uses buckets.ObtainKey, which yields an id for
                // the text; a null Value keeps the default id.
                var dataId = unpacked.Value != null ? buckets.ObtainKey(unpacked.Value) : default;
                return new StringReference(unpacked.DefinedType, dataId);
            }
            public StringReference Pack(StringProperty unpacked, Deduplication.Buckets buckets) => Create(unpacked, buckets);
            public bool ImmutableTryPack(StringProperty unpacked, Deduplication.Buckets buckets, out StringReference outPutStringRef)
            {
                return ImmutableTryPackImpl(unpacked, buckets, out outPutStringRef);
            }
            /// <summary>
            /// Uses only buckets.Contains, so it succeeds just when the text already has an id, and
            /// otherwise returns false with a default output. StateBucket.GetAllKeys(Torig) relies
            /// on this, so a search for an unknown string returns an empty result.
            /// </summary>
            public static bool ImmutableTryPackImpl(StringProperty unpacked, Deduplication.Buckets buckets, out StringReference outPutStringRef)
            {
                outPutStringRef = default;
                if (buckets.Contains(unpacked.Value, out var dataId))
                {
                    outPutStringRef = new StringReference(unpacked.DefinedType, dataId);
                    return true;
                }
                return false;
            }
            /// <summary>
            /// Looks only at the defined type, so a reference with a defined type but a default id
            /// still reports true.
            /// </summary>
            public bool HasValue => this._definedType != DefinedTypeEnum.NoValue;
            /// <summary>
            /// Layout is a UInt16 defined type, followed by the string id at widths.Strings unless
            /// the type is NoValue. ReadFrom mirrors this exactly, so the two must change together.
            /// </summary>
            public void Serialize(BinaryWriter writer, Deduplication.Widths widths)
            {
                writer.Write((UInt16)this._definedType);
                if (this._definedType != DefinedTypeEnum.NoValue) _dataId.Serialize(writer, widths.Strings);
            }
            public static StringReference ReadFrom(BinaryReader reader, Deduplication.Widths widths)
            {
                var definedType = (DefinedTypeEnum)reader.ReadUInt16();
                // NoValue entries carry no id bytes, so reading stops after the defined type.
                if (definedType == DefinedTypeEnum.NoValue)
                {
                    return new StringReference(definedType, default);
                }
                var dataId = DataId.Deserialize(reader, widths.Strings);
                return new StringReference(definedType, dataId);
            }
            public StringReference Deserialize(BinaryReader reader, Deduplication.Widths widths) => ReadFrom(reader, widths);
        }

        /// <summary>
        /// Holds a fixed value inline instead of through the deduplication tables. Packing
        /// therefore never reads or changes the buckets and always succeeds.
        /// </summary>
        private readonly struct Wrap<T> : ISelectReference, IEquatable<Wrap<T>>, ITableData<Wrap<T>>, IPacked<T, Wrap<T>>
            where T : struct, ISelectProperty, IEquatable<T>, IFixedSerializable<T>
        {
            private readonly T _value;
            private Wrap(T value)
            {
                this._value = value;
            }
            /// <summary>
            /// Hash and all equality forms defer to the wrapped value, so two wraps are equal
            /// exactly when their values are.
            /// </summary>
            public override int GetHashCode() => this._value.GetHashCode();
            public override bool Equals(object obj)
            {
                if (obj is Wrap<T> that) return this._value.Equals(that._value);
                else return false;
            }
            public bool Equals(Wrap<T> that) => this._value.Equals(that._value);
            public static bool operator ==(Wrap<T> left, Wrap<T> right) => left._value.Equals(right._value);
            public static bool operator !=(Wrap<T> left, Wrap<T> right) => !(left._value.Equals(right._value));
            /// <summary>
            /// An inline value points into no shared table, so there is nothing to report.
            /// </summary>
            public void AddReferences(Deduplication.References _) { }
            public T Unpack(Deduplication.Buckets _) => this._value;
            public static Wrap<T> Create(T unpacked) => new Wrap<T>(unpacked);
            public Wrap<T> Pack(T unpacked, Deduplication.Buckets _) => new Wrap<T>(unpacked);
            public bool ImmutableTryPack(T unpacked, Deduplication.Buckets buckets, out Wrap<T> output)
            {
                return ImmutableTryPackImpl(unpacked, buckets, out output);
            }
            /// <summary>
            /// Always returns true, because any T can be wrapped directly without an id lookup.
            /// </summary>
            public static bool ImmutableTryPackImpl(T unpacked, Deduplication.Buckets buckets, out Wrap<T> output)
            {
                output = new Wrap<T>(unpacked);
                return true;
            }
            public bool HasValue => this._value.HasValue;
            public void Serialize(BinaryWriter writer, Deduplication.Widths _) => this._value.Serialize(writer);
            /// <summary>
            /// default(T) serves only as the receiver for T's instance Deserialize, since T is a
            /// struct; no widths are passed because T reads itself from the stream.
            /// </summary>
            public static Wrap<T> ReadFrom(BinaryReader reader) => new Wrap<T>(default(T).Deserialize(reader));
            public Wrap<T> Deserialize(BinaryReader reader, Deduplication.Widths _) => new Wrap<T>(default(T).Deserialize(reader));
        }

        // bucket
        private sealed class StateBucket<Torig, Tref> : IModifiableStateBucket<Torig>, IReadOnlyStateBucket<Torig>, IEquatable<StateBucket<Torig, Tref>>
            where Torig : struct, IEquatable<Torig>
            where Tref : struct, IEquatable<Tref>, IPacked<Torig, Tref>, ITableData<Tref>
        {
            /// <summary>
            /// Shared tables that translate QGuid and FullPropertyPathId to compact ids and back,
            /// and that hold the strings used by packed values; every key lookup and every unpack
            /// goes through it.
            /// </summary>
            private readonly Deduplication.Buckets _deduplication;
            /// <summary>
            /// Packed values keyed by a pair of GuidId and PathId from the deduplication tables.
            /// </summary>
            private readonly PropertyLookupMap<Tref> _data;
            private readonly BucketEnum _bucket;
            public BucketEnum Bucket => _bucket;
            /// <summary>
            /// Starts with an empty map; the deduplication tables are shared, not owned.
            /// </summary>
            public StateBucket(BucketEnum bucket, Deduplication.Buckets deduplication)
            {
                this._deduplication = deduplication;
                _data = PropertyLookupMap<Tref>.SpawnEmpty();
                _bucket = bucket;
            }
            /// <summary>
            /// Used by Deserialize to adopt a map that has already been read.
            /// </summary>
            private StateBucket(BucketEnum bucket, Deduplication.Buckets deduplication, PropertyLookupMap<Tref> data)
            {
                this._deduplication = deduplication;
                this._data = data;
                this._bucket = bucket;
            }
            public int Count => this._data.Count;
            public bool ContainsData(QGuid guid, FullPropertyPathId fppId)
            {
                SanityCheck(fppId, _bucket);
                // ContainsKey only looks up ids and never creates them, so querying an unknown
                // guid or path leaves the shared tables unchanged and returns false.
                return _deduplication.ContainsKey(guid, fppId, out var key) && this._data.ContainsKey(key);
            }
            public bool TryGetValue(QGuid guid, FullPropertyPathId fppId, out Torig data)
            {
                SanityCheck(fppId, _bucket);
                // Packed values are stored, so a hit is unpacked before it is returned; a miss
                // sets data to default.
                if (_deduplication.ContainsKey(guid, fppId, out var key) && this._data.TryGetValue(key, out var dataRef))
                {
                    data = dataRef.Unpack(_deduplication);
                    return true;
                }
                else { data = default; return false; }
            }
            public IEnumerable<(QGuid, FullPropertyPathId)> GetAllKeys()
            {
                return _data.GetAllKeys()
                    .Select(key => (this._deduplication.GetGuid(key.GuidId), this._deduplication.GetFppId(key.PathId)));
            }
            /// <summary>
            /// Packs the value for lookup without adding anything to the shared tables. If that
            /// fails, for example a string with no id, an empty sequence is returned.
            /// </summary>
            public IEnumerable<(QGuid, FullPropertyPathId)> GetAllKeys(Torig data)
            {
                var pack = new Tref();
                if (pack.ImmutableTryPack(data, _deduplication, out var dataRef))
                {
                    return _data.GetAllKeys(dataRef)
                        .Select(key => (this._deduplication.GetGuid(key.GuidId), this._deduplication.GetFppId(key.PathId)));
                }
                else return Enumerable.Empty<(QGuid, FullPropertyPathId)>();
            }
            /// <summary>
            /// An unknown guid has no id and yields an empty sequence, without adding the guid to
            /// the tables.
            /// </summary>
            public IEnumerable<FullPropertyPathId> GetAllPaths(QGuid guid)
            {
                if (_deduplication.Contains(guid, out var guidId))
                {
                    return _data.GetAllPathsForGuid(guidId)
                        .Select(pathId => this._deduplication.GetFppId(pathId));
                }
                else return Enumerable.Empty<FullPropertyPathId>();
            }
            /// <summary>
            /// Despite its name, this returns a deferred LINQ sequence: each enumeration unpacks
            /// every value again and reflects the map as it is at that moment.
            /// </summary>
            public IEnumerable<(QGuid, FullPropertyPathId, Torig)> GetEnumerator()
            {
                return this._data.GetEnumerator()
                    .Select(x =>
                    {
                        var key = x.Item1;
                        return (this._deduplication.GetGuid(key.GuidId), this._deduplication.GetFppId(key.PathId), x.Item2.Unpack(this._deduplication));
                    });
            }
            public IEnumerable<(FullPropertyPathId, Torig)> GetAllProperties(QGuid guid)
            {
                if (_deduplication.Contains(guid, out var guidId))
                {
                    return this._data.GetEnumeratorForGuid(guidId)
                        .Select(x => (this._deduplication.GetFppId(x.Item1), x.Item2.Unpack(this._deduplication)));
                }
                else return Enumerable.Empty<(FullPropertyPathId, Torig)>();
            }
            /// <summary>
            /// For each group, the packed value is unpacked once and its keys are translated lazily
            /// when the inner sequence is enumerated.
            /// </summary>
            public IEnumerable<(Torig, IEnumerable<(QGuid, FullPropertyPathId)>)> GetValueGroupedEnumerator()
            {
                return this._data.GetValueGroupedEnumerator()
                    .Select(x =>
                    (
                        x.Item1.Unpack(this._deduplication),
                        x.Item2.Select(key => (this._deduplication.GetGuid(key.GuidId), this._deduplication.GetFppId(key.PathId)))
                    ));
            }
            /// <summary>
            /// The key is obtained before the lookup, so the guid and path get ids even when the
            /// call returns FailExistsButUnequal. An existing entry is compared by unpacked value:
            /// if equal, the result is SuccessExists; if not, the stored value stays and the call
            /// fails. Only a new key is packed and added, giving SuccessAdded.
            /// </summary>
            public Result TryInsert(QGuid guid, FullPropertyPathId fppId, Torig novel)
            {
                SanityCheck(fppId, _bucket);
                var key = _deduplication.ObtainKey(guid, fppId);
                if (this._data.TryGetValue(key, out var dataRef))
                {
                    if (dataRef.Unpack(this._deduplication).Equals(novel)) return Result.SuccessExists;
                    else return Result.FailExistsButUnequal;
                }
                else
                {
                    // new Tref() only serves as the receiver for the instance Pack method; its own
                    // fields are not used.
                    var pack = new Tref();
                    dataRef = pack.Pack(novel, this._deduplication);
                    this._data.Add(key, dataRef);
                    return Result.SuccessAdded;
                }

            }
            /// <summary>
            /// Results: SuccessAdded for a new key (original is default), SuccessExists when the
            /// stored value equals novel (nothing changes), and SuccessOverwrite when it differs.
            /// In every case where a value was stored, original receives the old value.
            /// </summary>
            public Result InsertOrOverwrite(QGuid guid, FullPropertyPathId fppId, Torig novel, out Torig original)
            {
                SanityCheck(fppId, _bucket);
                var key = _deduplication.ObtainKey(guid, fppId);
                var result = Result.SuccessAdded;
                if (this._data.TryGetValue(key, out var dataRef))
                {
                    original = dataRef.Unpack(this._deduplication);
                    if (original.Equals(novel))
                        return Result.SuccessExists;
                    else
                    {
                        result = Result.SuccessOverwrite;
                        // The old entry is removed first so that the single Add below serves both
                        // new keys and overwrites.
                        this._data.Remove(key);
                    }
                }
                else original = default;
                {
                    var pack = new Tref();
                    dataRef = pack.Pack(novel, this._deduplication);
                    this._data.Add(key, dataRef);
                }
                return result;
            }
            public bool Remove(QGuid guid, FullPropertyPathId fppId)
            {
                SanityCheck(fppId, _bucket);
                // Like the lookups, removal uses ContainsKey, so removing an unknown pair creates
                // no ids.
                if (_deduplication.ContainsKey(guid, fppId, out var key))
                    return _data.Remove(key);
                return false;
            }
            public bool TryGetAndRemove(QGuid guid, FullPropertyPathId fppId, out Torig data)
            {
                SanityCheck(fppId, _bucket);
                if (_deduplication.ContainsKey(guid, fppId, out var key) && _data.TryGetAndRemove(key, out var dataRef))
                {
                    data = dataRef.Unpack(_deduplication);
                    return true;
                }
                else { data = default; return false; }
            }
            /// <summary>
            /// Adds to refs every guid id, path id and value-side id (such as string ids) that this
            /// bucket's entries use.
            /// </summary>
            public void CollectReferences(Deduplication.References refs)
            {
                foreach (var (key, dataRef) in _data.GetEnumerator())
                {
                    refs.Guids.Add(key.GuidId);
                    refs.Paths.Add(key.PathId);
                    dataRef.AddReferences(refs);
                }
            }
            /// <summary>
            /// Only the map is written; the bucket kind and the deduplication tables are not, so
            /// Deserialize must receive both from the caller.
            /// </summary>
            public void Serialize(BinaryWriter writer, Deduplication.Widths widths)
            {
                this._data.Serialize(writer, widths);
            }
            public static StateBucket<Torig, Tref> Deserialize(BucketEnum type, BinaryReader reader, Deduplication.Buckets deduplication, Deduplication.Widths widths)
            {
                var data = PropertyLookupMap<Tref>.Deserialize(reader, widths);
                return new StateBucket<Torig, Tref>(type, deduplication, data);
            }
            /// <summary>
            /// Equality here is content-based, unlike the default reference equality of a class.
            /// </summary>
            public bool Equals(StateBucket<Torig, Tref> that)
            {
                if (that is null) return false;
                if (ReferenceEquals(this, that)) return true;
                return this.ContentEquals(that);
            }
            /// <summary>
            /// Counts must match, and each entry of this must be found in that with an equal value;
            /// since keys are unique, this means both hold the same set. The comparison uses
            /// unpacked values and real guids and paths, so buckets built over different
            /// deduplication tables can still be equal.
            /// </summary>
            public bool ContentEquals(StateBucket<Torig, Tref> that)
            {
                if (this.Count != that.Count) return false;
                foreach (var (guid, fppId, value) in this.GetEnumerator())
                {
                    if (!that.TryGetValue(guid, fppId, out var value2)) return false;
                    if (!value.Equals(value2)) return false;
                }
                return true;
            }
        }

        public sealed partial class PropertyInfo : IEquatable<PropertyInfo>
        {
            /// <summary>
            /// May be null; hashing, equality and serialization each treat null separately from an
            /// empty path.
            /// </summary>
            public readonly ReadOnlyCollection<string> Path;
            public readonly PropertyType PropertyType;
            public readonly IfcVersionTag Presence;
            /// <summary>
            /// The second defined and atomic types are written and read only for
            /// PropertyType.Table.
            /// </summary>
            private readonly DefinedTypeEnum _definedType1;
            private readonly DefinedTypeEnum _definedType2;
            private readonly AtomicType _atomicType1;
            private readonly AtomicType _atomicType2;
            public readonly SupportEnum Support;
            /// <summary>
            /// Written only when Support is Redirect; Deserialize otherwise sets
            /// FullPropertyPathId.Null.
            /// </summary>
            private readonly FullPropertyPathId _redirect;
            /// <summary>
            /// Computed once from the content and compared first in Equals to reject unequal
            /// objects quickly.
            /// </summary>
            private readonly int _hash;
            public override int GetHashCode() => this._hash;
            public override bool Equals(object obj)
            {
                return obj is PropertyInfo that && this.Equals(that);
            }
            public bool Equals(PropertyInfo that)
            {
                if (ReferenceEquals(this, that))
                {
                    return true;
                }
                if (that is null)
                {
                    return false;
                }
                // After the hash matches, every field is compared, including the path by content,
                // so a hash collision cannot make unequal objects equal.
                return this._hash == that._hash
                    && ContentEquals(this.Path, that.Path)
                    && this.PropertyType == that.PropertyType
                    && this.Presence == that.Presence
                    && this._definedType1 == that._definedType1
                    && this._definedType2 == that._definedType2
                    && this._atomicType1 == that._atomicType1
                    && this._atomicType2 == that._atomicType2
                    && this.Support == that.Support
                    && this._redirect == that._redirect;
            }
            /// <summary>
            /// Null-safe: two nulls are equal, and null never equals an instance.
            /// </summary>
            public static bool operator ==(PropertyInfo left, PropertyInfo right) => left is null ? right is null : left.Equals(right);
            public static bool operator !=(PropertyInfo left, PropertyInfo right) => !(left == right);
            /// <summary>
            /// Starts at uint.MaxValue and folds each field in through Crc32Computer.UpdateInverse.
            /// The path count and strings are included only when the path is not null, so a null
            /// path and an empty one (count 0) hash differently. Several values are narrowed to a
            /// byte or UInt16 before folding, so fields that differ only in the dropped bits hash
            /// alike; Equals still tells them apart.
            /// </summary>
            private static int ComputeContentHash(
                ReadOnlyCollection<string> path,
                PropertyType propertyType,
                IfcVersionTag versionTag,
                DefinedTypeEnum defType1,
                DefinedTypeEnum defType2,
                AtomicType atomicType1,
                AtomicType atomicType2,
                SupportEnum support,
                FullPropertyPathId redirect)
            {
                unchecked {
                    uint crc = uint.MaxValue;
                    if (path != null)
                    {
                        crc = Crc32Computer.UpdateInverse(crc, path.Count);
                        foreach (var str in path)
                        {
                            crc = Crc32Computer.UpdateInverse(crc, str);
                        }
                    }
                    // Only the low byte of the version tag's hash is used.
                    crc = Crc32Computer.UpdateInverse(crc, (byte)versionTag.GetHashCode());
                    crc = Crc32Computer.UpdateInverse(crc, (byte)propertyType);
                    crc = Crc32Computer.UpdateInverse(crc, (UInt16)defType1);
                    crc = Crc32Computer.UpdateInverse(crc, (UInt16)defType2);
                    crc = Crc32Computer.UpdateInverse(crc, (byte)atomicType1);
                    crc = Crc32Computer.UpdateInverse(crc, (byte)atomicType2);
                    crc = Crc32Computer.UpdateInverse(crc, (byte)support);
                    crc = Crc32Computer.UpdateInverse(crc, redirect.GetHashCode());
                    return (int)crc;
                }
            }
            /// <summary>
            /// Null equals only null. Otherwise the paths are compared element by element with
            /// ordinal string equality through SequenceEqual.
            /// </summary>
            private static bool ContentEquals(ReadOnlyCollection<string> left, ReadOnlyCollection<string> right)
            {
                if (left == null) return right == null;
                if (right == null) return false;

                if (ReferenceEquals(left, right)) return true;
                return left.SequenceEqual(right);
            }
            /// <summary>
            /// Layout: PropertyType byte, path, Presence, Support byte, redirect only for Redirect,
            /// first defined type as UInt16, first atomic type as byte, then the second pair only
            /// for Table. Deserialize reads in this same order, so both must change together.
            /// </summary>
            public void Serialize(BinaryWriter writer)
            {
                writer.Write((byte)this.PropertyType);
                WriteStringArray(writer, this.Path);
                this.Presence.Serialize(writer);
                writer.Write((byte)this.Support);
                if (this.Support == SupportEnum.Redirect)
                {
                    this._redirect.Serialize(writer);
                }
                writer.Write((UInt16)this._definedType1);
                writer.Write((byte)this._atomicType1);
                switch (this.PropertyType)
                {
                    case PropertyType.Single:
                    case PropertyType.Enum:
                    case PropertyType.Bounded:
                    case PropertyType.List:
                        break;
                    case PropertyType.Table:
                        writer.Write((UInt16)this._definedType2);
                        writer.Write((byte)this._atomicType2);
                        break;
                    case PropertyType.Null:
                    default:
                        // Null and unknown property types throw, but only after the common fields
                        // have already been written.
                        throw new NotImplementedException(this.PropertyType.ToString());
                }
            }
            /// <summary>
            /// Non-table shapes are rebuilt with CreateRegular, which takes no second type pair;
            /// Table reads the extra UInt16 and byte and uses CreateTable. The PropertyType is read
            /// first because it decides which tail follows.
            /// </summary>
            public static PropertyInfo Deserialize(BinaryReader reader)
            {
                var type = (PropertyType)reader.ReadByte();
                var path = ReadStringArray(reader);
                var version = IfcVersionTag.Deserialize(reader);
                var support = (SupportEnum)reader.ReadByte();
                var redirect = (support == SupportEnum.Redirect) ? FullPropertyPathId.ReadFrom(reader) : FullPropertyPathId.Null;
                var definedType1 = (DefinedTypeEnum)reader.ReadUInt16();
                var atomicType1 = (AtomicType)reader.ReadByte();
                switch (type)
                {
                    case PropertyType.Single:
                    case PropertyType.Enum:
                    case PropertyType.Bounded:
                    case PropertyType.List:
                        return CreateRegular(path, type, version, definedType1, atomicType1, support, redirect);
                    case PropertyType.Table:
                        {
                            var definedType2 = (DefinedTypeEnum)reader.ReadUInt16();
                            var atomicType2 = (AtomicType)reader.ReadByte();
                            return CreateTable(path, version, definedType1, definedType2, atomicType1, atomicType2, support, redirect);
                        }
                    case PropertyType.Null:
                    default:
                        throw new NotImplementedException(type.ToString());
                }
            }
            /// <summary>
            /// Writes a bool null flag, then for a non-null path an Int32 count and each string in
            /// BinaryWriter's length-prefixed form.
            /// </summary>
            private static void WriteStringArray(BinaryWriter writer, ReadOnlyCollection<string> data)
            {
                var isNull = (data == null);
                writer.Write(isNull);
                if (isNull) return;
                writer.Write(data.Count);
                foreach (var item in data)
                {
                    writer.Write(item);
                }
            }
            /// <summary>
            /// Mirrors WriteStringArray. The count read from the stream sizes the array directly,
            /// and the strings are wrapped read-only.
            /// </summary>
            private static ReadOnlyCollection<string> ReadStringArray(BinaryReader reader)
            {
                var isNull = reader.ReadBoolean();
                if (isNull) return null;
                var count = reader.ReadInt32();
                var data = new string[count];
                for (int i = 0; i < count; i++)
                {
                    data[i] = reader.ReadString();
                }
                return new ReadOnlyCollection<string>(data);
            }
            public BucketEnum Bucket()
            {
                // Any support other than Supported, including Redirect, maps to the Null bucket,
                // so such properties have no value store of their own.
                if (this.Support != SupportEnum.Supported) return BucketEnum.Null;
                switch (this.PropertyType)
                {
                    case PropertyType.Single:
                        // Single values map by atomic type, and Number and Real both share the
                        // Double bucket; for example, Single with AtomicType.Number gives
                        // BucketEnum.Double.
                        switch (this._atomicType1)
                        {
                            case AtomicType.Boolean: return BucketEnum.Boolean;
                            // A Single with an Enum atomic type is rejected; enum properties must
                            // use PropertyType.Enum, which stores them as strings.
                            case AtomicType.Enum: throw new Exception($"Enums should be marked as PropertyType.{PropertyType.Enum} instead of PropertyType.{PropertyType}.");
                            case AtomicType.Integer: return BucketEnum.Integer;
                            case AtomicType.Logical: return BucketEnum.Logical;
                            case AtomicType.Number: return BucketEnum.Double;
                            case AtomicType.Real: return BucketEnum.Double;
                            case AtomicType.Select: return BucketEnum.Select;
                            case AtomicType.String: return BucketEnum.String;
                            case AtomicType.CompactString: return BucketEnum.CompactString;
                            case AtomicType.ComplexNumber: return BucketEnum.ComplexNumber;
                            case AtomicType.CompoundPlaneAngleMeasure: return BucketEnum.CompoundPlaneAngle;
                            default: throw new NotImplementedException($"{this.PropertyType}, {this._definedType1}, {this._atomicType1}");
                        }
                    case PropertyType.Enum:
                        // Enum values are stored as strings, so only a String atomic type is
                        // accepted.
                        if (_atomicType1 == AtomicType.String) return BucketEnum.String;
                        else throw new NotImplementedException($"{this.PropertyType}, {this._definedType1}, {this._atomicType1}");
                    case PropertyType.List:
                    case PropertyType.Bounded:
                        // List and Bounded share the list buckets; for example, Bounded with
                        // AtomicType.Integer gives ListInteger, and Real or Number both give
                        // ListDouble.
                        switch (this._atomicType1)
                        {
                            case AtomicType.Boolean: return BucketEnum.ListBoolean;
                            case AtomicType.Real: return BucketEnum.ListDouble;
                            case AtomicType.Number: return BucketEnum.ListDouble;
                            case AtomicType.String: return BucketEnum.ListString;
                            case AtomicType.Integer: return BucketEnum.ListInteger;
                            case AtomicType.Select: return BucketEnum.ListSelect;
                            default: throw new NotImplementedException($"{this.PropertyType}, {this._definedType1}, {this._atomicType1}");
                        }
                    case PropertyType.Table:
                    case PropertyType.Null:
                    // Tables have no bucket here, and Null or unknown types throw as well.
                    default: throw new NotImplementedException($"PropertyType.{this.PropertyType}");
                }
            }
        }
    }
}
