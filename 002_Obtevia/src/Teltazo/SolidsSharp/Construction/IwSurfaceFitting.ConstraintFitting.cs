using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;


namespace Teltazo.SolidsSharp.Construction
{
  public partial class IwSurfaceFitting
  {
    /// <summary>
    /// The plane the fit is made over: normal along the mean of the unit normals (matched to
    /// points by index, zero ones left out) when they agree enough, otherwise the points'
    /// best-fit plane turned to the normals' side. It covers the projected points with a margin
    /// of 5% of its larger side, origin at the lower corner, UV in length units from (0,0).
    /// Null with fewer than three points, or points that span no area in the plane.
    /// </summary>
    public static IwPlane? CreateProjectionPlaneFromPointsAndNormals(List<IwVector3d> points, List<IwVector3d> normals)
    {
      if (points == null || points.Count < 3)
        return null;

      var normalSum = new IwVector3d(0, 0, 0);
      int normalCount = 0;
      if (normals != null)
      {
        foreach (var normal in normals)
        {
          if (normal.LengthSquared() < IwMath.ZERO_TOLERANCE_SQ)
            continue;
          normalSum = normalSum + normal.Unit();
          normalCount++;
        }
      }

      if (!IwGeometryUtilities.BestFitPlane(points, null, out var fitNormal, out var centroid))
        return null;

      // Normals that cancel out (a closed or strongly curved patch) give no view direction; the
      // best-fit plane is taken then.
      IwVector3d planeNormal;
      if (normalCount > 0 && normalSum.Length() > 0.1 * normalCount)
        planeNormal = normalSum.Unit();
      else
        planeNormal = normalSum.Dot(fitNormal) < 0.0 ? -fitNormal : fitNormal;

      planeNormal.MakeUnitOrthoVectors(null, out _, out var xAxis, out var yAxis);

      double uMin = double.MaxValue, vMin = double.MaxValue, uMax = double.MinValue, vMax = double.MinValue;
      foreach (var point in points)
      {
        var offset = point - centroid;
        double u = offset.Dot(xAxis);
        double v = offset.Dot(yAxis);
        uMin = Math.Min(uMin, u);
        uMax = Math.Max(uMax, u);
        vMin = Math.Min(vMin, v);
        vMax = Math.Max(vMax, v);
      }

      double size = Math.Max(uMax - uMin, vMax - vMin);
      if (!(size > IwMath.ZERO_TOLERANCE) || !(Math.Min(uMax - uMin, vMax - vMin) > size * 1.0e-6))
        return null;

      double margin = 0.05 * size;
      var origin = centroid + xAxis * (uMin - margin) + yAxis * (vMin - margin);
      var domain = new IwExtent2d(new IwVector2d(0.0, 0.0), new IwVector2d(uMax - uMin + 2 * margin, vMax - vMin + 2 * margin));
      return new IwPlane(origin, xAxis, yAxis, new IwVector2d(1.0, 1.0), domain);
    }

    /// <summary>
    /// Fits a surface over projectionSurface to the point lists, position curves and blend
    /// sections held here, with a variational surface refined up to maxSubdivisionLevel
    /// (CreateFittedSurface adds the constraints). The projection surface gets the
    /// parameterization the variational surface gives it, and the blend sections' 3D curves are
    /// dropped onto it as their UV curves. With filterPointsNearCurves, interior, edge and
    /// exterior points near those curves are left out (they are matched already). With
    /// usePointsOnly the points go in without their normals and no curve is added. A null
    /// morphing makes one from the tolerances and penalty scales. With checkSelfIntersection,
    /// selfIntersectionSurface tells whether the result folds over the projection surface: a
    /// sample whose normal turns away from the projection surface's normal there.
    /// </summary>
    public IwSurface? CreateFittedSurfaceFromConstraints(double pointTolerance, double curveTolerance, double angleToleranceDeg, IwSurface projectionSurface,
                                                        bool filterPointsNearCurves, bool checkSelfIntersection, bool createGuideSurface, out bool selfIntersectionSurface,
                                                        int maxSubdivisionLevel, double pointPenaltyScale, double curvePenaltyScale, double specialPenaltyScale,
                                                        bool checkPointAccuracy, IwSurfaceMorphing? morphing, bool createCornerPatch, bool usePointsOnly,
                                                        bool containedHighValence)
    {
      selfIntersectionSurface = false;
      if (projectionSurface == null)
        return null;

      ProjectionSurface = projectionSurface;
      PointTolerance = pointTolerance;
      CurveTolerance = curveTolerance;

      // The variational surface maps the projection surface to [0, size]; it is done here first,
      // so the UV curves dropped below are in the parameters the fit uses.
      projectionSurface.ApproximateUVSize(out var uvSize);
      var fitDomain = new IwExtent2d(new IwVector2d(0, 0), uvSize, false);
      if (projectionSurface is IwPlane projectionPlane)
        projectionPlane.Reparameterize(fitDomain);
      else if (projectionSurface is IwBSplineSurface projectionBSpline)
        projectionBSpline.Reparameterize(fitDomain);

      sUVCurves.Clear();
      if (!usePointsOnly)
      {
        foreach (var blendSection in blendSections)
        {
          projectionSurface.DropCurve(blendSection.Curve3D, curveTolerance, out var uvCurve);
          if (uvCurve == null)
          {
            IwAssert.Message("CreateFittedSurfaceFromConstraints: a blend section does not drop onto the projection surface");
            return null;
          }
          sUVCurves.Add(uvCurve as IwBSplineCurve ?? uvCurve.GetNURBS());
        }
      }

      if (filterPointsNearCurves && !usePointsOnly && (positionCurves.Count > 0 || blendSections.Count > 0))
      {
        var uvDomain = projectionSurface.NaturalUVDomain;
        if (interiorNormals.Count >= interiorPoints.Count)
          FilterPointsUsingCurves(interiorPoints, interiorNormals, uvDomain);
        if (edgeNormals.Count >= edgePoints.Count)
          FilterPointsUsingCurves(edgePoints, edgeNormals, uvDomain);
        if (exteriorNormals.Count >= exteriorPoints.Count)
          FilterPointsUsingCurves(exteriorPoints, exteriorNormals, uvDomain);
      }

      var sMorph = morphing ?? new IwSurfaceMorphing(pointTolerance, curveTolerance, pointPenaltyScale, curvePenaltyScale, specialPenaltyScale,
                                                     angleToleranceDeg, 0.0, 0.0, false, 0.0);
      sMorph.SubdLevel = maxSubdivisionLevel;
      sMorph.CheckPointAccuracy = checkPointAccuracy;

      // Points only: the normal lists are set aside for the fit, so every point is a position
      // constraint.
      var normalLists = (interiorNormals, edgeNormals, cornerNormals, exteriorNormals);
      if (usePointsOnly)
      {
        interiorNormals = new List<IwVector3d>();
        edgeNormals = new List<IwVector3d>();
        cornerNormals = new List<IwVector3d>();
        exteriorNormals = new List<IwVector3d>();
      }

      IwSurface? result;
      try
      {
        result = CreateFittedSurface(sMorph, 0, false, createGuideSurface, pointTolerance, curveTolerance, angleToleranceDeg, 1.0, pointPenaltyScale,
                                     createCornerPatch, false, usePointsOnly, containedHighValence);
      }
      finally
      {
        (interiorNormals, edgeNormals, cornerNormals, exteriorNormals) = normalLists;
      }

      if (result != null && checkSelfIntersection)
        selfIntersectionSurface = FoldsOverProjectionSurface(result, projectionSurface);

      return result;
    }

    /// <summary>
    /// Whether, on an 11 by 11 sample grid, the surface's normal points away (negative dot) from
    /// the projection surface's normal under it. Degenerate normals are skipped.
    /// </summary>
    static bool FoldsOverProjectionSurface(IwSurface surface, IwSurface projectionSurface)
    {
      const int samples = 10;
      var domain = surface.NaturalUVDomain;
      for (int i = 0; i <= samples; i++)
      {
        for (int j = 0; j <= samples; j++)
        {
          var uv = domain.Evaluate(i / (double)samples, j / (double)samples);
          surface.EvaluateNormal(uv, true, true, out var point, out var normal);
          if (normal.LengthSquared() < IwMath.ZERO_TOLERANCE_SQ)
            continue;
          projectionSurface.DropPoint(point, out var projectionUV);
          projectionSurface.EvaluateNormal(projectionUV, true, true, out var projectionNormal);
          if (normal.Dot(projectionNormal) < 0.0)
            return true;
        }
      }
      return false;
    }
  }
}
