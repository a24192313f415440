namespace Obtevia
{
    public static partial class CPURendering
    {
        // The coordinates of an NdcTriangle4 are Normalized Display Coordinates.
        // The term Normalized means that x, y, and z are within +-W.
        // The division by W (and its combination with the pixel map) is made in the rasterization stage.
        private struct NdcTriangle4
        {
            public readonly Vertex4 V1;
            public readonly Vertex4 V2;
            public readonly Vertex4 V3;

            public System.Numerics.Vector4 P1 => V1.ClipPoint;
            public System.Numerics.Vector4 P2 => V2.ClipPoint;
            public System.Numerics.Vector4 P3 => V3.ClipPoint;

            public NdcTriangle4(in Vertex4 v1, in Vertex4 v2, in Vertex4 v3)
            {
                V1 = v1;
                V2 = v2;
                V3 = v3;
            }

            /// <summary>
            /// True when the projected vertices run counter-clockwise in the x-z screen plane;
            /// clockwise triangles face away and are culled. The products are formed before
            /// division by W so that the test needs no division.
            /// </summary>
            private bool CameraOriented => (P1.W * P2.Z - P2.W * P1.Z) * (P2.W * P3.X - P3.W * P2.X)
                                           < (P1.W * P2.X - P2.W * P1.X) * (P2.W * P3.Z - P3.W * P2.Z);
            /// <summary>
            /// A triangle is dropped only when all three vertices are outside the same plane; a
            /// triangle crossing a plane is kept and limited later to the pixel range.
            /// </summary>
            private bool BeyondLeft => P1.X < -P1.W && P2.X < -P2.W && P3.X < -P3.W;
            private bool BeyondRight => P1.X > P1.W && P2.X > P2.W && P3.X > P3.W;
            private bool BeyondBottom => P1.Z < -P1.W && P2.Z < -P2.W && P3.Z < -P3.W;
            private bool BeyondTop => P1.Z > P1.W && P2.Z > P2.W && P3.Z > P3.W;
            /// <summary>
            /// No near test is made here because near clipping has already been applied before this
            /// check.
            /// </summary>
            private bool BeyondFar => P1.Y > P1.W && P2.Y > P2.W && P3.Y > P3.W;

            public bool Invisible => !CameraOriented
                                     || BeyondLeft
                                     || BeyondRight
                                     || BeyondBottom
                                     || BeyondTop
                                     || BeyondFar;
        }
    }
}
