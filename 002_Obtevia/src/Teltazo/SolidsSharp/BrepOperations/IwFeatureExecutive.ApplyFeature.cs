using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Construction;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.BrepOperations
{
  public partial class IwFeatureExecutive
  {
    /// <summary>Angle tolerance of the feature booleans: 20 degrees.</summary>
    private const double FeatureAngleTolRadians = 0.3490658503988659;

    /// <summary>
    /// Applies one shape set to the target brep. The feature solid is the profile swept parallel
    /// to the sweep vector (the placement's Z axis without one): from the start distance, by the
    /// push-pull distance inside (through the whole target when none is given) and, unless the
    /// sweep is one-sided, by the distance outside; its side faces, start and end faces are
    /// tagged with the feature's ID and ordinals (sides 1.., start faces below
    /// -FEATURE_ORDINAL_BASE, end faces above FEATURE_ORDINAL_BASE). The operation decides the
    /// result: CutHoles keeps the target outside the feature (difference), TrimAway inside it
    /// (intersection), PushPull keeps both (union, faces chosen by the push-pull callback),
    /// MakeFeatureOnly keeps the feature alone, TrimOffsetFill trims by the shape set's tools.
    /// Attaching features select their faces through the attach callback.
    /// </summary>
    private void ApplyFeature(IwFeatureShapeSet pShapeSet)
    {
      IwAssert.NotNull(m_pTargetBrep);
      if (pShapeSet.m_eFeatureOperation == IwFeatureOperationType.TrimOffsetFill)
      {
        TrimOffsetFill(pShapeSet, new IwEdgeEdgeBlend(), out IwBrep pTrimmed);
        m_pTargetBrep = pTrimmed;
        return;
      }

      IwBrep pTool = pShapeSet.m_v3DCurves.Count > 0 ? BuildFeatureSolid(pShapeSet, true) : pShapeSet.m_vBreps.Count > 0 ? pShapeSet.m_vBreps[0] : null;
      if (pTool == null)
      {
        IwAssert.Throw(IwThrowExceptions.InvalidData);
      }
      if (pShapeSet.m_eFeatureOperation == IwFeatureOperationType.MakeFeatureOnly)
      {
        m_pTargetBrep = pTool;
        return;
      }

      IwBooleanOperationType eBoolean = pShapeSet.m_eFeatureOperation switch
      {
        IwFeatureOperationType.CutHoles => IwBooleanOperationType.Difference,
        IwFeatureOperationType.TrimAway => IwBooleanOperationType.Intersection,
        _ => IwBooleanOperationType.Union,
      };
      double dTol = Math.Max(m_pTargetBrep.Tolerance, pTool.Tolerance);
      using (IwMerge pMerge = new IwMerge(m_pTargetBrep, pTool, dTol, FeatureAngleTolRadians))
      {
        if (pShapeSet.m_eFeatureOperation == IwFeatureOperationType.PushPull)
        {
          pMerge.SetMergeCallBack(new IwFeaturePushPullCallBack(pMerge, SweepDirection(pShapeSet), m_lTagID));
        }
        else if (pShapeSet.m_bAttachFeatureToBase || pShapeSet.m_bAttachFeatureInsideSolid)
        {
          pMerge.SetMergeCallBack(new IwFeatureAttachCallBack(pMerge, m_lTagID, pShapeSet.m_bAttachFeatureToBase,
            pShapeSet.m_bAttachFeatureInsideSolid));
        }
        pMerge.ManifoldBoolean(eBoolean, out IwBrep pResult);
        pMerge.BooleanPostProcess(true);
        m_pTargetBrep = pResult;
      }
    }

    /// <summary>
    /// Trims the target brep by the shape set's tools (its breps, or the profile swept into an
    /// open sheet through the whole target): each tool is imprinted onto the target, the edges
    /// it imprints are marked, and with RemoveLeft / RemoveRight the faces on that side of the
    /// tool (left: the side its normals point to) are deleted with the wire edges and vertices
    /// they leave. The marked edges are then filled by the blend (FillMarkedEdges; a NullBlend
    /// fills nothing). The tools are kept. The trimmed brep is the new target and the result.
    /// </summary>
    private void TrimOffsetFill(IwFeatureShapeSet pShapeSet, IwEdgeEdgeBlend crEEBlend, out IwBrep rpResult)
    {
      IwAssert.NotNull(m_pTargetBrep);
      var tools = new List<IwBrep>(pShapeSet.m_vBreps);
      if (tools.Count == 0 && pShapeSet.m_v3DCurves.Count > 0)
      {
        tools.Add(BuildFeatureSolid(pShapeSet, false));
      }
      bool bRemoveLeft = pShapeSet.m_bRemoveLeft || pShapeSet.m_eTrimming == IwTrimmingType.RemoveLeft;
      bool bRemoveRight = pShapeSet.m_bRemoveRight || pShapeSet.m_eTrimming == IwTrimmingType.RemoveRight;

      IwBrep pTarget = m_pTargetBrep;
      foreach (IwBrep pTool in tools)
      {
        double dTol = Math.Max(pTarget.Tolerance, pTool.Tolerance);
        using (IwMerge pMerge = new IwMerge(pTarget, pTool, dTol, FeatureAngleTolRadians))
        {
          pMerge.SetImprinting(true);
          pMerge.SetKeepOperand(true);
          pMerge.ManifoldBoolean(IwBooleanOperationType.PartialMerge, out IwBrep pImprinted);
          pTarget = pImprinted;
        }
        MarkEdgesOnTool(pTarget, pTool, dTol);
        if (bRemoveLeft || bRemoveRight)
        {
          RemoveFacesBySide(pTarget, pTool, dTol, bRemoveLeft, bRemoveRight);
        }
      }
      FillMarkedEdges(pShapeSet, crEEBlend, pTarget);
      m_pTargetBrep = pTarget;
      rpResult = pTarget;
    }

    /// <summary>The sweep direction: the unit sweep vector (the placement's Z axis without one), reversed when flipped.</summary>
    private static IwVector3d SweepDirection(IwFeatureShapeSet pShapeSet)
    {
      IwVector3d vDirection = pShapeSet.m_vSweepVec;
      if (vDirection.IsZeroVector())
      {
        vDirection = pShapeSet.m_vPlacement.ZAxis;
      }
      vDirection = vDirection.Unit();
      return pShapeSet.m_bFlipDirection ? -vDirection : vDirection;
    }

    /// <summary>
    /// The profile (its curves chained into a loop) swept parallel to the sweep direction
    /// between the start distance minus the outside distance and the start distance plus the
    /// inside distance (a missing distance reaches through the target's box; a one-sided sweep
    /// has no outside part): ruled side faces between the moved profiles and, with bCapped, the
    /// planar start and end faces, sewn and tagged.
    /// </summary>
    private IwBrep BuildFeatureSolid(IwFeatureShapeSet pShapeSet, bool bCapped)
    {
      IwVector3d vDirection = SweepDirection(pShapeSet);
      double dReach = 1.0;
      IwExtent3d? box = m_pTargetBrep.CalculateBoundingBox();
      if (box.HasValue)
      {
        dReach = Math.Max(dReach, 2.0 * box.Value.DiagonalVector.Length());
      }
      double dInside = pShapeSet.m_dPushPullDistanceInside > 0.0 ? pShapeSet.m_dPushPullDistanceInside : dReach;
      double dOutside = pShapeSet.m_bOneSidedSweep ? 0.0 : (pShapeSet.m_dPushPullDistanceOutside > 0.0 ? pShapeSet.m_dPushPullDistanceOutside : (bCapped ? 0.0 : dReach));
      double dFrom = pShapeSet.m_dStartSweepDist - dOutside;
      double dTo = pShapeSet.m_dStartSweepDist + dInside;
      double dTol = m_pTargetBrep.Tolerance;

      var profile = new List<IwCurve>(pShapeSet.m_v3DCurves.Count);
      foreach (IwCurve pCurve in pShapeSet.m_v3DCurves)
      {
        pCurve.Copy(out IwCurve pCopy);
        profile.Add(pCopy);
      }
      var orientations = new List<IwOrientationType>();
      if (profile.Count > 1)
      {
        my_sort_curves(Math.Max(dTol, 1.0e-6), profile, orientations);
      }
      var bottom = MovedCurves(profile, vDirection * dFrom);
      var top = MovedCurves(profile, vDirection * dTo);

      IwBrep pBrep = new IwBrep();
      pBrep.SetTolerance(dTol, false);
      bool bEditing = pBrep.EditingEnabled;
      pBrep.EditingEnabled = true;
      try
      {
        for (int i = 0; i < profile.Count; i++)
        {
          IwSurface pSide = IwRuledSurfaceCreator.CreateRuledSurface(bottom[i], top[i], IwSrfParamType.VDirection);
          pBrep.CreateFaceFromSurface(pSide, pSide.NaturalUVDomain, out IwFace pSideFace);
          pSideFace.AddAttribute(new IwTagAttribute(m_lTagID, i + 1));
        }
        if (bCapped)
        {
          var startFaces = new List<IwFace>();
          var endFaces = new List<IwFace>();
          pBrep.CreatePlanarFacesWith3DCurves(pBrep.InfiniteRegion, MovedCurves(profile, vDirection * dFrom), dTol, startFaces, false, true);
          pBrep.CreatePlanarFacesWith3DCurves(pBrep.InfiniteRegion, MovedCurves(profile, vDirection * dTo), dTol, endFaces, false, true);
          int lBase = (int)IwFeatureMergeCallBack.FEATURE_ORDINAL_BASE;
          for (int i = 0; i < startFaces.Count; i++)
          {
            startFaces[i].AddAttribute(new IwTagAttribute(m_lTagID, -lBase - i - 1));
          }
          for (int i = 0; i < endFaces.Count; i++)
          {
            endFaces[i].AddAttribute(new IwTagAttribute(m_lTagID, lBase + i + 1));
          }
        }
        pBrep.SewFaces(dTol, out _, out _, out _, out _);
      }
      finally
      {
        pBrep.EditingEnabled = bEditing;
      }
      return pBrep;
    }

    private static List<IwCurve> MovedCurves(List<IwCurve> curves, IwVector3d vOffset)
    {
      var moved = new List<IwCurve>(curves.Count);
      var translation = new IwAxis2Placement(false);
      translation.Translate(vOffset);
      foreach (IwCurve pCurve in curves)
      {
        pCurve.Copy(out IwCurve pCopy);
        pCopy.Transform(translation);
        moved.Add(pCopy);
      }
      return moved;
    }

    /// <summary>Marks the target's edges that run on the tool (their ends and middle within the tolerance of it).</summary>
    private static void MarkEdgesOnTool(IwBrep pTarget, IwBrep pTool, double dTol)
    {
      var edges = new List<IwEdge>();
      pTarget.GetEdges(edges);
      foreach (IwEdge pEdge in edges)
      {
        bool bOnTool = true;
        for (int k = 0; k <= 2 && bOnTool; k++)
        {
          IwVector3d vPoint = pEdge.EvaluatePoint(0.5 * k);
          IwVector3d? vOnTool = pTool.ClosestPoint(vPoint);
          bOnTool = vOnTool.HasValue && vOnTool.Value.DistanceBetween(vPoint) <= dTol + pEdge.Tolerance;
        }
        if (bOnTool)
        {
          pEdge.Mark();
        }
      }
    }

    /// <summary>
    /// Deletes the target's faces lying on the removed side of the tool: a face's side is that
    /// of its middle (a point inside the trimmed face) against the nearest tool face's normal;
    /// faces on the tool itself stay. Wire edges and lone vertices left behind go too.
    /// </summary>
    private static void RemoveFacesBySide(IwBrep pTarget, IwBrep pTool, double dTol, bool bRemoveLeft, bool bRemoveRight)
    {
      var toolFaces = new List<IwFace>();
      pTool.GetFaces(toolFaces);
      var faces = new List<IwFace>();
      pTarget.GetFaces(faces);
      var toDelete = new List<IwFace>();
      var solutions = new List<IwSolution>(4);
      foreach (IwFace pFace in faces)
      {
        if (!FaceInteriorPoint(pFace, out IwVector3d vPoint))
        {
          continue;
        }
        double dBestDistance = double.MaxValue;
        double dSide = 0.0;
        foreach (IwFace pToolFace in toolFaces)
        {
          solutions.Clear();
          pToolFace.GlobalPointSolve(IwSolverOperationType.Minimize, vPoint, dTol, null, IwSolutionRequestedType.Single, solutions);
          if (solutions.Count == 0)
          {
            continue;
          }
          var uv = new IwVector2d(solutions[0].m_vStart[0], solutions[0].m_vStart[1]);
          pToolFace.Surface.EvaluateNormal(uv, true, true, out IwVector3d vFoot, out IwVector3d vNormal);
          double dDistance = vFoot.DistanceBetween(vPoint);
          if (dDistance < dBestDistance)
          {
            dBestDistance = dDistance;
            dSide = (vPoint - vFoot).Dot(vNormal);
          }
        }
        if (dBestDistance == double.MaxValue || Math.Abs(dSide) <= dTol)
        {
          continue;
        }
        if ((dSide > 0.0 && bRemoveLeft) || (dSide < 0.0 && bRemoveRight))
        {
          toDelete.Add(pFace);
        }
      }
      bool bEditing = pTarget.EditingEnabled;
      pTarget.EditingEnabled = true;
      try
      {
        foreach (IwFace pFace in toDelete)
        {
          pTarget.DeleteFace(pFace);
        }
        var edges = new List<IwEdge>();
        pTarget.GetEdges(edges);
        foreach (IwEdge pEdge in edges)
        {
          if (pEdge.IsWire())
          {
            pTarget.DeleteEdge(pEdge, false);
          }
        }
        var vertices = new List<IwVertex>();
        pTarget.GetVertices(vertices);
        foreach (IwVertex pVertex in vertices)
        {
          if (!pVertex.IsDisposed && pVertex.IsShellVertex())
          {
            pTarget.DeleteVertex(pVertex, false);
          }
        }
      }
      finally
      {
        pTarget.EditingEnabled = bEditing;
      }
    }

    /// <summary>A surface point inside the trimmed face, searched on a 5 x 5 grid of its UV domain.</summary>
    private static bool FaceInteriorPoint(IwFace pFace, out IwVector3d rPoint)
    {
      rPoint = default;
      IwSurface pSurface = pFace.Surface;
      if (pSurface == null)
      {
        return false;
      }
      IwExtent2d domain = pFace.UVDomain;
      IwPointClass pointClass = default;
      for (int i = 1; i <= 5; i++)
      {
        for (int j = 1; j <= 5; j++)
        {
          IwVector2d uv = domain.Evaluate(((i + 2) % 5 + 1) / 6.0, ((j + 2) % 5 + 1) / 6.0);
          pFace.PointClassify(uv, true, true, ref pointClass);
          if (pointClass.PointClass == IwPointClassType.Face)
          {
            rPoint = pSurface.EvaluatePoint(uv);
            return true;
          }
        }
      }
      return false;
    }
  }
}
