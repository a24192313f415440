using System;
using System.Collections.Concurrent;
using System.IO;
using System.Security.Cryptography;

namespace Obtevia.MicroIfc
{
    /// <summary>
    /// Identifies a property path: an IFC attribute (EntityPropertyPathEnum), a standard property
    /// set property (PsetPropertyPathEnum), an Obtevia attribute (ObteviaPropertyPathEnum), or a
    /// custom property from an import, the database or a library. Custom paths are identified by
    /// a guid and carry their PropertyInfo with them when serialized, so a loaded model knows its
    /// custom properties without any other table.
    /// </summary>
    public readonly struct FullPropertyPathId : IEquatable<FullPropertyPathId>, PropertyTable.IFixedSerializable<FullPropertyPathId>
    {
        private static readonly ConcurrentDictionary<Guid, PropertyTable.PropertyInfo> _customInfos = new();

        public readonly Source Source;
        private readonly ushort _suffix;
        private readonly Guid _guid;

        public static readonly FullPropertyPathId Null = default;

        public FullPropertyPathId(EntityPropertyPathEnum value) : this(Source.IfcExpressMerged, (ushort)value, Guid.Empty) { }

        public FullPropertyPathId(PsetPropertyPathEnum value) : this(Source.IfcPsetMerged, (ushort)value, Guid.Empty) { }

        public FullPropertyPathId(ObteviaPropertyPathEnum value) : this(Source.ObteviaStatic, (ushort)value, Guid.Empty) { }

        private FullPropertyPathId(Source source, ushort suffix, Guid guid)
        {
            Source = source;
            _suffix = suffix;
            _guid = guid;
        }

        /// <summary>
        /// The id of a custom property described by info, from the given source. The guid is
        /// derived from the source and the description, so importing the same property twice
        /// gives the same id.
        /// </summary>
        public static FullPropertyPathId OnImport(Source source, PropertyTable.PropertyInfo info)
        {
            using var stream = new MemoryStream();
            using (var writer = new BinaryWriter(stream, System.Text.Encoding.UTF8, leaveOpen: true))
            {
                writer.Write((byte)source);
                info.Serialize(writer);
            }
            var hash = SHA256.HashData(stream.ToArray());
            return Custom(source, new Guid(hash.AsSpan(0, 16)), info);
        }

        /// <summary>
        /// The id of a custom property known by guid, such as a library property.
        /// </summary>
        public static FullPropertyPathId Custom(Source source, Guid guid, PropertyTable.PropertyInfo info)
        {
            if (IsStatic(source) || source == Source.Null)
                throw new ArgumentException($"{source} is not a source of custom properties.", nameof(source));
            _customInfos[guid] = info;
            return new FullPropertyPathId(source, 0, guid);
        }

        private static bool IsStatic(Source source)
            => source == Source.IfcExpressMerged || source == Source.IfcPsetMerged || source == Source.ObteviaStatic;

        public bool IsNull => Source == Source.Null;

        public bool IsCustom => !IsNull && !IsStatic(Source);

        public EntityPropertyPathEnum AsEntityPropertyPathEnum
            => Source == Source.IfcExpressMerged ? (EntityPropertyPathEnum)_suffix : EntityPropertyPathEnum.Null;

        public PsetPropertyPathEnum AsPsetPropertyPathEnum
            => Source == Source.IfcPsetMerged ? (PsetPropertyPathEnum)_suffix : PsetPropertyPathEnum.Null;

        public ObteviaPropertyPathEnum AsObteviaPropertyPathEnum
            => Source == Source.ObteviaStatic ? (ObteviaPropertyPathEnum)_suffix : default;

        /// <summary>
        /// The custom property's guid; for the fixed schema paths a guid made of source and number.
        /// </summary>
        public Guid AsSystemGuid
        {
            get
            {
                if (IsCustom || IsNull)
                    return _guid;
                Span<byte> bytes = stackalloc byte[16];
                bytes[0] = (byte)Source;
                bytes[1] = (byte)_suffix;
                bytes[2] = (byte)(_suffix >> 8);
                return new Guid(bytes);
            }
        }

        public PropertyTable.PropertyInfo Info
        {
            get
            {
                switch (Source)
                {
                    case Source.Null: return null;
                    case Source.IfcExpressMerged: return EntityPropertyPathEnumInfo.Info((EntityPropertyPathEnum)_suffix);
                    case Source.IfcPsetMerged: return PsetPropertyPathEnumInfo.Info((PsetPropertyPathEnum)_suffix);
                    case Source.ObteviaStatic: return ObteviaPropertyPathEnumInfo.Info((ObteviaPropertyPathEnum)_suffix);
                    default:
                        if (_customInfos.TryGetValue(_guid, out var info))
                            return info;
                        throw new InvalidOperationException($"No description is known for the custom property {_guid} from {Source}.");
                }
            }
        }

        /// <summary>
        /// The path joined with dots, such as "Pset_WallCommon.LoadBearing" or "Name".
        /// </summary>
        public string Name() => IsNull ? nameof(Null) : string.Join(".", Info.Path);

        public void Serialize(BinaryWriter writer)
        {
            writer.Write((byte)Source);
            if (IsNull)
                return;
            if (IsCustom)
            {
                writer.Write(_guid.ToByteArray());
                Info.Serialize(writer);
            }
            else
            {
                writer.Write(_suffix);
            }
        }

        public static FullPropertyPathId ReadFrom(BinaryReader reader)
        {
            var source = (Source)reader.ReadByte();
            if (source == Source.Null)
                return Null;
            if (IsStatic(source))
                return new FullPropertyPathId(source, reader.ReadUInt16(), Guid.Empty);
            var guid = new Guid(reader.ReadBytes(16));
            var info = PropertyTable.PropertyInfo.Deserialize(reader);
            return Custom(source, guid, info);
        }

        public FullPropertyPathId Deserialize(BinaryReader reader) => ReadFrom(reader);

        public bool Equals(FullPropertyPathId other) => Source == other.Source && _suffix == other._suffix && _guid == other._guid;
        public override bool Equals(object obj) => obj is FullPropertyPathId other && Equals(other);
        public override int GetHashCode() => HashCode.Combine(Source, _suffix, _guid);
        public static bool operator ==(FullPropertyPathId left, FullPropertyPathId right) => left.Equals(right);
        public static bool operator !=(FullPropertyPathId left, FullPropertyPathId right) => !left.Equals(right);

        public override string ToString()
        {
            if (IsNull)
                return nameof(Null);
            return Source switch
            {
                Source.IfcExpressMerged => $"{Source}:{(EntityPropertyPathEnum)_suffix}",
                Source.IfcPsetMerged => $"{Source}:{(PsetPropertyPathEnum)_suffix}",
                Source.ObteviaStatic => $"{Source}:{(ObteviaPropertyPathEnum)_suffix}",
                _ => $"{Source}:{_guid}"
            };
        }
    }
}
