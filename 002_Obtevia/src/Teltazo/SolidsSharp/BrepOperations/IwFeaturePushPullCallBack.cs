using System.Collections.Generic;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Performance;

namespace Teltazo.SolidsSharp.BrepOperations
{
  /// <summary>
  /// The callback object used in feature push/pull that deletes simple edges that are not
  /// on the sweep faces.
  /// This class get all the faces in the other brep that are part of the feature.
  /// List&lt;IwFace&gt; m_vOFeatureFaces;
  /// It also get the closed profile path if exist.  If it does, the push/pull sweep is assume
  /// to be in the direction of the feature face to the closed profile face.
  /// List&lt;IwFace&gt; m_vPushPullFaces;
  /// It then delete the edges and keep the push/pull faces list.
  /// The selection of faces and deletion of edges are done in their corresponding callback methods.
  /// </summary>
  public class IwFeaturePushPullCallBack : IwFeatureMergeCallBack
  {
    // private members
    private List<IwFace> m_vOFeatureFaces = new List<IwFace>();
    /// <summary>
    /// Filled by BrepSelectFaces and returned by GetPushPullFaces; faces are added uniquely in the
    /// per-face path, but the early-return path adds the whole group as given.
    /// </summary>
    private List<IwFace> m_vPushPullFaces = new List<IwFace>();
    /// <summary>
    /// Set by FindFeatureFaces when the closed profile face belongs to the feature faces and the
    /// primary brep is a manifold solid.
    /// </summary>
    private bool m_bFeatureIntSolidBrep;
    IwVector3d m_vSweepVec = new IwVector3d();

    // constructors and class factories
    public IwFeaturePushPullCallBack(IwMerge rMerge, IwVector3d rSweepVec, long lTagID)
      : base(rMerge, lTagID, IwOrientationType.SameOrientation)
    {
      m_vSweepVec = rSweepVec;
      m_bFeatureIntSolidBrep = false;
    }

    /// <summary>
    /// Unlike the attach callback, any edge whose two faces carry no feature-range tag on any edge
    /// is treated as void here.
    /// </summary>
    public override bool IsInOtherVoidRegion(IwEdgeuse pEU, IwEdgeuse pOtherEU)
    {
      bool bInVoidRegion = base.IsInOtherVoidRegion(pEU, pOtherEU);

      if (bInVoidRegion == true)
      {
        return true;
      }

      IwFace[] pOFaces = new IwFace[2];
      pOFaces[0] = pOtherEU.Face;
      pOFaces[1] = pOtherEU.Radial.Face;

      List<IwEdge> oEs = new List<IwEdge>();
      bool bSwitchTagJoinEdged = false;

      for (int j = 0; j < 2; j++)
      {
        // oEs accumulates across both faces because it is not cleared.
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
      
      if (!bSwitchTagJoinEdged)
      {
        bInVoidRegion = true;
      }

      return bInVoidRegion;
    }

    /// <summary>
    /// Every collected face is kept; this method only records which of them are push/pull faces.
    /// </summary>
    public override void BrepSelectFaces(IwBooleanOperationType eOperation,
      IwBrep pBrep, bool bIsInVoidRegion, List<IwFace> rKeepFaces, List<IwFace> rDelFaces, List<IwFace> rCollectedFaces)
    {
      rKeepFaces.AddRange(rCollectedFaces);
      // get the push pull faces from the connected colleted faces and the facet of the feature faces.
      if (!bIsInVoidRegion)
      {
        // The feature faces are recomputed on each non-void call, so m_vOFeatureFaces must be
        // filled before the edge test below.
        FindFeatureFaces();

        IwTopologyIntersector pInt = m_rMerge.TopologyIntersector;

        for (int j = 0; j < rCollectedFaces.Count; j++)
        {
          IwFace pFace = rCollectedFaces[j];
          bool bFoundSweepFace = false;
          List<IwEdge> oEs = new List<IwEdge>();

          pFace.GetEdges(oEs);
          for (int i = 0; i < oEs.Count; i++)
          {
            IwEdge pE = oEs[i];
            IwEdge pOE = pInt.GetOther(pE) as IwEdge;
            if (pOE != null)
            {
              List<IwFace> oFs = new List<IwFace>();
              pOE.GetFaces(oFs);

              for (int c = 0; c < oFs.Count; c++)
              {
                IwFace pOFace = oFs[c];
                if (m_vOFeatureFaces.Contains(pOFace))
                {
                  // Without an internal solid feature, the first edge touching a feature face
                  // selects the whole collected group and the method exits.
                  if (!m_bFeatureIntSolidBrep)
                  {
                    m_vPushPullFaces.AddRange(rCollectedFaces);
                    return; // forget about the edges, select all faces
                  }

                  IwEdgeuse pEU = pOE.PrimaryEdgeuse;

                  // The binormal must come from the edgeuse that lies on the feature face; the
                  // radial edgeuse is tried when the primary one does not.
                  if (pEU.Face != pOFace)
                  {
                    IwEdgeuse pOEU = pEU.Radial;
                    if (pOEU.Face != pOFace)
                    {
                      IwAssert.Message("Possible Problem");
                    }
                    pEU = pOEU;
                  }
                  IwVector3d rTangent = new IwVector3d();
                  IwVector3d rBiNormal = new IwVector3d();
                  IwExtent1d eUVDomain = pOE.Interval;
                  // Evaluated at the midpoint of the edge interval, for example parameter 5 when
                  // the interval is [0, 10].
                  pEU.EvaluateBinormal(eUVDomain.Evaluate(0.5), false, out rTangent, out rBiNormal);
                  // The binormal is negated before comparing it with the sweep vector.
                  rBiNormal = -rBiNormal;
                  // The dot product must exceed 0.5. With unit vectors this means an angle under
                  // 60 degrees; a 90 degree angle gives 0 and is rejected.
                  if (rBiNormal.Dot(m_vSweepVec) > 0.5) // magic number for rBinormal to sweepVec not to be parallel
                  {
                    bFoundSweepFace = true;
                    break;
                  }
                }
              }
            }
            if (bFoundSweepFace)
            {
              break;
            }
          }
          if (bFoundSweepFace)
          {
            ArrayListUtils.AddUnique(m_vPushPullFaces, pFace);
          }
        }
      }
    }

    /// <summary>
    /// Appends to the caller's list and does not clear it first.
    /// </summary>
    public void GetPushPullFaces(List<IwFace> rPushPullFaces)
    {
      rPushPullFaces.AddRange(m_vPushPullFaces);
    }

    /// <summary>
    /// Collects every face connected to a tagged feature face in the other brep, and the closed
    /// profile face if one exists.
    /// </summary>
    public void FindFeatureFaces()
    {
      IwTopologyIntersector pInt = m_rMerge.TopologyIntersector;
      //now find all the features faces, 
      IwBrep pOBrep = pInt.GetOtherBrep();

      List<IwFace> pOFs = new List<IwFace>();
      pOBrep.GetFaces(pOFs);
      List<IwFace> oCollected = new List<IwFace>(32);
      IwFace pClosedFace = null;

      for (int i = 0; i < pOFs.Count; i++)
      {
        IwFace pOFace = pOFs[i];

        IwTagAttribute pTag = pOFace.FindAttribute<IwTagAttribute>();

        if (pTag != null && pTag.m_lPrimaryID == m_lTagID)
        {
          // An ordinal below -2 * FEATURE_ORDINAL_BASE marks the closed profile face; if several
          // match, the last one found is used.
          if (pTag.m_lPrimaryOrdinal < -2 * FEATURE_ORDINAL_BASE)
          {
            pClosedFace = pOFace;
          }
          else if (pTag.m_lPrimaryOrdinal < FEATURE_ORDINAL_BASE)
          {
            IwTopologyTraverser oTraverse = new IwTopologyTraverser();
            // oCollected is reused across faces; AddUnique keeps duplicate faces out of
            // m_vOFeatureFaces.
            oTraverse.CollectFaces(pOFace, oCollected);
            for (int j = 0; j < oCollected.Count; j++)
            {
              ArrayListUtils.AddUnique(m_vOFeatureFaces, oCollected[j]);
            }
          }
        }
      }

      // if closeFace is part of feature faces then brep and tool built the feature
      // on a internal solid, this the same case we had before when the feature profile
      // was a simple closed shell.

      IwBrep eTBrep = pInt.GetPrimaryBrep();

      // All three conditions must hold before edge direction testing is enabled in
      // BrepSelectFaces.
      if (pClosedFace != null && eTBrep.IsManifoldSolid() && m_vOFeatureFaces.Contains(pClosedFace))
      {
        m_bFeatureIntSolidBrep = true;
      }
    }
  }
}
