/*
 * Cleans up a proto diff brep: it marks its regions, then copies, for each diff type, only the
 * faces that bound that type into a new brep, which is then either translated to a poly brep or
 * simplified. CopyBoundingFaces groups those faces into connected components and nests inner
 * components as voids of outer ones by bounding-box containment, then builds shell, face, loop and
 * edge infos for the translator. CopyBrepWithoutUnwantedFaces grows a set of unwanted faces until
 * it stops changing, then rebuilds the brep topology from the remaining faces.
 * IntersectionOverride reads a shared SurfaceRelationsCache to answer surface and curve
 * intersections from cached curves or helper vent surfaces instead of the real geometry.
 */
using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Surface;
using Obtevia;
using Obtevia.Graph;
using OblaVio.Booleans.IntersectionGraph;
using OblaVio.BrepSimplification;
using OblaVio.Creation;
using OblaVio.MathUtilities;
using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Polygon;
using OblaVio.BrepTranslation;
using OblaVio.BrepVariants;
using OblaVio.Graph;

namespace OblaVio.LocalOperations
{
    public static class DiffConstructionTools
    {
        /// <summary>
        /// Intersection hook for both surface pairs and curve pairs. In both overloads a false
        /// return means the override added nothing to the output lists.
        /// </summary>
        public class IntersectionOverride : ISurfacesIntersectionOverride, ICurvesIntersectionOverride
        {
            /// <summary>
            /// Only read here, never modified; it supplies known intersection curves, vent surfaces
            /// and vent lookups keyed by local-op surface id.
            /// </summary>
            private SurfaceRelationsCache _surfaceRelationsCache;

            public IntersectionOverride(SurfaceRelationsCache surfaceRelationsCache)
            {
                _surfaceRelationsCache = surfaceRelationsCache;
            }

            /// <summary>
            /// Checks run in a fixed order. Cached known intersections win first, even for analytic
            /// or original surfaces. Otherwise it declines when both surfaces are simple analytic,
            /// when either belongs to an original face, or when surface1 has no helper vent
            /// surface. Only then does it intersect the vent surfaces. The cached path appends to
            /// the outputs, while the vent path clears them first.
            /// </summary>
            public bool DoIntersection(IwSurface surface1, IwSurface surface2, double? opt3DApproximationTol, double? optAngleTolRadians, List<IwCurve> curves3D, List<IwTsectCurveType>? curveTypes, List<double>? deviations)
            {
                
                // A surface without an owning face yields id -1 and is treated as not original.
                var (surface1Shape, isOriginalSurface1) = surface1.GetSurfaceIdAndIsOriginalFace();
                var (surface2Shape, isOriginalSurface2) = surface2.GetSurfaceIdAndIsOriginalFace();

                if(_surfaceRelationsCache.HasKnownIntersectionsFor(surface1Shape, surface2Shape)){

                    var knownIntersections = _surfaceRelationsCache.GetKnownIntersections(surface1Shape, surface2Shape);
                    // If the cache holds an entry but the list is empty, this falls through to the
                    // checks below instead of returning.
                    if (knownIntersections.Any())
                    {
                        foreach (var intersection in knownIntersections)
                        {
                            curves3D.Add(intersection);
                            // Cached curves carry no intersection data of their own, so every one
                            // is reported as a crossing with zero deviation. The optional lists
                            // are filled only when the caller passed them.
                            curveTypes?.Add(IwTsectCurveType.Crossing);
                            deviations?.Add(0);
                        }

                        return true;
                    }
                }

                if (IsSimpleAnalytic(surface1) && IsSimpleAnalytic(surface2))
                {
                    return false;
                }

                if (isOriginalSurface1 || isOriginalSurface2)
                {
                    return false;
                }

                if (!_surfaceRelationsCache.HasHelperVentSurfaceFor(surface1Shape))
                {
                    return false;
                }

                var ventSurfaces = _surfaceRelationsCache.GetHelperVentSurfaces(surface1Shape,
                    surface2Shape);
                if (!ventSurfaces.Any())
                {
                    return false;
                }

                // The degree of each surface is the larger of its U and V degrees. For example,
                // U=3 and V=1 gives 3.
                var surface1Degree = Math.Max(surface1.GetDegree(IwSrfParamType.UDirection),
                    surface1.GetDegree(IwSrfParamType.VDirection));
                var surface2Degree = Math.Max(surface2.GetDegree(IwSrfParamType.UDirection),
                    surface2.GetDegree(IwSrfParamType.VDirection));

                // The lower-degree surface is intersected with every vent surface, and ties pick
                // surface1. With degrees 3 and 1, surface2 is used, and surface1 takes no part in
                // the computation at all.
                var reverseOrientation = surface2Degree < surface1Degree ? surface2 : surface1;

                // Stack-allocated two-entry flag span passed as the extend argument, both entries
                // true, so no heap allocation is made per call.
                Span<bool> extend = stackalloc bool[2] { true, true };
                // Clearing here means the result holds only vent intersections, replacing anything
                // the caller had put in the lists.
                curves3D.Clear();
                curveTypes?.Clear();
                deviations?.Clear();
                foreach (var (ventSurface, surface1Or2) in ventSurfaces)
                {
                    var tempIntersections = new List<IwCurve>();
                    // Per-vent temporary lists are made only for the outputs the caller asked for.
                    // The optional lists therefore grow in step with curves3D and stay
                    // index-aligned.
                    var tempCurveTypes = curveTypes != null ? new List<IwTsectCurveType>() : null;
                    var tempDeviations = deviations != null ? new List<double>() : null;
                    ventSurface.GlobalSurfaceIntersect(ventSurface.NaturalUVDomain,
                        reverseOrientation, reverseOrientation.NaturalUVDomain, extend,
                        opt3DApproximationTol, optAngleTolRadians, tempIntersections, curveTypes: tempCurveTypes,
                        deviations: tempDeviations);
                    
                    curves3D.AddRange(tempIntersections);
                    curveTypes?.AddRange(tempCurveTypes);
                    deviations?.AddRange(tempDeviations);
                }

                // Returns true even when no vent surface produced a curve, so the caller can
                // receive a handled result with empty lists.
                return true;
            }

            /// <summary>
            /// Handles curve pairs only when each side's helper surfaces map to exactly one
            /// non-original surface id with a vent surface or curve, and the two ids differ. Each
            /// candidate yields one IwSolution whose m_vStart[0] is the parameter on curve1 and
            /// m_vStart[1] the parameter on curve2.
            /// </summary>
            public bool DoIntersection(IwCurve curve1, IEnumerable<IwSurface> helperSurfaces1, IwCurve curve2, IEnumerable<IwSurface> helperSurfaces2, double tolerance,
                List<IwSolution> solutions)
            {
                // Two analytic curves are always left to the default intersection.
                if (curve1.IsAnalytic && curve2.IsAnalytic)
                {
                    return false;
                }

                // ToList forces the lazy filter, so Count and the index lookups below work on a
                // fixed list.
                var surfaceIdsSurfaces1 = GetSurfaceIdsWithVentSurfaces(helperSurfaces1).ToList();
                var surfaceIdsSurfaces2 = GetSurfaceIdsWithVentSurfaces(helperSurfaces2).ToList();
                // Example: ids [7] and [9] proceed, while [7] and [7], [] and [9], or [7, 7] and
                // [9] all decline.
                if (surfaceIdsSurfaces1.Count != 1 || surfaceIdsSurfaces2.Count != 1 ||
                    surfaceIdsSurfaces1[0] == surfaceIdsSurfaces2[0])
                {
                    return false;
                }
                if (_surfaceRelationsCache.HasKnownIntersectionsFor(surfaceIdsSurfaces1[0], surfaceIdsSurfaces2[0]))
                {
                    var knownIntersections = _surfaceRelationsCache.GetKnownIntersections(surfaceIdsSurfaces1[0], surfaceIdsSurfaces2[0]);
                    if (knownIntersections.Any())
                    {
                        foreach (var intersection in knownIntersections)
                        {
                            // Pooled lists with capacity 4 are returned to the pool at the end of
                            // each loop pass by the using declarations.
                            using var solutionsCheckout1 = ObjectPool.CheckoutList(4, out List<IwSolution> intersectionSolutions1);
                            using var solutionsCheckout2 = ObjectPool.CheckoutList(4, out List<IwSolution> intersectionSolutions2);
                            // Each curve is intersected separately with the known intersection
                            // curve. A point is accepted only if each curve meets it exactly once
                            // at a single parameter value.
                            curve1.GlobalCurveIntersect(curve1.NaturalInterval, intersection, intersection.NaturalInterval, tolerance, intersectionSolutions1);
                            curve2.GlobalCurveIntersect(curve2.NaturalInterval, intersection, intersection.NaturalInterval, tolerance, intersectionSolutions2);
                            if (intersectionSolutions1.Count == 1 && intersectionSolutions2.Count == 1)
                            {
                                var solution1 = intersectionSolutions1[0];
                                var solution2 = intersectionSolutions2[0];

                                if (solution1.m_eSolutionType == IwSolutionType.SingleValue &&
                                    solution2.m_eSolutionType == IwSolutionType.SingleValue)
                                {
                                    IwSolution solution = new IwSolution();
                                    solution.m_eSolutionType = IwSolutionType.SingleValue;
                                    solution.m_vStart[0] = solution1.m_vStart[0];
                                    solution.m_vStart[1] = solution2.m_vStart[0];
                                    var point1 = curve1.EvaluatePoint(solution.m_vStart[0]);
                                    var point2 = curve2.EvaluatePoint(solution.m_vStart[1]);
                                    // The pair is kept only if the two evaluated points coincide.
                                    // The squared distance is what gets compared against the
                                    // squared tolerance.
                                    if (DoubleCompare.Zero(point1.DistanceBetweenSquared(point2), tolerance * tolerance))
                                    {
                                        solutions.Add(solution);
                                    }
                                }
                            }
                        }

                        // Once known intersections exist, the vent path is never tried, and the
                        // result is true even if no pair passed the checks above.
                        return true;
                    }
                }

                // Without known intersections, each vent surface is intersected with both curves.
                // The same one-hit, single-value and coincidence tests as the cached path decide
                // whether a solution is added.
                var ventSurfaces = _surfaceRelationsCache.GetHelperVentSurfaces(surfaceIdsSurfaces1[0], surfaceIdsSurfaces2[0]);
                if (!ventSurfaces.Any())
                {
                    return false;
                }

                foreach(var (ventSurface, _) in ventSurfaces){
                    using var solutionsCheckout1 = ObjectPool.CheckoutList(4, out List<IwSolution> intersectionSolutions1);
                    using var solutionsCheckout2 = ObjectPool.CheckoutList(4, out List<IwSolution> intersectionSolutions2);
                    ventSurface.GlobalCurveIntersect(ventSurface.NaturalUVDomain, curve1, curve1.NaturalInterval, tolerance, intersectionSolutions1, false);
                    ventSurface.GlobalCurveIntersect(ventSurface.NaturalUVDomain, curve2, curve2.NaturalInterval, tolerance, intersectionSolutions2, false);
                    if (intersectionSolutions1.Count == 1 && intersectionSolutions2.Count == 1)
                    {
                        var solution1 = intersectionSolutions1[0];
                        var solution2 = intersectionSolutions2[0];

                        if (solution1.m_eSolutionType == IwSolutionType.SingleValue &&
                            solution2.m_eSolutionType == IwSolutionType.SingleValue)
                        {
                            IwSolution solution = new IwSolution();
                            solution.m_eSolutionType = IwSolutionType.SingleValue;
                            solution.m_vStart[0] = solution1.m_vStart[0];
                            solution.m_vStart[1] = solution2.m_vStart[0];
                            var point1 = curve1.EvaluatePoint(solution.m_vStart[0]);
                            var point2 = curve2.EvaluatePoint(solution.m_vStart[1]);
                            if (DoubleCompare.Zero(point1.DistanceBetweenSquared(point2), tolerance * tolerance))
                            {
                                solutions.Add(solution);
                            }
                        }
                    }
                }

                // Counts the whole list, so solutions the caller added before the call also make
                // this true.
                return solutions.Count > 0;
            }

            /// <summary>
            /// Lazy sequence with one id per helper surface that is not original and has a vent
            /// surface or curve in the cache. Duplicates are kept, so two such surfaces of one face
            /// give two equal ids and the caller declines.
            /// </summary>
            IEnumerable<int> GetSurfaceIdsWithVentSurfaces(IEnumerable<IwSurface> surfaces)
            {
                foreach (var s in surfaces)
                {
                    var (surfaceId, isOriginal) = s.GetSurfaceIdAndIsOriginalFace();
                    if (!isOriginal && _surfaceRelationsCache.HasVentSurfaceOrCurveFor(surfaceId))
                    {
                        yield return surfaceId;
                    }
                }
            }
        }

        /// <summary>
        /// Marks the regions of the proto diff and returns one cleaned up brep per diff type that has bounding faces.
        /// </summary>
        public static List<(BrepVariants.Brep?, DiffType)>? CleanUpDiffBrep(this IwBrep protoDiff, SurfaceRelationsCache helperVents,
            bool allowStepOffForTangentFaceBounds, bool translateToPolyBrep, IFaceInfoUpdater faceInfoUpdater)
        {
            // A null proto diff yields null rather than an empty list.
            if (protoDiff == null)
            {
                return null;
            }

            // Regions are marked once, before the loop, on the same protoDiff that every diff type
            // is then copied from.
            RegionPropagation.MarkRegions(protoDiff, helperVents, allowStepOffForTangentFaceBounds, faceInfoUpdater);
            var results = new List<(BrepVariants.Brep?, DiffType)>();
            // One result per diff type that has at least one bounding face. Types with none are
            // skipped, so the list may be empty.
            foreach (DiffType diffType in Enum.GetValues(typeof(DiffType)))
            {
                // When every face bounds this type, protoDiff itself comes back. The same instance
                // can then be simplified in place and can appear for more than one diff type.
                var boundingBrep = CopyBoundingFaces(protoDiff, diffType);
                if (boundingBrep == null)
                {
                    continue;
                }

                if (translateToPolyBrep)
                {
                    // If poly translation returns null, the code falls through to simplifying the
                    // Iw brep, so the result is never dropped.
                    var polyBrep = BrepToPolyTranslation.TranslateToPolyBrep(boundingBrep);
                    if (polyBrep != null)
                    {
                        polyBrep.RemoveCoPlanarEdges();
                        results.Add(((BrepVariants.Brep)polyBrep, diffType));
                        continue;
                    }
                }

                var simplificationOptions = new Simplificator.SimplificationOptions(true, false, false, true, true, false, false);
                Simplificator.Simplify(boundingBrep, null, simplificationOptions);
                results.Add(((BrepVariants.Brep)boundingBrep, diffType));
            }

            return results;
        }

        /// <summary>
        /// Returns the faces without unwanted faces, returns the same input instance if the brep had no unwanted faces.
        /// </summary>
        public static IwBrep? CopyBrepWithoutUnwantedFaces(this IwBrep brep, out Dictionary<IwFace, IwFace> newFacesMap)
        {
            // newFacesMap is non-null only when a new brep is built. It stays null when the result
            // is null or the input instance.
            HashSet<IwFace> unwantedFaces = GetUnwantedFaces(brep);
            newFacesMap = null;
            List<IwFace>? boundingFaces =
                brep.EnumerateFaces().Where(f => !unwantedFaces.Contains(f)).ToList();
            if (boundingFaces.Count == 0)
            {
                return null;
            }

            // All faces kept means the input is returned unchanged, which also covers an input
            // whose unwanted set is empty.
            if (boundingFaces.Count == brep.FacesCount())
            {
                return brep; // no new faces needed to be created
            }

            // Rebuilding takes two passes. The first creates an edge, vertex, loop and face for
            // each kept face. The second walks the old regions, shells and uses and recreates only
            // uses whose face and edges were copied.
            BrepConstructor brepConstructor = new BrepConstructor();
            var newBrep = brepConstructor.CreateBrep(brep.Tolerance);
            Dictionary<IwFace, IwFace> facesMap = new Dictionary<IwFace, IwFace>();
            Dictionary<IwLoop, IwLoop> addedLoops = new Dictionary<IwLoop, IwLoop>();
            Dictionary<IwEdge, IwEdge> edgesMap = new Dictionary<IwEdge, IwEdge>();
            Dictionary<IwVertex, IwVertex> vertsMap = new Dictionary<IwVertex, IwVertex>();
            Dictionary<IwEdge, IwEdge> newEdgeToOldEdge = new Dictionary<IwEdge, IwEdge>();
            foreach (var face in boundingFaces)
            {
                foreach (var edge in face.EnumerateEdges())
                {
                    // An edge is skipped when some use of it has exactly one of its CCW and CW
                    // neighbours on the same edge, unless it is a seam. Skipped edges never enter
                    // edgesMap, so their edge uses are dropped in the second pass, and the
                    // continue also skips adding their vertices.
                    if (!edgesMap.ContainsKey(edge))
                    {
                        //avoid nonmanifold edges?
                        if (edge.EnumerateEdgeuses().Any(eu =>
                                (eu.m_pCCW.Edge == edge || eu.m_pCW.Edge == edge) &&
                                (eu.m_pCCW.Edge != edge || eu.m_pCW.Edge != edge)) && !edge.IsSeamEdge())
                        {
                            continue;
                        }

                        IwCurve tempcurve1;
                        edge.Curve.Copy(out tempcurve1);
                        var newEdge = brepConstructor.AddEdge(tempcurve1, edge.Interval,
                            edge.EnumerateAttributes().ToList(), edge.Tolerance);
                        // edgesMap drives the topology rebuild, and the reverse map
                        // newEdgeToOldEdge is handed to EdgeUseOrderCopier when the brep is
                        // finalized.
                        edgesMap[edge] = newEdge;
                        newEdgeToOldEdge[newEdge] = edge;
                    }

                    // Every vertex of a copied edge is mapped, so the end-vertex lookup in the
                    // second pass finds it.
                    foreach (var v in edge.EnumerateVertices().Where(v => !vertsMap.ContainsKey(v)))
                    {
                        vertsMap[v] = brepConstructor.AddVertex(v.Point, v.EnumerateAttributes().ToList(),
                            v.Tolerance);
                    }
                }

                foreach (var loop in face.EnumerateLoops())
                {
                    // A new loop is made for every old loop, even one whose edges are all skipped.
                    // Such a loop gets no loop use because of the filter below.
                    addedLoops[loop] = brepConstructor.CreateLoop();
                }

                IwSurface temp;
                face.Surface.Copy(out temp);
                facesMap[face] = brepConstructor.AddFace(temp, face.m_vUVDomain,
                    face.EnumerateAttributes().ToList(), face.Tolerance);
            }

            Dictionary<IwEdgeuse, IwEdgeuse> newEuToOldEu = new Dictionary<IwEdgeuse, IwEdgeuse>();

            // Every old region and shell is recreated, including those left with no kept face
            // uses. The infinite region is recognised by reference comparison.
            foreach (var oldRegion in brep.EnumerateRegions())
            {
                var newRegion = brepConstructor.CreateRegion(oldRegion == brep.m_pInfiniteRegion,
                    oldRegion.IsVoidRegion);
                foreach (var oldShell in oldRegion.EnumerateShells())
                {
                    var newShell = brepConstructor.CreateShell(newRegion);
                    foreach (var oldFaceUse in oldShell.EnumerateFaceuses().Where(fu => facesMap.ContainsKey(fu.m_pF)))
                    {
                       
                            var newFaceUse =
                            brepConstructor.CreateFaceUse(newShell, facesMap[oldFaceUse.m_pF], oldFaceUse.m_eOrientation);
                        // Loop uses with no copied edge are left out entirely.
                        foreach (var oldLoopUse in oldFaceUse.EnumerateLoopuses().Where(lu =>
                                     lu.EnumerateEdgeuses().Any(eu => edgesMap.ContainsKey(eu.Edge))))
                        {
                            var newLoop = brepConstructor.CreateLoopUse(newFaceUse, addedLoops[oldLoopUse.m_pL]);
                            foreach (var oldEdgeUse in oldLoopUse.EnumerateEdgeuses().Where(eu => edgesMap.ContainsKey(eu.Edge)))
                            {
                                var oldEdge = oldEdgeUse.Edge;
                                // The edge use's end vertex is taken from its vertex use and
                                // mapped to the new vertex.
                                var oldEndVert = oldEdgeUse.m_pVU.Vertex;
                                var newEdge = edgesMap[oldEdge];
                                var newEndVert = vertsMap[oldEndVert];
                                var newEdgeUse = brepConstructor.CreateEdgeUse(newLoop, newEdge,
                                    newEndVert, oldEdgeUse.Orientation, false);
                                newEuToOldEu[newEdgeUse] = oldEdgeUse;
                            }
                        }
                    }
                }
            }

            // The copier receives the new-to-old maps for edges and edge uses.
            brepConstructor.FinalizeBrep(new EdgeUseOrderCopier(newEdgeToOldEdge, newEuToOldEu));
            newFacesMap = facesMap;
            return newBrep;
        }

        /// <summary>
        /// Returns a new IwBrep only containing the faces either completely or partially needed to create the final result
        /// </summary>
        public static IwBrep? CopyBoundingFaces(this IwBrep brep, DiffType diffType)
        {

            // Which faces bound a diff type is decided by IsBoundingFaceForDiffType.
            List<IwFace> boundingFaces =
                brep.EnumerateFaces().Where(f => f.IsBoundingFaceForDiffType(diffType)).ToList();
            // This check comes before the empty check, so a brep with zero faces returns itself (0
            // == 0) rather than null.
            if (boundingFaces.Count == brep.FacesCount())
            {
                return brep; // no new faces needed to be created
            }

            if (boundingFaces.Count == 0)
            {
                return null;
            }
            // One EdgeInfo per distinct edge, shared by every face that uses it. It stores the
            // edge curve with SameOrientation, the start and end vertex points and the parameter
            // interval bounds.
            Dictionary<IwEdge, EdgeInfo> edgeInfos = new Dictionary<IwEdge, EdgeInfo>();
            foreach (var face in boundingFaces)
            {
                foreach (var edge in face.EnumerateEdges())
                {
                    if (!edgeInfos.ContainsKey(edge))
                    {
                        IwCurve newCurve;
                        edge.Curve.Copy(out newCurve);
                        var info = new EdgeInfo(IwOrientationType.SameOrientation, newCurve,
                            edge.StartVertex.Point,
                            edge.EndVertex.Point, edge.Interval.Min,
                            edge.Interval.Max);
                        edgeInfos.Add(edge, info);
                    }
                }
            }

            // Components touching the infinite region become outer shells, and the contained
            // components become their voids.
            var detectedShells = DetectShells(boundingFaces, brep.InfiniteRegion);

            var shellInfos = new List<ShellInfo>();

            foreach (var detectedShell in detectedShells)
            {
                var voidShellInfos = new List<ShellInfo>();
                // Voids are null for a single component and for standalone inner components, so
                // both cases are checked here.
                if (detectedShell.Item3 != null && detectedShell.Item3.Count > 0)
                {
                    foreach (var void_ in detectedShell.Item3)
                    {
                        var tempVoidShellInfo = new ShellInfo(CreateFaceInfos(void_, edgeInfos, diffType), true, true);
                        voidShellInfos.Add(tempVoidShellInfo);
                    }
                }
                var tempShellInfo = new ShellInfo(CreateFaceInfos(detectedShell.Item1, edgeInfos, diffType), true, false, voidShellInfos);
                shellInfos.Add(tempShellInfo);
            }

            // The shell infos are turned into a brep at the input's tolerance.
            return ExternalToBrepTranslation.TranslateNoCleanup(shellInfos, brep.Tolerance);
        }

        /// <summary>
        /// The face's two sides are read through its upward face use and that use's partner.
        /// Example: solid on both sides gives true, while void on one side only gives false.
        /// </summary>
        public static bool IsNonBoundingFace(this IwFace face)
        {
            var faceUpRegionVoidStatus = face.UpwardFaceuse.Shell.Region.IsVoidRegion;
            var faceDownRegionVoidStatus = face.UpwardFaceuse.OtherFaceuse.Shell.Region.IsVoidRegion;
            //nonBoundingFaces should either both be void or not void
            //bounding faces only have one region void
            if (faceUpRegionVoidStatus == faceDownRegionVoidStatus)
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Detects shells, the first collection always contains at least one collection with faces, the second collection for each created box object
        /// make sure to sort these faces by likelihood to be in the same shell. Intersecting faces for example should contain highest likelihood
        /// Make sure that the faces only contain ONE material to avoid weird messing of natural/unnatural face directions!
        /// </summary>
        /// <exception cref="ArgumentException"></exception>
        static List<(List<IwFace> faces, IwExtent3d, List<List<IwFace>>? voids)> DetectShells(List<IwFace> boundingFaces,
            IwRegion infiniteRegion)
        {
            // Faces become graph vertices, and each connectivity component is one candidate shell.
            // A null graph raises ArgumentException.
            var graph = GraphUtilities.CreateFromFaces(
                boundingFaces.Select((face) => (BrepVariants.Face)face), true, true);
            if (graph == null)
                throw new ArgumentException("Cannot create graph from faces");

            List<List<IwFace>> faceMaterialsList = (from component in graph.GetConnectivityComponentsVertices()
                select component.Select((vertex) => vertex.Attribute.Get<IwFace>()).ToList()).ToList();

            List<(List<IwFace> faces, IwExtent3d)> extentList = new();

            List<(List<IwFace> faces, IwExtent3d, List<List<IwFace>>? voids)> sortedFaceMaterialsList = new();
            // With one component no box is computed; it is returned with a default extent and null
            // voids.
            if (faceMaterialsList.Count == 1)
            {
                sortedFaceMaterialsList.Add((faceMaterialsList[0], default(IwExtent3d), null));
            }
            else if (faceMaterialsList.Count > 1)
            {
                //Calculate bounding boxes
                var listExtentPairs = faceMaterialsList.Zip(faceMaterialsList.Select(c => CalculateFacesBoundingBox(c)),
                    (faces, box) => (faces: faces, box: box)).ToList();

                // A component is outer if any of its faces has a face use whose shell lies in the
                // infinite region.
                bool IsOuterFace(List<IwFace> faces)
                {
                
                    return faces.Where((f) => f.EnumerateFaceuses().Where((fu) => fu.Shell.Region == infiniteRegion).Any()).Any();
                }
                
                foreach (var (faces, box) in listExtentPairs)
                {
                    if (IsOuterFace(faces))
                    {
                        // Outer components start with an empty void list, which marks them as able
                        // to hold voids.
                        sortedFaceMaterialsList.Add((faces, box, new()));
                    }
                    else
                    {
                        extentList.Add((faces, box));
                    }
                }
                
                // Sorting by ascending volume makes the loop below give each inner component to
                // the smallest outer box that contains it. The sort runs before any standalone
                // entries are added, so only outer entries are ordered.
                sortedFaceMaterialsList.Sort((x, y) => x.Item2.Volume().CompareTo(y.Item2.Volume()));

                foreach (var face in extentList)
                {
                    var sortedFace = face;
                    var isAdded = false;
                    // Only outer entries have non-null voids, so standalone entries appended later
                    // are never searched as containers.
                    foreach (var outeFaces in sortedFaceMaterialsList.Where((e) => e.Item3 != null))
                    {
                        // Containment uses a tolerance of 1e-10. The void list is a reference held
                        // inside the tuple copy, so adding to it updates the stored entry.
                        if (sortedFace.Item2.IsContainedBy(outeFaces.Item2, 1e-10))
                        {
                            isAdded = true;
                            outeFaces.Item3.Add(sortedFace.faces);
                            break;
                        }
                    }
                    
                    if (!isAdded)
                    {
                        // An inner component with no containing outer box is kept as its own shell
                        // with null voids, after the sorted outer entries.
                        sortedFaceMaterialsList.Add((sortedFace.faces, sortedFace.Item2, null));
                    }
                }
                
            }
            else
            {
                // Zero components means no faces formed a graph component, which is rejected.
                throw new ArgumentException("Input faces should have at least one shell");
            }

            return sortedFaceMaterialsList;
        }

        /// <summary>
        /// Each face must have exactly one face use whose region lacks diffType material, otherwise
        /// ArgumentException is thrown. That face use's orientation becomes the FaceInfo
        /// orientation.
        /// </summary>
        private static List<FaceInfo>CreateFaceInfos(List<IwFace> faces, Dictionary<IwEdge, EdgeInfo> edgeInfos, DiffType diffType)
        {
         List<FaceInfo> faceInfos = new List<FaceInfo>();
                foreach (var face in faces)
                {
                    LoopInfo? outerLoopInfo = null;
                    var innerLoopsInfo = new List<LoopInfo>();

                    var adjacentRegions = face.EnumerateFaceuses()
                        .Where(fu => !fu.Shell.Region.HasMaterialOfType(diffType)).ToList();
                    if (adjacentRegions.Count != 1)
                    {
                        throw new ArgumentException("Shell face should have one adjacent region with material");
                    }

                    var useAdjacentRegion = adjacentRegions.First();

                    bool fillOuterLoopFirst = true;

                    // Loops come from the upward face use. The first non-empty loop use becomes
                    // the outer loop and later ones inner loops, and empty loop uses are skipped.
                    foreach (var loop in face.UpwardFaceuse.EnumerateLoopuses())
                    {
                        List<EdgeUseInfo> detectedEdgeUses = new List<EdgeUseInfo>();
                        foreach (var euse in loop.EnumerateEdgeuses())
                        {
                            // Every edge of these faces was registered by CopyBoundingFaces from
                            // the same face list, so this lookup is expected to hit.
                            EdgeInfo info = edgeInfos[euse.Edge];
                            detectedEdgeUses.Add(new EdgeUseInfo(euse.Orientation, info));
                        }

                        if (detectedEdgeUses.Count == 0)
                            continue;

                        if (fillOuterLoopFirst)
                        {
                            outerLoopInfo = new LoopInfo(detectedEdgeUses, false);
                        }
                        else
                        {
                            innerLoopsInfo.Add(new LoopInfo(detectedEdgeUses, false));
                        }

                        fillOuterLoopFirst = false;
                    }

                    face.Surface.Copy(out IwSurface newSurface);

                    faceInfos.Add(new FaceInfo(useAdjacentRegion.Orientation, newSurface, (LoopInfo)outerLoopInfo,
                        innerLoopsInfo.Count > 0 ? innerLoopsInfo : null,
                        face));
                }

                return faceInfos;
        }
        
        /// <summary>
        /// One growth pass over unwantedFaces. It seeds a queue with wanted faces that have at
        /// least one edge counted by IsLamina, then floods across manifold edges, marking each
        /// dequeued face unwanted. A face may be enqueued more than once, and the hash set absorbs
        /// repeats.
        /// </summary>
        private static bool FindFinAndManifoldAdjacent(HashSet<IwFace> unwantedFaces, IwBrep brep)
        {
            // The queue copies the filtered faces when it is built, so the seed check sees the set
            // before this pass changes it.
            Queue<IwFace> remainingFaces =
                new Queue<IwFace>(brep.EnumerateFaces().Where((f) => !AdjacentFacesOnAllSides(f, unwantedFaces) && !unwantedFaces.Contains(f)));
            int unwantedCount = unwantedFaces.Count;
            while (remainingFaces.Count > 0)
            {
                var face = remainingFaces.Dequeue();
                unwantedFaces.Add(face);
                foreach (var edge in face.EnumerateEdges().Where(e => e.IsManifold()))
                {
                    foreach (var adjacentFace in edge.EnumerateFaces().Where(f => f != face))
                    {
                        if (!unwantedFaces.Contains(adjacentFace))
                        {
                            remainingFaces.Enqueue(adjacentFace);
                        }
                    }
                }
            }

            //continue only if removed faces were detected, no additional faces to the wanted collection will be deleted
            return unwantedFaces.Count > unwantedCount;
        }

        
        /// <summary>
        /// Repeats the flood to a fixed point. Then it adds extended faces that are not connected
        /// to an original face, floods again, and repeats until no extended face is added.
        /// </summary>
        static HashSet<IwFace> GetUnwantedFaces(IwBrep brep)
        {
            HashSet<IwFace> unwantedFaces = new HashSet<IwFace>();

            bool success;
            do
            {
                success = FindFinAndManifoldAdjacent(unwantedFaces, brep);
            } while (success);

            bool secondSuccess;
            do
            {
                var extendedUnwantedFaces = brep.EnumerateFaces()
                    .Where((f) =>
                        f.TypeFromAttribute() == FaceType.Extended && !unwantedFaces.Contains(f)).ToList();
                // The connection cache is rebuilt on each outer pass, because unwantedFaces, the
                // excluded set for the search, has changed since the last one.
                var knownResults = new Dictionary<int, Dictionary<IwFace, bool>>();
                var toBeAdded = new List<IwFace>();
                foreach (var extendedFace in extendedUnwantedFaces)
                {
                    if (!IsConnectedToOriginalFaceViaSurface(extendedFace, knownResults, unwantedFaces))
                    {
                        toBeAdded.Add(extendedFace);
                    }
                }

                if (toBeAdded.Count == 0)
                {
                    secondSuccess = false;
                    break;
                }

                unwantedFaces.UnionWith(toBeAdded);
                do
                {
                    success = FindFinAndManifoldAdjacent(unwantedFaces, brep);
                } while (success);

                secondSuccess = true;
            } while (secondSuccess);

            return unwantedFaces;
        }

        /// <summary>
        /// Counts edge uses that do not lie on excluded faces, with null meaning none are excluded.
        /// It is false as soon as one is not a loop edge use, otherwise true only for exactly two.
        /// Example: four uses with two on excluded faces gives a count of 2.
        /// </summary>
        static bool IsLamina(this IwEdge edge, ICollection<IwFace>? facesToBeExcludedFromBrep)
        {
            int edgeUseCount = 0;
            foreach (var edgeUse in edge.EnumerateEdgeuses().Where(eu => facesToBeExcludedFromBrep == null || !facesToBeExcludedFromBrep.Contains(eu.Face)))
            {
                edgeUseCount++;
                if (!edgeUse.IsLoopEdgeuse())
                {
                    return false;
                }

                
            }
            

            return edgeUseCount == 2;
        }
        
        /// <summary>
        /// True when no edge of the face satisfies IsLamina for the given set.
        /// </summary>
        static bool AdjacentFacesOnAllSides(IwFace face, HashSet<IwFace> hashSet = null) => !face.EnumerateEdges()
            .Where((e) => IsLamina(e, hashSet)).Any();

        static bool IsSimpleAnalytic(IwSurface surface)
        {
            // Only planes, cones and spheres count; every other surface type returns false.
            return surface is IwPlane || surface is IwCone || surface is IwSphere;
        }


        /// <summary>
        /// For an IwCFace the first contained face supplies the id; Enumerable.First throws if it
        /// contains none. Any missing face yields (-1, false).
        /// </summary>
        public static (int id, bool isOriginal) GetSurfaceIdAndIsOriginalFace(this IwSurface surface)
        {
            var owningFace = surface.OwningFace;
            if (owningFace == null)
            {
                return (-1, false);
            }   

            if (owningFace is IwCFace cFace)
            {
                owningFace = cFace.EnumerateFaces().First();
            }

            if(owningFace != null)
            {
                return (owningFace.LocalOpIdFromAttribute(), owningFace.IsOriginalFace());
            }

            return (-1, false);
        }
        
        /// <summary>
        /// Each top-level query gets a fresh visited set. A false is cached here only, for each of
        /// the face's ids, because inside the recursion a false can come from neighbours cut off by
        /// the visited set.
        /// </summary>
        static bool IsConnectedToOriginalFaceViaSurface(IwFace extendedFace,
            Dictionary<int, Dictionary<IwFace, bool>> knownResults, HashSet<IwFace> excludedFaces)
        {
            var visited = new HashSet<IwFace>();
            var result = IsConnectedToOriginalFaceViaSurfaceRecursion(extendedFace, knownResults, excludedFaces,
                visited);
            if (!result)
            {
                var surfaceIds = extendedFace.LocalOpIdsFromAttribute();
                foreach (var id in surfaceIds)
                {
                    knownResults[id][extendedFace] = false;
                }
            }

            return result;
        }


        /// <summary>
        /// A cached answer under any of the face's local-op ids returns at once. Otherwise the
        /// result is true if an edge-adjacent original face shares an id with the face's causing
        /// ids. Failing that, it is true if such an original face shares exactly one vertex.
        /// Failing both, it recurses into unvisited, non-excluded edge neighbours that share a
        /// local-op id with this face.
        /// </summary>
        static bool IsConnectedToOriginalFaceViaSurfaceRecursion(IwFace extendedFace,
            Dictionary<int, Dictionary<IwFace, bool>> knownResults, HashSet<IwFace> excludedFaces,
            HashSet<IwFace> visited)
        {
            visited.Add(extendedFace);
            bool result = false;
            var surfaceIds = extendedFace.LocalOpIdsFromAttribute();
            foreach (var id in surfaceIds)
            {
                // The per-id dictionaries made here are the ones the true results and the
                // top-level false results are written into.
                if (!knownResults.TryGetValue(id, out var knownResult))
                {
                    knownResult = new Dictionary<IwFace, bool>();
                    knownResults[id] = knownResult;
                }

                if (knownResult.TryGetValue(extendedFace, out result))
                {
                    return result;
                }
            }

            var causingIds = extendedFace.CausingIdsFromAttribute();
            var adjacentByEdgeFaces = extendedFace.EnumerateEdges().SelectMany((f) => f.EnumerateFaces())
                .Where(f => f != extendedFace).ToHashSet();
            // Example: causing ids {3} and an adjacent original face with ids {3, 5} give true.
            if (adjacentByEdgeFaces.Any((f) => f.IsOriginalFace() && f.LocalOpIdsFromAttribute().Intersect(causingIds).Any()))
            {
                result = true;
            }
            else if (extendedFace.EnumerateVertices().SelectMany((v) => v.EnumerateFaces())
                     .Where((f) => f != extendedFace && !adjacentByEdgeFaces.Contains(f)).Where((f) =>
                         f.IsOriginalFace() && f.LocalOpIdsFromAttribute().Intersect(causingIds).Any() &&
                         f.EnumerateVertices().Intersect(extendedFace.EnumerateVertices()).Count() == 1).Any())
            {
                result = true;
            }
            else
            {
                result = adjacentByEdgeFaces.Where((f) => !visited.Contains(f) && !excludedFaces.Contains(f) &&
                                                          f.LocalOpIdsFromAttribute().Intersect(surfaceIds)
                                                              .Any())
                    .Where((f) => IsConnectedToOriginalFaceViaSurfaceRecursion(f, knownResults, excludedFaces, visited))
                    .Any();
            }

            // True results are cached under every id of the face, so later queries through any
            // shared id return early.
            if (result)
            {
                foreach (var id in surfaceIds)
                {
                    knownResults[id][extendedFace] = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Joins the per-face boxes into one extent; DetectShells uses it for the containment tests
        /// and the volume sort.
        /// </summary>
        internal static IwExtent3d CalculateFacesBoundingBox(List<IwFace> faces)
        {
            IwExtent3dBuilder iwExtent3dBuilder = default(IwExtent3dBuilder);
            IwExtent3d? iwExtent3d;
            foreach (IwFace iwFace in faces)
            {
                iwExtent3d = iwFace.CalculateBoundingBox(true);
                iwExtent3dBuilder.AddExtent(iwExtent3d);
            }

            iwExtent3d = iwExtent3dBuilder.ToExtent(0);
            return iwExtent3d.Value;
        }
    }
}
