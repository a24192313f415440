/*
 * Builds a boundary-representation solid from an intersection graph. Graph vertices and edges are
 * copied into a new brep and recorded in a shared TopologyMapping. On each surface, connected edge
 * components become closed loops, either by reusing a matching loop of the surface's owning face
 * or by walking uv-space edgeuses from vertex to vertex. Loops are classified by signed uv area,
 * clockwise loops join an enclosing counterclockwise loop (smaller ones are tried first), and each
 * group becomes a face with two opposite faceuses. Coincident faces are then merged, unused edges
 * and vertices dropped and edgeuses sorted radially; CreateWireTopology must run before face
 * creation because loop building reads the mapping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using Obtevia;
using Obtevia.Graph;
using Obtevia.Utils;
using OblaVio.BrepVariants;
using OblaVio.Creation;
using OblaVio.BrepValidation;
using OblaVio.CurveAnalysis;
using OblaVio.MathUtilities;
using OblaVio.SurfaceAnalysis;
using Math = System.Math;

namespace OblaVio.Booleans.IntersectionGraph
{
    public static partial class IGDirectBrepConstruction
    {
        /// <summary>
        /// Two-way record between intersection-graph topology and the brep built from it. Each Add
        /// uses Dictionary.Add, so registering the same vertex, edge or constructed face twice
        /// throws; only a surface may be registered repeatedly, because one surface can yield
        /// several faces.
        /// </summary>
        public class TopologyMapping
        {
            /// <summary>
            /// Graph vertex to constructed vertex; BackwardVertexMapping holds the inverse and is
            /// filled in the same Add call.
            /// </summary>
            public readonly Dictionary<IwVertex, IwVertex> ForwardVertexMapping = new Dictionary<IwVertex, IwVertex>();
            public readonly Dictionary<IwVertex, IwVertex> BackwardVertexMapping = new Dictionary<IwVertex, IwVertex>();

            public readonly Dictionary<IwEdge, IwEdge> ForwardEdgeMapping = new Dictionary<IwEdge, IwEdge>();
            public readonly Dictionary<IwEdge, IwEdge> BackwardEdgeMapping = new Dictionary<IwEdge, IwEdge>();
            /// <summary>
            /// Endpoints of each constructed edge, as constructed vertices, cached when the edge is
            /// added so loop walking and face building can find an edge's start and end without
            /// going back through the graph.
            /// </summary>
            public readonly Dictionary<IwEdge, (IwVertex StartVertex, IwVertex EndVertex)> ConstructedEdgeToVertices =
                new Dictionary<IwEdge, (IwVertex, IwVertex)>();

            /// <summary>
            /// The forward face map holds a list because every outer loop on a surface becomes its
            /// own face, while the backward map is one-to-one.
            /// </summary>
            public readonly Dictionary<IwSurface, List<IwFace>> SurfaceToConstructedFaces = new Dictionary<IwSurface, List<IwFace>>();
            public readonly Dictionary<IwFace, IwSurface> ConstructedFaceToIGSurface =
                new Dictionary<IwFace, IwSurface>();

            public void Add(IwVertex igVertex, IwVertex constructedVertex)
            {
                ForwardVertexMapping.Add(igVertex, constructedVertex);
                BackwardVertexMapping.Add(constructedVertex, igVertex);
            }

            public void Add(IwEdge igEdge, IwEdge constructedEdge)
            {
                ForwardEdgeMapping.Add(igEdge, constructedEdge);
                BackwardEdgeMapping.Add(constructedEdge, igEdge);
                // Both endpoints of the graph edge must already be mapped through the vertex
                // overload, otherwise the indexer throws, which is why both copying routines add
                // all vertices before any edge.
                ConstructedEdgeToVertices.Add(constructedEdge, (
                    ForwardVertexMapping[igEdge.StartVertex],
                    ForwardVertexMapping[igEdge.EndVertex]));
            }

            public void Add(IwSurface surface, IwFace constructedFace)
            {
                if (SurfaceToConstructedFaces.TryGetValue(surface, out var faces))
                    faces.Add(constructedFace);
                else SurfaceToConstructedFaces.Add(surface, new List<IwFace>{constructedFace});
                ConstructedFaceToIGSurface.Add(constructedFace, surface);
            }
        }

        /// <summary>
        /// Loop under construction in a surface's uv space: an ordered list of edgeuses plus
        /// lookups from each use back to its constructed vertex, its constructed edge (null for
        /// connector segments at singular points) and the uv curve it runs along.
        /// </summary>
        private class ProtoLoop
        {
            public enum EType
            {
                Clockwise,
                CounterClockwise,
                Unknown,
            }

            /// <summary>
            /// Set only when the loop copies an existing loopuse of the surface's owning face;
            /// containment checks treat such loops specially.
            /// </summary>
            public IwLoopuse OriginalLoop;
            /// <summary>
            /// Traversal order matters: each edgeuse's end vertex is the start vertex of the one
            /// after it.
            /// </summary>
            public List<IwEdgeuse> Edgeuses = new();
            /// <summary>
            /// Derived from the sign of the uv polygon area in CalculateType, or from the loopuse
            /// orientation for copied loops; Unknown means zero area or not yet computed.
            /// </summary>
            public EType Type = EType.Unknown;

            /// <summary>
            /// These maps can be handed to other ProtoLoops by ShareMappingWith, so a traced loop
            /// reads entries that were created by the pseudo-loop.
            /// </summary>
            public Dictionary<IwVertex, List<IwVertexuse>> VertexToUses = new();
            public Dictionary<IwEdge, List<IwEdgeuse>> EdgeToUses = new();
            public Dictionary<IwVertexuse, IwVertex> UseToVertex = new();
            public Dictionary<IwEdgeuse, IwEdge> UseToEdge = new();
            public Dictionary<IwEdgeuse, IwCurve> UseToUVCurve = new();

            /// <summary>
            /// Every call makes a fresh vertexuse, so a vertex reached by several edgeuses collects
            /// one use per edgeuse in VertexToUses; SelectNextEdgeuse reads that list to find
            /// candidate continuations.
            /// </summary>
            public IwVertexuse CreateVertexuse(IwVertex vertex)
            {
                if (!VertexToUses.TryGetValue(vertex, out var us))
                {
                    us = new List<IwVertexuse>();
                    VertexToUses.Add(vertex, us);
                }

                var u = new IwVertexuse();
                us.Add(u);
                UseToVertex.Add(u, vertex);
                return u;
            }

            /// <summary>
            /// Creates an edgeuse whose vertexuse sits at vertex, the vertex the use starts from
            /// when traversed: callers with an edge pass its start vertex for SameOrientation and
            /// its end vertex for OppositeOrientation. optEdge may be null for connector segments,
            /// and then the use is recorded in UseToEdge with a null value.
            /// </summary>
            public IwEdgeuse CreateEdgeuse(
                IwEdge optEdge, IwVertex vertex,
                IwCurve uvCurve,
                IwOrientationType direction)
            {
                var vu = CreateVertexuse(vertex);
                var eu = new IwEdgeuse
                {
                    m_eOrientation = direction,
                    m_pVU = vu
                };

                if (optEdge is not null)
                {
                    if (EdgeToUses.TryGetValue(optEdge, out var us))
                        us.Add(eu);
                    else
                        EdgeToUses.Add(optEdge, new List<IwEdgeuse> { eu });
                }

                UseToEdge.Add(eu, optEdge);
                UseToUVCurve.Add(eu, uvCurve);
                // Links the vertexuse back to its owning edgeuse, which lets a vertexuse found in
                // VertexToUses be turned into a candidate edgeuse.
                vu.m_tVertexuseType = IwTopologyType.IwEdgeuse;
                vu.m_pSorLUorEU = eu;

                return eu;
            }

            /// <summary>
            /// Hands this loop's dictionaries to other by reference, not by copy, so both see and
            /// update the same entries; FindLoops relies on this so each traced loop can look up
            /// uses made by the pseudo-loop.
            /// </summary>
            public void ShareMappingWith(ProtoLoop other)
            {
                other.VertexToUses = VertexToUses;
                other.EdgeToUses = EdgeToUses;
                other.UseToVertex = UseToVertex;
                other.UseToEdge = UseToEdge;
                other.UseToUVCurve = UseToUVCurve;
            }

            /// <summary>
            /// Rejects degenerate traces: an empty loop, a single use that is a connector or whose
            /// graph edge is not closed, and a two-use loop that goes out and back along one edge
            /// unless that edge has a singular vertex.
            /// </summary>
            public bool IsValid(TopologyMapping mapping)
            {
                if (Edgeuses.Count == 0)
                    return false;
                if (Edgeuses.Count == 1)
                {
                    var eu1Edge = UseToEdge[Edgeuses[0]];
                    if (eu1Edge is null)
                        return false;
                    return mapping.BackwardEdgeMapping[eu1Edge].IsClosed();
                }
                if (Edgeuses.Count == 2)
                {
                    var edge1 = UseToEdge[Edgeuses[0]];
                    var edge2 = UseToEdge[Edgeuses[1]];
                    return !ReferenceEquals(edge1, edge2) || mapping.BackwardEdgeMapping[edge1].HasSingularVertex();
                }
                return true;
            }

            /// <summary>
            /// Signed area from the last CalculateType call; it stays null for loops built by
            /// FindOriginalLoop, which never call it.
            /// </summary>
            public double? PolygonArea => _polygonArea;

            private List<IwVector2d> _polygon;
            private int _lastResolution = -1;
            private double? _polygonArea;

            /// <summary>
            /// Samples the loop into a uv polygon, reused while the cached resolution is at least
            /// nbSamples. A straight uv curve adds only its start point in traversal direction,
            /// since its end is the next use's start; other curves add nbSamples points from the
            /// traversal start, leaving out the end. For interval [0, 1] and 5 samples,
            /// SameOrientation gives 0, 0.2, 0.4, 0.6, 0.8 and the opposite gives 1, 0.8, 0.6, 0.4,
            /// 0.2.
            /// </summary>
            private List<IwVector2d> MakePolygon(int nbSamples = 5)
            {
                if (_polygon != null && _lastResolution >= nbSamples)
                    return _polygon;

                _polygon = new List<IwVector2d>();
                foreach (var eu in Edgeuses)
                {
                    var rightHanded = eu.Orientation == IwOrientationType.SameOrientation;
                    var crv = UseToUVCurve[eu];
                    if (CurveAnalysis.CurveAnalysis.IsLine(crv))
                    {
                        _polygon.Add(new IwVector2d(rightHanded ? crv.StartPoint : crv.EndPoint));
                        continue;
                    }
                    var step = crv.NaturalInterval.Length / nbSamples;
                    for (int i = 0; i < nbSamples; i++)
                    {
                        var t0 = rightHanded ? crv.NaturalInterval.Min : crv.NaturalInterval.Max;
                        // step direction is determined as natural intervals of uv-curves and edges are not the same
                        // (in general case they could have reverse directions)
                        t0 = rightHanded ? t0 + i * step : t0 - i * step;
                        _polygon.Add(new IwVector2d(crv.EvaluatePoint(t0)));
                    }
                }
                _lastResolution = nbSamples;
                return _polygon;
            }

            /// <summary>
            /// Positive signed area means counterclockwise in uv and negative means clockwise; an
            /// area that DoubleCompare treats as zero leaves the type Unknown, and FindLoops drops
            /// such loops.
            /// </summary>
            public void CalculateType()
            {
                var polygon = MakePolygon(nbSamples: 5);
                _polygonArea = Misc.GetSignedPolygonArea(polygon);
                if (DoubleCompare.Positive(_polygonArea.Value))
                    Type = EType.CounterClockwise;
                else if (DoubleCompare.Negative(_polygonArea.Value))
                    Type = EType.Clockwise;
                else
                    Type = EType.Unknown;
            }

            /// <summary>
            /// Answers whether this loop lies inside other. The result can be Inside only when this
            /// loop is not counterclockwise and other is not clockwise; every other pairing returns
            /// OnEdge, which callers treat as not contained. Otherwise one vertex of this loop is
            /// classified against other's boundary curves using the larger of the graph tolerance
            /// and that vertex's tolerance.
            /// </summary>
            public PointPolygonRelation GetLoopLoopRelation(
                ProtoLoop other,
                IwSurface surface,
                double tol3d,
                TopologyMapping mapping)
            {
                if (ReferenceEquals(this, other))
                    return PointPolygonRelation.OnEdge;
                if (Type == EType.CounterClockwise || other.Type == EType.Clockwise)
                    return PointPolygonRelation.OnEdge;
                // next line is a shortcut, so all other code below can be omitted
                // it is useful in case of scwc, when other loop is precisely determined so that our loop is definitely inside
                if (other.OriginalLoop != null)
                    return PointPolygonRelation.Inside;

                var otherLoop = other.GetLoopsForPointClassification(mapping);
                var vertex = GetVertexOnLoop();

                var tol = Math.Max(tol3d, vertex.Tolerance);
                if (IGTopologyAnalysis.IsPointOnFace(vertex.Point, surface, otherLoop, tol, false))
                    return PointPolygonRelation.Inside;

                return PointPolygonRelation.Outside;
            }

            /// <summary>
            /// Containment test used when keeping only the outermost clockwise loops on a surface;
            /// loops copied from an original face raise NotSupportedException here. The
            /// point-on-face result is inverted when other is not counterclockwise.
            /// </summary>
            public bool IsInsideOfAnotherLoop(
                ProtoLoop other,
                IwSurface surface,
                double tol3d,
                TopologyMapping mapping)
            {
                if (ReferenceEquals(this, other))
                    return false;
                if (OriginalLoop is not null || other.OriginalLoop is not null)
                    throw new NotSupportedException();

                var otherLoop = other.GetLoopsForPointClassification(mapping);
                var vertex = GetVertexOnLoop();
                var tol = Math.Max(tol3d, vertex.Tolerance);
                var insideOfOther = IGTopologyAnalysis.IsPointOnFace(
                    vertex.Point, surface, otherLoop, tol,
                    false);
                if (other.Type != EType.CounterClockwise)
                    return !insideOfOther;
                return insideOfOther;
            }

            /// <summary>
            /// Reverses the loop in place: the type swaps between the two orientations, each
            /// edgeuse's orientation flips and their order reverses, so the traversal runs
            /// backwards over the same use objects.
            /// </summary>
            public void Flip()
            {
                if (Type is not EType.Unknown)
                    Type = Type == EType.Clockwise ? EType.CounterClockwise : EType.Clockwise;
                foreach (var eu in Edgeuses)
                    eu.m_eOrientation = eu.m_eOrientation.Reverse();
                Edgeuses.Reverse();
            }

            /// <summary>
            /// Start vertex of the first edgeuse, used as the sample point for containment tests;
            /// Edgeuses must not be empty.
            /// </summary>
            private IwVertex GetVertexOnLoop() => UseToVertex[Edgeuses[0].Vertexuse];

            /// <summary>
            /// Builds the read-only view passed to an IFaceFilter: the original loopuse if there is
            /// one, otherwise the graph edges with their orientations plus the sampled uv polygon.
            /// Connector uses with no edge are left out of the edge list but still shape the
            /// polygon.
            /// </summary>
            public PreviewLoop GetPreviewLoop(TopologyMapping mapping)
            {
                if (OriginalLoop is not null)
                    return new PreviewLoop(OriginalLoop);
                var eus = new List<(IwEdge Edge, IwOrientationType Direction)>(Edgeuses.Count);
                foreach (var eu in Edgeuses)
                {
                    if (UseToEdge.TryGetValue(eu, out var edge) && edge != null)
                    {
                        var originalEdge = mapping.BackwardEdgeMapping[edge];
                        eus.Add((originalEdge, eu.Orientation));
                    }
                }

                return new PreviewLoop(eus, MakePolygon(nbSamples: 5));
            }

            /// <summary>
            /// Turns the loop into boundary curves for IGTopologyAnalysis.IsPointOnFace. An edge
            /// traversed more than once yields one BoundaryCurve that records every direction it
            /// was used in. For a clockwise loop an empty list is inserted first, so its curves are
            /// passed as the second loop rather than the first.
            /// </summary>
            private List<List<IGTopologyAnalysis.BoundaryCurve>> GetLoopsForPointClassification(
                TopologyMapping mapping)
            {
                var edgeToBoundaryCurve = new Dictionary<IwEdge, IGTopologyAnalysis.BoundaryCurve>(Edgeuses.Count);
                var flatten = new List<IGTopologyAnalysis.BoundaryCurve>(Edgeuses.Count);
                foreach (var eu in Edgeuses)
                {
                    var edge = UseToEdge[eu];

                    if (edge != null)
                    {
                        if (!edgeToBoundaryCurve.TryGetValue(edge, out var bc))
                        {
                            bc = new IGTopologyAnalysis.BoundaryCurve(edge.Curve, edge.Interval, edge.Tolerance);
                            edgeToBoundaryCurve.Add(edge, bc);
                            flatten.Add(bc);
                        }
                        bc.AddDirection(eu.Orientation);
                    }
                }

                var loops = new List<List<IGTopologyAnalysis.BoundaryCurve>>();
                if (Type is EType.Clockwise)
                {
                    var innerLoops = new List<IGTopologyAnalysis.BoundaryCurve>();
                    loops.Add(innerLoops);
                }
                loops.Add(flatten);
                return loops;
            }
        }

        /// <summary>
        /// Swaps Same and Opposite; any other value, including Unknown, maps to UnknownOrientation.
        /// </summary>
        public static IwOrientationType Reverse(this IwOrientationType direction) =>
            direction switch
            {
                IwOrientationType.SameOrientation => IwOrientationType.OppositeOrientation,
                IwOrientationType.OppositeOrientation => IwOrientationType.SameOrientation,
                _ => IwOrientationType.UnknownOrientation
            };

        /// <summary>
        /// Full pipeline: builds the proto brep, then restores the region hierarchy through the
        /// optional fixup or the default repairer.
        /// </summary>
        public static IGDBCResult CreateBrep(
            this IntersectionGraph ig,
            IFaceFilter facesFilter = null,
            IRegionsFixup regionsFixup = null,
            IFaceCleanup faceCleanup = null)
        {
            var res = CreateProtoBrep(ig, facesFilter, faceCleanup);
            FinalizeProtoBrep(ref res, regionsFixup);
            return res;
        }

        /// <summary>
        /// Builds the brep without region fixup. The steps depend on their order: wire topology
        /// fills the mapping that face creation reads, unused edges and vertices are known only
        /// once faces exist, and radial edgeuse sorting needs the final faceuses.
        /// </summary>
        public static IGDBCResult CreateProtoBrep(
            this IntersectionGraph ig,
            IFaceFilter facesFilter = null,
            IFaceCleanup faceCleanup = null)
        {
            var constructor = new BrepConstructor();
            var res = new IGDBCResult(constructor.CreateBrep(ig.Tolerance));
            var mapping = new TopologyMapping();
            CreateWireTopology(ig, constructor, mapping);
            res.VerticesMapping = mapping.ForwardVertexMapping;
            res.EdgesMapping = mapping.ForwardEdgeMapping;
            CreateFaces(ig, constructor, mapping, facesFilter);
            res.FacesMapping = mapping.SurfaceToConstructedFaces;

            // Graph edges and vertices that no created face uses still have empty use lists and
            // are removed here.
            res.Brep.m_pEdgeListHead.RemoveIf(e => e.EdgeuseList.Count == 0);
            res.Brep.m_pVertexListHead.RemoveIf(e => e.VertexuseList.Count == 0);

            SortEdgeuses(res.Brep);
            if (faceCleanup is not null)
            {
                // Cleanup may replace the brep or return null; when it reports a face map, the
                // surface-to-face mapping is rewritten through it so it no longer names replaced
                // faces.
                res.Brep = faceCleanup.DoFaceCleanup(res.Brep, out var fm);
                if (fm is not null)
                    res.FacesMapping = GetNewFaceMapping(res.FacesMapping, fm);
            }
            // A null brep from cleanup returns the result with its mappings but skips shell and
            // region splitting.
            if (res.Brep is null)
                return res;
            // CreateFaces puts every face into one shell inside one region, and these are split
            // here.
            BrepRepairer.SplitShell(res.Brep.EnumerateShells().First());
            BrepRepairer.SplitRegion(res.Brep.EnumerateRegions().First());
            return res;
        }

        /// <summary>
        /// Rewrites a surface-to-faces map through an old-to-new face map: faces absent from the
        /// new map are dropped, and a surface whose faces are all dropped is left out entirely.
        /// </summary>
        private static Dictionary<IwSurface, List<IwFace>> GetNewFaceMapping(
            Dictionary<IwSurface, List<IwFace>> oldFaceMapping,
            Dictionary<IwFace, IwFace> newFacesMap)
        {
            var ret = new Dictionary<IwSurface, List<IwFace>>();
            
            foreach (var (surf,faces) in oldFaceMapping)
            {
                var nf = new List<IwFace>();
                foreach (var f in faces)
                {
                    if(newFacesMap.TryGetValue(f, out var newFace))
                        nf.Add(newFace);
                }

                if (nf.Count > 0)
                    ret.Add(surf, nf);
            }

            return ret;
        }

        /// <summary>
        /// On any exception from the fixup or the repairer, the message is logged as a warning and
        /// the brep falls back to DoShellAndRegionFixup; the exception is not rethrown.
        /// </summary>
        public static void FinalizeProtoBrep(ref IGDBCResult protoResult, IRegionsFixup regionsFixup = null)
        {
            try
            {
                if (regionsFixup != null)
                    regionsFixup.DoRegionsFixup(protoResult.Brep);
                else
                    BrepRepairer.RestoreRegionHierarchy(protoResult.Brep);
            }
            catch (Exception e)
            {
                IwAssert.Warning(e.Message);
                protoResult.Brep.DoShellAndRegionFixup();
            }
        }

        /// <summary>
        /// Builds a standalone brep that holds only one surface's graph vertices, graph edges and
        /// the faces bounded by its outermost clockwise loops. Original face loops are not reused,
        /// so every loop is traced from uv curves, and each kept loop is flipped to
        /// counterclockwise and becomes a face without holes.
        /// </summary>
        public static IGDBCResult CreateBoundingFacesOnSurface(
            this IntersectionGraph ig, IwSurface surface)
        {
            var constructor = new BrepConstructor();
            var res = new IGDBCResult(constructor.CreateBrep(ig.Tolerance));
            IwRegion region = constructor.CreateRegion(true, true);
            IwShell shell = constructor.CreateShell(region);
            var mapping = new TopologyMapping();
            foreach (var v in ig.VerticesOnSurface(surface))
            {
                var nv = constructor.AddVertex(v.Point, null, v.Tolerance);
                mapping.Add(v, nv);
                v.CopyNotification(nv);
                nv.RemoveAttributes<IGVertexAttribute>();
            }
            foreach (var e in ig.EdgesOnSurface(surface))
            {
                var crv = e.Curve.Copy();
                var ne = constructor.AddEdge(crv, e.Interval, null, e.Tolerance);
                mapping.Add(e, ne);
                e.CopyNotification(ne);
                ne.RemoveAttributes<IGEdgeAttribute>();
            }
            res.VerticesMapping = mapping.ForwardVertexMapping;
            res.EdgesMapping = mapping.ForwardEdgeMapping;

            var ccws = new List<ProtoLoop>();

            // Only clockwise loops are collected, and the loops of all components are flattened
            // into one list.
            foreach (var loop in ig.DetectLoops(surface, mapping, false)
                         .SelectMany(loops => loops)
                         .Where(l => l.Type == ProtoLoop.EType.Clockwise))
            {
                ccws.Add(loop);
            }

            // Sorts by descending absolute area, with loops that have no area last; areas -4, -1
            // and -9 are ordered -9, -4, -1, so larger loops are examined before any loop they
            // might contain.
            ccws.Sort((l1,l2) =>
            {
                if (!l1.PolygonArea.HasValue && !l2.PolygonArea.HasValue)
                    return 0;
                if (!l1.PolygonArea.HasValue)
                    return 1;
                if (!l2.PolygonArea.HasValue)
                    return -1;
                var m1 = Math.Abs(l2.PolygonArea.Value);
                return m1.CompareTo(Math.Abs(l1.PolygonArea.Value));
            });

            // Greedy pass: a loop is kept only if it is not inside any loop already kept, and
            // because larger loops come first, loops nested inside them are discarded.
            var onlyOuterLoops = new List<ProtoLoop>();
            foreach (var ccw in ccws)
            {
                ProtoLoop other = null;
                foreach (var ol in onlyOuterLoops)
                {
                    if (!ccw.IsInsideOfAnotherLoop(ol, surface, ig.Tolerance, mapping))
                        continue;
                    other = ol;
                    break;
                }
                if (other == null)
                    onlyOuterLoops.Add(ccw);
            }

            foreach (var ccw in onlyOuterLoops)
            {
                // Flipping turns the clockwise trace into a counterclockwise boundary before it is
                // built into a face; no face filter is applied here.
                ccw.Flip();
                CreateFaceImpl(ig, shell, constructor, mapping, surface, new List<ProtoLoop> { ccw }, null);
            }

            res.FacesMapping = mapping.SurfaceToConstructedFaces;
            res.Brep.m_pEdgeListHead.RemoveIf(e => e.EdgeuseList.Count == 0);
            res.Brep.m_pVertexListHead.RemoveIf(e => e.VertexuseList.Count == 0);
            return res;
        }

        /// <summary>
        /// Creates every face of the graph in a single region and shell, one surface at a time,
        /// then finalizes the brep and merges coincident faces.
        /// </summary>
        public static void CreateFaces(
            this IntersectionGraph ig,
            BrepConstructor constructor,
            TopologyMapping mapping,
            IFaceFilter filter)
        {
            IwRegion region = constructor.CreateRegion(true, true);
            IwShell shell = constructor.CreateShell(region);
            foreach (var surface in ig.Surfaces())
                CreateFacesOnSurface(ig, shell, surface, constructor, mapping, filter, null);
            constructor.FinalizeBrep(new EdgeUseUnorderedInserter());
            MergeCoincidentFaces(ig, constructor, mapping, filter);
        }

        /// <summary>
        /// Traces loops on one surface and groups them into faces. For each connected component,
        /// clockwise loops go to cws and counterclockwise ones to ccws, and each clockwise loop is
        /// mapped to the set of counterclockwise loops from its own component so none of them is
        /// chosen as its container. Created faces are appended to optOutFaces when it is given.
        /// </summary>
        public static void CreateFacesOnSurface(
            this IntersectionGraph ig,
            IwShell shell,
            IwSurface surface,
            BrepConstructor constructor,
            TopologyMapping mapping,
            IFaceFilter filter,
            List<IwFace> optOutFaces)
        {
            // Pooled collections are returned when their scopes end; the per-component
            // counterclockwise sets are stored as dictionary values and released by the
            // DictionaryValuesDisposer rather than by a using.
            using var cwToCCWsCheckout = ObjectPool.CheckoutDictionary<ProtoLoop, CollectionPool<ProtoLoop, HashSet<ProtoLoop>>.Checkout>(capacity: 2,
                out var cwToCCWs);
            using (new DictionaryValuesDisposer<ProtoLoop, CollectionPool<ProtoLoop, HashSet<ProtoLoop>>.Checkout>(cwToCCWs))
            using (ObjectPool.CheckoutList<ProtoLoop>(capacity: 2, out var ccws, null))
            using (ObjectPool.CheckoutList<ProtoLoop>(capacity: 2, out var cws, null))
            {
                // findOriginalLoops is true, so a component that matches a loop of the owning face
                // reuses that loop instead of being traced.
                foreach (var loops in ig.DetectLoops(surface, mapping, findOriginalLoops: true))
                {
                    using var loopCwsCheckout = ObjectPool.CheckoutHashSet(2, out var loopCws,
                        from l in loops where l.Type == ProtoLoop.EType.Clockwise select l);
                    var loopCcwsCheckout = ObjectPool.CheckoutHashSet(2, out var loopCcws,
                        from l in loops where l.Type == ProtoLoop.EType.CounterClockwise select l);
                    foreach (var l in loopCws)
                    {
                        cws.Add(l);
                        // Every clockwise loop of the component shares the same checkout of that
                        // component's counterclockwise loops.
                        cwToCCWs.Add(l, loopCcwsCheckout);
                    }
                    ccws.AddRange(loopCcws);
                }

                CreateFacesImpl(ig, shell, constructor, mapping, surface, ccws, cws, cwToCCWs, filter, optOutFaces);
            }
        }

        /// <summary>
        /// Copies every graph vertex, then every edge with a copied curve, into the brep and
        /// registers each in the mapping; vertices come first because mapping an edge reads its
        /// mapped endpoints. Notifications are copied, and graph-specific attributes are stripped
        /// from the new elements.
        /// </summary>
        public static void CreateWireTopology(
            this IntersectionGraph ig,
            BrepConstructor constructor,
            TopologyMapping mapping)
        {
            foreach (var v in ig.Vertices())
            {
                var nv = constructor.AddVertex(v.Point, null, v.Tolerance);
                mapping.Add(v, nv);
                v.CopyNotification(nv);
                nv.RemoveAttributes<IGVertexAttribute>();
            }

            foreach (var e in ig.Edges())
            {
                var crv = e.Curve.Copy();
                var ne = constructor.AddEdge(crv, e.Interval, null, e.Tolerance);
                mapping.Add(e, ne);
                e.CopyNotification(ne);
                ne.RemoveAttributes<IGEdgeAttribute>();
            }
        }

        /// <summary>
        /// Assigns each clockwise loop to one counterclockwise loop and builds one face per
        /// counterclockwise loop. Counterclockwise loops are sorted by ascending signed area, with
        /// area-less original loops last, and each clockwise loop joins the first one from another
        /// component that contains it; with containers of area 10 and 2 around it, the area-2 loop
        /// is chosen. A clockwise loop that no loop contains becomes no face.
        /// </summary>
        private static void CreateFacesImpl(
            this IntersectionGraph ig,
            IwShell shell,
            BrepConstructor constructor,
            TopologyMapping mapping,
            IwSurface surface,
            List<ProtoLoop> ccws,
            List<ProtoLoop> cws,
            Dictionary<ProtoLoop, CollectionPool<ProtoLoop, HashSet<ProtoLoop>>.Checkout> cwToCCWs,
            IFaceFilter facesFilter,
            List<IwFace> optOutFaces)
        {
            ccws.Sort((l1,l2) =>
            {
                if (!l1.PolygonArea.HasValue && !l2.PolygonArea.HasValue)
                    return 0;
                if (!l1.PolygonArea.HasValue)
                    return 1;
                if (!l2.PolygonArea.HasValue)
                    return -1;
                var m1 = l1.PolygonArea.Value;
                return m1.CompareTo(l2.PolygonArea.Value);
            });

            var ccwToFaceable = new Dictionary<ProtoLoop, List<ProtoLoop>>();
            foreach (var ccw in ccws)
                ccwToFaceable.Add(ccw, new List<ProtoLoop> { ccw });
            foreach (var cw in cws)
            {
                foreach (var ccw in ccws)
                {
                    // Loops of the same component are skipped because they are traced from the
                    // same edges.
                    if (cwToCCWs.TryGetValue(cw, out var sameComponent) && sameComponent.Collection.Contains(ccw))
                        continue;
                    if (cw.GetLoopLoopRelation(ccw, surface, ig.Tolerance, mapping) != PointPolygonRelation.Inside)
                        continue;
                    // The break makes each clockwise loop a hole of exactly one face.
                    ccwToFaceable[ccw].Add(cw);
                    break;
                }
            }

            // Each list starts with its counterclockwise loop followed by its holes; a face
            // rejected by the filter comes back null and is not reported.
            foreach (var cws2 in ccwToFaceable.Values)
            {
                var createdFace = CreateFaceImpl(ig, shell, constructor, mapping, surface, cws2, facesFilter);
                if (createdFace != null && optOutFaces != null)
                    optOutFaces.Add(createdFace);
            }
        }

        /// <summary>
        /// Builds one face on a copy of the surface from the given loops, or returns null when
        /// facesFilter rejects its preview. The face gets a SameOrientation and an
        /// OppositeOrientation faceuse that share each loop: each ProtoLoop edgeuse is placed
        /// directly in the first faceuse, and a new reversed edgeuse starting at the other vertex
        /// is added to the second.
        /// </summary>
        private static IwFace CreateFaceImpl(
            this IntersectionGraph ig,
            IwShell shell,
            BrepConstructor constructor,
            TopologyMapping mapping,
            IwSurface surface,
            List<ProtoLoop> protoLoops,
            IFaceFilter facesFilter)
        {
            if (facesFilter != null)
            {
                var previewLoops = new List<PreviewLoop>(protoLoops.Count);
                for (int i = 0; i < protoLoops.Count; i++)
                    previewLoops.Add(protoLoops[i].GetPreviewLoop(mapping));

                var previewFace = new PreviewFace(surface, previewLoops);
                if (!facesFilter.Accept(previewFace))
                    return null;
            }
            // The face takes a copy of the graph's surface; its tolerance comes from the surface's
            // original face when there is one, else from the graph.
            var surfCopy = surface.Copy();
            var face = constructor.AddFace(surfCopy, surfCopy.NaturalUVDomain, null,
                surface.OwningFace?.Tolerance ?? ig.Tolerance);
            var loops = new List<IwLoop>(protoLoops.Count);
            for (int i = 0; i < protoLoops.Count; i++)
                loops.Add(constructor.CreateLoop());
            var fu = constructor.CreateFaceUse(shell, face, IwOrientationType.SameOrientation);
            var fu1 = constructor.CreateFaceUse(shell, face, IwOrientationType.OppositeOrientation);
            for (int i = 0; i < protoLoops.Count; i++)
            {
                var protoLoop = protoLoops[i];
                var loop = loops[i];
                var lu = constructor.CreateLoopUse(fu, loop);
                var lu1 = constructor.CreateLoopUse(fu1, loop);
                foreach (var eu in protoLoop.Edgeuses)
                {
                    // Connector uses at singular points have no edge and add nothing to the brep
                    // loop.
                    var edge = protoLoop.UseToEdge[eu];
                    if (edge is null)
                        continue;
                    var (eVertex_1, eVertex_2) = 
                        mapping.ConstructedEdgeToVertices[edge];
                    // The edgeuse's existing vertexuse was created at the edge's start vertex for
                    // SameOrientation and at its end vertex otherwise, so it is attached to that
                    // vertex here, and the reversed mate goes on the other vertex.
                    var endVertexForLoop = eu.Orientation == IwOrientationType.SameOrientation ? eVertex_1 : eVertex_2;
                    var startVertexForLoop = ReferenceEquals(endVertexForLoop, eVertex_1) ? eVertex_2 : eVertex_1;
                    var euCurve = protoLoop.UseToUVCurve[eu];
                    var euCopy = eu;

                    var vu1 = eu.Vertexuse;
                    vu1.m_tVertexuseType = IwTopologyType.IwEdgeuse;
                    euCopy.m_tEdgeuseType = IwTopologyType.IwLoopuse;
                    endVertexForLoop.VertexuseList.PostInsert(vu1);

                    constructor.InsertEdgeUse(lu, euCopy);

                    // Mate edgeuse for the opposite faceuse, running along the same edge the other
                    // way.
                    var revVu = new IwVertexuse
                    {
                        m_tVertexuseType = IwTopologyType.IwEdgeuse
                    };
                    var reversedEu = new IwEdgeuse
                    {
                        m_eOrientation = eu.Orientation.Reverse(),
                        m_pVU = revVu
                    };
                    revVu.m_pSorLUorEU = reversedEu;
                    reversedEu.m_tEdgeuseType = IwTopologyType.IwLoopuse;
                    startVertexForLoop.VertexuseList.PostInsert(revVu);
                    constructor.InsertEdgeUse(lu1, reversedEu, true);
                    // Only the use that runs along the edge's own direction gets the uv trim
                    // curve, and it is inserted into the edge's use list before its mate, so each
                    // pair is stored as same-oriented use followed by its mate.
                    if (eu.Orientation == IwOrientationType.SameOrientation)
                    {
                        euCopy.SetUVTrimCurvePointer(euCurve);
                        edge.EdgeuseList.PostInsert(euCopy);
                        edge.EdgeuseList.PostInsert(reversedEu);
                    }
                    else
                    {
                        reversedEu.SetUVTrimCurvePointer(euCurve);
                        edge.EdgeuseList.PostInsert(reversedEu);
                        edge.EdgeuseList.PostInsert(euCopy);
                    }
                }
            }

            // Notifications are copied from the graph surface and its original face to the new
            // surface and face before the face is recorded in the mapping.
            surface.CopyNotification(surfCopy);
            surface.OwningFace?.CopyNotification(face);
            mapping.Add(surface, face);
            return face;
        }

        /// <summary>
        /// Merges pairs of adjacent faces that cover the same region. Each face is checked against
        /// its unmarked neighbours: the pair must share exactly the same vertices and edges, with
        /// binormals agreeing along every edge, and either the graph reports their surfaces
        /// coincident or sample points fall within the faces' topology tolerance. One face of the
        /// pair is deleted after their notifications are merged.
        /// </summary>
        private static void MergeCoincidentFaces(
            this IntersectionGraph ig,
            BrepConstructor constructor,
            TopologyMapping mapping,
            IFaceFilter filter)
        {
            using var _ = new IwBrepEditScoper(constructor.Brep);
            using var marker = IwTopology.GetMarker();
            var faces = new List<IwFace>(constructor.Brep.FacesCount());
            constructor.Brep.GetFaces(faces);

            var uvDomains = new Dictionary<IwFace, IwExtent2d>();
            foreach (var f in faces)
            {
                // Faces with no owning list, or already marked, are skipped; marking f first keeps
                // each pair from being examined twice.
                if (f.List is null || !marker.TryMark(f))
                    continue;
                var mf = mapping.ConstructedFaceToIGSurface[f];

                // Faces whose edgeuses give no uv extent are not merged.
                if (DomainOfIwFace(f) is not { } d0)
                    continue;

                foreach (var n in f.EnumerateAdjacentFaces(false))
                {
                    if (marker.IsMarked(n))
                        continue;
                    var mn = mapping.ConstructedFaceToIGSurface[n];

                    if (DomainOfIwFace(n) is not { } d1)
                        continue;

                    // o0 comes from the graph's surface comparison, or from the tolerant test when
                    // the surfaces are not known to coincide.
                    var coincidentBySurface = ig.AreSurfacesCoincident(mf, mn, out var o0);
                    if (!AreFacesCoincidentTopologically(f, n))
                        continue;
                    if (!coincidentBySurface && !AreFacesCoincidentTolerant(f, d0, n, d1, out o0))
                        continue;
                    // Without a filter f is kept and n is deleted; a filter chooses which face to
                    // keep, given the orientation. When the deleted face is the neighbour it is
                    // marked so the outer loop never visits it.
                    var inner = filter is null ? f : filter.SelectCoincidentFaceToMerge(f, n, o0);
                    var outer = ReferenceEquals(inner, f) ? n : f;
                    if (ReferenceEquals(outer, n))
                        marker.Mark(outer);

                    outer.Surface.MergeNotification(inner.Surface);
                    outer.MergeNotification(inner);

                    constructor.Brep.DeleteFaceAdvanced(outer, true);
                    // Once f itself has been deleted, its remaining neighbours are not examined.
                    if (ReferenceEquals(f, outer))
                        break;
                }
            }

            // uv bounding box of all edgeuse domains on the face's upward faceuse, cached per
            // face; null when no edgeuse gives an extent.
            IwExtent2d? DomainOfIwFace(IwFace face)
            {
                if (uvDomains.TryGetValue(face, out var cached))
                    return cached;
                var builder = default(IwExtent2dBuilder);
                foreach (var lu in face.UpwardFaceuse.EnumerateLoopuses())
                    foreach (var eu in lu.EnumerateEdgeuses())
                        builder.AddExtent(eu.CalculateDomain());
                var domain = builder.ToExtent();
                if (!domain.HasValue)
                    return null;
                uvDomains.Add(face, domain.Value);
                return domain.Value;
            }
        }

        /// <summary>
        /// Faces coincide topologically when their vertex sets and edge sets are identical and,
        /// along each edge, every face1 edgeuse has a positive binormal dot product with at least
        /// one face2 edgeuse. Set equality uses counts plus a union: {a,b,c} and {a,b,d} both have
        /// 3 members, but their union has 4, so they differ.
        /// </summary>
        private static bool AreFacesCoincidentTopologically(IwFace face1, IwFace face2)
        {
            if (ReferenceEquals(face1, face2))
                return false;
            using var _0 = ObjectPool.CheckoutHashSet(32, out var v1,
                face1.EnumerateVertices());
            using var _1 = ObjectPool.CheckoutHashSet(32, out var v2,
                face2.EnumerateVertices());
            if (v1.Count != v2.Count)
                return false;
            v1.UnionWith(v2);
            if (v1.Count != v2.Count)
                return false;

            using var _2 = ObjectPool.CheckoutHashSet(32, out var e1,
                face1.EnumerateEdges());
            using var _3 = ObjectPool.CheckoutHashSet(32, out var e2,
                face2.EnumerateEdges());
            if (e1.Count != e2.Count)
                return false;
            e1.UnionWith(e2);
            if (e1.Count != e2.Count)
                return false;

            foreach (var e in face1.EnumerateEdges())
                foreach (var eu in e.EnumerateEdgeuses()
                             .Where(eu => eu.Faceuse == face1.UpwardFaceuse))
                {
                    // Both binormals are evaluated at the mid parameter of the edge's interval.
                    eu.EvaluateBinormal(e.Interval.Evaluate(0.5), true, out _, out var bin1);
                    if (!e.EnumerateEdgeuses().Where(eu => eu.Faceuse == face2.UpwardFaceuse)
                        .Any(eu2 =>
                        {
                            eu2.EvaluateBinormal(e.Interval.Evaluate(0.5), true, out _, out var bin2);
                            return DoubleCompare.Positive(bin1.Dot(bin2));
                        }))
                        return false;
                }

            return true;
        }

        /// <summary>
        /// faces must be coincident topologically
        /// </summary>
        private static bool AreFacesCoincidentTolerant(
            IwFace face, IwExtent2d domain,
            IwFace otherFace, IwExtent2d otherDomain,
            out IwOrientationType orientation)
        {
            // Largest edge or vertex tolerance found in the face's upward loops, never below
            // 1e-10.
            double GetTopologyTolerance(IwFace face)
            {
                var tolT = 1e-10;
                foreach (var lu in face
                             .UpwardFaceuse.EnumerateLoopuses())
                {
                    foreach (var eu in lu.EnumerateEdgeuses())
                        tolT = Math.Max(tolT, Math.Max(
                            eu.Edge.Tolerance, eu.Vertexuse.Vertex.Tolerance));
                }

                return tolT;
            }

            orientation = IwOrientationType.UnknownOrientation;
            var topologyTolerance = Math.Max(
                GetTopologyTolerance(face),
                GetTopologyTolerance(otherFace));

            // Each face is sampled at the centre of its uv edge extent, and each sample point must
            // lie within the larger topology tolerance of the other surface. The orientation is
            // Same when the normals there have a positive dot product and Opposite otherwise,
            // including zero.
            var uv1 = domain.Mid;

            var uv2 = otherDomain.Mid;
            face.Surface.EvaluateNormal(uv1, true, true,
                out var p1, out var n1);
            otherFace.Surface.EvaluateNormal(uv2, true, true,
                out var p2, out var n2);

            if (SurfaceAnalysis.SurfaceAnalysis.DistanceToPoint(face.Surface, p2) > topologyTolerance)
                return false;
            if (SurfaceAnalysis.SurfaceAnalysis.DistanceToPoint(otherFace.Surface, p1) > topologyTolerance)
                return false;
            orientation = n1.Dot(n2) > 0
                ? IwOrientationType.SameOrientation
                : IwOrientationType.OppositeOrientation;

            return true;
        }

        /// <summary>
        /// Lazily yields the loops of each connected component of the graph edges lying on surface.
        /// quantization starts at the graph tolerance and grows to the largest edge or vertex
        /// tolerance seen, and the surface-wide uv tolerance is derived from it at the domain's
        /// midpoint. As an iterator, it keeps the pooled index map checked out until enumeration
        /// finishes.
        /// </summary>
        private static IEnumerable<List<ProtoLoop>> DetectLoops(
            this IntersectionGraph ig,
            IwSurface surface,
            TopologyMapping mapping,
            bool findOriginalLoops = true)
        {
            // Each vertex gets one graph index through v2i, so edges that share a vertex connect
            // in the undirected graph.
            var graph = new UndirectedGraph<IwVertex, IwEdge>();
            using var _ = ObjectPool.CheckoutDictionary<IwVertex, int>(
                ig.Frame.VerticesCount(), out var v2i);
            var quantization = ig.Tolerance;
            foreach (var e in ig.EdgesOnSurface(surface))
            {
                if (!v2i.TryGetValue(e.StartVertex, out var vi))
                    v2i[e.StartVertex] = vi = graph.AddVertex(e.StartVertex).Value;
                if (!v2i.TryGetValue(e.EndVertex, out var vj))
                    v2i[e.EndVertex] = vj = graph.AddVertex(e.EndVertex).Value;
                graph.AddEdge(vi, vj, 1, e);
                quantization = Math.Max(quantization, e.Tolerance);
                quantization = Math.Max(quantization, e.StartVertex.Tolerance);
                quantization = Math.Max(quantization, e.EndVertex.Tolerance);
            }
            var sUvTol = GetToleranceOfSurfaceParameters(surface, quantization);
            var uvTol = new IwVector2d(sUvTol.Item1, sUvTol.Item2);
            uvTol.Length();
            foreach (var comp in graph.GetConnectivityComponentsEdges())
            {
                using var _4 = ObjectPool.CheckoutList<IwEdge>(comp.Count, out var e, null);
                e.AddRange(comp.Select(ge => ge.Attribute));
                // A component that matches one loop of the owning face is yielded as that single
                // loop; otherwise its loops are traced from uv curves.
                var originalLoop = findOriginalLoops ? FindOriginalLoop(surface, e, mapping) : null;
                if (originalLoop != null)
                    yield return new List<ProtoLoop> { originalLoop };
                else
                    yield return FindLoops(ig, surface,
                        e, mapping, uvTol, quantization);
            }
        }

        /// <summary>
        /// Tries to reuse a loop of the surface's existing face for a component. Each graph edge
        /// must match an original edge whose interval is within 1e-5, with the same closedness and
        /// with endpoints within vertex tolerance, that has a same-oriented edgeuse on that face;
        /// all matched edgeuses must lie in one loopuse. Any failure returns null, and the caller
        /// then traces the component.
        /// </summary>
        private static ProtoLoop FindOriginalLoop(
            IwSurface surface,
            List<IwEdge> igEdges,
            TopologyMapping mapping)
        {
            if (surface.OwningFace is null)
                return null;
            var face = surface.OwningFace;
            using var _ = ObjectPool.CheckoutDictionary<IwEdgeuse, IwEdge>(
                igEdges.Count * 2,
                out var eu2Orig);
            {
                using var _2 = ObjectPool.CheckoutHashSet<IwLoopuse>(capacity: 4, out var loopuses, null);
                using var _3 = ObjectPool.CheckoutList<IwEdgeuse>(capacity: 16, out var us, null);
                foreach (var e in igEdges)
                {
                    us.Clear();
                    foreach (var eo in IGUtils.OriginalEdges(e))
                    {
                        if (eo.GetFirst() is not IwEdge o)
                            continue;
                        if (!ExtentCompare.Equal(o.Interval, e.Interval, 1e-5))
                            continue;
                        if (o.IsClosed() != e.IsClosed())
                            continue;
                        if (!VectorCompare.Equal(e.StartVertex.Point, o.StartVertex.Point, e.StartVertex.Tolerance))
                            continue;
                        if (!VectorCompare.Equal(e.EndVertex.Point, o.EndVertex.Point, e.EndVertex.Tolerance))
                            continue;
                        foreach (var eu in o.EnumerateEdgeuses())
                            if (eu.Face == face &&
                                eu.Faceuse.Orientation == IwOrientationType.SameOrientation)
                                us.Add(eu);
                    }
                    if (us.Count == 0)
                        return null;
                    // A second distinct loopuse means the component spans more than one original
                    // loop, so no single loop can be reused.
                    foreach (var iEu in us)
                    {
                        eu2Orig.Add(iEu, e);
                        loopuses.Add(iEu.Loopuse);
                        if (loopuses.Count != 1)
                            return null;
                    }
                }
            
                var pLoop = new ProtoLoop
                {
                    OriginalLoop = loopuses.First()
                };
                // The type comes from the loopuse orientation rather than from an area, so
                // PolygonArea stays null.
                pLoop.Type = pLoop.OriginalLoop.Orientation == IwOrientationType.SameOrientation
                    ? ProtoLoop.EType.CounterClockwise
                    : ProtoLoop.EType.Clockwise;
                // Every edgeuse of the chosen loopuse must have been matched above, since eu2Orig
                // is read with the indexer.
                foreach (var eu in pLoop.OriginalLoop.EnumerateEdgeuses())
                {
                    var oDir = eu.Orientation;
                    var s = oDir == IwOrientationType.SameOrientation;
                    var e = eu2Orig[eu];
                    var ie = eu.Edge;
                    // Tangents of the graph edge and the original edge at 0.5 are compared; a
                    // negative dot product means they run opposite ways, so the orientation and
                    // the start vertex are swapped to follow the graph edge.
                    var be = IGUtils.Evaluate1st(e, 0.5).Item2;
                    var bi = IGUtils.Evaluate1st(ie, 0.5).Item2;
                    var reversed = be.Dot(bi) < 0;
                    if (reversed)
                    {
                        s = !s;
                        oDir = oDir.Reverse();
                    }
                    var vertex = s ? e.StartVertex : e.EndVertex;
                    var edge = mapping.ForwardEdgeMapping[e];
                    var vertex2 = mapping.ForwardVertexMapping[vertex];

                    // The original uv trim curve is reused only when directions agree; otherwise,
                    // or when there is none, a new one is created from the edgeuse for this
                    // surface.
                    var pCurve = reversed
                        ? null
                        : eu.UVTrimCurve?.Copy();
                    if (pCurve == null)
                        eu.CreateUVTrimCurve(out var _, out pCurve, surface);
                    var newEu = pLoop.CreateEdgeuse(edge, vertex2, pCurve, oDir);
                    pLoop.Edgeuses.Add(newEu);
                }

                return pLoop;
            }
        }

        /// <summary>
        /// Traces every loop of one component. The pseudo-loop holds both directed uses of every uv
        /// curve plus connectors at singular points; starting from any unused use,
        /// SelectNextEdgeuse is followed until the start comes round again, so each use lands in
        /// exactly one trace. Traces that fail IsValid or have zero area are dropped, with their
        /// uses still consumed, and a revisited use or a dead end throws.
        /// </summary>
        private static List<ProtoLoop> FindLoops(
            this IntersectionGraph ig,
            IwSurface surface,
            List<IwEdge> igEdges,
            TopologyMapping mapping,
            IwVector2d uvTol,
            double distTol)
        {
            var pseudoLoop = CreatePseudoLoop(ig, surface, igEdges, mapping, uvTol);
            var loops = new List<ProtoLoop>();
            using var _ = ObjectPool.CheckoutHashSet<IwEdgeuse>(pseudoLoop.UseToEdge.Count, out var remainedUses, null);
            remainedUses.UnionWith(pseudoLoop.UseToEdge.Keys);
            while (remainedUses.Count > 0)
            {
                var start = remainedUses.First();
                var current = start;
                var loop = new ProtoLoop();
                pseudoLoop.ShareMappingWith(loop);
                do
                {
                    if (!remainedUses.Remove(current))
                        throw new Exception("Loop detection goes wrong way (tried to use already visited edgeuse)");
                
                    loop.Edgeuses.Add(current);
                    if (SelectNextEdgeuse(current, pseudoLoop, surface, mapping, distTol) is not { } next)
                        throw new Exception("Loop detection cannot find next edgeuse");
                    current = next;
                } while (!ReferenceEquals(current, start));
                
                if (!loop.IsValid(mapping))
                    continue;
                loop.CalculateType();
                if (loop.Type != ProtoLoop.EType.Unknown)
                    loops.Add(loop);
            }

            return loops;
        }

        /// <summary>
        /// Finds the edgeuse that continues current. Its end vertex comes from the edge's endpoints
        /// and orientation (for a connector, from its own vertex), its uv end point is clamped into
        /// the natural domain, and the candidates are the uses starting at that vertex, the reverse
        /// of current among them. When several remain, SelectBestEdgeuse decides.
        /// </summary>
        private static IwEdgeuse SelectNextEdgeuse(
            IwEdgeuse current,
            ProtoLoop pseudoLoop,
            IwSurface surface,
            TopologyMapping mapping,
            double distTol)
        {
            var currentEdge = pseudoLoop.UseToEdge[current];
            IwVertex vertex;
            if (currentEdge is not null)
            {
                var (mcv, mcvOpposite) = mapping.ConstructedEdgeToVertices[currentEdge];
                vertex = current.Orientation == IwOrientationType.SameOrientation ? mcvOpposite : mcv;
            }
            else
                vertex = pseudoLoop.UseToVertex[current.Vertexuse];

            var currentCurve = pseudoLoop.UseToUVCurve[current];
            var lastUV = current.Orientation == IwOrientationType.SameOrientation
                ? currentCurve.EndPoint
                : currentCurve.StartPoint;
            var nld = surface.NaturalUVDomain;
            var newLastUv = new IwVector2d(lastUV);
            lastUV = (IwVector3d)nld.ClampPoint2d(newLastUv);
            // Singularity is tested at the clamped end point; it widens the candidate filter below
            // and changes where the uv tolerance is measured.
            var isSingularity = surface.IsSingularity(new IwVector2d(lastUV), distTol, out var _);
            var sUvTol = GetToleranceOfSurfaceParameters(surface, new IwVector2d(lastUV), distTol, isSingularity);
            var uvTol = new IwVector2d(sUvTol.Item1, sUvTol.Item2);
            var remainedPossibles = pseudoLoop.VertexToUses[vertex];
            using var _ = ObjectPool.CheckoutList<IwEdgeuse>(remainedPossibles.Count, out var nextPossibles, null);
            // At a seam vertex or a singular point one vertex maps to several uv points, so
            // candidates must also start at the same uv point within the local tolerance; on a
            // surface periodic in u, arriving on the u-max side of a seam continues only with uses
            // that start on that side.
            var vuIsSeamVertex = IGUtils.IsSeamVertexOfSurface(mapping.BackwardVertexMapping[vertex], surface, true);

            for (int i = 0; i < remainedPossibles.Count; i++)
            {
                var vu = remainedPossibles[i];
                if (vuIsSeamVertex || isSingularity)
                {
                    // if we are at the seam vertex, we take points in iso curve neighbourhood.
                    // we have to be sure we get the closest loop.
                    var uvCurve = pseudoLoop.UseToUVCurve[
                        vu.Edgeuse // the SV must be an ending vtx of the considered edgeuse
                    ];
                    var cUV = vu.Edgeuse.Orientation == IwOrientationType.SameOrientation
                        ? uvCurve.StartPoint
                        : uvCurve.EndPoint;
                    nld = surface.NaturalUVDomain;
                    newLastUv = new IwVector2d(cUV);
                    cUV = (IwVector3d)nld.ClampPoint2d(newLastUv);
                    if (!lastUV.UVEqual(cUV, uvTol))
                        continue;
                }
                nextPossibles.Add(vu.Edgeuse);
            }

            // With no candidate, null is returned, and FindLoops turns that into an exception.
            if (nextPossibles.Count == 0)
                return null;
            if (nextPossibles.Count == 1)
                return nextPossibles[0];

            return SelectBestEdgeuse(pseudoLoop, current, lastUV, nextPossibles, surface, vertex.Tolerance);
        }

        /// <summary>
        /// Picks one candidate by a running comparison in which each new candidate challenges the
        /// current choice. A choice that merely reverses current is replaced outright, a challenger
        /// that reverses current is ignored, and otherwise tangents stepped off the vertex are
        /// compared by angle.
        /// </summary>
        private static IwEdgeuse SelectBestEdgeuse(
            ProtoLoop pseudoLoop,
            IwEdgeuse current,
            IwVector3d currentUV,
            List<IwEdgeuse> nextPossibleEdgeuses,
            IwSurface surface,
            double tol3d)
        {
            // Tangent frame at the uv end point of the current use.
            var (_, normal, binormal) = GetSurfaceOrtho(surface, new IwVector2d(currentUV));

            #region Find outer edgeuse

            var currentProj = new EdgeuseHelper3d(
                normal, binormal,
                pseudoLoop, current, true, tol3d);
            // Axis about which the unsigned angles between stepped-off tangents are measured.
            var n = normal.CrossProduct(binormal);
            var isCurrentLine = currentProj.Edge is null || CurveAnalysis.CurveAnalysis.IsLine(currentProj.Edge.Curve);

            if (nextPossibleEdgeuses.Count == 0)
                return null;

            // sorted indexes the next challenger; the first candidate is the initial choice.
            var sorted = 1;
            var longestProj = new EdgeuseHelper3d(
                normal, binormal,
                pseudoLoop, nextPossibleEdgeuses[0], false, tol3d);
            while (sorted < nextPossibleEdgeuses.Count)
            {
                var prevEdgeProj = new EdgeuseHelper3d(
                    normal, binormal,
                    pseudoLoop, nextPossibleEdgeuses[sorted], false, tol3d);
                // Select the most backward
                if (longestProj.IsBackwardTo(currentProj))
                    longestProj = prevEdgeProj;
                // else compare the tangents
                else if (!prevEdgeProj.IsBackwardTo(currentProj))
                {
                    double? currentEdgeT = null, longestEdgeT = null, prevEdgeT = null;
                    var isLongestEdgeLine = longestProj.Edge is null || CurveAnalysis.CurveAnalysis.IsLine(longestProj.Edge.Curve);
                    var isPrevEdgeLine = prevEdgeProj.Edge is null || CurveAnalysis.CurveAnalysis.IsLine(prevEdgeProj.Edge.Curve);
                    // Step sizes double from 1 to 2048, twelve tries, until the angles can be told
                    // apart: each must be more than 0.5 degree from both 0 and 360, and the two
                    // must differ by more than 0.5 degree, with straight curves exempt because
                    // stepping further cannot change a line's tangent. At 2048 the decision is
                    // forced, and each EvaluateStepOff call returns the parameter to continue
                    // from.
                    for (int i = 1; i <= 2048; i *= 2)
                    {
                        var (n0, tCurrent) = currentProj.EvaluateStepOff(currentEdgeT, normal, binormal, i);
                        currentEdgeT = n0;
                        var (n1, tLongest) = longestProj.EvaluateStepOff(longestEdgeT, normal, binormal, i);
                        longestEdgeT = n1;
                        var (n2, tPrev) = prevEdgeProj.EvaluateStepOff(prevEdgeT, normal, binormal, i);
                        prevEdgeT = n2;

                        var a1 = VectorAngleUtils.GetUnsignedAngleDegreesTo(tCurrent, tLongest, n);
                        var a2 = VectorAngleUtils.GetUnsignedAngleDegreesTo(tCurrent, tPrev, n);

                        if (i == 2048 ||
                            (!DoubleCompare.Zero(a1, 5e-1) && !DoubleCompare.Equal(a1, 360, 5e-1) ||
                             isCurrentLine && isLongestEdgeLine) &&
                            (!DoubleCompare.Zero(a2, 5e-1) && !DoubleCompare.Equal(a2, 360, 5e-1) ||
                             isCurrentLine && isPrevEdgeLine) &&
                            (!DoubleCompare.Equal(a1, a2, 5e-1) || isLongestEdgeLine && isPrevEdgeLine))
                        {
                            // The candidate with the larger unsigned angle from the current
                            // tangent about the surface normal is the one kept.
                            if (a1 < a2)
                                longestProj = prevEdgeProj;
                            break;
                        }
                    }
                }

                sorted++;
            }
            #endregion

            return longestProj.Edgeuse;
        }

        /// <summary>
        /// Returns the surface point and the two unit first-derivative vectors at uv. A zero vector
        /// is re-evaluated at the same u with v at the domain middle (for the second vector, at the
        /// same v with u at the middle), and NotSupportedException is thrown if it is still zero.
        /// </summary>
        private static (IwVector3d Position, IwVector3d Normal, IwVector3d Binormal) GetSurfaceOrtho(
            this IwSurface surface, IwVector2d uv)
        {
            surface.Evaluate1stDerivatives(uv, true, true, out var position, out var normal, out var binormal);
            if (VectorCompare.Equal(normal, IwVector3d.Zero, 1e-5))
            {
                var uv1 = new IwVector2d(uv.x, surface.NaturalUVDomain.Mid.y);
                surface.Evaluate1stDerivatives(uv1, true, true, out _, out normal, out _);
                if (VectorCompare.Equal(normal, IwVector3d.Zero, 1e-5))
                    throw new NotSupportedException();
            }
            if (VectorCompare.Equal(binormal, IwVector3d.Zero, 1e-5))
            {
                var uv1 = new IwVector2d(surface.NaturalUVDomain.Mid.x, uv.y);
                surface.Evaluate1stDerivatives(uv1, true, true, out _, out _, out binormal);
                if (VectorCompare.Equal(binormal, IwVector3d.Zero, 1e-5))
                    throw new NotSupportedException();
            }

            normal.Unitize();
            binormal.Unitize();

            return (position, normal, binormal);
        }

        /// <summary>
        /// Each coordinate is compared with its own tolerance, so u and v can have different
        /// tolerances.
        /// </summary>
        private static bool UVEqual(this IwVector2d v1, IwVector2d v2, IwVector2d uvTol)
        {
            if (!DoubleCompare.Equal(v1.x, v2.x, uvTol.x))
                return false;
            if (!DoubleCompare.Equal(v1.y, v2.y, uvTol.y))
                return false;
            return true;
        }

        private static bool UVEqual(this IwVector3d v1, IwVector3d v2, IwVector2d uvTol) =>
            UVEqual(new IwVector2d(v1), new IwVector2d(v2), uvTol);

        private partial struct EdgeuseHelper3d
        {
            public IwEdgeuse Edgeuse;
            public IwEdge Edge;

            public double ParamTolerance;

            public bool Sense;

            public IwVector3d? SingularDirection;

            /// <summary>
            /// Two uses are backward to each other when they run along the same edge in opposite
            /// directions, such as a use and its own reverse at a vertex.
            /// </summary>
            public bool IsBackwardTo(in EdgeuseHelper3d other) =>
                ReferenceEquals(Edge, other.Edge) && Edgeuse.Orientation != other.Edgeuse.Orientation;
        }

        /// <summary>
        /// Builds every traversable use for one component: for each graph edge that has at least
        /// one uv curve, a SameOrientation use starting at its start vertex and an
        /// OppositeOrientation use starting at its end vertex. Curve ends that land on a singular
        /// point are gathered per singular direction and vertex, and consecutive distinct uv points
        /// are joined by connector segments so a trace can move along the degenerate boundary.
        /// </summary>
        private static unsafe ProtoLoop CreatePseudoLoop(
            this IntersectionGraph ig,
            IwSurface surface,
            List<IwEdge> igEdges,
            TopologyMapping mapping,
            IwVector2d uvTol)
        {
            var pLoop = new ProtoLoop();
            // Singular parameter direction, then vertex, then the distinct uv points found there.
            var v2i = new Dictionary<IwSrfParamType, Dictionary<IwVertex, List<IwVector2d>>>();
            Span<bool> atStartValues = stackalloc bool[] { true, false };

            foreach (var e in igEdges)
            {
                var ce = mapping.ForwardEdgeMapping[e];
                using var _ = ObjectPool.CheckoutList<IwCurve>(capacity: 2, out var uvCurves, null);
                CreateUVTrimCurves(surface, e, uvTol, uvCurves);
                if (uvCurves.Count == 0)
                    continue;
                var siv = mapping.ForwardVertexMapping[e.StartVertex];
                var eiv = mapping.ForwardVertexMapping[e.EndVertex];
                foreach (var uvCurve in uvCurves)
                {
                    pLoop.CreateEdgeuse(ce, siv, uvCurve,
                        IwOrientationType.SameOrientation);
                    pLoop.CreateEdgeuse(ce, eiv, uvCurve,
                        IwOrientationType.OppositeOrientation);
                    foreach (var atStart in atStartValues)
                    {
                        var bp = new IwVector2d(atStart ? uvCurve.StartPoint : uvCurve.EndPoint);
                        bp = surface.NaturalUVDomain.ClampPoint2d(bp);
                        if (surface.IsSingularity(bp, ig.Tolerance, out var speType))
                        {
                            if (!v2i.TryGetValue(speType, out var v2I))
                            {
                                v2I = new Dictionary<IwVertex, List<IwVector2d>>();
                                v2i.Add(speType, v2I);
                            }
                            var pt = atStart ? siv : eiv;
                            if (!v2I.TryGetValue(pt, out var lip))
                            {
                                lip = new List<IwVector2d>();
                                v2I.Add(pt, lip);
                            }
                            // The linear search keeps one point per tolerance cell: a point within
                            // uvTol of a stored point in both coordinates counts as the same
                            // point.
                            int tmpPos = -1;
                            for (int i = 0; i < lip.Count; i++)
                            {
                                if (!lip[i].UVEqual(bp, uvTol))
                                    continue;
                                tmpPos = i;
                                break;
                            }
                            if (tmpPos < 0)
                                lip.Add(bp);
                        }
                    }
                }
            }

            foreach (var (key, val) in v2i)
            {
                // Points are ordered along u, or along v for VDirection singularities.
                int coordCmpIdx = key == IwSrfParamType.VDirection ? 1 : 0;

                foreach (var (sp,lip) in val)
                {
                    // A vertex with a single uv point at the singularity needs no connector.
                    if (lip.Count < 2)
                        continue;
                    lip.Sort((uv1, uv2) => uv1[coordCmpIdx].CompareTo(uv2[coordCmpIdx]));
                    // Each neighbouring pair becomes a straight uv segment with two connector uses
                    // at the vertex, one in each direction; uv points (0.1, 1), (0.7, 1) and (0.4,
                    // 1) sorted by u give the segments 0.1 to 0.4 and 0.4 to 0.7.
                    for (int i = 0; i < lip.Count - 1; ++i)
                    {
                        var luv = lip[i];
                        var ruv = lip[i + 1];
                        var crv = IwCurve.CreateLineSegment(
                            2, true, (IwVector3d)luv, (IwVector3d)ruv);
                        pLoop.CreateEdgeuse(null, sp, crv, IwOrientationType.SameOrientation);
                        pLoop.CreateEdgeuse(null, sp, crv, IwOrientationType.OppositeOrientation);
                    }

                }
            }

            return pLoop;
        }

        /// <summary>
        /// Fills uvCurves with the edge's uv images on surface. Existing trim curves are preferred,
        /// capped at two for a seam edge and one otherwise. Failing that, an analytic conversion is
        /// tried, then DropCurve with a series of tolerance multipliers, each tried on the curve
        /// and then on its reversed parameterization.
        /// </summary>
        private static unsafe void CreateUVTrimCurves(
            IwSurface surface, IwEdge igEdge,
            IwVector2d uvTol,
            List<IwCurve> uvCurves)
        {
            foreach (var crv in igEdge.EnumerateOriginalUVTrimCurves(surface))
                uvCurves.Add(crv.Copy());
            if (uvCurves.Count != 0)
            {
                if (igEdge.IsSeamFor(surface))
                {
                    if (uvCurves.Count > 2)
                        uvCurves.RemoveRange(2, uvCurves.Count - 2);
                }
                else if (uvCurves.Count > 1)
                    uvCurves.RemoveRange(1, uvCurves.Count - 1);

                return;
            }

            /* this DropCurve approach does not guarantee that 
             * the domains of the output 2-d uv curves do not exceed the domain in 3-d */
            if (surface.ToAnalyticUVCurvesFast(
                    surface.NaturalUVDomain,
                    igEdge.Curve,
                    igEdge.Interval,
                    igEdge.Tolerance,
                    uvCurves))
                return;

            var tmpDom = new IwExtent1d();
            // Tighter tolerances are tried first, then looser ones: for an edge tolerance of 1e-6
            // the tries run 1e-6, 5e-7, 2e-7, 1e-8, then 1e-5 up to 1e-2.
            var toleranceMultipliers = new[] { 1d, .5, .2, .01, 10d, 25d, 100d, 1000d, 10000d };
            foreach (var multiplier in toleranceMultipliers)
            {
                surface.DropCurve(surface.NaturalUVDomain, igEdge.Curve,
                    igEdge.Interval, igEdge.Tolerance * multiplier,
                    out _, out _, uvCurves);
                if (uvCurves.Count != 0)
                    break;
                {
                    var c = (IwCurve)igEdge.Curve.Copy();
                    c.ReverseParameterization(igEdge.Interval, ref tmpDom);
                    surface.DropCurve(surface.NaturalUVDomain,
                        c, tmpDom, igEdge.Tolerance * multiplier,
                        out _, out _, uvCurves);
                    if (uvCurves.Count == 0)
                        continue;
                    {
                        // When only the reversed curve dropped, the results are reversed back so
                        // they run in the edge's own direction.
                        for (int i = 0; i < uvCurves.Count; i++)
                            uvCurves[i].ReverseParameterization(tmpDom, ref tmpDom);
                        break;
                    }
                }
            }

            // Dropped curves whose midpoint lies outside the natural uv domain by more than uvTol
            // are discarded; this filter applies only to DropCurve results, as the earlier paths
            // return first.
            uvCurves.RemoveAll(c =>
            {
                var result = new IwVector2d(c.EvaluatePoint(c.NaturalInterval.Mid));
                return !surface.NaturalUVDomain.ContainsPoint2d(
                    result, uvTol.x, uvTol.y);
            });
        }

        private static (double, double) GetToleranceOfSurfaceParameters(IwSurface surface, double tol3d) =>
            GetToleranceOfSurfaceParameters(surface, surface.NaturalUVDomain.Mid, tol3d, false);

        /// <summary>
        /// Converts a 3d tolerance into per-direction uv tolerances at uv. At a singular point the
        /// tolerances are measured at the domain centre instead; each is floored at 1e-5, and
        /// (1e-5, 1e-5) is returned when none can be computed.
        /// </summary>
        private static (double, double) GetToleranceOfSurfaceParameters(
            IwSurface surface, in IwVector2d uv, double tol3d,
            bool? isSingularity)
        {
            if (!isSingularity.HasValue)
                isSingularity = surface.IsSingularity(uv, tol3d, out _);
            var res = SurfaceAnalysis.SurfaceAnalysis.GetUVTolerancesAtPoint(surface, isSingularity.Value ? surface.NaturalUVDomain.Mid : uv, tol3d);
            if (res is not { } tolerances)
                return (1e-5, 1e-5);
            var uvTolU = Math.Max(tolerances.Item1, 1e-5);
            var uvTolV = Math.Max(tolerances.Item2, 1e-5);
            return (uvTolU, uvTolV);
        }

        /// <summary>
        /// Reorders each edge's use list radially. Each SameOrientation use is paired with the
        /// OppositeOrientation use on its faceuse's mate, the pairs after the first are sorted
        /// around the first pair as seed, and the list is rebuilt as use, mate, use, mate. With two
        /// pairs or fewer the order is kept, since only one pair follows the seed.
        /// </summary>
        private static void SortEdgeuses(IwBrep brep)
        {
            var edgeuseDataByEdgeuse = new List<EdgeuseData>(16);
            var mateEdgeuses = new List<IwEdgeuse>(8);
            foreach (var edge in brep.EnumerateEdges())
            {
                edgeuseDataByEdgeuse.Clear();
                mateEdgeuses.Clear();
                foreach (var eu in edge.EnumerateEdgeuses())
                    if (eu.Orientation == IwOrientationType.OppositeOrientation)
                        mateEdgeuses.Add(eu);
                foreach (var eu in edge.EnumerateEdgeuses())
                {
                    if (eu.Orientation != IwOrientationType.SameOrientation)
                        continue;
                    var face = eu.Faceuse;
                    var mate = face.m_pFUMate;
                    IwEdgeuse mateEdgeuse = null;
                    for (int i = 0; i < mateEdgeuses.Count; i++)
                    {
                        if (ReferenceEquals(mateEdgeuses[i].Faceuse, mate))
                        {
                            mateEdgeuse = mateEdgeuses[i];
                            break;
                        }
                    }
                    edgeuseDataByEdgeuse.Add(new EdgeuseData(face.Face, eu, mateEdgeuse));
                }

                if (edgeuseDataByEdgeuse.Count > 2)
                    edgeuseDataByEdgeuse.Sort(1, edgeuseDataByEdgeuse.Count - 1, new EdgeuseDataComparer(edgeuseDataByEdgeuse[0]));
                edge.EdgeuseList.RemoveAll();
                foreach (var data in edgeuseDataByEdgeuse)
                {
                    edge.EdgeuseList.PostInsert(data.Edgeuse);
                    edge.EdgeuseList.PostInsert(data.Mate);
                }
            }
        }

        /// <summary>
        /// Mate stays null when no opposite use lies on the mate faceuse.
        /// </summary>
        private struct EdgeuseData
        {
            public IwFace Face;
            public IwEdgeuse Edgeuse;
            public IwEdgeuse Mate;

            public EdgeuseData(IwFace face, IwEdgeuse edgeuse, IwEdgeuse mate)
            {
                Face = face;
                Edgeuse = edgeuse;
                Mate = mate;
            }
        }

        private struct EdgeuseDataComparer : IComparer<EdgeuseData>
        {
            private EdgeuseData _seed;

            public EdgeuseDataComparer(EdgeuseData seed) => _seed = seed;

            /// <summary>
            /// Compares first at normalized parameter 0.5, then at i/11 for i from 1 to 9 (0.0909
            /// up to 0.818), and returns the first non-zero result; a tie at all ten points
            /// compares equal.
            /// </summary>
            public int Compare(EdgeuseData eu1, EdgeuseData eu2)
            {
                for (int i = 0; i < 10; i++)
                {
                    var t = i == 0 ? 0.5 : i / 11.0;
                    var cmp = CompareAtParam(eu1, eu2, t);
                    if (cmp != 0)
                        return cmp;
                }

                return 0;
            }

            /// <summary>
            /// eu1 is classified against the sector from the seed to eu2 and, only when that is
            /// inconclusive, eu2 against the sector from the seed to eu1, with the signs reversed.
            /// </summary>
            private int CompareAtParam(EdgeuseData eu1, EdgeuseData eu2, double normalizedParam)
            {
                // x_i is inside  x_refx_j ccw       ==> j is less than i
                // x_i is outside x_refx_j ccw       ==> i is less than j
                // x_i is coincident with x_refx_j   ==> i is equal to j
                var cl = BrepConstructor.RadialSectorClassify(normalizedParam, _seed.Edgeuse, eu1.Edgeuse, eu2.Edgeuse);
                if (cl is BrepConstructor.ERadialSectorClassification.IsInside)
                    return -1;
                if (cl is BrepConstructor.ERadialSectorClassification.IsCoincidentWithSectorStart)
                    return -1;
                if (cl is BrepConstructor.ERadialSectorClassification.IsOutside)
                    return 1;
                if (cl is BrepConstructor.ERadialSectorClassification.IsCoincidentWithRadial)
                    return 0;
                cl = BrepConstructor.RadialSectorClassify(normalizedParam, _seed.Edgeuse, eu2.Edgeuse, eu1.Edgeuse);
                if (cl is BrepConstructor.ERadialSectorClassification.IsInside)// inside
                    return 1;
                if (cl is BrepConstructor.ERadialSectorClassification.IsCoincidentWithSectorStart)// coincident start
                    return 1;
                if (cl is BrepConstructor.ERadialSectorClassification.IsOutside)// outside
                    return -1;
                return 0;
            }
        }
    }
}
