/*
 * Builds curves and surfaces of the geometry kernel, evaluates them, intersects or projects onto
 * them, and checks each result against a closed-form value, a finite difference or a separate
 * evaluation of the same geometry. Each test stands alone. The only shared helper is HelixPoints,
 * which feeds the two interpolation tests. Several tests call non-public kernel methods through
 * reflection by name, so renaming those methods breaks the tests at run time, not at compile time.
 * Tolerances follow the kind of check: 1e-9 to 1e-12 for exact evaluations, and looser bounds for
 * finite differences and iterative solvers.
 */
using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Construction;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Performance;
using Teltazo.SolidsSharp.Surface;

namespace Obtevia.Tests.Teltazo;

/// <summary>
/// NURBS and analytic curves and surfaces are created, evaluated and intersected by the
/// kernel (Teltazo.SolidsSharp).
/// </summary>
public class CurvesAndSurfacesTests
{
    /// <summary>
    /// Nine points on half a turn of a helix of radius 10 about Z: the angle steps by pi/8 from 0
    /// to pi and the height rises by 2 per step, so the last point is (-10, 0, 16). Each call
    /// builds a new list, so callers may change it.
    /// </summary>
    private static List<IwVector3d> HelixPoints()
    {
        var points = new List<IwVector3d>();
        for (int i = 0; i <= 8; i++)
        {
            double a = i * Math.PI / 8.0;
            points.Add(new IwVector3d(10.0 * Math.Cos(a), 10.0 * Math.Sin(a), 2.0 * i));
        }
        return points;
    }

    [Fact]
    public void BSplineThroughPointsPassesThroughThemAndEvaluatesItsDerivatives()
    {
        List<IwVector3d> points = HelixPoints();
        // Uniform parameters i/8 give 0, 0.125, ..., 1, one per point, so point i must be hit at
        // parameter i/8 within 1e-9.
        var parameters = new List<double>();
        for (int i = 0; i < points.Count; i++)
            parameters.Add(i / 8.0);

        // Degree 3 is requested, and the resulting curve comes back through the out argument.
        IwBSplineCurve.InterpolatePoints(points, parameters, 3, null, null, false, IwCurveParameterizationType.ChordLength, out IwBSplineCurve curve);

        Assert.NotNull(curve);
        for (int i = 0; i < points.Count; i++)
        {
            curve.EvaluatePoint(parameters[i], out IwVector3d p);
            Assert.True(p.DistanceBetween(points[i]) < 1e-9, $"point {i} is {p.DistanceBetween(points[i])} away");
        }

        // The first and second derivatives agree with central differences of the points.
        const double t = 0.37, h = 1e-4;
        // With order 2, Evaluate fills index 0 with the point, 1 with the first derivative and 2
        // with the second. The span needs exactly three slots.
        Span<IwVector3d> derivatives = stackalloc IwVector3d[3];
        curve.Evaluate(t, 2, false, derivatives);
        curve.EvaluatePoint(t - h, out IwVector3d before);
        curve.EvaluatePoint(t + h, out IwVector3d after);
        // The central difference (f(t+h) - f(t-h)) / 2h has an error of order h^2, about 1e-8. The
        // second difference divides by h^2 = 1e-8, so rounding of coordinates near 16 grows to
        // roughly 1e-7. That is why its bound is 1e-3 rather than 1e-5.
        IwVector3d first = (after - before) * (1.0 / (2.0 * h));
        IwVector3d second = (after - derivatives[0] * 2.0 + before) * (1.0 / (h * h));
        // Both bounds scale with 1 + |derivative|, so they stay relative when the derivatives of
        // this helix are large.
        Assert.True(first.DistanceBetween(derivatives[1]) < 1e-5 * (1.0 + derivatives[1].Length()));
        Assert.True(second.DistanceBetween(derivatives[2]) < 1e-3 * (1.0 + derivatives[2].Length()));
    }

    [Fact]
    public void CircleEvaluatesPointAndTangentInDegrees()
    {
        var center = new IwVector3d(1.0, 2.0, 3.0);
        // The circle is centred at (1, 2, 3) in the plane of X and Y, with radius 5 and parameter
        // range 0..360 degrees. At 90 degrees the point is centre + 5 Y.
        var circle = new IwCircle(center, new IwVector3d(1, 0, 0), new IwVector3d(0, 1, 0), 0.0, 360.0, 5.0);

        Span<IwVector3d> d = stackalloc IwVector3d[2];
        // Order 1 fills only d[0] (the point) and d[1] (the tangent), which matches the span
        // length of 2.
        circle.Evaluate(90.0, 1, false, d);

        Assert.True(d[0].DistanceBetween(center + new IwVector3d(0.0, 5.0, 0.0)) < 1e-12);
        // The parameter is in degrees, so the speed is r * pi / 180, towards -X at 90 degrees.
        Assert.True(d[1].DistanceBetween(new IwVector3d(-5.0 * Math.PI / 180.0, 0.0, 0.0)) < 1e-12);
    }

    [Fact]
    public void LineThroughASphereMeetsItTwiceOnItsSurface()
    {
        // u is longitude 0..360 with period 360, and v is latitude -90..90.
        var domain = new IwPeriodicUVDomain(new IwVector2d(0.0, -90.0), new IwVector2d(360.0, 90.0), 360.0, null);
        var sphere = new IwSphere(new IwVector3d(0, 0, 0), new IwVector3d(1, 0, 0), new IwVector3d(0, 1, 0), domain, 2.0);

        var hits = new List<IwSolution>();
        // The line starts at (-5, 0.5, 0) with unit direction X. It meets the radius-2 sphere
        // where x = ±sqrt(4 - 0.25) = ±1.936, that is at line parameters 3.064 and 6.936.
        sphere.GlobalLineIntersect(sphere.NaturalUVDomain, new IwVector3d(-5.0, 0.5, 0.0), new IwVector3d(1.0, 0.0, 0.0), null, false, 1e-9, hits);

        Assert.Equal(2, hits.Count);
        foreach (IwSolution hit in hits)
        {
            // Each solution holds the line parameter in slot 0 and the sphere's (u, v) in slots 1
            // and 2. Because the direction is unit length, the line point is the start plus that
            // parameter along X.
            IwVector3d onLine = new IwVector3d(-5.0 + hit.m_vStart[0], 0.5, 0.0);
            IwVector3d onSphere = sphere.EvaluatePoint(new IwVector2d(hit.m_vStart[1], hit.m_vStart[2]));
            Assert.True(onLine.DistanceBetween(onSphere) < 1e-7);
            // Besides matching the line point, the hit must lie on the sphere itself, at distance
            // 2 from the origin.
            Assert.True(Math.Abs(onSphere.Length() - 2.0) < 1e-9);
        }
    }

    [Fact]
    public void SwappedSphereConeAndTorusMirrorOntoTheirMirrorImages()
    {
        // The mirror plane passes through the origin with normal X, so mirroring maps x to -x.
        var mirror = new IwAxis2Placement(IwVector3d.Zero, new IwVector3d(1, 0, 0));
        IwVector3d o = new(1, 2, 3), x = new(1, 0, 0), y = new(0, 1, 0);
        // The angle extent 10..120 has period 360. The final true argument of each constructor
        // below builds the swapped form named by the test.
        var angle = new IwPeriodicExtent1d(10, 120, 360);
        foreach (IwSurface surface in new IwSurface[]
        {
            new IwSphere(o, x, y, new IwPeriodicUVDomain(angle, new IwPeriodicExtent1d(10, 60)), 2, true),
            new IwCone(o, x, y, 1, 2, new IwPeriodicUVDomain(angle, new IwPeriodicExtent1d(0, 3)), true),
            new IwTorus(o, x, y, new IwPeriodicUVDomain(angle, new IwPeriodicExtent1d(20, 100, 360)), 3, 1, true),
        })
        {
            // Each surface in the array is mirrored in turn.
            IwSurface mirrored = surface.CreateMirrorSurface(mirror);

            // The corners of the mirrored patch are the mirrored corners of the patch.
            foreach (var (u, v) in new[] { (0.0, 0.0), (0.0, 1.0), (1.0, 0.0), (1.0, 1.0) })
            {
                // Mirroring twice returns the original point. Each corner of the mirrored patch is
                // therefore mapped back and must equal some corner of the original. The check
                // accepts any of the four corners because the mirrored parameterization may list
                // them in another order.
                IwVector3d corner = mirror.MirrorPoint(mirrored.EvaluatePoint(mirrored.NaturalUVDomain.Evaluate(u, v)));
                Assert.Contains(new[] { (0.0, 0.0), (0.0, 1.0), (1.0, 0.0), (1.0, 1.0) },
                    c => (surface.EvaluatePoint(surface.NaturalUVDomain.Evaluate(c.Item1, c.Item2)) - corner).Length() < 1e-9);
            }
        }
    }

    [Fact]
    public void SphereNormalPointsAwayFromItsCentre()
    {
        // Sphere centred at (1, 1, 1) with radius 3. The uv (30, 20) is a point away from the
        // poles, where the normal is well defined.
        var domain = new IwPeriodicUVDomain(new IwVector2d(0.0, -90.0), new IwVector2d(360.0, 90.0), 360.0, null);
        var sphere = new IwSphere(new IwVector3d(1, 1, 1), new IwVector3d(1, 0, 0), new IwVector3d(0, 1, 0), domain, 3.0);
        var uv = new IwVector2d(30.0, 20.0);

        IwVector3d p = sphere.EvaluatePoint(uv);
        // Only the direction of the normal is compared, since both sides are normalized with Unit
        // below, so its length does not matter.
        sphere.EvaluateNormal(uv, false, false, out IwVector3d normal);

        Assert.True(Math.Abs(p.DistanceBetween(new IwVector3d(1, 1, 1)) - 3.0) < 1e-12);
        // Outward means the normal equals the unit vector from the centre to the point.
        Assert.True((p - new IwVector3d(1, 1, 1)).Unit().DistanceBetween(normal.Unit()) < 1e-9);
    }

    [Fact]
    public void CircleCrossesAPlaneWhereItsHeightIsThePlanes()
    {
        // The plane's own local solve (not the general Newton one) finds the crossings.
        var plane = new IwPlane(new IwVector3d(0, 0, 1), new IwVector3d(1, 0, 0), new IwVector3d(0, 1, 0), new IwVector2d(1, 1),
            new IwExtent2d(new IwVector2d(-10, -10), new IwVector2d(10, 10)));
        // The circle lies in the XZ plane (second axis Z) with radius 5, so its height is z = 5
        // sin t. The plane is z = 1, so crossings are where sin t = 1/5.
        var circle = new IwCircle(new IwVector3d(0, 0, 0), new IwVector3d(1, 0, 0), new IwVector3d(0, 0, 1), 0.0, 360.0, 5.0);

        var hits = new List<IwSolution>();
        // Slot 0 of each solution is read as the circle's parameter, in degrees.
        plane.GlobalCurveIntersect(plane.NaturalUVDomain, circle, circle.NaturalInterval, 1e-9, hits);

        // sin t = 1/5: t = 11.54 and 168.46 degrees.
        Assert.Equal(2, hits.Count);
        // asin(0.2) is 11.537 degrees. The second root is 180 minus that.
        double t0 = Math.Asin(0.2) * 180.0 / Math.PI;
        Assert.Contains(hits, h => Math.Abs(h.m_vStart[0] - t0) < 1e-6);
        Assert.Contains(hits, h => Math.Abs(h.m_vStart[0] - (180.0 - t0)) < 1e-6);
    }

    [Fact]
    public void CurveOnACylinderHasTheChainRuleDerivatives()
    {
        // The cylinder has radius 2, a full turn in u (degrees) and height 5 in v.
        var cylinder = new IwCylinder(new IwVector3d(0, 0, 0), new IwVector3d(1, 0, 0), new IwVector3d(0, 1, 0), 2.0, 0.0, 360.0, 5.0);
        // UV line (u, v) = (90 t, 0.5 + 3 t): a helix piece.
        var curve = new IwCrvOnSurf(new IwLine(new IwVector3d(0, 0.5, 0), new IwVector3d(90, 3, 0), 2), cylinder);

        const double t = 0.4, h = 1e-5;
        Span<IwVector3d> d = stackalloc IwVector3d[3];
        // At t = 0.4 the UV line gives u = 90 * 0.4 = 36 and v = 0.5 + 3 * 0.4 = 1.7, which is the
        // point checked below. The derivatives must include the chain-rule terms through the
        // cylinder.
        curve.Evaluate(t, 2, true, d);
        curve.EvaluatePoint(t - h, out IwVector3d before);
        curve.EvaluatePoint(t + h, out IwVector3d after);

        Assert.True(d[0].DistanceBetween(cylinder.EvaluatePoint(new IwVector2d(36.0, 1.7))) < 1e-12);
        Assert.True(d[1].DistanceBetween((after - before) * (1.0 / (2.0 * h))) < 1e-6);
        // With h = 1e-5, the second difference divides rounding of about 1e-16 by 1e-10. The 1e-3
        // bound leaves room for that.
        Assert.True(d[2].DistanceBetween((after - d[0] * 2.0 + before) * (1.0 / (h * h))) < 1e-3);
    }

    [Fact]
    public void PointDropsOntoACubicSurfaceWithAnInteriorKnot()
    {
        // The solver's patches must be Bezier pieces of the net, also across the simple knot 5.5.
        var points = new IwVector3d[5, 5];
        // A 5 x 5 net on a 2.5 grid, with a wavy height sin i cos j.
        for (int i = 0; i < 5; i++)
            for (int j = 0; j < 5; j++)
                points[i, j] = new IwVector3d(i * 2.5, j * 2.5, Math.Sin(i) * Math.Cos(j));
        // Multiplicities 4, 1, 4 on the knots 0.4, 5.5, 10.6 give 9 knots, which is 5 control
        // points + degree 3 + 1. The result is clamped ends and two spans, [0.4, 5.5] and [5.5,
        // 10.6]. The uv (3.3, 7.7) lies in the first span in u and the second span in v.
        var mults = new List<int> { 4, 1, 4 };
        var knots = new List<double> { 0.4, 5.5, 10.6 };
        IwBSplineSurface.CreateCanonical(3, 3, points, mults, mults, knots, knots, IwKnotType.UnspecifiedKnots, null, null, out IwBSplineSurface surface);

        var uv = new IwVector2d(3.3, 7.7);
        // Returns both the surface point and the normal at uv.
        surface.EvaluateNormal(uv, true, true, out IwVector3d onSurface, out IwVector3d normal);

        // The point is moved 0.3 along the unit normal. The drop is expected to come back to (3.3,
        // 7.7) at distance 0.3.
        Assert.True(surface.DropPoint(onSurface + normal.Unit() * 0.3, out IwVector2d dropped, out double distance, null));
        Assert.Equal(0.3, distance, 9);
        Assert.True(Math.Abs(dropped.x - 3.3) + Math.Abs(dropped.y - 7.7) < 1e-7);
    }

    [Fact]
    public void SplineArcOnACircleIntersectsItAlongTheWholeArc()
    {
        var circle = new IwCircle(new IwVector3d(0, 0, 0), new IwVector3d(1, 0, 0), new IwVector3d(0, 1, 0), 0.0, 360.0, 5.0);
        // The quarter arc 0..90 lies on the full circle and is converted to a spline, so the two
        // curves share the whole arc.
        IwBSplineCurve arc = new IwCircle(new IwVector3d(0, 0, 0), new IwVector3d(1, 0, 0), new IwVector3d(0, 1, 0), 0.0, 90.0, 5.0).GetNURBS(true);

        var hits = new List<IwSolution>();
        // Slot 1 holds the circle's parameter. A single RangeOfValues solution from 0 to 90 means
        // the overlap is reported as one range, not as many points.
        arc.GlobalCurveIntersect(arc.NaturalInterval, circle, circle.NaturalInterval, 1e-7, hits);

        IwSolution overlap = Assert.Single(hits);
        Assert.Equal(IwSolutionType.RangeOfValues, overlap.m_eSolutionType);
        Assert.Equal(0.0, overlap.m_vStart[1], 6);
        Assert.Equal(90.0, overlap.m_vEnd[1], 6);
    }

    [Fact]
    public void LineThroughACircleMeetsItTwice()
    {
        // Newton from the spans' middles ran off the circle's span (indefinite Hessian): 0 hits.
        var circle = new IwCircle(new IwVector3d(0, 0, 0), new IwVector3d(1, 0, 0), new IwVector3d(0, 1, 0), 0.0, 360.0, 5.0);
        // The segment runs from x = -10 to 10 at y = 3 over parameter 0..1, so x = -10 + 20 t. The
        // circle x^2 + 9 = 25 gives x = ±4, that is t = 0.7 and t = 0.3. At (4, 3) the circle
        // angle is atan2(3, 4) = 36.87 degrees.
        var line = IwCurve.CreateLineSegment(3, true, new IwVector3d(-10, 3, 0), new IwVector3d(10, 3, 0));
        var hits = new List<IwSolution>();
        line.GlobalCurveIntersect(line.NaturalInterval, circle, circle.NaturalInterval, 1e-7, hits);

        Assert.Equal(2, hits.Count);
        Assert.Contains(hits, h => Math.Abs(h.m_vStart[0] - 0.7) < 1e-9 && Math.Abs(h.m_vStart[1] - Math.Atan2(3, 4) * 180 / Math.PI) < 1e-7);
        Assert.Contains(hits, h => Math.Abs(h.m_vStart[0] - 0.3) < 1e-9);
    }

    [Fact]
    public void PlaneAcrossASplineCylinderGivesUVCurvesOnTheEllipse()
    {
        // Only the 3D cubics were checked: the UV curve stood 5.5e-5 off by the knot at u = 180.
        IwSurface cylinder = new IwCylinder(new IwVector3d(0, 0, -10), new IwVector3d(1, 0, 0), new IwVector3d(0, 1, 0), 2.0, 0.0, 360.0, 20.0).GetSplineRepresentation();
        // The plane contains X and (0, cos 30, sin 30), so it is tilted 30 degrees about X. It
        // cuts the cylinder in an ellipse with semi-axes 2 and 2 / cos 30 = 2.309, at heights
        // within ±1.155.
        var plane = new IwPlane(IwVector3d.Zero, new IwVector3d(1, 0, 0), new IwVector3d(0, Math.Cos(Math.PI / 6), Math.Sin(Math.PI / 6)), new IwVector2d(1, 1),
            new IwExtent2d(new IwVector2d(-20, -20), new IwVector2d(20, 20)));
        var curves = new List<IwCurve>();
        var uvCurves = new List<IwCurve>();
        // The first list receives the 3D curves, the second is discarded, and the last is read by
        // the test as curves in the cylinder's (u, v).
        plane.GlobalSurfaceIntersect(plane.NaturalUVDomain, cylinder, cylinder.NaturalUVDomain, new[] { true, true }, 1e-6, null, curves, new List<IwCurve>(), uvCurves);

        IwCurve curve = Assert.Single(curves), uv = Assert.Single(uvCurves);
        // Each sampled UV point is lifted onto the cylinder and dropped onto the 3D curve. This
        // checks that the UV curve and the 3D curve agree all along the ellipse, not just at the
        // ends.
        for (double s = 0.0; s <= 1.0; s += 0.005)
        {
            uv.EvaluatePoint(uv.NaturalInterval.Evaluate(s), out IwVector2d p);
            // IwMath.DoubleMax lets the drop search without a distance limit.
            curve.DropPoint(cylinder.EvaluatePoint(p), IwMath.DoubleMax, out _, out _, out double d);
            Assert.True(d < 2e-6, $"{d} at {p}");
        }
    }

    [Fact]
    public void PointDropsOntoTheOffsetOfACylinder()
    {
        // An offset surface has no spline form: the solver's cache approximates it.
        var cylinder = new IwCylinder(new IwVector3d(0, 0, 0), new IwVector3d(1, 0, 0), new IwVector3d(0, 1, 0), 2.0, 0.0, 90.0, 5.0);
        // A 0.5 offset gives a radius-2.5 surface on the side away from the axis, as the expected
        // distance shows.
        var offset = new IwOffsetSurface(0.5, cylinder);

        // For the point (3, 3, 1): the radial distance is sqrt(18) = 4.243, so the distance is
        // 4.243 - 2.5 = 1.743. The angle atan2(3, 3) = 45 gives u, and the height 1 gives v.
        Assert.True(offset.DropPoint(new IwVector3d(3, 3, 1), out IwVector2d uv, out double distance, null));
        Assert.Equal(Math.Sqrt(18.0) - 2.5, distance, 9);
        Assert.Equal(45.0, uv.x, 6);
        Assert.Equal(1.0, uv.y, 6);
    }

    [Fact]
    public void OnlyACurveThatCrossesItselfHasSelfIntersections()
    {
        // A straight segment cannot cross itself, so no solutions are expected.
        var segment = IwCurve.CreateLineSegment(3, true, new IwVector3d(0, 0, 0), new IwVector3d(2, 0, 0));
        var hits = new List<IwSolution>();
        segment.GlobalCurveSelfIntersect(segment.NaturalInterval, 1e-6, hits);
        Assert.Empty(hits);

        // The polyline legs (0,0)-(4,4) and (4,0)-(0,4) cross at (2, 2), so a cubic through these
        // points loops over itself.
        var points = new List<IwVector3d> { new(0, 0, 0), new(4, 4, 0), new(4, 0, 0), new(0, 4, 0) };
        IwBSplineCurve.InterpolatePoints(points, new List<double> { 0, 1, 2, 3 }, 3, null, null, false, IwCurveParameterizationType.ChordLength,
            out IwBSplineCurve loop);
        // The hits list from the straight case is reused. It was asserted empty, so only the
        // loop's solutions are in it.
        loop.GlobalCurveSelfIntersect(loop.NaturalInterval, 1e-6, hits);
        Assert.NotEmpty(hits);
        foreach (IwSolution hit in hits)
        {
            // A parameter gap above 1 rules out the trivial pairs where both parameters coincide.
            Assert.True(Math.Abs(hit.m_vStart[0] - hit.m_vStart[1]) > 1.0);
            Assert.True(loop.EvaluatePoint(hit.m_vStart[0]).DistanceBetween(loop.EvaluatePoint(hit.m_vStart[1])) < 1e-6);
        }
    }

    [Fact]
    public void PointDropsOntoAnUnboundedLineWithoutADistanceLimit()
    {
        // The line passes through (2, 2, 0) with unit direction Z. The point (2, 2, 2) lies on it
        // at t = 2, with distance 0.
        var line = IwLine.CreateCanonical(new IwVector3d(2, 2, 0), new IwVector3d(0, 0, 1), 3);

        line.DropPoint(new IwVector3d(2, 2, 2), IwMath.DoubleMax, out bool found, out double t, out double distance);

        Assert.True(found);
        Assert.Equal(2.0, t, 9);
        Assert.Equal(0.0, distance, 9);
    }

    [Fact]
    public void CurvesLyingOnASurfaceDropAndTrimToTheirUVCurves()
    {
        // Issue 14: the drop tracer (IwSurfaceDropCurve) traced nothing, so both gave 0 curves.
        var plane = new IwPlane(new IwVector3d(0, 0, 0), new IwVector3d(1, 0, 0), new IwVector3d(0, 1, 0), new IwVector2d(1, 1),
            new IwExtent2d(new IwVector2d(-10, -10), new IwVector2d(10, 10)));
        // All points have z = 0 and lie on a plane with axes X and Y through the origin. The UV
        // curve therefore has the same coordinates and parameters as the cubic, which is why the
        // two are compared directly.
        var points = new List<IwVector3d> { new(-3, -2, 0), new(-1, 2, 0), new(1, -1, 0), new(4, 3, 0) };
        IwBSplineCurve.InterpolatePoints(points, new List<double> { 0, 1.0 / 3, 2.0 / 3, 1 }, 3, null, null, false,
            IwCurveParameterizationType.ChordLength, out IwBSplineCurve cubic);
        var uvCurves = new List<IwCurve>();
        plane.DropAndTrimCurve(plane.NaturalUVDomain, cubic, cubic.NaturalInterval, 1e-6, out _, out _, uvCurves);
        IwCurve uv = Assert.Single(uvCurves);
        for (double t = 0.0; t <= 1.0; t += 0.125)
            Assert.True(uv.EvaluatePoint(t).DistanceBetween(cubic.EvaluatePoint(t)) < 1e-9);

        // The arc at height 1.5 with radius 2 lies on the radius-2 cylinder. Its UV image is the
        // straight line (t, 1.5) for t from 30 to 120.
        var cylinder = new IwCylinder(new IwVector3d(0, 0, 0), new IwVector3d(1, 0, 0), new IwVector3d(0, 1, 0), 2.0, 0.0, 360.0, 5.0);
        var arc = new IwCircle(new IwVector3d(0, 0, 1.5), new IwVector3d(1, 0, 0), new IwVector3d(0, 1, 0), 30.0, 120.0, 2.0);
        // uvCurves already holds one curve from the plane case. Assert.Single on the same list
        // then requires this call to replace the list's content, not append to it.
        cylinder.DropAndTrimCurve(cylinder.NaturalUVDomain, arc, arc.NaturalInterval, 1e-6, out _, out _, uvCurves);
        uv = Assert.Single(uvCurves);
        for (double t = 30.0; t <= 120.0; t += 7.5)
            Assert.True(uv.EvaluatePoint(t).DistanceBetween(new IwVector3d(t, 1.5, 0.0)) < 1e-6);
    }

    [Fact]
    public void ArcOnACylinderAcrossItsSeamIntersectsItInTwoRanges()
    {
        var cylinder = new IwCylinder(new IwVector3d(0, 0, 0), new IwVector3d(1, 0, 0), new IwVector3d(0, 1, 0), 2.0, 0.0, 360.0, 5.0);
        // The arc runs from 300 to 420 degrees, crossing the cylinder's seam at 360.
        var arc = new IwCircle(new IwVector3d(0, 0, 1.5), new IwVector3d(1, 0, 0), new IwVector3d(0, 1, 0), 300.0, 420.0, 2.0);

        var hits = new List<IwSolution>();
        cylinder.GlobalCurveIntersect(cylinder.NaturalUVDomain, arc, arc.NaturalInterval, 1e-6, hits);

        // Arc 300..360 at u 300..360 and 360..420 at u 0..60 (was: no solution).
        Assert.Equal(2, hits.Count);
        // Slot 0 is the arc's parameter and slot 1 the cylinder's u. The arc's 300..360 matches u
        // 300..360, and its 360..420 matches u 0..60.
        Assert.All(hits, h => Assert.Equal(IwSolutionType.RangeOfValues, h.m_eSolutionType));
        Assert.Contains(hits, h => Math.Abs(h.m_vStart[0] - 300) < 1e-6 && Math.Abs(h.m_vEnd[0] - 360) < 1e-6 && Math.Abs(h.m_vEnd[1] - 360) < 1e-6);
        Assert.Contains(hits, h => Math.Abs(h.m_vStart[0] - 360) < 1e-6 && Math.Abs(h.m_vStart[1]) < 1e-6 && Math.Abs(h.m_vEnd[1] - 60) < 1e-6);
    }

    [Fact]
    public void SphereSeenAcrossItsAxisHasTheMeridiansThroughThePolesAsSilhouette()
    {
        var domain = new IwPeriodicUVDomain(new IwVector2d(0.0, -90.0), new IwVector2d(360.0, 90.0), 360.0, null);
        var sphere = new IwSphere(new IwVector3d(0, 0, 0), new IwVector3d(1, 0, 0), new IwVector3d(0, 1, 0), domain, 2.0);

        var curves3D = new List<IwCurve>();
        var uvCurves = new List<IwCurve>();
        // Seen along X, the silhouette is where the normal is perpendicular to X. That is the
        // great circle x = 0, i.e. the longitudes u = 90 and u = 270, since u is measured from X.
        sphere.CreateSilhouetteCurves(sphere.NaturalUVDomain, new IwVector3d(1, 0, 0), false, null, null, curves3D, uvCurves);

        // The great circle x = 0 runs up u = 90, over the pole, down u = 270 and up u = 90 again.
        Assert.Equal(3, uvCurves.Count);
        Assert.Equal(3, curves3D.Count);
        double length = 0.0;
        foreach (IwCurve uv in uvCurves)
        {
            IwExtent1d interval = uv.NaturalInterval;
            // Each piece must be a meridian: u is 90 or 270 at its start and unchanged at its
            // middle.
            double u = uv.EvaluatePoint(interval.Min).x;
            Assert.True(Math.Abs(u - 90.0) < 1e-6 || Math.Abs(u - 270.0) < 1e-6);
            Assert.True(Math.Abs(uv.EvaluatePoint(interval.Mid).x - u) < 1e-6);
            // Summing the latitude travel |Δv| over all pieces must give 360, the full great
            // circle.
            length += Math.Abs(uv.EvaluatePoint(interval.Max).y - uv.EvaluatePoint(interval.Min).y);
        }
        Assert.Equal(360.0, length, 4);
    }

    [Fact]
    public void RuledSurfaceBetweenQuadraticsWithDifferentControlPointCountsContainsBoth()
    {
        // A quadratic through 3 points at z = 0 and one through 4 points at z = 5. The null
        // parameters leave the spacing to the chord-length rule, and the two curves end up with
        // different control point counts.
        IwBSplineCurve.InterpolatePoints(new List<IwVector3d> { new(0, 0, 0), new(5, 2, 0), new(10, 0, 0) },
            null, 2, null, null, false, IwCurveParameterizationType.ChordLength, out IwBSplineCurve lower);
        IwBSplineCurve.InterpolatePoints(new List<IwVector3d> { new(0, 0, 5), new(3, 1, 5), new(7, -1, 5), new(10, 0, 5) },
            null, 2, null, null, false, IwCurveParameterizationType.ChordLength, out IwBSplineCurve upper);

        // The rulings run in V between the two curves, so each curve is an edge of the surface.
        IwSurface ruled = IwRuledSurfaceCreator.CreateRuledSurface(lower, upper, IwSrfParamType.VDirection);

        // Eleven samples per curve must each lie within 1e-6 of the ruled surface.
        foreach (IwBSplineCurve curve in new[] { lower, upper })
            for (int i = 0; i <= 10; i++)
            {
                curve.EvaluatePoint(curve.NaturalInterval.Evaluate(i / 10.0), out IwVector3d p);
                Assert.True(ruled.DropPoint(p, out IwVector2d _, out double distance, null));
                Assert.True(distance < 1e-6, $"point {i} is {distance} off the surface");
            }
    }

    [Fact]
    public void ParabolaMeetsACircleWhereBothEquationsHold()
    {
        // The quartic's coefficients were stored highest degree first: no hit was found.
        var parabola = new IwConic(IwConicType.Parabola, 1.0, 0.0);
        var circle = new IwConic(IwConicType.Ellipse, 2.0, 2.0);
        var hits = new List<IwSolution>();
        // The test reads slot 0 of each solution as the parabola's parameter.
        parabola.IntersectConic(parabola.NaturalInterval, circle, circle.NaturalInterval, 1e-6, hits);

        // y^2 = 4x and x^2 + y^2 = 4 meet at x = 2 sqrt(2) - 2, y = +/- 2 sqrt(x).
        Assert.Equal(2, hits.Count);
        foreach (IwSolution hit in hits)
        {
            parabola.EvaluatePoint(hit.m_vStart[0], out IwVector3d p);
            // Substituting y^2 = 4x into x^2 + y^2 = 4 gives x^2 + 4x - 4 = 0, so x = 2 sqrt(2) -
            // 2 = 0.828 and y = ±1.820. That makes two hits with the same x.
            Assert.True(Math.Abs(p.x - (2.0 * Math.Sqrt(2.0) - 2.0)) < 1e-9 && Math.Abs(p.y * p.y - 4.0 * p.x) < 1e-9);
        }
    }

    [Fact]
    public void ReinterpolatedSplineStaysOnTheOriginal()
    {
        // The fit took the knot values instead of the sampled parameters: it threw.
        List<IwVector3d> points = HelixPoints();
        var parameters = new List<double>();
        for (int i = 0; i < points.Count; i++)
            parameters.Add(i / 8.0);
        IwBSplineCurve.InterpolatePoints(points, parameters, 3, null, null, false, IwCurveParameterizationType.ChordLength, out IwBSplineCurve curve);

        // The refit is built at tolerance 1e-3. The loop below checks it at 101 common parameters,
        // so it must keep the original parameter range 0..1, not only the shape.
        IwBSplineCurve.ReInterpolateCurve(curve, 1e-3, out IwBSplineCurve refit, new List<double>(), false);

        for (int i = 0; i <= 100; i++)
        {
            curve.EvaluatePoint(i / 100.0, out IwVector3d p);
            refit.EvaluatePoint(i / 100.0, out IwVector3d q);
            Assert.True(p.DistanceBetween(q) < 1e-3, $"sample {i} is {p.DistanceBetween(q)} away");
        }
    }

    [Fact]
    public void EllipseArcHasTheSameLengthOneTurnLower()
    {
        // Below zero the quadrant offset was skipped and the sign came out wrong: -0.79.
        var ellipse = new IwEllipse(new IwVector3d(0, 0, 0), new IwVector3d(1, 0, 0), new IwVector3d(0, 1, 0), 0.0, 360.0, 2.0, 1.0, 3);
        ellipse.Length(new IwExtent1d(225.0, 260.0), 1e-8, out double length);
        ellipse.Length(new IwExtent1d(-135.0, -100.0), 1e-8, out double lengthBelowZero);

        // Requiring more than 1 keeps the equality check from passing when both lengths are zero.
        Assert.True(length > 1.0);
        Assert.Equal(length, lengthBelowZero, 9);
    }

    [Fact]
    public void CubicSurfaceWithAnInteriorKnotDecomposesIntoBezierPiecesOfTheSameShape()
    {
        // The 5 x 4 net gives a cubic in both directions: 5 points in U need one interior knot,
        // while 4 points in V form a single Bezier span.
        var points = new IwVector3d[5, 4];
        for (int i = 0; i < 5; i++)
            for (int j = 0; j < 4; j++)
                points[i, j] = new IwVector3d(i, j, Math.Sin(i) * Math.Cos(j));
        IwBSplineSurface.CreateControlPointSurface(5, 4, points, out IwBSplineSurface surface);

        var pieces = new List<IwBSplineSurface>();
        // Decomposition should split U at its interior knot and leave V whole, giving two pieces.
        surface.DecomposeSurface(pieces);

        // The U knots are 0, 1, 2, so the pieces are the spans [0, 1] and [1, 2] on Bezier knots 0..1.
        Assert.Equal(2, pieces.Count);
        // Piece k evaluated at s must match the surface at k + s, since each piece is
        // reparameterized to 0..1.
        for (int k = 0; k < 2; k++)
            foreach (double s in new[] { 0.0, 0.3, 0.8 })
                Assert.True(pieces[k].EvaluatePoint(new IwVector2d(s, 0.6)).DistanceBetween(surface.EvaluatePoint(new IwVector2d(k + s, 0.6))) < 1e-9);
    }

    [Fact]
    public void ReversedOffsetOfACylinderStaysOnTheSameSide()
    {
        var cylinder = new IwCylinder(new IwVector3d(0, 0, 0), new IwVector3d(1, 0, 0), new IwVector3d(0, 1, 0), 2.0, 0.0, 90.0, 5.0);
        // The offset of 0.5 gives a radius of 2.5 from the axis.
        var offset = new IwOffsetSurface(0.5, cylinder, true);

        // Reversing U flips the base surface's normal. The offset must still sit at radius 2.5,
        // not 1.5.
        offset.Reverse(IwSrfParamType.UDirection);

        IwVector3d p = offset.EvaluatePoint(offset.NaturalUVDomain.Evaluate(0.3, 0.6));
        Assert.Equal(2.5, Math.Sqrt(p.x * p.x + p.y * p.y), 9);
    }

    [Fact]
    public void OffsetOfASpherePatchAwayFromTheOriginIsTheBiggerSpherePatchAroundItsCentre()
    {
        var centre = new IwVector3d(1, 2, 3);
        // Longitudes 30..120 and the full latitude range, on a sphere with centre (1, 2, 3) and
        // radius 2.
        var domain = new IwPeriodicUVDomain(new IwVector2d(30.0, -90.0), new IwVector2d(120.0, 90.0), 360.0, null);
        var sphere = new IwSphere(centre, new IwVector3d(1, 0, 0), new IwVector3d(0, 1, 0), domain, 2.0);

        var offsets = new List<IwSurface>();
        // An offset of 0.5 should give one sphere patch of radius 2.5 about the same centre.
        sphere.CreateOffsetSurface(0.5, 1e-6, offsets);

        Assert.Single(offsets);
        IwSurface offset = offsets[0];
        // v stays between 0.2 and 0.9, away from the poles at 0 and 1, where the longitude given
        // by atan2 is undefined.
        foreach (double u in new[] { 0.0, 0.3, 1.0 })
            foreach (double v in new[] { 0.2, 0.5, 0.9 })
            {
                // Subtracting the centre makes the length the radius and the atan2 below the
                // longitude about the centre.
                IwVector3d p = offset.EvaluatePoint(offset.NaturalUVDomain.Evaluate(u, v)) - centre;
                Assert.Equal(2.5, p.Length(), 6);
                // The patch spans the sphere's longitudes 30..120 about its own axis.
                if (u != 0.3)
                    Assert.Equal(u == 0.0 ? 30.0 : 120.0, Math.Atan2(p.y, p.x) * 180.0 / Math.PI, 6);
            }
    }

    /// <summary>
    /// The segments leave a gap of 0.05 between x = 1 and x = 1.05, which is more than the 0.01
    /// passed before dAverage. In each case only a later tolerance can bridge it: dAverage = 0.1 in
    /// the first case, and dBlend = 0.1 with dLine = 0.02 in the second.
    /// </summary>
    [Theory]
    [InlineData(0.1, 0.0, 0.0)]   // the gap lies between the same-point and averaging tolerances
    [InlineData(0.0, 0.02, 0.1)]  // the gap lies between the line and blend tolerances
    public void CurvesJoinedAcrossAGapInAnyToleranceBandMakeOneComposite(double dAverage, double dLine, double dBlend)
    {
        var curves = new List<IwCurve>
        {
            IwCurve.CreateLineSegment(3, true, new IwVector3d(0, 0, 0), new IwVector3d(1, 0, 0)),
            IwCurve.CreateLineSegment(3, true, new IwVector3d(1.05, 0, 0), new IwVector3d(2, 0, 0)),
        };
        var composites = new List<IwCompositeCurve>();

        IwCompositeCurve.BuildCompositesFromCurves(curves, false, 0.0, 0.01, dAverage, 0.0, dLine, dBlend, composites);

        // One composite holding both segments means the gap was bridged and no curve was left
        // over.
        Assert.Equal(2, Assert.Single(composites).GetNumSegments());
    }

    [Fact]
    public void CompositeBoxOfAnIntervalInsideOneSegmentEndsAtTheEndBound()
    {
        // Two unit segments meet at x = 1. The composite's parameter runs 0..2 and equals x, as
        // the later trim tests also assume.
        var composite = new IwCompositeCurve(3, new List<IwCurve>
        {
            IwCurve.CreateLineSegment(3, true, new IwVector3d(0, 0, 0), new IwVector3d(1, 0, 0)),
            IwCurve.CreateLineSegment(3, true, new IwVector3d(1, 0, 0), new IwVector3d(2, 0, 0)),
        });

        // The interval 0.2..0.6 lies wholly in the first segment, so the box must end at 0.6 and
        // not at that segment's end.
        IwExtent3d box = composite.CalculateBoundingBox(new IwExtent1d(0.2, 0.6)).Value;

        Assert.Equal(0.2, box.Min.x, 9);
        Assert.Equal(0.6, box.Max.x, 9);
    }

    [Fact]
    public void QuaternionWithWRoundedAboveOneHasAFiniteAxis()
    {
        // w exceeds 1 by 4e-16, so 1 - w^2 is slightly negative. The axis must still come out
        // finite, with its x equal to 1e-9.
        var q = new Quaternion(1e-9, 0.0, 0.0, 1.0 + 4e-16);

        Assert.Equal(1e-9, q.Axis.x, 15);
    }

    [Fact]
    public void PooledIsoCurveOffTheSurfaceLiesOnItsEdgeLikeANewOne()
    {
        // A reused pooled iso curve kept the iso value 5 on the U range [0, 1] and left the surface.
        var points = new IwVector3d[4, 4];
        // On a 4 x 4 net the surface is a single cubic patch, with u running 0..1 as the existing
        // comment states.
        for (int i = 0; i < 4; i++)
            for (int j = 0; j < 4; j++)
                points[i, j] = new IwVector3d(i, j, i * j);
        IwBSplineSurface.CreateControlPointSurface(4, 4, points, out IwBSplineSurface surface);

        // Two passes: the using block gives the iso curve back to the pool when it ends, so the
        // second pass gets a reused instance. The value 5 lies beyond u = 1, and both passes must
        // land on the edge u = 1.
        for (int k = 0; k < 2; k++)
            using (IwIsoCurve.PooledCreate(surface, IwSrfParamType.UDirection, 5.0, true, out IwIsoCurve iso))
            {
                double v = iso.NaturalInterval.Evaluate(0.5);
                iso.EvaluatePoint(v, out IwVector3d p);
                Assert.True(p.DistanceBetween(surface.EvaluatePoint(new IwVector2d(1.0, v))) < 1e-9, $"pass {k}");
            }
    }

    [Fact]
    public void QuarticSurfaceHierarchyExpandsIntoTheGridOnce()
    {
        // A leaf of degree above three never advanced the loop: it was added to the grid forever.
        var points = new IwVector3d[5, 4];
        for (int i = 0; i < 5; i++)
            for (int j = 0; j < 4; j++)
                points[i, j] = new IwVector3d(i, j, (i - 2) * (i - 2) * 0.1);
        // Multiplicities 5, 5 and 4, 4 on knots 0, 1 give a single patch of degree 4 in U and 3 in
        // V.
        IwBSplineSurface.CreateCanonical(4, 3, points, new List<int> { 5, 5 }, new List<int> { 4, 4 }, new List<double> { 0, 1 }, new List<double> { 0, 1 },
            IwKnotType.NurbsKnots, null, null, out IwBSplineSurface surface, true);
        var cache = new IwSurfaceCacheRef(surface, surface.NaturalUVDomain, 0.01, 15.0, 0.0, 0.0, 0.0, 0.001);
        var grid = new IwGrid(new IwExtent3d(new IwVector3d(-1, -1, -1), new IwVector3d(5, 4, 2)), new[] { 2, 2, 2 });

        // Running the expansion on a task and waiting 10 seconds makes an expansion that never
        // ends fail the test instead of hanging the run.
        var expand = System.Threading.Tasks.Task.Run(() => new IwSurfaceHierarchyElement(surface, cache, 0.0).ExpandHierarchy(grid));

        Assert.True(expand.Wait(TimeSpan.FromSeconds(10)), "the expansion did not end");
    }

    [Fact]
    public void PlaneMaximizeOverASmallerDomainGivesThatDomainsFarthestCorner()
    {
        var plane = new IwPlane(IwVector3d.Zero, new IwVector3d(1, 0, 0), new IwVector3d(0, 1, 0), new IwVector2d(1, 1),
            new IwExtent2d(new IwVector2d(-10, -10), new IwVector2d(10, 10)));
        var solutions = new List<IwSolution>();
        // The squared distance from (0, 0, 5) is u^2 + v^2 + 25. Over [0, 2] x [0, 1] it is
        // largest at the single corner (2, 1), not at a corner of the plane's whole domain.
        plane.GlobalPointSolve(new IwExtent2d(new IwVector2d(0, 0), new IwVector2d(2, 1)), IwSolverOperationType.Maximize,
            new IwVector3d(0, 0, 5), 1e-6, null, IwSolutionRequestedType.All, solutions);
        IwSolution farthest = Assert.Single(solutions);
        Assert.Equal(2.0, farthest.m_vStart[0], 9);
        Assert.Equal(1.0, farthest.m_vStart[1], 9);
    }

    [Fact]
    public void SwappedSurfaceOfRevolutionTakesItsSTEPDomainGeneratorFirst()
    {
        // A generator line from (2, 0, 0) along Z over 0..5, used in its swapped form.
        var line = new IwLine(new IwVector3d(2, 0, 0), new IwVector3d(0, 0, 1), new IwExtent1d(0, 5), 1.0, 3);
        var surface = new IwSurfOfRevolution(line, IwVector3d.Zero, new IwVector3d(1, 0, 0), new IwVector3d(0, 1, 0),
            new IwPeriodicUVDomain(new IwVector2d(0, 0), new IwVector2d(360, 5)), true);

        // Swapped, u runs along the generator and v around the axis.
        surface.AdjustSTEPUVDomain(new IwExtent2d(new IwVector2d(1, 0), new IwVector2d(4, 90)));

        Assert.Equal(1.0, surface.GetGenCurve().NaturalInterval.Min, 9);
        Assert.Equal(4.0, surface.GetGenCurve().NaturalInterval.Max, 9);
        Assert.Equal(90.0, surface.EndAngleInDegrees, 9);
        // Only the angle direction is periodic, so V has period 360 and U has none.
        Assert.Equal(360.0, surface.PeriodicUVDomain.VInterval.Period);
        Assert.Null(surface.PeriodicUVDomain.UInterval.Period);
    }

    [Fact]
    public void BoundaryEvaluationAndGridNeighboursReachTheCaller()
    {
        var plane = new IwPlane(IwVector3d.Zero, new IwVector3d(1, 0, 0), new IwVector3d(0, 1, 0), new IwVector2d(1, 1),
            new IwExtent2d(new IwVector2d(-10, -5), new IwVector2d(10, 5)));
        // The domain is -10..10 by -5..5. Boundary 1 is the edge u = 10, and 0.25 along it gives v
        // = -5 + 0.25 * 10 = -2.5. The inward direction there is -X.
        new IwSurfaceIsoBoundary(plane, 1e-6, 1).NormalizedEvaluate(0.25, out IwVector3d point, out IwVector3d inward, out IwVector2d uv);
        Assert.True(point.DistanceBetween(new IwVector3d(10, -2.5, 0)) < 1e-9);
        Assert.True(inward.Unit().DistanceBetween(new IwVector3d(-1, 0, 0)) < 1e-9);
        Assert.True(uv.DistanceBetween(new IwVector2d(10, -2.5)) < 1e-9);

        // An inner control point of a 5 x 4 net has all four neighbours.
        IwBSplineSurface.CreateControlPointSurface(5, 4, new IwVector3d[5, 4], out IwBSplineSurface surface);
        // The arguments are the net, the index pair (2, 1), two four-slot output arrays, and a
        // count that starts at 0. Invoke writes by-reference results back into args, so args[5]
        // holds the count afterwards.
        object[] args = { surface.NurbPointer, 2, 1, new int[4], new int[4], 0 };
        typeof(IwSurface).GetMethod("my_find_my_neighbors", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)!
            .Invoke(plane, args);
        // (2, 1) is interior to indices 0..4 by 0..3, so all four neighbours exist.
        Assert.Equal(4, args[5]);
    }

    /// <summary>
    /// Returns 1 below t = 0.5 and throws from there on. Any rule that samples past 0.5 hits the
    /// exception.
    /// </summary>
    private sealed class FailingIntegrand : IwIntegFuncEvalObj
    {
        public override double Evaluate(double dT) => dT < 0.5 ? 1.0 : throw new InvalidOperationException("no value past 0.5");
    }

    [Fact]
    public void AnIntegrandThatFailsMakesTheIntegrationFailInsteadOfGivingZero()
    {
        // Romberg integration over 0..1 samples beyond 0.5, so the exception must come out of
        // IntegrateIt.
        var integrator = new IwIntegrator(new FailingIntegrand());

        Assert.Throws<InvalidOperationException>(() =>
            integrator.IntegrateIt(0.0, 1.0, IwIntegratorAlgorithmType.RombergIntegration, 1e-6, out _));
    }

    [Fact]
    public void ConeGridKeepsTheTopRimArcsWithinTheMaximumSideLength()
    {
        // Bottom radius 2, top radius 5, a full turn and a height of 3; 30 degree steps give top arcs of about 2.6.
        var cone = new IwCone(IwVector3d.Zero, new IwVector3d(1, 0, 0), new IwVector3d(0, 1, 0), 2, 5, 0, 360, 3);
        var uKnots = new List<double>();
        var vKnots = new List<double>();
        // The tolerances give an angle of pi/6 and a length bound of 1, which the assertion below
        // uses. Each top arc, 5 Δu pi/180, must stay within 1, so Δu ≤ 11.46 degrees and a full
        // turn needs at least 32 steps.
        typeof(IwCone).GetMethod("ComputeGridKnots", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)!
            .Invoke(cone, new object[] { new TessellationTolerances(0, Math.PI / 6, 1, 0, 0, 0), uKnots, vKnots });
        for (int i = 1; i < uKnots.Count; i++)
            Assert.True(5 * (uKnots[i] - uKnots[i - 1]) * Math.PI / 180 <= 1 + 1e-9, $"arc {i}");
    }

    [Fact]
    public void SwappedTorusGridKeepsEachRangeWithinTheAngleTolerance()
    {
        // A full turn one way and 80 degrees the other, sampled at most 10 degrees apart.
        var torus = new IwTorus(IwVector3d.Zero, new IwVector3d(1, 0, 0), new IwVector3d(0, 1, 0),
            new IwPeriodicUVDomain(new IwPeriodicExtent1d(0, 360, 360), new IwPeriodicExtent1d(20, 100, 360)), 3, 1, true);
        var uKnots = new List<double>();
        var vKnots = new List<double>();
        // An angle tolerance of pi/18 is 10 degrees. The knots in both directions must step by at
        // most that.
        typeof(IwTorus).GetMethod("ComputeGridKnots", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)!
            .Invoke(torus, new object[] { new TessellationTolerances(0, Math.PI / 18, 0, 0, 0, 0), uKnots, vKnots });
        foreach (var knots in new[] { uKnots, vKnots })
            for (int i = 1; i < knots.Count; i++)
                Assert.True(knots[i] - knots[i - 1] <= 10 + 1e-9, $"step {i} of {knots.Count - 1}");
    }

    [Fact]
    public void PlaneSTEPPointSolveOverASmallerDomainKeepsThePlanesDomain()
    {
        var plane = new IwPlane(IwVector3d.Zero, new IwVector3d(1, 0, 0), new IwVector3d(0, 1, 0), new IwVector2d(1, 1),
            new IwExtent2d(new IwVector2d(-10, -10), new IwVector2d(10, 10)));
        var solutions = new List<IwSolution>();
        // The foot of (1, 0.5, 3) is (1, 0.5), inside [0, 2] x [0, 1], so u = 1. Afterwards the
        // plane's own domain must still be -10..10.
        plane.GlobalPointSolveSTEP(new IwExtent2d(new IwVector2d(0, 0), new IwVector2d(2, 1)), IwSolverOperationType.Minimize,
            new IwVector3d(1, 0.5, 3), 1e-6, null, IwSolutionRequestedType.All, solutions);
        Assert.Equal(1.0, Assert.Single(solutions).m_vStart[0], 9);
        Assert.Equal(-10.0, plane.NaturalUVDomain.Min.x, 9);
        Assert.Equal(10.0, plane.NaturalUVDomain.Max.y, 9);
    }

    [Fact]
    public void PlaneSTEPMaximizeCornersDeclareBothParameters()
    {
        var plane = new IwPlane(IwVector3d.Zero, new IwVector3d(1, 0, 0), new IwVector3d(0, 1, 0), new IwVector2d(1, 1),
            new IwExtent2d(new IwVector2d(-10, -10), new IwVector2d(10, 10)));
        var solutions = new List<IwSolution>();
        // The squared distances from (3, 4, 0) to the corners are 365 at (-10, -10), 245 at (10,
        // -10), 205 at (-10, 10) and 85 at (10, 10). That makes (-10, -10) the single farthest
        // corner.
        plane.GlobalPointSolveSTEP(plane.NaturalUVDomain, IwSolverOperationType.Maximize,
            new IwVector3d(3, 4, 0), 1e-6, null, IwSolutionRequestedType.All, solutions);
        IwSolution farthest = Assert.Single(solutions);
        // A corner fixes both u and v, so the solution must declare 2 variables.
        Assert.Equal(2, farthest.m_lNumVariables);
        Assert.Equal(-10.0, farthest.m_vStart[1], 9);
    }

    [Fact]
    public void CrossBoundaryDerivativeOfAVEdgeIsTheVPartialAlongIt()
    {
        // The V edge took the U partial, with the edge value as u: (3, 0, 0.9 t) instead of (0, 3, 0.9 t).
        var points = new IwVector3d[4, 4];
        for (int i = 0; i < 4; i++)
            for (int j = 0; j < 4; j++)
                points[i, j] = new IwVector3d(i, j, 0.1 * i * j);
        IwBSplineSurface.CreateControlPointSurface(4, 4, points, out IwBSplineSurface surface);
        object[] args = { IwSrfParamType.VDirection, false, null };
        // The last argument is an output: Invoke writes the derivative curve into args[2], which
        // is then wrapped as a cubic spline.
        typeof(IwNurbsSurface).GetMethod("CalculateCrossBoundaryDerivative", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)!
            .Invoke(surface.NurbPointer, args);

        var derivative = new IwBSplineCurve(3, (IwNurbsCurve)args[2]);
        foreach (double t in new[] { 0.0, 0.4, 1.0 })
        {
            derivative.EvaluatePoint(t, out IwVector3d d);
            Assert.True(d.DistanceBetween(new IwVector3d(0, 3, 0.9 * t)) < 1e-9, $"t = {t}: {d}");
        }
    }

    [Fact]
    public void NetWhoseFirstAndLastURowsMeetIsClosedInUOnly()
    {
        // The U direction compared the first and last V columns, so the answers were swapped.
        var points = new IwVector3d[4, 4];
        for (int i = 0; i < 4; i++)
            for (int j = 0; j < 4; j++)
                points[i, j] = new IwVector3d(i == 3 ? 0 : i, j, i * (3 - i));
        IwBSplineSurface.CreateControlPointSurface(4, 4, points, out IwBSplineSurface surface);
        var isClosed = typeof(IwNurbsSurface).GetMethod("IsClosed", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)!;

        Assert.True((bool)isClosed.Invoke(surface.NurbPointer, new object[] { IwSrfParamType.UDirection })!);
        Assert.False((bool)isClosed.Invoke(surface.NurbPointer, new object[] { IwSrfParamType.VDirection })!);
    }

    [Fact]
    public void SwappedSurfaceOfRevolutionHasItsAngleKnotsAndFullTurnContinuityInV()
    {
        // Swapped, V got the generator's knots 0, 5 and a full turn was only C0 at its ends.
        var line = new IwLine(new IwVector3d(2, 0, 0), new IwVector3d(0, 0, 1), new IwExtent1d(0, 5), 1.0, 3);
        var surface = new IwSurfOfRevolution(line, IwVector3d.Zero, new IwVector3d(1, 0, 0), new IwVector3d(0, 1, 0),
            new IwPeriodicUVDomain(new IwVector2d(0, 0), new IwVector2d(360, 5)), true);
        var knots = new List<double>();
        // Swapped, V is the angle. A full turn has the single span 0..360, and its ends join with
        // G1 continuity.
        surface.GetKnots(IwSrfParamType.VDirection, knots, null);
        surface.CalculateContinuities(IwSrfParamType.VDirection, out IwContinuityType continuity, new List<IwContinuityType>());

        Assert.Equal(new[] { 0.0, 360.0 }, knots);
        Assert.Equal(IwContinuityType.GeometricContinuity1, continuity);
    }

    [Fact]
    public void MirrorOfASwappedSurfaceOfRevolutionKeepsItsAngleRange()
    {
        // The mirror took the generator interval 0..5 of the swapped domain as its angle range.
        var line = new IwLine(new IwVector3d(2, 0, 0), new IwVector3d(0, 0, 1), new IwExtent1d(0, 5), 1.0, 3);
        var surface = new IwSurfOfRevolution(line, IwVector3d.Zero, new IwVector3d(1, 0, 0), new IwVector3d(0, 1, 0),
            new IwPeriodicUVDomain(new IwVector2d(0, 0), new IwVector2d(90, 5)), true);

        // Mirror across the plane z = 10 with normal Z. The copy must keep a 90-degree angle range
        // and a generator length of 5.
        var mirror = (IwSurfOfRevolution)surface.CreateMirrorSurface(new IwAxis2Placement(new IwVector3d(0, 0, 10), new IwVector3d(0, 0, 1)));

        Assert.Equal(90.0, mirror.EndAngleInDegrees - mirror.StartAngleInDegrees, 9);
        Assert.Equal(5.0, mirror.GetGeneratorEndParam() - mirror.GetGeneratorStartParam(), 9);
    }

    [Fact]
    public void IsoSteppingBlendOfASquareReachesTheCaller()
    {
        // A segment from (x0, y0) to (x1, y1) over 0..1, of dimension 2 for a UV curve or 3 for a
        // space curve.
        IwLine Line(double x0, double y0, double x1, double y1, byte dimension) =>
            new IwLine(new IwVector3d(x0, y0, 0), new IwVector3d(x1 - x0, y1 - y0, 0), new IwExtent1d(0, 1), 1.0, dimension);
        IwBlendSection Side(double x0, double y0, double x1, double y1) =>
            new IwBlendSection(Line(x0, y0, x1, y1, 3), null, IwSrfParamType.UDirection, false);
        var plane = new IwPlane(IwVector3d.Zero, new IwVector3d(1, 0, 0), new IwVector3d(0, 1, 0), new IwVector2d(1, 1),
            new IwExtent2d(new IwVector2d(0, 0), new IwVector2d(10, 10)));
        // The left rail carries a UV line on the plane together with its 3D spline, with G0
        // cross-boundary continuity. The other three sides are bare 3D lines around the square
        // 0..10.
        var left = new IwBlendSection(Line(0, 0, 0, 10, 2), plane, Line(0, 0, 0, 10, 3).GetNURBS(false), IwSrfParamType.VDirection,
            IwCrossBoundaryType.GeometricContinuity0);
        var blend = new IwBlendSurface(left, Side(10, 0, 10, 10), Side(0, 0, 10, 0), Side(0, 10, 10, 10), 1e-4, 1.0);

        blend.CreateIsoSteppingBlend(out IwBSplineSurface surface);

        Assert.NotNull(surface);
        // The blend starts at the corner shared by the left rail and the bottom profile.
        surface.EvaluatePoint(surface.NaturalUVDomain.Min, out IwVector3d corner);
        Assert.True(corner.DistanceBetween(IwVector3d.Zero) < 1e-6, $"corner is at {corner.x}, {corner.y}, {corner.z}");
    }

    [Fact]
    public void CompositeTrimStartingBeforeItsStartKeepsTheParametersOfTheRemainingPoints()
    {
        // The offset became the requested -1 though nothing was cut, so the rest ran over -1..0.5.
        var composite = new IwCompositeCurve(3, new List<IwCurve>
        {
            IwCurve.CreateLineSegment(3, true, new IwVector3d(0, 0, 0), new IwVector3d(1, 0, 0)),
            IwCurve.CreateLineSegment(3, true, new IwVector3d(1, 0, 0), new IwVector3d(2, 0, 0)),
        });
        // The trim starts at -1, before the composite's start at 0. It is clipped to 0..1.5, and x
        // = 1.5 must still sit at parameter 1.5.
        var trim = new IwExtent1d(-1, 1.5);

        composite.Trim(ref trim);

        Assert.Equal(0.0, trim.Min, 9);
        Assert.Equal(1.5, trim.Max, 9);
        composite.EvaluatePoint(1.5, out IwVector3d end);
        Assert.Equal(1.5, end.x, 9);
    }

    [Fact]
    public void NURBSOfATrimmedCompositeTakesTheCompositesParameters()
    {
        // The spline kept the joined parameters 0.5..2 of the remaining segments, not 1.5..3.
        var composite = new IwCompositeCurve(3, new List<IwCurve>
        {
            IwCurve.CreateLineSegment(3, true, new IwVector3d(0, 0, 0), new IwVector3d(1, 0, 0)),
            IwCurve.CreateLineSegment(3, true, new IwVector3d(1, 0, 0), new IwVector3d(2, 0, 0)),
            IwCurve.CreateLineSegment(3, true, new IwVector3d(2, 0, 0), new IwVector3d(3, 0, 0)),
        });
        // Three unit segments give parameters 0..3. After the trim to 1.5..3, the spline must keep
        // 1.5..3, so x = 2.5 is found at parameter 2.5.
        var trim = new IwExtent1d(1.5, 3.0);
        composite.Trim(ref trim);

        IwBSplineCurve spline = composite.GetNURBS(true);

        Assert.Equal(1.5, spline.NaturalInterval.Min, 9);
        Assert.Equal(3.0, spline.NaturalInterval.Max, 9);
        spline.EvaluatePoint(2.5, out IwVector3d point);
        Assert.Equal(2.5, point.x, 9);
    }

    [Fact]
    public void SplitOfASwappedSurfaceOfRevolutionAlongItsGeneratorKeepsTheAngleRangeAndTheSwap()
    {
        // Swapped, U is the generator; the split refused U and took the generator range 0..5 as
        // the halves' angle range, unswapped.
        var line = new IwLine(new IwVector3d(2, 0, 0), new IwVector3d(0, 0, 1), new IwExtent1d(0, 5), 1.0, 3);
        var surface = new IwSurfOfRevolution(line, IwVector3d.Zero, new IwVector3d(1, 0, 0), new IwVector3d(0, 1, 0),
            new IwPeriodicUVDomain(new IwVector2d(0, 0), new IwVector2d(90, 5)), true);

        // Swapped, U is the generator. Splitting at generator parameter 2 should give halves over
        // 0..2 and 2..5, both still swapped and both spanning 90 degrees.
        surface.SplitAt(2.0, IwSrfParamType.UDirection, out IwSurface left, out IwSurface right);

        var lower = Assert.IsType<IwSurfOfRevolution>(left);
        var upper = Assert.IsType<IwSurfOfRevolution>(right);
        Assert.True(lower.SwapUVFlag && upper.SwapUVFlag);
        Assert.Equal(90.0, lower.EndAngleInDegrees - lower.StartAngleInDegrees, 9);
        Assert.Equal(2.0, lower.GetGeneratorEndParam(), 9);
        Assert.Equal(2.0, upper.GetGeneratorStartParam(), 9);
    }

    [Fact]
    public void RotationOfASwappedSurfaceOfRevolutionAboutItsAxisKeepsItsAngleRange()
    {
        // The swapped domain was handed on as if unswapped, so the copy swapped it a second time.
        var line = new IwLine(new IwVector3d(2, 0, 0), new IwVector3d(0, 0, 1), new IwExtent1d(0, 5), 1.0, 3);
        var surface = new IwSurfOfRevolution(line, IwVector3d.Zero, new IwVector3d(1, 0, 0), new IwVector3d(0, 1, 0),
            new IwPeriodicUVDomain(new IwVector2d(0, 0), new IwVector2d(90, 5)), true);

        // The rotated copy must keep the 90-degree angle range and the generator length of 5.
        surface.RotationAboutAxisZ(30.0, out IwSurfOfRevolution rotated);

        Assert.Equal(90.0, rotated.EndAngleInDegrees - rotated.StartAngleInDegrees, 9);
        Assert.Equal(5.0, rotated.GetGeneratorEndParam() - rotated.GetGeneratorStartParam(), 9);
    }

    [Fact]
    public void ReversingVOfASwappedSurfaceOfRevolutionReversesItsAngleAndNotItsGenerator()
    {
        // Swapped, V is the angle, but V reversed the generator: (1, 30) gave (2.42, 1.4, 4), not the old (1, 90) = (0, 2.2, 1).
        var line = new IwLine(new IwVector3d(2, 0, 0), new IwVector3d(0.2, 0, 1), new IwExtent1d(0, 5), 1.0, 3);
        // The angle range is 30..90. Reversing V maps angle v to 30 + 90 - v, so (1, 30)
        // afterwards must equal (1, 90) before.
        var surface = new IwSurfOfRevolution(line, IwVector3d.Zero, new IwVector3d(1, 0, 0), new IwVector3d(0, 1, 0),
            new IwPeriodicUVDomain(new IwVector2d(30, 0), new IwVector2d(90, 5)), true);
        surface.EvaluatePoint(new IwVector2d(1, 90), out IwVector3d expected);

        surface.Reverse(IwSrfParamType.VDirection);

        surface.EvaluatePoint(new IwVector2d(1, 30), out IwVector3d point);
        Assert.True(point.DistanceBetween(expected) < 1e-9, $"point is at {point.x}, {point.y}, {point.z}");
    }

    [Fact]
    public void ReversingTheGeneratorOfASwappedSurfaceOfRevolutionKeepsItsAngleRange()
    {
        // Swapped, the generator interval 0..5 was written over the angle range 30..90.
        var line = new IwLine(new IwVector3d(2, 0, 0), new IwVector3d(0.2, 0, 1), new IwExtent1d(0, 5), 1.0, 3);
        var surface = new IwSurfOfRevolution(line, IwVector3d.Zero, new IwVector3d(1, 0, 0), new IwVector3d(0, 1, 0),
            new IwPeriodicUVDomain(new IwVector2d(30, 0), new IwVector2d(90, 5)), true);

        // U is the generator here, so reversing it must leave the angles 30..90 as they are.
        surface.Reverse(IwSrfParamType.UDirection);

        Assert.Equal(30.0, surface.StartAngleInDegrees, 9);
        Assert.Equal(90.0, surface.EndAngleInDegrees, 9);
    }

    [Fact]
    public void CompositeTrimWithBothBoundsInOneSegmentKeepsTheStartCut()
    {
        // The end trim started at the segment's old start, so the cut [1.5, 2] came back as [1.5, 2.5].
        var composite = new IwCompositeCurve(3, new List<IwCurve>
        {
            IwCurve.CreateLineSegment(3, true, new IwVector3d(0, 0, 0), new IwVector3d(1, 0, 0)),
            IwCurve.CreateLineSegment(3, true, new IwVector3d(1, 0, 0), new IwVector3d(2, 0, 0)),
        });
        // Both bounds lie in the second segment [1, 2]. The end must stay at 2, and x = 1.5 at
        // parameter 1.5.
        var trim = new IwExtent1d(1.5, 2.0);

        composite.Trim(ref trim);

        Assert.Equal(2.0, trim.Max, 9);
        composite.EvaluatePoint(1.5, out IwVector3d start);
        Assert.Equal(1.5, start.x, 9);
    }
}
