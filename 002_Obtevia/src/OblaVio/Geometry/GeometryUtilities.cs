/*
 * Extends and trims lines, circles and surface domains so they reach other geometry. For curves, a
 * target parameter comes from an intersection with a plane or a curve, and each path ends in
 * ExtendOrTrimToParam, which moves one end of the curve's STEP interval. ExtendOrTrimToCurve first
 * stretches a copy across the target's bounding box, or to a whole circle, and TrimToIntersection
 * then picks the intersection nearest the chosen end. For surfaces, the other surface's type
 * decides the path: it is taken as a plane, a bounding cylinder or a bounding torus before the
 * work is passed on. Angles are in degrees, and line parameters are scaled by the line's Scale
 * when moving between closest-point parameters and STEP parameters.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using Obtevia;
using static OblaVio.CurveAnalysis.CurveAnalysis;
using static OblaVio.Creation.CurveCreation;
using OblaVio.MathUtilities;

namespace OblaVio.Geometry
{
    public static partial class GeometryUtilities
    {
        /// <summary>
        /// Extends input curve to boundingbox of the targetCurve and trims it to the intersection.
        /// Supports Lines and Circles. 
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="targetCurve"></param>
        /// <param name="tol"></param>
        /// <param name="start"></param>
        /// <returns> returns the parameter of the intersection on the target curve</returns>
        public static double ExtendOrTrimToCurve(this IwCurve curve, IwCurve targetCurve, double tol, bool start)
        {
            // For a line, the copy is stretched until its interval covers the projections of all
            // eight target bounding-box corners, so any point where the line meets the target
            // falls inside the copy.
            if (curve is IwLine line)
            {
                // The work is done on a copy, so the original line keeps its interval until
                // TrimToIntersection moves its chosen end.
                line.Copy(out var extendedCurve);
                var extendedLine = extendedCurve as IwLine;
                var bb = targetCurve.CalculateBoundingBox(false);
                // If the target has no bounding box, the method returns 0 and leaves the curve
                // unchanged.
                if (!bb.HasValue) { return 0; }
                var curveInterval = line.STEPInterval;
                Span<IwVector3d> corners = stackalloc IwVector3d[8];
                bb.Value.ComputeEightCorners(corners);
                foreach (var corner in corners)
                {
                    IwGeometryUtilities.LineClosestPoint(line.LinePoint, line.LineVector, corner, out var param);
                    // LineClosestPoint measures along LineVector, and dividing by Scale turns that
                    // into STEP units. For example, with Scale 2 a corner at closest-point
                    // parameter 10 widens the interval to include 5.
                    curveInterval = curveInterval.GetWithAddedValue(param / line.Scale);
                }
                extendedLine.AdjustSTEPInterval(curveInterval);

                return TrimToIntersection(line, extendedLine, targetCurve, tol, start);
            }
            else if (curve is IwCircle)
            {
                // For a circle, a 0 to 360 degree circle is built from the same placement and
                // radius, so an intersection can be found anywhere on it, even outside the current
                // arc.
                curve.IsCircle(out var position, out var radius, out _, out _);
                var X = position.Origin;
                var Z = position.XAxis;
                var Y = position.YAxis;
                var extendedCircle = CreateCircle(X, Z, Y, 0, 360, radius, 3);
                return TrimToIntersection(curve, extendedCircle, targetCurve, tol, start);
            }
            // Any other curve type is left unchanged and 0 is returned.
            return 0;
        }

        /// <summary>
        /// Extends or Trims input curve to its intersection with a plane.
        /// Supports Lines and Circles. 
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="planePoint"></param>
        /// <param name="planeNormal"></param>
        /// <param name="tol"></param>
        /// <param name="start"></param>
        /// <returns> returns whether the curve was changed</returns>
        public static bool ExtendOrTrimToPlane(IwCurve curve, IwVector3d planePoint, IwVector3d planeNormal, double tol, bool start)
        {
            if (curve is IwLine line)
            {
                // The call fails for a missing intersection and also for a parallel line. The out
                // value named angle is the line parameter of the hit, which ExtendOrTrimToParam
                // then divides by Scale.
                if (!IwGeometryUtilities.LinePlaneIntersect(line.LinePoint, line.LineVector, planePoint, planeNormal, out double angle, out bool parallel) || parallel)
                    return false;
                ExtendOrTrimToParam(line, angle, start);
            }
            else if (curve.IsCircle(out var position, out var radius, out _, out _))
            {
                //At certain positions the circle is in the plane, it then has to be clarified which of the two points is the closest one.

                Span<IwVector3d> res = stackalloc IwVector3d[2];
                IwGeometryUtilities.CirclePlaneIntersect(tol, radius, position.Origin, position.ZAxis, planePoint, planeNormal, out var n, res);
                // Any intersection count outside 1 to 2 leaves the curve unchanged and reports
                // false.
                if (n < 1 || n > 2) 
                    return false;
                // With two hits, res[0] is replaced by whichever point lies nearer the end being
                // moved, so the end moves to the closer crossing.
                if (n == 2)
                {
                    var toEval = start ? curve.StartPoint : curve.EndPoint;
                    if (toEval.DistanceBetween(res[0]) > toEval.DistanceBetween(res[1]))
                    {
                        res[0] = res[1];
                    }
                }

                // The chosen point is turned into an angle in the circle's own placement, which is
                // the STEP parameter ExtendOrTrimToParam expects for circles.
                var angleResult = GetAngleX(position, res[0]);
                ExtendOrTrimToParam(curve, angleResult, start);
            }

            return true;
        }

        /// <summary>
        /// Widens a cone's UV domain so it covers every point: U is the angle about ZAxis and V the
        /// parameter along ZAxis from Origin. paramType limits the change to U (UDirection) or V
        /// (VDirection), and null widens both. If the final angle range wraps (start above end), U
        /// is rebased to 0 up to the range's Length, and the start angle is reported through
        /// rotationAngle. For example, a range from 300 to 30 gives rotationAngle 300.
        /// </summary>
        private static void ExtendConeToIncludePoints(ref IwExtent2d domain, in IwAxis2Placement placement, IEnumerable<IwVector3d> points, IwSrfParamType? paramType, out double? rotationAngle)
        {
            rotationAngle = null;
            var angleRange = new AngleInterval(domain.Min.x, domain.Max.x, 0.01);
            var vrange = domain.GetYInterval();


            var extendDir = paramType == null || paramType == IwSrfParamType.UDirection;
            var extendAlongAxis = paramType == null || paramType == IwSrfParamType.VDirection;
            foreach (var point in points)
            {
                IwGeometryUtilities.LineClosestPoint(placement.Origin, placement.ZAxis, point, out var paramAxis);

                // The V range grows to take in each point's axial parameter, whether or not the
                // point lies on the axis.
                if (extendAlongAxis)
                    vrange = vrange.GetWithAddedValue(paramAxis);

                // A point on the axis has no defined angle, so it can only affect V.
                if (extendDir && !MathUtilities.DoubleCompare.Zero(MathUtilities.Misc.DistToLine(point, placement.Origin, placement.ZAxis)))
                {
                    var param = GetAngleX(placement, point);

                    angleRange = AngleUtilities.ExtendToInclude(angleRange, param);
                }
            }

            if (extendDir)
            {
                if (angleRange.StartAngle > angleRange.EndAngle)
                {
                    rotationAngle = angleRange.StartAngle;
                    domain = domain.GetWithNewInterval(0, new IwExtent1d(0, angleRange.Length));
                }
                else
                {
                    domain = domain.GetWithNewInterval(0, new IwExtent1d(angleRange.StartAngle, angleRange.EndAngle));
                }
            }
            if (extendAlongAxis)
                domain = domain.GetWithNewInterval(1, vrange);
        }

        /// <summary>
        /// Widens only the angular U interval of a revolved surface so it covers the points, and
        /// returns false with no change when that interval is already a full circle. Each point off
        /// the axis adds two angles, param minus and plus 0.01, leaving a small margin. With
        /// guessPoint, the range is joined with the shorter arc between the point and the guess
        /// angle. For example, a point at 10 and a guess at 350 give 10 to 350, a length of 340, so
        /// 350 to 10 is used instead. A wrapped result is rebased as in ExtendConeToIncludePoints.
        /// </summary>
        private static bool ExtendSurfaceOfRevolutionToIncludePoints(ref IwExtent2d domain, in IwAxis2Placement placement, IEnumerable<IwVector3d> points, IwVector3d? guessPoint, out double? rotationAngle)
        {
            rotationAngle = null;
            var angleRange = new AngleInterval(domain.Min.x, domain.Max.x, 0.01);
            if (angleRange.IsFull())
                return false;

            double? guessAngle = null; 
            // The guess angle is computed once, outside the loop, because every point is compared
            // against it.
            if(guessPoint.HasValue)
                guessAngle = GetAngleX(placement, guessPoint.Value);

            Span<int> angleOffset = stackalloc int[] { -1, 1 };
            foreach (var point in points)
            {
                IwVector3d point1 = point;
                var localPos = placement;
                if (!MathUtilities.DoubleCompare.Zero(MathUtilities.Misc.DistToLine(point1, localPos.Origin, placement.ZAxis)))
                {
                    var param = GetAngleX(placement, point);

                    foreach (var offset in angleOffset)
                    {
                        var localPoint = param + offset * 0.01;
                        if (guessAngle != null)
                        {
                            var localAngleRange = new AngleInterval(localPoint, guessAngle.Value);
                            if (localAngleRange.Length.Greater(180))
                                localAngleRange = new AngleInterval(guessAngle.Value, localPoint);
                            angleRange = AngleUtilities.ConvexUnion(angleRange, localAngleRange);
                            continue;
                        }
                        angleRange = AngleUtilities.ExtendToInclude(angleRange, localPoint);
                    }
                }
            }

            if (angleRange.StartAngle > angleRange.EndAngle)
            {
                rotationAngle = angleRange.StartAngle;
                domain = domain.GetWithNewInterval(0, new IwExtent1d(0, angleRange.Length));
            }
            else
            {
                domain = domain.GetWithNewInterval(0, new IwExtent1d(angleRange.StartAngle, angleRange.EndAngle));
            }
            return true;
        }

        /// <summary>
        /// Extends surface to intersection with another surface
        /// </summary>
        /// <param name="surface">standard is plane, adjust paramType, is a surface is another surface than a plane</param>
        /// <param name="otherSurface"></param>
        public static void ExtendTillFullIntersectionWith(this IwSurface surface, IwSurface otherSurface, double tol, IwSrfParamType? paramType = null, IwVector3d? guessPoint = null)
        {
            // A plane target is handled directly, and the early return skips the cylinder and
            // torus paths.
            if (otherSurface is IwPlane plane)
            {
                ExtendTillFullIntersectionWithPlane(surface, plane.Point, plane.Normal, tol, paramType, guessPoint);
                return;
            }

            if (otherSurface is IwCone || otherSurface is IwSurfOfExtrusion)
            {
                // For a plane meeting a cone, a copy of the cone is opened to the full 0 to 360
                // range. The plane is then grown over that copy's bounding-box corners, so the
                // whole revolution is covered while otherSurface itself stays unchanged.
                if (surface is IwPlane _plane && otherSurface is IwCone)
                {
                    otherSurface.Copy(out var extendedSrf);
                    var domain = extendedSrf.STEPUVDomain;
                    domain = domain.GetWithNewInterval(0, new IwExtent1d(0, 360));
                    extendedSrf.AdjustSTEPUVDomain(domain);
                    var bb = extendedSrf.CalculateBoundingBox(false);

                    if (!bb.HasValue) return;


                    var corners = new IwVector3d[8];
                    bb.Value.ComputeEightCorners(corners);

                    ExtendToIncludePoints(_plane, corners);
                }
                else
                {
                    // Otherwise the other surface is replaced by the cylinder from
                    // GetBoundingCylinder, and the work goes to the cylinder routine.
                    otherSurface.GetBoundingCylinder(out var bb, out var radius);
                    ExtendTillFullIntersectionWithCylinder(surface, bb.Origin, bb.ZAxis, radius, tol, paramType, guessPoint);
                }

            }
            if (otherSurface is IwTorus || otherSurface is IwSurfOfRevolution)
            {
                // Tori and surfaces of revolution are replaced by the torus from GetBoundingTorus,
                // and the surface is extended toward that torus.
                otherSurface.GetBoundingTorus(out var position, out var majorRadius, out var minorRadius);

                ExtendTillFullIntersectionWithTorus(surface, position.Origin, position.ZAxis, majorRadius, minorRadius, tol, paramType, guessPoint);
            }
        }
        /// <summary>
        /// Creates a new Planar surface from a list of curveLoops. Returns null if the range of points is too large.
        /// </summary>
        /// <param name="curveLoops"></param>
        public static IwSurface CreatePlanarPatchSurface(List<List<IwCurve>> curveLoops, double distTol)
        {
            // The bounding box is built from every curve in every loop and is used later to size
            // the finished plane.
            var bbox = new IwExtent3dBuilder();
            foreach (var loop in curveLoops)
            {

                foreach (var curve in loop)
                {
                    var _bbox = curve.CalculateBoundingBox(false);
                    bbox.AddExtent(_bbox);
                }
            }
            var bboxExtent = bbox.ToExtent();
            if(!bboxExtent.HasValue)
                return null;

            // The plane is fitted only from points sampled on the first loop, with at least two
            // segments per curve.
            var plane = new List<IwVector3d>(
                curveLoops.First().SelectMany(
                    c => SampleCurve(c, c.NaturalInterval, 
                        insertEndPoints: true, 
                        useStepParam: false,
                        reparametrize: false, 
                        minSegments: 2)))
                .PlaneFromPointLoop(distTol);

            if (!plane.HasValue) return null;

            // Every curve in every loop is sampled again, this time with at least Degree + 2
            // segments. If any sample lies farther than distTol from the fitted plane, the method
            // returns null.
            foreach (var loop in curveLoops)
            {
                foreach (var curve in loop)
                {
                    var curvePoints = SampleCurve(
                        curve, 
                        curve.NaturalInterval, 
                        insertEndPoints: true, 
                        useStepParam: true,
                        reparametrize: false,
                        minSegments: curve.Degree + 2);
                    foreach (var point in curvePoints)
                    {
                        if (IwGeometryUtilities.PlanePointDistance(plane.Value.Origin, plane.Value.ZAxis, point) > distTol)
                            return null;
                    }
                }
            }
            var origin = plane.Value.Origin;
            var normal = plane.Value.XAxis;
            var dir = plane.Value.YAxis;
            // The plane starts with a domain of a single point at (0,0). ExtendToIncludePoints
            // then grows it over the eight corners of the bounding box of all the loops.
            IwPlane planeSrf = new IwPlane(origin, normal, dir, new IwVector2d(1, 1), new IwExtent2d(new IwVector2d(0, 0)));

            var corners = new IwVector3d[8];
            bboxExtent.Value.ComputeEightCorners(corners);
            ExtendToIncludePoints(planeSrf, corners);

            return planeSrf;
        }

        /// <summary>
        /// Moves the ends of two lines to the closest points between their infinite lines: the
        /// start of line when reverse is true, else its end, and the opposite end of otherLine.
        /// Returns false, changing nothing, when LineLineClosestPoint fails.
        /// </summary>
        static bool ConnectAndTrim(IwLine line, IwLine otherLine, double tol, bool reverse)
        {

            if (!IwGeometryUtilities.LineLineClosestPoint(line.LinePoint, line.LineVector, otherLine.LinePoint, otherLine.LineVector, out var param, out var param2))
                return false;
            ExtendOrTrimToParam(line, param, reverse);
            ExtendOrTrimToParam(otherLine, param2, !reverse);
            return true;
        }

        /// <summary>
        /// Replaces the start or end of the STEP interval with param. For lines, param arrives in
        /// closest-point units and is divided by Scale first.
        /// </summary>
        static void ExtendOrTrimToParam(this IwCurve curve, double param, bool start)
        {
            var startPar = curve.STEPInterval.Min;
            var endPar = curve.STEPInterval.Max;

            if (curve is IwLine _line)
                param /= _line.Scale;

            if (start)
                startPar = param;
            else
                endPar = param;

            if (curve is IwLine line)
            {
                // If the new start lies past the end, the line is turned 180 degrees about an axis
                // perpendicular to it through LinePoint, and both bounds are negated. For example,
                // an interval of 0 to 10 with a new start of 15 becomes -15 to -10 on the reversed
                // line, covering the same points.
                if (startPar > endPar)
                {
                    var rotDir = line.LineVector;
                    // Any unit vector perpendicular to the line works as the turning axis, and
                    // only rot is used.
                    rotDir.MakeUnitOrthoVectors(null, out var not, out var not2, out var rot);
                    var placement = new IwAxis2Placement(false);
                    placement.RotateAboutAxisAtPointDegrees(180, line.LinePoint, rot);
                    line.Transform(placement);
                    startPar = -startPar;
                    endPar = -endPar;
                }
            }
            else if (curve is IwCircle && startPar > endPar) //Clockwise Circle
            {
                // For example, a start of 300 with an end of 30 becomes -60 to 30, so the interval
                // increases again.
                startPar -= 360; //range will be -360 to 0.
            }
            curve.AdjustSTEPInterval(new IwExtent1d(startPar, endPar));
        }

        //Precondition: The extendedCurve has an intersection with the targetCurve within a linear tolerance 0.
        static double TrimToIntersection(this IwCurve curve, IwCurve extendedCurve, IwCurve targetCurve, double tol, bool start)
        {
            // Finds where targetCurve meets extendedCurve, moves the chosen end of curve to that
            // point, and returns the intersection parameter on targetCurve.
            using (ObjectPool.CheckoutList<IwSolution>(4, out var solutions))
            {
                targetCurve.GlobalCurveIntersect(targetCurve.NaturalInterval, extendedCurve, extendedCurve.NaturalInterval, tol, solutions);

                //This solution is used to ensure functionality in the special case of TrimToIntersection due to an extension that was unnecessary.
                if (solutions.Count == 0)
                {
                    // With no intersections, the target's two endpoints are tried as fallbacks.
                    // The first one lying on curve within tol becomes the new end, and the
                    // target's natural Min or Max is returned. If neither lies on curve, the
                    // sentinel below is returned and curve is left unchanged.
                    targetCurve.GetEnds(out var point1, out var point2);
                    Span<IwVector3d> spanVec = stackalloc IwVector3d[] { point1, point2 };
                    foreach (var point in spanVec)
                    {
                        if (curve is IwLine line)
                        {
                            IwGeometryUtilities.LineClosestPoint(line.LinePoint, line.LineVector, point, out var tCrv);
                            line.EvaluatePoint(tCrv, out IwVector3d evalPoint);
                            if (evalPoint.DistanceBetween(point) < tol)
                            {
                                ExtendOrTrimToParam(line, tCrv, start);
                                // When both endpoints coincide, as on a closed target, the
                                // comparison matches point1 and Min is returned.
                                return point == point1 ? targetCurve.NaturalInterval.Min : targetCurve.NaturalInterval.Max;
                            }
                        }
                        else if (curve.IsCircle(out var circle, out var radius, out _, out _))
                        {
                            var localOrigin = circle.Origin;
                            var dir = circle.ZAxis;
                            // A point lies on the circle if it is within tol of the circle's plane
                            // and its distance from the origin is within tol of the radius.
                            if(IwGeometryUtilities.PlanePointDistance(localOrigin, dir, point) < tol)
                            {
                                localOrigin = circle.Origin;
                                if (Math.Abs(localOrigin.DistanceBetween(point) - radius) < tol)
                                {
                                    var param = GetAngleX(circle, point);
                                    ExtendOrTrimToParam(curve, param, start);
                                    return point == point1 ? targetCurve.NaturalInterval.Min : targetCurve.NaturalInterval.Max;
                                }
                            }
                        }
                    }

                    return 1234567; // emergency number to notify failure
                }


                // In each solution, m_vStart[0] is the target parameter and m_vStart[1] the
                // extended-curve parameter. The first solution is the default, which is also what
                // is used when no SingleValue solution beats it.
                Span<double> parameters = stackalloc double[2] { solutions[0].m_vStart[0], solutions[0].m_vStart[1] };
                if (solutions.Count > 1)
                {
                    var minDist = 1.7976931348623158e+307;
                    foreach (var solution in solutions)
                    {
                        // Among several solutions, only SingleValue ones are weighed, and the one
                        // whose point on extendedCurve lies nearest the end being moved wins.
                        // Squared distances are enough for this comparison.
                        if (solution.m_eSolutionType == IwSolutionType.SingleValue)
                        {
                            var otherParam = solution.m_vStart[1];
                            extendedCurve.EvaluatePoint(otherParam, out IwVector3d otherPoint);
                            var toEval = start ? curve.StartPoint : curve.EndPoint;
                            var currMindist = otherPoint.DistanceBetweenSquared(toEval);
                            if (currMindist < minDist)
                            {
                                minDist = currMindist;
                                parameters[0] = solution.m_vStart[0];
                                parameters[1] = otherParam;
                            }
                        }
                    }
                }
                // The intersection parameter is converted to STEP form. For lines it is multiplied
                // by Scale because ExtendOrTrimToParam divides by Scale again.
                extendedCurve.ConvertTFromNURBSToSTEP(parameters[1], out var stepParam);
                if (curve is IwLine line1)
                    stepParam *= line1.Scale;
                ExtendOrTrimToParam(curve, stepParam, start);
                return parameters[0];
            }
        }

        /// <summary>
        /// if the surface is not a cylinder or a surface of extrusion, a default position and a very large radius are returned
        /// </summary>
        static void GetBoundingCylinder(this IwSurface surface, out IwAxis2Placement position, out double radius)
        {
            // These defaults stay in place for other surface types. They also stay for an
            // extrusion whose profile has no bounding box.
            position = new IwAxis2Placement(false);
            radius = 1.7976931348623158e+307;
            if (surface is IwCylinder _cyl)
            {
                position = _cyl.Position;
                radius = _cyl.Radius;
                return;
            }
            else if (surface is IwSurfOfExtrusion _srfOfE)
            {
                // The profile at distance 0 is bounded by a sphere, and that sphere's center and
                // radius, with ExtrusionVec as the axis, define the cylinder.
                _srfOfE.CreateGeneratorFromDistance(0, out var profile);

                var profileBBox = profile.CalculateBoundingBox(false);
                if (!profileBBox.HasValue)
                    return;

                profileBBox.Value.ComputeSphereBound(out var center, out radius);
                position = new IwAxis2Placement(center, _srfOfE.ExtrusionVec);
                return;
            }
        }

        static void GetBoundingTorus(this IwSurface srf, out IwAxis2Placement position, out double majorRadius, out double minorRadius)
        {
            position = new IwAxis2Placement(false);
            // Zero radii and a default position are returned for other surface types, and the
            // radii stay zero when a revolved profile has no bounding box.
            majorRadius = minorRadius = 0;

            if (srf is IwTorus torus)
            {
                position = torus.Position;
                majorRadius = torus.MajorRadius;
                minorRadius = torus.MinorRadius;
                return;
            }
            if (srf is IwSurfOfRevolution revSrf)
            {
                position = revSrf.Position;
                revSrf.CreateGeneratorFromAngle(0, out var profile);
                IwVector3d center;
                // For a closed elliptical profile, the tube radius is the larger semi-axis, so the
                // tube covers the whole ellipse. Any other profile uses the sphere bound of its
                // bounding box.
                if (profile.IsClosed() && profile.IsEllipse(out var axes, out var rMinor, out var rMajor, out _, out _))
                {
                    center = axes.Origin;
                    minorRadius = Math.Max(rMinor, rMajor);
                }
                else
                {
                    var profileBBox = profile.CalculateBoundingBox(false);
                    if (!profileBBox.HasValue)
                        return;
                    profileBBox.Value.ComputeSphereBound(out center, out minorRadius);
                }
                // The torus center is moved onto the axis at the projection of the profile center,
                // and the major radius is that center's distance from the axis. For example, a
                // profile center 5 units off the axis gives a major radius of 5.
                position.Origin = center.ProjectOnLine(position.Origin, position.ZAxis);
                majorRadius = position.Origin.DistanceBetween(center);
            }
        }

        /// <summary>
        /// With two candidate points and a guess point, the set is reduced to the nearer point only
        /// when the squared distances differ by more than a factor of 20. For example, distances 1
        /// and 5 give 1 and 25, so only the nearer point is kept. Distances 1 and 4 give 1 and 16,
        /// so both stay. A point lying exactly on the guess always wins over a distinct one.
        /// </summary>
        static void FilterClosestPoint(Span<IwVector3d> points, ref int numPoints, IwVector3d? guessPoint)
        {
            if (numPoints == 2 && guessPoint.HasValue)
            {
                var dist0 = points[0].DistanceBetweenSquared(guessPoint.Value);
                var dist1 = points[1].DistanceBetweenSquared(guessPoint.Value);
                if (Math.Max(dist0, dist1) > Math.Min(dist0, dist1) * 20)
                {
                    if (dist1 < dist0)
                        points[0] = points[1];
                    numPoints = 1;
                }
            }
        }
    }
}
