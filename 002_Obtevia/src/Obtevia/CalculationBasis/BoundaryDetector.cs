/*
 * Detects closed boundaries around a picked point on a face and keeps each one with the face
 * connections that led to it. Starting from the picked face, ConnectedFacesFinder collects
 * connection data. ProcessLayer unites the adjacent faces into one world-space Brep and gathers
 * nearby elements. BoundingElementsFinder then cuts the boundary Brep from that union, and
 * ConvertToBoundary turns it into a Boundary. Source information travels through these Boolean
 * steps as attributes attached to copied edges and faces, which are read back and stripped
 * afterwards. Results live in _boundaryToConnections until Reset, and a point already inside a
 * stored boundary yields no new one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OblaVio.Booleans;
using OblaVio.BoundingBoxes;
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using OblaVio.MathUtilities;
using OblaVio.SurfaceAnalysis;
using OblaVio.Transformations;
using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Obtevia.Utils;
using static Obtevia.MicroIfc.DeclarationTable;
using static Obtevia.MicroIfc.RelationTable;
using System.Threading.Tasks;

namespace Obtevia.CalculationBasis
{
    public partial class BoundaryDetector
    {
        /// <summary>
        /// angleTolRad is given in radians and is only passed on to ConnectedFacesFinder; tol is
        /// the model-space distance tolerance used by every geometric step below.
        /// </summary>
        public BoundaryDetector(Model modelContext, BoundaryDetectionOpts opts, double tol, double angleTolRad = 0.001)
        {
            _model = modelContext;
            _opts = opts;
            _tol = tol;
            _angleTolRad = angleTolRad;
        }

        /// <summary>
        /// Enumerates boundaries in dictionary-key order; the list grows only through the AddPoint
        /// overloads and empties only through Reset.
        /// </summary>
        public IEnumerable<Boundary> Boundaries => _boundaryToConnections.Keys;
        /// <summary>
        /// Replaces, rather than appends to, the elements that ProcessLayer uses instead of its
        /// spatial near-element search; an empty sequence switches that search back on.
        /// </summary>
        public void SetBoundingElements(IEnumerable<GeometryTable.InstancePath> boundingElements)
        {
            _boundingElements.Clear();
            _boundingElements.AddRange(boundingElements);
        }

        /// <summary>
        /// Returns null both when the point lies inside an existing boundary and when no boundary
        /// is found, so callers cannot tell these cases apart from the result alone.
        /// </summary>
        public async Task<Boundary?> AddPoint(CalculationUtilities.FaceData faceData, IwVector3d point,
            Func<Task<bool>> isCanceledWithYield, ScopeFilter scopeFilter)
        {
            foreach (var existing in Boundaries)
            {
                if (existing.IsPointInside(point)) return null;
            }
            var (boundary, connections) = await FindBoundary(faceData, point, isCanceledWithYield, scopeFilter);
            if (boundary is not null)
            {
                // Dictionary.Add throws if the same Boundary instance is already a key.
                _boundaryToConnections.Add(boundary, connections!);
            }
            return boundary;
        }

        /// <summary>
        /// Returns null for a boundary that was never added or was removed by Reset.
        /// </summary>
        public IReadOnlyList<ConnectedFacesFinder.ConnectionData>? GetBoundaryConnections(Boundary boundary,
            Func<Task<bool>> isCanceledWithYield)
        {
            _boundaryToConnections.TryGetValue(boundary, out var connections);
            return connections;
        }

        /// <summary>
        /// Unlike the face-data overload, a guid with no face at the point still yields a non-null
        /// empty Boundary, which is stored and returned.
        /// </summary>
        public async Task<Boundary?> AddPoint(
            QGuid guid, IwVector3d point,
            Func<Task<bool>> isCanceledWithYield, ScopeFilter scopeFilter)
        {
            foreach (var existing in Boundaries)
            {
                if (existing.IsPointInside(point)) return null;
            }
            var (boundary, connections) = await FindBoundary(guid, point, isCanceledWithYield, scopeFilter);
            if (boundary is null) return null;
            _boundaryToConnections.Add(boundary, connections!);
            return boundary;
        }

        /// <summary>
        /// Maps the point to the edge curve parameter, normalizes it to the edge interval and
        /// evaluates the binormal of the first co-edge the edge has on the given face; returns null
        /// if the point is off the curve or the edge has no co-edge on that face.
        /// </summary>
        private static IwVector3d? GetBinormal(Edge edge, Face face, in IwVector3d pointOnEdge, double tol)
        {
            var curveParam = edge.GetEdgeCurve().GetParam(pointOnEdge, tol);
            if (!curveParam.HasValue)
                return null;
            var edgeParam = edge.Interval.GetNormalizedParameter(curveParam.Value);
            var coEdges = edge.GetCoEdges(face);
            if (coEdges.IsNullOrEmpty())
                return null;
            var coEdge = coEdges.First();
            return coEdge.Binormal(edgeParam);
        }

        private async Task<(Boundary? bounding, List<ConnectedFacesFinder.ConnectionData>? connections)> FindBoundary(QGuid guid, IwVector3d point,
            Func<Task<bool>> isCanceledWithYield, ScopeFilter scopeFilter)
        {
            // When no face of the element lies at the point, an empty Boundary with an empty
            // connection list is returned rather than null.
            var maybeFaceData = await CalculationUtilities.FindFaceByPoint(guid, _model, scopeFilter, point, _tol);
            if (!maybeFaceData.HasValue) return (new Boundary(), new List<ConnectedFacesFinder.ConnectionData>());
            return await FindBoundary(maybeFaceData.Value, point, isCanceledWithYield, scopeFilter);
        }

        /// <summary>
        /// Groups the face indexes of both halves of every connection by instance path, so that
        /// BoundingElementsFinder can ignore faces that already take part in a connection.
        /// </summary>
        private static Dictionary<GeometryTable.InstancePath, HashSet<int>> GetFacesToSkip(List<ConnectedFacesFinder.ConnectionData> connections)
        {
            var facesToSkip = new Dictionary<GeometryTable.InstancePath, HashSet<int>>();
            foreach (var connection in connections)
            {
                foreach (var halfConn in (ConnectedFacesFinder.HalfConnectionData[])[connection.FirstData, connection.SecondData])
                {
                    var path = halfConn.Path;
                    var faceIdx = halfConn.Face.GetIndex();
                    if (facesToSkip.TryGetValue(path, out var indexes))
                        indexes.Add(faceIdx);
                    else
                        facesToSkip.Add(path, [faceIdx]);
                }
            }
            return facesToSkip;
        }

        private async Task<(Boundary? bounding, List<ConnectedFacesFinder.ConnectionData>? connections)> FindBoundary(CalculationUtilities.FaceData faceData, IwVector3d point,
            Func<Task<bool>> isCanceledWithYield, ScopeFilter scopeFilter)
        {
            var face = faceData.Face;
            // Faces without an instance path are treated as already being in world coordinates.
            var transformSRT = faceData.Path?.LeafToWorld() ?? TransformSRT.Identity();
            // AdjustPoint comes from elsewhere in this partial class; a null result ends the
            // search with no boundary.
            var maybePoint = AdjustPoint(face, transformSRT, point, _tol);
            if (!maybePoint.HasValue)
                return (null, null);
            point = maybePoint.Value;
            var connectedElements = new HashSet<GeometryTable.InstancePath>();
            var elementsToSkip = new HashSet<GeometryTable.InstancePath>();
            var connectedLayers = new List<ConnectedFacesFinder.ConnectionData>();
            var connectedFacesFinder = new ConnectedFacesFinder(_model, _tol, _angleTolRad, _opts.ConnectedOpts);
            // Fills connectedElements and connectedLayers in place; both are read by the steps
            // below.
            await connectedFacesFinder.FindConnectedElements(faceData, connectedElements, connectedLayers, isCanceledWithYield, scopeFilter);
            var connections = connectedLayers;
            var facesToSkip = GetFacesToSkip(connections);
            var unionBrep = Brep.Empty();
            var boundaryBrep = Brep.Empty();
            var topLevelNearProducts = new HashSet<QGuid>();
            var declarations = await _model.GetDeclarationTable();
            var relations = await _model.GetRelationTable();
            var mapping = new Dictionary<Edge, List<EdgeData>>();
            var nearElements = new HashSet<GeometryTable.InstancePath>();
            // Adjacent faces are united and near elements are collected; the edge-to-source
            // mapping built here is filled by UpdateMapping.
            unionBrep = await ProcessLayer(connectedLayers, unionBrep,
                elementsToSkip, nearElements, mapping, scopeFilter);
            var consts = _opts.ConnectedOpts;
            var boundingElementsFinder = new BoundingElementsFinder(
                point, _model, _opts.OptOpeningSize, _opts.ConsiderElementsBehind, _tol, consts?.BoundingFilter);
            boundingElementsFinder.AddSelectedBrep(unionBrep);
            // Near element paths are reduced to product guids and widened to their complete
            // top-level products before they are offered as possible bounding elements.
            var topLevelElements = CalculationUtilities.GetCompleteTopLevelProducts(nearElements.Select(path => path.ProductGuid),
                declarations, relations, scopeFilter, null);
            topLevelNearProducts.UnionWith(topLevelElements);
            await boundingElementsFinder.AddPossibleBoundingElements(
                topLevelNearProducts, scopeFilter, _opts.IntersectedBounding,
                connectedElements, facesToSkip, isCanceledWithYield);
            // The empty-result and cancellation checks come after this call, so a cancellation
            // during the search still returns (null, null) instead of a partial boundary.
            boundaryBrep = await boundingElementsFinder.FindBoundary(isCanceledWithYield);
            if (boundaryBrep.IsEmpty()) return (null, null);
            if (await isCanceledWithYield()) return (null, null);
            var bounding = await ConvertToBoundary(boundaryBrep, _tol, _opts.SimplifyBoundary);
            return (bounding, FilterConnections(boundaryBrep, connections));
        }

        /// <summary>
        /// The first connection is always kept. Each later one is kept only if its adjacent face,
        /// moved to world space at the boundary's tolerance, has a non-empty Boolean intersection
        /// with the boundary Brep.
        /// </summary>
        private static List<ConnectedFacesFinder.ConnectionData> FilterConnections(Brep boundary, List<ConnectedFacesFinder.ConnectionData> connections)
        {
            if (connections.IsNullOrEmpty())
                return connections;
            var filtered = new List<ConnectedFacesFinder.ConnectionData> { connections[0] };
            foreach (var connection in connections.Skip(1))
            {
                var halfConn = connection.SecondData;
                var transformSRT = halfConn.Path?.LeafToWorld() ?? TransformSRT.Identity();
                var faceBrep = BrepAnalysis.CopyFaces(halfConn.Face.Brep, [halfConn.Face]);
                faceBrep.Transform(transformSRT);
                faceBrep.SetTolerance(boundary.GetTolerance());
                var inters = BooleanOperations.DoBoolean(boundary, faceBrep, IwBooleanOperationType.Intersection);
                if (!inters.IsEmpty())
                    filtered.Add(connection);
            }
            return filtered;
        }

        /// <summary>
        /// The half-connection interval is read as normalized edge parameters. It is mapped through
        /// the edge interval to curve parameters, the curve is trimmed to that span, and the copy
        /// is moved to world space. Returns null for a null edge.
        /// </summary>
        private static IwCurve? GetConnectionCurve(in ConnectedFacesFinder.HalfConnectionData halfConnection)
        {
            if (halfConnection.Edge.IsNull())
                return null;
            var transformSRT = halfConnection.Path?.LeafToWorld() ?? TransformSRT.Identity();
            var edge = halfConnection.Edge;
            var edgeInterval = edge.Interval;
            IwExtent1d curveInterval = new(edgeInterval.Evaluate(halfConnection.Interval.Min), edgeInterval.Evaluate(halfConnection.Interval.Max), false);
            var connectionCurve = edge.GetEdgeCurve().MakeTrimmedCopy(curveInterval).GetTransformed(transformSRT);
            return connectionCurve;
        }

        /// <summary>
        /// For a closed first curve (start equals end within 1e-10), start tangents are compared:
        /// if the second tangent is closer in angle when negated, the curves are reversed.
        /// Otherwise the endpoints decide, e.g. first start (0,0,0), second start (5,0,0), second
        /// end (0,0,0): 5 &gt; 0, so reversed.
        /// </summary>
        private static bool HaveReversedOrientation(IwCurve firstCurve, IwCurve secondCurve)
        {
            if (VectorCompare.Equal(firstCurve.StartPoint, firstCurve.EndPoint, 1e-10))
            {
                firstCurve.Evaluate1st(firstCurve.NaturalInterval.Min, true, out _, out var firstCurveTan);
                secondCurve.Evaluate1st(secondCurve.NaturalInterval.Min, true, out _, out var secondCurveTan);
                var angleBetween = firstCurveTan.AngleBetweenInDegrees(secondCurveTan);
                var oppositeSCTan = -secondCurveTan;
                var angleBetweenRev = firstCurveTan.AngleBetweenInDegrees(oppositeSCTan);
                if (angleBetween > angleBetweenRev) return true;
            }
            else
            {
                if (firstCurve.StartPoint.DistanceBetween(secondCurve.StartPoint) > firstCurve.StartPoint.DistanceBetween(secondCurve.EndPoint))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Swaps the second curve's parameter bounds when the curves run opposite ways, so that the
        /// library distance routine compares matching ends.
        /// </summary>
        private static double MaxDistBetweenCurves(IwCurve firstCurve, IwCurve secondCurve)
        {
            var pointStartParam = secondCurve.NaturalInterval.Min;
            var pointEndParam = secondCurve.NaturalInterval.Max;
            if (HaveReversedOrientation(firstCurve, secondCurve))
            {
                (pointEndParam, pointStartParam) = (pointStartParam, pointEndParam);
            }
            firstCurve.CurveMaxDistanceBetween(firstCurve.NaturalInterval, secondCurve, pointStartParam, pointEndParam,
                0, null, out double maxDist);
            return maxDist;
        }

        /// <summary>
        /// Gives the largest gap between the two halves of a connection, or 0 when either half has
        /// no edge. UniteSelectedFaces uses it as a floor for the union tolerance so that faces
        /// which only nearly touch can still be joined.
        /// </summary>
        private static double CalcConnectionTol(ConnectedFacesFinder.ConnectionData data)
        {
            var firstConnection = GetConnectionCurve(data.FirstData);
            var secondConnection = GetConnectionCurve(data.SecondData);
            if (firstConnection is null || secondConnection is null)
                return 0.0;
            return MaxDistBetweenCurves(firstConnection, secondConnection);
        }

        /// <summary>
        /// For each connection, the adjacent (second) face is copied with its source attributes,
        /// moved to world space and united into unionBrep. Its nearby elements are added to
        /// nearElements once, with elementsToSkip blocking duplicates. Finally the union's edges
        /// are mapped back to their source edges.
        /// </summary>
        private async Task<Brep> ProcessLayer(List<ConnectedFacesFinder.ConnectionData> connectedLayer, Brep unionBrep,
            HashSet<GeometryTable.InstancePath> elementsToSkip, HashSet<GeometryTable.InstancePath> nearElements,
            Dictionary<Edge, List<EdgeData>> mapping, ScopeFilter scopeFilter)
        {
            var declarations = await _model.GetDeclarationTable();
            var relations = await _model.GetRelationTable();
            var geomTable = await _model.GetGeometry();
            foreach (var connectionData in connectedLayer)
            {
                var adjacentFace = connectionData.SecondData;
                // Attributes are attached to a copy so that the source face is not changed; they
                // carry source edge and face information through the union into unionBrep.
                adjacentFace.Face = await AddAttrributesToCopy(adjacentFace);
                var transformSRT = adjacentFace.Path?.LeafToWorld() ?? TransformSRT.Identity();
                var connTol = CalcConnectionTol(connectionData);
                unionBrep = UniteSelectedFaces(unionBrep, adjacentFace.Face, transformSRT, connTol);
                // The union was built from a further copy, so the attributes on this copy are
                // removed here; the ones that reached unionBrep are read later by UpdateMapping.
                ClearAttributesToCopy(adjacentFace.Face);
                var adjacentFaceGuid = adjacentFace.Path?.ProductGuid ?? QGuid.Empty;
                var maybeExtent = BoundingBoxUtilities.CalculateExtents(adjacentFace.Face, transformSRT);
                if (maybeExtent is not null)
                {
                    var curNearElements = new List<GeometryTable.InstancePath>();
                    // Even when preset bounding elements are used, they are added only for faces
                    // whose extent could be computed.
                    if (_boundingElements.Count > 0)
                    {
                        curNearElements.AddRange(_boundingElements);
                    }
                    else
                    {
                        var extent = maybeExtent.Value;
                        var declTable = declarations;
                        SpatialIfcTree tree = await _model.GetSpatialTree();
                        var nearElementGuids = CalculationUtilities.NearElements(extent, declTable, tree,
                            adjacentFaceGuid, _tol, scopeFilter, true);
                        foreach (var nearElementGuid in nearElementGuids)
                        {
                            // Elements are skipped when their top non-part object cannot be found
                            // or when the bounding filter returns true for it.
                            if (_opts.ConnectedOpts is { BoundingFilter: not null } consts)
                            {
                                var obj = declarations.Get(nearElementGuid.TopNonPartObj(declarations, relations, scopeFilter));
                                if (obj.IsNull || consts.BoundingFilter(obj))
                                    continue;
                            }
                            var elementPaths = await CalculationUtilities.CollectInstancePathsWithAggregates(
                                nearElementGuid, geomTable, relations, scopeFilter);
                            curNearElements.AddRange(elementPaths);
                        }
                    }
                    foreach (var path in curNearElements)
                    {
                        if (elementsToSkip.Contains(path))
                            continue;
                        nearElements.Add(path);
                        elementsToSkip.Add(path);
                    }
                }
            }
            UpdateMapping(unionBrep, mapping);
            return unionBrep;
        }

        /// <summary>
        /// Only attributes that come from bounding elements can be far. The attribute's start and
        /// end points are mapped to the curve's extended parameters, and the attribute is far when
        /// that span lies wholly past either end of the natural interval, with a parameter
        /// tolerance applied. E.g. natural [0,10], span [10.5,12], tolerance 0.1: 10.6 &gt; 10, so
        /// far.
        /// </summary>
        private static bool IsFarBounding(BoundingElementsFinder.BoundingAttribute attr, IwCurve curve, double tol)
        {
            if (!attr.FromBounding)
                return false;
            var maybeExtent = FindInterval(curve, attr.StartPoint, attr.EndPoint, tol);
            if (!maybeExtent.HasValue)
                return false;
            var paramTolMin = curve.CalculateParamTolerance(maybeExtent.Value.Min, tol);
            var paramTolMax = curve.CalculateParamTolerance(maybeExtent.Value.Max, tol);
            return maybeExtent.Value.Min + paramTolMin > curve.NaturalInterval.Max
                || maybeExtent.Value.Max - paramTolMax < curve.NaturalInterval.Min;
        }

        /// <summary>
        /// Picks the attribute whose source surface best explains a boundary edge. Edges with more
        /// than one face get null. The reference is the face normal at the edge midpoint and zAxis,
        /// the normal crossed with the co-edge binormal.
        /// </summary>
        private static async Task<BoundingElementsFinder.BoundingAttribute?> FilterAttrs(Edge edge,
            IEnumerable<BoundingElementsFinder.BoundingAttribute> attributes, double tol)
        {
            Face? previousFace = null;
            foreach (var face in edge.EnumerateFaces())
            {
                if (!previousFace.HasValue)
                    previousFace = face;
                else return null;
            }
            var initialFace = previousFace.Value;
            var midPoint = edge.EvaluatePoint(0.5);
            var optNormal = TopologyAnalysis.GetFaceNormalInPoint(initialFace, midPoint, tol);
            if (!optNormal.HasValue) return null;
            var coEdge = edge.GetCoEdges(initialFace).FirstOrDefault();
            var binormal = coEdge.Binormal(0.5);
            var zAxis = optNormal.Value.CrossProduct(binormal).Normalize();
            // angle and farBounding always describe the attribute currently held in filteredAttr.
            double angle = double.MaxValue;
            bool farBounding = false;
            BoundingElementsFinder.BoundingAttribute? filteredAttr = null;
            var curCurve = edge.GetEdgeCurve();
            foreach (var attr in attributes)
            {
                var maybeFaceSRT = await GeometryTable.FSPUtils.GetFace(attr.Path);
                var surface = GeometryTable.FSPUtils.GetFaceSurface(maybeFaceSRT).surface;
                if (surface is null)
                    continue;
                var isFarBounding = IsFarBounding(attr, curCurve, tol);
                var surfaceNormal = surface.GetNormalInPoint(midPoint, tol, true);
                if (!surfaceNormal.HasValue) continue;
                // The signed sweep around zAxis is folded into [0,180], e.g. 270 becomes 90, so a
                // surface and its flipped normal give the same angle.
                var curAngle = surfaceNormal.Value.GetUnsignedAngleDegreesTo(optNormal.Value, zAxis);
                if (curAngle > 180)
                    curAngle -= 180;
                // Selection rules: the first candidate is taken; a non-far candidate replaces a
                // far one; a far candidate never replaces a chosen one. Between non-far
                // candidates, outward beats inward, then the smaller angle wins.
                if (filteredAttr is null)
                {
                    filteredAttr = attr;
                    angle = curAngle;
                    farBounding = isFarBounding;
                }
                else if (farBounding && !isFarBounding)
                {
                    filteredAttr = attr;
                    angle = curAngle;
                    farBounding = isFarBounding;
                }
                else if (!isFarBounding)
                {
                    if (!attr.Outward && filteredAttr.Outward) continue;
                    if (attr.Outward && !filteredAttr.Outward
                        || DoubleCompare.Less(curAngle, angle, 1e-10))
                    {
                        filteredAttr = attr;
                        angle = curAngle;
                    }
                    else if (attr.Outward && filteredAttr.Outward
                        && DoubleCompare.Equal(curAngle, angle, 1e-10))
                    {
                        var inverseTransform = maybeFaceSRT!.Value.Item2.Invert();
                        var pointInContextSrf = inverseTransform.TransformPoint(midPoint);
                        if (TopologyAnalysis.IsPointOnFace(maybeFaceSRT!.Value.Item1, pointInContextSrf, true, tol))
                        {
                            filteredAttr = attr;
                            angle = curAngle;
                        }
                    }
                }
            }
            return filteredAttr;
        }

        /// <summary>
        /// Each edge is mapped to its chosen bounding info, and both attribute kinds are then
        /// removed from every edge, so the Brep stored in the Boundary carries no working
        /// attributes.
        /// </summary>
        public static async Task<Boundary> ConvertToBoundary(Brep brep, double tol, bool tryToSimplify = false)
        {
            var mapping = new Dictionary<Edge, BoundingElementsFinder.BoundingInfo>();
            foreach (var edge in brep.EnumerateEdges())
            {
                var attributes = edge.GetFirst().EnumerateAttributes<BoundingElementsFinder.BoundingAttribute>();
                var filteredAttr = await FilterAttrs(edge, attributes, tol);
                if (filteredAttr is not null)
                    mapping.Add(edge, new BoundingElementsFinder.BoundingInfo(filteredAttr.Path,
                        filteredAttr.FromBounding, filteredAttr.Outward));
                edge.RemoveAttributes<BoundingElementsFinder.BoundingAttribute>();
                edge.RemoveAttributes<BoundingElementsFinder.EdgeMark>();
            }
            Boundary boundary;
            if (tryToSimplify)
                boundary = await CreateSimplifiedBoundary(brep, mapping, tol);
            else
                boundary = new Boundary(brep, mapping, tol);
            return boundary;
        }

        /// <summary>
        /// Marks topological vertices joining exactly two mapped edges whose source surfaces have
        /// the same geometry within tol. With no such vertex, the Brep is used as given.
        /// </summary>
        private static async Task<Boundary> CreateSimplifiedBoundary(Brep brep,
            Dictionary<Edge, BoundingElementsFinder.BoundingInfo> mapping, double tol)
        {
            List<Vertex> verticesToRemove = new();
            foreach (var vertex in brep.EnumerateVertices().ToList())
            {
                if (vertex.IsTopological())
                {
                    var edges = vertex.EnumerateEdges().ToList();
                    if (edges.Count == 2)
                    {
                        if (mapping.TryGetValue(edges[0], out var leftInfo)
                            && mapping.TryGetValue(edges[1], out var rightInfo))
                        {
                            var leftSurface = (await GeometryTable.FSPUtils.GetFaceSurface(leftInfo.Fsp)).surface;
                            var rightSurface = (await GeometryTable.FSPUtils.GetFaceSurface(rightInfo.Fsp)).surface;
                            if (leftSurface.SameGeometryWith(rightSurface, tol, out _, out _))
                            {
                                verticesToRemove.Add(vertex);
                                rightInfo = new BoundingElementsFinder.BoundingInfo();
                            }
                        }
                    }
                }
            }
            if (verticesToRemove.Count == 0)
                return new Boundary(brep, mapping, tol);
            // The mapping is keyed by Edge objects, which may not survive vertex removal, so it is
            // put back on the edges as attributes; start and end points are zero because only path
            // and flags are read back.
            foreach (var edge in brep.EnumerateEdges())
            {
                if (mapping.TryGetValue(edge, out var info))
                {
                    var fsp = info.Fsp;
                    edge.AddAttribute(new BoundingElementsFinder.BoundingAttribute(fsp, IwVector3d.Zero, IwVector3d.Zero,
                        info.FromBounding, info.Outward));
                }
            }
            foreach (var vertex in verticesToRemove)
            {
                // Earlier removals can change a vertex's edges, so the edge count is checked again
                // before each removal.
                if (vertex.EnumerateEdges().Count() >= 2)
                    brep.RemoveTopologicalVertex(vertex);
            }
            // The mapping is rebuilt from the first surviving attribute on each edge after
            // merging, and all attributes are removed again.
            var newMapping = new Dictionary<Edge, BoundingElementsFinder.BoundingInfo>();
            foreach (var edge in brep.EnumerateEdges())
            {
                var attr = edge.GetFirst().EnumerateAttributes<BoundingElementsFinder.BoundingAttribute>().FirstOrDefault();
                if (attr is not null)
                    newMapping.Add(edge, new BoundingElementsFinder.BoundingInfo(attr.Path,
                        attr.FromBounding, attr.Outward));
                edge.RemoveAttributes<BoundingElementsFinder.BoundingAttribute>();
            }
            return new Boundary(brep, newMapping, tol);
        }

        /// <summary>
        /// Copies the connection's face into its own Brep and tags it for UpdateMapping and
        /// BoundingElementsFinder. Returns Face.Empty() if the copy does not hold exactly one face
        /// or its edge count differs from the source.
        /// </summary>
        private async Task<Face> AddAttrributesToCopy(ConnectedFacesFinder.HalfConnectionData data)
        {
            var adjacentFace = data.Face;
            var fromBrep = adjacentFace.Brep;
            var fromFaces = fromBrep.EnumerateFaces().ToList();
            var copiedBrep = BrepAnalysis.CopyFaces(fromBrep, [adjacentFace]);
            var copiedFaces = copiedBrep.EnumerateFaces().ToList();
            if (copiedFaces.Count != 1)
                return Face.Empty();
            var copiedFace = copiedFaces[0];
            var copiedEdges = copiedFace.EnumerateEdges().ToList();
            var initialEdges = data.Face.EnumerateEdges().ToList();
            if (copiedEdges.Count != initialEdges.Count)
                return Face.Empty();
            // Source and copied edges are paired by enumeration order, so the copy is expected to
            // list its edges in the same order as the source face.
            var zip = initialEdges.Zip(copiedEdges, (e1, e2) => (initialEdge: e1, copiedEdge: e2));
            foreach (var (initialEdge, copiedEdge) in zip)
            {
                var connectionAttrib = new ConnectionAttrib(data.Path, data.Face, initialEdge);
                copiedEdge.AddAttribute(connectionAttrib);
                // Only edges shared by exactly two faces get a bounding attribute; the other face
                // becomes the recorded bounding face.
                var faces = initialEdge.EnumerateFaces().ToList();
                if (faces.Count != 2)
                    continue;
                var adjFace = faces[0].Equals(data.Face) ? faces[1] : faces[0];
                var edgeCurve = initialEdge.GetEdgeCurve();
                var upward = BoundingElementsFinder.UpwardFace(data.Face, adjFace, edgeCurve, _tol);
                // The face index is the neighbor's position in the source Brep's face enumeration,
                // taken before copying, so it refers to the source model.
                var subId = new GeometryTable.SubentId(fromFaces.IndexOf(adjFace), GeometryTable.SubentId.EType.Face);
                var fsp = new GeometryTable.FullSubentPath(data.Path, subId);
                // Edge parameters 0 and 1 give the edge's ends, moved to world space to match the
                // world-space curves used by FindInterval.
                var start = data.Path.LeafToWorld().TransformPoint(initialEdge.EvaluatePoint(0));
                var end = data.Path.LeafToWorld().TransformPoint(initialEdge.EvaluatePoint(1));
                var boundingAttr = new BoundingElementsFinder.BoundingAttribute(fsp, start, end,
                    false, upward);
                copiedEdge.AddAttribute(boundingAttr);
            }
            // Stores the source face and its leaf-to-world transform on the copied face.
            copiedFace.Get().AddAttribute(new BoundingElementsFinder.FaceInfoAttrib(data.Face, data.Path.LeafToWorld()));
            return copiedFace;
        }

        /// <summary>
        /// Removes exactly the three attribute kinds that AddAttrributesToCopy adds.
        /// </summary>
        private static void ClearAttributesToCopy(Face initialFace)
        {
            foreach (var edge in initialFace.EnumerateEdges())
            {
                edge.RemoveAttributes<ConnectionAttrib>();
                edge.RemoveAttributes<BoundingElementsFinder.BoundingAttribute>();
            }
            initialFace.Get().RemoveAttributes<BoundingElementsFinder.FaceInfoAttrib>();
        }

        /// <summary>
        /// A union edge may collect several source edges when copied faces merged along it; each
        /// one's data is appended to that edge's list, and the attributes are then removed.
        /// </summary>
        private static void UpdateMapping(Brep brep, Dictionary<Edge, List<EdgeData>> mapping)
        {
            foreach (var edge in brep.EnumerateEdges())
            {
                var attributes = edge.GetFirst().EnumerateAttributes<ConnectionAttrib>();
                if (attributes.IsNullOrEmpty())
                    continue;
                foreach (var attr in attributes)
                {
                    if (mapping.TryGetValue(edge, out var edges))
                    {
                        edges.Add(attr.GetData());
                    }
                    else
                    {
                        mapping.Add(edge, [attr.GetData()]);
                    }
                }
                edge.RemoveAttributes<ConnectionAttrib>();
            }
        }

        /// <summary>
        /// Boundary edges carry EdgeMark attributes naming union edges. Through mapping, these lead
        /// to the source edges, which are then checked against outward bounding-element attributes
        /// of the same boundary edge.
        /// </summary>
        private static void FindAllowedConnections(Dictionary<Edge, List<EdgeData>> mapping, Brep boundaryBrep,
            double tol, out Dictionary<EdgeData, IwMultiExtent1d> partiallyAllowed, out HashSet<EdgeData> allowedEdges)
        {
            partiallyAllowed = new Dictionary<EdgeData, IwMultiExtent1d>();
            allowedEdges = new HashSet<EdgeData>();
            foreach (var edge in boundaryBrep.EnumerateEdges())
            {
                var originalEdges = edge.GetFirst().EnumerateAttributes<BoundingElementsFinder.EdgeMark>()
                    .Select(mark => mark.InitialEdge).ToList();
                if (originalEdges.IsNullOrEmpty())
                    continue;
                var attributes = edge.GetFirst().EnumerateAttributes<BoundingElementsFinder.BoundingAttribute>()
                    .Where(attr => attr.FromBounding && attr.Outward).ToArray();
                foreach (var originalEdge in originalEdges)
                {
                    if (mapping.TryGetValue(originalEdge, out var originalEdgesData))
                        AddAllowedConnections(originalEdgesData, attributes, partiallyAllowed, allowedEdges, tol);
                }
            }
        }

        /// <summary>
        /// Parameters come from the extended curve, so points beyond the curve's ends still give
        /// values outside its natural interval; null if either point cannot be mapped.
        /// </summary>
        private static IwExtent1d? FindInterval(IwCurve curve, IwVector3d start, IwVector3d end, double tol)
        {
            var maybeStart = curve.GetExtendedCurveParam(start, tol);
            var maybeEnd = curve.GetExtendedCurveParam(end, tol);
            if (!maybeStart.HasValue || !maybeEnd.HasValue)
                return null;
            return new IwExtent1d(maybeStart.Value, maybeEnd.Value, true);
        }

        /// <summary>
        /// A source edge with no overlapping bounding attribute becomes fully allowed unless it is
        /// already partial. Any overlap removes it from the allowed set and merges the covered
        /// parameter spans into partiallyAllowed, so partial status wins whatever the order of
        /// calls.
        /// </summary>
        private static void AddAllowedConnections(List<EdgeData> originalEdgesData, IEnumerable<BoundingElementsFinder.BoundingAttribute> boundingAttrs,
            Dictionary<EdgeData, IwMultiExtent1d> partiallyAllowed, HashSet<EdgeData> allowedEdges, double tol)
        {
            foreach (var originalEdgeData in originalEdgesData)
            {
                var curve = originalEdgeData.Edge.GetEdgeCurve().GetTransformed(originalEdgeData.Path.LeafToWorld());
                var connections = new IwMultiExtent1d();
                foreach (var boundingAttr in boundingAttrs)
                {
                    var maybeInterval = FindInterval(curve, boundingAttr.StartPoint, boundingAttr.EndPoint, tol);
                    if (maybeInterval is not null)
                    {
                        connections.Add(maybeInterval.Value);
                    }
                }
                if (connections.IsEmpty)
                {
                    if (!partiallyAllowed.ContainsKey(originalEdgeData))
                        allowedEdges.Add(originalEdgeData);
                }
                else
                {
                    allowedEdges.Remove(originalEdgeData);
                    if (partiallyAllowed.TryGetValue(originalEdgeData, out var connected))
                        connected.Add(connections);
                    else
                        partiallyAllowed.Add(originalEdgeData, connections);
                }
            }
        }

        /// <summary>
        /// Fully allowed edges pass. Edges missing from both collections fail. For partial edges,
        /// the covered spans are subtracted from the connection interval, and the connection passes
        /// if something is left. E.g. interval [0,1] minus [0,0.4] leaves 0.6 and passes; minus
        /// [0,1] leaves 0 and fails.
        /// </summary>
        private static bool CanUseConnection(ConnectedFacesFinder.ConnectionData data, Dictionary<EdgeData, IwMultiExtent1d> partiallyAllowed,
            HashSet<EdgeData> allowedEdges, double tol3d)
        {
            var initialEdge = new EdgeData(data.FirstData.Path, data.FirstData.Face, data.FirstData.Edge);
            if (allowedEdges.Contains(initialEdge))
                return true;
            if (!partiallyAllowed.TryGetValue(initialEdge, out var connections))
                return false;
            // The 3D tolerance is turned into a parameter tolerance at the interval midpoint, so
            // the zero-length test matches the curve's parametrization.
            var tol = data.FirstData.Edge.GetEdgeCurve().CalculateParamTolerance(data.FirstData.Interval.Mid, tol3d);
            var freeIntervals = new IwMultiExtent1d(data.FirstData.Interval);
            freeIntervals.Subtract(connections);
            if (!DoubleCompare.Zero(freeIntervals.Length(), tol))
                return true;
            return false;
        }

        /// <summary>
        /// The tolerance is the smaller of the two Brep tolerances, raised to connectionTol if that
        /// is larger, e.g. 0.001, 0.0005 and 0.002 give 0.002. With an empty union, the world-space
        /// copy itself becomes the union.
        /// </summary>
        private static Brep UniteSelectedFaces(Brep unionBrep, Face face, TransformSRT transf, double connectionTol)
        {
            var copiedFace = BrepAnalysis.CopyFaces(face.Brep, [face]);
            copiedFace.Transform(transf);
            var actualTol = Math.Max(connectionTol, Math.Min(unionBrep.GetTolerance(), copiedFace.GetTolerance()));
            if (!unionBrep.IsEmpty())
                return BooleanOperations.DoBoolean(unionBrep, copiedFace, IwBooleanOperationType.Union, actualTol, false, false);
            return copiedFace;
        }

        /// <summary>
        /// Only stored boundaries are cleared; the preset bounding elements stay in effect.
        /// </summary>
        public void Reset()
        {
            _boundaryToConnections.Clear();
        }

        private readonly Model _model;
        private readonly BoundaryDetectionOpts _opts;
        private readonly double _tol;
        private readonly double _angleTolRad;
        /// <summary>
        /// Each found boundary mapped to the connections kept for it by FilterConnections.
        /// </summary>
        private readonly Dictionary<Boundary, List<ConnectedFacesFinder.ConnectionData>> _boundaryToConnections = new();
        private readonly List<GeometryTable.InstancePath> _boundingElements = new();

        /// <summary>
        /// Identifies a source edge by instance path, face and edge; used as a HashSet and
        /// Dictionary key through the default struct equality over these three fields.
        /// </summary>
        private readonly struct EdgeData(GeometryTable.InstancePath path, Face face, Edge edge)
        {
            public readonly GeometryTable.InstancePath Path = path;
            public readonly Face Face = face;
            public readonly Edge Edge = edge;
        }

        /// <summary>
        /// Marks a copied edge with the source edge it came from, so that the source can be traced
        /// after Boolean operations.
        /// </summary>
        private class ConnectionAttrib(GeometryTable.InstancePath path, Face face, Edge edge) : IwAttribute
        {
            public GeometryTable.InstancePath Path = path;
            public Face Face = face;
            public Edge Edge = edge;

            /// <summary>
            /// Two attributes count as the same when the base check passes and the paths are equal;
            /// Face and Edge are not compared.
            /// </summary>
            public override bool SameData(IwAttribute attribute)
            {
                if (!base.SameData(attribute))
                    return false;
                if (attribute is not ConnectionAttrib attrib)
                    return false;
                if (Path != attrib.Path)
                    return false;
                return true;
            }

            public EdgeData GetData()
            {
                return new EdgeData(Path, Face, Edge);
            }

            /// <summary>
            /// Clones share the same path, face and edge references instead of copying them.
            /// </summary>
            protected override IwObject CloneImpl(CloneUtils.CloneOpts? opts = null)
            {
                return new ConnectionAttrib(Path, Face, Edge);
            }
        }
    }
}
