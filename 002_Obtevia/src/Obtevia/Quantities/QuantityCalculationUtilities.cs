/*
 * Computes quantities for a set of products under one classification code. Each measurement code
 * of the classification that yields a calculator is run over all the products. Each such run adds
 * one total and appends one value per product. Every run appends to each product's list, so if the
 * products are distinct, position i in an element's list matches position i in the totals. When no
 * code yields a calculator, the result is a group with no totals and empty per-product lists. A
 * calculator factory and an error helper sit alongside.
 */
using Obtevia.CalculationBasis;
using Obtevia.Library;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.PropertyTable;
using Obtevia.Quantities;
using Obtevia.Units;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Obtevia.Quantities
{
    public static class QuantityCalculationUtilities
    {
        /// <summary>
        /// Calculate quantities for all specified products (product or part).
        /// </summary>
        public static async Task<QuantityGroup> CalculateQuantityGroup(List<QGuid> products, ClassificationCode classificationCode,
            Model model, ScopeFilter scopeFilter)
        {
            // A null classification gives null rather than an empty group.
            if (classificationCode == null)
                return null;
            using var calculationScope = QLog.NamedScope(QLogArea.Calc, "QuantityCalculationUtilities.CalculateQuantityGroup");
            var properties = await model.GetPropertyTable();
            var units = await model.GetUnits();
            // Select quantities for calculation
            var measurements = CodificationUtilities.GetMeasurementCodes(classificationCode);


            // Calculate
            var totalQuantities = new List<TotalQuantityValue>();
            var quantitiesPerElement = new Dictionary<QGuid, List<ElementQuantityValue>>();
            foreach (var code in measurements)
            {
                var calculator = code.CalculatorParameters?.InstantiateCalculator();
                if (calculator != null)
                {
                    // A new collection for each code keeps one calculator's messages out of the
                    // per-product messages read for another code.
                    var errors = new ErrorCollection("");
                    // The cancellation callback always answers false, so each calculation here
                    // runs to completion.
                    var result = await calculator.Calculate(products, model, scopeFilter, errors,
                        () => Task.FromResult(false));
                    // Create units list (make sure that suggested unit is the first and the rest follows default order)
                    var essentialUnits = units.EssentialUnits(calculator.GetMeasureType());
                    // The code's own unit is used when it is set, otherwise the metric default for
                    // the calculator's measure type. Removing it before inserting it at the front
                    // keeps it from appearing twice.
                    var suggestedUnit = !code.Unit.IsNull
                        ? code.Unit
                        : UnitTable.DefaultMetricUnit(calculator.GetMeasureType());
                    essentialUnits.Remove(suggestedUnit);
                    essentialUnits.Insert(0, suggestedUnit);
                    string errorMessage = null;
                    if (!essentialUnits.Any())
                        errorMessage = "Measure unit specified by quantity does not correspond to measure definition";
                    totalQuantities.Add(new TotalQuantityValue(result.TotalQuantity.Value.ToDouble(),
                        essentialUnits, code.Description, errorMessage, calculator.ToString(),
                        code.CostCalculation.Name, code.CostCalculation.Label));
                    foreach (var prod in products)
                    {
                        // A product missing from the calculator's element results gets 0.0, so
                        // every product still gets an entry for this code.
                        double value = 0.0;
                        if (result.ElementQuantities.TryGetValue(prod, out Quantity quantity))
                            value = quantity.Value.ToDouble();
                        string message = errors.GetUnifiedErrorMessage(prod, MessageType.User);
                        // The first code creates a product's list, and later codes append to it.
                        if (quantitiesPerElement.TryGetValue(prod, out var quantityCollection))
                            quantityCollection.Add(new ElementQuantityValue(value, message));
                        else
                            quantitiesPerElement[prod] = new List<ElementQuantityValue>
                                { new ElementQuantityValue(value, message) };
                    }
                }
            }

            // Create result structure
            if (!totalQuantities.Any())
            {
                var properties2 = await model.GetPropertyTable();
                return CreateEmptyQuantityGroup(products, classificationCode, properties2);
            }

            // Element names come from the property table fetched at the start, keyed by each
            // product's id.
            var elements = quantitiesPerElement.Select(kv =>
                new ElementQuantity(properties.GetName(kv.Key), kv.Key, kv.Value)).ToList();

            return new QuantityGroup(classificationCode.Id, classificationCode.Identification, classificationCode.Name, totalQuantities,
                null, elements);
        }

        /// <summary>
        /// Builds calculators with fixed arguments: zeros for area, volume and length, and 1.0 for
        /// mass. FloorArea and any unlisted type give null.
        /// </summary>
        public static QuantityCalculator CreateTemporaryCalculator(QuantityCalculator.CalculatorType type)
        {
            return type switch
            {
                QuantityCalculator.CalculatorType.Count => new CountCalculator(),
                QuantityCalculator.CalculatorType.Area => new AreaCalculator(0.0, 0.0),
                QuantityCalculator.CalculatorType.Volume => new VolumeCalculator(0.0, 0.0),
                QuantityCalculator.CalculatorType.Mass => new MassCalculator(1.0),
                QuantityCalculator.CalculatorType.Length => new LengthCalculator(0.0),
                QuantityCalculator.CalculatorType.OpeningArea => new OpeningAreaCalculator(),
                _ => null
            };
        }

        /// <summary>
        /// Returns the same error when it already has a user message. Otherwise it returns a copy
        /// with the default user message and the severity, technical message and linked products
        /// unchanged.
        /// </summary>
        public static CalculationError AddDefaultUserMessageIfNone(this CalculationError error, string defaultUserMessage)
        {
            if (error.OptUserMessage != null)
                return error;
            return new CalculationError(error.Severity, error.TechnicalMessage, defaultUserMessage,
                error.LinkedProducts);
        }

        /// <summary>
        /// Keeps one entry per product in input order, each with an empty value list, so the result
        /// still lists every product.
        /// </summary>
        private static QuantityGroup CreateEmptyQuantityGroup(IEnumerable<QGuid> products, ClassificationCode classificationCode, PropertyTableState properties)
        {
            return new QuantityGroup(classificationCode.Id, classificationCode.Identification, classificationCode.Name,
                new List<TotalQuantityValue>(), null,
                products.Select(prod => new ElementQuantity(properties.GetName(prod), prod, new List<ElementQuantityValue>()))
                    .ToList());
        }
    }
}
