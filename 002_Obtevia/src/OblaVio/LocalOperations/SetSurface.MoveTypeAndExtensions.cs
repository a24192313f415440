using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using OblaVio.BrepAnalysis;
using OblaVio.MathUtilities;
using OblaVio.SurfaceExtensions;

namespace OblaVio.LocalOperations
{
    public static partial class SetSurface
    {
        // Samples per uv direction when a face is compared with a target surface.
        private const int MoveTypeSamples = 5;

        /// <summary>
        /// How the face would move if its surface were replaced by the target: Outward when the
        /// target lies on the outer side of the face (along its outward normal) at every sample
        /// point inside the face, Inward when it lies on the inner side, Unknown when it passes
        /// through them all. When the sides differ the result is Mixed if
        /// <paramref name="allowMixed"/>, otherwise the side of most samples.
        /// </summary>
        private static MoveType MoveTypeOfFace(IwFace face, IwSurface target, bool allowMixed = false)
        {
            var surface = face.Surface;
            bool outward = face.SurfaceNormalIsOutward();
            var domain = face.UVDomain;
            var u = domain.GetXInterval();
            var v = domain.GetYInterval();
            int outwardCount = 0, inwardCount = 0;
            for (int i = 0; i < MoveTypeSamples; i++)
            {
                for (int j = 0; j < MoveTypeSamples; j++)
                {
                    var uv = new IwVector2d(u.Evaluate((i + 0.5) / MoveTypeSamples), v.Evaluate((j + 0.5) / MoveTypeSamples));
                    surface.EvaluateNormal(uv, true, true, out IwVector3d point, out IwVector3d normal);
                    if (!face.IsPointOnFace(point, false, face.Tolerance))
                        continue;
                    if (!target.DropPoint(point, out IwVector2d targetUV))
                        continue;
                    var toTarget = target.EvaluatePoint(targetUV) - point;
                    double side = toTarget.Dot(outward ? normal : -normal);
                    if (side > face.Tolerance)
                        outwardCount++;
                    else if (side < -face.Tolerance)
                        inwardCount++;
                }
            }

            if (outwardCount == 0 && inwardCount == 0)
                return MoveType.Unknown;
            if (outwardCount > 0 && inwardCount > 0)
            {
                if (allowMixed)
                    return MoveType.Mixed;
                return outwardCount >= inwardCount ? MoveType.Outward : MoveType.Inward;
            }
            return outwardCount > 0 ? MoveType.Outward : MoveType.Inward;
        }

        /// <summary>
        /// Where the line through the point along the direction meets the sphere (center and
        /// axes of the placement, whole sphere): the meeting nearest to the point, as an
        /// extension the sphere must take in (that point, with the direction the sphere has to
        /// grow there: along its longitude when the point lies outside the longitude range,
        /// otherwise along its latitude away from the equator) and the signed distance from the
        /// point along the direction. Null when the line misses the sphere.
        /// </summary>
        private static (PointExtension extension, double signedDist)? GetPointExtensionToSphere(
            in IwAxis2Placement axis, double radius, bool swapUV, bool insideOut,
            in AngleInterval angleInterval, in IwVector3d point, in IwVector3d dir, double tol)
        {
            var unitDir = dir;
            double length = unitDir.Length();
            if (length < 1e-14)
                return null;
            unitDir.Unitize();
            var center = axis.Origin;
            var offset = point - center;
            double b = offset.Dot(unitDir);
            double c = offset.Dot(offset) - radius * radius;
            double disc = b * b - c;
            if (disc < -tol * radius)
                return null;
            double root = Math.Sqrt(Math.Max(disc, 0.0));
            double t1 = -b - root, t2 = -b + root;
            double t = Math.Abs(t1) <= Math.Abs(t2) ? t1 : t2;
            var hit = point + t * unitDir;

            var z = axis.ZAxis;
            z.Unitize();
            var radial = hit - center;
            double height = radial.Dot(z);
            var inPlane = radial - height * z;
            IwVector3d growth;
            double longitude = LongitudeDegrees(axis, hit);
            if (!angleInterval.Contains(longitude) && inPlane.Length() > tol)
            {
                var along = z.CrossProduct(inPlane);
                along.Unitize();
                // Grow from the nearer end of the longitude range.
                bool afterEnd = AngleUtilities.AngleDiff(angleInterval.EndAngle, longitude, angleInterval.AngleTol)
                                <= AngleUtilities.AngleDiff(longitude, angleInterval.StartAngle, angleInterval.AngleTol);
                growth = afterEnd ? along : -along;
            }
            else
            {
                var toPole = height >= 0.0 ? z : -z;
                growth = toPole - toPole.Dot(radial) / radial.Dot(radial) * radial;
                if (growth.Length() < 1e-14)
                    growth = z;
                growth.Unitize();
            }
            return (new PointExtension(hit, growth), t);
        }

        /// <summary>
        /// Where the line through the point along the direction meets the cone (placement,
        /// radius at its origin and semi-angle in degrees; the nappe where the radius is not
        /// negative), as for the sphere: the nearest meeting as an extension (along the circle
        /// when the point lies outside the angle range, otherwise along the generator away from
        /// the origin's height) with its signed distance along the direction. Null when the line
        /// misses the cone.
        /// </summary>
        private static (PointExtension extension, double signedDist)? GetPointExtensionToCone(
            in IwAxis2Placement axis, double bottomRadius, double semiAngle, bool swapUV, bool insideOut,
            in AngleInterval angleInterval, in IwVector3d point, in IwVector3d dir, double tol)
        {
            var unitDir = dir;
            if (unitDir.Length() < 1e-14)
                return null;
            unitDir.Unitize();
            var origin = axis.Origin;
            var x = axis.XAxis; x.Unitize();
            var y = axis.YAxis; y.Unitize();
            var z = axis.ZAxis; z.Unitize();
            var q = point - origin;
            double qx = q.Dot(x), qy = q.Dot(y), qz = q.Dot(z);
            double dx = unitDir.Dot(x), dy = unitDir.Dot(y), dz = unitDir.Dot(z);
            double k = Math.Tan(IwMath.DegreesToRadians(semiAngle));

            // (qx + t dx)² + (qy + t dy)² = (r0 + (qz + t dz) k)²
            double rq = bottomRadius + qz * k;
            double qa = dx * dx + dy * dy - k * k * dz * dz;
            double qb = 2.0 * (qx * dx + qy * dy - rq * k * dz);
            double qc = qx * qx + qy * qy - rq * rq;
            var roots = new List<double>(2);
            if (Math.Abs(qa) < 1e-14)
            {
                if (Math.Abs(qb) > 1e-14)
                    roots.Add(-qc / qb);
            }
            else
            {
                double disc = qb * qb - 4.0 * qa * qc;
                if (disc >= -1e-12)
                {
                    double root = Math.Sqrt(Math.Max(disc, 0.0));
                    roots.Add((-qb - root) / (2.0 * qa));
                    roots.Add((-qb + root) / (2.0 * qa));
                }
            }

            double? best = null;
            foreach (var t in roots)
            {
                // Only the real nappe, where the radius is not negative.
                if (bottomRadius + (qz + t * dz) * k < -tol)
                    continue;
                if (!best.HasValue || Math.Abs(t) < Math.Abs(best.Value))
                    best = t;
            }
            if (!best.HasValue)
                return null;

            var hit = point + best.Value * unitDir;
            var local = hit - origin;
            double height = local.Dot(z);
            var inPlane = local - height * z;
            IwVector3d growth;
            double angle = LongitudeDegrees(axis, hit);
            if (!angleInterval.Contains(angle) && inPlane.Length() > tol)
            {
                var along = z.CrossProduct(inPlane);
                along.Unitize();
                bool afterEnd = AngleUtilities.AngleDiff(angleInterval.EndAngle, angle, angleInterval.AngleTol)
                                <= AngleUtilities.AngleDiff(angle, angleInterval.StartAngle, angleInterval.AngleTol);
                growth = afterEnd ? along : -along;
            }
            else
            {
                var radialUnit = inPlane.Length() > 1e-14 ? (1.0 / inPlane.Length()) * inPlane : x;
                var generator = z + k * radialUnit;
                generator.Unitize();
                growth = height >= 0.0 ? generator : -generator;
            }
            return (new PointExtension(hit, growth), best.Value);
        }

        // The angle (degrees, 0..360) of the point about the placement's Z axis, from its X axis.
        private static double LongitudeDegrees(in IwAxis2Placement axis, in IwVector3d point)
        {
            var d = point - axis.Origin;
            var x = axis.XAxis; x.Unitize();
            var y = axis.YAxis; y.Unitize();
            double angle = IwMath.RadiansToDegrees(Math.Atan2(d.Dot(y), d.Dot(x)));
            return angle < 0.0 ? angle + 360.0 : angle;
        }
    }
}
