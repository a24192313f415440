/*
 * Converts a polygonal brep into a brep by describing its shells, faces, loops and edges as info
 * records and passing them to ExternalToBrepTranslation with the poly brep's tolerance. Closed
 * shells get a void flag and a nesting graph, while open shells are built unnested. Only closed
 * shells not nested in another shell are added at top level; nested ones are reached recursively
 * as voids of their container. One edge cache is shared across the whole translation, so an edge
 * met from both sides becomes a single edge record used with opposite orientations.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using OblaVio.BrepAnalysis;
using OblaVio.Creation;
using OblaVio.Attributes;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;
using Teltazo.SolidsSharp.Surface;

namespace OblaVio.BrepTranslation
{
    public static class PolyToBrepTranslation
    {
        /// <summary>
        /// Returns null when no shell info can be built; otherwise the new brep receives the poly
        /// brep's notification through CopyNotification.
        /// </summary>
        public static IwBrep? TranslateToBrep(this IwPolyBrep polyBrep)
        {
            // A single cache for the whole translation, so an edge shared by two faces or shells
            // is created only once.
            var edgeInfoCache = new EdgeInfoCache<IwPolyEdge, IwPolyVertex>();
            var shells = GetShells(polyBrep, edgeInfoCache);
            if (shells == null || !shells.Any())
                return null;
            var resBrep = ExternalToBrepTranslation.TranslateGivenTolNoCleanup(shells, polyBrep.Tolerance);
            polyBrep.CopyNotification(resBrep);
            return resBrep;
        }

        /// <summary>
        /// The index stored in the attributes on each face is used to identify the faces. And the index of each returned face
        /// is always in the same order as in the input list.
        /// </summary>
        public static (IwBrep?, List<int>) TranslateWithFaceIdentification(this IwPolyBrep polyBrep, List<int> faceIndicesIn )
        {
            // faceIndicesIn holds indices into GetPolyFaces. Each listed face is tagged with its
            // own index so that the value can be read back from whichever result face it turns
            // into.
            var polyFaces = polyBrep.GetPolyFaces();
            for (int i = 0; i < faceIndicesIn.Count; i++)
                polyFaces[faceIndicesIn[i]].AddIntAttribute(AttributeIds.OpTranslateIdAttrId, faceIndicesIn[i]);
            var brep = polyBrep.TranslateToBrep();
            // The temporary tags are stripped from the poly faces right after translation, so the
            // input keeps no trace of them.
            for (int i = 0; i < faceIndicesIn.Count; i++)
                IwTaggedAttribute.RemoveAll(polyFaces[faceIndicesIn[i]], AttributeIds.OpTranslateIdAttrId);
            var breps = brep.GetFaces();
            var indexMapping = new Dictionary<int, int>();
            // Builds a map from tag value to result face position, skipping faces whose attribute
            // value is negative.
            for (int i = 0; i < breps.Count; i++)
            {
                var idx = breps[i].IntFromAttribute(AttributeIds.OpTranslateIdAttrId);
                if (idx >= 0)
                    indexMapping[idx] = i;
            }
            // Throws when the number of distinct tags found differs from the input count. For
            // example, input [3, 3] can yield at most one key, so the check fails.
            if (indexMapping.Count != faceIndicesIn.Count)
                IwAssert.Throw(IwThrowExceptions.UnhandledCase);
            // For example, input [3, 7] with tag 7 on result face 0 and tag 3 on result face 2
            // gives [2, 0].
            var faceIndicesOut = faceIndicesIn.Select(i => indexMapping[i]).ToList();
            foreach (var FaceToCleanUp in breps)
                IwTaggedAttribute.RemoveAll(FaceToCleanUp, AttributeIds.OpTranslateIdAttrId);
            return (brep, faceIndicesOut);
        }

        /// <summary>
        /// Builds the top-level shell infos, leaving out shells whose faces fail to translate.
        /// </summary>
        private static List<ShellInfo> GetShells(IwPolyBrep polyBrep, EdgeInfoCache<IwPolyEdge, IwPolyVertex> cache)
        {
            var polyShells = polyBrep.GetPolyShells();
            var polyShellToIsVoid = new Dictionary<IwPolyShell, bool>();
            var nestingGraph = new Dictionary<IwPolyShell, HashSet<IwPolyShell>>();
            var polyShellToInfo = new Dictionary<IwPolyShell, ShellInfo>();
            // For the case where there is a single shell in the input, treat it as a solid, never as a void.
            if (polyShells.Count == 1)
            {
                var shell = polyShells[0];
                polyShellToIsVoid[shell] = false;
                // Closedness comes from IsClosed, and the nesting graph is empty, so this shell
                // carries no voids.
                var singleShell = GetShell(polyShells[0], PolyTopologyAnalysis.IsClosed(polyShells[0]),
                    polyShellToIsVoid, nestingGraph, polyShellToInfo, cache);
                if (!singleShell.HasValue)
                    return new List<ShellInfo>();
                return new List<ShellInfo>() { singleShell.Value };
            }

            var closed = new List<IwPolyShell>();
            var open = new List<IwPolyShell>();
            foreach (var pshell in polyShells)
            {
                if (PolyTopologyAnalysis.IsClosed(pshell))
                {
                    closed.Add(pshell);
                    // Only closed shells get a void flag; open shells are absent from the map and
                    // default to non-void in GetShell.
                    polyShellToIsVoid[pshell] = PolyTopologyAnalysis.BoundsVoidRegion(pshell);
                }
                else
                    open.Add(pshell);
            }
            // Relates non-void closed shells to void closed shells; its value sets list the shells
            // nested inside each key.
            nestingGraph = PolyTopologyAnalysis.GetNestingGraph(closed.Where(s => !polyShellToIsVoid[s]),
                closed.Where(s => polyShellToIsVoid[s]));
            // Open shells are always passed as not closed and never nested.
            var res = open.Select(ps => GetShell(ps, false, polyShellToIsVoid, nestingGraph, polyShellToInfo, cache))
                .Where(s => s.HasValue).Select(s => s.Value).ToList();
            // Add closed shells that are not nested inside another shell.
            var voids = closed.Where(ps => !nestingGraph.Any(kv => kv.Value.Contains(ps)));
            // Shells listed inside another shell are skipped here because GetShell attaches them
            // as voids of their container.
            res.AddRange(voids.Select(ps => GetShell(ps, true, polyShellToIsVoid, nestingGraph, polyShellToInfo, cache))
                .Where(s => s.HasValue).Select(s => s.Value));
            return res;

        }

        /// <summary>
        /// Memoized through polyShellToInfo, so a shell reached both directly and through nesting
        /// is built once. Returns null if any of its faces fails.
        /// </summary>
        private static ShellInfo? GetShell(IwPolyShell polyShell, bool closed,
            Dictionary<IwPolyShell, bool> polyShellToIsVoid /* true == void */,
            Dictionary<IwPolyShell, HashSet<IwPolyShell>> nestingGraph,
            Dictionary<IwPolyShell, ShellInfo> polyShellToInfo,
            EdgeInfoCache<IwPolyEdge, IwPolyVertex> cache)
        {
            if (polyShellToInfo.TryGetValue(polyShell, out var info2))
                return info2;

            var faceInfos = new List<FaceInfo>();
            foreach (var face in polyShell.GetPolyFaces())
            {
                var fc = GetFace(face, cache);
                // A single face without loops fails the whole shell.
                if (!fc.HasValue)
                    return null;
                faceInfos.Add(fc.Value);
            }

            var voids = new List<ShellInfo>();
            if (nestingGraph.TryGetValue(polyShell, out var inner))
            {
                voids = inner.Select(ps => GetShell(ps, true, polyShellToIsVoid, nestingGraph, polyShellToInfo, cache))
                    .Where(s => s.HasValue).Select(s => s.Value).ToList();
            }

            if (!polyShellToIsVoid.TryGetValue(polyShell, out var isVoid))
                isVoid = false;

            // Reads only edge infos already cached by the GetFace calls above, so faces must be
            // built first; a vertex whose first edge is not cached in either direction gets no aux
            // info.
            var vertexInfos = new List<VertexAuxInfo>();
            foreach (var polyVertex in polyShell.EnumerateVertices())
            {
                var edgeInfo = polyVertex.EnumeratePolyEdges().FirstOrDefault();
                var info = cache.GetStraightEdgeInfo(edgeInfo.StartVertex, edgeInfo.EndVertex);
                if (info == null)
                    info = cache.GetStraightEdgeInfo(edgeInfo.EndVertex, edgeInfo.StartVertex);

                if (info != null)
                    vertexInfos.Add(new VertexAuxInfo(info, polyVertex.Point, polyVertex));
            }

            var resInfo = new ShellInfo(faceInfos, closed, isVoid, voids, vertexInfos);
            polyShellToInfo[polyShell] = resInfo;
            return resInfo;
        }
        /// <summary>
        /// Returns null for a face with no loops. The first loop is taken as outer and the rest as
        /// inner.
        /// </summary>
        private static FaceInfo? GetFace(IwPolyFace polyFace, EdgeInfoCache<IwPolyEdge, IwPolyVertex> cache)
        {
            var loops = polyFace.GetPolyLoops();
            if (!loops.Any())
                return null;
            var outerLoop = GetLoop(loops[0], cache);
            List<LoopInfo> innerLoops = new List<LoopInfo>();
            for (int i = 1; i < loops.Count; i++)
                innerLoops.Add(GetLoop(loops[i], cache));
            var normal = polyFace.GetNormal();
            var iwPlane = polyFace.GetPoint();
            // Builds a plane from the face's point and normal, sampled at the outer loop's points
            // in traversal order.
            var surface = SurfaceCreation.CreatePlaneWithSamples(in iwPlane, in normal,
                outerLoop.GetLoopPoints());
            return new FaceInfo(IwOrientationType.SameOrientation, surface, in outerLoop,
                innerLoops, polyFace);
        }

        /// <summary>
        /// Takes each edge's start vertex and joins consecutive vertices, closing back to the
        /// first. For example, vertices A, B, C give edges A→B, B→C, C→A.
        /// </summary>
        private static LoopInfo GetLoop(IwPolyLoop polyLoop, EdgeInfoCache<IwPolyEdge, IwPolyVertex> cache)
        {
            var edgeUses = new List<EdgeUseInfo>();
            var polyEdges = new List<IwPolyEdge>();
            polyLoop.GetPolyEdges(polyEdges);
            var verticesList = polyEdges.Select(e => e.StartVertex).ToList();
            var numVertices = verticesList.Count;

            for (int i = 0; i < numVertices - 1; i++)
                edgeUses.Add(GetStraightEdge(verticesList[i], verticesList[i + 1], cache));
            edgeUses.Add(GetStraightEdge(verticesList[numVertices - 1], verticesList[0], cache));
            return new LoopInfo(edgeUses, true);
        }

        private static List<IwVector3d> GetLoopPoints(this LoopInfo loop)
        {
            // Yields the point where each edge use begins: the edge's end point when it is used
            // reversed, otherwise its start point.
            return loop.EdgeUses.Select(eu => eu.OrientationInLoop != IwOrientationType.SameOrientation
                ? eu.Edge.EndPoint!.Value : eu.Edge.StartPoint).ToList();
        }

        /// <summary>
        /// Looks up the cache forward, then reversed, and only then creates and stores a new edge
        /// keyed start→end. For example, one face creates A→B; a neighbour traversing B→A then
        /// finds it in reverse and uses it with OppositeOrientation.
        /// </summary>
        private static EdgeUseInfo GetStraightEdge(IwPolyVertex startVertex, IwPolyVertex endVertex,
            EdgeInfoCache<IwPolyEdge, IwPolyVertex> cache)
        {
            var info = cache.GetStraightEdgeInfo(startVertex, endVertex);
            if (info != null)
                return new EdgeUseInfo(IwOrientationType.SameOrientation, info);
            info = cache.GetStraightEdgeInfo(endVertex, startVertex);
            if (info != null)
                return new EdgeUseInfo(IwOrientationType.OppositeOrientation, info);
            info = ExternalToBrepTranslation.StraightEdgeInfo(startVertex, endVertex);
            cache.AddStraightEdgeInfo(startVertex, endVertex, info);
            return new EdgeUseInfo(IwOrientationType.SameOrientation, info);
        }

    }
}
