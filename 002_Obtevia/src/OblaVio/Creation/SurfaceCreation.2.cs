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
