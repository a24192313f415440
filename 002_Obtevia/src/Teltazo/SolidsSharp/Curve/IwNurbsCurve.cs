/*
 * Represents a NURBS curve as a shared basis (degree, knot vector, periodic flag, continuity) plus
 * parallel lists of control points and weights; an empty weight list marks the curve as
 * non-rational. The constructors build the basis, fill the two lists and run OnInitFields, which
 * rejects a curve whose knot count, degree and control point count disagree.
 * CreateControlPointCurve builds uniform clamped or closed knot vectors and hands them to
 * CreateCanonical, which expands knot multiplicities and packs points and weights into homogeneous
 * form before constructing the curve. Evaluation either runs the basis functions over the stored
 * lists or over caller-supplied homogeneous points, and converts the result back to 3D by dividing
 * by w when weights are present.
 */
using System;
using System.Collections.Generic;
using Obtevia;
using Obtevia.Utils;


namespace Teltazo.SolidsSharp.Curve
{
    [Serializable]
    public partial class IwNurbsCurve : Core.IwObject
    {
        /// <summary>
        /// Owns degree, knots and periodicity; most properties below read or write straight through
        /// to it.
        /// </summary>
        IwNurbsBasis m_basis;

        /// <summary>
        /// When the curve is rational these coordinates are stored already multiplied by their
        /// weight, which is why GetEuclidianCtrlPt divides by the weight and ComputePoint4d sums
        /// them without multiplying.
        /// </summary>
        List<Core.IwVector3d> m_controlPoints;
        /// <summary>
        /// Either empty (every weight taken as 1) or one entry per control point.
        /// </summary>
        List<double> m_weights;

        /// <summary>
        /// Returns false instead of throwing so each constructor can decide how to fail; it also
        /// forces the basis to report MathContinuity1 as its minimum internal continuity.
        /// </summary>
        override public bool OnInitFields()
        {
            if (m_basis.MinimumInternalContinuity != Core.IwContinuityType.MathContinuity1)
            {
                m_basis.MinimumInternalContinuity = Core.IwContinuityType.MathContinuity1;
            }

            if (m_basis.IsPeriodic)
            {
                // For a periodic curve the first Degree control points (and weights, if any) must
                // repeat as the last Degree ones.
                if (!CheckPeriodic(m_controlPoints, m_weights, m_basis.Degree))
                {
                    return false;
                }
            }
            // Standard NURBS size rule, knots = control points + degree + 1; for example degree 3
            // with 7 control points needs 11 knots.
            if ((m_basis.KnotVector.Count - m_basis.Degree - 1) != m_controlPoints.Count)
            {
                return false;
            }

            return true;
        }

        internal int Degree
        {
            get { return m_basis.Degree; }
            // Replaces the degree in the basis without re-checking it against the knots or control
            // points; OnInitFields is not rerun here.
            set
            {
                m_basis.Degree = value;
            }
        }

        internal List<double> KnotVector
        {
            get { return m_basis.KnotVector; }
            // Swaps the basis knot list for the given one without validating its length against
            // the control points.
            set
            {
                m_basis.KnotVector = value;
            }
        }

        internal int NumberKnots
        {
            get { return m_basis.NumberKnots; }
        }

        internal bool IsPeriodic
        {
            get { return m_basis.IsPeriodic; }
            set { m_basis.IsPeriodic = value; }
        }

        public List<Core.IwVector3d> ControlPoints
        {
            get { return m_controlPoints; }
            set { m_controlPoints = value; }
        }

        public List<double> Weights
        {
            get { return m_weights; }
            set { m_weights = value; }
        }

        /// <summary>
        /// Defaults to 3; CreateCanonical range-checks a dimension of 2 or 3, but no method shown
        /// here reads this value.
        /// </summary>
        internal byte Dimension { get { return _dimension; } set { _dimension = value; } }
        private byte _dimension = 3;

        internal Core.IwContinuityType MinInternalContinuity
        {
            get { return m_basis.MinimumInternalContinuity; }
        }

        internal List<Core.IwContinuityType> ContinuitiesAtKnots
        {
            get { return m_basis.ContinuitiesAtKnots; }
        }

        /// <summary>
        /// The control points arrive as 4D values; Calculate3dCPtsWs receives the two freshly sized
        /// lists to fill, and isEuclidianForm is passed on to it to say how the x, y, z parts are
        /// to be read.
        /// </summary>
        internal IwNurbsCurve(int degree, List<double> knotVector, List<Core.IwVector4d> controlPoints, bool isEuclidianForm = true)
        {
            m_basis = new IwNurbsBasis(degree, knotVector);
            m_controlPoints = new List<Core.IwVector3d>(controlPoints.Count);
            m_weights = new List<double>(controlPoints.Count);
            Calculate3dCPtsWs(controlPoints, m_controlPoints, m_weights, isEuclidianForm);
            // Throws rather than leave a half-built curve whose knot and control point counts
            // disagree.
            if (!OnInitFields())
            {
                throw new Core.IwException("cannot init IwNurbsCurve");
            }
        }

        internal IwNurbsCurve(int degree, List<double> knotVector, List<Core.IwVector3d> controlPoints, List<double> weights = null)
        {
            m_basis = new IwNurbsBasis(degree, knotVector);
            // Keeps the caller's list itself rather than a copy, so later changes to that list
            // change this curve.
            m_controlPoints = controlPoints;
            // A null weight list becomes an empty one, which the rest of the class treats as a
            // non-rational curve.
            m_weights = weights ?? new List<double>();
            if (!OnInitFields())
            {
                throw new Core.IwException("cannot init IwNurbsCurve");
            }
        }

        /// <summary>
        /// Leaves the basis and both lists null until they are assigned through the properties.
        /// </summary>
        public IwNurbsCurve()
        {
        }

        // makes a copy of the given curve
        internal IwNurbsCurve(IwNurbsCurve curve)
        {
            // The basis is copied through its own constructor and the two lists are new lists, so
            // adding or removing points on the copy doesn't touch the source; OnInitFields is not
            // run on copies.
            m_basis = new IwNurbsBasis(curve.m_basis);
            IsPeriodic = curve.IsPeriodic;
            m_controlPoints = new List<Core.IwVector3d>(curve.m_controlPoints);
            m_weights = new List<double>(curve.m_weights);
        }

        /// <summary>
        /// Lifts a scalar curve into 3D: each scalar control value becomes the x coordinate with y
        /// and z set to zero.
        /// </summary>
        internal IwNurbsCurve(IwNurbsCurve1d curve)
        {
            m_basis = new IwNurbsBasis(curve.m_basis);
            ControlPoints = Core.ArrayListUtils.CreateListWithSize<Core.IwVector3d>(curve.ControlPoints.Count, default(Core.IwVector3d));
            // The new weight list is empty, so the resulting curve is non-rational.
            m_weights = new List<double>();
            for (int i = 0; i < curve.ControlPoints.Count; i++)
            {
                ControlPoints[i] = new Core.IwVector3d(curve.ControlPoints[i], 0.0, 0.0);
            }
        }

        /// <summary>
        /// Checks that the first degree points match the last degree points; with 10 points and
        /// degree 3 it compares 0 with 7, 1 with 8 and 2 with 9.
        /// </summary>
        internal static bool CheckPeriodic(List<Core.IwVector4d> cPoints, int degree)
        {
            for (int i = 0; i < degree; i++)
            {
                if (cPoints[i] != cPoints[cPoints.Count - (degree - i)])
                    return false;
            }
            return true;
        }

        internal static bool CheckPeriodic(List<Core.IwVector3d> cPoints, List<double> weights, int degree)
        {
            for (int i = 0; i < degree; i++)
            {
                if (cPoints[i] != cPoints[cPoints.Count - (degree - i)])
                    return false;

                // Weights are compared only when there is a non-empty weight list, so a
                // non-rational curve is checked on positions alone.
                if (weights != null && weights.Count > 0 && weights[i] != weights[weights.Count - (degree - i)])
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Rejects consecutive control points closer than 1e-10 (squared distance below 1e-20) by
        /// throwing.
        /// </summary>
        private static void ValidateCPts( Core.IwVector4d[] controlPoints )
        {
            for (int i = 1; i < controlPoints.Length; i++)
            {
                if (controlPoints[i-1].DistanceBetweenSquared(controlPoints[i]) < 1.0e-20)
                {
                    throw new Core.IwException("duplicate control points are not allowed");
                }
            }
        }

        /// <summary>
        /// Same spacing test as the 4D overload, but only raises an assertion message instead of
        /// throwing.
        /// </summary>
        private static void ValidateCPts(Core.IwVector3d[] controlPoints)
        {
            for (int i = 1; i < controlPoints.Length; i++)
            {
                if (controlPoints[i - 1].DistanceBetweenSquared(controlPoints[i]) < 1.0e-20)
                {
                    Core.IwAssert.Message("duplicate control points are not allowed");
                }
            }
        }

        /// <summary>
        /// Builds a curve with uniformly spaced knots through the given control points, either as a
        /// closed periodic curve or as an open curve clamped at both ends.
        /// </summary>
        internal static void CreateControlPointCurve(int lDimension, int lDegree, List<Core.IwVector3d> crControlPointsList, List<double> cpOptWeights, bool bClosedPeriodic, out IwNurbsCurve rpNewBSplineCurve)
        {
            rpNewBSplineCurve = null;
            if (bClosedPeriodic)
            {
                // A closed curve can't have a degree above the number of points, so the degree is
                // lowered to the point count.
                if (crControlPointsList.Count < lDegree)
                {
                    lDegree = crControlPointsList.Count;
                }
                {
                    Core.IwVector3d start = crControlPointsList[0];
                    Core.IwVector3d end = crControlPointsList[crControlPointsList.Count - 1];
                    if (start.DistanceBetween(end) > 0.00001)
                    {
                        Core.IwAssert.Message("Possible Problem");
                        // Writes the last point over the first in the caller's list when the ends
                        // are more than 1e-5 apart, so the loop is forced closed.
                        crControlPointsList[0] = crControlPointsList[crControlPointsList.Count - 1];
                    }
                }

                // One knot per point plus degree extra knots at each end, each with multiplicity
                // 1.
                int crit_pts = crControlPointsList.Count + 2 * lDegree;
                List<int> mul =new List<int>(crit_pts);
                List<double> knots = new List<double>(crit_pts);

                for (int j = 0; j < crit_pts; j++)
                {
                    // Knots run from 0 in steps of 1/crit_pts and stop one step short of 1; for 5
                    // points at degree 3 this gives 11 knots 0, 1/11, ..., 10/11.
                    knots.Add( (double) ( j) / (double) (crit_pts) );
                    mul.Add(1);
                }

                List<Core.IwVector3d> ctrlPts = new List<Core.IwVector3d>();
                ctrlPts.AddRange(crControlPointsList);

                List<double> ctrlWts = new List<double>();

                List<double> cpWts = null;
                if (cpOptWeights != null && cpOptWeights.Count > 0)
                {
                    ctrlWts.AddRange(cpOptWeights);
                    cpWts = ctrlWts;
                }


                // Appends points 1 through degree-1 again to wrap the loop; with 5 points at
                // degree 3 this adds points 1 and 2, giving 7 points, which matches 11 knots - 3 -
                // 1.
                for (int j = 1; j < lDegree; j++)
                {
                    ctrlPts.Add(ctrlPts[j]);
                    if (cpWts != null)
                    {
                        // Weights are wrapped the same way so they stay one per control point.
                        ctrlWts.Add(ctrlWts[j]);
                    }
                }

                CreateCanonical(lDimension, lDegree, ctrlPts, mul, knots, cpWts, out rpNewBSplineCurve);
            }
            else
            {
                // An open curve needs at least degree+1 points, so the degree drops to count-1
                // when there are too few.
                if (crControlPointsList.Count <= lDegree)
                {
                    lDegree = crControlPointsList.Count - 1;
                }
                {
                    // Number of distinct knot values; for 6 points at degree 3 this is 4, namely
                    // 0, 1/3, 2/3 and 1.
                    int num_knots = crControlPointsList.Count - lDegree + 1;

                    List<int> mul = new List<int>(num_knots);
                    List<double> knots = new List<double>(num_knots);

                    // End knots get multiplicity degree+1 so the curve is clamped and passes
                    // through its first and last control points; with the example above the
                    // expanded vector has 4+1+1+4 = 10 knots, which is 6 points + 3 + 1.
                    mul.Add(lDegree + 1);
                    knots.Add(0.0);

                    for (int j = 1; j < num_knots - 1; j++)
                    {
                        knots.Add((double)(j) / ((double)num_knots - 1.0));
                        mul.Add(1);
                    }

                    mul.Add(lDegree + 1);
                    knots.Add(1.0);

                    // The caller's weight list is passed on as given; CreateCanonical requires it
                    // to be null or one weight per point.
                    CreateCanonical(lDimension, lDegree, crControlPointsList, mul, knots, cpOptWeights, out rpNewBSplineCurve);
                }
            }
        }

        /// <summary>
        /// Expands (distinct knot, multiplicity) pairs into a full knot vector, pairs each control
        /// point with its weight and constructs the curve from those homogeneous points.
        /// </summary>
        internal static void CreateCanonical(
            int lDimension,
            int lDegree,
            List<Core.IwVector3d> crControlPointsList,
            List<int> crKnotMultiplicities,
            List<double> crKnots,
            List<double> cpOptWeights,
            out IwNurbsCurve rpNewBSplineCurve)
        {

            // The temporary 4D list comes from a pool and goes back when the using block ends; the
            // curve constructor builds its own control point and weight lists.
            using (ObjectPool.CheckoutList<Core.IwVector4d>(crControlPointsList.Count, out var homPoints))
            {
                Core.ArrayListUtils.SetSize(homPoints, crControlPointsList.Count);

                // lDimension is only range-checked here, to 2 or 3; the degree must lie between 1
                // and 32.
                Core.IwAssert.RangeCheck(2, lDimension, 3);
                Core.IwAssert.RangeCheck(1, lDegree, 32);
                if (cpOptWeights != null && cpOptWeights.Count != crControlPointsList.Count)
                {
                    Core.IwAssert.Fails();
                }

                int num_knots = 0;
                for (int j = 0; j < crKnotMultiplicities.Count; j++)
                {
                    num_knots += crKnotMultiplicities[j];
                }

                List<double> knots = new List<double>(num_knots);
                // crKnots and crKnotMultiplicities are read in parallel, so both must have the
                // same length; knots 0 and 1 with multiplicities 4 and 4 expand to
                // 0,0,0,0,1,1,1,1.
                for (int j = 0; j < crKnots.Count; j++)
                {
                    double knot = crKnots[j];
                    for (int i = crKnotMultiplicities[j], k = 0; k < i; k++)
                    {
                        knots.Add(knot);
                    }
                }

                int max_cpt = crControlPointsList.Count;
                for (int lIndex = 0; lIndex < max_cpt; lIndex++)
                {
                    // Points without a weight list get weight 1.
                    double weight = 1.0;
                    if (cpOptWeights != null)
                    {
                        int num_weights = cpOptWeights.Count;
                        // Every weight is range-checked on each pass, and only the one at the
                        // current point index is kept.
                        for (int j = 0; j < num_weights; j++)
                        {
                            double optCpExtraWeight = cpOptWeights[j];

                            // Accepted weights lie between 0.01 and 10.
                            if (optCpExtraWeight > 10.0)
                            {
                                Core.IwAssert.Fails(); // weight is too large
                            }
                            if (optCpExtraWeight < 0.01)
                            {
                                Core.IwAssert.Fails(); // weight is too small
                            }
                            if (j == lIndex)
                            {
                                weight = optCpExtraWeight;
                            }
                        }
                    }
                    Core.IwVector3d cpoint = crControlPointsList[lIndex];
                    // x, y, z are the plain coordinates with w beside them, which is why the
                    // constructor is told the points are in Euclidean form.
                    homPoints[lIndex] = new Core.IwVector4d(cpoint.x, cpoint.y, cpoint.z, weight);
                }

                rpNewBSplineCurve = new IwNurbsCurve(lDegree, knots, homPoints, true);
            }
        }

        internal static void CreateDegenerateCurve(Core.IwVector4d point, out IwNurbsCurve curve)
        {
            // Degree 0 with knots 0 and 1 and one control point satisfies the knot count rule,
            // since 2 - 0 - 1 = 1, so the curve is a single point.
            curve = new IwNurbsCurve(0, new List<double>(2) { 0, 1 }, new List<Core.IwVector3d>(1) { (Core.IwVector3d)point }, null);
        }

        /// <summary>
        /// Allocates an 8 by 32 jagged array for basis function derivative data.
        /// </summary>
        internal static double[][] AllocBasisDerivatives()
        {
            double[][] basisData = new double[8][];
            for (int i = 0; i <= 7; i++) basisData[i] = new double[32];
            return basisData;
        }

        internal void EvaluatePoint(double param, out Core.IwVector3d point3d)
        {
            // Whether the curve is rational is decided only by whether weights are present.
            bool m_bRational = m_weights.Count > 0;
            if (m_bRational)
            {
                Core.IwVector4d point4d;
                ComputePoint4d(param, out point4d);
                // The stored coordinates are weighted, so dividing by the summed weight gives the
                // Euclidean point.
                point3d = new Core.IwVector3d(point4d.x / point4d.w, point4d.y / point4d.w, point4d.z / point4d.w);
            }
            else
            {
                ComputePoint3d(param, out point3d);
            }
        }

        /// <summary>
        /// Works on caller-supplied homogeneous points and knots instead of a curve instance.
        /// </summary>
        internal static void EvaluatePoint(int degree, bool isPeriodic, List<double> knots, List<Core.IwVector4d> hControlPoints, double param, out Core.IwVector3d point3d)
        {
            ComputePoint4d(degree, isPeriodic, knots, hControlPoints, param, out Core.IwVector4d point4d);
            // Skips the division when w is 1 within tolerance, which is always the case for
            // non-rational input.
            if (Core.IwMath.AreSame(point4d.w, 1.0))
            {
                point3d = new Core.IwVector3d(point4d.x, point4d.y, point4d.z);
                return;
            }
            point3d = new Core.IwVector3d(point4d.x / point4d.w, point4d.y / point4d.w, point4d.z / point4d.w);
        }


        /// <summary>
        /// Sums the basis functions of the span containing param against the homogeneous control
        /// points, giving a weighted point whose w is the rational denominator.
        /// </summary>
        internal void ComputePoint4d(double param, out Core.IwVector4d point4d)
        {
            point4d.x = point4d.y = point4d.z = point4d.w = 0.0;

            // Parameters outside the knot range are pulled to the nearest end, so evaluation never
            // leaves the curve.
            if (param > m_basis.m_knots[m_basis.m_knots.Count - 1])
            {
                param = m_basis.m_knots[m_basis.m_knots.Count - 1];
            }
            if (param < m_basis.m_knots[0])
            {
                param = m_basis.m_knots[0];
            }

            int limit = m_controlPoints.Count;
            int npoints = limit; //  includes any unclamped closed curve points
            if (m_basis.m_isPeriodic)
            {
                // For a periodic curve the last Degree points repeat the first ones, so limit is
                // the count of distinct points used to wrap indexes.
                limit -= Degree;
            }

            int order = Degree + 1;

            Span<double> basisFcns = stackalloc double[order];
            int span;

            m_basis.ComputeBasisFcns(param, basisFcns, out span);
            for (int j = 0; j <= Degree; j++)
            {
                if (m_basis.m_isPeriodic)
                {
                    // Control point indexes that fall off either end wrap around by limit; with 7
                    // points at degree 3, limit is 4, so index -1 becomes 3 and index 7 becomes 3.
                    if (span - Degree + j < 0)
                    {
                        point4d = point4d + basisFcns[j] * GetHomCtrlPt(limit + (span - Degree + j));
                    }
                    else if (span - Degree + j >= npoints)
                    {
                        point4d = point4d + basisFcns[j] * GetHomCtrlPt(span - Degree + j - limit);
                    }
                    else
                    {
                        point4d = point4d + basisFcns[j] * GetHomCtrlPt(span - Degree + j);
                    }
                }
                else
                {
                    // The non-periodic path reads m_weights directly, so it needs a weight per
                    // control point; EvaluatePoint only calls it when weights are present.
                    Core.IwVector3d controlPoint = m_controlPoints[span - Degree + j];
                    double weight = m_weights[span - Degree + j];
                    double basisFunc = basisFcns[j];
                    point4d.x += basisFunc * controlPoint.x;
                    point4d.y += basisFunc * controlPoint.y;
                    point4d.z += basisFunc * controlPoint.z;
                    point4d.w += basisFunc * weight;
                }
            }
        }

        /// <summary>
        /// Same span-based sum as the instance version, but over caller-supplied homogeneous
        /// points, building a temporary basis from the given degree and knots on each call.
        /// </summary>
        internal static void ComputePoint4d(int degree, bool isPeriodic, List<double> knots, List<Core.IwVector4d> hControlPoints, double param, out Core.IwVector4d point4d)
        {
            point4d.x = point4d.y = point4d.z = point4d.w = 0.0;

            if (param > knots[knots.Count - 1])
            {
                param = knots[knots.Count - 1];
            }
            else if (param < knots[0])
            {
                param = knots[0];
            }

            int limit = hControlPoints.Count;
            int npoints = limit; //  includes any unclamped closed curve points
            if (isPeriodic)
            {
                limit -= degree;
            }

            int order = degree + 1;

            IwNurbsBasis m_basis = new IwNurbsBasis(degree, knots);

            Span<double> basisFcns = stackalloc double[order];
            int span;

            m_basis.ComputeBasisFcns(param, basisFcns, out span);
            for (int j = 0; j <= degree; j++)
            {
                if (isPeriodic) {
                    if (span - degree + j < 0)
                    {
                        // Same wraparound as the instance method, with limit being the count of
                        // distinct points.
                        point4d = point4d + basisFcns[j] * hControlPoints[limit + (span - degree + j)];
                    }
                    else if (span - degree + j >= npoints)
                    {
                        point4d = point4d + basisFcns[j] * hControlPoints[span - degree + j - limit];
                    }
                    else
                    {
                        point4d = point4d + basisFcns[j] * hControlPoints[span - degree + j];
                    }
                }
                else
                {
                    point4d = point4d + basisFcns[j] * hControlPoints[span - degree + j];
                }
            }
        }

        /// <summary>
        /// Builds a scalar curve whose control values are this curve's weights, on the same degree
        /// and a copy of its knots.
        /// </summary>
        private IwNurbsCurve1d CreateWeightCurve()
        {
            return new IwNurbsCurve1d(Degree, new List<double>(KnotVector), new List<double>(m_weights));
        }

        private IwNurbsCurve1d CreateWeightDerivCurve(IwNurbsCurve1d weightCurve)
        {
            // Row 1 of the result holds the control values of the first derivative of the weight
            // curve.
            double[][] derivs = weightCurve.CurveDerivativeControlPts(1, 0, ControlPoints.Count - 1);
            var derivWeights = new List<double>(derivs[1].Length);
            for (int i = 0; i < derivs[1].Length; i++)
            {
                derivWeights.Add(derivs[1][i]);
            }
            // The derivative of a degree-p B-spline is a degree p-1 spline on the knot vector with
            // its first and last knot removed; for example 10 knots at degree 3 become 8 knots at
            // degree 2.
            var strippedKnots = new List<double>(NumberKnots - 2);
            for (var i = 1; i < NumberKnots - 1; i++)
            {
                strippedKnots.Add(KnotVector[i]);
            }

            var derivCurve = new IwNurbsCurve1d(Degree - 1, strippedKnots, derivWeights);

            return derivCurve;
        }

        /// <summary>
        /// Returns the weight w(u) in slot 0 and its first derivative w'(u) in slot 1, both
        /// evaluated on the scalar curves built by the two methods above.
        /// </summary>
        private void ComputeWeightDersDeBoor(double param, IwNurbsCurve1d weightCurve, IwNurbsCurve1d weightDerivCurve, out double[] weightDer)
        {
            weightDer = new double[2];

            // Clamped to the knot range the same way as point evaluation.
            if (param > m_basis.m_knots[m_basis.m_knots.Count - 1])
            {
                param = m_basis.m_knots[m_basis.m_knots.Count - 1];
            }
            if (param < m_basis.m_knots[0])
            {
                param = m_basis.m_knots[0];
            }

            weightDer[0] = weightCurve.ComputePointCornerCut(param);
            weightDer[1] = weightDerivCurve.ComputePointCornerCut(param);
        }

        internal void ComputeBasisDerivatives(double param, bool fromLeft, int numDerivatives, Span2d<double> basisDerivatives, out int span)
        {
            m_basis.ComputeBasisDerivatives(param, fromLeft, numDerivatives, basisDerivatives, out span);
        }

        /// <summary>
        /// Applies the three coefficients as given; with the quadratic Bernstein values (1-u)²,
        /// 2u(1-u) and u² this is the point at u, for example 0.25, 0.5 and 0.25 at u = 0.5.
        /// </summary>
        internal Core.IwVector3d ComputeDegree2Bezier(double u1Sq, double twouu1, double uSq, Core.IwVector3d p0, Core.IwVector3d p1, Core.IwVector3d p2)
        {
            Core.IwVector3d cvPoint;
            cvPoint.x = u1Sq * p0.x + twouu1 * p1.x + uSq * p2.x;
            cvPoint.y = u1Sq * p0.y + twouu1 * p1.y + uSq * p2.y;
            cvPoint.z = u1Sq * p0.z + twouu1 * p1.z + uSq * p2.z;

            return cvPoint;
        }

        /// <summary>
        /// Same blend as ComputeDegree2Bezier applied to the three scalar weights.
        /// </summary>
        internal double ComputeDegree2Weights(double u1Sq, double twouu1, double uSq, double w0, double w1, double w2)
        {
            double weight = u1Sq * w0 + twouu1 * w1 + uSq * w2;
            return weight;
        }


        internal void Evaluate1st(double param, bool fromLeft, out Core.IwVector3d crvPnt, out Core.IwVector3d firstDeriv)
        {
            // Evaluate fills entry 0 with the point and entry 1 with the first derivative when
            // asked for one derivative.
            Span<Core.IwVector3d> ders = stackalloc Core.IwVector3d[2];
            Evaluate(param, 1, fromLeft, ders);
            crvPnt = ders[0];
            firstDeriv = ders[1];
        }


        /// <summary>
        /// Evaluates a curve given as one set of power-basis coefficients per span between distinct
        /// knots; param must lie between the first and last distinct knot.
        /// </summary>
        internal Core.IwVector4d ComputePointPowerBasis(double param, Core.IwVector4d[][] powerBasisCoeffs, List<double> distinctKnots)
        {
            int firstSpanIndex = 0;
            int lastSpanIndex = distinctKnots.Count - 1;
            // The end of the last span is not inside any half-open span, so it is handled as the
            // local parameter 1 of the last span.
            if (param == distinctKnots[lastSpanIndex])
            {
                return IwNurbsMath.ComputePointPowerBasis(powerBasisCoeffs[lastSpanIndex - 1], 1.0);
            }
            else
            {
                int spanIndex = (firstSpanIndex + lastSpanIndex) / 2;
                // Binary search for the span with distinctKnots[i] <= param < distinctKnots[i+1].
                while ((param < distinctKnots[spanIndex]) || (param >= distinctKnots[spanIndex + 1]))
                {
                    if (param < distinctKnots[spanIndex])
                    {
                        lastSpanIndex = spanIndex;
                    }
                    else
                    {
                        firstSpanIndex = spanIndex;
                    }
                    spanIndex = (firstSpanIndex + lastSpanIndex) / 2;
                }
                // Maps param to a local 0..1 parameter in that span; with distinct knots 0, 0.5, 1
                // and param 0.75 the span is 1 and the local value is (0.75 - 0.5) / 0.5 = 0.5.
                return IwNurbsMath.ComputePointPowerBasis(powerBasisCoeffs[spanIndex], (param / (distinctKnots[spanIndex + 1] - distinctKnots[spanIndex])) - (distinctKnots[spanIndex] / (distinctKnots[spanIndex + 1] - distinctKnots[spanIndex])));
            }
        }

        internal Core.IwVector4d[] ComputePointDerivPowerBasis(double param, int nthDeriv, Core.IwVector4d[][] powerBasisCoeffs, List<double> distinctKnots)
        {
            // On periodic curves param is first replaced by the result of FindBetterParam before
            // the span search.
            if (IsPeriodic)
            {
                param = FindBetterParam(param);
            }

            int firstSpanIndex = 0;
            int lastSpanIndex = distinctKnots.Count - 1;
            if (param == distinctKnots[lastSpanIndex])
            {
                // As in ComputePointPowerBasis, the final knot uses the last span; here the
                // parameter itself is passed on, not a local value.
                return IwNurbsMath.ComputePointDerivPowerBasis(powerBasisCoeffs[lastSpanIndex - 1], nthDeriv, param);
            }
            else
            {
                int spanIndex = (firstSpanIndex + lastSpanIndex) / 2;
                while ((param < distinctKnots[spanIndex]) || (param >= distinctKnots[spanIndex + 1]))
                {
                    if (param < distinctKnots[spanIndex])
                    {
                        lastSpanIndex = spanIndex;
                    }
                    else
                    {
                        firstSpanIndex = spanIndex;
                    }
                    spanIndex = (firstSpanIndex + lastSpanIndex) / 2;
                }
                return IwNurbsMath.ComputePointDerivPowerBasis(powerBasisCoeffs[spanIndex], nthDeriv, param);
            }
        }

        internal int NumberControlPoints { get { return m_controlPoints.Count; } }

        /// <summary>
        /// Fills the caller's list, resized to the point count, with one (x, y, z, w) per control
        /// point, using w = 1 when the curve has no weights.
        /// </summary>
        internal void MakeCopyOfHControlPoints(List<Core.IwVector4d> hCpts)
        {
            int numControlPts = NumberControlPoints;
            Core.ArrayListUtils.SetSize(hCpts, numControlPts);
            for (int i = 0; i < numControlPts; i++)
            {
                Core.IwVector4d xyzw;
                Core.IwVector3d xyz = m_controlPoints[i];
                xyzw.x = xyz.x;
                xyzw.y = xyz.y;
                xyzw.z = xyz.z;
                if (m_weights.Count > 0)
                {
                    xyzw.w = m_weights[i];
                }
                else
                {
                    xyzw.w = 1.0;
                }
                hCpts[i] = xyzw;
            }
        }

        internal List<double> MakeCopyOfKnotVector()
        {
            return new List<double>(KnotVector);
        }

        /// <summary>
        /// Replaces control points and weights from homogeneous values, storing x, y, z unchanged
        /// beside the weight.
        /// </summary>
        internal void SetUsingHControlPoints(List<Core.IwVector4d> homogeneousControlPoints)
        {
            bool weightsAreAll1 = true;
            int numControlPts = homogeneousControlPoints.Count;
            Core.ArrayListUtils.SetSize(m_controlPoints, numControlPts);
            Core.ArrayListUtils.SetSize(m_weights, numControlPts);
            for (int i = 0; i < numControlPts; i++)
            {
                Core.IwVector4d xyzw = homogeneousControlPoints[i];
                double weight = xyzw.w;
                m_controlPoints[i] = new Core.IwVector3d(xyzw.x, xyzw.y, xyzw.z);
                m_weights[i] = weight;
                if (!Core.IwMath.AreSame(weight, 1.0))
                {
                    weightsAreAll1 = false;
                }
            }

            // If every weight is 1 within tolerance the list is emptied, so the curve becomes
            // non-rational.
            if (weightsAreAll1)
            {
                m_weights.Clear();
            }
        }

        /// <summary>
        /// Returns the stored coordinates with their weight, or with 1 when there are no weights.
        /// </summary>
        internal Core.IwVector4d GetHomCtrlPt(int index)
        {
            Core.IwVector3d controlPoint = m_controlPoints[index];
            Core.IwVector4d hControlPoint = new Core.IwVector4d(controlPoint.x, controlPoint.y, controlPoint.z, 1.0);
            if (m_weights.Count > 0)
            {
                hControlPoint.w = m_weights[index];
            }
            return hControlPoint;
        }

        /// <summary>
        /// Divides the stored weighted point by its weight to get back the Euclidean position, then
        /// puts the weight back into w.
        /// </summary>
        internal Core.IwVector4d GetHomCtrlPtInEuclidianSpace(int index)
        {
            Core.IwVector3d controlPoint = m_controlPoints[index];
            Core.IwVector4d hControlPoint = new Core.IwVector4d(controlPoint.x, controlPoint.y, controlPoint.z, 1.0);
            if (m_weights.Count > 0)
            {
                // Weights section
                double weight = m_weights[index];
                hControlPoint /= weight;
                hControlPoint.w = weight;
            }
            return hControlPoint;
        }

        /// <summary>
        /// Divides the stored weighted coordinates by the weight; non-rational points are returned
        /// unchanged.
        /// </summary>
        internal Core.IwVector3d GetEuclidianCtrlPt(int index)
        {
            Core.IwVector3d controlPoint = m_controlPoints[index];
            if (m_weights.Count > 0)
            {
                // Weights section
                double weight = m_weights[index];
                controlPoint.x /= weight;
                controlPoint.y /= weight;
                controlPoint.z /= weight;
            }
            return controlPoint;
        }

        internal static Core.IwVector3d GetEuclidianCtrlPt(List<Core.IwVector4d> hControlPoints, int index)
        {
            Core.IwVector4d hControlPoint = hControlPoints[index];
            // Skips the division when w is 1 within tolerance.
            if (Core.IwMath.AreSame(hControlPoint.w, 1.0))
            {
                return new Core.IwVector3d(hControlPoint.x, hControlPoint.y, hControlPoint.z);
            }
            return new Core.IwVector3d(hControlPoint.x / hControlPoint.w, hControlPoint.y / hControlPoint.w, hControlPoint.z / hControlPoint.w);
        }

        /// <summary>
        /// A clamped open curve starts at its first control point; a periodic curve does not, so it
        /// is evaluated at the first knot.
        /// </summary>
        internal Core.IwVector3d GetStartPoint()
        {
            if (!IsPeriodic)
            {
                return GetEuclidianCtrlPt(0);
            }
            EvaluatePoint(m_basis.m_knots[0], out Core.IwVector3d p);
            return p;
        }

        /// <summary>
        /// Mirrors GetStartPoint: last control point for an open curve, evaluation at the last knot
        /// for a periodic one.
        /// </summary>
        internal Core.IwVector3d GetEndPoint()
        {
            if (!IsPeriodic)
            {
                return GetEuclidianCtrlPt(NumberControlPoints - 1);
            }
            EvaluatePoint(m_basis.m_knots[NumberKnots - 1], out Core.IwVector3d p);
            return p;
        }

        internal static Core.IwVector3d GetStartPoint(int degree, bool isPeriodic, List<double> knots, List<Core.IwVector4d> hControlPoints)
        {
            if (!isPeriodic)
            {
                return GetEuclidianCtrlPt(hControlPoints, 0);
            }
            EvaluatePoint(degree, isPeriodic, knots, hControlPoints, knots[0], out Core.IwVector3d p);
            return p;
        }

        internal static Core.IwVector3d GetEndPoint(int degree, bool isPeriodic, List<double> knots, List<Core.IwVector4d> hControlPoints)
        {
            if (!isPeriodic)
            {
                return GetEuclidianCtrlPt(hControlPoints, hControlPoints.Count - 1);
            }
            EvaluatePoint(degree, isPeriodic, knots, hControlPoints, knots[knots.Count - 1], out Core.IwVector3d p);
            return p;
        }

        internal void GetEnds(out Core.IwVector3d start, out Core.IwVector3d end)
        {
            start = GetStartPoint();
            end = GetEndPoint();
        }

        /// <summary>
        /// Relies on the ends being control points, which only holds for open clamped curves, hence
        /// the assertion for periodic ones.
        /// </summary>
        internal void GetEndsWithWeights(out Core.IwVector3d start, out Core.IwVector3d end, out double startW, out double endW)
        {
            if (IsPeriodic)
            {
                Core.IwAssert.Message("Not Valid with Periodic Curves");
                Core.IwAssert.Fails();
            }
            start = GetEuclidianCtrlPt(0);
            end = GetEuclidianCtrlPt(NumberControlPoints - 1);
            // Both weights are 1 unless the curve is rational.
            startW = endW = 1.0;
            if (m_weights.Count > 0)
            {
                startW = m_weights[0];
                endW = m_weights[NumberControlPoints - 1];
            }
        }

        /// <summary>
        /// Returns the first control point in homogeneous form, which is the curve's start only
        /// when the curve is clamped.
        /// </summary>
        internal Core.IwVector4d GetHomStartPoint()
        {
            return GetHomCtrlPt(0);
        }

        internal Core.IwVector4d GetHomEndPoint()
        {
            return GetHomCtrlPt(NumberControlPoints - 1);
        }

        /// <summary>
        /// This method gets the number of spans in the bspline. There is at least one 
        /// span in any bsplines object, so the returnednumber of span will be at least 1. 
        /// </summary>
        /// <returns> the number of spans in the knotvector/bspline.</returns>
        internal int GetNumSpansInKnotVector()
        {
            int numberSpans = 0;
            List<double> knots = KnotVector;
            int numKnots = NumberKnots;
            int degree = Degree;
            // Counts non-zero intervals in the active knot range; for knots 0,0,0,0,0.5,1,1,1,1 at
            // degree 3, i runs over 3 and 4 and finds two spans.
            for (int i = degree; i < numKnots - degree - 1; i++)
            {
                if (!Core.IwMath.AreSame(knots[i], knots[i + 1]))
                {
                    numberSpans++;
                }
            }
            return numberSpans;
        }
    }
}
