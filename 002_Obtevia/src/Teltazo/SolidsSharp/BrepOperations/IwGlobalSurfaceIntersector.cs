/*
 * Intersects two surfaces over given uv ranges and appends the 3D curves, the uv curves on each
 * surface, the curve types and the deviations to whichever output lists the caller supplies.
 * Intersect tries the analytic route only when the first surface is analytic.
 * IntersectAnalyticSurfaceWithOther passes two analytic surfaces to an analytic intersector and,
 * if that intersector raises the shared needNumericCalculations flag, tries interpolation. The ref
 * flag is the only link between the stages: if it ends up true, or the first surface is not
 * analytic, Intersect falls back to IntersectNumerically. The CalculateTolerances overloads derive
 * a 3D tolerance and an angle tolerance in degrees for a torus or a surface of revolution.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using System;
using System.Collections.Generic;

namespace Teltazo.SolidsSharp.BrepOperations
{
   public static partial class IwGlobalSurfaceIntersector
   {
      /*-------------------------------------------------------------------------------*/
      /*                               public methods                                  */
      /*-------------------------------------------------------------------------------*/
      /// <summary>
      /// Intersects surfaces given by their uv-domains within range specified. Resulting in a list of 3d and uv curves and their type based on the 2nd surface.
      /// </summary>
      public static void Intersect(IwSurface surface, IwExtent2d uvDomain,
                                    IwSurface otherSurface, IwExtent2d otherUVDomain, Span<bool> useSurfaceEdges,
                                    double? opt3DApproximationTol,
                                    double? optAngleTolRadians,
                                    List<IwCurve>? opt3DCurves,
                                    List<IwCurve>? optSurface1UVCurves,
                                    List<IwCurve>? optSurface2UVCurves,
                                    List<IwTsectCurveType>? optCurveTypes,
                                    List<double>? optDeviations)
      {
         // The flag starts false, so the numeric path runs only if the type checks or the analytic
         // routines set it.
         bool needNumericCalculations = false;
         // Only the first surface's type decides whether the analytic path is tried. A
         // non-analytic first surface paired with an analytic second one still goes straight to
         // the numeric path.
         if (surface is IwAnalyticSurface analyticSurface)
         {
            IntersectAnalyticSurfaceWithOther(analyticSurface, uvDomain, otherSurface, otherUVDomain,
                                                                        opt3DApproximationTol, optAngleTolRadians, opt3DCurves,
                                                                        optSurface1UVCurves, optSurface2UVCurves,
                                                                        optCurveTypes, optDeviations, ref needNumericCalculations);
         }
         else
         {
            needNumericCalculations = true;
         }

         // By this point the flag may have been set by a non-analytic second surface, by the
         // analytic intersector, or left true after interpolation.
         if (needNumericCalculations)
         {
            // The numeric path gets the same output lists. It is the only path that uses
            // useSurfaceEdges.
            IntersectNumerically(surface, uvDomain, otherSurface, otherUVDomain, useSurfaceEdges,
                                    opt3DApproximationTol, optAngleTolRadians, opt3DCurves,
                                    optSurface1UVCurves, optSurface2UVCurves,
                                    optCurveTypes, optDeviations);
         }
      }

      /*-------------------------------------------------------------------------------*/
      /*                                   private methods                             */
      /*-------------------------------------------------------------------------------*/

      /*-------------------------------------------------------------------------------*/
      /// <summary>
      ///    Intersection dispatch routine for analytic surfaces using analytic methods
      /// </summary>
      /// <param name="analyticSurface">first surface in the intersection problem</param>
      /// <param name="uvDomain">the valid uv domain of the first surface</param>
      /// <param name="otherSurface">the second surface in the intersection problem</param>
      /// <param name="otherUVDomain">the valid uv domain of the second surface</param>
      /// <param name="intCurves">the intersection curves in Cartesian coordinates</param>
      /// <param name="uvCurvesOn1stSurface">uv intersection curve projected onto the first surface</param>
      /// <param name="uvCurvesOn2ndSurface">uv intersection curve projected onto the second surface</param>
      /// <param name="opt3dApproximationTol">desired approximation accuracy in cartesian space [mm]</param>
      /// <param name="optAngleTolRadians">desired approximation accuracy of the surface normals [rad]</param>
      /// <param name="curveTypes">the list of the intersection curve types</param>
      /// <param name="deviations">the list of the intersection curve deviations</param>
      /// <param name="needNumericCalculations">set to true when the surfaces must be intersected numerically</param>
      private static void IntersectAnalyticSurfaceWithOther(IwAnalyticSurface analyticSurface,
                                       IwExtent2d uvDomain,
                                       IwSurface otherSurface,
                                       IwExtent2d otherUVDomain,
                                       double? opt3dApproximationTol,
                                       double? optAngleTolRadians,
                                       List<IwCurve>? intCurves,
                                       List<IwCurve>? uvCurvesOn1stSurface,
                                       List<IwCurve>? uvCurvesOn2ndSurface,
                                       List<IwTsectCurveType>? curveTypes,
                                       List<double>? deviations, ref bool needNumericCalculations)
      {
         // Analytic surface and analytic surface
         if (!(otherSurface is IwAnalyticSurface analyticOtherSurface))
         {
            // A non-analytic second surface ends the analytic attempt without touching the output
            // lists. The caller then intersects numerically.
            needNumericCalculations = true;
            return;
         }

         // Call function
         OblaVio.AnalyticSurfaceUtils.AnalyticSurfaceSurfaceIntersector.Intersect(analyticSurface,
                                                                                  uvDomain,
                                                                                  otherSurface,
                                                                                  otherUVDomain,
                                                                                  opt3dApproximationTol,
                                                                                  optAngleTolRadians,
                                                                                  intCurves,
                                                                                  uvCurvesOn1stSurface,
                                                                                  uvCurvesOn2ndSurface,
                                                                                  curveTypes,
                                                                                  deviations, ref needNumericCalculations);
         // Interpolation is tried only when the analytic intersector reports it could not solve
         // the case.
         if (needNumericCalculations)
         {
            // The pattern-matched analyticOtherSurface is passed here. The flag goes by ref again,
            // so its final value decides whether Intersect falls back to the numeric path.
            IntersectAnalyticSurfacesByInterpolationIfPossible(analyticSurface, uvDomain, analyticOtherSurface,
                                                                        otherUVDomain, opt3dApproximationTol,
                                                                        optAngleTolRadians, intCurves,
                                                                        uvCurvesOn1stSurface, uvCurvesOn2ndSurface,
                                                                        curveTypes, deviations, ref needNumericCalculations);
         }
      }

      /// <summary>
      /// Torus overload. Returns the linear tolerance in model units and the angle tolerance in
      /// degrees.
      /// </summary>
      private static (double i3dApproxTol, double iAngleTol) CalculateTolerances(IwTorus torus,
                                                                                   in IwExtent2d uvDomain,
                                                                                   double? opt3dApproxTol)
      {
         double i3dApproxTol;

         if (!opt3dApproxTol.HasValue)
         {
            // The box may be null. The formula below then uses 1.0 in place of diagonal + 1,
            // giving 1e-5. For example, a diagonal of 99 gives (99 + 1) * 1e-5 = 0.001.
            var bBox = torus.CalculateBoundingBox(in uvDomain);

            // 0.001% of the bounding box diagonal will represent a tolerance on the surface to
            // an appropriate linear level of accuracy.
            i3dApproxTol = (bBox?.DiagonalVector.Length() + 1.0 ?? 1.0) * 1.0E-5;
         }
         else
         {
            i3dApproxTol = opt3dApproxTol.Value;
         }

         // Treats the tolerance as an arc at radius MajorRadius + MinorRadius to get radians. For
         // example, 0.001 / (8 + 2) = 1e-4 rad.
         double iAngleTol = i3dApproxTol / (torus.MajorRadius + torus.MinorRadius);

         // Keep non-auto tolerances small
         if (opt3dApproxTol != null && opt3dApproxTol.Value < iAngleTol)
         {
            // A caller-given tolerance caps the angle, used directly as radians. For example,
            // 0.001 with radii summing to 0.5 gives 0.002 rad, which is capped to 0.001.
            iAngleTol = opt3dApproxTol.Value;
         }

         // Convert radians to degrees
         iAngleTol = IwMath.RadiansToDegrees(iAngleTol);
         return (i3dApproxTol, iAngleTol);
      }

      /// <summary>
      /// Surface-of-revolution overload. Uses the bounding-box diagonal both to scale the automatic
      /// tolerance and as the radius when converting it to an angle.
      /// </summary>
      private static (double i3dApproxTol, double iAngleTol) CalculateTolerances(IwSurfOfRevolution surfOfRev,
                                                                                   in IwExtent2d uvDomain,
                                                                                   double? opt3dApproxTol)
      {
         var bBox = surfOfRev.CalculateBoundingBox(in uvDomain);
         // A null box gives a length of 1.0. The automatic tolerance is then 2e-5, and the angle
         // tolerance equals it.
         var length = bBox?.DiagonalVector.Length() ?? 1.0;
         var i3dApproxTol = opt3dApproxTol ?? 1.0E-5 * (1.0 + length);

         var iAngleTol = i3dApproxTol / length;

         // Keep non-auto tolerances small
         if (opt3dApproxTol.HasValue && opt3dApproxTol.Value < iAngleTol)
         {
            iAngleTol = opt3dApproxTol.Value;
         }

         // The angle is converted to degrees only on return, so the cap above compares against
         // radians.
         return (i3dApproxTol, IwMath.RadiansToDegrees(iAngleTol));
      }

      /*-------------------------------------------------------------------------------*/
      private static void IntersectNumerically(IwSurface surface, IwExtent2d uvDomain,
                                                IwSurface otherSurface, IwExtent2d otherUVDomain,
                                                Span<bool> useSurfaceEdges,
                                                double? opt3DApproximationTol,
                                                double? optAngleTolRadians,
                                                List<IwCurve>? opt3DCurves,
                                                List<IwCurve>? optSurface1UVCurves,
                                                List<IwCurve>? optSurface2UVCurves,
                                                List<IwTsectCurveType>? optCurveTypes,
                                                List<double>? optDeviations)
      {
         // The general intersection object takes both surfaces with their uv domains.
         var surfaceX = new IwAdvSurfaceIntersection(surface, uvDomain, otherSurface, otherUVDomain);
         // Elements 0 and 1 are read, so the span must hold at least two flags, one for each
         // surface in argument order.
         surfaceX.SetUseSurfaceEdges(useSurfaceEdges[0], useSurfaceEdges[1]);
         // Results are added to the caller's lists; any list passed as null is handled by
         // DoIntersection.
         surfaceX.DoIntersection(opt3DApproximationTol, optAngleTolRadians, opt3DCurves,
                                 optSurface1UVCurves, optSurface2UVCurves,
                                 optCurveTypes, optDeviations);
      }
   }
}
