/*
 * Axis-aligned 3D box stored as six doubles. It has builders from point sets, union and
 * intersection, overlap and distance tests, a ray slab test and transformation. Emptiness is not a
 * flag: IsEmpty is true when any axis has its min above its max, and Empty is built inverted so it
 * can serve as a starting value. The f-suffixed members cast the doubles to float for
 * System.Numerics callers.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Runtime.CompilerServices;
using static System.Math;

namespace Obtevia.SystemNumericsExtensions
{
    public readonly struct Vector3Bounds
    {
        public readonly double MinX;
        public readonly double MinY;
        public readonly double MinZ;

        public readonly double MaxX;
        public readonly double MaxY;
        public readonly double MaxZ;

        /// <summary>
        /// On a non-empty box, boxing the eight corners together with the new points equals the
        /// union of the box with those points. An empty box is skipped so that its inverted values
        /// do not enter the scan.
        /// </summary>
        public Vector3Bounds With(params Vector3Double[] vectors) {
            if (IsEmpty)
                return For(vectors);
            return For(Corners.Concat(vectors));
        }

        /// <summary>
        /// The cast selects the IEnumerable&lt;Vector3&gt; overload; without it, the array would
        /// bind to this params overload again.
        /// </summary>
        public static Vector3Bounds For(params Vector3[] vectors) => For((IEnumerable<Vector3>)vectors);

        public static Vector3Bounds For(IEnumerable<Vector3> vectors)
        {
            // Any() checks for items before the loop walks the sequence. With no items, Empty is
            // returned rather than the raw starting values.
            if (vectors.Any())
            {
                double minX = double.MaxValue;
                double minY = double.MaxValue;
                double minZ = double.MaxValue;

                double maxX = double.MinValue;
                double maxY = double.MinValue;
                double maxZ = double.MinValue;

                foreach (var item in vectors)
                {
                    if (item.X < minX) minX = item.X;
                    if (item.Y < minY) minY = item.Y;
                    if (item.Z < minZ) minZ = item.Z;
                    if (item.X > maxX) maxX = item.X;
                    if (item.Y > maxY) maxY = item.Y;
                    if (item.Z > maxZ) maxZ = item.Z;
                }

                return new Vector3Bounds(minX, minY, minZ, maxX, maxY, maxZ);
            }

            return Empty;
        }

        /// <summary>
        /// Same scan over double points; for example, (1,5,0) and (3,2,-1) give min (1,2,-1) and
        /// max (3,5,0).
        /// </summary>
        public static Vector3Bounds For(IEnumerable<Vector3Double> vectors)
        {
            if (vectors.Any())
            {
                double minX = double.MaxValue;
                double minY = double.MaxValue;
                double minZ = double.MaxValue;

                double maxX = double.MinValue;
                double maxY = double.MinValue;
                double maxZ = double.MinValue;

                foreach (var item in vectors)
                {
                    if (item.X < minX) minX = item.X;
                    if (item.Y < minY) minY = item.Y;
                    if (item.Z < minZ) minZ = item.Z;
                    if (item.X > maxX) maxX = item.X;
                    if (item.Y > maxY) maxY = item.Y;
                    if (item.Z > maxZ) maxZ = item.Z;
                }

                return new Vector3Bounds(minX, minY, minZ, maxX, maxY, maxZ);
            }

            return Empty;
        }

        /// <summary>
        /// Covers all the given boxes and any gaps between them; for example, X ranges [0,1] and
        /// [4,5] give [0,5]. An empty sequence returns Empty.
        /// </summary>
        public static Vector3Bounds Union(IEnumerable<Vector3Bounds> bounds)
        {
            if (bounds.Any())
            {
                double minX = double.MaxValue;
                double minY = double.MaxValue;
                double minZ = double.MaxValue;

                double maxX = double.MinValue;
                double maxY = double.MinValue;
                double maxZ = double.MinValue;

                foreach (var item in bounds)
                {
                    if (item.MinX < minX) minX = item.MinX;
                    if (item.MinY < minY) minY = item.MinY;
                    if (item.MinZ < minZ) minZ = item.MinZ;
                    if (item.MaxX > maxX) maxX = item.MaxX;
                    if (item.MaxY > maxY) maxY = item.MaxY;
                    if (item.MaxZ > maxZ) maxZ = item.MaxZ;
                }

                return new Vector3Bounds(minX, minY, minZ, maxX, maxY, maxZ);
            }

            return Empty;
        }

        public static Vector3Bounds Union(in Vector3Bounds left, in Vector3Bounds right)
        {
            return new Vector3Bounds(
                Math.Min(left.MinX, right.MinX),
                Math.Min(left.MinY, right.MinY),
                Math.Min(left.MinZ, right.MinZ),
                Math.Max(left.MaxX, right.MaxX),
                Math.Max(left.MaxY, right.MaxY),
                Math.Max(left.MaxZ, right.MaxZ));
        }

        /// <summary>
        /// Grows the box just enough to include pt; for example, X [0,1] with pt.X 3 becomes [0,3].
        /// A point already inside leaves the box unchanged.
        /// </summary>
        public static Vector3Bounds AddPoint(in Vector3Bounds left, in Vector3Double pt)
        {
            return new Vector3Bounds(
                Math.Min(left.MinX, pt.X),
                Math.Min(left.MinY, pt.Y),
                Math.Min(left.MinZ, pt.Z),
                Math.Max(left.MaxX, pt.X),
                Math.Max(left.MaxY, pt.Y),
                Math.Max(left.MaxZ, pt.Z));
        }

        public Vector3Double Min => new Vector3Double(MinX, MinY, MinZ);

        public Vector3Double Max => new Vector3Double(MaxX, MaxY, MaxZ);
        public Vector3 Minf => new Vector3((float)MinX, (float)MinY, (float)MinZ);

        public Vector3 Maxf => new Vector3((float)MaxX, (float)MaxY, (float)MaxZ);

        public readonly float MinXf => (float)MinX;
        public readonly float MinYf => (float)MinY;
        public readonly float MinZf => (float)MinZ;

        public readonly float MaxXf => (float)MaxX;
        public readonly float MaxYf => (float)MaxY;
        public readonly float MaxZf => (float)MaxZ;

        public Vector3 Sizef => IsEmpty ? Vector3.Zero : new Vector3((float)(MaxX - MinX), (float)(MaxY - MinY), (float)(MaxZ - MinZ));

        /// <summary>
        /// The center is the average of min and max on each axis; for example, X [2,6] gives 4.
        /// </summary>
        public Vector3 Midf => new Vector3((float)((MaxX + MinX) / 2.0), (float)((MaxY + MinY) / 2.0), (float)((MaxZ + MinZ) / 2.0));

        public float Volumef => IsEmpty ? 0 : (float)((MaxX - MinX) * (MaxY - MinY) * (MaxZ - MinZ));
        public float HalfAreaf => IsEmpty ? 0 : (float)((MaxX - MinX + MaxY - MinY) * (MaxZ - MinZ) + (MaxX - MinX) * (MaxY - MinY));
        public float MaxEdgeLengthf => IsEmpty ? 0 : (float)Math.Max(MaxX - MinX, Math.Max(MaxY - MinY, MaxZ - MinZ));

        public Vector3Double Size => IsEmpty ? Vector3Double.Zero : new Vector3Double(MaxX - MinX, MaxY - MinY, MaxZ - MinZ);

        public Vector3Double Mid => new Vector3Double((MaxX + MinX) / 2.0, (MaxY + MinY) / 2.0, (MaxZ + MinZ) / 2.0);

        /// <summary>
        /// Built with the max vector as Min and the min vector as Max; IsEmpty recognises it
        /// through that reversal.
        /// </summary>
        public static readonly Vector3Bounds Empty = new Vector3Bounds(Vector3Extensions.MaxVector3Double, Vector3Extensions.MinVector3Double);

        /// <summary>
        /// A box that is flat on one axis has zero volume but is not empty.
        /// </summary>
        public double Volume => IsEmpty ? 0 : (MaxX - MinX) * (MaxY - MinY) * (MaxZ - MinZ);
        /// <summary>
        /// Half the surface area, dx·dz + dy·dz + dx·dy; for example, extents 1, 2, 3 give (1+2)·3
        /// + 1·2 = 11, which is half of 22.
        /// </summary>
        public double HalfArea => IsEmpty ? 0 : (MaxX - MinX + MaxY - MinY) * (MaxZ - MinZ) + (MaxX - MinX) * (MaxY - MinY);

        public double MaxEdgeLength => IsEmpty ? 0 : Math.Max(MaxX - MinX, Math.Max(MaxY - MinY, MaxZ - MinZ));

        /// <summary>
        /// Min equal to Max on an axis is a valid zero-width box. Only a min greater than its max
        /// marks emptiness, and one such axis is enough.
        /// </summary>
        public bool IsEmpty => MinX > MaxX || MinY > MaxY || MinZ > MaxZ;

        /// <summary>
        /// Corner i uses Max on X when bit 2 of i is set, on Y when bit 1 is set and on Z when bit
        /// 0 is set; for example, index 5 (binary 101) is (MaxX, MinY, MaxZ). A new array is
        /// allocated on each read.
        /// </summary>
        public Vector3Double[] Corners => new Vector3Double[] { new Vector3Double(MinX, MinY, MinZ), new Vector3Double(MinX, MinY, MaxZ), new Vector3Double(MinX, MaxY, MinZ), new Vector3Double(MinX, MaxY, MaxZ), new Vector3Double(MaxX, MinY, MinZ), new Vector3Double(MaxX, MinY, MaxZ), new Vector3Double(MaxX, MaxY, MinZ), new Vector3Double(MaxX, MaxY, MaxZ) };

        /// <summary>
        /// Newtonsoft.Json uses this constructor when deserializing and matches the parameter names
        /// to the fields.
        /// </summary>
        [JsonConstructor]
        public Vector3Bounds(double minX, double minY, double minZ, double maxX, double maxY, double maxZ)
        {
            MinX = minX;
            MinY = minY;
            MinZ = minZ;
            MaxX = maxX;
            MaxY = maxY;
            MaxZ = maxZ;
        }

        public Vector3Bounds(float minX, float minY, float minZ, float maxX, float maxY, float maxZ)
        {
            MinX = minX;
            MinY = minY;
            MinZ = minZ;
            MaxX = maxX;
            MaxY = maxY;
            MaxZ = maxZ;
        }

        public Vector3Bounds(Vector3 min, Vector3 max)
        {
            MinX = min.X;
            MinY = min.Y;
            MinZ = min.Z;
            MaxX = max.X;
            MaxY = max.Y;
            MaxZ = max.Z;
        }

        public Vector3Bounds(Vector3Double min, Vector3Double max)
        {
            MinX = min.X;
            MinY = min.Y;
            MinZ = min.Z;
            MaxX = max.X;
            MaxY = max.Y;
            MaxZ = max.Z;
        }

        /// <summary>
        /// Overlap of the two boxes. On an axis where they do not overlap, the result is inverted
        /// and IsEmpty becomes true; for example, X [0,1] and [2,3] give min 2 and max 1.
        /// </summary>
        public Vector3Bounds Intersection(Vector3Bounds other)
        {
            return new Vector3Bounds(
                Math.Max(MinX, other.MinX),
                Math.Max(MinY, other.MinY),
                Math.Max(MinZ, other.MinZ),
                Math.Min(MaxX, other.MaxX),
                Math.Min(MaxY, other.MaxY),
                Math.Min(MaxZ, other.MaxZ));
        }


        /// <summary>
        /// Strict comparisons, so boxes touching only on a face are not disjoint, in line with
        /// Intersection, which gives them a zero-width but non-empty box.
        /// </summary>
        public bool Disjoint(in Vector3Bounds other)
        {
            return MaxX < other.MinX
                || MaxY < other.MinY
                || MaxZ < other.MinZ
                || MinX > other.MaxX
                || MinY > other.MaxY
                || MinZ > other.MaxZ;
        }

        /// <summary>
        /// Adds v to the min corner only, so negative components grow the box downwards and
        /// positive ones shrink it.
        /// </summary>
        internal Vector3Bounds ExpandMin(in Vector3Double v) => new Vector3Bounds(MinX + v.X, MinY + v.Y, MinZ + v.Z, MaxX, MaxY, MaxZ);

        internal Vector3Bounds ExpandMax(in Vector3Double v) => new Vector3Bounds(MinX, MinY, MinZ, MaxX + v.X, MaxY + v.Y, MaxZ + v.Z);

        internal Vector3Bounds Translate(in Vector3Double v) => new Vector3Bounds(Min + v, Max + v);

        /// <summary>
        /// True unless IntersectInterval returns Interval.Empty, which happens when the ray misses
        /// or the box lies behind the origin.
        /// </summary>
        internal bool Intersects(in Vector3Ray ray) => !IntersectInterval(in ray).IsEmpty;

        /// <summary>
        /// Gives the range of t in which origin + t·dir lies within [min, max] on one axis. A zero
        /// component means the ray is parallel to the slab, so it is inside for every t or for
        /// none. A negative dir swaps the bounds so the smaller t comes first; for example, min 0,
        /// max 10, orig 2, dir -1 give (10-2)/-1 = -8 to (0-2)/-1 = 2.
        /// </summary>
        static Interval Interval1D(double min, double max, double orig, double dir)
        {
            if (dir == 0)
                return orig < min || orig > max ? Interval.Empty : Interval.Create(double.MinValue, double.MaxValue);
            return dir > 0 ? Interval.Create((min - orig) / dir, (max - orig) / dir) : Interval.Create((max - orig) / dir, (min - orig) / dir);
        }

        /// It is an implementation of the slab method.
        /// Quick Ray-Box Intersection
        /// Andrew Woo
        /// From “Graphics Gems”, Academic Press, 1990
        /// https://dl.acm.org/doi/pdf/10.5555/90767.90836
        internal Interval IntersectInterval(in Vector3Ray ray)
        {
            if (IsEmpty)
                return Interval.Empty;
            var xint = Interval1D(MinX, MaxX, ray.Origin.X, ray.Direction.X);
            var yint = Interval1D(MinY, MaxY, ray.Origin.Y, ray.Direction.Y);
            var zint = Interval1D(MinZ, MaxZ, ray.Origin.Z, ray.Direction.Z);
            // "t" are distances from the ray origin in terms of the ray direction
            var t_far = Math.Min(Math.Min(xint.End, yint.End), zint.End);
            // If the ray leaves some slab before t 0, the box lies behind the origin.
            if (t_far < 0)
                return Interval.Empty;
            // Including 0 moves the entry point to the origin for a ray that starts inside the
            // box. For example, with box [0,10] on each axis, origin (-5,5,5) and dir (1,0,0), X
            // gives 5 to 15 while Y and Z are parallel and inside, so t_near is 5 and t_far is 15.
            var t_near = Math.Max(Math.Max(xint.Start, yint.Start), Math.Max(zint.Start, 0));
            // Entry after exit means the slabs never overlap along the ray.
            if (t_far < t_near)
                return Interval.Empty;
            return Interval.Create(t_near, t_far);
        }

        /// <summary>
        /// Without rotation only the min and max corners need mapping. A scale of zero or less
        /// takes the second branch, which swaps the corners so that Min stays below Max; for
        /// example, X [1,3] with scale -2 and no translation gives [-6,-2].
        /// </summary>
        public static Vector3Bounds Transform(Vector3Bounds bounds, Transformation transform)
        {
            if (bounds.IsEmpty)
                return Empty;
            if (transform.Rotation.IsIdentity)
                if (transform.Scale > 0)
                    return new Vector3Bounds(bounds.Min * transform.Scale + transform.Translation,
                        bounds.Max * transform.Scale + transform.Translation);
                else
                    return new Vector3Bounds(bounds.Max * transform.Scale + transform.Translation,
                        bounds.Min * transform.Scale + transform.Translation);
            // Cannot simply use the corners of the bounds as more extreme locations could be achieved by rotation,
            // for example if the Y angle is 45, then the point [-1, 0, 1] could map to [0.707, 0, 0.707]
            return For(bounds.Corners.Select(v => transform.TransformPosition(v)));
        }

        /// <summary>
        /// Clamping pos into the box finds its nearest point, so the distance is zero when pos is
        /// inside; the work is done in float through Minf and Maxf.
        /// </summary>
        public float DistanceTo(in Vector3 pos)
        {
            Vector3 c = Vector3.Clamp(pos, Minf, Maxf);
            return (pos - c).Length();
        }

        public static double Distance(Vector3Bounds b1, Vector3Bounds b2) => Math.Sqrt(DistanceSqr(b1, b2));

        /// <summary>
        /// Measures the gap on each axis, clamped to zero where the boxes overlap on that axis. For
        /// example, X [0,1] and [4,5] give max(0-5, 4-1) = 3, and with Y and Z overlapping the
        /// result is 9.
        /// </summary>
        public static double DistanceSqr(Vector3Bounds b1, Vector3Bounds b2)
        {
            double dx = Math.Max(0, Math.Max(b1.MinX - b2.MaxX, b2.MinX - b1.MaxX));
            double dy = Math.Max(0, Math.Max(b1.MinY - b2.MaxY, b2.MinY - b1.MaxY));
            double dz = Math.Max(0, Math.Max(b1.MinZ - b2.MaxZ, b2.MinZ - b1.MaxZ));
            return dx * dx + dy * dy + dz * dz;
        }

        /// <summary>
        /// Inclusive on every face, so a box contains itself.
        /// </summary>
        public bool Contains(Vector3Bounds other)
        {
            return other.MinX >= MinX &&
            other.MinY >= MinY &&
            other.MinZ >= MinZ &&
            other.MaxX <= MaxX &&
            other.MaxY <= MaxY &&
            other.MaxZ <= MaxZ;
        }

        public static Vector3Bounds operator *(Vector3Bounds bounds, float value)
        {
            return new Vector3Bounds(bounds.Min * value, bounds.Max * value);
        }

        /// <summary>
        /// Writes the corners in the same order as Corners, without allocating; the span needs at
        /// least eight entries or the indexer throws.
        /// </summary>
        public void GetCorners(Span<Vector3Double> corners)
        {
            corners[0] = new Vector3Double(MinX, MinY, MinZ);
            corners[1] = new Vector3Double(MinX, MinY, MaxZ);
            corners[2] = new Vector3Double(MinX, MaxY, MinZ);
            corners[3] = new Vector3Double(MinX, MaxY, MaxZ);
            corners[4] = new Vector3Double(MaxX, MinY, MinZ);
            corners[5] = new Vector3Double(MaxX, MinY, MaxZ);
            corners[6] = new Vector3Double(MaxX, MaxY, MinZ);
            corners[7] = new Vector3Double(MaxX, MaxY, MaxZ);
        }

        public override string ToString()
        {
            if (IsEmpty)
                return "Vector3Bounds : Empty";
            return $"Vector3Bounds : Min = [{MinX}, {MinY}, {MinZ}]; Max = [{MaxX}, {MaxY}, {MaxZ}]";
        }
    }
}
