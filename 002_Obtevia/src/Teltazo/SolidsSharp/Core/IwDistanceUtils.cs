using System;

namespace Teltazo.SolidsSharp.Core
{
    public static class IwDistanceUtils
    {
        /// <summary>
        /// Signed distance between a line and an ellipse in the line's plane: the gap between the
        /// line and the ellipse's tangent parallel to it, positive when the line misses the
        /// ellipse and negative when it crosses it. <paramref name="param"/> is the line parameter
        /// (point + param * vector) of the ellipse's point nearest the line.
        /// </summary>
        public static double LineCoPlanarEllipseSignedDist(in IwVector3d linePoint, in IwVector3d lineVec, in IwVector3d ellipseCenter,
            in IwVector3d majorSemiAxis, in IwVector3d minorSemiAxis, out double param)
        {
            double a = majorSemiAxis.Length(), b = minorSemiAxis.Length();
            var e1 = majorSemiAxis.Unit();
            var e2 = minorSemiAxis.Unit();
            // The in-plane normal of the line, pointing from the line towards the centre.
            var direction = new IwVector3d(lineVec.Dot(e1), lineVec.Dot(e2), 0.0);
            var normal = new IwVector3d(-direction.y, direction.x, 0.0);
            double lineLengthSq = lineVec.LengthSquared();
            if (normal.Unitize() != IwStatus.Success || lineLengthSq == 0.0)
            {
                param = 0.0;
                return linePoint.DistanceBetween(ellipseCenter) - Math.Max(a, b);
            }
            var offset = ellipseCenter - linePoint;
            double centerOffset = offset.Dot(e1) * normal.x + offset.Dot(e2) * normal.y;
            if (centerOffset < 0.0)
            {
                normal = -normal;
                centerOffset = -centerOffset;
            }
            // The ellipse's half width across the line direction (its support function).
            double halfWidth = Math.Sqrt(a * a * normal.x * normal.x + b * b * normal.y * normal.y);
            // The ellipse point that reaches furthest towards the line.
            IwVector3d nearest = ellipseCenter;
            if (halfWidth > 0.0)
                nearest = ellipseCenter - (a * a * normal.x / halfWidth) * e1 - (b * b * normal.y / halfWidth) * e2;
            param = (nearest - linePoint).Dot(lineVec) / lineLengthSq;
            return centerOffset - halfWidth;
        }
    }
}
