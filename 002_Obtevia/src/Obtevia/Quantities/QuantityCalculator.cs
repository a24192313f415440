/*
 * Base type for quantity calculators: each reports a measure type, calculates or visualizes
 * quantities for products, and serializes itself to JSON or binary. The static factories read the
 * calculator type first and hand the rest of the input to the matching subclass's reader. A type
 * with no case, FloorArea included, gives null.
 */
using Obtevia.CalculationBasis;
using Obtevia.MeshModel;
using Obtevia.Units;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.IO;

namespace Obtevia.Quantities
{
    public abstract class QuantityCalculator
    {
        /// <summary>
        /// Calculator identifiers aka OIKType values that get serialized as values.
        /// Important to keep the items in the same order, but can add items at the end.
        /// </summary>
        public enum CalculatorType
        {
            /// <summary>
            /// Each member's stored value is its position: Count is 0, Area is 1, and OpeningArea
            /// is 5.
            /// </summary>
            Count,
            Area,
            Volume,
            Mass,
            Length,
            OpeningArea,
            FloorArea
        }

        public abstract MeasureType GetMeasureType();

        /// <summary>
        /// Calculate quantities for a given list of products (parts).
        /// Cancellable, use isCanceledWithYield to check for cancellation.
        /// </summary>
        public abstract Task<QuantityResult> Calculate(IEnumerable<QGuid> products, Model model, ScopeFilter scopeFilter,
            ErrorCollection errors, Func<Task<bool>> isCanceledWithYield);

        public abstract Task<QuantityVisualization> Visualize(IEnumerable<QGuid> products, Model model, Color color,
            ScopeFilter scopeFilter, ErrorCollection errors, Func<Task<bool>> isCanceledWithYield);

        public abstract void Serialize(JObject result);

        public abstract void SerializeBinary(BinaryWriter writer);

        public static QuantityCalculator Create(JToken token)
        {
            // The type is parsed from the token's text, so "2" becomes Volume. A missing key or
            // non-numeric text makes this throw before any dispatch.
            var type = (CalculatorType)int.Parse(token["CalculatorType"].ToString());
            return type switch
            {
                CalculatorType.Count => CountCalculator.Create(token),
                CalculatorType.Area => AreaCalculator.Create(token),
                CalculatorType.Volume => VolumeCalculator.Create(token),
                CalculatorType.Mass => MassCalculator.Create(token),
                CalculatorType.Length => LengthCalculator.Create(token),
                CalculatorType.OpeningArea => OpeningAreaCalculator.Create(token),
                _ => null
            };
        }

        public static QuantityCalculator CreateBinary(BinaryReader reader)
        {
            // A 32-bit type tag comes first, and the subclass reader consumes the remaining
            // fields. On a null result, nothing after the tag has been read.
            var type = (CalculatorType)reader.ReadInt32();
            return type switch
            {
                CalculatorType.Count => CountCalculator.CreateBinary(reader),
                CalculatorType.Area => AreaCalculator.CreateBinary(reader),
                CalculatorType.Volume => VolumeCalculator.CreateBinary(reader),
                CalculatorType.Mass => MassCalculator.CreateBinary(reader),
                CalculatorType.Length => LengthCalculator.CreateBinary(reader),
                CalculatorType.OpeningArea => OpeningAreaCalculator.CreateBinary(reader),
                _ => null
            };
        }

        /// <summary>
        /// Every subclass must supply text. CalculateQuantityGroup stores it as each total's
        /// calculator info.
        /// </summary>
        public abstract override string ToString();

    }
}
