using Teltazo.SolidsSharp.Core;

namespace OblaVio.Transformations
{
    public readonly partial struct TransformSRT
    {
        /// <summary>
        /// A transform that maps a point p to translation + scale * (p.x xAxis + p.y yAxis + p.z zAxis),
        /// zAxis being xAxis x yAxis. A negative scale is a flip: the point is mirrored through the
        /// origin before the rotation.
        /// </summary>
        /// <param name="translation">Where the origin is mapped to.</param>
        /// <param name="xAxis">Image direction of the X axis, a unit vector.</param>
        /// <param name="yAxis">Image direction of the Y axis, a unit vector orthogonal to xAxis.</param>
        /// <param name="scale">Uniform scale; negative for a flip.</param>
        public TransformSRT(IwVector3d translation, IwVector3d xAxis, IwVector3d yAxis, double scale = 1.0)
        {
            Translation = translation;
            XAxis = xAxis;
            YAxis = yAxis;
            ZAxis = xAxis.CrossProduct(yAxis);
            Scale = scale;

            HasFlip = scale < 0;
            HasRotation = xAxis != IwVector3d.UnitX || yAxis != IwVector3d.UnitY;
            HasTranslation = translation != IwVector3d.Zero;
            IsIdentity = !HasRotation && !HasTranslation && scale == 1;
        }

        /// <summary>
        /// Transforms the given point by the transform.
        /// </summary>
        /// <param name="point">The point to transform.</param>
        /// <returns>The transformed point.</returns>
        public IwVector3d TransformPoint(IwVector3d point)
        {
            if (IsIdentity) return point;
            return Translation + ScaleAndRotate(point);
        }

        /// <summary>
        /// The inverse transform: it maps every transformed point back to where it came from.
        /// </summary>
        /// <returns>Inverse of this transformation.</returns>
        public TransformSRT Invert()
        {
            if (IsIdentity) return this;

            // The rotation is orthonormal, so its inverse is its transpose; the scale inverts and
            // the translation is carried back through both.
            var xAxis = new IwVector3d(XAxis.x, YAxis.x, ZAxis.x);
            var yAxis = new IwVector3d(XAxis.y, YAxis.y, ZAxis.y);
            var inverseScale = 1.0 / Scale;
            var translation = -inverseScale * new IwVector3d(Translation.Dot(XAxis), Translation.Dot(YAxis), Translation.Dot(ZAxis));
            return new TransformSRT(translation, xAxis, yAxis, inverseScale);
        }

        /// <summary>
        /// Applies the scale and the rotation, but not the translation.
        /// </summary>
        private IwVector3d ScaleAndRotate(IwVector3d vec)
        {
            return Scale * (vec.x * XAxis + vec.y * YAxis + vec.z * ZAxis);
        }
    }
}
