/*
 * Decides whether two surfaces of the same kind match, reporting the first difference through the
 * optional Reporter. Planes, cones, extrusions and B-spline surfaces are compared field by field,
 * but when IsAnalyticTolerant holds each runs CompareGeometry in both directions instead.
 * CompareGeometry samples a 7 by 7 grid over the first surface's natural uv domain and drops every
 * point onto the second. Placements go through CurveCompareUtils.Equal, with this comparer passed
 * as tolerance and reporter, and generating curves go through a CurveCompare built from this
 * comparer. GetControlPoints flattens B-spline control points into point and weight pairs, so both
 * surfaces can be walked with one index.
 */
using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using OblaVio.MathUtilities;

namespace OblaVio.BrepCompare
{
    public partial class SurfaceCompare
    {
        /// <summary>
        /// Number of samples per parameter direction when surfaces are compared geometrically.
        /// </summary>
        private const int GeometrySamplesPerDirection = 7;

        /// <summary>
        /// Compares planes: strictly their placement and uv scale; under analytic tolerance only
        /// that they lie on each other.
        /// </summary>
        protected bool ComparePlanes(IwPlane plane, IwPlane otherPlane)
        {
            // Identical references match without any report; a single null fails below.
            if (ReferenceEquals(plane, otherPlane))
                return true;
            if (plane is null || otherPlane is null)
            {
                Reporter?.Report("IwPlane: Null reference!");
                return false;
            }
            // Geometric comparison runs in both directions, so each plane must lie on the other,
            // whatever their placement or scale.
            if (IsAnalyticTolerant())
                return CompareGeometry(plane, otherPlane) && CompareGeometry(otherPlane, plane);

            // Equal already reports which part of the placement differs; this adds a second line
            // naming the plane.
            if (!CurveCompareUtils.Equal(plane.Position, otherPlane.Position, this))
            {
                Reporter?.Report("IwPlane: Position is different!");
                return false;
            }
            // UVScale is compared as a vector within the linear tolerance, and the report gives no
            // difference value.
            if (!VectorCompare.Equal(plane.UVScale, otherPlane.UVScale, Tolerance.Linear))
            {
                Reporter?.Report($"IwPlane: UVScale actual={plane.UVScale}, expected={otherPlane.UVScale}, tolerance={Tolerance.Linear}");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Compares cones (and cylinders, which are cones with a zero semi-angle): strictly their
        /// placement, bottom radius and semi-angle; under analytic tolerance that they lie on each
        /// other. A cylinder only matches a cylinder.
        /// </summary>
        protected bool CompareCones(IwCone cone, IwCone otherCone)
        {
            if (ReferenceEquals(cone, otherCone))
                return true;
            if (cone is null || otherCone is null)
            {
                Reporter?.Report("IwCone: Null reference!");
                return false;
            }
            // This test comes before the analytic branch, so a cone and a cylinder differ even
            // when their sampled points would coincide.
            if ((cone is IwCylinder) != (otherCone is IwCylinder))
            {
                Reporter?.Report($"IwCone: type actual={cone.GetType().Name}, expected={otherCone.GetType().Name}");
                return false;
            }
            if (IsAnalyticTolerant())
                return CompareGeometry(cone, otherCone) && CompareGeometry(otherCone, cone);

            if (!CurveCompareUtils.Equal(cone.Position, otherCone.Position, this))
            {
                Reporter?.Report("IwCone: Position is different!");
                return false;
            }
            // The radius is held to the linear tolerance.
            if (!DoubleCompare.Equal(cone.BottomRadius, otherCone.BottomRadius, Tolerance.Linear))
            {
                Reporter?.Report($"IwCone: BottomRadius actual={cone.BottomRadius}, expected={otherCone.BottomRadius}, " +
                    $"tolerance={Tolerance.Linear}, difference={Math.Abs(cone.BottomRadius - otherCone.BottomRadius)}");
                return false;
            }
            if (!DoubleCompare.Equal(cone.SemiAngle, otherCone.SemiAngle, Tolerance.AngularDegrees))
            {
                Reporter?.Report($"IwCone: SemiAngle actual={cone.SemiAngle}, expected={otherCone.SemiAngle}, " +
                    $"tolerance={Tolerance.AngularDegrees}, difference={Math.Abs(cone.SemiAngle - otherCone.SemiAngle)}");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Compares surfaces of extrusion by their generating curves (with this comparer's
        /// settings) and extrusion vectors; under analytic tolerance geometrically.
        /// </summary>
        protected bool CompareExtrusion(IwSurfOfExtrusion surface, IwSurfOfExtrusion otherSurface)
        {
            if (ReferenceEquals(surface, otherSurface))
                return true;
            if (surface is null || otherSurface is null)
            {
                Reporter?.Report("IwSurfOfExtrusion: Null reference!");
                return false;
            }
            if (IsAnalyticTolerant())
                return CompareGeometry(surface, otherSurface) && CompareGeometry(otherSurface, surface);

            // A new CurveCompare is built from this comparer on each call; any detailed report it
            // makes comes before the GenCurve line.
            var compare = new CurveCompare(this);
            if (!compare.Compare(surface.GenCurve, otherSurface.GenCurve))
            {
                Reporter?.Report("IwSurfOfExtrusion: GenCurve is different!");
                return false;
            }
            // The vector is compared whole, so the extrusion length must match as well as the
            // direction.
            if (!VectorCompare.Equal(surface.ExtrusionVec, otherSurface.ExtrusionVec, Tolerance.Linear))
            {
                Reporter?.Report($"IwSurfOfExtrusion: ExtrusionVec actual={surface.ExtrusionVec}, expected={otherSurface.ExtrusionVec}, " +
                    $"tolerance={Tolerance.Linear}, difference={surface.ExtrusionVec.DistanceBetween(otherSurface.ExtrusionVec)}");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Compares B-spline surfaces: strictly degrees, knots (normalized tolerance), rationality
        /// and control points (linear tolerance; weights normalized); under analytic tolerance
        /// only geometrically, both ways.
        /// </summary>
        protected bool CompareBSplineSurfaces(IwBSplineSurface surface, IwBSplineSurface otherSurface)
        {
            if (ReferenceEquals(surface, otherSurface))
                return true;
            if (surface is null || otherSurface is null)
            {
                Reporter?.Report("IwBSplineSurface: Null reference!");
                return false;
            }
            if (IsAnalyticTolerant())
                return CompareGeometry(surface, otherSurface) && CompareGeometry(otherSurface, surface);

            // Both parameter directions go through the same checks, u first, and the first
            // mismatch in either ends the comparison.
            foreach (var direction in new[] { IwSrfParamType.UDirection, IwSrfParamType.VDirection })
            {
                if (surface.GetDegree(direction) != otherSurface.GetDegree(direction))
                {
                    Reporter?.Report($"IwBSplineSurface: Degree({direction}) actual={surface.GetDegree(direction)}, expected={otherSurface.GetDegree(direction)}");
                    return false;
                }
                var knots = surface.GetKnots(direction);
                var otherKnots = otherSurface.GetKnots(direction);
                // Counts must agree before the loop indexes otherKnots with the same i.
                if (knots.Count != otherKnots.Count)
                {
                    Reporter?.Report($"IwBSplineSurface: Knots({direction}).Count actual={knots.Count}, expected={otherKnots.Count}");
                    return false;
                }
                for (int i = 0; i < knots.Count; i++)
                {
                    if (!DoubleCompare.Equal(knots[i], otherKnots[i], Tolerance.Normalized))
                    {
                        Reporter?.Report($"IwBSplineSurface: Knots({direction})[{i}] actual={knots[i]}, expected={otherKnots[i]}, " +
                            $"tolerance={Tolerance.Normalized}");
                        return false;
                    }
                }
                // Equal per-direction counts give both flattened lists below the same length
                // nu*nv, which the shared index loop relies on.
                if (surface.GetNumberControlPoints(direction) != otherSurface.GetNumberControlPoints(direction))
                {
                    Reporter?.Report($"IwBSplineSurface: NumberControlPoints({direction}) actual={surface.GetNumberControlPoints(direction)}, " +
                        $"expected={otherSurface.GetNumberControlPoints(direction)}");
                    return false;
                }
            }

            // Rationality must match before the control points are read, because the same flag is
            // used to fetch the points of both surfaces.
            bool rational = surface.IsRational();
            if (rational != otherSurface.IsRational())
            {
                Reporter?.Report($"IwBSplineSurface: IsRational actual={rational}, expected={otherSurface.IsRational()}");
                return false;
            }

            var points = GetControlPoints(surface, rational);
            var otherPoints = GetControlPoints(otherSurface, rational);
            // Points and weights are compared pair by pair in buffer order, and the first mismatch
            // is reported with its flat index.
            for (int i = 0; i < points.Count; i++)
            {
                var (point, weight) = points[i];
                var (otherPoint, otherWeight) = otherPoints[i];
                if (!VectorCompare.Equal(point, otherPoint, Tolerance.Linear))
                {
                    Reporter?.Report($"IwBSplineSurface: ControlPoint[{i}] actual={point}, expected={otherPoint}, " +
                        $"tolerance={Tolerance.Linear}, difference={point.DistanceBetween(otherPoint)}");
                    return false;
                }
                // For non-rational surfaces both weights are 1.0, so this test fails only for
                // rational ones.
                if (!DoubleCompare.Equal(weight, otherWeight, Tolerance.Normalized))
                {
                    Reporter?.Report($"IwBSplineSurface: Weight[{i}] actual={weight}, expected={otherWeight}, tolerance={Tolerance.Normalized}");
                    return false;
                }
            }
            return true;
        }

        // The control points row by row (u slowest) as euclidean points with their weights (1 for
        // a non-rational surface).
        private static List<(IwVector3d Point, double Weight)> GetControlPoints(IwBSplineSurface surface, bool rational)
        {
            // The buffer size and the list length are both taken from these counts.
            int nu = surface.GetNumberControlPoints(IwSrfParamType.UDirection);
            int nv = surface.GetNumberControlPoints(IwSrfParamType.VDirection);
            // Each control point takes four doubles: x, y, z, and a fourth value that is read as
            // the weight only for rational surfaces.
            const int stride = 4;
            var values = new double[nu * nv * stride];
            // This asks for rows 0 to nu-1 and columns 0 to nv-1, with nv*stride between rows and
            // stride between points. For example, with nu = 2 and nv = 3 the buffer holds 24
            // doubles, and point (1, 2) starts at 1*12 + 2*4 = 20.
            surface.GetControlPointsExpert(rational ? IwControlPointFormType.EuclidianRational : IwControlPointFormType.NonRational,
                0, nu - 1, 0, nv - 1, nv * stride, stride, values);
            var result = new List<(IwVector3d, double)>(nu * nv);
            for (int i = 0; i < nu * nv; i++)
            {
                // Index i walks the flattened grid in buffer order; e.g. with nv = 3, i = 5 is row
                // 1, column 2 and starts at offset 20.
                int o = i * stride;
                // For a non-rational surface the fourth slot is ignored and 1.0 is used, so the
                // weight test above always passes there.
                result.Add((new IwVector3d(values[o], values[o + 1], values[o + 2]), rational ? values[o + 3] : 1.0));
            }
            return result;
        }

        /// <summary>
        /// One-way geometric comparison: a grid of points over the surface's natural uv domain
        /// (borders included) must lie on the other surface within the linear tolerance.
        /// </summary>
        protected bool CompareGeometry(IwSurface surface, IwSurface otherSurface)
        {
            // Samples come from the first surface's domain only, which is why callers run this
            // both ways.
            var domain = surface.NaturalUVDomain;
            var uInterval = domain.GetXInterval();
            var vInterval = domain.GetYInterval();
            for (int i = 0; i < GeometrySamplesPerDirection; i++)
            {
                // The fraction i/6 spans 0 to 1 in sixths, so 49 points are tested with the border
                // rows and columns included; e.g. i = 3 gives the middle of the u interval.
                double u = uInterval.Evaluate(i / (double)(GeometrySamplesPerDirection - 1));
                for (int j = 0; j < GeometrySamplesPerDirection; j++)
                {
                    double v = vInterval.Evaluate(j / (double)(GeometrySamplesPerDirection - 1));
                    var point = surface.EvaluatePoint(new IwVector2d(u, v));
                    // The dropped uv is discarded. A failed drop and a distance over the tolerance
                    // both fail at the first such grid point.
                    if (!otherSurface.DropPoint(point, out IwVector2d _, out double distance) || distance > Tolerance.Linear)
                    {
                        Reporter?.Report($"IwSurface: point {point} at uv ({u}, {v}) is not on the other surface, tolerance={Tolerance.Linear}");
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
