/*
 * Trims, cleans, subdivides, refits and serializes B-spline curves, mostly by reading or replacing
 * the wrapped NURBS data. Methods that change that data (TrimImpl, RemoveDuplicateControlPoints)
 * do it inside an EditScoper on this curve. Refitting runs as a loop: ReInterpolateCurve builds
 * test parameters with GetTestKnots, interpolates a new curve through samples of the old one, and
 * scores it with my_CrvAccuracyCheck. Spans that fail are split with InsertSortedDoubleArray, and
 * the loop runs again, for at most five passes. For serialization, ReadFields either reads the
 * NURBS reference or keeps only an interval, which OnInitFields later turns into a rebuilt NURBS
 * curve.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Curve
{
    /// <summary>
    ///     C# class to represent the B-Spline/NURB subclass of IwCurve objects.
    /// </summary>
    public partial class IwBSplineCurve : IwCurve
    {
        #region Public Methods

        /// <summary>
        /// Trims the curve to crTrimInterval and writes the interval actually used back through the
        /// ref. Ends that lie just outside the natural domain are pulled onto it. With snapToKnots,
        /// the ends can also move onto nearby knots before the NURBS curve is trimmed.
        /// </summary>
        private void TrimImpl(ref IwExtent1d crTrimInterval, bool snapToKnots)
        {
            // The knot type is reset before the early return, so even a call that trims nothing
            // leaves the knot type marked as unspecified.
            m_eKnotType = IwKnotType.UnspecifiedKnots;

            var NurbsDomain = NaturalInterval;

            // If the trim interval covers the whole domain, there is nothing to cut away.
            if (NurbsDomain.IsContainedBy(crTrimInterval)) {
                return; // nothing to do
            }

            var dTrimStart = crTrimInterval.Min;
            // The tolerance scales with the size of the parameter. A start of 0 gets 0.0001, and a
            // start of 10 gets 0.0001 × 11 = 0.0011.
            var dStartTol = 0.0001
                          * (1.0 + Math.Abs(dTrimStart));

            var dTrimEnd = crTrimInterval.Max;
            var dEndTol = 0.0001
                        * (1.0 + Math.Abs(dTrimEnd));

            if (!NurbsDomain.ContainsValue(dTrimStart)) {
                // Only a start lying outside the domain and within tolerance of the domain minimum
                // is clamped. Any other out-of-domain start goes to the assertion.
                if (Math.Abs(NurbsDomain.Min - dTrimStart) < dStartTol) {
                    dTrimStart = NurbsDomain.ClampValue(dTrimStart);
                } else {
                    IwAssert.Fails();
                }
            }

            if (!NurbsDomain.ContainsValue(dTrimEnd)) {
                // The end is treated the same way as the start, but against the domain maximum and
                // with its own tolerance.
                if (Math.Abs(NurbsDomain.Max - dTrimEnd) < dEndTol) {
                    dTrimEnd = NurbsDomain.ClampValue(dTrimEnd);
                } else {
                    IwAssert.Fails();
                }
            }
            if (snapToKnots) {
                // Snapping reuses the same relative tolerances, so each end moves only onto a knot
                // lying within its own tolerance.
                SnapToKnots(dTrimStart, dStartTol, out dTrimStart);
                SnapToKnots(dTrimEnd, dEndTol, out dTrimEnd);
            }

            // The combined tolerances set the smallest interval allowed. For example, start 0.5
            // and end 0.50005 give tolerances of about 0.00015 each, and the 0.00005 gap is
            // smaller than their 0.0003 sum, so the code falls back.
            if (Math.Abs(dTrimStart - dTrimEnd) < dStartTol + dEndTol) {
                // too small!  Reset things, and take the whole dog danged curve
                dTrimStart = crTrimInterval.Min;
                dTrimEnd = crTrimInterval.Max;
                // The fallback uses the caller's unclamped bounds, so it stops only if even those
                // are less than 1e-10 apart.
                if (dTrimEnd - dTrimStart < 1e-10) {
                    IwAssert.Fails();
                    return;
                }
            }

            // The caller's interval is replaced here, so after the call it holds the clamped or
            // snapped bounds that were passed to the NURBS trim.
            crTrimInterval = new IwExtent1d(dTrimStart, dTrimEnd);

            using (var scoper = new EditScoper(this)) {
                if (NurbsCurve.Trim(crTrimInterval) != IwStatus.Success) {
                    IwAssert.Fails("IwBSplineCurve.Trim");
                }
                // m_bNurbIsBorrowed is cleared whatever status Trim returned.
                m_bNurbIsBorrowed = false;
            }
        }

        /// <summary>
        /// Removes control points that coincide, within 1e-8, with the first point at the start or
        /// the last point at the end, then reduces the knot multiplicities by the same counts. The
        /// trimmed data is written back with SetCanonical.
        /// </summary>
        public void RemoveDuplicateControlPoints(bool bRemoveEndDuplicatesOnly)
        {
            AssertValid();

            var ControlPoints = new List<IwVector3d>();
            var Multiplicities = new List<int>();
            var Knots = new List<double>();
            var Weights = new List<double>();
            GetCanonical(out var numCptCoords, out var lDegree, ControlPoints,
                         out var curveForm, Multiplicities, Knots,
                         out var eKnotType, Weights);

            var lNumCpd = ControlPoints.Count;
            var distanceTolerance = 1e-08;
            // Curves with two or fewer control points, or exactly degree + 1 of them, are left as
            // they are.
            if (lNumCpd <= 2 || lNumCpd == (lDegree + 1) /* clamped Bezier */)
                return;

            var numStartDupePoints = 0;
            // Counts how many of the points after index 0 repeat point 0 in an unbroken run. For
            // A, A, A, B, C the count is 2.
            while (numStartDupePoints < lNumCpd - 1
                && ControlPoints[0].DistanceBetween(
                        ControlPoints[numStartDupePoints + 1]) < distanceTolerance) {
                ++numStartDupePoints;
            }

            var numEndDupePoints = 0;
            // The end scan compares the last point with the points before it. Its bound stops at
            // index numStartDupePoints, the start group's surviving point, so the two scans never
            // count the same point twice.
            while (numEndDupePoints <= lNumCpd - 2 - numStartDupePoints
                && ControlPoints[lNumCpd - 1].DistanceBetween(
                        ControlPoints[lNumCpd - 2 - numEndDupePoints])
                 < distanceTolerance) {
                ++numEndDupePoints;
            }

            if (numStartDupePoints == 0 && numEndDupePoints == 0)
                return;

            using (var scoper = new EditScoper(this)) {
                // Keeps indices numStartDupePoints through lNumCpd - 1 - numEndDupePoints, one
                // copy from each duplicate group. For A, A, A, B, C, C, start = 2 and end = 1, so
                // Range(2, 3) keeps A, B, C.
                var remainingIndices =
                    Enumerable.Range(
                        numStartDupePoints,
                        lNumCpd - numStartDupePoints - numEndDupePoints);

                var newCps = new List<IwVector3d>(
                    lNumCpd - numStartDupePoints - numEndDupePoints);
                var newWts = new List<double>(
                    lNumCpd - numStartDupePoints - numEndDupePoints);
                foreach (var index in remainingIndices) {
                    newCps.Add(ControlPoints[index]);
                }
                List<double> rNewWeights = null;
                // Weights exist only for rational curves. For non-rational curves, null is passed
                // on so SetCanonical gets no weights.
                if (Weights.Count > 0) {
                    foreach (var index in remainingIndices) {
                        newWts.Add(Weights[index]);
                    }
                    rNewWeights = newWts;
                }

                // fix up the knots and multiplicities
                if (Multiplicities.Count > 2) {
                    if (numEndDupePoints > 0) {
                        // Walks the interior knot values backwards from the second-to-last. A
                        // value is removed outright when its multiplicity fits in the remaining
                        // count; otherwise its multiplicity is reduced and the walk stops. With
                        // multiplicities [4, 1, 1, 4] and one end duplicate, the knot at index 2
                        // is removed. The first and last values are never touched here.
                        for (var i = Knots.Count - 2; i > 0; --i)
                            if (Multiplicities[i] <= numEndDupePoints) {
                                numEndDupePoints -= Multiplicities[i];
                                Multiplicities.RemoveAt(i);
                                Knots.RemoveAt(i);
                            } else {
                                Multiplicities[i] -= numEndDupePoints;
                                break;
                            }
                    }

                    if (numStartDupePoints > 0) {
                        // Walks forwards from index 1 using the same remove-or-reduce rule. The
                        // decrement after RemoveAt makes the loop check the value that slid into
                        // index i.
                        for (int i = 1; i < Knots.Count; ++i)
                            if (Multiplicities[i] <= numStartDupePoints) {
                                numStartDupePoints -= Multiplicities[i];
                                Multiplicities.RemoveAt(i);
                                Knots.RemoveAt(i);
                                --i;
                            } else {
                                Multiplicities[i] -= numStartDupePoints;
                                break;
                            }
                    }
                } else // only two knot values

                {
                    // With only two distinct knot values there are no interior knots, so the end
                    // and start multiplicities absorb the removed counts directly.
                    if (numEndDupePoints > 0)
                        Multiplicities[1] -= numEndDupePoints;
                    if (numStartDupePoints > 0)
                        Multiplicities[0] -= numStartDupePoints;
                }

                // Degree, form and knot type are passed back unchanged. Only the points, weights,
                // knots and multiplicities differ from what GetCanonical returned.
                SetCanonical(numCptCoords, lDegree, newCps, curveForm, Multiplicities,
                             Knots, eKnotType, rNewWeights);
            }
        }

        public void ClampEnds()
        {
            // Does nothing when there is no NURBS curve.
            m_nurbsCurve?.ClampEnds();
        }


        public IwStatus UnClampCurve(bool bOnLeft)
        {
            // A missing NURBS curve and any non-success status from UnClampCurve both come back as
            // Error.
            if (m_nurbsCurve == null)
                return IwStatus.Error;
            return m_nurbsCurve.UnClampCurve(bOnLeft) == IwStatus.Success
                       ? IwStatus.Success
                       : IwStatus.Error;
        }

        public override void Dump()
        {
            IwAssert.Message(ToStringDetailed(0));
        }

        public void DrawPolygon()
        {
            // Calls straight through to the NURBS curve with no null check.
            m_nurbsCurve.DrawPolygon();
        }

        public void DrawWithKnots()
        {
            // Draws the curve, then puts a red point at every knot vector entry. A repeated knot
            // draws the same point once for each of its copies.
            Draw();
            Gfx.Red();
            var pnt = new IwVector3d();
            for (var i = 0; i < m_nurbsCurve.NumberKnots; i++) {
                EvaluatePoint(m_nurbsCurve.KnotVector[i], out pnt);
                Gfx.DrawPoint(pnt);
            }
        }

        #endregion

        #region Public Properties

        #region Internal Methods

        public void AssertValid()
        {
            // not implemented
        }

        /// <summary>
        /// Averages all four homogeneous coordinates, w included, so for rational points the
        /// midpoint is taken in homogeneous space. For example, (0,0,0,1) and (2,4,0,3) give
        /// (1,2,0,2).
        /// </summary>
        private static void AverageTwoControlPoints(IwVector4d a1, IwVector4d a2,
                                                    ref IwVector4d result)
        {
            result.x = (a1.x + a2.x) / 2.0;
            result.y = (a1.y + a2.y) / 2.0;
            result.z = (a1.z + a2.z) / 2.0;
            result.w = (a1.w + a2.w) / 2.0;
        }


        /// <summary>
        /// Subdivides a quadric Bezier curve segment defined by it's Control 
        /// pts into two others.  Control points are define on one line.
        /// </summary>   
        /// <param name="rCP1">  parent quadric Control points (rM.x, rM.y, rM.z, rM.w) </param>
        /// <param name="rCP2">  parent quadric Control points (rM.x, rM.y, rM.z, rM.w) </param>
        /// <param name="rCP3">  parent quadric Control points (rM.x, rM.y, rM.z, rM.w) </param>
        /// <param name="paCPoints">five new control points</param>
        public static void SubdivideQuadricBezier(IwVector4d rCP1,
                                                  IwVector4d rCP2,
                                                  IwVector4d rCP3,
                                                  Span<IwVector4d> paCPoints)
        {
            // Splits the curve at its parameter midpoint by de Casteljau's method. paCPoints needs
            // at least five entries: entries 0–2 hold the left half and 2–4 the right half,
            // sharing entry 2.
            var resultspan = paCPoints;

            resultspan[0] = rCP1;

            AverageTwoControlPoints(rCP1, rCP2, ref resultspan[1]);

            resultspan[4] = rCP3;

            AverageTwoControlPoints(rCP2, rCP3, ref resultspan[3]);

            // Entry 2 is averaged from entries 1 and 3, so those two must already be written when
            // this line runs.
            AverageTwoControlPoints(resultspan[1], resultspan[3], ref resultspan[2]);
        }

        /// <summary>
        /// Subdivides a cubic Bezier curve segment defined by it's Control pts into 
        /// two others.  Control points are define on one line.
        /// </summary>
        /// <param name="rCP1">parent quadric Control points (rM.x, rM.y, rM.z, rM.w) </param>
        /// <param name="rCP2">parent quadric Control points (rM.x, rM.y, rM.z, rM.w) </param>
        /// <param name="rCP3">parent quadric Control points (rM.x, rM.y, rM.z, rM.w) </param>
        /// <param name="rCP4">parent quadric Control points (rM.x, rM.y, rM.z, rM.w) </param>
        /// <param name="paCPoints"> seven new Control points</param>
        public static void SubdivideCubicBezier(IwVector4d rCP1,
                                                IwVector4d rCP2,
                                                IwVector4d rCP3,
                                                IwVector4d rCP4,
                                                Span<IwVector4d> paCPoints)
        {
            // Splits the curve in the same way as the quadric case, writing seven entries: 0–3 are
            // the left half and 3–6 the right, sharing entry 3.
            var result = paCPoints;
            result[0] = rCP1;

            AverageTwoControlPoints(rCP1, rCP2, ref result[1]);

            result[6] = rCP4;

            AverageTwoControlPoints(rCP3, rCP4, ref result[5]);

            // The mid point is first given rCP1 only so it has a value to pass by ref. The next
            // call replaces all four of its components.
            var homogenMidControlPoint = rCP1;
            AverageTwoControlPoints(rCP2, rCP3, ref homogenMidControlPoint);
            // Order matters: entries 2 and 4 use entries 1 and 5, and entry 3 uses entries 2 and
            // 4. In one coordinate, inputs 0, 0, 6, 6 give 0, 0, 1.5, 3, 4.5, 6, 6.
            AverageTwoControlPoints(result[1], homogenMidControlPoint, ref result[2]);
            AverageTwoControlPoints(homogenMidControlPoint, result[5], ref result[4]);
            AverageTwoControlPoints(result[2], result[4], ref result[3]);
        }

        /// <summary>
        ///  Sets xyz data to the value of other data
        /// </summary>
        /// <param name="sFrom">The from value to set</param>
        /// <param name="sTo">The referende to assitn the value to</param>
        public static void COPY_XYZ(IwVector3d sFrom, ref IwVector3d sTo)
        {
            sTo.x = sFrom.x;
            sTo.y = sFrom.y;
            sTo.z = sFrom.z;
        }

        public static IwStatus CreateInterpolateHermiteCurve(
            Span<IwVector3d> startPntWDerivs,
            Span<IwVector3d> endPntWDerivs,
            out IwBSplineCurve rHermitCrv)
        {
            rHermitCrv = null;
            // Both ends must supply the same number of vectors: the point followed by its
            // derivatives.
            if (startPntWDerivs.Length != endPntWDerivs.Length)
                return IwStatus.Error;

            // The degree is the vector count minus one, so two vectors per end give degree 1 and
            // four give degree 3.
            var degree = startPntWDerivs.Length - 1;
            // For a vector count of one, or of more than four, the method returns Success while
            // rHermitCrv is still null. Callers need to check the curve as well as the status.
            if (degree <= 0 || degree > 3)
                return IwStatus.Success;

            IwNurbsCurve _localNurb = null;
            IwNurbsCurve.InterpolateHermiteCurve(degree, startPntWDerivs.ToArray(), endPntWDerivs.ToArray(), out _localNurb);
            if (_localNurb == null)
                return IwStatus.Error;

            var HermitCrv = new IwBSplineCurve(3, _localNurb);
            if (HermitCrv == null)
                return IwStatus.Error;

            rHermitCrv = HermitCrv;

            return IwStatus.Success;
        }

        /// <summary>
        /// Calculates a set of IwVector3d parameter values from an input set
        /// </summary>
        /// <param name="Pnts">reference  set of IwVector3ds.</param>
        /// <param name="crvIvl"> IwExtent1d parametric interval of the curve</param>
        /// <param name="rParams">return calculated set of parameters.</param>
        private static void CreateParametersFromPointsWInterval(
            List<IwVector3d> Pnts,
            IwExtent1d crvIvl,
            List<Double> rParams)
        {
            // Assigns chord-length parameters: the first point gets crvIvl.Min and the last gets
            // crvIvl.Max.
            rParams.Clear();
            var num = Pnts.Count;
            ArrayListUtils.SetSize(rParams, num);

            var dMin = crvIvl.Min;
            var dMax = crvIvl.Max;

            rParams[0] = dMin;
            rParams[num - 1] = dMax;

            var dist = new List<Double>();
            ArrayListUtils.SetSize(dist, num - 1);
            // If every point coincides, totalDist stays zero and each interior parameter comes out
            // as 0/0, which is NaN.
            var totalDist = 0.0;
            for (var i = 0; i < num - 1; ++i) {
                var p1 = Pnts[i];
                var p2 = Pnts[i + 1];
                var d = p1.DistanceBetween(p2);
                dist[i] = d;
                totalDist += d;
            }
            for (var i = 1; i < num - 1; ++i) {
                // Each interior parameter adds its chord share of the interval length to the
                // previous one. Points 0,1,3 on a line with interval [0,1] give 0, 0.333, 1.
                var p = rParams[i - 1] + (dMax - dMin) * dist[i - 1] / totalDist;
                rParams[i] = p;
            }
        }

        private static void GetTestKnots(List<Double> sKnots, List<Double> rKnots)
        {
            // Builds the list of parameters to test by adding the midpoint of each span between
            // neighbouring knot values. For [0, 1, 3] the result is [0, 0.5, 1, 2, 3]. Empty or
            // one-entry input gives an empty list.
            rKnots.Clear();
            var num = sKnots.Count;
            for (var i = 1; i < num; ++i) {
                var n = 1;
                for (var j = 0; j <= n + 1; ++j) {
                    var newValue = sKnots[i - 1] + j * (sKnots[i] - sKnots[i - 1]) / (n + 1.0);
                    // The span ends are set directly rather than from the formula, so they come
                    // out bit-for-bit equal to the input knots despite rounding.
                    if (j == 0)
                        newValue = sKnots[i - 1];

                    if (j == n + 1)
                        newValue = sKnots[i];

                    // A span's start is already present as the previous span's end, so only the
                    // first span adds it.
                    if (j != 0 || i == 1)
                        rKnots.Add(newValue);
                }
            }
        }

        private static void my_CrvAccuracyCheck(
            List<Double> testKnots,
            IwBSplineCurve crv1,
            IwBSplineCurve crv2,
            int lSample,
            Double dDistTol,
            List<Double> questionSpans,
            out bool rAllDirectionIssue)
        {
            // For each span of testKnots, samples lSample evenly spaced interior parameters on
            // crv1. With lSample = 3, these are the quarter points.
            rAllDirectionIssue = true;
            questionSpans.Clear();
            var num = testKnots.Count;

            Span<IwVector3d> pnts = stackalloc[]
                { new IwVector3d(), new IwVector3d() };
            Span<IwVector3d> ders = stackalloc[]
                { new IwVector3d(), new IwVector3d() };
            var interval2 = crv2.NaturalInterval;
            for (var i = 1; i < num; ++i) {
                var pntKntSeg0 = testKnots[i - 1];
                var pntKntSeg1 = testKnots[i];
                var dis = (pntKntSeg1 - pntKntSeg0) / (lSample + 1);
                for (var j = 1; j <= lSample; ++j) {
                    var par = pntKntSeg0 + j * dis;
                    // Fills entry 0 with the point and entry 1 with the first derivative at par.
                    crv1.Evaluate(par, 1, true, pnts);
                    var status = false;
                    var compar = 0.0;
                    var dis2 = 0.0;
                    // Projects the crv1 point onto crv2 with ten times the distance tolerance, so
                    // compar is the nearest crv2 parameter that is then compared.
                    crv2.DropPoint(interval2, pnts[0], null,
                                   dDistTol * 10, null,
                                   out status, out compar, out dis2);
                    crv2.Evaluate(compar, 1, true, ders);
                    var distTest = pnts[0].DistanceBetween(ders[0]);
                    // The derivatives are not normalised, so only the sign of this dot product
                    // means anything. A negative value means the two curves run in opposite
                    // directions there.
                    var cosAngleTest = pnts[1].Dot(ders[1]);

                    if (status && distTest < dDistTol && cosAngleTest >= 0.0)
                        continue;

                    // rAllDirectionIssue stays true only when every failing sample matched in
                    // position and failed on direction alone.
                    if (!status || distTest >= dDistTol)
                        rAllDirectionIssue = false;

                    // The failing span's bounds are stored as a pair, and the break moves on to
                    // the next span after the first bad sample.
                    questionSpans.Add(pntKntSeg0);
                    questionSpans.Add(pntKntSeg1);
                    break;
                }
            }
            if (questionSpans.Count == 0) {
                // When nothing failed, the direction flag is reported as false rather than true.
                rAllDirectionIssue = false;
            }
        }

        public static void InsertSortedDoubleArray(Double value, List<Double> Array)
        {
            // Assumes Array is sorted from smallest to largest
            var num = Array.Count;
            // Any value at or above the last entry is appended with no tolerance check, so
            // inserting 2 into [0, 1, 2] gives [0, 1, 2, 2].
            if (num == 0 || value >= Array[Array.Count - 1])
                Array.Add(value);
            else {
                // tolerance used in complex parts 
                Double TOL = 0.0001;
                // tolerance check here to improve performance 
                if ((value < Array[0]) && (Math.Abs(value - Array[0]) > TOL)) {
                    // A value more than 0.0001 below the first entry goes to the front. A value
                    // below it but within that tolerance falls into the scan and is dropped there.
                    Array.Insert(0, value);
                }
                else
                {
                    for (var i = 1; i < num; ++i)
                    {
                        Double prevValue = Array[i - 1];
                        Double currValue = Array[i];
                        // Values within 0.0001 of either neighbour are dropped. For [0, 1, 2],
                        // inserting 1.00005 changes nothing, while inserting 0.5 gives [0, 0.5, 1,
                        // 2].
                        if (Math.Abs(value - prevValue) <= TOL || Math.Abs(value - currValue) <= TOL)
                            break;
                        if (value >= prevValue && value <= currValue) {
                            Array.Insert(i, value);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// utility to reinterpet a BSpline Curve.
        /// </summary>
        /// <param name="crv">approximation curve</param>
        /// <param name="dDistTol">approximation distance tol</param>
        /// <param name="rNewCrv">Accurate interpolation (return value)</param>
        /// <param name="rRefineKnots">refine knots (return value)</param>
        /// <param name="optbInterpolateDerivatives"> derivative curve interpolation</param>
        public static void ReInterpolateCurve(
            IwBSplineCurve crv,
            Double dDistTol,
            out IwBSplineCurve rNewCrv,
            List<Double> rRefineKnots,
            bool optbInterpolateDerivatives)
        {
            // Clears the output list and the result. rRefineKnots then collects every split
            // parameter added across all passes.
            rRefineKnots.Clear();
            rNewCrv = null;
            var inputCrvKntValues = new List<Double>();
            crv.GetKnots(inputCrvKntValues);

            var knotValues = new List<Double>();
            knotValues.AddRange(inputCrvKntValues);
            var bAccept = false;
            // opening knots seemto work decently when the curve 
            // has exact knot points 
            var lIteration = 0;

            var testKnotValues = new List<Double>();
            var question_spans = new List<Double>();

            // Each pass samples the input curve at the current test parameters, interpolates a new
            // curve through those samples, and checks it against the input. The loop stops once
            // nothing fails or after five passes.
            while (!bAccept) {
                ++lIteration;

                GetTestKnots(knotValues, testKnotValues);

                var num = testKnotValues.Count;
                IwVector4d[] Pnts = null;
                IwVector3d[] derPnts = null;
                IwVector3d[] derDers = null;

                // Point-only mode stores homogeneous points with w = 1. Derivative mode stores
                // each point with its first derivative instead.
                if (!optbInterpolateDerivatives) {
                    Pnts = new IwVector4d[num];
                } else {
                    derPnts = new IwVector3d[num];
                    derDers = new IwVector3d[num];
                }

                for (var i = 0; i < num; ++i) {
                    var par = testKnotValues[i];
                    if (!optbInterpolateDerivatives) {
                        crv.EvaluatePoint(par, out IwVector3d pnt);
                        var tmpPnts = new IwVector4d(pnt.x, pnt.y, pnt.z, 1);
                        Pnts[i] = tmpPnts;
                    } else {
                        var pntders = new IwVector3d[2];
                        crv.Evaluate(par, 1, true, pntders);
                        derPnts[i] = pntders[0];
                        derDers[i] = pntders[1];
                    }
                }

                // The interpolation degree is capped by the sample count: two samples give 1,
                // three give 2, and four or more give 3.
                var degree = 3;
                if (num == 3)
                    degree = 2;
                else if (num == 2)
                    degree = 1;

                List<Double> knots = null;
                // Interpolating num points at degree p needs num + p + 1 knots. For example, five
                // samples at degree 3 need 9 knots.
                var new_num = num + degree + 1;

                var cvs = ArrayListUtils.CreateListWithSize(testKnotValues.Count, 0.0);
                for (var i = 0; i < testKnotValues.Count; ++i)
                    cvs[i] = testKnotValues[i];

                IwNurbsCurve pNurbsCurve = null;

                if (!optbInterpolateDerivatives) {
                    knots = ArrayListUtils.CreateListWithSize(new_num, 0.0);
                    IwNurbsCurve.CalculateKnotVector(cvs, degree, false, false, knots);
                    IwNurbsCurve.GlobalCurveInterp(Pnts, degree, cvs, knots, out pNurbsCurve);
                } else {
                    var nC = derPnts.Length - 1;
                    var newnum = 2 * nC + 6;
                    // Derivative mode sizes the knot list as 2 × (last index) + 6. Five samples
                    // give 2 × 4 + 6 = 14 entries.
                    knots = ArrayListUtils.CreateListWithSize(newnum, 0.0);

                    IwNurbsCurve.ComputeKnotVectorWAllDers(cvs, knots);
                    IwNurbsCurve.GlobalCurveInterpDers(derPnts, derDers, null, null, out pNurbsCurve);
                }

                var newBSplineCurve = new IwBSplineCurve(3, pNurbsCurve);

                var answer_span = false;
                // Uses three samples per test span and reports the spans that failed in
                // question_spans.
                my_CrvAccuracyCheck(testKnotValues, crv, newBSplineCurve, 3, dDistTol,
                                    question_spans, out answer_span);

                // Once five passes have run, the latest curve is accepted whether or not it passes
                // the check.
                if (question_spans.Count == 0 || lIteration >= 5 || (lIteration >= 5 && answer_span)) {
                    rNewCrv = newBSplineCurve;
                    bAccept = true;
                    break;
                }

                // Add control points in unmatched segement
                for (var i = question_spans.Count - 1; i > 0; i = i - 2) {
                    double split_t2 = question_spans[i];
                    double split_t0 = question_spans[i - 1];
                    double split_t1 = (split_t2 + split_t0) / 2.0;
                    InsertSortedDoubleArray(split_t1, knotValues);
                    InsertSortedDoubleArray(split_t1, rRefineKnots);
                }
            }
        }

        private static int DetermineSegmentByAngle(Double dAng, bool bFromStart = true)
        {
            // Maps an angle in degrees to its quadrant, 1–4. Starting angles use half-open ranges
            // such as [0, 90), while end angles use ranges closed at the top, so 90 gives 2 as a
            // start but 1 as an end. Negative angles, and angles past the last bound, return 1.
            var segment = 1;
            if (bFromStart) {
                if (dAng < 90.0)
                    segment = 1;
                else if (dAng < 180.0)
                    segment = 2;
                else if (dAng < 270.0)
                    segment = 3;
                else if (dAng < 360.0)
                    segment = 4;
            } else {
                if (dAng <= 90.0)
                    segment = 1;
                else if (dAng <= 180.0)
                    segment = 2;
                else if (dAng <= 270.0)
                    segment = 3;
                else if (dAng <= 360.0)
                    segment = 4;
            }
            return segment;
        }

        private static bool DetermineTrimCurveBasedOnAngle(Double dAngle)
        {
            // Returns false when the angle lies within 1e-10 of 0, 90, 180, 270 or 360 degrees,
            // and true otherwise.
            if (Math.Abs(dAngle) <= 1e-10
             || Math.Abs(dAngle - 90.0) <= 1e-10
             || Math.Abs(dAngle - 180.0) <= 1e-10
             || Math.Abs(dAngle - 270.0) <= 1e-10
             || Math.Abs(dAngle - 360.0) <= 1e-10) {
                return false;
            }
            return true;
        }

        private static void GetAngleDegreePairs(
            Double dStartDegree, double dEndDegree,
            int lSegments, List<Double> angleSegPairs)
        {
            // Splits [dStartDegree, dEndDegree] at quadrant boundaries into lSegments consecutive
            // pairs. The last pair always ends at dEndDegree, and an lSegments of zero or less
            // leaves the list empty.
            angleSegPairs.Clear();

            if (lSegments == 1) {
                angleSegPairs.Add(dStartDegree);
                angleSegPairs.Add(dEndDegree);
                return;
            }

            var dSegDegree = 0.0;
            var dSegendDegree = 0.0;
            // Each pair starts where the previous one ended. For 45 to 200 in 3 segments, the
            // pairs are (45, 90), (90, 180), (180, 200).
            for (var i = 0; i < lSegments; ++i) {
                if (i == 0) {
                    dSegDegree = dStartDegree;
                }
                var seg = DetermineSegmentByAngle(dSegDegree);
                if (i == (lSegments - 1)) {
                    dSegendDegree = dEndDegree;
                } else if (seg == 1)
                    dSegendDegree = 90.0;
                else if (seg == 2)
                    dSegendDegree = 180.0;
                else if (seg == 3)
                    dSegendDegree = 270.0;

                angleSegPairs.Add(dSegDegree);
                angleSegPairs.Add(dSegendDegree);

                dSegDegree = dSegendDegree;
            }
        }

        /// <summary>
        /// Approximates a circular arc, given in degrees within a reference frame,
        /// with a Bezier B-Spline curve.
        /// </summary>
        /// <param name="lDimensionOfResult">dimension of the resulting curve</param>
        /// <param name="plOptNumberOfControlPoints">optional number of control points</param>
        /// <param name="crReferenceFrame">frame holding the center and the axes</param>
        /// <param name="dRadius">radius of the arc</param>
        /// <param name="dStartAngleDeg">start angle in degrees</param>
        /// <param name="dEndAngleDeg">end angle in degrees</param>
        /// <param name="dTolPercentRadius">tolerance as a factor of the radius</param>
        /// <param name="rpCurve">the approximating curve</param>
        public static void ApproximateArc(
            byte lDimensionOfResult,
            int plOptNumberOfControlPoints,
            IwAxis2Placement crReferenceFrame,
            double dRadius,
            double dStartAngleDeg,
            double dEndAngleDeg,
            double dTolPercentRadius,
            out IwBSplineCurve rpCurve)
        {
            rpCurve = null;
            // Rejects start angles below 0, end angles above 360, and empty or reversed ranges.
            if (dStartAngleDeg < 0.0 || dEndAngleDeg > 360.0 || dStartAngleDeg >= dEndAngleDeg) {
                IwAssert.Fails();
                return;
            }

            var origin = crReferenceFrame.Origin;
            var xAxis = crReferenceFrame.XAxis;
            var yAxis = crReferenceFrame.YAxis;
            // Passing the radius as both ellipse radii makes this a circular arc.
            var ellipse = new IwEllipse(origin, xAxis, yAxis,
                                        dStartAngleDeg, dEndAngleDeg,
                                        dRadius, dRadius, lDimensionOfResult);
            IwAssert.NotNull(ellipse);

            // The tolerance is relative to the radius. A radius of 10 with a factor of 0.001
            // allows 0.01 of deviation.
            var dApproxTol = dRadius * dTolPercentRadius;
            IwBSplineCurve bezierCurve = null;
            BezierApproximateArc(ellipse, dApproxTol, out bezierCurve);
            IwAssert.NotNull(bezierCurve);

            rpCurve = bezierCurve;
        }

        /// <summary>
        /// Computes the largest distance between a set of test points and the curve.
        /// </summary>
        /// <param name="BSC">the curve to check</param>
        /// <param name="testPnts">points that should lie on the curve</param>
        /// <param name="errDist">the largest distance found</param>
        public static void CheckPointsCurveAccuracy(
            IwBSplineCurve BSC,
            List<IwVector3d> testPnts,
            out double errDist)
        {
            // errDist starts at a very large value. If any point fails to project, the method
            // returns with that value still in place. An empty point list gives 0.
            errDist = 1.7976931348623158e+307;
            var maxDist = 0.0;
            var crvIvl = BSC.NaturalInterval;

            var num = testPnts.Count;
            var dists = new List<Double>();
            ArrayListUtils.SetSize(dists, num);
            for (var i = 0; i < num; ++i) {
                var pnt = testPnts[i];
                var found = false;
                var par = 0.0;
                var dist = 0.0;
                // Projects each test point onto the curve to find its distance, with a convergence
                // tolerance of 1e-10.
                BSC.MinimizePoint(pnt, 1e-10, out found, out par, out dist);
                if (!found) {
                    IwAssert.Fails();
                    return;
                }
                dists[i] = dist;
            }

            foreach (var dist in dists) {
                maxDist = Math.Max(dist, maxDist);
            }

            errDist = maxDist;
            if (errDist == 1.7976931348623158e+307) {
                IwAssert.Fails();
            }
        }

        /// <summary>
        /// Approximate a curve to within geometric tolerances using B Spline Curves 
        /// </summary>
        /// <param name="dApproximationTol">geometric tol </param>
        /// <param name="lDegree">degree of Bezier</param>
        /// <param name="eParameterization">parameterization</param>
        /// <param name="rpNewCurve"></param>
        public void ApproximateNURBSCurveG2(double dApproximationTol, int lDegree,
                                            IwCurveParameterizationType eParameterization,
                                            out IwBSplineCurve rpNewCurve)
        {
            // Reconstructs the curve with a growing number of points until the largest deviation
            // over 100 samples is below dApproximationTol. On success the new curve goes into
            // rpNewCurve. If the search gives up, rpNewCurve stays null.
            rpNewCurve = null;
            var tol_ok = false;
            // The count is raised at the top of the loop, so the first attempt uses lDegree + 2
            // points.
            var default_num_points = lDegree + 1;
            var interval = NaturalInterval;
            while (!tol_ok) {
                default_num_points++;
                IwBSplineCurve composite_curve = null;
                CurveReconstruction(
                        IwCurveReconstructionType.ApproximatePoints,
                        1, true,
                        200 + 4 * default_num_points, 0.0, 10.0,
                        0.0, lDegree,
                        default_num_points, eParameterization,
                        out composite_curve);

                var newInterval = composite_curve.NaturalInterval;
                CurveMaxDistanceBetween(
                        interval,
                        composite_curve,
                        newInterval.Min,
                        newInterval.Max,
                        100,
                        null,
                        out var tolachieved);
                if (tolachieved < dApproximationTol) {
                    rpNewCurve = composite_curve;
                    return;
                }

                // make sure I check a bit to get it right 
                if (default_num_points < 20)
                    default_num_points++;
                else if (default_num_points < 100) {
                    // big jump 
                    default_num_points = default_num_points + 5;
                } else if (default_num_points < 1000) {
                    default_num_points = default_num_points + 20;
                } else {
                    IwAssert.Fails();
                    return;
                }
            }
        }

        public void ApproximateNURBSCurveG2(double dApproximationTol, int lDegree,
                                            IwCurveParameterizationType eParameterization,
                                            int minPoints, int maxPoints,
                                            out IwBSplineCurve rpNewCurve,
                                            out double achievedTolerance)
        {
            rpNewCurve = null;
            achievedTolerance = 0.0;

            rpNewCurve = null;

            var pInterval = NaturalInterval;

            var points = new List<IwVector3d>();

            //start and end points
            var times = new List<Double>();

            var pnts3 = new List<IwVector3d>();
            // The first derivative is taken at each sample along with the point.
            Evaluate1st(pInterval.Min, true, out var pntStart, out var pntStartDer);
            points.Add(pntStart);
            times.Add(pInterval.Min);
            pnts3.Add(pntStartDer);

            // ends sampling
            var dpar = 1.0 / (minPoints - 1.0);
            for (var i = 1; i < minPoints - 1; ++i) {
                var par = i * dpar;
                Evaluate1st(pInterval.Evaluate(par), true, out var pntmid, out var pntDer);
                points.Add(pntmid);
                times.Add(pInterval.Evaluate(par));
                pnts3.Add(pntDer);
            }
            Evaluate1st(pInterval.Max, true, out pntStart, out pntStartDer);
            points.Add(pntStart);
            times.Add(pInterval.Max);
            pnts3.Add(pntStartDer);

            var newCurve = this;
            // reinterpret the curve 
            IwBSplineCurve newCurve0 = null;

            var rRefineKnots = new List<Double>();
            var curveDerivsSentFlag = false;
            var DerivativeScaleForUnits = 1.0;
            // The curve is reinterpolated using points only, with the tolerance passed through
            // unscaled.
            ReInterpolateCurve(newCurve,
                                                      dApproximationTol * DerivativeScaleForUnits,
                                                      out newCurve0, rRefineKnots, curveDerivsSentFlag);
            IwAssert.NotNull(newCurve0);

            rpNewCurve = newCurve0;
            achievedTolerance = 0.0;
        }

        /// <summary>
        /// If the curve has large spans (and hence large delta_s) then there will 
        /// be an imbalance in the force governing the movement of any control point.
        /// This is manifested in "poor" spacing of points along the curve.  Here
        /// we set a maximum delta-s ratio, and if the spacing of a knot point exceeds
        /// this ratio, we add knot points in an effort to make the curve "nicer."
        ///
        /// The min knot delta-spacing is necessarily 0.0, since that is the
        /// smallest possible delta between knot parameters.  Setting the
        /// maximum delta_s ratio to a value greater than 1.0, makes the
        /// curve "more likely" to converge, but the resulting curve will necessarily
        /// span larger distances. Note, also, that any degree over cubic will 
        /// require a multiplicity of more than one at each new knot.
        /// </summary>
        /// <param name="dMaximumDeltaFactor"></param>
        /// <param name="lMultiplicityOfNewKnots"></param>
        public void DampenKnotPointSpacing(double dMaximumDeltaFactor,
                                           int lMultiplicityOfNewKnots)
        {
            AssertValid();

            var newKnots = new List<Double>();

            var knots = new List<Double>();
            var count = 0;
            var notDone = true;
            // Repeats up to 20 passes. Each pass compares the chords of every pair of neighbouring
            // knot spans and inserts new knots, stopping early on a pass that adds none.
            while (notDone) {
                ++count;
                if (count > 20) {
                    break;
                }
                newKnots.Clear();
                GetKnots(knots);
                var knotsLength = knots.Count;
                for (var i = 2; i < knotsLength; ++i) {
                    var u0 = knots[i - 2];
                    var u1 = knots[i - 1];
                    var u2 = knots[i];
                    EvaluatePoint(u0, out IwVector3d p0);
                    EvaluatePoint(u1, out IwVector3d p1);
                    EvaluatePoint(u2, out IwVector3d p2);

                    var d0 = p0.DistanceBetween(p1);
                    var d1 = p1.DistanceBetween(p2);

                    // With a factor of 2, chords d0 = 5 and d1 = 2 trigger a split because 5 > 4.
                    // The midpoint of the longer span is then added lMultiplicityOfNewKnots times.
                    if (d0 > dMaximumDeltaFactor * d1) {
                        // spans to the left are too big
                        var u3 = (u0 + u1) / 2.0;
                        for (var j = 0; j < lMultiplicityOfNewKnots; ++j) {
                            newKnots.Add(u3);
                        }
                    } else if (d1 > dMaximumDeltaFactor * d0) {
                        // spans to the right are too big
                        var u3 = (u1 + u2) / 2.0;
                        // This step is the right-hand counterpart of the split above.
                        for (var j = 0; j < lMultiplicityOfNewKnots; ++j) {
                            newKnots.Add(u3);
                        }
                        // skip this point next time
                        i++;
                    }
                }

                if (newKnots.Count == 0)
                    break;

                // insert any unset knots
                InsertKnots(newKnots);
            }
        }
        #endregion

        #region Serialization

        public override void WriteFields(IwObjectsWriter writer, in SerializationOpts opts)
        {
            base.WriteFields(writer, opts);
            // This class's ObjectType always returns eBSplineCurve, so only the NURBS reference is
            // written here. The interval-only branch runs only for a type that overrides
            // ObjectType, and there it stores just the natural interval when SkipNurbs is set.
            if (!opts.SkipNurbs || ObjectType() == SerializationType.eBSplineCurve) {
                writer.WriteReference(m_nurbsCurve, ERefType.eOwner);
            } else {
                SerializationUtilities.Write(writer, NaturalInterval);
            }
        }

        public override void ReadFields(IwObjectsReader reader, in SerializationOpts opts)
        {
            base.ReadFields(reader, opts);
            // Must follow the same branch as WriteFields so the reader consumes exactly the fields
            // that were written.
            if (!opts.SkipNurbs || ObjectType() == SerializationType.eBSplineCurve) {
                reader.ReadReference(this, _setNurbsCurve);
            } else {
                // Only the interval is read here. The NURBS curve itself is rebuilt later, in
                // OnInitFields.
                _serializedInterval = SerializationUtilities.ReadExtent1d(reader);
            }
        }

        public override bool OnInitFields()
        {
            if (!base.OnInitFields()) return false;
            // If only an interval was read, a NURBS curve is created and given that parameter
            // interval. The stored interval is then cleared so the rebuild happens only once.
            if (_serializedInterval is IwExtent1d interval) {
                MakeNurbCurve();
                EditParameterization(_serializedInterval.Value);
                _serializedInterval = null;
            }
            return true;
        }

        public override SerializationType ObjectType()
        {
            return SerializationType.eBSplineCurve;
        }

        #endregion

        protected IwBSplineCurve()
        { }
        /// <summary>
        /// Creates an empty instance through the protected constructor, then fills it from the
        /// reader.
        /// </summary>
        public static IwObject Read(IwObjectsReader reader, in SerializationOpts opts)
            => new IwBSplineCurve().Init(reader, opts);

        #endregion

        public override Obtevia.ManagedObjectPool.Checkout PooledCopy(out IwCurve copy)
        {
            // Reuses a pooled instance when one is available, reinitialising it from this curve,
            // and otherwise stores a newly built copy. The checkout is returned so the caller has
            // the handle for the pooled copy.
            var cob = Obtevia.ObjectPool.CheckoutObject<IwBSplineCurve>();
            if (cob.Object == null) {
                cob.Object = new IwBSplineCurve(this);
            } else {
                cob.Get<IwBSplineCurve>().PooledInit(this);
            }
            copy = cob.Get<IwCurve>();
            return cob;
        }
    }
}
