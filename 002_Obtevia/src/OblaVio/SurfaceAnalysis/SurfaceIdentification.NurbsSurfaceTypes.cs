/*
 * Recognises spline surfaces that are really planes, cylinders, cones, spheres, surfaces of
 * revolution or extrusion, and builds the matching analytic surface. Most tests sample a fixed 7
 * by 7 grid over the natural domain and check every sample against a candidate shape derived from
 * the spline. For the round shapes, the axis comes from iso-circles found by TestForIsoCircles.
 * RadiiAndHeights turns the samples into radius and height about that axis. After a shape is
 * accepted, NormalsOpposite compares normals at the mid parameters, and the surface is rebuilt
 * with its last flag set to true when they disagree.
 */
using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using OblaVio.MathUtilities;

namespace OblaVio.SurfaceAnalysis;

public static partial class SurfaceIdentification
{
    /// <summary>
    /// Grid size per parameter direction, so each test checks 7 * 7 = 49 points.
    /// </summary>
    private const int SamplesPerDirection = 7;

    /// <summary>
    /// A grid of surface points over the natural domain, with the parameters of each.
    /// </summary>
    private static List<(IwVector2d uv, IwVector3d point)> SampleGrid(IwSurface surface)
    {
        var domain = surface.NaturalUVDomain;
        var result = new List<(IwVector2d, IwVector3d)>(SamplesPerDirection * SamplesPerDirection);
        for (int i = 0; i < SamplesPerDirection; i++)
        {
            // The step is a seventh of nothing: i / 6 spans the closed range, so both ends of the
            // domain are sampled; for u in [0, 3] the values are 0, 0.5, ..., 3.
            var u = domain.Min.x + (domain.Max.x - domain.Min.x) * i / (SamplesPerDirection - 1);
            for (int j = 0; j < SamplesPerDirection; j++)
            {
                var v = domain.Min.y + (domain.Max.y - domain.Min.y) * j / (SamplesPerDirection - 1);
                var uv = new IwVector2d(u, v);
                result.Add((uv, surface.EvaluatePoint(uv)));
            }
        }
        return result;
    }

    /// <summary>
    /// True when the analytic normal at the surface's mid parameters points against the spline's
    /// own normal there, so the analytic surface has to be turned inside out.
    /// </summary>
    private static bool NormalsOpposite(IwSurface spline, IwSurface analytic)
    {
        // Only one point is compared, at the spline's mid parameters, so the orientation is judged
        // there alone.
        var mid = spline.NaturalUVDomain.Mid;
        spline.EvaluateNormal(mid, true, true, out var splineNormal);
        var point = spline.EvaluatePoint(mid);
        var uv = analytic.DropPoint(point);
        // When the point cannot be dropped, the result is "not opposite" and the analytic surface
        // keeps its default orientation.
        if (uv == null)
            return false;
        analytic.EvaluateNormal(uv.Value, true, true, out var analyticNormal);
        return splineNormal.Dot(analyticNormal) < 0;
    }

    /// <summary>
    /// A plane when every sampled point lies within the tolerance, taken relative to the size of
    /// the surface, of the plane through the mid point normal to the surface there.
    /// </summary>
    public static bool IsNurbSurfacePlane(IwBSplineSurface splineSurface, out IwSurface? newSurface, double tol)
    {
        newSurface = null;
        var samples = SampleGrid(splineSurface);
        var builder = new IwExtent3dBuilder();
        foreach (var (_, point) in samples)
            builder.AddPoint(point);
        // The bounding-box diagonal of the samples; 0 when the builder yields no extent.
        var size = builder.ToExtent()?.DiagonalVector.Length() ?? 0;
        // The tolerance scales with size but never shrinks below tol: tol 1e-6 with a diagonal of
        // 200 gives 2e-4, while a diagonal of 0.5 keeps 1e-6.
        var absTol = tol * Math.Max(1.0, size);

        var domain = splineSurface.NaturalUVDomain;
        // The candidate plane passes through the mid point with the normal there; a vanishing
        // normal rejects the surface at once.
        splineSurface.EvaluateNormal(domain.Mid, true, true, out var normal);
        if (normal.IsZeroVector(1e-12))
            return false;
        normal = normal.Normalize();
        var origin = splineSurface.EvaluatePoint(domain.Mid);
        foreach (var (_, point) in samples)
        {
            // Each of the 49 samples must lie within absTol of the candidate plane, measured along
            // the unit normal.
            if (Math.Abs((point - origin).Dot(normal)) > absTol)
                return false;
        }

        // The x-axis follows the chord across u at mid v, projected into the plane, so the plane's
        // u roughly follows the spline's u.
        var xDir = (splineSurface.EvaluatePoint(new IwVector2d(domain.Max.x, domain.MidV)) -
                    splineSurface.EvaluatePoint(new IwVector2d(domain.Min.x, domain.MidV))).ProjectToPlane(normal);
        // A chord that collapses, as on a degenerate edge, is replaced by any unit vector
        // orthogonal to the normal.
        if (xDir.IsZeroVector(absTol))
            normal.MakeUnitOrthoVectors(null, out _, out xDir, out _);
        xDir = xDir.Normalize();
        var yDir = normal.CrossProduct(xDir);

        // The plane's domain is the 2D box of all samples in the new x/y frame, so it covers the
        // sampled area and no more.
        var uvBuilder = new IwExtent2dBuilder();
        foreach (var (_, point) in samples)
            uvBuilder.AddPoint(new IwVector2d((point - origin).Dot(xDir), (point - origin).Dot(yDir)));
        // The extent cannot be empty here, since 49 points were added.
        newSurface = new IwPlane(origin, xDir, yDir, new IwVector2d(1, 1), uvBuilder.ToExtent()!.Value);
        return true;
    }

    /// <summary>
    /// The axis of the iso-circles of the surface in one of its parameter directions, when all of
    /// them are circles in parallel planes whose centres are not all the same.
    /// </summary>
    private static bool TryGetAxisFromIsoCircles(IwBSplineSurface splineSurface, double tol, bool requireSameCenters,
        out IwAxis2Placement axis, out double radius)
    {
        // U is tried before V; the first direction that passes decides the axis and radius.
        foreach (var direction in new[] { IwSrfParamType.UDirection, IwSrfParamType.VDirection })
        {
            var angles = new IwExtent1d(0.0);
            var frame = new IwAxis2Placement(false);
            TestForIsoCircles(splineSurface, direction, tol, out var foundCircles, out var isParallelPlanes,
                out var isSameCenters, out radius, ref angles, ref frame);
            // With requireSameCenters the circles must share a centre, as sphere meridians do;
            // otherwise parallel planes are enough, as for cylinder and cone sections.
            if (foundCircles && radius > 0 && (requireSameCenters ? isSameCenters : isParallelPlanes))
            {
                axis = frame;
                return true;
            }
        }
        // On failure both outputs are reset, so no value left by a rejected direction leaks out.
        axis = new IwAxis2Placement(false);
        radius = 0;
        return false;
    }

    /// <summary>
    /// Distance of each sampled point from the axis, and its height along it.
    /// </summary>
    private static List<(double radius, double height)> RadiiAndHeights(List<(IwVector2d uv, IwVector3d point)> samples,
        in IwAxis2Placement axis)
    {
        var result = new List<(double, double)>(samples.Count);
        foreach (var (_, point) in samples)
        {
            // Height is the offset along the axis' z-direction and radius the length of what
            // remains; for origin 0, z (0,0,1) and point (3,4,5) this gives height 5 and radius 5.
            var relative = point - axis.Origin;
            var height = relative.Dot(axis.ZAxis);
            var radial = relative - height * axis.ZAxis;
            result.Add((radial.Length(), height));
        }
        return result;
    }

    private static bool IsNurbSurfaceCylinder(IwBSplineSurface splineSurface, out IwSurface? newSurface, double tol)
    {
        newSurface = null;
        tol *= BrepCompare.Tolerance.DefaultLinear; // tol is a factor of the standard linear tolerance (callers pass stdTol = 1.0)
        // The radius comes from the iso-circles; every sample must then match it.
        if (!TryGetAxisFromIsoCircles(splineSurface, tol, false, out var axis, out var radius))
            return false;
        var samples = RadiiAndHeights(SampleGrid(splineSurface), axis);
        double minHeight = double.MaxValue, maxHeight = double.MinValue;
        foreach (var (r, h) in samples)
        {
            // One sample off the radius by more than tol rejects the cylinder.
            if (Math.Abs(r - radius) > tol)
                return false;
            minHeight = Math.Min(minHeight, h);
            maxHeight = Math.Max(maxHeight, h);
        }
        // A span of heights no larger than tol describes a ring, not a cylinder, so it is
        // rejected.
        if (maxHeight - minHeight <= tol)
            return false;

        // The base sits at the lowest sampled height: heights from 2 to 12 give an origin 2 along
        // the axis and a height of 10. The angular range is always the full 0 to 360.
        var origin = axis.Origin + minHeight * axis.ZAxis;
        var cylinder = new IwCylinder(origin, axis.XAxis, axis.YAxis, radius, 0, 360, maxHeight - minHeight, false, false);
        if (NormalsOpposite(splineSurface, cylinder))
            cylinder = new IwCylinder(origin, axis.XAxis, axis.YAxis, radius, 0, 360, maxHeight - minHeight, false, true);
        newSurface = cylinder;
        return true;
    }

    public static bool IsNurbSurfaceCone(IwBSplineSurface splineSurface, out IwSurface? newSurface, double tol)
    {
        newSurface = null;
        tol *= BrepCompare.Tolerance.DefaultLinear; // tol is a factor of the standard linear tolerance (callers pass stdTol = 1.0)
        // The iso-circle radius is discarded; a cone's radius varies, so it is fitted from the
        // samples instead.
        if (!TryGetAxisFromIsoCircles(splineSurface, tol, false, out var axis, out _))
            return false;
        var samples = RadiiAndHeights(SampleGrid(splineSurface), axis);
        // The samples with the smallest and largest height fix the two end radii, with the first
        // such sample kept on ties.
        var lowest = samples[0];
        var highest = samples[0];
        foreach (var sample in samples)
        {
            if (sample.height < lowest.height) lowest = sample;
            if (sample.height > highest.height) highest = sample;
        }
        var height = highest.height - lowest.height;
        // Equal end radii would make a cylinder, and a flat height a disc, so both cases are left
        // to other tests.
        if (height <= tol || Math.Abs(highest.radius - lowest.radius) <= tol)
            return false;

        // The radius grows linearly with the height on a cone.
        var slope = (highest.radius - lowest.radius) / height;
        foreach (var (r, h) in samples)
        {
            // Every sample must follow the straight line between the ends: lowest (r 2, h 0) and
            // highest (r 5, h 6) give a slope of 0.5, so a sample at h 2 needs r 3 within tol.
            if (Math.Abs(lowest.radius + slope * (h - lowest.height) - r) > tol)
                return false;
        }

        // The cone starts at the lowest height, with the lowest radius there and the highest
        // radius at the full height.
        var origin = axis.Origin + lowest.height * axis.ZAxis;
        var cone = new IwCone(origin, axis.XAxis, axis.YAxis, lowest.radius, highest.radius, 0, 360, height, false, false);
        if (NormalsOpposite(splineSurface, cone))
            cone = new IwCone(origin, axis.XAxis, axis.YAxis, lowest.radius, highest.radius, 0, 360, height, false, true);
        newSurface = cone;
        return true;
    }

    private static bool IsNurbSurfaceSphere(IwBSplineSurface splineSurface, out IwSurface? newSurface, double tol)
    {
        newSurface = null;
        tol *= BrepCompare.Tolerance.DefaultLinear; // tol is a factor of the standard linear tolerance (callers pass stdTol = 1.0)
        IwVector3d center;
        IwAxis2Placement frame;
        if (TryGetAxisFromIsoCircles(splineSurface, tol, true, out frame, out var radius))
        {
            // Meridians share the sphere's centre.
            center = frame.Origin;
        }
        else if (TryGetAxisFromIsoCircles(splineSurface, tol, false, out frame, out _))
        {
            // Parallels have their centres on the axis; the sphere's centre is where a sample's
            // distance from it is the same for every sample.
            var samplesOnAxis = RadiiAndHeights(SampleGrid(splineSurface), frame);
            // The first and last grid samples, at (min u, min v) and (max u, max v), fix the
            // centre.
            var (r0, h0) = samplesOnAxis[0];
            var (r1, h1) = samplesOnAxis[^1];
            if (Math.Abs(h1 - h0) <= tol)
                return false;
            // r0² + (h0 - c)² = r1² + (h1 - c)²
            var c = (r1 * r1 - r0 * r0 + h1 * h1 - h0 * h0) / (2 * (h1 - h0));
            // Example: r0 4, h0 -3, r1 3, h1 4 give c = (9 - 16 + 16 - 9) / 14 = 0, and a radius
            // of sqrt(16 + 9) = 5.
            center = frame.Origin + c * frame.ZAxis;
            radius = Math.Sqrt(r0 * r0 + (h0 - c) * (h0 - c));
        }
        else
            return false;

        // Every branch ends in the same check: all 49 samples must be within tol of the radius
        // from the centre.
        foreach (var (_, point) in SampleGrid(splineSurface))
        {
            if (Math.Abs(point.DistanceBetween(center) - radius) > tol)
                return false;
        }

        // The domain covers the whole sphere in degrees, 0 to 360 around and -90 to 90 from pole
        // to pole, whatever part the spline covered.
        var domain = new IwPeriodicUVDomain(new IwVector2d(0, -90), new IwVector2d(360, 90));
        var sphere = new IwSphere(center, frame.XAxis, frame.YAxis, domain, radius, false, false);
        if (NormalsOpposite(splineSurface, sphere))
            sphere = new IwSphere(center, frame.XAxis, frame.YAxis, domain, radius, false, true);
        newSurface = sphere;
        return true;
    }

    public static bool IsNurbSurfaceSurfOfRevolution(IwBSplineSurface splineSurface, out IwSurface? newSurface, double tol)
    {
        newSurface = null;
        tol *= BrepCompare.Tolerance.DefaultLinear; // tol is a factor of the standard linear tolerance (callers pass stdTol = 1.0)
        // As for the axis search, U is tried before V, and the first direction that yields a
        // matching generator wins.
        foreach (var circleDirection in new[] { IwSrfParamType.UDirection, IwSrfParamType.VDirection })
        {
            var angles = new IwExtent1d(0.0);
            var frame = new IwAxis2Placement(false);
            TestForIsoCircles(splineSurface, circleDirection, tol, out var foundCircles, out var isParallelPlanes,
                out _, out _, ref angles, ref frame);
            // Sharing a centre is not required here, only parallel planes, so the circles may vary
            // in radius and height along the axis.
            if (!foundCircles || !isParallelPlanes)
                continue;

            // The generator runs across the circles: the iso-curve at the start of the circles'
            // own parameter range.
            var domain = splineSurface.NaturalUVDomain;
            var generatorDirection = circleDirection == IwSrfParamType.UDirection ? IwSrfParamType.VDirection : IwSrfParamType.UDirection;
            var generatorParameter = generatorDirection == IwSrfParamType.UDirection ? domain.Min.x : domain.Min.y;
            // A direction whose iso-curve cannot be built is skipped rather than failing the whole
            // test.
            splineSurface.CreateIsoParametricCurve(generatorDirection, generatorParameter, tol, out var generator);
            if (generator == null)
                continue;

            // Every sample lies at the radius and height of the generator point with the same
            // parameter across the circles.
            bool matches = true;
            foreach (var (uv, point) in SampleGrid(splineSurface))
            {
                // A sample's position across the circles picks the generator point it is compared
                // with.
                var across = circleDirection == IwSrfParamType.UDirection ? uv.x : uv.y;
                var onGenerator = generator.EvaluatePoint(across);
                var relativePoint = point - frame.Origin;
                var relativeGenerator = onGenerator - frame.Origin;
                var heightPoint = relativePoint.Dot(frame.ZAxis);
                var heightGenerator = relativeGenerator.Dot(frame.ZAxis);
                var radiusPoint = (relativePoint - heightPoint * frame.ZAxis).Length();
                var radiusGenerator = (relativeGenerator - heightGenerator * frame.ZAxis).Length();
                // Both height and radius about the axis must agree within tol; the angle around
                // the axis is not compared.
                if (Math.Abs(heightPoint - heightGenerator) > tol || Math.Abs(radiusPoint - radiusGenerator) > tol)
                {
                    matches = false;
                    break;
                }
            }
            if (!matches)
                continue;

            var genInterval = generator.NaturalInterval;
            // The revolution spans a full 360 degrees, and its second parameter reuses the
            // generator's own natural interval.
            var revolution = new IwSurfOfRevolution(generator, frame.Origin, frame.XAxis, frame.YAxis,
                new IwPeriodicUVDomain(new IwVector2d(0, genInterval.Min), new IwVector2d(360, genInterval.Max)), false, false);
            if (NormalsOpposite(splineSurface, revolution))
                revolution = new IwSurfOfRevolution(generator, frame.Origin, frame.XAxis, frame.YAxis,
                    new IwPeriodicUVDomain(new IwVector2d(0, genInterval.Min), new IwVector2d(360, genInterval.Max)), false, true);
            newSurface = revolution;
            return true;
        }
        return false;
    }

    public static bool IsNurbSurfaceSurfOfExtrusion(IwBSplineSurface splineSurface, out IwSurface? newSurface, double tol = 1.0)
    {
        newSurface = null;
        tol *= BrepCompare.Tolerance.DefaultLinear; // tol is a factor of the standard linear tolerance (callers pass stdTol = 1.0)
        // The spline must first pass IsCandidateForSurfOfExtrusion before any sampling is done.
        if (!IsCandidateForSurfOfExtrusion(splineSurface))
            return false;

        var domain = splineSurface.NaturalUVDomain;
        // The linear direction carries the extrusion; the generator is the iso-curve at its start.
        bool linearInU = splineSurface.GetDegree(IwSrfParamType.UDirection) == 1 &&
                         splineSurface.GetNumberControlPoints(IwSrfParamType.UDirection) == 2;
        // start and end bound the linear direction; PointAt below takes (linear, other) and puts
        // them in the spline's own (u, v) order.
        var start = linearInU ? domain.Min.x : domain.Min.y;
        var end = linearInU ? domain.Max.x : domain.Max.y;
        IwVector3d PointAt(double linear, double other) =>
            splineSurface.EvaluatePoint(linearInU ? new IwVector2d(linear, other) : new IwVector2d(other, linear));

        var otherMin = linearInU ? domain.Min.y : domain.Min.x;
        var otherMax = linearInU ? domain.Max.y : domain.Max.x;
        // The extrusion vector is the chord across the linear direction at one end of the other
        // direction; a near-zero chord cannot give an extrusion.
        var extrusion = PointAt(end, otherMin) - PointAt(start, otherMin);
        if (extrusion.IsZeroVector(tol))
            return false;
        // Sampling starts at i = 1 because i = 0 is otherMin, where the extrusion vector was
        // taken.
        for (int i = 1; i < SamplesPerDirection; i++)
        {
            var other = otherMin + (otherMax - otherMin) * i / (SamplesPerDirection - 1);
            // Every sampled chord must equal the first within tol, in both direction and length; a
            // chord that only runs parallel fails.
            if (!VectorCompare.Equal(PointAt(end, other) - PointAt(start, other), extrusion, tol))
                return false;
        }

        // This generator is the iso-curve at the start of the linear direction, with the same tol
        // passed to its construction.
        splineSurface.CreateIsoParametricCurve(linearInU ? IwSrfParamType.UDirection : IwSrfParamType.VDirection, start, tol,
            out var generator);
        if (generator == null)
            return false;
        var genInterval = generator.NaturalInterval;
        // The extrusion surface's u runs over the generator's natural interval, and v runs from 0
        // to 1 along the extrusion vector's full length.
        newSurface = new IwSurfOfExtrusion(generator, extrusion,
            new IwPeriodicUVDomain(new IwVector2d(genInterval.Min, 0), new IwVector2d(genInterval.Max, 1)), false);
        return true;
    }
}
