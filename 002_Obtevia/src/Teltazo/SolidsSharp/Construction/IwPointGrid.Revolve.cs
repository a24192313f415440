using System;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Construction
{
    public partial class IwPointGrid
    {
        /// <summary>
        /// Turns the offset (x, y), taken from the placement origin, by angleDeg about an axis
        /// parallel to Z through the origin, and places the result back at the origin: the
        /// origin's Z is kept, as RevolvePoint passes no Z on.
        /// </summary>
        public static IwVector3d RevolvePointToDesiredAngle(IwAxis2Placement place, double x, double y, double angleDeg)
        {
            double angle = IwMath.DegToRad(angleDeg);
            double cosAngle = Math.Cos(angle);
            double sinAngle = Math.Sin(angle);
            IwVector3d origin = place.Origin;
            return new IwVector3d(origin.x + x * cosAngle - y * sinAngle,
                                  origin.y + x * sinAngle + y * cosAngle,
                                  origin.z);
        }
    }
}
