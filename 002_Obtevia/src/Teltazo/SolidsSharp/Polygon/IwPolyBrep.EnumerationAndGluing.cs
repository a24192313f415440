/*
 * Walks the brep's region, shell, face and loop hierarchy to enumerate and count shells, faces,
 * loops, edges and vertices, and edits its topology by gluing edges and vertices, building faces
 * from wire edges and splitting edges. GlueEdges is the main gluing path: it rejects disposed or
 * already radially linked pairs, takes wires off lamina edges, joins the two radial rings, glues
 * the matching end vertices through GlueVerticesKeepOldest, and merges the two faces' shells when
 * they differ. GlueVerticesOnFaceWithCleanup relies on GlueVertexTopology to re-home edges and
 * dispose collapsed ones, then relinks radials and squeezes faces that became degenerate. Face
 * creation from lamina edges runs CreateWireEdgeOnLamina, then OrientWireEdgesLoop, then
 * MakePolyFaceFromWireEdges, in that order.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;
using Newtonsoft.Json;
using OblaVio.BrepVariants;
using OblaVio.QColor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Vertex = OblaVio.BrepVariants.Vertex;
using Edge = OblaVio.BrepVariants.Edge;
using Face = OblaVio.BrepVariants.Face;

namespace Teltazo.SolidsSharp.Polygon
{
  // ==================================================================================================================
  public partial class IwPolyBrep : IwAObject
  {
    // ****************************************************************************************************
    // Shell BelongingExtensions.
    public IEnumerable<IwPolyShell> EnumerateShells()
    {
      // Lazy: shells come region by region in each region's own shell order, and nothing is
      // copied.
      foreach (IwPolyRegion pRegion in EnumerateRegions())
        foreach (IwPolyShell pPolyShell in pRegion.EnumerateShells())
          yield return pPolyShell;
    }

    public int ShellsCount()
    {
      // Adds up each region's ShellList.Count instead of enumerating the shells one by one.
      int ret = 0;
      foreach (IwPolyRegion pRegion in EnumerateRegions())
        ret += pRegion.ShellList.Count;
      return ret;
    }

    // ****************************************************************************************************
    // Face BelongingExtensions.
    public List<IwPolyFace> GetPolyFaces()
    {
      // FacesCount walks regions and shells once to size the list, and the fill below walks them a
      // second time.
      List<IwPolyFace> vPolyFaces = new List<IwPolyFace>(FacesCount());
      GetPolyFaces(vPolyFaces);
      return vPolyFaces;
    }

    public void GetPolyFaces(List<IwPolyFace> faces)
    {
      // The caller's list is emptied first, so its contents are replaced rather than appended to,
      // and it can serve as a reusable buffer.
      faces.Clear();
      foreach (IwPolyRegion pRegion in EnumerateRegions())
        foreach (IwPolyShell pShell in pRegion.EnumerateShells())
          foreach (IwPolyFace pPolyFace in pShell.EnumerateFaces())
            faces.Add(pPolyFace);
    }

    public IEnumerable<IwPolyFace> EnumerateFaces()
    {
      foreach (IwPolyRegion pRegion in EnumerateRegions())
        foreach (IwPolyShell pShell in pRegion.EnumerateShells())
          foreach (IwPolyFace pPolyFace in pShell.EnumerateFaces())
            yield return pPolyFace;
    }

    public int FacesCount()
    {
      // Reads each shell's FaceList.Count, so the result matches the number of faces GetPolyFaces
      // adds.
      int ret = 0;
      foreach (IwPolyRegion pRegion in EnumerateRegions())
        foreach (IwPolyShell pShell in pRegion.EnumerateShells())
          ret += pShell.FaceList.Count;
      return ret;
    }

    // ****************************************************************************************************
    // Loop BelongingExtensions.
    public IEnumerable<IwPolyLoop> EnumerateLoops()
    {
      foreach (IwPolyRegion pRegion in EnumerateRegions())
        foreach (IwPolyShell pShell in pRegion.EnumerateShells())
          foreach (IwPolyFace pPolyFace in pShell.EnumerateFaces())
            foreach (IwPolyLoop pPolyLoop in pPolyFace.EnumerateLoops())
              yield return pPolyLoop;
    }

    // ****************************************************************************************************
    // Edges BelongingExtensions.
    public List<IwPolyEdge> GetUniqueEdges()
    {
      return new List<IwPolyEdge>(EnumerateUniqueEdges());
    }

    public int UniqueEdgesCount()
    {
      // Runs the whole enumeration, so the cost grows with the total number of face edges.
      return EnumerateUniqueEdges().Count();
    }

    public IEnumerable<IwPolyEdge> EnumerateUniqueEdges()
    {
      // Yields whatever each face's EnumerateEdges returns, face by face. Edges in
      // WireEdgesListHead are not visited here, unlike in EnumerateEdges.
      foreach (IwPolyFace pFace in EnumerateFaces())
        foreach (IwPolyEdge pEdge in pFace.EnumerateEdges())
        {
          yield return pEdge;
        }
    }

    public List<IwPolyEdge> GetWireEdges()
    {
      WireEdgesListHead.UpdateList(WireEdgesListHead.ListHead);
      List<IwPolyEdge> vPolyWireEdges = new List<IwPolyEdge>(WireEdgesListHead.Count);
      foreach (IwPolyEdge pWireEdge in WireEdgesListHead)
        vPolyWireEdges.Add(pWireEdge);
      return vPolyWireEdges;
    }

    //****************************************************
    public List<IwPolyEdge> GetEdges()
    {
      // EdgesCount applies the same counting rules as EnumerateEdges, so the capacity equals the
      // number of edges AddRange will append.
      List<IwPolyEdge> edges = new List<IwPolyEdge>(EdgesCount());
      edges.AddRange(EnumerateEdges());
      return edges;
    }

    public IEnumerable<IwPolyEdge> EnumerateEdges()
    {
      foreach (IwPolyFace pFace in EnumerateFaces())
      {
        foreach (IwPolyEdge edge in pFace.EnumerateEdges())
        {
          yield return edge;
          // A radial partner whose List is null sits in no loop or wire list, so no other path
          // reaches it. It is yielded right after the face edge that points to it.
          if (edge.Radial is not null && edge.Radial.List is null)
            yield return edge.Radial;
        }
      }

      // Wire edges come after every face edge.
      foreach (IwPolyEdge pWireEdge in WireEdgesListHead)
        yield return pWireEdge;
    }

    public int EdgesCount()
    {
      int count = 0;
      foreach (IwPolyFace pFace in EnumerateFaces())
      {
        foreach (IwPolyEdge edge in pFace.EnumerateEdges())
        {
          count++;
          // Mirrors the yield rule in EnumerateEdges. Example: one face with 3 edges, one of which
          // has a list-less radial, plus 2 wire edges gives 3 + 1 + 2 = 6.
          if (edge.Radial is not null && edge.Radial.List is null)
            count++;
        }
      }
      count += WireEdgesListHead.Count;
      return count;
    }

    public List<IwPolyEdge> GetLaminaEdges()
    {
      List<IwPolyEdge> rPolyEdges = new();
      GetLaminaEdges(rPolyEdges);
      // GetLaminaEdges fills rPolyEdges, and ToList then hands back a second list with the same
      // edges.
      return rPolyEdges.ToList();
    }

    public void GetLaminaEdges(List<IwPolyEdge> rPolyEdges)
    {
      // Replaces the caller's list contents with the current lamina edges.
      rPolyEdges.Clear();
      rPolyEdges.AddRange(EnumerateLaminaEdges());
    }

    public IEnumerable<IwPolyEdge> EnumerateLaminaEdges()
    {
      // For each vertex, walks its circular fan of edges through m_pNextEdgeAtV until it returns
      // to m_pEdgeList. This needs that chain to close on its head. Vertices with no fan are
      // skipped.
      foreach (IwPolyVertex pVertex in VertexListHead)
      {
        IwPolyEdge pE = pVertex.m_pEdgeList;
        if (pE != null)
        {
          do
          {
            if (pE.IsLamina())
              yield return pE;

            // Advancing before the while test makes the head edge the first one checked and also
            // the stopping point.
            pE = pE.m_pNextEdgeAtV!;
          } while (pE != pVertex.m_pEdgeList);
        }
      }
    }

    // ****************************************************************************************************
    // Vertices BelongingExtensions.
    public List<IwPolyVertex> GetVertices()
    {
      // Copies the intrusive list into a new List, so later vertex edits do not change the result.
      return EnumerateVertices().ToList();
    }

    public List<IwPolyVertex> GetVerticesOfFaces(IEnumerable<IwPolyFace> faces)
    {
      // The list keeps first-seen order and the hash set gives constant-time duplicate checks, so
      // a vertex shared by several faces appears once. This holds whether or not GetVertices
      // clears the reused buffer.
      List<IwPolyVertex> result = new List<IwPolyVertex>();
      HashSet<IwPolyVertex> resultHash = new HashSet<IwPolyVertex>();
      List<IwPolyVertex> rPolyVertices = new List<IwPolyVertex>();
      foreach (IwPolyFace face in faces)
      {
        face.GetVertices(rPolyVertices);
        foreach (IwPolyVertex vertex in rPolyVertices)
        {
          if (!resultHash.Contains(vertex))
          {
            resultHash.Add(vertex);
            result.Add(vertex);
          }
        }
      }
      return result;
    }

    public IntrusiveListEnumerable<IwPolyVertex, IwPolyBrep> EnumerateVertices()
    {
      // Returns a live enumerable over the intrusive vertex list, not a copy.
      return VertexListHead.CreateEnumerable();
    }

    public int VerticesCount()
    {
      return VertexListHead.Count;
    }

    public IwPolyFace? GetFirstPolyFace()
    {
      // Looks only at the first shell of the first region, so it returns null when that shell has
      // no faces, even if later shells have some.
      IwPolyRegion? pRegion = RegionList.ListHead;
      if (pRegion == null)
        return null;

      IwPolyShell? pShell = pRegion.ShellList.ListHead;
      if (pShell == null)
        return null;

      return pShell.FaceList.ListHead;
    }

    // ****************************************************************************************************
    // Access Functions
    public double Tolerance
    {
      get { return m_dTolerance; }
    }

    // ****************************************************************************************************
    // Manipulating Edges and Vertices
    public void GlueEdgesSimple(IwPolyEdge pEdge, IwPolyEdge pOtherEdge)
    {
      // Splices two circular radial rings into one. Both stored pointers must be read before the
      // rewrites below overwrite them. Example with two self-rings (each edge's next and last
      // point to itself): the stores are pEdge and pOtherEdge, and the result is pEdge.next =
      // pOtherEdge, pOtherEdge.last = pEdge, pOtherEdge.next = pEdge, pEdge.last = pOtherEdge,
      // which is a two-edge ring.
      var pRadialALastEdgeStore = pEdge.m_pNextRadialE;
      var pRadialBLastEdgeStore = pOtherEdge.m_pLastRadialE;

      pEdge.m_pNextRadialE = pOtherEdge;
      pOtherEdge.m_pLastRadialE = pEdge;

      // Closes the ring. The old last edge of pOtherEdge's ring now leads to pEdge's old next
      // edge, and that edge points back to it. The null-forgiving operators require both radial
      // pointers to be set beforehand.
      pRadialBLastEdgeStore!.m_pNextRadialE = pRadialALastEdgeStore;
      pRadialALastEdgeStore!.m_pLastRadialE = pRadialBLastEdgeStore;
    }

    public List<List<IwPolyFace>> GetConnectedFaceSets()
    {
      // Partitions all faces into connected components. A face already reached from an earlier
      // seed is skipped, so each face lands in the first set that reaches it.
      List<List<IwPolyFace>> pFaceSets = new List<List<IwPolyFace>>();

      HashSet<IwPolyFace> foundFaces = new HashSet<IwPolyFace>();

      List<IwPolyFace> faceWorkList = new List<IwPolyFace>();

      foreach (IwPolyFace pFace in GetPolyFaces())
      {
        if (!foundFaces.Contains(pFace))
        {
          faceWorkList.Clear();
          faceWorkList.Add(pFace);

          List<IwPolyFace> pSet = GetAllConnectedFaces(faceWorkList);

          foreach (IwPolyFace pFoundFace in pSet)
            foundFaces.Add(pFoundFace);
          pFaceSets.Add(pSet);
        }
      }

      return pFaceSets;
    }

    /// <summary>
    /// Breadth-first expansion from the given seeds. Each round collects the neighbours of the
    /// current frontier that the result set has not seen, and the search stops when a round adds
    /// nothing. The result comes from the HashSet, so it is not in discovery order.
    /// </summary>
    public static List<IwPolyFace> GetAllConnectedFaces(IEnumerable<IwPolyFace> faces, bool stopAtMaterialBoundary = false)
    {
      HashSet<IwPolyFace> pResultSetHash = new HashSet<IwPolyFace>();

      List<IwPolyFace> pInputList = new List<IwPolyFace>();
      List<IwPolyFace> pOutputList = new List<IwPolyFace>();
      List<IwPolyFace> pAdjacentFaces = new List<IwPolyFace>();

      foreach (IwPolyFace face in faces)
      {
        pInputList.Add(face);
        pResultSetHash.Add(face);
      }

      while (pInputList.Count > 0)
      {
        pOutputList.Clear();

        foreach (IwPolyFace pFace in pInputList)
        {
          // The cast to Face happens whatever the flag says, so every face reached must be a Face
          // or the cast throws.
          int faceMaterialId = ((Face)pFace).GetColorIndexWithParent();
          pResultSetHash.Add(pFace);
          pFace.GetAdjacentPolyFaces(false, 0, pAdjacentFaces, null);
          foreach (IwPolyFace pAdjacentFace in pAdjacentFaces)
          {
            // With the flag set, a neighbour is followed only when its color index equals that of
            // the face it was reached from. Seeds with different indices each grow within their
            // own index.
            if (stopAtMaterialBoundary)
            {
              int adjacentMaterialId = ((Face)pAdjacentFace).GetColorIndexWithParent();
              if (faceMaterialId != adjacentMaterialId)
              {
                continue;
              }
            }

            // HashSet.Add returns false for faces already seen, so each face enters the frontier
            // at most once, and that is what ends the loop.
            if (pResultSetHash.Add(pAdjacentFace))
              pOutputList.Add(pAdjacentFace);
          }
        }

        pInputList.Clear();
        pInputList.AddRange(pOutputList);
      }

      return new List<IwPolyFace>(pResultSetHash);
    }

    public void GlueEdges(IwPolyEdge pEdge,
      IwPolyEdge pOtherEdge,
      IwOrientationType eOrient,
      List<IwPolyEdge>? rpOptEdgesBetweenGluedVertices = null,
      List<IwPolyVertex>? rpOptDeletedVertices = null)
    {
      // The optional output lists are filled only when the caller supplies them.
      bool bDoEdges = rpOptEdgesBetweenGluedVertices != null;
      bool bDoVertices = rpOptDeletedVertices != null;

      // Test to see if the edge and other edge have been disposed of
      // prior to the call to this function.  If they have been, abort
      // this operation.
      if (pEdge.IsDisposed || pOtherEdge.IsDisposed)
      {
        // This return happens before the output lists are cleared, so on this path they keep
        // whatever they held before.
        return;
      }

      if (bDoEdges)
      {
        rpOptEdgesBetweenGluedVertices!.Clear();
      }

      if (bDoVertices)
      {
        rpOptDeletedVertices!.Clear();
      }

      // These checks run only when pOtherEdge already has radial partners. A lamina pOtherEdge
      // goes straight to wire removal and splicing.
      if (!pOtherEdge.IsLamina())
      {
        // This is the case that
        //       /
        //    ---->
        //   /  ^
        //   ----
        // This is an illegal case because an edge cannot have
        // 2 neighboring edges that have edges going in the
        // same direction.


        // This is the case that we wish to discount.
        if ((pOtherEdge.Radial == pEdge) ||
            (pEdge.Radial == pOtherEdge))
        {
          return;
        }

        // Actually get the lists of all the radial edges
        // on each of the edges.
        List<IwPolyEdge> pRadialEdges = new List<IwPolyEdge>();
        List<IwPolyEdge> pOtherRadialEdges = new List<IwPolyEdge>();
        // Collects the full radial rings so the next test can find an existing link anywhere in
        // either ring, not just at the direct neighbour.
        pEdge.GetAllRadials(pRadialEdges);
        pOtherEdge.GetAllRadials(pOtherRadialEdges);

        // If one of the radial edges is in the list of
        // radial edges of the other, nothing is glued.
        if (pRadialEdges.Contains(pOtherEdge))
        {
          // This is a new case that has come up.  It creates a
          // flipped face.
          return;
        }
        else if (pOtherRadialEdges.Contains(pEdge))
        {
          IwAssert.Fails();
          return;
        }
      }

      // Both calls come before the Radial == null test below, so that test sees each edge after
      // any wire has been taken off its lamina.
      RemoveAnyWireFromLamina(pEdge);
      RemoveAnyWireFromLamina(pOtherEdge);

      // Do the simple case first that when there are no other edges
      // and no neighbors.
      if (pEdge.Radial == null && pOtherEdge.Radial == null)
      {
        // Neither edge has a radial partner, so the two rings are spliced directly with no radial
        // ordering.
        GlueEdgesSimple(pEdge, pOtherEdge);
      }
      else
      {
        List<IwPolyEdge> pRadialEdges = new List<IwPolyEdge>();
        List<IwPolyEdge> pOtherRadialEdges = new List<IwPolyEdge>();
        pEdge.GetAllRadials(pRadialEdges);
        pOtherEdge.GetAllRadials(pOtherRadialEdges);

        // Insert every edge on the list with the fewest edges
        // into the other radial list.
        if (pOtherRadialEdges.Count > pRadialEdges.Count)
        {
          IwVector3d dir = pOtherEdge.GetRadialOrderingDirection();

          foreach (IwPolyEdge pCurrent in pRadialEdges)
          {
            pOtherEdge.InsertNonManifoldRadial(pCurrent, dir);
          }
        }
        else
        {
          IwVector3d dir = pEdge.GetRadialOrderingDirection();

          foreach (IwPolyEdge pCurrent in pOtherRadialEdges)
          {
            pEdge.InsertNonManifoldRadial(pCurrent, dir);
          }
        }
      }

      // Shared buffer for the vertex-glue calls. The finally block clears it on normal completion
      // and on the early returns inside the try.
      List<IwPolyEdge> pVertexEdgeList = new List<IwPolyEdge>();

      try
      {
        // m_pVertex and CCWPolyEdge.StartVertex are the two ends of each edge. Same orientation
        // pairs start with start and end with end, and any other orientation pairs them crosswise.
        if (eOrient == IwOrientationType.SameOrientation)
        {
          if (pEdge.m_pVertex != pOtherEdge.m_pVertex &&
            bDoVertices)
          {
            // Deleted vertices are recorded before gluing, while the pointers still differ.
            // pOtherEdge's vertex is the one listed for each differing pair.
            rpOptDeletedVertices!.Add(pOtherEdge.m_pVertex);
          }

          if (pEdge.CCWPolyEdge.StartVertex != pOtherEdge.CCWPolyEdge.StartVertex &&
            bDoVertices)
          {
            rpOptDeletedVertices!.Add(pOtherEdge.CCWPolyEdge.StartVertex);
          }

          // A vertex glue can dispose edges, so the edges are checked before each glue and before
          // their vertices are read again.
          if (pEdge.IsDisposed || pOtherEdge.IsDisposed)
          {
            IwAssert.Message("Disposed Edge in Glue Edges");
            return;
          }

          GlueVerticesKeepOldest(pEdge.m_pVertex, pOtherEdge.m_pVertex, pVertexEdgeList, null);
          if (bDoEdges) rpOptEdgesBetweenGluedVertices!.AddRange(pVertexEdgeList);

          if (pEdge.IsDisposed || pOtherEdge.IsDisposed)
          {
            IwAssert.Message("Disposed Edge in Glue Edges");
            return;
          }

          // The end vertices are read after the first glue, so the current CCW neighbours are
          // used.
          GlueVerticesKeepOldest(pEdge.CCWPolyEdge.StartVertex, pOtherEdge.CCWPolyEdge.StartVertex, pVertexEdgeList, null);
          if (bDoEdges) rpOptEdgesBetweenGluedVertices!.AddRange(pVertexEdgeList);
        }
        else
        {
          if (pEdge.m_pVertex != pOtherEdge.CCWPolyEdge.StartVertex &&
            bDoVertices)
          {
            rpOptDeletedVertices!.Add(pOtherEdge.CCWPolyEdge.StartVertex);
          }

          if (pEdge.CCWPolyEdge.StartVertex != pOtherEdge.m_pVertex &&
            bDoVertices)
          {
            rpOptDeletedVertices!.Add(pOtherEdge.m_pVertex);
          }

          if (pEdge.IsDisposed || pOtherEdge.IsDisposed)
          {
            IwAssert.Message("Disposed Edge in Glue Edges");
            return;
          }

          if (pEdge.IsWire() || pOtherEdge.IsWire())
          {
            IwAssert.Message("");
          }

          GlueVerticesKeepOldest(pEdge.m_pVertex, pOtherEdge.CCWPolyEdge.StartVertex, pVertexEdgeList, null);
          if (bDoEdges) rpOptEdgesBetweenGluedVertices!.AddRange(pVertexEdgeList);

          if (pEdge.IsDisposed || pOtherEdge.IsDisposed)
          {
            IwAssert.Message("Disposed Edge in Glue Edges");
            return;
          }

          if (pEdge.IsWire() || pOtherEdge.IsWire())
          {
            IwAssert.Message("");
          }

          GlueVerticesKeepOldest(pEdge.CCWPolyEdge.StartVertex, pOtherEdge.m_pVertex, pVertexEdgeList, null);
          if (bDoEdges) rpOptEdgesBetweenGluedVertices!.AddRange(pVertexEdgeList);
        }
      }
      finally
      {
        pVertexEdgeList.Clear();
      }

      // Wire edges have no face, so gluing ends here for them without touching shells.
      IwPolyFace? pPolyFaceA = pEdge.PolyFace;
      IwPolyFace? pPolyFaceB = pOtherEdge.PolyFace;
      if (pPolyFaceA == null || pPolyFaceB == null)
        return;

      IwPolyShell? pPolyShellA = pPolyFaceA.PolyShell;
      IwPolyShell? pPolyShellB = pPolyFaceB.PolyShell;

      if (pPolyShellA != null &&
          pPolyShellB != null &&
          pPolyShellB != pPolyShellA)
      {
        // Always move the smaller shell.
        if (pPolyShellB.FaceList.Count <= pPolyShellA.FaceList.Count)
        {
          // When both shells have the same face count, pPolyShellA is passed first.
          MergeShells(pPolyShellA, pPolyShellB);
        }
        else
        {
          MergeShells(pPolyShellB, pPolyShellA);
        }
      }
    }

    private void ValidateEdgeRadials()
    {
      // Checks that every edge's next radial points back to it through m_pLastRadialE. It uses
      // GetEdges, so list-less radials and wires are included. A failed check only asserts.
      foreach (IwPolyEdge pEdge in GetEdges())
      {
        IwPolyEdge? pRadial = pEdge.m_pNextRadialE;
        if (pRadial != null && pRadial.m_pLastRadialE != pEdge)
        {
          IwAssert.Fails();
        }
      }
    }

    public void GlueVerticesOnFaceWithCleanup(IwPolyEdge vertexEdgeSurvive, IwPolyEdge vertexEdgeDelete, out List<IwPolyFace> deletedFaces, out List<IwPolyEdge> deletedEdges)
    {
      deletedFaces = new List<IwPolyFace>();
      deletedEdges = new List<IwPolyEdge>();
      // Acts only when the edge after vertexEdgeDelete ends at vertexEdgeSurvive's start. Gluing
      // the two start vertices then turns vertexEdgeDelete and the bridge into a two-edge spike,
      // which is removed. Otherwise both out lists stay empty.
      if (vertexEdgeDelete.CCWPolyEdge.EndVertex == vertexEdgeSurvive.StartVertex)
      {
        IwPolyEdge bridgeEdge = vertexEdgeDelete.CCWPolyEdge;
        IwPolyEdge beforeBridge = bridgeEdge.Radial!;
        IwPolyEdge afterBridge = vertexEdgeDelete.Radial!;
        IwPolyFace survivingFace = vertexEdgeSurvive.PolyFace!;

        // GlueVertexTopology is called on the surviving face's brep, not on this, and may already
        // dispose some edges and faces.
        survivingFace.PolyBrep.GlueVertexTopology(vertexEdgeSurvive.StartVertex, vertexEdgeDelete.StartVertex, out HashSet<IwPolyEdge> deletedEdgesHash, out HashSet<IwPolyFace> deletedFacesHash);
        // Edges already disposed by GlueVertexTopology are skipped so they are not removed or
        // disposed twice. Each edge is reported once.
        if (!deletedEdgesHash.Contains(bridgeEdge))
        {
          bridgeEdge.List!.Remove(bridgeEdge);
          bridgeEdge.StartVertex.RemovePolyEdge(bridgeEdge);
          deletedEdges.Add(bridgeEdge);
          bridgeEdge.Dispose();
        }

        if (!deletedEdgesHash.Contains(vertexEdgeDelete))
        {
          vertexEdgeDelete.List!.Remove(vertexEdgeDelete);
          vertexEdgeDelete.StartVertex.RemovePolyEdge(vertexEdgeDelete);
          deletedEdges.Add(vertexEdgeDelete);
          vertexEdgeDelete.Dispose();
        }

        if (deletedEdgesHash.Count > 0)
          deletedEdges.AddRange(deletedEdgesHash);
        if (deletedFacesHash.Count > 0)
          deletedFaces.AddRange(deletedFacesHash);

        // The radial partners of the two removed edges are joined as each other's two-edge ring.
        // Example: the bridge had partner X and vertexEdgeDelete had partner Y, so X and Y now
        // point at each other. A lone surviving partner becomes a self-ring.
        if (beforeBridge != null)
        {
          if (afterBridge == null)
          {
            beforeBridge.m_pLastRadialE = beforeBridge;
            beforeBridge.m_pNextRadialE = beforeBridge;
          }
          else
          {
            beforeBridge.m_pLastRadialE = afterBridge;
            beforeBridge.m_pNextRadialE = afterBridge;
          }
        }

        if (afterBridge != null)
        {
          if (beforeBridge == null)
          {
            afterBridge.m_pLastRadialE = afterBridge;
            afterBridge.m_pNextRadialE = afterBridge;
          }
          else
          {
            afterBridge.m_pLastRadialE = beforeBridge;
            afterBridge.m_pNextRadialE = beforeBridge;
          }
        }

        // The face is squeezed only if the glue did not already delete it. When it is squeezed,
        // edge1 and edge2 are reported as deleted along with the face.
        if (deletedFaces.Contains(survivingFace) == false)
        {
          bool squeezed;
          IwPolyEdge edge1, edge2, edge3, edge4;
          survivingFace.PolyBrep.SqueezeFaceIfDegenerate(survivingFace, survivingFace.Tolerance, out squeezed, out edge1, out edge2, out edge3, out edge4);
          if (squeezed)
          {
            deletedFaces.Add(survivingFace);
            deletedEdges.Add(edge1);
            deletedEdges.Add(edge2);
          }
        }
      }
    }

    public void GlueVertexTopology(IwPolyVertex pVertexToKeep,
      IwPolyVertex pVertexToDelete,
      out HashSet<IwPolyEdge> deletedEdges,
      out HashSet<IwPolyFace> deletedFaces)
    {
      deletedEdges = new HashSet<IwPolyEdge>();
      deletedFaces = new HashSet<IwPolyFace>();
      List<IwPolyEdge> pFacesEdgeList = new List<IwPolyEdge>();
      List<IwPolyFace> rFaces = new List<IwPolyFace>();
      // Each edge starting at pVertexToDelete is moved onto pVertexToKeep. Example: an edge from D
      // to K starts at K after the move, so its start equals its end and it collapses.
      foreach (IwPolyEdge pPolyEdge in pVertexToDelete.GetStartingPolyEdges())
      {
        //we dont want to return disposed edges.
        if (pPolyEdge != null && !pPolyEdge.IsDisposed)
        {
          pVertexToDelete.RemovePolyEdge(pPolyEdge);
          pVertexToKeep.AddPolyEdge(pPolyEdge);

          // A collapsed edge is removed together with its whole radial ring. The faces they
          // bordered are collected once each for the squeeze check.
          if (pPolyEdge.StartVertex == pPolyEdge.EndVertex)
          {
            pPolyEdge.GetAllRadials(pFacesEdgeList);
            foreach (IwPolyEdge pRadialEdge in pFacesEdgeList)
            {
              deletedEdges.Add(pRadialEdge);
              IwPolyFace? face = pRadialEdge.PolyFace;
              pRadialEdge.StartVertex.RemovePolyEdge(pRadialEdge);
              pRadialEdge.List!.Remove(pRadialEdge);
              pRadialEdge.Dispose();
              if (face is not null)
                ArrayListUtils.AddUnique(rFaces, face);
            }
          }
        }
      }

      // Deleted only after all its starting edges have been moved off it.
      DeleteStandalonePolyVertex(pVertexToDelete);

      foreach (IwPolyFace face in rFaces)
      {
        bool squeezed;
        IwPolyEdge edge1, edge2, edge3, edge4;
        // Collapsing edges can leave a face degenerate. A squeezed face and its reported edges
        // edge1 and edge2 join the deleted sets.
        SqueezeFaceIfDegenerate(face, face.Tolerance, out squeezed, out edge1, out edge2, out edge3, out edge4);
        if (squeezed)
        {
          deletedEdges.Add(edge1);
          deletedEdges.Add(edge2);
          deletedFaces.Add(face);
        }
      }
    }

    public void GlueVerticesKeepOldest(IwPolyVertex pVertex1,
      IwPolyVertex pVertex2,
      List<IwPolyEdge>? rpOptEdgesBetweenVertices,
      List<IwPolyFace>? rpOptNewFaces)
    {
      // A null vertex makes the call a silent no-op. Otherwise both vertices and both optional
      // lists go to GlueVertices unchanged.
      if (pVertex1 == null || pVertex2 == null)
        return;

      GlueVertices(pVertex1, pVertex2, rpOptEdgesBetweenVertices, rpOptNewFaces);
    }

    public bool IsManifoldSolid(out HashSet<IwPolyFace> rUnSewnFaces)
    {
      rUnSewnFaces = new HashSet<IwPolyFace>();

      List<IwPolyEdge> rPolyEdges = new List<IwPolyEdge>(8);
      foreach (IwPolyFace pFace in EnumerateFaces())
      {
        // A face is marked at its first non-manifold edge, and the break stops it being checked
        // further. A brep with no faces reports true.
        pFace.GetEdges(rPolyEdges);

        foreach (IwPolyEdge pEdge in rPolyEdges)
        {
          if (!pEdge.IsManifold())
          {
            rUnSewnFaces.Add(pFace);
            break;
          }
        }
      }

      return rUnSewnFaces.Count == 0;
    }

    /// <summary>
    /// due to polyEdges which retained their own polyEdge list head we may have some
    /// wire edges which are not properly ordered with respect to each other.
    /// this function will sort them according to their parent lamina edges.
    /// </summary>
    /// <param name="wireEdges"></param>
    public void OrientWireEdgesLoop(List<IwPolyEdge> wireEdges)
    {
      // Builds a chain. Starting from the first edge, the next edge is the one whose start vertex
      // equals the start of the last sorted edge's Radial. The list must not be empty, and every
      // edge needs a Radial.
      List<IwPolyEdge> sortedEdges = new List<IwPolyEdge>();
      sortedEdges.Add(wireEdges[0]);
      // Used entries are nulled so the search skips them.
      wireEdges[0] = null!;
      int loopcount = 0;
      while (sortedEdges.Count < wireEdges.Count)
      {
        loopcount++;
        // If no edge continues the chain, the while loop would never end. After five times the
        // list length in rounds it asserts and stops, and the caller then gets only the edges
        // chained so far.
        if (loopcount > wireEdges.Count * 5)
        {
          IwAssert.Fails();
          break;
        }
        IwPolyVertex startVert = sortedEdges[sortedEdges.Count - 1].Radial!.StartVertex;
        for (int i = 0; i < wireEdges.Count; i++)
        {
          IwPolyEdge currentEdge = wireEdges[i];
          if (currentEdge != null && currentEdge.StartVertex == startVert)
          {
            sortedEdges.Add(currentEdge);
            wireEdges[i] = null!;
            break;
          }
        }
      }
      wireEdges.Clear();
      wireEdges.AddRange(sortedEdges);
    }
    public void MakePolyFaceFromLaminaAndWireEdges(IwPolyShell shell, List<IwPolyEdge> laminaEdges, out IwPolyFace? newFace)
    {
      newFace = null;
      var wireEdges = new List<IwPolyEdge>();
      // Each lamina edge contributes its existing wire radial, or a wire newly created on it. A
      // radial that is not a wire asserts and adds nothing.
      foreach (IwPolyEdge edge in laminaEdges)
      {
        if (edge.Radial is not null)
        {
          if (edge.Radial.IsWire())
            wireEdges.Add(edge.Radial);
          else
            IwAssert.Fails();
        }
        else
        {
          IwPolyEdge newEdge;
          CreateWireEdgeOnLamina(edge, out newEdge);
          if (newEdge is not null)
            wireEdges.Add(newEdge);
          else
            IwAssert.Fails();
        }
      }

      // The wires must form an ordered chain before they are moved into the new loop.
      OrientWireEdgesLoop(wireEdges);
      MakePolyFaceFromWireEdges(wireEdges, null, shell, out newFace);
    }

    public void MakePolyFaceFromWireEdges(List<IwPolyEdge> wireEdges, IwPolyRegion? region, IwPolyShell? shell, out IwPolyFace? newFace)
    {
      // If every wire's Radial lies on one face, no face is made and newFace stays null. If the
      // first Radial has no face, this check is skipped and a face is always made. The list must
      // be non-empty.
      var firstFace = wireEdges[0].Radial!.PolyFace;
      if (firstFace is not null) // ensure we're not just moving lamina/wire edge pairs of a single face around
      {
        bool crossesFaces = false;
        foreach (var edge in wireEdges)
        {
          if (edge.Radial!.PolyFace != firstFace)
          {
            crossesFaces = true;
            break;
          }
        }
        if (!crossesFaces)
        {
          newFace = null;
          return;
        }
      }

      // The edit scope lasts until the method returns, so it covers face creation and every edge
      // move.
      using var user = new EditScoper(this, false);

      MakeEmptyPolyFace(Tolerance, region, shell, out newFace);
      var newLoop = new IwPolyLoop(newFace);
      foreach (IwPolyEdge edge in wireEdges)
      {
        // Each edge leaves its current list and is appended to the new loop in the given order, so
        // that order becomes the loop's order.
        edge.List!.Remove(edge);
        newLoop.EdgeList.PostInsert(edge);
      }
    }

    public void MakeEmptyPolyFace(double dTolerance, IwPolyRegion? pPolyRegion, IwPolyShell? pPolyShell, out IwPolyFace? rpNewPolyFace)
    {
      // The null-forgiving operators pass a null region or shell straight to the constructor.
      rpNewPolyFace = new IwPolyFace(dTolerance, this, pPolyRegion!, pPolyShell!);
    }

    public bool CanMakeEdgeWithout2DIntersections(IwPolyEdge startVertexSector, IwPolyEdge endVertexSector)
    {
      IwPolyVertex pStartPolyVertex = startVertexSector.StartVertex;
      IwPolyVertex pEndPolyVertex = endVertexSector.StartVertex;

      List<IwPolyEdge> rEdgeList = startVertexSector.PolyFace!.GetEdges();

      List<double> rtValues = new List<double>();
      List<double> rsValues = new List<double>();
      List<double> ruclValues = new List<double>();

      foreach (IwPolyEdge pOtherEdge in rEdgeList)
      {
        // Edges touching either endpoint are skipped, since they meet the new segment at a vertex
        // anyway.
        if (pOtherEdge.StartVertex != pStartPolyVertex &&
            pOtherEdge.EndVertex != pStartPolyVertex &&
            pOtherEdge.StartVertex != pEndPolyVertex &&
            pOtherEdge.EndVertex != pEndPolyVertex)
        {
          pOtherEdge.IntersectSegment(pStartPolyVertex.Point, pEndPolyVertex.Point, pOtherEdge.Tolerance, rtValues, rsValues, ruclValues);
          foreach (var d in rsValues)
          {
            // An s strictly inside the open range, with 1e-10 margins, counts as a crossing.
            // Example: s = 0.5 returns false, while s = 1e-12 is treated as touching an endpoint
            // and ignored.
            if (d > 1e-10 && d < 0.9999999999)
            {
              return false;
            }
          }
        }
      }

      return true;
    }

    public void MakeEdgesRatioCompliant(double dRatio, int lMaxEdgeNumber)
    {
      List<double> vMin = new List<double>();
      List<IwPolyEdge> rPolyEdgeEdgeList = new List<IwPolyEdge>(64);

      List<IwPolyFace> pPolyFaceList = GetPolyFaces();

      // Min edge length on every face, make it ratio compliant
      for (int l = 0; l < pPolyFaceList.Count; l++)
      {
        IwPolyFace pPolyFace = pPolyFaceList[l];
        // Sentinel for a face with no measured minimum. It stays in place when lMaxEdgeNumber is
        // nonzero and the face has more edges than that, which makes the second pass skip the
        // face.
        vMin.Add(1.7976931348623158e+307);
        pPolyFace.GetEdges(rPolyEdgeEdgeList);
        if (lMaxEdgeNumber == 0 || rPolyEdgeEdgeList.Count <= lMaxEdgeNumber)
          foreach (IwPolyEdge edge in rPolyEdgeEdgeList)
          {
            IwVector3d dir;
            IwVector3d pt;
            edge.GetLine(out pt, out dir);

            // The length of the direction from GetLine is taken as the edge length.
            double dLength = dir.Length();
            if (dLength < vMin[l])
            {
              vMin[l] = dLength;
            }
          }
      }

      // Midpoints closer than ten times the brep tolerance to a neighbour's midpoint are not
      // split.
      double dMinTolerance = Tolerance * 10;
      // Make min edge lenghts compliant.
      for (int l = 0; l < pPolyFaceList.Count; l++)
      {
        double dMinEdgeLength = vMin[l];
        if (dMinEdgeLength != 1.7976931348623158e+307)
        {
          IwPolyFace pPolyFace = pPolyFaceList[l];

          bool bMakeCompliant = false;
          // Repeats until one full pass over a fresh edge list makes no split. The minimum is not
          // recomputed. Example: minimum 1, ratio 3, an edge of 7 splits into 3.5 and 3.5, and
          // each of those splits into 1.75, which is below 3, so they stop.
          while (!bMakeCompliant)
          {
            bMakeCompliant = true;

            pPolyFace.GetEdges(rPolyEdgeEdgeList);
            foreach (IwPolyEdge edge in rPolyEdgeEdgeList)
            {
              IwVector3d pt = new IwVector3d();
              IwVector3d dir = new IwVector3d();
              edge.GetLine(out pt, out dir);
              double dLength = dir.Length();
              if (dLength < dMinEdgeLength * dRatio)
                continue;

              edge.EvaluatePoint(0.5, out pt);

              IwPolyEdge pPrevEdge = edge.CWPolyEdge;
              IwPolyEdge pNextEdge = edge.CCWPolyEdge;

              IwVector3d pPrevPt = new IwVector3d();
              IwVector3d pNextPt = new IwVector3d();
              pPrevEdge.EvaluatePoint(0.5, out pPrevPt);
              pNextEdge.EvaluatePoint(0.5, out pNextPt);

              if (pPrevPt.DistanceBetween(pt) < dMinTolerance ||
                  pNextPt.DistanceBetween(pt) < dMinTolerance)
                continue;

              bMakeCompliant = false;

              IwPolyEdge pNewPolyEdge;
              IwPolyVertex pNewPolyVertex;
              // Splits at the midpoint found above. The current pass keeps using the list it read
              // before the split.
              pPolyFace.MakeVertexSplitPolyEdge(edge, pt, out pNewPolyEdge, out pNewPolyVertex);
            }
          }
        }
      }
    }

    public void MakeStandalonePolyVertex(IwVector3d vertexPoint, double tolerance, out IwPolyVertex? newVertex)
    {
      using (EditScoper user = new EditScoper(this, false))
      {
        // The vertex gets no edges. It is appended to the vertex list inside the edit scope.
        newVertex = new IwPolyVertex(vertexPoint, tolerance);
        IwAssert.NotNull(newVertex);
        VertexListHead.PostInsert(newVertex);
      }
    }

    /// <summary>
    /// Split a PolyEdge between two PolyVertices.  No new PolyVertex will be made.
    /// </summary>
    /// <param name="pEdgeToSplit"></param>
    /// <param name="splitVertex"></param>
    /// <param name="rpNewEdge"></param>
    public void PartialSplitPolyEdge(IwPolyEdge pEdgeToSplit, IwPolyVertex splitVertex, out IwPolyEdge? rpNewEdge)
    {
      rpNewEdge = null;
      IwPolyEdge pNewEdge = new IwPolyEdge(pEdgeToSplit.Tolerance);
      IwAssert.NotNull(pNewEdge);

      // Set the poly edge vertices, both reversed since this will
      // remain with the remainder of the geometry on a cut.
      pNewEdge.m_pVertex = splitVertex;
      // The new edge starts at splitVertex and is inserted right after pEdgeToSplit, so no new
      // vertex is made.
      splitVertex.AddPolyEdge(pNewEdge);

      pNewEdge.UserIndex1 = pEdgeToSplit.UserIndex1;

      IwPolyLoop? pPolyLoop = null;
      if (!pEdgeToSplit.IsWire())
      {
        pPolyLoop = pEdgeToSplit.PolyLoop!;
        IwAssert.NotNull(pPolyLoop);
        using (EditScoper user = new EditScoper(pPolyLoop.PolyFace!, false))
        {

        }
      }

      // The lock covers the list insertion and the radial reset together.
      lock (this)
      {
        if (pPolyLoop != null)
        {
          pPolyLoop.EdgeList.InsertAfter(pNewEdge, pEdgeToSplit);
        }
        else
        {
          WireEdgesListHead.PostInsert(pNewEdge);
        }

        // If it is not a wire, we need to do radial work.
        if (!pEdgeToSplit.IsWire() && !pNewEdge.IsWire())
        {
          pEdgeToSplit.m_pNextRadialE = pEdgeToSplit;
          pEdgeToSplit.m_pLastRadialE = pEdgeToSplit;

          pNewEdge.m_pNextRadialE = pNewEdge;
          pNewEdge.m_pLastRadialE = pNewEdge;
        }
      }

      // In AO_PolyEdge.SplitNotification,all unresolved subscriptions will
      // be eliminated the new edge will be notified that
      // new copies of the adjacent b-reps have been made;
      // this comes up when invalidation of b-reps is done.
      pEdgeToSplit.SplitNotification(pEdgeToSplit, pNewEdge);

      // The out value stays null until this point.
      rpNewEdge = pNewEdge;
    }
  }
}
