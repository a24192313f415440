/*
 * Packs property values into compact reference structs, and unpacks them again through the same
 * buckets. Plain values stay inline, while units and strings are replaced by keys into shared
 * deduplication buckets. The reference types share one pattern: Create or Pack turns a property
 * into a reference, Unpack resolves it back, and AddReferences reports the bucket keys it holds.
 * Serialize and ReadFrom write and read the same fields in the same order, using id widths taken
 * from Deduplication.Widths. ReferenceList lifts an element reference into a list, and
 * SelectReference tags one of several variant references with a BucketEnum so that equality,
 * packing and serialization dispatch on that tag.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Collections.ObjectModel;
using Obtevia.Units;

namespace Obtevia.MicroIfc
{
    /// <summary>
    /// A table that stores properties with support for
    /// deduplication and binary serialization.
    /// </summary>
    public static partial class PropertyTable
    {
        private readonly partial struct CompactStringReference :
                ISelectReference,
                IEquatable<CompactStringReference>,
                ITableData<CompactStringReference>,
                IPacked<CompactStringProperty, CompactStringReference>
        {
            /// <summary>
            /// Forwards to the static ImmutableTryPackImpl, which holds the packing logic for this
            /// struct.
            /// </summary>
            public bool ImmutableTryPack(CompactStringProperty unpacked, Deduplication.Buckets buckets, out CompactStringReference tref)
            {
                return ImmutableTryPackImpl(unpacked, buckets, out tref);
            }
            /// <summary>
            /// A reference counts as present when either part is set; only a default prefix id
            /// together with a zero suffix is treated as empty.
            /// </summary>
            public bool HasValue
                => _prefixId != default || _suffix != 0;
            /// <summary>
            /// Writes the prefix id at the string-id width from widths, then the suffix. ReadFrom
            /// reads the same two fields in the same order, so changing one side alone shifts every
            /// later field in the stream.
            /// </summary>
            public void Serialize(BinaryWriter writer, Deduplication.Widths widths)
            {
                _prefixId.Serialize(writer, widths.Strings);
                writer.Write(_suffix);
            }
            /// <summary>
            /// Reads the fields in the order Serialize writes them: the prefix id at
            /// widths.Strings, then the suffix as a UInt32.
            /// </summary>
            public static CompactStringReference ReadFrom(BinaryReader reader, Deduplication.Widths widths)
            {
                var prefixId = DataId.Deserialize(reader, widths.Strings);
                var suffix = reader.ReadUInt32();
                return new CompactStringReference(prefixId, suffix);
            }
            /// <summary>
            /// Instance form required by ITableData. It ignores this instance and forwards to the
            /// static ReadFrom, so generic code such as ReferenceList can call it on default(T).
            /// </summary>
            public CompactStringReference Deserialize(BinaryReader reader, Deduplication.Widths widths)
            {
                return ReadFrom(reader, widths);
            }
        }

        /// <summary>
        /// Packed form of a DoubleProperty: the defined type and number are kept inline, and the
        /// unit is replaced by a key into the unit bucket. Create and ReadFrom build an absent
        /// value as the all-default struct, so it compares and hashes equal to
        /// default(DoubleReference).
        /// </summary>
        private readonly struct DoubleReference :
                ISelectReference,
                IEquatable<DoubleReference>,
                ITableData<DoubleReference>,
                IPacked<DoubleProperty, DoubleReference>
        {
            /// <summary>
            /// The default value marks an absent property; Unpack, HasValue and Serialize all
            /// branch on it.
            /// </summary>
            private readonly DefinedTypeEnum _definedType;
            private readonly double _value;
            /// <summary>
            /// Key into the unit bucket; the default DataId means no unit and is skipped by
            /// AddReferences.
            /// </summary>
            private readonly DataId _unitId;

            private DoubleReference(
                    DefinedTypeEnum definedType,
                    double value,
                    DataId unitId)
            {
                _definedType = definedType;
                _value = value;
                _unitId = unitId;
            }
            /// <summary>
            /// Combines the same three fields that Equals compares, so equal references always hash
            /// equally.
            /// </summary>
            public override int GetHashCode()
                => HashCode.Combine(_definedType, _value, _unitId);
            public override bool Equals(object obj)
                => obj is DoubleReference that && Equals(that);
            /// <summary>
            /// Field-wise equality; the unit is compared by its bucket key, not by the resolved
            /// Unit.
            /// </summary>
            public bool Equals(DoubleReference that)
                =>  _definedType == that._definedType
                &&  _value == that._value
                &&  _unitId == that._unitId;
            public static bool operator==(DoubleReference left, DoubleReference right)
                => left.Equals(right);
            public static bool operator!=(DoubleReference left, DoubleReference right)
                => !left.Equals(right);
            /// <summary>
            /// Reports the unit key to refs; a reference without a unit adds nothing.
            /// </summary>
            public void AddReferences(Deduplication.References refs)
            {
                if (_unitId != default)
                    refs.Units.Add(_unitId);
            }
            /// <summary>
            /// An absent value returns DoubleProperty.NoValue without touching buckets. Otherwise
            /// the unit key is resolved back to a Unit and combined with the stored type and value.
            /// </summary>
            public DoubleProperty Unpack(Deduplication.Buckets buckets)
            {
                if (_definedType == default)
                    return DoubleProperty.NoValue;

                Unit unit = buckets.GetUnitId(_unitId);
                return new DoubleProperty(_definedType, _value, unit);
            }
            /// <summary>
            /// Absent input collapses to the all-default reference with no bucket call. Otherwise
            /// the unit becomes a key through buckets.ObtainKey. Example: a property with type T,
            /// value 2.5 and unit U becomes (T, 2.5, key of U).
            /// </summary>
            public static DoubleReference Create(DoubleProperty unpacked, Deduplication.Buckets buckets)
            {
                if (unpacked.DefinedType == default)
                    return new DoubleReference(default, 0, default);

                var unitId = buckets.ObtainKey(unpacked.Unit);
                return new DoubleReference(unpacked.DefinedType, unpacked.Value, unitId);
            }
            /// <summary>
            /// Instance form for IPacked, called on default(DoubleReference) by
            /// ReferenceList.Create; it forwards to Create.
            /// </summary>
            public DoubleReference Pack(DoubleProperty unpacked, Deduplication.Buckets buckets)
            {
                return Create(unpacked, buckets);
            }

            /// <summary>
            /// Called directly by SelectReference.ImmutableTryPack. It always returns true and,
            /// unlike Create, has no early branch for a missing defined type, so the unit key is
            /// obtained and the fields copied in every case.
            /// </summary>
            public static bool ImmutableTryPackImpl(DoubleProperty unpacked, Deduplication.Buckets buckets, out DoubleReference tref)
            {
                var unitId = buckets.ObtainKey(unpacked.Unit);
                tref = new DoubleReference(unpacked.DefinedType, unpacked.Value, unitId);

                return true;
            }
            public bool ImmutableTryPack(DoubleProperty unpacked, Deduplication.Buckets buckets, out DoubleReference tref)
            {
                return ImmutableTryPackImpl(unpacked, buckets, out tref);
            }

            public bool HasValue
                => _definedType != default;
            /// <summary>
            /// An absent value is written as the two-byte type tag alone. A present one adds the
            /// eight-byte double and then the unit id at the widths.Units width. Example: type 0
            /// takes 2 bytes; any other type takes 10 bytes plus the id.
            /// </summary>
            public void Serialize(BinaryWriter writer, Deduplication.Widths widths)
            {
                writer.Write((ushort)_definedType);

                if (_definedType != default)
                {
                    writer.Write(_value);
                    _unitId.Serialize(writer, widths.Units);
                }
            }
            public static DoubleReference ReadFrom(BinaryReader reader, Deduplication.Widths widths)
            {
                // The tag is read as the same ushort Serialize wrote; its value decides whether
                // any more bytes follow.
                var definedType = (DefinedTypeEnum)reader.ReadUInt16();

                if (definedType == default)
                    return new DoubleReference(default, 0, default); // nb. Normalize canonical default instance

                // Reached only after a present tag, matching the fields Serialize writes after a
                // non-default type: the value, then the unit id.
                double value = reader.ReadDouble();
                var unitId = DataId.Deserialize(reader, widths.Units);
                return new DoubleReference(definedType, value, unitId);
            }
            public DoubleReference Deserialize(BinaryReader reader, Deduplication.Widths widths)
            {
                return ReadFrom(reader, widths);
            }
        }

        /// <summary>
        /// Same layout and rules as DoubleReference, with a 32-bit integer in place of the double.
        /// </summary>
        private readonly struct IntegerReference :
                ISelectReference,
                IEquatable<IntegerReference>,
                ITableData<IntegerReference>,
                IPacked<IntegerProperty, IntegerReference>
        {
            private readonly DefinedTypeEnum _definedType;
            private readonly int _value;
            private readonly DataId _unitId;

            private IntegerReference(
                    DefinedTypeEnum definedType,
                    int value,
                    DataId unitId)
            {
                _definedType = definedType;
                _value = value;
                _unitId = unitId;
            }
            public override int GetHashCode()
                => HashCode.Combine(_definedType, _value, _unitId);
            public override bool Equals(object obj)
                => obj is IntegerReference that && Equals(that);
            public bool Equals(IntegerReference that)
                =>  _definedType == that._definedType
                &&  _value == that._value
                &&  _unitId == that._unitId;
            public static bool operator==(IntegerReference left, IntegerReference right)
                => left.Equals(right);
            public static bool operator!=(IntegerReference left, IntegerReference right)
                => !left.Equals(right);
            public void AddReferences(Deduplication.References refs)
            {
                if (_unitId != default)
                    refs.Units.Add(_unitId);
            }
            /// <summary>
            /// Mirrors DoubleReference.Unpack: an absent type gives NoValue; otherwise the unit key
            /// is resolved through buckets.
            /// </summary>
            public IntegerProperty Unpack(Deduplication.Buckets buckets)
            {
                if (_definedType == default)
                    return IntegerProperty.NoValue;

                Unit unit = buckets.GetUnitId(_unitId);
                return new IntegerProperty(_definedType, _value, unit);
            }
            /// <summary>
            /// Absent input yields the all-default reference; otherwise the unit key comes from
            /// buckets.ObtainKey.
            /// </summary>
            public static IntegerReference Create(IntegerProperty unpacked, Deduplication.Buckets buckets)
            {
                if (unpacked.DefinedType == default)
                    return new IntegerReference(default, 0, default);

                var unitId = buckets.ObtainKey(unpacked.Unit);
                return new IntegerReference(unpacked.DefinedType, unpacked.Value, unitId);
            }
            public bool ImmutableTryPack(IntegerProperty unpacked, Deduplication.Buckets buckets, out IntegerReference packed)
            {
                return ImmutableTryPackImpl(unpacked, buckets, out packed);
            }
            public static bool ImmutableTryPackImpl(IntegerProperty unpacked, Deduplication.Buckets buckets, out IntegerReference packed)
            {
                //returns true, if garanteed that all properties() of request exist in buckets
                //eg. _unitId of properties
                if (unpacked.DefinedType == default)
                {
                    packed = new IntegerReference(default, 0, default);
                }
                var unitId = buckets.ObtainKey(unpacked.Unit);
                packed = new IntegerReference(unpacked.DefinedType, unpacked.Value, unitId);
                // The returned flag is always true here.
                return true;
            }
            public IntegerReference Pack(IntegerProperty unpacked, Deduplication.Buckets buckets)
            {
                return Create(unpacked, buckets);
            }
            public bool HasValue
                => _definedType != default;
            /// <summary>
            /// A non-default tag is followed by four bytes for the int and then the unit id; a
            /// default tag is written alone in two bytes.
            /// </summary>
            public void Serialize(BinaryWriter writer, Deduplication.Widths widths)
            {
                writer.Write((ushort)_definedType);

                if (_definedType != default)
                {
                    writer.Write(_value);
                    _unitId.Serialize(writer, widths.Units);
                }
            }
            public static IntegerReference ReadFrom(BinaryReader reader, Deduplication.Widths widths)
            {
                var definedType = (DefinedTypeEnum)reader.ReadUInt16();

                if (definedType == default)
                    return new IntegerReference(default, 0, default); // nb. Normalize canonical default instance

                // Read only after a present tag, in the order Serialize writes: value, then unit
                // id.
                int value = reader.ReadInt32();
                var unitId = DataId.Deserialize(reader, widths.Units);
                return new IntegerReference(definedType, value, unitId);
            }
            public IntegerReference Deserialize(BinaryReader reader, Deduplication.Widths widths)
            {
                return ReadFrom(reader, widths);
            }
        }

        /// <summary>
        /// Packed form of a PropertyList: an array of element references plus a hash cached at
        /// construction. A null array means no list, which is distinct from an empty array, and
        /// HasValue, Serialize and Unpack all keep that distinction.
        /// </summary>
        private readonly struct ReferenceList<Torig, Tref> :
                IEquatable<ReferenceList<Torig, Tref>>,
                ITableData<ReferenceList<Torig, Tref>>,
                IPacked<PropertyList<Torig>, ReferenceList<Torig, Tref>>
            where Torig : struct, IEquatable<Torig>
            where Tref : struct, IEquatable<Tref>, ITableData<Tref>, IPacked<Torig, Tref>
        {
            /// <summary>
            /// Null when no list is present; otherwise the packed elements in input order.
            /// </summary>
            private readonly Tref[] _values;
            /// <summary>
            /// Computed once from the array in the constructor and returned by GetHashCode; it is 0
            /// for a null array.
            /// </summary>
            private readonly int _hash;

            private ReferenceList(Tref[] values)
            {
                if (values == null)
                {
                    _values = null;
                    _hash = 0;
                }
                else
                {
                    _values = values;
                    _hash = ComputeHash(values);
                }
            }
            /// <summary>
            /// Folds the element count, then each element's hash, into a running value seeded with
            /// uint.MaxValue through Crc32Computer.UpdateInverse. The bits are then cast to int in
            /// an unchecked context, so values above int.MaxValue wrap instead of throwing.
            /// </summary>
            private static int ComputeHash(Tref[] values)
            {
                uint hash = uint.MaxValue; // nb. Initial seed
                hash = Crc32Computer.UpdateInverse(hash, values.Length);
                foreach (var value in values)
                    hash = Crc32Computer.UpdateInverse(hash, value.GetHashCode());
                return unchecked((int)hash);
            }
            public override int GetHashCode()
                => _hash;
            public override bool Equals(object obj)
                => obj is ReferenceList<Torig, Tref> that && Equals(that);
            /// <summary>
            /// Checks run cheapest first. Differing cached hashes reject at once, null arrays are
            /// equal only to each other, and the same array instance is equal to itself. Only then
            /// are elements compared in order, using their own equality.
            /// </summary>
            public bool Equals(ReferenceList<Torig, Tref> that)
            {
                if (_hash != that._hash)
                    return false;
                if (_values == null)
                    return that._values == null;
                if (that._values == null)
                    return false;
                if (_values == that._values)
                    return true;
                return _values.SequenceEqual(that._values);
            }
            public static bool operator==(ReferenceList<Torig, Tref> left, ReferenceList<Torig, Tref> right)
                => left.Equals(right);
            public static bool operator!=(ReferenceList<Torig, Tref> left, ReferenceList<Torig, Tref> right)
                 => !left.Equals(right);
            /// <summary>
            /// Forwards to every element, so the keys of all elements are reported; a missing list
            /// reports nothing.
            /// </summary>
            public void AddReferences(Deduplication.References refs)
            {
                if (_values != null)
                {
                    foreach (var value in _values)
                        value.AddReferences(refs);
                }
            }
            public PropertyList<Torig> Unpack(Deduplication.Buckets buckets)
            {
                if (_values == null)
                    return default;

                // Each element is unpacked through the same buckets, and the results are wrapped
                // in a ReadOnlyCollection, so callers cannot change the list's contents through
                // it.
                return new PropertyList<Torig>(
                    new ReadOnlyCollection<Torig>(
                        _values.Select(item => item.Unpack(buckets)).ToArray()));
            }
            /// <summary>
            /// Missing input gives the default, null-array reference. Pack is an instance method,
            /// so each element is packed by calling it on default(Tref); the Pack methods shown
            /// here ignore the instance and forward to Create.
            /// </summary>
            public static ReferenceList<Torig, Tref> Create(PropertyList<Torig> unpacked, Deduplication.Buckets buckets)
            {
                if (!unpacked.HasValue)
                    return default;

                return new ReferenceList<Torig, Tref>(
                    unpacked.Values.Select(item => default(Tref).Pack(item, buckets)).ToArray());
            }
            public ReferenceList<Torig, Tref> Pack(PropertyList<Torig> unpacked, Deduplication.Buckets buckets)
            {
                return Create(unpacked, buckets);
            }
            public bool HasValue
                => _values != null;
            /// <summary>
            /// Writes a presence flag first; a present list then writes its Int32 count and each
            /// element in order. Example: a missing list takes one byte, and an empty list takes
            /// one byte plus four for the count.
            /// </summary>
            public void Serialize(BinaryWriter writer, Deduplication.Widths widths)
            {
                var present = _values != null;
                writer.Write(present);
                if (!present)
                    return;
                writer.Write(_values.Length);
                foreach (var value in _values)
                    value.Serialize(writer, widths);
            }
            public static ReferenceList<Torig, Tref> ReadFrom(BinaryReader reader, Deduplication.Widths widths)
            {
                // Mirrors Serialize: the flag is read first, and a false flag ends the list with
                // nothing further to read.
                var present = reader.ReadBoolean();
                if (!present)
                    return default;
                // A negative count cannot come from Serialize, so it is rejected as invalid data.
                var count = reader.ReadInt32();
                if (count < 0)
                    throw new InvalidDataException($"Invalid list length {count}.");
                var stream = reader.BaseStream;
                // The initial capacity is capped by the bytes left in a seekable stream, so a huge
                // count in damaged data does not allocate a huge list before reading fails.
                // Example: a count of 1,000,000 with 40 bytes left gives capacity 40; a
                // non-seekable stream starts at 0 and the list grows as elements arrive.
                var capacity = stream.CanSeek
                    ? (int)Math.Max(0, Math.Min(count, stream.Length - stream.Position))
                    : 0;
                var values = new List<Tref>(capacity);
                // Elements are read through default(Tref).Deserialize in the same order Serialize
                // wrote them; running out of data throws from the reader.
                for (int i = 0; i < count; ++i)
                    values.Add(default(Tref).Deserialize(reader, widths));
                return new ReferenceList<Torig, Tref>(values.ToArray());
            }
            public ReferenceList<Torig, Tref> Deserialize(BinaryReader reader, Deduplication.Widths widths)
            {
                return ReadFrom(reader, widths);
            }
            /// <summary>
            /// Packs each element and keeps those that succeed. Any element whose ImmutableTryPack
            /// returns false is left out of the resulting list and makes the whole result false.
            /// Example: three values where the second fails give a two-element list and false.
            /// </summary>
            public bool ImmutableTryPack(PropertyList<Torig> unpacked, Deduplication.Buckets buckets, out ReferenceList<Torig, Tref> tref)
            {
                var packedRefs = new List<Tref>();
                bool garanteedIn = true;

                foreach (var v in unpacked.Values)
                {
                    if (default(Tref).ImmutableTryPack(v, buckets, out Tref prop))
                        packedRefs.Add(prop);
                    else
                        garanteedIn = false;
                }
                tref = new ReferenceList<Torig, Tref>(packedRefs.ToArray());
                return garanteedIn;
            }
        }

        private readonly partial struct SelectReference :
                IEquatable<SelectReference>,
                ITableData<SelectReference>,
                IPacked<SelectProperty, SelectReference>
        {
            /// <summary>
            /// Tag naming which concrete reference _data holds; every switch below casts _data
            /// according to this tag.
            /// </summary>
            private readonly BucketEnum _bucket;
            /// <summary>
            /// Holds the variant reference as an interface, so struct payloads are boxed; it is
            /// null for the parameterless instance.
            /// </summary>
            private readonly ISelectReference _data;

            /// <summary>
            /// One private constructor per variant sets the tag to match the payload type, so tag
            /// and payload agree for every instance built through them.
            /// </summary>
            private SelectReference(Wrap<BooleanProperty> data) { _bucket = BucketEnum.            Boolean; _data = data; }
            private SelectReference(DoubleReference       data) { _bucket = BucketEnum.             Double; _data = data; }
            private SelectReference(IntegerReference      data) { _bucket = BucketEnum.            Integer; _data = data; }
            private SelectReference(Wrap<LogicalProperty> data) { _bucket = BucketEnum.            Logical; _data = data; }
            private SelectReference(Wrap<ComplexNumberProperty> data) { _bucket = BucketEnum.ComplexNumber; _data = data; }
            private SelectReference(Wrap<CompoundPlaneAngleProperty> data) { _bucket = BucketEnum.CompoundPlaneAngle; _data = data; }
            private SelectReference(StringReference data) { _bucket = BucketEnum.             String; _data = data; }

            /// <summary>
            /// Mixes the tag byte with the payload hash by XOR; an instance with null data hashes
            /// to its tag byte alone.
            /// </summary>
            public override int GetHashCode()
                => ((byte)_bucket) ^ (_data == null ? 0 : _data.GetHashCode());
            public override bool Equals(object obj)
                => obj is SelectReference that && Equals(that);
            /// <summary>
            /// The tags must match first. Both payloads are then unboxed to the type that tag names
            /// and compared with that type's own ==. A tag not listed throws
            /// NotImplementedException rather than returning false.
            /// </summary>
            public bool Equals(SelectReference that)
            {
                if (_bucket != that._bucket)
                    return false;
                return _bucket switch
                    {
                      BucketEnum.             Null => true,
                      BucketEnum.          Boolean => (Wrap<BooleanProperty>)_data == (Wrap<BooleanProperty>)that._data,
                      BucketEnum.          Logical => (Wrap<LogicalProperty>)_data == (Wrap<LogicalProperty>)that._data,
                      BucketEnum.           Double => ((DoubleReference)_data) == ((DoubleReference)that._data),
                      BucketEnum.          Integer => ((IntegerReference)_data) == ((IntegerReference)that._data),
                      BucketEnum.        ComplexNumber => ((Wrap<ComplexNumberProperty>)_data) == ((Wrap<ComplexNumberProperty>)that._data),
                      BucketEnum.CompoundPlaneAngle => ((Wrap<CompoundPlaneAngleProperty>)_data) == ((Wrap<CompoundPlaneAngleProperty>)that._data),
                      BucketEnum.           String => ((StringReference)_data) == ((StringReference)that._data),
                          _ => throw new NotImplementedException(_bucket.ToString()),
                    };
            }
            public static bool operator==(SelectReference left, SelectReference right)
                => left.Equals(right);
            public static bool operator!=(SelectReference left, SelectReference right)
                => !left.Equals(right);
            /// <summary>
            /// Only the double, integer and string variants hold keys into shared buckets; the other
            /// variants carry their values inline.
            /// </summary>
            public void AddReferences(Deduplication.References refs)
            {
                switch (_bucket)
                {
                    case BucketEnum.Double: ((DoubleReference)_data).AddReferences(refs); break;
                    case BucketEnum.Integer: ((IntegerReference)_data).AddReferences(refs); break;
                    case BucketEnum.String: ((StringReference)_data).AddReferences(refs); break;
                }
            }
            /// <summary>
            /// Dispatches on the tag to the payload's own Unpack and wraps the result in a
            /// SelectProperty; an unlisted tag throws.
            /// </summary>
            public SelectProperty Unpack(Deduplication.Buckets buckets)
            {

                return _bucket switch
                {
                    BucketEnum.            Null => SelectProperty.NoValue,
                    BucketEnum.         Boolean => new SelectProperty(((Wrap<BooleanProperty>)          _data).Unpack(buckets)),
                    BucketEnum.          Double => new SelectProperty(((DoubleReference)                _data).Unpack(buckets)),
                    BucketEnum.         Integer => new SelectProperty(((IntegerReference)               _data).Unpack(buckets)),
                    BucketEnum.         Logical => new SelectProperty(((Wrap<LogicalProperty>)          _data).Unpack(buckets)),
                    BucketEnum.ComplexNumber => new SelectProperty(((Wrap<ComplexNumberProperty>)_data).Unpack(buckets)),
                    BucketEnum.CompoundPlaneAngle => new SelectProperty(((Wrap<CompoundPlaneAngleProperty>)_data).Unpack(buckets)),
                    BucketEnum.String => new SelectProperty(((StringReference)                  _data).Unpack(buckets)),
                        _ => throw new NotImplementedException(_bucket.ToString()),
                };
            }
            /// <summary>
            /// Chooses the variant from unpacked.Bucket and casts unpacked.Data to the matching
            /// property type, so Data must hold that type or the cast throws. Double, integer and
            /// string payloads go through buckets; the other variants are wrapped by value without
            /// buckets.
            /// </summary>
            public static SelectReference Create(SelectProperty unpacked, Deduplication.Buckets buckets)
            {
                return unpacked.Bucket switch
                {
                    BucketEnum.            Null => new SelectReference(),
                    BucketEnum.         Boolean => new SelectReference(Wrap<BooleanProperty>.Create(                (BooleanProperty)        unpacked.Data)),
                    BucketEnum.          Double => new SelectReference(DoubleReference      .Create((DoubleProperty)        unpacked.Data, buckets)),
                    BucketEnum.         Integer => new SelectReference(IntegerReference     .Create((IntegerProperty)       unpacked.Data, buckets)),
                    BucketEnum.         Logical => new SelectReference(Wrap<LogicalProperty>.Create(                (LogicalProperty)        unpacked.Data)),
                    BucketEnum.ComplexNumber => new SelectReference(Wrap<ComplexNumberProperty>.Create(            (ComplexNumberProperty)  unpacked.Data)),
                    BucketEnum.CompoundPlaneAngle => new SelectReference(Wrap<CompoundPlaneAngleProperty>.Create(   (CompoundPlaneAngleProperty)  unpacked.Data)),
                    BucketEnum.String => new SelectReference(StringReference     .Create((StringProperty)        unpacked.Data, buckets)),
                        _ => throw new NotImplementedException(unpacked.Bucket.ToString()),
                };
            }
            /// <summary>
            /// Instance form for IPacked; forwards to Create.
            /// </summary>
            public SelectReference Pack(SelectProperty unpacked, Deduplication.Buckets buckets)
            {
                return Create(unpacked, buckets);
            }
            /// <summary>
            /// Every bucket must be listed; an unlisted bucket falls to the default branch and
            /// throws, while Null gives the empty reference, as in Create.
            /// </summary>
            public bool ImmutableTryPack(SelectProperty unpacked, Deduplication.Buckets buckets, out SelectReference tref)
            {
                // Starts false, but every listed case assigns it. The result is therefore whatever
                // that variant's ImmutableTryPackImpl reports, or true for Null.
                bool garanteedIn = false;
                switch (unpacked.Bucket)
                {
                    case BucketEnum.Null:               garanteedIn = true; tref = new SelectReference(); break;
                    case BucketEnum.Boolean:            garanteedIn = Wrap<BooleanProperty>     .ImmutableTryPackImpl((BooleanProperty)         unpacked.Data, buckets, out Wrap<BooleanProperty>              prop1);      tref = new SelectReference(prop1);      break;
                    case BucketEnum.Double:             garanteedIn = DoubleReference           .ImmutableTryPackImpl((DoubleProperty)          unpacked.Data, buckets, out DoubleReference                    prop2);      tref = new SelectReference(prop2);      break;
                    case BucketEnum.Integer:            garanteedIn = IntegerReference          .ImmutableTryPackImpl((IntegerProperty)         unpacked.Data, buckets, out IntegerReference                   prop3);      tref = new SelectReference(prop3);      break;
                    case BucketEnum.Logical:            garanteedIn = Wrap<LogicalProperty>     .ImmutableTryPackImpl((LogicalProperty)         unpacked.Data, buckets, out Wrap<LogicalProperty>              prop4);      tref = new SelectReference(prop4);      break;
                    case BucketEnum.ComplexNumber:      garanteedIn = Wrap<ComplexNumberProperty>.ImmutableTryPackImpl((ComplexNumberProperty)   unpacked.Data, buckets, out Wrap<ComplexNumberProperty>       prop5);      tref = new SelectReference(prop5);      break;
                    case BucketEnum.CompoundPlaneAngle: garanteedIn = Wrap<CompoundPlaneAngleProperty>.ImmutableTryPackImpl((CompoundPlaneAngleProperty)   unpacked.Data, buckets, out Wrap<CompoundPlaneAngleProperty> prop6); tref = new SelectReference(prop6); break;
                    case BucketEnum.String:             garanteedIn = StringReference           .ImmutableTryPackImpl((StringProperty)          unpacked.Data, buckets, out StringReference                    prop7);      tref = new SelectReference(prop7);      break;
                    default:                            throw new NotImplementedException(unpacked.Bucket.ToString());
                }
                return garanteedIn;
            }

            /// <summary>
            /// True for any tag other than the default value of BucketEnum.
            /// </summary>
            public bool HasValue
                => _bucket != default;
            /// <summary>
            /// Writes the tag as a single byte, then the payload in that variant's own format; the
            /// Null tag is written alone. The tag must be read first to know which payload format
            /// follows.
            /// </summary>
            public void Serialize(BinaryWriter writer, Deduplication.Widths widths)
            {
                writer.Write((byte)_bucket);
                switch (_bucket)
                {
                    case BucketEnum.            Null: break;
                    case BucketEnum.         Boolean: ((Wrap<BooleanProperty>)           _data).Serialize(writer, widths); break;
                    case BucketEnum.          Double: ((DoubleReference)                 _data).Serialize(writer, widths); break;
                    case BucketEnum.         Integer: ((IntegerReference)                _data).Serialize(writer, widths); break;
                    case BucketEnum.         Logical: ((Wrap<LogicalProperty>)           _data).Serialize(writer, widths); break;
                    case BucketEnum.       ComplexNumber: ((Wrap<ComplexNumberProperty>)            _data).Serialize(writer, widths); break;
                    case BucketEnum.CompoundPlaneAngle: ((Wrap<CompoundPlaneAngleProperty>)_data).Serialize(writer, widths); break;
                    case BucketEnum.String: ((StringReference)                   _data).Serialize(writer, widths); break;
                    default:                throw new NotImplementedException(_bucket.ToString());
                }
            }
        }
    }
}
