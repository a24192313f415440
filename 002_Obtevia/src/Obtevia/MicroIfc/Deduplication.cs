/*
 * Interns GUIDs, property paths, strings and units into four id maps, so that property data can
 * refer to each distinct value by a small DataId instead of repeating it. Buckets groups the four
 * Map instances. Callers get ids with ObtainKey, resolve them with the Get methods, and test for
 * presence without adding through Contains. GarbageCollect drops every entry whose id is absent
 * from a References set the caller has filled. Serialize writes the maps in the fixed order guids,
 * paths, strings, units, and Deserialize must read them back in that same order; both yield a
 * Widths value with the id width chosen for each map, which later reads and writes of ids need.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using Obtevia.Units;

namespace Obtevia.MicroIfc
{
    public static partial class PropertyTable
    {
        /// <summary>
        /// Byte width used to store the ids of one map. FourBytes is the zero value, so a default
        /// UIntWidth means four bytes.
        /// </summary>
        private enum UIntWidth : byte
        {
            FourBytes,
            OneByte,
            TwoBytes,
            ThreeBytes
        }

        private static class Deduplication
        {
            public sealed class Buckets
            {
                private readonly Map<QGuidData> _guids;
                private readonly Map<FullPropertyPathId> _paths;
                private readonly Map<StringData> _strings;
                private readonly Map<UnitData> _units;

                public Buckets()
                {
                    this._guids = new Map<QGuidData>();
                    this._paths = new Map<FullPropertyPathId>();
                    this._strings = new Map<StringData>();
                    this._units = new Map<UnitData>();
                }

                /// <summary>
                /// Used only by Deserialize, to wrap maps already filled from the stream.
                /// </summary>
                private Buckets(Map<QGuidData> guids, Map<FullPropertyPathId> paths, Map<StringData> strings, Map<UnitData> units)
                {
                    this._guids = guids;
                    this._paths = paths;
                    this._strings = strings;
                    this._units = units;
                }

                /// <summary>
                /// Each map keeps only the ids listed in its matching set. An id missing from that
                /// set is dropped even if data still uses it, so references must be gathered from
                /// all live data first. Ids are not reused afterwards because each map's counter is
                /// left unchanged.
                /// </summary>
                public void GarbageCollect(References references)
                {
                    this._guids.GarbageCollect(references.Guids);
                    this._paths.GarbageCollect(references.Paths);
                    this._strings.GarbageCollect(references.Strings);
                    this._units.GarbageCollect(references.Units);
                }

                /// <summary>
                /// The order of the four writes is the stream layout. Deserialize reads the maps in
                /// the same order, so reordering only one side misaligns every map that follows.
                /// </summary>
                public Widths Serialize(BinaryWriter writer)
                {
                    var guidsWidth = this._guids.Serialize(writer);
                    var pathsWidth = this._paths.Serialize(writer);
                    var stringsWidth = this._strings.Serialize(writer);
                    var unitsWidth = this._units.Serialize(writer);
                    return new Widths(guidsWidth, pathsWidth, stringsWidth, unitsWidth);
                }

                public static Buckets Deserialize(BinaryReader reader, out Widths widths)
                {
                    var guids = Map<QGuidData>.Deserialize(reader, out var guidsWidth);
                    var paths = Map<FullPropertyPathId>.Deserialize(reader, out var pathsWidth);
                    var strings = Map<StringData>.Deserialize(reader, out var stringsWidth);
                    var units = Map<UnitData>.Deserialize(reader, out var unitsWidth);

                    widths = new Widths(guidsWidth, pathsWidth, stringsWidth, unitsWidth);
                    return new Buckets(guids, paths, strings, units);
                }

                /// <summary>
                /// Adds the GUID and the path if they are absent, so unlike ContainsKey this does
                /// not fail on an unknown key; the key pairs the two separate ids. An invalid QGuid
                /// throws from the QGuidData constructor.
                /// </summary>
                public PropertyKey ObtainKey(QGuid guid, FullPropertyPathId fppId)
                {
                    var guidId = this._guids.ObtainKey(new QGuidData(guid));
                    var pathId = this.ObtainKey(fppId);
                    return new PropertyKey(guidId, pathId);
                }

                public DataId ObtainKey(FullPropertyPathId fppId)
                {
                    return this._paths.ObtainKey(fppId);
                }

                /// <summary>
                /// A null string throws from the StringData constructor; only Contains treats null
                /// specially.
                /// </summary>
                public DataId ObtainKey(string value)
                {
                    return this._strings.ObtainKey(new StringData(value));
                }

                public DataId ObtainKey(Unit unit)
                { 
                    return this._units.ObtainKey(new UnitData(unit));
                }

                /// <summary>
                /// The Get methods throw KeyNotFoundException for an id that was never issued or
                /// has been garbage collected.
                /// </summary>
                public QGuid GetGuid(DataId guidId)
                {
                    return this._guids.Get(guidId).Value;
                }

                public FullPropertyPathId GetFppId(DataId pathId)
                {
                    return this._paths.Get(pathId);
                }

                public string GetString(DataId stringId)
                {
                    return this._strings.Get(stringId).Value;
                }

                public Unit GetUnitId(DataId unitId)
                { 
                    return this._units.Get(unitId).Unit;
                }

                /// <summary>
                /// Null returns true with the default DataId and no lookup, whereas building a
                /// StringData from null would throw.
                /// </summary>
                public bool Contains(string value, out DataId dataId)
                {
                    if (value == null)
                    {
                        dataId = default;
                        return true;
                    }
                    
                    return this._strings.Contains(new StringData(value), out dataId);
                }

                public bool Contains(QGuid guid, out DataId guidId)
                {
                    return this._guids.Contains(new QGuidData(guid), out guidId);
                }

                public bool Contains(FullPropertyPathId fppId, out DataId pathId)
                {
                    return this._paths.Contains(fppId, out pathId);
                }

                /// <summary>
                /// Read-only counterpart of ObtainKey: returns true only when both the GUID and the
                /// path already have ids. If the GUID is unknown, the path is not looked up and key
                /// is set to default.
                /// </summary>
                public bool ContainsKey(QGuid guid, FullPropertyPathId fppId, out PropertyKey key)
                {
                    if (this._guids.Contains(new QGuidData(guid), out var guidId) &&
                        this._paths.Contains(fppId, out var pathId))
                    {
                        key = new PropertyKey(guidId, pathId);
                        return true;
                    }

                    key = default;
                    return false;
                }
            }

            /// <summary>
            /// Sets of ids still in use, one per map, filled by callers and passed to
            /// Buckets.GarbageCollect; any id absent from its set is purged.
            /// </summary>
            public sealed class References
            {
                public readonly HashSet<DataId> Guids;
                public readonly HashSet<DataId> Paths;
                public readonly HashSet<DataId> Strings;
                public readonly HashSet<DataId> Units;

                public References()
                {
                    this.Guids = new HashSet<DataId>();
                    this.Paths = new HashSet<DataId>();
                    this.Strings = new HashSet<DataId>();
                    this.Units = new HashSet<DataId>();
                }
            }

            /// <summary>
            /// Per-map id widths produced by Serialize or Deserialize. Ids written at one width
            /// must be read back at that same width.
            /// </summary>
            public struct Widths
            {
                public readonly UIntWidth Guids;
                public readonly UIntWidth Paths;
                public readonly UIntWidth Strings;
                public readonly UIntWidth Units;

                public Widths(UIntWidth guids, UIntWidth paths, UIntWidth strings, UIntWidth units)
                {
                    this.Guids = guids;
                    this.Paths = paths;
                    this.Strings = strings;
                    this.Units = units;
                }
            }

            /// <summary>
            /// Two-way map between values and DataIds: _forward resolves an id to its value,
            /// _reverse finds the id of an equal value, and both hold the same pairs. _last is the
            /// highest id ever issued and never decreases.
            /// </summary>
            public sealed class Map<T> where T : struct, IEquatable<T>, IFixedSerializable<T>
            {
                private Dictionary<DataId, T> _forward;
                private Dictionary<T, DataId> _reverse;
                private uint _last;

                public Map()
                {
                    this._forward = new Dictionary<DataId, T>();
                    this._reverse = new Dictionary<T, DataId>();
                    this._last = 0;
                }

                /// <summary>
                /// The capacity presizes both dictionaries from the stored count, and last restores
                /// the id counter so that new ids continue after the stored ones.
                /// </summary>
                private Map(int capacity, uint last)
                {
                    this._forward = new Dictionary<DataId, T>(capacity);
                    this._reverse = new Dictionary<T, DataId>(capacity);
                    this._last = last;
                }

                public void GarbageCollect(HashSet<DataId> retain)
                {
                    // Ids are gathered first and removed after the loop because removing from a
                    // Dictionary while enumerating it throws.
                    var purge = new List<DataId>();
                    foreach (var kvp in this._forward)
                    {
                        if (!retain.Contains(kvp.Key))
                        {
                            this._reverse.Remove(kvp.Value);
                            purge.Add(kvp.Key);
                        }
                    }
                    foreach (var key in purge)
                    { 
                        this._forward.Remove(key);
                    }
                }

                public bool TryGetValue(DataId key, out T value)
                {
                    return this._forward.TryGetValue(key, out value);
                }

                public T Get(DataId key)
                { 
                    return this._forward[key];
                }

                public bool Contains(T value, out DataId key)
                {
                    return this._reverse.TryGetValue(value, out key);
                }

                /// <summary>
                /// Returns the existing id for an equal value, otherwise issues the next one. Since
                /// _last starts at 0 and is pre-incremented, the first value gets id 1 and the
                /// second gets id 2; removed ids are never handed out again.
                /// </summary>
                public DataId ObtainKey(T value)
                {
                    if (this._reverse.TryGetValue(value, out var key))
                    {
                        return key;
                    }

                    // Once uint.MaxValue has been issued no further id fits, so the map refuses
                    // new values even if garbage collection has freed entries.
                    if (this._last == uint.MaxValue)
                    {
                        throw new OverflowException("UniqueMap<T> is full");
                    }

                    key = new DataId(++this._last);
                    this._reverse.Add(value, key);
                    this._forward.Add(key, value);
                    return key;
                }

                /// <summary>
                /// Layout: the entry count as Int32, then _last as UInt32, then each id at the
                /// width GetWidth derives from _last, followed by its value. The width depends on
                /// _last rather than on the count, so a map that once issued many ids keeps the
                /// wider encoding after collection.
                /// </summary>
                public UIntWidth Serialize(BinaryWriter writer)
                {
                    writer.Write(this._forward.Count);
                    writer.Write(this._last);
                    var width = GetWidth(this._last); 

                    foreach (var kvp in this._forward)
                    {
                        kvp.Key.Serialize(writer, width);
                        kvp.Value.Serialize(writer);
                    }

                    return width;
                }

                public static Map<T> Deserialize(BinaryReader reader, out UIntWidth width)
                {
                    // The width is recomputed from the stored last id exactly as Serialize
                    // computed it, which is what lets the ids be read back.
                    var count = reader.ReadInt32();
                    var last = reader.ReadUInt32();
                    width = GetWidth(last);

                    var map = new Map<T>(count, last);
                    for (int i = 0; i < count; i++)
                    {
                        var key = DataId.Deserialize(reader, width);
                        // IFixedSerializable reads through an instance method, so a default T
                        // serves only as the receiver for that call.
                        var value = default(T).Deserialize(reader);
                        map._forward.Add(key, value);
                        // A duplicate id or value in the stream makes Add throw, since both
                        // dictionaries require unique keys.
                        map._reverse.Add(value, key);
                    }

                    return map;
                }
            }

            /// <summary>
            /// Wraps a QGuid for use as a map value. Construction throws ArgumentNullException when
            /// IsValid is false, so lookups and inserts with such a GUID throw too.
            /// </summary>
            private readonly struct QGuidData : IEquatable<QGuidData>, IFixedSerializable<QGuidData>
            {
                public readonly QGuid Value;

                public QGuidData(QGuid value)
                {
                    if (!value.IsValid)
                    {
                        throw new ArgumentNullException();
                    }

                    this.Value = value;
                }

                public override int GetHashCode()
                {
                    return this.Value.GetHashCode();
                }

                public override bool Equals(object obj)
                {
                    if (obj is QGuidData that)
                    {
                        return this.Value == that.Value;
                    }

                    return false;
                }

                public bool Equals(QGuidData that) => this.Value == that.Value;

                public static bool operator ==(QGuidData left, QGuidData right) => left.Value == right.Value;

                public static bool operator !=(QGuidData left, QGuidData right) => left.Value != right.Value;

                public void Serialize(BinaryWriter writer) => this.Value.WriteTo(writer);

                /// <summary>
                /// Reading also goes through the constructor, so an invalid GUID in the stream
                /// throws.
                /// </summary>
                public static QGuidData ReadFrom(BinaryReader reader) => new QGuidData(QGuid.ReadFrom(reader));

                public QGuidData Deserialize(BinaryReader reader) => ReadFrom(reader);

            }

            /// <summary>
            /// Equality uses string ==, which is ordinal and case-sensitive, so "A" and "a" get
            /// separate ids. A null string is rejected at construction.
            /// </summary>
            private readonly struct StringData : IEquatable<StringData>, IFixedSerializable<StringData>
            {
                public readonly string Value;

                public StringData(string value)
                {
                    if (value == null)
                    {
                        throw new ArgumentNullException();
                    }

                    this.Value = value;
                }

                public override int GetHashCode()
                {
                    return this.Value.GetHashCode();
                }

                public override bool Equals(object obj)
                {
                    if (obj is StringData that)
                    {
                        return this.Value == that.Value;
                    }

                    return false;
                }

                public bool Equals(StringData that) => this.Value == that.Value;

                public static bool operator ==(StringData left, StringData right) => left.Value == right.Value;

                public static bool operator !=(StringData left, StringData right) => left.Value != right.Value;

                /// <summary>
                /// BinaryWriter.Write(string) writes a length prefix, which ReadString in ReadFrom
                /// consumes.
                /// </summary>
                public void Serialize(BinaryWriter writer) => writer.Write(this.Value);

                public static StringData ReadFrom(BinaryReader reader) => new StringData(reader.ReadString());

                public StringData Deserialize(BinaryReader reader) => ReadFrom(reader);
            }

            /// <summary>
            /// Unlike the other wrappers, the unit is not checked; equality and hashing defer
            /// entirely to Unit.
            /// </summary>
            private readonly struct UnitData : IEquatable<UnitData>, IFixedSerializable<UnitData>
            {
                public readonly Unit Unit;

                public UnitData(Unit unit)
                {
                    this.Unit = unit;
                }

                public override int GetHashCode()
                {
                    return this.Unit.GetHashCode();
                }

                public override bool Equals(object obj)
                {
                    if (obj is UnitData that)
                    {
                        return this.Unit == that.Unit;
                    }

                    return false;
                }

                public bool Equals(UnitData that) => this.Unit == that.Unit;

                public static bool operator ==(UnitData left, UnitData right) => left.Unit == right.Unit;

                public static bool operator !=(UnitData left, UnitData right) => left.Unit != right.Unit;

                public void Serialize(BinaryWriter writer) => this.Unit.Serialize(writer);

                public static UnitData ReadFrom(BinaryReader reader) => new UnitData(Unit.Read(reader));

                public UnitData Deserialize(BinaryReader reader) => ReadFrom(reader);
            }
        }
    }
}
