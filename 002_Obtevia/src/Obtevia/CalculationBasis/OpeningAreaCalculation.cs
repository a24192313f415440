/*
 * Finds the geometry of the opening that a product fills in a host element. The host is looked up
 * first through model relations, and if that fails, through a spatial-tree search that scores
 * nearby construction elements. Either path builds a CalculationData that is passed to
 * OpeningAreaGeometryCalculation.CalculateOpening. If that fails, the product's own projection
 * brep can be used instead. Failures come back as CalculationError values rather than exceptions.
 * After each async step isCanceledWithYield is polled, and a (null, null) result means the work
 * was cancelled or stopped without an error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Teltazo.SolidsSharp.Core;
using Obtevia.GeometryOperations;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.RelationTable;
using OblaVio.BoundingBoxes;
using OblaVio.BrepVariants;
using OblaVio.MathUtilities;

namespace Obtevia.CalculationBasis
{
    public static class OpeningAreaCalculation
    {
        /// <summary>
        /// Shared tolerance for extent containment, interval disjointness and size comparisons
        /// during the spatial host search.
        /// </summary>
        private const double ConfusionTolerance = 1e-10;

        public static async Task<(Brep? Value, CalculationError? Error)> GetOpeningBrep(Model model, QGuid product, ScopeFilter scopeFilter, Func<Task<bool>> isCanceledWithYield, bool includeProjectionBreps = true)
        {
            // 1. Calculate Opening brep.
            var (brepOpening, errorOpening) = await GetOpeningBrepFromHost(model, product, scopeFilter, isCanceledWithYield);

            // A cancelled lookup also returns here, because it yields a null error.
            if (!includeProjectionBreps || errorOpening is null) // the projection brep is only used when the opening brep could not be calculated
            {
                return (brepOpening, errorOpening);
            }

            if (await isCanceledWithYield())
            {
                return (null, null);
            }

            // 2. Calculate projection brep.
            var (brepGroundProj, errorGroundProj) = await GetProjectionBrep(model, product, scopeFilter, isCanceledWithYield);

            // When the fallback runs, the opening error is discarded and the projection result,
            // successful or not, is returned in its place.
            return (brepGroundProj, errorGroundProj);
        }

        /// <summary>
        /// A cancelled relation lookup returns (null, null), so the null-error check below returns
        /// it directly and the spatial search is skipped.
        /// </summary>
        public static async Task<(OpeningAreaGeometryCalculation.CalculationData? CalculationData, CalculationError? Error)> GetOpeningCalculationData(Model model, QGuid product, ScopeFilter scopeFilter, Func<Task<bool>> isCanceledWithYield)
        {
            // Get calculation data from related host.
            var (optCalculationData, error) = await GetDataByRelation(model, product, scopeFilter, isCanceledWithYield);

            if (error is null)
                return (optCalculationData, error);

            if (await isCanceledWithYield())
                return (null, null);

            // Get calculation data by spatial searching.
            return await GetDataBySpatialQuery(model, product, scopeFilter, isCanceledWithYield);
        }

        private static async Task<(Brep? Value, CalculationError? Error)> GetOpeningBrepFromHost(Model context, QGuid product, ScopeFilter scopeFilter, Func<Task<bool>> isCanceledWithYield)
        {
            const string methodName = nameof(GetOpeningBrepFromHost);

            var (optCalculationData, error) = await GetOpeningCalculationData(context, product, scopeFilter, isCanceledWithYield);

            // A (null, null) pair from the lookup, caused by cancellation or by a missing oriented
            // box in the spatial path, is turned into a "cannot find" error here.
            if (optCalculationData is null)
            {
                if (error is not null)
                    return (null, error.Value.WrapInContext(QLogLevel.Error, methodName));
                else
                    return (null, new CalculationError(QLogLevel.Error, $"{methodName}: cannot find opening data", null, product));
            }

            if (await isCanceledWithYield())
                return (null, null);

            // Any exception from the geometry calculation becomes a generic error, and the
            // exception details are not kept.
            try
            {
                var brepOpening = OpeningAreaGeometryCalculation.CalculateOpening(optCalculationData.Value);
                if (brepOpening.IsEmpty())
                {
                    return (null, new CalculationError(QLogLevel.Error, $"{methodName}: failed to calculate opening brep", null, product));
                }

                return (brepOpening, null);
            }
            catch
            {
                return (null, new CalculationError(QLogLevel.Error, $"{methodName}: unexpected error when calculating opening geometry", null, product));
            }
        }

        /// <summary>
        /// Unlike the other helpers, a failure here gives Brep.Empty() rather than null, so Value
        /// is never null; cancellation gives an empty brep with no error.
        /// </summary>
        private static async Task<(Brep Value, CalculationError? Error)> GetProjectionBrep(Model model, QGuid product, ScopeFilter scopeFilter, Func<Task<bool>> isCanceledWithYield)
        {
            const string methodName = nameof(GetProjectionBrep);
            var labeledBreps = await CalculationUtilities.GetLabeledBreps(product, true, model, scopeFilter);
            if (labeledBreps.Count == 0)
            {
                return (Brep.Empty(), new CalculationError(QLogLevel.Error, Localization.NoGeometryFound, Localization.NoGeometryFound, product));
            }

            if (await isCanceledWithYield())
                return (Brep.Empty(), null);

            var (projBrep, error) = CalculationUtilities.GetProjectionBrep(labeledBreps, true);
            if (projBrep.IsEmpty())
            {
                // The utility's own error text is embedded in the message string, not passed on as
                // a separate error.
                return (Brep.Empty(), new CalculationError(QLogLevel.Error, $"{methodName}:{error}", null, product));
            }

            return (projBrep, null);
        }

        /// <summary>
        /// Chooses a host without relations: candidates come from the spatial tree queried with the
        /// opening extent, are filtered by type, extent and an oriented-box check, and the one with
        /// the smallest weighted distance wins.
        /// </summary>
        private static async Task<(OpeningAreaGeometryCalculation.CalculationData? CalculationData, CalculationError? Error)> GetDataBySpatialQuery(Model model, QGuid product, ScopeFilter scopeFilter, Func<Task<bool>> isCanceledWithYield)
        {
            var spatialTree = await model.GetSpatialTree();
            var geometryTable = await model.GetGeometry();
            var relationTable = await model.GetRelationTable();
            var optOpeningExtent = await CalculationUtilities.GetExtents(product, false, geometryTable, relationTable, scopeFilter);
            // The geometry table reference is dropped here and fetched again before the candidate
            // loop.
            geometryTable = null;

            if (optOpeningExtent is not IwExtent3d extentOpening)
            {
                return (null, new CalculationError(QLogLevel.Error, Localization.NoGeometryFound, Localization.NoGeometryFound, product));
            }

            if (await isCanceledWithYield())
                return (null, null);

            var openingBreps = await CalculationUtilities.GetLabeledBreps(product, true, model, scopeFilter);
            if (openingBreps.Count == 0)
            {
                return (null, new CalculationError(QLogLevel.Error, Localization.NoGeometryFound, Localization.NoGeometryFound, product));
            }

            if (await isCanceledWithYield())
                return (null, null);

            var optOpeningOBB = CalculationUtilities.GetOrientedBoundingBox(openingBreps, false);
            if (optOpeningOBB is not IwPseudoBox openingOBB)
            {
                // No error is reported when the opening has no oriented box; the caller turns this
                // into a "cannot find" error.
                return (null, null);
            }

            // For example, an opening OBB diagonal of 2.0 gives expandVal 0.02, and that is how
            // far each candidate host OBB is inflated before the overlap test.
            var expandVal = openingOBB.DiagonalVector.Length() * 0.01; // Arbitrary value serving as a quality filter between openingOBB and candidate hostOBB, compared to gap between both OBBs.
            var openingOBBDirs = openingOBB.GetBasis();
            var openingOBBIntvs = BoundingBoxUtilities.GetOBBIntervals(openingOBB);
            // Axis indices sorted by descending interval length, so the first two entries are the
            // opening's two largest directions.
            var orderedOBBDirIndices = OrderOBBDirections(openingOBBIntvs);
            // Edge sample points are supplied only on this path; the relation path passes null.
            var openingBrepSamplePoints = CalculationUtilities.SampleBrepEdges(openingBreps).ToList();

            if (await isCanceledWithYield())
                return (null, null);

            var declarationTable = await model.GetDeclarationTable();
            relationTable = await model.GetRelationTable();
            geometryTable = await model.GetGeometry();

            var probeResult = spatialTree.QueryObjects(in extentOpening, scopeFilter, ConfusionTolerance);
            var minDist = double.MaxValue;
            OpeningAreaGeometryCalculation.CalculationData? optMinCalcData = null;

            // Seeding the set with the product and all its parents keeps them from ever being
            // picked as their own host. The Add check in the loop also skips repeated candidates
            // that map to the same top-level element.
            var seenBuildingElements = new HashSet<QGuid>
            {
                product
            };
            seenBuildingElements.UnionWith(CalculationUtilities.GetAllParents(product, relationTable, scopeFilter));

            foreach (var candidateGuid in probeResult)
            {
                if (await isCanceledWithYield())
                    return (null, null);

                var candidateHostTopLevelGuid = CalculationUtilities.GetTopLevelGuid(candidateGuid, declarationTable, relationTable, scopeFilter);

                if (!seenBuildingElements.Add(candidateHostTopLevelGuid) || TypesUtilities.IsNotConstructionElement(declarationTable, candidateHostTopLevelGuid))
                    continue;

                var optHostExtent = await CalculationUtilities.GetExtents(candidateHostTopLevelGuid, false, geometryTable, relationTable, scopeFilter);
                if (optHostExtent == null)
                    continue;

                var hostExtent = optHostExtent.Value;
                // Skips hosts whose extent lies entirely within the opening's extent.
                if (hostExtent.IsContainedBy(in extentOpening, ConfusionTolerance))
                    continue;

                // The cheap OBB test runs before the lead-surface calculation, which is the more
                // expensive step.
                if (!await HostOBBCheck(candidateHostTopLevelGuid, expandVal, openingOBBDirs, openingOBBIntvs, orderedOBBDirIndices, model, scopeFilter))
                    continue;

                var (candidateLeadSurfaces, candidateHostBreps, candidateError) = await LeadSurfaceCalc.GetLeadSurfacesWithBreps(candidateHostTopLevelGuid, model, scopeFilter);
                if (candidateError is not null)
                    continue;

                var calcData = new OpeningAreaGeometryCalculation.CalculationData(candidateLeadSurfaces, candidateHostBreps, openingBreps, false, openingBrepSamplePoints);

                var dist = OpeningAreaGeometryCalculation.WeightedDistanceFromCandidateHost(in calcData, in extentOpening);
                // The tolerance is 0.1% of the best distance so far, so with minDist 10.0 it is
                // 0.01. A candidate within that band counts as a tie and replaces the current best
                // only if IsPreferredHostType accepts it.
                var eps = minDist * 1e-3; // relative epsilon
                if (DoubleCompare.Less(dist, minDist, eps) || (DoubleCompare.Equal(dist, minDist, eps) && TypesUtilities.IsPreferredHostType(declarationTable, candidateHostTopLevelGuid)))
                {
                    optMinCalcData = calcData;
                    minDist = dist;
                }
            }

            if (optMinCalcData is null)
            {
                return (null, new CalculationError(QLogLevel.Error, "Cannot find host element by spatial tree searching", null, product));
            }
            else
            {
                return (optMinCalcData, null);
            }
        }

        /// <summary>
        /// Follows product → opening through FillsElementToOpening, then opening → host through
        /// VoidsSubtractionToElement. The opening breps come from the opening element, not from the
        /// product.
        /// </summary>
        private static async Task<(OpeningAreaGeometryCalculation.CalculationData? CalculationData, CalculationError? Error)> GetDataByRelation(Model model, QGuid product, ScopeFilter scopeFilter, Func<Task<bool>> isCanceledWithYield)
        {
            var relationTable = await model.GetRelationTable();
            var opening = relationTable.GetSingleRelated(product, GuidRelationEnum.FillsElementToOpening, scopeFilter);
            // If no opening is related, the host becomes QGuid.Empty and fails the validity check
            // below.
            var hostGuid = opening.IsValid ? relationTable.GetSingleRelated(opening, GuidRelationEnum.VoidsSubtractionToElement, scopeFilter) : QGuid.Empty;

            // invalid host, perform slow search
            if (!hostGuid.IsValid)
            {
                return (null, new CalculationError(QLogLevel.Error, $"Cannot find host by ifc relation", null, product));
            }
            var (leadSurfaces, hostBreps, error) = await LeadSurfaceCalc.GetLeadSurfacesWithBreps(hostGuid, model, scopeFilter);
            if (error is not null)
                return (null, error);

            if (await isCanceledWithYield())
                return (null, null);

            var openingBreps = await CalculationUtilities.GetLabeledBreps(opening, true, model, scopeFilter);
            if (openingBreps.Count == 0)
            {
                return (null, new CalculationError(QLogLevel.Error, Localization.NoGeometryFound, Localization.NoGeometryFound, product));
            }

            return (new OpeningAreaGeometryCalculation.CalculationData(leadSurfaces, hostBreps, openingBreps, true, null), null);
        }

        /// <summary>
        /// The host OBB is built in the opening's basis, so its intervals can be compared axis by
        /// axis with the opening's. The host must reach at least half the opening's length along
        /// the opening's two largest directions, and after expansion it must overlap the opening on
        /// all three axes.
        /// </summary>
        private static async Task<bool> HostOBBCheck(QGuid hostGuid, double expandDist, IwBasis openingOBBDirs, IwExtent1d[] openingOBBIntvs, int[] orderedOBBDirIndices, Model context, ScopeFilter scopeFilter)
        {
            var optHostBBox = await CalculationUtilities.GetOrientedBoundingBox(hostGuid, openingOBBDirs, context, scopeFilter, false);
            if (optHostBBox is not IwPseudoBox hostOBB)
            {
                return false;
            }

            var hostOBBIntvs = BoundingBoxUtilities.GetOBBIntervals(hostOBB);

            // For example, opening lengths (1.2, 2.0, 0.1) order as [1, 0, 2], so the host needs
            // at least 1.0 on axis 1 and 0.6 on axis 0.
            var idxBigger = orderedOBBDirIndices[0];
            var idxSmaller = orderedOBBDirIndices[1];
            // If there is a bigger size difference between host OBB and candidate host OBB in respect to the two bigger principal directions
            // of opening OBB, the candidate does not seem to be a good home for the opening with the spatial location.
            if (DoubleCompare.Less(hostOBBIntvs[idxBigger].Length, 0.5 * openingOBBIntvs[idxBigger].Length, ConfusionTolerance) ||
                DoubleCompare.Less(hostOBBIntvs[idxSmaller].Length, 0.5 * openingOBBIntvs[idxSmaller].Length, ConfusionTolerance))
            {
                return false;
            }

            // Expansion by expandDist lets hosts just touching the opening, or separated by a
            // small gap, still pass the disjointness test.
            hostOBB = hostOBB.GetAbsoluteExpanded(expandDist);

            // Apply opening OBB to check on coarse intersection
            hostOBBIntvs = BoundingBoxUtilities.GetOBBIntervals(hostOBB);
            return !openingOBBIntvs[0].AreDisjoint(in hostOBBIntvs[0], ConfusionTolerance) && !openingOBBIntvs[1].AreDisjoint(in hostOBBIntvs[1], ConfusionTolerance) &&
                   !openingOBBIntvs[2].AreDisjoint(in hostOBBIntvs[2], ConfusionTolerance);
        }

        /// <summary>
        /// Returns the axis indices 0–2 sorted by descending interval length; the order of equal
        /// lengths is not defined because Array.Sort is not stable.
        /// </summary>
        private static int[] OrderOBBDirections(IwExtent1d[] obbIntvs)
        {
            int[] indices = { 0, 1, 2 };
            var sizes = obbIntvs.Select(intv => intv.Length).ToArray();
            Array.Sort(indices, (i1, i2) =>
            {
                return sizes[i2].CompareTo(sizes[i1]);
            });
            return indices;
        }
    }
}
