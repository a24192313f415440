/*
 * Merges a list of surfaces into one surface of extrusion, returning null whenever any step fails.
 * Each input must be a surface of extrusion, or a B-spline surface recognised as one. Every
 * extrusion vector and profile-plane normal must be biparallel to the first surface's extrusion
 * vector. Profile curves are trimmed to their surfaces' domains, and the longest becomes the base.
 * The rest are then removed one by one, nearest first, and joined onto the base. A join chooses
 * between merging overlapping curves, joining touching ends, or fitting an interpolated bridge
 * that must meet both curves tangentially.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using Obtevia;
using OblaVio.CurveAnalysis;
using OblaVio.MathUtilities;
using OblaVio.SurfaceAnalysis;

namespace OblaVio.SurfOfExtrusionUnifier
{
    public static partial class SurfOfExtrusionUnifier
    {
        /// <summary>
        /// The result comes from the joined profile and the original surfaces; distTol is the
        /// distance tolerance used by every geometric test along the way.
        /// </summary>
        public static IwSurfOfExtrusion JoinAsSurfOfExtrusion(List<IwSurface> surfaces, double distTol)
        {
            // CanBeUnited runs only after every surface was converted, so it never sees a partial
            // list.
            if (!ConvertToSurfOfExtrusion(surfaces, out var extrSurfaces) || !CanBeUnited(extrSurfaces, distTol)) {
                return null;
            }

            // Profiles come back in the same order as extrSurfaces, one per surface.
            var curves = GenCurves(extrSurfaces);

            // ChoiceBase removes the chosen curve from curves, so the list afterwards holds only
            // curves still to be joined; with a single input surface it is empty and the loop
            // below is skipped.
            var baseCurve = ChoiceBase(curves, distTol);

            // Move all curves to the same plane as the base curve
            MoveOtherCurvesToBasePlane(baseCurve, curves, distTol);

            // ChoiceNext removes one curve per pass, so with n profiles the loop runs at most n-1
            // times.
            while (curves.Count != 0 && baseCurve != null) { // null indicates a failed join
                var otherCurve = ChoiceNext(baseCurve, curves, distTol);
                baseCurve = JoinCurves(baseCurve, otherCurve, distTol);
            }

            if (baseCurve == null) {
                return null;
            }

            var (domain, extrVec) = CalculateNewSurfaceParams(baseCurve, extrSurfaces);

            return new IwSurfOfExtrusion(baseCurve, extrVec, new IwPeriodicUVDomain(domain), false);
        }

        /// <summary>
        /// Projects every corner of every surface's natural UV domain onto the first surface's
        /// extrusion vector by dot product, and returns the points with the largest and smallest
        /// projection. For example, with vector (0,0,1) and corners at z=0 and z=5, it returns a
        /// z=5 point and a z=0 point. Needs at least one surface, because it reads extrSurfaces[0].
        /// </summary>
        private static (IwVector3d maxPt, IwVector3d minPt) MaxMinAlongExtrusion(List<IwSurfOfExtrusion> extrSurfaces)
        {
            var baseVec = extrSurfaces[0].ExtrusionVec;
            var maxDot = double.NegativeInfinity;
            var maxDotPt = new IwVector3d();
            var minDot = double.PositiveInfinity;
            var minDotPt = new IwVector3d();

            foreach (var extrSurface in extrSurfaces) {
                foreach (var uv in extrSurface.NaturalUVDomain.EnumerateCorners()) {
                    var pt     = extrSurface.EvaluatePoint(uv);
                    var cosine = pt.Dot(baseVec);
                    // Both tests run for each point, so the first point, compared against the
                    // infinite start values, sets both minimum and maximum.
                    if (cosine < minDot) {
                        minDot   = cosine;
                        minDotPt = pt;
                    }

                    // The comparison is strict, so on equal projections the earlier point is kept.
                    if (!(cosine > maxDot)) {
                        continue;
                    }

                    maxDot   = cosine;
                    maxDotPt = pt;
                }
            }

            return (maxDotPt, minDotPt);
        }

        private static bool CanBeUnited(List<IwSurfOfExtrusion> extrSurfaces, double distTol)
        {
            // ConvertToSurfOfExtrusion accepts an empty input and returns an empty list, so this
            // check is what rejects it.
            if (extrSurfaces == null || extrSurfaces.Count == 0) {
                return false;
            }

            var extrVector = extrSurfaces[0].ExtrusionVec;

            // Check if all profile curves are planar, with the same plane normal as the extrusion vector.
            foreach (var surf in extrSurfaces) {
                if (!OblaVio.MathUtilities.VectorCompare.IsBiparallel(surf.ExtrusionVec, extrVector,
                                                                               1e-05)) {
                    return false;
                }

                // The profile must be planar within distTol; the normal it reports is then
                // compared with the extrusion direction.
                if (!surf.GenCurve.IsPlanar(distTol, out _, out var planeNormal)) {
                    return false;
                }

                if (!OblaVio.MathUtilities.VectorCompare.IsBiparallel(planeNormal, extrVector,
                                                                               1e-05)) {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// For each surface, the profile parameter range is the domain's Y interval when SwapUVFlag
        /// is set, and its X interval otherwise. The profile is trimmed to that range, so only the
        /// part the surface actually uses is joined.
        /// </summary>
        private static List<IwCurve> GenCurves(List<IwSurfOfExtrusion> extrSurfaces)
        {
            var curves = new List<IwCurve>(extrSurfaces.Count);
            foreach (var surf in extrSurfaces) {
                var profileCurve = surf.GenCurve.Copy();
                var profileDomain = surf.SwapUVFlag
                                                ? surf.NaturalUVDomain.GetYInterval()
                                                : surf.NaturalUVDomain.GetXInterval();
                // B-spline profiles are trimmed without snapping to knots, so the cut falls
                // exactly at the domain bounds.
                if (profileCurve is IwBSplineCurve bsGenCurve) {
                    bsGenCurve.TrimWithoutSnappingToKnots(ref profileDomain);
                }
                else {
                    profileCurve.Trim(ref profileDomain);
                }

                curves.Add(profileCurve);
            }

            return curves;
        }

        /// <summary>
        /// Picks the curve with the greatest length over its natural interval and removes it from
        /// the list. Because only a strictly shorter length is skipped, ties go to the later index:
        /// lengths [4,7,7] select index 2.
        /// </summary>
        private static IwCurve ChoiceBase(List<IwCurve> curves, double distTol)
        {
            var longestCurveLength = double.NegativeInfinity;
            var longestCurveIndex  = -1;
            for (var i = 0; i < curves.Count; i++) {
                var length = curves[i].Length(curves[i].NaturalInterval, distTol);
                if (length < longestCurveLength) {
                    continue;
                }

                longestCurveLength = length;
                longestCurveIndex  = i;
            }

            var baseCurve = curves[longestCurveIndex];
            curves.RemoveAt(longestCurveIndex);

            return baseCurve;
        }

        /// <summary>
        /// Selects and removes the curve to join next. The first candidate with an endpoint lying
        /// on the base curve within distTol wins at once. Otherwise the candidate whose endpoint is
        /// closest to either end of the base curve wins. Example: base ends at (0,0,0) and
        /// (10,0,0); candidate A starts at (12,0,0) and candidate B ends at (10.5,0,0), so B is
        /// chosen at distance 0.5.
        /// </summary>
        private static IwCurve ChoiceNext(IwCurve baseCurve, List<IwCurve> otherCurves, double distTol)
        {
            var baseCurveStart       = baseCurve.StartPoint;
            var baseCurveEnd         = baseCurve.EndPoint;
            var smallestDistance     = double.PositiveInfinity;
            var smallestDistanceIndx = -1;
            var isOnCurve            = false;

            // The two endpoints sit in a stack buffer, which C# allows only because IwVector3d is
            // an unmanaged type.
            Span<IwVector3d> points = stackalloc IwVector3d[2];

            for (var i = 0; i < otherCurves.Count; i++) {
                points[0] = otherCurves[i].StartPoint;
                points[1] = otherCurves[i].EndPoint;

                for (var j = 0; j < 2; j++) {
                    baseCurve.DropPoint(points[j], distTol, out var found, out _, out var dist);
                    if (found && dist < distTol) {
                        smallestDistanceIndx = i;
                        isOnCurve            = true;

                        // This break leaves only the endpoint loop; isOnCurve then stops the
                        // candidate loop too.
                        break;
                    }

                    var dist1 = points[j].DistanceBetween(baseCurveStart);
                    var dist2 = points[j].DistanceBetween(baseCurveEnd);

                    var distance = Math.Min(dist1, dist2);
                    // This keeps the index only when the distance is below the current smallest.
                    // Since smallestDistance starts at +infinity and is lowered, the result is the
                    // nearest candidate.
                    if (!(distance < smallestDistance)) {
                        continue;
                    }

                    smallestDistanceIndx = i;
                    smallestDistance     = distance;
                }

                if (isOnCurve) {
                    break;
                }
            }

            // The caller only calls this while the list is non-empty, so any finite distance sets
            // the index, since it beats the starting +infinity.
            var nextCurve = otherCurves[smallestDistanceIndx];
            otherCurves.RemoveAt(smallestDistanceIndx);

            return nextCurve;
        }

        /// <summary>
        /// Solves for the parameters on approxCurve nearest newStartPt and newEndPt, trims the
        /// curve between them, and then moves its end points exactly onto the two given points.
        /// Returns false, leaving the curve untrimmed, if either solve finds no solution.
        /// </summary>
        private static bool Trim(IwBSplineCurve approxCurve, in IwVector3d newStartPt, in IwVector3d newEndPt, double distTol)
        {
            // The pooled solution list is returned when borrow is disposed at the end of the
            // method.
            using var borrow = ObjectPool.CheckoutList<IwSolution>(1, out var solution);
            approxCurve.GlobalPointSolve(approxCurve.NaturalInterval, IwSolverOperationType.Minimize, newStartPt, distTol,
                                         null, null, IwSolutionRequestedType.Single, solution);
            if (solution.Count == 0) {
                return false;
            }

            var minimizingDomain = solution[0];

            var startParam = minimizingDomain.m_vStart[0];

            approxCurve.GlobalPointSolve(approxCurve.NaturalInterval, IwSolverOperationType.Minimize, newEndPt, distTol,
                                         null, null, IwSolutionRequestedType.Single, solution);
            if (solution.Count == 0) {
                return false;
            }

            minimizingDomain = solution[0];
            var endParam = minimizingDomain.m_vStart[0];

            var extent = new IwExtent1d(startParam, endParam);
            approxCurve.TrimWithoutSnappingToKnots(ref extent);

            // Moving the ends onto the neighbours' exact end points closes any gap left by the
            // solver, so the later joins meet exactly.
            approxCurve.EditEndPoint(newStartPt, true, 1e-10);
            approxCurve.EditEndPoint(newEndPt, false, 1e-10);

            return true;
        }

        /// <summary>
        /// Gives all three pieces a parameter range equal to their arc length before tangents are
        /// compared and the pieces are joined.
        /// </summary>
        private static void PrepareIntervals(IwBSplineCurve lhs, IwBSplineCurve mid, IwBSplineCurve rhs, double distTol)
        {
            PrepareInterval(lhs, distTol);
            PrepareInterval(mid, distTol);
            PrepareInterval(rhs, distTol);
        }

        /// <summary>
        /// Reparameterises to [0, arc length]; a curve of length 12.5 gets the interval [0, 12.5].
        /// </summary>
        private static void PrepareInterval(IwCurve curve, double distTol)
        {
            var length = curve.Length(curve.NaturalInterval, distTol);
            curve.EditParameterization(new IwExtent1d(0, length));
        }

        /// <summary>
        /// Joins lhs, a bridge curve and rhs into one B-spline. endLhs picks which end of lhs meets
        /// the bridge, and startRhs picks which end of rhs does. The bridge is trimmed to run
        /// between those two end points. It must be tangent-biparallel to both neighbours where
        /// they meet, or the method returns null.
        /// </summary>
        private static IwBSplineCurve JoinCurves(IwCurve lhs, bool endLhs,
                                                 IwBSplineCurve midCurve, IwCurve rhs, bool startRhs,
                                                 double distTol)
        {
            // A B-spline lhs is built into a new IwBSplineCurve; other curve types go through
            // GetNURBS.
            var lhsBSpline = lhs is IwBSplineCurve bsLhs
                                     ? new IwBSplineCurve(bsLhs)
                                     : lhs.GetNURBS(false);

            var rhsBSpline = rhs is IwBSplineCurve bsRhs
                                     ? new IwBSplineCurve(bsRhs)
                                     : rhs.GetNURBS(false);

            var ptForTrimStart = endLhs ? lhs.EndPoint : lhs.StartPoint;
            var ptForTrimEnd   = startRhs ? rhs.StartPoint : rhs.EndPoint;

            var trimSuccess = Trim(midCurve, ptForTrimStart, ptForTrimEnd, distTol);
            if (!trimSuccess) {
                return null;
            }

            PrepareIntervals(lhsBSpline, midCurve, rhsBSpline, distTol);

            // Evaluating the interval at 1 or 0 picks lhs's end or start, the end that touches the
            // bridge's start.
            lhsBSpline.Evaluate1st(lhsBSpline.NaturalInterval.Evaluate(endLhs ? 1 : 0), true,
                                   out _, out var tanLhs);
            midCurve.Evaluate1st(midCurve.NaturalInterval.Min, true,
                                 out _, out var tanMid1);

            // The tangent check uses this looser tolerance, not the 1e-05 used for the direction
            // checks in CanBeUnited.
            const double Tolerance = .1;
            var          equalTan1 = OblaVio.MathUtilities.VectorCompare.IsBiparallel(tanLhs, tanMid1, Tolerance);
            if (!equalTan1) {
                return null;
            }

            rhsBSpline.Evaluate1st(rhsBSpline.NaturalInterval.Evaluate(startRhs ? 0 : 1), true,
                                   out _, out var tanRhs);
            midCurve.Evaluate1st(midCurve.NaturalInterval.Max, true,
                                 out _, out var tanMid2);

            var equalTan2 = OblaVio.MathUtilities.VectorCompare.IsBiparallel(tanRhs, tanMid2, Tolerance);
            if (!equalTan2) {
                return null;
            }

            // Both joins use the same end index of lhsBSpline: the bridge is appended first, then
            // rhs at that end, where its parameter 0 or 1 selects the end that meets the bridge.
            lhsBSpline.JoinWith(endLhs ? 1 : 0, midCurve, 0);
            lhsBSpline.JoinWith(endLhs ? 1 : 0, rhsBSpline, startRhs ? 0 : 1);

            return lhsBSpline;
        }

        // This method of joining curves takes a sampling of the curves and interpolates a curve through the points.
        private static IwBSplineCurve JoinCurves(IwCurve lhs, bool reverseLhs, IwCurve rhs, bool reverseRhs,
                                                 double distTol)
        {
            // Samples 30% of each curve next to the joining ends. With interval [0,10], reverseLhs
            // samples lhs over [0,3] and otherwise over [7,10]. rhs is handled the other way
            // round: [7,10] when reverseRhs is set, [0,3] otherwise. lhs samples come first, so
            // the interpolated curve runs from lhs toward rhs.
            var lhsRange = reverseLhs
                                   ? new IwExtent1d(lhs.NaturalInterval.Min, lhs.NaturalInterval.Evaluate(.3))
                                   : new IwExtent1d(lhs.NaturalInterval.Evaluate(.7), lhs.NaturalInterval.Max);

            var points = OblaVio.CurveAnalysis.CurveAnalysis.SampleCurve(lhs, lhsRange, true, true, reverseLhs);

            var toList = points.ToList();

            var rhsRange = reverseRhs
                                   ? new IwExtent1d(rhs.NaturalInterval.Evaluate(.7), rhs.NaturalInterval.Max)
                                   : new IwExtent1d(rhs.NaturalInterval.Min, rhs.NaturalInterval.Evaluate(.3));
            toList.AddRange(OblaVio.CurveAnalysis.CurveAnalysis.SampleCurve(rhs, rhsRange, true, true, reverseRhs));

            IwBSplineCurve joiningCurve;
            IwBSplineCurve.CreateInterpolatingCurve(IwCurveParameterizationType.ChordLength, 3, 3,
                                                    toList, null, null, out joiningCurve);

            // The flags are negated: reverseLhs means lhs meets the bridge at its start, so endLhs
            // is false. reverseRhs means rhs meets it at its end, so startRhs is false.
            return JoinCurves(lhs, !reverseLhs, joiningCurve, rhs, !reverseRhs, distTol);
        }

        /// <summary>
        /// Picks the closest of the four endpoint pairings and bridges it by interpolation. For
        /// example, if curve1's end is 0.2 from curve2's start and every other pair is farther
        /// apart, the last branch runs. Each test is strict, so if the smallest distance is shared
        /// by two pairings none matches and null is returned.
        /// </summary>
        private static IwBSplineCurve JoinCurvesUsingInterpolation(IwCurve curve1, IwCurve curve2, double distTol)
        {
            var c1Start      = curve1.StartPoint;
            var c1End        = curve1.EndPoint;
            var c2Start      = curve2.StartPoint;
            var c2End        = curve2.EndPoint;
            var startEndDist = c1Start.DistanceBetween(c2End);
            var startStDist  = c1Start.DistanceBetween(c2Start);
            var endEndDist   = c1End.DistanceBetween(c2End);
            var endStDist    = c1End.DistanceBetween(c2Start);

            if (startEndDist < startStDist && startEndDist < endEndDist && startEndDist < endStDist) {
                // curve2 becomes lhs here, joining at its end, because its end lies nearest
                // curve1's start.
                return JoinCurves(curve2, false, curve1, false, distTol);
            }

            if (startStDist < startEndDist && startStDist < endEndDist && startStDist < endStDist) {
                return JoinCurves(curve1, true, curve2, false, distTol);
            }

            if (endEndDist < startEndDist && endEndDist < startStDist && endEndDist < endStDist) {
                return JoinCurves(curve1, false, curve2, true, distTol);
            }

            if (endStDist < startEndDist && endStDist < startStDist && endStDist < endEndDist) {
                return JoinCurves(curve1, false, curve2, false,  distTol);
            }

            return null;
        }

        private static IwCurve JoinCurvesAtTheirEnds(IwCurve curve1, IwCurve curve2, double distTol)
        {
            IwBSplineCurve curve1BSpline;
            IwBSplineCurve curve2NUBS;
            // curve2 always goes through GetNURBS, whatever its type.
            if (curve1 is IwBSplineCurve bsCurve1) {
                curve1BSpline = new IwBSplineCurve(bsCurve1);
                curve2NUBS    = curve2.GetNURBS(false);
            }
            else {
                curve1BSpline = curve1.GetNURBS(false);
                curve2NUBS    = curve2.GetNURBS(false);
            }

            PrepareInterval(curve1, distTol);
            PrepareInterval(curve2, distTol);

            // Pairings are tried in fixed order, and the first pair of endpoints equal within
            // distTol decides which ends JoinWith connects.
            if (OblaVio.MathUtilities.VectorCompare.Equal(curve1.StartPoint, curve2.StartPoint, distTol)) {
                curve1BSpline.JoinWith(0, curve2NUBS, 0);
            }
            else if (OblaVio.MathUtilities.VectorCompare.Equal(curve1.StartPoint, curve2.EndPoint, distTol)) {
                curve1BSpline.JoinWith(0, curve2NUBS, 1);
            }
            else if (OblaVio.MathUtilities.VectorCompare.Equal(curve1.EndPoint, curve2.StartPoint, distTol)) {
                curve1BSpline.JoinWith(1, curve2NUBS, 0);
            }
            else if (OblaVio.MathUtilities.VectorCompare.Equal(curve1.EndPoint, curve2.EndPoint, distTol)) {
                curve1BSpline.JoinWith(1, curve2NUBS, 1);
            }
            else {
                return null;
            }

            return curve1BSpline;
        }

        /// <summary>
        /// Chooses a join strategy from the coincidence check between the full curves. With no
        /// solutions, the curves do not touch, so an interpolated bridge is built. With solutions
        /// but no overlapping range, they meet at points and are joined end to end. With an
        /// overlapping range, the overlap is removed from curve2 and the rest is joined.
        /// </summary>
        private static IwCurve JoinCurves(IwCurve curve1, IwCurve curve2, double distTol)
        {
            using var           borrow = ObjectPool.CheckoutList<IwSolution>(1, out var solution);
            curve1.GlobalCoincidenceChecker(curve1.NaturalInterval, curve2, curve2.NaturalInterval,
                                            distTol, out _, solution);

            if (solution.Count == 0) {
                return JoinCurvesUsingInterpolation(curve1, curve2, distTol);
            }

            var index = solution.FindIndex(s => s.m_eSolutionType == IwSolutionType.RangeOfValues);
            if (index == -1) {
                return JoinCurvesAtTheirEnds(curve1, curve2, distTol);
            }

            var coincidentSolution = solution[index];
            // Index 0 of the solution vectors holds curve1 parameters and index 1 holds curve2
            // parameters.
            var curve1Domain = new IwExtent1d(coincidentSolution.m_vStart[0],
                                              coincidentSolution.m_vEnd[0]);
            var curve2Domain = new IwExtent1d(coincidentSolution.m_vStart[1],
                                              coincidentSolution.m_vEnd[1]);

            // If the overlap covers all of curve2, curve2 adds nothing, so a copy of curve1 is the
            // result. The next test handles the mirror case.
            if (OblaVio.MathUtilities.ExtentCompare.Equal(curve2Domain, curve2.NaturalInterval)) {
                return curve1.Copy();
            }

            if (OblaVio.MathUtilities.ExtentCompare.Equal(curve1Domain, curve1.NaturalInterval)) {
                return curve2.Copy();
            }

            curve2 = curve2.Copy();
            // Keeps the part of curve2 outside the overlap. For example, with curve2 on [0,10] and
            // overlap [0,4], curve2 is trimmed to [4,10]; with overlap [6,10], it is trimmed to
            // [0,6]. An overlap touching neither end leaves curve2 untrimmed.
            if (OblaVio.MathUtilities.DoubleCompare.Equal(curve2Domain.Min, curve2.NaturalInterval.Min)) {
                var extent = new IwExtent1d(curve2Domain.Max, curve2.NaturalInterval.Max);
                if (curve2 is IwBSplineCurve bsCurve2) {
                    bsCurve2.TrimWithoutSnappingToKnots(ref extent);
                }
                else {
                    curve2.Trim(ref extent);
                }
            }
            else if (OblaVio.MathUtilities.DoubleCompare.Equal(curve2Domain.Max, curve2.NaturalInterval.Max)) {
                var extent = new IwExtent1d(curve2.NaturalInterval.Min, curve2Domain.Min);
                if (curve2 is IwBSplineCurve bsCurve2) {
                    bsCurve2.TrimWithoutSnappingToKnots(ref extent);
                }
                else {
                    curve2.Trim(ref extent);
                }
            }

            // Two elliptical curves are joined by the ellipse join instead of being converted to
            // B-splines.
            if (curve1 is IwEllipse ellipse1 && curve2 is IwEllipse ellipse2) {
                return ellipse1.JoinWith(curve1.NaturalInterval, ellipse2, curve2.NaturalInterval,
                                         null, distTol);
            }

            //Hand this off to curve join
            var curve1BSpline = curve1 is IwBSplineCurve bsCurve1 ? new IwBSplineCurve(bsCurve1) : curve1.GetNURBS(false);
            var curve2NUBS    = curve2.GetNURBS(false);
            if (curve1BSpline == null || curve2NUBS == null) {
                return null;
            }

            PrepareInterval(curve1BSpline, distTol);
            PrepareInterval(curve2NUBS, distTol);

            // If the overlap starts at curve1's start, curve2 attaches there (index 0); otherwise
            // at curve1's end (index 1). rhsIndex is chosen the same way for curve2. Both tests
            // read the unconverted curves' intervals, since the B-spline forms were
            // reparameterised above.
            var lhsIndex = OblaVio.MathUtilities.DoubleCompare.Equal(curve1.NaturalInterval.Min, curve1Domain.Min)
                                   ? 0
                                   : 1;
            var rhsIndex = OblaVio.MathUtilities.DoubleCompare.Equal(curve2.NaturalInterval.Min, curve2Domain.Min)
                                   ? 0
                                   : 1;

            curve1BSpline.JoinWith(lhsIndex, curve2NUBS, rhsIndex, false);

            return curve1BSpline;
        }

        /// <summary>
        /// Returns false as soon as any surface is neither a surface of extrusion nor a B-spline
        /// surface that can be identified as one; extrSurfaces then holds only the surfaces
        /// accepted so far.
        /// </summary>
        private static bool ConvertToSurfOfExtrusion(List<IwSurface> surfaces, out List<IwSurfOfExtrusion> extrSurfaces)
        {
            extrSurfaces = new List<IwSurfOfExtrusion>();
            for (var i = 0; i < surfaces.Count; i++) {
                switch (surfaces[i]) {
                    case IwSurfOfExtrusion e:
                        extrSurfaces.Add(e);
                        break;
                    case IwBSplineSurface bSpline:
                        IwSurface nonUniformSurface;
                        // The returned flag is not used; a null nonUniformSurface alone marks a
                        // failure.
                        SurfaceIdentification.IsNurbSurfaceSurfOfExtrusion(bSpline, out nonUniformSurface);

                        if (nonUniformSurface == null) {
                            return false;
                        }

                        extrSurfaces.Add(nonUniformSurface as IwSurfOfExtrusion);
                        break;
                    default:
                        return false;
                }
            }

            return true;
        }
    }
}
