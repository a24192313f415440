/*
 * Identifies a library item by its source and guid, with a last-update time carried along. It
 * writes to and reads from both a fixed binary layout and a JSON object. Equality and hashing
 * ignore the time, so an updated copy of an item is equal to the older one.
 */
using System;
using System.IO;
using Newtonsoft.Json.Linq;

namespace Obtevia.Library
{
    /// <summary>
    /// Identifies an item of a library (classification code, material, layer set, unit, ...): the
    /// source it comes from and its guid, with the time the item was last updated. Two ids are
    /// equal when source and guid are, whatever their time stamps.
    /// </summary>
    public readonly struct LibraryDataId : IEquatable<LibraryDataId>
    {
        public readonly Source Source;
        public readonly Guid Guid;
        public readonly DateTime LastUpdated;

        public static readonly LibraryDataId Null = default;

        public LibraryDataId(Source source, Guid guid, DateTime lastUpdated)
        {
            Source = source;
            Guid = guid;
            LastUpdated = lastUpdated;
        }

        /// <summary>
        /// The time stamp plays no part here either.
        /// </summary>
        public bool IsNull => Source == Source.Null && Guid == Guid.Empty;

        /// <summary>
        /// A fixed 25 bytes: 1 for the source, 16 for the guid and 8 for the time. The binary
        /// Deserialize reads them back in the same order.
        /// </summary>
        public void Serialize(BinaryWriter writer)
        {
            writer.Write((byte)Source);
            writer.Write(Guid.ToByteArray());
            // ToBinary keeps the DateTimeKind, so a UTC time reads back as UTC.
            writer.Write(LastUpdated.ToBinary());
        }

        public static LibraryDataId Deserialize(BinaryReader reader)
        {
            var source = (Source)reader.ReadByte();
            var guid = new Guid(reader.ReadBytes(16));
            var lastUpdated = DateTime.FromBinary(reader.ReadInt64());
            return new LibraryDataId(source, guid, lastUpdated);
        }

        public JToken Serialize() => new JObject
        {
            { nameof(Source), Source.ToString() },
            { nameof(Guid), Guid.ToString() },
            { nameof(LastUpdated), LastUpdated }
        };

        public static LibraryDataId Deserialize(JToken token)
        {
            // A missing Source or Guid, or an unknown source name, throws.
            var source = Enum.Parse<Source>(token[nameof(Source)].ToString());
            var guid = Guid.Parse(token[nameof(Guid)].ToString());
            // A LastUpdated that is missing or is not a date token reads as default(DateTime)
            // instead of failing.
            var lastUpdated = token[nameof(LastUpdated)]?.Type == JTokenType.Date ? token[nameof(LastUpdated)].Value<DateTime>() : default;
            return new LibraryDataId(source, guid, lastUpdated);
        }

        /// <summary>
        /// GetHashCode combines the same two fields, so ids updated at different times still fall
        /// on one dictionary key.
        /// </summary>
        public bool Equals(LibraryDataId other) => Source == other.Source && Guid == other.Guid;
        public override bool Equals(object obj) => obj is LibraryDataId other && Equals(other);
        public override int GetHashCode() => HashCode.Combine(Source, Guid);
        public static bool operator ==(LibraryDataId left, LibraryDataId right) => left.Equals(right);
        public static bool operator !=(LibraryDataId left, LibraryDataId right) => !left.Equals(right);

        /// <summary>
        /// Leaves out the time, like equality.
        /// </summary>
        public override string ToString() => $"{Source}:{Guid}";
    }
}
