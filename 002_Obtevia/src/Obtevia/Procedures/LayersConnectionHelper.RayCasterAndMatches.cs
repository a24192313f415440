/*
 * Finds where rays, cast along a direction from sampled points on one product's layer edges, hit
 * another product's extended reference and opposing surfaces, and returns the nearest hit. It also
 * keeps matched source/target layer pairs, from which it derives the pairs to preprocess and the
 * blocking layers. Preprocessing replaces each instance's geometry with the union of its
 * biggest-volume parts, recolored per path. A border helper picks, from candidate layer pairs, the
 * one whose chosen layer lies closest to its layer border.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using Obtevia.CalculationBasis;
using Obtevia.GeometryOperations;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.RelationTable;
using OblaVio.BrepVariants;
using OblaVio.Booleans;
using OblaVio.MathUtilities;
using OblaVio.QColor;
using OblaVio.SurfaceAnalysis;
using OblaVio.Transformations;
using Edge = OblaVio.BrepVariants.Edge;
using Face = OblaVio.BrepVariants.Face;
using IwEdge = Teltazo.SolidsSharp.Brep.IwEdge;
using IwFace = Teltazo.SolidsSharp.Brep.IwFace;
using PolyEdge = Teltazo.SolidsSharp.Polygon.IwPolyEdge;
using PolyFace = Teltazo.SolidsSharp.Polygon.IwPolyFace;

namespace Obtevia.Procedures
{
    public sealed partial class LayersConnectionHelper
    {
        private sealed partial class ProductStructureAnalyzer
        {
        }

        /// <summary>
        /// Casts rays from edges of the source product (_fromProduct) onto surfaces of another
        /// product; the source product and model are fixed at construction and shared by every
        /// query.
        /// </summary>
        private sealed class ConnectLayersProcedureRayCaster
        {
            /// <summary>
            /// Used both as the number of points sampled per edge and as the sample count for the
            /// straight-line test of an edge curve.
            /// </summary>
            private const int _samplesCount = 5;

            private readonly QGuid _fromProduct;
            private readonly Model _modelContext;

            public ConnectLayersProcedureRayCaster(QGuid fromProduct, Model modelContext)
            {
                _fromProduct = fromProduct;
                _modelContext = modelContext;
            }

            /// <summary>
            /// Returns null when any lookup fails or neither surface is hit; when both are hit, the
            /// point lying less far along dir wins.
            /// </summary>
            public async Task<IwVector3d?> GetProductPosFromRayCast(QGuid product, IwVector3d dir, bool fromReference, ScopeFilter scopeFilter)
            {
                var cache = await _modelContext.GetGeometryCache();
                // These lead surfaces belong to the target product, while the edges found next
                // come from _fromProduct.
                var (leadSurfaces, error) = await LeadSurfaceCalc.GetLeadSurfaces(product, _modelContext, cache, scopeFilter);
                if (error != null)
                    return null;

                // One edge list serves both surface queries below; each query re-sorts it in place
                // for its own surface.
                var edges = await FindEdges(dir, fromReference, scopeFilter);
                if (edges is null)
                    return null;
                var geometry = await _modelContext.GetGeometry();
                var relationTableState = await _modelContext.GetRelationTable();
                // The target's extents bound where edges are sampled, so only edge points within
                // this box cast rays.
                var boundingBox = await CalculationUtilities.GetExtents(product, true, geometry, relationTableState, scopeFilter);
                if (boundingBox is null)
                    return null;

                // Both extended surfaces are built with _fromProduct as the second argument, so
                // rays can hit them beyond the target's own face bounds.
                var refExtSurf = await CalculationUtilities.GetExtendedSurface(leadSurfaces.GetReferenceSurface(), _fromProduct, _modelContext, scopeFilter);
                var oppExtSurf = await CalculationUtilities.GetExtendedSurface(leadSurfaces.GetOpposingSurface(), _fromProduct, _modelContext, scopeFilter);

                // The opposing query runs after this one and re-sorts the shared edge list for its
                // own surface.
                var refIntersectionPoint = await GetIntersectionPoint(refExtSurf, boundingBox.Value, edges, dir);
                var oppIntersectionPoint = await GetIntersectionPoint(oppExtSurf, boundingBox.Value, edges, dir);

                if (!refIntersectionPoint.HasValue && !oppIntersectionPoint.HasValue)
                    return null;

                if (!refIntersectionPoint.HasValue)
                    return oppIntersectionPoint;

                return !oppIntersectionPoint.HasValue ? refIntersectionPoint : SelectMinimalPosition(refIntersectionPoint.Value, oppIntersectionPoint.Value, dir);
            }

            /// <summary>
            /// Compares projections onto dir, i.e. signed distance along the ray. With dir (1,0,0),
            /// points at x=3 and x=5 give 3 &lt; 5, so the first is returned; equal projections
            /// return the second point.
            /// </summary>
            private static IwVector3d SelectMinimalPosition(IwVector3d firstPoint, IwVector3d secondPoint, IwVector3d dir)
            {
                var refDist = firstPoint.Dot(dir);
                var oppDist = secondPoint.Dot(dir);
                return refDist < oppDist ? firstPoint : secondPoint;
            }

            /// <summary>
            /// Returns null if sorting fails, otherwise the first single hit found in sorted edge
            /// order.
            /// </summary>
            private static async Task<IwVector3d?> GetIntersectionPoint(IwSurface surface, IwExtent3d boundingBox, List<(Edge, TransformSRT)> edges, IwVector3d dir)
            {
                if (!await SortEdges(surface, edges))
                    return null;
                return GetIntersectionPoint(edges, boundingBox, surface, dir);
            }

            /// <summary>
            /// Orders edges in place by the global distance from each edge's nearest vertex to the
            /// target surface; returns false if any edge yields no vertex, leaving the list
            /// unsorted.
            /// </summary>
            private static async Task<bool> SortEdges(IwSurface targetSurface, List<(Edge, TransformSRT)> edges)
            {
                var edgeToDist = new Dictionary<(Edge, TransformSRT), double>();
                foreach (var (edge, transf) in edges)
                {
                    // Vertices are moved into global space with the edge's transform before
                    // measuring, since the surface is global.
                    var vertex = edge.EnumerateVertices().OrderBy(v => SurfaceAnalysis.DistanceToPoint(targetSurface, transf.TransformPoint(v.GetPoint()), true))
                        .FirstOrDefault();
                    if (vertex.IsNull())
                        return false;
                    var point = vertex.GetPoint();
                    point = transf.TransformPoint(point);
                    var distance = SurfaceAnalysis.DistanceToPoint(targetSurface, point, true);
                    // Each edge is keyed together with its transform; the same edge appearing
                    // twice with one transform gets the same distance again.
                    edgeToDist[(edge, transf)] = distance;
                }

                // Sorts descending by each edge's nearest-vertex distance, so edges farthest from
                // the target surface are tried first. Equal distances compare as equal and
                // have no defined order.
                edges.Sort((a, b) => edgeToDist[b].CompareTo(edgeToDist[a]));
                return true;
            }

            /// <summary>
            /// Collects, per brep of _fromProduct, at most one non-parallel edge from each
            /// reference or opposing face, tagged with that brep's transform for later conversion
            /// to global space.
            /// </summary>
            private async Task<List<(Edge, TransformSRT)>> FindEdges(IwVector3d dir, bool fromReference, ScopeFilter scopeFilter)
            {
                var (leadSurfaces, breps, error) = await LeadSurfaceCalc.GetLeadSurfacesWithBreps(_fromProduct, _modelContext, scopeFilter);
                if (error.HasValue)
                    return null;

                var edges = new List<(Edge, TransformSRT)>();
                foreach (var brep in breps)
                {
                    var transf = brep.Transformation;
                    // The parallel test compares against local edge geometry, so the ray direction
                    // is first mapped into the brep's local frame by the inverse transform.
                    var direction = transf.Invert().TransformVector(dir);
                    // A null face set means this brep has no faces on the requested side, and it
                    // is skipped.
                    var testFaces = fromReference ? leadSurfaces.GetReferenceFaces(brep) : leadSurfaces.GetOpposingFaces(brep);
                    if (testFaces == null)
                        continue;

                    var notParallelEdges = FindNotParallelEdges(testFaces, direction);
                    edges.AddRange(notParallelEdges.Select(e => (e, transf)));
                }

                return edges;
            }

            /// <summary>
            /// Walks edges in the given order and returns on the first point that hits the surface
            /// exactly once; later edges are not tried after that.
            /// </summary>
            private static IwVector3d? GetIntersectionPoint(IEnumerable<(Edge, TransformSRT)> edges, IwExtent3d targetBoundingBox, IwSurface surface, IwVector3d dir)
            {
                foreach (var (edge, transf) in edges)
                {
                    var inverted = transf.Invert();
                    // Samples the local edge within the global box, passing the inverse transform
                    // to relate the two frames.
                    var points = DetectionUtilities.SampleEdge(edge, targetBoundingBox, inverted, _samplesCount);
                    // A null sample result aborts the whole search, while an empty one only skips
                    // to the next edge.
                    if (points is null)
                        return null;
                    if (points.Any())
                    {
                        foreach (var point in points)
                        {
                            var globalPoint = transf.TransformPoint(point);
                            // The pooled solution list is returned at the end of each point's
                            // iteration, so it is reused per ray.
                            using var checkout = ObjectPool.CheckoutList<IwSolution>(4, out var solutions);
                            // Intersects the infinite line through the point along dir over the
                            // full natural UV domain, using the edge's tolerance.
                            surface.GlobalLineIntersect(surface.NaturalUVDomain, globalPoint, dir, null, false, edge.Tolerance, solutions);
                            // More than one hit is ambiguous and ends the search with null; no hit
                            // moves on to the next sample point.
                            switch (solutions.Count)
                            {
                                case > 1:
                                    return null;
                                case 0:
                                    continue;
                                default:
                                {
                                    var solution = solutions[0];
                                    // Indices 1 and 2 of the solution's start vector hold the
                                    // surface u and v, which are evaluated back into a 3D point.
                                    var u = solution.m_vStart[1];
                                    var v = solution.m_vStart[2];
                                    surface.EvaluatePoint(new IwVector2d(u, v), out IwVector3d result);
                                    return result;
                                }
                            }
                        }
                    }
                }

                return null;
            }

            /// <summary>
            /// Keeps only the first non-parallel edge of each face; faces whose underlying object
            /// is neither kind, or whose edges are all parallel, contribute nothing.
            /// </summary>
            private static List<Edge> FindNotParallelEdges(IEnumerable<Face> faces, IwVector3d dir)
            {
                var edges = new List<Edge>();
                foreach (var obj in faces.Select(f => f.Get()))
                    switch (obj)
                    {
                        case IwFace face:
                        {
                            var notParallelEdge = face.EnumerateEdges().FirstOrDefault(e => !IsParallelEdge(dir, (Edge)e));
                            if (notParallelEdge is null)
                                continue;
                            edges.Add((Edge)notParallelEdge);
                            break;
                        }
                        case PolyFace polyFace:
                        {
                            var notParallelPolyEdge = polyFace.EnumerateEdges().FirstOrDefault(e => !IsParallelEdge(dir, (Edge)e));
                            if (notParallelPolyEdge is not null)
                                edges.Add((Edge)notParallelPolyEdge);
                            break;
                        }
                    }

                return edges;
            }

            /// <summary>
            /// Curved edges count as not parallel, so they always qualify as ray sources.
            /// </summary>
            private static bool IsParallelEdge(IwVector3d dir, Edge edge)
            {
                // The curve counts as a line only if the sampled points fit one within the edge
                // tolerance; the fitted direction is then compared.
                if (!edge.GetEdgeCurve().IsApproxLine(_samplesCount, edge.Tolerance, out _, out var direction))
                    return false;
                // Biparallel covers both the same and the opposite direction, so edges running
                // against the ray are excluded too.
                return VectorCompare.IsBiparallel(direction, dir);
            }
        }

        /// <summary>
        /// Holds three snapshots of connection pairs (exact matches, target no-match, source
        /// no-match), copied to lists so repeated enumeration sees fixed contents.
        /// </summary>
        private sealed class ConnectionMatches
        {
            private readonly IReadOnlyList<ConnectionPair> _exactMatchPairs;
            private readonly IReadOnlyList<ConnectionPair> _targetNoMatchPairs;
            private readonly IReadOnlyList<ConnectionPair> _sourceNoMatchPairs;

            public ConnectionMatches(IEnumerable<ConnectionPair> exactMatchPairs, IEnumerable<ConnectionPair> targetNoMatchPairs,
                IEnumerable<ConnectionPair> sourceNoMatchPairs)
            {
                _exactMatchPairs = exactMatchPairs.ToList();
                _targetNoMatchPairs = targetNoMatchPairs.ToList();
                _sourceNoMatchPairs = sourceNoMatchPairs.ToList();
            }

            /// <summary>
            /// Order is exact matches, then target no-match, then source no-match pairs.
            /// </summary>
            public IEnumerable<ConnectionPair> GetConnections() => _exactMatchPairs.Concat(_targetNoMatchPairs).Concat(_sourceNoMatchPairs);

            /// <summary>
            /// Yields (Source, Target) for every pair; for eLConnect each exact match is also
            /// yielded reversed, so both sides of it get preprocessed.
            /// </summary>
            public IEnumerable<(QGuid, QGuid)> GetProductsToPreprocess(EConnectionType connectionType)
            {
                IEnumerable<(QGuid, QGuid)> GlueToPreprocess = GetProductsToPreprocess(_exactMatchPairs);
                if (connectionType == EConnectionType.eLConnect)
                    GlueToPreprocess = GlueToPreprocess.Concat(_exactMatchPairs.Select(pair => (pair.Target, pair.Source)));
                GlueToPreprocess = GlueToPreprocess.Concat(GetProductsToPreprocess(_targetNoMatchPairs));
                GlueToPreprocess = GlueToPreprocess.Concat(GetProductsToPreprocess(_sourceNoMatchPairs));
                return GlueToPreprocess;
            }

            /// <summary>
            /// Source blocking layers are the sources of the exact and source no-match pairs;
            /// target blocking layers combine exact-match targets with entries from the target
            /// no-match pairs.
            /// </summary>
            public (IEnumerable<QGuid>, IEnumerable<QGuid>) GetBlockingLayers()
            {
                var sourceBlockingLayers = _exactMatchPairs.Select(p => p.Source).Concat(_sourceNoMatchPairs.Select(p => p.Source));
                var targetBlockingLayers = _exactMatchPairs.Select(p => p.Target).Concat(_targetNoMatchPairs.Select(p => p.Source));
                return (sourceBlockingLayers, targetBlockingLayers);
            }

            private static IEnumerable<(QGuid, QGuid)> GetProductsToPreprocess(IEnumerable<ConnectionPair> connectionPairs) =>
                connectionPairs.Select(pair => (pair.Source, pair.Target));
        }

        /// <summary>
        /// Rewrites the geometry of the given instance paths using the biggest-volume parts
        /// computed by the intersection handler.
        /// </summary>
        internal sealed class ProductPreprocessHandler
        {
            private readonly BrepIntersectionHandler _intersectionHandler;
            private readonly IReadOnlyList<GeometryTable.InstancePath> _instancePaths;
            /// <summary>
            /// Must hold a color for every path that has volume parts, or the indexer in the
            /// callback throws.
            /// </summary>
            private readonly IReadOnlyDictionary<GeometryTable.InstancePath, int> _pathToColor;

            public ProductPreprocessHandler(BrepIntersectionHandler intersectionHandler, IReadOnlyList<GeometryTable.InstancePath> instancePaths, IReadOnlyDictionary<GeometryTable.InstancePath, int> pathToColor)
            {
                _intersectionHandler = intersectionHandler;
                _instancePaths = instancePaths;
                _pathToColor = pathToColor;
            }

            public async Task Apply(GeometryMetaDataTable geometryMetaDataTable, ModelModifications modelModifications)
            {
                await ApplyBiggestVolumePart(geometryMetaDataTable, modelModifications);
            }

            public IwSurface GetResultSurface() => _intersectionHandler.GetResultSurface();

            /// <summary>
            /// Paths without an entry in the handler's result are given an empty brep; an entry
            /// with an empty list is treated as corrupt data.
            /// </summary>
            private async Task ApplyBiggestVolumePart(GeometryMetaDataTable geometryMetaDataTable, ModelModifications modelModifications)
            {
                var resBreps = _intersectionHandler.GetBiggestVolumePart();
                var errorCollection = new ErrorCollection("");
                await DirectGeometryChange.ExecuteBrepOperation(_instancePaths, async (brep,_,originalPath) =>
                {
                    if(!resBreps.TryGetValue(originalPath, out var volumeParts))
                        return Brep.Empty();
                    if (volumeParts.Count == 0)
                        throw new InvalidDataException("empty brep list in ApplyBiggestVolumePart");
                    var res = volumeParts[0];
                    // Parts are unioned one by one into the first part, so two parts take one
                    // boolean and n parts take n-1.
                    for(var i = 1; i < volumeParts.Count; i++)
                    {
                        var volPart = volumeParts[i];
                        res = BooleanOperations.DoBoolean(res, volPart, IwBooleanOperationType.Union);
                    }
                    // The union result carries the path's color, which is applied after the
                    // booleans.
                    res.AddColor(_pathToColor[originalPath]);
                    return res;
                }, geometryMetaDataTable, modelModifications.GeometryTableModifications, modelModifications.GeometryMetaDataModifications, errorCollection);
            }
        }

        private sealed partial class ConnectionLayerBorder
        {
            private readonly LayerBorder _sourceBorder;
            private readonly LayerBorder _targetBorder;
            private readonly List<ConnectionPair> _connectionPairs = new();

            private ConnectionLayerBorder(LayerBorder sourceBorder, LayerBorder targetBorder)
            {
                _sourceBorder = sourceBorder;
                _targetBorder = targetBorder;
            }

            /// <summary>
            /// Builds both borders from the sorted layer sequences; each border is set up for its
            /// center before use.
            /// </summary>
            public static ConnectionLayerBorder Create(IEnumerable<ComplexLayer> sourceLayersSorted, IEnumerable<ComplexLayer> targetLayersSorted) => 
                new (CreateLayerBorder(sourceLayersSorted), CreateLayerBorder(targetLayersSorted));

            private static LayerBorder CreateLayerBorder(IEnumerable<ComplexLayer> layersSorted)
            {
                // The sequence is materialized first, so a lazy input is enumerated only once
                // here.
                LayerBorder layerBorder = new(layersSorted.ToList());
                layerBorder.SetupBordersForCenter();
                return layerBorder;
            }

            public IReadOnlyList<ConnectionPair> GetConnections() => _connectionPairs;

            /// <summary>
            /// Returns the connection whose source layer (or target layer) has the smallest border
            /// distance; on an empty input it returns default, a pair of nulls.
            /// </summary>
            public (ComplexLayer, ComplexLayer) GetClosestConnection(IEnumerable<(ComplexLayer, ComplexLayer)> connections, bool useSourceLayer)
            {
                var min = int.MaxValue;
                (ComplexLayer, ComplexLayer) minConnection = default;
                LayerBorder layerBorder = useSourceLayer ? _sourceBorder : _targetBorder;
                foreach (var connection in connections)
                {
                    var dist = layerBorder.GetMinDistance(useSourceLayer ? connection.Item1 : connection.Item2);
                    // A strict less-than keeps the earliest of tied candidates: distances 3, 1, 1
                    // select the second connection.
                    if (dist >= min)
                        continue;
                    min = dist;
                    minConnection = connection;
                }

                return minConnection;
            }
        }
    }
}
