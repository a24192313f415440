/*
 * Computes opening area for a set of products, either as numbers (Calculate) or as colored
 * geometry plus a total (Visualize). Both loop over the products and call
 * GetOpeningAreaContribution, which fetches an opening boundary representation and a scale factor
 * from the model geometry's OneMeter. The face area is computed lazily and converted by the square
 * of that scale. Cancellation is polled once per product, and the partial results gathered so far
 * are returned. The calculator holds no settings, so serialization writes only its type code and
 * every instance compares equal.
 */
using Newtonsoft.Json.Linq;
using Obtevia;
using Obtevia.CalculationBasis;
using Obtevia.MeshModel;
using Obtevia.Units;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Obtevia.Quantities
{
    public class OpeningAreaCalculator : QuantityCalculator
    {
        /// <summary>
        /// The token is not read, because there is nothing to restore and every instance is
        /// interchangeable.
        /// </summary>
        internal static OpeningAreaCalculator Create(JToken token)
        {
            return new OpeningAreaCalculator();
        }

        /// <summary>
        /// Nothing is read from the reader, for the same reason as Create.
        /// </summary>
        internal static OpeningAreaCalculator CreateBinary(BinaryReader reader)
        {
            return new OpeningAreaCalculator();
        }

        public override async Task<QuantityResult> Calculate(IEnumerable<QGuid> products, Model model, ScopeFilter scopeFilter, ErrorCollection errors, Func<Task<bool>> isCanceledWithYield)
        {
            await TaskYielder.Yield(false);

            var totArea = 0d;
            var elementQuantities = new Dictionary<QGuid, Quantity>();

            foreach (var product in products)
            {
                var (area, error) = await GetArea(model, scopeFilter, product, isCanceledWithYield);
                // An error below NoOutput severity still records a quantity for the product.
                // Because GetArea returns 0 whenever an error exists, such a product adds 0 to the
                // total and gets a zero-area entry, while its error is still reported below.
                if (error == null || error.Value.Severity < QLogLevel.NoOutput)
                {
                    totArea += area;
                    elementQuantities[product] = new Quantity(GetMeasureType(), (QuantityValue)area);
                }

                if (error != null)
                {
                    errors.AddError(QuantityCalculationUtilities.AddDefaultUserMessageIfNone(error.Value, Localization.OpeningAreaCalculationFailed));
                }

                // Checked after each product, so a cancel returns the total and per-element
                // quantities accumulated up to and including this product.
                if (await isCanceledWithYield())
                {
                    return new QuantityResult(new Quantity(GetMeasureType(), (QuantityValue)totArea), elementQuantities);
                }
            }

            return new QuantityResult(new Quantity(GetMeasureType(), (QuantityValue)totArea), elementQuantities);
        }

        public override async Task<QuantityVisualization> Visualize(IEnumerable<QGuid> products, Model model, Color color, ScopeFilter scopeFilter, ErrorCollection errors, Func<Task<bool>> isCanceledWithYield)
        {
            var brepsPerElement = new Dictionary<QGuid, IList<OblaVio.BrepVariants.Brep>>();
            var totArea = 0d;

            foreach (var product in products)
            {
                var (optContribution, error) = await GetOpeningAreaContribution(model, product, scopeFilter, isCanceledWithYield);
                // The cancel check happens before the result is used, so a product fetched just
                // before cancellation is neither drawn nor counted.
                if (await isCanceledWithYield())
                    return new QuantityVisualization(brepsPerElement, new Quantity(GetMeasureType(), (QuantityValue)totArea));

                // A contribution that came with a low-severity error is still drawn and counted.
                // Only a missing contribution or a NoOutput-or-worse error is reported instead.
                if (optContribution == null || (error != null && error.Value.Severity >= QLogLevel.NoOutput))
                {
                    errors.AddError(QuantityCalculationUtilities.AddDefaultUserMessageIfNone(error.Value, Localization.OpeningAreaCalculationFailed));
                }
                else
                {
                    totArea += GetArea(optContribution.Value);

                    // The color is added to the brep before it is stored, so the returned geometry
                    // already carries it.
                    OblaVio.QColor.ColorExtensions.AddColor(optContribution.Value.OpeningBrep, color.AsInt);
                    brepsPerElement[product] = new List<OblaVio.BrepVariants.Brep> { optContribution.Value.OpeningBrep };

                    if (await isCanceledWithYield())
                        return new QuantityVisualization(brepsPerElement, new Quantity(GetMeasureType(), (QuantityValue)totArea));
                }
            }

            return new QuantityVisualization(brepsPerElement,new Quantity(GetMeasureType(), (QuantityValue)totArea));
        }

        public override void Serialize(JObject result)
        {
            result.Add("CalculatorType", (int)CalculatorType.OpeningArea);
        }

        public override void SerializeBinary(BinaryWriter writer)
        {
            writer.Write((int)CalculatorType.OpeningArea);
        }

        /// <summary>
        /// Any two instances are equal, which matches GetHashCode returning the same constant for
        /// all of them.
        /// </summary>
        public override bool Equals(object? obj)
        {
            return obj is OpeningAreaCalculator;
        }

        public override int GetHashCode()
        {
            return (int)CalculatorType.OpeningArea;
        }

        public override string ToString()
        {
            return "Opening area.";
        }

        public override MeasureType GetMeasureType()
        {
            return MeasureType.Area;
        }

        #region Private functions

        /// <summary>
        /// Unlike Visualize, any error here yields an area of 0, whatever its severity.
        /// </summary>
        private static async Task<(double, CalculationError?)> GetArea(Model context, ScopeFilter scopeFilter, QGuid product, Func<Task<bool>> isCanceledWithYield)
        {
            var (optContribution, error) = await GetOpeningAreaContribution(context, product, scopeFilter, isCanceledWithYield);

            if (optContribution == null || error != null)
            {
                return (0, error);
            }

            return (GetArea(optContribution.Value), null);
        }

        private static double GetArea(OpeningAreaContribution contribution)
        {
            // Scale is 1 / OneMeter and area is two-dimensional, so it is applied twice. Example:
            // with OneMeter = 1000, scale = 0.001, and a face area of 2,000,000 becomes 2,000,000
            // × 0.000001 = 2.
            return contribution.Area.Value * contribution.Scale * contribution.Scale;
        }

        private static async Task<(OpeningAreaContribution?, CalculationError?)> GetOpeningAreaContribution(Model context, QGuid product, ScopeFilter scopeFilter, Func<Task<bool>> isCanceledWithYield)
        {
            var (optBrep, error) = await CalculationBasis.OpeningAreaCalculation.GetOpeningBrep(context, product, scopeFilter, isCanceledWithYield, true);

            if (error != null || optBrep == null)
            {
                return (null, error);
            }

            await TaskYielder.Yield(false);

            // The model geometry is awaited once per product to read OneMeter.
            var gc = await context.GetGeometry();
            var oneMeter = gc.OneMeter;
            var scale = 1 / oneMeter;

            return (new OpeningAreaContribution(optBrep.Value, scale), null);
        }
        #endregion

        private readonly struct OpeningAreaContribution
        {
            public readonly OblaVio.BrepVariants.Brep OpeningBrep;

            public readonly Lazy<double> Area;

            public readonly double Scale;

            public OpeningAreaContribution(OblaVio.BrepVariants.Brep openingBrep, double scale)
            {
                OpeningBrep = openingBrep;
                Scale = scale;
                // Lazy defers the face-area computation until Area.Value is first read. Lazy is a
                // reference type, so copies of this struct share one cached result.
                Area = new Lazy<double>(() => GeometryOperations.OpeningAreaGeometryCalculation.CalculateFacesArea(openingBrep));
            }
        }
    }
}
