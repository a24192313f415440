/*
 * Decides, for a pair of vertices or a pair of edges found close together during sewing, which one
 * to keep and what distance to use if the primary sew fails. For vertices it weighs votes from the
 * edges around each one, asking this same method recursively to rank near-coincident edge pairs.
 * For edges it drops each edge curve onto the other edge's faces and compares the results. When no
 * result is found, it falls back to face count, analytic curve type and knot count.
 */
using System;
using System.Collections.Generic;

using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.BrepOperations
{
  /// <summary>
  /// IwSewCallBack class
  /// 
  /// parent class for implementing a routine to choose one topology over an
  /// other in cases where they are too close together to be considered separate
  /// topologies and too far apart to be merged together.
  /// 
  /// Inheriting classes can override the single virtual function
  /// SelectTopologyToKeep.
  /// 
  /// Inheriting classes can also provide additional methods and member data
  /// to supply information about how selection criteria
  /// 
  /// </summary>
  public class IwSewCallBack
  {
    public IwSewCallBack()
    {
    }

    /// <summary>
    /// Virtual function to choose one topology opver another when they are
    /// very close together.
    /// 
    /// if retains either input topology then rbKeepElement1 should be set to false and 
    /// rdMaxDistance should be set to the distance to use in the case where the primary
    /// sew method fails.
    /// </summary>
    public virtual void SelectTopologyToKeep(IwTopology cpTopologyElement1,
                IwTopology cpTopologyElement2,
                double dDistBetween,
                out double rdMaxDistance,
                out bool rbKeepElement1)
    {
      // These defaults hold on every path that does not overwrite them: element 1 is kept and the
      // fallback distance equals the measured gap.
      rbKeepElement1 = true;
      rdMaxDistance = dDistBetween;

      // A non-vertex gives null here, so edges go on to the edge branch below. Both inputs are
      // expected to be the same kind, which the assert on the second one checks.
      IwVertex v1 = cpTopologyElement1 as IwVertex;
      if (v1 != null)
      {
        IwVertex v2 = cpTopologyElement2 as IwVertex;
        IwAssert.NotNull(v2);

        List<IwEdge> pEdge1List = new List<IwEdge>();
        List<IwEdge> pEdge2List = new List<IwEdge>();
        v1.GetEdges(pEdge1List);
        v2.GetEdges(pEdge2List);
        IwBrep pBrep = v1.Brep;
        // These are votes for keeping v1 (inside) or v2 (outside). The larger count wins, and a
        // tie keeps v1.
        int laminarInside = 0;
        int laminarOutside = 0;
        // Only gaps wider than ten times the brep tolerance are judged by votes. For example,
        // tolerance 0.01 and gap 0.5 give 0.5 > 0.1, so votes are taken. Smaller gaps go to the
        // edge-count test below.
        if (dDistBetween > pBrep.Tolerance * 10.0)
        {
          for (int lEdge1ListIdx = 0; lEdge1ListIdx < pEdge1List.Count; lEdge1ListIdx++)
          {
            IwEdge pEdge1 = pEdge1List[lEdge1ListIdx];
            if (pEdge1.IsLamina())
            {
              for (int lEdge2ListIdx = 0; lEdge2ListIdx < pEdge2List.Count; lEdge2ListIdx++)
              {
                IwEdge pEdge2 = pEdge2List[lEdge2ListIdx];
                // Pairs an edge of v2 with this laminar edge of v1 when the two are distinct and
                // lead to the same far vertex, so both span nearly the same ends.
                if (pEdge2 != pEdge1 && pEdge2.GetOtherVertex(v2) == pEdge1.GetOtherVertex(v1))
                {
                  double dMin = pEdge2.Interval.Min;
                  double dMax = pEdge2.Interval.Max;
                  double dTol = pEdge1.Tolerance;

                  double dDist;
                  // Fills dDist from the two edge curves over their own parameter intervals, using
                  // the first edge's tolerance.
                  pEdge1.Curve.CurveMaxDistanceBetween(pEdge1.Interval,
                              pEdge2.Curve,
                              dMin,
                              dMax,
                              10,
                              dTol,
                              out dDist);
                  // Only near-coincident pairs are ranked. With tolerance 0.001 the gap must lie
                  // between 0.000001 and 0.001, so identical or clearly separate edges cast no
                  // vote.
                  if (dDist >= dTol / 1000.0 && dDist <= dTol)
                  {
                    // Recurses into the edge branch of this method to decide which edge wins. The
                    // call is virtual, so an overriding class's version runs instead.
                    SelectTopologyToKeep(pEdge1, pEdge2, dDist, out double dRdMaxDistance, out bool rbKeep1);
                    if (rbKeep1) laminarInside++;
                  }
                }
              }
            }
            else if (!pEdge1.IsWire())
            {
              // Edges that are neither laminar nor wire count as a vote for v1 with no comparison.
              laminarInside++;
            }
          }
          // Mirror pass for v2 with the same pairing and gap test, but a vote goes to v2 when the
          // recursive call does not keep the v1 edge.
          for (int lEdge2ListIdx = 0; lEdge2ListIdx < pEdge2List.Count; lEdge2ListIdx++)
          {
            IwEdge pEdge2 = pEdge2List[lEdge2ListIdx];
            if (pEdge2.IsLamina())
            {
              for (int lEdge1ListIdx = 0; lEdge1ListIdx < pEdge1List.Count; lEdge1ListIdx++)
              {
                IwEdge pEdge1 = pEdge1List[lEdge1ListIdx];
                if (pEdge2 != pEdge1 && pEdge2.GetOtherVertex(v2) == pEdge1.GetOtherVertex(v1))
                {
                  double dMin = pEdge2.Interval.Min;
                  double dMax = pEdge2.Interval.Max;
                  double dTol = pEdge1.Tolerance;

                  double dDist;
                  pEdge1.Curve.CurveMaxDistanceBetween(pEdge1.Interval,
                              pEdge2.Curve,
                              dMin,
                              dMax,
                              10,
                              dTol,
                              out dDist);
                  if (dDist >= dTol / 1000.0 && dDist <= dTol)
                  {
                    SelectTopologyToKeep(pEdge1, pEdge2, dDistBetween * 2.0, out double dRdMaxDistance, out bool rbKeep1);
                    if (!rbKeep1) laminarOutside++;
                  }
                }
              }
            }
            else if (!pEdge2.IsWire())
            {
              // Non-laminar, non-wire edges of v2 vote for v2 directly.
              laminarOutside++;
            }
          }
          // Keeps v2 only with strictly more votes; rdMaxDistance stays the input gap.
          if (laminarOutside > laminarInside)
          {
            rbKeepElement1 = false;
            return;
          }
        }
        else
        {
          // For small gaps the vertex with more incident edges wins, and equal counts keep v1.
          if (pEdge2List.Count > pEdge1List.Count)
          {
            rbKeepElement1 = false;
          }
        }
        return;
      }
      // Edge branch: the inputs are expected to be edges here.
      IwEdge e1 = (IwEdge)cpTopologyElement1;
      if (e1 != null)
      {
        IwEdge e2 = (IwEdge)cpTopologyElement2;
        IwAssert.NotNull(e2);

        List<IwFace> pFace1List = new List<IwFace>();
        List<IwFace> pFace2List = new List<IwFace>();
        List<IwCurve> pParameterCurveList = new List<IwCurve>();
        e1.GetFaces(pFace1List);
        e2.GetFaces(pFace2List);
        // Curves are only projected for gaps above a third of the summed tolerances. For example,
        // tolerances 0.003 and 0.003 give a threshold of 0.002, so a gap of 0.005 enters.
        if (dDistBetween > (e1.Tolerance + e2.Tolerance) / 3.0)
        {
          double dFc1Max = 0.0;
          // For each face of e2, drops e1's curve onto that face's surface and keeps the largest
          // dFcU as dFc1Max. An empty face list leaves it at 0.
          for (int lFc2ListIdx = 0; lFc2ListIdx < pFace2List.Count; lFc2ListIdx++)
          {
            IwFace pFc2 = pFace2List[lFc2ListIdx];
            IwSurface pSurf = pFc2.Surface;
            IwCurve pParameterCurve = e1.Curve;
            if (pParameterCurve == null)
            {
              // Without a curve on e1 no face can be tried, so the loop ends with the maximum
              // found so far.
              break;
            }
            double dFcU;
            double dFcV;
            // Each later DropCurve call runs only if the previous one returned non-zero, retrying
            // at 10 and then 100 times the gap. If all three return non-zero, dFcU is set to the
            // sentinel value, which marks a failed drop.
            if (pSurf.DropCurve(pFc2.UVDomain,
                            pParameterCurve,
                            e1.Interval,
                            dDistBetween,
                            out dFcU,
                            out dFcV,
                            pParameterCurveList) != 0 &&
                            pSurf.DropCurve(pFc2.UVDomain,
                            pParameterCurve,
                            e1.Interval,
                            dDistBetween * 10.0,
                            out dFcU,
                            out dFcV,
                            pParameterCurveList) != 0 &&
                            pSurf.DropCurve(pFc2.UVDomain,
                            pParameterCurve,
                            e1.Interval,
                            dDistBetween * 100.0,
                            out dFcU,
                            out dFcV,
                            pParameterCurveList) != 0)
            {
              IwAssert.Message("Possible Problem");
              dFcU = 1.7976931348623158e+307;
            }

            if (dFcU > dFc1Max)
            {
              dFc1Max = dFcU;
            }
          }
          // Same measure in reverse: e2's curve dropped onto each of e1's faces gives dFc2Max.
          double dFc2Max = 0.0;
          for (int lFc1ListIdx = 0; lFc1ListIdx < pFace1List.Count; lFc1ListIdx++)
          {
            IwFace pFc1 = pFace1List[lFc1ListIdx];
            IwSurface pSurf = pFc1.Surface;
            IwCurve pParameterCurve = e2.Curve;
            if (pParameterCurve == null)
            {
              break;
            }
            double dFcU;
            double dFcV;
            if (pSurf.DropCurve(pFc1.UVDomain,
                            pParameterCurve,
                            e2.Interval,
                            dDistBetween,
                            out dFcU,
                            out dFcV,
                            pParameterCurveList) != 0 &&
                            pSurf.DropCurve(pFc1.UVDomain,
                            pParameterCurve,
                            e2.Interval,
                            dDistBetween * 10.0,
                            out dFcU,
                            out dFcV,
                            pParameterCurveList) != 0 &&
                            pSurf.DropCurve(pFc1.UVDomain,
                            pParameterCurve,
                            e2.Interval,
                            dDistBetween * 100.0,
                            out dFcU,
                            out dFcV,
                            pParameterCurveList) != 0)
            {
              IwAssert.Message("Possible Problem");
              dFcU = 1.7976931348623158e+307;
            }

            if (dFcU > dFc2Max)
            {
              dFc2Max = dFcU;
            }
          }

          // Keeps e2 when its measure is smaller and is not the sentinel; otherwise keeps e1 with
          // its own measure if that is not the sentinel. For example, dFc1Max 0.02 and dFc2Max
          // 0.01 keep e2 with rdMaxDistance 0.01. Only when both are sentinels does control fall
          // through.
          if (dFc2Max < dFc1Max && dFc2Max != 1.7976931348623158e+307)
          {
            rdMaxDistance = dFc2Max;
            rbKeepElement1 = false;
            return;
          }
          else
          {
            if (dFc1Max != 1.7976931348623158e+307)
            {
              rdMaxDistance = dFc1Max;
              return;
            }
          }
        }
        // Tie-breakers, reached for small gaps or when every drop failed: the edge bounded by more
        // faces wins.
        if (pFace2List.Count > pFace1List.Count)
        {
          rbKeepElement1 = false;
          return;
        }
        if (pFace1List.Count > pFace2List.Count)
        {
          return;
        }

        IwCurve pC1Curve = e1.Curve;
        IwCurve pC2Curve = e2.Curve;
        // An analytic curve is preferred over a non-analytic one, and two of the same kind go on
        // to the knot test.
        if (pC1Curve is IwAnalyticCurve && !(pC2Curve is IwAnalyticCurve))
        {
          return;
        }
        if (!(pC1Curve is IwAnalyticCurve) && pC2Curve is IwAnalyticCurve)
        {
          rbKeepElement1 = false;
          return;
        }
        // Last test: element 2 is kept only when e1's curve has more knots. With equal or fewer
        // knots, element 1 stays by the default set at the top.
        List<double> c1KnotList = new List<double>();
        List<double> c2KnotList = new List<double>();
        pC1Curve.GetKnots(c1KnotList);
        pC2Curve.GetKnots(c2KnotList);
        if (c1KnotList.Count > c2KnotList.Count)
        {
          rbKeepElement1 = false;
          return;
        }
      }
    }
  }
}
