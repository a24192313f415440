using System.Collections.Generic;
using System;
using Teltazo.SolidsSharp.Core;
using Obtevia;
using OblaVio.Geometry;
using OblaVio.MathUtilities;

namespace Teltazo.SolidsSharp.Curve
{
    public partial class IwHyperbola : IwPlanarCurve
    {
        double m_dSemiAxis, m_dSemiImageAxis;
        /// <param name="center">(I) Center of hyperbola.</param>
        /// <param name="xAxis">(I) X axis for the canonical form.</param>
        /// <param name="yAxis">(I) Y axis for the canonical form.</param>
        /// <param name="startAngle">(I) Start angle on the hyperbola.</param>
        /// <param name="endAngle">(I) End angle on the hyperbola.</param>
        /// <param name="semiAxis">(I) Semi axis on the hyperbola.</param>
        /// <param name="semiImageAxis">(I) Semi image axis on the hyperbola.</param>
        /// <param name="dimension">(I) Desired dimensionality of the hyperbola (2,3).</param>
        public IwHyperbola(in IwVector3d center, in IwVector3d xAxis, in IwVector3d yAxis, double startAngle, double endAngle
            , double semiAxis, double semiImageAxis, byte dimension)
            : base(dimension, center, xAxis, yAxis)
        {
            // Both axes must be positive by more than 1e-10. A zero or negative value would make
            // the length and intersection formulas divide by zero or take the root of a negative.
            if (DoubleCompare.LessOrEqual(semiAxis, 0.0, 1e-10) || DoubleCompare.LessOrEqual(semiImageAxis, 0.0, 1e-10))
            {
                throw new IwException("Invalid values in IwHyperbola ctor");
            }
            // The parameter range is stored as a periodic extent, like other analytic curves, even
            // though a hyperbola is not closed.
            m_vAnalInterval = new IwPeriodicExtent1d(startAngle, endAngle);

            m_dSemiAxis = semiAxis;
            m_dSemiImageAxis = semiImageAxis;
        }

        private IwHyperbola(IwHyperbola crSource)
            : base(crSource)
        {
            m_dSemiAxis = crSource.m_dSemiAxis;
            m_dSemiImageAxis = crSource.m_dSemiImageAxis;
        }

        /// <returns>Returns the semi axis of the hyperbola.</returns>
        public double GetSemiAxis()
        {
            return m_dSemiAxis;
        }

        /// <returns>Returns the semi imaginary axis of the hyperbola.</returns>
        public double GetSemiImageAxis()
        {
            return m_dSemiImageAxis;
        }

        protected override IwObject CloneImpl(CloneUtils.CloneOpts? opts = null)
        {
            return new IwHyperbola(this);
        }

        public override IwCurve UnboundCopy()
        {
            return CreateCanonical(Position, m_dSemiAxis, m_dSemiImageAxis);
        }

        public override IwExtent1d GetUnboundInterval()
        {
            // The unbound range is symmetric and finite. Its limit is ln(1.234567e6), about 14.03,
            // so cosh of it stays near 6e5 semi-axes. That keeps the points far away but finite.
            var d = Math.Log(1.234567e+06);
            return new IwExtent1d(-d, d);
        }

        public static IwHyperbola CreateCanonical(IwAxis2Placement crOrigin, double dSemiAxis, double dSemiImageAxis)
        {
            var origin = crOrigin.Origin;
            var xAxis = crOrigin.XAxis;
            var yAxis = crOrigin.YAxis;
            // A canonical copy always spans [-1,1] and is always 3D, whatever the source's range
            // and dimension were.
            return new IwHyperbola(origin, xAxis, yAxis, -1.0, 1.0, dSemiAxis, dSemiImageAxis, (byte)3);
        }

        public void GetCanonical(ref IwAxis2Placement rOrigin, out double rdSemiAxis, out double rdSemiImageAxis)
        {
            rOrigin = m_vPosition;
            rdSemiAxis = m_dSemiAxis;
            rdSemiImageAxis = m_dSemiImageAxis;
        }

        /// <summary>
        /// Reverse the parameterization of this curve.
        ///
        /// Input:  crOldInterval   => The old parameterization interval
        ///
        /// Output: rNewInterval    => The new parameterization interval
        /// </summary>
        public override void ReverseParameterization(IwExtent1d crOldInterval,
            ref IwExtent1d rNewInterval)
        {
            // [a,b] becomes [-b,-a]. For example, [0.5,2] turns into [-2,-0.5].
            rNewInterval = new IwExtent1d(-crOldInterval.Max, -crOldInterval.Min);
            m_vAnalInterval = m_vAnalInterval.GetInvertedInterval();

            // Flipping the Y axis mirrors the branch. Together with the negated parameter, this
            // traces the same points in the opposite direction.
            var rNegatedYAxis = -m_vPosition.YAxis;
            m_vPosition.SetCanonical(m_vPosition.Origin, m_vPosition.XAxis, rNegatedYAxis);
        }

        /// <summary>
        /// Computes the intersections of this curve with an infinite line.
        /// </summary>
        /// <param name="interval"> (I) Curve interval to consider for intersection computation </param>
        /// <param name="line"> (I) Infinite line to intersect with </param>
        /// <param name="lineInterval"> (I) Line interval to consider for intersection computation </param>
        /// <param name="distTol"> (I) Distance tolerance </param>
        /// <param name="needsMoreIntersections"> (O) Set to true whether at most 2 intersections
        /// were not enough and the curve is an IwCompositeCurve so more intersecitons could be added </param>
        /// <param name="solutions"> (I/O) Previously computed solutions and newly added solutions </param>
        public override void IntersectWithLine(IwExtent1d interval, IwLine line, IwExtent1d lineInterval,
                                                 double distTol,
                                                 out bool needsMoreIntersections,
                                                 List<IwSolution> solutions) 
        {
            needsMoreIntersections = false;

            // A line meets one branch of a hyperbola at most twice, so two slots are enough.
            Span<IwVector3d> points = stackalloc IwVector3d[2];
            IwGeometryUtilities.LineHyperbolaIntersect(line.LinePoint, line.LineVector, Position.Origin,
                                                        Position.XAxis, Position.YAxis, m_dSemiAxis,
                                                        m_dSemiImageAxis, distTol, out int numIntersections, points);

            var thisInterval = new IwPeriodicExtent1d(interval.Min, interval.Max);
            var lineIntervalPointCloud = new IwPeriodicExtent1d(lineInterval.Min, lineInterval.Max);

            // If the hits were merged into existing solutions, or the caller must gather more, the
            // plain conversion below is skipped so no solution is added twice.
            if (SolutionUtils.TryUniteIntersections(points.Slice(0, numIntersections),
                this, thisInterval, interval, line, lineIntervalPointCloud,
                lineInterval, distTol, solutions,
                out needsMoreIntersections) || needsMoreIntersections)
            {
                return;
            }

            SolutionUtils.ConvertCurveIntersectionsToSolutions(points.Slice(0, numIntersections),
                this, thisInterval, interval, line, lineIntervalPointCloud,
                lineInterval, distTol, solutions);
        }

        /// <summary>
        /// Computes the intersections of the hyperbola with an ellipse.
        /// </summary>
        /// <param name="interval"> (I) Curve interval to consider for intersection computation </param>
        /// <param name="ellipse"> (I) Ellipse to intersect with </param>
        /// <param name="ellipseInterval"> (I) Ellipse interval to consider for intersection computation </param>
        /// <param name="distTol"> (I) Distance tolerance </param>
        /// <param name="needsMoreIntersections"> (O) Set to true whether at most 4 intersections
        /// were not enough and the curve is an IwCompositeCurve so more intersecitons could be added </param>
        /// <param name="solutions"> (I/O) Previously computed solutions and newly added solutions </param>
        public override void IntersectWithEllipse(IwExtent1d interval, IwEllipse ellipse,
                                                     IwExtent1d ellipseInterval, double distTol,
                                                     out bool needsMoreIntersections,
                                                     List<IwSolution> solutions)
        {
            needsMoreIntersections = false;

            // A conic pair can meet in at most four points.
            Span<IwVector3d> points = stackalloc IwVector3d[4];
            IwGeometryUtilities.EllipseHyperbolaIntersect(
                Position.Origin, Position.XAxis, Position.YAxis,
                m_dSemiAxis, m_dSemiImageAxis,
                ellipse.Position.Origin, ellipse.Position.XAxis, ellipse.Position.YAxis,
                ellipse.XRadius, ellipse.YRadius, distTol, out int numIntersections, points);

            var thisInterval = new IwPeriodicExtent1d(interval.Min, interval.Max);

            // The ellipse's parameter wraps at 360, while the hyperbola's interval uses the
            // default period.
            var ellipseIntervalPointCloud = new IwPeriodicExtent1d(
                ellipseInterval.Min, ellipseInterval.Max, 360);

            if (SolutionUtils.TryUniteIntersections(points.Slice(0, numIntersections),
                this, thisInterval, interval, ellipse, ellipseIntervalPointCloud,
                ellipseInterval, distTol, solutions,
                out needsMoreIntersections) || needsMoreIntersections)
            {
                return;
            }

            SolutionUtils.ConvertCurveIntersectionsToSolutions(points.Slice(0, numIntersections),
                this, thisInterval, interval, ellipse, ellipseIntervalPointCloud, ellipseInterval,
                distTol, solutions);
        }

        /// <summary>
        /// Finds the closest 3D point on the curve to a given test point.
        /// </summary>
        /// <param name="interval"> (I) Trim interval to search for drop point </param>
        /// <param name="solverOperation"> (I) Specifies the solution basis to optimize the solution </param>
        /// <param name="testPoint"> (I) The test point </param>
        /// <param name="optInteriorPointingVector"> (I) An input vector pointing into the interior of the solution region </param>
        /// <param name="distTol"> (I) The distance tolerance </param>
        /// <param name="optTargetDist"> (I) Specifies a target distance </param>
        /// <param name="solutionRequested"> (I) Specifies desired IwSolution options </param>
        /// <param name="solutions"> (I/O) A vector of ordinate solutions </param>
        protected override bool DropPointFast(IwExtent1d interval,
                                            IwSolverOperationType solverOperation,
                                            IwVector3d testPoint,
                                            IwVector3d? optInteriorPointingVector,
                                            double distTol,
                                            double? optTargetDist,
                                            IwSolutionRequestedType solutionRequested,
                                            List<IwSolution> solutions)
        {
            solutions.Clear();

            // Only a nearest-point search is supported here. Any other operation reports false so
            // the caller can fall back to another solver.
            if (solverOperation != IwSolverOperationType.Minimize && solverOperation != IwSolverOperationType.None)
            {
                return false;
            }

            // The projection comes back null when testPoint is not within distTol of the curve,
            // and then no solution is produced.
            double? dParam = GetParam(testPoint, distTol);

            if (!dParam.HasValue)
            {
                return false;
            }

            IwSolution vNewSolution = default;

            vNewSolution.m_eSolutionType = IwSolutionType.SingleValue;
            vNewSolution.m_lNumObjects = 1;
            vNewSolution.m_apObjects[0] = this;
            vNewSolution.m_apNodes[0] = default;

            vNewSolution.m_lNumVariables = 1;
            // The distance is recorded from the test point to the curve point at the found
            // parameter.
            vNewSolution.m_vStart.m_dSolutionValue = testPoint.DistanceBetween(EvaluatePoint(dParam.Value));
            vNewSolution.m_vStart[0] = dParam.Value;

            solutions.Add(vNewSolution);

            return true;
        }

        protected double ComputeLengthAnalytically(IwExtent1d interval, double desiredAccuracy = 1e-10)
        {
            var a = m_dSemiAxis;
            var b = m_dSemiImageAxis;
            // The sqrt of a²+b² is the focal distance. For a=3 and b=4 it gives 5, and the
            // elliptic modulus a/5 is 0.6.
            var radical = Math.Sqrt(a*a + b*b);
            var eccentricity = a / radical;
            
            // sinh(t)·c/b maps the hyperbolic parameter to the tangent of the elliptic-integral
            // amplitude, where c is the focal distance. The integrals below take that amplitude in
            // degrees.
            var s1 = radical / b * Math.Sinh(interval.Min);
            var s2 = radical / b * Math.Sinh(interval.Max);

            var theta1 = Math.Atan(s1);

            var theta2 = Math.Atan(s2);

            var theta1InDegrees =  IwMath.RadiansToDegrees(theta1);

            var theta2InDegrees = IwMath.RadiansToDegrees(theta2);
            
            // The arc length is F(t2) − F(t1), where F is the closed-form antiderivative built
            // from the E and F elliptic integrals. The result may be NaN, which callers treat as
            // falling back to numeric integration.
            return radical * (Math.Sqrt(1.0 - eccentricity * eccentricity * Math.Pow(Math.Sin(theta2), 2.0)) * s2 -
                              IwMath.IncompleteEllipticIntegral2(theta2InDegrees, eccentricity, desiredAccuracy) + (1.0 - eccentricity * eccentricity) *
                              IwMath.IncompleteEllipticIntegral1(theta2InDegrees, eccentricity, desiredAccuracy) -
                             (Math.Sqrt(1.0 - eccentricity * eccentricity * Math.Pow(Math.Sin(theta1), 2.0)) * s1  -
                              IwMath.IncompleteEllipticIntegral2(theta1InDegrees, eccentricity, desiredAccuracy) + (1.0 - eccentricity * eccentricity) *
                              IwMath.IncompleteEllipticIntegral1(theta1InDegrees, eccentricity, desiredAccuracy)));

        }

        /// <summary>
        /// Computes the length of the curve using either analytic or numeric methods.
        /// </summary>
        /// <param name="interval"> (I) The domain or interval on this curve </param>
        /// <param name="desiredAccuracy"> (I) Desired accuracy of the length computation </param>
        /// <param name="length"> (O) The length of the curve </param>
        public override void Length(IwExtent1d interval, double desiredAccuracy, out double length)
        {
            length = ComputeLengthAnalytically(interval, desiredAccuracy);
            // A NaN result means the analytic formula failed, so the base class's numeric length
            // is used instead.
            if (double.IsNaN(length))
            {
                base.Length(interval, desiredAccuracy, out length);
            }
        }

        /// <summary>
        /// Computes the length of the curve using either analytic or numeric methods.
        /// 
        /// Unlike the Length() method which does not specify the numeric method to use, 
        /// this method directly uses the curve points approximation method to get the length of the natural curve.
        /// </summary>
        /// <param name="interval"> (I) The domain or interval on this curve </param>
        /// <param name="numberOfSamplePoints"> (I) Number of sample points to use for approximation </param>
        /// <returns> The approximated length of the curve </returns>
        public override double ApproximateLength(IwExtent1d interval, int numberOfSamplePoints)
        {
            // The analytic length is tried first, so numberOfSamplePoints only matters when it
            // yields NaN.
            var length = ComputeLengthAnalytically(interval);
            if (!double.IsNaN(length))
            {
                return length;
            }
            return base.ApproximateLength(interval, numberOfSamplePoints);
        }

        public override void WriteFields(IwObjectsWriter writer, in SerializationOpts opts)
        {
            base.WriteFields(writer, opts);
            writer.Write(m_dSemiAxis);
            writer.Write(m_dSemiImageAxis);
            // Only the natural interval is stored, and ReadFields rebuilds the analytic interval
            // from it. The two methods must write and read the fields in the same order.
            var naturalInterval = NaturalInterval;
            writer.Write(naturalInterval);
        }
        public override void ReadFields(IwObjectsReader reader, in SerializationOpts opts)
        {
            base.ReadFields(reader, opts);
            m_dSemiAxis = reader.ReadDouble();
            m_dSemiImageAxis = reader.ReadDouble();
            var naturalInterval = reader.ReadExtent1d();
            m_vAnalInterval = new IwPeriodicExtent1d(naturalInterval.Min, naturalInterval.Max);
        }
        public override SerializationType ObjectType()
        {
            return SerializationType.eHyperbola;
        }
        /// <summary>
        /// This parameterless constructor is used only by Read, which fills every field from the
        /// stream.
        /// </summary>
        private IwHyperbola()
        { }
        public static IwObject Read(IwObjectsReader reader, in SerializationOpts opts)
        {
            return new IwHyperbola().Init(reader, opts);
        }

        public static ManagedObjectPool.Checkout PooledCreate(in IwVector3d center, in IwVector3d xdir, in IwVector3d ydir, double startAngle, double endAngle
            , double semiAxis, double semiImageAxis, byte dimension, out IwHyperbola hyperbola)
        {
            // The pool may hand back an empty slot. If so, a new object is built, and the
            // constructor checks the axes. Otherwise a recycled object is reinitialized.
            var chk = ObjectPool.CheckoutObject<IwHyperbola>();
            if (chk.Object == null)
            {
                chk.Object = hyperbola = new IwHyperbola(center, xdir, ydir, startAngle, endAngle, semiAxis, semiImageAxis, dimension);
            }
            else
            {
                hyperbola = chk.Get<IwHyperbola>();
                // PooledInit skips the constructor's check that both axes are positive, so pooled
                // callers must pass positive values.
                hyperbola.PooledInit(center, xdir, ydir, startAngle, endAngle, semiAxis, semiImageAxis, dimension);
            }
            return chk;
        }

        public override ManagedObjectPool.Checkout PooledCopy(out IwCurve copy)
        {
            var chk = ObjectPool.CheckoutObject<IwHyperbola>();
            if (chk.Object == null)
            {
                chk.Object = copy = new IwHyperbola(this);
            }
            else
            {
                var hyperbola = chk.Get<IwHyperbola>();
                hyperbola.PooledInit(this);
                copy = hyperbola;
            }
            return chk;
        }

        protected void PooledInit(in IwVector3d center, in IwVector3d xdir, in IwVector3d ydir, double startAngle, double endAngle
            , double semiAxis, double semiImageAxis, byte dimension)
        {
            // The axes are set before the base reinit so the object is never seen with a new
            // placement but stale axes.
            m_dSemiAxis = semiAxis;
            m_dSemiImageAxis = semiImageAxis;

            var pos = new IwAxis2Placement(center, xdir, ydir);
            var range = new IwPeriodicExtent1d(startAngle, endAngle);
            PooledInit(pos, range, dimension);            
        }
    }
}
