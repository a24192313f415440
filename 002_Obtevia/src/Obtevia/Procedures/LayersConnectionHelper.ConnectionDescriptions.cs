/*
 * Builds descriptions of two connected products from their lead surfaces and breps, classifies the
 * connection as vertical or horizontal on each side, and works out the surface and direction
 * toward which the source product is tweaked. For cuts, it decides whether a lead surface is used
 * as is or extended. The matcher pairs source and target products into exact-match pairs and
 * no-match pairs, using material-to-product maps and sorted layers. Tweak info needs a preprocess
 * result surface first; the direction is then measured against that surface on the source
 * product's lead faces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using Obtevia.CalculationBasis;
using Obtevia.GeometryOperations;
using Obtevia.Library;
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using OblaVio.MathUtilities;
using OblaVio.PointHits;
using OblaVio.SurfaceAnalysis;
using OblaVio.Transformations;

#pragma warning disable CS0618

namespace Obtevia.Procedures
{
    public sealed partial class LayersConnectionHelper
    {
        internal sealed partial class ConnectionAnalyzer
        {
            /// <summary>
            /// Returns either a description or an error, never both. When LeadSurfaceCalc reports
            /// an error, the lead surfaces and breps it returned are dropped.
            /// </summary>
            private async Task<(ProductDescription? ProductDescription, CalculationError? Error)> GetProductDescription(QGuid product,
                ScopeFilter scopeFilter)
            {
                (LeadSurfaces leadSurfaces, List<LabeledBrep> labeledBreps, CalculationError? error) =
                    await LeadSurfaceCalc.GetLeadSurfacesWithBreps(product, _modelContext, scopeFilter);

                if (error != null)
                    return (null, error);

                ProductDescription productDescription = new(product, leadSurfaces, labeledBreps);
                return (productDescription, null);
            }

            /// <summary>
            /// The first word describes the source product and the second the target.
            /// CalculateConnectionOrientation never yields Unknown.
            /// </summary>
            private enum ConnectionOrientation
            {
                Unknown,
                VerticalVertical,
                VerticalHorizontal,
                HorizontalVertical,
                HorizontalHorizontal
            }

            private sealed class ConnectionDescription
            {
                public readonly ProductDescription SourceProduct;
                public readonly ProductDescription TargetProduct;
                public readonly ConnectionOrientation ConnectionOrientation;

                public ConnectionDescription(ProductDescription sourceProduct, ProductDescription targetProduct, ConnectionOrientation connectionOrientation)
                {
                    SourceProduct = sourceProduct;
                    TargetProduct = targetProduct;
                    ConnectionOrientation = connectionOrientation;
                }

                /// <summary>
                /// Swaps the source and target roles but copies the orientation value unchanged, so
                /// VerticalHorizontal stays VerticalHorizontal on the reverted description.
                /// </summary>
                public ConnectionDescription GetRevertedConnectionDescription()
                {
                    return new ConnectionDescription(TargetProduct, SourceProduct, ConnectionOrientation);
                }
            }

            private sealed class ProductDescription
            {
                public readonly QGuid Product;
                public readonly LeadSurfaces LeadSurfaces;
                public readonly List<LabeledBrep> Breps;

                public ProductDescription(QGuid product, LeadSurfaces leadSurfaces, List<LabeledBrep> breps)
                {
                    Product = product;
                    LeadSurfaces = leadSurfaces;
                    Breps = breps;
                }
            }

            /// <summary>
            /// On success the error is null and both the surface and the direction are set. On
            /// failure only the error is set.
            /// </summary>
            private async Task<(CalculationError? Error, IwSurface? TweakSurface, IwVector3d? TweakDirection)> GetTweakInfo(
                ConnectionDescription connectionDescription, bool usePositiveSide, EConnectionType connectionType, ScopeFilter scopeFilter)
            {
                // The reversed-side flag flips the side only for cuts. For every other connection
                // type it has no effect here.
                if (_useReversedSide && connectionType == EConnectionType.Cut)
                    usePositiveSide = !usePositiveSide;

                ProductDescription sourceProductDesc = connectionDescription.SourceProduct;
                QGuid element = sourceProductDesc.Product;

                // The direction is measured against this surface, so a missing surface stops the
                // method before the direction is computed.
                IwSurface? tweakSurface = await GetTweakSurface(connectionDescription, usePositiveSide, scopeFilter);
                if (tweakSurface == null)
                {
                    return (new CalculationError(QLogLevel.Error, "Failed to define surface to tweak to", null, element)
                        , null, null);
                }

                // Only the source product's breps and lead surfaces are searched for the
                // direction. The target product contributes only through the tweak surface.
                IwVector3d? tweakDirection = GetTweakDirection(sourceProductDesc.Breps, sourceProductDesc.LeadSurfaces, tweakSurface, connectionDescription.ConnectionOrientation);
                if (tweakDirection == null)
                {
                    return (new CalculationError(QLogLevel.Error, "Failed to get tweak direction", null, element)
                        , null, null);
                }

                return (null, tweakSurface, tweakDirection.Value);
            }

            /// <summary>
            /// The orientation is returned even when the message reports that it does not fit the
            /// connection type, so callers must check the message.
            /// </summary>
            private static (ConnectionOrientation ConnectionOrientation, string? ErrorMessage) GetConnectionOrientation(LeadSurfaces sourceLeadSurfaces, 
                LeadSurfaces targetLeadSurfaces, EConnectionType connectionType)
            {
                ConnectionOrientation connectionOrientation = CalculateConnectionOrientation(sourceLeadSurfaces, targetLeadSurfaces);
                string? incompatibilityError = GetOrientationAndConnectionTypeErrorMessage(connectionOrientation, connectionType);

                return (connectionOrientation, incompatibilityError);
            }

            private static ConnectionOrientation CalculateConnectionOrientation(LeadSurfaces sourceLeadSurfaces, LeadSurfaces targetLeadSurfaces)
            {
                IwVector3d sourceLeadSurfaceNormal = EvaluateReferenceSurfaceNormal(sourceLeadSurfaces);
                IwVector3d targetLeadSurfaceNormal = EvaluateReferenceSurfaceNormal(targetLeadSurfaces);

                bool sourceVertical = IsVerticalDirection(sourceLeadSurfaceNormal);
                bool targetVertical = IsVerticalDirection(targetLeadSurfaceNormal);

                // The four boolean cases cover every combination, so no default arm is needed.
                return (sourceVertical, targetVertical) switch
                {
                    (true, true) => ConnectionOrientation.VerticalVertical,
                    (true, false) => ConnectionOrientation.VerticalHorizontal,
                    (false, true) => ConnectionOrientation.HorizontalVertical,
                    (false, false) => ConnectionOrientation.HorizontalHorizontal
                };

                // A normal between 45 and 135 degrees from +Z, bounds included, counts as
                // vertical. For example, normal (1,0,0) is 90 degrees and counts as vertical,
                // while (0,0,1) is 0 degrees and counts as horizontal; exactly 45 degrees counts
                // as vertical.
                static bool IsVerticalDirection(IwVector3d dir) =>
                    DoubleCompare.GreaterOrEqual(dir.AngleBetweenInDegrees(IwVector3d.UnitZ), 45.0) &&
                    DoubleCompare.LessOrEqual(dir.AngleBetweenInDegrees(IwVector3d.UnitZ), 135.0);
            }

            /// <summary>
            /// Across the lead faces of every brep, finds the face vertex nearest the target
            /// surface and takes the face normal there as a provisional direction. The
            /// five-argument overload then turns it into the final tweak direction.
            /// </summary>
            private static IwVector3d? GetTweakDirection(List<LabeledBrep> labeledBreps, LeadSurfaces leadSurfaces,
                IwSurface targetSurface, ConnectionOrientation connectionOrientation)
            {
                IwVector3d? artificialLeadDirection = null;

                TransformSRT targetTransformSRT = TransformSRT.Identity();
                Face targetFace = Face.Empty();
                Vertex closestVertex = Vertex.Empty();
                // It starts at double.MaxValue so the first face with a vertex always wins.
                double smallestSegmentLength = double.MaxValue;

                foreach (LabeledBrep labeledBrep in labeledBreps)
                {
                    IList<Face> leadFaces = leadSurfaces.GetLeadFaces(labeledBrep);
                    // Breps with no lead faces add nothing to the search.
                    if (leadFaces == null || leadFaces.Count == 0)
                        continue;

                    foreach (Face face in leadFaces)
                    {
                        TransformSRT brepTransform = labeledBrep.Transformation;
                        // Face vertices are in the brep's own frame, so the target surface is
                        // moved into that frame with the inverse transform. The identity case
                        // skips the transform.
                        IwSurface transformedSurf = targetSurface;

                        if (!brepTransform.IsIdentity)
                            transformedSurf = brepTransform.Invert().GetTransformedSurface(targetSurface);

                        // FirstOrDefault yields an empty vertex when the face has none, and the
                        // IsNull check below catches it.
                        Vertex closestFaceVertex = face.EnumerateVertices()
                            .OrderBy(vertex => SurfaceAnalysis.DistanceToPoint(transformedSurf, vertex.GetPoint(), true, false))
                            .FirstOrDefault();

                        if (closestFaceVertex.IsNull())
                            continue;

                        // The winning vertex's distance is computed again because OrderBy does not
                        // keep the keys.
                        double segmentLength = SurfaceAnalysis.DistanceToPoint(transformedSurf, closestFaceVertex.GetPoint(), true, false);

                        // Only a strictly larger distance is skipped, so on equal distances the
                        // later face replaces the earlier one.
                        if (segmentLength > smallestSegmentLength)
                            continue;

                        smallestSegmentLength = segmentLength;
                        targetFace = face;
                        closestVertex = closestFaceVertex;
                        // The final direction is worked out in that brep's frame.
                        targetTransformSRT = brepTransform;
                        // The normal is stored for the latest winner only. If that normal is null,
                        // the result is null even when an earlier face gave one.
                        artificialLeadDirection = targetFace
                            .GetFaceNormalInPoint(closestVertex.GetPoint(), closestVertex.GetTolerance());
                    }
                }

                // Null when no lead face had a vertex, or when the last chosen face gave no
                // normal.
                if (artificialLeadDirection == null)
                    return null;

                return GetTweakDirection(targetFace, artificialLeadDirection.Value, closestVertex, targetTransformSRT, connectionOrientation);
            }

            /// <summary>
            /// Returns null whenever the preprocess step reports an error; otherwise returns the
            /// handler's result surface.
            /// </summary>
            private async Task<IwSurface?> GetTweakSurface(ConnectionDescription connectionDescription,
                bool usePositiveSide, ScopeFilter scopeFilter)
            {
                (ProductPreprocessHandler? ppHandler, CalculationError? ppError) =
                    await GetPreprocessHandler(connectionDescription, scopeFilter, usePositiveSide);
                // A null error is taken to mean the handler is set, hence the null-forgiving
                // operator.
                return ppError != null ? null : ppHandler!.GetResultSurface();
            }

            /// <summary>
            /// Planes are always extended. Other surfaces are extended only when some brep of the
            /// product lies sideways of the lead surface at its UV domain corners; otherwise the
            /// lead surface is returned as is.
            /// </summary>
            private async Task<IwSurface> GetResultSurfaceForCut(IwSurface leadSurface, QGuid product, ScopeFilter scopeFilter)
            {
                if (leadSurface is IwPlane)
                    return await CalculationUtilities.GetExtendedSurface(leadSurface, product, _modelContext, scopeFilter);

                // Only the two opposite corners of the natural UV domain are sampled. Breps beside
                // the middle of the surface are not probed.
                IwExtent2d leadSurfaceDomain = leadSurface.NaturalUVDomain;
                IwVector2d uvMin = leadSurfaceDomain.Min;
                IwVector2d uvMax = leadSurfaceDomain.Max;

                IwVector3d leadPointMin = leadSurface.EvaluatePoint(uvMin);
                IwVector3d leadPointMax = leadSurface.EvaluatePoint(uvMax);

                IwVector3d leadNormMin = leadSurface.EvaluateNormal(uvMin);
                IwVector3d leadNormMax = leadSurface.EvaluateNormal(uvMax);

                // The cross product with +Z gives a horizontal direction running along the
                // surface. For example, normal (1,0,0) gives (0,-1,0). A normal parallel to Z
                // gives a zero vector.
                IwVector3d lateralDirMin = leadNormMin.CrossProduct(IwVector3d.UnitZ);
                IwVector3d lateralDirMax = leadNormMax.CrossProduct(IwVector3d.UnitZ);

                List<LabeledBrep> labeledBreps = await CalculationUtilities.GetLabeledBreps(product, true, _modelContext, scopeFilter);

                foreach (LabeledBrep labeledBrep in labeledBreps)
                {
                    TransformSRT transformSRT = labeledBrep.Transformation;
                    // Brep geometry is in its own frame, so points go through TransformPoint and
                    // directions through TransformVector, which leaves out translation.
                    TransformSRT transInv = transformSRT.Invert();

                    IwVector3d innerPointMin = transInv.TransformPoint(leadPointMin);
                    IwVector3d innerPointMax = transInv.TransformPoint(leadPointMax);
                    IwVector3d innerLateralDirMin = transInv.TransformVector(lateralDirMin);
                    IwVector3d innerLateralDirMax = transInv.TransformVector(lateralDirMax);

                    // Rays are cast both ways along the lateral direction from both corners, four
                    // rays in all. Any hit means this brep extends past the surface edge.
                    bool lateralSideHit = labeledBrep.Brep.IsHitByRay(innerPointMin, innerLateralDirMin, labeledBrep.Brep.GetTolerance()) != null ||
                                          labeledBrep.Brep.IsHitByRay(innerPointMax, innerLateralDirMax, labeledBrep.Brep.GetTolerance()) != null ||
                                          labeledBrep.Brep.IsHitByRay(innerPointMin, -innerLateralDirMin, labeledBrep.Brep.GetTolerance()) != null ||
                                          labeledBrep.Brep.IsHitByRay(innerPointMax, -innerLateralDirMax, labeledBrep.Brep.GetTolerance()) != null;

                    // The first brep that is hit ends the loop; the remaining breps are not
                    // checked.
                    if (lateralSideHit)
                        return await CalculationUtilities.GetExtendedSurface(leadSurface, product, _modelContext, scopeFilter);
                }

                // Reached when there are no breps or none is hit sideways.
                return leadSurface;
            }
        }

        private sealed partial class ConnectionMatcher
        {
            /// <summary>
            /// These maps go from a material id to the products using it, one map for the source
            /// side and one for the target side.
            /// </summary>
            private readonly IReadOnlyDictionary<LibraryDataId, List<QGuid>> _sourceMaterialToProducts;
            private readonly IReadOnlyDictionary<LibraryDataId, List<QGuid>> _targetMaterialToProducts;
            private readonly IReadOnlyList<ComplexLayer> _sourceLayersSorted;
            private readonly IReadOnlyList<ComplexLayer> _targetLayersSorted;
            /// <summary>
            /// Filled from IsTargetProductsCollectionSortedByDirection.
            /// </summary>
            private readonly bool _isTargetDirectionDefined;

            private ConnectionMatcher(IReadOnlyDictionary<LibraryDataId, List<QGuid>> sourceMaterialToProducts,
                IReadOnlyDictionary<LibraryDataId, List<QGuid>> targetMaterialToProducts,
                IReadOnlyList<ComplexLayer> sourceLayersSorted, IReadOnlyList<ComplexLayer> targetLayersSorted,
                bool isTargetDirectionDefined)
            {
                _sourceMaterialToProducts = sourceMaterialToProducts;
                _targetMaterialToProducts = targetMaterialToProducts;
                _sourceLayersSorted = sourceLayersSorted;
                _targetLayersSorted = targetLayersSorted;
                _isTargetDirectionDefined = isTargetDirectionDefined;
            }

            /// <summary>
            /// Each call builds a fresh matcher, fills it from the structure information and uses
            /// it for a single DefineMatches call.
            /// </summary>
            public static ConnectionMatches GetConnectionMatches(ProductStructureInformation productStructureInformation)
            {
                ConnectionMatcher connectionMatcher = new(productStructureInformation.SourceMaterialToProducts,
                    productStructureInformation.TargetMaterialToProducts,
                    productStructureInformation.SourceLayersSorted,
                    productStructureInformation.TargetLayersSorted,
                    productStructureInformation.IsTargetProductsCollectionSortedByDirection);
                return connectionMatcher.DefineMatches();
            }

            /// <summary>
            /// Exact pairs are found first. When there are none, both no-match lists come from a
            /// separate matching step; otherwise both are derived from the exact pairs.
            /// </summary>
            private ConnectionMatches DefineMatches()
            {
                List<ConnectionPair> exactMatchConnectionPairs = DefineExactMatchConnectionPairs();

                List<ConnectionPair> sourceNoMatchConnectionPairs;
                List<ConnectionPair> targetNoMatchConnectionPairs;

                if (exactMatchConnectionPairs.Count == 0)
                {
                    (sourceNoMatchConnectionPairs, targetNoMatchConnectionPairs) = DefineConnectionPairsWithoutExactMatching();
                }
                else
                {
                    targetNoMatchConnectionPairs = DefineTargetNoMatchConnectionPairs(exactMatchConnectionPairs);
                    sourceNoMatchConnectionPairs = DefineSourceNoMatchConnectionPairs(exactMatchConnectionPairs);
                }

                // The constructor takes the target no-match list before the source one, which is
                // the reverse of the local declaration order.
                return new ConnectionMatches(exactMatchConnectionPairs, targetNoMatchConnectionPairs, sourceNoMatchConnectionPairs);
            }
        }
    }
}
