/*
 * Decides, for each selected wall, whether its reference side or its opposing side is used, and
 * keeps that choice consistent along chains of walls that meet end to end. CalculateIntervals
 * first stores each wall's plan endpoints and height range. BuildConnectionsGraph then links walls
 * whose ends meet in plan and records walls stacked on top of one another. FindWallChain and
 * TraverseWalls walk that graph from a start wall, carrying the side choice across each joint,
 * while choices that cannot be settled during a walk are kept as suggestions that start later
 * chains. SetSelectedProducts must be called before Run, and Result, the chains and the flip
 * methods all read the state that Run leaves behind.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using Obtevia.CalculationBasis;
using Obtevia.GeometryOperations;
using Obtevia.Graph;
using Obtevia.MicroIfc;
using Obtevia.Utils;
using OblaVio.BrepVariants;
using OblaVio.CurveAnalysis;
using OblaVio.MathUtilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Obtevia.Procedures
{
    public class WallsTraversalHelper
    {
        /// <summary>
        /// Per-wall data cached by CalculateIntervals; only walls that passed every geometry check
        /// get an entry, and later steps treat a missing entry as "not a traversable wall".
        /// </summary>
        private class ProductData
        {
            /// <summary>
            /// The two plan endpoints of the wall's mid surface extent; the traversal treats one as
            /// the entry end and the other as the exit end.
            /// </summary>
            public (IwVector2d, IwVector2d) Interval2d { get; set; }
            /// <summary>
            /// Lowest and highest z of the wall's extents, as (min, max).
            /// </summary>
            public (double, double) VerticalExtents { get; set; }
            /// <summary>
            /// Vertex key in _connectionsGraph, filled in by BuildConnectionsGraph once the vertex
            /// exists.
            /// </summary>
            public int Key { get; set; }
        }

        private Model _model;
        private IList<QGuid> _products;
        private Dictionary<QGuid, ProductData> _productData = new();
        private List<List<QGuid>> _wallChains = new();
        /// <summary>
        /// Pending side choices (true = reference side) for walls not yet in the result; entries
        /// come from starting products, stacked walls and junctions, and each one can seed a new
        /// chain.
        /// </summary>
        private Dictionary<QGuid, bool> _refSideSuggestions = new();
        private UndirectedGraph<QGuid, object> _connectionsGraph;
        /// <summary>
        /// Walls found stacked on a given wall, stored in both directions; AddToResult uses it to
        /// pass a side choice up or down.
        /// </summary>
        private Dictionary<QGuid, List<QGuid>> _verticallyAdjacent = new();
        /// <summary>
        /// Final side choice per product: true means the reference faces are used, false means the
        /// opposing faces.
        /// </summary>
        private readonly Dictionary<QGuid, bool> _result = new();
        public IReadOnlyDictionary<QGuid, bool> Result => _result;

        /// <summary>
        /// Each wall must share at least this fraction of its own height with the other wall before
        /// a plan connection is considered.
        /// </summary>
        private readonly double _minOverlapFactor = 0.5;

        public WallsTraversalHelper(Model modelContext)
        {
            _model = modelContext;
        }

        public void SetSelectedProducts(IList<QGuid> products)
        {
            _products = products;
        }

        public void SetStartingProducts(IEnumerable<QGuid> products)
        {
            foreach (var product in products)
            {
                // TryAdd keeps an earlier suggestion for the same product instead of overwriting
                // it.
                _refSideSuggestions.TryAdd(product, true);
            }
        }

        public void Clear()
        {
            // Suggestions are left untouched so that seeds and leftovers carry into the next run.
            _productData.Clear();
            _result.Clear();
            _wallChains.Clear();
            _verticallyAdjacent.Clear();
        }

        public async Task Run(QGuid startProduct, bool useRef,
            ScopeFilter scopeFilter, Func<Task<bool>> isCanceledWithYield)
        {
            // Clear keeps _refSideSuggestions. Suggestions seeded through
            // SetStartingProducts survive into the run.
            Clear();
            await CalculateIntervals(scopeFilter, isCanceledWithYield);
            // The graph needs the intervals and vertical extents computed just above, so this
            // order must not change.
            await BuildConnectionsGraph(scopeFilter);

            List<QGuid> wallChain = await FindWallChain(startProduct, useRef, scopeFilter);
            // Added even when it is empty, which happens if the start product has no cached wall
            // data.
            _wallChains.Add(wallChain);
        }

        public async Task Run(ScopeFilter scopeFilter,
            Func<Task<bool>> isCanceledWithYield)
        {
            Clear();
            await CalculateIntervals(scopeFilter, isCanceledWithYield);
            await BuildConnectionsGraph(scopeFilter);
            // Unlike the single-start overload, every selected wall ends up in some chain.
            await FindWallChains(scopeFilter);
        }

        public void FlipChain(QGuid chainElement)
        {
            // Only the first chain containing the element is flipped; each product in it must
            // already be in _result for the indexer to succeed.
            foreach (List<QGuid> chain in _wallChains)
            {
                if (chain.Contains(chainElement))
                {
                    chain.ForEach(prod =>
                    {
                        _result[prod] = !_result[prod];
                    });
                    break;
                }
            }
        }
        
        public void FlipSingle(QGuid element)
        {
            if (!_result.ContainsKey(element))
            {
                return;
            }
            
            _result[element] = !_result[element];
        }

        /// <summary>
        /// Turns each result entry into face paths: for every instance of the product, the
        /// reference faces or the opposing faces of its lead surfaces are chosen according to the
        /// stored flag. Products whose lead surfaces cannot be computed contribute no faces.
        /// </summary>
        public async Task<List<GeometryTable.FullSubentPath>> CollectResultFaces(ScopeFilter scopeFilter)
        {
            GeometryTable geomTable = await _model.GetGeometry();
            List<GeometryTable.FullSubentPath> resultFsps = new();
            foreach ((QGuid guid, bool useRef) in Result)
            {
                var (leadSurfaces, _, error) =
                    await LeadSurfaceCalc.GetLeadSurfacesWithBreps(guid, _model, scopeFilter);
                
                if (error is null)
                {
                    var instancePaths = await geomTable.CollectInstancePaths(guid);
                    foreach (var instancePath in instancePaths)
                    {
                        var labeledBrep = await instancePath.GetBrep();

                        var resultFaces = useRef
                            ? leadSurfaces.GetReferenceFaces(labeledBrep)
                            : leadSurfaces.GetOpposingFaces(labeledBrep);

                        foreach (var face in resultFaces)
                        {
                            resultFsps.Add(new GeometryTable.FullSubentPath(instancePath,
                                GeometryTable.SubentId.Create(face.GetIndex(),
                                    GeometryTable.SubentId.EType.Face)));
                        }
                    }
                }
            }

            return resultFsps;
        }

        /// <summary>
        /// Maps a face path to its product and looks that product up; scopeFilter is not used in
        /// the lookup.
        /// </summary>
        public async Task<int> GetChainIndex(GeometryTable.FullSubentPath fsp, ScopeFilter scopeFilter)
        {
            return await GetChainIndex(fsp.InstancePath.ProductGuid);
        }

        /// <summary>
        /// Linear scan over the chains; returns the index of the first chain that contains the
        /// product, or -1 when none does.
        /// </summary>
        public async Task<int> GetChainIndex(QGuid product)
        {
            for (int i = 0; i < _wallChains.Count; i++)
            {
                if (_wallChains[i].Contains(product))
                {
                    return i;
                }
            }

            return -1;
        }

        public List<List<QGuid>> GetChains()
        {
            // Returns the internal list itself, so changes made by callers affect FlipChain and
            // GetChainIndex.
            return _wallChains;
        }

        /// <summary>
        /// Records the side for a product and hands a suggestion to each stacked neighbour still
        /// undecided. The neighbour gets the reference side when its outward reference normal
        /// points the same way as this wall's chosen outward normal (positive dot product),
        /// otherwise the opposing side. Precondition: the product is not yet in _result, since Add
        /// throws on a duplicate key.
        /// </summary>
        private async Task AddToResult(QGuid product, ScopeFilter scopeFilter, bool useRef)
        {
            _result.Add(product, useRef);
            // A decided product must not seed another chain from FindWallChains.
            _refSideSuggestions.Remove(product);

            if (!_verticallyAdjacent.TryGetValue(product, out List<QGuid> adjacentProducts))
            {
                return;
            }

            LeadSurfaces leadSurfaces = (await LeadSurfaceCalc.GetLeadSurfaces(product, _model,
                await _model.GetGeometryCache(), scopeFilter)).surfaces;
            if (leadSurfaces is null)
            {
                return;
            }

            // The normal of the face that was actually chosen, so the suggestion keeps the same
            // outward direction across the stack.
            IwVector3d normal = useRef ? leadSurfaces.GetOutwardRefNormal() : leadSurfaces.GetOutwardOppoNormal();

            foreach (var adjacentProduct in adjacentProducts)
            {
                if (!_result.ContainsKey(adjacentProduct))
                {
                    LeadSurfaces adjLeadSurfaces =
                        (await LeadSurfaceCalc.GetLeadSurfaces(adjacentProduct, _model,
                            await _model.GetGeometryCache(), scopeFilter)).surfaces;
                    if (adjLeadSurfaces is not null)
                    {
                        IwVector3d adjNormal = adjLeadSurfaces.GetOutwardRefNormal();

                        // TryAdd leaves an existing suggestion in place, so the first stacked wall
                        // to be decided sets the neighbour's side.
                        _refSideSuggestions.TryAdd(adjacentProduct,
                            normal.Dot(adjNormal).Positive());
                    }
                }
            }
        }

        /// <summary>
        /// Only planar and cylindrical mid surfaces give an interval; any other surface type
        /// returns null, and the wall is then left out of _productData.
        /// </summary>
        private async Task<(IwVector2d, IwVector2d)?> Calculate2dInterval(IwSurface midSurface,
            List<LabeledBrep> labeledBreps, LeadSurfaces leadSurfaces)
        {
            if (midSurface is IwPlane plane)
            {
                return CalculationUtilities.FindPlanarExtremeProjectedPoints(plane, labeledBreps);
            }
            else if (midSurface is IwCylinder cylinder)
            {
                return CalculationUtilities.FindCylindricalExtremeProjectedPoints(cylinder, labeledBreps);
            }
            else
            {
                return null;
            }
        }

        private async Task CalculateIntervals(ScopeFilter scopeFilter,
            Func<Task<bool>> isCanceledWithYield)
        {
            DeclarationTable.DeclarationTableState declarations = await _model.GetDeclarationTable();
            RelationTable.RelationTableState relations = await _model.GetRelationTable();
            GeometryTable geomTable = await _model.GetGeometry();
            
            // Non-wall products are skipped here but still become graph vertices later, without
            // data and so without edges.
            foreach (QGuid productGuid in _products)
            {
                if (declarations.IsOfType(productGuid, IfcObjectDefinitionEnum.IfcWall))
                {
                    var (leadSurfaces, labeledBreps, error) =
                        await LeadSurfaceCalc.GetLeadSurfacesWithBreps(productGuid, _model, scopeFilter);

                    // Any failure in the steps below skips the wall without stopping the loop, so
                    // one bad wall only removes itself from the traversal.
                    if (error is not null || labeledBreps.Count == 0)
                    {
                        continue;
                    }

                    ProductData productData = new ProductData();
                    
                    var extents = await CalculationUtilities.GetExtents(productGuid, false, geomTable, relations, scopeFilter);
                    if (extents is null)
                    {
                        continue;
                    }

                    productData.VerticalExtents = (extents.Value.Min.z, extents.Value.Max.z);
            
                    IwSurface midSurface =
                        LeadSurfaceUtilities.GetMidSurface(leadSurfaces, labeledBreps[0]);
                    if (midSurface is null)
                    {
                        continue;
                    }

                    // Applies the first brep's transformation to the mid surface before it is
                    // compared with the breps to find the projected extremes.
                    if (!labeledBreps[0].Transformation.IsIdentity)
                    {
                        midSurface = labeledBreps[0].Transformation.GetTransformedSurface(midSurface);
                    }

                    var interval = await Calculate2dInterval(midSurface, labeledBreps, leadSurfaces);
                    if (interval is null)
                    {
                        continue;
                    }

                    productData.Interval2d = interval.Value;

                    _productData.TryAdd(productGuid, productData);

                    // Cancellation is checked only after a wall has been stored; breaking here
                    // leaves partial data, which the graph and traversal then work with.
                    if (await isCanceledWithYield())
                        break;
                }
            }
        }

        private async Task BuildConnectionsGraph(ScopeFilter scopeFilter)
        {
            _connectionsGraph = new UndirectedGraph<QGuid, object>();

            // Every selected product gets a vertex, but only products with cached data get their
            // key recorded.
            foreach (QGuid product in _products)
            {
                int? vertexKey = _connectionsGraph.AddVertex(product);
                if (vertexKey.HasValue && _productData.TryGetValue(product, out ProductData productData))
                {
                    productData.Key = vertexKey.Value;
                }
            }

            // Visits each unordered pair once (i < j), skipping products without data or lead
            // surfaces on either side.
            for (int i = 0; i < _products.Count - 1; i++)
            {
                QGuid product1 = _products[i];
                if (!_productData.TryGetValue(product1, out var data1))
                {
                    continue;
                }

                var (leadSurfaces1, error1) =
                    await LeadSurfaceCalc.GetLeadSurfaces(product1, _model,
                        await _model.GetGeometryCache(), scopeFilter);

                if (error1.HasValue)
                {
                    continue;
                }

                for (int j = i + 1; j < _products.Count; j++)
                {
                    QGuid product2 = _products[j];
                    if (!_productData.TryGetValue(product2, out var data2))
                    {
                        continue;
                    }

                    var (leadSurfaces2, error2) =
                        await LeadSurfaceCalc.GetLeadSurfaces(product2, _model,
                            await _model.GetGeometryCache(), scopeFilter);

                    if (error2.HasValue)
                    {
                        continue;
                    }

                    // The larger of the two lead-surface separations, used as the tolerance for
                    // the stacking tests below.
                    var maxThickness =
                        Std.Max(LeadSurfaceUtilities.DistanceBetween(leadSurfaces1),
                            LeadSurfaceUtilities.DistanceBetween(leadSurfaces2));

                    // Stacking test: one wall's top matches the other's bottom within
                    // maxThickness, in either order.
                    if (data1.VerticalExtents.Item2.Equal(data2.VerticalExtents.Item1, maxThickness) ||
                        data2.VerticalExtents.Item2.Equal(data1.VerticalExtents.Item1, maxThickness))
                    {
                        IwLine line = new IwLine(new IwVector3d(data1.Interval2d.Item1), new IwVector3d(
                            data1.Interval2d.Item2 - data1.Interval2d.Item1), 2);
                        // Both endpoints of the second wall must lie within maxThickness of the
                        // line built on the first wall's endpoints, so the two walls run along the
                        // same line in plan.
                        if (line.DistanceToPoint(data2.Interval2d.Item1) < maxThickness &&
                            line.DistanceToPoint(data2.Interval2d.Item2) < maxThickness)
                        {
                            // The plan ranges must overlap: either end of the first wall inside
                            // the second, or the second wall's start inside the first.
                            if (IsInInterval(data1.Interval2d.Item1, data2.Interval2d.Item1, data2.Interval2d.Item2, maxThickness) ||
                                IsInInterval(data1.Interval2d.Item2, data2.Interval2d.Item1, data2.Interval2d.Item2, maxThickness) ||
                                IsInInterval(data2.Interval2d.Item1, data1.Interval2d.Item1, data1.Interval2d.Item2, maxThickness))
                            {
                                AddAsAdjacent(_products[i], _products[j]);
                                AddAsAdjacent(_products[j], _products[i]);
                            }
                        }
                    }

                    // Shared height of the two walls. Example: z 0..3 and 1..4 give min(3-1, 4-0)
                    // = 2, a factor of 2/3 for both, which passes; z 0..3 and 2..6 give an overlap
                    // of 1, so the first factor is 1/3 and the pair is skipped. Stacked walls have
                    // an overlap near or below zero and never reach the edge step.
                    double overlap =
                        Std.Min(data1.VerticalExtents.Item2 - data2.VerticalExtents.Item1,
                            data2.VerticalExtents.Item2 - data1.VerticalExtents.Item1);
                    double overlapFactor1 = overlap /
                                            (data1.VerticalExtents.Item2 - data1.VerticalExtents.Item1);
                    double overlapFactor2 = overlap /
                                            (data2.VerticalExtents.Item2 - data2.VerticalExtents.Item1);

                    if (overlapFactor1 < _minOverlapFactor || overlapFactor2 < _minOverlapFactor)
                    {
                        continue;
                    }

                    // Ends may be up to twice the larger thickness apart, e.g. thicknesses 0.2 and
                    // 0.3 give 0.6, which leaves room for walls that meet at a corner with their
                    // centre lines offset.
                    double maxConnectionDistance =
                        Std.Max(LeadSurfaceUtilities.DistanceBetween(leadSurfaces1),
                            LeadSurfaceUtilities.DistanceBetween(leadSurfaces2)) * 2;
                    // Only the first wall's endpoints are tested against the second wall's
                    // endpoints; a match adds one undirected edge of weight 1.
                    if (IsPointAtTheEnd(data1.Interval2d.Item1, data2.Interval2d, maxConnectionDistance) ||
                        IsPointAtTheEnd(data1.Interval2d.Item2, data2.Interval2d, maxConnectionDistance))
                    {
                        _connectionsGraph.AddEdge(data1.Key, data2.Key, 1, null);
                    }
                }
            }
        }

        private async Task FindWallChains(ScopeFilter scopeFilter)
        {
            foreach (QGuid product in _products)
            {
                // Pending suggestions are handled before the next plain product so that propagated
                // sides win over the default. The loop ends because each pass either removes the
                // first suggestion or adds its product to the result, and that product is removed
                // on the next pass.
                while (_refSideSuggestions.Count != 0)
                {
                    var kp = _refSideSuggestions.First();
                    if (Result.ContainsKey(kp.Key))
                    {
                        _refSideSuggestions.Remove(kp.Key);
                        continue;
                    }
                    await FindChain(kp.Key, kp.Value, scopeFilter);
                }

                // Findchain finds the whole chain if it had a starting suggestion,
                // but if not this will come in and find it otherwise
                if (!Result.ContainsKey(product))
                {
                    await FindChain(product, true, scopeFilter);
                }
            }
        }

        private async Task FindChain(QGuid product, bool useRef, ScopeFilter scopeFilter)
        {
            List<QGuid> wallChain = await FindWallChain(product, useRef, scopeFilter);
            // An empty chain means the product has no cached wall data, so it becomes a
            // one-element chain and defaults to the reference side.
            if (wallChain is not null && wallChain.Count > 0)
            {
                _wallChains.Add(wallChain);
            }
            else
            {
                _wallChains.Add(new List<QGuid> { product });
                _result.Add(product, true);
            }
        }

        /// <summary>
        /// Builds the chain around a start wall in both directions: first out through
        /// Interval2d.Item2, then out through Item1. Each traversal returns its walls farthest
        /// first, so the list reads start, far-to-near on the Item2 side, then far-to-near on the
        /// Item1 side.
        /// </summary>
        private async Task<List<QGuid>> FindWallChain(QGuid startProduct, bool useRef, ScopeFilter scopeFilter)
        {
            List<QGuid> wallChain = new List<QGuid>();

            if (!_productData.TryGetValue(startProduct, out var data))
            {
                return wallChain;
            }
            
            wallChain.Add(startProduct);

            await AddToResult(startProduct, scopeFilter, useRef);
            
            var startVertex = _connectionsGraph.GetVertex(data.Key);

            wallChain.AddRange(await TraverseWalls(startProduct, useRef,
                data.Interval2d.Item2, data.Interval2d.Item1, scopeFilter));
            wallChain.AddRange(await TraverseWalls(startProduct, useRef,
                data.Interval2d.Item1, data.Interval2d.Item2, scopeFilter));

            return wallChain;
        }

        /// <summary>
        /// Follows the wall joined at lastPoint, which is this wall's exit end, with prevPoint at
        /// its other end giving the travel direction. It stops at a dead end, at a junction of
        /// several walls or at a wall that is already decided, and otherwise recurses into the
        /// single next wall.
        /// </summary>
        private async Task<List<QGuid>> TraverseWalls(QGuid product, bool useRef,
            IwVector2d lastPoint, IwVector2d prevPoint, ScopeFilter scopeFilter)
        {
            var startLeadSurfaces = (await LeadSurfaceCalc.GetLeadSurfaces(product, _model,
                await _model.GetGeometryCache(), scopeFilter)).surfaces;
            if (startLeadSurfaces is null)
            {
                return new List<QGuid>();
            }

            IwVector3d normal = useRef ? startLeadSurfaces.GetOutwardRefNormal() : startLeadSurfaces.GetOutwardOppoNormal();

            // Only the plan part of the normal matters, because the joints are found in 2D.
            var refNormal2d = new IwVector2d(normal.x, normal.y);
            // The sign of this 2D cross value tells which side of the travel direction the chosen
            // face looks to.
            var curRefDir = (lastPoint - prevPoint).Cross(refNormal2d);

            // Decides the next wall's side by comparing on which side of the travel direction its
            // reference normal lies. Example: travelling east with the chosen normal pointing
            // north, then turning north onto a wall whose reference normal points west; in both
            // cases the normal is on the left of travel, so the signs match and the reference side
            // is kept.
            async Task<bool> UseRefSide(QGuid prod)
            {
                var interval2d = _productData[prod].Interval2d;
                // The next wall's exit end is whichever of its endpoints is farther from the joint
                // point.
                var newLastPoint = interval2d.Item1.DistanceBetween(lastPoint) <
                                   interval2d.Item2.DistanceBetween(lastPoint)
                    ? interval2d.Item2
                    : interval2d.Item1;

                var nextLeadSurfaces = (await LeadSurfaceCalc.GetLeadSurfaces(prod, _model,
                    await _model.GetGeometryCache(), scopeFilter)).surfaces;

                var refNormal =
                    new IwVector2d(nextLeadSurfaces.GetOutwardRefNormal().x, nextLeadSurfaces.GetOutwardRefNormal().y);

                var thisRefDir = (newLastPoint - lastPoint).Cross(refNormal);
                return thisRefDir * curRefDir > 0;
            }

            var startVertex = _connectionsGraph.GetVertex(_productData[product].Key);

            List<UndirectedGraph<QGuid, object>.Vertex> adjacentVertices = new List<UndirectedGraph<QGuid, object>.Vertex>();

            // Graph neighbours are filtered again because an edge only says that some pair of ends
            // meets; the neighbour must reach this particular exit end.
            foreach (var (adjacentVertex, adjacentEdge) in _connectionsGraph.EnumerateAdjacent(startVertex))
            {
                QGuid product2 = adjacentVertex.Attribute;
                var (otherLeadSurfaces, otherError) = await LeadSurfaceCalc.GetLeadSurfaces(product2, _model,
                    await _model.GetGeometryCache(), scopeFilter);
                if (!otherError.HasValue)
                {
                    var maxConnectionDistance =
                        Std.Max(LeadSurfaceUtilities.DistanceBetween(startLeadSurfaces),
                            LeadSurfaceUtilities.DistanceBetween(otherLeadSurfaces)) * 2;

                    if (IsPointAtTheEnd(lastPoint, _productData[adjacentVertex.Attribute].Interval2d,
                            maxConnectionDistance))
                    {
                        adjacentVertices.Add(adjacentVertex);
                    }
                }
            }

            if (adjacentVertices.Count == 0)
            {
                return new List<QGuid>();
            }

            // At a junction the walk stops; undecided neighbours running within 10 degrees of
            // parallel or antiparallel get a side suggestion and are picked up later by
            // FindWallChains.
            if (adjacentVertices.Count > 1)
            {
                var wallDir = lastPoint - prevPoint;
                foreach (var adjacentVertex in adjacentVertices)
                {
                    QGuid product2 = adjacentVertex.Attribute;
                    if (!_result.ContainsKey(product2))
                    {
                        var (prevPoint2, lastPoint2) = _productData[product2].Interval2d;
                        IwVector2d nearWallDir = lastPoint2 - prevPoint2;
                        var angle = wallDir.AngleBetweenInDegrees(nearWallDir);
                        if (IwMath.AreSame(angle, 180, 10) ||
                            IwMath.AreSame(angle, 000, 10))
                        {
                            var side = await UseRefSide(product2);
                            _refSideSuggestions.TryAdd(product2, side);
                        }
                    }
                }

                return new List<QGuid>();
            }

            var nextProduct = adjacentVertices[0].Attribute;
            // Stops at a wall that is already decided, which also ends a walk that goes round a
            // closed loop of walls.
            if (Result.ContainsKey(nextProduct))
            {
                return new List<QGuid>();
            }

            var nextData = _productData[nextProduct];
            var nextInterval2d = nextData.Interval2d;
            var newLastPoint = nextInterval2d.Item1.DistanceBetween(lastPoint) <
                               nextInterval2d.Item2.DistanceBetween(lastPoint)
                ? nextInterval2d.Item2
                : nextInterval2d.Item1;
            bool newUseRef = await UseRefSide(nextProduct);

            // The wall is recorded before the recursion so the deeper call sees it in _result and
            // cannot come back to it.
            await AddToResult(nextProduct, scopeFilter, newUseRef);
            List<QGuid> result = await TraverseWalls(nextProduct, newUseRef, newLastPoint, lastPoint, scopeFilter);
            // Appended after the recursive result, so the returned list runs from the farthest
            // wall back to the nearest.
            result.Add(nextProduct);
            return result;
        }

        /// <summary>
        /// True when the point lies inside an ellipse with foci at start and end. Example: start
        /// (0,0), end (4,0), maxThickness 0.2: the point (2,0.3) gives about 2.02 + 2.02 = 4.05
        /// &lt; 4.2, so it is inside; the point (5,0) gives 5 + 1 = 6, so it is outside.
        /// </summary>
        private bool IsInInterval(IwVector2d point, IwVector2d start, IwVector2d end, double maxThickness)
        {
            return (point.DistanceBetween(start) + point.DistanceBetween(end)) <
                   (start.DistanceBetween(end) + maxThickness);
        }

        /// <summary>
        /// True when the point is closer than maxConnectionDistance to either endpoint of the
        /// interval.
        /// </summary>
        private bool IsPointAtTheEnd(IwVector2d point, (IwVector2d, IwVector2d) interval,
            double maxConnectionDistance)
        {
            return interval.Item1.DistanceBetween(point) < maxConnectionDistance ||
                   interval.Item2.DistanceBetween(point) < maxConnectionDistance;
        }

        /// <summary>
        /// Appends in one direction only; BuildConnectionsGraph calls it twice per pair, and each
        /// pair is visited once, so no duplicates arise.
        /// </summary>
        private void AddAsAdjacent(QGuid product1, QGuid product2)
        {
            if (!_verticallyAdjacent.TryGetValue(product1, out List<QGuid> adjacentProducts))
            {
                adjacentProducts = new List<QGuid> { product2 };
                _verticallyAdjacent.Add(product1, adjacentProducts);
            }
            else
            {
                adjacentProducts.Add(product2);
            }
        }
    }
}
