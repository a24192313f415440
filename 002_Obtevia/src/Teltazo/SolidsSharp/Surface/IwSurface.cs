using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Obtevia;
using Teltazo.SolidsSharp.Performance;
using Obtevia.Utils;
using System.Collections.Concurrent;

namespace Teltazo.SolidsSharp.Surface
{
public abstract partial class IwSurface : IwAObject
{
   /// <summary>
   /// Returns the surface as a B-spline surface; each concrete surface type supplies its own
   /// conversion.
   /// </summary>
   public abstract IwBSplineSurface GetSplineRepresentation();

   public abstract void AdjustSTEPUVDomain(IwExtent2d crNewSTEPUVDomain);

   public abstract IwSurface CreateMirrorSurface(in IwAxis2Placement mirrorPlane);

   public abstract void Evaluate(IwVector2d crUV, int lHighestUDeriv, int lHighestVDeriv, bool bUFromLeft, bool bVFromLeft, bool bOnlyUpperHalf, Span2d<IwVector3d> aDerivatives);

   public abstract int GetDegree(IwSrfParamType eSurfParam);
 
   public abstract void Reverse(IwSrfParamType eSurfParam);

   public abstract void SplitAt(double dParam, IwSrfParamType eSurfParam, out IwSurface rpLeftSurface, out IwSurface rpRightSurface);

   public abstract void SwapUV();

   public abstract void Transform(IwAxis2Placement crRotateNMove, IwVector3d? cpOptScale = null);

   public abstract void TrimWithDomain(IwExtent2d crTrimUVDomain);

   public IwSurface()
   {
   }

   public IwSurface(IwSurface crSourceSurface)
   {
   }

   /// <summary>
   /// Measures two iso curves through the midpoint of the given domain. The curve at constant u
   /// (mid u) is measured over the domain's v range, and its length goes into y. The curve at
   /// constant v is measured over the u range, and its length goes into x. Example: for domain
   /// [0,2]x[0,4], the curve at u=1 is measured over v in [0,4], and that length becomes rUVSize.y.
   /// </summary>
   public void ApproximateUVSizeOnDomain(IwExtent2d domain, out IwVector2d rUVSize)
   {
      // Both components start at zero and each receives one length, so the += lines act as plain
      // assignments.
      rUVSize = new IwVector2d(0.0, 0.0);
      var midval = 0.5;
      var MidUV = domain.Evaluate(midval, midval);
      // The out variable is reused for the second iso curve, so each length must be taken before
      // the next CreateIsoParametricCurve call replaces it.
      CreateIsoParametricCurve(IwSrfParamType.UDirection, MidUV.x, 0.0, out var MidVIso);
      var Length = MidVIso.ApproximateLength(new IwExtent1d(domain.Min.y, domain.Max.y), 8);
      rUVSize.y += Length;
      CreateIsoParametricCurve(IwSrfParamType.VDirection, MidUV.y, 0.0, out MidVIso);
      Length = MidVIso.ApproximateLength(new IwExtent1d(domain.Min.x, domain.Max.x), 8);
      rUVSize.x += Length;
   }

   /// <summary>
   /// Same measurement as ApproximateUVSizeOnDomain, but on the natural domain, and each iso curve
   /// is measured over its own natural interval rather than a domain slice. The curves come from
   /// the pool and are released when their using blocks end.
   /// </summary>
   public void ApproximateUVSize(out IwVector2d rUVSize)
   {
      rUVSize = new IwVector2d(0.0, 0.0);
      var domain = NaturalUVDomain;
      var midval = 0.5;
      var MidUV = domain.Evaluate(midval, midval);
      using (PooledCreateIsoParametricCurve(IwSrfParamType.UDirection, MidUV.x, 0.0, out var MidVIso))
      {
         var Length = MidVIso.ApproximateLength(MidVIso.NaturalInterval, 8);
         rUVSize.y += Length;
         // The inner call reassigns MidVIso only after the first length has been added, so the
         // first curve's result is not lost.
         using (PooledCreateIsoParametricCurve(IwSrfParamType.VDirection, MidUV.y, 0.0, out MidVIso))
         {
            Length = MidVIso.ApproximateLength(MidVIso.NaturalInterval, 8);
            rUVSize.x += Length;
         }
      }
   }

   /// <summary>
   /// An empty bounding box (null) means there is nothing to measure, so the area is reported as
   /// zero instead of integrating.
   /// </summary>
   public virtual void Area(IwExtent2d crUVDomain, double dDesiredAccuracy, out double rdArea)
   {
      var mainbbox = CalculateBoundingBox(crUVDomain, false);
      if (!mainbbox.HasValue)
      {
         rdArea = 0.0;
         return;
      }

      var bbox = mainbbox.Value;
      var lentgh = bbox.DiagonalVector.Length();
      // The accuracy scaled by the box diagonal must stay above 1e-8. Example: accuracy 1e-6 with
      // diagonal 10 gives 1e-5, which passes. Accuracy 1e-10 with diagonal 10 gives 1e-9, which
      // fails the assert.
      IwAssert.IsTrue(dDesiredAccuracy * lentgh > 1e-08);

      double Resultetd_Area = 0.0;

      // The integrand is built from the full UV domain, with a tolerance a hundred times tighter
      // than the requested accuracy. The outer integration below then spans only the u interval.
      using (IwAreaIFEO.PooledCreate(this, crUVDomain, dDesiredAccuracy / 100, out var areaFunction))
      using (IwIntegrator.PooledCreate(areaFunction, out var Integrator))
      {
         // Romberg integration runs from the domain's minimum u to its maximum u at the caller's
         // accuracy. The pooled integrator and area function are returned to the pool when the
         // using blocks end.
         Integrator.IntegrateIt(
             crUVDomain.Min.x, crUVDomain.Max.x,
              IwIntegratorAlgorithmType.RombergIntegration,
              dDesiredAccuracy, out Resultetd_Area);

         rdArea = Resultetd_Area;
      }
   }

   /// <summary>
   /// Tessellates the curve over its natural interval and projects each sample onto the surface.
   /// The result is the largest point-to-surface distance found, so it is only as fine as the
   /// tessellation. Samples for which the solver reports no solution are skipped. If there are no
   /// samples, the result stays 0.
   /// </summary>
   public virtual void ApproximateMaxCurveDistance(IwCurve cr3dCurve, double dChordHeightTolerance, double dAngleTolDeg, int lMinPoints, out double rdMaxDistToSurf)
   {
      var points = new List<IwVector3d>(256);
      cr3dCurve.Tessellate(cr3dCurve.NaturalInterval, dChordHeightTolerance, dAngleTolDeg, lMinPoints, null, points);

      using (ObjectPool.CheckoutList<IwSolution>(16, out var solutions))
      {
         rdMaxDistToSurf = 0.0;
         for (var i = 0; i < points.Count; i++)
         {
            // A global minimisation over the whole natural domain is used for each point. Its
            // tolerance is a tenth of the chord height, so the projection error stays below the
            // tessellation error.
            GlobalPointSolve(NaturalUVDomain, IwSolverOperationType.Minimize, points[i], dChordHeightTolerance / 10.0, null, IwSolutionRequestedType.Single, solutions);
            if (solutions.Count > 0)
            {
               // The solution value of the first solution is taken as the distance from the point
               // to the surface.
               var value = solutions[0].m_vStart.m_dSolutionValue;
               if (value > rdMaxDistToSurf)
                  rdMaxDistToSurf = value;
            }
         }
      }
   }

   public IwExtent3d? CalculateBoundingBox(bool tightBBox = false) => 
      CalculateBoundingBox(NaturalUVDomain, tightBBox);

   /// <summary>
   /// Answers from the top node of the surface cache tree. A missing cache (GetCache(true)
   /// returning null) yields null rather than an empty box.
   /// </summary>
   public virtual IwExtent3d? CalculateBoundingBox(in IwExtent2d domain, bool tightBBox = false)
   {
      var cache = GetCache(true);
      if (cache == null)
         return null;

      var node = cache.Tree.TopNode;
      return cache.Tree.m_pNodes[node].m_sBBox;
   }


   /// <summary>
   /// Looks up the basis through the virtual GetPseudoBoxBasis hook. An override of that hook
   /// therefore changes the frame used by the overload below.
   /// </summary>
   public IwPseudoBox? CalculatePseudoBox(in IwExtent2d domain, bool tightBBox = false)
   {
      var basis = GetPseudoBoxBasis(domain);
      return CalculatePseudoBox(domain, tightBBox, in basis);
   }

   /// <summary>
   /// Builds the pseudo box in the given basis from the cached pseudo box of the cache tree's top
   /// node. A null cache gives null.
   /// </summary>
   public virtual IwPseudoBox? CalculatePseudoBox(in IwExtent2d domain, bool tightBBox, in IwBasis basis)
   {
      var builder = new IwPseudoBoxBuilder(basis);
      var cache = GetCache(true);
      if (cache == null)
         return null;


      var node = cache.Tree.TopNode;
      var box = cache.GetNodePseudoBox(node);
      builder.AddBox(box);
      return builder.ToPseudoBox(0);
   }

   /// <summary>
   /// Returns the polar box cached for the top node of the cache tree, or null when no cache is
   /// available.
   /// </summary>
   public virtual IwPolarBox? CalculatePolarBox(in IwExtent2d domain)
   {
      var cache = GetCache(true);
      if (cache == null)
         return null;

      var node = cache.Tree.TopNode;
      return cache.GetNodePolarBox(node);
   }

   /// <summary>
   /// The default basis is the axis-aligned one. Subclasses can override this to supply a better
   /// fitted frame.
   /// </summary>
   public virtual IwBasis GetPseudoBoxBasis(in IwExtent2d domain)
   {
      return IwBasis.ForAABB();
   }

   /// <summary>
   /// Starts with a default answer per knot of the given direction. It then samples iso curves
   /// running in that direction, at parameters taken from the knots of the other direction. Each
   /// iso curve's per-knot continuities replace the default list once, then are merged by taking
   /// the lower value per knot. The method returns early, keeping what it has so far, whenever an
   /// iso curve reports a different number of knots. Lower continuity is found with &lt;, so the
   /// code relies on the enum ordering weaker continuity first.
   /// </summary>
   public virtual void CalculateContinuities(IwSrfParamType eSurfParam, out IwContinuityType reMinContinuityInSurfaceKnot, List<IwContinuityType> rContinuitiesAtKnots)
   {
      reMinContinuityInSurfaceKnot = IwContinuityType.MathContinuity0;
      rContinuitiesAtKnots.Clear();
      var knots = new List<double>();
      var isoParams = new List<double>();
      var continuities = new List<IwContinuityType>(256);

      GetKnots(eSurfParam, knots);
      for (var i = 0; i < knots.Count; i++)
      {
         // End knots default to Discontinuous and interior knots to G1. The overall minimum is set
         // to G1 whenever at least one knot exists.
         if (i == 0 || i == knots.Count - 1)
            rContinuitiesAtKnots.Add(IwContinuityType.Discontinuous);
         else
            rContinuitiesAtKnots.Add(IwContinuityType.GeometricContinuity1);
         reMinContinuityInSurfaceKnot = IwContinuityType.GeometricContinuity1;
      }

      // With only two knots and degree 1 there are no interior knots to check, so the defaults are
      // final.
      if (rContinuitiesAtKnots.Count == 2 && GetDegree(eSurfParam) == 1)
         return;

      var isoparamDirection = IwSrfParamType.UDirection;
      if (eSurfParam == IwSrfParamType.UDirection)
         isoparamDirection = IwSrfParamType.VDirection;

      GetKnots(isoparamDirection, isoParams);

      //convert into params for ISO curves
      if (isoParams.Count == 2)
      {
         // With just the two end knots in the other direction, degree below 3 samples only the
         // midpoint. Higher degrees sample both ends plus the midpoint, which is appended as a
         // third entry.
         if (GetDegree(isoparamDirection) < 3)
         {
            var centre = 0.5 * (isoParams[0] + isoParams[1]);
            isoParams.Clear();
            isoParams.Add(centre);
         }
         else
         {
            isoParams.SetSize(3);
            isoParams[2] = 0.5 * (isoParams[0] + isoParams[1]);
         }
      }

      //if there are too many knots to check along other axis then just check some
      if (isoParams.Count > 5)
      {
         // More than five parameters are cut down to five samples: first, 34.5%, 50%, 84.5% and
         // last. Example: parameters from 0 to 10 become [0, 3.45, 5, 8.45, 10].
         isoParams[4] = isoParams[isoParams.Count - 1];
         isoParams[3] = isoParams[0] + 0.845 * (isoParams[4] - isoParams[0]);
         isoParams[2] = 0.5 * (isoParams[0] + isoParams[4]);
         isoParams[1] = isoParams[0] + 0.345 * (isoParams[4] - isoParams[0]);
         isoParams.SetSize(5);
      }

      var firstCurve = true;
      for (var i = 0; i < isoParams.Count; i++)
      {
         var isoParam = isoParams[i];
         CreateIsoParametricCurve(isoparamDirection, isoParam, 0.0, out var isoIwCurve);
         if (isoIwCurve.IsDegenerate())
         {
            // A degenerate iso curve, for example at a collapsed edge, is retried once halfway
            // back to the previous parameter. This only happens before any usable curve has been
            // found. A curve that is still degenerate is skipped.
            if (i > 0 && firstCurve)
            {
               isoParam = 0.5 * (isoParams[i - 1] + isoParams[i]);
               CreateIsoParametricCurve(isoparamDirection, isoParam, 0.0, out isoIwCurve);
            }
            if (isoIwCurve.IsDegenerate())
               continue;
         }

         if (firstCurve)
         {
            firstCurve = false;
            isoIwCurve.CalculateContinuities(out var eMinContinuityInCurve, continuities);
            // The first usable curve must report one continuity per knot. Otherwise the per-knot
            // lists cannot be matched, and the defaults are returned.
            if (continuities.Count == rContinuitiesAtKnots.Count)
            {
               rContinuitiesAtKnots.Clear();
               rContinuitiesAtKnots.AddRange(continuities);
               reMinContinuityInSurfaceKnot = eMinContinuityInCurve;
            }
            else
               return;
         }
         else
         {
            isoIwCurve.CalculateContinuities(out var curveContinuity, continuities);
            if (continuities.Count != rContinuitiesAtKnots.Count)
               return;
            if (curveContinuity < reMinContinuityInSurfaceKnot)
               reMinContinuityInSurfaceKnot = curveContinuity;
            for (var j = 0; j < continuities.Count; j++)
            {
               if (continuities[j] < rContinuitiesAtKnots[j])
                  rContinuitiesAtKnots[j] = continuities[j];
            }
         }
      }

      // A list of length one is duplicated so that callers always receive at least two entries.
      if (rContinuitiesAtKnots.Count == 0)
         IwAssert.Fails();
      if (rContinuitiesAtKnots.Count == 1)
         rContinuitiesAtKnots.Add(rContinuitiesAtKnots[0]);
   }

   /// <summary>
   /// Forwards to the five-argument overload with null as the last argument.
   /// </summary>
   public virtual void CreateIsoParametricCurve(IwSrfParamType eSurfParam, double dIsoParameter, double d3DTolerance, out IwCurve rpNewIsoCurve)
   {
      CreateIsoParametricCurve(eSurfParam, dIsoParameter, d3DTolerance, out rpNewIsoCurve, null);
   }

   /// <summary>
   /// Builds a bicubic surface whose x and y values approximate chord-length distances along u and
   /// along v. It samples an even grid in parameter space and interpolates through the accumulated
   /// lengths at the same u and v parameters. Each direction needs at least two points, because the
   /// spacing divides by the count minus one.
   /// </summary>
   public void CreateArcLengthUVSurface(int lNumUPoints, int lNumVPoints, out IwBSplineSurface rpUVSurface)
   {
      rpUVSurface = null;
      var domain = NaturalUVDomain;
      var uParams = new List<double>(32);
      var vParams = new List<double>(32);
      for (var i = 0; i < lNumUPoints; i++)
      {
         var uv = domain.Evaluate((1.0 * i) / (lNumUPoints - 1), 0);
         uParams.Add(uv.x);
      }
      for (var i = 0; i < lNumVPoints; i++)
      {
         var uv = domain.Evaluate(0, (1.0 * i) / (lNumVPoints - 1));
         vParams.Add(uv.y);
      }

      var uvArcLengthPts = new List<IwVector3d>(100);
      var previousPoints = new List<IwVector3d>(32);
      var totalUArcLengths = new List<double>(32);
      // Seeds one point per v sample at the first u. The running u length of each row starts at
      // zero.
      for (var i = 0; i < vParams.Count; i++)
      {
         var uv = new IwVector2d(uParams[0], vParams[i]);
         EvaluatePoint(uv, out var point);
         previousPoints.Add(point);
         totalUArcLengths.Add(0.0);
      }

      // Walks the columns in u order and emits one point per v sample, so the point for (iU, iV)
      // sits at index iU * vCount + iV. previousPoints holds the current column until each row is
      // advanced to the next u.
      for (var iUParam = 0; iUParam < uParams.Count; iUParam++)
      {
         var dVParam = vParams[0];
         var totalVArcLenth = 0.0;
         var iUArcLengthPts = new IwVector3d(totalUArcLengths[0], 0.0, 0.0);
         var nextPoint = default(IwVector3d);
         if (iUParam < uParams.Count - 1)
         {
            // Before row 0 is advanced, its chord to the next u column is added to its running u
            // length. The last column has no next column, so the zero default is stored there and
            // is never read again.
            EvaluatePoint(new IwVector2d(uParams[iUParam + 1], dVParam), out nextPoint);
            totalUArcLengths[0] += nextPoint.DistanceBetween(previousPoints[0]);
         }

         var prevPoint = previousPoints[0];
         previousPoints[0] = nextPoint;

         uvArcLengthPts.Add(iUArcLengthPts);
         for (var iVParam = 1; iVParam < vParams.Count; iVParam++)
         {
            dVParam = vParams[iVParam];
            // prevPoint is the point at the previous v in this column. previousPoints[iVParam] has
            // not yet been advanced, so this chord runs along v within the current column.
            var dVDist = prevPoint.DistanceBetween(previousPoints[iVParam]);
            totalVArcLenth += dVDist;

            prevPoint = previousPoints[iVParam];
            uvArcLengthPts.Add((IwVector3d)new IwVector2d(totalUArcLengths[iVParam], totalVArcLenth));

            if (iUParam < uParams.Count - 1)
            {
               EvaluatePoint(new IwVector2d(uParams[iUParam + 1], dVParam), out var evalPoint);
               totalUArcLengths[iVParam] += evalPoint.DistanceBetween(prevPoint);
               previousPoints[iVParam] = evalPoint;
            }
         }
      }

      // Centres each column's v lengths about zero by subtracting half the span between the
      // column's first and last y (uDiff adjusts y). Example: a column whose v lengths run from 0
      // to 6 becomes -3 to 3.
      for (var i = 0; i < uParams.Count; i++)
      {
         var vIdx = vParams.Count;

         var iPtIdx = i * vIdx;
         var iNextPtIdx = (i + 1) * vIdx;

         var uvCenterPt = uvArcLengthPts[iPtIdx];
         var uDiff = (uvArcLengthPts[iNextPtIdx - 1].y - uvCenterPt.y) / 2;
         for (var j = iPtIdx; j < iNextPtIdx; j++)
         {
            var uvPt = uvArcLengthPts[j];
            uvPt.y -= uDiff;
            uvArcLengthPts[j] = uvPt;
         }
      }
      // Centres each row's u lengths in the same way, using the row's entries at the first and
      // last u (vDiff adjusts x). Rows are strided by the v count.
      for (var iVParam = 0; iVParam < vParams.Count; iVParam++)
      {
         var uIdx = vParams.Count;
         var numU = uParams.Count;

         var iPtIdx = iVParam;
         var iNextPtIdx = uIdx * (numU - 1) + iVParam;

         var uvCenterPt = uvArcLengthPts[iPtIdx];
         var vDiff = (uvArcLengthPts[iNextPtIdx].x - uvCenterPt.x) / 2;
         for (var iDeltaPt = 0; iDeltaPt < numU; iDeltaPt++)
         {
            var iCurPtDeltaIdx = iVParam + iDeltaPt * uIdx;
            var uvPt = uvArcLengthPts[iCurPtDeltaIdx];
            uvPt.x -= vDiff;
            uvArcLengthPts[iCurPtDeltaIdx] = uvPt;
         }
      }

      // Interpolates at degree 3 in both directions through the grid, using the original u and v
      // parameters with chord-length parameterisation.
      IwBSplineSurface.InterpolatePoints(uvArcLengthPts, uParams.Count, vParams.Count, 3, 3, null, uParams, vParams, IwCurveParameterizationType.ChordLength, out rpUVSurface);
   }

   /// <summary>
   /// For evenly spaced samples, measures the polyline length of the iso curve across crInterval
   /// and keeps the largest. Each sample point is taken on the domain's diagonal, then one
   /// coordinate is overridden. For UDirection, x is set to the interval minimum and walked across
   /// the interval, while y keeps the diagonal value. Example: 3 samples between give points at 0,
   /// 0.5 and 1 of the interval, joined by two chords.
   /// </summary>
   public void CalculateApproxIsoCurveDistance(IwSrfParamType eSurfParam, IwExtent2d crDomain, IwExtent1d crInterval, int lNumSamplesAlong, int lNumSamplesBetween, out double rdDistance)
   {
      rdDistance = 0.0;
      var maxDist = 0.0;
      var pt1 = default(IwVector3d);
      for (var i = 0; i < lNumSamplesAlong; i++)
      {
         // At least two samples along are needed, because the fraction divides by the count minus
         // one.
         var param = 1.0 * i / (lNumSamplesAlong - 1.0);
         var eval = crDomain.Evaluate(param, param);
         if (eSurfParam == IwSrfParamType.UDirection)
            eval.x = crInterval.Min;
         else
            eval.y = crInterval.Min;
         var pt0 = default(IwVector3d);
         EvaluatePoint(eval, out pt0);
         var dist = 0.0;
         for (var j = 1; j < lNumSamplesBetween; j++)
         {
            var param1 = j * 1.0 / (lNumSamplesBetween - 1.0);
            if (eSurfParam == IwSrfParamType.UDirection)
               eval.x = crInterval.Evaluate(param1);
            else
               eval.y = crInterval.Evaluate(param1);
            EvaluatePoint(eval, out pt1);
            var dist1 = pt1.DistanceBetween(pt0);
            pt0 = pt1;
            dist += dist1;
         }
         if (dist > maxDist)
            maxDist = dist;
      }
      rdDistance = maxDist;
   }

   public void ClosestPoint(IwVector3d crPointToDrop, out bool rbSuccess, out double rdDistance, out IwVector2d rUV)
   {
      rbSuccess = false;
      // The distance starts at a very large sentinel, so a failed solve is never mistaken for a
      // near hit.
      rdDistance = 1.7976931348623158e+307;
      rUV = default;

      var domain = NaturalUVDomain;
      using (ObjectPool.CheckoutList<IwSolution>(4, out var solutions))
      {
         // A single global minimisation with a fixed 1e-5 tolerance over the natural domain. The
         // first two solution coordinates are read as u and v, and the solution value as the
         // distance.
         GlobalPointSolve(domain, IwSolverOperationType.Minimize, crPointToDrop, 1e-05, null, IwSolutionRequestedType.Single, solutions);
         if (solutions.Count > 0)
         {
            rbSuccess = true;
            rdDistance = solutions[0].m_vStart.m_dSolutionValue;
            rUV.Set(solutions[0].m_vStart[0], solutions[0].m_vStart[1]);
         }
      }
   }

   /// <summary>
   /// Runs a local solve from crGuess instead of a global search. When the solve fails, rUV is left
   /// exactly as the caller passed it.
   /// </summary>
   public void ClosestPointWithGuess(IwVector2d crGuess, IwVector3d crPointToDrop, out bool rbSuccess, out double rdDistance, ref IwVector2d rUV)
   {
      rbSuccess = false;
      rdDistance = 1.7976931348623158e+307;

      var domain = NaturalUVDomain;
      var solution = default(IwSolution);

      LocalPointSolve(domain, IwSolverOperationType.Minimize, crPointToDrop, crGuess, out var ok, ref solution);
      if (ok)
      {
         rbSuccess = true;
         rdDistance = solution.m_vStart.m_dSolutionValue;
         rUV.Set(solution.m_vStart[0], solution.m_vStart[1]);
      }
   }


   /// <summary>
   /// Requires matching geometry first. Then every corner of this surface's own natural domain must
   /// drop onto otherSurface with a UV inside the other's domain, within 1e-10. One corner that
   /// fails decides false.
   /// </summary>
   public virtual bool FullyInside(IwSurface otherSurface, double distTol)
   {
      if (!SameGeometryWith(otherSurface, distTol, out _, out _))
         return false;

      var otherDom = NaturalUVDomain;
      foreach (var cornerUV in otherDom.EnumerateCorners())
      {
         var pt = EvaluatePoint(cornerUV);
         var dropSol = DropPoint(otherSurface, pt, distTol);
         if (dropSol != null && otherSurface.NaturalUVDomain.ContainsPoint2d(dropSol.Value, 1e-10))
            continue;

         // We couldn't drop one of the corners onto the surface,
         // or the dropped UV position were outside the other surface's domain.
         return false;
      }

      return true;
   }

   public bool IsCoincidentTo(IwSurface otherSurface, double distTol)
   {
      if (!SameGeometryWith(otherSurface, distTol, out _, out _))
      {
         return false;
      }

      // Overlap is tested in both directions, because either surface may contain the other's
      // corners while not the reverse.
      if (IsCoincidentToImpl(this, otherSurface, distTol) ||
         IsCoincidentToImpl(otherSurface, this, distTol))
      {
         return true;
      }

      return false;
   }

   /// <summary>
   /// Drops this surface's corners onto the other surface and keeps the UVs that land, in corner
   /// order. Each kept UV and the next one, wrapping around, form a segment. Overlap holds if a
   /// segment start lies in the other domain, or if the segment crosses that domain. With no
   /// dropped corners the loop does not run, so the result is false.
   /// </summary>
   private static bool IsCoincidentToImpl(IwSurface thisSurface, IwSurface otherSurface, double distTol)
   {
      var uvs = new List<IwVector2d>();

      var thisDom = thisSurface.NaturalUVDomain;
      foreach (var cornerUV in thisDom.EnumerateCorners())
      {
         var pt = thisSurface.EvaluatePoint(cornerUV);
         var dropSol = DropPoint(otherSurface, pt, distTol);
         if (dropSol != null)
            uvs.Add(dropSol.Value);
      }

      for (var i = 0; i < uvs.Count; ++i)
      {
         var uvStart = uvs[i];
         var uvEnd = uvs[(i + 1) % uvs.Count];

         var otherDom = otherSurface.NaturalUVDomain;
         if (otherDom.ContainsPoint2d(uvStart, 1e-10))
         {
            // One point was inside the other surface
            return true;
         }

         var intersectionBetween1And2 = otherDom.TrimLine2d(uvStart, uvEnd - uvStart, distTol);
         if (intersectionBetween1And2 != null)
         {
            return true;
         }
      }

      return false;
   }

   public virtual bool SameGeometryWith(IwSurface otherSurface, double distTol, out double maxDistanceBetween, out bool oppositeOrientation)
   {
      // Optimization
      if (ReferenceEquals(this, otherSurface))
      {
         maxDistanceBetween = 0.0;
         oppositeOrientation = false;
         return true;
      }

      // When the first direction fails, the second call overwrites both out values. The caller
      // therefore sees the results of whichever comparison ran last.
      return SameGeometryWith(this, otherSurface, distTol, out maxDistanceBetween, out oppositeOrientation) ||
         SameGeometryWith(otherSurface, this, distTol, out maxDistanceBetween, out oppositeOrientation);
   }

   /// <summary>
   /// Evaluates both surfaces at the same parameter values, taken from this surface's domain, so
   /// surfaces are only found equal when their parameterisations agree too. The grid has knot count
   /// times degree steps per direction. Example: 4 knots at degree 3 gives 12 steps, which is 13
   /// samples. The first distance above distTol returns false, leaving maxDistanceBetween at the
   /// sentinel.
   /// </summary>
   private static bool SameGeometryWith(IwSurface thisSurface, IwSurface otherSurface, double distTol, out double maxDistanceBetween, out bool oppositeOrientation)
   {
      oppositeOrientation = false;
      maxDistanceBetween = 1.7976931348623158e+307;

      var thisDom = thisSurface.NaturalUVDomain;
      var otherDom = otherSurface.NaturalUVDomain;
      var uKnots = new List<double>();
      thisSurface.GetKnots(IwSrfParamType.UDirection, uKnots);
      var vKnots = new List<double>();
      thisSurface.GetKnots(IwSrfParamType.VDirection, vKnots);

      int uSteps = uKnots.Count * thisSurface.GetDegree(IwSrfParamType.UDirection);
      int vSteps = vKnots.Count * thisSurface.GetDegree(IwSrfParamType.VDirection);

      var maxDistance = 0.0;
      for (int u = 0; u <= uSteps; ++u)
      {
         for (int v = 0; v <= vSteps; ++v)
         {
            var uv = thisDom.Evaluate(((double) u) / uSteps, ((double) v) / vSteps);

            thisSurface.EvaluatePoint(uv, out var thisPt);
            otherSurface.EvaluatePoint(uv, out var otherPt);

            var d = thisPt.DistanceBetween(otherPt);
            if (d > distTol)
               return false;

            maxDistance = Math.Max(maxDistance, d);
         }
      }
      maxDistanceBetween = maxDistance;
      return true;
   }

   /// <summary>
   /// ThreadStatic gives each thread its own scratch slot, which starts null on every thread, so
   /// reuse needs no locking.
   /// </summary>
   [ThreadStatic]
   private static List<double> sParams_FindTessellationSplits;


   [ThreadStatic]
   private static List<double> sParams2_FindTessellationSplits;


   [ThreadStatic]
   private static IwSPGlobalSolverRef sGS_GlobalPointSolveRef;

   [ThreadStatic]
   private static IwFindPSNormalENFO sEvalFun_LocalPointSolve;


   [ThreadStatic]
   private static List<double> sKnots_SnapToKnots;


   /// <summary>
   /// Asks only for the second-order result. Both option flags are passed as false and their
   /// outputs are discarded.
   /// </summary>
   public void ComputeHigherOrderDerivs(IwVector2d crUV, IwVector2d crG1Deriv, out IwVector3d rG2Deriv)
   {
      ComputeHigherOrderDerivs(crUV, crG1Deriv, out rG2Deriv, false, out var _, false, out var _);
   }

   /// <summary>
   /// Turns on the third-order output and leaves the other optional output off.
   /// </summary>
   public void ComputeHigherOrderDerivs(IwVector2d crUV, IwVector2d crG1Deriv, out IwVector3d rG2Deriv, out IwVector3d pOptG3Deriv)
   {
      ComputeHigherOrderDerivs(crUV, crG1Deriv, out rG2Deriv, true, out pOptG3Deriv, false, out var _);
   }

   /// <summary>
   /// Base surfaces use the same UV in STEP and NURBS form. Overrides handle types whose parameter
   /// spaces differ.
   /// </summary>
   public virtual void ConvertUVFromSTEPToNURBS(IwVector2d crSTEPUV, ref IwVector2d rNURBSUV)
   {
      rNURBSUV = crSTEPUV;
   }

   public virtual void ConvertUVFromNURBSToSTEP(IwVector2d crNURBSUV, out IwVector2d rSTEPUV)
   {
      rSTEPUV = crNURBSUV;
   }

   /// <summary>
   /// Cloning goes through CloneT, so the copy has the runtime type of this surface.
   /// </summary>
   public void Copy(out IwSurface rpNewSurface)
   {
      rpNewSurface = this.CloneT<IwSurface>();
   }

   public IwSurface Copy()
   {
      return this.CloneT<IwSurface>();
   }

   /// <summary>
   /// The base implementation adds nothing beyond a plain copy.
   /// </summary>
   public virtual void CopyAndAddAnalytics(out IwSurface rpNewSurface)
   {
      Copy(out rpNewSurface);
   }
   private ICacheHolder<IwSurfaceCacheRef> _cacheHolder;
   /// <summary>
   /// A public delegate field, so any caller can replace the function that takes a bool and returns
   /// a cache reference.
   /// </summary>
   public Func<bool, IwSurfaceCacheRef> ExtensionCacheCalculator;
}
}
