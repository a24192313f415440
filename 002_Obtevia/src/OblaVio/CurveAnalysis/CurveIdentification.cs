using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Obtevia;
using OblaVio.Creation;
using OblaVio.MathUtilities;

namespace OblaVio.CurveAnalysis
{
    /// <summary>
    /// A collection of methods to help identify, process and manipulate IwCurve
    ///  boundary representations
    /// </summary>
    public static partial class CurveIdentification
    {

        /// <summary>
        ///     Determines if the two input curves that overlap at references correspond to the the same geometric curve and if so creates the union of the input curves.
        ///     If a union does exists it makes sure that knot vector continuity is continued (i.e. joins knots with multiplicity 
        ///     if necessary) other than that no work is done to verify the resulting curve is the same as the unioned curves.
        /// </summary>
        /// <param name="curve1">The first curve, must be the length of curve2 for this to <br />
        /// get properly verified as both being geometrically coincident</param>
        /// <param name="ivl1">The interval over which we care to union curves, start and end points<br />
        /// where curve1 and curve2 overlap geometrically</param>
        /// <param name="curve2">The second curve</param>
        /// <param name="tolerance">The tolerance between the two input curves</param>
        /// <param name="resultCurve">The output curve, if curve1 and curve2 have no union then this<br />
        /// value will be null</param>
        /// <param name="resultIvl">The resulting  interval, contains the parametric equivalent of ivl1 for<br />
        /// the resultCurve. A union of curves does not always equal either of the inputs parametric lengths </param>
        /// <returns>false if we cant verify that curve1 and curve2 have a union</returns>
        public static bool UnionCurvesWithSameGeometry(IwCurve curve1, IwExtent1d ivl1, IwCurve curve2,
     out IwCurve resultCurve, out IwExtent1d resultIvl, double? tolerance = null)
        {
            resultCurve = null;
            resultIvl = new IwExtent1d();
            //curve 2 is contained by or equal to curve1
            var tol = tolerance ??
                 1e-10 * (1 + Math.Max(curve1.ApproximateLength(5), curve2.ApproximateLength(5)));

            // Only an ivl1 that lies inside curve1 can be carried over to the result; otherwise
            // nothing is set and the outputs stay null and empty.
            if (!ivl1.IsContainedBy(curve1.NaturalInterval))
            {
                return false;
            }

            using var checkout = ObjectPool.CheckoutList(4, out List<IwSolution> solutions);
            curve1.GlobalCoincidenceChecker(curve1.NaturalInterval, curve2, curve2.NaturalInterval, tol, out _, solutions);
            // Only a single overlap range counts as a union; no overlap, point contacts, or
            // several separate overlaps all give false.
            if (solutions.Count == 1 && solutions.First().m_eSolutionType == IwSolutionType.RangeOfValues)
            {
                IwExtent1d range1, range2;

                range1 = new(solutions.First().m_vStart[0], solutions.First().m_vEnd[0]);
                range2 = new(solutions.First().m_vStart[1], solutions.First().m_vEnd[1]);

                // Curve2 lies wholly inside the overlap, so curve1 already covers it and is
                // returned as is, with ivl1 still valid.
                if (ExtentCompare.Equal(range2, curve2.NaturalInterval))
                {
                    resultCurve = curve1;
                    resultIvl = ivl1;
                    return true;
                }
                else if (ExtentCompare.Equal(range1, curve1.NaturalInterval))
                {
                    resultCurve = curve2;
                    resultCurve.DropPoint(curve1.EvaluatePoint(ivl1.Min), tol, out _, out var start, out _);
                    resultCurve.DropPoint(curve1.EvaluatePoint(ivl1.Max), tol, out _, out var end, out _);
                    resultIvl = new IwExtent1d(start, end);
                    return true;
                }

                // NURBS forms are needed for the trimming and joining below, and the original
                // curves are left as they were.
                var _curve1NURBS = curve1.GetNURBS();
                var _curve2NURBS = curve2.GetNURBS();
                // Union case where curve1's overlap begins at its own start and curve2's overlap
                // reaches its own end, so curve2 extends curve1 backwards: keep curve2's part
                // before the overlap and join curve1 onto its end.
                if (DoubleCompare.Equal(range1.Min, curve1.NaturalInterval.Min) && DoubleCompare.Equal(range2.Max, curve2.NaturalInterval.Max))
                {
                    // Keeps only the part of curve2 that lies before the overlap; the overlap
                    // itself is supplied by curve1 after the join.
                    var trimmingRange = new IwExtent1d(_curve2NURBS.NaturalInterval.Min ,range2.Min);
                    _curve2NURBS.TrimWithoutSnappingToKnots(ref trimmingRange);
                    // Shifts the trimmed piece so it ends exactly at curve1's overlap start and
                    // keeps its parametric length. Example: curve1 starts at 0 and the trimmed
                    // piece has length 3, so the piece becomes [-3, 0] and the joined curve keeps
                    // curve1's parameters, which is why ivl1 can be returned unchanged.
                    _curve2NURBS.EditParameterization(new IwExtent1d(range1.Min - trimmingRange.Length, range1.Min));
                   _curve2NURBS.JoinWith(1, _curve1NURBS, 0);
                    resultCurve = _curve2NURBS;
                    resultIvl = ivl1;
                    return true;
                }

                // Mirror case: curve1's overlap runs to its own end and curve2's overlap starts at
                // its own start, so the part of curve2 after the overlap is appended to curve1.
                if (DoubleCompare.Equal(range1.Max, curve1.NaturalInterval.Max) && DoubleCompare.Equal(range2.Min, curve2.NaturalInterval.Min))
                {
                    var trimmingRange = new IwExtent1d(range2.Max, _curve2NURBS.NaturalInterval.Max);
                    _curve2NURBS.TrimWithoutSnappingToKnots(ref trimmingRange);
                    // No reparameterization here, because curve1 comes first and its own
                    // parameters, and so ivl1, stay valid in the joined curve.
                    _curve1NURBS.JoinWith(1, _curve2NURBS, 0);
                    resultCurve = _curve1NURBS;
                    resultIvl = ivl1;
                    return true;
                }
            }

            return false;
        }
        #region Spline Analytic intersection 


        /// <summary>
        ///              In theory an IwBSpline can be an arbitrary degree, but in practice, Obtevia only uses arcs and lines
        ///              if it ever gets a spline for a monoloft or some other complex geometry, we want to check to see if certain 
        ///              parts of the spline are an arc or a line, and then use the analytic version to make intersecting with
        ///              walls significantly faster.
        ///              
        ///              This function intersects the analytic versions of the curves; when an analytic curve differs in type
        ///              from its origin curve, the intervals are converted to the analytic curve and the solutions back to the origin curve.
        /// </summary>
        /// <param name="analyticCurve1">this should be the analytic version of the IwCurve1</param>
        /// <param name="originCurve1">this should be the IwCurve1 parameter by which we are calling SplineCurveIntersect</param>
        /// <param name="originInterval1">this should be the interval over which we should call SplineCurveIntersect from originCurve1</param>
        /// <param name="analyticCurve2">this should be the analytic version of the IwCurve2, same as analyticCurve1</param>
        /// <param name="originCurve2">this should be the IwCurve2 same as originCurve1 </param>
        /// <param name="originInterval2">this should be the parametric interval of originCurve2 you are intersecting</param>
        /// <param name="tolDist">Distance tolerance</param>
        /// <param name="needsMoreIntersections">we need more intersections found because of some curve-curve parameter mismatch happened in the above function, so we need to check all the solutions in the base functions</param>
        /// <returns>True if an intersection has occurred</returns>
        public static bool SplineCurveIntersect(IwCurve analyticCurve1, IwCurve originCurve1, IwExtent1d originInterval1, IwCurve analyticCurve2, IwCurve originCurve2, IwExtent1d originInterval2, double tolDist, out bool needsMoreIntersections, List<IwSolution> solutions)
        {



            // The list is cleared at the start, so the caller gets only this call's solutions and
            // any earlier contents are lost.
            solutions.Clear();

            // if both curves are unchanged, then just do a normal analytic intersect
            if (analyticCurve1.GetType() == originCurve1.GetType() && analyticCurve2.GetType() == originCurve2.GetType())
            {
                analyticCurve1.AnalyticCurveIntersect(originInterval1, analyticCurve2, originInterval2, tolDist, out needsMoreIntersections, solutions);
            }
            // if they have different base curve types, then we need to do conversions of the intervals so we intersect over the correct range
            else
            {
                // for curve1
                if (!ConvertParameterBetweenCurves(originCurve1, originInterval1.Min, analyticCurve1, analyticCurve1.NaturalInterval, tolDist, out var analyticMin, out _) ||
                    !ConvertParameterBetweenCurves(originCurve1, originInterval1.Max, analyticCurve1, analyticCurve1.NaturalInterval, tolDist, out var analyticMax, out _) ||
                    analyticMax <= analyticMin) // this check is important, because SplineCurveIntersect hangs on an interval of [a,a], e.g box edges that become single points as they wrap around the end of a curve 
                {
                    needsMoreIntersections = true;
                    return false;
                }

                // From here on the interval is non-empty and increasing, because of the check
                // above.
                IwExtent1d analyticInterval = new(analyticMin, analyticMax);

                // for curve2
                if (!ConvertParameterBetweenCurves(originCurve2, originInterval2.Min, analyticCurve2, analyticCurve2.NaturalInterval, tolDist, out var analyticMin2, out _) ||
                    !ConvertParameterBetweenCurves(originCurve2, originInterval2.Max, analyticCurve2, analyticCurve2.NaturalInterval, tolDist, out var analyticMax2, out _) ||
                    analyticMax2 <= analyticMin2)   // this check is important, because SplineCurveIntersect hangs on an interval of [a,a], e.g box edges that become single points as they wrap around the end of a curve 
                {
                    needsMoreIntersections = true;
                    return false;
                }

                IwExtent1d analyticInterval2 = new(analyticMin2, analyticMax2);

                // Intersection runs in the analytic curves' parameter spaces, so every solution
                // has to be mapped back before the caller can use it.
                analyticCurve1.AnalyticCurveIntersect(analyticInterval, analyticCurve2, analyticInterval2, tolDist, out needsMoreIntersections, solutions);

                //now convert the intervals of the analytic curves back to the original range
                for (int i = 0; i < solutions.Count; i++)
                {
                    if (ConvertParameterBetweenCurves(analyticCurve1, solutions[i].m_vStart[0], originCurve1, originInterval1, tolDist, out var ogMin, out _) &&
                        ConvertParameterBetweenCurves(analyticCurve1, solutions[i].m_vEnd[0], originCurve1, originInterval1, tolDist, out var ogMax, out _) &&
                        ConvertParameterBetweenCurves(analyticCurve2, solutions[i].m_vStart[1], originCurve2, originInterval2, tolDist, out var ogMin2, out _) &&
                        ConvertParameterBetweenCurves(analyticCurve2, solutions[i].m_vEnd[1], originCurve2, originInterval2, tolDist, out var ogMax2, out _))
                    {
                    }
                    else
                    {
                        // something went wrong, just return no intersect
                        needsMoreIntersections = true;
                        // One solution that can't be mapped back makes the whole call fail, and
                        // needsMoreIntersections tells the caller to fall back to the general
                        // intersection.
                        return false;
                    }

                    // Solutions are copied out, edited and stored back, so the list element itself
                    // gets the new values.
                    var temp = solutions[i]; //Weirdly, list[i].X doesn't work, but temp does, so setting everything here
                    temp.m_vStart[0] = ogMin;
                    temp.m_vEnd[0] = ogMax;
                    temp.m_vStart[1] = ogMin2;
                    temp.m_vEnd[1] = ogMax2;
                    solutions[i] = temp;
                }

            }

            return solutions.Count > 0;
        }
        /// <summary>
        /// Calculates the tolerance needed to find the point in the 'interval' of the 'outCurve' that matches the tolerance of the 'tol' parameter after converting the parameter of a 'inCurve' to the curve pointed to by 'outCurve'.
        /// </summary>
        /// <param name="inCurve"></param>
        /// <param name="inPar"></param>
        /// <param name="outCurve"></param>
        /// <param name="interval"></param>
        /// <param name="tol"></param>
        /// <param name="outPar"></param>
        /// <param name="intervalTol"></param>
        /// <returns>Returns 'true' if successful; 'false' otherwise</returns>
        public static bool ConvertParameterBetweenCurves(IwCurve inCurve, double inPar, IwCurve outCurve, IwExtent1d interval, double tol, out double outPar, out double intervalTol)
        {
            inCurve.Evaluate1st(inPar, true, out var inPt, out var inTan);

            // Turns the distance tolerance into a parameter tolerance by dividing by the speed at
            // inPar. Example: tol 1e-6 and tangent length 2 give 5e-7. A zero tangent makes this
            // infinite.
            intervalTol = tol / inTan.Length();

            // We found that GlobalDrop with a tolerance always lets you drop off the ends of a NonPeriodic NURBS containing a circle
            outCurve.DropPoint(interval, inPt, default, tol, default, out bool isOnOut, out outPar, out _);
            if (isOnOut)
            {
                // On a closed curve an end point lies at both the start and the end parameter, so
                // the drop can land on either one. When inPar is itself an end of inCurve, the
                // matching end of outCurve is picked explicitly.
                if (outCurve.NaturalInterval.IsValueOnBoundary(outPar) && outCurve.IsClosed())
                {
                    outCurve.Evaluate1st(outPar, true, out var outPt, out var outTan);


                    // check to see if the in and out tangents are the same direction - this is a bit tricky because the one of the curves could 'flip direction' as you wrap around to the beginning of a closed spline, such as the case
                    // with a single segment beveled line going counter clockwise, when you compare the tangents at u=0 and u=1, you get cos(angle) = -1.0
                    if (DoubleCompare.Positive(inTan.Dot(outTan)))
                    {
                        if (DoubleCompare.Equal(inCurve.NaturalInterval.Max, inPar))
                        {
                            outPar = outCurve.NaturalInterval.Max;
                        }
                        if (DoubleCompare.Equal(inCurve.NaturalInterval.Min, inPar))
                        {
                            outPar = outCurve.NaturalInterval.Min;
                        }
                    }
                    else
                    {
                        if (DoubleCompare.Equal(inCurve.NaturalInterval.Max, inPar))
                        {
                            outPar = outCurve.NaturalInterval.Min;
                        }
                        if (DoubleCompare.Equal(inCurve.NaturalInterval.Min, inPar))
                        {
                            outPar = outCurve.NaturalInterval.Max;
                        }
                    }
                }
                // When the point is found on outCurve this returns true even if it never reached
                // the end handling above.
                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion Spline Analytic intersection


        /// <summary>
        /// Determines if the bypass direction for curve1 matches that of curve 2
        /// </summary>
        /// <param name="curve1">the curve that should be passed we need to check if it matches the direction of curve 2</param>
        /// <param name="curve2">The second curve</param>
        /// <param name="tolerance">Tolerance in the euclidean metric space, default is 1 micron</param>
        /// <returns></returns>
        public static bool CheckBypassDirection(IwCurve curve1, IwCurve curve2, double? tolerance = null, int numberOfSamplePoints = 5)
        {
            double tolDist = tolerance ?? 1e-6;

          
            curve1.Evaluate1st(curve1.NaturalInterval.Min, true, out IwVector3d curve1Position, out IwVector3d curve1Tangent);

            using var _ = ObjectPool.CheckoutList(1, out List<IwSolution> solutions);
            curve2.GlobalPointSolve(curve2.NaturalInterval, IwSolverOperationType.Minimize,
                                    curve1Position, tolDist, null, IwVector3d.Zero, IwSolutionRequestedType.Single, solutions);

            // If no closest point is found, the directions are treated as matching, so callers
            // leave the curve unreversed.
            if (solutions.Count == 0)
            {
                IwAssert.Fails();
                return true;
            }

            // Compares the tangents at curve1's start point and at the closest point on curve2, so
            // only the local direction at that one spot decides the answer.
            curve2.Evaluate1st(solutions[0].m_vStart[0], true, out var pos, out var curve2Tangent);

            curve1Tangent = curve1Tangent.Normalize();
            curve2Tangent = curve2Tangent.Normalize();

            // Only the sign of the dot product matters: a positive value means both tangents point the same general way.
            return curve1Tangent.Dot(curve2Tangent) > 0.0f;
        }

        /// <summary>
        /// copies and adds analytics to the curve, makes sure the new analytic curve follows the same keywall path as the global curve, with a high accuracy.
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="tolerance"></param>
        /// <param name="interval"></param>
        /// <returns></returns>
        public static IwCurve CopyAndAddAnalytics(IwCurve curve, double? tolerance = null, IwExtent1d? interval = null)
        {
            IwCurve analytic = CurveIdentification.ConvertToAnalyticCurve(curve, tolerance, interval);
            if (analytic == null)
            {
                // With no analytic form found, a copy is returned, so callers always get a new
                // curve and never the input.
                curve.Copy(out analytic);
                return analytic;
            }
            // Conversion may come back with the opposite parameter direction, so the analytic
            // curve is reversed to run the same way as the input.
            if (!CheckBypassDirection(curve, analytic, tolerance))
            {
                analytic.ReverseParameterization();
            }
            return analytic;
        }


        /// <summary>
        /// Given a curve, convert it to an analytic curve (if possible)
        /// it will try for lines, arcs, and ellipse types.  This also will returns false
        /// for a curve that is an IwBSplineCurve, but not stored as one of those three basic types.
        /// </summary>
        /// <param name="curve">curve to check</param>
        /// <param name="tolerance">euclidean tolerance for the curve </param>
        /// <param name="interval">interval to check for the curve, default is the natural interval</param>
        /// <param name="tryForAll">if true, then try for lines arcs and ellipses, otherwise just do ellipses (we need ellipses to convert
        /// from oval Curb acis surfaces to NURBS-oval surfaces</param>
        /// <returns></returns>
        public static IwCurve ConvertToAnalyticCurve(IwCurve curve, double? tolerance = null, IwExtent1d? interval = null, bool tryForAll = true)
        {
            IwCurve analytic = null;
            // Curves that are not splines are already analytic: they are just copied and trimmed
            // to the interval.
            if (curve is not IwBSplineCurve)
            {
                curve.Copy(out analytic);

                var trimmingRange = interval ?? curve.NaturalInterval;

                analytic.Trim(ref trimmingRange);
                return analytic;
            }

            IwBSplineCurve bSplineCurve = (curve as IwBSplineCurve);
            // The spline is trimmed to the interval below, so a copy is trimmed and the caller's
            // curve is kept.
            if (interval.HasValue)
            {
                bSplineCurve.Copy(out IwCurve trimmedCopy);
                bSplineCurve = (IwBSplineCurve)trimmedCopy;
            }

            // spline subtypes that carry their own analytic description are converted directly
            if (bSplineCurve.GetType() != typeof(IwBSplineCurve))
            {
                var trimmingRange = interval ?? bSplineCurve.NaturalInterval;
                // Trims only to a proper sub-interval inside the curve; an interval outside it is
                // ignored and the whole curve is used.
                if (!ExtentCompare.Equal(trimmingRange, bSplineCurve.NaturalInterval) && trimmingRange.IsContainedBy(bSplineCurve.NaturalInterval))
                {
                    bSplineCurve.Trim(ref trimmingRange);
                }

                if (bSplineCurve.TryConvertToFullAnalytics(out IwAnalyticCurve fullAnalytic))
                {
                    analytic = fullAnalytic;
                    return analytic;
                }

                bSplineCurve.Copy(out analytic);
                return analytic;
            }

            // The order sets priority: a curve that fits several forms becomes the simplest one, a
            // line before a circle before an ellipse.
            if (IsCurveLine(bSplineCurve, out analytic, tolerance, interval, tryForAll)) 
                return analytic;
            if (IsCurveCircle(bSplineCurve, out analytic, tolerance, interval, tryForAll))
                return analytic;
            if (IsCurveEllipse(bSplineCurve, out analytic, tolerance, interval, tryForAll))
                return analytic;
            if (IsCurveHyperbola(bSplineCurve, out analytic, tolerance, interval, tryForAll))
                return analytic;
            if (IsCurveParabola(bSplineCurve, out analytic, tolerance, interval, tryForAll))
                return analytic;

            // Null, not a copy, means no analytic form was found; CopyAndAddAnalytics relies on
            // this to fall back to a copy.
            return null;
        }


        /// <summary>
        /// Attempts to create a circle from a given curve by finding an approximation of the 
        /// input curve with an IwCircle.  If the circle is found and the percentage of curve coverage is above 90% 
        /// then the outputted circle will envelope that of spline (i.e it will go in the direction that is more parallel
        /// to the input spline so the circle might need to close a loop), if the function is false, the 
        /// </summary>
        /// <param name="spline">The input spline, if not IwBSplineCurve and not IwCircle it will return false gracefully</param>
        /// <param name="circle">The outputted circle is one is found, or null otherwise</param>
        /// <param name="tolerance">The tolerance to check if the curves are close to each other</param>
        /// <param name="interval">The intreval of which the check curve </param>
        /// <returns></returns>
        public static bool IsCurveCircle(IwBSplineCurve spline, out IwCurve circle, double? tolerance = null, IwExtent1d? interval = null, bool tryForAll = false)
        {
            circle = null;
            const int numberPointInspection = 5;
            // Without tryForAll, only splines that report an elliptical arc are tried.
            if (!tryForAll && !spline.IsEllipticalArc())
                return false;

            var tol = tolerance ?? 1e-10 * (1 + spline.ApproximateLength(spline.NaturalInterval, numberPointInspection));

            var workPlane = new IwAxis2Placement(false);

            // A first fit over the whole spline, which rejects non-arcs early before the spline
            // gets trimmed.
            var isArc = spline.IsApproxArc(20, tol, ref workPlane, out var radius, out var startAngle, out var endAngle);

            // Here we get the arc and the range over which it belongs for our given curve
            if (!isArc || endAngle - startAngle < 5) // just check it's a reasonable angle, otherwise obtevia grinds to a halt on this due to holes from extra segments
                return false;

            var interv = interval ?? spline.NaturalInterval;
            var originalSplineInterval = spline.NaturalInterval;

            // Take note of compared differences in radian DOF and degree DOF. While these are actually the same
            // positionally, it is nearly impossible to compare these floating points.
            if (!ExtentCompare.Equal(originalSplineInterval, interv) && interv.IsContainedBy(originalSplineInterval))
            {
                // The spline is trimmed in place, which changes the caller's curve, and the arc is
                // fitted again so its angles match the sub-interval.
                spline.Trim(ref interv);
                isArc = spline.IsApproxArc(20, tol, ref workPlane, out radius, out startAngle, out endAngle);
                if (!isArc)
                    IwAssert.Fails();

            }

            var origin = workPlane.Origin;
            var xAxis = workPlane.XAxis;
            var yAxis = workPlane.YAxis;

            circle = new IwCircle(in origin, in xAxis, in yAxis,
                startAngle, endAngle, radius, spline.Dimension);

            return true;
        }

        /// <summary>
        /// Attempts to create a ellipse from a given curve by finding an approximation of the 
        /// input curve with an IwEllipse.  If the ellipse is found and the percentage of curve coverage is above 90% 
        /// then the outputted ellipse will envelope that of spline (i.e it will go in the direction that is more parallel
        /// to the input spline so the ellipse might need to close a loop), if the function is false, the 
        /// </summary>
        /// <param name="spline">The input spline, this needs to be a naturally soft ipslide bézier segment as determined by `spline.IsEllipticalArc()` and is not capable of working with any other input.</param>
        /// <param name="circle">The outputted ellipse is one is found, or null otherwise</param>
        /// <param name="tolerance">The tolerance to check if the curves are close to each other</param>
        /// <param name="interval">The intreval of which the check curve </param>
        public static bool IsCurveEllipse(IwBSplineCurve spline, out IwCurve ellipse, double? tolerance = null, IwExtent1d? interval = null, bool tryForAll = false)
        {
            const int numberPointInspection = 5;
            ellipse = null;
            if (!tryForAll && !spline.IsEllipticalArc())
                return false;

            var tol = tolerance ?? 1e-10 * (1 + spline.ApproximateLength(spline.NaturalInterval, numberPointInspection));

            // The first fit covers the whole spline; a null result means no ellipse fits within
            // tol.
            ellipse = spline.IsApproxEllipticalArc(20, tol);

            if (ellipse == null)
                return false;

            // Here we get the ellipse and the range over which it belongs
            // for our given curve

            var interv = interval ?? spline.NaturalInterval;
            var originalSplineInterval = spline.NaturalInterval;

            // Take note of compared differences in radian DOF and degree DOF. While these are actually the same
            // positionally, it is nearly impossible to compare these floating points.
            if (!ExtentCompare.Equal(originalSplineInterval, interv) && interv.IsContainedBy(originalSplineInterval))
            {
                // Trims the caller's spline in place and fits again, so the ellipse covers only
                // the requested interval.
                spline.Trim(ref interv);

                ellipse = spline.IsApproxEllipticalArc(20, tol);

                if (ellipse == null)
                    IwAssert.Fails();

            }

            // An ellipse whose radii agree within tol becomes a circle, using the mean of the two
            // radii. Example: radii 2 and 2.0000001 give radius 2.00000005.
            if (ellipse is IwEllipse newEllipse && newEllipse.IsCircle(tol))
            {
                IwAxis2Placement ellipsePlacement = new();
                newEllipse.GetCanonical(ref ellipsePlacement, out var r1, out var r2);

                var origin = ellipsePlacement.Origin;
                var xAxis = ellipsePlacement.XAxis;
                var yAxis = ellipsePlacement.YAxis;
                ellipse = CurveCreation.CreateCircle(in origin, in xAxis,
                in yAxis, newEllipse.StartAngleInDegrees, newEllipse.EndAngleInDegrees, (r1 + r2)/2, newEllipse.Dimension);
                return true;
            }

            // A non-circular ellipse is returned as found, including the one fitted after the
            // trim.
            return true;
        }

        /// <summary>
        /// Attempts to create a hyp  from a given curve by finding an approximation of the 
        /// input curve with an  .  If it is found then the outputted curve will envelope that of spline (i.e it will go in the direction that is more parallel
        /// to the input spline so the   might need to close a loop), if the function is false, then nothing else was created
        /// </summary>
        /// <param name="spline">The input spline</param>
        /// <param name="curve">The outputted hyperbola is one is found, or null otherwise</param>
        /// <param name="tolerance">The tolerance to check if the curves are close to each other</param>
        /// <param name="interval">The intreval of which the check curve </param>
        /// <returns></returns>
        public static bool IsCurveHyperbola(IwBSplineCurve spline, out IwCurve hyperbola, double? tolerance = null, IwExtent1d? interval = null, bool tryForAll = false)
        {
            hyperbola = null;

            return false;
        }

        /// <summary>
        /// Attempts to create a parabola from a given curve by finding an approximation of the 
        /// input curve with an  .  If it is found then the outputted curve will envelope that of spline (i.e it will go in the direction that is more parallel
        /// to the input spline so the   might need to close a loop), if the function is false, then nothing else was created
        /// </summary>
        /// <param name="spline">The input spline</param>
        /// <param name="circle">The outputted parabola is one is found, or null otherwise</param>
        /// <param name="tolerance">The tolerance to check if the curves are close to each other</param>
        /// <param name="interval">The intreval of which the check curve </param>
        /// <returns></returns>
        public static bool IsCurveParabola(IwBSplineCurve spline, out IwCurve parabola, double? tolerance = null, IwExtent1d? interval = null, bool tryForAll = false)
        {
            parabola = null;
            return false;
        }
    }
}
