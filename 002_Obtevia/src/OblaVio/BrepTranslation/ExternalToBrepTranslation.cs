/*
 * Builds an IwBrep from ShellInfo descriptions. The tolerance is 1e-5 of the largest distance from
 * the origin of any outer-loop edge start point, capped at a quarter of the smallest gap between
 * distinct vertices of any loop. Translate then runs cleanup, and rebuilds without cleanup if
 * cleanup throws. Construction uses IwBrepConstructor with nested Start/End calls: brep, region
 * (closed shells only), shell, face, loop, edge. One EdgeCache is shared across the whole
 * translation, so an EdgeInfo used by several loops becomes a single brep edge. Notifications are
 * copied from the original objects to the new faces, edges and vertices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Polygon;
using Teltazo.SolidsSharp.Surface;
using OblaVio.BrepCleanup;
using OblaVio.MathUtilities;
using static OblaVio.MathUtilities.Misc;
using static OblaVio.MathUtilities.VectorCompare;

namespace OblaVio.BrepTranslation {
    public static class ExternalToBrepTranslation {
        /// <summary>
        /// Wraps one shell in a list, with newRegionPerShell false; that flag is not read by the
        /// list overload.
        /// </summary>
        public static IwBrep Translate(this ShellInfo shell) => Translate(new List<ShellInfo> { shell }, false);

        public static IwBrep Translate(this List<ShellInfo> shells, bool newRegionPerShell) {
            var faces = shells.SelectMany(s => s.Faces).ToList();
            var tol = GetInitialBrepTol(faces);
            var newTol = GetAdjustedToleranceForSmallFeatures(faces, tol);
            // newTol is null when no loop forced the tolerance below its initial value.
            if (newTol.HasValue) tol = newTol.Value;
            
            var brep = TranslateGivenTolNoCleanup(shells, tol);
            
            try {
                brep.CleanUpAfterImport(newTol);
            } 
            catch (Exception) {
                // On a cleanup failure the brep is built again from the same shells and tolerance,
                // and returned without cleanup.
                brep = TranslateGivenTolNoCleanup(shells, tol);
            }
            return brep;
        }

        public static IwBrep TranslateNoCleanup(this ShellInfo shell, double? tol) => TranslateNoCleanup(new List<ShellInfo> { shell }, tol);

        public static IwBrep TranslateNoCleanup(this List<ShellInfo> shells, double? tol) {
            // An explicit tolerance skips both tolerance calculations.
            if (tol != null) {
                return TranslateGivenTolNoCleanup(shells, tol.Value);
            }

            var faces = shells.SelectMany(s => s.Faces).ToList();
            var brepToleranze = GetInitialBrepTol(faces);
            var newTol = GetAdjustedToleranceForSmallFeatures(faces, brepToleranze);
            brepToleranze = newTol.HasValue ? newTol.Value : brepToleranze;
            return TranslateGivenTolNoCleanup(shells, brepToleranze);
        }

        public static IwBrep TranslateGivenTolNoCleanup(this ShellInfo shell, double tol) => TranslateGivenTolNoCleanup(new List<ShellInfo> { shell }, tol);

        public static IwBrep TranslateGivenTolNoCleanup(this List<ShellInfo> shells, double tol) {
            var constructor = new IwBrepConstructor();
            // The cache lives for one build, so edges are shared only within this brep.
            var cache = new EdgeCache();

            var closedShells = shells.Where(s => s.IsClosed);
            var openShells = shells.Where(s => !s.IsClosed);
            
            var brep = constructor.StartBrep(tol);

            // Open shells are added before closed ones, and both take the brep's infinite region
            // as parent.
            foreach (var openShell in openShells) AddShell(openShell, brep.InfiniteRegion, constructor, cache);
            foreach (var closedShell in closedShells) AddShell(closedShell, brep.InfiniteRegion, constructor, cache);

            return brep;
        }

        public static EdgeInfo StraightEdgeInfo(IwVector3d start, IwVector3d end) {
            var curve = IwCurve.CreateLineSegment(0b11, true, start, end);
            return new EdgeInfo(
                IwOrientationType.SameOrientation, 
                curve,
                start,
                end
            );
        }

        public static EdgeInfo StraightEdgeInfo(IwPolyVertex start, IwPolyVertex end) {
            // Poly edges joining the two vertices, in either direction, are kept as the edge's
            // originals.
            var aobs = start.EnumeratePolyEdges().Where(edge => edge.StartVertex == end || edge.EndVertex == end).Select(edge => edge as IwAObject).ToList();
            var curve = IwCurve.CreateLineSegment(0b11, true, start.Point, end.Point);
            return new EdgeInfo(
                IwOrientationType.SameOrientation, curve, 
                start.Point, end.Point, 
                aobs
            );
        }
        
        /// <summary>
        /// Returns the largest distance from the origin, or 0 for no edge uses; e.g. start points
        /// (3,4,0) and (1,0,0) give 5.
        /// </summary>
        public static double GetmaxDistStartPoint(IEnumerable<EdgeUseInfo> edgeUses) {
            var maxDist = 0.0;
            foreach (var edgeUse in edgeUses) {
                var thisDist = edgeUse.Edge.StartPoint.Length();
                if (DoubleCompare.Greater(thisDist, maxDist, 1e-10)) maxDist = thisDist;
            }
            return maxDist;
        }

        private static void AddShell(ShellInfo shell, IwRegion parentRegion, IwBrepConstructor constructor, EdgeCache cache) {
            IwRegion region = null;
            if (shell.IsClosed) {
                // Only closed shells open a region. For an open shell, region stays null, and its
                // nested shells receive a null parent.
                region = constructor.StartRegion(true, parentRegion);
            }
            
            constructor.StartShell(out _, out _);
            
            foreach (var faceInfo in shell.Faces) AddFace(faceInfo, constructor, shell.IsVoid, cache);
            constructor.EndShell(false);
            
            if (region != null) {
                constructor.EndRegion();
                // The void flag is set after EndRegion, on the region that StartRegion returned.
                region.IsVoidRegion = shell.IsVoid;
            }
            
            foreach (var nestedShell in shell.NestedShells) AddShell(nestedShell, region, constructor, cache);

            // This runs after all faces and nested shells are built, so the cache already holds
            // the edges. A vertex whose adjacent edge was not built is skipped. The brep vertex is
            // the edge's start vertex if it lies within 1e-10 of the point, otherwise the end
            // vertex.
            foreach (var vertexInfo in shell.VertexInfo) {
                var edge = cache.GetEdge(vertexInfo.AdjacentEdge);
                
                if (edge == null) continue;
                
                var vertex = VectorCompare.Equal(edge.StartVertex.Point, vertexInfo.Point, 1e-10) ? edge.StartVertex : edge.EndVertex;
                vertexInfo.OriginalVertex.CopyNotification(vertex);
            }
        }

        private static void AddFace(FaceInfo faceInfo, IwBrepConstructor constructor, bool reverseOrientation, EdgeCache cache) {
            IwOrientationType SameOrReverseInstead(IwOrientationType orientation) 
                => orientation == IwOrientationType.SameOrientation ? IwOrientationType.OppositeOrientation : IwOrientationType.SameOrientation;
            // Faces of void shells get their surface orientation flipped.
            var surfaceOrientation = reverseOrientation ? SameOrReverseInstead(faceInfo.SurfaceOrientation) : faceInfo.SurfaceOrientation;
            
            var newFace = constructor.StartFace(surfaceOrientation);
            constructor.SetFaceSurface(faceInfo.Surface, faceInfo.Surface.NaturalUVDomain);

            AddLoop(faceInfo.OuterLoop, constructor, cache);
            foreach (var loopInfo in faceInfo.InnerLoops) AddLoop(loopInfo, constructor, cache);
            constructor.EndFace();
            
            faceInfo.OriginalFace?.CopyNotification(newFace);
        }

        private static IwLoop AddLoop(LoopInfo loopInfo, IwBrepConstructor constructor, EdgeCache cache) {
            //check if single-vertex-loop as edgeless loop and create accordingly
            if (loopInfo.EdgeUses.Count() == 1 && loopInfo.EdgeUses[0].Edge.Curve == null) {
                // Such a loop has one vertex at the start point and no edges.
                return constructor.StartAndEndSingleVertexLoop(loopInfo.EdgeUses[0].Edge.StartPoint);
            }
            var loop = constructor.StartLoop();
            
            foreach (var edgeUseInfo in loopInfo.EdgeUses) {
                AddEdge(edgeUseInfo, constructor, cache);
            }
            
            constructor.EndLoop();
            return loop;
        }
        
        private static void AddEdge(EdgeUseInfo edgeUseInfo, IwBrepConstructor constructor, EdgeCache cache){
            // Edges without an end point cannot be limited on their curve, so they are rejected.
            if (!edgeUseInfo.Edge.EndPoint.HasValue) throw new NotImplementedException();
            
            var cachedEdge = cache.GetEdge(edgeUseInfo.Edge);
            
            if (cachedEdge is not null) {
                // A cached edge is reused with this use's orientation; curve and limits are set
                // only when the edge is first created.
                constructor.StartEdge(edgeUseInfo.OrientationInLoop, cachedEdge);
            } else {
                var iwEdge = constructor.StartEdge(edgeUseInfo.OrientationInLoop);
                constructor.SetEdgeCurve(edgeUseInfo.Edge.Curve);
                var edgeInfo = edgeUseInfo.Edge;
                // A known curve parameter is preferred over a point for each vertex node.
                var startNode = edgeInfo.StartParam.HasValue ? new IwVertexNode(edgeInfo.StartParam.Value) : new IwVertexNode(edgeInfo.StartPoint);
                var endNode = edgeInfo.EndParam.HasValue ? new IwVertexNode(edgeInfo.EndParam.Value) : new IwVertexNode(edgeInfo.EndPoint.Value);
                constructor.SetLimits(startNode, endNode);
                cache.AddEdge(edgeUseInfo.Edge, iwEdge);
                // Only the first original edge, if any, is linked to the new edge.
                edgeUseInfo.Edge.OriginalEdges.FirstOrDefault()?.CopyNotification(iwEdge);
            }
            constructor.EndEdge();
        }
        
        private static double GetInitialBrepTol(List<FaceInfo> faces) {
            var startPointMaxDist = GetmaxDistStartPoint(faces.Select(f => f.OuterLoop.EdgeUses).SelectMany(e => e));
            // E.g. a furthest start point 200 units from the origin gives a tolerance of 0.002.
            return startPointMaxDist * 1E-5;
        }

        private static double? GetAdjustedToleranceForSmallFeatures(List<FaceInfo> shell, double initialTol) {
            var newTol = initialTol;
            foreach (var face in shell) {
                face.AdjustTolerance(ref newTol);
            }

            // Returning null tells callers that no loop required a smaller tolerance.
            if (DoubleCompare.Equal(newTol, initialTol, 1e-10)) return null;

            return newTol;
        }
        
        private static void AdjustTolerance(this FaceInfo face, ref double tol) {
            face.OuterLoop.AdjustTolerance(ref tol);
            foreach (var loop in face.InnerLoops) {
                loop.AdjustTolerance(ref tol);
            }
        }
        
        private static void AdjustTolerance(this LoopInfo loop, ref double tol) {
            // Each use contributes the vertex where its traversal starts: the edge's start point
            // for a same-oriented use, its end point otherwise. Coinciding points are ignored, so
            // repeated vertices do not give a zero distance.
            var minDist = Misc.MinDistBetweenPoints(
                new List<IwVector3d>(loop.EdgeUses.Select(eu => eu.OrientationInLoop == IwOrientationType.SameOrientation ? eu.Edge.StartPoint : eu.Edge.EndPoint!.Value)),
                ignoreCoinciding: true,
                1e-10
            );
            // E.g. closest distinct vertices 0.004 apart cap the tolerance at 0.001, while a
            // larger current tolerance is never raised.
            tol = Math.Min(tol, 0.25 * minDist);
        }
    }
}
