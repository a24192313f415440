using System;
using System.Collections.Generic;
using System.Linq;

using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Curve
{
    /// <summary>
    /// The IwBSplineCurve class holds the data associated with a NURBS curve.
    /// Coding practices:.
    ///    c_ - Input parameter.  This parameter cannot be modified
    ///    r_ - Returned parameter.  This parameter returns a value by reference
    ///    s_ - Static Variable
    ///    m_ - Member class variable
    ///    lower case _ - Local scope parameter ie loop constructs, temp variables, etc.
    /// </summary>
    public partial class IwBSplineCurve : IwCurve
    {
        #region Methods
        /// <summary>
        /// This function collects the knot spans whose first derivative vanishes at both ends.
        /// A segment consists of two parameter values stored in rSegments, for example [0] = 0.3, [1] = 0.4,
        /// means that the segment is from 0.3 to 0.4.
        /// </summary>
        /// <param name="rSegments"></param>
        public void GetNullSegments(List<double> rSegments)
        {
            // The output list is cleared first, so it only ever holds the pairs from this call, in
            // knot order, as [start0, end0, start1, end1, ...].
            rSegments.Clear();
            List<double> adKnots = new List<double>(256);
            GetKnots(adKnots);

            IwVector3d[] aFirstAndSecondVector = new IwVector3d[4];
            for (int knotIndex = 1; knotIndex < adKnots.Count; knotIndex++)
            {
                // The start of each span is evaluated with the flag true and the end with false.
                // Slot [1] of the result is read as the first derivative.
                Evaluate(adKnots[knotIndex - 1], 1, true, aFirstAndSecondVector);

                // The test is written as "not greater than" so that a NaN derivative also counts
                // as vanishing at the span start. A squared length of 1e-20 is a length of 1e-10.
                if (!(aFirstAndSecondVector[1].LengthSquared() > 1e-20))
                {
                    // The derivative vanishes at the start of the span, check the end of the span as well
                    Evaluate(adKnots[knotIndex], 1, false, aFirstAndSecondVector);

                    // A span is reported only when the derivative vanishes at both of its ends. A
                    // span that vanishes only at one end adds nothing.
                    if (aFirstAndSecondVector[1].LengthSquared() < 1e-20)
                    {
                        // Repeated knots give zero-length spans. They are still tested and can be
                        // added as a pair of equal values.
                        rSegments.Add(adKnots[knotIndex - 1]);
                        rSegments.Add(adKnots[knotIndex]);
                    }
                }
            }
        }

        /// <summary>
        /// This function checks the first derivative on both sides of every knot for null
        /// </summary>
        /// <returns></returns>
        public bool HasNullSegments()
        {
            List<double> adKnots = new List<double>(256);
            GetKnots(adKnots);

            IwVector3d[] aFirstAndSecondVector = new IwVector3d[4];
            // Every knot is tested, including the first and last. Each knot is evaluated once with
            // each flag, so a vanishing derivative on either side of any knot is enough.
            for (int knotIndex = 0; knotIndex < adKnots.Count; knotIndex++)
            {
                Evaluate(adKnots[knotIndex], 1, true, aFirstAndSecondVector);

                if (aFirstAndSecondVector[1].LengthSquared() < 1e-20)
                {
                    // The method returns at the first hit, so the number of vanishing knots is not
                    // counted.
                    return true;
                }

                Evaluate(adKnots[knotIndex], 1, false, aFirstAndSecondVector);

                if (aFirstAndSecondVector[1].LengthSquared() < 1e-20)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// кн  This function inserts the knot of multiplicity lNumKnotInsertions at dNewKnot in the curve knot vector.
        ///     This algorithm follows The NURBS Book, pages 151-154.
        /// </summary>
        /// <param name="dNewKnot"></param>
        /// <param name="lNumKnotInsertions"></param>
        public void InsertOneKnot(double dNewKnot, int lNumKnotInsertions = 1)
        {
            // Any explicit knot classification no longer holds once knots are inserted, so the
            // knot type is reset to unspecified.
            m_eKnotType = IwKnotType.UnspecifiedKnots;

            using (IwAObject.EditScoper _IwAObjectEditScoper = new IwAObject.EditScoper(this))
            {

                NurbsCurve.InsertKnot(dNewKnot, lNumKnotInsertions);
            }
        }

        /// <summary>
        /// кн  This function inserts the knots in the list rNewKnots in the curve knot vector.
        /// </summary>
        /// <param name="rNewKnots"></param>
        public void InsertKnots(List<double> rNewKnots)
        {
            // An empty list returns before the edit scope opens, so the knot type is left
            // unchanged.
            if (rNewKnots.Count == 0)
                return;

            using (IwAObject.EditScoper _IwAObjectEditScoper = new IwAObject.EditScoper(this))
            {
                m_eKnotType = IwKnotType.UnspecifiedKnots;

                NurbsCurve.InsertKnots(rNewKnots);
            }

        }

        /// <summary>
        /// кн  This function inserts more knots into every knot span whose approximate length is bigger than dDistance,
        /// so that the new knots are spaced about dDistance apart.
        /// This function might cause problems because of the large number of knots inserted.
        /// </summary>
        /// <param name="dDistance"></param>
        public void InsertKnotsByDistance(double dDistance)
        {
            // The knot type is reset even when no span is long enough and nothing gets inserted.
            m_eKnotType = IwKnotType.UnspecifiedKnots;

            List<double> knots = new List<double>(256);
            List<double> newKnots = new List<double>(256);
            GetKnots(knots);
            int knots_count = knots.Count;
            for (int knots_index = 1; knots_index < knots_count; ++knots_index)
            {
                IwExtent1d range = new IwExtent1d(knots[knots_index - 1], knots[knots_index], false);
                // Spans shorter than 1e-5 in parameter are skipped. This also skips the
                // zero-length spans that repeated knots produce.
                if (1e-5 <= range.Length)
                {
                    // The cast truncates. For example, an approximate span length of 2.5 with
                    // dDistance 1.0 gives 2 new knots, and a span shorter than dDistance gives
                    // none.
                    int number_new_knots = (int)(
                        ApproximateLength(range, 10) / dDistance);

                    for (int i = 0; i < number_new_knots; i++)
                    {
                        // The new knots split the span evenly in parameter. With 2 new knots they
                        // sit at 1/3 and 2/3 of the span, and the span ends are never repeated.
                        double value = (i + 1.0) / (number_new_knots + 1);
                        double knot = range.Evaluate(value);
                        newKnots.Add(knot);
                    }
                }
            }
            // All new knots are collected first and inserted in one call, so the spans measured
            // above are the original ones.
            InsertKnots(newKnots);
        }

        /// <summary>
        /// This function checks if the curve is an ellipse, incl. an ellipse segment.
        /// </summary>
        /// <param name="numberOfSamples"></param>
        /// <param name="tol"></param>
        /// <returns></returns>
        public override IwEllipse IsApproxEllipticalArc(int numberOfSamples, double tol)
        {
            if (IsDegenerate(tol))
            {
                return null;
            }

            IwExtent1d naturalInterval = NaturalInterval;

            // On a closed curve the fraction 1.0 would give the same point as 0.0. The five
            // fractions therefore stop at 0.8 so that all five points are distinct.
            Span<double> ends = IsClosed(NaturalInterval, tol)
                ? stackalloc double[5] { 0.0, 0.2, 0.4, 0.6, 0.8 }  // 1.0 == 0.0 in this case
                : stackalloc double[5] { 0.0, 0.25, 0.5, 0.75, 1.0 };

            // Make an ellipse out of five points on the curve
            using var sampleCheckout = Obtevia.ObjectPool.CheckoutList<IwVector3d>(5, out List<IwVector3d> samples);
            for (int i = 0; i < ends.Length; ++i)
            {
                // The fractions are taken of the natural interval. For example, on [2, 6] the
                // fraction 0.25 gives parameter 3.
                double parameter = naturalInterval.Min + naturalInterval.Length * ends[i];
                EvaluatePoint(parameter, out IwVector3d tmpPt);

                samples.Add(tmpPt);
            }

            IwEllipse ellipse = MakeEllipseFromPoints(samples, tol);
            if (ellipse == null)
                return null;

            // Check the ellipses distance from the curve encoded by nsamples
            for (int i = 0; i < numberOfSamples + 1; i++)
            {
                // The loop runs to numberOfSamples inclusive, so both interval ends are checked.
                // For example, 4 samples test the fractions 0, 0.25, 0.5, 0.75 and 1.
                double parameter = naturalInterval.Min + (naturalInterval.Length * i / numberOfSamples);
                EvaluatePoint(parameter, out IwVector3d tmpPt);

                double dist = OblaVio.CurveAnalysis.CurveAnalysis.DistanceToPoint(ellipse, tmpPt);
                // The first sample farther than tol from the ellipse rejects the curve.
                if (OblaVio.CurveAnalysis.CurveAnalysis.DistanceToPoint(ellipse, tmpPt) > tol)
                    return null;
            }

            // The ellipse is returned only after its parameters have been adjusted against this
            // curve. If the adjustment fails, the result is null.
            if (!AdjustEllipseParameters(ellipse, this, tol))
                return null;

            return ellipse;
        }

        /// <summary>
        /// кн  This function returns TRUE if the curve has its memory internally owned, which means
        ///    it should not be stored in a file, versus owned internally.
        /// </summary>
        /// <returns></returns>
        public bool IsNurbBorrowed()
        {
            return m_bNurbIsBorrowed;
        }

        /// <summary>
        /// This function checks if the curve is planar in 2d or 3d with the given tolerance.
        /// </summary>
        /// <param name="planePoint"></param>
        /// <param name="planeNormal"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public override bool IsOnPlane(IwVector3d planePoint, IwVector3d planeNormal, double tolerance)
        {
            // An empty weight list marks a non-rational curve whose control points are already
            // Euclidean. With no control points at all, the result is true.
            if (m_nurbsCurve.Weights.Count == 0)
            {
                return m_nurbsCurve.ControlPoints.All(point => IwGeometryUtilities.PlanePointDistance(planePoint, planeNormal, point) < tolerance);
            }
            else
            {
                // The weighted path requires one weight per control point. Otherwise it asserts
                // and reports the curve as not planar.
                if (m_nurbsCurve.Weights.Count != m_nurbsCurve.ControlPoints.Count)
                {
                    IwAssert.Fails("different sizes of weight and control points arrays");
                    return false;
                }

                for (int i = 0; i < m_nurbsCurve.ControlPoints.Count; ++i)
                {
                    // Rational control points are stored premultiplied by their weight (see
                    // SetControlPoint), so they are divided back before the plane distance is
                    // measured.
                    IwVector3d homoPt = m_nurbsCurve.ControlPoints[i] / m_nurbsCurve.Weights[i];
                    if (IwGeometryUtilities.PlanePointDistance(planePoint, planeNormal, homoPt) > tolerance)
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// This function calculates the maximum distance of the curve's control points 
        /// to the given plane. Only works with 3d curves. Also it uses control points 
        /// to calculate the distance which causes the calculated distances to be larger than the
        /// actual maximum distance (as it is not calculated on the curve).
        /// Can be used with other functions for early out for certain calculations where we
        /// do not want 'exact' solutions.
        /// </summary>
        /// <param name="planePoint"></param>
        /// <param name="planeNormal"></param>
        public double ApproxMaxDistToPlane(IwVector3d planePoint, IwVector3d planeNormal)
        {
            if (m_nurbsCurve.Weights.Count == 0)
            {
                // Enumerable.Max throws InvalidOperationException when there are no control
                // points. The weighted branch returns 0 in that case.
                return m_nurbsCurve.ControlPoints.Max(point => IwGeometryUtilities.PlanePointDistance(planePoint, planeNormal, point));
            }
            else
            {
                if (m_nurbsCurve.Weights.Count != m_nurbsCurve.ControlPoints.Count)
                {
                    IwAssert.Fails("different sizes of weight and control points arrays");
                    // A weight/control-point size mismatch returns 0. That value cannot be told
                    // apart from a curve lying in the plane.
                    return 0;
                }


                double maximumDistance = 0;

                for (int index = 0; index < m_nurbsCurve.ControlPoints.Count; ++index)
                {
                    // The points are divided by their weights, as in IsOnPlane, to turn stored
                    // homogeneous points into Euclidean ones.
                    IwVector3d homoPt = m_nurbsCurve.ControlPoints[index] / m_nurbsCurve.Weights[index];
                    maximumDistance = Math.Max(maximumDistance, IwGeometryUtilities.PlanePointDistance(planePoint, planeNormal, homoPt));
                }
                return maximumDistance;
            }
        }

        /// <summary>
        /// This function checks if the curve is planar in 2d or 3d with the given tolerance.
        /// </summary>
        /// <param name="d3DTolerance"></param>
        /// <param name="planePoint"></param>
        /// <param name="planeNormal"></param>
        /// <returns></returns>
        public override bool IsPlanar(double d3DTolerance, out IwVector3d planePoint, out IwVector3d planeNormal)
        {
            return m_nurbsCurve.IsPlanar(d3DTolerance, out planePoint, out planeNormal);
        }

        /// <summary>
        /// кн  This function checks the vector of weights to determine if the NURBS curve is rational.
        /// </summary>
        public override bool IsRational
        {
            get
            {
                return m_nurbsCurve.IsRational();
            }
        }

        /// <summary>
        /// cps  This function is provided to keep derived curves compliant; the base implementation does nothing.
        /// </summary>
        public virtual void MakeNurbCurve() { }

        /// <summary>
        /// This function makes the NURBS curves of the input curves compatible within dTol
        /// and fixes up their knot vectors afterwards.
        /// </summary>
        /// <param name="crCurves"></param>
        /// <param name="dTol"></param>
        public static void MakeCurvesCompatible(List<IwBSplineCurve> crCurves, double dTol)
        {
            int lCount = crCurves.Count;

            List<IwNurbsCurve> arrNurbsCurves = new List<IwNurbsCurve>();
            for (int i = 0; i < lCount; ++i)
            {
                IwBSplineCurve pCurve = crCurves[i];

                arrNurbsCurves.Add(pCurve.NurbsCurve);
            }
            // All curves are made compatible in a single call, because compatibility concerns the
            // whole set and not each curve alone.
            IwNurbsCurve.MakeCurvesCompatible(arrNurbsCurves, dTol);

            for (int i = 0; i < lCount; ++i)
            {
                IwBSplineCurve pCurve = crCurves[i];
                // This runs only after the joint step. Each curve's knot type is reset and its
                // knot vector fixed up with a tolerance of 1e-10.
                pCurve.m_eKnotType = IwKnotType.UnspecifiedKnots;

                pCurve.FixupKnotVector(1e-10);
            }
        }

        /// <summary>
        /// This function checks the validty of the encapsulated NURBS curve data.
        /// </summary>
        /// <param name="eChecks"></param>
        /// <param name="reCheckFailed"></param>
        /// <returns></returns>
        public override bool PassesValidityCheck(IwValidityCheckType eChecks, out IwValidityCheckType reCheckFailed)
        {
            // The out value is set here as well, but the base call assigns it again.
            reCheckFailed = IwValidityCheckType.CheckNone;

            // Call base class to check everything we can
            return base.PassesValidityCheck(eChecks, out reCheckFailed);
        }


        /// <summary>
        /// кн  This function removes extraneous knots in the curve knot vctor, per the approximation tolerance within dApproximationTol.
        /// </summary>
        /// <param name="dApproximationTol"></param>
        /// <param name="bConstrainEndDeriv"></param>
        /// <param name="lHighestDerivConstraint"></param>
        public void RemoveKnots(double dApproximationTol, bool bConstrainEndDeriv, int lHighestDerivConstraint)
        {
            using (IwAObject.EditScoper _IwAObjectEditScoper = new IwAObject.EditScoper(this))
            {
                m_eKnotType = IwKnotType.UnspecifiedKnots;

                // Only the tolerance is passed on. bConstrainEndDeriv and lHighestDerivConstraint
                // do not affect the result.
                NurbsCurve.RemoveExtraKnots(dApproximationTol);
            }
        }

        /// <summary>
        /// кн  Snaps dKnot to a knot in the input interval and removes it lNumKnotsRemoval times in that interval.
        /// </summary>
        /// <param name="dKnot"></param>
        /// <param name="lNumKnotsRemoval"></param>
        /// <param name="dApproximationTol"></param>
        /// <param name="rlNumKnotsRemoved"></param>
        public void RemoveOneKnot(double dKnot, int lNumKnotsRemoval, double dApproximationTol, out int rlNumKnotsRemoved)
        {
            using (IwAObject.EditScoper _IwAObjectEditScoper = new IwAObject.EditScoper(this))
            {
                m_eKnotType = IwKnotType.UnspecifiedKnots;

                // The number of knots actually removed is returned, and it can be smaller than
                // lNumKnotsRemoval.
                rlNumKnotsRemoved = NurbsCurve.RemoveOneKnot(dKnot, lNumKnotsRemoval, dApproximationTol);
            }
        }

        /// <summary>
        /// cps  This function removes all of the superfluous knots that maintain a given 3D tolerance from
        ///      the parent curve.  It uses the given 3D removability tolerance to determine how great an error
        ///      to allow when removing all of the unneeded knots.
        /// </summary>
        /// <param name="d3DRemovabilityTolerance"></param>
        public void RemoveExtraKnots(double d3DRemovabilityTolerance)
        {
            using (IwAObject.EditScoper _IwAObjectEditScoper = new IwAObject.EditScoper(this))
            {
                m_eKnotType = IwKnotType.UnspecifiedKnots;

                NurbsCurve.RemoveExtraKnots(d3DRemovabilityTolerance);
            }
        }

        /// <summary>
        /// кн  This function reparametrizes the curve so that any uniform sampling of the parameter will give
        ///    points a uniform distance apart.
        /// </summary>
        public void ReparametrizeWithArcLength()
        {
            using (IwAObject.EditScoper _IwAObjectEditScoper = new IwAObject.EditScoper(this))
            {
                NurbsCurve.ReparametrizeWithArcLengthGood();
            }
        }

        /// <summary>
        /// This function inserts more knots if wanted
        /// </summary>
        /// <param name="crNewKnots"></param>
        public void RefineCurve(List<double> crNewKnots)
        {
            List<double> subDiviededList = new List<double>();
            subDiviededList.AddRange(crNewKnots);
            InsertKnots(subDiviededList);
        }

        /// <summary>
        /// кн  This function reverses the parameterization of a curve
        ///    and returns the interval that corresponds to crOldInterval after the reversal.
        /// </summary>
        /// <param name="crOldInterval"></param>
        /// <param name="rNewInterval"></param>
        public override void ReverseParameterization(IwExtent1d crOldInterval, ref IwExtent1d rNewInterval)
        {
            using (IwAObject.EditScoper _IwAObjectEditScoper = new IwAObject.EditScoper(this))
            {
                IwExtent1d crNew = NaturalInterval;
                // The old interval ends are turned into fractions of the natural interval before
                // the reversal, because the reversal can change that interval. Taking 1 minus the
                // fraction mirrors them.
                double d0 = 1.0 - ((crOldInterval.Min - crNew.Min) / (crNew.Max - crNew.Min));
                double d1 = 1.0 - ((crOldInterval.Max - crNew.Min) / (crNew.Max - crNew.Min));

                // Reverse the parametrization
                NurbsCurve.ReverseParameterization();

                IwExtent1d rRangeAfter = NaturalInterval;

                // d1 and d0 swap roles so that the new minimum stays below the new maximum. For
                // example, with natural interval [0, 10] and old interval [2, 5], d0 = 0.8 and d1
                // = 0.5. If the natural interval is unchanged, the new interval is [5, 8].
                rNewInterval = new IwExtent1d(rRangeAfter.Evaluate(d1), rRangeAfter.Evaluate(d0), false);
            }
        }

        /// <summary>
        /// This function scales the NURBS curve by the parameter dScaleFactor;
        /// if the input dScaleFactor = 2.0 it doubles the size of the NURBS curve.
        /// </summary>
        /// <param name="dScaleFactor"></param>
        public void Scale(double dScaleFactor)
        {
            using IwAObject.EditScoper _EditScoper = new(this);

            IwAxis2Placement identityPlacement = new(false);
            // The same factor is used on all three axes, so shapes are kept. The control points
            // scale about the origin of the identity placement.
            IwVector3d scale = new(dScaleFactor, dScaleFactor, dScaleFactor);

            NurbsCurve.Transform(identityPlacement, scale);
        }

        /// <summary>
        /// кн  This function creates the NURBS curve data from a copy of a NurbsCurve.
        /// </summary>
        /// <param name="lDim"></param>
        /// <param name="cpNurbCurve"></param>
        public virtual void SetFromNurb(byte lDim, IwNurbsCurve cpNurbCurve)
        {
            m_eKnotType = IwKnotType.UnspecifiedKnots;

            Dimension = lDim;
            // A copy is stored, so later edits to cpNurbCurve do not reach this curve.
            NurbsCurve = new IwNurbsCurve(cpNurbCurve);
        }

        /// <summary>
        ///  This function swaps the input curve NurbsCurveGT pointer with the member variable.
        /// </summary>
        /// <param name="curve"></param>
        public void SwapNurbsCurves(IwBSplineCurve curve)
        {
            using var es = new IwAObject.EditScoper(this);

            // The other curve's data is read before it is overwritten. Passing false for the
            // delete flag keeps both objects alive, because each one now belongs to the other
            // curve.
            var p_curveNurb = curve.NurbsCurve;

            curve.SetNurbCurvePointer(this.NurbsCurve, false);
            this.SetNurbCurvePointer(p_curveNurb, false);
        }

        /// <summary>
        /// кн  This function sets the NURBS curve data from a curve pointer.
        /// </summary>
        /// <param name="pNurbCurve"></param>
        /// <param name="bOptDeleteOldNurb"></param>
        public virtual void SetNurbCurvePointer(IwNurbsCurve pNurbCurve, bool bOptDeleteOldNurb)
        {
            m_eKnotType = IwKnotType.UnspecifiedKnots;

            // Only the reference is stored; the data is not copied. The delete flag does not
            // affect anything here.
            m_nurbsCurve = pNurbCurve;
        }



        /// <summary>
        /// cpd  This function sets NURBS curve data from the NURBS curve data passed in and the
        ///      canonical form of lDegree, KNOT_LIST, CONTROL_POINT_LIST, WEIGHT_LIST, BSplineCurveForm and TrimInterval info
        /// </summary>
        /// <param name="lDimension"></param>
        /// <param name="lDegree"></param>
        /// <param name="crControlPointsList"></param>
        /// <param name="eBSplineCurveForm"></param>
        /// <param name="crKnotMultiplicities"></param>
        /// <param name="crKnots"></param>
        /// <param name="eKnotType"></param>
        /// <param name="cpOptWeights"></param>
        /// <param name="cpOptTrimInterval"></param>
        public void SetCanonical(byte lDimension, int lDegree, List<IwVector3d> crControlPointsList, 
            IwBSplineCurveForm eBSplineCurveForm, List<int> crKnotMultiplicities, List<double> crKnots, 
            IwKnotType eKnotType, List<double> cpOptWeights, IwExtent1d? cpOptTrimInterval = null)
        {
            m_eKnotType = IwKnotType.UnspecifiedKnots;
            CreateCanonical(lDimension, lDegree, crControlPointsList, eBSplineCurveForm, crKnotMultiplicities, crKnots,
                            eKnotType, cpOptWeights, cpOptTrimInterval, out IwBSplineCurve theBspline, true);

            // A temporary curve is built first, and its data is then swapped into this curve
            // inside one edit scope.
            using (IwAObject.EditScoper edit = new IwAObject.EditScoper(this))
            {
                byte dim = theBspline.Dimension;
                theBspline.Dimension = dim;
                Dimension = dim;

                // If this curve's data was borrowed, the borrowed flag moves to the temporary
                // curve together with the old data it receives in the swap. This curve is left
                // owning its new data.
                if(m_bNurbIsBorrowed)
                {
                    theBspline.m_bNurbIsBorrowed = true;
                    m_bNurbIsBorrowed = false;
                }

                // Swaps and sets the needed values.
                // Deletes the other internals.
                SwapNurbsCurves(theBspline);
                // After the swap, the temporary curve holds this curve's old data, and it is
                // unlinked.
                theBspline.Unlink();

            }
        }

        /// <summary>
        /// Sets the control point at index lIndex with the supplied input data.
        /// </summary>
        /// <param name="eCtrlPointForm"></param>
        /// <param name="lIndex"></param>
        /// <param name="crControlPoint"></param>
        /// <param name="dWeight"></param>
        public void SetControlPoint(IwControlPointFormType eCtrlPointForm, int lIndex, IwVector3d crControlPoint, double dWeight = 1.0)
        {
            using (IwAObject.EditScoper edit = new IwAObject.EditScoper(this))
            {
                IwNurbsCurve nurbsCurve = NurbsCurve;

                IwVector3d localControlPoint = crControlPoint;
                // Rational points are stored premultiplied by their weight. For example, (1, 2, 3)
                // with weight 2 is stored as (2, 4, 6).
                if (eCtrlPointForm == IwControlPointFormType.EuclidianRational)
                {
                    localControlPoint.x = crControlPoint.x * dWeight;
                    localControlPoint.y = crControlPoint.y * dWeight;
                    localControlPoint.z = crControlPoint.z * dWeight;
                }

                // A non-rational form always uses weight 1, whatever weight was passed in.
                if (eCtrlPointForm == IwControlPointFormType.EuclidianNonRational)
                    dWeight = 1.0;

                nurbsCurve.ControlPoints[lIndex] = localControlPoint;

                // A weight is written only when the curve already keeps weights. A non-rational
                // curve drops the weight.
                if (nurbsCurve.Weights.Count > 0)
                {   // change the weight
                    nurbsCurve.Weights[lIndex] = dWeight;
                }
            }
        }

        /// <summary>
        /// кн  This function sets the NURBS curve purely in an expert mode and skips all checking
        /// </summary>
        /// <param name="lDimension"></param>
        /// <param name="lDegree"></param>
        /// <param name="eBSplineCurveForm"></param>
        /// <param name="eEndKnotForm"></param>
        /// <param name="lNumKnots"></param>
        /// <param name="cadKnots"></param>
        /// <param name="eCtrlPointForm"></param>
        /// <param name="lCtrlPointStride"></param>
        /// <param name="cadCtrlPoints"></param>
        public void SetExpert(int lDimension, int lDegree, IwBSplineCurveForm eBSplineCurveForm,
            IwEndKnotFormType eEndKnotForm, int lNumKnots, List<double> cadKnots,
            IwControlPointFormType eCtrlPointForm, int lCtrlPointStride, double[] cadCtrlPoints)
        {
            using (IwAObject.EditScoper _IwAObjectEditScoper = new IwAObject.EditScoper(this))
            {
                m_eKnotType = IwKnotType.UnspecifiedKnots;

                // In the unclamped form, one extra knot is added at each end. For example, 5 input
                // knots become 7, and with degree 2 that gives 7 - 2 - 1 = 4 control points.
                if (IwEndKnotFormType.UnClamppedKnots == eEndKnotForm)
                    lNumKnots += 2;


                int lPoints = lNumKnots - lDegree - 1;
                using (Obtevia.ObjectPool.CheckoutList<IwVector3d>(lPoints, out List<IwVector3d> adControlPoints))
                {
                    ArrayListUtils.SetSize(adControlPoints, lPoints);

                    using (Obtevia.ObjectPool.CheckoutList<double>(lPoints, out List<double> adWeights))
                    {
                        ArrayListUtils.SetSize(adWeights, lPoints);

                        using (Obtevia.ObjectPool.CheckoutList<double>(lNumKnots, out List<double> adKnots))
                        {
                            ArrayListUtils.SetSize(adKnots, lNumKnots);

                            int iIndex = 0;

                            if (IwEndKnotFormType.UnClamppedKnots == eEndKnotForm)
                                adKnots[iIndex++] = cadKnots[0];

                            // lNumKnots is set back to the input knot count, so the loop below
                            // copies only cadKnots.
                            lNumKnots = eEndKnotForm == IwEndKnotFormType.UnClamppedKnots ? lNumKnots - 2 : lNumKnots;

                            for (int i = 0; i < lNumKnots; i++)
                                adKnots[iIndex++] = cadKnots[i];

                            if (IwEndKnotFormType.UnClamppedKnots == eEndKnotForm)
                                adKnots[iIndex] = cadKnots[lNumKnots - 1];

                            for (int i = 0; i < lPoints; i++)
                            {
                                // Each point takes lCtrlPointStride values laid out as x, y, then
                                // z when lDimension > 2, then w when the form is not Euclidean
                                // non-rational.
                                double x = cadCtrlPoints[i * lCtrlPointStride];
                                double y = cadCtrlPoints[(i * lCtrlPointStride) + 1];
                                double z = 0.0;
                                double w = 1;
                                int offset = 2;

                                if (lDimension > 2)
                                {
                                    z = cadCtrlPoints[(i * lCtrlPointStride) + 2];
                                    offset++;
                                }
                                else
                                {
                                    // For lDimension 2 or less, z is set to 1.0 and is not
                                    // multiplied by the weight.
                                    z = 1.0;
                                }

                                if (eCtrlPointForm != IwControlPointFormType.EuclidianNonRational)
                                {
                                    w = cadCtrlPoints[(i * lCtrlPointStride) + offset];
                                }
                                else
                                {
                                    w = 1;
                                }

                                // Only the Euclidean rational form is premultiplied here. The
                                // other rational form is taken as already homogeneous.
                                if (eCtrlPointForm == IwControlPointFormType.EuclidianRational)
                                {
                                    x *= w;
                                    y *= w;
                                    if (lDimension > 2)
                                    {
                                        z *= w;
                                    }
                                }

                                adControlPoints[i] = new IwVector3d(x, y, z);
                                adWeights[i] = w;
                            }

                            // An empty weight list is how a non-rational curve is stored.
                            if (IwControlPointFormType.EuclidianNonRational == eCtrlPointForm)
                                adWeights.Clear();

                            // A new curve object is created only when none exists yet. Otherwise
                            // the existing object is refilled in place, so any other holders of it
                            // see the new data.
                            if (null == NurbsCurvePointer)
                            {
                                NurbsCurve = new IwNurbsCurve(lDegree, new List<double>(adKnots), new List<IwVector3d>(adControlPoints), new List<double>(adWeights));
                            }
                            else
                            {
                                NurbsCurve.Degree = lDegree;

                                NurbsCurve.Weights.Clear();
                                NurbsCurve.Weights.AddRange(adWeights);

                                NurbsCurve.KnotVector.Clear();
                                NurbsCurve.KnotVector.AddRange(adKnots);

                                NurbsCurve.ControlPoints.Clear();
                                NurbsCurve.ControlPoints.AddRange(adControlPoints);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This function snaps the parameter to the curve's extent.
        /// </summary>
        /// <param name="rInterval"></param>
        /// <param name="dDistanceTolerance"></param>
        /// <param name="dCurveParameter"></param>
        /// <param name="bSuccessfulSnap"></param>
        /// <param name="rdSnappedParameter"></param>
        /// <param name="bOnBoundary"></param>
        public virtual void SnapInsideInterval(IwExtent1d rInterval, double dDistanceTolerance, double dCurveParameter, out bool bSuccessfulSnap, out double rdSnappedParameter, out bool bOnBoundary)
        {
            bOnBoundary = false;
            bSuccessfulSnap = false;
            rdSnappedParameter = 0.0;

            // The tolerance 1e-10 lets a parameter just outside the interval count as inside.
            if (rInterval.ContainsValue(dCurveParameter, 1e-10))
            {
                bSuccessfulSnap = true;
                rdSnappedParameter = dCurveParameter;
                if (IwMath.AreSame(dCurveParameter, rInterval.Min) ||
                    IwMath.AreSame(dCurveParameter, rInterval.Max))
                {
                    bOnBoundary = true;
                }
                return;
            }


            // An inside parameter returns above. An outside parameter above Max is snapped to Max
            // if its point lies within dDistanceTolerance of the point at Max.
            if (dCurveParameter < rInterval.Min)
            {
                IwVector3d pt1 = new IwVector3d();
                EvaluatePoint(dCurveParameter, out pt1);
                IwVector3d pt2 = new IwVector3d();
                EvaluatePoint(rInterval.Min, out pt2);

                // A parameter below Min is snapped only to Min, and only when the two evaluated
                // points are closer than dDistanceTolerance.
                if (pt1.DistanceBetween(pt2) < dDistanceTolerance)
                {
                    bSuccessfulSnap = true;
                    bOnBoundary = true;
                    rdSnappedParameter = rInterval.Min;
                    return;
                }
            }
            else
            {
                IwVector3d pt1 = new IwVector3d();
                EvaluatePoint(dCurveParameter, out pt1);
                IwVector3d pt2 = new IwVector3d();
                EvaluatePoint(rInterval.Max, out pt2);

                if (pt1.DistanceBetween(pt2) < dDistanceTolerance)
                {
                    bSuccessfulSnap = true;
                    bOnBoundary = true;
                    rdSnappedParameter = rInterval.Max;
                }
            }
        }

        /// <summary>
        /// кн  This function creates the subset curves of input curves that are broken at their discontinuities.
        /// </summary>
        /// <param name="eContinuityToSplit"></param>
        /// <param name="rResultingCurves"></param>
        public void SubdivideAtDiscontinuity(IwContinuityType eContinuityToSplit, List<IwBSplineCurve> rResultingCurves)
        {
            rResultingCurves.Clear();
            List<double> knots = new List<double>();
            List<IwContinuityType> continuityList = new List<IwContinuityType>();

            // get the knots
            GetKnots(knots);

            // get the Continuities
            CalculateContinuities(out IwContinuityType continuity, continuityList);

            // Each knot needs a continuity entry, because continuityList is indexed by knot
            // position.
            if (knots.Count != continuityList.Count)
            {
                IwAssert.Fails();
            }

            // knots[0] throws when the curve has no knots.
            double startValue = knots[0];
            // go through the knots, get the discontinuities
            // only get discontinuity up to requested type
            for (int i = 1; i < knots.Count; i++)
            {
                double knotValue = knots[i];
                // A piece ends at the last knot or at a knot whose continuity is at or below the
                // requested type. For example, knots [0, 1, 2, 3] with only knot 1 low enough give
                // the pieces [0, 1] and [1, 3].
                if (i == knots.Count - 1 || continuityList[i] <= eContinuityToSplit)
                {
                    //Subdivide and fill content 

                    IwBSplineCurve rResultCurve = new IwBSplineCurve(this);
                    // Each piece starts as a copy of the whole curve and is then trimmed to its
                    // own sub-interval.
                    rResultCurve.m_eKnotType = IwKnotType.UnspecifiedKnots;
                    IwExtent1d subInterval = new IwExtent1d(startValue, knotValue, false);
                    rResultCurve.Trim(ref subInterval);

                    rResultingCurves.Add(rResultCurve);
                    startValue = knotValue;
                }
            }
        }

        /// <summary>
        /// This function will conform all input curves so that the resulting curves will be
        /// more or less isoparametric for each curve.  This function is useful in a situation where you have 
        /// for example 2 long curves and want to generate a loft surface between these two curves
        /// the resulting surface between the two input curves will be nicely created if the control points
        /// are approximately located at the same positions and with approximately the same arc length between two
        /// control points.  This is not possible in all situations so this method needs to be used with care.
        /// With this method all input curves will be subdivided in equally long parts and every resulting
        /// curve is a precise NURBS curve with the same amount of control points.
        ///  
        /// </summary>
        /// <param name="crInputs"></param>
        /// <param name="lSubdivisions"></param>
        /// <param name="rResults"></param>
        public static void SyncronizeByArcLength(List<IwBSplineCurve> crInputs, int lSubdivisions, List<IwBSplineCurve> rResults)
        {
            rResults.Clear();

            IwBSplineCurve pDefCurve = crInputs[0];
            IwExtent1d defInterval = pDefCurve.NaturalInterval;

            // The tolerance grows with the length of the first curve. For example, a length of 5
            // gives (1 + 5) * 1e-8 = 6e-8.
            double tol = (1.0 + pDefCurve.ApproximateLength(defInterval, 10)) * 1e-10 * 100.0;
            List<double> parameters = new List<double>(32);
            List<double> firstPoints = new List<double>(32);
            using var divisions = Obtevia.ObjectPool.CheckoutList<IwSolution>(4, out List<IwSolution> aDivisions);
            {
                // This is 0.1% of the first curve's parameter length. For example, an interval of
                // length 10 gives 0.01.
                double firstPar = 0.001 * defInterval.Length;      // a good degenerate value 

                // At least 2 subdivisions are used, so every curve gets at least 3 equally spaced
                // points.
                if (lSubdivisions < 2)
                    lSubdivisions = 2;

                // For every input
                for (int i = 0; i < crInputs.Count; ++i)
                {
                    IwBSplineCurve p_input = crInputs[i];

                    IwExtent1d naturalInterval = p_input.NaturalInterval;
                    p_input.EquallySpacedPoints(naturalInterval.Min, naturalInterval.Max, lSubdivisions + 1, tol * 100.0, null, firstPoints);

                    // The parameters from the first curve are kept and reused for every curve.
                    // This gives all results the same parameterisation and the same number of
                    // control points.
                    if (0 == i)
                    {
                        parameters.Clear();
                        parameters.AddRange(firstPoints);
                    }

                    // Each output is a new curve. The inputs are not changed into outputs, and the
                    // results stay in input order.
                    p_input.CreateSyncronizeCurve(parameters, firstPoints, firstPar, 0, 0, out IwBSplineCurve output);
                    rResults.Add(output);
                }
            }
        }
        #endregion
    }
}
