/*
 * Builds the topology of a swept solid from a profile brep, taking every point, curve, surface and
 * tolerance from the IwSweepGeometryCreation passed in. Each profile element gets a "same"
 * counterpart, a copy placed by the geometry object, or a "higher" one. A vertex's higher
 * counterpart is a wire edge along its path; an edge's is whatever SweepEdgeHigh returns. Every
 * pairing is recorded in four dictionaries. Before building anything, these maps are checked so
 * already-swept elements are skipped and swept vertices are reused, letting copied edges and faces
 * share endpoints. DoSweep runs the per-kind sweeps in a fixed order, tags the profile when asked,
 * optionally sews, and repeats for the configured number of passes.
 */
using System.Collections.Generic;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Construction
{
  public partial class IwTopologySweep
  {
    #region Constructors
    public IwTopologySweep(IwSweepGeometryCreation rGeometryCreation, bool bDoSewing, bool bClosedSweep,
      bool bDoSelfIntersection, bool bDoMerge, bool bDoTagging, int lTagID)
    {
      m_pGeometryCreation = rGeometryCreation;
      m_bDoSewing = bDoSewing;
      m_bDoSelfIntersectionCheck = bDoSelfIntersection;
      m_bDoMerge = bDoMerge;
      m_bDoTagging = bDoTagging;
      m_lTagID = lTagID;
      m_nRepetitions = 1;

      // This constructor requires self-intersection checking and merging to be off; only the
      // sewing, tagging and tag-ID flags are used afterwards.
      IwAssert.IsTrue(!bDoSelfIntersection);
      IwAssert.IsTrue(!bDoMerge);
    }
    /// <summary>
    /// Only the geometry source is set here, so the field initializers apply: sewing on, one
    /// repetition, tagging and merging off.
    /// </summary>
    public IwTopologySweep(IwSweepGeometryCreation rGeometryCreation)
    {
      m_pGeometryCreation = rGeometryCreation;
    }
    #endregion
    #region DoSweep
    /// <summary>
    /// Creates an isolated copy of each listed vertex in its own new shell. SweepVertexSame does
    /// not record the pair, so the SetSame call here is what makes later lookups find it.
    /// </summary>
    public void DoSweepVerticesSame(IwRegion pRegion, List<IwVertex> crVerticesToSweepSame)
    {
      for (int ii = 0, lSize = crVerticesToSweepSame.Count; ii < lSize; ii++)
      {
        IwVertex pVertex = crVerticesToSweepSame[ii];
        if (pVertex is null)
        {
          continue;
        }
        // Skipping mapped vertices keeps the call repeatable and avoids duplicating a vertex
        // already copied as an edge endpoint.
        if (GetToSame(pVertex) is not null)
          // Already swept it.
        {
          continue;
        }
        SweepVertexSame(pRegion, pVertex, out IwVertex pSweptVertex);
        SetSame(pVertex, pSweptVertex);
      }
    }
    /// <summary>
    /// For each vertex, the geometry object supplies a path curve, and a wire edge is built along
    /// it from a new shell vertex at the profile point. Afterwards the profile vertex maps "same"
    /// to the edge's far vertex and "higher" to the edge.
    /// </summary>
    public void DoSweepVerticesHigher(IwRegion pRegion, List<IwVertex> crVerticesToSweepHigher)
    {
      IwBrep rBrep = pRegion.Brep;
      for (int ii = 0, lSize = crVerticesToSweepHigher.Count; ii < lSize; ii++)
      {
        // do one ring
        IwVertex pVertex = crVerticesToSweepHigher[ii];
        if (pVertex is null)
        {
          continue;
        }
        if (GetToHigher(pVertex) is not null)
          // Already swept it.
        {
          continue;
        }
        // Find the profile for this face...
        m_pGeometryCreation.VertexSweepHigher(pVertex, out IwCurve pFacetoedgeCurve,
          out double dTolerance);

        // With no path curve, the vertex is mapped to itself, so later same-lookups treat it as
        // already swept in place.
        if (pFacetoedgeCurve is null)
          // do nothing.
        {
          SetSame(pVertex, pVertex);
          continue;
        }
        IwVector3d vEndPoint = new IwVector3d();
        // The end point at the top of the curve's natural interval becomes the location of the
        // swept vertex created by MakeWireEdgeVertex.
        pFacetoedgeCurve.EvaluatePoint(pFacetoedgeCurve.NaturalInterval.Max, out vEndPoint);
        bool bNewShell = true;
        IwVertex pOrigStartVertex = pVertex;
        if (!bNewShell)
        {
          pVertex.GetShellInRegion(pRegion, out IwShell pShell);
          if (pShell is not null)
          {
            bNewShell = true;
          }
        }
        // The wire edge starts from a fresh vertex at the same location rather than from the
        // profile vertex, so the profile brep gains no edge; pOrigStartVertex keeps the key for
        // the maps.
        if (bNewShell)
        {
          pRegion.Brep.MakeShellVertex(pRegion, pVertex.Point, out var pNewShell,
            out IwVertex pNewStartVertex);
          pVertex = pNewStartVertex;
        }
        rBrep.MakeWireEdgeVertex(pRegion, pVertex, pFacetoedgeCurve,
          pFacetoedgeCurve.NaturalInterval, IwOrientationType.SameOrientation,
          vEndPoint, out IwEdge pEdgeSwept, out IwVertex pVertexSwept);
        // Edge and end vertex both take the tolerance returned by VertexSweepHigher.
        pEdgeSwept.Tolerance = dTolerance;
        pVertexSwept.SetTolerance(dTolerance, true);
        // Keys are the original profile vertex, not the new start vertex, so lookups by profile
        // vertex find the far vertex (same) and the path edge (higher).
        SetSame(pOrigStartVertex, pVertexSwept);
        SetHigher(pOrigStartVertex, pEdgeSwept);
      }
    }
    /// <summary>
    /// Copies each listed edge through its primary edgeuse; SweepEdgeSame records the edge pair
    /// itself.
    /// </summary>
    public void DoSweepEdgesSame(IwRegion pRegion,
      List<IwEdge> crEdgesToSweepSame)
    {
      IwAssert.NotNull(pRegion);
      for (int ii = 0, lSize = crEdgesToSweepSame.Count; ii < lSize; ii++)
      {
        IwEdge pEdge = crEdgesToSweepSame[ii];
        if (pEdge is null)
        {
          continue;
        }
        if (GetToSame(pEdge) is not null)
          // Already swept it.
        {
          continue;
        }
        // Mapped edges were skipped just above, so SweepEdgeSame should report no existing copy;
        // the assert checks that.
        SweepEdgeSame(pRegion, pEdge.PrimaryEdgeuse, out IwEdgeuse pSweptEU, out IwEdge pExistingSweptEdge);
        if (pExistingSweptEdge is not null)
        {
          IwAssert.Fails();
        }
      }
    }
    public void DoSweepEdgesHigher(IwRegion pRegion,
      List<IwEdge> crEdgesToSweepHigher)
    {
      for (int ii = 0, lSize = crEdgesToSweepHigher.Count; ii < lSize; ii++)
      {
        // do one ring
        IwEdge pEdge = crEdgesToSweepHigher[ii];
        if (pEdge is null)
        {
          continue;
        }

        if (GetToHigher(pEdge) is not null)
          // Already swept it.
        {
          continue;
        }

        // The tagging below needs only the swept higher edge and face; the other outputs are not
        // used here.
        SweepEdgeHigh(pRegion, pEdge, out IwFace pSweptFace, out IwEdge pSweptEdgeSame,
          out IwEdge pSweptEdgeLower, out IwEdge pSweptEdgeHigher, out IwEdge pPlanarEdge, out IwVertex pSweptStartVertex, out IwVertex pSweptEndVertex);
        // The tag is the edge's own, or a new one with m_lTagID and ordinal ii + 1 that is used
        // only as a template and not attached to the edge. Copies on the swept edge and face get
        // ordinal + 100000; for example, untagged edge index 2 gives ordinal 3, so its face gets
        // 100003.
        if (m_bDoTagging)
        {
          IwTagAttribute pTag = pEdge.FindAttribute<IwTagAttribute>();
          if (pTag is null)
          {
            pTag = new IwTagAttribute(m_lTagID, ii + 1);
          }
          if (pSweptEdgeHigher is not null)
          {
            IwAssert.NotNull(pTag);
            IwTagAttribute pSweptTag = new IwTagAttribute(pTag);
            pSweptTag.m_lPrimaryOrdinal += 100000;
            pSweptEdgeHigher.AddAttribute(pSweptTag);
          }
          if (pSweptFace is not null)
          {
            IwTagAttribute pSweptTag2 = new IwTagAttribute(pTag);
            pSweptTag2.m_lPrimaryOrdinal += 100000;
            pSweptFace.AddAttribute(pSweptTag2);
          }
        }
      }
    }
    /// <summary>
    /// Passes each non-null face to SweepFaceSame. Unlike the vertex and edge loops, there is no
    /// already-swept check here, so a face that is already mapped trips the assert in
    /// SweepFaceSame.
    /// </summary>
    public void DoSweepFacesSame(IwRegion pRegion,
      List<IwFace> crFacesToSweepSame)
    {
      List<IwFace> rFaces = new List<IwFace>();
      rFaces.AddRange(crFacesToSweepSame);
      for (int ii = 0, lSize = crFacesToSweepSame.Count; ii < lSize; ii++)
      {
        IwFace pFace = crFacesToSweepSame[ii];
        if (pFace is null)
        {
          continue;
        }
        rFaces[ii] = null;
        SweepFaceSame(pRegion, pFace);
      }
    }
    /// <summary>
    /// Faces listed as higher get the same translated copy as faces listed as same, and only a
    /// same-map entry is recorded for them.
    /// </summary>
    public void DoSweepFacesHigher(IwRegion pRegion,
      List<IwFace> rFacesToSweepHigher)
    {
      DoSweepFacesSame(pRegion, rFacesToSweepHigher);
    }
    #endregion
    #region SweepLocal
    /// <summary>
    /// Pairs the vertex loops of the two faces by order, since they have no edges to carry the
    /// mapping. The k-th vertex loop of pOrigFace maps to pNewFace's loopuse at nOffset + k, where
    /// nOffset is the first vertex loop's index. Example: new loopuses [outer, hole, vertex,
    /// vertex] give nOffset 2, so the original's two vertex loops map to indices 2 and 3. This
    /// relies on the new face holding its vertex loops contiguously, in the same order.
    /// </summary>
    private static void my_map_vertex_loops(IwFace pOrigFace, IwFace pNewFace, IwTopologySweep rSweep)
    {
      List<IwLoopuse> rOrigFaceLoopuses = new List<IwLoopuse>();
      List<IwLoopuse> rNewFaceLoopuses = new List<IwLoopuse>();
      List<IwVertexuse> rOrigLoopVertexuses = new List<IwVertexuse>();
      List<IwVertexuse> rNewLoopVertexuses = new List<IwVertexuse>();
      int nOffset = -1;
      IwFaceuse pOrigFaceuse;
      pOrigFaceuse = pOrigFace.UpwardFaceuse;
      pNewFace.UpwardFaceuse.GetLoopuses(rNewFaceLoopuses);
      for (int ii = 0; ii < rNewFaceLoopuses.Count; ii++)
      {
        if (rNewFaceLoopuses[ii].IsVertexLoopuse())
        {
          nOffset = ii;
          break;
        }
      }
      int nCount = -1;
      pOrigFaceuse.GetLoopuses(rOrigFaceLoopuses);
      for (int ii = 0; ii < rOrigFaceLoopuses.Count; ii++)
      {
        IwLoopuse pOrigLoopuse = rOrigFaceLoopuses[ii];
        if (!pOrigLoopuse.IsVertexLoopuse())
        {
          continue;
        }
        nCount++;
        IwLoopuse pNewLoopuse;
        pNewLoopuse = rNewFaceLoopuses[nOffset + nCount];
        pOrigLoopuse.GetVertexuses(rOrigLoopVertexuses);
        pNewLoopuse.GetVertexuses(rNewLoopVertexuses);
        IwVertex pOrigVertex;
        IwVertex pNewVertex;
        // In the vertex loop, there is only one vertexuse.
        pOrigVertex = rOrigLoopVertexuses[0].Vertex;
        pNewVertex = rNewLoopVertexuses[0].Vertex;
        rSweep.SetSame(pOrigVertex, pNewVertex);
      }
    }
    /// <summary>
    /// Builds a copy of a face from swept curves and a swept surface in one MakeFaceWithCurves
    /// call. It then walks the new edges to record edge, vertex and face pairs. Tags the copy when
    /// tagging is on.
    /// </summary>
    public void SweepFaceSame(IwRegion pRegion, IwFace pFace)
    {
      if (pFace is null)
      {
        return;
      }
      IwAssert.NotNull(pRegion);
      IwBrep rBrep = pRegion.Brep;
      // A face must not be swept twice; callers are expected to check or rely on this assert.
      if (GetToSame(pFace) is not null)
        // Already swept it.
      {
        IwAssert.Fails();
      }
      List<IwVector3d> rStartVertexPoints = new List<IwVector3d>();
      List<IwEdge> rCopiedEdges = new List<IwEdge>();
      List<IwEdgeuse> rEdgeuses = new List<IwEdgeuse>();
      List<IwLoopuse> rLoopuses = new List<IwLoopuse>();
      List<IwVertexuse> rVertexuses = new List<IwVertexuse>();
      List<IwCurve> rCurvesToSwept = new List<IwCurve>();
      List<IwOrientationType> rOrientations = new List<IwOrientationType>();
      List<double> rCopiedEdgeTols = new List<double>();
      List<int> rEdgeCounts = new List<int>();
      pFace.UpwardFaceuse.GetLoopuses(rLoopuses);
      // Curves from every loop are appended to one list. rEdgeCounts holds one count per edge loop
      // and rStartVertexPoints one point per vertex loop. Example: an outer loop of 4 edges, a
      // hole of 3 and one vertex loop give counts [4, 3], 7 curves and 1 point.
      for (int ii = 0; ii < rLoopuses.Count; ii++)
      {
        IwLoopuse pLoopuse = rLoopuses[ii];
        pLoopuse.GetEdgeuses(rEdgeuses);
        if (!pLoopuse.IsVertexLoopuse())
          // If it is not vertex loop, the count is the count of edges in loop.
        {
          rEdgeCounts.Add(rEdgeuses.Count);
        }
        for (int jj = 0; jj < rEdgeuses.Count; jj++)
        {
          IwEdgeuse pEdgeuse = rEdgeuses[jj];
          IwEdge pEdge = pEdgeuse.Edge;
          _ = GetToSame(pEdge);
          // Every edge gets a fresh curve even if it already has a copy; the new face builds its
          // own edges, and SetSame below keeps the earlier pairing in that case.
          m_pGeometryCreation.EdgeSweepSame(pEdge, out IwCurve pSweptCurve, out double dTolerance);
          rCopiedEdges.Add(pEdge);
          rCurvesToSwept.Add(pSweptCurve);
          rCopiedEdgeTols.Add(dTolerance);
          rOrientations.Add(pEdgeuse.Orientation);
        }
        // A vertex loop reuses an existing swept vertex's position so the point coincides with it;
        // otherwise the geometry object supplies the point.
        if (pLoopuse.IsVertexLoopuse())
        {
          pLoopuse.GetVertexuses(rVertexuses);
          IwVertex pStartVertex = rVertexuses[0].Vertex;
          IwVertex pExistingSweepStartVertex = GetToSame(pStartVertex);
          if (pExistingSweepStartVertex is not null)
          {
            rStartVertexPoints.Add(pExistingSweepStartVertex.Point);
          }
          else
          {
            IwVector3d swept = new IwVector3d();
            m_pGeometryCreation.VertexSweepSame(pStartVertex, out swept, out double dTolerance);
            rStartVertexPoints.Add(swept);
          }
        }
      }
      m_pGeometryCreation.FaceSweepSame(pFace, out IwSurface pSweptSurface, out double dTol);
      // You don't need to have a closed-loop for vertex loop.
      rBrep.MakeFaceWithCurves(pRegion, rEdgeCounts, rCurvesToSwept, null,
        rOrientations, rStartVertexPoints,
        pSweptSurface, pSweptSurface.NaturalUVDomain,
        IwOrientationType.SameOrientation, out IwRegion _,
        out IwShell _, out IwFace pSweptFace);
      // The face tolerance comes from FaceSweepSame.
      pSweptFace.Tolerance = dTol;

      // Redo the edge tolorances.  MakeFaceWithCurves doesn't apparently.
      for (int ii = 0; ii < rCurvesToSwept.Count; ii++)
      {
        IwCurve pSweptCurve = rCurvesToSwept[ii];
        if (pSweptCurve is not null)
        {
          IwEdge pSweptEdge = pSweptCurve.OwningEdge;
          IwAssert.NotNull(pSweptEdge);
          pSweptEdge.Tolerance = rCopiedEdgeTols[ii];
          IwEdge pCopiedEdge = rCopiedEdges[ii];
          SetSame(pCopiedEdge, pSweptEdge);
          // Start maps to start and end to end. For a closed edge both ends are one vertex, so
          // only one pairing is made.
          IwVertex pCopiedEdgeStart = pCopiedEdge.StartVertex;
          IwVertex pCopiedEdgeEnd = pCopiedEdge.GetOtherVertex(pCopiedEdgeStart);
          IwVertex pSweptEdgeStart = pSweptEdge.StartVertex;
          IwVertex pSweptEdgeEnd = pSweptEdge.GetOtherVertex(pSweptEdgeStart);
          SetSame(pCopiedEdgeStart, pSweptEdgeStart);
          if (pCopiedEdgeEnd != pCopiedEdgeStart)
          {
            SetSame(pCopiedEdgeEnd, pSweptEdgeEnd);
          }
        }
      }

      // Vertex loops have no edges, so the loop above never reaches their vertices.
      my_map_vertex_loops(pFace, pSweptFace, this);

      SetSame(pFace, pSweptFace);

      // The profile face must already carry a tag, for instance one from TagProfile. The copy's
      // ordinal drops by 100000, so a face tagged -100001 yields -200001.
      if (m_bDoTagging)
      {
        // get your tag from the profile second index.
        IwTagAttribute pTag = pFace.FindAttribute<IwTagAttribute>();
        IwAssert.NotNull(pTag);
        IwTagAttribute pSweptTag = new IwTagAttribute(pTag);
        pSweptTag.m_lPrimaryOrdinal -= 100000;
        pSweptFace.AddAttribute(pSweptTag);
      }
    }
    /// <summary>
    /// Creates an isolated vertex in a new shell at the point from VertexSweepSame, with that
    /// tolerance. The caller must record the pair.
    /// </summary>
    public void SweepVertexSame(IwRegion pRegion, IwVertex pVertex,
      out IwVertex pSweptVertex)
    {
      IwVector3d vSwept = new IwVector3d();
      m_pGeometryCreation.VertexSweepSame(pVertex, out vSwept, out double dTolerance);
      pRegion.Brep.MakeShellVertex(pRegion, vSwept, out IwShell pShell, out pSweptVertex);
      pSweptVertex.SetTolerance(dTolerance, true);
    }
    /// <summary>
    /// Copies one edge as a wire edge between swept vertices, reusing endpoint copies that exist
    /// and creating and mapping missing ones. rpExistingSweptEdge reports a copy that was there
    /// before the call, but a new edge is built either way.
    /// </summary>
    public void SweepEdgeSame(IwRegion pRegion, IwEdgeuse pEU,
      out IwEdgeuse rpSweptEdgeuse, out IwEdge rpExistingSweptEdge)
    {
      IwAssert.NotNull(pRegion);
      _ = pRegion.Brep;
      IwEdge pEdge = pEU.Edge;
      rpExistingSweptEdge = GetToSame(pEdge);
      m_pGeometryCreation.EdgeSweepSame(pEdge, out IwCurve pNewCurve, out double dTolerance);
      IwVertex pStartVertex = pEU.Vertexuse.Vertex;
      IwVertex pEndVertex = pEdge.GetOtherVertex(pStartVertex);
      // These have to be reversed in order to keep the normal pointing the right way.
      if (pEU.Orientation == IwOrientationType.OppositeOrientation)
      {
        // swap the orientation and direction.
        (pStartVertex, pEndVertex) = (pEndVertex, pStartVertex);
      }
      // Endpoints follow the edgeuse direction. For an opposite-oriented edgeuse they were swapped
      // above, so the new edge runs the other way.
      IwVertex pSweptStartVertex = GetToSame(pStartVertex);
      IwVertex pSweptEndVertex = GetToSame(pEndVertex);
      if (pSweptStartVertex is null)
      {
        SweepVertexSame(pRegion, pStartVertex, out pSweptStartVertex);
        SetSame(pStartVertex, pSweptStartVertex);
      }

      // A closed edge has one vertex, so its copy starts and ends at the same swept vertex.
      if (pEdge.IsClosed())
      {
        pSweptEndVertex = pSweptStartVertex;
      }
      else if (pSweptEndVertex is null)
      {
        SweepVertexSame(pRegion, pEndVertex, out pSweptEndVertex);
        SetSame(pEndVertex, pSweptEndVertex);
      }
      if (pSweptStartVertex is null || pSweptEndVertex is null)
      {
        IwAssert.Fails();
      }
      IwEdge pNewEdge = null;
      pRegion.Brep.MakeWireEdge(pRegion, pSweptStartVertex, pSweptEndVertex,
        pNewCurve, pNewCurve.NaturalInterval, IwOrientationType.SameOrientation, out pNewEdge);
      // The new edge always follows its curve. The returned edgeuse is its primary one, or the
      // mate when the input edgeuse was opposite, so it matches the input's orientation.
      IwEdgeuse pNewEU = pNewEdge.PrimaryEdgeuse;
      if (pEU.Orientation == IwOrientationType.SameOrientation)
      {
        rpSweptEdgeuse = pNewEU;
      }
      else
      {
        rpSweptEdgeuse = pNewEU.Mate;
      }
      // If the edge was already mapped, SetSame keeps the old pair and this new edge stays
      // unmapped.
      SetSame(pEdge, pNewEdge);
      pNewEdge.SetTolerance(dTolerance, true);
    }
    #endregion
    #region Mapping

    /// <summary>
    /// The four lookups below return null for an unknown key instead of throwing.
    /// </summary>
    public IwTopology GetToSamePriv(IwTopology pFrom)
    {
      if (!m_vMapToSame.ContainsKey(pFrom))
      {
        return null;
      }
      return m_vMapToSame[pFrom];
    }
    public IwTopology GetFromSamePriv(IwTopology pFrom)
    {
      if (!m_vMapFromSame.ContainsKey(pFrom))
      {
        return null;
      }
      return m_vMapFromSame[pFrom];
    }
    public IwTopology GetToHigherPriv(IwTopology pFrom)
    {
      if (!m_vMapToHigher.ContainsKey(pFrom))
      {
        return null;
      }
      return m_vMapToHigher[pFrom];
    }
    public IwTopology GetFromLowerPriv(IwTopology pFrom)
    {
      if (!m_vMapFromLower.ContainsKey(pFrom))
      {
        return null;
      }
      return m_vMapFromLower[pFrom];
    }
    /// <summary>
    /// Removes only the forward entry; the matching entry in m_vMapFromSame stays.
    /// </summary>
    public void RemoveFromToSamePriv(IwTopology pFrom)
    {
      m_vMapToSame.Remove(pFrom);
    }
    /// <summary>
    /// Removes only the reverse entry; m_vMapToSame is not touched.
    /// </summary>
    public void RemoveFromFromSamePriv(IwTopology pFrom)
    {
      m_vMapFromSame.Remove(pFrom);
    }
    /// <summary>
    /// Rewrites each non-null list in place, replacing every element that has a same-mapped copy
    /// with that copy and leaving the rest. Between passes this makes the next pass sweep from the
    /// last pass's output. Example: after a pass maps face F to F', the list [F] becomes [F'].
    /// </summary>
    public static void my_update_argument_arrays(List<IwFace> pFacesToSweepHigher,
      List<IwEdge> pEdgesToSweepHigher,
      List<IwVertex> pVerticesToSweepHigher,
      List<IwFace> pFacesToSweepSame,
      List<IwEdge> pEdgesToSweepSame,
      List<IwVertex> pVerticesToSweepSame,
      IwTopologySweep pTopologySweep)
    {
      if (pFacesToSweepHigher is not null)
      {
        List<IwFace> pArray = pFacesToSweepHigher;
        for (int ii = 0, lSize = pArray.Count; ii < lSize; ii++)
        {
          IwFace pOldFace = pArray[ii];
          IwFace pSimilarFace = pTopologySweep.GetToSame(pOldFace);
          if (pSimilarFace is not null)
          {
            pArray[ii] = pSimilarFace;
          }
          else
          {
            pArray[ii] = pOldFace;
          }
        }
      }

      if (pEdgesToSweepHigher is not null)
      {
        List<IwEdge> pArray = pEdgesToSweepHigher;
        for (int ii = 0, lSize = pArray.Count; ii < lSize; ii++)
        {
          IwEdge pOldEdge = pArray[ii];
          IwEdge pSimilarEdge = pTopologySweep.GetToSame(pOldEdge);
          if (pSimilarEdge is not null)
          {
            pArray[ii] = pSimilarEdge;
          }
          else
          {
            pArray[ii] = pOldEdge;
          }
        }
      }

      if (pVerticesToSweepHigher is not null)
      {
        List<IwVertex> pArray = pVerticesToSweepHigher;
        for (int ii = 0, lSize = pArray.Count; ii < lSize; ii++)
        {
          IwVertex pOldVertex = pArray[ii];
          IwVertex pSimilarVertex = pTopologySweep.GetToSame(pOldVertex);
          if (pSimilarVertex is not null)
          {
            pArray[ii] = pSimilarVertex;
          }
          else
          {
            pArray[ii] = pOldVertex;
          }
        }
      }

      if (pFacesToSweepSame is not null)
      {
        List<IwFace> pArray = pFacesToSweepSame;
        for (int ii = 0, lSize = pArray.Count; ii < lSize; ii++)
        {
          IwFace pOldFace = pArray[ii];
          IwFace pSimilarFace = pTopologySweep.GetToSame(pOldFace);
          if (pSimilarFace is not null)
          {
            pArray[ii] = pSimilarFace;
          }
          else
          {
            pArray[ii] = pOldFace;
          }
        }
      }

      if (pEdgesToSweepSame is not null)
      {
        List<IwEdge> pArray = pEdgesToSweepSame;
        for (int ii = 0, lSize = pArray.Count; ii < lSize; ii++)
        {
          IwEdge pOldEdge = pArray[ii];
          IwEdge pSimilarEdge = pTopologySweep.GetToSame(pOldEdge);
          if (pSimilarEdge is not null)
          {
            pArray[ii] = pSimilarEdge;
          }
          else
          {
            pArray[ii] = pOldEdge;
          }
        }
      }

      if (pVerticesToSweepSame is not null)
      {
        List<IwVertex> pArray = pVerticesToSweepSame;
        for (int ii = 0, lSize = pArray.Count; ii < lSize; ii++)
        {
          IwVertex pOldVertex = pArray[ii];
          IwVertex pSimilarVertex = pTopologySweep.GetToSame(pOldVertex);
          if (pSimilarVertex is not null)
          {
            pArray[ii] = pSimilarVertex;
          }
          else
          {
            pArray[ii] = pOldVertex;
          }
        }
      }
    }

    /// <summary>
    /// Gives untagged profile faces and edges a tag with m_lTagID. Edges come from both edge lists
    /// plus every edge of the listed faces; only the face edges are deduplicated. The vertex lists
    /// are not read.
    /// </summary>
    public void TagProfile(List<IwFace> pOptFacesHigher, List<IwEdge> pOptEdgesHigher, List<IwVertex> pOptVerticesHigher,
      List<IwFace> pOptFacesSame, List<IwEdge> pOptEdgesSame, List<IwVertex> pOptVerticesSame)
    {
      List<IwEdge> rAllEdges = new List<IwEdge>();
      List<IwFace> rAllFaces = new List<IwFace>();
      List<IwEdge> rFaceEdges = new List<IwEdge>();
      if (pOptEdgesHigher is not null)
      {
        rAllEdges.AddRange(pOptEdgesHigher);
      }
      if (pOptEdgesSame is not null)
      {
        rAllEdges.AddRange(pOptEdgesSame);
      }
      if (pOptFacesHigher is not null)
      {
        rAllFaces.AddRange(pOptFacesHigher);
      }
      if (pOptFacesSame is not null)
      {
        rAllFaces.AddRange(pOptFacesSame);
      }

      for (int ii = 0; ii < rAllFaces.Count; ii++)
      {
        IwFace pFace = rAllFaces[ii];
        pFace.GetEdges(rFaceEdges);
        for (int jj = 0; jj < rFaceEdges.Count; jj++)
        {
          ArrayListUtils.AddUnique(rAllEdges, rFaceEdges[jj]);
        }
        IwTagAttribute pTag = pFace.FindAttribute<IwTagAttribute>();
        if (pTag is null)
        {
          // Faces are numbered over higher then same faces: the first untagged face gets ordinal
          // -100001, the second -100002.
          IwTagAttribute pAttrib = new IwTagAttribute(m_lTagID, -100000 - ii - 1);
          pFace.AddAttribute(pAttrib);
        }
      }

      for (int ii = 0; ii < rAllEdges.Count; ii++)
      {
        IwEdge pEdge = rAllEdges[ii];
        IwTagAttribute pTag = pEdge.FindAttribute<IwTagAttribute>();
        if (pTag is null)
        {
          // An edge whose curve is tagged gets a tag that carries the curve tag's ID and ordinal.
          // Otherwise it gets ordinal ii + 1 over the combined edge list.
          IwTagAttribute pProfileTag = pEdge.Curve.FindAttribute<IwTagAttribute>();
          if (pProfileTag is not null)
          {
            IwTagAttribute pAttrib = new IwTagAttribute(
                  m_lTagID, 0, 1,
                  pProfileTag.m_lPrimaryID, pProfileTag.m_lPrimaryOrdinal, 0, 0, 0);
            pEdge.AddAttribute(pAttrib);
          }
          else
          {
            IwTagAttribute pAttrib = new IwTagAttribute(
              m_lTagID, ii + 1);
            pEdge.AddAttribute(pAttrib);
          }
        }
      }
    }

    /// <summary>
    /// Records a same pair in both directions. A vertex or edge that is already mapped keeps its
    /// first copy and the call does nothing. A face must be unmapped, and any target that is not a
    /// vertex or edge must be a face. Dictionary.Add throws when pTo already appears as a target,
    /// so each copy pairs with one source.
    /// </summary>
    public void SetSame(IwTopology pFrom, IwTopology pTo)
    {
      IwVertex pToVertex = pTo as IwVertex;
      IwEdge pToEdge = pTo as IwEdge;
      IwFace pToFace = pTo as IwFace;
      IwVertex pFromVertex = pFrom as IwVertex;
      IwEdge pFromEdge = pFrom as IwEdge;
      IwFace pFromFace = pFrom as IwFace;
      IwVertex pSimilarVertex = null;
      IwEdge pSimilarEdge = null;
      if (pToVertex is not null)
      {
        pSimilarVertex = GetToSame(pFromVertex);
      }
      else if (pToEdge is not null)
      {
        pSimilarEdge = GetToSame(pFromEdge);
      }
      else
      {
        IwAssert.IsTrue(pToFace is not null);
        IwAssert.IsTrue(GetToSame(pFromFace) is null);
      }
      if ((pSimilarVertex is null) && (pSimilarEdge is null))
      {
        m_vMapToSame.Add(pFrom, pTo);
        m_vMapFromSame.Add(pTo, pFrom);
      }
    }

    /// <summary>
    /// Typed wrappers over GetToSamePriv; the cast assumes the stored copy has the same kind as the
    /// source.
    /// </summary>
    public IwVertex GetToSame(IwVertex pFrom)
    {
      return (IwVertex)GetToSamePriv(pFrom);
    }

    public IwEdge GetToSame(IwEdge pFrom)
    {
      return (IwEdge)GetToSamePriv(pFrom);
    }

    public IwFace GetToSame(IwFace pFrom)
    {
      return (IwFace)GetToSamePriv(pFrom);
    }
    /// <summary>
    /// Reverse lookup from a copy back to its source, using the same typed casts.
    /// </summary>
    public IwVertex GetFromSame(IwVertex pTo)
    {
      return (IwVertex)GetFromSamePriv(pTo);
    }

    public IwEdge GetFromSame(IwEdge pTo)
    {
      return (IwEdge)GetFromSamePriv(pTo);
    }

    public IwFace GetFromSame(IwFace pTo)
    {
      return (IwFace)GetFromSamePriv(pTo);
    }
    /// <summary>
    /// Records a higher pair in both directions. Only vertex sources are checked for an existing
    /// entry and must map to an edge; a second pair for any other source makes Dictionary.Add
    /// throw.
    /// </summary>
    public void SetHigher(IwTopology pFrom, IwTopology pTo)
    {
      IwVertex pFromVertex = pFrom as IwVertex;
      IwEdge pSimilarEdge = null;
      if (pFromVertex is not null)
      {
        IwAssert.IsTrue(pTo is IwEdge);
        pSimilarEdge = GetToHigher(pFromVertex);
      }
      if (pSimilarEdge is null)
      {
        m_vMapToHigher.Add(pFrom, pTo);
        m_vMapFromLower.Add(pTo, pFrom);
      }
    }
    /// <summary>
    /// Overloads follow the dimension step: vertex to edge, edge to face, face to region.
    /// </summary>
    public IwEdge GetToHigher(IwVertex pFrom)
    {
      return (IwEdge)GetToHigherPriv(pFrom);
    }

    public IwFace GetToHigher(IwEdge pFrom)
    {
      return (IwFace)GetToHigherPriv(pFrom);
    }

    public IwRegion GetToHigher(IwFace pFrom)
    {
      return (IwRegion)GetToHigherPriv(pFrom);
    }

    /// <summary>
    /// Reverse lookups one dimension down: edge to vertex, face to edge, region to face.
    /// </summary>
    public IwVertex GetFromLower(IwEdge pTo)
    {
      return (IwVertex)GetFromLowerPriv(pTo);
    }

    public IwEdge GetFromLower(IwFace pTo)
    {
      return (IwEdge)GetFromLowerPriv(pTo);
    }

    public IwFace GetFromLower(IwRegion pTo)
    {
      return (IwFace)GetFromLowerPriv(pTo);
    }
    #endregion

    #region DoSweep
    /// <summary>
    /// Runs m_nRepetitions passes. A pass sweeps either the whole brep, when all six lists are
    /// null, or just the listed elements. After each pass it sews when sewing is on.
    /// </summary>
    public void DoSweep(IwBrep pBrepToSweep, IwRegion pRegionToSweepInto, List<IwFace> pOptFacesToSweepHigher,
      List<IwEdge> pOptEdgesToSweepHigher, List<IwVertex> pOptVerticesToSweepHigher,
      List<IwFace> pOptFacesToSweepSame, List<IwEdge> pOptEdgesToSweepSame, List<IwVertex> pOptVerticesToSweepSame)
    {
      IwBrep pAReturnBrep = null;
      // With merging on, output goes into a new brep's infinite region that has the target brep's
      // tolerance.
      if (m_bDoMerge)
      {
        pAReturnBrep = new IwBrep();
        pAReturnBrep.SetTolerance(pRegionToSweepInto.Brep.Tolerance, false);
      }
      for (int ii = 0; ii < m_nRepetitions; ii++)
      {
        // Passes after the first rewrite the caller's lists to the previous pass's copies.
        if (ii > 0)
        {
          my_update_argument_arrays(pOptFacesToSweepHigher,
              pOptEdgesToSweepHigher,
              pOptVerticesToSweepHigher,
              pOptFacesToSweepSame,
              pOptEdgesToSweepSame,
              pOptVerticesToSweepSame,
              this);
        }
        IwAssert.NotNull(pBrepToSweep);
        bool bTrivialSweep = ((pOptFacesToSweepHigher is null) && (pOptEdgesToSweepHigher is null) &&
          (pOptVerticesToSweepHigher is null) && (pOptFacesToSweepSame is null) &&
          (pOptEdgesToSweepSame is null) && (pOptVerticesToSweepSame is null));
        IwRegion pWhereToSweepInto = pRegionToSweepInto;
        if (pAReturnBrep is not null)
        {
          pWhereToSweepInto = pAReturnBrep.InfiniteRegion;
        }
        // The pass number is 1-based. In a closed pass, faces are mapped to themselves instead of
        // being copied.
        m_pGeometryCreation.IsSweepClosed(ii + 1, out bool bClosedNow);
        if (bTrivialSweep)
        {
          List<IwFace> pFaces = new List<IwFace>();
          List<IwEdge> pEdges = new List<IwEdge>();
          List<IwVertex> pVertices = new List<IwVertex>();
          List<IwVertex> pVerticesToHigher = new List<IwVertex>();
          // Only isolated vertices are swept higher here; vertices on edges are left to the edge
          // sweep.
          pBrepToSweep.GetVertices(pVertices);
          for (int jj = 0; jj < pVertices.Count; jj++)
          {
            IwVertex pVertex = pVertices[jj];
            pVertex.GetEdges(pEdges);
            if (pEdges.Count == 0)
            {
              pVerticesToHigher.Add(pVertex);
            }
          }
          pBrepToSweep.GetFaces(pFaces);
          pBrepToSweep.GetEdges(pEdges);
          // Tagging in this branch follows m_bDoTagging, while the explicit-list branch calls
          // TagProfile every time.
          if (m_bDoTagging)
          {
            TagProfile(pFaces, pEdges, pVertices, null, null, null);
          }
          DoSweepVerticesHigher(pWhereToSweepInto, pVerticesToHigher);
          DoSweepEdgesHigher(pWhereToSweepInto, pEdges);
          if (!bClosedNow)
          {
            DoSweepFacesHigher(pWhereToSweepInto, pFaces);
          }
          else
          {
            // Won't get face propagation, but it will go into the region.
            for (int ii1 = 0; ii1 < pFaces.Count; ii1++)
            {
              IwFace pFace = pFaces[ii1];
              SetSame(pFace, pFace);
            }
          }
        }
        else
        {
          TagProfile(pOptFacesToSweepHigher, pOptEdgesToSweepHigher, pOptVerticesToSweepHigher,
            pOptFacesToSweepSame, pOptEdgesToSweepSame, pOptVerticesToSweepSame);
          List<IwEdge> rFaceSimilarEdges = new List<IwEdge>();
          List<IwVertex> rFaceSimilarVertices = new List<IwVertex>();
          List<IwEdge> rEdges = new List<IwEdge>();
          List<IwVertex> rVertices = new List<IwVertex>();
          List<IwVertexuse> rVertexuses = new List<IwVertexuse>();
          // Collects the listed higher edges and every edge of the higher faces. It also collects
          // the vertices of those faces that have a loop vertexuse, so those vertices are swept
          // higher before the faces and edges.
          if (pOptEdgesToSweepHigher is not null)
          {
            rFaceSimilarEdges.AddRange(pOptEdgesToSweepHigher);
          }
          if (pOptFacesToSweepHigher is not null)
          {
            for (int ii1 = 0; ii1 < pOptFacesToSweepHigher.Count; ii1++)
            {
              IwFace pFace = pOptFacesToSweepHigher[ii1];
              pFace.GetEdges(rEdges);
              for (int jj = 0; jj < rEdges.Count; jj++)
              {
                ArrayListUtils.AddUnique(rFaceSimilarEdges, rEdges[jj]);
              }
              pFace.GetVertices(rVertices);
              for (int jj = 0; jj < rVertices.Count; jj++)
              {
                IwVertex pVertex = rVertices[jj];
                pVertex.GetVertexuses(rVertexuses);
                for (int kk = 0; kk < rVertexuses.Count; kk++)
                {
                  if (rVertexuses[kk].IsLoopVertexuse())
                  {
                    ArrayListUtils.AddUnique(rFaceSimilarVertices, pVertex);
                  }
                }
              }
            }
          }
          // Order: face vertices higher, faces, edges same, vertices higher, vertices same, then
          // face edges higher last. Each step's mappings exist for the steps after it.
          if (rFaceSimilarVertices.Count > 0)
          {
            DoSweepVerticesHigher(pWhereToSweepInto, rFaceSimilarVertices);
          }
          if (pOptFacesToSweepHigher is not null)
          {
           if (!bClosedNow)
           {
              DoSweepFacesHigher(pWhereToSweepInto, pOptFacesToSweepHigher);
            }
           else
           {
              // Trivial.
              for (int ii1 = 0; ii1 < pOptFacesToSweepHigher.Count; ii1++)
              {
                IwFace pFace = pOptFacesToSweepHigher[ii1];
                SetSame(pFace, pFace);
              }
           }
          }
          if (pOptFacesToSweepSame is not null)
          {
            DoSweepFacesSame(pWhereToSweepInto, pOptFacesToSweepSame);
          }
          if (pOptEdgesToSweepSame is not null)
          {
            DoSweepEdgesSame(pWhereToSweepInto, pOptEdgesToSweepSame);
          }
          if (pOptVerticesToSweepHigher is not null)
          {
            DoSweepVerticesHigher(pWhereToSweepInto, pOptVerticesToSweepHigher);
          }
          if (pOptVerticesToSweepSame is not null)
          {
            DoSweepVerticesSame(pWhereToSweepInto, pOptVerticesToSweepSame);
          }

          if (rFaceSimilarEdges.Count > 0)
          {
            DoSweepEdgesHigher(pWhereToSweepInto, rFaceSimilarEdges);
          }
        }
        if (m_bDoMerge)
        {
          IwAssert.Fails();
        }
        else if (m_bDoSewing)
        {
          // Sews pBrepToSweep at its own tolerance, with a callback holding this sweep and
          // parallelism equal to the processor count.
          IwSew brepSew = new IwSew(new IwSweepSewCallBack(this), pBrepToSweep.Tolerance, true, false);
          var opts = new System.Threading.Tasks.ParallelOptions { MaxDegreeOfParallelism = System.Environment.ProcessorCount };
          brepSew.DoSewing(pBrepToSweep, opts, null, null, out int _, out int _, out double _, out double _, false);
        }
      }
    }
    #endregion
    #region Misc
    /// <summary>
    /// Returns the geometry source given to the constructor.
    /// </summary>
    public IwSweepGeometryCreation GetSweepGeometryCreation()
    {
      return m_pGeometryCreation;
    }
    /// <summary>
    /// The flag and ID are read by DoSweep, DoSweepEdgesHigher, SweepFaceSame and TagProfile.
    /// </summary>
    public void SetTagging(bool bDoTagging, int lTagID)
    {
      m_bDoTagging = bDoTagging;
      m_lTagID = lTagID;
    }
    /// <summary>
    /// Zero only triggers a message and is still stored; DoSweep's loop then runs no passes.
    /// </summary>
    public void SetRepetitions(int nRepetitions)
    {
      if (nRepetitions == 0)
      {
        IwAssert.Message("Possible Problem");
      }
      m_nRepetitions = nRepetitions;
    }
    public void SetDoMerge(bool bDoMerge)
    {
      m_bDoMerge = bDoMerge;
    }
    public void SetDoSewing(bool bDoSewing)
    {
      m_bDoSewing = bDoSewing;
    }
    #endregion

    #region Members
    public bool m_bClosedSweep;
    /// <summary>
    /// Source of every swept point, curve, surface and tolerance, and of the per-pass closed flag.
    /// </summary>
    private IwSweepGeometryCreation m_pGeometryCreation;
    /// <summary>
    /// On by default, so the one-argument constructor sews after each pass.
    /// </summary>
    private bool m_bDoSewing = true;
    private bool m_bDoSelfIntersectionCheck;
    private bool m_bDoMerge;
    private bool m_bDoTagging;
    public bool m_bGlued;
    private int m_lTagID;
    /// <summary>
    /// Number of DoSweep passes; a value of 0 or less makes DoSweep do nothing.
    /// </summary>
    private int m_nRepetitions = 1;

    // Same map both ways.
    private Dictionary<IwTopology, IwTopology> m_vMapToSame =
      new Dictionary<IwTopology, IwTopology>();

    // Map from lower to higher.
    private Dictionary<IwTopology, IwTopology> m_vMapToHigher =
      new Dictionary<IwTopology, IwTopology>();

    // Same map both ways.
    private Dictionary<IwTopology, IwTopology> m_vMapFromSame =
      new Dictionary<IwTopology, IwTopology>();

    // Map from higher to lower.
    private Dictionary<IwTopology, IwTopology> m_vMapFromLower =
      new Dictionary<IwTopology, IwTopology>();
    #endregion
  };
}
