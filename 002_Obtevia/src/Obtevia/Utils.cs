/*
 * Extension methods convert vectors, extents and SRT transforms between the Iw types and the
 * System.Numerics-side Vector3, Vector3Double, Vector2Double, Vector3Bounds and Transformation
 * types, component by component; a small immutable struct pairs a key constrained to
 * IAsyncDictionaryKey with a value.
 */
using System.Numerics;
using Teltazo.SolidsSharp.Core;
using Obtevia.SystemNumericsExtensions;
using OblaVio.Transformations;

namespace Obtevia {
    public static class Conversion {
        /// <summary>
        /// Each double component is cast to float, so precision is lost, and magnitudes beyond
        /// float range become infinity.
        /// </summary>
        public static Vector3 ToNumericsVector3(this in IwVector3d v) => new((float)v.x, (float)v.y, (float)v.z);
        public static Vector3Double ToNumericsVector3Double(this in IwVector3d v) => new(v.x, v.y, v.z);
        public static IwVector3d ToIwVector3(this in Vector3 v) => new(v.X, v.Y, v.Z);
        public static IwVector3d ToIwVector3(this in Vector3Double v) => new(v.X, v.Y, v.Z);
        public static IwVector2d ToIwVector2(this in Vector2Double v) => new(v.X, v.Y);
        /// <summary>
        /// Drops Z and keeps X and Y.
        /// </summary>
        public static Vector2Double To2D(this in Vector3Double v) => new(v.X, v.Y);
        /// <summary>
        /// Min and Max are converted separately and are not reordered or checked against each
        /// other.
        /// </summary>
        public static Vector3Bounds ToVector3Bounds(this in IwExtent3d bounds) => new(bounds.Min.ToNumericsVector3Double(), bounds.Max.ToNumericsVector3Double());
        public static IwExtent3d ToIwExtent3d(this in Vector3Bounds bounds) => new(bounds.Min.ToIwVector3(), bounds.Max.ToIwVector3());
        /// <summary>
        /// Only the X and Y axes, the scale and the translation are handed to
        /// Transformation.Generate; the scale passes through unchanged.
        /// </summary>
        public static Transformation ToTransformation(this in TransformSRT transformation) => Transformation.Generate(transformation.XAxis.ToNumericsVector3Double(), transformation.YAxis.ToNumericsVector3Double(), transformation.Scale, transformation.Translation.ToNumericsVector3Double());
    }

    // ReSharper disable once ArrangeTypeModifiers
    public struct AsyncKeyValuePair<TKey, TValue> where TKey : IAsyncDictionaryKey {
        public readonly TKey Key;
        public readonly TValue Value;

        public AsyncKeyValuePair(TKey key, TValue value) {
            Key = key;
            Value = value;
        }
    }
}
