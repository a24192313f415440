/*
 * Packs the exponents of eleven base quantities into one ulong, plus a single opaque id with its
 * own exponent, so a dimension is a small value that is compared and hashed by three fields.
 * Multiply, Pow, Numerator and Denominator all unpack each exponent with the indexer and repack it
 * through With, which range-checks it. Each of them ends in the private constructor, which clears
 * the opaque id whenever its exponent is zero. Serialize and Read handle the three fields in the
 * same order.
 */
using System;
using System.IO;

namespace Obtevia.Units
{
    /// <summary>
    /// The physical dimension of a unit as exponents of base quantities: length, mass, time,
    /// electric current, temperature, amount of substance, luminous intensity, plane and solid
    /// angle, information and currency. A unit the catalog cannot describe gets a dimension of its
    /// own (Opaque), so it only converts to itself.
    /// </summary>
    public readonly struct Dimensions : IEquatable<Dimensions>
    {
        /// <summary>
        /// The quantity constants are indexes into the packed field: 11 quantities of 5 bits use 55
        /// of the ulong's 64 bits, and Count bounds every per-quantity loop.
        /// </summary>
        private const int Count = 11;
        public const int Length = 0, Mass = 1, Time = 2, Current = 3, Temperature = 4, Amount = 5, Luminous = 6, Angle = 7, SolidAngle = 8, Information = 9, Currency = 10;

        // Eleven signed exponents packed 5 bits each (-16..15), and an opaque id with its exponent.
        private readonly ulong _packed;
        private readonly ushort _opaque;
        private readonly sbyte _opaqueExponent;

        /// <summary>
        /// Clearing the id when its exponent is zero keeps equality sound:
        /// Opaque(5).Multiply(Opaque(5).Pow(-1)) ends with exponent 0 and id 0, so it equals
        /// default and is dimensionless.
        /// </summary>
        private Dimensions(ulong packed, ushort opaque, sbyte opaqueExponent)
        {
            _packed = packed;
            _opaque = opaqueExponent == 0 ? (ushort)0 : opaque;
            _opaqueExponent = opaqueExponent;
        }

        public static Dimensions Of(int quantity, int exponent = 1) => new Dimensions().With(quantity, exponent);

        /// <summary>
        /// A dimension shared by nothing but the unit with this id.
        /// </summary>
        public static Dimensions Opaque(ushort id) => new Dimensions(0, id, 1);

        /// <summary>
        /// Takes the 5 bits of the quantity and sign-extends them by shifting left 59 and
        /// arithmetically right 59: stored bits 11110 (30) read back as -2.
        /// </summary>
        public int this[int quantity] => (int)(((long)(_packed >> (5 * quantity)) & 31) << 59 >> 59);

        private Dimensions With(int quantity, int exponent)
        {
            // Every arithmetic result passes through here, so Multiply or Pow throws once an
            // exponent leaves -16..15; for example, Of(Length, 8).Pow(2) needs 16.
            if (exponent < -16 || exponent > 15)
                throw new OverflowException($"Exponent {exponent} is out of range.");
            var mask = 31UL << (5 * quantity);
            var packed = (_packed & ~mask) | (((ulong)exponent & 31) << (5 * quantity));
            return new Dimensions(packed, _opaque, _opaqueExponent);
        }

        public bool IsDimensionless => _packed == 0 && _opaqueExponent == 0;

        public Dimensions Multiply(Dimensions other)
        {
            var result = new Dimensions(0, 0, 0);
            for (int q = 0; q < Count; q++)
                result = result.With(q, this[q] + other[q]);
            // The id comes from whichever side has a nonzero opaque exponent; two different ids
            // cannot be told apart after multiplying, so they collapse to ushort.MaxValue.
            ushort opaque = _opaqueExponent != 0 ? _opaque : other._opaque;
            if (_opaqueExponent != 0 && other._opaqueExponent != 0 && _opaque != other._opaque)
                opaque = ushort.MaxValue;
            return new Dimensions(result._packed, opaque, (sbyte)(_opaqueExponent + other._opaqueExponent));
        }

        public Dimensions Pow(int exponent)
        {
            var result = new Dimensions(0, 0, 0);
            for (int q = 0; q < Count; q++)
                result = result.With(q, this[q] * exponent);
            return new Dimensions(result._packed, _opaque, (sbyte)(_opaqueExponent * exponent));
        }

        /// <summary>
        /// The positive exponents alone.
        /// </summary>
        public Dimensions Numerator
        {
            get
            {
                var result = new Dimensions(0, 0, 0);
                for (int q = 0; q < Count; q++)
                    result = result.With(q, Math.Max(0, this[q]));
                // A negative opaque exponent becomes 0 here, and the constructor then drops the id
                // as well; Denominator does the same with the sign flipped.
                return new Dimensions(result._packed, _opaque, Math.Max((sbyte)0, _opaqueExponent));
            }
        }

        /// <summary>
        /// The negative exponents, made positive.
        /// </summary>
        public Dimensions Denominator
        {
            get
            {
                var result = new Dimensions(0, 0, 0);
                for (int q = 0; q < Count; q++)
                    result = result.With(q, Math.Max(0, -this[q]));
                return new Dimensions(result._packed, _opaque, Math.Max((sbyte)0, (sbyte)-_opaqueExponent));
            }
        }

        public void Serialize(BinaryWriter writer)
        {
            writer.Write(_packed);
            writer.Write(_opaque);
            writer.Write(_opaqueExponent);
        }

        /// <summary>
        /// Reading through the constructor applies the same rule of clearing the id when the opaque
        /// exponent is zero.
        /// </summary>
        public static Dimensions Read(BinaryReader reader)
        {
            var packed = reader.ReadUInt64();
            var opaque = reader.ReadUInt16();
            var opaqueExponent = reader.ReadSByte();
            return new Dimensions(packed, opaque, opaqueExponent);
        }

        public bool Equals(Dimensions other) => _packed == other._packed && _opaque == other._opaque && _opaqueExponent == other._opaqueExponent;
        public override bool Equals(object obj) => obj is Dimensions other && Equals(other);
        public override int GetHashCode() => HashCode.Combine(_packed, _opaque, _opaqueExponent);
        public static bool operator ==(Dimensions a, Dimensions b) => a.Equals(b);
        public static bool operator !=(Dimensions a, Dimensions b) => !a.Equals(b);

        /// <summary>
        /// Lists the nonzero exponents in quantity order, with the exponent omitted when it is 1:
        /// force prints as L·M·T^-2, and an empty dimension prints as 1.
        /// </summary>
        public override string ToString()
        {
            var names = new[] { "L", "M", "T", "I", "Θ", "N", "J", "rad", "sr", "bit", "¤" };
            var parts = new System.Collections.Generic.List<string>();
            for (int q = 0; q < Count; q++)
                if (this[q] != 0) parts.Add(this[q] == 1 ? names[q] : $"{names[q]}^{this[q]}");
            if (_opaqueExponent != 0) parts.Add($"#{_opaque}^{_opaqueExponent}");
            return parts.Count == 0 ? "1" : string.Join("·", parts);
        }
    }
}
