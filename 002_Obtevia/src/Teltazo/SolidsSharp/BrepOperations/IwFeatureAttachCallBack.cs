using System.Collections.Generic;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.BrepOperations
{
  /// <summary>
  /// Merge callback for attaching a feature: decides which faces of the other brep are kept and
  /// which edges count as being in its void region.
  /// </summary>
  public class IwFeatureAttachCallBack : IwFeatureMergeCallBack
  {
    bool m_bAttachFeatureToBase = true;
    bool m_bAttachFeatureInsideSolid;

    public IwFeatureAttachCallBack(IwMerge rMerge, long lTagID,
      bool bAttachFeatureToBase, bool bAttachFeatureInsideSolid)
      : base(rMerge, lTagID, IwOrientationType.SameOrientation)
    {
      m_bAttachFeatureToBase = bAttachFeatureToBase;
      m_bAttachFeatureInsideSolid = bAttachFeatureInsideSolid;
    }

    public override void OtherSelectFaces(IwBooleanOperationType eOperation,
      IwBrep pOtherBrep, bool bIsInVoidRegion, List<IwFace> rKeepOFaces, List<IwFace> rDelOFaces, List<IwFace> rCollectedFaces)
    {
      // Collected faces are kept or deleted as one group; nothing here splits the group.
      bool faceIsInside = false;

      if (bIsInVoidRegion)
      {
        if (m_bAttachFeatureToBase)
        {
          // Both the collected faces and their edges are searched, so a tag on a single bounding
          // edge is enough to keep the whole group.
          List<IwTopology> ots = new List<IwTopology>(); // collect the other faces and edges
          ots.AddRange(rCollectedFaces);
          for (int i = 0; i < rCollectedFaces.Count; i++)
          {
            IwFace pOFace = rCollectedFaces[i];
            List<IwEdge> oEs = new List<IwEdge>();
            pOFace.GetEdges(oEs);
            ots.AddRange(oEs);
          }

          for (int i = 0; i < ots.Count; i++)
          {
            IwTagAttribute pTag = ots[i].FindAttribute<IwTagAttribute>();
            // A tag counts only when it carries this feature's ID and its ordinal lies strictly
            // between -2 * FEATURE_ORDINAL_BASE and FEATURE_ORDINAL_BASE.
            if (pTag != null && pTag.m_lPrimaryID == m_lTagID && 
              pTag.m_lPrimaryOrdinal < FEATURE_ORDINAL_BASE &&
              pTag.m_lPrimaryOrdinal > -2 * FEATURE_ORDINAL_BASE )
            {
              faceIsInside = true;
              break;
            }
          }
        }
      }
      else if (m_bAttachFeatureInsideSolid)
      {
        faceIsInside = true;
      }

      if (faceIsInside)
      {
        rKeepOFaces.AddRange(rCollectedFaces);
      }
      else
      {
        rDelOFaces.AddRange(rCollectedFaces);
      }
    }

    // This function and callback is only used when the features are attach in non-intersecting region of another brep.  
    // a default implementation do nothing to the edges within the void region, that is they will always be kept 
    // inside the void region. There are cases where you need to delete the edges as well. override the default 
    // implementation if you need to do delete the edges.
    public override bool IsInOtherVoidRegion(IwEdgeuse pEU, IwEdgeuse pOtherEU)
    {
      // If the base class already reports a void region, that answer stands and the tag search is
      // skipped.
      bool bInVoidRegion = base.IsInOtherVoidRegion(pEU, pOtherEU);

      if (bInVoidRegion == true)
      {
        return true;
      }

      // Both faces on the radial pair of the other edgeuse are checked, so a tagged edge on either
      // side counts.
      IwFace[] pOFaces = new IwFace[2];
      pOFaces[0] = pOtherEU.Face;
      pOFaces[1] = pOtherEU.Radial.Face;

      List<IwEdge> oEs = new List<IwEdge>();
      bool bSwitchTagJoinEdged = false;

      for (int j = 0; j < 2; j++)
      {
        // oEs is not cleared between the two faces, so the second pass also rescans the first
        // face's edges.
        pOFaces[j].GetEdges(oEs);
        for (int i = 0; i < oEs.Count; i++)
        {
          IwTagAttribute pTag = oEs[i].FindAttribute<IwTagAttribute>();
          if (pTag != null && pTag.m_lPrimaryID == m_lTagID &&
            pTag.m_lPrimaryOrdinal < FEATURE_ORDINAL_BASE &&
            pTag.m_lPrimaryOrdinal > -2 * FEATURE_ORDINAL_BASE)
          {
            bSwitchTagJoinEdged = true;
            break;
          }
        }
      }

      // Untagged edges are treated as void, and so deleted, only when attaching to the base from
      // outside the solid.
      if (!bSwitchTagJoinEdged && !m_bAttachFeatureInsideSolid && m_bAttachFeatureToBase) // feature outside the solid is deleted
      {
        bInVoidRegion = true;
      }

      return bInVoidRegion;
    }
  }
}
