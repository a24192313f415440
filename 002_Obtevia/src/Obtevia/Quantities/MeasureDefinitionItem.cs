/*
 * Describes how a classification code is measured and stores it in two forms, a JSON object and a
 * binary stream. Both forms carry the description, the cost name and label, the optional
 * calculator parameters and the unit. The JSON form holds the unit as base-64 text of the same
 * bytes the binary form writes, so both paths depend on Unit's own binary Serialize and Read. Each
 * reader must take the fields in the order its writer puts them.
 */
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using Obtevia.Units;
using static Obtevia.Quantities.Calculators;

namespace Obtevia.Quantities
{
    /// <summary>
    /// A price line of a measure: its name and label.
    /// </summary>
    public readonly struct CostCalculationItem : IEquatable<CostCalculationItem>
    {
        public readonly string Name;
        public readonly string Label;

        public CostCalculationItem(string name, string label)
        {
            Name = name;
            Label = label;
        }

        /// <summary>
        /// Plain string equality, so two null names count as equal, while a null and an empty name
        /// do not.
        /// </summary>
        public bool Equals(CostCalculationItem other) => Name == other.Name && Label == other.Label;
        public override bool Equals(object obj) => obj is CostCalculationItem other && Equals(other);
        public override int GetHashCode() => HashCode.Combine(Name, Label);
    }

    /// <summary>
    /// How a classification code is measured: a description, the calculator and its parameters,
    /// the unit of the result and an optional cost line.
    /// </summary>
    public sealed class MeasureDefinitionItem : IEquatable<MeasureDefinitionItem>
    {
        public readonly string Description;
        public readonly CostCalculationItem CostCalculation;
        public readonly CalculatorParameters CalculatorParameters;
        public readonly Unit Unit;

        public MeasureDefinitionItem(string description, CostCalculationItem costCalculation, CalculatorParameters calculatorParameters, Unit unit)
        {
            Description = description;
            CostCalculation = costCalculation;
            CalculatorParameters = calculatorParameters;
            Unit = unit;
        }

        /// <summary>
        /// Null calculator parameters become a JSON null value, which Create reads back as no
        /// parameters.
        /// </summary>
        public JToken Serialize() => new JObject
        {
            { nameof(Description), Description },
            { "CostName", CostCalculation.Name },
            { "CostLabel", CostCalculation.Label },
            { nameof(CalculatorParameters), CalculatorParameters?.ToJson() },
            { nameof(Unit), Convert.ToBase64String(UnitBytes(Unit)) },
        };

        public static MeasureDefinitionItem Create(JToken token)
        {
            // A missing key and an explicit JSON null both yield null parameters.
            var parameters = token[nameof(CalculatorParameters)];
            var unitText = token[nameof(Unit)]?.ToString();
            return new MeasureDefinitionItem(
                token[nameof(Description)]?.ToString(),
                new CostCalculationItem(token["CostName"]?.ToString(), token["CostLabel"]?.ToString()),
                parameters == null || parameters.Type == JTokenType.Null ? null : CalculatorParameters.Create(parameters),
                string.IsNullOrEmpty(unitText) ? Unit.Null : Unit.Read(new BinaryReader(new MemoryStream(Convert.FromBase64String(unitText)))));
        }

        public void Serialize(BinaryWriter writer)
        {
            // Null strings are written as empty, so after a binary round trip they come back as ""
            // rather than null.
            writer.Write(Description ?? string.Empty);
            writer.Write(CostCalculation.Name ?? string.Empty);
            writer.Write(CostCalculation.Label ?? string.Empty);
            // This flag tells Create(BinaryReader) whether a parameter block follows; without it
            // the reader could not tell where the unit starts.
            writer.Write(CalculatorParameters != null);
            CalculatorParameters?.WriteBinary(writer);
            Unit.Serialize(writer);
        }

        public static MeasureDefinitionItem Create(BinaryReader reader)
        {
            var description = reader.ReadString();
            var cost = new CostCalculationItem(reader.ReadString(), reader.ReadString());
            var parameters = reader.ReadBoolean() ? CalculatorParameters.Create(reader) : null;
            var unit = Unit.Read(reader);
            return new MeasureDefinitionItem(description, cost, parameters, unit);
        }

        private static byte[] UnitBytes(Unit unit)
        {
            // The inner using closes the writer, flushing it, before the bytes are copied; ToArray
            // still works on a closed MemoryStream.
            using var stream = new MemoryStream();
            using (var writer = new BinaryWriter(stream))
                unit.Serialize(writer);
            return stream.ToArray();
        }

        /// <summary>
        /// The static Equals treats two null parameter sets as equal and calls the instance Equals
        /// otherwise.
        /// </summary>
        public bool Equals(MeasureDefinitionItem other)
            => other != null && Description == other.Description && CostCalculation.Equals(other.CostCalculation)
               && Equals(CalculatorParameters, other.CalculatorParameters) && Unit == other.Unit;
        public override bool Equals(object obj) => obj is MeasureDefinitionItem other && Equals(other);
        public override int GetHashCode() => HashCode.Combine(Description, CostCalculation, CalculatorParameters, Unit);
    }
}
