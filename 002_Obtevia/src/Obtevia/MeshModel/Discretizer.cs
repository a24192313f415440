/*
 * Chooses a power-of-two grid that maps a 2D or 3D bounding box onto unsigned integer coordinates
 * below 2^31, and converts points to and from that grid. Both Compute methods get a starting
 * exponent from InitialParameters. They then double the cell size until the box's far corner,
 * measured from a floored offset, fits in 31 bits. Offset, scale and inverse are stored together,
 * so Discretize and the mappings back share one grid.
 */
using System;
using Obtevia.SystemNumericsExtensions;
using System.Runtime.CompilerServices;

namespace Obtevia.MeshModel;

public static class Discretizer
{
    /// <summary>
    /// Number of bits the grid coordinates may use; the starting exponent is set this far below the
    /// exponent of the box's largest extent.
    /// </summary>
    public const int CutExpInt = 31;
    /// <summary>
    /// Lower bound for the exponent; the degenerate case pairs it with float.Epsilon, which is
    /// 2^-149.
    /// </summary>
    public const int MinScaleExp = -149; // minimum supported float value

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static (int expInt, double scale) InitialParameters(double gap, float minScale)
    {
        var b = QMath.ILogB(gap);
        var expInt = Math.Max(MinScaleExp, b - CutExpInt);
        var scale = QMath.ScaleB(1, expInt);
        // Cells are never made finer than minScale: a scale of 2^-10 with minScale 0.01 doubles
        // four times to 2^-6 = 0.015625.
        while (scale < minScale)
        {
            expInt++;
            scale *= 2;
        }
        return (expInt, scale);
    }

    /// <summary>
    /// Used to store the parameters of a Discretizer so we can discretize Vector2Double.
    /// Discretization rounds values down to be within [0, 2^CutExpInt).
    /// </summary>
    public struct Discretization2
    {
        public readonly Vector2Double Offset;
        public readonly double Scale;
        public readonly double Inverse;
        public readonly int ScaleExp;

        private Discretization2(in Vector2Double offset, int scaleExp, double scale, double inverse)
        {
            Offset = offset;
            Scale = scale;
            Inverse = inverse;
            ScaleExp = scaleExp;
        }

        /// <summary>
        /// Stores the values as given, without checking that inverse is 1/scale or that scaleExp
        /// matches scale.
        /// </summary>
        public static Discretization2 FromDataDump(in Vector2Double offset, int scaleExp, double scale, double inverse)
            => new(offset, scaleExp, scale, inverse);

        public static Discretization2 Compute(in Vector2Bounds box, float minScale = 0f)
        {
            var gap = Math.Max(box.Max.X - box.Min.X, box.Max.Y - box.Min.Y);
            // A box with no positive extent, such as a single point, gets the smallest float cell
            // with its offset at Min, and no search is run.
            if (gap <= 0) return new(new Vector2Double(box.Min.X, box.Min.Y), MinScaleExp, float.Epsilon, 1d / float.Epsilon);

            var (expInt, scale) = InitialParameters(gap, minScale);
            var inverse = 1 / scale;

            while (true)
            {
                // Offsets are in cell units and floored, so Min maps to a coordinate in [0, 1) and
                // never below zero.
                var offsetX = Math.Floor(box.Min.X * inverse);
                var offsetY = Math.Floor(box.Min.Y * inverse);
                // Despite its name, maxX is the largest far-corner coordinate over both axes, in
                // cell units relative to the offset.
                var maxX = Math.Max(inverse * box.Max.X - offsetX, inverse * box.Max.Y - offsetY);

                var nextMaxX = (long)Math.Floor(maxX);
                // Accept once the floored coordinate is below 2^31. For example 2147483648.0
                // shifts to 1, so scale doubles and the value halves to 1073741824, which passes.
                if ((nextMaxX >> CutExpInt) == 0)
                {
                    // The offset is returned in world units, so Discretize only has to subtract it
                    // and multiply by Inverse.
                    return new(new Vector2Double(scale * offsetX, scale * offsetY), expInt, scale, inverse);
                }

                expInt++;
                scale *= 2;
                inverse *= 0.5;
            }
        }

        /// <summary>
        /// Floors each axis to the cell containing the point; ToVector2Double maps back to that
        /// cell's lower corner, not to the original point.
        /// </summary>
        public Vector2<uint> Discretize(in Vector2Double point)
            => new((uint)Math.Floor((point.X - Offset.X) * Inverse), (uint)Math.Floor((point.Y - Offset.Y) * Inverse));
        public Vector2<uint> Discretize(in System.Numerics.Vector2 point)
            => Discretize(new Vector2Double(point.X, point.Y));

        public Vector2Double ToVector2Double(in Vector2<uint> point)
            => new(Offset.X + Scale * point.X, Offset.Y + Scale * point.Y);
    }

    /// <summary>
    /// Used to store the parameters of a Discretizer. So we can discretize Vector3Double.
    /// Discretization rounds values down to be within [0, 2^CutExpInt).
    /// </summary>
    public struct Discretization3
    {
        public readonly Vector3Double Offset;
        public readonly double Scale;
        public readonly double Inverse;
        public readonly int ScaleExp;

        private Discretization3(Vector3Double offset, int scaleExp, double scale, double inverse)
        {
            Offset = offset;
            Scale = scale;
            Inverse = inverse;
            ScaleExp = scaleExp;
        }

        public static Discretization3 Compute(in Vector3Bounds box, float minScale = 0f)
        {
            var gap = Math.Max(box.MaxX - box.MinX, Math.Max(box.MaxY - box.MinY, box.MaxZ - box.MinZ));
            if (gap <= 0) return new(box.Min, MinScaleExp, float.Epsilon, 1d / float.Epsilon);

            var (expInt, scale) = InitialParameters(gap, minScale);
            var inverse = 1 / scale;

            while (true)
            {
                var offsetX = Math.Floor(box.Min.X * inverse);
                var offsetY = Math.Floor(box.Min.Y * inverse);
                var offsetZ = Math.Floor(box.Min.Z * inverse);
                var maxX = Math.Max(inverse * box.MaxX - offsetX, Math.Max(inverse * box.MaxY - offsetY, inverse * box.MaxZ - offsetZ));

                // Check whether discretized coordinates fit in 31 bits
                var nextMaxX = (long)Math.Floor(maxX);
                if ((nextMaxX >> CutExpInt) == 0)
                {
                    return new(new Vector3Double(scale * offsetX, scale * offsetY, scale * offsetZ), expInt, scale, inverse);
                }

                expInt++;
                scale *= 2;
                inverse *= 0.5;
            }
        }

        public Vector3<uint> Discretize(in Vector3Double point)
            => new((uint)Math.Floor((point.X - Offset.X) * Inverse),
                   (uint)Math.Floor((point.Y - Offset.Y) * Inverse),
                   (uint)Math.Floor((point.Z - Offset.Z) * Inverse));
        public Vector3<uint> Discretize(in System.Numerics.Vector3 point)
            => Discretize(new Vector3Double(point.X, point.Y, point.Z));

        public Vector3Double ToVector3Double(in Vector3<uint> point)
            => new(Offset.X + Scale * point.X, Offset.Y + Scale * point.Y, Offset.Z + Scale * point.Z);

        public Transformation ToTransformation => new(Rotation.Identity, Offset, Scale);
    }
}
