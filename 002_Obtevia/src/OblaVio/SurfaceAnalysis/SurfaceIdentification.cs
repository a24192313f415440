/*
 * Turns surfaces into analytic forms where possible. Non-B-spline surfaces are copied unchanged;
 * B-splines first try library conversion when their runtime type is a subclass, then a fixed
 * sequence of shape tests for plane, cylinder, cone, sphere, revolution and extrusion, and the
 * first success wins. CopyAndAddAnalytics falls back to a plain copy when no analytic form is
 * found. TestForIsoCircles checks whether iso-curves at and between knots are arcs sharing one
 * plane orientation and centre. IsCandidateForSurfOfExtrusion flags B-splines that are straight in
 * one parameter direction.
 */
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using Obtevia;
using OblaVio.MathUtilities;

namespace OblaVio.SurfaceAnalysis;

public static partial class SurfaceIdentification
{
    public static IwSurface CopyAndAddAnalytics(IwSurface surface)
    {
        var analyticizedSurface = ConvertToAnalyticSurface(surface);
        if (analyticizedSurface == null)
            surface.Copy(out analyticizedSurface);

        return analyticizedSurface;
    }

    public static IwSurface ConvertToAnalyticSurface(IwSurface surface)
    {
        IwSurface? newSurface = null;

        // Non-B-spline input is returned as a copy without running any tests.
        if (surface is not IwBSplineSurface bSplineSurface)
        {
            surface.Copy(out newSurface);
            return newSurface;
        }

        if (DirectConvertToAnalyticByClassname(bSplineSurface, out newSurface))
            return newSurface;

        if (IdentificationOfBSplineSurface(bSplineSurface, out newSurface))
            return newSurface;

        return null;
    }

    public static bool DirectConvertToAnalyticByClassname(IwBSplineSurface splineSurface,
        out IwSurface? newSurface)
    {
        newSurface = null;

        // Only subclasses of IwBSplineSurface go to TryConvertToFullAnalytics; an exact
        // IwBSplineSurface goes on to the shape tests.
        if (splineSurface.GetType() != typeof(IwBSplineSurface))
        {
            if (splineSurface.TryConvertToFullAnalytics(out IwAnalyticSurface iwNewAnalyticSurface))
            {
                newSurface = iwNewAnalyticSurface;
                return true;
            }
        }

        return false;
    }

    public static bool IdentificationOfBSplineSurface(IwBSplineSurface splineSurface, out IwSurface? newSurface)
    {
        newSurface = null;
        // The plane test uses 1e-6 while the other tests use 1.0; because the first match wins,
        // the order of the calls below decides which shape is chosen.
        const double stdTol = 1.0;
        const double significantDigit = 1e-6;

        if (IsNurbSurfacePlane(splineSurface, out newSurface, significantDigit))
            return true;

        if (IsNurbSurfaceCylinder(splineSurface, out newSurface, stdTol))
            return true;

        if (IsNurbSurfaceCone(splineSurface, out newSurface, stdTol))
            return true;

        if (IsNurbSurfaceSphere(splineSurface, out newSurface, stdTol))
            return true;

        if (IsNurbSurfaceSurfOfRevolution(splineSurface, out newSurface, stdTol))
            return true;

        if (IsNurbSurfaceSurfOfExtrusion(splineSurface, out newSurface, stdTol))
            return true;

        return false;
    }

    public static void TestForIsoCircles(IwBSplineSurface surfacePlane, IwSrfParamType surfParam,
        double tolPoint, out bool foundCircles, out bool isParallelPlanes, out bool isSameCenters,
        out double radius, ref IwExtent1d angles, ref IwAxis2Placement referenceFrame)
    {
        // The three flags start true and are only cleared; radius, angles and frame come from the
        // first non-degenerate iso-curve, and later curves are only compared against it.
        radius = 0.0;
        foundCircles = true; // assume to find iso-circles
        isParallelPlanes = true; // assume all iso-circles planes are parallel
        isSameCenters = true; // assume all iso-circle centers are equal
        var firstCircleFound = true;

        var knotVector = new List<double>();
        knotVector.Clear();
        surfacePlane.GetKnots(surfParam, knotVector);
        var interKnotVector =
            new List<double>(); // Add more isoparameter values in the middle of each area between the knots

        // Each knot span is split into nTimeSubdivisions equal parts; e.g. knots 0 and 1 give 0,
        // 1/3, 2/3 and 1, and a repeated knot yields repeated values.
        interKnotVector.Add(knotVector[0]);
        var nTimeSubdivisions = 3;
        for (var i = 1; i < knotVector.Count; i++)
        {
            for (var k = 0; k < nTimeSubdivisions - 1; k++)
            {
                var oldKnot = knotVector[i - 1];
                var nextKnot = knotVector[i];
                var step = (k + 1.0) / nTimeSubdivisions;
                var knot = oldKnot + step * (nextKnot - oldKnot);
                interKnotVector.Add(knot);
            }

            interKnotVector.Add(knotVector[i]);
        }


        for (var i = 0; i < interKnotVector.Count; i++)
        {
            using var isoCurvePool =
                surfacePlane.PooledCreateIsoParametricCurve(surfParam, interKnotVector[i], 0.0, out var isoCurve);

            if (isoCurve.IsDegenerate(tolPoint))
                continue;

            var referenceFrameLocal = new IwAxis2Placement(false);
            // The first iso-curve that is not an arc stops the loop with foundCircles false,
            // leaving the other flags as they stood.
            if (!isoCurve.IsApproxArc(5, tolPoint, ref referenceFrameLocal, out var radiusLocal,
                    out var startAngle, out var endAngle))
            {
                foundCircles = false;
                break;
            }

            if (firstCircleFound)
            {
                firstCircleFound = false;
                radius = radiusLocal;
                angles = new IwExtent1d(startAngle, endAngle);
                referenceFrame = referenceFrameLocal;
            }
            else
            {
                var zAxis1 = referenceFrame.ZAxis;
                var zAxis2 = referenceFrameLocal.ZAxis;
                // The threshold allows roughly 1.4e-5 radians between the axes; opposite-facing
                // axes also fail it.
                if (zAxis1.Dot(zAxis2) < 0.9999999999)
                    isParallelPlanes = false;
                var loc1 = referenceFrame.Origin;
                var loc2 = referenceFrameLocal.Origin;
                if (loc1.DistanceBetween(loc2) > tolPoint)
                    isSameCenters = false;
            }
        } // For

        return;
    }

    /// <summary>
    /// True when either direction has degree 1 and exactly two control points, making the surface
    /// straight along that direction.
    /// </summary>
    private static bool IsCandidateForSurfOfExtrusion(IwBSplineSurface splineSurface)
    {
        var dg1 = splineSurface.GetDegree(IwSrfParamType.UDirection);
        var dg2 = splineSurface.GetDegree(IwSrfParamType.VDirection);
        return dg1 == 1 &&
               splineSurface.GetNumberControlPoints(IwSrfParamType.UDirection) == 2 ||
               dg2 == 1 &&
               splineSurface.GetNumberControlPoints(IwSrfParamType.VDirection) == 2;
    }
}
