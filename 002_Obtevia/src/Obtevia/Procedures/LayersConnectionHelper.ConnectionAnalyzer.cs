/*
 * Works out how two layered products meet and builds what later connection steps need.
 * AutoDetectConnection reads each product's lead surfaces from the geometry cache and classifies
 * their relative orientation. For vertical–vertical pairs it measures the other product's brep
 * edges as signed distances to decide between T and L and which product is the source. The other
 * public methods build a ConnectionDescription from two product descriptions and turn it into
 * tweak surfaces and directions, a preprocess handler or an intersection calculator. Failures come
 * back as CalculationError values inside tuples, and each method returns at the first error it
 * meets.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using Obtevia.CalculationBasis;
using Obtevia.GeometryOperations;
using Obtevia.Utils;
using OblaVio;
using OblaVio.BrepVariants;
using OblaVio.Geometry;
using OblaVio.MathUtilities;
using OblaVio.SurfaceAnalysis;
using OblaVio.Transformations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace Obtevia.Procedures
{
    public sealed partial class LayersConnectionHelper
    {
        #region ConnectionAnalyzer class

        sealed partial class ConnectionAnalyzer
        {
            // Public methods: Returns ConnectionInfo

            public async Task<ConnectionInfo?> AutoDetectConnection(QGuid product1, QGuid product2, bool allowAssignRoles, ScopeFilter scopeFilter)
            {
                // The cache is fetched once and serves the lead-surface lookups of both products.
                var geomCache = await _modelContext.GetGeometryCache();
                (var leadSurfaces1, var error1) = await geomCache.GetLeadSurfaces(product1, _modelContext, scopeFilter);
                (var leadSurfaces2, var error2) = await geomCache.GetLeadSurfaces(product2, _modelContext, scopeFilter);

                // If either product has no lead surfaces, the result is no connection rather than
                // an error, so callers see this as nothing detected.
                if (error1.HasValue || error2.HasValue)
                    return null;

                var orientation = CalculateConnectionOrientation(leadSurfaces1!, leadSurfaces2!);
                // The orientation is read from product1's side: vertical against horizontal makes
                // product1 the source of a T connection.
                if (orientation == ConnectionOrientation.VerticalHorizontal)
                    return new ConnectionInfo(product1, product2, EConnectionType.eTConnect);
                // The mirrored case can only become a T with product2 as the source, so it is
                // dropped when roles may not be reassigned.
                if (orientation == ConnectionOrientation.HorizontalVertical)
                    return allowAssignRoles ? new ConnectionInfo(product2, product1, EConnectionType.eTConnect) : null;
                // Only vertical–vertical pairs go on to the distance test; every other
                // orientation, such as horizontal–horizontal or unknown, yields no connection.
                if (orientation != ConnectionOrientation.VerticalVertical)
                    return null;

                // These are product2's edge samples as signed distances from the mid-plane between
                // product1's lead surfaces.
                var signedDistIntv1 = await GetSignedDistanceInterval(leadSurfaces1, product2, scopeFilter);
                var distance1 = leadSurfaces1!.DistanceBetween();
                // T holds when product2's edges reach at least one full thickness of product1 on
                // both sides of its mid-plane. For example, with thickness 0.2 the interval [-1.5,
                // 0.3] contains both -0.2 and 0.2, so the result is T, while [-1.5, 0.1] gives L.
                var seesT1 = signedDistIntv1.ContainsValue(-distance1, 1e-10) && signedDistIntv1.ContainsValue(distance1, 1e-10);
                // Without role assignment product1 stays the source and only the connection type
                // is decided.
                if (!allowAssignRoles)
                    return new ConnectionInfo(product1, product2, seesT1 ? EConnectionType.eTConnect : EConnectionType.eLConnect);

                // The same test is run from product2's side so both products can be compared.
                var signedDistIntv2 = await GetSignedDistanceInterval(leadSurfaces2, product1, scopeFilter);
                var distance2 = leadSurfaces2!.DistanceBetween();
                var seesT2 = signedDistIntv2.ContainsValue(-distance2, 1e-10) && signedDistIntv2.ContainsValue(distance2, 1e-10);

                // When exactly one side sees a T, that side's product becomes the source.
                if (seesT1 && !seesT2)
                    return new ConnectionInfo(product1, product2, EConnectionType.eTConnect);
                if (!seesT1 && seesT2)
                    return new ConnectionInfo(product2, product1, EConnectionType.eTConnect);

                // At this point seesT1 equals seesT2, so either one gives the type.
                var connectionType = seesT1 ? EConnectionType.eTConnect : EConnectionType.eLConnect;
                // d1 is how close the nearer end of product2's edge range lies to product1's
                // mid-plane, for example 0.1 for the interval [-1.5, 0.1]; d2 is the same measure
                // taken the other way.
                var d1 = Math.Min(Math.Abs(signedDistIntv1.Min), Math.Abs(signedDistIntv1.Max));
                var d2 = Math.Min(Math.Abs(signedDistIntv2.Min), Math.Abs(signedDistIntv2.Max));
                var p1 = product1;
                var p2 = product2;
                // For T the product with the larger distance becomes the source, and for L the one
                // with the smaller distance does. For example, with d1 = 0.1 and d2 = 0.4 a T
                // swaps the products and an L keeps them. Values equal within 1e-10 keep the given
                // order.
                if ((connectionType == EConnectionType.eTConnect && d1.Less(d2, 1e-10))
                    || (connectionType == EConnectionType.eLConnect && d1.Greater(d2, 1e-10)))
                    Utils.Std.Swap(ref p1, ref p2);
                return new ConnectionInfo(p1, p2, connectionType);
            }

            // Public methods: Returns tweak info

            public async Task<(CalculationError?, IwSurface?, IwVector3d?, IwSurface?, IwVector3d?)> GetSourceAndTargetTweakInfo(QGuid sourceProduct, QGuid targetProduct, EConnectionType connectionType, ScopeFilter scopeFilter, bool? usePositiveSide = null)
            {
                (var connectionDesc1, var error1) = await GetConnectionDescription(sourceProduct, targetProduct, scopeFilter);
                // Errors from any stage are returned with every geometry slot null.
                if (error1 != null)
                    return (error1, null, null, null, null);
                (var error2, var sourceResSurf, var sourceDir) = await GetTweakInfo(connectionDesc1, usePositiveSide ?? true, connectionType, scopeFilter);
                // With no side given, the source uses its positive side.
                if (error2 != null)
                    return (error2, null, null, null, null);
                (IwSurface? targetResSurf, IwVector3d? targetDir) = (null, IwVector3d.Zero);
                // Only L connections also tweak the target, using the reverted description and by
                // default its negative side. For T the target surface stays null and its direction
                // stays Zero.
                if (connectionType == EConnectionType.eLConnect)
                {
                    (var error3, targetResSurf, targetDir) = await GetTweakInfo(connectionDesc1.GetRevertedConnectionDescription(), usePositiveSide ?? false, connectionType, scopeFilter);
                    if (error3 != null)
                        return (error3, null, null, null, null);
                }
                return (null, sourceResSurf, sourceDir, targetResSurf, targetDir);
            }

            /// <summary>
            /// The given side is passed on explicitly, so it overrides both defaults; the target
            /// parts are computed only for L and then discarded.
            /// </summary>
            public async Task<(IwSurface?, IwVector3d?, CalculationError?)> GetSourceTweakInfo(QGuid sourceProduct, QGuid targetProduct, EConnectionType connectionType, ScopeFilter scopeFilter, bool usePositiveSide)
            {
                (var error, var sourceResSurf, var sourceDir, _, _) = await GetSourceAndTargetTweakInfo(sourceProduct, targetProduct, connectionType, scopeFilter, usePositiveSide);
                return (sourceResSurf, sourceDir, error);
            }

            // Public methods: Returns calculator

            public async Task<(CalculationError?, IntersectionCalculator?)> GetIntersectionCalculator(QGuid sourceProduct, QGuid targetProduct, ScopeFilter scopeFilter)
            {
                (var sourceProductDescription, var error1) = await GetProductDescription(sourceProduct, scopeFilter);
                if (error1 != null)
                    return (error1, null);
                (var targetProductDescription, var error2) = await GetProductDescription(targetProduct, scopeFilter);
                if (error2 != null)
                    return (error2, null);

                // The orientation is taken from the source's point of view; the overload below
                // fetches the source description again only for non-vertical–vertical cases.
                var connectionOrientation = CalculateConnectionOrientation(sourceProductDescription.LeadSurfaces, targetProductDescription.LeadSurfaces);
                return await GetIntersectionCalculator(connectionOrientation, sourceProduct, targetProduct, scopeFilter);
            }

            // Public methods: Returns preprocess handler

            public async Task<(ProductPreprocessHandler?, CalculationError?)> GetPreprocessHandler(QGuid sourceProduct, QGuid targetProduct, ScopeFilter scopeFilter)
            {
                (var connectionDesc, var error) = await GetConnectionDescription(sourceProduct, targetProduct, scopeFilter);
                if (error != null)
                    return (null, error);
                // The public entry always requests the positive side.
                return await GetPreprocessHandler(connectionDesc, scopeFilter, true);
            }

            // Private methods

            async Task<(ProductPreprocessHandler?, CalculationError?)> GetPreprocessHandler(ConnectionDescription connectionDescription, ScopeFilter scopeFilter, bool usePositiveSide)
            {
                using var scope = QLog.NamedScope(QLogArea.Calc, "BrepIntersectionHandler.CheckIntersectingCase");

                // Instance paths, aggregates included, come from the source product, while the cut
                // planes come from the target.
                var sourceProduct = connectionDescription.SourceProduct.Product;
                (var error, var instancePaths) = await TryCollectInstancePathsWithAggregates(_modelContext, sourceProduct, scopeFilter);
                if (error.HasValue)
                    return (null, error);

                var leadSurfaces = connectionDescription.TargetProduct.LeadSurfaces!;
                // Both lead surfaces of the target are turned into result surfaces for cutting the
                // source, and their normal directions are handed to the handler so it can tell the
                // two sides apart.
                var planeRefResSurf = await GetResultSurfaceForCut(leadSurfaces.GetReferenceSurface(), sourceProduct, scopeFilter);
                var planeOpposResSurf = await GetResultSurfaceForCut(leadSurfaces.GetOpposingSurface()!, sourceProduct, scopeFilter);
                var refSurfNormalIsOutward = leadSurfaces.ReferenceSurfaceNormalIsOutward();
                var opposSurfNormalIsOutward = leadSurfaces.OpposingSurfaceNormalIsOutward();

                // Debug view: the reference cut surface is drawn green and the opposing one red.
                if (_drawDebugGraphics)
                {
                    Gfx.Erase();
                    Gfx.Green();
                    planeRefResSurf.Draw();
                    Gfx.Red();
                    planeOpposResSurf.Draw();
                    Gfx.Show();
                }

                var handler = new BrepIntersectionHandler(planeRefResSurf, planeOpposResSurf, refSurfNormalIsOutward, opposSurfNormalIsOutward);
                // The map starts empty, is passed to FillFromInstancePaths together with the side
                // flag, and is then handed on inside the returned ProductPreprocessHandler.
                var pathToColor = new Dictionary<GeometryTable.InstancePath, int>();
                await handler.FillFromInstancePaths(instancePaths!, pathToColor, usePositiveSide);
                return (new ProductPreprocessHandler(handler, instancePaths!, pathToColor), null);
            }

            async Task<(CalculationError?, IntersectionCalculator?)> GetIntersectionCalculator(ConnectionOrientation connectionOrientation, QGuid sourceProduct, QGuid targetProduct, ScopeFilter scopeFilter)
            {
                // Vertical–vertical pairs need no geometry, so no descriptions or curve are
                // fetched.
                if (connectionOrientation == ConnectionOrientation.VerticalVertical)
                    return (null, new VerticalVerticalIntersectionCalculator());

                (var product, var error) = await GetProductDescription(sourceProduct, scopeFilter);
                if (error != null)
                    return (error, null);

                // The source's lead-surface spacing and the intersection curve are what the
                // vertical–horizontal calculator is built from.
                var dist = product.LeadSurfaces.DistanceBetween();
                var intersectionCurve = await GetIntersectionCurve(sourceProduct, targetProduct, scopeFilter);
                // A missing curve becomes an error recorded against the source product.
                if (intersectionCurve == null)
                {
                    var message = new CalculationError(QLogLevel.Error, "Can't get intersection curve", null, sourceProduct);
                    return (message, null);
                }
                return (null, new VerticalHorizontalIntersectionCalculator(intersectionCurve, dist));
            }

            // Private methods: Connection orientation

            private static string? GetOrientationAndConnectionTypeErrorMessage(ConnectionOrientation orientation, EConnectionType connectionType)
            {
                // Orientation errors take precedence over the type-specific check below.
                var message = ConnectionAnalyzer.GetOrientationErrorMessage(orientation);
                if (!string.IsNullOrEmpty(message))
                    return message;
                // A vertical–horizontal pair can only be joined as T, so L is rejected here.
                if (orientation == ConnectionOrientation.VerticalHorizontal && connectionType == EConnectionType.eLConnect)
                    return Localization.ConnectLayersVerticalHorizontalLType;
                return null;
            }

            private static string? GetOrientationErrorMessage(ConnectionOrientation orientation)
            {
                // VerticalHorizontal and VerticalVertical fall through to the default, so they
                // produce no message.
                switch (orientation)
                {
                    case ConnectionOrientation.Unknown:
                        return Localization.ConnectLayersOrientationError;
                    case ConnectionOrientation.HorizontalVertical:
                        return Localization.ConnectLayersHorizontalVertical;
                    case ConnectionOrientation.HorizontalHorizontal:
                        return Localization.ConnectLayersHorizontalHorizontal;
                    default:
                        return null;
                }
            }

            // Private methods: Tweak info

            private async Task<(ConnectionDescription?, CalculationError?)> GetConnectionDescription(QGuid sourceProduct, QGuid targetProduct, ScopeFilter scopeFilter)
            {
                (var sourceProductDescription, var error1) = await GetProductDescription(sourceProduct, scopeFilter);
                if (error1 != null)
                    return (null, error1);
                (var targetProductDescription, var error2) = await GetProductDescription(targetProduct, scopeFilter);
                if (error2 != null)
                    return (null, error2);
                (var connectionOrientation, var message) = ConnectionAnalyzer.GetConnectionOrientation(sourceProductDescription.LeadSurfaces, targetProductDescription.LeadSurfaces, EConnectionType.eTConnect);
                // The orientation check always assumes a T connection here; any message becomes an
                // error that names both products.
                if (!string.IsNullOrEmpty(message))
                {
                    var error = new CalculationError(QLogLevel.Error, message!, message!, new List<QGuid> { sourceProduct, targetProduct });
                    return (null, error);
                }
                return (new ConnectionDescription(sourceProductDescription, targetProductDescription, connectionOrientation), null);
            }

            // Private methods: IntersectionCalculator

            private async Task<IwCurve?> GetIntersectionCurve(QGuid sourceProduct, QGuid targetProduct, ScopeFilter scopeFilter)
            {
                (var sourceProductDescription, var error1) = await GetProductDescription(sourceProduct, scopeFilter);
                if (error1 != null)
                    return null;
                (var targetProductDescription, var error2) = await GetProductDescription(targetProduct, scopeFilter);
                if (error2 != null)
                    return null;

                var sourceBreps = sourceProductDescription.Breps;
                var targetBreps = targetProductDescription.Breps;
                // Each product needs at least one brep, and only the first of each is used.
                if (sourceBreps.Count == 0 || targetBreps.Count == 0)
                    return null;

                var sourceBrep = sourceBreps[0];
                var targetBrep = targetBreps[0];
                var leadSurfaces1 = sourceProductDescription.LeadSurfaces;
                var leadSurfaces2 = targetProductDescription.LeadSurfaces;
                var midSurface1 = leadSurfaces1!.GetMidSurface(sourceBrep);
                var midSurface2 = leadSurfaces2!.GetMidSurface(targetBrep);

                // Without a mid-surface on either side no curve is attempted.
                if (midSurface1 == null || midSurface2 == null)
                    return null;

                // Create intersection curve, apply transformations to those surfaces
                midSurface1 = midSurface1.GetTransformed(sourceBrep.Transformation);
                midSurface2 = midSurface2.GetTransformed(targetBrep.Transformation);

                midSurface1.Copy(out IwSurface extSrcSurf);

                // The source mid-surface is extended until it fully crosses the target
                // mid-surface, so a partial overlap can still yield a complete curve.
                extSrcSurf.ExtendTillFullIntersectionWith(midSurface2, leadSurfaces1!.Tolerance);

                var c = new[] { true, true };
                var iccs = new List<IwCurve>();
                // The intersection runs over both natural UV domains, with the source's
                // lead-surface tolerance and an angular tolerance of 0.01 degrees converted to
                // radians.
                extSrcSurf.GlobalSurfaceIntersect(extSrcSurf.NaturalUVDomain, midSurface2, midSurface2.NaturalUVDomain, c, leadSurfaces1.Tolerance, Teltazo.SolidsSharp.Core.IwMath.DegreesToRadians(0.01), iccs, null, null, null, null);
                // Only a single resulting curve is accepted; none or several give null.
                if (iccs.Count == 1)
                {
                    var curve = iccs[0];
                    return curve;
                }

                return null;
            }

            // Private methods: Returns signed distance interval

            private async Task<IwExtent1d> GetSignedDistanceInterval(LeadSurfaces leadSurfaces, QGuid otherProduct, ScopeFilter scopeFilter)
            {
                var surface = leadSurfaces.GetReferenceSurface()!;
                var otherBreps = await CalculationUtilities.GetLabeledBreps(otherProduct, true, _modelContext, scopeFilter);
                // Moving the reference-surface distance by half the spacing measures from the
                // mid-plane. With an outward normal, points inside a layer of thickness d lie at
                // -d to 0 from the reference surface, so +0.5d maps them to -0.5d..0.5d. With an
                // inward normal they lie at 0 to d and -0.5d gives the same range.
                var correctionDist = (leadSurfaces.ReferenceSurfaceNormalIsOutward() ? 0.5 : -0.5) * leadSurfaces.DistanceBetween();
                // Each sampled edge position of the other product's labeled breps gives one
                // shifted signed distance.
                var distances = CalculationUtilities.SampleBrepEdges(otherBreps).Select(pair => surface.SignedDistanceToPoint(pair.position, true) + correctionDist);
                // The extent spans the sampled distances, which is what the T test and the d1 and
                // d2 values in AutoDetectConnection read.
                return new IwExtent1d(distances);
            }
        }

        #endregion
    }
}
