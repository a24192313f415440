/*
 * Line-versus-circle, line-versus-ellipse and circle-versus-circle intersection routines. Most
 * overloads here wrap a parameter-returning routine: they solve into a two-slot stack buffer and
 * then turn the parameters into points, or the points into circle parameters, with the small
 * conversion loops at the top. The coplanar ellipse case is solved here directly. The curve is
 * moved into the ellipse's local frame and a quadratic in the line parameter is solved. A
 * tolerance-aware overload first uses a signed distance to tell a miss or a tangent from a true
 * crossing.
 */
using System;

using OblaVio.MathUtilities;

namespace Teltazo.SolidsSharp.Core
{
    public static partial class IwIntersectionsUtils
    {
        /// <summary>
        /// Converts only the first numIntersections parameters, so both spans need at least that
        /// many slots; later entries of intersectionPoints are left untouched.
        /// </summary>
        public static void LineParamsToPoints(in IwVector3d linePoint, in IwVector3d lineVec,
                                              Span<double> intersectionParams, int numIntersections,
                                              Span<IwVector3d> intersectionPoints)
        {
            for (int i = 0; i < numIntersections; i++)
            {
                intersectionPoints[i] = LineParamToPoint(linePoint, lineVec, intersectionParams[i]);
            }
        }

        public static void CircleParamsToPoints(in IwAxis2Placement position, double radius, Span<double> intersectionParams,
                                                int numIntersections, Span<IwVector3d> intersectionPoints)
        {
            for (int i = 0; i < numIntersections; i++)
            {
                intersectionPoints[i] = CircleParamToPoint(position, radius, intersectionParams[i]);
            }
        }

        /// <summary>
        /// The reverse of CircleParamsToPoints; CircleCircleIntersect uses it to report results as
        /// angles on the first circle.
        /// </summary>
        public static void CirclePointsToParams( in IwAxis2Placement position, double radius,
                                                Span<IwVector3d> intersectionPoints, int numIntersections,
                                                Span<double> intersectionParams)
        {
            for (int i = 0; i < numIntersections; i++)
            {
                intersectionParams[i] = CirclePointToParam(position, radius, intersectionPoints[i]);
            }
        }


        /// <summary>
        /// Point form of the coplanar line-circle test. The parameter overload writes at most two
        /// line parameters into the stack buffer, and they are then evaluated on the line.
        /// </summary>
        public static void LineCoPlanarCircleIntersect(in IwVector3d linePoint, in IwVector3d lineVec, double lineTol,
                                                       in IwVector3d circleCenter, double circleRadius, double circleTol,
                                                       Span<IwVector3d> intersectionPoints, out int numIntersections)
        {
            Span<double> intersectionParams = stackalloc double[2];
            LineCoPlanarCircleIntersect(linePoint, lineVec, lineTol, circleCenter, circleRadius, circleTol, intersectionParams,
                                        out numIntersections);
            LineParamsToPoints(linePoint, lineVec, intersectionParams, numIntersections, intersectionPoints);
        }

        /// <summary>
        /// Exact coplanar line-ellipse intersection without tolerance handling. lineIntersectParams
        /// receives the line parameters of the quadratic's real roots.
        /// </summary>
        public static void LineCoPlanarEllipseIntersect(in IwVector3d linePoint, in IwVector3d lineVec, in IwVector3d ellipseCenter,
                                                        in IwVector3d majorSemiAxis, in IwVector3d minorSemiAxis,
                                                        Span<double> lineIntersectParams, out int numIntersections)
        {
            IwVector3d point = ellipseCenter;
            IwVector3d xAxis = majorSemiAxis.Normalize();
            IwVector3d yAxis = minorSemiAxis.Normalize();

            // In this frame the ellipse is centred at the origin with its axes along local x and
            // y. Only the x and y parts of the moved line are used, so the line is taken to lie in
            // the ellipse's plane.
            IwAxis2Placement placement = new IwAxis2Placement(point, xAxis, yAxis);
            IwAxis2Placement invert = placement.Invert();

            IwVector3d transformedLinePoint = invert.TransformPoint(linePoint);
            IwVector3d transformedLineVec = invert.TransformVector(lineVec);

            double a = majorSemiAxis.Length();
            double b = minorSemiAxis.Length();

            Span<double> equationParams = stackalloc double[3];

            double tx = transformedLineVec.x;
            double ty = transformedLineVec.y;
            double px = transformedLinePoint.x;
            double py = transformedLinePoint.y;

            // Substituting (px + t tx, py + t ty) into x²/a² + y²/b² = 1 gives these coefficients,
            // indexed by power of t. For example, a = 2, b = 1, point (0,0) and vector (1,0) give
            // [-1, 0, 0.25], whose roots are t = ±2.
            equationParams[2] = (tx * tx) / (a * a) + (ty * ty) / (b * b);
            equationParams[1] = 2.0 * ((tx * px) / (a * a) + (ty * py) / (b * b));
            equationParams[0] = (px * px) / (a * a) + (py * py) / (b * b) - 1.0;

            IwPolynomial.SolveQuadraticEqn(equationParams, lineIntersectParams, out numIntersections);
        }

        public static void LineCoPlanarEllipseIntersect(in IwVector3d linePoint, in IwVector3d lineVec, double lineTol,
                                                        in IwVector3d ellipseCenter, in IwVector3d majorSemiAxis,
                                                        in IwVector3d minorSemiAxis, double ellipseTol,
                                                        Span<IwVector3d> intersectionPoints, out int numIntersections)
        {
            // Point form of the tolerant coplanar ellipse test below, using a two-slot parameter
            // buffer.
            Span<double> intersectionParams = stackalloc double[2];
            LineCoPlanarEllipseIntersect(linePoint, lineVec, lineTol, ellipseCenter, majorSemiAxis, minorSemiAxis, ellipseTol,
                                         intersectionParams, out numIntersections);
            LineParamsToPoints(linePoint, lineVec, intersectionParams, numIntersections, intersectionPoints);
        }

        public static void LineCoPlanarEllipseIntersect(in IwVector3d linePoint, in IwVector3d lineVec, double lineTol,
                                                        in IwVector3d ellipseCenter, in IwVector3d majorSemiAxis,
                                                        in IwVector3d minorSemiAxis, double ellipseTol, Span<double> lineIntersectParams, out int numIntersections)
        {
            // The combined tolerance is never below IW_RESABS. For example, lineTol and ellipseTol
            // of 0.001 each give 0.002 when that exceeds IW_RESABS.
            var tempTol = Math.Max(lineTol + ellipseTol, Constants.IW_RESABS);
            double signedDistance = IwDistanceUtils.LineCoPlanarEllipseSignedDist(linePoint, lineVec, ellipseCenter, majorSemiAxis,
                                                                                  minorSemiAxis, out double param);
            // A positive distance beyond the combined tolerance means the line misses the ellipse.
            if (signedDistance.Greater(0.0, tempTol))
            {
                numIntersections = 0;
                return;
            }
            // A distance between about zero and the tolerance counts as touching. The single
            // parameter is the closest-approach value from the distance call, not a quadratic
            // root.
            if (signedDistance.GreaterOrEqual(0.0, Constants.IW_RESABS))
            {
                numIntersections = 1;
                lineIntersectParams[0] = param;
                return;
            }
            // A clearly negative distance means a true crossing, so the exact quadratic gives both
            // parameters.
            LineCoPlanarEllipseIntersect(linePoint, lineVec, ellipseCenter, majorSemiAxis, minorSemiAxis, lineIntersectParams,
                                         out numIntersections);
        }

        public static void LineEllipseIntersect(in IwVector3d linePoint, in IwVector3d lineVec, double lineTol,
                                                in IwVector3d ellipseCenter, in IwVector3d majorSemiAxis,
                                                in IwVector3d minorSemiAxis, double ellipseTol, Span<IwVector3d> intersectionPoints,
                                                out int numIntersections)
        {
            // Solves into a two-slot parameter buffer and evaluates those parameters on the line,
            // like the other point-form wrappers.
            Span<double> intersectionParams = stackalloc double[2];
            LineEllipseIntersect(linePoint, lineVec, lineTol, ellipseCenter, majorSemiAxis, minorSemiAxis, ellipseTol,
                                 intersectionParams, out numIntersections);
            LineParamsToPoints(linePoint, lineVec, intersectionParams, numIntersections, intersectionPoints);
        }


        public static void LineCircleIntersect(in IwVector3d linePoint, in IwVector3d lineVec, double lineTol,
                                               in IwVector3d circleCenter, in IwVector3d circleNormal, double circleRadius,
                                               double circleTol, Span<IwVector3d> intersectionPoints, out int numIntersections)
        {
            // Same pattern for a circle given by centre, normal and radius: parameters first, then
            // points on the line.
            Span<double> intersectionParams = stackalloc double[2];
            LineCircleIntersect(linePoint, lineVec, lineTol, circleCenter, circleNormal, circleRadius, circleTol, intersectionParams,
                                out numIntersections);
            LineParamsToPoints(linePoint, lineVec, intersectionParams, numIntersections, intersectionPoints);
        }

        public static void CircleCoplanarCircleIntersect(in IwAxis2Placement circlePosition, double circleRadius, double circleTol,
                                                         in IwAxis2Placement otherPosition, double otherRadius, double otherTol,
                                                         out bool areCoinciding, Span<IwVector3d> intersections, out int numItersections)
        {
            // Only the first circle's origin and normal are passed on, since coplanar circles
            // share one plane; the other circle contributes its origin and radius.
            CircleCoplanarCircleIntersect(circlePosition.Origin, circlePosition.ZAxis, circleRadius, circleTol, otherPosition.Origin,
                                          otherRadius, otherTol, out areCoinciding, intersections, out numItersections);
        }

        public static void CircleCircleIntersect(in IwAxis2Placement circlePosition, double circleRadius, double circleTol,
                                        in IwAxis2Placement otherPosition, double otherRadius, double otherTol,
                                        out bool areCoinciding, Span<double> intersections, out int numIntersections)
        {
            // The intersection points are found first and then turned into parameters on the first
            // circle, so intersections needs room for numIntersections values.
            Span<IwVector3d> intersectionPoints = stackalloc IwVector3d[2];
            CircleCircleIntersect(circlePosition, circleRadius, circleTol, otherPosition, otherRadius, otherTol,
                                  out areCoinciding, intersectionPoints, out numIntersections);
            CirclePointsToParams(circlePosition, circleRadius, intersectionPoints, numIntersections, intersections);
        }
    }
}
