/*
 * Cleans up and edits the half-edge poly b-rep. It merges nearly coplanar triangle pairs, strips
 * edges between coplanar faces, collapses short or looped edges, sews lamina edges that share both
 * endpoints, splits edges that pass near vertices, and measures edge-path distances for soft
 * selection. Most operations first take a snapshot list of edges or faces. As the topology changes
 * they clear entries in that list, so later iterations skip edges already consumed. SqueezeEdge is
 * the shared collapse step: it disposes every radial copy of an edge and moves the discarded
 * vertex's edges onto the surviving vertex. RemoveCoincidentFaces and RemoveDegenerateEdges both
 * build on it, and sewing goes through GlueEdges or GlueEdgesSimple.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Polygon
{
    public partial class IwPolyBrep : IwAObject
    {
        /// <summary>
        /// Removes two adjacent triangles sharing a common edge if the oriented normal angle between
        /// the triangles is less than the specified tolerance
        /// Okay for ngons
        /// </summary>
        /// <param name="dAngleTol"></param>
        /// <param name="rlTotalFacesRemoved"></param>
        public void RemoveCoincidentFaces(
            double dAngleTol, out int rlTotalFacesRemoved)
        {
            // Counts every face deleted by either pass. Each merged triangle pair adds two, and
            // the final degenerate-face sweep adds one per face it deletes.
            rlTotalFacesRemoved = 0;

            // Only remove two coincident faces
            List<IwPolyEdge> edges = new List<IwPolyEdge>();

            // Snapshot taken before any change. Edges consumed by a merge are cleared from it with
            // RemoveArrayEntry, so later iterations do not touch disposed edges.
            List<IwPolyEdge> sEdges = GetEdges();
            for (int liEdge = 0; liEdge < sEdges.Count; liEdge++)
            {
                IwPolyEdge pEdge = sEdges[liEdge];
                // Cleared snapshot entries are skipped.
                if (pEdge == null)
                {
                    continue;
                }

                IwPolyFace pFace = pEdge.PolyFace;

                // Only an edge shared by exactly two triangles qualifies. Both faces must be
                // triangles, and the edge must be manifold so that Radial is taken as its single
                // partner on the neighbouring triangle.
                if (!pFace.IsTriangle())
                {
                    continue;
                }
                if (!pEdge.IsManifold())
                {
                    continue;
                }
                IwPolyEdge pRadialEdge = pEdge.Radial;
                IwPolyFace pRadialFace = pRadialEdge.PolyFace;
                if (!pRadialFace.IsTriangle())
                {
                    continue;
                }
                // A degenerate triangle gives no usable direction; such faces are left to the
                // degenerate sweep at the end.
                if (pFace.IsDegenerate(false))
                    continue;
                if (pRadialFace.IsDegenerate(false))
                    continue;

                // Each edge's binormal is compared as the direction of its face. A squared length
                // under 1e-20 (length under 1e-10) has no usable direction, so the pair is left
                // alone.
                IwVector3d vNormal1 =
                    pEdge.ComputeBinormal();

                if (vNormal1.LengthSquared() < 1e-20)
                {
                    continue;
                }

                IwVector3d vNormal2 =
                    pRadialEdge.ComputeBinormal();

                if (vNormal2.LengthSquared() < 1e-20)
                {
                    continue;
                }

                // dAngleTol is in radians and the test is strict. With dAngleTol 0.01, an angle of
                // 0.005 merges the pair, while 0.01 or more skips it.
                double dAngle = vNormal1.AngleBetweenInRadians(in vNormal2);

                if (dAngle >= dAngleTol)
                    continue;

                // The shared edge's start vertex survives. SqueezeEdge disposes the edge together
                // with every radial copy, including pRadialEdge, which leaves each triangle with
                // two edges.
                IwPolyVertex survivingVertex = pEdge.StartVertex;

                // First squeeze the edge to be deleted using the
                // surviving vertex
                SqueezeEdge(pEdge,
                    pSurvivingVertex: survivingVertex,
                    bOptOptimizeGeometry: true);
                // pRadialEdge was disposed by the squeeze, so its snapshot slot is cleared.
                RemoveArrayEntry(sEdges, pRadialEdge);

                // Now squeeze out the other three edges by gluing them
                // together
                IwPolyFace[] facesToDelete = { pFace, pRadialFace };
                for (int lii = 0; lii < 2; lii++)
                {
                    IwPolyFace pFaceToDelete =
                        facesToDelete[lii];

                    // After the squeeze each of the two faces should have exactly two edges left;
                    // any other count trips the assertion.
                    pFaceToDelete.GetEdges(edges);
                    if (edges.Count != 2)
                    {
                        IwAssert.Fails();
                    }
                    // Both remaining edges die with the face, so they leave the snapshot before
                    // the deletion.
                    RemoveArrayEntry(sEdges, edges[0]);
                    RemoveArrayEntry(sEdges, edges[1]);

                    // The radial partners are read before DeletePolyFace. They belong to
                    // neighbouring faces that bordered the deleted triangle and may be left as
                    // loose ends to glue afterwards.
                    IwPolyEdge pEdgeA = edges[0].Radial;
                    IwPolyEdge pEdgeB = edges[1].Radial;

                    DeletePolyFace(pFaceToDelete, false, true, true);
                    // One face counted per deletion, so a merged pair adds two.
                    rlTotalFacesRemoved += 1;

                    // If both entries name the same face, there are no two separate neighbours to
                    // join, so only a warning is raised.
                    if (pFace == pRadialFace)
                    {
                        IwAssert.Warning("problem here");
                        continue;
                    }

                    // Glue *potentially* loose ends together.
                    // All the facenifold checks are no longer valid, hence
                    // we need to check all these verbosely.
                    // Note that you are not guaranteed to get loose ends, could be
                    // all nonmanifold
                    if ((pEdgeA != null)
                        && (pEdgeB != null)
                        && pEdgeA.StartVertex == pEdgeB.EndVertex
                        && pEdgeB.StartVertex == pEdgeA.EndVertex
                        && !pEdgeA.PolyFace.IsDegenerate(false)
                        && !pEdgeB.PolyFace.IsDegenerate(false))
                    {
                        // Reached only when A and B run between the same two vertices in opposite
                        // directions and neither of their faces is degenerate. The same 1e-20
                        // squared-length guard then applies to each binormal.
                        IwVector3d vNormalA =
                            pEdgeA.ComputeBinormal();

                        if (vNormalA.LengthSquared() < 1e-20)
                        {
                            continue;
                        }

                        IwVector3d vNormalB =
                            pEdgeB.ComputeBinormal();

                        if (vNormalB.LengthSquared() < 1e-20)
                        {
                            continue;
                        }

                        double dNormalAngle =
                            vNormalA.AngleBetweenInRadians(in vNormalB);

                        // This test is the reverse of the merge test. A and B are glued only when
                        // their binormals differ by more than dAngleTol; with dAngleTol 0.01, an
                        // angle of 0.3 glues and 0.005 does not.
                        if (dNormalAngle <= dAngleTol)
                        {
                            continue;
                        }

                            // Joins the two loose edges as radial partners with opposite
                            // orientation across the gap left by the deleted triangles.
                            GlueEdges(pEdgeA, pEdgeB,
                                IwOrientationType.OppositeOrientation, 
                                null, null); 
                    }
                }
            }

            // A fresh face list is needed because merges deleted faces. Every face left degenerate
            // is deleted and counted.
            List<IwPolyFace> sFaces = GetPolyFaces();
            for (int liFace = 0; liFace < sFaces.Count; liFace++)
            {
                IwPolyFace pFace = sFaces[liFace];
                if (pFace.IsDegenerate(false))
                {
                    DeletePolyFace(pFace, false, true, true);
                    rlTotalFacesRemoved += 1;
                }
            }
        }

        /// <summary>
        /// Removes any edges between coplanar faces
        /// Note does not work with ngons
        /// </summary>
        public void RemoveCoPlanarEdges()
        {
            var sEdgesToSearch = new List<IwPolyEdge>();

            var pVertexListToCheckDegenerateFaces = new List<IwPolyEdge>();

            IwPolyBrep pBrep = this;
            // UserIndex1 records each edge's slot in the snapshot, so the radial partner's slot
            // can be cleared later without a search.
            sEdgesToSearch = pBrep.GetEdges();

            for (int i = 0; i < sEdgesToSearch.Count; i++)
            {
                sEdgesToSearch[i].UserIndex1 = i;
            }

            // Slots are set to null once an edge is handled or disposed; null slots are skipped.
            for (int lii = 0; lii < sEdgesToSearch.Count; lii++)
            {
                IwPolyEdge pEdgeInPair = sEdgesToSearch[lii];

                if (pEdgeInPair == null)
                {
                    continue;
                }

                // bandaid made
                if (pEdgeInPair.CCWPolyEdge.CCWPolyEdge
                    == pEdgeInPair)
                {
                    // Two CCW steps returning to the same edge means the loop has at most two
                    // edges. SqueezeFaceIfDegenerate may collapse such a face within the brep
                    // tolerance. When it does, the slots of the edges it reports as A and B are
                    // cleared, and this edge is not processed further.
                    IwPolyEdge pEdgeA = null;
                    IwPolyEdge pEdgeB = null;
                    IwPolyEdge pEdgeC = null;
                    IwPolyEdge pEdgeD = null;
                    bool bCollapsed = false;

                    IwPolyFace pTestFace1 = pEdgeInPair.PolyFace;

                    if (pTestFace1 != null)
                    {
                        pBrep.SqueezeFaceIfDegenerate(
                            pTestFace1, pBrep.Tolerance,
                            out bCollapsed,
                            out pEdgeA, out pEdgeB,
                            out pEdgeC, out pEdgeD);
                    }

                    if (bCollapsed)
                    {
                        // IndexOf is a linear search of the snapshot. If B is not in the list, the
                        // loop simply moves on.
                        int id = sEdgesToSearch.IndexOf(pEdgeA);
                        if (id >= 0)
                            sEdgesToSearch[id] = null;


                        id = sEdgesToSearch.IndexOf(pEdgeB);
                        if (id < 0)
                            continue;

                        sEdgesToSearch[id] = null;
                        continue;
                    }
                }

                IwPolyEdge pEdgeInPairRadial =
                    pEdgeInPair.Radial;

                // The same two-edge check applies to the face on the radial side, with the same
                // slot clearing when it collapses.
                if ((pEdgeInPairRadial != null)
                    && (pEdgeInPairRadial.CCWPolyEdge.CCWPolyEdge
                    == pEdgeInPairRadial))
                {
                    IwPolyEdge pEdgeA = null;
                    IwPolyEdge pEdgeB = null;
                    IwPolyEdge pEdgeC = null;
                    IwPolyEdge pEdgeD = null;
                    bool bCollapsed = false;

                    IwPolyFace pTestFace2 = pEdgeInPairRadial.PolyFace;

                    if (pTestFace2 != null)
                    {
                        pBrep.SqueezeFaceIfDegenerate(
                            pTestFace2, pBrep.Tolerance,
                            out bCollapsed,
                            out pEdgeA, out pEdgeB,
                            out pEdgeC, out pEdgeD);
                    }

                    if (bCollapsed)
                    {
                        int id = sEdgesToSearch.IndexOf(pEdgeA);
                        if (id >= 0)
                            sEdgesToSearch[id] = null;


                        id = sEdgesToSearch.IndexOf(pEdgeB);
                        if (id < 0)
                            continue;

                        sEdgesToSearch[id] = null;
                        continue;
                    }
                }

                // This edge's slot and its radial partner's slot (found through UserIndex1) are
                // both cleared, so the shared edge is handled only once.
                sEdgesToSearch[lii] = null;
                if (pEdgeInPairRadial != null)
                {
                    int liRadIndex = pEdgeInPairRadial.UserIndex1;
                    sEdgesToSearch[liRadIndex] = null;
                }

                if (pEdgeInPair.PolyFace == null)
                {
                    IwAssert.Fails();
                }

                // The same edge list object is passed on every call, so whatever
                // RemoveEdgeBetweenCoplanarFaces adds to it accumulates across the loop.
                pBrep.RemoveEdgeBetweenCoplanarFaces(pEdgeInPair, false,
                    pVertexListToCheckDegenerateFaces);
            }

            // Runs once after all edge removals, on the mesh as it stands after every removal in
            // this method.
            pBrep.RemoveVerticesBetweenColinearEdges();
        }

        /// <summary>
        /// Removes small details in a mesh
        /// Order does not preserve topology
        /// </summary>
        public void RemoveSmallDetails(double d3DTolerance)
        {
            // The face list is taken once. Edge splitting and triangulation below both walk this
            // original list.
            var sAllFaces = GetPolyFaces();
            var sVerticesToTest = new List<IwPolyVertex>();

            foreach (IwPolyFace pFaceToTestEdgesFor in sAllFaces)
            {
                // Each face's edges are split where another vertex of that face lies within
                // d3DTolerance. The new vertices collect in sVerticesToTest.
                SplitEdgesNearVertices(pFaceToTestEdgesFor, d3DTolerance,
                    rNewVertices: sVerticesToTest);
            }

            // Split the edges and then triangulate everything
            var sNewFaces = new List<IwPolyFace>(capacity: 64);
            foreach (IwPolyFace pFace in sAllFaces)
            {
                // Every original face is triangulated; the triangles created are appended to
                // sNewFaces.
                pFace.TriangulatePlanar(sNewFaces);
            }

            // Squared lengths are compared to avoid square roots. A tolerance of 0.01 gives 1e-4.
            double dTolSqrd = d3DTolerance * d3DTolerance;
            bool bSliverFound = false;

            // Re-read because triangulation changed the face set.
            sAllFaces = GetPolyFaces();

            List<IwPolyEdge> edges = new List<IwPolyEdge>();
            foreach (IwPolyFace pFace in sAllFaces)
            {
                pFace.GetEdges(edges);

                foreach (IwPolyEdge edge in edges)
                {
                    IwVector3d start = edge.StartPoint;
                    IwVector3d end = edge.EndPoint;
                    // An edge from (0,0,0) to (0.005,0,0) has squared length 2.5e-5, below 1e-4,
                    // so the scan stops at the first such edge.
                    if (start.DistanceBetweenSquared(in end) < dTolSqrd)
                    {
                        bSliverFound = true;
                        break;
                    }
                }
                if (bSliverFound)
                    break;
            }
        }

        /// <summary>
        /// Finds the rings around a polyvertex
        /// </summary>
        /// <param name="vert">The vert to find the rings around</param>
        /// <returns>Dictionary of all rings around the vertex and their distances from the start point</returns>
        public Dictionary<IwPolyVertex, double> GetRingsAroundVertexWithDistance(IwPolyVertex vert, double currentDist, double maxDistance)
        {
            // The start vertex is not seeded. It appears only if some path leaves it and returns
            // within maxDistance. Recorded values are currentDist plus summed edge lengths.
            Dictionary<IwPolyVertex, double> distVertPair = new Dictionary<IwPolyVertex, double>();

            // The search is depth-first, so a vertex first reached by a longer path is updated
            // and expanded again when a shorter path reaches it.
            Stack<(IwPolyVertex, double)> stack = new Stack<(IwPolyVertex, double)>();
            // An explicit stack keeps the traversal iterative, so deep meshes do not grow the call
            // stack.
            stack.Push((vert, currentDist));

            while (stack.Count > 0)
            {
                var (currentVert, currentD) = stack.Pop();
                IwPolyVertex currentVertex = currentVert;
                var distSoFar = currentD;

                IwVector3d currentPoint = currentVertex.Point;
                // Each outgoing edge offers its end vertex as a neighbour, at the straight-line
                // distance from the current point.
                foreach (IwPolyEdge edge in currentVertex.GetStartingPolyEdges())
                {
                    IwPolyVertex adjacentVertex = edge.EndVertex;
                    IwVector3d adjacentVertexLocation = adjacentVertex.Point;
                    var newDistance = adjacentVertexLocation.DistanceBetween(in currentPoint) + distSoFar;

                    // Only vertices strictly closer than maxDistance are recorded. A vertex
                    // already in the dictionary is updated and expanded again only for a shorter path.
                    if (newDistance < maxDistance &&
                        (!distVertPair.TryGetValue(adjacentVertex, out double knownDistance) || newDistance < knownDistance))
                    {
                        // Example with maxDistance 2 and currentDist 0: an edge of length 1
                        // records its neighbour at 1. A further edge of length 1.5 would give 2.5,
                        // so that vertex is not recorded.
                        distVertPair[adjacentVertex] = newDistance;
                        stack.Push((adjacentVertex, newDistance));
                    }

                    // A wire edge has no face, so no CW neighbour is examined for it.
                    if (edge.IsWire())
                    {
                        continue;
                    }
                    var nextCW = edge.CWPolyEdge;

                    // When the CW neighbour edge is lamina, its start vertex is also offered. It
                    // gets the same distance rule and the same shorter-path update.
                    if (nextCW.IsLamina())
                    {
                        adjacentVertex = nextCW.StartVertex;

                        adjacentVertexLocation = adjacentVertex.Point;
                        var dist = adjacentVertexLocation.DistanceBetween(in currentPoint) + distSoFar;
                        if (dist < maxDistance &&
                            (!distVertPair.TryGetValue(adjacentVertex, out double knownDist) || dist < knownDist))
                        {
                            distVertPair[adjacentVertex] = dist;
                            stack.Push((adjacentVertex, dist));
                        }
                    }
                }
            }

            return distVertPair;
        }

        /// <summary>
        /// Finds adjacent vertices in the mesh from the original vertices in an edit. To be used for soft selection.
        /// Adjacent vertices have their shortest distance from the original vertices saved.
        /// </summary>
        /// <param name="originalVertices">The original vertices to move as list</param>
        /// <param name="maximumDistance">The maximum distance from the original vertices to the adjacent vertices to search for</param>
        public Dictionary<IwPolyVertex, double> SoftSelectionFindAdjacentVertexDistances(List<IwPolyVertex> originalVertices, double maximumDistance)
        {
            // Dictionary to hold vertices and their distance to the closest original vertex.
            Dictionary<IwPolyVertex, double> adjacentVertDist = new Dictionary<IwPolyVertex, double>();

            // Initialize with original vertices
            foreach (IwPolyVertex vert in originalVertices)
            {
                // Originals are seeded at distance 0. Distances are never negative, so later
                // entries never replace them. A repeated vertex in originalVertices makes
                // Dictionary.Add throw.
                adjacentVertDist.Add(vert, 0);
            }

            foreach (IwPolyVertex vert in originalVertices)
            {
                // Get the rings around the vertex
                var ringsAroundVertex = GetRingsAroundVertexWithDistance(vert, 0, maximumDistance);
                foreach (var adjacentVertexDistPair in ringsAroundVertex)
                {
                    IwPolyVertex vertex = adjacentVertexDistPair.Key;
                    double currDistance = adjacentVertexDistPair.Value;

                    // The results are merged keeping the minimum. A vertex 1.2 from one original
                    // and 0.7 from another ends at 0.7.
                    if (!adjacentVertDist.ContainsKey(vertex))
                    {
                        adjacentVertDist.Add(vertex, currDistance);
                    }
                    else if (currDistance < adjacentVertDist[vertex])
                    {
                        // Update to ensure it records the shortest distance
                        adjacentVertDist[vertex] = currDistance;
                    }
                }
            }

            return adjacentVertDist;
        }


        /// <summary>
        /// Sets the tolerance of the mesh. By default, will not be used to lower any existing tolerances
        /// </summary>
        /// <param name="dTolerance"></param>
        /// <param name="forceLower"></param>
        public void SetTolerance(double dTolerance, bool forceLower = false)
        {
            // The brep's own tolerance is always replaced, even when the new value is lower.
            m_dTolerance = dTolerance;
            foreach (IwPolyFace face in EnumerateFaces())
            {
                // The single | evaluates both operands but gives the same result as ||. Without
                // forceLower, only lower tolerances are raised: a face at 0.01 stays at 0.01 when
                // 0.001 is requested. With forceLower, every face takes the new value.
                if (face.Tolerance < dTolerance | forceLower)
                {
                    face.SetTolerance(dTolerance, true);
                }
            }

            // Edges follow the same rule as faces.
            foreach (IwPolyEdge edge in EnumerateEdges())
            {
                if (edge.Tolerance < dTolerance | forceLower)
                {
                    if (forceLower)
                    {
                        edge.SetTolerance(dTolerance, true);
                    }
                    else
                    {
                        edge.SetTolerance(dTolerance, true);
                    }
                }
            }

            // Vertices follow the same rule as faces and edges.
            foreach (IwPolyVertex vertex in EnumerateVertices())
            {
                if (vertex.Tolerance < dTolerance | forceLower)
                {
                    vertex.SetTolerance(dTolerance, true);
                }
            }
        }

        /// <summary>
        /// Sews all of the mesh together
        /// </summary>
        /// <param name="dTolerance"></param>
        /// <param name="bManifoldSewing"></param>
        /// <param name="bEnableEdgeSplitting"></param>
        /// <param name="bTryTopologySewingFirst"></param>
        /// <param name="rlNumberEdgesSewn"></param>
        /// <param name="rlNumberLaminaRemaining"></param>
        /// <param name="bOptKeepTriangles"></param>
        /// <param name="bOptCheckFaceDegeneracy"></param>
        /// <param name="pdOptMinSewAngle"></param>
        /// <param name="bOptOptimizeGeometry"></param>
        public void Sew(
            double dTolerance,
            bool bManifoldSewing,
            bool bEnableEdgeSplitting,
            bool bTryTopologySewingFirst,
            out int rlNumberEdgesSewn,
            out int rlNumberLaminaRemaining,
            bool bOptKeepTriangles,
            bool bOptCheckFaceDegeneracy,
            double? pdOptMinSewAngle,
            bool bOptOptimizeGeometry = true)
        {
            // Forwards every argument to the fuller overload, passing false for the extra boolean
            // that sits before the out counts.
            this.Sew(
                dTolerance,
                bManifoldSewing,
                bEnableEdgeSplitting,
                bTryTopologySewingFirst,
                false,
                out rlNumberEdgesSewn,
                out rlNumberLaminaRemaining,
                bOptKeepTriangles,
                bOptCheckFaceDegeneracy,
                pdOptMinSewAngle,
                bOptOptimizeGeometry);
        }

        public void SewWithTopologyOnlyParallel(
            List<IwPolyEdge> sEdges,
            double dTolerance,
            out bool allLaminaSewn,
            out int rlNumberEdgesSewn)
        {
            // allLaminaSewn starts true. It is cleared by any edge that is still lamina after its
            // partner search.
            allLaminaSewn = true;
            rlNumberEdgesSewn = 0;

            foreach (IwPolyEdge pEdge in sEdges)
            {
                if (!pEdge.IsLamina())
                    continue;

                // A partner must also be lamina and run the opposite way between the same two
                // vertices: it starts at pEdge's end and ends at pEdge's start.
                foreach (var pNextEdge in pEdge.EndVertex.GetStartingPolyEdges())
                {
                    if (!pNextEdge.IsLamina())
                        continue;

                    if (pEdge.StartVertex !=
                        pNextEdge.EndVertex)
                    {
                        continue;
                    }
                    if (pEdge.EndVertex !=
                        pNextEdge.StartVertex)
                    {
                        continue;
                    }

                    // Only the first matching partner is glued, and the search for this edge stops
                    // there.
                    GlueEdgesSimple(pEdge, pNextEdge);
                    rlNumberEdgesSewn += 1;
                    break;
                }

                if (pEdge.IsLamina())
                    allLaminaSewn = false;
            }
        }

        public void SewWithTopologyOnly(
            IEnumerable<IwPolyEdge> sEdges,
            double dTolerance,
            bool bManifoldSewing,
            bool bOptCheckFaceDegeneracy,
            double dSkipAngleDeg,
            out bool allLaminaSewn,
            out int rlNumberEdgesSewn)
        {
            rlNumberEdgesSewn = 0;

            // Collects the faces on both sides of any pair skipped by the angle test.
            HashSet<IwPolyFace> reranges = new HashSet<IwPolyFace>();


            bool bLaminaFound = false;
            foreach (IwPolyEdge pEdge in sEdges)
            {
                // Disposed and wire edges are never sewn.
                if (pEdge.IsDisposed)
                    continue;

                if (pEdge.IsWire())
                    continue;

                // Without manifold sewing, only lamina edges are candidates. With it, any non-wire
                // edge is tried.
                if (!(bManifoldSewing || pEdge.IsLamina()))
                    continue;

                // Vertices are swapped so the search finds edges running opposite to pEdge. A
                // partner must start at pEdge's end vertex and end at its start vertex.
                IwPolyVertex pStartingPolyVertex = pEdge.EndVertex;
                IwPolyVertex pEndingPolyVertex = pEdge.StartVertex;

                foreach (IwPolyEdge pNextEdge in pStartingPolyVertex.GetStartingPolyEdges())
                {
                    if (pNextEdge.EndVertex != pEndingPolyVertex)
                        continue;

                    if (!pNextEdge.IsLamina())
                        continue;

                    if (pEdge.StartVertex != pNextEdge.EndVertex)
                        continue;

                    if (pEdge.EndVertex != pNextEdge.StartVertex)
                        continue;

                    // When requested, a pair is skipped if either face is degenerate.
                    if (bOptCheckFaceDegeneracy)
                    {
                        if ((pEdge.PolyFace.IsDegenerate(false))
                            || (pNextEdge.PolyFace.IsDegenerate(false)))
                        {
                            continue;
                        }
                    }

                    // A non-positive dSkipAngleDeg turns the angle test off. With 5, a pair whose
                    // binormals are 3 degrees apart is skipped and both faces are recorded; at 5
                    // degrees or more it is sewn.
                    if (dSkipAngleDeg > 0)
                    {
                        var normal1 = pNextEdge.ComputeBinormal();
                        var normal2 = pEdge.ComputeBinormal();
                        // A binormal shorter than 1e-10 gives no angle, so the pair is skipped.
                        if (normal1.LengthSquared() < 1e-20 ||
                            normal2.LengthSquared() < 1e-20)
                        {
                            continue;
                        }

                        double dAngle = normal1.AngleBetweenInDegrees(in normal2);
                        if (dAngle < dSkipAngleDeg)
                        {
                            reranges.Add(pEdge.PolyFace);
                            reranges.Add(pNextEdge.PolyFace);
                            continue;
                        }
                    }

                    // Each side is freed with RemoveWireEdgeFromLamina only if it is still lamina.
                    // With manifold sewing, a side that is no longer lamina abandons this pair.
                    // Without manifold sewing pEdge is always lamina here, because of the earlier
                    // filter.
                    if (pEdge.IsLamina())
                    {
                        RemoveWireEdgeFromLamina(pEdge);
                    }
                    else if (bManifoldSewing)
                    {
                        continue;
                    }

                    if (pNextEdge.IsLamina())
                    {
                        RemoveWireEdgeFromLamina(pNextEdge);
                    }
                    else if (bManifoldSewing)
                    {
                        continue;
                    }

                    // Faces in different shells are joined with GlueEdges using opposite
                    // orientation. Faces in the same shell use GlueEdgesSimple.
                    if (pEdge.PolyFace.PolyShell != pNextEdge.PolyFace.PolyShell)
                    {
                        GlueEdges(pEdge, pNextEdge,
                            IwOrientationType.OppositeOrientation,
                            null,
                            null);
                    }
                    else
                    {
                        GlueEdgesSimple(pEdge, pNextEdge);
                    }
                    
                    // Counts the pair and stops searching partners for this edge.
                    rlNumberEdgesSewn += 1;
                    break;
                }

                // Any edge still lamina after its search makes allLaminaSewn false.
                if (pEdge.IsLamina())
                    bLaminaFound = true;
            }

            if (!bLaminaFound)
            {
                allLaminaSewn = true;
                return;
            }

            allLaminaSewn = false;
        }

        /// <summary>
        /// Removes all edges that have the same start and end vertex
        /// Note, this function is untested
        /// </summary>
        public void RemoveCollapsedEdges()
        {
            IwPolyBrep pThisBrep = this;

            var sPolyFaces = pThisBrep.GetPolyFaces();

            var sEdgeList = new List<IwPolyEdge>();

            foreach (var pFace in sPolyFaces)
            {
                pFace.GetEdges(sEdgeList);

                foreach (IwPolyEdge pEdge in sEdgeList)
                {
                    // Only edges whose end vertex equals the start vertex of their CW edge go on
                    // to be removed together with that CW edge.
                    if (pEdge.EndVertex != pEdge.CWPolyEdge.StartVertex)
                    {
                        continue;
                    }
                    
                    // we have a loop, remove both of these edges
                    IwPolyEdge pCWEdge = pEdge.CWPolyEdge;

                    // When the two removed edges were not each other's radial, their outer
                    // partners are linked straight to each other. Setting both next and last makes
                    // a ring of exactly those two edges.
                    if (pEdge.Radial != pCWEdge)
                    {
                        IwPolyEdge pRad1 = pEdge.Radial;
                        IwPolyEdge pRad2 = pCWEdge.Radial;
                        if (pRad1 != null 
                            && pRad2 != null 
                            && pRad1 != pEdge.CWPolyEdge)
                        {
                            pRad1.m_pNextRadialE = pRad2;
                            pRad1.m_pLastRadialE = pRad2;

                            pRad2.m_pNextRadialE = pRad1;
                            pRad2.m_pLastRadialE = pRad1;
                        }
                    }

                    // Both edges leave their loop and their start vertices before being disposed.
                    var pPolyLoop = pEdge.PolyLoop;
                    pPolyLoop.EdgeList.Remove(pEdge);
                    pPolyLoop.EdgeList.Remove(pCWEdge);
                    pEdge.StartVertex.RemovePolyEdge(pEdge);
                    pCWEdge.StartVertex.RemovePolyEdge(pCWEdge);
                    pEdge.Dispose();
                    pCWEdge.Dispose();
                }

                // A face whose edges were all removed is deleted.
                pFace.GetEdges(sEdgeList);
                if (sEdgeList.Count == 0)
                {
                    DeletePolyFace(pFace, false, true, true);
                }
            }
        }

        public void RemoveDegenerateEdges(
            List<IwPolyEdge> edgesToTest,
            double tolerance,
            bool optimizeGeometry,
            bool isSubDMesh,
            out List<IwPolyEdge> degenerateEdges,
            out List<IwPolyFace> degenerateFaces)
        {
            degenerateFaces = new List<IwPolyFace>();
            degenerateEdges = new List<IwPolyEdge>();

            // Edges already removed or reported are recorded here so a later entry in edgesToTest
            // does not handle them again.
            var processed = new HashSet<IwPolyEdge>();

            var edgeList = new List<IwPolyEdge>(32);
            var faceList = new List<IwPolyFace>(256);
            var radialList = new List<IwPolyEdge>(32);
            var loopList = new List<IwPolyEdge>(32);

            for (int i = 0; i < edgesToTest.Count; i++)
            {
                IwPolyEdge edge = edgesToTest[i];
                // Null, already processed, disposed and wire edges are skipped.
                if (edge == null || processed.Contains(edge) || edge.IsDisposed || edge.IsWire())
                {
                    continue;
                }

                IwVector3d start = edge.StartPoint;
                IwVector3d end = edge.EndPoint;

                // Only edges shorter than tolerance collapse. With tolerance 1e-3, an edge of
                // length 5e-4 is processed and one of 1e-3 is kept.
                if (start.DistanceBetween(in end) >= tolerance)
                {
                    continue;
                }

                edge.PolyLoop.GetPolyEdges(loopList);
                // A loop made of this single edge is left alone.
                if (loopList.Count == 1)
                {
                    continue;
                }

                IwPolyFace face = edge.PolyFace;
                // Every face touching the short edge or its radials is gathered for the final
                // check on faces with too few edges.
                ArrayListUtils.AddUnique(faceList, face);

                edge.GetAllRadials(radialList);

                foreach (var radialFace in radialList)
                {
                    if (radialFace.PolyFace != null)
                    {
                        ArrayListUtils.AddUnique(faceList, radialFace.PolyFace);
                    }
                }

                IwPolyVertex startVertex = edge.StartVertex;
                IwPolyVertex endVertex = edge.EndVertex;
                HashSet<IwPolyEdge> radialsBetweenVertices =
                    startVertex.FindPolyEdgesBetween(endVertex);

                // An edge from a vertex to itself is removed outright together with every edge
                // between that vertex and itself. All of them are unlinked, disposed and reported,
                // and no squeeze follows.
                if (startVertex == endVertex)
                {
                    foreach (IwPolyEdge radialEdge in radialsBetweenVertices)
                    {
                        startVertex.RemovePolyEdge(radialEdge);
                        radialEdge.Unlink();
                        radialEdge.Dispose();
                        processed.Add(radialEdge);
                        degenerateEdges.Add(radialEdge);
                    }
                    continue;
                }

                // Other edges joining the same two vertices that are not already radials of this
                // edge are examined. When both are lamina they are glued.
                foreach (IwPolyEdge radialEdge in radialsBetweenVertices)
                {
                    if (radialList.Contains(radialEdge))
                        continue;

                    IwPolyFace radialFace = radialEdge.PolyFace;
                    if (radialFace != null)
                        ArrayListUtils.AddUnique(faceList, radialFace);

                    if (edge.IsLamina() && radialEdge.IsLamina())
                    {
                        // A partner running in the same direction has its face flipped first, so
                        // the two edges meet with opposite orientation.
                        if (radialEdge.StartVertex == startVertex)
                        {
                            radialFace.ReverseOrientation();
                        }

                        GlueEdges(edge, radialEdge, 
                            IwOrientationType.OppositeOrientation, null, null);
                        // The glued partner joins radialList, so it is marked processed and
                        // reported below.
                        radialList.Add(radialEdge);
                    }
                }

                // The slot is cleared so this edge is not picked up again from the list.
                edgesToTest[i] = null;

                foreach (var radialEdge in radialList)
                {
                    processed.Add(radialEdge);
                    degenerateEdges.Add(radialEdge);
                }

                // The start vertex survives the squeeze, which disposes the edge and all its
                // radials.
                SqueezeEdge(edge, startVertex, optimizeGeometry, isSubDMesh);
            }

            foreach (IwPolyFace polyFace in faceList)
            {
                polyFace.GetEdges(edgeList);

                // A face needs at least three edges. Gathered faces with fewer edges are deleted
                // and reported.
                if (edgeList.Count >= 3)
                {
                    continue;
                }

                DeletePolyFace(polyFace, false, true, true);
                degenerateFaces.Add(polyFace);
            }
        }

        /// <summary>
        /// Simple merge of a collection of faces to another b-rep
        /// Does no robustness checks
        /// </summary>
        public void SimpleMerge(
            IEnumerable<IwPolyFace> rFacesToMove,
            IwPolyBrep pTargetBrep)
        {
            IwAssert.NotNull(pTargetBrep);

            // A new region and shell are created in the target on every call, and all copied faces
            // go into that one shell.
            IwPolyRegion pTargetRegion = new IwPolyRegion(pTargetBrep);
            IwAssert.NotNull(pTargetRegion);

            IwPolyShell pTargetShell = new IwPolyShell(pTargetRegion);
            IwAssert.NotNull(pTargetShell);

            foreach (IwPolyFace pOrigFace in rFacesToMove)
            {
                // The copy keeps the source face's tolerance, normal and sphere centre. The source
                // faces are left in place by this method.
                IwPolyFace pCopiedFace = new IwPolyFace(
                    pOrigFace.Tolerance,
                    null,
                    null,
                    pTargetShell);
                IwAssert.NotNull(pCopiedFace);
                pCopiedFace.m_vNormal = pOrigFace.m_vNormal;

                pCopiedFace.m_vSphereCenter = pOrigFace.m_vSphereCenter;

                var sLoops = new List<IwPolyLoop>();
                pOrigFace.GetPolyLoops(sLoops);

                for (int lii = 0; lii < sLoops.Count; lii++)
                {
                    IwPolyLoop pOrigLoop = sLoops[lii];

                    IwPolyLoop pCopiedLoop = new IwPolyLoop(pCopiedFace);
                    IwAssert.NotNull(pCopiedLoop);

                    // Each loop copy keeps the source loop's orientation and closed flag.
                    pCopiedLoop.m_eOrientation = pOrigLoop.m_eOrientation;
                    pCopiedLoop.m_bClosed = pOrigLoop.m_bClosed;

                    List<IwPolyEdge> pPolyEdgeList = 
                        new List<IwPolyEdge>();
                    pOrigLoop.GetPolyEdges(pPolyEdgeList);

                    for (int lij = 0; lij < pPolyEdgeList.Count; lij++)
                    {
                        IwPolyEdge rPolyEdge = pPolyEdgeList[lij];

                        // Every edge copy gets a fresh vertex at its start point. Copied edges
                        // therefore share no vertices and have no radial partners, even where the
                        // source edges were joined.
                        IwPolyEdge pNewPolyEdge = new IwPolyEdge(
                            rPolyEdge.m_dTolerance);
                        IwAssert.NotNull(pNewPolyEdge);

                        IwPolyVertex pPolyVertex = rPolyEdge.m_pVertex;

                        IwPolyVertex pNewPolyVertex = new IwPolyVertex(
                            pPolyVertex.Point, pPolyVertex.Tolerance);
                        IwAssert.NotNull(pNewPolyVertex);

                        // The new vertex is added to the target's vertex list before the edge is
                        // attached, then the edge is appended to the copied loop.
                        pTargetBrep.VertexListHead.PostInsert(pNewPolyVertex);
                        pNewPolyVertex.AddPolyEdge(pNewPolyEdge);

                        pCopiedLoop.EdgeList.PostInsert(pNewPolyEdge);
                    }
                }
            }
        }

        /// <summary>
        /// Provided a mesh with edges to split
        /// (assumes mesh is already manifold), force
        /// edges to be laminar
        /// </summary>
        /// <param name="edgesToSplit"></param>
        public void SplitMeshAtEdges(List<IwPolyEdge> edgesToSplit)
        {
            // Each listed edge is made lamina first.
            foreach (var edge in edgesToSplit)
            {
                edge.MakeLaminaAndSplitVertices();
            }

            // Then every vertex in the mesh is checked and split where the previous step requires
            // it.
            foreach (var vertex in this.GetVertices())
            {
                vertex.MakeLaminaAndSplitIfNeeded();
            }
        }

        /// <summary>
        /// Splits edges of a polyface via same approach as polyline intersection,
        /// and adds them to the list rNewVertices
        /// </summary>
        /// <param name="pFace"></param>
        /// <param name="d3DTolerance"></param>
        /// <param name="rNewVertices"></param>
        public void SplitEdgesNearVertices(
            IwPolyFace pFace,
            double d3DTolerance,
            List<IwPolyVertex> rNewVertices)
        {
            var edgesInPolyface = new List<IwPolyEdge>();

            // Passes repeat until one full pass makes no split, since a split adds edges that may
            // need splitting themselves.
            bool bAllEdgesFarFromVerts = false;
            while (!bAllEdgesFarFromVerts)
            {
                bAllEdgesFarFromVerts = true;
                pFace.GetEdges(edgesInPolyface);

                // Each edge's start vertex is projected onto every edge of the face.
                for (int i = 0; i < edgesInPolyface.Count; i++)
                {
                    IwVector3d vPointToSplit = edgesInPolyface[i].StartVertex.Point;

                    for (int j = 0; j < edgesInPolyface.Count; j++)
                    {
                        IwPolyEdge rEdgeToSplit = edgesInPolyface[j];

                        rEdgeToSplit.DropPoint(
                            vPointToSplit, 
                            out double edgeParam, out double distTol);

                        // Projections farther than d3DTolerance from the edge are ignored.
                        if (distTol > d3DTolerance)
                            continue;

                        rEdgeToSplit.EvaluatePoint(edgeParam, out IwVector3d vPointAt);

                        double dStartDist = vPointAt.DistanceBetween(rEdgeToSplit.StartPoint);
                        double dEndDist = vPointAt.DistanceBetween(rEdgeToSplit.EndPoint);

                        // A projection within tolerance of either end is not split. This also
                        // excludes each vertex's own edges. With tolerance 0.01, a vertex at
                        // (0.5,0.005,0) above the edge from (0,0,0) to (1,0,0) projects 0.5 from
                        // both ends and splits the edge.
                        if (dStartDist <= d3DTolerance || dEndDist <= d3DTolerance)
                            continue;

                        bAllEdgesFarFromVerts = false;

                        IwPolyFace pOwningFace = rEdgeToSplit.PolyFace;
                        IwAssert.NotNull(pOwningFace);

                        IwPolyEdge pNewPolyEdge;
                        IwPolyVertex pNewPolyVertex;
                        pOwningFace.MakeVertexSplitPolyEdge(rEdgeToSplit,
                            vPointAt,
                            out pNewPolyEdge,
                            out pNewPolyVertex);

                        rNewVertices.Add(pNewPolyVertex);
                        // The new edge is appended to the list, and the loop bounds read Count, so
                        // it is tested in the same pass.
                        edgesInPolyface.Add(pNewPolyEdge);
                    }
                }
            }
        }

        public void RemoveVertexUnSplitPolyEdge(IwPolyEdge pEdgeStartingAtSplitVertex,
            out IwPolyEdge remainingEdge)
        {
            IwPolyVertex pSplitVertex = pEdgeStartingAtSplitVertex.StartVertex;
            List<IwPolyEdge> sStartingEdges =
                pSplitVertex.GetStartingPolyEdges();

            IwPolyEdge? pRadialA = null;
            IwPolyEdge? pRadialB = null;

            // The split vertex must start one or two edges. Two means both sides carry a face, and
            // their radial partners are kept to be rejoined. Any other count throws.
            if (sStartingEdges.Count == 2)
            {
                pRadialA = sStartingEdges[0].Radial;
                pRadialB = sStartingEdges[1].Radial;
            }
            else if (sStartingEdges.Count != 1)
            {
                IwAssert.Throw(IwThrowExceptions.ComputationError);
            }

            // Every edge starting at the split vertex is detached, unlinked and disposed.
            foreach (var edge in sStartingEdges)
            {
                pSplitVertex.RemovePolyEdge(edge);

                edge.Unlink();
                edge.Dispose();
            }
    
            if (pRadialA != null && pRadialB != null)
            {
                // The two outer partners are glued to each other, covering the span the removed
                // edges left.
                pRadialA.PolyBrep.GlueSimple(pRadialA, pRadialB);
            }

            // The edge reported back is A, or B when A is null.
            remainingEdge = pRadialA;
            if (remainingEdge == null)
            {
                remainingEdge = pRadialB;
            }

            // The vertex must have no edges left before it is deleted.
            if (pSplitVertex.EdgeList != null)
            {
                IwAssert.Fails();
            }

            DeleteStandalonePolyVertex(pSplitVertex);

            if (remainingEdge != null)
            {
                IwPolyEdge closedLoopEdgeToCheck = null;
                // If the remaining edge's face, or its radial's face, has been reduced to two
                // edges, that face is deleted. Its two outer radials, if both are lamina, are
                // linked to each other as a pair.
                if (remainingEdge.PolyFace != null &&
                    remainingEdge.PolyFace.GetNumberOfPolyEdges() == 2)
                {
                    closedLoopEdgeToCheck = remainingEdge;
                }
                else if (remainingEdge.Radial != null && 
                    remainingEdge.Radial.PolyFace != null &&
                    remainingEdge.Radial.PolyFace.GetNumberOfPolyEdges() == 2)
                {
                    closedLoopEdgeToCheck = remainingEdge.Radial;
                }

                if (closedLoopEdgeToCheck != null)
                {
                    IwPolyEdge closedLoopNext = closedLoopEdgeToCheck.Radial;
                    IwPolyEdge closedLoopPrevious = closedLoopEdgeToCheck.CCWPolyEdge.Radial; 

                    DeletePolyFace(closedLoopEdgeToCheck.PolyFace, false, true, true);
                    if (closedLoopNext != null &&
                        closedLoopPrevious != null &&
                        closedLoopNext.IsLamina() &&
                        closedLoopPrevious.IsLamina())
                    {
                        closedLoopNext.m_pNextRadialE = closedLoopPrevious;
                        closedLoopNext.m_pLastRadialE = closedLoopPrevious;
                        closedLoopPrevious.m_pNextRadialE = closedLoopNext;
                        closedLoopPrevious.m_pLastRadialE = closedLoopNext;
                    }
                }
            }
        }

        /// <summary>
        /// Removes interior edges and boundary edges between two faces
        /// Note does not work with ngons
        /// </summary>
        /// <returns>Polyface that changed geometry</returns>
        public List<IwPolyFace> RemoveInteriorEdges(
            IEnumerable<IwPolyFace> interiorFaces)
        {
            List<IwPolyEdge> edgesRemoved = new List<IwPolyEdge>();

            List<IwPolyEdge> interiorEdges = new List<IwPolyEdge>();
            List<IwPolyEdge> borderEdges = new List<IwPolyEdge>();
            // The faces' edges are split into interior edges and border edges.
            FindInteriorAndBoundaryEdgesOfFaces(
                interiorFaces, interiorEdges, borderEdges);

            foreach (var edge in interiorEdges)
            {
                // Only manifold interior edges are handed on for removal.
                if (edge.IsManifold())
                {
                    RemoveEdgeBetweenCoplanarFaces(
                         edge,
                         true,
                         edgesRemoved);
                }
            }

            // The faces along the border are returned without duplicates.
            HashSet<IwPolyFace> docFaces = new HashSet<IwPolyFace>();
            foreach (var edge in borderEdges)
            {
                docFaces.Add(edge.PolyFace);
            }

            return new List<IwPolyFace>(docFaces);
        }

        /// <summary>
        /// Given an edge, gluesimple the edges on either end and delete the edge
        /// 
        /// </summary>
        /// <param name="pEdgeToSqueeze"></param>
        /// <param name="pSurvivingVertex"></param>
        /// <param name="bOptOptimizeGeometry"></param>
        public void SqueezeEdge(
            IwPolyEdge pEdgeToSqueeze,
            IwPolyVertex pSurvivingVertex,
            bool bOptOptimizeGeometry,
            bool bIsSubDMesh = false)
        {
            // The discarded vertex is whichever end is not the surviving one. If both ends are the
            // same vertex, it equals pSurvivingVertex, and the method returns once the edges are
            // removed.
            IwPolyVertex pThrowAwayVertex = pEdgeToSqueeze.StartVertex;
            if (pSurvivingVertex == pThrowAwayVertex)
            {
                pThrowAwayVertex = pEdgeToSqueeze.EndVertex;
            }

            var sEdgesAroundVertex = new List<IwPolyEdge>();
            IwPolyEdge pCurEdge = pEdgeToSqueeze;
            // The radial ring is walked through m_pNextRadialE until it returns to the starting
            // edge, which collects every copy of the edge. The ring must be closed.
            do
            {
                sEdgesAroundVertex.Add(pCurEdge);
                pCurEdge = pCurEdge.m_pNextRadialE;
            }
            while (pCurEdge != pEdgeToSqueeze);

            IwPolyLoop? pPolyLoop = null;
            for (int lii = 0; lii < sEdgesAroundVertex.Count; lii++)
            {
                IwPolyEdge pEdgeAroundSqueezedVertex =
                     sEdgesAroundVertex[lii];

                // The loop of the last edge in the ring is kept for the empty-loop check below.
                pPolyLoop = pEdgeAroundSqueezedVertex.PolyLoop;

                // Remove the edge from the postinsert linked list
                pEdgeAroundSqueezedVertex.StartVertex.RemovePolyEdge(pEdgeAroundSqueezedVertex);
                pEdgeAroundSqueezedVertex.Unlink();

                pEdgeAroundSqueezedVertex.Dispose();
            }

            // if the start and end vertex are the same, don't move any of these vertices
            if (pSurvivingVertex == pThrowAwayVertex)
            {
                return;
            }

            // Now move all the other edges around the surviving vertex
            var sMoveEdgesAroundPolyVertex =
                   pThrowAwayVertex.GetStartingPolyEdges();

            // Every edge starting at the discarded vertex is moved to the surviving vertex. Faces
            // that used the squeezed edge close up around that vertex.
            foreach (var edgeStartingAtThrowAway in sMoveEdgesAroundPolyVertex)
            {
                // Remove the edge from the post insert linked list
                pThrowAwayVertex.RemovePolyEdge(edgeStartingAtThrowAway);

                // Add it to the surviving vertex
                pSurvivingVertex.AddPolyEdge(edgeStartingAtThrowAway);
            }

            // The discarded vertex must be left with no edges.
            if (pThrowAwayVertex.EdgeList != null)
            {
                IwAssert.Fails();
            }

            // If the surviving vertex and the kept loop are both left empty, a new edge is added
            // to both, so the loop still has an edge and the vertex an owner.
            if (pSurvivingVertex.FirstPolyEdge == null
                && pPolyLoop.FirstPolyEdge == null)
            {
                IwPolyEdge newEdge = new IwPolyEdge(Tolerance);
                pSurvivingVertex.AddPolyEdge(newEdge);
                pPolyLoop.EdgeList.PostInsert(newEdge);
            }

            DeleteStandalonePolyVertex(pThrowAwayVertex);

            // SubD meshes skip UpdateMovedVertex; others pass bOptOptimizeGeometry through to it.
            if (!bIsSubDMesh)
                pSurvivingVertex.UpdateMovedVertex(bOptOptimizeGeometry);
        }
    }
}
