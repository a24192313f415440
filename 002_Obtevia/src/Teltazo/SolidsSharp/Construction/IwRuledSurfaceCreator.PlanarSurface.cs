using System;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Construction
{
    public partial class IwRuledSurfaceCreator
    {
        /// <summary>
        /// The ruled surface as a plane where it is a rectangle: two parallel line segments of
        /// equal length running the same way, offset square to their direction. The plane's axes
        /// follow the ruled parameterization (along the lines in V's direction when the linear
        /// direction is V, across them otherwise), so its normal is the ruled surface's. Null for
        /// anything else (the general ruled surface follows).
        /// </summary>
        private static IwSurface TryToCreatePlanarSurface(IwCurve curve1, IwCurve curve2, IwSrfParamType eLinearSurfParam, double distTol)
        {
            if (curve1 is not IwLine || curve2 is not IwLine)
            {
                return null;
            }
            IwExtent1d interval1 = curve1.NaturalInterval;
            IwExtent1d interval2 = curve2.NaturalInterval;
            curve1.EvaluatePoint(interval1.Min, out IwVector3d a0);
            curve1.EvaluatePoint(interval1.Max, out IwVector3d a1);
            curve2.EvaluatePoint(interval2.Min, out IwVector3d b0);
            curve2.EvaluatePoint(interval2.Max, out IwVector3d b1);
            IwVector3d vAlong = a1 - a0;
            double dLength = vAlong.Length();
            IwVector3d vAcross = b0 - a0;
            double dWidth = vAcross.Length();
            if (dLength <= distTol || dWidth <= distTol)
            {
                return null;
            }
            // Same length and direction: the second line is the first moved by the ruling.
            if ((b1 - b0 - vAlong).Length() > distTol)
            {
                return null;
            }
            IwVector3d vX = vAlong * (1.0 / dLength);
            if (Math.Abs(vAcross.Dot(vX)) > distTol)
            {
                return null;
            }
            IwVector3d vY = vAcross * (1.0 / dWidth);
            if (eLinearSurfParam == IwSrfParamType.VDirection)
            {
                return new IwPlane(a0, vX, vY, new IwVector2d(1.0, 1.0),
                    new IwExtent2d(new IwVector2d(0.0, 0.0), new IwVector2d(dLength, dWidth)));
            }
            return new IwPlane(a0, vY, vX, new IwVector2d(1.0, 1.0),
                new IwExtent2d(new IwVector2d(0.0, 0.0), new IwVector2d(dWidth, dLength)));
        }

        /// <summary>
        /// For two circular arcs on a common axis that a cylinder or cone joins: the placement at
        /// the first arc's centre (its X and Y axes, Z towards the second arc), an angle tolerance
        /// (degrees, the distance tolerance over the arcs' size), the height interval [0, h] and
        /// the radii of the first (majorRadius) and second (minorRadius) arc. False when the
        /// ellipses are not circles, not coaxial, the second lies below or at the first, or the
        /// arcs do not start at the same angle and span the same angles.
        /// </summary>
        private static bool CalculateParams(IwEllipse ellipse1, IwEllipse ellipse2, double distTol,
            out IwAxis2Placement cylinderOrigin, out double angleTol, out IwPeriodicExtent1d surfaceHeight,
            out double majorRadius, out double minorRadius)
        {
            cylinderOrigin = default;
            angleTol = 0.0;
            surfaceHeight = default;
            majorRadius = 0.0;
            minorRadius = 0.0;
            double dTol = Math.Max(distTol, 1.0e-10);
            if (!ellipse1.IsCircle(dTol) || !ellipse2.IsCircle(dTol))
            {
                return false;
            }
            IwAxis2Placement placement1 = ellipse1.Position;
            IwAxis2Placement placement2 = ellipse2.Position;
            majorRadius = ellipse1.XRadius;
            minorRadius = ellipse2.XRadius;
            angleTol = IwMath.RadiansToDegrees(dTol / Math.Max(Math.Max(majorRadius, minorRadius), dTol));
            double dCosTol = Math.Cos(IwMath.DegreesToRadians(angleTol));
            IwVector3d vZ = placement1.ZAxis;
            if (vZ.Dot(placement2.ZAxis) < dCosTol || placement1.XAxis.Dot(placement2.XAxis) < dCosTol)
            {
                return false;
            }
            IwVector3d vOffset = placement2.Origin - placement1.Origin;
            double dHeight = vOffset.Dot(vZ);
            if (dHeight <= dTol || (vOffset - vZ * dHeight).Length() > dTol)
            {
                return false;
            }
            if (Math.Abs(ellipse1.StartAngleInDegrees - ellipse2.StartAngleInDegrees) > angleTol
                || Math.Abs(ellipse1.EndAngleInDegrees - ellipse2.EndAngleInDegrees) > angleTol)
            {
                return false;
            }
            cylinderOrigin = new IwAxis2Placement(placement1.Origin, placement1.XAxis, placement1.YAxis);
            surfaceHeight = new IwPeriodicExtent1d(0.0, dHeight);
            return true;
        }

        /// <summary>
        /// The cylinder or cone domain over the arc's angles (a whole turn when the arc is within
        /// the angle tolerance of one) and the height interval.
        /// </summary>
        private static IwPeriodicUVDomain ArcDomain(IwEllipse arc, in IwPeriodicExtent1d height, double angleTolDegrees)
        {
            double dStart = arc.StartAngleInDegrees;
            double dEnd = arc.EndAngleInDegrees;
            if (Math.Abs(dEnd - dStart - 360.0) <= angleTolDegrees)
            {
                dEnd = dStart + 360.0;
            }
            return new IwPeriodicUVDomain(new IwPeriodicExtent1d(dStart, dEnd, 360.0), height);
        }
    }
}
