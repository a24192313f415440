/*
 * Computes each product's mass as its volume times a configured density, and draws products by
 * coloring their instanced breps. Calculate and Visualize both take each product's volume from
 * CalculationUtilities.GetVolume. They count the mass unless the error is Error severity or worse,
 * and check cancellation after each product so a partial total comes back. Visualize also looks up
 * the product's geometry and attaches its colored breps.
 */
using Newtonsoft.Json.Linq;
using Obtevia.CalculationBasis;
using Obtevia.MeshModel;
using Obtevia.Units;
using OblaVio.BrepVariants;
using OblaVio.QColor;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Threading.Tasks;

namespace Obtevia.Quantities
{
    public class MassCalculator : QuantityCalculator
    {
        [SuppressMessage("CodeQuality", "IDE0052:Remove unread private members", Justification = "We keep them for debugging")]
        private readonly double _density;

        public double Density => _density;

        internal static MassCalculator Create(JToken token)
        {
            return new MassCalculator(token.Value<double>("Density"));
        }

        internal static MassCalculator CreateBinary(BinaryReader reader)
        {
            // Reads only the double; the int type tag that SerializeBinary writes first has to be
            // consumed before this is called.
            return new MassCalculator(reader.ReadDouble());
        }

        internal MassCalculator(double density) => _density = density;

        public override async Task<QuantityResult> Calculate(IEnumerable<QGuid> products, Model model, ScopeFilter scopeFilter, ErrorCollection errors, Func<Task<bool>> isCanceledWithYield)
        {
            double totMass = 0.0;
            var ele2Qty = new Dictionary<QGuid, Quantity>();
            foreach (var product in products)
            {
                var (vol, error) = await CalculationUtilities.GetVolume(product, model, scopeFilter, isCanceledWithYield);
                if (error == null || error.Value.Severity < QLogLevel.Error)
                {
                    // For example, a volume of 2 with Density 7850 gives 15700 for that product.
                    var mass = vol * Density;
                    totMass += mass;
                    ele2Qty[product] = new Quantity(GetMeasureType(), mass);
                }
                // The error is recorded at any severity, with a generic mass-failure message
                // supplied when it carries none.
                if (error != null)
                    errors.AddError(error.Value.AddDefaultUserMessageIfNone(Localization.MassCalculationFailed));

                if (await isCanceledWithYield())
                    return new QuantityResult(new Quantity(GetMeasureType(), totMass), ele2Qty);
            }

            return new QuantityResult(new Quantity(GetMeasureType(), totMass), ele2Qty);
        }

        public override async Task<QuantityVisualization> Visualize(IEnumerable<QGuid> products, Model model, Color color, ScopeFilter scopeFilter, ErrorCollection errors, Func<Task<bool>> isCanceledWithYield)
        {
            var geomData = await model.GetGeometry();
            var element2Breps = new Dictionary<QGuid, IList<Brep>>();
            double totMass = 0;
            foreach (var product in products)
            {
                var (vol, error) = await CalculationUtilities.GetVolume(product, model, scopeFilter, isCanceledWithYield);
                // Only Error-or-worse results are recorded in this method; a lower-severity error
                // lets the product through without being added to errors.
                if (error != null && error.Value.Severity >= QLogLevel.Error)
                    errors.AddError(error.Value.AddDefaultUserMessageIfNone(Localization.MassCalculationFailed));
                else
                {
                    // The mass is added before the geometry lookup, so a product with no geometry
                    // still counts toward the total.
                    totMass += vol * Density;

                    await TaskYielder.Yield();

                    var geom = geomData.GetGeometry(product);
                    if (geom == null)
                    {
                        errors.AddError(new CalculationError(QLogLevel.Error, Localization.NoGeometryFound, Localization.NoGeometryFound, productGuid: product));
                        // The continue also skips the cancellation check for this product.
                        continue;
                    }

                    var basisBreps = await geom.GetInstancedBreps();
                    foreach (var brep in basisBreps)
                    {
                        brep.AddColor(color.AsInt);
                    }
                    element2Breps[product] = basisBreps;
                    // Cancellation is checked only after a product's breps are attached, and the
                    // partial map and total are returned.
                    if (await isCanceledWithYield())
                        return new QuantityVisualization(element2Breps, new Quantity(GetMeasureType(), totMass));

                }
            }
            return new QuantityVisualization(element2Breps, new Quantity(GetMeasureType(), totMass));
        }

        public override void Serialize(JObject result)
        {
            result.Add(nameof(QuantityCalculator.CalculatorType), (int)CalculatorType.Mass);
            // The JSON holds the integer calculator type and the density that Create reads back by
            // the "Density" key.
            result.Add(nameof(Density), Density);
        }

        public override void SerializeBinary(BinaryWriter writer)
        {
            writer.Write((int)CalculatorType.Mass);
            writer.Write(Density);
        }
        public override bool Equals(object obj)
            => obj is MassCalculator mc
            && _density == mc._density;

        public override int GetHashCode()
            => HashCode.Combine(_density, CalculatorType.Mass);

        public override string ToString()
            => $"Mass (density: {Density}).";

        public override MeasureType GetMeasureType() => MeasureType.Mass;


    }

}
