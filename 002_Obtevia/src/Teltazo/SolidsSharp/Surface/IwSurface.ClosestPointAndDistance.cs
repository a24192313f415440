using System;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Surface
{
    public abstract partial class IwSurface
    {
        /// <summary>
        /// The surface point closest to the point, with its parameters; the tolerance grows to the
        /// distance found when that is larger. A failed solve gives the point itself and the
        /// domain's middle.
        /// </summary>
        public IwVector3d ClosestPoint(IwVector3d point, out IwVector2d uv, ref double tolerance)
        {
            ClosestPoint(point, out bool success, out double distance, out uv);
            if (!success)
            {
                uv = NaturalUVDomain.Mid;
                return point;
            }
            tolerance = Math.Max(tolerance, distance);
            return EvaluatePoint(uv);
        }

        /// <summary>
        /// The distance between two surfaces that are parallel or coincide: for two planes the
        /// distance between them (zero when they meet at an angle); otherwise the largest distance
        /// from this surface of the other's points on a 3 x 3 grid of its domain (zero when the
        /// other lies on this one).
        /// </summary>
        public double GetDistanceBetweenSurfaces(IwSurface other)
        {
            if (other == null)
                return double.MaxValue;
            if (this is IwPlane plane && other is IwPlane otherPlane)
            {
                IwVector3d n = plane.Normal;
                IwVector3d m = otherPlane.Normal;
                if (n.CrossProduct(m).Length() > 1e-10 * n.Length() * m.Length())
                    return 0.0;
                IwVector3d unit = n.Unit();
                return Math.Abs((otherPlane.EvaluatePoint(otherPlane.NaturalUVDomain.Mid) - plane.EvaluatePoint(plane.NaturalUVDomain.Mid)).Dot(unit));
            }
            IwExtent2d domain = other.NaturalUVDomain;
            double largest = 0.0;
            for (int i = 0; i <= 2; i++)
            {
                for (int j = 0; j <= 2; j++)
                {
                    IwVector3d p = other.EvaluatePoint(domain.Evaluate(0.5 * i, 0.5 * j));
                    ClosestPoint(p, out bool success, out double distance, out _);
                    if (!success)
                        return double.MaxValue;
                    largest = Math.Max(largest, distance);
                }
            }
            return largest;
        }
    }
}
