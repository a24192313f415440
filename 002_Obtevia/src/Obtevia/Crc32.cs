/*
 * Computes CRC-32 checksums incrementally over a stream of typed values. Crc32Computer builds a
 * 256-entry lookup table once and exposes pure update functions: each folds bytes into a running
 * register, and every multi-byte overload breaks its value into bytes for the single-byte step.
 * Crc32 holds that register as mutable state, and each Add replaces it with the updated one.
 * Because the checksum depends on order, values must be added in the same sequence for two results
 * to match.
 */
using System;
using System.Text;

namespace Obtevia
{
    /// <summary>
    /// CRC-32 (IEEE 802.3, reflected polynomial 0xEDB88320) over the bytes of the values added.
    /// The register starts at all ones and is kept without the final inversion, so Inverse is the
    /// running register and Value the finished checksum.
    /// </summary>
    public static class Crc32Computer
    {
        /// <summary>
        /// Built once by the static initializer before any update runs.
        /// </summary>
        private static readonly uint[] _table = CreateTable();

        private static uint[] CreateTable()
        {
            var table = new uint[256];
            for (uint i = 0; i < 256; i++)
            {
                uint c = i;
                // Eight reflected shift steps, low bit first: a set low bit shifts out and XORs in
                // the polynomial, a clear one just shifts.
                for (int k = 0; k < 8; k++)
                    c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                table[i] = c;
            }
            return table;
        }

        /// <summary>
        /// The low register byte XOR the input picks a table entry, and the register shifts down 8
        /// bits; e.g. crc 0xFFFFFFFF with byte 0x00 gives _table[0xFF] ^ 0x00FFFFFF.
        /// </summary>
        public static uint UpdateInverse(uint crc, byte value) => _table[(crc ^ value) & 0xFF] ^ (crc >> 8);

        public static uint UpdateInverse(uint crc, ReadOnlySpan<byte> bytes)
        {
            foreach (var b in bytes)
                crc = UpdateInverse(crc, b);
            return crc;
        }

        /// <summary>
        /// Multi-byte values go in little-endian byte order.
        /// </summary>
        public static uint UpdateInverse(uint crc, ulong value, int byteCount)
        {
            // Only the low byteCount bytes are used; a byteCount of 0 returns crc unchanged.
            for (int i = 0; i < byteCount; i++)
            {
                crc = UpdateInverse(crc, (byte)value);
                value >>= 8;
            }
            return crc;
        }

        public static uint UpdateInverse(uint crc, sbyte value) => UpdateInverse(crc, (byte)value);
        public static uint UpdateInverse(uint crc, bool value) => UpdateInverse(crc, value ? (byte)1 : (byte)0);
        public static uint UpdateInverse(uint crc, char value) => UpdateInverse(crc, value, 2);
        /// <summary>
        /// The cast keeps the two's complement bits, so -1 adds the bytes 0xFF, 0xFF.
        /// </summary>
        public static uint UpdateInverse(uint crc, short value) => UpdateInverse(crc, (ushort)value, 2);
        public static uint UpdateInverse(uint crc, ushort value) => UpdateInverse(crc, value, 2);
        public static uint UpdateInverse(uint crc, int value) => UpdateInverse(crc, (uint)value, 4);
        public static uint UpdateInverse(uint crc, uint value) => UpdateInverse(crc, value, 4);
        public static uint UpdateInverse(uint crc, long value) => UpdateInverse(crc, (ulong)value, 8);
        public static uint UpdateInverse(uint crc, ulong value) => UpdateInverse(crc, value, 8);
        /// <summary>
        /// Hashed by bit pattern, so 0.0 and -0.0 give different results.
        /// </summary>
        public static uint UpdateInverse(uint crc, float value) => UpdateInverse(crc, (uint)BitConverter.SingleToInt32Bits(value), 4);
        public static uint UpdateInverse(uint crc, double value) => UpdateInverse(crc, (ulong)BitConverter.DoubleToInt64Bits(value), 8);

        /// <summary>
        /// Strings go in as their UTF-8 bytes; null adds nothing, the empty string too.
        /// </summary>
        public static uint UpdateInverse(uint crc, string value)
        {
            if (value == null)
                return crc;
            // No length or separator is added, so adding "ab" then "c" gives the same register as
            // adding "abc".
            return UpdateInverse(crc, (ReadOnlySpan<byte>)Encoding.UTF8.GetBytes(value));
        }

        /// <summary>
        /// For an empty span the register stays all ones and the inversion gives 0.
        /// </summary>
        public static uint Compute(ReadOnlySpan<byte> bytes) => ~UpdateInverse(uint.MaxValue, bytes);
    }

    /// <summary>
    /// Accumulates a CRC-32 over added values; Inverse is used as the hash by callers.
    /// </summary>
    public class Crc32
    {
        /// <summary>
        /// Starting at all ones matches Compute, so Value after adding some bytes equals Compute
        /// over those bytes.
        /// </summary>
        public uint Inverse { get; private set; } = uint.MaxValue;

        public uint Value => ~Inverse;

        public void Add(byte value) => Inverse = Crc32Computer.UpdateInverse(Inverse, value);
        public void Add(sbyte value) => Inverse = Crc32Computer.UpdateInverse(Inverse, value);
        public void Add(bool value) => Inverse = Crc32Computer.UpdateInverse(Inverse, value);
        public void Add(char value) => Inverse = Crc32Computer.UpdateInverse(Inverse, value);
        public void Add(short value) => Inverse = Crc32Computer.UpdateInverse(Inverse, value);
        public void Add(ushort value) => Inverse = Crc32Computer.UpdateInverse(Inverse, value);
        public void Add(int value) => Inverse = Crc32Computer.UpdateInverse(Inverse, value);
        public void Add(uint value) => Inverse = Crc32Computer.UpdateInverse(Inverse, value);
        public void Add(long value) => Inverse = Crc32Computer.UpdateInverse(Inverse, value);
        public void Add(ulong value) => Inverse = Crc32Computer.UpdateInverse(Inverse, value);
        public void Add(float value) => Inverse = Crc32Computer.UpdateInverse(Inverse, value);
        public void Add(double value) => Inverse = Crc32Computer.UpdateInverse(Inverse, value);
        public void Add(string value) => Inverse = Crc32Computer.UpdateInverse(Inverse, value);
        public void Add(ReadOnlySpan<byte> bytes) => Inverse = Crc32Computer.UpdateInverse(Inverse, bytes);

        /// <summary>
        /// Reinterprets the register bits, so a fresh instance hashes to -1.
        /// </summary>
        public int ToHashCode() => unchecked((int)Inverse);
    }
}
