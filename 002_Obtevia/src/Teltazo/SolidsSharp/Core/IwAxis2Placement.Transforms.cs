using System;

namespace Teltazo.SolidsSharp.Core
{
    /// <summary>
    /// The constructors, flag upkeep, rotation, inversion and mirroring of IwAxis2Placement.
    /// </summary>
    public partial struct IwAxis2Placement
    {
        /// <summary>
        /// The world coordinate system, the same placement as Identity.
        /// </summary>
        public static IwAxis2Placement Wcs => Identity;

        /// <summary>
        /// The identity placement: origin at zero, world axes, unit scale. bForceScaling marks it
        /// as scaling so the scaled code paths run even with a unit scale.
        /// </summary>
        public IwAxis2Placement(bool bForceScaling)
        {
            origin = IwVector3d.Zero;
            xAxis = IwVector3d.UnitX;
            yAxis = IwVector3d.UnitY;
            zAxis = IwVector3d.UnitZ;
            scale = new IwVector3d(1.0, 1.0, 1.0);
            isIdentity = !bForceScaling;
            isScaling = bForceScaling;
            isNonUniformScale = false;
            isMirror = false;
        }

        /// <summary>
        /// A pure translation: world axes moved to origin.
        /// </summary>
        public IwAxis2Placement(IwVector3d origin)
            : this(origin, IwVector3d.UnitX, IwVector3d.UnitY, new IwVector3d(1.0, 1.0, 1.0))
        {
        }

        public IwAxis2Placement(in IwAxis2Placement other)
        {
            this = other;
        }

        /// <summary>
        /// A placement from an origin and its X and Y directions; Z is X cross Y.
        /// </summary>
        public IwAxis2Placement(IwVector3d origin, IwVector3d xAxis, IwVector3d yAxis)
            : this(origin, xAxis, yAxis, new IwVector3d(1.0, 1.0, 1.0))
        {
        }

        /// <summary>
        /// A placement from an origin, its X and Y directions and a scale along its own axes.
        /// The directions are unitized, and Y is made perpendicular to X when it is not.
        /// </summary>
        public IwAxis2Placement(IwVector3d origin, IwVector3d xAxis, IwVector3d yAxis, IwVector3d scale)
        {
            this.origin = origin;
            this.scale = scale;
            isIdentity = false;
            isScaling = false;
            isNonUniformScale = false;
            isMirror = false;

            IwVector3d x = xAxis, y = yAxis;
            if (!x.IsZeroVector(1e-20))
                x.Unitize();
            if (!y.IsZeroVector(1e-20))
                y.Unitize();
            if (Math.Abs(x.Dot(y)) > 1e-10 && !x.IsZeroVector(1e-20) && !y.IsZeroVector(1e-20))
            {
                x.MakeUnitOrthoVectors(y, out x, out y, out _);
            }
            this.xAxis = x;
            this.yAxis = y;
            zAxis = x.CrossProduct(y);
            UpdateFlags();
        }

        /// <summary>
        /// Recomputes IsIdentity, IsScaling and IsNonUniformScale from the origin, axes and scale.
        /// </summary>
        private void UpdateFlags()
        {
            zAxis = xAxis.CrossProduct(yAxis);
            const double tol = 1e-14;
            bool unitScale = Math.Abs(scale.x - 1.0) <= tol && Math.Abs(scale.y - 1.0) <= tol && Math.Abs(scale.z - 1.0) <= tol;
            isScaling = !unitScale;
            isNonUniformScale = Math.Abs(scale.x - scale.y) > tol || Math.Abs(scale.x - scale.z) > tol;
            isIdentity = unitScale &&
                         origin.x == 0.0 && origin.y == 0.0 && origin.z == 0.0 &&
                         Math.Abs(xAxis.x - 1.0) <= tol && Math.Abs(xAxis.y) <= tol && Math.Abs(xAxis.z) <= tol &&
                         Math.Abs(yAxis.x) <= tol && Math.Abs(yAxis.y - 1.0) <= tol && Math.Abs(yAxis.z) <= tol &&
                         Math.Abs(zAxis.z - 1.0) <= tol;
        }

        private static IwVector3d my_rotate(in IwVector3d v, in IwVector3d unitAxis, double cos, double sin)
        {
            // Rodrigues: v cos + (k x v) sin + k (k.v)(1 - cos)
            return v * cos + unitAxis.CrossProduct(v) * sin + unitAxis * (unitAxis.Dot(v) * (1.0 - cos));
        }

        /// <summary>
        /// Rotates the placement (its origin and axes) by the angle about an axis through the
        /// world origin, counter-clockwise looking down the axis.
        /// </summary>
        public void RotateAboutAxisDegrees(double dAngleDegrees, IwVector3d axisOfRotation)
        {
            IwVector3d k = axisOfRotation;
            if (k.Unitize() != IwStatus.Success)
                return;
            double a = IwMath.DegreesToRadians(dAngleDegrees);
            double c = Math.Cos(a), s = Math.Sin(a);
            origin = my_rotate(origin, k, c, s);
            xAxis = my_rotate(xAxis, k, c, s);
            yAxis = my_rotate(yAxis, k, c, s);
            zAxis = my_rotate(zAxis, k, c, s);
            my_cleanup_noise(ref origin);
            my_cleanup_noise(ref xAxis);
            my_cleanup_noise(ref yAxis);
            my_cleanup_noise(ref zAxis);
            UpdateFlags();
        }

        /// <summary>
        /// The 4x4 row-vector matrix of GetIwMatrix with each axis row multiplied by its scale.
        /// </summary>
        public IwMatrix GetIwMatrixWithScale()
        {
            IwMatrix m = GetIwMatrix();
            for (int c = 0; c < 3; c++)
            {
                m[0, c] = m[0, c] * scale.x;
                m[1, c] = m[1, c] * scale.y;
                m[2, c] = m[2, c] * scale.z;
            }
            return m;
        }

        /// <summary>
        /// The point in this placement's local coordinates (the inverse of TransformPoint).
        /// </summary>
        public readonly IwVector3d InvertPoint3d(in IwVector3d point)
        {
            IwVector3d d = point - origin;
            IwVector3d local = new IwVector3d(d.Dot(xAxis), d.Dot(yAxis), d.Dot(zAxis));
            if (isScaling)
                local = local.Divide(scale);
            return local;
        }

        /// <summary>
        /// The local x and y of the point.
        /// </summary>
        public readonly IwVector2d InvertPoint2d(in IwVector3d point)
        {
            IwVector3d local = InvertPoint3d(point);
            return new IwVector2d(local.x, local.y);
        }

        /// <summary>
        /// The vector in local coordinates (the inverse of TransformVector).
        /// </summary>
        public readonly IwVector3d InvertVector(in IwVector3d vector)
        {
            IwVector3d local = new IwVector3d(vector.Dot(xAxis), vector.Dot(yAxis), vector.Dot(zAxis));
            if (isScaling)
                local = local.Divide(scale);
            return local;
        }

        /// <summary>
        /// Drops the point onto the placement's XY plane and returns its local (x, y).
        /// </summary>
        public readonly IwVector2d PlaneDropPoint(in IwVector3d point)
        {
            IwVector3d d = point - origin;
            return new IwVector2d(d.Dot(xAxis), d.Dot(yAxis));
        }

        /// <summary>
        /// The point mirrored in the placement's XY plane.
        /// </summary>
        public readonly IwVector3d MirrorPoint(in IwVector3d point)
        {
            double dist = (point - origin).Dot(zAxis);
            return point - zAxis * (2.0 * dist);
        }

        /// <summary>
        /// The vector mirrored in the placement's XY plane.
        /// </summary>
        public readonly IwVector3d MirrorVector(in IwVector3d vector)
        {
            return vector - zAxis * (2.0 * vector.Dot(zAxis));
        }

        /// <summary>
        /// The point given in local coordinates, in world coordinates (TransformPoint).
        /// </summary>
        public IwVector3d Move(IwVector3d localPoint) => TransformPoint(localPoint);

        /// <summary>
        /// The angle parameter, in radians from 0 to 2 pi, of the point seen as a point of the
        /// ellipse with the given radii in the placement's XY plane.
        /// </summary>
        public readonly double GetParam2D(in IwVector3d point, double xRadius, double yRadius)
        {
            IwVector2d local = InvertPoint2d(point);
            double param = Math.Atan2(local.y / yRadius, local.x / xRadius);
            if (param < 0.0)
                param += 2.0 * Math.PI;
            return param;
        }
    }
}
