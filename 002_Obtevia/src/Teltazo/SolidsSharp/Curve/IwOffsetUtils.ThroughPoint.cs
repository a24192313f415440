using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Curve
{
    public static partial class IwOffsetUtils
    {
        /// <summary>
        /// The offset of the curve that passes through pointOnOffsettedCurve, where pointOnCurve
        /// is the curve's point it corresponds to. A line is moved by the difference; an ellipse
        /// (or circle) is offset in its plane (see OffsetEllipseByParameters); another planar
        /// curve is offset in its plane by the signed distance along unit(tangent x normal) and
        /// moved along the normal by the rest; a curve that is not planar is moved by the
        /// difference.
        /// </summary>
        public static IwCurve Offset(IwCurve curve, IwVector3d pointOnCurve, IwVector3d pointOnOffsettedCurve, double tolerance)
        {
            IwVector3d difference = pointOnOffsettedCurve - pointOnCurve;
            if (curve is IwLine line)
                return OffsetLine(line, difference);
            if (curve is IwEllipse ellipse)
                return OffsetEllipse(ellipse, pointOnCurve, pointOnOffsettedCurve, tolerance);

            if (!curve.IsPlanar(tolerance, out _, out IwVector3d normal) || !(normal.Length() > 0.0))
                return my_translated_copy(curve, difference);
            normal = normal.Unit();
            double parameter = curve.ClosestPoint(pointOnCurve, tolerance);
            curve.Evaluate1st(parameter, false, out _, out IwVector3d tangent);
            IwVector3d side = tangent.CrossProduct(normal);
            if (!(side.Length() > 0.0))
                return my_translated_copy(curve, difference);
            side = side.Unit();
            double distance = difference.Dot(side);
            double lift = difference.Dot(normal);

            IwCurve offset;
            if (curve is IwBSplineCurve spline)
            {
                spline.CreateSimpleOffset(tolerance, normal, distance, out offset);
            }
            else
            {
                var procedural = new IwOffsetCurve(curve.Dimension, curve, curve.NaturalInterval, normal, distance);
                var knots = new List<double>();
                curve.GetKnots(knots);
                procedural.ApproximateCurve(IwApproxAlgorithmType.Hermite, knots, tolerance, out _, out IwBSplineCurve approximation, false);
                offset = approximation;
            }
            if (offset != null && lift != 0.0)
                offset.Transform(new IwAxis2Placement(normal * lift), null);
            return offset;
        }

        /// <summary>
        /// The offset of the elliptical arc (frame, radii, interval in degrees) through
        /// pointOnOffsettedCurve: a circle offsets to the concentric circle through that point's
        /// projection; a true ellipse to a spline approximation of its offset at the signed
        /// in-plane distance (positive outwards) within the tolerance. Either is then moved along
        /// the frame's normal by the point's height above the plane of pointOnCurve.
        /// </summary>
        public static IwCurve OffsetEllipseByParameters(IwAxis2Placement position, double xRadius, double yRadius, IwExtent1d interval,
            IwVector3d pointOnCurve, IwVector3d pointOnOffsettedCurve, double tolerance)
        {
            IwVector3d normal = position.ZAxis;
            IwVector3d difference = pointOnOffsettedCurve - pointOnCurve;
            double lift = difference.Dot(normal);
            IwVector3d center = position.Origin + normal * lift;

            if (Math.Abs(xRadius - yRadius) <= tolerance)
            {
                IwVector3d inPlane = pointOnOffsettedCurve - center;
                inPlane = inPlane - normal * inPlane.Dot(normal);
                double radius = inPlane.Length();
                if (!(radius > tolerance))
                    return IwBSplineCurve.CreateDegenerateCurve(3, center);
                return new IwEllipse(center, position.XAxis, position.YAxis, interval.Min, interval.Max, radius, radius, 3);
            }

            var ellipse = new IwEllipse(position.Origin, position.XAxis, position.YAxis, interval.Min, interval.Max, xRadius, yRadius, 3);
            double parameter = ellipse.ClosestPoint(pointOnCurve, tolerance);
            ellipse.Evaluate1st(parameter, false, out _, out IwVector3d tangent);
            IwVector3d outward = tangent.CrossProduct(normal);
            double distance = outward.Length() > 0.0 ? difference.Dot(outward.Unit()) : 0.0;
            var procedural = new IwOffsetCurve(3, ellipse, ellipse.NaturalInterval, normal, distance);
            var knots = new List<double> { interval.Min, interval.Max };
            procedural.ApproximateCurve(IwApproxAlgorithmType.Hermite, knots, tolerance, out _, out IwBSplineCurve offset, false);
            if (offset != null && lift != 0.0)
                offset.Transform(new IwAxis2Placement(normal * lift), null);
            return offset;
        }

        private static IwCurve my_translated_copy(IwCurve curve, IwVector3d difference)
        {
            curve.Copy(out IwCurve result);
            result.Transform(new IwAxis2Placement(difference), null);
            return result;
        }
    }
}
