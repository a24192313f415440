/*
 * Models a straight line as a base point, a unit direction and a scale factor over a parameter
 * interval, whose two ends act as the segment's end points. Most geometric queries evaluate only
 * those two end points, because a line's length, box, tessellation and planarity follow exactly
 * from them. EditParameterization, ReverseParameterization and Trim change the interval, or move
 * the point and flip the direction, while keeping the same geometry. Serialization writes and
 * reads the fields in one fixed order. The pool methods reuse checked-out instances through
 * PooledInit instead of constructing new ones.
 */
using Teltazo.SolidsSharp.Core;
using Obtevia;
using static Obtevia.ManagedObjectPool;
using System;
using System.Collections.Generic;

namespace Teltazo.SolidsSharp.Curve
{
    /// <summary>
    /// Represents infinite line geometry.
    /// </summary>
    [Serializable]
    public partial class IwLine : IwAnalyticCurve
    {
        #region Data

        /// <summary>
        /// Base point of the line; EditParameterization keeps it at the point that parameter 0 maps
        /// to.
        /// </summary>
        private IwVector3d m_vLinePoint;
        /// <summary>
        /// Direction of the line. The main constructor stores it unitized, and its original length
        /// goes into m_dScale.
        /// </summary>
        private IwVector3d m_vLineVector;
        /// <summary>
        /// Distance factor per unit of parameter, used with the direction's length in
        /// FindEndParameterByLength. For example, a scale of 2 with a unit vector means 10 units of
        /// length span 5 units of parameter.
        /// </summary>
        private double m_dScale;

        #endregion

        #region Constructors

        /// <summary>
        /// Create a line.
        /// </summary>
        /// <param name="crLinePoint">Any point on the line.</param>
        /// <param name="crLineVector">A direction vector for the line.</param>
        /// <param name="lDimension">The dimension of the curve. For 2D curves, always use the value 2.</param>
        public IwLine(in IwVector3d crLinePoint, in IwVector3d crLineVector, byte lDimension = 3) : base(lDimension)
        {

            // Starts with the same large symmetric range that GetUnboundInterval reports.
            m_vAnalInterval = new IwPeriodicExtent1d(-1.234567E+06, 1.234567E+06);

            var vLineVector = crLineVector;
            double dScale = vLineVector.Length();

            // A near-zero direction has no usable direction, so its length must exceed 1e-10
            // before it is divided out by Unitize.
            IwAssert.IsTrue(dScale > 1e-10);
            vLineVector.Unitize();

            m_dScale = dScale;
            m_vLinePoint = crLinePoint;
            m_vLineVector = vLineVector;
        }

        /// <summary>
        /// Create a line.
        /// </summary>
        /// <param name="crLinePoint">Any point on the line.</param>
        /// <param name="crLineVector">A unit length direction vector for the line.</param>
        /// <param name="crInterval">Natural interval for the curve</param>
        /// <param name="dScale">Scale of the line vector, relative to natural interval</param>
        public IwLine(IwVector3d crLinePoint, IwVector3d crLineVector, IwExtent1d crInterval, double dScale, byte lDimension) : base(lDimension)
        {
            // Unlike the main constructor, this stores the vector and scale as given, so the
            // caller must pass a unit vector and a matching scale.
            m_vAnalInterval = new IwPeriodicExtent1d(crInterval.Min, crInterval.Max);
            m_dScale = dScale;
            m_vLinePoint = crLinePoint;
            m_vLineVector = crLineVector;
        }

        /// <summary>
        /// Copies every line field plus the interval, so the copy evaluates identically to the
        /// source.
        /// </summary>
        public IwLine(IwLine crSourceCurve) : base(crSourceCurve)
        {
            m_vLinePoint = crSourceCurve.m_vLinePoint;
            m_vLineVector = crSourceCurve.m_vLineVector;
            m_vAnalInterval = crSourceCurve.m_vAnalInterval;
            m_dScale = crSourceCurve.m_dScale;
        }

        #endregion

        #region Operations

        /// <summary>
        /// The sample count is ignored, because the straight distance between the interval's end
        /// points is already the exact length.
        /// </summary>
        public override double ApproximateLength(IwExtent1d crInterval, int lNumberOfSamplePoints)
        {
            IwVector3d vBegPoint = new IwVector3d(), vEndPoint = new IwVector3d();
            EvaluatePoint(crInterval.Min, out vBegPoint);
            EvaluatePoint(crInterval.Max, out vEndPoint);
            return vBegPoint.DistanceBetween(vEndPoint);
        }

        /// <summary>
        /// Only the z components are zeroed, and the vector is not re-unitized.
        /// FindEndParameterByLength divides by the vector's length, so it still accounts for the
        /// shortened direction.
        /// </summary>
        public override void ConvertTo2D()
        {
            if (Dimension == 2)
            {
                return;
            }
            Dimension = 2;
            m_vLinePoint.z = 0;
            m_vLineVector.z = 0;
        }

        /// <summary>
        /// Only the dimension flag changes; the coordinates stay as they are.
        /// </summary>
        public override void ConvertTo3D()
        {
            if (Dimension == 3)
            {
                return;
            }
            Dimension = 3;
        }

        protected override IwObject CloneImpl(CloneUtils.CloneOpts? opts = null) => new IwLine(this);

        /// <summary>
        /// Builds a fresh line with the default large interval, keeping the current point and
        /// direction. The direction's length becomes the new scale.
        /// </summary>
        public override IwCurve UnboundCopy() => CreateCanonical(LinePoint, LineVector, Dimension);


        public override void CreatePlaneProjection(IwProjectionType projectionType,
            IwVector3d projectionPlanePoint, IwVector3d projectionPlaneNormal, IwVector3d projDirOrCenterOfProj,
             out IwCurve projectedCurve)
        {
            projectedCurve = null;
            // A zero normal defines no plane, so projectedCurve stays null.
            if (IwMath.IsZero(projectionPlaneNormal.Length()))
                return;

            if (projectionType == IwProjectionType.Perspective)
            {
                // Perspective projection does not keep a line as a line with the same
                // parameterization, so the work is handed to the B-spline form.
                IwBSplineCurve curve = GetNURBS(bAnalytic: true);
                curve.CreatePlaneProjection(projectionType,
                    projectionPlanePoint, projectionPlaneNormal, projDirOrCenterOfProj,
                    out projectedCurve);
            }
            else
            {
                // A projection direction lying in the plane cannot reach the plane along that
                // direction.
                if (IwMath.IsZero(projectionPlaneNormal.Dot(projDirOrCenterOfProj)))
                {
                    IwAssert.Fails("Projection direction is perpendicular to plane normal");
                    return;
                }
                IwVector3d linePoint = m_vLinePoint, lineVector = m_vLineVector;
                // The point is projected onto the actual plane, but the direction is projected
                // with no plane point, because it is a free vector. The result keeps this line's
                // interval and scale.
                IwVector3d projectedPoint = linePoint.ParallelProjectionToPlane(
                 projectionPlaneNormal, projDirOrCenterOfProj, projectionPlanePoint);

                IwVector3d projectedVector = lineVector.ParallelProjectionToPlane(
                 projectionPlaneNormal, projDirOrCenterOfProj, null);

                projectedCurve = new IwLine(projectedPoint, projectedVector, NaturalInterval, Scale, 3);
            }
        }

        public override bool IsOnPlane(IwVector3d planePoint, IwVector3d planeNormal,
            double tolerance)
        {
            // For an unbounded line, only the direction and one point are tested: the line must be
            // parallel to the plane within a cosine bound of 1e-05, and the base point must lie
            // close to it.
            if (!IsBounded)
            {
                // Double check if the line is parallel to the plane.
                double kParallelAngleCosineBound = 1e-05;
                if (!m_vLineVector.IsPerpendicularTo(planeNormal, kParallelAngleCosineBound))
                    return false;
                return IwGeometryUtilities.PlanePointDistance(planePoint, planeNormal, m_vLinePoint) < tolerance;
            }
            // For a bounded segment, distance to a plane varies linearly along it, so if both end
            // points are within tolerance, every point between them is too.
            IwVector3d vStart;
            EvaluatePoint(NaturalInterval.Min, out vStart);
            if (IwGeometryUtilities.PlanePointDistance(planePoint, planeNormal, vStart) > tolerance)
                return false;

            IwVector3d vEnd;
            EvaluatePoint(NaturalInterval.Max, out vEnd);
            if (IwGeometryUtilities.PlanePointDistance(planePoint, planeNormal, vEnd) > tolerance)
                return false;
            return true;
        }
        #endregion

        #region Static Methods

        /// <summary>
        /// Create an unbounded canonical line.
        /// </summary>
        /// <param name="crLinePoint">A point on the line.</param>
        /// <param name="crLineVector">The direction vector for the line.</param>
        /// <param name="dimension">The dimension of the curve. For 2D curves, always use the value 2.</param>
        /// <returns>Returns <see cref="IwLine"/> object.</returns>
        public static IwLine CreateCanonical(in IwVector3d crLinePoint, in IwVector3d crLineVector, byte dimension)
            => new IwLine(crLinePoint, crLineVector, dimension);

        #endregion

        #region Base-Class Impls

        #region IwCurve

        /// <summary>
        /// A segment's box is exactly the box of its two end points, so tightBBox makes no
        /// difference.
        /// </summary>
        public override IwExtent3d? CalculateBoundingBox(in IwExtent1d interval,
            bool tightBBox = false)
        {
            EvaluatePoint(interval.Min, out IwVector3d start);
            EvaluatePoint(interval.Max, out IwVector3d end);
            return new IwExtent3d(start, end);
        }

        public override IwPseudoBox? CalculatePseudoBox(in IwExtent1d interval,
            bool tightBBox, in IwBasis basis)
        {
            var builder = new IwPseudoBoxBuilder(basis);
            EvaluatePoint(interval.Min, out IwVector3d start);
            builder.AddPoint(start);
            EvaluatePoint(interval.Max, out IwVector3d end);
            builder.AddPoint(end);
            return builder.ToPseudoBox();
        }


        /// <summary>
        /// The two entries stand for the two end knots, where the curve stops. The interior is
        /// reported with the continuity type MathContinuity1And2.
        /// </summary>
        public override void CalculateContinuities(out IwContinuityType reMinContinuityInCurve, List<IwContinuityType> rContinuitiesAtKnots)
        {
            rContinuitiesAtKnots.SetSize(2);

            rContinuitiesAtKnots[0] = IwContinuityType.Discontinuous;
            rContinuitiesAtKnots[1] = IwContinuityType.Discontinuous;
            reMinContinuityInCurve = IwContinuityType.MathContinuity1And2;
        }

        /// <summary>
        /// Copy the attributes of the current instance to <paramref name="result"/>.
        /// </summary>
        /// <param name="result">Target IwLine object</param>
        public void CopyTo(IwLine result)
        {
            // The base copies the shared curve state, and the line fields are copied after it.
            base.CopyTo(result);
            result.m_vLinePoint = m_vLinePoint;
            result.m_vLineVector = m_vLineVector;
            result.m_dScale = m_dScale;
        }

        /// <summary>
        /// Creates the specified curve segment, or an equivalent curve as specified
        /// by a geometry tolerance given in the tolerance arguments.
        /// </summary>
        /// <param name="crInterval">Specified curve interval.</param>
        /// <param name="rpNewAnalyticCurve">The resultant analytic curve.</param>
        /// <param name="tryForAll">Not used for lines.</param>
        /// <param name="tolerance">Not used for lines.</param>
        public override void CreateAnalyticCurve(IwExtent1d crInterval, out IwCurve rpNewAnalyticCurve, bool tryForAll = false, double? tolerance = null)
        {
            // Trimming a line only replaces its interval, so copying and then trimming yields the
            // requested segment exactly. Because of this, tryForAll and tolerance are not needed.
            Copy(out rpNewAnalyticCurve); // vLine is unchanged by a 'copy-then-trim'.
            var trimInterval = crInterval;
            rpNewAnalyticCurve.Trim(ref trimInterval);
        }

        /// <summary>
        /// Two knots at the interval ends, each with multiplicity 2, give the 4 knots that
        /// NumberNaturalKnots reports for degree 1.
        /// </summary>
        public override void GetKnots(List<double> rKnots, List<int> pKnotMultiplicities)
        {
            rKnots.Clear();
            rKnots.Add(m_vAnalInterval.Min);
            rKnots.Add(m_vAnalInterval.Max);

            if (pKnotMultiplicities != null)
            {
                pKnotMultiplicities.Clear();
                pKnotMultiplicities.Add(2);
                pKnotMultiplicities.Add(2);
            }
        }

        public override void GetKnots(List<double> rKnots)
        {
            rKnots.Clear();
            rKnots.Add(m_vAnalInterval.Min);
            rKnots.Add(m_vAnalInterval.Max);
        }

        /// <summary>
        /// Always true, because a line lies in infinitely many planes. One such plane goes through
        /// LinePoint, with a normal taken from the unit vectors made perpendicular to the
        /// direction. The tolerance is not needed.
        /// </summary>
        public override bool IsPlanar(double d3DTolerance, out IwVector3d planePoint, out IwVector3d planeNormal)
        {
            planePoint = LinePoint;
            IwVector3d adjoint, dependent;
            IwVector3d lineVector = LineVector;
            lineVector.MakeUnitOrthoVectors(
                null,
                out adjoint,
                out planeNormal, // SS doc say this should be Vx and "LineVector" should be Vy, but we need a normal 
                out dependent);
            return true;
        }

        public override void GetEnds(out IwVector3d rStartPoint, out IwVector3d rEndPoint)
        {
            EvaluatePoint(m_vAnalInterval.Min, out rStartPoint);
            EvaluatePoint(m_vAnalInterval.Max, out rEndPoint);
        }

        #endregion

        #region IwAnalyticCurve

        /// <summary>
        /// Directional point on the line.
        /// </summary>
        public IwVector3d LinePoint => m_vLinePoint;

        /// <summary>
        /// Directional vector for the line.
        /// </summary>
        public IwVector3d LineVector => m_vLineVector;

        /// <summary>
        /// Factor relating parameter to distance; see m_dScale.
        /// </summary>
        public double Scale => m_dScale;

        public override int Degree => 1;

        public override int NumberNaturalKnots => 4;

        public override IwExtent1d GetUnboundInterval()
            => new IwExtent1d(-1.234567E+06, 1.234567E+06, false);

        /// <summary>
        /// The segment is built from the end points and then reparameterized to NaturalInterval, so
        /// spline and line parameters match. bAnalytic is not used.
        /// </summary>
        public override IwBSplineCurve GetNURBS(bool bAnalytic)
        {
            GetEnds(out var start, out var end);
            IwBSplineCurve nurbs = IwBSplineCurve.CreateLineSegment(m_lDim, start, end);
            var interval = NaturalInterval;
            nurbs.EditParameterization(interval);
            return nurbs;
        }

        /// <summary>
        /// Remaps the interval linearly while keeping the geometry. For example, changing old
        /// [0,10] to new [2,4] gives newOldStart = -2/2*10+0 = -10, which is the old parameter
        /// where the new parameter 0 lands. The point there becomes the base point, and the scale
        /// grows by 10/2 = 5.
        /// </summary>
        public override void EditParameterization(IwExtent1d crNewParameterization)
        {
            // The edit scoper brackets the change to the interval and geometry fields.
            using (var oEditScoper = new IwAObject.EditScoper(this))
            {
                var newRange = crNewParameterization.Length;
                var newStart = crNewParameterization.Min;

                var oldLengthSpan = m_vAnalInterval.GetLength();
                var oldStart = m_vAnalInterval.Min;
                var newOldStart = -1 * newStart / newRange * oldLengthSpan + oldStart;

                IwVector3d start;
                EvaluatePoint(newOldStart, out start);

                // The scale must be updated after the evaluation at newOldStart, which still uses
                // the old scale and interval.
                m_dScale *= oldLengthSpan / newRange;

                m_vLinePoint = start;
                m_vAnalInterval = new IwPeriodicExtent1d(crNewParameterization.Min, crNewParameterization.Max);
            }
        }

        public override bool IsClosed(IwExtent1d crInterval, double dTolerance)
            => false;

        /// <summary>
        /// Degeneracy is judged from the parameter interval alone: an interval shorter than 1e-10
        /// is degenerate.
        /// </summary>
        public override bool IsDegenerate(double d3DTolerance)
        {
            Math.Max(d3DTolerance, 1e-10);
            if (m_vAnalInterval.GetLength() < 1e-10)
            {
                return true;
            }
            return false;
        }

        public override bool IsRational => false;

        public override void IntersectWithEllipse(IwExtent1d interval, IwEllipse ellipse,
            IwExtent1d ellipseInterval, double distTol,
            out bool needsMoreIntersections,
            List<IwSolution> solutions)
        {
            // The ellipse computes the intersections as the first curve, so SwapCurveIntersections
            // is applied to the solutions afterwards.
            ellipse.IntersectWithLine(ellipseInterval, this, interval, distTol, out needsMoreIntersections, solutions);
            OblaVio.MathUtilities.Misc.SwapCurveIntersections(solutions);
        }

        public override IwCurve CreateExtendedCurve(double dParameter, IwContinuityType eExtensionContinuity,
            bool bPreciseExtension)
        {
            // Only the interval changes; the point, direction and scale are reused, because a line
            // extends exactly whatever continuity or precision is requested.
            var newInterval = NaturalInterval.GetWithAddedValue(dParameter);
            return new IwLine(LinePoint, LineVector, newInterval, Scale, Dimension);
        }

        public override void Length(IwExtent1d crInterval, double dDesiredAccuracy, out double rdLength)
        {
            rdLength = 0d;
            // Intervals shorter than 1e-10 count as zero length. Any other interval gets the exact
            // end-to-end distance, so the requested accuracy plays no part.
            if (crInterval.Length < 1e-10)
            {
                rdLength = 0;
                return;
            }
            rdLength = ApproximateLength(crInterval, 2);
        }

        public override void ReverseParameterization(IwExtent1d crOldInterval, ref IwExtent1d rNewInterval)
        {
            // The interval itself is kept. The base point moves to the point at Min+Max and the
            // direction is negated, which mirrors the parameterization about the interval's
            // midpoint. For example, over [2,5] the new parameter 2 should land where the old
            // parameter 5 did.
            rNewInterval = crOldInterval;
            var intervalSum = m_vAnalInterval.Max + m_vAnalInterval.Min;
            EvaluatePoint(intervalSum, out IwVector3d newLinePoint);
            m_vLinePoint = newLinePoint;
            m_vLineVector = -m_vLineVector;
        }

        /// <summary>
        /// Only lMinimumNumberOfSegments matters, because a line has no chord or angle error. With
        /// n segments, n+1 entries are produced: Min, the interior values at fractions i/n of the
        /// interval, and Max. When n is 1 or less, only Min and Max are produced.
        /// </summary>
        public override void Tessellate(IwExtent1d crInterval, double dChordHeightTolerance, double dAngleToleranceDeg, int lMinimumNumberOfSegments,
            List<double> pParameters, List<IwVector3d> pPoints)
        {
            if (pParameters != null)
            {
                pParameters.Clear();
                pParameters.Add(crInterval.Min);
                for (int i = 1; i < lMinimumNumberOfSegments; i++)
                {
                    var v = crInterval.Evaluate((i * 1.0d) / lMinimumNumberOfSegments);
                    pParameters.Add(v);
                }
                pParameters.Add(crInterval.Max);
            }
            if (pPoints != null)
            {
                pPoints.Clear();
                // The points are evaluated at the same parameters as those listed above, so the
                // two lists line up entry for entry.
                EvaluatePoint(crInterval.Min, out IwVector3d current);
                pPoints.Add(current);
                for (int i = 1; i < lMinimumNumberOfSegments; i++)
                {
                    var v = crInterval.Evaluate((i * 1.0d) / lMinimumNumberOfSegments);
                    EvaluatePoint(v, out current);
                    pPoints.Add(current);
                }
                EvaluatePoint(crInterval.Max, out current);
                pPoints.Add(current);
            }
        }

        /// <summary>
        /// Trimming only replaces the interval; the point, direction and scale are untouched, so
        /// parameters keep their positions.
        /// </summary>
        public override void Trim(ref IwExtent1d crTrimInterval)
        {
            using (var oEditScoper = new IwAObject.EditScoper(this))
            {
                m_vAnalInterval = new IwPeriodicExtent1d(crTrimInterval.Min, crTrimInterval.Max);
            }
        }

        public override string ToString()
            => $"Point={m_vLinePoint} Vector={m_vLineVector} Interval={NaturalInterval}";

        /// <summary>
        /// Inverts the distance-per-parameter factor m_dScale times the direction's length. For
        /// example, with a scale of 2, a unit vector, a start of 1 and an arc length of 10, the end
        /// parameter is 1 + 10/2 = 6.
        /// </summary>
        public override void FindEndParameterByLength(double startParam, double arcLength, out double endParam)
            => endParam = startParam + arcLength / (m_dScale * m_vLineVector.Length());
        #endregion

        #region IwObject Members

        /// <summary>
        /// The write order must match ReadFields: base fields, point, vector, scale, interval. The
        /// vectors are written with Dimension components.
        /// </summary>
        public override void WriteFields(IwObjectsWriter writer, in SerializationOpts opts)
        {
            base.WriteFields(writer, opts: opts);
            writer.Write(m_vLinePoint, Dimension);
            writer.Write(m_vLineVector, Dimension);
            writer.Write(m_dScale);
            writer.Write(NaturalInterval);
        }

        public override void ReadFields(IwObjectsReader reader, in SerializationOpts opts)
        {
            // The base fields are read first because the vector reads that follow depend on the
            // Dimension they restore.
            base.ReadFields(reader, opts: opts);
            m_vLinePoint = reader.ReadVector3d(Dimension);
            m_vLineVector = reader.ReadVector3d(Dimension);
            m_dScale = reader.ReadDouble();
            var v = reader.ReadExtent1d();
            m_vAnalInterval = new IwPeriodicExtent1d(v.Min, v.Max);
        }

        public override SerializationType ObjectType() => SerializationType.eLine;

        #endregion

        /// <summary>
        /// Empty instance used only by Read, which fills it through Init from the reader.
        /// </summary>
        private IwLine() { }

        public static IwObject Read(IwObjectsReader reader, in SerializationOpts opts)
            => new IwLine().Init(reader, opts: opts);

        /// <summary>
        /// If the pool has no instance to reuse, a new line is built and attached to the checkout.
        /// Otherwise the pooled line is reinitialized in place. The returned checkout is what the
        /// caller holds onto for the pooled object.
        /// </summary>
        public static Checkout PooledCreate(IwVector3d linePoint, IwVector3d lineVector, IwExtent1d interval, double scale, byte dimension, out IwLine line)
        {
            var checkout = ObjectPool.CheckoutObject<IwLine>();
            if (checkout.Object == null)
            {
                checkout.Object = line = new IwLine(linePoint, lineVector, interval, scale, dimension);
            }
            else
            {
                line = checkout.Get<IwLine>();
                line.PooledInit(linePoint, lineVector, interval, scale, dimension);
            }
            return checkout;
        }

        /// <summary>
        /// Mirrors the main constructor: the scale is the vector's length and the vector is
        /// unitized, over the same large default interval. It has no length assert, however.
        /// </summary>
        public static Checkout PooledCreate(IwVector3d crLinePoint, IwVector3d crLineVector, byte lDimension, out IwLine line)
        {

            var tempInterval = new IwExtent1d(-1.234567E+06, 1.234567E+06, false);
            double scale = crLineVector.Length();
            crLineVector.Unitize();
            return PooledCreate(crLinePoint, crLineVector, tempInterval, scale, lDimension, out line);
        }

        /// <summary>
        /// Pooled counterpart of the copy constructor: a pooled line is refilled from this one's
        /// point, direction, interval, scale and dimension.
        /// </summary>
        public override Checkout PooledCopy(out IwCurve copy)
        {
            var checkout = ObjectPool.CheckoutObject<IwLine>();
            if (checkout.Object == null)
            {
                checkout.Object = copy = new IwLine(this);
            }
            else
            {
                var copyLine = checkout.Get<IwLine>();
                copyLine.PooledInit(this);
                copy = copyLine;
            }
            return checkout;
        }

        /// <summary>
        /// Pooled counterpart of GetNURBS, with the spline reparameterized to this line's interval.
        /// </summary>
        public override Checkout PooledGetNURBS(bool bAnalytic, out IwBSplineCurve spline)
        {
            GetEnds(out var start, out var end);
            var checkout = IwBSplineCurve.PooledCreateLineSegment(m_lDim, start, end, out spline);
            spline.EditParameterization(NaturalInterval);
            return checkout;
        }

        /// <summary>
        /// Sets the line fields first, then hands the interval and dimension to the base
        /// reinitialization.
        /// </summary>
        protected void PooledInit(IwVector3d linePoint, IwVector3d lineVector, IwExtent1d interval, double scale, byte dimension)
        {
            m_vLinePoint = linePoint;
            m_vLineVector = lineVector;
            m_dScale = scale;
            var periodic = new IwPeriodicExtent1d(interval.Min, interval.Max);
            PooledInit(periodic, dimension);
        }

        protected void PooledInit(IwLine line)
            => PooledInit(line.LinePoint, line.LineVector, line.NaturalInterval, line.Scale, line.Dimension);
    }

    #endregion
}
