/*
 * Pairs a measure type with a value and moves it to and from binary form. Both kinds of equality
 * require the same measure type. Equals then needs equal values, while Equal compares the two
 * values within the given tolerance.
 */
using System;
using System.IO;
using Obtevia.Units;

namespace Obtevia.Quantities
{
    public readonly struct Quantity
    {
        public readonly MeasureType Type;
        public readonly QuantityValue Value;

        public Quantity(MeasureType type, QuantityValue value)
        {
            Type = type;
            Value = value;
        }

        public override bool Equals(object obj)
        {
            if (obj is Quantity other)
            {
                return Type == other.Type && Value.Equals(other.Value);
            }

            return false;
        }

        public bool Equal(in Quantity other, double tol)
        {
            return Type == other.Type && Value.Equal(in other.Value, tol);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(Type, Value);
        }

        public override string ToString()
        {
            return $"Type: {Type}, Value: {Value}";
        }

        public void SerializeBinary(BinaryWriter writer)
        {
            // The type is written as a 16-bit unsigned integer before the value. ReadBinary reads
            // the same two parts in the same order, so the writer and reader must change together.
            writer.Write((ushort)Type);
            Value.SerializeBinary(writer);
        }

        public static Quantity ReadBinary(BinaryReader reader)
        {
            MeasureType type = (MeasureType)reader.ReadUInt16();
            QuantityValue value = QuantityValue.ReadBinary(reader);
            return new Quantity(type, value);
        }
    }
}
