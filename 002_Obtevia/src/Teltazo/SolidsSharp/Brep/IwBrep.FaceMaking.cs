//  Description: A 3D boundary representation model. This file
//  contains implementation for creation and insertion methods.

#if !POLYGON_ONLY
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Performance;
using Teltazo.SolidsSharp.Polygon;
using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Brep
{
  public partial class IwBrep
  {
    //---
    // Kernel only below here
    //---
    /// <inheritdoc cref="MakeFaceFromLoopOnFace(IwFace, IwLoop, out IwFace)"/>
    public void
      MakeFaceFromLoopOnFace( IwFace pFace, IwLoop pLoopToMove, out IwFace rpNewFace )
    {
      List<IwLoop> aLoops = new List<IwLoop>();
      pFace.GetLoops( aLoops );
      if (pLoopToMove == aLoops[ 0 ])
      {
        IwAssert.Fails();
      }

      IwFace pNewFace = null;
      IwFaceuse pFU;
      IwFaceuse pNewFU = null;
      IwFaceuse pNewFUMate = null;

      pNewFace = new IwFace();
      IwAssert.NotNull( pNewFace );

      IwSurface pSurface = pFace.Surface;
      if (!MakeComposites)
      {
        IwSurface pNewSurface;
        pSurface.CopyAndAddAnalytics( out pNewSurface );
        pNewFace.m_pSurface = pNewSurface;
        pNewSurface.OwningFace = pNewFace;
      }
      else
      {
        pNewFace.m_pSurface = pSurface;
      }
      pNewFace.Tolerance = Tolerance;
      pNewFace.m_vUVDomain = pFace.UVDomain;

      IwLoop pLoop;
      IwLoopuse pLU, pNewLU, pNewLUMate;

      pNewFU = new IwFaceuse();
      IwAssert.NotNull( pNewFU );
      pNewFUMate = new IwFaceuse();
      IwAssert.NotNull( pNewFUMate );

      pNewFace.m_pFU = pNewFU;
      pNewFU.m_pF = pNewFace;
      pNewFUMate.m_pF = pNewFace;
      pNewFU.m_pFUMate = pNewFUMate;
      pNewFUMate.m_pFUMate = pNewFU;
      pNewFU.m_eOrientation = IwOrientationType.SameOrientation;
      pNewFUMate.m_eOrientation = IwOrientationType.OppositeOrientation;

      pFU = pFace.UpwardFaceuse;
      IwFaceuse pMateIwFaceuse = pFU.OtherFaceuse;

      pFU.Shell.PostInsert( pNewFU );
      pMateIwFaceuse.Shell.PostInsert( pNewFUMate );

      this.AddToFaceListHead( pNewFace );

      pFace.RemoveLoop( pLoopToMove );

      pLoop = pLoopToMove;
      pLoopToMove.GetLoopuses( out pLU, out pNewLU );

      pLoop.m_pLU = pLU;
      pLU.m_pL = pLoop;
      pNewLU.m_pL = pLoop;
      pLU.m_pLUMate = pNewLU;
      pNewLU.m_pLUMate = pLU;

      pNewFU.LoopuseList.PostInsert( pLU );
      pNewFUMate.LoopuseList.PostInsert( pNewLU );

      pLU.m_eLoopOrientation = IwOrientationType.SameOrientation;
      pNewLU.m_eLoopOrientation = IwOrientationType.SameOrientation;

      for (int i = 1; i < aLoops.Count; i++)
      {
        IwLoop pTestLoop = aLoops[ i ];
        if (pTestLoop != pLoop)
        {
          IwVector3d startPoint = new IwVector3d();
          double tolerance;

          List<IwEdge> aEdges = new List<IwEdge>();
          pTestLoop.GetEdges( aEdges );
          if (aEdges.Count == 0)
          {
            List<IwVertex> aVertices = new List<IwVertex>();
            pTestLoop.GetVertices( aVertices );
            if (aVertices.Count == 0)
            {
              IwAssert.Fails();
            }
            startPoint = aVertices[ 0 ].Point;
            tolerance = aVertices[ 0 ].Tolerance;
          }
          else
          {
            IwEdge pEdge;
            pEdge = aEdges[ 0 ];
            IwExtent1d eInterval = pEdge.Interval;
            pEdge.Curve.EvaluatePoint( eInterval.Evaluate( 0.34567 ), out startPoint );
            tolerance = pEdge.Tolerance;
          }

          IwPointClass pointClass = new IwPointClass();

          try
          {
            pNewFace.Point3DClassify( startPoint, tolerance, false, ref pointClass );
          }
          catch
          {
            try
            {
              pNewFace.Point3DClassify( startPoint, tolerance * 100.0, false, ref pointClass );
            }
            catch
            {
              pointClass.PointClass = IwPointClassType.Unknown;
            }
          }

          if (pointClass.PointClass == IwPointClassType.Face)
          {
            using IwAObject.EditScoper scFromEdit = new IwAObject.EditScoper( pFace, false );
            using IwAObject.EditScoper scToEdit = new IwAObject.EditScoper( pNewFace, false );

            pFace.RemoveLoop( pTestLoop );
            pNewFace.InsertLoop( pTestLoop, false );
          }
        }
      }

      rpNewFace = pNewFace;
    }

    /// <inheritdoc cref="MakeFaceFromPolyFace(IwPolyFace, out IwFace)"/>
    public void
      MakeFaceFromPolyFace( IwPolyFace pPolyFace, out IwFace rpBFace )
    {
      List<IwPolyLoop> aPolyLoops = new List<IwPolyLoop>();
      List<IwPolyEdge> aPolyEdges = new List<IwPolyEdge>();
      List<IwCurve> aCurves = new List<IwCurve>();
      List<int> aCount = new List<int>();

      //  Compose curves from forward PolyEdges.
      pPolyFace.GetPolyLoops( aPolyLoops );
      for (int iLoop = 0; iLoop < aPolyLoops.Count; ++iLoop)
      {
        aPolyLoops[ iLoop ].GetPolyEdges( aPolyEdges );
        IwVector3d prevEndPoint = new IwVector3d( 0, 0, 0 );
        for (int iEdge = 0; iEdge < aPolyEdges.Count; ++iEdge)
        {
          IwPolyEdge pEdge = aPolyEdges[ iEdge ];
          IwVector3d startPoint = pEdge.StartPoint;
          if (iEdge > 0 && startPoint.DistanceBetween( prevEndPoint ) > Tolerance / 1000)
            IwAssert.Fails();
          IwVector3d endPoint = pEdge.EndPoint;
          prevEndPoint = endPoint;
          IwPolyEdge pMateEdge = pEdge.Radial;
          if (pMateEdge != null && (pEdge == pMateEdge || pMateEdge.PolyFace != pEdge.PolyFace))
          {
            IwCurve pCurve;
            pCurve = IwCurve.CreateLineSegment( 3, true, startPoint, endPoint );
            IwAssert.NotNull( pCurve );
            aCurves.Add( pCurve );
          }
        }
      }

      CreatePlanarFaceWith3DCurves( InfiniteRegion, // containing region
        aCurves,      // curves
        Tolerance,     // face tolerance
        out rpBFace,   // new planar face
        false,         // Close curves
        true );        // Insert curves as loops on face

      return;
    }

    /// <inheritdoc cref="MakeFaceFromPolyFaceFast(IwPolyFace, out IwFace)"/>
    public void
      MakeFaceFromPolyFaceFast( IwPolyFace pPolyFace, out IwFace rpBFace )
    {
      rpBFace = null;

      List<IwPolyLoop> aPolyLoops = new List<IwPolyLoop>();
      List<IwPolyEdge> aPolyEdges = new List<IwPolyEdge>();
      List<IwCurve> aCurves = new List<IwCurve>();
      List<IwVector3d> aLoopVertices = new List<IwVector3d>();
      List<IwOrientationType> aEdgeOrientation = new List<IwOrientationType>();
      List<int> aCount = new List<int>();

      //  Compose curves from polyloops.
      pPolyFace.GetPolyLoops( aPolyLoops );

      // set up
      ArrayListUtils.SetSize( aCount, aPolyLoops.Count );
      for (int iLoop = 0; iLoop < aPolyLoops.Count; ++iLoop)
      {
        aPolyLoops[ iLoop ].GetPolyEdges( aPolyEdges );
        aCount[ iLoop ] = aPolyEdges.Count;

        for (int iEdge = 0; iEdge < aPolyEdges.Count; ++iEdge)
        {
          //  Create a curve.
          IwVector3d startPoint = aPolyEdges[ iEdge ].StartPoint;
          IwVector3d endPoint = aPolyEdges[ iEdge ].EndPoint;
          IwCurve pCurve;
          pCurve = IwCurve.CreateLineSegment( 3, true, startPoint, endPoint );
          IwAssert.NotNull( pCurve );
          aCurves.Add( pCurve );
          aEdgeOrientation.Add( IwOrientationType.SameOrientation );

          aLoopVertices.Add( startPoint );
        }
      }

      SetTolerance( 0.00001, false );

      IwPlane surface;
      double deviation;
      IwGeometryUtilities.CreatePlaneFromPoints( aLoopVertices, pPolyFace.GetNormal( true ), out deviation, out surface );
      MakeFaceWithCurves( InfiniteRegion,
        aCount,
        aCurves,
        null,
        aEdgeOrientation,
        aLoopVertices,
        surface,
        surface.NaturalUVDomain,
        IwOrientationType.SameOrientation,
        out _,
        out _,
        out rpBFace ); // the face
      rpBFace.Tolerance = Math.Max( deviation, rpBFace.Tolerance );

      return;
    }

    /// <inheritdoc cref="MakeFaceTopology(IwRegion, IwSurface, IwOrientationType, List{int}, List{IwEdgeuse}, List{IwVertex}, out IwRegion, out IwShell, out IwFace, bool, Func{IwSurface, IwSurface, bool})"/>
    public void 
      MakeFaceTopology(
        IwRegion pRegion,
        IwSurface pSurface,
        IwOrientationType eSurfaceOrientation,
        List<int> crEdgeLoops,
        List<IwEdgeuse> crEdgeuses,
        List<IwVertex> crLoopVertices,
        out IwRegion rpNewRegion,
        out IwShell rpNewShell, 
        out IwFace rpNewFace,
        bool doInfiniteRegionCheck = true,
        Func<IwSurface, IwSurface, bool> optCoincidenceCallback = null)
    {
      rpNewRegion = null;
      rpNewShell = null;
      rpNewFace = null;
      IwAssert.NotNull( pRegion );
      IwAssert.NotNull( pSurface );

      if (crEdgeuses.Count == 0)
        IwAssert.Throw( IwThrowExceptions.InvalidData );

      IwShell pIwShell = crEdgeuses[ 0 ].Shell;

      // Check that every edge loop is closed.
      int iStartEdgeCrv = 0;
      for (int iCheckLoop = 0; iCheckLoop < crEdgeLoops.Count; iCheckLoop++)
      {
        int checkCount = crEdgeLoops[ iCheckLoop ];
        IwAssert.IsTrue( checkCount > 0 );
        IwAssert.IsTrue( checkCount + iStartEdgeCrv <= crEdgeuses.Count );
        IwEdgeuse pPrevEU = crEdgeuses[ iStartEdgeCrv + checkCount - 1 ];
        for (int iEU = 0; iEU < checkCount; iEU++)
        {
          IwEdgeuse pEU = crEdgeuses[ iStartEdgeCrv++ ];
          IwEdgeuse pPrevMateEU = pPrevEU.Mate;
          if (pEU.Vertexuse.Vertex != pPrevMateEU.Vertexuse.Vertex)
          {
            IwAssert.Fails();
            return;
          }
          pPrevEU = pEU;
        }
      }

      IwFace pFace;
      IwFaceuse pFU;
      IwFaceuse pOppositeFU;
      pFace = new IwFace();
      IwAssert.NotNull( pFace );
      pFU = new IwFaceuse();
      IwAssert.NotNull( pFU );
      pOppositeFU = new IwFaceuse();
      IwAssert.NotNull( pOppositeFU );

      pFU.m_pF = pFace;
      pOppositeFU.m_pF = pFace;
      pFU.m_pFUMate = pOppositeFU;
      pOppositeFU.m_pFUMate = pFU;
      pFace.m_pSurface = pSurface;
      pSurface.OwningFace = pFace;
      // Start with natural domain
      pFace.m_vUVDomain = pSurface.NaturalUVDomain;
      pFU.m_eOrientation = eSurfaceOrientation;
      if (eSurfaceOrientation == IwOrientationType.SameOrientation)
      {
        // frontface is up
        pFace.m_pFU = pFU;
        pOppositeFU.m_eOrientation = IwOrientationType.OppositeOrientation;
      }
      else
      {
        // backface is up
        pFace.m_pFU = pOppositeFU;
        pOppositeFU.m_eOrientation = IwOrientationType.SameOrientation;
      }

      // add new face to the head of faces list
      AddToFaceListHead( pFace );

      if (!pIwShell.IsEmpty && pIwShell.ListCount == 0)
        pIwShell.FaceuseList = null;
      pIwShell.PostInsert( pFU );
      pIwShell.PostInsert( pOppositeFU );

      List<IwLoop> aLoops = new List<IwLoop>();
      List<IwLoopuse> aLoopuses = new List<IwLoopuse>();
      List<IwLoopuse> aMateLoopuses = new List<IwLoopuse>();
      List<IwEdge> aEdges = new List<IwEdge>();
      List<IwEdgeuse> aEUs = new List<IwEdgeuse>();
      List<IwEdgeuse> aMateEUs = new List<IwEdgeuse>();
      List<IwVertexuse> aVUses = new List<IwVertexuse>();

      int iLoop;
      for (iLoop = 0; iLoop < crEdgeLoops.Count + crLoopVertices.Count; iLoop++)
      {
        //  Set up loop, loopuse, and loopuse mate.
        IwLoop pLoop = new IwLoop();
        IwAssert.NotNull( pLoop );
        aLoops.Add( pLoop );

        IwLoopuse pLU = new IwLoopuse();
        IwAssert.NotNull( pLU );
        aLoopuses.Add( pLU );

        IwLoopuse pMateLU = new IwLoopuse();
        IwAssert.NotNull( pMateLU );
        aMateLoopuses.Add( pMateLU );

        if (iLoop == 0)
        {
          pLU.m_eLoopOrientation = IwOrientationType.SameOrientation;
          pMateLU.m_eLoopOrientation = IwOrientationType.SameOrientation;
        }
        else
        {
          pLU.m_eLoopOrientation = IwOrientationType.OppositeOrientation;
          pMateLU.m_eLoopOrientation = IwOrientationType.OppositeOrientation;
        }

        if (eSurfaceOrientation == IwOrientationType.SameOrientation)
          pLoop.m_pLU = pLU;
        else
          pLoop.m_pLU = pMateLU;

        pLU.m_pL = pLoop;
        pMateLU.m_pL = pLoop;
        pLU.m_pLUMate = pMateLU;
        pMateLU.m_pLUMate = pLU;

        pFU.LoopuseList.PostInsert( pLU );
        pOppositeFU.LoopuseList.PostInsert( pMateLU );
      }

      // Now we need to join the edges and vertices
      // into the appropriate loopuses.
      iStartEdgeCrv = 0;
      HashSet<IwEdge> edges = new HashSet<IwEdge>();
      IwShell clearShell = null;
      for (iLoop = 0; iLoop < crEdgeLoops.Count; iLoop++)
      {
        int edgeCount = crEdgeLoops[ iLoop ];
        aEUs.Clear();
        aMateEUs.Clear();

        for (int iEU = 0;
          iEU < edgeCount;
          ++iEU)
        {
          IwEdgeuse pEU = crEdgeuses[ iStartEdgeCrv++ ];
          // dossier 13573 bug: remove shell from the region that contains the edgeuse already.
          // PostInsert will assert, therefore merge shells here in case this has gone wrong further up in the tree.
          if (iEU == 0)
          {
            if (iLoop == 0)
              clearShell = pEU.Shell;
            else if (pEU.Shell != clearShell)
            {
              IwShell pOldShell = pEU.Shell;
              IwTopologyTraverser traverser = new IwTopologyTraverser();
              traverser.RemoveShell( pOldShell, clearShell );
              pOldShell.Region.ShellList.Remove( pOldShell );
              pOldShell.Dispose();
            }
          }
          IwEdge pEdge;
          pEdge = pEU.Edge;
          //
          // If we have not already used this edge in topology, add this
          // edgeuse to the temporary list.  Otherwise, we need to create
          // a new edgeuse pair.
          //
          if (pEdge.IsWire() && !edges.Contains( pEdge ))
          {
            aEUs.Add( pEU );
            aMateEUs.Add( pEU.Mate );
            edges.Add( pEdge );
          }
          else
          {
            IwEdgeuse pNewEU = new IwEdgeuse();
            IwAssert.IsTrue( pNewEU != null );

            IwEdgeuse pNewMateEU = new IwEdgeuse();
            IwAssert.IsTrue( pNewMateEU != null );

            IwVertexuse pNewVU = new IwVertexuse();
            IwAssert.IsTrue( pNewVU != null );

            IwVertexuse pNewMateVU = new IwVertexuse();
            IwAssert.IsTrue( pNewMateVU != null );

            pNewEU.m_pVU = pNewVU;
            pNewMateEU.m_pVU = pNewMateVU;
            pNewVU.m_tVertexuseType = IwTopologyType.IwEdgeuse;
            pNewVU.m_pSorLUorEU = pNewEU;
            pNewMateVU.m_tVertexuseType = IwTopologyType.IwEdgeuse;
            pNewMateVU.m_pSorLUorEU = pNewMateEU;

            IwVertex pVertex = pEU.Vertexuse.Vertex;
            IwVertex pMateVertex = pEU.Mate.Vertexuse.Vertex;
            pNewEU.SetOrientation( pEU.Orientation );
            pNewMateEU.SetOrientation( pEU.Mate.Orientation );

            pVertex.VertexuseList.PostInsert( pNewVU );
            pMateVertex.VertexuseList.PostInsert( pNewMateVU );

            // Check if edge was already used in topology and what surface it belongs to.
            if (aEdges.Contains( pEdge ))
            {
              IwEdgeuse pClosingEdgeuse;
              try
              {
                // temporarily add edge to loop somewhere
                pNewEU.m_tEdgeuseType = IwTopologyType.IwLoopuse;
                pNewEU.m_pSorLU = aLoopuses[ iLoop ];
                pNewEU.List = new IntrusiveList<IwEdgeuse, IwEdge>( pEdge );
                pSurface.OwningFace = null;

                // Find the part of the surface that borders on the new edgeuse.
                IwFaceuse pNextFaceuse;
                pNewEU.CreateUVTrimCurve( out _, out IwCurve pSurfaceTrimCurve );
                pNewEU.SetUVTrimCurve( pSurfaceTrimCurve, 0 );
                if (pEdge.FindRadialSector( pNewEU, pRegion, IwOrientationType.SameOrientation, out pClosingEdgeuse, out pNextFaceuse, optCoincidenceCallback ) != IwStatus.Success)
                {
                  IwAssert.Fails();
                }
                pSurface.OwningFace = pFace;
              }
              finally
              {
                pNewEU.SetUVTrimCurve( null, 0 );
                pNewEU.m_pSorLU = null;
                pNewEU.List = null;
              }
              if (pClosingEdgeuse == null)
              {
                // We have an internal edge with "coincident" faces losing us an edgeuse here.
                IwAssert.Fails();
              }
              else
              {
                pEU = pClosingEdgeuse;
              }
            }
            else
            {
              aEdges.Add( pEdge );
            }

            pEdge.AddOrientedEUPair( pNewEU, pNewMateEU, pEU );

            aEUs.Add( pNewEU );
            aMateEUs.Add( pNewMateEU );
          }

          //  Fixup temporary list structures.
          IwEdgeuse pPrevEdgeUse = aEUs[ aEUs.Count - 1 ];
          IwEdgeuse pPrevMateEdgeUse = aMateEUs[ aMateEUs.Count - 1 ];

          //  Set up loopuses loop structure.
          pPrevEdgeUse.m_tEdgeuseType = IwTopologyType.IwLoopuse;
          IwLoopuse pCurrLoopUse = aLoopuses[ iLoop ];
          pPrevEdgeUse.m_pSorLU = pCurrLoopUse;
          if (iEU == 0)
          {
            pCurrLoopUse.m_tLoopuseType = IwTopologyType.IwEdgeuse;
            pCurrLoopUse.m_pEUorVU = pPrevEdgeUse;
          }
          pPrevMateEdgeUse.m_tEdgeuseType = IwTopologyType.IwLoopuse;
          IwLoopuse pCurrMateLoopUse = aMateLoopuses[ iLoop ];
          pPrevMateEdgeUse.m_pSorLU = pCurrMateLoopUse;
          if (iEU == 0)
          {
            pCurrMateLoopUse.m_tLoopuseType = IwTopologyType.IwEdgeuse;
            pCurrMateLoopUse.m_pEUorVU = pPrevMateEdgeUse;
          }
        }

        //
        // Around the neighborhood of a edge, a face/shell is a doubly
        // linked list of edgeuses, and a loop is a circularly linked
        // list of edgeuses.
        //
        IwEdgeuse pBaseEdgeUse = aEUs[ aEUs.Count - 1 ];
        IwEdgeuse pBaseMateEdgeUse = aMateEUs[ aMateEUs.Count - 1 ];
        int iCnt;
        for (iCnt = 0;
          iCnt < aEUs.Count;
          ++iCnt)
        {
          IwEdgeuse pEdgeUse = aEUs[ iCnt ];
          IwEdgeuse pMateEdgeUse = aMateEUs[ iCnt ];
          pEdgeUse.m_pCW = pBaseEdgeUse;
          pBaseEdgeUse.m_pCCW = pEdgeUse;
          pMateEdgeUse.m_pCCW = pBaseMateEdgeUse;
          pBaseMateEdgeUse.m_pCW = pMateEdgeUse;
          pBaseEdgeUse = pEdgeUse;
          pBaseMateEdgeUse = pMateEdgeUse;
        }
      }

      // Now we need to join the "free" vertices
      // into the appropriate loopuses.
      for (iLoop = 0; iLoop < crLoopVertices.Count; iLoop++)
      {
        IwVertex pVertex = crLoopVertices[ iLoop ];
        IwVertexuse pVU = null;
        if (pVertex.IsShellVertex())
        {
          // Just grab the vertexuse associated with the shell.
          pVU = pVertex.VertexuseList.ListHead;
          IwShell pShell = (IwShell)pVU.m_pSorLUorEU;
          pShell.Vertexuse = null;
          pVU.m_pSorLUorEU = null;
          pShell.Region.ShellList.Remove( pShell );
          pShell.Dispose();
        }
        else
        {
          //  Create vertexuse.
          pVU = new IwVertexuse();
          IwAssert.IsTrue( pVU != null );
          aVUses.Add( pVU );
          pVertex.VertexuseList.PostInsert( pVU );
        }

        //  Create the mate vertexuse.
        IwVertexuse pMateVU = new IwVertexuse();
        IwAssert.IsTrue( pMateVU != null );
        aVUses.Add( pMateVU );
        pVertex.VertexuseList.PostInsert( pMateVU );

        //  Point vertexuses to edgeuses.
        IwLoopuse pLoopuse = aLoopuses[ iLoop + crEdgeLoops.Count ];
        IwLoopuse pMateLoopuse = aMateLoopuses[ iLoop + crEdgeLoops.Count ];
        pVU.m_tVertexuseType = IwTopologyType.IwLoopuse;
        pVU.m_pSorLUorEU = pLoopuse;
        pLoopuse.m_tLoopuseType = IwTopologyType.IwVertexuse;
        pLoopuse.m_pEUorVU = pVU;
        pMateVU.m_tVertexuseType = IwTopologyType.IwLoopuse;
        pMateVU.m_pSorLUorEU = pMateLoopuse;
        pMateLoopuse.m_tLoopuseType = IwTopologyType.IwVertexuse;
        pMateLoopuse.m_pEUorVU = pMateVU;
      }

      TestClosureSplitRegion( doInfiniteRegionCheck, pOppositeFU, out rpNewShell, out rpNewRegion );

      OnAddObject( pFace );
      rpNewFace = pFace;
    }

    /// <summary>
    /// Make faces with storage suitable to be iteratively altered.
    /// <para>The caller must be aware of the fact that the topology
    /// used after the initial creation of the face will be reallocated
    /// when the edges are replaced.</para>
    /// <para>Similarly for the surface, such that if the surface replacement
    /// is not also iterative the surface must be post attached.</para>
    /// </summary>
    /// <remarks>
    /// <para>At the moment this method flips the orientation of (only) the outer-loop i.e. 
    /// the first loop and not the subsequent loops.  
    /// For justification see the discussion in the
    /// <see href="https://groups.google.com/d/msg/acis-modeler/j3qCs5Nz-Q0/IEBX0AkGCAAJ">ACIS modeler group</see>
    /// Note this is the correct way around to handle iterative creation of surfaces via this function.
    /// If dynamic definition of surfaces is desired use another method.
    /// </para>
    /// </remarks>
    /// <param name="pRegion">bounded containing region (see enum section)</param>
    /// <param name="crEdgeLoops">loop on edges</param>
    /// <param name="crEdgeuses">edgeuses</param>
    /// <param name="crLoopVertices">loop vertices (see 3d Vertices section)</param>
    /// <param name="pSurface">supporting surface</param>
    /// <param name="crUVDomain">uv parametric domain</param>
    /// <param name="eSurfaceOrientation">direction of surface normal relative to face</param>
    /// <param name="rpNewRegion">returned pointer to new region</param>
    /// <param name="rpNewShell">returned pointer to new shell</param>
    /// <param name="rpNewFace">returned pointer to new face</param>
    /// <param name="doInfiniteRegionCheck">Infinite region check. TRUE = same-o, FALSE = opposite-o. See remarks in
    /// <see cref="IwFace.FindAndSetInfiniteRegion(IwShell)"/>.</param>
    /// <param name="optCoincidenceCallback">Optional callback function that can compare two surfaces
    /// of coincident faces and see whether it is really intended that two face edges adjacent to
    /// the same edge are coincident or whether it has been caused by a tolerance issue.
    /// When testing the bottom surface of finite cylinder, a callback comparing the circumferential
    /// parameter might check that the difference between the parameters is almost an integer multiple of
    /// <c>2 pi</c>. 
    /// </param>
    public void 
      MakeFace( 
        IwRegion pRegion,
        List<int> crEdgeLoops,
        List<IwEdgeuse> crEdgeuses,
        List<IwVertex> crLoopVertices,
        IwSurface pSurface,
        IwExtent2d crUVDomain,
        IwOrientationType eSurfaceOrientation,
        out IwRegion rpNewRegion,
        out IwShell rpNewShell,
        out IwFace rpNewFace,
        bool doInfiniteRegionCheck = true,
        Func<IwSurface, IwSurface, bool> optCoincidenceCallback = null)
    {
      IwAssert.IsTrue( pSurface != null );

      rpNewRegion = null;
      rpNewShell = null;
      rpNewFace = null;

      if (pSurface.SurfaceOwner != null && !MakeComposites)
      {
        IwAssert.Fails();
      }
      IwAObject pOwner = pSurface.SurfaceOwner;

      MakeFaceTopology( pRegion, pSurface, eSurfaceOrientation, crEdgeLoops, crEdgeuses, crLoopVertices, out rpNewRegion, out rpNewShell, out rpNewFace, doInfiniteRegionCheck, optCoincidenceCallback );
      if (rpNewFace == null)
      {
        return;
      }

      pSurface.SetOwner( pOwner );
      rpNewFace.m_vUVDomain = crUVDomain;
      rpNewFace.Tolerance = Tolerance;

      IwFace pSurfOwnerFace = pSurface.OwningFace;
      if (pSurfOwnerFace != null)
      {
        if (pSurfOwnerFace is IwCFace pCFace)
        {
          if (pCFace.Brep != this)
          {
            IwAssert.Fails();
          }
          pCFace.AddFace( rpNewFace );
        }
        else if (pSurfOwnerFace is IwFace pBFace)
        {
          if (pBFace.Brep != this)
          {
            IwAssert.Fails();
          }
          if (pBFace != rpNewFace)
          {
            IwCFace newCFace = new IwCFace( pBFace, rpNewFace );
            this.AddToCFaceListHead( newCFace );
          }
        }
        else
        {
          IwAssert.Fails();
        }
      }
      else
      {
        rpNewFace.m_pSurface = pSurface;
        pSurface.OwningFace = rpNewFace;
      }

      //  If rpNewRegion is non-NULL, then the infinite region was the root node of this brep.
      if (rpNewRegion != null &&
          pRegion == InfiniteRegion)
      {
        //  Determine whether any shells are bounded or unbounded.
        bool editingEnabled = EditingEnabled;
        EditingEnabled = false;
        try
        {
          if (doInfiniteRegionCheck)
          {
            FindAndSetInfiniteRegion( rpNewShell );
          }
        }
        finally
        {
          //  Restore EditingEnabled flag.
          EditingEnabled = editingEnabled;
        }
      }
    }
  }
}
#endif //~POLYGON_ONLY
