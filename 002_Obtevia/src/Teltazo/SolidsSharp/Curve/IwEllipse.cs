#nullable enable

using Teltazo.SolidsSharp.Core;
using static Teltazo.SolidsSharp.Core.CloneUtils;
using Obtevia;
using OblaVio.MathUtilities;
using System;
using System.Collections.Generic;
using System.Linq;
using static Teltazo.SolidsSharp.Core.IwException;
using static Teltazo.SolidsSharp.Core.IwMath;

namespace Teltazo.SolidsSharp.Curve
{
    /// <summary>
    /// Represents elliptical arc restricted to a interval.
    /// Interval is measured in degrees and represents angle around ZAxis (axis perpendicular to XAxis and YAxis)
    /// Arc is constructed in counterclockwise direction.
    /// </summary>
    public partial class IwEllipse : IwPlanarCurve
    {
        private double m_dRadiusAtXAxis;
        private double m_dRadiusAtYAxis;

        #region Construction and Destruction

        /// <summary>
        /// copy ctor
        /// </summary>
        public IwEllipse(IwEllipse crSource)
            : base(crSource)
        {
            m_dRadiusAtXAxis = crSource.m_dRadiusAtXAxis;
            m_dRadiusAtYAxis = crSource.m_dRadiusAtYAxis;
        }

        /// <summary>
        /// basic ctor
        /// </summary>
        IwEllipse(in IwVector3d center, in IwVector3d xAxis, in IwVector3d yAxis, in IwPeriodicExtent1d interval, double xRadius, double yRadius, byte dimension)
          : base(dimension, center, xAxis, yAxis)
        {
            // Both radii must be positive beyond Tol.Epsilon, and the period must be exactly 360.
            // Any other value throws.
            if (DoubleCompare.LessOrEqual(xRadius, 0.0, Tol.Epsilon) || DoubleCompare.LessOrEqual(yRadius, 0.0, Tol.Epsilon) || interval.Period != 360.0)
            {
                throw new IwException("Invalid values in IwEllipse ctor");
            }

            m_vAnalInterval = interval;
            m_dRadiusAtXAxis = xRadius;
            m_dRadiusAtYAxis = yRadius;
        }
        #endregion

        #region methods

        /// <inheritdoc/>
        public override bool IsPeriodic(IwExtent1d crInterval)
        {
            // Only a length of 360 within Tol.Epsilon counts as periodic.
            return DoubleCompare.Equal(crInterval.Length, 360.0, Tol.Epsilon);
        }

        /// <inheritdoc/>
        protected override IwObject CloneImpl(CloneOpts? opts = null)
        {
            return new IwEllipse(this);
        }

        /// <inheritdoc/>
        public override IwCurve UnboundCopy()
        {
            // The trim is dropped; the copy keeps the placement and radii and spans 0 to 360.
            return CreateCanonical(Position, XRadius, YRadius);
        }

        /// <summary>
        /// Creates an ellipse from params in the global CS. The curves parameterization is degrees.
        /// </summary>
        /// <param name="placement"></param>
        /// <param name="xRadius"></param>
        /// <param name="yRadius"></param>
        /// <returns></returns>
        public static IwEllipse CreateCanonical(in IwAxis2Placement placement, double xRadius, double yRadius)
        {
            // Canonical ellipses are always 3D and closed over [0, 360].
            return new IwEllipse(placement.Origin, placement.XAxis, placement.YAxis, 0.0, 360.0, xRadius, yRadius, 3);
        }

        /// <summary>
        /// Creates a closed ellipse which is split in splitPrm. The result is closed.
        /// </summary>
        /// <param name="splitPrm">The parameter in which the ellipse will be split.</param>
        /// <returns></returns>
        public IwCurve? CreateBySplitAndJoinClosed(double splitPrm)
        {
            // The split needs a closed ellipse and a parameter inside its interval. Otherwise it
            // asserts and returns null.
            if (!NaturalInterval.ContainsValue(splitPrm, Tol.Epsilon) || !m_vAnalInterval.IsFullPeriod)
            {
                IwAssert.Fails();
                return null;
            }

            // Splitting at an end leaves the start point where it is, so a plain copy is enough.
            if (NaturalInterval.IsValueOnBoundary(splitPrm, Tol.Epsilon))
            {
                return Copy();
            }
            IwCurve result = Copy();
            // Shifting the window keeps the curve closed but moves its start. A split at 90 gives
            // [90, 450].
            result.AdjustSTEPInterval(new IwExtent1d(splitPrm, splitPrm + 360.0, false));
            return result;
        }

        /// <inheritdoc/>
        public override void AdjustSTEPInterval(IwExtent1d newSTEPInterval)
        {
            using IwAObject.EditScoper scoper1 = new IwAObject.EditScoper(this);

            // The period is always forced to 360, whatever interval the caller passes.
            m_vAnalInterval = new IwPeriodicExtent1d(newSTEPInterval.Min, newSTEPInterval.Max, 360.0);
        }

        /// <inheritdoc/>
        public override bool IsClosed()
        {
            return m_vAnalInterval.IsFullPeriod;
        }

        /// <inheritdoc/>
        protected override bool DropPointFast(IwExtent1d interval, IwSolverOperationType solverOperation, IwVector3d testPoint, IwVector3d? optInteriorPointingVector, double distTol, double? optTargetDist, IwSolutionRequestedType solutionRequested, List<IwSolution> solutions)
        {
            // The caller's list is emptied even when the method returns false.
            solutions.Clear();

            bool startAdded = false;
            bool endAdded = false;

            // Local functions used in the lambdas
            bool our_fNeedContinue(double prm)
            {
                // This returns true when prm sits on an interval end that already holds a
                // solution. It keeps each end from being reported twice.
                return (DoubleCompare.Equal(prm, interval.Min, Tol.Epsilon) && startAdded) ||
                         (DoubleCompare.Equal(prm, interval.Max, Tol.Epsilon) && endAdded);
            }

            bool our_fSatisfyingValue(double value)
            {
                // Minimize accepts any distance. Intersect accepts only distances below distTol.
                return IwSolverOperationType.Minimize == solverOperation || (IwSolverOperationType.Intersect == solverOperation && value < distTol);
            }

            // early exit
            if (solverOperation != IwSolverOperationType.Minimize && solverOperation != IwSolverOperationType.Intersect)
            {
                // Only Minimize and Intersect are handled here. A false result makes
                // LocalPointSolve fall back to the base solver.
                return false;
            }

            // If we are close to a point, we can calculate it analytically.
            if (solverOperation == IwSolverOperationType.Intersect)
            {
                return PointIntersect(interval, solverOperation, testPoint, distTol, solutionRequested, solutions);
            }

            Span<IwVector3d> pts = stackalloc IwVector3d[4];
            FindMinDistPoints(testPoint, pts, out int nPts);

            if (nPts == 0)
            {
                return false;
            }

            // The candidates are matched against a full turn starting at interval.Min, so points
            // outside the trim still get a parameter. A trim of [30, 120] is searched as [30,
            // 390], and the out-of-trim hits are moved to an end below.
            IwExtent1d sectionInterval = interval;

            // If the interval is smaller than 360 we should consider the it as full period to find all solutions on ellipse.
            if (DoubleCompare.Less(sectionInterval.Length, 360.0, Tol.Epsilon))
            {
                sectionInterval = new IwExtent1d(interval.Min, interval.Min + 360.0, false);
            }

            using var localSolutionsCheckout = ObjectPool.CheckoutList<IwSolution>(5, out List<IwSolution> localSolutions);
            using var pointIntersectSolutionsCheckout = ObjectPool.CheckoutList<IwSolution>(2, out List<IwSolution> pointIntersectSolutions);

            // calculate all unsorted solutions for each ellipse surface point
            for (int iPt = 0; iPt < nPts; iPt++)
            {
                // If any candidate fails, the whole call returns false, with solutions still
                // empty.
                if (!PointIntersect(sectionInterval, IwSolverOperationType.Intersect, pts[iPt], distTol, solutionRequested, pointIntersectSolutions))
                {
                    return false;
                }

                for (int i = 0, n = pointIntersectSolutions.Count; i < n; i++)
                {
                    localSolutions.Add(pointIntersectSolutions[i]);
                }
            }

            startAdded = false;
            endAdded = false;

            for (int iSol = 0, size = localSolutions.Count; iSol < size; iSol++)
            {
                var current = localSolutions[iSol];
                var prm = current.m_vStart[0];
                // If there is a solution which is not the inverval injection we should not add it.
                if (our_fNeedContinue(prm))
                {
                    continue;
                }

                //calculate distance between test point and the solution point on the ellipse
                var p = EvaluatePoint(prm);

                // The stored value is replaced by the true 3D distance from the test point.
                current.m_vStart.m_dSolutionValue = p.DistanceBetween(testPoint);

                if (!our_fSatisfyingValue(current.m_vStart.m_dSolutionValue))
                {
                    continue;
                }

                // A hit inside the trim is kept unless it is farther than optTargetDist by more
                // than distTol.
                if (interval.ContainsValue(prm, Tol.Epsilon))
                {
                    if (optTargetDist.HasValue && DoubleCompare.Less(optTargetDist.Value, current.m_vStart.m_dSolutionValue, distTol))
                    {
                        continue;
                    }
                    startAdded = startAdded || DoubleCompare.Equal(prm, interval.Min, Tol.Epsilon);
                    endAdded = endAdded || DoubleCompare.Equal(prm, interval.Max, Tol.Epsilon);

                    solutions.Add(current);
                    continue;
                }

                // A hit outside the trim is replaced by the nearer trim end, provided that end
                // qualifies and is not yet taken.
                IwVector3d endStartPoint = EvaluatePoint(interval.Min);
                IwVector3d endEndPoint = EvaluatePoint(interval.Max);
                var distStart = testPoint.DistanceBetween(endStartPoint);
                var distEnd = testPoint.DistanceBetween(endEndPoint);
                if (!our_fSatisfyingValue(Math.Min(distEnd, distStart)))
                {
                    continue;
                }

                if (optTargetDist.HasValue && DoubleCompare.Less(optTargetDist.Value, Math.Min(distEnd, distStart), distTol))
                {
                    continue;
                }

                // When both ends are equally far, each end that is not yet taken is added.
                if (DoubleCompare.Equal(distStart, distEnd, Tol.Epsilon))
                {
                    if (!our_fNeedContinue(interval.Min))
                    {
                        current.m_vStart.m_dSolutionValue = distStart;
                        current.m_vStart[0] = interval.Min;
                        solutions.Add(current);
                        startAdded = true;
                    }

                    if (!our_fNeedContinue(interval.Max))
                    {
                        current.m_vStart.m_dSolutionValue = distEnd;
                        current.m_vStart[0] = interval.Max;
                        solutions.Add(current);
                        endAdded = true;
                    }
                    continue;
                }

                if (distStart < distEnd && !our_fNeedContinue(interval.Min))
                {
                    current.m_vStart[0] = interval.Min;
                    current.m_vStart.m_dSolutionValue = distStart;
                    solutions.Add(current);
                    startAdded = true;
                    continue;
                }

                if (distEnd < distStart && !our_fNeedContinue(interval.Max))
                {
                    current.m_vStart[0] = interval.Max;
                    current.m_vStart.m_dSolutionValue = distEnd;
                    solutions.Add(current);
                    endAdded = true;
                    continue;
                }
            }

            // For Single, the list is sorted ascending by distance and only the nearest is kept.
            if (solutionRequested == IwSolutionRequestedType.Single)
            {
                solutions.Sort((a, b) => a.m_vStart.m_dSolutionValue < b.m_vStart.m_dSolutionValue ? -1 : (a.m_vStart.m_dSolutionValue > b.m_vStart.m_dSolutionValue ? 1 : 0));
                if (solutions.Count > 1)
                {
                    ArrayListUtils.SetSize(solutions, 1);
                }
            }

            // True means the ellipse handled the query. The list can still be empty if no
            // candidate qualified.
            return true;
        }

        /// <inheritdoc/>
        public override void LocalPointSolve(IwExtent1d interval, IwSolverOperationType solverOperation, IwVector3d testPoint, double? optDistanceTolerance, double? optTargetDistance, IwVector3d[]? optVectors, double guessParameter, out bool foundAnswer, ref IwSolution solution)
        {
            using var solutions = ObjectPool.CheckoutList<IwSolution>(4, out List<IwSolution> solutionsList);
            // Without a tolerance, 1e-5 is used. optVectors are used only on the base fallback
            // path.
            if (!DropPointFast(interval, solverOperation, testPoint, null, optDistanceTolerance ?? 1e-5, optTargetDistance, IwSolutionRequestedType.All, solutionsList))
            {
                base.LocalPointSolve(interval, solverOperation, testPoint, optDistanceTolerance, optTargetDistance, optVectors, guessParameter, out foundAnswer, ref solution);
                return;
            }

            if (solutionsList.Count == 0)
            {
                // The passed-in solution is left unchanged when nothing is found.
                foundAnswer = false;
                return;
            }
            else
            {
                foundAnswer = true;
            }

            solution = solutionsList[0];
            // The answer is the solution whose parameter is nearest guessParameter. On ties the
            // earlier entry wins.
            var closestDist = Math.Abs(solutionsList[0].m_vStart[0] - guessParameter);
            for (int i = 1; i < solutionsList.Count; i++)
            {
                var newDist = Math.Abs(solutionsList[i].m_vStart[0] - guessParameter);
                if (newDist < closestDist)
                {
                    solution = solutionsList[i];
                    closestDist = newDist;
                }
            }
        }

        /// <inheritdoc/>
        public override void ReverseParameterization(IwExtent1d crOldInterval, ref IwExtent1d rNewInterval)
        {
            using IwAObject.EditScoper scoper1 = new IwAObject.EditScoper(this);

            // need to flip curve about X axis when reversing direction
            m_vPosition.SetCanonical(m_vPosition.Origin, m_vPosition.XAxis, -m_vPosition.YAxis);

            // adjust the existing interval of this
            m_vAnalInterval = m_vAnalInterval.GetInvertedInterval();

            // The parameter t becomes 360 - t, which pairs with the flipped Y axis so that the
            // same points are traced backwards. For example [30, 120] becomes [240, 330].
            rNewInterval = new IwExtent1d(360.0 - crOldInterval.Max, 360.0 - crOldInterval.Min, false);
        }

        /// <inheritdoc/>
        public override bool EditEndPoint(IwVector3d newEndPoint, bool editStartPoint, double? optWeight, double tol = 1E-10)
        {
            using var solutions = ObjectPool.CheckoutList<IwSolution>(4, out List<IwSolution> solutionsList);
            var fullParameterization = new IwExtent1d(0, 360, false);
            // The search runs over the whole 0 to 360 turn, not just the current trim.
            GlobalPointSolve(fullParameterization, IwSolverOperationType.Minimize, newEndPoint, tol, null, IwVector3d.Zero, IwSolutionRequestedType.Single, solutionsList);

            if (solutionsList.Count == 0)
                return false;

            using var scoper = new IwAObject.EditScoper(this);
            if (editStartPoint)
            {
                // The start takes the smallest parameter found. The old end and the period are
                // kept.
                var newParam = solutionsList.Select(s => s.m_vStart[0]).Min();
                m_vAnalInterval = new IwPeriodicExtent1d(newParam, NaturalInterval.Max, m_vAnalInterval.Period);
            }
            else
            {
                // The end takes the largest parameter found. The old start and the period are
                // kept.
                var newParam = solutionsList.Select(s => s.m_vStart[0]).Max();
                m_vAnalInterval = new IwPeriodicExtent1d(NaturalInterval.Min, newParam, m_vAnalInterval.Period);
            }

            return true;

        }

        /// <inheritdoc/>
        public override void EditParameterization(IwExtent1d crNewParameterization)
        {
            // An identical interval is a no-op and is not wrapped in an edit.
            if (IwMath.AreSame(m_vAnalInterval.Min, crNewParameterization.Min) &&
                IwMath.AreSame(m_vAnalInterval.Max, crNewParameterization.Max))
            {
                return;
            }

            // Reparameterizing may only shift the interval, never stretch it. A length change
            // asserts and changes nothing.
            if (!DoubleCompare.Equal(crNewParameterization.Length, NaturalInterval.Length, Tol.Epsilon))
            {
                IwAssert.Fails();
                return;
            }

            double diff = Math.Abs(NaturalInterval.Min - crNewParameterization.Min);
            // The start may only move by whole turns. [0, 90] to [360, 450] is accepted; [10, 100]
            // is rejected.
            if (!DoubleCompare.Equal(diff, Math.Round(diff / 360.0) * 360.0, Tol.Epsilon))
            {
                IwAssert.Fails();
                return;
            }

            m_vAnalInterval = new IwPeriodicExtent1d(crNewParameterization.Min, crNewParameterization.Max, 360.0);
        }

        /// <inheritdoc/>
        public override double? ParamInInterval(double deg, double tol3d)
        {
            // deg is brought into the trim using the 360 period. The result is accepted only if
            // its point lies within tol3d of the point at deg.
            var param = IwPeriodicExtent1d.ClampValue(NaturalInterval, deg, 360.0);
            var onSurfacePoint = EvaluatePoint(param);
            var testPoint = EvaluatePoint(deg);
            if (DoubleCompare.Greater(onSurfacePoint.DistanceBetween(testPoint), tol3d, Tol.Epsilon))
            {
                return null;
            }
            else
            {
                return param;
            }
        }

        /// <summary>
        /// Gets the parameter of the ellipse with the given position, radii and tangent.
        /// </summary>
        /// <param name="position"></param>
        /// <param name="xRadius"></param>
        /// <param name="yRadius"></param>
        /// <param name="tangent"></param>
        /// <returns></returns>
        public static double GetParameterByTangent(IwAxis2Placement position, double xRadius, double yRadius, IwVector3d tangent)
        {
            // For P(t) = O + a cos t X + b sin t Y with unit orthogonal axes, the tangent is -a
            // sin t X + b cos t Y. So these two values are sin t and cos t scaled by the same
            // factor, and the tangent's length cancels.
            var numerator = -tangent.Dot(position.XAxis) / xRadius;
            var denominator = tangent.Dot(position.YAxis) / yRadius;
            var parameter = Math.Atan2(numerator, denominator);
            //clamp the value to 0 - 2PI
            if (parameter < 0)
                parameter += 2 * Math.PI;
            // The result is in [0, 360). A tangent along +Y gives 0 degrees, and a reversed
            // tangent gives the angle plus 180.
            return IwMath.RadiansToDegrees(parameter);
        }

        /// <summary>
        /// Returns canonical location, X radius, and Y radius
        /// </summary>
        /// <param name="rOrigin"></param>
        /// <param name="rdRadius1"></param>
        /// <param name="rdRadius2"></param>
        public void GetCanonical(ref IwAxis2Placement rOrigin, out double rdRadius1, out double rdRadius2)
        {
            rOrigin = m_vPosition;
            rdRadius1 = m_dRadiusAtXAxis;
            rdRadius2 = m_dRadiusAtYAxis;
        }
        #endregion

        #region properties
        /// <inheritdoc/>
        public override int Degree => 2;

        /// <summary>
        /// Returns start angle in degrees. The returned value can be out of the range [0-360].
        /// </summary>
        public double StartAngleInDegrees => NaturalInterval.Min;

        /// <summary>
        /// Returns end angle in degrees. The returned value can be out of the range [0-360].
        /// </summary>
        public double EndAngleInDegrees => NaturalInterval.Max;
        #endregion

        #region virtual functions

        ///<inheritdoc/>
        public override IwExtent1d GetUnboundInterval()
        {
            return new IwExtent1d(StartAngleInDegrees, StartAngleInDegrees + 360.0, false);
        }

        /// <inheritdoc/>
        public override IwBSplineCurve GetNURBS(bool bAnalytic)
        {
            IwBSplineCurve? spline = null;
            // A zero-length arc, within 1e-5 degrees, becomes a degenerate spline at the start
            // point.
            if (DoubleCompare.Equal(StartAngleInDegrees, EndAngleInDegrees, 1e-5))
            {
                IwBSplineCurve.CreateDegenerateCurve(Dimension, StartPoint, out spline);
            }
            else
            {
                double start_angle = StartAngleInDegrees;
                double end_angle = EndAngleInDegrees;

                // In CreateEllipseSegment angles must be positive.
                // NaturalInterval can have negative values therefore move everything to positive.
                if (DoubleCompare.Negative(StartAngleInDegrees, Tol.Epsilon))
                {
                    // Both angles move together, so the span is kept. [-90, 45] becomes [270,
                    // 405].
                    start_angle += 360;
                    end_angle += 360;
                }

                spline = IwBSplineCurve.CreateEllipseSegment(Dimension, Position, XRadius, YRadius, start_angle, end_angle, IwNurbCircleParam.Quadric);
            }

            // The spline is reparameterized back so its parameters equal this ellipse's degrees,
            // negative ones included.
            spline.EditParameterization(NaturalInterval);
            return spline;
        }

        /// <summary>
        /// X axis radius.
        /// </summary>
        public double XRadius
        {
            get
            {
                return m_dRadiusAtXAxis;
            }
            set
            {
                using IwAObject.EditScoper scoper1 = new IwAObject.EditScoper(this);
                m_dRadiusAtXAxis = value;
            }
        }

        /// <summary>
        /// Y axis radius.
        /// </summary>
        public double YRadius
        {
            get
            {
                return m_dRadiusAtYAxis;
            }
            set
            {
                using IwAObject.EditScoper scoper1 = new IwAObject.EditScoper(this);
                m_dRadiusAtYAxis = value;
            }
        }

        /// <summary>
        /// Tells whether ellipse is full circle.
        /// </summary>
        /// <param name="tol">Radii difference considered to be negligible.</param>
        public bool IsCircle(double? tol = null)
        {
            // The default tolerance grows with size. Radii near 1000 give Tol.Epsilon * 1001.
            var actualTol = tol ?? Tol.Epsilon * (1.0 + Math.Max(XRadius, YRadius));

            return DoubleCompare.Equal(XRadius, YRadius, actualTol);
        }

        /// <summary>
        /// Return a very course approximation of this as an ellipse
        /// </summary>
        public override IwEllipse IsApproxEllipticalArc(int numberOfSamples, double tol)
        {
            // The result is always an unchanged copy; numberOfSamples and tol are not used.
            return new IwEllipse(this);
        }
        #endregion

        protected virtual bool IsSameGeometry(IwEllipse otherEllipse, double tol3d)
        {
            // Dimension and origin must match, and the normals may point either way.
            if (Dimension != otherEllipse.Dimension
                || !VectorCompare.Equal(Position.Origin, otherEllipse.Position.Origin, tol3d)
                || !VectorCompare.IsBiparallel(Position.ZAxis, otherEllipse.Position.ZAxis, Tol.MinEpsilon))
            {
                return false;
            }

            // A circle matches only a circle of the same radius. An ellipse matches equal radii,
            // either in the same order or swapped.
            if (DoubleCompare.Equal(XRadius, YRadius, tol3d))
                return DoubleCompare.Equal(otherEllipse.XRadius, otherEllipse.YRadius, tol3d) && DoubleCompare.Equal(otherEllipse.XRadius, YRadius, tol3d);
            else
                return (DoubleCompare.Equal(otherEllipse.XRadius, XRadius, tol3d) && DoubleCompare.Equal(otherEllipse.YRadius, YRadius, tol3d)) ||
                (DoubleCompare.Equal(otherEllipse.XRadius, YRadius, tol3d) && DoubleCompare.Equal(otherEllipse.YRadius, XRadius, tol3d));
        }

        private IwPeriodicExtent1d? RemapEllipseIntervalToThisCS(IwEllipse otherEllipse, in IwExtent1d otherInterval, double tol3d)
        {
            // The other trim is wrapped with a 360 period so its ends can be mirrored or shifted
            // below.
            var oldInterval = new IwPeriodicExtent1d(otherInterval.Min, otherInterval.Max, 360.0);

            double newMin = 0.0, newMax = 0.0;

            if (DoubleCompare.Equal(XRadius, otherEllipse.XRadius, tol3d) &&
                DoubleCompare.Equal(YRadius, otherEllipse.YRadius, tol3d))
            {
                // X and Y radiuses are the same as this ellipses.
                if (VectorCompare.IsParallel(Position.XAxis, otherEllipse.Position.XAxis, Tol.MinEpsilon))
                {
                    // X axises are parallel
                    if (VectorCompare.IsParallel(Position.YAxis, otherEllipse.Position.YAxis, Tol.MinEpsilon))
                    {
                        // Same radii and same axes, so the parameters agree and the interval is
                        // taken unchanged.
                        newMin = oldInterval.Min;
                        newMax = oldInterval.Max;
                    }
                    else
                    {
                        // The other Y axis is flipped, so angle s on the other ellipse is angle
                        // 360 - s here, and the ends swap: [30, 120] becomes [240, 330].
                        newMin = 360.0 - oldInterval.Max;
                        newMax = 360.0 - oldInterval.Min;
                    }
                }
                else if (VectorCompare.IsAntiparallel(Position.XAxis, otherEllipse.Position.XAxis, Tol.MinEpsilon))
                {
                    // X axises are antiparallel
                    if (VectorCompare.IsParallel(Position.YAxis, otherEllipse.Position.YAxis, Tol.MinEpsilon))
                    {
                        // The X axis is flipped and Y kept, so angle s maps to 180 - s, and the
                        // ends swap: [0, 90] becomes [90, 180].
                        newMin = 180.0 - oldInterval.Max;
                        newMax = 180.0 - oldInterval.Min;
                    }
                    else
                    {
                        // Both axes are flipped, which is a half turn, so angle s maps to s + 180
                        // and the ends keep their order.
                        newMin = 180.0 + oldInterval.Min;
                        newMax = 180.0 + oldInterval.Max;
                    }
                }
                else
                {
                    // Only axis-aligned placements are remapped; a rotation that is not a multiple
                    // of 90 degrees gives null.
                    return null;
                }
            }
            else if (DoubleCompare.Equal(XRadius, otherEllipse.YRadius, tol3d) &&
                     DoubleCompare.Equal(YRadius, otherEllipse.XRadius, tol3d))
            {
                // The circle radiuses are theoppsite as at this circle.
                if (VectorCompare.IsParallel(Position.XAxis, otherEllipse.Position.YAxis, Tol.MinEpsilon))
                {
                    // X axis is parallel to Y axis
                    if (VectorCompare.IsParallel(Position.YAxis, otherEllipse.Position.XAxis, Tol.MinEpsilon))
                    {
                        // The radii are swapped and X lies along the other Y, Y along the other X,
                        // so angle s maps to 90 - s and the ends swap.
                        newMin = 90.0 - oldInterval.Max;
                        newMax = 90.0 - oldInterval.Min;
                    }
                    else
                    {
                        // X lies along the other Y and Y against the other X, so angle s maps to s
                        // + 270 (that is, s - 90).
                        newMin = 270.0 + oldInterval.Min;
                        newMax = 270.0 + oldInterval.Max;
                    }
                }
                else if (VectorCompare.IsAntiparallel(Position.XAxis, otherEllipse.Position.YAxis, Tol.MinEpsilon))
                {
                    //X axis is antiparallel to Y axis
                    if (VectorCompare.IsParallel(Position.YAxis, otherEllipse.Position.XAxis, Tol.MinEpsilon))
                    {
                        // X lies against the other Y and Y along the other X, so angle s maps to s
                        // + 90.
                        newMin = 90.0 + oldInterval.Min;
                        newMax = 90.0 + oldInterval.Max;
                    }
                    else
                    {
                        // Both are opposed, so angle s maps to 270 - s and the ends swap.
                        newMin = 270.0 - oldInterval.Max;
                        newMax = 270.0 - oldInterval.Min;
                    }
                }
                else
                {
                    // Only axis-aligned placements are remapped; a rotation that is not a multiple
                    // of 90 degrees gives null.
                    return null;
                }
            }

            return new IwPeriodicExtent1d(newMin, newMax, 360.0);
        }

        /// <summary>
        /// Get a new interval representing trim on <paramref name="otherEllipse"/> recomputed to represent the same trim on this ellipse.
        /// </summary>
        /// <param name="otherEllipse"></param>
        /// <param name="otherInterval"></param>
        /// <param name="tol3d"></param>
        protected IwPeriodicExtent1d? RemapIntervalToThisCS(IwEllipse otherEllipse, in IwExtent1d otherInterval, double tol3d)
        {
            // Equal-radius circles go to the circle remap. Any other pair goes through the
            // axis-based ellipse remap.
            if (IsCircle() && otherEllipse.IsCircle())
            {
                // Circles have different parameterization unless they have the same radius
                if (DoubleCompare.Equal(XRadius, otherEllipse.XRadius, tol3d))
                {
                    return RemapCircleIntervalToThisCS(otherEllipse, otherInterval);
                }
            }

            return RemapEllipseIntervalToThisCS(otherEllipse, otherInterval, tol3d);
        }

        /// <summary>
        /// Get a new interval representing trim on <paramref name="otherEllipse"/> recomputed to represent the same trim on this ellipse.
        /// </summary>
        /// <param name="interval">The interval corresponding to this ellipses.</param>
        /// <param name="otherEllipse">The other ellipse joined with this.</param>
        /// <param name="otherInterval">The trim interval of the other ellipse represented on the other ellipse.</param>
        /// <param name="tol3d">The tolerance.</param>
        /// <returns></returns>
        protected IwPeriodicExtent1d? CalculateJoiningInterval(in IwExtent1d interval, IwEllipse otherEllipse, in IwExtent1d otherInterval, double tol3d)
        {
            var remaped = RemapIntervalToThisCS(otherEllipse, otherInterval, tol3d);
            if (!remaped.HasValue)
            {
                return null;
            }

            var firstIntervalInternal = new IwPeriodicExtent1d(interval.Min, interval.Max, 360.0);

            // In some cases, angle computation ends up with numerical errors.
            // The 3d tolerance is converted to an angular tolerance in degrees.
            double actualTol = IwMath.RadiansToDegrees(tol3d / Math.Max(XRadius, YRadius));

            return firstIntervalInternal.Union(remaped.Value, actualTol);
        }

        /// <summary>
        /// Get the new ellipse with correct parameters.
        /// </summary>
        /// <param name="newStartPt"></param>
        protected virtual bool CalculateNewParamsForJoining(in IwExtent1d interval, IwEllipse otherEllipse, in IwExtent1d otherInterval,
            out IwPeriodicExtent1d newPeriodicInterval, IwVector3d? newStartPt, out IwVector3d newXAxis, out IwVector3d newYAxis, out double newXRadius, out double newYRadius, double tol3d)
        {
            // Every out value is given a default first, so the early false returns leave them
            // defined.
            newPeriodicInterval = default(IwPeriodicExtent1d);
            newXAxis = default(IwVector3d);
            newYAxis = default(IwVector3d);
            newXRadius = 0.0;
            newYRadius = 0.0;

            // The geometry must match before any interval is remapped.
            if (!IsSameGeometry(otherEllipse, tol3d))
                return false;

            var nullablePeriodicInterval = CalculateJoiningInterval(interval, otherEllipse, otherInterval, tol3d);
            if (!nullablePeriodicInterval.HasValue)
                return false;

            newPeriodicInterval = nullablePeriodicInterval.Value;

            // The circle path is taken only when both are circles within tol3d.
            if (IsCircle(tol3d) && otherEllipse.IsCircle(tol3d))
                return CalculateNewParamsForCircleJoining(ref newPeriodicInterval, ref newXAxis, ref newYAxis, ref newXRadius, ref newYRadius, newStartPt);
            else
                return CalculateNewParamsForEllipseJoining(newPeriodicInterval, ref newXAxis, ref newYAxis, ref newXRadius, ref newYRadius, newStartPt);
        }


        /// <summary>
        /// Create ellipse which is a joinnig of this and <paramref name="other"/> ellipses.
        /// </summary>
        /// <param name="interval">The interval of the other ellipse represented on this ellipse.</param>
        /// <param name="other">The other ellipse.</param>
        /// <param name="otherInterval">The interval of the other ellipse represented on the other ellipse.</param>
        /// <param name="newStartPt"></param>
        /// <param name="tol3d"></param>
        public virtual IwEllipse? JoinWith(in IwExtent1d interval, IwEllipse other, in IwExtent1d otherInterval, IwVector3d? newStartPt, double tol3d)
        {
            bool success = CalculateNewParamsForJoining(interval, other, otherInterval,
                    out var newPeriodicInterval, newStartPt, out var newXAxis, out var newYAxis, out double newXRadius, out double newYRadius, tol3d);

            if (!success)
                return null;

            // The joined ellipse keeps this ellipse's origin and dimension.
            return new IwEllipse(Position.Origin, newXAxis, newYAxis, newPeriodicInterval.Min, newPeriodicInterval.Max, newXRadius, newYRadius, Dimension);
        }

        private double GetArcLength(double angle, double desiredAccuracy = Tol.Epsilon)
        {
            // The arc length is odd in the angle, so a negative angle gives the negated length of
            // its mirror.
            if (angle < 0.0)
                return -GetArcLength(-angle, desiredAccuracy);

            // elliptic integral of the second kind
            double major = Math.Max(XRadius, YRadius);
            double minor = Math.Min(XRadius, YRadius);
            bool swapped = XRadius < YRadius;
            // The elliptic modulus is taken from the major and minor radii, so it is always in [0,
            // 1). Radii 2 and 1 give sqrt(1 - 1/4), about 0.866.
            double k = Math.Sqrt(1 - minor * minor / (major * major));

            // The angle is non-negative here, so x is the offset into the current quadrant, in [0,
            // 90).
            double x = angle % 90.0;
            double xOffset = 0.0;

            // Amount of quadrants around whole circle
            double q = Math.Truncate(angle / 90.0);

            // Because of symmetry around axes we have to eventually offset the angle to make result correct and 
            // stay in ]0.0 - 90.0] range
            if ((q % 2.0 == 1.0 && !swapped) || (q % 2.0 == 0.0 && swapped))
            {
                // In these quadrants the integral runs from the other axis, so the sub-arc is
                // measured as [90 - x, 90] instead of [0, x]. Which quadrants need this depends on
                // whether the major radius lies on X or on Y.
                xOffset = Math.Sign(angle) * (90.0 - Math.Abs(x));
                x = Math.Sign(angle) * 90;
            }
            // If x is smaller then xOffset swap it.
            if (x < xOffset)
            {
                var tmp = xOffset;
                xOffset = x;
                x = tmp;
            }

            double a = 0.0;
            // A sub-arc of zero width adds nothing and skips the integral calls.
            if (DoubleCompare.Positive(x - xOffset, Tol.Epsilon))
            {
                a = major * (IwMath.IncompleteEllipticIntegral2(x - 90.0, k, desiredAccuracy) - IwMath.IncompleteEllipticIntegral2(xOffset - 90.0, k, desiredAccuracy));
            }

            double length;
            if (q != 0)
            {
                // Each complete quadrant adds a quarter perimeter, major * E(90, k). The angle 200
                // gives two quarters plus the 20 degree remainder.
                length = q * major * IwMath.IncompleteEllipticIntegral2(90.0, k, desiredAccuracy) + a;
            }
            else
            {
                length = a;
            }

            return length;
        }

        /// <summary>
        /// Compute length analytically but won't work closed ellipses.
        /// </summary>
        /// <param name="interval"></param>
        /// <param name="desiredAccuracy"></param>
        /// <returns>
        /// Double.NaN if not able analytically compute the length or the computed value length.
        /// </returns>
        protected double ComputeLengthAnalytically(IwExtent1d interval, double desiredAccuracy = Tol.Epsilon)
        {
            // Both ends are measured from angle 0, so the difference handles negative bounds and
            // bounds beyond 360 alike.
            return GetArcLength(interval.Max, desiredAccuracy) - GetArcLength(interval.Min, desiredAccuracy);
        }

        ///<inheritdoc/>
        public override void Length(IwExtent1d interval, double desiredAccuracy, out double length)
        {
            length = ComputeLengthAnalytically(interval, desiredAccuracy);
            // A NaN result falls back to the general length computation of the base curve.
            if (Double.IsNaN(length))
                base.Length(interval, desiredAccuracy, out length);
        }

        ///<inheritdoc/>
        public override double ApproximateLength(IwExtent1d interval, int numberOfSamplePoints)
        {
            double length = ComputeLengthAnalytically(interval);
            if (Double.IsNaN(length))
            {
                return base.ApproximateLength(interval, numberOfSamplePoints);
            }
            else
            {
                return length;
            }
        }
        #region Serialization
        /// <inheritdoc />
        public override void WriteFields(IwObjectsWriter writer, in SerializationOpts opts)
        {
            base.WriteFields(writer, opts);
            // This order, base fields then X radius, Y radius and interval, must match ReadFields.
            writer.Write(m_dRadiusAtXAxis);
            writer.Write(m_dRadiusAtYAxis);
            SerializationUtilities.Write(writer, m_vAnalInterval);
        }

        /// <inheritdoc />
        public override void ReadFields(IwObjectsReader reader, in SerializationOpts opts)
        {
            base.ReadFields(reader, opts);
            m_dRadiusAtXAxis = reader.ReadDouble();
            m_dRadiusAtYAxis = reader.ReadDouble();
            m_vAnalInterval = SerializationUtilities.ReadPeriodicExtent1d(reader);
        }

        /// <summary>
        /// Writes the ellipse as a circle to the writer.
        /// </summary>
        public void WriteAsCircle(IwObjectsWriter writer, in SerializationOpts opts)
        {
            base.WriteFields(writer, opts);
            // The circle form stores one radius, and ReadAsCircle copies it to both.
            writer.Write(m_dRadiusAtXAxis);
            SerializationUtilities.Write(writer, m_vAnalInterval);
        }

        /// <summary>
        /// Reads the ellipse as a circle from the reader.
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="opts"></param>
        public void ReadAsCircle(IwObjectsReader reader, in SerializationOpts opts)
        {
            base.ReadFields(reader, opts);
            m_dRadiusAtXAxis = reader.ReadDouble();
            // A circle has equal radii, so Y takes the X value.
            m_dRadiusAtYAxis = m_dRadiusAtXAxis;
            m_vAnalInterval = SerializationUtilities.ReadPeriodicExtent1d(reader);
        }

        /// <inheritdoc />
        public override SerializationType ObjectType() => SerializationType.eEllipse;

        /// <inheritdoc />
        protected IwEllipse()
        {
        }

        /// <summary>
        /// Read constructor... calls Init.
        /// </summary>
        public static new IwObject? Read(IwObjectsReader reader, in SerializationOpts opts)
        {
            // The parameterless constructor leaves the fields to be filled by Init from the
            // reader.
            return new IwEllipse().Init(reader, opts);
        }

        #endregion

        #region Object Pooling

        /// <summary>
        /// PooledCreate an ellipse checked out of the ObjectPool.
        /// Ellipse must be disposed when using pooled objects.
        /// </summary>
        public static ManagedObjectPool.Checkout PooledCreate(in IwVector3d center, in IwVector3d xdir, in IwVector3d ydir,
            double startAngle, double endAngle, double xradius, double yradius, byte dimension, out IwEllipse ellipse)
        {
            var pooledObject = ObjectPool.CheckoutObject<IwEllipse>();
            // An empty pool slot gets a new ellipse. Otherwise the pooled one is reinitialized in
            // place.
            if (pooledObject.Object == null)
            {
                pooledObject.Object = ellipse = new IwEllipse(center, xdir, ydir, startAngle, endAngle, xradius, yradius, dimension);
            }
            else
            {
                ellipse = pooledObject.Get<IwEllipse>();
                ellipse.PooledInit(center, xdir, ydir, startAngle, endAngle, xradius, yradius, dimension);
            }

            return pooledObject;
        }

        /// <inheritdoc/>
        public override ManagedObjectPool.Checkout PooledCopy(out IwCurve copy)
        {
            // An empty pool slot gets a new copy. Otherwise the pooled ellipse is overwritten from
            // this one.
            var pooledObject = ObjectPool.CheckoutObject<IwEllipse>();
            if (pooledObject.Object == null)
            {
                pooledObject.Object = copy = new IwEllipse(this);
            }
            else
            {
                var copyEllipse = pooledObject.Get<IwEllipse>();
                copyEllipse.PooledInit(this);
                copy = copyEllipse;
            }

            return pooledObject;
        }

        /// <inheritdoc/>
        public override ManagedObjectPool.Checkout PooledGetNURBS(bool bAnalytic, out IwBSplineCurve spline)
        {
            ManagedObjectPool.Checkout temp;
            // Same steps as GetNURBS, but the spline comes from the pool and is released with the
            // returned checkout.
            if (DoubleCompare.Equal(StartAngleInDegrees, EndAngleInDegrees, 1e-5))
            {
                temp = IwBSplineCurve.PooledCreateDegenerateCurve(Dimension, StartPoint, out spline);
            }
            else
            {
                double start_angle = StartAngleInDegrees;
                double end_angle = EndAngleInDegrees;

                // In CreateEllipseSegment angles must be positive.
                // NaturalInterval can have negative values therefore move everything to positive.
                if (DoubleCompare.Negative(StartAngleInDegrees, Tol.Epsilon))
                {
                    start_angle += 360;
                    end_angle += 360;
                }

                temp = IwBSplineCurve.PooledCreateEllipseSegment(Dimension, Position, XRadius, YRadius, start_angle, end_angle, IwNurbCircleParam.Quadric, out spline);
            }

            // The spline is reparameterized back so its parameters equal this ellipse's degrees,
            // negative ones included.
            spline.EditParameterization(NaturalInterval);
            return temp;
        }

        /// <summary>
        /// Initialize the object, whether it is newly constructed or being reused from the pool.
        /// </summary>
        protected void PooledInit(in IwVector3d center, in IwVector3d xdir, in IwVector3d ydir,
            double startAngle, double endAngle, double xradius, double yradius, byte dimension)
        {
            IwAxis2Placement placement = new IwAxis2Placement(center, xdir, ydir);
            PooledInit(placement, startAngle, endAngle, xradius, yradius, dimension);
        }

        /// <summary>
        /// Initialize the object, whether it is newly constructed or being reused from the pool.
        /// </summary>
        protected void PooledInit(in IwAxis2Placement position,
            double startAngle, double endAngle, double xradius, double yradius, byte dimension)
        {
            m_dRadiusAtXAxis = xradius;
            m_dRadiusAtYAxis = yradius;
            // The interval period is always 360, as in the constructor.
            var intrvl = new IwPeriodicExtent1d(startAngle, endAngle, 360.0);
            PooledInit(position, intrvl, dimension);
        }
        #endregion
    }
}
