/*
 * Holds six limits that control tessellation precision: chord height, an angle in radians, maximum
 * and minimum 3D side lengths, a minimum UV side-length ratio and a maximum aspect ratio. The
 * values are readable from outside but can only be set by the constructor.
 */
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Surface
{
    /// <summary>
    /// Parameters for controlling the tessellation precision.
    /// </summary>
    public struct TessellationTolerances
    {
        public double ChordHeight { get; private set; }

        public double AngleInRadians { get; private set; }

        public double MaximumSideLength3D { get; private set; }

        public double MinimumSideLength3D { get; private set; }

        public double MinimumSideLengthRatioUV { get; private set; }

        public double MaximumAspectRatio { get; private set; }

        /// <summary>
        /// Each argument is copied straight into its property with no range checks. The default
        /// struct leaves every limit at zero.
        /// </summary>
        public TessellationTolerances(double dChordHeight, double dAngleRadians, double dMaxSideLength3d,
            double dMinSideLength3d, double dMinSideLengthRatioUV, double dMaxAspectRatio)
        {
            this.ChordHeight = dChordHeight;
            this.AngleInRadians = dAngleRadians;
            this.MaximumSideLength3D = dMaxSideLength3d;
            this.MinimumSideLength3D = dMinSideLength3d;
            this.MinimumSideLengthRatioUV = dMinSideLengthRatioUV;
            this.MaximumAspectRatio = dMaxAspectRatio;
        }
    }
}
