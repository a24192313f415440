using System.Collections.Generic;
using Teltazo.SolidsSharp;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using Obtevia;
using Obtevia.Utils;

namespace Teltazo.SolidsSharp.BrepOperations
{
  public partial class IwFeatureExecutive
  {
    // object pointers
    private IwBrep m_pTargetBrep;   // The working brep where the feature will be build.

    // object data
    private int m_lTagID;                          // unique tag to identify a feature
    private List<IwFeatureShapeSet> m_vShapeSets = new List<IwFeatureShapeSet>(); // feature building blocks

    // Start, End, and Side faces of feature.
    // This are optional inputs that can be used by the executive to make sure that
    // it only attaches faces/edges of the feature that what we want or throw an error
    // if not found.
    private List<IwFace> m_vStartFaces = new List<IwFace>();
    private List<IwFace> m_vSideFaces = new List<IwFace>();
    private List<IwFace> m_vEndFaces = new List<IwFace>();

    // constructors and factories
    public IwFeatureExecutive(IwBrep pTargetBrep, int lTagID)
    {
      m_pTargetBrep = pTargetBrep;
      m_lTagID = lTagID;
    }

    // public members
    public void AddShapeSet(IwFeatureShapeSet pShapeSet)
    {
      m_vShapeSets.Add(pShapeSet);
    }
    public void BuildProjectedSweep(List<IwCurve> r3DCurves, IwBrep crNewBrep)
    {
    }

    /// <summary>
    /// Applies the shape sets in the order they were added, then gives up the target brep; a second
    /// call returns null.
    /// </summary>
    public void DoApplyFeatures(out IwBrep rpResult)
    {
      for (int i = 0; i < m_vShapeSets.Count; i++)
      {
        IwFeatureShapeSet pShapeSet = m_vShapeSets[i];
        // do the process to attach a shape set to the brep
        ApplyFeature(pShapeSet);
      }
      rpResult = m_pTargetBrep;
      m_pTargetBrep = null;
    }

    /// <summary>
    /// Only edges already marked on pBrepToFill are blended; unmarked open edges are left as they
    /// are.
    /// </summary>
    public void FillMarkedEdges(IwFeatureShapeSet pShapeSet, IwEdgeEdgeBlend crEEBlend, IwBrep pBrepToFill)
    {
      // fill in open edges
      List<IwEdge> oEs = new List<IwEdge>(32);
      pBrepToFill.GetEdges(oEs);
      List<IwEdge> oMarkedEdges = new List<IwEdge>(32);
      for (int i = 0; i < oEs.Count; i++)
      {
        IwEdge pEdge = oEs[i];
        if (pEdge.IsMarked() == true)
        {
          oMarkedEdges.Add(pEdge);
        }
      }

      pBrepToFill.BlendClosestEdges(oMarkedEdges, crEEBlend);
    }

    // Description: This function trims the current brep with the surface. The trimming
    // shape can be flexibly specified with the trimming type to be left or right or
    // be both.  Note: this function throws on error.
    // Input:
    //   pSurf  -- the trimming surface.
    //   eTrimType -- the kind of solution to be chosen from the solution set.
    // Output:
    //  rpResult -- the result trimmed brep.
    public void TrimWithSurface(IwSurface pSurf, IwTrimmingType eTrimType, out IwBrep rpResult)
    {
      // The tool is a single face spanning the surface's natural UV domain.
      IwAssert.NotNull(pSurf);

      IwBrep pTool = new IwBrep();
      IwFace pToolFace = null;
      pTool.CreateFaceFromSurface(pSurf, pSurf.NaturalUVDomain, out pToolFace);

      // build up the feature shape using a shape set

      List<IwCurve> oCurves = new List<IwCurve>();
      List<IwCurve> oTrimCurves = new List<IwCurve>();
      List<IwBrep> oToolBreps = new List<IwBrep>();
      oToolBreps.Add(pTool);
      bool bCountBoundaryIntersections = false;
      // The shape set uses no profile curves; the tool brep alone defines the trim.
      bool bIsClosedAlongFirstParam = true;
      bool bPreserveBaseBreps = false;
      bool bPreserveToolBrep = false;
      double dTrim1MinOff = 0;
      double dTrim1MaxOff = 0;
      double dTrim2MinOff = 0;
      double dTrim2MaxOff = 0;
      double dBlendRadius = 0;
      double dPathToleranceFactor = 0;
      IwFillType eFillType = IwFillType.Linear;
      IwShapeSweepType eSweepType = IwShapeSweepType.Projected;
      IwAxis2Placement oPla = new IwAxis2Placement(false);

      IwFeatureShapeSet pFeatureShapeSet = new IwFeatureShapeSet(
        oCurves, oToolBreps, oPla, eSweepType, bCountBoundaryIntersections,
        bIsClosedAlongFirstParam, bPreserveBaseBreps, eTrimType,
        dTrim1MinOff, dTrim1MaxOff, dTrim2MinOff, dTrim2MaxOff,
        eFillType, dBlendRadius, dPathToleranceFactor,
        oTrimCurves, bPreserveToolBrep, false);

      IwEdgeEdgeBlend pBlend = new IwEdgeEdgeBlend();
      TrimOffsetFill(pFeatureShapeSet, pBlend, out rpResult);
    }

    public void TrimWithCurves(List<IwCurve> rTrimCurves, IwTrimmingType eTrimType, out IwBrep rpResult)
    {
      if (rTrimCurves.Count == 0)
      {
        IwAssert.Throw(IwThrowExceptions.InvalidData);
      }

      List<IwCurve> oToolCurves = new List<IwCurve>();
      List<IwBrep> oToolBreps = new List<IwBrep>();

      bool bCountBoundaryIntersections = false;
      bool bIsClosedAlongFirstParam = false;
      bool bPreserveBaseBreps = false;
      bool bPreserveToolBreps = false;
      double dTrim1MinOff = 0;
      double dTrim1MaxOff = 0;
      double dTrim2MinOff = 0;
      double dTrim2MaxOff = 0;
      double dBlendRadius = 0;
      double dPathToleranceFactor = 0;
      IwFillType eFillType = IwFillType.Linear;
      // Unlike TrimWithSurface, this trim is driven by the profile curves swept parallel, not by a
      // tool brep.
      IwShapeSweepType eShapeSweepType = IwShapeSweepType.Parallel; // sweep plane
      IwAxis2Placement oPla = new IwAxis2Placement(false);  // sweep plane coordinate system

      IwFeatureShapeSet pFeatureShapeSet = new IwFeatureShapeSet(
        rTrimCurves,                  // the profile of the trimming shape on the project plane
        oToolBreps,                   // The tool breps used for this intersection.
        oPla,                         // the sweep plane's position.
        eShapeSweepType, // the sweep plane direction.   
        bCountBoundaryIntersections,  // Flag to indicate if we should count intersection boundaries between intersection edges.
        bIsClosedAlongFirstParam,     // Flag to indicate if the first path is allowed to be closed.
        bPreserveBaseBreps,           // Flag to indicate if we should preserve the base brep.
        eTrimType,                    // the trimming type for the feature faces.
        dTrim1MinOff,                 // trim min offset value at the feature start end faces.
        dTrim1MaxOff,                 // trim max offset value at the feature start end faces.
        dTrim2MinOff,                 // trim min offset value at the feature stop end faces.
        dTrim2MaxOff,                 // trim max offset value at the feature stop end faces.
        eFillType,                    // if lines should be fill in with linear, patch, etc.
        dBlendRadius,                 // Blend radius used to blend in edges in the open scallops area
        dPathToleranceFactor,         // Tolerance multiplier used to weight how close the sweep path is
        oToolCurves,                  // The profile path that was been used to create sweeps.
        bPreserveToolBreps,
        false);

      IwEdgeEdgeBlend pBlend = new IwEdgeEdgeBlend();
      TrimOffsetFill(pFeatureShapeSet, pBlend, out rpResult);
    }

    public void TrimWithAndSurfaces(List<IwSurface> rSurfaces,
      List<IwTrimmingType> rTrimTypes, out IwBrep rpResult)
    {
      // Surfaces are applied one after another. Each result becomes the target for the next trim,
      // so the result is the intersection of the kept sides.
      int iSurface = rSurfaces.Count;

      // Each surface needs exactly one trimming type.
      if (iSurface != rTrimTypes.Count)
      {
        IwAssert.Throw(IwThrowExceptions.InvalidData);
      }
      for (int i = 0; i < iSurface; i++)
      {
        IwSurface pSurf = rSurfaces[i];
        IwAssert.NotNull(pSurf);
        IwTrimmingType eTrimType = rTrimTypes[i];
        // trim with and surface doesnt uses intersect, only left and right 
        if (eTrimType != IwTrimmingType.RemoveLeft && eTrimType != IwTrimmingType.RemoveRight)
        {
          IwAssert.Throw(IwThrowExceptions.InvalidData);
        }

        TrimWithSurface(pSurf, eTrimType, out rpResult);

        // The target is replaced only before the last surface; the final result is handed back as
        // rpResult.
        if (i < iSurface - 1)
        {
          m_pTargetBrep = rpResult;
        }
      }
      // TrimWithSurface makes each trim result the target, so this is the last trim's result
      // (the untouched target when no surface is given).
      rpResult = m_pTargetBrep;
    }

    public void TrimWithOrSurfaces(List<IwSurface> rSurfaces,
      List<IwTrimmingType> rTrimTypes, out IwBrep rpResult)
    {
      int iSurface = rSurfaces.Count;

      // At least two surfaces are required, one trimming type per surface.
      if (iSurface < 2 || iSurface != rTrimTypes.Count)
      {
        IwAssert.Throw(IwThrowExceptions.InvalidData);
      }
      IwBrep pBrep = null;
      IwBrep pIntBrep = null;
      for (int i = 0; i < iSurface; i++)
      {
        IwSurface surf = rSurfaces[i];
        IwAssert.NotNull(surf);
        IwTrimmingType eTrimType = rTrimTypes[i];

        // trim with and surface doesnt uses intersect, only left and right 
        if (eTrimType != IwTrimmingType.RemoveLeft && eTrimType != IwTrimmingType.RemoveRight)
        {
          IwAssert.Throw(IwThrowExceptions.InvalidData);
        }
        // feature order: intersect left->right , allows to carve out areas in middle pBrep
        // then apply OR with tool after for each iteration
        if (i == iSurface - 1)
        {
          // The last surface trims the shared target brep itself. The result gathered so far
          // becomes the other operand of the final merge.
          IwAssert.NotNull(pBrep);
          pIntBrep = pBrep; // should be last OR
          pBrep = null;
          TrimWithSurface(surf, eTrimType, out pBrep);
        }
        else
        {
          // Every surface except the last trims its own copy of the target through a separate
          // executive, so the trims do not affect each other.
          IwBrep oTargetBrep = new IwBrep(m_pTargetBrep);
          int iUniqueTagID = 0; // doesnt matter for this
          IwFeatureExecutive oExecutive = new IwFeatureExecutive(oTargetBrep, iUniqueTagID);
          IwBrep pResult = null;
          oExecutive.TrimWithSurface(surf, eTrimType, out pResult);
          // The first trimmed copy is the starting result; each later copy is merged into it
          // below.
          if (pBrep == null)
          {
            pBrep = pResult;
          }
          else
          {
            pIntBrep = pResult;
          }
        }

        if (pIntBrep != null)
        {
          double PntToPntTol = pBrep.Tolerance;
          // A normal tolerance of 0.3490658503988659 radians, which is 20 degrees.
          double dPrecisionNormalTol = 0.3490658503988659; // 20 degrees
          using (IwMerge pMerge = new IwMerge(pBrep, pIntBrep, PntToPntTol, dPrecisionNormalTol))
          {
            // The merge result replaces pBrep, so the union builds up over the iterations.
            pMerge.ManifoldBoolean(IwBooleanOperationType.Merge, out pBrep);
            pMerge.BooleanPostProcess(true);
          }
        }
      }
      rpResult = pBrep;
    }

    /// <summary>
    /// Reorders rCurves in place into a connected chain. Each orientation tells whether the curve
    /// is walked forward or reversed. The chain must close within dPntToPntTol.
    /// </summary>
    public static void my_sort_curves(double dPntToPntTol, List<IwCurve> rCurves, List<IwOrientationType> rCurveOrientations)
    {
      rCurveOrientations.Clear();
      int iCurves = rCurves.Count;
      if (iCurves < 2)
      {
        // At least two curves are needed to form a chain.
        IwAssert.Fails();
      }
      List<IwVector3d> poStartPnts = new List<IwVector3d>();
      List<IwVector3d> poEndPnts = new List<IwVector3d>();

      for (int i = 0; i < iCurves; i++)
      {
        IwCurve pCurve = rCurves[i];
        IwAssert.NotNull(pCurve);
        IwExtent1d eInterval = pCurve.NaturalInterval;
        IwVector3d oPnt0, oPnt1;
        pCurve.EvaluatePoint(eInterval.Min, out oPnt0);
        pCurve.EvaluatePoint(eInterval.Max, out oPnt1);
        poStartPnts.Add(oPnt0);
        poEndPnts.Add(oPnt1);
      }

      // The first curve anchors the chain and keeps its orientation.
      rCurveOrientations.Add(IwOrientationType.SameOrientation);

      IwVector3d startPnt = poStartPnts[0];
      IwVector3d endPnt = poEndPnts[0];

      for (int i = 1; i < iCurves; i++)
      {
        bool bIs0Sorted = false;
        // Only curves not yet placed, from index i on, are searched. The match is swapped into
        // slot i so the start and end point lists stay aligned with rCurves.
        for (int j = i; j < iCurves; j++)
        {
          IwVector3d oPnt0 = poStartPnts[j];
          IwVector3d oPnt1 = poEndPnts[j];

          if (endPnt.DistanceBetween(oPnt0) < dPntToPntTol)
          {
            rCurveOrientations.Add(IwOrientationType.SameOrientation);
            endPnt = oPnt1;
            bIs0Sorted = true;
          }
          else if (endPnt.DistanceBetween(oPnt1) < dPntToPntTol)
          {
            rCurveOrientations.Add(IwOrientationType.OppositeOrientation);
            endPnt = oPnt0;
            bIs0Sorted = true;
          }
          if (bIs0Sorted)
          {
            if (j == i)
            {
              break;
            }
            else
            {
              // swap the 2 sorted elements in the array, we need 
              // to sort the entire pCurve[]
              Std.Swap(rCurves, i, j);
              Std.Swap(poStartPnts, i, j);
              Std.Swap(poEndPnts, i, j);
            }
            break;
          }
        }
        // Fails when no remaining curve touches the current chain end, so the curves cannot form a
        // single path.
        if (!bIs0Sorted)
        {
          IwAssert.Fails();
        }
      }

      // The end of the last curve must come back to the start of the first curve within tolerance.
      if (endPnt.DistanceBetween(startPnt) > dPntToPntTol)
      {
        IwAssert.Fails();
      }
    }

    // Description:
    //  This routine is used to update a vertex with a new 3D geometric position and associate
    //  it with a topological location.
    // Argument:
    //  pV -- the verex that needs to be update.
    //  pOrigV -- the original vertex in the original brep.
    //  pOrigE -- the original edge in the original brep.
    //  pSideFace -- the modified side face in the new blended brep.
    //  pNewSurface -- the new feature face in the new blended brep.
    //  rpNewVertex -- receives the new vertex of the edge split.
    // Notes:
    // We find the edge associated with the vertex on the side face.  We get
    // the curve equation for this edge and ask the NewSurface to give us the
    // position of where this curve intersect its surface.  We use this new 3D
    // position parameter to update the incoming vertex.
    // This works for all the edges other than the start and end edges of a feature.
    // Those edges require special updates to the new vertex.
    public static void my_update_vertex(IwVertex pV, IwVertex pOrigV, IwEdge pOrigE,
      IwFace pSideFace, IwSurface pNewSurface, out IwVertex rpNewVertex)
    {
      IwBrep pBrep = pSideFace.Brep;
      double dTol = pBrep.Tolerance;
      List<IwEdge> oOEs = new List<IwEdge>();
      IwEdge pE = null;
      pOrigV.GetEdges(oOEs);

      // Finds the edge at the original vertex, other than pOrigE, that borders the side face; if
      // several match, the last one wins.
      for (int i = 0; i < oOEs.Count; i++)
      {
        IwEdge pOE = oOEs[i];
        if (pOE != pOrigE)
        {
          List<IwFace> pFaces = new List<IwFace>();
          pOE.GetFaces(pFaces);
          for (int j = 0; j < pFaces.Count; j++)
          {
            if (pFaces[j] == pSideFace)
            {
              pE = pOE;
              break;
            }
          }
        }
      }
      IwAssert.NotNull(pE);
      IwCurve pCurve = pE.Curve; // the original 3d curve of the side edge
      List<IwSolution> oSolutions = new List<IwSolution>();
      IwSolution oSol;
      using (ObjectPool.CheckoutList(4, out oSolutions) )
      {
        pNewSurface.GlobalCurveIntersect(pNewSurface.NaturalUVDomain, pCurve, // curve
          pCurve.NaturalInterval, dTol, oSolutions, false);
        // The side edge's curve must cross the new surface exactly once; no hit or several hits
        // fail.
        if (oSolutions.Count != 1)
        {
          IwAssert.Fails();
        }
        IwVector3d oPos = new IwVector3d();
        oSol = oSolutions[0];
        // m_vStart[0] is taken as the parameter on the side curve; the vertex moves to that point
        // and the edge is split there.
        double d = oSol.m_vStart[0];
        pCurve.EvaluatePoint(d, out oPos);
        pV.Point = oPos;
        // The vertex produced by the split reaches the caller through rpNewVertex.
        pBrep.MakeVertexSplitEdge(pE, d, out IwEdge pE0, out IwEdge pE0C, out rpNewVertex);
      }
    }
  }
}
