/*
 * Result model for quantity calculations. A group for one classification holds totals per
 * measurement code, child groups, and per-element values, each element holding its own list of
 * values. Groups are built from JSON with Create, and they are written and read in a binary layout
 * with Serialize and Read. Each reader must take fields in exactly the order its writer emits
 * them. Constructors turn null strings into empty ones, while lists may stay null. Binary reading
 * turns a zero count of totals or element values into null, but always yields a non-null children
 * list.
 */
using Obtevia.Library;
using Obtevia.Units;
using Newtonsoft.Json.Linq;
using System.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Timers;
using Obtevia.Utils;

namespace Obtevia.Quantities
{
    /// <summary>
    /// One measured total with the units offered for it, descriptive text and cost-calculation
    /// fields. Every string field is non-null after construction.
    /// </summary>
    public readonly struct TotalQuantityValue
    {
        public readonly double Value;
        public readonly List<Unit> UnitChoices;
        /// <summary>
        /// Original (localized) measureCode from measure file
        /// </summary>
        public readonly string MeasureCode;
        /// <summary>
        /// Error message from calculation, if any
        /// </summary>
        public readonly string ErrorMessage;
        public readonly string CalculatorInfo;
        public readonly string CostCalculationName;
        public readonly string CostCalculationLabel;

        public TotalQuantityValue(double value, List<Unit> unitChoices, string measureCode, string errorMessage,
            string calculatorInfo, string costCalculationName, string costCalculationLabel)
        {
            Value = value;
            UnitChoices = unitChoices;
            MeasureCode = measureCode ?? string.Empty;
            ErrorMessage = errorMessage ?? string.Empty;
            CalculatorInfo = calculatorInfo ?? string.Empty;
            CostCalculationName = costCalculationName ?? string.Empty;
            CostCalculationLabel = costCalculationLabel ?? string.Empty;
        }

        public void Serialize(BinaryWriter writer)
        {
            writer.Write(Value);
            // The count comes before the units so Read knows how many Unit records to take. A null
            // UnitChoices throws here.
            writer.Write(UnitChoices.Count);
            foreach (var unit in UnitChoices)
                unit.Serialize(writer);
            writer.Write(MeasureCode);
            writer.Write(ErrorMessage);
            writer.Write(CalculatorInfo);
            writer.Write(CostCalculationName);
            writer.Write(CostCalculationLabel);
        }

        public static TotalQuantityValue Read(BinaryReader reader)
        {
            double value = reader.ReadDouble();
            // The fields are read in the exact order Serialize wrote them, and each unit is read
            // with Unit.Read.
            int unitChoiceCount = reader.ReadInt32();
            List<Unit> unitChoices = new List<Unit>();
            for (int i = 0; i < unitChoiceCount; i++)
                unitChoices.Add(Unit.Read(reader));
            string measureCode = reader.ReadString();
            string errorMessage = reader.ReadString();
            string calculatorInfo = reader.ReadString();
            string costCalculationName = reader.ReadString();
            string costCalculationLabel = reader.ReadString();
            return new TotalQuantityValue(value, unitChoices, measureCode, errorMessage, calculatorInfo, costCalculationName,
                costCalculationLabel);
        }
    }

    public readonly struct ElementQuantityValue
    {
        public readonly double Value;
        /// <summary>
        /// Error message from calculation, if any
        /// </summary>
        public readonly string ErrorMessage;

        public ElementQuantityValue(double value, string errorMessage)
        {
            Value = value;
            // A null message becomes empty, so ElementQuantity.Serialize can always write it.
            ErrorMessage = errorMessage ?? string.Empty;
        }
    }

    public class QuantityGroup : IBinarySerializable
    {
        public readonly LibraryDataId ClassificationId;
        public readonly string Identification;
        public readonly string Name;
        public readonly List<TotalQuantityValue> TotalQuantities;
        public readonly List<QuantityGroup> Children;
        public readonly List<ElementQuantity> ElementQuantities;

        /// <summary>
        /// Children falls back to an empty list, but the totals and element lists are kept as
        /// passed, and either may be null.
        /// </summary>
        public QuantityGroup(LibraryDataId classificationId, string identification, string name, List<TotalQuantityValue> quantitiesWithUnits,
            List<QuantityGroup> children, List<ElementQuantity> elementQuantities)
        {
            ClassificationId = classificationId;
            Identification = identification ?? string.Empty;
            Name = name ?? string.Empty;
            Children = children ?? new List<QuantityGroup>();
            ElementQuantities = elementQuantities;
            TotalQuantities = quantitiesWithUnits;
        }

        public static QuantityGroup Create(JToken token)
        {
            LibraryDataId classificationId = LibraryDataId.Deserialize(token["ClassificationId"]);
            string identification = token.Value<string>("Identification");
            string name = token.Value<string>("Name");
            var quantitiesWithUnits = new List<TotalQuantityValue>();
            var quantitiesWithUnitsPerId = token.Value<JArray>("TotalQuantities");
            // A missing TotalQuantities array leaves an empty list, not null.
            if (quantitiesWithUnitsPerId is not null)
                foreach (var quantityToken in quantitiesWithUnitsPerId.AsEnumerable())
                {
                    // Unit names that do not parse become Unit.Null and are then dropped. For
                    // example, two listed names with one unknown give a single choice.
                    var unitChoices = quantityToken.Value<JArray>("UnitChoices").Select(u =>
                            Enum.TryParse<Unit>(u.Value<string>("UnitName"), out var resultUnit) ? resultUnit : Unit.Null)
                        .Where(u => !u.IsNull).ToList();
                    // The JSON form carries no cost-calculation fields, so both are set to empty
                    // strings.
                    quantitiesWithUnits.Add(new TotalQuantityValue(quantityToken.Value<double>("Value"), unitChoices,
                        quantityToken.Value<string>("MeasureCode"),
                        quantityToken.Value<string>("ErrorMessage"),
                        quantityToken.Value<string>("CalculatorInfo"),
                        "", ""));
                }
            var childrenToken = token.Value<JArray>("Children");
            // Children are parsed recursively with this same method. A missing array passes null,
            // which the constructor turns into an empty list.
            List<QuantityGroup> children = childrenToken == null ? null
                : childrenToken.Select(Create).ToList();
            var elementQuantitiesToken = token.Value<JArray>("ElementQuantities");
            List<ElementQuantity> elementQuantities = elementQuantitiesToken == null ? null
                : elementQuantitiesToken.Select(ElementQuantity.Create).ToList();
            return new QuantityGroup(classificationId, identification, name, quantitiesWithUnits, children, elementQuantities);
        }

        public void Serialize(BinaryWriter writer)
        {
            ClassificationId.Serialize(writer);
            writer.Write(Identification);
            writer.Write(Name);
            // A null list is written as count 0, just like an empty one, so Read cannot tell the
            // two apart.
            if (TotalQuantities != null)
            {
                writer.Write(TotalQuantities.Count);
                foreach (var tq in TotalQuantities)
                {
                    tq.Serialize(writer);
                }
            }
            else
            {
                // The zero count keeps the layout fixed, so Read always finds the children count
                // next.
                writer.Write(0);
            }

            if (Children != null)
            {
                writer.Write(Children.Count);
                foreach (var qg in Children)
                {
                    qg.Serialize(writer);
                }
            }
            else
            {
                writer.Write(0);
            }

            if (ElementQuantities != null)
            {
                writer.Write(ElementQuantities.Count);
                foreach (var eq in ElementQuantities)
                {
                    eq.Serialize(writer);
                }
            }
            else
            {
                writer.Write(0);
            }
        }

        public static QuantityGroup Read(BinaryReader reader)
        {
            LibraryDataId classificationId = LibraryDataId.Deserialize(reader);
            string identification = reader.ReadString();
            string name = reader.ReadString();
            int quantityCount = reader.ReadInt32();
            // A count of 0 gives null rather than an empty list, so a group written with no totals
            // comes back with TotalQuantities null.
            var totalQuantities = quantityCount > 0 ? new List<TotalQuantityValue>() : null;
            if (totalQuantities != null)
            {
                for (int i = 0; i < quantityCount; i++)
                {
                    totalQuantities.Add(TotalQuantityValue.Read(reader));
                }
            }
            int childrenCount = reader.ReadInt32();
            // Unlike the other two lists, children are always a list, empty when the count is 0.
            List<QuantityGroup> children = new List<QuantityGroup>();
            for (int i = 0; i < childrenCount; i++)
            {
                // Each child group's whole binary record is read recursively before the next
                // sibling's.
                children.Add(Read(reader));
            }
            int elementQuantitiesCount = reader.ReadInt32();
            var elementQuantities = elementQuantitiesCount > 0 ? new List<ElementQuantity>() : null;
            if (elementQuantities != null)
            {
                for (int i = 0; i < elementQuantitiesCount; i++)
                {
                    elementQuantities.Add(ElementQuantity.Read(reader));
                }
            }
            return new QuantityGroup(classificationId, identification, name, totalQuantities, children, elementQuantities);
        }
    }

    /// <summary>
    /// One product's name, id and its values, in the order the calculation appended them.
    /// </summary>
    public class ElementQuantity
    {
        public readonly string ElementName;
        public readonly QGuid ElementGUID;
        public readonly List<ElementQuantityValue> Quantities;

        public ElementQuantity(string name, QGuid guid, List<ElementQuantityValue> quantities)
        {
            ElementName = name ?? string.Empty;
            Quantities = quantities;
            ElementGUID = guid;
        }

        public static ElementQuantity Create(JToken token)
        {
            string elementName = token.Value<string>("ElementName");
            // The id is rebuilt from its text form in the JSON.
            QGuid elementGUID = new QGuid(token.Value<string>("ElementGUID"));
            List<ElementQuantityValue> quantities = null;
            var quantitiesToken = token.Value<JArray>("Quantities");
            if (quantitiesToken != null)
            {
                quantities = quantitiesToken.AsEnumerable().Select((t) =>
                    new ElementQuantityValue(t.Value<double>("Value"),
                        t.Value<string>("ErrorMessage"))).ToList();
            }

            return new ElementQuantity(elementName, elementGUID, quantities);
        }

        public void Serialize(BinaryWriter writer)
        {
            writer.Write(ElementName);
            ElementGUID.WriteTo(writer);
            // The count is written even when the list is null. Each value is then written as a
            // double followed by its message, with no separate serializer.
            writer.Write(Quantities?.Count ?? 0);
            if (Quantities == null || Quantities.Count == 0)
                return;
            foreach (var pair in Quantities)
            {
                writer.Write(pair.Value);
                writer.Write(pair.ErrorMessage);
            }
        }

        public static ElementQuantity Read(BinaryReader reader)
        {
            string name = reader.ReadString();
            var guid = QGuid.ReadFrom(reader);
            int quantitiesCount = reader.ReadInt32();
            var quantities = quantitiesCount > 0 ? new List<ElementQuantityValue>() : null;
            if (quantities != null)
            {
                for (int i = 0; i < quantitiesCount; i++)
                {
                    // C# evaluates arguments left to right, so the double is read before the
                    // string, matching the order Serialize wrote them.
                    quantities.Add(new ElementQuantityValue(reader.ReadDouble(), reader.ReadString()));
                }
            }
            return new ElementQuantity(name, guid, quantities);
        }

    }
}
