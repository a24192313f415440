using System;
using Teltazo.SolidsSharp.Core;

namespace OblaVio.BrepCompare
{
    public static partial class CurveCompareUtils
    {
        /// <summary>
        /// Compares two placements: the origins within the linear tolerance and each of the three
        /// axes within the angular tolerance (the axes are compared as unit vectors, so a scaled
        /// axis with the same direction is equal). The first difference found is reported.
        /// </summary>
        public static bool Equal(this IwAxis2Placement placement, IwAxis2Placement otherPlacement, CompareBase reporter)
        {
            var tolerance = reporter.Tolerance;
            double distance = placement.Origin.DistanceBetween(otherPlacement.Origin);
            if (distance > tolerance.Linear)
            {
                reporter.Reporter?.Report($"IwAxis2Placement: Origin actual={placement.Origin}, expected={otherPlacement.Origin}, " +
                    $"tolerance={tolerance.Linear}, difference={distance}");
                return false;
            }

            return AxisEqual("XAxis", placement.XAxis, otherPlacement.XAxis, reporter) &&
                   AxisEqual("YAxis", placement.YAxis, otherPlacement.YAxis, reporter) &&
                   AxisEqual("ZAxis", placement.ZAxis, otherPlacement.ZAxis, reporter);
        }

        private static bool AxisEqual(string name, IwVector3d axis, IwVector3d otherAxis, CompareBase reporter)
        {
            double angle = AngleBetween(axis, otherAxis);
            if (angle > reporter.Tolerance.AngularRadians)
            {
                reporter.Reporter?.Report($"IwAxis2Placement: {name} actual={axis}, expected={otherAxis}, " +
                    $"tolerance={reporter.Tolerance.AngularDegrees}, difference={angle * 180.0 / Math.PI}");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Angle in radians between two vectors, 0 when both are zero and pi when only one is.
        /// </summary>
        internal static double AngleBetween(IwVector3d v1, IwVector3d v2)
        {
            double l1 = v1.Length();
            double l2 = v2.Length();
            if (l1 < 1e-14 || l2 < 1e-14)
                return l1 < 1e-14 && l2 < 1e-14 ? 0.0 : Math.PI;
            // atan2 of |v1 x v2| and v1.v2 stays accurate for nearly parallel vectors.
            return Math.Atan2(v1.CrossProduct(v2).Length(), v1.Dot(v2));
        }
    }
}
