using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Curve
{
    /// <summary>
    /// Joining another spline onto an end, and conversion to an equivalent line or circle.
    /// </summary>
    public partial class IwBSplineCurve
    {
        /// <summary>
        /// Joins the other curve onto an end of this one, in place: lEnd 1 appends it after this
        /// curve's end, 0 puts it before the start; lOtherEnd (0 start, 1 end) is the other's end
        /// that meets it (the other is reversed when needed). This curve keeps its parameters and
        /// the other's part continues them with its own parameter length. With bMeetHalfway the
        /// joint is the midpoint of the two ends; otherwise the other's end is moved onto this
        /// curve's end.
        /// </summary>
        public void JoinWith(int lEnd, IwBSplineCurve other, int lOtherEnd, bool bMeetHalfway = true)
        {
            if (other == null)
                return;
            IwExtent1d mine = NaturalInterval;
            IwExtent1d theirs = other.NaturalInterval;
            var piece = new IwBSplineCurve(other);
            // The other's meeting end must be its start when appended, its end when prepended.
            bool reverse = lEnd == 1 ? lOtherEnd != 0 : lOtherEnd != 1;
            if (reverse)
            {
                IwExtent1d reversed = theirs;
                piece.ReverseParameterization(theirs, ref reversed);
            }
            if (!bMeetHalfway)
            {
                IwVector3d joint = lEnd == 1 ? EndPoint : StartPoint;
                piece.EditEndPoint(joint, lEnd == 1, null);
            }
            var parts = lEnd == 1 ? new List<IwBSplineCurve> { this, piece } : new List<IwBSplineCurve> { piece, this };
            IwBSplineCurve joined = CreateByJoining(parts);
            if (joined == null)
                return;
            double length = theirs.Length;
            var newInterval = lEnd == 1 ? new IwExtent1d(mine.Min, mine.Max + length) : new IwExtent1d(mine.Min - length, mine.Max);
            joined.EditParameterization(newInterval);
            using var _ = new IwAObject.EditScoper(this);
            m_nurbsCurve = joined.NurbsCurve;
            Dimension = Math.Max(Dimension, joined.Dimension);
        }

        /// <summary>
        /// The line or circle (or circular arc) that the whole curve is, when it is one to a
        /// size-relative 1e-9: a curve whose points all lie on its chord becomes a line segment,
        /// one whose points all lie on a circle an IwCircle over the same sweep. The analytic
        /// curve has its own parameterization.
        /// </summary>
        public bool TryConvertToFullAnalytics(out IwAnalyticCurve analytic)
        {
            analytic = null;
            IwExtent1d interval = NaturalInterval;
            IwExtent3d? box = CalculateBoundingBox(interval);
            double size = box?.DiagonalVector.Length() ?? 0.0;
            if (!(size > 0.0))
                return false;
            double tol = 1e-9 * size;
            if (IsApproxLine(32, tol, out _, out _))
            {
                IwLine.CreateLineSegment(Dimension, StartPoint, EndPoint, out IwLine line);
                analytic = line;
                return line != null;
            }
            var frame = new IwAxis2Placement(false);
            if (IsApproxArc(32, tol, ref frame, out double radius, out double start, out double end))
            {
                analytic = new IwCircle(frame.Origin, frame.XAxis, frame.YAxis, IwMath.RadiansToDegrees(start),
                    IwMath.RadiansToDegrees(end), radius, Dimension);
                return true;
            }
            return false;
        }
    
        /// <summary>
        /// Whether the curve is a straight segment within the tolerance: the samples (evenly
        /// spaced, at least 3, and the knots) all lie within dTol of the chord. The line point is
        /// the start and the vector the chord.
        /// </summary>
        public override bool IsApproxLine(int lNumberOfSamplePoints, double dTol, out IwVector3d rLinePoint, out IwVector3d rLineVector)
        {
            IwExtent1d interval = NaturalInterval;
            EvaluatePoint(interval.Min, out IwVector3d start);
            EvaluatePoint(interval.Max, out IwVector3d end);
            rLinePoint = start;
            rLineVector = end - start;
            double length = rLineVector.Length();
            if (!(length > dTol))
                return false;
            IwVector3d unit = rLineVector * (1.0 / length);
            var parameters = new List<double>();
            int count = Math.Max(3, lNumberOfSamplePoints);
            for (int i = 1; i < count; i++)
                parameters.Add(interval.Evaluate((double)i / count));
            var knots = new List<double>();
            GetKnots(knots);
            foreach (double knot in knots)
                if (knot > interval.Min && knot < interval.Max)
                    parameters.Add(knot);
            foreach (double t in parameters)
            {
                EvaluatePoint(t, out IwVector3d p);
                IwVector3d offset = p - start;
                double along = offset.Dot(unit);
                if (along < -dTol || along > length + dTol || (offset - unit * along).Length() > dTol)
                    return false;
            }
            return true;
        }
    }
}
