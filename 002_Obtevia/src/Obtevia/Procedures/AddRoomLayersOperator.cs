/*
 * Adds material layers to the faces that bound a room, starting from a picked construction element
 * and a point on it. AddToRoom rejects elements that are not construction elements. Walls, and
 * elements whose top-level element is a wall, are first mapped to an adjacent slab and a point on
 * that slab. Slabs go straight to room boundary detection. Boundary edges taken from bounding
 * elements become face hits, and AddLayers applies one layer per hit in order, redirecting hits
 * whose product an earlier addition replaced. When _addToOpenings is set, opening faces found in
 * the new layers form a second batch of hits that is layered the same way.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using Obtevia.CalculationBasis;
using static Obtevia.CalculationBasis.BoundingElementsFinder;
using Obtevia.GeometryOperations;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.DeclarationTable;
using static Obtevia.MicroIfc.RelationTable;
using OblaVio.BoundingBoxes;
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using OblaVio.Transformations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Obtevia.Procedures
{
    public partial class AddRoomLayersOperator
    {

        private readonly Model _model;
        /// <summary>
        /// Optional generator handed unchanged to LayerAddingHelper; it defaults to null and is
        /// never used directly here.
        /// </summary>
        private readonly MT19937 _twister;
        /// <summary>
        /// When true, AddToRoomFromSlab runs a second AddLayers pass over the opening faces of the
        /// layers the first pass created.
        /// </summary>
        private readonly bool _addToOpenings;


        /// <summary>
        /// Only stores its arguments; nothing is read from the model until AddToRoom is awaited.
        /// </summary>
        public AddRoomLayersOperator(Model modelContext, bool addToOpenings, MT19937 twister = null)
        {
            _model = modelContext;
            _addToOpenings = addToOpenings;
            _twister = twister;
        }

        /// <summary>
        /// Entry point. Failures are reported through errors rather than thrown. Example: a part
        /// whose top-level element is a wall takes the wall route, but it passes the part's own
        /// guid, not the top-level guid.
        /// </summary>
        public async Task AddToRoom(QGuid product, IwVector3d point, LayerOpts layerOpts, double tol, ScopeFilter scopeFilter, ErrorCollection errors, Func<Task<bool>> isCanceledWithYield)
        {
            DeclarationTableState declarations = await _model.GetDeclarationTable();

            // The start element must be a construction element; otherwise one error naming the
            // product is recorded and nothing is changed.
            if (TypesUtilities.IsNotConstructionElement(declarations, product))
            {
                errors.AddError(new CalculationError(QLogLevel.Error, Localization.AddRoomLayerStartElement, Localization.AddRoomLayerStartElement, product));
                return;
            }
            else if (declarations.IsOfType(product, Obtevia.MicroIfc.IfcObjectDefinitionEnum.IfcWall))
            {
                await AddToRoomFromWall(product, point, layerOpts, tol, scopeFilter, errors, isCanceledWithYield);
            }
            else
            {
                RelationTableState relations = await _model.GetRelationTable();
                // Resolves the topmost aggregating element within the scope filter, so that parts
                // of a wall are recognised as belonging to a wall.
                QGuid top = CalculationUtilities.GetTopLevelGuid(product, declarations, relations, scopeFilter);
                if (declarations.IsOfType(top, Obtevia.MicroIfc.IfcObjectDefinitionEnum.IfcWall))
                {
                    await AddToRoomFromWall(product, point, layerOpts, tol, scopeFilter, errors, isCanceledWithYield);
                }
                else
                {
                    await AddToRoomFromSlab(product, point, layerOpts, tol, scopeFilter, errors, isCanceledWithYield);
                }
            }
        }

        /// <summary>
        /// Applies one layer per hit, sequentially, and appends the guids of newly created layer
        /// geometry to addedLayers, which the caller shares across passes. replacementMap and
        /// existingGuids live only for this call, so a second call starts with no knowledge of
        /// replacements made by the first.
        /// </summary>
        private async Task AddLayers(List<GeometryTableQuery.HitWithPath> pointsToAddLayers, RelationTableState relations, GeometryTable geomTable, LayerOpts layerOpts, double tol, ErrorCollection errors, Func<Task<bool>> isCanceledWithYield, List<QGuid> addedLayers, ScopeFilter scopeFilter)
        {
            Dictionary<QGuid, QGuid> replacementMap = new Dictionary<QGuid, QGuid>();
            // We need to collect all existing guids before the loop,
            // so that an attempted addition of layers to a newly added layer (that is hit again later) can be detected and ignored.
            HashSet<QGuid> existingGuids = [];

            // One helper is reused for the whole loop; its ReplacementMap is read after every
            // AddLayer.
            LayerAddingHelper elementPartReplacer = new LayerAddingHelper(_model, _twister);

            // All instance paths are prefetched in one batch before the sequential layer
            // additions.
            GeometryTableQuery.Prefetch(geomTable, pointsToAddLayers.Select(h => h.Path.InstancePath));

            foreach (GeometryTableQuery.HitWithPath hitPoint in pointsToAddLayers)
            {
                // A local copy, so a redirected hit can replace it without touching the input
                // list.
                GeometryTableQuery.HitWithPath hit = hitPoint;
                // If an earlier addition replaced this hit's product, the hit is rebuilt on the
                // replacing product's instance path. The original subentity id is kept, so the
                // face index is reused unchanged on the new instance.
                if (replacementMap.TryGetValue(hitPoint.Path.InstancePath.ProductGuid, out QGuid newProductGuid))
                {
                    List<GeometryTable.InstancePath> paths = await CalculationUtilities.CollectInstancePathsWithAggregates(newProductGuid, geomTable, relations, scopeFilter);
                    // If multiple instance paths are found, we cannot determine which one is the correct one.
                    if (paths.Count != 1) continue;
                    GeometryTable.FullSubentPath path = new GeometryTable.FullSubentPath(paths[0], hitPoint.Path.SubentId);
                    hit = new GeometryTableQuery.HitWithPath(hitPoint.HitPoint, path);
                }

                // The listener collects every model change made while it is alive, so the merged
                // modification reflects only this one AddLayer call.
                using (ApplyModificationListener listener = new ApplyModificationListener(_model))
                {
                    await elementPartReplacer.AddLayer(hit, layerOpts, tol, scopeFilter, errors, isCanceledWithYield);

                    // Remember possibly replaced instances
                    foreach (KeyValuePair<QGuid, QGuid> pair in elementPartReplacer.ReplacementMap)
                    {
                        // Replacement targets are recorded so that they are not mistaken for new
                        // layers below.
                        existingGuids.Add(pair.Value);
                        // TryAdd keeps the first replacement seen for a product; later pairs with
                        // the same key are ignored.
                        replacementMap.TryAdd(pair.Key, pair.Value);
                    }

                    // Only the forward part of the merged change is used. A null or empty change
                    // means this hit added nothing.
                    ModelModifications? modifications = listener.MergedModification?.Forward;
                    if (modifications == null || !modifications.Any)
                        continue;

                    // Remember added instances but exclude those that refer to already existing instances (i.e. the replacement target).
                    foreach (QGuid added in modifications.GeometryTableModifications.GeometryModifications.Added)
                    {
                        // Geometry added under a guid that merely replaced an existing element is
                        // excluded; only genuinely new layers are reported.
                        if (!existingGuids.Contains(added))
                        {
                            addedLayers.Add(added);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Detects the room around the picked slab point, then layers every bounding face found on
        /// the room boundary.
        /// </summary>
        private async Task AddToRoomFromSlab(QGuid slab, IwVector3d point, LayerOpts layerOpts, double tol, ScopeFilter scopeFilter, ErrorCollection errors, Func<Task<bool>> isCanceledWithYield)
        {
            RelationTableState relations = await _model.GetRelationTable();
            GeometryTable geomTable = await _model.GetGeometry();
            // Converts the opening size from metres to model units. For example, OpeningSize 0.5
            // with OneMeter 1000 gives 500.
            double minimumOpeningSize = layerOpts.OpeningSize * geomTable.OneMeter;

            // Non-construction elements are excluded as connections, and non-bounding elements are
            // excluded as room bounds. ConvertToHits reuses the same connection filter to drop
            // hits.
            ConnectedFacesFinderOpts connectionOpts = new ConnectedFacesFinderOpts(
                sameType: false,
                connectionFilter: TypesUtilities.IsNotConstructionElement,
                boudingFilter: TypesUtilities.IsNotBoundingElement);

            var boundaryOpts = BoundaryDetectionOpts.ForRoomDetection(minimumOpeningSize, connectionOpts);
            BoundaryDetector boundaryDetector = new BoundaryDetector(_model, boundaryOpts, tol, 1e-05);
            // Builds the room boundary reachable from the point on the slab. Cancellation is
            // checked through the callback.
            Boundary boundary = await boundaryDetector.AddPoint(slab, point, isCanceledWithYield, scopeFilter);

            List<GeometryTableQuery.HitWithPath> pointsToAddLayers = await ConvertToHits(boundary, connectionOpts, isCanceledWithYield, scopeFilter);

            List<QGuid> addedLayers = new List<QGuid>();

            await AddLayers(pointsToAddLayers, relations, geomTable, layerOpts, tol, errors, isCanceledWithYield, addedLayers, scopeFilter);

            // Runs after the first pass because it needs the layers that pass created.
            if (_addToOpenings)
            {
                // Generate another hit... examine the openings

                List<GeometryTableQuery.HitWithPath> openingHits = await FindOpeningsHits(addedLayers, geomTable, isCanceledWithYield, tol, scopeFilter);

                // Hits from this pass also append to addedLayers, but no third pass examines them.
                await AddLayers(openingHits, relations, geomTable, layerOpts, tol, errors, isCanceledWithYield, addedLayers, scopeFilter);
            }
        }

        /// <summary>
        /// Turns opening faces of the given layers into hits. Each hit is the world-space point at
        /// the middle of the face's parameter domain, paired with the face's index in the brep face
        /// list as its subentity id.
        /// </summary>
        private async Task<List<GeometryTableQuery.HitWithPath>> FindOpeningsHits(List<QGuid> addedLayers, GeometryTable geomTable, Func<Task<bool>> isCanceledWithYield, double tol, ScopeFilter scopeFilter)
        {
            List<GeometryTableQuery.HitWithPath> result = new List<GeometryTableQuery.HitWithPath>();

            var openingDetector = new OpeningFacesDetector(_model, tol, 0.001);

            List<GeometryTable.InstancePath> instancePaths = new List<GeometryTable.InstancePath>();
            foreach (QGuid addedLayer in addedLayers)
            {
                // A layer can have several instance paths; each is examined separately.
                instancePaths.AddRange(await GeometryTableQuery.CollectInstancePaths(geomTable, addedLayer));
            }

            GeometryTableQuery.Prefetch(geomTable, instancePaths);
            foreach (GeometryTable.InstancePath path in instancePaths)
            {
                LabeledBrep wcsBrep = await path.GetBrep();
                TransformSRT transf = wcsBrep.Transformation;
                Brep brep = wcsBrep.Brep;

                List<Face> allFaces = brep.GetFaces();
                // Clears the groups left over from the previous path, so faces from one instance
                // are not reported for another.
                openingDetector.Reset();
                await openingDetector.ExaminePath(path, scopeFilter, isCanceledWithYield);
                foreach (Face openingFace in openingDetector.OpeningFacesGroups.SelectMany(s => s))
                {
                    IwExtent2d faceDomain = openingFace.GetFaceDomain();
                    IwSurface surface = openingFace.GetSurface(false);
                    // The surface is evaluated in brep coordinates, so the point is moved into
                    // world coordinates using the instance transformation on the next line.
                    IwVector3d ptWcs = surface.EvaluatePoint(faceDomain.Mid);
                    ptWcs = transf.TransformPoint(ptWcs);

                    // The position in GetFaces order serves as the face subentity id. A face not
                    // found in that list produces no hit.
                    int index = allFaces.IndexOf(openingFace);
                    if (index >= 0)
                    {
                        var subentId = new GeometryTable.SubentId(index, GeometryTable.SubentId.EType.Face);
                        GeometryTable.FullSubentPath fsp = new GeometryTable.FullSubentPath(path, subentId);
                        result.Add(new GeometryTableQuery.HitWithPath(ptWcs, fsp));
                    }

                }


            }
            return result;
        }
        /// <summary>
        /// A wall has no room of its own here: the room is detected from a slab that meets the
        /// picked wall face. If none is found, a room-detection error is recorded for the wall.
        /// </summary>
        private async Task AddToRoomFromWall(QGuid wall, IwVector3d point, LayerOpts layerOpts, double tol, ScopeFilter scopeFilter, ErrorCollection errors, Func<Task<bool>> isCanceledWithYield)
        {
            (QGuid guid, IwVector3d point)? adjacentResult = await FindAdjacentSlab(wall, point, tol, scopeFilter);
            if (adjacentResult == null)
            {
                errors.AddError(new CalculationError(QLogLevel.Error, Localization.AddRoomLayerFailedRoomDetection, Localization.AddRoomLayerFailedRoomDetection, wall));
                return;
            }

            await AddToRoomFromSlab(adjacentResult.Value.guid, adjacentResult.Value.point, layerOpts, tol, scopeFilter, errors, isCanceledWithYield);
        }

        /// <summary>
        /// Finds the wall face under the point and takes its world bounding box. It scans nearby
        /// elements in the order NearElements returns them, and the first slab that yields a point
        /// on both faces wins. Null means there is no face under the point, no extent, or no
        /// matching slab.
        /// </summary>
        private async Task<(QGuid guid, IwVector3d point)?> FindAdjacentSlab(QGuid wall, IwVector3d point, double tol, ScopeFilter scopeFilter)
        {
            CalculationUtilities.FaceData? optResult = await CalculationUtilities.FindFaceByPoint(wall, _model, scopeFilter, point, tol);
            if (optResult == null)
                return null;

            DeclarationTableState declarations = await _model.GetDeclarationTable();
            LabeledBrep labeledBrep = await optResult.Value.Path.GetBrep();
            Face face = optResult.Value.Face;

            // The face is measured after applying its brep transformation, so the box is in world
            // coordinates like the spatial tree.
            IwExtent3d? boundingBox = BoundingBoxUtilities.CalculateExtents(face, labeledBrep.Transformation);
            if (boundingBox == null)
                return null;
            IwExtent3d bb = boundingBox.Value;

            DeclarationTableState declare = declarations;
            SpatialIfcTree spatialTree = await _model.GetSpatialTree();
            IEnumerable<QGuid> products = CalculationUtilities.NearElements(bb, declare, spatialTree, wall, tol, scopeFilter, true);
            foreach (QGuid nearProduct in products)
            {
                if (declarations.IsOfType(nearProduct, Obtevia.MicroIfc.IfcObjectDefinitionEnum.IfcSlab))
                {
                    IwVector3d? point2 = await FindSlabPoint(optResult.Value.Face, labeledBrep.Transformation, point, nearProduct, tol, scopeFilter);
                    if (point2.HasValue)
                    {
                        return new ValueTuple<QGuid, IwVector3d>(nearProduct, point2.Value);
                    }
                }

            }

            return null;
        }

        /// <summary>
        /// Works in the wall brep's local frame. The inverted face transformation maps the pick
        /// point into that frame. Each adjacent slab brep is cloned with its own transformation
        /// combined with the same inverse, so the slab faces and the wall face share coordinates. A
        /// match is mapped back to world coordinates. A null leadSurfaces result ends the search,
        /// and the returned error is not used.
        /// </summary>
        private async Task<IwVector3d?> FindSlabPoint(Face face, TransformSRT faceTransform, IwVector3d pointWcs, QGuid guid, double tol, ScopeFilter scopeFilter)
        {
            var (leadSurfaces, adjacentBreps, error) = await LeadSurfaceCalc.GetLeadSurfacesWithBreps(guid, _model, scopeFilter);
            if (leadSurfaces == null) return null;

            TransformSRT leadSurfaceToFace = faceTransform.Invert();
            IwVector3d point = leadSurfaceToFace.TransformPoint(pointWcs);
            foreach (LabeledBrep labeledBrep in adjacentBreps)
            {
                TransformSRT leadSurfaceToItem = labeledBrep.Transformation.ConcatenateBefore(leadSurfaceToFace);
                Brep brep = labeledBrep.Brep.GetTransformedClone(leadSurfaceToItem);
                // Only the lead faces of each brep are tested, not all of its faces.
                List<int> leadFaceIndices = leadSurfaces.GetLeadFacesIndexes(labeledBrep);
                var adjacentFaces = brep.GetFaces(leadFaceIndices);
                IwVector3d? foundPoint = FindSlabPoint(face, adjacentFaces, point, tol);

                if (foundPoint != null)
                {
                    // Convert result to world coordinates
                    return faceTransform.TransformPoint(foundPoint.Value);
                }
            }

            return null;
        }
        /// <summary>
        /// The point of a slab lead face below (or above) the picked point: the point dropped onto
        /// each lead face's surface counts when it lies on that face and also on the picked wall
        /// face, both within tol (boundaries included), i.e. where the slab meets the wall.
        /// </summary>
        private static IwVector3d? FindSlabPoint(Face wallFace, IEnumerable<Face> slabLeadFaces, IwVector3d point, double tol)
        {
            foreach (Face slabFace in slabLeadFaces)
            {
                var surface = slabFace.GetSurface(true);
                // Faces without a surface, or where the point cannot be projected, are skipped.
                if (surface == null || !surface.DropPoint(point, out IwVector2d uv, out double _))
                    continue;
                IwVector3d dropped = surface.EvaluatePoint(uv);
                if (TopologyAnalysis.IsPointOnFace(slabFace, dropped, allowBoundary: true, tol: tol)
                    && TopologyAnalysis.IsPointOnFace(wallFace, dropped, allowBoundary: true, tol: tol))
                {
                    // The first lead face in enumeration order that satisfies both tests is
                    // returned.
                    return dropped;
                }
            }
            return null;
        }

        /// <summary>
        /// The hit on the bounding element an edge of the room boundary came from: the edge's
        /// middle point on the bounding face the edge records. Edges not taken from a bounding
        /// element, or without a recorded face, give no hit.
        /// </summary>
        private static async Task<GeometryTableQuery.HitWithPath?> ConvertToHit(Edge edge, BoundingElementsFinder.BoundingInfo info,
            Func<Task<bool>> isCanceledWithYield, ScopeFilter scopeFilter)
        {
            // Cancellation yields no hit rather than an exception, so the caller simply skips the
            // edge.
            if (await isCanceledWithYield())
                return null;
            // Besides the documented cases, hits on products outside the scope filter are also
            // dropped.
            if (!info.FromBounding || info.Fsp.IsEmpty() || !scopeFilter.IsInScope(info.Fsp.InstancePath.ProductGuid))
                return null;
            return new GeometryTableQuery.HitWithPath(edge.EvaluatePoint(0.5), info.Fsp);
        }

        /// <summary>
        /// Collects one hit per boundary edge that maps to a bounding face. Edges missing from the
        /// map, products absent from the declaration table, and products rejected by the connection
        /// filter are skipped. If cancelled, the remaining edges give no hits, and a partial or
        /// empty list is returned.
        /// </summary>
        private async Task<List<GeometryTableQuery.HitWithPath>> ConvertToHits(
            Boundary boundary,
            ConnectedFacesFinderOpts opts,
            Func<Task<bool>> isCanceledWithYield,
            ScopeFilter scopeFilter)
        {
            DeclarationTableState declarations = await _model.GetDeclarationTable();
            var pointsToAddLayers = new List<GeometryTableQuery.HitWithPath>();

            foreach (Edge edge in boundary.Brep.EnumerateEdges())
            {
                if (!boundary.EdgeToBoundingMap.TryGetValue(edge, out var info))
                    continue;

                var hit = await ConvertToHit(edge, info, isCanceledWithYield, scopeFilter);
                if (hit == null)
                    continue;

                // Looks up the declaration of the hit's product; an unknown guid gives a null id,
                // which is rejected below.
                ObjectId hitGuidPres = declarations.Get(hit.Value.Path.InstancePath.ProductGuid);

                // If we later place a material layer its API requires the target element to be a construction element.
                // Thus, we have to ensure the user does not select a result leading to a new brep that is no construction element.
                if (hitGuidPres.IsNull)
                    continue;

                if (opts.ConnectionFilter != null)
                {
                    // The filter returns true for elements to exclude; with the options built in
                    // AddToRoomFromSlab, that means non-construction elements.
                    bool filtered = opts.ConnectionFilter(hitGuidPres);
                    if (filtered)
                        continue;
                }

                pointsToAddLayers.Add(hit.Value);
            }

            return pointsToAddLayers;
        }
    }
}
