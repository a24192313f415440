/*
 * Extension methods measure the angle from one 3D vector to another, using a third vector as the
 * reference axis that decides the sign. The signed radian method does the work, and the degree and
 * 0-to-2π variants wrap it. A separate helper compares two 1D extents endpoint by endpoint within
 * a tolerance.
 */
using Teltazo.SolidsSharp.Core;
using Obtevia;
using System;
using System.Linq;

namespace OblaVio.MathUtilities
{
    public static class VectorAngleUtils
    {
        public static double GetSignedAngleRadiansTo(this IwVector3d vec, IwVector3d other, IwVector3d direction)
        {
            var v1 = vec;
            v1.Unitize();
            var v2 = other;
            v2.Unitize();

            var cross = v1.CrossProduct(in v2);
            // Parallel or antiparallel vectors give a zero cross product with no sign, so the dot
            // product alone picks π or 0.
            if (cross.IsZeroVector())
            {
                if (DoubleCompare.Less(v1.Dot(in v2), 0d))
                {
                    return Math.PI;
                }
                return 0;
            }

            // Clamping stops rounding slightly past ±1 from making Acos return NaN.
            var angle = Math.Acos(v1.Dot(in v2).Clamp(-1, 1));
            if (cross.Dot(in direction) < 0)
            {
                return -angle;
            }
            else
            {
                return angle;
            }

        }

        public static double GetSignedAngleDegreesTo(this IwVector3d vec, IwVector3d other, IwVector3d direction)
        {
            return vec.GetSignedAngleRadiansTo(other, direction).ToDegrees();
        }

        public static double GetUnsignedAngleRadiansTo(this IwVector3d vec, IwVector3d other, IwVector3d direction)
        {
            var angle = vec.GetSignedAngleRadiansTo(other: other, direction);
            // A negative result is shifted up by a full turn, so -π/2 becomes 3π/2.
            return angle >= 0 ? angle : 2 * Math.PI + angle;
        }

        public static double GetUnsignedAngleDegreesTo(this IwVector3d vec, IwVector3d other, IwVector3d direction)
        {
            return vec.GetUnsignedAngleRadiansTo(other: other, direction).ToDegrees();
        }
    }

    public static class ExtentCompare
    {
        public static bool Equal(this IwExtent1d extent, IwExtent1d otherExtent, double tol = 1e-10)
        {
            return DoubleCompare.Equal(extent.Min, otherExtent.Min, tol) && DoubleCompare.Equal(extent.Max, otherExtent.Max, tol);
        }
    }
}
