using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using OblaVio.MathUtilities;

namespace OblaVio.Creation;

public static partial class SurfaceCreation
{
    /// <summary>
    /// The torus swept by the arc (centre and plane from arcPosition, the radius, angles in
    /// degrees from its x axis towards its y axis) turning about the axis through axisOrigin
    /// along axisDirection by sweepAngle degrees, right-handed, from the arc's own plane. The
    /// torus runs its major angle with the turn and its tube angle along the arc, so its normal
    /// is the one of the surface of revolution of the arc. The arc must lie in a plane through
    /// the axis, its centre off the axis, within tol; otherwise InvalidData is thrown.
    /// </summary>
    public static IwSurface CreateTorusFromArcAndAxis(in IwVector3d axisOrigin, in IwVector3d axisDirection, in IwAxis2Placement arcPosition,
        double radius, double startAngle, double endAngle, double sweepAngle, double tol = 1e-6)
    {
        var axis = axisDirection.Unit();
        var centre = arcPosition.Origin;
        var torusOrigin = axisOrigin + axis * (centre - axisOrigin).Dot(axis);
        var radial = centre - torusOrigin;
        double majorRadius = radial.Length();
        if (majorRadius <= tol)
            IwAssert.Throw(IwThrowExceptions.InvalidData);
        var xAxis = radial * (1.0 / majorRadius);
        var yAxis = axis.CrossProduct(xAxis);

        // The arc's axes in the meridian plane (x, axis): off it by at most radius times their
        // components along y.
        var arcX = arcPosition.XAxis;
        var arcY = arcPosition.YAxis;
        double offX = arcX.Dot(yAxis), offY = arcY.Dot(yAxis);
        if (radius * Math.Sqrt(offX * offX + offY * offY) > tol)
            IwAssert.Throw(IwThrowExceptions.InvalidData);

        // The tube angle of the arc's x axis, and whether the arc turns from x towards the axis.
        double phase = IwMath.RadiansToDegrees(Math.Atan2(arcX.Dot(axis), arcX.Dot(xAxis)));
        bool alongTube = arcX.CrossProduct(arcY).Dot(xAxis.CrossProduct(axis)) > 0.0;
        double tubeStart = alongTube ? phase + startAngle : startAngle - phase;
        double tubeEnd = tubeStart + (endAngle - startAngle);
        double shift = Math.Floor(tubeStart / 360.0) * 360.0;

        // Against the tube the frame takes -y (so the tube angle turns towards -axis) and the torus
        // is inside out (so its major angle still turns about +axis).
        var domain = new IwPeriodicUVDomain(new IwVector2d(Math.Min(0.0, sweepAngle), tubeStart - shift),
            new IwVector2d(Math.Max(0.0, sweepAngle), tubeEnd - shift));
        return new IwTorus(torusOrigin, xAxis, alongTube ? yAxis : -yAxis, domain, majorRadius, radius, false, !alongTube);
    }

    /// <summary>
    /// A torus on the placement whose domain takes in the samples (given in order along the
    /// boundary they come from): the azimuth range of the samples around the axis and their
    /// elevation range around the tube's centre circle, each grown by the inflate factor times its
    /// length. A direction the samples don't span (a single sample) gets a sliver of 0.02 degrees
    /// around it.
    /// </summary>
    public static IwSurface CreateTorusWithSamples(in IwAxis2Placement placement, double majorRadius, double minorRadius,
        List<IwVector3d> samples, double UVInflateFactor, double tol)
    {
        var origin = placement.Origin;
        var xAxis = placement.XAxis;
        var yAxis = placement.YAxis;
        var zAxis = placement.ZAxis;

        var azimuthPoints = new List<IwVector2d>(samples.Count);
        var elevationPoints = new List<IwVector2d>(samples.Count);
        foreach (var sample in samples)
        {
            var d = sample - origin;
            double x = d.Dot(xAxis);
            double y = d.Dot(yAxis);
            azimuthPoints.Add(new IwVector2d(x, y));
            // In the tube's own half-plane: distance from the centre circle outward and height.
            double radial = Math.Sqrt(x * x + y * y) - majorRadius;
            elevationPoints.Add(new IwVector2d(radial, d.Dot(zAxis)));
        }

        var uInterval = IntervalOf(azimuthPoints);
        var vInterval = IntervalOf(elevationPoints);
        return CreateTorusWithAngleIntervals(placement, majorRadius, minorRadius, uInterval, vInterval, UVInflateFactor);

        static AngleInterval IntervalOf(List<IwVector2d> points)
        {
            var interval = AngleUtilities.IntervalOfOrderedPoints(points, 0.01);
            if (interval.HasValue)
                return interval.Value;
            var first = points.FirstOrDefault(p => !p.Equal(0, 0));
            double angle = first.Equal(0, 0) ? 0.0 : first.PolarAngleDegrees();
            return new AngleInterval(angle - 0.01, angle + 0.01, angleTol: 0.01);
        }
    }
}
