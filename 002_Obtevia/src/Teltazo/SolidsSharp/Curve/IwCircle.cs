/*
 * Models a circular arc as an IwEllipse whose X and Y radii are kept equal, with angles measured
 * in degrees. Bounding queries gather the arc's extreme candidate points along each direction and
 * feed them to a builder. NURBS output is a quadric circle segment re-parameterised to the arc's
 * natural interval, or a degenerate point curve when the start and end angles coincide.
 * Subdivision splits the angular interval evenly using the tightest of several tolerances, and
 * lengths are computed analytically where possible. The Pooled methods take an object from
 * ObjectPool, build it or reinitialise it in place, and return the Checkout that holds it.
 */
using System;
using System.Collections.Generic;

using static Obtevia.ManagedObjectPool;


using Teltazo.SolidsSharp.Core;
using DoubleCompare = OblaVio.MathUtilities.DoubleCompare;
using Obtevia;
using OblaVio.Geometry;

namespace Teltazo.SolidsSharp.Curve
{
    public partial class IwCircle : IwEllipse
    {
        /// <summary>
        /// The setter writes both radii inside one EditScoper, which keeps XRadius equal to
        /// YRadius. The getter depends on that and reads only XRadius.
        /// </summary>
        public double Radius { get { return this.XRadius; } set { using (var es = new EditScoper(this)) { this.XRadius = value; this.YRadius = value; } } }
        /// <summary>
        /// The single radius is passed to the ellipse base as both the X and the Y radius.
        /// </summary>
        public IwCircle(in IwVector3d center, in IwVector3d xAxis, in IwVector3d yAxis, double startAngle, double endAngle, double radius, byte dimension = 3)
            :base(in center, in xAxis, in yAxis, startAngle, endAngle, radius, radius, dimension)
        {
        }
        //
        // Copy Constructor
        //
        public IwCircle(IwCircle crSource) : base(crSource)
        {
        }

        /// <summary>
        /// For each world axis, the arc helper returns the points of the arc over interval that can
        /// be extreme along that axis. Every candidate is added, so the box covers the arc's
        /// extreme points in X, Y and Z.
        /// </summary>
        public override unsafe IwExtent3d? CalculateBoundingBox(in IwExtent1d interval, bool tightBBox = false)
        {
            Span<IwVector3d> worldAxes = stackalloc IwVector3d[3] { IwVector3d.UnitX, IwVector3d.UnitY, IwVector3d.UnitZ };
            // The buffer holds up to three candidates. Only the first nActualCandidates entries
            // are filled on each call.
            Span<IwVector3d> aExtremaCandidatePoints = stackalloc IwVector3d[3];
            IwExtent3dBuilder extentBuilder = default;

            foreach (var d in worldAxes)
            {
                IwGeometryUtilities.ExtremaCandidatePointsOfCircularArc(Position.Origin, Position.XAxis, Position.YAxis, Radius,
                     interval, d, out int nActualCandidates, aExtremaCandidatePoints);
          
                // Add tightly bounding intervals (could be 1 or 2)
                for (int i = 0; i < nActualCandidates; i++)
                {
                    extentBuilder.AddPoint(aExtremaCandidatePoints[i]);
                }
            }
            return extentBuilder.ToExtent();
        }
        /// <summary>
        /// This works the same way as CalculateBoundingBox, but the extreme points are searched
        /// along each direction of the given basis and collected into a box aligned with that
        /// basis.
        /// </summary>
        public override IwPseudoBox? CalculatePseudoBox(in IwExtent1d interval, bool tightBBox, in IwBasis basis)
        {
            IwPseudoBoxBuilder pseudo = new IwPseudoBoxBuilder(basis);


            // One buffer is reused for every direction. Entries left over from an earlier
            // direction are never read, because only nActualCandidates entries are consumed each
            // time.
            Span<IwVector3d> aExtremaCandidatePoints = stackalloc IwVector3d[3];
            foreach (var d in basis.Enumerate())
            {
                IwGeometryUtilities.ExtremaCandidatePointsOfCircularArc(Position.Origin, Position.XAxis, Position.YAxis, Radius,
                    interval, d, out int nActualCandidates, aExtremaCandidatePoints);
                for (int i = 0; i < nActualCandidates; i++)
                {
                    pseudo.AddPoint(aExtremaCandidatePoints[i]);
                }
            }

            return pseudo.ToPseudoBox();
        }
        protected override IwObject CloneImpl(CloneUtils.CloneOpts? opts = null)
        {
            return new IwCircle(this);
        }
        //
        // IwCurve only
        //

        //
        // 
        // Create a pure circle in the given plane.
        public override IwCurve UnboundCopy()
        {
            // Only the placement and radius are kept. The current start and end angles are
            // dropped, so the result is the full circle.
            IwAxis2Placement pos = this.Position;
            return CreateCanonical(in pos, Radius);
        }
        
        //
        // Create a store-able canonical arc.
        //
        public static IwCircle CreateCanonical(in IwAxis2Placement placement, double radius)
        {
            
            IwAxis2Placement position = placement;
            IwVector3d origin = position.Origin;
            IwVector3d xAxis = placement.XAxis;
            IwVector3d yAxis = placement.YAxis;
            // The result always spans 0 to 360 degrees and always has dimension 3, whatever the
            // dimension of the arc it came from.
            return new IwCircle(in origin, in xAxis, in yAxis, 0.0, 360.0, radius, (byte)3);
        }
        //
        // Get the canonical aspect of the arc
        //
        public void GetCanonical(out IwAxis2Placement placement, out double radius)
        {
            // Only the placement and radius are reported. The arc's angular limits are not part of
            // the canonical form.
            placement = m_vPosition;
            radius = XRadius;
        }

        //
        //
        //
        public override IwBSplineCurve GetNURBS(bool analytic)
        {
            // If the start and end angles coincide, then the arc is a point, so return a degenerate point-arc.
            if (DoubleCompare.Equal(StartAngleInDegrees, EndAngleInDegrees, 1e-05))
            {
                // Angles that are equal within 1e-05 degrees, such as 90 and 90.000001, give a
                // single-point spline at StartPoint.
                IwBSplineCurve.CreateDegenerateCurve(Dimension, StartPoint, out IwBSplineCurve crvDegenerate);
                return crvDegenerate;
            }

            IwBSplineCurve crvNextArc = IwBSplineCurve.CreateCircleSegment(Dimension, Position, Radius, StartAngleInDegrees,
                EndAngleInDegrees, IwNurbCircleParam.Quadric);
            // The spline is re-parameterised onto the arc's natural interval, so a parameter on
            // the spline refers to the same point as on the circle.
            crvNextArc.EditParameterization(NaturalInterval);
            return crvNextArc;
        }
        ///
        // SEE IwEllipse.IsApproxArchKeep code in sync
        //
        public override bool IsApproxArc(int lNumberOfSamplePoints, double dTol,
            ref IwAxis2Placement rReferenceFrame, out double rdRadius, out double rdStartAng,
            out double rdEndAng)
        {
            // Always returns true.
            rdRadius = Radius;
            // An exact circle needs no sampling, so lNumberOfSamplePoints and dTol are not used.
            // The caller's reference frame is overwritten with this arc's placement, radius and
            // angles.
            rReferenceFrame = Position;
            rdStartAng = StartAngleInDegrees;
            rdEndAng = EndAngleInDegrees;
            return true;
        }
        /////////////////////////////////////////////////////////////////////////////
        // SEE IwEllipse.SubdivideToToleranceskeep code in sync
        //
        // Note: if the angle tolerance == 0, sub-divide by minimum number of segments.
        //
        public override void SubdivideToTolerances(IwExtent1d sInterval, double dAngleToleranceDeg,
        double dChordHeightTolerance,
        double dMax3DDistance,
        int minimumNumberOfSegments,
        double dOffAxisTolerance,
        double dMinimumParametricRatio,
        List<IwExtent1d> segments,
        List<double> aOptMaxTurningAngles,
        List<double> aOptMaxChordHeights,
        List<double> aOptMaxLengths)
        {
            int nSegments = 1;
            // This is the number of degrees in one radian, used to turn radian angles into degree
            // angles.
            double dRadiansToDegrees = 57.29577951308232; // IwMath.RadiansToDegrees(1.0);

            segments.Clear();

            // start with one segment in "degrees angle space"
            double dAngularTolerance = sInterval.Length;

            // did we get an angle tolerance?
            if (dAngleToleranceDeg != 0.0) //userspecified
            {
                // A user-given angle replaces the default of one whole-interval segment. If the
                // angle is larger than the interval, the Ceiling below still produces a single
                // segment.
                dAngularTolerance = dAngleToleranceDeg;
            }

            double aAngTurning, aMaxChordHeight, aMaxChordLength, parRatio;

            // did we get a chord height tolerance?
            if (dChordHeightTolerance != 0.0)
            {
                // A chord height h over radius R subtends a full angle of 2·acos((R−h)/R). For R =
                // 10 and h = 0.1 that is 0.283 rad, about 16.22°. When h is negative or larger
                // than 2R, the acos argument leaves [−1, 1], the result is NaN, and the check
                // below ignores this tolerance.
                double axisangle = Math.Acos(((Radius - dChordHeightTolerance) / Radius)) * 2;
                //convert to degrees
                axisangle = dRadiansToDegrees * axisangle;

                if (!double.IsNaN(axisangle))
                {
                    dAngularTolerance = Math.Min(dAngularTolerance, axisangle);
                }
            }

            // check to see if we have to take 3d distance tolerance into account
            if (dMax3DDistance != 0.0)
            {
                // Arc length is R·θ, so a distance d limits the angle to d/R radians. For example,
                // d = 1 on R = 10 gives 0.1 rad, about 5.73°.
                double dMax3dInDegrees = dMax3DDistance / Radius;

                dMax3dInDegrees = dRadiansToDegrees * dMax3dInDegrees;
                dAngularTolerance = Math.Min(dAngularTolerance, dMax3dInDegrees);
            }

            // check to see if we have to take minimum num of segments into account
            if (minimumNumberOfSegments != 0)
            {
                // we favor angular tolerance for the minimum number of segments in operations
                double dAngularToleranceForOperations = sInterval.Length / (double)(minimumNumberOfSegments);

                // The interval length divided by the requested count caps the segment angle. For
                // example, 90° with 4 segments allows at most 22.5° per segment.
                dAngularTolerance = Math.Min(dAngularTolerance, dAngularToleranceForOperations);
            }

            if (dMinimumParametricRatio != 0.0)
            {
                double comparenumber = sInterval.Length * dMinimumParametricRatio;
                // This uses Max, not Min, so the ratio sets a floor that overrides every
                // tightening above. For example, a ratio of 0.25 over 90° forces at least 22.5°
                // per segment, which means at most 4 segments.
                dAngularTolerance = Math.Max(dAngularTolerance, comparenumber);
            }
            // Now we take all those into account and calculate the number of segments

            nSegments = (int)(Math.Ceiling(sInterval.Length / dAngularTolerance));

            // Calculate the length of a chord to represent the segment with the largest sagitta
            aMaxChordLength = dAngularTolerance * (Math.PI / 180.0) * Radius;

            // Calculate the maximum sagetta
            aMaxChordHeight = Radius * (1.0 - Math.Cos(dAngularTolerance * (Math.PI / 180.0)));

            // Calculate the total deflection angle (in degrees)
            aAngTurning = dAngularTolerance;

            // resize tbe return arrays
            ArrayListUtils.SetSize(segments, nSegments);
            if (aOptMaxLengths != null)
            {
                ArrayListUtils.SetSize(aOptMaxLengths, nSegments);
            }
            if (aOptMaxTurningAngles != null)
            {
                ArrayListUtils.SetSize(aOptMaxTurningAngles, nSegments);
            }
            if (aOptMaxChordHeights != null)
            {
                ArrayListUtils.SetSize(aOptMaxChordHeights, nSegments);
            }
            // Every segment has the same width. In the 90° example limited to 16.22°,
            // Ceiling(5.55) gives 6 segments of 15° each: [0,15], [15,30], up to [75,90].
            parRatio = sInterval.Length / nSegments;
            for (int i = 0; i < nSegments; i++)
            {
                segments[i] = new IwExtent1d(sInterval.Min + parRatio * i, sInterval.Min + parRatio * (i + 1), false);
                if (aOptMaxTurningAngles != null)
                {
                    // All segments receive the same turning angle, chord height and length,
                    // because these are derived once from dAngularTolerance and not from each
                    // segment's own width.
                    aOptMaxTurningAngles[i] = aAngTurning;
                }
                if (aOptMaxChordHeights != null)
                {
                    // The stored chord height is the computed sagitta.
                    aOptMaxChordHeights[i] = aMaxChordHeight;
                }
                if (aOptMaxLengths != null)
                {
                    aOptMaxLengths[i] = aMaxChordLength;
                }

            }
        }
        protected override bool IsSameGeometry(IwEllipse otherEllipse, double tol3d)
        {
            // An ellipse that is not an IwCircle never counts as the same geometry here, even if
            // its two radii are equal.
            if (!(otherEllipse is IwCircle))
                return false;
            return base.IsSameGeometry(otherEllipse, tol3d);
        }
        
        public override IwEllipse JoinWith(in IwExtent1d interval, IwEllipse other,
            in IwExtent1d otherInterval, IwVector3d? newStartPt, double tol3d)
        {
            // Returns null when the base class cannot compute joined parameters.
            if (!CalculateNewParamsForJoining(in interval, other, in otherInterval, out IwPeriodicExtent1d newInterval,
                newStartPt, out IwVector3d newXAxis,
                out IwVector3d newYAxis,
                out double newXRadius, out double newYRadius, tol3d))
                return null;

            IwAxis2Placement position = this.Position;
            IwVector3d origin = position.Origin;
            // The origin of this circle is kept. The axes and angular interval come from the join,
            // and only newXRadius is used because a circle has a single radius.
            return new IwCircle(in origin, in newXAxis, in newYAxis, newInterval.Min, newInterval.Max, newXRadius, this.Dimension);
        }

        public override void Length(IwExtent1d interval, double desiredAccuracy, out double length)
        {
            // When the analytic length is unavailable (null), the base class's numeric length is
            // used instead.
            double? circumference = ComputeLengthAnalytically(interval);
            if (circumference.HasValue)
            {
                length = circumference.Value;
                return;
            }

            base.Length(interval, desiredAccuracy, out length);
        }

        public override void FindEndParameterByLength(double startParam, double arcLength, out double endParam)
        {
            // The arc length divided by the radius gives the angle in radians, which is then
            // converted to degrees. For radius 2 and length π that is π/2 rad, or 90°, so a start
            // of 30 ends at 120.
            endParam = startParam + Core.IwMath.RadiansToDegrees(arcLength / Radius);
        }

        public override double ApproximateLength(IwExtent1d interval, int numberOfSamplePoints)
        {
            double? circumference = ComputeLengthAnalytically(interval);
            return circumference ?? base.ApproximateLength(interval, numberOfSamplePoints);
        }

        public override void IntersectWithLine(IwExtent1d interval, IwLine line, IwExtent1d lineInterval, double distTol,
            out bool needsMoreIntersections, List<IwSolution> solutions)
        {
            needsMoreIntersections = false;

            // A line meets a circle in at most two points. rlIntersections says how many of the
            // two slots are valid.
            Span<IwVector3d> rvIntersections = stackalloc IwVector3d[2];
            IwIntersectionsUtils.LineCircleIntersect(
                line.LinePoint, line.LineVector, 0.0,
                this.Position.Origin, this.Position.ZAxis, this.Radius,
                distTol, rvIntersections, out int rlIntersections);

            // The circle's interval is treated as periodic with a period of 360, so angles that
            // wrap past 360 still match. The line's interval has no period.
            var curvePeriodicInterval = new IwPeriodicExtent1d(interval.Min, interval.Max, 360.0);
            var periodicLineInterval = new IwPeriodicExtent1d(lineInterval.Min, lineInterval.Max);
            
            // We use the rlIntersections count to achieve what the old code did with the start null point:
            // - Decouple it from the contents of the stack allocated span
            // - Normalize the zero count case to an early out
            if (SolutionUtils.TryUniteIntersections
                    (rvIntersections.Slice(0, rlIntersections), this, in curvePeriodicInterval, in interval, line,
                        in periodicLineInterval, in lineInterval, distTol, solutions, out needsMoreIntersections)
             || needsMoreIntersections)
            {
                // The method stops here if uniting already produced the solutions or if more
                // intersection work is needed.
                return;
            }

            // Otherwise, each valid intersection point is turned into a solution on both curves.
            SolutionUtils.ConvertCurveIntersectionsToSolutions(rvIntersections.Slice(0, rlIntersections), this, in curvePeriodicInterval, in interval,
                        line, in periodicLineInterval, in lineInterval, distTol, solutions);
        }

        // otherCircle intersection
        public void IntersectWithCircle(IwExtent1d interval, double tol, 
            IwCircle otherCircle, IwExtent1d otherInterval,
            double otherTol,
            out bool needsMoreIntersections, List<IwSolution> solutions)
        {
            needsMoreIntersections = false;

            Span<IwVector3d> rvIntersections = stackalloc IwVector3d[2];
            IwIntersectionsUtils.CircleCircleIntersect(
                this.Position, this.Radius, tol,
                otherCircle.Position, otherCircle.Radius, otherTol,
                out bool bNeedMoreIntersections, rvIntersections, out var rlIntersections);
            // When the helper reports that more intersections are needed, the points are not
            // examined. The flag is passed to the caller and the method returns.
            if (bNeedMoreIntersections)
            {
                needsMoreIntersections = true;
                return;
            }


            var curvePeriodicInterval = new IwPeriodicExtent1d(interval.Min, interval.Max, 360.0);
            var otherCurvePeriodicInterval = new IwPeriodicExtent1d(otherInterval.Min, otherInterval.Max, 360.0);
            // We use the rlIntersections count to achieve what the old code did with the start null point:
            // - Decouple it from the contents of the stack allocated span
            // - Normalize the zero count case to an early out            
            if (SolutionUtils.TryUniteIntersections
                    (rvIntersections.Slice(0, rlIntersections), this, in curvePeriodicInterval, in interval,
                        otherCircle, in otherCurvePeriodicInterval, in otherInterval, tol + otherTol, solutions, out needsMoreIntersections)
             || needsMoreIntersections)
            {
                return;
            }

            // Uniting and conversion both use the sum of the two tolerances as the distance limit.
            SolutionUtils.ConvertCurveIntersectionsToSolutions(rvIntersections.Slice(0, rlIntersections), this, in curvePeriodicInterval, in interval,
                     otherCircle, in otherCurvePeriodicInterval, in otherInterval, tol + otherTol, solutions);
        }


        public override void WriteFields(IwObjectsWriter writer, in SerializationOpts opts)
        {
            // Writing and reading both go through the circle-specific routines, so WriteAsCircle
            // and ReadAsCircle must stay symmetric.
            WriteAsCircle(writer, in opts);
        }

        public override void ReadFields(IwObjectsReader reader, in SerializationOpts opts)
        {
            ReadAsCircle(reader, in opts);
        }
        //***********************************************************************
        // IwObject
        //***********************************************************************
        public override SerializationType ObjectType()
        {
            // This tag identifies stored circles. The static Read below builds an IwCircle for
            // objects read with it.
            return SerializationType.eCircle;
        }
#region Serialization
        /// <summary>
        /// This constructor exists only for Read, where Init fills the fields from the stream.
        /// </summary>
        private IwCircle() { }

        public static new IwObject Read(IwObjectsReader reader, in SerializationOpts opts)
        {
            return new IwCircle().Init(reader, in opts);
        }
#endregion
        //***********************************************************************

        public static ManagedObjectPool.Checkout PooledCreate(in IwVector3d center, in IwVector3d xdir, in IwVector3d ydir, double startAngle, double endAngle, double radius, byte dimension, out IwCircle circle)
        {
            // If the pool slot is empty, a new circle is built and stored in it. Otherwise the
            // pooled circle is reinitialised in place with the given values.
            var pooledItem = ObjectPool.CheckoutObject<IwCircle>();
            if (pooledItem.Object == null)
            {
                pooledItem.Object = circle = new IwCircle(center, xdir, ydir, startAngle, endAngle, radius, dimension);
            }
            else
            {
                circle = pooledItem.Get<IwCircle>();
                circle.PooledInit(in center, in xdir, in ydir, startAngle, endAngle, radius, dimension);
            }
            return pooledItem;
        }
        //
        // Create a store-able canonical arc.
        //
        public static ManagedObjectPool.Checkout PooledCreateCanonical(in IwAxis2Placement placement, double radius, out IwCircle circle)
        {
            
            IwAxis2Placement position = placement;
            IwVector3d origin = position.Origin;
            IwVector3d xAxis = placement.XAxis;
            IwVector3d yAxis = placement.YAxis;
            // This mirrors CreateCanonical: a full 0–360 circle of dimension 3 in the placement's
            // plane.
            return PooledCreate(in origin, in xAxis, in yAxis, 0.0, 360.0, radius, (byte)3, out circle);
        }
        public override ManagedObjectPool.Checkout PooledCopy(out IwCurve copy)
        {
            var pooledItem = ObjectPool.CheckoutObject<IwCircle>();

            if (pooledItem.Object == null)
            {
                pooledItem.Object = copy = new IwCircle(this);
            }
            else
            {
                var newCircle = pooledItem.Get<IwCircle>();
                // The reused pooled circle is reinitialised from this circle's state instead of
                // being constructed anew.
                newCircle.PooledInit(this);
                copy = newCircle;
            }

            return pooledItem;
        }
        public override Obtevia.ManagedObjectPool.Checkout PooledGetNURBS(bool analytic, out IwBSplineCurve spline)
        {
            // If the start and end angles coincide, then the arc is a point, so return a degenerate point-arc.
            if (DoubleCompare.Equal(StartAngleInDegrees, EndAngleInDegrees, 1e-05))
            {
                // This follows the same degenerate-angle rule as GetNURBS, but the spline comes
                // from the pool.
                return IwBSplineCurve.PooledCreateDegenerateCurve(this.Dimension, this.StartPoint, out spline);
            }

            var pooledItem = IwBSplineCurve.PooledCreateCircleSegment(Dimension, Position, Radius, StartAngleInDegrees,
                EndAngleInDegrees, IwNurbCircleParam.Quadric, out spline);
            spline.EditParameterization(NaturalInterval);
            return pooledItem;
        }
        protected void PooledInit(in IwVector3d center, in IwVector3d xdir, in IwVector3d ydir, double startAngle, double endAngle, double radius, byte dimension)
        {
            // The radius is passed twice, so a pooled circle also has equal X and Y radii.
            PooledInit(in center, in xdir, in ydir, startAngle, endAngle, radius, radius, dimension);
        }
    }
}
