/*
 * Builds faces, wire edges and whole breps from surfaces, trim curves, poly-faces and projected
 * curves, and adds them to this brep or to a new one. Most face builders call
 * CreateFaceInRegionFromSurface or MakeFaceWithCurves on the infinite region, so each new face
 * comes with its own shell. Planar faces from 3D curves go through CreatePlanarFacesWith3DCurves.
 * That method calls my_make_faces_with_curves, which merges the curves onto one big planar face,
 * joins neighbouring pieces and uses my_mark_faces_to_delete to drop every other region. Several
 * builders work in a scratch IwBrep first and then either merge its result into this brep or copy
 * curves out of it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Construction;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Polygon;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Brep
{
  public partial class IwBrep : IwAObject
  {
    /// <summary>
    /// Copies the edge's NURBS curve and moves every control point of the copy onto crPoint, so the
    /// copy collapses to that point. For degree 1 the blend is a ruled surface in U between the
    /// edge curve and the collapsed copy, which gives a triangular patch. For any other degree
    /// rpBlendSurface keeps the null set at the start.
    /// </summary>
    public void CreateEdgePointBlend(int lBlendDegree, double dBlendScale, IwEdgeuse cpEdgeuse1, IwVector3d crPoint, out IwSurface rpBlendSurface)
    {
      rpBlendSurface = null;
      IwBSplineCurve rCurve1 = cpEdgeuse1.Edge.CreateNURBSTrimmedCurve();
      if (rCurve1.Degree == 3)
      {
        // Only cubic edge curves get their knot spacing dampened, and this happens before the copy
        // is made, so both rails of the ruled surface share the same knots.
        rCurve1.DampenKnotSpacing(2.0, 3);
      }
      IwBSplineCurve rCurve2 = new IwBSplineCurve(rCurve1);
      int lNumControlPoints = rCurve2.NumberControlPoints;
      for (int lIndex = 0; lIndex < lNumControlPoints; ++lIndex)
      {
        IwVector3d rPoint = IwVector3d.Zero;
        double rdWeight;
        rCurve2.GetControlPoint(IwControlPointFormType.HomogeneousRational, lIndex, ref rPoint, out rdWeight);
        rCurve2.SetControlPoint(IwControlPointFormType.HomogeneousRational, lIndex, crPoint, 1.0);
      }
      if (lBlendDegree == 1)
      {
        rpBlendSurface = IwRuledSurfaceCreator.CreateRuledSurface(rCurve1, rCurve2, IwSrfParamType.UDirection, 1E-10);
        return;
      }
    }
    /// <summary>
    /// Makes one face in the infinite region, bounded by the natural trim of crUVDomain; the shell
    /// that is created is thrown away.
    /// </summary>
    public void CreateFaceFromSurface(IwSurface pSurface, IwExtent2d crUVDomain, out IwFace rpNewFace)
    {
      IwShell rpNewShellArg;
      CreateFaceInRegionFromSurface(this.InfiniteRegion, pSurface, crUVDomain, out rpNewShellArg, out rpNewFace);
    }
    /// <summary>
    /// Splits the surface at knots whose continuity falls to eOptContinuityToSplit and makes one
    /// naturally trimmed face per piece. EditingEnabled and MakeComposites are forced on during the
    /// work, and the finally block restores the caller's values even if an exception is thrown.
    /// </summary>
    public void CreateFacesFromSurface(IwSurface pSurface, IwExtent2d crUVDomain, IwContinuityType eOptContinuityToSplit, List<IwFace> rNewFaces)
    {
      IwAssert.NotNull(pSurface);
      rNewFaces.Clear();
      bool editingEnabled = this.EditingEnabled;
      this.EditingEnabled = true;
      bool makeComposites = this.MakeComposites;
      this.MakeComposites = true;
      try
      {
        List<double> num1 = new List<double>();
        List<double> num2 = new List<double>();
        // num1 receives the U split values and num2 the V split values.
        pSurface.FindKnotsByMaxContinuity(eOptContinuityToSplit, false, num1, num2);
        List<IwSurface> iwSurfaceList1 = new List<IwSurface>();
        if (num1.Count == 0)
        {
          iwSurfaceList1.Add(pSurface);
        }
        else
        {
          // The U pass cuts one piece off at a time: the first half is kept, the old surface is
          // unlinked, and the second half is cut by the next value. Example on U in [0,1] with
          // knots {0.3, 0.6}: [0,0.3] is kept, then [0.3,1] is split into [0.3,0.6] and [0.6,1],
          // which gives three strips.
          IwSurface pSurface2 = pSurface;
          for (int index = 0; index < num1.Count; ++index)
          {
            double rdValue = num1[index];
            IwSurface rpFirstSurface = null;
            IwSurface rpSecondSurface = null;
            IwExtent2d naturalUvDomain = pSurface2.NaturalUVDomain;
            IwExtent1d iwExtent1d = new IwExtent1d(naturalUvDomain.Min.x, naturalUvDomain.Max.x, false);
            // A value within 1e-5 of either end of the current piece's U range would leave an
            // empty sliver, so it is skipped.
            if (!iwExtent1d.IsValueOnBoundary(rdValue, 1E-05))
            {
              pSurface2.SplitAt(rdValue, IwSrfParamType.UDirection, out rpFirstSurface, out rpSecondSurface);
              iwSurfaceList1.Add(rpFirstSurface);
              pSurface2.Unlink();
              pSurface2 = rpSecondSurface;
            }
          }
          // The last remainder is added here. If no split happened, this is the original surface
          // itself.
          iwSurfaceList1.Add(pSurface2);
        }
        List<IwSurface> iwSurfaceList2 = new List<IwSurface>(16);
        if (num2.Count == 0)
        {
          iwSurfaceList2.AddRange(iwSurfaceList1);
        }
        else
        {
          // Every U strip is cut by every V value in the same way, so the U and V cuts form a
          // grid. A strip that gets split is unlinked once it has been cut.
          for (int index1 = 0; index1 < iwSurfaceList1.Count; ++index1)
          {
            IwSurface pSurface2 = iwSurfaceList1[index1];
            for (int index2 = 0; index2 < num2.Count; ++index2)
            {
              double rdValue = num2[index2];
              IwSurface rpFirstSurface = null;
              IwSurface rpSecondSurface = null;
              IwExtent2d naturalUvDomain = pSurface2.NaturalUVDomain;
              IwExtent1d iwExtent1d = new IwExtent1d(naturalUvDomain.Min.y, naturalUvDomain.Max.y, false);
              if (!iwExtent1d.IsValueOnBoundary(rdValue, 1E-05))
              {
                pSurface2.SplitAt(rdValue, IwSrfParamType.VDirection, out rpFirstSurface, out rpSecondSurface);
                iwSurfaceList2.Add(rpFirstSurface);
                pSurface2.Unlink();
                pSurface2 = rpSecondSurface;
              }
            }
            iwSurfaceList2.Add(pSurface2);
          }
        }
        for (int index = 0; index < iwSurfaceList2.Count; ++index)
        {
          IwSurface iwSurface = iwSurfaceList2[index];
          // Each face uses its own piece's natural domain, not crUVDomain, so the pieces together
          // cover the whole surface.
          IwExtent2d naturalUvDomain = iwSurface.NaturalUVDomain;
          IwShell rpNewShellArg;
          IwFace rpNewFaceArg;
          this.CreateFaceInRegionFromSurface(this.InfiniteRegion, iwSurface, naturalUvDomain, out rpNewShellArg, out rpNewFaceArg);
          rpNewFaceArg.SetIsNaturallyTrimmed(true);
          rNewFaces.Add(rpNewFaceArg);
        }
      }
      finally
      {
        this.EditingEnabled = editingEnabled;
        this.MakeComposites = makeComposites;
      }
    }
    /// <summary>
    /// Turns a set of UV trim curves into a trimmed face on pSurface. The curves are first built
    /// into a planar face inside a scratch brep, which sorts them into an oriented boundary loop.
    /// That loop is then turned back into UV curves for pSurface. Any exception raised in the try
    /// block falls back to an untrimmed face over the surface's whole natural domain.
    /// </summary>
    public void CreateFacesFromTrimBag(IwSurface pSurface, List<IwBSplineCurve> crUVCurves, List<IwFace> rNewFaces)
    {
      rNewFaces.Clear();
      List<IwCurve> iwCurveList = new List<IwCurve>();
      for (int index = 0; index < crUVCurves.Count; ++index)
      {
        IwCurve rpNewCurve;
        // Copies are changed to 3D, so the caller's UV curves are left untouched.
        crUVCurves[index].Copy(out rpNewCurve);
        rpNewCurve.ConvertTo3D();
        iwCurveList.Add(rpNewCurve);
      }
      IwBrep iwBrep = new IwBrep();
      // The scratch brep uses a fixed tolerance of 1e-5, not this brep's tolerance.
      iwBrep.SetTolerance(1E-05, false);
      List<IwFace> rNewFaceArg = new List<IwFace>(16);
      try
      {
        iwBrep.CreatePlanarFacesWith3DCurves(iwBrep.InfiniteRegion, iwCurveList, 1E-05, rNewFaceArg, false, true);
        if(rNewFaceArg.Count == 0)
        {
          IwAssert.Fails();
        }
        IwFace iwFace = rNewFaceArg[0];
        List<IwLoop> rLoops = new List<IwLoop>(16);
        iwFace.GetLoops(rLoops);
        // Only the first loop of the first planar face is used, so inner loops and any other faces
        // are ignored.
        IwLoop iwLoop = rLoops[0];
        List<int> crLoopCurveCounts = new List<int>();
        List<IwCurve> rLoopCurves = new List<IwCurve>();
        Dictionary<IwEdgeuse, IwCurve> convertedEdgeuseCurveMap;
        iwFace.CreateLoopOrientedTrimBoundary(iwLoop, false, false, crLoopCurveCounts, rLoopCurves, out convertedEdgeuseCurveMap, null);
        List<IwOrientationType> iwOrientationTypeList = new List<IwOrientationType>();
        for (int index = 0; index < rLoopCurves.Count; ++index)
        {
          // The ordered boundary curves go back to 2D so they can serve as UV trim curves. Each
          // one is marked as having the same orientation, because CreateLoopOrientedTrimBoundary
          // has already ordered them.
          rLoopCurves[index].ConvertTo2D();
          iwOrientationTypeList.Add(IwOrientationType.SameOrientation);
        }
        List<IwVector3d> crLoopPointsArg = new List<IwVector3d>();
        IwRegion rpNewRegionArg;
        IwShell rpNewShellArg;
        IwFace rpNewFaceArg;
        // No 3D curves are passed, so the face is defined by UV curves alone. The face orientation
        // is set opposite to the surface.
        this.MakeFaceWithCurves(this.InfiniteRegion, crLoopCurveCounts, (List<IwCurve>) null, rLoopCurves, iwOrientationTypeList, crLoopPointsArg, pSurface, pSurface.NaturalUVDomain, IwOrientationType.OppositeOrientation, out rpNewRegionArg, out rpNewShellArg, out rpNewFaceArg);
        rNewFaces.Add(rpNewFaceArg);
      }
      catch
      {
        IwFace rpNewFace;
        this.CreateFaceFromSurface(pSurface, pSurface.NaturalUVDomain, out rpNewFace);
        rNewFaces.Add(rpNewFace);
      }
    }
    /// <summary>
    /// Makes a face on pSurfaceArg trimmed to the boundary of crUVDomain. The surface's natural
    /// trim curves (3D, UV and orientations) form a single loop, whose curve count is the number of
    /// 3D curves.
    /// </summary>
    public void CreateFaceInRegionFromSurface(IwRegion pRegionArg, IwSurface pSurfaceArg, IwExtent2d crUVDomain, out IwShell rpNewShellArg, out IwFace rpNewFaceArg)
    {
      IwAssert.NotNull(pRegionArg);
      IwAssert.NotNull(pSurfaceArg);
      IwBrep pBrepArg = this;
      IwExtent2d periodicUvDomain = pSurfaceArg.PeriodicUVDomain.ConvertToExtent2d();
      List<IwCurve> lOpt3DCurvesArg = new List<IwCurve>();
      List<IwCurve> rLUVCurves = new List<IwCurve>();
      List<IwOrientationType> rLCurveOrientations = new List<IwOrientationType>();
      pSurfaceArg.CreateNaturalTrimCurves(crUVDomain, IwSrfParamType.UDirection, true, lOpt3DCurvesArg, rLUVCurves, rLCurveOrientations, false);
      if (lOpt3DCurvesArg.Count > 0 && lOpt3DCurvesArg[0] == null)
      {
        IwAssert.Fails();
      }
      List<int> crCurveLoopsArg = new List<int>();
      crCurveLoopsArg.Add(lOpt3DCurvesArg.Count);
      List<IwVector3d> crLoopPointsArg = new List<IwVector3d>();
      if (lOpt3DCurvesArg.Count > 0 && lOpt3DCurvesArg[0] == null)
      {
        IwAssert.Fails();
      }
      IwRegion rpNewRegionArg;
      pBrepArg.MakeFaceWithCurves(pRegionArg, crCurveLoopsArg, lOpt3DCurvesArg, rLUVCurves, rLCurveOrientations, crLoopPointsArg, pSurfaceArg, crUVDomain, IwOrientationType.SameOrientation, out rpNewRegionArg, out rpNewShellArg, out rpNewFaceArg);
      if (rpNewFaceArg == null)
      {
        return;
      }
      // The flag is set only when MakeFaceWithCurves actually returned a face.
      rpNewFaceArg.m_bNaturalTrimming = true;
    }


    /// <summary>
    /// The curve's values at the two ends of crInterval become the vertex positions. A new shell
    /// holds the start vertex, and the wire edge then runs from it to a new vertex at the end
    /// point.
    /// </summary>
    public void CreateWireEdgeFromCurve(IwCurve pCurve, IwExtent1d crInterval, out IwEdge rpNewWireEdge)
    {
      IwVector3d rPoint1 = new IwVector3d();
      IwVector3d rPoint2 = new IwVector3d();
      pCurve.EvaluatePoint(crInterval.Min, out rPoint1);
      pCurve.EvaluatePoint(crInterval.Max, out rPoint2);
      IwRegion pRegion = this.InfiniteRegion;
      IwAssert.NotNull(pRegion);
      IwVertex rpVertex1;
      IwShell rpNewShellArg;
      this.MakeShellVertex(pRegion, rPoint1, out rpNewShellArg, out rpVertex1);
      IwVertex rpVertex2;
      this.MakeWireEdgeVertex(pRegion, rpVertex1, pCurve, crInterval, IwOrientationType.SameOrientation, rPoint2, out rpNewWireEdge, out rpVertex2);
    }
    /// <summary>
    /// Turns each poly-face into a face in its own scratch brep and combines the results into one
    /// new brep, which is then sewn at the poly-brep's tolerance. Poly-faces whose first conversion
    /// throws are kept aside by index for a second pass.
    /// </summary>
    public static void CreateFromPolyBrep(IwPolyBrep crPolyBrep, out IwBrep rpBrep)
    {
      rpBrep = null;
      List<IwPolyFace> polyFaces = crPolyBrep.GetPolyFaces();
      IwBrep brep1 = new IwBrep();
      IwAssert.NotNull(brep1);
      brep1.SetTolerance(crPolyBrep.Tolerance, false);
      brep1.EditingEnabled = true;
      List<int> intList = new List<int>();
      for (int index = 0; index < polyFaces.Count; ++index)
      {
        IwBrep brep2 = new IwBrep();
        // This checks brep1 again, not the brep2 just made.
        IwAssert.NotNull(brep1);
        brep2.SetTolerance(crPolyBrep.Tolerance, false);
        brep2.EditingEnabled = true;
        IwFace rpNewFaceArg;
        try
        {
          brep2.MakeFaceFromPolyFace(polyFaces[index], out rpNewFaceArg);
        }
        catch
        {
          intList.Add(index);
          continue;
        }
        // Merging with CombineOnly copies the scratch faces into brep1 as they are; the faces are
        // joined only later, by SewFaces.
        int lMergeExtentType = 0;
        brep1.MergeBrep(brep2, IwMergeOperationType.CombineOnly, lMergeExtentType, false);
      }
      for (int index1 = 0; index1 < intList.Count; ++index1)
      {
        List<IwPolyFace> rAPolyFaces = new List<IwPolyFace>();
        IwPolyFace iwPolyFace = polyFaces[intList[index1]];
        // A failed poly-face is triangulated if it is not planar, and the original poly-face is
        // added after its pieces and tried again as well. Exceptions here are not caught, so they
        // reach the caller.
        iwPolyFace.TriangulateNonPlanar(rAPolyFaces);
        rAPolyFaces.Add(iwPolyFace);
        for (int index2 = 0; index2 < rAPolyFaces.Count; ++index2)
        {
          IwBrep brep2 = new IwBrep();
          IwAssert.NotNull(brep1);
          brep2.SetTolerance(crPolyBrep.Tolerance, false);
          brep2.EditingEnabled = true;
          IwFace rpNewFaceArg;
          brep2.MakeFaceFromPolyFace(rAPolyFaces[index2], out rpNewFaceArg);
          if (rpNewFaceArg != null)
          {
            int lMergeExtentType = 0;
            brep1.MergeBrep(brep2, IwMergeOperationType.CombineOnly, lMergeExtentType, false);
          }
        }
      }
      double tolerance = brep1.Tolerance;
      int rnSplitEdgeCount;
      int rnSplitFaceCount;
      double rdMaxAngleBetweenFaces;
      double rdMaxAngleBetweenSplitEdges;
      // Sewing joins faces that share an edge within the brep's tolerance. The split and angle
      // results are not used.
      brep1.SewFaces(tolerance, out rnSplitEdgeCount, out rnSplitFaceCount, out rdMaxAngleBetweenFaces, out rdMaxAngleBetweenSplitEdges);
      rpBrep = brep1;
    }
    /// <summary>
    /// Projects a 3D curve along surface normals onto each face. The result is trimmed to the face,
    /// and the 3D curves, UV curves and owning faces are appended to whichever output lists are not
    /// null.
    /// </summary>
    public void CreateNormalProjectionCurves(IwBSplineCurve crCurveToProject, List<IwFace> crFaces, double d3DApproximationTol, List<IwCurve> pOpt3DProjectedCurves, List<IwCurve> pOptUVProjectedCurves, List<IwFace> pOptFaceOfUVCurves)
    {
      if (pOpt3DProjectedCurves != null)
      {
        pOpt3DProjectedCurves.Clear();
      }
      if (pOptUVProjectedCurves != null)
      {
        pOptUVProjectedCurves.Clear();
      }
      if (pOptFaceOfUVCurves != null)
      {
        pOptFaceOfUVCurves.Clear();
      }
      // A face is only trusted if the projection lies within a tenth of the curve's approximate
      // length. Example: a curve about 40 long gives a limit of 4.
      double num = crCurveToProject.ApproximateLength(crCurveToProject.NaturalInterval, 5) / 10.0;
      List<IwCurve> crUVCurvesArg1 = new List<IwCurve>();
      List<IwCurve> curvesArg1 = new List<IwCurve>();
      for (int index = 0; index < crFaces.Count; ++index)
      {
        IwFace crFaceArg = crFaces[index];
        IwExtent2d uvDomain = crFaceArg.UVDomain;
        IwSurface surface = crFaceArg.Surface;
        List<IwCurve> crCurvesToLift = new List<IwCurve>();
        List<IwCurve> crOffsetUVCurves = new List<IwCurve>();
        double rdLiftToleranceDistance;
        double rDistanceBetweenCurves;
        // DropAndTrimCurve writes the UV pieces of the curve that fall inside the face's domain,
        // and reports how far from the surface the projection lies.
        surface.DropAndTrimCurve(in uvDomain,crCurveToProject, crCurveToProject.NaturalInterval, d3DApproximationTol, out rdLiftToleranceDistance, out rDistanceBetweenCurves, crOffsetUVCurves);
        if (crOffsetUVCurves.Count != 0)
        {
          // Faces whose projection is too far off are skipped only when there are several faces to
          // choose from; a single face is always used.
          if (rdLiftToleranceDistance > num && crFaces.Count > 1)
            continue;
          for (int index1 = 0; index1 < crOffsetUVCurves.Count; ++index1)
          {
            IwCurve uvCurve = crOffsetUVCurves[index1];
            IwCurve rLifted3DCurve;
            // Each UV piece is lifted back into 3D on the face's surface, so
            // CreateCurvesByTrimming gets matching 3D and UV lists.
            surface.LiftCurve(crFaceArg.UVDomain, uvCurve, uvCurve.NaturalInterval, d3DApproximationTol, out rdLiftToleranceDistance, out rLifted3DCurve, true);
            if (rLifted3DCurve == null)
            {
              IwAssert.Fails();
            }
            crCurvesToLift.Add(rLifted3DCurve);
          }
          List<IwCurve> crUVCurvesArg2 = new List<IwCurve>();
          for (int index1 = 0; index1 < crOffsetUVCurves.Count; ++index1)
          {
            crUVCurvesArg2.Add(crOffsetUVCurves[index1]);
          }
          double? d3ApproximationTol = new double?(d3DApproximationTol);
          List<IwCurve> crUVCurvesArg3 = crUVCurvesArg1;
          List<IwCurve> crCurvesArg1 = curvesArg1;
          bool flag = false;
          // CreateCurvesByTrimming writes the 3D results into curvesArg1 and the UV results into
          // crUVCurvesArg1. These two lists are shared across all faces.
          crFaceArg.CreateCurvesByTrimming(d3ApproximationTol, crCurvesToLift, crUVCurvesArg2, crCurvesArg1, crUVCurvesArg3, flag);
          if (pOptFaceOfUVCurves != null && crUVCurvesArg1.Count > 0)
          {
            for (int index1 = 0; index1 < crUVCurvesArg1.Count; ++index1)
            {
              // The face is added once per UV curve, so when the UV list is also requested, the
              // face list lines up with it index by index.
              pOptFaceOfUVCurves.Add(crFaceArg);
            }
          }
          if (pOpt3DProjectedCurves != null && crUVCurvesArg1.Count > 0)
          {
            pOpt3DProjectedCurves.AddRange(curvesArg1);
            // Clearing after each copy keeps the results of earlier faces from being added twice.
            curvesArg1.Clear();
          }
          if (pOptUVProjectedCurves != null && crUVCurvesArg1.Count > 0)
          {
            pOptUVProjectedCurves.AddRange(crUVCurvesArg1);
            crUVCurvesArg1.Clear();
          }
        }
      }
    }
    /// <summary>
    /// Works like the normal projection, but each face's surface projects along crProjectionVector,
    /// and no face is skipped for distance. The optional tolerances go to the surface projection
    /// and the trimming as they are given.
    /// </summary>
    public void CreateParallelProjectionCurves(IwBSplineCurve crCurveToProject, IwVector3d crProjectionVector, List<IwFace> crFacesToProjectTo, double? cpdOptProjectionDistance, double? cpdOpt3DApproximationTol, double? cpdOptAngleTolRadians, List<IwCurve> pOpt3DProjectedCurves, List<IwCurve> pOptUVProjectedCurves, List<IwFace> pOptFaceOfUVCurves)
    {
      if (pOpt3DProjectedCurves != null)
      {
        pOpt3DProjectedCurves.Clear();
      }
      if (pOptUVProjectedCurves != null)
      {
        pOptUVProjectedCurves.Clear();
      }
      if (pOptFaceOfUVCurves != null)
      {
        pOptFaceOfUVCurves.Clear();
      }
      List<IwCurve> crUVCurvesArg1 = new List<IwCurve>();
      List<IwCurve> crCurvesArg1 = new List<IwCurve>();
      List<IwFace> iwFaceList = new List<IwFace>();
      // The faces are copied into a local list, so the loop runs over a fixed snapshot of the
      // caller's list.
      iwFaceList.AddRange(crFacesToProjectTo);
      for (int index = 0; index < iwFaceList.Count; ++index)
      {
        List<IwCurve> crUVCurvesToLift = new List<IwCurve>();
        List<IwCurve> crOffsetUVCurves = new List<IwCurve>();
        iwFaceList[index].Surface.CreateParallelProjectionCurves(iwFaceList[index].UVDomain, crCurveToProject, crProjectionVector, cpdOptProjectionDistance, cpdOpt3DApproximationTol, cpdOptAngleTolRadians, crUVCurvesToLift, crOffsetUVCurves);
        iwFaceList[index].CreateCurvesByTrimming(cpdOpt3DApproximationTol, crUVCurvesToLift, crOffsetUVCurves, crCurvesArg1, crUVCurvesArg1, false);
        if (pOptFaceOfUVCurves != null)
        {
          for (int index1 = 0; index1 < crUVCurvesArg1.Count; ++index1)
          {
            pOptFaceOfUVCurves.Add(iwFaceList[index]);
          }
        }
        if (pOpt3DProjectedCurves != null)
        {
          pOpt3DProjectedCurves.AddRange(crCurvesArg1);
          crCurvesArg1.Clear();
        }
        if (pOptUVProjectedCurves != null)
        {
          pOptUVProjectedCurves.AddRange(crUVCurvesArg1);
          crUVCurvesArg1.Clear();
        }
      }
    }
    /// <summary>
    /// Marks the face of pLoopArg and walks depth-first across manifold edges into unmarked
    /// neighbouring faces, adding one level to the depth at each crossing. A face is added to
    /// raFacesArg only when the call that first reaches it has an even depth. Starting at depth 0,
    /// the start face is added, its neighbours are kept, their neighbours are added, and so on,
    /// like a checkerboard.
    /// </summary>
    public static void my_mark_faces_to_delete(List<IwFace> raFacesArg, IwLoop pLoopArg, int nRecLevelArg)
    {
      IwFace face = pLoopArg.Face;
      face.Mark();
      bool flag = nRecLevelArg % 2 == 0;
      List<IwLoop> crLoops = new List<IwLoop>();
      face.GetLoops(crLoops);
      for (int index = 0; index < crLoops.Count; ++index)
      {
        IwLoop iwLoop1 = crLoops[index];
        List<IwEdge> crEdges = new List<IwEdge>();
        iwLoop1.GetEdges(crEdges);
        for (int index1 = 0; index1 < crEdges.Count; ++index1)
        {
          IwEdge iwEdge = crEdges[index1];
          if (!iwEdge.IsWire() && !iwEdge.IsLamina() && iwEdge.IsManifold())
          {
            IwEdgeuse primaryEdgeuse = iwEdge.PrimaryEdgeuse;
            // The radial edgeuse normally belongs to the neighbouring face. If it is on this face,
            // the primary edgeuse is the one on the other side.
            IwLoop iwLoop2 = primaryEdgeuse.Radial.Loopuse.Loop;
            if (iwLoop2.Face == face)
            {
              iwLoop2 = primaryEdgeuse.Loopuse.Loop;
            }
            if (!iwLoop2.Face.IsMarked())
            {
              my_mark_faces_to_delete(raFacesArg, iwLoop2, nRecLevelArg + 1);
            }
          }
        }
      }
      // The add happens after the children have been visited, so faces deeper in the walk come
      // before this one in the list.
      if (!flag)
      {
        return;
      }
      raFacesArg.Add(pLoopArg.Face);
    }
    /// <summary>
    /// Builds faces by cutting one big face on pSurfaceArg with the 3D curves and then deleting
    /// every other region. Only 3D curves are accepted: UV curves or loop points make the
    /// assertions fail. Faces that survive are returned in the order they were created.
    /// </summary>
    public static void my_make_faces_with_curves(IwRegion pRegionArg, List<int> crCurveLoopsArg, List<IwCurve> cpOpt3DCurvesArg, List<IwBSplineCurve> cpOptUVCurvesArg, List<IwOrientationType> crCurveOrientations, List<IwVector3d> crLoopPointsArg, IwSurface pSurfaceArg, out IwShell rpNewShellArg, List<IwFace> rResultingFaces, bool removeTopologicalVertices = true)
    {
      IwBrep brep = pRegionArg.Brep;
      rResultingFaces.Clear();
      if (cpOptUVCurvesArg != null)
      {
        IwAssert.Fails();
      }
      if (crLoopPointsArg.Count != 0)
      {
        IwAssert.Fails();
      }
      IwAssert.NotNull((object) cpOpt3DCurvesArg);
      double tolerance = brep.Tolerance;
      IwFace rpNewFaceArg;
      // The first face covers the whole natural domain of the surface, and its single loop is
      // where the deletion walk begins.
      brep.CreateFaceInRegionFromSurface(pRegionArg, pSurfaceArg, pSurfaceArg.NaturalUVDomain, out rpNewShellArg, out rpNewFaceArg);
      List<IwFace> iwFaceList = new List<IwFace>();
      iwFaceList.Add(rpNewFaceArg);
      List<IwLoop> rLoops = new List<IwLoop>();
      rpNewFaceArg.GetLoops(rLoops);
      if (rLoops.Count != 1)
      {
        IwAssert.Fails();
      }
      IwLoop loopArg = rLoops[0];
      List<IwFace> iwFaceList1 = new List<IwFace>(32);
      List<IwEdge> iwEdgeList1 = new List<IwEdge>(128);
      brep.EditingEnabled = true;
      brep.MakeComposites = true;
      // Merging the curves onto the surface splits the big face; the new faces go to iwFaceList1.
      brep.MergeCurvesOnSurface(rpNewFaceArg.Surface, brep.Tolerance, cpOpt3DCurvesArg, null, iwFaceList1, iwEdgeList1, false, false, false);
      iwFaceList.AddRange(iwFaceList1);
      List<IwEdge> iwEdgeList2 = new List<IwEdge>(iwFaceList.SelectMany<IwFace, IwEdge>((Func<IwFace, IEnumerable<IwEdge>>) (f => f.EnumerateEdges())).Distinct<IwEdge>());
      IwEdge pEdgeArg = null;
      // A manifold edge whose two uses are on the same face separates nothing, so it is deleted.
      // The last lamina edge found is remembered for the next step.
      foreach (IwEdge iwEdge in iwEdgeList2)
      {
        if (iwEdge.IsManifold())
        {
          IwEdgeuse primaryEdgeuse = iwEdge.PrimaryEdgeuse;
          IwEdgeuse radial = primaryEdgeuse.Radial;
          if (primaryEdgeuse.Face == radial.Face)
          {
            brep.DeleteEdge(iwEdge, false);
          }
        }
        else if (iwEdge.IsLamina())
        {
          pEdgeArg = iwEdge;
        }
      }
      // Collects every other face that touches the lamina edge's face through one of its edges or
      // their start vertices. Manifold edges between two such faces are deleted, which joins those
      // neighbours into one region.
      if (pEdgeArg != null)
      {
        List<IwFace> rFaces = new List<IwFace>();
        HashSet<IwFace> iwFaceSet = new HashSet<IwFace>();
        IwFace face = pEdgeArg.PrimaryEdgeuse.Face;
        foreach (IwEdge iwEdge in face.GetEdges())
        {
          iwEdge.GetFaces(rFaces);
          foreach (IwFace iwFace in rFaces)
          {
            if (iwFace != face)
            {
              iwFaceSet.Add(iwFace);
            }
          }
          iwEdge.StartVertex.GetFaces(rFaces);
          foreach (IwFace iwFace in rFaces)
          {
            if (iwFace != face)
            {
              iwFaceSet.Add(iwFace);
            }
          }
        }
        foreach (IwEdge iwEdge in new List<IwEdge>(iwFaceList.SelectMany<IwFace, IwEdge>((Func<IwFace, IEnumerable<IwEdge>>) (f => f.GetEdges())).Distinct<IwEdge>()))
        {
          if (iwEdge.IsManifold())
          {
            IwEdgeuse primaryEdgeuse = iwEdge.PrimaryEdgeuse;
            IwEdgeuse radial = primaryEdgeuse.Radial;
            if (iwFaceSet.Contains(primaryEdgeuse.Face) && iwFaceSet.Contains(radial.Face))
            {
              brep.DeleteEdge(iwEdge, false);
            }
          }
          else if (iwEdge.IsLamina())
          {
            pEdgeArg = iwEdge;
          }
        }
      }
      List<IwFace> rFacesToDelete = new List<IwFace>();
      // Depth 0 starts at the big face's outer loop, so the region touching the outer boundary is
      // among those deleted.
      my_mark_faces_to_delete(rFacesToDelete, loopArg, 0);
      int count = iwFaceList.Count;
      brep.DeleteFacesAndSurroundingWireEdgesVertices(rFacesToDelete, false, removeTopologicalVertices);
      for (int index = 0; index < rFacesToDelete.Count; ++index)
      {
        IwFace iwFace = rFacesToDelete[index];
        --count;
        // Deleted faces are set to null in iwFaceList rather than removed, so the following loop
        // can keep the creation order of the survivors.
        iwFaceList[iwFaceList.IndexOf(iwFace)] = null;
      }
      for (int index = 0; index < iwFaceList.Count; ++index)
      {
        IwFace iwFace = iwFaceList[index];
        if (iwFace != null)
        {
          rResultingFaces.Add(iwFace);
        }
      }
    }

    /// <summary>
    /// Fits a plane through the 3D curves and sorts them into loops, then builds the faces with
    /// my_make_faces_with_curves. Any failure, or a result with no faces, gives IwStatus.Error.
    /// </summary>
    public IwStatus CreatePlanarFacesWith3DCurves(IwRegion pRegionArg, List<IwCurve> cr3DCurvesArg, double d3DToleranceArg, List<IwFace> rNewFaces, bool flipSurface = false, bool removeTopologicalVertices = true)
    {
      IwBrep lBrepArg = this;
      try
      {
        rNewFaces.Clear();
        double tolerance = lBrepArg.Tolerance;
        List<IwCurve> rLoopUvCurves = new List<IwCurve>();
        List<IwBSplineCurve> crUVCurvesArg = null;
        List<int> crLoopCurveCounts = new List<int>();
        List<IwVector3d> crLoopPointsArg = new List<IwVector3d>();
        List<IwOrientationType> crCurveOrientations = new List<IwOrientationType>();
        IwSurface rpSurface = null;
        try
        {
          IwSurface.CreatePlaneWith3DCurves(cr3DCurvesArg, tolerance, out rpSurface, crLoopCurveCounts, rLoopUvCurves, crCurveOrientations);
        }
        catch
        {
          // If the plane fitting throws after the surface has already been produced, building goes
          // on with that surface.
          if (rpSurface == null)
            return IwStatus.Error;
        }
        if (rpSurface == null)
          return IwStatus.Error;
        // Swapping U and V reverses the plane's normal, which flips the faces that are built.
        if (flipSurface)
          rpSurface.SwapUV();
        IwShell rpNewShellArg;
        my_make_faces_with_curves(pRegionArg, crLoopCurveCounts, rLoopUvCurves, crUVCurvesArg, crCurveOrientations, crLoopPointsArg, rpSurface, out rpNewShellArg, rNewFaces, removeTopologicalVertices);
        if (rNewFaces.Count == 0)
          return IwStatus.Error;
      }
      catch
      {
        return IwStatus.Error;
      }
      return IwStatus.Success;
    }
    /// <summary>
    /// Returns only the first face that CreatePlanarFacesWith3DCurves builds, and gives Error when
    /// none is built.
    /// </summary>
    public IwStatus CreatePlanarFaceWith3DCurves(IwRegion pRegionArg, List<IwCurve> cr3DCurvesArg, double d3DToleranceArg, out IwFace rpNewFaceArg, bool flipSurface = false, bool removeTopologicalVertices = true)
    {
      rpNewFaceArg = null;
      List<IwFace> rNewFaces = new List<IwFace>(32);
      if (this.CreatePlanarFacesWith3DCurves(pRegionArg, cr3DCurvesArg, d3DToleranceArg, rNewFaces, flipSurface, removeTopologicalVertices) != IwStatus.Success)
        return IwStatus.Error;
      if (rNewFaces.Count > 0)
      {
        rpNewFaceArg = rNewFaces[0];
        return IwStatus.Success;
      }
      return IwStatus.Error;
    }
  }
}
