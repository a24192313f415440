using Teltazo.SolidsSharp.Core;

namespace OblaVio.Transformations
{
    public partial struct TransformSRT2D
    {
        /// <summary>
        /// A transform of the XY-plane that maps a point p to translation + scale * (p.x rotation +
        /// p.y rotation turned by 90 degrees counterclockwise).
        /// </summary>
        /// <param name="translation">Where the origin is mapped to.</param>
        /// <param name="rotation">Image direction of the X axis.</param>
        /// <param name="scale">Uniform scale, not 0.</param>
        public TransformSRT2D(IwVector2d translation, IwVector2d rotation, double scale)
            : this(translation, rotation, scale, false)
        {
        }

        /// <summary>
        /// As the three-argument constructor; with a flip the Y axis is mapped to the rotation
        /// direction turned clockwise instead, which mirrors the plane.
        /// </summary>
        public TransformSRT2D(IwVector2d translation, IwVector2d rotation, double scale, bool flip)
        {
            var length = rotation.Length();
            var dir = length > 0 ? new IwVector2d(rotation.x / length, rotation.y / length) : IwVector2d.UnitX;
            var translation3D = new IwVector3d(translation.x, translation.y, 0);
            var perpendicular = new IwVector3d(-dir.y, dir.x, 0);
            // A flip is held by the 3D transform as a negative scale, which mirrors through the
            // origin; the axes are negated so that only the Y direction ends up mirrored and z is
            // kept.
            _transform3D = flip
                ? new TransformSRT(translation3D, new IwVector3d(-dir.x, -dir.y, 0), perpendicular, -scale)
                : new TransformSRT(translation3D, new IwVector3d(dir.x, dir.y, 0), perpendicular, scale);
            IsIdentity = _transform3D.IsIdentity;
            HasFlip = _transform3D.HasFlip;
        }
    }
}
