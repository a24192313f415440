/*
 * Holds a transformation as rotation, translation and scale, and applies it to positions, to unit
 * directions and to normals packed as yaw and pitch bytes. Compose and Inverse build new
 * transformations from these three parts. Write and Read store it as eight doubles in a fixed
 * order.
 */
using System;
using System.IO;
using System.Numerics;
using Obtevia.MeshModel;
using Obtevia.SystemNumericsExtensions;

namespace Obtevia
{
    /// <summary>
    /// A similarity transformation: uniform scale, then rotation, then translation, so a point p
    /// goes to Rotation * (Scale * p) + Translation. A negative scale mirrors through the origin.
    /// </summary>
    public readonly struct Transformation : IEquatable<Transformation>
    {
        /// <summary>
        /// IsIdentity tests exactly these three values.
        /// </summary>
        public static readonly Transformation Identity = new Transformation(Rotation.Identity, Vector3Double.Zero, 1.0);

        public readonly Rotation Rotation;
        public readonly Vector3Double Translation;
        public readonly double Scale;

        public Transformation(in Rotation rotation, in Vector3Double translation, double scale)
        {
            Rotation = rotation;
            Translation = translation;
            Scale = scale;
        }

        /// <summary>
        /// The comparisons are exact, so a transformation that only rounding moved away from
        /// identity counts as not identity.
        /// </summary>
        public bool IsIdentity => Scale == 1.0 && Rotation.IsIdentity && Translation == Vector3Double.Zero;

        /// <summary>
        /// From the images of the X and Y axes (unit and perpendicular), the scale and the
        /// translation.
        /// </summary>
        public static Transformation Generate(in Vector3Double xAxis, in Vector3Double yAxis, double scale, in Vector3Double translation)
        {
            // With x and y unit length and perpendicular, their cross product completes a
            // right-handed frame for the rotation.
            var zAxis = Vector3Double.Cross(xAxis, yAxis);
            return new Transformation(Rotation.FromAxes(in xAxis, in yAxis, in zAxis), translation, scale);
        }

        /// <summary>
        /// The transformation that applies first, then second.
        /// </summary>
        public static Transformation Compose(in Transformation first, in Transformation second)
        {
            var rotation = Rotation.Concatenate(in first.Rotation, in second.Rotation);
            // Expanding second(first(p)) gives R2·s2·R1·s1·p + R2·s2·t1 + t2, so first's
            // translation is scaled and rotated by second before second's translation is added.
            // Example: first with scale 2 and translation (1,0,0), second with identity rotation,
            // scale 3 and translation (0,1,0), gives translation (3,1,0) and scale 6.
            var translation = second.Rotation * (second.Scale * first.Translation) + second.Translation;
            return new Transformation(rotation, translation, first.Scale * second.Scale);
        }

        public Transformation Inverse()
        {
            var inverseRotation = Rotation.Inverse(in Rotation);
            var inverseScale = 1.0 / Scale;
            // Solving q = R·s·p + t for p gives R⁻¹·q/s − R⁻¹·t/s, which is this translation with
            // the inverse scale.
            var translation = -(inverseRotation * (inverseScale * Translation));
            return new Transformation(inverseRotation, translation, inverseScale);
        }

        public Vector3Double TransformPosition(in Vector3Double position) => Rotation * (Scale * position) + Translation;

        /// <summary>
        /// The float overloads widen to double, transform, then narrow back.
        /// </summary>
        public Vector3 TransformPosition(in Vector3 position) => TransformPosition(new Vector3Double(position)).AsVector3;

        /// <summary>
        /// A direction keeps unit length: only the rotation, and the mirroring of a negative scale,
        /// apply to it.
        /// </summary>
        public Vector3Double TransformUnit(in Vector3Double direction)
        {
            var rotated = Rotation * direction;
            // The size of the scale is ignored and only its sign counts. Example: with identity
            // rotation and scale −2, (1,0,0) becomes (−1,0,0).
            return Scale < 0 ? -rotated : rotated;
        }

        public Vector3 TransformUnit(in Vector3 direction) => TransformUnit(new Vector3Double(direction)).AsVector3;

        /// <summary>
        /// A normal stored as yaw and pitch bytes, turned with the transformation.
        /// </summary>
        public Vector2<byte> TransformAngles(in Vector2<byte> yawPitch)
        {
            // In this case the direction is unchanged, so the decode and re-encode are skipped.
            // This also avoids any drift from quantizing to bytes.
            if (Rotation.IsIdentity && Scale > 0)
                return yawPitch;
            var normal = TransformUnit(NormalUtils.DecodeFromYawPitchDouble(in yawPitch));
            return NormalUtils.EncodeToYawPitch(normal.AsVector3);
        }

        public void Write(BinaryWriter writer)
        {
            // The layout is quaternion x, y, z, w, then translation x, y, z, then scale: 64 bytes.
            // Read must use the same order.
            writer.Write(Rotation.QuaternionX);
            writer.Write(Rotation.QuaternionY);
            writer.Write(Rotation.QuaternionZ);
            writer.Write(Rotation.QuaternionW);
            writer.Write(Translation.X);
            writer.Write(Translation.Y);
            writer.Write(Translation.Z);
            writer.Write(Scale);
        }

        public static Transformation Read(BinaryReader reader)
        {
            // C# evaluates arguments left to right, so the four reads take the quaternion
            // components in their written order.
            var rotation = Rotation.FromUnitQuaternion(reader.ReadDouble(), reader.ReadDouble(), reader.ReadDouble(), reader.ReadDouble());
            var translation = new Vector3Double(reader.ReadDouble(), reader.ReadDouble(), reader.ReadDouble());
            return new Transformation(rotation, translation, reader.ReadDouble());
        }

        /// <summary>
        /// Equality is exact per field, and the hash combines the same three fields, so equal
        /// values hash alike.
        /// </summary>
        public bool Equals(Transformation other) => Rotation == other.Rotation && Translation == other.Translation && Scale == other.Scale;
        public override bool Equals(object obj) => obj is Transformation other && Equals(other);
        public override int GetHashCode() => HashCode.Combine(Rotation, Translation, Scale);
        public static bool operator ==(in Transformation a, in Transformation b) => a.Equals(b);
        public static bool operator !=(in Transformation a, in Transformation b) => !a.Equals(b);

        public override string ToString() => $"Translation: {Translation} Rotation: {Rotation} Scale: {Scale}";
    }
}
