using System;
using System.IO;

namespace Obtevia
{
    /// <summary>
    /// A 128-bit object identifier, stored as two big-endian halves of the canonical GUID number.
    /// Its text form is the IFC GlobalId: 22 characters of the IFC base-64 alphabet, the first
    /// carrying the top 2 bits and each later one 6 bits. All zero bits is the null id.
    /// </summary>
    public readonly struct QGuid : IEquatable<QGuid>, IComparable<QGuid>
    {
        private const string Alphabet = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz_$";
        private static readonly sbyte[] _digitOf = CreateDigitTable();

        private readonly ulong _hi;
        private readonly ulong _lo;

        public static readonly QGuid Empty = default;
        public static readonly QGuid Null = default;

        public bool IsValid => (_hi | _lo) != 0;

        private QGuid(ulong hi, ulong lo)
        {
            _hi = hi;
            _lo = lo;
        }

        /// <summary>
        /// Takes the guid in its canonical text order, so "00000000-0000-0000-0000-000000000001"
        /// becomes the number 1.
        /// </summary>
        public QGuid(Guid guid)
        {
            Span<byte> bytes = stackalloc byte[16];
            guid.TryWriteBytes(bytes, bigEndian: true, out _);
            _hi = ReadBigEndian(bytes.Slice(0, 8));
            _lo = ReadBigEndian(bytes.Slice(8, 8));
        }

        /// <summary>
        /// Parses the 22-character IFC form. A null, wrongly sized or otherwise malformed string
        /// gives the null id, which callers test with IsValid.
        /// </summary>
        public QGuid(in string ifcGuid)
        {
            _hi = 0;
            _lo = 0;
            if (ifcGuid == null || ifcGuid.Length != 22)
                return;

            ulong hi = 0, lo = 0;
            for (int i = 0; i < 22; i++)
            {
                var c = ifcGuid[i];
                int digit = c < 128 ? _digitOf[c] : -1;
                if (digit < 0 || (i == 0 && digit > 3))
                    return;
                int bits = i == 0 ? 2 : 6;
                // Shift the 128-bit number left by the digit width and add the digit.
                hi = (hi << bits) | (lo >> (64 - bits));
                lo = (lo << bits) | (uint)digit;
            }
            _hi = hi;
            _lo = lo;
        }

        public static QGuid CreateFromUInt128(ulong hi, ulong lo) => new QGuid(hi, lo);

        public static QGuid NewQGuid() => new QGuid(Guid.NewGuid());

        public string IfcGuid
        {
            get
            {
                Span<char> chars = stackalloc char[22];
                ulong hi = _hi, lo = _lo;
                for (int i = 21; i >= 0; i--)
                {
                    int bits = i == 0 ? 2 : 6;
                    var mask = (1UL << bits) - 1;
                    chars[i] = Alphabet[(int)(lo & mask)];
                    lo = (lo >> bits) | (hi << (64 - bits));
                    hi >>= bits;
                }
                return new string(chars);
            }
        }

        public Guid ToGuid()
        {
            Span<byte> bytes = stackalloc byte[16];
            WriteBigEndian(bytes.Slice(0, 8), _hi);
            WriteBigEndian(bytes.Slice(8, 8), _lo);
            return new Guid(bytes, bigEndian: true);
        }

        public void WriteTo(BinaryWriter writer)
        {
            writer.Write(_hi);
            writer.Write(_lo);
        }

        public static QGuid ReadFrom(BinaryReader reader)
        {
            var hi = reader.ReadUInt64();
            var lo = reader.ReadUInt64();
            return new QGuid(hi, lo);
        }

        public bool Equals(QGuid other) => _hi == other._hi && _lo == other._lo;
        public override bool Equals(object obj) => obj is QGuid other && Equals(other);
        public override int GetHashCode() => HashCode.Combine(_hi, _lo);
        public static bool operator ==(QGuid left, QGuid right) => left.Equals(right);
        public static bool operator !=(QGuid left, QGuid right) => !left.Equals(right);

        public int CompareTo(QGuid other)
        {
            var c = _hi.CompareTo(other._hi);
            return c != 0 ? c : _lo.CompareTo(other._lo);
        }

        public override string ToString() => IfcGuid;

        private static ulong ReadBigEndian(ReadOnlySpan<byte> bytes)
        {
            ulong v = 0;
            foreach (var b in bytes)
                v = (v << 8) | b;
            return v;
        }

        private static void WriteBigEndian(Span<byte> bytes, ulong v)
        {
            for (int i = 7; i >= 0; i--)
            {
                bytes[i] = (byte)v;
                v >>= 8;
            }
        }

        private static sbyte[] CreateDigitTable()
        {
            var table = new sbyte[128];
            Array.Fill(table, (sbyte)-1);
            for (int i = 0; i < Alphabet.Length; i++)
                table[Alphabet[i]] = (sbyte)i;
            return table;
        }
    }

    public static class QGuidSerializationExtensions
    {
        public static QGuid ReadQGuid(this BinaryReader reader) => QGuid.ReadFrom(reader);

        public static void Write(this BinaryWriter writer, QGuid value) => value.WriteTo(writer);
    }
}
