using Teltazo.SolidsSharp.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Teltazo.SolidsSharp.Polygon
{
  public partial class IwPolyBrep : IwAObject
  {
    public void CreateTriangleStripWithMatchingVertices(IwPolyShell shell,
                                         List<IwPolyVertex> verticesOnTop,
                                         List<IwPolyVertex> verticesOnBottom,
                                         List<IwVector3d> optNormalsOnTop,
                                         List<IwVector3d> optNormalsOnBot,
                                         List<IwPolyEdge> edgesCreatedAcrossLoop)
    {
        edgesCreatedAcrossLoop.Clear();
        bool useNormals = false;
        if (optNormalsOnTop != null && optNormalsOnBot != null)
        {
            useNormals = true;
        }

        List<IwPolyEdge> allEdges = new List<IwPolyEdge>();
        IwVector3d lastFaceNormal = new IwVector3d(0, 0, 0);
        var makeTrisLastLeftSmaller = true;

        while (verticesOnTop.Count > 1 || verticesOnBottom.Count > 1)
        {
            // mute warning CS0219: The variable 'optionalNormal' is assigned but its value is never used
#pragma warning disable 219
            IwPolyVertex topV1 = verticesOnTop[verticesOnTop.Count - 1];
            IwVector3d optionalNormalTopV1 = IwVector3d.Zero;
            if (useNormals)
            {
                optionalNormalTopV1 = optNormalsOnTop[optNormalsOnTop.Count - 1];
            }

            IwPolyVertex topV2 = null;
            IwVector3d optionalNormalTopV2 = IwVector3d.Zero;
            if (verticesOnTop.Count > 1)
            {
                topV2 = verticesOnTop[verticesOnTop.Count - 2];
                if (useNormals)
                {
                    optionalNormalTopV2 = optNormalsOnTop[optNormalsOnTop.Count - 2];
                }
            }
#pragma warning restore 219   // RESTORE

            IwPolyVertex botV1 = verticesOnBottom[verticesOnBottom.Count - 1];
            IwVector3d optionalNormalBotV1 = IwVector3d.Zero;
            if (useNormals)
            {
                optionalNormalBotV1 = optNormalsOnBot[optNormalsOnBot.Count - 1];
            }

            IwPolyVertex botV2 = null;
            IwVector3d optionalNormalBotV2 = IwVector3d.Zero;
            if (verticesOnBottom.Count > 1)
            {
                botV2 = verticesOnBottom[verticesOnBottom.Count - 2];
                if (useNormals)
                {
                    optionalNormalBotV2 = optNormalsOnBot[optNormalsOnBot.Count - 2];
                }
            }

            IwPolyEdge polyEdgeCreated = null;
            IwPolyEdge polyEdgeT2B, polyEdgeB2T;
            if (topV2 == null)
            {
                // The top side has run down to one vertex, so the rest of the bottom side fans
                // into topV1. A null face from the helper means the triangle collapsed. In that
                // case the loop stops, and the remaining vertices are not consumed.
                var error = CreateTriPolyFromVertices(shell, botV2, botV1, topV1, out polyEdgeCreated, out polyEdgeT2B, out polyEdgeB2T);
                if (error == null) { break; }

                edgesCreatedAcrossLoop.Add(polyEdgeT2B);
                edgesCreatedAcrossLoop.Add(polyEdgeB2T);
                // Vertices are used from the end of each list, so removing the last one moves the
                // strip forward. The normals lists are trimmed in step so the indices stay
                // aligned.
                verticesOnBottom.RemoveLast();
                if (useNormals) { optNormalsOnBot.RemoveLast(); }
            }

            else if (botV2 == null)
            {
                var error = CreateTriPolyFromVertices(shell, botV1, topV1, topV2, out polyEdgeCreated, out polyEdgeT2B, out polyEdgeB2T);
                if (error == null) { break; }
                edgesCreatedAcrossLoop.Add(polyEdgeCreated);
                edgesCreatedAcrossLoop.Add(polyEdgeB2T);

                var normal = polyEdgeCreated.PolyFace.GetNormal();

                verticesOnTop.RemoveLast();
                if (useNormals) { optNormalsOnTop.RemoveLast(); }
            }

            else
            {
                // When both sides still have vertices, the triangles alternate between advancing
                // the top and advancing the bottom. This zig-zag keeps the diagonals evenly spread
                // across the strip. The loop ends once each side has at most one vertex left.
                if (makeTrisLastLeftSmaller)
                {
                    var error = CreateTriPolyFromVertices(shell, botV1, topV1, topV2, out polyEdgeCreated, out polyEdgeT2B, out polyEdgeB2T);
                    if (error == null) { break; }
                    edgesCreatedAcrossLoop.Add(polyEdgeCreated);
                    edgesCreatedAcrossLoop.Add(polyEdgeB2T);
                    verticesOnTop.RemoveLast();
                    if (useNormals) { optNormalsOnTop.RemoveLast(); }
                }
                else
                {
                    var error = CreateTriPolyFromVertices(shell, botV1, topV1, botV2, out polyEdgeCreated, out polyEdgeT2B, out polyEdgeB2T);
                    if (error == null) { break; }
                    edgesCreatedAcrossLoop.Add(polyEdgeCreated);
                    edgesCreatedAcrossLoop.Add(polyEdgeT2B);
                    verticesOnBottom.RemoveLast();
                    if (useNormals) { optNormalsOnBot.RemoveLast(); }
                }

                makeTrisLastLeftSmaller = !makeTrisLastLeftSmaller;


            }
            allEdges.Add(polyEdgeCreated);
            allEdges.Add(polyEdgeT2B);
            allEdges.Add(polyEdgeB2T);

            var normal1 = polyEdgeCreated.PolyFace.GetNormal();

        } // end of While

        // The triangles are built independently with duplicate edges on shared sides. Sewing by
        // topology glues the coincident pairs afterwards.
        SewWithTopologyOnly(allEdges, Tolerance, false, false, 0.0, out bool topologyChanged, out int numSewn);
    }

    public IwPolyFace CreateTriPolyFromVertices(IwPolyShell shell,
                                 IwPolyVertex vert1,
                                 IwPolyVertex vert2,
                                 IwPolyVertex vert3,
                                 out IwPolyEdge edgeFromV1ToV2,
                                 out IwPolyEdge edgeFromV2ToV3,
                                 out IwPolyEdge edgeFromV3ToV1)

    {
        // A triangle is a quad whose fourth vertex repeats the first. The zero-length closing side
        // is dropped, so the quad's top edge becomes the V3→V1 edge. The left edge is always null
        // and is discarded.
        var polyFace = CreateQuadPolyFromVertices(shell, vert1, vert2, vert3, vert1,
            out edgeFromV1ToV2,
            out edgeFromV2ToV3,
            out edgeFromV3ToV1,
            out _);
        return polyFace;
    }
    /**************************************************************************
     * This function creates a quad polygon face using four vertices of poly edge
     * The vertices must be specified in counter clockwise direction.
     * The caller of this function is responsible to check the specified vertices
     * and their normals to determine if the specified vertices are in the counter
     * clockwise direction
     **************************************************************************/
    public IwPolyFace CreateQuadPolyFromVertices(IwPolyShell shell,
                       IwPolyVertex lowerLeftVert,
                       IwPolyVertex lowerRightVert,
                       IwPolyVertex upperRightVert,
                       IwPolyVertex upperLeftVert,
                       out IwPolyEdge bottomEdge,
                       out IwPolyEdge rightEdge,
                       out IwPolyEdge topEdge,
                       out IwPolyEdge leftEdge)
    {
        bottomEdge = rightEdge = leftEdge = topEdge = null;
        int size = 4;
        double tolerance = Tolerance;

        // Each side shorter than the sum of its endpoint tolerances counts as degenerate. For
        // example, if one side collapses, size drops from 4 to 3 and a triangle is still built. If
        // two sides collapse, the method returns null.
        if (lowerLeftVert.Point.DistanceBetween(lowerRightVert.Point) < lowerLeftVert.Tolerance + lowerRightVert.Tolerance)
        {
            --size;
        }

        if (lowerRightVert.Point.DistanceBetween(upperRightVert.Point) < lowerRightVert.Tolerance + upperRightVert.Tolerance)
        {
            --size;
        }

        if (upperRightVert.Point.DistanceBetween(upperLeftVert.Point) < upperRightVert.Tolerance + upperLeftVert.Tolerance)
        {
            --size;
        }

        if (upperLeftVert.Point.DistanceBetween(lowerLeftVert.Point) < upperLeftVert.Tolerance + lowerLeftVert.Tolerance)
        {
            --size;
        }

        if (size < 3)
        {
            return null;
        }

        var polyFace = new IwPolyFace(tolerance, this, null, shell);
        polyFace.StartEdgeLoop(out var polyLoop);

        // The first vertex's position seeds the normal accumulator that AddEdge refines.
        // FinishEdgeLoop then uses the result.
        var polyNormal = lowerLeftVert.Point;
        IwPolyVertex lastV2 = null;

        // The strict ">" here is the complement of "<" above, so a side exactly at the tolerance
        // sum is counted as valid, yet it gets no edge. The later EdgeList check catches a loop
        // that ends up with fewer than three edges.
        if (lowerLeftVert.Point.DistanceBetween(lowerRightVert.Point) > lowerLeftVert.Tolerance + lowerRightVert.Tolerance)
        {
            // completes the polyedge
            polyLoop.AddEdge(tolerance, lowerLeftVert.Point, lowerRightVert.Point, lowerLeftVert, lowerRightVert, this, out bottomEdge, ref polyNormal, lastV2, out lastV2);
        }

        if (lowerRightVert.Point.DistanceBetween(upperRightVert.Point) > lowerRightVert.Tolerance + upperRightVert.Tolerance)
        {
            // completes the polyedge
            polyLoop.AddEdge(tolerance, lowerRightVert.Point, upperRightVert.Point, lowerRightVert, upperRightVert, this, out rightEdge, ref polyNormal, lastV2, out lastV2);
        }

        if (upperRightVert.Point.DistanceBetween(upperLeftVert.Point) > upperRightVert.Tolerance + upperLeftVert.Tolerance)
        {
            // completes the polyedge
            polyLoop.AddEdge(tolerance, upperRightVert.Point, upperLeftVert.Point, upperRightVert, upperLeftVert, this, out topEdge, ref polyNormal, lastV2, out lastV2);
        }

        if (upperLeftVert.Point.DistanceBetween(lowerLeftVert.Point) > upperLeftVert.Tolerance + lowerLeftVert.Tolerance)
        {
            // completes the polyedge
            polyLoop.AddEdge(tolerance, upperLeftVert.Point, lowerLeftVert.Point, upperLeftVert, lowerLeftVert, this, out leftEdge, ref polyNormal, lastV2, out lastV2);
        }

        if (polyLoop.EdgeList.Count < 3)
        {
            IwAssert.Fails();
            polyFace.Dispose();
            return null;
        }

        polyLoop.FinishEdgeLoop(this, polyNormal);

        return polyFace;
    }

    public void CreateNGonFromVertices(IwPolyShell shell, List<IwPolyVertex> pVerts, out List<IwPolyEdge> rEdges)
    {
      List<IwPolyEdge> edges = new List<IwPolyEdge>();

      double tolerance = Tolerance;

      IwPolyFace polyFace = new IwPolyFace(tolerance, this, null, shell);
      IwPolyLoop polyLoop1;
      polyFace.StartEdgeLoop(out polyLoop1);

      // As in the quad builder, edges between coincident neighbours are skipped. rEdges still gets
      // one entry per vertex, with null where no edge was made, so entry i matches side i→i+1 and
      // the last entry is the closing side.
      IwVector3d polyNormal = pVerts[0].Point;
      IwPolyVertex lastVert = null;
      for (int i = 0; i < pVerts.Count; ++i)
      {
        IwPolyEdge polyEdge = null;
        if (i < pVerts.Count - 1)
        {
          IwVector3d startPosition = pVerts[i].Point;
          IwVector3d endPosition = pVerts[i + 1].Point;
          if (startPosition.DistanceBetween(endPosition) > pVerts[i].Tolerance + pVerts[i + 1].Tolerance)
          {
            // completes the polyedge
            polyLoop1.AddEdge(tolerance, pVerts[i].Point, pVerts[i + 1].Point, pVerts[i], pVerts[i + 1], this, out polyEdge, ref polyNormal, lastVert, out lastVert);
          }
        }
        else
        {
          IwVector3d startPosition = pVerts[i].Point;
          IwVector3d endPosition = pVerts[0].Point;
          if (startPosition.DistanceBetween(endPosition) > pVerts[i].Tolerance + pVerts[0].Tolerance)
          {
            // completes the polyedge
            polyLoop1.AddEdge(tolerance, pVerts[i].Point, pVerts[0].Point, pVerts[i], pVerts[0], this, out polyEdge, ref polyNormal, lastVert, out lastVert);
          }
        }
        edges.Add(polyEdge);
      }
      rEdges = edges;

      // A degenerate polygon is disposed, but rEdges has already been returned and may hold edges
      // of the disposed face.
      if (polyLoop1.EdgeList.Count < 3)
      {
        IwAssert.Fails();
        polyFace.Dispose();
        return;
      }

      polyLoop1.FinishEdgeLoop(this, polyNormal);
    }

    /**************************************************************************
    * This function performs a simple glue operation between pNextEdge1 and 
    * pNextEdge2.
    * If pNextEdge doesn't have a radial - that is pNextEdge is a wire polyEdge -
    * then this operation links up the two polyedges into a manifold polyedge.
    * If pNextEdge1 has a radial (that is if pNextEdge1 is a Lamina polyEdge), 
    * then this operation links up the two polyEdges into a non-manifold polyedge.
    * This function assumes that both polyedges are on the same starting vertex.
    **************************************************************************/
    public void GlueSimple(IwPolyEdge pEdge1, IwPolyEdge pEdge2)
    {
      // This splices two circular radial rings into one. Take pEdge1's ring A→X→A and pEdge2's
      // ring B→Y→B. The result is A→B→Y→X→A. Both edges must already have non-null radial links,
      // even if they only point to themselves, because temp1 and temp2 are dereferenced.
      var temp1 = pEdge1.m_pNextRadialE;
      var temp2 = pEdge2.m_pLastRadialE;

      pEdge1.m_pNextRadialE = pEdge2;
      pEdge2.m_pLastRadialE = pEdge1;

      temp2.m_pNextRadialE = temp1;
      temp1.m_pLastRadialE = temp2;
    }

    /**************************************************************************
    * rpPolyFace is an out variable
    **************************************************************************/
    public void CreateRectangle(double dTolerance,
                                 IwVector3d sBL,
                                 IwVector3d sBR,
                                 IwVector3d sTL,
                                 IwVector3d sTR,
                                 IwPolyEdge pBL,
                                 IwPolyEdge pBR,
                                 IwPolyEdge pTL,
                                 IwPolyEdge pTR,
                                 IwVector3d polyNormal,
                                 IwPolygonGrid2D edgeVertexGrid, 
                                 IwPolyShell polyShellOfFace,
                                 out IwPolyFace rpPolyFace)
    {
      IwPolyFace polyFace = new IwPolyFace(dTolerance, this, null, polyShellOfFace);

        var polyBrep = polyFace.PolyBrep;

        polyFace.StartEdgeLoop(out var polyLoop);

        IwPolyVertex Vert1 = null;
        IwPolyVertex Vert2 = null;
        IwPolyVertex Vert3 = null;
        IwPolyVertex Vert4 = null;

        if (pBL != null)
        {
          Vert1 = pBL.StartVertex;
        }

        if (pBR != null)
        {
          Vert2 = pBR.StartVertex;
        }

        if (pTL != null)
        {
          Vert3 = pTL.StartVertex;
        }

        if (pTR != null)
        {
          Vert4 = pTR.StartVertex;
        }

        IwVector3d optionalNormal = new IwVector3d();
      IwPolyVertex lastV2 = null;
      IwPolyEdge polyEdge;
      polyLoop.AddEdge(dTolerance, sBL, sBR, Vert1, Vert2, polyBrep, out polyEdge, ref optionalNormal, lastV2, out lastV2);

      // If the neighbouring rectangle's edge runs the opposite way over the same corner, the new
      // edge is glued to it as a radial rather than given a fresh vertex.
      if (pBR != null && pBR.EndVertex == polyEdge.StartVertex)
      {
        // if the other surface has an edge with a common bottom then use that vertex
        // for our next edge too - this allows us to use gluesimple to create edges
        // from the start edge with 2 other radials - as a lamina
        // as an advantage, there is no need to delete the extra vertex
        Vert1 = polyEdge.EndVertex;
        polyBrep.GlueSimple(polyEdge, pBR);
      }

      // When no neighbour supplied this corner, the newly made vertex is registered in the grid so
      // later rectangles can find and share it.
      if(Vert1 == null && edgeVertexGrid !=null)
      {
        Vert1 = polyEdge.StartVertex;
        IwExtent2d extent = new IwExtent2d(new IwVector2d(Vert1.Point));
        edgeVertexGrid.AddEdgeAsStartVertex(polyEdge,
                                            extent);

      }

      polyLoop.AddEdge(dTolerance, sBR, sTR, Vert2, Vert4, polyBrep, out polyEdge, ref optionalNormal, lastV2, out lastV2);

      if (pTR != null && pTR.EndVertex == polyEdge.StartVertex)
      {
        Vert2 = polyEdge.EndVertex;
        polyBrep.GlueSimple(pTR, polyEdge);
      }

      if (Vert2 == null && edgeVertexGrid != null)
      {
        Vert2 = polyEdge.StartVertex;
        IwExtent2d extent = new IwExtent2d(new IwVector2d(Vert2.Point));

        edgeVertexGrid.AddEdgeAsStartVertex(polyEdge, extent);
      }

      polyLoop.AddEdge(dTolerance, sTR, sTL, Vert4, Vert3, polyBrep, out polyEdge, ref optionalNormal, lastV2, out lastV2);

      if (pTL != null && pTL.EndVertex == polyEdge.StartVertex)
      {
        Vert4 = polyEdge.EndVertex;
        polyBrep.GlueSimple(pTL, polyEdge);
      }

      if (Vert4 == null && edgeVertexGrid != null)
      {
        Vert4 = polyEdge.StartVertex;
        IwExtent2d extent = new IwExtent2d(new IwVector2d(Vert4.Point));

        edgeVertexGrid.AddEdgeAsStartVertex(polyEdge, extent);
      }

      polyLoop.AddEdge(dTolerance, sTL, sBL, Vert3, Vert1, polyBrep, out polyEdge, ref optionalNormal, lastV2, out lastV2);

      if (pBL != null && pBL.EndVertex == polyEdge.StartVertex)
      {
        Vert3 = polyEdge.EndVertex;
        polyBrep.GlueSimple(pBL, polyEdge);
      }

      if (Vert3 == null && edgeVertexGrid != null)
      {
        Vert3 = polyEdge.StartVertex;
        IwExtent2d extent = new IwExtent2d(new IwVector2d(Vert3.Point));

        edgeVertexGrid.AddEdgeAsStartVertex(polyEdge, extent);
      }

      // completes the loop
      polyLoop.FinishEdgeLoop(polyBrep, optionalNormal);

      rpPolyFace = polyFace;
      // The caller's normal overwrites the one the loop accumulated. optionalNormal only steers
      // FinishEdgeLoop.
      polyFace.m_vNormal = polyNormal;
    }

    /**************************************************************************
    * this is not thread safe (vertex points not signalled) because faces will have topology only written to.
    * rpPolyFace and rpNewEdges are out variables
    **************************************************************************/
    public void CreateRectangle(double dTolerance,
                                 IwVector3d sBL,
                                 IwVector3d sBR,
                                 IwVector3d sTL,
                                 IwVector3d sTR,
                                 IwPolyVertex pBL,
                                 IwPolyVertex pBR,
                                 IwPolyVertex pTL,
                                 IwPolyVertex pTR,
                                 IwVector3d polyNormal,
                                 bool makeTriangles,
                                 out IwPolyFace rpPolyFace,
                                 List<IwPolyEdge> pOptEdges,
                                 IwTree<IwPolyVertex> pOptVertTree)
    {
      if (pOptEdges != null)
      {
        pOptEdges.Clear();
      }

      IwPolyFace polyFace = new IwPolyFace(dTolerance, this, null, null);

      var polyBrep = polyFace.PolyBrep;

      polyFace.StartEdgeLoop(out var polyLoop);

      IwVector3d optionalNormal = new IwVector3d();
      IwPolyVertex lastV2 = null;

      IwPolyEdge polyEdge;
      polyLoop.AddEdge(dTolerance, sBL, sBR, pBL, pBR, polyBrep, out polyEdge, ref optionalNormal, lastV2, out lastV2);

      // The first time a corner vertex is created, it goes into the spatial tree so that
      // neighbouring rectangles reuse it rather than duplicating it.
      if (pBL == null && pOptVertTree != null)
      {
        pBL = polyEdge.StartVertex;
        // we need to use the same point for extent creation, hence direct access here as first guy is owner.
        var from = pBL.Point;
        var to = pBL.Point;
        var extent = new IwExtent3d(from, to, false, 0.0);
        pOptVertTree.AddToSpatialTree(extent, pBL);
        
      }

      pOptEdges?.Add(polyEdge);

      polyLoop.AddEdge(dTolerance, sBR, sTR, pBR, pTR, polyBrep, out polyEdge, ref optionalNormal, lastV2, out lastV2);

      if (pBR == null && pOptVertTree != null)
      {
        pBR = polyEdge.StartVertex;
        var from = pBR.Point;
        var to = pBR.Point;
        var extent = new IwExtent3d(from, to);
        pOptVertTree.AddToSpatialTree(extent, pBR);
      }

      pOptEdges?.Add(polyEdge);

      IwPolyEdge tri1BL2TRPolyEdge = null;
      IwPolyEdge tri2BL2TRPolyEdge = null;

      // With makeTriangles, the first loop closes as BL-BR-TR. A second face starts on the
      // reversed diagonal BL→TR, and the TR→TL and TL→BL edges below complete it instead of a
      // quad.
      if (makeTriangles)
      {
        // tri1 the bottom triangle
        // senses of edges
        // bottom BL->BR
        // right BR->TR
        // diag TR -> BL
        polyLoop.AddEdge(dTolerance, sTR, sBL, pTR, pBL, polyBrep, out tri1BL2TRPolyEdge, ref optionalNormal, lastV2, out lastV2);

        pOptEdges?.Add(tri1BL2TRPolyEdge);

        // completes the loop
        polyLoop.FinishEdgeLoop(polyBrep, optionalNormal); // finish the created loop
        polyFace.m_vNormal = polyNormal;

        // tri2 the top triangle
        // senses of edges
        // diag BL->TR
        // top TR->TL
        // left TL -> BL

        polyFace = new IwPolyFace(dTolerance, this, null, null);
        polyFace.StartEdgeLoop(out polyLoop);

        lastV2 = null;
        polyLoop.AddEdge(dTolerance, sBL, sTR, pBL, pTR, polyBrep, out tri2BL2TRPolyEdge, ref optionalNormal, lastV2, out lastV2);
      }

      // create the rectangle
      polyLoop.AddEdge(dTolerance, sTR, sTL, pTR, pTL, polyBrep, out polyEdge, ref optionalNormal, lastV2, out lastV2);

      if (pTR == null && pOptVertTree != null)
      {
        pTR = polyEdge.StartVertex;
        var from = pTR.Point;
        var to = pTR.Point;
        var extent = new IwExtent3d(from, to);
        pOptVertTree.AddToSpatialTree(extent, pTR);
      }

      pOptEdges?.Add(polyEdge);

      polyLoop.AddEdge(dTolerance, sTL, sBL, pTL, pBL, polyBrep, out polyEdge, ref optionalNormal, lastV2, out lastV2);

      if (pTL == null && pOptVertTree != null)
      {
        pTL = polyEdge.StartVertex;
        var from = pTL.Point;
        var to = pTL.Point;
        var extent = new IwExtent3d(from, to);
        pOptVertTree.AddToSpatialTree(extent, pTL);
      }

      pOptEdges?.Add(polyEdge);

      // completes the loop
      polyLoop.FinishEdgeLoop(polyBrep, optionalNormal);

      rpPolyFace = polyFace;
      polyFace.m_vNormal = polyNormal;

      // do the glue,  the other edges will glue themselves in the next loop iteration
      if (tri1BL2TRPolyEdge != null)
      {
        polyBrep.GlueSimple(tri1BL2TRPolyEdge, tri2BL2TRPolyEdge);
      }
    }

    public void CreateTriStripFaces(List<IwVector3d> rTriStripPnts, IwPolyShell pOptShell, List<IwPolyFace> pOptNewFaces)
    {
      int numPnts = rTriStripPnts.Count;
      IwAssert.IsTrue(numPnts >= 3);

      IwPolyShell currentShell = pOptShell;
      double currentTolerance = Tolerance;
      IwOrientationType lastDirsAreReversed = IwOrientationType.SameOrientation;

      IwPolyEdge previousPolyEdge = null;
      IwVector3d triNormal = new IwVector3d();

      for (int triangle = 0; triangle < (numPnts - 2); ++triangle)
      {
        IwPolyFace polyFace = new IwPolyFace(currentTolerance, this, null, currentShell);
        if (currentShell == null)
        {
          currentShell = polyFace.PolyShell;
          IwAssert.NotNull(currentShell);
        }

        polyFace.StartEdgeLoop(out var polyLoop);

        int i1;
        int i2;

        // Every second triangle swaps its last two indices, so all triangles in the strip share
        // one winding direction.
        if (lastDirsAreReversed == IwOrientationType.SameOrientation)
        {
          i1 = triangle + 1;
          i2 = triangle + 2;
          lastDirsAreReversed = IwOrientationType.OppositeOrientation;
        }
        else
        {
          i1 = triangle + 2;
          i2 = triangle + 1;
          lastDirsAreReversed = IwOrientationType.SameOrientation;
        }

        IwVector3d optionalNormal = new IwVector3d();
        IwPolyVertex lastV2 = null;

        IwPolyEdge iw1v2PolyEdge = null;
        polyLoop.AddEdge(currentTolerance, rTriStripPnts[triangle], rTriStripPnts[i1], null, null, this, out iw1v2PolyEdge, ref optionalNormal, lastV2, out lastV2);

        IwPolyEdge iv2v3PolyEdge = null;
        polyLoop.AddEdge(currentTolerance, rTriStripPnts[i1], rTriStripPnts[i2], null, null, this, out iv2v3PolyEdge, ref optionalNormal, lastV2, out lastV2);

        IwPolyEdge iv3ToIw1PolyEdge = null;
        polyLoop.AddEdge(currentTolerance, rTriStripPnts[i2], rTriStripPnts[triangle], null, null, this, out iv3ToIw1PolyEdge, ref optionalNormal, lastV2, out lastV2);

        polyLoop.FinishEdgeLoop(this, optionalNormal);

        polyFace.GetNormal(false, false, out triNormal);

        // In a strip, triangle k shares side k+1/k+2 with the previous one. With the alternating
        // winding, that side is the first edge on even steps and the closing edge on odd steps,
        // and it runs opposite to the previous middle edge.
        if (previousPolyEdge != null)
        {
          if (triangle % 2 == 0)
          {
            GlueEdges(iw1v2PolyEdge, previousPolyEdge, IwOrientationType.OppositeOrientation, null, null);
          }
          else
          {
            GlueEdges(iv3ToIw1PolyEdge, previousPolyEdge, IwOrientationType.OppositeOrientation, null, null);
          }
        }

        previousPolyEdge = iv2v3PolyEdge;
        pOptNewFaces?.Add(polyFace);
      }
    }

    /// <summary>
    /// Separate shells that are not G1 connected. 
    /// The same regions with the same graphics may be used to describe multiple shells (different bodies)
    /// right now there's no speedy way of knowing which shells belong together only using
    /// *EnumerateShells* functions, so I'm resorting to some graph theory here.
    /// This split is needed for example to keep the code clean of assumptions that bodies must have only closed volume regions
    /// </summary>
    public void SeparateShells()
    {
      // Faces are grouped by edge adjacency into connected components. Each component is sorted by
      // its original face index so the output order stays stable from call to call.
      List<List<IwPolyFace>> GetShells(List<IwPolyFace> faces)
      {
        var g = new Obtevia.Graph.UndirectedGraph<(IwPolyFace, int), object>();
        var idx = new Dictionary<IwPolyFace, int>();

        for (var i = 0; i < faces.Count; i++)
        {
          idx.Add(faces[i], g.AddVertex((faces[i], i)).Value);
        }

        foreach (var face in faces)
        {
          foreach (var adjacent in face.EnumerateAdjacentFacesWithEdges())
          {
            var a = adjacent.Item1;
            g.AddEdge(idx[face], idx[a], 1, null);
          }
        }

        var connected = new List<List<IwPolyFace>>();
        foreach (var components in g.GetConnectivityComponentsVertices())
        {
          //N. Now sort for the purpose of keeping order over many calls
          components.Sort((v1, v2) => {
            var (_, attribute) = v1.Attribute;
            return attribute.CompareTo(v2.Attribute.Item2);
          });

          var faceComponents = new List<IwPolyFace>(components.Count);
          faceComponents.AddRange(components.Select(v => v.Attribute.Item1));
          connected.Add(faceComponents);
        }

        return connected;
      }

      foreach (var region in EnumerateRegions()) //maybe can be problematic regions for several bodies, need further check
      {
        var allFaces = new List<IwPolyFace>(region.EnumerateShells().Sum(s => s.FaceList.Count));
        allFaces.AddRange(region.EnumerateShells().SelectMany(s => s.EnumerateFaces()));
        
       
        var shells = GetShells(allFaces);
        // A region is re-split only when the component count differs from its shell count. An
        // empty region is left alone.
        if ( shells.Count != region.ShellList.Count && shells.Count != 0 )
        {
          var currentShells = new List<IwPolyShell>(region.ShellList.Count);
          currentShells.AddRange(region.ShellList);

          foreach (var components in shells)
          {
            var shell = new IwPolyShell(region);

            foreach (var face in components)
            {
              //We remove manually, because when removing the shell it will remove the faces
              //but then adding will remove it again, so we just keep it simple and carefull.
              face.List.Remove(face);
              shell.FaceList.PostInsert(face);
            }
          }
          // The old shells are unlinked only after all faces have moved, so they are removed while
          // empty.
          currentShells.ForEach(s => { s.List.Remove(s); });
        }


      }
    }

    /// <summary>
    /// Wires may be useful also on laminas, for fillets and other purposes
    /// </summary>
    public void CreateWireEdgesOnLaminas()
    {
      foreach (var edge in GetEdges())
      {
        // Only lamina edges that have no partner yet get a wire, so running this twice does not
        // add duplicates.
        if(edge.IsLamina() && edge.Radial == null)
        {
          CreateWireEdgeOnLamina(edge, out var wire);
        }
      }
    }

    /// <summary>
    /// Remove wire edges from brep that are not part of laminas.
    /// This is used as clean-up for operations in Brep, since wires that are not part of laminas
    /// do not carry any meaning. Anyway this could be only a temporary/interim requirement for v1.0
    /// </summary>
    public void CleanupWires()
    {
      List<IwPolyVertex> orphanedWireVertices = new List<IwPolyVertex>();
      foreach (var wire in GetWireEdges())
      {
        // Wires that are alone or paired only with another wire are deleted. Their start vertices
        // are collected first and freed only if nothing else still uses them.
        if (wire.Radial == null || wire.Radial.IsWire())
        {
          orphanedWireVertices.Add(wire.StartVertex);
          DeleteWireEdge(wire);
        }
      }

      foreach (var orphanedWireVertex in orphanedWireVertices)
      {
        if (orphanedWireVertex.IsStandaloneVertex())
        {
          DeleteStandalonePolyVertex(orphanedWireVertex);
        }
      }
    }

    /// <summary>
    /// Simply check if brep contains some wire (==boundary, free) edge
    /// N.B. It's also possible that the startVertex is orphan so we need to check here all preconditions
    /// to be part of a free edge. This happens for instance if we remove a seam edge, but not its loops
    /// In that case the vertex is kept alive in the Hashtable as standalone edge, since is not removed
    /// automatically when removing the edge. That, for now, needs to be done manually, be careful!
    /// </summary>
    public bool HaveWireEdges()
    {
      foreach (var wire in GetWireEdges())
      {
        if (wire.IsWire())
        {
          if (wire.Radial == null || wire.Radial.IsWire())
          {
            return true;
          }
        }
      }
      return false;
    }


    private static double my_get_max_distance_to_faces(IwPolyVertex pVert, List<IwPolyFace> rFaces)
    {
      double maxDeviation = 0.0;
      for (int i = 0; i < rFaces.Count; ++i)
      {
        IwPolyFace face = rFaces[i];
        double deviation = pVert.GetFaceDeviation(face);
        if (deviation > maxDeviation)
        {
          maxDeviation = deviation;
        }
      }
      return maxDeviation;
    }

    /// <summary>
    /// Uses two edges that describe adjacent loops in the same face to combine the fan of edges (across the surviving vertex) from the first vertex with the fan from the second face, discarding the second vertex
    /// In order to not get the surviving vertex changed, preprocess the list E.g. iApplyPolyFunctionToAllPolys
    /// </summary>
    /// <param name="pSurvivingVertexEdge"></param>
    /// <param name="pVertexToDeleteEdge"></param>
    public void CombineCoincidentVerticesInFace(IwPolyEdge pSurvivingVertexEdge, IwPolyEdge pVertexToDeleteEdge)
    {
      var pSurvivingPolyLoop = pSurvivingVertexEdge.PolyLoop;
      var pSurvivingPolyFace = pSurvivingPolyLoop.PolyFace;

      var pPolyLoop = pVertexToDeleteEdge.PolyLoop;
      var pPolyFace2 = pPolyLoop.PolyFace;

      // Both edges must lie in the same face. Combining vertices across faces would leave loops
      // that belong to two faces, so the method throws on mismatched input.
      if (pSurvivingPolyFace != pPolyFace2)
      {
        IwAssert.Throw(IwThrowExceptions.InvalidData);
      }

      //2. Glue cross edges to change topology and store their G1 normals (swapped!) on the edge that comes after this in the loop (e.g. E4->E6 and E5->E2). (if no fan on one vertex, use cross edge normal switched).
      //Conceptually this is short cutting edges that go around the vertex to reconnect different edges around each vertex.
      var pSurvivingEdgeTemp = pSurvivingVertexEdge.CWPolyEdge;
      var pPolyEdgeTemp = pVertexToDeleteEdge.CWPolyEdge;

      pSurvivingVertexEdge.CWPolyEdge = pPolyEdgeTemp;
      pPolyEdgeTemp.CCWPolyEdge = pSurvivingVertexEdge;


      pVertexToDeleteEdge.CWPolyEdge = pSurvivingEdgeTemp;
      pSurvivingEdgeTemp.CCWPolyEdge = pVertexToDeleteEdge;

      //3. Replace the edge pointers from E3, E7, E8 in the vertex holding E1 to be pointing to the rest of the fan going around E1.E.Start.
      //Conceptually this is when the surviving edges around start somehow find the other fan around the duplicate vertex,
      // changing the topology.The order matters.
      var v2 = pVertexToDeleteEdge.StartVertex;

      foreach (var polyEdge in v2.GetStartingPolyEdges())
      {
        v2.RemovePolyEdge(polyEdge);
        pSurvivingVertexEdge.StartVertex.AddPolyEdge(polyEdge);
      }
      v2.Dispose();

      // When both edges come from the same loop, the cross swap has split it in two. The part
      // starting at the deleted vertex's edge gets a new loop, and the survivor's loop is rebuilt
      // from its own edge.
      if (pSurvivingPolyLoop == pPolyLoop) // only one loop on this 
      {
        // we have problems when the edges are on the same loop
        var pNewPolyLoop = new IwPolyLoop(pSurvivingPolyFace);
        pNewPolyLoop.EdgeList.UpdateList(pVertexToDeleteEdge);
        pSurvivingPolyLoop.EdgeList.UpdateList(pSurvivingVertexEdge);
      }
      else
      {
        //4-5 Remove E2 from the face's loop and update the surviving edge to bring the loop up to date with its changes.
        pSurvivingPolyLoop.EdgeList.UpdateList(pSurvivingVertexEdge);
        pPolyLoop.EdgeList.ResetList();
        pPolyLoop.Dispose();
      }
    }

    public void DeleteNonManifoldPolyFaces(IEnumerable polyFaces)
    {
      // First delete the kids
      foreach (IwPolyFace polyFace in polyFaces)
      {
        DeletePolyFace(polyFace, false, true, true);
      }
    }

    public void DeletePolyFaces(IEnumerable polyFaces, bool leaveWireEdges = false, bool deleteWiresOnLaminas = true, bool deleteStandaloneVertices = true)
    {
      // First delete the kids
      foreach (IwPolyFace polyFace in polyFaces)
      {
        DeletePolyFace(polyFace, leaveWireEdges, deleteWiresOnLaminas, deleteStandaloneVertices);
      }
    }
  }
}
