/*
 * Builds planes, cylinders, cones, spheres, tori and revolution and extrusion surfaces from
 * placements, radii and parameter ranges. The creators that take a GeometryType treat PureAnalytic
 * and SplineAnalytic alike, returning the analytic surface. PureSpline converts that same surface
 * with GetSplineRepresentation, and any other value throws ArgumentOutOfRangeException. Plane
 * creation drops sample points into the plane's UV frame to size a finite patch. Torus creation
 * from a STEP domain turns the domain's corners into angle intervals and widens only the partial
 * ones by a relative factor.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using OblaVio.MathUtilities;
using System;
using System.Collections.Generic;

namespace OblaVio.Creation;

public static partial class SurfaceCreation
{
    /// <summary>
    /// The x components of the domain bound the U angle and the y components bound the V angle; any
    /// widening happens later, in CreateTorusWithAngleIntervals.
    /// </summary>
    public static IwSurface CreateTorusWithSTEPDomain(in IwAxis2Placement proposedPlacement, double majorRadius, double minorRadius, IwExtent2d STEPdomain, double UVInflateFactor, double tol)
    {
        var intU = new AngleInterval(STEPdomain.Min.x, STEPdomain.Max.x);
        var intV = new AngleInterval(STEPdomain.Min.y, STEPdomain.Max.y);

        return CreateTorusWithAngleIntervals(proposedPlacement, majorRadius, minorRadius,intU, intV, UVInflateFactor);
    }


    public static IwPlane CreatePlaneWithSamples(in IwVector3d pointOnPlane, in IwVector3d planeNormal, IEnumerable<IwVector3d> samples, double uvMargin = 0.0)
    {
        // The first output is discarded and the other two become the plane's X and Y axes, so the
        // caller does not choose the in-plane orientation.
        planeNormal.MakeUnitOrthoVectors(null, out var _, out var xAxis, out var yAxis);
        return CreatePlaneWithSamples(pointOnPlane, xAxis, yAxis, samples, uvMargin);
    }

    public static IwPlane CreatePlaneWithSamples(in IwVector3d pointOnPlane, in IwVector3d xAxis, in IwVector3d yAxis, IEnumerable<IwVector3d> samples, double uvMargin = 0.0)
    {
        var uvPlacement = new IwAxis2Placement(pointOnPlane, xAxis, yAxis);

        var extentBuilder = new IwExtent2dBuilder();

        foreach(var sample in samples)
        {
            // Each sample is dropped onto the plane, and its 2D coordinates in this placement
            // frame grow the extent.
            var uvCoord = IwGeometryUtilities.PlaneDropPoint(in uvPlacement, sample);
            extentBuilder.AddPoint(in uvCoord);
        }

        var extent = extentBuilder.ToExtent();

        // When the builder yields no extent, the method returns null instead of a plane, so
        // callers must check the result.
        if (extent == null) return null;

        // Zero or negative margins leave the measured extent unchanged; only a strictly positive
        // margin is passed to GetRelativeExpanded.
        var finalExtent = DoubleCompare.Positive(uvMargin) ? extent.Value.GetRelativeExpanded(uvMargin) : extent.Value;

        // The plane reuses the placement's origin and axes, so the extent built above is expressed
        // in the plane's own UV frame.
        return new IwPlane(uvPlacement.Origin, uvPlacement.XAxis, uvPlacement.YAxis, new IwVector2d(1.0, 1.0), finalExtent);
    }

    public static IwPlane CreateFinitePlaneWithSamples(
        IwPlane inputPlane,
        IEnumerable<IwVector3d> samples,
        double uvMargin = 0.0)
    {
        // Only the input plane's point and normal are kept; its axes and bounds are replaced by
        // ones derived from that normal and the samples.
        return CreatePlaneWithSamples(inputPlane.Point,inputPlane.Normal,samples, uvMargin);
    }

    public static IwSurface CreateCylinder(in IwVector3d origin,
        in IwVector3d axisX,
        in IwVector3d axisY,
        double radius,
        double startAngle,
        double endAngle,
        double height,
        GeometryType geometryType = GeometryType.SplineAnalytic)
    {
        // Both analytic options build the same IwCylinder; only PureSpline converts it, and the
        // cone, sphere, torus and swept creators below follow the same pattern.
        IwSurface sw = geometryType switch
        {
            GeometryType.PureAnalytic or GeometryType.SplineAnalytic => new IwCylinder(origin, axisX, axisY, radius, startAngle, endAngle, height, false, false),
            GeometryType.PureSpline => new IwCylinder(origin, axisX, axisY, radius, startAngle, endAngle, height, false, false)
                .GetSplineRepresentation(),
            _ => throw new ArgumentOutOfRangeException(nameof(geometryType),
                $"Not expected geometry type value: {geometryType}")
        };
        return sw;
    }

    public static IwSurface CreateCylinder(in IwAxis2Placement placement, double radius)
    {
        // Delegates to the library's canonical cylinder, with no explicit angle or height range
        // given here.
        return IwCylinder.CreateCanonical(placement, radius);
    }

    public static IwSurface CreateCylinder(in IwAxis2Placement placement, in IwExtent2d  domain, double radius)
    {
        var origin = placement.Origin;
        // The given 2D extent becomes the cylinder's UV domain directly, unlike the overload that
        // takes angles and a height.
        return new IwCylinder(origin, placement.XAxis, placement.YAxis, radius, new IwPeriodicUVDomain(domain), false, false);
    }

    public static IwSurface CreateCone(in IwVector3d origin,
        in IwVector3d axisX,
        in IwVector3d axisY,
        double botRadius,
        double topRadius,
        double startAngle,
        double endAngle,
        double height,
        GeometryType geometryType = GeometryType.SplineAnalytic)
    {
        IwSurface sw = geometryType switch
        {
            GeometryType.PureAnalytic or GeometryType.SplineAnalytic => new IwCone(origin, axisX, axisY, botRadius, topRadius, startAngle, endAngle, height, false, false),
            GeometryType.PureSpline => new IwCone(origin, axisX, axisY, botRadius, topRadius, startAngle, endAngle, height, false, false)
                .GetSplineRepresentation(),
            _ => throw new ArgumentOutOfRangeException(nameof(geometryType),
                $"Not expected geometry type value: {geometryType}")
        };
        return sw;
    }

    public static IwSurface CreateSphere(in IwVector3d origin,
        in IwVector3d axisX,
        in IwVector3d axisY,
        double radius,
        double startLongitude,
        double endLongitude,
        double startLatitude,
        double endLatitude,
        GeometryType geometryType = GeometryType.SplineAnalytic)
    {
        // U spans the longitudes and V the latitudes, paired into the start and end corners of the
        // periodic domain.
        var start = new IwVector2d(startLongitude, startLatitude);
        var end = new IwVector2d(endLongitude, endLatitude);
        IwSurface sw = geometryType switch
        {
            GeometryType.PureAnalytic or GeometryType.SplineAnalytic => new IwSphere(origin, axisX, axisY, new IwPeriodicUVDomain(start, end), radius, false, false),
            GeometryType.PureSpline => new IwSphere(origin, axisX, axisY, new IwPeriodicUVDomain(start, end), radius, false, false).GetSplineRepresentation(),
            _ => throw new ArgumentOutOfRangeException(nameof(geometryType),
                $"Not expected geometry type value: {geometryType}")
        };
        return sw;
    }

    public static IwSurface CreateSphere(in IwAxis2Placement placement,
        double radius)
    {
        return IwSphere.CreateCanonical(placement, radius);
    }

    public static IwSurface CreateTorus(in IwVector3d origin,
        in IwVector3d axisX,
        in IwVector3d axisY,
        double majorRadius,
        double minorRadius,
        double startLongitude,
        double endLongitude,
        double startLatitude,
        double endLatitude,
        GeometryType geometryType = GeometryType.SplineAnalytic)
    {
        // As with the sphere, longitudes set U and latitudes set V of the torus domain.
        var start = new IwVector2d(startLongitude, startLatitude);
        var end = new IwVector2d(endLongitude, endLatitude);
        IwSurface sw = geometryType switch
        {
            GeometryType.PureAnalytic or GeometryType.SplineAnalytic => new IwTorus(origin, axisX, axisY, new IwPeriodicUVDomain(start, end), majorRadius, minorRadius, false, false),
            GeometryType.PureSpline => new IwTorus(origin, axisX, axisY, new IwPeriodicUVDomain(start, end), majorRadius, minorRadius, false, false).GetSplineRepresentation(),
            _ => throw new ArgumentOutOfRangeException(nameof(geometryType),
                $"Not expected geometry type value: {geometryType}")
        };
        return sw;
    }

    public static IwSurface CreateSurfOfRevolution(IwCurve genCurve,
        in IwVector3d origin,
        in IwVector3d axisX,
        in IwVector3d axisY,
        double startAngle,
        double endAngle,
        GeometryType geometryType = GeometryType.SplineAnalytic)
    {
        //Bounds on the rotation angle
        var uvStart = new IwVector2d(startAngle, genCurve.STEPInterval.Min);
        // V follows the generating curve's own STEP parameter range, so the whole profile is swept
        // between the two angles.
        var uvEnd = new IwVector2d(endAngle, genCurve.STEPInterval.Max);

        // The revolution surface receives the generating curve itself; PureSpline converts the
        // finished surface afterwards.
        IwSurface sw = geometryType switch
        {
            GeometryType.PureAnalytic or GeometryType.SplineAnalytic => new IwSurfOfRevolution(genCurve, origin, axisX, axisY,
                new IwPeriodicUVDomain(uvStart, uvEnd), false, false),
            GeometryType.PureSpline => new IwSurfOfRevolution(genCurve, origin, axisX, axisY,
                    new IwPeriodicUVDomain(uvStart, uvEnd), false, false)
                .GetSplineRepresentation(),
            _ => throw new ArgumentOutOfRangeException(nameof(geometryType),
                $"Not expected geometry type value: {geometryType}")
        };
        return sw;
    }

    public static IwSurface CreateSurfOfExtrusion(IwCurve genCurve,
        in IwVector3d extrusionDir,
        in IwVector3d origin,
        double height,
        GeometryType geometryType = GeometryType.SplineAnalytic)
    {
        // U follows the curve's STEP parameter range and V runs from 0 to height along the
        // extrusion direction.
        var uvStart = new IwVector2d(genCurve.STEPInterval.Min, 0.0);
        var uvEnd = new IwVector2d(genCurve.STEPInterval.Max, height);
        var domain = new IwExtent2d(uvStart, uvEnd);

        IwSurface sw = geometryType switch
        {
            GeometryType.PureAnalytic or GeometryType.SplineAnalytic => new IwSurfOfExtrusion(genCurve, extrusionDir,
                new IwPeriodicUVDomain(domain), false),
            GeometryType.PureSpline => new IwSurfOfExtrusion(genCurve, extrusionDir,
                    new IwPeriodicUVDomain(domain), false)
                .GetSplineRepresentation(),
            _ => throw new ArgumentOutOfRangeException(nameof(geometryType),
                $"Not expected geometry type value: {geometryType}")
        };
        return sw;
    }

    static IwSurface CreateTorusWithAngleIntervals(IwAxis2Placement proposedPlacement, double majorRadius, double minorRadius, AngleInterval uIntv, AngleInterval vIntv, double UVInflateFactor)
    {
        // Each interval becomes a periodic extent from its start angle to start plus length. For
        // example, start 5.5 and length 1.5 give 5.5 to 7.0, with no wrap to a smaller end value.
        var uPeriodicExtent = new IwPeriodicExtent1d(uIntv.StartAngle, uIntv.StartAngle + uIntv.Length);
        var vPeriodicExtent = new IwPeriodicExtent1d(vIntv.StartAngle, vIntv.StartAngle + vIntv.Length);

        // Only partial ranges are widened, by their length times UVInflateFactor: a length of 1.0
        // with factor 0.05 passes 0.05 to GetAbsoluteExpanded. Full ranges are left as they are.
        if(!uIntv.IsFull())
            uPeriodicExtent = uPeriodicExtent.GetAbsoluteExpanded(uPeriodicExtent.GetLength() * UVInflateFactor);
              
        if(!vIntv.IsFull())
            vPeriodicExtent = vPeriodicExtent.GetAbsoluteExpanded(vPeriodicExtent.GetLength() * UVInflateFactor);

        var uvDomain = new IwPeriodicUVDomain(uPeriodicExtent, vPeriodicExtent);

        return new IwTorus(proposedPlacement.Origin, proposedPlacement.XAxis, proposedPlacement.YAxis, uvDomain, majorRadius, minorRadius, false, false);
    }

}
