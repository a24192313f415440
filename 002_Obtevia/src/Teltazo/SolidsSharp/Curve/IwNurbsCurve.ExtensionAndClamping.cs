/*
 * Extends NURBS curves past their knot range, clamps or unclamps their ends, builds conic and
 * circle curves, converts control points between homogeneous and Euclidean form, and prints or
 * draws curves for debugging. Most builders fill pooled or local knot and control point lists
 * through a same-named overload, then pass them to a curve constructor. ClampEnds, UnClampCurve
 * and ExtractLastBezSeg change this curve's knots, control points and weights in place. The mirror
 * extension instead joins a mirrored copy onto the curve. Mirror, G2 and linear extension are
 * chosen by CreateExtendedCurve from the requested continuity.
 */
using Obtevia;
using Teltazo.SolidsSharp.Core;
using System;
using System.Collections.Generic;
using OblaVio.MathUtilities;
using System.Text;
using System.Linq;

namespace Teltazo.SolidsSharp.Curve
{
    /// <summary>
    /// A NURB (Non-Uniform Rational B-Spline) base class.
    /// </summary>
    public partial class IwNurbsCurve : IwObject
    {
        #region Statics
        /// <summary>
        /// Estimates first and second derivatives of func at each parameter in pts by finite
        /// differences with a fixed step, giving two output lists index-aligned with pts. Most
        /// points use forward differences. For f(x)=x² at 1 this gives (1.002001−1)/0.001 = 2.001
        /// and ((1.004004−1.002001)/0.001 − 2.001)/0.001 = 2.
        /// </summary>
        static void GetDerivArray(RealFuncPt func, List<double> pts, out List<double> derivs, out List<double> derivs2nd)
        {
            List<double> localPts = pts.ToList();
            derivs = new List<double>(16);
            derivs2nd = new List<double>(16);
            // The same step serves both difference levels, so the second derivative's error grows
            // with the step. Changing it shifts both outputs.
            double minstep = 1e-3; // seems to work well and give stable dervs
            for (int i = 0; i < localPts.Count; i++)
            {
                double pt = localPts[i];
                double leftVal, centerVal, rightVal;
                // The last parameter uses backward differences at p, p−h and p−2h, so no sample
                // falls past the final point. This is usually the curve's end.
                if (i == localPts.Count - 1) // end of curve last point
                {
                    func(pt - minstep, out leftVal);
                    func(pt, out centerVal);
                    func(pt - minstep - minstep, out rightVal);
                    double ptDerv1 = (centerVal - leftVal) / minstep;
                    double ptDerv2 = (leftVal - rightVal) / minstep;
                    derivs.Add(ptDerv1);
                    double ptDerv2nd = (ptDerv1 - ptDerv2) / minstep;
                    derivs2nd.Add(ptDerv2nd);
                    continue;
                }
                // normal point
                func(pt + minstep, out leftVal);
                func(pt, out centerVal);
                func(pt + minstep + minstep, out rightVal);
                // Despite its name, leftVal is the sample at p+h and rightVal the one at p+2h. The
                // second derivative is therefore (f(p+2h) − 2f(p+h) + f(p)) / h².
                double ptDerv = (leftVal - centerVal) / minstep;
                double riteDerv = (rightVal - leftVal) / minstep;
                derivs.Add(ptDerv);
                double ptDerv2ndx = (riteDerv - ptDerv) / minstep;
                derivs2nd.Add(ptDerv2ndx);
            }
        }

        #endregion

        /// <summary>
        /// Evaluates the magnitude of the first derivative at the given parameter.
        /// </summary>
        internal void AbsValDeriv(double param, out double pt)
        {
            // Evaluate fills the point at index 0 and the first derivative at index 1, so the
            // array needs two slots. The result is the tangent's length, the parametric speed at
            // param.
            IwVector3d[] pts = new IwVector3d[2];
            Evaluate(param, 1, true, pts);
            IwVector3d dpt = pts[1]; //get the 1st derivative out
            pt = IwNurbsMath.AbsVal(dpt);
        }
        /// <summary>
        /// Multiplies the Bezier-to-power-basis matrix for deg by the homogeneous control points.
        /// The result is the segment's polynomial coefficients, which can be evaluated at
        /// parameters outside the segment's own range.
        /// </summary>
        static void ExtendBezCurve(int deg, IwVector4d[] cPts,
          out IwVector4d[] powerCoeffs)
        {
            double[][] powerMat;
            IwNurbsMath.BezierToPowerMatrix(deg, out powerMat);
            powerCoeffs = IwNurbsMath.Mult4d(powerMat, cPts);
        }

        /// <summary>
        /// Parameters inside [first knot, last knot) just copy the curve. Below the first knot, the
        /// curve extends at the front. At or past the last knot, it extends at the back, with a
        /// zero extension size when the parameter equals that knot. Continuity values other than
        /// the three handled leave extended null.
        /// </summary>
        internal void CreateExtendedCurve(double parameter, IwContinuityType extensionContinuity, out IwNurbsCurve extended, bool preciseExtension)
        {
            extended = null;
            bool front = false;
            if (parameter < KnotVector[0])
            {
                front = true;
            }
            else if (parameter < KnotVector[NumberKnots - 1])
            {
                extended = new IwNurbsCurve(this);
                return;
            }
            double extensionSize;
            if (front)
            {
                extensionSize = KnotVector[0] - parameter;
            }
            else
            {
                extensionSize = parameter - KnotVector[NumberKnots - 1];
            }

            // parameterLength keeps the requested distance before the doubling, so G2Extension
            // receives both sizes. For knots [0,1] and parameter 1.3 without a precise extension,
            // extensionSize becomes 0.6 while parameterLength stays 0.3.
            double parameterLength = extensionSize;
            // To be wothwhile, it makes sense to create a layer at least twice this
            // wide.
            if (!preciseExtension)
                extensionSize = extensionSize * 2;
            // A degree-1 curve is linear, so a G1-and-G2 request for it is met by the linear
            // extension.
            if (extensionContinuity == IwContinuityType.GeometricContinuity1 ||
                (Degree == 1 && extensionContinuity == IwContinuityType.GeometricContinuity1And2))
            {
                LinearExtension(extensionSize, front, out extended);
            }
            else if (extensionContinuity == IwContinuityType.GeometricContinuity1And2)
            {
                extended = G2Extension(extensionSize, front, parameterLength);
            }
            else if (extensionContinuity == IwContinuityType.MathContinuityInfinity)
            {
                // The first mirror follows the front flag, but each later mirror in the loop
                // extends the back, until the last knot reaches parameter.
                MirrorExtension(front, out extended);
                while (extended.KnotVector[extended.NumberKnots - 1] < parameter)
                {
                    extended.MirrorExtension(false, out extended);
                }
                // This trims only for precise extensions whose last knot passes the bound built
                // from this curve's last knot plus parameter. A failed trim raises an assertion
                // and keeps the untrimmed curve.
                if (extended.KnotVector[NumberKnots - 1] > KnotVector[NumberKnots - 1] + parameter && preciseExtension)
                {
                    IwExtent1d extent = new IwExtent1d(extended.KnotVector[0],
                      KnotVector[NumberKnots - 1] + parameter);
                    if (extended.Trim(extent) != IwStatus.Success)
                        IwAssert.Fails("IwNurbsCurve.CreateExtendedCurve");
                }
            }
        }
        void ExtractLastBezSeg(out IwVector4d[] cPts) // points are converted to hom
        {
            // In a clamped knot vector, the last Degree+1 knots are the end value, so index
            // NumberKnots−Degree−2 is the start of the last span. For degree 3 and knots
            // [0,0,0,0,0.5,1,1,1,1], that knot is 0.5.
            double splitParam = KnotVector[NumberKnots - Degree - 2];
            int oldKnotMult = FindKnotMult(splitParam);
            // Raising that knot's multiplicity to Degree makes the last Degree+1 control points
            // the Bezier points of the final span. It also permanently adds knots and control
            // points to this curve. In the example, two insertions give 7 points, and points 3 to
            // 6 are taken.
            InsertKnot(splitParam, Degree - oldKnotMult);
            cPts = new IwVector4d[Degree + 1];
            int i = NumberControlPoints - Degree - 1;
            for (int j = 0; j < Degree + 1; ++j)
                cPts[j] = GetHomCtrlPt(i + j);
        }
        /// <summary>
        /// Builds a curve made of this curve joined with a mirrored copy of itself. The mirror goes
        /// before the original for a front extension and after it otherwise. The original lists
        /// stay unchanged because all work is done on pooled copies.
        /// </summary>
        internal void MirrorExtension(bool front, out IwNurbsCurve result)
        {
            using var knotsPooled = ObjectPool.CheckoutList(NumberKnots, out List<double> knots);
            knots.AddRange(KnotVector);

            using var controlHPointsPooled = ObjectPool.CheckoutList(NumberControlPoints, out List<IwVector4d> controlPointsH);
            MakeCopyOfHControlPoints(controlPointsH);

            using var cloneKnotsPooled = ObjectPool.CheckoutList(knots.Count(), out List<double> cloneKnotVector);
            cloneKnotVector.AddRange(knots);
            // The knot copy is mirrored separately, because MirrorCPts still needs the unmirrored
            // knots and points.
            IwNurbsBasis.MirrorKnots(cloneKnotVector, front);

            using var cloneCtrlPointsHPooled = ObjectPool.CheckoutList(controlPointsH.Count, out List<IwVector4d> cloneCtrlPointHs);
            MirrorCPts(knots, controlPointsH, front, cloneCtrlPointHs);

            // keepKnots and keepCtrlPoints receive the joined result, so they must hold whichever
            // half comes first along the parameter.
            var keepKnots = front ? cloneKnotVector : knots;
            var keepCtrlPoints = front ? cloneCtrlPointHs : controlPointsH;
            var ancillaryKnots = front ? knots : cloneKnotVector;
            var ancillaryCtrlPoints = front ? controlPointsH : cloneCtrlPointHs;


            JoinNextCurveNoKnotRemoval(keepKnots, keepCtrlPoints, ancillaryKnots, ancillaryCtrlPoints);
            // The degree is recovered from the joined counts as knots − points − 1.
            int newPtsCount = keepKnots.Count - keepCtrlPoints.Count - 1;
            result = new IwNurbsCurve(newPtsCount, new List<double>(keepKnots), keepCtrlPoints, false);
        }

        /// <summary>
        /// Builds a curve from crv, not from this one, whose added end spans sit on the repeated
        /// end control point. Take crv of degree 2 with knots [0,0,0,1,1,1] extended at the front.
        /// The knots become [−0.01,−0.01,−0.01,−0.005,0,1,1,1] and the points become
        /// P0,P0,P0,P1,P2. Over [−0.01,0], every active point is P0, so the curve stays at P0
        /// there.
        /// </summary>
        void ExtendLinearCoincidentPointsCurve(IwNurbsCurve crv, bool front, out IwNurbsCurve result)
        {
            result = null;
            List<IwVector3d> localCtrlPts = new List<IwVector3d>(crv.m_controlPoints);

            using var localWtsPooled = ObjectPool.CheckoutList(crv.NumberControlPoints, out List<double> localWts);

            using var knotValPooled = ObjectPool.CheckoutList(crv.NumberKnots, out List<double> knotValues);

            using var sizePooled = ObjectPool.CheckoutList(crv.NumberKnots, out List<int> multiplicity);

            bool rational = crv.IsRational();

            if (rational)
                localWts.AddRange(crv.m_weights);
            crv.GetKnots(knotValues, multiplicity);

            // Make front & back unit multiplicity
            multiplicity[0] = 1;
            // The end knots drop to multiplicity 1 here, and full end multiplicity is restored
            // only after the new parameters are added. This is what lets the added knots lie
            // outside the old ends.
            multiplicity[multiplicity.Count - 1] = 1;

            using var knotVectorPooled = ObjectPool.CheckoutList(crv.NumberKnots, out List<double> knotVector);

            for (int i = 0; i < knotValues.Count; ++i)
            {
                int mult = multiplicity[i];
                double knotValue = knotValues[i];
                for (int j = 0; j < mult; ++j)
                {
                    knotVector.Add(knotValue);
                }
            }

            int deg = crv.Degree;
            // Degree extra points are added, so each end gains Degree new spans of control points.
            int offset = deg;
            bool changed = false;
            if (front)
            {
                IwVector3d ctrlPt = localCtrlPts[0];
                // Weights are repeated in step with the points, so the point and weight lists stay
                // the same length.
                localCtrlPts.InsertRange(0, Enumerable.Repeat(ctrlPt, offset));
                if (rational)
                {
                    //Inserting Segment at the Beginning
                    double wt = localWts[0];
                    // The end weight is repeated for each added point, so the result keeps its
                    // weights.
                    localWts.InsertRange(0, Enumerable.Repeat(wt, offset));
                    changed = true;
                }
            }
            else // back
            {
                IwVector3d ctrlPt = localCtrlPts[localCtrlPts.Count - 1];
                for (int i = 0; i < offset; ++i)
                    localCtrlPts.Add(ctrlPt);
                if (rational)
                {
                    double wt = localWts[localWts.Count - 1];
                    for (int i = 0; i < offset; ++i)
                        localWts.Add(wt);
                    changed = true;
                }
            }

            List<double> localParams = new List<double>(knotVector.Count + offset);

            IwExtent1d ctrvIntVal = crv.NaturalInterval;
            // The added stretch is 1% of the natural interval, split into Degree equal knot steps.
            // An interval of length 1 with degree 2 gives knots 0.005 apart.
            double extensionSize = ctrvIntVal.Length / 100.0;
            double offsetDomain = extensionSize / offset;
            if (front)
            {
                double tempMinParam = ctrvIntVal.Min - extensionSize;
                for (int i = 0; i < offset; ++i)
                {
                    double ithOffset = tempMinParam + i * offsetDomain;
                    localParams.Add(ithOffset);
                }
                localParams.AddRange(knotVector);
            }
            else
            {
                var start = ctrvIntVal.Max;

                // At the back, the new knots start one step after Max, which keeps them distinct
                // from Max. The front loop starts at Min−size instead and stops one step before
                // Min.
                for (int i = 1; i <= offset; ++i)
                {
                    var ithLength = start + i * offsetDomain;
                    localParams.Add(ithLength);

                }
                knotVector.AddRange(localParams);
                localParams.Clear();
                localParams.AddRange(knotVector);
            }

            List<double> localKnotVector = localParams;
            double startParam = localKnotVector[0];
            double endParam = localKnotVector[localKnotVector.Count - 1];
            // Degree extra copies of each end value clamp the new knot vector. The knot count then
            // equals points + degree + 1.
            localKnotVector.InsertRange(0, Enumerable.Repeat(startParam, deg));
            for (int i = 0; i < deg; ++i)
                localKnotVector.Add(endParam);
            // Non-rational input gets an empty weight list, and changed is true only for rational
            // curves.
            List<double> localWeights = changed ? localWts.ToList() : new List<double>();
            result = new IwNurbsCurve(deg, localKnotVector, localCtrlPts, localWeights);
        }
        /// <summary>
        /// The overload fills homogeneous arc points and knots, and the result is always built as
        /// degree 2.
        /// </summary>
        private static void MakeNurbsCircle(IwVector3d origin, IwVector3d xAxis, IwVector3d yAxis, double radius, double startAngle, double endAngle, out IwNurbsCurve circleSegment, int? optArcNum = null)
        {
            List<double> localKnotVector = new List<double>();
            using var bondedPooled = ObjectPool.CheckoutList(64, out List<IwVector4d> circlePts);

            MakeNurbsCircle(origin, xAxis, yAxis, radius, startAngle, endAngle, circlePts, localKnotVector, optArcNum);
            circleSegment = new IwNurbsCurve(2, localKnotVector, circlePts, true);
        }

        /// <summary>
        /// Builds a non-rational single-span degree-5 Bezier approximating a unit-circle arc. Its
        /// ends are (±sin θ, cos θ), and its six points are mirror images across the y axis. The
        /// knots 0×6 then 1×6 make it one Bezier span.
        /// </summary>
        static void ApproxNonRatCircleQuintic(double theta, out IwNurbsCurve circleSegment)
        {
            double c, s, a;
            // The general formula divides by cos θ, which is zero at θ = π/2. That case gets fixed
            // values, and its ends become (1,0) and (−1,0).
            if (Math.Abs(theta - (Math.PI / 2.0)) < 1.0e-10)
            {
                c = 0.0;
                s = 1.0;
                a = 0.64;
            }
            else
            {
                c = Math.Cos(theta);
                s = Math.Sin(theta);
                a = (s - Math.Sqrt((1.0 - c) * (1.0 - 0.28 * c))) / c;
            }

            double bettweenPtsY = (1.0 - 1.25 * a * a) * s - (2.0 * a * c);
            double bettweenPtsX = -1.25 * a * a * c + 2.0 * a * s;

            // The two middle points use bettweenPtsY as x and bettweenPtsX + c as y, with opposite
            // x signs.
            var ctrlPointsList = ArrayListUtils.CreateListWithSize(6, new IwVector3d());
            ctrlPointsList[0] = new IwVector3d(s, c, 0.0);
            ctrlPointsList[1] = new IwVector3d(s - a * c, c + a * s, 0.0);
            ctrlPointsList[2] = new IwVector3d(bettweenPtsY, bettweenPtsX + c, 0.0);
            ctrlPointsList[3] = new IwVector3d(-bettweenPtsY, bettweenPtsX + c, 0.0);
            ctrlPointsList[4] = new IwVector3d(-s + a * c, c + a * s, 0.0);
            ctrlPointsList[5] = new IwVector3d(-s, c, 0.0);

            List<double> knotsList = new List<double>(12) { 0, 0, 0, 0, 0, 0, 1, 1, 1, 1, 1, 1 };

            circleSegment = new IwNurbsCurve(5, knotsList, ctrlPointsList, null);
        }

        /// <summary>
        /// Fits a degree-2 rational curve from two end points with their tangents and one more
        /// point on the curve, through the filling overload.
        /// </summary>
        internal static void MakeOpenConic(IwVector3d pointStart, IwVector3d tangentStart,
          IwVector3d pointEnd, IwVector3d tangentEnd, IwVector3d pointCurve, out IwNurbsCurve result)
        {
            List<double> knotVector = new List<double>(16);
            using var resultPooled = ObjectPool.CheckoutList(16, out List<IwVector4d> vector4Ds);
            MakeOpenConic(pointStart, tangentStart, pointEnd, tangentEnd, pointCurve, knotVector, vector4Ds);
            result = new IwNurbsCurve(2, knotVector, vector4Ds, true);
        }
        internal static void CreateCircleSegment(IwAxis2Placement referenceFrame, double radius, double startAngleDeg, double endAngleDeg,
          IwNurbCircleParam parameterization, out IwNurbsCurve circle, int? optArcNum = null)
        {
            List<double> knots = new List<double>(12);
            using var ctrlPooled = ObjectPool.CheckoutList(9, out List<IwVector4d> controlPoints);
            CreateCircleSegment(referenceFrame, radius, startAngleDeg, endAngleDeg, parameterization, controlPoints, knots, optArcNum);
            // The degree is derived from the counts the overload produces. For example, 12 knots
            // and 9 points give 12 − 9 − 1 = 2.
            circle = new IwNurbsCurve(knots.Count - controlPoints.Count-1, knots, controlPoints, true);
        }
        internal static void CreateEllipseSegment(IwAxis2Placement referenceFrame, double radiusAtXAxis, double radiusAtYAxis, double startAngleDeg,
          double endAngleDeg, IwNurbCircleParam parameterization, out IwNurbsCurve ellipse)
        {
            List<double> localKnotVector = new List<double>(16);
            using var boundryPooled = ObjectPool.CheckoutList(16, out List<IwVector4d> localControlPoints);
            CreateEllipseSegment(referenceFrame, radiusAtXAxis, radiusAtYAxis, startAngleDeg, endAngleDeg, parameterization, out int degree, localKnotVector, localControlPoints);
            ellipse = new IwNurbsCurve(degree, localKnotVector, localControlPoints, true);
        }
        /// <summary>
        /// Multiplies x, y and z by w. ToEuclidianForm divides by w, undoing it. Points with w
        /// close to 1 are skipped, since scaling by w would barely change them.
        /// </summary>
        internal static void ToHomogeneousForm(List<IwVector4d> controlPoints)
        {
            for (int i = 0; i < controlPoints.Count; ++i)
            {
                IwVector4d ctrlPt = controlPoints[i];
                if (!IwMath.AreSame(ctrlPt.w, 1.0))
                {
                    ctrlPt.x *= ctrlPt.w;
                    ctrlPt.y *= ctrlPt.w;
                    ctrlPt.z *= ctrlPt.w;
                    controlPoints[i] = ctrlPt;
                }
            }
        }
        /// <summary>
        /// Inverse of ToHomogeneousForm. It divides x, y and z by w and skips w close to 1.
        /// </summary>
        internal static void ToEuclidianForm(List<IwVector4d> controlPoints)
        {
            for (int i = 0; i < controlPoints.Count; ++i)
            {
                IwVector4d ctrlPt = controlPoints[i];
                if (!IwMath.AreSame(ctrlPt.w, 1.0))
                {
                    ctrlPt.x /= ctrlPt.w;
                    ctrlPt.y /= ctrlPt.w;
                    ctrlPt.z /= ctrlPt.w;
                    controlPoints[i] = ctrlPt;
                }
            }
        }

        /// <summary>
        /// Places knots by averaging consecutive parameters, with nthDerivStart and nthDerivEnd
        /// adding knots for end derivative conditions. For example, params [0,1,2,3], degree 3 and
        /// one derivative at each end give [0,0,0,0,1,2,3,3,3,3]. That is 6 control points, the
        /// parameter count plus both derivative counts.
        /// </summary>
        private static void CircleApproxKnots(List<double> parameters, int degree, int nthDerivStart, int nthDerivEnd, out List<double> knots)
        {
            int paramsCount = parameters.Count;
            // The list holds internalKnots+degree+2 values. The first and last degree+1 entries
            // are the end parameters.
            int internalKnots = paramsCount + nthDerivStart + nthDerivEnd - 1;
            knots = ArrayListUtils.CreateListWithSize(internalKnots + degree + 2, 0.0);
            for (int i = 0; i <= degree; i++)
            {
                knots[i] = parameters[0];
                knots[internalKnots + i + 1] = parameters[paramsCount - 1];
            }

            // Each interior knot is the mean of up to degree parameters, clamped to the list ends.
            // In the example, i=0 averages params 0..2 to 1, and i=1 averages params 1..3 to 2.
            int startIndex = 1 - nthDerivStart;
            int endIndex = paramsCount - degree + nthDerivEnd - 1;
            int step = degree;
            for (int i = startIndex; i <= endIndex; i++)
            {
                int revPks = Math.Max(0, i);
                int remainingPks = Math.Min(paramsCount - 1, i + degree - 1);
                step++;
                double knotValue = 0.0;
                for (int j = revPks; j <= remainingPks; j++)
                    knotValue += parameters[j];
                knots[step] = knotValue / (remainingPks - revPks + 1);
            }
        }
        /// <summary>
        /// point is C′·C, and ptder is its parameter derivative, C″·C + C′·C′. A root of point is
        /// where the tangent is perpendicular to the position vector, a distance extremum from the
        /// origin. This pair fits a Newton step.
        /// </summary>
        void GetPointDerivDot(double param, out double point, out double ptder)
        {
            Span<IwVector3d> pts = stackalloc IwVector3d[3];
            Evaluate(param, 2, true, pts);

            point = pts[1].Dot(pts[0]);

            ptder = pts[2].Dot(pts[0]) + pts[1].Dot(pts[1]);
        }
        /// <summary>
        /// The angle is in radians. The frame sits at the origin with its x axis at the angle and
        /// its y axis 90° further. Only a copy is transformed.
        /// </summary>
        IwNurbsCurve Rotate(double changeAngle)
        {
            IwAxis2Placement axis2Placement = new IwAxis2Placement(new IwVector3d(0, 0, 0), new IwVector3d(Math.Cos(changeAngle), Math.Sin(changeAngle), 0), new IwVector3d(Math.Cos(changeAngle + (Math.PI / 2)), Math.Sin(changeAngle + (Math.PI / 2)), 0));
            IwNurbsCurve curveCopy = new IwNurbsCurve(this);
            curveCopy.Transform(axis2Placement);
            return curveCopy;
        }
        internal IwExtent1d NaturalInterval { get { return m_basis.Interval; } }

        //
        // FUNCTION: IwNurbsCurve::ClampEnds
        // DESCRIPTION: Removes knots and control points at multiple knots at around start and end 
        // 		param of the curve.
        internal void ClampEnds()
        {
            double startParam = NaturalInterval.Min;
            double endParam = NaturalInterval.Max;
            var knots = m_basis.KnotVector;

            // For each end, the parameter is inserted until its multiplicity is Degree+1, which
            // makes the curve clamped there. Ends already at full multiplicity add nothing. If
            // both ends are full, the method returns before touching IsPeriodic.
            Span<double> parameters = stackalloc double[2] { startParam,endParam };
            using var multiKnotsPooled = ObjectPool.CheckoutList(2 * Degree, out List<double>multipleKnots);            
            foreach (var t in parameters)
            {
                for (int j = FindKnotMult(t), i = 0; i < m_basis.Degree + 1 - j; ++i)
                    multipleKnots.Add(t);
            }
            if (multipleKnots.Count == 0)
                return;
            InsertKnots(multipleKnots);
            // The knots before the first knot equal to the start parameter, and those after the
            // last equal to the end, are surplus. For degree 2 with knots [0..6] and interval
            // [2,4], insertion gives [0,1,2,2,2,3,4,4,4,5,6], and two knots fall away at each end.
            int removeCountStart = 0;
            for (int i = 0; i < knots.Count; ++i)
            {
                if (DoubleCompare.Equal(knots[i], startParam, 1e-10))
                    break;
                ++removeCountStart;
            }
            int removeCountEnd = 0;
            for (int i = 1; i <= knots.Count; ++i)
            {
                if (DoubleCompare.Equal(knots[knots.Count - i],
                  endParam, 1e-10))
                    break;
                ++removeCountEnd;
            }
            // The end is cut before the start, so the index Count−removeCountEnd is still valid.
            // The same counts come off the control points, which keeps knots − points − 1 equal to
            // the degree. In the example, 7 knots and 4 points remain.
            m_basis.m_knots.RemoveRange(knots.Count - removeCountEnd, removeCountEnd);
            m_basis.m_knots.RemoveRange(0, removeCountStart);
            // The count is read once, before any removal, and reused for the weights, which run
            // parallel to the control points.
            int count = NumberControlPoints;
            m_controlPoints.RemoveRange(count - removeCountEnd, removeCountEnd);
            m_controlPoints.RemoveRange(0, removeCountStart);
            // Adjust m_weights array if it is non-zero in length
            if (m_weights != null && m_weights.Count > 0)
            {
                m_weights.RemoveRange(count - removeCountEnd, removeCountEnd);
                m_weights.RemoveRange(0, removeCountStart);
            }
            m_basis.IsPeriodic = false;
        }

        //
        // FUNCTION: IwNurbsCurve::UnClampCurve
        // DESCRIPTION: This functions undo a ClampEnds but from either ends only.

        internal IwStatus UnClampCurve(bool bOnLeft)
        {
            // Works on copies of the points, weights and knots, runs UnClampCurveData on one side,
            // then writes the values back by index. A failure returns an error before anything is
            // written back, so the curve stays unchanged. The write-back needs the data routine to
            // keep each list's length.
            int numPts = NumberControlPoints - 1;
            bool rational = IsRational();

            using var localControlPointsPooled = ObjectPool.CheckoutList(numPts + 1, out List<IwVector3d> localCtrlPts);
            using var localWeightPooled = ObjectPool.CheckoutList(numPts + 1, out List<double> localWts);
            ArrayListUtils.SetSize(localCtrlPts, numPts + 1);


            if (rational)
                ArrayListUtils.SetSize(localWts, numPts + 1);
            for (int i = 0; i < numPts + 1; ++i)
            {
                localCtrlPts[i] = m_controlPoints[i];
                if (rational)
                    localWts[i] = m_weights[i];
            }
            int numKnts = NumberKnots;
            using var localKnotPooled = ObjectPool.CheckoutList(numKnts, out List<double> localKnots);

            ArrayListUtils.SetSize(localKnots, numKnts);
            for (int i = 0; i < numKnts; ++i)
                localKnots[i] = KnotVector[i];

            {
                int endDegree = Degree;
                // For a non-rational curve, localWts stays empty when passed.
                if (UnClampCurveData(bOnLeft, endDegree, localCtrlPts, localKnots, localWts) != IwStatus.Success)
                    return IwStatus.Error;
            }
            for (int i = 0; i < localKnots.Count; ++i)
                KnotVector[i] = localKnots[i];
            for (int i = 0; i < localCtrlPts.Count; ++i)
                m_controlPoints[i] = localCtrlPts[i];
            if (rational)
                for (int i = 0; i < localWts.Count; ++i)
                    m_weights[i] = localWts[i];

            return IwStatus.Success;
        }

        /// <summary>
        /// Returns true at the first pair of neighbouring Euclidean control points closer than
        /// tolerance, giving the index of the first point in that pair. The index stays 0 when no
        /// pair qualifies or there are fewer than two points.
        /// </summary>
        internal bool TestDegenerate(double tolerance, out int firstBadControlPointIndex)
        {
            firstBadControlPointIndex = 0;
            for (int i = 1; i < NumberControlPoints; i++)
            {
                IwVector3d pt1 = GetEuclidianCtrlPt(i - 1);
                IwVector3d pt2 = GetEuclidianCtrlPt(i);
                if (pt1.DistanceBetween(pt2) < tolerance)
                {
                    firstBadControlPointIndex = i - 1;
                    return true;
                }
            }

            return false;
        }

        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendFormat("IwNurbs Deg={0}, NumKnots={1}, NumPoly={2}\n", m_basis.Degree, NumberKnots, NumberControlPoints);
            // Both ends are printed only when there are at least two knots and two control points.
            // Otherwise the curve is reported as not initialized.
            if (NumberKnots > 1 && NumberControlPoints > 1)
            {
                stringBuilder.AppendFormat("Knots={0},{1}; Polygon {2},{3}\n",
                    KnotVector[0], KnotVector[NumberKnots - 1],
                    m_controlPoints[0], m_controlPoints[NumberControlPoints - 1]);
            }
            else
            {
                stringBuilder.Append(" Not initialized IwNurbsCurve\n");
            }

            return stringBuilder.ToString();
        }

        public override string ToStringDetailed(int mode)
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendFormat("IwNurbs Deg={0}, NumKnots={1}, NumPoly={2}", m_basis.Degree, NumberKnots, NumberControlPoints);
            builder.AppendLine();
            builder.AppendFormat("   index - Knots  -            Multiplicities");
            builder.AppendLine();
            m_basis.OutputKnot(builder);
            builder.AppendFormat("Control Points");
            builder.AppendLine();
            for (int i = 0; i < NumberControlPoints; i++)
            {
                builder.AppendFormat("[{0}] - ({1:F15},{2:F15}", i, m_controlPoints[i].x, m_controlPoints[i].y);
                builder.AppendFormat(",{0:F15}", m_controlPoints[i].z);
                // The weight column appears only for curves with weights, and values print with 15
                // decimals.
                if (Weights.Count > 0)
                {
                    builder.AppendFormat(",{0:F15}", Weights[i]);
                }

                builder.AppendLine();
            }
            return builder.ToString();
        }
        /// <summary>
        /// Draws the control polygon with a dot at each segment start. The loop never reaches the
        /// last point as a start, so it is drawn after the loop.
        /// </summary>
        internal void DrawPolygon()
        {
            for (int i = 1; i < NumberControlPoints; i++)
            {
                IwVector3d startPoint = GetEuclidianCtrlPt(i - 1);
                IwVector3d endPoint = GetEuclidianCtrlPt(i);
                IwVector3d startVector = new IwVector3d(startPoint.x, startPoint.y, startPoint.z);
                IwVector3d endVector = new IwVector3d(endPoint.x, endPoint.y, endPoint.z);
                Gfx.DrawLine(startVector, endVector);
                Gfx.DrawPoint(startVector);
            }
            GetEuclidianCtrlPt(NumberControlPoints-1).Draw();
        }

        internal void Draw()
        {
            IwExtent3d? extents = CalculateBoundingBox();
            if (extents == null)
                return;
            // The chord tolerance for tessellation is one ten-thousandth of the bounding box
            // diagonal. A diagonal of 50 gives 0.005. A curve without a bounding box draws
            // nothing.
            double chordLen = extents.Value.DiagonalVector.Length() / 10000;

            List<IwVector3d> outPts = new List<IwVector3d>();
            Tesselate2(chordLen, 1, null, outPts);
            Gfx.DrawPolyLine(outPts);
        }


        /// <summary>
        /// Draw magnified local area, recomputes tesselation for high accuracy.
        /// </summary>
        internal void DrawZoom()
        {
            IwExtent3d? extents = CalculateBoundingBox();
            if (extents == null)
                return;

            // Centring the high-precision view on the bounding sphere first is the only difference
            // from Draw.
            extents.Value.ComputeSphereBound(out IwVector3d center, out double range);
            Gfx.HighPrecisionCenter(true, center, range);

            double chordLen = extents.Value.DiagonalVector.Length() / 10000;

            List<IwVector3d> outPts = new List<IwVector3d>();
            Tesselate2(chordLen, 1, null, outPts);
            Gfx.DrawPolyLine(outPts);
        }

        /// <summary>
        /// Marks each distinct knot's curve point in a colour by multiplicity: green for 1, blue
        /// for 2, cyan for 3 and red for 4.
        /// </summary>
        internal void DrawWithKnots()
        {
            Draw();
            List<double> dKnots = new List<double>();
            List<int> mults = new List<int>();
            GetKnots(dKnots, mults); // get knot vector from curve
            for (int i = 0; i < dKnots.Count; i++)
            {
                this.EvaluatePoint(dKnots[i], out IwVector3d pt);
                // Multiplicities above 4 match no case and keep the current colour.
                switch (mults[i])
                {
                    case 1:
                        Gfx.Green();
                        break;
                    case 2:
                        Gfx.Blue();
                        break;
                    case 3:
                        Gfx.Cyan();
                        break;
                    case 4:
                        Gfx.Red();
                        break;
                }
                pt.Draw();
            }
        }
    }
}
