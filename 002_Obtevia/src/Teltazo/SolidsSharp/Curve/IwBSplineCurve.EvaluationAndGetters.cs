/*
 * Provides the operations and queries of a B-spline curve that wraps a NURBS curve: building line
 * segments, mirror images, plane projections, offsets and re-parameterized joined copies; raising
 * and lowering degree; editing knots, end points and parameter ranges; evaluating points,
 * derivatives and basis values; and reading knots, control points and weights. Nearly every member
 * passes its work to the wrapped curve, reached through m_nurbsCurve or NurbsCurve. Edits that
 * change the wrapped curve run inside an EditScoper on this curve, held until the method returns.
 * Edits that change knots also reset m_eKnotType to UnspecifiedKnots. Several builders
 * re-parameterize their result to this curve's natural interval, so a parameter value means the
 * same place on the source and on the result.
 */
#region-------------- OPERATIONS
using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Obtevia;
using Obtevia.Utils;

namespace Teltazo.SolidsSharp.Curve
{
    public partial class IwBSplineCurve : IwCurve
    {
        /// <summary>
        /// Builds a straight segment in 2D or 3D. If the two ends are closer than the minimum
        /// distance, a single-point curve is returned instead of a zero-length line.
        /// </summary>
        public static IwBSplineCurve CreateLineSegment(byte dimensionOfResult, in IwVector3d startPoint, in IwVector3d endPoint)
        {
            IwAssert.RangeCheck(2, dimensionOfResult, IwConstants.IW_SP_3D);
            if (startPoint.DistanceBetweenSquared(in endPoint) < IwConstants.IW_SP_MIN_DISTANCE_SQUARED)
            {
                return CreatePointCurve(in startPoint, 1);
            }
            // The pooled two-element list is passed to the NURBS line builder and goes back to the
            // pool when the method returns. The result is marked as polyline form so later form
            // checks can treat it as a line.
            using var _ = ObjectPool.CheckoutList<double>(2, out var dpCtrlPoints);
            IwNurbsCurve.CreateLineSegment(startPoint, endPoint, out IwNurbsCurve pCurve, dpCtrlPoints);
            return new IwBSplineCurve(pCurve, dimensionOfResult) { m_eBSplineCurveForm = IwBSplineCurveForm.PolylineForm };
        }
        /// <summary>
        /// Mirrors the wrapped curve across the plane, then maps the mirror onto this curve's
        /// parameter range so that matching parameters give mirrored points.
        /// </summary>
        public override IwCurve CreateMirrorCurve(in IwAxis2Placement mirrorPlane)
        {
            NurbsCurve.MirrorCurve(in mirrorPlane, out IwNurbsCurve pNurbsCurve);
            var curve = new IwBSplineCurve(IwConstants.IW_SP_3D, pNurbsCurve);
            curve.EditParameterization(NaturalInterval);
            return curve;
        }
        public override void CreatePlaneProjection(IwProjectionType eProjectionType,
            IwVector3d rProjectionPlanePoint, IwVector3d rProjectionPlaneNormal, IwVector3d rProjDirOrCenterOfProj,
            out IwCurve rpProjectedCurve)
        {
            // The out parameter is set before validation so it has a value on every path out of
            // the method.
            rpProjectedCurve = null;
            IwAssert.NotZeroVector(rProjectionPlaneNormal);
            if (IwMath.IsZero(rProjectionPlaneNormal.LengthSquared()))
                IwAssert.Fails();

            // A parallel direction lying in the plane has a zero dot product with the normal and
            // cannot reach the plane, so it is rejected. A perspective center lying on the plane
            // is rejected too, because its distance to its own projection is then zero. Any other
            // projection type fails.
            if (eProjectionType == IwProjectionType.Parallel)
            {
                if (IwMath.IsZero(rProjectionPlaneNormal.Dot(in rProjDirOrCenterOfProj)))
                    IwAssert.Fails();
            }
            else if (eProjectionType == IwProjectionType.Perspective)
            {
                if (IwMath.IsZero(rProjDirOrCenterOfProj.ProjectPointToPlane(rProjectionPlanePoint, rProjectionPlaneNormal).DistanceBetween(in rProjDirOrCenterOfProj)))
                    IwAssert.Fails();
            }
            else
            {
                IwAssert.Fails();
            }
            NurbsCurve.CreatePlaneProjection(eProjectionType, rProjectionPlanePoint, rProjectionPlaneNormal, rProjDirOrCenterOfProj, out IwNurbsCurve pProjectedNurbsCurve);
            rpProjectedCurve = new IwBSplineCurve(IwConstants.IW_SP_3D, pProjectedNurbsCurve);
        }
        //---------------------------------------------------- Operations
        public void CreateSimpleOffset(
            double d3DApproximationTol,
            IwVector3d crOffsetPlaneNormal,
            double dOffsetDistance,
            out IwCurve rpCurve) //+CRT
        {
            if (IwMath.IsZero(dOffsetDistance))
            {
                IwCurve pCopiedCurve;
                Copy(out pCopiedCurve);
                rpCurve = (IwBSplineCurve)pCopiedCurve;
                return;
            }
            rpCurve = null;
            IwAssert.NotZeroVector(crOffsetPlaneNormal);
            List<IwContinuityType> dpC2ContinuityInteriors = new();
            CalculateContinuities(out IwContinuityType eSmallestContinuity, dpC2ContinuityInteriors);
            // An offset needs the curve to be at least curvature continuous everywhere. A lower
            // smallest continuity is rejected.
            if (eSmallestContinuity < IwContinuityType.PositionTangentCurvature)
                IwAssert.Fails();
            // The arc test checks 11 samples at one hundredth of the approximation tolerance, so
            // only curves that are arcs to well within tolerance take the exact-circle path.
            IwAxis2Placement rArc = new IwAxis2Placement(false);
            if (IsApproxArc(11, d3DApproximationTol / 100.0, ref rArc, out double dRadius, out double dStartAngle, out double dEndAngle))
            {
                IwVector3d rZAxis = rArc.ZAxis;
                rZAxis.AngleBetweenInRadians(in crOffsetPlaneNormal, out double dSwingAngle);
                // The arc shortcut is taken only when the arc axis is parallel or anti-parallel to
                // the offset normal within 1e-5 radians, that is, when the arc lies in the offset
                // plane. Whether the radius grows or shrinks depends on which way the axis points
                // relative to the normal.
                if (dSwingAngle < 1e-5 || dSwingAngle > Math.PI - 1e-5)
                {
                    if (rZAxis.Dot(in crOffsetPlaneNormal) > 0)
                    {
                        dRadius += dOffsetDistance;
                    }
                    else
                    {
                        dRadius -= dOffsetDistance;
                    }
                    // An offset past the center turns the arc inside out. For example, radius 5
                    // with an offset of 7 against the axis gives -2. The radius becomes 2, and the
                    // Y and Z axes are negated so the arc keeps its position and sweep on the far
                    // side of the center.
                    if (dRadius < 0) //+CRT
                    {
                        dRadius *= -1.0;
                        var rXAxis = new IwVector3d();
                        var rYAxis = new IwVector3d();
                        var rLocZAxis = new IwVector3d();
                        rArc.GetCanonical(out rXAxis, out rYAxis, out rLocZAxis);
                        rYAxis = -rYAxis;
                        rLocZAxis = -rLocZAxis;
                        rArc.SetCanonical(in rXAxis, in rYAxis, in rLocZAxis);
                    }
                    // A radius below tolerance leaves only the center point, so a degenerate curve
                    // at the arc origin is returned in place of a circle.
                    if (dRadius < d3DApproximationTol) //Y00 Degenerate circle
                    {
                        {
                            CreateDegenerateCurve(IwConstants.IW_SP_3D, rArc.Origin, out IwBSplineCurve rpDegenerateCurve);
                            rpCurve = rpDegenerateCurve;
                            IwAssert.NotNull(rpCurve);//+CRT
                            return;
                        }

                    }
                    // The new circle gets this curve's natural interval so its parameters line up
                    // with the source.
                    rpCurve = CreateCircleSegment(IwConstants.IW_SP_3D, in rArc, dRadius, dStartAngle, dEndAngle, IwNurbCircleParam.IW_NC_ARC_IS_REQUIRED, null);
                    IwAssert.NotNull(rpCurve);//+CRT
                    IwExtent1d srcInterval = NaturalInterval;
                    rpCurve.EditParameterization(srcInterval);
                    return;
                }
            }
            IwVector3d rSegmentBase = new IwVector3d();
            IwVector3d rSegmentVec = new IwVector3d();
            // For a line, the offset is exact at both ends, so evaluating the offset curve there
            // and joining the two points gives the full result.
            if (IsApproxLine(11, d3DApproximationTol / 100.0, out rSegmentBase, out rSegmentVec))
            {
                IwExtent1d rLineInterval = NaturalInterval;
                IwOffsetCurve pOc = new(IwConstants.IW_SP_3D, this, rLineInterval, crOffsetPlaneNormal, dOffsetDistance);
                IwVector3d startPoint = new();
                IwVector3d endPoint = new();
                pOc.EvaluatePoint(rLineInterval.Min, out startPoint);
                pOc.EvaluatePoint(rLineInterval.Max, out endPoint);
                rpCurve = IwCurve.CreateLineSegment(IwConstants.IW_SP_3D, true, startPoint, endPoint);
                IwAssert.NotNull(rpCurve);//+CRT
                IwExtent1d srcInterval = NaturalInterval;
                rpCurve.EditParameterization(srcInterval);
                return;
            }
            IwExtent1d rExtent1d = NaturalInterval;
            // General case: the exact offset curve is approximated by Hermite fitting within the
            // tolerance, starting from the interval ends as the only initial parameter values. The
            // fitting error reported back is not used here.
            IwOffsetCurve pOffsetCurve = new(IwConstants.IW_SP_3D, this, rExtent1d, crOffsetPlaneNormal, dOffsetDistance);
            List<double> approxOrder = new List<double>();
            approxOrder.Add(rExtent1d.Min);
            approxOrder.Add(rExtent1d.Max);
            pOffsetCurve.ApproximateCurve(IwApproxAlgorithmType.Hermite, approxOrder, d3DApproximationTol, out double dMaxError, out IwBSplineCurve rNewCurve, false);
            rpCurve = rNewCurve;
        }
        /// <summary>
        /// Returns true only when the curve is degenerate and has more than two control points. A
        /// degenerate two-point curve gives false and goes through normal processing.
        /// </summary>
        static bool my_IsCurveMulCtrlPntsDegenerate(IwBSplineCurve pSC)
        {
            bool bStatus = false;
            bool bIsDegerate;

            bIsDegerate = pSC.IsDegenerate();
            int lCtrlPts = pSC.NurbsCurvePointer.NumberControlPoints; // forcing at least two control points for degenerate assert
            if (bIsDegerate && lCtrlPts > 2)//if number of control points are two as in a line then we fall through and do to want set the fixed flags
            {
                bStatus = true;
            }
            return bStatus;
        }
        /// <summary>
        /// Builds one curve whose pieces are remapped from old parameter values to new ones. Each
        /// pair of neighbouring old values marks a piece of this curve, and the matching pair of
        /// new values becomes that piece's parameter range. The pieces are then joined and
        /// validated. Both lists must have the same length.
        /// </summary>
        public void CreateSyncronizeCurve(List<double> crNewIntervals,
            List<double> crOldIntervals,
            double dKnotSnapTolerance,
            int lNumReapproxControlPoints,
            int lDerivativePreservation,
            out IwBSplineCurve rpSyncronizedCurve)
        {
            rpSyncronizedCurve = null;
            // A degenerate curve with many control points is returned as a plain copy, with no
            // re-parameterization.
            if (my_IsCurveMulCtrlPntsDegenerate(this))
            {
                rpSyncronizedCurve = new IwBSplineCurve(this);
                return;
            }
            if (crNewIntervals.Count != crOldIntervals.Count)
                IwAssert.Fails(); //size mismatch

            List<IwBSplineCurve> curveList = new List<IwBSplineCurve>(16);
            List<double> curOldIntervals = new List<double>(32);
            curOldIntervals.AddRange(crOldIntervals);//deep copy. Just in case we move our break point
            List<double> curveKnots = new List<double>(32);
            GetKnots(curveKnots);// we want the intervals to lay on the knots of the original curve
            IwValidityCheckType eValidityCheck;
            // Each old value within the snap tolerance of a knot is moved onto that knot, using
            // the first knot found in knot order. Pieces then start and end on knots, which the
            // joining step relies on to connect them.
            for (int i3 = 0; i3 < curOldIntervals.Count; i3++)
            {
                for (int j = 0; j < curveKnots.Count; j++)
                {
                    if (Math.Abs(curveKnots[j] - curOldIntervals[i3]) < dKnotSnapTolerance)
                    {
                        //we will double up on the offset point. The code below will merge these together
                        // this is necessary to prevent wacky interval construction
                        curOldIntervals[i3] = curveKnots[j];
                        break;
                    }
                }
            }
            for (int j = 1; j < crNewIntervals.Count; j++)
            {
                // The interval is built from both ends whatever their order. A descending pair
                // still gives a valid interval, and the reverse flag records the flip.
                IwExtent1d iv = new IwExtent1d(curOldIntervals[j - 1], curOldIntervals[j - 1], false);
                iv = iv.GetWithAddedValue(curOldIntervals[j]);
                // may have to flip curve to match new new and old interval
                bool reverseCurve = false;
                if (curOldIntervals[j] < curOldIntervals[j - 1])
                {
                    reverseCurve = true;
                }
                // Pieces shorter than the minimum distance are skipped. The new-interval pair for
                // that index is skipped with them, so neighbouring pieces must meet through shared
                // knots.
                if (iv.Length < IwConstants.IW_SP_MIN_DISTANCE)// We are counting on the knots to connect our curve fragments in final assembly 
                                                               // This tolerance is before the interval gets pushed onto the knot. Once we do this length will grow!!
                    continue;
                IwBSplineCurve sourceCurve = new IwBSplineCurve(this);
                sourceCurve.Trim(ref iv);
                if (reverseCurve)
                    sourceCurve.ReverseParameterization(iv, ref iv);
                // force a REASONABLE number of control points on the output
                // when we trim, we only change the portion of the curve we are using.
                // The trimmed curve will still have the number of control points that the original 
                // curve has.
                if (lNumReapproxControlPoints > 3)
                {
                    int lNumReapproxCntlPoints;
                    if (lNumReapproxControlPoints < 20)
                    {
                        lNumReapproxCntlPoints = lNumReapproxControlPoints * 100;
                    }
                    else if (lNumReapproxControlPoints < 100)
                    {
                        lNumReapproxCntlPoints = lNumReapproxControlPoints * 20;
                    }
                    else
                    {
                        lNumReapproxCntlPoints = lNumReapproxControlPoints * 10;
                    }
                    sourceCurve.CurveReconstruction(IwCurveReconstructionType.ApproximatePoints, lDerivativePreservation, false, lNumReapproxCntlPoints,
                                                        0.0, 0.0, 0.0, IwConstants.IW_SP_DEFAULT_DEGREE, lNumReapproxControlPoints, IwCurveParameterizationType.Uniform, out IwBSplineCurve rpNewCurve);
                    if (rpNewCurve != null) sourceCurve = rpNewCurve;

                } // endif too many ctrl pnts
                IwExtent1d newInterval = new IwExtent1d(crNewIntervals[j - 1], crNewIntervals[j], false);
                sourceCurve.EditParameterization(newInterval);
                curveList.Add(sourceCurve);
            }
            // The joined result must pass every validity check. Otherwise the assertion fails.
            rpSyncronizedCurve = CreateByJoining(curveList);
            if (!rpSyncronizedCurve.PassesValidityCheck(IwValidityCheckType.CheckAll, out eValidityCheck))
            {
                IwAssert.Fails();
            }
        }

        /// <summary>
        /// Approximates an offset of the base curve steered by a guide curve, using Hermite
        /// fitting. The base curve's knots are the starting parameter values, so the fit begins
        /// with at least the base curve's own breaks.
        /// </summary>
        public static void CreateRefinedHermiteOffsetCurve(IwBSplineCurve baseCurve,
            IwBSplineCurve offsetGuide,
            double offsetDistance,
            double distanceTol,
            double angleTolDeg,
            out IwBSplineCurve offset)
        {
            offset = null;
            IwOffsetCurveWithGuide iw = new IwOffsetCurveWithGuide(
                IwConstants.IW_SP_3D, baseCurve, baseCurve.NaturalInterval, offsetGuide, offsetDistance);
            List<double> array = new List<double>();
            baseCurve.GetKnots(array);
            iw.ApproximateCurve(IwApproxAlgorithmType.Hermite, array, distanceTol, out double maxError, out offset, false);
        }

        /// <summary>
        /// Gets the extra knot values from the knot-dampening utility, using the distinct knots and
        /// the allowed spacing factor. It inserts them only if there are any. Knot insertion leaves
        /// the curve's shape alone and only changes its knot layout, so the knot type is reset.
        /// </summary>
        public void DampenKnotSpacing(double dMaximumDeltaFactor, int lMultiplicityOfNewKnots = 1)
        {
            m_eKnotType = IwKnotType.UnspecifiedKnots;
            List<double> dpAddedKnots = new();
            List<double> dpAllKnots = new();
            GetKnots(dpAllKnots);

            IwGeometryUtilities.DampenKnots(dMaximumDeltaFactor, lMultiplicityOfNewKnots, dpAllKnots, dpAddedKnots);

            if (dpAddedKnots.Count > 0)
                InsertKnots(dpAddedKnots);
        }
        /// <summary>
        /// A lower target degree fails and an equal one does nothing. Otherwise the wrapped curve
        /// is raised by the difference, so going from 3 to 5 raises it by 2.
        /// </summary>
        public void DegreeElevate(int lNewDegree)
        {
            if (lNewDegree < Degree)
                IwAssert.Fails();

            if (lNewDegree == Degree)
                return;

            m_eKnotType = IwKnotType.UnspecifiedKnots;
            using var _ = new EditScoper(this);
            NurbsCurve.DegreeElevate(lNewDegree - Degree);
        }

        /// <summary>
        /// A single reduction step by the wrapped curve, limited by the maximum control point
        /// movement. The large default puts almost no limit on it.
        /// </summary>
        public void DegreeReduction(double maximumMovementAllowed = 1e20)
        {
            using var _ = new EditScoper(this);
            NurbsCurve.DegreeReduce(maximumMovementAllowed);
        }


        /// <summary>
        /// Samples lSampleNum + 1 points at equal parameter steps across each curve's own natural
        /// interval, and returns the sum of the distances between matching points. Curves with
        /// different parameter ranges are compared by relative position. For example, 20 samples on
        /// [0,1] and [0,2] pair 0.5 with 1.0.
        /// </summary>
        static double ErrorBetNurbsCurves(IwNurbsCurve nCrv1, IwNurbsCurve nCrv2, int lSampleNum)
        {
            double dSampleError = 0;
            IwExtent1d arrNurbsExt1 = nCrv1.NaturalInterval;
            IwExtent1d arrNurbsExt2 = nCrv2.NaturalInterval;

            double dPara1 = arrNurbsExt1.Min;
            double dPara2 = arrNurbsExt2.Min;
            double dStep1 = arrNurbsExt1.Length / lSampleNum;
            double dStep2 = arrNurbsExt2.Length / lSampleNum;

            IwVector3d rPnt1;
            IwVector3d rPnt2;
            for (int lCount = 0; lCount <= lSampleNum; ++lCount)
            {
                double dCurrPara1 = dPara1 + dStep1 * lCount;
                double dCurrPara2 = dPara2 + dStep2 * lCount;
                nCrv1.EvaluatePoint(dCurrPara1, out rPnt1);
                nCrv2.EvaluatePoint(dCurrPara2, out rPnt2);
                double dDistance = rPnt1.DistanceBetween(rPnt2);

                dSampleError += dDistance;
            }

            return dSampleError;
        }

        public void DegreeReduction(double dTolerance, bool bMaxReduce)
        {
            // The wrapped curve is left alone during the trials. Work happens on copies, and only
            // the last accepted copy is installed at the end.
            var oriCrv = NurbsCurve;
            var tempCrv = new IwNurbsCurve(oriCrv);
            var oldCrv = new IwNurbsCurve(tempCrv);

            int lReducedAmount = 0;
            // Reduction repeats while each step lowers the degree and the summed 20-step deviation
            // from the original stays within tolerance. The last accepted copy is kept, because
            // tempCrv already holds the failed step when the loop exits.
            while (true)
            {
                int lPrevDegree = tempCrv.Degree;
                tempCrv.DegreeReduce(dTolerance);
                // A step that fails to lower the degree ends the loop, because the wrapped reducer
                // could go no further.
                if (tempCrv.Degree >= lPrevDegree)
                    break;
                double dError = ErrorBetNurbsCurves(oriCrv, tempCrv, 20);

                if (dError > dTolerance)
                    break;
                ++lReducedAmount;
                oldCrv = new(tempCrv);
            }

            // If no step was accepted, the curve is left as it is and no edit scope is opened.
            if (lReducedAmount == 0)
                return;

            using var _ = new EditScoper(this);
            SetNurbCurvePointer(oldCrv, false);
        }

        /// <summary>
        /// Moves the start or end point of the wrapped curve. A missing weight defaults to 1.0.
        /// Returns true on every path.
        /// </summary>
        public override bool EditEndPoint(
    IwVector3d newEndPoint,
    bool editStartPoint,
    double? optWeight,
    double tol = IwConstants.IW_SP_MIN_DISTANCE)
        {
            using var _ = new EditScoper(this);
            NurbsCurve.EditEndPoint(newEndPoint, editStartPoint, optWeight.GetValueOrDefault(1.0));
            return true;
        }

        /// <summary>
        /// Passes a null weight, so the moved end gets weight 1.0.
        /// </summary>
        public override bool EditEndPoint(
            IwVector3d newEndPoint,
            bool editStartPoint,
            double tol = IwConstants.IW_SP_MIN_DISTANCE)
        {
            return EditEndPoint(newEndPoint, editStartPoint, null, tol);
        }

        //--------------- EditParameterization
        public override void EditParameterization(
            IwExtent1d crNewParameterization)
        {
            // If both ends already match within AreSame, no edit is made, so no edit scope is
            // opened.
            IwExtent1d srcInterval = NaturalInterval;
            if (IwMath.AreSame(srcInterval.Min, crNewParameterization.Min)
                &&
                IwMath.AreSame(srcInterval.Max, crNewParameterization.Max)
               )
            {
                return;
            }

            using var _ = new EditScoper(this);
            NurbsCurve.EditParameterization(crNewParameterization);
        }
        public override void Evaluate1st(
            double dParameter,
            bool bFromLeft,
            out IwVector3d point,
            out IwVector3d firstDerivative)
        {
            // Slot 0 receives the point and slot 1 the first derivative, as filled by the wrapped
            // curve's evaluator for one derivative.
            Span<IwVector3d> pointAndDerivative = stackalloc IwVector3d[2];
            m_nurbsCurve.Evaluate(dParameter, 1, bFromLeft, pointAndDerivative);
            point = pointAndDerivative[0];
            firstDerivative = pointAndDerivative[1];
        }

        /// <summary>
        /// Returns the values and derivatives of the basis functions that are nonzero at the
        /// parameter, along with the first control point they weight and how many there are. The
        /// stack buffer holds numDerivatives + 1 rows of degree + 1 values, so 2 derivatives at
        /// degree 3 need 12 doubles.
        /// </summary>
        public void EvaluateDeBoor(double parameter, int numDerivatives, bool bFromLeft,
            out int startPoint, out int count,
            out List<double> deBoorDeriv0, out List<double> deBoorDeriv1, out List<double> deBoorDeriv2)

        {
            deBoorDeriv0 = new();
            deBoorDeriv1 = new();
            deBoorDeriv2 = new();
            int derivativeIndex = (numDerivatives + 1) * (m_nurbsCurve.Degree + 1);
            Span<double> pdRawDeBoorDerivatives = stackalloc double[derivativeIndex];
            Span2d<double> rawDeBoorDerivatives = new(pdRawDeBoorDerivatives, numDerivatives + 1, m_nurbsCurve.Degree + 1);
            m_nurbsCurve.ComputeBasisDerivatives(parameter, bFromLeft, numDerivatives, rawDeBoorDerivatives, out int lSpan);

            int lDegree = m_nurbsCurve.Degree;
            // The span index minus the degree gives the first control point under the span. It is
            // clamped to the valid control point range.
            startPoint = lSpan - lDegree;
            count = lDegree + 1;

            int lNumIdCoeffsToSkip = 0;
            // Near the start, a negative first index is moved to 0 and the entries before it are
            // skipped. For example, at degree 3 with span 2, startPoint is -1, one entry is
            // skipped, and count becomes 3. The lists then receive a 0, raw entry 1 and raw entry
            // 2.
            if (startPoint < 0)
            {
                lNumIdCoeffsToSkip = -startPoint;
                count += startPoint;
                startPoint = 0;
            }

            if (startPoint + count > m_nurbsCurve.NumberControlPoints)
            {
                count = m_nurbsCurve.NumberControlPoints - startPoint;
            }

            // Skipped entries add zeros to all three lists. Real entries fill a derivative list
            // only when that many derivatives were asked for, so the first and second derivative
            // lists hold only the zero entries when fewer derivatives are requested.
            for (int j = 0; j <= lDegree; j++)
            {
                if (j < lNumIdCoeffsToSkip)
                {
                    deBoorDeriv0.Add(0);
                    deBoorDeriv1.Add(0);
                    deBoorDeriv2.Add(0);
                    continue;
                }

                if (j < count)
                {
                    deBoorDeriv0.Add(rawDeBoorDerivatives[0, j]);
                    if (numDerivatives >= 1)
                        deBoorDeriv1.Add(rawDeBoorDerivatives[1, j]);
                    if (numDerivatives >= 2)
                        deBoorDeriv2.Add(rawDeBoorDerivatives[2, j]);
                }
            }
        }

        /// <summary>
        /// Same as Evaluate, except that when no wrapped curve exists it does nothing and leaves
        /// the array untouched.
        /// </summary>
        public void Evaluate_New(
          double dParameter,
          int lNumDerivatives,
          bool bFromLeft,
          IwVector3d[] aPointAndDerivatives) //]CRT was [out]
        {
            if (m_nurbsCurve != null)
                m_nurbsCurve.Evaluate(dParameter, lNumDerivatives, bFromLeft, aPointAndDerivatives);
        }

        public override void Evaluate(
            double dParameter,
            int lNumDerivatives,
            bool bFromLeft,
            Span<IwVector3d> aPointAndDerivatives) //]CRT was [out]
        {
            m_nurbsCurve.Evaluate(dParameter, lNumDerivatives, bFromLeft, aPointAndDerivatives);
        }

        /// <summary>
        /// With no wrapped curve, the assertion fires and a default point is returned. An empty
        /// weight list marks a non-rational curve, which uses the direct 3D point computation.
        /// Weighted curves use the rational evaluator.
        /// </summary>
        public override void EvaluatePoint(double dParameter, out IwVector3d rPoint)
        {
            if (m_nurbsCurve == null)
            {
                IwAssert.Fails("null nurbs curve");
                rPoint = default;
                return;
            }

            if (m_nurbsCurve.Weights.Count == 0)
            {
                m_nurbsCurve.ComputePoint3d(dParameter, out rPoint);
            }
            else
            {
                m_nurbsCurve.EvaluatePoint(dParameter, out rPoint);
            }
        }

        /// <summary>
        /// Repairs the knot vector within the tolerance, so the stored knot type no longer
        /// describes it and is reset.
        /// </summary>
        public void FixupKnotVector(double dTolerance)
        {
            m_eKnotType = IwKnotType.UnspecifiedKnots;
            NurbsCurve.FixUpKnotVector(dTolerance);
        }
        /// <summary>
        /// No approximation is made here. The exact first derivative is returned.
        /// </summary>
        public override void Evaluate1stApprox(double dParameter,
                                                         bool bFromLeft,
                                                         out IwVector3d point,
                                                         out IwVector3d firstDerivative)
        {
            Evaluate1st(dParameter, bFromLeft, out point, out firstDerivative);
        }
        /// <summary>
        /// Gathers everything needed to rebuild the curve: dimension, degree, form, knot type,
        /// knots with multiplicities, control points and weights. The weight list stays empty for a
        /// non-rational curve.
        /// </summary>
        public void GetCanonical(
        out byte rlDimension,
        out int rlDegree,
        List<IwVector3d> rControlPointsList,
        out IwBSplineCurveForm reBSplineCurveForm,
        List<int> rKnotMultiplicities,
        List<double> rKnots,
        out IwKnotType reKnotType,
        List<double> rWeights)
        {
            rlDimension = Dimension;
            reBSplineCurveForm = m_eBSplineCurveForm;
            reKnotType = m_eKnotType;
            rlDegree = NurbsCurve.Degree;
            GetKnots(rKnots, rKnotMultiplicities);
            GetControlPolygon(rControlPointsList, rWeights);
        }
        public override int Degree //--------------
        {
            get
            {
                // With no wrapped curve, the assertion fires and the default degree is reported.
                if (m_nurbsCurve != null)
                {
                    return m_nurbsCurve.Degree;
                }
                IwAssert.Fails();
                return IwConstants.IW_SP_DEFAULT_DEGREE;
            }
        }
        public override void GetEnds(out IwVector3d rStartPoint, out IwVector3d rEndPoint)
        {
            m_nurbsCurve.GetEnds(out rStartPoint, out rEndPoint);
        }
        public override void GetEndsWithWeights(out IwVector3d rStartPoint, out IwVector3d rEndPoint,
                                                      out double pdStartW, out double pdEndW)
        {
            // Periodic curves only trigger a message. The ends are still read from the wrapped
            // curve.
            if (m_nurbsCurve.IsPeriodic)
            {
                IwAssert.Message("This method doesn't work with periodic curves");
            }
            m_nurbsCurve.GetEndsWithWeights(out rStartPoint, out rEndPoint, out pdStartW, out pdEndW);
        }
        public override void GetKnots(List<double> rKnots)
        {
            if (m_nurbsCurve != null)
            {
                m_nurbsCurve.GetKnots(rKnots);
            }
            else
            {
                IwAssert.Fails();
            }
        }

        public void GetFullKnotVector(List<double> rKnots)
        {
            if (m_nurbsCurve != null)
            {
                m_nurbsCurve.GetFullKnots(rKnots);
            }
            else
            {
                IwAssert.Fails();
            }
        }

        public override void GetKnots(List<double> rKnots, List<int> pKnotMultiplicities)
        {
            if (m_nurbsCurve != null)
            {
                m_nurbsCurve.GetKnots(rKnots, pKnotMultiplicities);
            }
            else
            {
                IwAssert.Fails();
            }
        }
        public override int NumberNaturalKnots
        {
            get
            {
                return NurbsCurve.NumberKnots;
            }
        }
        public virtual int NumberControlPoints
        {
            get
            {
                return NurbsCurve.NumberControlPoints;
            }
        }
        /// <summary>
        /// Copies the knot-vector entries from lStartIndex to lEndIndex, both included, into
        /// adKnots starting at position 0. Entries are written by index, so adKnots must already
        /// hold at least lEndIndex - lStartIndex + 1 items. For example, indices 2 to 5 need 4.
        /// </summary>
        public void GetKnotsExpert(int lStartIndex, int lEndIndex, List<double> adKnots)
        {
            IwAssert.IsTrue(lEndIndex < m_nurbsCurve.NumberKnots);
            IwAssert.IsTrue(lStartIndex <= lEndIndex);
            for (int i = lStartIndex; i <= lEndIndex; i++)
            {
                adKnots[i - lStartIndex] = m_nurbsCurve.KnotVector[i];
            }
        }
        public override IwExtent1d GetKnotSpanInterval(double parameter, bool fromLeft)
        {
            // Returns the parameter interval of the knot span that holds the parameter. The side
            // flag picks the span when the parameter sits on a knot.
            NurbsCurve.FindSpanAndInterval(parameter, out IwExtent1d knotSpanInterval, fromLeft);
            return knotSpanInterval;
        }
        /// <summary>
        /// Reads a single control point through the range reader with stride 0. The buffer starts
        /// as (0,0,0,1), so any value the chosen form does not write reads as z = 0 or weight 1.
        /// The NonRational form, for example, writes no weight, so 1.0 is returned.
        /// </summary>
        public void GetControlPoint(IwControlPointFormType eCtrlPointForm,
            int lIndex,
            ref IwVector3d rControlPoint,
            out double rdWeight)
        {
            rdWeight = 0.0;
            Span<double> dControlPoint = stackalloc double[4] { 0.0, 0.0, 0.0, 1.0 };
            GetControlPointsExpert(eCtrlPointForm, lIndex, lIndex, 0, dControlPoint);
            rControlPoint.Set(dControlPoint[0], dControlPoint[1], dControlPoint[2]);
            rdWeight = dControlPoint[3];
        }
        /// <summary>
        /// Writes control points lStartIndex to lEndIndex into adControlPoints, moving
        /// lCtrlPointStride values for each point. The stride must cover the values written for
        /// each point: 2 or 3 coordinates, plus 1 weight in the rational forms. Each pass reads the
        /// weighted homogeneous point, meaning coordinates already multiplied by the weight.
        /// </summary>
        public void GetControlPointsExpert(IwControlPointFormType eCtrlPointForm,
            int lStartIndex,
            int lEndIndex,
            int lCtrlPointStride,
            Span<double> adControlPoints)
        {
            if (lStartIndex > lEndIndex)
                IwAssert.Fails();
            if (lEndIndex >= m_nurbsCurve.NumberControlPoints)
                IwAssert.Fails();

            bool bIsRat = IsRational;

            int dim = Dimension;
            int lSs = 0;

            for (int z = lStartIndex; z <= lEndIndex; z++)
            {
                IwVector4d control = m_nurbsCurve.GetHomCtrlPt(z);
                double dX = control.x;
                double dY = control.y;
                double dZ = control.z;
                double dW = control.w;

                // NonRational gives plain coordinates: homogeneous coordinates are divided by the
                // weight when the curve is rational, and no weight is written.
                if (eCtrlPointForm == IwControlPointFormType.NonRational)
                {
                    if (bIsRat)
                    {
                        adControlPoints[lSs] = dX / dW;
                        adControlPoints[lSs + 1] = dY / dW;
                        if (dim > IwConstants.IW_SP_2D)
                        {
                            adControlPoints[lSs + 2] = dZ / dW;
                        }
                    }
                    else
                    {
                        adControlPoints[lSs] = dX;
                        adControlPoints[lSs + 1] = dY;
                        if (dim > IwConstants.IW_SP_2D)
                        {
                            adControlPoints[lSs + 2] = dZ;
                        }
                    }
                }
                // HomogeneousRational copies the weighted coordinates and the weight unchanged.
                // For a 2D curve, the weight takes the slot after y.
                if (eCtrlPointForm == IwControlPointFormType.HomogeneousRational)
                {
                    adControlPoints[lSs] = dX;
                    adControlPoints[lSs + 1] = dY;
                    if (dim > IwConstants.IW_SP_2D)
                    {
                        adControlPoints[lSs + 2] = dZ;
                        adControlPoints[lSs + 3] = dW;
                    }
                    else
                    {
                        adControlPoints[lSs + 2] = dW;
                    }
                }
                // EuclidianRational divides the coordinates by the weight and then writes the
                // weight, which is treated as 1 for a non-rational curve. For example, homogeneous
                // (2,4,6,2) gives (1,2,3,2).
                if (eCtrlPointForm == IwControlPointFormType.EuclidianRational)
                {
                    if (!bIsRat)
                    {
                        dW = 1.0;
                    }
                    adControlPoints[lSs] = dX / dW;
                    adControlPoints[lSs + 1] = dY / dW;
                    if (dim > IwConstants.IW_SP_2D)
                    {
                        adControlPoints[lSs + 2] = dZ / dW;
                        adControlPoints[lSs + 3] = dW;
                    }
                    else
                    {
                        adControlPoints[lSs + 2] = dW;
                    }
                }
                lSs += lCtrlPointStride;
            } /* endloop for nCtrlPoints */
        }
        /// <summary>
        /// The interval reported for STEP exchange is the natural interval itself.
        /// </summary>
        public override IwExtent1d STEPInterval
        {
            get
            {
                return NaturalInterval;
            }
        }
        public override IwExtent1d NaturalInterval
        {
            get
            {
                return NurbsCurve.NaturalInterval;
            }
        }
        /// <summary>
        /// Counts the knot values returned by GetKnots(List), the list without multiplicities.
        /// </summary>
        public int GetNumberOfUniqueKnots()
        {
            List<double> uniqueKnots = new List<double>();
            GetKnots(uniqueKnots);
            return uniqueKnots.Count;
        }
        /// <summary>
        /// Builds the wrapped NURBS curve first if it does not exist yet, then returns this object,
        /// which is already the B-spline form.
        /// </summary>
        public override IwBSplineCurve GetNURBS(bool bAnalytic)
        {
            if (m_nurbsCurve == null)
            {
                MakeNurbCurve();
            }
            return this;
        }
        /// <summary>
        /// Returns the Euclidean control points that affect the given interval. The interval must
        /// lie inside the natural interval within the minimum distance.
        /// </summary>
        public override void GetPolygon(IwExtent1d crInterval, List<IwVector3d> rEuclidianPolygon)
        {
            rEuclidianPolygon.Clear();
            IwExtent1d tmpInterval = NaturalInterval;
            if ((m_nurbsCurve.NumberControlPoints > 0) && (!crInterval.IsContainedBy(in tmpInterval, IwConstants.IW_SP_MIN_DISTANCE)))
                IwAssert.Fails();

            int startIndex;
            int count;
            // The whole control polygon is returned only when the interval matches the natural
            // interval exactly, or when there are no control points. Any other interval takes the
            // span-based path.
            if ((tmpInterval.Min == crInterval.Min && tmpInterval.Max == crInterval.Max)
                || (m_nurbsCurve.NumberControlPoints == 0))
            {
                startIndex = 0;
                count = m_nurbsCurve.NumberControlPoints;
            }
            else
            {
                int spanStart = m_nurbsCurve.FindSpan(crInterval.Min, true);
                int spanEnd = m_nurbsCurve.FindSpan(crInterval.Max, false);

                // compute the control points that influence the interval
                startIndex = spanStart - m_nurbsCurve.Degree;
                // The control points run from degree below the start span up to the end span. For
                // example, at degree 3 with spans 4 and 6, startIndex is 1 and count is 6, giving
                // control points 1 to 6.
                count = (spanEnd + 1) - startIndex;
            }
            rEuclidianPolygon.Clear();//+CRT
            for (int i = startIndex; i < (count + startIndex); i++)
            {
                IwVector3d euc = m_nurbsCurve.GetEuclidianCtrlPt(i);
                rEuclidianPolygon.Add(euc);
            }
        }

        public void GetControlPolygon(List<IwVector3d> rControlPointsList)
        {
            // The pooled weight list is filled and discarded. It goes back to the pool when the
            // method returns, leaving only the points to the caller.
            using var _ = ObjectPool.CheckoutList<double>(NumberControlPoints, out var weights);
            GetControlPolygon(rControlPointsList, weights);
        }
        public void GetControlPolygon(List<IwVector3d> rControlPointsList, List<double> rWeights)
        {
            // Both lists are cleared first, so earlier contents are never mixed in. A non-rational
            // curve leaves the weight list empty, while a rational one gets one weight for each
            // control point, in the same order as the points.
            rControlPointsList.Clear();
            rWeights.Clear();

            int numCPs = m_nurbsCurve.NumberControlPoints;
            ArrayListUtils.SetSize(rControlPointsList, numCPs);

            for (int cpIdx = 0; cpIdx < numCPs; ++cpIdx)
                rControlPointsList[cpIdx] = m_nurbsCurve.GetEuclidianCtrlPt(cpIdx);

            if (m_nurbsCurve.IsRational())
            {
                ArrayListUtils.SetSize(rWeights, numCPs);
                for (int cpIdx = 0; cpIdx < numCPs; ++cpIdx)
                    rWeights[cpIdx] = m_nurbsCurve.Weights[cpIdx];
            }
        }
    }
}
#endregion //OPERATIONS
