using System;
using System.Buffers;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Construction;
using Teltazo.SolidsSharp.Core;
using Obtevia;

namespace Teltazo.SolidsSharp.Curve
{
    public partial class IwBSplineCurve : IwCurve
    {
        /// <summary>
        /// Joins two B-spline curves end to end into one curve. rpJoinedNurb stays null whenever
        /// the pieces cannot be made into one continuous composite.
        /// </summary>
        public static void CreateByJoiningTwoCurves(
            IwBSplineCurve cpCurve,
            IwBSplineCurve cpNextCurve,
            out IwBSplineCurve rpJoinedNurb)
        {
            rpJoinedNurb = null;
            
            // The original bspline curves get used as inputs at many different
            // levels. Joining them modifies their control points, which can
            // accidentally screw up other bits of code that use them.
            // Making copies to feed them in here, while not the fastest solution,
            // is the easiest to do and understand.
            IwBSplineCurve tempCopyCurve = new IwBSplineCurve(cpCurve);
            // Both inputs are copied, so the join never changes the caller's curves.
            IwBSplineCurve tempCopyNextCurve = new IwBSplineCurve(cpNextCurve);
                        
            var NurbList = new List<IwCurve> { tempCopyCurve, tempCopyNextCurve };
            // Only the first curve's bounding box sets the scale of the tolerance. Without a box
            // the method returns with no result.
            var nrBoundingBox = cpCurve.CalculateBoundingBox();
            if (nrBoundingBox == null)
                return;
            
             double dLength = nrBoundingBox.Value.DiagonalVector.Length();
            
            // The tolerance grows with the model size. For example, a diagonal of 100 gives eps =
            // 1.0e-5 * 101 = 1.01e-3, so the join tolerance passed below is 0.101.
            var eps = 1.0e-5 * (1 + dLength);
            List<IwCompositeCurve> completeOutputList = new List<IwCompositeCurve>();
            // Both position tolerances are 100 * eps. The zero arguments ask for no tangent or
            // curvature matching between the pieces.
            IwCompositeCurve.BuildCompositesFromCurves(NurbList, true, eps * 100.0, eps * 100.0, 0.0, 0.0, 0.0, 0.0, completeOutputList, default);
            // If > 1, composites are discontinuous
            if (completeOutputList.Count > 1)
                return;

            // Exactly one composite remains here, so the two pieces are already connected end to
            // end.
            completeOutputList[0].MakeCompositeNurb(out var bSplineCurve);

            if (bSplineCurve == null)
                return;
            rpJoinedNurb = bSplineCurve;
        }

        /// <summary>
        /// Moves the start of a closed curve to dSplitParam: the curve is split there and the two
        /// pieces are rejoined in the other order.
        /// </summary>
        public virtual IwCurve CreateBySplitAndJoinClosed(double dSplitParam)
        {
            // The tolerance is 1e-5 of the parameter range. On an interval of length 2 it is 2e-5.
            // A split this close to either end would leave an empty piece, so a plain copy is
            // returned instead.
            double dTolerance = NaturalInterval.Length * 1.0e-5;
            if (NaturalInterval.IsValueOnBoundary(dSplitParam, dTolerance))
            {
                return Copy();
            }

            // The split is done on a copy, so this curve keeps its shape.
            IwBSplineCurve curve = new IwBSplineCurve(this);
            curve.CreateBySplitCurve(dSplitParam, out var second);

            List<IwBSplineCurve> curvesToJoin = new List<IwBSplineCurve>(4);
            var secondBSpline = (IwBSplineCurve)second;
            
            IwAssert.NotNull(secondBSpline);
            
            // The piece after the split goes first, so the joined curve starts at dSplitParam and
            // ends where the old start was.
            curvesToJoin.Add(secondBSpline);
            curvesToJoin.Add(curve);

            IwBSplineCurve joinedCurve = CreateByJoining(curvesToJoin);
            IwAssert.NotNull(joinedCurve);
            return joinedCurve;
        }
        
        /// <summary>
        /// This constructor creates a spline with the specified topological dimension
        /// (curve, surface, or volume), degree, control points, knot multiplicities,
        /// knots, and so on.
        /// </summary>
        /// <param name="lDimension">1, 2, or 3.</param>
        /// <param name="lDegree">Integer polynomial degree, which is the maximum
        /// exponent value in the polynomial definition of the curve.</param>
        /// <param name="crControlPointsList">An array of IwControlPoints that describe
        /// an extent over the parametric U and V(where relevant) ranges of the curve,
        /// or over the parametric U, V, and W ranges of the volume.
        /// If the m_eBSplineCurveForm field does not specify something specific	
        /// e.g. IwBSplineCurveForm.NonUniformBSplineCurve), then this field is
        /// automatically assigned one of the following values. Periodic curves
        /// are always rational.
        /// 
        /// m_eBSplineCurveForm Value		Description						    
        ///     IwBSplineCurve.Unspecified Specific format of the curve is unknownd .
        ///     IwBSplineCurve.Polyline	The curve is a multi - segment polyline.
        ///     IwBSplineCurve.QuasiUniformOpen The curve is non - periodic.The curve is designed
        ///             such that its evaluator evaluates the control points as the actual points.
        ///     IwBSplineCurve.UniformBSplineCurve	The curve is non - periodic, assumed NURB, and
        ///             has constant knot spacing.Used if m_eBSplineCurveForm is not explicitly specified.
        ///     IwBSplineCurve.NonUniformBSplineCurve	The curve is non - periodic and assumed NURB
        ///             and has variable knot spacing.Used if m_eBSplineCurveForm is not explicitly specified.
        ///     IwBSplineCurve.CircularArc	The curve is a circle arc that is non-periodic and has rational control points.
        ///     IwBSplineCurve.EllipticArc	The curve is an ellipse arc that is non-periodic and has rational control points.
        ///     IwBSplineCurve.Hyperboloid	The surface is a NURB hyperboloid. The control points and weights were constructed in such a way
        ///             that the surface will appear to be a hyperboloid. It is nonperiodic.
        ///     IwBSplineCurve.Paraboloid	The surface is a NURB paraboloid. The control points and weights were constructed in such a way that
        ///             the surface will appear to be a paraboloid. It is nonperiodic.
        ///     IwBSplineCurve.InterpRule	The surface is an interpolated ruled surface between boundaries that are
        ///             circular arcs or NURB curves that are parallel and have the same parameterization over
        ///             the surface parameterization [ 0, 1].
        /// </param>
        /// <param name="eBSplineCurveForm">A variable of type IwBSplineCurveForm.
        /// It specifies the type of bspline curve to be constructed. If you want this constructor to use
        /// one of those values, you must specify it. Otherwise, this value is the algorithm's best guess.</param>
        /// <param name="crKnotMultiplicities">Integer multiplicity values defining
        /// the knot array. Each multiplicity corresponds to a given unique knot value.</param>
        /// <param name="crKnots">A list of doubles of knot values for this
        /// curve.</param>
        /// <param name="eKnotType">A variable of type IwKnotType.
        /// It specifies the general form of the knot spacing for this curve.
        /// If you want this constructor to use one of these values for knots, you must
        /// specify it. Otherwise, this value is the algorithm's best guess, based on the input
        /// knots. This value does not need to be consistent with the actual input knot array.</param>
        /// <param name="cpOptWeights">An optional list of doubles, weighs, that describe the acceleration of the respective
        /// control point within an extent over the parametric U and V (where relevant)
        /// ranges of the curve, or over the parametric U, V, and W ranges of the volume.
        /// A curve must be consistent with respect to its rationality. That is, weight and control points must either
        /// all be specified in the non-rational form or all be specified in the rational form, you cannot specify a single curve with nonuniform rationality.</param>
        /// <param name="cpOptTrimInterval">Optional parameter.</param>
        /// <throws><list type="Exception">
        /// <item>
        /// <term> <see cref="IwInvalidGivenDegreeException">IwException.kIwInvalidGivenDegree</see> </term>
        /// <description> If the IwBSplineCurveForm.QuasiUniformOpen is specified but the given degree and the number of control points do not support
        /// a quasi-uniform B-Spline curve. In such a B-Spline curve, there is exactly ONE internal knot that has multiplicity of (lDegree-1).
        /// For example, when NumberControlPoints=3, lDegree=3, the knots are {0, 1, 1, 2}. When NumberControlPoints=4, lDegree=3, the knots
        /// are {0, 1, 2, 2, 3}. And so on.
        /// In addition, if there are multiple internal knots, you should either specify each explicitly in the crKnotMultiplicities array, or else
        /// in this mode no crKnotMultiplicities at all, which causes automatic multiplicity assignment.In the first example
        /// you would specify { 2, 1, 1 }, respectively, and in the second example you would
        /// specify { 2, 1, 2, 1 } .
        /// <br /> -OR-
        /// <br />The parameter lDegree is less than 1.</description>
        /// </item>
        /// <item>
        /// <term> <see cref="IwInvalidGivenDegreeException">IwException.kIwNotImplemented</see> </term>
        /// <description> If lDimension is not equal to 3, except for the case in which eBSplineCurveForm is IwBSplineCurveForm.InterpRule.</description>
        /// </item>
        /// </list></throws>
        public static void CreateCanonical(byte lDimension,
            int lDegree,
            List<IwVector3d> crControlPointsList,
            IwBSplineCurveForm eBSplineCurveForm,
            List<int> crKnotMultiplicities,
            List<double> crKnots,
            IwKnotType eKnotType,
            List<double> cpOptWeights,
            IwExtent1d? cpOptTrimInterval,
            out IwBSplineCurve rpNewBSplineCurve,
            bool clampEnds = true)
        {
            // Allocates a new curve and hands every argument to PooledInit unchanged.
            rpNewBSplineCurve = new IwBSplineCurve();
            rpNewBSplineCurve.PooledInit(lDimension, lDegree, crControlPointsList, eBSplineCurveForm,
                crKnotMultiplicities, crKnots, eKnotType, cpOptWeights, cpOptTrimInterval, clampEnds);
        }

        /// <summary>
        /// Rebuilds NurbsCurve from this curve's own degree, knots, control points and, when
        /// rational, weights.
        /// </summary>
        public void MakeNewNurbsFromOld()
        {
            // Get the control points from the old curve
            // and create a new NURBs curve with them.
            int lNumCP = NumberControlPoints;
            int lNumNaturalKnots = NumberNaturalKnots;
            var nrePts = ArrayListUtils.CreateListWithSize(lNumCP, new IwVector3d());
            
            // Don't use IwNurbsCurves.GetKnotsRange() because it
            // ascertains the number of knots by querying the
            // m_lNumUnclampedInternalKnots and m_lDegree.  Since
            // we have a temp curve that was created on the fly
            // (see the code above) it won't have up-to-date info.
            var neKnots = ArrayListUtils.CreateListWithSize(lNumNaturalKnots, (double)0);
            // Reads all natural knots, from index 0 to lNumNaturalKnots - 1.
            GetKnotsExpert(0, lNumNaturalKnots - 1, neKnots);

            List<double> neWeights = null;
            // A weight list exists only for rational curves. For non-rational curves null is
            // passed on, so the new curve is non-rational too.
            if (IsRational)
            {
                neWeights = new List<double>();
                ArrayListUtils.SetSize(neWeights, lNumCP);
            }

            var ptHomogenous = new IwVector3d();
            double dWeight;
            for (int i = 0; i < lNumCP; i++)
            {
                //Note: If this curve is not rational, GetControlPoint() will return
                //a dWeight of 1.0, which we are ignoring in favor of checking if
                //the curve is rational in the if{} below.
                if (IsRational)
                {
                    // Rational points are read in homogeneous form together with their weights, so
                    // the rebuilt curve gets the same point and weight data back.
                    GetControlPoint(IwControlPointFormType.HomogeneousRational, i, ref ptHomogenous, out dWeight);
                    nrePts[i] = ptHomogenous;
                    neWeights[i] = dWeight;
                }
                else
                {
                    GetControlPoint(IwControlPointFormType.NonRational, i, ref ptHomogenous, out _);
                    nrePts[i] = ptHomogenous;
                }
            }

            NurbsCurve = new IwNurbsCurve(Degree, neKnots, nrePts, neWeights);
        }
        
        /// <summary>
        /// Static helper method that creates a circle segment IwBSplineCurve.
        /// </summary>
        /// <param name="dimensionOfResult">Dimension of the spline result, kDimension2 or kDimension3.</param>
        /// <param name="referenceFrame">Reference frame of the circle. If NULL, the global X-Y plane is used.</param>
        /// <param name="radius">Radius of the circle arc.</param>
        /// <param name="startAngle">The start of the arc, in degrees, before reaching the IwAxis2Placement.m_ptLocation.
        ///   It is measured from the frame's y-axis toward its x-axis.</param>
        /// <param name="endAngle">The end of the arc, in degrees, if no offset from the IwAxis2Placement.m_ptLocation.
        ///   It is measured from the frame's y-axis toward its x-axis.</param>
        /// <param name="parameterization">Parameterization options flags.</param>
        /// <param name="optArcNum"></param>
        /// <returns>The new circle segment curve.</returns>
        /// <exception cref="IwInvalidGivenArgumentException">
        /// <para><see cref="IwException.kIwNonTrivialAxis2Placement"/></para>
        /// <para><see cref="IwException.kIwRangeError"/></para>
        /// </exception>
        public static IwBSplineCurve CreateCircleSegment(
            byte dimensionOfResult,
            in IwAxis2Placement referenceFrame,
            double radius,
            double startAngle,
            double endAngle,
            IwNurbCircleParam parameterization = IwNurbCircleParam.Quadric,
            int? optArcNum = null)
        {
            // The radius must be positive, and the result may only be 2D or 3D.
            IwAssert.IsTrue(radius > 0.0);
            // User only gets to choose between 2D and 3D
            IwAssert.RangeCheck((int)IwGeometricDimensionType._2d, (int)dimensionOfResult, (int)IwGeometricDimensionType._3d);

            // Constrain the angles
            var finalRange = new IwPeriodicExtent1d(startAngle, endAngle, 360);
            
            IwNurbsCurve nurbCurve;
            IwNurbsCurve.CreateCircleSegment(referenceFrame, radius, finalRange.Min, finalRange.Max, parameterization, out nurbCurve, optArcNum);
            
            // The result is marked as a circular arc so its form is known later.
            return new IwBSplineCurve(dimensionOfResult, nurbCurve) { m_eBSplineCurveForm = IwBSplineCurveForm.CircularArc };
        }
        
        /// <summary>
        /// Builds a curve that uses the given points as control points. For an open curve the ends
        /// are clamped; for a closed curve the points wrap around.
        /// </summary>
        public static void CreateControlPointCurve(
            byte lDimension,
            int lDegree,
            List<IwVector3d> crControlPointsList,
            List<double> cpOptWeights,
            bool bClosedPeriodic,
            out IwBSplineCurve rpNewBSplineCurve)
        {
            rpNewBSplineCurve = null;
            
            if (bClosedPeriodic)
            {
                // A closed curve cannot have a degree above its point count, so the degree is
                // lowered to the count.
                if (crControlPointsList.Count < lDegree)
                {
                    lDegree = crControlPointsList.Count;
                }
                // Just in case they did not close the curve by pressing p at the last point.

                var ptFirstvec = crControlPointsList[0];
                var ptLast = crControlPointsList[crControlPointsList.Count - 1];
                // The first and last points must meet for the curve to close. If they are more
                // than 1e-5 apart, the first point is moved onto the last one.
                if (ptFirstvec.DistanceBetween(ptLast) > 1e-5)
                {
                    IwAssert.Message("Possible Problem");
                    // This writes into the caller's list.
                    crControlPointsList[0] = crControlPointsList[crControlPointsList.Count - 1];
                }

                using var controlPointsCheckout = ObjectPool.CheckoutList<IwVector3d>(crControlPointsList.Count, out var controlPoints);
                controlPoints.AddRange(crControlPointsList);
                
                using var weightsCheckout = ObjectPool.CheckoutList<double>(crControlPointsList.Count, out var weights);
                List<double> finalWeightsList = null;
                if (cpOptWeights != null && cpOptWeights.Count > 0)
                {
                    weights.AddRange(cpOptWeights);
                    finalWeightsList = weights;
                }
                
                // Appends points 1 to degree-1 again after the last point. Because the first and
                // last points are equal, the end overlaps the start by degree spans, and the curve
                // closes smoothly. With degree 3, points 1 and 2 are appended, and their weights
                // too when weights were given.
                for (int i = 1; i < lDegree; ++i)
                {
                    controlPoints.Add(controlPoints[i]);
                    if (finalWeightsList != null)
                    {
                        weights.Add(weights[i]);
                    }
                }

                // The knot count is the number of control points after the wrap plus degree + 1.
                // For example, 5 points of degree 3 become 7 control points and 5 + 6 = 11 knots.
                int nNumKnots = crControlPointsList.Count + 2*(lDegree);
                using var knotMultithitiesCheckout = ObjectPool.CheckoutList<int>(nNumKnots, out var knotMultiplicites);
                using var knotsCheckout = ObjectPool.CheckoutList<double>(nNumKnots, out var closedKnots);
                for (int i = 0; i < nNumKnots; ++i)
                {
                    // The knots are evenly spaced on [0,1], each with multiplicity 1. With 11
                    // knots they are 0, 0.1, ..., 1.0.
                    closedKnots.Add((double)i / (nNumKnots - 1));
                    knotMultiplicites.Add(1);
                }

                CreateCanonical(lDimension, lDegree, controlPoints,
                    IwBSplineCurveForm.Unspecified, knotMultiplicites, closedKnots, 
                    IwKnotType.UnspecifiedKnots, finalWeightsList, null,
                    out var bSplineCurve);

                var trimInterval = new IwExtent1d(0.0, 1.0);
                // The resulting curve is given the [0,1] interval.
                bSplineCurve.AdjustSTEPInterval(trimInterval);

                rpNewBSplineCurve = bSplineCurve;
                return;
            }
            
            // An open curve needs at least degree + 1 control points. If there are fewer, the
            // degree drops to count - 1. For example, 3 points requested at degree 3 give degree
            // 2.
            if (crControlPointsList.Count <= lDegree)
            {
                lDegree = (crControlPointsList.Count - 1);
            }
            
            // This is the number of distinct knots. The two end knots have multiplicity degree + 1
            // so the curve starts and ends on its first and last control points. For example, 6
            // points of degree 3 give 4 distinct knots, 0, 1/3, 2/3 and 1, with multiplicities 4,
            // 1, 1, 4: 10 knots, which is 6 + 3 + 1.
            int nknotMults = crControlPointsList.Count - lDegree + 1;

            using var kmCheckout = ObjectPool.CheckoutList<int>(nknotMults, out var knotMultiplicities);
            using var kCheckout = ObjectPool.CheckoutList<double>(nknotMults, out var knots);
            knotMultiplicities.Add(lDegree + 1);
            knots.Add(0.0);
            for (int i = 1; i < (nknotMults - 1); ++i)
            {
                knots.Add((double)i / (nknotMults - 1));
                knotMultiplicities.Add(1);
            }

            knotMultiplicities.Add(lDegree + 1);
            knots.Add(1.0);
            
            CreateCanonical(lDimension, lDegree, crControlPointsList, 
                IwBSplineCurveForm.Unspecified, knotMultiplicities, knots,
                IwKnotType.UnspecifiedKnots, cpOptWeights, null, out var nurbsCurve);

            rpNewBSplineCurve = nurbsCurve;
        }
        
        /// <summary>
        /// Builds a degree-1 curve whose two control points are the same point, so every parameter
        /// gives crPoint. The knots are {0,0,1,1}.
        /// </summary>
        public static void CreateDegenerateCurve(
            int lDimensionOfResult,
            in IwVector3d crPoint,
            out IwBSplineCurve rpNewBSplineCurve)
        {
            using var controlPointsCheckout = ObjectPool.CheckoutList<IwVector3d>(2, out var controlPoints);
            controlPoints.Add(crPoint);
            controlPoints.Add(crPoint);

            using var knotsCheckout = ObjectPool.CheckoutList<double>(2, out var knots);
            knots.Add(0.0);
            knots.Add(1.0);

            using var multiplicitiesCheckout = ObjectPool.CheckoutList<int>(2, out var multiplicities);
            // Multiplicity 2 on both ends is degree + 1 for a linear curve, which clamps it to its
            // two control points.
            multiplicities.Add(2);
            multiplicities.Add(2);
            
            CreateCanonical((byte)lDimensionOfResult, 1, controlPoints, IwBSplineCurveForm.Unspecified,
                multiplicities, knots, IwKnotType.UnspecifiedKnots, null, null, out rpNewBSplineCurve);
        }

        /// <summary>
        /// Static helper method that creates a new IwBSplineCurve object with the specified parameters.
        /// </summary>
        /// <param name="dimension">Dimension of the spline result, kDimension2 or kDimension3.</param>
        /// <param name="point">The point for a degenerate curve result.</param>
        /// <returns>The new degenerate curve</returns>
        public static IwBSplineCurve CreateDegenerateCurve(
            int dimension,
            in IwVector3d point)
        {
            CreateDegenerateCurve(dimension, in point, out var degeneratePoint);
            return degeneratePoint;
        }

        /// <summary>
        /// Static helper method that creates an IwBSplineCurve interpolating the given points.
        /// </summary>
        /// <param name="crPointsToInterpolate">Points to fit curve around.</param>
        /// <param name="crVectorsToInterpolate">Tangent constraints at the end points.</param>
        /// <param name="lDimensionOfResult">kDimension2 or kDimension3, the dimension of the spline result.</param>
        public static void CreateInterpolatingCurve(
            IwCurveParameterizationType eParameterization,
            byte lDimensionOfResult,
            int lDegree,
            List<IwVector3d> crPointsToInterpolate,
            List<IwVector3d> crVectorsToInterpolate,
            List<IwVector3d> cpMoreVectorsToInterpolate,
            out IwBSplineCurve rpNewBSplineCurve)
        {
            CreateInterpolatingCurve(eParameterization,lDimensionOfResult, lDegree, crPointsToInterpolate, null, crVectorsToInterpolate, cpMoreVectorsToInterpolate, out rpNewBSplineCurve);        }

        /// <summary>
        /// Interpolates the points, optionally with tangents (crVectorsToInterpolate) and curvature
        /// vectors (cpMoreVectorsToInterpolate). If parametersOfPoints is null, the parameters come
        /// from eParameterization.
        /// </summary>
        public static void CreateInterpolatingCurve(
            IwCurveParameterizationType eParameterization,
            byte lDimensionOfResult,
            int lDegree,
            List<IwVector3d> crPointsToInterpolate,
            List<double> parametersOfPoints,
            List<IwVector3d> crVectorsToInterpolate,
            List<IwVector3d> cpMoreVectorsToInterpolate,
            out IwBSplineCurve rpNewBSplineCurve)
        {
            rpNewBSplineCurve = null;
            // If there are just two points, and tangents, we can founds a faster method for this.
            
            // Create line segment
            if (crPointsToInterpolate.Count == 2)
            {
                // Two points without tangents give a straight segment, raised to lDegree when that
                // is above 1.
                if (crVectorsToInterpolate == null || crVectorsToInterpolate.Count == 0)
                {
                    IwCurve tmpCurve = IwCurve.CreateLineSegment(lDimensionOfResult, false, crPointsToInterpolate[0], crPointsToInterpolate[1]);
                    rpNewBSplineCurve = tmpCurve as IwBSplineCurve;

                    if (lDegree > 1)
                    {
                        rpNewBSplineCurve.DegreeElevate(lDegree);
                    }

                    return;
                }
            }
            
            //Create cubic bezier
            if (crPointsToInterpolate.Count == 2 && crVectorsToInterpolate.Count == 2)
            {
                using var checkoutToInterpolate = ObjectPool.CheckoutList<IwVector3d>(crPointsToInterpolate.Count, out var pointsToInterpolate);
                using var checkoutVectorsToInterpolate = ObjectPool.CheckoutList<IwVector3d>(crVectorsToInterpolate.Count, out var vectorsToInterpolate); 
                using var checkoutMoreVectorsToInterpolate = ObjectPool.CheckoutList<IwVector3d>(cpMoreVectorsToInterpolate?.Count ?? 16, out var moreVectorsToInterpolate); 

                pointsToInterpolate.AddRange(crPointsToInterpolate);
                vectorsToInterpolate.AddRange(crVectorsToInterpolate);

                // Extra vectors are used only in start/end pairs. An odd count is ignored
                // completely.
                if (cpMoreVectorsToInterpolate != null
                    && cpMoreVectorsToInterpolate.Count%2 == 0)
                {
                    moreVectorsToInterpolate.AddRange(cpMoreVectorsToInterpolate);
                }
                
                // Each end gets its point, its tangent, and one further vector per pair. For
                // example, 4 extra vectors give nPoints = 4.
                int nPoints = 2 + (moreVectorsToInterpolate.Count / 2);
                
                // p1 holds the data for the start and p2 the data for the end, in the order point,
                // tangent, further vectors.
                Span<IwVector3d> p1 = stackalloc IwVector3d[nPoints];
                Span<IwVector3d> p2 = stackalloc IwVector3d[nPoints];
                
                p1[0] = pointsToInterpolate[0];
                p2[0] = pointsToInterpolate[1];
                p1[1] = vectorsToInterpolate[0];
                p2[1] = vectorsToInterpolate[1];

                if (moreVectorsToInterpolate.Count > 0)
                {
                    int nCount = moreVectorsToInterpolate.Count;
                    int nCounter = 2;
                    for (int i = 0; i < nCount; i += 2)
                    {
                        // Even entries of the extra vectors belong to the start and odd entries to
                        // the end.
                        p1[nCounter] = moreVectorsToInterpolate[i];
                        p2[nCounter] = moreVectorsToInterpolate[i+1];
                        nCounter++;
                    }
                }

                IwBSplineCurve curve = null;
                if (CreateInterpolateHermiteCurve(p1, p2, out curve) != IwStatus.Success)
                {
                    IwAssert.Fails();
                    return;
                }

                if (curve == null)
                {
                    IwAssert.Fails();
                    return;
                }

                rpNewBSplineCurve = curve;
                return;
            }

            // Setup match points.
            // Basically we go thrrough all the points to interpolate and find their "parameters".
            // We divide up curve so that the parameters are
            //     1/(N-1) apart, where N is number of points to interpolate.
            // Basically the parameter is set by the ordering of the points
            using var paramsCheckout = ObjectPool.CheckoutList<double>(
                parametersOfPoints?.Count ?? crPointsToInterpolate.Count,
                out var parameters);

            if (parametersOfPoints != null)
            {
                parameters.AddRange(parametersOfPoints);
            }
            else
            {
                // With uniform spacing, 4 points get the parameters 0, 1/3, 2/3 and 1.
                double dIncrement = 1.0 / (crPointsToInterpolate.Count - 1);

                if (eParameterization == IwCurveParameterizationType.Uniform)
                {
                    for (int i = 0; i < crPointsToInterpolate.Count; i++)
                    {
                        double dCurrentParam = i * dIncrement;
                        parameters.Add(dCurrentParam);
                    }
                }

                if (eParameterization == IwCurveParameterizationType.ChordLength)
                {
                    parameters.Add(0.0);
                    double total = 0.0;

                    for (int i = 1; i < crPointsToInterpolate.Count; i++)
                    {
                        // Chord length uses the sum of the gaps between neighbouring points. For
                        // example, gaps of 1, 2 and 1 give a total of 4 and the parameters 0,
                        // 0.25, 0.75 and 1.
                        total += crPointsToInterpolate[i - 1].DistanceBetween(crPointsToInterpolate[i]);
                    }

                    for (int i = 1; i < crPointsToInterpolate.Count; i++)
                    {
                        double x = crPointsToInterpolate[i - 1].DistanceBetween(crPointsToInterpolate[i]);
                        double inc = x / total;
                        parameters.Add(parameters[parameters.Count - 1] + inc);
                    }
                }

                if (eParameterization == IwCurveParameterizationType.Centripetal)
                {
                    parameters.Add(0.0);
                    double total = 0.0;

                    for (int i = 1; i < crPointsToInterpolate.Count; i++)
                    {
                        // Centripetal works like chord length but uses the square root of each
                        // gap. For example, gaps of 1, 4 and 1 give square roots 1, 2 and 1, and
                        // the same parameters 0, 0.25, 0.75 and 1.
                        total += System.Math.Sqrt(crPointsToInterpolate[i - 1].DistanceBetween(crPointsToInterpolate[i]));
                    }

                    for (int i = 1; i < crPointsToInterpolate.Count; i++)
                    {
                        double x = System.Math.Sqrt(crPointsToInterpolate[i - 1].DistanceBetween(crPointsToInterpolate[i]));
                        double inc = x / total;
                        parameters.Add(parameters[parameters.Count - 1] + inc);
                    }
                }

                // The last computed value is replaced with exactly 1.0, so rounding in the sums
                // cannot leave the end slightly off 1.
                if (parameters.Count > 0)
                {
                    ArrayListUtils.RemoveLast(parameters);
                }

                parameters.Add(1.0);
            } // if(!parametersOfPoints)

            int nVariationaltSize = 0;
            if (crVectorsToInterpolate != null)
            {
                nVariationaltSize = crVectorsToInterpolate.Count;
            }

            if (cpMoreVectorsToInterpolate != null)
            {
                nVariationaltSize += cpMoreVectorsToInterpolate.Count;
            }

            // This sizes the variational system: 3, plus 2 per point, plus one per constraint
            // vector. For example, 4 points and 2 tangents give 3 + 8 + 2 = 13.
            int variationalSize = 3 + (2 * crPointsToInterpolate.Count) + nVariationaltSize; //Add 3 for safety
            
            double startOfParameters = parameters[0];
            
            var interval = new IwExtent1d(startOfParameters, parameters[parameters.Count - 1]);
            using (var vc = new IwVariationalCurve(variationalSize, interval))
            {
                // create K matrix
                vc.CalculateKMatrix();

                for (int i = 0; i < crPointsToInterpolate.Count; i++)
                {
                    // Every point is pinned at its own parameter.
                    vc.AddPointConstraint(parameters[i], crPointsToInterpolate[i]);
                }

                if (crVectorsToInterpolate != null)
                {
                    // When there is one tangent per point, each tangent goes at its point's
                    // parameter.
                    if (crVectorsToInterpolate.Count == parameters.Count)
                    {
                        for (int i = 0; i < crVectorsToInterpolate.Count; i++)
                        {
                            vc.AddTangentConstraint(parameters[i], crVectorsToInterpolate[i]);
                        }
                    }
                    else
                    {
                        // Otherwise the vector at index 1 is placed at the end parameter, and
                        // every other vector at the start parameter.
                        for (int i = 0; i < crVectorsToInterpolate.Count; i++)
                        {
                            double dpos = i * 1.0;
                            if (parameters != null && parameters.Count > 0)
                            {
                                dpos = parameters[0];

                                if (i == 1)
                                {
                                    dpos = parameters[parameters.Count - 1];
                                }
                            }

                            vc.AddTangentConstraint(dpos, crVectorsToInterpolate[i]);
                        }
                    }
                }

                if (cpMoreVectorsToInterpolate != null)
                {
                    if (cpMoreVectorsToInterpolate.Count == parameters.Count)
                    {
                        for (int i = 0; i < cpMoreVectorsToInterpolate.Count; i++)
                        {
                            vc.AddCurvatureConstraint(parameters[i], cpMoreVectorsToInterpolate[i]);
                        }
                    }
                    else
                    {
                        // Curvature vectors follow the same placement rules as the tangents.
                        for (int i = 0; i < cpMoreVectorsToInterpolate.Count; i++)
                        {
                            double dpos = i * 1.0;
                            if (parameters != null && parameters.Count > 0)
                            {
                                dpos = parameters[0];

                                if (i == 1)
                                {
                                    dpos = parameters[parameters.Count - 1];
                                }
                            }

                            vc.AddCurvatureConstraint(dpos, cpMoreVectorsToInterpolate[i]);
                        }
                    }
                }

                rpNewBSplineCurve = vc.CreateVariationalCurve();
            }
            // The first and last control points are set exactly on the end points to interpolate,
            // so the curve ends there exactly.
            rpNewBSplineCurve.SetControlPoint(IwControlPointFormType.NonRational, 0, crPointsToInterpolate[0]);
            rpNewBSplineCurve.SetControlPoint(IwControlPointFormType.NonRational, rpNewBSplineCurve.NumberControlPoints - 1, crPointsToInterpolate[crPointsToInterpolate.Count - 1]);
        }

        /// <summary>
        /// Interpolates the points with derivative constraints only at the ends. In each list,
        /// index 0 is the tangent and index 1, if present, the curvature vector. A list given in
        /// parametersOfPoints is used as it stands.
        /// </summary>
        public static void CreateInterpolatingCurveWithDerivatives(
            IwCurveParameterizationType eParameterization,
            List<IwVector3d> crPointsToInterpolate,
            List<double> parametersOfPoints,
            List<IwVector3d> startDerivatives,
            List<IwVector3d> endDerivatives,
            out IwBSplineCurve rpNewBSplineCurve)
        {
            rpNewBSplineCurve = null;
            
            // Setup match points.
            // Basically, we go through all the points to interpolate and find their "parameters".
            // We divide up curve so that the parameters are
            //     1/(N-1) apart, where N is number of points to interpolate.
            // Basically the parameter is set by the ordering of the points
            List<double> parameters = parametersOfPoints;
            
            // If there are just two points, and tangents, we can founds a faster method for this.
           
            // Create line segment
            if (crPointsToInterpolate.Count == 2)
            {
                // Two points with no derivatives give a straight segment raised to degree 3.
                if (endDerivatives.Count == 0 && startDerivatives.Count == 0)
                {
                    IwCurve tmpCurve = IwCurve.CreateLineSegment((byte)IwGeometricDimensionType._3d, false, crPointsToInterpolate[0], crPointsToInterpolate[1]);
                    rpNewBSplineCurve = tmpCurve as IwBSplineCurve;
                    rpNewBSplineCurve.DegreeElevate(3);
                    return;
                }
            }

            if (parametersOfPoints == null)
            {
                // Parameters computed here follow the same rules as in CreateInterpolatingCurve:
                // uniform, chord length or centripetal, with the last value forced to 1.0.
                parameters = new List<double>();
                double dIncrement = 1.0 / (crPointsToInterpolate.Count - 1);

                if (eParameterization == IwCurveParameterizationType.Uniform)
                {
                    for (int i = 0; i < crPointsToInterpolate.Count; i++)
                    {
                        double dCurrentParam = i * dIncrement;
                        parameters.Add(dCurrentParam);
                    }
                }

                if (eParameterization == IwCurveParameterizationType.ChordLength)
                {
                    parameters.Add(0.0);
                    double total = 0.0;

                    for (int i = 1; i < crPointsToInterpolate.Count; i++)
                    {
                        total += crPointsToInterpolate[i - 1].DistanceBetween(crPointsToInterpolate[i]);
                    }

                    for (int i = 1; i < crPointsToInterpolate.Count; i++)
                    {
                        double x = crPointsToInterpolate[i - 1].DistanceBetween(crPointsToInterpolate[i]);
                        double inc = x / total;
                        parameters.Add(parameters[parameters.Count - 1] + inc);
                    }
                }

                if (eParameterization == IwCurveParameterizationType.Centripetal)
                {
                    parameters.Add(0.0);
                    double total = 0.0;

                    for (int i = 1; i < crPointsToInterpolate.Count; i++)
                    {
                        total += System.Math.Sqrt(crPointsToInterpolate[i - 1].DistanceBetween(crPointsToInterpolate[i]));
                    }

                    for (int i = 1; i < crPointsToInterpolate.Count; i++)
                    {
                        double x = System.Math.Sqrt(crPointsToInterpolate[i - 1].DistanceBetween(crPointsToInterpolate[i]));
                        double inc = x / total;
                        parameters.Add(parameters[parameters.Count - 1] + inc);
                    }
                }

                if (parameters.Count > 0)
                {
                    ArrayListUtils.RemoveLast(parameters);
                }

                parameters.Add(1.0);
            } // if(!parametersOfPoints)

            int vectorsSize = startDerivatives.Count + endDerivatives.Count;
            // Same sizing as above. For example, 3 points with 2 start and 1 end derivatives give
            // 3 + 6 + 3 = 12.
            int variationalSize = 3 + (2 * crPointsToInterpolate.Count) + vectorsSize; //Add 3 for safety
            var interval = new IwExtent1d(parameters[0], parameters[parameters.Count - 1]);
            using (var vc = new IwVariationalCurve(variationalSize, interval))
            {
                // create K matrix
                vc.CalculateKMatrix();

                for (int i = 0; i < crPointsToInterpolate.Count; i++)
                {
                    vc.AddPointConstraint(parameters[i], crPointsToInterpolate[i]);
                }

                if (startDerivatives.Count > 0)
                {
                    vc.AddTangentConstraint(parameters[0], startDerivatives[0]);
                    if (startDerivatives.Count >1)
                        vc.AddCurvatureConstraint(parameters[0], startDerivatives[1]);
                }

                if (endDerivatives.Count > 0)
                {
                    vc.AddTangentConstraint(parameters[parameters.Count - 1], endDerivatives[0]);

                    if (endDerivatives.Count > 1)
                        vc.AddCurvatureConstraint(parameters[parameters.Count - 1], endDerivatives[1]);
                }

                rpNewBSplineCurve = vc.CreateVariationalCurve();
            }

            // The end control points are pinned onto the first and last input points.
            rpNewBSplineCurve.SetControlPoint(IwControlPointFormType.NonRational, 0, crPointsToInterpolate[0]);
            rpNewBSplineCurve.SetControlPoint(IwControlPointFormType.NonRational, rpNewBSplineCurve.NumberControlPoints - 1, crPointsToInterpolate[crPointsToInterpolate.Count - 1]);
        }


        /// <summary>
        /// Builds an ellipse arc. Both angles must be in [0,360] degrees and both radii must be
        /// positive.
        /// </summary>
        public static IwBSplineCurve CreateEllipseSegment(
            byte lDimensionOfResult,
            IwAxis2Placement crReferenceFrame,
            double dRadiusAtXAxis,
            double dRadiusAtYAxis,
            double dStartAngle,
            double dEndAngle,
            IwNurbCircleParam eParameterization)
        {
            IwAssert.RangeCheck((int)IwGeometricDimensionType._2d, (int)lDimensionOfResult, (int)IwGeometricDimensionType._3d);

            IwAssert.RangeCheck(0.0, dStartAngle, 360.0);
            IwAssert.RangeCheck(0.0, dEndAngle, 360.0);
            IwAssert.GreaterThanZero(dRadiusAtXAxis);
            IwAssert.GreaterThanZero(dRadiusAtYAxis);
            
            IwNurbsCurve curve;
            IwNurbsCurve.CreateEllipseSegment(crReferenceFrame, dRadiusAtXAxis, dRadiusAtYAxis, dStartAngle, dEndAngle, eParameterization, out curve);
            // The result is marked as an elliptic arc.
            return new IwBSplineCurve(lDimensionOfResult, curve) { m_eBSplineCurveForm = IwBSplineCurveForm.EllipticArc };
        }

        /// <summary>
        /// This method extends the curve in one direction only.
        /// The curve is extrapolated from the end or start with the specified extension continuity, or it is a linear extension.
        /// If the parameter to be extended is inside the m_oKnots, the curve re-calculates these control points.
        /// It also does the same if the curvature is more than zero.
        /// Note: This extension changes the degree of the curve, and changes the curve shape. The re-calculated control
        /// points may push some extent of the curve out of the original bounding box.
        /// </summary>
        /// <param name="dParameter">The parameter at which to start the extension.</param>
        /// <param name="eExtensionContinuity">The continuity of the new curve after the extension.</param>
        /// <param name="bPreciseExtension">
        /// A flag to perform either precise or simplified (approximation) extension. True - use
        /// precise extension, false - use simplified (approximation).
        /// </param>
        public override IwCurve CreateExtendedCurve(double dParameter, IwContinuityType eExtensionContinuity, bool bPreciseExtension)
        {
            // For the approximate extension, a parameter outside the interval is pushed out by one
            // more interval length. For example, on [0,2] a request at 3 becomes 5, and one at -1
            // becomes -3.
            IwExtent1d naturalExtent = NaturalInterval;
            if (!bPreciseExtension)
            {
                if (dParameter < naturalExtent.Min)
                    dParameter -= naturalExtent.Max - naturalExtent.Min;
                else if (dParameter > naturalExtent.Max)
                    dParameter += naturalExtent.Max - naturalExtent.Min;
            }
            
            NurbsCurve.CreateExtendedCurve(dParameter, eExtensionContinuity, out var outputNurbsCurve, bPreciseExtension);

            // The extended curve is wrapped with this curve's dimension.
            return new IwBSplineCurve(Dimension, outputNurbsCurve);
        }
    }
}
