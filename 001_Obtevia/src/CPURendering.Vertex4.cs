namespace Obtevia
{
    using System.Numerics;

    public static partial class CPURendering
    {
        private struct Vertex4
        {
            // These are the point coordinates after projection, but before division by W
            public readonly Vector4 ClipPoint;

            /// <summary>
            /// Per-vertex lighting multipliers for red, green and blue; they are interpolated
            /// across the triangle and multiplied by the material color when a pixel is written.
            /// </summary>
            public readonly Vector3 RgbFactors;

            public Vertex4(Vector4 clipPoint, Vector3 rgbFactors)
            {
                ClipPoint = clipPoint;
                RgbFactors = rgbFactors;
            }
        }
    }
}
