/*
 * Holds either a line segment or a circular arc in one readonly value. A negative Radius marks a
 * line. Position's origin and Z axis give the line's point and direction, or the circle's
 * placement. Interval is a length range for a line and a span in degrees for an arc.
 */
using Teltazo.SolidsSharp.Core;
using OblaVio.MathUtilities;

namespace OblaVio.Geometry
{
    public readonly partial struct LineOrCircle
    {
        public readonly IwAxis2Placement Position;
        public readonly double Radius;
        public readonly IwExtent1d Interval;

        public LineOrCircle(in IwVector3d linePoint, in IwVector3d lineVector, in IwExtent1d interval)
        {
            Position = new IwAxis2Placement(linePoint, lineVector);
            Radius = -1.0;
            Interval = interval; // [0, line length]
        }
        
        public LineOrCircle(in IwAxis2Placement circlePosition, double circleRadius, in IwExtent1d interval)
        {
            Position = circlePosition;
            Radius = circleRadius;
            Interval = interval; // [0, 360] (angle <=> circle params)
        }
        
        public bool IsLine()
        {
            return DoubleCompare.Negative(Radius);
        }
        
        public IwVector3d Point => Position.Origin;
        
        public IwVector3d Vector => Position.ZAxis;

        public double Length()
        {
            if (IsLine())
            {
                return Interval.Length;
            }

            // Arc length converts the degree span: a 90-degree interval with radius 2 gives π/2 ×
            // 2 ≈ 3.14.
            return IwMath.DegreesToRadians(Interval.Length) * Radius;
        }
    }
}
