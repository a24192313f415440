/*
 * Fits a surface to point and normal constraints sorted into categories, and measures how closely
 * a resulting surface matches them. Corner, edge, interior and exterior points each sit in a point
 * list that pairs by index with a normal list, next to position curves, blend sections and their
 * UV-space curves. CreateFittedSurface feeds these lists into an IwSurfaceMorphing in a fixed
 * order: setup on ProjectionSurface, then point constraints, then curve or blend constraints, then
 * generation. FilterPointsUsingCurves can first drop points that lie near any of the curves, while
 * the static helpers and drawing methods report or draw the gaps between points, curves and a
 * surface.
 */
using System;
using System.Collections.Generic;
using Obtevia;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;


namespace Teltazo.SolidsSharp.Construction
{
  public partial class IwSurfaceFitting
  {
    public double ExtendFittedSurfaceRatio;
    /// <summary>
    /// When true, CreateFittedSurface leaves the corner point constraints unlocked as well as the
    /// edge and interior ones, whether or not blend sections exist.
    /// </summary>
    public bool AlwaysApproximateEdges { get; set; }
    /// <summary>
    /// Surface that FilterPointsUsingCurves projects points onto to get UV coordinates, and that
    /// CreateFittedSurface hands to the morphing setup; it must be set before either method runs.
    /// </summary>
    private Surface.IwSurface ProjectionSurface;
    /// <summary>
    /// Solver tolerance for every curve point solve in FilterPointsUsingCurves.
    /// </summary>
    public double CurveTolerance { get; set; }
    /// <summary>
    /// Three times this value is the 3D distance below which FilterPointsUsingCurves drops a point
    /// that lies near a blend or position curve.
    /// </summary>
    public double PointTolerance { get; set; }
    /// <summary>
    /// Point and normal weights for each category; CreateFittedSurfaceFromPointsAndNormals sets
    /// cornerNormalWeight from its normalWeight argument.
    /// </summary>
    public double cornerPointWeight = 1.0;
    public double cornerNormalWeight = 0.01;
    public double edgePointWeight = 0.1;
    public double edgeNormalWeight = 0.001;
    public double interiorPointWeight = 0.01;
    public double interiorNormalWeight = 0.0001;
    public double exteriorPointWeight = 0.0001;
    public double exteriorNormalWeight = 0.0001;
    /// <summary>
    /// Each point list pairs by index with the normal list after it, and FilterPointsUsingCurves
    /// reads normals[i] for each point it keeps, so a normal list must be at least as long as its
    /// point list.
    /// </summary>
    public List<IwVector3d> cornerPoints = new List<IwVector3d>();
    public List<IwVector3d> cornerNormals = new List<IwVector3d>();
    public List<IwVector3d> edgePoints = new List<IwVector3d>();
    public List<IwVector3d> edgeNormals = new List<IwVector3d>();
    public List<IwVector3d> interiorPoints = new List<IwVector3d>();
    public List<IwVector3d> interiorNormals = new List<IwVector3d>();
    public List<IwVector3d> exteriorPoints = new List<IwVector3d>();
    public List<IwVector3d> exteriorNormals = new List<IwVector3d>();
    /// <summary>
    /// Only the reference is readonly: CreateFittedSurface can append blend section curves to this
    /// list, and they remain there afterwards.
    /// </summary>
    public readonly List<IwCurve> positionCurves = new List<IwCurve>();
    public List<IwBlendSection> blendSections = new List<IwBlendSection>();
    /// <summary>
    /// Curves in the UV space of ProjectionSurface; a point whose projection falls near one is
    /// filtered out, and CreateFittedSurface passes them on together with the blend sections.
    /// </summary>
    private List<IwBSplineCurve> sUVCurves = new List<IwBSplineCurve>();
    /// <summary>
    /// Passed together with blendSections and sUVCurves to the blend constraint call.
    /// </summary>
    public List<IwContinuityType> blendContinuities = new List<IwContinuityType>();

    public IwSurfaceFitting()
    {
    }


    /// <summary>
    /// Removes, in place, each point and its same-index normal that lies near any UV curve, blend
    /// section curve or position curve, and keeps the survivors in their original order. The UV
    /// test runs first, the 3D tests run only while the point is still kept, and the first close
    /// curve ends the testing for that point.
    /// </summary>
    public void FilterPointsUsingCurves(List<IwVector3d> points, List<IwVector3d> normals, IwExtent2d dom)
    {
      var pointsFiltered = new List<IwVector3d>();
      var normalsFiltered = new List<IwVector3d>();

      // The UV rejection distance is 1% of the domain diagonal: a 30 by 40 domain has a diagonal
      // of 50, which gives 0.5.
      var sizeRatioPtSing = dom.DiagonalVector.Length() / 100.0;


      // One pooled result list is reused for every solve and returned when the method exits; only
      // its first entry is read.
      using var solutionChk = ObjectPool.CheckoutList<IwSolution>(5, out var results);

      var minParams = new IwVector3d(0, 0, 0);
      // For example, a PointTolerance of 0.01 gives a 3D rejection distance of 0.03.
      var pointTolPassed = PointTolerance * 3;

      for (int i = 0; i < points.Count; i++)
      {
        var keepPoint = true;

        // The UV curves are tested against this projected point, not the 3D point.
        ProjectionSurface.DropPoint(points[i], out var uv);
        var pointInUVSpace = new IwVector3d(uv);

        var pointOn3D = points[i];
        // This output scope covers only the UV and blend section tests and is ended before the
        // position curve tests run.
        var oos = OutputScope.Begin(OutputScope.LookFor.SurfFitting);

        foreach (var curve in sUVCurves)
        {

          // Each solve minimizes over the curve's whole natural interval; the first result's
          // solution value is then compared with the UV threshold.
          curve.GlobalPointSolve(curve.NaturalInterval, IwSolverOperationType.Minimize, pointInUVSpace, this.CurveTolerance, sizeRatioPtSing, minParams, IwSolutionRequestedType.Single, results);

          if (results.Count > 0)
          {
            if (results[0].m_vStart.m_dSolutionValue < sizeRatioPtSing)
            {
              keepPoint = false;
              break;
            }
          }
        }

        if (keepPoint== true)
        {

          foreach (var blendsec in blendSections)
          {

            // Blend sections are tested through their 3D curve against the 3D point, using the 3D
            // threshold rather than the UV one.
            blendsec.Curve3D.GlobalPointSolve(blendsec.Curve3D.NaturalInterval, IwSolverOperationType.Minimize, pointOn3D, this.CurveTolerance, pointTolPassed, minParams, IwSolutionRequestedType.Single, results);
            if (results.Count > 0)
            {
              if (results[0].m_vStart.m_dSolutionValue < pointTolPassed)
              {
                keepPoint = false;
                break;
              }
            }
          }
        }

        oos.End();


        if (keepPoint== true)

        {
          foreach (var curve in positionCurves)
          {

            // Position curves are solved against the 3D point with the 3D tolerance
            // pointTolPassed.
            curve.GlobalPointSolve(curve.NaturalInterval, IwSolverOperationType.Minimize, pointOn3D, this.CurveTolerance, pointTolPassed, minParams, IwSolutionRequestedType.Single, results);

            if (results.Count > 0)
            {
              if (results[0].m_vStart.m_dSolutionValue < pointTolPassed)
              {
                keepPoint = false;
                break;
              }
            }
          }
        }

        if (keepPoint== true)
        {
          pointsFiltered.Add(points[i]);
          normalsFiltered.Add(normals[i]);
        }

      }

      // Both lists are rewritten only after the loop, so indexing stays valid during filtering;
      // when there are no points, normals is cleared as well.
      normals.Clear();
      normals.AddRange(normalsFiltered);
      points.Clear();
      points.AddRange(pointsFiltered);

    }

    public IwBSplineSurface FitExistingSurfaceToPointsAndNornals(IwBSplineSurface existingSurface, List<IwVector2d> uvs, List<IwVector3d> points, List<IwVector3d> normals, double pointPenaltyScale, double normalPentaltyScale,
                                                                 bool CheckPointAccuracyWhenCreateSurf = true)
    {
      IwAssert.Fails("Not working");

      return null;
    }


    /// <summary>
    /// Projects each point to its closest surface point, draws a red line and a point there, and
    /// reports the largest projection distance; with no points it reports 0.
    /// </summary>
    public void DrawDeviations(Surface.IwSurface surf, List<IwVector3d> points, out double maxDeviation)
    {
      maxDeviation = 0.0;

      foreach (var point in points)
      {
        bool atExtremity;
        surf.ClosestPoint(point, out atExtremity, out var deviation, out var uv);

        maxDeviation = Math.Max(maxDeviation, deviation);

        surf.EvaluatePoint(uv, out var drawpoint);
        Gfx.Red();
        Gfx.DrawLine(point, drawpoint);
        Gfx.DrawPoint(drawpoint);

      }
    }


    /// <summary>
    /// Colours points by category: corner white, interior black, edge yellow, exterior blue.
    /// Position curves and blend section 3D curves are drawn red, and blend sections whose
    /// m_p3DCurve is null are skipped.
    /// </summary>
    public void Draw()
    {

      Gfx.White();
      foreach (var item in cornerPoints)
      {
        item.Draw();
      }

      Gfx.Black();
      foreach (var item in interiorPoints)
      {
        item.Draw();
      }

      Gfx.Yellow();
      foreach (var item in edgePoints)
      {
        item.Draw();
      }

      Gfx.Blue();
      foreach (var item in exteriorPoints)
      {
        item.Draw();
      }

      Gfx.Red();

      if (positionCurves.Count > 0)
      {
        foreach (var hard in positionCurves)
        {

          hard.Draw();

        }
      }



      Gfx.Red();

      if (blendSections.Count > 0)
      {
        foreach (var hard in blendSections)
        {
          if (hard.m_p3DCurve != null)
          {
            hard.m_p3DCurve.Draw();
          }

        }
      }

    }

    /// <summary>
    /// Each point is projected with DropPoint and evaluated again to get its distance, and its
    /// normal is compared with the surface normal at the same UV.
    /// </summary>
    public void TestSurfaceAccuracy(Surface.IwSurface result, List<IwVector3d> points, List<IwVector3d> pointNormals, out double maxPointDist, out double maxNormalAngle, out double averageDistance, out double averageAngle)
    {
      maxPointDist = 0;
      maxNormalAngle = 0;
      averageDistance = 0;
      averageAngle = 0;

      double totalDistances = 0;
      double totalAngles = 0;

      int counterpn = 0;
      int j = 0;
      foreach (var item in points)
      {

        result.DropPoint(item, out var uv);
        result.EvaluatePoint(uv, out var pointOn);

        var distBetween = pointOn.DistanceBetween(item);
        if (distBetween > maxPointDist)
          maxPointDist = distBetween;


        totalDistances += distBetween;


        // Normals pair with points by index, so points beyond the end of the normal list count
        // only toward distances; with 3 points and 2 normals, distances average over 3 and angles
        // over at most 2.
        if (pointNormals.Count > j)
        {
          result.EvaluateNormal(uv, true, true, out var normalOn);
          var pointNormalTarget = pointNormals[j];
          j++;
          // Target normals with a squared length of 1e-20 or less are left out of the angle
          // statistics, but j still advances, so later points keep their pairing.
          if (pointNormalTarget.LengthSquared() > 0.00000000000000000001)
          {
            var ang = pointNormalTarget.AngleBetweenInDegrees(normalOn);
            if (ang > maxNormalAngle)
              maxNormalAngle = ang;

            totalAngles += ang;
            counterpn += 1;
          }
        }


      }

      // With no points, or with no usable normals, these divisions are 0/0, so the matching
      // average is NaN.
      averageDistance = totalDistances / points.Count;
      averageAngle = totalAngles / counterpn;

    }

    /// <summary>
    /// Fits a surface that treats every input point as a corner constraint with its normal, over a
    /// projection plane built from the same data. It returns null when no plane can be built;
    /// selfIntersectionSurface is assigned first, so it is also set on that path.
    /// </summary>
    public static IwSurface? CreateFittedSurfaceFromPointsAndNormals(List<IwVector3d> points, List<IwVector3d> normals, int maxSubdivisionLevel, double normalWeight, double tolerance, double pointPenaltyScale, double angleToleranceDeg,
                                                                     bool usePointsOnlyNoNormals, bool createCornerPatch, out bool selfIntersectionSurface)
    {
      selfIntersectionSurface = false;

      var ssf = new IwSurfaceFitting();

      ssf.cornerPoints.AddRange(points);
      ssf.cornerNormals.AddRange(normals);
      ssf.cornerNormalWeight = normalWeight;
      ssf.CurveTolerance = tolerance;


      var projPlane = CreateProjectionPlaneFromPointsAndNormals(ssf.cornerPoints, ssf.cornerNormals);
      if (projPlane == null)
      {
        return null;
      }

      var result = ssf.CreateFittedSurfaceFromConstraints(tolerance, tolerance, angleToleranceDeg, projPlane, true,
                                                                        true, true, out selfIntersectionSurface, maxSubdivisionLevel, pointPenaltyScale, pointPenaltyScale, pointPenaltyScale, true,
                                                                        null, false, usePointsOnlyNoNormals, false);


      // The temporary plane is unlinked after fitting, whatever the result.
      projPlane.Unlink();


      return result;
    }

    /// <summary>
    /// The maximum starts at 0, so an empty list, or one holding only negative values, gives 0.
    /// </summary>
    public static double MaxDoubleOfArray(List<double> doubles)
    {
      double arrayMax = 0.0;
      foreach (var d in doubles)
      {
        arrayMax = Math.Max(arrayMax, d);
      }
      return arrayMax;
    }
    /// <summary>
    /// Samples 11 evenly spaced parameters across the curve's interval, both ends included,
    /// projects each sample onto srf and returns the largest gap; an interval of [0, 1] is sampled
    /// at 0, 0.1, up to 1.0.
    /// </summary>
    public static double CheckCurveOnSurfAccuracy(IwCurve crv, IwSurface srf, bool drawCrvSurfDiff = false)
    {
      var crvPnts = new List<IwVector3d>();
      var crvonSPnts = new List<IwVector3d>();

      var NumberOfChks = 10;
      var extent = crv.NaturalInterval;
      var crvinc = (extent.Max - extent.Min) / NumberOfChks;
      for (int i = 0; i < NumberOfChks + 1; i++)
      {

        var chkreal = extent.Min + crvinc * i;
        crv.EvaluatePoint(chkreal, out IwVector3d crvPnt);
        srf.DropPoint(crvPnt, out var uvCrvOnSpnt);
        srf.EvaluatePoint(uvCrvOnSpnt, out var crvOnSPnt);
        crvPnts.Add(crvPnt);
        crvonSPnts.Add(crvOnSPnt);
      }

      var maxDist = 0.0;
      for (int i = 0; i < NumberOfChks + 1; i++)
      {
        var distB = crvPnts[i].DistanceBetween(crvonSPnts[i]);
        if (distB > maxDist)
        {
          maxDist = distB;
        }
        if (drawCrvSurfDiff)
        {
          Gfx.White();
          Gfx.DrawLine(crvPnts[i], crvonSPnts[i]);
        }

      }

      return maxDist;
    }

    /// <summary>
    /// Evaluates the UV curve at extent.Evaluate(uvCurveParam) and returns the normal of the blend
    /// section's surface at that UV point; the evaluated position is discarded.
    /// </summary>
    static void GetNormalOnBlendSection(IwBlendSection blendSec, double uvCurveParam, out IwVector3d norm)
    {

      var surf = blendSec.Surface;

      var uvCrv = blendSec.GetUVAsCurve();

      var extent = uvCrv.NaturalInterval;

      uvCrv.EvaluatePoint(extent.Evaluate(uvCurveParam), out IwVector2d UVPoint);

      var startUV = new IwVector2d(UVPoint.x, UVPoint.y);

      surf.EvaluateNormal(startUV, true, true, out var pos, out norm);


    }

    static void CheckBlendSectionsNormalFieldContinuity(List<IwBlendSection> blendSecs, double angleTolerance)
    {

      if (blendSecs.Count == 0)
      {
        return;
      }

      // The nested loops visit each unordered pair of blend sections once, and read normals at the
      // Min and Max of each section's UV interval.
      for (int i = 0; i < blendSecs.Count - 1; i++)
      {
        var FirstBlend = blendSecs[i];
        var firstCrv = FirstBlend.Curve3D;

        var firstCrvstart = firstCrv.StartPoint;
        var firstCrvend = firstCrv.EndPoint;

        var firstUvextent = FirstBlend.GetUVAsCurve().NaturalInterval;

        var u1 = firstUvextent.Min;
        var u2 = firstUvextent.Max;

        GetNormalOnBlendSection(FirstBlend, u1, out var f1N);
        GetNormalOnBlendSection(FirstBlend, u2, out var f2N);

        for (int j = i + 1; j < blendSecs.Count; j++)
        {
          var SecondBlend = blendSecs[j];
          var secondCrv = SecondBlend.Curve3D;

          var secondCrvstart = secondCrv.StartPoint;
          var secondCrvend = secondCrv.EndPoint;

          var secondUvextent = SecondBlend.GetUVAsCurve().NaturalInterval;

          var u3 = secondUvextent.Min;
          var u4 = secondUvextent.Max;

          GetNormalOnBlendSection(SecondBlend, u3, out var s3n);
          GetNormalOnBlendSection(SecondBlend, u4, out var s4n);

        }
      }
    }

    /// <summary>
    /// Builds the surface through sMorph in a fixed order: setup on ProjectionSurface, point
    /// constraints by category, then curve or blend constraints unless UsePointsOnly is set, and
    /// finally generation.
    /// </summary>
    public IwSurface? CreateFittedSurface(IwSurfaceMorphing sMorph, int i, bool selfIntersectionSurface, bool createGuideSurface, double pointTolerance, double curveTolerance, double angleToleranceDeg, double exteriorScale, double origPW,
                                         bool createCornerPatch, bool UsePointCurveWithNoBlendSections = false, bool UsePointsOnly = false, bool containedHighValence = false)
    {
      List<double> gaps = new List<double>();

      // With no curves of either kind, the point tolerance is tightened to a third, so 0.03
      // becomes 0.01.
      if (positionCurves.Count == 0 && blendSections.Count == 0)
      {
        pointTolerance = pointTolerance / 3;
      }


      // Corner patches use the points-only setup, which takes no curve tolerance and no angle
      // tolerance.
      if (createCornerPatch)
      {
        sMorph.CreateSurfaceAdvanced2_PointsOnly(ProjectionSurface, pointTolerance);
      }
      else
      {
        sMorph.CreateSurfaceAdvanced2(ProjectionSurface, curveTolerance, pointTolerance, angleToleranceDeg);
      }

      // lockEdgesNormals is the lock flag for the corner points below; it stays true unless
      // AlwaysApproximateEdges is set, and the other locks stay false.
      var lockEdgesNormals = true;
      var LockEdgePoints = false;

      bool LockInteriorPoints = false;

      var lockOpenPoints = false;
      if (AlwaysApproximateEdges)
      {
        if (blendSections.Count != 0)
        {
          LockEdgePoints = false;
          LockInteriorPoints = false;
          lockEdgesNormals = false;
        }
      }

      if (AlwaysApproximateEdges)
      {
        LockEdgePoints = false;
        LockInteriorPoints = false;
        lockEdgesNormals = false;
      }


      // Interior points are left out entirely when containedHighValence is set.
      if (!containedHighValence)
      {
        sMorph.AddPointConstraints2(interiorPoints, interiorNormals, LockInteriorPoints, false, 1.0, 0.0, gaps);
      }

      var maxInteriorGap = MaxDoubleOfArray(gaps);


      // The numeric arguments differ between the two branches. Corner patches pass 1.0/0.0001 for
      // edges, 1.0/0.0 for corners and 0.0001/0.0001 for exterior points; otherwise the calls pass
      // 1.0/0.0, 1.0/0.01 and 1.0/0.0. Only the exterior points pass true as the fourth argument.
      if (createCornerPatch)
      {
        sMorph.AddPointConstraints2(edgePoints, edgeNormals, LockEdgePoints, false, 1.0, 0.0001, gaps);
        var maxEdgeGap = MaxDoubleOfArray(gaps);

        sMorph.AddPointConstraints2(cornerPoints, cornerNormals, lockEdgesNormals, false, 1.0, 0.0, gaps);

        var maxCornerGap = MaxDoubleOfArray(gaps);


        sMorph.AddPointConstraints2(exteriorPoints, exteriorNormals, lockOpenPoints, true, 0.0001, 0.0001, gaps);


        var maxExteriorGap = MaxDoubleOfArray(gaps);
      }
      else
      {
        sMorph.AddPointConstraints2(edgePoints, edgeNormals, LockEdgePoints, false, 1.0, 0.0, gaps);
        var maxEdgeGap = MaxDoubleOfArray(gaps);

        sMorph.AddPointConstraints2(cornerPoints, cornerNormals, lockEdgesNormals, false, 1.0, 0.01, gaps);

        var maxCornerGap = MaxDoubleOfArray(gaps);


        sMorph.AddPointConstraints2(exteriorPoints, exteriorNormals, lockOpenPoints, true, 1.0, 0.0, gaps);


        var maxExteriorGap = MaxDoubleOfArray(gaps);
      }

      if (UsePointsOnly == false)
      {
        // Blend section 3D curves are appended to positionCurves and every position curve becomes
        // a position constraint; the appended curves stay in the list, so each such call adds them
        // once more.
        if (UsePointCurveWithNoBlendSections)
        {
          foreach (var item in blendSections)
          {
            positionCurves.Add(item.Curve3D);
          }


          sMorph.AddCurvePositionConstraints2(positionCurves);

        }
        else if (blendSections.Count > 0)
        {
          // Blend sections are constrained through their UV curves and continuities with a trim
          // extent of 0.05 to 0.95; when there are no blend sections and the flag above is off, no
          // curve constraint is added, so position curves are not used.
          var trimExtent = new IwExtent1d(0.05, 0.95, false);
          sMorph.AddBlendSectionConstraintsWithUV2(blendSections, sUVCurves, blendContinuities, trimExtent);

          var UseNormalWeight = true;
          var normalsTemp = new List<IwVector3d>();

          // Corner points are added a second time, unlocked, with an empty normal list and the
          // normal-weight flag set.
          sMorph.AddPointConstraints2(cornerPoints, normalsTemp, false, false, 1.0, 0.0, gaps, UseNormalWeight);

        }

      }

      // Generation uses every constraint added above, and its result, null included, is returned
      // unchanged.
      return sMorph.GenerateSurfaceFromConstraints2();




    }

  }
}
