/*
 * Derives the lead surfaces of a product from its labeled breps and its layer and axis metadata.
 * GetLeadSurfaceMetaData collects the thickness, a forced-flip flag, and either reference surface
 * samples or a reference normal, taking them from aggregate parts first and from the product
 * itself as a fallback. The brep-based GetLeadSurfaces and GetCompositeLeadSurfaces turn that
 * metadata and a tolerance from GetLeadSurfaceInput into a LeadSurfaceDetection call, then orient
 * the result against the reference normal and apply the forced flip. The QGuid overloads hand the
 * work to the geometry cache, and SetMethodForScope temporarily replaces the static Method
 * setting.
 */
using Teltazo.SolidsSharp.Core;
using Obtevia.GeometryOperations;
using Obtevia.MicroIfc;
using OblaVio;
using OblaVio.BoundingBoxes;
using OblaVio.BrepVariants;
using OblaVio.MathUtilities;
using OblaVio.Transformations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Obtevia.CalculationBasis
{
    public static class LeadSurfaceCalc
    {
        public enum EMethod
        {
            FaceClustering,
            WeightedDistanceEvaluating
        }

        /// <summary>
        /// 0.5mm
        /// </summary>
        public const double DistTolLeadSurfsMeter = 0.0005;

        /// <summary>
        /// 0.1 degrees
        /// </summary>
        public const double AngleTolLeadSurfsDegrees = 0.1;

        /// <summary>
        /// Static, so one value is shared by every caller and thread; its default is
        /// FaceClustering, the enum's zero value.
        /// </summary>
        public static EMethod Method { get; set; }

        public static async Task<(LeadSurfaceMetaData? metaData, CalculationError? error)> GetLeadSurfaceMetaData(this QGuid productGuid,
            bool tryReconstructionForAggregates, ModelMaster model, GeometryCache geomCache, ScopeFilter scopeFilter)
        {
            IwVector3d[]? refSurfaceSamples = null;
            IwVector3d? refNormalDir = null;
            double? thickness = null;
            bool forcedFlip = false;

            var geometryMetaData = await model.GetGeometryMetaData();

            GeometryMetaDataTable.LayerUsageMetaDataContent? layerUsageData = null;
            GeometryMetaDataTable.AxisMetaDataContent? axisData = null;

            // Aggregate parts are only consulted when the caller asks and the relation table lists
            // children in the scope; a childless product falls straight through to its own
            // metadata.
            if (tryReconstructionForAggregates)
            {
                var relationTable = await model.GetRelationTable();
                var children = relationTable.GetChildren(productGuid, scopeFilter);

                if (!children.IsNullOrEmpty())
                {
                    (layerUsageData, axisData) = await MetaDataUtils.MetaDataFromParts(children!, model, geomCache, scopeFilter);
                }
            }

            // The product's own metadata is read only when the parts supplied neither layer usage
            // nor axis data, so a part result with just one of the two is kept as is.
            if (!layerUsageData.HasValue && !axisData.HasValue)
            {
                layerUsageData = geometryMetaData.GetLayerUsageData(productGuid)?.Content;
                axisData = geometryMetaData.GetAxisData(productGuid)?.Content;
            }

            if (layerUsageData != null)
            {
                thickness = layerUsageData.Value.TotalThickness;
                forcedFlip = layerUsageData.Value.ForceFlip;

                // An offset takes precedence over RefNormalDirection, so when both are present
                // only the reference samples are set and refNormalDir stays null.
                if (layerUsageData.Value.OffsetFromAxis != null)
                {
                    if (!axisData.HasValue)
                    {
                        // Samples from an offset need an axis to be measured from, so a missing
                        // axis ends the call with an error and no metadata.
                        return (null, new CalculationError(QLogLevel.Error, "No axis defined for product with offset specified in IfcMaterialLayerSetUsage",
                            null, productGuid));
                    }

                    refSurfaceSamples = MetaDataUtils.GetRefSurfaceSamples(layerUsageData, axisData);
                }
                else if (layerUsageData.Value.RefNormalDirection != null)
                {
                    refNormalDir = layerUsageData.Value.RefNormalDirection;
                }
            }

            // Without layer usage data every field is null and forcedFlip is false, which leaves
            // detection to work from the breps alone.
            return (new LeadSurfaceMetaData(refSurfaceSamples, refNormalDir, thickness, forcedFlip), null);
        }

        public static LeadSurfaces? GetLeadSurfaces(this IList<LabeledBrep> labeledBreps, in LeadSurfaceMetaData leadSurfaceData, double oneMeter)
        {
            var leadSurfaceInput = GetLeadSurfaceInput(labeledBreps, leadSurfaceData.RefSurfaceSamples, oneMeter, leadSurfaceData.Thickness);
            LeadSurfaces? leadSurfaces;

            // A known thickness selects the thickness-based detection overload; otherwise the
            // overload taking the angle tolerance is used.
            if (leadSurfaceInput.Thickness.HasValue)
            {
                leadSurfaces = LeadSurfaceDetection.DetectLeadSurfaces(leadSurfaceInput.Breps, leadSurfaceInput.Thickness.Value, leadSurfaceInput.RefSurfaceSamples, leadSurfaceInput.Tolerance);
            }
            else
            {
                leadSurfaces = LeadSurfaceDetection.DetectLeadSurfaces(leadSurfaceInput.Breps, leadSurfaceInput.RefSurfaceSamples, leadSurfaceInput.Tolerance, AngleTolLeadSurfsDegrees);
            }

            if (leadSurfaces == null)
            {
                return null;
            }

            if (leadSurfaceData.RefNormalDir != null)
            {
                var outwardRefNormal = leadSurfaces.GetOutwardRefNormal(0.5, 0.5);

                // The surfaces are flipped only when the dot product is clearly negative, so an
                // outward normal perpendicular to the reference, or within 1e-10 of it, keeps its
                // orientation.
                if (leadSurfaceData.RefNormalDir.Value.Dot(in outwardRefNormal).Negative(1e-10))
                {
                    leadSurfaces = leadSurfaces.Flip();
                }
            }

            // Applied after the normal alignment, so a result flipped to match the reference and
            // then force-flipped ends up in its detected orientation.
            if (leadSurfaceData.ForcedFlip)
            {
                leadSurfaces = leadSurfaces.Flip();
            }

            return leadSurfaces;
        }


        public static List<LeadSurfaces>? GetCompositeLeadSurfaces(this IList<LabeledBrep> labeledBreps, in LeadSurfaceMetaData leadSurfaceData, double oneMeter)
        {
            var leadSurfaceInput = GetLeadSurfaceInput(labeledBreps, leadSurfaceData.RefSurfaceSamples, oneMeter, leadSurfaceData.Thickness);
            var leadSurfacesList = new List<LeadSurfaces>();

            if (leadSurfaceInput.Thickness.HasValue)
            {
                leadSurfacesList = LeadSurfaceDetection.DetectCompositeLeadSurfaces(leadSurfaceInput.Breps, leadSurfaceInput.Thickness.Value, leadSurfaceInput.RefSurfaceSamples, leadSurfaceInput.Tolerance);

            }
            else
            {
                leadSurfacesList = LeadSurfaceDetection.DetectCompositeLeadSurfaces(leadSurfaceInput.Breps, leadSurfaceInput.RefSurfaceSamples, leadSurfaceInput.Tolerance, AngleTolLeadSurfsDegrees);
            }

            // Both a null and an empty detection result are reported as null rather than as an
            // empty list.
            if (leadSurfacesList == null || !leadSurfacesList.Any())
            {
                return null;
            }

            if (leadSurfaceData.RefNormalDir != null)
            {
                var flippedLeadSurfaces = new List<LeadSurfaces>();
                var invalidLeadSurfaces = new List<LeadSurfaces>();

                // Flips are collected in separate lists because leadSurfacesList cannot be changed
                // while it is enumerated.
                foreach (var leadSurfaceCalc in leadSurfacesList)
                {
                    var outwardRefNormal = leadSurfaceCalc.GetOutwardRefNormal(0.5, 0.5);

                    if (leadSurfaceData.RefNormalDir.Value.Dot(in outwardRefNormal).Negative(1e-10))
                    {
                        flippedLeadSurfaces.Add(leadSurfaceCalc.Flip());
                        invalidLeadSurfaces.Add(leadSurfaceCalc);
                    }
                }

                foreach (var invalidLeadSurface in invalidLeadSurfaces)
                {
                    leadSurfacesList.Remove(invalidLeadSurface);
                }

                // Flipped entries are appended after the removals, so they end up behind the
                // unflipped ones and the detected order is not kept.
                foreach (var flippedLeadSurface in flippedLeadSurfaces)
                {
                    leadSurfacesList.Add(flippedLeadSurface);
                }
            }

            // Every entry is flipped into a new list, including those just aligned with the
            // reference normal.
            if (leadSurfaceData.ForcedFlip)
            {
                var flippedLeadSurfacesList = new List<LeadSurfaces>();
                foreach (var leadSurfaceCalc in leadSurfacesList)
                {
                    flippedLeadSurfacesList.Add(leadSurfaceCalc.Flip());
                }

                return flippedLeadSurfacesList;
            }

            return leadSurfacesList;
        }

        /// <summary>
        /// Wraps the single brep in a one-element array so the list overload does all the work.
        /// </summary>
        public static LeadSurfaces? GetLeadSurfaces(this LabeledBrep brep, in LeadSurfaceMetaData leadSurfaceData, double oneMeter)
        {
            return GetLeadSurfaces(new[] { brep }, leadSurfaceData, oneMeter);
        }

        public static IList<LeadSurfaces>? GetCompositeLeadSurfaces(this LabeledBrep brep, in LeadSurfaceMetaData leadSurfaceData, double oneMeter)
        {
            return GetCompositeLeadSurfaces(new[] { brep }, leadSurfaceData, oneMeter);
        }

        public static async Task<(LeadSurfaces? surfaces, CalculationError? error)> GetLeadSurfaces(this QGuid productGuid, ModelMaster model, GeometryCache geomCache, ScopeFilter scopeFilter)
        {
            return await geomCache.GetLeadSurfaces(productGuid, model, scopeFilter, false);
        }

        /// <summary>
        /// Breps are fetched after the surfaces regardless of whether an error came back, so both
        /// results and the error are returned together.
        /// </summary>
        public static async Task<(LeadSurfaces? surfaces, List<LabeledBrep> breps, CalculationError? error)> GetLeadSurfacesWithBreps(this QGuid productGuid, Model model, ScopeFilter scopeFilter)
        {
            var (surfaces, error) = await (await model.GetGeometryCache()).GetLeadSurfaces(productGuid, model, scopeFilter, false);
            var breps = await CalculationUtilities.GetLabeledBreps(productGuid, true, model, scopeFilter);

            return (surfaces, breps, error);
        }

        public static async Task<(List<LeadSurfaces>? surfaces, CalculationError? error)> GetCompositeLeadSurfaces(this QGuid productGuid, ModelMaster model, GeometryCache geomCache, ScopeFilter scopeFilter)
        {
            return await geomCache.GetCompositeLeadSurfaces(productGuid, model, scopeFilter, false);
        }

        /// <summary>
        /// Same as GetLeadSurfacesWithBreps, but returns the list produced by the cache's composite
        /// lookup.
        /// </summary>
        public static async Task<(List<LeadSurfaces>? surfaces, List<LabeledBrep> breps, CalculationError? error)> GetCompositeLeadSurfacesWithBreps(this QGuid productGuid, Model model, ScopeFilter scopeFilter)
        {
            var (surfaces, error) = await (await model.GetGeometryCache()).GetCompositeLeadSurfaces(productGuid, model, scopeFilter, false);
            var breps = await CalculationUtilities.GetLabeledBreps(productGuid, true, model, scopeFilter);

            return (surfaces, breps, error);
        }

        /// <summary>
        /// Sets the specified LeadSurfaceCalc.Method for the current usingblock and restores the previous one on exit.
        /// </summary>
        public class SetMethodForScope : IDisposable
        {
            /// <summary>
            /// The current value is stored before overwriting it; disposing nested scopes in
            /// reverse order of creation restores each outer value in turn, and since Method is
            /// static the change is seen by every thread while the scope is open.
            /// </summary>
            public SetMethodForScope(EMethod methodToSet)
            {
                PreviousMethod = Method;
                Method = methodToSet;
            }

            public void Dispose()
            {
                Method = PreviousMethod;
                GC.SuppressFinalize(this);
            }

            private EMethod PreviousMethod { get; set; }
        }


        #region Private methods

        /// <summary>
        /// Bundles what both detection paths need: the unchanged breps and reference samples, the
        /// optional thickness, and the tolerance in model units.
        /// </summary>
        readonly struct LeadSurfaceInput
        {
            public readonly IEnumerable<LabeledBrep> Breps;
            public readonly IList<IwVector3d> RefSurfaceSamples;
            public readonly double? Thickness;
            public readonly double Tolerance;

            public LeadSurfaceInput(IEnumerable<LabeledBrep> breps, IList<IwVector3d> refSurfaceSamples, double? thickness, double tolerance)
            {
                Breps = breps;
                RefSurfaceSamples = refSurfaceSamples;
                Thickness = thickness;
                Tolerance = tolerance;
            }
        }

        /// <summary>
        /// The tolerance is the smaller of the scaled distance tolerance and
        /// AngleTolLeadSurfsDegrees times a size: with oneMeter = 1000 and thickness 200, 0.1 * 200
        /// = 20, so min(0.5, 20) gives 0.5; a thin part of thickness 2 gives min(0.5, 0.2) = 0.2.
        /// Without a thickness the smallest bounding-box dimension takes its place, and without a
        /// box the scaled distance tolerance is used alone.
        /// </summary>
        private static LeadSurfaceInput GetLeadSurfaceInput(IList<LabeledBrep> labeledBreps, IwVector3d[] refSurfaceSamplesWorld,  double oneMeter, double? thicknessWorld)
        {
            var distTolLeadSurfaces = DistTolLeadSurfsMeter * oneMeter;
            var leadBoundingBoxWorld = GetBoundingBox(labeledBreps);

            var tolerance = thicknessWorld != null
                    ? Math.Min(distTolLeadSurfaces, AngleTolLeadSurfsDegrees * thicknessWorld.Value)
                    : leadBoundingBoxWorld != null
                        ? Math.Min(distTolLeadSurfaces, AngleTolLeadSurfsDegrees * leadBoundingBoxWorld.Value.GetMinDimension())
                        : distTolLeadSurfaces;

            return new LeadSurfaceInput(labeledBreps, refSurfaceSamplesWorld, thicknessWorld, tolerance);
        }
        
        /// <summary>
        /// Merges each brep's own box after transforming it by that brep's Transformation, so the
        /// extent is in world coordinates; breps whose box cannot be calculated are skipped.
        /// </summary>
        private static IwExtent3d? GetBoundingBox(IEnumerable<LabeledBrep> breps)
        {
            var builder = new IwExtent3dBuilder();
            foreach (var labeledBrep in breps)
            {
                var brepBox = labeledBrep.Brep.CalculateBoundingBox();

                if (brepBox.HasValue)
                {
                    var transformedBox = brepBox.Value.GetTransformed(labeledBrep.Transformation);
                    builder.AddExtent(transformedBox);
                }
            }

            return builder.ToExtent(0d);
        }


        #endregion
    }
}
