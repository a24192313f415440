/*
 * Builds origin-centered conic curves in the XY plane from angle intervals, plus factories that
 * forward their arguments to the circle, ellipse, hyperbola and parabola constructors. Angles are
 * in degrees, as the 0 to 360 full curve and the degree rotation show. Start and end angles equal
 * within 1e-10 produce a full 0 to 360 curve. The interval-based methods always pass dimension 3.
 */
using System;
using System.Numerics;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using OblaVio.CurveAnalysis;
using OblaVio.MathUtilities;
using OblaVio.Transformations;

namespace OblaVio.Creation
{
	public static partial class CurveCreation
	{
		public static IwCurve CreateArcFromAngleInterval(AngleInterval intv, double radius)
		{
            if(DoubleCompare.Equal(intv.StartAngle, intv.EndAngle, 1e-10))
			{
				// Full circle
				return CreateCircle(IwVector3d.Zero, IwVector3d.UnitX, IwVector3d.UnitY, 0, 360, radius, 3);
			}

            // An interval that does not contain angle 0 maps straight to start and end angles.
            if (!intv.Contains(0))
			{
				return CreateCircle(IwVector3d.Zero, IwVector3d.UnitX, IwVector3d.UnitY, intv.StartAngle, intv.EndAngle, radius, 3);
			}

            // Interval crosses zero, so build the arc from zero and rotate it to the start angle
            var circle = CreateCircle(IwVector3d.Zero, IwVector3d.UnitX, IwVector3d.UnitY, 0, intv.Length, radius, 3);
			var circlePose = IwAxis2Placement.Identity;
			circlePose.RotateAboutAxisDegrees(intv.StartAngle, IwVector3d.UnitZ);
			circle.Transform(circlePose);
			return circle;
		}

		public static IwCurve CreateEllipseSegmentFromAngleInterval(AngleInterval intv, double radiusX, double radiusY)
		{
            if (DoubleCompare.Equal(intv.StartAngle, intv.EndAngle, 1e-10))
            {
                // Full ellipse
                return CreateEllipse(IwVector3d.Zero, IwVector3d.UnitX, IwVector3d.UnitY, 0, 360, radiusX, radiusY, 3);
			}

			// Unlike arcs, ellipse segments pass start and end angles directly, even for intervals
			// that contain 0.
			return CreateEllipse(IwVector3d.Zero, IwVector3d.UnitX, IwVector3d.UnitY, intv.StartAngle,
				intv.EndAngle, radiusX, radiusY, 3);
		}

        /// <summary>
        /// The factories return the concrete curves typed as IwCurve and pass every argument
        /// unchanged.
        /// </summary>
        public static IwCurve CreateCircle(in IwVector3d origin, in IwVector3d axisX, in IwVector3d axisY, 
												double startAngle, double endAngle, double radius, byte dim)
        {
            return new IwCircle(in origin, in axisX, in axisY, startAngle, endAngle, radius, dim);
        }

        public static IwCurve CreateEllipse(in IwVector3d origin, in IwVector3d axisX, in IwVector3d axisY, 
													double startAngle, double endAngle, double radiusX, double radiusY, byte dim)
        {
            return new IwEllipse(in origin, in axisX, in axisY, startAngle, endAngle, radiusX, radiusY, dim);
        }

        public static IwCurve CreateHyperbola(in IwVector3d origin, in IwVector3d axisX, in IwVector3d axisY, 
													double min, double max, double semiAxis, double semiImageAxis, byte dim)
        {
            return new IwHyperbola(in origin, in axisX, in axisY, min, max, semiAxis, semiImageAxis, dim);
        }

        public static IwCurve CreateParabola(in IwVector3d origin, in IwVector3d axisX, in IwVector3d axisY,
													double min, double max, double focalDist, byte dim)
        {
            return new IwParabola(in origin, in axisX, in axisY, min, max, focalDist, dim);
        }

    }
}
