/*
 * Extends IwPolyBrep with non-manifold topology building and mesh clean-up, all driven by each
 * edge's Mate and Radial links. Mate faces are built in two steps that must run in order over one
 * shared edge map: reversed copies of every loop are created first, and the Mate and Radial links
 * are wired afterwards. Faces are regrouped into shells under the first region by a breadth-first
 * walk across radial edges. Several clean-up passes rescan the brep after each change until a scan
 * finds nothing to do. Cut-line helpers build flat point lists in which each consecutive pair is
 * one segment, and a greedy pass merges triangle pairs into quads.
 */
using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Polygon
{
  public partial class IwPolyBrep : IwAObject
  {
    /// <summary>
    /// Builds a spatial tree holding each face's bounding box. Returns null when the brep's own
    /// bounding box cannot be computed, for example when there is nothing to bound.
    /// </summary>
    public IwTree<IwPolyFace> CreatePolyFaceTree()
    {
      IwExtent3d? optionalextent = this.CalculateBoundingBox(true);
      if (!optionalextent.HasValue)
      {
        return null;
      }
      IwExtent3d polySpaceExtent = optionalextent.Value;
      // Grows the root extent by ten times Tolerance on each side so faces lying on the brep's
      // outer box still fall inside it. For example, a Tolerance of 0.001 adds a 0.01 margin.
      polySpaceExtent = polySpaceExtent.GetAbsoluteExpanded(Tolerance * 10);
      List<IwPolyFace> polyFaces = GetPolyFaces();
      IwTree<IwPolyFace> polyFaceTree = new IwTree<IwPolyFace>(polySpaceExtent);
      int n = polyFaces.Count;
      HashSet<IwPolyFace> processedFaces = new HashSet<IwPolyFace>();
      for (int i = 0; i < n; i++)
      {
        IwPolyFace polyFace = polyFaces[i];
        // A face and its Mate are both marked processed here, so only the first of each mated pair
        // reached in the list is inserted into the tree.
        if (!processedFaces.Contains(polyFace))
        {
          processedFaces.Add(polyFace);
          if (polyFace.Mate != null)
          {
            processedFaces.Add(polyFace.Mate);
          }

          IwExtent3d? faceBBox = polyFace.CalculateBoundingBox(true);
          // Faces whose box cannot be computed are left out of the tree, but they still count as
          // processed.
          if (faceBBox != null)
          {
            polyFaceTree.AddToSpatialTree(faceBBox.Value, polyFace);
          }
        }

      }
      return polyFaceTree;
    }

        /// <summary>
        /// Splices newEdge and its Mate into the radial ring at existingEdge. The two edges paired
        /// as radials must run in opposite directions, so the side to pair with is flipped whenever
        /// the start vertices match. If no sector contains the new face's binormal, the topology is
        /// left unchanged.
        /// </summary>
        public void NonManifoldSectorAndGlueEdges(IwPolyEdge existingEdge, IwPolyEdge newEdge)
        {
            // A non-manifold lamina edge has no sector to choose between, so the new pair is glued
            // on directly.
            if (existingEdge.IsNonManifoldLamina())
            {
                if (existingEdge.StartVertex == newEdge.StartVertex)
                {
                    existingEdge = existingEdge.Mate;
                }
                // Sets two radial pairs: existing with new, and existing's mate with new's mate.
                existingEdge.Radial = newEdge;
                newEdge.Radial = existingEdge;
                existingEdge.Mate.Radial = newEdge.Mate;
                newEdge.Mate.Radial = existingEdge.Mate;
                return;
            }

            IwPolyFace? pFace = newEdge.PolyFace;
            _ = pFace.GetNormal(true);
            // The binormal of the new edge picks which sector between the existing faces the new
            // face falls into.
            IwVector3d binormal = newEdge.ComputeBinormal();
            List<IwPolyEdge> allNonManifoldRadialsWithSameStartVertex = new();
            // The list is filled with every non-manifold radial sharing the start vertex; the
            // first one whose sector holds the binormal wins.
            existingEdge.GetAllNonManifoldRadialsWithSameStartVertex(allNonManifoldRadialsWithSameStartVertex);
            foreach (IwPolyEdge radial in allNonManifoldRadialsWithSameStartVertex)
            {
                if (radial.IsVectorInsideNonManifoldRadialSector(binormal))
                {
                    IwPolyEdge existingRadial = radial;

                    if (existingRadial.StartVertex == newEdge.StartVertex)
                    {
                        existingRadial = radial.Radial;
                    }
                    // Splits the pair existingRadial↔tmp into existingRadial↔newEdge and
                    // newEdge.Mate↔tmp, so the ring stays closed with the new face inserted.
                    IwPolyEdge tmp = existingRadial.Radial;
                    existingRadial.Radial = newEdge;
                    newEdge.Radial = existingRadial;
                    newEdge.Mate.Radial = tmp;
                    tmp.Radial = newEdge.Mate;
                    return;
                }
            }
        }
        /// <summary>
        /// Runs both halves of mate creation with one shared map. Calling the partial step alone
        /// leaves the new edges without Mate or Radial links.
        /// </summary>
        public IwPolyFace MakeNonManifoldFaceMateAndLink(IwPolyFace currFace)
        {
            Dictionary<IwPolyEdge, IwPolyEdge> edgeToNewEdgeMap = new();
            var newFace = MakeNonManifoldFaceMatePartial(currFace, edgeToNewEdgeMap);
            LinkNonManifoldFaceEdges(edgeToNewEdgeMap);
            return newFace;
        }

        public IwPolyFace MakeNonManifoldFaceMatePartial(IwPolyFace currFace, Dictionary<IwPolyEdge, IwPolyEdge> edgeToNewEdgeMap)
        {
            // The mate face uses the original's tolerance and shell.
            IwPolyFace pMateFace = new IwPolyFace(currFace.Tolerance, null, default, currFace.PolyShell);
            currFace.Mate = pMateFace;
            pMateFace.Mate = currFace;
            List<IwPolyLoop> loopList = new();
            List<IwPolyEdge> edgeList = new();

            currFace.GetPolyLoops(loopList);

            for (int n = 0; n < loopList.Count; n++)
            {
                IwPolyLoop OppLoop = loopList[n];
                // Each loop of the original gets one matching loop on the mate.
                IwPolyLoop NewLoop = new IwPolyLoop(pMateFace);
                OppLoop.GetPolyEdges(edgeList);
                foreach (IwPolyEdge edge in edgeList)
                {
                    IwPolyEdge newEdge = new IwPolyEdge(edge.Tolerance);
                    // PreInsert puts each new edge at the front, so the new loop lists the edges
                    // in reverse order. This gives the mate the opposite orientation.
                    NewLoop.EdgeList.PreInsert(newEdge);
                    // Registering the new edge at the original's end vertex makes it start where
                    // the original ends, so it runs the other way.
                    edge.EndVertex.AddPolyEdge(newEdge);
                    // Dictionary.Add throws if an edge is reached twice, so each original edge
                    // must appear in only one loop.
                    edgeToNewEdgeMap.Add(edge, newEdge);
                }
            }
            return pMateFace;
        }

        /// <summary>
        /// For every original→new edge pair, sets Mate and Radial links according to what the
        /// original edge was joined to before. Both edges of a radial pair that were both copied
        /// are handled together in a single step.
        /// </summary>
        public void LinkNonManifoldFaceEdges(Dictionary<IwPolyEdge, IwPolyEdge> edgeToNewEdgeMap)
        {
            HashSet<IwPolyEdge> currentProcessedSet = new();
            foreach (var kvp in edgeToNewEdgeMap)
            {
                IwPolyEdge currentPolyEdge = kvp.Key;
                IwPolyEdge newPolyEdge = kvp.Value;
                // Skips edges already handled as the radial partner of an earlier entry.
                if (currentProcessedSet.Contains(currentPolyEdge))
                {
                    continue;
                }
                currentProcessedSet.Add(currentPolyEdge);
                // Lamina case: the original had no face on its other side, so the new edge becomes
                // both its Mate and its Radial.
                if (currentPolyEdge.IsLamina())
                {
                    IwPolyEdge tmp = currentPolyEdge.Mate;
                    currentPolyEdge.Mate = newPolyEdge;
                    newPolyEdge.Mate = currentPolyEdge;
                    // If the original's radial was a wire edge, the new edge takes its place. The
                    // wire edge is removed from the wire list, unlinked, detached from its start
                    // vertex and disposed.
                    if (currentPolyEdge.Radial != null && currentPolyEdge.Radial.IsWire())
                    {
                        IwPolyEdge wireEdge = currentPolyEdge.Radial;
                        currentPolyEdge.Radial = newPolyEdge;
                        newPolyEdge.Radial = currentPolyEdge;
                        if (wireEdge.List == WireEdgesListHead)
                        {
                            WireEdgesListHead.Remove(wireEdge);
                        }

                        wireEdge.Radial = null;
                        wireEdge.Mate = null;
                        wireEdge.StartVertex.RemovePolyEdge(wireEdge);

                        wireEdge.Dispose();
                    }
                    else
                    {
                        currentPolyEdge.Radial = newPolyEdge;
                        newPolyEdge.Radial = currentPolyEdge;
                    }
                }
                else
                {
                    // Non-lamina case: marking the radial partner as processed keeps its pair from
                    // being rewired a second time.
                    IwPolyEdge tmp = currentPolyEdge.Radial;
                    currentProcessedSet.Add(tmp);
                    var x = edgeToNewEdgeMap.ContainsKey(tmp);
                    // When the radial partner also got a copy, the four edges form two mate pairs,
                    // original↔new and tmp↔newRadial, plus two radial pairs, original↔tmp and
                    // new↔newRadial.
                    if (x)
                    {
                        IwPolyEdge newRadial = edgeToNewEdgeMap[tmp];
                        currentPolyEdge.Mate = newPolyEdge;
                        newPolyEdge.Mate = currentPolyEdge;
                        tmp.Mate = newRadial;
                        newRadial.Mate = tmp;
                        currentPolyEdge.Radial = tmp;
                        tmp.Radial = currentPolyEdge;
                        newRadial.Radial = newPolyEdge;
                        newPolyEdge.Radial = newRadial;
                    }
                    else
                    {
                        // When the partner was not copied, only the original and its copy are
                        // joined as radials, and their Mate links are left as they were.
                        currentPolyEdge.Radial = newPolyEdge;
                        newPolyEdge.Radial = currentPolyEdge;
                    }
                }
            }
        }
        /// <summary>
        /// Repeatedly deletes every face that has at least one lamina edge and at least one
        /// non-manifold edge. Deleting faces can change the state of neighbouring edges, so it
        /// rescans until a pass finds none. edgeList is reused and refilled by GetEdges for each
        /// face.
        /// </summary>
        public void RemoveFacesWithLaminaAndNonManifoldEdges()
        {
            List<IwPolyEdge> edgeList = IwPolyEdge.CreateArray();
            bool bMoreFilletFacesToClean = true;

            while (bMoreFilletFacesToClean)
            {
                List<IwPolyFace> removeList = IwPolyFace.CreateArray();
                List<IwPolyFace> faceList = GetPolyFaces();
                foreach (IwPolyFace face in faceList)
                {
                    bool bHasLamina = false;
                    bool bHasNonManifold = false;
                    face.GetEdges(edgeList);
                    foreach (IwPolyEdge edge in edgeList)
                    {
                        if (edge.IsLamina())
                        {
                            bHasLamina = true;
                        }
                        if (edge.IsNonManifold())
                        {
                            bHasNonManifold = true;
                        }
                    }
                    if ((bHasLamina) && (bHasNonManifold))
                    {
                        removeList.Add(face);
                    }
                }
                if (removeList.Count == 0)
                {
                    break;
                }
                DeleteNonManifoldPolyFaces(removeList);
            }
        }
        /// <summary>
        /// Rebuilds the shell structure: faces are detached, every old shell and every region but
        /// the first are disposed, and each connected group of faces becomes a new shell under that
        /// first region.
        /// </summary>
        public void BuildNonManifoldRegionsAndShells()
        {
            // The goal of this function is: Remove all empty shells and have only one region with many shells!
            List<IwPolyFace> faceList = GetPolyFaces();
            if (faceList.Count == 0)
                return;
            //  Delete all existing shells and regions
            List<IwPolyRegion> polyRegionList = GetPolyRegions();
            // Normals and points are refreshed before the faces are moved between shells.
            UpdateNormalsAndPoints();

            foreach (IwPolyFace face in faceList)
            {
                face.PolyShell.FaceList.Remove(face);
            }
            List<IwPolyShell> polyShellList = new();
            foreach (IwPolyRegion polyRegion in polyRegionList)
            {
                // GetPolyShells fills polyShellList with that region's shells, which are then
                // disposed.
                polyRegion.GetPolyShells(polyShellList);
                foreach (IwPolyShell polyShell in polyShellList)
                {
                    polyShell.Dispose();
                }
            }
            //  Delete all but the first region:
            for (int n = 1; n < polyRegionList.Count; n++)
            {
                polyRegionList[n].Dispose();
            }
            // Index 0 assumes at least one region exists. That region survives and receives every
            // new shell.
            IwPolyRegion polyRegion0 = polyRegionList[0];
            List<IwPolyShell> allShellsOfBrep = new();

            foreach (IwPolyFace face in faceList)
            {
                // Faces that already belong to a shell are skipped, so each connected group is
                // gathered once.
                if (face.PolyShell != null)
                    continue;

                // The very large ring limit lets the walk run until no new neighbours appear.
                List<IwPolyFace> newShellFaces = TraverseNonManifoldShell(face, 99999999);

                if (newShellFaces.Count <= 0)
                    continue;

                IwPolyShell newShell = new(polyRegion0);

                allShellsOfBrep.Add(newShell);
                foreach (IwPolyFace nf in newShellFaces)
                {
                    // A face still linked into some list is asserted against before PostInsert
                    // adds it to the new shell.
                    if (nf.List != null)
                    {
                        IwAssert.Fails();
                    }
                    newShell.FaceList.PostInsert(nf);
                }
            }
        }
        /// <summary>
        /// Breadth-first walk from f across each edge's Radial, one ring of neighbours at a time.
        /// Faces are returned in visit order, starting with f. A face is added to the result only
        /// when its ring is expanded, so with numberOfRings = 1 only f is returned even though its
        /// neighbours were found.
        /// </summary>
        public List<IwPolyFace> TraverseNonManifoldShell(IwPolyFace f, int numberOfRings = 99999999)
        {
            HashSet<IwPolyFace> createdFaceList = new();
            List<IwPolyFace> allFacesNewShell = IwPolyFace.CreateArray();
            List<IwPolyEdge> allFacesEdges = new();
            List<IwPolyFace> facesOfCurrentRing = IwPolyFace.CreateArray();
            List<IwPolyFace> facesOfPreviousRing = IwPolyFace.CreateArray();

            facesOfPreviousRing.Add(f);
            // The visited set guarantees that each face is queued at most once.
            createdFaceList.Add(f);

            for (int i = 0; i < numberOfRings; i++)
            {
                facesOfCurrentRing.Clear();
                for (int j = 0; j < facesOfPreviousRing.Count; j++)
                {
                    IwPolyFace oldF = facesOfPreviousRing[j];

                    allFacesNewShell.Add(oldF);

                    oldF.GetEdges(allFacesEdges);

                    foreach (IwPolyEdge currentEdge in allFacesEdges)
                    {
                        // Only the edge's direct Radial is followed. A missing radial triggers an
                        // assertion.
                        IwPolyEdge? firstRadial = currentEdge.Radial;
                        if (firstRadial == null)
                        {
                            IwAssert.Fails();
                        }
                        IwPolyFace neighborFace = firstRadial.PolyFace;
                        if (neighborFace is not null && !createdFaceList.Contains(neighborFace))
                        {
                            _ = createdFaceList.Contains(neighborFace.Mate);
                            createdFaceList.Add(neighborFace);
                            facesOfCurrentRing.Add(neighborFace); // These are faces that need to be added to the polyshell b/c they are missing.
                        }
                    }

                }
                facesOfPreviousRing.Clear();

                // Stops early when a ring finds no new faces.
                if (facesOfCurrentRing.Count == 0)
                    break; // No more faces to process

                facesOfPreviousRing.AddRange(facesOfCurrentRing);
            }

            return allFacesNewShell;
        }

        /// <summary>
        /// Checks whether collapsing the edge to sNewPnt would fold faces over. Both endpoints are
        /// moved to sNewPnt for the test, and the normals of face pairs that would meet are
        /// compared. The original positions are always restored and the brep is left unchanged. Any
        /// missing radial ends the test at once with true, without checking the remaining edges.
        /// </summary>
        public bool CanSqueezeEdge(IwPolyEdge pEdgeTobeSqueeze, IwVector3d sNewPnt)
        {
            IwPolyVertex v0 = pEdgeTobeSqueeze.StartVertex;
            IwPolyVertex v1 = pEdgeTobeSqueeze.EndVertex;
            IwVector3d sOldPnt0 = v0.Point;
            IwVector3d sOldPnt1 = v1.Point;

            v0.Point = sNewPnt;
            v1.Point = sNewPnt;

            IwPolyVertex[] vertex = new IwPolyVertex[2] { v0, v1 };
            var canSqueeze = true;
            // Tests the edges starting at both endpoints of the edge being squeezed.
            for (var n = 0; n < 2; n++)
            {
                var allSquezedEdges = vertex[n].EnumerateStartingEdges();
                foreach (var pEdge in allSquezedEdges)
                {
                    if (pEdge.IsWire())
                        continue;

                    // For the squeezed edge itself, from either side, its face collapses. The
                    // faces across its CCW and CW neighbours become adjacent, so their radials are
                    // compared.
                    if (pEdge == pEdgeTobeSqueeze || pEdge.Radial == pEdgeTobeSqueeze)
                    {
                        //  Test if manifold with no opposite normals,
                        IwPolyEdge? pRadial1 = pEdge.CCWPolyEdge.Radial;
                        IwPolyEdge? pRadial2 = pEdge.CWPolyEdge.Radial;
                        if ((pRadial1 == null) || (pRadial2 == null))
                        {
                            canSqueeze = true;
                            goto PutBackOldPositions;
                        }

                        // If those two faces are not opposite, the scan moves on to the next edge
                        // around the vertex.
                        if (!TestOppositeNormals(pRadial1, pRadial2))
                            continue; //  not opposite normals, continue to test next ring of edges

                        canSqueeze = false;
                        break; // opposite normals test returned true;
                    }

                    // For any other edge, the face is compared with the face across its radial,
                    // and then with the face across its CCW neighbour's radial.
                    IwPolyEdge? pRadialThisEdge = pEdge.Radial;
                    if (pRadialThisEdge == null)
                    {
                        canSqueeze = true;
                        goto PutBackOldPositions;
                    }

                    if (TestOppositeNormals(pEdge, pRadialThisEdge))
                    {
                        canSqueeze = false;
                        break;
                    }

                    //if it is not opposite: then examine CCW chain
                    IwPolyEdge? pCCW = pEdge.CCWPolyEdge;
                    IwPolyEdge? pCCWRadial = pCCW.Radial;
                    if ((pCCW == null) || (pCCWRadial == null))
                    {
                        canSqueeze = true;
                        goto PutBackOldPositions;
                    }
                    if (TestOppositeNormals(pCCW, pCCWRadial))
                    {
                        canSqueeze = false;
                        break;
                    }
                }
                if (!canSqueeze)
                    break;
            }

            // Every exit passes through this label, so the vertex points are always put back.
            PutBackOldPositions:
            //Don't apply changes to model. Simulation!
            v0.Point = sOldPnt0;
            v1.Point = sOldPnt1;
            return canSqueeze;
        }

        private static bool IsNumberSidedVertex(IwPolyVertex pVert, int lEdgeNum)
        {
            // Returns true only when the vertex has exactly twice lEdgeNum entries in its edge
            // list and none of them is lamina. For lEdgeNum 3 that means six entries.
            bool is_number = false;
            List<IwPolyEdge> edge_list = new();

            pVert.GetPolyEdges(edge_list);

            if (edge_list.Count != lEdgeNum * 2)
                return is_number;

            for (int i = 0; i < lEdgeNum * 2; i++)
            {
                if (edge_list[i].IsLamina())
                    return is_number;
            }

            is_number = true;
            return is_number;
        }

        //  For a 4-sided polygon, counts the number of three-sided verices
        //  If there are exactly 2, and they are diagonal, returns true
        public static bool IsDiamondPolygon(IwPolyFace pF, out IwPolyVertex rDiamondVert1, out IwPolyVertex rDiamondVert2)
        {
            // Walks the outer loop once through CCW links, recording the first two vertices that
            // have three full edges and the loop edges that start at them. The quad check itself
            // is done by the caller.
            bool isDiamondPolygon = false;
            rDiamondVert1 = null;
            rDiamondVert2 = null;

            IwPolyLoop pL = pF.OuterLoop;
            IwPolyEdge pFirstEdge = pL.FirstPolyEdge;
            IwPolyEdge pEdge = pFirstEdge;

            IwPolyEdge pDiamondEdge1 = null;
            IwPolyEdge pDiamondEdge2 = null;
            int num_3_sided = 0;
            bool bFoundOneDiamond = false;
            while (!bFoundOneDiamond)
            {
                IwPolyVertex pVert = pEdge.StartVertex;

                if (IsNumberSidedVertex(pVert, 3))
                {
                    num_3_sided++;
                    if (rDiamondVert1 == null)
                    {
                        rDiamondVert1 = pVert;
                        pDiamondEdge1 = pEdge;
                    }
                    else if (rDiamondVert2 == null)
                    {
                        rDiamondVert2 = pVert;
                        pDiamondEdge2 = pEdge;
                    }
                }

                pEdge = pEdge.CCWPolyEdge;
                if (pEdge == pFirstEdge)
                    break;
            }

            // Diagonal test: neither recorded vertex may be the end of the other's starting edge.
            // For a loop A B C D with 3-sided A and C, A's edge ends at B and C's edge ends at D,
            // so the result is true. For A and B, A's edge ends at B, so the result is false.
            if ((num_3_sided == 2) && (rDiamondVert1 != null) && (rDiamondVert2 != null) && (pDiamondEdge1.EndVertex != rDiamondVert2)
                && (pDiamondEdge2.EndVertex != rDiamondVert1))
            {
                isDiamondPolygon = true;
            }

            return isDiamondPolygon;
        }
        /// <summary>
        /// Fills rAdjFs with the faces across each edge's Radial, skipping edges that have none.
        /// Returns Error as soon as one neighbour is reached through two different edges.
        /// </summary>
        private static IwStatus my_get_adj_faces(IwPolyFace pF, List<IwPolyFace> rAdjFs)
        {
            rAdjFs.Clear();
            List<IwPolyEdge> edge_list = new List<IwPolyEdge>();
            pF.GetEdges(edge_list);
            int num_edges = edge_list.Count;

            for (int i = 0; i < num_edges; i++)
            {
                IwPolyEdge edge = edge_list[i];
                IwPolyEdge pEdgeOppFace = edge.Radial;
                if (pEdgeOppFace != null)
                {
                    IwPolyFace neighborFace = pEdgeOppFace.PolyFace;
                    if (rAdjFs.Contains(neighborFace))
                        return IwStatus.Error;
                    else
                        rAdjFs.Add(neighborFace);
                }
            }

            return IwStatus.Success;
        }

        //  This removes a special common configuration of 3 quad faces that cause
        //  imprinting to fail.  If 3 quad faces share the common diamond center point,
        //  this recognizes that arrangement and snaps all 3 faces to a common plane
        //  through the common diamond points.
        public IwStatus CleanDiamondPolygons()
        {
            // Each pass collects diamond quads whose neighbours are all quads and none of them
            // diamonds, then snaps them. Snapped faces are excluded from later passes, so each
            // face is snapped at most once.
            IwPolyBrep brep = this;
            bool not_done = true;
            HashSet<IwPolyFace> snapped_faces = new();
            while (not_done)
            {
                not_done = false;
                List<IwPolyFace> face_list = brep.GetPolyFaces();
                List<IwPolyFace> face_filt_list = new();
                List<IwPolyFace> adj_faces = new();
                List<IwPolyVertex> diamond_vert_1 = new();
                List<IwPolyVertex> diamond_vert_2 = new();
                int num_faces = face_list.Count;
                for (int i = 0; i < num_faces; i++)
                {
                    IwPolyFace face = face_list[i];
                    if (face.GetNumberOfPolyEdges() == 4 && !snapped_faces.Contains(face))
                    {
                        bool is_diamond = IwPolyBrep.IsDiamondPolygon(face, out IwPolyVertex pDiamondVert1, out IwPolyVertex pDiamondVert2);
                        if (is_diamond)
                        {
                            bool adjacent_diamond_faces = false;
                            IwPolyBrep.my_get_adj_faces(face, adj_faces);
                            int num_adj = adj_faces.Count;
                            bool adjacent_non_quad = false;
                            // A candidate is rejected as soon as any neighbour is not a quad or is
                            // itself a diamond.
                            for (int j = 0; j < num_adj; j++)
                            {
                                IwPolyFace adj_face = adj_faces[j];
                                if (adj_face.GetNumberOfPolyEdges() != 4)
                                {
                                    adjacent_non_quad = true;
                                    break;
                                }
                                bool adj_is_diamond = IwPolyBrep.IsDiamondPolygon(adj_face, out IwPolyVertex pAdjDiamondVert1, out IwPolyVertex pAdjDiamondVert2);
                                if (adj_is_diamond)
                                {
                                    adjacent_diamond_faces = true;
                                    break;
                                }
                            }
                            if ((!adjacent_non_quad) && (!adjacent_diamond_faces))
                            {
                                face_filt_list.Add(face);
                                diamond_vert_1.Add(pDiamondVert1);
                                diamond_vert_2.Add(pDiamondVert2);
                            }
                        }
                    }
                }
                // Returns Success when a pass finds no candidates.
                if (face_filt_list.Count == 0)
                {
                    return IwStatus.Success;
                }

                // The three lists are parallel. Entry k of each vertex list belongs to face k.
                brep.SnapDiamondFaces(face_filt_list, diamond_vert_1, diamond_vert_2);
                snapped_faces.UnionWith(face_filt_list);
                not_done = true;
            }   // while not done

            return IwStatus.Success;
        }

        //  Looks for pairs of edges of near identical and short length that share a corner, connected by
        //  a single edge of similar sizing.  This removes these "H-Shaped" pairs of faces by squeezing
        //  the shared edge between them, which helps simplify later kernel algorithm performance.
        public void RemoveHShapedEdges()
        {
            // Collapses H-shaped configurations. The bar edge must have valence-3 non-lamina
            // endpoints, and all four outer corners must have valence above 3. After each edit the
            // foreach is broken and everything is rescanned, because the edge list and valences
            // are stale.
            IwPolyBrep brep = this;
            bool done = false;
            while (!done)
            {
                done = true;
                // Valences are recomputed every pass, after the previous pass has changed the
                // topology.
                Dictionary<IwPolyVertex, int> vertex_valence = new();
                IEnumerable<IwPolyVertex> polyVertices = brep.EnumerateVertices();
                foreach (IwPolyVertex polyVertex in polyVertices)
                {
                    vertex_valence.Add(polyVertex, polyVertex.ComputeValence());
                }
                List<IwPolyEdge> brep_edge_list = brep.GetEdges();

                foreach (IwPolyEdge pE1 in brep_edge_list)
                {
                    if (pE1.IsManifold())
                    {
                        IwPolyVertex pV0 = pE1.StartVertex;
                        IwPolyVertex pV1 = pE1.EndVertex;
                        if (!pV0.IsLaminaVertex() && !pV1.IsLaminaVertex() && vertex_valence[pV0] == 3 && vertex_valence[pV1] == 3)
                        {
                            IwPolyEdge? pRadial = pE1.Radial;
                            IwPolyEdge pCwFromE1 = pE1.CWPolyEdge;
                            IwPolyEdge pCcwFromE1 = pE1.CCWPolyEdge;
                            IwPolyEdge pCwFromRadial = pRadial.CWPolyEdge;
                            IwPolyEdge pCcwFromRadial = pRadial.CCWPolyEdge;
                            // Corners are taken from the CW and CCW neighbours of both E1 and its
                            // radial. All four must exceed valence 3.
                            if (vertex_valence[pCwFromE1.StartVertex] > 3 && vertex_valence[pCcwFromE1.EndVertex] > 3)
                            {
                                if (vertex_valence[pCwFromRadial.StartVertex] > 3 && vertex_valence[pCcwFromRadial.EndVertex] > 3)
                                {
                                    //  We have identified the H, now remove throw away edge.
                                    //  If non-manifold, and smooth at remaining vertex, go ahead and squeeze the throw away edge,
                                    //  and remove the smooth edges at the remaining vertex,
                                    //  otherwise remove smooth edge, and squeeze the throw away edge

                                    done = false;
                                    var pCwFromE1StartPt = pCwFromE1.StartPoint;
                                    var pCwFromRadialStartPt1 = pCwFromRadial.StartPoint;
                                    // dist0 is the gap between the start points of the two CW
                                    // neighbours. dist1 is the gap between the end points of the
                                    // two CCW neighbours.
                                    double dist0 = pCwFromE1StartPt.DistanceBetween(in pCwFromRadialStartPt1);

                                    var pCcwFromE1EndPt = pCcwFromE1.EndPoint;
                                    var pCcwFromRadialEndPt = pCcwFromRadial.EndPoint;
                                    double dist1 = pCcwFromE1EndPt.DistanceBetween(in pCcwFromRadialEndPt);

                                    // With dist0 0.2 and dist1 0.5, this branch runs: the two CCW
                                    // edges are merged away, then E1 and the CW edge from E1 are
                                    // squeezed toward their start vertices. The else branch is the
                                    // mirror image.
                                    if (dist0 < dist1)
                                    {
                                        //  Squeezing is safe as long as it is manifold, OR both edges
                                        //  along the path are already smooth and gone
                                        brep.RemoveEdgeBetweenCoplanarFaces(pCcwFromE1);
                                        brep.RemoveEdgeBetweenCoplanarFaces(pCcwFromRadial);

                                        brep.SqueezeEdge(pE1, pE1.StartVertex, false, true);
                                        brep.SqueezeEdge(pCwFromE1, pCwFromE1.StartVertex, false, true);
                                        break;
                                    }
                                    else
                                    {
                                        //  Squeezing is safe as long as it is manifold, OR both edges
                                        //  along the path are already smooth and gone
                                        brep.RemoveEdgeBetweenCoplanarFaces(pCwFromE1);
                                        brep.RemoveEdgeBetweenCoplanarFaces(pCwFromRadial);

                                        brep.SqueezeEdge(pE1, pE1.StartVertex, false, true);
                                        brep.SqueezeEdge(pCcwFromE1, pCcwFromE1.EndVertex, false, true);
                                        break;
                                    }
                                } // check for both ends end one end of edge (postcondition)
                            } // check for both ends of edge  (precondition)
                        } // if valence of both edge corners is 3
                    }//  if manifold
                }   //  loop over all edges
            }  // loop while done
        }

        //  This removes valence-2 vertices, which do no good and
        //  cause the coplanar-edge-removal algorithm to crash.
        //  The best possible case is that the two edges along the
        //  valence-2 vertex are coplanar, in which case they are simply joined to one.
        //  The second best case is that they are manifold but have different normals, in which
        //  case the two faces are returned to n-gon form.
        //  The third case is that they are manifold with two distinct faces, in which case
        //  the vertex is removed.  In the fourth case we remove the vertex too.
        public void RemoveValence2VerticesAndDeleteDuplicateFaces()
        {
            // Repeats over all vertices until a pass makes no change that needs a rescan. Lamina
            // vertices are never touched.
            IwPolyBrep brep = this;
            List<IwPolyEdge> edge_list = IwPolyEdge.CreateArray();
            bool bDone = false;
            while (!bDone)
            {
                bDone = true;
                List<IwPolyVertex> vertex_list = brep.GetVertices();
                foreach (IwPolyVertex vert in vertex_list)
                {
                    // Vertices disposed by an earlier deletion in the same pass are skipped.
                    if (vert.IsDisposed)
                        continue;
                    if (vert.IsLaminaVertex())
                        continue;
                    int valence = vert.ComputeValence();
                    // Valence 1: a wire edge is deleted together with its vertex in place.
                    // Otherwise the dangling edge is removed and another pass is requested.
                    if (valence == 1)
                    {
                        //  Remove edge radial to this valence 1 vertex

                        List<IwPolyEdge> radial_edge_list = vert.GetStartingPolyEdges();
                        IwPolyEdge pE0 = radial_edge_list[0];
                        if (pE0.IsWire())
                        {
                            brep.DeleteWireEdge(pE0);
                            brep.DeleteStandalonePolyVertex(vert);
                        }
                        else
                        {
                            bDone = false;
                            brep.RemoveEdgeBetweenCoplanarFaces(radial_edge_list[0]);
                        }
                    }
                    else if (valence == 2)
                    {
                        //  Remove this vertex and look for attached faces to delete.
                        //  These are possibly means this feature is being swept through a cutting profile.
                        vert.GetPolyEdges(edge_list);

                        // Any successful removal requests another pass, because neighbouring
                        // valences may have changed.
                        if (RemoveValence2Vertex(vert))
                            bDone = false;
                    }
                }  // loop over vertex_list
            }
        }

        /// <summary>
        /// Removes a vertex that has two starting edges. Returns false only when either starting
        /// edge has no face. Otherwise it returns true.
        /// </summary>
        public bool RemoveValence2Vertex(IwPolyVertex vertex)
        {
            List<IwPolyFace> CleanupFaces = IwPolyFace.CreateArray();

            // Only the first two starting edges are used. The caller has already found valence 2.
            List<IwPolyEdge> startingEdges = vertex.GetStartingPolyEdges();
            IwPolyFace pFace0 = startingEdges[0].PolyFace;
            IwPolyFace pFace1 = startingEdges[1].PolyFace;

            if (pFace0 == null || pFace1 == null)
            {
                return false;
            }

            IwPolyEdge pEndEdge0 = startingEdges[0].CCWPolyEdge;
            IwPolyEdge pEndEdge1 = startingEdges[1].CCWPolyEdge;

            // If the edges after both starting edges end at the same vertex, both faces are queued
            // for deletion after the vertex is removed.
            if (pEndEdge0.EndVertex == pEndEdge1.EndVertex)
            {
                // Butted face. Delete == not needed
                ArrayListUtils.AddUnique(CleanupFaces, pFace0);
                ArrayListUtils.AddUnique(CleanupFaces, pFace1);
            }

            // If either face is a triangle, both starting edges are removed, which merges faces.
            // Otherwise the vertex itself is deleted.
            if (pFace0.GetNumberOfPolyEdges() == 3 || pFace1.GetNumberOfPolyEdges() == 3)
            {
                RemoveEdgeBetweenCoplanarFaces(startingEdges[0]);
                RemoveEdgeBetweenCoplanarFaces(startingEdges[1]);
            }
            else if (pFace0.GetNumberOfPolyEdges() == 4 && pFace1.GetNumberOfPolyEdges() == 4)
            {
                DeleteTopologicalVertex(vertex);
            }
            else
            {
                DeleteTopologicalVertex(vertex);
            }

            if (CleanupFaces.Count > 0)
                DeletePolyFaces(CleanupFaces, false, true, true);

            return true;
        }
        /// <summary>
        /// Splits each face along its cut segments and gathers the resulting faces. The result list
        /// is cleared first, so it holds only this call's faces.
        /// </summary>
        public static IwStatus MergeCutLinesIntoFaces(Dictionary<IwPolyFace, List<IwVector3d>> facesCutLines, bool facesMayNotBePlanar,
            List<IwPolyFace> allCutFaces)
        {
            allCutFaces.Clear();

            List<IwVector3d> inPoints = new();
            List<IwVector3d> outPoints = new();
            List<IwPolyEdge> checkEdgeList = new();
            List<IwPolyFace> resultFaceList = new();

            foreach (var kvp in facesCutLines)
            {
                var lines = kvp.Value;
                inPoints.Clear();
                outPoints.Clear();
                // Points are read as pairs (i-1, i) with i stepping by 2. With 5 points the
                // segments are (0,1) and (2,3), and the odd last point is ignored.
                for (int i = 1; i < lines.Count; i += 2)
                {
                    inPoints.Add(lines[i - 1]);
                    outPoints.Add(lines[i]);
                }

                IwPolyFace face = kvp.Key;
                face.MergeLineSegmentsIntoFace(inPoints, outPoints, checkEdgeList, resultFaceList, facesMayNotBePlanar);

                allCutFaces.AddRange(resultFaceList);
            }

            return IwStatus.Success;
        }

        /// <summary>
        /// Builds cut lines for the faces around the given edges, then subdivides them. allCutFaces
        /// receives only the faces produced by this call.
        /// </summary>
        public static void DoubleEdgeSubdivide(HashSet<IwPolyEdge> edges, List<IwPolyFace> allCutFaces, bool allowAveraging = true)
        {
            var pFacesCutLinesMap = IwPolyBrep.CreateDoubleEdgeFaceCuttingLines(edges, allowAveraging);

            SubdivideWithCutLines(pFacesCutLinesMap, allCutFaces);
        }

        public static void SubdivideWithCutLines(Dictionary<IwPolyFace, List<IwVector3d>> faceCutLines, List<IwPolyFace> allCutFaces)
        {
            List<IwPolyEdge> edgeList = new();
            HashSet<IwPolyVertex> startVertices = new();
            foreach (var kvp in faceCutLines)
            {
                kvp.Key.GetEdges(edgeList);
            
                foreach (IwPolyEdge edge in edgeList)
                {
                    startVertices.Add(edge.StartVertex);
                }
            }

            List<IwPolyFace> resultFaceList = new();
            // Merges with facesMayNotBePlanar set to true, so non-planar faces are accepted.
            MergeCutLinesIntoFaces(faceCutLines, true, allCutFaces);


            // Empties the caller's map once the cut lines have been applied.
            faceCutLines.Clear();
        }
        /// <summary>
        /// Appends six segments as consecutive point pairs, the layout MergeCutLinesIntoFaces
        /// reads: bottom–midBottom, midBottom to each bottom side point, midBottom–midTop, and
        /// midTop to each top side point.
        /// </summary>
        public static void AddTreeShapeLines(IwVector3d bottom, IwVector3d midBottom, IwVector3d midTop,
            IwVector3d leftBottom, IwVector3d leftTop, IwVector3d rightBottom, IwVector3d rightTop,
            List<IwVector3d> lines)
        {
            lines.Add(bottom);
            lines.Add(midBottom);
            lines.Add(midBottom);
            lines.Add(leftBottom);
            lines.Add(midBottom);
            lines.Add(rightBottom);
            lines.Add(midBottom);
            lines.Add(midTop);
            lines.Add(midTop);
            lines.Add(leftTop);
            lines.Add(midTop);
            lines.Add(rightTop);
        }

        /// <summary>
        /// Appends five segments as point pairs: bottom1–mid1, the crossbar mid1–mid2,
        /// mid2–bottom2, mid1–top1 and mid2–top2.
        /// </summary>
        public static void AddHShapeLines(IwVector3d bottom1, IwVector3d bottom2, IwVector3d mid1, IwVector3d mid2,
            IwVector3d top1, IwVector3d top2, List<IwVector3d> lines)
        {
            lines.Add(bottom1);
            lines.Add(mid1);
            lines.Add(mid1);
            lines.Add(mid2);
            lines.Add(mid2);
            lines.Add(bottom2);
            lines.Add(mid1);
            lines.Add(top1);
            lines.Add(mid2);
            lines.Add(top2);
        }

        /// <summary>
        /// Appends four segments as point pairs: bottomThird–bottomTwoThirds,
        /// bottomTwoThirds–center, center–bottomCorner and center–upperCorner.
        /// </summary>
        public static void AddThreeWaySplitLines(IwVector3d bottomCorner, IwVector3d bottomThird,
            IwVector3d bottomTwoThirds, IwVector3d center, IwVector3d upperCorner,
            List<IwVector3d> lines)
        {
            lines.Add(bottomThird);
            lines.Add(bottomTwoThirds);
            lines.Add(bottomTwoThirds);
            lines.Add(center);
            lines.Add(center);
            lines.Add(bottomCorner);
            lines.Add(center);
            lines.Add(upperCorner);
        }

        /// <summary>
        /// Greedy pass: picks the lowest-scoring removable edge between two triangles, removes it,
        /// and follows a chain into neighbouring triangles. This repeats until no candidate passes
        /// the tests. On return, edgesToTestThatSurvive lists the input edges that were not
        /// removed.
        /// </summary>
        public void ConvertTrianglesToQuadsOptimally(List<IwPolyEdge> edgesToTest, double maxFaceAngleDeg,
            double maxCornerAngleOff90Deg, List<IwPolyEdge> edgesNotToRemove, List<IwPolyEdge> edgesToTestThatSurvive)
        {
            IwPolyBrep brep = this;
            edgesToTestThatSurvive.Clear();
            List<IwPolyEdge> removedEdges = new();
            List<IwPolyEdge> edgesToTestRemaining = new(edgesToTest);
            // edgesNewEdgeList is only scratch space, used when rebuilding the remaining candidate
            // list.
            List<IwPolyEdge> edgesNewEdgeList = new(edgesToTest);
            bool bAreMoreEdges = false;

            // The loop keeps going while the previous round removed an edge. bAreMoreEdges is
            // reset to false after each removal.
            while (!bAreMoreEdges)
            {
                bAreMoreEdges = true;
                IwPolyEdge removeableEdge = null;
                double min_angle_sum = 1.7976931348623158e+307;
                foreach (IwPolyEdge pEdge in edgesToTestRemaining)
                {
                    if (!pEdge.IsManifold())
                        continue;
                    if (edgesNotToRemove.Contains(pEdge))
                        continue;
                    IwPolyFace pF1 = pEdge.PolyFace;
                    if (pF1.GetNumberOfPolyEdges() != 3)
                        continue;
                    IwPolyEdge radialEdge = pEdge.Radial;
                    IwPolyFace pF2 = radialEdge.PolyFace;
                    if (pF2.GetNumberOfPolyEdges() != 3)
                        continue;

                    IwVector3d f1Normal = pF1.GetNormal();
                    IwVector3d f2Normal = pF2.GetNormal();
                    // The faces must be within maxFaceAngleDeg of coplanar.
                    double faceAngleDeg = f1Normal.AngleBetweenInDegrees(f2Normal);
                    if (faceAngleDeg > maxFaceAngleDeg)
                        continue;

                    //  Check the 4 corners of this face pair
                    IwPolyEdge pCWsE1 = pEdge.CWPolyEdge;
                    IwPolyEdge pCWsRadial = radialEdge.CWPolyEdge;

                    double angleCWsE1 = pCWsE1.CalculatePositiveCCWAngleDeg();
                    double angleCWsRadial = pCWsRadial.CalculatePositiveCCWAngleDeg();

                    // Each merged corner combines one angle from each triangle: faceA1 at the
                    // start of the edge and faceA3 at its end.
                    double faceA1CCWOfE1 = pEdge.CalculatePositiveCCWAngleDeg() + radialEdge.CCWPolyEdge.CalculatePositiveCCWAngleDeg();
                    double faceA2CCWOfR1 = radialEdge.CalculatePositiveCCWAngleDeg();
                    double faceA4CCWOfE2 = pEdge.CCWPolyEdge.CalculatePositiveCCWAngleDeg();
                    double faceA3CCWOfR2 = faceA2CCWOfR1 + faceA4CCWOfE2;

                    // Each of the four quad corners must be within maxCornerAngleOff90Deg of a
                    // right angle.
                    double off90AngleCWE1 = Math.Abs(angleCWsE1 - 90);
                    double off90AngleCWRadial = Math.Abs(angleCWsRadial - 90);
                    double off90FaceA1CCWOfE1 = Math.Abs(faceA1CCWOfE1 - 90);
                    double off90FaceA4CCWOfE2 = Math.Abs(faceA3CCWOfR2 - 90);

                    if (off90AngleCWE1 > maxCornerAngleOff90Deg)
                        continue;

                    if (off90AngleCWRadial > maxCornerAngleOff90Deg)
                        continue;

                    if (off90FaceA1CCWOfE1 > maxCornerAngleOff90Deg)
                        continue;

                    if (off90FaceA4CCWOfE2 > maxCornerAngleOff90Deg)
                        continue;

                    // Score is the face angle plus the four corner deviations. A square split
                    // along its diagonal scores 0: the faces are coplanar and every corner is 90
                    // degrees.
                    double angleSum = faceAngleDeg + off90AngleCWE1 + off90AngleCWRadial +
                                    off90FaceA1CCWOfE1 + off90FaceA4CCWOfE2;

                    // Only a strictly smaller score replaces the current best, so on a tie the
                    // first edge found is kept.
                    if (angleSum >= min_angle_sum)
                        continue;

                    min_angle_sum = angleSum;
                    removeableEdge = pEdge;
                }

                if (removeableEdge == null)
                    break;
                else
                    bAreMoreEdges = false;

                // Chain step: after removing an edge, its face's CCW edge, skipping lamina edges,
                // leads into the next triangle. The edges chosen this way skip the angle tests.
                while (removeableEdge != null)
                {
                    IwPolyEdge removable_radial_edge = removeableEdge.Radial;
                    edgesNewEdgeList.Clear();
                    // The removed edge and its radial are dropped from the candidates.
                    foreach (IwPolyEdge pEdge in edgesToTestRemaining)
                    {
                        if (pEdge != removeableEdge && pEdge != removable_radial_edge)
                            edgesNewEdgeList.Add(pEdge);
                    }
                    edgesToTestRemaining.Clear();
                    edgesToTestRemaining.AddRange(edgesNewEdgeList);
                    // The CCW neighbour is taken before removal, since removing the edge reshapes
                    // the loop.
                    IwPolyEdge pEdgeNextToStartCCW = removeableEdge.CCWPolyEdge;
                    if (pEdgeNextToStartCCW.IsLamina())
                    {
                        pEdgeNextToStartCCW = pEdgeNextToStartCCW.CCWPolyEdge;
                    }

                    removedEdges.Add(removeableEdge);
                    removedEdges.Add(removeableEdge.Radial);
                    brep.RemoveEdgeBetweenCoplanarFaces(removeableEdge);

                    IwPolyEdge pEdgeNextToStartCCWRadial = pEdgeNextToStartCCW.Radial;
                    // A boundary with no radial ends the chain.
                    if (pEdgeNextToStartCCWRadial == null)
                        break;

                    //  proceed to radial if it has 3 valence
                    removeableEdge = null;
                    if (pEdgeNextToStartCCWRadial.PolyFace.GetNumberOfPolyEdges() == 3)
                    {
                        pEdgeNextToStartCCW = pEdgeNextToStartCCWRadial.CCWPolyEdge;
                        if (pEdgeNextToStartCCW.IsLamina())
                        {
                            pEdgeNextToStartCCW = pEdgeNextToStartCCW.CCWPolyEdge;
                        }

                        if (edgesToTestRemaining.Contains(pEdgeNextToStartCCW))
                        {
                            removeableEdge = pEdgeNextToStartCCW;
                        }
                        else
                        {
                            pEdgeNextToStartCCW = pEdgeNextToStartCCW.CCWPolyEdge;
                            if (edgesToTestRemaining.Contains(pEdgeNextToStartCCW))
                            {
                                removeableEdge = pEdgeNextToStartCCW;
                            }
                        }
                        // The chain stops if the next edge has no radial, its radial face is not a
                        // triangle, or it is protected.
                        if (removeableEdge != null && (removeableEdge.Radial == null || removeableEdge.Radial.PolyFace.GetNumberOfPolyEdges() != 3 || edgesNotToRemove.Contains(removeableEdge)))
                            removeableEdge = null;


                        // Switching to the radial makes the next removal join the neighbouring
                        // triangle with the one beyond it.
                        if (removeableEdge != null)
                            removeableEdge = removeableEdge.Radial;

                    }
                }
            }   // end while not done with entire loop

            // Survivors are the input edges never added to removedEdges.
            foreach (IwPolyEdge pE in edgesToTest)
            {
                if (!removedEdges.Contains(pE))
                    edgesToTestThatSurvive.Add(pE);
            }
        }
  }
}
