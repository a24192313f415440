using System;
using System.Collections.Generic;
using System.IO;
using OblaVio.BrepVariants;

namespace Obtevia.Quantities
{
    /// <summary>
    /// The number of a quantity, in the SI unit of its measure.
    /// </summary>
    public readonly struct QuantityValue : IEquatable<QuantityValue>
    {
        private readonly double _value;

        public QuantityValue(double value)
        {
            _value = value;
        }

        public static implicit operator QuantityValue(double value) => new QuantityValue(value);

        public double ToDouble() => _value;

        public bool Equal(in QuantityValue other, double tolerance) => Math.Abs(_value - other._value) <= tolerance;

        public bool Equals(QuantityValue other) => _value.Equals(other._value);
        public override bool Equals(object obj) => obj is QuantityValue other && Equals(other);
        public override int GetHashCode() => _value.GetHashCode();
        public override string ToString() => _value.ToString(System.Globalization.CultureInfo.InvariantCulture);

        public void SerializeBinary(BinaryWriter writer) => writer.Write(_value);

        public static QuantityValue ReadBinary(BinaryReader reader) => new QuantityValue(reader.ReadDouble());
    }

    /// <summary>
    /// A calculated quantity: the total over the products and the share of each product.
    /// </summary>
    public class QuantityResult
    {
        public readonly Quantity TotalQuantity;
        public readonly Dictionary<QGuid, Quantity> ElementQuantities;

        public QuantityResult(Quantity totalQuantity, Dictionary<QGuid, Quantity> elementQuantities)
        {
            TotalQuantity = totalQuantity;
            ElementQuantities = elementQuantities;
        }
    }

    /// <summary>
    /// The breps that show what a quantity measured, per product, with the total.
    /// </summary>
    public class QuantityVisualization
    {
        public readonly Dictionary<QGuid, IList<Brep>> BrepsPerElement;
        public readonly Quantity TotalQuantity;

        public QuantityVisualization(Dictionary<QGuid, IList<Brep>> brepsPerElement, Quantity totalQuantity)
        {
            BrepsPerElement = brepsPerElement;
            TotalQuantity = totalQuantity;
        }
    }
}
