using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Performance;
using Obtevia;

namespace Teltazo.SolidsSharp.Curve;

/// <summary>
/// The local solvers (point and curve), curve-curve intersection, subdivision to tolerances, the
/// tessellation step tests, continuity, Hermite approximation and line creation of IwCurve.
/// </summary>
public abstract partial class IwCurve
{
    #region creation

    /// <summary>
    /// A straight segment from start to end over the parameters 0..1: an analytic IwLine when
    /// createAnalyticLine is set (and the ends are apart), else a degree 1 B-spline.
    /// </summary>
    public static IwCurve CreateLineSegment(byte dimension, bool createAnalyticLine, IwVector3d start, IwVector3d end)
    {
        IwVector3d d = end - start;
        double length = d.Length();
        if (createAnalyticLine && length > 1e-10)
            return new IwLine(start, d / length, new IwExtent1d(0.0, 1.0), length, dimension);
        return IwBSplineCurve.CreateLineSegment(dimension, start, end);
    }

    /// <summary>
    /// A pseudo box of the curve over the interval, in the curve's basis.
    /// </summary>
    public IwPseudoBox? CalculatePseudoBox(in IwExtent1d interval) => CalculatePseudoBox(interval, false);

    #endregion

    #region local solves

    private static bool my_is_minimizing(IwSolverOperationType op) =>
        op != IwSolverOperationType.Maximize && op != IwSolverOperationType.AtGivenDistance;

    /// <summary>
    /// Newton iteration from the guess parameter, kept inside the interval: the foot point of
    /// the test point (Minimize, Intersect, Normalize), the farthest point (Maximize), or a point
    /// at optTargetDistance from it (AtGivenDistance). The solution holds the parameter in
    /// m_vStart[0] and the distance as its value; foundAnswer tells whether it converged (and,
    /// for Intersect, lies within the distance tolerance).
    /// </summary>
    public virtual void LocalPointSolve(IwExtent1d interval, IwSolverOperationType solverOperation, IwVector3d testPoint,
        double? optDistanceTolerance, double? optTargetDistance, IwVector3d[]? optVectors, double guessParameter,
        out bool foundAnswer, ref IwSolution solution)
    {
        foundAnswer = false;
        double tol = optDistanceTolerance ?? 1e-10;
        double paramTol = 1e-12 * (1.0 + Math.Abs(interval.Max) + Math.Abs(interval.Min));
        double t = interval.ClampValue(guessParameter);
        Span<IwVector3d> d = stackalloc IwVector3d[3];
        bool atGivenDistance = solverOperation == IwSolverOperationType.AtGivenDistance;
        double target = optTargetDistance ?? 0.0;
        bool converged = false;

        for (int iter = 0; iter < 60; iter++)
        {
            Evaluate(t, 2, true, d);
            IwVector3d r = d[0] - testPoint;
            double f, fp;
            if (atGivenDistance)
            {
                f = r.LengthSquared() - target * target;
                fp = 2.0 * r.Dot(d[1]);
            }
            else
            {
                f = r.Dot(d[1]);
                fp = d[1].LengthSquared() + r.Dot(d[2]);
            }

            double speed = d[1].Length();
            if (Math.Abs(f) <= (atGivenDistance ? tol * Math.Max(target, 1.0) : tol * Math.Max(speed, 1e-30)) * 1e-2)
            {
                converged = true;
                break;
            }
            if (fp == 0.0 || double.IsNaN(fp))
                break;
            double next = interval.ClampValue(t - f / fp);
            if (Math.Abs(next - t) <= paramTol)
            {
                t = next;
                converged = true;
                break;
            }
            t = next;
        }

        Evaluate(t, 1, true, d);
        IwVector3d diff = d[0] - testPoint;
        double distance = diff.Length();
        if (!converged)
        {
            // A clamped end can be the answer of a minimization: the distance grows into the
            // interval there.
            bool atEnd = Math.Abs(t - interval.Min) <= paramTol || Math.Abs(t - interval.Max) <= paramTol;
            if (atEnd && !atGivenDistance)
            {
                double slope = diff.Dot(d[1]);
                bool minimizing = my_is_minimizing(solverOperation);
                bool outward = Math.Abs(t - interval.Min) <= paramTol ? slope > 0.0 : slope < 0.0;
                converged = minimizing ? outward : !outward;
            }
        }
        if (!converged)
            return;
        if (solverOperation == IwSolverOperationType.Intersect && distance > tol)
            return;
        if (atGivenDistance && Math.Abs(distance - target) > Math.Max(tol, 1e-10))
            return;

        solution = default;
        solution.m_eSolutionType = IwSolutionType.SingleValue;
        solution.m_lNumVariables = 1;
        solution.m_lNumObjects = 1;
        solution.m_apObjects[0] = this;
        solution.m_vStart[0] = t;
        solution.m_vStart.m_dSolutionValue = distance;
        foundAnswer = true;
    }

    /// <summary>
    /// Newton iteration in both parameters from the guesses, kept inside the intervals, for the
    /// closest (Minimize, Intersect, Normalize) or farthest (Maximize) pair of points of this
    /// curve and the other. The solution holds this curve's parameter in m_vStart[0], the other's
    /// in m_vStart[1] and the distance as its value.
    /// </summary>
    public virtual void LocalCurveSolve(IwExtent1d crInterval, IwCurve crOtherCurve, IwExtent1d crOtherInterval,
        IwSolverOperationType eSolverOperation, double dDistanceTolerance, double? cpdOptTargetDistance,
        IwVector3d[]? cpOptVectors, double dMyGuess, double dOtherGuess, out bool rbFoundAnswer, ref IwSolution rSolution)
    {
        rbFoundAnswer = false;
        double s = crInterval.ClampValue(dMyGuess);
        double t = crOtherInterval.ClampValue(dOtherGuess);
        Span<IwVector3d> a = stackalloc IwVector3d[3];
        Span<IwVector3d> b = stackalloc IwVector3d[3];
        bool converged = false;
        double sTol = 1e-12 * (1.0 + Math.Abs(crInterval.Min) + Math.Abs(crInterval.Max));
        double tTol = 1e-12 * (1.0 + Math.Abs(crOtherInterval.Min) + Math.Abs(crOtherInterval.Max));

        for (int iter = 0; iter < 60; iter++)
        {
            Evaluate(s, 2, true, a);
            crOtherCurve.Evaluate(t, 2, true, b);
            IwVector3d r = a[0] - b[0];
            // Gradient of |r|^2 / 2 and its Hessian.
            double g1 = r.Dot(a[1]);
            double g2 = -r.Dot(b[1]);
            double h11 = a[1].LengthSquared() + r.Dot(a[2]);
            double h12 = -a[1].Dot(b[1]);
            double h22 = b[1].LengthSquared() - r.Dot(b[2]);
            double det = h11 * h22 - h12 * h12;
            if (my_is_minimizing(eSolverOperation) && !(h11 > 0.0 && det > 0.0))
            {
                // Away from a minimum the curvature terms can make the Hessian indefinite, and
                // its step runs off to a saddle: the Gauss-Newton matrix keeps it descending.
                h11 = a[1].LengthSquared();
                h22 = b[1].LengthSquared();
                det = h11 * h22 - h12 * h12;
            }
            if (Math.Abs(g1) <= 1e-14 * r.Length() * a[1].Length() && Math.Abs(g2) <= 1e-14 * r.Length() * b[1].Length())
            {
                converged = true;
                break;
            }
            double ds, dt;
            if (Math.Abs(det) > 1e-300)
            {
                ds = -(h22 * g1 - h12 * g2) / det;
                dt = -(-h12 * g1 + h11 * g2) / det;
            }
            else
            {
                // Gradient step when the Hessian is singular (parallel lines).
                ds = h11 != 0.0 ? -g1 / Math.Abs(h11) : 0.0;
                dt = h22 != 0.0 ? -g2 / Math.Abs(h22) : 0.0;
            }
            double sn = crInterval.ClampValue(s + ds);
            double tn = crOtherInterval.ClampValue(t + dt);
            if (Math.Abs(sn - s) <= sTol && Math.Abs(tn - t) <= tTol)
            {
                s = sn;
                t = tn;
                converged = true;
                break;
            }
            s = sn;
            t = tn;
        }
        if (!converged)
            return;

        EvaluatePoint(s, out IwVector3d p);
        crOtherCurve.EvaluatePoint(t, out IwVector3d q);
        double distance = p.DistanceBetween(q);
        if (eSolverOperation == IwSolverOperationType.Intersect && distance > dDistanceTolerance)
            return;
        if (eSolverOperation == IwSolverOperationType.AtGivenDistance && cpdOptTargetDistance.HasValue &&
            Math.Abs(distance - cpdOptTargetDistance.Value) > dDistanceTolerance)
            return;

        rSolution = default;
        rSolution.m_eSolutionType = IwSolutionType.SingleValue;
        rSolution.m_lNumVariables = 2;
        rSolution.m_lNumObjects = 2;
        rSolution.m_apObjects[0] = this;
        rSolution.m_apObjects[1] = crOtherCurve;
        rSolution.m_vStart[0] = s;
        rSolution.m_vStart[1] = t;
        rSolution.m_vStart.m_dSolutionValue = distance;
        rbFoundAnswer = true;
    }

    /// <summary>
    /// The intersections of this curve with the other within the distance tolerance: points
    /// (SingleValue) or overlapping ranges (RangeOfValues), with this curve's parameter in
    /// slot 0 and the other's in slot 1.
    /// </summary>
    public virtual void GlobalCurveIntersect(IwExtent1d crInterval, IwCurve crOtherCurve, IwExtent1d crOtherInterval,
        double dDistanceTolerance, List<IwSolution> rSolutions)
    {
        GlobalCurveSolve(crInterval, crOtherCurve, crOtherInterval, IwSolverOperationType.Intersect, dDistanceTolerance,
            null, null, IwSolutionRequestedType.All, rSolutions);
        if (ReferenceEquals(crOtherCurve, this))
        {
            // Against itself (GlobalCurveSelfIntersect): the diagonal, where a parameter meets
            // itself, and a closed curve's two ends are no answers; on a closed curve the arc
            // between the two parameters may also run round the seam.
            double span = Math.Max(crInterval.Length, 1e-300);
            bool closed = IsClosed(crInterval);
            rSolutions.RemoveAll(s =>
            {
                double a = Math.Min(s.m_vStart[0], s.m_vStart[1]), b = Math.Max(s.m_vStart[0], s.m_vStart[1]);
                bool ends = b - a >= span * (1.0 - 1e-9);
                double arc = ApproximateLength(new IwExtent1d(a, Math.Max(b, a)), 5);
                if (closed)
                    arc = Math.Min(arc, ApproximateLength(new IwExtent1d(b, crInterval.Max, true), 5) + ApproximateLength(new IwExtent1d(crInterval.Min, a, true), 5));
                return ends || arc <= 10.0 * dDistanceTolerance;
            });
            return;
        }
        IwCurveIntersections.AddOverlaps(this, crInterval, crOtherCurve, crOtherInterval, dDistanceTolerance, rSolutions);
    }

    /// <summary>
    /// The largest distance between this curve over the interval and the other curve between
    /// otherStart and otherEnd, at numSamples points of this curve, each dropped locally onto
    /// the other near the proportional parameter. numSamples 0 (or less) asks for the default,
    /// thorough sampling (50 points); the tolerance (1e-6 when null) sets the accuracy of the
    /// point drops.
    /// </summary>
    public void CurveMaxDistanceBetween(IwExtent1d crInterval, IwCurve crOtherCurve, double otherStart, double otherEnd,
        int numSamples, double? dOptTolerance, out double rdMaxDistance)
    {
        rdMaxDistance = 0.0;
        double dTolerance = dOptTolerance ?? 1e-6;
        var otherInterval = new IwExtent1d(Math.Min(otherStart, otherEnd), Math.Max(otherStart, otherEnd));
        int n = numSamples > 0 ? Math.Max(numSamples, 2) : 50;
        IwSolution solution = default;
        for (int i = 0; i <= n; i++)
        {
            double f = (double)i / n;
            double s = crInterval.Evaluate(f);
            double guess = otherStart + (otherEnd - otherStart) * f;
            EvaluatePoint(s, out IwVector3d p);
            crOtherCurve.LocalPointSolve(otherInterval, IwSolverOperationType.Minimize, p, dTolerance * 1e-3, null, null,
                guess, out bool found, ref solution);
            double distance;
            if (found)
                distance = solution.m_vStart.m_dSolutionValue;
            else
            {
                crOtherCurve.EvaluatePoint(guess, out IwVector3d q);
                distance = p.DistanceBetween(q);
            }
            rdMaxDistance = Math.Max(rdMaxDistance, distance);
        }
    }

    /// <summary>
    /// Whether a solution parameter is acceptable: inside the interval and, when a vector to the
    /// inside of the curve is given, not on the convex side of the curve there (its curvature
    /// does not point against the vector).
    /// </summary>
    private static void my_test_sol(IwCurve curve, IwExtent1d interval, IwVector3d? vectorToInside, double param,
        double tolerance, out bool result)
    {
        double paramTol = curve.CalculateParamTolerance(param, tolerance);
        result = interval.ContainsValue(param, paramTol);
        if (!result || !vectorToInside.HasValue)
            return;
        Span<IwVector3d> d = stackalloc IwVector3d[3];
        curve.Evaluate(param, 2, true, d);
        double speedSq = d[1].LengthSquared();
        if (speedSq < 1e-20)
            return;
        IwVector3d normalPart = d[2] - d[1] * (d[2].Dot(d[1]) / speedSq);
        if (normalPart.LengthSquared() < 1e-20 * (1.0 + speedSq))
            return;
        result = normalPart.Dot(vectorToInside.Value) >= 0.0;
    }

    #endregion

    #region property analysis

    /// <summary>
    /// Local solve for a property of the curve from the guess parameter, inside the interval.
    /// Root properties (PlaneIntersection, and IwCurveLinearity as the plane's local solve asks it: n.C + value = 0 with n = vectors[0],
    /// for IwCurveLinearity the point of least |n.C + value| over the interval when there is no crossing;
    /// PerpendicularToVector and SilhouetteVector: C'.v = 0; ParallelToVector: C' x v = 0;
    /// SilhouettePoint: C'.(C - eye) = 0 with eye = vectors[0]) are found by safeguarded Newton
    /// steps; extremal properties (first derivative length, radius of curvature, angle to a
    /// direction or plane, counter-clockwise angle about vectors[0] from vectors[1], projected
    /// distance to the point vectors[0] across the direction vectors[1]) by a golden-section
    /// search around the guess. The solution holds the parameter and the property's value.
    /// </summary>
    public virtual void LocalPropertyAnalysis(IwExtent1d crInterval, IwCurvePropertyType eCurveProperty, double dGuessParameter,
        double dPropertyValue, IwVector3d[] cpOptVectors, out bool rbFoundAnswer, ref IwSolution rSolution)
    {
        rbFoundAnswer = false;
        IwVector3d v0 = cpOptVectors != null && cpOptVectors.Length > 0 ? cpOptVectors[0] : IwVector3d.UnitZ;
        IwVector3d v1 = cpOptVectors != null && cpOptVectors.Length > 1 ? cpOptVectors[1] : IwVector3d.UnitZ;
        double guess = crInterval.ClampValue(dGuessParameter);
        IwVector3d[] d = new IwVector3d[3];

        double Root(double t)
        {
            Evaluate(t, 2, true, d);
            switch (eCurveProperty)
            {
                case IwCurvePropertyType.PlaneIntersection:
                case IwCurvePropertyType.IwCurveLinearity:
                    return v0.Dot(d[0]) + dPropertyValue;
                case IwCurvePropertyType.PerpendicularToVector:
                case IwCurvePropertyType.SilhouetteVector:
                    return d[1].Dot(v0);
                case IwCurvePropertyType.ParallelToVector:
                {
                    // The component across v in the plane of v and the tangent.
                    IwVector3d across = d[1].ProjectToPlane(v0);
                    IwVector3d reference = v0.CrossProduct(d[1]).CrossProduct(v0);
                    return reference.IsZeroVector(1e-30) ? 0.0 : across.Dot(reference.Unit());
                }
                case IwCurvePropertyType.SilhouettePoint:
                    return d[1].Dot(d[0] - v0);
                default:
                    return double.NaN;
            }
        }

        double Measure(double t)
        {
            Evaluate(t, 2, true, d);
            double speed = d[1].Length();
            switch (eCurveProperty)
            {
                case IwCurvePropertyType.MinimizeFirstDerivative:
                case IwCurvePropertyType.MaximizeFirstDerivative:
                    return speed;
                case IwCurvePropertyType.MinimizeRadiusOfCurvature:
                case IwCurvePropertyType.MaximizeRadiusOfCurvature:
                {
                    double k = d[1].CrossProduct(d[2]).Length();
                    return k > 0.0 ? speed * speed * speed / k : double.MaxValue;
                }
                case IwCurvePropertyType.MinimizeDirectedAngle:
                    return speed > 0.0 ? d[1].AngleBetweenInRadians(v0) : Math.PI;
                case IwCurvePropertyType.MinimizeAngleToPlane:
                    return speed > 0.0 ? Math.Asin(Math.Min(1.0, Math.Abs(d[1].Dot(v0.Unit())) / speed)) : 0.0;
                case IwCurvePropertyType.MinimizeCcwAngle:
                {
                    IwVector3d axis = v0.Unit();
                    IwVector3d from = v1.ProjectToPlane(axis);
                    IwVector3d tangent = d[1].ProjectToPlane(axis);
                    double a = Math.Atan2(from.CrossProduct(tangent).Dot(axis), from.Dot(tangent));
                    return a < 0.0 ? a + 2.0 * Math.PI : a;
                }
                case IwCurvePropertyType.ProjectedPointMinimize:
                case IwCurvePropertyType.ProjectedPointMaximize:
                    return (d[0] - v0).ProjectToPlane(v1.Unit()).Length();
                case IwCurvePropertyType.IwCurveLinearity:
                    return Math.Abs(v0.Dot(d[0]) + dPropertyValue);
                default:
                    return double.NaN;
            }
        }

        double t = guess;
        double value = 0.0;
        bool rootType = !double.IsNaN(Root(guess));
        if (rootType)
        {
            double tol = 1e-12 * (1.0 + Math.Abs(crInterval.Max) + Math.Abs(crInterval.Min));
            t = guess;
            double f = Root(t);
            double h = Math.Max(crInterval.Length * 1e-7, 1e-12);
            bool converged = Math.Abs(f) <= 1e-12;
            for (int iter = 0; iter < 60 && !converged; iter++)
            {
                double fp = (Root(Math.Min(t + h, crInterval.Max)) - Root(Math.Max(t - h, crInterval.Min))) /
                            (Math.Min(t + h, crInterval.Max) - Math.Max(t - h, crInterval.Min));
                if (fp == 0.0 || double.IsNaN(fp))
                    break;
                double next = crInterval.ClampValue(t - f / fp);
                converged = Math.Abs(next - t) <= tol;
                t = next;
                f = Root(t);
                converged |= Math.Abs(f) <= 1e-12 * (1.0 + d[0].MaxDimension);
            }
            value = Math.Abs(f);
            if (!converged)
            {
                // A span that doesn't cross the plane: its point nearest to it.
                if (eCurveProperty != IwCurvePropertyType.IwCurveLinearity)
                    return;
                rootType = false;
            }
        }
        if (!rootType)
        {
            bool maximize = eCurveProperty == IwCurvePropertyType.MaximizeFirstDerivative ||
                            eCurveProperty == IwCurvePropertyType.MaximizeRadiusOfCurvature ||
                            eCurveProperty == IwCurvePropertyType.ProjectedPointMaximize;
            if (double.IsNaN(Measure(guess)))
                return;
            double Objective(double x) => maximize ? -Measure(x) : Measure(x);
            double span = eCurveProperty == IwCurvePropertyType.IwCurveLinearity ? crInterval.Length : crInterval.Length * 0.25;
            double lo = Math.Max(crInterval.Min, guess - span), hi = Math.Min(crInterval.Max, guess + span);
            const double r = 0.6180339887498949;
            double x1 = hi - r * (hi - lo), x2 = lo + r * (hi - lo);
            double f1 = Objective(x1), f2 = Objective(x2);
            for (int k = 0; k < 80 && hi - lo > 1e-13 * (1.0 + Math.Abs(hi)); k++)
            {
                if (f1 < f2)
                {
                    hi = x2; x2 = x1; f2 = f1; x1 = hi - r * (hi - lo); f1 = Objective(x1);
                }
                else
                {
                    lo = x1; x1 = x2; f1 = f2; x2 = lo + r * (hi - lo); f2 = Objective(x2);
                }
            }
            t = 0.5 * (lo + hi);
            value = Measure(t);
        }

        rSolution = default;
        rSolution.m_eSolutionType = IwSolutionType.SingleValue;
        rSolution.m_lNumVariables = 1;
        rSolution.m_lNumObjects = 1;
        rSolution.m_apObjects[0] = this;
        rSolution.m_vStart[0] = t;
        rSolution.m_vStart.m_dSolutionValue = value;
        rbFoundAnswer = true;
    }

    #endregion

    #region subdivision and tessellation tests

    /// <summary>
    /// Cuts the interval into parts meeting the tolerances (turning angle, chord height, 3D
    /// length, minimum count, none below minimumParametricRatio of the interval) by bisection
    /// on sampled measures. The optional lists receive each part's turning angle (degrees),
    /// chord height and length.
    /// </summary>
    public virtual void SubdivideToTolerances(IwExtent1d interval, double angleToleranceDeg, double chordHeightTolerance,
        double max3DDistance, int minimumNumberOfSegments, double offAxisTolerance, double minimumParametricRatio,
        List<IwExtent1d> segments, List<double> optMaxTurningAngles = null, List<double> optMaxChordHeights = null, List<double> optMaxLengths = null)
    {
        segments.Clear();
        optMaxTurningAngles?.Clear();
        optMaxChordHeights?.Clear();
        optMaxLengths?.Clear();

        double totalLength = ApproximateLength(interval, 16);
        var stack = new Stack<IwExtent1d>();
        stack.Push(interval);
        while (stack.Count > 0)
        {
            IwExtent1d part = stack.Pop();
            my_measure_part(part, out double turning, out double chord, out double length);
            bool small = minimumParametricRatio > 0.0 && part.Length < interval.Length * minimumParametricRatio;
            bool split = !small && segments.Count + stack.Count < 100000 &&
                ((angleToleranceDeg > 0.0 && turning > angleToleranceDeg) ||
                 (chordHeightTolerance > 0.0 && chord > chordHeightTolerance) ||
                 (max3DDistance > 0.0 && length > max3DDistance) ||
                 (minimumNumberOfSegments > 0 && segments.Count + stack.Count + 1 < minimumNumberOfSegments &&
                  length > totalLength / minimumNumberOfSegments));
            if (split)
            {
                double mid = part.Evaluate(0.5);
                stack.Push(new IwExtent1d(mid, part.Max));
                stack.Push(new IwExtent1d(part.Min, mid));
                continue;
            }
            segments.Add(part);
            optMaxTurningAngles?.Add(turning);
            optMaxChordHeights?.Add(chord);
            optMaxLengths?.Add(length);
        }
    }

    /// <summary>
    /// Turning angle (sum of tangent angles), chord height and length of a part of the curve,
    /// from 8 samples.
    /// </summary>
    private void my_measure_part(IwExtent1d part, out double turningDeg, out double chordHeight, out double length)
    {
        const int n = 8;
        turningDeg = 0.0;
        chordHeight = 0.0;
        length = 0.0;
        Span<IwVector3d> d = stackalloc IwVector3d[2];
        EvaluatePoint(part.Min, out IwVector3d start);
        EvaluatePoint(part.Max, out IwVector3d end);
        IwVector3d chord = end - start;
        double chordLength = chord.Length();
        IwVector3d previousPoint = start;
        IwVector3d? previousTangent = null;
        for (int i = 0; i <= n; i++)
        {
            Evaluate(part.Evaluate((double)i / n), 1, true, d);
            if (i > 0)
                length += d[0].DistanceBetween(previousPoint);
            previousPoint = d[0];
            if (!d[1].IsZeroVector(1e-14))
            {
                if (previousTangent.HasValue)
                    turningDeg += previousTangent.Value.AngleBetweenInDegrees(d[1]);
                previousTangent = d[1];
            }
            IwVector3d off = d[0] - start;
            double h = chordLength > 0.0 ? off.CrossProduct(chord).Length() / chordLength : off.Length();
            chordHeight = Math.Max(chordHeight, h);
        }
    }

    /// <summary>
    /// Tests a tessellation step of parameter length u from (B0, tangent B1, surface normal N0)
    /// to (A0, A1, NA): cut it when the end tangents or normals turn more than the angle
    /// tolerance, the chord is longer than the maximum distance, or the Hermite estimate of its
    /// chord height exceeds the tolerance (tolerances squared); allow a bigger step when all are
    /// under a quarter of their limits and no cut has happened.
    /// </summary>
    protected IwTessStepTestResultType TestStep(double u, IwVector3d pvB0, IwVector3d pvB1, IwVector3d pvN0,
        IwVector3d pvA0, IwVector3d pvA1, IwVector3d pvNA, double dChordHeightToleranceSq, double dAngleToleranceDeg,
        double dMaxDistSq, ref bool didAtExtreme, ref bool didAccel)
    {
        double chordSq = pvA0.DistanceBetweenSquared(pvB0);
        double distRatio = 0.0, angleRatio = 0.0, chordRatio = 0.0;

        if (dMaxDistSq > 0.0)
        {
            distRatio = chordSq / dMaxDistSq;
            if (distRatio > 1.0)
            {
                didAtExtreme = true;
                return IwTessStepTestResultType.CutStep;
            }
        }

        if (dAngleToleranceDeg > 0.0)
        {
            double angle = 0.0;
            if (!pvB1.IsZeroVector(1e-20) && !pvA1.IsZeroVector(1e-20))
                angle = pvB1.AngleBetweenInDegrees(pvA1);
            if (!pvN0.IsZeroVector(1e-20) && !pvNA.IsZeroVector(1e-20))
                angle = Math.Max(angle, pvN0.AngleBetweenInDegrees(pvNA));
            angleRatio = angle / dAngleToleranceDeg;
            if (angleRatio > 1.0)
            {
                didAtExtreme = true;
                return IwTessStepTestResultType.CutStep;
            }
        }

        if (dChordHeightToleranceSq > 0.0)
        {
            // The Hermite cubic through the ends reaches (B0 + A0)/2 + u (B1 - A1)/8 at its
            // middle; its distance from the chord estimates the chord height.
            IwVector3d mid = (pvB0 + pvA0) * 0.5 + (pvB1 - pvA1) * (u / 8.0);
            IwVector3d chord = pvA0 - pvB0;
            IwVector3d off = mid - pvB0;
            double heightSq = chordSq > 0.0
                ? off.CrossProduct(chord).LengthSquared() / chordSq
                : off.LengthSquared();
            chordRatio = heightSq / dChordHeightToleranceSq;
            if (chordRatio > 1.0)
            {
                didAtExtreme = true;
                return IwTessStepTestResultType.CutStep;
            }
        }

        if (!didAtExtreme && distRatio < 0.25 && angleRatio < 0.25 && chordRatio < 0.0625)
        {
            didAccel = true;
            return IwTessStepTestResultType.IncreaseStep;
        }
        return IwTessStepTestResultType.AcceptStep;
    }

    /// <summary>
    /// Tests an inner point of a step: cut when it lies farther than the chord height tolerance
    /// (squared) from the chord from B0 to A0.
    /// </summary>
    private static void my_test_interval(double u, IwVector3d pvB0, IwVector3d pvB1, IwVector3d pvA0, IwVector3d pvA1,
        IwVector3d testPoint, double dChordHeightToleranceSq, out IwTessStepTestResultType result)
    {
        IwVector3d chord = pvA0 - pvB0;
        double chordSq = chord.LengthSquared();
        IwVector3d off = testPoint - pvB0;
        double heightSq = chordSq > 0.0 ? off.CrossProduct(chord).LengthSquared() / chordSq : off.LengthSquared();
        result = dChordHeightToleranceSq > 0.0 && heightSq > dChordHeightToleranceSq
            ? IwTessStepTestResultType.CutStep
            : IwTessStepTestResultType.AcceptStep;
    }

    /// <summary>
    /// The point and its derivatives with respect to arc length: [0] the point, [1] the unit
    /// tangent, [2] the curvature vector (numDerivatives at most 2).
    /// </summary>
    public void EvaluateGeometric(double dParameter, int numDerivatives, bool bFromLeft, Span<IwVector3d> aGeometric)
    {
        Span<IwVector3d> d = stackalloc IwVector3d[3];
        Evaluate(dParameter, 2, bFromLeft, d);
        aGeometric[0] = d[0];
        if (numDerivatives < 1)
            return;
        double speed = d[1].Length();
        IwVector3d tangent = speed > 0.0 ? d[1] / speed : IwVector3d.Zero;
        aGeometric[1] = tangent;
        if (numDerivatives < 2)
            return;
        aGeometric[2] = speed > 0.0 ? (d[2] - tangent * d[2].Dot(tangent)) / (speed * speed) : IwVector3d.Zero;
    }

    /// <summary>
    /// The total turning of the tangent over the natural interval, in degrees, from the given
    /// number of samples.
    /// </summary>
    public double GetApproximateAngleDegree(int lNumberOfSamplePoints)
    {
        IwExtent1d interval = NaturalInterval;
        int n = Math.Max(lNumberOfSamplePoints, 2);
        double total = 0.0;
        IwVector3d? previous = null;
        Span<IwVector3d> d = stackalloc IwVector3d[2];
        for (int i = 0; i <= n; i++)
        {
            Evaluate(interval.Evaluate((double)i / n), 1, true, d);
            if (d[1].IsZeroVector(1e-20))
                continue;
            if (previous.HasValue)
                total += previous.Value.AngleBetweenInDegrees(d[1]);
            previous = d[1];
        }
        return total;
    }

    #endregion

    #region continuity

    /// <summary>
    /// The continuity of the curve at the parameter, from the limits of its derivatives from
    /// both sides.
    /// </summary>
    public virtual void ContinuityAtParameter(double dParameter, out IwContinuityType eContinuity)
    {
        if (this is IwBSplineCurve bspline && bspline.NurbsCurve != null)
        {
            bspline.NurbsCurve.ContinuityAtParameter(dParameter, out eContinuity);
            return;
        }
        Span<IwVector3d> right = stackalloc IwVector3d[4];
        Span<IwVector3d> left = stackalloc IwVector3d[4];
        Evaluate(dParameter, 3, true, right);
        Evaluate(dParameter, 3, false, left);
        double scale = 1e-10 * (1.0 + right[0].MaxDimension);
        if (right[0].DistanceBetween(left[0]) > scale)
            eContinuity = IwContinuityType.Discontinuous;
        else if (right[1].DistanceBetween(left[1]) > 1e-10 * (1.0 + right[1].Length()))
            eContinuity = right[1].IsParallel(left[1]) ? IwContinuityType.GeometricContinuity1 : IwContinuityType.MathContinuity0;
        else if (right[2].DistanceBetween(left[2]) > 1e-10 * (1.0 + right[2].Length()))
            eContinuity = IwContinuityType.MathContinuity1;
        else if (right[3].DistanceBetween(left[3]) > 1e-10 * (1.0 + right[3].Length()))
            eContinuity = IwContinuityType.MathContinuity1And2;
        else
            eContinuity = IwContinuityType.MathContinuityInfinity;
    }

    #endregion

    #region Hermite spans and approximation

    /// <summary>
    /// Appends the cubic Hermite span from (p0, d0) at t0 to (p1, d1) at t1 as Bezier poles:
    /// the first span also adds its start pole and parameter.
    /// </summary>
    private static void my_add_to_curve(IwVector3d p0, IwVector3d d0, IwVector3d p1, IwVector3d d1, double t0, double t1,
        List<IwVector3d> poles, List<double> parameters)
    {
        double span = t1 - t0;
        if (parameters.Count == 0)
        {
            parameters.Add(t0);
            poles.Add(p0);
        }
        poles.Add(p0 + d0 * (span / 3.0));
        poles.Add(p1 - d1 * (span / 3.0));
        poles.Add(p1);
        parameters.Add(t1);
    }

    /// <summary>
    /// Makes the cubic B-spline of the Hermite spans added with my_add_to_curve (interior knots
    /// of multiplicity 3), then removes the interior knots that can go within the tolerance.
    /// bClearInputs empties the poles and parameters afterwards.
    /// </summary>
    private static Obtevia.ManagedObjectPool.Checkout my_pooled_flush_curve(double dTolerance, List<IwVector3d> poles,
        List<double> parameters, out IwBSplineCurve curve, bool bClearInputs)
    {
        curve = null;
        if (parameters.Count < 2)
            return new Obtevia.ManagedObjectPool.Checkout { Object = null };
        var mults = new List<int>(parameters.Count);
        for (int i = 0; i < parameters.Count; i++)
            mults.Add(i == 0 || i == parameters.Count - 1 ? 4 : 3);
        var knotInterval = new IwExtent1d(parameters[0], parameters[parameters.Count - 1]);
        IwBSplineCurve.CreateCanonical(3, 3, poles, IwBSplineCurveForm.Unspecified, mults, parameters,
            IwKnotType.UnspecifiedKnots, null, knotInterval, out curve, true);
        curve?.NurbsCurve.RemoveExtraKnots(dTolerance);
        if (bClearInputs)
        {
            poles.Clear();
            parameters.Clear();
        }
        return new Obtevia.ManagedObjectPool.Checkout { Object = curve };
    }

    /// <summary>
    /// Approximates the curve by cubic Hermite spans through its points and derivatives,
    /// halving spans until they are within the tolerance (C0 at the break parameters), then
    /// removing knots the tolerance allows. When bOptCreateAnalytics is set and the curve is
    /// analytic, its own exact spline form is used instead.
    /// </summary>
    public Obtevia.ManagedObjectPool.Checkout PooledApproximateCurve(IwApproxAlgorithmType eApproxAlogrithm, List<double> crBreakParameters,
        double d3DApproximationTolerance, out double rdAchievedTolerance, out IwBSplineCurve rpNewBSplineCurve, bool bOptCreateAnalytics)
    {
        rdAchievedTolerance = 0.0;
        if (bOptCreateAnalytics && IsAnalytic)
        {
            rpNewBSplineCurve = GetNURBS(true);
            return new Obtevia.ManagedObjectPool.Checkout { Object = rpNewBSplineCurve };
        }

        IwExtent1d natural = NaturalInterval;
        var breaks = new List<double>();
        if (crBreakParameters != null)
            foreach (double b in crBreakParameters)
                if (natural.ContainsValue(b, 1e-12))
                    breaks.Add(b);
        if (breaks.Count == 0 || !IwMath.AreSame(breaks[0], natural.Min))
            breaks.Insert(0, natural.Min);
        if (!IwMath.AreSame(breaks[breaks.Count - 1], natural.Max))
            breaks.Add(natural.Max);
        breaks.Sort();
        // Repeated breaks (a caller's knots plus the interval ends) would give zero-length spans.
        for (int b = breaks.Count - 1; b > 0; b--)
            if (IwMath.AreSame(breaks[b], breaks[b - 1]))
                breaks.RemoveAt(b);

        var poles = new List<IwVector3d>();
        var parameters = new List<double>();
        var mults = new List<int>();
        for (int b = 0; b + 1 < breaks.Count; b++)
        {
            var stack = new Stack<IwExtent1d>();
            stack.Push(new IwExtent1d(breaks[b], breaks[b + 1]));
            while (stack.Count > 0)
            {
                IwExtent1d span = stack.Pop();
                Evaluate1st(span.Min, false, out IwVector3d p0, out IwVector3d d0);
                Evaluate1st(span.Max, true, out IwVector3d p1, out IwVector3d d1);
                double error = my_hermite_error(span, p0, d0, p1, d1);
                if (error > d3DApproximationTolerance && span.Length > natural.Length * 1e-9 && parameters.Count < 20000)
                {
                    double mid = span.Evaluate(0.5);
                    stack.Push(new IwExtent1d(mid, span.Max));
                    stack.Push(new IwExtent1d(span.Min, mid));
                    continue;
                }
                rdAchievedTolerance = Math.Max(rdAchievedTolerance, error);
                if (parameters.Count > 0 && !IwMath.AreSame(parameters[parameters.Count - 1], span.Min))
                    continue;
                my_add_to_curve(p0, d0, p1, d1, span.Min, span.Max, poles, parameters);
            }
        }

        for (int i = 0; i < parameters.Count; i++)
            mults.Add(i == 0 || i == parameters.Count - 1 ? 4 : 3);
        IwBSplineCurve.CreateCanonical(3, 3, poles, IwBSplineCurveForm.Unspecified, mults, parameters,
            IwKnotType.UnspecifiedKnots, null, new IwExtent1d(parameters[0], parameters[parameters.Count - 1]),
            out rpNewBSplineCurve, true);
        rpNewBSplineCurve?.NurbsCurve.RemoveExtraKnots(Math.Max(d3DApproximationTolerance - rdAchievedTolerance, 0.0));
        return new Obtevia.ManagedObjectPool.Checkout { Object = rpNewBSplineCurve };
    }

    /// <summary>
    /// The largest distance, at 8 inner samples, between the curve and the cubic Hermite span
    /// with the given ends and derivatives.
    /// </summary>
    private double my_hermite_error(IwExtent1d span, IwVector3d p0, IwVector3d d0, IwVector3d p1, IwVector3d d1)
    {
        double h = span.Length;
        double max = 0.0;
        for (int i = 1; i < 8; i++)
        {
            double s = i / 8.0;
            double h00 = 2 * s * s * s - 3 * s * s + 1, h10 = s * s * s - 2 * s * s + s;
            double h01 = -2 * s * s * s + 3 * s * s, h11 = s * s * s - s * s;
            IwVector3d hermite = p0 * h00 + d0 * (h10 * h) + p1 * h01 + d1 * (h11 * h);
            EvaluatePoint(span.Evaluate(s), out IwVector3d p);
            max = Math.Max(max, p.DistanceBetween(hermite));
        }
        return max;
    }

    #endregion

    #region signed angle

    /// <summary>
    /// The pair of parameters where the signed angle from this curve's tangent to the other
    /// curve's tangent, measured about cpOptVectors[0], is smallest: a grid search over both
    /// intervals refined by coordinate-wise golden-section searches. The solution holds the
    /// parameters in slots 0 and 1 and the angle in radians as its value.
    /// </summary>
    private static void my_solve_min_signed_angle(IwCCGlobalSolverRef curveSolver, IwBSplineCurve crCurve, IwExtent1d crInterval,
        IwBSplineCurve crOtherCurve, IwExtent1d crOtherInterval, double dDistanceTolerance, IwVector3d[] cpOptVectors,
        IwSolutionRequestedType eSolutionRequested, List<IwSolution> rSolutions)
    {
        rSolutions.Clear();
        IwVector3d axis = cpOptVectors[0];
        if (axis.Unitize() != IwStatus.Success)
            return;

        double SignedAngle(double s, double t)
        {
            crCurve.Evaluate1st(s, true, out _, out IwVector3d a);
            crOtherCurve.Evaluate1st(t, true, out _, out IwVector3d b);
            a = a.ProjectToPlane(axis);
            b = b.ProjectToPlane(axis);
            if (a.IsZeroVector(1e-20) || b.IsZeroVector(1e-20))
                return double.MaxValue;
            return Math.Atan2(a.CrossProduct(b).Dot(axis), a.Dot(b));
        }

        const int n = 16;
        double bestS = crInterval.Min, bestT = crOtherInterval.Min, best = double.MaxValue;
        for (int i = 0; i <= n; i++)
            for (int j = 0; j <= n; j++)
            {
                double s = crInterval.Evaluate((double)i / n), t = crOtherInterval.Evaluate((double)j / n);
                double v = SignedAngle(s, t);
                if (v < best)
                {
                    best = v;
                    bestS = s;
                    bestT = t;
                }
            }
        if (best == double.MaxValue)
            return;

        double Golden(Func<double, double> f, double lo, double hi)
        {
            const double r = 0.6180339887498949;
            double x1 = hi - r * (hi - lo), x2 = lo + r * (hi - lo);
            double f1 = f(x1), f2 = f(x2);
            for (int k = 0; k < 60 && hi - lo > 1e-12 * (1.0 + Math.Abs(hi)); k++)
            {
                if (f1 < f2)
                {
                    hi = x2; x2 = x1; f2 = f1; x1 = hi - r * (hi - lo); f1 = f(x1);
                }
                else
                {
                    lo = x1; x1 = x2; f1 = f2; x2 = lo + r * (hi - lo); f2 = f(x2);
                }
            }
            return 0.5 * (lo + hi);
        }

        double ds = crInterval.Length / n, dt = crOtherInterval.Length / n;
        for (int pass = 0; pass < 4; pass++)
        {
            double t0 = bestT;
            bestS = Golden(s => SignedAngle(s, t0), Math.Max(crInterval.Min, bestS - ds), Math.Min(crInterval.Max, bestS + ds));
            double s0 = bestS;
            bestT = Golden(t => SignedAngle(s0, t), Math.Max(crOtherInterval.Min, bestT - dt), Math.Min(crOtherInterval.Max, bestT + dt));
            ds *= 0.5;
            dt *= 0.5;
        }

        var solution = new IwSolution();
        solution.m_eSolutionType = IwSolutionType.SingleValue;
        solution.m_lNumVariables = 2;
        solution.m_lNumObjects = 2;
        solution.m_apObjects[0] = crCurve;
        solution.m_apObjects[1] = crOtherCurve;
        solution.m_vStart[0] = bestS;
        solution.m_vStart[1] = bestT;
        solution.m_vStart.m_dSolutionValue = SignedAngle(bestS, bestT);
        rSolutions.Add(solution);
    }

    #endregion
}
