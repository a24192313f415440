using System;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using OblaVio.MathUtilities;

namespace Obtevia.GeometryOperations
{
    public static partial class LeadSurfaceDetectionMI
    {
        /// <summary>
        /// The plane and cylinder half of the comparer: two planes are one surface when their
        /// normals are parallel or opposite and they lie within PlaneDistTolerance of each other;
        /// two cylinders when their axes lie on one line and their radii agree within it. The
        /// hashes take the direction (normal or axis, turned so that its largest component is
        /// positive) by its x and y and the offset (distance from the origin or radius) as val,
        /// each shifted by HashCalcBase, so equal surfaces away from a bucket border hash alike.
        /// </summary>
        private partial class SurfaceEqualityComparer
        {
            private bool Equals(IwPlane lhs, IwPlane rhs)
            {
                if (lhs == null || rhs == null)
                    return false;
                return lhs.Normal.IsBiparallel(rhs.Normal)
                    && Math.Abs(lhs.Normal.Dot(rhs.Point - lhs.Point)) <= PlaneDistTolerance;
            }

            private bool Equals(IwCylinder lhs, IwCylinder rhs)
            {
                if (lhs == null || rhs == null)
                    return false;
                var axis = lhs.RefPosition.ZAxis;
                var offset = rhs.RefPosition.Origin - lhs.RefPosition.Origin;
                return axis.IsBiparallel(rhs.RefPosition.ZAxis)
                    && Math.Abs(lhs.Radius - rhs.Radius) <= PlaneDistTolerance
                    && (offset - offset.Dot(axis) * axis).Length() <= PlaneDistTolerance;
            }

            private int GetHashCode(IwPlane plane)
            {
                var normal = Canonical(plane.Normal);
                return GetHash(normal, normal.Dot(plane.Point));
            }

            private int GetHashCode(IwCylinder cylinder)
            {
                var axis = Canonical(cylinder.RefPosition.ZAxis);
                // The axis line is hashed by where it crosses the plane through the origin
                // normal to it, folded to its distance from the origin.
                var origin = cylinder.RefPosition.Origin;
                var foot = origin - origin.Dot(axis) * axis;
                return HashCode.Combine(GetHash(axis, cylinder.Radius), GetHashTol10(foot.Length() + HashCalcBase.val));
            }

            private int GetHash(IwVector3d direction, double offset) =>
                HashCode.Combine(GetHashTol10(direction.x + HashCalcBase.x), GetHashTol10(direction.y + HashCalcBase.y),
                    GetHashTol10(offset + HashCalcBase.val));

            private static IwVector3d Canonical(IwVector3d direction)
            {
                var unit = direction / direction.Length();
                double ax = Math.Abs(unit.x), ay = Math.Abs(unit.y), az = Math.Abs(unit.z);
                var largest = ax >= ay && ax >= az ? unit.x : ay >= az ? unit.y : unit.z;
                return largest < 0 ? -1 * unit : unit;
            }
        }
    }
}
