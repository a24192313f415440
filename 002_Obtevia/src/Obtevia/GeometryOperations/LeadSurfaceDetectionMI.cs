/*
 * Finds pairs of roughly parallel, opposing surface clusters ("lead surfaces") across a set of
 * labeled breps and returns them as LeadSurfaces objects. Faces are first grouped into
 * FacesCluster objects: chains of slightly angled planar faces are fitted to one surface, and the
 * remaining faces are keyed by their world-space surface through a tolerance-based
 * SurfaceEqualityComparer. Clusters are then merged with a coarser comparer, grouped into parallel
 * classes and paired by direction, facing normals and a consistent offset. The surviving pairs are
 * given a reference and an opposite side, recorded per brep, and flipped so that adjacent pairs
 * agree. FacesCluster caches its momentum, bounding box and pseudo-box, and AddFaces clears only
 * the momentum cache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using Obtevia.FloodFill;
using OblaVio.BoundingBoxes;
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using Obtevia.Graph;
using OblaVio.MathUtilities;
using OblaVio.Transformations;
using OblaVio;
using OblaVio.Graph;
using OblaVio.SurfaceAnalysis;


namespace Obtevia.GeometryOperations
{
    public static partial class LeadSurfaceDetectionMI
    {

        private const double _accFaceArea = 0.0001;  //sqm
        private const int _maxNumberCandidateSurfaces = 1000;
        private const double _maxFitRegressionFactor = 3;
        private const double _maxAngleFromBestFitPlaneDegrees = 5;



        /// <summary>
        /// Entry point for an unknown thickness. It passes a null thickness, so the private
        /// overload uses distTol unchanged and applies the small-cluster area cut-offs and
        /// FilterOffSmallClusters.
        /// </summary>
        public static List<LeadSurfaces> DetectLeadSurfacesMI(this IEnumerable<LabeledBrep> breps, IEnumerable<IwVector3d> optPointsOnRefSurface, double distTol, double angleTolDeg)
        {
            return DetectLeadSurfacesMI(breps, optPointsOnRefSurface, null, distTol, angleTolDeg);
        }

        /// <summary>
        /// Entry point for a known thickness, with the angle tolerance fixed at .01. For example,
        /// knownThickness 2 and distTol 0.05 give a comparer tolerance of min(0.05, 0.02) = 0.02,
        /// and only pairs whose offset equals 2 within distTol are kept.
        /// </summary>
        public static List<LeadSurfaces> DetectLeadSurfacesMI(this IEnumerable<LabeledBrep> breps, double knownThickness, IEnumerable<IwVector3d> optPointsOnRefSurface, double distTol)
        {
            return DetectLeadSurfacesMI(breps, optPointsOnRefSurface, knownThickness, distTol, .01);
        }

        /// <summary>
        /// Moves the face's surface into world space with the brep's transformation, so faces of
        /// different breps that lie on the same world surface fall into one cluster. The lookup
        /// goes through the dictionary's tolerant comparer, so the key stays the first surface seen
        /// for that cluster, and the face's indices can lower the cluster's minimum indices.
        /// </summary>
        private static void AddFace(Face face, LabeledBrep lbBrep, int brepIdx, int faceIdx, ref Dictionary<IwSurface, FacesCluster> facesClusters)
        {
            IwSurface surface = face.GetSurface(false).GetTransformed(lbBrep.Transformation);
            if (facesClusters.TryGetValue(surface, out FacesCluster cluster))
            {
                cluster.AddFace(face, lbBrep, brepIdx, faceIdx);
                return;
            }

            facesClusters.Add(surface, new FacesCluster(face, surface, lbBrep, brepIdx, faceIdx));
        }

        /// <summary>
        /// Turns one flood-filled face set and its fitted surface into a cluster. facesSet must be
        /// non-empty because First() throws otherwise. int.MaxValue indices leave MinFaceIdx at
        /// int.MaxValue, so these clusters sort after indexed clusters in
        /// AssignReferenceAndOppositeSides. Marking the cluster as interpolating makes later code
        /// use SharedSurface as it is instead of refitting it from the faces. Dictionary.Add throws
        /// if a comparer-equal surface is already a key.
        /// </summary>
        private static void AddCluster(HashSet<Face> facesSet, IwSurface surface, LabeledBrep lbBrep, ref Dictionary<IwSurface, FacesCluster> facesClusters)
        {
            FacesCluster cluster = new FacesCluster(facesSet.First(), surface, lbBrep, int.MaxValue, int.MaxValue);
            foreach (Face face in facesSet.Skip(1))
            {
                cluster.AddFace(face, lbBrep, int.MaxValue, int.MaxValue);
            }

            cluster.IsInterpolatingSurface = true;
            facesClusters.Add(surface, cluster);
        }

        private static List<LeadSurfaces> DetectLeadSurfacesMI(this IEnumerable<LabeledBrep> breps, IEnumerable<IwVector3d> optPointsOnRefSurface, double? optThickness, double distTol, double angleTolDeg)
        {
            // The comparer tolerance is distTol, or 1% of the known thickness when that is
            // smaller, so thin parts are not clustered with a tolerance near their own thickness.
            double dTol = Math.Min(distTol, !optThickness.HasValue ? distTol : (double)optThickness * .01);
            // facesClusters uses the fine comparer; mergedClusters uses the constructor with an
            // explicit hash base, which hashes with a factor of 6 instead of 10 and therefore uses
            // coarser buckets when the two dictionaries are merged.
            Dictionary<IwSurface, FacesCluster> facesClusters = new(new SurfaceEqualityComparer(dTol));
            Dictionary<IwSurface, FacesCluster> mergedClusters = new(new SurfaceEqualityComparer((0.314, 0.314, 0.314), dTol));

            // Passed as the minimum set size: flood-filled chains with fewer than 5 faces are not
            // fitted, and their faces are clustered one by one in the next pass.
            int nrExpectedBeams = 5;
            HashSet<Face> totalFacesInvolved = new HashSet<Face>();

            foreach (LabeledBrep brep in breps)
            {
                foreach ((HashSet<Face> fs, IwSurface surface) in ObtainNearlyTangentFacesSetWithFittedSurface(brep, nrExpectedBeams, distTol))
                {
                    AddCluster(fs, surface, brep, ref facesClusters);
                    // Collects every face that is already in a fitted cluster so that the second
                    // pass skips it and no face sits in two clusters. The set is rebuilt on each
                    // concatenation.
                    totalFacesInvolved = totalFacesInvolved.Concat(fs).ToHashSet();
                }
            }

            // faceCounter is not reset per brep, so it is a running face index across all input
            // breps; a cluster's MinFaceIdx therefore records the first position where any of its
            // faces appears in the input order.
            int brepIdx = 0;
            int faceCounter = 0;
            foreach (LabeledBrep brep in breps)
            {
                foreach (Face face in brep.Brep.EnumerateFaces())
                {
                    if (!totalFacesInvolved.Contains(face))
                    {
                        AddFace(face, brep, brepIdx, faceCounter, ref facesClusters);
                    }
                    faceCounter += 1;
                }
                brepIdx += 1;
            }


            //check for parallel different planes and cylinders with different radius (which have no known thickness)
            if (facesClusters.Any())
            {
                foreach (var keyValue in facesClusters)
                {
                    // Each fine cluster is looked up by its SharedSurface under the coarse
                    // comparer. A match absorbs its faces and area; otherwise the same
                    // FacesCluster object is inserted, so both dictionaries can refer to, and
                    // mutate, shared instances.
                    FacesCluster valueCluster = keyValue.Value;

                    if (mergedClusters.TryGetValue(valueCluster.SharedSurface, out FacesCluster addToCluster))
                    {
                        addToCluster.AddCluster(in valueCluster);
                    }
                    else
                    {
                        mergedClusters.Add(keyValue.Key, valueCluster);
                    }
                }

                // Only clusters on surfaces other than planes and cylinders, largest area first;
                // these are the candidates for parallel-class grouping.
                List<FacesCluster> validClusters = mergedClusters.Select(cl => cl.Value)
                    .Where(cl => !cl.IsExtendableSurface)
                    .OrderByDescending(cl => cl.Area).ToList();

                List<List<(double, List<FacesCluster>)>> facesClustersLists = null;
                List<FacesCluster> extendableFacesCL = new();

                // Parallel grouping runs only for more than two such clusters, and its classes may
                // already be joined into single clusters. Otherwise facesClustersLists stays null,
                // ParallelClassesMapping reports nothing, and CheckDist alone decides the offsets.
                if (validClusters.Count > 2)
                {
                    facesClustersLists = GroupParallelClusters(validClusters, distTol);

                    foreach (var faceClustersList in facesClustersLists)
                    {
                        foreach (var parallelClass in faceClustersList)
                        {
                            List<FacesCluster> parallelConsistent = parallelClass.Item2;
                            extendableFacesCL.AddRange(parallelConsistent);
                        }
                    }
                }
                else
                {
                    extendableFacesCL.AddRange(validClusters);
                }

                // Planes and cylinders join the candidate list unchanged, after the grouped or
                // plain non-extendable clusters.
                extendableFacesCL.AddRange(mergedClusters.Select(cl => cl.Value).Where(s => s.IsExtendableSurface));

                // Sorts by descending main-momentum value, so index 0 is the dominant cluster and
                // the pair loops below visit larger clusters first.
                extendableFacesCL.Sort((c1, c2) => c2.GetMainMomentum().Item1.CompareTo(c1.GetMainMomentum().Item1));
                List<(double, (FacesCluster right, FacesCluster opposite ))> topCandidates = new();
                HashSet<FacesCluster> mergedCandidates = new();
                // The assertion only throws in debug builds; an empty list would otherwise fail at
                // the [0] access on the next line.
                IwAssert.IsTrueDebugThrow(extendableFacesCL.Any());
                // maxArea is the largest momentum value, not a face area, and relDistTol is 5% of
                // it. For example, a top value of 200 gives a cut-off of 10.
                double maxArea = extendableFacesCL[0].GetMainMomentum().Item1;
                // The brep ids of the dominant cluster. The area cut-off below only applies to
                // clusters that span exactly this set of breps in any order.
                var modelDomains = extendableFacesCL[0].Breps.Select(br => br.Id).ToList();
                var maxRadius = extendableFacesCL.Max(f => f.Area);
                bool bHasNotKnownThickness = !optThickness.HasValue;
                bool bHasKnownThickness = optThickness.HasValue;
                double relDistTol = .05 * maxArea; //tolerance for area check
                // Each unordered pair is visited once (j > i). With an unknown thickness, a
                // cluster from the same breps as the dominant one whose momentum is below
                // relDistTol stops the outer loop entirely, or, in the inner loop, ends the
                // comparisons for cluster i. For example, with a cut-off of 10, a same-brep
                // cluster of 8 at position i ends the whole search.
                for (int i = 0; i < extendableFacesCL.Count; i++)
                {
                    var extendableSurfaceFacesCluster = extendableFacesCL[i];
                    if (bHasNotKnownThickness)
                    {
                        if (modelDomains.ScrambledEquals(extendableSurfaceFacesCluster.Breps.Select((br => br.Id))))
                        {
                            if (extendableSurfaceFacesCluster.GetMainMomentum().Item1 < relDistTol)
                                break;
                        }
                    }
                    for (int j = i + 1; j < extendableFacesCL.Count; j++)
                    {
                        var comparingExtendableSurfaceFacesCluster = extendableFacesCL[j];
                        if (bHasNotKnownThickness)
                        {
                            if (modelDomains.ScrambledEquals(comparingExtendableSurfaceFacesCluster.Breps.Select((br => br.Id))))
                            {
                                if (comparingExtendableSurfaceFacesCluster.GetMainMomentum().Item1 < relDistTol)
                                    break;
                            }
                        }
                        // A pair must first be parallel or antiparallel with opposed face normals.
                        // Its offset then comes from the parallel mapping when both clusters are
                        // in one class, or from CheckDist when neither is mapped. A pair with only
                        // one mapped cluster gets no offset and is dropped.
                        if (CheckDirection(in extendableSurfaceFacesCluster, in comparingExtendableSurfaceFacesCluster))
                        {
                            bool bFoundInMapping = ParallelClassesMapping(facesClustersLists, extendableFacesCL[i], comparingExtendableSurfaceFacesCluster, out bool existInMap, out double distParCl);

                            if (bFoundInMapping || (!existInMap && CheckDist(extendableFacesCL[i], comparingExtendableSurfaceFacesCluster, out distParCl)))
                            {
                                // With a known thickness, the offset must match it within distTol;
                                // with no thickness, every consistent offset is accepted.
                                if (!optThickness.HasValue || DoubleCompare.Equal(distParCl, (double)optThickness, distTol))
                                {
                                    // A zero offset means the two clusters lie on the same
                                    // surface, so they become merge candidates; any other offset
                                    // makes the pair a candidate with that offset as its
                                    // thickness.
                                    if (DoubleCompare.Zero(distParCl, distTol))
                                    {
                                        mergedCandidates.Add(extendableFacesCL[i]);
                                        mergedCandidates.Add(comparingExtendableSurfaceFacesCluster);
                                    }
                                    else
                                    {
                                        topCandidates.Add((distParCl, (extendableFacesCL[i], comparingExtendableSurfaceFacesCluster)));
                                    }
                                }
                            }
                        }
                    }
                }

                (List<(FacesCluster,FacesCluster)> finalResultList, bool bMightBeLayeredStructure) = EvaluateFinally(topCandidates, mergedCandidates, distTol);

                // EvaluateFinally turns the candidates into final pairs plus a layered-structure
                // flag. Only the unknown-thickness case goes through FilterOffSmallClusters, which
                // uses that flag and the number of breps.
                List<(FacesCluster , FacesCluster )> resultList = optThickness.HasValue ? finalResultList : FilterOffSmallClusters(finalResultList,breps.Count(), in mergedClusters, in bMightBeLayeredStructure);

                // A null result list makes the method fall through and return null.
                if (resultList != null)
                {
                    List<LeadSurfaces> compositeLeadSurfaces = new();

                    foreach ((FacesCluster cluster1, FacesCluster cluster2) in resultList)
                    {
                        (FacesCluster forSide1, FacesCluster forSide2) = AssignReferenceAndOppositeSides(in cluster1, in cluster2, optPointsOnRefSurface, breps);

                        // Non-interpolating sides get a surface refitted from their faces in world
                        // space, with a flag from SurfaceFromLeadFaces; interpolating sides were
                        // fitted earlier and are taken as they are with the flag set to true.
                        IwSurface surface1, surface2;
                        bool bExact1, bExact2;

                        if (!forSide1.IsInterpolatingSurface)
                        {
                            (surface1, bExact1) = LeadSurfaces.SurfaceFromLeadFaces([forSide1.SharedSurface],
                                FacesWithTransformations(forSide1, breps), distTol);
                        }
                        else
                        {
                            surface1 = forSide1.SharedSurface;
                            bExact1 = true;

                        }

                        if (!forSide2.IsInterpolatingSurface)
                        {
                            (surface2, bExact2) = LeadSurfaces.SurfaceFromLeadFaces([forSide2.SharedSurface],
                                FacesWithTransformations(forSide2, breps), distTol);
                        }
                        else
                        {
                            surface2 = forSide2.SharedSurface;
                            bExact2 = true;

                        }

                        // True only when both clusters of the pair came from fitted face chains or
                        // joined parallel classes.
                        bool isBasedOnInterpolatingSurfaces = cluster1.IsInterpolatingSurface && cluster2.IsInterpolatingSurface;
                        var singleLeadSurf = new LeadSurfaces(surface1, bExact1, surface2, bExact2, distTol, isBasedOnInterpolatingSurfaces);


                        // For each brep, the face indices on each side are recorded. A brep with
                        // no faces on a side gets no entry for that side.
                        foreach (LabeledBrep brep in breps)
                        {
                            var forSide1Faces = forSide1.Faces(brep).Select(f => f.GetIndex()).ToList();

                            if (forSide1Faces.Any())
                            {
                                singleLeadSurf.SetReferenceFacesForBrep(brep, forSide1Faces);
                            }

                            var forSide2Faces = forSide2.Faces(brep).Select(f => f.GetIndex()).ToList();

                            if (forSide2Faces.Any())
                            {
                                singleLeadSurf.SetOpposingFacesForBrep(brep, forSide2Faces);
                            }

                        }

                        compositeLeadSurfaces.Add(singleLeadSurf);
                    }

                    // Alignment may remove pairs and append flipped copies, so the returned order
                    // can differ from the order built here.
                    AlignAdjacentLeadSurfaces(compositeLeadSurfaces, breps);
                    return compositeLeadSurfaces;
                }
            }

            // Reached when no cluster was built at all or no pair list was produced.
            return null;
        }
        
        /// <summary>
        /// Keeps the large pairs from the evaluated list, largest combined area first. A pair
        /// passes when its smaller cluster exceeds DIV times the current average area of the
        /// remaining clusters and also exceeds a share of the total area. For example, 3 pairs and
        /// 2 breps give 1/10/3 = 1/30; with a total area of 300, the smaller cluster must exceed
        /// 10. Accepted clusters leave the pool, so the average is recomputed for each pair, and
        /// the loop stops once fewer than two clusters remain.
        /// </summary>
        private static List<(FacesCluster, FacesCluster)> FilterOffSmallClusters(List<(FacesCluster,FacesCluster)> resultList , int involvedBrepsCount, in Dictionary<IwSurface, FacesCluster> allClusters, in bool bMightBeLayeredStructure)
        {
            if (resultList.IsNullOrEmpty())
                return resultList;

            List<FacesCluster> restClusters = allClusters.Values.ToList();

            if (restClusters.IsNullOrEmpty())
                return resultList;

            List<(FacesCluster, FacesCluster)> filteredList = new();

            // A possibly layered structure lowers the bar to 20% of the average cluster area;
            // otherwise the smaller cluster needs 80% of it.
            double DIV = bMightBeLayeredStructure ? .2 : .8;

            double relSmallAcceptedPercentArea = 1.0 / 10.0 / Math.Max(resultList.Count, involvedBrepsCount);

            double allAreaSummed = allClusters.Sum(dict => dict.Value.Area);

            foreach (var clusterPair in resultList.OrderByDescending(pair => pair.Item1.Area + pair.Item2.Area))
            {
                FacesCluster surf1 = clusterPair.Item1;
                FacesCluster surf2 = clusterPair.Item2;

                double averageAreaCluster = restClusters.Sum(cl => cl.Area) / restClusters.Count;
                double areaMin = Math.Min(surf1.Area, surf2.Area);

                if ( areaMin > averageAreaCluster * DIV && areaMin > (allAreaSummed * relSmallAcceptedPercentArea))
                {
                    filteredList.Add((surf1, surf2));
                    restClusters.Remove(surf1);
                    restClusters.Remove(surf2);
                }

                if (restClusters.Count < 2)
                    break;
            }

            return filteredList;
        }


        /// <summary>
        /// By default the cluster with the lower BrepFacesMinIdx is the reference; on a tie (for
        /// example two fitted clusters, both at int.MaxValue) cluster2 comes first. Given points,
        /// the side whose surface has the smaller summed point distance (by more than 1e-10)
        /// becomes the reference. Without points, and with at most 20 faces per cluster, the
        /// weighted edge-sample distances decide: the cost for second is computed fully, and if
        /// first's running sum passes it, second is closer to the edges and becomes the reference.
        /// </summary>
        private static (FacesCluster, FacesCluster) AssignReferenceAndOppositeSides(in FacesCluster cluster1, in FacesCluster cluster2, IEnumerable<IwVector3d> optPointsOnRefSurface, IEnumerable<LabeledBrep> brepsInvolved)
        {
            FacesCluster first, second;
            if (cluster1.BrepFacesMinIdx < cluster2.BrepFacesMinIdx)
            {
                first = cluster1;
                second = cluster2;
            }
            else
            {
                first = cluster2;
                second = cluster1;
            }

            if (!optPointsOnRefSurface.IsNullOrEmpty())
            {
                IwSurface surf1 = first.SharedSurface;
                IwSurface surf2 = second.SharedSurface;

                double key = optPointsOnRefSurface.Sum(pt => surf1.DistanceToPoint(pt, true, false));

                if (DoubleCompare.Less(optPointsOnRefSurface.Sum(pt => surf2.DistanceToPoint(pt, true, false)), key, 1e-10))
                {
                    return (second, first);
                }
                return (first, second);
            }

            // Clusters with many faces skip the edge-integral test and keep the index order, so
            // large models avoid sampling every edge.
            if (cluster1.Count > 20 || cluster2.Count > 20)
            {
                return (first, second);
            }

            List<(IwVector3d, double)> list = brepsInvolved.SelectMany(b => b.Brep.SampleEdges()
                .Select(pw => (b.Transformation.TransformPoint(pw.Item1), pw.Item2))).ToList();
            // The full cost of the second surface is the comparison bound, and 1e-10 of it is the
            // rounding margin. For example, if second costs 4.0 and first's sum reaches 4.2
            // partway through, the loop stops early and returns exceeded, so the pair is swapped.
            double maxAllowedCost = ApproximateEdgeIntegral(second.SharedSurface, list).Item1;
            double minValue = maxAllowedCost * 1e-10;
            bool isSecondCloser = ApproximateEdgeIntegral(first.SharedSurface, list, maxAllowedCost, minValue).Item2;
            if (isSecondCloser)
            {
                return (second, first);
            }
            return (first, second);
        }

        /// <summary>
        /// Makes the orientation consistent among lead surfaces whose faces touch. Every reference
        /// and opposite face is mapped to its LeadSurfaces; a face listed twice keeps its last
        /// mapping. Connected components with more than one face are built from a face graph, and
        /// only the largest is used. Whatever role the set's first face has becomes the norm: faces
        /// of that component in the other role mark their lead surface to be flipped.
        /// </summary>
        private static void AlignAdjacentLeadSurfaces(List<LeadSurfaces> compositeLeadSurfaces, IEnumerable<LabeledBrep> lbBrepsInvolved)
        {
            if (compositeLeadSurfaces.Count < 2) return;

            Dictionary<Face, (LeadSurfaces, LabeledBrep)> referenceFaces = new();
            Dictionary<Face, (LeadSurfaces, LabeledBrep)> oppositeFaces = new();

            foreach (LeadSurfaces ls in compositeLeadSurfaces)
            {
                foreach (LabeledBrep lbBrep in lbBrepsInvolved)
                {
                    foreach (Face face in ls.GetReferenceFaces(lbBrep))
                    {
                        referenceFaces[face] = (ls, lbBrep);
                    }

                    foreach (Face face in ls.GetOpposingFaces(lbBrep))
                    {
                        oppositeFaces[face] = (ls, lbBrep);
                    }
                }
            }

            List<HashSet<Face>> graphComponents = new();

            var graph = GraphUtilities.CreateFromFaces(referenceFaces.Keys.Concat(oppositeFaces.Keys), true, true);

            // A null graph aborts with an ArgumentException instead of returning silently.
            if (graph == null) throw new ArgumentException("Cannot create graph from faces");

            var connectivityComponents = graph.GetConnectivityComponentsVertices();

            foreach (var vertices in connectivityComponents)
            {
                var componentGraphFaces = vertices.Select(vertex => vertex.Attribute).ToHashSet();
                if (componentGraphFaces.Count > 1)
                {
                    graphComponents.Add(componentGraphFaces);
                }
            }

            if (graphComponents.Any())
            {
                HashSet<Face> majorityComponent = graphComponents.OrderByDescending(set => set.Count).First();

                var firstFace = majorityComponent.First();
                // If the first face is a reference face, the other faces in the component that are
                // opposite faces decide which pairs get flipped; otherwise the reference faces do.
                // A face found in both maps counts as a reference face here.
                var invertFlipMode = referenceFaces.ContainsKey(firstFace);

                List<LeadSurfaces> leadSurfacesToFlip = new();

                foreach (var face in majorityComponent)
                {
                    if (!face.Equals(firstFace))
                    {
                        if (invertFlipMode)
                        {
                            if (oppositeFaces.TryGetValue(face, out var tuple))
                            {
                                leadSurfacesToFlip.Add(tuple.Item1);
                            }

                        }
                        else
                        {
                            if (referenceFaces.TryGetValue(face, out var tuple))
                            {
                                leadSurfacesToFlip.Add(tuple.Item1);
                            }
                        }
                    }
                }

                // Pairs are removed and their flipped copies appended, so the list order changes.
                // A pair found more than once is added only once.
                compositeLeadSurfaces.RemoveAll((ls) => leadSurfacesToFlip.Contains(ls));
                compositeLeadSurfaces.AddRange(leadSurfacesToFlip.Distinct().Select(ls => ls.Flip()));
            }
        }

        /// <summary>
        /// Pairs each face of the cluster with its brep's world transformation, in the order of the
        /// input breps. Breps that contribute no face to the cluster add nothing.
        /// </summary>
        private static IList<(Face, TransformSRT)> FacesWithTransformations(in FacesCluster cluster, in IEnumerable<LabeledBrep> lbBreps)
        {
            var outList = new List<(Face, TransformSRT)>();
            foreach (var lbBrep in lbBreps)
            {
                foreach (var face in cluster.Faces(lbBrep))
                {
                    outList.Add((face, lbBrep.Transformation));
                }
            }
            return outList;
        }

        /// <summary>
        /// Estimates the offset between two clusters from sample points on the first cluster
        /// measured against the second cluster's surface. It uses the median distance (element at
        /// floor(n/2) of the sorted list, or the smallest for n ≤ 2) and the median squared
        /// deviation from it. The relative spread k must stay below 0.15. For example, distances
        /// 1.9, 2.0, 2.0, 2.1 and 2.5 give a median of 2.0 and squared deviations 0, 0, .01, .01
        /// and .25, whose median is .01; k = 0.1/2.0 = 0.05, so the thickness is 2.0.
        /// </summary>
        private static bool CheckDist(in FacesCluster firstCluster, in FacesCluster cluster, out double thickness)
        {
        
            List<double> distances = new();
            var nextCluster = cluster.SharedSurface;

            foreach (var point in firstCluster.SamplePoints)
            {
                // The third DistanceToPoint argument differs depending on whether the second
                // cluster lies on a plane or cylinder.
                distances.Add(cluster.IsExtendableSurface
                    ? nextCluster.DistanceToPoint(point, true, false)
                    : nextCluster.DistanceToPoint(point, true, true));
            }

            // Without sample points there is no offset, and the pair is rejected.
            if (!distances.Any())
            {
                thickness = 0;
                return false;
            }

            distances.Sort();
            double medianDistance = distances.Count > 2 ? distances[(int)(distances.Count / 2.0)] : distances.First();

            List<double> quadraticDistances = distances.Select(distance => (distance - medianDistance) * (distance - medianDistance)).ToList();
            quadraticDistances.Sort();
            double medianQD = quadraticDistances.Count > 2 ? quadraticDistances[(int)(quadraticDistances.Count / 2.0)] : quadraticDistances.First();


            // A zero median means the clusters coincide. It returns true with thickness 0, which
            // the caller treats as a merge candidate; this check also prevents the division below
            // by zero.
            if (DoubleCompare.Zero(medianDistance, tol: 1e-10))
            {
                thickness = 0;
                return true;
            }

            double k = Math.Sqrt(medianQD) / medianDistance;

            if (k < .15)
            {
                thickness = medianDistance;
                return true;
            }

            thickness = 0;
            return false;
        }

        /// <summary>
        /// Compares the clusters' main momentum axes: within 5° for two planes or cylinders,
        /// otherwise within 20°, either parallel or antiparallel (for example, 178° passes because
        /// 180 − 178 = 2). The faces must also point against each other.
        /// </summary>
        private static bool CheckDirection(in FacesCluster firstCluster, in FacesCluster otherCluster)
        {
            double ang = firstCluster.IsExtendableSurface && otherCluster.IsExtendableSurface ? 5.0 : 20.0;

            double maxAngle = firstCluster.GetMainMomentum().Item2
                .AngleBetweenInDegrees(otherCluster.GetMainMomentum().Item2);
            
            return (maxAngle < ang || 180.0 - maxAngle < ang) && CheckFacesNormalsDirection(in firstCluster, in otherCluster);
        }

        /// <summary>
        /// Checks that the two clusters' faces point in roughly opposite directions. It takes a
        /// point and normal on the first face of the first cluster, moves the point to world space,
        /// projects it onto the other surface, maps that point back into each of the other
        /// cluster's breps and uses the first face that gives a normal. A dot product of unit
        /// normals below −0.5 means the normals are more than 120° apart. Fitted clusters skip the
        /// test, and any failed lookup rejects the pair.
        /// </summary>
        private static bool CheckFacesNormalsDirection(in FacesCluster firstCluster, in FacesCluster otherCluster)
        {
            if (firstCluster.IsInterpolatingSurface || otherCluster.IsInterpolatingSurface)
                return true;
            
            var firstLbBrep = firstCluster.Breps.First();

            Face firstClusterFirstFace = firstCluster.Faces(firstLbBrep).First();

            IwVector3d? optPointInFace = firstClusterFirstFace.GetPointInFace();

            if (!optPointInFace.HasValue)
            {
                return false;
            }

            IwVector3d pointInFace = optPointInFace.Value;
            IwVector3d? optFaceNormal = firstClusterFirstFace.GetFaceNormalInPoint(pointInFace, 0.1);

            if (!optFaceNormal.HasValue)
            {
                return false;
            }

            TransformSRT transformSRT = firstLbBrep.Transformation;
            IwVector3d transformedNormal = transformSRT.TransformVector(optFaceNormal.Value);
            IwVector3d firstNormal = transformedNormal.Normalize();

            var pointTransformed = transformSRT.TransformPoint(optPointInFace.Value);
            var otherSurface = otherCluster.SharedSurface;
            var optClosestPoint = otherSurface.ClosestPointTo(pointTransformed, true);
            if (!optClosestPoint.HasValue)
            {
                return false;
            }

            IwVector3d? otherNormal = null;

            foreach (LabeledBrep breps in otherCluster.Breps)
            {
                var TransfClosestBrep = breps.Transformation;


                // When the scale is zero, no inversion is attempted; a unit-scale transform with
                // the negated translation and the same axes is used instead.
                TransformSRT strt = DoubleCompare.Equal(TransfClosestBrep.Scale, 0, tol: 1e-10)
                    ? new TransformSRT(-TransfClosestBrep.Translation, TransfClosestBrep.XAxis, TransfClosestBrep.YAxis, 1)
                    : TransfClosestBrep.Invert();
                foreach (Face face in otherCluster.Faces(breps))
                {
                    IwVector3d localPoint = strt.TransformPoint(optClosestPoint.Value);

                    IwVector3d? optOtherFaceNormal = face.GetFaceNormalInPoint(localPoint, 0.1);
                    if (optOtherFaceNormal.HasValue)
                    {
                        otherNormal = new IwVector3d?(TransfClosestBrep.TransformVector(optOtherFaceNormal.Value).Normalize());
                        break;
                    }
                }

                if (otherNormal.HasValue)
                {
                    break;
                }
            }

            if (!otherNormal.HasValue)
            {
                return false;
            }

            IwVector3d otherNormalValue = otherNormal.Value;
            double num = firstNormal.Dot(otherNormalValue);
            return num < -0.5;
        }

        /// <summary>
        /// Accepts when the cluster normal is within 0.5236 rad (30°) of dir, or more than 2.618
        /// rad (150°) from it, so that both orientations of the axis pass.
        /// </summary>
        private static bool NormalOk(in FacesCluster clust, in IwVector3d dir)
        {
            double angleRad = clust.GetNormalDirection().AngleBetweenInRadians(dir);
            return angleRad < 0.5235987755982988 || angleRad > 2.6179938779914944;
        }

        /// <summary>
        /// Groups candidate pairs by thickness and returns the group with the largest total area of
        /// both clusters. The tolerant comparer makes a thickness join the first existing key
        /// within tolerance; keys stay the first thickness seen, so grouping depends on the order
        /// of the input. Empty input makes First() throw.
        /// </summary>
        private static List<(FacesCluster, FacesCluster)> ComposeLeadSurfacesSegments(List<(double, (FacesCluster, FacesCluster))> topCandidates, double tolerance)
        {
            var topGroupedBySimilarThickness = new Dictionary<double, List<(FacesCluster, FacesCluster)>>(new ComparerDoubleTolerant(tolerance));
            foreach (var (thickness, leadSurface) in topCandidates)
            {
                if (topGroupedBySimilarThickness.TryGetValue(thickness, out var cluster))
                {
                    cluster.Add(leadSurface);
                }
                else
                {
                    topGroupedBySimilarThickness[thickness] = new List<(FacesCluster, FacesCluster)>() { leadSurface };
                }
            }

            return topGroupedBySimilarThickness.ToList().OrderByDescending(x=>x.Value.Sum(pair=> pair.Item1.Area + pair.Item2.Area)).First().Value;
        }

        /// <summary>
        /// Within each offset bucket of one parallel class that holds two or more clusters, fits
        /// one common surface through all their faces in world space. On success, the faces of the
        /// other clusters are moved into the first cluster (without area recomputation, so their
        /// areas are added explicitly), its surface is replaced, it is marked as interpolating, and
        /// the bucket is reduced to that single cluster. A failed fit leaves the bucket unchanged.
        /// </summary>
        private static void JoinSimilarClusters(List<(double, List<FacesCluster>)> groupsOfClustersToJoin, double tolerance)
        {
            for (int i = 0; i < groupsOfClustersToJoin.Count; i++)
            {
                (double dist, List<FacesCluster> clusters) = groupsOfClustersToJoin[i];

                if (clusters.Count >= 2)
                {
                    List<(Face, TransformSRT)> facesWithTransformations = new List<(Face, TransformSRT)>();

                    foreach (FacesCluster cluster in clusters)
                    {
                        foreach (var breps in cluster.Breps)
                        {
                            foreach (var face in cluster.Faces(breps))
                            {
                                facesWithTransformations.Add((face, breps.Transformation));
                            }
                        }
                    }

                    IwSurface commonSurface = LeadSurfaces.SurfaceFromLeadFaces(clusters.Select(c => c.SharedSurface).ToList(), facesWithTransformations, tolerance).Item1;

                    if (commonSurface != null)
                    {
                        FacesCluster clusterWithJoined = clusters[0];
                        foreach (var joinCluster in clusters.Skip(1))
                        {
                            foreach (var labeledBrep in joinCluster.Breps)
                            {
                                clusterWithJoined.AddFaces(joinCluster.Faces(labeledBrep), labeledBrep);
                            }
                            clusterWithJoined.Area += joinCluster.Area;
                        }

                        clusterWithJoined.SharedSurface = commonSurface;
                        clusterWithJoined.IsInterpolatingSurface = true;

                        groupsOfClustersToJoin[i] = (dist, new List<FacesCluster> { clusterWithJoined });
                    }
                }
            }
        }

        /// <summary>
        /// Yields chains of faces joined across nearly tangent edges, each with a fitted surface.
        /// Seeds are planar faces not yet reached; every filled face is recorded, so it never seeds
        /// again, and is added to the not-spread set, so later fills cannot enter it. Only chains
        /// of at least minSetCount faces are yielded. The method is lazy, so the work happens as
        /// the caller enumerates.
        /// </summary>
        private static IEnumerable<(HashSet<Face>, IwSurface)> ObtainNearlyTangentFacesSetWithFittedSurface(LabeledBrep lbBep, int minSetCount, double distTol)
        {
            FloodFillNearlyTangentFacesConditions floodFillConds = new FloodFillNearlyTangentFacesConditions(isNearlyTangentAtEdge);
            HashSet<Face> totalFoundNearlyTangentFaces = new HashSet<Face>();
            foreach (Face faceToExplore in lbBep.Brep.EnumerateFaces())
            {
                if (faceToExplore.IsPlanar() && !totalFoundNearlyTangentFaces.Contains(faceToExplore))
                {
                    FloodFill<Face> floodFill = new FloodFill<Face>(floodFillConds);
                    floodFill.Fill(faceToExplore);
                    HashSet<Face> facesSet = new HashSet<Face>();
                    foreach (Face af in floodFill.Added)
                    {
                        facesSet.Add(af);
                        totalFoundNearlyTangentFaces.Add(af);
                    }

                    if (floodFill.Added.Count() >= minSetCount)
                    {
                        IwSurface surface = getFittedSurface(facesSet, lbBep, distTol);
                        yield return (facesSet, surface);
                    }

                    floodFillConds.AddFacesNotSpread(floodFill.Added);
                }
            }
        }

        /// <summary>
        /// An edge joins two faces when their normals differ by more than 0.01 rad and less than
        /// 0.1 rad (about 0.57° to 5.7°). Coplanar neighbours and sharp corners stop the fill.
        /// </summary>
        private static bool isNearlyTangentAtEdge(Edge edge, Face f1, Face f2)
        {
            IwVector3d item1 = f1.GetFaceNormal();
            IwVector3d item2 = f2.GetFaceNormal();
            double num = item1.AngleBetweenInRadians(item2);
            return num > 0.01 && num < 0.1;
        }

        /// <summary>
        /// Builds parallel classes as lists of (offset, clusters) buckets. Offsets are signed
        /// distances to the class's first cluster, negated when that cluster is reversed, so two
        /// clusters of one class are |offset1 − offset2| apart. A cluster enters the first class
        /// whose first cluster overlaps it and is parallel to it, joining an offset bucket within
        /// tolerance or opening a new one. Otherwise it starts a new class at offset 0. The
        /// tolerance grows tenfold when a fitted surface is involved.
        /// </summary>
        private static List<List<(double, List<FacesCluster>)>> GroupParallelClusters(List<FacesCluster> nonExtendableSurfaceClusters, double distTol)
        {
            List<List<(double, List<FacesCluster>)>> parallelMapping = new List<List<(double, List<FacesCluster>)>>();
            foreach (FacesCluster cluster in nonExtendableSurfaceClusters)
            {
                bool isParallel = false;
                foreach (List<(double, List<FacesCluster>)> parallelClass in parallelMapping)
                {
                    FacesCluster item = parallelClass[0].Item2[0];
                    if (HasSufficientOverlap((item, cluster), 0.05, true))
                    {
                        double distToTolMult = item.IsInterpolatingSurface || cluster.IsInterpolatingSurface ? DetectionUtilities.DistTolMultNURBSSampling * 10 : DetectionUtilities.DistTolMultNURBSSampling;
                        (bool par, bool rev, double dist) = DetectionUtilities.SurfaceIsParallelTo(item.SharedSurface, cluster.SharedSurface, distTol * distToTolMult, DetectionUtilities.AngleTolParallelNURBSDegrees);
                        if (rev)
                        {
                            dist *= -1;
                        }

                        if (par)
                        {
                            isParallel = true;
                            bool addedToExisting = false;
                            foreach ((double, List<FacesCluster>) valueTuple in parallelClass)
                            {
                                double dist2 = valueTuple.Item1;
                                List<FacesCluster> cl = valueTuple.Item2;

                                if (DoubleCompare.Equal(dist2, dist, distTol * distToTolMult))
                                {
                                    cl.Add(cluster);
                                    addedToExisting = true;
                                    break;
                                }
                            }
                            if (addedToExisting)
                            {
                                break;
                            }

                            parallelClass.Add((dist, new List<FacesCluster>() { cluster }));
                            break;
                        }
                    }
                }
                if (!isParallel)
                {
                    parallelMapping.Add(new List<(double, List<FacesCluster>)> { (0, new List<FacesCluster>() { cluster }) });
                }
            }

            foreach (List<(double, List<FacesCluster>)> groupsOfClusters in parallelMapping)
            {
                JoinSimilarClusters(groupsOfClusters, distTol);
            }
            return parallelMapping;
        }

        /// <summary>
        /// Returns true, with the difference of the two offsets, for the first class that contains
        /// both clusters. For example, offsets 0 and −2.5 give a distance of 2.5. existInMap
        /// becomes true as soon as either cluster is found in any class, which tells the caller not
        /// to fall back to CheckDist.
        /// </summary>
        private static bool ParallelClassesMapping(List<List<(double, List<FacesCluster>)>> parallelMapping, FacesCluster testCluster, FacesCluster testCluster2, out bool existInMap, out double dist)
        {
            dist = 0;
            existInMap = false;

            if (parallelMapping == null)
            {
                return false;
            }

            foreach (List<(double, List<FacesCluster>)> parallelClass in parallelMapping)
            {
                double? distance = GetClosestClusterDistanceForParallelClass(parallelClass, testCluster);
                double? distance2 = GetClosestClusterDistanceForParallelClass(parallelClass, testCluster2);

                if (distance.HasValue || distance2.HasValue)
                {
                    existInMap = true;

                    if (distance.HasValue && distance2.HasValue)
                    {
                        dist = Math.Abs((double)distance - (double)distance2);
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Finds the cluster by reference and returns the offset of its bucket, or null when the
        /// class does not contain it.
        /// </summary>
        private static double? GetClosestClusterDistanceForParallelClass(List<(double, List<FacesCluster>)> parallelClass, FacesCluster cluster)
        {
            foreach ((double dist, List<FacesCluster> parClass) in parallelClass)
            {
                foreach (FacesCluster par in parClass)
                {
                    if (cluster == par)
                    {
                        return dist;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Sums the weighted distances of the edge samples to the surface. Call it once without compCost to obtain the reference cost, then with that cost to stop as soon as it is exceeded.
        /// </summary>
        /// <param name="edgeSamples">(IwVector3d,double)  the double is to be understood as weight.</param>
        /// <param name="compCost">Cost to compare against; leave it at its default for the first call.</param>
        /// <param name="threshold">Have a threshold value around compCost to avoid rounding errors.</param>
        internal static (double cost, bool exceeded) ApproximateEdgeIntegral(IwSurface surface, List<(IwVector3d, double)> edgeSamples, double compCost = double.MaxValue, double threshold = 0)
        {
            double sum = 0;

            foreach ((IwVector3d point, double weight) in edgeSamples)
            {
                // With the default compCost the sum runs over every sample; with a given cost it
                // stops as soon as the weighted sum passes that cost plus the threshold margin.
                sum += weight * surface.DistanceToPoint(point, true, false);

                if (DoubleCompare.Greater(sum, compCost, threshold))
                {
                    return (sum, true);
                }
            }

            return (sum, false);
        }

        /// <summary>
        /// Returns the length of the periodic parameter interval, preferring U over V; a cylinder
        /// domain that is periodic in neither gives double.MaxValue.
        /// </summary>
        internal static double GetPeriodUVDomain(IwCylinder cyl)
        {
            if (cyl.PeriodicUVDomain.IsPeriodicU)
            {
                return cyl.PeriodicUVDomain.UInterval.GetLength();
            }
            else if (cyl.PeriodicUVDomain.IsPeriodicV)
            {
                return cyl.PeriodicUVDomain.VInterval.GetLength();
            }
            return double.MaxValue;
        }
       
        /// <summary>
        /// Projects both boxes onto dir through the origin and returns the overlap length divided
        /// by the shorter extent. For example, [0,10] and [6,8] give 2/2 = 1.0, and [0,10] and
        /// [8,14] give 2/6 ≈ 0.33; disjoint extents give null.
        /// </summary>
        internal static double? IntervalAlfOverlappOfResultingLeadSurfaces(in IwPseudoBox box1, in IwPseudoBox box2, in IwVector3d dir)
        {
            (double startO, double endO) = box1.GetIntervals().GetMinMaxAlongAxis(IwVector3d.Zero, dir);
            IwExtent1d extForCl2 = new IwExtent1d(startO, endO, false);
            (double startCl2, double endCl2) = box2.GetIntervals().GetMinMaxAlongAxis(IwVector3d.Zero, dir);
            IwExtent1d extForCl1 = new IwExtent1d(startCl2, endCl2, false);
            IwExtent1d? intersect = extForCl2.Intersect(extForCl1);
            if (!intersect.HasValue)
            {
                return null;
            }
            return intersect.Value.Length / Math.Min(extForCl2.Length, extForCl1.Length);
        }

       


        private partial class FacesCluster 
        {
            /// <summary>
            /// Count starts at 0 and MinBrepIdx and MinFaceIdx at int.MaxValue, so the first face
            /// sets Count to 1 and any real index becomes the minimum.
            /// </summary>
            public FacesCluster(Face firstFace, IwSurface commonSurface, LabeledBrep lbBrep, int brepIdx, int faceIdx)
            {
                _facesWithTransformations[lbBrep] = new HashSet<Face>() { firstFace };
                SharedSurface = commonSurface;
                Area = ApproximateArea(firstFace);
                Count += 1;
                if (MinBrepIdx > brepIdx)
                {
                    MinBrepIdx = brepIdx;
                }

                if (MinFaceIdx > faceIdx)
                {
                    MinFaceIdx = faceIdx;
                }
            }

            /// <summary>
            /// Adds the face under its brep, creating the brep's set on first use, and updates the
            /// area, the count and the minimum indices from the given indices.
            /// </summary>
            public void AddFace(Face face, LabeledBrep lbBrep, int brepIdx, int faceIdx)
            {
                if (_facesWithTransformations.TryGetValue(lbBrep, out HashSet<Face> faceList))
                {
                    faceList.Add(face);
                }
                else
                {
                    _facesWithTransformations[lbBrep] = new HashSet<Face>() { face };
                }

                Area += ApproximateArea(face);
                Count += 1;

                if (MinBrepIdx > brepIdx)
                {
                    MinBrepIdx = brepIdx;
                }
                if (MinFaceIdx > faceIdx)
                {
                    MinFaceIdx = faceIdx;
                }
            }

            /// <summary>
            /// Area changes only when bUpdateArea is set; AddCluster and JoinSimilarClusters add
            /// the other cluster's area themselves. The momentum cache is cleared so the next
            /// GetMainMomentum recomputes it with the new faces.
            /// </summary>
            public void AddFaces(in IEnumerable<Face> facesAdding, LabeledBrep lbBrep, bool bUpdateArea = false)
            {
                if (_facesWithTransformations.TryGetValue(lbBrep, out HashSet<Face> faceList))
                {
                    foreach (Face face in facesAdding) 
                    {
                        faceList.Add(face);
                    }
                }
                else
                {
                    _facesWithTransformations[lbBrep] = new HashSet<Face>(facesAdding);
                }

                Count += facesAdding.Count();
                if (bUpdateArea)
                {
                    Area += facesAdding.Sum(face => ApproximateArea(face));
                }

                _mainMomentumValue = null;
                _mainMomentumAxis = null;
            }

            /// <summary>
            /// Merges the other cluster brep by brep and adds its area once. Its minimum indices
            /// and interpolation flag are not carried over.
            /// </summary>
            public void AddCluster(in FacesCluster other)
            {
                foreach (var breps in other.Breps)
                {
                    var faces = other.Faces(breps);
                    AddFaces(in faces, breps);
                }

                Area += other.Area;
            }

            /// <summary>
            /// Builds the world-space box from every face's box, moved by its brep transformation,
            /// on the first call and caches it for later calls.
            /// </summary>
            public IwExtent3d GetBoundingBox()
            {
                if (!(_boundingBox.HasValue))
                {
                    var builder = new IwExtent3dBuilder();
                    foreach (var lbBrep in Breps)
                    {
                        var transformationSRT = lbBrep.Transformation;
                        foreach (var face in Faces(lbBrep))
                        {
                            var ext = face.CalculateBoundingBox();
                            ext = ext == null ? null : ext.Value.GetTransformed(transformationSRT);
                            builder.AddExtent(ext);
                        }
                    }
                    _boundingBox = builder.ToExtent();
                }

                return _boundingBox.Value;
            }

            /// <summary>
            ///  Assumes that refCS is the general ModelCS
            /// </summary>
            public IwPseudoBox GetPseudoBox(in IwBasis basisModelCS)
            {
                if (!_pseudoBox.HasValue)
                {
                    var builder = new IwPseudoBoxBuilder(basisModelCS);
                    foreach (var lbBrep in Breps)
                    {
                        var brep = !DoubleCompare.Zero(lbBrep.Transformation.Scale, 1e-10) ? lbBrep.Transformation.Invert() : TransformSRT.Identity();
                        foreach (var face in Faces(lbBrep))
                        {
                            _pseudoBox = face.CalculatePseudoBox(true, true, false, brep.TransformBasis(basisModelCS));
                            _pseudoBox = _pseudoBox == null ? null : _pseudoBox.Value.GetTransformed(lbBrep.Transformation);
                            builder.AddBox(_pseudoBox);
                        }
                    }
                    _pseudoBox = builder.ToPseudoBox();
                }

                return _pseudoBox.Value;
            }

            /// <summary>
            /// The breps that own at least one face of the cluster, in dictionary order.
            /// </summary>
            public IEnumerable<LabeledBrep> Breps
            {
                get
                {
                    return _facesWithTransformations.Keys;
                }
            }

            /// <summary>
            /// Yields nothing for a brep that has no faces in this cluster.
            /// </summary>
            public IEnumerable<Face> Faces(LabeledBrep lbBrep)
            {
                if (_facesWithTransformations.TryGetValue(lbBrep, out var faces))
                {
                    foreach (var face in faces)
                    {
                        yield return face;
                    }
                }
            }

            public IwSurface SharedSurface { get; set; }

            /// <summary>
            /// True for planes and cylinders, which the pairing code treats with tighter angles and
            /// which bypass parallel-class grouping.
            /// </summary>
            public bool IsExtendableSurface
            {
                get
                {
                    return (SharedSurface is IwPlane) || (SharedSurface as IwCylinder != null);
                }
            }

            public bool IsInterpolatingSurface { get; set; } = false;

            /// <summary>
            /// Minimal face index of all faces of all LabeledBreps.
            /// </summary>
            public int BrepFacesMinIdx { get => MinFaceIdx; }

            public double Area { get; set; } = 0;

            /// <summary>
            /// Computed lazily and cached until AddFaces clears it.
            /// </summary>
            public (double val, IwVector3d axis) GetMainMomentum()
            {
                if (!_mainMomentumValue.HasValue)
                {
                    CalcMainMomentum();
                }

                return (_mainMomentumValue.Value, _mainMomentumAxis.Value);
            }


            public int Count { get; private set; } = 0;

            private int MinBrepIdx { get; set; } = int.MaxValue;
            private int MinFaceIdx { get; set; } = int.MaxValue;

            /// <summary>
            /// Faces grouped by the labeled brep that owns them, so each face can be moved to world
            /// space with its brep's transformation.
            /// </summary>
            private Dictionary<LabeledBrep, HashSet<Face>> _facesWithTransformations = new Dictionary<LabeledBrep, HashSet<Face>>();

            private double? _mainMomentumValue = null;
            private IwVector3d? _mainMomentumAxis = null;

            private IwExtent3d? _boundingBox = null;
            private IwPseudoBox? _pseudoBox = null;

            /// <summary>
            /// Both loop-count branches compute the face area with the same 0.1 argument.
            /// </summary>
            private double ApproximateArea(Face face)
            {
                if (face.LoopsCount() == 1)
                {
                    var edgeCount = face.EnumerateEdges().Count();
                    return face.CalculateFaceArea(.1);

                }
                else
                {
                    return face.CalculateFaceArea(.1);
                }
            }

            /// <summary>
            /// True when no face is non-planar, which also holds for an empty cluster.
            /// </summary>
            private bool AllFacesArePlanar()
            {
                return !(this._facesWithTransformations.SelectMany(item => item.Value.Select(f => f)).Any(f => !f.IsPlanar()));
            }

            /// <summary>
            /// Yields each face normal turned into world space with its brep's TransformVector,
            /// without normalizing it again.
            /// </summary>
            private IEnumerable<IwVector3d> FacesNormals()
            {
                foreach ((var lbBrepAssoc, var facesAssoc) in _facesWithTransformations)
                {
                    (LabeledBrep lb, HashSet<Face> faces) = (lbBrepAssoc, facesAssoc);
                    var transf = lb.Transformation;
                    foreach (var face in faces)
                    {
                        var nml = face.GetFaceNormal();
                        yield return transf.TransformVector(nml);
                    }
                }
            }

            /// <summary>
            /// Builds a 3×3 matrix from the rows of t and returns each eigenvalue with its
            /// eigenvector, in the order ComputeEigenVectors gives them. It expects t to be at
            /// least 3×3 and three eigen results.
            /// </summary>
            private static IEnumerable<(double, IwVector3d)> Diagonalyze(double[,] t)
            {
                IwVector3d iwRow1 = new IwVector3d(t[0, 0], t[0, 1], t[0, 2]);
                IwVector3d iwRow2 = new IwVector3d(t[1, 0], t[1, 1], t[1, 2]);
                IwVector3d iwRow3 = new IwVector3d(t[2, 0], t[2, 1], t[2, 2]);
                IwMatrix iwMatrix = new IwMatrix(iwRow1, iwRow2, iwRow3);
                Eigen[] eigenVectors = iwMatrix.ComputeEigenVectors();
                List<(double, IwVector3d)> output = new();
                for (int i = 0; i < 3; i++)
                {
                    IwVector3d axis = new IwVector3d();
                    axis.Set(eigenVectors[i].Vector[0], eigenVectors[i].Vector[1], eigenVectors[i].Vector[2]);
                    output.Add((eigenVectors[i].Value, axis));
                }

                return output;
            }

            /// <summary>
            /// Samples per UV dimension depend on the brep's face count n, using integer division:
            /// n = 1 gives (int)√99 = 9, so 81 points per face; n = 4 gives (int)√24 = 4, so 16
            /// points; any n ≥ 10 gives √9 = 3, so 9 points. Clusters with many faces thus take
            /// fewer samples per face.
            /// </summary>
            public IEnumerable<IwVector3d> SamplePoints
            {
                get
                {
                    return _facesWithTransformations.SelectMany(item =>
                    GetTransformedPoints(item.Value, item.Key.Transformation, (int)Math.Sqrt(Math.Max(100 / item.Value.Count, 10) - 1)));
                }
            }

            /// <summary>
            /// The default of 2 per dimension yields the four corners of each face's UV domain.
            /// </summary>
            private IEnumerable<IwVector3d> KeyPoints
            {
                get
                {
                    return _facesWithTransformations.SelectMany(item =>
                    GetTransformedPoints(item.Value, item.Key.Transformation));
                }
            }

            /// <summary>
            /// Points are evaluated on the face's local surface and then moved to world space with
            /// the brep's transformation.
            /// </summary>
            private static IEnumerable<IwVector3d> GetTransformedPoints(HashSet<Face> faces, TransformSRT toWorld, int nbSamplePointsPerDimension = 2 )
            {
                foreach (Face face in faces)
                {
                    foreach (IwVector3d vector in IterUV(face, nbSamplePointsPerDimension))
                    {
                        yield return toWorld.TransformPoint(vector);
                    }
                }
            }

            /// <summary>
            /// Walks a regular grid over the normalized UV domain in steps of 1/(n−1); the 1.0001
            /// bound keeps the end parameter despite rounding. For example, n = 3 gives u and v in
            /// {0, .5, 1}, so 9 points. For n below 2 the domain midpoint is yielded first.
            /// </summary>
            private static IEnumerable<IwVector3d> IterUV(Face face, int nbSamplePointsPerDimension)
            {
                var faceDomain = face.Is<IwFace>() ? face.Get<IwFace>().GetFaceUVDomainFromEdgeSamples((nbSamplePointsPerDimension)).Value : face.GetFaceDomain();

                var surface = face.GetSurface(false);

                if (nbSamplePointsPerDimension < 2)
                {
                    yield return surface.EvaluatePoint(faceDomain.Mid);
                }

                for (double u = 0; u < 1.0001;)
                {
                    for (double v = 0; v < 1.0001;)
                    {
                        yield return surface.EvaluatePoint(faceDomain.Evaluate(u, v));
                        v += 1.0/ (nbSamplePointsPerDimension-1);
                    }

                    u += 1.0 / (nbSamplePointsPerDimension-1);
                }
            }

            internal static int KroneckerDelta(int i, int j) => i == j ? 1 : 0;
        }

        /// <summary>
        /// Every value has the same hash, so all keys share one bucket and equality is decided only
        /// by the tolerance comparison. Lookups scan all keys, and because tolerant equality is not
        /// transitive, grouping depends on insertion order.
        /// </summary>
        private class ComparerDoubleTolerant : IEqualityComparer<double>
        {
            public ComparerDoubleTolerant(double tol)
            {
                Tol = tol;
            }

            public bool Equals(double lhs, double rhs)
            {
                return DoubleCompare.Equal(lhs, rhs, tol: Tol);
            }

            public int GetHashCode(double val)
            {
                return 1.GetHashCode();
            }

            private double Tol { get; set; }
        }


        private class FloodFillNearlyTangentFacesConditions : FloodFillConditions<Face>
        {
            /// <summary>
            /// Decides whether the fill may cross a shared edge from one face to a neighbour.
            /// </summary>
            private Func<Edge, Face, Face, bool> _commonEdgeAcceptor;
            /// <summary>
            /// Faces claimed by earlier fills; the fill never enters them.
            /// </summary>
            private HashSet<Face> _notSpreadFaces;

            public FloodFillNearlyTangentFacesConditions(Func<Edge, Face, Face, bool> func)
            {
                this._commonEdgeAcceptor = func;
                this._notSpreadFaces = new HashSet<Face>();
            }

            public override bool Acceptable(Face face)
            {
                return true;
            }

            /// <summary>
            /// A neighbour is reachable only when it is not in the not-spread set and every common
            /// edge passes the acceptor. A neighbour with no common edges passes the All test.
            /// </summary>
            public override IEnumerable<Face> EnumerateAdjacent(Face face)
            {
                return from f in face.EnumerateAdjacentFaces(false)
                       where !_notSpreadFaces.Contains(f)
                       where face.GetCommonEdges(f).All(edge => _commonEdgeAcceptor(edge, face, f))
                       select f;
            }

            public void AddFacesNotSpread(IEnumerable<Face> facesToAdd)
            {
                foreach (Face face in facesToAdd)
                {
                    _notSpreadFaces.Add(face);
                }
            }
        }

        private partial class SurfaceEqualityComparer : IEqualityComparer<IwSurface>
        {
            /// <summary>
            /// The default form uses a zero hash base and the finer factor of 10 for bucket
            /// hashing.
            /// </summary>
            public SurfaceEqualityComparer(double planeDistTolerance)
            {
                HashCalcBase = (0, 0, 0);
                HashCalcTolFactorDecreased = false;
                PlaneDistTolerance = planeDistTolerance;
            }

            /// <summary>
            /// This form stores the supplied hash base and switches the bucket hashing to the
            /// coarser factor of 6.
            /// </summary>
            public SurfaceEqualityComparer((double val, double x, double y) hashCalcBase, double planeDistTolerance)
            {
                HashCalcBase = hashCalcBase;
                HashCalcTolFactorDecreased = true;
                PlaneDistTolerance = planeDistTolerance;
            }

            public double PlaneDistTolerance { get; set; }

            /// <summary>
            /// Surfaces of different runtime types are never equal. The plane and cylinder
            /// comparisons are tried through as-casts, and the surface's own Equals is the last
            /// fallback.
            /// </summary>
            public bool Equals(IwSurface lhs, IwSurface rhs)
            {
                if (lhs == null && rhs == null)
                {
                    return true;
                }

                if (lhs == null)
                {
                    return false;
                }

                if (rhs == null)
                {
                    return false;
                }

                if (ReferenceEquals(lhs, rhs))
                {
                    return true;
                }

                Type lhsType = lhs.GetType();
                Type rhsType = rhs.GetType();
                if (lhsType != rhsType)
                {
                    return false;
                }

                return Equals(lhs as IwPlane, rhs as IwPlane)
                    || Equals(lhs as IwCylinder, rhs as IwCylinder)
                    || lhs.Equals(rhs);
            }

            /// <summary>
            /// Scales x by 10 (or by 6), truncates, and then rounds away from zero when the dropped
            /// fraction exceeds .5. For example, 0.37 × 10 = 3.7 truncates to 3 and rounds to 4;
            /// −0.37 gives −4; with factor 6, 0.37 gives 2.22, which becomes 2.
            /// </summary>
            private int GetHashTol10(double x)
            {
                double divMul = HashCalcTolFactorDecreased ? x * 6 : x * 10;
                var temp = (int)(divMul);

                if (Math.Abs(divMul - temp) > .5)
                {
                    if (temp > 0)
                    {
                        temp += 1;
                    }
                    else
                    {
                        temp -= 1;
                    }
                }

                return temp.GetHashCode();
            }

            /// <summary>
            /// Planes and cylinders get hashes from their own overloads; any other surface uses its
            /// own GetHashCode.
            /// </summary>
            public int GetHashCode(IwSurface surface)
            {
                if (surface is IwPlane plane)
                {
                    return GetHashCode(plane);
                }

                if (surface is IwCylinder cyl)
                {
                    return GetHashCode(cyl);
                }

                return surface.GetHashCode();
            }

            private (double val, double x, double y) HashCalcBase { get; set; }
            private bool HashCalcTolFactorDecreased { get; set; } 

        }
    }
}
