/*
 * Counts products as a quantity: each product contributes one unit and the total is the number of
 * products, while visualization colors each product's instanced geometry. Both factory methods
 * ignore their input and return a fresh calculator, and serialization writes only the type tag, so
 * all instances compare equal.
 */
using Newtonsoft.Json.Linq;
using OblaVio;
using OblaVio.QColor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.IO;
using OblaVio.BrepVariants;
using Obtevia.Units;

namespace Obtevia.Quantities
{
    public class CountCalculator : QuantityCalculator
    {
        internal static CountCalculator Create(JToken token) => new CountCalculator();

        internal static CountCalculator CreateBinary(BinaryReader reader) => new CountCalculator();

        public override async Task<QuantityResult> Calculate(
            IEnumerable<QGuid> products,
            Model model,
            ScopeFilter scopeFilter,
            Obtevia.CalculationBasis.ErrorCollection errors,
            Func<Task<bool>> isCanceledWithYield)
        {
            // Each product maps to a quantity of 1, so three guids give three entries of 1 and a
            // total of 3; ToDictionary throws on a duplicate guid.
            var perElement = products.ToDictionary(guid => guid, id => new Quantity(GetMeasureType(), 1));
            return new QuantityResult(new Quantity(this.GetMeasureType(), new QuantityValue(products.Count())), perElement);
        }

        public override async Task<QuantityVisualization> Visualize(
            IEnumerable<QGuid> products,
            Model model,
            MeshModel.Color color,
            ScopeFilter scopeFilter,
            Obtevia.CalculationBasis.ErrorCollection errors,
            Func<Task<bool>> isCanceledWithYield)
        {
            var geomData = await model.GetGeometry();
            Dictionary<QGuid, IList<Brep>> brepsPerElement = new Dictionary<QGuid, IList<Brep>>();
            // The count includes products later skipped for missing geometry or left unvisited
            // after cancellation.
            var count = new QuantityValue(products.Count());
            foreach (var product in products)
            {
                var geom = geomData.GetGeometry(product);
                if (geom == null)
                {
                    // A product without geometry is logged and left out of the returned map
                    // instead of stopping the visualization.
                    errors.AddError(new Obtevia.CalculationBasis.CalculationError(QLogLevel.Error, Localization.NoGeometryFound, Localization.NoGeometryFound, product));
                    continue;
                }
                IList<Brep> breps = await geom.GetInstancedBreps();
                foreach (Brep brep in breps)
                {
                    brep.AddColor(color.AsInt);
                }
                brepsPerElement[product] = breps;    
                // On cancellation the breps gathered so far are returned, still paired with the
                // full product count.
                if (await isCanceledWithYield())
                {
                    return new QuantityVisualization(brepsPerElement, new Quantity(GetMeasureType(), count));
                } 
            }

            return new QuantityVisualization(brepsPerElement, new Quantity(GetMeasureType(), count));
        }

        public override void Serialize(JObject result)
        {
            // Only the integer type tag is stored, because the calculator has no other state to
            // restore.
            result.Add($"{nameof(CalculatorType)}", (int)CalculatorType.Count);
        }

        public override void SerializeBinary(BinaryWriter writer)
        {
            writer.Write((int)CalculatorType.Count);
        }

        public override bool Equals(object obj) => obj is CountCalculator;

        /// <summary>
        /// A constant hash stays consistent with Equals, which treats every CountCalculator as
        /// equal.
        /// </summary>
        public override int GetHashCode() => 0;

        public override string ToString()
        {
            return CalculatorType.Count.ToString();
        }
        public override MeasureType GetMeasureType()
        {
            return MeasureType.Count;
        }
    }
}
