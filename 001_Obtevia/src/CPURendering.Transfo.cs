namespace Obtevia
{
    using System;
    using System.Numerics;
    using System.Runtime.CompilerServices;
    using SystemNumericsExtensions;

    public static partial class CPURendering
    {
        // The transformation is kept in a struct; the CLR should be able
        // to inline the World2ClipPosition function.

        private struct Transfo
        {
            // This is a combination of the projection matrix and rotation to camera axes.
            // Coordinate order is the standard view2clip * world2view * vector
            private readonly Matrix4x4 _world2clip;

            // Backface culling is implemented through oriented polygon support.
            // Facing back therefore means 'clip' points are arranged clockwise.

            // We want to know if P1, P2, P3 are arranged clockwise,
            // so we compute the z-component of (P2-P1)x(P3-P1)
            // This can be modified to this simplified condition:
            //    (P1.W * P2.Z - P2.W * P1.Z) * (P2.W * P3.X - P3.W * P2.X) <
            //    (P1.W * P2.X - P2.W * P1.X) * (P2.W * P3.Z - P3.W * P2.Z)

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public Vector4 World2ClipPosition(Vector3 position)
            {
                return Vector4.Transform(position, _world2clip);
            }

            public static (Vector3Double, Vector3Double, Vector3Double) GetAxes(in Vector3Double viewDirection)
            {
                // The camera forward direction is the Y axis and up is Z, matching the clip layout
                // where Y holds depth.
                var forwardY = Vector3Double.Normalize(viewDirection);
                var upZ = new Vector3Double(0.0, 0.0, 1.0);
                upZ -= Vector3Double.Dot(forwardY, upZ) * forwardY;

                // When the view is almost vertical, world Z projects to nearly zero, so world X is
                // used as the up reference instead.
                if (upZ.LengthSquared() < 0.0001)
                {
                    upZ = new Vector3Double(1.0, 0.0, 0.0);
                    upZ -= Vector3Double.Dot(forwardY, upZ) * forwardY;
                }

                upZ = Vector3Double.Normalize(upZ);
                // Forward × up gives the right axis, so (right, forward, up) is right-handed.
                var rightX = Vector3Double.Cross(forwardY, upZ);

                return (rightX, forwardY, upZ);
            }

            public Transfo(ImageInfo info, double near, double far)
            {
                var (rightX, forwardY, upZ) = GetAxes(info.ViewDirection);

                var translation = new Vector3Double(-Vector3Double.Dot(info.CameraPosition, rightX),
                                                    -Vector3Double.Dot(info.CameraPosition, forwardY),
                                                    -Vector3Double.Dot(info.CameraPosition, upZ));

                // FieldOfViewHeight is in degrees; π/360·fov is half of it in radians.
                var viewingHeight = 1.0 / Math.Tan(Math.PI / 360.0 * info.FieldOfViewHeight);
                    // viewingHeight = 1/tan(half the vertical field of view)
                var viewingWidth = info.Height * viewingHeight / info.Width;

                // Standard perspective depth mapping: clip Y/W is −1 at the near plane and +1 at
                // the far plane, while W equals the forward distance.
                var projectionForwardY2ClipZ = (far + near) / (far - near);
                var miscCst = -2 * far * near / (far - near);

                // System.Numerics uses row vectors, so each row here is a world axis and the last
                // row is the translation. Columns give clip X, Y (depth), Z and W.
                _world2clip = new Matrix4x4((float) (viewingWidth * rightX.X),
                                           (float) (projectionForwardY2ClipZ * forwardY.X),
                                           (float) (viewingHeight * upZ.X), (float) forwardY.X,
                                           (float) (viewingWidth * rightX.Y), (float) (projectionForwardY2ClipZ * forwardY.Y),
                                           (float) (viewingHeight * upZ.Y), (float) forwardY.Y,
                                           (float) (viewingWidth * rightX.Z), (float) (projectionForwardY2ClipZ * forwardY.Z),
                                           (float) (viewingHeight * upZ.Z), (float) forwardY.Z,
                                           (float) (viewingWidth * translation.X),
                                           (float) (projectionForwardY2ClipZ * translation.Y + miscCst),
                                           (float) (viewingHeight * translation.Z), (float) translation.Y);
            }
        }
    }
}
