/*
 * Computes an area quantity for each building product and a total, and also builds colored surface
 * breps for visualization. Calculate and Visualize loop over the products and call GetArea or
 * GetAll, and both of those get AreaContribution values from GetAreaContributions. There a
 * product's geometry becomes either a mid surface between its opposing and reference lead faces
 * or, when it has no lead surfaces, a projection; ProcessIntersectingContributions then merges
 * contributions that overlap. Each contribution is measured in model units and multiplied by the
 * square of its scale to give square meters, and each element is raised to at least MinimalArea.
 * The intersection-graph route for mid surfaces keeps per-call state in instance fields (the lead
 * face lists and a surface-to-face map), so its helpers only work after
 * GetAreaContributionByLeadSurfacesIG has set the lead faces for the current brep.
 */
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;
using Teltazo.SolidsSharp.Surface;
using Newtonsoft.Json.Linq;
using Obtevia.CalculationBasis;
using Obtevia.FloodFill;
using Obtevia.Graph;
using Obtevia.GeometryOperations;
using static Obtevia.MicroIfc.RelationTable;
using Obtevia.MeshModel;
using Obtevia.Units;
using Obtevia.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using OblaVio.BrepAnalysis;
using OblaVio.BrepValidation;
using OblaVio.BrepVariants;
using OblaVio.Booleans.IntersectionGraph;
using OblaVio.Creation;
using OblaVio.MathUtilities;
using OblaVio.QColor;
using OblaVio.SurfaceAnalysis;
using OblaVio.SurfaceExtensions;
using OblaVio.Transformations;
using OblaVio.Graph;

namespace Obtevia.Quantities
{
    /// <summary>
    /// Configured by only two thresholds in square meters; Equals, GetHashCode and both serializers
    /// use exactly these two values, so they are the whole persisted state of a calculator.
    /// </summary>
    public class AreaCalculator : QuantityCalculator
    {
        /// <summary>
        /// Opening size threshold in square meters. At zero, mid surfaces are used as they are;
        /// otherwise patches for smaller openings and bridge patches are added to the measured
        /// area, which ToString describes as subtracting only openings above this size.
        /// </summary>
        private readonly double _minimalOpeningArea;
        /// <summary>
        /// Lower bound in square meters, applied to each element's area in Calculate and Visualize
        /// after the area is computed.
        /// </summary>
        private readonly double _minimalArea;
        public double MinimalOpeningArea {
            get { return _minimalOpeningArea; }
        }
        public double MinimalArea {
            get { return _minimalArea; }
        }

        /// <summary>
        /// Reads the two thresholds from the properties of the same names that Serialize writes.
        /// </summary>
        internal static AreaCalculator Create(JToken token)
        {
            double minimalOpeningArea = token.Value<double>("MinimalOpeningArea");
            double minimalArea = token.Value<double>("MinimalArea");

            return new AreaCalculator(minimalOpeningArea, minimalArea);
        }
        /// <summary>
        /// Reads the two doubles in the order SerializeBinary writes them after its leading integer
        /// tag; it does not read that tag, so the reader must already be past it.
        /// </summary>
        internal static AreaCalculator CreateBinary(BinaryReader reader)
        {
            double minimalOpeningArea = reader.ReadDouble();
            double minimalArea = reader.ReadDouble();
            return new AreaCalculator(minimalOpeningArea, minimalArea);
        }
        public AreaCalculator(double minimalOpeningArea, double minimalArea) {
            _minimalOpeningArea = minimalOpeningArea;
            _minimalArea = minimalArea;
        }

        /// <summary>
        /// Sums per-element areas over the products in enumeration order. An element whose error
        /// reaches NoOutput is left out of both the total and the per-element map, but its error is
        /// still recorded.
        /// </summary>
        public override async Task<QuantityResult> Calculate(IEnumerable<QGuid> products, Model model, ScopeFilter scopeFilter, ErrorCollection errors, Func<Task<bool>> isCanceledWithYield)
        {
            double totArea = 0;
            var elementQuantities = new Dictionary<QGuid, Quantity>();
            foreach (QGuid product in products)
            {
                var calculationResult = await GetArea(model, product, scopeFilter, isCanceledWithYield);
                // Example: with MinimalArea 0.5, a computed 0.2 m² becomes 0.5 m². A failed
                // element whose area came back as 0 is raised too, but the severity test below
                // then excludes it.
                double area = calculationResult.area; if (DoubleCompare.Less(area, MinimalArea)) { area = MinimalArea; }
                var calculationError = calculationResult.error;
                if (calculationError == null || calculationError.Value.Severity < QLogLevel.NoOutput)
                {
                    totArea += area;
                    elementQuantities[product] = new Quantity(GetMeasureType(), (QuantityValue)area);
                }
                // Every error is reported, with a default user message added when it has none,
                // whether or not the element was counted.
                if (calculationError.HasValue) errors.AddError(QuantityCalculationUtilities.AddDefaultUserMessageIfNone(calculationError.Value, Localization.AreaCalculationFailed));
                // Cancellation is polled after each product; on cancel, the partial total and the
                // map gathered so far are returned as a normal result.
                if (await isCanceledWithYield())
                    return new QuantityResult(new Quantity(GetMeasureType(), (QuantityValue)totArea), elementQuantities);
            }

            return new QuantityResult(new Quantity(GetMeasureType(), (QuantityValue)totArea), elementQuantities);
        }

        /// <summary>
        /// Mirrors Calculate, but also collects each element's surface breps in world coordinates,
        /// tagged with the given color, so the shown total matches the calculated quantity.
        /// </summary>
        public override async Task<QuantityVisualization> Visualize(IEnumerable<QGuid> products, Model model, Color color, ScopeFilter scopeFilter, ErrorCollection errors,
            Func<Task<bool>> isCanceledWithYield)
        {
            var brepsPerElement = new Dictionary<QGuid, IList<Brep>>();
            var totArea = 0.0;
            foreach (QGuid product in products)
            {
                var calculationResult = await GetAll(model, product, scopeFilter, isCanceledWithYield);
                var midSurfaceBreps = calculationResult.midSurfaces;
                double area = calculationResult.area; if (DoubleCompare.Less(area, MinimalArea)) { area = MinimalArea; }
                var calculationError = calculationResult.error;
                if (calculationError == null || calculationError.Value.Severity < QLogLevel.NoOutput)
                {
                    totArea += area;
                    foreach(var midSurfaceBrep in midSurfaceBreps)
                    {
                        midSurfaceBrep.AddColor(color.AsInt);
                    }

                    brepsPerElement[product] = midSurfaceBreps;
                }
                if (calculationError.HasValue) errors.AddError(QuantityCalculationUtilities.AddDefaultUserMessageIfNone(calculationError.Value, Localization.AreaCalculationFailed));
                if (await isCanceledWithYield())
                    return new QuantityVisualization(brepsPerElement, new Quantity(GetMeasureType(), (QuantityValue)totArea));
            }

            return new QuantityVisualization(brepsPerElement, new Quantity(GetMeasureType(), (QuantityValue)totArea));
        }

        public override void Serialize(JObject result)
        {
            result.Add("CalculatorType", 1);
            result.Add("MinimalOpeningArea", MinimalOpeningArea);
            result.Add("MinimalArea", MinimalArea);
        }

        public override void SerializeBinary(BinaryWriter writer)
        {
            writer.Write(1);
            writer.Write(MinimalOpeningArea);
            writer.Write(MinimalArea);
        }

        public override bool Equals(object? obj)
        {
            var other = obj as AreaCalculator;
            return other is not null && _minimalOpeningArea == other._minimalOpeningArea && _minimalArea == other._minimalArea;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(_minimalOpeningArea, _minimalArea, CalculatorType.Area);
        }

        public override string ToString()
        {
            string mU = "m²";

            if (_minimalArea == 0 && _minimalOpeningArea == 0)
            {
                return "Net area.";
            }

            if (_minimalOpeningArea > 0 && _minimalArea == 0)
            {
                return $"Net area with openings > {_minimalOpeningArea} {mU} subtracted.";
            }

            if (_minimalOpeningArea == 0 && _minimalArea > 0)
            {
                return $"Net area. Minimum area of element is {_minimalArea} {mU}.";
            }

            if (_minimalOpeningArea > 0 && _minimalArea > 0)
            {
                return $"Net area with openings > {_minimalOpeningArea} {mU} subtracted. Minimum area of element is {_minimalArea} {mU}.";
            }

            return $"{CalculatorType.Area.ToString()}: MinimalArea  = {MinimalArea} {mU}, MinimalOpeningArea  = {MinimalOpeningArea} {mU}.";
        }

        public override MeasureType GetMeasureType()
        {
            return MeasureType.Area;
        }

        /// <summary>
        /// Awaits the contributions and adds up their areas; a contribution error of severity
        /// NoOutput or above yields area 0 together with that error.
        /// </summary>
        private async Task<(double area, CalculationError? error)> GetArea(Model context, QGuid product, ScopeFilter scopeFilter,
            Func<Task<bool>> isCanceledWithYield)
        {
            var (contributions, contributionError) = await GetAreaContributions(context, product, scopeFilter, isCanceledWithYield);
            if (contributionError is {Severity: >= QLogLevel.NoOutput})
                return (0, contributionError);

            double area = 0;
            // On cancellation, zero is returned without an error.
            if (await isCanceledWithYield())
                return (area, default);
            foreach (var contribution in contributions)
            {
                area += GetArea(contribution);
            }

            return (area, default);
        }

        /// <summary>
        /// Same as GetArea, but also returns every surface brep of every contribution, moved to
        /// world coordinates by that contribution's ToWorld transform.
        /// </summary>
        private async Task<(IList<Brep> midSurfaces, double area, CalculationError? error)> GetAll(Model context, QGuid product, ScopeFilter scopeFilter,
            Func<Task<bool>> isCanceledWithYield)
        {
            var (contributions, contributionError) = await GetAreaContributions(context, product, scopeFilter, isCanceledWithYield);
            if (contributionError is {Severity: >=  QLogLevel.NoOutput} )
                return (new List<Brep>(), 0, contributionError );

            var surfaceBreps = new List<Brep>();
            double area = 0;
            if (await isCanceledWithYield())
                return (surfaceBreps, area, default);
            foreach (var contribution in contributions)
            {
                area += GetArea(contribution);
                surfaceBreps.AddRange(contribution.Surfacebreps.Select(sb =>
                    sb.Item1.GetTransformedClone(contribution.ToWorld)));
            }

            return (surfaceBreps, area, default);
        }

        /// <summary>
        /// Static switch shared by all instances. When true, non-aggregate products first try the
        /// intersection-graph mid surface and fall back to the trimmed mid surface only when that
        /// yields no contribution.
        /// </summary>
        public static bool UseIGBasedMethod { get; set; } = true;

        /// <summary>
        /// Lead faces of the brep being processed. GetAreaContributionByLeadSurfacesIG overwrites
        /// them on each call, and CollectIdleThicknessFaces, GetExternalSideFacesComponent,
        /// GetPathsBetweenLeadFaces and AddSomeAdjacentToLeadFaces read them during that call.
        /// </summary>
        private IList<Face>? _opposingLeadFaces = new List<Face>();
        private IList<Face>? _referenceLeadFaces = new List<Face>();

        /// <summary>
        /// Chooses how a product's area is taken. Aggregates are unioned and processed as one body;
        /// other products are processed brep by brep. In both cases lead surfaces give mid-surface
        /// contributions, and without them one projection contribution is used. A failing part adds
        /// to the state's error instead of aborting the product.
        /// </summary>
        private async Task<(List<AreaContribution> contributions, CalculationError? error)> GetAreaContributions(Model model, QGuid product, ScopeFilter scopeFilter, Func<Task<bool>> isCanceledWithYield)
        {
            var geometryTable = await model.GetGeometry();
            // OneMeter is the number of model units per meter, so lengths are multiplied by
            // 1/OneMeter to get meters; for example, a millimeter model has OneMeter 1000 and
            // factor 0.001.
            var scale = geometryTable.OneMeter;

            // Collects contributions and a merged error. Because it is a struct, AddContribution
            // takes it by ref so that it updates this local copy.
            var pr = new ContributionState {
            contributions = new List<AreaContribution>(),
            error = default,
            productId = product
            };
            QGuid g = pr.productId;
            RelationTableState relationTableState = await model.GetRelationTable();
            List<LabeledBrep> labeledBreps;
            if (CalculationUtilities.IsAggregate(g, relationTableState, scopeFilter))
            {
                labeledBreps =
                    await CalculationUtilities.GetLabeledBreps(pr.productId, true, model, scopeFilter);
                // An aggregate with no parts in scope is a hard Error with no contributions.
                if (labeledBreps.Count == 0)
                {
                    return (new List<AreaContribution>(), new CalculationError(QLogLevel.Error,Localization.NoGeometryFound, Localization.NoGeometryFound, pr.productId));
                }

                g = pr.productId;
                ModelMaster modelMaster = model;
                var s = await model.GetGeometryCache();
                (LeadSurfaceMetaData? leadSurfaceData, CalculationError? error)
                    = await LeadSurfaceCalc.GetLeadSurfaceMetaData(g, true, modelMaster, 
                        s, scopeFilter);
                // Without lead surface metadata, the product fails with the error reported by that
                // call.
                if (leadSurfaceData is null)
                {
                    return (new List<AreaContribution>(), error);
                }

                // Cancellation returns the contributions gathered so far, which at this point is
                // none.
                if (await isCanceledWithYield())
                    return (pr.contributions, pr.error);

                // All parts are merged into one brep with an identity transform, so the lead
                // surfaces and the mid surface span the whole aggregate rather than each part.
                Brep brep = labeledBreps.GetSafeUnionBrep();
                LabeledBrep labeledUnionBrep =
                    new LabeledBrep(brep, 0, TransformSRT.Identity());
                IList<LeadSurfaces> compositeLeadSurface
                    = LeadSurfaceCalc.GetCompositeLeadSurfaces(labeledUnionBrep, leadSurfaceData.Value,
                        scale);
                if (await isCanceledWithYield())
                    return (pr.contributions, pr.error);
                // With no composite lead surfaces, the parts' projection is used instead, scaled
                // by 1/OneMeter.
                if (compositeLeadSurface.IsNullOrEmpty())
                {
                    var (proj, projError) = GetAreaContributionByProjection(labeledBreps, (1 / scale));
                    AddContribution(proj, projError, ref pr);
                }
                else
                {
                    double invScale = 1 / scale;
                    foreach (var leadSurfaces in compositeLeadSurface)
                    {
                        // Each lead surface set contributes separately from the same union brep; a
                        // failure adds an Unreliable error and the loop continues.
                        var (contr, contrError) = GetAreaContributionByLeadSurfaces(labeledUnionBrep, leadSurfaces, (invScale));
                        AddContribution(contr, contrError, ref pr);
                    }
                }
            }
            else
            {
                // For a non-aggregate product this call returns the lead surfaces together with
                // the product's labeled breps, which the projection fallback also uses.
                var (compositeLeadSurfaces, breps, error) = await LeadSurfaceCalc.GetCompositeLeadSurfacesWithBreps(pr.productId, model, scopeFilter);
                labeledBreps = breps;
                if (await isCanceledWithYield())
                    return (pr.contributions, pr.error);
                if (compositeLeadSurfaces is null || !compositeLeadSurfaces.Any())
                {
                    var (proj, projError) = GetAreaContributionByProjection(labeledBreps, (1 / scale));
                    AddContribution(proj, projError, ref pr);
                }
                else
                {
                    // Each brep is paired with each lead surface set, so n breps and m sets give
                    // up to n×m contributions.
                    foreach (var lb in labeledBreps)
                    {
                        // Combines the brep's own transform scale with the unit conversion.
                        // Example: a transform scale of -2 in a millimeter model gives 2/1000 =
                        // 0.002 meters per model unit; the sign is dropped because only the
                        // magnitude affects area.
                        double scaleTransfo = Math.Abs(lb.Transformation.Scale) / scale;
                        foreach (var leadSurface in compositeLeadSurfaces)
                        {
                            var (contr, contrError) = UseIGBasedMethod 
                                ? GetAreaContributionByLeadSurfacesIG(lb, leadSurface, scaleTransfo) 
                                : GetAreaContributionByLeadSurfaces(lb, leadSurface, scaleTransfo);
                            // The intersection-graph method returns no contribution on any
                            // failure. The trimmed mid-surface method is then tried, and its
                            // error, if any, replaces the first one.
                            if(UseIGBasedMethod && contr is null)
                            {
                                (contr, contrError) = GetAreaContributionByLeadSurfaces(lb, leadSurface, scaleTransfo);
                            }

                            AddContribution(contr, contrError, ref pr);
                        }
                    }
                }
            }

            if (await isCanceledWithYield())
                return (pr.contributions, pr.error);

            // Runs last, after the cancellation check, so overlapping mid surfaces from several
            // breps or lead surfaces are merged before their areas are summed.
            pr.contributions = ProcessIntersectingContributions(pr.contributions);
            return (pr.contributions, pr.error);
        }

        /// <summary>
        /// Merges two or more contributions into one. Their world-space surface breps are unioned
        /// as shells, faces at junctions are pruned, and the areas of the remaining faces are
        /// summed. With fewer than two contributions, or when the union fails, the input is
        /// returned unchanged.
        /// </summary>
        private List<AreaContribution> ProcessIntersectingContributions(List<AreaContribution> contributions)
        {
            if(contributions.Count < 2)
                return contributions;
            var allBreps = new List<Brep>();
            foreach (var contribution in contributions)
            {
                allBreps.AddRange(
                    contribution.Surfacebreps.Select(sb => sb.Item1.GetTransformedClone(contribution.ToWorld))
                        .ToList()
                );
            }

            Brep? unionBrep = allBreps.UnionBreps(IGBooleanMode.Shell);
            if (unionBrep is null)
            {
                return contributions;
            }

            Dictionary<Face, double> faceAreaMap = new Dictionary<Face, double>();

            foreach (var face in unionBrep.Value.EnumerateFaces())
            {
                // Face areas are measured in world model units with tolerance 0.1 and kept in a
                // map so they can be removed face by face below.
                faceAreaMap[face] = face.CalculateFaceArea(0.1);
            }

            var unionBrepAllEdges = unionBrep.Value.EnumerateEdges();
            foreach (var edge in unionBrepAllEdges)
            {
                // Only edges shared by more than two faces mark junctions where mid surfaces meet
                // or overlap.
                if (!edge.IsLamina() && !edge.IsManifold())
                {
                    List<(double, Face)> materialThickness = new();
                    foreach (var face in edge.EnumerateFaces())
                    {
                        // Faces removed at an earlier junction are skipped, so a later edge may
                        // see fewer candidates than it has faces.
                        if (faceAreaMap.TryGetValue(face, out double faceArea))
                        {
                            materialThickness.Add((faceArea, face));
                        }
                    }
                
                    var smallerArea = materialThickness.OrderBy(faces => faces.Item1).ToArray();
                
                    // With three faces the smallest is dropped; for example, areas 1.2, 4 and 5
                    // drop the 1.2 face. With four faces the two smallest are dropped. Any other
                    // count removes nothing.
                    if (smallerArea.Length == 3)
                    {
                        var wholeOpening = smallerArea.First();
                        faceAreaMap.Remove(wholeOpening.Item2);
                    }
                    else if (smallerArea.Length == 4)
                    {
                        List<Face> halfOpening = new();
                        halfOpening.Add(smallerArea[0].Item2);
                        halfOpening.Add(smallerArea[1].Item2);
                        foreach (var face in halfOpening)
                        {
                            faceAreaMap.Remove(face);
                        }
                    }       
                }
            }

            // The kept faces are copied into one brep for visualization. Their summed area is
            // stored as a precomputed value, so GetArea does not measure the brep again.
            var toRemove = BrepAnalysis.CopyFaces(unionBrep.Value, faceAreaMap.Select(fa => fa.Key)); 
            var area = faceAreaMap.Sum(it => it.Value);

            var surfBrep = new List<(Brep Brep, double? Surface)>() { (toRemove, area) };
            // The merged contribution is already in world coordinates, hence the identity
            // transform, and it takes the first contribution's scale for all of them.
            return new List<AreaContribution>() { new AreaContribution(surfBrep, contributions.First().Scale, TransformSRT.Identity()) };
        }
        /// <summary>
        /// Builds a contribution from a mid surface, either given or trimmed from the lead
        /// surfaces. When MinimalOpeningArea is zero the bare mid surface is returned; otherwise
        /// patches for small openings and bridge patches are appended. Any exception becomes an
        /// error message with no contribution.
        /// </summary>
        private (AreaContribution? contribution, string? contributionError) GetAreaContributionByLeadSurfaces(LabeledBrep labeledBrep, LeadSurfaces leadSurfaces, double scale, Brep? givenMidSurface = null)
        {
            try
            {
                Brep midSurface = givenMidSurface ?? leadSurfaces.GetTrimmedMidSurface(labeledBrep);
                if (midSurface.IsEmpty())
                {
                    return (default, "Could not calculate a mid surface for one of the geometry parts");
                }

                if (DoubleCompare.Zero(MinimalOpeningArea))
                    return (new AreaContribution(new List<(Brep, double? Surface)>() {(midSurface, default) },
                        scale, labeledBrep.Transformation), default);

                List<(Brep, double? Surface)> surfaceBreps = new List<(Brep, double? Surface)>() {(midSurface, default)};
                // Converts the threshold from square meters to square model units by dividing by
                // the scale twice. Example: 0.5 m² with scale 0.001 gives 0.5 / 0.001 / 0.001 =
                // 500,000 mm².
                double detailAreaThresholdInMeters = MinimalOpeningArea / scale / scale;
                surfaceBreps.AddRange(midSurface.GetSmallOpeningPatches(detailAreaThresholdInMeters));
                List<BridgePatch>? bridges = new OpeningsBuilder(midSurface)
                {
                    DetailAreaThreshold = detailAreaThresholdInMeters,
                }.BuildBridges();
                if (bridges is not null)
                {
                    // Bridge patches carry their precomputed area, so GetArea adds that value
                    // instead of measuring the patch brep.
                    surfaceBreps.AddRange(bridges.Select(b => (Brep: b.PatchBrep, Surface: (double?)b.PatchArea)));
                }

                return (new AreaContribution(surfaceBreps, scale, labeledBrep.Transformation), default);
            }
            catch
            {
                return (default, "Unknown error while calculating area contribution for one of the geometry parts");
            }
        }

        /// <summary>
        /// Projects all the given breps into one brep; an empty projection returns the projection's
        /// error with no contribution. The result is already in world space, so it gets the
        /// identity transform.
        /// </summary>
        private (AreaContribution? contribution, string? contributionError) GetAreaContributionByProjection(List<LabeledBrep> brepsWithTransfos, double scale)
        {
            var (projBrep, error) = brepsWithTransfos.GetProjectionBrep(false);
            if (projBrep.IsEmpty())
            {
                return (default, error);
            }

            return (new AreaContribution(new List<(Brep, double? Surface)>() {(projBrep, default)}, scale, TransformSRT.Identity()),
            default);
        }

        /// <summary>
        /// Uses a stored area where present, otherwise measures the brep with tolerance 1e-05, then
        /// converts to square meters. Example: 2,000,000 mm² with Scale 0.001 gives 2,000,000 ×
        /// 0.001 × 0.001 = 2 m².
        /// </summary>
        private static double GetArea(in AreaContribution contribution)
        {
            double area = 0;
            foreach (var (surfaceBrep, surface) in contribution.Surfacebreps)
            {
                if (surface.HasValue)
                {
                    area += surface.Value;
                }
                else
                {
                    area += BrepAnalysis.CalculateArea(surfaceBrep, 1e-05);
                }
            }

            return area * contribution.Scale * contribution.Scale;
        }

        /// <summary>
        /// One measured piece of a product: surface breps with optional precomputed areas in model
        /// units, the length scale to meters, and the transform to world coordinates.
        /// </summary>
        readonly struct AreaContribution
        {
            public readonly IEnumerable<(Brep Surfacebrep, double? Surface)> Surfacebreps;
            public readonly double Scale;
            // surfaces of surfacebrep -> toWorld
            public readonly TransformSRT ToWorld;
            public AreaContribution(IEnumerable<(Brep Surfacebrep,double? Surface)> surfaceBreps, double scale, TransformSRT toWorld)
            {
                Surfacebreps = surfaceBreps;
                Scale = scale;
                ToWorld = toWorld;
            }
        }

        /// <summary>
        /// Mutable accumulator for GetAreaContributions: errors are merged into it and successful
        /// contributions are appended.
        /// </summary>
        private struct ContributionState
        {
            public CalculationError? error;
            public QGuid productId;
            public List<AreaContribution> contributions;
        }

        /// <summary>
        /// A missing contribution becomes an Unreliable error for the product, merged with earlier
        /// errors. A present contribution is appended, and any message passed with it is not used.
        /// </summary>
        private static void AddContribution(AreaContribution? contribution, string? contributionError, ref ContributionState state)
        {
            if(!contribution.HasValue)
            {
                state.error = CalculationError.Merge(state.error, new CalculationError(QLogLevel.Unreliable,
                    contributionError, default, state.productId));
                return;
            }
            state.contributions.Add(contribution.Value);
        }

        /// <summary>
        /// Sets the shared lead face fields for this brep before the try block, so exceptions while
        /// fetching lead faces are not turned into an error message. It then excludes idle
        /// thickness faces, cuts the mid surface with the intersection graph, and passes the result
        /// to GetAreaContributionByLeadSurfaces for opening handling.
        /// </summary>
        private (AreaContribution? contribution, string? contributionError) GetAreaContributionByLeadSurfacesIG(LabeledBrep labeledBrep, LeadSurfaces leadSurfaces, double scale)
        {
            _opposingLeadFaces = leadSurfaces.GetOpposingFaces(labeledBrep);
            _referenceLeadFaces = leadSurfaces.GetReferenceFaces(labeledBrep);
            try
            {
                var facesNotInvolved = CollectIdleThicknessFaces();
                var midSurface = GetTrimmedMidSurfaceIG(leadSurfaces, labeledBrep, facesNotInvolved);
                if (midSurface.IsEmpty())
                {
                    return (default, "Could not calculate a mid surface for one of the geometry parts");
                }
                return GetAreaContributionByLeadSurfaces(labeledBrep, leadSurfaces, scale, midSurface);
            }
            catch
            {
                return (default, "Unknown error while calculating area contribution for one of the geometry parts");
            }
        }

        /// <summary>
        /// Trims the untrimmed mid surface, through IntersectWithSurfaceIG, down to the parts lying
        /// inside the brep.
        /// </summary>
        private Brep GetTrimmedMidSurfaceIG(LeadSurfaces leadSurfaces, LabeledBrep labeledBrep, HashSet<Face> facesNotInvolved)
        {
            var midSurface = leadSurfaces.GetMidSurface(labeledBrep);
            var trimmed = IntersectWithSurfaceIG(labeledBrep.Brep, midSurface, facesNotInvolved);
            return (Brep)trimmed!;
        }

        /// <summary>
        /// Returns the surface given to the intersection graph for one brep face and records it in
        /// _surfaceToFaceMap, so graph edges can later be traced back to faces. Planar faces
        /// flagged as main thickness faces get a surface extended with growth 1.0, with the face's
        /// UV domain re-applied. Poly breps get a surface built by the creator. Other brep kinds,
        /// or faces without a surface, return default.
        /// </summary>
        private IwSurface? GetSurface(in IntersectionGraphCreator creator, in Brep brep,
            in Face face, bool extendRegFaceSurface)
        {
            switch (brep.Get())
            {
                case IwBrep:
                {
                    var surface = face.GetSurface(false);
                    if (surface is not null)
                    {
                        if (extendRegFaceSurface)
                        {
                            if (face.IsPlanar())
                            {
                                var domain = face.GetFaceDomain();
                                double maxGrowth = 1.0;
                                var extendedSurface =
                                    surface!.GetExtendedSurface(null, new List<PointExtension>(), maxGrowth, 1e-10);
                                extendedSurface.AdjustSTEPUVDomain(domain);
                                _surfaceToFaceMap.Add(extendedSurface, face);
                                return extendedSurface;
                            }
                        }
                        _surfaceToFaceMap.Add(surface, face);
                        return surface;
                    }

                    break;
                }
                case IwPolyBrep:
                {
                    var newSurface = creator.GetFaceSurface(face);
                    _surfaceToFaceMap.Add(newSurface, face);
                    return newSurface;
                }
            }

            return default;
        }

        /// <summary>
        /// Maps each surface handed to the intersection graph back to its face. It is cleared at
        /// the start of each GetIntersectionBrep and read by FilterIG through GetFace.
        /// </summary>
        private Dictionary<IwSurface, Face> _surfaceToFaceMap = new Dictionary<IwSurface, Face>();

        /// <summary>
        /// Returns default for surfaces not created from a brep face, such as the mid surface
        /// itself.
        /// </summary>
        private Face? GetFace(IwSurface surface)
        {
            if (_surfaceToFaceMap.TryGetValue(surface, out Face face))
            {
                return face;
            }
            return default;
        }
        /// <summary>
        /// Tries up to three face selections. First come the main thickness faces from paths
        /// between lead faces. If that yields nothing, the same set is grown by faces adjacent to
        /// lead faces. Last is a selection that skips gray faces. In every attempt, faces touching
        /// only one lead surface, and external side faces outside the selection, count as not
        /// involved.
        /// </summary>
        private IwBrep? IntersectWithSurfaceIG(Brep brep, IwSurface surface, HashSet<Face> facesOneLeadSurfOnly, double? tol = default, double? angleTolRadians = default)
        {
            var externalSideFaces = GetExternalSideFacesComponent(brep, facesOneLeadSurfOnly);

            var mainThicknessFaces = GetMainThicknessFaces(externalSideFaces, surface, true);
            var facesNotInvolved = facesOneLeadSurfOnly.Concat(externalSideFaces.Where(face => !mainThicknessFaces.Contains(face))).ToHashSet();
            var ip = GetIntersectionBrep(brep, surface, mainThicknessFaces, facesNotInvolved, tol, angleTolRadians);
            if (ip is null)
            {
                // Changes mainThicknessFaces in place, so the retry just below uses the grown set.
                AddSomeAdjacentToLeadFaces(mainThicknessFaces);

                facesNotInvolved = facesOneLeadSurfOnly.Concat(externalSideFaces.Where(face => !mainThicknessFaces.Contains(face))).ToHashSet();
                ip = GetIntersectionBrep(brep, surface, mainThicknessFaces, facesNotInvolved, tol, angleTolRadians); 
            }
            else
            {
                return ip;
            }
            if (ip is null)
            {
                // Replaces the set as a whole, so faces added in the previous attempt are not
                // carried over.
                mainThicknessFaces = GetMainThicknessFaces(externalSideFaces, surface, false);
                facesNotInvolved = facesOneLeadSurfOnly.Concat(externalSideFaces.Where(face => !mainThicknessFaces.Contains(face))).ToHashSet();
                ip = GetIntersectionBrep(brep, surface, mainThicknessFaces, facesNotInvolved, tol, angleTolRadians); 
            } 
            return ip;
        }

        /// <summary>
        /// Adds a face next to a lead face when exactly two of its own neighbors are already main
        /// thickness faces. Faces added earlier in the loop count for later candidates, so the
        /// result depends on enumeration order.
        /// </summary>
        private void AddSomeAdjacentToLeadFaces(HashSet<Face> mainThicknessFaces)
        {
            var fromOpposing = _opposingLeadFaces.SelectMany(f => f.EnumerateAdjacentFaces(false).Where(af => !mainThicknessFaces.Contains(af)));
            var fromRefering = _referenceLeadFaces.SelectMany(f => f.EnumerateAdjacentFaces(false).Where(af => !mainThicknessFaces.Contains(af)));
            var toAdd = fromOpposing.ToHashSet();
            var toAdd2 = fromRefering.ToHashSet();
            Add(toAdd);
            Add(toAdd2);
            
            void Add(HashSet<Face> source)
            {
                foreach (var face in source)
                {
                    var len = face.EnumerateAdjacentFaces(false).Intersect(mainThicknessFaces).Count();
                    if(len == 2)
                        mainThicknessFaces.Add(face);
                }
            }
        }

        /// <summary>
        /// Builds the intersection graph of all brep face surfaces with the mid surface and removes
        /// dangling and excluded edges. It then constructs the faces that lie on the mid surface
        /// and keeps at most one face per connected group: the largest one, if it is big enough
        /// relative to the brep. Returns default when the frame cannot be built or no face remains.
        /// </summary>
        private IwBrep? GetIntersectionBrep(Brep brep, IwSurface surface, HashSet<Face> mainThicknessFaces, HashSet<Face> facesNotInvolve, double? tol = default, double? angleTolRadians = default)
        {
            if(_surfaceToFaceMap.Any())
                _surfaceToFaceMap.Clear();
            // An explicit tolerance overrides the brep's own; the angle tolerance defaults to 20
            // degrees.
            var b = tol ?? brep.GetTolerance();
            var creator = new IntersectionGraphCreator();
            var frame = creator.CreateFrame(brep.EnumerateFaces().Select(f => GetSurface(in creator, brep, f, mainThicknessFaces.Contains(f))), new[] {surface}, b,
                angleTolRadians ?? IwMath.DegreesToRadians(20.0), false);
            if (frame is null)
            {
                return default;
            }

            // Seam curves of the mid surface, when present, are merged in so the graph also has
            // edges where the surface closes on itself.
            var seamLinesFrame = creator.TryCreateFrameFromSeamCurves(surface, b);
            if (seamLinesFrame is not null)
            {
                frame = creator.MergeFrames(frame, seamLinesFrame, b);
            }

            var ig = creator.CreateIntersectionGraph(frame);
            // Leaf edges end at a vertex with no other edge and cannot bound a face, so they are
            // dropped before filtering.
            ig.RemoveLeafEdges();
            if (facesNotInvolve.Any())
            {
                // Skipped when nothing is excluded, because FilterIG only removes edges tied to
                // excluded faces.
                FilterIG(ig, facesNotInvolve, mainThicknessFaces);
            }
            // The pooled list receives the created faces and goes back to the pool when the method
            // returns.
            using var faceList = ObjectPool.CheckoutList<IwFace>(16, out var faces);
            var constructor = new BrepConstructor();
            var result = new IGDBCResult(constructor.CreateBrep(ig.Tolerance));

            var region = constructor.CreateRegion(true, true);

            var shell = constructor.CreateShell(region);

            var mapping = new IGDirectBrepConstruction.TopologyMapping();
            IGDirectBrepConstruction.CreateWireTopology(ig, constructor, mapping);
            var filter = new BrepSurfaceIntersectionFaceFilter(brep);
            // Only candidate faces on the mid surface that BrepSurfaceIntersectionFaceFilter
            // accepts are created; if there are none, there is no mid surface.
            IGDirectBrepConstruction.CreateFacesOnSurface(ig, shell, surface, constructor, mapping, filter, faces);
            if (faces.Count == 0)
            {
                return default;
            }

            constructor.FinalizeBrep(new EdgeUseUnorderedInserter());
            BrepRepairer.SplitShell(result.Brep.EnumerateShells().First());
            if (result.Brep is null)
                return default;
            var expandedBox = GetExpandedBox(brep);
            // Faces outside the brep's bounding box grown by 5% are discarded.
            var newFaces = result.Brep.EnumerateFaces().Where(face => IsContainedInBouningBox(in expandedBox, face)).ToList();
            var newBrep = new IwBrep();
            var facesList = new List<IwFace>();
            if (newFaces.Count == 1)
            {
                Populate(in newFaces, ref facesList);
            }
            else if(newFaces.Any())
            {
                // Several faces are split into connected groups and each group keeps its largest
                // face, so disconnected pieces each contribute.
                var con = GetConnectivityComponents(newFaces.Select(iwFace => (Face)iwFace).ToHashSet());
                foreach (var connSubset in con)
                {
                    if (connSubset is not null && connSubset.Any())
                    {
                        var subsetAsIwList = connSubset.Select(f => (IwFace)f).ToList(); 
                        Populate(in subsetAsIwList, ref facesList);
                    }
                }
            }

            if (facesList.Any())
            {
                result.Brep.CopyFaces(facesList, newBrep);
            }
            else return default;

            return newBrep;


            
            // Adds the scope's largest face when its area reaches 1% of the squared brep diagonal.
            // Example: a 3 × 4 × 12 box has diagonal 13, so the threshold is 169 × 0.01 = 1.69. An
            // empty scope scores -1 and adds nothing.
            void Populate(in List<IwFace> scope, ref List<IwFace> facesList)
            {
                var (maxAreaFace, maxArea) = GetMaxBy(scope,
                    face => face.CalculateFaceArea(0.01));
                if(brep.CalculateBoundingBox() is not { } bb)
                    return;
                var areaThresh = bb.DiagonalVector.LengthSquared() * 0.01;
                if (maxArea < areaThresh)
                {
                    return;
                }
                facesList.Add(maxAreaFace);
            }
        }

        /// <summary>
        /// Edges that belong to a face of <paramref name="facesNotBeUsed"/> and to no face of
        /// <paramref name="facesMustBeUsed"/> will be removed. <br/>
        /// ATTENTION: This method changes the intersection graph.
        /// </summary>
        private void FilterIG(IntersectionGraph ig, HashSet<Face> facesNotBeUsed, HashSet<Face> facesMustBeUsed)
        {
            var gray = new HashSet<IwEdge>();
            foreach (var edge in ig.Edges())
            {
                // Surfaces with no entry in _surfaceToFaceMap, such as the mid surface, are
                // ignored, so only brep faces decide.
                var facesBelongingThisEdge = edge.Surfaces().Select(surf => GetFace(surf)).Where(face => face.HasValue && !face.Value.IsNull()).Select(face => face.Value);
                if (!facesMustBeUsed.Any(f => facesBelongingThisEdge.Contains(f)))
                foreach (var face in facesBelongingThisEdge)
                {
                    if (facesNotBeUsed.Contains(face))
                    {
                        gray.Add(edge);
                        break;
                    }
                }
            }

            // Edges are collected first and removed afterwards, so the graph's edge collection
            // does not change while it is being enumerated.
            foreach (var grayEdge in gray)
            {
                ig.RemoveEdge(grayEdge);
            }
        }

        /// <summary>
        /// Grows the box by 5% relative to its size; returns default when the brep has no bounding
        /// box.
        /// </summary>
        private static IwExtent3d? GetExpandedBox(Brep brep)
        {
            var brepBox = brep.CalculateBoundingBox();
            if (brepBox is not {} value)
                return default;
            return value.GetRelativeExpanded(0.05);
        }

        /// <summary>
        /// Uses tolerance 1e-10; a missing box on either side counts as not contained.
        /// </summary>
        private static bool IsContainedInBouningBox(in IwExtent3d? box, IwFace face)
        {
            var faceBox = face.CalculateBoundingBox(true);
            if (box is { } b && faceBox is { } fb)
            {
                return fb.IsContainedBy(in b, 1e-10);
            }

            return false;
        }

        /// <summary>
        /// Groups the brep faces that are neither lead faces nor one-lead-surface faces into
        /// connected components and picks one. With several components, the loop switches to a
        /// component whenever its box contains the box chosen so far, so the outermost of a nested
        /// chain wins. For example, a ring of outer side faces enclosing the side faces of an
        /// opening is chosen over them.
        /// </summary>
        private HashSet<Face> GetExternalSideFacesComponent(in Brep brep, HashSet<Face> facesOneLeadSurfOnly)
        {
            var components = GetConnectivityComponents(brep.EnumerateFaces().Where(face =>
              (!facesOneLeadSurfOnly.Any() || !facesOneLeadSurfOnly.Contains(face)) &&
              (!_opposingLeadFaces!.Any() || !_opposingLeadFaces!.Contains(face)) &&
              (!_referenceLeadFaces!.Any() || !_referenceLeadFaces!.Contains(face))).ToHashSet());
            if (!components.Any())
            {
                return new HashSet<Face>();
            }
            if (components.Count() == 1)
            {
                return components.ElementAt(0);
            }
            IwExtent3d? biggerBB = default;
            int idx = 0;
            for (int i = 0; i < components.Count; i++)
            {
                var current = components.ElementAt(i);
                var bb = GetComponentBB(current);
                if (biggerBB is {} b)
                {
                    if (!bb.HasValue)
                    {
                        continue;
                    }

                    if (!b.IsContainedBy(bb.Value, 1e-10))
                    {
                        continue;
                    }
                }
                idx = i;
                biggerBB = bb.Value;
            }
            return components.ElementAt(idx);
        }

        /// <summary>
        /// Builds the union of the bounding boxes of all faces in the component.
        /// </summary>
        private static IwExtent3d? GetComponentBB(IEnumerable<Face> faces)
        {
            var builder = new IwExtent3dBuilder();
            foreach (var face in faces)
            {
                var faceBB = face.CalculateBoundingBox();
                builder.AddExtent(faceBB);
            }

            return builder.ToExtent(0);
        }

        /// <summary>
        /// For every pair of an opposing and a reference lead face, builds a face graph of the pair
        /// plus the given faces and lists the paths between them, with 5 as the limit passed to
        /// FindAllPaths. Each path becomes a face set that includes both lead faces, so a path
        /// through a single side face gives a set of three.
        /// </summary>
        private IEnumerable<HashSet<Face>> GetPathsBetweenLeadFaces(HashSet<Face> faces)
        {
            List<HashSet<Face>> all = new();
            foreach (var face1 in _opposingLeadFaces!)
            {
                foreach (var face2 in _referenceLeadFaces!)
                {
                    var graph = GraphUtilities.CreateFromFaces(new List<Face>() {face1, face2}.Concat(faces), true, true);
                    if (graph is null)
                    {
                        // Throws when no graph can be built; the catch in
                        // GetAreaContributionByLeadSurfacesIG turns this into an error message.
                        throw new ArgumentException("Cannot create graph from faces");
                    }
                    var v1 = graph.GetVerticesByAttr(face1).ElementAt(0);
                    var v2 = graph.GetVerticesByAttr(face2).ElementAt(0);
                    int paths = 5;
                    var pathsVert = graph.FindAllPaths(v1, v2, paths);
                    all.AddRange(pathsVert.Select(path => path.Select(v => v.Attribute).ToHashSet()).ToList());
                }
            }
            return all;
        }

        /// <summary>
        /// Skips the first and last elements in the set's enumeration order, which are the lead
        /// face ends of a path; sets with fewer than three faces yield nothing.
        /// </summary>
        private static IEnumerable<Face> IterateAmongInternalFaces(HashSet<Face> faces)
        {
            for (int idx = 1; idx < faces.Count() - 1; idx++)
            {
                yield return faces.ElementAt(idx);
            }
        }

        /// <summary>
        /// True when the face normal and the surface normal, at one point inside the face, are
        /// between 80 and 100 degrees apart, so the face stands roughly perpendicular to the
        /// surface. False when no point or no normal is found.
        /// </summary>
        private static bool IsQuasiNormalTo(Face face, IwSurface surface)
        {
            var faceRandomPoint = TopologyAnalysis.GetPointInFace(face);
            if (!faceRandomPoint.HasValue)
            {
                return false;
            }

            var normal = surface.GetNormalInPoint(faceRandomPoint.Value, 0.01, true);
            if (!normal.HasValue)
            {
                return false;
            }

            var faceNormal = face.GetFaceNormalInPoint(faceRandomPoint.Value, 0.01);
            if (faceNormal!.Value.AngleBetweenInDegrees(normal.Value) > 80.0 && faceNormal!.Value.AngleBetweenInDegrees(normal.Value) < 100.0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Weights the face area by the sine of the angle between face normal and surface normal,
        /// taken as the length of the cross product of the unit normals. Example: a face
        /// perpendicular to the mid surface keeps its full area, one at 30 degrees keeps half, and
        /// a parallel one scores 0. Returns 0 when a point or normal is missing.
        /// </summary>
        private static double CalculateWeightedFaceArea(Face face, IwSurface surface)
        {
            var faceRandomPoint = TopologyAnalysis.GetPointInFace(face);
            if (!faceRandomPoint.HasValue)
            {
                return 0.0;
            }

            var normal = surface.GetNormalInPoint(faceRandomPoint.Value, 0.01, true);
            if (!normal.HasValue)
            {
                return 0.0;
            }

            var faceNormal = face.GetFaceNormalInPoint(faceRandomPoint.Value, 0.01);
            if (!faceNormal.HasValue)
            {
                return 0.0;
            }

            var versors = normal.Value.Normalize().CrossProduct(faceNormal.Value.Normalize());
            return Math.Abs(versors.Length()) * face.CalculateFaceArea(0.01);
        }

        /// <summary>
        /// Picks one representative side face per path between lead faces. Paths of three faces
        /// contribute their middle face directly. Longer paths that share no face with those
        /// already chosen are visited by descending weighted area, and each one picks its internal
        /// face of largest weighted area. The path's other faces then become gray; when
        /// allowGrayFaces is false, gray faces are not picked later.
        /// </summary>
        private HashSet<Face> GetMainThicknessFaces(HashSet<Face> thicknessFacesConnectivityComponent,
            IwSurface surface, bool allowGrayFaces)
        {
            IEnumerable<HashSet<Face>> paths = GetPathsBetweenLeadFaces(thicknessFacesConnectivityComponent);
            HashSet<Face> selectedFaces = new();
            foreach (var facesSet in paths.Where(facesSet => facesSet.Count == 3))
            {
                if (!facesSet.Any(f => selectedFaces.Contains(f)))
                {
                    // ElementAt(1) is the face between the two lead faces in this path's
                    // enumeration order.
                    selectedFaces.Add(facesSet.ElementAt(1));
                }
            }

            var ordered = paths.Where(facesSet => facesSet.Count > 3 && !facesSet.Any(f => selectedFaces.Contains(f)))
                .OrderByDescending(facesSet => facesSet.Sum(face => CalculateWeightedFaceArea(face, surface)));

            HashSet<Face> grayFaces = new();
            foreach (var facesSet in GetNotGrayFirst(ordered, grayFaces))
            {
                if (!facesSet.Any(f => selectedFaces.Contains(f)))
                {
                    var (maxAreaFace, _) = GetMaxBy(
                        IterateAmongInternalFaces(facesSet).Where(f => (allowGrayFaces || !grayFaces.Contains(f))),
                        face => CalculateWeightedFaceArea(face, surface));
                    // With no candidate, maxAreaFace stays at its default and nothing is selected.
                    if (!maxAreaFace.IsNull())
                    {
                        selectedFaces.Add(maxAreaFace);
                        grayFaces = grayFaces
                            .Concat(facesSet.Where(f => !f.Equals(maxAreaFace)))
                            .ToHashSet();
                    }
                }
            }

            return selectedFaces;
        }

        /// <summary>
        /// Lazily yields the paths without gray faces first, in input order, then the held-back
        /// ones in their original order.
        /// </summary>
        private static IEnumerable<HashSet<Face>> GetNotGrayFirst(IEnumerable<HashSet<Face>> facesPaths,
            HashSet<Face> graySet)
        {
            Queue<HashSet<Face>> queue = new();
            foreach (var f in facesPaths)
            {
                if (!f.Any(f => graySet.Contains(f)))
                {
                    yield return f;
                }
                else
                {
                    queue.Enqueue(f);
                }
            }
            foreach (var gray in queue)
            {
                yield return gray;
            }
        }

        /// <summary>
        /// Linear search starting at -1, so any non-negative score beats it and ties keep the
        /// earliest item; an empty input returns default with score -1.
        /// </summary>
        private static (T obj, double score) GetMaxBy<T>(IEnumerable<T> faces, Func<T, double> evaluator)
        {
            double biggerValue = -1.0;
            T? max = default;
            foreach (var face in faces)
            {
                var currentValue = evaluator(face);
                if (currentValue > biggerValue)
                {
                    max = face;
                    biggerValue = currentValue;
                }
            }

            return (max!, biggerValue);
        }
        /// <summary>
        /// Collects the faces reached from the faces adjacent to the lead faces whose connected components
        /// are not adjacent to both the opposing and the reference lead faces.
        /// </summary>
        private HashSet<Face> CollectIdleThicknessFaces()
        {
            // Flood-fills from each face next to a lead face, never entering lead faces and never
            // spreading into other lead-adjacent faces or areas already filled. It then returns
            // the faces of the components that do not touch both sides.
            var allLeadFaces = _opposingLeadFaces.Concat(_referenceLeadFaces!);
            var adjacentToOpposing = _opposingLeadFaces!.SelectMany(face => face.EnumerateAdjacentFaces(false)).ToHashSet();
            var adjacentToReference = _referenceLeadFaces!.SelectMany(face => face.EnumerateAdjacentFaces(false)).ToHashSet();
            var adjacentToOppositeOrReference = adjacentToOpposing.Concat(adjacentToReference);
            var added = new HashSet<Face>();
            var alreadyVisisted = new HashSet<Face>();
            var prohibitedEdgeAcceptor = new FloodFillAdjacentFacesConditions(allLeadFaces,
                adjacentToOppositeOrReference, e => true);
            foreach (var face in adjacentToOppositeOrReference)
            {
                // Each fill starts fresh; the faces it reached are then blocked, so later fills do
                // not cover them again.
                FloodFill<Face> filling = new FloodFill<Face>(prohibitedEdgeAcceptor);
                filling.Fill(face);
                foreach (var f in filling.Added)
                {
                    added.Add(f);
                }

                prohibitedEdgeAcceptor.AddFacesNotSpread(filling.Added);
            }

            // Components touching faces next to both lead sides span the thickness between them;
            // only the other components are collected.
            foreach (var component in GetConnectivityComponents(added).Where(comp => !AdjacentToBoth(comp, adjacentToOpposing, adjacentToReference)))
            {
                alreadyVisisted = alreadyVisisted.Concat(component).ToHashSet();
            }

            return alreadyVisisted;
        }

        /// <summary>
        /// Turns the graph's connectivity components back into face sets; throws ArgumentException
        /// when no graph can be built.
        /// </summary>
        private static List<HashSet<Face>> GetConnectivityComponents(HashSet<Face> addedFaces)
        {
            List<HashSet<Face>> result = new ();
            var graph = GraphUtilities.CreateFromFaces(addedFaces, true, true);
            if (graph is null)
            {
                throw new ArgumentException("Cannot create graph from faces");
            }
            foreach (var component in graph.GetConnectivityComponentsVertices())
            {
                result.Add(component.Select(vertex => vertex.Attribute).ToHashSet());
            }
            return result;
        }

        /// <summary>
        /// Scans the component once; each flag stays true once set, and the scan stops as soon as
        /// both are true.
        /// </summary>
        private static bool AdjacentToBoth(IEnumerable<Face> component, HashSet<Face> adjacentToOpposing,
            HashSet<Face> adjacentToReference)
        {
            bool isAdjacentToOpposing = false;
            bool isAdjacentToReference = false;
            foreach (var face in component)
            {
                if (!isAdjacentToOpposing)
                {
                    isAdjacentToOpposing = adjacentToOpposing.Contains(face);
                }

                if (!isAdjacentToReference)
                {
                    isAdjacentToReference = adjacentToReference.Contains(face);
                }

                if (isAdjacentToOpposing && isAdjacentToReference)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Face filter for building faces on the slicing surface. It rejects a candidate that lies
        /// toward the normal of a boundary face of the original body at one of its edges.
        /// </summary>
        class BrepSurfaceIntersectionFaceFilter : IGBoolean.FaceFilter
        {
            private Brep _brep;

            public BrepSurfaceIntersectionFaceFilter(Brep brep)
            {
                _brep = brep;
            }

            public override bool Accept(PreviewFace face)
            {
                return AcceptSlicingFace(face, _brep);
            }

            /// <summary>
            /// For each edge use, takes the edge point and direction at parameter 0.5, flipping the
            /// direction for opposite orientation, and crosses the candidate's surface normal with
            /// it to get an in-surface direction across the edge. For each other face of the
            /// original body at that edge that separates a void region from a non-void one, the
            /// candidate is rejected when that direction is not perpendicular to the face normal
            /// within 0.01 degrees and points along it. Missing normals skip the check, leaving the
            /// face accepted.
            /// </summary>
            private static bool AcceptSlicingFace(PreviewFace face, Brep originalBody)
            {
                double _angleTolDeg = 0.01;
                double tolerance = originalBody.GetTolerance();
                foreach (var loop in face.Loops)
                {
                    foreach (var wire in loop.Edgeuses)
                    {
                        var tuple = wire.Item1.Evaluate1st(0.5);
                        IwVector3d point = tuple.p;
                        IwVector3d direction = tuple.d1;
                        if (wire.Item2 == IwOrientationType.OppositeOrientation)
                        {
                            direction = -direction;
                        }

                        var providedSurfaceNormal = face.Surface.GetNormalInPoint(point, tolerance);
                        if (providedSurfaceNormal.HasValue)
                        {
                            var versor = providedSurfaceNormal.Value.CrossProduct(direction);
                            foreach (var connectedSurface in wire.Item1.Surfaces())
                            {
                                if (connectedSurface == face.Surface)
                                {
                                    continue;
                                }

                                var connectedFace = connectedSurface.OwningFace;
                                if (connectedFace?.Brep is { } brpp)
                                {
                                    // Only faces of the original body count; surfaces of other
                                    // breps meeting at the edge are ignored.
                                    if (connectedFace.Brep == (IwBrep)originalBody.Get())
                                    {
                                        var thisFaceuse = connectedFace.UpwardFaceuse;
                                        var otherFaceuse = thisFaceuse.OtherFaceuse;
                                        var thisShell = thisFaceuse.Shell;
                                        var thisRegion = thisShell.Region;
                                        var otherShell = otherFaceuse.Shell;
                                        var otherRegion = otherShell.Region;
                                        // Differing void flags on the two sides mean the face
                                        // bounds material, so only such faces constrain the
                                        // candidate.
                                        if (thisRegion.IsVoidRegion != otherRegion.IsVoidRegion)
                                        {
                                            var faceNormal = connectedFace.GetFaceNormalInPoint(point, tolerance);
                                            if (faceNormal.HasValue)
                                            {
                                                if (!DoubleCompare.Equal(faceNormal.Value.AngleBetweenInDegrees(versor),
                                                                       90, _angleTolDeg)
                                                    && DoubleCompare.Positive(
                                                        faceNormal.Value.Dot(versor),
                                                        1e-10))
                                                {
                                                    return false;
                                                }

                                            }

                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                return true;
            }
        }
        /// <summary>
        /// Flood-fill rules for CollectIdleThicknessFaces: prohibited faces are never accepted,
        /// neighbors in the not-spread set are never visited, and a neighbor is reached only if the
        /// edge acceptor passes every shared edge.
        /// </summary>
        class FloodFillAdjacentFacesConditions : FloodFillConditions<Face>
        {

            private Func<Edge, bool> _commonEdgeAcceptor;
            private IEnumerable<Face> _prohibitedFaces;
            private IEnumerable<Face> _notSpreadFaces;

            public FloodFillAdjacentFacesConditions(IEnumerable<Face> prohibitedFaces,
                IEnumerable<Face> notSpreadFaces,
                Func<Edge, bool> func)
            {
                _prohibitedFaces = prohibitedFaces;
                _notSpreadFaces = notSpreadFaces;
                _commonEdgeAcceptor = func;
            }
            public override bool Acceptable(Face face)
            {
                return !_prohibitedFaces.Contains(face);
            }

            public override IEnumerable<Face> EnumerateAdjacent(Face face)
            {
                foreach (var adjacentFace in face.EnumerateAdjacentFaces(false).Where(f => !_notSpreadFaces.Contains(f)))
                {
                    if (face.GetCommonEdges(adjacentFace).All(e => _commonEdgeAcceptor.Invoke(e)))
                    {
                        yield return adjacentFace;
                    }

                }
            }

            /// <summary>
            /// Chains the new faces onto the existing sequence lazily, so each lookup scans all
            /// chained sequences in turn.
            /// </summary>
            public void AddFacesNotSpread(IEnumerable<Face> facesToAdd)
            {
                _notSpreadFaces = _notSpreadFaces.Concat(facesToAdd);
            }
        }
    }

}
