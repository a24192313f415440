/*
 * Builds wire bodies ("frames") from surface intersection curves, surface seam curves and face
 * edges, then merges them into one wire body and wraps it in an IntersectionGraph. Each frame's
 * vertices and edges carry IG attributes recording the surfaces they lie on, and for face edges
 * the original topology they came from. GetFaceSurface fills the face/surface maps.
 * CalculateIntersectionCurves later reads them to pick per-body tolerances, so faces should be
 * registered before intersecting. Coincidence sets, orientations, extents and extended surfaces
 * are cached on the instance and never cleared, so results gather across every call on one
 * creator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Polygon;
using Teltazo.SolidsSharp.Surface;
using Obtevia.Utils;
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using OblaVio.MathUtilities;
using OblaVio.SurfaceExtensions;
using Variants = OblaVio.BrepVariants;

namespace OblaVio.Booleans.IntersectionGraph;

/// <summary>
/// One instance accumulates caches, face mappings and coincidence results over all frames it
/// builds, and CreateIntersectionGraph hands some of that state on.
/// </summary>
public class IntersectionGraphCreator
{
    /// <summary>
    /// When set and DoIntersection returns true, its curves are used for that surface pair and the
    /// coincidence check and surface extension are skipped.
    /// </summary>
    public ISurfacesIntersectionOverride? SurfaceIntersectionOverride { get; set; }
    public ICurvesIntersectionOverride? CurveIntersectionOverride { get; set; }
    /// <summary>
    /// When false, pairs found coincident produce no curves at all; when true they still go through
    /// GlobalSurfaceIntersect.
    /// </summary>
    public bool AllowCoincidentSurfacesIntersection { get; set; } = true;
    /// <summary>
    /// Read only by CreateIntersectionFrame, and only when the bodies' own edges are merged in.
    /// </summary>
    public bool RemoveLeafEdgesFromIntersectionFrame { get; set; } = true;
    public SurfaceExtensionOptions ExtensionOptions { get; set; } = new(true, false, 0.01);
    /// <summary>
    /// Written together with SurfaceToFace only in GetFaceSurface, so the two maps stay inverse of
    /// each other.
    /// </summary>
    public Dictionary<Face, IwSurface> FaceToSurface = new();
    public Dictionary<IwSurface, Face> SurfaceToFace = new();
    private IIntersectionCurvesAnalyzer _intersectionCurvesAnalyzer;
    private IWireBodyMerge _wireBodyMerge;

    /// <summary>
    /// Every surface of a coincident set maps to the same shared HashSet instance, which
    /// AddCoincidentSurfacesToDictionary keeps when sets merge.
    /// </summary>
    public Dictionary<IwSurface, HashSet<IwSurface>> CoincidentGroups { get; private set; } = new();

    /// <summary>
    /// Each coincident pair is stored under both key orders, so a lookup works whichever surface
    /// comes first.
    /// </summary>
    public Dictionary<(IwSurface, IwSurface), IwOrientationType> CoincidentOrientations { get; private set; } =
        new();

    /// <summary>
    /// Null bounding boxes are cached as well, so a surface without a box is not recomputed on
    /// every pair.
    /// </summary>
    private Dictionary<IwAObject, IwExtent3d?> _extentsCache = new();
    /// <summary>
    /// Keyed by the unextended surface; a failed extension is not cached and is tried again on the
    /// next pair.
    /// </summary>
    private Dictionary<IwSurface, IwSurface> _extendedSurfacesCache = new();
    private List<PointExtension> _dummyPointExtensionList = new();

    public IntersectionGraphCreator()
    {
        _intersectionCurvesAnalyzer = new IGCurvesClassifier();
        _wireBodyMerge = new IGWireBodyMerge();
    }

    public IntersectionGraphCreator(IIntersectionCurvesAnalyzer curvesAnalyzer, IWireBodyMerge wireBodyMerge)
    {
        _intersectionCurvesAnalyzer = curvesAnalyzer;
        _wireBodyMerge = wireBodyMerge;
    }

    /// <summary>
    /// Returns a cached surface or creates and registers one. An IwCFace, or a face that owns its
    /// surface, uses that surface directly. Any other IwFace gets a copy, so setting OwningFace
    /// does not change the shared instance. Poly faces are turned into a plane. Any other face kind
    /// throws ArgumentException.
    /// </summary>
    public IwSurface GetFaceSurface(Face face)
    {
        if (!FaceToSurface.TryGetValue(face, out var surface))
        {
            switch (face.Get())
            {
                case IwFace topolFace:
                    surface = topolFace is IwCFace || topolFace.Surface.SurfaceOwner == topolFace
                        ? topolFace.Surface
                        : topolFace.Surface.Copy();
                    surface.OwningFace = topolFace;
                    // The notification is copied from the face's own surface to the chosen one,
                    // whether or not a copy was made.
                    topolFace.Surface.CopyNotification(surface);
                    break;
                case IwPolyFace polyFace:
                    surface = PolyTopologyAnalysis.GetPlaneFromPolyFace(polyFace, true)!;
                    break;
                default: throw new ArgumentException("Invalid face.");
            }

            FaceToSurface.Add(face, surface);
            SurfaceToFace.Add(surface, face);
        }

        return surface;
    }

    /// <summary>
    /// Returns null for surfaces never registered through GetFaceSurface, such as surfaces passed
    /// straight into the group overloads.
    /// </summary>
    public Face? GetFaceOfSurface(IwSurface surface)
    {
        if (!SurfaceToFace.TryGetValue(surface, out var face))
            return null;
        return face;
    }

    /// <summary>
    /// An empty wire body with only its tolerance set; the single-curve overload builds on it.
    /// </summary>
    public IwBrep CreateFrame(double tol)
    {
        var body = new IwBrep();
        body.SetTolerance(tol);
        return body;
    }

    public IwBrep CreateFrame(
        IEnumerable<IwSurface> group,
        IEnumerable<IwSurface> otherGroup,
        double tol3d,
        double angleTolRadians,
        bool addSeamEdges)
    {
        var groups = new List<IEnumerable<IwSurface>> { group, otherGroup };
        return CreateFrame(groups, tol3d, angleTolRadians, addSeamEdges);
    }

    /// <summary>
    /// Builds one frame per seam or intersection curve, drops duplicate frames, then merges the
    /// rest into one wire body.
    /// </summary>
    public IwBrep CreateFrame(List<IEnumerable<IwSurface>> surfaceGroups, double tol3d, double angleTolRadians,
        bool addSeamEdges)
    {
        var elements = CreateFrames(surfaceGroups, tol3d, angleTolRadians, addSeamEdges);
        return MergeFrames(elements);
    }

    public List<IwBrep> CreateFrames(IEnumerable<IwSurface> group, IEnumerable<IwSurface> otherGroup,
        double tol3d, double angleTolRadians, bool addSeamEdges)
    {
        var groups = new List<IEnumerable<IwSurface>> { group, otherGroup };
        return CreateFrames(groups, tol3d, angleTolRadians, addSeamEdges);
    }

    /// <summary>
    /// Seam frames, if requested, are added first. Intersection frames follow through the local
    /// callback, which appends to the same frames list. FilterFrames then removes frames repeating
    /// a curve already present.
    /// </summary>
    public List<IwBrep> CreateFrames(List<IEnumerable<IwSurface>> surfaceGroups, double tol3d,
        double angleTolRadians, bool addSeamEdges)
    {
        var frames = new List<IwBrep>();
        if (addSeamEdges)
        {
            var surfaceSeamCurves =
                CalculateSeamCurves(surfaceGroups.SelectMany(g => g), tol3d);
            // Seam edges get true as the AddSurface flag, while intersection edges below get
            // false.
            foreach (var (curve, surface, tol) in surfaceSeamCurves)
            {
                var frame = CreateFrame(curve, tol);
                foreach (var v in frame.EnumerateVertices())
                    IGVertexAttribute.Get(v).AddSurface(surface, v.IsSingularVertex(surface));
                foreach (var e in frame.EnumerateEdges())
                    IGEdgeAttribute.Get(e).AddSurface(surface, true);
                frames.Add(frame);
            }
        }

        // Invoked once per intersection curve: both ends and the edge are tagged with both
        // surfaces that produced the curve.
        void FrameFromCurveFunc(IwCurve curve, IwSurface surface, IwSurface otherSurface, double tol)
        {
            var frame = CreateFrame(curve, tol);
            foreach (var vertex in frame.EnumerateVertices())
            {
                var iga = IGVertexAttribute.Get(vertex);
                iga.AddSurface(surface, vertex.IsSingularVertex(surface));
                iga.AddSurface(otherSurface, vertex.IsSingularVertex(otherSurface));
            }

            foreach (var edge in frame.EnumerateEdges())
            {
                var iga = IGEdgeAttribute.Get(edge);
                iga.AddSurface(surface, false);
                iga.AddSurface(otherSurface, false);
            }

            frames.Add(frame);
        }

        CalculateIntersectionCurves(surfaceGroups, tol3d, angleTolRadians, FrameFromCurveFunc);
        return FilterFrames(frames);
    }

    /// <summary>
    /// Drops frames without a bounding box, then removes duplicates among frames whose boxes
    /// overlap. For example, a curve found both from pair s1/s2 and from s3/s4 gives two frames.
    /// The first in list order is kept, and the second is marked deleted, and its edge and vertices
    /// send merge notifications to the kept ones.
    /// </summary>
    private static List<IwBrep> FilterFrames(List<IwBrep> frames)
    {
        var spatialTree = new IwTree<IwBrep>();
        var framesBoxes = new Dictionary<IwBrep, IwExtent3d>();
        var deletedFrames = new HashSet<IwBrep>();
        foreach (var frame in frames)
        {
            var frameBox = frame.CalculateBoundingBox();
            if (!frameBox.HasValue)
            {
                deletedFrames.Add(frame);
                continue;
            }

            framesBoxes[frame] = frameBox.Value;
            spatialTree.AddToSpatialTree(frameBox.Value, frame);
        }

        var goodFrames = new List<IwBrep>();
        foreach (var frame in frames)
        {
            if (deletedFrames.Contains(frame) || !framesBoxes.TryGetValue(frame, out var frameBox))
                continue;
            //If the box touches another one, it must be the same object
            //but only IwVector3d comparison is trustable  
            var firstEdge = frame.EnumerateEdges().First();
            var firstEdgeCurve = firstEdge.Curve!;
            // The query uses the frame's own box, so the frame itself comes back and is skipped.
            foreach (var otherFrame in spatialTree.EnumerateObjectsInBox(frameBox))
            {
                if (otherFrame == frame)
                    continue;
                var otherFirstEdge = otherFrame.EnumerateEdges().First();
                var otherEdgeCurve = otherFirstEdge.Curve!;
                if (SameCurves(firstEdgeCurve, otherEdgeCurve, out var reversed))
                {
                    // A frame marked here is skipped when the outer loop reaches it, so of equal
                    // frames only the earliest in the list survives.
                    deletedFrames.Add(otherFrame);
                    otherFirstEdge.MergeNotification(firstEdge);
                    if (reversed)
                    {
                        // With reversed curves the other edge's start lies at this edge's end, so
                        // the vertices are paired crosswise.
                        otherFirstEdge.StartVertex.MergeNotification(firstEdge.EndVertex);
                        otherFirstEdge.EndVertex.MergeNotification(firstEdge.StartVertex);
                    }
                    else
                    {
                        otherFirstEdge.StartVertex.MergeNotification(firstEdge.StartVertex);
                        otherFirstEdge.EndVertex.MergeNotification(firstEdge.EndVertex);
                    }
                }
            }

            goodFrames.Add(frame);
        }

        return goodFrames;
    }

    /// <summary>
    /// Compares start, end and midpoint within 1e-10, and only for analytic curves of the same
    /// object type. Example: a line from (0,0,0) to (1,0,0) against one from (1,0,0) to (0,0,0).
    /// The first start equals the second end, so reversed is true. The ends cross-match, and both
    /// midpoints are (0.5,0,0), so the result is true.
    /// </summary>
    private static bool SameCurves(IwCurve firstCurve, IwCurve secondCurve, out bool reversed)
    {
        reversed = false;
        if (firstCurve.ObjectType() != secondCurve.ObjectType() ||
            firstCurve is not IwAnalyticCurve)
            return false;
        var firstStart = firstCurve.StartPoint;
        var firstEnd = firstCurve.EndPoint;
        // A closed curve starts and ends at one point, so endpoints cannot tell two closed curves
        // apart and they are never reported equal.
        if (VectorCompare.Equal(firstStart, firstEnd, 1e-10))
            return false; //closed curve
        var secondStart = secondCurve.StartPoint;
        var secondEnd = secondCurve.EndPoint;
        // The midpoint check separates curves sharing both endpoints but taking different paths,
        // such as two arcs between the same points.
        if (VectorCompare.Equal(firstStart, secondStart, 1e-10))
            return VectorCompare.Equal(firstEnd, secondEnd, 1e-10) &&
                   VectorCompare.Equal(firstCurve.MidPoint, secondCurve.MidPoint, 1e-10);

        if (VectorCompare.Equal(firstStart, secondEnd, 1e-10))
        {
            reversed = true;
            return VectorCompare.Equal(firstEnd, secondStart, 1e-10) &&
                   VectorCompare.Equal(firstCurve.MidPoint, secondCurve.MidPoint, 1e-10);
        }

        return false;
    }

    /// <summary>
    /// Makes one wire edge over the curve's natural interval. A curve closed within tol3d gets a
    /// single vertex used as both ends. The vertex and edge attributes start empty, and callers add
    /// the surfaces.
    /// </summary>
    public IwBrep CreateFrame(IwCurve curve, double tol3d)
    {
        var body = CreateFrame(tol3d);
        using (new IwBrepEditScoper(body))
        {
            body.MakeShellVertex(body.InfiniteRegion, curve.StartPoint, out _, out var startVertex);
            startVertex.Tolerance = tol3d;
            startVertex.AddAttribute(new IGVertexAttribute());
            IwVertex endVertex;
            if (curve.IsClosed(curve.NaturalInterval, tol3d))
            {
                endVertex = startVertex;
            }
            else
            {
                body.MakeShellVertex(body.InfiniteRegion, curve.EndPoint, out _, out endVertex);
                endVertex.Tolerance = tol3d;
                endVertex.AddAttribute(new IGVertexAttribute());
            }

            body.MakeWireEdge(body.InfiniteRegion, startVertex, endVertex, curve, curve.NaturalInterval,
                IwOrientationType.SameOrientation, out var edge);
            edge.AddAttribute(new IGEdgeAttribute(edge));
            return body;
        }
    }

    /// <summary>
    /// Each curve becomes its own frame first, and the merge then joins them where they meet.
    /// </summary>
    public IwBrep CreateFrame(IEnumerable<IwCurve> curves, double tol3d)
    {
        var elements = new List<IwBrep>();
        foreach (var curve in curves)
        {
            elements.Add(CreateFrame(curve, tol3d));
        }

        return MergeFrames(elements);
    }

    public IwBrep CreateFrame(Variants.Brep brep)
    {
        // With fromBrep true the frame takes the brep tolerance, and each edge is tagged with
        // every face around it.
        return CreateFrame(brep.EnumerateFaces(), out _, out _, true);
    }

    public IwBrep CreateFrame(IwBrep brep)
    {
        return CreateFrame(brep.EnumerateFaces().Select(face => (Face)face), out _, out _, true);
    }

    /// <summary>
    /// Converts the variant keys of the mappings back to the underlying Iw vertices and edges.
    /// </summary>
    public IwBrep CreateFrame(IEnumerable<IwFace> faces, out Dictionary<IwVertex, IwVertex> verticesMapping,
        out Dictionary<IwEdge, IwEdge> edgesMapping)
    {
        var frame = CreateFrame(faces.Select(face => (Face)face), out var variantVerticesMapping,
            out var variantEdgesMapping, false);
        verticesMapping = variantVerticesMapping.ToDictionary(pair => pair.Key.Get<IwVertex>(), pair => pair.Value);
        edgesMapping = variantEdgesMapping.ToDictionary(pair => pair.Key.GetFirst() as IwEdge, pair => pair.Value);
        return frame;
    }

    public IwBrep CreateFrame(IEnumerable<Face> faces, out Dictionary<Vertex, IwVertex> verticesMapping,
        out Dictionary<Edge, IwEdge> edgesMapping)
    {
        return CreateFrame(faces, out verticesMapping, out edgesMapping, false);
    }

    /// <summary>
    /// Copies the edges and vertices of the given faces into one wire body. The mappings make an
    /// edge or vertex shared by several faces appear once, and they let callers trace each frame
    /// element back to its source. Attributes record the original edges and vertices and the
    /// surfaces of adjacent faces. The frame tolerance comes from the brep when fromBrep is set,
    /// and from the largest face or body tolerance otherwise.
    /// </summary>
    private IwBrep CreateFrame(IEnumerable<Face> faces, out Dictionary<Vertex, IwVertex> verticesMapping,
        out Dictionary<Edge, IwEdge> edgesMapping, bool fromBrep)
    {
        verticesMapping = new Dictionary<Vertex, IwVertex>();
        edgesMapping = new Dictionary<Edge, IwEdge>();
        var frame = new IwBrep();

        IwEdge GetEdgeInFrame(Edge edge, Dictionary<Vertex, IwVertex> vertexMapping,
            Dictionary<Edge, IwEdge> edgeMapping, bool fromBrepCase)
        {
            // Memoised, so an edge shared by two faces is built once and then collects the
            // surfaces of both.
            if (edgeMapping.TryGetValue(edge, out var edgeInFrame)) return edgeInFrame;

            var vertexEnumerator = edge.EnumerateVertices().GetEnumerator();
            vertexEnumerator.MoveNext();
            var firstVertex = GetVertexInFrame(vertexEnumerator.Current, vertexMapping, fromBrepCase);
            // An edge with only one vertex, such as a closed loop, uses it as both start and end.
            var secondVertex = vertexEnumerator.MoveNext()
                ? GetVertexInFrame(vertexEnumerator.Current, vertexMapping, fromBrepCase)
                : firstVertex;

            var curve = edge.GetFirst() switch
            {
                //IwPolyEdge is not a curve so we are building our own lines.
                IwPolyEdge polyEdge => PolyTopologyAnalysis.GetLineFromPolyEdge(polyEdge),
                _ => edge.GetEdgeCurve().Copy()
            };
            frame.MakeWireEdge(frame.InfiniteRegion, firstVertex, secondVertex,
                curve, edge.Interval, IwOrientationType.SameOrientation, out edgeInFrame);

            var iga = new IGEdgeAttribute(edgeInFrame);
            // Every overlapped poly edge maps to the same frame edge; TryAdd keeps an earlier
            // mapping if one of them was reached before.
            if (edge.Is<IwPolyEdge>())
            {
                foreach (var overlapped in edge.Get<IwPolyEdge>())
                {
                    edgeMapping.TryAdd(overlapped, edgeInFrame);
                    iga.AddOriginalEdge(overlapped);
                }
            }
            else
            {
                edgeMapping.Add(edge, edgeInFrame);
            }
            iga.AddOriginalEdge(edge);
            edgeInFrame.AddAttribute(iga);

            foreach (var notifier in edge.Get())
                notifier.CopyNotification(edgeInFrame);

            return edgeInFrame;
        }

        IwVertex GetVertexInFrame(Vertex vertex, Dictionary<Vertex, IwVertex> vertexMapping, bool fromBrepCase)
        {
            if (vertexMapping.TryGetValue(vertex, out var vertexInFrame)) return vertexInFrame;

            frame.MakeShellVertex(frame.InfiniteRegion, vertex.GetPoint(), out _, out vertexInFrame);
            // Built from a whole brep, the vertex tolerance is capped by the body tolerance;
            // otherwise the vertex's own tolerance is kept.
            vertexInFrame.Tolerance = fromBrepCase
                ? Math.Min(vertex.Brep.GetTolerance(), vertex.GetTolerance())
                : vertex.GetTolerance();
            vertexMapping.Add(vertex, vertexInFrame);
            var iga = new IGVertexAttribute();
            // Vertices that are not IwVertex get no surfaces here, only the link to their original
            // vertex.
            if (vertex.Is<IwVertex>())
            {
                foreach (var vertexFace in vertex.EnumerateFaces())
                {
                    var face = (IwFace)vertexFace;
                    // GetFaceSurface also registers the face, which the later intersection step
                    // needs to find per-body tolerances.
                    iga.AddSurface(GetFaceSurface(face), vertex.IsSingularVertex(face.Surface));
                }
            }

            iga.AddOriginalVertex(vertex);
            vertexInFrame.AddAttribute(iga);

            vertex.Get().CopyNotification(vertexInFrame);
            return vertexInFrame;
        }

        // Largest face or body tolerance seen, used as the frame tolerance only when not building
        // from a whole brep.
        var maxTol = 0.0;
        if (fromBrep)
        {
            // The brep tolerance is read from the first face, so an empty face sequence throws
            // here.
            frame.SetTolerance(faces.First().Brep.GetTolerance());
        }

        using var scope = new IwBrepEditScoper(frame);
        foreach (var face in faces)
        {
            maxTol = Math.Max(maxTol, face.GetTolerance());
            maxTol = Math.Max(maxTol, face.Brep.GetTolerance());
            foreach (var edge in face.EnumerateEdges())
            {
                var edgeInFrame = GetEdgeInFrame(edge, verticesMapping, edgesMapping, fromBrep);
                var iga = IGEdgeAttribute.Get(edgeInFrame);
                // From a brep, each edge is tagged with every face around it; otherwise only the
                // face being walked is added, so faces outside the given set add nothing.
                if (fromBrep)
                {
                    foreach (var fc in edge.EnumerateFaces())
                    {
                        iga.AddSurface(GetFaceSurface(fc), edge.IsSeam(fc.GetSurface(false), false));
                    }
                }
                else
                {
                    iga.AddSurface(GetFaceSurface(face), edge.IsSeam(face.GetSurface(false), false));
                }
            }
        }

        if (!fromBrep)
        {
            frame.SetTolerance(maxTol);
        }

        return frame;
    }

    /// <summary>
    /// Registers every face surface through GetFaceSurface, forming one surface group per body, and
    /// intersects the groups. The face registration also fills the maps that give per-body
    /// tolerances. When the bodies' own edges are wanted, each body's face frame is merged with the
    /// intersection frame at tol3d.
    /// </summary>
    public IwBrep CreateIntersectionFrame(List<Variants.Brep> bodies, bool includeTheirEdges, double tol3d,
        double angleTolRadians)
    {
        var surfaceGroups = new List<IEnumerable<IwSurface>>(bodies.Count);
        foreach (var body in bodies)
        {
            var facesSurfaces = new List<IwSurface>(body.FacesCount());
            facesSurfaces.AddRange(body.EnumerateFaces().Select(f => GetFaceSurface(f)));
            surfaceGroups.Add(facesSurfaces);
        }

        // Seam edges are not added to the intersection frame here.
        var frame = CreateFrame(surfaceGroups, tol3d, angleTolRadians, false);
        if (!includeTheirEdges)
            return frame;
        // Leaf edges are stripped only when the body edges are merged in; the plain intersection
        // frame returned above keeps them.
        if (RemoveLeafEdgesFromIntersectionFrame && frame != null)
            IGUtils.RemoveLeafEdges(frame);

        var frames = new List<IwBrep>(bodies.Count + 1);
        frames.AddRange(bodies.Select(b => CreateFrame(b)));
        frames.Add(frame);
        return MergeFrames(frames, tol3d);
    }

    /// <summary>
    /// Returns null when the surface is closed in neither direction; one seam gives its frame
    /// alone, and two seams are merged.
    /// </summary>
    public IwBrep? TryCreateFrameFromSeamCurves(IwSurface surface, double tol3d)
    {
        CalculateSeamCurves(surface, tol3d, out var uSeam, out var vSeam);

        var seamUFrame = uSeam != null ? CreateFrame(surface, uSeam, tol3d) : null;

        var seamVFrame = vSeam != null ? CreateFrame(surface, vSeam, tol3d) : null;

        if (seamUFrame != null && seamVFrame != null)
            return MergeFrames(seamUFrame, seamVFrame);

        return seamUFrame ?? seamVFrame;
    }

    /// <summary>
    /// Seam frame tagged with the single surface it lies on; the edge flag is true as for the other
    /// seam frames.
    /// </summary>
    private IwBrep CreateFrame(IwSurface surface, IwCurve curve, double tol3d)
    {
        var frame = CreateFrame(curve, tol3d);
        foreach (var vertex in frame.EnumerateVertices())
            IGVertexAttribute.Get(vertex).AddSurface(surface, vertex.IsSingularVertex(surface));

        foreach (var edge in frame.EnumerateEdges())
            IGEdgeAttribute.Get(edge).AddSurface(surface, true);
        return frame;
    }

    /// <summary>
    /// Both merge overloads delegate to the injected IWireBodyMerge with the curve override; a null
    /// tol3d leaves the tolerance choice to the merge.
    /// </summary>
    public IwBrep MergeFrames(IwBrep frame, IwBrep otherFrame, double? tol3d = default)
    {
        return _wireBodyMerge.Merge(new List<IwBrep>
        {
            frame,
            otherFrame
        }, CurveIntersectionOverride, tol3d)!;
    }

    public IwBrep MergeFrames(List<IwBrep> frames, double? tol3d = default)
    {
        return _wireBodyMerge.Merge(frames, CurveIntersectionOverride, tol3d)!;
    }

    /// <summary>
    /// Passes the coincidence orientations but no surface-to-face map, unlike the frame overload
    /// below.
    /// </summary>
    public IntersectionGraph CreateIntersectionGraph(
        List<IEnumerable<IwSurface>> groups,
        double tol3d,
        double angleTolRadians,
        bool addSeamEdges)
    {
        var frame = CreateFrame(groups, tol3d, angleTolRadians, addSeamEdges);
        return new IntersectionGraph(frame, CoincidentOrientations, null);
    }

    public IntersectionGraph CreateIntersectionGraph(
        List<Variants.Brep> bodies,
        bool includeTheirEdges,
        double tol3d,
        double angleTolRadians)
    {
        return CreateIntersectionGraph(CreateIntersectionFrame(bodies, includeTheirEdges, tol3d, angleTolRadians));
    }

    /// <summary>
    /// Hands over the orientations and face map gathered so far, so the frame should be built on
    /// this same instance first.
    /// </summary>
    public IntersectionGraph CreateIntersectionGraph(IwBrep frame)
    {
        return new IntersectionGraph(frame, CoincidentOrientations, SurfaceToFace);
    }

    /// <summary>
    /// Only curves and surfaces are supported; any other object throws NotSupportedException.
    /// </summary>
    private IwExtent3d? GetExtents(IwAObject obj)
    {
        if (_extentsCache.TryGetValue(obj, out var foundExtent))
            return foundExtent;

        switch (obj)
        {
            case IwCurve curve:
                foundExtent = curve.CalculateBoundingBox();
                _extentsCache.Add(curve, foundExtent);
                break;
            case IwSurface surf:
                foundExtent = surf.CalculateBoundingBox();
                _extentsCache.Add(surf, foundExtent);
                break;
            default: throw new NotSupportedException();
        }

        return foundExtent;
    }

    /// <summary>
    /// Checks the cached coincidence sets first, then SameGeometryWith, and for two B-spline
    /// surfaces checks whether either one lies fully on the other. Each positive result is recorded
    /// with its orientation, so later calls for the same pair are answered from CoincidentGroups.
    /// </summary>
    private bool AreSurfacesCoincident(IwSurface surface, IwSurface otherSurface,
        double tol3d)
    {
        bool coincident;
        if (CoincidentGroups.TryGetValue(surface, out var group))
            coincident = group.Contains(otherSurface);
        else
            coincident = false;

        if (coincident)
            return true;
        if (surface.SameGeometryWith(otherSurface, tol3d, out _, out var reversed))
        {
            AddCoincidentSurfacesToDictionary(CoincidentGroups, CoincidentOrientations, surface, otherSurface,
                reversed
                    ? IwOrientationType.OppositeOrientation
                    : IwOrientationType.SameOrientation);
            return true;
        }

        //Sometimes coincident surfaces have their two point trimmed by
        //surface extension so they could seem not coincident if check with
        //the whole surface.
        if (surface is not IwBSplineSurface thisSurface ||
            otherSurface is not IwBSplineSurface otherSplineSurface)
            return false;
        // The second check runs only if the first fails because of the short-circuit ||, so
        // reversed comes from whichever check succeeded.
        var oneCovered =
            IsSplineCompletelyCoveredByAnother(thisSurface, otherSplineSurface, tol3d,
                out _, out reversed) ||
            IsSplineCompletelyCoveredByAnother(otherSplineSurface, thisSurface, tol3d,
                out _, out reversed);
        if (oneCovered)
        {
            AddCoincidentSurfacesToDictionary(CoincidentGroups, CoincidentOrientations, surface, otherSurface,
                reversed
                    ? IwOrientationType.OppositeOrientation
                    : IwOrientationType.SameOrientation);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Merges coincidence sets so every surface maps to one shared set. For example, A~B gives
    /// {A,B} and C~D gives {C,D}. Then B~C unions {C,D} into A's set and remaps C and D, so all
    /// four share one set.
    /// </summary>
    public static void AddCoincidentSurfacesToDictionary(Dictionary<IwSurface, HashSet<IwSurface>> coincidentGroups,
        Dictionary<(IwSurface, IwSurface), IwOrientationType> coincidentOrientations, IwSurface surface,
        IwSurface otherSurface, IwOrientationType orientation)
    {
        coincidentGroups.TryGetValue(surface, out var surfaceGroup);
        coincidentGroups.TryGetValue(otherSurface, out var otherSurfaceGroup);
        if (surfaceGroup == null && otherSurfaceGroup == null)
        {
            surfaceGroup = new HashSet<IwSurface>
            {
                surface,
                otherSurface
            };
            coincidentGroups[surface] = surfaceGroup;
            coincidentGroups[otherSurface] = surfaceGroup;
        }
        else if (surfaceGroup != null && otherSurfaceGroup != null)
        {
            if (surfaceGroup == otherSurfaceGroup)
            {
                // Already in the same set: nothing changes and no orientation is recorded for this
                // pair.
                return;
            }

            surfaceGroup.UnionWith(otherSurfaceGroup);
            surfaceGroup.Add(otherSurface);
            foreach (var g in otherSurfaceGroup)
            {
                coincidentGroups[g] = surfaceGroup;
            }
        }
        else
        {
            var group = surfaceGroup ?? otherSurfaceGroup!;
            group.Add(surface);
            group.Add(otherSurface);
            coincidentGroups[surface] = group;
            coincidentGroups[otherSurface] = group;
        }

        // A null orientation dictionary lets callers track only the grouping; TryAdd keeps the
        // first orientation stored for a pair.
        if (coincidentOrientations != null)
        {
            //surfaces must be registered in the same order (otherSurface, surface) as groups might change their content order
            coincidentOrientations.TryAdd((surface, otherSurface), orientation);
            coincidentOrientations.TryAdd((otherSurface, surface), orientation);
        }
    }

    /// <summary>
    /// Samples a grid of (n+1) by (m+1) points over this surface's natural domain, where n and m
    /// are its natural knot counts. With 2 and 3 knots, for example, it samples 12 points at u
    /// fractions 0, 0.5, 1 and v fractions 0, 1/3, 2/3, 1. Each point is dropped onto the other
    /// surface. The check fails if a drop fails or lands farther than tol3d. If it passes, the
    /// orientation is taken from the normals at the domain midpoint.
    /// </summary>
    private static bool IsSplineCompletelyCoveredByAnother(IwBSplineSurface thisSurface,
        IwBSplineSurface otherSurface, double tol3d, out double maxDistanceBetween, out bool oppositeOrientation)
    {
        oppositeOrientation = false;
        maxDistanceBetween = 1.7976931348623158e+307;
        var nUNaturalKnots = thisSurface.GetNumberNaturalKnots(IwSrfParamType.UDirection);
        var nVNaturalKnots = thisSurface.GetNumberNaturalKnots(IwSrfParamType.VDirection);
        var maxDist = 0.0;
        for (var u = 0; u <= nUNaturalKnots; u++)
        {
            for (var v = 0; v <= nVNaturalKnots; v++)
            {
                //search for 2d points
                var uv = thisSurface.NaturalUVDomain.Evaluate((double)u / nUNaturalKnots, (double)v / nVNaturalKnots);
                var point = thisSurface.EvaluatePoint(uv);
                var pointUv = otherSurface.DropPoint(point, tol3d);
                if (!pointUv.HasValue)
                    return false;
                var dropped = otherSurface.EvaluatePoint(pointUv.Value);
                var dist = point.DistanceBetween(dropped);
                maxDist = Math.Max(dist, maxDist);
                // Tracks the largest distance so far, including the sample that causes a false
                // return.
                maxDistanceBetween = maxDist;
                if (dist > tol3d)
                    return false;
            }
        }

        var mid = thisSurface.NaturalUVDomain.Mid;
        var midP = thisSurface.EvaluatePoint(mid);
        var uvOther = otherSurface.DropPoint(midP, tol3d);
        // If the midpoint cannot be dropped, coverage still holds and the orientation stays same.
        if (uvOther.HasValue)
        {
            var normalThis = thisSurface.EvaluateNormal(in mid);
            var uvOtherValue = uvOther.Value;
            var normalOther = otherSurface.EvaluateNormal(in uvOtherValue);
            // A dot product below zero by more than 1e-10 means the normals point apart, so the
            // surfaces are oppositely oriented.
            oppositeOrientation = DoubleCompare.Negative(normalThis.Dot(in normalOther), 1e-10);
        }

        return true;
    }

    /// <summary>
    /// Two planes are never extended. Otherwise each surface is extended only when extension is
    /// allowed and the two surfaces differ in type. A pure B-spline surface is extended only if its
    /// option permits. Extensions are cached per surface, and a failed extension falls back to the
    /// original.
    /// </summary>
    private (IwSurface, IwSurface) TakeExtendedSurfacesIfNecessary(IwSurface surface,
        IwSurface otherSurface, double tol3d)
    {
        IwSurface TakeExtendedIfNecessary(IwSurface s, IwSurface other)
        {
            if (!ExtensionOptions.AllowSurfaceExtension) return s;
            if (s.GetType().Equals(other.GetType())) return s;
            if (!ExtensionOptions.AllowPureSplineSurfaceExtension && s.GetType().Equals(typeof(IwBSplineSurface)))
                return s;
            if (!_extendedSurfacesCache.TryGetValue(s, out var extS))
            {
                extS = SurfaceExtensionTools.GetExtendedSurface(s, null,
                    _dummyPointExtensionList, ExtensionOptions.SurfaceUVExtension, tol3d);
                if (extS == null)
                    return s;
                _extendedSurfacesCache[s] = extS;
            }

            return extS;
        }

        if (surface is IwPlane && otherSurface is IwPlane)
            return (surface, otherSurface);
        var extSurface = TakeExtendedIfNecessary(surface, otherSurface);
        var extOtherSurface = TakeExtendedIfNecessary(otherSurface, surface);
        return (extSurface, extOtherSurface);
    }

    private IEnumerable<(IwCurve curve, IwSurface, double)> CalculateSeamCurves(IEnumerable<IwSurface> surfaces,
        double tol3d)
    {
        foreach (var surface in surfaces)
        {
            CalculateSeamCurves(surface, tol3d, out var uSeam, out var vSeam);
            if (uSeam != null)
                yield return (uSeam, surface, tol3d);
            if (vSeam != null)
                yield return (vSeam, surface, tol3d);
        }
    }

    private void CalculateSeamCurves(IwSurface surface, double tol3d, out IwCurve? uSeam, out IwCurve? vSeam)
    {
        uSeam = null;
        vSeam = null;
        if (surface.IsClosed(surface.NaturalUVDomain, IwSrfParamType.UDirection))
            surface.CreateIsoParametricCurve(IwSrfParamType.UDirection, surface.NaturalUVDomain.Min.x,
                tol3d, out uSeam);
        if (surface.IsClosed(surface.NaturalUVDomain, IwSrfParamType.VDirection))
            surface.CreateIsoParametricCurve(IwSrfParamType.VDirection, surface.NaturalUVDomain.Min.y,
                tol3d, out vSeam);
    }

    private void CalculateIntersectionCurves(List<IEnumerable<IwSurface>> surfaceGroups,
        double tol3d, double angleTolRadians,
        Action<IwCurve, IwSurface, IwSurface, double> intersectionCurveHandler)
    {
        // Both flags are set once and passed unchanged to GlobalSurfaceIntersect for every pair.
        Span<bool> useFirstOutputPart = stackalloc bool[2];
        useFirstOutputPart[0] = true;
        useFirstOutputPart[1] = true;

        foreach (var (groupSurfaces, otherGroupSurfaces) in surfaceGroups.GetAllPairs())
        {
            foreach (var surf in groupSurfaces)
            {
                var surfFace = GetFaceOfSurface(surf);
                // Null when the surface was not registered through GetFaceSurface, in which case
                // only tol3d is used for the pair.
                var surfTol = surfFace?.Brep.GetTolerance();
                var surfExtents = GetExtents(surf);
                if (!surfExtents.HasValue)
                {
                    continue;
                }

                foreach (var otherSurf in otherGroupSurfaces)
                {
                    var otherSurfFace = GetFaceOfSurface(otherSurf);
                    var otherSurfTol = otherSurfFace?.Brep.GetTolerance();

                    var tol = tol3d;
                    // Example: with tol3d 0.001 and body tolerances 0.002 and 0.003, tol becomes
                    // 0.003 plus EqualityDefaultThreshold.
                    if (surfTol.HasValue && otherSurfTol.HasValue)
                    {
                        //without whis 2mm box may overlap 3mm box with different origin points because of tol absorption..
                        tol = Math.Max(tol, Math.Max(surfTol.Value, otherSurfTol.Value) +
                                            DoubleCompare.EqualityDefaultThreshold);
                    }
                    var otherSurfExtents = GetExtents(otherSurf);
                    if (!otherSurfExtents.HasValue)
                    {
                        continue;
                    }

                    // Boxes farther apart than tol cannot meet, so the costly intersection is
                    // skipped.
                    if (surfExtents.Value.AreDisjoint(otherSurfExtents.Value, tol))
                    {
                        continue;
                    }
                    var intersectionCurves = new List<IwCurve>();
                    if (SurfaceIntersectionOverride?.DoIntersection(surf, otherSurf, tol, angleTolRadians,
                            intersectionCurves, null, null) != true)
                    {
                        // The coincidence check runs even when coincident intersection is allowed,
                        // so CoincidentGroups and the orientations get filled for the graph.
                        if (AreSurfacesCoincident(surf, otherSurf, tol) &&
                            !AllowCoincidentSurfacesIntersection)
                            continue;
                        // Extension uses tol3d rather than the widened tol, and curves from
                        // extended surfaces are still reported against the original pair.
                        var (surface, otherSurface) = TakeExtendedSurfacesIfNecessary(surf, otherSurf, tol3d);
                        surface.GlobalSurfaceIntersect(surface.NaturalUVDomain, otherSurface,
                            otherSurface.NaturalUVDomain, useFirstOutputPart, tol, angleTolRadians,
                            intersectionCurves);
                    }

                    // The analyzer sees the original surfaces, their faces and tol, and its
                    // returned list replaces the raw curves.
                    if (_intersectionCurvesAnalyzer != null)
                    {
                        intersectionCurves = _intersectionCurvesAnalyzer.AnalyzeCurves(intersectionCurves,
                            surf, surfFace, otherSurf, otherSurfFace, tol);
                    }

                    foreach (var intersectionCurve in intersectionCurves)
                        intersectionCurveHandler(intersectionCurve, surf, otherSurf, tol);
                }
            }
        }
    }
}
