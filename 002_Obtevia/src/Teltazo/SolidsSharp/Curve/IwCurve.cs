using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Performance;
using Teltazo.SolidsSharp.Surface;
using OblaVio.MathUtilities;

namespace Teltazo.SolidsSharp.Curve;

[Serializable]
public abstract partial class IwCurve : IwAObject
{
    private IwTopology _owner;

    [ThreadStatic]
    private static IwLocalSolve1d sLS2;

    [ThreadStatic]
    private static IwHermiteCurve sHerm_my_test_step;

    private ICacheHolder<IwCurveCacheRef> _cacheHolder;

    /// <summary>
    /// Creates a mirrored copy of this curve.
    /// </summary>
    public abstract IwCurve CreateMirrorCurve(in IwAxis2Placement mirrorPlane);

    /// <summary>
    /// Projects this curve onto a plane.
    /// </summary>
    public abstract void CreatePlaneProjection(IwProjectionType eProjectionType, IwVector3d rProjectionPlanePoint,
        IwVector3d rProjectionPlaneNormal, IwVector3d rProjDirOrCenterOfProj, out IwCurve rpProjectedCurve);

    /// <summary>
    /// Evaluates the point and the requested number of derivatives at a parameter.
    /// </summary>
    public abstract void Evaluate(double dParameter, int lNumDerivatives, bool bFromLeft, Span<IwVector3d> aPointAndDerivatives);

    /// <summary>
    /// Gets the NURBS representation of this curve.
    /// </summary>
    public abstract IwBSplineCurve GetNURBS(bool bAnalytic = true);

    /// <summary>
    /// Reverses the parameterization of the curve.
    /// </summary>
    public abstract void ReverseParameterization(IwExtent1d crOldInterval, ref IwExtent1d rNewInterval);

    /// <summary>
    /// Edits an end point of the curve.
    /// </summary>
    public abstract bool EditEndPoint(IwVector3d newEndPoint, bool editStartPoint, double? optWeight, double tol = 1e-10);

    /// <summary>
    /// Changes the parameterization of the curve.
    /// </summary>
    public abstract void EditParameterization(IwExtent1d crNewParameterization);

    /// <summary>
    /// Performs a transformation operation on the curve.
    /// </summary>
    /// <param name="crRotateNMove">Target axis placement to apply.</param>
    /// <param name="cpOptScale">An optional scale to apply.</param>
    public abstract void Transform(IwAxis2Placement crRotateNMove, IwVector3d? cpOptScale = null);

    /// <summary>
    /// Trims the curve to an interval.
    /// </summary>
    public abstract void Trim(ref IwExtent1d crTrimInterval);

    /// <summary>
    /// Gets a pooled NURBS representation of this curve.
    /// </summary>
    public abstract Obtevia.ManagedObjectPool.Checkout PooledGetNURBS(bool bAnalytic, out IwBSplineCurve spline);

    /// <summary>
    /// Gets or sets the edge owning this curve.
    /// </summary>
    public IwEdge OwningEdge
    {
        // Only an edge owner is returned; when the owner was set through OwningEdgeuse the getter
        // gives null because the cast fails.
        get => _owner as IwEdge;
        set { _owner = value; }
    }

    /// <summary>
    /// Sets the edgeuse owning this curve.
    /// </summary>
    public IwEdgeuse OwningEdgeuse
    {
        // Shares the single owner slot with OwningEdge, so setting an edgeuse replaces any edge
        // owner and the reverse.
        set { _owner = value; }
    }

    /// <summary>
    /// Gets whether this object is currently owned by a topology object.
    /// </summary>
    public bool IsLinked
    {
        get { return _owner != null; }
    }

    /// <summary>
    /// Nulls out the owner reference, so this curve can be transferred to another owner.
    /// </summary>
    public void Unlink()
    {
        _owner = null;
    }

    /// <summary>
    /// Gets the curve's 2D or 3D dimension.
    /// </summary>
    public virtual byte Dimension
    {
        get { return m_lDim; }
        set { m_lDim = value; }
    }

    // 2 or 3
    protected byte m_lDim = 3;

    /// <summary>
    /// Constructs a new curve.
    /// </summary>
    /// <param name="dimension">The curve dimension, 2 or 3.</param>
    /// <exception cref="IwException">Thrown if <paramref name="dimension"/> is not 2 or 3.</exception>
    public IwCurve(byte dimension)
    {
        // Only 2 and 3 are accepted; every other value throws before the dimension field is
        // touched.
        if ((2 != dimension) && (3 != dimension))
        {
            throw new IwException("Invalid values in IwCurve ctor");
        }
        m_lDim = dimension;
    }

    /// <summary>
    /// Constructs the curve as a duplicate of an existing curve.
    /// </summary>
    /// <param name="crSourceCurve">Curve to copy.</param> 
    public IwCurve(IwCurve crSourceCurve)
    {
        m_lDim = crSourceCurve.m_lDim;
    }

    /// <summary>
    /// Base class constructor; sets no members.
    /// </summary>
    internal IwCurve()
    {
    }

    /// <summary>
    /// The interval to be used for STEP synthesis. For most curves, this is the same as <see cref="NaturalInterval"/>.
    /// </summary>
    public virtual IwExtent1d STEPInterval
    {
        get
        {
            return NaturalInterval;
        }
    }

    /// <summary>
    /// Adjusts the STEP interval. The default implementation trims the curve to the interval.
    /// </summary>
    /// <param name="crNewSTEPInterval">New interval to use for the STEP interval.</param>
    public virtual void AdjustSTEPInterval(IwExtent1d crNewSTEPInterval)
    {
        Trim(ref crNewSTEPInterval);
    }

    /// <summary>
    /// Calculates intersections for analytic curves, both 2D and 3D. Dispatches based on the dynamic type of each curve.
    /// </summary>
    /// <param name="crInterval">This curve's interval over which to calculate intersections.</param>
    /// <param name="crOtherCurve">Other curve with which to calculate intersections.</param>
    /// <param name="crOtherInterval">Other curve's interval over which to calculate intersections.</param>
    /// <param name="dDistanceTolerance">Distance tolerance for intersection points.</param>
    /// <param name="rbNeedsMoreIntersections">True if the calculated intersections are not complete and the caller
    ///     needs to compute them by other means.</param>
    /// <param name="rSolutions">List that will be cleared, and into which solutions will be returned.</param>
    public void AnalyticCurveIntersect(IwExtent1d crInterval, IwCurve crOtherCurve, IwExtent1d crOtherInterval,
        double dDistanceTolerance, out bool rbNeedsMoreIntersections, List<IwSolution> rSolutions)
    {
        rSolutions.Clear();
        // Starts as true so that every type pair with no branch below returns the "needs more
        // work" answer with an empty list.
        rbNeedsMoreIntersections = true;

        if (this is IwLine thisCurveIsLine)
        {
            if (crOtherCurve is IwLine otherCurveIsLine)
            {
                thisCurveIsLine.IntersectWithLine(crInterval, otherCurveIsLine, crOtherInterval, dDistanceTolerance,
                    out rbNeedsMoreIntersections, rSolutions);
                return;
            }

            if (crOtherCurve is IwEllipse otherCurveIsEllipse)
            {
                thisCurveIsLine.IntersectWithEllipse(crInterval, otherCurveIsEllipse, crOtherInterval, dDistanceTolerance,
                    out rbNeedsMoreIntersections, rSolutions);
                return;
            }

            if (crOtherCurve is IwHyperbola otherCurveIsHyperbola)
            {
                // The hyperbola only knows how to intersect with a line, so the call is made from
                // the other side and the two parameter slots are swapped back afterwards.
                otherCurveIsHyperbola.IntersectWithLine(crOtherInterval, thisCurveIsLine, crInterval, dDistanceTolerance,
                    out rbNeedsMoreIntersections, rSolutions);
                // After the swap, slot 0 again belongs to this curve and slot 1 to the other
                // curve, as the caller expects.
                Misc.SwapCurveIntersections(rSolutions);
                return;
            }

            return; // no supported analytic types.
        }

        // A circle falls through to the ellipse test below when the other curve is not a line or
        // circle, so a circle is also handled as an ellipse for the ellipse and hyperbola cases.
        if (this is IwCircle thisCurveIsCircle)
        {
            if (crOtherCurve is IwLine otherCurveIsLine)
            {
                thisCurveIsCircle.IntersectWithLine(crInterval, otherCurveIsLine, crOtherInterval, dDistanceTolerance,
                    out rbNeedsMoreIntersections, rSolutions);
                return;
            }

            if (crOtherCurve is IwCircle otherCurveIsCircle)
            {
                thisCurveIsCircle.IntersectWithCircle(crInterval, 0.0, otherCurveIsCircle, crOtherInterval, dDistanceTolerance,
                    out rbNeedsMoreIntersections, rSolutions);
                return;
            }
        }

        if (this is IwEllipse thisCurveIsEllipse)
        {
            if (crOtherCurve is IwLine otherCurveIsLine)
            {
                thisCurveIsEllipse.IntersectWithLine(crInterval, otherCurveIsLine, crOtherInterval, dDistanceTolerance,
                    out rbNeedsMoreIntersections, rSolutions);
                return;
            }

            if (crOtherCurve is IwEllipse otherCurveIsEllipse)
            {
                thisCurveIsEllipse.IntersectWithEllipse(crInterval, otherCurveIsEllipse, crOtherInterval, dDistanceTolerance,
                    out rbNeedsMoreIntersections, rSolutions);
                return;
            }

            if (crOtherCurve is IwHyperbola otherCurveIsHyperbola)
            {
                // As for line-hyperbola, the hyperbola drives the solve and the parameter slots
                // are swapped afterwards.
                otherCurveIsHyperbola.IntersectWithEllipse(crOtherInterval, thisCurveIsEllipse, crInterval,
                    dDistanceTolerance, out rbNeedsMoreIntersections, rSolutions);
                Misc.SwapCurveIntersections(rSolutions);
                return;
            }
            return; // no supported analytic types.
        }

        // Here this is the hyperbola, so the virtual IntersectWithLine and IntersectWithEllipse
        // overrides of this object are called directly.
        if (this is IwHyperbola)
        {
            if (crOtherCurve is IwLine crOtherCurveAsLine)
            {
                IntersectWithLine(crInterval, crOtherCurveAsLine, crOtherInterval, dDistanceTolerance,
                    out rbNeedsMoreIntersections, rSolutions);
                return;
            }

            if (crOtherCurve is IwEllipse crOtherCurveAsEllipse)
            {
                IntersectWithEllipse(crInterval, crOtherCurveAsEllipse, crOtherInterval, dDistanceTolerance,
                    out rbNeedsMoreIntersections, rSolutions);
                return;
            }
        }
    }

    /// <summary>
    /// Approximates a curve with the constraint that the points generated will be on the original curve.
    /// At break parameters the curve will always be C0.
    /// </summary>
    /// <param name="eApproxAlogrithm">Approximation algorithm.</param>
    /// <param name="crBreakParameters">Break points. C0 discontinuities in the new curve will be forced at these
    /// parameters.</param>
    /// <param name="d3DApproximationTolerance">Maximum distance between the original and the new curve.</param>
    /// <param name="rdAchievedTolerance">Achieved tolerance.</param>
    /// <param name="rpNewBSplineCurve">The new curve.</param>
    /// <param name="bOptCreateAnalytics">Whether analytic curves may be created.</param>
    public void ApproximateCurve(IwApproxAlgorithmType eApproxAlogrithm, List<double> crBreakParameters, double d3DApproximationTolerance,
        out double rdAchievedTolerance, out IwBSplineCurve rpNewBSplineCurve, bool bOptCreateAnalytics)
    {
        PooledApproximateCurve(eApproxAlogrithm, crBreakParameters, d3DApproximationTolerance, out rdAchievedTolerance,
            out rpNewBSplineCurve, bOptCreateAnalytics);
    }

    /// <summary>
    /// Approximates this curve with a cubic interpolating B-spline. Starts from uniformly sampled points and adds
    /// midpoints where the deviation exceeds the tolerance, until the fit is within tolerance or the number of
    /// points exceeds <paramref name="maxPoints"/>.
    /// </summary>
    /// <param name="dApproximationTol">Tolerance enforced on the result.</param>
    /// <param name="lDegree">Degree of the result.</param>
    /// <param name="eParameterization">Parameterization of the result.</param>
    /// <param name="minPoints">Initial number of sample points.</param>
    /// <param name="maxPoints">Maximum number of sample points.</param>
    /// <param name="rpNewCurve">The resulting curve.</param>
    /// <param name="achievedTolerance">The maximum deviation found at the last iteration.</param>
    public void ApproximateCurveG2(double dApproximationTol, int lDegree, IwCurveParameterizationType eParameterization,
        int minPoints, int maxPoints, out IwBSplineCurve rpNewCurve, out double achievedTolerance)
    {
        achievedTolerance = 0.0;
        rpNewCurve = null;

        bool examinePoints = false;
        IwExtent1d intv = NaturalInterval;
        List<IwVector3d> pts = new List<IwVector3d>(); IwVector3d P;
        List<double> param = new List<double>();
        List<IwVector3d> first = new List<IwVector3d>(); IwVector3d D1;
        List<IwVector3d> exPts = new List<IwVector3d>();
        List<double> exParams = new List<double>();
        List<IwVector3d> exDs = new List<IwVector3d>();

        // uniform pts
        Evaluate1st(intv.Min, true, out P, out D1);
        pts.Add(P);
        param.Add(intv.Min);
        first.Add(D1);

        // minPoints must be at least 2; with minPoints 5 the step is 0.25 and the inner loop adds
        // samples at 0.25, 0.5 and 0.75.
        double dt = 1.0 / (minPoints - 1);
        for (int i = 1; i < minPoints - 1; i++)
        {
            double t = i * dt;
            Evaluate1st(intv.Evaluate(t), true, out P, out D1);
            pts.Add(P);
            param.Add(intv.Evaluate(t));
            first.Add(D1);
        }

        Evaluate1st(intv.Max, true, out P, out D1);
        pts.Add(P);
        param.Add(intv.Max);
        first.Add(D1);

        // examinePoints is only set inside the loop to force the last pass, so the loop ends
        // through the return below.
        while (!examinePoints)
        {
            examinePoints = false;
            IwBSplineCurve spline;
            // The fit always uses uniform parameterization and degree 3; the lDegree and
            // eParameterization arguments do not affect it.
            IwBSplineCurve.CreateInterpolatingCurve(IwCurveParameterizationType.Uniform, 3, 3, pts, param, first, null, out spline);
            // Once the point count exceeds the limit this pass still builds a spline and returns
            // it, even when it is out of tolerance.
            if (pts.Count > maxPoints)
            {
                examinePoints = true;
            }

            exPts.Clear(); exParams.Clear(); exDs.Clear();
            exPts.Add(pts[0]);
            exParams.Add(param[0]);
            exDs.Add(first[0]);
            bool notConverged = false;

            double maxDev = 0;
            for (int i = 1; i < param.Count; i++)
            {
                // Deviation is only checked at span midpoints, where an interpolating fit drifts
                // most; the sample points themselves are matched exactly.
                double mid = (param[i - 1] + param[i]) / 2.0;
                Evaluate1st(mid, true, out P, out D1);
                spline.EvaluatePoint(mid, out IwVector3d evalPt);
                var dev = evalPt.DistanceBetween(P);
                maxDev = Math.Max(maxDev, dev);
                // Each failing span gets its midpoint inserted, so the point count at most doubles
                // on each pass.
                if (dev > dApproximationTol)
                {
                    notConverged = true;
                    exPts.Add(P);
                    exParams.Add(mid);
                    exDs.Add(D1);
                }
                if (i < param.Count - 1)
                {
                    exPts.Add(pts[i]);
                    exParams.Add(param[i]);
                    exDs.Add(first[i]);
                }
            }
            // The loop above stops short of the last sample, so it is appended here once.
            exPts.Add(pts[pts.Count - 1]); exParams.Add(param[param.Count - 1]); exDs.Add(first[first.Count - 1]);
            pts.Clear(); pts.AddRange(exPts);
            param.Clear(); param.AddRange(exParams);
            first.Clear(); first.AddRange(exDs);

            // The spline returned was built from the points before this pass refined them, and
            // achievedTolerance is the largest midpoint deviation measured against it.
            if (!notConverged || examinePoints)
            {
                rpNewCurve = spline;
                achievedTolerance = maxDev;
                return;
            }
        }
        return;
    }

    /// <summary>
    /// Gives an approximate length of the curve, computed as the length of a polygon through sampled points.
    /// </summary>
    /// <param name="crInterval">Interval the approximation should cover.</param>
    /// <param name="lNumberOfSamplePoints">Number of polygon segments to use for the approximation.</param>
    public virtual double ApproximateLength(IwExtent1d crInterval, int lNumberOfSamplePoints)
    {
        IwVector3d P; IwVector3d Q;
        P = new IwVector3d();
        Q = new IwVector3d();

        EvaluatePoint(crInterval.Min, out P);

        double len = 0.0;

        // lNumberOfSamplePoints counts segments: a value of 5 evaluates 6 points, at normalized 0,
        // 0.2, ..., 1.
        for (int i = 1; i <= lNumberOfSamplePoints; i++)
        {
            double t = crInterval.Evaluate((double)i / (double)lNumberOfSamplePoints);
            // Forces the last sample onto Max exactly, so rounding in Evaluate(1.0) cannot leave a
            // short gap at the end.
            if (i == lNumberOfSamplePoints)
                t = crInterval.Max;
            EvaluatePoint(t, out Q);

            // A chord polygon is never longer than the curve, so the result underestimates the
            // length of curved pieces.
            len += Q.DistanceBetween(P);
            P = Q;
        }

        return len;
    }

    /// <summary>
    /// Gives an approximate length of the curve using <see cref="ApproximateLength(IwExtent1d, int)"/>.
    /// </summary>
    /// <param name="lNumberOfSamplePoints">Number of polygon segments to use for the approximation.</param>
    public virtual double ApproximateLength(int lNumberOfSamplePoints = 10)
    {
        IwExtent1d intv = NaturalInterval;
        return ApproximateLength(intv, lNumberOfSamplePoints);
    }

    /// <summary>
    /// Obtains a bounding box on the curve's natural interval.
    /// </summary>
    public IwExtent3d? CalculateBoundingBox(bool tightBBox = false)
        => CalculateBoundingBox(NaturalInterval, tightBBox);

    /// <summary>
    /// Obtains a bounding box on an interval of the curve from sampled points.
    /// </summary>
    public virtual IwExtent3d? CalculateBoundingBox(in IwExtent1d interval, bool tightBBox = false)
    {
        IwExtent3dBuilder builder = new IwExtent3dBuilder();

        // 26 evenly spaced samples; the box is a sampled estimate and may miss extremes that fall
        // between samples. tightBBox is ignored here.
        int num = 25;

        for (int t = 0; t <= num; t++)
        {
            EvaluatePoint(interval.Evaluate(t / (double)num), out IwVector3d p);

            builder.AddPoint(p);
        }

        return builder.ToExtent();
    }

    /// <summary>
    /// Computes a rectangle in 2D that bounds the curve.
    /// </summary>
    /// <returns>Curve's bounding box as X and Y boundaries.</returns>
    public IwExtent2d? CalculateDomain()
    {
        IwExtent3d? extent = CalculateBoundingBox();

        if (!extent.HasValue)
        {
            return null;
        }

        IwExtent3d e = extent.Value;

        return new IwExtent2d(e);
    }

    /// <summary>
    /// Calculates a pseudo-box around the interval of the curve.
    /// </summary>
    /// <param name="interval">Curve interval to bound.</param>
    /// <param name="tightBBox">Make a tight bounding box.</param>
    /// <returns>A pseudo box containing the curve.</returns>
    public IwPseudoBox? CalculatePseudoBox(in IwExtent1d interval, bool tightBBox)
        => CalculatePseudoBox(interval, tightBBox, GetPseudoBoxBasis(interval));

    /// <summary>
    /// Calculates a pseudo-box around the interval of the curve.
    /// </summary>
    /// <param name="interval">Curve interval to bound.</param>
    /// <param name="tightBBox">Make a tight bounding box.</param>
    /// <param name="basis">Pseudo box definition.</param>
    /// <returns>A pseudo box containing the curve.</returns>
    public virtual IwPseudoBox? CalculatePseudoBox(in IwExtent1d interval, bool tightBBox, in IwBasis basis)
    {
        IwPseudoBoxBuilder builder = new IwPseudoBoxBuilder(basis);

        // Same 26-sample estimate as the bounding box, measured in the given basis; tightBBox is
        // ignored.
        int num = 25;

        for (int t = 0; t <= num; t++)
        {
            EvaluatePoint(interval.Evaluate(t / (double)num), out IwVector3d p);

            builder.AddPoint(p);
        }

        return builder.ToPseudoBox();
    }

    /// <summary>
    /// Gets the basis of the pseudo-box for the curve. The default is an axis-aligned basis.
    /// </summary>
    /// <param name="interval">Curve interval to bound.</param>
    /// <returns>Pseudo-box basis.</returns>
    public virtual IwBasis GetPseudoBoxBasis(in IwExtent1d interval)
    {
        return IwBasis.ForAABB();
    }

    /// <summary>
    /// Calculates a single closest parameter on the curve for the given point.
    /// </summary>
    public double ClosestPoint(IwVector3d testPoint, double tol = 1.0E-05)
    {
        using var pooledSolutions = Obtevia.ObjectPool.CheckoutList<IwSolution>(4, out var sols);

        // Passed as the direction vector for a Minimize solve, which never uses it.
        IwVector3d unusedVector = new IwVector3d(0.0, 0.0, 0.0);
        GlobalPointSolve(NaturalInterval, IwSolverOperationType.Minimize, testPoint, tol, null, unusedVector, IwSolutionRequestedType.Single, sols);
        // Asks for a single minimum over the whole natural interval; the first solution holds the
        // parameter.
        IwAssert.IsTrue(sols.Count > 0);

        IwSolution solution = sols[0];

        return solution.m_vStart[0];
    }

    /// <summary>
    /// Computes continuity of the curve at each knot.
    /// </summary>
    public virtual void CalculateContinuities(out IwContinuityType reMinContinuityInCurve,
        List<IwContinuityType> rContinuitiesAtKnots)
    {
        reMinContinuityInCurve = IwContinuityType.Discontinuous;
    }

    /// <summary>
    /// Computes a blending value for a normalized parameter. Degree 0 or 1, or zero biases, give the linear blend
    /// 1 - parameter; degree 2 gives a cosine blend; higher degrees use a cubic Hermite blend shaped by the biases.
    /// </summary>
    /// <param name="dNormalizedParameter">Normalized parameter (0...1).</param>
    /// <param name="lBlendDegree">Degree of the blend.</param>
    /// <param name="dStartBias">Bias at the start of the blend.</param>
    /// <param name="dEndBias">Bias at the end of the blend.</param>
    /// <returns>The blend value.</returns>
    public static double ComputeBlend(double dNormalizedParameter, int lBlendDegree, double dStartBias, double dEndBias)
    {
        double retVal = 1.0 - dNormalizedParameter;

        // Zero biases make both Hermite tangents zero, so the curve shape is not needed and the
        // linear blend is returned.
        if (lBlendDegree <= 1 || (dStartBias == 0.0 && dEndBias == 0.0))
        {
            return retVal;
        }

        if (2 == lBlendDegree)
        {
            // Goes from 1 at parameter 0 to 0 at parameter 1 with zero slope at both ends: at 0.5
            // it gives (cos(pi/2)+1)/2 = 0.5.
            return (Math.Cos(dNormalizedParameter * Math.PI) + 1.0) / 2.0;
        }

        // Scales the biases into tangent lengths along x. With bias 1 the start tangent is (1.5,
        // 0, 0).
        const double MAGIC = 1.5;

        // The Hermite curve runs from (0,1) to (1,0). Its x stands for the normalized parameter
        // and its y is the blend value.
        IwVector3d startPoint = new IwVector3d(0.0, 1.0, 0.0);
        IwVector3d endPoint = new IwVector3d(1.0, 0.0, 0.0);
        IwVector3d startTangent = new IwVector3d(dStartBias * MAGIC * 1.0, 0.0, 0.0);
        IwVector3d endTangent = new IwVector3d(dEndBias * MAGIC * 1.0, 0.0, 0.0);

        IwHermiteCurve crvInterpolator = new IwHermiteCurve(startPoint, startTangent, endPoint, endTangent, 3);
        IwSolution crvSolution = new IwSolution();

        IwVector3d planeNormal = new IwVector3d(1.0, 0.0, 0.0);

        // Plane x = dNormalizedParameter: normal (1,0,0) with offset -p, so the plane intersection
        // finds the curve parameter where x equals the input.
        double planeOffset = -planeNormal.Dot(new IwVector3d(dNormalizedParameter, 0, 0));

        IwVector3d[] planeVectors = new IwVector3d[2];
        planeVectors[0] = planeNormal;

        crvInterpolator.LocalPropertyAnalysis(crvInterpolator.NaturalInterval,
                                              IwCurvePropertyType.PlaneIntersection,
                                              dNormalizedParameter,
                                              planeOffset,
                                              planeVectors,
                                              out bool bFoundSolution,
                                              ref crvSolution);
        IwVector3d solutionPoint = new IwVector3d();

        if (bFoundSolution)
        {
            double t = crvSolution.m_vStart[0];
            crvInterpolator.EvaluatePoint(t, out solutionPoint);
            // The y of the point found on that plane is the blend value; if no solution is found
            // the linear blend is kept.
            retVal = solutionPoint.y;
        }
        else
        {
            return retVal;
        }

        return retVal;
    }

    /// <summary>
    /// Creates a new copy of the curve.
    /// </summary>
    public virtual IwCurve UnboundCopy()
    {
        return Copy();
    }

    /// <summary>
    /// Computes the continuity at the desired parameters. Parameters near a knot are snapped to it.
    /// </summary>
    /// <param name="crParameters">List of parameters at which to calculate continuities.</param>
    /// <param name="rContinuities">List filled with the continuities computed at each parameter.</param>
    public void ContinuitiesAtParameters(List<double> crParameters, List<IwContinuityType> rContinuities)
    {
        rContinuities.Clear();

        var knots = new List<double>();
        GetKnots(knots);

        for (int i = 0; i < crParameters.Count; i++)
        {
            double t = crParameters[i];
            // End parameters are always reported as Discontinuous, whatever the curve does there.
            if (NaturalInterval.IsValueOnBoundary(t))
            {
                rContinuities.Add(IwContinuityType.Discontinuous);
                continue;
            }

            bool found = false;

            //  Adjust t so that it matches one of the knots if it is near a knot
            for (int j = 0; j < knots.Count; j++)
            {
                // Snaps a parameter within 1e-5 of a knot onto that knot. If several knots are
                // that close, the last one in the list is used.
                if (Math.Abs(knots[j] - t) < 1E-05)
                {
                    t = knots[j];
                    found = true;
                }
            }

            if (!found)
            {
                // Between knots the curve is treated as infinitely smooth, so no evaluation is
                // needed.
                rContinuities.Add(IwContinuityType.MathContinuityInfinity);
                continue;
            }

            ContinuityAtParameter(t, out IwContinuityType mathc);
            rContinuities.Add(mathc);
        }
    }

    /// <summary>
    /// Converts a NURBS parameter to a STEP parameter.
    /// </summary>
    public virtual void ConvertTFromNURBSToSTEP(double dNURBSParam, out double rdSTEPParam)
    {
        rdSTEPParam = dNURBSParam;
    }

    /// <summary>
    /// Converts a STEP parameter to a NURBS parameter.
    /// </summary>
    public virtual void ConvertTFromSTEPToNURBS(double dSTEPParam, out double rdNURBSParam)
    {
        rdNURBSParam = dSTEPParam;
    }

    /// <summary>
    /// Sets dimension to 2.
    /// </summary>
    public virtual void ConvertTo2D()
    {
        Dimension = 2;
    }

    /// <summary>
    /// Sets dimension to 3.
    /// </summary>
    public virtual void ConvertTo3D()
    {
        Dimension = 3;
    }

    /// <summary>
    /// Makes a deep copy of the curve, and writes it to the provided reference.
    /// </summary>
    /// <param name="rpNewCurve">The copy.</param>
    public void Copy(out IwCurve rpNewCurve)
    {
        rpNewCurve = CloneUtils.CloneT<IwCurve>(this, null);
    }

    /// <summary>
    /// Makes a deep, non-pooled copy of the curve.
    /// </summary>
    /// <returns>Non-pooled new IwCurve.</returns>
    public IwCurve Copy() => CloneUtils.CloneT<IwCurve>(this, null);

    /// <summary>
    /// Copies the curve and trims the copy to an interval.
    /// </summary>
    public IwCurve MakeTrimmedCopy(IwExtent1d interval)
    {
        IwCurve copy = Copy();

        // The null test guards against the copy operation returning null.
        copy?.Trim(ref interval);

        return copy;
    }

    /// <summary>
    /// Creates an analytic curve equivalent to this curve, if possible. The default creates nothing.
    /// </summary>
    /// <param name="crInterval">Interval of the curve.</param>
    /// <param name="rpNewCurve">The new analytic curve, or null.</param>
    /// <param name="tryForAll">If true, tries to create an analytic curve for any curve type.</param>
    /// <param name="tolerance">If null, default tolerances are used.</param>
    public virtual void CreateAnalyticCurve(IwExtent1d crInterval, out IwCurve rpNewCurve,
        bool tryForAll = false, double? tolerance = null)
    {
        rpNewCurve = null;
    }

    /// <summary>
    /// Creates an extended curve of specified continuity.
    /// </summary>
    /// <param name="dParameter">Parameter from which to construct the extension.</param>
    /// <param name="eExtensionContinuity">Requested continuity of extension.</param>
    /// <param name="bPreciseExtension">True if degenerate B-splines are to be avoided during extension.</param>
    public virtual IwCurve CreateExtendedCurve(double dParameter, IwContinuityType eExtensionContinuity, bool bPreciseExtension)
    {
        using var pooledExtendCrv = PooledGetNURBS(true, out IwBSplineCurve bSplineCrv);

        return bSplineCrv.CreateExtendedCurve(dParameter, eExtensionContinuity, bPreciseExtension);
    }

    /// <summary>
    /// Creates a line segment with the given parameterization.
    /// </summary>
    /// <param name="dimension">Dimension of the line segment.</param>
    /// <param name="createAnalyticLine">If true an IwLine is created, otherwise a B-spline curve.</param>
    /// <param name="start">Start point of the line segment.</param>
    /// <param name="end">End point of the line segment.</param>
    /// <param name="parameterization">Parameterization desired of the new line segment.</param>
    /// <returns>New line segment with the desired parameterization.</returns>
    public static IwCurve CreateLineSegment(byte dimension, bool createAnalyticLine, IwVector3d start, IwVector3d end,
        IwExtent1d parameterization)
    {
        IwCurve result = CreateLineSegment(dimension, createAnalyticLine, start, end);
        result.EditParameterization(parameterization);
        return result;
    }

    /// <summary>
    /// Splits the curve at a parameter. This curve is trimmed to the part before the parameter and the part after
    /// it is returned as a new curve.
    /// </summary>
    public virtual void CreateBySplitCurve(double dSplitParam, out IwCurve rpNewCurve)
    {
        rpNewCurve = null;
        Copy(out IwCurve crv2);

        IwExtent1d crvIntv = NaturalInterval;

        // A split parameter outside the interval only raises the assert. Execution then carries on
        // with intervals that may be reversed.
        if (!crvIntv.ContainsValue(dSplitParam))
        {
            IwAssert.Fails();
        }
        IwExtent1d crv2Intv = crvIntv;
        crv2Intv = new IwExtent1d(dSplitParam, crv2Intv.Max);
        crvIntv = new IwExtent1d(crvIntv.Min, dSplitParam);
        // This curve keeps [Min, split] and the copy keeps [split, Max], so the two pieces share
        // the split point.
        Trim(ref crvIntv);
        crv2.Trim(ref crv2Intv);
        rpNewCurve = crv2;
    }

    /// <summary>
    /// Breaks an existing curve into a C0 continuous sequence of new curves at locations contained in an ascending list.
    /// </summary>
    /// <param name="crBreakParameters">Curve parameters at which to cut the source curve.</param>
    /// <param name="rCutCurves">Returned curves after breaking.</param>
    public void CreateByBreakingCurve(List<double> crBreakParameters, List<IwCurve> rCutCurves)
    {
        rCutCurves.Clear();
        // All cutting is done on a copy, so this curve is left unchanged. The first piece added is
        // that trimmed copy.
        Copy(out IwCurve crvToCut);

        const int PARAM_ARRAY_LENGTH = 32;
        List<double> knots = new List<double>(PARAM_ARRAY_LENGTH);
        GetKnots(knots);

        // Parameters must be ascending: each split is made on the remaining tail, so a parameter
        // below an earlier one falls outside that tail.
        for (int i = 0; i < crBreakParameters.Count; i++)
        {
            double t = crBreakParameters[i];
            // Parameters on the ends are skipped so that no zero-length piece is produced.
            // Boundary tests use the tail, which shrinks as the loop goes.
            if (crvToCut.NaturalInterval.IsValueOnBoundary(t))
            {
                continue;
            }

            for (int j = 0; j < knots.Count; j++) // adjust split to snap to a curve's knot.
            {
                // Snaps to a knot within 1e-5 so the pieces split exactly at C0 breaks, with no
                // sliver next to the knot.
                if (Math.Abs(knots[j] - t) < 1E-05)
                {
                    t = knots[j];
                }
            }

            crvToCut.CreateBySplitCurve(t, out IwCurve crv2);
            rCutCurves.Add(crvToCut);
            crvToCut = crv2;
        }

        // The last tail is always added, so n usable break parameters give n+1 curves. With no
        // breaks the list holds a single copy.
        rCutCurves.Add(crvToCut);
    }

    /// <summary>
    /// Breaks the curve at knots whose continuity is below the given minimum, using
    /// <see cref="CreateByBreakingCurve(List{double}, List{IwCurve})"/>.
    /// </summary>
    public void CreateByBreakingAtContinuity(IwContinuityType eMinContinuity, List<IwCurve> rCutCurves)
    {
        rCutCurves.Clear();

        const int KNOT_ARRAY_LENGTH = 64;
        const int BREAK_PARAM_LENGTH = 16;
        List<double> knots = new List<double>(KNOT_ARRAY_LENGTH);
        GetKnots(knots);

        List<double> breakParams = new List<double>(BREAK_PARAM_LENGTH);

        for (int i = 0; i < knots.Count; i++)
        {
            ContinuityAtParameter(knots[i], out IwContinuityType mathc);
            // The end knots are also tested. They are dropped later because CreateByBreakingCurve
            // skips parameters on the boundary.
            if (mathc < eMinContinuity)
            {
                breakParams.Add(knots[i]);
            }
        }

        CreateByBreakingCurve(breakParams, rCutCurves);
    }

    /// <summary>
    /// Creates a piecewise Hermite B-spline through points and tangents sampled at uniformly spaced parameters of the
    /// interval. The number of samples depends on the interval length and doubles with each extra division.
    /// </summary>
    /// <param name="intervalToUse">Interval to sample.</param>
    /// <param name="numExtraDivisions">Number of times the sampling density is doubled.</param>
    public IwBSplineCurve CreateHermiteWithUniformKnots(IwExtent1d intervalToUse, int numExtraDivisions = 0)
    {
        List<double> tGuessToUse = new List<double>();
        int divMod = 1;
        // divMod = 2^numExtraDivisions; with 2 extra divisions it is 4.
        for (int i = 0; i < numExtraDivisions; i++)
        {
            divMod *= 2;
        }

        IwExtent1d intv = intervalToUse;

        // Sample count grows with the parameter length, not the 3D length. An interval of length 3
        // with divMod 4 gives 13 points. Intervals shorter than 0.5 round to 1 point, which this
        // loop does not guard against.
        int numPointsToHermite = 1 + divMod * (int)Math.Round(intv.Length);

        tGuessToUse.Add(intv.Min);
        for (int i = 0; i < numPointsToHermite - 2; i++)
        {
            double t = (i + 1) / (double)(numPointsToHermite - 1);
            tGuessToUse.Add(intv.Evaluate(t));
        }

        tGuessToUse.Add(intv.Max);

        List<IwVector3d> pts = new List<IwVector3d>(); IwVector3d l_P;
        List<double> param = new List<double>();
        IwVector3d l_D1;
        double prevParam = tGuessToUse[0];

        // Each span needs the points and first derivatives at both of its ends, so the previous
        // end is carried into the next span.
        Evaluate1st(prevParam, true, out IwVector3d prevPoint, out IwVector3d prevD1);

        for (int i = 1; i < tGuessToUse.Count; i++)
        {
            double t = tGuessToUse[i];

            Evaluate1st(t, true, out l_P, out l_D1);

            my_add_to_curve(prevPoint, prevD1, l_P, l_D1, prevParam, t, pts, param);

            prevParam = t;
            prevPoint = l_P;
            prevD1 = l_D1;
        }

        // An assert failure follows if the flush gives no curve. Otherwise the spans joined above
        // become one B-spline.
        my_pooled_flush_curve(1.0e-05, pts, param, out IwBSplineCurve l2_CurveToRet, false);

        if (l2_CurveToRet == null)
        {
            IwAssert.Fails();
        }

        return l2_CurveToRet;
    }

    /// <summary>
    /// Creates a cubic B-spline that interpolates the given points and tangent vectors at the given knot values.
    /// </summary>
    /// <param name="crPointsToInterpolate">Points to interpolate.</param>
    /// <param name="crVectorsToInterpolate">Tangent vectors at the points.</param>
    /// <param name="crKnotValues">Ascending parameter values at the points.</param>
    /// <param name="rpNewBSplineCurve">The new curve.</param>
    public static void CreateByInterpolateWithKnots(List<IwVector3d> crPointsToInterpolate,
        List<IwVector3d> crVectorsToInterpolate, List<double> crKnotValues, out IwBSplineCurve rpNewBSplineCurve)
    {
        rpNewBSplineCurve = null;

        double prevParam = crKnotValues[0];

        for (int i = 1; i < crKnotValues.Count; i++)
        {
            // Knot values must strictly increase. A repeated or falling value stops here with a
            // null result.
            if (crKnotValues[i] <= prevParam)
            {
                IwAssert.Fails();
                return;
            }
            prevParam = crKnotValues[i];
        }

        rpNewBSplineCurve = null;

        if (crPointsToInterpolate.Count < 2)
        {
            IwAssert.Fails();
        }

        if (crPointsToInterpolate.Count != crVectorsToInterpolate.Count)
        {
            IwAssert.Fails();
        }

        if (crPointsToInterpolate.Count != crKnotValues.Count)
        {
            IwAssert.Fails();
        }

        using var pooledParams = Obtevia.ObjectPool.CheckoutList<double>(crPointsToInterpolate.Count + 4, out var tempParams);

        using var pooledPoles = Obtevia.ObjectPool.CheckoutList<IwVector3d>(crPointsToInterpolate.Count, out var poles);

        // Each pair of neighbouring points adds one cubic Hermite span, with poles and parameters
        // appended in order.
        for (int i = 1; i < crPointsToInterpolate.Count; i++)
        {
            my_add_to_curve(crPointsToInterpolate[i - 1],
                            crVectorsToInterpolate[i - 1],
                            crPointsToInterpolate[i],
                            crVectorsToInterpolate[i],
                            crKnotValues[i - 1],
                            crKnotValues[i],
                            poles,
                            tempParams);
        }

        using var pooledMults = Obtevia.ObjectPool.CheckoutList<int>(tempParams.Count, out var mults);

        // Inner knots get multiplicity 3 so a degree-3 curve is only C0 there. Each span is then
        // an independent Hermite piece that matches its end tangents.
        mults.AddRange(Enumerable.Repeat(3, tempParams.Count));
        // Multiplicity 4 at the ends clamps the curve, so it starts and ends on the first and last
        // points.
        mults[0] = 4;
        mults[mults.Count - 1] = 4;

        int lDeg = 3;
        int lPoleDimen = 3;
        IwExtent1d knotInterval = new IwExtent1d(tempParams[0], tempParams[tempParams.Count - 1]);
        IwBSplineCurve.CreateCanonical((byte)lDeg, lPoleDimen, poles, IwBSplineCurveForm.Unspecified, mults, tempParams,
            IwKnotType.UnspecifiedKnots, null, knotInterval, out rpNewBSplineCurve, true);
    }

    /// <summary>
    /// Converts this curve into a non-rational NURBS curve.
    /// </summary>
    public virtual void CreateNonRationalNurb(double dApproximationTol, out IwBSplineCurve rpNewNurbCurve)
    {
        rpNewNurbCurve = null;
        IwBSplineCurve localNurbCurve = null;

        // Non-spline curves are fitted with Hermite spans and the only breaks are at the ends.
        // Rational splines are approximated, and non-rational ones are plain copies.
        if (this is not IwBSplineCurve thiscurveAs)
        {
            IwExtent1d cachedIntv = this.NaturalInterval;

            var listOfJustTwoParams = new List<double>();
            listOfJustTwoParams.Add(cachedIntv.Min);
            listOfJustTwoParams.Add(cachedIntv.Max);
            this.ApproximateCurve(IwApproxAlgorithmType.Hermite, listOfJustTwoParams, dApproximationTol, out double achievedTol, out localNurbCurve, false);
        }
        else if (thiscurveAs.IsRational)
        {
            thiscurveAs.ApproximateRationalCurve(dApproximationTol, out localNurbCurve);
        }
        else
        {
            localNurbCurve = new IwBSplineCurve(thiscurveAs);
        }

        rpNewNurbCurve = localNurbCurve;
    }

    /// <summary>
    /// Cuts a curve with the specified plane, returning the pieces on the positive side of the plane. If the
    /// curve lies on the plane, a copy of the whole curve is returned.
    /// </summary>
    public void CutWithPlane(IwVector3d crPlanePoint, IwVector3d crPlaneNormal, List<IwCurve> rCutCurves)
    {
        rCutCurves.Clear();
        // The length estimate scales the tolerance, so the on-plane test is relative to curve
        // size. The 1.0 term keeps it positive for tiny curves.
        double fGuessedTol = 1.0 + ApproximateLength(NaturalInterval, 5);

        double dCompTolerance = 1.0e-10 * fGuessedTol;
        bool bIsOnPlane = IsOnPlane(crPlanePoint, crPlaneNormal, dCompTolerance);

        if (bIsOnPlane)
        {
            Copy(out IwCurve lCopy);
            rCutCurves.Add(lCopy);
            return;
        }

        IwVector3d[] lVectAlongPlaneNormal = new IwVector3d[] { crPlaneNormal };

        // Plane written as n·p + d = 0. For a point (0,0,5) and normal (0,0,1) this gives d = -5.
        double dPlaneOffset = -(crPlaneNormal.Dot(crPlanePoint));

        using (var pooledSolutions = Obtevia.ObjectPool.CheckoutList<IwSolution>(4, out var solutions))
        {
            // PlaneClassify returns the ranges on the positive side of the plane as RangeOfValues.
            // Each range becomes one trimmed copy.
            GlobalPropertyAnalysis(NaturalInterval, IwCurvePropertyType.PlaneClassify, dPlaneOffset, lVectAlongPlaneNormal,
                                1e-10, solutions);

            for (int i = 0; i < solutions.Count; i++)
            {
                Copy(out IwCurve piece);

                IwSolution solution = solutions[i];

                IwExtent1d pieceInterval = new IwExtent1d(solution.m_vStart[0], solution.m_vEnd[0]);

                piece.Trim(ref pieceInterval);

                rCutCurves.Add(piece);
            }
        }
    }

    /// <summary>
    /// Drops a point to the curve over its natural interval.
    /// </summary>
    /// <param name="crPointToDrop">Point from which to drop.</param>
    /// <param name="dDistanceTolerance">Maximum distance between the point and the curve.</param>
    /// <param name="rbSuccess">True if successful.</param>
    /// <param name="rdDroppedParameter">Parameter on the curve of the found closest point.</param>
    /// <param name="rdDistanceToCurve">Distance between the point and the curve.</param>
    public void DropPoint(IwVector3d crPointToDrop, double dDistanceTolerance, out bool rbSuccess,
        out double rdDroppedParameter, out double rdDistanceToCurve)
    {
        DropPoint(NaturalInterval, crPointToDrop, null, dDistanceTolerance, null,
            out rbSuccess, out rdDroppedParameter, out rdDistanceToCurve);
    }

    /// <summary>
    /// Drops a point to a curve, outputting a parameter on the curve, and a distance from the curve. A local solve
    /// from the guess parameter is tried first; otherwise a global solve is used.
    /// </summary>
    /// <param name="crInterval">Subinterval of the curve's natural interval to drop to.</param>
    /// <param name="crPointToDrop">Point from which to drop.</param>
    /// <param name="cpOptVectorToInsideOfCurve">Optional vector pointing to the inside of the curve.</param>
    /// <param name="dDistanceTolerance">Maximum distance between the point and the curve.</param>
    /// <param name="pdOptGuessParameter">Optional starting parameter for a local solve.</param>
    /// <param name="rbSuccess">True if successful.</param>
    /// <param name="rdDroppedParameter">Parameter on the curve of the found closest point.</param>
    /// <param name="rdDistanceToCurve">Distance between the point and the curve.</param>
    public void DropPoint(IwExtent1d crInterval, IwVector3d crPointToDrop, IwVector3d? cpOptVectorToInsideOfCurve,
        double dDistanceTolerance, double? pdOptGuessParameter, out bool rbSuccess, out double rdDroppedParameter,
        out double rdDistanceToCurve)
    {
        rbSuccess = false;
        rdDroppedParameter = 0.0;
        rdDistanceToCurve = 0.0;

        if (pdOptGuessParameter != null)
        {
            IwSolution crvSolution = new IwSolution();
            LocalPointSolve(crInterval, IwSolverOperationType.Minimize, crPointToDrop, null, null, null,
                pdOptGuessParameter.GetValueOrDefault(), out bool foundSolution, ref crvSolution);

            // The guess is used only when it lands within tolerance and passes the interior-vector
            // test. Otherwise the full global solve runs.
            if (foundSolution && crvSolution.m_vStart.m_dSolutionValue < dDistanceTolerance)
            {
                my_test_sol(this, crInterval, cpOptVectorToInsideOfCurve, crvSolution.m_vStart[0], dDistanceTolerance, out bool result);

                if (result && crvSolution.m_vStart.m_dSolutionValue < dDistanceTolerance)
                {
                    rbSuccess = true;
                    rdDroppedParameter = crvSolution.m_vStart[0];
                    rdDistanceToCurve = crvSolution.m_vStart.m_dSolutionValue;
                    return;
                }
            }
        }

        using var pooledSolutions = Obtevia.ObjectPool.CheckoutList<IwSolution>(4, out var aCrvSolutions);

        GlobalPointSolve(crInterval, IwSolverOperationType.Minimize, crPointToDrop,
                        dDistanceTolerance, null, null, IwSolutionRequestedType.All, aCrvSolutions);

        // Starts at the largest value so the first valid solution always wins. With no valid
        // solution, rbSuccess stays false and this value is returned as the distance.
        rdDistanceToCurve = IwMath.DoubleMax;

        for (int i = 0; i < aCrvSolutions.Count; i++)
        {
            IwSolution crv = aCrvSolutions[i];

            my_test_sol(this, crInterval, cpOptVectorToInsideOfCurve,
                        crv.m_vStart[0], dDistanceTolerance, out bool bTestSol);

            // Among all local minima, keeps the closest one that passes the interior test and is
            // within tolerance.
            if (bTestSol &&
                crv.m_vStart.m_dSolutionValue < dDistanceTolerance &&
                crv.m_vStart.m_dSolutionValue < rdDistanceToCurve)
            {
                rbSuccess = true;
                rdDroppedParameter = crv.m_vStart[0];
                rdDistanceToCurve = crv.m_vStart.m_dSolutionValue;
            }
        }
    }

    /// <summary>
    /// Finds the point on this curve that is closest to a point.
    /// </summary>
    /// <param name="crPointToMinimize">Point whose distance to this curve is to be minimized.</param>
    /// <param name="dDistanceTolerance">Distance tolerance of the solve.</param>
    /// <param name="rbSuccess">Whether a solution was found.</param>
    /// <param name="rdCurveParameter">Parameter on the curve of the closest point.</param>
    /// <param name="rdDistanceToCurve">The distance from the point to the curve.</param>
    public virtual void MinimizePoint(IwVector3d crPointToMinimize, double dDistanceTolerance, out bool rbSuccess,
        out double rdCurveParameter, out double rdDistanceToCurve)
    {
        rbSuccess = false;
        rdCurveParameter = 0.0;
        rdDistanceToCurve = 0.0;

        using var pooledSolutions = Obtevia.ObjectPool.CheckoutList<IwSolution>(4, out var aCrvSolutions);

        GlobalPointSolve(NaturalInterval, IwSolverOperationType.Minimize, crPointToMinimize,
                        dDistanceTolerance, null, null, IwSolutionRequestedType.All, aCrvSolutions);

        rdDistanceToCurve = IwMath.DoubleMax;

        for (int i = 0; i < aCrvSolutions.Count; i++)
        {
            IwSolution crv = aCrvSolutions[i];
            my_test_sol(this, NaturalInterval, null, crv.m_vStart[0], dDistanceTolerance, out bool isValid);

            // Unlike DropPoint, no tolerance limit is applied, so the nearest valid minimum is
            // always taken.
            if (isValid &&
                crv.m_vStart.m_dSolutionValue < rdDistanceToCurve)
            {
                rbSuccess = true;
                rdCurveParameter = crv.m_vStart[0];
                rdDistanceToCurve = crv.m_vStart.m_dSolutionValue;
            }
        }
    }

    /// <summary>
    /// A faster, curve-type specific point solve. Returns true if it produced the solutions.
    /// </summary>
    protected virtual bool DropPointFast(IwExtent1d crInterval, IwSolverOperationType eSolverOperation,
        IwVector3d crTestPoint, IwVector3d? cpOptInteriorPointingVector, double dDistanceTolerance, double? cpdOptTargetDistance,
        IwSolutionRequestedType eSolutionRequested, List<IwSolution> rSolutions)
        => false;

    /// <summary>
    /// Computes points along the curve between two parameters whose consecutive distances are approximately equal.
    /// Iterates up to 100 times, refining the parameters.
    /// </summary>
    /// <param name="t0">Start parameter.</param>
    /// <param name="t1">End parameter.</param>
    /// <param name="numSegments">Number of segments.</param>
    /// <param name="dTol">Tolerance on the difference between segment lengths.</param>
    /// <param name="pOptPoints">Optional list receiving the points.</param>
    /// <param name="pOptParams">Optional list receiving the parameters.</param>
    public virtual void EquallySpacedPoints(double t0, double t1, int numSegments, double dTol, List<IwVector3d> pOptPoints,
        List<double> pOptParams)
    {
        if (pOptPoints != null)
            pOptPoints.Clear();

        if (pOptParams != null)
            pOptParams.Clear();

        if (numSegments > 1)
        {
            int maxIter = 100;

            List<double> lstSegLengths = new List<double>();
            List<double> t = new List<double>();
            List<double> tnew = new List<double>();
            List<IwVector3d> pt = new List<IwVector3d>();

            // Starts from an even split in parameter, refined below toward an even split in chord
            // length.
            double avlen = (t1 - t0) / numSegments;

            for (int i = 0; i < numSegments; i++)
            {
                double d = t0 + i * avlen;
                t.Add(d);
            }

            t.Add(t1);      // Last t

            using var pooledSolutions = Obtevia.ObjectPool.CheckoutList<IwSolution>(4, out var globalSolutions);

            for (int iter = 0; iter < maxIter; iter++)
            {
                pt.Clear();
                lstSegLengths.Clear();

                double len = 0.0;
                bool goodGuess = true;

                int i;
                for (i = 0; i < t.Count; i++)
                {
                    EvaluatePoint(t[i], out IwVector3d newPt);

                    if (pt.Count > 0)
                    {
                        double dist = newPt.DistanceBetween(pt[pt.Count - 1]);
                        len += dist;
                        // The guess is good only when every chord is within dTol of the one before
                        // it, not of the average.
                        if (lstSegLengths.Count > 0 && Math.Abs(dist - lstSegLengths[lstSegLengths.Count - 1]) > dTol)
                        {
                            goodGuess = false;
                        }

                        lstSegLengths.Add(dist);
                    }

                    pt.Add(newPt);
                }

                // On the last allowed iteration the current parameters are returned even though
                // they have not converged.
                if (goodGuess || iter == maxIter - 1)
                {
                    if (pOptPoints != null)
                        pOptPoints.AddRange(pt);
                    if (pOptParams != null)
                        pOptParams.AddRange(t);
                    break;
                }

                double AvgSegLength = len / (t.Count - 1.0);
                // This squares the average length. The value passed as target distance therefore
                // has units of length squared, while the global fallback below passes
                // AvgSegLength.
                double MinSegLength = AvgSegLength * AvgSegLength;

                tnew.Clear();
                tnew.Add(t[0]);

                for (i = 1; i < numSegments; i++)
                {
                    double prevt = tnew[tnew.Count - 1];
                    EvaluatePoint(prevt, out IwVector3d prevPt);

                    bool answer = false;

                    var locSolutions = new IwSolution();
                    // The search starts just past the previous point so the solve cannot return
                    // that point again at distance zero.
                    IwExtent1d rngValues = new IwExtent1d(prevt + 1.0E-05, t[t.Count - 1]);

                    LocalPointSolve(rngValues, IwSolverOperationType.AtGivenDistance, prevPt,
                        dTol / 10000.0, MinSegLength, null,
                        prevt + 1.0E-05, out answer, ref locSolutions);

                    if (!answer)
                    {
                        LocalPointSolve(rngValues, IwSolverOperationType.AtGivenDistance, prevPt,
                            dTol / 10000.0, MinSegLength, null, prevt + avlen,
                            out answer, ref locSolutions);
                    }

                    // A hit on the end parameter is rejected, so the global solve is tried
                    // instead.
                    if (Math.Abs(locSolutions.m_vStart[0] - t1) <= 1.0E-10)
                    {
                        answer = false;
                    }

                    if (!answer)
                    {
                        GlobalPointSolve(rngValues, IwSolverOperationType.AtGivenDistance, prevPt, dTol / 10000.0, AvgSegLength,
                                        prevPt, IwSolutionRequestedType.Single, globalSolutions);

                        if (globalSolutions.Count == 0)
                        {
                            break;  // no more
                        }

                        locSolutions = globalSolutions[0];
                    }

                    double newT = locSolutions.m_vStart[0];

                    // Stops when the new point is too close to the end to leave room for another
                    // segment. The end is added after the loop.
                    if (t[t.Count - 1] - newT < 0.0001)
                    {
                        break;
                    }

                    // With few points the new parameter is averaged with the old one to damp the
                    // step; with more than 4 values the solved parameter is used as is.
                    double nextT = t[tnew.Count];             // Next element in t
                    if (t.Count > 4)
                    {
                        nextT = newT;
                    }

                    tnew.Add((nextT + newT) / 2.0);
                }
                tnew.Add(t[t.Count - 1]);
                t.Clear(); t.AddRange(tnew);
            }
        }
        else
        {
            if (pOptParams != null)
            {
                pOptParams.Add(t0);
                pOptParams.Add(t1);
            }
            if (pOptPoints != null)
            {
                EvaluatePoint(t0, out IwVector3d pt);
                pOptPoints.Add(pt);
                EvaluatePoint(t1, out pt);
                pOptPoints.Add(pt);
            }

            return;
        }
    }

    /// <summary>
    /// Evaluates this curve at a parameter, from the left.
    /// </summary>
    /// <param name="dParameter">Parameter to evaluate.</param>
    /// <param name="lNumDerivatives">Number of derivatives to evaluate.</param>
    /// <param name="aPointAndDerivatives">Receives the point and derivatives.</param>
    public virtual void Evaluate(double dParameter, int lNumDerivatives, Span<IwVector3d> aPointAndDerivatives)
    {
        // The left-sided evaluation is the default for this overload.
        Evaluate(dParameter, lNumDerivatives, true, aPointAndDerivatives);
    }

    /// <summary>
    /// Evaluates this curve at a normalized parameter.
    /// </summary>
    /// <param name="normalizedParameter">The normalized parameter.</param>
    /// <param name="lNumDerivatives">Number of derivatives to evaluate.</param>
    /// <param name="aPointAndDerivatives">Receives the point and derivatives.</param>
    public void EvaluateNormalized(double normalizedParameter, int lNumDerivatives, Span<IwVector3d> aPointAndDerivatives)
    {
        Evaluate(NaturalInterval.Evaluate(normalizedParameter), lNumDerivatives, aPointAndDerivatives);
    }

    /// <summary>
    /// Evaluates this curve at a parameter and returns the point, first and second derivative.
    /// </summary>
    /// <param name="dParameter">Parameter to evaluate.</param>
    /// <param name="bFromLeft">Evaluate from the left if at a knot.</param>
    /// <param name="point">Point at parameter.</param>
    /// <param name="firstDerivative">First derivative at parameter.</param>
    /// <param name="secondDerivative">Second derivative at parameter.</param>
    public virtual void Evaluate2nd(double dParameter, bool bFromLeft,
                                 out IwVector3d point, out IwVector3d firstDerivative, out IwVector3d secondDerivative)
    {
        Span<IwVector3d> localEvalSpan = stackalloc IwVector3d[3];

        Evaluate(dParameter, 2, bFromLeft, localEvalSpan);

        point = localEvalSpan[0];
        firstDerivative = localEvalSpan[1];
        secondDerivative = localEvalSpan[2];
    }

    /// <summary>        
    /// Evaluates this curve at a parameter and returns the point and first derivative.
    /// </summary>
    /// <param name="dParameter">Parameter to evaluate.</param>
    /// <param name="bFromLeft">Evaluate from the left if at a knot.</param>
    /// <param name="point">Point at parameter.</param>
    /// <param name="firstDerivative">First derivative at parameter.</param>
    public virtual void Evaluate1st(double dParameter, bool bFromLeft, out IwVector3d point, out IwVector3d firstDerivative)
    {
        Span<IwVector3d> localEvalSpan = stackalloc IwVector3d[2];

        Evaluate(dParameter, 1, bFromLeft, localEvalSpan);

        point = localEvalSpan[0];
        firstDerivative = localEvalSpan[1];
    }

    /// <summary>        
    /// Evaluates this curve at a parameter and returns the point and an approximate first derivative.
    /// See also: <see cref="Evaluate1st(double, bool, out IwVector3d, out IwVector3d)"/>
    /// </summary>
    /// <param name="dParameter">Parameter to evaluate.</param>
    /// <param name="bFromLeft">Evaluate from the left if at a knot.</param>
    /// <param name="point">Point at parameter.</param>
    /// <param name="firstDerivative">First derivative at parameter.</param>
    public virtual void Evaluate1stApprox(double dParameter, bool bFromLeft, out IwVector3d point,
        out IwVector3d firstDerivative)
    {
        // The base class gives the exact derivative; only overrides can make this an
        // approximation.
        Span<IwVector3d> localEvalSpan = stackalloc IwVector3d[2];

        Evaluate(dParameter, 1, bFromLeft, localEvalSpan);

        point = localEvalSpan[0];
        firstDerivative = localEvalSpan[1];
    }

    /// <summary>
    /// Evaluates the point on the curve at a normalized parameter.
    /// </summary>
    /// <param name="normalizedParameter">Curve parameter normalized between [0 and 1].</param>
    /// <param name="point">Computed 3D spatial point.</param>
    public void EvaluatePointNormalized(double normalizedParameter, out IwVector3d point)
    {
        EvaluatePoint(NaturalInterval.Evaluate(normalizedParameter), out point);
    }

    /// <summary>
    /// Evaluates a curve at a parameter, returning the point.
    /// </summary>
    public virtual void EvaluatePoint(double dParameter, out IwVector3d rPoint)
    {
        Span<IwVector3d> resultVector = stackalloc IwVector3d[1];
        Evaluate(dParameter, 0, true, resultVector);
        rPoint = resultVector[0];
    }

    /// <summary>
    /// Evaluates a curve at a parameter, returning the point.
    /// </summary>
    public IwVector3d EvaluatePoint(double dParameter)
    {
        EvaluatePoint(dParameter, out IwVector3d rPoint);
        return rPoint;
    }

    /// <summary>
    /// Evaluates a curve at a STEP parameter.
    /// </summary>
    public virtual void EvaluateSTEP(double dSTEPParameter, int lNumDerivatives, bool bFromLeft, Span<IwVector3d> aPointAndDerivatives)
    {
        Evaluate(dSTEPParameter, lNumDerivatives, bFromLeft, aPointAndDerivatives);
    }

    /// <summary>
    /// Evaluates the point of a curve at a STEP parameter.
    /// </summary>
    public virtual void EvaluateSTEP(double dSTEPParameter, int lNumDerivatives, bool bFromLeft, ref IwVector3d aPoint)
    {
        IwAssert.IsTrue(lNumDerivatives == 0);
        // Two slots are allocated even though only the point is requested.
        Span<IwVector3d> aPVV = stackalloc IwVector3d[2];
        EvaluateSTEP(dSTEPParameter, lNumDerivatives, bFromLeft, aPVV);
        aPoint = aPVV[0];
    }

    /// <summary>
    /// Finds the ending parameter of a piece of curve of specified length along the curve.
    /// </summary>
    /// <param name="dStartParam">Parameter to start the measurement.</param>
    /// <param name="dArcLength">Length along the curve; positive in the direction of increasing parameters.</param>
    /// <param name="rdEndParam">Parameter at the end of the indicated arc length.</param>
    public virtual void FindEndParameterByLength(double dStartParam, double dArcLength, out double rdEndParam)
    {
        rdEndParam = 0.0;

        IwExtent1d workingIntv = NaturalInterval;
        IwExtent1d crvIntv = workingIntv;

        // Step tolerance scales with the parameter length; the 1.0 term keeps it non-zero for tiny
        // intervals.
        double tol = (crvIntv.Length + 1.0) * 1e-10;
        double t = dStartParam;
        double est = 0.0;
        // Starts the previous step at a huge value so the first step never counts as a sign change
        // or a stall.
        const double TOL_6 = 1.7976931348623158E+307;
        double lastTness = TOL_6;
        double lenTol = (Math.Abs(dArcLength) + 1.0) * 1e-5;

        Span<IwVector3d> ptAndDerivs = stackalloc IwVector3d[2];

        int count = 0;
        do
        {
            count++;
            this.Evaluate(t, 1, true, ptAndDerivs);
            double D1length = ptAndDerivs[1].Length();
            // Newton step: remaining length over speed. With 2 units to go and |C'| = 4 the
            // parameter moves by 0.5.
            double newTness = (dArcLength - est) / D1length;

            if (Math.Abs(newTness) < tol)
            {
                rdEndParam = t;
                return;
            }

            // Ends after 30 iterations when the step no longer changes, and after 100 iterations
            // in any case.
            if (Math.Abs(newTness - lastTness) < tol && count > 30)
            {
                rdEndParam = t;
                return;
            }

            if (count > 100)
            {
                rdEndParam = t;
                return;
            }

            double prevTness = t;

            t += newTness;

            // When the step reverses sign without shrinking, the search is oscillating. The step
            // is halved and clamped to the interval.
            if (Math.Abs(newTness) > Math.Abs(.9999 * lastTness) && newTness * lastTness < 0.0)
            {
                newTness /= 2.0;
                t = prevTness + newTness;
                t = crvIntv.ClampValue(t);
            }

            // Length() needs an ordered interval, so the ends are swapped for backward steps and
            // the sign is restored below.
            if (t > dStartParam)
            {
                workingIntv = new IwExtent1d(dStartParam, t);
            }
            else
            {
                workingIntv = new IwExtent1d(t, dStartParam);
            }

            Length(workingIntv, lenTol, out est);

            // A zero measured length means the working interval has collapsed. The method stops so
            // that later steps do not divide by a zero speed.
            if (DoubleCompare.Zero(est, lenTol))
            {
                rdEndParam = t;
                return;
            }

            if (t < dStartParam)
            {
                est = -est;
            }

            lastTness = newTness;
        }
        while (!(Math.Abs(dArcLength - est) < lenTol));

        rdEndParam = t;
        return;
    }

    /// <summary>
    /// Queries the degree of the curve; defaults to 3.
    /// </summary>
    public virtual int Degree => 3;

    /// <summary>
    /// Gets the curve's endpoints from its natural interval.
    /// </summary>
    public virtual void GetEnds(out IwVector3d rStartPoint, out IwVector3d rEndPoint)
    {
        IwExtent1d intv = NaturalInterval;
        EvaluatePoint(intv.Min, out rStartPoint);
        EvaluatePoint(intv.Max, out rEndPoint);
    }

    /// <summary>
    /// Gets the curve's endpoints and their weights.
    /// </summary>
    public virtual void GetEndsWithWeights(out IwVector3d rStartPoint, out IwVector3d rEndPoint, out double pdStartW, out double pdEndW)
    {
        pdStartW = 1.0;
        pdEndW = 1.0;
        GetEnds(out rStartPoint, out rEndPoint);
    }

    /// <summary>
    /// Curve's start point.
    /// </summary>
    public IwVector3d StartPoint
    {
        get
        {
            IwExtent1d intv = NaturalInterval;
            EvaluatePoint(intv.Min, out IwVector3d point);
            return point;
        }
    }

    /// <summary>
    /// Curve's end point.
    /// </summary>
    public IwVector3d EndPoint
    {
        get
        {
            IwExtent1d intv = NaturalInterval;
            EvaluatePoint(intv.Max, out IwVector3d point);
            return point;
        }
    }

    /// <summary>
    /// The curve's point at the middle of its natural interval.
    /// </summary>
    public IwVector3d MidPoint => EvaluatePoint(NaturalInterval.Mid);

    /// <summary>
    /// Gets the knots of this curve and optionally their multiplicities.
    /// </summary>
    public virtual void GetKnots(List<double> rKnots, List<int> pKnotMultiplicities)
    {
        rKnots.Clear();
        // The default has just the two ends as knots, each with multiplicity 1. Subclasses with
        // real knots override it.
        rKnots.Add(NaturalInterval.Min);
        rKnots.Add(NaturalInterval.Max);

        pKnotMultiplicities?.Clear();
        pKnotMultiplicities?.Add(1);
        pKnotMultiplicities?.Add(1);
    }

    /// <summary>
    /// Obtains the knot span interval containing the supplied parameter.
    /// </summary>
    public virtual IwExtent1d GetKnotSpanInterval(double parameter, bool fromLeft)
    { 
        int knotSpanIndex = GetKnotSpanIndex(parameter, fromLeft);

        var knots = new List<double>();
        GetKnots(knots);

        // knotSpanIndex must lie below Count-1; with the default two knots it is always 0.
        return new IwExtent1d(knots[knotSpanIndex], knots[knotSpanIndex + 1]);
    }

    /// <summary>
    /// Gets the index of the knot span containing the parameter, using a binary search over the knots.
    /// </summary>
    /// <param name="parameter">Parameter to inquire on.</param>
    /// <param name="fromLeft">Whether to find the span from the left at a knot.</param>
    public virtual int GetKnotSpanIndex(double parameter, bool fromLeft)
    {
        List<double> knots = new List<double>();
        GetKnots(knots);

        IwAssert.IsTrue(knots.Count > 0);
        int retVal = 0;
        int last = knots.Count - 1;
        double t = parameter;

        try
        {
            int min = 0;
            int max = last;
            int mid = (min + max) / 2;
            int oldmid = mid;

            if (fromLeft)
            {
                // From the left the last knot belongs to the last span, so it is returned at once.
                // The bisection would never match it because its test is half-open.
                if (t == knots[last])
                {
                    retVal = last - 1;
                    return retVal;
                }
                while (!(t >= knots[mid] && t < knots[mid + 1]))
                {
                    if (t < knots[mid])
                    {
                        max = mid;
                    }
                    else
                    {
                        min = mid;
                    }

                    mid = (min + max) / 2;

                    // When mid stops moving the search has stalled. That happens for a parameter
                    // outside the knots or in a run of equal knots, and the current mid is
                    // returned.
                    if (mid == oldmid)
                    {
                        break;
                    }

                    oldmid = mid;
                }
            }
            else
            {
                // From the right the first knot belongs to span 0 for the same reason.
                if (t == knots[0])
                {
                    retVal = 0;
                    return retVal;
                }

                while (!(t > knots[mid] && t <= knots[mid + 1]))
                {
                    if (t > knots[mid])
                    {
                        min = mid;
                    }
                    else
                    {
                        max = mid;
                    }

                    mid = (min + max) / 2;
                    if (mid == oldmid)
                    {
                        break;
                    }

                    oldmid = mid;
                }
            }

            retVal = mid;

            return retVal;
        }
        catch
        {
            IwAssert.Fails();
            return retVal;
        }
    }

    /// <summary>
    /// Gets the knots of this curve.
    /// </summary>
    public virtual void GetKnots(List<double> rKnots)
    {
        // The multiplicities are pooled and thrown away; only the knots are kept.
        using var pooledMultiplicities = Obtevia.ObjectPool.CheckoutList<int>(rKnots.Count, out var multiplicities);

        GetKnots(rKnots, multiplicities);
    }

    /// <summary>
    /// The curve's natural interval, which covers the entire parameter space of the curve. Subclasses provide it.
    /// </summary>
    public virtual IwExtent1d NaturalInterval
    {
        // Every concrete curve must override this. Many base methods use it and throw until it is
        // overridden.
        get { throw new NotSupportedException(); }
    }

    ///<summary>
    /// Returns the number of knots of the curve.
    ///</summary>
    public virtual int NumberNaturalKnots
    {
        get
        {
            List<double> knots = new List<double>();

            GetKnots(knots);

            return knots.Count;
        }
    }

    /// <summary>
    /// Gets the curve's equivalent polygon. Not supported by the base class.
    /// </summary>
    /// <param name="crInterval">Part of the curve's interval to serve as the source for the polygon.</param>
    /// <param name="rEuclidianPolygon">The polygon.</param>
    public virtual void GetPolygon(IwExtent1d crInterval, List<IwVector3d> rEuclidianPolygon)
    {
        IwAssert.Throw(IwThrowExceptions.ComputationError);
    }

    /// <summary>
    /// Checks two curves for coincidence.
    /// </summary>
    /// <param name="crInterval">Interval of this curve.</param>
    /// <param name="crOtherCurve">The other curve.</param>
    /// <param name="crOtherInterval">Interval of the other curve.</param>
    /// <param name="d3dTolerance">Three dimensional tolerance.</param>
    /// <param name="rbAdditionalWorkNeeded">Whether the result might be incomplete.</param>
    /// <param name="rSolutions">List filled with the results.</param>
    public void GlobalCoincidenceChecker(IwExtent1d crInterval, IwCurve crOtherCurve, IwExtent1d crOtherInterval,
    double d3dTolerance, out bool rbAdditionalWorkNeeded, List<IwSolution> rSolutions)
    {
        Teltazo.SolidsSharp.BrepOperations.IwCurveGlobalCoincidenceChecker.Instance.InvokeMethod(this,
            crInterval, crOtherCurve, crOtherInterval, d3dTolerance, out rbAdditionalWorkNeeded, rSolutions);
    }

    /// <summary>
    /// Performs a global analysis of a curve property with a single vector.
    /// </summary>
    /// <param name="crInterval">Interval over which the analysis is performed.</param>
    /// <param name="eCurveProperty">The property to be calculated.</param>
    /// <param name="cpdPropertyValue">Property value.</param>
    /// <param name="singleVector">Vector used by the analysis.</param>
    /// <param name="dDistanceTolerance">Distance tolerance in which to solve.</param>
    /// <param name="rSolutions">List returned with solutions.</param>
    public virtual void GlobalPropertyAnalysis(IwExtent1d crInterval, IwCurvePropertyType eCurveProperty,
        double cpdPropertyValue, IwVector3d singleVector, double dDistanceTolerance, List<IwSolution> rSolutions)
    {
        IwVector3d[] crArray = new IwVector3d[] { singleVector };
        GlobalPropertyAnalysis(crInterval, eCurveProperty, cpdPropertyValue, crArray, dDistanceTolerance, rSolutions);
    }

    /// <summary>
    /// Performs a global analysis of a curve property over an interval. For plane classification, returns the
    /// ranges on the positive side of the plane; for plane intersection, nearly equal solutions are merged.
    /// </summary>
    /// <param name="crInterval">Interval over which the analysis is performed.</param>
    /// <param name="eCurveProperty">The property to be calculated.</param>
    /// <param name="cpdPropertyValue">Property value, e.g. the plane offset.</param>
    /// <param name="cpOptVectors">Vectors used by the analysis.</param>
    /// <param name="dDistanceTolerance">Distance tolerance in which to solve.</param>
    /// <param name="rSolutions">List returned with solutions.</param>
    public virtual void GlobalPropertyAnalysis(IwExtent1d crInterval, IwCurvePropertyType eCurveProperty,
        double cpdPropertyValue, IwVector3d[] cpOptVectors, double dDistanceTolerance, List<IwSolution> rSolutions)
    {
        rSolutions.Clear();

        IwCurveCacheRef lccCache = GetCache();

        IwAssert.NotNull(lccCache);

        IwTreeRef<int> crTree = lccCache.Tree;

        IwAssert.NotNull(crTree);

        if (eCurveProperty == IwCurvePropertyType.PlaneClassify)
        {
            IwAssert.IsTrue(cpOptVectors != null);

            // Finds where the curve crosses the plane; the spans between crossings are then
            // classified one at a time.
            using var pooledSolutions = Obtevia.ObjectPool.CheckoutList<IwSolution>(4, out var intersections);

            GlobalPropertyAnalysis(crInterval, IwCurvePropertyType.PlaneIntersection, cpdPropertyValue,
                cpOptVectors, dDistanceTolerance, intersections);

            double cpdValue = cpdPropertyValue;

            IwVector3d planeNormal = new IwVector3d(cpOptVectors[0]);

            // Runs to Count inclusive: n crossings bound n+1 spans, starting at Min and ending at
            // Max.
            for (int i = 0; i <= intersections.Count; i++)
            {
                double rangeStart;

                if (i == 0)
                {
                    rangeStart = crInterval.Min;
                }
                else
                {
                    IwSolution cur = intersections[i - 1];
                    rangeStart = cur.m_vStart[0];

                    // For a range where the curve lies on the plane, the next span starts at the
                    // end of that range and not its start.
                    if (intersections[i - 1].m_eSolutionType == IwSolutionType.RangeOfValues)
                    {
                        cur = intersections[i - 1];
                        rangeStart = cur.m_vEnd[0];
                    }
                }

                double rangeEnd;

                if (i == intersections.Count)
                {
                    rangeEnd = crInterval.Max;
                }
                else
                {
                    IwSolution item = intersections[i];
                    rangeEnd = item.m_vStart[0];
                }

                // A span does not cross the plane, so its midpoint gives the side of the whole
                // span.
                double t = (rangeStart + rangeEnd) / 2.0;

                EvaluatePoint(t, out IwVector3d pt);

                // Only spans more than tolerance to the positive side are kept. Spans on the plane
                // or negative side are dropped.
                if (pt.Dot(planeNormal) + cpdValue > dDistanceTolerance)
                {
                    IwSolution rangeSolution = default;
                    rangeSolution.m_eSolutionType = IwSolutionType.RangeOfValues;
                    rangeSolution.m_vStart[0] = rangeStart;
                    rangeSolution.m_vEnd[0] = rangeEnd;

                    rSolutions.Add(rangeSolution);
                }
            }
        }
        else
        {
            // The property solver is a shared instance set up by Init. This call therefore has to
            // come directly before SolveIt.
            IwCurvePropertyGSRef.Init(crTree, crInterval, eCurveProperty, cpdPropertyValue, cpOptVectors);

            IwCurvePropertyGSRef propertySolver = IwCurvePropertyGSRef.Instance;

            IwSolverOperationType solverOperation = IwSolverOperationType.FindSomething;

            // Every property not listed keeps FindSomething, which searches for roots such as
            // plane intersections.
            if (eCurveProperty == IwCurvePropertyType.MaximizeFirstDerivative ||
                eCurveProperty == IwCurvePropertyType.MaximizeRadiusOfCurvature
                || eCurveProperty == IwCurvePropertyType.MinimizeCcwAngle ||
                eCurveProperty == IwCurvePropertyType.MinimizeAngleToPlane ||
                eCurveProperty == IwCurvePropertyType.ProjectedPointMinimize)
            {
                solverOperation = IwSolverOperationType.Minimize;
            }

            if (eCurveProperty == IwCurvePropertyType.MinimizeDirectedAngle)
            {
                solverOperation = IwSolverOperationType.SignedDirectedMinimize;
            }

            if (eCurveProperty == IwCurvePropertyType.MinimizeFirstDerivative ||
                eCurveProperty == IwCurvePropertyType.MinimizeRadiusOfCurvature)
            {
                solverOperation = IwSolverOperationType.Minimize;
            }

            if (eCurveProperty == IwCurvePropertyType.ProjectedPointMaximize)
            {
                solverOperation = IwSolverOperationType.Maximize;
            }

            propertySolver.SolveIt(
                solverOperation, IwSolutionRequestedType.All, dDistanceTolerance,
                IwMath.DoubleMax, cpOptVectors, rSolutions);
        }

        // Runs for both branches. Merging also applies to results that came from the cached-tree
        // solver.
        if (eCurveProperty == IwCurvePropertyType.PlaneIntersection && rSolutions.Count > 1)
        {
            double tol = 1e-10 * crInterval.Length;

            // Walks backward so that RemoveAt(i) does not shift the items still to be checked. A
            // later near-duplicate is dropped and the earlier one kept.
            for (int i = rSolutions.Count - 1; i > 0; i--)
            {
                var sol = rSolutions[i];
                double temp = sol.m_vStart[0];

                for (int j = 0; j < i; j++)
                {
                    var other = rSolutions[j];
                    double tempSol = other.m_vStart[0];

                    //If the two solutions are close to each other then throw new one away
                    if (Math.Abs(temp - tempSol) < tol)
                    {
                        rSolutions.RemoveAt(i);
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Finds a curve parameter for a point by dropping it to the curve.
    /// </summary>
    public virtual double? GetExtendedCurveParam(in IwVector3d point, double tol)
    {
        DropPoint(NaturalInterval, point, null, tol, null,
                    out bool bSuccess, out double rdDroppedParameter, out _);

        if (!bSuccess)
        {
            return null;
        }

        return rdDroppedParameter;
    }

    /// <summary>
    /// Gets the parameter of a point that lies on the curve within tolerance, or null.
    /// </summary>
    public double? GetParam(in IwVector3d point, double tol)
    {
        double? param = GetExtendedCurveParam(in point, tol);
        if (!param.HasValue)
        {
            return null;
        }

        double? actualparam = ParamInInterval(param.Value, tol);
        // Checks the clamped parameter against the point again, because clamping can move the
        // parameter and its point away.
        if (!actualparam.HasValue || !DoubleCompare.Zero(EvaluatePoint(actualparam.Value).DistanceBetween(in point), tol))
        {
            return null;
        }

        return actualparam.Value;
    }

    /// <summary>
    /// Checks whether an extended parameter is in the actual interval to within some tolerance.
    /// </summary>
    public virtual double? ParamInInterval(double param, double tol3d)
    {
        double paramTol = CalculateParamTolerance(param, tol3d);
        // The parameter is allowed to sit outside by the parameter-space equivalent of tol3d, then
        // it is clamped back inside.
        if (!NaturalInterval.ContainsValue(param, paramTol))
        {
            return null;
        }

        return NaturalInterval.ClampValue(param);
    }

    /// <summary>
    /// Finds the self intersections of the curve.
    /// </summary>
    public virtual void GlobalCurveSelfIntersect(IwExtent1d crInterval, double dDistanceTolerance, List<IwSolution> rSolutions)
    {
        GlobalCurveIntersect(crInterval, this, crInterval, dDistanceTolerance, rSolutions);
    }

    /// <summary>
    /// Performs a global solve between this curve and another curve within specific intervals.
    /// </summary>
    /// <param name="crInterval">Interval for this curve.</param>
    /// <param name="crOtherCurve">The other curve.</param>
    /// <param name="crOtherInterval">Interval for the other curve.</param>
    /// <param name="eSolverOperation">Type of solver operation to perform.</param>
    /// <param name="dDistanceTolerance">Distance tolerance.</param>
    /// <param name="cpdOptTargetDistance">Optional target distance.</param>
    /// <param name="cpOptVectors">Vectors required by directed and projected operations.</param>
    /// <param name="eSolutionRequested">How many solutions are to be found.</param>
    /// <param name="rSolutions">Cleared and filled with the solutions.</param>
    public void GlobalCurveSolve(IwExtent1d crInterval, IwCurve crOtherCurve, IwExtent1d crOtherInterval,
    IwSolverOperationType eSolverOperation, double dDistanceTolerance, double? cpdOptTargetDistance,
    IwVector3d[] cpOptVectors,
    IwSolutionRequestedType eSolutionRequested, List<IwSolution> rSolutions)
    {
        IwAssert.IsTrue(
            eSolverOperation == IwSolverOperationType.Minimize ||
            eSolverOperation == IwSolverOperationType.Maximize ||
            eSolverOperation == IwSolverOperationType.Normalize ||
            eSolverOperation == IwSolverOperationType.AtGivenDistance ||
            eSolverOperation == IwSolverOperationType.SignedDirectedMinimize3D ||
            eSolverOperation == IwSolverOperationType.SignedDirectedMinimize ||
            eSolverOperation == IwSolverOperationType.SignedAngleMinimize ||
            eSolverOperation == IwSolverOperationType.DirectedMinimize ||
            eSolverOperation == IwSolverOperationType.DirectedMaximize ||
            eSolverOperation == IwSolverOperationType.ProjectedMinimize ||
            eSolverOperation == IwSolverOperationType.ProjectedMaximize ||
            eSolverOperation == IwSolverOperationType.ProjectedIntersect ||
            eSolverOperation == IwSolverOperationType.ProjectedTangency ||
            eSolverOperation == IwSolverOperationType.FilletSolve ||
            eSolverOperation == IwSolverOperationType.SignedPivotMinimize ||
            eSolverOperation == IwSolverOperationType.Intersect);

        if (eSolverOperation == IwSolverOperationType.SignedDirectedMinimize ||
            eSolverOperation == IwSolverOperationType.SignedDirectedMinimize3D ||
            eSolverOperation == IwSolverOperationType.DirectedMinimize ||
            eSolverOperation == IwSolverOperationType.DirectedMaximize ||
            eSolverOperation == IwSolverOperationType.SignedAngleMinimize ||
            eSolverOperation == IwSolverOperationType.ProjectedMinimize ||
            eSolverOperation == IwSolverOperationType.ProjectedMaximize ||
            eSolverOperation == IwSolverOperationType.ProjectedIntersect ||
            eSolverOperation == IwSolverOperationType.ProjectedTangency ||
            eSolverOperation == IwSolverOperationType.SignedPivotMinimize)
        {
            IwAssert.IsTrue(cpOptVectors != null);
        }

        rSolutions.Clear();

        IwCurveCacheRef myCache = GetCache();

        IwAssert.NotNull(myCache);

        IwCurveCacheRef theirCache = crOtherCurve.GetCache();

        IwAssert.NotNull(theirCache);

        IwTreeRef<int> crTreeMy = myCache.Tree;

        IwAssert.NotNull(crTreeMy);

        IwTreeRef<int> crTreeOther = theirCache.Tree;

        IwAssert.NotNull(crTreeOther);

        if (eSolverOperation == IwSolverOperationType.ProjectedIntersect)
        {
            // Two lines are intersected directly as segments. Other cases fall back to the global
            // projected-intersection solver.
            IwCurve analyticCurveMe = myCache.AnalyticCurve;
            IwCurve analyticCurveOther = theirCache.AnalyticCurve;

            if (analyticCurveMe != null && analyticCurveOther != null)
            {
                if (analyticCurveMe is IwLine lineMyCurve && analyticCurveOther is IwLine lineOtherCurve)
                {
                    lineMyCurve.EvaluatePoint(crInterval.Min, out IwVector3d p);
                    lineMyCurve.EvaluatePoint(crInterval.Max, out IwVector3d p2);
                    lineOtherCurve.EvaluatePoint(crOtherInterval.Min, out IwVector3d p3);
                    lineOtherCurve.EvaluatePoint(crOtherInterval.Max, out IwVector3d p4);
                    IwVector3d crvProjectDir = cpOptVectors[0];

                    Span<double> aCrvParams = stackalloc double[2];
                    Span<double> aAuxCrvParams = stackalloc double[2];
                    Span<double> aDist = stackalloc double[2];

                    IwGeometryUtilities.SegmentSegmentProjectedIntersect(
                        p, p2, p3, p4, crvProjectDir, dDistanceTolerance,
                        out int iNumSolutions, aCrvParams, aAuxCrvParams, aDist);

                    if (iNumSolutions == 0)
                    {
                        return;
                    }

                    IwSolution crvSolution = default;
                    crvSolution.m_lNumObjects = 0;
                    crvSolution.m_lNumVariables = 2;
                    crvSolution.m_eSolutionType = IwSolutionType.SingleValue;
                    crvSolution.m_vStart.m_dSolutionValue = aDist[0];
                    // The segment routine returns normalized parameters, so they are mapped into
                    // each curve's interval here.
                    crvSolution.m_vStart[0] = crInterval.Evaluate(aCrvParams[0]);
                    crvSolution.m_vStart[1] = crOtherInterval.Evaluate(aAuxCrvParams[0]);

                    // Two results mean the segments overlap along the projection, so they are
                    // stored as one range solution.
                    if (iNumSolutions > 1)
                    {
                        crvSolution.m_eSolutionType = IwSolutionType.RangeOfValues;
                        crvSolution.m_vEnd.m_dSolutionValue = aDist[1];
                        crvSolution.m_vEnd[0] = crInterval.Evaluate(aCrvParams[1]);
                        crvSolution.m_vEnd[1] = crOtherInterval.Evaluate(aAuxCrvParams[1]);
                    }

                    rSolutions.Add(crvSolution);
                    return;
                }
            }

            // The solver instance is shared. Init has to be followed directly by SolveIt on the
            // same instance.
            IwCCIGlobalSolverRef.Init(crTreeMy, crTreeOther, crInterval, crOtherInterval, true);
            IwCCIGlobalSolverRef.Instance.SolveIt(eSolverOperation, eSolutionRequested,
                dDistanceTolerance, IwMath.DoubleMax, cpOptVectors, rSolutions);
            return;
        }

        IwCCGlobalSolverRef.Init(crTreeMy, crTreeOther, crInterval, crOtherInterval);
        IwCCGlobalSolverRef curveSolver = IwCCGlobalSolverRef.Instance;

        if (eSolverOperation == IwSolverOperationType.SignedAngleMinimize)
        {
            // This path casts both curves to IwBSplineCurve. Other curve types throw here.
            my_solve_min_signed_angle(curveSolver, (IwBSplineCurve)this, crInterval, (IwBSplineCurve)crOtherCurve,
                crOtherInterval, dDistanceTolerance, cpOptVectors, eSolutionRequested, rSolutions);
            return;
        }

        // The largest value places no limit on chord-based pruning.
        double dChordTol = IwMath.DoubleMax;

        if (eSolverOperation == IwSolverOperationType.AtGivenDistance ||
            eSolverOperation == IwSolverOperationType.FilletSolve)
        {
            IwAssert.NotNull(cpdOptTargetDistance);
            curveSolver.SetAtDistance(cpdOptTargetDistance.Value);
        }

        if (eSolverOperation == IwSolverOperationType.SignedDirectedMinimize ||
            eSolverOperation == IwSolverOperationType.SignedDirectedMinimize3D)
        {
            if (cpdOptTargetDistance.HasValue)
            {
                // Signed square: the sign of the target distance is kept as d*|d|, so -2 gives -4.
                dChordTol = cpdOptTargetDistance.Value * Math.Abs(cpdOptTargetDistance.Value);
            }
        }

        if (eSolverOperation == IwSolverOperationType.Minimize ||
            eSolverOperation == IwSolverOperationType.DirectedMinimize ||
            eSolverOperation == IwSolverOperationType.ProjectedMinimize)
        {
            if (cpdOptTargetDistance.HasValue)
            {
                // The limit is given as a squared distance: a target of 3 gives 9.
                dChordTol = cpdOptTargetDistance.Value * cpdOptTargetDistance.Value;
            }
        }

        if (eSolverOperation == IwSolverOperationType.Maximize ||
            eSolverOperation == IwSolverOperationType.DirectedMaximize ||
            eSolverOperation == IwSolverOperationType.ProjectedMaximize)
        {
            // With no target distance, maximizing uses 0, so every candidate passes the pruning.
            dChordTol = 0.0;

            if (cpdOptTargetDistance.HasValue)
            {
                dChordTol = cpdOptTargetDistance.Value * cpdOptTargetDistance.Value;
            }
        }

        curveSolver.SolveIt(eSolverOperation, eSolutionRequested,
                              dDistanceTolerance, dChordTol, cpOptVectors, rSolutions);
    }

    /// <summary>
    /// Performs a global solve between this curve and a point, with a single vector.
    /// </summary>
    /// <param name="crInterval">Curve interval over which to solve.</param>
    /// <param name="eSolverOperation">Type of solver operation to perform.</param>
    /// <param name="crTestPoint">Point used by the solver operation.</param>
    /// <param name="dDistanceTolerance">Distance tolerance.</param>
    /// <param name="cpdOptTargetDistance">Target distance for <see cref="IwSolverOperationType.AtGivenDistance"/>.</param>
    /// <param name="crVector">Vector used by directed operations.</param>
    /// <param name="eSolutionRequested">How many solutions are to be found.</param>
    /// <param name="rSolutions">Filled with the solutions.</param>
    public virtual void GlobalPointSolve(IwExtent1d crInterval, IwSolverOperationType eSolverOperation,
        IwVector3d crTestPoint, double dDistanceTolerance, double? cpdOptTargetDistance,
        IwVector3d crVector, IwSolutionRequestedType eSolutionRequested,
        List<IwSolution> rSolutions)
    {
        IwVector3d[] crArray = new IwVector3d[] { crVector };
        GlobalPointSolve(crInterval, eSolverOperation, crTestPoint, dDistanceTolerance,
                        cpdOptTargetDistance, crArray, eSolutionRequested, rSolutions);
    }

    /// <summary>
    /// Performs a global solve between this curve and a point.
    /// </summary>
    /// <param name="crInterval">Curve interval over which to solve.</param>
    /// <param name="eSolverOperation">Type of solver operation to perform.</param>
    /// <param name="crTestPoint">Point used by the solver operation.</param>
    /// <param name="dDistanceTolerance">Distance tolerance.</param>
    /// <param name="cpdOptTargetDistance">Target distance for <see cref="IwSolverOperationType.AtGivenDistance"/>,
    /// or a (signed) limit for minimizing and maximizing operations.</param>
    /// <param name="cpOptVectors">Vectors used by directed operations.</param>
    /// <param name="eSolutionRequested">How many solutions are to be found.</param>
    /// <param name="rSolutions">Cleared and filled with the solutions.</param>
    public virtual void GlobalPointSolve(IwExtent1d crInterval, IwSolverOperationType eSolverOperation,
        IwVector3d crTestPoint, double dDistanceTolerance, double? cpdOptTargetDistance,
        IwVector3d[] cpOptVectors,
        IwSolutionRequestedType eSolutionRequested,
        List<IwSolution> rSolutions)
    {
        IwAssert.IsTrue(
            eSolverOperation == IwSolverOperationType.Minimize ||
            eSolverOperation == IwSolverOperationType.Maximize ||
            eSolverOperation == IwSolverOperationType.Normalize ||
            eSolverOperation == IwSolverOperationType.FindSomething ||
            eSolverOperation == IwSolverOperationType.AtGivenDistance ||
            eSolverOperation == IwSolverOperationType.RayFire ||
            eSolverOperation == IwSolverOperationType.SignedDirectedMinimize ||
            eSolverOperation == IwSolverOperationType.SignedDirectedMinimize3D ||
            eSolverOperation == IwSolverOperationType.DirectedMinimize ||
            eSolverOperation == IwSolverOperationType.DirectedMaximize ||
            eSolverOperation == IwSolverOperationType.ProjectedMinimize ||
            eSolverOperation == IwSolverOperationType.ProjectedMaximize);

        if (eSolverOperation == IwSolverOperationType.RayFire ||
            eSolverOperation == IwSolverOperationType.SignedDirectedMinimize3D ||
            eSolverOperation == IwSolverOperationType.SignedDirectedMinimize ||
            eSolverOperation == IwSolverOperationType.DirectedMinimize ||
            eSolverOperation == IwSolverOperationType.DirectedMaximize ||
            eSolverOperation == IwSolverOperationType.ProjectedMinimize ||
            eSolverOperation == IwSolverOperationType.ProjectedMaximize)
        {
            IwAssert.IsTrue(cpOptVectors != null);
        }

        // fast path for the simplest point solves.
        if (eSolverOperation == IwSolverOperationType.Minimize || eSolverOperation == IwSolverOperationType.FindSomething)
        {
            if (DropPointFast(crInterval, eSolverOperation, crTestPoint, null, dDistanceTolerance, cpdOptTargetDistance,
                    eSolutionRequested, rSolutions))
            {
                return;
            }
        }

        // A ray-fire fast path needs the direction vector; cpOptVectors[0] was required above.
        if (eSolverOperation == IwSolverOperationType.RayFire && DropPointFast(crInterval, eSolverOperation, crTestPoint,
                cpOptVectors[0], dDistanceTolerance, cpdOptTargetDistance,
                eSolutionRequested, rSolutions))
        {
            return;
        }

        // The list is cleared only after the fast paths, which fill rSolutions themselves.
        rSolutions.Clear();

        IwCurveCacheRef myCache = GetCache();

        IwAssert.NotNull(myCache);

        IwTreeRef<int> cachedTree = myCache.Tree;

        IwAssert.NotNull(cachedTree);

        // The point solver is a shared instance and has to be used right after Init.
        IwCPGlobalSolverRef.Init(crTestPoint, cachedTree, crInterval);
        IwCPGlobalSolverRef pointSolver = IwCPGlobalSolverRef.Instance;

        double dChordTol = IwMath.DoubleMax;

        if (eSolverOperation == IwSolverOperationType.AtGivenDistance)
        {
            IwAssert.NotNull(cpdOptTargetDistance);
            pointSolver.SetAtDistance(cpdOptTargetDistance.Value);
        }

        if (eSolverOperation == IwSolverOperationType.Minimize ||
            eSolverOperation == IwSolverOperationType.SignedDirectedMinimize ||
            eSolverOperation == IwSolverOperationType.SignedDirectedMinimize3D ||
            eSolverOperation == IwSolverOperationType.RayFire ||
            eSolverOperation == IwSolverOperationType.DirectedMinimize ||
            eSolverOperation == IwSolverOperationType.ProjectedMinimize)
        {
            double sgn = 1;

            // The sign of a negative target is kept in the squared limit: -2 gives -4.
            if (cpdOptTargetDistance.HasValue && cpdOptTargetDistance.Value < 0)
                sgn = -1.0;

            if (cpdOptTargetDistance.HasValue)
            {
                dChordTol = cpdOptTargetDistance.Value * cpdOptTargetDistance.Value * sgn;
            }
        }

        if (eSolverOperation == IwSolverOperationType.Maximize ||
            eSolverOperation == IwSolverOperationType.DirectedMaximize ||
            eSolverOperation == IwSolverOperationType.ProjectedMaximize)
        {
            dChordTol = 0.0;

            if (cpdOptTargetDistance.HasValue)
            {
                dChordTol = cpdOptTargetDistance.Value * cpdOptTargetDistance.Value;
            }
        }

        pointSolver.SolveIt(eSolverOperation, eSolutionRequested,
                              dDistanceTolerance, dChordTol, cpOptVectors, rSolutions);
    }

    /// <summary>
    /// Global point solve that takes a STEP interval as input and returns STEP parameters in the solutions.
    /// </summary>
    /// <param name="crSTEPInterval">Curve interval to use.</param>
    /// <param name="eSolverOperation">Kind of operation to use during the solve.</param>
    /// <param name="crPointToDrop">Point to use in the solve.</param>
    /// <param name="dDistanceTolerance">Distance tolerance.</param>
    /// <param name="cpdOptTargetDistance">Target distance for the AtGivenDistance solver type.</param>
    /// <param name="cpOptVectors">Vectors used by the solver operation.</param>
    /// <param name="eSolutionRequested">How many solutions are to be found.</param>
    /// <param name="rSolutions">Filled with the solutions.</param>
    public virtual void GlobalPointSolveSTEP(IwExtent1d crSTEPInterval, IwSolverOperationType eSolverOperation,
        IwVector3d crPointToDrop, double dDistanceTolerance, double? cpdOptTargetDistance, IwVector3d[] cpOptVectors,
        IwSolutionRequestedType eSolutionRequested,
        List<IwSolution> rSolutions)
    {
        GlobalPointSolve(crSTEPInterval, eSolverOperation, crPointToDrop, dDistanceTolerance, cpdOptTargetDistance,
            cpOptVectors, eSolutionRequested, rSolutions);
    }

    /// <summary>
    /// Intersects the curve with an ellipse. The base class finds no intersections and asks for more work.
    /// </summary>
    public virtual void IntersectWithEllipse(IwExtent1d crInterval, IwEllipse crOtherCurve, IwExtent1d crOtherInterval,
        double dDistanceTolerance, out bool rbNeedsMoreIntersections, List<IwSolution> rSolutions)
    {
        rSolutions.Clear();
        rbNeedsMoreIntersections = true;
    }

    /// <summary>
    /// Intersects the curve with a line. The base class finds no intersections and asks for more work.
    /// </summary>
    public virtual void IntersectWithLine(IwExtent1d crInterval, IwLine crOtherCurve, IwExtent1d crOtherInterval,
        double dDistanceTolerance, out bool rbNeedsMoreIntersections, List<IwSolution> rSolutions)
    {
        rSolutions.Clear();
        rbNeedsMoreIntersections = true;
    }

    /// <summary>
    /// Tells whether the curve is generated from an analytic function (e.g. a line, ellipse).
    /// </summary>
    public virtual bool IsAnalytic => false;

    /// <summary>
    /// Tells whether the curve is approximately an arc.
    /// </summary>
    /// <param name="lNumberOfSamplePoints">Number of sample points.</param>
    /// <param name="dTol">Maximum deviation allowed.</param>
    /// <param name="rReferenceFrame">Returns the reference frame of the arc.</param>
    /// <param name="rdRadius">Returns the arc's radius.</param>
    /// <param name="rdStartAng">Returns the start angle (RAD) of the arc.</param>
    /// <param name="rdEndAng">Returns the end angle (RAD) of the arc.</param>
    public virtual bool IsApproxArc(int lNumberOfSamplePoints, double dTol, ref IwAxis2Placement rReferenceFrame,
        out double rdRadius, out double rdStartAng, out double rdEndAng)
    {
        rdRadius = 0.0;
        rdStartAng = 0.0;
        rdEndAng = 0.0;
        return false;
    }

    /// <summary>
    /// Tells whether the curve is approximately an arc with the given center and plane normal.
    /// </summary>
    /// <param name="lNumberOfSamplePoints">Number of sample points.</param>
    /// <param name="dTol">Maximum deviation allowed.</param>
    /// <param name="center">Center of the arc.</param>
    /// <param name="planeNormal">Normal of the plane of the arc.</param>
    /// <param name="rReferenceFrame">Returns the reference frame of the arc.</param>
    /// <param name="rdRadius">Returns the arc's radius.</param>
    /// <param name="rdStartAng">Returns the start angle (RAD) of the arc.</param>
    /// <param name="rdEndAng">Returns the end angle (RAD) of the arc.</param>
    public virtual bool IsApproxArc(int lNumberOfSamplePoints, double dTol, IwVector3d center, IwVector3d planeNormal,
        ref IwAxis2Placement rReferenceFrame, out double rdRadius, out double rdStartAng, out double rdEndAng)
    {
        rdRadius = 0.0;
        rdStartAng = 0.0;
        rdEndAng = 0.0;
        return false;
    }

    ///<summary>Determines if the curve is approximately an elliptical arc.</summary>
    public virtual IwEllipse IsApproxEllipticalArc(int numberOfSamples, double tol) => null;

    /// <summary>Tells whether the curve is bounded by its natural interval; true by default.</summary>
    public virtual bool IsBounded => true;

    /// <summary>Tells whether a curve is closed over an interval.</summary>
    /// <param name="crInterval">The interval.</param>
    /// <param name="dTolerance">Tolerance for determining closure; if zero, a default relative tolerance is used.</param>
    /// <returns>True if closed.</returns>
    public virtual bool IsClosed(IwExtent1d crInterval, double dTolerance)
    {
        IwVector3d P;
        P = new IwVector3d();
        IwVector3d Q;
        Q = new IwVector3d();
        IwVector3d M;
        M = new IwVector3d();
        EvaluatePoint(crInterval.Min, out P);
        EvaluatePoint(crInterval.Max, out Q);
        EvaluatePoint(crInterval.Evaluate(0.5), out M);

        // The default tolerance grows with the size of the start coordinates, so it stays relative
        // for far-away geometry.
        double mangY = 1.0 + P.MaxDimension;
        // A tolerance of 1e-10 or smaller counts as "not given", and the default
        // 1e-10*(1+max|coord|) is used.
        double dTolerance1 = !DoubleCompare.Zero(dTolerance, 1e-10) ? dTolerance : 1e-10 * mangY;

        // The midpoint test stops a curve collapsed to a point from counting as closed.
        if (P.DistanceBetween(Q) < dTolerance1
            && M.DistanceBetween(P) > dTolerance1)
        {
            return true;
        }

        return false;
    }

    /// <summary>Tells whether a curve is closed over an interval, with a tolerance relative to its length.</summary>
    public virtual bool IsClosed(IwExtent1d crInterval)
    {
        double approxLength = ApproximateLength(crInterval, 5);
        double tolerance = 1e-10 * (1.0 + approxLength);
        return IsClosed(crInterval, tolerance);
    }

    /// <summary>Tells whether a curve is closed over its natural interval.</summary>
    public virtual bool IsClosed()
    {
        IwExtent1d intv = NaturalInterval;
        return IsClosed(intv);
    }

    /// <summary>Tells whether the curve is degenerate, with a tolerance relative to its length.</summary>
    public bool IsDegenerate()
    {
        double approxLength = ApproximateLength(NaturalInterval, 5);
        return IsDegenerate(approxLength * 1e-10);
    }

    /// <summary>Tells whether the curve collapses to a point within tolerance.</summary>
    public virtual bool IsDegenerate(double d3DTolerance)
    {
        if (this is IwBSplineCurve bSplineCurve)
        {
            IwNurbsCurve nurbsCurve = bSplineCurve.NurbsCurvePointer;
            if (nurbsCurve != null && nurbsCurve.IsDegenerate(d3DTolerance))
            {
                return true;
            }
        }

        IwExtent1d intv = NaturalInterval;
        EvaluatePoint(intv.Min, out IwVector3d startPoint);
        EvaluatePoint(intv.Max, out IwVector3d endPoint);

        // The floor grows with coordinate size. At a start point 1000 units out it is
        // 1e-10*1000*1001, about 1e-4.
        double scale = 1000.0 * (1.0 + startPoint.MaxDimension);
        double tol = Math.Max(d3DTolerance, 1e-10 * scale);

        if (startPoint.DistanceBetween(endPoint) < tol)
        {
            // Ends that meet are not enough. The tangents at both ends and the middle have to
            // vanish as well, and the middle point has to match the start.
            Span<IwVector3d> pointAndDeriv = stackalloc IwVector3d[4];

            Evaluate(intv.Min, 1, true, pointAndDeriv);
            if (pointAndDeriv[1].Length() > tol)
            {
                return false;
            }

            Evaluate(intv.Max, 1, true, pointAndDeriv);
            if (pointAndDeriv[1].Length() > tol)
            {
                return false;
            }

            Evaluate(intv.Evaluate(0.5), 1, true, pointAndDeriv);
            if (pointAndDeriv[1].Length() > tol || pointAndDeriv[0].DistanceBetweenSquared(startPoint) > tol * tol)
            {
                return false;
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Tells whether the curve is approximately a line.
    /// </summary>
    public virtual bool IsApproxLine(int lNumberOfSamplePoints, double dTol, out IwVector3d rLinePoint,
        out IwVector3d rLineVector)
    {
        rLinePoint = new IwVector3d();
        rLineVector = new IwVector3d();

        return false;
    }

    /// <summary>Tells whether the curve is periodic over its natural interval.</summary>
    /// <returns>True if the curve is periodic.</returns>
    public virtual bool IsPeriodic() => IsPeriodic(NaturalInterval);

    /// <summary>Tells whether a curve is periodic: closed, with matching tangent directions at both ends.</summary>
    /// <param name="crInterval">The curve interval.</param>
    /// <returns>True if periodic.</returns>
    public virtual bool IsPeriodic(IwExtent1d crInterval)
    {
        double minTangentAngleDifferenceInDegrees = 1.0;

        // The curve must close first. Then the end tangents must be within 1 degree of each other;
        // tangent lengths are not compared.
        if (IsClosed(crInterval))
        {
            try
            {
                Span<IwVector3d> resultValues = stackalloc IwVector3d[4];
                Span<IwVector3d> endValues = stackalloc IwVector3d[4];

                Evaluate(crInterval.Min, 1, true, resultValues);
                Evaluate(crInterval.Max, 1, true, endValues);

                // compute the angle between first derivative vectors.
                resultValues[1].AngleBetweenInRadians(endValues[1], out double angleInRadians);

                if (angleInRadians < IwMath.DegreesToRadians(minTangentAngleDifferenceInDegrees))
                {
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        return false;
    }

    /// <summary>Tells if the curve is planar. Returns a point on the plane and the plane's normal.</summary>
    /// <param name="d3DTolerance">Tolerance.</param>
    /// <param name="planePoint">Point on the plane.</param>
    /// <param name="planeNormal">Normal of the plane.</param>
    public virtual bool IsPlanar(double d3DTolerance, out IwVector3d planePoint, out IwVector3d planeNormal)
    {
        // The best-fit plane of the curve's samples, when every sample is within the tolerance.
        planePoint = IwVector3d.Zero;
        planeNormal = IwVector3d.Zero;
        List<IwVector3d> samples = my_plane_samples();
        if (!IwGeometryUtilities.BestFitPlane(samples, null, out IwVector3d normal, out IwVector3d point))
            return false;
        normal = normal.Unit();
        foreach (IwVector3d p in samples)
            if (Math.Abs((p - point).Dot(normal)) > d3DTolerance)
                return false;
        planePoint = point;
        planeNormal = normal;
        return true;
    }

    /// <summary>Sixteen samples per knot span of the natural interval, and its end.</summary>
    private List<IwVector3d> my_plane_samples()
    {
        IwExtent1d interval = NaturalInterval;
        var knots = new List<double>();
        GetKnots(knots);
        var breaks = new List<double> { interval.Min };
        foreach (double knot in knots)
            if (knot > interval.Min && knot < interval.Max && knot > breaks[^1])
                breaks.Add(knot);
        breaks.Add(interval.Max);
        var samples = new List<IwVector3d>();
        for (int span = 0; span + 1 < breaks.Count; span++)
        {
            for (int i = 0; i < 16; i++)
            {
                EvaluatePoint(breaks[span] + (breaks[span + 1] - breaks[span]) * i / 16.0, out IwVector3d p);
                samples.Add(p);
            }
        }
        EvaluatePoint(interval.Max, out IwVector3d last);
        samples.Add(last);
        return samples;
    }

    /// <summary>
    /// Indicates whether an IwCurve is rational.
    /// </summary>
    public virtual bool IsRational => false;

    /// <summary>
    /// Indicates whether the curve lies on a plane.
    /// </summary>
    public virtual bool IsOnPlane(IwVector3d planePoint, IwVector3d planeNormal, double tolerance)
    {
        // Every sample of the curve within the tolerance of the plane.
        if (!(planeNormal.Length() > 0.0))
            return false;
        IwVector3d normal = planeNormal.Unit();
        foreach (IwVector3d p in my_plane_samples())
            if (Math.Abs((p - planePoint).Dot(normal)) > tolerance)
                return false;
        return true;
    }

    /// <summary>
    /// Calculates the length of the curve within an interval.
    /// </summary>
    public double Length(IwExtent1d interval, double accuracy = 1e-6)
    {
        Length(interval, accuracy, out double len);
        return len;
    }

    /// <summary>
    /// Calculates the length of the curve within an interval by tessellating it into spans and integrating each span.
    /// </summary>
    /// <param name="crInterval">The interval over which to calculate the length.</param>
    /// <param name="dDesiredAccuracy">The accuracy of the result.</param>
    /// <param name="rdLength">The computed length of the interval.</param>
    public virtual void Length(IwExtent1d crInterval, double dDesiredAccuracy, out double rdLength)
    {
        rdLength = 0.0;

        // Intervals shorter than 1e-10 in parameter have length zero, whatever their size in
        // space.
        if (crInterval.Length < 1e-10)
        {
            rdLength = 0.0;
            return;
        }

        int numsamp = 5;
        double estimatedlen = ApproximateLength(crInterval, numsamp);

        // Asserts that the accuracy is not extreme compared to the length. A zero-length estimate
        // divides by zero here.
        IwAssert.IsTrue(dDesiredAccuracy / estimatedlen > 1e-10);

        // Caps the tessellated spans at a tenth of the estimated length, so there are at least
        // about ten spans to integrate.
        double maxsegmentlen = estimatedlen / 10.0;

        var curveCache = new IwCurveCacheRef(this, crInterval, true, maxsegmentlen, 90.0, 0.0, 0, true, 0.0, 1e-5);

        // When tessellation fails, the chord between the ends is returned as a rough length.
        if (!curveCache.Tessellate())
        {
            EvaluatePoint(crInterval.Min, out IwVector3d P);
            EvaluatePoint(crInterval.Max, out IwVector3d Q);

            rdLength = P.DistanceBetween(Q);
            return;
        }

        double totalLength = 0.0;

        // The accuracy is split evenly over the spans so their errors add up to no more than the
        // requested total.
        double lengthtol = dDesiredAccuracy / curveCache.GetSpanCount();

        for (int i = 0; i < curveCache.GetSpanCount(); i++)
        {
            IwSpanRef span = curveCache.GetSpanRef(i);

            using var pooledSpanCurve = span.GetPooledCurve(out IwCurve curve);

            // Straight spans are measured by their chord; integration is used only for curved
            // spans.
            if (OblaVio.CurveAnalysis.CurveAnalysis.IsLine(curve))
            {
                curve.GetEnds(out IwVector3d p0, out IwVector3d p1);

                totalLength += p0.DistanceBetween(p1);
                continue;
            }

            IwExtent1d cInt = span.Interval;

            using var pooledIFEO = IwLengthIFEO.PooledCreate(curve, out IwLengthIFEO lengthIFEO);

            using var pooledIntegrator = IwIntegrator.PooledCreate(lengthIFEO, out IwIntegrator integrator);

            integrator.IntegrateIt(cInt.Min, cInt.Max, IwIntegratorAlgorithmType.RombergIntegration,
                                    lengthtol, out double spanLength);

            totalLength += spanLength;
        }
        rdLength = totalLength;
        return;
    }

    /// <summary>
    /// Performs a local analysis of a curve property starting from a guess parameter, with a single vector.
    /// </summary>
    /// <param name="crInterval">Interval over which the analysis is performed.</param>
    /// <param name="eCurveProperty">The property to be calculated.</param>
    /// <param name="dGuessParameter">Starting parameter of the solve.</param>
    /// <param name="cpdPropertyValue">Optional property value; zero if not given.</param>
    /// <param name="singleVector">Vector used by the analysis.</param>
    /// <param name="rbFoundAnswer">Whether a solution was found.</param>
    /// <param name="rSolution">The solution.</param>
    public virtual void LocalPropertyAnalysis(IwExtent1d crInterval, IwCurvePropertyType eCurveProperty, double dGuessParameter,
        double? cpdPropertyValue, IwVector3d singleVector, out bool rbFoundAnswer, ref IwSolution rSolution)
    {
        double cpdVal = 0.0;

        if (cpdPropertyValue != null)
        {
            cpdVal = (double)cpdPropertyValue;
        }

        IwVector3d[] cpVector = new IwVector3d[1] { singleVector };

        LocalPropertyAnalysis(crInterval, eCurveProperty, dGuessParameter, cpdVal, cpVector,
                              out rbFoundAnswer, ref rSolution);
    }

    /// <summary>        
    /// Intersects two curves locally from initial guesses.
    /// </summary>
    /// <param name="crInterval">Interval for this curve.</param>
    /// <param name="crOtherCurve">The other curve.</param>
    /// <param name="crOtherInterval">Interval for the other curve.</param>
    /// <param name="dDistanceTolerance">Distance tolerance.</param>
    /// <param name="dMyGuessParameter">An initial guess for this curve.</param>
    /// <param name="dOtherGuessParameter">An initial guess for the other curve.</param>
    /// <param name="rbFoundIntersection">Whether an intersection was found.</param>
    /// <param name="rdMyParameter">Parameter for the solution on this curve.</param>
    /// <param name="rdOtherParameter">Parameter for the solution on the other curve.</param>
    /// <param name="rdDeviation">Deviation between the two curves at the solution.</param>
    public virtual void LocalCurveIntersect(IwExtent1d crInterval, IwCurve crOtherCurve, IwExtent1d crOtherInterval,
        double dDistanceTolerance, double dMyGuessParameter, double dOtherGuessParameter,
        out bool rbFoundIntersection, out double rdMyParameter, out double rdOtherParameter,
        out double rdDeviation)
    {
        Teltazo.SolidsSharp.BrepOperations.IwCurveLocalCurveIntersect.Instance.InvokeMethod(this, crInterval,
            crOtherCurve, crOtherInterval, dDistanceTolerance, dMyGuessParameter, dOtherGuessParameter, out rbFoundIntersection,
            out rdMyParameter, out rdOtherParameter, out rdDeviation);
    }

    /// <summary>
    /// Pre edit notification; clears the cache.
    /// </summary>
    protected override void PreEditNotification()
    {
        base.PreEditNotification();
        // The cache depends on the geometry, so it is discarded before and after every edit.
        ClearCache();
    }

    /// <summary>
    /// Post edit notification; clears the cache.
    /// </summary>
    protected override void PostEditNotification()
    {
        base.PostEditNotification();
        ClearCache();
    }

    /// <summary>
    /// Draws the curve using tessellation.
    /// </summary>
    /// <param name="crInterval">The curve's draw interval.</param>
    /// <param name="dChordHeightTolerance">Chord height tolerance.</param>
    /// <param name="dAngleToleranceDeg">Angle tolerance in degrees.</param>
    public void Draw(IwExtent1d crInterval, double dChordHeightTolerance, double dAngleToleranceDeg)
    {
        List<IwVector3d> tessellatedPoints = new List<IwVector3d>(300);

        List<double> parameters = new List<double>();

        Tessellate(crInterval, dChordHeightTolerance, dAngleToleranceDeg, 0, parameters, tessellatedPoints);

        // Large outputs drop the parameter list; the points are still drawn.
        if (tessellatedPoints.Count > 10000)
        {
            parameters.Clear();
        }

        Gfx.DrawPolyLine(tessellatedPoints);
    }

    /// <summary>
    /// Checks if the curve has passed the specified validity checks.
    /// </summary>
    /// <param name="eChecks">The requested checks to be made.</param>
    /// <param name="reCheckFailed">Returns the checks that failed.</param>
    /// <returns>True if checks pass, false otherwise.</returns>
    public virtual bool PassesValidityCheck(IwValidityCheckType eChecks, out IwValidityCheckType reCheckFailed)
    {
        reCheckFailed = IwValidityCheckType.CheckAll;
        return true;
    }

    /// <summary>
    /// Reverses the parameterization of the curve over its natural interval.
    /// </summary>
    public void ReverseParameterization()
    {
        IwExtent1d workingIntv = NaturalInterval;

        ReverseParameterization(workingIntv, ref workingIntv);
    }

    /// <summary>
    /// Edits an end point of the curve.
    /// </summary>
    /// <param name="newEndPoint">The end point's new location.</param>
    /// <param name="editStartPoint">Whether to edit the start or end.</param>
    /// <param name="tol">Tolerance for the edit.</param>
    /// <returns>True if successful.</returns>
    public virtual bool EditEndPoint(IwVector3d newEndPoint, bool editStartPoint, double tol = 1e-10)
    {
        return EditEndPoint(newEndPoint, editStartPoint, null, tol);
    }

    /// <summary>
    /// Checks two curves for coincidence by projecting the end points of each curve onto the other.
    /// </summary>
    public virtual void SimpleCoincidenceChecker(IwExtent1d crInterval, IwCurve crOtherCurve, IwExtent1d crOtherInterval,
        double d3dTolerance, IwPseudoBox? cpOptPseudoBox, IwPseudoBox? cpOptPseudoBoxOther, List<IwSolution> aSolutions)
    {
        aSolutions.Clear();

        IwVector3d P;
        P = new IwVector3d();
        IwVector3d Q;
        Q = new IwVector3d();
        IwVector3d R;
        R = new IwVector3d();
        IwVector3d S;
        S = new IwVector3d();

        EvaluatePoint(crInterval.Min, out P);
        EvaluatePoint(crInterval.Max, out Q);
        crOtherCurve.EvaluatePoint(crOtherInterval.Min, out R);
        crOtherCurve.EvaluatePoint(crOtherInterval.Max, out S);

        Span<double> myCrvParam = stackalloc double[4];
        Span<double> theirCrvParam = stackalloc double[4];
        Span<double> solutionDist = stackalloc double[4];
        IwSolution CrvSolution = new IwSolution();

        int index = 0;

        // If a box is given, the point must be near it to be considered.
        if (!cpOptPseudoBoxOther.HasValue || cpOptPseudoBoxOther.Value.DistanceToPoint(P, out IwVector3d _) < d3dTolerance)
        {
            double t = crOtherInterval.Evaluate(0.5);

            crOtherCurve.LocalPointSolve(crOtherInterval, IwSolverOperationType.Minimize, P,
                null, null, null, t, out bool bSuccess, ref CrvSolution);

            if (bSuccess && CrvSolution.m_vStart.m_dSolutionValue < d3dTolerance)
            {
                myCrvParam[index] = crInterval.Min;
                theirCrvParam[index] = CrvSolution.m_vStart[0];
                solutionDist[index++] = CrvSolution.m_vStart.m_dSolutionValue;
            }
        }

        if (!cpOptPseudoBox.HasValue || cpOptPseudoBox.Value.DistanceToPoint(R, out IwVector3d _) < d3dTolerance)
        {
            double t = crInterval.Evaluate(0.5);

            LocalPointSolve(crInterval, IwSolverOperationType.Minimize, R,
                null, null, null, t, out bool bSuccess, ref CrvSolution);

            if (bSuccess && CrvSolution.m_vStart.m_dSolutionValue < d3dTolerance)
            {
                myCrvParam[index] = CrvSolution.m_vStart[0];
                theirCrvParam[index] = crOtherInterval.Min;
                solutionDist[index++] = CrvSolution.m_vStart.m_dSolutionValue;
            }
        }

        if (!cpOptPseudoBox.HasValue || cpOptPseudoBox.Value.DistanceToPoint(S, out IwVector3d _) < d3dTolerance)
        {
            double t = crInterval.Evaluate(0.5);

            LocalPointSolve(crInterval, IwSolverOperationType.Minimize, S,
                null, null, null, t, out bool bSuccess, ref CrvSolution);

            if (bSuccess && CrvSolution.m_vStart.m_dSolutionValue < d3dTolerance)
            {
                // When a new match lies before the previous one on this curve, the entries are
                // swapped so parameters on this curve stay ascending.
                if (index > 0 && CrvSolution.m_vStart[0] < myCrvParam[index - 1])
                {
                    myCrvParam[index] = myCrvParam[index - 1];
                    theirCrvParam[index] = theirCrvParam[index - 1];
                    solutionDist[index] = solutionDist[index - 1];

                    myCrvParam[index - 1] = CrvSolution.m_vStart[0];
                    theirCrvParam[index - 1] = crOtherInterval.Max;
                    solutionDist[index - 1] = CrvSolution.m_vStart.m_dSolutionValue;

                    index++;
                }
                else
                {
                    myCrvParam[index] = CrvSolution.m_vStart[0];
                    theirCrvParam[index] = crOtherInterval.Max;
                    solutionDist[index++] = CrvSolution.m_vStart.m_dSolutionValue;
                }
            }
        }

        if (!cpOptPseudoBoxOther.HasValue || cpOptPseudoBoxOther.Value.DistanceToPoint(Q, out IwVector3d _) < d3dTolerance)
        {
            double t = crOtherInterval.Evaluate(0.5);

            crOtherCurve.LocalPointSolve(crOtherInterval, IwSolverOperationType.Minimize, Q,
                null, null, null, t, out bool bSuccess, ref CrvSolution);
            if (bSuccess && CrvSolution.m_vStart.m_dSolutionValue < d3dTolerance)
            {
                myCrvParam[index] = crInterval.Max;
                theirCrvParam[index] = CrvSolution.m_vStart[0];
                solutionDist[index++] = CrvSolution.m_vStart.m_dSolutionValue;
            }
        }

        if (index == 0) // if no points, do nothing
        {
            return;
        }

        IwSolution sol;

        // One match, or first and last matches at the same parameter, give a single touching point
        // and no overlap.
        if (index == 1 ||
            (index > 1 &&
             (Math.Abs(myCrvParam[index - 1] - myCrvParam[0]) < 1e-10 ||
              Math.Abs(theirCrvParam[index - 1] - theirCrvParam[0]) < 1e-10)))
        {
            sol = default;
            sol.m_lNumVariables = 2;
            sol.m_vStart[0] = myCrvParam[0];
            sol.m_vStart[1] = theirCrvParam[0];
            sol.m_vStart.m_dSolutionValue = solutionDist[0];
            sol.m_eSolutionType = IwSolutionType.SingleValue;
            aSolutions.Add(sol);
            return;
        }

        bool coincide = true;
        var testCrvRng = new IwExtent1d(myCrvParam[0], myCrvParam[index - 1]);
        // The other curve's range may run backward; the third argument lets the extent take
        // unordered ends.
        var testCrvRngOther = new IwExtent1d(theirCrvParam[0], theirCrvParam[index - 1], true);
        int degree = Math.Max(Degree, crOtherCurve.Degree);

        // Check for a degenerate interval.
        if (IwMath.AreSame(testCrvRng.Max, testCrvRng.Min))
        {
            coincide = false;
        }
        else if (IwMath.AreSame(testCrvRngOther.Max, testCrvRngOther.Min))
        {
            coincide = false;
        }
        else
        { // Check for the points deviation from the reference curve.
            // Checks the overlap by sampling degree+3 points between the matched ends and
            // comparing them with the other curve.
            CurveMaxDistanceBetween(testCrvRng, crOtherCurve, theirCrvParam[0], theirCrvParam[index - 1], degree + 3,
                                   d3dTolerance, out double maxDist);

            if (maxDist > d3dTolerance)
            {
                coincide = false;
            }
        }

        if (!coincide)
        {
            IwSolution crvSol;

            crvSol = default;
            crvSol.m_lNumVariables = 2;
            crvSol.m_vStart[0] = myCrvParam[0];
            crvSol.m_vStart[1] = theirCrvParam[0];
            crvSol.m_vStart.m_dSolutionValue = solutionDist[0];
            crvSol.m_eSolutionType = IwSolutionType.SingleValue;

            aSolutions.Add(crvSol);

            crvSol = default;
            crvSol.m_lNumVariables = 2;
            crvSol.m_vStart[0] = myCrvParam[index - 1];
            crvSol.m_vStart[1] = theirCrvParam[index - 1];
            crvSol.m_vStart.m_dSolutionValue = solutionDist[index - 1];
            crvSol.m_eSolutionType = IwSolutionType.SingleValue;

            aSolutions.Add(crvSol);
            return;
        }

        double CCSamp2 = 0;
        double minRes = 0;
        double solDist = 0;
        bool foundSplit = false;
        bool locFound = false;
        sol = new IwSolution();
        // Scale for the tests below; a start point at the origin makes it zero.
        double sizeScale = 1 * P.MaxDimension;

        // The ends match only approximately. A closer inner point is then searched for, so the
        // overlap can be split there into two ranges.
        if (Math.Min(solutionDist[0], solutionDist[index - 1]) > 1e-10 * sizeScale)
        {
            LocalCurveSolve(crInterval, crOtherCurve, crOtherInterval,
                IwSolverOperationType.Minimize, d3dTolerance, null,
                null, crInterval.Evaluate(0.5),
                crOtherInterval.Evaluate(0.5), out locFound, ref sol);

            if (locFound && sol.m_vStart.m_dSolutionValue < Math.Min(solutionDist[0], solutionDist[index - 1]) / 2.0)
            {
                minRes = sol.m_vStart[0];
                CCSamp2 = sol.m_vStart[1];
                solDist = sol.m_vStart.m_dSolutionValue;
                foundSplit = true;
            }
        }

        // Also try an intersection between the two samples.
        if (!foundSplit && Math.Max(solutionDist[0], solutionDist[index - 1]) > 1e-10 * sizeScale)
        {
            double guessparam;
            double otherguessparam;

            if (solutionDist[0] > solutionDist[index - 1])
            {
                guessparam = myCrvParam[0];
                otherguessparam = theirCrvParam[0];
            }
            else
            {
                guessparam = myCrvParam[index - 1];
                otherguessparam = theirCrvParam[index - 1];
            }

            var myIntvCrv = new IwExtent1d(myCrvParam[0], myCrvParam[index - 1]);
            var otherIntvCrv = new IwExtent1d(theirCrvParam[0], theirCrvParam[index - 1], true);

            LocalCurveIntersect(myIntvCrv, crOtherCurve, otherIntvCrv,
                                d3dTolerance, guessparam, otherguessparam, out bool foundLint,
                            out double t1, out double otherParam, out double intersectDist);

            // Rejects intersections within 5% of either end of the range, so neither piece becomes
            // a sliver.
            var ratio = Math.Min(t1 - myIntvCrv.Min, myIntvCrv.Max - t1) / myIntvCrv.Length;

            if (foundLint && intersectDist < Math.Max(solutionDist[0], solutionDist[index - 1]) / 2.0 && ratio > 0.05)
            {
                minRes = t1;
                CCSamp2 = otherParam;
                solDist = intersectDist;
                foundSplit = true;
            }
        }

        if (foundSplit)
        {
            IwSolution crSol = default;
            crSol.m_lNumVariables = 2;
            crSol.m_vStart[0] = myCrvParam[0];
            crSol.m_vStart[1] = theirCrvParam[0];
            crSol.m_vStart.m_dSolutionValue = solutionDist[0];
            crSol.m_vEnd[0] = minRes;
            crSol.m_vEnd[1] = CCSamp2;
            crSol.m_vEnd.m_dSolutionValue = solDist;
            crSol.m_eSolutionType = IwSolutionType.RangeOfValues;
            aSolutions.Add(crSol);

            crSol = default;
            crSol.m_vStart[0] = minRes;
            crSol.m_vStart[1] = CCSamp2;
            crSol.m_vStart.m_dSolutionValue = solDist;
            crSol.m_vEnd[0] = myCrvParam[index - 1];
            crSol.m_vEnd[1] = theirCrvParam[index - 1];
            crSol.m_vEnd.m_dSolutionValue = solutionDist[index - 1];
            crSol.m_eSolutionType = IwSolutionType.RangeOfValues;
            aSolutions.Add(crSol);
        }
        else
        {
            IwSolution crSol = default;
            crSol.m_lNumVariables = 2;
            crSol.m_vStart[0] = myCrvParam[0];
            crSol.m_vStart[1] = theirCrvParam[0];
            crSol.m_vStart.m_dSolutionValue = solutionDist[0];
            crSol.m_vEnd[0] = myCrvParam[index - 1];
            crSol.m_vEnd[1] = theirCrvParam[index - 1];
            crSol.m_vEnd.m_dSolutionValue = solutionDist[index - 1];
            crSol.m_eSolutionType = IwSolutionType.RangeOfValues;
            aSolutions.Add(crSol);
        }
    }

    /// <summary>
    /// Sorts a set of cross curves based on the parameters where they cross this curve.
    /// </summary>
    /// <param name="rCurves">Curves to sort.</param>
    /// <param name="rCurveParameters">Sorted parameters of the corresponding curves.</param>
    /// <param name="pOptSurfaces">Optional surfaces sorted along.</param>
    /// <param name="pOptDoubleArray1">Optional values sorted along.</param>
    /// <param name="pOptDoubleArray2">Optional values sorted along.</param>
    public void SortCrossCurvesAlong(List<IwBSplineCurve> rCurves, List<double> rCurveParameters,
        List<IwSurface> pOptSurfaces, List<double> pOptDoubleArray1, List<double> pOptDoubleArray2)
    {
        SortCrossCurvesAlong(rCurves, rCurveParameters, pOptSurfaces, pOptDoubleArray1, pOptDoubleArray2, null, null, null, null, null);
    }

    /// <summary>
    /// Gets the parameters on this curve where the cross curves cross it.
    /// </summary>
    /// <param name="sCurves">Cross curves.</param>
    /// <param name="rCurvesParameters">Parameters on this curve.</param>
    public void GetCrossCurvesParameters(List<IwBSplineCurve> sCurves, List<double> rCurvesParameters)
    {
        rCurvesParameters.Clear();

        using var pooledParams = Obtevia.ObjectPool.CheckoutList<double>(64, out var sCurveParams);

        {
            using var pooledSolutions = Obtevia.ObjectPool.CheckoutList<IwSolution>(8, out var locSolutions);

            IwExtent1d crvIntv = NaturalInterval;

            // Solve tolerance set to 1e-5 of the approximate curve length.
            double dArcLengthTol = ApproximateLength(crvIntv, 5) * 1e-5;
            bool startCurveCase = true;
            IwCurve crOtherCurve;

            for (int curveIndex = 0; curveIndex < sCurves.Count; curveIndex++)
            {
                crOtherCurve = sCurves[curveIndex];

                IwExtent1d crOtherInterval = crOtherCurve.NaturalInterval;

                // A degenerate cross curve is treated as its start point. A curve-curve solve
                // would find no direction for it.
                if (crOtherCurve.IsDegenerate())
                {
                    IwVector3d crPointToDrop;
                    crOtherCurve.EvaluatePoint(crOtherInterval.Min, out crPointToDrop);

                    GlobalPointSolve(crvIntv,
                        IwSolverOperationType.Minimize, crPointToDrop, dArcLengthTol, null, null,
                        IwSolutionRequestedType.Single, locSolutions);
                }
                else
                {
                    GlobalCurveSolve(crvIntv, crOtherCurve, crOtherInterval, IwSolverOperationType.Minimize,
                        dArcLengthTol, null, null, IwSolutionRequestedType.Single, locSolutions);
                }

                if (locSolutions.Count > 0)
                {
                    // Snap the solution to one of the knots.
                    IwSolution solution = locSolutions[0];
                    double mySolution = solution.m_vStart[0];
                    // Snapping reach is 1e-3 of the parameter length.
                    double crvReductionTolerance = crvIntv.Length * 1e-5 * 100.0;
                    SnapToKnots(mySolution, crvReductionTolerance, out mySolution);

                    // On the seam of a closed curve, the first crossing goes to the start and later ones to the end.
                    if (crvIntv.IsValueOnBoundary(mySolution, crvReductionTolerance) && IsClosed(crvIntv))
                    {
                        if (startCurveCase)
                        {
                            startCurveCase = false;
                            sCurveParams.Add(crvIntv.Min);
                        }
                        else
                        {
                            sCurveParams.Add(crvIntv.Max);
                        }
                    }
                    else
                    {
                        sCurveParams.Add(mySolution);
                    }
                }
                else
                {
                    // A cross curve that never reaches this curve stops the method. The output
                    // list stays empty because it is only filled at the end.
                    IwAssert.Fails();
                    return;
                }
            }

            double param1 = sCurveParams[0];

            var allParams = sCurveParams;

            // When first and last match, as on a closed seam, the last is moved to Max so the
            // parameters cover the whole curve.
            if (IwMath.AreSame(param1, allParams[allParams.Count - 1]))
            {
                sCurveParams[sCurveParams.Count - 1] = crvIntv.Max;
            }

            rCurvesParameters.AddRange(sCurveParams);
        }
    }

    /// <summary>
    /// Sorts a set of cross curves based on the parameters where they cross this curve, together with the
    /// optional lists.
    /// </summary>
    /// <param name="rCurves">Curves to sort.</param>
    /// <param name="rCurveParameters">Sorted parameters of the corresponding curves.</param>
    /// <param name="pOptSurfaces">Optional surfaces sorted along.</param>
    /// <param name="pOptDoubleArray1">Optional values sorted along.</param>
    /// <param name="pOptDoubleArray2">Optional values sorted along.</param>
    /// <param name="pOptDoubleArray3">Optional values sorted along.</param>
    /// <param name="pOptIntArray1">Optional values sorted along.</param>
    /// <param name="pOptIntArray2">Optional values sorted along.</param>
    /// <param name="pOptIntArray3">Optional values sorted along.</param>
    /// <param name="pOptIntArray4">Optional values sorted along.</param>
    public void SortCrossCurvesAlong(List<IwBSplineCurve> rCurves, List<double> rCurveParameters,
        List<IwSurface> pOptSurfaces, List<double> pOptDoubleArray1, List<double> pOptDoubleArray2,
        List<double> pOptDoubleArray3, List<int> pOptIntArray1, List<int> pOptIntArray2, List<int> pOptIntArray3,
        List<int> pOptIntArray4)
    {
        rCurveParameters.Clear();

        const int CC_PARAMS_LENGTH = 64;

        List<double> ccParams = new List<double>(CC_PARAMS_LENGTH);

        using var pooledSolutions = Obtevia.ObjectPool.CheckoutList<IwSolution>(4, out var solutions);

        IwExtent1d crvIntv = NaturalInterval;

        double dSnapTolerance = ApproximateLength(crvIntv, 5) * 1e-5;
        bool bStartCase = true;

        for (int i = 0; i < rCurves.Count; i++)
        {
            IwCurve crOtherCurve = rCurves[i];
            IwExtent1d crOtherIntv = crOtherCurve.NaturalInterval;

            GlobalCurveSolve(crvIntv, crOtherCurve, crOtherIntv, IwSolverOperationType.Minimize, dSnapTolerance,
                null, null, IwSolutionRequestedType.Single, solutions);

            if (solutions.Count > 0)
            {
                IwSolution firstSolution = solutions[0];
                double crossParam = firstSolution.m_vStart[0];

                SnapToKnots(crossParam, crvIntv.Length * 1e-5 * 100.0,
                    out crossParam);

                if (crvIntv.IsValueOnBoundary(crossParam, crvIntv.Length * 1e-5 * 100.0) &&
                    IsClosed(crvIntv))
                {
                    if (bStartCase)
                    {
                        bStartCase = false;
                        ccParams.Add(crvIntv.Min);
                    }
                    else
                    {
                        ccParams.Add(crvIntv.Max);
                    }
                }
                else
                {
                    ccParams.Add(crossParam);
                }
            }
            else
            {
                // Here a missing crossing only asserts. The parameter list then stays shorter than
                // the curve list, and the sort below can index past its end.
                IwAssert.Fails();
            }
        }

        // Exchange sort, O(n²). Every optional list is permuted the same way, so entries stay
        // matched to their curve. An empty list is left alone.
        for (int i = 0; i < ccParams.Count; i++)
        {
            for (int j = i + 1; j < ccParams.Count; j++)
            {
                double param1 = ccParams[i];
                double param2 = ccParams[j];

                if (param1 > param2)
                {
                    IwBSplineCurve sTmp = rCurves[i];
                    rCurves[i] = rCurves[j];
                    rCurves[j] = sTmp;

                    double sTmp2 = ccParams[i];
                    ccParams[i] = ccParams[j];
                    ccParams[j] = sTmp2;

                    if (pOptSurfaces != null && pOptSurfaces.Count > 0)
                    {
                        IwSurface sTmp3 = pOptSurfaces[i];
                        pOptSurfaces[i] = pOptSurfaces[j];
                        pOptSurfaces[j] = sTmp3;
                    }

                    if (pOptDoubleArray1 != null && pOptDoubleArray1.Count > 0)
                    {
                        double sTmp4 = pOptDoubleArray1[i];
                        pOptDoubleArray1[i] = pOptDoubleArray1[j];
                        pOptDoubleArray1[j] = sTmp4;
                    }

                    if (pOptDoubleArray2 != null && pOptDoubleArray2.Count > 0)
                    {
                        double sTmp5 = pOptDoubleArray2[i];
                        pOptDoubleArray2[i] = pOptDoubleArray2[j];
                        pOptDoubleArray2[j] = sTmp5;
                    }

                    if (pOptDoubleArray3 != null && pOptDoubleArray3.Count > 0)
                    {
                        double sTmp6 = pOptDoubleArray3[i];
                        pOptDoubleArray3[i] = pOptDoubleArray3[j];
                        pOptDoubleArray3[j] = sTmp6;
                    }

                    if (pOptIntArray1 != null && pOptIntArray1.Count > 0)
                    {
                        int sTmp7 = pOptIntArray1[i];
                        pOptIntArray1[i] = pOptIntArray1[j];
                        pOptIntArray1[j] = sTmp7;
                    }

                    if (pOptIntArray2 != null && pOptIntArray2.Count > 0)
                    {
                        int sTmp8 = pOptIntArray2[i];
                        pOptIntArray2[i] = pOptIntArray2[j];
                        pOptIntArray2[j] = sTmp8;
                    }

                    if (pOptIntArray3 != null && pOptIntArray3.Count > 0)
                    {
                        int sTmp9 = pOptIntArray3[i];
                        pOptIntArray3[i] = pOptIntArray3[j];
                        pOptIntArray3[j] = sTmp9;
                    }

                    if (pOptIntArray4 != null && pOptIntArray4.Count > 0)
                    {
                        int sTmp10 = pOptIntArray4[i];
                        pOptIntArray4[i] = pOptIntArray4[j];
                        pOptIntArray4[j] = sTmp10;
                    }
                }
            }
        }

        rCurveParameters.AddRange(ccParams);
    }

    /// <summary>
    /// Snaps a parameter to the nearest bound of its knot span if it is within tolerance.
    /// </summary>
    /// <param name="dOriginalParameter">Original parameter.</param>
    /// <param name="dUVSnapTolerance">Snapping tolerance.</param>
    /// <param name="rdSnappedParameter">The snapped parameter.</param>
    public void SnapToKnots(double dOriginalParameter, double dUVSnapTolerance, out double rdSnappedParameter)
    {
        rdSnappedParameter = dOriginalParameter;

        // Only the two knots around the parameter are tried, and the lower one wins when both are
        // within tolerance.
        IwExtent1d knotspan = GetKnotSpanInterval(dOriginalParameter, true);

        if (Math.Abs(dOriginalParameter - knotspan.Min) < dUVSnapTolerance)
        {
            rdSnappedParameter = knotspan.Min;
            return;
        }

        if (Math.Abs(dOriginalParameter - knotspan.Max) < dUVSnapTolerance)
        {
            rdSnappedParameter = knotspan.Max;
        }
    }

    /// <summary>
    /// Computes the parameter of a point lying on the curve.
    /// </summary>
    /// <param name="crPointOnCurve">Point on the curve.</param>
    /// <param name="rdAnalyticParameter">The parameter, or zero if not found.</param>
    public void STEPInversion(IwVector3d crPointOnCurve, out double rdAnalyticParameter)
    {
        double? param = GetParam(crPointOnCurve, 1e-10);
        // When no point is found, the parameter reported is 0, which cannot be told apart from a
        // real parameter of 0.
        rdAnalyticParameter = param.GetValueOrDefault();
    }

    /// <summary>
    /// Subdivides the curve using the tolerances of a curve cache.
    /// </summary>
    public void SubdivideToTolerances(IwCurveCacheRef pCC, List<IwExtent1d> segments, List<double> aOptMaxTurningAngles,
        List<double> aOptMaxChordHeights, List<double> aOptMaxLengths)
    {
        SubdivideToTolerances(pCC.Interval, pCC.AngleToleranceDeg, pCC.ChordHeightTolerance, pCC.Max3DDistance,
            pCC.MinimumNumberOfSegments, pCC.OffAxisTolerance, pCC.MinimumParametricRatio, segments, aOptMaxTurningAngles,
            aOptMaxChordHeights, aOptMaxLengths);
    }

    /// <summary>        
    /// Describes the curve by its type, interval and end points.
    /// </summary>
    public override string ToString()
    {
        IwExtent1d cachedIntv = NaturalInterval;
        EvaluatePoint(cachedIntv.Min, out IwVector3d p);
        EvaluatePoint(cachedIntv.Max, out IwVector3d q);

        string output = $"{GetType().ToString()} - Ivl = ({cachedIntv.Min}-{cachedIntv.Max}) - ({p.x}," +
        $"{p.y},{p.z}) --- ({q.x},{q.y},{q.z})\n";
        return output;
    }

    /// <summary>
    /// Tessellates the curve over an interval. The returned points lie on the curve and form a polyline that
    /// approximates it.
    /// </summary>
    public virtual void Tessellate(IwExtent1d crInterval, double dChordHeightTolerance, double dAngleToleranceDeg,
        int lMinimumNumberOfSegments, List<double> pParameters, List<IwVector3d> pPoints)
    {
        double curveLength = ApproximateLength(crInterval, 5);

        double dMaximum3DDistance = 0.0;

        // With a minimum segment count the spacing is capped at length/count. Zero means no
        // distance limit.
        if (lMinimumNumberOfSegments > 1)
        {
            dMaximum3DDistance = curveLength / (lMinimumNumberOfSegments * 1.0);
        }

        TessellateByBisection(crInterval, null, IwSrfParamType.UDirection, 0.0, dChordHeightTolerance, dAngleToleranceDeg,
            dMaximum3DDistance, false, pParameters, pPoints);
    }

    private static double my_3d_step_estimate(double dRadiusOfCurvature, double dChordHeightTolerance, double dAngleToleranceDeg)
    {
        var maxStep = 1.7976931348623158E+307;
        var dStep = maxStep;

        double dAngleToleranceRads = dAngleToleranceDeg * Math.PI / 180.0;

        if (dChordHeightTolerance > 1E-10)
        {
            // The chord of a circle whose sagitta equals the tolerance: 2√(r² − (r−h)²). With r =
            // 10 and h = 0.1 it is about 2.82.
            double circlecompelediffernce = dRadiusOfCurvature - dChordHeightTolerance;
            double dStepForChordHeight = 2.0 * IwMath.Sqrt(Math.Abs(dRadiusOfCurvature * dRadiusOfCurvature - circlecompelediffernce * circlecompelediffernce));
            dStep = Math.Min(dStep, dStepForChordHeight);
        }

        if (dAngleToleranceRads > 1E-10)
        {
            // The chord that turns through the angle tolerance: 2·sin(θ/2)·r.
            double dStepForAngle = 2.0 * Math.Sin(dAngleToleranceRads / 2.0) * dRadiusOfCurvature;
            dStep = Math.Min(dStep, dStepForAngle);
        }

        return dStep;
    }

    private static double my_estimate_step(IwVector3d[] aPVV, double dChordHeightTolerance, double dAngleToleranceDeg)
    {
        // Zero second derivative means locally straight, so the step is the speed, which equals
        // one parameter unit.
        if (IwMath.IsZero(aPVV[2].Length()))
        {
            return aPVV[1].Length();
        }
        // The 3D step becomes a parameter step. Radius of curvature is taken as 1/|C''|, which
        // holds only for unit-speed curves.
        return my_3d_step_estimate(1.0 / aPVV[2].Length(), dChordHeightTolerance, dAngleToleranceDeg) * aPVV[1].Length();
    }

    private static void my_output(IwVector3d aPVV0, double dParameter, List<double> pParameters, List<IwVector3d> pPoints)
    {
        if (pParameters != null)
        {
            pParameters.Add(dParameter);
        }

        if (pPoints != null)
        {
            pPoints.Add(aPVV0);
        }
    }

    private void my_find_test_params(double dParamStart, double dParamEnd, int lDeg, List<double> crKnots,
        List<double> rParams)
    {
        int numKnots = crKnots.Count;

        rParams.Clear();

        // With no knots, the two ends are returned as test parameters.
        if (numKnots == 0)
        {
            rParams.Add(dParamStart);
            rParams.Add(dParamEnd);
            return;
        }

        int i;
        // Finds the first knot at or after the start and the last at or before the end, both with
        // 1e-10 slack.
        for (i = 0; crKnots[i] < dParamStart - 1e-10 && i < numKnots - 1; i++)
        {
            // Just keep going
        }

        int j;
        for (j = numKnots - 1; j > 0 && crKnots[j] - 1e-10 > dParamEnd; j--)
        {
            // Just keep going
        }

        // No knot inside the step; only its midpoint is tested.
        if (i >= j)
        {
            rParams.Add(dParamStart + 0.5 * (dParamEnd - dParamStart));
            return;
        }

        // Each knot span inside the step is sampled at 1/4, 1/2 and 3/4, so a wiggle inside one
        // span is caught.
        rParams.Add(dParamStart + 0.5 * (crKnots[i] - dParamStart));
        rParams.Add(dParamStart + 0.25 * (crKnots[i] - dParamStart));
        rParams.Add(dParamStart + 0.75 * (crKnots[i] - dParamStart));

        for (int t = i + 1; t <= j; t++)
        {
            double t1 = crKnots[t - 1];
            double t2 = crKnots[t];
            rParams.Add(t1 + 0.5 * (t2 - t1));
            rParams.Add(t1 + 0.25 * (t2 - t1));
            rParams.Add(t1 + 0.75 * (t2 - t1));
        }

        rParams.Add(crKnots[j] + 0.5 * (dParamEnd - crKnots[j]));
        rParams.Add(crKnots[j] + 0.25 * (dParamEnd - crKnots[j]));
        rParams.Add(crKnots[j] + 0.75 * (dParamEnd - crKnots[j]));
    }

    /// <summary>
    /// Gets a surface's normal at a point of an isoline.
    /// </summary>
    /// <param name="surface">The surface.</param>
    /// <param name="isoParam">The iso parameter direction.</param>
    /// <param name="isoValue">The iso-value.</param>
    /// <param name="otherValue">The position along the isoline.</param>
    protected IwVector3d my_getSurfNormal(IwSurface surface, IwSrfParamType isoParam, double isoValue,
        double otherValue)
    {
        IwVector3d local = IwVector3d.Zero;

        if (surface == null)
        {
            return local;
        }

        if (isoParam == IwSrfParamType.UDirection)
        {
            var t = new IwVector2d(isoValue, otherValue);

            // The normal is taken for the isoline point as (iso, other) for U and (other, iso) for
            // V.
            surface.EvaluateNormal(t, true, true, out local);
        }
        else
        {
            var t = new IwVector2d(otherValue, isoValue);

            surface.EvaluateNormal(t, true, true, out local);
        }

        return local;
    }

    /// <summary>
    /// Tessellates the curve by iterated bisection: a step is halved until it passes the chord height, angle and
    /// distance tests, also checked at test parameters within the step.
    /// </summary>
    /// <param name="crInterval">Interval over which to tessellate.</param>
    /// <param name="optSurface">Optional surface whose normals are used in the tests.</param>
    /// <param name="surfaceIsoParameter">Surface iso parameter.</param>
    /// <param name="isoParamValue">Iso parameter value.</param>
    /// <param name="dChordHeightTolerance">Chord height tolerance.</param>
    /// <param name="dAngleToleranceDeg">Angle tolerance in degrees.</param>
    /// <param name="dMaximum3DDistance">Maximum 3D distance between points.</param>
    /// <param name="fastestTessellation">Use the faster, point-only test.</param>
    /// <param name="pParameters">Receives the parameters.</param>
    /// <param name="pPoints">Receives the points.</param>
    /// <returns>0 on success, 1 on failure.</returns>
    public IwStatus TessellateByBisection(IwExtent1d crInterval, IwSurface optSurface, IwSrfParamType surfaceIsoParameter, double isoParamValue,
                 double dChordHeightTolerance, double dAngleToleranceDeg, double dMaximum3DDistance,
                 bool fastestTessellation, List<double> pParameters, List<IwVector3d> pPoints = null)
    {
        var crvIntv = NaturalInterval;

        // An interval outside the natural interval only raises the assert; tessellation then goes
        // ahead.
        if (!crInterval.IsContainedBy(crvIntv))
        {
            IwAssert.Fails("TessellateByBisection: Bad input interval");
        }

        try
        {
            if (pParameters != null)
            {
                pParameters.Clear();
            }

            if (pPoints != null)
            {
                pPoints.Clear();
            }

            // The tests compare squared distances, so the tolerances are squared once here.
            double dMaxDist2 = dMaximum3DDistance * dMaximum3DDistance;
            double dChordHeightTolerance2 = dChordHeightTolerance * dChordHeightTolerance;

            using var pooledTestParams = Obtevia.ObjectPool.CheckoutList<double>(64, out var testParams);
            using var pooledKnots = Obtevia.ObjectPool.CheckoutList<double>(64, out var knots);
            using var pooledParamStack = Obtevia.ObjectPool.CheckoutList<double>(16, out var paramStack);
            using var pooledPointStack = Obtevia.ObjectPool.CheckoutList<IwVector3d>(32, out var pointStack);
            using var pooledNormalStack = Obtevia.ObjectPool.CheckoutList<IwVector3d>(32, out var normalStack);

            GetKnots(knots);

            int n = Degree;

            Evaluate1st(crInterval.Min, true, out IwVector3d pvB0, out IwVector3d pvB1);

            IwVector3d pvN0 = my_getSurfNormal(optSurface, surfaceIsoParameter, isoParamValue, crInterval.Min);

            Span<IwVector3d> geometricDerivs = stackalloc IwVector3d[4];

            EvaluateGeometric(crInterval.Min, 2, true, geometricDerivs);

            if (pvB1.LengthSquared() < 1e-20)
            { // Zero first derivative at the start; take the one slightly further along.
                Evaluate1st(crInterval.Evaluate(.001), true, out IwVector3d nearStartPoint, out IwVector3d nearStartDeriv);

                if (nearStartDeriv.LengthSquared() < 1e-20)
                {
                    // Arbitrary non-zero direction. It keeps the angle tests from working on a
                    // zero vector when the start derivative vanishes.
                    pvB1.Set(1, 1, 1);
                }
                else
                {
                    pvB1 = nearStartDeriv;
                }
            }

            // Seldom true, since pvB1 has been replaced by a non-zero vector above. It is reached
            // only by a near-zero nearStartDeriv.
            if (pvB1.LengthSquared() < 1e-20 && IsDegenerate(dChordHeightTolerance * 1e-5))
            {
                if (pParameters != null)
                {
                    pParameters.Add(crInterval.Min);
                }

                if (pPoints != null)
                {
                    pPoints.Add(pvB0);
                }

                return IwStatus.Success;
            }

            // Smallest step is 1e-5 of the interval, which caps the output at about 100000 points.
            double MIN_STEP = crInterval.Length / 100000.0;

            my_output(pvB0, crInterval.Min, pParameters, pPoints);

            double u1 = crInterval.Min;
            double u = crInterval.Length;

            Evaluate1st(crInterval.Max, true, out IwVector3d pvA0, out IwVector3d pvA1);

            if (pvA1.LengthSquared() < 1e-20)
            {
                Evaluate1st(crInterval.Evaluate(.99), true, out IwVector3d nearEndPoint, out IwVector3d nearEndDeriv);

                if (nearEndDeriv.LengthSquared() < 1e-20)
                {
                    pvA1 = pvB1;
                }
                else
                {
                    pvA1 = nearEndDeriv;
                }
            }

            // The stack holds end targets: a point and derivative pair, their parameter and a
            // normal are pushed together and popped together.
            pointStack.Add(pvA0);
            pointStack.Add(pvA1);
            paramStack.Add(crInterval.Max);
            normalStack.Add(my_getSurfNormal(optSurface, surfaceIsoParameter, isoParamValue, paramStack[paramStack.Count - 1]));

            double closedTol = 1.0e-10 * (1.0 + pvB0.MaxDimension);

            // For a closed curve, also push the middle point.
            if (pvB0.DistanceBetweenSquared(pvA0) < closedTol * 100)
            {
                Evaluate1st(crInterval.Evaluate(.5), true, out pvA0, out pvA1);

                pointStack.Add(pvA0);
                pointStack.Add(pvA1);
                paramStack.Add(crInterval.Evaluate(.5));
                normalStack.Add(my_getSurfNormal(optSurface, surfaceIsoParameter, isoParamValue, paramStack[paramStack.Count - 1]));
            }

            int splitCount = 0;

            while (paramStack.Count > 0)
            {
                bool acceptStep = false;

                pvA1 = pointStack[pointStack.Count - 1];
                pvA0 = pointStack[pointStack.Count - 2];
                double uEnd = paramStack[paramStack.Count - 1];
                IwVector3d pvNA = normalStack[normalStack.Count - 1];

                u = uEnd - u1;

                bool didAtExtreme = false;
                bool didAccel = false;

                while (!acceptStep)
                {
                    // Clamps the step so it never passes the end of the interval.
                    if (u1 + u > crInterval.Max)
                    {
                        u = crInterval.Max - u1;
                    }

                    if (DoubleCompare.GreaterOrEqual(u, MIN_STEP, 1e-10))
                    {
                        IwTessStepTestResultType eStepOp = TestStep(u, pvB0, pvB1, pvN0, pvA0, pvA1, pvNA,
                            dChordHeightTolerance2, dAngleToleranceDeg, dMaxDist2, ref didAtExtreme, ref didAccel);

                        if (eStepOp == IwTessStepTestResultType.AcceptStep || eStepOp == IwTessStepTestResultType.IncreaseStep)
                        {
                            // Passing at the ends is not enough. Points inside the step, around
                            // every knot, are tested too, since a span can bulge between its ends.
                            my_find_test_params(u1, u1 + u, n, knots, testParams);

                            foreach (double testParam in testParams)
                            {
                                IwTessStepTestResultType eTestOp;

                                if (fastestTessellation)
                                {
                                    EvaluatePoint(testParam, out IwVector3d testPoint);

                                    my_test_interval(u, pvB0, pvB1, pvA0, pvA1, testPoint, dChordHeightTolerance2, out eTestOp);
                                }
                                else
                                {
                                    Evaluate1st(testParam, true, out IwVector3d testPoint, out IwVector3d testDeriv);

                                    if (testDeriv.LengthSquared() < 1e-20)
                                    {
                                        continue;
                                    }

                                    IwVector3d testNorm = my_getSurfNormal(optSurface, surfaceIsoParameter, isoParamValue, testParam);

                                    bool testDidAtExtreme = false;
                                    bool testDidAccel = false;

                                    eTestOp = TestStep(testParam - u1, pvB0, pvB1, pvN0, testPoint, testDeriv, testNorm,
                                        dChordHeightTolerance2, dAngleToleranceDeg, dMaxDist2, ref testDidAtExtreme, ref testDidAccel);
                                }

                                if (eTestOp == IwTessStepTestResultType.CutStep)
                                {
                                    eStepOp = eTestOp;
                                    break;
                                }
                            }
                        }

                        // A closed curve taken in one step has matching ends, so it would pass
                        // every test; the step is cut instead.
                        if (eStepOp == IwTessStepTestResultType.IncreaseStep && splitCount == 1 && IwMath.AreSame(u, crInterval.Length))
                        {
                            double TOL2 = 1e-10 * (1.0 + pvB0.MaxDimension);
                            if (pvA0.DistanceBetween(pvB0) < TOL2)
                            {
                                eStepOp = IwTessStepTestResultType.CutStep;
                            }
                        }

                        if (eStepOp != IwTessStepTestResultType.CutStep)
                        {
                            break;
                        }

                        // A cut halves the step and pushes the midpoint as a new target. The outer
                        // loop later resumes toward the older targets.
                        u /= 2.0;

                        // At the minimum step it is forced through, so the loop always moves
                        // forward.
                        if (u < MIN_STEP)
                        {
                            u = MIN_STEP;
                            Evaluate1st(u1 + u, true, out pvA0, out pvA1);
                            break;
                        }

                        Evaluate1st(u1 + u, true, out pvA0, out pvA1);

                        pointStack.Add(pvA0);
                        pointStack.Add(pvA1);
                        paramStack.Add(u1 + u);
                        normalStack.Add(my_getSurfNormal(optSurface, surfaceIsoParameter, isoParamValue, paramStack[paramStack.Count - 1]));
                    }
                    else
                    {
                        if (u >= crInterval.Max - u1)
                        {
                            break;
                        }

                        u = MIN_STEP;
                        Evaluate1st(u1 + u, true, out pvA0, out pvA1);

                        double derivLength = pvA1.Length();

                        if (derivLength > 1e-10)
                        {
                            // The forced tiny step leaves a unit-length derivative at its end.
                            pvA1 = pvA1 / derivLength;
                        }

                        break;
                    }
                }

                u1 += u;

                // Snaps onto Max exactly so the last output parameter does not differ from the end
                // by rounding.
                if (Math.Abs(u1 - crInterval.Max) < 1e-10 * (1.0 + crInterval.Length))
                {
                    u1 = crInterval.Max;
                }

                my_output(pvA0, u1, pParameters, pPoints);

                // The step ends on the popped target. That target's point, derivative, parameter
                // and normal become the next start.
                pvB1 = pointStack[pointStack.Count - 1];
                ArrayListUtils.RemoveLast(pointStack);
                pvB0 = pointStack[pointStack.Count - 1];
                ArrayListUtils.RemoveLast(pointStack);
                u1 = paramStack[paramStack.Count - 1];
                ArrayListUtils.RemoveLast(paramStack);
                pvN0 = normalStack[normalStack.Count - 1];
                ArrayListUtils.RemoveLast(normalStack);
            }
        }
        catch
        {
            return IwStatus.Error;
        }

        return IwStatus.Success;
    }

    /// <summary>
    /// Tessellates the curve by plain bisection: a step that fails the chord height, angle or distance tests is
    /// halved, a step that passes is output.
    /// </summary>
    public void TessellateByPureBisection(IwExtent1d crInterval, double dChordHeightTolerance, double dAngleToleranceDeg,
        double dMaximum3DDistance, double dMinimumParamDistance, List<double> pParameters, List<IwVector3d> pPoints)
    {
        // At least one output list has to be given. Output is written only to non-null lists.
        IwAssert.IsTrue(pParameters != null || pPoints != null);

        if (pParameters != null)
        {
            pParameters.Clear();
        }

        if (pPoints != null)
        {
            pPoints.Clear();
        }

        Span<IwVector3d> auxPointDeriv = stackalloc IwVector3d[2];

        var dMaxDist2 = dMaximum3DDistance * dMaximum3DDistance;
        var dChordHeightTolerance2 = dChordHeightTolerance * dChordHeightTolerance;

        List<double> testParams = new List<double>(64);
        List<double> knots = new List<double>(64);
        GetKnots(knots);
        List<IwVector3d> pointStack = new List<IwVector3d>(16);
        List<IwVector3d> derivStack = new List<IwVector3d>(16);
        List<double> paramStack = new List<double>(16);

        int n = Degree;

        Span<IwVector3d> pvB = stackalloc IwVector3d[2];
        Evaluate(crInterval.Min, 1, true, pvB);
        if (pvB[1].LengthSquared() < 1e-20)
        {
            Evaluate(crInterval.Evaluate(.001), 1, true, auxPointDeriv);
            if (auxPointDeriv[1].LengthSquared() < 1e-20)
            {
                pvB[1] = new IwVector3d(1, 1, 1);
            }
            else
            {
                pvB[1] = auxPointDeriv[1];
            }
        }

        if (IsDegenerate())
        {
            if (pParameters != null)
            {
                pParameters.Add(crInterval.Min);
            }

            if (pPoints != null)
            {
                pPoints.Add(pvB[0]);
            }

            return;
        }

        // The minimum step is the larger of the caller's value and 1e-4 of the interval. Anything
        // shorter is accepted untested.
        double minParamStep = Math.Max(dMinimumParamDistance, crInterval.Length / 10000.0);

        my_output(pvB[0], crInterval.Min, pParameters, pPoints);

        Span<IwVector3d> pvA = stackalloc IwVector3d[2];
        Evaluate(crInterval.Max, 1, true, pvA);
        if (pvA[1].LengthSquared() < 1e-20)
        {
            Evaluate(crInterval.Evaluate(.999), 1, true, auxPointDeriv);
            if (auxPointDeriv[1].LengthSquared() < 1e-20)
            {
                pvA[1] = new IwVector3d(1, 1, 1);
            }
            else
            {
                pvA[1] = auxPointDeriv[1];
            }
        }

        pointStack.Add(pvA[0]);
        derivStack.Add(pvA[1]);
        paramStack.Add(crInterval.Max);

        int splitCount = 0;

        Span<IwVector3d> pvTest = stackalloc IwVector3d[2];
        double u1 = crInterval.Min;
        IwVector3d noNormal = IwVector3d.Zero;

        while (paramStack.Count > 0)
        {
            double uEnd = paramStack[paramStack.Count - 1];
            double u = uEnd - u1;
            IwTessStepTestResultType eStepOp;

            if (u > minParamStep - 1e-10)
            {
                bool didAtExtreme = false;
                bool didAccel = false;

                // This path passes the squared chord tolerance, like TessellateByBisection.
                eStepOp = TestStep(u, pvB[0], pvB[1], noNormal, pvA[0], pvA[1], noNormal,
                    dChordHeightTolerance2, dAngleToleranceDeg, dMaxDist2, ref didAtExtreme, ref didAccel);

                if (eStepOp == IwTessStepTestResultType.AcceptStep || eStepOp == IwTessStepTestResultType.IncreaseStep)
                {
                    my_find_test_params(u1, u1 + u, n, knots, testParams);

                    for (int i = 0; i < testParams.Count; i++)
                    {
                        double uTest = testParams[i];
                        Evaluate(uTest, 1, true, pvTest);

                        if (!(pvTest[1].LengthSquared() < 1e-20))
                        {
                            IwTessStepTestResultType eTestOp = TestStep(uTest - u1, pvB[0], pvB[1], noNormal, pvTest[0], pvTest[1], noNormal,
                                dChordHeightTolerance2, dAngleToleranceDeg, dMaxDist2, ref didAtExtreme, ref didAccel);

                            if (eTestOp == IwTessStepTestResultType.CutStep)
                            {
                                eStepOp = eTestOp;
                                break;
                            }
                        }
                    }
                }

                // Same closed-curve guard as TessellateByBisection.
                if ((eStepOp == IwTessStepTestResultType.IncreaseStep || eStepOp == IwTessStepTestResultType.AcceptStep) &&
                    splitCount == 1 && IwMath.AreSame(u, crInterval.Length))
                {
                    double closedTol = 1e-10 * (1.0 + pvB[0].MaxDimension);
                    if (pvA[0].DistanceBetween(pvB[0]) < closedTol)
                    {
                        eStepOp = IwTessStepTestResultType.CutStep;
                    }
                }
            }
            else
            {
                eStepOp = IwTessStepTestResultType.AcceptStep;
            }

            if (eStepOp == IwTessStepTestResultType.AcceptStep || eStepOp == IwTessStepTestResultType.IncreaseStep)
            {
                my_output(pvA[0], uEnd, pParameters, pPoints);

                pvB[0] = pvA[0];
                pvB[1] = pvA[1];
                u1 = uEnd;

                ArrayListUtils.RemoveLast(paramStack);
                ArrayListUtils.RemoveLast(pointStack);
                ArrayListUtils.RemoveLast(derivStack);

                if (paramStack.Count != 0)
                {
                    pvA[0] = pointStack[pointStack.Count - 1];
                    pvA[1] = derivStack[derivStack.Count - 1];
                }
            }
            else if (eStepOp == IwTessStepTestResultType.CutStep)
            {
                uEnd = (u1 + uEnd) / 2.0;
                Evaluate(uEnd, 1, true, pvA);

                if (pvA[1].LengthSquared() < 1e-20)
                {
                    // When the new endpoint's derivative vanishes, one taken 1% back is used. If
                    // that fails too, the start derivative is used.
                    double backStep = 0.01 * (uEnd - u1);
                    Evaluate(uEnd - backStep, 1, true, auxPointDeriv);

                    if (auxPointDeriv[1].LengthSquared() < 1e-20)
                    {
                        pvA[1] = pvB[1];
                    }
                    else
                    {
                        pvA[1] = auxPointDeriv[1];
                    }
                }

                paramStack.Add(uEnd);
                pointStack.Add(pvA[0]);
                derivStack.Add(pvA[1]);
            }
        }
    }

    /// <summary>
    /// Performs a transformation operation on the curve.
    /// </summary>
    /// <param name="crRotateNMove">Target axis placement to apply.</param>
    public void Transform(IwAxis2Placement crRotateNMove)
    {
        Transform(crRotateNMove, null);
    }

    /// <summary>
    /// Tests how close a UV curve on a surface is to a 3D curve. Both curves are sampled at the same parameters and
    /// the largest distance between the surface point and the 3D curve point is returned.
    /// </summary>
    /// <param name="pUVCurve">Curve in the surface's parameter space.</param>
    /// <param name="pSurface">The surface.</param>
    /// <param name="p3dCurve">The 3D curve.</param>
    /// <param name="lNumPoints">Number of sample points.</param>
    /// <param name="rdMaxDist">The largest distance found.</param>
    public static void ValidateUVCurve(IwCurve pUVCurve, IwSurface pSurface, IwCurve p3dCurve, int lNumPoints, out double rdMaxDist)
    {
        IwAssert.NotNull(pUVCurve);
        IwAssert.NotNull(pSurface);
        IwAssert.NotNull(p3dCurve);

        rdMaxDist = 0.0;

        IwExtent1d intv = pUVCurve.NaturalInterval;

        IwAssert.IsTrue(IwMath.AreSame(intv.Min, p3dCurve.NaturalInterval.Min) && IwMath.AreSame(intv.Max, p3dCurve.NaturalInterval.Max));

        // lNumPoints must be at least 2. The loop samples only lNumPoints-1 points and never
        // reaches the end parameter.
        double incr = 1.0 / (lNumPoints - 1);
        double param = 0;

        for (int i = 0; i < lNumPoints - 1; i++)
        {
            double uvCurveParm = intv.Evaluate(param);

            pUVCurve.EvaluatePoint(uvCurveParm, out IwVector2d uvpoint);
            // Both curves are evaluated at the same parameter, which is why their intervals have
            // to match.
            p3dCurve.EvaluatePoint(uvCurveParm, out IwVector3d crvPoint);
            pSurface.EvaluatePoint(uvpoint, out IwVector3d srfPoint);

            var dist = srfPoint.DistanceBetween(crvPoint);

            if (dist > rdMaxDist)
            {
                rdMaxDist = dist;
            }

            param += incr;
        }
    }

    /// <summary>Draws the curve point at a parameter with up to four derivatives.</summary>
    /// <param name="dParameter">Parameter to draw at.</param>
    /// <param name="lNumDeriv">Number of derivatives to draw.</param>
    public virtual void DrawAt(double dParameter, int lNumDeriv)
    {
        // Capped at 4 because the stack buffer has five slots: the point and four derivatives.
        if (lNumDeriv > 4) lNumDeriv = 4;

        Span<IwVector3d> aPVV = stackalloc IwVector3d[5];

        Evaluate(dParameter, lNumDeriv, true, aPVV);

        aPVV[0].Draw();
        for (int i = 1; i <= lNumDeriv; i++)
        {
            aPVV[i].Draw(aPVV[0]);
        }
    }

    /// <summary>
    /// Draws the curve at a normalized parameter.
    /// </summary>
    public virtual void DrawAtNorm(double dNormalizedParam, int lNumDeriv)
    {
        IwExtent1d cachedIntv = NaturalInterval;

        double t = cachedIntv.Evaluate(dNormalizedParam);
        DrawAt(t, lNumDeriv);
    }

    /// <summary>
    /// Draws a set of curves, each in a different color.
    /// </summary>
    /// <param name="curves">Curves to draw.</param>
    public static void DrawArray(IEnumerable<IwCurve> curves)
    {
        foreach (var ocur in curves)
        {
            Gfx.ChangeCurrentColor();
            ocur.Draw();
        }
    }

    /// <summary>
    /// Draws the curve with the specified angle tolerance and a chord height tolerance relative to its length.
    /// </summary>
    public virtual void DrawWithTolerances(double angleTolDeg, double chordHeightRelative)
    {
        List<IwVector3d> vecPoints = new List<IwVector3d>(300);
        double apprLen = ApproximateLength(NaturalInterval, 5);

        var chordHeightTol = apprLen * chordHeightRelative;

        // The tessellation tolerance comes from the curve length, so near-zero curves are skipped.
        if (apprLen < 1.0e-5) return;

        List<double> ccParams = new List<double>();

        Tessellate(NaturalInterval, chordHeightTol, angleTolDeg,
                         0, ccParams, vecPoints);

        Gfx.DrawPolyLine(vecPoints);
    }

    /// <summary>Draws an interval of the curve.</summary>
    /// <param name="interval">The interval.</param>
    public void DrawWDeriv(in IwExtent1d interval)
    {
        DrawInterval(interval);
    }

    /// <summary>
    /// Gives the tessellated points that would be used to draw this curve.
    /// </summary>
    /// <param name="points">Receives the points.</param>
    public void GetTessellatedPointsForDrawing(List<IwVector3d> points)
    {
        double angleTol = 2.0; // in degrees
        double apprLen = ApproximateLength(NaturalInterval, 5);
        double chordHeightTol = apprLen * 5.0e-4;

        List<double> ccParams = new List<double>();

        Tessellate(NaturalInterval, chordHeightTol, angleTol, 20, ccParams, points);
    }

    /// <summary>
    /// Draws the entire curve over the natural interval.
    /// </summary>
    public override void Draw()
    {
        IwExtent1d cachedIntv = NaturalInterval;
        DrawWDeriv(cachedIntv);
    }

    /// <summary>
    /// Draws the curve over an interval.
    /// </summary>
    /// <param name="interval">The interval.</param>
    public void DrawInterval(in IwExtent1d interval)
    {
        List<IwVector3d> drawnPoints = new List<IwVector3d>(300);

        double angleTol = 0.5; // in degrees
        // The tolerance comes from the full length even when a shorter interval is drawn.
        double apprLen = ApproximateLength(NaturalInterval, 5);
        double chordHeightTol = apprLen * 5.0e-4;

        // Skipped when the length is near zero, so drawnPoints[0] below is not read from an empty
        // list.
        if (apprLen < 1.0e-5) return;

        List<double> parameters = new List<double>();

        Tessellate(interval, chordHeightTol, angleTol, 10, parameters, drawnPoints);

        Gfx.DrawPolyLine(drawnPoints);

        Gfx.DrawPoint(drawnPoints[0]);
    }

    /// <summary>
    /// Draws a copy of the curve trimmed to an interval.
    /// </summary>
    /// <param name="interval">The interval.</param>
    public void DrawObjectInterval(in IwExtent1d interval)
    {
        Gfx.DrawObject(MakeTrimmedCopy(interval));
    }

    /// <summary>
    /// Draws the curve without a fraction of its natural interval at each end.
    /// </summary>
    /// <param name="dTrim">Normalized fraction trimmed off at each end.</param>
    public void DrawTrimmed(double dTrim)
    {
        IwExtent1d ivlPosition = NaturalInterval;

        IwExtent1d myNewInterval = new IwExtent1d(ivlPosition.Evaluate(dTrim), ivlPosition.Evaluate(1 - dTrim));
        DrawInterval(myNewInterval);
    }

    /// <summary>
    /// Converts a 3D offset into a parameter offset: the part of the offset along the tangent
    /// divided by the speed. With speed 2 and an offset of 3 along the tangent this gives 1.5.
    /// </summary>
    public static double my_convert_to_parameter_delta(IwVector3d crTangentVector, IwVector3d crDeltaVector)
    {
        double dMagOfCrTangentVector = crTangentVector.Length();
        // Returns 0 when the tangent vanishes, avoiding a division by zero.
        if (dMagOfCrTangentVector < 1.0e-10)
        {
            return 0.0;
        }

        return (crTangentVector / dMagOfCrTangentVector).Dot(crDeltaVector) / dMagOfCrTangentVector;
    }

    /// <summary>
    /// Seven doubles per entry, in order t, point xyz, vector xyz. Pop and look read them back in
    /// reverse.
    /// </summary>
    private static void my_push_point(double dCurrT, IwVector3d aCurrP, IwVector3d aCurrV, List<double> rStack)
    {
        rStack.Add(dCurrT);
        rStack.Add(aCurrP.x);
        rStack.Add(aCurrP.y);
        rStack.Add(aCurrP.z);
        rStack.Add(aCurrV.x);
        rStack.Add(aCurrV.y);
        rStack.Add(aCurrV.z);
    }

    private static void my_pop_stack(out double rdCurrT, ref IwVector3d aCurrP, ref IwVector3d aCurrV,
        List<double> rStack)
    {
        if (rStack.Count < 7)
        {
            IwAssert.Fails();
        }

        aCurrV.z = rStack[rStack.Count - 1];
        ArrayListUtils.RemoveLast(rStack);

        aCurrV.y = rStack[rStack.Count - 1];
        ArrayListUtils.RemoveLast(rStack);

        aCurrV.x = rStack[rStack.Count - 1];
        ArrayListUtils.RemoveLast(rStack);

        aCurrP.z = rStack[rStack.Count - 1];
        ArrayListUtils.RemoveLast(rStack);

        aCurrP.y = rStack[rStack.Count - 1];
        ArrayListUtils.RemoveLast(rStack);

        aCurrP.x = rStack[rStack.Count - 1];
        ArrayListUtils.RemoveLast(rStack);

        rdCurrT = rStack[rStack.Count - 1];
        ArrayListUtils.RemoveLast(rStack);
    }

    /// <summary>
    /// Reads the top entry but leaves the stack as it is.
    /// </summary>
    private static void my_stack_look(out double rdCurrT, ref IwVector3d aCurrP, ref IwVector3d aCurrV, List<double> rStack)
    {
        if (rStack.Count < 7)
        {
            IwAssert.Fails();
        }

        int nIndex = rStack.Count - 1;

        aCurrV.z = rStack[nIndex]; nIndex--;
        aCurrV.y = rStack[nIndex]; nIndex--;
        aCurrV.x = rStack[nIndex]; nIndex--;

        aCurrP.z = rStack[nIndex]; nIndex--;
        aCurrP.y = rStack[nIndex]; nIndex--;
        aCurrP.x = rStack[nIndex]; nIndex--;

        rdCurrT = rStack[nIndex];
    }

    /// <summary>
    /// Generates a number of sampling points along a curve.
    /// </summary>
    /// <param name="lSamplePointNumber">The number of samples needed.</param>
    /// <param name="samplePnts">The sample points on the curve.</param>
    /// <param name="interval">An optional interval over which to return these points. If null, the natural interval is used.</param>
    public void GetSamplePoints(int lSamplePointNumber, List<IwVector3d> samplePnts, IwExtent1d? interval = null)
    {
        samplePnts.Clear();

        IwExtent1d cachedInterval = interval ?? NaturalInterval;

        double start = cachedInterval.Min;
        // At least 2 samples are needed: 1 gives a step of ±infinity or NaN. Both ends are
        // included.
        double step = cachedInterval.Length / (lSamplePointNumber - 1);

        for (int i = 0; i < lSamplePointNumber; ++i)
        {
            double parameter = start + i * step;
            this.EvaluatePoint(parameter, out IwVector3d pnt);
            samplePnts.Add(pnt);
        }
    }

    /// <summary>
    /// Rounds half up and gives 0 for anything below 1: 2.5 gives 3 and 0.9 gives 0.
    /// </summary>
    private static int GetIntegerFromDouble(double dValue)
    {
        int num = 0;
        if (dValue < 1.0)
        {
            return num;
        }

        double dFloor = Math.Floor(dValue);
        num = (int)dFloor;
        if (dValue - dFloor >= 0.5)
        {
            num++;
        }

        return num;
    }

    /// <summary>
    /// Samples a connected chain of curves into points. The number of points on each curve depends on its length
    /// relative to the shortest curve and on its approximate turning angle.
    /// </summary>
    /// <returns>Error if the curves are not connected within tolerance, otherwise Success.</returns>
    public static IwStatus GetBreakDownPointsFromCurves(List<IwCurve> curves, double distTolerance,
        double angleToleranceInDegree, double distRatio, int lSampleNumber, List<IwVector3d> rPoints, List<int> optPntNumberOnCurves = null)
    {
        rPoints.Clear();
        int curveCount = curves.Count;

        if (curveCount > 1)
        {
            IwExtent1d thisInterval = new IwExtent1d();
            IwVector3d P = new IwVector3d();

            // Each curve must start within distTolerance of where the one before it ended.
            curves[0].EvaluatePoint(curves[0].NaturalInterval.Max, out P);

            for (int i = 1; i < curveCount; i++)
            {
                var cachedCurve = curves[i];

                thisInterval = cachedCurve.NaturalInterval;

                cachedCurve.EvaluatePoint(thisInterval.Min, out IwVector3d Q);

                if (P.DistanceBetween(Q) > distTolerance)
                {
                    return IwStatus.Error;
                }

                thisInterval = cachedCurve.NaturalInterval;

                cachedCurve.EvaluatePoint(thisInterval.Max, out P);
            }
        }

        double apprCurveMinLength = 1.79769313486231570E+307;

        List<double> apprCurveLengths = new();
        for (int i = 0; i < curveCount; i++)
        {
            double apprLen = curves[i].ApproximateLength(lSampleNumber);
            apprCurveLengths.Add(apprLen);

            if (apprLen < apprCurveMinLength)
                apprCurveMinLength = apprLen;
        }

        List<double> apprCurveAngles = new();
        for (int i = 0; i < curveCount; i++)
        {
            double apprAngleDegree = curves[i].GetApproximateAngleDegree(lSampleNumber);
            apprCurveAngles.Add(apprAngleDegree);
        }

        List<int> newPntNumberOnCurves = new List<int>();
        ArrayListUtils.SetSize(newPntNumberOnCurves, curveCount);

        // The shortest curve sets the unit. With distRatio 0.5 and a shortest length of 2, each
        // point spacing is about 1.
        double minDistTolateranceWithRatio = distRatio * apprCurveMinLength;

        for (int i = 0; i < curveCount; i++)
        {
            double dValue = apprCurveLengths[i] / minDistTolateranceWithRatio;

            int num = GetIntegerFromDouble(dValue);

            // At least two points per curve, so each curve keeps both ends.
            newPntNumberOnCurves[i] = num < 2 ? 2 : num;
        }

        for (int i = 0; i < curveCount; i++)
        {
            double dValue2 = apprCurveAngles[i] / angleToleranceInDegree;
            // Turning needs one more point than the turn over the angle tolerance: 90 degrees at a
            // 30-degree tolerance gives 4.
            int num2 = GetIntegerFromDouble(dValue2) + 1;

            if (num2 > newPntNumberOnCurves[i])
            {
                newPntNumberOnCurves[i] = num2;
            }
        }

        if (optPntNumberOnCurves != null)
        {
            optPntNumberOnCurves.Clear();
            optPntNumberOnCurves.AddRange(newPntNumberOnCurves);
        }

        List<IwVector3d> tempPoints = new List<IwVector3d>();

        for (int i = 0; i < curveCount; i++)
        {
            var curve = curves[i];

            int segmentCount = newPntNumberOnCurves[i];

            curve.GetSamplePoints(segmentCount, tempPoints);

            int currentTempPointCount = tempPoints.Count;

            // The last point of each curve is left out because the next curve starts there. Only
            // the last point of the chain is added after the loop.
            for (int j = 0; j < currentTempPointCount - 1; j++)
            {
                rPoints.Add(tempPoints[j]);
            }
        }
        // With no curves, tempPoints is empty and this line throws.
        rPoints.Add(tempPoints[tempPoints.Count - 1]);

        return IwStatus.Success;
    }

    /// <summary>
    /// Calculates the parameter tolerance at a parameter of the curve corresponding to a 3D tolerance.
    /// </summary>
    /// <param name="param">Parameter at which the first derivative is evaluated.</param>
    /// <param name="tol3d">Three dimensional tolerance.</param>
    public double CalculateParamTolerance(double param, double tol3d)
    {
        Evaluate1st(param, true, out IwVector3d evPoint, out IwVector3d Dthis);

        double dLength = Dthis.Length();
        // Tolerance over speed: a 3D tolerance of 0.01 at speed 2 gives 0.005 in parameter. A zero
        // speed gives infinity.
        return tol3d / dLength;
    }

    public override void WriteFields(IwObjectsWriter writer, in SerializationOpts opts)
    {
        base.WriteFields(writer, opts);
        // ReadFields has to read the same fields in the same order.
        writer.Write(m_lDim);
    }

    ///<inheritdoc/>
    public override void ReadFields(IwObjectsReader reader, in SerializationOpts opts)
    {
        base.ReadFields(reader, opts);
        m_lDim = reader.ReadByte();
    }

    /// <summary>
    /// Gets the cache of this curve from the global cache registrar.
    /// </summary>
    /// <param name="createIfNotExist">Create a new cache if one does not exist.</param>
    public IwCurveCacheRef GetCache(bool createIfNotExist = true)
    {
        // The holder is created on first use and kept. Later calls only ask it for the cache.
        if (_cacheHolder == null)
        {
            _cacheHolder = GlobalCache.Instance().CurveCacheRegistrar.GetCacheHolder(new CurveCacheBuilder(this));
        }
        return _cacheHolder.GetCache(createIfNotExist);
    }

    /// <summary>
    /// Clears the cache for this curve.
    /// </summary>
    public void ClearCache()
    {
        _cacheHolder?.ClearCache();
    }

    /// <summary>
    /// Makes a pooled copy of the curve. Not supported by the base class.
    /// </summary>
    public virtual Obtevia.ManagedObjectPool.Checkout PooledCopy(out IwCurve copy)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Makes a pooled copy of the curve trimmed to an interval.
    /// </summary>
    public Obtevia.ManagedObjectPool.Checkout PooledMakeTrimmedCopy(IwExtent1d interval, out IwCurve copy)
    {
        Obtevia.ManagedObjectPool.Checkout checkout = PooledCopy(out copy);

        copy?.Trim(ref interval);

        return checkout;
    }

    /// <summary>
    /// Initializes a pooled curve.
    /// </summary>
    protected void PooledInit(byte dimension)
    {
        m_lDim = dimension;
        base.PooledInit();
        // A pooled object can carry a cache from its last use, so it is cleared whenever the
        // object is reused.
        ClearCache();
    }

    private class CurveCacheBuilder : ICacheBuilder<IwCurveCacheRef>
    {
        private IwCurve _cacheOwner;

        public CurveCacheBuilder(IwCurve curve)
        {
            _cacheOwner = curve;
        }

        public IwCurveCacheRef CreateCache()
        {
            // Default cache spans are capped at 0.4% of the approximate length, with a 20-degree
            // angle tolerance. The cache is tessellated as soon as it is made.
            IwCurveCacheRef cache = new IwCurveCacheRef(_cacheOwner, _cacheOwner.NaturalInterval, true,
                0.004 * _cacheOwner.ApproximateLength(_cacheOwner.NaturalInterval, 5), 20.0, 0.0, 0, true, 0.0, 1e-05);
            cache.Tessellate();
            return cache;
        }
    }
}
