/*
 * Computes each product's axis length in meters and draws the axes as thin swept tubes, raising
 * each product's length to a configurable minimum. Calculate and Visualize both walk the products
 * and get at most one length contribution per product. That contribution is a common axis built
 * from cached axis information, or an approximate axis from a single labeled brep when that lookup
 * fails. The curve is measured in model units and scaled by the inverse of the model's meter size.
 * Errors below Error severity still let the length count, and cancellation is polled after each
 * product so that a partial total comes back.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Newtonsoft.Json.Linq;
using Obtevia.CalculationBasis;
using Obtevia.GeometryOperations;
using Obtevia.MeshModel;
using Obtevia.Units;
using OblaVio;
using OblaVio.BrepVariants;
using OblaVio.MathUtilities;
using OblaVio.Profiles;
using OblaVio.QColor;
using OblaVio.Sweeping;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Obtevia.Quantities
{
    public class LengthCalculator : QuantityCalculator
    {
        [SuppressMessage("CodeQuality", "IDE0052:Remove unread private members", Justification = "We keep them for debugging")]
        private readonly double _minimalLength;

        public double MinimalLength => _minimalLength;

        internal static LengthCalculator Create(JToken token)
        {
            // Reads back the MinimalLength property written by Serialize; the CalculatorType entry
            // written beside it is not consulted here.
            return new LengthCalculator(token.Value<double>("MinimalLength"));
        }

        internal static LengthCalculator CreateBinary(BinaryReader reader)
        {
            // Reads only the double, while SerializeBinary writes an int type tag first, so that
            // tag has to be consumed before this is called.
            return new LengthCalculator(reader.ReadDouble());
        }

        internal LengthCalculator(double minimalLength) => _minimalLength = minimalLength;

        public override async Task<QuantityResult> Calculate(IEnumerable<QGuid> products, Model model, ScopeFilter scopeFilter, ErrorCollection errors, Func<Task<bool>> isCanceledWithYield)
        {
            await TaskYielder.Yield();
            double totLength = 0;
            var ele2Qty = new Dictionary<QGuid, Quantity>();
            foreach (var product in products)
            {
                // GetLength returns 0 together with any error, so a failing product still reaches
                // the clamp below.
                var (length, error) = await GetLength(model, product, scopeFilter, isCanceledWithYield);

                // Lengths below the minimum, compared with a 1e-10 tolerance, are raised to it;
                // with MinimalLength 0.5 a measured 0.3 becomes 0.5.
                if (DoubleCompare.Less(length, MinimalLength, 1e-10))
                    length = MinimalLength;

                // Only errors below Error severity let the length count; an Error-level product
                // gets no ele2Qty entry and adds nothing to the total.
                if (error == null || error.Value.Severity < QLogLevel.Error)
                {
                    totLength += length;

                    ele2Qty[product] = new Quantity(GetMeasureType(), length);
                }

                if (error != null)
                    errors.AddError(error.Value.AddDefaultUserMessageIfNone(Localization.LengthCalculationFailed));

                // On cancellation the total so far is returned with only the products already
                // processed.
                if (await isCanceledWithYield())
                    return new QuantityResult(new Quantity(GetMeasureType(), totLength), ele2Qty);
            }

            return new QuantityResult(new Quantity(GetMeasureType(), totLength), ele2Qty);
        }



        public async override Task<QuantityVisualization> Visualize(IEnumerable<QGuid> products, Model model, Color color, ScopeFilter scopeFilter, ErrorCollection errors, Func<Task<bool>> isCanceledWithYield)
        {
            await TaskYielder.Yield();
            var element2Breps = new Dictionary<QGuid, IList<Brep>>();
            double totLength = 0;
            foreach (var product in products)
            {
                var (breps, length, error) = await GetAll(model, product, scopeFilter, isCanceledWithYield);
                if (error != null)
                    errors.AddError(error.Value);

                if (DoubleCompare.Less(length, MinimalLength, 1e-10))
                    length = MinimalLength;

                if (error == null || error.Value.Severity < QLogLevel.Error)
                {
                    totLength += length;
                    // A product with no tubes is left out of element2Breps, but its length still
                    // counts toward the total.
                    if (breps.Any())
                    {
                        foreach (var brep in breps)
                        {
                            brep.AddColor(color.AsInt);
                        }
                        element2Breps[product] = breps;
                    }
                }
                if (error != null)
                    errors.AddError(error.Value.AddDefaultUserMessageIfNone(Localization.LengthCalculationFailed));

                if (await isCanceledWithYield())
                    return new QuantityVisualization(element2Breps, new Quantity(GetMeasureType(), totLength));
            }
            return new QuantityVisualization(element2Breps, new Quantity(GetMeasureType(), totLength));
        }

        public override void Serialize(JObject result)
        {
            // The JSON holds the integer calculator type and the MinimalLength value that Create
            // reads back.
            result.Add(nameof(QuantityCalculator.CalculatorType), (int)CalculatorType.Length);
            result.Add(nameof(MinimalLength), MinimalLength);
        }
        public override void SerializeBinary(BinaryWriter writer)
        {
            // The type tag precedes the double, the order in which a reader must consume them.
            writer.Write((int)CalculatorType.Length);
            writer.Write(MinimalLength);
        }

        public override bool Equals(object obj)
            => obj is LengthCalculator lComp
            && _minimalLength == lComp._minimalLength;

        public override int GetHashCode()
            => HashCode.Combine(_minimalLength, CalculatorType.Length);

        public override string ToString()
            => _minimalLength == 0
            ? "Axis length."
            : $"Axis length. Minimum length of element is {MinimalLength} m.";

        public override MeasureType GetMeasureType() => MeasureType.Length;

        private static async Task<(double, CalculationError?)> GetLength(Model model, QGuid product, ScopeFilter scopeFilter, Func<Task<bool>> isCanceledWithYield)
        {
            // Any contribution error gives length 0 plus that error; otherwise the scaled lengths
            // of all contributions are summed.
            var (contributions, error) = await GetLengthContributions(model, product, scopeFilter, isCanceledWithYield);
            if (error != null)
                return (0, error);

            double length = 0;
            foreach (var contribution in contributions)
            {
                length += GetLength(contribution);
            }

            return (length, null);
        }

        private static async Task<(IList<Brep>, double, CalculationError?)> GetAll(Model context, QGuid product, ScopeFilter scopeFilter, Func<Task<bool>> isCanceledWithYield)
        {
            var (contributions, error) = await GetLengthContributions(context, product, scopeFilter, isCanceledWithYield);
            if (error != null)
                return (new List<Brep>(), 0, error);

            // Cancellation right after the contributions are fetched returns no tubes and a zero
            // length.
            if (await isCanceledWithYield())
                return (new List<Brep>(), 0, error);

            var geometryTable = await context.GetGeometry();
            // The tube profile is a circle sized at one hundredth of the model's meter, so it is 1
            // cm in any model scale.
            var circleProfile = ProfileCreation.CreateCircle(0.01 * geometryTable.OneMeter);

            var axisTubes = new List<Brep>();
            double length = 0;
            foreach (var contribution in contributions)
            {
                length += GetLength(contribution);

                var contributionAxis = contributions.Select(c => c.Axis).ToList();
                foreach (var ca in contributionAxis)
                {
                    // The tangent at the start of the axis gives an orthogonal direction relative
                    // to global Z, which orients the circular profile during the sweep.
                    ca.Evaluate1st(ca.NaturalInterval.Min, true, out var start, out var dStart);
                    dStart.MakeUnitOrthoVectors(IwVector3d.UnitZ, out var _, out var yDir, out var _);
                    var result = Curve3DSweeping.SweepAlong3DCurve(circleProfile, ca, yDir, false, contribution.BrepTolerance);
                    // A failed sweep leaves that axis without a tube, while the length already
                    // added for its contribution still counts.
                    if (result == null)
                        CalculationError.Merge(error, new CalculationError(QLogLevel.Error, "Could not sweep tube from axis", productGuid: product));
                    else
                        axisTubes.Add(result);

                    if (await isCanceledWithYield())
                        return (axisTubes, length, error);
                }

                if (await isCanceledWithYield())
                    return (axisTubes, length, error);
            }

            return (axisTubes, length, error);
        }

        private static async Task<(List<LengthContribution>, CalculationError? error)> GetLengthContributions(Model context, QGuid product, ScopeFilter scopeFilter, Func<Task<bool>> isCanceledWithYield)
        {
            var contributions = new List<LengthContribution>();
            // When cancelled, the empty list and null error make GetLength return 0 without an
            // error, so Calculate counts that product at MinimalLength before it stops.
            if (await isCanceledWithYield())
                return (contributions, null);

            var geoMetaData = await context.GetGeometryMetaData();
            // This is only valid as we now support only 1 axis per product
            var axisFromMetaData = geoMetaData.GetAxisCurves(product) is { Count: 1 } curves ? curves[0] : null;

            if (await isCanceledWithYield())
                return (contributions, null);

            var oneMeter = (await context.GetGeometry()).OneMeter;
            // The scale turns model units into meters: with OneMeter 1000, an axis measuring 2500
            // model units yields 2.5.
            var (lengthContribution, error) = await GetLengthContribution(product, axisFromMetaData, 1 / oneMeter, context, await context.GetGeometryCache(), scopeFilter);
            if (lengthContribution != null)
                contributions.Add(lengthContribution.Value);

            if (await isCanceledWithYield())
                return (contributions, null);

            return (contributions, error);
        }

        private static async Task<(LengthContribution?, CalculationError? error)> GetLengthContribution(QGuid product, IwCurve? axisFromMetaData, double scale, Model model, GeometryCache cache, ScopeFilter scopeFilter)
        {
            // The same cutAxis flag goes both to the axes cache and to the approximate-axis
            // fallback.
            bool cutAxis = true;

            var (axesInfos, error) = await cache.GetAxesInfos(product, model, cutAxis, scopeFilter, null, null);
            var labeledBreps = await CalculationUtilities.GetLabeledBreps(product, true, model, scopeFilter);

            // Missing axis info or any cache error falls back to approximating the axis from the
            // product's breps, and the cache error itself is dropped.
            if (axesInfos == null || error != null)
                return await ApproximateLength(labeledBreps, scale, cutAxis, product);

            var curve = AxesInfoUtilities.CalcCommonAxis(axesInfos, labeledBreps);
            if (curve == null)
                return (null, new CalculationError(QLogLevel.Error, "Could not calculate common axis.", productGuid: product));

            // The tolerance comes from the axis information and is later used to measure the
            // curve.
            return (new LengthContribution(axesInfos.Tolerance, curve, scale), null);
        }

        private static async Task<(LengthContribution?, CalculationError? error)> ApproximateLength(List<LabeledBrep> labeledBreps, double scale, bool cutAxis, QGuid guid)
        {
            // The fallback handles only products made of exactly one labeled brep.
            if (labeledBreps.Count != 1)
                return (null, new CalculationError(QLogLevel.Error, "Aggregate entities are not supported", productGuid: guid));

            var brep = labeledBreps[0].Brep;
            var curve = AxisDetection.GetApproximateAxis(brep, cutAxis);
            // The approximate axis is computed on the brep and then moved by that labeled brep's
            // transformation into model placement.
            curve = labeledBreps[0].Transformation.GetTransformedCurve(curve);
            if (curve == null)
                return (null, new CalculationError(QLogLevel.Error, "Could not calulate approximate axis", productGuid: guid));

            return (new LengthContribution(brep.GetTolerance(), curve, scale), null);
        }

        private static double GetLength(in LengthContribution contribution)
        {
            // The length is measured over the curve's full natural interval to within the brep
            // tolerance, in model units, and then scaled.
            contribution.Axis.Length(contribution.Axis.NaturalInterval, contribution.BrepTolerance, out var length);
            return length * contribution.Scale;
        }

        /// <summary>
        /// Pairs an axis curve with the tolerance used to measure it and the factor that turns its
        /// model-unit length into meters.
        /// </summary>
        private struct LengthContribution
        {
            public readonly double BrepTolerance;
            public readonly IwCurve Axis;
            public readonly double Scale;

            public LengthContribution(double brepTolerance, IwCurve axis, double scale)
            {
                BrepTolerance = brepTolerance;
                Axis = axis;
                Scale = scale;
            }
        }
    }
}
