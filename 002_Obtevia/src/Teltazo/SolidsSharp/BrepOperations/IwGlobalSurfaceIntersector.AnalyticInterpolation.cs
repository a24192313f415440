using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.BrepOperations
{
   public static partial class IwGlobalSurfaceIntersector
   {
      /// <summary>
      /// For analytic pairs the closed-form intersector declined, where one surface is a torus or
      /// a surface of revolution: the intersection curves are computed as interpolating curves
      /// through marched intersection points (IwAdvSurfaceIntersection: boundary and interior
      /// start points, cubic Hermite spans through the points), at the tolerances that suit the
      /// revolution surface (CalculateTolerances: 1e-5 of its size unless given, the angle from
      /// the tolerance over its radius), so that the curves keep the accuracy the analytic
      /// methods would have had. Other pairs leave needNumericCalculations set for the general
      /// numeric path.
      /// </summary>
      private static void IntersectAnalyticSurfacesByInterpolationIfPossible(IwAnalyticSurface analyticSurface,
                                       IwExtent2d uvDomain,
                                       IwAnalyticSurface otherSurface,
                                       IwExtent2d otherUVDomain,
                                       double? opt3dApproximationTol,
                                       double? optAngleTolRadians,
                                       List<IwCurve>? intCurves,
                                       List<IwCurve>? uvCurvesOn1stSurface,
                                       List<IwCurve>? uvCurvesOn2ndSurface,
                                       List<IwTsectCurveType>? curveTypes,
                                       List<double>? deviations, ref bool needNumericCalculations)
      {
         (double i3dApproxTol, double iAngleTolDeg)? tolerances = null;
         if (analyticSurface is IwTorus torus)
         {
            tolerances = CalculateTolerances(torus, uvDomain, opt3dApproximationTol);
         }
         else if (otherSurface is IwTorus otherTorus)
         {
            tolerances = CalculateTolerances(otherTorus, otherUVDomain, opt3dApproximationTol);
         }
         else if (analyticSurface is IwSurfOfRevolution surfOfRev)
         {
            tolerances = CalculateTolerances(surfOfRev, uvDomain, opt3dApproximationTol);
         }
         else if (otherSurface is IwSurfOfRevolution otherSurfOfRev)
         {
            tolerances = CalculateTolerances(otherSurfOfRev, otherUVDomain, opt3dApproximationTol);
         }
         if (!tolerances.HasValue)
         {
            return;
         }

         double angleTolRadians = optAngleTolRadians ?? IwMath.DegreesToRadians(tolerances.Value.iAngleTolDeg);
         var intersector = new IwAdvSurfaceIntersection(analyticSurface, uvDomain, otherSurface, otherUVDomain);
         intersector.DoIntersection(tolerances.Value.i3dApproxTol, angleTolRadians, intCurves,
                                    uvCurvesOn1stSurface, uvCurvesOn2ndSurface, curveTypes, deviations);
         needNumericCalculations = false;
      }
   }
}
